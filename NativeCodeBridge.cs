/*
 * Sends game requests to native code on iOS and Android. The public platform-neutral methods check
 * Application.platform and forward to an IOS_ wrapper, which calls a native function imported from
 * "__Internal" (code linked into the iOS app itself), or to an Android_ wrapper, which calls a
 * Java method by name on a shared AndroidJavaObject. Android wrappers dereference the static
 * plugin that only Android_Init creates, so Init must run before any other call on Android. Many
 * wrappers then log an analytics event through LogFlurryEvent. On any other platform, such as the
 * editor, every public method does nothing.
 */
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Holds the Java-side object so that one instance can be created once and reused by every Android_
/// wrapper.
/// </summary>
class AndroidPlugin {
	public AndroidJavaObject pluginObject;
}

public class NativeCodeBridge : MonoBehaviour 
{
	/// <summary>
	/// Null until Android_Init runs. Any Android_ method called before then throws a
	/// NullReferenceException.
	/// </summary>
	private static AndroidPlugin plugin;

	/*
	 * IOS Implementation 
	 */
	[DllImport("__Internal")]
	private static extern void showIADBanner(string show);
			/// <summary>
			/// IOS_ wrappers call "__Internal" imports directly, with no platform check. Calling
			/// them off iOS fails at runtime because the native symbol cannot be resolved, so
			/// callers should go through the public methods below.
			/// </summary>
			public static void IOS_ShowIADBanner(string show)
			{
				showIADBanner (show);	
			}

	[DllImport("__Internal")]
	private static extern void initIAds ();
			public static void IOS_InitIAds()
			{
				initIAds();
			}

	[DllImport("__Internal")]
	private static extern void restorePurchases();
			public static void IOS_RestorePurchases()
			{
				restorePurchases();
			}

	[DllImport("__Internal")]
	private static extern void updatePlayerAuthStatus ();
	public static void IOS_UpdatePlayerAuthStatus()
	{
		updatePlayerAuthStatus();
	}

	[DllImport("__Internal")]
	private static extern void logFlurryEvent (string flurryEvent);
			public static void IOS_LogFlurryEvent(string flurryEvent)
			{
				logFlurryEvent(flurryEvent);	
			}

	[DllImport("__Internal")]
	private static extern void initFlurry ();
			public static void IOS_InitFlurry()
			{
				initFlurry();	
			}

	[DllImport("__Internal")]
	private static extern void showAchievements ();
			public static void IOS_ShowAchievements()
			{
				showAchievements();
				// LogFlurryEvent checks the platform again and routes back to IOS_LogFlurryEvent,
				// so the event is logged after the native call returns.
				LogFlurryEvent("SHOW_ACHIEVEMENTS");
			}

	[DllImport("__Internal")]
	private static extern void submitAchievement (string aID, string percent);
			public static void IOS_SubmitAchievement(string aID, string percent)
			{
				submitAchievement(aID, percent);
				LogFlurryEvent("SUBMIT_ACHIEVEMENT_" + aID);
			}
	
	[DllImport("__Internal")]
	private static extern void showLeaderBoard(string lbID);
			public static void IOS_ShowLeaderBoard(string lbID)
			{
				showLeaderBoard(lbID);
				LogFlurryEvent("SHOW_LEADER_BOARD_" + lbID);
			}
	[DllImport("__Internal")]   
	private static extern void submitBestScore (string score, string lbID);
			public static void IOS_SubmitBestScore(string score, string lbID)
			{
				submitBestScore(score, lbID);
				// Unlike Android_SubmitBestScore, the logged name carries neither the score nor
				// the leaderboard id.
				LogFlurryEvent("SUBMIT_BEST_SCORE");
			}
			
	[DllImport("__Internal")]
	private static extern void initGameCenter ();
			public static void IOS_InitGameCenter()
			{
		initGameCenter();
	}

	[DllImport("__Internal")]
	private static extern void gamePlayStarted(string message);
	public static void IOS_GamePlayStarted(string message)
	{
		gamePlayStarted(message);
	}
	
	[DllImport("__Internal")]
	private static extern void initAds ();
	public static void IOS_InitAds()
	{
		initAds();
	}
	
	[DllImport("__Internal")]
	private static extern void showAds (string location);
	public static void IOS_ShowAds(string location)
	{
		showAds(location);
		// Only the iOS path logs ad display; Android_ShowAds sends no event.
		LogFlurryEvent("SHOW_CB_ADS_" + location);
	}
	[DllImport("__Internal")]
	private static extern void rateApp ();
	public static void IOS_RateApp()
	{
		rateApp();
		LogFlurryEvent("RATE_APP");
	}
	
