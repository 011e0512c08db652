using UnityEngine;

public class Logo_Script : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		// Creates the persistent manager at the first scene; the result is not used.
		Static_Manager_Script.GetStaticManager ();
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayLogoSound()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_logo");
	}
	
	public void MainScene()
	{
		Application.LoadLevel("Main");
	}
}
