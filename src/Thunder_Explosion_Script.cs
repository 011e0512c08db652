/*
 * Plays the explosion sound when created. For each obstacle-tagged collider with a
 * Marble_Obstacle_Script that it touches, it runs the normal or super thunder explosion, as
 * bSuperThunder chooses.
 */
using UnityEngine;

public class Thunder_Explosion_Script : MonoBehaviour
{
	public bool bSuperThunder;
	private Marble_Obstacle_Script pObstacle;

	void Start( ) { 
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_explosion");
	}
	
	void OnTriggerEnter2D(Collider2D other) {
		if(other.gameObject.tag == "obstacle"){
			pObstacle = other.gameObject.GetComponent<Marble_Obstacle_Script>();
			if(pObstacle){
				if(bSuperThunder == false){
					pObstacle.thunder_explosion();
				}else{
					pObstacle.thunder2_explosion();
				}
			}
		}
	}
}
