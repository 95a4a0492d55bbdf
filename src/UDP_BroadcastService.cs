using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using LostPolygon.System.Net.Sockets;
using LostPolygon.System.Net;
using System;

/// <summary>
/// 
/// UDP_BroadcastService
/// 
/// This class is the main network manager class performing UDP network scan
/// and broadcasts using Lost Polygon's .Net pack LPPlatform
/// 
/// </summary>
public class UDP_BroadcastService : MonoBehaviour {
	
	UdpClient serverUDPClient ;
	UdpClient listenerUDPClient ;
	
	#region variables
	public string _myIP ; // now we have to have different ports for all devices in the same network
	public int _myPortNumber;   // getting errors when using the same port number in difeerent devices
	
	public NetworkServiceInfo _myNetworkServiceInfo;
	public  byte[] ServiceInfoMessageData ;
	
	IPEndPoint objSendersIPEndPoint;
	
	public string MessageSendingNow;
	public string MessageReceivedNow;
	
	bool BroadcastActive ;
	bool ListeningActive ;
	volatile bool receivePending ;
	
	public int listCount;
	#endregion
	
	public int gamePortMinNumber = 1315; // make sure these ports are receiving servicenames @ ipaddress
	public int gamePortMaxNumber = 1415;
	
	public int broadcastPortMinNumber = 7000; // send and receive ports are different
	
	public int broadcastPortMaxNumber = 7100;
	public int listenerPortMin = 10777;
	public int listenerPortMax = 10800;
	
	public networkStartAndFindController _myMainNetworkController;
	
	public List<NetworkServiceInfo>  ReceivedServiceInfoList = new List<NetworkServiceInfo>();
	public List<string> ReceivedServiceIPList = new List<string>();
	
	
	
	#region changedFromTest
	
	NetworkServiceInfo objReceivedSerInf = new NetworkServiceInfo();
	public bool isServiceListChanged;
	public NetworkServiceInfo temporaryServiceInfo;
	public bool temporaryAddSignal;
	
	NetworkServiceInfo receivedServiceInfo = new NetworkServiceInfo();
	#endregion
	
	
	
	
	#region StartOperations
	// Use this for initialization
	void Start ()
	{
		_myIP = Network.player.ipAddress ;

		// Random.Range with ints excludes the maximum, so ports run from 10777 to 10799.
		objSendersIPEndPoint = new IPEndPoint(IPAddress.Any, UnityEngine.Random.Range(listenerPortMin,listenerPortMax) );
		// The game is found by LAN broadcast only, so NAT punch-through is not used.
		Network.useNat = false;
		
		ReceivedServiceInfoList.Clear();
		
		
			OneTouchConnectEventHandler.AndroidReady += new OneTouchConnectEventHandler.AndroidEvent(OnAndroidReady); 
	}
	
	void OnDestroy()
	{
		// A destroyed service is no longer called by the static event, and its sockets free their ports.
		OneTouchConnectEventHandler.AndroidReady -= OnAndroidReady;
		StopListening();
		StopBroadcast();
	}
	
	
	public void OnAndroidReady()
	{
		if(Debug.isDebugBuild){
			Debug.Log("UDP android ready"); }
	}
	
	
	/// <summary>
	/// StartBroadcast the specified _myServerInfo.
	///  called when setting GameServer in multiplayer screen
	/// </summary>
	/// <param name="_myServerInfo">_my server info.</param>
	public void StartBroadcast( NetworkServiceInfo _myServerInfo)
	{
		
		ServiceInfoMessageData = null;
		ServiceInfoMessageData = new byte[1024];

		StopListening();
		// An earlier broadcast or closing message stops before this one starts.
		StopAllCoroutines();
		
		// ServiceActive above 0 advertises the game; 0 sends the closing message that removes it
		// from other lists.
		if(_myServerInfo.ServiceActive > 0)
		{
			StopBroadcast();
			BroadcastActive = true;
			
				StartCoroutine(StartBroadcastingMessage (_myServerInfo));  // start broadcasting active game
		}
		else
		{	BroadcastActive = false;
			StartCoroutine(StartServerClosedBroadcastMessage(_myServerInfo));
		}
	}
		
	public void StopBroadcast()
	{
		if(serverUDPClient != null)
			serverUDPClient.Close();
		serverUDPClient = null;
		BroadcastActive = false;
	}
	
	#endregion
	
