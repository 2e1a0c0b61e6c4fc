// Stand-in for the Unity engine: application, time, input, saved preferences and resources.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RuntimePlatform { WindowsEditor, WindowsWebPlayer, IPhonePlayer, Android }

	public static class Application
	{
		/// <summary>Set by the host.</summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate;
		public static int loadedLevel { get; internal set; } = -1;
		public static bool isEditor { get { return platform == RuntimePlatform.WindowsEditor; } }
		public static bool isWebPlayer { get { return platform == RuntimePlatform.WindowsWebPlayer; } }
		public static bool isLoadingLevel { get { return Host.pendingLevel >= 0; } }

		/// <summary>At the end of the frame the scene is destroyed and the level's builder runs again.</summary>
		public static void LoadLevel(int index) { Host.pendingLevel = index; }
		public static void LoadLevel(string name) { Host.pendingLevel = Host.LevelIndex(name); }

		/// <summary>A call to the web page's script: recorded in the host's log.</summary>
		public static void ExternalCall(string functionName, params object[] args)
		{
			Host.Record(functionName, args);
		}
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
	}

	public enum KeyCode { A = 97, T = 116, X = 120, Y = 121, Space = 32, Alpha9 = 57 }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	/// <summary>The host sets the input for the coming frame; keys and typed text last one frame.</summary>
	public static class Input
	{
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static string inputString = "";
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
	}

	/// <summary>Kept in memory for the process.</summary>
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, int> ints = new SortedDictionary<string, int>();
		public static int GetInt(string key) { return ints.TryGetValue(key, out int v) ? v : 0; }
		public static void SetInt(string key, int value) { ints[key] = value; }
		public static void DeleteAll() { ints.Clear(); }
		/// <summary>For the host: every stored key and value.</summary>
		public static IReadOnlyDictionary<string, int> All { get { return ints; } }
	}

	public static class Resources
	{
		/// <summary>Art is not shipped: a blank placeholder named after the path's last part.</summary>
		public static T Load<T>(string path) where T : Object, new()
		{
			return new T { name = path.Split('/').Last() };
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int seed { set { random = new System.Random(value); } }

		/// <summary>[min, max); equal bounds give min; min above max gives a value in (max, min].</summary>
		public static int Range(int min, int max)
		{
			if (min == max) return min;
			if (min < max) return random.Next(min, max);
			return random.Next(max + 1, min + 1);
		}

		public static float Range(float min, float max)
		{
			return min + (float)random.NextDouble() * (max - min);
		}
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) { return (int)System.Math.Floor(f); }
		public static float Abs(float f) { return System.Math.Abs(f); }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
	}

	public static class Screen
	{
		public static int width = 960;
		public static int height = 640;
	}
}
