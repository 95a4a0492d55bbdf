using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
	/// <summary>The Unity player's part: settings, the scene and prefab tables, the boot scene.</summary>
	public static partial class Game
	{
		public static void Configure(string dataDir)
		{
			Engine.Reset();
			Engine.DataPath = dataDir;
			Directory.CreateDirectory(dataDir);
			Engine.ScreenWidth = 1280;
			Engine.ScreenHeight = 720;
			Engine.Platform = RuntimePlatform.Android;
			Engine.SystemLanguage = Language();
			RegisterScenes();
			RegisterPrefabs();
		}

		/// <summary>The system language: $GAME_LANGUAGE if set (e.g. Turkish), else English.</summary>
		static SystemLanguage Language()
		{
			string l = System.Environment.GetEnvironmentVariable("GAME_LANGUAGE");
			SystemLanguage lang;
			return !string.IsNullOrEmpty(l) && System.Enum.TryParse(l, true, out lang) ? lang : SystemLanguage.English;
		}

		/// <summary>Builds the boot scene and runs its first frame; the root then loads the main menu through the fader.</summary>
		public static void Boot()
		{
			Engine.Build(BuildBoot);
			Engine.Tick(Commands.Frame);
		}

		/// <summary>The text of every active label that is not faded out (nor its panels), top of the hierarchy first, then what
		/// the last frame's OnGUI showed and every active GUIText: what the screen shows.</summary>
		public static IEnumerable<string> ScreenText()
		{
			return Object.FindObjectsOfType<UILabel>().Where(l => l.enabled && !string.IsNullOrEmpty(l.text) && l.alpha > 0f
				&& l.GetComponentsInParent<UIPanel>().All(p => p.alpha > 0f)).Select(l => l.name + ": " + l.text)
				.Concat(Engine.GUIShown).Concat(Object.FindObjectsOfType<GUIText>().Where(t => t.enabled && !string.IsNullOrEmpty(t.text)).Select(t => t.name + ": " + t.text));
		}

		static partial void BuildBoot();
		static void RegisterScenes() { RegisterMenuScenes(); RegisterDuelScenes(); RegisterPracticeScenes(); RegisterLanScenes(); RegisterDemoScenes(); }
		static void RegisterPrefabs() { RegisterMenuPrefabs(); RegisterDuelPrefabs(); RegisterPracticePrefabs(); RegisterShopPrefabs(); RegisterLanPrefabs(); }
		static partial void RegisterMenuScenes();
		static partial void RegisterDuelScenes();
		static partial void RegisterPracticeScenes();
		static partial void RegisterLanScenes();
		static partial void RegisterDemoScenes();
		static partial void RegisterMenuPrefabs();
		static partial void RegisterDuelPrefabs();
		static partial void RegisterPracticePrefabs();
		static partial void RegisterShopPrefabs();
		static partial void RegisterLanPrefabs();
	}
}
