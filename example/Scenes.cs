// The scenes the engine would load, built in code: level 0 "Intro" and level 1 "Game", with only the
// objects the scripts look up or bind. Sprites are blank placeholders with names; inspector values are
// this example's choice.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Static handles to the loaded level's key objects, reassigned by Finish on every build; in the
/// Intro level all four are null, so the host's tap, swipe and status code can test them to see
/// whether the Game level is up.
/// </summary>
public static class Scenes
{
	public static GameObject TapArea;
	public static PlayerController Controller;
	public static PlayerBody Player;
	public static DebrisSpawner Spawner;
	/// <summary>The objects the level's builder made, for the example's shown / hidden list.</summary>
	public static List<GameObject> Built = new List<GameObject>();

	/// <summary>
	/// Prefab templates shared by every build of the Game level; BuildPrefabs fills them once, and
	/// later builds reuse the same objects.
	/// </summary>
	static GameObject[] small, medium, large, meteors, mines, wrecks, backgrounds, nauts;
	static GameObject capsule, extinguisher, rox;
	/// <summary>
	/// Every GenericButton made by Button during the current build, so the loop at the end of
	/// BuildGame can hand each one the shared references.
	/// </summary>
	static readonly List<GenericButton> buttons = new List<GenericButton>();

	/// <summary>
	/// Maps each level name to its index and each index to its builder, so
	/// Application.LoadLevel("Game") resolves to index 1; calling this again overwrites the same
	/// entries.
	/// </summary>
	public static void Register()
	{
		Host.RegisterLevel(0, "Intro", BuildIntro);
		Host.RegisterLevel(1, "Game", BuildGame);
	}

	/// <summary>
	/// A sprite that carries only a name, which is enough for the host's shown and hidden lists to
	/// report it.
	/// </summary>
	static Sprite Art(string name)
	{
		return new Sprite { name = name };
	}

	/// <summary>
	/// Numbers the names from first upwards: Arts("gauge_", 4, 0) gives gauge_0 to gauge_3, and
	/// Arts("tutorial_", 3) gives tutorial_1 to tutorial_3.
	/// </summary>
	static Sprite[] Arts(string name, int count, int first = 1)
	{
		return Enumerable.Range(first, count).Select(i => Art(name + i)).ToArray();
	}

	/// <summary>
	/// Parents the object first, then places it, adds a SpriteRenderer only when a sprite name is
	/// given, and applies the active flag last; components added after this returns still go onto
	/// inactive objects.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, bool active = true, string sprite = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		go.transform.position = new Vector3(x, y, 0);
		if (sprite != null)
			go.AddComponent<SpriteRenderer>().sprite = Art(sprite);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Gravity scale 0 means Host.Physics adds no fall, so a body moves only by the velocity its
	/// scripts set; a pair of circles is only tested when at least one side has a Rigidbody2D.
	/// </summary>
	static Rigidbody2D Body(GameObject go)
	{
		Rigidbody2D body = go.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		return body;
	}

	/// <summary>
	/// A trigger circle yields OnTriggerEnter2D, OnTriggerStay2D and OnTriggerExit2D from
	/// Host.Physics; a solid one yields only OnCollisionEnter2D.
	/// </summary>
	static CircleCollider2D Circle(GameObject go, float radius, bool trigger = false)
	{
		CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
		circle.radius = radius;
		circle.isTrigger = trigger;
		return circle;
	}

	/// <summary>
	/// Names the sprite after the object and marks the object as a prefab through Host.MakePrefab.
	/// </summary>
	static GameObject Prefab(string name)
	{
		return Host.MakePrefab(Make(name, sprite: name));
	}

	/// <summary>
	/// A radius of 0 adds no collider, so such debris (the wrecks, the planet and the nebula) never
	/// takes part in Host.Physics overlap tests.
	/// </summary>
	static GameObject DebrisPrefab(string name, debrisType type, float radius, bool trigger = false)
	{
		GameObject go = Prefab(name);
		Body(go);
		if (radius > 0)
			Circle(go, radius, trigger);
		go.AddComponent<Debris>().type = type;
		return go;
	}

