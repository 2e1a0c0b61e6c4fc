/*
 * Handles the player's collisions, death, invulnerability and sprite effects. Any collision calls
 * Kill. Outside the tutorial, Kill freezes time and marks the player dead, and GameOverTimer calls
 * GameOver one real-time second later. GameOver shows the game-over object, counts deaths for
 * achievements and submits the score once. In the tutorial, Kill instead grants invulnerability
 * and puts the player back at its starting x. Each frame, Update runs the timer, the boost sprite
 * handling and the invulnerability blink, in that order.
 */
using UnityEngine;

public class PlayerBody : MonoBehaviour {

	public GameObject 	gameOver;
	public AdController	adController;
	/// <summary>
	/// Seconds of invulnerability granted by Invu; also sets the scale of the blink speed.
	/// </summary>
	public float 		invuTime = 10;
	public float		boostAnimTime = 1;
	public float		gameOverDelay;
	public PlayerController controller;

	public Sprite		boostUpSprite;
	public Sprite		boostDownSprite;
	public GameObject	boostUpEffect;
	public GameObject	boostDownEffect;
	public GameObject	jumpEffect;

	public Sprite		normalSprite;

	/// <summary>
	/// Remaining invulnerability in seconds; while positive, the collider stays a trigger.
	/// </summary>
	public float		currInvuTime;

	private float 		timeOfDeath;
	private float		startingX;			//Starting x

	private SpriteRenderer myRenderer;
	private bool dimming;

	public bool			isDead;
	/// <summary>
	/// Ensures the score is compared and submitted only once per death.
	/// </summary>
	private	bool		scoreChecked;
	private int			score;
	private int			hiscore;
	
	// Use this for initialization
	void Start () 
	{
		// The x position that each tutorial hit resets the player to.
		startingX = transform.position.x;

		normalSprite = GetComponent<SpriteRenderer>().sprite;
		myRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		/// 		GAME OVER		///
		/// 		GAME OVER		///
		/// 		GAME OVER		///
		/// 		GAME OVER		///
		/// 		GAME OVER		///
		GameOverTimer();

		/// 		ANIM FUNCTIONS		///
		/// 		ANIM FUNCTIONS		///
		/// 		ANIM FUNCTIONS		///
		/// 		ANIM FUNCTIONS		///
		/// 		ANIM FUNCTIONS		///
		BoostAnimHandling();


		/// 		INVU FUNCTIONS		///
		/// 		INVU FUNCTIONS		///
		/// 		INVU FUNCTIONS		///
		/// 		INVU FUNCTIONS		///
		/// 		INVU FUNCTIONS		///
		InvuPersistenceHandling();

		/// 		DEAD FUNCTIONS		///
		/// 		DEAD FUNCTIONS		///
		/// 		DEAD FUNCTIONS		///
		/// 		DEAD FUNCTIONS		///
		/// 		DEAD FUNCTIONS		///
		if (isDead && rigidbody2D.gravityScale > 0)
			rigidbody2D.gravityScale = 0.1f;

	}

	void OnCollisionEnter2D (Collision2D col)
	{
		// Every collision counts as a hit. Invulnerability avoids this by making the collider a
		// trigger, which produces no collision callbacks.
		Kill();
	}

	/// 		GAME OVER		///
	/// 		GAME OVER		///
	/// 		GAME OVER		///
	/// 		GAME OVER		///
	/// 		GAME OVER		///
	void GameOver ()
	{
		NativeCodeBridge.GamePlayStarted("NO");
		NativeCodeBridge.LogFlurryEvent("GAMEPLAY_STOPPED");

		// Update Achievements //
		
		int deathCount = PlayerPrefs.GetInt("AchievedAngularMomentum");
		// The counter is read before this death is added, so 0 means the first death and 49 the
		// fiftieth. The fifty-death achievement is also guarded by its own flag.
		if (deathCount == 0)
			AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_felltoearth","100");
		else if (deathCount == 49)
			if (PlayerPrefs.GetInt("AchievedGlassHelmet") == 0)
			{	
				AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_died50times","100");
				PlayerPrefs.SetInt("AchievedGlassHelmet",1);
			}
		
		PlayerPrefs.SetInt("AchievedAngularMomentum",deathCount+1);
		
		gameOver.SetActive(true);
		audio.Stop();

		// Save Score //
		if (!scoreChecked)
		{
			if (PlayerPrefs.GetInt("HellMode") == 1)
			{
				// Example: a score of 4567 floors to 45. A submit happens only when the floored
				// run score equals the floored stored best for the active mode.
				score = Mathf.FloorToInt(controller.debriSpawner.score/100);
				hiscore = Mathf.FloorToInt(controller.debriSpawner.highestHellScore/100);

				if (score == hiscore)
				{
					if (Application.platform == RuntimePlatform.Android)
						NativeCodeBridge.SubmitBestScore(score.ToString(),"YOUR_PLAY_GAMES_HELLMODE_LEADERBOARD_ID");
					else
						NativeCodeBridge.SubmitBestScore(score.ToString(),"com.lanverel.ohmygravity.hellmodeleaderboard");
				}
			}
			else
			{
				score = Mathf.FloorToInt(controller.debriSpawner.score/100);
				hiscore = Mathf.FloorToInt(controller.debriSpawner.highestScore/100);
				if (score == hiscore)
				{
					if (Application.platform == RuntimePlatform.Android)
						NativeCodeBridge.SubmitBestScore(score.ToString(),"YOUR_PLAY_GAMES_LEADERBOARD_ID");
					else
						NativeCodeBridge.SubmitBestScore(score.ToString(),"com.lanverel.ohmygravity.leaderboard");
				}
			}
			
			scoreChecked = true;
		}
	}

