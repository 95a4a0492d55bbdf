/*
 * Drives the player camera and body. While procedural control is on, it makes the camera breathe
 * and zooms at countdown; it also reacts to hits on each body part. Arm hits jam that arm's pistol
 * and disable its trigger, and a healer undoes this after a second. Every hit punches the camera
 * and shows blood and HUD text. Death and fatal bullets turn off procedural control and hand the
 * body to physics.
 */
using UnityEngine;
using System.Collections;

public class playerCameraController : MonoBehaviour {
		
		public bool cameraBreath = true;
		public float maximumBreath = 1f;
		public bool proceduralController = true;
		private Vector3 movementVec = Vector3.zero;
		private Vector3 originalPosition;
		private Transform _myTransform;
		public float camZoomFov = 21f;
		private float camStartFov;
		
		private Transform camZoomTarget;
	/// <summary>
	/// Static and reassigned in every Start, so it holds the Camera.main found by the last instance
	/// to start.
	/// </summary>
	private static Camera mainCam;

	public bool shootZoom;

	public GameObject leftArmPistolRoot;
	public GameObject rightArmPistolRoot;
	private pistolHandlerRealtime leftPistolHandler;
	private pistolHandlerRealtime rightPistolHandler;
	private pistolTrigger leftPistolTrig;
	private pistolTrigger rightPistolTrig;
	private bool leftPistolActive = true;
	private bool rightPistolActive = true;
	public bool playerIsOut;
	private Rigidbody _myRgb;
	public bool isPlayerDead;
	public Transform[] fatalityLevelHitBoxes;
	public BleedBehavior bleedEffectController;
	/// <summary>
	/// Count of PunchCamera coroutines in progress, used to restore the rotation only after the
	/// last one ends.
	/// </summary>
	private int punchesRunning;
	private Quaternion punchStartRotation;
	
	void Start () 
		{
		isPlayerDead = false;
		leftPistolActive = true;
		rightPistolActive = true;

		// Breathing bobs around this starting height, so moving the player later does not change
		// that base.
		originalPosition = transform.position;
			_myTransform = transform;
		mainCam = Camera.main;
		camStartFov = mainCam.fieldOfView;
		StartCoroutine ("BreathCam");
		_myRgb = GetComponent<Rigidbody>();
		leftPistolHandler = leftArmPistolRoot.GetComponentInChildren<pistolHandlerRealtime>();
		rightPistolHandler = rightArmPistolRoot.GetComponentInChildren<pistolHandlerRealtime>();
		leftPistolTrig = leftArmPistolRoot.GetComponentInChildren<pistolTrigger>();
		rightPistolTrig = rightArmPistolRoot.GetComponentInChildren<pistolTrigger>();
	// An arm root with no pistol handler marks that arm inactive, and arm hits then skip jamming
	// and re-enabling it.
	if (leftPistolHandler == null) leftPistolActive = false;
	if (rightPistolHandler == null) rightPistolActive = false;
		}
	
	/// <summary>
	/// Zooms in 1 degree per frame, holds 2 seconds, then zooms out 0.3 per frame; for example,
	/// from 60 to 21 takes 39 frames in and 130 frames out.
	/// </summary>
	IEnumerator countDownDone () 
		{
		if (shootZoom && proceduralController)
			{
			while (mainCam.fieldOfView > camZoomFov) 
				{
				mainCam.fieldOfView -= 1.0f;
				yield return null;
				}
			yield return new WaitForSeconds (2f);
			yield return StartCoroutine(ZoomOut());
			}
		yield break;
	}	
		
	IEnumerator ZoomOut () 
		{
		while (mainCam.fieldOfView < camStartFov) 
			{
			mainCam.fieldOfView += 0.3f;
			yield return null;
			}
		}
	IEnumerator BreathCam () 
		{
			while (cameraBreath && proceduralController)
			{
			// Height swings up to maximumBreath above and below originalPosition.y, with a period
			// of pi seconds; x and z are kept.
			movementVec = new Vector3 (_myTransform.position.x, originalPosition.y + Mathf.Sin(Time.time * 2f) * maximumBreath , _myTransform.position.z);
			_myTransform.position = movementVec;
				yield return null;
			}
		yield break;
		}
		
	IEnumerator ShakeCam () 
		{
		while (proceduralController)
		{
			movementVec = new Vector3 (_myTransform.position.x, originalPosition.y + Mathf.Sin(Time.time * 2f) * maximumBreath , _myTransform.position.z);
			_myTransform.position = movementVec;
			yield return null;
		}
		yield break;
	}
	