	#region StartBroadcastFunctions
	
	
	IEnumerator StartBroadcastingMessage( NetworkServiceInfo _myServerInfo)
	{
		/// This port range "should" be different when you want this device to send the broadcast on different ports
		/// we need a new function that checks the receiverList before asigning this random broadcast port if it uses
		/// a user defined port number
		
		serverUDPClient = new UdpClient( UnityEngine.Random.Range(broadcastPortMinNumber, broadcastPortMaxNumber) );
		serverUDPClient.EnableBroadcast = true;
		
		
		ServiceInfoMessageData = ServiceInfoToMessage( _myServerInfo );
		
		while(BroadcastActive)
		{
			// The message goes to every listener port because each listener binds a random one;
			// the upper bound itself is skipped.
			for (int i = listenerPortMin; i <  listenerPortMax; i++) 
			{
				if(serverUDPClient != null)
				{
					serverUDPClient.Send(ServiceInfoMessageData, ServiceInfoMessageData.Length, new IPEndPoint(IPAddress.Broadcast, i));
				}	
				else
				{
					// Stops the coroutine when StopBroadcast has closed the client.
					yield break; // first yield break is from inside the (for) loop the second is outside since while(BroadcastActive) is null from inside
				}
			}
			yield return new WaitForSeconds(0.5f);
			yield return null;
		}
		
		yield break;
	}
	
	IEnumerator StartServerClosedBroadcastMessage( NetworkServiceInfo _myServerInfo)
	{
		ServiceInfoMessageData = ServiceInfoToMessage( _myServerInfo ); // message active = 0
		
		// The closing message is sent 50 rounds 0.5 seconds apart, about 25 seconds, so listeners
		// that miss some packets still remove the game.
		int DestroySignalBroadcastRepeat = 50;
		while(DestroySignalBroadcastRepeat > 0)
		{
			for (int i = listenerPortMin; i <  listenerPortMax; i++) 
			{
				// serverUDPClient is only made in StartBroadcastingMessage, so a closing broadcast
				// sends only if that client is still open.
				if(serverUDPClient != null)
				{
					serverUDPClient.Send(ServiceInfoMessageData, ServiceInfoMessageData.Length, new IPEndPoint(IPAddress.Broadcast, i));
				}	
				else
				{
					yield break; // first yield break is from inside the (for) loop the second is outside since while(BroadcastActive) is null from inside
				}
			}
			yield return new WaitForSeconds(0.5f);
			DestroySignalBroadcastRepeat--;
			yield return null;
		}
			
		StopBroadcast();
		if(serverUDPClient != null)
			serverUDPClient.Close();
		serverUDPClient = null;

		yield break;
	}
	
	#endregion
	
	
	#region ListeningFunctions
	public void StartListening( )
	{
		// Listening and broadcasting are exclusive; both are stopped before a new scan starts.
		StopListening();
		StopBroadcast();
		
		ListeningActive = true;
		
		// Started by name so StopListening can stop it with StopCoroutine by name.
		StartCoroutine("StartListeningBroadcastMessages"); // start listening and filling the game list
		
	}
	
	public void StopListening()
	{
		if(listenerUDPClient != null)
			listenerUDPClient.Close();
		listenerUDPClient = null;
		
		ListeningActive = false;
		
		StopCoroutine("StartListeningBroadcastMessages");
	}
	
	IEnumerator StartListeningBroadcastMessages(  )
	{
		// Each scan starts with an empty list and sets the changed flag so the shown list is
		// rebuilt.
		// The list and flags are also changed by EndAsyncReceive on a socket thread, always under this lock.
		lock(ReceivedServiceInfoList)
		{
			ReceivedServiceInfoList.Clear();
			
			temporaryServiceInfo = null;
			isServiceListChanged = true;
		}
		
		while(ListeningActive)
		{
			// Starts a receive each frame while listening, once the last one is done.
			BeginAsyncReceive();
			yield return null;
		}
		yield break;
	}
	
	

	void BeginAsyncReceive()
	{   // i usually dont use a command, delegate or event here but we need a delegate to do this
		
		AsyncCallback endAsyncReceiveDelegate = new AsyncCallback(EndAsyncReceive);

		if(listenerUDPClient != null)
		{
			// One receive at a time, once EndAsyncReceive is done with the last one and its change was taken up. The
			// client goes along, so the receive is ended on the client it was begun on.
			if(!receivePending && temporaryServiceInfo == null)
			{
				receivePending = true;
				listenerUDPClient.BeginReceive(endAsyncReceiveDelegate, listenerUDPClient);
			}
		}
		else
		{
			// The first call binds a random listener port in the range the broadcaster sends to,
			// then begins the receive.
			listenerUDPClient = new UdpClient( UnityEngine.Random.Range(listenerPortMin, listenerPortMax) );
			BeginAsyncReceive();
		}
	}
	
