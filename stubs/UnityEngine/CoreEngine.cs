// Stand-in for the Unity engine: the player loop. Engine is stand-in-only API: the host and the tests drive the world
// through it (Tick, Run, Reset, settings, scene builders, assets).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		// settings
		public static string DataPath = Path.Combine(Directory.GetCurrentDirectory(), "host-data");
		public static int ScreenWidth = 1280, ScreenHeight = 720;
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static SystemLanguage SystemLanguage = SystemLanguage.English;
		public static string LocalAddress = "127.0.0.1";
		public static string BroadcastAddress = "127.255.255.255";
		public static bool DebugBuild;
		/// <summary>The seed Random starts from at each Reset; null (the default) draws differently every run, as Unity does.</summary>
		public static int? RandomSeed;

		/// <summary>Exceptions thrown by scripts' callbacks (each is also logged, and the frame goes on).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static bool QuitRequested { get; internal set; }

		static readonly List<GameObject> world = new List<GameObject>();
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly Dictionary<string, Func<Object>> assets = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> assetCache = new Dictionary<string, Object>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<Component> pendingAwake = new List<Component>();
		internal static bool creatingAsset;
		static int buildDepth;
		static int pendingLevel = -1;
		static float fixedAccumulator;

		static partial void InputBeginFrame();
		static partial void InputEndFrame();
		static partial void ResetInput();
		static partial void ResetMedia();
		static partial void ResetNetwork();
		static partial void NetworkTick(float dt);
		static partial void NetworkShutdown();

		public static void RegisterScene(int index, string name, Action build) { scenes[index] = new KeyValuePair<string, Action>(name, build); }
		public static void RegisterAsset(string path, Func<Object> make) { assets[path] = make; assetCache.Remove(path); }

		/// <summary>Runs a builder as Unity loads a scene: Awake and OnEnable wait until every object of it exists with its values set.</summary>
		public static void Build(Action build)
		{
			buildDepth++;
			try { build(); }
			finally { buildDepth--; }
			if (buildDepth == 0) FlushAwake();
		}

		public static void Run(float seconds, float dt = 1f / 30f)
		{
			for (float t = 0f; t < seconds - 1e-5f && !QuitRequested; t += dt) Tick(dt);
		}

		public static void Tick(float dt = 1f / 30f)
		{
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += dt;
			Time.realtimeSinceStartup += dt;
			Time.frameCount++;
			NetworkTick(dt);
			InputBeginFrame();
			StartPending();

			fixedAccumulator += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			// This stub puts no limit on fixed steps per frame: a frame of dt 1 with a fixed step
			// of 0.25 runs FixedUpdate and physics four times. Unity caps the time one frame
			// catches up by Time.maximumDeltaTime.
			while (Time.fixedDeltaTime > 0f && fixedAccumulator >= Time.fixedDeltaTime)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Call(Behaviours(), "FixedUpdate");
				PhysicsStep(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;

			Call(Behaviours(), "Update");
			ResumeCoroutines(false);
			RunInvokes();
			Call(Behaviours(), "LateUpdate");
			foreach (GameObject go in world.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
						if (!(c is MonoBehaviour) && !c.destroyed) Guard(c.OnEngineTick);
			GUI.BeginFrame();
			// OnGUI is called once per frame here. Unity calls it once per GUI event, which means
			// at least a layout pass and a repaint pass each frame.
			Call(Behaviours(), "OnGUI");
			ResumeCoroutines(true);
			InputEndFrame();
			EndOfFrame();
		}

		/// <summary>Calls Start on the behaviours that have not started, as a frame does before anything else reaches them.</summary>
		public static void StartPending()
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started && mb.awoken && mb.enabledFlag && mb.go.activeInHierarchy && !mb.destroyed)
				{
					mb.started = true;
					object r = CallMethod(mb, "Start", null, false);
					if (r is IEnumerator) StartRoutine(mb, (IEnumerator)r, null);
				}
		}

		static void EndOfFrame()
		{
			foreach (var d in pendingDestroys.ToArray())
				if (d.Value <= Time.time) { pendingDestroys.Remove(d); DestroyNow(d.Key); }
			if (pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; LoadLevelNow(l); }
		}

		public static void Reset()
		{
			// The world's objects are destroyed as when the player stops, so what they hold (sockets, ports) is let go.
			foreach (GameObject go in world.ToArray()) if (go.transform.parentT == null) DestroyTree(go, go.activeInHierarchy);
			world.Clear(); pendingDestroys.Clear(); pendingAwake.Clear(); assetCache.Clear(); Exceptions.Clear();
			buildDepth = 0; pendingLevel = -1; fixedAccumulator = 0f; QuitRequested = false; creatingAsset = false;
			Time.ResetClock();
			Random.Restart(RandomSeed);
			PlayerPrefs.Forget();
			Application.loadedLevel = -1; Application.loadedLevelName = "";
			ResetInput(); ResetMedia(); ResetNetwork();
		}

		/// <summary>Application.Quit: OnApplicationQuit to every script, prefs saved, the run ends.</summary>
		internal static void Quit()
		{
			if (QuitRequested) return;
			Call(Behaviours(), "OnApplicationQuit");
			PlayerPrefs.Save();
			NetworkShutdown();
			QuitRequested = true;
		}

		/// <summary>Sends OnApplicationPause(paused) to every script, as the player does when the app is sent to the background.</summary>
		public static void Pause(bool paused) { foreach (MonoBehaviour mb in Behaviours()) CallMethod(mb, "OnApplicationPause", paused, true); }

		// ---- world ----
		internal static void Register(GameObject go) { if (!go.isAsset) world.Add(go); }
		internal static IEnumerable<GameObject> LiveObjects() { return world; }
		/// <summary>Every object of the world, active or not (what an NGUI button's inspector reference could point at).</summary>
		public static GameObject[] AllObjects() { return world.ToArray(); }
		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject go in world.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && !c.destroyed) l.Add((MonoBehaviour)c);
			return l;
		}
		static void Call(List<MonoBehaviour> list, string method)
		{
			foreach (MonoBehaviour mb in list)
				if (mb.enabledFlag && mb.started && !mb.destroyed && mb.go.activeInHierarchy) CallMethod(mb, method, null, false);
		}

		internal static void ComponentAdded(Component c)
		{
			if (c.go.isAsset || !c.go.activeInHierarchy) return;
			if (buildDepth > 0) pendingAwake.Add(c); else Awaken(c);
		}
		static void FlushAwake()
		{
			while (pendingAwake.Count > 0)
			{
				Component c = pendingAwake[0]; pendingAwake.RemoveAt(0);
				if (!c.awoken && !c.destroyed && c.go.activeInHierarchy) Awaken(c);
			}
		}
		static void Awaken(Component c)
		{
			c.awoken = true;
			if (!(c is MonoBehaviour)) return;
			CallMethod(c, "Awake", null, false);
			if (((Behaviour)c).enabledFlag && !c.destroyed && c.go.activeInHierarchy) CallMethod(c, "OnEnable", null, false);
		}
		internal static void ActivationChanged(GameObject root, bool now)
		{
			foreach (GameObject g in root.Tree(true).ToArray())
			{
				if (g.activeInHierarchy != now) continue;
				foreach (Component c in g.components.ToArray())
				{
					if (!(c is MonoBehaviour) || c.destroyed) continue;
					MonoBehaviour mb = (MonoBehaviour)c;
					if (now)
					{
						if (!mb.awoken) { if (buildDepth > 0) pendingAwake.Add(mb); else Awaken(mb); }
						else if (mb.enabledFlag) CallMethod(mb, "OnEnable", null, false);
					}
					else
					{
						if (mb.awoken && mb.enabledFlag) CallMethod(mb, "OnDisable", null, false);
						foreach (Coroutine co in mb.coroutines.ToArray()) co.Stop();
					}
				}
			}
		}
		internal static void EnabledChanged(Behaviour b, bool value)
		{
			if (b is MonoBehaviour) CallMethod(b, value ? "OnEnable" : "OnDisable", null, false);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}
		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject) DestroyTree((GameObject)obj, ((GameObject)obj).activeInHierarchy);
			else if (obj is Component)
			{
				Component c = (Component)obj;
				DestroyComponent(c, c.go != null && c.go.activeInHierarchy);
				if (c.go != null) c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}
		static void DestroyTree(GameObject go, bool wasActive)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject, wasActive && child.gameObject.activeSelf);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c, wasActive);
			go.destroyed = true;
			if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
			world.Remove(go);
		}
		static void DestroyComponent(Component c, bool wasActive)
		{
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (wasActive && mb.awoken && mb.enabledFlag) CallMethod(mb, "OnDisable", null, false);
				if (mb.awoken) CallMethod(mb, "OnDestroy", null, false);
				foreach (Coroutine co in mb.coroutines.ToArray()) co.Stop();
				mb.invokes.Clear();
			}
			Guard(c.OnDestroyedByEngine);
			c.destroyed = true;
		}

		// ---- scenes and assets ----
		internal static void RequestLevel(int index)
		{
			if (!scenes.ContainsKey(index)) { Debug.LogError("Level " + index + " couldn't be loaded because it is not registered"); return; }
			pendingLevel = index;
			Application.isLoadingLevel = true;
		}
		internal static int SceneIndex(string name)
		{
			foreach (var s in scenes) if (s.Value.Key == name) return s.Key;
			return -1;
		}
		/// <summary>Loads a registered scene at once (Application.LoadLevel waits for the end of the frame).</summary>
		public static void LoadLevelNow(int index)
		{
			foreach (GameObject go in world.ToArray())
				if (go.transform.parentT == null && !go.keptOnLoad && !go.destroyed) DestroyTree(go, go.activeInHierarchy);
			pendingDestroys.RemoveAll(d => d.Key == null);
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			Application.isLoadingLevel = false;
			Time.levelLoadTime = Time.time;
			Build(scenes[index].Value);
			foreach (MonoBehaviour mb in Behaviours())
			{
				object r = CallMethod(mb, "OnLevelWasLoaded", index, true);
				if (r is IEnumerator) StartRoutine(mb, (IEnumerator)r, null);
			}
		}
		internal static Object LoadAsset(string path, Type type)
		{
			Object found;
			string key = path + "|" + (type == null ? "" : type.FullName);
			if (assets.ContainsKey(path))
			{
				if (!assetCache.TryGetValue(path, out found)) { found = MakeAsset(assets[path]); assetCache[path] = found; }
				if (type == null || type.IsInstanceOfType(found)) return found;
				GameObject g = found as GameObject;
				return g != null && typeof(Component).IsAssignableFrom(type) ? g.GetComponent(type) : null;
			}
			// A path that was never registered still yields a new empty object, or a new instance
			// of the requested type, named after the last part of the path and cached per path and
			// type. In Unity, Resources.Load gives null for a path with no asset.
			if (!assetCache.TryGetValue(key, out found))
			{
				if (type == null || type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
				{
					GameObject g = (GameObject)MakeAsset(() => new GameObject(Path.GetFileName(path)));
					found = type != null && typeof(Component).IsAssignableFrom(type) ? g.AddComponent(type) : (Object)g;
				}
				else { found = (Object)Activator.CreateInstance(type); found.name = Path.GetFileName(path); }
				assetCache[key] = found;
			}
			return found;
		}
		static Object MakeAsset(Func<Object> make)
		{
			bool was = creatingAsset; creatingAsset = true;
			try { return make(); } finally { creatingAsset = was; }
		}

		// ---- Instantiate ----
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (srcRoot == null) { Object copy = (Object)memberwiseClone.Invoke(original, null); copy.destroyed = false; return copy; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> made = new List<Component>();
			GameObject root = CloneObject(srcRoot, null, map, made);
			root.name = srcRoot.name + "(Clone)";
			foreach (Component c in made) Repoint(c, map);
			if (pos.HasValue) root.transform.position = pos.Value;
			if (rot.HasValue) root.transform.rotation = rot.Value;
			Build(() => { foreach (Component c in made) ComponentAdded(c); });
			return (Object)map[original];
		}
		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> made)
		{
			GameObject go = new GameObject(true);
			go.name = src.name; go.tag = src.tag; go.layer = src.layer; go.activeSelfFlag = src.activeSelfFlag; go.isAsset = creatingAsset;
			map[src] = go;
			foreach (Component c in src.components)
			{
				if (c.destroyed) continue;
				// Every field is copied, including private and non-serialized ones. Unity's
				// Instantiate copies only serialized fields and leaves the others at the values a
				// newly created script gets.
				Component n = (Component)memberwiseClone.Invoke(c, null);
				n.awoken = n.started = n.enabledSeen = n.destroyed = false;
				if (n is Transform) { Transform t = (Transform)n; t.children = new List<Transform>(); t.parentT = parent; }
				if (n is MonoBehaviour) { ((MonoBehaviour)n).coroutines = new List<Coroutine>(); ((MonoBehaviour)n).invokes = new List<Invocation>(); }
				go.Attach(n);
				map[c] = n;
				made.Add(n);
			}
			if (parent != null) parent.children.Add(go.transform);
			Register(go);
			foreach (Transform child in src.transform.children) CloneObject(child.gameObject, go.transform, map, made);
			return go;
		}
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static void Repoint(Component c, Dictionary<object, object> map)
		{
			FieldInfo[] fields;
			if (!fieldCache.TryGetValue(c.GetType(), out fields))
			{
				List<FieldInfo> l = new List<FieldInfo>();
				for (Type t = c.GetType(); t != null && !IsCore(t); t = t.BaseType)
					l.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
				fieldCache[c.GetType()] = fields = l.ToArray();
			}
			foreach (FieldInfo f in fields)
			{
				object v = f.GetValue(c);
				if (v == null || v is string) continue;
				object o;
				if (map.TryGetValue(v, out o)) f.SetValue(c, o);
				else if (v is Array)
				{
					Array a = (Array)((Array)v).Clone();
					for (int i = 0; i < a.Length; i++) { object e = a.GetValue(i); if (e != null && map.TryGetValue(e, out o)) a.SetValue(o, i); }
					f.SetValue(c, a);
				}
				else if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
				{
					IList l = (IList)Activator.CreateInstance(v.GetType(), v);
					for (int i = 0; i < l.Count; i++) { object e = l[i]; if (e != null && map.TryGetValue(e, out o)) l[i] = o; }
					f.SetValue(c, l);
				}
			}
		}
		/// <summary>As Unity's serialisation does: a script's serialised arrays, lists and strings are never null.</summary>
		internal static void Deserialize(Component c)
		{
			for (Type t = c.GetType(); t != null && !IsCore(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!(f.IsPublic || f.IsDefined(typeof(SerializeFieldAttribute), false)) || f.IsNotSerialized || f.IsInitOnly || f.GetValue(c) != null) continue;
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(c, "");
					else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				}
		}
		static bool IsCore(Type t) { return t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Object) || t == typeof(Transform); }

		// ---- messages ----
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.AssemblyQualifiedName + ":" + name;
			MethodInfo[] ms;
			if (!methodCache.TryGetValue(key, out ms))
			{
				List<MethodInfo> l = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !l.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition())) l.Add(m);
				methodCache[key] = ms = l.ToArray();
			}
			return ms;
		}
		internal static bool HasMethod(object target, string name) { return Methods(target.GetType(), name).Length > 0; }

		/// <summary>Calls the named method on target as SendMessage does (any access level, no argument or one); returns what it returned.</summary>
		internal static object CallMethod(object target, string name, object value, bool hasValue)
		{
			MethodInfo[] ms = Methods(target.GetType(), name);
			if (ms.Length == 0) return null;
			MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == (hasValue ? 1 : 0)) ?? ms[0];
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { hasValue ? value : (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
			catch (ArgumentException e) { Report(e); }
			return null;
		}
		internal static bool Deliver(GameObject go, string name, object value, bool hasValue)
		{
			if (!go.activeInHierarchy) return false;
			bool received = false;
			foreach (Component c in go.components.ToArray())
			{
				if (c.destroyed || Methods(c.GetType(), name).Length == 0) continue;
				received = true;
				object r = CallMethod(c, name, value, hasValue);
				if (r is IEnumerator && c is MonoBehaviour) StartRoutine((MonoBehaviour)c, (IEnumerator)r, null);
			}
			return received;
		}
		static void Guard(Action a) { try { a(); } catch (Exception e) { Report(e); } }
		/// <summary>Keeps and logs an exception a script let out (also one thrown on a worker thread).</summary>
		public static void Report(Exception e) { lock (Exceptions) Exceptions.Add(e); Debug.LogException(e); }

		internal static Type FindType(string name)
		{
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null && typeof(Component).IsAssignableFrom(t)) return t;
			}
			return null;
		}

		// ---- coroutines and invokes ----
		internal class Invocation { public string name; public float at; public float repeat; }

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { owner = owner, root = routine, methodName = name };
			if (routine == null) { c.done = true; return c; }
			if (owner.go == null || !owner.go.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true; return c;
			}
			owner.coroutines.Add(c);
			c.stack.Push(routine);
			Step(c);
			return c;
		}
		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				if (c.stack.Count == 0) { c.Stop(); return; }
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception e) { Report(e); c.Stop(); return; }
				if (c.done) return;
				if (!moved) { c.stack.Pop(); continue; }
				object cur = top.Current;
				c.lastStepFrame = Time.frameCount;
				if (cur is IEnumerator) { c.stack.Push((IEnumerator)cur); continue; }
				c.waitingOn = cur;
				if (cur is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)cur).seconds;
				return;
			}
		}
		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.waitingOn;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || c.lastStepFrame >= Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= c.resumeAt - 1e-6f;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is IEngineWait) return !((IEngineWait)w).KeepWaiting;
			return true;
		}
		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (MonoBehaviour mb in Behaviours())
				foreach (Coroutine c in mb.coroutines.ToArray())
					if (!c.done && !mb.destroyed && mb.go.activeInHierarchy && Ready(c, endOfFrame)) Step(c);
		}
		static void RunInvokes()
		{
			foreach (GameObject go in world.ToArray())
				foreach (Component comp in go.components.ToArray())
				{
					MonoBehaviour mb = comp as MonoBehaviour;
					if (mb == null || mb.destroyed || mb.invokes.Count == 0) continue;
					foreach (Invocation i in mb.invokes.ToArray())
					{
						if (Time.time < i.at - 1e-6f || !mb.invokes.Contains(i)) continue;
						if (i.repeat > 0f) i.at += i.repeat; else mb.invokes.Remove(i);
						object r = CallMethod(mb, i.name, null, false);
						if (r is IEnumerator) StartRoutine(mb, (IEnumerator)r, null);
					}
				}
		}
	}
}
