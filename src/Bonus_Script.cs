using UnityEngine;

public class Bonus_Script : MonoBehaviour {

	/// <summary>
	/// Must be assigned in the Inspector; Bonus_Ball is probably fired from an animation event.
	/// </summary>
	public Manager g_manager;
	// Use this for initialization
	void Start () {
	
	}
	
	public void Bonus_Ball(){
		
		g_manager.Bonus_BallCount();
	
	
	}
}
