/*
 * Drives the game's screen flow. Each Load method fades the screen, loads a scene by build index,
 * sets which HUD pieces show, configures the tagged environment controller and, for some modes,
 * starts a loader coroutine on gameLevelLoader. The mode last loaded is kept in lastLoadedLevel,
 * so ReloadLevelActual can replay it and the result coroutines can choose which panel to fill. On
 * the story map, the scene's wanted entries are indexed by their wantedID, unlocked from saved
 * progress and browsed through a poster with a wrapping cursor.
 */
using UnityEngine;
using System.Collections;

public class menuFlowController : MonoBehaviour {


	/// <summary>
	/// Defaults to 0, like practiceDuelSceneId; every Id here is a build index handed to
	/// Application.LoadLevel by loadActual.
	/// </summary>
	public int mainMenuSceneId;
	public int storyMapMenuSceneId = 1;
	public int loadoutMenuSceneId = 2;
	public int instantDuelBaseSceneId = 4;
	public int StoryMapBaseSceneId = 3;
	public int practiceDuelSceneId;
	public int practiceTimedSceneId = 5;
	public int practiceFreeSceneId = 6;
	public int LAN_WIFI_SceneId = 7;
	public int gangHuntSceneId = 9;
	public int tutorialShootingSceneId = 11;

	/// <summary>
	/// Indexed by each entry's wantedID, not by the order the entries are found; rebuilt by
	/// StoryMenuSpecialLoader and emptied by PurgeAllWantedEntry.
	/// </summary>
	public wantedLevelEntry[] wantedArray;
	public wantedPosterInfoLoader wantedPoster;

	/// <summary>
	/// One point per wanted entry at the same index, lifted one unit above the entry's position.
	/// </summary>
	public Vector3[] pathPoints;
	public Material pathMaterial;

	public string thisLevelIDNameActual;

	public wantedLevelLoader gameLevelLoader;

	public GameObject intersceneMainMenuButton;
	public GameObject inGameHud;
	public GameObject preGameLoadoutHud;
	public GameObject genericLoadoutHud;

	/// <summary>
	/// Story level index read from the "selectedStoryLevel" pref; it bounds which map entries get
	/// unlocked and picks the entry whose score AssignWonGameScoreActual saves.
	/// </summary>
	[HideInInspector]public int selectedSceneID;
	[HideInInspector]public wantedLevelEntry currentSelectedWantedEntry;

	public UIPlayTween prereqFailTweener; 
	public UIPlayTween successTweener ; 
	public UIPlayTween failDeadTweener ; 
	public UIPlayTween practiceFinishedTweener;
	public UIPlayTween successInstantDuelTweener;


	public UILabel success_flicktime;
	public UILabel success_accuracy;

	public UILabel success_reward;
	public UILabel success_rewardBonus;
	public UILabel success_prestige;

	public UILabel practice_fstflicktime;
	public UILabel practice_rewardBonus;

	public UILabel instantDuel_flicktime;
	public UILabel instantDuel_accuracy;

	public UISprite instantDuel_RewardType;
	public UILabel instantDuel_reward;
	public UILabel instantDuel_rewardBonus;
	public UILabel instantDuel_prestige;


	public UILabel dead_failPrestige;
	public UILabel prereq_failPrestige;

	public UITexture success_stars;
	public UITexture  instantDuel_stars;	
	
	public Texture2D[] success_starTextures;

	/// <summary>
	/// Set by showGameSuccess and read later by AssignWonGameScoreActual, so the score saved on
	/// reload is the one from the last success screen.
	/// </summary>
	int thisSceneFinalStars;
	int finalDollarsEarned;
	/// <summary>
	/// Poster browsing cursor, moved by GoNextWanted and GoPreviousWanted.
	/// </summary>
	int selectedID;

	public RootGameDataSaveLoad rootDataController;

	public mainSceneryEnvironmentController environmentController;

	string[] musicTracks = {"bh_fast"};
	
	/// <summary>
	/// Delay in seconds between filling a result panel and playing its tweener.
	/// </summary>
	public float waitSecondsBeforeTweeners = 4;
	
	/// <summary>
	/// Guards the one-time lookup and fade in StartActual, which can be called more than once.
	/// </summary>
	private bool classStarted = false;

	public LAN_GameManager lanGameController;

	public UIPanel ShowMeAdPanel;

