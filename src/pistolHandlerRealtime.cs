/*
 * Drives one hand-held weapon through a draw, aim, shoot and holster cycle on touch input, with
 * optional reticle and camera-zoom feedback. pistolLoaded must run first: it caches the camera,
 * materials, level controllers and sound names, configures the pistolTrigger and starts a holster.
 * A touch then calls OnUpdateTouch, whose DrawPistolActual resets timing, starts the flick timer
 * and swings the model to pistolUp. ShootSignalReceiver waits until the draw is done and the
 * trigger is pulled, fires each queued tap through ShootMultiple and then holsters. Bullets come
 * from the "screenDrops" pool and carry the static flickTime measured from draw start to shot.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections;
using System.Collections.Generic;

public class pistolHandlerRealtime : MonoBehaviour {

	//weapon GameObjects
	public GameObject pistolModel;

	//pistol main transforms
	public GameObject pistolUp;
	/// <summary>
	/// HolsterWeapon moves the model to rifleHolstered when isRifle is set, otherwise to
	/// pistolHolstered.
	/// </summary>
	public GameObject pistolHolstered;
	public GameObject rifleHolstered;

	private Transform WeaponHolsterTrns;

	private Camera mainCam;

	//shoot dir assets
	public Transform bulletOrigin;
	public GameObject bullet;
	public GameObject muzzleFlash;
	/// <summary>
	/// Filled in pistolLoaded from muzzleFlash's renderers and switched on for about 1.5 frames per
	/// shot.
	/// </summary>
	public Renderer[] muzzleFlashChildren;
	[HideInInspector]
	public AudioClip pistolShootSound;
	[HideInInspector]
	public AudioClip pistolHolsterSound;
	[HideInInspector]
	public AudioClip pistolTriggerSound;
	
	//pistols shoot params
	[HideInInspector]
	public float pistolSpeed=1200;
	/// <summary>
	/// Copied into the pistolTrigger by pistolLoaded before the trigger's StartActual runs.
	/// </summary>
	[HideInInspector]
	public int pistolAmmoCount=2;

	//masterAudio names
	private string pistolHolsterSoundName;
	/// <summary>
	/// Filled from the clip names at the end of pistolLoaded and passed to MasterAudio by name.
	/// </summary>
	private string pistolTriggerSoundName;
	private string pistolShootSoundName;

	public bool isPunchPistol;
	public bool isMultiShootPistol;
	public bool isKnife;
	[HideInInspector]
	public bool isRifle;

	//player pistol data
	public pistolSpecialData pistolsData;
	
	//animations 
	public Animation animateController;
	
	//shoot dir params
	public LayerMask shootTargetPlane;
	private Ray shootDirRay;
	private RaycastHit hit;
	/// <summary>
	/// Point 25 units along the latest touch ray; CamTarget, FocusShootCirclet and the debugger all
	/// read it.
	/// </summary>
	private Vector3 shootTargetPointActual=Vector3.zero;
	/// <summary>
	/// Static flag read by resetData when it records a practice best, then cleared for the next
	/// draw.
	/// </summary>
	public static bool shotSuccesfull;
	
	//shoot dir control
	private float anglesTurned;
	/// <summary>
	/// Twirl axis for HolsterWeapon: rotation runs around negative X.
	/// </summary>
	private Vector3 holsterAngles = new Vector3(-1, 0, 0);
	private Vector3 lastToucPos = Vector3.zero;
	
	//spin control
	public bool holsterTwirlDone;
	
	//vars for level manager control and level stats recording
	private levelManagerPractice practiceLevelController; 
	private levelManager gameLevelController;
	private bool isPracticeLevel;
	private pistolTrigger triggerController;
	private Material pistolMainMaterial;
	public Material transparentMaterial;
	private SkinnedMeshRenderer rendererMain;
	public Light shootLight;
	
	//timer control
	public static float flickTime=0;

	//multiShoot control
	public List<Vector3> tapPosList=new List<Vector3>();

	//ocular control
	private Transform instancedReticle;
	private Transform instancedShootCirclet;
	private Transform instancedFlickTrail;
	private Vector3 touchPositionSS=Vector3.zero;
	public bool isDrawFinished;
	/// <summary>
	/// Overwritten in pistolLoaded from the pistolHideOnDraw preference.
	/// </summary>
	private bool hiddenPistolDrawing=true;
	/// <summary>
	/// Current zoom shared by ZoomInToTouch and ZoomOutReset; starts at the same 42.7 that
	/// pistolLoaded gives the camera.
	/// </summary>
	private float genFov=42.7f;
	/// <summary>
	/// Overwritten by resetData whenever a new practice best is stored.
	/// </summary>
	private float fastestFlick=5;
	public bool debugActive;

	//two pistols control
	private bool offsetTouch;
	private Touch thisTouch;
	public bool isOffhandPistol;
	private LevelScoreManager levelScoreController;

	//ocular control from uiController
	private bool reticleActive=false;
	private bool ocularActive=false;

	//cam controll for reset at the end
	private Quaternion mainCamStartRot;
	
	//player cam controller
	private playerCameraController mainCamController;
	
	//cirlet animation controller
	private circletAnimation circletAnimController;
	
	//various control vars
	public bool isDrawStarted;
	/// <summary>
	/// Read by ShootSignalReceiver; HolsterPistolActual clears both at the end of each cycle.
	/// </summary>
	public bool triggerPulled;
	public bool triggerCocked;
	/// <summary>
	/// Cleared by DrawPistolActual before DrawWeapon, whose loop sets it once the model reaches
	/// pistolUp.
	/// </summary>
	private bool drawDone;
	private bool isShootFinished;
	public bool isMultiShootFinished;

	//instancing object pointers
	private Transform bulletInst;
	private Transform instancedOcular;

	//init only at start
	private void Start () {
		
	}
	
	//load all resources needed
	public bool pistolLoaded () {
		// Activation comes first because coroutines cannot be started on an inactive GameObject.
		gameObject.SetActive(true);
		mainCamController=Camera.main.GetComponent<playerCameraController>();
		
		//make sure flickTime
		flickTime=0;
		mainCam=Camera.main;
		mainCam.fieldOfView=42.7f;
		// Rotation that ZoomOutReset eases the camera back to.
		mainCamStartRot=mainCam.transform.rotation;

		// The head or eyes preference equal to 3002 turns on the reticle, 3003 the ocular zoom.
		if (PlayerPrefs.GetInt("Acc_head")==3002 || PlayerPrefs.GetInt("Acc_Eyes")==3002){
			reticleActive=true;
		}else{
			reticleActive=false;
		}
		if (PlayerPrefs.GetInt("Acc_head")==3003 || PlayerPrefs.GetInt("Acc_Eyes")==3003){
			ocularActive=true;
		}else{
			ocularActive=false;
		}

		// Any positive value hides the pistol while it is drawn; a missing key reads 0, so the
		// draw stays visible.
		hiddenPistolDrawing=(PlayerPrefs.GetInt("pistolHideOnDraw")>0);

		rendererMain=pistolModel.GetComponentInChildren<SkinnedMeshRenderer>();
		if (rendererMain!=null){
			// Cached so JamPistol, RepairPistol and ShootPlayerPistol can return from the
			// transparent material.
			pistolMainMaterial=rendererMain.material;
		}
		
		//find the normal or pratice controllers
		GameObject mainController = GameObject.FindGameObjectWithTag("mainController");
		if (mainController!=null){
			levelScoreController=mainController.GetComponent<LevelScoreManager>();
			practiceLevelController=mainController.GetComponent<levelManagerPractice>();
			// A practice controller takes precedence; the regular levelManager is looked up only
			// when none is found.
			if (practiceLevelController==null){
				gameLevelController=mainController.GetComponent<levelManager>();
			}else{
				isPracticeLevel=true;
			}
		}

		animateController=GetComponentInChildren<Animation>();
		pistolsData=GetComponentInChildren<pistolSpecialData>();

		if (muzzleFlash!=null){
			muzzleFlashChildren=muzzleFlash.GetComponentsInChildren<Renderer>();
			for (int i=0;i<muzzleFlashChildren.Length;i++){
				// Flash stays hidden until ShootPlayerPistol shows it.
				muzzleFlashChildren[i].renderer.enabled=false;
			}
		}

		// Started before triggerController and the sound names are assigned below; this works
		// because HolsterPistolActual waits 0.3 s before it uses either.
		StartCoroutine(HolsterPistolActual());
		if(debugActive){
			StartCoroutine(debugger());
		}
		
		triggerController=GetComponent<pistolTrigger>();
		triggerController.isMultiShootPistol=isMultiShootPistol;
		triggerController.pistolAmmoCount=pistolAmmoCount;
		triggerController.StartActual();
		
		pistolHolsterSoundName=pistolHolsterSound.name;
		pistolTriggerSoundName=pistolTriggerSound.name;
		pistolShootSoundName=pistolShootSound.name;
		
		// Always returns true once every step above has run.
		return true;
	}
	
	//play a passed animation only if its playable
	private IEnumerator playAnimation (string animation,float speed) {
		// With no Animation found, the coroutine ends at once without playing anything.
		if (animateController!=null){
			animateController[animation].speed=speed;
			animateController.Play(animation);
			while(true){
			if (animateController!=null){
				if (animateController.isPlaying){
					yield return new WaitForEndOfFrame();
				}else{
					// Rewinding after the clip ends makes the next Play start from the beginning.
					animateController.Rewind();
					yield break;
				}
				}else{
				// The controller is gone, so there is no clip left to wait for.
				yield break;
				}
				
			}
		}
	}

	//debugger
	private IEnumerator debugger () {
		// Creates one new cube per frame while debugActive holds; nothing here destroys them.
		while (debugActive){
			//show point of shoot in the scene
			GameObject cube=GameObject.CreatePrimitive(PrimitiveType.Cube);
			cube.transform.position=shootTargetPointActual;
			cube.transform.localScale=new Vector3(0.1f,0.1f,0.1f);
			//kill overhead of collider
			cube.collider.enabled=false;
			
			yield return null;
		}
		yield break;
	}

	//jam pistol actual
	public void JamPistol () {
		if (pistolModel!=null){
			if (!isKnife){
				StartCoroutine(playAnimation("Cock",0.5f));
			}
			MasterAudio.PlaySoundAndForget(pistolTriggerSoundName);
			//do prep materials for transparent fail
			rendererMain.material=transparentMaterial;
			rendererMain.material.color=Color.red;
		}
	}

	//repair pistol actual
	public void RepairPistol () {
		if (pistolModel!=null){
			if (!isKnife){
				// Same clip as JamPistol, but at speed -1 instead of 0.5.
				StartCoroutine(playAnimation("Cock",-1f));
			}
			rendererMain.material=pistolMainMaterial;
			MasterAudio.PlaySoundAndForget(pistolTriggerSoundName);
		}
	}
	
	public bool OnUpdateTouch (Vector3 touchPosition,int fID) {

		// One draw per cycle: further touches are ignored until HolsterPistolActual clears
		// isDrawStarted.
		if (!isDrawStarted){
			StartCoroutine(DrawPistolActual());
			isDrawStarted=true;
		}
		
		return true;
	}

	public void LookAtTargetContinousTouch (Vector3 touchPosReceived) {
		//press to point at target
		shootDirRay=mainCam.ScreenPointToRay(touchPosReceived);
		// Same 25-unit distance as ShootSingle and ShootMultiple, so the previewed aim matches the
		// firing point.
		shootTargetPointActual=shootDirRay.GetPoint(25);
		
		// Aiming waits for the draw to finish so LookAt does not fight DrawWeapon's rotation.
		if (isDrawFinished){
			//preview the shoot moment
			pistolModel.transform.LookAt(shootTargetPointActual);
		}
		
		//ocular&Reticle feedback element follow
		Vector3 lastTouch=mainCam.WorldToScreenPoint(shootTargetPointActual);

		//for debug purposes
		Debug.Log("pdb- "+name+"  LookAtTargetContinousTouch "+touchPosReceived+" isDrawFinished "+isDrawFinished);
		
		// The reticle is placed at the screen projection of the 25-unit point, not at the raw
		// touch.
		if (reticleActive){
			ReticleFollowTouch(lastTouch);			
		}
		
	}

	//draw gun sequence
	private IEnumerator DrawPistolActual () {
		
		//instance main ui elements here
		if (reticleActive){
			CreateReticle();
		}

		if (hiddenPistolDrawing){
			rendererMain.material=transparentMaterial;
		}

		if (ocularActive){
			// Started by name so ShootSignalReceiver and ShootFinished can stop it with
			// StopCoroutine("ZoomInToTouch").
			StartCoroutine("ZoomInToTouch");
		}

		//reset control vars
		yield return StartCoroutine(resetData());
		
		// resetData has already recorded and cleared the previous flickTime; the timer is started
		// by name so ShootPlayerPistol and MissShootPistolActual can stop it.
		StartCoroutine("timeCounter");
		drawDone=false;
		
		yield return StartCoroutine(DrawWeapon());
		// The cock animation runs after the pistol reaches pistolUp and is not awaited.
		StartCoroutine(playAnimation("Cock",0.5f));
		yield break;
	}
	
	public IEnumerator DrawWeapon () {
		isDrawFinished=false;
		MasterAudio.PlaySoundAndForget(pistolHolsterSoundName);
		
		while (!drawDone){
			// Turns at most pistolSpeed × deltaTime degrees per frame: at 1200 and 60 fps that is
			// 20° a frame, so a 180° swing takes 9 frames.
			pistolModel.transform.rotation=Quaternion.RotateTowards(pistolModel.transform.rotation, pistolUp.transform.rotation, pistolSpeed * Time.deltaTime);
			// Lerp clamps its factor to 1, so with 100 × deltaTime any frame longer than 0.01 s
			// snaps the position in one step.
			pistolModel.transform.position =Vector3.Lerp(pistolModel.transform.position,pistolUp.transform.position,100*Time.deltaTime);
			
			// Ends once rotation and position both match pistolUp under Unity's approximate
			// equality operators.
			if (pistolModel.transform.rotation!=pistolUp.transform.rotation || pistolModel.transform.position!=pistolUp.transform.position){
				isDrawFinished=false;
				yield return null;
			}else{
				isDrawFinished=true;
				drawDone=true;
				yield break;
			}
		}
	}
	
	//receives the commands to shoot
	public IEnumerator ShootSignalReceiver (Vector3 touchPos) {

		isShootFinished=false;

		while(true){
			// Polled once per frame until the draw is finished and the trigger is pulled.
			if (isDrawFinished && triggerPulled){
				//special extra: wait for the last multishot recordTimer to finish.
				while(!isMultiShootFinished){
					if (Debug.isDebugBuild){
						Debug.Log ("**waiting for multishoot record to finish");
					}
					yield return null;
				}

				if (tapPosList.Count>0){
					if (Debug.isDebugBuild){
						Debug.Log ("!!!!!!!shoooting  ");
					}
					yield return StartCoroutine(ShootMultiple());
				}

				//return trigger to ready, all the others are reseted in the loop receiver
				triggerCocked=false;

				//punch camera
				if (isPunchPistol && !isKnife){
					// Pauses for three frames' worth of time before the camera punch.
					yield return new WaitForSeconds(Time.deltaTime*3f);
					yield return StartCoroutine(mainCamController.PunchCamera(true));
				}
			}

			//finish up the shoot job
			if (isShootFinished){
				//reset ocular.
				if (ocularActive){
					// These stops work only because both coroutines were started by name.
					StopCoroutine("CamTarget");
					StopCoroutine("ZoomInToTouch");
					StartCoroutine("ZoomOutReset");
				}
				// ZoomOutReset runs alongside the holster and is not awaited.
				yield return StartCoroutine(HolsterPistolActual());
				yield break;
			}
			yield return null;
		}
	}
	
	public IEnumerator ShootFinished () {
		//reset ocular.
		if (ocularActive){
			// Same cleanup as the end of ShootSignalReceiver, callable without a shot.
			StopCoroutine("CamTarget");
			StopCoroutine("ZoomInToTouch");
			StartCoroutine("ZoomOutReset");
		}
		yield return StartCoroutine(HolsterPistolActual());
		yield break;
	}

	//shoot single projectile by taptouch
	public IEnumerator ShootSingle (Vector3 touchPos) {
		//calculate shootDir
		Ray sShootRay=mainCam.ScreenPointToRay(touchPos);
		Vector3 sShootPoint=sShootRay.GetPoint(25);

		//fire!
		yield return(StartCoroutine(ShootPlayerPistol(sShootPoint,isPunchPistol)));
		
		//shoot animation
		if (isKnife){
			//hide the knife
			rendererMain.enabled=false;
			//wait, then show again
			yield return new WaitForSeconds(0.7f);
			// A knife is hidden for 0.7 s in place of the shoot animation.
			rendererMain.enabled=true;
		}else{
			// Shoot clip played at double speed and awaited before any punch.
			yield return StartCoroutine(playAnimation ("Shoot",2));
		}
		
		//punch camera
		if (isPunchPistol && !isMultiShootPistol && !isKnife){
			// Multi-shot pistols skip the punch here.
			yield return new WaitForSeconds(Time.deltaTime*3f);
			yield return StartCoroutine(mainCamController.PunchCamera(true));
		}
		
	}
	
	private IEnumerator ShootMultiple () {
		// Taps fire in order, 0.3 s apart after each shot, so three taps take at least 0.9 s plus
		// the shot time.
		for (int i=0;i<tapPosList.Count;i++){
			CreateShootCirclet(tapPosList[i]);
			Ray multishootDirRay=mainCam.ScreenPointToRay(tapPosList[i]);
			Vector3 multiShootPoint=multishootDirRay.GetPoint(25);
			
			//play it
			yield return(StartCoroutine(ShootPlayerPistol(multiShootPoint,isPunchPistol)));
			yield return new WaitForSeconds(0.3f);
		}
		// Tells ShootSignalReceiver to reset the ocular and holster.
		isShootFinished=true;
		yield break;
	}

	//main shoot portion
	private IEnumerator ShootPlayerPistol(Vector3 shootDirection,bool isPunchingPistol){
		
		// Freezes flickTime at the moment of the shot so the bullet carries it.
		StopCoroutine("timeCounter");
		pistolModel.transform.LookAt(shootDirection);
		
		//reset material
		if (hiddenPistolDrawing){
			// Brings back the cached material hidden during the draw.
			rendererMain.material=pistolMainMaterial;
		}
		
		// One frame passes between aiming and the flash.
		yield return new WaitForSeconds(Time.deltaTime);		
		
		//shoot, after hit animation
		if(muzzleFlash!=null){
			for (int i=0;i<muzzleFlashChildren.Length;i++){
				//enable the mesh for flash
				muzzleFlashChildren[i].renderer.enabled=true;
			}
		}
		
		MasterAudio.PlaySoundAndForget(pistolTriggerSoundName);
		MasterAudio.PlaySoundAndForget(pistolShootSoundName);
		
		if (!isKnife){
			shootLight.enabled=true;
			shootLight.intensity=8;
		}
		
		if (isKnife){
			// A knife spawns its own prefab by name; every other weapon spawns the pooled
			// "bullet".
			bulletInst=PoolManager.Pools["screenDrops"].Spawn(bullet.name,bulletOrigin.position,bulletOrigin.rotation);
		}else{
			bulletInst=PoolManager.Pools["screenDrops"].Spawn("bullet",bulletOrigin.position,bulletOrigin.rotation);
		}
		// Returned to the pool after 4 s.
		PoolManager.Pools["screenDrops"].Despawn(bulletInst,4);

		MoverBullet bulletMover=bulletInst.GetComponent<MoverBullet>();
		
		//shoot with linked data, for bullet
		bulletShotData newBullet=new bulletShotData();
		newBullet.flickTimeOfBullet=flickTime;
		// The punch flag comes from pistolsData, not from this class's isPunchPistol.
		newBullet.isPunchingPistol=pistolsData.isPunchingPistol;
		bulletMover.isNullBullet=false;
		bulletMover.BulletSpawned(newBullet,levelScoreController);
		
		// Flash and light stay on for about 1.5 frames.
		yield return new WaitForSeconds(Time.deltaTime*1.5f);

		if(muzzleFlash!=null){
			for (int i=0;i<muzzleFlashChildren.Length;i++){
				muzzleFlashChildren[i].renderer.enabled=false;
			}
		}
		
		if (!isKnife){
			shootLight.intensity=0.001f;
			shootLight.enabled=false;
		}

		yield break;
	}

	//called by the pistolTrigger when the shoot signal is not sucessfull
	public void MissShootPistolActual () {
		// Stops the timer without clearing flickTime; resetData clears it at the next draw.
		StopCoroutine("timeCounter");
	}
	
	//holster gun sequence
	public IEnumerator HolsterPistolActual () {

		// Delay before the trigger flags reset and the holster starts.
		yield return new WaitForSeconds(0.3f);

		//reset pistol trigger values
		triggerPulled=false;
		// Clearing this lets the next OnUpdateTouch start a new draw.
		isDrawStarted=false;
		triggerCocked=false;
		
		//ocular&Reticle disable
		if (reticleActive){
			//send msg to destroy reticle
			if (instancedReticle!=null){
				// DontRequireReceiver keeps this from logging an error when the reticle has no
				// handler.
				instancedReticle.SendMessage("ReticleDeactivate",SendMessageOptions.DontRequireReceiver);
			}
		}

		//then holster weapon
		yield return StartCoroutine(HolsterWeapon(false));
		
		yield break;
	}
	
	public IEnumerator HolsterWeapon (bool holsterDone) {
		
		// Each twirl starts from the identity rotation.
		pistolModel.transform.rotation=Quaternion.identity;
		// Passing true skips both the twirl and the move, leaving only the sound and trigger
		// reactivation.
		holsterTwirlDone=holsterDone;
		//keep twirling gun until the toursTurned condition is done
		while(!holsterTwirlDone){
			// Spins at 1600°/s: at 60 fps that is about 26.7° per frame, so passing 550 takes
			// about 21 frames.
			pistolModel.transform.Rotate(holsterAngles*Time.deltaTime*1600);
			anglesTurned+=1*Time.deltaTime*1600;
			if(anglesTurned<=550){
				yield return null;
			}else{
				// Counter reset so the next holster twirls the full amount again.
				anglesTurned=0;
				holsterTwirlDone=true;
			}
		}
		
		if (isRifle){
			WeaponHolsterTrns=rifleHolstered.transform;
		}else{
			WeaponHolsterTrns=pistolHolstered.transform;
		}
		// After this loop the holster sound plays and the trigger's triggerActive flag is set
		// again.
		while (!holsterDone){
			// 200°/s turn; the Lerp factor 200 × deltaTime reaches 1 for frames longer than 0.005
			// s, so the position snaps.
			pistolModel.transform.rotation=Quaternion.RotateTowards(pistolModel.transform.rotation, WeaponHolsterTrns.rotation, 200 * Time.deltaTime);
			pistolModel.transform.position =Vector3.Lerp(pistolModel.transform.position,WeaponHolsterTrns.position,200*Time.deltaTime);
			
			if (pistolModel.transform.rotation!=WeaponHolsterTrns.rotation || pistolModel.transform.position!=WeaponHolsterTrns.position){
				yield return null;
			}else{
				holsterDone=true;
			}
		}
		
		//sound as finish
		MasterAudio.PlaySoundAndForget(pistolHolsterSoundName);
		
		//reenable the trigger. Finish of gesture
		triggerController.triggerActive=true;
		
		yield break;
	}

	//utility methods to make ui elements follow the touch
	private Vector3 TouchPointPositionGUI(Vector3 touchPos){
		
		// Screen origin is bottom-left; depth nearClipPlane + 0.3 places the element just beyond
		// the near plane.
		touchPositionSS=mainCam.ScreenToWorldPoint(new Vector3(touchPos.x,touchPos.y,mainCam.nearClipPlane+0.3f));
		return touchPositionSS;
	}

	//all the boilerplate to instantiate and setup the xtraFeedback elements
	private void CreateReticle () {
		// Spawned hidden at the screen's bottom-left and parented to this object;
		// ReticleFollowTouch shows and moves it.
		instancedReticle=PoolManager.Pools["screenDrops"].Spawn("TargetReticle",TouchPointPositionGUI(Vector3.zero),Quaternion.LookRotation(mainCam.transform.forward),transform);
		instancedReticle.renderer.enabled=false;
		
	}

	private void CreateReticleTap (Vector3 tapPos) {
		// Keeps no reference, unlike CreateReticle.
		PoolManager.Pools["screenDrops"].Spawn("TargetReticle",TouchPointPositionGUI(tapPos),Quaternion.LookRotation(mainCam.transform.forward),transform);
	}

	private void CreateShootCirclet () {
		// Keeps the instance and its circletAnimation for FocusShootCirclet.
		instancedShootCirclet=PoolManager.Pools["screenDrops"].Spawn("TargetShootCirclet",TouchPointPositionGUI(Vector3.zero),Quaternion.LookRotation(mainCam.transform.forward),transform);
		circletAnimController=instancedShootCirclet.GetComponent<circletAnimation>();
	}

	private void CreateShootCirclet (Vector3 tapPos) {
		// No reference kept; ShootMultiple uses this to mark each tap.
		PoolManager.Pools["screenDrops"].Spawn("TargetShootCirclet",TouchPointPositionGUI(tapPos),Quaternion.LookRotation(mainCam.transform.forward),transform);
	}

	private void CreateOcular () {
		// Spawned with no parent, unlike the reticle and circlets.
		instancedOcular=PoolManager.Pools["screenDrops"].Spawn("TargetOcular",TouchPointPositionGUI(Vector3.zero),Quaternion.LookRotation(mainCam.transform.forward));
	}

	private void CreateFlickTrail () {
		// Parented to the camera and returned to the pool after 2 s.
		instancedFlickTrail=PoolManager.Pools["screenDrops"].Spawn("FlickTrail",TouchPointPositionGUI(Vector3.zero),Quaternion.LookRotation(mainCam.transform.forward),mainCam.transform);
		PoolManager.Pools["screenDrops"].Despawn(instancedFlickTrail,2);
	}

	//reticle
	private void ReticleFollowTouch(Vector3 touchPos){
		// Shown the first time it is positioned.
		instancedReticle.renderer.enabled=true;
		instancedReticle.position=TouchPointPositionGUI(touchPos);
	}

	//reticle
	private void ShootCircletFollowTouch(Vector3 touchPos){
		Vector3 pistolTouchPoint=mainCam.WorldToScreenPoint(pistolModel.transform.position);
		// Places the circlet at the screen projection of the pistol model.
		instancedShootCirclet.position=TouchPointPositionGUI(pistolTouchPoint);
	}

	private IEnumerator FocusShootCirclet(){		
		while (true){

			//track the distance to the touchShoot
			Ray pistolLookRay=new Ray(bulletOrigin.position,bulletOrigin.forward);
			// Point 50 units along the barrel, compared against the touch target point.
			Vector3 pistolLookDir=pistolLookRay.GetPoint(50);
			float distance=Vector3.Distance(shootTargetPointActual,pistolLookDir);
			float distanceRm=GeneralTools.Remap(distance,110,20,0.2f,0.005f);
			instancedShootCirclet.localScale=new Vector3(distanceRm,distanceRm,distanceRm);
			// Once the remapped scale drops to 0.04, the circlet changes colour, despawns after
			// 0.1 s and tracking stops.
			if (distanceRm<=0.04f){
				circletAnimController.ChangeColor();
				PoolManager.Pools["screenDrops"].Despawn(instancedShootCirclet,0.1f);
				yield break;
			}

			yield return null;
		}
	}

	//ocular
	private void OcularFollowTouch(Vector3 touchPos){
		touchPos=mainCam.WorldToScreenPoint(touchPos);
		//push along the camera forward by 10
		touchPos+=mainCam.transform.forward*10;
		instancedOcular.position=TouchPointPositionGUI(touchPos);
	}

	private void FlickTrailFollowTouch(Vector3 touchPos){
		instancedFlickTrail.position=TouchPointPositionGUI(touchPos);
	}

	//reset control vars
	private IEnumerator resetData () {
		
		// Best times are recorded only in practice levels.
		if (isPracticeLevel){
			// Example: flickTime 0.4 against a stored 0.6 after a successful shot becomes the new
			// best; 0.03 is rejected for being under 0.05.
			if (flickTime<practiceLevelController.fastestFlickTime && flickTime>0.05f && shotSuccesfull){
				fastestFlick=flickTime;
				practiceLevelController.fastestFlickTime=fastestFlick;
			}
		}

		flickTime=0;
		shotSuccesfull=false;
		yield break;
	}
	
	//shooting timer detector control 
	private IEnumerator timeCounter () {
		while (true){
			// Runs until stopped by name; adds one frame's deltaTime per frame.
			flickTime+=Time.deltaTime;
			yield return null;
		}
	}
	
	//camera target rotating
	private IEnumerator CamTarget () {
		while (true){
			Vector3 dir=shootTargetPointActual-mainCam.transform.position;
			Quaternion rot=Quaternion.LookRotation(dir);
			// Slerp with factor 3 × deltaTime eases the camera toward the target point each frame.
			mainCam.transform.rotation=Quaternion.Slerp(mainCam.transform.rotation,rot,3*Time.deltaTime);
			yield return null;
		}
	}

	//ocular control
	private IEnumerator ZoomOutReset () {

		// Half-second pause before zooming out.
		yield return new WaitForSeconds(0.5f);
		while (true){
			if (genFov<42.7f){
				mainCam.fieldOfView=genFov;
				// Widens at 70°/s: from 18 back to 42.7 takes about 0.35 s. fieldOfView is written
				// before the step, so the last value written stays under 42.7.
				genFov+=70*Time.deltaTime;
				mainCam.transform.rotation=Quaternion.Lerp(mainCam.transform.rotation,mainCamStartRot,15*Time.deltaTime);
				yield return new WaitForEndOfFrame();
				yield return null;
			}else{			
				yield break;
			}
		}
	}

	private IEnumerator ZoomInToTouch () {
		
		while (true){
			// Narrows at 90°/s: from 42.7 to 18 takes about 0.27 s, after which CamTarget starts
			// aiming the camera.
			if (genFov>18){
				mainCam.fieldOfView=genFov;
				genFov-=90*Time.deltaTime;
				yield return new WaitForEndOfFrame();
				yield return null;
			}else{
				//aim at target for fun
				StartCoroutine("CamTarget");
				yield break;
			}
		}
	}
}
