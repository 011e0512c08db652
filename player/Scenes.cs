/*
 * Builds each scene's objects in code. The five builders are those the Player constructor
 * registers, and Engine.LoadNow runs each one inside Engine.Build. Because Build defers Awake
 * until the builder returns, every field below is wired before any script's Awake, in whatever
 * order the builder sets them. Label, Picture and Button make child objects carrying Text, Image,
 * or Image plus Button, while Options and Window make the recurring dialog shapes. BuildGameScene
 * also hands the prefabs from BuildPrefabs to Stage_Script, MarbleShoot and Effect_Manager_Script,
 * so those fields must have been filled first.
 */
using System;
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes, built in code: the objects that each scene's scripts need, their fields set as the
/// scene's inspector would.
/// </summary>
public partial class Player
{
	static Text Label (string name, GameObject parent)
	{
		return Make (name, parent).AddComponent<Text> ();
	}

	static Image Picture (string name, GameObject parent, bool active = true)
	{
		return Make (name, parent, active).AddComponent<Image> ();
	}

	/// <summary>
	/// An Image with a Button on the same object; callers that need the image take it back with
	/// GetComponent&lt;Image&gt;.
	/// </summary>
	static GameObject Button (string name, GameObject parent)
	{
		GameObject go = Picture (name, parent).gameObject;
		go.AddComponent<Button> ();
		return go;
	}

	void BuildLogo ()
	{
		GameObject logo = Make ("Logo");
		logo.AddComponent<Logo_Script> ();
		// Animator here only prints the triggers and integers it is given.
		logo.AddComponent<Animator> ();
	}

	void BuildMain ()
	{
		GameObject main = Make ("Main");
		// Main_Script gets its Version label as a child of Main.
		main.AddComponent<Main_Script> ().Version = Label ("Version", main);
		// A scene object of its own, separate from the Etc/AdCrony_Manager prefab that
		// BuildPrefabs registers.
		Make ("AdCrony_Manager").AddComponent<AdCrony_Manager_Script> ();
	}

	void BuildLevelSelect ()
	{
		GameObject levelSelect = Make ("LevelSelect");
		levelSelect.AddComponent<Level_Select_Script> ();
		levelSelect.AddComponent<Animator> ();
		// Episode_Button carries GameButton_Script only; its Option field stays unset, unlike the
		// GameScene button.
		Make ("Episode_Button", levelSelect).AddComponent<GameButton_Script> ();
	}

	/// <summary>The window that Option_Script opens, with its music and effects "off" marks.</summary>
	static GameObject Options ()
	{
		// The Options holder is active, but the Option window and both marks start inactive, so
		// Find skips them until the window is shown.
		GameObject options = Make ("Options");
		Option_Script script = options.AddComponent<Option_Script> ();
		script.Option = Make ("Option", options, false);
		script.bgm_disable = Make ("BGM_Disable", script.Option, false);
		script.sfx_disable = Make ("SFX_Disable", script.Option, false);
		// Returns the window, not its holder, so GameScene can give GameButton_Script the very
		// object Option_Script shows; BuildEpisode1 ignores it.
		return script.Option;
	}

	static GameObject Window (string name, string image)
	{
		// An inactive root canvas holding Panel, then window, then the named image, e.g.
		// Canvas_Lock > Panel > window > Lock_window. None of it is active or findable until the
		// canvas is activated.
		GameObject canvas = Make (name, null, false);
		Picture (image, Make ("window", Make ("Panel", canvas)));
		return canvas;
	}

