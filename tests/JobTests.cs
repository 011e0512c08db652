/*
 * Drives the player through whole journeys from boot to results, one test per job. Each test
 * builds a Game, which points PlayerPrefs at a new temporary file and keeps everything the scripts
 * print. It then sends typed commands and checks the returned text or objects found by name.
 * Disposing the Game fails the test if any printed line contains "exception ", so every using
 * block also checks that no script threw. Tests run one at a time because the assembly turns off
 * parallel runs; the player, PlayerPrefs and Engine output are static and shared.
 */
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the design, through the player's scenes.</summary>
public class JobTests
{
	/// <summary>
	/// The id stored under UniqueID must reach tapjoy on the first boot. After Restart, which
	/// builds a new Player on the same prefs file, the same id must be reported again, so the id is
	/// reused and not regenerated.
	/// </summary>
	[Fact]
	public void BootKeepsTheUserIdAndReachesMain()
	{
		using (Game game = new Game()) {
			string text = game.Boot();
			Assert.Contains("ads initialised", text);
			Assert.Contains("sound effect_logo", text);
			Assert.Contains("scene Main", text);
			string id = PlayerPrefs.GetString("UniqueID");
			Assert.Contains("tapjoy SetUserID " + id, text);
			game.Restart();
			Assert.Contains("tapjoy SetUserID " + id, game.Boot());
		}
	}

	[Fact]
	public void MainMenuShowsTheVersionAndStartOpensEpisodeSelect()
	{
		using (Game game = new Game()) {
			game.Boot();
			// The version comes from the Text component of the object named Version once Main is
			// reached.
			Assert.Equal("Ver 1.07", Game.Shown("Version"));
			Assert.Contains("scene LevelSelect", game.Do("send Main Start_Button"));
		}
	}

	[Fact]
	public void EscapeOnMainOpensTheQuitPopUpInTheDeviceLanguage()
	{
		// The constructor sends "language Korean" before booting, so the quit pop-up's left button
		// text is expected in that language and not in English.
		using (Game game = new Game("Korean")) {
			game.Boot();
			string text = game.Do("press Escape");
			Assert.Contains("device SetButtonLeftText(종료)", text);
			Assert.Contains("device Show_AdCrony_Type3()", text);
			Assert.Contains("quit", game.Do("send AdCrony_Manager onClick_LeftButton_AdCrony x"));
			// The left button of the pop-up prints "quit" and also sets the static Engine.quit
			// flag; the test checks both.
			Assert.True(Engine.quit);
		}
	}

	[Fact]
	public void EpisodeSelectOpensTheMapAndGoesBack()
	{
		using (Game game = new Game()) {
			game.Boot();
			game.Do("send Main Start_Button");
			// Back_Button only plays the Back animation on LevelSelect and does not change scene;
			// Go_To_Main is the call that loads Main.
			Assert.Contains("animator LevelSelect Back", game.Do("send LevelSelect Back_Button"));
			Assert.Contains("scene Main", game.Do("send LevelSelect Go_To_Main"));
			game.Do("send Main Start_Button");
			// Escape on the episode select also returns to Main; Start_Button is sent again before
			// each step so that each step begins from LevelSelect.
			Assert.Contains("scene Main", game.Do("press Escape"));
			game.Do("send Main Start_Button");
			Assert.Contains("scene Episode1", game.Do("send Episode_Button LevelSelectButton"));
		}
	}

