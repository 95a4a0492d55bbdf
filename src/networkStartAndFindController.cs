/*
 * Runs a LAN lobby for a two-player duel using Unity's legacy Network API and a UDP broadcaster.
 * StartNetworkActual has to run first: it links the broadcaster back to this controller, caches
 * the menu controller and the grid, and builds a first service description on a random port. The
 * broadcaster's receive side fills shared fields, and Update drains them under a lock into
 * CrowdServiceList, which adds or removes list rows; each row's UDP_ServiceEntry gets this
 * controller so a click can reach OnServiceButtonClicked. Hosting goes through
 * RegisterServiceAndCreateServer, a joining player triggers the ConnectionSuccess RPC, and the
 * disconnect callbacks end in CloseNetworkAndServices.
 */
using UnityEngine;
using System.Collections.Generic;

public class networkStartAndFindController : MonoBehaviour
{

	public bool isEditorTestbed;
	
	public string playerNetworkName;
	public string serviceName = string.Empty;
	
	public NetworkView netView;
	
	public GameObject serviceEntryPrefab;
	public GameObject serviceEntryGrid;
	public UIGrid entryGridTable;
	
	private menuFlowController mainMenuController;
	
	public string _myIP;
	public GameObject searchingNotificationLabel;
	public UDP_BroadcastService _myUdpBroadcaster;
	
	private NetworkServiceInfo _myServerInfo;
	private NetworkServiceInfo receivedServerInfo;
	
	private bool isServerInitialized = false;
	
	private bool manualEntryTry = false;
	
	private bool closingConnectionActive = false;
	
	private List<NetworkServiceInfo> serviceListInfo = new List<NetworkServiceInfo>();
	private List<GameObject> serviceListGOs = new List<GameObject>();
	
	public void StartNetworkActual()
	{
		_myIP = Network.player.ipAddress;
		
		closingConnectionActive = false;
		
		// Gives the broadcaster its reference back to this controller before any listening or
		// broadcasting is started.
		_myUdpBroadcaster._myMainNetworkController = this;
		
		if(Debug.isDebugBuild){Debug.Log("networkStartAndFindController started");}
		// With NAT punchthrough off, peers must reach each other's IP directly, as on a LAN.
		Network.useNat = false;
		
		entryGridTable = serviceEntryGrid.GetComponent<UIGrid>();
		
		this.mainMenuController = GameObject.FindGameObjectWithTag("ROOTDATACONTROLLER").GetComponent<menuFlowController>();
		
		// Starts each session with empty row bookkeeping.
		serviceListInfo.Clear();
		serviceListGOs.Clear();
		
		_myIP = Network.player.ipAddress;
		
		_myServerInfo = new NetworkServiceInfo();
		
		_myServerInfo.ServiceName = playerNetworkName;
		
		_myServerInfo.ServiceIP = _myIP;
		// The int overload of Random.Range excludes its maximum, so a minimum of 25000 and a
		// maximum of 25010 gives ports 25000 to 25009.
		_myServerInfo.ServicePort = UnityEngine.Random.Range(_myUdpBroadcaster.gamePortMinNumber, _myUdpBroadcaster.gamePortMaxNumber);
		// 1 marks the service as live; CloseNetworkAndServices broadcasts the same info with 0 to
		// announce the shutdown.
		_myServerInfo.ServiceActive = 1;
		
		searchingNotificationLabel.SetActive(true);
		searchingNotificationLabel.GetComponent<UILabel>().text = I2.Loc.ScriptLocalization.Get("LAN_msg001");
	}
	
	
	
