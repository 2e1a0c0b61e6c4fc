/*
 * Spawns debris, meteors and mines at timed, random intervals while a run is active, raises a
 * phase index as the score passes milestones, and shows the current and best score on text meshes.
 * Update drives one spawn attempt per kind each frame, and each spawn moves this object to a
 * chosen point before instantiating there. Debris spawning walks a batch of spawn-point indices
 * built by ChooseSpawnPoints, and the phase index selects every per-phase array entry. Best scores
 * and achievement flags are kept in PlayerPrefs, and a run is treated as over while Time.timeScale
 * is zero.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DebrisSpawner : MonoBehaviour {
	#region Public
	public DebrisSpawnerType type;
	
	public GameObject[] obstacles;
	public GameObject[] smallDebris;
	public GameObject[] mediumDebris;
	public GameObject[] largeDebris;
	public GameObject[] meteors;
	public GameObject[] mines;
	public GameObject[] spawnPoints;
	
	/// <summary>
	/// Filled in Start as index 0 small, 1 medium, 2 large, which is the size code that
	/// ChooseDebris returns.
	/// </summary>
	public GameObject[][] debrisGroup = new GameObject[3][];
	/// <summary>
	/// Indices into spawnPoints for the current batch, walked in order by Spawn via
	/// currBatchSpawnPoint.
	/// </summary>
	public List<int> batchSpawnPoints = new List<int>();
	
	public TextMesh distance;
    public TextMesh gameOverScore;
	public TextMesh bestScore;
	
	public int[] phaseMileStones;
	//How many spawn points we are going to spawn debris per batch
	public int[] numberOfSpawnPointsPerPhase;
	public float[] minSpawnIntervalsForEachPhase;
	public float[] maxSpawnIntervalsForEachPhase;
	public float[] minBatchIntervalsForEachPhase;
	public float[] maxBatchIntervalsForEachPhase;
	public int currBatchSpawnPoint = 0;
	
	//Meteor
	public float meteorTimeToChance = 1.0f;
	/// <summary>
	/// A percentage, compared against an integer roll from 0 to 100 inclusive, so 15 hits on 16 of
	/// 101 values.
	/// </summary>
	public float meteorChanceToSpawn = 15.0f;
	//Mines
	public float mineTimeToChance = 2.0f;
	public int mineChanceToSpawn = 5;
	
	public float spawnIntervals = 2.0f;
	public float spawnBatchInterval = 1.5f;
	
	public int currentPhase = 0;
	
	public int highestScore = 0;
	public int highestHellScore = 0;
	public float score = 0;	
	
	public AudioSource soundSource;
	
	public bool started = false;
	#endregion
	
	#region Private
	/// <summary>
	/// Seconds that must pass before the last meteors entry can be picked again; it only counts
	/// down on frames when no meteor roll happens.
	/// </summary>
	public float mileySpawnCoolDown = 100.0f;
	//Amount of times we will stay on same spawn point
	private int timesToStayOnSpawnPoint = 4;
	public bool cheatMode = false;
	public bool overPhase = false;
	public float overScore = 0;
	#endregion
	
	void Start() {
		debrisGroup[0] = smallDebris;
		debrisGroup[1] = mediumDebris;
		debrisGroup[2] = largeDebris;
		
		// Both stored bests are in raw score units, which are 100 times the displayed number.
		highestScore = PlayerPrefs.GetInt("BestScore");
		highestHellScore = PlayerPrefs.GetInt("BestHellScore");
		
		// Hell mode starts at the last phase; Update's overPhase branch excludes hell mode, so it
		// stays there.
		if(PlayerPrefs.GetInt("HellMode") == 1) {
			type = DebrisSpawnerType.HellMode;
			currentPhase = phaseMileStones.Length-1;
		}
		
		ChooseSpawnPoints();
	}
	
	void Update() {
		if(started) {
			if(type == DebrisSpawnerType.Normal || type == DebrisSpawnerType.HellMode) {
				Spawn();
				SpawnMeteor();
				SpawnMines();
				
				AchievementHandler();
			
				// Score grows by 100 × deltaTime × timeScale per frame. At timeScale 1 that is
				// about 100 per second, so after 10 s the score is about 1000 and the display
				// shows 10.
				score = score + (100.0f * Time.deltaTime * Time.timeScale);
					
				if(overPhase)
					overScore += (100.0f * Time.deltaTime * Time.timeScale);
					
				if(currentPhase < phaseMileStones.Length-1) {
					// In overPhase, overScore is compared instead of score, since score has
					// already passed every milestone.
					if(score > phaseMileStones[currentPhase] && !overPhase || (overScore > phaseMileStones[currentPhase] && overPhase)) {
						currentPhase+=1;
					}
				}
				else if(currentPhase >= phaseMileStones.Length-1 && type != DebrisSpawnerType.HellMode) {
					// After the last phase in normal mode, a random phase from 1 to Length-1 is
					// picked, and overScore restarts at the previous milestone. For example, a
					// pick of 3 sets overScore to phaseMileStones[2], and the phase advances once
					// overScore passes phaseMileStones[3].
					overPhase = true;
					currentPhase = UnityEngine.Random.Range(1, phaseMileStones.Length);
					overScore = phaseMileStones[currentPhase-1];
				}
			}
			
			// This is checked every frame while paused, so HandleGameOver runs repeatedly; it only
			// writes when the score beats the stored best.
			if(Time.timeScale == 0.0f) {
				HandleGameOver();
			}
		}
	}
	
	void OnGUI() {
		if(type == DebrisSpawnerType.HellMode) {
			if(distance.color != Color.red || gameOverScore.color != Color.red || bestScore.color != Color.red) {
				distance.color = Color.red;
				gameOverScore.color = Color.red;
				bestScore.color = Color.red;
			}
		}
		
		if(type != DebrisSpawnerType.HellMode) {
			if((distance.color == Color.red || gameOverScore.color != Color.red || bestScore.color != Color.red)) {
				distance.color = Color.white;
				gameOverScore.color = Color.white;
				bestScore.color = Color.white;
			}
		}
			
		if(started) {
			// Integer division of the score by 100 gives the displayed count, so the sound below
			// plays once each time that count changes.
			string mathScore = Mathf.FloorToInt(score / 100).ToString();
				
			if(mathScore != gameOverScore.text) { 
				if(!cheatMode)
				distance.text = mathScore;
				
				gameOverScore.text = mathScore;
				
				if((soundSource != null) && type != DebrisSpawnerType.Credits && PlayerPrefs.GetInt("Sound") > 0) {
					soundSource.Play();
				}
			}

			if(type == DebrisSpawnerType.Normal) {
				if(score > highestScore) {
					// highestScore keeps raw units, so the best text is divided by 100 to match
					// the distance display.
					highestScore = Mathf.FloorToInt(score);
					bestScore.text = (highestScore / 100).ToString();				
				}
				
				if(bestScore.text != (highestScore / 100).ToString()) {
					bestScore.text = Mathf.FloorToInt(highestScore / 100).ToString();				
				}
			}
			else if(type == DebrisSpawnerType.HellMode) {
				if(score > highestHellScore) {
					highestHellScore = Mathf.FloorToInt(score);
					bestScore.text = Mathf.FloorToInt(score / 100).ToString();
				}
				
				if(bestScore.text != (highestHellScore / 100).ToString()) {
					bestScore.text = Mathf.FloorToInt(highestHellScore / 100).ToString();				
					bestScore.color = Color.red;
				}
			}
			else if(type == DebrisSpawnerType.Credits) {
				distance.text = "CREDITS";
			}
			else {
				distance.text = "TUTORIAL";
			}
		}
	}
	
	void Spawn() {
		if(spawnIntervals <= 0) {
			// Moves this object near the current batch point before instantiating, because
			// Instantiate uses this transform's position.
			RandomizeMyPosition(spawnPoints[batchSpawnPoints[currBatchSpawnPoint]]);
			
			//Spawn Debris and push it away from us slightly
			GameObject obj = (GameObject)Instantiate(ChooseDebris(), transform.position, transform.rotation);
			
			// The integer overload excludes the upper bound, so the x speed is -4 or -3 and debris
			// always moves left.
			int randomXSpeed = UnityEngine.Random.Range(-4, -2);
			float randomYSpeed = UnityEngine.Random.Range(-0.3f,0.3f);
			
			float randomSpinSpeed = UnityEngine.Random.Range(-40.0f, 40.0f);
			int rotationAngle = UnityEngine.Random.Range(0, 359);
			
			obj.rigidbody2D.velocity = new Vector2(randomXSpeed,randomYSpeed);
			
			obj.rigidbody2D.angularVelocity = randomSpinSpeed;
			
			obj.transform.Rotate(new Vector3(0, 0, rotationAngle));
			
			spawnIntervals = UnityEngine.Random.Range(minSpawnIntervalsForEachPhase[currentPhase], maxSpawnIntervalsForEachPhase[currentPhase]);
			
			currBatchSpawnPoint+=1;
			
			// At the end of a batch, the index either moves back one, repeating the batch's last
			// point, or a fresh batch is chosen. With a batch [a, b] and a counter of 4, the
			// points go a, then b five times, then a new batch.
			if(currBatchSpawnPoint == batchSpawnPoints.Count) {
				if(timesToStayOnSpawnPoint <= 0) {
					spawnBatchInterval = UnityEngine.Random.Range(minSpawnIntervalsForEachPhase[currentPhase], maxSpawnIntervalsForEachPhase[currentPhase]);
					// The integer overload gives a stay count from 3 to 7.
					timesToStayOnSpawnPoint = UnityEngine.Random.Range(3, 8);
					ChooseSpawnPoints();
					currBatchSpawnPoint = 0;
				}
				else {
					timesToStayOnSpawnPoint--;
					currBatchSpawnPoint--;
				}
			}
		}
		else {
			spawnIntervals-=Time.deltaTime;
		}
	}
	
	/// <summary>
	/// Builds the batch with numberOfSpawnPointsPerPhase[currentPhase] random indices and resets
	/// nothing else, so Spawn sets currBatchSpawnPoint itself.
	/// </summary>
	void ChooseSpawnPoints() {
		int amountOfSpawnPoints = 1;
		
		int spawnNum = UnityEngine.Random.Range(0, spawnPoints.Length);
		
		batchSpawnPoints.Clear();
		batchSpawnPoints.Add(spawnNum);
		
		for(;amountOfSpawnPoints < numberOfSpawnPointsPerPhase[currentPhase]; amountOfSpawnPoints++) {
			spawnNum = UnityEngine.Random.Range(0, spawnPoints.Length);
			
			batchSpawnPoints.Add(spawnNum);
			
			// The slot first holds the same value as spawnNum, so the loop rerolls at least until
			// the value differs from that first roll. This needs more than one spawn point
			// whenever a batch has more than one entry.
			while(batchSpawnPoints[amountOfSpawnPoints] == spawnNum) {
				spawnNum = UnityEngine.Random.Range(0, spawnPoints.Length);
			}
			
			batchSpawnPoints[amountOfSpawnPoints] = spawnNum;
		}
	}
	
	GameObject ChooseDebris() {
		//Roll a number to decide what class of debris is going to spawn
		//larger debris the harder it is going to be
		
		int chosenDebrisSize = 0;
		
		// The roll runs from 0 to 100 inclusive. Above phase 3, 0–15 gives large, 16–30 medium and
		// the rest small. In phases 2–3, 0–40 gives medium. Below that, only small is chosen.
		int roll = UnityEngine.Random.Range(0,101);
		
		if(currentPhase > 3) {
			if(roll <= 15)
				chosenDebrisSize = 2;
			else if (roll <= 30)
				chosenDebrisSize = 1;
			else if(roll <= 55)
				chosenDebrisSize = 0;
		}
		else if(currentPhase > 1) {
			if(roll <= 40)
				chosenDebrisSize = 1;
			else
				chosenDebrisSize = 0;
		}
		else {
			chosenDebrisSize = 0;
		}
			
		return GrabDebrisFromGroup(chosenDebrisSize);
	}
	
	GameObject GrabDebrisFromGroup(int debrisSize) {
		int chosenDebris = UnityEngine.Random.Range(0, debrisGroup[debrisSize].Length);
		
		return debrisGroup[debrisSize][chosenDebris];
	}
	
	/// <summary>
	/// When the timer expires, a meteor is rolled for, but one is only created above phase 2; the
	/// timer is reset either way.
	/// </summary>
	void SpawnMeteor() {
		if(meteorTimeToChance <= 0) {
			int chanceToSpawn = UnityEngine.Random.Range(0, 101);
			
			if(chanceToSpawn <= meteorChanceToSpawn) {
				RandomizeMyPosition(0);
				
				if(currentPhase > 2) {
					int randomMeteor = 0;
					
					int MileyMeteorChance = UnityEngine.Random.Range(0, 101);
					
					// The last meteors entry is special. It needs a roll of 5 or less and an
					// expired cooldown, and the other branch's exclusive upper bound keeps it out
					// of normal picks.
					if(MileyMeteorChance <= 5 && mileySpawnCoolDown <= 0) {
						randomMeteor = meteors.Length-1;
						mileySpawnCoolDown = 100;
					}
					else {
						randomMeteor = UnityEngine.Random.Range(0, meteors.Length-1);
					}
					
					GameObject meteorSpawn = (GameObject)Instantiate(meteors[randomMeteor], transform.position, transform.rotation);
					
					// A sprite named "wreckingball" is not rotated and is placed at z = 1 instead.
					if(meteorSpawn.GetComponent<SpriteRenderer>().sprite.name != "wreckingball")
						meteorSpawn.transform.Rotate(new Vector3(0, 0, UnityEngine.Random.Range(0, 359)));
					else			
						meteorSpawn.transform.position = new Vector3(transform.position.x, transform.position.y, 1.0f);
					
					int randomYVelocity = UnityEngine.Random.Range(-1, 2);
					
					int randomXVelocity = UnityEngine.Random.Range(-9, -5);
					
					meteorSpawn.rigidbody2D.velocity = new Vector2(randomXVelocity, randomYVelocity);
				}
			}
			
			// The timer is reset to whole seconds: 1 or 2 in hell mode, otherwise 3 or 4.
			if(type == DebrisSpawnerType.HellMode)
				meteorTimeToChance = UnityEngine.Random.Range(1, 3);
			else
				meteorTimeToChance = UnityEngine.Random.Range(3, 5);
		}
		else {
			meteorTimeToChance-=Time.deltaTime;
			if(mileySpawnCoolDown > 0) {
				mileySpawnCoolDown-= Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// Keeps the spawn point's screen x and shifts its screen y randomly by up to a tenth of the
	/// screen height. For a 1080-pixel screen, the offset runs from -108 to 107. The result is
	/// converted back to world space with z forced to 0.
	/// </summary>
	void RandomizeMyPosition(GameObject spawnPoint) {
		float spawnPointY = Camera.main.WorldToScreenPoint(spawnPoint.transform.position).y;
		int randomRange = UnityEngine.Random.Range(-(Screen.height / 10), (Screen.height / 10));
	
		Vector2 ScreenVector = Camera.main.WorldToScreenPoint(spawnPoint.transform.position);
	
		ScreenVector = new Vector2(ScreenVector.x, (spawnPointY + randomRange));
	
		transform.position = Camera.main.ScreenToWorldPoint(ScreenVector);
		
		//So the height does not stay the same as the spawn point
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
	}
	
	/// <summary>
	/// The argument is never read. This keeps the current screen x and draws a screen y from
	/// Screen.height-100 and Screen.height/5 before converting back to world space.
	/// </summary>
	void RandomizeMyPosition(int num) {
		int randomRange = UnityEngine.Random.Range((Screen.height-100), (Screen.height / 5));

		Vector2 ScreenVector = Camera.main.WorldToScreenPoint(transform.position);
	
		ScreenVector = new Vector2(ScreenVector.x, randomRange);
	
		transform.position = Camera.main.ScreenToWorldPoint(ScreenVector);
		
		//So the height does not stay the same as the spawn point
		transform.position = new Vector3(transform.position.x, transform.position.y, 0);
	}
	
	/// <summary>
	/// Mines only appear from phase 2 on, and a roll of at most mineChanceToSpawn out of 0–100 is
	/// needed.
	/// </summary>
	void SpawnMines() {
		if(currentPhase >= 2) {
			if(mineTimeToChance <= 0) {
				int chanceToSpawn = UnityEngine.Random.Range(0, 101);
			
				if(chanceToSpawn <= mineChanceToSpawn) {
					RandomizeMyPosition(0);
					
					int randomMine = UnityEngine.Random.Range(0, mines.Length);
					
					GameObject mineSpawn = (GameObject)Instantiate(mines[randomMine], transform.position, transform.rotation);
					
					mineSpawn.transform.Rotate(new Vector3(0, 0, UnityEngine.Random.Range(0, 359)));
					
					float randomYVelocity = UnityEngine.Random.Range(-0.5f, 0.05f);
					
					int randomXVelocity = UnityEngine.Random.Range(-2, -3);
					
					mineSpawn.rigidbody2D.velocity = new Vector2(randomXVelocity, randomYVelocity);
					
					// After a successful spawn, the next roll is 2 to 4 seconds away even in hell
					// mode; only failed rolls use hell mode's 1 second.
					mineTimeToChance = UnityEngine.Random.Range(2, 5);
				}
				else {
					if(type == DebrisSpawnerType.HellMode)
						mineTimeToChance = UnityEngine.Random.Range(1, 2);
					else
						mineTimeToChance = UnityEngine.Random.Range(2, 5);
				}
			}
			else {
				mineTimeToChance-=Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// X clears the stored normal best. A three-finger touch flips cheatMode, which stops OnGUI
	/// from updating the distance text.
	/// </summary>
	void Cheat() {
		if(Input.GetKeyDown(KeyCode.X)) {
			PlayerPrefs.SetInt("BestScore", 0);
		}
		
		if(Input.touchCount == 3) {
			cheatMode =!cheatMode;
		}
	}
	
	/// <summary>
	/// Stores the run's score, truncated to int, under the key for the current mode only when it
	/// beats the stored value, and mirrors it into the in-memory best.
	/// </summary>
	void HandleGameOver() {
		if(type != DebrisSpawnerType.HellMode) {
			if(score > PlayerPrefs.GetInt("BestScore")) {			
				PlayerPrefs.SetInt("BestScore", (int)score);
				highestScore = (int)score;			
			}
		}
		else if(type == DebrisSpawnerType.HellMode) {
			if(score > PlayerPrefs.GetInt("BestHellScore")) {			
				PlayerPrefs.SetInt("BestHellScore", (int)score);
				highestHellScore = (int)score;
			}
		}
	}
			
	/// <summary>
	/// Runs every frame; each PlayerPrefs flag is set before submission, so each achievement is
	/// submitted only once per device. The thresholds are raw units, so 10000 corresponds to a
	/// displayed 100.
	/// </summary>
	void AchievementHandler() {
		if(score > 10000) {
			//HELLMODE
			if(type == DebrisSpawnerType.HellMode && PlayerPrefs.GetInt("AchievedDontPanic") == 0) {
				PlayerPrefs.SetInt("AchievedDontPanic", 1);
				AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_hellmode100secs", "100");
			}
				
			if(type == DebrisSpawnerType.Normal && PlayerPrefs.GetInt("AchievedSurvivor") == 0) {
				PlayerPrefs.SetInt("AchievedSurvivor", 1);
				AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_survived100secsnormalmode", "100");
			}
		}
		
		if(score > 50000) {
			//HELLMODE
			if(PlayerPrefs.GetInt("AchievedHoustonInTheBlind") == 0 && type == DebrisSpawnerType.HellMode) {
				PlayerPrefs.SetInt("AchievedHoustonInTheBlind", 1);
				AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_hellmode500secs", "100");
			}
			
			//NORMAL MODE
			if(type == DebrisSpawnerType.Normal && PlayerPrefs.GetInt("AchievedSpaceWalker") == 0) {
				PlayerPrefs.SetInt("AchievedSpaceWalker", 1);
				AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_survived500secsnormalmode", "100");
			}
		}
		
		if(score > 100000) {
			//HELLMODE
			if(PlayerPrefs.GetInt("AchievedGrandMastah") == 0 && type == DebrisSpawnerType.HellMode) {
				PlayerPrefs.SetInt("AchievedGrandMastah", 1);
				AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_hellmode1000secs", "100");
			}
			
			//NORMAL MODE
			if(type == DebrisSpawnerType.Normal && PlayerPrefs.GetInt("AchievedGoingTheDistance") == 0) {
				PlayerPrefs.SetInt("AchievedGoingTheDistance", 1);
				AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_survived1000secsnormalmode", "100");
			}
		}
		
		if(score > 500000) {
			//HELLMODE
			if(PlayerPrefs.GetInt("AchievedLeaveLuckToTheStars") == 0 && type == DebrisSpawnerType.HellMode) {
				PlayerPrefs.SetInt("AchievedLeaveLuckToTheStars", 1);
				AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_hellmode5000secs", "100");
			}
			
			//NORMAL MODE
			if(type == DebrisSpawnerType.Normal && PlayerPrefs.GetInt("AchievedOneWithTheVoid") == 0) {
				PlayerPrefs.SetInt("AchievedOneWithTheVoid", 1);
				AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_survived5000secsnormalmode", "100");
			}
		}
		
		if(score > 1000000) {
			if(type == DebrisSpawnerType.Normal && PlayerPrefs.GetInt("AchievedAcrossTheUniverse") == 0) {
				PlayerPrefs.SetInt("AchievedAcrossTheUniverse", 1);
				AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_survived10000secsnormalmode", "100");
			}
		}
	}
}
