/*
 * Runs one stage of the marble game. Start picks a zero-based row from the level-manager argument,
 * or from the test ID, reads that row of the stage CSV, and sets the goal, map size, camera, ball
 * count and star thresholds from it. Each frame, Update spins the light, grows the background
 * until it reaches full scale and then reveals the stage, and checks iObjectiveTotal against the
 * three star thresholds; Marble objects raise that total through ObjectiveCount. Result_Check adds
 * the bonus to the score and calls MarkLevel, which saves stars and completion to the level
 * profile and starts StagePropertyCheck.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using TapjoyUnity;

	public class Manager : MonoBehaviour
{
    ///
    /// Test stage
    /// 
    public bool TestStage;
    /// <summary>
    /// One-based stage number used in place of the level-manager argument when TestStage is set;
    /// Start subtracts one to get the data row.
    /// </summary>
    public int TestStageID;

    ///
    /// Stage Properties Variables
    /// 
    int StageID;
    public int chapter;
    public int stage;
    public int mode;
    public int mapsize;
    public int tip_number;
    public int marble1;
    public int marble2;
    public int marble3;
    public int obstacle1;
    public int obstacle2;
    public int obstacle3;

    ///
    /// Stage Score variables
    /// 
    public int star1;
	public int star2;
	public int star3;
	public int iBestScore;
	public int iScore;
	public int iBonusScore;
	public int iTotalScore;
	public int iMarble;
	public int iObstacle;
	/// <summary>
	/// Raised to 4 in Stage_Value_Setting when the extra-ball flag was set. Remove_BallCount
	/// decrements it, and Ingame_Tip_Display opens the tip only while it is above zero.
	/// </summary>
	public int iBallCount = 3;
	/// <summary>
	/// Copied from iMarble in mode 1 or from iObstacle in mode 2 by ObjectiveCount, and compared
	/// with star1, star2 and star3 every frame in Update.
	/// </summary>
	public int iObjectiveTotal;


    ///
    /// Script And Object References
    /// 
    public MarbleShoot pMarbleShoot;
    public Mission_Info_Script pMission_Info_Script;
    public BallCount_Info_Script pBallCount_Info_Script;
    public Result_Script pResult_Script;
    public Stage_Script pStage_Script;
    public GameObject core_light;
    public Camera pCamera;
    public GameObject CoreBG;
	public GameObject Canvas_Tip;
	public GameObject Tip_Icon;
    public GameObject Bonus;

    ///
    /// Mission Achivement Variables
    /// 
    public Image MissionType;
    string s_type; 
    Animator MissionBarAnim;
	/// <summary>
	/// Each flag is set once, when the objective first reaches that star's threshold, so StarGet
	/// runs at most once per star; MarkLevel reads the highest flag that is set.
	/// </summary>
	bool bStar1Get;
	bool bStar2Get ;
	bool bStar3Get ;
	/// <summary>
	/// While true, Update grows CoreBG by 0.01 per frame from its 0.02 start, so it takes 98 frames
	/// to reach 1.
	/// </summary>
	bool bCameraActive;

    ///
    /// Stage Information Screen Variables
    /// 
    public Text StageName;
	public Text t_CurrentScore;
	public Text t_BestScore;
	public Text t_StageScore;
	public Text t_BonusScore;
	public Text t_TotalScore;

    ///
    /// equipment Use Related Variables
    /// 
    public GameObject Wall_Collision;

    ///
    /// Buttons Related Variables
    /// 
    public GameObject ResultButton;

    ///
    /// Mission State Variables
    ///
    bool completed = false;
	/// <summary>
	/// Set by MarkLevel so that Update stops refreshing the mission bar and checking stars once the
	/// result is shown.
	/// </summary>
	bool finished = false;

	/// 
	/// Effect_Manager Script Original
	///
	Effect_Manager_Script pEffectManager;
		
	//Progress Result
	public Animator Start_anim;

	// Reading
	List<Dictionary<string, object>> data;


	// Initial Setting
	void Start () {

        // The background starts tiny so the Update zoom can grow it; quick-start mode in
        // Stage_Value_Setting sets it to full size at once.
        CoreBG.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);
        pEffectManager = GameObject.Find("Effect_Manager").GetComponent<Effect_Manager_Script>();
        if (!TestStage)
        {
            // The argument is parsed as a one-based stage number, so an argument of "5" gives
            // StageID 4.
            StageID = System.Convert.ToInt32(MadLevelManager.MadLevel.arguments) - 1;
        }
        else 
        {
            StageID = TestStageID - 1;
        }
        
        StageName.text = "Stage " + (StageID + 1);

		// The table must be loaded before Stage_Value_Setting, which indexes it by StageID.
		data = CSVReader.Read ("SpaceMarble_Stage");

		Stage_Value_Setting(StageID);

	}

	// Update Loop
	void Update () {

		// Turns 10 degrees per second around z, independent of frame rate.
		core_light.transform.Rotate (0, 0, -Time.deltaTime * 10);

		if (bCameraActive) {
			CoreBG.transform.localScale= CoreBG.transform.localScale + new Vector3(0.01f,0.01f,0.01f);
			// Once the scale reaches 1, it is clamped to exactly 1, the zoom stops, and the stage
			// objects are made visible.
			if(CoreBG.transform.localScale.x >= 1)
			{
				CoreBG.transform.localScale = new Vector3(1f,1f,1f);
				bCameraActive = false;
                pStage_Script.VisibleAll();
            }
		}

		if (!finished) {
			pMission_Info_Script.SetMissionBar(iObjectiveTotal);
			// The thresholds are checked independently, so a single large jump in the objective
			// can award several stars in the same frame, each adding 100 bonus.
			if(!bStar1Get &&iObjectiveTotal >= star1)
			{
				bStar1Get = true;
				StarGet(1);
			}
			if(!bStar2Get && iObjectiveTotal >= star2)
			{
				bStar2Get = true;
				StarGet(2);
			}
			if(!bStar3Get && iObjectiveTotal >= star3)
			{
				bStar3Get = true;
				StarGet(3);
			}
		}
        t_CurrentScore.text = iScore.ToString("0");

    }
    /// <summary>
    /// Called from Marble.Change_Blue after it increments iMarble. In mode 2 the total follows
    /// iObstacle instead, and any other mode leaves the total unchanged.
    /// </summary>
    public void ObjectiveCount() {
		if (mode == 1){
			iObjectiveTotal = iMarble;
		}
		if(mode == 2){
			iObjectiveTotal = iObstacle;
		}
	}

	/// <summary>
	/// Only the highest star reached counts. Three stars saves star_1 to star_3, two saves star_1
	/// and star_2, and so on, and each of these cases marks the level completed; with no star, only
	/// the fail animation and the Star0 event run. PlayCount is tracked in every case.
	/// </summary>
	void MarkLevel() {
		finished = true;

	    t_BestScore.text = iBestScore.ToString("0");
 		// The stage score is copied from the displayed text, which Update last wrote from iScore.
 		t_StageScore.text = t_CurrentScore.text;
		t_BonusScore.text = iBonusScore.ToString ("0");
		t_TotalScore.text = iTotalScore.ToString ("0");

        if (bStar3Get) {
			pResult_Script.Star_3_Cleared_Animation();
			EarnStar ("star_1");
            EarnStar ("star_2");
            EarnStar ("star_3");
			bCompleted();
            Tapjoy.TrackEvent ("Game", "Star3", stage.ToString ("0"));
		}
        else if (bStar2Get) {
			pResult_Script.Star_2_Cleared_Animation();
			EarnStar ("star_1");
            EarnStar ("star_2");
			bCompleted();
            Tapjoy.TrackEvent ("Game", "Star2", stage.ToString ("0"));
        }
        else if (bStar1Get) {
			pResult_Script.Star_1_Cleared_Animation();
			EarnStar ("star_1");
			bCompleted();
            Tapjoy.TrackEvent ("Game", "Star1", stage.ToString ("0"));
        }
        else {
			pResult_Script.Fail_Animation();
			Tapjoy.TrackEvent ("Game", "Star0", stage.ToString ("0"));
		}
    
        Tapjoy.TrackEvent ("Game", "PlayCount", stage.ToString ("0"));

		//Carousel
		StartCoroutine("StagePropertyCheck");


	}
	/// <summary>
	/// Marks the run as a success for the best-score check, then updates level progress through
	/// MarkLevelCompleted.
	/// </summary>
	void bCompleted(){
		completed = true;
		MarkLevelCompleted();
	}

	/// <summary>
	/// Coroutine started by MarkLevel. It sets the previous and next buttons at once, records a new
	/// best after 1.5 s, shows the result button after another 1 s, and 0.5 s later runs the ad
	/// check unless three stars were earned.
	/// </summary>
	IEnumerator StagePropertyCheck(){

		//  HideIf<- interactablityIf
		if (StageID == 0) {
			pResult_Script.Invisible_previous_button();
		}
		
        //  LockIf - CompleteIf
		MadLevelManager.MadLevelConfiguration.Level level = MadLevelManager.MadLevel.activeConfiguration.FindPreviousLevel(MadLevelManager.MadLevel.currentLevelName);
		
		// A null level, meaning there is no previous level, leaves the button as it is.
		if (level != null && MadLevelManager.MadLevelProfile.IsLocked(level.name)) {
			pResult_Script.Disable_previous_button();
		}
		
		// Next is disabled only when the level is neither completed nor holds star_1. Every 15th
		// stage skips SetCompleted, but EarnStar has already saved star_1, so any star still keeps
		// next enabled.
		if(!MadLevelManager.MadLevelProfile.IsCompleted(MadLevelManager.MadLevel.currentLevelName)) {
			if(!MadLevelManager.MadLevelProfile.GetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_1")){
				pResult_Script.Disable_next_button();
			}
		}


        yield return new WaitForSeconds(1.5f);

		//Record BestScore
		if (completed && iTotalScore > iBestScore ) {
			iBestScore = iTotalScore;
			t_BestScore.text = iBestScore.ToString ("0");

			pResult_Script.Active_NewMark ();
			WriteBestScore (iBestScore);
		} 

		yield return new WaitForSeconds(1f);
		ResultButton.SetActive (true);

		yield return new WaitForSeconds(0.5f);
		if (!bStar3Get) {
			pResult_Script.CheckUnityADS();	
			}
		}

	/// <summary>
	/// Each cell is unboxed with (int), so it must be stored as an int or the cast throws. The
	/// order of steps matters: the thresholds and the mission image both read mode, and the
	/// quick-start block must come after bCameraActive is set so it can cancel the zoom.
	/// </summary>
	void Stage_Value_Setting(int StageID){

		//Read Stage Value
		chapter = (int)data [StageID] ["Chapter"];
		stage = (int)data [StageID] ["Stage"];
		mode = (int)data [StageID] ["Mode"];
		mapsize = (int)data [StageID] ["MapSize"];
		tip_number = (int)data [StageID] ["Tip"];
		marble1 = (int)data [StageID] ["Marble1"];
		marble2 = (int)data [StageID] ["Marble2"];
		marble3 = (int)data [StageID] ["Marble3"];
		obstacle1 = (int)data [StageID] ["Obstacle1"];
		obstacle2 = (int)data [StageID] ["Obstacle2"];
		obstacle3 = (int)data [StageID] ["Obstacle3"];

        //Objective
		if (mode == 1) {
			star1 = marble1;
			star2 = marble2;
			star3 = marble3;
		} else if (mode == 2) {
			star1 = obstacle1;
			star2 = obstacle2;
			star3 = obstacle3;
		}

        //Bonus
        if (Static_Manager_Script.GetStaticManager().m_bExtraBall)
        {
            // The flag is cleared here, so the extra ball applies to one stage only.
            Static_Manager_Script.GetStaticManager().m_bExtraBall = false;
            iBallCount = 4;
            Bonus.SetActive(true);
        }

		//Set a map size
		Wall_Collision.transform.localScale = new Vector3 (mapsize / 4f, mapsize / 4f, mapsize / 4f);

        //Check the game mode and write the mission.	
        Mission_Type_Image();

        //Set Camera Size
        pCamera.orthographicSize = mapsize;
	
		//Start_anim
		Start_anim.SetTrigger("Start");
		
		//set start camera animation
		bCameraActive = true;

        //Set bumpy wall & Set marble power
        pMarbleShoot.TouchColliderSetting(mapsize);
        // PowerSetting receives the map size; Marble.Start later copies MarbleShoot.power as its
        // shot force.
        pMarbleShoot.PowerSetting (mapsize);

		//Show goal screen
		pMission_Info_Script.MissionType(mode);
       
		// LevelManager Score Call
		iBestScore = MadLevelManager.MadLevelProfile.GetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "BestScore");

        //Show Earned Star
        Earned_Star_Display();

        //test code
        Debug.Log ("chapter: " + chapter + " , stage: " + stage  + " , mode: "+ mode + " , mapsize : " + mapsize);

        // The best score is already read from the profile above, so it is ready by the time
        // MarkLevel and StagePropertyCheck run.
        pStage_Script.Initialize_Stage (StageID);

        //Setting MissionBar
        pMission_Info_Script.SetMissionBar (iObjectiveTotal);

		//When on the Quick start mod 
		if (Static_Manager_Script.GetStaticManager ().m_bQuick_Start_Mode) {
			// Cancels the zoom started above, showing the full background and the stage at once.
			CoreBG.transform.localScale = new Vector3(1f,1f,1f);
			bCameraActive = false;
			pStage_Script.VisibleAll();
		}

		//Stage Record
		Static_Manager_Script.GetStaticManager ().SetPlayStage (stage);
	}

	/// <summary>
	/// Refreshes the ball display with the current count and plays the absorb effect at the object
	/// named cover_effect.
	/// </summary>
	public void Bonus_BallCount(){
        pBallCount_Info_Script.Set_BallCount(iBallCount);
        
        Transform ball = GameObject.Find("cover_effect").GetComponent<Transform>();
        pEffectManager.Play_Effect("MarbleAbsorb", ball.position);
        Audio_Manager_Script.GetAudioManager ().Play_SFX ("effect_perfect");

    }

    /// <summary>
    /// Shows the highest saved star count, checking 3, then 2, then 1; if none is saved, nothing is
    /// shown.
    /// </summary>
    void Earned_Star_Display()
    {
        if (MadLevelManager.MadLevelProfile.GetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_3")){
            pMission_Info_Script.StarEarned_Display(3);
        }
       else if(MadLevelManager.MadLevelProfile.GetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_2")) {
            pMission_Info_Script.StarEarned_Display(2);
        }
       else if(MadLevelManager.MadLevelProfile.GetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, "star_1")) {
            pMission_Info_Script.StarEarned_Display(1);
        }
    }

    /// <summary>
    /// For example, mode 2 on a Korean system loads Mission_Type/KR_Mission_Black. In other modes
    /// s_type keeps its previous value.
    /// </summary>
    void Mission_Type_Image()
    {

        if (mode == 1) {
			s_type =  "Red";
		} else if (mode == 2) {
			s_type =  "Black";
		}

        if (Application.systemLanguage == SystemLanguage.Korean)
        {
            MissionType.sprite = Resources.Load<Sprite>("Mission_Type/KR_Mission_" + s_type);
        }
        else
        {
            MissionType.sprite = Resources.Load<Sprite>("Mission_Type/EN_Mission_" + s_type);
        }
        
    }

    /// <summary>
    /// Called from Spawn_Ball. It shows the tip icon when the stage has a tip, and opens the tip
    /// panel automatically only until the level is completed.
    /// </summary>
    public void Ingame_Tip_Check()
    {
		if (tip_number != 0) {
			Tip_Icon.SetActive (true);
			//The screen will expand in the beginning
			if(!MadLevelManager.MadLevelProfile.IsCompleted(MadLevelManager.MadLevel.currentLevelName)){
                 Ingame_Tip_Display();
            	}

		}
	}

    /// <summary>
    /// Tip_Script must be on this same GameObject.
    /// </summary>
    public void Ingame_Tip_Display() {
        if (iBallCount > 0) {
            Audio_Manager_Script.GetAudioManager ().Play_SFX ("effect_open");
            Tip_Script pTip_Script  = this.gameObject.GetComponent<Tip_Script> ();
            pTip_Script.Ingame_Tip_Check (tip_number);
            Canvas_Tip.SetActive (true);

        }
    }

    public void Ingame_Tip_Close() {
        Audio_Manager_Script.GetAudioManager ().Play_SFX ("effect_close");
        Canvas_Tip.SetActive (false);
    }

	public void Collect_Ball() {
		pEffectManager.Play_Effect ("ForceField", transform.position);
	}
	
	/// <summary>
	/// Reads columns Slot1 to Slot12 from this stage's row into a 12-element array, passes it to
	/// MarbleShoot, then runs the tip check.
	/// </summary>
	public void Spawn_Ball(){
		int[] t_array = new int[12];

		for (int i=0; i<12; i++) {
			t_array [i] = (int)data [StageID] ["Slot" + (i + 1)];
		}
		pMarbleShoot.SpawnBall (t_array);
		Ingame_Tip_Check ();

    }

    public void Remove_BallCount()
    {
        iBallCount--;
        pBallCount_Info_Script.Remove_BallCount(iBallCount);
    }

    /// <summary>
    /// Each star adds 100 to the bonus, so three stars give 300, which Result_Check adds to the
    /// score.
    /// </summary>
    void StarGet(int istar) {
		iBonusScore += 100;
        Debug.Log("Star" + istar + "Get");
        pMission_Info_Script.Mission_Complete_Animation(istar);
    }

    void EarnStar(string name) {
		MadLevelManager.MadLevelProfile.SetLevelBoolean(MadLevelManager.MadLevel.currentLevelName, name, true);
	}

	/// <summary>
	/// Stages 15, 30 and other multiples of 15 return before SetCompleted and before the next level
	/// is unlocked.
	/// </summary>
	void MarkLevelCompleted() {
		if (stage % 15 == 0) {
			return; //Next chapter's first stage is locked
		}
		MadLevelManager.MadLevelProfile.SetCompleted(MadLevelManager.MadLevel.currentLevelName, true);
		
		MadLevelManager.MadLevelConfiguration.Level nextLevel = MadLevelManager.MadLevel.activeConfiguration.FindNextLevel(MadLevelManager.MadLevel.currentLevelName);
		if (nextLevel != null) {
			MadLevelManager.MadLevelProfile.SetLocked(nextLevel.name, false);
		}
	}

	void WriteBestScore(int score) {
		MadLevelManager.MadLevelProfile.SetLevelInteger(MadLevelManager.MadLevel.currentLevelName, "BestScore", score);
	}

    /// <summary>
    /// The total must be set before MarkLevel and StagePropertyCheck read it; for example, a score
    /// of 1200 plus a bonus of 200 gives 1400.
    /// </summary>
    public void Result_Check()
    {
        iTotalScore = iScore + iBonusScore;
        MarkLevel();
    }
}
