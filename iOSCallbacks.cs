#region Using Statements
using UnityEngine;
#endregion Using Statements

/// <summary>
/// iOS callbacks.
/// </summary>
public class iOSCallbacks : MonoBehaviour 
{

	/// <summary>
	/// The loading screen.
	/// </summary>
	public GameObject loadingScreen;

	/// <summary>
	/// The message screen.
	/// </summary>
	public GameObject messageScreen;
	
	/// <summary>
	/// The display region for message text for displaying while sharing on Facebook.
	/// </summary>
	public SpriteRenderer messageDisplay;
	
	/// <summary>
	/// The strings that we display when a certain message is shown.
	/// </summary>
	public Sprite[] messageStrings;

	/// <summary>
	/// Objects that should show/hide depending on if gamecenter is authenticated or not.
	/// </summary>
	public GameObject[] objectsToShowHide;
	
	/// <summary>
	/// The player controller.
	/// </summary>
	public PlayerController controller;
	
	/// <summary>
	/// The ad controller.
	/// </summary>
	public AdController adController;

	/// <summary>
	/// Called when the scene has started.
	/// </summary>
	public void Start()
	{
		// This runs on every scene start, so the buttons show until a "gameCenterDisabled" message
		// arrives.
		PlayerPrefs.SetInt( "GameCenterEnabled", 1 );
		UpdateGameCenterButtons();
	}

	/// <summary>
	/// Updates the leaderboard, achievement buttons.
	/// </summary>
	public void UpdateGameCenterButtons()
	{
		if( PlayerPrefs.GetInt( "GameCenterEnabled" ) == 1 )
		{
			ShowObjects();
		}
		else
		{
			HideObjects();
		}
	}

	/// <summary>
	/// Shows the objects.
	/// </summary>
	void ShowObjects()
	{
		foreach( GameObject go in objectsToShowHide )
		{
			// Unity's null check skips empty or destroyed entries.
			if( go )
			{
				go.SetActive( true );
			}
		}
	}

	/// <summary>
	/// Hides the objects.
	/// </summary>
	void HideObjects()
	{
		foreach( GameObject go in objectsToShowHide )
		{
			if( go )
			{
				go.SetActive( false );
			}
		}
	}

	/// <summary>
	/// Restores purchases.
	/// </summary>
	/// <param name='message'>
	/// The message used to determine if the purchases were resotred or not.
	/// </param>
	void RestoredPurchases( string message )
	{
		// Only the exact string "restored" grants NoAds.
		if( message == "restored" ) 
		{
			PlayerPrefs.SetInt( "NoAds", 1 );
		}
		// The loading screen closes whether or not the restore succeeded.
		loadingScreen.SetActive( false );
	}
	
	/// <summary>
	/// Pauses the game when an interstitial ad is playing.
	/// </summary>
	/// <param name='message'>
	/// The message sent by the native code determining a change with the interstitial ad.
	/// </param>
	void PauseOnAd( string message ) 
	{}

	/// <summary>
	/// Calls from android.
	/// </summary>
	/// <param name='message'>
	/// The message sent by the native code determining the result of the purchase.
	/// </param>
	void CallFromAndroid( string message )
	{
		// This is the total rox bought across sessions. It is written back at the end even when
		// the message matches no product.
		int totalSpaceRoxBought = PlayerPrefs.GetInt( "SpaceRoxBought" );

		//Modify the user's accumulated space rox
		if( message == "moonrox20" )
		{
			
			controller.spaceRox += 20;
			totalSpaceRoxBought += 20;
			// The balance is saved at once so the purchase persists.
			PlayerPrefs.SetInt( "SpaceRox", controller.spaceRox );
		}
		else if( message == "moonrox100" )
		{

			controller.spaceRox += 100;
			totalSpaceRoxBought += 100;
			PlayerPrefs.SetInt( "SpaceRox", controller.spaceRox );
		}
		else if( message == "moonrox999" )
		{
			
			controller.spaceRox += 999;
			totalSpaceRoxBought += 999;
			PlayerPrefs.SetInt( "SpaceRox", controller.spaceRox );
		}
		else if( message == "noads" )
		{
			
			PlayerPrefs.SetInt( "NoAds", 1 );
		}
		PlayerPrefs.SetInt( "SpaceRoxBought", totalSpaceRoxBought );
	}
	