	/// 		INVU FUNCTIONS		///
	///			INVU FUNCTIONS		///
	///			INVU FUNCTIONS		///
	///			INVU FUNCTIONS		///
	///			INVU FUNCTIONS		///
	public void Invu ()
	{
		// Restarts the full invulnerability time and begins the blink by fading out.
		currInvuTime = invuTime;
		dimming = true;
	}

	/// 		DEAD FUNCTIONS		///
	/// 		DEAD FUNCTIONS		///
	/// 		DEAD FUNCTIONS		///
	/// 		DEAD FUNCTIONS		///
	/// 		DEAD FUNCTIONS		///
	public void Kill ()
	{
		if (!isDead)
		{
			// Game Over or Invu for Tutorial //
			if (controller.debriSpawner.type != DebrisSpawnerType.Tutorial)	
			{
				// Freezing time stops physics and scaled timers, so the death time is taken from
				// real time.
				isDead = true;
				gameOverDelay = 0;
				Time.timeScale = 0;
				timeOfDeath = Time.realtimeSinceStartup;
				controller.UpdateStats();
			}
			else
			{
				Invu();
				// Tutorial hits keep vertical motion but cancel horizontal drift and restore the
				// starting x.
				rigidbody2D.velocity = new Vector2(0f, rigidbody2D.velocity.y);
				transform.position = new Vector3(startingX,transform.position.y,transform.position.z);
			}
		}
	}

	/// <summary>
	/// The first chain sets the plain falling or rising look. The second then overrides the effects
	/// while boosting and boostAnimTime is positive, so boost effects win over the jump effect. In
	/// credits mode the falling branch is skipped and the previous sprite stays.
	/// </summary>
	private void BoostAnimHandling ()
	{
		// Normal Anim //
		if ((rigidbody2D.velocity.y < 0 && !controller.isBoosting && boostAnimTime <= 0 && controller.debriSpawner.type != DebrisSpawnerType.Credits))
		{
			myRenderer.sprite = normalSprite;
			jumpEffect.SetActive(false);
		}
		// Jump
		else if (rigidbody2D.velocity.y > 0)
		{
			myRenderer.sprite = boostUpSprite;
			jumpEffect.SetActive(true);

			// Disable BoostEffects //
			boostUpEffect.SetActive(false);
			boostDownEffect.SetActive(false);
		}
		// Falling and Boosting will go here
		if (rigidbody2D.velocity.y < 0 && controller.isBoosting && boostAnimTime > 0)
		{
			jumpEffect.SetActive(false);
			boostDownEffect.SetActive(true);
			boostUpEffect.SetActive(false);
			myRenderer.sprite = boostDownSprite;
		}
		else if (rigidbody2D.velocity.y > 0 && controller.isBoosting && boostAnimTime > 0)
		{
			jumpEffect.SetActive(false);
			boostUpEffect.SetActive(true);
			boostDownEffect.SetActive(false);
		}
		else if (boostAnimTime <= 0)
		{
			// Disable BoostEffects //
			if (boostUpEffect.activeSelf || boostDownEffect.activeSelf)
			{
				boostUpEffect.SetActive(false);
				boostDownEffect.SetActive(false);
			}
		}
	}

	private void InvuPersistenceHandling ()
	{
		// Ensure immunity while still some time is left //
		if (currInvuTime > 0)
		{
			// A trigger collider lets the player pass through objects without OnCollisionEnter2D
			// firing.
			if (!collider2D.isTrigger)
				collider2D.isTrigger = true;
			
			currInvuTime -= Time.deltaTime;
			if (currInvuTime > 0)
			{
				Color myColor = GetComponent<SpriteRenderer>().color;
				
				if (dimming && myColor.a > 0)
				{
					// The fade speeds up as time runs out: with invuTime 10 and 5 seconds left,
					// alpha changes by 20 per second; with 1 second left, by 100.
					myColor.a -= 10 * (invuTime/currInvuTime) * Time.deltaTime;
					
				}
				else if (dimming && myColor.a <= 0)
				{
					
					// The blink switches from fading out to fading in once alpha reaches 0.
					dimming = false;
				}
				else if (!dimming && myColor.a < 1)
				{
					myColor.a += 10 * (invuTime/currInvuTime) * Time.deltaTime;
					
				}
				else if (!dimming && myColor.a >= 0.2f)
				{
					dimming = true;
				}
				
				GetComponent<SpriteRenderer>().color = myColor;
				
				// Child sprites take the same color, so the whole figure blinks together.
				SpriteRenderer[] myChildren = GetComponentsInChildren<SpriteRenderer>();
				
				foreach (SpriteRenderer renderer in myChildren)
				{
					renderer.color = myColor;
				}
			}
			
			
		}
		else if (currInvuTime <= 0 && collider2D.isTrigger)
		{
			// When time is up, the collider becomes solid again and all sprites return to full
			// alpha. This happens only once, since the branch requires the trigger to still be
			// set.
			collider2D.isTrigger = false;
			Color myColor = GetComponent<SpriteRenderer>().color;
			myColor.a = 1;
			SpriteRenderer[] myChildren = GetComponentsInChildren<SpriteRenderer>();
			
			foreach (SpriteRenderer renderer in myChildren)
			{
				renderer.color = myColor;
			}		
			GetComponent<SpriteRenderer>().color = myColor;
		}		
	}

	private void GameOverTimer ()
	{
		// Track Game Over delay //
		if(isDead && gameOverDelay < 1)
		{
			// Real time keeps advancing while timeScale is 0. Once a second has passed, the next
			// frame calls GameOver, and the active game-over object stops repeat calls.
			gameOverDelay = Time.realtimeSinceStartup - timeOfDeath;
		}
		else if (isDead && gameOverDelay >= 1 && !gameOver.activeSelf)
		{
			GameOver();
		}
	}
}
