/*
 * Sets up a level for one of several game modes, then starts the level manager and the shoot clock
 * in turn. Each entry coroutine finds the object tagged mainController, fills this component's
 * bounty fields, and yields to LevelManagerAssign and then MainClockAssign. The bounty fields come
 * from the selected menu entry in story mode and from random draws in the duel modes. Practice
 * mode pushes no bounty data. MainClockAssign runs only after the level manager's StartActual has
 * finished.
 */
using UnityEngine;
using System.Collections;

public class wantedLevelLoader : MonoBehaviour {
	private menuFlowController menuFlowMain;
	private wantedLevelEntry selectedWantedEntry;
	public float bountySpeedMultiplier = 1f;
	public int bountyDifficultyLevel = 1;
	public GameObject predeterminedBounty;
	public string bountyName;
	public float bountyAddonTime;
	public float bountyCdAddonTime;
	public Texture2D bountyPicture;
	public int bountyReward;
	public bool isWantedAlive;
	public Object sceneryPrefab;
	public levelManager mainLevelController;
	public levelManagerPractice mainLevelPracticeController;
	public mainShootClock mainClock;
	public string thisLevelIDName;

	public Object[] sceneryPrefabs;

	/// <summary>
	/// Story mode reads the entry at menuFlowMain.selectedSceneID, so it needs a menuFlowController
	/// on this same GameObject.
	/// </summary>
	public IEnumerator GameLoadAwakeActual(){
		if (Debug.isDebugBuild) { Debug.Log("game loader started"); }

		GameObject mainController = GameObject.FindGameObjectWithTag("mainController");
		menuFlowMain = GetComponent<menuFlowController>();

		mainLevelController = mainController.GetComponent<levelManager>();
		mainClock = mainController.GetComponent<mainShootClock>();

		selectedWantedEntry = menuFlowMain.wantedArray[menuFlowMain.selectedSceneID];

		predeterminedBounty = selectedWantedEntry.bountyPrefab;
		bountyName = selectedWantedEntry.bountyName;

		bountyPicture = selectedWantedEntry.wantedPortrait;
		bountyReward = selectedWantedEntry.bountyReward;
		isWantedAlive = selectedWantedEntry.isWantedAlive;
		
		bountySpeedMultiplier = selectedWantedEntry.bountySpeedMultiplier;
		// Random difficulty is switched off so the entry's own bountyDifficultyLevel, passed on in
		// LevelManagerAssign, applies.
		mainLevelController.randomBountyDifficulty = false;
		bountyDifficultyLevel = selectedWantedEntry.bountyDifficultyLevel;
		sceneryPrefab = selectedWantedEntry.sceneryPrefab;

		// Random.Range with ints excludes the max, so the index runs from 0 to Length-1. An empty
		// sceneryPrefabs array makes index 0 out of range.
		if (sceneryPrefab == null){
			int prefabId = Random.Range(0, sceneryPrefabs.Length);
			sceneryPrefab = sceneryPrefabs[prefabId];
		}

		bountyAddonTime = selectedWantedEntry.bountyAddonTime;
		bountyCdAddonTime = selectedWantedEntry.countDownAddonTime;

		yield return StartCoroutine(LevelManagerAssign(true, 1));
		yield return StartCoroutine(MainClockAssign(true));

		yield break;
	}

	public IEnumerator LANGameLoadAwakeActual(){
		yield break;
	}

