/*
 * Any object on the Marble layer that enters the trigger is passed to Marble.Blackhole with this
 * object's transform, after a 0.1 s delay.
 */
using UnityEngine;
using System.Collections;

public class BlackHole_Script : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other){
	
		if(other.collider2D.gameObject.layer == LayerMask.NameToLayer ("Marble")){
			Marble col_Marble = other.gameObject.GetComponent<Marble>();
			StartCoroutine ("BlackHole_Coroutine", col_Marble);
		}
	}
	
	
	IEnumerator BlackHole_Coroutine (Marble pMarble)
	{
		yield return new WaitForSeconds (0.1f);

		pMarble.Blackhole (transform);
		

	}
	
}
