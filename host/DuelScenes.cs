using UnityEngine;

namespace Host
{
	/// <summary>
	/// The story map (1) and the duel scenes: story base (3), instant duel (4), gang hunt (9); the outlaws, the player's
	/// pistols and the pooled "screenDrops" prefabs. The shared parts are public for the LAN scene.
	/// The player stands at the origin looking down +z; outlaws stand 25 units ahead, where the pistols aim (25 units
	/// along the touch ray), so the shot from the pistol meets the camera ray there.
	/// </summary>
	public static partial class Game
	{
		/// <summary>The layer of every hit box, the only one the bullets' ray cast looks at.</summary>
		public const int HitBoxLayer = 8;
		public static readonly string[] PistolNames = { "", "Pistol_1001", "Pistol_1002", "Pistol_1003" };
		public static readonly string[] OutlawNames = { "Outlaw_01", "Outlaw_02" };

		static partial void RegisterDuelScenes()
		{
			Engine.RegisterScene(1, "StoryMap", BuildStoryMap);
			Engine.RegisterScene(3, "Duel_StoryBase", () => { BuildDuelScene(levelManager.levelMode.storyMap, lastLoadedLevelType.storyLevel, 1); BuildPoster(); });
			Engine.RegisterScene(4, "Duel_InstantDuel", () => BuildDuelScene(levelManager.levelMode.instantDuel, lastLoadedLevelType.instantDuel, 1));
			Engine.RegisterScene(9, "Duel_GangHunt", () => BuildDuelScene(levelManager.levelMode.gangHunt, lastLoadedLevelType.GangHunt, 4));
		}

		static partial void RegisterDuelPrefabs()
		{
			foreach (string n in PistolNames) if (n != "") { string name = n; Engine.RegisterAsset(name, () => Pistol(name)); }
			foreach (string n in OutlawNames) { string name = n; Engine.RegisterAsset(name, () => Outlaw(name)); }
			Engine.RegisterAsset("OutlawRagdoll", OutlawRagdoll);
			Engine.RegisterAsset("BountyPistol", () =>
			{
				GameObject p = Build.Obj("BountyPistol");
				GameObject flash = Build.Obj("MuzzleFlash", p);
				flash.Add<MeshRenderer>();
				p.Add<bountyWeapon>(w => { w.bulletOrigin = Build.Obj("BulletOrigin", p).transform; w.muzzleFlash = flash; });
				return p;
			});
			Engine.RegisterAsset("BloodDecal", () => { GameObject d = Build.Obj("BloodDecal"); d.Add<deparent>(); return d; });
			Engine.RegisterAsset("bullet", () =>
			{
				GameObject b = Build.Obj("bullet");
				b.Add<Rigidbody>(r => r.useGravity = false);
				b.Add<TrailRenderer>();
				b.Add<MoverBullet>(m => { m.hitBoxLayer = 1 << HitBoxLayer; m.Speed = 3800f; });
				return b;
			});
			Engine.RegisterAsset("HUD_Label", () =>
			{
				GameObject l = Build.Obj("HUD_Label");
				l.Add<UILabel>();
				l.Add<TweenPosition>(t => { t.duration = 1f; t.enabled = false; });
				l.Add<UIPlayTween>();
				l.Add<HUD_LabelSpecial>();
				return l;
			});
			Engine.RegisterAsset("HUD_Label_PlDamage", () => { GameObject l = Build.Obj("HUD_Label_PlDamage"); l.Add<UILabel>(); return l; });
			Engine.RegisterAsset("TargetReticle", () => { GameObject r = Build.Obj("TargetReticle"); r.Add<MeshRenderer>(); return r; });
			Engine.RegisterAsset("TargetShootCirclet", () =>
			{
				GameObject c = Build.Obj("TargetShootCirclet");
				c.Add<MeshRenderer>();
				c.Add<TweenRotation>(t => { t.to = new Vector3(0f, 0f, 360f); t.enabled = false; });
				c.Add<circletAnimation>(a => { a.tweenRotation = c.Add<UIPlayTween>(); a.DespawnAtEnd = true; });
				return c;
			});
		}

		// ---- the shared duel parts ----

