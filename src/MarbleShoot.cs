/*
 * Runs the launcher that holds marbles in 28 named slot objects, fires them and decides when a
 * shot is possible. Marbles enter slots in two ways: SpawnBall fills the first 12 slots from a
 * type array, and FindSlot with EquipMarble places an absorbed marble in the nearest free slot.
 * Both paths mark m_bUse_Slot and tag each marble with its slot index, and SpawnBall then arms the
 * ready check. Update polls that check each frame until the stage has no blue marbles left, then
 * either enables shoot or hands off to the manager's result check. shoot pushes every held marble
 * outward and moves it under StageObject.
 */
using UnityEngine;
using System.Collections;

public class MarbleShoot : MonoBehaviour {

	/// <summary>
	/// Force scale for shoot; overwritten by PowerSetting.
	/// </summary>
	public float power = 500.0f;	
	private bool bRotate = true;

	public int BlueCount;
	public GameObject BlueLine1;
	public GameObject BlueLine2;

	public GameObject normal;
	public GameObject thunder;
	public GameObject magnet;
	public GameObject heal;
	public GameObject magnet2;
	public GameObject thunder2;
	public GameObject heal2;
	public GameObject super;
	public GameObject bounce;
	bool bAbsorb = false;

	/// <summary>
	/// bShootReadyCheck turns polling on in Update; bShootReady gates shoot. Result clears both.
	/// </summary>
	public bool bShootReadyCheck = false;
	public bool bShootReady = false;
	public Manager g_manager;

	public GameObject StageObject; 

	Stage_Script g_stage_script;

	/// <summary>
	/// Slot[i] and m_bUse_Slot[i] are parallel; index i is the number passed to
	/// Marble.SetEquipNumber.
	/// </summary>
	private GameObject[] Slot;
	private bool[] m_bUse_Slot;
	private const int m_iSlotCount = 28;
	public int EquipMarbleCount;

	Effect_Manager_Script pEffectManager;

	// Use this for initialization
	void Start () {
		pEffectManager = GameObject.Find("Effect_Manager").GetComponent<Effect_Manager_Script>(); 

		Slot = new GameObject[m_iSlotCount];
		m_bUse_Slot = new bool[m_iSlotCount];

		for(int i=0;i<m_iSlotCount;i++)
		{
			// Slots are looked up by scene name Slot_1 to Slot_28, so index 0 is Slot_1; each one
			// must exist or later slot access fails.
			Slot[i]= GameObject.Find("Slot_"+(i+1));
			m_bUse_Slot[i] = false;
		}

		g_stage_script = StageObject.GetComponent<Stage_Script>();
	}
	
	// Update is called once per frame
	void Update () {

		// Opposite signs spin the two lines in opposite directions at 100 degrees per second
		// regardless of frame rate.
		if(bRotate)
		{
			BlueLine1.transform.Rotate(0,0,-Time.deltaTime*100);
			BlueLine2.transform.Rotate(0,0,Time.deltaTime*100);
		}

		if(bShootReadyCheck)
		{
			if(!bShootReady)
			{
				// Polling waits here each frame while blue marbles remain on the stage; nothing is
				// decided until the count reaches zero.
				BlueCount =g_stage_script.Count_BlueMarble();

				if(BlueCount == 0)
				{
					// A launcher with no Marble children cannot shoot, so the round ends; shot
					// marbles are reparented away in shoot and no longer count here.
					Marble pClientMarble = gameObject.GetComponentInChildren<Marble>();
					if(pClientMarble == null)
						Result();
					else
					{
						if(g_manager.iBallCount>0)
							bShootReady = true;
						else Result();
					}
				}
			}
		}
	}

	/// <summary>
	/// Clearing both flags stops the polling in Update until Shoot_Ready_Check is called again.
	/// </summary>
	void Result()
	{
		g_manager.Result_Check();
		bShootReady = false;
		bShootReadyCheck = false;
	}

