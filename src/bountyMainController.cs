/*
 * Drives a gunslinger's Animation. Idle clips loop until countDownDone draws the gun, fires
 * through the child bountyWeapon and holsters it again. bountyDie stops everything for a death
 * clip. The draw speed is fixed at Start: either random between the slow and fast speeds or their
 * mean.
 */
using UnityEngine;
using System.Collections;

public class bountyMainController : MonoBehaviour {
	
	Animation animate;
	public bool randomDraw;
	public float fastDrawSpeed = 4;
	public float slowDrawSpeed = 1;
	public float randomDrawSpeed = 1;
	
	private bountyWeapon myWeapon;

	void Start () {
		animate = GetComponent<Animation>();
		myWeapon = GetComponentInChildren<bountyWeapon>();
		if (randomDraw) {
			randomDrawSpeed = Random.Range(slowDrawSpeed , fastDrawSpeed);
		} else {
			// The defaults of 1 and 4 give 2.5.
			randomDrawSpeed = (fastDrawSpeed + slowDrawSpeed) / 2;
		}
		
		StartCoroutine("bountyIdle");
	}
	
	IEnumerator countDownDone() {
		StopCoroutine("bountyIdle");		
		// play draw hand animation
		yield return StartCoroutine(playAnimation("DrawWeapon" , randomDrawSpeed));		
		// play shoot animation
		StartCoroutine(myWeapon.BountyShoot(4 , false));
		// BountyShoot is started without waiting, so the bullet fires while the Shoot clip plays.
		yield return StartCoroutine(playAnimation("Shoot" , 1));	
		
		// A negative speed replays the draw clip backward to holster the weapon.
		yield return StartCoroutine(playAnimation("DrawWeapon" , -randomDrawSpeed));
		
		StartCoroutine("bountyIdle");
		
		yield break;
	}
	
	IEnumerator bountyDie() {
		StopCoroutine("bountyIdle");
		StopAllCoroutines();
		yield return StartCoroutine(playAnimation("DeathPunch" , 2));
		enabled = false;
		yield break;
	}
	
	IEnumerator bountyIdle() {
		while (true) {
			// Returns 0 or 1, since the upper bound is excluded.
			int idleMode = Random.Range(0,2);
			
			if (idleMode == 0) {
				yield return StartCoroutine(playAnimation("Deneme" , 1));
			} else if (idleMode == 1) {
				yield return StartCoroutine(playAnimation("CowboyIdleRandomA" , 1));
			}

			
			yield return null;
		}
	}
	
	IEnumerator playAnimation(string animation , float speed) {
		animate[animation].speed = speed;
		if (speed < 0) {
			// Reversed playback starts from the clip's end so that it runs back to the start.
			animate[animation].time = animate[animation].length;
		}
		animate.Play(animation);
		while (true) {
			// Waits while the Animation reports that any clip is playing.
			if (animate.isPlaying) {
				yield return new WaitForEndOfFrame();
			} else {
				yield break;
			}
		}
	}
	
	public bool GetShot (Vector3 shootVector) {
		animate.enabled = false;
		return true;
	}
}
