/*
 * Runs the in-game UI and the flow of a match. Awake resets the static counters and section state,
 * zeroes the "slowMo" preference, creates "Level" if missing, preloads ads, and finds and hides
 * the panels by name. Update advances the section sequence shared with CheckSectionCollision,
 * activating each area's enemy group. It also watches the player's health bar and deathCount to
 * end the match, showing the won or lost panel two seconds later with time frozen. Button handlers
 * play the click sound, then pause, resume, restart, load scenes or quit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GssAdSdk;

public class CanvasController :GSSNetworkHandlerDelegate  {

	/// <summary>
	/// Shared with CheckSectionCollision. At 2 or 3 the arrow shows and the player may walk on; at
	/// 2.1 or 3.1 that area's enemies are active. Awake sets it back to 1 at each scene load.
	/// </summary>
	public static float inGameSections=1f;
	AudioSource audio;
	GameObject exitPanel, pausePanel;
	GameObject playerHealth,enemyHealth;
	bool gameWonLostCheck;
	GameObject GameWonPanel;
	GameObject GameLostPanel;
	GameObject GameStartText;
	public static int slowMoCount;
	/// <summary>
	/// Update treats deathCount reaching NumberOfEnemies as the win condition.
	/// </summary>
	public static int deathCount;
	public int NumberOfEnemies = 1;

	public static bool inGameSectionsCheck1, inGameSectionsCheck2;
	/// <summary>
	/// Update indexes elements 0 to 2 of each of these four arrays, so each needs at least three
	/// entries.
	/// </summary>
	public GameObject[] enemyGroup1, enemyGroup2;
	public GameObject[] containsers1, containsers2;

	/// <summary>
	/// Static so the alternation between the two interstitials carries across scene loads: each end
	/// of match or ShowSectionAds call flips it and shows the other ad.
	/// </summary>
	private static bool onceAdShow=false;

	void Awake()
	{
		slowMoCount = 0;
		deathCount = 0;
		inGameSections = 1f;

		inGameSectionsCheck1 = false;
		inGameSectionsCheck2 = false;

		// Whether or not the key exists, the counter is set to 0, so slow motion always starts
		// uncounted in a new scene.
		if (!PlayerPrefs.HasKey ("slowMo")) 
		{
			PlayerPrefs.SetInt ("slowMo", 0);
		} else 
		{
			PlayerPrefs.SetInt ("slowMo", 0);
		}
		// A win sets Level to 1, and EnemyAnimationAI then shortens strikeMaxTime and moves the
		// enemy to "SecondPos"; nothing here sets it back to 0.
		if(!PlayerPrefs.HasKey("Level"))
		{
			PlayerPrefs.SetInt ("Level",0);
		}



		MoPubAds.initBanner(MoPubAds._bannerAdUnitId,MoPubAdPosition.BottomCenter);
		MoPubAds.loadAd(MoPubAds._interstitialOnGpEndId);
		MoPubAds.loadAd(MoPubAds._interstitialOnExit);
		MoPubAds.loadAd(MoPubAds._interstitialOnSelectionId);
		MoPubAds.initializeRewardVideo(MoPubAds._interstitialOnVideo);
		MoPubAds.requestRewardVideo(MoPubAds._interstitialOnVideo);

		audio = gameObject.GetComponent<AudioSource> ();
		exitPanel = GameObject.Find ("ExitPanel");
		if (exitPanel) {
			exitPanel.SetActive (false);
		}
		pausePanel = GameObject.Find ("PausePanel");
		if (pausePanel) {
			pausePanel.SetActive (false);
		}
		playerHealth = GameObject.Find ("Player1Life (1)");
		enemyHealth = GameObject.Find ("Player2Life (1)");
		gameWonLostCheck = false;

		GameWonPanel = GameObject.Find("WonPanel");
		if (GameWonPanel) 
		{
			GameWonPanel.SetActive (false);
		}
		GameLostPanel = GameObject.Find ("LostPanel");
		if (GameLostPanel) {
			GameLostPanel.SetActive (false);
		}


		GameStartText = GameObject.Find ("GameStartText1");
		if (GameStartText) 
		{
			Invoke ("HideGameStartText", 5);
		}
	}

	// Use this for initialization
	void Start () 
	{
		if ( !MelrovikAds.melrovikAdsSdk_initialized )
		{
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			NetworkHandler network = new NetworkHandler( this );
			MelrovikAds.setConfig(false,"com.zenrerel.tfk.arcade", "The Fighting King 3D Arcade", "1", network, MelrovikAds.ScreenOrientation_Landscape);
		}
		MoPubAds.showBanner();
		MoPubAds.showAd(MoPubAds._interstitialOnSelectionId);
	}

	// Update is called once per frame
	void Update () 
	{
		// At 2 or 3 this repeats every frame, hiding the cleared area's first three containers and
		// refilling the player's health bar, until the trigger moves the value to 2.1 or 3.1.
		if (inGameSections == 2) 
		{
			for (int i = 0; i < 3; i++) 
			{
				containsers1 [i].SetActive (false);
			}
			playerHealth.GetComponent<Image> ().fillAmount = 1;
		}

		if (inGameSections == 3) 
		{
			for (int i = 0; i < 3; i++) 
			{
				containsers2 [i].SetActive (false);
			}
			playerHealth.GetComponent<Image> ().fillAmount = 1;
		}
		// Each check flag is consumed once: the area's three enemies are activated, the flag is
		// cleared, and the x.1 value stops both the block above and the arrow in
		// CheckSectionCollision.
		if (inGameSectionsCheck1) 
		{
			for (int i = 0; i < 3; i++) 
			{
				enemyGroup1 [i].SetActive (true);
			}
			inGameSectionsCheck1 = false;
			inGameSections = 2.1f;
			GameObject.Find ("Arrow").SetActive (false);
		} else if (inGameSectionsCheck2) 
		{
			for (int i = 0; i < 3; i++) 
			{
				enemyGroup2 [i].SetActive (true);
			}
			inGameSectionsCheck2 = false;
			inGameSections = 3.1f;
			GameObject.Find ("Arrow").SetActive (false);
		}

		if (!gameWonLostCheck) 
		{

			if (playerHealth) {
				// The bar must reach exactly 0; Image clamps fillAmount to 0..1, so repeated 0.01
				// decrements land on 0 rather than below it.
				if (playerHealth.GetComponent<Image> ().fillAmount == 0) 
				{
					print ("Player Lost");
					gameWonLostCheck = true;
					GameObject.FindGameObjectWithTag ("Player").GetComponent<Animator> ().SetTrigger ("Death");
					Invoke ("GameLost", 2f);
				}
			}
			if (deathCount >= NumberOfEnemies) {
				print ("Player Won");
				gameWonLostCheck = true;
				PlayerPrefs.SetInt ("Level",1);
				Invoke ("GameWon", 2);
			}

		}
	}

	void GameWon()
	{
		// timeScale is global, so play stays frozen until Home, Restart or Resume sets it back to
		// 1.
		Time.timeScale = 0;
		GameWonPanel.SetActive (true);
		if (onceAdShow == true) {
			onceAdShow = false;
			MoPubAds.showAd (MoPubAds._interstitialOnSelectionId);
			print ("selection");
		} else if (onceAdShow == false) {
			onceAdShow = true;
			MoPubAds.showAd (MoPubAds._interstitialOnGpEndId);
			print ("gpend");
		}
	}
	void GameLost()
	{
		Time.timeScale = 0;
		GameLostPanel.SetActive (true);
		if (onceAdShow == true) {
			onceAdShow = false;
			MoPubAds.showAd (MoPubAds._interstitialOnSelectionId);
			print ("selection");
		} else if (onceAdShow == false) {
			onceAdShow = true;
			MoPubAds.showAd (MoPubAds._interstitialOnGpEndId);
			print ("gpend");
		}
	}

	public static void ShowSectionAds(){
		if (onceAdShow == true) {
			onceAdShow = false;
			MoPubAds.showAd (MoPubAds._interstitialOnSelectionId);
			print ("selection");
		} else if (onceAdShow == false) {
			onceAdShow = true;
			MoPubAds.showAd (MoPubAds._interstitialOnGpEndId);
			print ("gpend");
		}
	}


	public void PlayButtonPressed()
	{
		audio.Play ();
		SceneManager.LoadScene ("Level2");
	}

	public void ExitButtonPressed()
	{
		audio.Play ();
		exitPanel.SetActive (true);
		MoPubAds.showAd(MoPubAds._interstitialOnExit);
	}

	public void YesButtonPressed()
	{
		audio.Play ();
		Application.Quit();
	}
	public void NoButtonPressed()
	{
		audio.Play ();
		exitPanel.SetActive (false);
	}

	public void PauseButtonPressed()
	{
		audio.Play ();
		Time.timeScale = 0;
		pausePanel.SetActive (true);
		MoPubAds.showAd(MoPubAds._interstitialOnSelectionId);
	}
	public void HomeButtonPressed()
	{
		audio.Play ();
		Time.timeScale = 1;
		SceneManager.LoadScene ("Main Menu");
	}
	public void ResumeButtonPressed()
	{
		audio.Play ();
		Time.timeScale = 1;
		pausePanel.SetActive (false);
	}
	public void RestartButtonPressed()
	{
		audio.Play ();
		Time.timeScale = 1;
		SceneManager.LoadScene (SceneManager.GetActiveScene().name);
	}
	public void MoreApps()
	{
		audio.Play ();
		Application.OpenURL ("https://play.google.com/store/apps/developer?id=Zenrerel");
	}
	public void FeedBack()
	{
		audio.Play ();
		Application.OpenURL ("market://details?id=com.zenrerel.tfk.arcade");
	}

	void HideGameStartText()
	{
		GameStartText.SetActive (false);
	}
	public override void NetworkCallFailure (string errorMsg)
	{
		// Both outcomes of the config request reach the ad SDK's init, with null standing in for
		// the data on failure.
		MelrovikAds.init (null);
	}

	public override void NetworkCallSuccess (string data)
	{
		MelrovikAds.init (data);
	}
}
