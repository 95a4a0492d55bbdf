/*
 * Destroys itself five seconds after Start. After 0.3 seconds it reparents to the object tagged
 * "terrain", clears its rotation and drops to ground height y = 0.
 */
using UnityEngine;
using System.Collections;

public class deparent : MonoBehaviour {
	
	GameObject terrain;
	// Use this for initialization
	void Start () {
		Destroy(gameObject,5.0f);
		StartCoroutine("groundBlood");
		// The lookup runs after the coroutine starts, but the coroutine waits 0.3 seconds before
		// it reads terrain.
		terrain = GameObject.FindGameObjectWithTag("terrain");
	}

	IEnumerator groundBlood()
	{
		yield return new WaitForSeconds(0.3f);
		transform.parent = terrain.transform;
		transform.rotation= Quaternion.identity;
		transform.position = new Vector3(transform.position.x,0,transform.position.z);
		yield break;
	}
	
}
