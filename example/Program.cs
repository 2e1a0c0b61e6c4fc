// The host's part: starts the engine stand-in on the Intro scene, turns typed commands into input and
// prints what the screen would show, and every call that left the game as it happens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	const string Usage = "commands: wait S | tap [S] | swipe up|down | click NAME | key NAME | type TEXT | background | prefs";
	static int logged;
	static bool loaded;
	static HashSet<string> visible = new HashSet<string>();

	public static void Main(string[] args)
	{
		int at = Array.IndexOf(args, "--platform");
		string platform = at >= 0 && at + 1 < args.Length ? args[at + 1] : "Android";
		switch (platform)
		{
			case "Android": Launch(RuntimePlatform.Android); break;
			case "Editor": Launch(RuntimePlatform.WindowsEditor); break;
			case "WebPlayer": Launch(RuntimePlatform.WindowsWebPlayer); break;
			default: Console.WriteLine("--platform Android|Editor|WebPlayer"); return;
		}
		Console.WriteLine(Status());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			try
			{
				Console.WriteLine(Do(line));
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException)
			{
				Console.WriteLine(Usage);
			}
		}
	}

	/// <summary>What the engine does at start: the first level, at normal speed.</summary>
	public static void Launch(RuntimePlatform platform)
	{
		Scenes.Register();
		Application.platform = platform;
		Time.timeScale = 1;
		Application.LoadLevel(0);
		Frame();
		visible = Visible();
	}

	/// <summary>One frame; notes whether it ended by loading a level.</summary>
	public static void Frame()
	{
		List<GameObject> scene = Scenes.Built;
		Host.Frame();
		loaded = Scenes.Built != scene;
		Flush();
	}

	static void Flush()
	{
		logged = Math.Min(logged, Host.Log.Count);
		while (logged < Host.Log.Count)
			Console.WriteLine("  left the game: " + Host.Log[logged++]);
	}

	public static void Run(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds * 60); i++)
			Frame();
	}

	/// <summary>Runs one command and returns what it prints: the status line, or why nothing ran.</summary>
	public static string Do(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "wait":
				Run(float.Parse(arg, CultureInfo.InvariantCulture));
				break;
			case "tap":
				if (!Scenes.TapArea)
					return "nothing to tap yet\n" + Status();
				Press(arg.Length == 0 ? 0.1f : float.Parse(arg, CultureInfo.InvariantCulture), 0);
				break;
			case "swipe":
				if (!Scenes.TapArea)
					return "nothing to swipe yet\n" + Status();
				Press(0.1f, arg == "up" ? 60 : arg == "down" ? -60 : throw new FormatException());
				break;
			case "click":
				GameObject target = GameObject.Find(arg);
				if (!target)
					return "no active object " + arg + "\n" + Status();
				target.SendMessage("OnMouseDown");
				target.SendMessage("OnMouseUp");
				Flush();
				Frame();
				break;
			case "key":
				KeyCode key = Enum.Parse<KeyCode>(arg.Length == 1 && char.IsDigit(arg[0]) ? "Alpha" + arg : arg);
				Input.keysDown.Add(key);
				Frame();
				Input.keysUp.Add(key);
				Frame();
				break;
			case "type":
				Input.inputString = arg;
				Frame();
				break;
			case "background":
				Host.SendToAll("OnApplicationPause", true);
				Host.SendToAll("OnApplicationFocus", false);
				Flush();
				Frame();
				break;
			case "prefs":
				return string.Join(" ", PlayerPrefs.All.Select(p => p.Key + "=" + p.Value)) + "\n" + Status();
			default:
				return Usage;
		}
		if (loaded)
			Frame(); // the engine starts a loaded scene before it draws it
		return Status();
	}

	/// <summary>Presses the tutorial board while it takes touches, else the tap area; holds it (moving the
	/// pointer by dy pixels in that time), releases.</summary>
	static void Press(float seconds, float dy)
	{
		GameObject board = GameObject.Find("Tutorial");
		GameObject target = board && board.collider2D.enabled ? board : Scenes.TapArea;
		Vector3 start = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Input.mousePosition = start;
		target.SendMessage("OnMouseDown");
		Flush();
		int frames = (int)Math.Round(seconds * 60);
		for (int i = 1; i <= frames; i++)
		{
			Input.mousePosition = start + new Vector3(0, dy * i / frames, 0);
			Frame();
		}
		target.SendMessage("OnMouseUp");
		Flush();
		Frame();
	}

	static HashSet<string> Visible()
	{
		return Scenes.Built.Where(go => go && go.activeInHierarchy
			&& (!(go.GetComponent<SpriteRenderer>() is SpriteRenderer r) || r.enabled)).Select(go => go.name).ToHashSet();
	}

	/// <summary>Time, level, the HUD, the player, and what was shown or hidden since the last line.</summary>
	public static string Status()
	{
		string status = "t=" + Time.realtimeSinceStartup.ToString("0.00", CultureInfo.InvariantCulture)
			+ "s level=" + (Application.loadedLevel == 0 ? "Intro" : "Game");
		if (Scenes.Controller)
		{
			PlayerController c = Scenes.Controller;
			DebrisSpawner s = Scenes.Spawner;
			status += " distance=" + s.distance.text + " best=" + s.bestScore.text + " gameover=" + s.gameOverScore.text
				+ " rox=" + c.spaceRox + " extinguishers=" + c.fireExtinguishers + " charge=" + c.extinguisherCharge
				+ " timescale=" + Time.timeScale.ToString(CultureInfo.InvariantCulture)
				+ " height=" + Scenes.Player.transform.position.y.ToString("0.00", CultureInfo.InvariantCulture)
				+ (Scenes.Player.isDead ? " DEAD" : " alive");
		}
		HashSet<string> now = Visible();
		string[] shown = now.Except(visible).ToArray(), hidden = visible.Except(now).ToArray();
		visible = now;
		if (shown.Length > 0)
			status += " | shown: " + string.Join(", ", shown);
		if (hidden.Length > 0)
			status += " | hidden: " + string.Join(", ", hidden);
		return status;
	}
}