		/// <summary>The main camera at eye height with the player's hit boxes, the screen blood and both pistol roots
		/// (pistolHandlerRealtime + pistolTrigger; the right one is the main hand).</summary>
		public static Camera BuildPlayerCamera(out Transform rightPistolRoot, out Transform leftPistolRoot)
		{
			GameObject cam = Build.Obj("Main Camera", null, "MainCamera");
			cam.transform.position = new Vector3(0f, 1.6f, 0f);
			Camera camera = cam.Add<Camera>();
			cam.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
			GameObject blood = Build.Obj("ScreenBlood", cam);
			blood.Add<MeshRenderer>();
			blood.Add<bleedScreenAnimator>();
			BleedBehavior bleed = cam.Add<BleedBehavior>(b => b.scrBloodPrefab = blood);
			rightPistolRoot = PistolRoot("RightPistolRoot", cam, 0.08f, true);
			leftPistolRoot = PistolRoot("LeftPistolRoot", cam, -0.08f, false);
			Transform right = rightPistolRoot, left = leftPistolRoot;
			cam.Add<playerCameraController>(p =>
			{
				p.maximumBreath = 0.01f;
				p.rightArmPistolRoot = right.gameObject;
				p.leftArmPistolRoot = left.gameObject;
				p.bleedEffectController = bleed;
				// in the order the outlaw's fatality levels 1 to 5 aim at: left arm, right arm, leg, head, body
				p.fatalityLevelHitBoxes = new[]
				{
					HitBox("PlayerLeftArm", cam, hitBoxController.hitBoxType.L_arm, new Vector3(-0.35f, -0.35f, -0.1f), Vector3.one * 0.2f, true),
					HitBox("PlayerRightArm", cam, hitBoxController.hitBoxType.R_arm, new Vector3(0.35f, -0.35f, -0.1f), Vector3.one * 0.2f, true),
					HitBox("PlayerLeg", cam, hitBoxController.hitBoxType.L_leg, new Vector3(0f, -1.1f, -0.1f), Vector3.one * 0.2f, true),
					HitBox("PlayerHead", cam, hitBoxController.hitBoxType.head, new Vector3(0f, 0.05f, -0.1f), Vector3.one * 0.2f, true),
					HitBox("PlayerBody", cam, hitBoxController.hitBoxType.abdomen, new Vector3(0f, -0.5f, -0.1f), Vector3.one * 0.2f, true),
				};
			});
			return camera;
		}

		static Transform PistolRoot(string name, GameObject cam, float x, bool mainHand)
		{
			GameObject root = Build.Obj(name, cam);
			root.transform.localPosition = new Vector3(x, -0.08f, 0.25f);
			GameObject up = Build.Obj("PistolUp", root);
			up.transform.localPosition = new Vector3(0f, 0f, 0.1f);
			GameObject holstered = Build.Obj("PistolHolstered", root);
			holstered.transform.localPosition = new Vector3(0f, -0.3f, 0f);
			root.Add<pistolHandlerRealtime>(h =>
			{
				h.pistolUp = up;
				h.pistolHolstered = holstered;
				h.rifleHolstered = holstered;
				h.shootLight = root.Child<Light>("ShootLight", l => l.enabled = false);
				h.transparentMaterial = new Material(Shader.Find("Transparent/Diffuse"));
				h.isOffhandPistol = !mainHand;
			});
			root.Add<pistolTrigger>(t => t.isTriggerMainHand = mainHand);
			return root.transform;
		}

		/// <summary>A hidden box on the hit box layer; a player's one (isPlayerHb) reports to the score as the player hit.</summary>
		public static Transform HitBox(string name, GameObject parent, hitBoxController.hitBoxType type, Vector3 at, Vector3 size, bool player = false)
		{
			GameObject hb = Build.Obj(name, parent);
			hb.layer = HitBoxLayer;
			hb.transform.localPosition = at;
			hb.Add<BoxCollider>(c => c.size = size);
			hb.Add<MeshRenderer>();
			hb.Add<hitBoxController>(h => { h.hitBoxSelect = type; h.isPlayerHb = player; });
			return hb.transform;
		}

		/// <summary>The object tagged playerManager that picks the pistols (saved ones, or random ones as the tutorial does).</summary>
		public static pistolResourceManager BuildPlayerManager(bool randomPistols = false)
		{
			return Build.Obj("playerManager", null, "playerManager").Add<pistolResourceManager>(p => { p.playerPistolsNames = PistolNames; p.randomPistols = randomPistols; });
		}

