/*
 * Runs a camera screen that captures a player portrait. Start sets the save path and the preview's
 * rotation, then opens the first front-facing camera, and a coroutine crops the preview once the
 * feed has real dimensions. Taking a photo copies the preview's screen area into a square texture,
 * saves it as a JPG and stops the camera. It then waits for RootGameDataSaveLoad to reload the
 * image before showing it and broadcasting ChangePlayerPortrait.
 */
using UnityEngine;
using System.Collections;
using I2.Loc;

public class PlayerCustomizationManager : MonoBehaviour {
	string deviceName;
	public UITexture cameraScreen;
	public UITexture grabbedPortraitScreen;
	public Transform cameraScreenTrns;
	public UIPlayTween _myTweener;
	Texture2D playerPortraitBig;
	WebCamTexture wct;
	int deviceIndex;
	bool front_facing;
	
	public UIButton TakePhotoButton;
	public UIButton ActivateCameraButton;
	public UIButton usePhotoButton;
	
	string PlayerPortraitImagePth;
	string PlayerPortraitImageThmbPth;
	string portraitPath;
	public Quaternion startRotation;
	Rect screenRect;

	int portraitImageWidth = 400; 
	int portraitImageHeight = 400;
	/// <summary>
	/// Start sets this and then calls RotateWebcamPortraitScreen, which advances it once. So iPhone
	/// begins at step 4 (-270 degrees) and other platforms at step 2 (-90 degrees).
	/// </summary>
	int rotMod = 1;

	void Start () {
		cameraScreenTrns = cameraScreen.transform;
		portraitPath = System.IO.Path.Combine (Application.persistentDataPath, "Portrait");
		PlayerPortraitImagePth = System.IO.Path.Combine (portraitPath, "playerPortrait.jpg");
		startRotation = cameraScreenTrns.rotation;
		
		usePhotoButton.isEnabled = false;

		if (Application.platform == RuntimePlatform.IPhonePlayer) {
			rotMod = 3;
		} else if(Application.platform == RuntimePlatform.Android) {
			rotMod = 1;
		}

		RotateWebcamPortraitScreen ();
		StartCamera ();
	}

	public void StartCamera(){

		grabbedPortraitScreen.alpha = 0;
		TakePhotoButton.isEnabled = true;
		ActivateCameraButton.isEnabled = false;
		usePhotoButton.isEnabled = false;

		WebCamDevice[] devices = WebCamTexture.devices;
		deviceName = devices [0].name;
		
		deviceIndex = 0;
		front_facing = false;
		// The loop stops at the first front-facing device. With devices [back, front] it picks
		// index 1 and leaves deviceIndex at 2. With no front camera it runs out and keeps the last
		// device's name.
		while (!front_facing && deviceIndex < devices.Length) {
			deviceName = devices [deviceIndex].name;
			front_facing = devices [deviceIndex].isFrontFacing;
			deviceIndex++;
		}
		Destroy (wct);
		wct = new WebCamTexture (deviceName, 640, 480, 12);
		
		wct.Play ();
		
		cameraScreen.mainTexture = wct;

		StartCoroutine (CorrectWebcamRatio ());
	}

	IEnumerator CorrectWebcamRatio(){
		if (wct == null)
			yield break;
		
		int width = 0;
		// The loop waits until the feed reports a width above 16, and quits if wct is destroyed in
		// the meantime.
		while (width <= 16) {
			yield return new WaitForEndOfFrame ();
			if (wct == null)
				yield break;
			
			width = wct.width;
			yield return null;
		}
		yield return new WaitForEndOfFrame ();
		
		int sideDifference = 0;
		float stretchRatio = 1f;
		
		if (wct.height < wct.width) {
			sideDifference = wct.width - wct.height;
		} else if (wct.width < wct.height) {
			sideDifference = wct.height - wct.width;
		}
		
		// For a 640x480 feed the difference is 160 and the ratio 0.25, so the preview shows 75
		// percent of the width from a 0.16 offset. A square feed gives ratio 0 and the full width.
		stretchRatio = (float)sideDifference / wct.width;
		
		Rect correctedUv = new Rect (0.16f, 0, 1f - stretchRatio, cameraScreen.uvRect.height);
		cameraScreen.uvRect = correctedUv;
	}

	public void TakePhotoFromCamera(){
		StartCoroutine (TakePhotoActual ());
	}

