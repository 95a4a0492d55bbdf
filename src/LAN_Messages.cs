using UnityEngine;
using System.Collections;
using System.IO;
using System;

// ***********************************************************************************
/// <summary>
/// 
/// File name: LAN_Messages.cs
/// This script manages the messages that are sent between client and server
/// The client initializes the Network Game and server receives the client trying to login
/// The negotiations continue here in this script until the last level is loaded.
/// After the last level LAN_GameManager.cs takes over the messaging
/// 
/// </summary>
// ***********************************************************************************
public class LAN_Messages : MonoBehaviour
{
		
		private int lastLevelPrefix;  // Important, if this is 0, the level wont be loaded even if the loading function is called ( which is wrong)
		private NetworkView netView;  // The network view component for this game object
		
		
		// Other scripts in this level that will be used, ( if they exist )
		private LAN_GameManager gameManager; // Attach this into game manager object if we are in the last level
		private menuFlowController menuFlowManager; // to activate the game levels
		private LevelScoreManager levelScoreController; // in the last level only
				
		// MuliplayerLevel1 -> LAN_GameManager.cs and LevelScoreManager.cs exist
		// Lan_MultiplayerSceneMainOTC -> LAN_GameManager.cs and LAN_LevelScoreManager.cs exist
		
		private GameObject mainLevelControlGo; // game object controlling shooting etc
		private networkStartAndFindController networkController; // used to acccess playerName in this level now
		
		private int LanGameDuelCount;   // first duel on this level
		private int RestartSignalCount; // 2nd duel on this level
		
		
		private string enemyPortraitPathFolder;
		private string enemyPortraitPath;
		private WWW fileReq;
		private Texture2D enemyPortraitRcvd;
		private bool LoadingStarted;
			
	// Use this for initialization
	void Awake ()
	{
			// Group 1 matches the group cleared by CloseConnectionAndExitMainMenu, so buffered
			// RPCs from this view can be removed with the group.
			networkView.group = 1;
	}
	
	void Start ()
	{
		netView = GetComponent<NetworkView>();
		gameManager = GetComponent<LAN_GameManager>(); // dev only available in LAN_Messages and not available in Player1 and Player2 stuff
		networkController = GetComponent<networkStartAndFindController>();
		
		LoadingStarted = false;
		LanGameDuelCount = 0; 
	}
	
	void OnLevelWasLoaded(int level)
	{
		mainLevelControlGo = GameObject.FindGameObjectWithTag("mainController");
		
		if(mainLevelControlGo != null)
			levelScoreController = mainLevelControlGo.GetComponent<LevelScoreManager>();
		RestartSignalCount = 0; // reset count to 0
	}
	
	
	
	/// <summary>
	/// ConnectionSuccess event received
	/// It means our device connected to BestServer and other device sent us a connectionSuccess RPC Signal
	/// To avoid seeing our loading menu after coming from service list scene, make both destroyOnLoad false (defined in service list scene as false )
	/// We need to make sure to call ConnectionSecessActual only twice, so in case it is duel , 
	/// we need to send the rpc 3 times so that it is called 2 times.
	/// </summary>
	[RPC]
	public void ConnectionSuccess( int requestCount)
	{
			// RPC methods cannot yield, so the work runs as a coroutine; each call adds its
			// requestCount to RestartSignalCount.
			StartCoroutine( ConnectionSuccessActual( requestCount ));
	}
	
	
	
