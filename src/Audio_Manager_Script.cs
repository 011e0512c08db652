/*
 * Keeps one persistent audio object that plays per-scene background music and named sound effects,
 * saving both on/off switches in PlayerPrefs. Awake loads the switches and starts music, and
 * OnLevelWasLoaded picks the track again after each scene load. Other scripts reach it through
 * GetAudioManager, which finds the object or spawns it from the prefab.
 */
using UnityEngine;

public class Audio_Manager_Script : MonoBehaviour {

	private static Audio_Manager_Script m_pAudio_Manager_Script = null;

	public AudioSource BGM1;
	public AudioSource BGM2;
	public bool m_bBGM = true;
	public bool m_bSFX = true;
	public AudioClip[] SFX;
	/// <summary>
	/// Time.time of the last play of each clip, indexed like SFX; Awake sizes it to SFX.
	/// </summary>
	public float[] AudioDelay;

	private AudioSource m_pNowPlay;

	public static Audio_Manager_Script GetAudioManager () 
	{
		if (m_pAudio_Manager_Script) 
		{
			return m_pAudio_Manager_Script;
		}
		
		GameObject pAudio_Manager_Script = GameObject.Find ("Audio_Manager");
		
		if (pAudio_Manager_Script == null) 
		{
			pAudio_Manager_Script = (GameObject)Instantiate (Resources.Load ("Etc/Audio_Manager", typeof(GameObject)));
			pAudio_Manager_Script.name = "Audio_Manager";
		}
		
		m_pAudio_Manager_Script = pAudio_Manager_Script.GetComponent<Audio_Manager_Script>();
		
		return m_pAudio_Manager_Script;
		
	}
	
	private void Awake () 
	{
		AudioDelay = new float[SFX.Length];
		for (int k = 0; k < SFX.Length; k++) 
		{
			AudioDelay[k] = 0.0f;
		}

		if (FindObjectsOfType (GetType ()).Length > 1) 
		{
			Destroy (gameObject);
			return;
		}

		LoadState ();
		DontDestroyOnLoad (gameObject);
		
		PlayBGM ();
	}


	private void OnLevelWasLoaded (int scene) 
	{
		PlayBGM ();
	}
	
	private void PlayBGM ()
	{
		// Logo gets no music, GameScene gets BGM2 and every other scene BGM1; a source that is
		// already playing is left running.
		if (Application.loadedLevelName == "Logo") { return; }

		AudioSource NewPlay = BGM1;
		
		if (Application.loadedLevelName == "GameScene") 
		{
			NewPlay = BGM2;
		}
		
		if (m_pNowPlay == NewPlay) 
		{
			return;
		}
		
		if (m_pNowPlay) 
		{
			m_pNowPlay.audio.Stop ();
		}
		
		m_pNowPlay = NewPlay;
		m_pNowPlay.audio.Play ();
		// Reapplies the saved switch, so a muted player has the new track paused right after Play.
		BGM_ON_OFF (m_bBGM);
	}
	
	public void BGM_ON_OFF (bool bFlag)
	{
		m_bBGM = bFlag;

		PlayerPrefs.SetInt ("BGM_state", m_bBGM ? 1 : 0);
		
		if (m_pNowPlay) 
		{
			if (m_bBGM) 
			{
				m_pNowPlay.audio.Play ();
			} 
			else 
			{
				m_pNowPlay.audio.Pause ();
			}
		}
	}
	
	public void SFX_ON_OFF (bool bFlag)
	{
		m_bSFX = bFlag;

		PlayerPrefs.SetInt ("SFX_state", m_bSFX ? 1 : 0);
	}

	public void Play_SFX (string szFileName)
	{
		if (m_bSFX == false) { return; }
		for (int i = 0; i < SFX.Length; i++) {

						if (SFX [i].name == szFileName) {
								// Finds the first clip with this name and drops repeats within 0.1
								// s: after a play at 2.00 s, a request at 2.05 s gives 0.05 < 0.1
								// and is skipped.
								if (Time.time - AudioDelay [i] < 0.1f) {
										break;
								}
								AudioDelay [i] = Time.time;
								AudioSource.PlayClipAtPoint (SFX [i], transform.position);
								break;
						}
				}
	}
	
	private void LoadState ()
	{
		int BGM_state = PlayerPrefs.GetInt ("BGM_state", 1);

		if (BGM_state == 1) { m_bBGM = true; } else { m_bBGM = false; }

		int SFX_state = PlayerPrefs.GetInt ("SFX_state", 1);

		if (SFX_state == 1) { m_bSFX = true; } else { m_bSFX = false; }

	}

}