	[Fact]
	public void StageMapCountsStarsShowsTutorialAndTipsAndPlaysALevel()
	{
		using (Game game = new Game()) {
			// Stars are written before Map so that the map reads them when it loads: two in Stage1
			// and one in Stage16 give a total of 3, shown zero-padded as "003".
			MadLevelProfile.SetLevelBoolean("Stage1", "star_1", true);
			MadLevelProfile.SetLevelBoolean("Stage1", "star_2", true);
			MadLevelProfile.SetLevelBoolean("Stage16", "star_1", true);
			game.Map();
			Assert.Equal("003/450", GameObject.Find("Manager").GetComponent<Query_Script>().star_text.text);
			MadText[] episodeStars = GameObject.Find("Manager").GetComponent<Query_Script>().Episode_Star;
			// Stage1's two stars count for the first episode and Stage16's one star for the
			// second, so the expected per-episode counts are 2 and 1.
			Assert.Equal("2", episodeStars[0].text);
			Assert.Equal("1", episodeStars[1].text);
			Assert.Equal("EN_Tip_1", Game.Get<Image>("Tutorial_window").sprite.name);
			game.Do("send StageSelect Close_Tutorial", "send Tip OpenTipPage", "wait 0.1");
			Assert.Equal("1/12", Game.Shown("PageNumber"));
			// Eleven NextPage calls, each after a 0.2 s wait, move from page 1 to page 12. One
			// more NextPage then closes Canvas_Tip instead of wrapping around.
			for (int i = 0; i < 11; i++) {
				game.Do("wait 0.2", "send Tip NextPage");
			}
			Assert.Equal("12/12", Game.Shown("PageNumber"));
			Assert.Equal("EN_Tip_12", Game.Get<Image>("Tip_window").sprite.name);
			game.Do("send Tip NextPage");
			Assert.False(GameObject.Find("StageSelect").GetComponent<StageSelect_Script>().Canvas_Tip.activeSelf);
			// Map does not unlock anything, unlike Play, so asking for Stage2 only prints "locked
			// Stage2", while Stage1 opens GameScene.
			Assert.Contains("locked Stage2", game.Do("level Stage2"));
			Assert.Contains("scene GameScene", game.Do("level Stage1"));
		}
	}

	[Fact]
	public void GateWithEnoughStarsUnlocksAndAsksForAReviewOnce()
	{
		using (Game game = new Game()) {
			// All three stars on Stages 1 to 20 give 60 stars, with Stage1 marked completed, so
			// Gate2 opens when tapped.
			for (int s = 1; s <= 20; s++) {
				foreach (string star in new[] { "star_1", "star_2", "star_3" }) {
					MadLevelProfile.SetLevelBoolean("Stage" + s, star, true);
				}
			}
			MadLevelProfile.SetCompleted("Stage1", true);
			game.Map();
			string text = game.Do("tap Gate2");
			Assert.Contains("sound effect_unlock", text);
			Assert.Contains("animator Gate2 Unlock", text);
			// The Destroy message finishes the gate: Stage15 counts as completed, Stage16 unlocks
			// and the review canvas appears.
			game.Do("send Gate2 Destroy", "wait 0.1");
			Assert.True(MadLevelProfile.IsCompleted("Stage15"));
			Assert.False(MadLevelProfile.IsLocked("Stage16"));
			Assert.True(GameObject.Find("Canvas_Review").activeSelf);
			// Review_Button opens the store page, saves Review_state as 1 and returns to Episode1.
			text = game.Do("send Review Review_Button", "wait 0.1");
			Assert.Contains("url market://details?id=com.jalteren.spacemarble", text);
			Assert.Equal(1, PlayerPrefs.GetInt("Review_state"));
			Assert.Contains("scene Episode1", text);
			Assert.Null(GameObject.Find("Gate2"));
			// With Review_state already 1, opening Gate3 unlocks Stage31, and Canvas_Review is not
			// found this time.
			game.Do("wait 0.2", "tap Gate3", "send Gate3 Destroy", "wait 0.1");
			Assert.False(MadLevelProfile.IsLocked("Stage31"));
			Assert.Null(GameObject.Find("Canvas_Review"));
		}
	}

	[Fact]
	public void SoundSettingsAreSavedAndRestored()
	{
		using (Game game = new Game()) {
			game.Map();
			game.Do("send StageSelect Close_Tutorial");
			// BGM_button pauses BGM1. SFX_button then silences effects, so opening a tip prints no
			// sound line.
			Assert.Contains("music BGM1 paused", game.Do("send Options BGM_button"));
			game.Do("wait 0.2", "send Options SFX_button");
			Assert.DoesNotContain("sound", game.Do("wait 0.2", "send StageSelect Open_Tip"));
			game.Restart();
			string text = game.Map();
			Assert.DoesNotContain("sound", text);
			// The text up to the first "scene LevelSelect" holds the boot and main menu lines. Its
			// last line must be the paused music, so the saved setting is applied before the scene
			// changes.
			Assert.EndsWith("music BGM1 paused", text.Substring(0, text.IndexOf("scene LevelSelect")).Trim());
			// The object named BGM_Disable is not found by name, yet the option script's
			// bgm_disable field is active. The saved state is shown through that field.
			Assert.True(GameObject.Find("BGM_Disable") == null && GameObject.Find("Options").GetComponent<Option_Script>().bgm_disable.activeSelf);
			game.Do("send Options BGM_button", "send Options SFX_button");
			// Turning both settings back on and entering Stage1 stops the menu track BGM1 and
			// starts BGM2.
			text = game.Do("level Stage1", "wait 0.1");
			Assert.Contains("music BGM1 stopped", text);
			Assert.Contains("music BGM2 playing", text);
		}
	}

