/*
 * Drives one opponent in a draw duel. OnStartActual must run first: it caches components, starts a
 * random idle clip, registers death clips from whichever level manager is present (single-player
 * or LAN) and picks a draw speed. In single-player, countDownDone waits, plays the draw clips,
 * moves the weapon into the hand placeholder and loops BountyStartShooting while bountyAlive stays
 * true; countDownDoneLan and bountyShootGunLan split those steps for LAN play. bountyShot handles
 * an incoming hit: it stops this component's coroutines, lets HitboxAreaSelect choose a death clip
 * and two rigidbodies, then plays that clip or switches to the ragdoll copy and forwards the push
 * to it.
 */
using UnityEngine;
using System.Collections;

public class mainBountyController : MonoBehaviour
{
	[HideInInspector]
	public GameObject shotHitBox;
	
	/// <summary>
	/// May be null, so every use below checks it first.
	/// </summary>
	private Animation animateController;
	private AnimationClip[] animationList;
	public GameObject bloodSplatterPrefabSmall;
	public GameObject bloodSplatterPrefabPowerful;
	public GameObject bloodDecal;
	public levelManager levelController;
	/// <summary>
	/// When true, OnStartActual picks a draw speed anywhere between slowDrawSpeed and
	/// fastDrawSpeed; otherwise it uses their average, which is 2.5 with the defaults 4 and 1.
	/// </summary>
	public bool randomDraw = false;
	
	private bountyWeapon myWeapon;
	private hitBoxController hitBoxControl;
	public bool debugBounty = false;
	
	private bountyMainWeaponController pistolPHController;
	private Transform pistolAtHandTransform;
	
	public float fastDrawSpeed = 4;
	public float slowDrawSpeed = 1;
	/// <summary>
	/// Overwritten in OnStartActual; it is the base factor for the draw and shoot clip speeds and
	/// for the pause between shots.
	/// </summary>
	public float randomDrawSpeed = 1;
	
	/// <summary>
	/// Replaced from levelManager in single-player; the LAN draw ignores it.
	/// </summary>
	public float levelModeSpeedMultiplier = 1;
	public float bountySpeedMultiplier = 1;
	
	private bool bloodEffectsActive = true;
	
	/// <summary>
	/// Integer Random.Range(1,4) excludes 4, so this is 1, 2 or 3; the same number picks the idle,
	/// draw and shoot clips so their variants match.
	/// </summary>
	private int animNum = 1;
	
	/// <summary>
	/// Delay before the draw starts; only the single-player branch of OnStartActual sets it, so in
	/// LAN it stays 0.
	/// </summary>
	private float bountyAddonTime;
	
	private SimpleRagdoll_SR ragdollController;
	/// <summary>
	/// True on the ragdoll copy itself. The animated instance finds the copy's controller through
	/// SimpleRagdoll_SR.ragdoll and forwards the hit region and the push to it.
	/// </summary>
	public bool ragdollVersion = false;
	private mainBountyController ragdollBountyController;
	
	public LevelScoreManager levelScoreController;
	private Renderer[] thisBountyRendererArray;
	
	
	/// <summary>
	/// Cleared by bountyShot and ApplyPunch; BountyStartShooting stops at its next check and
	/// bountyShootGunLan skips the shoot clip.
	/// </summary>
	public bool bountyAlive = true;
	/// <summary>
	/// Lower bound for fatalityLevel in BountyStartShooting; rnd.Next(level, 6) gives level through
	/// 5, and 6 gives 6 every time.
	/// </summary>
	public int bountyDifficultyLevel = 1;
	
	/// <summary>
	/// Set by HitboxAreaSelect and played by bountyShot on the first non-punch hit.
	/// </summary>
	public string animationToPlay = string.Empty;
	
	private bool multiplayerGame = false;
	/// <summary>
	/// Counts non-punch hits that played a death clip; once it is 1, the next such hit goes to the
	/// ragdoll.
	/// </summary>
	private int hitCount = 0;
	/// <summary>
	/// Makes sure GoRagdoll and the forwarded punch happen only once per opponent.
	/// </summary>
	private bool isDead = false;
	
	public Rigidbody headRb;
	public Rigidbody chestRb;
	public Rigidbody leftArmRb;
	public Rigidbody rightArmRb;
	public Rigidbody leftLegRb;
	public Rigidbody rightLegRb;
	/// <summary>
	/// HitboxAreaSelect reassigns these two to body rigidbodies; ApplyPunch pushes firstPunch 45
	/// times harder than secondaryPunch.
	/// </summary>
	public Rigidbody firstPunch;
	public Rigidbody secondaryPunch;
	
