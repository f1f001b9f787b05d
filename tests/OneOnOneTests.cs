/*
 * Plays the one-on-one fight of Level1. The enemy's strike timers are static fields of
 * EnemyAnimationAI, which tests set directly before running time. The player is placed so that its
 * right hand falls in a zone of the enemy. Player1Life drops when the enemy lands a strike, and
 * Player2Life drops when the player lands a hit.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OneOnOneTests
{
	/// <summary>
	/// When the enemy strikes, at least one of these bools must be set on its animator.
	/// </summary>
	static readonly string[] moves = { "Punch1", "Punch2", "Punch3", "Kick1", "Kick2", "Kick3" };
	// The player's right hand then lies in the enemy's front zone, or in its back zone.
	static readonly Vector3 handInFront = new Vector3 (0, 0, 1.35f), handInBack = new Vector3 (0, 0, 2);

	static float Fill (string life) => GameObject.Find (life).GetComponent<Image> ().fillAmount;
	static Animator Animator (string name) => GameObject.Find (name).GetComponent<Animator> ();
	static EasyJoystick Joystick () => GameObject.Find ("playerjoystick").GetComponent<EasyJoystick> ();

	/// <summary>
	/// The tenth of a second lets the contacts from the new position take effect before the test
	/// checks them.
	/// </summary>
	static void MovePlayer (Vector3 position)
	{
		GameObject.Find ("Player").transform.position = position;
		Host.Run (.1f);
	}

	[Fact]
	public void EnemyStrikesOnItsTimerOutsideHitWindowsAndSlowsTimePastThirty ()
	{
		PlayerPrefs.SetInt ("Level", 0);
		// Set before starting, with the timer at 0, so the first strike lands between 2.9 s and
		// 3.1 s.
		EnemyAnimationAI.strikeMaxTime = 3;
		Game.Start ("Level1");
		EnemyAnimationAI.strikeTime = 0;
		Host.Run (2.9f);
		Assert.Equal (1, Fill ("Player1Life (1)"));
		Host.Run (.2f);
		Assert.Equal (.99f, Fill ("Player1Life (1)"), 4);
		Assert.Contains (moves, move => Animator ("Enemy").GetBool (move));
		Host.Run (.3f);
		Assert.True (Animator ("Enemy").GetCurrentAnimatorStateInfo (0).IsName ("Movement"));
		Host.Run (.6f);
		Assert.Null (GameObject.Find ("GameStartText"));

		Scenes.Press ("Player", "Punch1ButtonPressed");
		// With the player's punch under way the strike waits: life is still .99 after .6 s and
		// reaches .98 by .8 s.
		EnemyAnimationAI.strikeTime = 5;
		Host.Run (.6f);
		Assert.Equal (.99f, Fill ("Player1Life (1)"), 4);
		Host.Run (.2f);
		Assert.Equal (.98f, Fill ("Player1Life (1)"), 4);

		// Past thirty, time runs at .1 for more than 9.5 s, is back to 1 by 10.5 s, and the
		// counter is reset to 0.
		PlayerPrefs.SetInt ("slowMo", 31);
		EnemyAnimationAI.strikeTime = 5;
		Host.Frame ();
		Assert.Equal (.1f, Time.timeScale);
		Host.Run (9.5f);
		Assert.Equal (.1f, Time.timeScale);
		Host.Run (1);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (0, PlayerPrefs.GetInt ("slowMo"));

		// After a won arcade level the enemy starts at SecondPos and strikes every 2 s.
		PlayerPrefs.SetInt ("Level", 1);
		Scenes.Press ("Canvas", "RestartButtonPressed");
		Assert.Equal (GameObject.Find ("SecondPos").transform.position, GameObject.Find ("Enemy").transform.position);
		EnemyAnimationAI.strikeTime = 0;
		Host.Run (2.1f);
		Assert.Equal (.99f, Fill ("Player1Life (1)"), 4);
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void PlayerHitsCountOncePerAttackWhileItsWindowIsOpen ()
	{
		PlayerPrefs.SetInt ("Level", 0);
		Game.Start ("Level1");
		Animator enemy = Animator ("Enemy");
		// Standing in the front zone without an attack does no damage.
		MovePlayer (handInFront);
		Assert.Equal (1, Fill ("Player2Life (1)"));
		MovePlayer (Vector3.zero);

		Scenes.Press ("Player", "Punch1ButtonPressed");
		// The kick pressed while the punch is running is ignored, and the slow-motion count goes
		// from 1 to 2 on the hit.
		Scenes.Press ("Player", "Kick1ButtonPressed");
		Assert.True (Animator ("Player").GetBool ("Punch1"));
		Assert.False (Animator ("Player").GetBool ("Kick1"));
		Assert.Equal (1, PlayerPrefs.GetInt ("slowMo"));
		Assert.False (Joystick ().enableXaxis || Joystick ().enableYaxis);
		MovePlayer (handInFront);
		Assert.True (enemy.GetBool ("Punch1Hit"));
		Assert.Equal (.99f, Fill ("Player2Life (1)"), 4);
		Assert.True (GameObject.Find ("Enemy").GetComponent<AudioSource> ().isPlaying);
		Assert.True (EnemyAnimationAI.strikeTime < .2f);
		Assert.Equal (2, PlayerPrefs.GetInt ("slowMo"));
		MovePlayer (Vector3.zero);
		// Leaving and entering the zone again within the same attack adds no second hit.
		MovePlayer (handInFront);
		Assert.Equal (.99f, Fill ("Player2Life (1)"), 4);
		Host.Run (.4f);
		Assert.False (Animator ("Player").GetBool ("Punch1"));
		Assert.False (Joystick ().enableXaxis);
		Host.Run (.3f);
		Assert.True (Joystick ().enableXaxis && Joystick ().enableYaxis);

		MovePlayer (Vector3.zero);
		Scenes.Press ("Player", "Punch3ButtonPressed");
		// A hand in the back zone sets BackHit rather than Punch3Hit, and still takes .01 more.
		MovePlayer (handInBack);
		Assert.True (enemy.GetBool ("BackHit"));
		Assert.False (enemy.GetBool ("Punch3Hit"));
		Assert.Equal (.98f, Fill ("Player2Life (1)"), 4);
		Host.Run (.3f);
		Assert.True (Animator ("Player").GetBool ("Punch3"));
		Host.Run (.1f);
		Assert.False (Animator ("Player").GetBool ("Punch3"));
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void ActionButtonsTurnThePlayerToTheEnemyAndSetTheHitNumberBriefly ()
	{
		Game.Start ("Level1");
		GameObject player = GameObject.Find ("Player");
		// Turned to face sideways, the kick turns the player toward +z; the hit number for this
		// button is 6 and is back to 0 within .1 s.
		player.transform.rotation = Quaternion.Euler (0, 90, 0);
		Scenes.Press ("Canvas", "KickButton3");
		Assert.True (player.transform.forward.z > .99f);
		Assert.Equal (6, Animator ("Player").GetInteger ("HitNumber"));
		Assert.True (Animator ("Player").GetCurrentAnimatorStateInfo (0).IsName ("Hit"));
		Host.Run (.1f);
		Assert.Equal (0, Animator ("Player").GetInteger ("HitNumber"));
	}
}
