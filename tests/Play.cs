using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>Starts the program as a player would, from a given save, and reads what it shows.</summary>
static class Play
{
	/// <summary>Ends the last test's scene, then clears the save and the log of calls that left the game.</summary>
	public static void Fresh()
	{
		Scenes.Register();
		Application.LoadLevel(0);
		Host.Frame();
		PlayerPrefs.DeleteAll();
		Host.Log.Clear();
		Random.seed = 7;
	}

	/// <summary>Launches on the platform with only these PlayerPrefs saved and runs until the Game scene has started.</summary>
	public static void Launch(RuntimePlatform platform, params (string key, int value)[] prefs)
	{
		Fresh();
		foreach (var (key, value) in prefs)
			PlayerPrefs.SetInt(key, value);
		Program.Launch(platform);
		Program.Run(1.1f);
	}

	/// <summary>A returning player's save, past the tutorial: game 2, 30 rox, 3 extinguishers of 3 charges, music and sound on.</summary>
	public static (string, int)[] Save(params (string, int)[] more)
	{
		var save = new List<(string, int)> { ("HasBeenInstalledBefore", 2), ("HaveSeenNormalTutorial", 1),
			("SpaceRox", 30), ("FireExtinguishers", 3), ("FireExtinguisherCharges", 3), ("Music", 1), ("Sound", 1) };
		save.RemoveAll(p => more.Any(m => m.Item1 == p.Item1));
		save.AddRange(more);
		return save.ToArray();
	}

	/// <summary>Launches from the save and taps to start the game.</summary>
	public static void Start(RuntimePlatform platform, params (string, int)[] save)
	{
		Launch(platform, Save(save));
		Program.Do("tap");
	}

	public static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	public static int Pref(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	public static GameObject Native { get { return GameObject.Find("native_callbacks"); } }

	public static IEnumerable<Debris> Debris(debrisType type)
	{
		return Host.SceneObjects.Select(o => o.GetComponent<Debris>()).Where(d => d != null && d.type == type);
	}

	/// <summary>Places a copy of the prefab on the player and runs a few frames.</summary>
	public static GameObject Drop(GameObject prefab)
	{
		GameObject copy = (GameObject)Object.Instantiate(prefab, Scenes.Player.transform.position, Quaternion.identity);
		Program.Run(0.05f);
		return copy;
	}

	/// <summary>Debris hits the player; the game-over panel shows a second later.</summary>
	public static void Die()
	{
		Drop(Scenes.Spawner.smallDebris[0]);
		Program.Run(1.1f);
	}

	/// <summary>Keeps the player floating where it is and out of harm's way.</summary>
	public static void Shield()
	{
		Scenes.Player.collider2D.enabled = false;
		Scenes.Player.rigidbody2D.gravityScale = 0;
		Scenes.Player.rigidbody2D.velocity = Vector2.zero;
	}
}
