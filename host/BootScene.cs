/*
 * Builds the boot scene's single root tagged ROOTDATACONTROLLER: an NGUI UI Root with its camera
 * and popup, the currency counters, the in-game HUD, an ad panel and five result panels, with the
 * game's controllers added to the root itself. Each controller gets its references in the lambda
 * passed to Add, so every object a lambda reads is built before that Add call. Every result panel
 * comes from ResultPanel and Tweened, and every one of their buttons from ResultButton. The ad and
 * achievement parts come last, from BuildAdsAndAchievements.
 */
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The boot scene: the kept root tagged ROOTDATACONTROLLER with the game's persistent controllers and the NGUI
	/// objects their fields read (counters, result panels), and the main menu's loader.
	/// </summary>
	public static partial class Game
	{
		static partial void BuildBoot()
		{
			// Engine.LoadLevelNow only destroys parentless objects that are not marked kept, so if
			// root is kept, every object built below it survives a scene load.
			GameObject root = Build.Obj("Root", null, "ROOTDATACONTROLLER");
			root.Add<musicDontDestroy>();
			GameObject ui = Build.Obj("UI Root", root);
			ui.Add<UIRoot>();
			GameObject uiCam = Build.Obj("UICamera", ui);
			uiCam.Add<Camera>();
			uiCam.Add<UICamera>();
			ui.Add<GlobalPopup>();

			// This is built by hand rather than through Counter because moneyGuiManager takes the
			// healer sprite object as healerRoot, with the count label as its child.
			GameObject counters = Build.Obj("Counters", ui);
			GameObject healer = Build.Obj("Healer", counters);
			healer.Add<UISprite>();
			GameObject healerCount = Build.Obj("HealerCount", healer);
			healerCount.Add<UILabel>(); healerCount.Add<UIPlayTween>();
			root.Add<moneyGuiManager>(m =>
			{
				m.goldCoinsLabel = Counter("GoldCoins", counters);
				m.dollarLabel = Counter("Dollars", counters);
				m.prestigeLabel = Counter("Prestige", counters);
				m.healerRoot = healer;
			});

			GameObject interscene = Build.Obj("MainMenuButton", ui);
			interscene.Add<escapeKeyGotoMainMenu>();
			GameObject hud = Build.Obj("InGameHud", ui);

			// before menuFlowController: its Start creates the saved volumes that menuFlowController.Start applies
			root.Add<RootGameDataSaveLoad>(r =>
			{
				// The gold and dollar labels sit under the in-game HUD, while the two popups sit
				// directly under the UI root.
				r.goldCoinLabel = hud.Child<UILabel>("GoldLabel");
				r.dollarsLabel = hud.Child<UILabel>("DollarLabel");
				r.visitBankScreenQuestion = ui.Child<TweenPosition>("VisitBankQuestion");
				r.thankYouScreenPopup = ui.Child<TweenPosition>("ThankYouPopup");
				r.RootNGUIforInstances = ui;
			});

			GameObject ad = Build.Obj("ShowMeAdPanel", ui);
			menuFlowController flow = root.Add<menuFlowController>(f =>
			{
				f.intersceneMainMenuButton = interscene;
				f.inGameHud = hud;
				f.MainNguiGo = ui;
				f.ShowMeAdPanel = ad.Add<UIPanel>();
				f.success_starTextures = new[] { new Texture2D(2, 2), new Texture2D(2, 2), new Texture2D(2, 2), new Texture2D(2, 2) };
				// Every result panel is filled the same way. Each button's strings name the
				// menuFlowController functions it sends, in order, and only the success panel's
				// map button sends two: AssignWonGameScoreActual, then LoadStoryMapMenu.
				GameObject success = ResultPanel("SuccessPanel", ui, out f.successTweener);
				f.success_flicktime = Label(success, "FlickTime"); f.success_accuracy = Label(success, "Accuracy");
				f.success_reward = Label(success, "Reward"); f.success_rewardBonus = Label(success, "RewardBonus");
				f.success_prestige = Label(success, "Prestige"); f.success_stars = success.Child<UITexture>("Stars");
				ResultButton(success, root, "RetryButton", "ReloadLevelActual");
				ResultButton(success, root, "MapButton", "AssignWonGameScoreActual", "LoadStoryMapMenu");
				GameObject instant = ResultPanel("SuccessInstantDuelPanel", ui, out f.successInstantDuelTweener);
				f.instantDuel_flicktime = Label(instant, "FlickTime"); f.instantDuel_accuracy = Label(instant, "Accuracy");
				f.instantDuel_reward = Label(instant, "Reward"); f.instantDuel_rewardBonus = Label(instant, "RewardBonus");
				f.instantDuel_prestige = Label(instant, "Prestige"); f.instantDuel_stars = instant.Child<UITexture>("Stars");
				f.instantDuel_RewardType = instant.Child<UISprite>("RewardType");
				ResultButton(instant, root, "RetryButton", "ReloadLevelActual");
				ResultButton(instant, root, "MenuButton", "LoadMainMenu");
				GameObject practice = ResultPanel("PracticeFinishedPanel", ui, out f.practiceFinishedTweener);
				f.practice_fstflicktime = Label(practice, "FastestFlickTime"); f.practice_rewardBonus = Label(practice, "RewardBonus");
				ResultButton(practice, root, "RetryButton", "ReloadLevelActual");
				ResultButton(practice, root, "MenuButton", "LoadMainMenu");
				GameObject dead = ResultPanel("FailDeadPanel", ui, out f.failDeadTweener);
				f.dead_failPrestige = Label(dead, "Prestige");
				ResultButton(dead, root, "RetryButton", "ReloadLevelActual");
				ResultButton(dead, root, "MenuButton", "LoadMainMenu");
				GameObject prereq = ResultPanel("PrereqFailPanel", ui, out f.prereqFailTweener);
				f.prereq_failPrestige = Label(prereq, "Prestige");
				ResultButton(prereq, root, "RetryButton", "ReloadLevelActual");
				ResultButton(prereq, root, "MapButton", "LoadStoryMapMenu");
			});
			// The loader is added after menuFlowController, so it is linked through flow here
			// rather than inside that lambda.
			flow.gameLevelLoader = root.Add<wantedLevelLoader>(w => w.sceneryPrefabs = new Object[] { Resources.Load("scenery01"), Resources.Load("scenery02") });
			root.Add<LanguageLocalizationManager>();
			// This call has to follow the menuFlowController lambda, because that lambda is the
			// only place flow.ShowMeAdPanel is set.
			BuildAdsAndAchievements(root, flow.ShowMeAdPanel);
		}

		static GameObject Counter(string name, GameObject parent)
		{
			GameObject go = Build.Obj(name, parent);
			go.Add<UILabel>();
			go.Add<UIPlayTween>();
			return go;
		}

		/// <summary>
		/// Takes the parent first and the name second, the reverse of Counter and ResultPanel.
		/// </summary>
		static UILabel Label(GameObject parent, string name) { return parent.Child<UILabel>(name); }

		/// <summary>A panel played in by a UIPlayTween (a position tween on the same object); the returned object starts hidden.</summary>
		static GameObject ResultPanel(string name, GameObject parent, out UIPlayTween tween)
		{
			GameObject panel = Build.Obj(name, parent);
			tween = Tweened(panel);
			return panel;
		}

		/// <summary>A result panel's button: it sends its functions to the root's menuFlowController and plays the panel
		/// out, which hides it.</summary>
		static void ResultButton(GameObject panel, GameObject root, string name, params string[] functions)
		{
			Build.Button(name, panel, root, functions).PlaysOut(panel);
		}

		public static UIPlayTween Tweened(GameObject go)
		{
			// The panel slides from (0, -800, 0) to zero in 0.3 seconds. The tween starts
			// disabled, so it does not run until the UIPlayTween plays it.
			go.Add<TweenPosition>(t => { t.from = new Vector3(0f, -800f, 0f); t.to = Vector3.zero; t.duration = 0.3f; t.enabled = false; });
			return go.Add<UIPlayTween>();
		}
	}
}
