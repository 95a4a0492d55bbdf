/*
 * Draws and fires a pistol from a flick gesture. ShootWeapon casts a ray from the camera through
 * the flick's end point onto the target layers. On a hit it starts Shoot, which plays the draw
 * animation at a speed set by the flick time, aims the model, shows the muzzle flash for about a
 * frame, spawns the bullet and holsters the pistol again. Both animation steps go through
 * playAnimation, which waits until the Animation component stops.
 */
using UnityEngine;
using System.Collections;

public class pistolHandler : MonoBehaviour
{

	private Ray handleTouchRay;
	
	private Vector3 touchPosition;
	
	public GameObject pistolModel;
	
	private Camera mainCam;
	public Transform bulletOrigin;
	public GameObject bullet;
	
	public GameObject muzzleFlash;
	private Renderer[] muzzleFlashChildren;
	private Light flash;
	
	private soundController soundControl;
	
	public float shootSpeedMultiplier = 1;
	
	public float flickLength;
	
	public Animation animate;
	
	public flickDataSS flickDataGenerator;
	public LayerMask shootTargetPlane;
	
	private Ray shootDirRay;
	private RaycastHit hit;
	private Vector3 pistolForwardHitPoint;
	public float lookAtSpeed = 50;


	void Start()
	{
		mainCam = Camera.main;
		
		soundControl = GameObject.FindWithTag("soundMain").GetComponent<soundController>();

		
		animate = this.GetComponentInChildren<Animation>();


		if(muzzleFlash != null)
		{
			flash = muzzleFlash.GetComponentInChildren<Light>();
			muzzleFlashChildren = muzzleFlash.GetComponentsInChildren<Renderer>();
			
			for (int i = 0; i < muzzleFlashChildren.Length; i++) 
			{
				// The flash starts hidden and Shoot turns it on only briefly.
				muzzleFlashChildren[i].renderer.enabled = false;
			}
			flash.enabled = false;
		}
		
		// Plays the holster animation once at start-up, so the pistol begins holstered.
		StartCoroutine(HolsterWeapon());
	}
	
	
	
	public void ShootWeapon ()
	{
		
		///find screen point of end position (mouse up position/final flick position)
		Vector3 endScreenPoint = mainCam.WorldToScreenPoint(flickDataGenerator.endPosition);
		
		// Converting world to screen and back gives a ray from the camera through the flick's end
		// point.
		shootDirRay = mainCam.ScreenPointToRay(endScreenPoint);



		// shootTargetPlane limits the unlimited-length ray to the target layers; a miss fires
		// nothing.
		if(Physics.Raycast(shootDirRay, out hit, Mathf.Infinity, shootTargetPlane))
		{
			// Leaves a small sphere at each hit point for 5 seconds.
			GameObject hitMarker = GameObject.CreatePrimitive(PrimitiveType.Sphere);
			Destroy(hitMarker, 5);
			
			hitMarker.transform.position = hit.point;
			hitMarker.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			
			// The hit point becomes the aim target, and the flick duration is used as the pull
			// speed.
			StartCoroutine(Shoot(hit.point, flickDataGenerator.flickTime));
		}
	}

	
		
	private  IEnumerator OnUpdate()
    {
		while(true)
		{
			yield return null;
		}
    }
	
	public IEnumerator HolsterWeapon()
	{	
		soundControl.playFX(soundControl.pistolTwirling);
		
		soundControl.playFX(soundControl.holsterIn);
		
		// Clears the aim set by LookAt so the holster animation starts from a neutral rotation.
		pistolModel.transform.rotation = Quaternion.identity;
		
		yield return StartCoroutine(playAnimation("pistolHolsterIn", 1.5f));
		
		yield return null;
	}
	
	
	IEnumerator Shoot(Vector3 shootDirection, float pullSpeed)
	{
		// Faster flicks give larger values: 1.2 s maps to 0, 0.1 s to 1 and 0.65 s to 0.5, and
		// times outside that range are clamped.
		pullSpeed = Mathf.InverseLerp(1.2f, 0.1f, pullSpeed);
		
		pullSpeed = GeneralTools.Remap (pullSpeed , 0.1f , 1f , 1 , 2.5f);
		
		soundControl.playFX(soundControl.holsterOut);
		
		yield return StartCoroutine(playAnimation("pistolHolsterOut", pullSpeed * shootSpeedMultiplier));
		

		pistolModel.transform.LookAt(shootDirection);

		soundControl.playFX(soundControl.trigger);

		
		// Waits about one frame between the trigger sound and the flash.
		yield return new WaitForSeconds(Time.deltaTime);

		
		if(muzzleFlash != null)
		{
			for (int i = 0; i < muzzleFlashChildren.Length; i++) 
			{
				muzzleFlashChildren[i].renderer.enabled = true;
			}
		}
		
		flash.enabled = true;
		
		soundControl.playFX(soundControl.shoot);
		
		Instantiate(bullet, bulletOrigin.position, bulletOrigin.rotation);
			
		// The flash stays visible for about one frame.
		yield return new WaitForSeconds(Time.deltaTime);
		
		if(muzzleFlash != null)
		{
			for (int i = 0; i < muzzleFlashChildren.Length; i++) 
			{
				muzzleFlashChildren[i].renderer.enabled = false;
			}
		}
		
		flash.enabled = false;

		yield return StartCoroutine(HolsterWeapon());
	}
	
	IEnumerator playAnimation (string animation, float speed) 
	{
		// The speed is set on the clip's AnimationState before Play, so it applies to this
		// playback.
		animate[animation].speed = speed;
		
		animate.Play(animation);
		
		// isPlaying is true while any clip on the component plays, so another running clip also
		// lengthens this wait.
		while(animate.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		
	}
	
}
