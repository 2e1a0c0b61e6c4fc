// Stand-in for the Unity engine: the built-in components the scripts use. Nothing is drawn or heard;
// each keeps the state the scripts set and read.
namespace UnityEngine
{
	public class Sprite : Object { }

	public class AudioClip : Object
	{
		public float length;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float time;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; time = 0; }
		/// <summary>
		/// Silent here; Unity plays the clip once alongside the source's own clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	/// <summary>Orthographic, size 5, centred on its object: 15 × 10 world units fill the screen.</summary>
	public class Camera : Behaviour
	{
		public float aspect = 1.5f;
		const float PixelsPerUnit = 64f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.SceneObjects)
					if (go.activeInHierarchy && go.GetComponent<Camera>() is Camera c) return c;
				return null;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (s.x - Screen.width / 2f) / PixelsPerUnit, c.y + (s.y - Screen.height / 2f) / PixelsPerUnit, s.z);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;
		public float drag;
		public float angularDrag;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	public class Collision2D
	{
		public GameObject gameObject;
	}

	public class GUIStyle { }

	public static class GUI
	{
		/// <summary>Draws nothing.</summary>
		public static void Label(Rect position, string text) { }
	}
}
