// Plain stand-in of the Unity engine (UnityEngine): vectors, colours and the other values, Mathf, Random, Time,
// Application, PlayerPrefs (in memory), Debug and Input (keys pressed through Host).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2 (0f, 0f); }
		}

		public static float Distance (Vector2 a, Vector2 b) {
			return (float)Math.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
		}

		public static Vector2 operator * (Vector2 a, float d) {
			return new Vector2 (a.x * d, a.y * d);
		}

		public static implicit operator Vector3 (Vector2 v) {
			return new Vector3 (v.x, v.y, 0f);
		}

		public static implicit operator Vector2 (Vector3 v) {
			return new Vector2 (v.x, v.y);
		}

		public override string ToString () {
			return string.Format ("({0:0.00}, {1:0.00})", x, y);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0f) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) {
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity {
			get { return new Quaternion (0f, 0f, 0f, 1f); }
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1f) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white {
			get { return new Color (1f, 1f, 1f); }
		}

		public static Color magenta {
			get { return new Color (1f, 0f, 1f); }
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public Vector2 size {
			get { return new Vector2 (width, height); }
		}
	}

	public struct Bounds {
		public Vector3 size;
	}

	public static class Mathf {
		public static float Ceil (float f) {
			return (float)Math.Ceiling (f);
		}

		public static float Sign (float f) {
			return f >= 0f ? 1f : -1f;
		}

		public static int FloorToInt (float f) {
			return (int)Math.Floor (f);
		}

		public static float Abs (float f) {
			return Math.Abs (f);
		}

		public static float Clamp (float value, float min, float max) {
			return value < min ? min : value > max ? max : value;
		}

		/// <summary>
		/// For a negative t this returns a negative value (t -1, length 2 gives -1). Unity's
		/// PingPong first wraps t into 0 to 2·length and gives 1.
		/// </summary>
		public static float PingPong (float t, float length) {
			float m = t % (2f * length);
			return m > length ? 2f * length - m : m;
		}
	}

	public static class Random {
		internal static System.Random random = new System.Random ();

		public static float Range (float min, float max) {
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float time, deltaTime, realtimeSinceStartup;
	}

	public static class Application {
		public static int targetFrameRate;
		public static string bundleIdentifier = string.Empty;
		// Stand-in only: the address that OpenURL was last asked to open.
		public static string openedURL;

		public static void OpenURL (string url) {
			openedURL = url;
		}
	}

	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object> ();

		public static int GetInt (string key) {
			return prefs.TryGetValue (key, out object v) ? (int)v : 0;
		}

		public static void SetInt (string key, int value) {
			prefs [key] = value;
		}

		public static string GetString (string key) {
			return prefs.TryGetValue (key, out object v) ? (string)v : string.Empty;
		}

		public static void SetString (string key, string value) {
			prefs [key] = value;
		}

		public static void DeleteAll () {
			prefs.Clear ();
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.Error.WriteLine (message);
		}
	}

	public enum KeyCode {
		LeftArrow,
		RightArrow,
		DownArrow,
		Space,
		Z
	}

	public static class Input {
		public static bool GetKeyDown (KeyCode key) {
			return Host.down.Contains (key);
		}

		public static bool GetKeyUp (KeyCode key) {
			return Host.up.Contains (key);
		}
	}
}
