/*
 * An explosion that plays its sound on spawn and calls heal_explosion on each "obstacle"-tagged
 * collider with a Marble_Obstacle_Script that enters its trigger.
 */
using UnityEngine;

public class Heal_Explosion_Script : MonoBehaviour {

	private Marble_Obstacle_Script pObstacle;


	// Use this for initialization
	void Start () {

		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_explosion");
	}

	void OnTriggerEnter2D(Collider2D other){
		
		if(other.gameObject.tag == "obstacle"){
			
				pObstacle = other.gameObject.GetComponent<Marble_Obstacle_Script>();
				if(pObstacle){
					pObstacle.heal_explosion();
				}
		}
		
	}


}