	void BuildEpisode1 ()
	{
		GameObject stageSelectCanvas = Make ("Canvas_StageSelect");
		// This scene's Manager carries Query_Script only; GameScene builds its own Manager with
		// other scripts.
		Query_Script query = Make ("Manager").AddComponent<Query_Script> ();
		query.star_text = Label ("Stars", stageSelectCanvas);
		// Ten labels, with index e holding Episode(e+1)_Star, so Episode_Star[0] is Episode1_Star.
		query.Episode_Star = new MadText[10];
		for (int e = 0; e < 10; e++) {
			query.Episode_Star[e] = Make ("Episode" + (e + 1) + "_Star", stageSelectCanvas).AddComponent<MadText> ();
		}

		StageSelect_Script stageSelect = Make ("StageSelect").AddComponent<StageSelect_Script> ();
		stageSelect.Canvas_StageSelect = stageSelectCanvas;
		// Canvas_Tip, Canvas_Review and both Window canvases start inactive; only
		// Canvas_StageSelect is shown at load.
		stageSelect.Canvas_Tip = Make ("Canvas_Tip", null, false);
		stageSelect.Canvas_Tutorial = Window ("Canvas_Tutorial", "Tutorial_window");
		stageSelect.Canvas_Review = Make ("Canvas_Review", null, false);
		stageSelect.Canvas_Lock = Window ("Canvas_Lock", "Lock_window");

		Tip_Script tip = Make ("Tip").AddComponent<Tip_Script> ();
		// Tip and Review sit on their own root objects but put their images inside the inactive
		// canvases, and both point back at StageSelect_Script.
		tip.Tip = Picture ("Tip_window", stageSelect.Canvas_Tip);
		tip.PageNumber_text = Label ("PageNumber", stageSelect.Canvas_Tip);
		tip.pStageSelect_Script = stageSelect;

		Review_Script review = Make ("Review").AddComponent<Review_Script> ();
		review.BG = Picture ("BG", stageSelect.Canvas_Review);
		review.ok_button = Button ("OK", stageSelect.Canvas_Review).GetComponent<Image> ();
		review.cancel_button = Button ("Cancel", stageSelect.Canvas_Review).GetComponent<Image> ();
		review.pStageSelect_Script = stageSelect;
		// Adds the Options holder and window; the returned window is not used in this scene.
		Options ();

		GameObject map = Make ("Map", stageSelectCanvas);
		map.AddComponent<MadDraggable> ();
		map.AddComponent<MadLevelLayout> ();
		// Gates for episodes 2 to 10; episode 1 has none.
		for (int e = 2; e <= 10; e++) {
			GameObject gate = Make ("Gate" + e, map);
			// The Collider2D lets hit and enter commands reach a gate.
			gate.AddComponent<Collider2D> ();
			gate.AddComponent<Animator> ();
			Episode_Unlock_Script unlock = gate.AddComponent<Episode_Unlock_Script> ();
			unlock.Episode = e;
			// 30 stars per earlier episode: Gate2 needs 30, Gate5 needs 120, Gate10 needs 270.
			unlock.UnlockStarCount = 30 * (e - 1);
			unlock.LockNumber_text = Make ("LockNumber", gate).AddComponent<MadText> ();
			unlock.pStageSelect_Script = stageSelect;
		}
	}