		/// <summary>The floating hit texts' parent (globalHudText, seen by the boot's UI camera) and the clock slider tagged mainTimeSlider.</summary>
		public static void BuildDuelHud()
		{
			GameObject hud = Build.Obj("HudText");
			Camera uiCam = UICamera.mainCamera;
			hud.Add<globalHudText>(g => g.uiCam = uiCam != null ? uiCam : Camera.main);
			GameObject slider = Build.Obj("MainTimeSlider", hud, "mainTimeSlider");
			slider.Add<UISprite>();
			slider.Add<UISlider>();
			BuildPausePanel(hud);
		}

		/// <summary>The pause button and the scene's pause panel: Escape on it returns to the main menu (and the game destroys
		/// it), its resume button plays its closing tween, which hides it.</summary>
		static void BuildPausePanel(GameObject hud)
		{
			GameObject root = GameObject.FindGameObjectWithTag("ROOTDATACONTROLLER");
			GameObject pause = Build.Obj("PausePanel", hud).Inactive();
			Tweened(pause).disableWhenFinished = true;
			pause.Add<panelEnableAndTween>();
			pause.Add<pauseMenuController>();
			pause.Add<Button_MenuAndPanelSceneOpener>();
			Build.Button("PauseButton", hud, root, "PauseTimeStep").Add<PanelOpener>(o => o.panel = pause.GetComponent<panelEnableAndTween>());
			Build.Button("ResumeButton", pause, pause, "DisableSelf").Add<UIButtonMessage>(m => { m.target = root; m.functionName = "UnPauseTimeStep"; });
		}

		/// <summary>The spawn markers: a child per point (hidden renderers), at least as many as the outlaws or targets.</summary>
		public static GameObject BuildPlace(string name, params Vector3[] points)
		{
			GameObject place = Build.Obj(name);
			place.transform.position = points[0];
			for (int i = 0; i < points.Length; i++)
			{
				GameObject p = Build.Obj("Point" + i, place);
				p.transform.position = points[i];
				p.Add<MeshRenderer>();
			}
			return place;
		}

		/// <summary>A duel scene: the object tagged mainController, the player, the outlaws' spot, the HUD, the light and the weather.</summary>
		public static levelManager BuildDuelScene(levelManager.levelMode mode, lastLoadedLevelType type, int spots)
		{
			Transform right, left;
			BuildPlayerCamera(out right, out left);
			BuildPlayerManager();
			Vector3[] points = new Vector3[spots];
			for (int i = 0; i < spots; i++) points[i] = new Vector3((i - (spots - 1) * 0.5f) * 3f, 0f, 25f);
			GameObject place = BuildPlace("BountyPlace", points);
			Build.Obj("Terrain", null, "terrain");
			Build.Obj("BountyLight", null, "bountyLight").Add<Light>();
			BuildDuelHud();
			Build.Obj("ClickToContinue").Add<BoxCollider>().gameObject.Add<duelStartButtonSpecial>();
			BuildEnvironment();

			GameObject main = Build.Obj("mainController", null, "mainController");
			main.Add<levelTypeSetter>(t => t.lastLoadedLevel = type);
			main.Add<LevelScoreManager>(s => s.gangHuntLevel = mode == levelManager.levelMode.gangHunt);
			main.Add<mainShootClock>(c => { c.mainCountdownClock = 5f; c.useSlider = true; });
			return main.Add<levelManager>(l =>
			{
				l.LevelMode = mode;
				l.bountyPlace = place;
				l.bountyPrefabId = OutlawNames;
				l.bountyPistol = Resources.Load("BountyPistol") as GameObject;
				l.bountyDeadAnimationList = new AnimationClip[0];
				l.rightPistolRoot = right;
				l.leftPistolRoot = left;
				l.sceneryPrefabNameList = new[] { "scenery01" };
			});
		}

		// ---- prefabs ----