	void Update()
	{
		// The broadcaster's socket thread changes these fields under the same lock.
		lock(_myUdpBroadcaster.ReceivedServiceInfoList)
		{
			if(_myUdpBroadcaster.isServiceListChanged && _myUdpBroadcaster.temporaryServiceInfo != null)
			{
				// temporaryAddSignal picks the branch: true adds a row, false removes matching
				// rows.
				CrowdServiceList(_myUdpBroadcaster.temporaryServiceInfo, _myUdpBroadcaster.temporaryAddSignal);
				
				// Clearing both fields marks the change as consumed; the broadcaster receives the next
				// packet only after that.
				_myUdpBroadcaster.temporaryServiceInfo = null;
				_myUdpBroadcaster.isServiceListChanged = false;
			}
		}
	}
	
	
	
	/// <summary>
	/// Adds a list row for a newly found service, or removes every row whose info equals the one
	/// given (the same address and port).
	/// </summary>
	public void CrowdServiceList(NetworkServiceInfo  serviceEntry, bool isAdd)
	{
		if(isAdd)
		{
			// NGUITools.AddChild instantiates the prefab as a child of the grid object, so the
			// grid lays it out.
			GameObject serviceEntryHandGO = NGUITools.AddChild(serviceEntryGrid, serviceEntryPrefab);
			
			serviceEntryHandGO.SetActive(true);

			// Rows are named by IP only, so two services on one machine get the same name.
			serviceEntryHandGO.name = serviceEntry.ServiceIP;
			
			UDP_ServiceEntry udpServiceEntry = serviceEntryHandGO.GetComponentInChildren<UDP_ServiceEntry>();
			
			udpServiceEntry._myInfo = serviceEntry;
			udpServiceEntry.gameStarter = this;

			
			serviceListGOs.Add(serviceEntryHandGO);
		}
		
		else
		{
			// Destroyed rows compare equal to null in Unity, so they are purged here, including
			// the ones SearchOtherServices destroyed without removing them from the list.
			serviceListGOs.RemoveAll(item => item == null);
			
			foreach(GameObject serviceGO in serviceListGOs)
			{
				if(serviceGO != null)
				{
					UDP_ServiceEntry udpServiceEntry = serviceGO.GetComponentInChildren<UDP_ServiceEntry>();
					
					if(serviceEntry.Equals(udpServiceEntry._myInfo))
					{
						// Destroy is deferred, so removing inside the foreach does not disturb the
						// list; the dead entry is purged on a later removal pass.
						Destroy(serviceGO, 0.1f);
					}
				}
			}
		}
		// Re-lays the grid after either an add or a removal.
		entryGridTable.Reposition();
	}
	
	public void SearchOtherServices()
	{
		searchingNotificationLabel.GetComponent<UILabel>().text = I2.Loc.ScriptLocalization.Get("LAN_msg002");
		
		if(Debug.isDebugBuild){Debug.Log ("SearchOtherServices started");}
		
		// Only the GameObjects are destroyed; their list entries become null and are cleared by
		// the removal branch of CrowdServiceList.
		if(serviceListGOs.Count > 0)
		{
			foreach(GameObject serviceGO in serviceListGOs)
			{
				Destroy(serviceGO);
			}
		}
		
		// A host that was already serving shuts its server down before scanning again.
		if(Network.isServer)
		{
			Network.Disconnect();
		}
			

			_myUdpBroadcaster.StartListening();
		
	}
	