	[Fact]
	public void PauseMenuStopsTimeAndResumesRestartsOrExits()
	{
		using (Game game = new Game()) {
			game.Play(1);
			game.Do("press Escape");
			// Escape in GameScene stops time (timeScale 0) and shows the Option object. Resume,
			// Restart and Exit each leave timeScale at 1, so a reloaded scene does not start
			// frozen.
			Assert.Equal(0f, Time.timeScale);
			Assert.True(GameObject.Find("Option").activeSelf);
			game.Do("send Options Resume_button");
			Assert.Equal(1f, Time.timeScale);
			game.Do("send GameButton Open_Option");
			Assert.Contains("scene GameScene", game.Do("send Options Restart_button"));
			Assert.Equal(1f, Time.timeScale);
			game.Do("wait 0.2", "send Options Open_Option");
			Assert.Contains("scene Episode1", game.Do("send Options Exit_button"));
			Assert.Equal(1f, Time.timeScale);
		}
	}

	[Fact]
	public void PlayingAStageSetsItUpFromItsRowAndLayout()
	{
		using (Game game = new Game()) {
			// Each layout line is a prefab name, x, y and optional field=value overrides, as the
			// fStartDelay and fRotationSpeed checks below show.
			game.Play(2, "Black_Marble_Small 0 3", "laser_1 -2 2 fStartDelay=1", "laser_1 2 2", "Stick_small 2 2 fRotationSpeed=50");
			Manager manager = Game.Get<Manager>("Manager");
			// Mode, star thresholds 1, 2 and 3, camera size 5 and the Black mission sprite all
			// come from the Stage2 row of the table.
			Assert.Equal(2, manager.mode);
			Assert.Equal(new[] { 1, 2, 3 }, new[] { manager.star1, manager.star2, manager.star3 });
			Assert.Equal(5f, Game.Get<Camera>("Main Camera").orthographicSize);
			Assert.Equal("EN_Mission_Black", manager.MissionType.sprite.name);
			Assert.Equal(1f, Game.Get<LaserLine_Script>("laser_1").fStartDelay);
			Assert.Equal(50f, Game.Get<Stick_Script>("Stick_small").fRotationSpeed);
			Assert.True(Game.Get<SpriteRenderer>("Black_Marble_Small").enabled);
			Assert.Equal(3, GameObject.Find("Core").GetComponentsInChildren<Marble>().Length);
			Assert.Equal("blue_marble_thunder", GameObject.Find("Slot_2").transform.GetChild(0).name);
			// Shooting prints the ball counter set to 2 and takes every marble out of Core.
			Assert.Contains("animator BallCount BallCount=2", game.Do("send Core shoot"));
			Assert.Empty(GameObject.Find("Core").GetComponentsInChildren<Marble>());
		}
	}

	[Fact]
	public void BlueMarbleTurnsARedOneBlueAndItReturnsToASlot()
	{
		using (Game game = new Game()) {
			game.Play(1, "Red_Marble_Normal 2 2");
			game.Do("send Core shoot", "wait 0.2");
			string text = game.Do("hit blue_marble_normal Red_Marble_Normal");
			Assert.Contains("sound effect_hit", text);
			Manager manager = Game.Get<Manager>("Manager");
			// A single hit scores 100 and counts one objective.
			Assert.Equal(100, manager.iScore);
			Assert.Equal(1, manager.iObjectiveTotal);
			game.Do("wait 4");
			// After 4 s the three fired marbles are back in slots and the red marble turned blue
			// takes one too, giving 3 + 1 = 4 in Core, and the next shot is armed.
			Assert.Equal(4, GameObject.Find("Core").GetComponentsInChildren<Marble>().Length);
			Assert.True(GameObject.Find("Core").GetComponent<MarbleShoot>().bShootReady);
		}
	}

