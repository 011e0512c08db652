// Stand-in for the game engine (UnityEngine): the application, resources, saved preferences and the Android device.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; internal set; }
		public static SystemLanguage systemLanguage { get; set; }

		/// <summary>Loads at the end of the frame.</summary>
		public static void LoadLevel (string name) { Engine.pendingLevel = name; }

		public static void Quit ()
		{
			Engine.Print ("quit", "the program quits");
			Engine.quit = true;
		}

		/// <summary>
		/// Only prints the address; unlike Unity, no browser opens.
		/// </summary>
		public static void OpenURL (string url) { Engine.Print ("url", url); }
	}

	/// <summary>Prefabs that the player registered, and files in the Resources folder beside the program.</summary>
	public static class Resources
	{
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject> ();
		public static string folder = Path.Combine (AppContext.BaseDirectory, "Resources");

		public static Object Load (string path, Type type)
		{
			if (type == typeof (GameObject)) {
				GameObject prefab;
				return prefabs.TryGetValue (path, out prefab) ? prefab : null;
			}
			string file = Path.Combine (folder, path);
			if (type == typeof (TextAsset)) {
				foreach (string ext in new[] { ".csv", ".txt" }) {
					if (File.Exists (file + ext)) { return new TextAsset { name = Path.GetFileName (path), text = File.ReadAllText (file + ext) }; }
				}
			}
			if (type == typeof (Sprite) && File.Exists (file + ".png")) {
				// The sprite carries only its name; no image data from the .png is loaded, unlike
				// Unity.
				return new Sprite { name = Path.GetFileName (path) };
			}
			return null;
		}

		public static T Load<T> (string path) where T : Object { return (T)Load (path, typeof (T)); }
	}

	/// <summary>Kept in one file, written on every change, so values live between runs.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file;

		public static void UseFile (string path)
		{
			file = path;
			values = new Dictionary<string, string> ();
			if (!File.Exists (path)) { return; }
			foreach (string line in File.ReadAllLines (path)) {
				int tab = line.IndexOf ('\t');
				if (tab > 0) { values[line.Substring (0, tab)] = line.Substring (tab + 1); }
			}
		}

		static Dictionary<string, string> Values
		{
			get {
				if (values == null) { UseFile (Path.Combine (AppContext.BaseDirectory, "PlayerPrefs.txt")); }
				return values;
			}
		}

		static void Save ()
		{
			List<string> lines = new List<string> ();
			foreach (KeyValuePair<string, string> pair in values) { lines.Add (pair.Key + "\t" + pair.Value); }
			File.WriteAllLines (file, lines);
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			string s;
			int value;
			return Values.TryGetValue (key, out s) && int.TryParse (s, out value) ? value : defaultValue;
		}

		public static void SetInt (string key, int value) { SetString (key, value.ToString ()); }

		public static string GetString (string key, string defaultValue = "")
		{
			string s;
			return Values.TryGetValue (key, out s) ? s : defaultValue;
		}

		public static void SetString (string key, string value)
		{
			Values[key] = value;
			Save ();
		}
	}

	/// <summary>The device: the current activity prints each call it gets.</summary>
	public class AndroidJavaObject
	{
		public void Call (string methodName, params object[] args)
		{
			Engine.Print ("device", methodName + "(" + string.Join (", ", args) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		/// <summary>
		/// The class name is ignored.
		/// </summary>
		public AndroidJavaClass (string className) { }

		/// <summary>
		/// Returns a new T whatever the field name, unlike Unity, which reads the named static
		/// field of the Java class.
		/// </summary>
		public T GetStatic<T> (string fieldName) where T : new() { return new T (); }
	}
}
