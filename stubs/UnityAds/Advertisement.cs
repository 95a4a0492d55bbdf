// Stand-in for the Unity Ads SDK: no ad is ever ready and showing one fails; only a test's own call makes a placement ready, and then it plays to the end.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static readonly HashSet<string> readyPlacements = new HashSet<string>();

		public static bool isSupported { get { return true; } }
		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode)
		{
			isInitialized = true;
		}

		public static bool IsReady(string placementId)
		{
			return readyPlacements.Contains(placementId);
		}

		/// <summary>Plays the ready placement at once and reports Finished; a placement that is not ready reports Failed.</summary>
		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = readyPlacements.Remove(placementId) ? ShowResult.Finished : ShowResult.Failed;
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}

		/// <summary>For tests only (nothing in the game or the host calls it): the placement has an ad ready, for one showing.</summary>
		public static void TestMakeReady(string placementId)
		{
			readyPlacements.Add(placementId);
		}
	}
}
