/*
 * Tests the game end to end. Each test begins with Fresh, Launch or Start on one platform,
 * sometimes from saved preferences. It then feeds input commands and time steps through Program.
 * Afterwards it checks scene objects, saved preferences (Pref) and the call log Host.Log. The bare
 * calls such as Launch, Shown, Pref, Save, Die and Drop come from the statically imported Play.
 * Tests share static state such as Time.timeScale and Host.Log, which is why parallel runs are
 * turned off for the assembly in NativeCodeBridgeTests.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>One test a feature of the game, through the example's scenes as the program runs them.</summary>
public class FeatureTests
{
	/// <summary>
	/// Short names for the three platforms used below; several tests expect the editor and web
	/// player to behave differently from Android.
	/// </summary>
	const RuntimePlatform Android = RuntimePlatform.Android, Editor = RuntimePlatform.WindowsEditor, Web = RuntimePlatform.WindowsWebPlayer;

	static PlayerController Controller { get { return Scenes.Controller; } }

	[Fact]
	public void LaunchSpinsTheWheelThenLoadsTheGameAndStoresTheDefaults()
	{
		// This test alone calls Program.Launch directly after Fresh, so it sees the loading scene
		// before the game level is loaded.
		Fresh();
		Program.Launch(Android);
		GameObject wheel = GameObject.Find("loading_wheel");
		// Within half a second the wheel must have turned while level 0 is still loaded; by 1.1
		// seconds in total, level 1 must be loaded.
		Program.Run(0.5f);
		Assert.NotEqual(0f, wheel.transform.rotation.eulerAngles.z);
		Assert.Equal(0, Application.loadedLevel);

		Program.Run(0.6f);
		Assert.Equal(1, Application.loadedLevel);
		// A first launch must store these six values in this order of keys.
		Assert.Equal(new[] { 1, 30, 3, 3, 1, 1 }, new[] { Pref("HasBeenInstalledBefore"), Pref("SpaceRox"),
			Pref("FireExtinguishers"), Pref("FireExtinguisherCharges"), Pref("Music"), Pref("Sound") });
	}

	[Fact]
	public void TheFirstGameShowsTheTutorialAndHellModeItsOwn()
	{
		Launch(Android);
		// The first tap on a first game shows the tutorial board instead of starting; the next
		// three taps page through it and hide it, and only the fifth tap starts play.
		Program.Do("tap");
		SpriteRenderer board = Controller.tutorialMaster.tutorialBoard;
		Assert.True(Shown("tutorial_board"));
		Assert.False(Controller.started);
		Program.Do("tap");
		Assert.Equal("tutorial_2", board.sprite.name);
		Program.Do("tap");
		Program.Do("tap");
		Assert.False(Shown("tutorial_board"));
		Assert.False(Controller.started);
		Program.Do("tap");
		Assert.True(Controller.started);

		// With HellMode set and the hell tutorial not yet seen, the first tap must show
		// tutorial_hell_1 and record HaveSeenHellModeTutorial as 1.
		Launch(Android, Save(("HasBeenInstalledBefore", 14), ("HellMode", 1)));
		Program.Do("tap");
		Assert.Equal("tutorial_hell_1", Controller.tutorialMaster.tutorialBoard.sprite.name);
		Assert.False(Controller.started);
		Assert.Equal(1, Pref("HaveSeenHellModeTutorial"));
	}

	[Fact]
	public void TapStartsHopsCountSecondsAndDebrisComesFromTheRight()
	{
		Start(Android);
		Assert.True(Controller.started);
		Assert.False(Shown("start_menu"));
		Assert.True(Shown("button_pause"));
		Assert.Equal(0.5f, Scenes.Player.rigidbody2D.gravityScale);

		// The hop from "tap 0.3" must be at least 1 faster upward than the plain tap's, and the
		// plain tap's must be at least 1.
		Program.Do("tap");
		float shortHop = Scenes.Player.rigidbody2D.velocity.y;
		Program.Do("tap 0.3");
		Assert.InRange(shortHop, 1, Scenes.Player.rigidbody2D.velocity.y - 1);

		Shield();
		float score = Scenes.Spawner.score;
		Program.Run(2);
		// Score grows by about 100 per second of play, so 2 seconds add 199 to 201, and the label
		// shows whole hundreds: a score of 250 reads "2".
		Assert.InRange(Scenes.Spawner.score - score, 199, 201);
		Assert.Equal(((int)(Scenes.Spawner.score / 100)).ToString(), Scenes.Spawner.distance.text);
		Rigidbody2D debris = Debris(debrisType.normal).First().rigidbody2D;
		// Normal debris must appear right of x = 0 and move left at 3 or faster.
		Assert.True(debris.transform.position.x > 0 && debris.velocity.x <= -3);
		DebrisSpawner spawner = Scenes.Spawner;
		for (int i = 0; i < 3; i++)
		{
			// The height is read before the frame, from the spawn point that the current batch
			// index selects, and each new debris must land within 1.01 of it.
			float height = spawner.spawnPoints[spawner.batchSpawnPoints[spawner.currBatchSpawnPoint]].transform.position.y;
			spawner.spawnIntervals = 0;
			Program.Frame();
			Assert.InRange(Debris(debrisType.normal).Last().transform.position.y, height - 1.01f, height + 1.01f);
		}

		// In Tutorial mode the label must read TUTORIAL, and a sound source stopped by hand must
		// stay stopped over the next frame.
		spawner.type = DebrisSpawnerType.Tutorial;
		Program.Frame();
		spawner.soundSource.Stop();
		Program.Frame();
		Assert.Equal("TUTORIAL", spawner.distance.text);
		Assert.False(spawner.soundSource.isPlaying);
		spawner.type = DebrisSpawnerType.Normal;

		// Type is set back to Normal first, so a score past 1000 must move the spawner to phase 1
		// within 0.05 seconds.
		spawner.score = 1001;
		Program.Run(0.05f);
		Assert.Equal(1, spawner.currentPhase);
	}

	[Fact]
	public void SwipesSpendChargesOpenSparesAndCountTowardRocketman()
	{
		// Starting from 149 recorded boosts, the first swipe makes it 150 and must unlock the
		// 150-uses achievement.
		Start(Android, ("ExtinguisherBoosted", 149));
		Program.Do("swipe up");
		Assert.True(Scenes.Player.rigidbody2D.velocity.y > 10);
		Assert.Equal(2, Controller.extinguisherCharge);
		Assert.Equal("gauge_2", Controller.GUIFireExtinguisher.sprite.name);
		Assert.Contains("gplayAchievementsUnlock(ACHIEVEMENT_ID_USEDEXTINGUISHER150TIMES)", Host.Log);

		Program.Do("swipe down");
		Assert.True(Scenes.Player.rigidbody2D.velocity.y < -10);
		// Charges run 3, 2, 1, 0 over three swipes; the third swipe opens a spare, so
		// extinguishers drop from 3 to 2 with 3 charges again, and boosts reach 149 + 3 = 152.
		Program.Do("swipe down");
		Assert.Equal((2, 3), (Controller.fireExtinguishers, Controller.extinguisherCharge));
		Assert.Equal("2", Controller.fireExtinguisherText.text);
		Assert.Equal(152, Pref("ExtinguisherBoosted"));
		Die();
		Assert.Equal((2, 3), (Pref("FireExtinguishers"), Pref("FireExtinguisherCharges")));
	}

	[Fact]
	public void DebrisKillsTimeStopsAndTheGameOverPanelShowsTheScore()
	{
		Start(Android);
		Program.Run(1);
		// Dropping debris on the player must kill it and set Time.timeScale to 0.
		Drop(Scenes.Spawner.smallDebris[0]);
		Assert.True(Scenes.Player.isDead);
		Assert.Equal(0, Time.timeScale);
		// The game-over panel must not be shown after 0.8 seconds of Program.Run but must be shown
		// by 1.1 seconds.
		Program.Run(0.8f);
		Assert.False(Shown("game_over"));
		Program.Run(0.3f);
		Assert.True(Shown("game_over"));
		Assert.Equal("1", Scenes.Spawner.gameOverScore.text);
		Assert.Equal("1", Scenes.Spawner.bestScore.text);
		// The panel shows "1" while the saved best lies between 100 and 199, so saved scores are
		// in hundredths and shown divided by 100.
		Assert.InRange(Pref("BestScore"), 100, 199);
		Assert.Contains("gplayLeaderboardSubmitScore(YOUR_PLAY_GAMES_LEADERBOARD_ID, 1)", Host.Log);
		Assert.Contains("gplayAchievementsUnlock(ACHIEVEMENT_ID_FELLTOEARTH)", Host.Log);
	}

	[Fact]
	public void PickUpsAddAnExtinguisherARoxAndACapsuleRide()
	{
		Start(Android);
		PowerUpSpawner powerUps = Scenes.Spawner.GetComponent<PowerUpSpawner>();
		// Each pick-up adds one: 3 extinguishers become 4, and 30 rox become 31 both in play and
		// in the saved value.
		Drop(powerUps.fireExtinguisher);
		Assert.Equal(4, Controller.fireExtinguishers);
		Drop(powerUps.spaceRox);
		Assert.Equal((31, 31), (Controller.spaceRox, Pref("SpaceRox")));
		Assert.Contains("gplayAchievementsUnlock(ACHIEVEMENT_ID_GRABBEDMOONROX)", Host.Log);

		Drop(powerUps.capsule);
		Assert.False(Scenes.Player.gameObject.activeSelf);
		Assert.Equal(5, Time.timeScale);
		Assert.Contains("gplayAchievementsUnlock(ACHIEVEMENT_ID_ENTEREDCAPSULE)", Host.Log);
		// The capsule ride hides the player at timeScale 5; it must still be hidden after 1.9
		// seconds and back, at timeScale 1, by 2.0.
		Program.Run(1.9f);
		Assert.False(Scenes.Player.gameObject.activeSelf);
		Program.Run(0.1f);
		Assert.True(Scenes.Player.gameObject.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Program.Run(0.05f);
		// After the ride the player must be briefly invulnerable: a trigger collider and a
		// translucent sprite.
		Assert.True(Scenes.Player.currInvuTime > 0 && Scenes.Player.collider2D.isTrigger);
		Assert.True(Scenes.Player.GetComponent<SpriteRenderer>().color.a < 1);
	}

	[Fact]
	public void TheShopSellsACapsuleAndExtinguishersForRox()
	{
		Launch(Android, Save(("SpaceRox", 11)));
		// From 11 rox the capsule leaves 1, so it costs 10; a second click must refund it, and a
		// third buys it again, so the next tap starts inside the capsule.
		Program.Do("click button_buycapsule");
		Assert.Equal((1, 1), (Controller.spaceRox, Pref("SpaceRox")));
		Program.Do("click button_buycapsule");
		Assert.Equal(11, Controller.spaceRox);
		Program.Do("click button_buycapsule");
		Program.Do("tap");
		Assert.False(Scenes.Player.gameObject.activeSelf);

		Launch(Android, Save(("SpaceRox", 1)));
		// From 1 rox an extinguisher leaves 0 rox and 4 extinguishers; with 0 rox, the
		// extinguisher and the capsule must each show not_enough_rox instead.
		Program.Do("click button_buyextinguisher");
		Assert.Equal((0, 4), (Controller.spaceRox, Controller.fireExtinguishers));
		Program.Do("click button_buyextinguisher");
		Assert.True(Shown("not_enough_rox"));
		Assert.Equal(4, Controller.fireExtinguishers);
		Program.Do("click button_back");
		Program.Do("click button_buycapsule");
		Assert.True(Shown("not_enough_rox"));
	}

	[Fact]
	public void HellModeSwitchesTheSpawnerMusicColoursAndBestScore()
	{
		Launch(Android, Save(("HasBeenInstalledBefore", 15), ("HaveSeenHellModeTutorial", 1), ("BestScore", 500), ("BestHellScore", 900)));
		Assert.False(Shown("hell_unlock_message"));
		Program.Do("click button_hell");
		// Hell mode must switch the spawner to phase 4, the button sprite, the music and a red
		// label; a second click must restore Normal, phase 0, white and the normal music.
		Assert.Equal((DebrisSpawnerType.HellMode, 4), (Scenes.Spawner.type, Scenes.Spawner.currentPhase));
		Assert.Equal("button_hell_on", GameObject.Find("button_hell").GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(Controller.audioSourceHellMode.isPlaying && !Controller.audioSourceNormal.isPlaying);
		Assert.Equal(Color.red, Scenes.Spawner.distance.color);
		Program.Do("click button_hell");
		Assert.Equal((DebrisSpawnerType.Normal, 0), (Scenes.Spawner.type, Scenes.Spawner.currentPhase));
		Assert.Equal(Color.white, Scenes.Spawner.distance.color);
		Assert.True(Controller.audioSourceNormal.isPlaying);

		Program.Do("click button_hell");
		Program.Do("tap");
		// The saved hell best of 900 must show as "9" during a hell game.
		Assert.Equal("9", Scenes.Spawner.bestScore.text);
		Scenes.Spawner.score = 1000;
		Die();
		// A hell score of 1000 must update only BestHellScore and submit 10 to the hell
		// leaderboard; BestScore stays 500.
		Assert.Equal((500, 1000), (Pref("BestScore"), Pref("BestHellScore")));
		Assert.Contains("gplayLeaderboardSubmitScore(YOUR_PLAY_GAMES_HELLMODE_LEADERBOARD_ID, 10)", Host.Log);
	}

	[Fact]
	public void HomeReloadsCountsTheGameAndAsksForAnAdUnlessNoAds()
	{
		Start(Android);
		Die();
		// The status line that Program.Do returns must report timescale 1 and must not list
		// button_hell.
		string line = Program.Do("click button_home_gameover");
		Assert.Contains("timescale=1 ", line);
		Assert.DoesNotContain("button_hell", line);
		// Going home after one game must leave the saved launch count at 3 and ask for a Game Over
		// ad unless NoAds is 1.
		Assert.Equal(3, Pref("HasBeenInstalledBefore"));
		Assert.Contains("cbShowAd(Game Over)", Host.Log);
		Assert.True(Shown("start_menu"));
		Assert.False(Controller.started);

		Start(Android, ("NoAds", 1));
		Die();
		Program.Do("click button_home_gameover");
		Assert.DoesNotContain("cbShowAd(Game Over)", Host.Log);
	}

	[Fact]
	public void PauseStopsTimeAndSoundAndATapResumesAtThePreviousSpeed()
	{
		Start(Android);
		// The pause must remember timeScale 2 so that the resuming tap restores 2, not 1.
		Time.timeScale = 2;
		Program.Run(0.05f);
		Program.Do("click button_pause");
		Assert.Equal(0, Time.timeScale);
		Assert.False(Scenes.Player.audio.isPlaying);
		Assert.True(Shown("stock_tap_anywhere") && Shown("pause_menu"));
		Assert.Contains("cbShowAd(Pause)", Host.Log);
		Program.Do("tap");
		Assert.Equal(2, Time.timeScale);
		Assert.False(Shown("stock_tap_anywhere"));

		// Going to the background must also pause, and leaving through the pause menu must count
		// the game as going home does.
		Program.Do("background");
		Assert.Equal(0, Time.timeScale);
		Program.Do("click button_leavegame");
		Program.Do("click button_home");
		Assert.Equal(3, Pref("HasBeenInstalledBefore"));
		Assert.False(Controller.started);
	}

	[Fact]
	public void CreditsFlyTheAstronautMidScreenPastTheNamesUntilATap()
	{
		Launch(Android, Save());
		Program.Do("click button_credits");
		Assert.Equal(DebrisSpawnerType.Credits, Scenes.Spawner.type);
		Assert.Equal(0, Scenes.Player.rigidbody2D.gravityScale);
		// Twelve seconds into the credits, with gravity 0, the astronaut must stay between -1.5
		// and 1.2 while name texts such as PROGRAMMING are in the scene.
		Program.Run(12);
		Assert.Equal("CREDITS", Scenes.Spawner.distance.text);
		Assert.InRange(Scenes.Player.transform.position.y, -1.5f, 1.2f);
		Assert.Contains(Host.SceneObjects, o => o.GetComponent<TextMesh>() is TextMesh t && t.text == "PROGRAMMING");
		Program.Do("tap");
		Assert.Equal(DebrisSpawnerType.Normal, Scenes.Spawner.type);
		Assert.False(Controller.started);
	}

	[Fact]
	public void WrecksComeAfter30SecondsAndEachUnlocksItsAchievementOnce()
	{
		Start(Android);
		Shield();
		Scenes.Spawner.score = 2950;
		// At a score of about 2955 there must be no wreck yet; by about 3015, past 30 seconds,
		// exactly one must appear.
		Program.Run(0.05f);
		Assert.Empty(Debris(debrisType.rare));
		Program.Run(0.6f);
		Assert.Single(Debris(debrisType.rare));

		GameObject falcon = GameObject.Find("pcr_spawner").GetComponent<PCRSpawner>().PCReferencesDebris.First(w => w.name == "starwars");
		// Two falcons met in one game must set the saved flag to 1 and log the unlock call exactly
		// once.
		Object.Instantiate(falcon, new Vector3(4, 0, 0), Quaternion.identity);
		Object.Instantiate(falcon, new Vector3(3, 0, 0), Quaternion.identity);
		Program.Run(0.05f);
		Assert.Equal(1, Pref("AchievedEncounteredFalcon"));
		Assert.Single(Host.Log, "gplayAchievementsUnlock(ACHIEVEMENT_ID_METSMUGGLINGVESSEL)");
	}

	[Fact]
	public void MusicAndSoundTogglesAreSavedWithTheirSprites()
	{
		Launch(Android, Save());
		Program.Do("click button_settings");
		// Music off must save 0 and stop the current audio, and the button shows the
		// button_music_on sprite while music is off.
		Program.Do("click button_music");
		Assert.Equal(0, Pref("Music"));
		Assert.False(Controller.currentAudio.isPlaying);
		Assert.Equal("button_music_on", GameObject.Find("button_music").GetComponent<SpriteRenderer>().sprite.name);
		Program.Do("click button_music");
		Assert.Equal(1, Pref("Music"));
		Assert.True(Controller.currentAudio.isPlaying);
		Program.Do("click button_sound");
		Assert.Equal(0, Pref("Sound"));

		// Saved settings must set the button sprites on the next launch: sound off shows
		// button_sound_on, and music on shows button_music.
		Launch(Android, Save(("Sound", 0)));
		Program.Do("click button_settings");
		Assert.Equal("button_sound_on", GameObject.Find("button_sound").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal("button_music", GameObject.Find("button_music").GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void SettingsAndBackShowANewMessageAndGameCenterButtonsFollowSignIn()
	{
		Launch(Android, Save());
		SpriteRenderer message = GameObject.Find("random_message").GetComponent<SpriteRenderer>();
		Sprite first = message.sprite;
		// Each switch between the start and settings menus must pick a different random message
		// sprite.
		Program.Do("click button_settings");
		Assert.True(Shown("settings_menu") && !Shown("start_menu"));
		Sprite second = message.sprite;
		Assert.NotEqual(first, second);
		Program.Do("click button_back");
		Assert.True(Shown("start_menu") && !Shown("settings_menu"));
		Assert.NotEqual(second, message.sprite);

		Assert.True(Shown("button_leaderboard") && Shown("button_achievements"));
		// The gameCenterDisabled message must hide both game-centre buttons, and gameCenterEnabled
		// must show them again.
		Native.SendMessage("CallFromiOS", "gameCenterDisabled");
		Assert.False(Shown("button_leaderboard") || Shown("button_achievements"));
		Native.SendMessage("CallFromiOS", "gameCenterEnabled");
		Assert.True(Shown("button_leaderboard") && Shown("button_achievements"));
	}

	[Fact]
	public void ShareSendsTheBestToThePluginOrThePage()
	{
		Start(Android, ("BestScore", 4200));
		Die();
		Program.Do("click button_share");
		// A saved best of 4200 shares as 42 seconds; the share button must stay hidden until the
		// success message's screen is clicked.
		Assert.Contains("fbPostStatusUpdate(I survived 42 seconds in space. See how long you can last!)", Host.Log);
		Assert.False(Shown("button_share"));
		Native.SendMessage("CallFromiOS", "successSharingToFb");
		Program.Do("click message_screen");
		Assert.True(Shown("button_share") && !Shown("message_screen"));

		Start(Editor, ("HasBeenInstalledBefore", 15), ("HellMode", 1), ("HaveSeenHellModeTutorial", 1), ("BestHellScore", 1300));
		Die();
		Program.Do("click button_share");
		// In the editor the share goes to ShareToFb, with a "Hell Mode!" prefix and the hell best
		// of 1300 shown as 13.
		Assert.Contains("ShareToFb(Hell Mode! I survived 13 seconds in space. See how long you can last!)", Host.Log);
	}

	[Fact]
	public void RateLeaderboardAndAchievementsOpenThroughThePlugin()
	{
		Launch(Android, Save());
		Program.Do("click button_leaderboard");
		Program.Do("click button_achievements");
		Program.Do("click button_settings");
		Program.Do("click button_rate");
		// With flurry entries left out, the log must hold exactly these three calls in click
		// order.
		Assert.Equal(new[] { "gplayLeaderboardShow(YOUR_PLAY_GAMES_LEADERBOARD_ID)", "gplayAchievementsShow()", "rateApp()" },
			Host.Log.Where(l => !l.StartsWith("flurry")));

		Launch(Android, Save(("HellMode", 1), ("HasBeenInstalledBefore", 15)));
		Program.Do("click button_leaderboard");
		Assert.Contains("gplayLeaderboardShow(YOUR_PLAY_GAMES_HELLMODE_LEADERBOARD_ID)", Host.Log);
	}

	[Fact]
	public void PurchasesGoToTheStoreAndOnlyItsAnswersPay()
	{
		Launch(Android, Save());
		Program.Do("click button_settings");
		// A purchase only sends the buy call and shows the loading screen; rox must still be 30 a
		// second later.
		Program.Do("click moonrox100");
		Assert.Contains("gplayIABBuyItem(moonrox100)", Host.Log);
		Assert.True(Shown("loading_screen"));
		Program.Run(1);
		Assert.Equal(30, Controller.spaceRox);

		// Only the store's answer must pay, adding 100 rox and recording 100 bought; the success
		// message then swaps the loading screen for message_string_3.
		Native.SendMessage("CallFromAndroid", "moonrox100");
		Assert.Equal((130, 130, 100), (Controller.spaceRox, Pref("SpaceRox"), Pref("SpaceRoxBought")));
		Native.SendMessage("CallFromiOS", "successBuyingProduct");
		Assert.Contains("gplayAchievementsUnlock(ACHIEVEMENT_ID_BOUGHT100MOONROX)", Host.Log);
		Assert.True(Shown("message_screen") && !Shown("loading_screen"));
		Assert.Equal("message_string_3", GameObject.Find("message_display").GetComponent<SpriteRenderer>().sprite.name);

		Program.Do("click button_noads");
		Assert.Contains("gplayIABBuyItem(noads)", Host.Log);
		// NoAds must stay 0 until the store answers noads.
		Assert.Equal(0, Pref("NoAds"));
		Native.SendMessage("CallFromAndroid", "noads");
		Assert.Equal(1, Pref("NoAds"));
	}

	[Fact]
	public void AnalyticsEventsReachThePluginOnAndroidOnly()
	{
		Launch(Android, Save());
		Program.Do("click button_tutorial");
		Assert.Contains("flurryLogEvent(TUTORIAL_BUTTON_PRESSED)", Host.Log);
		Program.Do("click Tutorial");
		Program.Do("click Tutorial");
		Program.Do("click Tutorial");
		Program.Do("tap");
		Program.Do("click button_pause");
		// Skip(1) leaves out the first log entry; the flurry events after it must be exactly these
		// three, in order.
		Assert.Equal(new[] { "flurryLogEvent(GAMEPLAY_STARTED)", "flurryLogEvent(PAUSE_BUTTON_PRESSED)", "flurryLogEvent(GAMEPLAY_PAUSED)" },
			Host.Log.Skip(1).Where(l => l.StartsWith("flurry")));

		Start(Editor);
		Program.Do("click button_pause");
		// In the editor no analytics call must reach the log.
		Assert.Empty(Host.Log);
	}

	[Fact]
	public void CheatsToggleObjectsAndTheEditorKeys()
	{
		Launch(Editor, Save());
		Program.Do("click button_cheat");
		Assert.True(Shown("cheat_panel"));
		// The second click on the cheat button, after 0.4 seconds, must hide the panel again.
		Program.Run(0.4f);
		Program.Do("click button_cheat");
		Assert.False(Shown("cheat_panel"));

		Program.Do("key A");
		// In the editor, key A must set the launch count to 13 and AchievedAngularMomentum to 48.
		Assert.Equal((13, 48), (Pref("HasBeenInstalledBefore"), Pref("AchievedAngularMomentum")));
		Program.Do("tap");
		// Key X must turn off the player's collider and set rox to 250, so ten seconds pass
		// without death or falling below -3.
		Program.Do("key X");
		Assert.False(Scenes.Player.collider2D.enabled);
		Assert.Equal(250, Pref("SpaceRox"));
		Program.Run(10);
		Assert.False(Scenes.Player.isDead);
		Assert.True(Scenes.Player.transform.position.y > -3);
		// Key 9 must toggle timeScale between 9 and 1.
		Program.Do("key 9");
		Assert.Equal(9, Time.timeScale);
		Program.Do("key 9");
		Assert.Equal(1, Time.timeScale);

		Start(Android);
		// On Android, key X must leave the collider on.
		Program.Do("key X");
		Assert.True(Scenes.Player.collider2D.enabled);
	}

	[Fact]
	public void TypingASecretWordShowsItsFaceInTheEditorOrWebPlayer()
	{
		foreach (RuntimePlatform platform in new[] { Editor, Web, Android })
		{
			Launch(platform, Save());
			SpriteRenderer face = GameObject.Find("secret_face").GetComponent<SpriteRenderer>();
			Program.Do("type @guestface07");
			// Typing the word must show a face sprite of the same name, but only in the editor and
			// web player.
			Assert.Equal(platform != Android, face.enabled);
			if (platform != Android)
				Assert.Equal("guestface07", face.sprite.name);
		}
	}

	[Fact]
	public void TheWebPlayerHasNoBoostsCountersPowerUpsOrTutorialAndSharesThroughThePage()
	{
		Launch(Web);
		// The web player must hide the boost buttons and counters, turn off power-ups and start on
		// the first tap without a tutorial.
		Assert.False(Shown("buttons_advanced") || Shown("hud_rox") || Shown("hud_extinguishers"));
		Assert.False(Scenes.Spawner.GetComponent<PowerUpSpawner>().enabled);
		Program.Do("tap");
		Assert.True(Controller.started);
		// The pause button must move to this fixed local position in the web player.
		Assert.Equal(new Vector3(-7.41f, -5.7f, 0), GameObject.Find("button_pause").transform.localPosition);
		Program.Do("swipe up");
		// A swipe up must leave the charge at 3, and sharing must go through ShareToFb.
		Assert.Equal(3, Controller.extinguisherCharge);
		Die();
		Program.Do("click button_share");
		Assert.Contains(Host.Log, l => l.StartsWith("ShareToFb(I survived"));
	}
}