	public void RegisterServiceAndCreateServer()
	{
		// The saved name replaces the inspector value only when it is present and non-empty.
		if(PlayerPrefs.HasKey("playerNName") && PlayerPrefs.GetString("playerNName") != string.Empty)
		{
			playerNetworkName = PlayerPrefs.GetString("playerNName");
		}
		
		// The info is rebuilt on each call, so the port is rolled again and the name follows the
		// saved preference.
		_myServerInfo = new NetworkServiceInfo();
		
		_myServerInfo.ServiceName = playerNetworkName;
		
		_myServerInfo.ServiceIP = _myIP;
		_myServerInfo.ServicePort = UnityEngine.Random.Range(_myUdpBroadcaster.gamePortMinNumber, _myUdpBroadcaster.gamePortMaxNumber);
		_myServerInfo.ServiceActive = 1;
		
		// isServerInitialized is set by OnServerInitialized and cleared by the close and
		// disconnect paths.
		if(!Network.isServer && !isServerInitialized)
		{
			int serverSocketListenPort = _myServerInfo.ServicePort;
			
			if(Debug.isDebugBuild){Debug.Log("RegisterServiceAndCreateServer started " );}
			
			// Allows exactly one incoming connection, the opponent, without NAT.
			Network.InitializeServer(1, serverSocketListenPort, false);
		}
		
		_myUdpBroadcaster.StartBroadcast(_myServerInfo);
	}
	
	
	public void CloseTheServerAndBroadcast()
	{
		// The argument is a timeout in milliseconds for sending the disconnect notifications.
		Network.Disconnect(30);
		
		isServerInitialized = false;
	}
	
	
	
	public void CloseNetworkAndServices(bool isServer, bool loadMainMenu)
	{
		// The inactive announcement goes out on every call, even when the guarded teardown below
		// has already run.
		_myServerInfo.ServiceActive = 0;
		_myUdpBroadcaster.StartBroadcast(_myServerInfo);
		
		if(!closingConnectionActive)
		{

			if(Debug.isDebugBuild){ Debug.Log("Closing NetworkAndServices : "); }
			
			if(Network.isServer)
			{
				if(Network.connections.Length > 0)
				{
					// For each client, buffered RPCs in groups 0 and 1 are cleared so they are not
					// replayed, then the connection is closed with a disconnect notification.
					for (int i = 0; i < Network.connections.Length; i++) 
					{
						Network.RemoveRPCsInGroup(0);
						Network.RemoveRPCsInGroup(1);
						Network.CloseConnection(Network.connections[i], true);
					}
				}
			} 
			
			else
			{
				if(Network.connections.Length > 0)
				{
					// A client's only connection is the one to the server.
					Network.CloseConnection(Network.connections[0], true);
				}
				
			}
			
			if(loadMainMenu && this.mainMenuController != null)
			{
				this.mainMenuController.LoadMainMenu();
			}
			

			
			// Leaving the networked session releases managed memory and unloaded assets before the
			// menu continues.
			System.GC.Collect();
			Resources.UnloadUnusedAssets();
			
			// Set last, so later disconnect callbacks in the same session skip the teardown until
			// StartNetworkActual resets it.
			closingConnectionActive = true;
		}
	}
	
	
	
	/// <summary>
	/// Unity sends this message once Network.InitializeServer has succeeded.
	/// </summary>
	private void OnServerInitialized()
	{
		isServerInitialized = true;
		if(Network.isServer)
		{
			if(Debug.isDebugBuild){Debug.Log("Running as a server");}
			if(Debug.isDebugBuild){Debug.Log(" my ip as server is " + Network.player.ipAddress + " @ " + Network.player.port);}
			
		}
		
		
		else if(Network.isClient)
		{
			if(Debug.isDebugBuild){Debug.Log("Running as a client");}
			if(Debug.isDebugBuild){Debug.Log(" my ip as client is " + Network.player.ipAddress + " @ " + Network.player.port);}
		}
	}
	
	public void OnServiceButtonClicked(NetworkServiceInfo info, bool manualEntry)
	{
		// Remembered so OnFailedToConnect can choose between the manual-entry message and the one
		// that shows the error code.
		manualEntryTry = manualEntry;
		
		// Network.Connect returns at once; NoError only means the attempt started, and a failure
		// arrives later through OnFailedToConnect.
		NetworkConnectionError ConnectionProcessResult = Network.Connect(info.ServiceIP, info.ServicePort);
		
		if(ConnectionProcessResult == NetworkConnectionError.NoError)
		{
			GlobalPopup.SimpleLoadingPopup(string.Empty, I2.Loc.ScriptLocalization.Get("LOADING"), true, true, false);
		}
		else
		{
			GlobalPopup.SimplePopupInstance("Network Error", ConnectionProcessResult.ToString(), false, 0.0f, false, true);

			if(Debug.isDebugBuild){Debug.Log(ConnectionProcessResult);}
		}
	}
	
