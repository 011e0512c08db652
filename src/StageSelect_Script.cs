/*
 * Runs the stage map screen by switching between the main stage-select canvas and the tutorial,
 * tip, review and lock canvases. Opening a window hides the main canvas one frame later, and
 * closing shows it again. Start opens the tutorial until Stage1 is completed and reads a level to
 * focus from the static manager. Update applies that focus once a level layout exists.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class StageSelect_Script : MonoBehaviour {

	public GameObject Canvas_StageSelect;
	public GameObject Canvas_Tip;
	public GameObject Canvas_Tutorial;
	public GameObject Canvas_Review;
	public GameObject Canvas_Lock;
	string m_szSetLookAtLevel;
	// Use this for initialization
	void Start () {

		if(!MadLevelManager.MadLevelProfile.IsCompleted("Stage1"))
		{
			Open_Tutorial();
		}

		m_szSetLookAtLevel = Static_Manager_Script.GetStaticManager().GetLookAtLevel();
	}
	
	// Update is called once per frame
	void Update () {
	
		// The layout may not exist yet when Start runs, so this is retried each frame; clearing
		// the string makes the focus happen only once.
		if (m_szSetLookAtLevel != null) {
			MadLevelManager.MadLevelAbstractLayout layout = MadLevelManager.MadLevelLayout.current;
			if (layout) {
				// go to appropriate level
				layout.LookAtLevel(m_szSetLookAtLevel);
				m_szSetLookAtLevel = null;
			}
		}

	}

	/// <summary>
	/// Waits one frame (yield null) before swapping canvases, so the swap happens on the frame
	/// after the open call.
	/// </summary>
	IEnumerator Open_Window_Coroutine(GameObject Canvas_Open)
	{
		yield return null;
		Canvas_StageSelect.SetActive(false);
		Canvas_Open.SetActive(true);
	}

	public void Open_Tutorial()
	{
		// The tutorial image must sit at Panel/window/Tutorial_window under the canvas.
		Image tutorial_img = Canvas_Tutorial.transform.Find("Panel/window/Tutorial_window").GetComponent<Image>();

		if(Application.systemLanguage == SystemLanguage.Korean)
			tutorial_img.sprite = Resources.Load<Sprite>("Tip/KR_Tip_1");
		else
			tutorial_img.sprite = Resources.Load<Sprite>("Tip/EN_Tip_1");

		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_open");
		StartCoroutine("Open_Window_Coroutine",Canvas_Tutorial);
	}
	public void Close_Tutorial()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_close");
		Canvas_Tutorial.SetActive(false);
		Canvas_StageSelect.SetActive(true);
	}


	public void Open_Lock()
	{
		
		Image lock_img = Canvas_Lock.transform.Find("Panel/window/Lock_window").GetComponent<Image>();

		if(Application.systemLanguage == SystemLanguage.Korean)
			lock_img.sprite = Resources.Load<Sprite>("Tip/KR_Tip_12");
		else
			lock_img.sprite = Resources.Load<Sprite>("Tip/EN_Tip_12");

		StartCoroutine("Open_Window_Coroutine",Canvas_Lock);
	}
	public void Close_Lock()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_close");
		Canvas_Lock.SetActive(false);
		Canvas_StageSelect.SetActive(true);
	}
	public void Open_Tip()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_open");
		StartCoroutine("Open_Window_Coroutine",Canvas_Tip);
	}
	public void Close_Tip()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_close");
		Canvas_Tip.SetActive(false);
		Canvas_StageSelect.SetActive(true);
	}
	public void Open_Review()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_open");
		StartCoroutine("Open_Window_Coroutine",Canvas_Review);
	}
	public void Close_Review()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_close");
		Canvas_Review.SetActive(false);
		Canvas_StageSelect.SetActive(true);
		// Closing the review dialog also reloads the Episode1 scene, not just the canvas.
		MadLevelManager.MadLevel.LoadLevelByName("Episode1");
	}
}
