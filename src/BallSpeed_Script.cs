/*
 * A pickup that changes the speed of blue marbles entering its trigger by a rate fixed in Start,
 * then plays the power-up or power-down sound and effect. Start looks up the Effect_Manager object
 * by name, so it must be in the scene.
 */
using UnityEngine;

public class BallSpeed_Script : MonoBehaviour {
	public bool bSpeedUp;
	public bool bSpeedDown;

	private float fRate = 1;
	public float fSpeedUpRate = 1.5f;
	public float fSpeedDownRate = 0.5f;

	private Effect_Manager_Script pEffectManager;

	// Use this for initialization
	void Start () {
		pEffectManager = GameObject.Find ("Effect_Manager").GetComponent<Effect_Manager_Script> ();
		// Only bSpeedUp decides: true gives fSpeedUpRate (1.5 by default), anything else gives
		// fSpeedDownRate (0.5).
		if (bSpeedUp == true) {
						fRate = fSpeedUpRate;
				} else {
						fRate = fSpeedDownRate;
				}
	}
	
	void OnTriggerEnter2D (Collider2D other)
	{
		if (other.collider2D.gameObject.layer == LayerMask.NameToLayer ("Marble")) {
			
			Marble pMarble = other.gameObject.GetComponent<Marble> ();
			if(pMarble.bBlue ==true){
				
				pMarble.SpeedChange(fRate);
				if(bSpeedUp == true){
					Audio_Manager_Script.GetAudioManager().Play_SFX("effect_powerup");
					pEffectManager.Play_Effect("SpeedUpEffect",transform.position);
				}else{
					Audio_Manager_Script.GetAudioManager().Play_SFX("effect_powerdown");
					pEffectManager.Play_Effect("SpeedDownEffect",transform.position);
				}
				
			}
				
		} 
		
	}
}
