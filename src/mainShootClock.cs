/*
 * Runs the pre-duel countdown and publishes each phase through DataSynchTimeSet. StartActual sets
 * countDownTime and starts the selected coroutines. Each coroutine waits in StopCountTemporary
 * until CountStartActual is called. The local countdown moves through phases 0, 2, 3 and 4 with
 * voice, music and heartbeat cues, then broadcasts countDownDone. The LAN version runs only on the
 * server and adds phases 1 and 5. mainCountdownClock is shared: the count-up resets it and raises
 * it, while the slider loop lowers it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class mainShootClock : MonoBehaviour
{
	public bool selfRunningScene;
	public bool countDownActive = true;
	public bool countUpActive;
	public bool countDownLanActive;
	public int currDatasyncTime = -1;
	float countDownTime;
	public float mainCountdownClock = 10.0f;
	public float countUpSeconds = 30.0f;
	public bool randomClock;

	public pistolTrigger[] playerPistols;
	public bool debugPlayerPistols;

	[SerializeField]
	public UISlider clockSlider;
	UIWidget clockWidget;
	public GameObject clockSliderGo;
	public float bountyAddonTime;
	public float cdAddonTime;
	public bool useSlider;
	GameObject netViewGo;
	synchronizedData dataSyncher;

	public GameObject serverSideStartScreen;
	public GameObject clientSideStartScreen;
	public bool MultiplayerLevel;
	public bool PracticeLevel;
	levelManager mainLevelController;
	bool isTimerStart;
	private string[] musicTracks={
		"ManoAMano2","ManoAManoPt1","ManoAManoPt3"		
	};

	void Start ()
	{
		isTimerStart = false;
		countDownTime = 0;
		DataSynchTimeSet (-1);
		mainLevelController = GetComponent <levelManager>();

		// With MultiplayerLevel false, neither start screen is touched.
		if (MultiplayerLevel && Network.isServer) {
			serverSideStartScreen.SetActive (true);
			clientSideStartScreen.SetActive (false);
		} else if (MultiplayerLevel && Network.isClient) {
			clientSideStartScreen.SetActive (true);
			serverSideStartScreen.SetActive (false);
		}
		if (PracticeLevel) {
			DataSynchTimeSet(4);//this will also set in level manager, redundant but may work :3
		}
		// Without selfRunningScene, other code must start StartActual or no countdown runs.
		if (selfRunningScene) {
			StartCoroutine (StartActual ());
		}

	}

	public void CountStartActual()
	{
		isTimerStart = true;
	}

	/// <summary>
	/// Contains no waits, so it finishes inside the StartCoroutine call that runs it.
	/// </summary>
	public IEnumerator StartActual() {
		MasterAudio.FadePlaylistToVolume (1.0f, 0.13f);
		countDownTime = mainCountdownClock;
		if (randomClock) {
			var randomMultiplier = Random.Range (0.4f, 2.0f);
			// Scales this start's count only, so mainCountdownClock keeps its value for the next start.
			countDownTime = mainCountdownClock * randomMultiplier;
		}
		// Example: mainCountdownClock 10 with a multiplier of 1.5 and cdAddonTime 2 gives a
		// countDownTime of 17.
		countDownTime = countDownTime + cdAddonTime;
		if (countDownActive) {
			// Started by name, so these strings must change whenever the coroutine methods are
			// renamed.
			StartCoroutine ("clockCountdown");
		}
		
		if (countUpActive) {
			StartCoroutine ("CountUpSeconds");
		}
		if (countDownLanActive) {
			netViewGo = GameObject.FindGameObjectWithTag ("NETWORKVIEW");
			if (netViewGo != null) {
				dataSyncher = netViewGo.GetComponentInChildren <synchronizedData> ();
				if (dataSyncher == null && Debug.isDebugBuild) {
					Debug.LogError ("Clock can't find data syncher for multiplay. Check Go and synchronizedData.cs");
				}
			}
			StartCoroutine ("clockCountdownLan");
		}
		if(Debug.isDebugBuild){
			Debug.Log("mainShootClock message(Harmless) ; clock controller started");
		}



		GetSlider ();
		yield break;

	}

	/// <summary>
	/// FindGameObjectWithTag finds only active objects. Once the slider is hidden because useSlider
	/// is false, later calls find nothing and the fields keep their old values.
	/// </summary>
	void GetSlider()
	{
		clockSliderGo = GameObject.FindGameObjectWithTag ("mainTimeSlider");
		if (clockSliderGo != null)
		{
			clockWidget = clockSliderGo.GetComponent <UIWidget>();
			if (useSlider)
			{
				clockSlider = clockSliderGo.GetComponent <UISlider>();
			}
			else
			{
				clockSliderGo.SetActive (false);
			}
		}

	}

	/// <summary>
	/// Counts mainCountdownClock up from 0 to countUpSeconds and moves the slider from 1 down to 0.
	/// With countUpSeconds 30, the slider shows 0.5 after 15 seconds.
	/// </summary>
	IEnumerator CountUpSeconds()
	{
		yield return StartCoroutine (StopCountTemporary ());
		mainCountdownClock = 0;
		yield return new WaitForSeconds (0.3f); 
		if (clockSlider == null)
		{
			GetSlider ();
		}
		while (mainCountdownClock < countUpSeconds) {

			mainCountdownClock += Time.deltaTime;
			if (useSlider && clockSlider != null) {
				clockSlider.value = GeneralTools.Remap (mainCountdownClock, 0, countUpSeconds, 1.0f, 0);

			}
			yield return null;
		}
		GeneralTools.sendBroadcastAll ("CountUpDone");
		yield return new WaitForSeconds (3);
		yield break;
	}

	IEnumerator OnUpdate()
	{
		yield break;
	}

	/// <summary>
	/// Holds every countdown until isTimerStart is true; nothing here clears the flag again.
	/// </summary>
	public IEnumerator StopCountTemporary()
	{
		while (!isTimerStart)
		{
			yield return null;
		}
		yield break;
	}
	IEnumerator clockCountdown()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log ("clockCountdown  started");
		}
		yield return StartCoroutine (StopCountTemporary());

		yield return new WaitForSeconds (0.3f); 
		MasterAudio.TriggerPlaylistClip (musicTracks[UnityEngine.Random.Range(0,musicTracks.Length)]);


		if (clockSlider == null)
		{
			GetSlider ();
		}
		DataSynchTimeSet (0);
		

		if ( useSlider && clockSlider != null) {	
			StartCoroutine (TimeSliderControl());
		}
		

		// These are fractions of countDownTime. For 10 seconds the waits are 0.5, 3.5 and 9, so
		// with the 0.3 and 0.1 delays, firing comes about 13.4 seconds after the start signal.
		float readyT = countDownTime * 0.05f;
		float steadyT = countDownTime * 0.35f;
		float openTriggersTime = countDownTime * 0.9f;
		float fireT = 0.1f; 

		yield return new WaitForSeconds (readyT);
		DataSynchTimeSet (2);
		// The music dips to 0.5 at ready and 0.15 at steady, then returns to 1.0 at fire.
		MasterAudio.FadePlaylistToVolume (0.5f, 1.4f);
		MasterAudio.PlaySoundAndForget (I2.Loc.ScriptLocalization.Get("dia_ready"));
		MasterAudio.PlaySoundAndForget ("HeartBeatSlow");
		globalHudText.HudTextUpdate(I2.Loc.ScriptLocalization.Get("order_readyText"),0,new Vector3(0,1,0)*2);
		yield return new WaitForSeconds (steadyT);
		DataSynchTimeSet (3);
		MasterAudio.FadePlaylistToVolume (0.15f, 3.0f);
		MasterAudio.PlaySoundAndForget (I2.Loc.ScriptLocalization.Get("dia_steady"));
		MasterAudio.StopBus ("heartBeat");
		MasterAudio.PlaySoundAndForget ("HeartBeatFast");
		globalHudText.HudTextUpdate(I2.Loc.ScriptLocalization.Get("order_steadyText"),0,new Vector3(0,1,0)*2);

		yield return new WaitForSeconds (openTriggersTime);
		DataSynchTimeSet (4);


		// Prefers the levelManager on this object; without one, the call is broadcast to all
		// objects instead.
		if(mainLevelController != null)
		{
			StartCoroutine (mainLevelController.countDownDoneActivateTriggers ());
		}
		else
		{
			GeneralTools.sendBroadcastAll ("countDownDoneActivateTriggers");
		}

		yield return new WaitForSeconds (fireT);
		DataSynchTimeSet (4);
		MasterAudio.FadePlaylistToVolume (0.15f, 3.0f);
		MasterAudio.PlaySoundAndForget (I2.Loc.ScriptLocalization.Get("dia_fire"));
		MasterAudio.StopBus ("heartBeat");

		GeneralTools.sendBroadcastAll ("countDownDone");
		globalHudText.HudTextUpdate(I2.Loc.ScriptLocalization.Get("order_fireText"),0,new Vector3(0,1,0)*2);
		MasterAudio.FadePlaylistToVolume (1.0f, 1.0f);
		yield break;
	}

	/// <summary>
	/// Never ends on its own. Each frame it lowers mainCountdownClock and maps it onto the slider's
	/// 0 to 1 range against countDownTime.
	/// </summary>
	IEnumerator TimeSliderControl()
	{

		while (true) { 
			clockWidget.color = new Color (1f, 1f, 1f, 1f);
			clockSlider.value = GeneralTools.Remap (mainCountdownClock, 0, countDownTime, 0, 1);
			mainCountdownClock -= Time.deltaTime;
			yield return null;
		}
	}

	public IEnumerator clockCountdownLan()
	{
		if(Debug.isDebugBuild){
			Debug.Log ("Countdown LAN started");
		}
		yield return new WaitForSeconds (0.3f); 


		if(clockSlider == null)
		{
			GetSlider ();
		}

		if (Network.isServer) {
			DataSynchTimeSet(0);
			yield return StartCoroutine( StopCountTemporary());

			DataSynchTimeSet (1);


			yield return new WaitForSeconds (0.3f); 

			// For a countDownTime of 10 the waits are 0.5, 4.5, 9.9 and 0.1 seconds, then a 7
			// second hold before phase 5.
			float readyT = countDownTime * 0.05f;
			float steadyT = countDownTime * 0.45f;
			float openTriggersTime = countDownTime * 0.99f;
			float fireT = countDownTime - openTriggersTime;
			
			yield return new WaitForSeconds (readyT);
			DataSynchTimeSet(2);
			yield return new WaitForSeconds (steadyT);
			DataSynchTimeSet(3);
			yield return new WaitForSeconds (openTriggersTime);
			DataSynchTimeSet(4);
			yield return new WaitForSeconds (fireT);
			yield return new WaitForSeconds (7);//stall
			DataSynchTimeSet(5);
		}
		yield break;
	}
	
	#region Countdownfor lan
	
	
	/// <summary>
	/// dataSyncher is looked up only on the LAN path, so elsewhere only the two local values
	/// change.
	/// </summary>
	public void DataSynchTimeSet(int timeNow)
	{
		if (dataSyncher != null) {
			dataSyncher.sTime = timeNow;
		}
		GeneralTools.countDownClockMode = timeNow;
		currDatasyncTime = timeNow;
	}
	#endregion

	
	/// <summary>
	/// WaitForSeconds uses scaled time, so every countdown wait stays frozen while timeScale is 0.
	/// Unpausing sets phase 1, whatever phase was active before.
	/// </summary>
	public void UnpauseGame()
	{
		Time.timeScale = 1.0f;
		DataSynchTimeSet(1);
		GeneralTools.GamePaused = false;
		
	}

	public void PauseGame()
	{
		Time.timeScale = 0.0f;
		GeneralTools.GamePaused = true;
	}
	void enablePlayerWeapons()
	{
	}

	/// <summary>
	/// Lowers timeScale by 0.01 each frame, which takes about 100 frames from 1. It then waits p
	/// seconds of real time, which timeScale does not affect, and restores normal speed.
	/// </summary>
	IEnumerator Pause(int p)
	{
		float timerCD = 1.0f;
		while (timerCD >= 0.01f){
			timerCD-= 0.01f;
			Time.timeScale = timerCD;
			yield return null;
		}
		
		var pauseEndTime = Time.realtimeSinceStartup + p;
		while(Time.realtimeSinceStartup < pauseEndTime) {
			yield return 0;
		}
		Time.timeScale = 1;
	}
}