	/// <summary>
	/// Chooses both what ReloadLevelActual replays and which panel showGameSuccess fills.
	/// </summary>
	public lastLoadedLevelType lastLoadedLevel = lastLoadedLevelType.storyLevel;

	public GameObject MainNguiGo;


	/// <summary>
	/// Loads the main menu first, then applies the stored volumes; PlayerPrefs.GetFloat returns 0
	/// for a missing key, so a fresh install starts both volumes at zero.
	/// </summary>
	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		LoadMainMenu();
		MasterAudio.PlaylistMasterVolume = PlayerPrefs.GetFloat("masterMusicVolume");
		MasterAudio.MasterVolumeLevel = PlayerPrefs.GetFloat("masterEffectVolume");
		StartActual();
	}

	/// <summary>
	/// Every call hides all five result panels; only the first call finds the save controller among
	/// the children and fades out.
	/// </summary>
	public void StartActual (){		

		failDeadTweener.gameObject.SetActive(false);
		prereqFailTweener.gameObject.SetActive(false);
		successInstantDuelTweener.gameObject.SetActive(false);

		successTweener.gameObject.SetActive(false);
		practiceFinishedTweener.gameObject.SetActive(false);

		if (classStarted == false) {		
			if (Debug.isDebugBuild){Debug.Log("menuFlowController message (harmless) : Main menu flow controller started");}			
			rootDataController = GetComponentInChildren<RootGameDataSaveLoad>();			
			if (rootDataController == null && Debug.isDebugBuild) Debug.LogError("Menuflow controller wasnt able to reference the root game data controller RootGameDataSaveLoad.cs.Please check errors");
			Fader.Instance.FadeOut(1);
			
			classStarted = true;
		}		
	}

	/// <summary>
	/// The controller is looked up by tag on each call and the reference cleared afterwards, so
	/// each newly loaded scene's controller is the one used. With setEnvironment false the random
	/// flag and mode passed in are ignored and the controller keeps its own settings.
	/// </summary>
	IEnumerator SetEnvironmentEffects(bool setEnvironment , bool randomizeAtStart,int switchModeId){
		GameObject environmentControllerGO = GameObject.FindGameObjectWithTag("ENVIRONMENTCONTROLLER");		
		if (environmentControllerGO != null) {
			environmentController = environmentControllerGO.GetComponent<mainSceneryEnvironmentController>();
		}

		if (setEnvironment) {
			environmentController.randomEnvironment = randomizeAtStart;
			environmentController.predetermindEnvModeSwitch = switchModeId;
		}
		environmentController.StartActual();	
		environmentController = null;
		environmentControllerGO = null;
		if (Debug.isDebugBuild){Debug.Log("menuFlowController message (harmless) : Environment effects set.");}
		yield break;
	}
	
	
	IEnumerator StoryMenuSpecialLoader (){				
		
		// wantedID is used directly as the index, so IDs must be unique and run from 0 to count
		// minus one; for three entries they must be 0, 1 and 2.
		wantedLevelEntry[] allWantedObjs = FindObjectsOfType(typeof(wantedLevelEntry)) as wantedLevelEntry[];
		wantedArray = new wantedLevelEntry[allWantedObjs.Length];
		pathPoints = new Vector3[wantedArray.Length];

		//set waypoint array to same length + array to look up and store wanted entry positions
		for (int j = 0; j < allWantedObjs.Length; j++) {
			// An entry whose ID slot is already filled is logged and skipped.
			if (wantedArray[allWantedObjs[j].wantedID] == null) {
					wantedArray[allWantedObjs[j].wantedID] = allWantedObjs[j];
					pathPoints[allWantedObjs[j].wantedID] = allWantedObjs[j].transform.position;
					pathPoints[allWantedObjs[j].wantedID].y += 1;
			} else if (Debug.isDebugBuild) Debug.LogError("Wanted ID mismatch. Please check ID of the Wanted game objects");
		}

		//iterate through wanted array again, check control player prefs data and assign locked status accordingly
		//then call the awakeactual function of each wanted
		for (int i = 0; i < wantedArray.Length; i++){
			// Runs before the pref lookup that reads thisLevelIDName, and AwakeActual runs only
			// after the locked flag below is final.
			wantedArray[i].AwakeNameFirst();
			// A saved value above zero unlocks this entry and the next one, so finishing a level
			// opens its successor.
			if (PlayerPrefs.GetInt(wantedArray[i].thisLevelIDName) > 0 ){
				wantedArray[i].lockedWanted = false;

				if (wantedArray.Length > (i + 1)){
					wantedArray[i+1].lockedWanted = false;
				}
				//unlock levels that user doesnt play bt rather, selects from the list

			}

			// Everything up to one past the selected story level is unlocked whatever the saved
			// scores; with selectedSceneID 2 and six entries, upOneLevelId is 3 and entries 0 to 3
			// unlock. The cap at Length keeps the bound from growing past the array.
			int upOneLevelId=  selectedSceneID + 1 ;
			if (upOneLevelId > wantedArray.Length){
				upOneLevelId=  wantedArray.Length ;
			}

			if (i <= upOneLevelId)
				wantedArray[i].lockedWanted = false;

			wantedArray[i].AwakeActual();			
		}		
		// The camera starts on the saved story level's entry, which must be a valid index whenever
		// any entries exist.
		if (wantedArray.Length > 0) ISRTSCamera.Follow(wantedArray[PlayerPrefs.GetInt("selectedStoryLevel")].transform);
		StartCoroutine(ParentAllWantedEntry());
				
		yield break;
	}

	void LoadPlayerDollars(){
	}

	void LoadPlayerGoldCoins(){			
	}
	
	/// <summary>
	/// Moves every entry under this object's transform.
	/// </summary>
	IEnumerator ParentAllWantedEntry (){
		
		foreach (wantedLevelEntry wantedEntry in wantedArray){
			wantedEntry.transform.parent = transform;
		}
		yield break;
	}
	
	/// <summary>
	/// Destroys the entry objects and leaves an empty array, so later Length checks see zero.
	/// </summary>
	IEnumerator PurgeAllWantedEntry(){
		
		if (wantedArray.Length > 0){
			foreach (wantedLevelEntry wantedEntry in wantedArray){
				Destroy(wantedEntry.gameObject);
			}			
		}	
		wantedArray = new wantedLevelEntry[0];
		
		yield break;
	}

	public void LoadWantedInfoToPoster(int ID){	
		StartCoroutine(LoadWantedInfoToPosterActual(ID));
	}
	/// <summary>
	/// Records ID as the poster cursor, refreshes the tagged poster with that entry's data and
	/// points the camera at it; if no poster is tagged, the one found earlier is reused.
	/// </summary>
	IEnumerator LoadWantedInfoToPosterActual(int ID){		
		selectedID = ID;	
				
		GameObject wantedPosterGo = GameObject.FindGameObjectWithTag("WantedPoster");
		if (wantedPosterGo != null)wantedPoster = wantedPosterGo.GetComponent<wantedPosterInfoLoader>();
		wantedPoster.InfoChange(wantedArray[ID].wantedID, wantedArray[ID].bountyReward, wantedArray[ID].bountyName, wantedArray[ID].sceneName, wantedArray[ID].huntMode, wantedArray[ID].wantedPortrait, wantedArray[ID].bountySalutation, wantedArray[ID].lockedWanted);

		ISRTSCamera.Follow(wantedArray[ID].transform);

		yield break;
	}

	/// <summary>
	/// Wraps past the end: with five entries and selectedID 4, the cursor is set to -1 so entry 0
	/// loads.
	/// </summary>
	public void GoNextWanted (){				
		if ((selectedID + 1) > wantedArray.Length - 1){			
			selectedID = -1;
		}
		LoadWantedInfoToPoster (selectedID + 1);
	}

	/// <summary>
	/// Wraps before the start: with selectedID 0 and five entries, the cursor becomes 5 so entry 4
	/// loads.
	/// </summary>
	public void GoPreviousWanted (){				
		if ((selectedID - 1) < 0){
			selectedID = wantedArray.Length;
		}
		LoadWantedInfoToPoster (selectedID - 1);
	}
	
	/// <summary>
	/// Resets time scale so a paused game runs again on return, then stops all audio and frees
	/// memory before restarting the menu music.
	/// </summary>
	public void LoadMainMenu (){
		Time.timeScale=1;
		if (Debug.isDebugBuild)Debug.Log("MenuFlowController message(Harmless) : Loading Main Menu");
		MasterAudio.StopEverything ();
		System.GC.Collect ();
		Resources.UnloadUnusedAssets();


		MasterAudio.TriggerPlaylistClip(musicTracks[0] );
		
		// Old wanted entries are destroyed around the scene change; the HUD hides both the
		// inter-scene button and the in-game HUD, and the environment is randomized with mode 0.
		Fader.Instance.FadeIn(0.4f)
			.StartCoroutine(this,PurgeAllWantedEntry())
			.StartCoroutine(this,loadActual(mainMenuSceneId))
			.StartCoroutine(this,enableInGameHudActual(false,false,true))
			.StartCoroutine(this,SetEnvironmentEffects(true,true,0))
			.FadeOut(0.4f);
		ShowMeAdPanel.alpha = 1;
	} 	

	public void LoadStoryMapMenu(){
		// Unlike the main menu, the inter-scene button is shown and StoryMenuSpecialLoader
		// rebuilds the entries for the map, while the environment keeps the controller's own
		// settings.
		Fader.Instance.FadeIn(0.4f)
			.StartCoroutine(this,PurgeAllWantedEntry())
			.StartCoroutine(this,loadActual(storyMapMenuSceneId))
			.StartCoroutine(this,enableInGameHudActual(true,false,true))
			.StartCoroutine(this,StoryMenuSpecialLoader()	)
			.StartCoroutine(this,SetEnvironmentEffects(false,false,0))
			.FadeOut(0.4f);
		ShowMeAdPanel.alpha = 0;
	}

	public void LoadShop(){
		StartCoroutine(LoadShopActual());
	} 

	IEnumerator LoadShopActual(){

		GlobalPopup.SimpleLoadingPopup(string.Empty,I2.Loc.ScriptLocalization.Get("LOADING"),true,false,true);

		// Waiting for the end of the frame lets the loading popup draw before the shop prefab is
		// loaded and added under MainNguiGo.
		yield return new WaitForEndOfFrame();
		GameObject shopActual = NGUITools.AddChild(MainNguiGo,Resources.Load("SHOP") as GameObject);
		shopActual = null;
	}

	/// <summary>
	/// Replays the mode recorded in lastLoadedLevel. Instant duel and gang hunt first save the last
	/// star score; a story reload saves nothing, and practiceDuel does nothing at all.
	/// </summary>
	public void ReloadLevelActual(){		
		Resources.UnloadUnusedAssets ();		
		switch (lastLoadedLevel){ 
			case lastLoadedLevelType.instantDuel:	
				AssignWonGameScoreActual();
				LoadInstantDuelGameLevel();
				break;
			case lastLoadedLevelType.storyLevel:
				LoadStoryGameLevel();
				break;
			case lastLoadedLevelType.practiceDuel:		
				break;
			case lastLoadedLevelType.practiceFree:
				LoadPracticeOpenLevel();
				break;
			case lastLoadedLevelType.practiceTimed:
				LoadPracticeTimedLevel();
				break;
			case lastLoadedLevelType.LAN_WifiDuel:
				Load_WIFI_LAN_GameLevel();
				break;
			case lastLoadedLevelType.GangHunt:
				AssignWonGameScoreActual();
				LoadGangHuntLevel();
				break;
		}
	}
	/// <summary>
	/// Timed and free practice differ only in scene and recorded mode; both randomize the
	/// environment with mode 1 and run the practice loader.
	/// </summary>
	public void LoadPracticeTimedLevel(){

		MasterAudio.FadeAllPlaylistsToVolume (0,1);
		lastLoadedLevel = lastLoadedLevelType.practiceTimed;
		
		Fader.Instance.FadeIn(0.4f)		
			.StartCoroutine(this,loadActual(practiceTimedSceneId))
			.StartCoroutine(this,enableInGameHudActual(false,false,true))
			.StartCoroutine(this,SetEnvironmentEffects(true,true,1))
			.StartCoroutine(gameLevelLoader,gameLevelLoader.PracticeLevelLoadAwakeActual())
			.FadeOut(0.4f);
		ShowMeAdPanel.alpha = 0;
	}


	public void LoadPracticeOpenLevel(){

		MasterAudio.FadeAllPlaylistsToVolume (0,1);
		lastLoadedLevel = lastLoadedLevelType.practiceFree;
		
		Fader.Instance.FadeIn(0.4f)			
			.StartCoroutine(this,loadActual(practiceFreeSceneId))
			.StartCoroutine(this,enableInGameHudActual(false,false,true))
			.StartCoroutine(this,SetEnvironmentEffects(true,true,1))
			.StartCoroutine(gameLevelLoader,gameLevelLoader.PracticeLevelLoadAwakeActual())
			.FadeOut(0.4f);
		ShowMeAdPanel.alpha = 0;
	}

	/// <summary>
	/// Leaves lastLoadedLevel unchanged, so a reload afterwards replays whatever mode ran before
	/// the tutorial.
	/// </summary>
	public void LoadTutorialShootingLevel(){
		MasterAudio.FadeAllPlaylistsToVolume (0,1);
		Fader.Instance.FadeIn(0.4f)			
			.StartCoroutine(this,loadActual(tutorialShootingSceneId))
			.StartCoroutine(this,enableInGameHudActual(true,false,true))
			.StartCoroutine(this,SetEnvironmentEffects(false,false,1))
			.FadeOut(0.4f);
		ShowMeAdPanel.alpha = 0;
	}
	
	/// <summary>
	/// The saved story index drives both the loader and the poster shown for this level; since
	/// setEnvironment is false, the true and 1 passed to SetEnvironmentEffects have no effect.
	/// </summary>
	public void LoadStoryGameLevel(){
		MasterAudio.FadeAllPlaylistsToVolume (0,1);
		selectedSceneID = PlayerPrefs.GetInt("selectedStoryLevel"); 
		lastLoadedLevel = lastLoadedLevelType.storyLevel;

		Fader.Instance.FadeIn(0.4f)				
			.StartCoroutine(this,loadActual(StoryMapBaseSceneId))			
			.StartCoroutine(this,enableInGameHudActual(false,false,false))			
			.StartCoroutine(gameLevelLoader,gameLevelLoader.GameLoadAwakeActual())
			.StartCoroutine(this,SetEnvironmentEffects(false,true,1))
			.StartCoroutine(this,LoadWantedInfoToPosterActual(selectedSceneID))
			.FadeOut(0.4f);
		ShowMeAdPanel.alpha = 0;
	} 


	public void LoadInstantDuelGameLevel(){
		MasterAudio.FadeAllPlaylistsToVolume (0,1);
		lastLoadedLevel = lastLoadedLevelType.instantDuel;

		Fader.Instance.FadeIn(0.4f)				
			.StartCoroutine(this,loadActual(instantDuelBaseSceneId))			
			.StartCoroutine(this,enableInGameHudActual(false,false,false))			
			.StartCoroutine(gameLevelLoader,gameLevelLoader.InstantDuelLoadAwakeActual())
			.StartCoroutine(this,SetEnvironmentEffects(true,true,0))
			.FadeOut(0.4f);
		ShowMeAdPanel.alpha = 0;
	}

	public void LoadGangHuntLevel(){
		MasterAudio.FadeAllPlaylistsToVolume (0,1);
		lastLoadedLevel = lastLoadedLevelType.GangHunt;

		// The loader gets the saved gang level plus one, so a stored 0 passes 1.
		Fader.Instance.FadeIn(0.4f)				
			.StartCoroutine(this,loadActual(gangHuntSceneId))			
			.StartCoroutine(this,enableInGameHudActual(false,false,false))			
			.StartCoroutine(gameLevelLoader,gameLevelLoader.GangDuelLoadAwakeActual(PlayerPrefs.GetInt("gangDuelLevel") + 1))
			.StartCoroutine(this,SetEnvironmentEffects(true,true,0))
			.FadeOut(0.4f);
		ShowMeAdPanel.alpha = 0;
	}	

	/// <summary>
	/// The network manager is found by tag first, so that tagged object must exist. No fade is used
	/// here, and the in-game HUD is shown before the scene loads.
	/// </summary>
	public void Load_WIFI_LAN_GameLevel(){
		lanGameController = GameObject.FindGameObjectWithTag("NETWORKVIEW").GetComponentInChildren<LAN_GameManager>();
		MasterAudio.FadeAllPlaylistsToVolume (0,1);
		lastLoadedLevel = lastLoadedLevelType.LAN_WifiDuel;
		
		Fader.Instance		
			.StartCoroutine(this,enableInGameHudActual(false,true,false))
			.StartCoroutine(this,loadActual(LAN_WIFI_SceneId))
			.StartCoroutine(lanGameController,lanGameController.StartGameManagerServerSide())
			;
		ShowMeAdPanel.alpha = 0;
	}

	/// <summary>
	/// Loads by build index; the yield break only lets it be chained as a coroutine.
	/// </summary>
	IEnumerator loadActual ( int sceneIDtoLoad ){
		Application.LoadLevel(sceneIDtoLoad);
		yield break;
	}
	
	/// <summary>
	/// The static healer flag is set before the refresh, so ChangeHealthLabel applies the new
	/// hidden state at once.
	/// </summary>
	public IEnumerator enableInGameHudActual(bool interscene , bool inGame, bool isHealerHidden){
		intersceneMainMenuButton.SetActive(interscene);
		inGameHud.SetActive(inGame);
		moneyGuiManager.isHealerHidden = isHealerHidden;		
		moneyGuiManager.ChangeMoneyLabels();
		moneyGuiManager.ChangeHealthLabel();
		yield break;
	}

	/// <summary>
	/// Keeps the best score: the stored value is replaced only when the key already exists and is
	/// not above thisSceneFinalStars. A stored 2 with a new 3 becomes 3, while a stored 3 with a
	/// new 1 stays 3. With wantedArray empty, the previous key name is reused.
	/// </summary>
	public void AssignWonGameScoreActual (){		
		if (wantedArray.Length > 0 )thisLevelIDNameActual = wantedArray[selectedSceneID].thisLevelIDName;
		if (PlayerPrefs.HasKey(thisLevelIDNameActual)){
			if (PlayerPrefs.GetInt(thisLevelIDNameActual) <= thisSceneFinalStars){
				 PlayerPrefs.SetInt(thisLevelIDNameActual, thisSceneFinalStars);
			}
		}
	}
	
	/// <summary>
	/// The music drops and the win clip plays; after 0.8 seconds the totals are recorded, and the
	/// panel for lastLoadedLevel is filled and then shown after waitSecondsBeforeTweeners.
	/// </summary>
	public IEnumerator showGameSuccess(float flickTime,string accuracy, int rewardBase ,int rewardBonus , int stars, int prestigeEarned, bool isGoldReward , int goldReward ){
		StartCoroutine(enableInGameHudActual(false,false,false));
		
		MasterAudio.FadePlaylistToVolume (1,0.13f );		
		MasterAudio.TriggerPlaylistClip ("BH_winyeni" );
		yield return new WaitForSeconds(0.8f);
		
		finalDollarsEarned = rewardBase + rewardBonus;
		thisSceneFinalStars = stars;
		
		switch (lastLoadedLevel){
			case lastLoadedLevelType.instantDuel:	
				instantDuel_RewardType.spriteName = "dollarSymbol";
				instantDuel_flicktime.text = flickTime.ToString("0.000");
				instantDuel_accuracy.text = accuracy;			
				instantDuel_reward.color = Color.green;
				instantDuel_reward.text = rewardBase.ToString();			
				
				instantDuel_rewardBonus.text = "(+" + rewardBonus.ToString() + ")";
				// stars indexes success_starTextures, so three stars needs at least four textures.
				instantDuel_stars.mainTexture = success_starTextures[thisSceneFinalStars];
				instantDuel_prestige.text = "+"+(prestigeEarned) + I2.Loc.ScriptLocalization.Get("PRESTIGE");	
				
				yield return new WaitForSeconds(waitSecondsBeforeTweeners);				
				successInstantDuelTweener.gameObject.SetActive(true);				
				successInstantDuelTweener.Play(true);					
				break;
			case lastLoadedLevelType.storyLevel:
				success_flicktime.text = flickTime.ToString("0.000");
				success_accuracy.text = accuracy;
				success_reward.text = rewardBase.ToString();			
				success_rewardBonus.text = "(+" + rewardBonus.ToString() + ")";
				success_stars.mainTexture = success_starTextures[thisSceneFinalStars];
				success_prestige.text = "+" + (prestigeEarned) + I2.Loc.ScriptLocalization.Get("PRESTIGE");	
				
				yield return new WaitForSeconds(waitSecondsBeforeTweeners);			
				successTweener.gameObject.SetActive(true);				
				successTweener.Play(true);
				break;
			// Practice and LAN modes show no panel here, yet the ad panel below is still made
			// visible.
			case lastLoadedLevelType.practiceDuel:		
				break;
			case lastLoadedLevelType.practiceFree:
				break;
			case lastLoadedLevelType.practiceTimed:
				break;
			case lastLoadedLevelType.LAN_WifiDuel:
				break;
			case lastLoadedLevelType.GangHunt:
				// Gang hunt reuses the instant duel panel but shows goldReward in yellow instead
				// of rewardBase in green.
				instantDuel_RewardType.spriteName = "1.000 G.C.";
				instantDuel_flicktime.text = flickTime.ToString("0.000");
				instantDuel_accuracy.text = accuracy;			
				instantDuel_reward.color = Color.yellow;
				instantDuel_reward.text = goldReward.ToString();			
				
				instantDuel_rewardBonus.text = "(+" + rewardBonus.ToString() + ")";
				instantDuel_stars.mainTexture = success_starTextures[thisSceneFinalStars];
				instantDuel_prestige.text = "+"+(prestigeEarned) + I2.Loc.ScriptLocalization.Get("PRESTIGE");	
				
				yield return new WaitForSeconds(waitSecondsBeforeTweeners);				
				successInstantDuelTweener.gameObject.SetActive(true);				
				successInstantDuelTweener.Play(true);					
				break;
		}
		ShowMeAdPanel.alpha = 1;
		yield break;	
	}
	
	#region FailMethods
	/// <summary>
	/// The label is filled before the wait, while the lose music and panel come after it.
	/// </summary>
	public IEnumerator ShowFailPlayerDead (int prestigeLost) {
		StartCoroutine(enableInGameHudActual(false,false,false));
		dead_failPrestige.text = I2.Loc.ScriptLocalization.Get("LOST")+prestigeLost+ I2.Loc.ScriptLocalization.Get("PRESTIGE");
		yield return new WaitForSeconds(waitSecondsBeforeTweeners);
		
		finalDollarsEarned = 0;

		MasterAudio.FadePlaylistToVolume (1,0.13f );
		MasterAudio.TriggerPlaylistClip ("BH_Lose_2" );

		failDeadTweener.gameObject.SetActive(true);
		failDeadTweener.Play(true);		
		ShowMeAdPanel.alpha = 1;
		yield break;	
	}

	/// <summary>
	/// Same flow as ShowFailPlayerDead with its own panel and clip, except that dollars are reset
	/// before the wait rather than after it.
	/// </summary>
	public IEnumerator ShowFailPrereqNotMet (int prestigeLost) {
		StartCoroutine(enableInGameHudActual(false,false,false));
		
		finalDollarsEarned = 0;		
		prereq_failPrestige.text = I2.Loc.ScriptLocalization.Get("LOST")+prestigeLost+ I2.Loc.ScriptLocalization.Get("PRESTIGE");
		yield return new WaitForSeconds(waitSecondsBeforeTweeners);
		
		MasterAudio.FadePlaylistToVolume (1,0.13f );
		MasterAudio.TriggerPlaylistClip ("BH_Lose_1" );
		
		prereqFailTweener.gameObject.SetActive(true);
		prereqFailTweener.Play(true);
		ShowMeAdPanel.alpha = 1;
		yield break;	
	}
	#endregion

	public void PauseTimeStep(){ //called from NGUI
		StartCoroutine(PauseTimeStepIt());
	}

	/// <summary>
	/// While timeScale is 0, the WaitForSeconds delays in the result coroutines do not advance,
	/// because they run on scaled time.
	/// </summary>
	public IEnumerator PauseTimeStepIt(){
		Time.timeScale = 0;
		GeneralTools.GamePaused = true;
		yield break;
	}

	/// <summary>
	/// Restores normal time directly, without a coroutine.
	/// </summary>
	public void UnPauseTimeStep(){ //called from NGUI
		Time.timeScale = 1;
		GeneralTools.GamePaused = false;
	}
	
	/// <summary>
	/// Unlike showGameSuccess, there is no wait and the panel plays at once.
	/// </summary>
	public IEnumerator showPracticeEnd(float fastestflickTime , int rewardBonus){		
		StartCoroutine(enableInGameHudActual(false,false,false));
		
		practice_fstflicktime.text = fastestflickTime.ToString("0.000");
		practice_rewardBonus.text= rewardBonus.ToString();
		
		MasterAudio.FadePlaylistToVolume (1,0.13f );		
		MasterAudio.TriggerPlaylistClip ("BH_winyeni" );
		
		// Negative bonuses are clamped to zero only in the earned total; the label above already
		// shows the raw value, so -5 is displayed while 0 is recorded.
		finalDollarsEarned = rewardBonus;
		if (finalDollarsEarned < 0){
			 finalDollarsEarned = 0;
		}
		
		practiceFinishedTweener.gameObject.SetActive(true);
		practiceFinishedTweener.Play(true);
		ShowMeAdPanel.alpha = 1;
		yield break;	
	}
}
