/*
 * Shows a localized request for a store review, with Korean or English sprites chosen from the
 * system language. Accepting opens the app's store page and records Review_state=1 in PlayerPrefs.
 * Both buttons close the dialog through StageSelect_Script, which also reloads the map scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class Review_Script : MonoBehaviour {

	public Image BG;
	public Image ok_button;
	public Image cancel_button;
	public StageSelect_Script pStageSelect_Script;

	// Use this for initialization
	void Start () {
		Localization_Review();
	}

	private void Localization_Review()
	{
		if(Application.systemLanguage == SystemLanguage.Korean)
		{
			BG.sprite = Resources.Load<Sprite>("Review/KR_review");
			ok_button.sprite = Resources.Load<Sprite>("Review/KR_ok");
			cancel_button.sprite = Resources.Load<Sprite>("Review/KR_cancel");
		}
		else
		{
			BG.sprite = Resources.Load<Sprite>("Review/EN_review");
			ok_button.sprite = Resources.Load<Sprite>("Review/EN_ok");
			cancel_button.sprite = Resources.Load<Sprite>("Review/EN_cancel");
		}
		
	}

	public void Review_Button()
	{
		Application.OpenURL("market://details?id=com.jalteren.spacemarble");
		PlayerPrefs.SetInt("Review_state",1);
		pStageSelect_Script.Close_Review();
	}

	public void Cancel_Button()
	{
		pStageSelect_Script.Close_Review();

	}
}
