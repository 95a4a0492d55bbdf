// Stand-in for NGUI: the input controls (UIInput, UISlider, UIToggle, UIButton, UIButtonMessage); they keep their state, a tapped UIInput takes the keyboard.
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
	/// <summary>The most characters the field takes; 0: no limit.</summary>
	public int characterLimit;
	/// <summary>What the field calls when the keyboard submits it (the inspector's On Submit); nothing when null.</summary>
	public System.Action onSubmit;

	/// <summary>A tap gives the field the keyboard, which opens with its text selected: what is typed takes its place, cut at characterLimit, and is submitted.</summary>
	void OnClick() { Engine.Keyboard = Submit; }

	void Submit(string text)
	{
		value = characterLimit > 0 && text.Length > characterLimit ? text.Substring(0, characterLimit) : text;
		if (onSubmit != null) onSubmit();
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

	void UpdateColor()
	{
		Init();
		UIWidget w = TargetWidget;
		if (w != null) w.color = isEnabled ? mDefaultColor : disabledColor;
	}
}

/// <summary>An inspector-wired button: a click sends functionName to the target (this object when none is set).</summary>
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		(target != null ? target : gameObject).SendMessage(functionName, SendMessageOptions.DontRequireReceiver);
	}
}
