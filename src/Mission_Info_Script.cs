/*
 * Shows the star targets and how far the player has progressed toward them on a fill bar.
 * SetMissionBar reads the three thresholds star1 < star2 < star3 from the manager and maps
 * progress piecewise so the bar reaches 0.5, 0.75 and 1.0 at each star. The other methods switch
 * the objective icon, set the animator's star count, play a sound and show earned-star markers.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mission_Info_Script : MonoBehaviour {

	private Animator StarAnim;
	public Text t_Mission1_text;
	public Text t_Mission2_text;
	public Text t_Mission3_text;
	public Text t_Mission_total_text;
	public Manager pManager;
	public Image objective;
	public Sprite Mission_Red;
	public Sprite Mission_Black;

	public GameObject star1_earned;
	public GameObject star2_earned;
	public GameObject star3_earned;

	public Image image_MissionBar;
	private float Star1_pos = 0.5f;
	private float Star2_pos = 0.75f;
	private float Star3_pos = 1.0f;

	// Use this for initialization
	void Start () {
		StarAnim = gameObject.GetComponent<Animator>();

	}

	/// <summary>
	/// Types 1 and 2 choose the icon; any other value leaves the current sprite.
	/// </summary>
	public void MissionType(int type)
	{
		if(type == 1)
		{
			objective.sprite = Mission_Red;
		}
		if(type == 2)
		{
			objective.sprite = Mission_Black;
		}
	}

	/// <summary>
	/// With star1=10, star2=20, star3=40 and iNumber=15, the second branch gives 0.25*5/10+0.5 =
	/// 0.625. Values past star3 are clamped to a full bar.
	/// </summary>
	public void SetMissionBar(int iNumber)
	{
		t_Mission1_text.text  = pManager.star1.ToString("0");
		t_Mission2_text.text  = pManager.star2.ToString("0");
		t_Mission3_text.text = pManager.star3.ToString("0");
		t_Mission_total_text.text = iNumber.ToString("0")+"/"+pManager.star3.ToString("0");

		if(iNumber <= pManager.star1)
		{
			image_MissionBar.fillAmount =  (Star1_pos*(iNumber)/(pManager.star1));
		}
		else if(iNumber <= pManager.star2)
		{
			image_MissionBar.fillAmount =  (Star2_pos-Star1_pos)*((float)iNumber-pManager.star1)/(pManager.star2-pManager.star1)+Star1_pos;
		}
		else if(iNumber <= pManager.star3)
		{
			image_MissionBar.fillAmount =  (Star3_pos-Star2_pos)*((float)iNumber-pManager.star2)/(pManager.star3-pManager.star2)+Star2_pos;
		}
		else
		{
			image_MissionBar.fillAmount = 1.0f;
		}
	}

	public void Mission_Complete_Animation(int num)
	{
		StarAnim.SetInteger("Star",num);
	}

	public void PlaySound_Starget()
	{
		Audio_Manager_Script.GetAudioManager().Play_SFX("effect_starget"); 
	}

	/// <summary>
	/// Shows the first N markers and never hides any, so a lower count after a higher one leaves
	/// the extra markers visible.
	/// </summary>
	public void StarEarned_Display(int star)
	{
		if(star == 3)
		{
			star1_earned.SetActive(true);
			star2_earned.SetActive(true);
			star3_earned.SetActive(true);
		}
		else if(star == 2)
		{
			star1_earned.SetActive(true);
			star2_earned.SetActive(true);
		}
		else if(star == 1)
		{
			star1_earned.SetActive(true);
		}
	}
}
