using UnityEngine;
using System;

/// <summary>
/// Keeps a hidden ragdoll copy of this animated skeleton. Each physics step it samples the velocity
/// of every bone that has a matching ragdoll rigidbody, so GoRagdoll can hand that motion over.
/// </summary>
public class SimpleRagdoll_SR : MonoBehaviour {
	public GameObject ragdollPrefab;
	[HideInInspector]
	public GameObject ragdoll;
	Transform[] masterTransforms;
	Transform[] slaveTransforms;
	bool ragdolled;
	bool userNeedsToAssignStuff;
	Transform[] masterRigidTransforms = new Transform[1];
	Vector3[] lastMasterRigidPositions = new Vector3[1];
	Vector3[] masterRigidVelocities = new Vector3[1];
	Vector3[] masterRigidAngularVelocities = new Vector3[1];
	Quaternion[] lastMasterRigidRotations = new Quaternion[1];
	public Transform[] slaveRigidTransforms = new Transform[1];
	[Range(0,1)]
	public float veclocityLerp = 0.2f;
	[Range(0,1)]
	public float keepAngularMomentum = 0.4f;
	[Range(0,240)]
	public float angularDrag = 30;
	[Range(0,4)]
	public float drag = 0.5f;
	float maxAngularVelocity = 100;
	public bool useGravity = true;
	mainBountyController bountyController;
	void Awake () {
		// Instantiate the ragdoll from the prefab
		ragdoll = Instantiate(ragdollPrefab) as GameObject;
		if(!ragdoll) {
			if(Debug.isDebugBuild) {
				Debug.LogWarning("ragdoll not assigned in SimpleRagdoll script on " + name);
			}
			userNeedsToAssignStuff = true;
			return;
		}
		// Disable animatePhysics on master skeleton
		GetComponent<Animation>().animatePhysics = false;
		// Get all transforms in master and slave skeleton
		masterTransforms = GetComponentsInChildren<Transform>();
		// Master and slave transforms are paired by index, so both hierarchies must list bones in
		// the same order; the check below only catches a count mismatch.
		slaveTransforms = ragdoll.GetComponentsInChildren<Transform>();
		// Check if the ragdoll GameObject has the same amount of joints as master skeleton
		if(masterTransforms.Length != slaveTransforms.Length) {
			if(Debug.isDebugBuild) {
				Debug.LogWarning(name + " does not have a valid ragdoll.\nRagdoll transform count does not equal master transform count.");
			}
			userNeedsToAssignStuff = true;
			return;
		}
		int i = 0;
		int j = 0;
		int k = 0;
		// Resize rigid arrays to update the amount of rigid bodies in the ragdoll
		int lengthBeforeDestroyedChildren = ragdoll.GetComponentsInChildren<Rigidbody>().Length;
		Array.Resize(ref masterRigidTransforms, lengthBeforeDestroyedChildren);
		Array.Resize(ref slaveRigidTransforms, lengthBeforeDestroyedChildren);			
		Array.Resize(ref lastMasterRigidPositions, lengthBeforeDestroyedChildren);
		Array.Resize(ref masterRigidVelocities, lengthBeforeDestroyedChildren);
		Array.Resize(ref lastMasterRigidRotations, lengthBeforeDestroyedChildren);
		Array.Resize(ref masterRigidAngularVelocities, lengthBeforeDestroyedChildren);
		j = 0;
		// Loop all slave transforms to update rigid transform arrays
		foreach(Transform slaveTransform in slaveTransforms) {
			// i walks every transform and j only those with a rigidbody, so
			// masterRigidTransforms[j] is the master bone at the same index as the j-th ragdoll
			// rigidbody.
			if(slaveTransform.rigidbody) {
				slaveRigidTransforms[j] = slaveTransform;
				masterRigidTransforms[j] = masterTransforms[i];
				lastMasterRigidPositions[j] = masterRigidTransforms[j].position;
				lastMasterRigidRotations[j] = masterRigidTransforms[j].rotation;
				if(slaveTransform.GetComponent<CharacterJoint>() || slaveTransform.GetComponent<ConfigurableJoint>()) {
					k++;
				} else if(j > 0) {
					if(Debug.isDebugBuild) {
						Debug.LogWarning("Rigidbody " + slaveTransform.name + " on " + ragdoll.name + " is not connected to a character joint");
					}
					userNeedsToAssignStuff = true;
					return;
				}
				j++;
			}
			i++;
		}
		if(k == 0) {
			if(Debug.isDebugBuild) {
				Debug.LogWarning("There are no character joints on the ragdoll " + ragdoll.name);
			}
			userNeedsToAssignStuff = true;
			return;
		}
		if(slaveRigidTransforms.Length == 0) {
			if(Debug.isDebugBuild) {
				Debug.LogWarning("There are no rigid body components on the ragdoll " + ragdoll.name);
			}
		}
	}

	void Start() {
		if(userNeedsToAssignStuff) {
			return;
		}
		int i = 0;
		// Update settings for the ragdoll rigidbodies
		foreach(Transform slaveRigidTransform in slaveRigidTransforms) {
			slaveRigidTransform.rigidbody.useGravity = useGravity;
			slaveRigidTransform.rigidbody.angularDrag = angularDrag;
			slaveRigidTransform.rigidbody.drag = drag;
			slaveRigidTransform.rigidbody.maxAngularVelocity = maxAngularVelocity;
			slaveRigidTransform.rigidbody.isKinematic = false;
			i++;
		}
		// Start with the ragdoll deactivated
		bountyController = this.GetComponent<mainBountyController>();
		// The ragdoll stays inactive until GoRagdoll switches it on.
		ragdoll.SetActive(false);
	}