	IEnumerator ConnectionSuccessActual(int requestCount)
	{
		// The count is reset to 0 in OnLevelWasLoaded, so it counts signals per level. Only a
		// running total of exactly 2 triggers the load: with two calls of 1 the second call loads,
		// a third call (total 3) does nothing.
		RestartSignalCount +=  requestCount;


			if( RestartSignalCount > 1 && RestartSignalCount < 3)
			{ 
				// Name, bounty id and portrait are sent on the first duel only; later duels in the
				// same session reuse what was received.
				if( LanGameDuelCount < 1 )
				{
					yield return StartCoroutine(SendMyInfo());
					yield return StartCoroutine(SendMyPortraitActual());
					
					if(Debug.isDebugBuild){
						Debug.Log(" First ConnectionSuccess received rpc running  " );}
					LanGameDuelCount++;
				}
				
				menuFlowManager = GameObject.FindGameObjectWithTag("ROOTDATACONTROLLER").GetComponent<menuFlowController>();
				// Buffered RPCs in groups 0 to 58 are dropped before the level change so they are
				// not replayed into the new level.
				if(Network.connections.Length >0)
				{for(int q=0; q < 59; q++)
					{Network.RemoveRPCsInGroup(q);}   // remove previous RPCS
				}
				
				yield return new WaitForSeconds(0.3f);
				
				if(Debug.isDebugBuild){
					Debug.Log("*********!!!!ConnectionSuccessActual RestartSignalCount " + RestartSignalCount + " Loading lastLevelPrefix " + lastLevelPrefix);}
				// The prefix must differ from the previous one and never be 0, so it is always the
				// last prefix plus 1, e.g. 1 then 2 then 3.
				StartCoroutine( LoadLevel("Lan_MultiplayerSceneMainOTC", (lastLevelPrefix+1)));
				
			}
		yield break;
	}
	
	IEnumerator SendMyInfo()
	{
		if(Debug.isDebugBuild){
			Debug.Log("*********!!!!" + "sending my info   name : " + networkController.playerNetworkName);} 
		
		// RPCMode.All also runs GetPlayerInfo locally, so each side stores its own entry as well
		// as the other's. Random.Range with ints excludes the upper bound, giving a bounty id from
		// 0 to 11.
		netView.RPC("GetPlayerInfo", RPCMode.All, SystemInfo.deviceUniqueIdentifier, networkController.playerNetworkName,
			UnityEngine.Random.Range(0,12),  Network.isServer); // bounty id 0-> (ammocount -1 ) 12 possible  
		yield break;
	}
	
	[RPC]
	public void GetPlayerInfo(string playerDUID, string playerName, int bId, bool isServer)
	{
		// The sender's isServer flag picks which slot is filled, so both devices end up with the
		// same server and client fields.
		if(isServer)
		{gameManager.ServerName = playerName;
			gameManager.ServerBountyId = bId;
			gameManager.ServerDUID = playerDUID;}
		else
		{gameManager.ClientName = playerName;
			gameManager.ClientBountyId = bId;
			gameManager.ClientDUID = playerDUID;}
			
			// Runs after every info RPC, so it can run before the other player's info has arrived.
			gameManager.InterpretDuelScores();
	}
	
	
	/// <summary>
	/// ClientPlayer or ServerPlayer ready signal
	/// </summary>
	/// <param name="isServer">If set to <c>true</c> is server.</param>
	[RPC]
	public void ReadySignal( bool isServer)
	{
		if(isServer)
			gameManager.ServerArmedAndReady = true;
		else 
			gameManager.ClientArmedAndReady = true;    
	}
	
	/// <summary>
	/// all players are there armed and ready
	/// start the game
	/// </summary>
	[RPC]
	public void AllArmedStartGame()
	{
		gameManager.AllArmedAndReadyStartGameActual();
		// Clears the flag so the next LoadLevel call is not skipped.
		LoadingStarted = false;
	}
	
