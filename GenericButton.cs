/*
 * Implements every on-screen button as one MonoBehaviour whose ButtonType field picks the
 * behaviour. Start caches the renderer's first sprite as the default state and hides buttons that
 * do not apply to the web player. InitializeSelf then sets each button's starting sprite,
 * visibility and NativeCodeBridge setup from PlayerPrefs. A click plays the click sound and calls
 * Open, which runs the branch for the button's type: it changes the shared PlayerController and
 * DebrisSpawner, writes PlayerPrefs and calls NativeCodeBridge. The sprite pair acts as an on/off
 * state for the Hell, BuyCapsule, Music and Sound types.
 */
using UnityEngine;

public class GenericButton : MonoBehaviour {
	public ButtonType			type;
	public DebrisSpawner		debrisSpawner;
	public PlayerController 	controller;
	public TutorialMaster		tutorialMaster;
	public GameObject			capsule;
	public RandomizingMessage	randomMessenger;
	public AdController			adController;
	public AudioSource			soundSource;

	public Sprite 				hellModeOn;
	/// <summary>
	/// Holds the renderer's starting sprite. Open compares the current sprite against it to tell
	/// which of its two states a toggle button is in.
	/// </summary>
	private Sprite				hellModeOff;

	private SpriteRenderer		myRenderer;

	public GameObject[] 		objectsToDeactivate;
	public GameObject[]		objectsToActivate;
	public GameObject			hellModeMessage;

	public GameObject 			nativeCodeCallbacks;

	/// <summary>
	/// The capsule from the last BuyCapsule purchase, kept so a second press can destroy it and
	/// refund the cost.
	/// </summary>
	private GameObject			spawnedObject;
	/// <summary>
	/// Set by InitializeSelf for the Hell button; Update hides that button while this is false.
	/// </summary>
	private bool				hellIsAvailable;

	void Start () 
	{
		myRenderer 	= GetComponent<SpriteRenderer>();
		hellModeOff	= myRenderer.sprite;
	   
		CheckIfWebOrMobile();
		// Must run after the sprite is cached above, because InitializeSelf may swap in the
		// alternate sprite.
		InitializeSelf();
	}

	void Update () 
	{
		if (type == ButtonType.Tutorial)
		{
			// The tutorial button is red while hell mode is active and white otherwise; the color
			// checks avoid reassigning it every frame.
			if (debrisSpawner.type == DebrisSpawnerType.HellMode &&
				myRenderer.color != Color.red)
				myRenderer.color = Color.red;

			if (debrisSpawner.type != DebrisSpawnerType.HellMode &&
				myRenderer.color != Color.white)
				myRenderer.color = Color.white;				
		}

		if (type == ButtonType.Hell)
		{
			if (gameObject.activeSelf)
			{
				// Checked every frame, so the Hell button is hidden again if anything reactivates
				// it while hell mode is locked or on the web player.
				if (!hellIsAvailable || Application.isWebPlayer)
				{
					gameObject.SetActive(false);
				}
			}
		}
	}
	
	///////////// PRIVATE FUNCTIONS ///////////////	
	void OnMouseDown ()
	{
		// The click sound plays only when the Sound preference is positive, and it plays before
		// the type's action runs.
		if (soundSource && PlayerPrefs.GetInt("Sound") > 0)
			soundSource.Play();
		Open();
	}

	public void DeactivateObjectsToDeactivate ()
	{
		// Null entries are skipped, so the lists may hold empty slots.
		foreach (GameObject obj in objectsToDeactivate)
		{
			if (obj)
				obj.SetActive(false);
		}
	}

	public void ActivateObjectsToActivate ()
	{
		foreach (GameObject obj in objectsToActivate)
		{
			if (obj)
				obj.SetActive(true);
		}
	}

