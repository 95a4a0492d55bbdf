// Stand-in for Master Audio (DarkTonic): silent; keeps the sounds played, buses stopped, playlist clip and volume fades as state.
using System.Collections.Generic;
using UnityEngine;

public static class MasterAudio
{
	/// <summary>Every sound group played, in order (nothing is heard).</summary>
	public static readonly List<string> PlayedSounds = new List<string>();
	/// <summary>Every bus stopped, in order.</summary>
	public static readonly List<string> StoppedBuses = new List<string>();
	/// <summary>The clip the playlist plays now; null when stopped.</summary>
	public static string CurrentPlaylistClip { get; private set; }

	public static float MasterVolumeLevel = 1f;
	public static float PlaylistMasterVolume = 1f;

	// the playlist's own volume, moving linearly from fadeFrom to fadeTo between fadeStart and fadeStart + fadeLength (realtime seconds)
	static float fadeFrom = 1f, fadeTo = 1f, fadeStart, fadeLength;

	/// <summary>The playlist's own volume now, with any fade advanced to the current time.</summary>
	public static float PlaylistVolume
	{
		get
		{
			float elapsed = Time.realtimeSinceStartup - fadeStart;
			// elapsed below zero means the engine clock was reset since the fade began: it counts as done
			if (fadeLength <= 0f || elapsed < 0f || elapsed >= fadeLength) return fadeTo;
			return Mathf.Lerp(fadeFrom, fadeTo, elapsed / fadeLength);
		}
	}

	public static void PlaySoundAndForget(string soundGroupName)
	{
		PlayedSounds.Add(soundGroupName);
	}

	public static void StopBus(string busName)
	{
		StoppedBuses.Add(busName);
	}

	public static void TriggerPlaylistClip(string clipName)
	{
		CurrentPlaylistClip = clipName;
	}

	/// <summary>Stops the playlist and any fade; the volumes stay where they are.</summary>
	public static void StopEverything()
	{
		CurrentPlaylistClip = null;
		FadePlaylistToVolume(PlaylistVolume, 0f);
	}

	public static void FadePlaylistToVolume(float targetVolume, float fadeTime)
	{
		fadeFrom = PlaylistVolume;
		fadeTo = targetVolume;
		fadeStart = Time.realtimeSinceStartup;
		fadeLength = fadeTime;
	}

	/// <summary>The game has one playlist, so this is the same fade.</summary>
	public static void FadeAllPlaylistsToVolume(float targetVolume, float fadeTime)
	{
		FadePlaylistToVolume(targetVolume, fadeTime);
	}
}

namespace DarkTonic.MasterAudio
{
	// Scripts write `using DarkTonic.MasterAudio;` and then name the global MasterAudio class; this keeps that namespace in existence.
	internal static class NamespaceAnchor { }
}