	public void PowerSetting(int size)
	{
		// Size 6 gives power 500; size 1 gives 0, so marbles get no push.
		power = (size-1)*100;
	}

	public void TouchColliderSetting(int size)
	{
		BoxCollider2D col = gameObject.GetComponent<BoxCollider2D>();
		// Size 3 gives a touch box of 3.6 by 6.0.
		col.size  = new Vector2(size*1.2f,size*2.0f);
	}
	
	/// <summary>
	/// SlotType needs at least 12 entries. Values 1 to 9 pick a prefab, and any other value leaves
	/// that slot empty and unmarked.
	/// </summary>
	public void SpawnBall(int[] SlotType)
	{
		for(int i=0;i<12;i++)
		{
			GameObject obj = null;

			switch(SlotType[i])
			{
				case 1:
					Audio_Manager_Script.GetAudioManager().Play_SFX("effect_absorb"); 
					obj = (GameObject)Instantiate(normal,transform.position,transform.rotation);
					obj.name ="blue_marble_normal";
					break;
				case 2:
					Audio_Manager_Script.GetAudioManager().Play_SFX("effect_absorb"); 
					obj = (GameObject)Instantiate(magnet,transform.position,transform.rotation);
					obj.name ="blue_marble_magnet";
					break;
				case 3:
					Audio_Manager_Script.GetAudioManager().Play_SFX("effect_absorb"); 
					obj = (GameObject)Instantiate(thunder,transform.position,transform.rotation);
					obj.name ="blue_marble_thunder";
					break;
				case 4:
					Audio_Manager_Script.GetAudioManager().Play_SFX("effect_absorb"); 
					obj = (GameObject)Instantiate(heal,transform.position,transform.rotation);
					obj.name ="blue_marble_heal";
					break;
				case 5:
					Audio_Manager_Script.GetAudioManager().Play_SFX("effect_absorb"); 
					obj = (GameObject)Instantiate(magnet2,transform.position,transform.rotation);
					obj.name ="blue_marble_magnet2";
					break;
				case 6:
					Audio_Manager_Script.GetAudioManager().Play_SFX("effect_absorb"); 
					obj = (GameObject)Instantiate(thunder2,transform.position,transform.rotation);
					obj.name ="blue_marble_thunder2";
					break;
				case 7:
					Audio_Manager_Script.GetAudioManager().Play_SFX("effect_absorb"); 
					obj = (GameObject)Instantiate(heal2,transform.position,transform.rotation);
					obj.name ="blue_marble_heal2";
					break;
				case 8:
					Audio_Manager_Script.GetAudioManager().Play_SFX("effect_absorb"); 
					obj = (GameObject)Instantiate(super,transform.position,transform.rotation);
					obj.name ="blue_marble_super";
					break;
				case 9:
					Audio_Manager_Script.GetAudioManager().Play_SFX("effect_absorb"); 
					obj = (GameObject)Instantiate(bounce,transform.position,transform.rotation);
					obj.name ="blue_marble_bounce";
					break;
			}

			if(obj)
			{
				obj.transform.parent = Slot[i].transform;
				obj.transform.position = Slot[i].transform.position;
				m_bUse_Slot[i] = true;
				Marble mScript = obj.GetComponent<Marble>();
				mScript.SetEquipNumber(i);

			}
		}

		// Arms the ready check so Update can enable shooting once the stage is clear of blue
		// marbles.
		Shoot_Ready_Check();
	}

