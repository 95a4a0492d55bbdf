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
			
			// A new client is made every loop and is never closed.
			UdpClient udpClient = new UdpClient(ipep);
			
			string messageActual = "Welcome to my test server";
			data = Encoding.ASCII.GetBytes(messageActual);
			
			
			IPEndPoint sender = new IPEndPoint(IPAddress.Any, portMinNumber);
			
			for(int i = portMinNumber ; i < portMaxNumber ; i++)
			{
				sender = new IPEndPoint(IPAddress.Any, i);
			
				udpClient.Send(data, data.Length, sender);
			}
			// The whole port range is sent once per second.
			yield return new WaitForSeconds(1.0f); // after sending something in one port, wait a bit 
			
			
			yield return null;
		}
	}
	
	//From Lost Polygans UDP Sample with some easy modifications
	//http://wiki.lostpolygon.com/wiki/Releases:Lost_Polygon_System.Net._v.1.0.0.b9/lpplatform.examples_v.0.0.2.b2/net#file--p1--addresschanged 
	public IEnumerator UdpReceiveMessage() {
		while(true)
		{
			byte[] data = new byte[1024];
			
			IPEndPoint ipep = new IPEndPoint(IPAddress.Any, UnityEngine.Random.Range(portMaxNumber ,portMinNumber ));
			UdpClient udpClient = new UdpClient(ipep);
			
			// Receive blocks the main thread until a packet arrives on this randomly chosen port.
			data = udpClient.Receive(ref ipep);
			
			if(Debug.isDebugBuild){
				Debug.Log( Encoding.ASCII.GetString(data, 0, data.Length) ); }

			
			yield return new WaitForSeconds(1.0f); // after sending something in one port, wait a bit 
			
			yield return null;
		}
	}
}
