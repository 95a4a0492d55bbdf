/*
 * A practice target that scores shots and then reactivates itself. Start finds the level manager,
 * can activate the target at once and loads localized body-part labels. bountyShot takes a hit: a
 * moving target shows a label and number for the hit box, and only torso, head and neck hits take
 * it down; a static target hides its renderer and goes down on any hit. DeActivateSignal then adds
 * a time bonus or a fixed score to LevelScoreManager.practiceTargetScore. A moving target also
 * schedules its own reactivation, while a static one lowers the level's count of static targets
 * left.
 */
using UnityEngine;
using System.Collections;

public class mainTargetController : MonoBehaviour {

	/// <summary>
	/// Static targets run no alive timer, score staticTargetScore and are not reactivated by
	/// countDeadTime.
	/// </summary>
	public bool staticTarget;
	GameObject damageHud;
	UIRoot NguiRoot;
	Transform NguiRootTrns;
	public GameObject damageHudPrefab;	
	public Transform hudPosition;
	levelManagerPractice levelController;
	HUDText hudText;
	[HideInInspector]
	public GameObject shotHitBox;
	
	hitBoxController hitBoxControl;
	public bool debugBounty;
	practiceTargetController targetActivate;
	public bool selfActivation = true;

	string hb_Stomach,hb_Leg,hb_Shoulder,hb_Neck,hb_Head,hb_Arm,hb_Hand,hb_Foot,hb_Chest,hb_Groin;
	/// <summary>
	/// Seconds before a downed target comes back, used only when selfActivation is set.
	/// </summary>
	public float ReActivationTime = 3.0f;
	/// <summary>
	/// Seconds the current target has been up; DeActivateSignal overwrites it with the bonus, then
	/// sets it back to zero.
	/// </summary>
	float aliveTime = 0.0f;
	/// <summary>
	/// Multiplies alive time in the bonus formula, so a higher value makes the bonus fall away
	/// sooner.
	/// </summary>
	public float timeDifficultyLevel = 4.8f;
	public int staticTargetScore = 2;
	public bool randomReActivation = false;
	int additiveScore;
	// Use this for initialization
	void Start () {
	
		levelController=FindObjectOfType(typeof(levelManagerPractice))as levelManagerPractice;
		if(staticTarget){
		}
		
		if(selfActivation){
			ActivateSignal();
		}

		hb_Stomach=I2.Loc.ScriptLocalization.Get("hb_Stomach");
		hb_Leg=I2.Loc.ScriptLocalization.Get("hb_Leg");
		hb_Shoulder=I2.Loc.ScriptLocalization.Get("hb_Shoulder");
		hb_Neck=I2.Loc.ScriptLocalization.Get("hb_Neck");
		hb_Head=I2.Loc.ScriptLocalization.Get("hb_Head");
		hb_Arm=I2.Loc.ScriptLocalization.Get("hb_Arm");
		hb_Hand=I2.Loc.ScriptLocalization.Get("hb_Hand");
		hb_Foot=I2.Loc.ScriptLocalization.Get("hb_Foot");
		hb_Chest=I2.Loc.ScriptLocalization.Get("hb_Chest");
		hb_Groin=I2.Loc.ScriptLocalization.Get("hb_Groin");
	}
	


	IEnumerator countDeadTime(){

		if(  selfActivation  ){
			float reActivationDelay = ReActivationTime;
			if(  randomReActivation  ){
				// Each kill draws anew between ReActivationTime and twice it; the field itself is kept.
				reActivationDelay= Random.Range(ReActivationTime,ReActivationTime*2.0f);
			}
			yield return new WaitForSeconds(reActivationDelay);
			ActivateSignal();
		}
	}


	IEnumerator countAliveTime(){
		// Runs until DeActivateSignal or CountUpDone stops it; it is started by name so that
		// StopCoroutine("countAliveTime") can find it.
		while(true){
			aliveTime+=(Time.deltaTime);
			yield return null;
		}
	}

	IEnumerator DeActivateSignal(){
		if(!staticTarget){
			targetActivate.DeactivateTarget();
			if(selfActivation){
				// The reactivation timer starts before the bonus wait, so the delay counts from
				// the kill.
				StartCoroutine("countDeadTime");
			}
			StopCoroutine("countAliveTime");
			//------------------------------------Bonus
			if(damageHudPrefab!=null) {
				// Example with timeDifficultyLevel 4.8: after 1 s up, 10 - 4.8 = 5.2, and
				// CeilToInt(2.6) gives 3. After 3 s up, 10 - 14.4 = -4.4 gives -2, so the bonus
				// becomes 0.
				aliveTime = 10.0f - (aliveTime*timeDifficultyLevel);
				int tempAliveScore=Mathf.CeilToInt(aliveTime/2);
				// The bonus text waits 0.6 s, after the hit text.
				yield return new WaitForSeconds(0.6f);
				if(tempAliveScore > 0) globalHudText.HudTextUpdate("Bonus + ", tempAliveScore, shotHitBox.transform, new Color32(255,234,148, 130));
				else tempAliveScore =0;
				AddScore(tempAliveScore);
			}
			aliveTime = 0.0f;
			// Started on the level manager, so that coroutine runs on the manager rather than on
			// this target.
			levelController.StartCoroutine(levelController.targetArrayActivateDecider());
			
		}else{
			if(targetActivate != null){
				targetActivate.DeactivateTarget();
			}
			if(damageHudPrefab!=null) {
				AddScore(staticTargetScore);
			}
			// The static branch has no delay, so the count drops as soon as the target is hit.
			levelController.staticTargetsLeft--;
		}
	}


