/*
 * Wraps the Chartboost SDK for the single placement CBLocation.Default. StartAdPlatform caches a
 * rewarded video and, when enabled, an interstitial. The Query methods ask the SDK whether each ad
 * is loaded and, if so, register this GameObject with globalAdControl, which later triggers
 * OpenRewardVideo or OpenIntersitital on it through SendMessage. SDK callbacks are subscribed in
 * OnEnable and unsubscribed in OnDisable; most only log in debug builds, but some mute and restore
 * music around videos, pay out rewards or request the next ad. globalAdControl must be assigned
 * before any query or completed video, since both dereference it.
 */
using UnityEngine;
using ChartboostSDK;

public class chartboostController : MonoBehaviour {
	private bool isVideoReady;
	/// <summary>
	/// Holds the result of the last QueryIntersitialAvailability call; OpenIntersitital trusts it
	/// without asking the SDK again, so a show request is ignored until a query has reported an ad.
	/// </summary>
	private bool isIntersitialReady;
	public globalAdsController globalAdControl;
	/// <summary>
	/// Gates every interstitial cache request made by this controller.
	/// </summary>
	public bool isIntersitialActive=true;

	

	
	/// <summary>
	/// Called from globalAdsController.Awake; the cache calls only start loading, and readiness is
	/// learned later through the Query methods.
	/// </summary>
	public void StartAdPlatform()
	{		
		// Cache a Rewarded Video for when you want to show it later
		Chartboost.cacheRewardedVideo (CBLocation.Default);
        
		if (isIntersitialActive) {
			Chartboost.cacheInterstitial (CBLocation.Default);
		}
		

		if (Debug.isDebugBuild) {
			Debug.Log("Chartboost started");
		}
	}
	
	
	public void CacheIntersititial()
	{
		if (isIntersitialActive) {
						Chartboost.cacheInterstitial (CBLocation.Default);
				}
	}
	
	
	public bool QueryVideoAvailability()
	{
      // Asks the SDK on every call instead of relying on didCacheRewardedVideo, which only logs;
      // globalAdsController polls this every eight seconds.
      isVideoReady=Chartboost.hasRewardedVideo(CBLocation.Default);
		
		if (isVideoReady) {
			// The controller ignores a platform it already holds, so repeated polls while the
			// video stays ready queue this GameObject once.
			globalAdControl.MyPlatformHasVideoAd(this.gameObject);
			if (Debug.isDebugBuild) {
			Debug.Log("Chartboost video is ready");
				}
		}
		return isVideoReady;
	}
	
	public bool QueryIntersitialAvailability()
	{
		isIntersitialReady=Chartboost.hasInterstitial (CBLocation.Default);
		
		if (isIntersitialReady) {
			if (Debug.isDebugBuild) {
			Debug.Log("Chartboost intersads is ready");
				}
			
			// globalAdsController clears its interstitial list before querying on each level load,
			// so a ready ad is queued afresh for that load.
			globalAdControl.MyPlatformHasIntersititialAd(this.gameObject);
		}
	
		return isIntersitialReady;
	}
	
	/// <summary>
	/// Invoked by name through SendMessage; playback is then reported through the callbacks below,
	/// which handle muting, reward and recaching.
	/// </summary>
	public void OpenRewardVideo()
	{
		Chartboost.showRewardedVideo (CBLocation.Default);
	}
	
	public void OpenIntersitital()
	{
		if (isIntersitialReady) {
						Chartboost.showInterstitial (CBLocation.Default);
				}
	}
	
	///// EVENTS CONTROL
	/// <summary>
	/// Handlers are attached here only, so each fires once until OnDisable removes it.
	/// </summary>
	void OnEnable() {
		OnstartEvents();
	}
	
	
	void OnstartEvents()
	{
		// Chartboost events are static, so a handler attached here keeps this component referenced
		// until the matching removal in OnDestroyEvents runs.
		Chartboost.didFailToRecordClick += didFailToRecordClick;
		Chartboost.didFailToLoadRewardedVideo += didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo += didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo += didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo += didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo += shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo += didDisplayRewardedVideo;
		Chartboost.didCacheInPlay += didCacheInPlay;
		Chartboost.didFailToLoadInPlay += didFailToLoadInPlay;
		Chartboost.didPauseClickForConfirmation += didPauseClickForConfirmation;
		Chartboost.willDisplayVideo += willDisplayVideo;
		
		
		Chartboost.didCacheInterstitial += didCacheIntersititial;
		Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
		Chartboost.didCloseInterstitial += didCloseInterstitial;
		Chartboost.didDismissInterstitial += didDismissInterstitial;
	}
	
	
	
	void OnDestroyEvents()
	{
		Chartboost.didFailToRecordClick -= didFailToRecordClick;
		Chartboost.didFailToLoadRewardedVideo -= didFailToLoadRewardedVideo;
		Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
		Chartboost.didCloseRewardedVideo -= didCloseRewardedVideo;
		Chartboost.didClickRewardedVideo -= didClickRewardedVideo;
		Chartboost.didCacheRewardedVideo -= didCacheRewardedVideo;
		Chartboost.shouldDisplayRewardedVideo -= shouldDisplayRewardedVideo;
		Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
		Chartboost.didDisplayRewardedVideo -= didDisplayRewardedVideo;
		Chartboost.didCacheInPlay -= didCacheInPlay;
		Chartboost.didFailToLoadInPlay -= didFailToLoadInPlay;
		Chartboost.didPauseClickForConfirmation -= didPauseClickForConfirmation;
		Chartboost.willDisplayVideo -= willDisplayVideo;
		
		
		
		Chartboost.didCacheInterstitial -= didCacheIntersititial;
		
	}
	
	
	
	
	
	
	
