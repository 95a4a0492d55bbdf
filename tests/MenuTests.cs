/*
 * Exercises the game from its boot scene through the main menu: first-run save defaults, gifts
 * given by launch count, menu navigation, saved settings, popups and the fader's queued steps.
 * Each case drives the running game with Do commands and simulated time, then reads the results
 * from PlayerPrefs, the encrypted CryptoPlayerPrefs, MasterAudio and labels on screen. Popups
 * finds spawned popups by their prefab's clone name, so a test can tell exactly which popups of
 * one kind are open at that moment.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using ScreenFaderComponents.Enumerators;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Boot and save data, the main menu, settings, popups and the boot loader, from the host's boot scene.</summary>
	public class MenuTests : GameTest
	{
		static int Gold { get { return CryptoPlayerPrefs.GetInt("Enc_GC"); } }
		static string[] Popups(string name) { return Object.FindObjectsOfType<GlobalPopupActual>().Where(p => p.name == name + "(Clone)").Select(p => p.popupTitle.text).ToArray(); }

		[Fact]
		public void FirstRunCreatesTheSaveDataGivesTheGiftAndOpensTheMainMenuWithMusic()
		{
			Boot();
			Assert.Equal(250, CryptoPlayerPrefs.GetInt("Enc_PlayersDollar"));
			Assert.Equal(1000, Gold);
			Assert.Equal(0, CryptoPlayerPrefs.GetInt("Enc_Prestige"));
			Assert.Equal(1001, PlayerPrefs.GetInt("Acc_PistolRight"));
			Assert.Equal(1f, PlayerPrefs.GetFloat("masterMusicVolume"));
			Assert.Equal(1f, MasterAudio.PlaylistMasterVolume);
			Assert.Equal(1f, MasterAudio.MasterVolumeLevel);
			Assert.Equal(1, PlayerPrefs.GetInt("visualBloodEffects"));
			Assert.Equal(2, PlayerPrefs.GetInt("PlatformQualityLevel"));
			Assert.Equal(1, PlayerPrefs.GetInt("GamePlayCount"));
			Assert.Equal("English", PlayerPrefs.GetString("BH_Language"));
			Assert.Equal(1, PlayerPrefs.GetInt("TutorialWarnArrowShown"));
			Assert.False(GeneralTools.PremiumUser);
			Assert.Equal(new[] { "Thank You!" }, Popups("POPUP_SIMPLE_SMALL_ROOT"));
			Assert.Equal("1000", Named("GoldCoins").GetComponent<UILabel>().text);
			Assert.Equal("UI_MainMenu_3", Application.loadedLevelName);
			Assert.Equal("bh_fast", MasterAudio.CurrentPlaylistClip);
			Assert.NotNull(Named("HelpArrowTutorial(Clone)"));
			Host.Game.Boot(); // the boot scene loaded again: its new counters show the wallet too
			Assert.Equal("1000", Named("GoldCoins").GetComponent<UILabel>().text);
			NoScriptErrors();
		}

		[Fact]
		public void TheSecondGiftComesOnTheFourthLaunchOnlyInTheDevicesLanguageAndTheArrowShowsOnce()
		{
			Engine.SystemLanguage = SystemLanguage.Turkish;
			Boot();
			Assert.Equal(new[] { "Teşekkürler!" }, Popups("POPUP_SIMPLE_SMALL_ROOT"));
			var gold = new List<int> { Gold };
			// Trace: the first boot and the first two relaunches keep 1000 gold. The fourth launch
			// (i == 2) adds 1000 and shows the second gift popup in Turkish, and the last relaunch
			// keeps 2000.
			for (int i = 0; i < 4; i++) { Relaunch(); gold.Add(Gold); if (i == 2) Assert.Equal(new[] { "Teşekkürler!" }, Popups("POPUP_SIMPLE_ROOT")); }
			Assert.Equal(new[] { 1000, 1000, 1000, 2000, 2000 }, gold);
			Assert.Equal(5, PlayerPrefs.GetInt("GamePlayCount"));
			Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "HelpArrowTutorial(Clone)");
			// A sixth launch, run for only 0.5 s, shows no gift popup.
			Relaunch(0.5f);
			Assert.Empty(Popups("POPUP_SIMPLE_ROOT"));
		}

		[Fact]
		public void MainMenuModesBackButtonEscapeAndCreditsOpenedTwice()
		{
			Boot();
			Do("BoardButton ButtonPressed");
			Run(0.5f);
			Assert.True(Named("Board").activeSelf);
			Assert.True(Named("BackButton").activeSelf);
			Do("key Escape");
			Run(0.5f);
			Assert.False(Find<mainMenuController>().menu_board.activeSelf);
			Assert.False(Find<mainMenuController>().backToMainMenuButton.activeSelf);

			// Credits is opened twice, closed once with its Close button and once with Escape, so
			// both ways must take the credits text off the screen.
			for (int i = 0; i < 2; i++)
			{
				Do("tap CreditsButton");
				Transform text = Named("CreditsText").transform;
				float y = text.localPosition.y;
				Run(1f);
				Assert.True(text.localPosition.y > y);
				Assert.Equal(menuMode.menuCredits, Find<mainMenuController>().MenuModeActual);
				Do(i == 0 ? "tap CloseButton" : "key Escape");
				Run(2.1f);
				Assert.DoesNotContain(Host.Game.ScreenText(), t => t.StartsWith("CreditsText"));
			}
			Assert.Null(GameObject.Find("Credits(Clone)"));

			// With no panel open, Escape on the main menu asks the engine to quit.
			Do("key Escape");
			Run(0.1f);
			Assert.True(Engine.QuitRequested);
			NoScriptErrors();
		}

		[Fact]
		public void SettingsSaveAndApplyVolumesCheckBoxesLanguageAndQuality()
		{
			Boot();
			Do("BoardButton ButtonPressed");
			Do("tap SettingsButton");
			Run(0.5f);
			Do("EffectVolume SetEffectsVolumeLevel 0.3");
			Do("EffectVolume SaveSoundLevel");
			// The music volume is set but never saved, so it is live at 0.6 while the pref keeps
			// its first-run value of 1.
			Do("MusicVolume SetMusicVolumeLevel 0.6");
			Assert.Equal(0.3f, MasterAudio.MasterVolumeLevel);
			Assert.Equal(0.6f, MasterAudio.PlaylistMasterVolume);
			Assert.Equal(0.3f, PlayerPrefs.GetFloat("masterEffectVolume"));
			Assert.Equal(1f, PlayerPrefs.GetFloat("masterMusicVolume"));

			Do("BloodCheck SetEnableBloodEffects false");
			Do("OffsetCheck SetEnableOffset false");
			Do("HiddenPistolCheck SetEnableHiddenPistol true");
			Assert.Equal(0, PlayerPrefs.GetInt("visualBloodEffects"));
			Assert.Equal(0, PlayerPrefs.GetInt("fingerOffsetSetting"));
			Assert.Equal(1, PlayerPrefs.GetInt("pistolHideOnDraw"));

			Do("AdsCheck SetDisableAds false");
			// Two identical calls must still leave exactly one Ads Turned Off popup; the first-run
			// Thank You popup is filtered out of the check.
			Do("AdsCheck SetDisableAds false");
			Assert.False(GeneralTools.playerWantsToSeeAds);
			Assert.Equal(new[] { "Ads Turned Off" }, Popups("POPUP_SIMPLE_SMALL_ROOT").Where(t => t != "Thank You!"));
			Do("HighQualityCheck SetEnableHighQuality false");
			Run(0.5f);
			Assert.Equal(0, PlayerPrefs.GetInt("highQualityRender"));
			Assert.Contains("Graphics Quality", Popups("POPUP_SIMPLE_ROOT"));

			Do("tap TurkishButton");
			Assert.Equal("Turkish", PlayerPrefs.GetString("BH_Language"));
			Assert.Equal("Teşekkürler!", ScriptLocalization.Get("ThankYou"));
			Do("tap EnglishButton");
			Assert.Equal("Thank You!", ScriptLocalization.Get("ThankYou"));

			Do("tap CloseButton");
			Run(1f);
			Assert.Null(GameObject.Find("Settings(Clone)"));
			Do("tap SettingsButton");
			Run(0.5f);
			Assert.Equal(0.3f, Named("EffectVolume").GetComponent<UISlider>().value);
			Assert.False(Named("BloodCheck").GetComponent<UIToggle>().value);
			// The quality is checked after a relaunch, where both the quality level and
			// PlatformQualityLevel have gone from the first-run 2 to 0.
			Relaunch();
			Assert.Equal(0, QualitySettings.GetQualityLevel());
			Assert.Equal(0, PlayerPrefs.GetInt("PlatformQualityLevel"));
			NoScriptErrors();
		}

		[Fact]
		public void RateUsPaysTwoHundredFiftyGoldOnceAndPopupsCloseAndLoadingPopupsGo()
		{
			Boot();
			for (int i = 0; i < 2; i++)
			{
				// Each pass opens a rate popup that stops time, answers RATED and closes the
				// popup, then lets 3.1 s pass. Two payments would make 1500 gold, so the final
				// 1250 proves the 250 was paid only once.
				GlobalPopup.SimplePopupInstance("Rate", "us", true, 0f, true, false);
				Run(0.1f);
				Assert.Equal(0f, Time.timeScale);
				Do("answer RATED");
				Do("POPUP_SIMPLE_ROOT(Clone) RateButtonClicked");
				Do("POPUP_SIMPLE_ROOT(Clone) DestroyPopupInstance");
				Assert.Equal(1f, Time.timeScale);
				Run(3.1f);
			}
			Assert.Equal(1250, Gold);
			Assert.Equal("1250", Named("GoldCoins").GetComponent<UILabel>().text);

			GlobalPopup.SimplePopupInstanceAchievement("Sharpshooter", "well done", 0f, false, true);
			GlobalPopup.SimpleLoadingPopup("", "Loading...", true, false, true);
			Run(0.1f);
			Assert.Single(Popups("POPUP_SIMPLE_ACHIEVEMENT"));
			Assert.Contains("Description: Loading...", Host.Game.ScreenText());
			// 1.6 s after it opened, the loading popup is gone, while the achievement popup stays
			// until the story map has loaded.
			Run(1.5f);
			Assert.Empty(Popups("POPUP_SIMPLE_LOADING"));
			Find<menuFlowController>().LoadStoryMapMenu();
			Run(4f);
			Assert.Empty(Popups("POPUP_SIMPLE_ACHIEVEMENT"));
		}

		[Fact]
		public void BootLoaderOpensSceneOne()
		{
			Do("load " + Host.Game.BootLoaderScene);
			Run(0.2f);
			Assert.Equal(1, Application.loadedLevel);
		}

		class Steps : MonoBehaviour
		{
			public readonly List<string> log = new List<string>();
			/// <summary>
			/// Logs its start and waits 0.2 s, then either throws before logging its end or logs
			/// its end.
			/// </summary>
			public IEnumerator Step(string name, bool fail)
			{
				log.Add(name + " starts");
				yield return new WaitForSeconds(0.2f);
				if (fail) throw new System.InvalidOperationException(name);
				log.Add(name + " ends");
			}
		}

		[Fact]
		public void FaderStepsRunOneAfterAnotherBetweenTheFadesAndAFailingStepDoesNotStopTheChain()
		{
			Steps s = new GameObject("steps").AddComponent<Steps>();
			// Queued run: fade out for 0.1 s, fade in for 0.3 s, then steps a, b and c of 0.2 s
			// each, one after another, then fade out for 0.3 s. That is 1.3 s in all, inside the
			// 1.4 s run below.
			Fader.Instance.FadeOut(0.1f).FadeIn(0.3f).StartCoroutine(s, s.Step("a", false)).StartCoroutine(s, s.Step("b", true))
				.StartCoroutine(s, s.Step("c", false)).FadeOut(0.3f);
			Run(0.2f);
			// At 0.2 s the fade-in is still running, so no step has started yet.
			Assert.Empty(s.log);
			Run(1.2f);
			Assert.Equal(new[] { "a starts", "a ends", "b starts", "c starts", "c ends" }, s.log);
			Assert.Equal(FadeState.Out, Fader.Instance.State);
		}
	}
}
