// Stand-in for the Unity engine's player loop: the part the host program drives (levels, frames,
// physics, messages) and the one log of calls that leave the game.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<string, int> levelIndexes = new Dictionary<string, int>();
		static readonly Dictionary<int, Action> levelBuilders = new Dictionary<int, Action>();
		static readonly HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		internal static int pendingLevel = -1;

		/// <summary>Every call that left the game: the web page's and the Android plugin's.</summary>
		public static readonly List<string> Log = new List<string>();

		internal static void Record(string name, object[] args)
		{
			Log.Add(name + "(" + string.Join(", ", args) + ")");
		}

		/// <summary>The objects of the loaded scene (not prefabs, not destroyed).</summary>
		public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(o => o.inScene).ToList(); } }

		public static void RegisterLevel(int index, string name, Action build)
		{
			levelIndexes[name] = index;
			levelBuilders[index] = build;
		}

		internal static int LevelIndex(string name) { return levelIndexes[name]; }

		/// <summary>Takes the object and its children out of the scene: a template for Instantiate.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.isPrefab = true;
			return go;
		}

		/// <summary>Sends a message to every active scene object (OnApplicationPause and the like).</summary>
		public static void SendToAll(string method, object value)
		{
			foreach (GameObject go in SceneObjects)
				if (go.activeInHierarchy) go.SendMessage(method, value);
		}

		/// <summary>One frame at 60 frames a second.</summary>
		public static void Frame()
		{
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			Time.realtimeSinceStartup += 1f / 60f;

			foreach (MonoBehaviour b in Live())
				if (!b.started && Runs(b)) { b.started = true; Call(b, "Start", null); }
			Physics();
			foreach (MonoBehaviour b in Live())
				if (b.started && Runs(b)) Call(b, "Update", null);
			foreach (Coroutine c in coroutines.ToList())
				if (!c.owner) coroutines.Remove(c);
				else if (Time.time >= c.resumeAt && !c.Step()) coroutines.Remove(c);
			foreach (MonoBehaviour b in Live())
				if (b.started && Runs(b)) Call(b, "OnGUI", null);

			foreach (var d in destroyQueue.Where(d => d.at <= Time.time).ToList())
			{
				destroyQueue.Remove(d);
				Kill(d.obj);
			}
			Input.keysDown.Clear();
			Input.keysUp.Clear();
			Input.inputString = "";
			if (pendingLevel >= 0) LoadPending();
		}

		static void LoadPending()
		{
			int level = pendingLevel;
			foreach (GameObject go in SceneObjects) Kill(go);
			destroyQueue.Clear();
			coroutines.Clear();
			contacts.Clear();
			Application.loadedLevel = level;
			levelBuilders[level]();
			pendingLevel = -1;
		}

		/// <summary>
		/// Destruction here calls no OnDisable or OnDestroy on the scripts, which Unity does.
		/// </summary>
		static void Kill(Object obj)
		{
			if (!obj) return;
			obj.destroyed = true;
			if (obj is GameObject go)
			{
				foreach (Component c in go.components) c.destroyed = true;
				foreach (Transform child in go.transform) Kill(child.gameObject);
				objects.Remove(go);
			}
			else if (obj is Component c)
				c.gameObject.components.Remove(c);
		}

		static List<MonoBehaviour> Live()
		{
			return objects.Where(o => o.inScene && o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static bool Runs(MonoBehaviour b)
		{
			return b && b.enabled && b.gameObject.activeInHierarchy;
		}

		/// <summary>Calls a message the script defines, of any visibility; none is fine.</summary>
		internal static void Call(MonoBehaviour b, string method, object arg)
		{
			Type type = b.GetType();
			if (!methods.TryGetValue((type, method), out MethodInfo m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
				methods[(type, method)] = m;
			}
			if (m == null) return;
			try
			{
				m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				// Rethrows, so a script's exception stops the host's whole frame, whereas Unity
				// logs it and carries on with the other scripts.
				throw e.InnerException;
			}
		}

		/// <summary>Moves bodies, then sends trigger and collision messages for overlapping circles.</summary>
		static void Physics()
		{
			float dt = Time.deltaTime;
			foreach (GameObject go in objects.Where(o => o.inScene && o.activeInHierarchy).ToList())
			{
				Rigidbody2D body = go.GetComponent<Rigidbody2D>();
				if (body == null) continue;
				// Moves once per rendered frame with the scaled delta, and ignores drag and
				// angularDrag, where Unity steps at a fixed timestep and applies drag.
				body.velocity += new Vector2(0, -9.81f) * body.gravityScale * dt;
				go.transform.position += (Vector3)(body.velocity * dt);
				go.transform.rotation.eulerAngles += new Vector3(0, 0, body.angularVelocity * dt);
			}

			List<CircleCollider2D> circles = objects.Where(o => o.inScene && o.activeInHierarchy)
				.SelectMany(o => o.components.OfType<CircleCollider2D>()).Where(c => c.enabled).ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < circles.Count; i++)
				for (int j = i + 1; j < circles.Count; j++)
				{
					CircleCollider2D a = circles[i], b = circles[j];
					if (a.gameObject == b.gameObject) continue;
					if (!a.gameObject.rigidbody2D && !b.gameObject.rigidbody2D) continue;
					if ((a.transform.position - b.transform.position).magnitude < a.radius + b.radius)
						now.Add((a, b));
				}

			foreach (var (a, b) in now)
			{
				if (!a || !b || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) continue;
				bool isNew = !contacts.Contains((a, b));
				if (a.isTrigger || b.isTrigger)
				{
					string message = isNew ? "OnTriggerEnter2D" : "OnTriggerStay2D";
					a.gameObject.SendMessage(message, b);
					b.gameObject.SendMessage(message, a);
				}
				else if (isNew)
				{
					a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
					b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
				}
			}
			foreach (var (a, b) in contacts)
			{
				if (now.Contains((a, b)) || !a || !b || !(a.isTrigger || b.isTrigger)) continue;
				if (a.gameObject.activeInHierarchy) a.gameObject.SendMessage("OnTriggerExit2D", b);
				if (b.gameObject.activeInHierarchy) b.gameObject.SendMessage("OnTriggerExit2D", a);
			}
			contacts.Clear();
			contacts.UnionWith(now);
		}
	}
}
