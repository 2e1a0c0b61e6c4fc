/*
 * Drives one piece of drifting debris: a meteor, mine, rare object, credit line or explosion. Each
 * frame, Update removes it once it has drifted off screen, then runs mine arming and blinking,
 * horizontal speed holding while time runs faster, and sighting achievements, in that order.
 * Collision callbacks feed state into that loop: a collision arms a mine, and trigger enter and
 * exit keep stuffAroundMe as the set of objects the blast will push. Awards go through
 * AchievementsiOSToAndroidMap, with PlayerPrefs flags making each one happen once.
 */
using UnityEngine;
using System.Collections.Generic;

public class Debris : MonoBehaviour {

	public GameObject mineExplosion;
	public Sprite mineBlinkSprite;
	/// <summary>
	/// Taken in Start from the renderer's starting sprite so the blink can swap back to it.
	/// </summary>
	private Sprite mineNormalSprite;

	public debrisType type = debrisType.meteor;
	private float speedX;
	private SpriteRenderer myRenderer;
	/// <summary>
	/// Screen-space position from the latest Update, which Achievement also reads in the same
	/// frame.
	/// </summary>
	private Vector2 pos;
	private TextMesh creditText;
	/// <summary>
	/// Text shown only by credit debris. SetName replaces it and OnGUI copies it into the text
	/// mesh.
	/// </summary>
	private string creditString = "MEH";

	public float mineExplosiveVelocity = 15;
	public List<GameObject> stuffAroundMe = new List<GameObject>();
	/// <summary>
	/// For mines, Start replaces mineMaxExplosiveRadius with the collider radius. armTime is the
	/// delay in seconds from the first collision to detonation, and blinkTime is the delay before
	/// the first sprite swap.
	/// </summary>
	private float mineMaxExplosiveRadius = 1f, armTime = 2f, blinkTime = 0.5f;
	/// <summary>
	/// isActivated is set by any collision and never cleared. isSpeeding records that speedX
	/// currently holds a captured speed.
	/// </summary>
	private bool isActivated = false, isSpeeding = false;

	// Use this for initialization
	void Start () {
		// Credit debris skips the renderer lookup, so myRenderer stays null for it. The
		// sprite-based code further down is only reached by mines and rare debris.
		if (type != debrisType.credits) {
			myRenderer = GetComponent<SpriteRenderer>();
			mineNormalSprite = myRenderer.sprite;
		}
		creditText = GetComponentInChildren<TextMesh>();
		if (type == debrisType.mine)
			mineMaxExplosiveRadius = GetComponent<CircleCollider2D> ().radius;
		if (type == debrisType.credits && creditText) {
			creditText = GetComponentInChildren<TextMesh>();
			// Once detached, the text no longer follows the debris' movement or rotation. OnGUI
			// repositions it on each call instead, and Update has to destroy it separately.
			creditText.transform.parent = null;
			creditText.transform.position = transform.position;
			creditText.transform.Translate (new Vector3 (0.3f, 0, 0));
			creditText.transform.rotation = Quaternion.identity;
		}
	}
	
	// Update is called once per frame
	void Update () {
		pos = Camera.main.WorldToScreenPoint(transform.position);
		// Thresholds are in pixels: 150 past the left edge, or 50 beyond the top or bottom. The
		// right edge is not checked.
		if ((pos.x < -150 || pos.y > Screen.height + 50 || pos.y < -50)) {
			if(type != debrisType.rare) {
				if(type == debrisType.credits) {
					Destroy(creditText.gameObject);
				}
				// Destroy takes effect at the end of the frame, so the meteor count below and the
				// three calls at the end of Update still run this frame.
				Destroy(gameObject);
				if(type == debrisType.meteor) {
					int meteorsDodged = PlayerPrefs.GetInt("MeteorsDodged");
					PlayerPrefs.SetInt("MeteorsDodged", meteorsDodged + 1);
					// The check reads the count from before this increment, so 4 means this is the
					// fifth dodged meteor; the flag stops it repeating.
					if(meteorsDodged == 4 && PlayerPrefs.GetInt("AchievedFastReflexes") == 0) {
						AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_dodged5meteorite", "100");
						PlayerPrefs.SetInt("AchievedFastReflexes", 1);
					}
				}
			}
		}
		// Rare debris gets a wider margin before removal: 300 pixels left, or 500 above or below.
		if ((pos.x < -300 || pos.y > Screen.height + 500 || pos.y < -500)) {
			if(type == debrisType.rare) {
				Destroy(gameObject);
			}
		}
		MineHandling ();
		VelocityMaintenance ();
		Achievement ();
	}



	void OnGUI() {
		// OnGUI can run several times per frame, so the text is only reassigned when it differs.
		// The position uses a larger offset than the one set in Start.
		if (type == debrisType.credits && creditText) {
			if(creditText.text != creditString) {
				creditText.text = creditString;
			}
			creditText.transform.position = transform.position;
			creditText.transform.Translate(new Vector3(0.5f, 0.3f, 0));
		}
	}

