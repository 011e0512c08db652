/*
 * Writes one score value to both the in-stage and result score labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score_Script : MonoBehaviour {

	public Text t_ResultScore;
	public Text t_StageScore;

	public void Result_Score_Update(int iScore)
	{
		t_StageScore.text  = (iScore).ToString("0");
		t_ResultScore.text = (iScore).ToString("0");
	}
}
