/*
 * Sets up and runs one LAN pistol duel from the local player's side. StartActual spawns the
 * opponent model for this peer's role, holsters its pistol, builds the player's pistols and
 * scenery, then sends ReadySignal over the network view. Update follows the shared countdown value
 * synchronizedData.sTime and runs each stage once when it changes, arming the pistol triggers only
 * at stage 4. IamShot and ShotMiss play the opponent's shot, apply the hit and report death
 * through LAN_GameManager. StartActual reads mainCam, dataSyncher, netView and lanGameController,
 * which OnLevelWasLoaded fills in.
 */
using UnityEngine;
using System.Collections;

public class levelManager_Lan_OTC : MonoBehaviour
{
	public GameObject bountyPlace;

	/// <summary>
	/// Resource paths for the opponent prefab, indexed by the server's or client's bounty id from
	/// LAN_GameManager.
	/// </summary>
	public string[] bountyPrefabId;

	public Texture2D[] bountyEyes;

	public bool randomBounty = true;

	public GameObject playerManager;

	private pistolResourceManager playerPistolResourceMan;

	public Transform rightPistolRoot;

	public Transform leftPistolRoot;

	private mainShootClock clockController;

	public AnimationClip[] bountyDeadAnimationList;

	public bool randomBountyDifficulty;

	private bountyMainWeaponController pistolPHController;

	private Transform pistolHolsterPlaceholder;

	private GameObject bountyActual;

	public GameObject bountyPistol;

	private mainBountyController bountyController;

	[HideInInspector]
	public bool isWantedAlive;

	private menuFlowController mainMenuFlowController;

	private LevelScoreManager scoreController;

	public GameObject[] sceneryPrefab;

	[HideInInspector]
	public int bountyReward = 100;

	public synchronizedData dataSyncher;

	private GameObject netViewGo;

	private NetworkView netView;

	public UILabel modeText;

	public Camera mainCam;

	private Animation mainCamAnim;

	private playerCameraController playerCamController;

	public bool debugPlayerPistols;

	private int pistolArrayId;

	private pistolHandlerRealtime pistolHandler;

	private Rigidbody _myRigidbody;

	private bool rightPistolActive;

	private bool leftPistolActive;

	/// <summary>
	/// Latest sTime copied from synchronizedData; Update compares it with oldMode, so stage actions
	/// run only on a change.
	/// </summary>
	public int dataSynchedMode = -1;

	public int oldMode = -1;

	private LAN_GameManager lanGameController;

	public UITexture[] ServerEyesTexture;

	public UITexture[] ClientEyesTexture;

	public UILabel[] ServerNameLabel;

	public UILabel[] ClientNameLabel;

	public UILabel[] ServerScoreLabel;

	public UILabel[] ClientScoreLabel;

	public UIPanel startEyesScreenRoot;

	public UIPanel mainStartScreenRoot;

	private EyeTextureHolderTemporary eyesTextureController;

	private GameObject RightPistol;

	private GameObject LeftPistol;

	/// <summary>
	/// Filled by createPlayerPistol in creation order, the right pistol first if there is one.
	/// Index 0 is therefore the right root's trigger when a right pistol exists, and otherwise the
	/// left one.
	/// </summary>
	public System.Collections.Generic.List<pistolTrigger> pistolTriggerArray = new System.Collections.Generic.List<pistolTrigger>();