	/// <summary>
	/// This handles product, sharing and Game Center messages from native code. Unlike
	/// CallFromAndroid, it also checks purchase achievements and shows a result message.
	/// </summary>
	void CallFromiOS( string message ) 
	{
		int totalSpaceRoxBought = PlayerPrefs.GetInt( "SpaceRoxBought" );
		
		//Modify the user's accumulated space rox
		if( message == "moonrox20" )
		{
			
			controller.spaceRox += 20;
			totalSpaceRoxBought += 20;
			PlayerPrefs.SetInt( "SpaceRox", controller.spaceRox );
		}
		else if( message == "moonrox100" )
		{
			
			controller.spaceRox += 100;
			totalSpaceRoxBought += 100;
			PlayerPrefs.SetInt( "SpaceRox", controller.spaceRox );
		}
		else if( message == "moonrox999" )
		{
			
			controller.spaceRox += 999;
			totalSpaceRoxBought += 999;
			PlayerPrefs.SetInt( "SpaceRox", controller.spaceRox );
		}
		else if( message == "noads" )
		{
			
			PlayerPrefs.SetInt( "NoAds", 1 );
		}

		//SpaceRox SpaceRoxBought achievement handling
		PlayerPrefs.SetInt( "SpaceRoxBought", totalSpaceRoxBought );

		//Achievement 3
		if( PlayerPrefs.GetInt( "AchievedFinancialAid" ) == 0 && PlayerPrefs.GetInt( "SpaceRoxBought" ) >= 20 )
		{
			// Thresholds are checked against the saved total, so a single 999 purchase unlocks the
			// 20, 100 and 999 achievements together. Each flag stops resubmission.
			AchievementsiOSToAndroidMap.SubmitAchievement( "com.lanverel.ohmygravity.omg_bought20moonrox", "100" );
			PlayerPrefs.SetInt( "AchievedFinancialAid", 1 );
		}
		
		//Achievement 4
		if( PlayerPrefs.GetInt( "AchievedBenefactor") == 0 && PlayerPrefs.GetInt( "SpaceRoxBought" ) >= 100 )
		{
			AchievementsiOSToAndroidMap.SubmitAchievement( "com.lanverel.ohmygravity.omg_bought100moonrox", "100" );
			PlayerPrefs.SetInt( "AchievedBenefactor", 1 );
		}
		
		//Achievement 5
		if( PlayerPrefs.GetInt( "AchievedBigSpender") == 0 && PlayerPrefs.GetInt( "SpaceRoxBought" ) >= 999 )
		{
			AchievementsiOSToAndroidMap.SubmitAchievement( "com.lanverel.ohmygravity.omg_bought999moonrox", "100" );
			PlayerPrefs.SetInt( "AchievedBigSpender", 1 );
		}
		
		//Achievement 7
		if( PlayerPrefs.GetInt( "AchievedSpaceWhale") == 0 && PlayerPrefs.GetInt( "SpaceRoxBought" ) >= 10000 )
		{
			// This threshold needs an accumulated total; for example, eleven 999 packs give 10989.
			AchievementsiOSToAndroidMap.SubmitAchievement( "com.lanverel.ohmygravity.omg_bought10000moonrox", "100" );
			PlayerPrefs.SetInt( "AchievedSpaceWhale", 1 );
		}
		
		//Display the appropriate string for the string from iOS
		if( message == "noInternetConnection" )
		{
			// messageStrings needs at least five entries, and both success messages share index 2.
			messageDisplay.sprite = messageStrings[ 0 ];
		}
		else if ( message == "problemConnectingToFb" )
		{
			messageDisplay.sprite = messageStrings[ 1 ];
		}
		else if ( message == "successSharingToFb" )
		{
			messageDisplay.sprite = messageStrings[ 2 ];
		}
		else if ( message == "successBuyingProduct" )
		{
			messageDisplay.sprite = messageStrings[ 2 ];
		}
		else if ( message == "failedBuyingProduct" )
		{
			messageDisplay.sprite = messageStrings[ 3 ];
		}
		else if ( message == "fbNotAllowed" )
		{
			messageDisplay.sprite = messageStrings[ 4 ];
		}
		
		//Handle game center messages
		if( message == "gameCenterEnabled" )
		{
			PlayerPrefs.SetInt( "GameCenterEnabled", 1 );
			UpdateGameCenterButtons();
		}
		else if( message == "gameCenterDisabled" )
		{
			PlayerPrefs.SetInt( "GameCenterEnabled", 0 );
			UpdateGameCenterButtons();
		}
		
		// Every other message, including product codes and unknown strings, opens the message
		// screen. The sprite stays as it was when no display case matched.
		if( message != "gameCenterEnabled" && message != "gameCenterDisabled" )
		{
			messageScreen.SetActive( true );
			loadingScreen.SetActive( false );
		}
	}
}
