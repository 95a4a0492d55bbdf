/*
 * Reads a drag that begins on the handle layer, by touch on Android and iOS or by mouse elsewhere.
 * While the drag is held, AddPoint records hit points on the target-sphere layer into touchPos and
 * moves targetPoint and aimingSight. On release, a drag that has samples and lasted over 0.1
 * seconds goes through CalculateDirection and CalculateSpeed, which set shootSpeed and write
 * flickTime to score.shootSpeed. touchPos is shared across drags and is only cleared by resetData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
public class flickData : MonoBehaviour {
	public Camera mainCam;

	List<Vector3> touchPos = new  List<Vector3>();
	public float timeStep = 0.5f;
	public LayerMask targetSphereLayer;
	public LayerMask handleTouchLayer;
	
	public Transform mainBallTrns;
	
	public GameObject mainPistolHandle;
	pistolHandler pistolHandler;
	
	public float destroyDelay = 3f;
	
	Ray pitchPlanePos;
	RaycastHit hit;
	
	
	Ray ballTouchPos;

	
	public Vector3 firstTouch;
	
	public float shootSpeed;
	public Transform targetPoint;
	
	public Vector3 shootDirection = Vector3.zero;
	public Vector3 shootAddonDirection = Vector3.zero;
	Vector3 screenTouchPoint;
	

	
	void Start () {
		mainCam = Camera.main;
		
		targetPoint = GameObject.FindWithTag("targetPointer").transform;
		

		mainPistolHandle = GameObject.FindWithTag("mainPistol");
		pistolHandler = mainPistolHandle.GetComponent<pistolHandler>();
 
		StartCoroutine("OnUpdate");
	}
	
	float flickTime;
	
	
	IEnumerator OnUpdate()
	{
		while(true)
		{
		
//if device is mobile // android or ios
if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
{
			// The start check and the end check both run in the same loop frame.
			if(Input.touchCount > 0){
				if(Input.GetTouch(0).phase == TouchPhase.Began){
					
					ballTouchPos = mainCam.ScreenPointToRay(Input.GetTouch(0).position); 
					// A flick, and its timer, only starts when the touch lands on the handle layer
					// within 500 units.
					if(Physics.Raycast(ballTouchPos, out hit,500, handleTouchLayer)){	
						StartCoroutine("timeCounter");
						firstTouch = hit.point;
						StartCoroutine("AddPoint");
					}
				}
			}
			
			if(Input.touchCount > 0){
				if(Input.GetTouch(0).phase == TouchPhase.Ended){
					
					StopCoroutine("timeCounter");
					
					StopCoroutine("AddPoint");
					// Releases with no samples, or of 0.1 seconds or less, are ignored.
					if(touchPos.Count > 0 && flickTime > .1f)
					{
						// Yielding here makes the loop wait for the calculation before it reads
						// input again.
						yield return StartCoroutine(CalculateDirection());
					}
				}
			}
			
			
			yield return null;
}else{
	

	//if device is Desktop

			ballTouchPos = mainCam.ScreenPointToRay(Input.mousePosition); 
			// The ray is cast every frame, but it is only used on the frame the button goes down.
			if(Input.GetMouseButtonDown(0) && Physics.Raycast(ballTouchPos, out hit,500, handleTouchLayer)){	
				StartCoroutine("timeCounter");
				firstTouch = hit.point;
				StartCoroutine("AddPoint");
			}
			
			if(Input.GetMouseButtonUp(0)){
				StopCoroutine("timeCounter");
				
				StopCoroutine("AddPoint");
				if(touchPos.Count > 0 && flickTime > .1f)
				{
					yield return StartCoroutine(CalculateDirection());
				}
			}
			
			
yield return null;
		}
}
	}
	
	IEnumerator timeCounter()
	{
		flickTime = 0;
		while(true)
		{
			flickTime += Time.deltaTime;
			yield return null;
		}
	}
	
	Vector3 touchScreenPos;
	
		public Transform aimingSight;
	
		IEnumerator AddPoint(){
			while(true){
				// This waits Time.deltaTime seconds and then yields once more at the end of the
				// loop, so a sample is taken roughly every other frame.
				yield return new WaitForSeconds(Time.deltaTime);

//if device is mobile // android or ios
if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			// This reads GetTouch(0), so it relies on the coroutine being stopped when the touch
			// ends.
			pitchPlanePos = mainCam.ScreenPointToRay(Input.GetTouch(0).position );
			
			touchScreenPos =  Input.GetTouch(0).position ;
}else{
		//if device is Desktop
			pitchPlanePos = mainCam.ScreenPointToRay(Input.mousePosition );
		touchScreenPos =  Input.mousePosition ;
}
				// Only samples that hit the target-sphere layer are recorded and move targetPoint.
				if(Physics.Raycast(pitchPlanePos, out hit,500, targetSphereLayer))
				{	
					touchPos.Add(hit.point);
					
					targetPoint.position = hit.point;
				}

				// The aiming sight follows the pointer at the near clip plane whether or not the
				// raycast hit.
				screenTouchPoint = mainCam.ScreenToWorldPoint(new Vector3(touchScreenPos.x,touchScreenPos.y,mainCam.nearClipPlane));
				
				aimingSight.position = screenTouchPoint;
				

			yield return null;
			}
		}
	

	
	/// <summary>
	/// flickTime is not cleared here; timeCounter starts it from zero at each touch on the handle layer.
	/// </summary>
	public bool resetData()
	{
		touchPos.Clear();
		
		shootDirection = Vector3.zero;
		shootAddonDirection = Vector3.zero;
		shootSpeed = 0;
	
		return true;
	}
	
	
	IEnumerator CalculateDirection()
	{
		// When the pistol handler is disabled, no speed is calculated and shootSpeed keeps its old
		// value.
		if(pistolHandler.enabled)
			yield return StartCoroutine(CalculateSpeed(touchPos[touchPos.Count-1]));
		yield break;
	}
	

	
	
	IEnumerator CalculateSpeed(Vector3 end){
		shootSpeed=0;		
		float flickDistance = Vector3.Distance(touchPos[0] , end ) ;
		
		// Speed is straight-line distance divided by sample count. For example, samples from
		// (0,0,0) to (0,0,2) across 10 points give 0.2.
		shootSpeed = flickDistance / touchPos.Count;
		// score receives the flick duration, not the distance-based shootSpeed.
		score.shootSpeed = flickTime;
		
		flickTime = 0;
		yield break;
	}
}
