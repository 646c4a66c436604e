// Plain stand-in of the Unity engine (UnityEngine): objects, game objects, components, behaviours and transforms.
// No rendering and no physics; the messages and the frames are run by Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o) {
			return !ReferenceEquals (o, null) && !o.destroyed;
		}

		public static T Instantiate<T> (T original) where T : Object {
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			Dictionary<object, object> copies = new Dictionary<object, object> ();
			GameObject copy = Clone (source, null, copies);
			copy.name = source.name + "(Clone)";
			foreach (object c in copies.Values) {
				if (c is Component)
					Repoint (c, copies);
			}
			return (T)copies [original];
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			T copy = Instantiate (original);
			Transform t = (copy as GameObject ?? (copy as Component).gameObject).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		static GameObject Clone (GameObject source, Transform parent, Dictionary<object, object> copies) {
			GameObject copy = new GameObject (source.name, source.transform.GetType ());
			copy.tag = source.tag;
			copy.active = source.active;
			copies [source] = copy;
			copies [source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.rotation = source.transform.rotation;
			copy.transform.localScale = source.transform.localScale;
			if (source.transform is RectTransform r) {
				((RectTransform)copy.transform).offsetMin = r.offsetMin;
				((RectTransform)copy.transform).offsetMax = r.offsetMax;
			}
			copy.transform.SetParent (parent, false);
			foreach (Component c in source.components) {
				if (c is Transform)
					continue;
				Component n = (Component)c.MemberwiseClone ();
				n.awoken = n.started = false;
				copies [c] = copy.Add (n);
			}
			foreach (Transform child in source.transform)
				Clone (child.gameObject, copy.transform, copies);
			return copy;
		}

		// Fields of the copies that referred into the original refer to the matching copy.
		static void Repoint (object copy, Dictionary<object, object> copies) {
			for (Type t = copy.GetType (); t != typeof (Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue (copy);
					if (value is Object && copies.ContainsKey (value)) {
						f.SetValue (copy, copies [value]);
					} else if (value is Object[] array && array.Any (e => e != null && copies.ContainsKey (e))) {
						Array repointed = (Array)array.Clone ();
						for (int i = 0; i < array.Length; i++) {
							if (array [i] != null && copies.ContainsKey (array [i]))
								repointed.SetValue (copies [array [i]], i);
						}
						f.SetValue (copy, repointed);
					}
				}
			}
		}

		public static void Destroy (Object obj) {
			if (obj is GameObject g) {
				g.transform.SetParent (null, false);
				Host.Remove (g);
			} else if (obj is Component c) {
				// The component is removed at once, so GetComponent no longer finds it in the same
				// frame. Unity instead delays destruction until after the current Update loop.
				c.destroyed = true;
				c.gameObject.components.Remove (c);
			}
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool active = true, prefab;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject (string name, params Type[] types) {
			this.name = name;
			transform = Add (types.Contains (typeof (RectTransform)) ? new RectTransform () : new Transform ());
			foreach (Type t in types) {
				if (t != typeof (RectTransform))
					Add ((Component)Activator.CreateInstance (t));
			}
			Host.objects.Add (this);
		}

		internal T Add<T> (T c) where T : Component {
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T AddComponent<T> () where T : Component, new() {
			return Add (new T ());
		}

		public T GetComponent<T> () where T : Component {
			return components.OfType<T> ().FirstOrDefault ();
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			bool was = activeInHierarchy;
			active = value;
			if (!was && activeInHierarchy)
				Host.Enable (this);
		}

		public void SendMessage (string methodName, object value = null) {
			foreach (Component c in components.ToArray ())
				Host.Call (c, methodName, value);
		}

		public static GameObject Find (string name) {
			return Host.objects.FirstOrDefault (g => g.name == name && g.activeInHierarchy);
		}

		public static GameObject[] FindGameObjectsWithTag (string tag) {
			return Host.objects.Where (g => g.tag == tag && g.activeInHierarchy).ToArray ();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T> () where T : Component {
			return gameObject.GetComponent<T> ();
		}

		public bool CompareTag (string tag) {
			return gameObject.tag == tag;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void Invoke (string methodName, float time) {
			InvokeRepeating (methodName, time, 0f);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			Host.invokes.Add (new Host.Invocation { target = this, method = methodName, due = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke (string methodName) {
			Host.invokes.RemoveAll (i => i.target == this && i.method == methodName);
		}

		public Coroutine StartCoroutine (IEnumerator routine) {
			return Host.StartRoutine (this, routine);
		}
	}

	public sealed class Coroutine {
		internal bool done;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class Transform : Component, IEnumerable {
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = new Vector3 (1f, 1f, 1f);
		internal List<Transform> children = new List<Transform> ();
		Transform parentTransform;

		public Transform parent {
			get { return parentTransform; }
		}

		/// <summary>
		/// Adds only the parent's position, ignoring the parent's rotation and scale, unlike
		/// Unity's Transform.
		/// </summary>
		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public void SetParent (Transform parent, bool worldPositionStays) {
			Vector3 world = position;
			if (parentTransform != null)
				parentTransform.children.Remove (this);
			parentTransform = parent;
			if (parent != null) {
				parent.children.Add (this);
				if (parent.gameObject.prefab)
					Host.Prefab (gameObject);
			}
			if (worldPositionStays)
				position = world;
		}

		/// <summary>
		/// Matches direct children by name only, unlike Unity, which also accepts a slash-separated
		/// path.
		/// </summary>
		public Transform Find (string name) {
			return children.FirstOrDefault (c => c.gameObject.name == name);
		}

		public IEnumerator GetEnumerator () {
			return children.ToList ().GetEnumerator ();
		}
	}

	public class RectTransform : Transform {
		public Vector2 offsetMin, offsetMax;
	}

	public class HeaderAttribute : Attribute {
		public HeaderAttribute (string header) {
		}
	}

	public class SpaceAttribute : Attribute {
		public SpaceAttribute (float height) {
		}
	}

	public class HideInInspector : Attribute {
	}
}
