/*
 * A fired comet that removes itself after Destroy_Timer seconds. Hitting a Marble-layer object
 * spawns Explosion, calls Marble.Comet and destroys the comet earlier. Hitting a "laser"-tagged
 * collider spawns Explosion and destroys it.
 */
using UnityEngine;

public class Comet_Bullet_Script : MonoBehaviour {

	public GameObject Explosion;

	public int Destroy_Timer;

	// Use this for initialization
	void Start () {
		Destroy (this.gameObject, Destroy_Timer);
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.collider2D.gameObject.layer == LayerMask.NameToLayer ("Marble")) {
			Instantiate (Explosion, transform.position, transform.rotation);
			Marble col_Marble = other.gameObject.GetComponent<Marble>();
			col_Marble.Comet();
			Destroy(gameObject);
		}

		if (other.collider2D.gameObject.tag == "laser") {
			Instantiate (Explosion, transform.position, transform.rotation);
			Destroy(gameObject);
		}
	}
}
