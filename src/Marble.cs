/*
 * Controls one marble. It records its start position, copies the shot force from the MarbleShoot
 * on Core, and reacts to triggers and collisions. When a blue marble hits a red one, Change_Blue
 * turns the red one blue, adds 100 to the manager's score, increments iMarble and updates the
 * objective. A marble is collected after a delay once it slows while hit, shrinks inside a black
 * hole, or a blue one meets a laser, comet or dead zone; a collected marble that is not an
 * obstacle is then returned to a MarbleShoot slot before it is destroyed.
 */
using UnityEngine;
using System.Collections;
using TapjoyUnity;

public class Marble : MonoBehaviour {

	/// 
	/// Effect_Manager Script Original
	///
	Effect_Manager_Script pEffectManager; 

	/// 
	/// Manager Script Original
	///
	Manager pManager;

	/// 
	/// MarbleShoot Script Original
	///
	MarbleShoot pMarbleShoot;

	///
	/// Marble Script Original
	///
	Marble pMarble;

	/// 
	/// Marble property
	///
	public bool bBlue, bRed, bAttach;
	bool bblackhole;
	bool bInvisible;
	/// <summary>
	/// -1 means no teleporter has been used yet. Teleport ignores the teleporter used last until a
	/// different one is entered.
	/// </summary>
	int TP_previous_ID = -1;
	SpriteRenderer ren;
	Transform blackholePos;
	/// <summary>
	/// Captured in Start and restored by Reset_Position.
	/// </summary>
	Vector3 StartPos;
	

	/// 
	/// CrossMarble Explosion Control
	///
	public Sprite ChangeColor;
	public GameObject Explosion_Prefab;
	
	/// 
	///Item Use 
	///
	bool bSpeedChange,bSizeChange;


	///
	/// prevent endless bouncing
	///
	const int MAX_COUNT = 30;
	/// <summary>
	/// Counts wall hits of a blue marble. After 31 counted hits, each further wall hit sets drag to
	/// 2.
	/// </summary>
	int iBounceCount;


	///
	/// Arrow
	///
	Transform ArrowPos;
	/// <summary>
	/// Set by ArrowMove and consumed in the next FixedUpdate, so the force is applied during the
	/// physics step.
	/// </summary>
	bool bArrowMove;
	float fShootPower ;
	/// <summary>
	/// Makes Collect_Marble start its coroutine only once.
	/// </summary>
	bool bCollected;
	public bool bHit;


	/// 
	///Absorborder
	///
	int m_iEquipNumber=-1;

	// Use this for initialization
	void Start () {

		// Objects named Effect_Manager, Core and Manager must exist in the scene for these
		// lookups.
		pEffectManager = GameObject.Find ("Effect_Manager").GetComponent<Effect_Manager_Script> ();
		pMarbleShoot = GameObject.Find("Core").GetComponent<MarbleShoot>();
	    pManager = GameObject.Find("Manager").GetComponent<Manager>();
		StartPos = this.gameObject.transform.position;
		ren = this.transform.GetComponent <SpriteRenderer> ();
		// The force is copied once at spawn, so later changes to MarbleShoot.power do not affect
		// this marble.
		fShootPower = pMarbleShoot.power;
		
		if (bBlue) {
			pEffectManager.Play_Effect("MarbleAbsorb", transform.position);
		}

	}

	// Update is called once per frame
	void Update () {
		
		if (bAttach) {
			this.transform.rotation = Quaternion.identity;
		}

		if (bHit) {
			if (rigidbody2D.velocity.magnitude < 0.5f)
			{
				Collect_Marble();
			}
		}

		if (bblackhole)
		{
			// Pulls toward the black hole with a force of 10 times the offset and shrinks the
			// marble 5% per frame; from scale 1 it falls below 0.1 after 45 frames, since 0.95 to
			// the 45th power is about 0.099.
			float x = blackholePos.transform.position.x - transform.position.x;
			float y = blackholePos.transform.position.y - transform.position.y;
			
			rigidbody2D.AddForce(new Vector2 (x*10 , y*10));
			transform.localScale = new Vector2 (transform.localScale.x * 0.95f, transform.localScale.y * 0.95f);

			if (transform.localScale.x < 0.1f)
			{
				Collect_Marble();
			}
		}
	}
	
