/*
 * Builds, once per run, every prefab that game scripts reach through Resources.Load or through
 * fields set when a scene is built: the three managers under Etc/, effect and explosion prefabs,
 * red and blue marbles of each kind, black obstacles, stage devices and 150 empty stage layouts.
 * Make, Body, Effect, Marble and Explosion assemble objects from engine components. Engine.Prefab
 * then takes each finished tree out of the scene, so it is neither awoken nor updated, and only
 * copies made by Instantiate run. BuildPrefabs fills the particles, red, blue and devices fields,
 * which BuildGameScene later hands to scene scripts by field name, so it has to run before any
 * scene is built.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs: what Resources.Load asks for and what scene objects point at, with the tags, layer and
/// scripts that the code expects of them.
/// </summary>
public partial class Player
{
	/// <summary>
	/// Each name becomes a new AudioClip of that name in Audio_Manager_Script.SFX, in this order,
	/// so inserting a name shifts the index of every clip after it.
	/// </summary>
	public static readonly string[] Effects = {
		"effect_absorb", "effect_bounce", "effect_clear", "effect_click", "effect_close", "effect_error", "effect_explosion",
		"effect_fail", "effect_hit", "effect_laser", "effect_logo", "effect_open", "effect_perfect", "effect_powerdown",
		"effect_powerup", "effect_shoot", "effect_spawn", "effect_star", "effect_starget", "effect_teleport", "effect_unlock"
	};
	/// <summary>
	/// Marble kinds. Each is a key of red and blue, and its lower-case form is the tag of its
	/// marbles. BuildGameScene sets a Stage_Script field of exactly this name and a MarbleShoot
	/// field of its lower-case form, so a kind lacking either field makes that scene's build throw.
	/// </summary>
	static readonly string[] Kinds = { "Normal", "Thunder", "Magnet", "Heal", "Magnet2", "Thunder2", "Heal2", "Super", "Bounce" };
	/// <summary>
	/// Layer given to every object built by Marble, red, blue and black alike.
	/// </summary>
	const int MarbleLayer = 8;

	/// <summary>
	/// Effect prefabs in the order BuildPrefabs lists them; BuildGameScene gives this same array to
	/// Effect_Manager_Script.Particle, so position here is index there.
	/// </summary>
	GameObject[] particles;
	/// <summary>
	/// Kind to red marble prefab; each goes into the Stage_Script field named after the kind, and
	/// both black obstacles keep red["Normal"] as Pre_normal.
	/// </summary>
	Dictionary<string, GameObject> red = new Dictionary<string, GameObject> ();
	/// <summary>
	/// Kind to blue marble prefab, set into the MarbleShoot field named after the kind in lower
	/// case.
	/// </summary>
	Dictionary<string, GameObject> blue = new Dictionary<string, GameObject> ();
	/// <summary>
	/// Key to device prefab; every key must also name a public Stage_Script field, since
	/// BuildGameScene sets them by reflection.
	/// </summary>
	Dictionary<string, GameObject> devices = new Dictionary<string, GameObject> ();

	/// <summary>
	/// The new object joins the engine's scene objects. It becomes a child of parent only when
	/// parent is given and not destroyed (the implicit bool test). SetActive(true) wakes it at once
	/// unless a build is running.
	/// </summary>
	static GameObject Make (string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject (name);
		if (parent) { go.transform.parent = parent.transform; }
		go.SetActive (active);
		return go;
	}

	/// <summary>A visible object that can touch others.</summary>
	static GameObject Body (string name, string tag, bool trigger)
	{
		GameObject go = Make (name);
		go.tag = tag;
		go.AddComponent<SpriteRenderer> ().sprite = new Sprite { name = name };
		// hit and enter commands need this collider enabled; isTrigger does not decide which
		// message they send, the command does.
		go.AddComponent<Collider2D> ().isTrigger = trigger;
		return go;
	}

	/// <summary>
	/// An effect prefab carrying Destroy_Time with the given seconds, default 1. It has no
	/// Resources path, so only the fields and arrays it is stored in can reach it.
	/// </summary>
	static GameObject Effect (string name, float seconds = 1f)
	{
		GameObject go = Make (name);
		go.AddComponent<Destroy_Time> ().Time = seconds;
		return Engine.Prefab (go);
	}

	/// <summary>
	/// Builds a marble tree but does not make it a prefab; callers do, either at once or through
	/// the devices loop. Red Thunder gives bBlue false and bRed true, and tag obstacle gives both
	/// false. ChangeColor is a sprite named Blue_ plus the tag, e.g. Blue_thunder.
	/// </summary>
	static GameObject Marble (string name, string tag, bool isBlue, GameObject explosion)
	{
		GameObject go = Body (name, tag, false);
		go.layer = MarbleLayer;
		// Drag 1 with the engine's 0.02 s step keeps 98 percent of the velocity each frame at time
		// scale 1.
		go.AddComponent<Rigidbody2D> ().drag = 1f;
		Marble marble = go.AddComponent<Marble> ();
		marble.bBlue = isBlue;
		marble.bRed = !isBlue && tag != "obstacle";
		marble.ChangeColor = new Sprite { name = "Blue_" + tag };
		marble.Explosion_Prefab = explosion;
		return go;
	}

	/// <summary>
	/// A trigger body carrying T and a one-second Destroy_Time, registered as a prefab. Both levels
	/// of a kind share the tag, e.g. Heal and Heal2 are both heal_explosion.
	/// </summary>
	static GameObject Explosion<T> (string name, string tag) where T : Component, new()
	{
		GameObject go = Body (name, tag, true);
		go.AddComponent<T> ();
		go.AddComponent<Destroy_Time> ().Time = 1f;
		return Engine.Prefab (go);
	}

	/// <summary>
	/// Runs inside Engine.Build from the constructor. Engine.Prefab takes a tree out of the scene
	/// only with the children it has at that moment, so every child is made before its root is
	/// registered.
	/// </summary>
	void BuildPrefabs ()
	{
		GameObject manager = Make ("Static_Manager");
		manager.AddComponent<Static_Manager_Script> ();
		// Registered under an Etc/ path, which is what a Resources.Load call must ask for.
		Engine.Prefab (manager, "Etc/Static_Manager");
		GameObject audio = Make ("Audio_Manager");
		Audio_Manager_Script am = audio.AddComponent<Audio_Manager_Script> ();
		// BGM1 and BGM2 are child objects with their own AudioSource, so they become prefabs
		// together with the manager when it is registered.
		am.BGM1 = Make ("BGM1", audio).AddComponent<AudioSource> ();
		am.BGM1.clip = new AudioClip { name = "BGM1" };
		am.BGM2 = Make ("BGM2", audio).AddComponent<AudioSource> ();
		am.BGM2.clip = new AudioClip { name = "BGM2" };
		am.SFX = Array.ConvertAll (Effects, e => new AudioClip { name = e });
		Engine.Prefab (audio, "Etc/Audio_Manager");
		GameObject adCrony = Make ("AdCrony_Manager");
		adCrony.AddComponent<AdCrony_Manager_Script> ();
		Engine.Prefab (adCrony, "Etc/AdCrony_Manager");

		// Nine effect prefabs; the order of these names is the index order of particles.
		particles = Array.ConvertAll (new[] { "MarbleAbsorb", "ForceField", "Spark", "Pre_Explosion", "SpeedUpEffect", "SpeedDownEffect", "SpeedUpTrail", "SpeedDownTrail", "Laser_Charging" }, n => Effect (n));

		Dictionary<string, GameObject> explosions = new Dictionary<string, GameObject> ();
		explosions["Thunder"] = Explosion<Thunder_Explosion_Script> ("Thunder_Explosion", "thunder_explosion");
		explosions["Thunder2"] = Explosion<Thunder_Explosion_Script> ("Thunder2_Explosion", "thunder_explosion");
		// Thunder2 differs from Thunder only by bSuperThunder. Magnet2 and Heal2 get no flag here
		// and differ from Magnet and Heal only by name.
		explosions["Thunder2"].GetComponent<Thunder_Explosion_Script> ().bSuperThunder = true;
		explosions["Magnet"] = Explosion<Magnet_Explosion_Script> ("Magnet_Explosion", "magnet_explosion");
		explosions["Magnet2"] = Explosion<Magnet_Explosion_Script> ("Magnet2_Explosion", "magnet_explosion");
		explosions["Heal"] = Explosion<Heal_Explosion_Script> ("Heal_Explosion", "heal_explosion");
		explosions["Heal2"] = Explosion<Heal_Explosion_Script> ("Heal2_Explosion", "heal_explosion");
		foreach (string kind in Kinds) {
			GameObject explosion;
			// Normal, Super and Bounce have no explosion, so TryGetValue leaves null and their
			// marbles get a null Explosion_Prefab.
			explosions.TryGetValue (kind, out explosion);
			// Names and tags follow the kind, e.g. Red_Marble_Thunder2 with tag thunder2.
			red[kind] = Engine.Prefab (Marble ("Red_Marble_" + kind, kind.ToLower (), false, explosion));
			blue[kind] = Engine.Prefab (Marble ("Blue_Marble_" + kind, kind.ToLower (), true, explosion));
		}

		// One effect prefab, shared by both obstacle sizes and by both of their explosion fields.
		GameObject blackExplosion = Effect ("Black_Explosion");
		foreach (string size in new[] { "Small", "Large" }) {
			// Tag obstacle keeps bRed false. These are not registered here but with the other
			// devices, as Obstacle_Small and Obstacle_Large.
			GameObject obstacle = Marble ("Black_Marble_" + size, "obstacle", false, null);
			Marble_Obstacle_Script script = obstacle.AddComponent<Marble_Obstacle_Script> ();
			script.Explosion = blackExplosion;
			script.Explosion2 = blackExplosion;
			script.Pre_normal = red["Normal"];
			devices["Obstacle_" + size] = obstacle;
		}

		// The meteor has no script; it is only an untagged, non-trigger body.
		devices["Meteor"] = Body ("pre_meteor", "Untagged", false);
		// A trigger with a Rigidbody2D of drag 0, so the engine keeps its velocity unchanged from
		// frame to frame.
		GameObject bullet = Body ("Comet_Bullet", "Untagged", true);
		bullet.AddComponent<Rigidbody2D> ();
		Comet_Bullet_Script cb = bullet.AddComponent<Comet_Bullet_Script> ();
		cb.Explosion = Effect ("Comet_Explosion");
		cb.Destroy_Timer = 10;
		GameObject comet = Body ("Comet", "Untagged", false);
		Comet_Script cs = comet.AddComponent<Comet_Script> ();
		cs.StartDelay = 3f;
		cs.FireRate = 5f;
		cs.FireSpeed = 300;
		// Registered here, since it is not a devices entry; Comet_Script reaches it only through
		// this field.
		cs.comet = Engine.Prefab (bullet);
		devices["Comet"] = comet;
		devices["BlackHole"] = Body ("pre_blackhole", "device", true);
		devices["BlackHole"].AddComponent<BlackHole_Script> ();

		// Teleport_1 to Teleport_5, each with In and Out children. The children are made before
		// the devices loop registers the tree, so they leave the scene with it.
		for (int k = 1; k <= 5; k++) {
			GameObject tele = Body ("Teleport_" + k, "device", true);
			Teleport_Script ts = tele.AddComponent<Teleport_Script> ();
			ts.Teleport_ID = k;
			ts.Teleport_In = Make ("In", tele);
			ts.Teleport_Out = Make ("Out", tele);
			devices["Teleport_" + k] = tele;
		}
		// One line prefab, tagged laser with a trigger box, shared by all nine lasers through
		// Laser_Line.
		GameObject line = Make ("Laser_Line");
		line.tag = "laser";
		line.AddComponent<LineRenderer> ();
		line.AddComponent<BoxCollider2D> ().isTrigger = true;
		Engine.Prefab (line);
		// laser_1 to laser_9 have a SpriteRenderer but no collider, so hit and enter refuse them.
		// Their keys are Laser_1 to Laser_9.
		for (int k = 1; k <= 9; k++) {
			GameObject laser = Make ("laser_" + k);
			laser.AddComponent<SpriteRenderer> ();
			LaserLine_Script ls = laser.AddComponent<LaserLine_Script> ();
			ls.LaserID = k;
			ls.Laser_Line = line;
			devices["Laser_" + k] = laser;
		}
		// Keys Stick_small and Stick_large keep the lower-case size of the object names.
		foreach (string stick in new[] { "Stick_small", "Stick_large" }) {
			devices[stick] = Body (stick, "Untagged", false);
			devices[stick].AddComponent<Stick_Script> ();
		}
		devices["FastBall"] = Body ("fastball", "device", true);
		devices["FastBall"].AddComponent<BallSpeed_Script> ().bSpeedUp = true;
		devices["SlowBall"] = Body ("slowball", "device", true);
		devices["SlowBall"].AddComponent<BallSpeed_Script> ().bSpeedDown = true;
		devices["LargeBall"] = Body ("largeball", "device", true);
		devices["LargeBall"].AddComponent<BallSize_Script> ().bSizeUp = true;
		devices["SmallBall"] = Body ("smallball", "device", true);
		devices["SmallBall"].AddComponent<BallSize_Script> ().bSizeDown = true;
		devices["Arrow"] = Body ("arrow", "device", true);
		devices["Arrow"].AddComponent<Arrow_Script> ();
		devices["Arrow"].AddComponent<iTweenPath> ();
		// Every device becomes a prefab here, obstacles and teleports included, with whatever
		// children it has at this point.
		foreach (GameObject device in devices.Values) { Engine.Prefab (device); }

		// Stage1 to Stage150 are empty prefabs at Level_Editor/Stages/StageN; the place command
		// loads one and adds children to it.
		for (int n = 1; n <= 150; n++) {
			Engine.Prefab (Make ("Stage" + n), "Level_Editor/Stages/Stage" + n);
		}
	}
}
