/*
 * Handles an obstacle marble's reaction to special hits. Both thunder variants count the obstacle
 * once toward the manager's objective and add 100 points, then hide it and spawn their own
 * explosion prefab. The heal variant hides it and spawns Pre_normal in its place. The bExplode and
 * bTransform flags make each reaction happen at most once.
 */
using UnityEngine;

public class Marble_Obstacle_Script : MonoBehaviour {

	public GameObject Explosion;
	public GameObject Explosion2;
	public GameObject Pre_normal;

	Marble pMarble;
	Manager gManager;
	bool bExplode = false;
	/// <summary>
	/// Separate guards: exploding does not set bTransform, and healing does not set bExplode.
	/// </summary>
	bool bTransform = false;
		// Use this for initialization
	void Start () {
		gManager = GameObject.Find("Manager").GetComponent<Manager>(); 
		pMarble = gameObject.GetComponent<Marble>();
	}

	public void thunder_explosion()
	{
		if(!bExplode)
		{
			bExplode = true;
			gManager.iObstacle ++;
			gManager.ObjectiveCount();
			gManager.iScore = gManager.iScore + 100;
			pMarble.invisible();
			Instantiate(Explosion,transform.position,transform.rotation);
		}
	}
	public void thunder2_explosion()
	{
		if(!bExplode)
		{
			bExplode = true;
			gManager.iObstacle ++;
			gManager.ObjectiveCount();
			gManager.iScore = gManager.iScore + 100;
			pMarble.invisible();
			Instantiate(Explosion2,transform.position,transform.rotation);
		}
	}
	public void heal_explosion()
	{
		if(!bTransform)
		{
			bTransform = true;
			pMarble.invisible();
			Instantiate(Pre_normal,transform.position,transform.rotation);
		}
	}
}