	/// <summary>
	/// Disabling the trigger runs its OnDisable, which stops its input loops; with a healer the
	/// trigger and pistol come back after one second.
	/// </summary>
	public IEnumerator PlayerLeftArmIsShot (bool isHealerActive)
	{
		StartCoroutine(PunchCamera(false));
		bleedEffectController.BloodSplat(1);
		globalHudText.PlayerDamageHudText(I2.Loc.ScriptLocalization.Get("playerDamage_001"), I2.Loc.ScriptLocalization.Get("playerDamage_Minor"));
		if (leftPistolActive)
		{
			leftPistolHandler.JamPistol();
			leftPistolTrig.enabled = false;
			if (isHealerActive)
			{
				yield return new WaitForSeconds(1.0f);
				leftPistolTrig.enabled = true;
				leftPistolHandler.RepairPistol();
			}
		}

		yield break;
	}
	public IEnumerator PlayerRightArmIsShot (bool isHealerActive)
	{
		StartCoroutine(PunchCamera(true));
		bleedEffectController.BloodSplat(2);
		globalHudText.PlayerDamageHudText(I2.Loc.ScriptLocalization.Get("playerDamage_002"), I2.Loc.ScriptLocalization.Get("playerDamage_Minor"));
		if (rightPistolActive)
		{
			rightPistolHandler.JamPistol();
			rightPistolTrig.enabled = false;
			if (isHealerActive)
			{
				yield return new WaitForSeconds(1.0f);
				rightPistolTrig.enabled = true;
				rightPistolHandler.RepairPistol();
			}
		}
		
		yield break;
	}
	public IEnumerator PlayerLegIsShot (bool isHealerActive)
	{
		StartCoroutine(PunchCamera(true));
		bleedEffectController.BloodSplat(3);
		globalHudText.PlayerDamageHudText(I2.Loc.ScriptLocalization.Get("playerDamage_003"), I2.Loc.ScriptLocalization.Get("playerDamage_Minor"));
		if (isHealerActive)
		{
			
		}
		
		yield break;
	}
	
	public IEnumerator PlayerBodyIsShot () 
	{
		StartCoroutine(PunchCamera(true));
		bleedEffectController.BloodSplat(5);	
		globalHudText.PlayerDamageHudText(I2.Loc.ScriptLocalization.Get("playerDamage_004"), I2.Loc.ScriptLocalization.Get("playerDamage_Serious"));
		yield break;
	}
	
	public IEnumerator PlayerHeadIsShot () 
	{
		StartCoroutine(PunchCamera(true));
		bleedEffectController.BloodSplat(4);
		globalHudText.PlayerDamageHudText(I2.Loc.ScriptLocalization.Get("playerDamage_005"), I2.Loc.ScriptLocalization.Get("playerDamage_Serious"));
		yield break;
	}
	
	/// <summary>
	/// Clearing proceduralController ends the breathing loop; the rigidbody then falls under
	/// gravity, and the two opposite punches overlap.
	/// </summary>
	public void PlayerIsDead () 
	{
		StartCoroutine(PunchCamera(true));
		bleedEffectController.BloodSplat(4);
		proceduralController = false;
		_myRgb.useGravity = true;
		_myRgb.isKinematic = false;
		StartCoroutine(PunchCamera(false));
		bleedEffectController.BloodSplat(5);	
		isPlayerDead = true;
	}
	
	public IEnumerator PunchCamera(bool punchLeft)
	{
		// A left punch flips every rotation angle to the other side.
		int flipSide = 1;
		if (punchLeft)
		{
			flipSide = -1;
		}
		// Punches that overlap (two start together when the player dies) share the rotation from
		// before the first, and the last one to end restores it.
		if (punchesRunning++ == 0) punchStartRotation = mainCam.transform.rotation;
		mainCam.transform.Rotate(mainCam.transform.up, 0.5f * flipSide);
		yield return new WaitForEndOfFrame();
		mainCam.transform.Rotate(mainCam.transform.right, 0.5f * flipSide);
		mainCam.transform.Rotate(mainCam.transform.up, -1.0f * flipSide);
		yield return new WaitForEndOfFrame();
		mainCam.transform.Rotate(-mainCam.transform.right, -1.0f * flipSide);
		
		yield return new WaitForEndOfFrame();
		if (--punchesRunning == 0) mainCam.transform.rotation = punchStartRotation;
	}
	
	/// <summary>
	/// Levels 1 to 5 push back at a point left of, right of, below, above or at the body centre.
	/// Any other value only stops procedural control.
	/// </summary>
	public void AddBulletPunchToPlayer (int fatalityLevel)
	{
		proceduralController = false;
		switch (fatalityLevel)
		{
		case 1:
			_myRgb.isKinematic = false;
			_myRgb.AddForceAtPosition (-Vector3.forward * 20f, _myRgb.transform.position - _myRgb.transform.right);
			_myRgb.useGravity = true;
			break;
		case 2:
			_myRgb.isKinematic = false;
			_myRgb.AddForceAtPosition (-Vector3.forward * 20f, _myRgb.transform.position + _myRgb.transform.right);
			_myRgb.useGravity = true;
			break;
		case 3:
			_myRgb.isKinematic = false;
			_myRgb.AddForceAtPosition (-Vector3.forward * 20f, _myRgb.transform.position - _myRgb.transform.up);
			_myRgb.useGravity = true;
			break;
		case 4:
			_myRgb.isKinematic = false;
			_myRgb.AddForceAtPosition (-Vector3.forward * 20f, _myRgb.transform.position + _myRgb.transform.up);
			_myRgb.useGravity = true;
			break;
		case 5:
			_myRgb.isKinematic = false;
			_myRgb.AddForceAtPosition (-Vector3.forward * 20f, _myRgb.transform.position);
			_myRgb.useGravity = true;
			break;
		}
	}
	
	public IEnumerator PlayerDeadCam () 
	{
		
		yield return null;
	}
	
	public IEnumerator PlayAnimation () 
	{
		yield break;
	}
}