	void BuildGameScene ()
	{
		Camera camera = Make ("Main Camera").AddComponent<Camera> ();
		GameObject managerObject = Make ("Manager");
		Manager manager = managerObject.AddComponent<Manager> ();
		// Tip_Script shares the Manager object here; its Tip image is set further down, once this
		// scene's Canvas_Tip exists.
		Tip_Script tip = managerObject.AddComponent<Tip_Script> ();
		// This is the very particles array from BuildPrefabs, so every load of this scene uses the
		// same effect prefabs.
		Make ("Effect_Manager").AddComponent<Effect_Manager_Script> ().Particle = particles;

		GameObject stageObject = Make ("Stage");
		Stage_Script stage = stageObject.AddComponent<Stage_Script> ();
		stage.pManager = manager;
		// Each red prefab goes into the Stage_Script field named exactly as its kind, e.g.
		// Thunder2. GetField gives null for a missing field, and SetValue then throws a
		// NullReferenceException.
		foreach (string kind in Kinds) {
			typeof (Stage_Script).GetField (kind).SetValue (stage, red[kind]);
		}
		// Device keys such as Obstacle_Small or Laser_3 must likewise be public Stage_Script
		// fields.
		foreach (var device in devices) {
			typeof (Stage_Script).GetField (device.Key).SetValue (stage, device.Value);
		}
		stage.BG_Sprite = new Sprite[10];
		// BG_1 to BG_10 sit at indexes 0 to 9.
		for (int i = 0; i < 10; i++) { stage.BG_Sprite[i] = new Sprite { name = "BG_" + (i + 1) }; }

		GameObject core = Make ("Core");
		MarbleShoot shoot = core.AddComponent<MarbleShoot> ();
		core.AddComponent<BoxCollider2D> ();
		// 28 slots in two rings around Core. Slot_1 to Slot_12 sit at radius 0.6, 30 degrees
		// apart, and Slot_13 to Slot_28 at radius 1.0, 22.5 degrees apart. i 3 gives angle pi/2,
		// so Slot_4 is at about (0, 0.6); i 12 restarts at angle 0, so Slot_13 is at (1, 0).
		for (int i = 0; i < 28; i++) {
			double angle = (i < 12 ? i / 12.0 : (i - 12) / 16.0) * 2 * Math.PI;
			float radius = i < 12 ? 0.6f : 1.0f;
			Make ("Slot_" + (i + 1), core).transform.localPosition = new Vector3 (radius * (float)Math.Cos (angle), radius * (float)Math.Sin (angle), 0f);
		}
		shoot.BlueLine1 = Make ("BlueLine1", core);
		shoot.BlueLine2 = Make ("BlueLine2", core);
		foreach (string kind in Kinds) {
			// Blue prefabs go to MarbleShoot fields named by the lower-case kind, e.g. thunder2.
			typeof (MarbleShoot).GetField (kind.ToLower ()).SetValue (shoot, blue[kind]);
		}
		shoot.g_manager = manager;
		shoot.StageObject = stageObject;
		Make ("cover_effect");

		// Four wall children tagged wall with solid colliders, plus a trigger deadzone; hit and
		// enter commands reach them by name, e.g. Wall_Top.
		GameObject walls = Make ("Wall_Collision");
		foreach (string side in new[] { "Top", "Bottom", "Left", "Right" }) {
			GameObject wall = Make ("Wall_" + side, walls);
			wall.tag = "wall";
			wall.AddComponent<Collider2D> ();
		}
		GameObject deadzone = Make ("deadzone");
		deadzone.tag = "deadzone";
		deadzone.AddComponent<Collider2D> ().isTrigger = true;

		GameObject hud = Make ("Canvas_Game");
		// The HUD background Image belongs to Stage_Script as BG_Layer, though it lives under
		// Canvas_Game.
		stage.BG_Layer = Picture ("BG", hud);
		GameObject missionObject = Make ("Mission_Info", hud);
		Mission_Info_Script mission = missionObject.AddComponent<Mission_Info_Script> ();
		missionObject.AddComponent<Animator> ();
		mission.pManager = manager;
		mission.t_Mission1_text = Label ("Mission1", missionObject);
		mission.t_Mission2_text = Label ("Mission2", missionObject);
		mission.t_Mission3_text = Label ("Mission3", missionObject);
		mission.t_Mission_total_text = Label ("Mission_Total", missionObject);
		mission.objective = Picture ("Objective", missionObject);
		mission.Mission_Red = new Sprite { name = "Mission_Red" };
		mission.Mission_Black = new Sprite { name = "Mission_Black" };
		mission.image_MissionBar = Picture ("MissionBar", missionObject);
		// The three star marks start inactive.
		mission.star1_earned = Make ("Star1_Earned", missionObject, false);
		mission.star2_earned = Make ("Star2_Earned", missionObject, false);
		mission.star3_earned = Make ("Star3_Earned", missionObject, false);
		GameObject ballCount = Make ("BallCount_Info", hud);
		BallCount_Info_Script balls = ballCount.AddComponent<BallCount_Info_Script> ();
		balls.BallCountAnim = Make ("BallCount", ballCount).AddComponent<Animator> ();
		balls.BallCountCoverAnim = Make ("BallCountCover", ballCount).AddComponent<Animator> ();

		GameObject resultObject = Make ("Result");
		Result_Script result = resultObject.AddComponent<Result_Script> ();
		resultObject.AddComponent<Animator> ();
		GameObject board = Make ("Result_Board", resultObject);
		// Result_Board is handed over as a Transform; the best, stage, bonus and total score
		// labels made below are its children.
		result.Result_Board = board.transform;
		result.NewMark = Make ("NewMark", board, false);
		// The button row starts inactive, so its four buttons are active themselves but not in the
		// hierarchy. The same row becomes Manager.ResultButton.
		GameObject resultButtons = Make ("ResultButton", resultObject, false);
		result.exit_button = Button ("Exit", resultButtons);
		result.previous_button = Button ("Previous", resultButtons);
		result.retry_button = Button ("Retry", resultButtons);
		result.next_button = Button ("Next", resultButtons);
		// Unity_ADS starts inactive, with its ADS_TEXT image inside.
		result.Unity_ADS = Make ("Unity_ADS", resultObject, false);
		result.ADS_TEXT = Picture ("ADS_TEXT", result.Unity_ADS);

		// All of Manager's references are set here, before Awake, so its Awake and Start can
		// already use them.
		manager.pMarbleShoot = shoot;
		manager.pMission_Info_Script = mission;
		manager.pBallCount_Info_Script = balls;
		manager.pResult_Script = result;
		manager.pStage_Script = stage;
		manager.core_light = Make ("core_light");
		manager.pCamera = camera;
		manager.CoreBG = Make ("CoreBG");
		// This scene's own Canvas_Tip, inactive at load; the Tip_Script on Manager gets its
		// Tip_window.
		manager.Canvas_Tip = Make ("Canvas_Tip", null, false);
		tip.Tip = Picture ("Tip_window", manager.Canvas_Tip);
		// Tip_Icon and Bonus start inactive under the HUD, so Bonus_Script is not awoken at load
		// but on the first SetActive(true) of Bonus.
		manager.Tip_Icon = Make ("Tip_Icon", hud, false);
		manager.Bonus = Make ("Bonus", hud, false);
		manager.Bonus.AddComponent<Animator> ();
		manager.Bonus.AddComponent<Bonus_Script> ().g_manager = manager;
		manager.MissionType = Picture ("MissionType", hud);
		manager.StageName = Label ("StageName", hud);
		manager.t_CurrentScore = Label ("Score", hud);
		// Best, stage, bonus and total score labels sit on the result board; only the current
		// score is on the HUD.
		manager.t_BestScore = Label ("BestScore", board);
		manager.t_StageScore = Label ("StageScore", board);
		manager.t_BonusScore = Label ("BonusScore", board);
		manager.t_TotalScore = Label ("TotalScore", board);
		manager.Wall_Collision = walls;
		manager.ResultButton = resultButtons;
		manager.Start_anim = Make ("Start_Board", hud).AddComponent<Animator> ();

		// GameButton_Script.Option is the same window that Option_Script shows.
		GameObject option = Options ();
		Make ("GameButton").AddComponent<GameButton_Script> ().Option = option;
	}
}
