/*
 * Spins a teleport's two rings in opposite directions and hands each marble on the Marble layer
 * that enters it to Marble.Teleport.
 */
using UnityEngine;

public class Teleport_Script : MonoBehaviour
{
	public GameObject Teleport_Out;
	public GameObject Teleport_In;
	public int Teleport_ID;

	private void Update(){
		Teleport_In.transform.Rotate(0 ,0 ,Time.deltaTime * 20.0f);
		Teleport_Out.transform.Rotate(0 ,0 ,- Time.deltaTime * 20.0f);
	}

	void OnTriggerEnter2D(Collider2D other) {
		if(other.collider2D.gameObject.layer == LayerMask.NameToLayer("Marble")){
			Marble pMarble = other.gameObject.GetComponent<Marble>(); 
			pMarble.Teleport(this);
		}		
	}

	/// <summary>
	/// Scans every Teleport_Script in the scene and returns the first other one with the same
	/// Teleport_ID. With no partner it returns its own transform.
	/// </summary>
	public Transform GetTeleportPos(){
		Teleport_Script[] pTeles;
		pTeles = (Teleport_Script[])GameObject.FindObjectsOfType(typeof(Teleport_Script));
		foreach(Teleport_Script pTele in pTeles){
			if(Teleport_ID == pTele.Teleport_ID && pTele.gameObject != gameObject ){
				return pTele.gameObject.transform;
			}
		}
		return gameObject.transform;
	}
}
