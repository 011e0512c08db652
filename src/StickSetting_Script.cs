/*
 * Holds stick settings on a level placeholder; Stage_Script copies them into Stick_Script through
 * SettingStick.
 */
using UnityEngine;

public class StickSetting_Script : MonoBehaviour {
	public bool bLeft;
	public float fStartDelay = 5.0f;
	public float fRotationSpeed = 100.0f;
	public float fStayTime = 5.0f;	
}
