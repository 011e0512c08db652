/*
 * In-game buttons: restart reloads GameScene and level select loads Episode1. Opening the option
 * panel pauses the game by setting Time.timeScale to 0, and closing it sets 1 again.
 */
using UnityEngine;

public class GameButton_Script : MonoBehaviour {

	public GameObject Option;

	public void RestartButton(){
	
		Application.LoadLevel("GameScene");
		
	}
	public void LevelSelectButton(){
		
		MadLevelManager.MadLevel.LoadLevelByName("Episode1");
		
	}
	
	
	void OnMouseDown(){
		
		Debug.Log("teset22");
		
		//유니티 S/W
		if( Input.GetMouseButton(0)) {
		
			Debug.Log("click");
			
			
		}
		
	}
	
	public void Open_Option(){
		Time.timeScale = 0.0f;
		
		Option.SetActive(true);
		
	}
	public void Close_Option(){
		Option.SetActive(false);
		Time.timeScale = 1f;
	}
	
}