	/// <summary>
	/// Each power-up has a 0.4 trigger circle and the given number of child "shine" objects; only a
	/// power-up built with deadAstro also gets a dead_astro child, stored on the PowerUp.
	/// </summary>
	static GameObject PowerUpPrefab(string name, PowerUpType type, int shines, bool deadAstro)
	{
		GameObject go = Prefab(name);
		Body(go);
		Circle(go, 0.4f, true);
		for (int i = 0; i < shines; i++)
			Make("shine", go, sprite: "shine");
		PowerUp powerUp = go.AddComponent<PowerUp>();
		powerUp.type = type;
		powerUp.pickUpSound = new AudioClip { name = "pickup", length = 0.5f };
		if (deadAstro)
			powerUp.deadAstro = Make("dead_astro", go, sprite: "dead_astro");
		return go;
	}

	/// <summary>Templates outside the scene, made once for the process.</summary>
	static void BuildPrefabs()
	{
		// Capsule is the last field assigned below, so a non-null capsule means every template
		// already exists.
		if (capsule != null)
			return;
		small = new[] { DebrisPrefab("debris_small", debrisType.normal, 0.3f), DebrisPrefab("debris_bolt", debrisType.normal, 0.25f) };
		medium = new[] { DebrisPrefab("debris_medium", debrisType.normal, 0.5f) };
		large = new[] { DebrisPrefab("debris_large", debrisType.normal, 0.8f) };
		// Meteors use trigger circles, so they send trigger messages rather than collision
		// messages.
		meteors = new[] { DebrisPrefab("meteor", debrisType.meteor, 0.4f, true), DebrisPrefab("wreckingball", debrisType.meteor, 0.5f, true) };

		GameObject mine = Prefab("mine");
		Body(mine);
		// The mine has two circles, each tested on its own. Against the player's 0.4 circle, the 2
		// trigger circle fires trigger messages below a centre distance of 2.4. The 0.3 solid
		// circle sends OnCollisionEnter2D below 0.7.
		Circle(mine, 2f, true);
		Circle(mine, 0.3f);
		Debris mineDebris = mine.AddComponent<Debris>();
		mineDebris.type = debrisType.mine;
		mineDebris.mineBlinkSprite = Art("mine_blink");
		mineDebris.mineExplosion = Prefab("explosion");
		mines = new[] { mine };

		string[] wreckNames = { "spaceinvaders", "metroid", "metroid2", "alien", "cowboybebop", "deadspace_ishimura", "deadspace",
			"drwho", "gundam", "hitchhikers", "pacificrim", "portal", "starcraft", "starcraft2", "starfox", "starshiptroopers", "startrek", "starwars" };
		wrecks = wreckNames.Select(n => DebrisPrefab(n, debrisType.rare, 0)).ToArray();
		backgrounds = new[] { DebrisPrefab("planet", debrisType.rare, 0), DebrisPrefab("nebula", debrisType.rare, 0) };
		// The four credit nauts have a body but no collider, and each has a credit_text child
		// holding a TextMesh.
		nauts = Enumerable.Range(1, 4).Select(i => {
			GameObject naut = Prefab("credit_naut" + i);
			Body(naut);
			Make("credit_text", naut).AddComponent<TextMesh>();
			naut.AddComponent<Debris>().type = debrisType.credits;
			return naut;
		}).ToArray();

		capsule = PowerUpPrefab("capsule", PowerUpType.Capsule, 1, false);
		extinguisher = PowerUpPrefab("extinguisher", PowerUpType.FireExtinguisher, 2, true);
		rox = PowerUpPrefab("moonrox", PowerUpType.SpaceRox, 2, false);
	}

