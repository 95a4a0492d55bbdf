// Stand-in for the Unity engine: Time, Debug, PlayerPrefs, Application, Resources and their enums.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Time
	{
		public static float deltaTime, unscaledDeltaTime, time, unscaledTime, realtimeSinceStartup;
		public static float timeScale = 1f, fixedDeltaTime = 0.02f, maximumDeltaTime = 0.333f;
		public static int frameCount;
		internal static float levelLoadTime;
		public static float timeSinceLevelLoad { get { return time - levelLoadTime; } }
		/// <summary>
		/// Here this is the same as time, while in Unity fixedTime is the time at which the latest
		/// FixedUpdate began, so it moves in steps of fixedDeltaTime.
		/// </summary>
		public static float fixedTime { get { return time; } }
		/// <summary>
		/// This returns deltaTime unchanged, while Unity returns a smoothed average of recent frame
		/// times.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		internal static void ResetClock()
		{
			deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = levelLoadTime = 0f;
			timeScale = 1f; fixedDeltaTime = 0.02f; frameCount = 0;
		}
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return Engine.DebugBuild; } }
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// The context object is ignored here, while in Unity's editor it marks which object the
		/// message belongs to.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
		/// <summary>
		/// This draws nothing, while Unity draws the line in the Scene view for the given duration.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color = default(Color), float duration = 0f, bool depthTest = true) { }
		public static void Break() { }
	}

	/// <summary>Kept in the file PlayerPrefs.txt of the data folder, written by Save() and at quit.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string FilePath { get { return Path.Combine(Engine.DataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Prefs
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Encoding.UTF8.GetString(Convert.FromBase64String(p[1]));
						string val = Encoding.UTF8.GetString(Convert.FromBase64String(p[2]));
						if (p[0] == "i") prefs[key] = int.Parse(val);
						else if (p[0] == "f") prefs[key] = float.Parse(val, System.Globalization.CultureInfo.InvariantCulture);
						else prefs[key] = val;
					}
				return prefs;
			}
		}
		internal static void Forget() { prefs = null; }

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { Prefs.Remove(key); }
		public static void DeleteAll() { Prefs.Clear(); }
		public static void SetInt(string key, int value) { Prefs[key] = value; }
		public static void SetFloat(string key, float value) { Prefs[key] = value; }
		public static void SetString(string key, string value) { Prefs[key] = value ?? ""; }
		public static int GetInt(string key, int defaultValue = 0) { object v; return Prefs.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { object v; return Prefs.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static void Save()
		{
			if (prefs == null) return;
			Directory.CreateDirectory(Engine.DataPath);
			StringBuilder sb = new StringBuilder();
			foreach (var kv in prefs)
			{
				string type = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string val = kv.Value is float ? ((float)kv.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : kv.Value.ToString();
				sb.Append(type).Append('\t').Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(kv.Key))).Append('\t')
					.Append(Convert.ToBase64String(Encoding.UTF8.GetBytes(val))).Append('\n');
			}
			File.WriteAllText(FilePath, sb.ToString());
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static bool isLoadingLevel { get; internal set; }
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return Engine.Platform == RuntimePlatform.Android || Engine.Platform == RuntimePlatform.IPhonePlayer; } }
		public static bool runInBackground;
		public static int targetFrameRate = -1;
		public static string persistentDataPath { get { Directory.CreateDirectory(Engine.DataPath); return Engine.DataPath; } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static RuntimePlatform platform { get { return Engine.Platform; } }
		public static SystemLanguage systemLanguage { get { return Engine.SystemLanguage; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		/// <summary>
		/// This is a fixed value here, while Unity returns the version set in the player settings.
		/// </summary>
		public static string version { get { return "1.0"; } }

		public static void LoadLevel(int index) { Engine.RequestLevel(index); }
		public static void LoadLevel(string name) { Engine.RequestLevel(Engine.SceneIndex(name)); }
		public static AsyncOperation LoadLevelAsync(int index) { Engine.RequestLevel(index); return new AsyncOperation(); }
		public static AsyncOperation LoadLevelAsync(string name) { return LoadLevelAsync(Engine.SceneIndex(name)); }
		public static void Quit() { Engine.Quit(); }
		/// <summary>
		/// This only logs the address, while Unity opens it in the default browser or handler.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
	}

	public class AsyncOperation : YieldInstruction, IEngineWait
	{
		public bool isDone { get { return !Application.isLoadingLevel; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		/// <summary>
		/// This is ignored here, while in Unity false holds a scene load at progress 0.9 until it
		/// is set back to true.
		/// </summary>
		public bool allowSceneActivation = true;
		bool IEngineWait.KeepWaiting { get { return !isDone; } }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.LoadAsset(path, null); }
		public static Object Load(string path, Type systemTypeInstance) { return Engine.LoadAsset(path, systemTypeInstance); }
		public static T Load<T>(string path) where T : Object { return (T)Engine.LoadAsset(path, typeof(T)); }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
	}
}
