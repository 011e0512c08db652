using UnityEngine;

public class Destroy_Time : MonoBehaviour {

public float Time;
	// Use this for initialization
	void Start () {
		// Destroys the object after Time seconds from its start.
		Destroy (this.gameObject, Time);
	}
	

}
