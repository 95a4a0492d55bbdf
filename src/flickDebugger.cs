/*
 * Visual debugging for the flickDataSS on the same object. In play mode it hides the MeshRenderer.
 * OnGUI draws the touch area as a translucent rectangle, Update draws the start-to-middle,
 * middle-to-end and curve-side rays, and drawPath places small cubes at each sample for five
 * seconds. It runs in edit mode too. DebugData is copied once in Start, so later changes to it on
 * flickDataSS are not seen here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[ExecuteInEditMode]
public class flickDebugger : MonoBehaviour {
	private flickDataSS flickDataReceive;
	private Transform detectionAreaObject;
	private Camera mainCam;
	bool DebugData;
	

	Ray pistolPoint;
	
	Texture2D rgb_texture;
	
	Color areaColor;
	Rect area;
	// Use this for initialization
	void Start () 
	{
		mainCam = Camera.main;
		flickDataReceive = GetComponent<flickDataSS>();
		DebugData = flickDataReceive.DebugData;
		if(flickDataReceive.detectionAreaObject != null)
		{
			detectionAreaObject = flickDataReceive.detectionAreaObject;
		}else{
			detectionAreaObject = transform;
		}
		rgb_texture = new Texture2D(1, 1);
		
		areaColor = new Color(0.5f,0.8f,0.9f,0.3f);
		
		rgb_texture.SetPixel(0, 0, areaColor);
		// Apply uploads the single pixel so the texture can be drawn.
		rgb_texture.Apply();


		if (Application.isPlaying)
			GetComponent<MeshRenderer>().enabled = false;
	}
	
	
	public IEnumerator drawPath(){
		if(DebugData && Application.isPlaying){
			for(int i=0;i<flickDataReceive.touchPos.Count;i++){
				GameObject cube = GameObject.CreatePrimitive(PrimitiveType.Cube);
				cube.transform.position = flickDataReceive.touchPos[i];
				cube.transform.localScale = new Vector3(0.005f,0.005f,0.005f);
				// Parenting to the area object makes the markers move with it.
				cube.transform.parent = detectionAreaObject;
				// The collider is switched off so the markers don't block the raycasts.
				cube.collider.enabled = false;
				cube.name = "point" + i.ToString();
				GameObject.Destroy(cube,5);
			}
		}
		yield break;
	}
	
	
	// Update is called once per frame
	void Update () {
		if(DebugData)
		{
		Debug.DrawRay(flickDataReceive.startPosition,flickDataReceive.spToMpDir,Color.green);
		Debug.DrawRay(flickDataReceive.middlePosition,flickDataReceive.mpToEpDir,Color.red);
		Debug.DrawRay(flickDataReceive.startPosition,flickDataReceive.curveSide,Color.yellow);
		}
	}
	
	void OnGUI(){		
		if(DebugData)
		{
		// The area is centred on the renderer's bounds, while flickDataSS centres it on the
		// transform position, so the two rectangles differ when the mesh is offset.
		area = new Rect(0f, 0f, Screen.width/flickDataReceive.firstTouchAreaSizeX, Screen.height/flickDataReceive.firstTouchAreaSizeY);
		Vector2 areaPosition = new Vector2(mainCam.WorldToScreenPoint(detectionAreaObject.gameObject.renderer.bounds.center).x, 
											mainCam.WorldToScreenPoint(detectionAreaObject.gameObject.renderer.bounds.center).y);
										  
		// GUI coordinates start at the top-left, so the screen-space y is flipped.
		areaPosition.y = Screen.height - areaPosition.y;

		area.center = areaPosition;
		GUI.DrawTexture(area,rgb_texture);
		}
	}
}