	/// <summary>
	/// Built is replaced with a new list on every build, and the host's Frame detects a level load
	/// by that reference changing, so each builder must end by calling this.
	/// </summary>
	static void Finish(GameObject tapArea, PlayerController controller, PlayerBody player, DebrisSpawner spawner)
	{
		TapArea = tapArea;
		Controller = controller;
		Player = player;
		Spawner = spawner;
		Built = Host.SceneObjects.ToList();
	}

	/// <summary>
	/// Ends with nulls, so the host reports nothing to tap and prints no HUD while the Intro runs.
	/// </summary>
	static void BuildIntro()
	{
		Make("Main Camera").AddComponent<Camera>();
		IntroScreen intro = Make("intro_screen", sprite: "intro").AddComponent<IntroScreen>();
		intro.sceneToLoadNext = "Game";
		intro.waitTime = 1;
		Make("loading_wheel", sprite: "loading_wheel").AddComponent<LoadingWheelScript>();
		Finish(null, null, null, null);
	}

	/// <summary>
	/// The default name is "button_" plus the lowercased type, so ButtonType.BuyCapsule gives
	/// button_buycapsule, with sprite button_buycapsule and on-sprite button_buycapsule_on. The
	/// empty activate and deactivate arrays let callers set only the lists they need.
	/// </summary>
	static GenericButton Button(ButtonType type, GameObject parent, string name = null, bool active = true)
	{
		name = name ?? "button_" + type.ToString().ToLower();
		GenericButton button = Make(name, parent, active: active, sprite: name).AddComponent<GenericButton>();
		button.type = type;
		button.hellModeOn = Art(name + "_on");
		button.objectsToActivate = new GameObject[0];
		button.objectsToDeactivate = new GameObject[0];
		buttons.Add(button);
		return button;
	}

	/// <summary>
	/// Makes a holder object with a child carrying the TextMesh; the gauge below is attached to the
	/// hud_extinguishers holder through this parent.
	/// </summary>
	static TextMesh Text(string parentName, string name, GameObject parent = null)
	{
		return Make(name, Make(parentName, parent)).AddComponent<TextMesh>();
	}