	public void OnStartActual()
	{
		animateController = GetComponent<Animation>(); // Get the animation component of the user
		// Starts the idle clip after a 0.1 to 0.5 s delay at speed 0.95 to 1.05, so several
		// opponents don't move in step.
		animNum = Random.Range(1,4);
		StartCoroutine(PlayAnimation("bountyAnim_Idle_"+animNum.ToString(), Random.Range(0.95f, 1.05f), true));

		
		thisBountyRendererArray = GetComponentsInChildren<Renderer>();
		
		ragdollController = GetComponent<SimpleRagdoll_SR>();
		levelController = FindObjectOfType(typeof(levelManager)) as levelManager;
		
		if(!ragdollVersion)
		{
			// Requires a SimpleRagdoll_SR with a ragdoll object that carries its own
			// mainBountyController.
			ragdollBountyController = ragdollController.ragdoll.GetComponent<mainBountyController >();
		}
		
		// The single-player levelManager is looked for first; only when none exists is the LAN
		// manager searched and multiplayerGame set.
		if(levelController != null)
		{
			multiplayerGame = false;
			levelModeSpeedMultiplier = levelController.levelModeBountySpeedMultiplier;
					
			animationList = levelController.bountyDeadAnimationList;
					
			// Each death clip is added under its own name so Play(animationToPlay) in bountyShot
			// can find it.
			for(int i = 0; i < animationList.Length; i++)
			{
				if( animateController != null )
					animateController.AddClip( animationList[i], animationList[i].name );
			}
			bountyAddonTime = levelController.bountyAddonTime;
		}
		else
		{
			levelManager_Lan_OTC levelControllerLan = FindObjectOfType(typeof(levelManager_Lan_OTC)) as levelManager_Lan_OTC;
			
			if(levelControllerLan != null)
			{
			multiplayerGame = true;
			
			animationList = levelControllerLan.bountyDeadAnimationList;
					
			for(int i = 0; i < animationList.Length; i++)
			{
				if( animateController != null )
					animateController.AddClip( animationList[i], animationList[i].name );
			}
		}
		}
		
		// A missing key reads as 0, so blood stays off until the stored value is positive.
		bloodEffectsActive = PlayerPrefs.GetInt("visualBloodEffects") > 0;
		myWeapon = GetComponentInChildren<bountyWeapon>();
		pistolPHController = GetComponent<bountyMainWeaponController>();

		if(!ragdollVersion)
		{
			pistolAtHandTransform = pistolPHController.pistolAtHandPlaceholder;
			// Only the placeholder's renderer is hidden; the real weapon is moved onto this
			// transform during the draw.
			pistolAtHandTransform.GetComponent<Renderer>().enabled = false;
		}

		if(randomDraw)
		{
			randomDrawSpeed = Random.Range(slowDrawSpeed, fastDrawSpeed);
		}
		else
		{
			// Example: with randomDraw off and speeds 4 and 1, every opponent draws at 2.5.
			randomDrawSpeed = ((fastDrawSpeed + slowDrawSpeed) / 2);
		}
	}
	
	IEnumerator countDownDone()
	{
		yield return new WaitForSeconds(bountyAddonTime);
		
		// Each step waits for its clip to end. With speed 2.5 and both multipliers at 1, this clip
		// runs at 2.625, TakeGun at 2.675 and Shoot at 2.575.
		yield return StartCoroutine(PlayAnimation("bountyAnim_Draw_HandToGun_"+animNum.ToString(), (randomDrawSpeed * bountySpeedMultiplier * levelModeSpeedMultiplier*1.05f), false));

		// Parent first, then snap position and rotation to the placeholder; resetting local scale
		// makes the weapon take on the hand's scale.
		myWeapon.gameObject.transform.parent = pistolAtHandTransform;
		myWeapon.transform.position = pistolAtHandTransform.position; myWeapon.transform.rotation = pistolAtHandTransform.rotation;
		myWeapon.transform.localScale = Vector3.one;
		
		MasterAudio.PlaySoundAndForget("003_coltPeaceMakerHolster");
		
		yield return StartCoroutine(PlayAnimation("bountyAnim_Draw_TakeGun_"+animNum.ToString(), (randomDrawSpeed * bountySpeedMultiplier* levelModeSpeedMultiplier*1.07f), false));
		yield return StartCoroutine(PlayAnimation("bountyAnim_Shoot_"+animNum.ToString(), (randomDrawSpeed * bountySpeedMultiplier* levelModeSpeedMultiplier*1.03f), false));
		
		
		// Started by name, so it can also be stopped by name; StopAllCoroutines in bountyShot ends
		// it as well.
		StartCoroutine("BountyStartShooting");
	}
	
