using UnityEngine;
using System.Collections;

namespace SimpleRagdoll
{
    public class KillByTouch_SR : MonoBehaviour
    {
        public Vector3 collisionVelocity;
        public float collisionMass;
        
        /// <summary>
        /// Checks if another limb has the 'KillByTouch' component on it, if not, attaches it.
        /// </summary>
        void Awake()
        {
            // The scan includes this object's own Rigidbody. The check stops duplicates, and each
            // added copy repeats the scan in its own Awake.
            Rigidbody[] bodyParts = GetComponentsInChildren<Rigidbody>();
            foreach (Rigidbody thisRigidbody in bodyParts)
            {
                if (thisRigidbody.gameObject.GetComponent<KillByTouch_SR>() == null)
                {
                    thisRigidbody.gameObject.AddComponent(typeof(KillByTouch_SR));
                }
            }
        }

        /// <summary>
        /// Needs a KinematicRagdoll_SR under the root, or this throws. Hits from an object named
        /// exactly "Terrain" are ignored.
        /// </summary>
        IEnumerator OnCollisionEnter(Collision collision)
        {
            //If collision is NOT terrain, and the parent limb is NOT already ragdolled
            if (!collision.transform.name.Equals("Terrain") && !transform.root.GetComponentInChildren<KinematicRagdoll_SR>().ragdolled)
            {
                //Retrieve the collisionss velocity
                collisionVelocity = collision.relativeVelocity;
                // collision.rigidbody is null when the other collider has no Rigidbody; a static
                // collider counts as no mass.
                collisionMass = collision.rigidbody != null ? collision.rigidbody.mass : 0f;

                //Go Ragdoll and then wait a single FixedUpdate
                transform.root.GetComponentInChildren<KinematicRagdoll_SR>().GoRagdoll();
                // ragdolled is set only after this wait, so other limbs hit in the same step also
                // call GoRagdoll.
                yield return new WaitForFixedUpdate();

                //With the collision velocity retrieved before ragdolling, set the velocity for a smooth transition into ragdoll
                rigidbody.velocity = collisionVelocity;

                //Mark the parent as ragdolled
                transform.root.GetComponentInChildren<KinematicRagdoll_SR>().ragdolled = true;
            }
            yield break;
        }

        //Use this to add force to a ragdolled body part. Should only be used when hit by specific weapons.
        public IEnumerator AddForceToLimb(Vector3 limbForce)
        {
            transform.root.GetComponentInChildren<KinematicRagdoll_SR>().GoRagdoll();
            yield return new WaitForFixedUpdate();

            // The force is applied one physics step after GoRagdoll, using the default
            // ForceMode.Force.
            rigidbody.AddForce(limbForce);
            transform.root.GetComponentInChildren<KinematicRagdoll_SR>().ragdolled = true;

            yield break;
        }
    }
}