		static GameObject Pistol(string name)
		{
			GameObject p = Build.Obj(name);
			Build.Obj("Mesh", p).Add<SkinnedMeshRenderer>();
			p.Add<Animation>();
			GameObject origin = Build.Obj("BulletOrigin", p);
			origin.transform.localPosition = new Vector3(0f, 0f, 0.2f);
			GameObject flash = Build.Obj("MuzzleFlash", p);
			flash.Add<MeshRenderer>();
			p.Add<pistolSpecialData>(d =>
			{
				d.bulletOrigin = origin.transform;
				d.muzzleFlash = flash;
				d.bullet = Resources.Load("bullet") as GameObject;
				// the third pistol fans the hammer: after the flick, three more taps shoot where they land
				d.isMultiShootPistol = name == PistolNames[3];
				d.pistolAmmoCount = 3;
				d.shootSound = Clip("001_antiqueRevShoot"); d.triggerSound = Clip("002_trigger"); d.holsterSound = Clip("003_coltPeaceMakerHolster");
			});
			return p;
		}

		/// <summary>An outlaw facing +z: hit boxes, the holster and hand placeholders, the ragdoll copy it switches to.</summary>
		static GameObject Outlaw(string name)
		{
			GameObject o = Build.Obj(name);
			o.Add<Animation>();
			OutlawBody(o, true);
			o.Add<bountyMainWeaponController>(w =>
			{
				w.pistolHolsterPlaceholder = o.transform.Find("Holster");
				w.pistolAtHandPlaceholder = o.transform.Find("Hand");
			});
			o.Add<SimpleRagdoll_SR>(r => r.ragdollPrefab = Resources.Load("OutlawRagdoll") as GameObject);
			o.Add<mainBountyController>(b =>
			{
				b.bloodSplatterPrefabSmall = Resources.Load("bloodSplatterSmall") as GameObject;
				b.bloodSplatterPrefabPowerful = Resources.Load("bloodSplatterPowerful") as GameObject;
				b.bloodDecal = Resources.Load("BloodDecal") as GameObject;
			});
			return o;
		}

		/// <summary>The ragdoll: the outlaw's transforms one for one, rigid bodies with joints on the limbs.</summary>
		static GameObject OutlawRagdoll()
		{
			GameObject r = Build.Obj("OutlawRagdoll");
			OutlawBody(r, false);
			r.Add<mainBountyController>(b =>
			{
				b.ragdollVersion = true;
				b.headRb = Limb(r, "Head"); b.chestRb = Limb(r, "ChestL");
				b.leftArmRb = Limb(r, "ArmL"); b.rightArmRb = Limb(r, "ArmR");
				b.leftLegRb = Limb(r, "LegL"); b.rightLegRb = Limb(r, "LegR");
			});
			return r;
		}

		static Rigidbody Limb(GameObject r, string name)
		{
			GameObject l = r.transform.Find(name).gameObject;
			l.Add<CharacterJoint>();
			return l.Add<Rigidbody>();
		}

		static void OutlawBody(GameObject o, bool hitBoxes)
		{
			Part(o, "Head", hitBoxController.hitBoxType.head, new Vector3(0f, 1.65f, 0f), Vector3.one * 0.25f, hitBoxes);
			Part(o, "ChestL", hitBoxController.hitBoxType.L_chest, new Vector3(0.12f, 1.35f, 0f), new Vector3(0.24f, 0.3f, 0.3f), hitBoxes);
			Part(o, "ChestR", hitBoxController.hitBoxType.R_chest, new Vector3(-0.12f, 1.35f, 0f), new Vector3(0.24f, 0.3f, 0.3f), hitBoxes);
			Part(o, "Abdomen", hitBoxController.hitBoxType.abdomen, new Vector3(0f, 1.05f, 0f), new Vector3(0.48f, 0.3f, 0.3f), hitBoxes);
			Part(o, "ArmL", hitBoxController.hitBoxType.L_arm, new Vector3(0.36f, 1.3f, 0f), new Vector3(0.15f, 0.5f, 0.15f), hitBoxes);
			Part(o, "ArmR", hitBoxController.hitBoxType.R_arm, new Vector3(-0.36f, 1.3f, 0f), new Vector3(0.15f, 0.5f, 0.15f), hitBoxes);
			Part(o, "LegL", hitBoxController.hitBoxType.L_leg, new Vector3(0.12f, 0.45f, 0f), new Vector3(0.2f, 0.9f, 0.2f), hitBoxes);
			Part(o, "LegR", hitBoxController.hitBoxType.R_leg, new Vector3(-0.12f, 0.45f, 0f), new Vector3(0.2f, 0.9f, 0.2f), hitBoxes);
			GameObject holster = Build.Obj("Holster", o);
			holster.transform.localPosition = new Vector3(-0.25f, 0.95f, 0.1f);
			GameObject hand = Build.Obj("Hand", o);
			hand.transform.localPosition = new Vector3(-0.3f, 1.2f, 0.5f);
			if (hitBoxes) { holster.Add<MeshRenderer>(); hand.Add<MeshRenderer>(); }
		}

