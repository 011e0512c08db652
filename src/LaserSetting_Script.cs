/*
 * Per-laser timing values that LaserLine_Script.SettingLaser copies field by field.
 */
using UnityEngine;

public class LaserSetting_Script : MonoBehaviour {

	public bool bConstant;
	public float fStartDelay = 5.0f;
	public float fFireDuration = 10.0f;
	public float fCoolTime = 10.0f;

}
