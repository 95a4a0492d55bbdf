// Stand-in for the TimeScaleIndependentUpdate base: a MonoBehaviour whose Update keeps the frame's unscaled deltaTime for subclasses.
using UnityEngine;

public class TimeScaleIndependentUpdate : MonoBehaviour
{
	/// <summary>This frame's time in seconds, not slowed or stopped by Time.timeScale.</summary>
	protected float deltaTime;

	protected virtual void Update()
	{
		deltaTime = Time.unscaledDeltaTime;
	}
}
