/*
 * Coordinates rewarded and interstitial ads across the Chartboost and Unity Ads controllers. Awake
 * starts each enabled platform or deactivates its GameObject, then a looping coroutine polls both
 * for rewarded videos every eight seconds. Ready platforms add themselves to a queue, and the
 * reward button is enabled or disabled from each poll. A button press shows the oldest queued
 * platform's video by SendMessage, and the reward comes back through RewardPlayerWithGold. On each
 * level load a non-premium player may get an interstitial after enough single-player duels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class globalAdsController : MonoBehaviour {
	
	public GameObject showMeAdButton;
	/// <summary>
	/// Set in Awake, which also hands it this controller and calls StartButton before the polling
	/// loop first enables or disables it.
	/// </summary>
	rewardedAdButtonController showMeAdButtonController;
	public UIPanel showMeAdButtonMainRoot;
	public bool showChartboost=true;
	public bool showChartboostIntersitial;
	public chartboostController chartboostControl;
	public bool showUnityAds=true;
	public bool showUnityAdsIntersitial;
	public UnityAdsController UnityAdsControl;
	//DEFAULT AD SHOWN
	public int currentAdMode=1;
	
	public GameObject videoAdReadyPlatformGo;
	public GameObject intersititialAdReadyPlatformGo;
	
	/// <summary>
	/// Queue of platforms with a ready rewarded video, filled without duplicates by
	/// MyPlatformHasVideoAd and consumed from index 0 by PlayerWantsAd.
	/// </summary>
	public List <GameObject> availableVideoPlatformGoList=new List <GameObject>();
	public List <GameObject> availableIntersitialPlatformGoList=new List <GameObject>();
	private bool intersititialToShowReady=false;
	private bool videoPollingPaused=false;
	public static int previousShownAdType=1;
	
	public int ShowAdInEachSinglePlayerGame = 5;
	/// <summary>
	/// Duel threshold for the next interstitial; an ad needs SinglePlayerDuelCount strictly above
	/// it.
	/// </summary>
	private int nextAdCount=5;
	
	// Use this for initialization
	void Awake () {
		
		showMeAdButtonController=showMeAdButton.GetComponent<rewardedAdButtonController>();
		showMeAdButtonController.globalAdControl=this;
		showMeAdButtonController.StartButton();
		
		if (showChartboost) {
		if (showChartboostIntersitial) {
						chartboostControl.isIntersitialActive = true;
				}
		chartboostControl.StartAdPlatform ();
		}
		else{
			chartboostControl.gameObject.SetActive(false);
		}
		
		if (showUnityAds) {
			
			if (showUnityAdsIntersitial) {
				UnityAdsControl.isIntersitialActive=true;
			}
			
			UnityAdsControl.StartAdPlatform ();

		}
		else{
			UnityAdsControl.gameObject.SetActive(false);
		}
		
		// Integer Random.Range excludes its upper bound, so the first threshold is 4 or 5.
		nextAdCount=Random.Range(4,6);
		
		// Started by name so StopCoroutine with the same string can pause it during a cooldown.
		StartCoroutine("CheckVideoOnPlatforms");
		
		
		
	}
	
	IEnumerator CheckVideoOnPlatforms()
	{
			
		while (1>0) {
			
			bool ssAct=false;
			bool cbAct=false;
	if (showChartboost) {
			 cbAct=chartboostControl.QueryVideoAvailability();
			
		}
		bool uaAct=false;
		
		if (showUnityAds) {
			
				uaAct=UnityAdsControl.QueryVideoAvailability();
			
		}
		
		if(ssAct || cbAct || uaAct)
		{
			showMeAdButtonController.EnableButton();
		}
		else
		{
			showMeAdButtonController.DisableButton();
		}
		
		if (Debug.isDebugBuild) {
			Debug.Log("Checking rewarded video ads on all platforms ssact "+ssAct+"  cbact "+cbAct+"  uaact "+uaAct);
		}
			// Eight seconds plus one extra frame pass between polls.
			yield return new WaitForSeconds(8);
		yield return null;
		}
		
	}

	
	
	IEnumerator CheckIntersitialOnPlatforms()
	{
		
		// Cleared first so only platforms whose query says ready now re-add themselves, dropping
		// entries from earlier levels.
		availableIntersitialPlatformGoList.Clear();
		
		bool ssIntAct=false;
		
		
		bool cbIntAct=false;
	if (showChartboostIntersitial) {
			 cbIntAct=chartboostControl.QueryIntersitialAvailability();
			
		}
		bool uaIntAct=false;
	
		if (showUnityAdsIntersitial) {
			
				uaIntAct=UnityAdsControl.QueryIntersitialAvailability();
	
		}
		
		// The player preference gates every platform's interstitial.
		if(GeneralTools.playerWantsToSeeAds && (ssIntAct || cbIntAct || uaIntAct))
		{
			intersititialToShowReady=true;
		}
		else
		{intersititialToShowReady=false;}
		
		if(Debug.isDebugBuild)
		{
			Debug.Log("Checking intersitial ads on all platforms ssact "+ssIntAct+"  cbact "+cbIntAct+"  uaact "+uaIntAct);
		}
		// Nothing yields before this point, so StartCoroutine runs the whole body before
		// returning, and OnLevelWasLoaded can read intersititialToShowReady on its next line.
		yield break;
	}
	
	
	public void PlayerWantsAd()
	{	
		videoAdReadyPlatformGo=null;
		
		// With an empty queue nothing is shown, yet the cooldown below still runs and hides the
		// button.
		if (availableVideoPlatformGoList.Count>0 && availableVideoPlatformGoList[0] != null) {
			
			
			videoAdReadyPlatformGo=availableVideoPlatformGoList[0];
			
					videoAdReadyPlatformGo.SendMessage("OpenRewardVideo");
					// Removed so the next request goes to another platform or waits until a later
					// poll re-adds this one.
					availableVideoPlatformGoList.Remove(availableVideoPlatformGoList[0]);
				GoogleAnalytics.Client.SendEventHit ("PlayerWantsAds", "RewardedVideo", "EarnGoldButton", 1);
		}
		
			// Stopping first restarts the timer instead of running two cooldowns; stopping by name
			// affects only coroutines started by name.
			StopCoroutine("EnterCoolDownPeriod");
			StartCoroutine("EnterCoolDownPeriod");
	}
	
	
	public void MyPlatformHasVideoAd(GameObject thisPlatform)
	{
		// The Contains check matters because every poll calls this again while an ad stays ready.
		if (!availableVideoPlatformGoList.Contains(thisPlatform)) {
			availableVideoPlatformGoList.Add(thisPlatform);
		}
	}
	
	
	public void MyPlatformHasIntersititialAd(GameObject thisPlatform)
	{
		if (!availableIntersitialPlatformGoList.Contains(thisPlatform)) {
			availableIntersitialPlatformGoList.Add(thisPlatform);
		}
	}
	
	/// <summary>
	/// 
	/// COOLDOWN AD PERIOD, 
	/// PLAYER CAN NOT WATCH MULTIPLE ADS SEQUENTIALLY 
	/// 
	/// </summary>
	/// <returns>The cool down period.</returns>
	IEnumerator EnterCoolDownPeriod()
	{
		
		// The polling loop pauses during the cooldown only when no platform is queued; a new
		// cooldown replaces a running one, and the last one's end starts the loop again.
		if (availableVideoPlatformGoList.Count<1) {
			StopCoroutine("CheckVideoOnPlatforms");
			videoPollingPaused=true;
		}
		// Alpha 0 hides the whole button panel for a random 3 to 10 seconds; float Random.Range
		// includes both ends.
		showMeAdButtonMainRoot.alpha=0;
		yield return new WaitForSeconds(Random.Range(3f,10f));
		if (videoPollingPaused) {
			StartCoroutine("CheckVideoOnPlatforms");
			videoPollingPaused=false;
		}
		showMeAdButtonMainRoot.alpha=1;
	}
	
	
	void OnLevelWasLoaded(int LevelID)
	{
		
		// Premium users skip the interstitial check entirely, and the duel counter is left as it
		// is.
		if (GeneralTools.PremiumUser) {
			if(Debug.isDebugBuild)
			{
				Debug.Log("PLAYER IS A PREMIUM USER");
			}
			
			return;
		}
		
		StartCoroutine( CheckIntersitialOnPlatforms () );
		
		
		// Example: with nextAdCount 4, an interstitial is tried once SinglePlayerDuelCount reaches
		// 5.
		if (intersititialToShowReady && GeneralTools.SinglePlayerDuelCount>nextAdCount) {
			
			intersititialAdReadyPlatformGo=null;
			
			if (availableIntersitialPlatformGoList.Count>0 && availableIntersitialPlatformGoList[0] != null) {
				intersititialAdReadyPlatformGo=availableIntersitialPlatformGoList[0];
				intersititialAdReadyPlatformGo.SendMessage("OpenIntersitital");
				if (Debug.isDebugBuild) {
					Debug.Log("show int ad signal sending to :  "+intersititialAdReadyPlatformGo.name);
				}
				
				availableIntersitialPlatformGoList.Remove(availableIntersitialPlatformGoList[0]);
				
				}
			// Later thresholds are 3, 4 or 5, and the counter resets even when no platform was
			// queued to show.
			nextAdCount=Random.Range (3,6);
			GeneralTools.SinglePlayerDuelCount=0;
			
			
		}
		
	}
	
	
	
	public void RewardPlayerWithGold(int gold)
	{
		GeneralTools.AddGoldCoinsToAccount(gold);
		
		StopCoroutine("EnterCoolDownPeriod");
		StartCoroutine("EnterCoolDownPeriod");
	}
	
}