	/// <summary>
	/// Unity runs this as a coroutine after a scene loads. For each start-screen slot it first
	/// shows this peer's own portrait, then waits 0.5 s before showing the opponent's, so with
	/// three slots the caches below are set about 1.5 s later. A server writes its own eyes into
	/// the Server widgets and a client into the Client widgets. The big portrait is used when it is
	/// not null; otherwise the eye texture comes from the bounty id.
	/// </summary>
	private System.Collections.IEnumerator OnLevelWasLoaded(int id)
	{
		eyesTextureController = GetComponentInChildren<EyeTextureHolderTemporary>();
		mainStartScreenRoot.alpha = 1f;
		startEyesScreenRoot.alpha = 1f;
		netViewGo = GameObject.FindGameObjectWithTag("NETWORKVIEW");
		netView = netViewGo.GetComponentInChildren<NetworkView>();
		dataSyncher = netViewGo.GetComponentInChildren<synchronizedData>();
		lanGameController = netViewGo.GetComponentInChildren<LAN_GameManager>();
		for (int i = 0; i < ServerEyesTexture.Length; i++)
		{
			if (GeneralTools.playerPortraitBig != null)
			{
				if (Network.isServer)
				{
					ServerEyesTexture[i].mainTexture = GeneralTools.playerPortraitBig;
				}
				else
				{
					ClientEyesTexture[i].mainTexture = GeneralTools.playerPortraitBig;
				}
			}
			else if (Network.isServer)
			{
				ServerEyesTexture[i].mainTexture = eyesTextureController.bountyEyes[lanGameController.ServerBountyId];
			}
			else
			{
				ClientEyesTexture[i].mainTexture = eyesTextureController.bountyEyes[lanGameController.ClientBountyId];
			}
			ServerNameLabel[i].text = lanGameController.ServerName;
			ClientNameLabel[i].text = lanGameController.ClientName;
			ServerScoreLabel[i].text = lanGameController.duelScoreServer.ToString();
			ClientScoreLabel[i].text = lanGameController.duelScoreClient.ToString();
			yield return new WaitForSeconds(0.5f);
			if (GeneralTools.enemyPortraitBig != null)
			{
				if (Network.isServer)
				{
					ClientEyesTexture[i].mainTexture = GeneralTools.enemyPortraitBig;
				}
				else
				{
					ServerEyesTexture[i].mainTexture = GeneralTools.enemyPortraitBig;
				}
			}
			else if (Network.isServer)
			{
				ClientEyesTexture[i].mainTexture = eyesTextureController.bountyEyes[lanGameController.ClientBountyId];
			}
			else
			{
				ServerEyesTexture[i].mainTexture = eyesTextureController.bountyEyes[lanGameController.ServerBountyId];
			}
		}
		// Setting the old mode to -1 makes the next Update differ from it whenever sTime is 0 or
		// more. That forces the countdown branch for the current mode to run again.
		dataSynchedMode = -1;
		oldMode = -1;
		mainCam = Camera.main;
		if (eyesTextureController != null)
		{
			// The eye holder is destroyed after half a second, so unloading unused assets can then
			// release its textures.
			UnityEngine.Object.Destroy(eyesTextureController.gameObject, 0.5f);
		}
		eyesTextureController = null;
		Resources.UnloadUnusedAssets();
	}

	private void Start()
	{
		// Forces this off whatever the inspector value is.
		randomBountyDifficulty = false;
	}

