/*
 * Spawns particle prefabs by name from Particle. Every entry whose name matches is instantiated,
 * and a name with no match spawns nothing.
 */
using UnityEngine;

public class Effect_Manager_Script : MonoBehaviour {

	public GameObject[] Particle;
	
	public void Play_Effect (string szFileName, Vector3 Pos)
	{
		for (int i = 0; i < Particle.Length; i++) {
			
			if (Particle [i].name == szFileName) {
				Instantiate (Particle [i], Pos, Quaternion.identity);	
				
			}
				
		}
	}
	
	public void Play_Effect_At_Position (string szFileName, Vector3 Pos,GameObject Go)
	{
		for (int i = 0; i < Particle.Length; i++) {
			
			if (Particle [i].name == szFileName) {
				
				GameObject newPart;
				newPart = Instantiate (Particle [i], Pos, Quaternion.identity) as GameObject;	
				// Renaming removes Unity's "(Clone)" suffix, and parenting makes the effect follow
				// Go.
				newPart.name = szFileName;
				newPart.transform.parent = Go.transform;
			}
				
				
			}
		}
	
}