	/// <summary>
	/// Each pass picks a fatality level, waits for the weapon's shot to finish, then pauses
	/// randomDrawSpeed times bountySpeedMultiplier times 0.75, which is 1.875 s at speed 2.5 and
	/// multiplier 1. bountyAlive is only checked at the top of a pass.
	/// </summary>
	IEnumerator BountyStartShooting()
	{
		while(true)
		{
			if(bountyAlive)
			{
				System.Random rnd = new System.Random();
				
				int fatalityLevel = rnd.Next(bountyDifficultyLevel,6);
				
				yield return StartCoroutine(myWeapon.BountyShoot(fatalityLevel, false));

				yield return new WaitForSeconds(randomDrawSpeed*bountySpeedMultiplier*0.75f);
				
				yield return null;
			}
			else
			{
				break;
			}
				
		}
	}
	
	/// <summary>
	/// LAN draw with fixed clip speeds 2 and 3 and no shooting loop; shots arrive through
	/// bountyShootGunLan.
	/// </summary>
	IEnumerator countDownDoneLan()
	{
		yield return new WaitForSeconds(bountyAddonTime);
		
		yield return StartCoroutine(PlayAnimation("bountyAnim_Draw_HandToGun_"+animNum.ToString(),2f, false));
	
		myWeapon.gameObject.transform.parent = pistolAtHandTransform;
		myWeapon.transform.position = pistolAtHandTransform.position; myWeapon.transform.rotation = pistolAtHandTransform.rotation;
		myWeapon.transform.localScale = Vector3.one;
		
		MasterAudio.PlaySoundAndForget("003_coltPeaceMakerHolster");
		
		yield return StartCoroutine(PlayAnimation("bountyAnim_Draw_TakeGun_"+animNum.ToString(), 3f, false));
	}
	
	/// <summary>
	/// The shoot clip plays at speed 13 only while alive, but the weapon call and the shot sound
	/// run either way.
	/// </summary>
	public IEnumerator bountyShootGunLan(int fatalityLevel, bool isNullBullet)
	{
		if(bountyAlive)
			yield return StartCoroutine(PlayAnimation("bountyAnim_Shoot_"+animNum.ToString(),  13f, false));
		yield return StartCoroutine(myWeapon.BountyShoot(fatalityLevel, isNullBullet));
		MasterAudio.PlaySoundAndForget("001_antiqueRevShoot");
	}
	
	/// <summary>
	/// Returns at once when there is no Animation. isPlaying stays true while any clip plays, so
	/// the wait lasts until all clips have stopped.
	/// </summary>
	IEnumerator PlayAnimation(string animation, float speed, bool delayedStart)
	{
		if(delayedStart) yield return new WaitForSeconds(Random.Range(0.1f, 0.5f));
		
		if( animateController != null )
		{
			animateController[animation].speed = speed;
			animateController.Play( animation );
			
			while(animateController.isPlaying)
			{
				yield return new WaitForEndOfFrame();
			}
			
			
		}
	}
	
	/// <summary>
	/// Reached on the ragdoll copy through bountyShot. Example: a forwarded vector (-2.4, 1.92,
	/// -7.2) pushes firstPunch with 450 times that and secondaryPunch with 10 times that.
	/// </summary>
	public void ApplyPunch(Vector3 shotPointVector)
	{
		bountyAlive = false;

		if(ragdollVersion)
		{
			firstPunch.AddForce(shotPointVector*450f);
			secondaryPunch.AddForce(shotPointVector*10f);
		}
		
	}
	
	/// <summary>
	/// Uses the renderers cached in OnStartActual, so it must run after that method.
	/// </summary>
	public void DeactivateRenderers()
	{
		for(int i = 0; i < thisBountyRendererArray.Length; i++)
		{
			thisBountyRendererArray[i].enabled = false;
		}	
	}
	
