/*
 * Spawns drifting background props and debris during normal and hell-mode play, and a repeating
 * parade of credit objects in credits mode. Update reads the DebrisSpawner's started flag, type
 * and score. A shared spawnInterval countdown, in seconds, spaces out the spawns. Each spawn
 * instantiates a random prefab at this object's position and gives its Rigidbody2D a random
 * leftward velocity and spin.
 */
using UnityEngine;

public class PCRSpawner : MonoBehaviour {

	/// <summary>
	/// Counts down in seconds to the next spawn. Each spawn resets it, and all three spawn kinds
	/// share it.
	/// </summary>
	private float 		spawnInterval; 	// Time since last spawned object
	public GameObject[] PCReferences;
	public GameObject[] PCReferencesDebris;
	public GameObject[]	creditNauts;
	public string[]		creditStrings;
	public DebrisSpawner	debrisSpawner;

	/// <summary>
	/// Index of the next credit prefab; it wraps to 0 after the last one.
	/// </summary>
	private int			currentCreditNaut;

	void Start () 
	{
	}

	void Update () 
	{
		if (debrisSpawner.started &&
			(debrisSpawner.type == DebrisSpawnerType.Normal ||
			debrisSpawner.type == DebrisSpawnerType.HellMode))
		{
			// Nothing spawns until the score passes 3000, but the countdown keeps running
			// meanwhile.
			if (debrisSpawner.score > 3000 && spawnInterval <= 0)
			{
				// The integer Range gives 0 to 100, so 50 of the 101 values pick a background prop
				// and 51 pick debris.
				int ranInt = Random.Range(0,101);
				
				if (ranInt < 50)
					SpawnBG();
				else
					SpawnDebris();
			}
			else
			{
				spawnInterval -= Time.deltaTime;
			}
		}
		else
		{
			if (debrisSpawner.type == DebrisSpawnerType.Credits)
			{
				SpawnCredits();
			}
		}



	}

	private void SpawnBG ()
	{
		// Spawn Objects //
		if (spawnInterval <= 0)
		{
			int ranInt = Random.Range(0,PCReferences.Length);
			GameObject obj =
			
				Instantiate(
				PCReferences[ranInt], 
				transform.position, 
				Quaternion.identity) as GameObject;
		
			float randomVelocityX = Random.Range(-0.3f,-0.5f);
			float randomVelocityY = Random.Range(-0.05f,0.05f);
			float randomAngular	= Random.Range(-1f,1f);
			
			obj.rigidbody2D.velocity = new Vector2(randomVelocityX, randomVelocityY);
			obj.rigidbody2D.angularVelocity = randomAngular;
			obj.transform.Rotate(0,0,Random.Range(-15,15));
			obj.transform.Translate(0,0,5);

			// The integer overload waits 50 to 69 seconds before the next spawn.
			spawnInterval = Random.Range(50,70);
		}
		else
		{
			spawnInterval -= Time.deltaTime;
		}
	}

	private void SpawnDebris ()
	{
		// Spawn Objects //
		if (spawnInterval <= 0)
		{
			int ranInt = Random.Range(0,PCReferencesDebris.Length);
			GameObject obj =
			
			Instantiate(
				PCReferencesDebris[ranInt], 
				transform.position, 
				Quaternion.identity) as GameObject;
			
			 float randomVelocityX = Random.Range(-0.5f,-1f);
			 float randomVelocityY = Random.Range(-0.05f,0.05f);
			 float randomAngular	= Random.Range(-15f,15f);
			
			obj.rigidbody2D.velocity = new Vector2(randomVelocityX, randomVelocityY);
			obj.rigidbody2D.angularVelocity = randomAngular;
			obj.transform.Translate(0,0,1);
			obj.transform.Rotate(0,0,Random.Range(-15,15));
			spawnInterval = Random.Range(30,40);

			// A prefab whose sprite is named deadspace moves 6 more units along -z, ending 5 units
			// below the spawner's z instead of 1 above.
			if (obj.GetComponent<SpriteRenderer>().sprite.name == "deadspace")
				 obj.transform.Translate(0,0,-6);

			spawnInterval = Random.Range(30,40);			

		}
		else
		{
			spawnInterval -= Time.deltaTime;
		}
	}
	private void RandomizeMyPosition ()
	{
		// Example: with a screen height of 800 the y pick is 200 to 599 pixels, the middle half of
		// the screen. The x position is kept and z is reset to 0.
		int ranInt = Random.Range(Screen.height/4,Screen.height/4*3);
		
		Vector2 screenPos = Camera.main.WorldToScreenPoint(transform.position);
		screenPos = new Vector2(screenPos.x,ranInt);
		
		transform.position 	= Camera.main.ScreenToWorldPoint(screenPos);
		transform.position 	= new Vector3(transform.position.x,transform.position.y,0);
	}

	private void SpawnCredits ()
	{
		// Spawn Objects //
		if (spawnInterval <= 0)
		{
			RandomizeMyPosition();

			GameObject obj =
				
				Instantiate(
					creditNauts[currentCreditNaut], 
					transform.position, 
					Quaternion.identity) as GameObject;
			
			float randomVelocityX = Random.Range(-1f,-1.6f);
			float randomVelocityY = Random.Range(-0.1f,0.1f);
			float randomAngular	= Random.Range(-20f,20f);

			// Starts each credit object 7 units left of the spawner.
			obj.transform.Translate(-7,0,1);
			obj.rigidbody2D.velocity = new Vector2(randomVelocityX, randomVelocityY);
			// The last credit prefab gets no spin and no random rotation.
			if (currentCreditNaut < creditNauts.Length - 1)
			{	
				obj.rigidbody2D.angularVelocity = randomAngular;
				obj.transform.Rotate(0,0,Random.Range(0,359));
			}

			// A name is applied only while the index has a matching entry in creditStrings.
			if (currentCreditNaut < creditStrings.Length)
				obj.GetComponent<Debris>().SetName(creditStrings[currentCreditNaut]);

			// Integer Range(4,5) always yields 4, so a credit object appears about every four
			// seconds.
			spawnInterval = Random.Range(4,5);	
			if (currentCreditNaut < creditNauts.Length - 1)
				currentCreditNaut ++;
			else
				currentCreditNaut = 0;

		}
		else
		{
			spawnInterval -= Time.deltaTime;
		}
	}
}