	#region Collision_Handling
	/// <summary>
	/// Any solid collision arms a mine, whatever it hits. Debris of every type kills a PlayerBody
	/// it touches this way, without the invulnerability check used on the trigger path.
	/// </summary>
	void OnCollisionEnter2D(Collision2D col) {
		if (type == debrisType.mine) {
			isActivated = true;
		}
		if (col.gameObject.GetComponent<PlayerBody> ()) {
			col.gameObject.GetComponent<PlayerBody> ().Kill ();
		}
	}

	void OnTriggerEnter2D(Collider2D col) {
		// Objects carrying a PlayerController are left out of the list, and Contains keeps each
		// object in it only once.
		if (type == debrisType.mine && !stuffAroundMe.Contains (col.gameObject) && !col.gameObject.GetComponent<PlayerController> ()) {
			stuffAroundMe.Add (col.gameObject);
		}
		// A meteor kills through a trigger only once the player's invulnerability time has run
		// out. The body is then given half the meteor's velocity.
		if (type == debrisType.meteor && col.GetComponent<PlayerBody> () && col.GetComponent<PlayerBody>().currInvuTime <= 0) {
			col.GetComponent<PlayerBody>().Kill();
			col.rigidbody2D.velocity = rigidbody2D.velocity/2f;
		}
	}

	void OnTriggerExit2D(Collider2D col) {
		// Leaving the trigger removes the object, so only objects still overlapping at detonation
		// are pushed.
		if (type == debrisType.mine && stuffAroundMe.Contains (col.gameObject)) {
			stuffAroundMe.Remove (col.gameObject);
		}
	}

	void Detonate() {
		foreach (GameObject obj in stuffAroundMe) {
			if (obj) {
				// Only debris is pushed: either the object itself, or a child whose parent carries
				// Debris.
				if (obj.GetComponent<Debris> () ||  (obj.transform.parent && obj.transform.parent.GetComponent<Debris> ())) {
					Vector2 dir = (obj.transform.position - transform.position).normalized;
					// dir is normalized, so its magnitude is 1 and the speed is
					// mineExplosiveVelocity / mineMaxExplosiveRadius. With radius 1 and velocity
					// 15, every pushed object gets 15 whatever its distance, or 0 if it sits
					// exactly on the mine's position.
					float velocity = dir.magnitude/mineMaxExplosiveRadius * mineExplosiveVelocity;
					Rigidbody2D rg2d = null;
					if (obj.rigidbody2D) {
						obj.rigidbody2D.velocity = dir*velocity;
						rg2d = obj.rigidbody2D;
					} else if (obj.transform.parent.rigidbody2D) {
						obj.transform.parent.rigidbody2D.velocity = dir*velocity;
						rg2d = obj.transform.parent.rigidbody2D;
					}
					// A resulting horizontal speed between -0.5 and 0 is pushed out to -0.8. For
					// example, -0.2 becomes -0.8, while 0, positive values and anything at or
					// below -0.5 stay as they are.
					if(rg2d.velocity.x > -0.5f) {
						if(rg2d.velocity.x < 0) {
							rg2d.velocity = new Vector3(-0.8f, rg2d.velocity.y, 0);
						}
					}
				}
			}		
		}
		if (mineExplosion) {
			// The explosion effect is destroyed 0.2 seconds after it appears, and the mine itself
			// is removed at the end of the frame.
			Destroy (Instantiate (mineExplosion, transform.position, Quaternion.identity) as GameObject, 0.2f);
		}
		Destroy (gameObject);
	}
	#endregion

	/// <summary>
	/// Only credit debris shows this string, and the text mesh picks it up on the next OnGUI call.
	/// </summary>
	public void SetName(string credits) {
		creditString = credits;
	}

	void MineHandling() {
		// The first branch needs no type check because only mines ever set isActivated. Detonation
		// comes on the first frame after armTime reaches zero, roughly 2 seconds after the hit.
		if (isActivated && armTime > 0) {
			armTime -= Time.deltaTime;
		} else if (isActivated && armTime <= 0 && type == debrisType.mine) {
			Detonate();
		}
		if (type == debrisType.mine && isActivated) {
			if(blinkTime > 0) {
				blinkTime -= Time.deltaTime;
			} else {
				// After the first 0.5-second wait, later swaps come every 0.3 seconds.
				blinkTime = 0.3f;
				if(myRenderer.sprite == mineNormalSprite)
					myRenderer.sprite = mineBlinkSprite;
				else
					myRenderer.sprite = mineNormalSprite;
			}
		}
	}

