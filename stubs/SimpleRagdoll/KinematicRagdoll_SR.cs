// Stand-in for Simple Ragdoll's KinematicRagdoll_SR: an animated skeleton of kinematic bodies that GoRagdoll hands over to physics.
using UnityEngine;

public class KinematicRagdoll_SR : MonoBehaviour
{
	/// <summary>Set by the callers once the skeleton has gone ragdoll.</summary>
	public bool ragdolled;

	/// <summary>Stops the skeleton's animation and makes every body under it non-kinematic.</summary>
	public void GoRagdoll()
	{
		foreach (Animation a in transform.root.GetComponentsInChildren<Animation>()) a.enabled = false;
		foreach (Rigidbody body in transform.root.GetComponentsInChildren<Rigidbody>()) body.isKinematic = false;
	}
}