	/// <summary>
	/// Always returns true. The hitBox must carry a hitBoxController, because its region decides
	/// the clip and the bodies that get pushed.
	/// </summary>
	public bool bountyShot(Vector3 shotPoint, float shotPower, GameObject hitBox, bool isPunchPistol)
	{
		bountyAlive = false;

		MasterAudio.PlaySoundAndForget(I2.Loc.ScriptLocalization.Get("dia_deathMale"));
		
		// Ends the draw, the shooting loop and any PlayAnimation wait started on this component,
		// so the opponent cannot fire after being hit.
		StopAllCoroutines();
		
		hitBoxControl = hitBox.GetComponent<hitBoxController>();
		
		HitboxAreaSelect(hitBoxControl);
		
		if(multiplayerGame)
		{
			// In LAN play, the dying opponent fires once with fatality 0 and the null-bullet flag
			// set.
			StartCoroutine(myWeapon.BountyShoot(0, true));
		}
		
		if(!isPunchPistol)
		{
			// The first normal hit only plays the death clip chosen for the region; a later hit
			// triggers the ragdoll.
			if(hitCount <= 0)
			{
				if( animateController != null )
					animateController.Play( animationToPlay );
				
				hitCount +=1;
			}
			else
			{
				// Example: shotPoint (1, 2, 3) becomes (1, -0.8, 3); GoRagdoll gets (-1.2, 0.96,
				// -3.6) and the copy's ApplyPunch gets (-2.4, 1.92, -7.2).
				Vector3 processedShotPointVector = new Vector3(shotPoint.x, shotPoint.y * -0.4f, shotPoint.z);
				
				if(!isDead)
				{
					
					if(ragdollController != null)
					{
						ragdollController.GoRagdoll(-processedShotPointVector * 1.2F);
					}
					
					
					isDead = true;
	
					if(ragdollBountyController != null)
					{
						// The copy must choose its own rigidbodies before the push, since its
						// firstPunch and secondaryPunch point at its own bodies.
						ragdollBountyController.HitboxAreaSelect(hitBoxControl);
						ragdollBountyController.ApplyPunch(-processedShotPointVector * 2.4F);
					}
				}
			}
		}
		else
		{
			// A punch-pistol hit skips the death clip and goes straight to the ragdoll, even on
			// the first hit.
			Vector3 processedShotPointVector = new Vector3(shotPoint.x, shotPoint.y * -0.4f, shotPoint.z);

				if(!isDead)
				{
					if(ragdollController != null)
					{
						ragdollController.GoRagdoll(-processedShotPointVector * 1.2F);
					}
					isDead = true;
	
					if(ragdollBountyController != null)
					{
						ragdollBountyController.HitboxAreaSelect(hitBoxControl);
						ragdollBountyController.ApplyPunch(-processedShotPointVector * 2.4F);
					}
				}
			
		}
		
		
		if(bloodEffectsActive)
		{
			// The decal faces along the line from the camera to the hit point, while the splatter
			// is not rotated.
			Quaternion rotation = Quaternion.LookRotation(shotPoint - 
			                       Camera.main.transform.position,
			                       Vector3.up);
			                       
			GameObject instantiatedBlood;
			
			instantiatedBlood = Instantiate(bloodSplatterPrefabPowerful, shotPoint, Quaternion.identity) as GameObject;
		// Both effects are parented to the hit box so they move with the body part.
		instantiatedBlood.transform.parent = hitBox.transform;
		             
			 instantiatedBlood = Instantiate(bloodDecal, shotPoint, rotation) as GameObject;
			 instantiatedBlood.transform.parent = hitBox.transform;
		}
		
		return true;
	}
	
