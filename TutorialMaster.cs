#region Using Statements
using UnityEngine;
#endregion Using Statements

/// <summary>
/// Tutorial master.
/// </summary>
public class TutorialMaster : MonoBehaviour {
	
	/// <summary>
	/// The tutorials.
	/// </summary>
	public Sprite[] tutorials;

	/// <summary>
	/// The tutorials for hell mode.
	/// </summary>
	public Sprite[] tutorialsHellMode;

	/// <summary>
	/// The tutorial board.
	/// </summary>
	public SpriteRenderer tutorialBoard;

	/// <summary>
	/// The debris spawner.
	/// </summary>
	public DebrisSpawner debrisSpawner;

	/// <summary>
	/// The index.
	/// </summary>
	public int index;

	/// <summary>
	/// If this is being called.
	/// </summary>
	public bool isStarted;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () 
	{}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () 
	{
		//We dont need any tutorial for webplayers
		if( !collider2D.enabled && isStarted && !Application.isWebPlayer  )
		{
			// A disabled collider marks the board as closed. Enabling it here makes this block run
			// once per opening instead of every frame.
			collider2D.enabled = true;
			tutorialBoard.gameObject.SetActive( true );

			// The board opens on the first page of the set that matches the mode.
			if ( debrisSpawner.type == DebrisSpawnerType.HellMode && tutorialBoard.sprite != tutorialsHellMode[ 0 ] )
			{
				tutorialBoard.sprite = tutorialsHellMode[ 0 ];
			}
			else if( debrisSpawner.type != DebrisSpawnerType.HellMode && tutorialBoard.sprite != tutorials[ 0 ] )
			{
				tutorialBoard.sprite = tutorials[ 0 ];
			}

			// The hell mode flag is set only when "HasBeenInstalledBefore" equals 14; otherwise it
			// stays 0.
			if ( PlayerPrefs.GetInt( "HaveSeenHellModeTutorial" ) == 0 && PlayerPrefs.GetInt( "HasBeenInstalledBefore" ) == 14 && debrisSpawner.type == DebrisSpawnerType.HellMode )
			{
				//We have seen the hell mode tutorial
				PlayerPrefs.SetInt( "HaveSeenHellModeTutorial", 1 );
			}

			if ( PlayerPrefs.GetInt( "HaveSeenNormalTutorial" ) == 0 && debrisSpawner.type != DebrisSpawnerType.HellMode )
			{
				//We have seen the normal mode tutorial
				PlayerPrefs.SetInt( "HaveSeenNormalTutorial", 1 );
			}
		}
	}
	
	/// <summary>
	/// Raises the GU event.
	/// </summary>
	void OnGUI()
	{}
	
	/// <summary>
	/// Raises the mouse down event.
	/// </summary>
	void OnMouseDown()
	{
		// The click sound plays only when the "Sound" preference is positive.
		if( PlayerPrefs.GetInt( "Sound" ) > 0 )
		{
			audio.Play();
		}

		if( debrisSpawner.type != DebrisSpawnerType.HellMode )
		{
			// Each click advances one page, and a click on the last page closes the board.
			if( index < tutorials.Length - 1 )
			{
				index++;
				tutorialBoard.sprite = tutorials[ index ];
			}
			else
			{
				//Done with Tutorial
				isStarted = false;
				// With the collider off, Update reopens the board the next time isStarted is set.
				collider2D.enabled = false;
				tutorialBoard.gameObject.SetActive( false );
				// Resetting the page and index makes the next opening start from the first page.
				tutorialBoard.sprite = tutorials[0];
				index = 0;
				
			}
		}
		else
		{
			if( index < tutorialsHellMode.Length - 1 )
			{
				index++;
				tutorialBoard.sprite = tutorialsHellMode[ index ];
			}
			else
			{
				//Done with Tutorial
				isStarted = false;
				collider2D.enabled = false;
				tutorialBoard.gameObject.SetActive( false );
				tutorialBoard.sprite = tutorialsHellMode[0];
				index = 0;
				
			}
		}
	}
}
