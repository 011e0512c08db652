/*
 * Bridges Unity to an Android activity that shows an AdCrony dialog. GetAdCronyManager hands out
 * one persistent instance, and Start fetches the current activity. SetData pushes the texts, and
 * Show_AdCrony_Type3 opens the dialog. The string-argument callbacks either reset the shown flag
 * or raise onLeft_Click_Event. Is_onLeft_Click_Event lets callers check whether a handler is
 * already attached before subscribing.
 */
using UnityEngine;

public class AdCrony_Manager_Script : MonoBehaviour {

	public delegate void onLeft_Click();
	//델리게이트 선언
	public event onLeft_Click onLeft_Click_Event;
	//이벤트 등록

	private AndroidJavaObject m_pActivity; // The Java Activity.

	
	private static AdCrony_Manager_Script m_pAdCrony_Manager_Script = null;
	
	/// <summary>
	/// Set by Show_AdCrony_Type3 and cleared only by the right-button and close callbacks, so
	/// further Show calls return without touching the activity.
	/// </summary>
	private bool m_bShow = false;

	public static AdCrony_Manager_Script GetAdCronyManager () 
	{
		if (m_pAdCrony_Manager_Script) 
		{
			return m_pAdCrony_Manager_Script;
		}
		
		GameObject pAdCrony_Manager_Script = GameObject.Find ("AdCrony_Manager");
		
		if (pAdCrony_Manager_Script == null) 
		{
			// Instantiate adds a "(Clone)" suffix to the name; renaming the copy lets the
			// GameObject.Find above match it on a later lookup once the static field no longer
			// holds a live object.
			pAdCrony_Manager_Script = (GameObject)Instantiate (Resources.Load ("Etc/AdCrony_Manager", typeof(GameObject)));
			pAdCrony_Manager_Script.name = "AdCrony_Manager";
		}
		
		m_pAdCrony_Manager_Script = pAdCrony_Manager_Script.GetComponent<AdCrony_Manager_Script>();
		
		return m_pAdCrony_Manager_Script;
		
	}
	
	void Start () 
	{
		if (FindObjectsOfType (GetType ()).Length > 1) 
		{
			Destroy (gameObject);
		}
		else
		{
			DontDestroyOnLoad (gameObject);
		}
		
		// SetData and Show_AdCrony_Type3 both call through m_pActivity, so it must be set before
		// either runs.
		AndroidJavaClass jcPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		m_pActivity = jcPlayer.GetStatic<AndroidJavaObject>("currentActivity");
	}

	public void SetData (string szAppID, string szSlot, string szDescription, string szLeftButton, string szRightButton)
	{
		m_pActivity.Call ("SetAppId", szAppID, szSlot);
		m_pActivity.Call ("SetDescriptionText", szDescription);
		m_pActivity.Call ("SetButtonLeftText", szLeftButton);
		m_pActivity.Call ("SetButtonRightText", szRightButton);
	}
	
	
	
	public void Show_AdCrony_Type3 ()
	{
		if (m_bShow == true) { return; }
		m_pActivity.Call ("Show_AdCrony_Type3");
		m_bShow = true;
	}
	
	public void onFailed_AdCrony (string str)
	{
		//callback : 광고가 다운로드에 실패했을 때 호출
	}

	public void onClick_LeftButton_AdCrony (string str)
	{
		//callback : 광고 왼쪽 버튼 클릭 시 호출
		if (onLeft_Click_Event != null) 
		{
			onLeft_Click_Event ();
		}
	}

	public bool Is_onLeft_Click_Event ()
	{
		if (onLeft_Click_Event == null) 
		{
			return false;
		}

		return true;
	}

	public void onClick_RightButton_AdCrony (string str)
	{
		//callback : 광고 오른쪽 버튼 클릭 시 호출
		m_bShow = false;
	}
	
	public void onClose_AdCrony (string str)
	{
		//callback : 광고 창이 닫혔을 때 호출
		m_bShow = false;
	}
}
