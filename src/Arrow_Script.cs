/*
 * Passes a blue Marble that enters this trigger to Marble.ArrowMove, with this arrow's transform.
 */
using UnityEngine;

public class Arrow_Script : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other){
		
		if(other.gameObject.GetComponent<Marble>()){
			Marble Col_Marble = other.gameObject.GetComponent<Marble>();
			if(Col_Marble.bBlue){
				Col_Marble.ArrowMove(gameObject.transform);
			}
		}
		
	}
}