	IEnumerator SendMyPortraitActual()
	{
		// If no portrait is loaded, a LoadImage broadcast is sent, then there is a 0.4 second wait
		// for it to load before it is checked again.
		if(GeneralTools.playerPortraitBig == null)
			GeneralTools.sendBroadcastAll("LoadImage");
		
		yield return new WaitForSeconds(0.4f);
		
		if( GeneralTools.playerPortraitBig != null)
		{
			byte[] bytesToSend = GeneralTools.playerPortraitBig.EncodeToJPG();
			if( bytesToSend.Length > 0)
			{
				networkView.RPC("ReceiveOtherPortrait", RPCMode.Others, bytesToSend, true); // true for image could be sent
			}
		}
		else
		{
			// The false flag tells the receiver there is no image so it clears its enemy portrait.
			networkView.RPC("ReceiveOtherPortrait", RPCMode.Others, new byte[0], false); // false for image cant be sent )	
		}
		// Either answer leaves at the same time and has this while to arrive before either side loads the duel
		// (which drops the lobby's messages).
		yield return new WaitForSeconds(0.4f);
		yield break;
	}
	
	
	/// <summary>
	/// RPC to receive enemy player portrait
	/// </summary>
	/// <param name="bytesToReceive">Bytes to receive.</param>
	[RPC]
	public void ReceiveOtherPortrait(byte[] receiveDataBytes, bool receivingImageExistsOnData)
	{
		// The flag is checked first, so a false flag with null bytes never reads Length.
		if(receivingImageExistsOnData && receiveDataBytes.Length > 0)
		{
			StartCoroutine( ReceivePortraitActual(receiveDataBytes));
		}
		else
		{
			GeneralTools.enemyPortraitBig = null;
		}
	}

	IEnumerator ReceivePortraitActual(byte[] receiveDataBytes)
	{
		enemyPortraitPathFolder = Path.Combine(Application.persistentDataPath , "Portrait" );
			
		enemyPortraitPath = Path.Combine(enemyPortraitPathFolder, "enemyPortrait.jpg" );
		
		// The size is only a starting value; LoadImageIntoTexture resizes the texture to the
		// decoded image.
		enemyPortraitRcvd = new Texture2D(400,400);
		
			if(receiveDataBytes.Length < 1)
			{
				if(Debug.isDebugBuild)
					Debug.LogError("Received bad byte count from network."); 
				GeneralTools.enemyPortraitBig = null;
				yield break;
			}
		
			if(Debug.isDebugBuild){
				Debug.Log("ReceivePortraitActual File.WriteAllBytes byte length " + receiveDataBytes.Length + "to path : "  +   enemyPortraitPath);    }
			
			Directory.CreateDirectory(enemyPortraitPathFolder);
			File.WriteAllBytes(enemyPortraitPath, receiveDataBytes);
		
			yield return new WaitForSeconds(0.5f);
		
			if( System.IO.File.Exists(enemyPortraitPath))
			{
				yield return StartCoroutine(RequestImage());
				
				// An empty read leaves the enemy portrait null instead of an empty texture.
				if(fileReq.bytes.Length  > 0)
				{
					if(Debug.isDebugBuild){
						Debug.Log("Done Loading image from : "  + enemyPortraitPath); }
					
					fileReq.LoadImageIntoTexture(enemyPortraitRcvd);
					GeneralTools.enemyPortraitBig = enemyPortraitRcvd;
				}
				else
				{
					if(Debug.isDebugBuild){
						Debug.Log("ReceivePortraitActual loading the image fileReq.is NOT Done from path " + enemyPortraitPath); }
					GeneralTools.enemyPortraitBig = null;
				}
				fileReq.Dispose();
			}

			yield break;
	}
		
		
	IEnumerator RequestImage()
	{   
		if(Debug.isDebugBuild){
			Debug.Log("Started Loading image from : "  + enemyPortraitPath); } 
		
		fileReq = new WWW("file://" + enemyPortraitPath);
		
		while (!fileReq.isDone) {
			yield return null;}
		
		yield break;
	}

//----------------------------------------------------------------
// in last level:
	/// <summary>
	/// in last level. No other RPC calls before this, since it would mess up the network.
	/// </summary>
	[RPC]
	public void DuelResultWinner(bool isServerWon, int wonLevel,
			float serverFF, float clientFF, int  serverHB, int clientHB )
	{
		// levelScoreController is only found when the new level has a mainController object; these
		// result RPCs rely on it.
		levelScoreController.MultiplayerGameFinalVisual(isServerWon , wonLevel, false , serverFF , clientFF , serverHB , clientHB);
		
		// Only a win or loss is recorded; a draw only updates the end screen.
		gameManager.RecordDuelScore(isServerWon);
	}
	
