/*
 * Level-select screen: Escape plays a click and loads Main at once, while Back_Button only fires
 * the Animator's "Back" trigger.
 */
using UnityEngine;

public class Level_Select_Script : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	
		
		//Android Back Key
		if (Input.GetKeyDown (KeyCode.Escape)) {
			
			Audio_Manager_Script.GetAudioManager().Play_SFX("effect_click");
			Application.LoadLevel("Main");
		}
	}

	public void Back_Button(){
	
		Animator anim = this.gameObject.GetComponent<Animator>();
		anim.SetTrigger("Back");
		
	}
	
	public void Go_To_Main(){
		
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_click");
		
	  Application.LoadLevel("Main");
	}
}
