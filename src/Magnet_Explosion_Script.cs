/*
 * An explosion that plays its sound on spawn and turns any red Marble entering its trigger blue.
 */
using UnityEngine;

public class Magnet_Explosion_Script : MonoBehaviour
{

 

		Marble pMarble;

		// Use this for initialization
		void Start ()
		{
				Audio_Manager_Script.GetAudioManager ().Play_SFX ("effect_explosion");

		}

		void OnTriggerEnter2D (Collider2D other)
		{
				pMarble = other.gameObject.GetComponent<Marble> ();
				if (pMarble && pMarble.bRed)
						pMarble.Change_Blue ();
		}

  

}
