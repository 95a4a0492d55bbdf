// Stand-in for the Unity engine: legacy Animation (named clips played for their length), AnimationState, AnimationClip and Animator's parameters.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	/// <summary>A blank clip: only a name and a length (1 s unless a scene sets another).</summary>
	public class AnimationClip : Object
	{
		float clipLength = 1f;
		public AnimationClip() { }
		/// <summary>Read-only in Unity; settable here so a scene builder can give a clip its length.</summary>
		public float length { get { return clipLength; } set { clipLength = value; } }
	}

	public class AnimationState
	{
		internal Animation owner;
		public string name;
		public AnimationClip clip;
		public float speed = 1f;
		public float time;
		public float weight;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;

		public float length { get { return clip == null ? 0f : clip.length; } }
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		internal AnimationState CopyFor(Animation newOwner)
		{
			AnimationState s = (AnimationState)MemberwiseClone();
			s.owner = newOwner;
			return s;
		}
	}

	/// <summary>Plays named states: a playing state's time moves by deltaTime * speed each frame and it stops at its end unless it loops.</summary>
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		public bool animatePhysics;
		List<AnimationState> states = new List<AnimationState>();
		bool autoPlayChecked;

		public Animation() { }

		List<AnimationState> States
		{
			get
			{
				// After Instantiate the copied list still holds the original's states: take copies of them.
				if (states.Count > 0 && states[0].owner != this) states = states.ConvertAll(s => s.CopyFor(this));
				return states;
			}
		}

		AnimationState Find(string stateName)
		{
			foreach (AnimationState s in States) if (s.name == stateName) return s;
			return null;
		}

		/// <summary>A name the component does not hold gets a state with a blank 1 s clip, so any name plays.</summary>
		AnimationState Ensure(string stateName, AnimationClip stateClip)
		{
			AnimationState s = Find(stateName);
			if (s != null) return s;
			if (stateClip == null) stateClip = new AnimationClip { name = stateName };
			s = new AnimationState { owner = this, name = stateName, clip = stateClip, wrapMode = wrapMode };
			States.Add(s);
			return s;
		}

		/// <summary>
		/// A name the component does not hold gets a new state here, with a blank 1 s clip; Unity's
		/// indexer gives null for such a name.
		/// </summary>
		public AnimationState this[string name] { get { return Ensure(name, null); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = Find(newName);
			if (s != null) s.clip = clip;
			else Ensure(newName, clip);
		}
		public int GetClipCount() { return States.Count; }

		public bool isPlaying { get { foreach (AnimationState s in States) if (s.enabled) return true; return false; } }
		public bool IsPlaying(string name) { AnimationState s = Find(name); return s != null && s.enabled; }

		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(PlayMode mode) { return clip != null && Play(clip.name, mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		/// <summary>
		/// This returns true for any name and adds a state when needed, where Unity returns false
		/// for an animation it cannot play.
		/// </summary>
		public bool Play(string animation, PlayMode mode)
		{
			AnimationState s = Ensure(animation, clip != null && clip.name == animation ? clip : null);
			foreach (AnimationState other in States)
				if (other != s && (mode == PlayMode.StopAll || other.layer == s.layer)) StopState(other);
			s.enabled = true;
			s.weight = 1f;
			return true;
		}
		public void CrossFade(string animation) { Play(animation); }
		/// <summary>
		/// This switches at once, as Play does, and ignores fadeLength, unlike Unity, which blends
		/// the weights over that time.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		static void StopState(AnimationState s) { s.enabled = false; s.time = 0f; }
		public void Stop() { foreach (AnimationState s in States) StopState(s); }
		public void Stop(string name) { AnimationState s = Find(name); if (s != null) StopState(s); }
		public void Rewind() { foreach (AnimationState s in States) s.time = 0f; }
		public void Rewind(string name) { AnimationState s = Find(name); if (s != null) s.time = 0f; }

		public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

		protected internal override void OnEngineTick()
		{
			if (!enabled) return;
			if (!autoPlayChecked)
			{
				autoPlayChecked = true;
				if (playAutomatically && clip != null && !isPlaying) Play();
			}
			foreach (AnimationState s in States.ToArray())
			{
				if (!s.enabled) continue;
				s.time += Time.deltaTime * s.speed;
				WrapMode mode = s.wrapMode == WrapMode.Default ? wrapMode : s.wrapMode;
				if (mode == WrapMode.Loop || mode == WrapMode.PingPong) continue;
				if (mode == WrapMode.ClampForever) { s.time = Mathf.Clamp(s.time, 0f, s.length); continue; }
				if (s.speed >= 0f ? s.time >= s.length : s.time <= 0f) StopState(s);
			}
		}
	}

	/// <summary>Keeps the parameters set on it; nothing is animated.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1f;
		List<int> keys = new List<int>();
		List<object> values = new List<object>();

		public Animator() { }

		/// <summary>A fixed 32-bit FNV-1a hash of the name, the same in every process.</summary>
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) { h ^= c; h *= 16777619; }
			return (int)h;
		}

		void Set(int id, object value)
		{
			int i = keys.IndexOf(id);
			if (i < 0) { keys.Add(id); values.Add(value); } else values[i] = value;
		}
		T Get<T>(int id)
		{
			int i = keys.IndexOf(id);
			return i >= 0 && values[i] is T ? (T)values[i] : default(T);
		}

		public void SetBool(string name, bool value) { Set(StringToHash(name), value); }
		public void SetBool(int id, bool value) { Set(id, value); }
		public bool GetBool(string name) { return Get<bool>(StringToHash(name)); }
		public bool GetBool(int id) { return Get<bool>(id); }
		public void SetFloat(string name, float value) { Set(StringToHash(name), value); }
		public void SetFloat(int id, float value) { Set(id, value); }
		public float GetFloat(string name) { return Get<float>(StringToHash(name)); }
		public float GetFloat(int id) { return Get<float>(id); }
		public void SetInteger(string name, int value) { Set(StringToHash(name), value); }
		public void SetInteger(int id, int value) { Set(id, value); }
		public int GetInteger(string name) { return Get<int>(StringToHash(name)); }
		public int GetInteger(int id) { return Get<int>(id); }
		/// <summary>
		/// A trigger stays true until ResetTrigger, since nothing here consumes it; in Unity a
		/// transition that fires on it resets it.
		/// </summary>
		public void SetTrigger(string name) { Set(StringToHash(name), true); }
		public void SetTrigger(int id) { Set(id, true); }
		public void ResetTrigger(string name) { Set(StringToHash(name), false); }
		public void ResetTrigger(int id) { Set(id, false); }
	}
}
