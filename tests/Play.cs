using UnityEngine;

/// <summary>Starts the program as a player would, from a given save.</summary>
static class Play
{
	/// <summary>Launches on the platform with only these PlayerPrefs saved and runs until the Game scene has started.</summary>
	public static void Launch(RuntimePlatform platform, params (string key, int value)[] prefs)
	{
		PlayerPrefs.DeleteAll();
		foreach (var (key, value) in prefs)
			PlayerPrefs.SetInt(key, value);
		Host.Log.Clear();
		Program.Launch(platform);
		Program.Run(1.1f);
	}

	/// <summary>A returning player's save, past the tutorial: game 2, 30 rox, 3 extinguishers of 3 charges, music and sound on.</summary>
	public static (string, int)[] Save(params (string, int)[] more)
	{
		var save = new System.Collections.Generic.List<(string, int)> { ("HasBeenInstalledBefore", 2), ("HaveSeenNormalTutorial", 1),
			("SpaceRox", 30), ("FireExtinguishers", 3), ("FireExtinguisherCharges", 3), ("Music", 1), ("Sound", 1) };
		save.AddRange(more);
		return save.ToArray();
	}

	public static bool Shown(string name)
	{
		return GameObject.Find(name) != null;
	}
}
