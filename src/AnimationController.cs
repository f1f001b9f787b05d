/*
 * Starts the player's six attacks from buttons and publishes the attack in progress through two
 * static fields that the enemy scripts read. A press counts only while layer 0 of the Animator is
 * in the "Movement" state. It sets the matching Animator bool, records the move name, raises
 * hitEnemyCheck, adds one to the stored "slowMo" counter and locks both joystick axes. Timed
 * Invokes later clear every attack bool and hitEnemyCheck (0.5 s for Punch3, 0.7 s for the others)
 * and unlock the joystick after 1 s.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour {

	Animator anim;
	/// <summary>
	/// EnemyHitCollider reads this to accept a contact as a hit, and EnemyAnimationAI holds back
	/// enemy strikes while it is set; SetAnimatorVariablesFalse or a landed hit clears it.
	/// </summary>
	public static bool hitEnemyCheck;
	/// <summary>
	/// EnemyHitCollider appends "Hit" to this, so "Kick2" drives the enemy's "Kick2Hit" bool; it
	/// keeps the last move after the attack ends.
	/// </summary>
	public static string buttonClickedName;

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator> ();
		hitEnemyCheck = false;
		buttonClickedName = string.Empty;
	}

	public void Punch1ButtonPressed()
	{
		// Until the Animator is back in Movement, further presses are ignored, so one attack
		// cannot restart mid-swing.
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Movement")){
			anim.SetBool ("Punch1", true);
			buttonClickedName = "Punch1";
			hitEnemyCheck = true;
			Invoke("SetAnimatorVariablesFalse",0.7f);
			DisableJoystickControl ();
			Invoke ("EnableJoystickControl",1f);
			PlayerPrefs.SetInt ("slowMo",PlayerPrefs.GetInt ("slowMo")+1);
		}
	}

	public void Punch2ButtonPressed()
	{
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Movement")){
			PlayerPrefs.SetInt ("slowMo",PlayerPrefs.GetInt ("slowMo")+1);
			anim.SetBool ("Punch2", true);
			buttonClickedName = "Punch2";
			hitEnemyCheck = true;
			Invoke ("SetAnimatorVariablesFalse", 0.7f);
			DisableJoystickControl ();
			Invoke ("EnableJoystickControl",1f);
		}
	}

	public void Punch3ButtonPressed()
	{
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Movement")){
			PlayerPrefs.SetInt ("slowMo",PlayerPrefs.GetInt ("slowMo")+1);
			anim.SetBool ("Punch3", true);
			buttonClickedName = "Punch3";
			hitEnemyCheck = true;
			Invoke("SetAnimatorVariablesFalse",0.5f);
			DisableJoystickControl ();
			Invoke ("EnableJoystickControl",1f);
		}
	}

	public void Kick1ButtonPressed()
	{
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Movement")){
			PlayerPrefs.SetInt ("slowMo",PlayerPrefs.GetInt ("slowMo")+1);
			anim.SetBool ("Kick1", true);
			buttonClickedName = "Kick1";
			hitEnemyCheck = true;
			Invoke("SetAnimatorVariablesFalse",0.7f);
			DisableJoystickControl ();
			Invoke ("EnableJoystickControl",1f);
		}
	}

	public void Kick2ButtonPressed()
	{
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Movement")){
			PlayerPrefs.SetInt ("slowMo",PlayerPrefs.GetInt ("slowMo")+1);
			anim.SetBool ("Kick2", true);
			buttonClickedName = "Kick2";
			hitEnemyCheck = true;
			Invoke("SetAnimatorVariablesFalse",0.7f);
			DisableJoystickControl ();
			Invoke ("EnableJoystickControl",1f);
		}
	}

	public void Kick3ButtonPressed()
	{
		if(anim.GetCurrentAnimatorStateInfo(0).IsName("Movement")){
			PlayerPrefs.SetInt ("slowMo",PlayerPrefs.GetInt ("slowMo")+1);
			anim.SetBool ("Kick3", true);
			buttonClickedName = "Kick3";
			hitEnemyCheck = true;
			Invoke("SetAnimatorVariablesFalse",0.7f);
			DisableJoystickControl ();
			Invoke ("EnableJoystickControl",1.0f);
		}
	}
	/// <summary>
	/// Turns towards the enemy.
	/// </summary>
	public void LookAt()
	{
		transform.LookAt (GameObject.Find ("Enemy").transform);
	}

	/// <summary>
	/// Sets the animator variables false.
	/// </summary>
	void SetAnimatorVariablesFalse()
	{
		anim.SetBool ("Punch1", false);
		anim.SetBool ("Punch2", false);
		anim.SetBool ("Punch3",false);
		anim.SetBool ("Kick1", false);
		anim.SetBool ("Kick2", false);
		anim.SetBool ("Kick3",false);
		// Clearing this ends the hit window, so contact made after the 0.7 s (or 0.5 s) timer no
		// longer counts.
		hitEnemyCheck = false;
	}


	void EnableJoystickControl()
	{
		GameObject.Find ("playerjoystick").GetComponent<EasyJoystick> ().enableXaxis = true;
		GameObject.Find ("playerjoystick").GetComponent<EasyJoystick> ().enableYaxis = true;
	}
	void DisableJoystickControl()
	{
		GameObject.Find ("playerjoystick").GetComponent<EasyJoystick> ().enableXaxis = false;
		GameObject.Find ("playerjoystick").GetComponent<EasyJoystick> ().enableYaxis = false;
	}
}
