using UnityEngine;
using UnityEngine.UI;
using System;

public class Main_Script : MonoBehaviour {
	public Text Version;
	
	// Use this for initialization
	void Start () {
		Version.text = "Ver " + CurrentBundleVersion.version; //국제화를 위해 텍스트 삽입 방식 변경
	}
	
	// Update is called once per frame
	void Update () {
		//If you want to turn on/off using AdCrony_Plugin.
		if (Input.GetKeyDown (KeyCode.Escape)) { 
			
			if (Application.systemLanguage == SystemLanguage.Korean) {
				AdCrony_Manager_Script.GetAdCronyManager().SetData ("YOUR_ADCRONY_APP_ID", "YOUR_ADCRONY_SLOT_ID","종료 하시겠습니까?","종료","취소");
			} else {
				AdCrony_Manager_Script.GetAdCronyManager().SetData ("YOUR_ADCRONY_APP_ID", "YOUR_ADCRONY_SLOT_ID","Do you want to quit the game?","Quit","Cancel");
			}

			// Without this check each press would add another handler.
			if(AdCrony_Manager_Script.GetAdCronyManager().Is_onLeft_Click_Event() == false) //이벤트 중복 방지.
			{
				AdCrony_Manager_Script.GetAdCronyManager ().onLeft_Click_Event += new AdCrony_Manager_Script.onLeft_Click (onLeft_Click_AdCrony);
			}
			AdCrony_Manager_Script.GetAdCronyManager ().Show_AdCrony_Type3();
		}
	}
	
	/// <summary>
	/// The left button ("Quit") exits the app.
	/// </summary>
	public void onLeft_Click_AdCrony()
	{
		//AdCrony_Plugin에서 [종료]버튼을 클릭했을 때 실행되는 함수.
		Application.Quit ();
	}
	
	public void Start_Button(){

		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_click");
		Application.LoadLevel("LevelSelect");
	}
	
	public void Go_To_LevelSelect(){
		Application.LoadLevel("LevelSelect");
	}
}