	/// <summary>
	/// When Time.timeScale rises above 1, the horizontal speed is captured once and written back
	/// every frame, so only vertical speed can change. Returning to exactly 1 releases it, and
	/// explosion debris is never captured.
	/// </summary>
	void VelocityMaintenance() {
		//Slow Motion handling
		if(Time.timeScale > 1 && !isSpeeding && type != debrisType.explosion) {
			speedX = rigidbody2D.velocity.x;
			isSpeeding = true;
		}
		else if(Time.timeScale > 1 && isSpeeding) {
			rigidbody2D.velocity = new Vector2(speedX, rigidbody2D.velocity.y);
		}
		else if(Time.timeScale == 1 && isSpeeding) {
			isSpeeding = false;
		}


	}

	void Achievement() {
		if (type == debrisType.rare) {
			// This uses integer division on the screen width. For a width of 1080, 1080 / 5 = 216
			// and times 4 gives 864, so the check starts once the object is left of about 80% of
			// the width.
			if (pos.x < Screen.width/5*4) {
				// Each sprite name maps to one achievement. Its PlayerPrefs flag makes the award
				// happen once, even though the object passes this check on many frames.
				if (myRenderer.sprite.name == "spaceinvaders" && PlayerPrefs.GetInt ("AchievedEncounteredPixelAlien") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredPixelAlien", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metspacepixelalien", "100");
				}
				if (myRenderer.sprite.name == "metroid" && PlayerPrefs.GetInt ("AchievedEncounteredBountyHunter") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredBountyHunter", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metdeadbountyhunter", "100");
				}
				if (myRenderer.sprite.name == "metroid2" && PlayerPrefs.GetInt ("AchievedEncounteredMetroidAlien") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredMetroidAlien", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metmetroidalien", "100");
				}
				if (myRenderer.sprite.name == "alien" && PlayerPrefs.GetInt ("AchievedEncounteredAlien") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredAlien", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metskeletalalien", "100");
				}
				if (myRenderer.sprite.name == "cowboybebop" && PlayerPrefs.GetInt ("AchievedEncounteredBebop") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredBebop", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metbrokenspaceracer", "100");
				}
				if (myRenderer.sprite.name == "deadspace_ishimura" && PlayerPrefs.GetInt ("AchievedEncounteredIshimura") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredIshimura", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metderelictminingship", "100");
				}
				if (myRenderer.sprite.name == "deadspace" && PlayerPrefs.GetInt ("AchievedEncounteredHand") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredHand", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metmysterioushand", "100");
				}
				if (myRenderer.sprite.name == "drwho" && PlayerPrefs.GetInt ("AchievedEncounteredDrWho") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredDrWho", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_mettelephonebooth", "100");
				}
				if (myRenderer.sprite.name == "gundam" && PlayerPrefs.GetInt ("AchievedEncounteredGundam") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredGundam", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metdestroyedbattlerobot", "100");
				}
				if (myRenderer.sprite.name == "hitchhikers" && PlayerPrefs.GetInt ("AchievedEncounteredSadRobot") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredSadRobot", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metmangledspacerobot", "100");
				}
				if (myRenderer.sprite.name == "pacificrim" && PlayerPrefs.GetInt ("AchievedEncounteredPacificRim") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredPacificRim", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metmassivehuntingrobot", "100");
				}
				if (myRenderer.sprite.name == "portal" && PlayerPrefs.GetInt ("AchievedEncounteredDataCore") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredDataCore", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metsilentdatacore", "100");
				}
				if (myRenderer.sprite.name == "starcraft" && PlayerPrefs.GetInt ("AchievedEncounteredBattleCruiser") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredBattleCruiser", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metdestroyedwarship", "100");
				}
				if (myRenderer.sprite.name == "starcraft2" && PlayerPrefs.GetInt ("AchievedEncounteredMutalisk") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredMutalisk", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metmutilatedalien", "100");
				}
				if (myRenderer.sprite.name == "starfox" && PlayerPrefs.GetInt ("AchievedEncounteredStarFox") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredStarFox", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metdamagedspacefighter", "100");
				}
				if (myRenderer.sprite.name == "starshiptroopers" && PlayerPrefs.GetInt ("AchievedEncounteredArachnid") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredArachnid", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metinsectalien", "100");
				}
				if (myRenderer.sprite.name == "startrek" && PlayerPrefs.GetInt ("AchievedEncounteredEnterprise") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredEnterprise", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metidemolishedcruiser", "100");
				}
				if (myRenderer.sprite.name == "starwars" && PlayerPrefs.GetInt ("AchievedEncounteredFalcon") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredFalcon", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metsmugglingvessel", "100");
				}
				if (myRenderer.sprite.name == "wreckingball" && PlayerPrefs.GetInt ("AchievedEncounteredMiley") == 0) {
					PlayerPrefs.SetInt ("AchievedEncounteredMiley", 1);
					AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_metdivaastronaut", "100");
				}
			}
		}
	}
}
