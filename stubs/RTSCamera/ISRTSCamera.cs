// Stand-in for the RTS camera asset: ISRTSCamera.Follow makes the camera turn to keep looking at a transform.
using UnityEngine;

public class ISRTSCamera : MonoBehaviour
{
	static ISRTSCamera instance;
	Transform target;

	/// <summary>The camera with this component (the story map's) turns to the transform from now on; without one nothing moves.</summary>
	public static void Follow(Transform followTarget)
	{
		if (instance == null) instance = (ISRTSCamera)FindObjectOfType(typeof(ISRTSCamera));
		if (instance == null) return;
		instance.target = followTarget;
		instance.transform.LookAt(followTarget);
	}

	void LateUpdate()
	{
		if (target != null) transform.LookAt(target);
	}
}
