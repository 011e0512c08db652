/*
 * Each frame scales this object by screen size over 480x800, so a 720x1280 screen gives 1.5 by
 * 1.6.
 */
using UnityEngine;

public class AutoScale : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

	void Update(){

		float scaleWidth = Screen.width / 480.0f;
		float scaleHeight = Screen.height / 800.0f;
		
		
		gameObject.transform.localScale = new Vector3(scaleWidth, scaleHeight, 1);
		
	}
}
