#region Using Statements
using UnityEngine;
#endregion Using Statements

/// <summary>
/// Power up spawner.
/// </summary>
public class PowerUpSpawner : MonoBehaviour {

	/// <summary>
	/// The capsule.
	/// </summary>
	public GameObject capsule;

	/// <summary>
	/// The fire extinguisher.
	/// </summary>
	public GameObject fireExtinguisher;

	/// <summary>
	/// The space rox.
	/// </summary>
	public GameObject spaceRox;

	/// <summary>
	/// The sound source.
	/// </summary>
	public AudioSource soundSource;

	/// <summary>
	/// The debris spawner.
	/// </summary>
	public DebrisSpawner debrisSpawner;

	/// <summary>
	/// The time between capsule spawn.
	/// </summary>
	public float capsuleSpawnInterval = 10f;

	/// <summary>
	/// The percent chance that a capsule will be spawned.
	/// </summary>
	public int capsuleChanceToSpawn = 5;

	/// <summary>
	/// The time between fire extinguisher spawn.
	/// </summary>
	public float fireExtinguisherInterval = 10;

	/// <summary>
	/// The percent chance that a fire extinguisher will be spawned.
	/// </summary>
	public int fireExtinguisherChanceToSpawn = 5;

	/// <summary>
	/// The time between space rox spawn.
	/// </summary>
	public float spaceRoxInterval = 20;

	/// <summary>
	/// The percent chance that space rox will be spawned.
	/// </summary>
	public float roxChanceToSpawn = 10f;

	/// <summary>
	/// Dirty hack to get rid of exception when building for web.
	/// </summary>
	void Start () 
	{
		// Disabling the component on the web player stops Update, so none of the spawn timers run
		// there.
		CheckIfWebOrMobile ();
	}
	
	/// <summary>
	/// Spawns the power ups.
	/// </summary>
	void Update() 
	{
		//Only spawn during normal game mode
		if ( debrisSpawner.type == DebrisSpawnerType.Normal && debrisSpawner.started && Time.timeScale == 1 )
		{
			// Each call advances its own timer. All three countdowns tick only in Normal mode,
			// after the spawner has started, at normal time scale, so pausing freezes them.
			SpawnCapsule ();
			SpawnFireExtinguisher ();
			SpawnRox ();
		}
	}

	/// <summary>
	/// Spawns the capsule.
	/// </summary>
	void SpawnCapsule() 
	{
		//Only try to spawn the capsule after a certain point in the game
		if ( capsuleSpawnInterval <= 0 && debrisSpawner.currentPhase >= 1 ) 
		{
			// The range is 0..100 inclusive. With capsuleChanceToSpawn at 5, values 0..5 hit,
			// which is 6 of 101 outcomes.
			int chance = Random.Range( 0, 101);
			if( chance <= capsuleChanceToSpawn )
			{
				//Reset the vertical position
				RandomizeMyPosition();

				// The position is randomized first so the instance appears at the new height.
				GameObject powerUp = Instantiate( capsule, transform.position, Quaternion.identity) as GameObject;			
				int yVelocity = Random.Range(0, 0);
				int xVelocity = Random.Range(-4, -2);
				powerUp.rigidbody2D.velocity = new Vector2(xVelocity, yVelocity);
				powerUp.GetComponent<PowerUp>().Initialize(this);
			}
			// The timer resets after every roll, hit or miss, so a capsule is tried at most once
			// per 15 seconds.
			capsuleSpawnInterval = 15f;
		} 
		else if( capsuleSpawnInterval > 0 )
		{
			// This timer stops once it reaches zero and waits there until phase 1 is reached.
			capsuleSpawnInterval -= Time.deltaTime;	
		}	
	}

	/// <summary>
	/// Spawns the fire extinguisher.
	/// </summary>
	void SpawnFireExtinguisher() 
	{
		//Only try to spawn the extinguisher after a certain point in the game
		if ( fireExtinguisherInterval <= 0 && debrisSpawner.currentPhase >= 1 ) 
		{
			int chance = Random.Range( 0, 101);
			if( chance <= fireExtinguisherChanceToSpawn )
			{
				//Reset the vertical position
				RandomizeMyPosition();

				GameObject powerUp = Instantiate( fireExtinguisher, transform.position, transform.rotation) as GameObject;
				powerUp.transform.Rotate( new Vector3( 0f, 0f, Random.Range( 0, 359 ) ) );
				float yVelocity = Random.Range(0f, 0f);
				int xVelocity = Random.Range(-3, -4);
				powerUp.rigidbody2D.velocity = new Vector2(xVelocity, yVelocity);
				powerUp.GetComponent<PowerUp>().Initialize(this);

			}
			// The integer range excludes its max, so the next interval is 8 to 11 whole seconds.
			fireExtinguisherInterval = Random.Range(8, 12);
		} 
		else 
		{
			// This timer keeps counting below zero while it waits for phase 1, so the roll happens
			// as soon as that phase is reached.
			fireExtinguisherInterval -= Time.deltaTime;	
		}
	}

	/// <summary>
	/// Spawns the space rox.
	/// </summary>
	void SpawnRox() 
	{
		//Only try to spawn the space rox after a certain point in the game
		if ( spaceRoxInterval <= 0 && debrisSpawner.currentPhase >= 1 ) 
		{
			int chance = Random.Range( 0, 101);
			// With roxChanceToSpawn at 10, values 0..10 hit, which is 11 of 101 outcomes.
			if( chance <= roxChanceToSpawn )
			{
				//Reset the vertical position
				RandomizeMyPosition();
				
				GameObject spaceRoxGO = Instantiate( spaceRox, transform.position, transform.rotation) as GameObject;
				spaceRoxGO.transform.Rotate( new Vector3( 0f, 0f, Random.Range( 0, 359 ) ) );
				float yVelocity = Random.Range(0, 0);
				int xVelocity = Random.Range(-3, -4);
				spaceRoxGO.rigidbody2D.velocity = new Vector2(xVelocity, yVelocity);
				spaceRoxGO.GetComponent<PowerUp>().Initialize(this);
				
			}
			// The next interval is 12 to 19 whole seconds.
			spaceRoxInterval = Random.Range(12, 20);
		} 
		else 
		{
			spaceRoxInterval -= Time.deltaTime;	
		}	
	}

	/// <summary>
	/// Randomizes the my position.
	/// </summary>
	void RandomizeMyPosition()
	{
		// Y is chosen in screen pixels between one fifth and four fifths of the height. For
		// example, a height of 1080 gives 216 to 863.
		int randomY = Random.Range( Screen.height / 5, ( Screen.height / 5) * 4 );
		// Going through screen space keeps the spawner's current x while only y changes.
		Vector2 randomVector = Camera.main.WorldToScreenPoint( transform.position );
		randomVector = new Vector2( randomVector.x, randomY ); 
		transform.position = Camera.main.ScreenToWorldPoint( randomVector );
		// Z is reset to 0 so spawned objects sit in the z = 0 plane rather than at the depth the
		// conversion returns.
		transform.position = new Vector3( transform.position.x, transform.position.y, 0);	
	}

	/// <summary>
	/// Checks if web or mobile.
	/// </summary>
	void CheckIfWebOrMobile ()
	{
		if ( Application.isWebPlayer ) 
		{
			this.enabled = false;
		}
	}
	
}