	void EndAsyncReceive(IAsyncResult objResult)
	{
		// This runs on a socket thread, not Unity's main thread, so it only sets fields and flags
		// for the main thread to read.
		byte[] receivedBytes;
		try
		{
			receivedBytes = ((UdpClient)objResult.AsyncState).EndReceive(objResult, ref objSendersIPEndPoint);
		}
		catch(ObjectDisposedException)
		{
			// StopListening closed the client while this receive was pending.
			receivePending = false;
			return;
		}
		
		lock(ReceivedServiceInfoList)
		{
			if(receivedBytes.Length > 0)
			{
				string receivedMessageActualText = Encoding.ASCII.GetString( receivedBytes );
				// MessageToServiceInfo returns a new object for each message, so each listed game keeps its own.
				objReceivedSerInf = MessageToServiceInfo(receivedMessageActualText);
			
				if(objReceivedSerInf != null)
				{		
					// Contains uses NetworkServiceInfo equality (address and port), so duplicate packets add one
					// entry and a closing message finds the listed game.
					if(objReceivedSerInf.ServiceActive > 0   && ! ReceivedServiceInfoList.Contains(objReceivedSerInf))// for destroying things
					{
						ReceivedServiceInfoList.Add(objReceivedSerInf );
						temporaryServiceInfo = objReceivedSerInf;
						temporaryAddSignal = true;
						isServiceListChanged = true;
					}
					else if(objReceivedSerInf.ServiceActive == 0  && ReceivedServiceInfoList.Contains(objReceivedSerInf)) // 0 closing signal / destroy signal
					{
						ReceivedServiceInfoList.Remove(objReceivedSerInf);
						temporaryServiceInfo = objReceivedSerInf;
						temporaryAddSignal = false;
						isServiceListChanged = true;
					}
				}
			}
			listCount = ReceivedServiceInfoList.Count;	
		}
		receivePending = false;
	}
	
	bool CheckIfListContainsPort(NetworkServiceInfo thisInfo)
	{
		for(int i = 0; i < ReceivedServiceInfoList.Count ; i++)
			{
				if(ReceivedServiceInfoList[i].ServicePort ==  thisInfo.ServicePort)
				{  
					return true;
				}
			}
		return false;
	}
	
	#endregion
	
	#region MessageConvertingFunctions
	/// <summary>
	/// Servicesinfo to message.  "serviceNAme"@"ipAddressString"@portNumber
	/// </summary>
	/// <returns>The info to message.</returns>
	/// <param name="_myInfo">_my info.</param>
	public byte[] ServiceInfoToMessage( NetworkServiceInfo _myInfo)
	{
		string thisMessageString  = _myInfo.ServiceName + "@" + _myInfo.ServiceIP + "@" + _myInfo.ServicePort + "@" + _myInfo.ServiceActive;
		
		return Encoding.ASCII.GetBytes(thisMessageString);
	}
	
	/// <summary>
	/// Messages to service info.  "serviceNAme"@"ipAddressString"@portNumber
	/// max four objects excepted
	/// </summary>
	/// <returns>The to service info.</returns>
	/// <param name="thisMessage">String message received.</param>
	public NetworkServiceInfo MessageToServiceInfo(string thisMessage)
	{	
		string[] seperatorMessage =   thisMessage.Split('@'); // split according to OTCServer send info seperator

		// Fewer than four fields returns null; extra fields are ignored.
		if(seperatorMessage.Length > 3)
		{receivedServiceInfo = new NetworkServiceInfo();
			receivedServiceInfo.ServiceName = seperatorMessage[0];
			receivedServiceInfo.ServiceIP = seperatorMessage[1];
			
			int myPort = 0;
			// A port or active flag that does not parse becomes 0, and an active flag of 0 counts
			// as a closing message.
			Int32.TryParse(seperatorMessage[2], out myPort);
			receivedServiceInfo.ServicePort = myPort;
			
			
			int myActiveSignal = 0;
			Int32.TryParse(seperatorMessage[3], out myActiveSignal);
			receivedServiceInfo.ServiceActive = myActiveSignal;	// 0 as none 1 as active game
			
			MessageReceivedNow = receivedServiceInfo.ServiceName + " IP " + receivedServiceInfo.ServiceIP + " Port " + receivedServiceInfo.ServicePort ;
		}
		else
		{
			return null;
		}
		return  receivedServiceInfo;
	}
	#endregion
	
	#region GUIControls

	
	#endregion
	
	
}
