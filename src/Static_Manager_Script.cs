/*
 * Keeps game state that lives across scene loads: the quick start and extra ball flags, the
 * highest stage reached, the stage being played with its consecutive play count, and a level name
 * handed over once. GetStaticManager finds or creates the instance and caches it. Start keeps the
 * first copy alive across loads and destroys any later one.
 */
using UnityEngine;
using TapjoyUnity;

public class Static_Manager_Script : MonoBehaviour
{
	#region CLASS_VARIABLE

	public bool m_bQuick_Start_Mode;
	public bool m_bExtraBall;
	private int m_iLast_Stage;
	private int m_iPlay_Stage;
	private int m_iPlay_Stage_Count;

	private string m_szSetLookAtLevel;

	#endregion

	#region STATIC

	private static Static_Manager_Script m_pStatic_Manager_Script = null;
	/// <summary>
	/// Looks first at the cache, then for an object named Static_Manager, and only then
	/// instantiates Etc/Static_Manager from Resources.
	/// </summary>
	public static Static_Manager_Script GetStaticManager()
	{
		if(m_pStatic_Manager_Script != null)
		{
			return m_pStatic_Manager_Script;
		}
		else
		{
			GameObject pStatic_Manager = GameObject.Find("Static_Manager"); 
			if(pStatic_Manager == null)
			{
				pStatic_Manager = ( GameObject )Instantiate(Resources.Load( "Etc/Static_Manager", typeof( GameObject ) ));
				pStatic_Manager.name = "Static_Manager";
			}
			m_pStatic_Manager_Script = pStatic_Manager.GetComponent<Static_Manager_Script>();
			return m_pStatic_Manager_Script;
		}
	}



	public string GetUniqueIdentifier()
	{
		// A GUID is made on the first call and saved to PlayerPrefs, so later calls return the
		// same ID.
		string str = PlayerPrefs.GetString("UniqueID", string.Empty);
		if (str == string.Empty)
		{
			str = System.Guid.NewGuid().ToString();
			PlayerPrefs.SetString("UniqueID", str);
		}

		return str;
	}


	private void Start()
	{

		Tapjoy.SetUserID(GetUniqueIdentifier());
		UnityEngine.Advertisements.Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);

		if(FindObjectsOfType(GetType()).Length > 1)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	public void SetPlayStage(int iStage)
	{
		// Zero means the value is not loaded yet, so the saved value is read lazily. With 12
		// saved, stage 10 leaves it at 12 and stage 15 saves 15.
		if(m_iLast_Stage == 0) 
			m_iLast_Stage = PlayerPrefs.GetInt("LastStage", 0);

		if(m_iLast_Stage < iStage)
		{
			m_iLast_Stage = iStage;
			Tapjoy.SetUserLevel(m_iLast_Stage);
			PlayerPrefs.SetInt("LastStage", m_iLast_Stage);
		}

		// Playing stages 5, 5, 5 gives a count of 3; switching to 6 resets it to 1.
		if(m_iPlay_Stage == iStage)
		{
			m_iPlay_Stage_Count = m_iPlay_Stage_Count + 1;
		}else
		{
			m_iPlay_Stage = iStage;
			m_iPlay_Stage_Count = 1;
		}
	}

	public int GetPlayStage_Count()
	{
		return m_iPlay_Stage_Count;
	}

	public void SetLookAtLevel(string szLookAtLevel)
	{
		m_szSetLookAtLevel = szLookAtLevel;
	}

	public string GetLookAtLevel()
	{
		// One-shot: the stored name is returned once and then cleared, so a second call gets null.
		if(m_szSetLookAtLevel != null)
		{
			string szLookAtLevel = m_szSetLookAtLevel;
			m_szSetLookAtLevel = null;
			return szLookAtLevel;
		}
		return null;
	}

		#endregion
}
