/*
 * Presses the menu and level buttons by name and checks the panels they open or close, the ads
 * recorded, the lines the host prints, the quit flag and scene changes. The tests share the static
 * ad log and the static section counter, so the test that counts ads clears the log first.
 */
using GssAdSdk;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MainMenuExitDialogStoreLinksAndPlay ()
	{
		// Captures what the host prints; the link lines are read from it only after Host.Flush.
		var printed = Game.Start ("Main Menu");
		Scenes.Press ("Canvas", "ExitButtonPressed");
		Assert.NotNull (GameObject.Find ("ExitPanel"));
		Assert.Equal ("exit", MoPubAds.shown [^1]);
		Scenes.Press ("Canvas", "NoButtonPressed");
		Assert.Null (GameObject.Find ("ExitPanel"));
		Scenes.Press ("Canvas", "MoreApps");
		Scenes.Press ("Canvas", "FeedBack");
		Host.Flush ();
		Assert.Contains ("OpenURL https://play.google.com/store/apps/developer?id=Zenrerel", printed.ToString ());
		Assert.Contains ("OpenURL market://details?id=com.zenrerel.tfk.arcade", printed.ToString ());
		// The quit flag is set, yet the test goes on, since the play button still loads Level2.
		Scenes.Press ("Canvas", "YesButtonPressed");
		Assert.True (Host.quit);

		Scenes.Press ("Canvas", "PlayButtonPressed");
		Assert.Equal ("Level2", SceneManager.GetActiveScene ().name);
		Assert.NotNull (GameObject.FindWithTag ("Player"));
		Assert.Equal (2, GameObject.FindGameObjectsWithTag ("Enemy").Length);
		Host.Run (3);
		Assert.Empty (Host.errors);
	}

	[Fact]
	public void EachSceneShowsBannerAndSelectionAdAndTheSdkIsConfiguredOnce ()
	{
		// Resetting the flag and clearing the log lets the test check the exact sequence: each of
		// the two scenes shows a banner and then a selection ad, while the setup count rises only
		// by one.
		MelrovikAds.melrovikAdsSdk_initialized = false;
		int configured = MelrovikAds.configCalls;
		MoPubAds.shown.Clear ();
		Game.Start ("Main Menu");
		Assert.True (MelrovikAds.melrovikAdsSdk_initialized);
		Scenes.Press ("Canvas", "PlayButtonPressed");
		Assert.Equal (new[] { "banner", "selection", "banner", "selection" }, MoPubAds.shown);
		Assert.Equal (configured + 1, MelrovikAds.configCalls);
	}

	[Fact]
	public void PauseFreezesTheLevelAndResumeRestartHomeLeaveIt ()
	{
		Game.Start ("Level2");
		Scenes.Press ("Canvas", "PauseButtonPressed");
		Assert.Equal (0, Time.timeScale);
		Assert.NotNull (GameObject.Find ("PausePanel"));
		Assert.Equal ("selection", MoPubAds.shown [^1]);
		Assert.True (GameObject.Find ("Canvas").GetComponent<AudioSource> ().isPlaying);
		// With time scale 0, six seconds must leave both this position and the start text
		// unchanged.
		Vector3 enemyAt = GameObject.Find ("Enemy 1").transform.position;
		Host.Run (6);
		Assert.Equal (enemyAt, GameObject.Find ("Enemy 1").transform.position);
		Assert.NotNull (GameObject.Find ("GameStartText1"));

		Scenes.Press ("Canvas", "ResumeButtonPressed");
		Assert.Equal (1, Time.timeScale);
		Assert.Null (GameObject.Find ("PausePanel"));
		Host.Run (5);
		Assert.Null (GameObject.Find ("GameStartText1"));

		// Restart brings the level back as new, in section 1 even after section 2 was reached.
		CanvasController.inGameSections = 2;
		// One frame lets section 2 show the arrow, so the restart can be seen removing it.
		Host.Frame ();
		Assert.NotNull (GameObject.Find ("Arrow"));
		Scenes.Press ("Canvas", "RestartButtonPressed");
		Host.Frame ();
		Assert.Equal (1, CanvasController.inGameSections);
		Assert.Null (GameObject.Find ("Arrow"));
		Assert.NotNull (GameObject.Find ("GameStartText1"));

		Scenes.Press ("Canvas", "HomeButtonPressed");
		Assert.Equal ("Main Menu", SceneManager.GetActiveScene ().name);
		Assert.Empty (Host.errors);
	}
}
