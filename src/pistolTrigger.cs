/*
 * Turns mouse or touch presses inside one bottom screen corner into pistol shots by driving a
 * pistolHandlerRealtime on the same object. StartActual must be called first: it sets up the
 * corner rectangles, reads the offset setting and starts one endless input loop. The loop is the
 * PC or the mobile one, chosen by platform. When a press lands in the trigger corner and
 * triggerActive is set, a shot coroutine follows that press until release, then fires a single
 * shot. Multi-shot pistols then listen briefly for extra taps before ShootFinished is called.
 * Pressing before GeneralTools.countDownClockMode reaches 4 jams the pistol instead, and
 * PistolJamRepair clears it after a four-second countdown.
 */
using UnityEngine;
using System.Collections;

public class pistolTrigger : MonoBehaviour {

		/// <summary>
		/// Found by GetComponent in StartActual; every shooting, jamming and repair call goes
		/// through it.
		/// </summary>
		pistolHandlerRealtime pistolController;
		public GameObject triggerPlane;
		/// <summary>
		/// Last raw touch position, kept so a shot can still fire there if the finger vanishes from
		/// Input.touches.
		/// </summary>
		private Vector3 lastTouchPos = Vector3.zero;
		public bool shotHappened;
		private Vector3 touchPositionSS; // Touch Position | SS = Screen Space
	
		/// <summary>
		/// Gate for starting a shot; each input loop clears it once a shot begins, so one press
		/// yields one shot.
		/// </summary>
		public bool triggerActive;
		public Transform debugCube;
		private Touch triggerFinger;
		public bool isTriggerMainHand;
		/// <summary>
		/// Corner rectangles use GUI coordinates with y growing downward, which is why every mouse
		/// and touch y is flipped before Contains is tested.
		/// </summary>
		private Rect bottomRight;
		private Rect bottomLeft;
		private Rect triggerButton;
		private Rect otherTriggerButton;
		public Texture2D triggerTexture;
		public bool isTouchOffsetActive;
		public bool isMultiShootPistol;
		public int pistolAmmoCount = 0;
		private int multiAmmoCountLeft = 0;
		private bool multiShootTimeDone = false;
		private float delayTimer;
		public Vector3 triggerPlanePosTL;
		public Vector3 triggerPlanePosTR;
		public Vector3 triggerPlanePosBL;
		public Vector3 triggerPlanePosBR;
		private Touch touchInTrigger;
	public bool isPistolJammed;
	public bool debugMobileControllerOverride;
	
	/// <summary>
	/// Ids 1 to 4 store the position as top-left, top-right, bottom-left and bottom-right; any
	/// other id is ignored.
	/// </summary>
	public void triggerPlanePositionSet (int screenSideId, Vector3 planePosition)
	{
		switch(screenSideId)
		{
		case 1:
		triggerPlanePosTL = planePosition;
		break;
		case 2:
		triggerPlanePosTR = planePosition;
		break;
		case 3:
		triggerPlanePosBL = planePosition;
		break;
		case 4:
		triggerPlanePosBR = planePosition;
		break;		
		}
	}

	/// <summary>
	/// Must run before any input is read, since the rectangles and pistolController are empty until
	/// then. On 1920x1080 the integer thirds give bottomRight (1280, 720, 640, 360) and bottomLeft
	/// (0, 720, 640, 360).
	/// </summary>
	public void StartActual () {
		bottomRight = new Rect(Screen.width - Screen.width / 3, Screen.height - Screen.height / 3, Screen.width / 3, Screen.height / 3);
		bottomLeft = new Rect(0, Screen.height - Screen.height / 3, Screen.width / 3, Screen.height / 3);
		// A missing key reads as 0, so the offset stays off unless the setting is positive.
		if (PlayerPrefs.GetInt("fingerOffsetSetting") > 0)
		{
			isTouchOffsetActive = true;
		}
		else
		{
			isTouchOffsetActive = false;
		}
		// The main hand gets the right corner; the other corner becomes otherTriggerButton, where
		// multi-tap taps are ignored.
		if (isTriggerMainHand)
		{
			triggerButton = bottomRight;
			otherTriggerButton = bottomLeft;
		}
		else
		{
			triggerButton = bottomLeft;
			otherTriggerButton = bottomRight;
		}	
		pistolController = GetComponent<pistolHandlerRealtime>(); 
		SelectAndStartControls();
	}
	
