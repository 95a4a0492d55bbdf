using UnityEngine;
using System.Collections;

/// <summary>
/// Knocks practice targets up and down. Moving targets rotate with a TweenRotation and play a
/// sound, while static ones only toggle their collider and explode when deactivated.
/// </summary>
public class practiceTargetController : MonoBehaviour {
		
		public bool targetActive;
		public bool staticTarget;
		public  float targetSpeed = 1.0f;
		public  float randomSpeedMax = 1.0f;
		Transform _myTransform;
		public bool randomSpeed;
		public TweenRotation tweenController;
		private Vector3 deactiveVector;
		private Vector3 activeVector;
		
		public void ActivateTarget () 
		{ 
		if (!staticTarget)
		{
			// The tween is only looked up here, so DeactivateTarget needs it set in the inspector
			// or an earlier ActivateTarget.
			if (tweenController == null)
			{
				tweenController = GetComponent<TweenRotation>();
			}
			foreach (Collider c in transform.GetComponentsInChildren<Collider>()) c.enabled = true;
			tweenController.duration = 0.3f;
			MasterAudio.PlaySoundAndForget("woodTargetGetup");
			// Playing the tween in reverse stands the target up in 0.3 s; PlayForward knocks it
			// down in 0.85 s.
			tweenController.PlayReverse();
		}
		else
		{
			GetComponent<Collider>().enabled = true;
		}
		}
		

		
	IEnumerator CountUpDone () 
	{
			if (targetActive)
			{
			}

		yield break;
	}
		
		public void  DeactivateTarget () 
		{		
			if (!staticTarget)
			{
				foreach (Collider c in transform.GetComponentsInChildren<Collider>()) c.enabled = false;
				tweenController.duration = 0.85f;
				MasterAudio.PlaySoundAndForget("Wood Creak");
				
				tweenController.PlayForward();
			}
			else
			{
				GetComponent<Collider>().enabled = false;
				// Goes to every component on this object, and nothing fails if none handles
				// explodeBottle.
				SendMessage("explodeBottle", SendMessageOptions.DontRequireReceiver);
			}
			targetActive = false;
		}
}
