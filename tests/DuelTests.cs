/*
 * Drives whole duels through the game's own input and menu commands, then checks rewards, saves
 * and panels. DuelTestBase holds the shared path: FromBoard boots and opens a mode from the board,
 * StartClock leaves the intro, WaitForTriggers waits for the clock mode, and Shoot turns a body
 * part's world position into a touch flick from a trigger zone. DuelTests builds each case on that
 * path, with StoryDuel picking a wanted poster first, and reads the results from labels,
 * PlayerPrefs and CryptoPlayerPrefs. The dollar checks add the first-run wallet of 250.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The player's way into a duel or a practice, and the touches that draw, aim and shoot.</summary>
	public abstract class DuelTestBase : GameTest
	{
		/// <summary>The outlaws' draw speeds are random: the duels are played with the same draws every run.</summary>
		protected override int? Seed { get { return 7; } }

		/// <summary>
		/// done is checked before each 0.1 s step, so no time passes if it already holds. After at
		/// most the given seconds of game time, the final Assert fails the test on a timeout rather
		/// than letting it return quietly.
		/// </summary>
		protected static void WaitFor(Func<bool> done, float seconds = 20f)
		{
			for (float t = 0f; t < seconds && !done(); t += 0.1f) Run(0.1f);
			Assert.True(done());
		}

		/// <summary>Boots, opens the board and presses a RootStartLoader button, then waits for the fade.</summary>
		protected void FromBoard(string loader, Action saved = null)
		{
			Boot();
			// The saved callback runs after Boot has written the first-run save data and before
			// any menu opens, so the story map and the duel read what it writes.
			if (saved != null) saved();
			Do("BoardButton ButtonPressed");
			Run(1f);
			Do("MenuButtons " + loader);
			Run(2f);
		}

		/// <summary>Taps "click to continue" (the HUD comes in, the clock starts).</summary>
		protected static void StartClock()
		{
			Do("tap ClickToContinue");
			Do("mainController CountStartActual");
		}

		protected static void WaitForTriggers() { WaitFor(() => GeneralTools.countDownClockMode == 4); }

		protected static string At(Transform t) { return At(t.position); }

		protected static string At(Vector3 world)
		{
			Vector3 p = Camera.main.WorldToScreenPoint(world);
			// The coordinates are written with the invariant culture, so the decimal separator is
			// always a dot, whatever the machine's culture.
			return p.x.ToString(CultureInfo.InvariantCulture) + " " + p.y.ToString(CultureInfo.InvariantCulture);
		}

		/// <summary>A flick from a trigger zone (the right one unless told): touch, drag onto the target, hold, release.</summary>
		protected static void Shoot(Transform target, float hold = 0.2f, string from = "1100 100")
		{
			// The hold between the drag and the release is game time. ASlowLegShot passes a full
			// second here, while the other tests pass 0.1 or 0.2 s.
			Do("touch " + from);
			Do("drag " + At(target));
			Run(hold);
			Do("release");
		}

		protected static Transform Part(GameObject body, string name) { return body.transform.Find(name); }
		protected static int Dollars { get { return CryptoPlayerPrefs.GetInt("Enc_PlayersDollar"); } }
		protected static string Text(string panel, string label) { return Named(panel).transform.Find(label).GetComponent<UILabel>().text; }
	}

	public class DuelTests : DuelTestBase
	{
		void StoryDuel(int wanted, Action saved = null)
		{
			FromBoard("LoadStoryMapMenu", saved);
			// Each GoNext moves one poster along from the first, so wanted is the index of the
			// poster hunted; a value of 2 reaches the Wanted Alive poster.
			for (int i = 0; i < wanted; i++) Do("WantedPoster GoNext");
			Do("tap HuntButton");
			Run(2f);
			StartClock();
			WaitForTriggers();
		}

		static GameObject Outlaw() { return Find<mainBountyController>().gameObject; }

		/// <summary>Wanted alive (as the random modes may draw) takes a leg shot; dead or alive, the head.</summary>
		static string Aim() { return Find<levelManager>().isWantedAlive ? "LegL" : "Head"; }

		[Fact]
		public void StoryDuelWonByAHeadShotPaysAndKeepsTheStars()
		{
			StoryDuel(0);
			Assert.Equal("Slow Jim", Text("WantedPoster", "PosterName"));
			Assert.Equal("100", Text("WantedPoster", "PosterReward"));
			GameObject outlaw = Outlaw();
			Shoot(Part(outlaw, "Head"));
			Run(0.5f);
			Assert.True(outlaw.GetComponent<Animation>().IsPlaying("death_HEAD_1_001"));
			Assert.Same(Part(outlaw, "Head"), Named("BloodDecal(Clone)").transform.parent);
			// the death animation turns the head; the debug key B hands the pose over to the ragdoll
			Rigidbody head = Part(Find<SimpleRagdoll_SR>().ragdoll, "Head").rigidbody;
			// Nine steps of -3 degrees, each one frame of 1/30 s, turn the head at -90 degrees a
			// second. 0.4 of that is about -0.628 rad/s, just inside the range checked below.
			for (int i = 0; i < 9; i++) { Part(outlaw, "Head").Rotate(0f, -3f, 0f); Run(1f / 30f); }
			Do("key B");
			Assert.InRange(head.angularVelocity.y, -0.63f, -0.3f); // eased toward 0.4 of -90 degrees a second, in radians
			Run(8f);
			Assert.Equal("Head", Text("SuccessPanel", "Accuracy"));
			int reward = int.Parse(Text("SuccessPanel", "Reward"));
			Assert.True(reward > 150, "base 100 plus the flick and head bonus");
			// The whole reward shown must have been added to the 250 first-run dollars, and the
			// bonus label must read that reward minus the base 100.
			Assert.Equal(250 + reward, Dollars);
			Assert.Equal("(+" + (reward - 100) + ")", Text("SuccessPanel", "RewardBonus"));
			Assert.Equal(3, CryptoPlayerPrefs.GetInt("Enc_Prestige"));
			Assert.Equal("+3 Prestige", Text("SuccessPanel", "Prestige"));
			WaitFor(() => Named("SuccessPanel").activeSelf);
			Do("tap MapButton");
			Run(2f);
			Assert.Equal(3, PlayerPrefs.GetInt("0_Outlaw0"));
			Assert.Equal("StoryMap", Application.loadedLevelName);
			Assert.False(Named("SuccessPanel").activeSelf);
			NoScriptErrors();
		}

		[Fact]
		public void TheDrawingFingerKeepsAimingWhenAnEarlierFingerLifts()
		{
			StoryDuel(0);
			Vector3 head = Camera.main.WorldToScreenPoint(Part(Outlaw(), "Head").position);
			Engine.TouchDown(0, 640f, 500f);
			// Finger 1 goes down after finger 0, at the same right-hand trigger point Shoot uses.
			// Once finger 0 lifts, finger 1 is the only touch left, and it alone must carry the
			// aim onto the head.
			Engine.TouchDown(1, 1100f, 100f);
			Run(0.1f);
			Engine.TouchUp(0);
			Run(0.1f);
			Engine.TouchMove(1, head.x, head.y);
			Run(0.2f);
			Engine.TouchUp(1);
			WaitFor(() => Named("SuccessPanel").activeSelf);
			Assert.Equal("Head", Text("SuccessPanel", "Accuracy"));
		}

		[Fact]
		public void StoryDuelLostToTheOutlawShowsTheDeadPanelAndRetries()
		{
			StoryDuel(0);
			// No shot is fired, so the outlaw wins the draw; damage above 9 agrees with the 10
			// that kills in the healer test below.
			WaitFor(() => Named("FailDeadPanel").activeSelf);
			Assert.True(Find<playerCameraController>().isPlayerDead);
			Assert.True(Find<LevelScoreManager>().playerHitDamage > 9);
			int prestige = CryptoPlayerPrefs.GetInt("Enc_Prestige");
			Assert.True(prestige <= 0);
			Assert.Equal("Lost " + prestige + " Prestige", Text("FailDeadPanel", "Prestige"));
			Assert.Equal(250, Dollars);
			GameObject old = Named("mainController");
			Do("tap RetryButton");
			Run(2f);
			Assert.True(old == null);
			Assert.False(Find<playerCameraController>().isPlayerDead);
			Assert.Single(Find<levelManager>().pistolTriggerArray);
			StartClock();
			WaitForTriggers();
			Shoot(Part(Outlaw(), "Head"));
			WaitFor(() => Named("SuccessPanel").activeSelf);
			// Only one line on screen may end in Prestige, so the fail panel's loss line must not
			// still be showing beside the success line.
			Assert.Equal(new[] { "Prestige: +3 Prestige" }, Host.Game.ScreenText().Where(t => t.EndsWith(" Prestige")));

			Do("tap MapButton");
			Run(2f);
			Do("tap HuntButton");
			Run(2f);
			// The first pass leaves its pause with Escape, which lands on the main menu, and then
			// comes back into a freshly loaded duel. The second pass breaks out before Escape, so
			// Resume is tested there and must restore full speed.
			for (int i = 0; i < 2; i++)
			{
				Do("tap PauseButton");
				Run(0.5f);
				Assert.Equal(0f, Time.timeScale);
				Assert.True(Named("PausePanel").activeInHierarchy);
				if (i == 1) break;
				Do("key Escape");
				Run(3f);
				Assert.Equal("UI_MainMenu_3", Application.loadedLevelName);
				Do("BoardButton ButtonPressed");
				Do("MenuButtons LoadStoryMapMenu");
				Run(2f);
				Do("tap HuntButton");
				Run(2f);
			}
			Do("tap ResumeButton");
			Run(0.5f);
			Assert.Equal(1f, Time.timeScale);
			Assert.False(Named("PausePanel").activeSelf);
		}

		[Fact]
		public void InstantDuelWonPaysItsRandomRewardInDollars()
		{
			FromBoard("LoadInstantDuel");
			Assert.Equal(lastLoadedLevelType.instantDuel, Find<menuFlowController>().lastLoadedLevel);
			StartClock();
			WaitForTriggers();
			Shoot(Part(Outlaw(), Aim()), 0.1f);
			Run(10f);
			Assert.True(Named("SuccessInstantDuelPanel").activeSelf);
			Assert.Equal("dollarSymbol", Named("RewardType").GetComponent<UISprite>().spriteName);
			int reward = int.Parse(Text("SuccessInstantDuelPanel", "Reward"));
			// The bonus label reads like (+N), and trimming the brackets and the plus leaves N.
			// The reward minus N must equal the level's bountyReward.
			Assert.Equal(Find<levelManager>().bountyReward, reward - int.Parse(Text("SuccessInstantDuelPanel", "RewardBonus").Trim('(', '+', ')')));
			Assert.Equal(250 + reward, Dollars);
			NoScriptErrors();
		}

		[Fact]
		public void GangHuntHardDownsFourOutlawsForGold()
		{
			Boot();
			PlayerPrefs.SetInt("Acc_PistolRight", 1003);
			Do("BoardButton ButtonPressed");
			Run(1f);
			Do("MenuButtons LoadGangHuntHard");
			Run(2f);
			StartClock();
			WaitForTriggers();
			// Shot in the order they draw, the fastest first, as a player would.
			mainBountyController[] gang = UnityEngine.Object.FindObjectsOfType<mainBountyController>().OrderByDescending(b => b.randomDrawSpeed * b.bountySpeedMultiplier).ToArray();
			Transform[] heads = gang.Select(b => Part(b.gameObject, Aim())).ToArray();
			Assert.Equal(4, heads.Length);
			Shoot(heads[0], 0.1f);
			// Only the first shot is a flick from the trigger zone; the other three are plain taps
			// on each head, 0.1 s apart.
			for (int i = 1; i < 4; i++) { Run(0.1f); Do("touch " + At(heads[i])); Do("release"); }
			Run(1f);
			Assert.DoesNotContain(true, gang.Select(b => b.bountyAlive));
			Run(10f);
			Assert.True(Named("SuccessInstantDuelPanel").activeSelf);
			Assert.Equal("150", Text("SuccessInstantDuelPanel", "Reward"));
			// The gang hunt pays in gold: the first-run 1000 plus the 150 shown. The 250 dollars
			// stay untouched.
			Assert.Equal(1000 + 150, CryptoPlayerPrefs.GetInt("Enc_GC"));
			Assert.Equal(250, Dollars);
			Assert.Equal(0, CryptoPlayerPrefs.GetInt("Enc_Prestige") % 4);
			NoScriptErrors();
		}

		[Fact]
		public void StoryMapUnlocksFromSavedStarsAndWrapsNextAndPrevious()
		{
			Boot();
			// Saving stars for 1_Outlaw1 unlocks the posters up to index 2. Of the four posters,
			// only the last stays locked, which shows in its lock mesh and its black portrait.
			PlayerPrefs.SetInt("1_Outlaw1", 2);
			Do("BoardButton ButtonPressed");
			Run(1f);
			Do("MenuButtons LoadStoryMapMenu");
			Run(2f);
			wantedLevelEntry[] w = Find<menuFlowController>().wantedArray;
			Assert.Equal(new[] { false, false, false, true }, w.Select(e => e.lockedWanted));
			Assert.False(Part(w[2].gameObject, "Lock").GetComponent<MeshRenderer>().enabled);
			Assert.True(Part(w[3].gameObject, "Lock").GetComponent<MeshRenderer>().enabled);
			Assert.Equal(new[] { Color.white, Color.black }, new[] { 2, 3 }.Select(i => Part(w[i].gameObject, "Portrait").renderer.material.color));
			Assert.Same(w[1].GetComponent<wantedLevelEntryVisual>().starsArray[2], Part(w[1].gameObject, "Stars").GetComponent<MeshRenderer>().material.mainTexture);
			// From the first poster, GoPrevious wraps to the last one, which is locked and has its
			// hunt button hidden, so the tap below leaves selectedStoryLevel at 0. Three GoNext
			// then wrap to index 0 (reward 100) and go on to index 2, the Wanted Alive poster.
			Do("WantedPoster GoPrevious");
			Assert.Equal("400", Named("PosterReward").GetComponent<UILabel>().text);
			Assert.False(Named("WantedPoster").transform.Find("HuntButton").gameObject.activeSelf);
			Assert.True(Named("NoTrace").activeSelf);
			Do("tap HuntButton");
			Assert.Equal(0, PlayerPrefs.GetInt("selectedStoryLevel"));
			Do("WantedPoster GoNext");
			Assert.Equal("100", Named("PosterReward").GetComponent<UILabel>().text);
			Do("WantedPoster GoNext");
			Do("WantedPoster GoNext");
			Assert.Equal("Wanted Alive", Named("PosterHuntMode").GetComponent<UILabel>().text);
			Assert.True(Named("HuntButton").activeSelf);
			NoScriptErrors();
		}

		[Fact]
		public void KillingAWantedAliveFailsThePrerequisite()
		{
			StoryDuel(2, () => PlayerPrefs.SetInt("1_Outlaw1", 1));
			Assert.True(Find<levelManager>().isWantedAlive);
			Shoot(Part(Outlaw(), "Head"));
			WaitFor(() => Named("PrereqFailPanel").activeSelf);
			Assert.False(Named("SuccessPanel").activeSelf);
			Assert.Equal(250, Dollars);
			NoScriptErrors();
		}

		[Fact]
		public void ASlowLegShotEarnsNoStarsAndTheBestStarsAreKept()
		{
			StoryDuel(0, () => PlayerPrefs.SetInt("0_Outlaw0", 3));
			Shoot(Part(Outlaw(), "LegL"), 1f);
			Run(10f);
			// 103 is the base 100 plus a bonus of 3. Zero stars show as texture 0, and tapping Map
			// must not lower the 3 stars saved before.
			Assert.Equal("Leg", Text("SuccessPanel", "Accuracy"));
			Assert.Equal("103", Text("SuccessPanel", "Reward"));
			Assert.Equal("+0 Prestige", Text("SuccessPanel", "Prestige"));
			Assert.Same(Find<menuFlowController>().success_starTextures[0], Named("SuccessPanel").transform.Find("Stars").GetComponent<UITexture>().mainTexture);
			WaitFor(() => Named("SuccessPanel").activeSelf);
			Do("tap MapButton");
			Assert.Equal(3, PlayerPrefs.GetInt("0_Outlaw0"));
			NoScriptErrors();
		}

		[Fact]
		public void TheHealerTakesLimbHitsWhileItLastsThenTwoLimbHitsKill()
		{
			StoryDuel(0, () => { PlayerPrefs.SetInt("Acc_Health", 1); CryptoPlayerPrefs.SetInt("Enc_HealerCount", 2); });
			LevelScoreManager score = Find<LevelScoreManager>();
			playerCameraController player = Find<playerCameraController>();
			// the outlaw's bullets land on the player's boxes: left arm, right arm, leg, head, body
			Func<int, int> hit = i =>
			{
				hitBoxController hb = player.fatalityLevelHitBoxes[i].GetComponent<hitBoxController>();
				hb.StartCoroutine(hb.shotMessage(new bulletShotData()));
				return score.playerHitDamage;
			};
			// Trace: with two healers, the left-arm hit and the leg hit cost nothing and use both
			// healers up. The right arm then adds 5 and the leg another 5, which reaches 10 and
			// kills.
			Assert.Equal(0, hit(0));
			Assert.Equal(0, hit(2));
			Assert.Equal(0, GeneralTools.healerCount);
			Assert.Equal(5, hit(1));
			Assert.False(player.isPlayerDead);
			Assert.Equal(10, hit(2));
			Assert.True(player.isPlayerDead);
			WaitFor(() => Named("FailDeadPanel").activeSelf);
			Assert.Equal(0, CryptoPlayerPrefs.GetInt("Enc_HealerCount"));
			// a LAN bullet in the left arm pushes the player back at his left side
			player.AddBulletPunchToPlayer(1);
			Assert.True((player.rigidbody.accumulatedTorque - new Vector3(0f, -20f, 0f)).magnitude < 0.01f);
		}
	}
}
