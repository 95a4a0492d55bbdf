using System;
using UnityEngine;

namespace Host
{
	/// <summary>Small helpers the scene builders and prefabs use to lay out objects with their inspector values.</summary>
	public static class Build
	{
		public static GameObject Obj(string name, GameObject parent = null, string tag = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.parent = parent.transform;
			if (tag != null) go.tag = tag;
			return go;
		}

		public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
		{
			T c = go.AddComponent<T>();
			if (set != null) set(c);
			return c;
		}

		/// <summary>A child object carrying one component, returned for wiring into fields.</summary>
		public static T Child<T>(this GameObject parent, string name, Action<T> set = null) where T : Component
		{
			return Obj(name, parent).Add(set);
		}

		public static GameObject Inactive(this GameObject go) { go.SetActive(false); return go; }

		/// <summary>An NGUI button: a collider to take the tap and a UIButtonMessage for each function it sends to the target.</summary>
		public static GameObject Button(string name, GameObject parent, GameObject target, params string[] functions)
		{
			GameObject b = Obj(name, parent);
			b.Add<BoxCollider>();
			foreach (string f in functions) b.Add<UIButtonMessage>(m => { m.target = target; m.functionName = f; });
			return b;
		}

		/// <summary>The button's own tween: a click plays the panel out, which hides it.</summary>
		public static GameObject PlaysOut(this GameObject button, GameObject panel)
		{
			button.Add<UIPlayTween>(t => { t.tweenTarget = panel; t.playOnClick = true; t.clickForward = false; t.disableWhenFinished = true; });
			return button;
		}
	}
}
