/*
 * Pages through tip images loaded from Resources by system language and page, with a counter such
 * as 3/12. Moving past the last page or closing resets to the first page and tells
 * StageSelect_Script to close the tips.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tip_Script : MonoBehaviour
{
	public Image Tip;
	public Text PageNumber_text;
	public StageSelect_Script pStageSelect_Script;
	int current_page;
	private int TotalTipNumber = 12;
	public Animator anim;
	
	// Use this for initialization
	void Start ()
	{
		if(PageNumber_text){
			Update_Tip();
		}
	}
	
	public void OpenTipPage(){		
		pStageSelect_Script.Open_Tip();
	}
	
	public void NextPage(){
		// Pages run from 0 to 11, so NextPage on page 11 closes instead of advancing.
		if(current_page + 1 < TotalTipNumber){
			Audio_Manager_Script.GetAudioManager().Play_SFX( "effect_click" );				
			current_page += 1;
			Update_Tip();
		}else{
			CloseTipPage();
		}
	}
	
	public void CloseTipPage(){
		current_page = 0;
		Update_Tip();
		pStageSelect_Script.Close_Tip();
	}
	
	void Update_Tip(){
		Localization_Tip();
		// Page index 0 shows 1/12.
		PageNumber_text.text = (current_page + 1) + "/" + TotalTipNumber.ToString("0");
		
	}
	
	/// <summary>
	/// tip_number is one-based: 1 loads page index 0, while 0 sets the page to -1 and loads
	/// nothing.
	/// </summary>
	public void Ingame_Tip_Check(int tip_number){
		current_page = tip_number -1;
		if(tip_number == 0){
		}else if( tip_number == 1 ){
			Localization_Tip();
		}else{
			Localization_Tip();
		}		
	}
	
	public void ingame_FirstTip_next()
	{
		// Only page 1 advances, to page 2; on any other page the in-game tip is closed through the
		// Manager.
		if(current_page == 1)
		{
			Audio_Manager_Script.GetAudioManager().Play_SFX( "effect_click" );	
			current_page +=1;
			Localization_Tip();
		}else
		{
			Manager pManager = GameObject.Find("Manager").GetComponent<Manager>();
			pManager.Ingame_Tip_Close();
		}
	}
	
	void Localization_Tip(){
		if(Application.systemLanguage == SystemLanguage.Korean ){
			// Page index 0 loads Tip/KR_Tip_1, and every other system language uses the EN images.
			Tip.sprite = Resources.Load<Sprite>("Tip/KR_Tip_" + (current_page + 1) );
		}else{
			Tip.sprite = Resources.Load<Sprite>("Tip/EN_Tip_" + (current_page + 1) );
		}
	}
	
}
