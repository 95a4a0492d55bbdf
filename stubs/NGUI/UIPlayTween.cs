// Stand-in for NGUI: UIPlayTween, which plays the tweens on its target forward or back.
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup = 0;
	public bool includeChildren = false;
	public bool resetOnPlay = false;
	/// <summary>Hides the target once a backward play has finished (the way a panel closes).</summary>
	public bool disableWhenFinished = false;
	/// <summary>Whether a click on this object plays the tweens (a button's tween), and which way.</summary>
	public bool playOnClick = false;
	public bool clickForward = true;

	UITweener[] mClosing;

	/// <summary>Plays every tween of tweenGroup on the target (this object when none is set; its active children too
	/// with includeChildren). An inactive target is left alone.</summary>
	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (!go.activeInHierarchy) return;
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
		tweens = System.Array.FindAll(tweens, tw => tw.tweenGroup == tweenGroup);
		foreach (UITweener tw in tweens)
		{
			tw.Play(forward);
			if (resetOnPlay) tw.ResetToBeginning();
		}
		mClosing = !forward && disableWhenFinished ? tweens : null;
	}

	void OnClick()
	{
		if (playOnClick) Play(clickForward);
	}

	void Update()
	{
		if (mClosing == null || System.Array.Exists(mClosing, tw => tw != null && tw.enabled)) return;
		mClosing = null;
		(tweenTarget != null ? tweenTarget : gameObject).SetActive(false);
	}
}
