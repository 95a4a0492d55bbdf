// Stand-in for NGUI: UIScrollView (its panel, ResetPosition) and UIScrollBar.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	Vector3 mStartPosition;
	bool mStartKnown = false;

	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	void Awake() { Remember(); }

	void Remember()
	{
		if (mStartKnown) return;
		mStartKnown = true;
		mStartPosition = transform.localPosition;
	}

	/// <summary>Scrolls back to where the view started.</summary>
	public void ResetPosition()
	{
		Remember();
		transform.localPosition = mStartPosition;
	}
}

public class UIScrollBar : MonoBehaviour
{
}