	[RPC]
	public void DuelResultDraw()
	{
		if(Debug.isDebugBuild){
			Debug.Log( "DuelResultDraw RPC " );}
		levelScoreController.MultiplayerGameFinalVisual(true, 0, true , 0,0,0,0);
	}
	
	
	[RPC]
	public void CloseConnectionAndExitMainMenu()
	{
		// Fix for the AO on the second duel. When after first duel I am the loser in the 2nd duel, 
		// so actually it stays my winner 1 draw 1 lost 2.
		GeneralTools.enemyPortraitBig = null;
		levelScoreController.DestroyMultiplayerEndScreen(); // Remove the UI in the previous level
		
		if(Debug.isDebugBuild){
			Debug.Log(" Connection Dropped. Going to Main Menu"); }
		
		// remove all rpcs
		Network.RemoveRPCsInGroup(0);
		Network.RemoveRPCsInGroup(1);
				
		// The prefix is raised again, as for every level load.
		StartCoroutine( LoadLevel("UI_MainMenu_3", (lastLevelPrefix+1)));
	}
	
	
	/// <summary>
	/// copy of LAN_GameManager.cs script. after this level eventually LAN_GameManager.cs && LevelScoreManager.cs will be used 
	/// </summary>
	[RPC]
	public void StartGameSignalDataReceive(int sceneryId, int envModeId, float randomAddonTime )
	{
		if(Debug.isDebugBuild){
			Debug.Log("StartGameSignalDataReceived");}
		
		gameManager.StartGameClientSide(sceneryId, envModeId, randomAddonTime);
	}
	
	[RPC]
	public void IsShot( int shotFatalityLevel, bool isPunch, bool isServerShot, float flickTime)
	{
		if(Debug.isDebugBuild){
			Debug.Log("RPC received is shot and it is server: " + !isServerShot  + " with level" + shotFatalityLevel);}
		
		// The sender's flag is inverted because the shot lands on the receiving side's player.
		gameManager.ReceiveShotData( shotFatalityLevel, isPunch, !isServerShot, flickTime);     
	}
	
	[RPC]
	public void ShotMiss(bool isServer)
	{
		// Inverted for the same reason as IsShot.
		gameManager.ReceiveShotMiss(!isServer);   
	}
	
	[RPC]
	public void IsDead()
	{
		if(Debug.isDebugBuild){
			Debug.Log("RPC received someone is dead and it is client:");}
		gameManager.ReceiveDeadPlayer(false);
	}
	
	
	//// levelPrefix cannot be 0, it will not load. level prefix 1,2,3 works.
	//*****************************************************************************
	/// <summary>
	/// Load the level  2nd half. 
	/// </summary>
	/// <returns>The level.</returns>
	/// <param name="level">Level.</param>
	/// <param name="levelPrefix">Level prefix.</param>
	public IEnumerator LoadLevel(string level , int levelPrefix) 
    {   // Only the first bool is really important here
		// Calls made while a load is running are ignored until AllArmedStartGame clears the flag.
		if(! LoadingStarted )
		{
			if(Debug.isDebugBuild){
				Debug.Log("*********!!!!LoadLevel slevelPrefix : " + levelPrefix + " Loading "); }
			
			LoadingStarted = true;
			lastLevelPrefix = levelPrefix; 
			// Sending and the message queue are paused during the load so RPCs for the new level
			// are not handled before its objects exist, then resumed after 0.5 seconds.
			Network.SetSendingEnabled(0, false); 
			Network.isMessageQueueRunning = false; 
			Network.SetLevelPrefix(levelPrefix);
			// The main menu is asked for by its name; the duel level by any other.
			if(level == "UI_MainMenu_3")
				menuFlowManager.LoadMainMenu();
			else
				menuFlowManager.Load_WIFI_LAN_GameLevel(); 
			yield return new WaitForSeconds(0.5f); 
			Network.isMessageQueueRunning = true; 
			Network.SetSendingEnabled(0, true); 

			if(Debug.isDebugBuild){
				Debug.Log("level load finished with success named : " + level); }
		}
    }
}
