/*
 * Runs the enemy's attacks on a timer. strikeTime gathers frame time. When the enemy is not
 * running, no player attack is in its hit window and more than strikeMaxTime seconds have passed,
 * HitAnimation picks one of six move names at random, pulses that Animator bool for 0.2 s, turns
 * to face "Player" and takes 0.01 off the player's health bar.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class EnemyAnimationAI : MonoBehaviour {

	List<string> animList = new List<string>();
	public static string strikeName;
	public static bool runAnimCheck;
	System.Random rand = new System.Random ();
	Animator enemyAnim;
	public static bool hitPlayerCheck;
	bool courtiuneCheck;
	public static float strikeTime;
	/// <summary>
	/// Static, so the 2 written for Level 1 persists into later scenes of the same run even though
	/// the initializer says 3.
	/// </summary>
	public static float strikeMaxTime = 3.0f;
	GameObject gameStartText;
	GameObject playerHealth;

	void Awake()
	{
		gameStartText = GameObject.Find ("GameStartText");
		courtiuneCheck = false;
		animList.Add ("Punch1");
		animList.Add ("Punch2");
		animList.Add ("Punch3");
		animList.Add ("Kick1");
		animList.Add ("Kick2");
		animList.Add ("Kick3");
		enemyAnim = GetComponent<Animator> ();
		runAnimCheck = false;
		hitPlayerCheck = false;
		strikeName = string.Empty;

		Invoke ("HideGameStartText", 4);
	}
	void HideGameStartText()
	{
		gameStartText.SetActive (false);
	}

	// Use this for initialization
	void Start () 
	{
		playerHealth = GameObject.Find ("Player1Life (1)");
		playerHealth.GetComponent<Image> ().fillAmount = 1;
		if (PlayerPrefs.GetInt ("Level") == 1) 
		{
			strikeMaxTime = 2;
			gameObject.transform.position = GameObject.Find ("SecondPos").transform.position;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		strikeTime = strikeTime + Time.deltaTime;
		if (runAnimCheck)
		{
			enemyAnim.SetBool ("Run", true);
		} else 
		{
			enemyAnim.SetBool ("Run", false);
			if (AnimationController.hitEnemyCheck == false)
			{
				print ("Enemey can hit");
				if (strikeTime > strikeMaxTime) {
					HitAnimation ();
					strikeTime = 0.0f;
				}
			}
		}
	}

	void InvokeHitChecks()
	{
		enemyAnim.SetBool (strikeName, false);
	}

	void HitAnimation()
	{
		strikeName = animList [rand.Next (animList.Count)];
		enemyAnim.SetBool (strikeName, true);
		Invoke ("InvokeHitChecks",0.2f);
		transform.LookAt (GameObject.Find ("Player").transform);
		hitPlayerCheck = true;
		playerHealth.GetComponent<Image> ().fillAmount -= 0.01f;

		// The counter is also raised by AnimationController and EnemyHitCollider; past 30, time
		// runs at 0.1 speed, and since Invoke counts scaled time the 1 s delay lasts about 10 real
		// seconds before DisableSlowMotion restores speed and zeroes the count.
		if (PlayerPrefs.GetInt ("slowMo") > 30) {

			Time.timeScale = 0.1f;
			Invoke ("DisableSlowMotion", 1);
		}
		print (PlayerPrefs.GetInt ("slowMo"));
	}
	void DisableSlowMotion()
	{
		Time.timeScale = 1f;
		PlayerPrefs.SetInt ("slowMo", 0);
	}
}
