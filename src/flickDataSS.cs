/*
 * Records a screen-space drag and analyses its shape. A press counts only when it falls inside a
 * rectangle centred on detectionAreaObject's screen position (if area detection is on). While
 * held, a point just in front of the camera is stored every timeStep seconds. On release, a drag
 * with samples that lasted over 0.1 seconds runs mainCalculator, which derives positions,
 * distances, directions and curve in that order, then sends "ShootWeapon" to flickDataListener.
 * The detail flags in Start widen one another, so the curve step always has the values it reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

[RequireComponent (typeof (flickDebugger))]
public class flickDataSS : MonoBehaviour {
	private Transform _myTransform;
	public Camera mainCam;
	private flickDebugger debugger;

	//Check variables
	public bool calculateCurve;
	public bool calculateDetailedDistance;
	public bool calculateDetailedDirections;
	public bool calculateDetailedPositions;

	public float timeStep = 0.5f;
	public List<Vector3> touchPos = new  List<Vector3>();

	//touch detection area variables
	public bool firstTouchAreaDetection = true;
	public float firstTouchAreaSizeY = 3;
	public float firstTouchAreaSizeX = 3;

	//flickTime
	public float flickTime;
	
	//curveDirection
	public float curveAngle;
	public float curveIntensity;
    public Vector3 curveSide = Vector3.zero;
	
	//distances
	public float spToMpDistance;
	public float mpToEpDistance;
	public float spToEpDistance;
	
	//directions
	public Vector3 spToMpDir = Vector3.zero;
    public Vector3 mpToEpDir = Vector3.zero;
	public Vector3 spToEpDir = Vector3.zero;

	//touchPositions
	public Vector3 startPosition = Vector3.zero;
	public Vector3 middlePosition = Vector3.zero;
	public Vector3 endPosition = Vector3.zero;

	private Vector3 touchPositionSS = Vector3.zero;

	private Rect areaRectangle;
	public Transform detectionAreaObject;
	

	bool flickInProgress;
	
	public GameObject flickDataListener;

	public bool DebugData = false;

	// Use this for initialization
	void Start ()
	{
		mainCam = Camera.main;
		_myTransform = transform;
		
		if(detectionAreaObject == null)
		{
			detectionAreaObject = _myTransform;
		}

		debugger = GetComponent<flickDebugger>();
		if(DebugData)
			debugger.enabled = true;
		else
			debugger.enabled = false;

		
		if(calculateCurve)
		{
			// The flags are checked from curve down to distance, so each one turns on the flags it
			// depends on in a single pass.
			calculateDetailedPositions = true;
			calculateDetailedDistance = true;
			calculateDetailedDirections = true;
		}		
		
		if(calculateDetailedDirections)
		{		
			calculateDetailedPositions= true;
			calculateDetailedDistance= true;
		}
		
		if(calculateDetailedDistance)
		{
			calculateDetailedPositions= true;
		}
		
		if(firstTouchAreaDetection)
		{
			Vector3 areaPosition = mainCam.WorldToScreenPoint(detectionAreaObject.position);
		
			// The rectangle is computed once here. For example, a 1920x1080 screen with both sizes
			// at 3 gives 640x360. Both WorldToScreenPoint and mouse positions measure from the
			// bottom-left, so Contains compares like with like.
			areaRectangle = new Rect(0f, 0f, Screen.width/firstTouchAreaSizeX, Screen.height/firstTouchAreaSizeY);
			areaRectangle.center = areaPosition;
		}
		
		StartCoroutine("OnUpdate");
	}
	
	bool areaChecker(Vector3 inputPos)
	{
		if(firstTouchAreaDetection)
		{
			if(areaRectangle.Contains(inputPos))
			{
				return true;
			}
			return false;
		}
		return true;
	}
	IEnumerator OnUpdate()
	{		
		while(true)
		{			
			//if device is mobile // android or ios
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){

				if(Input.touchCount > 0)
				{
					if(Input.GetTouch(0).phase == TouchPhase.Began && areaChecker(Input.mousePosition)){	
						// The reset finishes before the timers start. flickTime is cleared here
						// because timeCounter only adds to it.
						yield return StartCoroutine("resetData");
						StartCoroutine("timeCounter");
						StartCoroutine("AddPoint");
						flickInProgress = true;
					}
				}
			
				if(Input.touchCount > 0)
				{
					// flickInProgress makes sure only a release that follows an accepted press is
					// processed.
					if(Input.GetTouch(0).phase == TouchPhase.Ended && flickInProgress)
					{
						StopCoroutine("timeCounter");
						StopCoroutine("AddPoint");
						if(touchPos.Count > 0 && flickTime > .1f)
						{
							yield return StartCoroutine(mainCalculator());
							// ShootWeapon is sent only after every calculation step has finished.
							flickDataListener.SendMessage("ShootWeapon");
						}
						flickInProgress = false;
					}
				}
			}
			else{
			//if device is Desktop
				if(Input.GetMouseButtonDown(0) && areaChecker(Input.mousePosition)){	
					yield return StartCoroutine("resetData");
					StartCoroutine("timeCounter");
					StartCoroutine("AddPoint");
					flickInProgress = true;
				}
			
				if(Input.GetMouseButtonUp(0) && flickInProgress){
				
					StopCoroutine("timeCounter");
					StopCoroutine("AddPoint");

					if(touchPos.Count > 0 && flickTime > .1f)
					{
						yield return StartCoroutine(mainCalculator());
						flickDataListener.SendMessage("ShootWeapon");
					}
					flickInProgress = false;
				}
			}
			yield return null;
		}
	}
	
	IEnumerator timeCounter()
	{
		while(true){
			flickTime += Time.deltaTime;
			yield return null;
		}
	

	}

	IEnumerator AddPoint(){
			while(true)
			{
				// The first sample arrives only after timeStep. With the default 0.5, a 0.3-second
				// drag has no samples and is ignored.
				yield return new WaitForSeconds(timeStep);

				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
				{
				// The 0.05 offset places points just beyond the near clip plane.
				touchPositionSS = mainCam.ScreenToWorldPoint(new Vector3(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y,mainCam.nearClipPlane+0.05f));
				}
				else
				{
				touchPositionSS =  mainCam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,Input.mousePosition.y,mainCam.nearClipPlane+0.05f));
				}
				touchPos.Add(touchPositionSS);
			
				yield return null;
				}
	}
	
	IEnumerator resetData(){
		flickTime = 0;
		touchPos.Clear();
		yield break;

	}
	
	IEnumerator mainCalculator(){


		// Later steps read earlier results: distances and directions use the positions, and the
		// curve uses both.
		yield return StartCoroutine(CalculatePosition(calculateDetailedPositions));
		yield return StartCoroutine(CalculateDistance(calculateDetailedDistance));
		yield return StartCoroutine(CalculateDirection(calculateDetailedDirections));
		yield return StartCoroutine(CalculateCurve(calculateCurve));
		
		if(DebugData)
			StartCoroutine(debugger.drawPath());
		yield break;
	}
	
	IEnumerator CalculatePosition(bool detailed){
		if(detailed)
		{
		// The middle index is Count/2. Both 4 and 5 samples use index 2.
		middlePosition = touchPos[touchPos.Count/2];
		}
		// With a single sample, the start, middle and end are the same point, so every distance is
		// zero.
		startPosition = touchPos[0];
		endPosition = touchPos[touchPos.Count-1];
		yield break;
	}
	
	IEnumerator CalculateDistance(bool detailed){
		if(detailed)
		{
		mpToEpDistance = Vector3.Distance(middlePosition,endPosition);
		spToMpDistance = Vector3.Distance(startPosition,middlePosition);
		}
		spToEpDistance = Vector3.Distance(startPosition,endPosition);
		yield break;
	}
	
	IEnumerator CalculateDirection(bool detailed){
		//determine direction
		if(detailed)
		{
		mpToEpDir = endPosition - middlePosition;
		spToMpDir = middlePosition - startPosition;
		}
		spToEpDir = endPosition - startPosition;
		yield break;
	}
	
	IEnumerator CalculateCurve(bool detailed){


		
		//Calculate angle between the 2 directions
		if(detailed)
		{
		// Vector3.Angle is unsigned, from 0 to 180. The raw intensity is positive when the second
		// half of the drag is longer than the first. curveSide is the end segment projected onto
		// the camera's right axis, so its sign relative to that axis tells left from right.
		curveAngle = Vector3.Angle(mpToEpDir,spToMpDir);

		//calculate intensity of the flick
		curveIntensity = mpToEpDistance - spToMpDistance;


		// The raw difference is remapped from -0.3..0.4 onto -1..1.
		curveIntensity = GeneralTools.Remap(curveIntensity,-0.3f,0.4f,-1,1);
		//calculate left or right direction
		curveSide = Vector3.Project(mpToEpDir,mainCam.transform.right);

		}
		// When detailed is false, the curve values keep whatever they held before.
		yield break;
	}
}
