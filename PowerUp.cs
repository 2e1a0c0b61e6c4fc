/*
 * Runs a pickup in the level, one of three kinds: extinguisher, space rox or capsule. When a
 * PlayerBody touches it, its effect goes through that body's controller. Extinguishers and rox
 * destroy themselves at once. A capsule instead takes in the hidden player and runs Time.timeScale
 * at 5 until capsuleBoostTime is used up. Update spins the shine sprites, counts down an active
 * capsule and removes the pickup once it leaves the screen, and the spawner given to Initialize
 * supplies the source for the pickup sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerUp : MonoBehaviour {
	public PowerUpType type;
	public AudioClip pickUpSound;
	public bool isActivated = false;
	public PlayerController controller;
	public GameObject deadAstro;
	/// <summary>
	/// Real seconds spent in the capsule. On capture it is multiplied by the time scale of 5, so 2
	/// becomes 10 scaled seconds. Because deltaTime is also scaled by 5, that still takes 2 real
	/// seconds.
	/// </summary>
	public float capsuleBoostTime = 2.0f;
	
	List<Vector3> positions = new List<Vector3>();
	private PowerUpSpawner powerUpSpawner;

	private SpriteRenderer[] glowEffects;
	private GameObject naut;
	private bool rev = false;
	
	void Start () {
		InitGlowEffects ();
	}
	
	void Update () {
		Vector3 pos = transform.position;
		AnimateGlow ();
		CapsuleHandling ();
		
		// x is in world units; the vertical bounds are 50 screen pixels past the top or bottom edge.
		float screenY = Camera.main.WorldToScreenPoint(pos).y;
		if (pos.x < -20 || screenY > Screen.height + 50 || screenY < -50) {
			Destroy(gameObject);
		}
	}
	
	void OnTriggerEnter2D(Collider2D col) {
		if (type == PowerUpType.FireExtinguisher && col.GetComponent<PlayerBody> ()) {
			col.GetComponent<PlayerBody> ().controller.AddExtinguisher ();
			RemoveDeadAstro ();
			Destroy (gameObject);
		} else if (type == PowerUpType.Capsule && col.GetComponent<PlayerBody> ()
		           && !col.GetComponent<PlayerBody>().isDead && col.GetComponent<PlayerBody>().controller.started) {
			// The player is parented at the capsule's centre and disabled, so it rides along
			// unseen. Turning the trigger off makes the capsule collide as a solid.
			transform.position = col.transform.position;
			transform.rotation = Quaternion.identity;
			col.transform.parent = gameObject.transform;
			col.transform.localPosition = Vector3.zero;
			collider2D.isTrigger = false;
			isActivated = true;
			Time.timeScale = 5f;
			rigidbody2D.velocity = Vector2.zero;
			capsuleBoostTime *= Time.timeScale;
			naut = col.gameObject;
			naut.SetActive (false);
			
			// Removes the glow children but keeps the capsule's own renderer.
			foreach (SpriteRenderer spriteRenderer in glowEffects) {
				if (spriteRenderer && spriteRenderer.gameObject != gameObject) {
					Destroy (spriteRenderer.gameObject);
				}
			}
			
			if (PlayerPrefs.GetInt ("AchievedControlToMajorTom") !=1) {
				PlayerPrefs.SetInt ("AchievedControlToMajorTom", 1);
				AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_enteredcapsule", "100");
			}
		} else if (type == PowerUpType.SpaceRox && col.GetComponent<PlayerBody> ()) {
			col.GetComponent<PlayerBody> ().controller.AddSpaceRox ();
			RemoveDeadAstro ();

			if (PlayerPrefs.GetInt ("AchievedContactLight") == 0) {
				PlayerPrefs.SetInt("AchievedContactLight", 1);
				AchievementsiOSToAndroidMap.SubmitAchievement ("com.lanverel.ohmygravity.omg_grabbedmoonrox", "100");
			}
			
			// The achievement comes once 50 rox are collected; the counter is capped at 100000.
			if (PlayerPrefs.GetInt ("RoxCollected") >= 50 &&
			    PlayerPrefs.GetInt ("AchievedProspector") == 0) {
				PlayerPrefs.SetInt ("AchievedProspector", 1);
				AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_collected50moonrox", "100");
			}
			if (PlayerPrefs.GetInt ("RoxCollected") < 100000) {
				PlayerPrefs.SetInt ("RoxCollected", PlayerPrefs.GetInt ("RoxCollected") + 1);
			}
			
			Destroy (gameObject);
		}
		
		// Destroy only takes effect at the end of the frame, so this still runs for pickups
		// destroyed above. The sound plays only for a started game with sound on, and only once
		// Initialize has given a spawner.
		if (powerUpSpawner && powerUpSpawner.soundSource && col.GetComponent<PlayerBody>() && col.GetComponent<PlayerBody>().controller.started 
		    && PlayerPrefs.GetInt ("Sound") > 0) {
			powerUpSpawner.soundSource.PlayOneShot(pickUpSound);
		}
	}
	
	void OnTriggerStay2D(Collider2D col) {
		// Repeats the capture for a player already overlapping the capsule. Enter fires only once
		// and needs the game to be started, so this catches an overlap that began before the
		// start.
		if (type == PowerUpType.Capsule && col.GetComponent<PlayerBody> ()
		    && !col.GetComponent<PlayerBody>().isDead && col.GetComponent<PlayerBody>().controller.started) {
			transform.position = col.transform.position;
			transform.rotation = Quaternion.identity;
			col.transform.parent = gameObject.transform;
			col.transform.localPosition = Vector3.zero;
			collider2D.isTrigger = false;
			isActivated = true;
			Time.timeScale = 5f;
			rigidbody2D.velocity = Vector2.zero;
			capsuleBoostTime *= Time.timeScale;
			naut = col.gameObject;
			naut.SetActive (false);
			
			foreach (SpriteRenderer spriteRenderer in glowEffects) {
				if (spriteRenderer && spriteRenderer.gameObject != gameObject) {
					Destroy (spriteRenderer.gameObject);
				}
			}
			
			if (PlayerPrefs.GetInt ("AchievedControlToMajorTom") !=1) {
				PlayerPrefs.SetInt ("AchievedControlToMajorTom", 1);
				AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_enteredcapsule", "100");
			}
		}
	}
	
	void RemoveDeadAstro() {
		// Iterating a Transform visits its direct children. The first one named dead_astro is
		// detached and given a gravity-free Rigidbody2D with the pickup's velocity and spin, so it
		// keeps drifting after the pickup is gone.
		foreach (Transform child in gameObject.GetComponentInChildren<Transform>()) {
			if (child.name == "dead_astro") {
				child.parent = null;
				child.gameObject.AddComponent<Rigidbody2D>().angularVelocity = rigidbody2D.angularVelocity;
				child.gameObject.GetComponent<Rigidbody2D>().velocity = rigidbody2D.velocity;
				child.gameObject.GetComponent<Rigidbody2D>().gravityScale = 0;
				child.gameObject.GetComponent<Rigidbody2D>().angularDrag = 0.0f;
				break;
			}
		}
	}
	
	void AnimateGlow() {
		bool reverse = false;
		if (type != PowerUpType.Capsule) {
			// Child sprites named shine turn at 45 degrees per second, taking turns by array
			// order: the first clockwise, the next counter-clockwise, and so on. Capsules do not
			// spin.
			foreach(SpriteRenderer spriteRenderer in glowEffects) {
				if (spriteRenderer.transform != transform && spriteRenderer.name == "shine") {
					if (reverse) {
                        spriteRenderer.transform.Rotate(0, 0, 45 * Time.deltaTime);
					} else if (!reverse) {
                        spriteRenderer.transform.Rotate(0, 0, -45 * Time.deltaTime);
					}
					
					reverse = !reverse;
				}
			}
		}
	}

	void CapsuleHandling() {
		if (isActivated && capsuleBoostTime > 0) {
			// The countdown stops while a controller is assigned but the game has not started.
			// When it runs out, normal time comes back, the player is re-enabled, unparented and
			// given Invu, its audio plays, and the capsule is destroyed.
			if (!controller || (controller && controller.started)) {
				capsuleBoostTime -= Time.deltaTime;
			} 
		} else if (isActivated && capsuleBoostTime <= 0) {
			Time.timeScale = 1;
			naut.SetActive (true);
			naut.transform.parent = null;
			naut.GetComponent<PlayerBody>().Invu();
			naut.audio.Play();
			Destroy (gameObject);
			
			if (PlayerPrefs.GetInt ("AchievedControlToMajorTom") !=1) {
				AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_enteredcapsule", "100");
				PlayerPrefs.SetInt ("AchievedControlToMajorTom", 1);
			}
		}
	}

	void InitGlowEffects() {
		// The array includes the pickup's own renderer, which AnimateGlow and the capture code
		// skip by comparing transforms.
		glowEffects = GetComponentsInChildren<SpriteRenderer> ();
		
		foreach (SpriteRenderer spriteRenderer in glowEffects) {
			if (spriteRenderer.transform != transform) {
				positions.Add (spriteRenderer.transform.position);
			}
		}
	}
	
	public void Initialize(PowerUpSpawner spawner) {
		// Must be called by the spawner, because without it powerUpSpawner stays unset and no
		// pickup sound ever plays.
		powerUpSpawner = spawner;
	}
}