	[DllImport("__Internal")]
	private static extern void fbShare (string message);
	public static void IOS_FbShare(string message)
	{
		fbShare(message);
		LogFlurryEvent("FB_SHARE_" + message);
	}

	[DllImport("__Internal")]
	private static extern void buyMoonRox(string moonRox);
	public static void IOS_BuyMoonRox(string moonRox)
	{
		buyMoonRox(moonRox);
		// The iOS event prefix is BUY_ROX_, while Android logs BUY_ITEM_ for the same purchase.
		LogFlurryEvent("BUY_ROX_" + moonRox);
	}


	[DllImport("__Internal")]
	private static extern void echoTest(string message);
	public static void IOS_EchoTest(string message)
	{
		echoTest(message);
	}

	[DllImport("__Internal")]
	private static extern void sendEmail (string xmlFile);
	public static void IOS_SendEmail(string xmlFile)
	{
		sendEmail(xmlFile);
	}
	
	[DllImport("__Internal")]
	private static extern void init ();
	public static void IOS_Init()
	{
		init();
	}

	/*
	 * Android Implementation
	 */
	public static void Android_Init()
	{
		// Attach to Android thread.
		AndroidJNI.AttachCurrentThread();
			
		// Create an external object instance.
		plugin = new AndroidPlugin();
		// Each call replaces the stored object with a new instance made through the Java class's
		// no-argument constructor.
		plugin.pluginObject = new AndroidJavaObject("com.lanverel.NativeCodeBridge.Interface");
	}
			
	public static void Android_FbShare(string message)
	{
		// Call invokes a void Java method by name and marshals the string argument. If no method
		// matches the name and signature, the error surfaces at this call.
		plugin.pluginObject.Call("fbPostStatusUpdate", message);
	}
			
	public static void Android_LogFlurryEvent(string flurryEvent)
	{
		plugin.pluginObject.Call("flurryLogEvent", flurryEvent);
	}
			
	public static void Android_ShowLeaderBoard(string lbID)
	{
		plugin.pluginObject.Call("gplayLeaderboardShow", lbID);
		LogFlurryEvent("SHOW_LEADER_BOARD_" + lbID);
	}
			
	public static void Android_SubmitBestScore(string score, string lbID)
	{
		// The score string is parsed before the Java call. For example, "1500" becomes the int
		// 1500, but "12.5" or a value beyond int range throws, so no score is submitted. The
		// leaderboard id goes first, reversing this method's parameter order.
		plugin.pluginObject.Call("gplayLeaderboardSubmitScore", lbID, int.Parse(score));
		LogFlurryEvent("SUBMIT_BEST_SCORE_" + score + "_" + lbID);
	}
			
	public static void Android_SubmitAchievement(string aID)
	{
		// The Android path only unlocks the achievement; the percent given to SubmitAchievement is
		// dropped before reaching here.
		plugin.pluginObject.Call("gplayAchievementsUnlock", aID);
		LogFlurryEvent("SUBMIT_ACHIEVEMENT_" + aID);
	}
			
	public static void Android_ShowAchievements()
	{
		plugin.pluginObject.Call("gplayAchievementsShow");
		LogFlurryEvent("SHOW_ACHIEVEMENTS");
	}

	public static void Android_BuyMoonRox(string moonRox)
	{
		plugin.pluginObject.Call("gplayIABBuyItem", moonRox);
		LogFlurryEvent("BUY_ITEM_" + moonRox);
	}
			
	public static void Android_ShowAds(string location)
	{
		plugin.pluginObject.Call("cbShowAd", location);
	}
	
	public static void Android_RateApp()
	{
		plugin.pluginObject.Call("rateApp");
		LogFlurryEvent("RATE_APP");
	}

	public static void Android_GenericFunctions(string message)
	{
		// Passes an arbitrary string to a single Java entry point; the Java side decides what the
		// message means.
		plugin.pluginObject.Call("genericFunctions", message);
	}