	public void shoot()
	{
		// Without this flag the call does nothing, so it cannot fire twice before Update re-arms
		// it.
		if(bShootReady)
		{
			Audio_Manager_Script.GetAudioManager().Play_SFX("effect_shoot"); 
			// Resetting bAbsorb lets the next EquipMarble play the ForceField effect again.
			bAbsorb = false;
			bShootReady = false;
			g_manager.Remove_BallCount();
			Marble [] child = gameObject.GetComponentsInChildren<Marble>();
			foreach (Marble el in child)
			{
				if(el.gameObject.tag == "bounce")
				{
					// Force is the marble's world position times power, so a marble at (1, 2) with
					// power 500 gets (500, 1000); bounce-tagged marbles get 0.75 of that, (375,
					// 750).
					el.rigidbody2D.AddForce(new Vector2(el.transform.position.x*power*0.75f,el.transform.position.y*power*0.75f));
				}
				else
				{
					el.rigidbody2D.AddForce(new Vector2(el.transform.position.x*power,el.transform.position.y*power));
				}
				el.shoot(); 
				// Reparenting to the stage removes the marble from this launcher's children, which
				// the ready check in Update relies on.
				el.gameObject.transform.parent = StageObject.transform;
			}
		}
	}

	IEnumerator DestroyTime()
	{
		yield return new WaitForSeconds(3.0f);
	}

	/// <summary>
	/// Picks the nearest free slot among the first 12 and searches slots 12 to 27 only when all of
	/// those are taken. If all 28 are used, nothing is equipped.
	/// </summary>
	public void FindSlot(Transform other_transform)
	{
		// Starting distance; only free slots closer than this can replace the default index.
		float shortest = 10000.0f;
		bool bFoundSlot = false;
		int indexToSpawn = 0;
		
		for(int i=0;i<12;i++)
		{
			if(!m_bUse_Slot[i])
			{
				bFoundSlot = true;
				float dist = Vector3.Distance(other_transform.position, Slot[i].transform.position);
				if(dist < shortest)
				{
					indexToSpawn = i;
					shortest = dist;
				}
			}
		}

		if(bFoundSlot)
		{
			EquipMarble(indexToSpawn,other_transform);
		}
		else
		{
			for(int i=12;i<m_iSlotCount;i++)
			{
				if(!m_bUse_Slot[i])
				{
					bFoundSlot = true;
					float dist = Vector3.Distance(other_transform.position, Slot[i].transform.position);
					if(dist < shortest)
					{
						indexToSpawn = i;
						shortest = dist;
					}
				}
			}

			if(bFoundSlot)
			{
				EquipMarble(indexToSpawn,other_transform);
			}
		}
	}

	/// <summary>
	/// Places a copy of the absorbed marble's type in the given slot without checking whether the
	/// slot is free; FindSlot is the caller that ensures it.
	/// </summary>
	public void EquipMarble(int iEquipNumber, Transform other_transform)
	{
		// The ForceField effect plays only for the first absorption since the last shot.
		if(!bAbsorb)
		{
			bAbsorb = true;
			pEffectManager.Play_Effect("ForceField",transform.position);
		}
		
		// Any tag not listed below falls back to the normal prefab, but the name still uses the
		// tag.
		Object obj = normal;
		
		switch(other_transform.tag)
					{
					case "normal":
						obj =normal;
						break;
					case "thunder":
						obj =thunder;
						break;
					case "magnet":
						obj =magnet;
						break;
					case "heal":
						obj =heal;
						break;
					case "magnet2":
						obj =magnet2;
						break;
					case "thunder2":
						obj =thunder2;
						break;
					case "heal2":
						obj =heal2;
						break;
					case "super":
						obj =super;
						break;
					case "bounce":
						obj =bounce;
						break;
					}
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_absorb"); 
		GameObject newMarble = (GameObject)Instantiate(obj,transform.position,transform.rotation);
		newMarble.name = "blue_marble_"+other_transform.tag;
		newMarble.transform.parent = Slot[iEquipNumber].transform;
		newMarble.transform.position = Slot[iEquipNumber].transform.position;
		// The held marble's collider is switched off, so it does not collide while sitting in a
		// slot.
		newMarble.collider2D.enabled = false;
		m_bUse_Slot[iEquipNumber] = true;
		Marble mScript = newMarble.GetComponent<Marble>();
		mScript.SetEquipNumber(iEquipNumber);
	}

	public void Shoot_Ready_Check()
	{
		bShootReadyCheck = true;
	}

}