	/// <summary>
	/// Instant duel starts one random bounty and keeps any sceneryPrefab already set.
	/// </summary>
	public IEnumerator InstantDuelLoadAwakeActual(){
		if (Debug.isDebugBuild) { Debug.Log("instant duel loader started"); }
		GameObject mainController = GameObject.FindGameObjectWithTag("mainController");
		menuFlowMain = GetComponent<menuFlowController>();
		
		mainLevelController = mainController.GetComponent<levelManager>();
		mainClock = mainController.GetComponent<mainShootClock>();
		
		mainLevelController.randomBounty = true;
		mainLevelController.randomBountyPlacement = true;
		mainLevelController.randomBountyDifficulty = true;
		
		predeterminedBounty = null;
		bountyName = "Random Bounty";
		
		if (sceneryPrefab == null){
			int prefabId = Random.Range(0, sceneryPrefabs.Length);
			sceneryPrefab = sceneryPrefabs[prefabId];
		}

		// The integer draw gives 0 or 1, so whether the bounty is wanted alive is a coin flip.
		int isWantedAliveInt = Random.Range(0, 2);
		if (isWantedAliveInt == 0){
			isWantedAlive = false;
		}else{
			isWantedAlive = true;
		}

		// Negative draws clamp to 0, so about half of all duels pay no reward. For example, a draw
		// of 0.5 with a base of 300 gives a reward of 150.
		float rewardDraw = Random.Range(-1f, 1f);
		float rewardMultiplier = Mathf.Clamp01(rewardDraw);

		bountyReward = Mathf.RoundToInt(Random.Range(100f, 500f) * rewardMultiplier);
		
		// Clock addon time falls between -3 and 3.
		bountyCdAddonTime = Random.Range(-3f, 3f);
		yield return StartCoroutine(LevelManagerAssign(true, 1));
		yield return StartCoroutine(MainClockAssign(true));

		yield break;
	}
	/// <summary>
	/// Same setup as the instant duel, except bountyCount is passed through as the number of
	/// bounties.
	/// </summary>
	public IEnumerator GangDuelLoadAwakeActual(int bountyCount){

		if (Debug.isDebugBuild) { Debug.Log("instant duel loader started"); }
		GameObject mainController = GameObject.FindGameObjectWithTag("mainController");
		menuFlowMain = GetComponent<menuFlowController>();
		
		mainLevelController = mainController.GetComponent<levelManager>();
		mainClock = mainController.GetComponent<mainShootClock>();
		
		mainLevelController.randomBounty = true;
		mainLevelController.randomBountyPlacement = true;
		mainLevelController.randomBountyDifficulty = true;
		
		predeterminedBounty = null;
		bountyName = "Random Bounty";
		
		if (sceneryPrefab == null){
			int prefabId = Random.Range(0, sceneryPrefabs.Length);
			sceneryPrefab = sceneryPrefabs[prefabId];
		}
		
		int isWantedAliveInt = Random.Range(0, 2);
		if (isWantedAliveInt == 0){
			isWantedAlive = false;
		}else{
			isWantedAlive = true;
		}
		
		float rewardDraw = Random.Range(-1f, 1f);
		float rewardMultiplier = Mathf.Clamp01(rewardDraw);
		
		bountyReward = Mathf.RoundToInt(Random.Range(100f, 500f) * rewardMultiplier);
		
		bountyCdAddonTime = Random.Range(-3f, 3f);
		yield return StartCoroutine(LevelManagerAssign(true, bountyCount));
		yield return StartCoroutine(MainClockAssign(true));
		
		yield break;
	}

	/// <summary>
	/// Only the practice controller and the clock are fetched here. No bounty values are copied.
	/// </summary>
	public IEnumerator PracticeLevelLoadAwakeActual(){
		GameObject mainController = GameObject.FindGameObjectWithTag("mainController");
		mainLevelPracticeController = mainController.GetComponent<levelManagerPractice>();
		mainClock = mainController.GetComponent<mainShootClock>();

		yield return StartCoroutine(LevelManagerAssign(false, 0));
		yield return StartCoroutine(MainClockAssign(false));
		yield break;
	}

	/// <summary>
	/// Bounty values are copied only when a bounty is active. A non-null mainLevelController is
	/// started in preference to the practice controller.
	/// </summary>
	private IEnumerator LevelManagerAssign(bool isBountyActive, int bountyCount){
		if (isBountyActive){
			mainLevelController.predeterminedBounty = predeterminedBounty;
			mainLevelController.bountyName = bountyName;
			mainLevelController.bountyReward = bountyReward;
			mainLevelController.bountyPortrait = bountyPicture;
			mainLevelController.isWantedAlive = isWantedAlive;
			mainLevelController.predeterminedSceneryPrefab = sceneryPrefab;
			mainLevelController.bountySpeedMultiplier = bountySpeedMultiplier;
			mainLevelController.bountyAddonTime = bountyAddonTime;

			mainLevelController.countOfBounties = bountyCount;
			
			mainLevelController.bountyDifficultyLevel = bountyDifficultyLevel;
		}

		if (mainLevelController != null){
			yield return StartCoroutine(mainLevelController.StartActual());
		}else if (mainLevelPracticeController != null){
			yield return StartCoroutine(mainLevelPracticeController.StartActual());
		}else{ if (Debug.isDebugBuild) { Debug.LogWarning("wantedLevelLoader message warn : main level controller is out of reference. Check accordingly"); } }
		
		yield break;
	}
	/// <summary>
	/// The countdown addon is applied only in bounty modes, before the clock starts.
	/// </summary>
	private IEnumerator MainClockAssign(bool isBountyActive){
		if (isBountyActive){
			mainClock.cdAddonTime = bountyCdAddonTime;
		}

		yield return StartCoroutine(mainClock.StartActual());
		yield break;
	}

}
