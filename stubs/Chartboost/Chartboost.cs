// Stand-in for the Chartboost SDK: no ad is ever served, so caching reports a failed load; only a test's own call makes an ad ready.
using System;
using System.Collections.Generic;

namespace ChartboostSDK
{
	public sealed class CBLocation
	{
		public static readonly CBLocation Default = new CBLocation("Default");
		readonly string name;
		CBLocation(string name) { this.name = name; }
		public override string ToString() { return name; }
	}

	public enum CBImpressionError { NoAdFound }

	public static class Chartboost
	{
		public static event Action<CBLocation> didCacheInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
		public static event Action<CBLocation> didDismissInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;
		public static event Action<CBLocation, CBImpressionError> didFailToRecordClick;
		public static event Action<CBLocation> didCacheRewardedVideo;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadRewardedVideo;
		public static event Func<CBLocation, bool> shouldDisplayRewardedVideo;
		public static event Action<CBLocation> willDisplayVideo;
		public static event Action<CBLocation> didDisplayRewardedVideo;
		public static event Action<CBLocation, int> didCompleteRewardedVideo;
		public static event Action<CBLocation> didDismissRewardedVideo;
		public static event Action<CBLocation> didCloseRewardedVideo;
		public static event Action<CBLocation> didClickRewardedVideo;
		public static event Action<CBLocation> didCacheInPlay;
		public static event Action<CBLocation, CBImpressionError> didFailToLoadInPlay;
		public static event Action didPauseClickForConfirmation;

		static readonly HashSet<CBLocation> interstitials = new HashSet<CBLocation>();
		// location -> the reward of the rewarded video cached there
		static readonly Dictionary<CBLocation, int> rewardedVideos = new Dictionary<CBLocation, int>();

		public static void cacheInterstitial(CBLocation location)
		{
			if (interstitials.Contains(location)) { if (didCacheInterstitial != null) didCacheInterstitial(location); }
			else if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
		}

		public static bool hasInterstitial(CBLocation location) { return interstitials.Contains(location); }

		/// <summary>Shows the ready interstitial: it is dismissed and closed at once. Without one the load fails.</summary>
		public static void showInterstitial(CBLocation location)
		{
			if (!interstitials.Remove(location))
			{
				if (didFailToLoadInterstitial != null) didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
				return;
			}
			if (didDismissInterstitial != null) didDismissInterstitial(location);
			if (didCloseInterstitial != null) didCloseInterstitial(location);
		}

		public static void cacheRewardedVideo(CBLocation location)
		{
			if (rewardedVideos.ContainsKey(location)) { if (didCacheRewardedVideo != null) didCacheRewardedVideo(location); }
			else if (didFailToLoadRewardedVideo != null) didFailToLoadRewardedVideo(location, CBImpressionError.NoAdFound);
		}

		public static bool hasRewardedVideo(CBLocation location) { return rewardedVideos.ContainsKey(location); }

		/// <summary>Plays the ready rewarded video to its end at once: display, complete with its reward, dismiss, close. Without one the load fails.</summary>
		public static void showRewardedVideo(CBLocation location)
		{
			int reward;
			if (!rewardedVideos.TryGetValue(location, out reward))
			{
				if (didFailToLoadRewardedVideo != null) didFailToLoadRewardedVideo(location, CBImpressionError.NoAdFound);
				return;
			}
			if (shouldDisplayRewardedVideo != null && !shouldDisplayRewardedVideo(location)) return;
			rewardedVideos.Remove(location);
			if (willDisplayVideo != null) willDisplayVideo(location);
			if (didDisplayRewardedVideo != null) didDisplayRewardedVideo(location);
			if (didCompleteRewardedVideo != null) didCompleteRewardedVideo(location, reward);
			if (didDismissRewardedVideo != null) didDismissRewardedVideo(location);
			if (didCloseRewardedVideo != null) didCloseRewardedVideo(location);
		}

		/// <summary>For tests only (nothing in the game or the host calls it): an interstitial is ready at the location.</summary>
		public static void TestMakeInterstitialReady(CBLocation location)
		{
			interstitials.Add(location);
			if (didCacheInterstitial != null) didCacheInterstitial(location);
		}

		/// <summary>For tests only (nothing in the game or the host calls it): a rewarded video paying the reward is ready at the location.</summary>
		public static void TestMakeRewardedVideoReady(CBLocation location, int reward)
		{
			rewardedVideos[location] = reward;
			if (didCacheRewardedVideo != null) didCacheRewardedVideo(location);
		}
	}
}
