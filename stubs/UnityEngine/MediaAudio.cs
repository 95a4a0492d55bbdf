// Stand-in for the Unity engine: AudioClip and AudioSource, silent but keeping their state (a played clip runs for its length).
namespace UnityEngine
{
	/// <summary>A blank clip: only a name and a length (1 s unless a scene sets another).</summary>
	public class AudioClip : Object
	{
		float clipLength = 1f;
		public AudioClip() { }
		/// <summary>Read-only in Unity; settable here so a scene builder can give a clip its length.</summary>
		public float length { get { return clipLength; } set { clipLength = value; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float time;
		bool playing, paused, awakeChecked;

		public AudioSource() { }

		public bool isPlaying { get { return playing && !paused; } }

		public void Play()
		{
			if (clip == null) return;
			if (!paused) time = 0f;
			playing = true;
			paused = false;
		}
		public void Stop() { playing = paused = false; time = 0f; }
		public void Pause() { if (playing) paused = true; }
		/// <summary>Silent: the one-shot does not change what the source itself plays.</summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }

		protected internal override void OnEngineTick()
		{
			if (!enabled) return;
			if (!awakeChecked)
			{
				awakeChecked = true;
				if (playOnAwake && !playing) Play();
			}
			if (!isPlaying) return;
			if (clip == null) { Stop(); return; }
			// Sound runs in real time, whatever Time.timeScale is.
			time += Time.unscaledDeltaTime * pitch;
			if (time < clip.length) return;
			if (loop && clip.length > 0f) time %= clip.length;
			else Stop();
		}
	}
}
