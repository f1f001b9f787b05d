/*
 * Placed on an enemy hit zone, this turns player contact into damage. A trigger entry counts only
 * when the other collider's root is tagged "Player" and hitEnemyCheck is set. The enemy's root
 * Animator then gets "BackHit" for the zone named "Back", or otherwise the move name plus "Hit".
 * The enemy sound plays if idle, the enemy health bar drops by 0.01 and the slow-motion counter
 * rises.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnemyHitCollider : MonoBehaviour {

	public string HitPointName;
	Animator enemyAnim;
	GameObject enemyHealth;

	void Awake()
	{
		enemyAnim = transform.root.gameObject.GetComponent<Animator> ();
	}

	// Use this for initialization
	void Start () 
	{
		enemyHealth = GameObject.Find ("Player2Life (1)");
		enemyHealth.GetComponent<Image> ().fillAmount = 1;
	}


	void OnTriggerEnter(Collider other)
	{
		if (other.transform.root.gameObject.tag == "Player" && AnimationController.hitEnemyCheck) 
		{
			print ("hit");
			EnemyAnimationAI.runAnimCheck = false;

			if (HitPointName == "Back") 
			{
				enemyAnim.SetBool ("BackHit", true);
			} else if (AnimationController.buttonClickedName == "Punch1") 
			{
				enemyAnim.SetBool (AnimationController.buttonClickedName+"Hit", true);
			} else if (AnimationController.buttonClickedName == "Punch2") 
			{
				enemyAnim.SetBool (AnimationController.buttonClickedName+"Hit", true);
			} else if (AnimationController.buttonClickedName == "Punch3") 
			{
				enemyAnim.SetBool (AnimationController.buttonClickedName+"Hit", true);
			} else if (AnimationController.buttonClickedName == "Kick1") 
			{
				enemyAnim.SetBool (AnimationController.buttonClickedName+"Hit", true);
			} else if (AnimationController.buttonClickedName == "Kick2") 
			{
				enemyAnim.SetBool (AnimationController.buttonClickedName+"Hit", true);
			} else if (AnimationController.buttonClickedName == "Kick3") 
			{
				enemyAnim.SetBool (AnimationController.buttonClickedName+"Hit", true);
			}

			if(!GameObject.Find ("Enemy").GetComponent<AudioSource>().isPlaying){
				GameObject.Find ("Enemy").GetComponent<AudioSource>().Play();
			}

			enemyHealth.GetComponent<Image> ().fillAmount -= 0.01f;
			PlayerPrefs.SetInt ("slowMo",PlayerPrefs.GetInt ("slowMo")+1);

			if (PlayerPrefs.GetInt ("slowMo") > 30) {
				
				Time.timeScale = 0.1f;
				Invoke ("DisableSlowMotion", 1);
			}
			print (PlayerPrefs.GetInt ("slowMo"));

				EnemyAnimationAI.strikeTime = 0;
				// Clearing the flag lets one attack land at most once across every zone, and
				// zeroing strikeTime delays the enemy's reply by a full strikeMaxTime.
				AnimationController.hitEnemyCheck = false;
				Invoke ("InvokeHitChecks", 0.2f);
			
		}
	}
	void DisableSlowMotion()
	{
		Time.timeScale = 1f;
		PlayerPrefs.SetInt ("slowMo", 0);
	}
	void InvokeHitChecks()
	{
		// Both bools are cleared because which one was set is not stored.
		enemyAnim.SetBool ("BackHit", false);
		enemyAnim.SetBool (AnimationController.buttonClickedName+"Hit", false);
	}
}
