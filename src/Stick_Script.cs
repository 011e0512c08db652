using UnityEngine;
using System.Collections;

public class Stick_Script : MonoBehaviour
{
	public bool bLeft;
	private float fTotalRotation = 0.0f;
	private bool bmove = false;
	public float fStartDelay = 5.0f;
	public float fRotationSpeed = 100.0f;
	public float fStayTime = 5.0f;
	/// <summary>
	/// The target is measured as an absolute z angle, negative when bLeft is false. It advances by
	/// 90 after each stop.
	/// </summary>
	private float fRotationAmount = 90.0f;
	
	// Use this for initialization
	void Start () {
		StartCoroutine("StartDelay");
	}
	
	// Update is called once per frame
	void Update () {
		if(bmove){
			
			// Rotates until the accumulated angle reaches the target. bLeft sets the direction, and
			// the snap below takes the target on that side.
			if(Mathf.Abs( fTotalRotation ) < Mathf.Abs( fRotationAmount ) ){
				float fNowRotation = gameObject.transform.rotation.eulerAngles.z;
				if(bLeft == false){
					gameObject.transform.rotation = Quaternion.Euler(0 , 0 ,fNowRotation + - Time.deltaTime * fRotationSpeed);
				}else{
					gameObject.transform.rotation = Quaternion.Euler(0 , 0 ,fNowRotation + Time.deltaTime * fRotationSpeed);
				}
				
				fTotalRotation += Time.deltaTime * fRotationSpeed;
			}else{
				bmove = false;
				// After a full turn the count wraps back to 0 so the target stays between 90 and
				// 360.
				if(fTotalRotation >= 360){
					fTotalRotation = 0;
					fRotationAmount = 0; 
				}

				fTotalRotation = fRotationAmount;
				// Snaps to the exact target angle to discard the overshoot from the last frame's
				// step.
				gameObject.transform.rotation = Quaternion.Euler(0 , 0 ,bLeft ? fRotationAmount : -fRotationAmount);
				fRotationAmount = fRotationAmount + 90;
				StartCoroutine("RotateCoolTime");
			}
		}
	}
	
	private IEnumerator StartDelay(){
		yield return new WaitForSeconds(fStartDelay);
		bmove = true;
	}
	
	private IEnumerator RotateCoolTime(){
		yield return new WaitForSeconds(fStayTime);
		bmove = true;
	}
	
	/// <summary>
	/// Must run before Start so the start delay uses the copied value.
	/// </summary>
	public void SettingStick(StickSetting_Script SS_Script)
	{
		bLeft = SS_Script.bLeft;
		fStartDelay = SS_Script.fStartDelay;
		fRotationSpeed = SS_Script.fRotationSpeed;
		fStayTime = SS_Script.fStayTime;
	}

	void OnCollisionEnter2D(Collision2D other) {
		Marble pMarble = other.gameObject.GetComponent<Marble>();
		if(pMarble){
			Audio_Manager_Script.GetAudioManager().Play_SFX("effect_bounce");	
		}
	}
}
