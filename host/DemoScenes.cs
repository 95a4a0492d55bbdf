/*
 * Registers three demo scenes under the numbers 20, 21 and 22, plus the two named assets they
 * load, and builds each scene's objects only when the engine runs its builder. The ragdoll scene
 * and the KinematicRagdoll asset share one skeleton builder, Skeleton with Bone, and the ragdoll
 * demo later finds those same bone names by Transform.Find. The flick prototype puts its target
 * plane on one layer and gives its scripts masks for that layer alone. BuildAdsAndAchievements
 * also lives here and is called from the boot scene to add the ad and achievement parts to the
 * kept root.
 */
using SimpleRagdoll;
using UnityEngine;

namespace Host
{
	/// <summary>The demo screens the command "load N" opens: the save-system demo (20), the ragdoll demo (21), the flick prototype (22).</summary>
	public static partial class Game
	{
		public const int SaveDemoScene = 20, RagdollDemoScene = 21, FlickScene = 22;
		const int FlickLayer = 8;

		/// <summary>
		/// Nothing is built here; Engine keeps only a name and a builder per number. Registering
		/// the same number or asset name again replaces the earlier entry, and re-registering an
		/// asset also drops its cached result.
		/// </summary>
		static partial void RegisterDemoScenes()
		{
			Engine.RegisterScene(SaveDemoScene, "SaveSystemExample", BuildSaveDemo);
			Engine.RegisterScene(RagdollDemoScene, "SimpleRagdollDemo", BuildRagdollDemo);
			Engine.RegisterScene(FlickScene, "FlickPrototype", BuildFlickPrototype);
			// The asset is a skeleton with no parent, placed 3 units along x. Engine runs this
			// factory on the first load and caches the result until Reset or re-registration.
			Engine.RegisterAsset("KinematicRagdoll", () => Skeleton(null, new Vector3(3f, 0f, 0f)));
			Engine.RegisterAsset("FlickBullet", () => Build.Obj("FlickBullet"));
		}

		/// <summary>
		/// The kept root's ad and achievement parts: the prestige achievement manager, the rewarded-ad button in its own
		/// panel under the menu's ad panel, and the two ad platforms that globalAdsController drives.
		/// </summary>
		public static void BuildAdsAndAchievements(GameObject root, UIPanel adPanel)
		{
			root.Add<PlayerAchievementManager>();
			GameObject buttonRoot = Build.Obj("ShowMeAdButtonRoot", adPanel.gameObject);
			GameObject button = Build.Obj("ShowMeAdButton", buttonRoot);
			button.Add<BoxCollider>();
			button.Add<UIButton>();
			button.Child<UISprite>("Icon");
			button.Add<rewardedAdButtonController>(r =>
			{
				r.loadingPopup = Build.Obj("AdLoadingPopup", buttonRoot).Inactive();
				r.goldParticles = Build.Obj("GoldParticles", buttonRoot).Inactive();
				r.tweener = button.Add<UIPlayTween>();
			});
			GameObject ads = Build.Obj("Ads", root);
			chartboostController chartboost = ads.Child<chartboostController>("Chartboost");
			UnityAdsController unityAds = ads.Child<UnityAdsController>("UnityAds");
			// The global controller has to exist before the two back-links below can be set: it
			// holds both platform controllers, and each of them holds it.
			globalAdsController global = ads.Add<globalAdsController>(g =>
			{
				g.showMeAdButton = button;
				g.showMeAdButtonMainRoot = buttonRoot.Add<UIPanel>();
				g.chartboostControl = chartboost;
				g.UnityAdsControl = unityAds;
				g.showChartboostIntersitial = true;
				g.showUnityAdsIntersitial = true;
			});
			chartboost.globalAdControl = global;
			unityAds.globalAdControl = global;
		}

		static void BuildSaveDemo()
		{
			GameObject cube = Build.Obj("Cube");
			cube.Add<MeshRenderer>();
			Build.Obj("Example").Add<Example>(e => e.transformExample = cube.transform);
		}

		/// <summary>A kinematic skeleton: hips, thigh, calf, chest, arm and head, each a kinematic body with a collider; the head can be shot.</summary>
		static GameObject Skeleton(GameObject parent, Vector3 at)
		{
			// Each bone's offset is local to its parent, so relative to root the bones sit at:
			// hips y 1, thigh (0.1, 0.75), calf (0.1, 0.3), chest y 1.35, arm (0.3, 1.45) and head
			// y 1.75.
			GameObject root = Build.Obj("Ragdoll", parent);
			root.transform.position = at;
			root.Add<Animation>();
			root.Add<KinematicRagdoll_SR>();
			root.Add<KillByTouch_SR>();
			GameObject hips = Bone("hips", root, new Vector3(0f, 1f, 0f));
			Bone("calf", Bone("thigh", hips, new Vector3(0.1f, -0.25f, 0f)), new Vector3(0f, -0.45f, 0f));
			GameObject chest = Bone("chest", hips, new Vector3(0f, 0.35f, 0f));
			Bone("arm", chest, new Vector3(0.3f, 0.1f, 0f));
			GameObject head = Bone("head", chest, new Vector3(0f, 0.4f, 0f));
			head.Add<AudioSource>(a => { a.clip = new AudioClip(); a.playOnAwake = false; });
			head.Child<ParticleSystem>("blood", p => { p.playOnAwake = false; p.loop = false; });
			head.Add<Limbshot_SR>();
			return root;
		}

