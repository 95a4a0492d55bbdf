// Stand-in for the Unity engine: the immediate-mode GUI (nothing is drawn, the text each control shows is kept for the
// host's screen; a Button or Toggle reacts to an injected click inside its rect, a HorizontalSlider follows a finger that
// went down in it, a TextField touched takes what the keyboard types) and GUIStyle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>GUI coordinates: x from the left, y from the top of the screen.</summary>
	public static class GUI
	{
		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static bool enabled = true;
		public static int depth;
		// The slider the finger went down on (followed while it stays down); the text field that took the keyboard and
		// the text typed there, waiting for the field's next draw.
		static Rect slider, field;
		static bool sliding;
		static string typed;

		/// <summary>True when the left mouse button went down this frame at a point inside the rect.</summary>
		static bool Clicked(Rect position)
		{
			if (!enabled || !Input.GetMouseButtonDown(0)) return false;
			Vector3 m = Input.mousePosition;
			return position.Contains(new Vector2(m.x, Screen.height - m.y));
		}

		/// <summary>Keeps the text a control shows this frame, as "GUI.Label: text", for the host's screen.</summary>
		static void Show(string kind, string text) { if (!string.IsNullOrEmpty(text)) Engine.GUIShown.Add(kind + ": " + text); }

		public static void Label(Rect position, string text) { Show("GUI.Label", text); }
		public static void Label(Rect position, string text, GUIStyle style) { Show("GUI.Label", text); }
		public static void Box(Rect position, string text) { Show("GUI.Box", text); }
		public static void DrawTexture(Rect position, Texture image) { }
		public static bool Button(Rect position, string text) { Show("GUI.Button", text); return Clicked(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, text); }
		public static bool Toggle(Rect position, bool value, string text)
		{
			if (Clicked(position)) value = !value;
			Show("GUI.Toggle", ((value ? "[x] " : "[ ] ") + text).TrimEnd());
			return value;
		}
		/// <summary>A touch on the field gives it the keyboard, which opens with the field's text selected: what is typed
		/// takes its place, cut at maxLength, at the field's next draw.</summary>
		public static string TextField(Rect position, string text, int maxLength)
		{
			if (Clicked(position)) { field = position; Engine.Keyboard = s => typed = s; }
			if (typed != null && position == field) { text = typed.Length > maxLength ? typed.Substring(0, maxLength) : typed; typed = null; }
			Show("GUI.TextField", text);
			return text;
		}
		/// <summary>A finger that goes down in the rect drags the value: its x between the left and right edges gives the value from leftValue to rightValue.</summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			if (Clicked(position)) { slider = position; sliding = true; }
			if (sliding && position == slider) value = Mathf.Lerp(leftValue, rightValue, Mathf.InverseLerp(position.xMin, position.xMax, Input.mousePosition.x));
			return value;
		}

		/// <summary>Before the frame's OnGUI calls: the last frame's text is dropped, and a lifted finger lets its slider go.</summary>
		internal static void BeginFrame()
		{
			Engine.GUIShown.Clear();
			if (!Input.GetMouseButton(0)) sliding = false;
		}

		internal static void Reset()
		{
			color = Color.white; backgroundColor = Color.white; enabled = true; depth = 0;
			sliding = false; typed = null; Engine.GUIShown.Clear(); Engine.Keyboard = null;
		}
	}

	public static partial class Engine
	{
		/// <summary>The text the last frame's OnGUI showed, in drawing order, each as "GUI.Label: text".</summary>
		public static readonly List<string> GUIShown = new List<string>();
		/// <summary>Where the device keyboard's text goes: the field that has the keyboard (a touched GUI.TextField, a tapped UIInput); null when none has it.</summary>
		public static Action<string> Keyboard;

		/// <summary>Types the text on the device keyboard and closes it (Done): the field that has the keyboard takes it.</summary>
		public static void Type(string text)
		{
			if (Keyboard == null) throw new InvalidOperationException("no field has the keyboard");
			Action<string> k = Keyboard;
			Keyboard = null;
			k(text);
		}
	}

	public class GUIStyleState
	{
		public Color textColor = Color.black;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
		public GUIStyle() { }
	}
}