	public IEnumerator StartActual()
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("****Level manager message(Harmless) : Level Manager Instance Started");
		}
		mainCamAnim = mainCam.GetComponent<Animation>();
		_myRigidbody = mainCam.GetComponent<Rigidbody>();
		playerCamController = mainCam.GetComponent<playerCameraController>();
		// Seeds the mode from the shared clock so Update does not see a change for the value
		// already in effect.
		dataSynchedMode = dataSyncher.sTime;
		int bountyIdSelected = 0;
		// Each peer shows the bounty id that LAN_GameManager stores for its own role.
		if (Network.isServer)
		{
			bountyIdSelected = lanGameController.ServerBountyId;
		}
		else
		{
			bountyIdSelected = lanGameController.ClientBountyId;
		}
		bountyActual = Instantiate(Resources.Load(bountyPrefabId[bountyIdSelected]), bountyPlace.transform.position, Quaternion.identity) as GameObject;
		// Turns the opponent toward the camera around the y axis only, looking at the camera's
		// point at the opponent's own height, so it stays upright.
		bountyActual.transform.LookAt(new Vector3(mainCam.transform.position.x, bountyActual.transform.position.y, mainCam.transform.position.z), Vector3.up);
		pistolPHController = bountyActual.GetComponent<bountyMainWeaponController>();
		pistolHolsterPlaceholder = pistolPHController.pistolHolsterPlaceholder;
		GameObject bountyWeapon = Instantiate(bountyPistol, pistolHolsterPlaceholder.position, pistolHolsterPlaceholder.rotation) as GameObject;
		bountyWeapon.transform.parent = pistolHolsterPlaceholder;
		bountyWeapon.transform.localScale = Vector3.one;
		bountyController = bountyActual.GetComponentInChildren<mainBountyController>();
		// The placeholder only marks where the weapon goes, so its own mesh is hidden.
		pistolHolsterPlaceholder.gameObject.GetComponent<Renderer>().enabled = false;
		playerManager = GameObject.FindGameObjectWithTag("playerManager");
		playerPistolResourceMan = playerManager.GetComponent<pistolResourceManager>();
		GeneratePistolsActual();
		float sceneryAngle = 0f;
		GameObject bountyLightSpecial = GameObject.FindGameObjectWithTag("bountyLight");
		if (bountyLightSpecial != null)
		{
			// The light goes 85% of the way from camera to opponent at a fixed height of 1.55.
			// Camera at (0,y,0) and opponent at (0,y,10) give (0,1.55,8.5).
			Vector3 bountyForward = Vector3.Lerp(Camera.main.transform.position, bountyActual.transform.position, 0.85f);
			bountyForward = new Vector3(bountyForward.x, 1.55f, bountyForward.z);
			bountyLightSpecial.transform.position = bountyForward;
		}
		// The scenery is turned 180 degrees on the server and left at 0 on the client, and is
		// placed at the camera's x and z on the ground.
		if (Network.isServer)
		{
			sceneryAngle = 180f;
		}
		Vector3 scenePos = new Vector3(mainCam.transform.position.x, 0f, mainCam.transform.position.z);
		UnityEngine.Object.Instantiate(sceneryPrefab[0], scenePos, Quaternion.Euler(0f, sceneryAngle, 0f));
		loadingController.playerLoadDone = true;
		// The spawn marker's renderers are hidden once the opponent stands on it.
		foreach (Renderer goRenderer in bountyPlace.GetComponentsInChildren<Renderer>())
		{
			goRenderer.enabled = false;
		}
		mainMenuFlowController = GameObject.FindGameObjectWithTag("ROOTDATACONTROLLER").GetComponent<menuFlowController>();
		scoreController = GetComponent<LevelScoreManager>();
		scoreController.StartActual();
		// Triggers stay inactive until Update reaches stage 4.
		DisableGameplayControllers();
		GeneralTools.sendBroadcastAll("OnStartActual");
		clockController = GetComponent<mainShootClock>();
		playerPistolResourceMan.InstancePistolsToScene();
		netView.RPC("ReadySignal", RPCMode.All, Network.isServer);
		OnLevelWasLoaded(1);
		startEyesScreenRoot.alpha = 0f;
		yield break;
	}

	public void GeneratePistolsActual()
	{
		// The list is rebuilt from scratch, so triggers from earlier pistols are dropped before
		// the new ones are added.
		pistolTriggerArray.Clear();
		playerPistolResourceMan.StartActual();
		// The active flags are worked out again from this call's ids.
		rightPistolActive = false;
		leftPistolActive = false;
		if (RightPistol != null)
		{
			// Old pistols are destroyed after a 0.2 s delay rather than at once.
			UnityEngine.Object.Destroy(RightPistol, 0.2f);
			RightPistol = null;
		}
		if (LeftPistol != null)
		{
			UnityEngine.Object.Destroy(LeftPistol, 0.2f);
			LeftPistol = null;
		}
		// An id above zero means a pistol is equipped in that hand; zero or below disables that
		// hand's root.
		if (playerPistolResourceMan.rightPistolID > 0)
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("right pistol active loading");
			}
			RightPistol = createPlayerPistol(rightPistolRoot, playerPistolResourceMan.rightPistolID);
			rightPistolActive = true;
			GoogleAnalytics.Client.SendEventHit("PlayerPistolType", "Right Pistol Multiplayer", RightPistol.name, 1);
		}
		else
		{
			rightPistolRoot.gameObject.SetActive(false);
		}
		if (playerPistolResourceMan.leftPistolID > 0)
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("left pistol active loading");
			}
			LeftPistol = createPlayerPistol(leftPistolRoot, playerPistolResourceMan.leftPistolID);
			leftPistolActive = true;
			GoogleAnalytics.Client.SendEventHit("PlayerPistolType", "Left Pistol Multiplayer", LeftPistol.name, 2);
		}
		else
		{
			leftPistolRoot.gameObject.SetActive(false);
		}
		// With no pistol in either hand, the right root is turned back on and pistol id 1 is
		// given, so the player is never unarmed.
		if (!rightPistolActive && !leftPistolActive)
		{
			rightPistolRoot.gameObject.SetActive(true);
			RightPistol = createPlayerPistol(rightPistolRoot, 1);
			rightPistolActive = true;
		}
	}

	private void Update()
	{
		if (dataSyncher != null)
		{
			dataSynchedMode = dataSyncher.sTime;
		}
		// Stage values: 0 and 6 disarm, 1 hides the start screen, 2 ready, 3 steady, 4 fire and
		// arm triggers, 5 duel over. Any other value still updates the clocks and oldMode but runs
		// no stage.
		if (oldMode != dataSynchedMode)
		{
			if (dataSynchedMode == 0)
			{
				DisableGameplayControllers();
			}
			else if (dataSynchedMode == 1)
			{
				mainStartScreenRoot.alpha = 0f;
			}
			else if (dataSynchedMode == 2)
			{
				globalHudText.HudTextUpdate(I2.Loc.ScriptLocalization.Get("order_readyText", false), 0, Vector3.up * 2f);
				MasterAudio.FadePlaylistToVolume(0.5f, 1.4f);
				MasterAudio.PlaySoundAndForget(I2.Loc.ScriptLocalization.Get("dia_ready", false));
				MasterAudio.PlaySoundAndForget("HeartBeatSlow");
			}
			else if (dataSynchedMode == 3)
			{
				globalHudText.HudTextUpdate(I2.Loc.ScriptLocalization.Get("order_steadyText", false), 0, Vector3.up * 2f);
				MasterAudio.FadePlaylistToVolume(0.15f, 3f);
				MasterAudio.PlaySoundAndForget(I2.Loc.ScriptLocalization.Get("dia_steady", false));
				MasterAudio.StopBus("heartBeat");
				MasterAudio.PlaySoundAndForget("HeartBeatFast");
			}
			else if (dataSynchedMode == 4)
			{
				globalHudText.HudTextUpdate(I2.Loc.ScriptLocalization.Get("order_fireText", false), 0, Vector3.up * 2f);
				ActivateGameplayControllers();
				MasterAudio.PlaySoundAndForget(I2.Loc.ScriptLocalization.Get("dia_fire", false));
				MasterAudio.FadePlaylistToVolume(0.15f, 3f);
				MasterAudio.StopBus("heartBeat");
				GeneralTools.sendBroadcastAll("countDownDoneLan");
			}
			else if (dataSynchedMode == 5)
			{
				DisableGameplayControllers();
				// Only the server reports the finished duel to the score manager.
				if (Network.isServer)
				{
					scoreController.MultiplayerDuelFinished();
				}
			}
			else if (dataSynchedMode == 6)
			{
				DisableGameplayControllers();
			}
			// The new mode is passed to the global countdown and the local clock before it is
			// stored as oldMode.
			GeneralTools.countDownClockMode = dataSynchedMode;
			if (clockController != null)
			{
				clockController.currDatasyncTime = dataSynchedMode;
			}
			oldMode = dataSynchedMode;
		}
	}

	private GameObject createPlayerPistol(Transform pistolRoot, int pistolID)
	{
		// The prefab is found by name in playerPistolsNames at pistolID, so the id must be a valid
		// index there.
		GameObject pistolLoaded = Instantiate(Resources.Load(playerPistolResourceMan.playerPistolsNames[pistolID]), pistolRoot.position, Quaternion.identity) as GameObject;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		pistolLoaded.transform.parent = pistolRoot;
		// The handler and trigger belong to the root, not the prefab. The prefab's
		// pistolSpecialData is copied into the handler before pistolLoaded runs.
		pistolHandler = pistolRoot.GetComponent<pistolHandlerRealtime>();
		pistolSpecialData psd = pistolLoaded.GetComponent<pistolSpecialData>();
		pistolHandler.pistolModel = pistolLoaded;
		pistolHandler.bullet = psd.bullet;
		pistolHandler.bulletOrigin = psd.bulletOrigin;
		pistolHandler.muzzleFlash = psd.muzzleFlash;
		pistolHandler.pistolShootSound = psd.shootSound;
		pistolHandler.pistolTriggerSound = psd.triggerSound;
		pistolHandler.pistolHolsterSound = psd.holsterSound;
		pistolHandler.isPunchPistol = psd.isPunchingPistol;
		pistolHandler.isMultiShootPistol = psd.isMultiShootPistol;
		pistolHandler.pistolAmmoCount = psd.pistolAmmoCount;
		pistolHandler.isRifle = psd.isRifle;
		pistolHandler.isKnife = psd.isKnife;
		pistolHandler.pistolLoaded();
		pistolTriggerArray.Add(pistolRoot.GetComponent<pistolTrigger>());
		pistolArrayId++;
		return pistolLoaded;
	}

	/// <summary>
	/// Triggers are disarmed first; the menu screen then runs as its own coroutine, and this one
	/// ends at once.
	/// </summary>
	public IEnumerator PostWonGame(float flickTime, string accuracy, int rewardBase, int rewardBonus, int stars, int prestigeEarned, bool isGoldReward, int goldReward)
	{
		DisableGameplayControllers();
		StartCoroutine(mainMenuFlowController.showGameSuccess(flickTime, accuracy, rewardBase, rewardBonus, stars, prestigeEarned, isGoldReward, goldReward));
		yield break;
	}

	public IEnumerator PostLostGameDead(int prestigeLost)
	{
		DisableGameplayControllers();
		StartCoroutine(mainMenuFlowController.ShowFailPlayerDead(prestigeLost));
		yield break;
	}

	public IEnumerator PostLostGamePrereq(int prestigeLost)
	{
		DisableGameplayControllers();
		StartCoroutine(mainMenuFlowController.ShowFailPrereqNotMet(prestigeLost));
		yield break;
	}

	/// <summary>
	/// Enables the component and arms it, while DisableGameplayControllers only clears
	/// triggerActive. Destroyed entries are skipped.
	/// </summary>
	private void ActivateGameplayControllers()
	{
		foreach (pistolTrigger psTrigger in pistolTriggerArray)
		{
			if (psTrigger != null)
			{
				psTrigger.enabled = true;
				psTrigger.triggerActive = true;
			}
		}
	}

	public IEnumerator IamShot(int fatalityLevel, bool punched)
	{
		// The healer flag is read before the yield, so the value at the moment of the hit is used.
		bool isHealerActive = GeneralTools.isHealerActive;
		// The opponent's shooting is played first and the hit is applied only after it finishes.
		yield return StartCoroutine(bountyController.bountyShootGunLan(fatalityLevel, true));
		int shotDamage = 0;
		// Damage by fatality level: 1 and 2 give 3, 3 gives 4, 4 and 5 give 10, and any other
		// level gives 0.
		switch (fatalityLevel)
		{
		case 1:
			shotDamage = 3;
			break;
		case 2:
			shotDamage = 3;
			break;
		case 3:
			shotDamage = 4;
			break;
		case 4:
			shotDamage = 10;
			break;
		case 5:
			shotDamage = 10;
			break;
		}
		int bountyShotDamage = scoreController.CheckDamageAndDeadFromShot(fatalityLevel, shotDamage);
		// A value above 5 from CheckDamageAndDeadFromShot turns any hit into a fatal punch. For
		// example, level 1 with a returned 6 kills instead of wounding the left arm.
		if (bountyShotDamage > 5)
		{
			punched = true;
		}
		switch (fatalityLevel)
		{
		// Level 1 is the left arm and disarms trigger index 1 when the list holds two. Level 2 is
		// the right arm and disarms index 0, and level 3 is the leg.
		case 1:
			if (punched)
			{
				if (pistolTriggerArray.Count > 1 && pistolTriggerArray[1] != null)
				{
					pistolTriggerArray[1].triggerActive = false;
				}
				playerCamController.AddBulletPunchToPlayer(fatalityLevel);
				IamDead();
			}
			else
			{
				if (pistolTriggerArray.Count > 1 && pistolTriggerArray[1] != null)
				{
					pistolTriggerArray[1].triggerActive = false;
				}
				StartCoroutine(playerCamController.PlayerLeftArmIsShot(isHealerActive));
				mainCamAnim.Play("camshot_LeftArm");
			}
			break;
		case 2:
			if (punched)
			{
				if (pistolTriggerArray[0] != null)
				{
					pistolTriggerArray[0].triggerActive = false;
				}
				playerCamController.AddBulletPunchToPlayer(fatalityLevel);
				IamDead();
			}
			else
			{
				if (pistolTriggerArray[0] != null)
				{
					pistolTriggerArray[0].triggerActive = false;
				}
				StartCoroutine(playerCamController.PlayerRightArmIsShot(isHealerActive));
				mainCamAnim.Play("camshot_RightArm");
			}
			break;
		case 3:
			if (punched)
			{
				playerCamController.AddBulletPunchToPlayer(fatalityLevel);
				IamDead();
			}
			else
			{
				StartCoroutine(playerCamController.PlayerLegIsShot(isHealerActive));
				mainCamAnim.Play("camshot_RightArm");
			}
			break;
		// Head and body hits are fatal even without a punch; a body hit waits 0.5 s before death.
		case 4:
			if (punched)
			{
				pistolTriggerArray[0].triggerActive = false;
				playerCamController.AddBulletPunchToPlayer(fatalityLevel);
				IamDead();
			}
			else
			{
				StartCoroutine(playerCamController.PlayerHeadIsShot());
				DisableGameplayControllers();
				IamDead();
			}
			break;
		case 5:
			if (punched)
			{
				pistolTriggerArray[0].triggerActive = false;
				playerCamController.AddBulletPunchToPlayer(fatalityLevel);
				IamDead();
			}
			else
			{
				StartCoroutine(playerCamController.PlayerBodyIsShot());
				DisableGameplayControllers();
				yield return new WaitForSeconds(0.5f);
				IamDead();
			}
			break;
		}
	}

	public IEnumerator ShotMiss()
	{
		// Fatality level 0 plays the opponent's shot without a hit.
		yield return StartCoroutine(bountyController.bountyShootGunLan(0, true));
	}

	private void IamDead()
	{
		playerCamController.PlayerIsDead();
		// The server records its own death directly, while a client tells the server by RPC. If
		// the peer is neither, only the camera death is shown.
		if (Network.isServer)
		{
			lanGameController.ReceiveDeadPlayer(true);
		}
		else if (Network.isClient)
		{
			netView.RPC("IsDead", RPCMode.Server);
		}
	}

	private void DisableGameplayControllers()
	{
		foreach (pistolTrigger psTrigger in pistolTriggerArray)
		{
			if (psTrigger != null)
			{
				psTrigger.triggerActive = false;
			}
		}
	}
}
