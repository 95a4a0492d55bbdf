/*
 * Scores a shooting level, from single hits to the end-of-level reward. StartActual resets
 * per-level state and finds the level controller, camera, network objects and localized hit-box
 * labels. ShotOutput takes one hit and calls HitBoxSelection, which sets the damage, fatality and
 * label fields that later steps read. In single-player levels, hits on the player build up
 * playerHitDamage and hits on bounties count gangBountyCount down; CollectEndDecisionData then
 * starts the delayed GameEndFinalDecision. In multiplayer, hits and misses go out as RPCs, the
 * server compares both sides' bullet lists and broadcasts a result, and MultiplayerGameFinalVisual
 * turns that result into this peer's reward and end screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LevelScoreManager : MonoBehaviour
{

	/// <summary>
	/// Level-type flags. practiceLevel makes ShotOutput ignore hits and sends the end decision to
	/// PracticeFinished, multiplayerLevel sends hits over the network, and gangHuntLevel changes
	/// the win and loss payouts.
	/// </summary>
	public bool practiceLevel;
	public bool multiplayerLevel;
	public bool gangHuntLevel;

	/// <summary>
	/// Running total of damage taken by the player. A total above 9 counts as death, so two 5-point
	/// limb hits or one 100-point hit are enough. Once the total is above 1, ScoreCalculate halves
	/// the bonus.
	/// </summary>
	public int playerHitDamage = 0;
	/// <summary>
	/// Damage dealt to bounties; in this class it is only added to in ShotOutput and reset in
	/// StartActual.
	/// </summary>
	public int bountyHitDamage = 0;

	HUDText                         hudText;
	public bool                     debugBounty = false;
	public GameObject               damageHudPrefab;

	//First person shooting
	private UIRoot					NguiRoot;
	public Transform				NguiRootTrns;
	public Transform				hudPosition;
	

	/// <summary>
	/// Set by HitBoxSelection for the latest hit: 100 for head, neck, chest, abdomen and groin, and
	/// 5 for every limb box.
	/// </summary>
	private int                     damageActual = 0;
	/// <summary>
	/// True when the most recent hit was lethal; CheckPrereqsOfLevel reads it to decide whether a
	/// wanted-alive target was killed.
	/// </summary>
	private bool                    fatalDamage = false;
	/// <summary>
	/// Copy of damageActual; ScoreCalculate adds half of it to the score.
	/// </summary>
	private float                   accuracyDamage = 0;
	/// <summary>
	/// Ranges from 0 to 3. ScoreCalculate sets it from the bonus percentage, and PrestigeCalculate
	/// reads it.
	/// </summary>
	private int                     finalStars = 0;
	/// <summary>
	/// Flick time of the latest shot, in seconds. ScoreCalculate clamps it to 0..1, so a flick of
	/// one second or more earns no speed bonus.
	/// </summary>
	private float                   flickTimeActual = 0f;
	private string                  shootAccuracy;
	private float                   finalScore = 0f;
	private float                   finalBonusReward = 0f;
	private float                   flickTimeFastest = 0f;
	private float                   practiceReward = 0;

	private GameObject      LevelControllerGO;
	private levelManager    levelMainController;
	private levelManagerPractice    levelPracticeMainController;

	public UIRoot NguiHudTextRoot;

	/// <summary>
	/// Base reward for the level, set by ScoreCalculate from the level type: 30 for skirmish,
	/// multiplayerBaseReward for multiplayer, and the controller's bountyReward otherwise.
	/// </summary>
	private int                     wantedBaseReward = 0;
	public  lastLoadedLevelType     loadedLevelType;
	public bool                     skirmishLevel;

	private LAN_GameManager         lanGameController;
	public bool                     fastestShotFatality = false;
	/// <summary>
	/// 1 is a left limb, 2 a right limb, 3 a leg or foot, 4 head or neck, and 5 torso or groin;
	/// PlayerDeadVisual and CheckDamageAndDeadFromShot branch on these values.
	/// </summary>
	private int                     shotFatalityLevel = 0;


	private GameObject              netViewGo;
	private NetworkView             netView;
	private bulletShotData          fastestClientBullet;
	private bulletShotData          fastestServerBullet;
	public  synchronizedData        dataSyncher;

	private Camera mainCam;
	private playerCameraController   playerCamController;
	/// <summary>
	/// var for quit 
	/// </summary>
	private bool                    isPlayerDead = false;

	/// <summary>
	/// hit gui var
	/// </summary>
	private string hb_Stomach;
	private string hb_Leg;
	private string hb_Shoulder;
	private string hb_Neck;
	private string hb_Head;
	private string hb_Arm;
	private string hb_Hand;
	private string hb_Foot;
	private string hb_Chest;
	private string hb_Groin;

	//Healer Var
	private bool isHealerActive;

	/// <summary>
	/// Static, so every instance shares it. StartActual resets it, and ScoreCalculate copies it
	/// into practiceReward.
	/// </summary>
	static public int practiceTargetScore = 0;

	private List<bool>              shotOutcomeList = new List<bool>();

	/// <summary>
	/// GameEndFinalDecision reads this only after its delay, so a value written during the wait
	/// still decides the outcome.
	/// </summary>
	private bool                    gameLostFinal = false;
	private float                   fastestServerFlick;
	private float                   fastestClientFlick;
	private int                     serverHB  ;
	private int                     clientHB;

	private bulletShotData          _myBulletData;

	private bool                    endDecisionStarted = false;

	private EndGameVisualManager    visualData;

	/// <summary>
	/// Each flag lets its end coroutines pay out at most once per level, even if the decision runs
	/// more than once. The two loss coroutines share gamelost, so only the first of them pays.
	/// StartActual clears both flags.
	/// </summary>
	private bool                    gamewon = false;
	private bool                    gamelost = false;

	public 	List<bulletShotData>              bulletsThatShotFoeAvatarList = new List<bulletShotData>();
	public  List<bulletShotData>              multiplayerBulletsList_Client = new List<bulletShotData>();
	public  List<bulletShotData>              multiplayerBulletsList_Server = new List<bulletShotData>();

	/// <summary>
	/// Base reward for every multiplayer score, used by ScoreCalculate and
	/// MultiplayerGameFinalVisual.
	/// </summary>
	private int multiplayerBaseReward       = 80;

	/// <summary>
	/// Bounties still alive. It defaults to 1 and is reset from countOfBountiesStart when the level
	/// controller is found; the end decision starts when it reaches 0.
	/// </summary>
	private int gangBountyCount             = 1;
	/// <summary>
	/// Set by CheckPrereqsOfLevel to 1.2 when a wanted-alive bounty ends without a fatal hit, and 1
	/// otherwise; it scales the whole score in ScoreCalculate.
	/// </summary>
	private float wantedAliveMultiplier     = 1f;
	private int prestigeEarned              = 0;

	/// <summary>
	/// Resets per-level state and looks up scene objects. It must run before any shot is handled,
	/// because ShotOutput and the end coroutines use the controller, camera and labels found here.
	/// </summary>
	public void StartActual()
	{

		isPlayerDead = false;
		gamewon = false;
		gamelost = false;
		GeneralTools.ReadCacheHealerData ();
		// Network objects are looked up only for multiplayer. If the tag is missing, netView stays
		// null and CreateShootDataMultiplayer and CreateShootDataMissBullet skip their RPCs.
		if (multiplayerLevel)
		{
			netViewGo = GameObject.FindGameObjectWithTag("NETWORKVIEW");
			if (netViewGo != null)
			{
				netView = netViewGo.GetComponentInChildren<NetworkView>();
				lanGameController = netViewGo.GetComponentInChildren<LAN_GameManager>();
				dataSyncher = netViewGo.GetComponentInChildren<synchronizedData>();
			}
		}

		playerHitDamage = 0;
		bountyHitDamage = 0;
		practiceTargetScore = 0;

		bulletsThatShotFoeAvatarList.Clear();
		shotOutcomeList.Clear();
		multiplayerBulletsList_Client.Clear();
		multiplayerBulletsList_Server.Clear();
		// 10 s is the same "no shot" sentinel that FindFastestBullet uses, and
		// MultiplayerGameFinalVisual maps it to 0 through its 9.9 test.
		fastestClientBullet = new bulletShotData();
		fastestClientBullet.flickTimeOfBullet = 10f;
		fastestServerBullet = new bulletShotData();
		fastestServerBullet.flickTimeOfBullet = 10f;
		
		
		fatalDamage = false;

		//First person shooting
		LevelControllerGO = GameObject.FindGameObjectWithTag("mainController");

		if (LevelControllerGO != null)
		{
			levelMainController = LevelControllerGO.GetComponent<levelManager>();
			levelPracticeMainController = LevelControllerGO.GetComponent<levelManagerPractice>();
			if (levelMainController != null)
			{
				gangBountyCount = levelMainController.countOfBountiesStart;
			}
		}
		else
		{
			if(Debug.isDebugBuild)
				Debug.LogError("level main controller game object with tag 'mainController' not found");
		}	

		// Camera
		mainCam = Camera.main;
		playerCamController = mainCam.GetComponent<playerCameraController>();


		GameObject rootDataCont = GameObject.FindGameObjectWithTag("ROOTDATACONTROLLER");
		if (rootDataCont != null)
		{
			// This transform is the parent for the multiplayer end screen created in
			// MultiplayerGameFinalVisual.
			NguiRootTrns = rootDataCont.GetComponentInChildren<UIRoot>().gameObject.transform;
		}

		// Hud texts 
		hb_Stomach =    I2.Loc.ScriptLocalization.Get("hb_Stomach", false);
		hb_Leg =        I2.Loc.ScriptLocalization.Get("hb_Leg", false);
		hb_Shoulder =   I2.Loc.ScriptLocalization.Get("hb_Shoulder", false);
		hb_Neck =       I2.Loc.ScriptLocalization.Get("hb_Neck", false);
		hb_Head =       I2.Loc.ScriptLocalization.Get("hb_Head", false);
		hb_Arm =        I2.Loc.ScriptLocalization.Get("hb_Arm", false);
		hb_Hand =       I2.Loc.ScriptLocalization.Get("hb_Hand", false);
		hb_Foot =       I2.Loc.ScriptLocalization.Get("hb_Foot", false);
		hb_Chest =      I2.Loc.ScriptLocalization.Get("hb_Chest", false);
		hb_Groin =      I2.Loc.ScriptLocalization.Get("hb_Groin", false);
	}

	/// <summary>
	/// Starts the end decision as a non-loss without going through CollectEndDecisionData, so no
	/// outcome is recorded and gangBountyCount is untouched.
	/// </summary>
	public void CountUpDone()
	{
		gameLostFinal = false;
		// The coroutine is started by name so that CollectEndDecisionData can stop it by the same
		// name; Unity's string StopCoroutine only stops coroutines started that way.
		StartCoroutine("GameEndFinalDecision");
	}

	/// <summary>
	/// Handles one hit on either the player (isPlayer) or a bounty. HitBoxSelection runs first
	/// because every later step reads the fields it sets. All the work happens before the single
	/// yield break, so the coroutine finishes in the frame it starts.
	/// </summary>
	public IEnumerator ShotOutput(bulletShotData thisBulletData, hitBoxController messageSendingHitbox, bool isPlayer, bool isBountyAlive)
	{
		isHealerActive = GeneralTools.isHealerActive;
		if(!practiceLevel)
		{
			HitBoxSelection(messageSendingHitbox);
			
			flickTimeActual = thisBulletData.flickTimeOfBullet;
			
			if(multiplayerLevel)
			{
				// shotHBType is overwritten with the fatality level, so the RPC carries a value
				// from 1 to 5 rather than the caller's value.
				thisBulletData.shotHBType = shotFatalityLevel;
				CreateShootDataMultiplayer(thisBulletData, fatalDamage);
			}
			else
			{
				if(isPlayer)
				{
					PlayerDeadVisual(shotFatalityLevel);
					// Example: two limb hits of 5 make 10, which passes the > 9 test; one torso
					// hit makes 100 at once. A healer charge can absorb a limb hit so that it adds
					// nothing.
					if(CheckDamageAndDeadFromShot(shotFatalityLevel, damageActual) > 9)
					{
						// Player is Dead
						CollectEndDecisionData(true);
						playerCamController.PlayerIsDead();
						isPlayerDead = true;
					}
				}
				else
				{
					bountyHitDamage += damageActual;
					// A hit with isBountyAlive false still adds damage, but it neither lowers the
					// count nor reaches CollectEndDecisionData.
					if(isBountyAlive) { gangBountyCount--; CollectEndDecisionData(false); }
				}

				
			}
		}
		
		yield break;
	}


	/// <summary>
	/// Adds damageCaused to playerHitDamage and returns the new total. Levels 1 to 3 (limbs) spend
	/// a healer charge instead when one is active; levels 4 and 5 always add damage. The parameter
	/// hides the field of the same name.
	/// </summary>
	public int CheckDamageAndDeadFromShot(int shotFatalityLevel, int damageCaused)
	{
		if(Debug.isDebugBuild)
			Debug.Log("CheckDamageAndDeadFromShot "+ shotFatalityLevel);
		if(shotFatalityLevel <=3) // if arm or leg
		{
			// A healer use absorbs the whole hit and adds no damage.
			if(isHealerActive && GeneralTools.healerCount > 0)
			{
				if(Debug.isDebugBuild)
					Debug.Log("CheckDamageAndDeadFromShot isHealerActive" + isHealerActive);
				GeneralTools.healerCount --;
				// After a charge is used, the health label is refreshed to show the lower count.
				moneyGuiManager.ChangeHealthLabel();
			}
			else // healer is not active
			{
				playerHitDamage += damageCaused;
				if(Debug.isDebugBuild)
					Debug.Log("CheckDamageAndDeadFromShot isHealerActive degil playerHitDamage" + playerHitDamage);
			}
		}
		else // if head or body
		{
			playerHitDamage += damageCaused;
			if(Debug.isDebugBuild)
				Debug.Log("CheckDamageAndDeadFromShot isHealerActive degil shotFatalityLevel buyuk 3den direk damage "+ playerHitDamage);
		}

		
		return playerHitDamage;
	}

	/// <summary>
	/// collects shooting results and decides if player wins or not
	/// 
	/// </summary>
	/// <param name="isPlayerDead">If set to <c>true</c> is player dead.</param>
	void CollectEndDecisionData(bool isPlayerDead)
	{
		// The outcome history keeps every shot of this level (StartActual clears it), so a player
		// death earlier in a gang hunt still makes the final result a loss once the last bounty falls.
		shotOutcomeList.Add(isPlayerDead);
		// Player death ends the level at once. Stopping and restarting the coroutine by name
		// cancels any pending decision and restarts its delay, so a win scheduled by the last
		// bounty cannot run first.
		if(isPlayerDead == true)
		{
			gameLostFinal = true;
			StopCoroutine("GameEndFinalDecision");
			StartCoroutine("GameEndFinalDecision");
		}
		else
		{
			// For a bounty kill, nothing is scheduled until every bounty is down.
			if(gangBountyCount <= 0)
			{
				//on level init gangBountyCount = number of bounties in the gang
				//it is decreased by calling this function with a argument of false
				if(shotOutcomeList.Contains(true))
				{
					gameLostFinal = true;
					StartCoroutine("GameEndFinalDecision");
				}
				else
				{
					gameLostFinal = false;
					StartCoroutine("GameEndFinalDecision");
				}
				// game finished
			}
		}
	}

	/// <summary>
	/// Waits 1.5 s, or 2.5 s outside practice, then picks the outcome from gameLostFinal and
	/// CheckPrereqsOfLevel. The chosen coroutine waits one more second before paying out.
	/// SaveHealerCount runs on both paths and stores any charges that CheckDamageAndDeadFromShot
	/// used.
	/// </summary>
	IEnumerator GameEndFinalDecision()
	{
		yield return new WaitForSeconds(1.5f);
		if(practiceLevel == false)
		{
			yield return new WaitForSeconds(1f);
				if(gameLostFinal)
				{
					if(Debug.isDebugBuild)
						Debug.Log("levelScoreManagerNote : GameLost player dead");
					StartCoroutine(GameLost());
				}
				else
				{

					// CheckPrereqsOfLevel also sets wantedAliveMultiplier, which the
					// ScoreCalculate call inside GameWon uses, so it has to run before GameWon.
					if(CheckPrereqsOfLevel())
					{
						StartCoroutine(GameWon());
					}
					else
					{
						StartCoroutine(GameLostisWantedAlive());
					}
				}
			// Every non-practice outcome counts as a duel, whether it is a win or a loss.
			GeneralTools.SinglePlayerDuelCount ++;
		}
		else
		{
			if(Debug.isDebugBuild)
				Debug.Log("levelScoreManagerNote : practice level finished");

			StartCoroutine(PracticeFinished()); 
		}
		GeneralTools.SaveHealerCount();
	}

	//------------------------------------------


	// player hit visuals
	void PlayerDeadVisual(int shotFatality)
	{ 
		// Maps the fatality level to a camera effect. Limb effects receive the healer flag and
		// head and body effects do not; level 0 or any other value shows nothing.
		switch(shotFatality)
		{
			case 0:
				break;
		    case 1:
				StartCoroutine(playerCamController.PlayerLeftArmIsShot(isHealerActive)); 
				break;
		    case 2:
				StartCoroutine(playerCamController.PlayerRightArmIsShot(isHealerActive));
				break;
		    case 3:
				StartCoroutine(playerCamController.PlayerLegIsShot(isHealerActive));
				break;
		    case 4:
				StartCoroutine(playerCamController.PlayerHeadIsShot());
				break;
			case 5:
				StartCoroutine(playerCamController.PlayerBodyIsShot());
				break;
		}
	}

	//-------------------------------------------------------------------Multiplayer Score Calculation
	public void CreateShootDataMultiplayer(bulletShotData bulletData, bool isShotFatal)
	{
		// RPCMode.All includes the sender itself. The Network.isServer argument carries the
		// sender's role along with the hit-box level, weapon flag and flick time.
		if (netView != null)
		{
			netView.RPC ("IsShot", RPCMode.All, bulletData.shotHBType, bulletData.isPunchingPistol, Network.isServer, bulletData.flickTimeOfBullet);
		}
	}
	public void CreateShootDataMissBullet()
	{
		if(multiplayerLevel == true)
		{
			if(Debug.isDebugBuild)
				Debug.Log("CreateShootDataMissBullet sending rpc ShotMiss");
			if (netView != null)
			{
				netView.RPC ("ShotMiss", RPCMode.All, Network.isServer);
			}
		}
		else
		{
		}
	}

	/// <summary>
	/// Only the server decides the result; on a client this method does nothing.
	/// </summary>
	public void MultiplayerDuelFinished()
	{
		if(Network.isServer == true)
		{
			if(Debug.isDebugBuild)
				Debug.Log("datasynch mode is 5 starting score controller calcs in levelscoremanager");
			// The lists are copied, so later changes to the LAN manager's lists do not alter the
			// lists this decision reads.
			multiplayerBulletsList_Client = new List<bulletShotData>(lanGameController.mpBulletsList_Client);
			multiplayerBulletsList_Server = new List<bulletShotData>(lanGameController.mpBulletsList_Server);
			StartCoroutine(CalculateMultiplayerFinalDecision());
		}
		else
		{
			return;
		}
	}

	/// <summary>
	/// Decides the duel from the death flags and falls back to bullet counts when nobody died.
	/// Example: the server died, the client's fastest flick is 0.4 and the server's is 0.6; the
	/// difference is 0.2, so the client wins at level 1.
	/// </summary>
	public IEnumerator CalculateMultiplayerFinalDecision()
	{
		if(Debug.isDebugBuild)
			Debug.Log("datasynch mode is 5 starting score controller calcs in CalculateMultiplayerFinalDecision");

		bulletShotData fasSerBul = FindFastestBullet(multiplayerBulletsList_Server);
		bulletShotData fasCliBul = FindFastestBullet(multiplayerBulletsList_Client);

		fastestServerFlick = fasSerBul.flickTimeOfBullet;
		fastestClientFlick = fasCliBul.flickTimeOfBullet;

		serverHB = fasSerBul.shotHBType;
		clientHB = fasCliBul.shotHBType;

		bool serverDead = lanGameController.isServerDead;
		bool clientDead = lanGameController.isClientDead;
		if(serverDead == true && clientDead == true)
		{
			//draw
			if(Debug.isDebugBuild)
				Debug.Log("both dead.DRAW");
			StartCoroutine(SendMultiplayerDrawFinal());
		}
		else if(serverDead == true && clientDead == false)
		{
			//client won
			if(Debug.isDebugBuild)
				Debug.Log("server dead.client won");
			StartCoroutine(SendMultiplayerWinnerFinal(false, CalculateMultiplayerWinLevel(fastestClientFlick, fastestServerFlick)));
		}
		else if(serverDead == false && clientDead == true)
		{
			if(Debug.isDebugBuild)
				Debug.Log("client dead.server won");
			StartCoroutine(SendMultiplayerWinnerFinal(true, CalculateMultiplayerWinLevel(fastestServerFlick, fastestClientFlick)));
		}
		else if(serverDead == false && clientDead == false)
		{
			// When neither side died, the side with more entries in its bullet list wins at level
			// 1. Equal counts, including both lists empty, give a draw.
			if(multiplayerBulletsList_Server.Count > 0 || multiplayerBulletsList_Client.Count > 0)
			{
				if(multiplayerBulletsList_Server.Count > multiplayerBulletsList_Client.Count)
				{
					StartCoroutine(SendMultiplayerWinnerFinal(true, 1));
				}
				else if(multiplayerBulletsList_Client.Count > multiplayerBulletsList_Server.Count)
				{
					StartCoroutine(SendMultiplayerWinnerFinal(false, 1));
				}
				else
				{
					//draw
					StartCoroutine(SendMultiplayerDrawFinal());
				}
			}
			else
			{
				//draw
				StartCoroutine(SendMultiplayerDrawFinal());
			}
		}
		yield break;
	}

	/// <summary>
	/// Returns the entry with the smallest flick time. An empty list gives a fresh entry with the
	/// 10 s sentinel and hit-box 0, and the strict &lt; keeps the first entry when times tie.
	/// </summary>
	bulletShotData FindFastestBullet(List<bulletShotData> bulletsList)
	{
		bulletShotData returnData = new bulletShotData();
		returnData.flickTimeOfBullet = 10f;
		returnData.shotHBType = 0;
		if(bulletsList.Count > 0)
		{
			foreach(bulletShotData bullet in bulletsList)
			{
				if(bullet.flickTimeOfBullet < returnData.flickTimeOfBullet)
				{
					returnData = bullet;
				}
			}
		}
		return returnData;
	}

	/// <summary>
	/// The level grows with the winner's lead in 0.2 s steps from 0.3 to 0.9. Example: winner 0.3,
	/// loser 0.8 gives 0.5, which is level 3. A loser who never shot (above 9.9) gives level 5.
	/// </summary>
	int CalculateMultiplayerWinLevel(float winnerFlick, float loserFlick)
	{
		int returnInt = 0;
		float timeDif = 0;

		if(loserFlick > 9.9f)
		{
			returnInt = 5;
			return returnInt;
		}

		timeDif = loserFlick - winnerFlick;
		// A loser who was as fast as the winner, or faster, still gives the winner level 1.
		if(timeDif <= 0)
		{
			returnInt = 1;
			return returnInt;
		}
		if(timeDif < 0.3 && timeDif > 0)
		{
			returnInt = 1;
		}
		else if(timeDif < 0.5 && timeDif >= 0.3)
		{
			returnInt = 2;
		}
		else if(timeDif < 0.7 && timeDif >= 0.5)
		{
			returnInt = 3;
		}
		else if(timeDif < 0.9 && timeDif >= 0.7)
		{
			returnInt = 4;
		}
		else if(timeDif >= 0.9)
		{
			returnInt = 5;
		}

		return returnInt;
	}

	/// <summary>
	/// Both result senders wait 3 s and then broadcast to all peers, the server included.
	/// </summary>
	IEnumerator SendMultiplayerWinnerFinal(bool isServerWon, int wonLevel)
	{
		yield return new WaitForSeconds(3);
		if(Debug.isDebugBuild)
			Debug.Log("SendMultiplayerWinnerFinal" + wonLevel);
		netView.RPC("DuelResultWinner", RPCMode.All, 
		                                    isServerWon, 
		                                    wonLevel, 
		                                    fastestServerFlick, fastestClientFlick, 
		                                    serverHB, clientHB);
		yield break;
	}

	IEnumerator SendMultiplayerDrawFinal()
	{
		yield return new WaitForSeconds(3);
		netView.RPC("DuelResultDraw", RPCMode.All);
		yield break;
	}

	/// <summary>
	/// Picks this peer's own flick time and hit-box by Network.isServer. A winner gets
	/// ScoreCalculate(flick, multiplayerBaseReward) and positive prestige. A loser gets a negated
	/// level and zero money; a draw gives level 0 with no money or prestige.
	/// </summary>
	public void MultiplayerGameFinalVisual(bool isServerWon, int finalLevel, bool isDraw, float serverFF, float clientFF, int serverHB, int clientHB)
	{
		float finalFF = 0;
		int finalHB = 0;
		int money = 0;
		int prestige = 0;
		if(isDraw == false)
		{
			//MY PLAYER IS SERVER AND WON
			if(Network.isServer == true && isServerWon == true)
			{
				if(Debug.isDebugBuild)
					Debug.Log("i am server and i have won");
				finalFF = serverFF;
				finalHB = serverHB;
				money = ScoreCalculate(finalFF, multiplayerBaseReward);
				prestige = PrestigeCalculate(true);
			}
			//MY PLAYER IS CLIENT AND WIN
			else if(Network.isClient == true && isServerWon == false)
			{
				if(Debug.isDebugBuild)
					Debug.Log("i am client and i have won");
				finalFF = clientFF;
				finalHB = clientHB;
				money = ScoreCalculate(finalFF, multiplayerBaseReward);
				prestige = PrestigeCalculate(true);
			}
			//MY PLAYER HAS LOST
			else
			{
				if(Debug.isDebugBuild)
					Debug.Log("i have lost");
				if(Network.isServer == true)
				{
					finalFF = serverFF;
					finalHB = serverHB;
				}
				else
				{
					finalFF = clientFF;
					finalHB = clientHB;
				}
				//make negative to load red color screen
				finalLevel = finalLevel*(-1);
				// The call still updates flickTimeActual, wantedBaseReward and finalStars, and
				// PrestigeCalculate(false) reads them right after, even though money is then set
				// to 0.
				money = ScoreCalculate(finalFF, multiplayerBaseReward);
				//no reward for the loser in multiplayer
				money = 0;
				prestige = PrestigeCalculate(false);
			}
		}
		//MY PLAYER IS IN DRAW
		else
		{
			if(Debug.isDebugBuild)
				Debug.Log("draw");
			if(Network.isServer == true)
			{
				finalFF = serverFF;
				finalHB = serverHB;
			}
			else
			{
				finalFF = clientFF;
				finalHB = clientHB;
			}
			finalLevel = 0;
			money = 0;
			prestige = 0;
		}

		// A flick above 9.9 is the no-shot sentinel, so it is shown as 0.
		if(finalFF > 9.9f)
			finalFF = 0;

		// The end screen is parented under the NGUI root found in StartActual, and visualData
		// keeps it so that DestroyMultiplayerEndScreen can remove it.
		GameObject visualInstance = NGUITools.AddChild(NguiRootTrns.gameObject, Resources.Load("GAME_END_LAN") as GameObject);
		visualData = visualInstance.GetComponent<EndGameVisualManager>();
		visualData.UpdateGameEndData(finalLevel, finalFF, finalHB, money, prestige);

		GeneralTools.AddPrestige(prestige);
		GeneralTools.AddDollar(money);
		moneyGuiManager.ChangeMoneyLabels();
	}

	public void DestroyMultiplayerEndScreen()
	{
		if(visualData != null)
		{
			visualData.DestroyVisualDataInstance();
		}
	}
	/// <summary>
	/// decide end game visual
	//  CheckPrereqsOfLevel == true is player won
	/// </summary>
	/// <returns><c>true</c>, if level pre reqs were chekedd, <c>false</c> otherwise.</returns>

	bool CheckPrereqsOfLevel()
	{
		// fatalDamage reflects the latest HitBoxSelection call. A fatal hit on a wanted-alive
		// bounty is the only losing case; a non-fatal finish on one wins and multiplies every
		// score term by 1.2.
		if(fatalDamage == true && !levelMainController.isWantedAlive)
		{
			// player won
			// you killed wanted
			// wanted is not alive
			wantedAliveMultiplier = 1f;
			return true;
		}
		else if(fatalDamage == true && levelMainController.isWantedAlive == true)
		{
			// game over
			// wanted was required alive but the shot was fatal
			wantedAliveMultiplier = 1f;
			return false;
		}
		else if(fatalDamage != true && levelMainController.isWantedAlive == true)
		{
			wantedAliveMultiplier = 1.2f;
			return true;
		}
		wantedAliveMultiplier = 1f;
		return true;
	}

	IEnumerator GameWon()
	{
		yield return new WaitForSeconds(1f);
		if(gamewon == false)
		{
			if(gangHuntLevel == true)
			{
				// Gold is 20 for up to two bounties, 50 for three and 150 for four or more.
				int bountyCount = levelMainController.countOfBountiesStart;
				int goldReward = 20;
				if(bountyCount == 2) goldReward = 20;
				else if(bountyCount == 3) goldReward = 50;
				else if(bountyCount >= 4) goldReward = 150;
				
				// Score and prestige are multiplied by the starting bounty count, and prestige is
				// raised to at least 1 first, so three bounties give at least 3. This branch
				// passes tempScore to PostWonGame but does not call AddDollar itself.
				int tempScore = ScoreCalculate(flickTimeActual, wantedBaseReward);
				tempScore = tempScore * levelMainController.countOfBountiesStart;
				//Prestige add
				prestigeEarned = PrestigeCalculate(true);
				if(prestigeEarned < 1)
					prestigeEarned = 1;
				prestigeEarned = prestigeEarned * levelMainController.countOfBountiesStart;
				GeneralTools.AddPrestige(prestigeEarned);
				GeneralTools.AddGoldCoinsToAccount(goldReward);
				StartCoroutine(levelMainController.PostWonGame(flickTimeActual, shootAccuracy, tempScore, (Mathf.CeilToInt( finalBonusReward)), finalStars, prestigeEarned, true, goldReward));
				GoogleAnalytics.Client.SendEventHit("SingleGamePlay", "Won", shootAccuracy, tempScore);
				gamewon = true;
			}
			else
			{
				int tempScore = ScoreCalculate(flickTimeActual, wantedBaseReward);
				prestigeEarned = PrestigeCalculate(true);
				GeneralTools.AddPrestige(prestigeEarned);
				GeneralTools.AddDollar(tempScore);
				StartCoroutine(levelMainController.PostWonGame(flickTimeActual, shootAccuracy, tempScore, (Mathf.CeilToInt( finalBonusReward)), finalStars, prestigeEarned, false, 0));
				GoogleAnalytics.Client.SendEventHit("SingleGamePlay", "Won", shootAccuracy, tempScore);
				gamewon = true;
			}

		}
	}

	IEnumerator GameLost()
	{
		yield return new WaitForSeconds(1f);
		// Whichever of the two loss coroutines runs first sets gamelost, and the other then skips
		// its payout.
		if(gamelost == false)
		{
			if(gangHuntLevel)
			{
				// A gang hunt loss always costs exactly 1 prestige, whatever stars were earned.
				GeneralTools.AddPrestige(-1);
				StartCoroutine(levelMainController.PostLostGameDead(1));
			}
			else
			{
				// This call sets finalStars and wantedBaseReward, and PrestigeCalculate reads them
				// on the next line.
				int tempScore = ScoreCalculate(flickTimeActual, wantedBaseReward);
				prestigeEarned = PrestigeCalculate(false);
				GeneralTools.AddPrestige(prestigeEarned);
				StartCoroutine(levelMainController.PostLostGameDead(prestigeEarned));
			}
			GoogleAnalytics.Client.SendEventHit("SingleGamePlay", "Lost", "Player Dead", prestigeEarned);
			gamelost = true;
		}

	}

	IEnumerator GameLostisWantedAlive()
	{
		yield return new WaitForSeconds(1f);
		if(gamelost == false)
		{
			prestigeEarned = PrestigeCalculate(false);
			GeneralTools.AddPrestige(prestigeEarned);
			StartCoroutine(levelMainController.PostLostGamePrereq(prestigeEarned));
			GoogleAnalytics.Client.SendEventHit("SingleGamePlay", "Lost", "Shot Foe Dead", prestigeEarned);
			gamelost = true;
		}

	}

	/// <summary>
	/// ScoreCalculate(0, 0) fills flickTimeFastest and practiceReward from the practice controller
	/// and practiceTargetScore; the reward is rounded up before it is posted and added as dollars.
	/// </summary>
	IEnumerator PracticeFinished()
	{
		ScoreCalculate(0, 0);

		StartCoroutine(levelPracticeMainController.PostWonPractice(flickTimeFastest, Mathf.CeilToInt(practiceReward)));
		GeneralTools.AddDollar(Mathf.CeilToInt(practiceReward));
		yield break;
	}

	/// <summary>
	/// For a winner, the result is finalStars times the remapped base reward, rounded up. For a
	/// loser, stars stays 0, so the result works out to minus finalStars; for example, 2 stars give
	/// -2. Both cases read what the last ScoreCalculate left.
	/// </summary>
	int PrestigeCalculate(bool isWinner)
	{
		int prestigeTemp    = 0;
		int prestigeScoreCalc = 0;
		int stars           = 0;
		float shotFatalityCalc = 1f;


		if(isWinner == true)
		{
			prestigeScoreCalc = GeneralTools.Remap(wantedBaseReward, 0, 2000, 1, 3);
			prestigeTemp = Mathf.CeilToInt(( (prestigeTemp + finalStars) * prestigeScoreCalc));
		}
		else //looser
		{
			if(flickTimeActual < 0.6f)
				shotFatalityCalc = 1f;
			else if(flickTimeActual < 0.6f && flickTimeActual < 0.4f)
				shotFatalityCalc = 0.5f;
			else if(flickTimeActual < 0.6f && flickTimeActual < 0.3f)
				shotFatalityCalc = 0f;

			prestigeScoreCalc = GeneralTools.Remap(wantedBaseReward, 0, 2000, 1, 3);
			prestigeTemp = Mathf.CeilToInt( (finalStars + stars * prestigeScoreCalc));
			prestigeTemp = -prestigeTemp;
		}
		return prestigeTemp;
	}

	/// <summary>
	/// Sets the base reward by level type and then computes (base + (1 - clamp01(flick)) * 0.6 *
	/// base + accuracyDamage / 2) * wantedAliveMultiplier. The bonus above base is halved once
	/// playerHitDamage exceeds 1, and the bonus as a percentage of base gives 1, 2 or 3 stars at
	/// 10, 20 and 35. Outside multiplayer, flickTimeActual is used and the flickTime argument is
	/// not.
	/// </summary>
	int ScoreCalculate(float flickTime, int baseReward)
	{
		int retValue = 0;
		
		if(practiceLevel == true)
		{

			flickTimeFastest = levelPracticeMainController.fastestFlickTime;
			practiceReward = practiceTargetScore;
		}
		else if(skirmishLevel == true)
			wantedBaseReward = 30;
		else if(multiplayerLevel == true)
		{
			wantedBaseReward = multiplayerBaseReward;
			flickTimeActual = flickTime;
		}
		else
			wantedBaseReward = levelMainController.bountyReward;

		float flickTimeRevised = 1 - Mathf.Clamp01(flickTimeActual);
		
		// Example: base 100, flick 0.3, head hit (accuracyDamage 100), multiplier 1 gives 100 +
		// 0.7 * 60 + 50 = 192. The bonus is 92, or 92 percent, so 3 stars and a return of 192; if
		// the player took damage, the bonus halves to 46 and it returns 146.
		finalScore = (wantedBaseReward + (flickTimeRevised * (wantedBaseReward * 0.6f)) + (accuracyDamage /2f)) * wantedAliveMultiplier;
		finalBonusReward = finalScore - wantedBaseReward;
		if(finalBonusReward < 0f)
			finalBonusReward = 0f;

		float bonusPercent = finalBonusReward/wantedBaseReward * 100;
		if(playerHitDamage > 1) { bonusPercent= bonusPercent/2f; finalBonusReward = finalBonusReward/2f; }

		if(bonusPercent >= 10)
		{
			finalStars = 1;
			if(bonusPercent >= 20)
			{
				finalStars = 2;
				if(bonusPercent >= 35)
				{
					finalStars = 3;
				}
			}
		}
		else
		{
			finalStars = 0;
		}
		
		retValue = Mathf.CeilToInt(wantedBaseReward + finalBonusReward);
		return retValue;
	}

	/// <summary>
	/// Turns the hit box into the label, damage, fatality flag and fatality level for the current
	/// hit. HUD text appears only for non-player boxes, showing 40 for neck, 30 for head, 20 for
	/// groin and 5 otherwise. A hit-box type not listed leaves every field at the previous hit's
	/// values.
	/// </summary>
	public void HitBoxSelection(hitBoxController shotHb)
	{
		Vector3 aimPoint = shotHb.gameObject.transform.position;
		if(shotHb.isPlayerHb)
			aimPoint = mainCam.transform.forward;
		switch (shotHb.hitBoxSelect)
		{
			// 100 shot lethals
		case hitBoxController.hitBoxType.abdomen:
			shootAccuracy = hb_Stomach;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 5, aimPoint);
			damageActual = 100;
			fatalDamage = true;
			shotFatalityLevel = 5;
			break;
		case hitBoxController.hitBoxType.groin:
			shootAccuracy = hb_Groin;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 20, aimPoint);
			damageActual = 100;
			fatalDamage = true;
			shotFatalityLevel = 5;
			break;
		case hitBoxController.hitBoxType.head:
			shootAccuracy = hb_Head;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 30, aimPoint);
			damageActual = 100;
			fatalDamage = true;
			shotFatalityLevel = 4;
			break;

			// lef foot etc...
		case hitBoxController.hitBoxType.L_arm:
			shootAccuracy = hb_Arm;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 5, aimPoint);
			damageActual = 5;
			fatalDamage = false;
			shotFatalityLevel = 1;
			break;
		case hitBoxController.hitBoxType.R_arm:
			shootAccuracy = hb_Arm;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 5, aimPoint);
			damageActual = 5;
			fatalDamage = false;
			shotFatalityLevel = 2;
			break;

		case hitBoxController.hitBoxType.L_chest:
			shootAccuracy = hb_Chest;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 5, aimPoint);
			damageActual = 100;
			fatalDamage = true;
			shotFatalityLevel = 5;
			break;
		case hitBoxController.hitBoxType.R_chest:
			shootAccuracy = hb_Chest;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 5, aimPoint);
			damageActual = 100;
			fatalDamage = true;
			shotFatalityLevel = 5;
			break;

		case hitBoxController.hitBoxType.L_foot:
			shootAccuracy = hb_Foot;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 5, aimPoint);
			damageActual = 5;
			fatalDamage = false;
			shotFatalityLevel = 3;
			break;
		case hitBoxController.hitBoxType.R_foot:
			shootAccuracy = hb_Foot;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 5, aimPoint);
			damageActual = 5;
			fatalDamage = false;
			shotFatalityLevel = 3;
			break;

		case hitBoxController.hitBoxType.L_hand:
			shootAccuracy = hb_Hand;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 5, aimPoint);
			damageActual = 5;
			fatalDamage = false;
			shotFatalityLevel = 1;
			break;
		case hitBoxController.hitBoxType.R_hand:
			shootAccuracy = hb_Hand;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 5, aimPoint);
			damageActual = 5;
			fatalDamage = false;
			shotFatalityLevel = 2;
			break;

		case hitBoxController.hitBoxType.L_leg:
			shootAccuracy = hb_Leg;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 5, aimPoint);
			damageActual = 5;
			fatalDamage = false;
			shotFatalityLevel = 3;
			break;
		case hitBoxController.hitBoxType.R_leg:
			shootAccuracy = hb_Leg;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 5, aimPoint);
			damageActual = 5;
			fatalDamage = false;
			shotFatalityLevel = 3;
			break;

		case hitBoxController.hitBoxType.L_shoulder:
			shootAccuracy = hb_Shoulder;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 5, aimPoint);
			damageActual = 5;
			fatalDamage = false;
			shotFatalityLevel = 1;
			break;
		case hitBoxController.hitBoxType.R_shoulder:
			shootAccuracy = hb_Shoulder;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 5, aimPoint);
			damageActual = 5;
			fatalDamage = false;
			shotFatalityLevel = 2;
			break;

		case hitBoxController.hitBoxType.L_thigh:
			shootAccuracy = hb_Leg;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 5, aimPoint);
			damageActual = 5;
			fatalDamage = false;
			shotFatalityLevel = 3;
			break;
		case hitBoxController.hitBoxType.R_thigh:
			shootAccuracy = hb_Leg;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 5, aimPoint);
			damageActual = 5;
			fatalDamage = false;
			shotFatalityLevel = 3;
			break;

		case hitBoxController.hitBoxType.neck:
			shootAccuracy = hb_Neck;
			if(shotHb.isPlayerHb == false)
				globalHudText.HudTextUpdate(shootAccuracy, 40, aimPoint);
			damageActual = 100;
			fatalDamage = true;
			shotFatalityLevel = 4;
			break;
		}
		// ScoreCalculate reads this copy, so the latest hit's damage feeds the score.
		accuracyDamage = damageActual;
	}
}
