// Stand-in for the level-manager plug-in (MadLevelManager): the level configuration from the project's
// Resources, loading levels by name, the profile kept in PlayerPrefs, level queries and the map's components.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MadLevelManager
{
	public class MadLevelConfiguration
	{
		public class Level
		{
			public string name;
			public MadLevel.Type type;
			public string sceneName;
			public string arguments;
			public string groupName;
		}

		internal List<Level> levels = new List<Level> ();

		/// <summary>One level a line after the header: name, type, scene, arguments, group.</summary>
		internal MadLevelConfiguration (string text)
		{
			string[] lines = text.Split (new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			for (int i = 1; i < lines.Length; i++) {
				string[] v = lines[i].Split (',');
				levels.Add (new Level { name = v[0], type = (MadLevel.Type)Enum.Parse (typeof (MadLevel.Type), v[1]), sceneName = v[2], arguments = v[3], groupName = v[4] });
			}
		}

		internal Level Find (string name) { return levels.Find (l => l.name == name); }

		Level Neighbour (string name, int direction)
		{
			for (int i = levels.FindIndex (l => l.name == name) + direction; i >= 0 && i < levels.Count; i += direction) {
				if (levels[i].type == MadLevel.Type.Level) { return levels[i]; }
			}
			return null;
		}

		public Level FindNextLevel (string currentLevelName) { return Neighbour (currentLevelName, 1); }

		public Level FindPreviousLevel (string currentLevelName) { return Neighbour (currentLevelName, -1); }
	}

	public static class MadLevel
	{
		public enum Type { Other, Level, Extra }

		static MadLevelConfiguration configuration;
		static MadLevelConfiguration.Level current;

		public static MadLevelConfiguration activeConfiguration
		{
			get {
				if (configuration == null) { configuration = new MadLevelConfiguration (Resources.Load<TextAsset> ("LevelConfiguration").text); }
				return configuration;
			}
		}

		public static string currentLevelName { get { return current == null ? null : current.name; } }
		public static string currentGroupName { get { return current == null ? null : current.groupName; } }
		public static string arguments { get { return current == null ? null : current.arguments; } }

		/// <summary>Makes the level current and loads its scene.</summary>
		public static void LoadLevelByName (string levelName)
		{
			MadLevelConfiguration.Level level = activeConfiguration.Find (levelName);
			if (level == null) {
				Engine.Print ("error", "no level " + levelName);
				return;
			}
			current = level;
			Application.LoadLevel (level.sceneName);
		}

		public static void ReloadCurrent () { LoadLevelByName (currentLevelName); }

		public static void LoadNext () { LoadLevelByName (GetNextLevelName ()); }

		public static void LoadPrevious () { LoadLevelByName (activeConfiguration.FindPreviousLevel (currentLevelName).name); }

		public static string GetNextLevelName () { return activeConfiguration.FindNextLevel (currentLevelName).name; }
	}

	public static class MadLevelProfile
	{
		static string Key (string levelName, string property) { return "MadLevel." + levelName + "." + property; }

		public static bool IsCompleted (string levelName) { return PlayerPrefs.GetInt (Key (levelName, "completed")) == 1; }

		public static void SetCompleted (string levelName, bool completed) { PlayerPrefs.SetInt (Key (levelName, "completed"), completed ? 1 : 0); }

		/// <summary>Every level of type Level is locked until unlocked, but the first.</summary>
		public static bool IsLocked (string levelName)
		{
			List<MadLevelConfiguration.Level> levels = MadLevel.activeConfiguration.levels;
			MadLevelConfiguration.Level level = levels.Find (l => l.name == levelName);
			bool lockedAtFirst = level != null && level.type == MadLevel.Type.Level && level != levels.Find (l => l.type == MadLevel.Type.Level);
			return PlayerPrefs.GetInt (Key (levelName, "locked"), lockedAtFirst ? 1 : 0) == 1;
		}

		public static void SetLocked (string levelName, bool locked) { PlayerPrefs.SetInt (Key (levelName, "locked"), locked ? 1 : 0); }

		public static bool GetLevelBoolean (string levelName, string property) { return PlayerPrefs.GetInt (Key (levelName, "bool." + property)) == 1; }

		public static void SetLevelBoolean (string levelName, string property, bool value) { PlayerPrefs.SetInt (Key (levelName, "bool." + property), value ? 1 : 0); }

		public static int GetLevelInteger (string levelName, string property) { return PlayerPrefs.GetInt (Key (levelName, "int." + property)); }

		public static void SetLevelInteger (string levelName, string property, int value) { PlayerPrefs.SetInt (Key (levelName, "int." + property), value); }
	}

	/// <summary>Selects levels by group, name and type, then counts the selected boolean properties that are true.</summary>
	public class MadLevelQuery
	{
		string[] groups, names, properties = new string[0];
		MadLevel.Type? type;

		public MadLevelQuery ForGroup (params string[] groupNames) { groups = groupNames; return this; }

		public MadLevelQuery ForLevel (params string[] levelNames) { names = levelNames; return this; }

		public MadLevelQuery OfLevelType (MadLevel.Type levelType) { type = levelType; return this; }

		public MadLevelQuery SelectProperty (params string[] propertyNames) { properties = propertyNames; return this; }

		public int CountEnabled ()
		{
			int count = 0;
			foreach (MadLevelConfiguration.Level level in MadLevel.activeConfiguration.levels) {
				if ((groups != null && Array.IndexOf (groups, level.groupName) < 0) || (names != null && Array.IndexOf (names, level.name) < 0) || (type != null && level.type != type)) {
					continue;
				}
				foreach (string property in properties) {
					if (MadLevelProfile.GetLevelBoolean (level.name, property)) { count++; }
				}
			}
			return count;
		}
	}

	public class MadText : MonoBehaviour
	{
		public string text = "";
	}

	public class MadDraggable : MonoBehaviour
	{
		public bool dragging;
	}

	public class MadLevelAbstractLayout : MonoBehaviour
	{
		public void LookAtLevel (string levelName) { Engine.Print ("layout", "the map looks at " + levelName); }
	}

	public class MadLevelLayout : MadLevelAbstractLayout
	{
		/// <summary>The layout in the loaded scene, or null.</summary>
		public static MadLevelAbstractLayout current
		{
			get {
				UnityEngine.Object[] all = FindObjectsOfType (typeof (MadLevelLayout));
				return all.Length > 0 ? (MadLevelAbstractLayout)all[0] : null;
			}
		}
	}
}
