/*
 * Acts as an episode lock on a MadLevelManager map. It shows the star cost and plays "Ready" once
 * enough stars are gained. A tap then runs "Unlock" or, with too few stars, plays an error and
 * opens the lock panel. Destroy marks the gate level completed and unlocks the episode's first
 * stage. A lock whose gate is already completed removes itself in Start.
 */
using UnityEngine;
using MadLevelManager;

public class Episode_Unlock_Script : MonoBehaviour {

	public int Episode;
	public int UnlockStarCount;
	
	public MadText LockNumber_text;

	private Query_Script m_pQuery_Script;
	private string UnlockCheckLevel;

	private Animator anim;

	private bool bUnlockActive = false;

	public StageSelect_Script pStageSelect_Script;
	private Query_Script pQuery;
	



	void Start ()
	{
		anim = gameObject.GetComponent<Animator> ();
		m_pQuery_Script = GameObject.Find ("Manager").GetComponent<Query_Script> ();		

		// Episodes span 15 stages: Episode 2 unlocks "Stage16", and its gate level is "Stage15".
		UnlockCheckLevel = "Stage" + ((Episode - 1) * 15 + 1);
		
		LockNumber_text.text = UnlockStarCount.ToString ("0");
		
		if (m_pQuery_Script.starsGained >= UnlockStarCount) {
			
			anim.SetTrigger ("Ready");
			
		}

		if (MadLevelProfile.IsCompleted ("Stage" + (Episode - 1) * 15) == true) {
			Destroy (gameObject);
		}
		
	}
	public T FindParent<T> () where T : Component
	{
		for(Transform t = transform.parent; t != null; t = t.parent)
		{
			T component = t.GetComponent<T>();
			if(component != null)
			{
				return component;
			}
		}
		return null;
	}

	void OnMouseUp()
	{
		MadLevelManager.MadDraggable draggable = FindParent<MadDraggable>();
		// Only taps under a MadDraggable parent that is not dragging count, so letting go after
		// dragging the map does nothing.
		if(draggable != null && draggable.dragging == false)
		{
			
			if (m_pQuery_Script.starsGained >= UnlockStarCount) {
				
				if (bUnlockActive == false) {
					bUnlockActive = true;
					Audio_Manager_Script.GetAudioManager().Play_SFX("effect_unlock");
					anim.SetTrigger ("Unlock");
				}
			} else {
				
				Audio_Manager_Script.GetAudioManager().Play_SFX("effect_error");
				
				pStageSelect_Script.Open_Lock();
			}
		}
		
	}
	
	public void PlaySound_Unlock ()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_unlock");	
		
	}
	
	public void Destroy ()
	{
		
		MadLevelProfile.SetCompleted ("Stage" + (Episode - 1) * 15, true);

		MadLevelProfile.SetLocked (UnlockCheckLevel, false);
		
		int Review_state = PlayerPrefs.GetInt ("Review_state");
		
		// GetInt gives 0 when nothing was saved, so the first unlock opens the review prompt
		// instead of reloading Episode1.
		if (Review_state == 0) {//없으면 리뷰 유도
		
			pStageSelect_Script.Open_Review ();
		} else {//리뷰가 나타난 후, 다시 스테이지 셀렉트로 돌아간
			
			MadLevelManager.MadLevel.LoadLevelByName ("Episode1");
			
		}
		
		Destroy (gameObject);
		
	}
	
}
