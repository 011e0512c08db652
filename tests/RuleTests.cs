/*
 * Checks one rule, branch or error path of the game per test. Play places obstacles from layout
 * lines and waits for the first shot to be armed. Fire shoots and renames the fired marbles shot1,
 * shot2 and so on in slot order. "hit" and "enter" commands then name the two touching objects.
 * Some tests set Manager fields or call methods such as ObjectiveCount, SetMissionBar or FindSlot
 * directly, to reach a branch without playing up to it.
 */
using MadLevelManager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	/// <summary>
	/// Looks up a Marble by object name, so it fails with a null reference if the name is not
	/// found.
	/// </summary>
	static Marble Marble(string name)
	{
		return Game.Get<Marble>(name);
	}

	[Fact]
	public void ThunderDestroysAnObstacleOnceAndHealTurnsOneIntoARedMarble()
	{
		using (Game game = new Game()) {
			game.Play(4, "Black_Marble_Small 0 3", "Black_Marble_Large 0 -3");
			game.Fire();
			// The fired shot2 hides its own renderer when it hits the small black marble.
			game.Do("hit shot2 Black_Marble_Small");
			Assert.False(Game.Get<SpriteRenderer>("shot2").enabled);
			game.Do("enter Thunder_Explosion(Clone) Black_Marble_Small");
			// A second explosion on the same obstacle reports that it has no enabled colliders.
			// The obstacle is counted once: one obstacle, 100 points, one objective.
			Assert.Contains("no enabled colliders", game.Do("enter Thunder_Explosion(Clone) Black_Marble_Small"));
			Manager manager = Game.Get<Manager>("Manager");
			Assert.Equal(1, manager.iObstacle);
			Assert.Equal(100, manager.iScore);
			Assert.Equal(1, manager.iObjectiveTotal);
			// The heal explosion hides the large black marble and clones a Red_Marble_Normal in
			// its place.
			game.Do("hit shot3 Black_Marble_Large", "enter Heal_Explosion(Clone) Black_Marble_Large");
			Assert.False(Game.Get<SpriteRenderer>("Black_Marble_Large").enabled);
			Assert.True(Marble("Red_Marble_Normal(Clone)").bRed);
		}
	}

	[Fact]
	public void MagnetBlastTurnsRedsBlueAndSuperClearsWhatItTouches()
	{
		using (Game game = new Game()) {
			game.Play(2, "Red_Marble_Normal 2 2");
			game.Fire();
			// On stage 2, shot3 entering the red marble leaves it red. Only the explosion clone
			// that follows turns it blue.
			game.Do("enter shot3 Red_Marble_Normal");
			Assert.True(Marble("Red_Marble_Normal").bRed);
			game.Do("enter Magnet_Explosion(Clone) Red_Marble_Normal");
			Assert.True(Marble("Red_Marble_Normal").bBlue);
		}
		// A second Game gives stage 8 its own prefs file and printed output.
		using (Game game = new Game()) {
			game.Play(8, "Red_Marble_Normal 2 2");
			game.Fire();
			// Here shot3 entering the red marble plays the explosion sound and removes it, and
			// then shot3 also hides shot1 when it enters it.
			Assert.Contains("sound effect_explosion", game.Do("enter shot3 Red_Marble_Normal"));
			Assert.Null(GameObject.Find("Red_Marble_Normal"));
			game.Do("enter shot3 shot1");
			Assert.False(Game.Get<SpriteRenderer>("shot1").enabled);
		}
	}

	[Fact]
	public void TeleportSendsAMarbleToItsPartnerOrKeepsItWhenAlone()
	{
		using (Game game = new Game()) {
			game.Play(1, "Teleport_1 3 3", "Teleport_1 -3 -3", "Teleport_2 4 0");
			game.Fire();
			// Teleport_1 has a partner, so shot1 ends within 0.2 of the other one at (-3, -3).
			Assert.Contains("sound effect_teleport", game.Do("enter shot1 Teleport_1"));
			Assert.InRange(Vector3.Distance(GameObject.Find("shot1").transform.position, new Vector3(-3f, -3f, 0f)), 0f, 0.2f);
			// Teleport_2 has no partner, so shot2 stays where it entered at (4, 0).
			game.Do("enter shot2 Teleport_2");
			Assert.InRange(Vector3.Distance(GameObject.Find("shot2").transform.position, new Vector3(4f, 0f, 0f)), 0f, 0.2f);
			// The deadzone removes shot3, and after 2 s a marble is back in Slot_3.
			game.Do("enter shot3 deadzone", "wait 2");
			Assert.Null(GameObject.Find("shot3"));
			Assert.NotNull(GameObject.Find("Slot_3").GetComponentInChildren<Marble>());
		}
	}

	[Fact]
	public void PickUpsChangeSpeedAndSizeOnceAndTheArrowRedirects()
	{
		using (Game game = new Game()) {
			game.Play(1, "fastball 2 0", "largeball 0 2", "arrow 3 3");
			game.Fire();
			Rigidbody2D body = Game.Get<Rigidbody2D>("shot1");
			float speed = body.velocity.magnitude;
			game.Do("enter shot1 fastball");
			// Both expectations carry the same 0.98 factor, so the second fastball adds no further
			// 1.5. For example, speed 10 becomes 14.7 and then 14.406.
			Assert.Equal(speed * 1.5f * 0.98f, body.velocity.magnitude, 2);
			speed = body.velocity.magnitude;
			game.Do("enter shot1 fastball");
			Assert.Equal(speed * 0.98f, body.velocity.magnitude, 2);
			game.Do("enter shot2 largeball");
			Assert.Equal(1.5f, GameObject.Find("shot2").transform.localScale.x);
			// The arrow turns shot3 straight up: no x speed and more than 7 upward.
			game.Do("enter shot3 arrow");
			Assert.Equal(0f, Game.Get<Rigidbody2D>("shot3").velocity.x, 2);
			Assert.True(Game.Get<Rigidbody2D>("shot3").velocity.y > 7f);
		}
	}

	[Fact]
	public void HazardsTakeBlueMarblesAndTooManyBouncesSlowOne()
	{
		using (Game game = new Game()) {
			game.Play(1, "pre_blackhole 3 0", "laser_1 -3 0 fStartDelay=0 bConstant=true", "laser_1 -3 3", "pre_comet 0 4");
			game.Fire();
			// The black hole turns off shot1's collider, pulls it at 7 to 7.5, and within a
			// further second shrinks its scale below 0.1.
			game.Do("enter shot1 pre_blackhole", "wait 0.2");
			Marble pulled = Marble("shot1");
			Assert.False(pulled.collider2D.enabled);
			Assert.InRange(pulled.rigidbody2D.velocity.magnitude, 7f, 7.5f);
			game.Do("wait 1");
			Assert.True(pulled.transform.localScale.x < 0.1f);

			// The constant laser's beam object, named Laser, hides shot2 on contact.
			game.Do("enter shot2 Laser");
			Assert.False(Game.Get<SpriteRenderer>("shot2").enabled);
			// Drag stays at 1 through 31 wall hits; the 32nd hit raises it to 2.
			for (int i = 0; i < 31; i++) {
				game.Do("hit shot3 Wall_Top");
			}
			Assert.Equal(1f, Game.Get<Rigidbody2D>("shot3").drag);
			game.Do("hit shot3 Wall_Top");
			Assert.Equal(2f, Game.Get<Rigidbody2D>("shot3").drag);
			// The comet hides shot3 and is itself removed.
			game.Do("enter pre_comet shot3");
			Assert.False(Game.Get<SpriteRenderer>("shot3").enabled);
			Assert.Null(GameObject.Find("pre_comet"));
		}
	}

	[Fact]
	public void LaserPairFiresOneBeamBetweenThemAfterItsDelay()
	{
		using (Game game = new Game()) {
			game.Play(1, "laser_3 -2 0 fStartDelay=0.5", "laser_3 2 0");
			LaserLine_Script[] lasers = (LaserLine_Script[])Object.FindObjectsOfType(typeof(LaserLine_Script));
			Assert.Equal(2, lasers.Length);
			// Of the pair, only the first laser script is enabled; it drives the single beam.
			Assert.True(lasers[0].enabled);
			Assert.False(lasers[1].enabled);
			Assert.Contains("sound effect_laser", game.Do("wait 1"));
			LineRenderer line = Game.Get<LineRenderer>("Laser");
			// After the 0.5 s delay the beam runs from one laser to the other, and the collider
			// width is their distance: 2 - (-2) = 4.
			Assert.Equal("(-2, 0)", line.positions[0].ToString());
			Assert.Equal("(2, 0)", line.positions[1].ToString());
			Assert.Equal(4f, Game.Get<BoxCollider2D>("Laser").size.x, 3);
		}
	}

	[Fact]
	public void StickSnapsToEachQuarterTurnOnTheSideItTurns()
	{
		using (Game game = new Game()) {
			game.Play(1, "Stick_small 0 3 fStartDelay=0.1 fRotationSpeed=300 fStayTime=10", "Stick_small 2 3 fStartDelay=0.1 fRotationSpeed=300 fStayTime=10 bLeft=true");
			Stick_Script[] sticks = (Stick_Script[])Object.FindObjectsOfType(typeof(Stick_Script));
			Transform right = System.Array.Find(sticks, s => !s.bLeft).transform;
			Transform left = System.Array.Find(sticks, s => s.bLeft).transform;
			// Both sticks start a quarter turn away from 180, the right one at 270 and the left
			// one at 90. After the 10 s stay, each has turned 90 degrees its own way to 180.
			Assert.Equal(270f, right.eulerAngles.z, 3);
			Assert.Equal(90f, left.eulerAngles.z, 3);
			game.Do("wait 10");
			Assert.Equal(180f, right.eulerAngles.z, 3);
			Assert.Equal(180f, left.eulerAngles.z, 3);
		}
	}

	[Fact]
	public void LayoutOfNineDescendantsIsStillRevealedAndFillsTheSlots()
	{
		using (Game game = new Game()) {
			string[] layout = new string[8];
			for (int i = 0; i < 8; i++) {
				// Eight reds at x = -4 to 3 on y = 2.
				layout[i] = "Red_Marble_Normal " + (i - 4) + " 2";
			}
			game.Play(1, layout);
			// The eight placed marbles plus one more make nine descendants under Stage, and each
			// marble must still be shown.
			Assert.Equal(9, GameObject.Find("Stage").transform.CountDecendants());
			foreach (Marble red in (Marble[])Object.FindObjectsOfType(typeof(Marble))) {
				Assert.True(red.renderer.enabled);
			}
			Assert.Equal(3, GameObject.Find("Core").GetComponentsInChildren<Marble>().Length);
		}
	}

	[Fact]
	public void SeveralStarsInOneFrameEachAddTheirBonus()
	{
		using (Game game = new Game()) {
			game.Play(1);
			Manager manager = Game.Get<Manager>("Manager");
			// Setting iMarble to 3 and counting once reaches more than one star threshold in the
			// same frame.
			manager.iMarble = 3;
			manager.ObjectiveCount();
			string text = game.Do("wait 0.02");
			Assert.Contains("log Star1Get", text);
			Assert.Contains("log Star3Get", text);
			// Both Star1Get and Star3Get are logged, and the bonus counts every star reached, not
			// only the last.
			Assert.Equal(300, manager.iBonusScore);
		}
	}

	[Fact]
	public void FifteenthStageKeepsStarsAndBestScoreButNeitherCompletesNorUnlocks()
	{
		using (Game game = new Game()) {
			game.Play(15);
			Manager manager = Game.Get<Manager>("Manager");
			// One objective is enough for one star on Stage15.
			manager.iMarble = 1;
			manager.ObjectiveCount();
			game.Shoot();
			game.Shoot();
			string text = game.Shoot() + game.Do("wait 4");
			Assert.Contains("animator Result Cleared1", text);
			Assert.True(MadLevelProfile.GetLevelBoolean("Stage15", "star_1"));
			// The star and the best score of 100 are saved, yet Stage15 is not completed and
			// Stage16 stays locked. Next is still allowed.
			Assert.False(MadLevelProfile.IsCompleted("Stage15"));
			Assert.True(MadLevelProfile.IsLocked("Stage16"));
			Assert.Equal(100, MadLevelProfile.GetLevelInteger("Stage15", "BestScore"));
			Assert.True(Game.Get<Button>("Next").interactable);
			text = game.Do("send Result Press_next_button", "wait 0.1");
			// Next from Stage15 opens the map focused on Stage16. Later exits from Stage1 print no
			// such line, so the focus is used only once.
			Assert.Contains("layout the map looks at Stage16", text);
			game.Do("send StageSelect Close_Tutorial");
			Assert.DoesNotContain("looks at", game.Do("level Stage1", "wait 0.1", "send Options Exit_button", "wait 0.1"));
		}
	}

	[Fact]
	public void FailedStageDisablesNextAndKeepsNoBestScore()
	{
		using (Game game = new Game()) {
			game.Play(3);
			// A forced score of 500 on a failed stage saves no best score, and both Next and
			// Previous are turned off.
			Game.Get<Manager>("Manager").iScore = 500;
			game.Shoot();
			game.Shoot();
			string text = game.Shoot() + game.Do("wait 4");
			Assert.Contains("animator Result Fail", text);
			Assert.Equal(0, MadLevelProfile.GetLevelInteger("Stage3", "BestScore"));
			Assert.False(Game.Get<Button>("Next").interactable);
			Assert.False(Game.Get<Button>("Previous").interactable);
		}
	}

	[Fact]
	public void MissionBarFillsInThreePieces()
	{
		using (Game game = new Game()) {
			game.Play(1);
			Manager manager = Game.Get<Manager>("Manager");
			Mission_Info_Script mission = Game.Get<Mission_Info_Script>("Mission_Info");
			manager.star1 = 10;
			manager.star2 = 20;
			manager.star3 = 40;
			// With thresholds 10, 20 and 40, the bar fills in three pieces. Counts 0 to 10 fill 0
			// to 0.5, counts 10 to 20 fill 0.5 to 0.75, and counts 20 to 40 fill 0.75 to 1. For
			// example, 30 gives 0.75 + 10/20 × 0.25 = 0.875. Fill stays at 1 above 40.
			float[] expected = { 0f, 0.25f, 0.5f, 0.625f, 0.875f, 1f, 1f };
			int[] counts = { 0, 5, 10, 15, 30, 40, 50 };
			for (int i = 0; i < counts.Length; i++) {
				mission.SetMissionBar(counts[i]);
				Assert.Equal(expected[i], mission.image_MissionBar.fillAmount, 4);
			}
			// The text shows the raw count over the last threshold, even past it.
			Assert.Equal("50/40", Game.Shown("Mission_Total"));
		}
	}

	[Fact]
	public void FreeSlotSearchTakesTheNearestOfTheFirstTwelveThenTheRestThenNone()
	{
		using (Game game = new Game()) {
			game.Play(1, "Red_Marble_Normal -0.6 0");
			MarbleShoot shoot = Game.Get<MarbleShoot>("Core");
			Transform red = GameObject.Find("Red_Marble_Normal").transform;
			// The red at (-0.6, 0) is nearest Slot_7 among the first twelve slots, so the blue
			// marble goes there.
			shoot.FindSlot(red);
			Assert.Equal("blue_marble_normal", GameObject.Find("Slot_7").transform.GetChild(0).name);
			for (int i = 0; i < 8; i++) {
				shoot.FindSlot(red);
			}
			// After eight more calls the first twelve slots are full, and Slot_21 is still empty.
			Assert.Equal(0, GameObject.Find("Slot_21").transform.childCount);
			shoot.FindSlot(red);
			// The next call goes to the remaining slots, and Slot_21 is the nearest of them.
			Assert.Equal(1, GameObject.Find("Slot_21").transform.childCount);
			for (int i = 0; i < 20; i++) {
				shoot.FindSlot(red);
			}
			// Twenty more calls leave Core at 28 marbles. Once every slot is full, further calls
			// place nothing.
			Assert.Equal(28, GameObject.Find("Core").GetComponentsInChildren<Marble>().Length);
		}
	}

	[Fact]
	public void SoundEffectPlaysAtMostOnceATenthOfASecond()
	{
		using (Game game = new Game()) {
			game.Boot();
			Assert.Contains("sound effect_click", game.Do("send Audio_Manager Play_SFX effect_click"));
			// Repeating effect_click at once prints nothing, while a different clip, effect_open,
			// still plays.
			Assert.Equal("sound effect_open", game.Do("send Audio_Manager Play_SFX effect_click", "send Audio_Manager Play_SFX effect_open").Trim());
			// After a further 0.06 s wait, effect_click plays again.
			Assert.Contains("sound effect_click", game.Do("wait 0.06", "send Audio_Manager Play_SFX effect_click"));
		}
	}

	[Fact]
	public void PlayCountCountsRepeatsAndLastStageOnlyRises()
	{
		using (Game game = new Game()) {
			game.Boot();
			Assert.Contains("tapjoy SetUserLevel 3", game.Do("send Static_Manager SetPlayStage 3"));
			// Repeating the same stage reports no new level and raises the play count to 2.
			Assert.DoesNotContain("SetUserLevel", game.Do("send Static_Manager SetPlayStage 3"));
			Static_Manager_Script manager = Static_Manager_Script.GetStaticManager();
			Assert.Equal(2, manager.GetPlayStage_Count());
			Assert.DoesNotContain("SetUserLevel", game.Do("send Static_Manager SetPlayStage 2"));
			// A lower stage resets the count to 1 but leaves LastStage at 3.
			Assert.Equal(1, manager.GetPlayStage_Count());
			Assert.Equal(3, PlayerPrefs.GetInt("LastStage"));
		}
	}

	[Fact]
	public void GateWithoutEnoughStarsSoundsAnErrorAndOpensTheLockPage()
	{
		using (Game game = new Game()) {
			game.Map();
			game.Do("send StageSelect Close_Tutorial");
			// With no stars, tapping Gate2 plays the error sound, opens the lock window and keeps
			// Stage16 locked.
			Assert.Contains("sound effect_error", game.Do("wait 0.2", "tap Gate2", "wait 0.1"));
			Assert.Equal("EN_Tip_12", Game.Get<Image>("Lock_window").sprite.name);
			Assert.True(MadLevelProfile.IsLocked("Stage16"));
		}
	}
}