	void AddScore(int addScore)
	{
		// Reads, adds and writes back the shared static total.
		additiveScore = LevelScoreManager.practiceTargetScore;
		
		additiveScore+= addScore;
		LevelScoreManager.practiceTargetScore = additiveScore;
	}


	public void ActivateSignal(){

		// Looks up the child controller on first use, so the method works even if it runs before
		// any other lookup.
		if(targetActivate == null){
			targetActivate = GetComponentInChildren<practiceTargetController>();
		}
		
		
		targetActivate.targetActive=true;
		targetActivate.ActivateTarget();
		
		
		if(!staticTarget){
			// Static targets are not timed, so they can earn no bonus.
			StartCoroutine("countAliveTime");
		}
		
	}
	
	public bool bountyShot(Vector3 shotPoint, float shotPower,GameObject hitBox){
		// Kept in a field; static targets only use it for the hit box's position.
		hitBoxControl = hitBox.GetComponent<hitBoxController>();
		if(!staticTarget){
			AnimationSelect(hitBoxControl);
		} else {
			globalHudText.HudTextUpdate("+", staticTargetScore, hitBox.transform);
            // Hides only this object's renderer.
            renderer.enabled = false;

			StartCoroutine(DeActivateSignal());
		}
		
		
		
		// Returns true for every hit, whatever part was hit.
		return true;       
	}
	
	void AnimationSelect(hitBoxController shotHb){//Called With any RaycastHit from Weapons
		switch(shotHb.hitBoxSelect){
		case  hitBoxController.hitBoxType.abdomen:{
			globalHudText.HudTextUpdate(hb_Stomach, 2, shotHb.transform);
			StartCoroutine(DeActivateSignal());
			break;
		}
		case  hitBoxController.hitBoxType.groin:{
			globalHudText.HudTextUpdate(hb_Groin, 2, shotHb.transform);
			StartCoroutine(DeActivateSignal());
			break;
		}
		case  hitBoxController.hitBoxType.head:{
			globalHudText.HudTextUpdate(hb_Head, 5, shotHb.transform);
			StartCoroutine(DeActivateSignal());
			break;
		}
		case  hitBoxController.hitBoxType.L_arm:{
			globalHudText.HudTextUpdate(hb_Arm, 1, shotHb.transform);
			break;
		}
		case  hitBoxController.hitBoxType.R_arm:{
			globalHudText.HudTextUpdate(hb_Arm, 1, shotHb.transform);
			break;
		}
		case  hitBoxController.hitBoxType.L_chest:{
			globalHudText.HudTextUpdate(hb_Chest, 2, shotHb.transform);
			StartCoroutine(DeActivateSignal());
			break;
		}
		case  hitBoxController.hitBoxType.R_chest:{
			globalHudText.HudTextUpdate(hb_Chest, 2, shotHb.transform);
			StartCoroutine(DeActivateSignal());
			break;
		}
		case  hitBoxController.hitBoxType.L_foot:{
			globalHudText.HudTextUpdate(hb_Foot, 1, shotHb.transform);
			break;
		}
		case  hitBoxController.hitBoxType.R_foot:{
			globalHudText.HudTextUpdate(hb_Foot, 1, shotHb.transform);
			break;
		}
		case  hitBoxController.hitBoxType.L_hand:{
			globalHudText.HudTextUpdate(hb_Hand, 1, shotHb.transform);
			break;
		}
		case  hitBoxController.hitBoxType.R_hand:{
			globalHudText.HudTextUpdate(hb_Hand, 1, shotHb.transform);
			break;
		}
		case  hitBoxController.hitBoxType.L_leg:{
			globalHudText.HudTextUpdate(hb_Leg, 1, shotHb.transform);
			break;
		}
		case  hitBoxController.hitBoxType.R_leg:{
			globalHudText.HudTextUpdate(hb_Leg, 1, shotHb.transform);
			break;
		}
		case  hitBoxController.hitBoxType.L_shoulder:{
			globalHudText.HudTextUpdate(hb_Shoulder, 1, shotHb.transform);
			break;
		}
		case  hitBoxController.hitBoxType.R_shoulder:{
			globalHudText.HudTextUpdate(hb_Shoulder, 1, shotHb.transform);
			break;
		}
		case  hitBoxController.hitBoxType.L_thigh:{
			// Thigh hits show a value of 0 and leave the target standing.
			globalHudText.HudTextUpdate(hb_Leg, 0, shotHb.transform);
			break;
		}
		case  hitBoxController.hitBoxType.R_thigh:{
			globalHudText.HudTextUpdate(hb_Leg, 0, shotHb.transform);
			break;
		}
		case  hitBoxController.hitBoxType.neck:{
			globalHudText.HudTextUpdate(hb_Neck, 5, shotHb.transform);
			StartCoroutine(DeActivateSignal());
			break;
		}
		}
	}
	IEnumerator CountUpDone(){
		
		// Stops every coroutine started on this object, including the alive timer and any
		// reactivation still waiting.
		StopAllCoroutines();
		yield break;
	}
}
