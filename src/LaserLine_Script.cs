/*
 * Fires a laser between this object and another one with the same LaserID. Awake disables this
 * script when such a partner is found. An enabled copy spawns the Laser_Line child in Start and
 * runs StartFire. StartFire waits fStartDelay, plays the charging effects for fStartEffectTime,
 * shows the beam and stretches the child BoxCollider2D over it. Unless bConstant is set, it then
 * loops between on for fFireDuration and off for fCoolTime.
 */
using UnityEngine;
using System.Collections;

public class LaserLine_Script : MonoBehaviour {

	public int LaserID;
	public bool bConstant;
	public float fStartDelay = 5.0f;
	public float fFireDuration = 10.0f;
	public float fCoolTime = 10.0f;
	public GameObject Laser_Line;
	private LineRenderer lineRenderer;
	private Transform origin;
	private Transform destination;
	private float angle = 0f;
	private BoxCollider2D col;

	private Effect_Manager_Script pEffectManager;
	private float fStartEffectTime = 3.0f;
	void Awake ()
	{
		GameObject otherLaser = Find_Other_Laser ();
		if (otherLaser) {
			gameObject.GetComponent<LaserLine_Script> ().enabled = false;
		}
	}

	// Use this for initialization
	void Start () {
		GameObject laserLine = Instantiate (Laser_Line, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		laserLine.transform.parent = gameObject.transform;
		lineRenderer = laserLine.GetComponent<LineRenderer> ();
		laserLine.name = "Laser";
		col = gameObject.GetComponentInChildren<BoxCollider2D>();

		pEffectManager = GameObject.Find ("Effect_Manager").GetComponent<Effect_Manager_Script> ();

		StartCoroutine ("StartFire");


	}

	/// <summary>
	/// fStartDelay applies only if copied before Start launches StartFire; fFireDuration and
	/// fCoolTime are read again on each loop.
	/// </summary>
	public void SettingLaser (LaserSetting_Script LL_Script) 
	{
		bConstant = LL_Script.bConstant;
				fStartDelay = LL_Script.fStartDelay;
				fFireDuration = LL_Script.fFireDuration;
				fCoolTime =  LL_Script.fCoolTime;
	}

	GameObject Find_Other_Laser(){
		
		
		LaserLine_Script[] FindAll = FindObjectsOfType(typeof(LaserLine_Script)) as LaserLine_Script[];
		
		foreach(LaserLine_Script pData in FindAll){
		
			if(LaserID ==pData.LaserID && pData.gameObject != gameObject){
				
				return pData.gameObject;
			}
		}
		
		return null;
	}

	IEnumerator StartFire(){
		GameObject otherLaser =  Find_Other_Laser();
		
		if(otherLaser){
			
			origin = gameObject.transform;
			destination = otherLaser.transform;
		}

		yield return new WaitForSeconds (fStartDelay );

		StartCoroutine("Laser_charging");
		
		// The charging waits add up to 0.7+0.6+...+0.1 = 2.8 s, so with fStartEffectTime at 3 s
		// the last burst plays 0.2 s before the beam.
		yield return new WaitForSeconds(fStartEffectTime);		

		Start_laser ();
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_laser");

		// With the defaults 5/10/10 the laser charges at 5 s, fires at 8 s, stops at 18 s, charges
		// at 28 s, fires at 31 s, and so on.
		if (bConstant == false) {
						while (true) {
								yield return new WaitForSeconds (fFireDuration);
								Stop_laser ();
								yield return new WaitForSeconds (fCoolTime);

								StartCoroutine ("Laser_charging");
								
								yield return new WaitForSeconds(fStartEffectTime);		
						
								Start_laser ();
								Audio_Manager_Script.GetAudioManager().Play_SFX("effect_laser");
						}
		} 


	}
	void Start_laser ()
	{
		lineRenderer.gameObject.SetActive (true);
		lineRenderer.SetPosition (0, origin.localPosition);
		lineRenderer.SetPosition (1, destination.localPosition);

		// The collider becomes a bar 0.1 thick, as long as the beam and centred on its midpoint.
		float distance = Vector3.Distance (origin.localPosition, destination.localPosition);
		col.size = new Vector3 (distance, 0.1f, 1);

		Vector3 Middlepos = (origin.localPosition + destination.localPosition) / 2;
		col.transform.position = Middlepos;

		// The angle is the atan of the slope, in degrees: endpoints (0,0) and (2,2) give slope 1
		// and 45°. Equal x values make the slope infinite, and Atan then gives ±90°.
		angle = (origin.localPosition.y - destination.localPosition.y) / (origin.localPosition.x - destination.localPosition.x);
		angle = (180 / Mathf.PI) * Mathf.Atan (angle);
		col.transform.rotation = Quaternion.Euler (0, 0, angle);
	}

	void Stop_laser ()
	{
		lineRenderer.gameObject.SetActive (false);
	}

	IEnumerator Laser_charging ()
	{


		PlayChargingEffect ();
		yield return new WaitForSeconds(0.7f);
		PlayChargingEffect ();
		yield return new WaitForSeconds(0.6f);
		PlayChargingEffect ();
		yield return new WaitForSeconds(0.5f);
		PlayChargingEffect ();
		yield return new WaitForSeconds(0.4f);
		PlayChargingEffect ();
		yield return new WaitForSeconds(0.3f);
		PlayChargingEffect ();
		yield return new WaitForSeconds(0.2f);
		PlayChargingEffect ();
		yield return new WaitForSeconds(0.1f);
		PlayChargingEffect ();
		
	}

	 void PlayChargingEffect ()
	{
		pEffectManager.Play_Effect ("Laser_Charging", origin.localPosition);
		pEffectManager.Play_Effect ("Laser_Charging", destination.localPosition);
		
	}

}
