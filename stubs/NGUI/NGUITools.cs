// Stand-in for NGUI: NGUITools, the helpers the scripts call (AddChild, MarkParentAsChanged).
using UnityEngine;

public static class NGUITools
{
	/// <summary>Instantiates the prefab (an empty object when it is null) as a child of parent, at local position zero,
	/// no rotation, scale one, on the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
		if (parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	/// <summary>NGUI makes the widgets under go look for their panel again; the stand-in's widgets keep no panel, so
	/// there is nothing to refresh.</summary>
	public static void MarkParentAsChanged(GameObject go) { }
}
