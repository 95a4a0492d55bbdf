/*
 * Drives the practice and tutorial scenes through the shared test harness and checks what the
 * player would see. Timed practice polls for whichever target is standing, shoots it and checks
 * that it drops, then waits for the finished panel, the speed bonus and the payout. Free practice
 * shoots every bottle and checks that a fresh set appears. The tutorial test walks its steps with
 * the buttons.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class PracticeTests : DuelTestBase
	{
		/// <summary>
		/// Returns the first practice target with targetActive set, or null when none is up, so
		/// callers poll it rather than holding one reference.
		/// </summary>
		static practiceTargetController Standing() { return UnityEngine.Object.FindObjectsOfType<practiceTargetController>().FirstOrDefault(t => t.targetActive); }

		/// <summary>
		/// Loads timed practice from the board, passing the optional saved action on to FromBoard,
		/// and starts the clock. It returns a second Standing() lookup, so it gives whatever target
		/// is up at that moment.
		/// </summary>
		practiceTargetController TimedPractice(Action saved = null)
		{
			FromBoard("LoadPracticeTimed", saved);
			StartClock();
			WaitFor(() => Standing() != null, 5f);
			return Standing();
		}

		[Fact]
		public void TimedPracticeCountsTheTargetsShotAndPaysTheBonusWhenTheClockEnds()
		{
			// Stores 1002 under Acc_PistolLeft before the scene loads, so the left hand has a
			// pistol for the third shot.
			TimedPractice(() => PlayerPrefs.SetInt("Acc_PistolLeft", 1002));
			// Three targets in turn: flick times are 0.2, 0.5 and 0.2 seconds, and only the third
			// shot starts from 180 100.
			for (int i = 0; i < 3; i++)
			{
				WaitFor(() => Standing() != null, 5f);
				Run(0.3f);
				practiceTargetController target = Standing();
				// a slow flick between two quick ones, the last by the left hand: the fastest stays the right hand's
				Shoot(target.transform.Find("Head"), i == 1 ? 0.5f : 0.2f, i < 2 ? "1100 100" : "180 100");
				Run(1.5f);
				// A dropped target is inactive, its head collider is off and it lies rotated 90
				// degrees about x.
				Assert.False(target.targetActive);
				Assert.False(target.transform.Find("Head").GetComponent<Collider>().enabled);
				Assert.Equal(Quaternion.Euler(90f, 0f, 0f), target.transform.localRotation);
			}
			// The score is read before the clock runs out, so it holds only the speed bonuses.
			int score = LevelScoreManager.practiceTargetScore;
			Assert.True(score >= 3, "a speed bonus for each target shot within two seconds");
			Assert.False(Named("PracticeFinishedPanel").activeSelf);
			// Allows up to 30 seconds of game time for the clock to end and the panel to open.
			WaitFor(() => Named("PracticeFinishedPanel").activeSelf, 30f);
			Assert.Equal(Find<levelManagerPractice>().fastestFlickTime.ToString("0.000"), Text("PracticeFinishedPanel", "FastestFlickTime"));
			// The 0.5 second flick is excluded here, and either 0.2 second flick is below 0.3.
			Assert.True(Find<levelManagerPractice>().fastestFlickTime < 0.3f, "the right hand's flick, the faster one");
			Assert.Equal(score.ToString(), Text("PracticeFinishedPanel", "RewardBonus"));
			// The reward is added to the 250 dollars the player starts with, so a score of 3
			// leaves 253.
			Assert.Equal(250 + score, Dollars);
			NoScriptErrors();
		}

		[Theory]
		[InlineData(3)]
		[InlineData(4)]
		public void FreePracticeSetsUpTheBottlesAgainOnceAllAreShot(int targets)
		{
			Boot();
			Do("BoardButton ButtonPressed");
			Run(1f);
			Do("MenuButtons LoadPracticeFree");
			// the scene may ask for more bottles than it has spots (3)
			for (int i = 0; i < 60 && Find<levelManagerPractice>() == null; i++) Run(1f / 30f);
			Assert.Empty(UnityEngine.Object.FindObjectsOfType<explodeGlassShards>());
			// Set before the clock starts; both 3 and 4 must still give exactly three bottles.
			Find<levelManagerPractice>().countOfTargets = targets;
			Run(2f);
			StartClock();
			Run(1f);
			explodeGlassShards[] bottles = UnityEngine.Object.FindObjectsOfType<explodeGlassShards>();
			Assert.Equal(3, bottles.Length);
			foreach (explodeGlassShards b in bottles)
			{
				Do("touch 1100 100");
				// Each bottle is hit by dragging from 1100 100 to a point 1.4 units above it, then
				// releasing.
				Do("drag " + At(b.transform.position + Vector3.up * 1.4f));
				Run(0.2f);
				Do("release");
				Run(1.8f);
			}
			// Three bottles give 6, so each bottle scores 2.
			Assert.Equal(6, LevelScoreManager.practiceTargetScore);
			Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<explodeGlassShards>().Count(b => !bottles.Contains(b)));
			Run(1f);
			// A destroyed Unity object compares equal to null, so this checks that every
			// first-round bottle is gone.
			Assert.True(bottles.All(b => b == null));
			Assert.Equal(3, Find<levelManagerPractice>().staticTargetsLeft);
			// Free practice keeps going after a round, so no finished panel appears.
			Assert.False(Named("PracticeFinishedPanel").activeSelf);
			NoScriptErrors();
		}

		[Fact]
		public void ShootingTutorialStartsByItselfAndWalksItsThreeStepsWithNextPreviousAndShowAgain()
		{
			FromBoard("LoadTutorialShooting");
			tutorialMainFlow flow = Find<tutorialMainFlow>();
			Assert.Equal("Step 1", Named("TutorialStepName").GetComponent<UILabel>().text);
			Assert.False(Named("PrevStepButton").activeSelf);
			Assert.False(flow.offHandPistolRoot.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
			Assert.False(flow.navigateStepButtons.activeSelf);
			// Step 1 shows no navigation until it has played for a while; 24 seconds is enough for
			// Next to appear at normal time scale.
			Run(24f);
			Assert.True(Named("NextStepButton").activeSelf);
			Assert.Equal(1f, Time.timeScale);
			Do("tap NextStepButton");
			Assert.Equal(2, flow.tutorialStep);
			Assert.True(flow.prevButton.activeSelf);
			Assert.True(flow.offHandPistolRoot.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
			Do("TutorialFlow GoNextStep");
			// The second call leaves the step at 3, so stepping stops at the last step and the
			// Next button hides.
			Do("TutorialFlow GoNextStep");
			Assert.Equal(3, flow.tutorialStep);
			Assert.False(flow.nextButton.activeSelf);
			Assert.False(flow.mainPistolRoot.GetComponentInChildren<SkinnedMeshRenderer>().enabled);
			Assert.True(flow.offHandPistolRoot.GetComponent<pistolTrigger>().triggerActive);
			Run(28f);
			Do("tap PrevStepButton");
			Assert.Equal(2, flow.tutorialStep);
			Run(24f);
			// Show Again replays the current step, 2, with its navigation buttons hidden again.
			Do("tap ShowAgainButton");
			Assert.Equal(2, flow.tutorialStep);
			Assert.False(flow.navigateStepButtons.activeSelf);
			Assert.Equal("Step 2", flow.tutorialStepName.text);
			NoScriptErrors();
		}

		[Fact]
		public void OnlyVitalZonesDropAMovingTargetAndALateShotEarnsNoBonus()
		{
			practiceTargetController target = TimedPractice();
			// The left arm is not a vital zone, so the target stays up and scores nothing.
			Shoot(target.transform.Find("ArmL"), 0.2f);
			Run(1f);
			Assert.True(target.targetActive);
			Assert.Equal(0, LevelScoreManager.practiceTargetScore);
			Run(1.5f);
			Shoot(target.transform.Find("Abdomen"), 0.2f);
			// The abdomen hit drops the target, but it comes about 2.5 seconds after the target
			// stood, past the two-second bonus window, so the score stays 0.
			Run(1.5f);
			Assert.False(target.targetActive);
			Assert.Equal(0, LevelScoreManager.practiceTargetScore);
			NoScriptErrors();
		}
	}
}