		static void Part(GameObject o, string name, hitBoxController.hitBoxType type, Vector3 at, Vector3 size, bool hitBox)
		{
			if (hitBox) HitBox(name, o, type, at, size);
			else Build.Obj(name, o).transform.localPosition = at;
		}

		// ---- the story map ----

		/// <summary>The map camera (followed to the selected wanted), the wanted entries (ids 0..n-1, the third wanted alive)
		/// and the poster tagged WantedPoster.</summary>
		static void BuildStoryMap()
		{
			GameObject cam = Build.Obj("Main Camera", null, "MainCamera");
			cam.Add<Camera>();
			cam.Add<ISRTSCamera>();
			Texture2D[] stars = { new Texture2D(2, 2), new Texture2D(2, 2), new Texture2D(2, 2), new Texture2D(2, 2) };
			for (int i = 0; i < 4; i++)
			{
				GameObject e = Build.Obj("Wanted_" + i);
				e.transform.position = new Vector3(i * 3f, 0f, 0f);
				int id = i;
				e.Add<wantedLevelEntryVisual>(v =>
				{
					v.baseRewardLabel = e.Child<TextMesh>("Reward");
					v.baseBountyNameLabel = e.Child<TextMesh>("Name");
					v.lockTex = Build.Obj("Lock", e); v.lockTex.Add<MeshRenderer>();
					v.wantedPortraitImageToReplace = Build.Obj("Portrait", e); v.wantedPortraitImageToReplace.Add<MeshRenderer>();
					v.starsTextureHolder = Build.Obj("Stars", e); v.starsTextureHolder.Add<MeshRenderer>();
					v.starsArray = stars;
				});
				e.Add<wantedLevelEntry>(w =>
				{
					w.wantedID = id;
					w.bountyNameOriginal = "Outlaw" + id;
					w.bountyNameKeyId = "bounty_name_" + id;
					w.bountySalutationLocKeyId = "bounty_salutation_" + id;
					w.bountyReward = 100 * (id + 1);
					w.bountyPrefab = Resources.Load(OutlawNames[id % OutlawNames.Length]) as GameObject;
					w.wantedPortrait = new Texture2D(2, 2);
					w.deadOrAlive = id == 2 ? wantedLevelEntry.bountyType.alive : wantedLevelEntry.bountyType.dead;
					w.lockedWanted = true;
					// the first wanted is slow: he waits a second and a half after "fire" before he draws
					if (id == 0) w.bountyAddonTime = 1.5f;
				});
			}
			wantedPosterInfoLoader poster = BuildPoster();
			poster.salutationLabel = poster.gameObject.Child<UILabel>("PosterSalutation");
			poster.huntButton = Build.Button("HuntButton", poster.gameObject, poster.gameObject, "SelectSceneAndStart");
			poster.noTraceLabel = poster.gameObject.Child<UILabel>("NoTrace", l => l.text = "No trace of him yet").gameObject;
			BuildEnvironment();
		}

		/// <summary>The poster tagged WantedPoster that menuFlowController fills with the wanted's name, reward, hunt mode and portrait.</summary>
		static wantedPosterInfoLoader BuildPoster()
		{
			GameObject poster = Build.Obj("WantedPoster", null, "WantedPoster");
			return poster.Add<wantedPosterInfoLoader>(p =>
			{
				p.posterNameLabel = poster.Child<UILabel>("PosterName");
				p.rewardLabel = poster.Child<UILabel>("PosterReward");
				p.huntModeLabel = poster.Child<UILabel>("PosterHuntMode");
				p.wanterPortraitPoster = poster.Child<UITexture>("PosterPortrait");
			});
		}
	}
}
