/*
 * Keeps a camera trailing a target at its starting offset and easing toward it each physics step.
 * Awake measures that offset once in the target's own axes, and FixedUpdate rebuilds the goal
 * position as the target turns, then SmoothLookAt eases the rotation toward the target.
 */
using UnityEngine;

namespace SimpleRagdoll
{
    public class CameraMovement_SR : MonoBehaviour
    {
        public Transform lookAtTransform;
        public float movementSmooth = 1.5f;
        public float rotationSmooth = 7;
        Vector3 relCameraPos;
        Vector3 absCameraPos;

        void Awake()
        {
            if (!lookAtTransform)
            {
                if(Debug.isDebugBuild){ Debug.LogWarning("The lookAtTransform is not assigned on " + name); }
                lookAtTransform = transform;
            }
            else
            {
                if (lookAtTransform.root.GetComponentsInChildren<Rigidbody>().Length == 0 && Debug.isDebugBuild)
                    Debug.Log("The Camera " + name + " is looking at a model with no rigid body components.\nIf this is a SimpleRagdoll system it will look strange when going to ragdoll");
            }
            if (Mathf.Abs(Vector3.Dot(lookAtTransform.right, Vector3.up)) < 0.2 && Debug.isDebugBuild)
                Debug.Log("The lookAtTransform on " + name + " should have its right (red arrow) direction in the vertical up or down direction for the camera to follow properly");


            // Offset is stored as (distance along target forward, world height difference,
            // distance along target up). With the target's right axis vertical, forward and up lie
            // near the horizontal plane.
            relCameraPos = new Vector3(Vector3.Dot(transform.position - lookAtTransform.position, lookAtTransform.forward), transform.position.y - lookAtTransform.position.y, Vector3.Dot(transform.position - lookAtTransform.position, lookAtTransform.up));
        }


        void FixedUpdate()
        {
            if (!lookAtTransform)
                return;
            // Forward and up are flattened and normalized, so the camera only swings around the
            // vertical axis and stays relCameraPos.y above the target.
            Vector3 newCameraPos = lookAtTransform.position + relCameraPos.x * (new Vector3(lookAtTransform.forward.x, 0, lookAtTransform.forward.z).normalized) + relCameraPos.y * Vector3.up + relCameraPos.z * (new Vector3(lookAtTransform.up.x, 0, lookAtTransform.up.z).normalized);
            // Within FixedUpdate, deltaTime is the fixed step. With movementSmooth 1.5 and a 0.02
            // s step, each step closes 3% of the gap.
            transform.position = Vector3.Lerp(transform.position, newCameraPos, movementSmooth * Time.deltaTime);
            SmoothLookAt();
        }


        void SmoothLookAt()
        {
            // The aim point is lifted 0.01 above the target.
            Vector3 relPlayerPosition = (lookAtTransform.position + 0.01f * Vector3.up) - transform.position;
            Quaternion lookAtRotation = Quaternion.LookRotation(relPlayerPosition, Vector3.up);

            transform.rotation = Quaternion.Lerp(transform.rotation, lookAtRotation, rotationSmooth * Time.deltaTime);
        }

    }
}
