// Stand-in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>Takes effect at the end of the frame, or after the delay in scaled time.</summary>
		public static void Destroy(Object obj, float delay = 0f)
		{
			if (obj) Host.destroyQueue.Add((obj, Time.time + delay));
		}

		/// <summary>Clones a GameObject and its children into the scene.</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject can be cloned here, and any other Object throws on the cast; Unity
			// also clones components.
			GameObject copy = GameObject.Clone((GameObject)original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		public bool activeSelf { get; private set; } = true;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		/// <summary>
		/// Only sets the flag here; Unity also calls OnEnable or OnDisable on the object's scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelf = value; }

		/// <summary>Active itself and all its parents.</summary>
		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool inScene
		{
			get { return !destroyed && !isPrefab && (transform.parent == null || transform.parent.gameObject.inScene); }
		}

		public T AddComponent<T>() where T : Component, new()
		{
			return (T)AddComponent(typeof(T));
		}

		internal Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (c && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		/// <summary>Self first, then active children depth first.</summary>
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			// The object itself is searched even when inactive, while Unity skips an inactive
			// object; children are searched only while active, as in Unity.
			Collect(found, true);
			return found.ToArray();
		}
		void Collect<T>(List<T> found, bool self) where T : class
		{
			if (!self && !activeSelf) return;
			foreach (Component c in components)
				if (c && c is T t) found.Add(t);
			foreach (Transform child in transform)
				child.gameObject.Collect(found, false);
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		/// <summary>Calls the method, of any visibility, on every MonoBehaviour of the object.</summary>
		public void SendMessage(string method, object value = null)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour b && b) Host.Call(b, method, value);
		}

		/// <summary>Finds an active scene object by name.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject go in Host.objects)
				if (go.name == name && go.inScene && go.activeInHierarchy) return go;
			return null;
		}

		internal static GameObject Clone(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name);
			copy.activeSelf = original.activeSelf;
			if (parent != null) copy.transform.SetParentRaw(parent);
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.rotation = original.transform.rotation;
			foreach (Component c in original.components)
			{
				if (c is Transform || !c) continue;
				Component n = copy.AddComponent(c.GetType());
				// Copies only public fields here, with arrays and generic lists put in new
				// containers that hold the same items; Unity also copies serialized private fields
				// and points references to parts of the original at their clones.
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					object v = f.GetValue(c);
					if (v is Array a) v = a.Clone();
					else if (v is IList && v.GetType().IsGenericType) v = Activator.CreateInstance(v.GetType(), v);
					f.SetValue(n, v);
				}
			}
			foreach (Transform child in original.transform)
				Clone(child.gameObject, copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		public Collider2D collider2D { get { return gameObject.collider2D; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : class { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		/// <summary>Runs the routine to its first yield at once, then resumes it each frame.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			if (c.Step()) Host.coroutines.Add(c);
			return c;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;

		/// <summary>Runs to the next yield; false once the routine has ended.</summary>
		internal bool Step()
		{
			if (!routine.MoveNext()) return false;
			resumeAt = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
			return true;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A child's position is its parent's plus its local one; rotation does not move children.</summary>
	public sealed class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		/// <summary>Setting the parent keeps the world position.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				SetParentRaw(value);
				position = world;
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		public void Rotate(float x, float y, float z) { rotation.eulerAngles += new Vector3(x, y, z); }
		public void Rotate(Vector3 euler) { rotation.eulerAngles += euler; }
		/// <summary>
		/// Adds to the world position whatever the rotation; Unity's Translate moves along the
		/// object's own axes by default.
		/// </summary>
		public void Translate(Vector3 v) { position += v; }
		public void Translate(float x, float y, float z) { position += new Vector3(x, y, z); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