	void FixedUpdate() {
		if (bArrowMove) {
			// Velocity is zeroed first, so every shot starts from rest and gets the same force
			// along the arrow's up direction.
			rigidbody2D.velocity = Vector3.zero;
			rigidbody2D.AddForce (ArrowPos.transform.up * fShootPower );
			bArrowMove = false;
		}
	}

	public void ArrowMove (Transform Apos){
		bArrowMove = true;
		ArrowPos = Apos;
		this.gameObject.transform.localPosition = ArrowPos.transform.localPosition;
	}

	/// <summary>
	/// Only the first size change applies; later calls are ignored. SpeedChange follows the same
	/// rule.
	/// </summary>
	public void SizeChange(float rate)
	{
		if(!bSizeChange)
		{
			bSizeChange = true;
			this.gameObject.transform.localScale = new Vector3 (rate, rate, rate);
		}
	}
	
	public void SpeedChange(float rate)
		{
		if(!bSpeedChange)
		{
			bSpeedChange = true;
			this.rigidbody2D.velocity *=rate;
			
			if (rate > 1) {
				pEffectManager.Play_Effect_At_Position ("SpeedUpTrail", transform.position, this.gameObject);
			} else {
				pEffectManager.Play_Effect_At_Position ("SpeedDownTrail", transform.position, this.gameObject);
			}

		}
	}
	
	/// <summary>
	/// Blue marbles are hidden and collected; any other marble is destroyed.
	/// </summary>
	public void Comet () {
		if (bBlue) {
		invisible ();
		Collect_Marble ();
		} else {
			Destroy (this.gameObject);
		}
	}
	
	public void Teleport (Teleport_Script pTeleport) {
		
		if(pTeleport.Teleport_ID != TP_previous_ID)
		{
			Audio_Manager_Script.GetAudioManager ().Play_SFX ("effect_teleport");
			pEffectManager.Play_Effect ("MarbleAbsorb", transform.position);
			this.gameObject.transform.position = pTeleport.GetTeleportPos().position;
			pEffectManager.Play_Effect ("MarbleAbsorb", transform.position);
			
			TP_previous_ID = pTeleport.Teleport_ID;
		}
		
	}

	public void Blackhole (Transform Pos) {
		// Speed is set to 7.5 in the current direction, and the collider is turned off so nothing
		// else hits the marble while Update pulls it in.
		this.rigidbody2D.velocity = (this.rigidbody2D.velocity.normalized * 7.5f);
		blackholePos = Pos;
		bblackhole = true;
		this.collider2D.enabled = false;
	}
		
	void OnTriggerEnter2D (Collider2D other) {

		////Active effect effect When color change
		if (bBlue) {
			// A blue marble carrying an explosion prefab explodes on any trigger except the four
			// tags listed.
			switch (other.tag) {
				case "thunder_explosion":
				case "magnet_explosion":
				case "heal_explosion":
				case "device":
					break;
				default:
				if (Explosion_Prefab) {
					Explosion ();
				} 
				break;
			}

			// A blue super marble collects the blue marbles it passes through and destroys
			// non-blue ones with an explosion effect.
			if (this.gameObject.tag == "super") {
				pMarble = other.gameObject.GetComponent<Marble>();
				if (bBlue && pMarble) {
					if (pMarble.bBlue){
						pMarble.invisible();
						pMarble.Collect_Marble();
					} else {
						Audio_Manager_Script.GetAudioManager ().Play_SFX ("effect_explosion");
						pEffectManager.Play_Effect ("Pre_Explosion", pMarble.transform.position);
						Destroy (pMarble.gameObject);
					}
				}
			}
		}

        //laser yellow touch
        if (other.tag == "laser")
        {
			Audio_Manager_Script.GetAudioManager ().Play_SFX ("effect_explosion");
			pEffectManager.Play_Effect ("Pre_Explosion", transform.position);
			
			if(bBlue)
			{
				invisible ();
				Collect_Marble ();
			}
			else{
				Destroy (gameObject);
			}
           
		}
		
		 // death zone
		if (other.tag == "deadzone" && bBlue)
        {
            Collect_Marble();
        }
		
	}

