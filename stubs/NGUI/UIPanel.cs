// Stand-in for NGUI: UIPanel (keeps its alpha) and UIRoot (marks the top of a UI tree).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	/// <summary>NGUI rebuilds the panel's geometry here; this stand-in draws nothing, so there is nothing to rebuild.</summary>
	public void Refresh() { }
}

public class UIRoot : MonoBehaviour
{
}