	public void Pause ()
	{
		if (!controller.player.GetComponent<PlayerBody>().isDead) // Do not Pause when the player is dead
		{
			// Activation runs before deactivation, so an object listed in both ends up inactive.
			ActivateObjectsToActivate();
			DeactivateObjectsToDeactivate();

			// A positive time scale means the game is running. Pausing freezes time and player
			// audio and shows an ad unless NoAds is 1. The other branch restarts music and sound
			// according to their preferences and reports gameplay as started, but it leaves
			// Time.timeScale unchanged.
			if (Time.timeScale > 0)
			{
				Time.timeScale = 0;
				if (controller.player.audio.isPlaying)
					controller.player.audio.Pause();
	
				if (PlayerPrefs.GetInt("NoAds") != 1)
				{
					NativeCodeBridge.GamePlayStarted("NO");
					NativeCodeBridge.ShowAds("Pause");
					NativeCodeBridge.LogFlurryEvent("GAMEPLAY_PAUSED");
				}
			}
			else
			{
				if (PlayerPrefs.GetInt("Music") > 0 && !controller.currentAudio.isPlaying)
					controller.currentAudio.Play();
				if (PlayerPrefs.GetInt("Sound") > 0)
					controller.player.audio.Play();
			
				NativeCodeBridge.GamePlayStarted("YES");
				NativeCodeBridge.LogFlurryEvent("GAMEPLAY_STARTED");
			}		
		}
	}



	// Native Code Callback for pause when application leaves
	void OnApplicationPause (bool paused)
	{
		// Only the Pause button reacts, and only while the game runs and has started. Because
		// Pause toggles, this check keeps several buttons from pausing and then resuming in turn.
		if (paused && type == ButtonType.Pause && Time.timeScale > 0 && controller.started && !Application.isWebPlayer)
		{
			Pause();
		}
	}

	// Native Code Callback for pause when application regain focus
	void OnApplicationFocus (bool focused)
	{
		// Losing focus pauses under the same conditions. If both callbacks fire, the second one
		// sees timeScale 0 and does nothing.
		if (!focused && type == ButtonType.Pause && Time.timeScale > 0 && controller.started && !Application.isWebPlayer)
		{
			Pause();
		}
	}