	static void BuildGame()
	{
		// Clearing the list here keeps the buttons of an earlier, destroyed Game scene out of the
		// wiring loop below.
		BuildPrefabs();
		buttons.Clear();
		Make("Main Camera").AddComponent<Camera>();

		// The achievement table is built first, before anything can be submitted.
		GameObject nativeCallbacks = Make("native_callbacks");
		nativeCallbacks.AddComponent<GameCenterController>();
		iOSCallbacks callbacks = nativeCallbacks.AddComponent<iOSCallbacks>();
		nativeCallbacks.AddComponent<FlurryController>();
		AdController ads = Make("ad_controller").AddComponent<AdController>();

		// The tap area holds the normal music and the PlayerController; the host's tap and swipe
		// commands send OnMouseDown and OnMouseUp to this object.
		GameObject tapArea = Make("tap_area");
		AudioSource music = tapArea.AddComponent<AudioSource>();
		music.clip = new AudioClip { name = "music_normal", length = 120 };
		AudioSource hellMusic = Make("music_hell", tapArea).AddComponent<AudioSource>();
		hellMusic.clip = new AudioClip { name = "music_hell", length = 90 };
		PlayerController controller = tapArea.AddComponent<PlayerController>();

		// At x = -4 the player sits in the left half of the 15-unit-wide view, which is centred on
		// the camera at the origin.
		GameObject playerObject = Make("Player", x: -4, sprite: "astronaut");
		Body(playerObject);
		Circle(playerObject, 0.4f);
		playerObject.AddComponent<AudioSource>().clip = new AudioClip { name = "jetpack", length = 2 };
		PlayerBody player = playerObject.AddComponent<PlayerBody>();
		// The effects start inactive; their x of -4 matches the player's.
		player.jumpEffect = Make("jump_effect", playerObject, -4, -0.5f, false, "jump_effect");
		player.boostUpEffect = Make("boost_up_effect", playerObject, -4, -0.5f, false, "boost_up_effect");
		player.boostDownEffect = Make("boost_down_effect", playerObject, -4, 0.5f, false, "boost_down_effect");
		player.boostUpSprite = Art("astronaut_boost_up");
		player.boostDownSprite = Art("astronaut_boost_down");
		player.controller = controller;
		player.adController = ads;

		// The view spans x = -7.5 to 7.5, so the spawner and its spawn points at x = 9, with y at
		// -3, 0 and 3, lie past the right edge; the spawner at x = 16 below lies further out.
		GameObject spawnerObject = Make("debris_spawner", x: 9);
		// This one AudioSource is shared by the debris spawner, the power-up spawner and every
		// button.
		AudioSource tick = spawnerObject.AddComponent<AudioSource>();
		DebrisSpawner spawner = spawnerObject.AddComponent<DebrisSpawner>();
		spawner.smallDebris = small;
		spawner.mediumDebris = medium;
		spawner.largeDebris = large;
		spawner.meteors = meteors;
		spawner.mines = mines;
		spawner.spawnPoints = new[] { Make("spawn_point", null, 9, -3), Make("spawn_point", null, 9, 0), Make("spawn_point", null, 9, 3) };
		// Each of the four per-phase arrays here has five entries, one per milestone.
		spawner.phaseMileStones = new[] { 1000, 2000, 3000, 4500, 6000 };
		spawner.numberOfSpawnPointsPerPhase = new[] { 1, 1, 2, 2, 3 };
		spawner.minSpawnIntervalsForEachPhase = new[] { 1.2f, 1.0f, 0.9f, 0.8f, 0.6f };
		spawner.maxSpawnIntervalsForEachPhase = new[] { 2.0f, 1.8f, 1.5f, 1.3f, 1.0f };
		spawner.meteorChanceToSpawn = 30;
		spawner.mineChanceToSpawn = 20;
		spawner.soundSource = tick;
		PowerUpSpawner powerUps = spawnerObject.AddComponent<PowerUpSpawner>();
		powerUps.capsule = capsule;
		powerUps.fireExtinguisher = extinguisher;
		powerUps.spaceRox = rox;
		powerUps.soundSource = tick;
		powerUps.debrisSpawner = spawner;
		powerUps.capsuleChanceToSpawn = 10;
		powerUps.fireExtinguisherChanceToSpawn = 20;
		powerUps.roxChanceToSpawn = 30;

		PCRSpawner pcr = Make("pcr_spawner", x: 16).AddComponent<PCRSpawner>();
		pcr.PCReferences = backgrounds;
		pcr.PCReferencesDebris = wrecks;
		pcr.creditNauts = nauts;
		pcr.creditStrings = new[] { "GAME DESIGN", "PROGRAMMING", "ART", "MUSIC AND SOUND" };
		pcr.debrisSpawner = spawner;

		GameObject tutorial = Make("Tutorial");
		// The tutorial's trigger starts disabled, so Host.Physics skips it, and the host's press
		// goes to the tap area until the collider is enabled.
		Circle(tutorial, 0.5f, true).enabled = false;
		tutorial.AddComponent<AudioSource>();
		TutorialMaster tutorialMaster = tutorial.AddComponent<TutorialMaster>();
		tutorialMaster.tutorials = Arts("tutorial_", 3);
		tutorialMaster.tutorialsHellMode = Arts("tutorial_hell_", 2);
		// The board starts inactive, already showing tutorial_1.
		tutorialMaster.tutorialBoard = Make("tutorial_board", tutorial, active: false, sprite: "tutorial_1").GetComponent<SpriteRenderer>();
		tutorialMaster.debrisSpawner = spawner;

		spawner.distance = Text("hud_distance", "distance");
		spawner.bestScore = Text("hud_best", "best_score");
		controller.moonroxText = Text("hud_rox", "rox_count");
		controller.fireExtinguisherText = Text("hud_extinguishers", "extinguisher_count");
		// The gauge starts on gauge_3, the last of the four gauge sprites gauge_0 to gauge_3.
		controller.GUIFireExtinguisher = Make("extinguisher_gauge", controller.fireExtinguisherText.transform.parent.gameObject, sprite: "gauge_3").GetComponent<SpriteRenderer>();
		controller.fireExtinguisherStates = Arts("gauge_", 4, 0);

		GameObject startMenu = Make("start_menu");
		GameObject title = Make("title", startMenu, sprite: "title");
		RandomizingMessage message = Make("random_message", startMenu, sprite: "message_1").AddComponent<RandomizingMessage>();
		message.messages = Arts("message_", 3);
		// Puts the first message on the renderer, so the shown sprite matches messages[0].
		message.GetComponent<SpriteRenderer>().sprite = message.messages[0];
		GenericButton hell = Button(ButtonType.Hell, startMenu);
		Button(ButtonType.Tutorial, startMenu);
		GenericButton credits = Button(ButtonType.Credits, startMenu);
		GenericButton leaderboard = Button(ButtonType.Leaderboard, startMenu);
		GenericButton achievements = Button(ButtonType.Achievements, startMenu);
		GameObject hellMessage = Make("hell_unlock_message", startMenu, active: false, sprite: "hell_unlock_message");
		GameObject notEnough = Make("not_enough_rox", startMenu, active: false, sprite: "not_enough_rox");
		// A Back button under the not-enough-rox notice that hides the notice.
		Button(ButtonType.Back, notEnough).objectsToDeactivate = new[] { notEnough };
		GameObject advanced = Make("buttons_advanced", startMenu);
		GenericButton buyCapsule = Button(ButtonType.BuyCapsule, advanced);
		buyCapsule.objectsToDeactivate = new[] { credits.gameObject, notEnough };
		buyCapsule.objectsToActivate = new[] { credits.gameObject };
		Button(ButtonType.BuyExtinguisher, advanced).objectsToDeactivate = new[] { notEnough };
		// A Back-type button named button_settings, whose lists open the settings menu and hide
		// the start menu.
		GenericButton settingsButton = Button(ButtonType.Back, advanced, "button_settings");

		GameObject loading = Make("loading_screen", active: false, sprite: "loading_screen");
		GameObject settings = Make("settings_menu", active: false);
		settingsButton.objectsToActivate = new[] { settings };
		settingsButton.objectsToDeactivate = new[] { startMenu };
		Button(ButtonType.Music, settings);
		Button(ButtonType.Sound, settings);
		Button(ButtonType.Rate, settings);
		GenericButton restore = Button(ButtonType.Restore, settings);
		GenericButton noAds = Button(ButtonType.NoAds, settings);
		// The chained assignment gives restore and noAds the same array instance.
		restore.objectsToActivate = noAds.objectsToActivate = new[] { loading };
		// Each product button takes the product id as its name, for example moonrox20, with sprite
		// moonrox20 and on-sprite moonrox20_on.
		foreach (string product in new[] { "moonrox20", "moonrox100", "moonrox999" })
			Button(ButtonType.BuySpaceRox, settings, product).objectsToActivate = new[] { loading };
		GenericButton back = Button(ButtonType.Back, settings);
		back.objectsToActivate = new[] { startMenu };
		back.objectsToDeactivate = new[] { settings };

		GenericButton pause = Button(ButtonType.Pause, null, active: false);
		// The tap-anywhere screen holds an active pause menu and an inactive leave menu. Pause
		// reactivates the pause menu and hides the leave menu, so each pause opens at the pause
		// menu.
		GameObject tapAnywhere = Make("stock_tap_anywhere", active: false, sprite: "stock_tap_anywhere");
		GameObject pauseMenu = Make("pause_menu", tapAnywhere);
		GameObject leaveMenu = Make("leave_menu", tapAnywhere, active: false);
		pause.objectsToActivate = new[] { tapAnywhere, pauseMenu };
		pause.objectsToDeactivate = new[] { leaveMenu };
		GenericButton leave = Button(ButtonType.LeaveGame, pauseMenu);
		leave.objectsToActivate = new[] { leaveMenu };
		leave.objectsToDeactivate = new[] { pauseMenu };
		// Both Home buttons hide the pause button. The game-over one gets its own name, so the
		// host's click command can find each by name.
		Button(ButtonType.Home, leaveMenu).objectsToDeactivate = new[] { pause.gameObject };

		GameObject gameOver = Make("game_over", active: false, sprite: "game_over");
		spawner.gameOverScore = Make("gameover_score", gameOver).AddComponent<TextMesh>();
		Button(ButtonType.Home, gameOver, "button_home_gameover").objectsToDeactivate = new[] { pause.gameObject };
		GenericButton share = Button(ButtonType.Share, gameOver);

		GameObject messageScreen = Make("message_screen", active: false, sprite: "message_screen");
		messageScreen.AddComponent<MessageScreen>().shareButton = share.gameObject;
		callbacks.loadingScreen = loading;
		callbacks.messageScreen = messageScreen;
		callbacks.messageDisplay = Make("message_display", messageScreen, sprite: "message_display").GetComponent<SpriteRenderer>();
		callbacks.messageStrings = Arts("message_string_", 5);
		// Leaderboard and achievements are handed to the callbacks object to show or hide.
		callbacks.objectsToShowHide = new[] { leaderboard.gameObject, achievements.gameObject };
		callbacks.controller = controller;
		callbacks.adController = ads;

		// The cheat panel starts inactive and is reached only through the AccessSwitch cheat
		// button, which has its own AudioSource.
		GameObject cheatPanel = Make("cheat_panel", active: false, sprite: "cheat_panel");
		GameObject cheatObject = Make("button_cheat", sprite: "button_cheat");
		CheatButton cheat = cheatObject.AddComponent<CheatButton>();
		cheat.cheatType = CheatButtonType.AccessSwitch;
		cheat.controller = controller;
		cheat.soundSource = cheatObject.AddComponent<AudioSource>();
		cheat.objectsToAccess = new[] { cheatPanel };

		GameObject faceObject = Make("secret_face", sprite: "secret_face");
		// The renderer is disabled while the object stays active, so the host's visible list
		// leaves the face out.
		faceObject.GetComponent<SpriteRenderer>().enabled = false;
		SecretFace face = faceObject.AddComponent<SecretFace>();
		// Both arrays have 50 entries, all left null.
		face.secretfaces = new Sprite[50];
		face.secretwords = new string[50];

		ads.buttonNoAds = noAds.gameObject;
		ads.buttonRestore = restore.gameObject;
		ads.buttonPause = pause.gameObject;
		ads.title = title;

		controller.boostForce = 6.5f;
		controller.player = playerObject;
		controller.audioSourceNormal = music;
		controller.audioSourceHellMode = hellMusic;
		controller.currentAudio = music;
		controller.startMenu = startMenu;
		controller.pauseButton = pause.gameObject;
		controller.tutorialMaster = tutorialMaster;
		controller.debriSpawner = spawner;
		controller.adController = ads;
		player.gameOver = gameOver;

		// Runs after every button of this build exists, and gives each one the same spawner,
		// controller, audio and callback references.
		foreach (GenericButton button in buttons)
		{
			button.debrisSpawner = spawner;
			button.controller = controller;
			button.tutorialMaster = tutorialMaster;
			button.capsule = capsule;
			button.randomMessenger = message;
			button.adController = ads;
			button.soundSource = tick;
			button.hellModeMessage = hellMessage;
			button.nativeCodeCallbacks = nativeCallbacks;
		}
		// Published last, once every reference above is wired.
		Finish(tapArea, controller, player, spawner);
	}
}