	void didCacheIntersititial( CBLocation location )
	{
		if (Debug.isDebugBuild) {
			Debug.Log( "didCacheIntersititial: " + location );
		}
	}
	
	
	void didFailToLoadInterstitial( CBLocation location, CBImpressionError error )
	{
		if (Debug.isDebugBuild) {
			Debug.Log( string.Format( "didFailToLoadInterstitial: {0} at location: {1}", error, location ) );
		}
	}
	
	
	void didCloseInterstitial( CBLocation location )
	{
		// Requests a fresh interstitial at once so a later level load can find one ready; the
		// dismiss handler does the same.
		CacheIntersititial();
		if (Debug.isDebugBuild) {
			Debug.Log( string.Format( "didCloseInterstitial at location: {0}", location ) );
		}
	}
	
	
	void didDismissInterstitial( CBLocation location )
	{
		CacheIntersititial();
		if (Debug.isDebugBuild) {
			Debug.Log( string.Format( "didDismissInterstitial at location: {0}", location ) );
		}
	}
	
	
	void didFailToRecordClick( CBLocation location, CBImpressionError error )
	{
		if (Debug.isDebugBuild) {
			Debug.Log( string.Format( "didFailToRecordClick: {0} at location: {1}", error, location ) );
		}
	}
	
	
	void didFailToLoadRewardedVideo( CBLocation location, CBImpressionError error )
	{
		if (Debug.isDebugBuild) {
			Debug.Log( string.Format( "didFailToLoadRewardedVideo: {0} at location {1}", error, location ) );
		}
	}
	
	
	void didDismissRewardedVideo( CBLocation location )
	{
		// Restores the playlist volume that willDisplayVideo set to zero from the saved music
		// setting; GetFloat yields 0 if the key was never saved.
		MasterAudio.PlaylistMasterVolume = PlayerPrefs.GetFloat ("masterMusicVolume");
        if (Debug.isDebugBuild) {
			Debug.Log( "didDismissRewardedVideo: " + location );
		}
	}
	
	
	void didCloseRewardedVideo( CBLocation location )
	{
		MasterAudio.PlaylistMasterVolume = PlayerPrefs.GetFloat ("masterMusicVolume");
        if (Debug.isDebugBuild) {
			Debug.Log( "didCloseRewardedVideo: " + location );
		}
	}
	
	
	void didClickRewardedVideo( CBLocation location )
	{
		if (Debug.isDebugBuild) {
			Debug.Log( "didClickRewardedVideo: " + location );
		}
	}
	
	
	void didCacheRewardedVideo( CBLocation location )
	{
		if (Debug.isDebugBuild) {
			Debug.Log( "didCacheRewardedVideo: " + location );
		}
	}
	
	
	bool shouldDisplayRewardedVideo( CBLocation location )
	{
		if (Debug.isDebugBuild) {
			Debug.Log( "shouldDisplayRewardedVideo: " + location );
		}
		
		// Returning true lets every rewarded video display without a further check.
		return true;
	}
	
	
	void didCompleteRewardedVideo( CBLocation location, int reward )
	{
		if (Debug.isDebugBuild) {
			Debug.Log( string.Format( "didCompleteRewardedVideo: reward {0} at location {1}", reward, location ) );
		}
		// The amount comes from the SDK; the controller adds it to gold and restarts its cooldown,
		// then a new video is cached so a later poll can find one.
		globalAdControl.RewardPlayerWithGold(reward);
		Chartboost.cacheRewardedVideo (CBLocation.Default);
	}
	
	
	void didDisplayRewardedVideo( CBLocation location )
	{
		if (Debug.isDebugBuild) {
			Debug.Log( "didDisplayRewardedVideo: " + location );
		}
	}
	
	
	void didCacheInPlay( CBLocation location )
	{
		if (Debug.isDebugBuild) {
			Debug.Log( "didCacheInPlay called: " + location );
		}
	}
	
	
	void didFailToLoadInPlay( CBLocation location, CBImpressionError error )
	{
		if (Debug.isDebugBuild) {
			Debug.Log( string.Format( "didFailToLoadInPlay: {0} at location: {1}", error, location ) );
		}
	}
	
	
	void didPauseClickForConfirmation()
	{
		if (Debug.isDebugBuild) {
			Debug.Log( "didPauseClickForConfirmation called" );
		}
	}
	
	
	void willDisplayVideo( CBLocation location )
	{
		// Silences the music playlist for any video; the rewarded-video close and dismiss handlers
		// restore it.
		MasterAudio.PlaylistMasterVolume = 0f;
		if (Debug.isDebugBuild) {
			Debug.Log( "willDisplayVideo: " + location );
		}
	}
	
	void OnDisable()
	{
		OnDestroyEvents();
		}

}
