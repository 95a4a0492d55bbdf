// Stand-in for the Unity engine: the least physics step. A non-kinematic body moves by its velocity (no gravity, no
// forces spent); when the move crosses another collider it stops there and both sides get OnCollisionEnter.
namespace UnityEngine
{
	public static partial class Engine
	{
		static partial void PhysicsStep(float dt);

		static partial void PhysicsStep(float dt)
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Rigidbody)))
			{
				Rigidbody body = (Rigidbody)o;
				if (body.isKinematic || body.velocity == Vector3.zero || body.destroyed) continue;
				Vector3 move = body.velocity * dt, dir = move.normalized;
				float reach = move.magnitude;
				Collider hit = null;
				foreach (Object c in Object.FindObjectsOfType(typeof(Collider)))
				{
					Collider col = (Collider)c;
					float d;
					Vector3 n;
					// Colliders already touched (the ray starts on or in them) are passed through.
					if (col.enabled && !col.isTrigger && col.attachedRigidbody != body && col.IntersectRay(body.transform.position, dir, out d, out n) && d > 0f && d <= reach) { reach = d; hit = col; }
				}
				body.transform.position += dir * reach;
				if (hit == null) continue;
				Rigidbody other = hit.attachedRigidbody;
				Vector3 relative = body.velocity - (other != null ? other.velocity : Vector3.zero);
				body.velocity = Vector3.zero;
				Collide(body.gameObject, hit, other, relative);
				Collide(other != null ? other.gameObject : hit.gameObject, body.GetComponent<Collider>(), body, relative);
			}
		}

		static void Collide(GameObject to, Collider collider, Rigidbody body, Vector3 relativeVelocity)
		{
			to.SendMessage("OnCollisionEnter", new Collision { collider = collider, rigidbody = body, relativeVelocity = relativeVelocity }, SendMessageOptions.DontRequireReceiver);
		}
	}
}