	public void Open()		// Callback!!!!
	{
		/// HOME ///
		if (type == ButtonType.Home)
		{
			controller.started = false;


			// The ad shows only from the game-over home button, and only without the NoAds
			// purchase.
			if (PlayerPrefs.GetInt("NoAds") != 1 && transform.name == "button_home_gameover")
				NativeCodeBridge.ShowAds("Game Over");
			// Each return home adds one played game to HasBeenInstalledBefore, which
			// InitializeSelf compares with GAME_COUNT_BEFORE_HELL_MODE. The scene reload then runs
			// Start on every button again.
			PlayerPrefs.SetInt("HasBeenInstalledBefore", PlayerPrefs.GetInt("HasBeenInstalledBefore") + 1);
			Application.LoadLevel(Application.loadedLevel);
			NativeCodeBridge.LogFlurryEvent("HOME_BUTTON_PRESSED");
		}
		/// HELL ///
		if (type == ButtonType.Hell)
		{
			// Hides the unlock message on the same game count at which InitializeSelf showed it.
			if (PlayerPrefs.GetInt("HasBeenInstalledBefore") == controller.GAME_COUNT_BEFORE_HELL_MODE + 1)
				hellModeMessage.SetActive(false);

			// The default sprite means hell mode is off, so this press turns it on with phase 4
			// and HellMode set to 1. It also starts the hell tutorial if that has not been seen.
			if (myRenderer.sprite == hellModeOff)
			{
				debrisSpawner.type = DebrisSpawnerType.HellMode;
				debrisSpawner.currentPhase = 4;
				myRenderer.sprite = hellModeOn;
				PlayerPrefs.SetInt("HellMode", 1);
				NativeCodeBridge.LogFlurryEvent("HELLMODE_ON");
				if (PlayerPrefs.GetInt("HaveSeenHellModeTutorial") == 0)
					GameObject.Find("Tutorial").GetComponent<TutorialMaster>().isStarted = true;
			}
			else
			{
				debrisSpawner.type = DebrisSpawnerType.Normal;
				myRenderer.sprite = hellModeOff;
				debrisSpawner.currentPhase = 0;
				PlayerPrefs.SetInt("HellMode", 0);
				NativeCodeBridge.LogFlurryEvent("HELLMODE_OFF");
			}
		
			// Runs in both directions, after the spawner type has changed.
			controller.InitializeAudio();
		}
		
		/// BUY CAPSULES ///
		if (type == ButtonType.BuyCapsule)
		{
			NativeCodeBridge.LogFlurryEvent("BUY_CAPSULE_BUTTON_PRESSED");
			// The default sprite means no capsule has been bought yet. A capsule costs 10 rox:
			// with 15 rox, one spawns at the player and 5 remain, saved to PlayerPrefs.
			if (myRenderer.sprite == hellModeOff)
			{
				if (controller.spaceRox >= 10)
				{
					spawnedObject = Instantiate(
					capsule, 
					controller.player.transform.position, 
					Quaternion.identity) as GameObject;

					controller.spaceRox -= 10;
					PlayerPrefs.SetInt("SpaceRox", controller.spaceRox);
					
					spawnedObject.GetComponent<PowerUp>().controller = controller;
					spawnedObject.GetComponent<PowerUp>().Initialize(debrisSpawner.GetComponent<PowerUpSpawner>());
					myRenderer.sprite = hellModeOn; ///// Toggle sprite
					DeactivateObjectsToDeactivate();
				}
				else 
				{
					// With too few rox, this flips the active state of each deactivation-list
					// object except the one named button_credits.
					foreach(GameObject obj in objectsToDeactivate)
					{
						if (obj.name != "button_credits")
							obj.SetActive(!obj.activeSelf);
					}
				}
					
			}
			else
			{
				// The alternate sprite means a capsule is out, so pressing again destroys it and
				// refunds the 10 rox.
				Destroy(spawnedObject);
				controller.spaceRox += 10;
				PlayerPrefs.SetInt("SpaceRox", controller.spaceRox);
				myRenderer.sprite = hellModeOff; ///// Toggle sprite
				ActivateObjectsToActivate();
			}			
		}
	
		/// BACK ///
		if (type == ButtonType.Back)
		{
			NativeCodeBridge.LogFlurryEvent("SETTINGS_BUTTON_PRESSED");

			ActivateObjectsToActivate();
			DeactivateObjectsToDeactivate();

			if (randomMessenger)
				randomMessenger.RandomizeMessage();
		}

		/// BUY EXTINGUISHER ///
		if (type == ButtonType.BuyExtinguisher)
		{
			// An extinguisher costs one rox. At zero rox the deactivation list is flipped instead.
			if (controller.spaceRox >= 1)
			{
				NativeCodeBridge.LogFlurryEvent("BUY_EXTINGUISHER");
				
				controller.AddExtinguisher();
				controller.spaceRox--;
				PlayerPrefs.SetInt("SpaceRox", controller.spaceRox);
			}
			else 	// If not enough space rox show dialog
			{
				NativeCodeBridge.LogFlurryEvent("BUY_EXTINGUISHER_NO_ROX");

				foreach(GameObject obj in objectsToDeactivate)
				{
					obj.SetActive(!obj.activeSelf);
				}
			}
		}

		/// BUY SPACE ROX ///
		if (type == ButtonType.BuySpaceRox)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				ActivateObjectsToActivate();
				// The button's own object name is passed as the purchase identifier, so renaming
				// the object changes what is requested.
				NativeCodeBridge.BuyMoonRox(transform.name);
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				ActivateObjectsToActivate();
				NativeCodeBridge.BuyMoonRox(transform.name);
			}
		}

		/// NO ADS ///
		if (type == ButtonType.NoAds)
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				ActivateObjectsToActivate();
				NativeCodeBridge.BuyMoonRox("noads");
			}
			else if (Application.platform == RuntimePlatform.Android)
			{
				// On Android the purchase starts without activating the listed objects.
				NativeCodeBridge.BuyMoonRox("noads");
			}
		}

		// RESTORE PURCHASES//
		if (type == ButtonType.Restore)
		{
			ActivateObjectsToActivate();
			NativeCodeBridge.RestorePurchases();
		}

		/// FACEBOOK SHARE ///
		if (type == ButtonType.Share)
		{
			// Example: a hell-mode best of 4560 becomes 45.6 and prints as 46 under the "0"
			// format, prefixed with the hell-mode text.
			string stringToShare = debrisSpawner.type == DebrisSpawnerType.HellMode ? "Hell Mode! " : string.Empty;
			float highScore = debrisSpawner.type == DebrisSpawnerType.HellMode ? debrisSpawner.highestHellScore : debrisSpawner.highestScore;

			stringToShare += "I survived " + (highScore/100).ToString("0") + " seconds in space. See how long you can last!";

			if (Application.platform == RuntimePlatform.Android)
			{
				NativeCodeBridge.FbShare(stringToShare);
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				ActivateObjectsToActivate();
				NativeCodeBridge.FbShare(stringToShare);	
			}
			else 
			{
				// Platforms other than Android and iPhone call the hosting page's ShareToFb script
				// function.
				Application.ExternalCall("ShareToFb", stringToShare);
			}

			// The share button hides itself after any share attempt.
			gameObject.SetActive(false);
		}

		/// RATE ///
		if (type == ButtonType.Rate)
		{
			if (Application.platform == RuntimePlatform.Android)
			{
				NativeCodeBridge.RateApp();
			}
			else if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				NativeCodeBridge.RateApp();
			}
		}

		/// CREDITS ///
		if (type == ButtonType.Credits)
		{
			NativeCodeBridge.LogFlurryEvent("CREDITS_BUTTON_PRESSED");

			DeactivateObjectsToDeactivate();
			// Switching the spawner to Credits makes PCRSpawner start cycling credit objects.
			debrisSpawner.type = DebrisSpawnerType.Credits;
			controller.Jump();
		}

		/// TUTORIAL ///
		if (type == ButtonType.Tutorial)
		{
			NativeCodeBridge.LogFlurryEvent("TUTORIAL_BUTTON_PRESSED");
			DeactivateObjectsToDeactivate();
			tutorialMaster.isStarted = true;
		}	

		/// PAUSE ///
		if (type == ButtonType.Pause)
		{
			NativeCodeBridge.LogFlurryEvent("PAUSE_BUTTON_PRESSED");
			Pause();
		}

		/// LEAVE GAME ///
		if (type == ButtonType.LeaveGame)
		{
			ActivateObjectsToActivate();
			DeactivateObjectsToDeactivate();
			
			NativeCodeBridge.LogFlurryEvent("LEAVE_GAME_BUTTON_PRESSED");
		}

		/// MUSIC ///
		if (type == ButtonType.Music)
		{

			// For Music and Sound the default sprite shows on and the alternate shows off.
			// InitializeSelf applies the same pairing on load.
			if (PlayerPrefs.GetInt("Music") == 0)
			{
				PlayerPrefs.SetInt("Music", 1);
				myRenderer.sprite = hellModeOff;
				controller.InitializeAudio();
				NativeCodeBridge.LogFlurryEvent("MUSIC_ON");
			}
			else
			{
				PlayerPrefs.SetInt("Music", 0);
				myRenderer.sprite = hellModeOn;
				controller.currentAudio.Stop();
				NativeCodeBridge.LogFlurryEvent("MUSIC_OFF");
			}
		}

		/// SOUND ///
		if (type == ButtonType.Sound)
		{
			if (PlayerPrefs.GetInt("Sound") == 0)
			{
				PlayerPrefs.SetInt("Sound", 1);
				myRenderer.sprite = hellModeOff;
				NativeCodeBridge.LogFlurryEvent("SOUND_ON");
			}
			else
			{
				PlayerPrefs.SetInt("Sound", 0);
				myRenderer.sprite = hellModeOn;
				// Turning sound off stops the player's audio at once; turning it on only affects
				// later plays.
				controller.player.audio.Stop();
				NativeCodeBridge.LogFlurryEvent("SOUND_OFF");
			}
		}
		/// LEADERBOARD ///
		if (type == ButtonType.Leaderboard)
		{
			// The leaderboard is picked by the saved HellMode flag and by platform. Any
			// non-Android platform uses the second identifier.
			if (PlayerPrefs.GetInt("HellMode") == 1)
			{
				if (Application.platform == RuntimePlatform.Android)
					NativeCodeBridge.ShowLeaderBoard("YOUR_PLAY_GAMES_HELLMODE_LEADERBOARD_ID");
				else
					NativeCodeBridge.ShowLeaderBoard("com.lanverel.ohmygravity.hellmodeleaderboard");
			}
			else
			{
				if (Application.platform == RuntimePlatform.Android)
					NativeCodeBridge.ShowLeaderBoard("YOUR_PLAY_GAMES_LEADERBOARD_ID");
				else
					NativeCodeBridge.ShowLeaderBoard("com.lanverel.ohmygravity.leaderboard");
			}
		}
		/// ACHIEVEMENTS ///
		if (type == ButtonType.Achievements)
		{
			NativeCodeBridge.ShowAchievements();
		}
	}
	///////////// PRIVATE FUNCTIONS ///////////////	


	void CheckIfWebOrMobile ()
	{
		/// WEb has another set of buttons ///
		if (transform.parent && transform.parent.name == "buttons_advanced" && transform.parent.gameObject.activeSelf && Application.isWebPlayer)
		{
			transform.parent.gameObject.SetActive(false);
		}
		
		/// Web has pause button in other place ///
		if (transform.name == "button_pause" && Application.isWebPlayer)
		{
			// Only the object named button_pause is moved, and only on the web player, to a fixed
			// local position.
			transform.localPosition = new Vector3(-7.41f,-5.7f,0);
		}
	}

	void InitializeSelf ()
	{
		// Pause and Home buttons set up the bridge and ads; several other types initialise only
		// the bridge further down.
		if (type == ButtonType.Pause)
		{
			NativeCodeBridge.Init();
			NativeCodeBridge.InitAds();
		}

		if (type == ButtonType.Home)
		{
			DeactivateObjectsToDeactivate();
			NativeCodeBridge.Init();
			NativeCodeBridge.InitAds();

			// Update Game Center Buttons //
			if (transform.name == "button_home_gameover")
			{
				NativeCodeBridge.UpdatePlayerAuthStatus();
				if (PlayerPrefs.GetInt("GameCenterEnabled") == 1)
				{
					transform.Translate(0f,0f,0f);
				}
				else
				{
					transform.Translate(1,0,0);
				}
			
				// The game-over Home button and the settings Back button both ask the iOSCallbacks
				// component on nativeCodeCallbacks to refresh its buttons, so that reference must
				// be assigned for them.
				iOSCallbacks callbacks = (iOSCallbacks)nativeCodeCallbacks.GetComponent(typeof(iOSCallbacks));
				callbacks.UpdateGameCenterButtons();
			}
		}

		if (type == ButtonType.Back && transform.name == "button_settings")
		{
			iOSCallbacks callbacks = (iOSCallbacks)nativeCodeCallbacks.GetComponent(typeof(iOSCallbacks));
			callbacks.UpdateGameCenterButtons();
		}

		// A zero preference shows the alternate, off sprite at load, matching what Open writes.
		if (type == ButtonType.Music && PlayerPrefs.GetInt("Music") == 0)
			myRenderer.sprite = hellModeOn;
	
		if (type == ButtonType.Sound && PlayerPrefs.GetInt("Sound") == 0)
			myRenderer.sprite = hellModeOn;

		if (type == ButtonType.Rate || 
		    type == ButtonType.Share || 
		    type == ButtonType.BuySpaceRox || 
			type == ButtonType.Leaderboard ||
			type == ButtonType.Achievements)
		{
			NativeCodeBridge.Init();
		}
	
		// Once NoAds is 1, the Settings and NoAds buttons hide. Restore also hides on Android.
		if (type == ButtonType.Settings && PlayerPrefs.GetInt("NoAds") == 1)
			gameObject.SetActive(false);



		if (type == ButtonType.NoAds && PlayerPrefs.GetInt("NoAds") == 1)
			gameObject.SetActive(false);

		if (type == ButtonType.Restore)
		{
			if (PlayerPrefs.GetInt("NoAds") == 1 || Application.platform == RuntimePlatform.Android)
				gameObject.SetActive(false);		
		}

		if (type == ButtonType.Hell)
		{
			// Example with a threshold of 5: counts 0 to 5 hide the button. Count 6 shows the
			// unlock message and submits the achievement. Any count above 5 makes the button
			// available and restores a saved on state.
			if (controller && PlayerPrefs.GetInt("HasBeenInstalledBefore") == controller.GetComponent<PlayerController>().GAME_COUNT_BEFORE_HELL_MODE + 1)
			{
				hellModeMessage.SetActive(true);
				AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_unlockedhellmode","100");

			}

			if (controller && PlayerPrefs.GetInt("HasBeenInstalledBefore") > controller.GetComponent<PlayerController>().GAME_COUNT_BEFORE_HELL_MODE)
			{
				if (PlayerPrefs.GetInt("HellMode") == 1)
				{
					myRenderer.sprite = hellModeOn;
				}
				hellIsAvailable = true;
			}
			else
			{
				gameObject.SetActive(false);
				hellIsAvailable = false;
			}
		}

	}

}
