// Stand-in for NGUI: the input controls (UIInput, UISlider, UIToggle, UIButton with the EventDelegates it calls on click); they keep their state.
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public UILabel label;
	[SerializeField] string mValue = "";

	/// <summary>The typed text; setting it also shows it on the label.</summary>
	public string value
	{
		get { return mValue; }
		set
		{
			mValue = value ?? "";
			if (label != null) label.text = mValue;
		}
	}
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public class UIToggle : MonoBehaviour
{
	[SerializeField] bool mIsActive = false;

	public bool value
	{
		get { return mIsActive; }
		set { mIsActive = value; }
	}
}

public class UIButton : MonoBehaviour
{
	/// <summary>The object whose widget takes the button's colours; this object when none is set.</summary>
	public GameObject tweenTarget;
	public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
	public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
	public Color disabledColor = Color.grey;
	/// <summary>What a click on the button calls (its inspector's On Click list).</summary>
	public List<EventDelegate> onClick;

	Color mDefaultColor = Color.white;
	bool mInitDone = false;
	bool mIsEnabled = true;

	UIWidget TargetWidget
	{
		get
		{
			GameObject go = tweenTarget != null ? tweenTarget : gameObject;
			return go.GetComponent<UIWidget>();
		}
	}

	void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		UIWidget w = TargetWidget;
		if (w != null) mDefaultColor = w.color;
	}

	/// <summary>The colour of the button at rest (first taken from its widget); setting it recolours the widget.</summary>
	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; UpdateColor(); }
	}

	/// <summary>Whether the button takes taps: switches its collider, and shows defaultColor or disabledColor.</summary>
	public bool isEnabled
	{
		get { return enabled && mIsEnabled; }
		set
		{
			mIsEnabled = value;
			Collider c = GetComponent<Collider>();
			if (c != null) c.enabled = value;
			UpdateColor();
		}
	}

	void OnClick() { if (isEnabled) foreach (EventDelegate d in onClick.ToArray()) d.Execute(); }

	void UpdateColor()
	{
		Init();
		UIWidget w = TargetWidget;
		if (w != null) w.color = isEnabled ? mDefaultColor : disabledColor;
	}
}

/// <summary>A script's method a button calls on click.</summary>
public class EventDelegate
{
	public delegate void Callback();
	readonly Callback mCall;

	public EventDelegate(Callback call) { mCall = call; }

	public void Execute() { mCall(); }
}
