/*
 * Labels a list button with a found service's address, port and name when it starts, and takes
 * only one click.
 */
using UnityEngine;

public class OTC_ServiceEntry : MonoBehaviour {
	
	public UILabel buttonLabel;
	public NetworkServiceInfo _myInfo;
	public networkControllerOTC mainNetworkController;
	
	// Use this for initialization
	void Start () 
	{
		buttonLabel.text = _myInfo.ServiceIP + "  @ " + _myInfo.ServicePort.ToString() + "  " + _myInfo.ServiceName;
	}
	

	
	void OnClick()
	{
		// Disabling the collider keeps the entry from getting further clicks.
		GetComponent<BoxCollider>().enabled = false;
		if(Debug.isDebugBuild)
			Debug.Log( _myInfo.ServiceIP + " is sent");
	}
}
