using UnityEngine;

/// <summary>
/// Also runs in the editor, so the copy camera follows the main camera while editing.
/// </summary>
[ExecuteInEditMode]
public class copyCameraSettings : MonoBehaviour {
	Camera mainCam ;
	Camera copyCam;
	// Use this for initialization
	void Start () {
		mainCam = Camera.main;
		copyCam = GetComponent<Camera>();
		copyCam.fieldOfView = mainCam.fieldOfView;

	}
	
	// Update is called once per frame
	void Update () {
		// The field of view is copied every frame so zoom changes on the main camera show up here
		// too.
		copyCam.fieldOfView = mainCam.fieldOfView;
	}
}
