// Stand-in for the Unity engine: Screen, SleepTimeout, SystemInfo, the media part of Engine (settings and reset) and the legacy renderer/animation/audio shortcuts.
using System;
using System.IO;

namespace UnityEngine
{
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, Landscape = 3, LandscapeRight = 4, AutoRotation = 5 }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get { return Engine.ScreenWidth; } }
		public static int height { get { return Engine.ScreenHeight; } }
		public static float dpi { get { return Engine.ScreenDpi; } }
		public static int sleepTimeout = SleepTimeout.SystemSetting;
		/// <summary>
		/// Setting orientation here only stores the value, where in Unity it rotates the screen.
		/// </summary>
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait = true, autorotateToPortraitUpsideDown = true, autorotateToLandscapeLeft = true, autorotateToLandscapeRight = true;

		internal static void Reset()
		{
			sleepTimeout = SleepTimeout.SystemSetting;
			orientation = ScreenOrientation.LandscapeLeft;
			autorotateToPortrait = autorotateToPortraitUpsideDown = autorotateToLandscapeLeft = autorotateToLandscapeRight = true;
		}
	}

	/// <summary>
	/// Unity reads this identifier from the device. Here it is a random Guid, so deleting the file
	/// or changing Engine.DataPath gives a new one.
	/// </summary>
	public static class SystemInfo
	{
		/// <summary>Made once with a new Guid and kept in the file deviceUniqueIdentifier.txt of the data folder.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Engine.DataPath, "deviceUniqueIdentifier.txt");
				if (File.Exists(file)) return File.ReadAllText(file).Trim();
				string id = Guid.NewGuid().ToString("N");
				Directory.CreateDirectory(Engine.DataPath);
				File.WriteAllText(file, id);
				return id;
			}
		}
	}

	public static partial class Engine
	{
		/// <summary>The names QualitySettings.names gives, lowest level first.</summary>
		public static string[] QualityLevelNames = { "lanterioReallyLow", "lanterioLow", "lanterioGood" };
		public static float ScreenDpi = 160f;

		static partial void ResetMedia()
		{
			RenderSettings.Reset();
			QualitySettings.Reset();
			GUI.Reset();
			Screen.Reset();
		}
	}

	public partial class Component
	{
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public partial class GameObject
	{
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}
}
