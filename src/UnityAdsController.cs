using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Wraps the Unity Ads rewarded video and interstitial placements and reports ready ads to
/// globalAdsController, which decides which platform plays.
/// </summary>
public class UnityAdsController : MonoBehaviour {
	private bool isVideoReady;
	private bool isIntersitialReady;
	public globalAdsController globalAdControl;
	public bool isIntersitialActive=true;

	public string gameId = "YOUR_UNITY_ADS_GAME_ID";
	public bool testMode = false;
	public string rewardedVideoPlacementId = "rewardedVideo";
	public string intersitialPlacementId = "video";
	public int rewardedVideoGold = 50;


	public void StartAdPlatform()
	{
		if (Advertisement.isSupported && !Advertisement.isInitialized) {
			Advertisement.Initialize(gameId, testMode);
		}

		if (Debug.isDebugBuild) {
			Debug.Log("Unity Ads started");
		}
	}


	/// <summary>
	/// Polled every eight seconds by globalAdsController; a ready video also enrolls this
	/// GameObject in its video list.
	/// </summary>
	public bool QueryVideoAvailability()
	{
		isVideoReady=Advertisement.IsReady(rewardedVideoPlacementId);

		if (isVideoReady) {
			globalAdControl.MyPlatformHasVideoAd(this.gameObject);
			if (Debug.isDebugBuild) {
				Debug.Log("Unity Ads video is ready");
			}
		}
		return isVideoReady;
	}

	public bool QueryIntersitialAvailability()
	{
		isIntersitialReady=isIntersitialActive && Advertisement.IsReady(intersitialPlacementId);

		if (isIntersitialReady) {
			if (Debug.isDebugBuild) {
				Debug.Log("Unity Ads intersads is ready");
			}
			globalAdControl.MyPlatformHasIntersititialAd(this.gameObject);
		}
		return isIntersitialReady;
	}

	/// <summary>
	/// Invoked through SendMessage by globalAdsController. The music is muted while the video
	/// plays; gold is paid only when the video was watched to the end.
	/// </summary>
	public void OpenRewardVideo()
	{
		MasterAudio.PlaylistMasterVolume = 0f;
		ShowOptions options = new ShowOptions();
		options.resultCallback = HandleRewardVideoResult;
		Advertisement.Show(rewardedVideoPlacementId, options);
	}

	/// <summary>
	/// Also reached by SendMessage; it shows nothing unless the last availability query found an
	/// interstitial.
	/// </summary>
	public void OpenIntersitital()
	{
		if (isIntersitialReady) {
			MasterAudio.PlaylistMasterVolume = 0f;
			ShowOptions options = new ShowOptions();
			options.resultCallback = HandleIntersitialResult;
			Advertisement.Show(intersitialPlacementId, options);
		}
	}

	void HandleRewardVideoResult(ShowResult result)
	{
		MasterAudio.PlaylistMasterVolume = PlayerPrefs.GetFloat ("masterMusicVolume");
		if (Debug.isDebugBuild) {
			Debug.Log("Unity Ads rewarded video result: " + result);
		}
		if (result == ShowResult.Finished) {
			globalAdControl.RewardPlayerWithGold(rewardedVideoGold);
		}
	}

	void HandleIntersitialResult(ShowResult result)
	{
		MasterAudio.PlaylistMasterVolume = PlayerPrefs.GetFloat ("masterMusicVolume");
		if (Debug.isDebugBuild) {
			Debug.Log("Unity Ads intersitial result: " + result);
		}
	}
}
