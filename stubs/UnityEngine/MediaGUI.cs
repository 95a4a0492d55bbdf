// Stand-in for the Unity engine: the immediate-mode GUI (nothing is drawn; a Button or Toggle reacts to an injected click inside its rect) and GUIStyle.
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

		/// <summary>True when the left mouse button went down this frame at a point inside the rect.</summary>
		static bool Clicked(Rect position)
		{
			if (!enabled || !Input.GetMouseButtonDown(0)) return false;
			Vector3 m = Input.mousePosition;
			return position.Contains(new Vector2(m.x, Screen.height - m.y));
		}

		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static bool Button(Rect position, string text) { return Clicked(position); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Clicked(position); }
		public static bool Toggle(Rect position, bool value, string text) { return Clicked(position) ? !value : value; }
		/// <summary>No typing reaches the GUI: the text comes back unchanged.</summary>
		public static string TextField(Rect position, string text, int maxLength) { return text; }
		/// <summary>No dragging reaches the GUI: the value comes back unchanged.</summary>
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return value; }

		internal static void Reset() { color = Color.white; backgroundColor = Color.white; enabled = true; depth = 0; }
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
