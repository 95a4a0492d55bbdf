/*
 * Keeps one live copy of the kinematic ragdoll prefab: Awake spawns it, R or Respawn replaces it,
 * and once it turns ragdolled a single 4 second timer replaces it again.
 */
using UnityEngine;
using System.Collections;
namespace SimpleRagdoll {
public class SpawnRagdoll : MonoBehaviour {
	public Transform kinematicRagdollPrefab;
	private Transform kinematicRagdoll;
	bool autoReSpawning;
	void Awake () {
		kinematicRagdoll = Instantiate(kinematicRagdollPrefab) as Transform;
		
	}
	void Update () {
		// Automatically respawn kinemaltic skeleton after 4 secs
		if(kinematicRagdoll.GetComponentInChildren<KinematicRagdoll_SR>().ragdolled) {
			// The flag stops Update from starting a new timer every frame while the copy stays
			// ragdolled.
			if(!autoReSpawning) {
				autoReSpawning = true;
				StartCoroutine("AutoRespawn");
			}
		}
		// Respawn kinematic skeleton with R key
		if(Input.GetKeyDown(KeyCode.R)) {
			if(kinematicRagdoll) {
				Destroy(kinematicRagdoll.gameObject);
			}
			kinematicRagdoll = Instantiate(kinematicRagdollPrefab) as Transform;
			autoReSpawning = false;
			StopCoroutine("AutoRespawn");
		}
	}
	// Called from GuiControl() respawn button
	public void Respawn() {
		if(kinematicRagdoll) {
			Destroy(kinematicRagdoll.gameObject);
		}
		kinematicRagdoll = Instantiate(kinematicRagdollPrefab) as Transform;
		// Clearing the flag and stopping the timer keeps a pending AutoRespawn from replacing the
		// fresh copy.
		autoReSpawning = false;
		StopCoroutine("AutoRespawn");
	}
	// autorespawn kinematic skeleton after 4 secs
	public IEnumerator AutoRespawn() {
		yield return new WaitForSeconds(4);
		autoReSpawning = false;
		Respawn();
	}
}
}
