/*
 * Fires a pooled bullet from bulletOrigin toward the player camera or one of its hit boxes,
 * flashing the muzzle briefly. OnStartActual must run first: it caches the camera, the score
 * manager, the camera controller and the muzzle renderers, and hides the flash.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;

public class bountyWeapon : MonoBehaviour {
	
	public GameObject bullet;
	public GameObject muzzleFlash;
	public Transform bulletOrigin;
	
	Renderer[] muzzleFlashChildren;
	
	Camera mainCam;
	LevelScoreManager levelScoreController;
	
	playerCameraController playerCamController;

	public void OnStartActual() {
		mainCam = Camera.main;
		levelScoreController = GameObject.FindGameObjectWithTag("mainController").GetComponent<LevelScoreManager>();	
		
		if (muzzleFlash !=null) {
			muzzleFlashChildren = muzzleFlash.GetComponentsInChildren<Renderer>();
			for (int i = 0; i < muzzleFlashChildren.Length; i++) {
				muzzleFlashChildren[i].renderer.enabled = false;
			}
		}
		playerCamController = mainCam.GetComponent<playerCameraController>();
	}

	public IEnumerator BountyShoot(int fatalityLevel, bool isNullBullet) {
		// Nothing happens once the camera controller reports the player dead.
		if (!playerCamController.isPlayerDead) {
		
			if (muzzleFlash !=null) {
				for (int i = 0; i < muzzleFlashChildren.Length; i++) {
					muzzleFlashChildren[i].renderer.enabled = true;
				}
			}
			Vector3 bulletTarget = Vector3.zero;
			// Levels 1 to 5 aim at hit box index level minus one, so level 4 uses
			// fatalityLevelHitBoxes[3]. Level 0 aims 1.8 units along the camera's up, and any
			// other value aims at the world origin.
			switch (fatalityLevel) {
				case 0 :
					bulletTarget = mainCam.transform.position + mainCam.transform.up * 1.8f;
					break;
				case 1 :
					bulletTarget = playerCamController.fatalityLevelHitBoxes[0].position;
					break;
				case 2 :
					bulletTarget = playerCamController.fatalityLevelHitBoxes[1].position;
					break;
				case 3 :
					bulletTarget = playerCamController.fatalityLevelHitBoxes[2].position;
					break;
				case 4 :
					bulletTarget = playerCamController.fatalityLevelHitBoxes[3].position;
					break;
				case 5 :
					bulletTarget = playerCamController.fatalityLevelHitBoxes[4].position;
					break;
			}
			
			bulletOrigin.LookAt(bulletTarget);
			Transform bulletActual = PoolManager.Pools["screenDrops"].Spawn("bullet", bulletOrigin.position , bulletOrigin.rotation);
			// The despawn is scheduled at once, returning the bullet to the pool after 4 seconds.
			PoolManager.Pools["screenDrops"].Despawn(bulletActual , 4);
			MoverBullet bulletControl = bulletActual.GetComponent<MoverBullet>();
			bulletControl.isNullBullet = isNullBullet;
			bulletControl.BulletSpawned(new bulletShotData() , levelScoreController);
			
			MasterAudio.PlaySoundAndForget("001_antiqueRevShoot");
			
			// Keeps the flash visible for roughly two frames' worth of time before hiding it.
			yield return new WaitForSeconds(Time.deltaTime * 2);
			if (muzzleFlash !=null) {
				for (int i = 0; i < muzzleFlashChildren.Length; i++) {
					muzzleFlashChildren[i].renderer.enabled = false;
				}
			}
		}
		yield break;
	}

}
