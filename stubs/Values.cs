// Stand-in for the game engine (UnityEngine): value types, time, input and the small static services.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2 (0f, 0f); } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y); } }
		public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static Vector2 operator + (Vector2 a, Vector2 b) { return new Vector2 (a.x + b.x, a.y + b.y); }
		public static Vector2 operator - (Vector2 a, Vector2 b) { return new Vector2 (a.x - b.x, a.y - b.y); }
		public static Vector2 operator * (Vector2 a, float d) { return new Vector2 (a.x * d, a.y * d); }
		public static Vector2 operator / (Vector2 a, float d) { return new Vector2 (a.x / d, a.y / d); }
		public static implicit operator Vector2 (Vector3 v) { return new Vector2 (v.x, v.y); }
		public static implicit operator Vector3 (Vector2 v) { return new Vector3 (v.x, v.y, 0f); }

		public override string ToString () { return string.Format (System.Globalization.CultureInfo.InvariantCulture, "({0:0.##;-0.##;0}, {1:0.##;-0.##;0})", x, y); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3 (0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3 (1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3 (0f, 1f, 0f); } }
		public float magnitude { get { return (float)Math.Sqrt (x * x + y * y + z * z); } }
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this / m : zero; } }

		public static float Distance (Vector3 a, Vector3 b) { return (a - b).magnitude; }

		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 a, float d) { return new Vector3 (a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator / (Vector3 a, float d) { return new Vector3 (a.x / d, a.y / d, a.z / d); }

		/// <summary>
		/// Prints only x and y, so z never shows, unlike Unity, whose Vector3.ToString includes all
		/// three components.
		/// </summary>
		public override string ToString () { return ((Vector2)this).ToString (); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion (0f, 0f, 0f, 1f); } }

		/// <summary>Rotates z degrees about z, then x about x, then y about y.</summary>
		public static Quaternion Euler (float x, float y, float z)
		{
			return Axis (y, 0f, 1f, 0f) * Axis (x, 1f, 0f, 0f) * Axis (z, 0f, 0f, 1f);
		}

		public static Quaternion Euler (Vector3 e) { return Euler (e.x, e.y, e.z); }

		static Quaternion Axis (float degrees, float ax, float ay, float az)
		{
			double h = degrees * Math.PI / 360.0;
			float s = (float)Math.Sin (h);
			return new Quaternion (ax * s, ay * s, az * s, (float)Math.Cos (h));
		}

		public Vector3 eulerAngles
		{
			get {
				double sx = Math.Max (-1.0, Math.Min (1.0, 2.0 * (w * x - y * z)));
				double ex = Math.Asin (sx);
				double ey = Math.Atan2 (2.0 * (x * z + w * y), 1.0 - 2.0 * (x * x + y * y));
				double ez = Math.Atan2 (2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z));
				return new Vector3 (Degrees (ex), Degrees (ey), Degrees (ez));
			}
		}

		static float Degrees (double radians)
		{
			double d = radians * 180.0 / Math.PI % 360.0;
			return (float)(d < 0 ? d + 360.0 : d);
		}

		public static Quaternion operator * (Quaternion a, Quaternion b)
		{
			return new Quaternion (
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator * (Quaternion q, Vector3 v)
		{
			Quaternion r = q * new Quaternion (v.x, v.y, v.z, 0f) * new Quaternion (-q.x, -q.y, -q.z, q.w);
			return new Vector3 (r.x, r.y, r.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color (1f, 1f, 1f, 1f); } }
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;

		public static float Abs (float f) { return Math.Abs (f); }
		public static float Atan (float f) { return (float)Math.Atan (f); }
		public static float Max (float a, float b) { return Math.Max (a, b); }
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		public static void InitState (int seed) { random = new System.Random (seed); }

		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1f;
		public static float fixedDeltaTime { get { return Engine.step; } }
	}

	public static class Screen
	{
		/// <summary>
		/// Always 480 by 800, unlike Unity, which gives the size of the actual screen or window in
		/// pixels.
		/// </summary>
		public static int width { get { return 480; } }
		public static int height { get { return 800; } }
	}

	public enum KeyCode { None, Backspace, Return, Escape, Space }

	public static class Input
	{
		/// <summary>Keys held in this frame; the player presses them for one frame.</summary>
		public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		public static bool mouseButton;

		public static bool GetKey (KeyCode key) { return keys.Contains (key); }
		/// <summary>
		/// Uses the same test as GetKey, so a key held over several frames reads true in each of
		/// them, unlike Unity, where GetKeyDown is true only in the frame the key went down.
		/// </summary>
		public static bool GetKeyDown (KeyCode key) { return keys.Contains (key); }
		/// <summary>
		/// Only button 0 can read true here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton (int button) { return button == 0 && mouseButton; }
	}

	public enum SystemLanguage { English, Korean }

	public static class LayerMask
	{
		public static int NameToLayer (string layerName)
		{
			// Only these two names are known, unlike Unity, which looks the name up in the
			// project's layer settings; any other name gives -1, as Unity does for an undefined
			// layer.
			switch (layerName) {
			case "Default": return 0;
			case "Marble": return 8;
			}
			return -1;
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Engine.Print ("log", message + ""); }
	}
}
