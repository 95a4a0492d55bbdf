using UnityEngine;

namespace Host
{
	/// <summary>The main menu scene (0, "UI_MainMenu_3") with its settings and credits buttons and panels, the popups and the boot loader scene.</summary>
	public static partial class Game
	{
		public const int BootLoaderScene = 12;

		static partial void RegisterMenuScenes()
		{
			Engine.RegisterScene(0, "UI_MainMenu_3", BuildMainMenu);
			Engine.RegisterScene(BootLoaderScene, "AndroidObbLoader", () => Build.Obj("ObbLoader").Add<AndroidObbLoadSpecial>());
		}

		static void BuildMainMenu()
		{
			GameObject cam = Build.Obj("Main Camera", null, "MainCamera");
			cam.Add<Camera>();
			Tweened(cam).tweenTarget = cam;
			LensDirtiness dirt = cam.Add<LensDirtiness>();
			cam.Add<platformQualityManager>(p => p.lensDirtinessEffect = dirt);
			BuildEnvironment();

			GameObject menu = Build.Obj("Menu");
			GameObject rope = Build.Obj("Rope", menu);
			GameObject board = Build.Obj("Board", menu).Inactive();
			GameObject back = MenuButton("BackButton", menu, menuMode.menuRope).Inactive();
			menu.Add<mainMenuController>(m => { m.MainMenuRopeAnimation = rope.Add<Animation>(); m.backToMainMenuButton = back; m.menu_board = board; m.menu_rope = rope; });
			MenuButton("BoardButton", rope, menuMode.menuBoard);
			MenuButton("ShopButton", rope, menuMode.menuShop);
			MenuButton("CreditsButton", rope, menuMode.menuCredits).Add<PanelOpener>(o => o.prefab = "Credits");
			Build.Obj("MenuButtons", board).Add<RootStartLoader>();
			Build.Button("SettingsButton", board, null).Add<PanelOpener>(o => o.prefab = "Settings");
			BuildLanLobby(menu);
		}

		/// <summary>The credits panel: scrolls in when opened, closed by its close button (or Escape) with its tween.</summary>
		static GameObject Credits()
		{
			GameObject credits = Build.Obj("Credits");
			Tweened(credits).disableWhenFinished = true;
			credits.Add<panelEnableAndTween>();
			credits.Add<creditsManager>();
			credits.Add<creditsScroller>(s => s.textLabel = credits.Child<UILabel>("CreditsText").transform);
			Build.Button("CloseButton", credits, credits, "DestroyCreditsInstance").PlaysOut(credits);
			return credits;
		}

		/// <summary>The settings panel, with the saved values its controls read when it opens; it destroys itself on close.</summary>
		static GameObject Settings()
		{
			GameObject settings = Build.Obj("Settings");
			Tweened(settings);
			settings.Add<panelEnableAndTween>();
			settings.Add<settingsController>();
			Slider(settings, "EffectVolume", "masterEffectVolume");
			Slider(settings, "MusicVolume", "masterMusicVolume");
			CheckBox(settings, "OffsetCheck", "fingerOffsetSetting");
			CheckBox(settings, "ReticleCheck", "reticleSetting");
			CheckBox(settings, "HiddenPistolCheck", "pistolHideOnDraw");
			CheckBox(settings, "BloodCheck", "visualBloodEffects");
			CheckBox(settings, "AdsCheck", "showAdsSetting").DisableAdsSetting = true;
			CheckBox(settings, "HighQualityCheck", "highQualityRender");
			settings.Child<BoxCollider>("EnglishButton").gameObject.Add<languageSelectButton>(l => l.thisButtonLanguage = GlobalLanguageSelection.Eng);
			settings.Child<BoxCollider>("TurkishButton").gameObject.Add<languageSelectButton>(l => l.thisButtonLanguage = GlobalLanguageSelection.Tur);
			Build.Button("CloseButton", settings, settings, "DestroySettingsInstance");
			return settings;
		}

		static GameObject MenuButton(string name, GameObject parent, menuMode mode)
		{
			GameObject b = Build.Button(name, parent, null, "ButtonPressed");
			b.Add<mainMenuButtonController>(m => m.ButtonMode = mode);
			return b;
		}

		static void Slider(GameObject parent, string name, string key)
		{
			GameObject s = Build.Obj(name, parent);
			s.Add<UISlider>(u => u.value = 1f);
			s.Add<volumeSliderController>(v => v.thisSliderPrefsId = key);
		}

		static checkBoxController CheckBox(GameObject parent, string name, string key)
		{
			GameObject c = Build.Obj(name, parent);
			c.Add<UIToggle>(t => t.value = true);
			return c.Add<checkBoxController>(b => b.thisCheckboxPrefsId = key);
		}

		static partial void RegisterMenuPrefabs()
		{
			RegisterWeatherPrefabs();
			Engine.RegisterAsset("Credits", Credits);
			Engine.RegisterAsset("Settings", Settings);
			Engine.RegisterAsset("POPUP_SIMPLE_ROOT", () => Popup("POPUP_SIMPLE_ROOT"));
			Engine.RegisterAsset("POPUP_SIMPLE_SMALL_ROOT", () => Popup("POPUP_SIMPLE_SMALL_ROOT"));
			Engine.RegisterAsset("POPUP_SIMPLE_ACHIEVEMENT", () => Popup("POPUP_SIMPLE_ACHIEVEMENT"));
			Engine.RegisterAsset("POPUP_SIMPLE_LOADING", () => Popup("POPUP_SIMPLE_LOADING", 1f));
			Engine.RegisterAsset("HelpArrowTutorial", () => { GameObject a = Build.Obj("HelpArrowTutorial"); a.Add<BoxCollider>(c => c.isTrigger = true); a.Add<PopupWarningSpecial>(); return a; });
		}

		/// <summary>A popup: title, description, the rate-us button, its panel hidden until the popup shows (alpha 0), or shown
		/// as made (alpha 1) for the loading popup, which nothing raises.</summary>
		static GameObject Popup(string name, float alpha = 0f)
		{
			GameObject p = Build.Obj(name);
			p.Add<GlobalPopupActual>(g =>
			{
				g._myPanel = p.Add<UIPanel>(u => u.alpha = alpha);
				g.popupTitle = Label(p, "Title");
				g.popupDescription = Label(p, "Description");
				g.pleaseRateUsButton = Build.Obj("RateButton", p);
			});
			return p;
		}
	}

	/// <summary>A button wired in the inspector to open a panel (its On Click calls the panel's EnableSelfAndTween, which
	/// reaches a hidden panel too): a scene's panel, or else a new one from the prefab each click.</summary>
	public class PanelOpener : MonoBehaviour
	{
		public panelEnableAndTween panel;
		public string prefab;

		void OnClick()
		{
			(panel != null ? panel : NGUITools.AddChild(transform.root.gameObject, Resources.Load(prefab) as GameObject).GetComponent<panelEnableAndTween>()).EnableSelfAndTween();
		}
	}
}
