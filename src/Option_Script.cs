/*
 * Runs the options overlay: it pauses the game by setting Time.timeScale to 0 while open and
 * restores it to 1 before resuming, restarting or exiting. The Escape key toggles the overlay only
 * in GameScene. The BGM and SFX toggles start from the audio manager's saved state, flip it, show
 * or hide a disabled mark and pass the new value back to the audio manager.
 */
using UnityEngine;

public class Option_Script : MonoBehaviour {

	bool bOption_Window = false;
	public GameObject Option;

	Audio_Manager_Script audio_script;
	
	public GameObject bgm_disable;
	public GameObject sfx_disable;

	public bool bbgm_on = true;
	public bool bsfx_on = true;
	Manager g_manager;
	// Use this for initialization
	void Start () {
		g_manager = GameObject.Find("Manager").GetComponent<Manager>(); 
		audio_script = Audio_Manager_Script.GetAudioManager();
		// The local toggles copy the audio manager's state, so the buttons match the current
		// settings on load.
		bbgm_on = audio_script.m_bBGM;
		bsfx_on = audio_script.m_bSFX;
		Initialize_button_state();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(Application.loadedLevelName == "GameScene")
			{
				if(!bOption_Window)
				{
					Open_Option();
				}
				else
				{
					Resume_button();
				}
			}
		}
	}

	void Initialize_button_state()
	{
		if(!bbgm_on)
		{
			bgm_disable.SetActive(true);
		}
		if(!bsfx_on)
		{
			sfx_disable.SetActive(true);
		}
	}

	public void Open_Option()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_click"); 
		bOption_Window = true;
		Time.timeScale = 0.0f;
		Option.SetActive(true);
	}

	//Option_Script control
	public void BGM_button()
	{
		// Time runs at normal speed while the click sound is played. Inside GameScene it is set
		// back to 0 so the game stays paused under the open menu.
		Time.timeScale = 1.0f;
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_click"); 
		if(Application.loadedLevelName == "GameScene")
		{
			Time.timeScale = 0.0f;
		}
		bbgm_on = !bbgm_on;
		bgm_disable.SetActive(!bbgm_on);
		audio_script.BGM_ON_OFF(bbgm_on);
	}

	public void SFX_button()
	{
		Time.timeScale = 1.0f;
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_click");
		if(Application.loadedLevelName == "GameScene")
		{
			Time.timeScale = 0.0f;
		}
		bsfx_on = !bsfx_on;
		sfx_disable.SetActive(!bsfx_on);
		audio_script.SFX_ON_OFF(bsfx_on);
	}

	public void Exit_button()
	{
		Time.timeScale = 1.0f;
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_click");
		// Time scale is restored first, because the loaded scene would otherwise start frozen.
		MadLevelManager.MadLevel.LoadLevelByName("Episode1"); 
	}

	public void Restart_button()
	{
		Time.timeScale = 1.0f;
		// The restart count is logged with the stage number only when a Manager was found in
		// Start.
		if(g_manager){TapjoyUnity.Tapjoy.TrackEvent("Game", "RestartCount", g_manager.stage.ToString("0"), null, 1);}
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_click");
		MadLevelManager.MadLevel.ReloadCurrent();
	}

	public void Resume_button()
	{
		Time.timeScale = 1.0f;
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_click");
		bOption_Window = false;
		Option.SetActive(false);

	}

	public void Close_button()
	{
		Time.timeScale = 1.0f;
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_click");
		bOption_Window = false;
		Option.SetActive(false);
	}
}
