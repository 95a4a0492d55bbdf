using UnityEngine;

namespace Host
{
	/// <summary>Practice timed (5) and free (6) with their wooden targets and bottles, and the shooting tutorial (11).</summary>
	public static partial class Game
	{
		static partial void RegisterPracticeScenes()
		{
			Engine.RegisterScene(5, "Practice_Timed", () => BuildPractice(true));
			Engine.RegisterScene(6, "Practice_Free", () => BuildPractice(false));
			Engine.RegisterScene(11, "Tutorial_Shooting", BuildTutorial);
		}

		static partial void RegisterPracticePrefabs()
		{
			Engine.RegisterAsset("WoodTarget", WoodTarget);
			Engine.RegisterAsset("Bottle", Bottle);
			Engine.RegisterAsset("GlassShards", () => { GameObject g = Build.Obj("GlassShards"); g.Add<MeshRenderer>(); return g; });
		}

		/// <summary>The practice controller on the object tagged mainController, with the player and the weather; the timed
		/// mode pops wooden targets one at a time on a 30 s clock, the free mode sets up bottles again once all are shot.</summary>
		static levelManagerPractice BuildPracticeController(bool timed, int targets, bool randomPistols)
		{
			Transform right, left;
			Camera cam = BuildPlayerCamera(out right, out left);
			GameObject flickHitBox = Build.Obj("FlickDataHitBox", cam.gameObject);
			BuildPlayerManager(randomPistols);
			Vector3[] points = new Vector3[targets];
			for (int i = 0; i < targets; i++) points[i] = new Vector3((i - (targets - 1) * 0.5f) * 3f, 0f, 25f);
			GameObject place = targets > 0 ? BuildPlace("TargetPlace", points) : Build.Obj("TargetPlace");
			foreach (Transform p in place.transform) p.gameObject.Add<targetPlacementController>();
			BuildDuelHud();
			BuildEnvironment();

			GameObject main = Build.Obj("mainController", null, "mainController");
			main.Add<LevelScoreManager>(s => s.practiceLevel = true);
			main.Add<mainShootClock>(c => { c.PracticeLevel = true; c.countDownActive = false; c.countUpActive = timed; c.countUpSeconds = 30f; c.useSlider = timed; });
			return main.Add<levelManagerPractice>(l =>
			{
				l.bountyPlace = place;
				l.bountyTarget = new[] { Resources.Load(timed ? "WoodTarget" : "Bottle") as GameObject };
				l.bountyId = 0;
				l.countOfTargets = targets;
				l.randomBountyPlacement = true;
				l.onlyOneTargetActive = timed;
				l.staticTargetShootup = !timed;
				l.bountyDeadAnimationList = new AnimationClip[0];
				l.rightPistolRoot = right;
				l.leftPistolRoot = left;
				l.flickDataCameraHitBoxController = flickHitBox;
			});
		}

		static void BuildPractice(bool timed)
		{
			BuildPracticeController(timed, 3, false);
			Build.Obj("ClickToContinue").Add<BoxCollider>().gameObject.Add<duelStartButtonSpecial>();
		}

