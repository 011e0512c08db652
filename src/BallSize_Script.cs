/*
 * A pickup that resizes blue marbles entering its trigger by a rate fixed in Start, then plays the
 * power-up or power-down sound and effect. Start looks up the Effect_Manager object by name, so
 * that object must be in the scene.
 */
using UnityEngine;

public class BallSize_Script : MonoBehaviour {
	public bool bSizeUp;
	public bool bSizeDown;
	
	private float fRate = 1;
	public float fSizeUpRate = 1.5f;
	public float fSizeDownRate = 0.5f;
	
	private Effect_Manager_Script pEffectManager;
	
	// Use this for initialization
	void Start () {
		pEffectManager = GameObject.Find ("Effect_Manager").GetComponent<Effect_Manager_Script> ();
		// Only bSizeUp picks the rate: true gives fSizeUpRate (1.5 by default), anything else
		// gives fSizeDownRate (0.5).
		if (bSizeUp == true) {
						fRate = fSizeUpRate;
				} else {
						fRate = fSizeDownRate;
				}
	}
	
	void OnTriggerEnter2D (Collider2D other)
	{
    	
		if (other.collider2D.gameObject.layer == LayerMask.NameToLayer ("Marble")) {
			
			Marble pMarble = other.gameObject.GetComponent<Marble> ();
			if(pMarble.bBlue ==true){
				
				pMarble.SizeChange(fRate);
				if(bSizeUp == true){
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
