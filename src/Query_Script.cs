/*
 * Shows star totals on the episode screen by counting, through the level manager's query API, how
 * many star_1, star_2 and star_3 properties are enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using MadLevelManager;

public class Query_Script : MonoBehaviour {

	public Text star_text;
	public MadText[] Episode_Star;
	public int starsGained;

	// Use this for initialization
	void Start () {
		star_text = star_text.GetComponent<Text>();
		starsGained = new MadLevelQuery().ForGroup(new string[] { MadLevel.currentGroupName }).OfLevelType(MadLevel.Type.Level).SelectProperty(new string[] {"star_1","star_2","star_3"}).CountEnabled();
		// Total is zero-padded to three digits out of a fixed 450.
		star_text.text = string.Empty+starsGained.ToString("000")+"/450";


		for(int i=0;i<Episode_Star.Length;i++)
		{
			int episode_gained = 0;
			// Entry i covers Stage(15i+1) to Stage(15i+15), so i=1 sums Stage16 to Stage30.
			for(int j=(1+(i*15));j<=(15+(i*15));j++)
			{
				episode_gained += new MadLevelQuery().ForLevel(new string[] {"Stage"+j}).OfLevelType(MadLevel.Type.Level).SelectProperty(new string[] {"star_1","star_2","star_3"}).CountEnabled();
			}
			Episode_Star[i].text = episode_gained.ToString();
		}
	}
}