	/*
	 * Utility functions
	 */
	private static bool GameCenterEnabled()
	{
		// Asks the native side to refresh the player's sign-in status before reading the stored
		// flag below.
		UpdatePlayerAuthStatus();
		
		// GetInt returns 0 when the key has never been set, so a missing flag counts as disabled.
		// Each call also logs an enabled or disabled event, so every gated iOS call logs at least
		// two events.
		if(PlayerPrefs.GetInt("GameCenterEnabled") == 1)
		{
			LogFlurryEvent("GAME_CENTER_ENABLED");
			return true;
		}
		
		LogFlurryEvent("GAME_CENTER_DISABLED");
		return false;
	}
	/*
	 * Exposed functions that from the platform To specific platform dlls
	 */
	public static void ShowIADBanner(string show)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOS_ShowIADBanner(show);
		}
	}
	
	public static void InitIAds()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOS_InitIAds();
		}
	}	
	
	public static void RestorePurchases()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOS_RestorePurchases();
		}
	}

	public static void UpdatePlayerAuthStatus()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOS_UpdatePlayerAuthStatus();
		}
	}
	
	/// <summary>
	/// On Android this needs plugin to be set, so logging before Init throws like any other Android
	/// call.
	/// </summary>
	public static void LogFlurryEvent(string flurryEvent)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOS_LogFlurryEvent(flurryEvent);
		} 
		else if(Application.platform == RuntimePlatform.Android)
		{
			Android_LogFlurryEvent(flurryEvent);
		}
	}
	
	public static void InitFlurry()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOS_InitFlurry();
		}
	}

	public static void ShowAchievements()
	{
		// && short-circuits, so GameCenterEnabled runs only on iOS. When iOS is detected but the
		// flag is off, the else-if is also false, and the call silently does nothing.
		if(Application.platform == RuntimePlatform.IPhonePlayer && GameCenterEnabled())
		{
			IOS_ShowAchievements();
		} 
		else if(Application.platform == RuntimePlatform.Android)
		{
			Android_ShowAchievements();
		}
	}

	public static void SubmitAchievement(string aID, string percent)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer && GameCenterEnabled())
		{
			// The percent argument is used only on iOS.
			IOS_SubmitAchievement(aID, percent);
		} 
		else if(Application.platform == RuntimePlatform.Android)
		{
			Android_SubmitAchievement(aID);
		}
	}

	public static void ShowLeaderBoard(string lbID)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer && GameCenterEnabled())
		{
			IOS_ShowLeaderBoard(lbID);
		} 
		else if(Application.platform == RuntimePlatform.Android)
		{
			Android_ShowLeaderBoard(lbID);
		}
	}

	public static void SubmitBestScore(string score, string lbID)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer && GameCenterEnabled())
		{
			IOS_SubmitBestScore(score, lbID);
		} 
		else if(Application.platform == RuntimePlatform.Android)
		{
			// Unlike the iOS branch, the Android branch is not gated on sign-in status.
			Android_SubmitBestScore(score, lbID);
		}
	}

	public static void InitGameCenter()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOS_InitGameCenter();
		}
	}

	public static void GamePlayStarted(string message)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOS_GamePlayStarted(message);
		}
	}

	/// <summary>
	/// InitAds and InitIAds reach separate native functions; each is iOS-only.
	/// </summary>
	public static void InitAds()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOS_InitAds();
		}
	}
	
	public static void ShowAds(string location)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOS_ShowAds(location);
		} 
		else if(Application.platform == RuntimePlatform.Android)
		{
			Android_ShowAds(location);
		}
	}
	
	public static void RateApp()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOS_RateApp();
		} 
		else if(Application.platform == RuntimePlatform.Android)
		{
			Android_RateApp();
		}
	}
	
	public static void FbShare(string message)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOS_FbShare(message);
		} 
		else if(Application.platform == RuntimePlatform.Android)
		{
			Android_FbShare(message);
		}
	}
	
	public static void BuyMoonRox(string moonRox)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOS_BuyMoonRox(moonRox);
		} 
		else if(Application.platform == RuntimePlatform.Android)
		{
			Android_BuyMoonRox(moonRox);
		}
	}
	
	/// <summary>
	/// iOS-only round-trip test of the native bridge; Android has no counterpart.
	/// </summary>
	public static void EchoTest(string message)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOS_EchoTest(message);
		}
	}

	public static void SendEmail(string xmlFile)
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOS_SendEmail(xmlFile);
		}
	}
	
	/// <summary>
	/// Must be called first; on Android it creates the plugin object that every other Android call
	/// depends on.
	/// </summary>
	public static void Init()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
			IOS_Init();
		} 
		else if(Application.platform == RuntimePlatform.Android)
		{
			Android_Init();
		}
	}
}
