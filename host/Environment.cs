/*
 * Builds the object that mainSceneryEnvironmentController runs on, with a soundController on the
 * same object filled with named clips, and registers the weather prefabs as engine assets keyed by
 * name. Each prefab is a factory, so nothing is built until its name is first loaded.
 */
using UnityEngine;

namespace Host
{
	/// <summary>The weather every playable scene carries: the environment controller and the prefabs it spawns.</summary>
	public static partial class Game
	{
		/// <summary>The object tagged ENVIRONMENTCONTROLLER that menuFlowController.SetEnvironmentEffects starts.</summary>
		public static mainSceneryEnvironmentController BuildEnvironment()
		{
			GameObject env = Build.Obj("Environment", null, "ENVIRONMENTCONTROLLER");
			env.Add<AudioSource>();
			// Each clip is a new AudioClip that carries only its name. The component is kept in a
			// local so the environment controller below can be linked to it.
			soundController sound = env.Add<soundController>(s =>
			{
				s.shoot = Clip("shoot"); s.hitWood = Clip("hitWood"); s.hitMetal = Clip("hitMetal"); s.trigger = Clip("trigger");
				s.holsterOut = Clip("holsterOut"); s.holsterIn = Clip("holsterIn"); s.hitGround = Clip("hitGround");
				s.pistolTwirling = Clip("pistolTwirling"); s.ticTocClock = Clip("ticTocClock"); s.gongClock = Clip("gongClock");
				s.ready = Clip("ready"); s.steady = Clip("steady"); s.fire = Clip("fire"); s.notYet = Clip("notYet");
			});
			return env.Add<mainSceneryEnvironmentController>(e =>
			{
				e.mainSoundControl = sound;
				e.ambientSunny = new Color(0.8f, 0.75f, 0.6f); e.ambientRainy = new Color(0.4f, 0.42f, 0.45f);
				e.ambientsunnyFlared = new Color(0.9f, 0.8f, 0.6f); e.ambientDustWind = new Color(0.5f, 0.4f, 0.3f);
				e.randomSfxTimeSecondsMin = 5f; e.randomSfxTimeSecondsMax = 15f;
			});
		}

		public static AudioClip Clip(string name) { return new AudioClip { name = name }; }

		static void RegisterWeatherPrefabs()
		{
			foreach (string sky in new[] { "hurricaneSky", "rainySky", "sunnySky", "sunnyFlaredSky", "windySky", "dustStormSky", "windNormal", "windDust" })
			{
				string n = sky;
				Engine.RegisterAsset(n, () => Build.Obj(n));
			}
			foreach (string sun in new[] { "sunnySunLight", "rainySun", "rainySunDustStorm", "sunnySunFlared" })
			{
				string n = sun;
				Engine.RegisterAsset(n, () =>
				{
					// Each sun prefab is a main Light at intensity 1.2 with a child "fill" Light
					// at 0.5.
					GameObject root = Build.Obj(n);
					root.Add<Light>(l => l.intensity = 1.2f);
					root.Child<Light>("fill", l => l.intensity = 0.5f);
					return root;
				});
			}
			foreach (string rain in new[] { "rainSlow", "rainPowerful", "rainHurricane" })
			{
				string n = rain;
				Engine.RegisterAsset(n, () =>
				{
					GameObject root = Build.Obj(n);
					root.Add<MeshRenderer>();
					root.Add<rainAnimate>(r => { r.on = true; r.frames = new[] { new Texture2D(2, 2), new Texture2D(2, 2), new Texture2D(2, 2) }; });
					return root;
				});
			}
			Engine.RegisterAsset("rainGenerator", () =>
			{
				GameObject root = Build.Obj("rainGenerator");
				GameObject drop = Build.Obj("drop", root);
				// The drop template is the generator's own child, and it is what
				// OnCamDropGenerator receives as dropPrefab.
				root.Add<OnCamDropGenerator>(g => g.dropPrefab = drop);
				return root;
			});
			Engine.RegisterAsset("rainDropAutoUvOffset", () => RainDrop("rainDropAutoUvOffset"));
			// i runs from 1 to 16 and "D3" pads it to three digits, giving rainDropUvPreset001
			// through rainDropUvPreset016. n is declared inside the loop body, so each factory
			// captures its own name rather than the shared i.
			for (int i = 1; i <= 16; i++)
			{
				string n = "rainDropUvPreset" + i.ToString("D3");
				Engine.RegisterAsset(n, () => RainDrop(n));
			}
		}

		static GameObject RainDrop(string name)
		{
			GameObject drop = Build.Obj(name);
			drop.Add<MeshRenderer>();
			drop.Add<camDropUvSelection>(c => { c.highQualityDropMat = new Material(Shader.Find("Transparent/Diffuse")); c.lowQualityDropMat = new Material(Shader.Find("Transparent/Diffuse")); });
			return drop;
		}
	}
}
