// Stand-in for NGUI: UICamera, the camera that sees the UI (mainCamera, isOverUI).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	static readonly List<UICamera> list = new List<UICamera>();

	/// <summary>Layers whose colliders take UI events.</summary>
	public LayerMask eventReceiverMask = -1;

	void OnEnable() { list.Add(this); }

	void OnDisable() { list.Remove(this); }

	static UICamera[] Live()
	{
		list.RemoveAll(c => c == null);
		return list.ToArray();
	}

	/// <summary>The camera of the first enabled UICamera, or null when there is none.</summary>
	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera uc in Live())
			{
				Camera cam = uc.GetComponent<Camera>();
				if (cam != null) return cam;
			}
			return null;
		}
	}

	/// <summary>True when the first touch (or the mouse, with no touch) is over a collider under a UIRoot, seen
	/// through a UICamera's camera on its event layers.</summary>
	public static bool isOverUI
	{
		get
		{
			Vector3 pos;
			if (Input.touchCount > 0) { Vector2 p = Input.GetTouch(0).position; pos = new Vector3(p.x, p.y, 0f); }
			else pos = Input.mousePosition;
			foreach (UICamera uc in Live())
			{
				Camera cam = uc.GetComponent<Camera>();
				if (cam == null) continue;
				RaycastHit hit;
				if (Physics.Raycast(cam.ScreenPointToRay(pos), out hit, Mathf.Infinity, uc.eventReceiverMask & cam.cullingMask)
					&& hit.collider.GetComponentInParent<UIRoot>() != null)
					return true;
			}
			return false;
		}
	}
}