		/// <summary>The tutorial: a practice controller that starts itself with two random pistols (no targets), the clock
		/// leaving the triggers open, and tutorialMainFlow (it starts itself) with its pointers, labels and step buttons
		/// (next, previous, show again).</summary>
		static void BuildTutorial()
		{
			levelManagerPractice practice = BuildPracticeController(false, 0, true);
			practice.selfRunningScene = true;
			GameObject flow = Build.Obj("TutorialFlow");
			GameObject nav = Build.Obj("NavigateStepButtons", flow);
			flow.Add<tutorialMainFlow>(t =>
			{
				t.handPointer = flow.Child<Animation>("HandPointer");
				t.tapperCircle = flow.Child<Animation>("TapperCircle");
				t.handPointerOffhand = flow.Child<Animation>("HandPointerOffhand");
				t.tapperCircleOffhand = flow.Child<Animation>("TapperCircleOffhand");
				t.tutorialStepName = flow.Child<UILabel>("TutorialStepName");
				t.tutorialStepName.gameObject.Add<UIPlayTween>();
				t.dialogueLabel = flow.Child<UILabel>("DialogueLabel");
				t.dialogueLabel.gameObject.Add<UIPlayTween>();
				t.mainPistolRoot = practice.rightPistolRoot.gameObject;
				t.offHandPistolRoot = practice.leftPistolRoot.gameObject;
				t.firstStepAnimationHand = Anim("tutHand1"); t.firstStepAnimationTapper = Anim("tutTap1");
				t.secondStepAnimationHandMain = Anim("tutHand2"); t.secondStepAnimationHandOffhand = Anim("tutHand2Off");
				t.secondStepAnimationTapper = Anim("tutTap2");
				t.thirdStepAnimationHandOffhand = Anim("tutHand3Off"); t.thirdStepAnimationTapper = Anim("tutTap3");
				t.navigateStepButtons = nav;
				t.nextButton = Build.Button("NextStepButton", nav, flow, "GoNextStep");
				t.prevButton = Build.Button("PrevStepButton", nav, flow, "GoPrevStep");
				Build.Button("ShowAgainButton", nav, flow, "ShowMeAgain");
			});
		}

		static AnimationClip Anim(string name) { return new AnimationClip { name = name }; }

		/// <summary>A wooden target lying down until raised: the board (practiceTargetController, its TweenRotation) carries
		/// the hit boxes, switched on while it stands.</summary>
		static GameObject WoodTarget()
		{
			GameObject t = Build.Obj("WoodTarget");
			GameObject board = Build.Obj("Board", t);
			board.transform.localRotation = Quaternion.Euler(90f, 0f, 0f);
			board.Add<TweenRotation>(r => { r.from = Vector3.zero; r.to = new Vector3(90f, 0f, 0f); r.enabled = false; });
			board.Add<practiceTargetController>();
			HitBox("Head", board, hitBoxController.hitBoxType.head, new Vector3(0f, 1.65f, 0f), Vector3.one * 0.25f);
			HitBox("Chest", board, hitBoxController.hitBoxType.L_chest, new Vector3(0f, 1.35f, 0f), new Vector3(0.48f, 0.3f, 0.3f));
			HitBox("Abdomen", board, hitBoxController.hitBoxType.abdomen, new Vector3(0f, 1.05f, 0f), new Vector3(0.48f, 0.3f, 0.3f));
			HitBox("ArmL", board, hitBoxController.hitBoxType.L_arm, new Vector3(0.36f, 1.3f, 0f), new Vector3(0.15f, 0.5f, 0.15f));
			HitBox("LegL", board, hitBoxController.hitBoxType.L_leg, new Vector3(0.12f, 0.45f, 0f), new Vector3(0.2f, 0.9f, 0.2f));
			foreach (Collider c in board.GetComponentsInChildren<Collider>()) c.enabled = false;
			t.Add<mainTargetController>(m => m.damageHudPrefab = Resources.Load("damageHud") as GameObject);
			return t;
		}

		/// <summary>A static bottle: its own collider is its hit box, and it shatters into glass shards.</summary>
		static GameObject Bottle()
		{
			GameObject b = Build.Obj("Bottle");
			b.layer = HitBoxLayer;
			b.Add<MeshRenderer>();
			b.Add<BoxCollider>(c => { c.center = new Vector3(0f, 1.4f, 0f); c.size = new Vector3(0.3f, 0.4f, 0.3f); c.enabled = false; });
			b.Add<hitBoxController>(h => { h.hitBoxSelect = hitBoxController.hitBoxType.abdomen; h.hiddenHitbox = false; });
			b.Add<practiceTargetController>(p => p.staticTarget = true);
			b.Add<explodeGlassShards>(e => { e.glassShardsParticle = Resources.Load("GlassShards") as GameObject; e.glassColor = Color.green; });
			b.Add<mainTargetController>(m => { m.staticTarget = true; m.damageHudPrefab = Resources.Load("damageHud") as GameObject; });
			return b;
		}
	}
}
