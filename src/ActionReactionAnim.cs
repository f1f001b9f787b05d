/*
 * Drives the player's attack animation from six button handlers. Each handler turns the player
 * toward the last entry of enemy, writes a move code from 1 to 6 into the Animator's HitNumber
 * integer, fires HitTrigger, and schedules ResetHitNumber.
 */
using UnityEngine;

public class ActionReactionAnim : MonoBehaviour {
	
	public GameObject player;
	/// <summary>
	/// LookAtEnemy reads enemy[enemy.Length-1], so only the last element is the facing target and
	/// the array must hold at least one entry.
	/// </summary>
	public GameObject[] enemy;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void PunchButton1()
	{
		LookAtEnemy ();
		player.GetComponent<Animator> ().SetInteger ("HitNumber",1);
		player.GetComponent<Animator> ().SetTrigger ("HitTrigger");
		// HitNumber goes back to 0 after 0.1 s; each press queues its own reset, so quick presses
		// leave several resets pending.
		Invoke ("ResetHitNumber",0.1f);
	}
	public void PunchButton2()
	{
		LookAtEnemy ();
		player.GetComponent<Animator> ().SetInteger ("HitNumber",2);
		player.GetComponent<Animator> ().SetTrigger ("HitTrigger");
		Invoke ("ResetHitNumber",0.1f);
	}
	public void PunchButton3()
	{
		LookAtEnemy ();
		player.GetComponent<Animator> ().SetInteger ("HitNumber",3);
		player.GetComponent<Animator> ().SetTrigger ("HitTrigger");
		Invoke ("ResetHitNumber",0.1f);
	}
	public void KickButton1()
	{
		LookAtEnemy ();
		player.GetComponent<Animator> ().SetInteger ("HitNumber",4);
		player.GetComponent<Animator> ().SetTrigger ("HitTrigger");
		Invoke ("ResetHitNumber",0.1f);
	}
	public void KickButton2()
	{
		LookAtEnemy ();
		player.GetComponent<Animator> ().SetInteger ("HitNumber",5);
		player.GetComponent<Animator> ().SetTrigger ("HitTrigger");
		Invoke ("ResetHitNumber",0.1f);
	}
	public void KickButton3()
	{
		LookAtEnemy ();
		player.GetComponent<Animator> ().SetInteger ("HitNumber",6);
		player.GetComponent<Animator> ().SetTrigger ("HitTrigger");
		Invoke ("ResetHitNumber",0.1f);
	}

	void ResetHitNumber()
	{
		player.GetComponent<Animator> ().SetInteger ("HitNumber",0);
	}

	public void LookAtEnemy()
	{
		player.transform.LookAt (enemy[enemy.Length-1].transform);
	}
}