	IEnumerator OnUpdatePc()
	{
		while (true)
		{
			Vector2 mousePos = new Vector2 (Input.mousePosition.x, Screen.height-Input.mousePosition.y);
			if ( Input.GetMouseButton(0) && triggerButton.Contains(mousePos) && !UICamera.isOverUI)
			{
				if (!isPistolJammed && GeneralTools.countDownClockMode >= 4 && triggerActive)
				{
					// Waiting on the shot coroutine keeps this loop from starting another shot
					// while the button is still held.
					yield return StartCoroutine(StartShootMouse());
					triggerActive = false;
				}
				else if (!isPistolJammed && GeneralTools.countDownClockMode < 4)
				{
					isPistolJammed = true;
					pistolController.JamPistol();
					globalHudText.HudTextUpdate(I2.Loc.ScriptLocalization.Get("pistolJammed"), 0, transform);
					StartCoroutine(PistolJamRepair());
				}
			}
			yield return null;
		}
	}
	IEnumerator OnUpdateMobile()
	{
		while (true)
		{
			int tapCount = Input.touchCount;
			
			if (tapCount > 0 && !UICamera.isOverUI)
			{
				for(int i = 0; i < tapCount; i++)
				{				
					//get proper touch no matter which finger touches, not finger[0] allways
					Vector2 toucPosCk = new Vector2 (Input.touches[i].position.x, Screen.height-Input.touches[i].position.y);

					if (triggerButton.Contains(toucPosCk))
					{
						if (!isPistolJammed && GeneralTools.countDownClockMode >= 4 && triggerActive)
						{
							// Not awaited, so the trigger is cleared right away; without that, a
							// second finger in the same corner during this loop would start a
							// second shot.
							StartCoroutine(StartShootTouch(Input.touches[i].fingerId));
							triggerActive = false;
						}
						else if (!isPistolJammed && GeneralTools.countDownClockMode < 4)
						{
							isPistolJammed = true;
							pistolController.JamPistol();
							globalHudText.HudTextUpdate(I2.Loc.ScriptLocalization.Get("pistolJammed"), 0, transform);
							StartCoroutine(PistolJamRepair());
						}						
					}
				}			
			}
			yield return null;
		}
	}
	
	void OnDisable ()
	{
		Debug.Log ("SelectAndStartControls- " + gameObject.name + "  trigger  OnDisable");
		triggerActive = false;
		// Stopping by name works here because SelectAndStartControls starts both loops by name.
		StopCoroutine("OnUpdateMobile");
		StopCoroutine("OnUpdatePc");		
	}
	
	void SelectAndStartControls ()
	{
		
		if (debugMobileControllerOverride || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			StartCoroutine("OnUpdateMobile");
		}
		else
		{
			StartCoroutine("OnUpdatePc");
		}	
		
	}

	/// <summary>
	/// Clears the HUD text, counts 3, 2, 1 one second apart, and unjams only after the fourth
	/// second, when it shows 0.
	/// </summary>
	IEnumerator PistolJamRepair () 
	{
		globalHudText.HudTextUpdate(string.Empty, 0, transform);
		yield return new WaitForSeconds(1.000f);		
		globalHudText.HudTextUpdate("3", 0, transform);
		yield return new WaitForSeconds(1.000f);	
		globalHudText.HudTextUpdate("2", 0, transform);
		yield return new WaitForSeconds(1.000f);
		globalHudText.HudTextUpdate("1", 0, transform);
		yield return new WaitForSeconds(1.000f);
		isPistolJammed = false;
		globalHudText.HudTextUpdate("0", 0, transform);
		pistolController.RepairPistol();
	}
	
