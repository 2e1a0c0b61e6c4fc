#region Using Statements
using UnityEngine;
#endregion Using Statements

/// <summary>
/// These are the various buttons that are navigable from the main menu:
/// 
/// Start Normal Game | Start Hell Game | Buy Capsule | Buy Fire Extinguisher | Buy Moon Rox | Share | Rate | Credits | Info | Restore
/// </summary>
public enum ButtonType {Home, Back,  Hell, BuyCapsule, BuyExtinguisher, BuySpaceRox, Share, Rate, Credits, Restore, NoAds, Settings, Tutorial, Pause, Music, Sound, LeaveGame, Leaderboard, Achievements};

/// <summary>
/// The cheat buttons associated with Space Rox
/// </summary>
public enum CheatButtonType {SpeedSwitch, AutoPilotSwitch, AccessSwitch, SkipValues};
