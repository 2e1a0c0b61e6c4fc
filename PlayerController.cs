/*
 * Runs the player's input, movement, extinguisher stock and music start-up, and keeps counters in
 * PlayerPrefs. Start loads saved values, or writes defaults on a first run. Each Update then runs
 * the cheat keys, the off-screen death check, boost timing, autopilot, hold timing, music looping
 * and an achievement check, and only after those reads the space key. A press goes through Press,
 * which records where it began and sets isHolding. LetGo then treats a short vertical move as a
 * tap (Jump) and a long one as a swipe (BoostUp or BoostDown). A boost sets isBoosting, which
 * BoostManagement keeps in force for boostTime seconds.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	/// <summary>
	/// Base vertical speed: a jump uses it times jumpMultiplier, and a boost uses four times it.
	/// </summary>
	public float boostForce = 100f;
	public int spaceRox = 30;
	public int fireExtinguishers = 3;
	/// <summary>
	/// Boosts left in the current extinguisher, from 0 to 3. It also indexes
	/// fireExtinguisherStates, so that array needs at least four sprites.
	/// </summary>
	public int extinguisherCharge = 3;
	public GameObject player;

	public AudioSource audioSourceHellMode;
	public AudioSource audioSourceNormal;
	public AudioSource currentAudio;
	public GameObject startMenu;
	public GameObject pauseButton;
	public SpriteRenderer GUIFireExtinguisher;
	public TextMesh fireExtinguisherText;
	public TextMesh moonroxText;
	public Sprite[] fireExtinguisherStates;
	public TutorialMaster tutorialMaster;
	/// <summary>
	/// The player's screen-space y in pixels. ExistenceHandling sets it every frame, and the jump,
	/// boost and autopilot limits compare against it.
	/// </summary>
	private float playerYpos = 0f;
	public DebrisSpawner debriSpawner;
	private float boostDirection;
	private PlayerBody playerBody;
	public GameObject UI_TOTALITY;
	/// <summary>
	/// Pointer position when a hold began. LetGo compares the release against it: under 20 px is a
	/// tap, 50 px or more is a swipe.
	/// </summary>
	private Vector2 previousMousePos = Vector2.zero;
	public int GAME_COUNT_BEFORE_HELL_MODE = 13;
	public float boostTime = 0.15f;
	private float pressTime = 0.0f;
	public bool started = false;
	public bool isBoosting = false;
	public bool isAllowedToBoost = false;
	public bool isHolding = false;
	public bool playingAudio1 = false;
	private bool hasReleasedFinger = false;
	private bool cheatMode = false;
	private bool hasInitAudio = false;
	/// <summary>
	/// Last non-zero time scale, which LetGo restores when it unpauses.
	/// </summary>
	private float previousTimeScale = 1.0f;
	private float jumpMultiplier = 1f;
	public AdController adController;

	void Start () {
		// Only allow 60 fps
		Application.targetFrameRate = 60;
		// Time.timeScale carries over between scene loads, so this makes every load start at
		// normal speed.
		Time.timeScale = 1;
		playerBody = player.GetComponent<PlayerBody> ();
		InitializePlayerPrefs ();
		CheckIfWebOrMobile ();
	}

	//If the track is on loop, under no circumstance do we want the music to stop playing, that's why this hack is here...
	private void MusicRepeatHandler() {
		/*Hack, since I can't control the loop of an Audio component inside Unity, I need to do this...*/
		if(audio.clip && audio.time >= audio.clip.length-1f && debriSpawner.type != DebrisSpawnerType.HellMode) {
			// Once this object's clip is in its final second, playback jumps to 99 seconds instead
			// of ending. HellMode spawners are left alone.
			audio.time = 99.0f;
		}
	}
	
	void Update () { 
		// Music starts on the first Update after loading has finished, and hasInitAudio keeps it
		// to once per instance.
		if (!Application.isLoadingLevel && !hasInitAudio) {
			InitializeAudio ();
			hasInitAudio = true;
		}

		Cheat();
		ExistenceHandling();
		BoostManagement ();
		AutoPilot ();
		Timers ();
		MusicRepeatHandler ();
		Achievements ();

		// The space key uses the same Press and LetGo path as the mouse.
		if (Input.GetKeyDown (KeyCode.Space)) {
			Press();
		} else if (Input.GetKeyUp (KeyCode.Space)) {
			LetGo();
		}
		
		// Editor-only keys that boost directly, bypassing swipe detection and isAllowedToBoost.
		if(Input.GetKeyDown(KeyCode.T) && Application.isEditor) {
			BoostUp();
		}
		if(Input.GetKeyDown(KeyCode.Y) && Application.isEditor) {
			BoostDown();
		}
	}
	
	void OnGUI () {
		fireExtinguisherText.text = fireExtinguishers.ToString ();
		moonroxText.text = spaceRox.ToString ();

		if (cheatMode) {
			// 60/deltaTime/60 reduces to 1/deltaTime, so a 0.02 s frame shows "FPS: 50.0". The
			// label sits at five sixths of the screen width.
			GUI.Label (new Rect (Screen.width / 6 * 5, Screen.height - 30, 120, 40), "FPS: " + (60.0f/Time.deltaTime/60.0f).ToString("0.0"));
		}
	}

	void OnMouseDown() {
		Press();
	}

	void OnMouseUp() {
		LetGo();
	}

	public void Jump() {
		if (!started) {
			StartGame();
		} else if (playerYpos < (Screen.height / 7) * 6) {
			player.rigidbody2D.velocity = new Vector2(0, boostForce * jumpMultiplier);
			isBoosting = false;
			playerBody.boostAnimTime = 1.0f;
		}
	}

	public void StartGame() {
		// Shows the tutorial instead of starting. That happens on the first counted game for
		// normal mode, or on game 14 (the one that unlocks it) for hell mode. The game itself
		// stays unstarted until the tutorial flag is set.
		if ((PlayerPrefs.GetInt ("HasBeenInstalledBefore") == 1
		    && PlayerPrefs.GetInt ("HaveSeenNormalTutorial") == 0
		    && debriSpawner.type == DebrisSpawnerType.Normal)
		    || (PlayerPrefs.GetInt ("HasBeenInstalledBefore") == GAME_COUNT_BEFORE_HELL_MODE + 1
		    && PlayerPrefs.GetInt ("HaveSeenHellModeTutorial") == 0
		    && debriSpawner.type == DebrisSpawnerType.HellMode)) {
			tutorialMaster.isStarted = true;
		} else {

			// In Credits mode the player has no gravity, drifts down at a constant 2 and gets no
			// pause button.
			started = true;
			
			if (debriSpawner.type != DebrisSpawnerType.Credits) {
				pauseButton.SetActive (true);
			}
			
			startMenu.SetActive (false);
			debriSpawner.started = true;
			
			if (debriSpawner.type != DebrisSpawnerType.Credits) {
				playerBody.rigidbody2D.gravityScale = 0.5f;
			} else {
				playerBody.rigidbody2D.gravityScale = 0;
				playerBody.rigidbody2D.velocity = new Vector2 (0, -2);
			}
			
			if (PlayerPrefs.GetInt ("Sound") > 0) {
				playerBody.audio.Play ();
			}
			
			NativeCodeBridge.GamePlayStarted ("YES");
			NativeCodeBridge.LogFlurryEvent ("GAMEPLAY_STARTED");
		}
	}
	
	public void UpdateStats() {
		PlayerPrefs.SetInt ("FireExtinguisherCharges", extinguisherCharge);
		PlayerPrefs.SetInt ("FireExtinguishers", fireExtinguishers);
	}

	void TouchHandling() {
		if (Input.touchCount > 0 && started) {
			if (Mathf.Abs (Input.touches [0].position.y - previousMousePos.y) >= 18.0f
			    && started
			    && !hasReleasedFinger) {
				if (Input.touches [0].deltaPosition.y > 0) {
					BoostUp ();
				} else if (Input.touches [0].deltaPosition.y < 0) {
					BoostDown ();
				}
				GUIFireExtinguisher.sprite = fireExtinguisherStates [extinguisherCharge];
			} else if ((((!isBoosting && started) && Mathf.Abs (Input.touches [0].position.y - previousMousePos.y) < 18.0f) 
			            || !started) && hasReleasedFinger) {
				Jump ();
				hasReleasedFinger = false;
			}
		} else {
			hasReleasedFinger = true;
		}
	}

	void BoostUp() {
		// Upward boosts work only below four fifths of the screen. On spending, a last charge with
		// a spare left rolls straight to a fresh 3 instead of reaching 0. For example, 3 charges
		// and 1 spare give boosts leaving 2, 1, 3 (spare used), 2, 1, then 0. That makes six
		// pushes, after which the boost no longer moves the player. Credits mode spends nothing.
		if (!playerBody.isDead && playerYpos < Screen.height - Screen.height / 5) {
			if (extinguisherCharge > 0) {
				player.rigidbody2D.velocity = new Vector2 (0, 4 * boostForce);
				boostDirection = 1.0f;
				playerBody.boostAnimTime = 1.0f;
				isBoosting = true;

				// Lifetime boost count, which Achievements compares against 150.
				PlayerPrefs.SetInt ("ExtinguisherBoosted", PlayerPrefs.GetInt ("ExtinguisherBoosted") + 1);
			} 

			if (debriSpawner.type != DebrisSpawnerType.Credits) {
				if (extinguisherCharge > 1) {
					extinguisherCharge -= 1;
				} else if (fireExtinguishers > 0) {
					fireExtinguishers -= 1;
					extinguisherCharge = 3;
				} else if (fireExtinguishers <= 0 && extinguisherCharge == 1) {
					extinguisherCharge = 0;
				}
				UpdateStats();
			}
		}
	}

	void BoostDown() {
		// Same spending rules as BoostUp, but with no height limit, so downward boosts work at any
		// height.
		if (!player.GetComponent<PlayerBody>().isDead) {
			if (extinguisherCharge > 0) {
                player.rigidbody2D.velocity = new Vector2 (0, -4 * boostForce);
				boostDirection = -1.0f;
				isBoosting = true;
				playerBody.boostAnimTime = 1.0f;
				
				PlayerPrefs.SetInt ("ExtinguisherBoosted", PlayerPrefs.GetInt ("ExtinguisherBoosted") + 1);
			} 

			if (debriSpawner.type != DebrisSpawnerType.Credits) {
				if (extinguisherCharge > 1) {
					extinguisherCharge -= 1;
				} else if (fireExtinguishers > 0) {
					fireExtinguishers -= 1;
					extinguisherCharge = 3;
				} else if (fireExtinguishers <= 0 && extinguisherCharge == 1) {
					extinguisherCharge = 0;
				}
				UpdateStats();
			}
		}
	}

	void BoostManagement() {
		// For boostTime seconds the boost velocity is set again every frame, so gravity cannot
		// slow it. After that the speed is cut to a fifth: an upward boost with boostForce 100
		// leaves 400/5 = 80. boostTime is then reset to 0.15 for the next boost.
		if (isBoosting && boostTime > 0) {
			boostTime -= Time.deltaTime;
			player.rigidbody2D.velocity = new Vector2(0, (4 * boostForce) * boostDirection);
		} else if (isBoosting && boostTime <= 0) {
			isBoosting = false;
			player.rigidbody2D.drag = 0.0f;
			player.rigidbody2D.velocity = new Vector2(0, player.rigidbody2D.velocity.y / 5);
			boostTime = 0.15f;
		}

		// Jump and both boosts set boostAnimTime to 1, and it counts down here.
		if (playerBody.boostAnimTime > 0) {
			playerBody.boostAnimTime -= Time.deltaTime;
		}
	}
	
	public void AddExtinguisher() {
		// With nothing left at all, a pickup refills the current charge to 3. Otherwise it adds a
		// spare, even if the current charge is partly used.
		if (fireExtinguishers <= 0 && extinguisherCharge <= 0) {
			extinguisherCharge = 3;
		} else {
			fireExtinguishers += 1;
		}
		
		fireExtinguisherText.text = fireExtinguishers.ToString ();
		GUIFireExtinguisher.sprite = fireExtinguisherStates [extinguisherCharge];
		UpdateStats ();
	}
	
	public void AddSpaceRox() {
		spaceRox++;
		PlayerPrefs.SetInt ("SpaceRox", spaceRox);
	}

	public void InitializePlayerPrefs() {
		// A value above zero means save data exists, and the saved values replace the inspector
		// ones. A first run instead writes the inspector defaults and turns music and sound on.
		if (PlayerPrefs.GetInt ("HasBeenInstalledBefore") > 0) {
			int installs = PlayerPrefs.GetInt ("HasBeenInstalledBefore") + 1;

			if (installs > GAME_COUNT_BEFORE_HELL_MODE + 2) {
				installs = GAME_COUNT_BEFORE_HELL_MODE + 2;
			}

			spaceRox = PlayerPrefs.GetInt ("SpaceRox");
			extinguisherCharge = PlayerPrefs.GetInt ("FireExtinguisherCharges");
			fireExtinguishers = PlayerPrefs.GetInt ("FireExtinguishers");
			// This needs the saved charge to be between 0 and 3 to index the sprite array.
			GUIFireExtinguisher.sprite = fireExtinguisherStates [extinguisherCharge];
		} else {
			PlayerPrefs.SetInt ("HasBeenInstalledBefore", 1);
			PlayerPrefs.SetInt ("SpaceRox", spaceRox);
            PlayerPrefs.SetInt("Music", 1);
            PlayerPrefs.SetInt("Sound", 1);
			PlayerPrefs.SetInt ("FireExtinguisherCharges", extinguisherCharge);
			PlayerPrefs.SetInt("FireExtinguishers", fireExtinguishers);
			PlayerPrefs.SetInt ("NoAds", 0);
		}
		
		//Reset temporary stats
		PlayerPrefs.SetInt ("MeteorsDodged", 0);

		// Web builds mark the normal tutorial as seen, so StartGame never shows it there.
		if (Application.isWebPlayer) {
			PlayerPrefs.SetInt ("HaveSeenNormalTutorial", 1);
		}
	}

	public void InitializeAudio() {
		// The Music preference gates everything here. If music is off, neither source is started
		// or stopped and currentAudio keeps its previous value.
		if (PlayerPrefs.GetInt ("Music") > 0) {
			if (PlayerPrefs.GetInt ("HellMode") == 0) {
				audioSourceNormal.time = 0.3f;
				audioSourceNormal.Play ();
				audioSourceHellMode.Stop ();
				currentAudio = audioSourceNormal;
			} else {
				audioSourceHellMode.Play ();
				audioSourceNormal.Stop ();
				currentAudio = audioSourceHellMode;
			}
		}
	}

	void InitializeScaling() {
		Camera.main.aspect = 1.5f;
	}

	void Cheat() {
		#region Cheats

		// Editor-only keys: X calls ToggleAutoPilot, A calls SkipValues and 9 calls ToggleTime.
		if (Application.isEditor) {
			if(Input.GetKeyDown(KeyCode.X)) {
				ToggleAutoPilot();
			}

			if(Input.GetKeyDown(KeyCode.A)) {
				SkipValues();
			}

			if(Input.GetKeyDown(KeyCode.Alpha9)) {
				ToggleTime();
			}
		}
		
		#endregion
	}

	public void ToggleAutoPilot() {
		// Every call wipes all PlayerPrefs and writes a fixed set (250 rox, 3 extinguishers, 3
		// charges). It then flips the player's collider and cheatMode, which drives AutoPilot
		// jumps and the FPS label. The fields already loaded keep their old values until
		// InitializePlayerPrefs runs again.
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetInt ("Music", 1);
        PlayerPrefs.SetInt("Sound", 1);
		PlayerPrefs.SetInt ("SpaceRox", 250);
		PlayerPrefs.SetInt ("FireExtinguisherCharges", 3);
		PlayerPrefs.SetInt ("FireExtinguishers", 3);
		player.collider2D.enabled = !player.collider2D.enabled;
		cheatMode = !cheatMode;
	}

	public void SkipValues() {
		PlayerPrefs.SetInt ("HasBeenInstalledBefore", GAME_COUNT_BEFORE_HELL_MODE);
		PlayerPrefs.SetInt ("AchievedAngularMomentum", 48);
		audioSourceNormal.time = 97.0f;
	}

	public void ToggleTime() {
		// Switches between normal speed and 9x. Any other non-zero scale returns to 1, and a
		// paused scale of 0 is left as it is.
		if (Time.timeScale == 1.0f) {
			Time.timeScale = 9.0f;
		} else if (Time.timeScale != 0.0f) {
			Time.timeScale = 1.0f;
		}
	}

	void ExistenceHandling() {
		playerYpos = Camera.main.WorldToScreenPoint (player.transform.position).y;
		// Falling more than 5 px below the screen kills the player and hides the pause button.
		if (playerYpos < -5) {
			player.GetComponent<PlayerBody>().Kill();
			pauseButton.SetActive(false);
		}
	}

	void AutoPilot() {
		// In cheat mode the player jumps at full strength whenever it is below two fifths of the
		// screen height.
		if (cheatMode && playerYpos <= (Screen.height / 5) * 2) {
			jumpMultiplier = 1f;
			Jump ();
		}
		
		// In Credits mode the player is kept between 2/5 and 4/7 of the screen height, 454 to 648
		// px at 1136 px. Below that it moves up at speed 1, above it moves down at speed 1, and in
		// between its velocity is left alone.
		if (debriSpawner.type == DebrisSpawnerType.Credits) {
			if (playerYpos <= (Screen.height / 5) * 2) {
				playerBody.rigidbody2D.velocity = new Vector2(0, 1);
			} else if (playerYpos > (Screen.height / 7) * 4) {
				playerBody.rigidbody2D.velocity = new Vector2(0, -1);
			}
		}
	}

	void Timers() {
		// Remembers the last non-zero time scale, so that unpausing can restore a sped-up scale as
		// well as 1.
		if (Time.timeScale != 0.0f) {
			previousTimeScale = Time.timeScale;
		}

		if (isHolding) {
			pressTime += Time.deltaTime;
			// The clamp keeps jumpMultiplier between 0.25 and 1. Even the first frame gives at
			// least 0.05/0.2 = 0.25, and a 0.1 s hold gives 0.5.
			pressTime = Mathf.Clamp (pressTime, 0.05f, 0.2f);
			jumpMultiplier = pressTime / 0.2f;

			if (pressTime > 0.2 && debriSpawner.type != DebrisSpawnerType.Credits) {
				Vector2 currentMousePos = Input.mousePosition;
				
				if (Mathf.Abs (Input.mousePosition.y - previousMousePos.y) < 20.0f) {
					Jump ();
				} else if (currentMousePos.y > previousMousePos.y && Mathf.Abs (currentMousePos.y - previousMousePos.y) >= 50.0f && isAllowedToBoost) {
					if (!player.GetComponent<PlayerBody>().isDead && playerYpos < Screen.height - Screen.height / 6) {
						BoostUp ();
					}
				} else if (currentMousePos.y < previousMousePos.y && Mathf.Abs (currentMousePos.y - previousMousePos.y) >= 50.0f && isAllowedToBoost) {
					BoostDown ();
				}
				
				previousMousePos = currentMousePos;
				pressTime = 0.0f;
				jumpMultiplier = pressTime / 0.2f;
				isHolding = false;
			}
		}
	}

	void Achievements () {
		// The flag makes the 150-boost achievement go out only once.
		if (PlayerPrefs.GetInt ("ExtinguisherBoosted") >= 150 && PlayerPrefs.GetInt ("AchievedRocketman") == 0) {
			AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_usedextinguisher150times", "100");
			PlayerPrefs.SetInt ("AchievedRocketman", 1);
		}
	}

	void Press() {
		// Presses before the game starts are ignored, so only the release acts then, and it starts
		// the game through Jump.
		if (started) {
			previousMousePos = Input.mousePosition;
			isHolding = true;
		}
	}

	void LetGo() {
		if (started && debriSpawner.type != DebrisSpawnerType.Credits) {
			Vector2 currentMousePos = Input.mousePosition;
			
			// While paused with the tap prompt showing, a release only unpauses and hides the
			// prompt.
			if (Time.timeScale == 0.0f && !playerBody.isDead && GameObject.Find ("stock_tap_anywhere")) {
				Time.timeScale = previousTimeScale;
				GameObject.Find ("stock_tap_anywhere").SetActive (false);
			} else {
				// The vertical move sets the action. For example, a press at y 300 released at 360
				// is 60 px up, which means BoostUp if boosting is allowed and the player is below
				// five sixths of the screen. A move between 20 and 49 px does nothing.
				if (Mathf.Abs (currentMousePos.y - previousMousePos.y) < 20.0f) {
					if (!player.GetComponent<PlayerBody>().isDead && isHolding) {
						Jump ();
					}
				} else if (currentMousePos.y > previousMousePos.y && Mathf.Abs (currentMousePos.y - previousMousePos.y) >= 50.0f && isAllowedToBoost && isHolding) {
					
					if (!player.GetComponent<PlayerBody>().isDead && playerYpos < Screen.height - Screen.height / 6) {
						BoostUp ();
					}
				} else if (currentMousePos.y < previousMousePos.y && Mathf.Abs (currentMousePos.y - previousMousePos.y) >= 50.0f && isAllowedToBoost && isHolding) {
					BoostDown ();
				}
				
				GUIFireExtinguisher.sprite = fireExtinguisherStates [extinguisherCharge];
			}
		} else if (!started && debriSpawner.type != DebrisSpawnerType.Credits) {
			Jump ();
		} else if (started && debriSpawner.type == DebrisSpawnerType.Credits) {
			Application.LoadLevel(Application.loadedLevel);
		}
		
		// Jump above has already used the multiplier that Timers built up during the hold, so
		// these resets must come after the action.
		isHolding = false;
		jumpMultiplier = 0f;
		pressTime = 0f;
	}

	void CheckIfWebOrMobile () {
		// Web builds cannot boost and hide the parent objects of both counters.
		if (Application.isWebPlayer) {
			isAllowedToBoost = false;
			fireExtinguisherText.transform.parent.gameObject.SetActive(false);
			moonroxText.transform.parent.gameObject.SetActive(false);
		} else {
			isAllowedToBoost = true;
		}
	}
}
