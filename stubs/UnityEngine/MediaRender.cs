// Stand-in for the Unity engine: rendering state only (renderers, materials, shaders, lights, particles, text meshes, meshes, render and quality settings); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		/// <summary>
		/// Unity's Shader.Find gives null for a name no shader has, but the Find below never gives
		/// null.
		/// </summary>
		public Shader() { }
		/// <summary>No shaders are compiled here: any name gives a placeholder shader of that name.</summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	/// <summary>Keeps the properties set on it by name.</summary>
	public class Material : Object
	{
		public Shader shader;
		internal Renderer instanceOwner;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

		public Material() { }
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
			textures = new Dictionary<string, Texture>(source.textures);
			offsets = new Dictionary<string, Vector2>(source.offsets);
			scales = new Dictionary<string, Vector2>(source.scales);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

		/// <summary>A colour never set reads white, the usual default of a shader's colour.</summary>
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.white; }
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public float GetFloat(string propertyName) { float f; floats.TryGetValue(propertyName, out f); return f; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public Texture GetTexture(string propertyName) { Texture t; textures.TryGetValue(propertyName, out t); return t; }
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; offsets.TryGetValue(propertyName, out v); return v; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureScale(string propertyName) { Vector2 v; return scales.TryGetValue(propertyName, out v) ? v : Vector2.one; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;

		public Renderer() { }

		public Material sharedMaterial { get { return shared; } set { shared = value; } }
		/// <summary>As in Unity, reading material gives this renderer its own copy of the shared material (made once).</summary>
		public Material material
		{
			get
			{
				if (shared == null || shared.instanceOwner != this)
				{
					Material m = shared == null ? new Material { name = "Default-Diffuse" } : new Material(shared);
					m.name += " (Instance)";
					m.instanceOwner = this;
					shared = m;
				}
				return shared;
			}
			set { shared = value; }
		}
		/// <summary>
		/// Only the first material is kept: assigning an array drops the rest, and reading gives
		/// one element, while Unity keeps one material per slot. An empty array sets the shared
		/// material to null.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { shared = value.Length > 0 ? value[0] : null; } }
		public Material[] sharedMaterials { get { return shared == null ? new Material[0] : new[] { shared }; } set { shared = value.Length > 0 ? value[0] : null; } }
		/// <summary>Nothing is drawn, so no renderer is ever seen by a camera.</summary>
		public bool isVisible { get { return false; } }

		/// <summary>World-space box around the mesh of this object's MeshFilter (a point at the position when there is none).</summary>
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				Vector3[] v = f != null && f.sharedMesh != null ? f.sharedMesh.vertices : new Vector3[0];
				if (v.Length == 0) return new Bounds(transform.position, Vector3.zero);
				Bounds b = new Bounds(transform.TransformPoint(v[0]), Vector3.zero);
				for (int i = 1; i < v.Length; i++) b.Encapsulate(transform.TransformPoint(v[i]));
				return b;
			}
		}
	}

	public class MeshRenderer : Renderer { public MeshRenderer() { } }
	public class SkinnedMeshRenderer : Renderer { public SkinnedMeshRenderer() { } }
	public class TrailRenderer : Renderer { public TrailRenderer() { } }

	public class Mesh : Object
	{
		/// <summary>
		/// Because this is a plain field, the array read is the mesh's own and editing an element
		/// changes the mesh. Unity's vertices property gives a copy that must be assigned back.
		/// </summary>
		public Vector3[] vertices = new Vector3[0];
		public Mesh() { }
	}

	public class MeshFilter : Component
	{
		/// <summary>
		/// Unity's mesh property gives a filter its own copy of a shared mesh, but mesh here gives
		/// this same object, so changes made through it reach every filter sharing it.
		/// </summary>
		public Mesh sharedMesh;
		public MeshFilter() { }
		/// <summary>A filter without a mesh gets an empty one when its mesh is read, as in Unity.</summary>
		public Mesh mesh { get { if (sharedMesh == null) sharedMesh = new Mesh(); return sharedMesh; } set { sharedMesh = value; } }
	}

	public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

	public partial class GameObject
	{
		/// <summary>A GameObject named after the shape, with a MeshFilter (the shape's corner points), a MeshRenderer and the matching collider.</summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			Mesh mesh = new Mesh { name = type.ToString() };
			float h = type == PrimitiveType.Capsule || type == PrimitiveType.Cylinder ? 1f : 0.5f;
			switch (type)
			{
				case PrimitiveType.Cube:
					List<Vector3> corners = new List<Vector3>();
					for (int i = 0; i < 8; i++) corners.Add(new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f));
					mesh.vertices = corners.ToArray();
					go.AddComponent<BoxCollider>();
					break;
				case PrimitiveType.Plane:
					mesh.vertices = new[] { new Vector3(-5f, 0f, -5f), new Vector3(5f, 0f, -5f), new Vector3(-5f, 0f, 5f), new Vector3(5f, 0f, 5f) };
					go.AddComponent<MeshCollider>();
					break;
				case PrimitiveType.Quad:
					mesh.vertices = new[] { new Vector3(-0.5f, -0.5f, 0f), new Vector3(0.5f, -0.5f, 0f), new Vector3(-0.5f, 0.5f, 0f), new Vector3(0.5f, 0.5f, 0f) };
					go.AddComponent<MeshCollider>();
					break;
				default:
					mesh.vertices = new[] { new Vector3(-0.5f, 0f, 0f), new Vector3(0.5f, 0f, 0f), new Vector3(0f, -h, 0f), new Vector3(0f, h, 0f), new Vector3(0f, 0f, -0.5f), new Vector3(0f, 0f, 0.5f) };
					if (type == PrimitiveType.Sphere) go.AddComponent<SphereCollider>();
					else go.AddComponent<CapsuleCollider>();
					break;
			}
			go.AddComponent<MeshFilter>().sharedMesh = mesh;
			go.AddComponent<MeshRenderer>();
			return go;
		}
	}

	public enum LightType { Spot = 0, Directional = 1, Point = 2, Area = 3 }

	public class Light : Behaviour
	{
		public LightType type = LightType.Point;
		public float intensity = 1f;
		public Color color = Color.white;
		public float range = 10f;
		public Light() { }
	}

	/// <summary>Plays for its duration (forever when it loops); no particle is simulated.</summary>
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool loop = true;
		public bool playOnAwake = true;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public Color startColor = Color.white;
		public float time;
		bool playing, paused, awakeChecked;

		public ParticleSystem() { }

		public bool isPlaying { get { return playing && !paused; } }

		public void Play() { if (!paused) time = 0f; playing = true; paused = false; }
		public void Stop() { playing = paused = false; }
		public void Pause() { if (playing) paused = true; }
		/// <summary>
		/// Unity's Clear removes live particles; none exist here, so it does nothing.
		/// </summary>
		public void Clear() { }

		protected internal override void OnEngineTick()
		{
			if (!awakeChecked)
			{
				awakeChecked = true;
				if (playOnAwake && !playing) Play();
			}
			if (!isPlaying) return;
			time += Time.deltaTime;
			if (time < duration) return;
			if (loop && duration > 0f) time %= duration;
			else Stop();
		}
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public TextMesh() { }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
		public Material material;
		public int fontSize;
		public Vector2 pixelOffset;
		public GUIText() { }
	}

	public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

	public static class RenderSettings
	{
		public static bool fog;
		public static FogMode fogMode = FogMode.ExponentialSquared;
		public static Color fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
		public static float fogDensity = 0.01f;
		public static float fogStartDistance = 0f;
		public static float fogEndDistance = 300f;
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);

		internal static void Reset()
		{
			fog = false; fogMode = FogMode.ExponentialSquared; fogColor = new Color(0.5f, 0.5f, 0.5f, 1f);
			fogDensity = 0.01f; fogStartDistance = 0f; fogEndDistance = 300f; ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		}
	}

	/// <summary>The level names come from Engine.QualityLevelNames; the level starts at the highest.</summary>
	public static class QualitySettings
	{
		static int level = -1;
		public static string[] names { get { return (string[])Engine.QualityLevelNames.Clone(); } }
		public static int GetQualityLevel() { return level < 0 ? Engine.QualityLevelNames.Length - 1 : level; }
		public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
		/// <summary>
		/// applyExpensiveChanges is ignored, since nothing is rendered that it could change.
		/// </summary>
		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			if (index >= 0 && index < Engine.QualityLevelNames.Length) level = index;
		}
		internal static void Reset() { level = -1; }
	}
}