	Rect WidgetToRect(UIWidget widgetToConvert){
		float xHalfScreen = Screen.width / 2f;
		float yHalfScreen = Screen.height / 2f;

		Vector3[] widgetCorners = widgetToConvert.worldCorners;
		Vector3[] convertedCorners = new Vector3[widgetCorners.Length];

		for (int i = 0; i < widgetCorners.Length;i ++) {
			convertedCorners[i] = UICamera.mainCamera.WorldToScreenPoint(widgetCorners[i]);
		}

		// NGUI orders the corners bottom-left, top-left, top-right, bottom-right, so corners 1 to
		// 2 give the width and 0 to 1 the height. The rect grows by 10 percent and is centered on
		// the screen, not on the widget: a 300x300 widget gives 330x330.
		float width = Vector3.Distance(convertedCorners[1], convertedCorners[2]);
		float height = Vector3.Distance(convertedCorners[0], convertedCorners[1]);
		width *= 1.1f;
		height *= 1.1f;

		return new Rect(xHalfScreen - width/2, yHalfScreen - height/2,width,height);



	}

	IEnumerator TakePhotoActual(){
		if (!System.IO.Directory.Exists (portraitPath)) {
			System.IO.Directory.CreateDirectory (portraitPath); 
		}
		
		screenRect = WidgetToRect(cameraScreen);
		int texWidth = Mathf.FloorToInt( screenRect.width);
		
		Destroy (playerPortraitBig);
		
		// The texture is square and sized from the rect's width alone.
		playerPortraitBig = new Texture2D (texWidth, texWidth);

		// ReadPixels copies from the screen, so this waits for the frame to finish rendering
		// first.
		yield return new WaitForEndOfFrame ();
		playerPortraitBig.ReadPixels (screenRect, 0, 0, false);
		
		playerPortraitBig.Apply ();
		// The JPG is saved at full captured size before the in-memory texture is resized to
		// 400x400.
		System.IO.File.WriteAllBytes (PlayerPortraitImagePth, playerPortraitBig.EncodeToJPG ());
		
		playerPortraitBig.Resize (portraitImageWidth, portraitImageHeight);
		playerPortraitBig.wrapMode = TextureWrapMode.Clamp;
		
		wct.Stop ();
		
		usePhotoButton.isEnabled = true;
		TakePhotoButton.isEnabled = false;
		ActivateCameraButton.isEnabled = true;
		
		yield return new WaitForEndOfFrame ();
		// Waits for the root's reload of the saved image, which may take several frames, before
		// GeneralTools.playerPortraitBig is read.
		yield return ((RootGameDataSaveLoad)FindObjectOfType (typeof(RootGameDataSaveLoad))).LoadImage ();
		yield return new WaitForEndOfFrame ();
		
		if (GeneralTools.playerPortraitBig != null) {
			grabbedPortraitScreen.alpha = 1;
			grabbedPortraitScreen.mainTexture = GeneralTools.playerPortraitBig;
		}
		
		
		GeneralTools.sendBroadcastAll ("ChangePlayerPortrait");

		yield break;
	}

	public void RotateWebcamPortraitScreen(){
		// Each call advances one 90-degree step, wrapping from 4 back to 1.
		rotMod++;
		
		if (rotMod > 4) {
			rotMod = 1;
		}
		
		switch (rotMod) {
		case 1:
			cameraScreenTrns.rotation = Quaternion.Euler (new Vector3 (0, 0, 0));
			break;
		case 2:
			cameraScreenTrns.rotation = Quaternion.Euler (new Vector3 (0, 0, -90));
			break;
		case 3:
			cameraScreenTrns.rotation = Quaternion.Euler (new Vector3 (0, 0, -180));
			break;
		case 4:
			cameraScreenTrns.rotation = Quaternion.Euler (new Vector3 (0, 0, -270));
			break;
		default:
			break;
		}
	}

	public void UsePhotoAsPortrait(){
		System.GC.Collect ();
		DestroyCustomizationInstance ();
	}

	public void DestroyCustomizationInstance(){
		Destroy (playerPortraitBig);
		wct.Stop ();
		Destroy (wct);
		_myTweener.Play (false);
		// The delay keeps the object alive for 0.2 seconds while the reversed tween plays.
		Destroy (gameObject, .2f);
	}

}
