/*
 * Runs the game from typed lines instead of an engine loop. The Player constructor resets Engine,
 * builds the prefabs and registers five scenes, Start loads Logo, and Main feeds each line of
 * standard input to Do until input ends or Engine.quit is set. Do splits a line into words and
 * Command acts on the first. Commands that act on the game (press, send, tap, hit, enter, level)
 * end by running one Engine.Frame, while wait runs its own frames and place, language and show run
 * none. Find turns a NAME or NAME#K word into a live object; Contact, Place and Show then fake a
 * contact, add to a stage layout, or print an object tree.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part for the game. It registers the prefabs, builds each scene in code,
/// loads Logo and runs the typed commands.
/// </summary>
public partial class Player
{
	/// <summary>
	/// Engine.quit is checked only between lines and inside wait.
	/// </summary>
	public static void Main (string[] args)
	{
		Player player = new Player ();
		player.Start ();
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null) {
			player.Do (line);
		}
	}

	/// <summary>
	/// Reset comes first so no objects, prefabs or scenes of an earlier Player remain. BuildPrefabs
	/// must run before any scene, since the scene builders read particles, red, blue and devices. A
	/// scene's place in this list is the index LoadNow passes with OnLevelWasLoaded: Logo 0, Main
	/// 1, LevelSelect 2, Episode1 3, GameScene 4.
	/// </summary>
	public Player ()
	{
		Engine.Reset ();
		Engine.Build (BuildPrefabs);
		Engine.AddScene ("Logo", BuildLogo);
		Engine.AddScene ("Main", BuildMain);
		Engine.AddScene ("LevelSelect", BuildLevelSelect);
		Engine.AddScene ("Episode1", BuildEpisode1);
		Engine.AddScene ("GameScene", BuildGameScene);
	}

	public void Start ()
	{
		// Loads at once: Awake calls run inside LoadNow, but Start waits for the first
		// Engine.Frame, which comes with the first command that runs a frame.
		Engine.LoadNow ("Logo");
	}

	public void Do (string line)
	{
		// A null separator splits on any whitespace, and empty entries are dropped, so runs of
		// spaces or tabs act as one.
		string[] w = line.Trim ().Split ((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines whose first word starts with # do nothing and run no frame.
		if (w.Length == 0 || w[0].StartsWith ("#")) { return; }
		try {
			Command (w);
		} catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidCastException) {
			Engine.Print ("error", "cannot do \"" + line.Trim () + "\": " + e.Message);
		}
	}

	void Command (string[] w)
	{
		switch (w[0]) {
		case "wait":
			// wait S runs round(S / 0.02) frames. wait 1 is 50 frames; wait 0.01 is round(0.5),
			// which Math.Round takes to 0, so no frame at all.
			for (int i = (int)Math.Round (Number (w[1]) / Engine.step); i > 0 && !Engine.quit; i--) { Engine.Frame (); }
			return;
		case "press":
			// The key is held for exactly the one frame this command runs, since Engine.Frame
			// clears Input.keys at its end.
			Input.keys.Add ((KeyCode)Enum.Parse (typeof (KeyCode), w[1]));
			break;
		case "send":
			GameObject target = Find (w[1]);
			// An optional fourth word is the message argument, which Engine.Call converts to the
			// method's parameter type. Find has already printed an error for a missing target, so
			// only the no-receiver case prints here.
			if (target && !Engine.Send (target, w[2], w.Length > 3 ? w[3] : null)) { Engine.Print ("error", w[1] + " has no " + w[2]); }
			break;
		case "tap":
			GameObject tapped = Find (w[1]);
			if (!tapped) { return; }
			// OnMouseDown sees the button held and OnMouseUp sees it released, both before the one
			// frame that follows.
			Input.mouseButton = true;
			Engine.Send (tapped, "OnMouseDown");
			Input.mouseButton = false;
			Engine.Send (tapped, "OnMouseUp");
			break;
		case "hit":
		case "enter":
			// hit sends OnCollisionEnter2D and enter sends OnTriggerEnter2D, whatever the
			// colliders' isTrigger says.
			Contact (w[0] == "hit", Find (w[1]), Find (w[2]));
			break;
		case "level":
			// Level icons exist only in Episode1; elsewhere this only prints an error, yet a frame
			// still runs.
			if (Application.loadedLevelName != "Episode1") {
				Engine.Print ("error", "the level icons are on the map");
			} else if (MadLevelProfile.IsLocked (w[1])) {
				Engine.Print ("locked", w[1]);
			} else {
				MadLevel.LoadLevelByName (w[1]);
			}
			break;
		case "place":
			// place, language and show change or print state without running a frame.
			Place (w);
			return;
		case "language":
			Application.systemLanguage = (SystemLanguage)Enum.Parse (typeof (SystemLanguage), w[1]);
			return;
		case "show":
			GameObject shown = Find (w[1]);
			if (shown) { Show (shown.transform, ""); }
			return;
		default:
			Engine.Print ("error", "no command " + w[0]);
			return;
		}
		// Common end of every command that breaks out of the switch: one frame lets the game react
		// to what was just done.
		Engine.Frame ();
	}

	static float Number (string s)
	{
		// Invariant culture, so 0.5 parses the same whatever the system locale.
		return float.Parse (s, CultureInfo.InvariantCulture);
	}

	/// <summary>NAME, or NAME#K for the K-th active object of that name.</summary>
	static GameObject Find (string name)
	{
		// Star#2 gives name Star and k 2: the second active object of that name, in the engine's
		// object order. #0 or a negative number never reaches zero and ends in the error, and a
		// non-number after # is a FormatException.
		string[] parts = name.Split ('#');
		int k = parts.Length > 1 ? int.Parse (parts[1]) : 1;
		foreach (GameObject go in Engine.Objects) {
			// Prefabs are not in Engine.Objects and inactive objects are skipped, so neither can
			// be named.
			if (go.name == parts[0] && go.activeInHierarchy && --k == 0) { return go; }
		}
		Engine.Print ("error", "no active object " + name);
		return null;
	}

	/// <summary>A contact between two enabled colliders: each side gets the message about the other.</summary>
	static void Contact (bool collision, GameObject a, GameObject b)
	{
		// Find has already printed an error for a missing name.
		if (!a || !b) { return; }
		Collider2D ca = a.GetComponent<Collider2D> ();
		Collider2D cb = b.GetComponent<Collider2D> ();
		// GetComponent<Collider2D> also finds a BoxCollider2D.
		if (!ca || !cb || !ca.enabled || !cb.enabled) {
			Engine.Print ("error", a.name + " and " + b.name + " have no enabled colliders to touch");
			return;
		}
		if (collision) {
			// One contact point at the midpoint of the two world positions, e.g. (0,0) and (2,4)
			// give (1,2). Both sides share the array, and each Collision2D names the other object.
			ContactPoint2D[] contacts = { new ContactPoint2D { point = (a.transform.position + b.transform.position) / 2f } };
			Engine.Send (a, "OnCollisionEnter2D", new Collision2D { gameObject = b, contacts = contacts });
			Engine.Send (b, "OnCollisionEnter2D", new Collision2D { gameObject = a, contacts = contacts });
		} else {
			// Each side gets the other's collider, a first.
			Engine.Send (a, "OnTriggerEnter2D", cb);
			Engine.Send (b, "OnTriggerEnter2D", ca);
		}
	}

	/// <summary>place N NAME X Y [FIELD=VALUE ...]: a placeholder in stage N's layout, with its setting fields.</summary>
	static void Place (string[] w)
	{
		// Stage N is the prefab registered by BuildPrefabs. Every placement adds a child to it for
		// the rest of the run, so placing twice leaves two objects.
		GameObject stage = (GameObject)Resources.Load ("Level_Editor/Stages/Stage" + w[1], typeof (GameObject));
		if (stage == null) {
			Engine.Print ("error", "no stage " + w[1]);
			return;
		}
		GameObject go = null;
		// Made inside Engine.Build and turned into a prefab at once, so the object never enters
		// the scene. Neither it nor the setting script added later is awoken or updated.
		Engine.Build (() => {
			go = Engine.Prefab (new GameObject (w[2]));
			go.AddComponent<SpriteRenderer> ();
		});
		Component settings = null;
		// Only names starting with laser_ or Stick_ (case as written) get a setting script; any
		// other name takes no FIELD=VALUE pairs.
		if (w[2].StartsWith ("laser_")) { settings = go.AddComponent<LaserSetting_Script> (); }
		if (w[2].StartsWith ("Stick_")) { settings = go.AddComponent<StickSetting_Script> (); }
		// Parent is set first. The parent setter keeps world position, so assigning localPosition
		// afterwards makes X Y relative to the stage.
		go.transform.parent = stage.transform;
		go.transform.localPosition = new Vector3 (Number (w[3]), Number (w[4]), 0f);
		for (int i = 5; i < w.Length; i++) {
			string[] pair = w[i].Split ('=');
			// GetField with no binding flags finds public fields only.
			FieldInfo f = settings == null ? null : settings.GetType ().GetField (pair[0]);
			if (f == null) {
				Engine.Print ("error", w[2] + " has no setting " + pair[0]);
				continue;
			}
			// F=2.5 on a float field F sets 2.5. A word without = throws IndexOutOfRange at
			// pair[1], so the pairs after it are skipped, while pairs already set stay.
			f.SetValue (settings, Convert.ChangeType (pair[1], f.FieldType, CultureInfo.InvariantCulture));
		}
	}

	/// <summary>Prints an object and its children: active or not, position, what its components show, then z rotation and scale where they are not 0 and 1.</summary>
	static void Show (Transform t, string indent)
	{
		// Position is the world position. The inactive mark follows activeSelf, so a child hidden
		// only by an inactive parent shows no mark.
		string line = indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)") + " at " + t.position;
		foreach (Component c in t.gameObject.GetComponents<Component> ()) {
			if (c is Text) { line += " text \"" + ((Text)c).text + "\""; }
			if (c is MadText) { line += " text \"" + ((MadText)c).text + "\""; }
			// A missing sprite prints none; fill is rounded to three decimals, e.g. 0.33333 prints
			// 0.333.
			if (c is Image) { line += " sprite " + (((Image)c).sprite ?? (object)"none") + " fill " + ((Image)c).fillAmount.ToString ("0.###", CultureInfo.InvariantCulture); }
			if (c is SpriteRenderer) { line += " sprite " + (((SpriteRenderer)c).enabled ? "shown" : "hidden"); }
			if (c is Button) { line += ((Button)c).interactable ? " button enabled" : " button disabled"; }
		}
		// Rounded to two decimals before the test, so 359.999 prints as 360 and counts as no
		// rotation, like 0.
		string angle = t.eulerAngles.z.ToString ("0.##", CultureInfo.InvariantCulture);
		if (angle != "0" && angle != "360") { line += " angle " + angle; }
		// Printed only when x or y differs from 1; z is not checked.
		if (t.localScale.x != 1f || t.localScale.y != 1f) { line += " scale " + t.localScale; }
		// Written straight to Engine.Out, without the kind word that Engine.Print puts first.
		Engine.Out.WriteLine (line);
		// Children are listed whether active or not, two spaces deeper per level.
		foreach (Transform child in t) {
			Show (child, indent + "  ");
		}
	}
}
