// Plain stand-in of the Unity engine's components and assets (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement):
// they hold their values; nothing is drawn or heard, and Rigidbody2D only moves by its velocity.
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public float aspect = 16f / 9f;

		public static Camera main {
			get { return GameObject.FindGameObjectsWithTag ("MainCamera").Select (g => g.GetComponent<Camera> ()).FirstOrDefault (); }
		}
	}

	public static class AudioListener {
		public static float volume = 1f;
	}

	public class AudioClip : Object {
		public float length;

		public AudioClip (string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool mute, isPlaying;

		public void Play () {
			isPlaying = clip != null;
		}

		public void Stop () {
			isPlaying = false;
		}

		public void PlayOneShot (AudioClip clip) {
		}

		public static void PlayClipAtPoint (AudioClip clip, Vector3 position) {
		}
	}

	public class Sprite : Object {
		public Bounds bounds = new Bounds { size = new Vector3 (1f, 1f, 0f) };

		public Sprite (string name) {
			this.name = name;
		}
	}

	public class SpriteRenderer : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;
	}

	public enum RigidbodyType2D {
		Dynamic,
		Kinematic,
		Static
	}

	public enum ForceMode2D {
		Force,
		Impulse
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public RigidbodyType2D bodyType;
		public float drag, mass = 1f;

		/// <summary>
		/// The mode is ignored: every call changes velocity at once by force divided by mass, as
		/// ForceMode2D.Impulse does in Unity. Unity's Force mode instead spreads the change over
		/// the physics step.
		/// </summary>
		public void AddForce (Vector2 force, ForceMode2D mode) {
			velocity = new Vector2 (velocity.x + force.x / mass, velocity.y + force.y / mass);
		}
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 offset;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2 (1f, 1f);
	}

	public class Animator : Behaviour {
		public float speed = 1f;
		// Stand-in only: the state that Play was last asked for.
		public string state;

		public void Play (string stateName) {
			state = stateName;
		}
	}

	public class TextAsset : Object {
		public string text;

		public TextAsset (string text) {
			this.text = text;
		}
	}

	public class Material : Object {
	}

	public class MeshFilter : Component {
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Text : Behaviour {
		public string text = string.Empty;
		public Color color = Color.white;
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene (string sceneName) {
			Host.Load (sceneName);
		}
	}
}
