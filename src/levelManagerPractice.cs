/*
 * Runs a practice range: StartActual resets the shared score, equips the player's pistols, spawns
 * target prefabs at marker points and starts OnUpdate, a loop that respawns the whole set once
 * static-target mode runs out. Spawned targets start without self-activation and are stored in
 * targetControllerArray. Half a second later, targetArrayActivateDecider signals either one random
 * slot or all of them. Placement points are built once and copied into a temporary list for each
 * round, so within a round each point is drawn at most once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class levelManagerPractice : MonoBehaviour
{
	public bool selfRunningScene;
	public bool staticTargetShootup;
	public GameObject bountyPlace;
	public float reloadDelaySeconds = 3f;
	public bool randomBounty = true;
	public int bountyId = 1;
	private List<Vector3> placementPoints = new List<Vector3>();
	private List<Vector3> placementPointsTemporary = new List<Vector3>();
	public int countOfBounties = 1;
	public int countOfTargets = 1;
	public int staticTargetsLeft = 1;
	[HideInInspector]
	public static int levelScore = 0;
	public GameObject[] bountyTarget;
	public float fastestFlickTime = 5f;
	public AnimationClip[] bountyDeadAnimationList;
	private GameObject playerManager;
	private GameObject rightPistolModel;
	private GameObject leftPistolModel;
	private pistolResourceManager playerPistolResourceMan;
	public Transform rightPistolRoot;
	public Transform leftPistolRoot;
	private GameObject bountyActual;
	private Quaternion camFaceDir;
	public bool randomBountyPlacement;
	public bool gridVertexPlacement;
	private Vector3 currentPlacementPosition;
	private bool positionListDone;
	public bool onlyOneTargetActive;
	public mainTargetController[] targetControllerArray;
	public List<pistolTrigger> pistolTriggerArray = new List<pistolTrigger>();
	/// <summary>
	/// Upper bound for the single-target pick, equal to the number of targets in a round.
	/// </summary>
	private int bountyCountMax;
	private int levelScoreOld;
	private menuFlowController mainMenuFlowController;
	private LevelScoreManager scoreController;
	/// <summary>
	/// Round size kept for respawns, because placement counts countOfTargets down to zero.
	/// </summary>
	private int totalStaticTargetCount;
	private bool rightPistolActive;
	private bool leftPistolActive;
	public GameObject flickDataCameraHitBoxController;
	private GameObject RightPistol;
	private GameObject LeftPistol;
	/// <summary>
	/// Cleared before each respawn round so that BountyInstPoint copies the full point list again.
	/// </summary>
	private bool tempPosListFilled;
	/// <summary>
	/// Index chosen last by targetArrayActivateDecider; it starts at 0.
	/// </summary>
	private int lastBountyID;

	private void Start()
	{
		if (selfRunningScene)
		{
			StartCoroutine(StartActual());
		}
	}

	public IEnumerator StartActual()
	{
		// staticTargetsLeft and totalStaticTargetCount both start at the requested target count.
		staticTargetsLeft = (totalStaticTargetCount = countOfTargets);
		levelScore = 0;
		playerManager = GameObject.FindGameObjectWithTag("playerManager");
		playerPistolResourceMan = playerManager.GetComponent<pistolResourceManager>();
		flickDataCameraHitBoxController.SetActive(false);
		GeneratePistolsActual();
		loadingController.playerLoadDone = true;
		Renderer[] markerRenderers = bountyPlace.GetComponentsInChildren<Renderer>();
		foreach (Renderer renderer in markerRenderers)
		{
			renderer.enabled = false;
		}
		// Sized before placement, which fills it from the last index down to 0; GetPlacementPositionList
		// sizes it again when there are fewer placement markers.
		targetControllerArray = new mainTargetController[countOfTargets];
		bountyCountMax = countOfTargets;
		yield return StartCoroutine(BountyInstancePlacement());
		// Started by name, so StopCoroutine with the same name can end it; otherwise it loops for
		// as long as this object lives.
		StartCoroutine("OnUpdate");
		GameObject rootGameObject = GameObject.FindGameObjectWithTag("ROOTDATACONTROLLER");
		// This scene may have no menu controller, and PostWonPractice checks for that case.
		if (rootGameObject != null)
		{
			mainMenuFlowController = rootGameObject.GetComponent<menuFlowController>();
		}
		scoreController = GetComponent<LevelScoreManager>();
		scoreController.StartActual();
		// Triggers are enabled as soon as setup ends, without a countdown.
		ActivateGameplayControllers();
		playerPistolResourceMan.InstancePistolsToScene();
		loadingController.bountyLoadDone = true;
	}

	private void ActivateGameplayControllers()
	{
		foreach (pistolTrigger PT in pistolTriggerArray)
		{
			if (PT != null)
			{
				PT.enabled = true;
				PT.triggerActive = true;
			}
		}
	}

	/// <summary>
	/// Same rebuild as in levelManager, with three differences: old models are destroyed after 0.2
	/// seconds, triggers are added here instead of in createPlayerPistol, and every trigger is
	/// enabled at the end.
	/// </summary>
	public void GeneratePistolsActual()
	{
		pistolTriggerArray.Clear();
		playerPistolResourceMan.StartActual();
		if (RightPistol != null)
		{
			UnityEngine.Object.Destroy(RightPistol, 0.2f);
			RightPistol = null;
		}
		if (LeftPistol != null)
		{
			UnityEngine.Object.Destroy(LeftPistol, 0.2f);
			LeftPistol = null;
		}
		if (playerPistolResourceMan.rightPistolID > 0)
		{
			if (Debug.isDebugBuild)
			{
				Debug.Log("right pistol active loading");
			}
			RightPistol = createPlayerPistol(rightPistolRoot, playerPistolResourceMan.rightPistolID);
			rightPistolActive = true;
			pistolTriggerArray.Add(rightPistolRoot.GetComponent<pistolTrigger>());
			GoogleAnalytics.Client.SendEventHit("PlayerPistolType", "Right Pistol Practice", RightPistol.name, 1);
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
			pistolTriggerArray.Add(leftPistolRoot.GetComponent<pistolTrigger>());
			GoogleAnalytics.Client.SendEventHit("PlayerPistolType", "Left Pistol Practice", LeftPistol.name, 2);
		}
		else
		{
			leftPistolRoot.gameObject.SetActive(false);
		}
		// If neither side got a pistol, the right root is re-enabled and given pistol id 1 so the
		// player can still shoot.
		if (!rightPistolActive && !leftPistolActive)
		{
			rightPistolRoot.gameObject.SetActive(true);
			RightPistol = createPlayerPistol(rightPistolRoot, 1);
			rightPistolActive = true;
			pistolTriggerArray.Add(rightPistolRoot.GetComponent<pistolTrigger>());
		}
		else if (!leftPistolActive && !rightPistolActive)
		{
			rightPistolRoot.gameObject.SetActive(true);
			RightPistol = createPlayerPistol(rightPistolRoot, 1);
			rightPistolActive = true;
		}
		ActivateGameplayControllers();
	}

	/// <summary>
	/// Spawns countOfTargets targets facing the camera, one per frame, with selfActivation off so
	/// they wait for ActivateSignal. Slots fill from the top: with 3 targets the first goes into
	/// index 2, then 1, then 0. Activation starts only after the loop ends.
	/// </summary>
	private IEnumerator BountyInstancePlacement()
	{
		while (countOfTargets > 0)
		{
			yield return StartCoroutine(BountyInstPoint());
			Vector3 pointToInst = currentPlacementPosition;
			Vector3 dirToCam = Camera.main.transform.position - pointToInst;
			dirToCam = new Vector3(dirToCam.x, 0f, dirToCam.z);
			camFaceDir = Quaternion.LookRotation(dirToCam);
			if (randomBounty)
			{
				// With randomBounty an entry of bountyTarget can appear more than once; otherwise
				// bountyId is the index for every target.
				int bountyNo = Random.Range(0, bountyTarget.Length);
				bountyActual = UnityEngine.Object.Instantiate(bountyTarget[bountyNo], pointToInst, camFaceDir) as GameObject;
			}
			else
			{
				bountyActual = UnityEngine.Object.Instantiate(bountyTarget[bountyId], pointToInst, camFaceDir) as GameObject;
			}
			mainTargetController targetController = bountyActual.GetComponent<mainTargetController>();
			targetController.selfActivation = false;
			targetControllerArray[countOfTargets - 1] = targetController;
			countOfTargets--;
			yield return null;
		}
		StartCoroutine(targetArrayActivateDecider());
	}

	/// <summary>
	/// Polls once per frame. When staticTargetShootup is set and staticTargetsLeft drops to zero or
	/// below, both counters return to the round size and a new round is placed, and polling resumes
	/// only after that round finishes. Example: with a round size of 4, the counter reaching 0
	/// resets both counters to 4 and spawns four new targets, whose controllers replace the array
	/// slots.
	/// </summary>
	private IEnumerator OnUpdate()
	{
		while (true)
		{
			if (staticTargetShootup && staticTargetsLeft <= 0)
			{
				staticTargetsLeft = (countOfTargets = totalStaticTargetCount);
				tempPosListFilled = false;
				yield return StartCoroutine(BountyInstancePlacement());
			}
			yield return null;
		}
	}

	private IEnumerator BountyInstPoint()
	{
		if (randomBountyPlacement)
		{
			yield return StartCoroutine(GetPlacementPositionList());
			if (!tempPosListFilled)
			{
				// The copy lets a round remove points without losing them from placementPoints.
				placementPointsTemporary = new List<Vector3>(placementPoints);
				tempPosListFilled = true;
			}
			if (placementPointsTemporary.Count > 0)
			{
				// The exclusive upper bound lets every remaining point be drawn.
				int positionId = Random.Range(0, placementPointsTemporary.Count);
				currentPlacementPosition = placementPointsTemporary[positionId];
				placementPointsTemporary.RemoveAt(positionId);
			}
		}
		else
		{
			currentPlacementPosition = bountyPlace.transform.position;
		}
		yield break;
	}

	/// <summary>
	/// Gathers points the same way as the levelManager version. It runs once per level, so respawn
	/// rounds reuse both the points and the capped counts.
	/// </summary>
	private IEnumerator GetPlacementPositionList()
	{
		if (!positionListDone)
		{
			int goCount = bountyPlace.transform.childCount;
			if (goCount < countOfTargets)
			{
				// Fewer markers than targets: the array, the one-active pick and the respawn total
				// all take the capped count, so no slot stays empty and no respawn runs out of points.
				countOfTargets = goCount;
				targetControllerArray = new mainTargetController[goCount];
				staticTargetsLeft = (totalStaticTargetCount = (bountyCountMax = goCount));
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

	private GameObject createPlayerPistol(Transform pistolRoot, int pistolID)
	{
		GameObject pistolModel = UnityEngine.Object.Instantiate(Resources.Load(playerPistolResourceMan.playerPistolsNames[pistolID]), pistolRoot.position, Quaternion.identity) as GameObject;
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		pistolModel.transform.parent = pistolRoot;
		pistolHandlerRealtime pistolHandler = pistolRoot.GetComponent<pistolHandlerRealtime>();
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
		return pistolModel;
	}

	/// <summary>
	/// Skips the end screen when StartActual found no menu controller.
	/// </summary>
	public IEnumerator PostWonPractice(float fastestFlickTime, int rewardBonus)
	{
		if (mainMenuFlowController != null)
		{
			StartCoroutine(mainMenuFlowController.showPracticeEnd(fastestFlickTime, rewardBonus));
		}
		yield break;
	}

	/// <summary>
	/// Starts the score walk, waits half a second and then signals the targets.
	/// </summary>
	public IEnumerator targetArrayActivateDecider()
	{
		StartCoroutine(OnDamageHud());
		yield return new WaitForSeconds(0.5f);
		if (onlyOneTargetActive)
		{
			// Only one reroll when the pick matches lastBountyID, so a repeat is still possible;
			// lastBountyID keeps each pick for the next comparison.
			int activeId = Random.Range(0, bountyCountMax);
			if (activeId == lastBountyID)
			{
				activeId = Random.Range(0, bountyCountMax);
			}
			lastBountyID = activeId;
			targetControllerArray[activeId].ActivateSignal();
		}
		else
		{
			// Every slot is signalled, each holding the target placed in the latest round.
			foreach (mainTargetController mtc in targetControllerArray)
			{
				mtc.ActivateSignal();
			}
		}
	}

	private IEnumerator OnDamageHud()
	{
		// Moves levelScoreOld one unit per step, and each step spans the end of one frame and the
		// next frame. Example: going from 0 to 3 takes three upward steps, and going from 5 to 2
		// takes three downward ones. The loop stops once the values match, so a later score change
		// needs another call.
		while (levelScoreOld != levelScore)
		{
			if (levelScoreOld < levelScore)
			{
				levelScoreOld++;
			}
			else
			{
				levelScoreOld--;
			}
			yield return new WaitForEndOfFrame();
			yield return null;
		}
		levelScoreOld = levelScore;
		yield break;
	}
}
