/*
 * A launcher that waits StartDelay seconds and then, without end, spawns the comet prefab at its
 * own position every FireRate seconds. Each comet is pushed along its local x axis with force
 * FireSpeed.
 */
using UnityEngine;
using System.Collections;

public class Comet_Script : MonoBehaviour {

	public float StartDelay;
	public float FireRate;
	public int FireSpeed;

	public GameObject comet;
	private GameObject firedComet;

	private bool activate = false;
	// Use this for initialization
	void Start () {
		StartCoroutine ("Start_Fire");
	}

	IEnumerator Start_Fire()
	{
		// Stops a second start of this coroutine from running a second firing loop.
		if(activate == false)
		{
			activate = true;
			yield return new WaitForSeconds(StartDelay);
			while(true)
			{
				firedComet = Instantiate(comet,transform.position,transform.rotation) as GameObject;
				firedComet.transform.position = this.gameObject.transform.position;

				firedComet.name = ("pre_comet");

				firedComet.rigidbody2D.AddRelativeForce(new Vector2(FireSpeed,0));

				yield return new WaitForSeconds(FireRate);
			}
		}
	}
	
}
