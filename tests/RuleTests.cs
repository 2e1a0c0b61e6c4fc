/*
 * Xunit facts that drive the game through Play's helpers. Each one launches or starts from a
 * PlayerPrefs save, then pokes scene objects, spawner fields or native callbacks, runs frames, and
 * checks prefs, component state, which objects are shown, and Host.Log, the record of calls that
 * left the game. Several tests call Start or Launch more than once. Each call begins with Fresh,
 * so fields changed earlier and old log entries do not reach the next scenario.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules the features rest on, related cases grouped.</summary>
public class RuleTests
{
	const RuntimePlatform Android = RuntimePlatform.Android;

	/// <summary>
	/// Builds the exact Host.Log entry an unlock is compared with. For example, "DIED50TIMES" gives
	/// gplayAchievementsUnlock(ACHIEVEMENT_ID_DIED50TIMES).
	/// </summary>
	static string Unlock(string id) { return "gplayAchievementsUnlock(ACHIEVEMENT_ID_" + id + ")"; }

	/// <summary>
	/// Unlike Drop, this puts the copy at a chosen point with z 0 and runs no frames, so the caller
	/// must advance time itself.
	/// </summary>
	static GameObject Place(GameObject prefab, float x, float y)
	{
		return (GameObject)Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
	}

	[Fact]
	public void TheFifthDodgedMeteorUnlocksFastReflexesOnce()
	{
		Launch(Android, Save());
		// The sixth meteor checks that passing five keeps the pref at 1 and does not log the
		// unlock a second time.
		for (int dodged = 1; dodged <= 6; dodged++)
		{
			Place(Scenes.Spawner.meteors[0], -12, 0);
			Program.Run(0.05f);
			Assert.Equal(dodged, Pref("MeteorsDodged"));
			Assert.Equal(dodged >= 5 ? 1 : 0, Pref("AchievedFastReflexes"));
		}
		Assert.Single(Host.Log, Unlock("DODGED5METEORITE"));
	}

	[Fact]
	public void HellIsHiddenUntilGame14WhichShowsTheUnlockMessageThatPressingHellHides()
	{
		// Games 13 and 14 bracket the threshold at which the hell button appears.
		Launch(Android, Save(("HasBeenInstalledBefore", 13)));
		Assert.False(Shown("button_hell"));

		Launch(Android, Save(("HasBeenInstalledBefore", 14)));
		Assert.True(Shown("button_hell") && Shown("hell_unlock_message"));
		Assert.Contains(Unlock("UNLOCKEDHELLMODE"), Host.Log);
		Program.Do("click button_hell");
		Assert.False(Shown("hell_unlock_message"));
		Assert.Equal(DebrisSpawnerType.HellMode, Scenes.Spawner.type);
	}

	[Fact]
	public void ChargesRunOutWithoutSparesAndAPickUpRefillsAnEmptyExtinguisher()
	{
		// With no spares and one charge, a single swipe up spends everything. A swipe down
		// afterwards changes neither the empty charge nor the boosted pref.
		Start(Android, ("FireExtinguishers", 0), ("FireExtinguisherCharges", 1));
		PlayerController controller = Scenes.Controller;
		Program.Do("swipe up");
		Assert.Equal((0, 0, 1), (controller.fireExtinguishers, controller.extinguisherCharge, Pref("ExtinguisherBoosted")));
		Assert.Equal("gauge_0", controller.GUIFireExtinguisher.sprite.name);
		Program.Do("swipe down");
		Assert.Equal((0, 1), (controller.extinguisherCharge, Pref("ExtinguisherBoosted")));

		GameObject extinguisher = Scenes.Spawner.GetComponent<PowerUpSpawner>().fireExtinguisher;
		// The first pickup refills the empty extinguisher to 3 charges without adding a spare. The
		// second, with the current one full, adds a spare instead.
		Drop(extinguisher);
		Assert.Equal((0, 3), (controller.fireExtinguishers, controller.extinguisherCharge));
		Assert.Equal("gauge_3", controller.GUIFireExtinguisher.sprite.name);
		Drop(extinguisher);
		Assert.Equal((1, 3), (controller.fireExtinguishers, controller.extinguisherCharge));
	}

	[Fact]
	public void PhasesClimbOneAMilestoneThenRestartAtRandomExceptInHellWithMinesAndMeteorsLate()
	{
		Start(Android);
		Shield();
		DebrisSpawner spawner = Scenes.Spawner;
		// A score of 4501 lets the phase climb only one step per frame, from 1 to 4. The fifth
		// frame sets overPhase and restarts at a random phase, whose milestone becomes overScore.
		spawner.score = 4501;
		for (int phase = 1; phase <= 4; phase++)
		{
			Program.Frame();
			Assert.Equal(phase, spawner.currentPhase);
		}
		Program.Frame();
		Assert.True(spawner.overPhase);
		Assert.InRange(spawner.currentPhase, 1, 4);
		Assert.Equal(spawner.phaseMileStones[spawner.currentPhase - 1], spawner.overScore);

		// In hell mode, phase 4 with the same high score neither advances nor goes over.
		spawner.type = DebrisSpawnerType.HellMode;
		spawner.overPhase = false;
		spawner.currentPhase = 4;
		Program.Frame();
		Assert.Equal(4, spawner.currentPhase);
		Assert.False(spawner.overPhase);

		spawner.type = DebrisSpawnerType.Normal;
		// Scores are zeroed and chances set to 100. Timers are reset before each frame so both
		// frames get a spawn roll. Across a phase-1 and a phase-3 frame, exactly one mine and one
		// meteor appear.
		spawner.score = spawner.overScore = 0;
		spawner.meteorChanceToSpawn = spawner.mineChanceToSpawn = 100;
		foreach (int phase in new[] { 1, 3 })
		{
			spawner.currentPhase = phase;
			spawner.meteorTimeToChance = spawner.mineTimeToChance = 0;
			Program.Frame();
		}
		Debris mine = Debris(debrisType.mine).Single();
		Assert.Equal(-2, mine.rigidbody2D.velocity.x);
		Assert.InRange(Debris(debrisType.meteor).Single().rigidbody2D.velocity.x, -9, -6);
	}

	[Fact]
	public void AMineArmsOnContactAndBlastsNearbyDebrisAway()
	{
		Start(Android);
		Shield();
		// Stops the spawner so the only objects in play are the ones placed here.
		Scenes.Spawner.started = false;
		GameObject touched = Place(Scenes.Spawner.mines[0], 2, 3);
		GameObject alone = Place(Scenes.Spawner.mines[0], 2, -3);
		// The debris sits 0.5 to the right of the touched mine. The other mine, 6 units lower, has
		// nothing near it.
		GameObject debris = Place(Scenes.Spawner.smallDebris[0], 2.5f, 3);
		Program.Run(1.9f);
		// A GameObject tests false once it is destroyed. So the touched mine still exists at 1.9
		// seconds and is gone by 2.1.
		Assert.True(touched);
		Program.Run(0.2f);
		Assert.False(touched);
		Assert.True(alone);
		// The debris is level with the mine, so the blast pushes it along x only, at 7.5.
		Assert.Equal(new Vector2(15 / 2f, 0), debris.rigidbody2D.velocity);
	}

	[Fact]
	public void MeteorsMinesAndFallingKillButNotAnInvulnerablePlayerAndTheFiftiethDeathCounts()
	{
		Start(Android);
		Drop(Scenes.Spawner.meteors[0]);
		Assert.True(Scenes.Player.isDead);

		Start(Android);
		// One frame lets invulnerability take hold before the meteor lands.
		Scenes.Player.Invu();
		Program.Run(0.05f);
		Drop(Scenes.Spawner.meteors[0]);
		Assert.False(Scenes.Player.isDead);

		Start(Android);
		Drop(Scenes.Spawner.mines[0]);
		Assert.True(Scenes.Player.isDead);

		// With 49 earlier deaths, doing nothing for two seconds ends in a fall. A second later the
		// fiftieth death is counted.
		Start(Android, ("AchievedAngularMomentum", 49));
		Program.Run(2);
		Assert.True(Scenes.Player.isDead);
		Assert.False(Shown("button_pause"));
		Program.Run(1);
		Assert.Equal((50, 1), (Pref("AchievedAngularMomentum"), Pref("AchievedGlassHelmet")));
		Assert.Contains(Unlock("DIED50TIMES"), Host.Log);
		Assert.DoesNotContain(Unlock("FELLTOEARTH"), Host.Log);
	}

	[Fact]
	public void OnlyANewBestIsSavedAndSentToTheLeaderboard()
	{
		// The best score is shown as the pref divided by 100. A lower score leaves the pref alone
		// and submits nothing.
		Start(Android, ("BestScore", 5000));
		Die();
		Assert.Equal(5000, Pref("BestScore"));
		Assert.Equal("50", Scenes.Spawner.bestScore.text);
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("gplayLeaderboardSubmitScore"));

		Start(Android, ("BestScore", 50));
		// 300 beats 50, so it is saved and submitted as 3.
		Scenes.Spawner.score = 300;
		Die();
		Assert.Equal(300, Pref("BestScore"));
		Assert.Contains("gplayLeaderboardSubmitScore(YOUR_PLAY_GAMES_LEADERBOARD_ID, 3)", Host.Log);

		// A whole score, already shown as the best, when the player dies.
		Start(Android, ("BestScore", 50));
		// Sets the score one frame's growth at 100 per second below 5000. After that frame, the
		// death must save exactly 5000.
		Scenes.Spawner.score = 5000 - 100f * Time.deltaTime;
		Program.Frame();
		Die();
		Assert.Equal(5000, Pref("BestScore"));
	}

	[Fact]
	public void DistanceAchievementsFollowTheModeAndAreEachSubmittedOnce()
	{
		// Each threshold is 100 times the seconds plus one. Each is raised in turn, and every
		// count must be exactly 1, so no unlock repeats. Hell has no 10000-second entry; its null
		// is guarded inside the Count lambda.
		int[] thresholds = { 10001, 50001, 100001, 500001, 1000001 };
		string[] normal = { "SURVIVED100SECSNORMALMODE", "SURVIVED500SECSNORMALMODE", "SURVIVED1000SECSNORMALMODE", "SURVIVED5000SECSNORMALMODE", "SURVIVED10000SECSNORMALMODE" };
		string[] hell = { "HELLMODE100SECS", "HELLMODE500SECS", "HELLMODE1000SECS", "HELLMODE5000SECS", null };
		foreach (bool inHell in new[] { false, true })
		{
			// Game 15 with the hell tutorial seen lets HellMode 1 start hell directly.
			Start(Android, ("HellMode", inHell ? 1 : 0), ("HasBeenInstalledBefore", 15), ("HaveSeenHellModeTutorial", 1));
			Shield();
			for (int i = 0; i < thresholds.Length; i++)
			{
				Scenes.Spawner.score = thresholds[i];
				Program.Run(0.05f);
				Assert.Equal(inHell ? 0 : 1, Host.Log.Count(l => l == Unlock(normal[i])));
				Assert.Equal(inHell && hell[i] != null ? 1 : 0, Host.Log.Count(l => hell[i] != null && l == Unlock(hell[i])));
			}
		}
	}

	[Fact]
	public void TheStoreAnswersCreditRoxUnlockBoughtAchievementsAndShowTheirMessage()
	{
		Launch(Android, Save());
		// 30 saved plus 20 gives 50. A purchase credit shows no message.
		Native.SendMessage("CallFromAndroid", "moonrox20");
		Assert.Equal((50, 20), (Scenes.Controller.spaceRox, Pref("SpaceRoxBought")));
		Assert.False(Shown("message_screen"));

		// 50 plus 999 is 1049, and 20 plus 999 is 1019 bought. This crosses the 20, 100 and 999
		// purchase achievements, which are logged in that order.
		Native.SendMessage("CallFromiOS", "moonrox999");
		Assert.Equal((1049, 1049, 1019), (Scenes.Controller.spaceRox, Pref("SpaceRox"), Pref("SpaceRoxBought")));
		Assert.Equal(new[] { Unlock("BOUGHT20MOONROX"), Unlock("BOUGHT100MOONROX"), Unlock("BOUGHT999MOONROX") },
			Host.Log.Where(l => l.StartsWith("gplay")));
		// Another 20 logs no purchase achievement again.
		Native.SendMessage("CallFromiOS", "moonrox20");
		Assert.Equal(3, Host.Log.Count(l => l.StartsWith("gplay")));

		SpriteRenderer display = GameObject.Find("message_display").GetComponent<SpriteRenderer>();
		string[] messages = { "noInternetConnection", "problemConnectingToFb", "successSharingToFb", "successBuyingProduct", "failedBuyingProduct", "fbNotAllowed" };
		// Sharing success and buying success share sprite 3.
		int[] shown = { 1, 2, 3, 3, 4, 5 };
		for (int i = 0; i < messages.Length; i++)
		{
			Native.SendMessage("CallFromiOS", messages[i]);
			Assert.Equal("message_string_" + shown[i], display.sprite.name);
		}

		Program.Do("click message_screen");
		Program.Do("click button_settings");
		Program.Do("click moonrox20");
		// A failed restore leaves the loading screen hidden and NoAds at 0.
		Native.SendMessage("RestoredPurchases", "failed");
		Assert.False(Shown("loading_screen"));
		Assert.Equal(0, Pref("NoAds"));
		Native.SendMessage("RestoredPurchases", "restored");
		Assert.Equal(1, Pref("NoAds"));
	}

	[Fact]
	public void AchievementIdsAreMappedToAndroidsAndDroppedElsewhere()
	{
		Application.platform = Android;
		NativeCodeBridge.Init();
		AchievementsiOSToAndroidMap.InitAchievementList();
		// Called twice; each submission below still logs one line.
		AchievementsiOSToAndroidMap.InitAchievementList();
		Host.Log.Clear();
		AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_metdivaastronaut", "100");
		// The unmapped 10000-rox id and an unknown id each log an unlock with an empty id.
		AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_bought10000moonrox", "100");
		AchievementsiOSToAndroidMap.SubmitAchievement("not.an.achievement", "100");
		Assert.Equal(new[] { Unlock("METDIVAASTRONAUT"), "gplayAchievementsUnlock()", "gplayAchievementsUnlock()" },
			Host.Log.Where(l => l.StartsWith("gplay")));

		// On the editor platform, submitting logs nothing.
		Application.platform = RuntimePlatform.WindowsEditor;
		Host.Log.Clear();
		AchievementsiOSToAndroidMap.SubmitAchievement("com.lanverel.ohmygravity.omg_metdivaastronaut", "100");
		Assert.Empty(Host.Log);
	}
}
