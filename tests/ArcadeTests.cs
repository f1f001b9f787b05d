/*
 * Drives the arcade level, Level2, through the engine host. Each test starts the scene afresh,
 * then sets static game counters or object positions directly, runs simulated time and checks
 * health fills, time scale, joystick axes, section numbers, death counts and the ads recorded. The
 * helpers find objects by their scene names. State held in static fields and PlayerPrefs carries
 * from test to test, so tests set what they depend on before asserting.
 */
using System.Linq;
using GssAdSdk;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

public class ArcadeTests
{
	/// <summary>
	/// A point .8 along z, which these tests use as a position in striking reach of the player.
	/// </summary>
	static readonly Vector3 inReach = new Vector3 (0, 0, .8f);

	static FighterEnemy Enemy (string name) => GameObject.Find (name).GetComponent<FighterEnemy> ();
	static Image PlayerLife () => GameObject.Find ("Player1Life (1)").GetComponent<Image> ();
	static EasyJoystick Joystick () => GameObject.Find ("playerjoystick").GetComponent<EasyJoystick> ();

	/// <summary>
	/// Only zeroes the health amount; the tests see the death animation, the death count and the
	/// removal only after running the host.
	/// </summary>
	static FighterEnemy Kill (string name)
	{
		FighterEnemy enemy = Enemy (name);
		enemy.enemyHealthAmount = 0;
		return enemy;
	}

	[Fact]
	public void PlayerAttacksHurtAnEnemyInReachFromMovementOnly ()
	{
		Game.Start ("Level2");
		// The enemies' agents are switched off so the placed enemy keeps the position the test
		// gives it.
		foreach (GameObject e in GameObject.FindGameObjectsWithTag ("Enemy"))
			e.GetComponent<NavMeshAgent> ().enabled = false;
		FighterEnemy enemy = Enemy ("Enemy 1");
		enemy.transform.position = inReach;
		// Starts at 9: after the kick it reads 10, and after 2.2 s with the enemy out of reach it
		// is back to 0.
		CanvasController.slowMoCount = 9;
		Scenes.Press ("Player", "PunchButton1");
		Host.Run (.1f);
		// The third argument is decimal places: both the stored amount and the bar fill must round
		// to .96.
		Assert.Equal (.96f, enemy.enemyHealthAmount, 4);
		Assert.Equal (.96f, enemy.enemyHealth.fillAmount, 4);
		Assert.NotNull (GameObject.Find ("HealthBar"));
		Assert.False (Joystick ().enableXaxis || Joystick ().enableYaxis);
		Assert.Equal (.5f, Time.timeScale);
		Scenes.Press ("Player", "KickButton1");
		Assert.Equal (10, CanvasController.slowMoCount);

		// Five units along z is out of reach, so the run lets the attack finish with no fresh hit.
		enemy.transform.position = new Vector3 (0, 0, 5);
		Host.Run (2.2f);
		Assert.True (Joystick ().enableXaxis && Joystick ().enableYaxis);
		Assert.Equal (1, Time.timeScale);
		Assert.Equal (0, CanvasController.slowMoCount);

		// In section 2 one kick on the same enemy takes it from .96 to .94.
		CanvasController.inGameSections = 2;
		enemy.transform.position = inReach;
		Scenes.Press ("Player", "KickButton3");
		Assert.Equal (.94f, enemy.enemyHealthAmount, 4);
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void EnemiesChaseStrikeInReachAndDieBlinking ()
	{
		Game.Start ("Level2");
		FighterEnemy enemy = Enemy ("Enemy 1");
		Vector3 start = enemy.transform.position;
		Host.Run (.5f);
		// Chasing is checked by distance to the origin: the squared distance must fall by more
		// than 1 in half a second.
		Assert.True (enemy.transform.position.sqrMagnitude < start.sqrMagnitude - 1);

		enemy.transform.position = inReach;
		Host.Run (.1f);
		Assert.Equal (.99f, PlayerLife ().fillAmount, 4);

		Kill ("Enemy 1");
		// Kept before running because the blinking toggles it: off at .6 s, on again .5 s later,
		// and the object is gone after 4 s more.
		SkinnedMeshRenderer mesh = enemy.transform.FindChild ("V_Bot").GetComponent<SkinnedMeshRenderer> ();
		Host.Run (.6f);
		Assert.True (enemy.GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Death"));
		Assert.False (mesh.enabled);
		Host.Run (.5f);
		Assert.True (mesh.enabled);
		Host.Run (4);
		Assert.Null (GameObject.Find ("Enemy 1"));
		Assert.Equal (1, CanvasController.deathCount);
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void DeathsOpenSectionsAndTriggersBringTheNextGroups ()
	{
		Game.Start ("Level2");
		// The count is taken first, so the check sees only the ad shown when the section opens.
		int ads = MoPubAds.shown.Count;
		Kill ("Enemy 1");
		Kill ("Enemy 2");
		// Halved so the test can see that clearing the section refills the life to 1.
		PlayerLife ().fillAmount = .5f;
		Host.Run (5.2f);
		Assert.Equal (2f, CanvasController.inGameSections);
		Assert.NotNull (GameObject.Find ("Arrow"));
		Assert.Equal (1, PlayerLife ().fillAmount);
		Assert.Equal (ads + 1, MoPubAds.shown.Count);

		Scenes.Walk (0, 9);
		Assert.Equal (2.1f, CanvasController.inGameSections);
		Assert.Null (GameObject.Find ("Arrow"));
		Assert.Null (GameObject.Find ("Tar1"));
		string[] group1 = { "Enemy 2.1", "Enemy 2.2", "Enemy 2.3" };
		Assert.All (group1, name => Assert.NotNull (GameObject.Find (name)));

		foreach (string name in group1)
			Kill (name);
		Host.Run (5.2f);
		// Five deaths: the two first enemies plus the three of group 1.
		Assert.Equal (5, CanvasController.deathCount);
		Assert.Equal (3f, CanvasController.inGameSections);
		Assert.NotNull (GameObject.Find ("Arrow"));
		Scenes.Walk (0, 10);
		Assert.Equal (3.1f, CanvasController.inGameSections);
		Assert.Null (GameObject.Find ("Tar2"));
		Assert.NotNull (GameObject.Find ("Enemy 3.2"));
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void TheEighthDeathWinsAndAnEmptyLifeLosesWithAlternatingAds ()
	{
		// Reset so the win can be seen raising it to 1.
		PlayerPrefs.SetInt ("Level", 0);
		Game.Start ("Level2");
		// Seven deaths already, so this kill is the eighth.
		CanvasController.deathCount = 7;
		Kill ("Enemy 1");
		Host.Run (5.1f);
		Assert.Equal (1, PlayerPrefs.GetInt ("Level"));
		Assert.Null (GameObject.Find ("WonPanel"));
		Host.Run (2);
		Assert.NotNull (GameObject.Find ("WonPanel"));
		Assert.Equal (0, Time.timeScale);
		string wonAd = MoPubAds.shown [^1];

		Game.Start ("Level2");
		PlayerLife ().fillAmount = 0;
		Host.Frame ();
		Assert.True (GameObject.Find ("Player").GetComponent<Animator> ().GetCurrentAnimatorStateInfo (0).IsName ("Death"));
		Host.Run (2);
		Assert.NotNull (GameObject.Find ("LostPanel"));
		Assert.Equal (0, Time.timeScale);
		// Sorted so either order passes: the win and the loss each show one of the two ads.
		Assert.Equal (new[] { "gpend", "selection" }, new[] { wonAd, MoPubAds.shown [^1] }.OrderBy (ad => ad));
	}
}
