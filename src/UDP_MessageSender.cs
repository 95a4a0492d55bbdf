using UnityEngine;
using System.Collections;

using System.Text;
using LostPolygon.System.Net.Sockets;
using LostPolygon.System.Net;

/// <summary>
/// 
/// UDP_MessageSender
/// sends messages both as scan results and even broadcasts
/// 
/// </summary>
public class UDP_MessageSender : MonoBehaviour {
	public int  portMinNumber = 1315;
	public int  portMaxNumber = 1415;
	
	// Use this for initialization
	void Start () {
		StartCoroutine("UdpSendMessage");
		StartCoroutine("UdpReceiveMessage");
	}
	

	public IEnumerator UdpSendMessage() {
		while(true)
		{
			byte[] data = new byte[1024];
			
		
			// Random.Range is called with max before min, so this range is reversed.
			IPEndPoint ipep = new IPEndPoint(IPAddress.Any, UnityEngine.Random.Range(portMaxNumber ,portMinNumber ));
			
			// A new client is made every loop and closed once the range is sent, so its port is free again.
			UdpClient udpClient = new UdpClient(ipep);
			udpClient.EnableBroadcast = true;
			
			string messageActual = "Welcome to my test server";
			data = Encoding.ASCII.GetBytes(messageActual);
			
			
			IPEndPoint broadcastEndPoint = new IPEndPoint(IPAddress.Broadcast, portMinNumber);
			
			for(int i = portMinNumber ; i < portMaxNumber ; i++)
			{
				broadcastEndPoint = new IPEndPoint(IPAddress.Broadcast, i);
			
				udpClient.Send(data, data.Length, broadcastEndPoint);
			}
			udpClient.Close();
			// The whole port range is sent once per second.
			yield return new WaitForSeconds(1.0f); // after sending something in one port, wait a bit 
			
			
			yield return null;
		}
	}
	
	//From Lost Polygon's UDP Sample with some easy modifications
	//http://wiki.lostpolygon.com/wiki/Releases:Lost_Polygon_System.Net._v.1.0.0.b9/lpplatform.examples_v.0.0.2.b2/net#file--p1--addresschanged 
	public IEnumerator UdpReceiveMessage() {
		while(true)
		{
			byte[] data = new byte[1024];
			
			IPEndPoint ipep = new IPEndPoint(IPAddress.Any, UnityEngine.Random.Range(portMaxNumber ,portMinNumber ));
			UdpClient udpClient = new UdpClient(ipep);
			
			// The packet is received on a socket thread; the game goes on a frame at a time until it has come.
			System.IAsyncResult receiving = udpClient.BeginReceive(null, null);
			while(!receiving.IsCompleted)
				yield return null;
			data = udpClient.EndReceive(receiving, ref ipep);
			udpClient.Close();
			
			if(Debug.isDebugBuild){
				Debug.Log( Encoding.ASCII.GetString(data, 0, data.Length) ); }

			
			yield return new WaitForSeconds(1.0f); // after sending something in one port, wait a bit 
			
			yield return null;
		}
	}
}
