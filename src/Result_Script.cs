/*
 * Drives the end-of-stage result panel: the animator is fired through trigger methods, and the
 * other methods play sounds, hide or dim buttons and show the new-record mark. Button handlers
 * navigate to the map, the previous level, a reload or the next level. CheckUnityADS may reveal a
 * rewarded-ad offer, and ShowUnityADS plays it and passes the result to ADS_Complete. That method
 * grants an extra ball unless the ad failed, then reloads the stage. Start loads the offer's
 * Korean or English text sprite.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Advertisements;
using MadLevelManager;

public class Result_Script : MonoBehaviour {

	private Animator ResultAnim;
	public GameObject exit_button;
	public GameObject previous_button;
	public GameObject retry_button;
	public GameObject next_button;
	public GameObject NewMark;
	public Transform Result_Board;

	public GameObject Unity_ADS;
	public Image ADS_TEXT;
	/// <summary>
	/// Set only when the ad offer was shown; Press_retry_button uses it to log that the offer was
	/// passed over.
	/// </summary>
	bool bADS_available = false;
	Manager g_manager;

	// Use this for initialization
	void Start () {
		g_manager = GameObject.Find("Manager").GetComponent <Manager>(); 
		ResultAnim = gameObject.GetComponent<Animator>();
		Localization_ADS();
	}

	public void Fail_Animation()
	{
		ResultAnim.SetTrigger("Fail");
	}

	public void Star_1_Cleared_Animation()
	{
		ResultAnim.SetTrigger("Cleared1");
	}

	public void Star_2_Cleared_Animation()
	{
		ResultAnim.SetTrigger("Cleared2");
	}
	public void Star_3_Cleared_Animation()
	{
		ResultAnim.SetTrigger("Cleared3");
	}
	public void Active_NewMark()
	{
		NewMark.SetActive(true);
	}

	public void Invisible_exit_button()
	{
		exit_button.SetActive(false);
	}

	public void Invisible_previous_button()
	{
		previous_button.SetActive(false);
	}

	public void Invisible_retry_button()
	{
		retry_button.SetActive(false);
	}
	
	public void Invisible_next_button()
	{
		next_button.SetActive(false);
	}


	/// <summary>
	/// Dimmed buttons stay visible at 30% opacity but cannot be pressed, unlike the Invisible_
	/// methods, which hide them.
	/// </summary>
	public void Disable_exit_button()
	{
		exit_button.GetComponent<Image>().color = new Color(1f,1f,1f,0.3f);
		exit_button.GetComponent<Button>().interactable = false;
	}

	public void Disable_previous_button()
	{
		previous_button.GetComponent<Image>().color = new Color(1f,1f,1f,0.3f);
		previous_button.GetComponent<Button>().interactable = false;
	}

	public void Disable_retry_button()
	{
		retry_button.GetComponent<Image>().color = new Color(1f,1f,1f,0.3f);
		retry_button.GetComponent<Button>().interactable = false;
	}

	public void Disable_next_button()
	{
		next_button.GetComponent<Image>().color = new Color(1f,1f,1f,0.3f);
		next_button.GetComponent<Button>().interactable = false;
	}

	public void Press_exit_button()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_click");
		MadLevelManager.MadLevel.LoadLevelByName("Episode1");
	}

	public void Press_previous_button()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_click");
		MadLevelManager.MadLevel.LoadPrevious();
	}

	public void Press_retry_button()
	{
		if(bADS_available)
		{
			TapjoyUnity.Tapjoy.TrackEvent("Unity_ADS","ignore",1);
		}
		TapjoyUnity.Tapjoy.TrackEvent("Game", "RestartCount", g_manager.stage.ToString("0"), null, 1);
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_click");
		MadLevelManager.MadLevel.ReloadCurrent();
	}

	public void Press_next_button()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_click");
		// If the current level is not yet completed, the player is sent back to the map focused on
		// the next level instead of loading it.
		if(!MadLevelProfile.IsCompleted(MadLevel.currentLevelName))
		{
			Static_Manager_Script.GetStaticManager().SetLookAtLevel(MadLevel.GetNextLevelName());
			MadLevelManager.MadLevel.LoadLevelByName("Episode1"); 
		}
		else
		{
			MadLevelManager.MadLevel.LoadNext();
		}
	}

	public void PlaySound_Clear()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_clear"); 
	}
	public void PlaySound_Perfect()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_perfect"); 
	}
	public void PlaySound_Fail()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_fail"); 
	}

	public void PlaySound_StarEffect()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_star"); 
	}





	public void CheckUnityADS()
	{
		// The offer appears only after stage 15, on the third or later play, on a 50% roll
		// (Random.Range(0, 2) returns 0 or 1), and only when an ad is ready.
		if(g_manager.stage>15 && Static_Manager_Script.GetStaticManager().GetPlayStage_Count()>=3 && UnityEngine.Random.Range(0, 2)== 0)
		if (Advertisement.isReady(null))
		{
			bADS_available = true;
			Unity_ADS.SetActive(true);
		}

	}

	public void ShowUnityADS() 
	{
		ShowOptions options = new ShowOptions();
		// pause asks the ad system to pause the game while the ad plays; the callback turns the
		// result into a string for ADS_Complete.
		options.pause = true;
		options.resultCallback = (result) => {
			ADS_Complete(result.ToString());
		};
		Advertisement.Show(null, options);
	}

	public void ADS_Complete(string result)
	{
		// Any result other than "Failed", including a skipped ad, sets m_bExtraBall; the level
		// reloads in every case so the flag takes effect on the next attempt.
		if(result!="Failed")
		{
			TapjoyUnity.Tapjoy.TrackEvent("Unity_ADS","Complete",1);
			Static_Manager_Script.GetStaticManager().m_bExtraBall = true;
		}
		MadLevelManager.MadLevel.ReloadCurrent();
	}

	private void Localization_ADS()
	{
		if(Application.systemLanguage == SystemLanguage.Korean)
		{
			ADS_TEXT.sprite = Resources.Load<Sprite>("UnityADS/KR_ADS");
		}
		else
		{
			ADS_TEXT.sprite = Resources.Load<Sprite>("UnityADS/EN_ADS");
		}
	}
}