	IEnumerator StartShootTouch(int fID)
	{
		while(true)
		{
			// The finger is looked up by its ID each frame: its index in touches shifts when another
			// finger lifts.
			int touchIndex = System.Array.FindIndex(Input.touches, t => t.fingerId == fID);
			if (touchIndex >= 0)
			{
				Vector3 touchPos = Input.touches[touchIndex].position;
				lastTouchPos = touchPos;
				if (isTouchOffsetActive)
				{
					// Touch offset raises the aim point 35 pixels above the finger in screen
					// space, where y grows upward.
					touchPos = new Vector3(touchPos.x, touchPos.y + 35, touchPos.z);
				}
				switch (Input.touches[touchIndex].phase)
				{
				// Begin cocks the trigger; the shot fires only when the finger lifts or the touch
				// is cancelled.
				case TouchPhase.Began:
					pistolController.isMultiShootFinished = false;
					triggerActive = false;
					pistolController.triggerCocked = true;
					break;
				case TouchPhase.Moved:
					pistolController.OnUpdateTouch (touchPos, fID);
					pistolController.triggerCocked = true;
					pistolController.LookAtTargetContinousTouch(touchPos);
					break;
				case TouchPhase.Stationary:
					pistolController.OnUpdateTouch (touchPos, fID);
					break;
				case TouchPhase.Ended:
					pistolController.OnUpdateTouch (touchPos, fID);
					pistolController.triggerPulled = true;
					StartCoroutine(pistolController.ShootSingle(touchPos));
										
					if(isMultiShootPistol)
					{
						// Started by name so ForceHolsterDelayTimer can stop it by name.
						yield return StartCoroutine("ListenMultiTaps");
					}
					else
					{
						StartCoroutine(pistolController.ShootFinished());
					}
					yield break;
				case TouchPhase.Canceled:
					pistolController.OnUpdateTouch (touchPos, fID);
					pistolController.triggerPulled = true;
					StartCoroutine(pistolController.ShootSingle(touchPos));
					if(isMultiShootPistol)
					{
						yield return StartCoroutine("ListenMultiTaps");
					}
					else
					{
						StartCoroutine(pistolController.ShootFinished());
					}
					yield break;
				default:
					pistolController.triggerPulled = true;
					StartCoroutine(pistolController.ShootFinished());
					yield break;
				}
			}
			else
			{
				// If the finger no longer appears in Input.touches, the shot still fires, at
				// lastTouchPos, which has no offset applied.
				pistolController.triggerPulled = true;
				StartCoroutine(pistolController.ShootSingle(lastTouchPos));
				StartCoroutine(pistolController.ShootFinished());
				yield break;
			}
			yield return null;
		}
	}
	IEnumerator StartShootMouse()
	{
		while(true)
		{
			Vector3 mousePos = Input.mousePosition;
			if (isTouchOffsetActive)
			{
				mousePos = new Vector3(mousePos.x, mousePos.y + 35, mousePos.z);
			}
			// On the press frame the trigger is only reset; aiming follows on later frames while
			// the button is held, and the shot fires on the first frame it is up.
			if (Input.GetMouseButtonDown(0))
			{
				pistolController.triggerPulled = false;
				triggerActive = false;
			}
			else if (Input.GetMouseButton(0))
			{
				pistolController.OnUpdateTouch (mousePos, 0);
				pistolController.LookAtTargetContinousTouch(mousePos);
			}
			else if (!Input.GetMouseButton(0))
			{
				pistolController.OnUpdateTouch (mousePos, 0);
				pistolController.triggerPulled = true;
				StartCoroutine(pistolController.ShootSingle(mousePos)); 
				if(isMultiShootPistol)
				{
					yield return StartCoroutine("ListenMultiTaps");
				}
				else
				{
					StartCoroutine(pistolController.ShootFinished());
				}
				yield break;
			}
			yield return null;
		}
	}
	
	/// <summary>
	/// Runs until the tap window closes or pistolAmmoCount extra shots are spent; with 3 ammo, at
	/// most three taps fire before ShootFinished.
	/// </summary>
	IEnumerator ListenMultiTaps ()
	{
		multiShootTimeDone = false;
		multiAmmoCountLeft = pistolAmmoCount;
		
		StartCoroutine(MultiTapListenTimer(0.350f));
		
		while(!multiShootTimeDone && multiAmmoCountLeft > 0)
		{
			int tapCount = Input.touchCount;
			if (tapCount > 0)
			{
				for(int i = 0; i < tapCount; i++)
				{						
					//get proper touch no matter which finger touches, not finger[0] allways 
					switch (Input.touches[i].phase)
					{
					case TouchPhase.Began:
						// Every new tap extends the window by 0.25 s, even one that lands in the
						// other corner and does not fire.
						delayTimer += 0.25f;
						Vector3 tapPos = Input.touches[i].position;
						if (isTouchOffsetActive)
						{
							tapPos = new Vector3(tapPos.x, tapPos.y + 35, tapPos.z);
						}
						
						Vector2 toucPosCk = new Vector2 (tapPos.x, Screen.height-tapPos.y);
						
						// Taps in the other hand's corner are skipped so they are not spent as
						// extra shots.
						if (!otherTriggerButton.Contains (toucPosCk))
						{
							StartCoroutine(pistolController.ShootSingle(tapPos));
							multiAmmoCountLeft--;
						}
						break;
					}
				}
			}
			yield return null;
		}
		StartCoroutine(pistolController.ShootFinished());
		yield break;
	}
	
	/// <summary>
	/// Shares delayTimer with ListenMultiTaps, which lengthens it; the window closes only when the
	/// timer reaches zero.
	/// </summary>
	IEnumerator MultiTapListenTimer (float delay) 
	{
		delayTimer = delay;
		
		while (delayTimer > 0)
		{
			delayTimer -= Time.deltaTime;
			yield return null;
		}
		multiShootTimeDone = true;
	}
	
	bool ForceHolsterDelayTimer(float delaySecs)
	{
		while(delaySecs > 0.0f)
		{
			delaySecs -= Time.deltaTime;
		}

		// When the holster twirl is done nothing is stopped; otherwise the multi-tap listener is
		// ended and the shot is finished at once.
		if (pistolController.holsterTwirlDone)
			return true; 
		
		StopCoroutine( "ListenMultiTaps" );
		StartCoroutine(pistolController.ShootFinished()); 
		return false;
	}
	
	IEnumerator CheckMouseMovement()
	{
		yield break;
	}
} //END OF CLASS