	void FixedUpdate() {
		if(userNeedsToAssignStuff) {
			return;
		}
		// Change to ragdoll when pressing key B
		if(Input.GetKey(KeyCode.B) && !ragdolled) {
			GoRagdoll(Vector3.zero);
		}
		// Update position of ragdoll to make it collide correctly
		ragdoll.transform.position = transform.position;
		// Store current velocity of every rigidbody and current angular momentum
		if(veclocityLerp > 0) {
			int i = 0;
			int arrayLength = masterRigidTransforms.Length;
			for(; i < arrayLength; i++) {
				// Smoothed finite difference: a bone that moved 0.02 in a 0.01 s step gives 2 per
				// second; with a lerp of 0.2 from 0 the stored value becomes 0.4.
				masterRigidVelocities[i] = Vector3.Lerp(
					masterRigidVelocities[i], 
					(masterRigidTransforms[i].position - lastMasterRigidPositions[i]) / Time.deltaTime, 
					veclocityLerp
				);
				// Rotations are only tracked while this is above 0, so switching it on later makes
				// the first sample span everything since the last update.
				if(keepAngularMomentum > 0) {
					float angle;
					Vector3 axis;
					(masterRigidTransforms[i].rotation * Quaternion.Inverse(lastMasterRigidRotations[i])).ToAngleAxis(out angle, out axis);
					// The angle comes in degrees from 0 to 360; past 180 it is the shorter turn the
					// other way, and rigidbodies spin in radians per second.
					if(angle > 180f) {
						angle -= 360f;
					}
					masterRigidAngularVelocities[i] = Vector3.Lerp(
						masterRigidAngularVelocities[i], 
						axis.normalized * angle * Mathf.Deg2Rad / Time.deltaTime, 
						veclocityLerp
					);
  					lastMasterRigidRotations[i] = masterRigidTransforms[i].rotation;
				}
				lastMasterRigidPositions[i] = masterRigidTransforms[i].position;
			}
		}
	}
	/// <summary>
	/// Same as GoRagdoll(pushVelocity) with no push. Nothing here checks ragdolled, so calling it
	/// twice repeats the handover.
	/// </summary>
	public void GoRagdoll() {
		ragdolled = true;
		// Transfer values from master skeleton to ragdoll
		int arrayLength = masterTransforms.Length;
		int j = 0;
		for(int i = 0; i < arrayLength; i++) {
			// The pose is copied first so the ragdoll appears exactly where the master bones were.
			// j advances in the same order as in Awake, so slaveRigidTransforms[j] is
			// slaveTransforms[i].
			slaveTransforms[i].position = masterTransforms[i].position;
			slaveTransforms[i].rotation = masterTransforms[i].rotation;
			// Apply last captured velocity to all the ragdoll rigidbodies
			if(slaveTransforms[i].rigidbody) {
				if(veclocityLerp > 0) {
					slaveRigidTransforms[j].rigidbody.velocity = masterRigidVelocities[j];
					if(keepAngularMomentum > 0) {
						// Only a share of the sampled spin is kept: 0.4 times 300 gives 120.
						slaveRigidTransforms[j].rigidbody.angularVelocity = masterRigidAngularVelocities[j] * keepAngularMomentum;
					} else {
						slaveRigidTransforms[j].rigidbody.angularVelocity = Vector3.zero;
					}
				} else {
					slaveRigidTransforms[j].rigidbody.velocity = Vector3.zero;
					slaveRigidTransforms[j].rigidbody.angularVelocity = Vector3.zero;
				}
				slaveRigidTransforms[j].rigidbody.angularDrag = angularDrag;
				slaveRigidTransforms[j].rigidbody.drag = drag;
				j++;
			}
		}
		// Activate ragdoll
		ragdoll.SetActive(true);
		bountyController.DeactivateRenderers();
		// Destroy itself
		Destroy(gameObject, 1f);
	}
	
	public void GoRagdoll(Vector3 pushVelocity) {
		ragdolled = true;
		// Transfer values from master skeleton to ragdoll
		int arrayLength = masterTransforms.Length;
		int j = 0;
		for(int i = 0; i < arrayLength; i++) {
			slaveTransforms[i].position = masterTransforms[i].position;
			slaveTransforms[i].rotation = masterTransforms[i].rotation;
			// Apply last captured velocity to all the ragdoll rigidbodies
			if(slaveTransforms[i].rigidbody) {
				if(veclocityLerp > 0) {
					// The same push is added to every body on top of its sampled velocity.
					slaveRigidTransforms[j].rigidbody.velocity = masterRigidVelocities[j] + pushVelocity;
					if(keepAngularMomentum > 0) {
						slaveRigidTransforms[j].rigidbody.angularVelocity = masterRigidAngularVelocities[j] * keepAngularMomentum;
					} else {
						slaveRigidTransforms[j].rigidbody.angularVelocity = Vector3.zero;
					}
				} else {
					slaveRigidTransforms[j].rigidbody.velocity = pushVelocity;
					slaveRigidTransforms[j].rigidbody.angularVelocity = Vector3.zero;
				}
				slaveRigidTransforms[j].rigidbody.angularDrag = angularDrag;
				slaveRigidTransforms[j].rigidbody.drag = drag;
				j++;
			}
		}
		// Activate ragdoll
		ragdoll.SetActive(true);
		bountyController.DeactivateRenderers();
		// Destroy itself
		Destroy(gameObject, 1f);
	}
}
