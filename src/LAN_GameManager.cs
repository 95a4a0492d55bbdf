/*
 * Runs a two-player LAN duel over a NetworkView. The server chooses scenery, a random environment
 * mode and a clock add-on time and broadcasts them. It then waits frame by frame until both ready
 * flags are set and broadcasts the start, after which only the server launches the clock.
 * StartGameClientSide must run first, because it assigns the level manager and clock used by the
 * shot, miss, death and start handlers. Shots trigger the hit reaction only on the peer that was
 * hit and are logged in per-side lists, and a per-device-pair win tally is kept in PlayerDataSave.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LAN_GameManager : MonoBehaviour {

    NetworkView netView;
    int sceneryId;
    int envModeId;
    float addonTime;

    public GameObject LevelController;
    public menuFlowController menuFlowControl;

    mainShootClock clockController;

    public string ClientName;
    public string ServerName;
    public int ClientBountyId;
    public int ServerBountyId;
    public string ClientDUID;
    public string ServerDUID;
    public string duelID;

    public int duelScoreServer;
    public int duelScoreClient;

    public bool ClientArmedAndReady;
    public bool ServerArmedAndReady;

    bool clientStarted;
    levelManager_Lan_OTC levelManager;

    public bool isServerDead;
    public bool isClientDead;

    public List<bulletShotData> mpBulletsList_Client = new List<bulletShotData>();
    public List<bulletShotData> mpBulletsList_Server = new List<bulletShotData>();



    void Start()
    {
        ClientArmedAndReady = false;
        ServerArmedAndReady = false;
    }

    public IEnumerator StartGameManagerServerSide()
    {
        isServerDead = false;
        isClientDead = false;
        clientStarted = false;
        menuFlowControl = GameObject.FindGameObjectWithTag("ROOTDATACONTROLLER").GetComponentInChildren<menuFlowController>();
        mpBulletsList_Client.Clear();
        mpBulletsList_Server.Clear();

        if (Debug.isDebugBuild)
            Debug.Log("if server will send game rpc from server side. I am server : " + Network.isServer);
        netView = this.GetComponent<NetworkView>();

        if (netView == null)
        {

            if (Debug.isDebugBuild)
                Debug.Log("netview not found");

        }

        if (Network.isServer)
        {
            if (Debug.isDebugBuild)
                Debug.Log("starting game rpc from server side");
            sceneryId = 1;
            // The int overload excludes its maximum, so the mode is 1 to 6; the float overload
            // includes both ends, giving 0 to 3 seconds.
            envModeId = Random.Range(1, 7);
            addonTime = Random.Range(0, 3f);
            // RPCMode.All also runs the call on the server itself, so both peers get the same
            // three values.
            netView.RPC("StartGameSignalDataReceive", RPCMode.All, sceneryId, envModeId,addonTime);

            //**WATCH CLIENT IF READY
            StartCoroutine("WatchGameStartSyncContinous");
        }

        // Called whether or not this peer is the server, so each side loads or creates its own
        // stored tally for the pair.
        InterpretDuelScores();
        yield break;

    }

    public void StartGameClientSide(int sceneryId_R, int envModeId_R, float randomAddonTime_R)
    {
        isServerDead = false;
        isClientDead = false;
        if (!clientStarted)
        {
            GameObject mainController = GameObject.FindGameObjectWithTag("mainController");
            // If the tagged controller is missing, only an error is logged, and levelManager and
            // clockController stay unassigned for the later handlers.
            if (mainController != null)
            {
                mainSceneryEnvironmentController envController = GameObject.FindGameObjectWithTag("ENVIRONMENTCONTROLLER").GetComponentInChildren<mainSceneryEnvironmentController>();
                envController.randomEnvironment = false;
                envController.SetEnvironment(envModeId_R);
                levelManager = mainController.GetComponent<levelManager_Lan_OTC>();
                StartCoroutine(levelManager.StartActual());
                clockController = mainController.GetComponent<mainShootClock>();
                clockController.countDownActive = false;
                clockController.countUpActive = false;
                clockController.countDownLanActive = true;
                clockController.cdAddonTime = randomAddonTime_R;
                InterpretDuelScores();
            }
            else
            {
                if (Debug.isDebugBuild)
                    Debug.LogError("Scene's main level controller not found. Make sure the level is loaded right");
            }
        }
    }

    public void InterpretDuelScores()
    {
        // Server id comes first, so both peers build the same key for the same pair of devices.
        duelID = ServerDUID + "," + ClientDUID;
        bool hasKey = PlayerDataSave.HasKey(PlayerDataSave.saveFileType.mpIdList, duelID);
        if (hasKey == true)
        {
            string currentDuelScore = PlayerDataSave.GetString(PlayerDataSave.saveFileType.mpIdList, duelID, "0,0");
            string[] currentDuelScoreSplitAct = currentDuelScore.Split(',');
            if (currentDuelScoreSplitAct.Length >= 1)
            {
                // Element 0 is the server's wins and element 1 the client's, so a stored 3,5 gives
                // 3 and 5; TryParse writes 0 when a part fails to parse.
                int.TryParse(currentDuelScoreSplitAct[0], out duelScoreServer);
                int.TryParse(currentDuelScoreSplitAct[1], out duelScoreClient);
            }
            else
            {
                PlayerDataSave.SetString(PlayerDataSave.saveFileType.mpIdList, duelID, "0,0");
                PlayerDataSave.Save();
                duelScoreServer = 0;
                duelScoreClient = 0;
            }
        }
        else
        {
            PlayerDataSave.SetString(PlayerDataSave.saveFileType.mpIdList, duelID, "0,0");
            PlayerDataSave.Save();
            duelScoreServer = 0;
            duelScoreClient = 0;
        }
    }

    public void RecordDuelScore(bool isServerWon)
    {
        // Builds on the counts loaded by InterpretDuelScores, so a stored 2,1 followed by a server
        // win is saved as 3,1.
        if (isServerWon)
            duelScoreServer++;
        else
            duelScoreClient++;

        duelID = ServerDUID + "," + ClientDUID;
        PlayerDataSave.SetString(PlayerDataSave.saveFileType.mpIdList, duelID, duelScoreServer.ToString() + "," + duelScoreClient.ToString());
        PlayerDataSave.Save();
    }

    public void ReceiveShotData(int shotFatalityLevel, bool punched, bool isServerShot, float flickTime)
    {

        //** add bullet shot data

        bulletShotData newBullet = new bulletShotData();
        newBullet.flickTimeOfBullet = flickTime;
        newBullet.shotHBType = shotFatalityLevel;
        newBullet.isPunchingPistol = punched;
        // The hit reaction plays only on the peer whose own player was hit: the server for
        // server-side hits, the client for client-side hits.
        if (Network.isServer && isServerShot)
        {
            if (Debug.isDebugBuild)
                Debug.Log("i am server and i am shot : isServerShot && Network.isServer " + shotFatalityLevel + "  " + punched);
            StartCoroutine(levelManager.IamShot(shotFatalityLevel, punched));

        }
        else if (Network.isClient && !isServerShot)
        {
            if (Debug.isDebugBuild)
                Debug.Log("i am client and i am  shot  : isServerShot && Network.isClient" + shotFatalityLevel + "  " + punched);
            StartCoroutine(levelManager.IamShot(shotFatalityLevel, punched));
        }

        if (Debug.isDebugBuild)
            Debug.Log("adding bullet data");

        // A hit on the server player is filed in mpBulletsList_Client and a hit on the client
        // player in mpBulletsList_Server; both lists are emptied when the server-side start runs.
        if (isServerShot)
        {
            mpBulletsList_Client.Add(newBullet);
        }
        else
        {
            mpBulletsList_Server.Add(newBullet);
        }

    }

    public void ReceiveShotMiss(bool isServerShot)
    {
        // Same routing as ReceiveShotData: the server handles the miss when isServerShot is true,
        // the client when it is false.
        if (Network.isServer && isServerShot)
        {
            StartCoroutine(levelManager.ShotMiss());
        }
        else if (Network.isClient && !isServerShot)
        {
            StartCoroutine(levelManager.ShotMiss());
        }
        
    }

    public void ReceiveDeadPlayer(bool isSerDead)
    {
        if (isSerDead)
            isServerDead = true;
        else
            isClientDead = true;

        if (Debug.isDebugBuild)
            Debug.Log("ReceiveDeadPlayer message (harmless) : A dead player received.Starting End of Duel");

        // Needs clockController from StartGameClientSide; the dead flags set above are cleared
        // only at the next game start.
        clockController.DataSynchTimeSet(5);
    }

    public IEnumerator WatchGameStartSyncContinous()
    {
        while (true)
        {
            // Polled once per frame; when both flags are true the start RPC is sent once and the
            // coroutine ends, otherwise it keeps waiting with no time limit.
            if (ClientArmedAndReady && ServerArmedAndReady)
            {
                netView.RPC("AllArmedStartGame", RPCMode.All);
                yield break;
            }
            else
            {
                yield return null;
            }

        }
    }

    public void AllArmedAndReadyStartGameActual()
    {
        // Only the server starts the clock coroutine from here; on a client this call does
        // nothing.
        if (Network.isServer)
        {
            //client is ready. Start game
            StartCoroutine(clockController.StartActual());
        }
    }
}
