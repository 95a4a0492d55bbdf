// Stand-in for the Unity engine: Rigidbody (keeps its state and the forces put on it; no simulation), Collision, joints.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7f;

        // Forces and torques put on the body since the last physics step; there is no simulation to spend them.
        public Vector3 accumulatedForce;
        public Vector3 accumulatedTorque;

        public Rigidbody() { }

        public void AddForce(Vector3 force)
        {
            if (!isKinematic) accumulatedForce += force;
        }

        public void AddForceAtPosition(Vector3 force, Vector3 position)
        {
            if (isKinematic) return;
            accumulatedForce += force;
            accumulatedTorque += Vector3.Cross(position - transform.position, force);
        }
    }

    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;
        public Vector3 relativeVelocity;

        public Collision() { }

        public Transform transform
        {
            get { return rigidbody != null ? rigidbody.transform : (collider != null ? collider.transform : null); }
        }

        public GameObject gameObject
        {
            get { return rigidbody != null ? rigidbody.gameObject : (collider != null ? collider.gameObject : null); }
        }
    }

    public class CharacterJoint : Component
    {
        public CharacterJoint() { }
    }

    public class ConfigurableJoint : Component
    {
        public ConfigurableJoint() { }
    }
}
