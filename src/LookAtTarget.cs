/*
 * Turns this object smoothly toward the target each frame, after all Update calls have moved
 * things.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/Look At Target")]
public class LookAtTarget : MonoBehaviour
{
	public int level;
	public Transform target;
	Transform mTrans;
	public float speed = 8.0f;

	void Start () 
	{ 
		mTrans = transform; 
	}

	void LateUpdate ()
	{
		if (target != null)
		{
			Vector3 dir = target.position - mTrans.position;
			float mag = dir.magnitude;

			// Skipping near-zero distances keeps LookRotation from being given a zero vector.
			if (mag > 0.001f)
			{
				Quaternion targetRot = Quaternion.LookRotation(dir);
				// Moves a clamped fraction of the remaining angle per frame: speed 8 at 60 fps
				// gives about 0.13.
				mTrans.rotation = Quaternion.Slerp(mTrans.rotation, targetRot, Mathf.Clamp01(speed * Time.deltaTime));
			}
		}
	}
}
