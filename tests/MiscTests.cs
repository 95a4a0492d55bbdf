/*
 * Covers the game's side systems: rewarded and interstitial ads, prestige milestone rewards,
 * weather environments, and three demo scenes (the save system, the ragdoll and the flick
 * prototype). Tests drive the engine with Do commands and simulated time, then check the gold,
 * PlayerPrefs, the sounds played and which objects exist. The OnGUI demos are pressed through
 * Click, which turns GUI coordinates into touch positions, while Count and Exists look up spawned
 * clones by name across every Transform.
 */
using System.Linq;
using ChartboostSDK;
using SimpleRagdoll;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Tests
{
	/// <summary>Ads, prestige achievements, weather, the save-system demo, the ragdoll demo and the flick prototype.</summary>
	public class MiscTests : GameTest
	{
		static int Gold { get { return CryptoPlayerPrefs.GetInt("Enc_GC"); } }
		static string[] Achievements() { return Object.FindObjectsOfType<GlobalPopupActual>().Where(p => p.name == "POPUP_SIMPLE_ACHIEVEMENT(Clone)").Select(p => p.popupDescription.text).ToArray(); }
		// A tap on an OnGUI button, given in GUI coordinates (y from the top).
		static void Click(float x, float y) { Do("touch " + x + " " + (720 - y)); Do("release"); }
		static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }
		static bool Exists(string name) { return Count(name) > 0; }

		// ---- 14 ads ----

		[Fact]
		public void RewardedVideoEnablesTheButtonAndPaysItsGoldOnce()
		{
			Boot();
			UIButton button = Named("ShowMeAdButton").GetComponent<UIButton>();
			Assert.False(button.isEnabled);
			Do("tap ShowMeAdButton");
			Assert.False(Named("AdLoadingPopup").activeSelf);
			Advertisement.TestMakeReady("rewardedVideo");
			// 8.5 s covers one poll after TestMakeReady, so the button turns on.
			Run(8.5f);
			Assert.True(button.isEnabled);
			int gold = Gold;
			Do("tap ShowMeAdButton");
			Assert.Equal(gold + 50, Gold);
			// After paying 50 gold, the button root hides for a cooldown. 10.5 s later it is shown
			// again but stays disabled until a poll finds a new ad.
			Assert.Equal(0f, Named("ShowMeAdButtonRoot").GetComponent<UIPanel>().alpha);
			Run(10.5f);
			Assert.Equal(1f, Named("ShowMeAdButtonRoot").GetComponent<UIPanel>().alpha);
			Assert.False(button.isEnabled);
			Advertisement.TestMakeReady("rewardedVideo");
			Run(8.5f);
			Do("tap ShowMeAdButton");
			// Waits up to 11 s for the cooldown to end before the ad is made ready, so the 7 s
			// below count from the cooldown's end.
			for (int i = 0; i < 110 && Named("ShowMeAdButtonRoot").GetComponent<UIPanel>().alpha < 1f; i++) Run(0.1f);
			Advertisement.TestMakeReady("rewardedVideo");
			Run(7f);
			Assert.False(button.isEnabled); // one poll every 8 s from the cooldown's end
			Do("ShowMeAdButton HideButton");
			Do("ShowMeAdButton ShowButton");
			Assert.True(button.transform.Find("Icon").GetComponent<UISprite>().enabled);
			NoScriptErrors();
		}

		[Fact]
		public void ACompletedChartboostVideoPaysOnce()
		{
			Boot();
			Chartboost.TestMakeRewardedVideoReady(CBLocation.Default, 25);
			Run(8.5f);
			int gold = Gold;
			Do("tap ShowMeAdButton");
			Assert.Equal(gold + 25, Gold);
		}

		[Fact]
		public void InterstitialComesOnLoadOnlyPastTheDuelCountAndWhenAdsAreWanted()
		{
			Boot();
			Advertisement.TestMakeReady("video");
			// Trace: at a duel count of 4 the video is not shown and stays ready. At 6 it is still
			// held back while ads are unwanted. Once ads are wanted again it is shown and used up,
			// and the count resets to 0.
			GeneralTools.SinglePlayerDuelCount = 4;
			Do("load 0");
			Assert.True(Advertisement.IsReady("video"));
			GeneralTools.SinglePlayerDuelCount = 6;
			GeneralTools.playerWantsToSeeAds = false;
			Do("load 0");
			Assert.True(Advertisement.IsReady("video"));
			GeneralTools.playerWantsToSeeAds = true;
			Do("load 0");
			Assert.False(Advertisement.IsReady("video"));
			Assert.Equal(0, GeneralTools.SinglePlayerDuelCount);
		}

		// ---- 16 prestige achievements ----

		[Fact]
		public void EarningPrestigeOverAMilestonePaysItsGoldAndShowsThePopupOnce()
		{
			Boot();
			int gold = Gold;
			// 102 passes the 100 milestone and pays 100 gold. The further 3 bring the total to
			// 105, which must neither pay nor show the popup again.
			GeneralTools.AddPrestige(102);
			Run(1f);
			GeneralTools.AddPrestige(3);
			Run(1f);
			Assert.Equal(gold + 100, Gold);
			Assert.Equal(new[] { "You reached 100 prestige and earned 100 gold coins!" }, Achievements());
			NoScriptErrors();
		}

		[Fact]
		public void AMilestoneCountsOnlyWithinTenAboveItAndNotOnALoss()
		{
			Boot();
			int gold = Gold;
			// Trace from 0: 195, then 215, more than ten above 200, pays nothing. 205 reached by a
			// loss pays nothing. The total then drops to 195, and the gain of 10 to 205, within
			// ten of 200, pays 200.
			GeneralTools.AddPrestige(195);
			GeneralTools.AddPrestige(20);
			GeneralTools.AddPrestige(-10);
			Assert.Equal(gold, Gold);
			GeneralTools.AddPrestige(-10);
			GeneralTools.AddPrestige(10);
			Assert.Equal(gold + 200, Gold);
		}

		// ---- 17 weather ----

		[Fact]
		public void HurricaneBringsSkyLightWindRainFogDropsOnTheLensAndThunder()
		{
			Boot();
			mainSceneryEnvironmentController env = Find<mainSceneryEnvironmentController>();
			env.randomEnvironment = false;
			MasterAudio.PlayedSounds.Clear();
			Do("Environment SetEnvironment 2");
			Assert.Equal(2, PlayerPrefs.GetInt("CurrentEnvironmentModeId"));
			Assert.True(Exists("hurricaneSky(Clone)") && Exists("windNormal(Clone)"));
			Assert.Same(env.transform, Named("rainySun(Clone)").transform.parent);
			Assert.Equal((Color)new Color32(40, 43, 45, 255), RenderSettings.fogColor);
			Assert.Equal(env.ambientRainy, RenderSettings.ambientLight);
			Assert.Contains("Tornado", MasterAudio.PlayedSounds);
			Run(12f);
			Assert.Contains("thunderClap", MasterAudio.PlayedSounds);
			GameObject rain = Named("rainHurricane(Clone)");
			Assert.Contains(rain.renderer.material.GetTexture("_MainTex"), rain.GetComponent<rainAnimate>().frames);
			Transform drops = Named("rainGenerator(Clone)").transform;
			Assert.Same(Camera.main.transform, drops.parent);
			Assert.Contains(drops.GetComponentsInChildren<camDropUvSelection>(), d => d.name.StartsWith("rainDropAutoUvOffset"));
			NoScriptErrors();
		}

		[Fact]
		public void ASkiMaskKeepsRainOffTheLens()
		{
			Boot();
			PlayerPrefs.SetInt("Acc_head", 3001);
			Find<mainSceneryEnvironmentController>().randomEnvironment = false;
			int rain = Count("rainSlow(Clone)"), lens = Count("rainGenerator(Clone)");
			// Environment 4 adds one slow rain but, with Acc_head saved as 3001 beforehand, no
			// lens-drop generator.
			Do("Environment SetEnvironment 4");
			Assert.Equal(rain + 1, Count("rainSlow(Clone)"));
			Assert.Equal(lens, Count("rainGenerator(Clone)"));
			NoScriptErrors();
		}

		// ---- 18 the save-system demo ----

		[Fact]
		public void SaveDemoSavesTheEditedValuesToASlotAndLoadsThemBackIntoTheShownPanel()
		{
			Boot();
			Do("load " + Host.Game.SaveDemoScene);
			Transform cube = Named("Cube").transform;
			// the Int slider runs from x 50 to 210 (0 to 500) at y 405; the String field lies at GUI y 381
			Do("touch 60 405");
			// Dragged from x 60 to 130 on the slider that runs from 50 to 210, the value ends at
			// (130 − 50) / 160 × 500 = 250.
			Do("drag 130 405");
			Do("release");
			Click(100, 381);
			Do("type hello");
			Do("key RightArrow");
			Run(0.1f);
			Click(129, 24);
			// A tap at x 180 gives (180 − 50) / 160 × 500 = 406.25, which the screen shows as 406.
			Do("touch 180 405");
			Do("release");
			Click(100, 381);
			Do("type bye");
			Do("key UpArrow");
			Run(0.1f);
			Click(101, 24);
			Click(665 + 108 + 11, 24);
			Assert.Equal(new Vector3(0.02f, 0f, 0f), cube.position);
			string[] screen = Host.Game.ScreenText().ToArray();
			// The labels show the slot's values, 250 and hello, while the edit widgets keep 406
			// and bye.
			Assert.Contains("GUI.Label: Int: 250", screen);
			Assert.Contains("GUI.Label: String: hello", screen);
			Assert.Contains("GUI.Label: 406", screen);
			Assert.Contains("GUI.TextField: bye", screen);
			NoScriptErrors();
		}

		// ---- 19 the ragdoll demo ----

		[Fact]
		public void RagdollDemoHeadShotAndSlowMotion()
		{
			Boot();
			Do("load " + Host.Game.RagdollDemoScene);
			Transform head = Find<GuiControl>().head;
			Vector3 from = Named("Main Camera").transform.position;
			Click(80, 375);
			Run(0.1f);
			Assert.True(head.root.GetComponentInChildren<KinematicRagdoll_SR>().ragdolled);
			Assert.False(head.rigidbody.isKinematic);
			Assert.Equal(4000f, head.rigidbody.accumulatedForce.magnitude, 1);
			// A positive dot product with the camera-to-head direction means the 4000 push points
			// away from the camera.
			Assert.True(Vector3.Dot(head.rigidbody.accumulatedForce, head.position - from) > 0f);
			Assert.True(head.audio.isPlaying && head.GetComponentInChildren<ParticleSystem>().isPlaying);
			Click(135, 115);
			Assert.Equal(0.3f, Time.timeScale);
			Click(135, 115);
			Assert.Equal(1f, Time.timeScale);
			NoScriptErrors();
		}

		[Fact]
		public void CannonBallFliesToTheCalfAndKnocksTheSkeletonIntoRagdoll()
		{
			Boot();
			Do("load " + Host.Game.RagdollDemoScene);
			Click(40, 75);
			Run(0.5f);
			Transform calf = Find<GuiControl>().calf;
			Assert.True(calf.root.GetComponentInChildren<KinematicRagdoll_SR>().ragdolled);
			Assert.Equal(30f, calf.GetComponent<KillByTouch_SR>().collisionMass);
			Assert.Equal(20f, calf.rigidbody.velocity.magnitude, 1);
			Assert.True(Named("CannonBall").rigidbody.useGravity);
			// the spawned skeleton's calf, set free, falls onto a static rock
			calf = Named("Ragdoll(Clone)").transform.Find("hips/thigh/calf");
			// The rock has a collider but no Rigidbody. The calf, made non-kinematic and sent down
			// at 5 m/s from 1 m above the rock, must hit it within the half second run.
			new GameObject("Rock").AddComponent<BoxCollider>().transform.position = calf.position + Vector3.down;
			calf.rigidbody.isKinematic = false;
			calf.rigidbody.velocity = Vector3.down * 5f;
			Run(0.5f);
			Assert.True(calf.root.GetComponent<KinematicRagdoll_SR>().ragdolled);
			NoScriptErrors();
		}

		[Fact]
		public void RespawnReplacesTheSpawnedSkeletonAndARagdolledOneComesBackAfterFourSeconds()
		{
			Boot();
			Do("load " + Host.Game.RagdollDemoScene);
			GameObject first = Named("Ragdoll(Clone)");
			Click(135, 75);
			GameObject second = Named("Ragdoll(Clone)");
			Assert.True(first == null && second != first);
			Rigidbody ball = Named("CannonBall").rigidbody;
			// Instead of using the cannon button, the ball is aimed straight at the new skeleton's
			// calf at 20 m/s.
			ball.velocity = (second.transform.Find("hips/thigh/calf").position - ball.transform.position).normalized * 20f;
			Run(1f);
			Assert.True(second.GetComponent<KinematicRagdoll_SR>().ragdolled);
			// 1 + 3.5 = 4.5 s after the shot, past the four seconds, the ragdolled skeleton has
			// been replaced by a fresh one that is not ragdolled.
			Run(3.5f);
			Assert.True(second == null);
			Assert.False(Named("Ragdoll(Clone)").GetComponent<KinematicRagdoll_SR>().ragdolled);
			NoScriptErrors();
		}

		// ---- 20 the flick prototype ----

		[Fact]
		public void AFlickShootsAndUpdatesScoreFpsAndTheDebugOverlay()
		{
			Boot();
			Do("load " + Host.Game.FlickScene);
			Run(2f);
			Do("touch 640 150");
			// The drag climbs from y 150 to 600 in nine moves of 50 pixels, then releases.
			for (int y = 200; y <= 600; y += 50) Do("drag 640 " + y);
			Do("release");
			Run(3f);
			Assert.True(Exists("FlickBullet(Clone)"));
			Assert.Matches(@"^Game Score:0\nDraw Speed:0\.[0-9]+ s$", Named("Score").GetComponent<GUIText>().text);
			Assert.Equal("30 fps", Named("FPS").GetComponent<GUIText>().text);
			Assert.True(Named("FlickArea").transform.Find("point0") != null);
			flickDataSS f = Find<flickDataSS>();
			// curveIntensity is recomputed from the flick's two distances with the same
			// GeneralTools.Remap call and compared to four decimal places.
			Assert.Equal(GeneralTools.Remap(f.mpToEpDistance - f.spToMpDistance, -0.3f, 0.4f, -1f, 1f), f.curveIntensity, 4);
			NoScriptErrors();
		}
	}
}