	void OnCollisionEnter2D (Collision2D other) {


		//Change CrossMarble
		if (bBlue) {
			pMarble = other.gameObject.GetComponent<Marble>();
			if (pMarble) {
				if (pMarble.bRed) {
					if (Explosion_Prefab) {
						Explosion ();
					} 

					ContactPoint2D p = other.contacts [0];
					pEffectManager.Play_Effect ("Spark", p.point);
					pMarble.Change_Blue ();
				} else if (other.gameObject.tag == "obstacle") {
					if (Explosion_Prefab) {
						Explosion ();
					}
				}

			}
		}

		//In order to prevent an infinite bounce
		if (other.gameObject.tag == "wall") {
			Audio_Manager_Script.GetAudioManager ().Play_SFX ("effect_bounce");
			if (bBlue) {
				if(iBounceCount > MAX_COUNT)
				{
					rigidbody2D.drag = 2f;
				}
				else{
					iBounceCount ++;
				}
			}
		}


	}


	void Explosion () {
		Instantiate(Explosion_Prefab,this.transform.position , transform.rotation);
		invisible();

	}

	/// <summary>
	/// Only the listed special tags become triggers. Setting bHit lets Update collect the marble
	/// once it slows below 0.5.
	/// </summary>
	public void Change_Blue() {
			switch(this.gameObject.tag)
			{
			case "magnet":
			case "magnet2":
			case "heal":
			case "heal2":
			case "super":
				this.collider2D.isTrigger = true;
				break;
		}
			Audio_Manager_Script.GetAudioManager ().Play_SFX ("effect_hit");
			AddScore (100);	
            pManager.iMarble++;
			pManager.ObjectiveCount();
			ren.sprite = ChangeColor;
			bHit = true;
			bRed = false;
			bBlue = true;
			Add_Collectable_Count ();
	}

	public void Reset_Position()
	{
		rigidbody2D.isKinematic = true;
		transform.position = StartPos;
		rigidbody2D.isKinematic = false;
	}

	/// <summary>
	/// Hides the marble without destroying it. bInvisible also suppresses the absorb effect in
	/// Destroy_Sequence.
	/// </summary>
	public void invisible (){
		bInvisible = true;
		rigidbody2D.isKinematic = true;
		collider2D.enabled = false;
		ren.enabled = false;
	}

	public void visible () {
		ren.enabled = true;
	}

	/// <summary>
	/// bHit is set only after 0.1 s, giving the shot time to gain speed before Update's check for
	/// speeds under 0.5 can collect it.
	/// </summary>
	public void shoot () {
		bAttach = false;
		collider2D.enabled = true;
		switch(this.gameObject.tag)
		{
		case "magnet":
		case "magnet2":
		case "heal":
		case "heal2":
		case "super":
			this.collider2D.isTrigger = true;
			break;
		}
		
		StartCoroutine("shoot_hit");
	}
	
	IEnumerator shoot_hit () {
		yield return new WaitForSeconds(0.1f);
		bHit = true;
	}
	
	void Add_Collectable_Count () {

	}

public void Collect_Marble() {
			
		if (!bCollected) {
				StartCoroutine("Collect_Marble_Coroutine");
			}
			
			bCollected = true;
}

	/// <summary>
	/// Waits 1 s, then 0.7 s more when the equip number is -1 or 12 or higher, for 1.7 s in total.
	/// </summary>
	IEnumerator Collect_Marble_Coroutine () {
		
		yield return new WaitForSeconds(1f);
		
		if (m_iEquipNumber>=12 || m_iEquipNumber==-1)
		{
			yield return new WaitForSeconds(0.7f);
		}
		
		Destroy_Sequence ();
		yield return null;

	}
	
	/// <summary>
	/// A marble that is not an obstacle goes back to MarbleShoot, to a free slot through FindSlot
	/// when it has no equip number, or to the slot set by SetEquipNumber; an obstacle is only
	/// destroyed.
	/// </summary>
	public void Destroy_Sequence () {
		if (!bInvisible) {
		 	pEffectManager.Play_Effect ("MarbleAbsorb", transform.position);
		 }
		if (!(this.gameObject.tag == "obstacle")) {
			if (m_iEquipNumber==-1)
			{
				pMarbleShoot.FindSlot(transform);
			}
			else
			{
				pMarbleShoot.EquipMarble(m_iEquipNumber, transform);
			}
			
		}
		
		Destroy (this.gameObject);
	}
	
	public void SetEquipNumber(int iEquipNumber) {
		m_iEquipNumber = iEquipNumber;
	}

	/// <summary>
	/// Writes directly to the manager's iScore, which Update shows every frame.
	/// </summary>
	void AddScore(int score){
		pManager.iScore += score;
	}

}
