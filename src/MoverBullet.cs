/*
 * Drives a pooled bullet: on spawn it raycasts ahead against hit-box layers and pushes its
 * rigidbody toward the hit point, or straight forward on a miss. On a hit, a coroutine records the
 * hit in the shot data, waits an estimated flight time, stops the bullet, lets the struck object's
 * hitBoxController handle the shot, then resets the bullet. A miss only reports to the score
 * manager. The reset also runs when the bullet is despawned.
 */
using UnityEngine;
using System.Collections;
using System;

public class MoverBullet : MonoBehaviour
{
	public int Lifetime = 2;
	public AudioClip[] Sounds;
	public float Speed = 380f;
	public float SpeedMax = 380f;
	public float SpeedMult = 1f;
	Vector3 bulletMoveVector = Vector3.zero;
	public float bulletPowerMultiplier = 1f;

	// Compunent & Script Caches ****start
	private float startSpeed;
	private Rigidbody _myRigidbody;
	private Transform _myTransform;

	RaycastHit hit;
	Ray bulletTrajectory;
	float hitDistance;
	float hitTime;
	GameObject hitRootObject;

	public LayerMask hitBoxLayer;
	public bool isOffhandSide;
	public bool isNullBullet;

	LevelScoreManager levelScoreController;
	TrailRenderer _myTrail;

	public float flickTime = 5f;
	
	void Awake()
	{
		_myRigidbody = rigidbody;
		_myTransform = transform;
		_myTrail = _myTransform.GetComponentInChildren<TrailRenderer>();
	}

	public void BulletSpawned(bulletShotData _myBulletData,LevelScoreManager scorer)
	{
		_myTrail.enabled = true;
		levelScoreController = scorer;
		if(!isNullBullet)
		{
			if(Physics.Raycast(_myTransform.position,_myTransform.forward * 100,out hit,5000f,hitBoxLayer))
			{
			
				// Flight time is distance over Speed/60: a 100-unit hit at Speed 380 gives 100 /
				// 6.33, about 15.8 seconds.
				hitTime = (hit.distance / (Speed/ 60)); 
				hitRootObject = hit.collider.gameObject;
				bulletMoveVector = (hit.point - _myTransform.position);

				StartCoroutine(bulletHit(_myBulletData));
			}
			// bullet miss
			else
			{
				StartCoroutine("bulletMiss");
				bulletMoveVector = _myTransform.forward;
			}
		

		}

		// A null bullet skips the raycast, so after a reset the vector stays zero, normalizes to
		// zero and no force is added.
		_myRigidbody.AddForce(Vector3.Normalize(bulletMoveVector) * Speed * SpeedMult);				
	}

	IEnumerator bulletMiss()
	{
		if(levelScoreController != null)	levelScoreController.CreateShootDataMissBullet();
		yield break;
	}

	IEnumerator bulletHit(bulletShotData _myBulletData)
	{
		_myBulletData.isShotHitbox = true;
		_myBulletData.shotPosition = hit.point;
		// The shot data is marked before the wait, but the hit box only receives it after hitTime.
		yield return new WaitForSeconds(hitTime);
		_myRigidbody.velocity = _myRigidbody.velocity * 0f;
		hitBoxController hitBoxMessage = hitRootObject.GetComponent<hitBoxController>();		
		if(hitBoxMessage != null)
		{
			yield return StartCoroutine(hitBoxMessage.shotMessage(_myBulletData));
		}

		ResetBullet();		
		yield break;
	}

	void ResetBullet()
	{
		_myTrail.enabled = false;
		_myRigidbody.velocity = _myRigidbody.velocity *0f;
		_myTransform.position = Vector3.zero;
		_myTransform.rotation = Quaternion.identity;

		_myTransform.rigidbody.isKinematic = true;
		_myTransform.rigidbody.isKinematic = false;		
		bulletMoveVector = Vector3.zero;
	}

	void OnDespawned()
	{
		ResetBullet();
	}

	void OnCollisionEnter(Collision coll)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log(name+" "+coll.gameObject.name);
		}
	}

}