		static GameObject Bone(string name, GameObject parent, Vector3 offset)
		{
			GameObject b = Build.Obj(name, parent);
			b.transform.localPosition = offset;
			// Every bone is a kinematic rigidbody with a 0.25 × 0.3 × 0.25 box collider, so it
			// follows its transform instead of falling under physics.
			b.Add<Rigidbody>(r => r.isKinematic = true);
			b.Add<BoxCollider>(c => c.size = new Vector3(0.25f, 0.3f, 0.25f));
			return b;
		}

		static void BuildRagdollDemo()
		{
			GameObject demo = Build.Obj("SimpleRagdollDemo");
			Transform skeleton = Skeleton(demo, Vector3.zero).transform;
			// These Find calls follow the parent chain that Bone built: hips under the root, thigh
			// and chest under hips, calf under thigh, arm and head under chest. Renaming or
			// reparenting a bone makes them return null.
			Transform hips = skeleton.Find("hips"), chest = hips.Find("chest");
			GameObject cam = Build.Obj("Main Camera", null, "MainCamera");
			cam.transform.position = new Vector3(0f, 1.5f, -4f);
			cam.Add<Camera>();
			cam.Add<CameraMovement_SR>(c => c.lookAtTransform = hips);
			GameObject ball = Build.Obj("CannonBall");
			// The ball sits at hips height (y 1), 3 units in front of the skeleton on the -z side,
			// between the skeleton and the camera at z -4.
			ball.transform.position = new Vector3(0f, 1f, -3f);
			ball.Add<Rigidbody>();
			ball.Add<SphereCollider>(c => c.radius = 0.15f);
			ball.Add<BallTest2_SR>();
			GameObject spawn = Build.Obj("SpawnControl");
			// The cast holds because the factory registered as KinematicRagdoll returns the
			// skeleton's root GameObject.
			spawn.Add<SpawnRagdoll>(s => s.kinematicRagdollPrefab = ((GameObject)Resources.Load("KinematicRagdoll")).transform);
			spawn.Add<ToggleSlomo_SR>();
			demo.Add<GuiControl>(g =>
			{
				g.camera1 = cam.transform;
				g.cannonBall = ball.transform;
				g.hips = hips;
				g.thigh = hips.Find("thigh");
				g.calf = g.thigh.Find("calf");
				g.chest = chest;
				g.arm = chest.Find("arm");
				g.head = chest.Find("head");
			});
		}

		static void BuildFlickPrototype()
		{
			GameObject cam = Build.Obj("Main Camera", null, "MainCamera");
			cam.Add<Camera>();
			GameObject sound = Build.Obj("SoundMain", null, "soundMain");
			sound.Add<AudioSource>();
			sound.Add<soundController>(s => { s.shoot = new AudioClip(); s.trigger = new AudioClip(); s.holsterIn = new AudioClip(); s.holsterOut = new AudioClip(); s.pistolTwirling = new AudioClip(); });
			Build.Obj("TargetPointer", null, "targetPointer");
			// The plane the flick starts on, whose points it follows and at which the pistol shoots.
			GameObject plane = Build.Obj("FlickPlane");
			// The plane is the only object on layer 8, so the masks 1 << 8 = 256 set below select
			// it alone.
			plane.layer = FlickLayer;
			plane.transform.position = new Vector3(0f, 0f, 5f);
			plane.Add<BoxCollider>(c => c.size = new Vector3(20f, 12f, 0.1f));
			GameObject area = Build.Obj("FlickArea");
			area.transform.position = new Vector3(0f, -1f, 3f);
			area.Add<MeshRenderer>();
			GameObject pistol = Build.Obj("Pistol", null, "mainPistol");
			// The pistol object is made before this component so the two can point at each other:
			// flickDataSS gets the pistol as its listener, and pistolHandler gets flick back as
			// its generator.
			flickDataSS flick = area.Add<flickDataSS>(f => { f.DebugData = true; f.calculateCurve = true; f.timeStep = 0.05f; f.flickDataListener = pistol; });
			GameObject model = Build.Obj("PistolModel", pistol);
			model.Add<Animation>();
			model.Add<pistolTargeter>();
			GameObject flash = Build.Obj("MuzzleFlash", model);
			flash.Add<MeshRenderer>();
			flash.Child<Light>("FlashLight");
			pistol.Add<pistolHandler>(p =>
			{
				p.pistolModel = model;
				p.bulletOrigin = Build.Obj("BulletOrigin", model).transform;
				p.bullet = (GameObject)Resources.Load("FlickBullet");
				p.muzzleFlash = flash;
				p.flickDataGenerator = flick;
				p.shootTargetPlane = 1 << FlickLayer;
			});
			Build.Obj("FlickData").Add<flickData>(f => { f.handleTouchLayer = 1 << FlickLayer; f.targetSphereLayer = 1 << FlickLayer; f.aimingSight = Build.Obj("AimingSight").transform; });
			GameObject score = Build.Obj("Score");
			score.Add<GUIText>();
			score.Add<score>();
			GameObject fps = Build.Obj("FPS");
			GUIText fpsText = fps.Add<GUIText>();
			fps.Add<fpsCounter>(f => f.text = fpsText);
		}
	}
}
