/*
 * Shoots the limb this sits on, with a fixed force on the H key or a given force through
 * ShootInHead; each shot starts the KillByTouch_SR force coroutine, plays sound and places blood.
 * Nothing happens without KillByTouch_SR or once the root already reports ragdolled.
 */
using UnityEngine;

namespace SimpleRagdoll {
public class Limbshot_SR : MonoBehaviour {
	private	KillByTouch_SR killByTouch;
	private	ParticleSystem blood;
	void Awake() {
		blood = GetComponentInChildren<ParticleSystem>();
	}
	void Update() {
		if(Input.GetKeyDown(KeyCode.H)) {
			if(killByTouch = GetComponent<KillByTouch_SR>()) {
				if(!transform.root.GetComponentInChildren<KinematicRagdoll_SR>().ragdolled) {
					StartCoroutine(killByTouch.AddForceToLimb(new Vector3(0, 0, 4000)));
					audio.Play();
					blood.transform.position = transform.position + new Vector3(0, 0.1f, -0.1f);
					blood.transform.rotation = Quaternion.LookRotation(-Vector3.forward);
					blood.Play();
				}
			}
		}
	}
	// called by GuiControl.cs shoot head by pressing buttons
	public void ShootInHead(Vector3 force) {
		if(killByTouch = GetComponent<KillByTouch_SR>()) {
				if(!transform.root.GetComponentInChildren<KinematicRagdoll_SR>().ragdolled) {

					StartCoroutine(killByTouch.AddForceToLimb(force));
					audio.Play();
					// Blood sits 0.1 above the limb and 0.1 back against the force, facing the way
					// the shot came from.
					blood.transform.position = transform.position + Vector3.up * 0.1f -force.normalized * 0.1f;
					blood.transform.rotation = Quaternion.LookRotation(-force);
					blood.Play();
				}
			}
	}
}
}
