/*
 * Builds a level under this object and reveals it. Initialize_Stage clears the old children,
 * instantiates the numbered stage prefab from Resources, picks a background and calls Find_Marble.
 * Find_Marble walks every descendant and, by exact name, has Replace_Prefab swap each placeholder
 * for the matching inspector prefab at the same position, rotation, scale and parent, with its
 * sprites hidden. Lasers, sticks and arrow paths also copy settings from components on the
 * placeholder. VisibleAll later turns the sprites back on one by one with sound and effect, then
 * asks the Manager to spawn the ball.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public static class TransformExtenderUtil
{
	/// <summary>
	/// Counts descendants at every depth, not including the transform itself: a root with 2
	/// children that each have 3 children gives 2 + 3 + 3 = 8.
	/// </summary>
	public static int CountDecendants (this Transform transform){
		int count = transform.childCount;
		foreach (Transform child in transform){
			count += CountDecendants(child);
		}
		return count;
	}
}

public class Stage_Script : MonoBehaviour
{
	public Manager pManager;
	public GameObject Normal,Thunder,Magnet,Heal,Magnet2,Thunder2,Heal2,Super;
	public GameObject Bounce;
	public GameObject Obstacle_Small;
	public GameObject Obstacle_Large;
	public GameObject Meteor, Comet;
	public GameObject BlackHole;
	public GameObject Teleport_1,Teleport_2,Teleport_3,Teleport_4,Teleport_5;
	public GameObject Laser_1,Laser_2,Laser_3,Laser_4,Laser_5,Laser_6,Laser_7,Laser_8,Laser_9;
	public GameObject Stick_small,Stick_large;
	public GameObject FastBall,SlowBall,LargeBall,SmallBall;
	public GameObject Arrow;
	
	public Image BG_Layer;
	public Sprite[] BG_Sprite;
	
	
	/// <summary>
	/// stage_ID is zero-based: 0 loads Resources path Level_Editor/Stages/Stage1 and names the
	/// instance Stage1.
	/// </summary>
	public void Initialize_Stage(int stage_ID){
		// 기존의 스테이지 자식 완전 삭제
		int childs = transform.childCount;
		// Runs backwards so removing a child doesn't shift the indices still to visit.
		// DestroyImmediate is used because Find_Marble runs in the same frame and collects
		// children with GetComponentsInChildren, and a deferred Destroy would leave the old stage
		// in that list.
		for(int i = childs -1 ; i>= 0 ; i--){
			DestroyImmediate(transform.GetChild(i).gameObject);
		}

		// 스테이지 스테이지 Instantiate.
		GameObject go = (GameObject)Instantiate(Resources.Load("Level_Editor/Stages/Stage" + (stage_ID +1),typeof(GameObject)));
		go.transform.parent = gameObject.transform;
		go.name = "Stage" + (stage_ID +1);
		// One background per 15 stages, capped at index 9: stage_ID 0 to 14 gives 0, 37 gives 2,
		// and 150 or more gives 9.
		int nBG_Pic = stage_ID / 15;
		if(nBG_Pic > 9){
			nBG_Pic = 9;
		}
		BG_Layer.sprite = BG_Sprite[nBG_Pic];
		Find_Marble();
	}
	
	private void Find_Marble(){
		GameObject pNewObject = null;
		// The array is taken once before the loop, so prefabs instantiated during replacement are
		// not visited again. Inactive objects are not included, since GetComponentsInChildren
		// skips them by default.
		Transform[] allChildren = gameObject.GetComponentsInChildren<Transform>();
		foreach (Transform child in allChildren) {
			// Names must match exactly, and a descendant with any other name stays in place
			// unchanged.
			if(child.gameObject.name == "Red_Marble_Normal"){
				Replace_Prefab(child.gameObject,Normal);
			}else if(child.gameObject.name == "Red_Marble_Thunder"){
				Replace_Prefab(child.gameObject,Thunder);
			}else if(child.gameObject.name == "Red_Marble_Magnet"){
				Replace_Prefab(child.gameObject,Magnet);
			}else if(child.gameObject.name == "Red_Marble_Heal"){
				Replace_Prefab(child.gameObject,Heal);
			}else if(child.gameObject.name == "Red_Marble_Magnet2"){
				Replace_Prefab(child.gameObject,Magnet2);
			}else if(child.gameObject.name == "Red_Marble_Thunder2"){
				Replace_Prefab(child.gameObject,Thunder2);
			}else if(child.gameObject.name == "Red_Marble_Heal2"){
				Replace_Prefab(child.gameObject,Heal2);
			}else if(child.gameObject.name == "Red_Marble_Super"){
				Replace_Prefab(child.gameObject,Super);
			}else if(child.gameObject.name == "Red_Marble_Bounce"){//bounce marble
				Replace_Prefab(child.gameObject,Bounce);
			}else if(child.gameObject.name == "Black_Marble_Small"){//black small marble
				Replace_Prefab(child.gameObject,Obstacle_Small);
			}else if(child.gameObject.name == "Black_Marble_Large"){//black large marble
				Replace_Prefab(child.gameObject,Obstacle_Large);
			}else if(child.gameObject.name == "pre_meteor"){//meteor
				Replace_Prefab(child.gameObject,Meteor);
			}else if(child.gameObject.name == "pre_comet"){//comet
				Replace_Prefab(child.gameObject,Comet);
			}else if(child.gameObject.name == "pre_blackhole"){//black hole
				Replace_Prefab(child.gameObject,BlackHole);
			}else if(child.gameObject.name == "Teleport_1"){//teleport
				Replace_Prefab(child.gameObject,Teleport_1);
			}else if(child.gameObject.name == "Teleport_2"){//teleport
				Replace_Prefab(child.gameObject,Teleport_2);
			}else if(child.gameObject.name == "Teleport_3"){//teleport
				Replace_Prefab(child.gameObject,Teleport_3);
			}else if(child.gameObject.name == "Teleport_4"){//teleport
				Replace_Prefab(child.gameObject,Teleport_4);
			}else if(child.gameObject.name == "Teleport_5"){//teleport
				Replace_Prefab(child.gameObject,Teleport_5);
			
			}else if(child.gameObject.name == "laser_1"){//laser_1
				// Reading LaserSetting_Script from the placeholder after Replace_Prefab works
				// because Destroy is deferred to the end of the frame, so the placeholder and its
				// components still exist here.
				pNewObject = Replace_Prefab(child.gameObject,Laser_1);
				LaserSetting_Script pLaserSetting_Script = child.gameObject.GetComponent<LaserSetting_Script>();
				LaserLine_Script pLaser_Script = pNewObject.GetComponent<LaserLine_Script>();
				pLaser_Script.SettingLaser(pLaserSetting_Script);
				
			}else if(child.gameObject.name == "laser_2"){//laser_2
				pNewObject = Replace_Prefab(child.gameObject,Laser_2);
				LaserSetting_Script pLaserSetting_Script = child.gameObject.GetComponent<LaserSetting_Script>();
				LaserLine_Script pLaser_Script = pNewObject.GetComponent<LaserLine_Script>();
				pLaser_Script.SettingLaser(pLaserSetting_Script);
			}else if(child.gameObject.name == "laser_3"){//laser_3
				pNewObject = Replace_Prefab(child.gameObject,Laser_3);
				LaserSetting_Script pLaserSetting_Script = child.gameObject.GetComponent<LaserSetting_Script>();
				LaserLine_Script pLaser_Script = pNewObject.GetComponent<LaserLine_Script>();
				pLaser_Script.SettingLaser(pLaserSetting_Script);
			}else if(child.gameObject.name == "laser_4"){//laser_4
				pNewObject = Replace_Prefab(child.gameObject,Laser_4);
				LaserSetting_Script pLaserSetting_Script = child.gameObject.GetComponent<LaserSetting_Script>();
				LaserLine_Script pLaser_Script = pNewObject.GetComponent<LaserLine_Script>();
				pLaser_Script.SettingLaser(pLaserSetting_Script);
			}else if(child.gameObject.name == "laser_5"){//laser_5
				pNewObject = Replace_Prefab(child.gameObject,Laser_5);
				LaserSetting_Script pLaserSetting_Script = child.gameObject.GetComponent<LaserSetting_Script>();
				LaserLine_Script pLaser_Script = pNewObject.GetComponent<LaserLine_Script>();
				pLaser_Script.SettingLaser(pLaserSetting_Script);
			}else if(child.gameObject.name == "laser_6"){//laser_6
				pNewObject = Replace_Prefab(child.gameObject,Laser_6);
				LaserSetting_Script pLaserSetting_Script = child.gameObject.GetComponent<LaserSetting_Script>();
				LaserLine_Script pLaser_Script = pNewObject.GetComponent<LaserLine_Script>();
				pLaser_Script.SettingLaser(pLaserSetting_Script);
			}else if(child.gameObject.name == "laser_7"){//laser_7
				pNewObject = Replace_Prefab(child.gameObject,Laser_7);
				LaserSetting_Script pLaserSetting_Script = child.gameObject.GetComponent<LaserSetting_Script>();
				LaserLine_Script pLaser_Script = pNewObject.GetComponent<LaserLine_Script>();
				pLaser_Script.SettingLaser(pLaserSetting_Script);
			}else if(child.gameObject.name == "laser_8"){//laser_8
				pNewObject = Replace_Prefab(child.gameObject,Laser_8);
				LaserSetting_Script pLaserSetting_Script = child.gameObject.GetComponent<LaserSetting_Script>();
				LaserLine_Script pLaser_Script = pNewObject.GetComponent<LaserLine_Script>();
				pLaser_Script.SettingLaser(pLaserSetting_Script);
			}else if(child.gameObject.name == "laser_9"){//laser_9
				pNewObject = Replace_Prefab(child.gameObject,Laser_9);
				LaserSetting_Script pLaserSetting_Script = child.gameObject.GetComponent<LaserSetting_Script>();
				LaserLine_Script pLaser_Script = pNewObject.GetComponent<LaserLine_Script>();
				pLaser_Script.SettingLaser(pLaserSetting_Script);

			}else if(child.gameObject.name == "Stick_small"){//Stick_small
				// Same pattern as the lasers: the stick's direction, start delay, rotation speed
				// and stay time come from the placeholder's StickSetting_Script.
				pNewObject = Replace_Prefab(child.gameObject,Stick_small);
				StickSetting_Script pStickSetting_Script = child.gameObject.GetComponent<StickSetting_Script>();
				Stick_Script pStick_Script = pNewObject.GetComponent<Stick_Script>();
				pStick_Script.SettingStick(pStickSetting_Script);
			}else if(child.gameObject.name == "Stick_large"){//Stick_large
				pNewObject = Replace_Prefab(child.gameObject,Stick_large);
				StickSetting_Script pStickSetting_Script = child.gameObject.GetComponent<StickSetting_Script>();
				Stick_Script pStick_Script = pNewObject.GetComponent<Stick_Script>();
				pStick_Script.SettingStick(pStickSetting_Script);
				
			}else if(child.gameObject.name == "fastball"){//fastball
				Replace_Prefab(child.gameObject,FastBall);
			}else if(child.gameObject.name == "slowball"){//slowball
				Replace_Prefab(child.gameObject,SlowBall);
			}else if(child.gameObject.name == "largeball"){//largeball
				Replace_Prefab(child.gameObject,LargeBall);
			}else if(child.gameObject.name == "smallball"){//smallball
				Replace_Prefab(child.gameObject,SmallBall);
			}else if(child.gameObject.name == "arrow"){//arrow
				// The path is copied only when the placeholder carries an iTweenPath; otherwise
				// the arrow keeps whatever path its prefab has.
				pNewObject = Replace_Prefab(child.gameObject,Arrow);
				iTweenPath pPath = child.gameObject.GetComponent<iTweenPath>();
				if(pPath){
					iTweenPath pTargetPath = pNewObject.GetComponent<iTweenPath>();
					pTargetPath.SettingPath(pPath);
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the new object so callers can configure it. Sprites are switched off so the stage
	/// stays invisible until VisibleAll turns them on.
	/// </summary>
	private GameObject Replace_Prefab(GameObject go, GameObject marble){

		GameObject pNewObject = (GameObject)Instantiate(marble, go.transform.position, go.transform.rotation);
		
		SpriteRenderer [] pSpriteRen_list = pNewObject.GetComponentsInChildren<SpriteRenderer>();
		foreach(SpriteRenderer r in pSpriteRen_list){
			if(r){
				r.enabled = false;
			}
		}

		pNewObject.transform.localScale = go.transform.localScale;
		pNewObject.transform.parent = go.gameObject.transform.parent;
		// Uses the prefab's name, replacing the (Clone) suffix Unity gives instantiated objects.
		pNewObject.name = marble.gameObject.name;
		
		Destroy(go.gameObject);
		return pNewObject;
	}
	
	/// <summary>
	/// Counts Marble components with bBlue set on this object and its active descendants.
	/// </summary>
	public int Count_BlueMarble(){
		int nBlue = 0;
		Marble[] pMarbles = gameObject.GetComponentsInChildren<Marble>( );
		foreach(Marble pMarble in pMarbles){
			if(pMarble.bBlue) { nBlue += 1 ;}
		}
		return nBlue;
	}

	public void VisibleAll()
	{
		StartCoroutine("VisibleAll_Coroutine");
	}

	private IEnumerator VisibleAll_Coroutine()
	{
		// In quick start mode every wait is skipped, and the mode is switched off after the ball
		// spawns, so it applies to one reveal only.
		bool bQuick_Start_Mode = Static_Manager_Script.GetStaticManager().m_bQuick_Start_Mode;

		Effect_Manager_Script pEffect_Manager_Script = GameObject.Find("Effect_Manager").GetComponent<Effect_Manager_Script>();

		// Descendants minus 9. If the level has exactly 9 descendants this is zero, and there
		// is no wait.
		int MarbleCount = transform.CountDecendants() - 9;
		// Spreads about half a second over the reveal: 29 descendants give MarbleCount 20 and a
		// wait of 0.5 / 20 = 0.025 s after each sprite.
		float fTime = MarbleCount == 0 ? 0.0f : 0.5f/MarbleCount;
		
		Transform[] objects = gameObject.GetComponentsInChildren<Transform>();
		foreach(Transform obj in objects){
			// Only objects with a SpriteRenderer are revealed, each with the spawn sound and the
			// MarbleAbsorb effect at its position.
			SpriteRenderer ren = obj.gameObject.GetComponent<SpriteRenderer>();
			if(ren){
				Audio_Manager_Script.GetAudioManager().Play_SFX("effect_spawn");
				pEffect_Manager_Script.Play_Effect("MarbleAbsorb", obj.transform.position);
				obj.gameObject.renderer.enabled = true;
				if(bQuick_Start_Mode == false)
				{
					yield return new WaitForSeconds( fTime );
				}
			}
		}

		if(bQuick_Start_Mode == false)
		{
			yield return new WaitForSeconds( 1.0f );
		}

		// 볼 스폰.
		pManager.Spawn_Ball();
		
		// Waits one frame after spawning the ball before the time scale is restored.
		yield return null;
		
		if(bQuick_Start_Mode == true)
		{	
			// The time scale goes back to 1 only in quick start mode, and the flag is cleared on
			// the shared manager so the next reveal runs at normal pace.
			Time.timeScale = 1.0f;
			Static_Manager_Script.GetStaticManager().m_bQuick_Start_Mode = false;
		}
	}

}