	[Fact]
	public void ResultSavesStarsScoreAndCompletionAndItsButtonsMove()
	{
		using (Game game = new Game()) {
			game.Play(1, "Red_Marble_Normal 2 2", "Red_Marble_Normal 2 -2", "Red_Marble_Normal -2 2");
			// Three hits on three reds give a stage score of 3 × 100 = 300.
			game.Do("send Core shoot", "wait 0.2", "hit blue_marble_normal Red_Marble_Normal", "wait 0.2", "hit blue_marble_normal#2 Red_Marble_Normal#2", "wait 0.2", "hit blue_marble_normal#3 Red_Marble_Normal#3");
			game.Do("wait 4");
			game.Shoot();
			// The further shots use up the stage so that the result screen appears.
			string text = game.Shoot() + game.Do("wait 4");
			Assert.Contains("animator Result Cleared3", text);
			Assert.Equal("300", Game.Shown("StageScore"));
			Assert.Equal("300", Game.Shown("BonusScore"));
			// Total 600 = stage 300 + bonus 300, and it becomes the best score, so NewMark is
			// shown and 600 is saved as Stage1's BestScore.
			Assert.Equal("600", Game.Shown("TotalScore"));
			Assert.Equal("600", Game.Shown("BestScore"));
			Assert.True(GameObject.Find("NewMark").activeSelf);
			Assert.True(MadLevelProfile.GetLevelBoolean("Stage1", "star_3"));
			Assert.Equal(600, MadLevelProfile.GetLevelInteger("Stage1", "BestScore"));
			Assert.True(MadLevelProfile.IsCompleted("Stage1"));
			Assert.False(MadLevelProfile.IsLocked("Stage2"));
			// Stage1's result has no Previous object, while Next is interactable because clearing
			// unlocked Stage2.
			Assert.Null(GameObject.Find("Previous"));
			Assert.True(Game.Get<Button>("Next").interactable);
			text = game.Do("send Result Press_next_button", "wait 4");
			// Next passes "2" through MadLevel.arguments and Previous passes "1" back.
			Assert.Equal("2", MadLevel.arguments);
			game.Do("send Result Press_previous_button", "wait 0.1");
			Assert.Equal("1", MadLevel.arguments);
			Assert.Contains("scene GameScene", game.Do("send Result Press_retry_button"));
			game.Do("wait 0.2");
			Assert.Contains("scene Episode1", game.Do("send Result Press_exit_button"));
		}
	}

	[Fact]
	public void ThirdFailedPlayPastStage15OffersTheAdThatGivesFourBalls()
	{
		using (Game game = new Game("Korean")) {
			// Seeding Unity's random generator makes the run repeat the same way each time.
			UnityEngine.Random.InitState(1);
			game.Play(16);
			// Each play fires three shots and scores nothing, so it fails. After the first two
			// failures the ad stays hidden and retry starts the next play.
			for (int play = 1; play <= 3; play++) {
				game.Shoot();
				game.Shoot();
				game.Shoot();
				game.Do("wait 4");
				if (play < 3) {
					Assert.False(GameObject.Find("Result").GetComponent<Result_Script>().Unity_ADS.activeSelf);
					game.Do("send Result Press_retry_button", "wait 4");
				}
			}
			Assert.True(GameObject.Find("Unity_ADS").activeSelf);
			Assert.Equal("KR_ADS", Game.Get<Image>("ADS_TEXT").sprite.name);
			// ShowUnityADS reloads GameScene with four balls and shows Bonus, and Bonus_Ball sets
			// the ball counter to 4.
			Assert.Contains("scene GameScene", game.Do("send Result ShowUnityADS"));
			game.Do("wait 4");
			Assert.Equal(4, Game.Get<Manager>("Manager").iBallCount);
			Assert.True(GameObject.Find("Bonus").activeSelf);
			Assert.Contains("animator BallCount BallCount=4", game.Do("send Bonus Bonus_Ball"));
		}
	}

	[Fact]
	public void StageWithATipShowsItUntilTheStageIsCompleted()
	{
		using (Game game = new Game()) {
			game.Play(1);
			Assert.True(GameObject.Find("Tip_Icon").activeSelf);
			// Stage1's tip opens on EN_Tip_2 and one next step shows EN_Tip_3. The next step after
			// that removes Canvas_Tip.
			Assert.Equal("EN_Tip_2", Game.Get<Image>("Tip_window").sprite.name);
			game.Do("send Manager ingame_FirstTip_next");
			Assert.Equal("EN_Tip_3", Game.Get<Image>("Tip_window").sprite.name);
			game.Do("send Manager ingame_FirstTip_next");
			Assert.Null(GameObject.Find("Canvas_Tip"));
			// Once Stage1 is completed, a restart still shows Tip_Icon but no longer opens the tip
			// canvas by itself.
			MadLevelProfile.SetCompleted("Stage1", true);
			game.Do("send Options Restart_button", "wait 4");
			Assert.True(GameObject.Find("Tip_Icon").activeSelf);
			Assert.Null(GameObject.Find("Canvas_Tip"));
		}
	}
}
