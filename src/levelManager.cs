/*
 * Builds a duel level at run time: StartActual sets the speed multiplier for the level mode,
 * spawns scenery, equips the player's pistols, places bounties facing the camera, starts scoring
 * and broadcasts OnStartActual. Bounties are placed through nested coroutines.
 * BountyInstancePlacement asks BountyInstPoint for each spot, and BountyInstPoint builds the
 * candidate list once through GetPlacementPositionList and then draws from it without repeats.
 * Player pistol triggers are gathered in pistolTriggerArray, switched off during setup and
 * switched on again by countDownDoneActivateTriggers. The Post methods pass win and loss results
 * to the menu flow controller that StartActual looks up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class levelManager : MonoBehaviour
{
	public bool selfRunningScene;
	public GameObject lostBloodTexture;
	public GameObject bountyPlace;
	public GameObject bountyPistol;
	public float reloadDelaySeconds = 3f;
	public bool randomBounty = true;
	public int bountyId = 1;
	/// <summary>
	/// Only written to a spawned bounty when randomBountyDifficulty is set, and the bounty then
	/// receives this value times levelModeBountySpeedMultiplier.
	/// </summary>
	public float bountySpeedMultiplier = 1f;
	public int bountyDifficultyLevel = 1;
	/// <summary>
	/// World-space candidate spots, filled once from the children of bountyPlace and shortened by
	/// one each time a bounty takes a spot.
	/// </summary>
	private List<Vector3> placementPoints = new List<Vector3>();
	public int countOfBounties = 1;
	[HideInInspector]
	public int countOfBountiesStart = 1;
	[HideInInspector]
	public float levelModeBountySpeedMultiplier = 1f;
	private Transform pistolHolsterPlaceholder;
	private bountyMainWeaponController pistolPHController;
	public string bountyName;
	public float bountyAddonTime;
	public GameObject predeterminedBounty;
	public string[] bountyPrefabId;
	public AnimationClip[] bountyDeadAnimationList;
	public GameObject playerManager;
	private GameObject rightPistolModel;
	private GameObject leftPistolModel;
	public pistolResourceManager playerPistolResourceMan;
	public Transform rightPistolRoot;
	public Transform leftPistolRoot;
	private GameObject bountyActual;
	private Quaternion camFaceDir;
	public bool randomBountyPlacement;
	public bool gridVertexPlacement;
	private Vector3 currentPlacementPosition;
	/// <summary>
	/// Makes GetPlacementPositionList build the list only on its first call in a level.
	/// </summary>
	private bool positionListDone;
	public int bountyReward;
	public Texture2D bountyPortrait;
	public bool isWantedAlive;
	public UnityEngine.Object predeterminedSceneryPrefab;
	public string[] sceneryPrefabNameList;
	private GameObject scenery;
	public GameObject shadowPlane;
	/// <summary>
	/// Cleared and refilled by GeneratePistolsActual, with one entry per pistol created.
	/// </summary>
	public List<pistolTrigger> pistolTriggerArray = new List<pistolTrigger>();
	public bool randomBountyDifficulty;
	private menuFlowController mainMenuFlowController;
	private LevelScoreManager scoreController;
	public levelMode LevelMode;
	private bool rightPistolActive;
	private bool leftPistolActive;
	private GameObject RightPistol;
	private GameObject LeftPistol;
	public bool debugPlayerPistols;
	private pistolHandlerRealtime pistolHandler;

	/// <summary>
	/// When selfRunningScene is unset nothing starts here, so StartActual has to be started from
	/// elsewhere.
	/// </summary>
	private void Start()
	{
		if (selfRunningScene)
		{
			StartCoroutine(StartActual());
		}
	}

	public IEnumerator StartActual()
	{
		// Keep the starting count, as the loader has just set it, because BountyInstancePlacement
		// decrements countOfBounties to zero and GetPlacementPositionList may lower it.
		countOfBountiesStart = countOfBounties;
		// This has to run before BountyInstancePlacement, which multiplies the random speed by
		// this value. Any other mode keeps the previous value, which is 1 by default.
		switch (LevelMode)
		{
		case levelMode.instantDuel:
			levelModeBountySpeedMultiplier = 0.9f;
			break;
		case levelMode.storyMap:
			levelModeBountySpeedMultiplier = 1.08f;
			break;
		case levelMode.gangHunt:
			levelModeBountySpeedMultiplier = 0.9f;
			break;
		}
		// Without a fixed prefab, one name is drawn from sceneryPrefabNameList and loaded from
		// Resources; the upper bound is exclusive, so any entry can be chosen.
		if (predeterminedSceneryPrefab == null)
		{
			scenery = UnityEngine.Object.Instantiate(Resources.Load(sceneryPrefabNameList[UnityEngine.Random.Range(0, sceneryPrefabNameList.Length)]), Vector3.zero, Quaternion.identity) as GameObject;
		}
		else
		{
			scenery = UnityEngine.Object.Instantiate(predeterminedSceneryPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		}
		playerManager = GameObject.FindGameObjectWithTag("playerManager");
		playerPistolResourceMan = playerManager.GetComponent<pistolResourceManager>();
		GeneratePistolsActual();
		loadingController.playerLoadDone = true;
		// The markers only supply positions, so their renderers are hidden before bounties spawn
		// on them.
		Renderer[] markerRenderers = bountyPlace.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in markerRenderers)
		{
			renderer.enabled = false;
		}
		// Waits until every bounty is placed. Afterwards bountyActual holds the last bounty
		// spawned, and the light positioning below uses it.
		yield return StartCoroutine(BountyInstancePlacement());
		loadingController.bountyLoadDone = true;
		mainMenuFlowController = GameObject.FindGameObjectWithTag("ROOTDATACONTROLLER").GetComponent<menuFlowController>();
		scoreController = GetComponent<LevelScoreManager>();
		scoreController.StartActual();
		// The triggers created by GeneratePistolsActual are turned off here, and
		// countDownDoneActivateTriggers turns them back on.
		DisableGameplayControllers();
		GameObject bountyLightSpecial = GameObject.FindGameObjectWithTag("bountyLight");
		if (bountyLightSpecial != null)
		{
			// Example: a camera at (0, 1, 0) and a bounty at (0, 0, 10) give (0, 0.15, 8.5), and
			// fixing the height then gives (0, 1.55, 8.5).
			Vector3 bountyForward = Vector3.Lerp(Camera.main.transform.position, bountyActual.transform.position, 0.85f);
			bountyForward = new Vector3(bountyForward.x, 1.55f, bountyForward.z);
			bountyLightSpecial.transform.position = bountyForward;
		}
		playerPistolResourceMan.InstancePistolsToScene();
		GeneralTools.sendBroadcastAll("OnStartActual");
	}

	/// <summary>
	/// Rebuilds the player's weapons from the ids held by the pistol resource manager. It clears
	/// the trigger list and destroys any pistol left from an earlier call. For each side with an id
	/// above zero it then enables the root, creates the model and sends an analytics event; a side
	/// with an id of zero or less has its root disabled.
	/// </summary>
	public void GeneratePistolsActual()
	{
		pistolTriggerArray.Clear();
		playerPistolResourceMan.StartActual();
		if (RightPistol != null)
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("right pistol active destroying :  " + RightPistol.name);
			}
			UnityEngine.Object.Destroy(RightPistol);
			RightPistol = null;
		}
		if (LeftPistol != null)
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("left pistol active destroying :  " + LeftPistol.name);
			}
			UnityEngine.Object.Destroy(LeftPistol);
			LeftPistol = null;
		}
		if (playerPistolResourceMan.rightPistolID > 0)
		{
			rightPistolRoot.gameObject.SetActive(true);
			RightPistol = createPlayerPistol(rightPistolRoot, playerPistolResourceMan.rightPistolID);
			rightPistolActive = true;
			if (Debug.isDebugBuild)
			{
				Debug.Log("right pistol active loading :  " + RightPistol.name);
			}
			GoogleAnalytics.Client.SendEventHit("PlayerPistolType", "Right Pistol", RightPistol.name, 1);
		}
		else
		{
			rightPistolRoot.gameObject.SetActive(false);
		}
		if (playerPistolResourceMan.leftPistolID > 0)
		{
			leftPistolRoot.gameObject.SetActive(true);
			LeftPistol = createPlayerPistol(leftPistolRoot, playerPistolResourceMan.leftPistolID);
			leftPistolActive = true;
			if (Debug.isDebugBuild)
			{
				Debug.Log("left pistol active loading :  " + LeftPistol.name);
			}
			GoogleAnalytics.Client.SendEventHit("PlayerPistolType", "Left Pistol", LeftPistol.name, 2);
		}
		else
		{
			leftPistolRoot.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Spawns one bounty per pass until countOfBounties reaches zero, yielding a frame between
	/// spawns. Each bounty is turned about the vertical axis to face the main camera. It gets a
	/// shadow plane 0.07 above its point when shadowPlane is set, and a bountyPistol parented to
	/// its holster at unit local scale.
	/// </summary>
	private IEnumerator BountyInstancePlacement()
	{
		while (countOfBounties > 0)
		{
			yield return StartCoroutine(BountyInstPoint());
			Vector3 pointToInst = currentPlacementPosition;
			Vector3 dirToCam = Camera.main.transform.position - pointToInst;
			// Zeroing y keeps the bounty upright when it is rotated toward the camera.
			dirToCam = new Vector3(dirToCam.x, 0f, dirToCam.z);
			camFaceDir = Quaternion.LookRotation(dirToCam);
			// A predeterminedBounty overrides the prefab list. Otherwise randomBounty picks any
			// index of bountyPrefabId, and without it bountyId is used as the index.
			if (predeterminedBounty == null)
			{
				if (randomBounty)
				{
					int bountyNo = UnityEngine.Random.Range(0, bountyPrefabId.Length);
					bountyActual = UnityEngine.Object.Instantiate(Resources.Load(bountyPrefabId[bountyNo]), pointToInst, camFaceDir) as GameObject;
					if (shadowPlane != null)
					{
						Vector3 shadowPoint = new Vector3(pointToInst.x, pointToInst.y + 0.07f, pointToInst.z);
						UnityEngine.Object.Instantiate(shadowPlane, shadowPoint, Quaternion.identity);
					}
				}
				else
				{
					bountyActual = UnityEngine.Object.Instantiate(Resources.Load(bountyPrefabId[bountyId]), pointToInst, camFaceDir) as GameObject;
					if (shadowPlane != null)
					{
						Vector3 shadowPoint = new Vector3(pointToInst.x, pointToInst.y + 0.07f, pointToInst.z);
						UnityEngine.Object.Instantiate(shadowPlane, shadowPoint, Quaternion.identity);
					}
				}
			}
			else
			{
				bountyActual = UnityEngine.Object.Instantiate(predeterminedBounty, pointToInst, camFaceDir) as GameObject;
				if (shadowPlane != null)
				{
					Vector3 shadowPoint = new Vector3(pointToInst.x, pointToInst.y + 0.07f, pointToInst.z);
					UnityEngine.Object.Instantiate(shadowPlane, shadowPoint, Quaternion.identity);
				}
			}
			pistolPHController = bountyActual.GetComponent<bountyMainWeaponController>();
			pistolHolsterPlaceholder = pistolPHController.pistolHolsterPlaceholder;
			GameObject bountyWeapon = UnityEngine.Object.Instantiate(bountyPistol, pistolHolsterPlaceholder.position, pistolHolsterPlaceholder.rotation) as GameObject;
			bountyWeapon.transform.parent = pistolHolsterPlaceholder;
			bountyWeapon.transform.localScale = Vector3.one;
			mainBountyController bountyController = bountyActual.GetComponent<mainBountyController>();
			if (randomBountyDifficulty)
			{
				// Example: a roll of 1.2 in storyMap mode gives the bounty 1.2 × 1.08 = 1.296.
				bountySpeedMultiplier = UnityEngine.Random.Range(0.75f, 1.7f);
				bountyController.bountySpeedMultiplier = bountySpeedMultiplier * levelModeBountySpeedMultiplier;
			}
			bountyController.bountyDifficultyLevel = bountyDifficultyLevel;
			// The holster placeholder only serves as an anchor, so its own renderer is hidden once
			// the weapon is attached there.
			pistolHolsterPlaceholder.gameObject.GetComponent<Renderer>().enabled = false;
			countOfBounties--;
			yield return null;
		}
	}

	/// <summary>
	/// Sets currentPlacementPosition for the next bounty. In random mode the drawn point is
	/// removed, so no two bounties share a point, and when the list is empty the previous position
	/// stays. Otherwise every bounty uses the position of bountyPlace itself.
	/// </summary>
	private IEnumerator BountyInstPoint()
	{
		if (randomBountyPlacement)
		{
			yield return StartCoroutine(GetPlacementPositionList());
			if (placementPoints.Count > 0)
			{
				// The upper bound is exclusive here, so every point left in the list can be drawn.
				int positionId = UnityEngine.Random.Range(0, placementPoints.Count);
				Vector3 instancePoint = placementPoints[positionId];
				placementPoints.Remove(placementPoints[positionId]);
				currentPlacementPosition = instancePoint;
			}
		}
		else
		{
			currentPlacementPosition = bountyPlace.transform.position;
		}
		yield break;
	}

	/// <summary>
	/// Builds placementPoints from the children of bountyPlace. It adds one point per child, or
	/// with gridVertexPlacement every mesh vertex of each child, converted to world space. The
	/// bounty count is capped at the number of children, not the number of points: 2 markers with
	/// 4-vertex meshes give 8 points but at most 2 bounties.
	/// </summary>
	private IEnumerator GetPlacementPositionList()
	{
		if (!positionListDone)
		{
			int goCount = bountyPlace.transform.childCount;
			if (goCount < countOfBounties)
			{
				countOfBounties = goCount;
			}
			if (gridVertexPlacement)
			{
				int i = 0;
				while (i < goCount)
				{
					Mesh placementMesh = bountyPlace.transform.GetChild(i).GetComponent<MeshFilter>().mesh;
					Vector3[] vertices = placementMesh.vertices;
					int v = 0;
					while (v < vertices.Length)
					{
						Vector3 worldPt = bountyPlace.transform.GetChild(i).transform.TransformPoint(vertices[v]);
						placementPoints.Add(worldPt);
						v++;
					}
					i++;
				}
			}
			else
			{
				int i = 0;
				while (i < goCount)
				{
					Vector3 markerPosition = bountyPlace.transform.GetChild(i).transform.position;
					placementPoints.Add(markerPosition);
					i++;
				}
			}
			positionListDone = true;
		}
		yield break;
	}

	/// <summary>
	/// Instantiates the prefab named by playerPistolsNames[pistolID] at the root, then unloads
	/// unused assets and forces a collection before wiring it up. Values from the model's
	/// pistolSpecialData are copied into the root's pistolHandlerRealtime. pistolLoaded is called
	/// only after every field is set, and the root's trigger is then added to pistolTriggerArray.
	/// </summary>
	private GameObject createPlayerPistol(Transform pistolRoot, int pistolID)
	{
		GameObject pistolModel = UnityEngine.Object.Instantiate(Resources.Load(playerPistolResourceMan.playerPistolsNames[pistolID]), pistolRoot.position, Quaternion.identity) as GameObject;
		Resources.UnloadUnusedAssets();
		GC.Collect();
		pistolModel.transform.parent = pistolRoot;
		// The field keeps the handler of the last pistol created, which is the left one when both
		// sides have a pistol.
		pistolHandler = pistolRoot.GetComponent<pistolHandlerRealtime>();
		pistolSpecialData pistolData = pistolModel.GetComponent<pistolSpecialData>();
		pistolHandler.pistolModel = pistolModel;
		pistolHandler.bullet = pistolData.bullet;
		pistolHandler.bulletOrigin = pistolData.bulletOrigin;
		pistolHandler.muzzleFlash = pistolData.muzzleFlash;
		pistolHandler.pistolShootSound = pistolData.shootSound;
		pistolHandler.pistolTriggerSound = pistolData.triggerSound;
		pistolHandler.pistolHolsterSound = pistolData.holsterSound;
		pistolHandler.pistolSpeed = pistolData.pistolSpeed;
		pistolHandler.isPunchPistol = pistolData.isPunchingPistol;
		pistolHandler.isMultiShootPistol = pistolData.isMultiShootPistol;
		pistolHandler.pistolAmmoCount = pistolData.pistolAmmoCount;
		pistolHandler.isRifle = pistolData.isRifle;
		pistolHandler.isKnife = pistolData.isKnife;
		pistolHandler.pistolLoaded();
		pistolTriggerArray.Add(pistolRoot.GetComponent<pistolTrigger>());
		return pistolModel;
	}

	/// <summary>
	/// Starts the menu's success screen and returns at once. It uses mainMenuFlowController, which
	/// StartActual sets only after bounty placement.
	/// </summary>
	public IEnumerator PostWonGame(float flickTime, string accuracy, int rewardBase, int rewardBonus, int stars, int prestigeEarned, bool isGoldReward, int goldReward)
	{
		StartCoroutine(mainMenuFlowController.showGameSuccess(flickTime, accuracy, rewardBase, rewardBonus, stars, prestigeEarned, isGoldReward, goldReward));
		yield break;
	}

	public IEnumerator PostLostGameDead(int prestigeLost)
	{
		StartCoroutine(mainMenuFlowController.ShowFailPlayerDead(prestigeLost));
		yield break;
	}

	public IEnumerator PostLostGamePrereq(int prestigeLost)
	{
		StartCoroutine(mainMenuFlowController.ShowFailPrereqNotMet(prestigeLost));
		yield break;
	}

	/// <summary>
	/// Turns on each trigger still present, enabling both the component and its triggerActive flag.
	/// </summary>
	public IEnumerator countDownDoneActivateTriggers()
	{
		foreach (pistolTrigger PT in pistolTriggerArray)
		{
			if (PT != null)
			{
				PT.enabled = true;
				PT.triggerActive = true;
			}
		}
		yield break;
	}

	private void DisableGameplayControllers()
	{
		foreach (pistolTrigger PT in pistolTriggerArray)
		{
			if (PT != null)
			{
				PT.triggerActive = false;
			}
		}
	}

	public enum levelMode
	{
		instantDuel = 0,
		storyMap = 1,
		gangHunt = 2
	}
}
