/*
 * Writes a ball count to BallCountAnim's "BallCount" integer; the remove, add and set methods all
 * make this same single write.
 */
using UnityEngine;

public class BallCount_Info_Script : MonoBehaviour {

	public Animator BallCountAnim;
	public Animator BallCountCoverAnim;

	public void Remove_BallCount(int iBallCount){
		 
		BallCountAnim.SetInteger("BallCount", iBallCount);


	}
	public void Add_BallCount(int iBallCount){
		
		BallCountAnim.SetInteger("BallCount", iBallCount); 

	}
	public void Set_BallCount(int iBallCount){
		
		BallCountAnim.SetInteger("BallCount", iBallCount);

	}

}