	/// <summary>
	/// Maps the hit region to a clip and to the two rigidbodies that ApplyPunch pushes. In LAN
	/// play, limb regions pick nonfatal clips, while head, neck, chest, abdomen and groin keep
	/// their death clips. A region with no case here leaves the previous values as they were.
	/// </summary>
	public void HitboxAreaSelect(hitBoxController shotHb)
	{
				switch(shotHb.hitBoxSelect)
				{
					case hitBoxController.hitBoxType.abdomen:
							animationToPlay = "death_ABDM_1_001";
							firstPunch =chestRb;
							secondaryPunch = rightLegRb;
						break;
					case hitBoxController.hitBoxType.groin:
							animationToPlay = "death_GROIN_1_001";
							firstPunch =chestRb;
							secondaryPunch = leftLegRb;
						break;
					case hitBoxController.hitBoxType.head:
							animationToPlay = "death_HEAD_1_001";
							firstPunch =headRb;
							secondaryPunch = chestRb;
						break;
					case hitBoxController.hitBoxType.L_arm:
							if(multiplayerGame)
							{
								animationToPlay = "nonfatal_leftArm_1_001";
							}
							else
							{
								animationToPlay = "death_R-ARM_1_001";
							}
							firstPunch = leftArmRb;
							secondaryPunch = chestRb;
						break;
					case hitBoxController.hitBoxType.R_arm:
							if(multiplayerGame)
							{
								animationToPlay = "nonfatal_rightArm_1_001";
							}
							else
							{
								animationToPlay = "death_R-ARM_1_001_mirror";
							}
							firstPunch = rightArmRb;
							secondaryPunch = chestRb;
						break;
					case hitBoxController.hitBoxType.L_chest:
							animationToPlay = "death_CHST_1_001";
							firstPunch = chestRb;
							secondaryPunch = leftArmRb;
						break;
					case hitBoxController.hitBoxType.R_chest:
							animationToPlay = "death_CHST_1_001";
							firstPunch = chestRb;
							secondaryPunch = rightArmRb;
						break;
					case hitBoxController.hitBoxType.L_foot:
							if(multiplayerGame)
							{
								animationToPlay = "nonfatal_leftLeg_1_001";
							}
							else
							{
								animationToPlay = "death_FOOT_1_001";
							}
							firstPunch = leftLegRb;
							secondaryPunch = chestRb;
						break;
					case hitBoxController.hitBoxType.R_foot:
							if(multiplayerGame)
							{
								animationToPlay = "nonfatal_rightLeg_1_001";
							}
							else
							{
								animationToPlay = "death_FOOT_1_001_mirror";
							}
							firstPunch = rightLegRb;
							secondaryPunch = chestRb;
						break;
					case hitBoxController.hitBoxType.L_hand:
							if(multiplayerGame)
							{
								animationToPlay = "nonfatal_leftArm_1_001";
							}
							else
							{
								animationToPlay = "death_R-ARM_1_002_mirror";
							}
							firstPunch = leftArmRb;
							secondaryPunch = chestRb;
						break;
					case hitBoxController.hitBoxType.R_hand:
							if(multiplayerGame)
							{
								animationToPlay = "nonfatal_rightArm_1_001";
							}
							else
							{
								animationToPlay = "death_R-ARM_1_002";
							}
							firstPunch = rightArmRb;
							secondaryPunch = chestRb;
						break;
					case hitBoxController.hitBoxType.L_leg:
							if(multiplayerGame)
							{
								animationToPlay = "nonfatal_leftLeg_1_001";
							}
							else
							{
								animationToPlay = "death_DLEG_2_001";
							}
							firstPunch = leftLegRb;
							secondaryPunch = chestRb;
						break;
					case hitBoxController.hitBoxType.R_leg:
							if(multiplayerGame)
							{
								animationToPlay = "nonfatal_rightLeg_1_001";
							}
							else
							{
								animationToPlay = "death_DLEG_2_001_mirror";
							}
							firstPunch = rightLegRb;
							secondaryPunch = chestRb;
						break;
					case hitBoxController.hitBoxType.L_shoulder:
							if(multiplayerGame)
							{
								animationToPlay = "nonfatal_leftArm_1_001";
							}
							else
							{
								animationToPlay = "death_R-ARM_1_002";
							}
							firstPunch = leftArmRb;
							secondaryPunch = chestRb;
						break;
					case hitBoxController.hitBoxType.R_shoulder:
							if(multiplayerGame)
							{
								animationToPlay = "nonfatal_rightArm_1_001";
							}
							else
							{
								animationToPlay = "death_R-ARM_1_001_mirror";
							}
							firstPunch = rightArmRb;
							secondaryPunch = chestRb;
						break;
					case hitBoxController.hitBoxType.L_thigh:
							if(multiplayerGame)
							{
								animationToPlay = "nonfatal_leftLeg_1_001";
							}
							else
							{
								animationToPlay = "death_DLEG_2_001";
							}
							firstPunch = leftLegRb;
							secondaryPunch = chestRb;
						break;
					case hitBoxController.hitBoxType.R_thigh:
							if(multiplayerGame)
							{
								animationToPlay = "nonfatal_rightLeg_1_001";
							}
							else
							{
								animationToPlay = "death_DLEG_2_001_mirror";
							}
							firstPunch = rightLegRb;
							secondaryPunch = chestRb;
						break;
					case hitBoxController.hitBoxType.neck:
							animationToPlay = "death_NECK_1_001";
							firstPunch = chestRb;
							secondaryPunch = headRb;
						break;
				}		
	}
}