	private void OnFailedToConnect(NetworkConnectionError error)
	{
		// Closes the loading popup opened in OnServiceButtonClicked.
		GeneralTools.sendBroadcastAll("SimpleLoadingPopupDestroyPopupInstance");
		
		if(manualEntryTry)
		{
			GlobalPopup.SimplePopupInstanceSmall(I2.Loc.ScriptLocalization.Get("LAN_msg003"), I2.Loc.ScriptLocalization.Get("LAN_msg004"), 0.0f, false, true);
		}
		
		else
		{
			GlobalPopup.SimplePopupInstanceSmall(I2.Loc.ScriptLocalization.Get("LAN_msg003"), I2.Loc.ScriptLocalization.Get("LAN_msg005") + error, 0.0f, false, true);	
		}

		if(Debug.isDebugBuild){Debug.Log("Could not connect to server: " + error); }
	}

	private void OnPlayerDisconnected()
	{
		if(Debug.isDebugBuild){  Debug.Log ("OnPlayerDisconnected: "); }
		Network.Disconnect(30);
		
		isServerInitialized = false;
		
		// In the main menu scene, no loading popup is shown and the main menu is not loaded again.
		bool loadedLevelNameMatch = Application.loadedLevelName == "UI_MainMenu_3";
		
		
		if(!(loadedLevelNameMatch))
		{
			GlobalPopup.SimpleLoadingPopup(string.Empty, I2.Loc.ScriptLocalization.Get("LAN_msg006"), true, true, false);
		}
		
		GeneralTools.sendBroadcastAll("DestroyVisualDataInstance");
		CloseNetworkAndServices(Network.isServer, !loadedLevelNameMatch);
	}
	
	private void OnDisconnectedFromServer()
	{
		if(Debug.isDebugBuild){ Debug.Log ("OnDisconnectedFromServer: "); }
		

		bool loadedLevelNameMatch = Application.loadedLevelName == "UI_MainMenu_3";
		
		
		if(!(loadedLevelNameMatch))
		{
			GlobalPopup.SimpleLoadingPopup(string.Empty, I2.Loc.ScriptLocalization.Get("LAN_msg006"), true, true, false);
		}
		

		GeneralTools.sendBroadcastAll("DestroyVisualDataInstance");
		CloseNetworkAndServices(Network.isServer, !loadedLevelNameMatch);
	}
	


	private void OnPlayerConnected(NetworkPlayer networkPlayerClient)
	{
		// When other player joined, stop refreshing
		_myUdpBroadcaster.StopListening();
		_myUdpBroadcaster.StopBroadcast();
		
		if(Network.isServer)
		{
			// Once the single opponent is in, setting the limit to zero refuses any further joins.
			Network.maxConnections = 0;
			StartMultiplayerDuel();
		}
	}
	
	
	public void StartMultiplayerDuel()
	{
		if(Debug.isDebugBuild){Debug.Log("network start and find : StartMultiplayerDuel");}
		
		// RPCMode.All also runs ConnectionSuccess on this host, so both players start together.
		netView.RPC("ConnectionSuccess", RPCMode.All, 2);

		
		GlobalPopup.SimpleLoadingPopup(string.Empty, I2.Loc.ScriptLocalization.Get("LOADING"), true, true, false);
	}
	
	
	public void RestartMultiplayerDuel()
	{
		if(Debug.isDebugBuild){ Debug.Log("network start and find : RestartMultiplayerDuel"); }
		
		netView.RPC("ConnectionSuccess", RPCMode.All, 1);

		GeneralTools.sendBroadcastAll("DestroyVisualDataInstance");
	}
	
	
}
