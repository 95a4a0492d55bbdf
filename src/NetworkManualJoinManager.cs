/*
 * Lets the player type an IPv4 address and port to join a game by hand. StartActual must run after
 * _myNetworkConnController is set: it fills the octet fields from the local address, sets the
 * placeholder port and builds the first NetworkServiceInfo. GenerateServiceInfo rebuilds that info
 * from the fields and toggles enterGameButton, and EnterGame hands the stored info to the main
 * controller.
 */
using UnityEngine;

public class NetworkManualJoinManager : MonoBehaviour
{
	public UIInput firstOctet;
	public UIInput secondOctet;
	public UIInput thirdOctet;
	public UIInput fourthOctet;
	public UIInput port;
	private NetworkServiceInfo generatedServiceInfo;
	private NetworkServiceInfo _myServiceInfo;
	
	//My networkConnMag Item
	private string _myIp;
	
	[HideInInspector]public NetworkConnectionManager _myNetworkConnController; //It is auto assigned by networkConnMag
	private networkStartAndFindController _myNetworkMainController;
	
	public UIButton enterGameButton;
	
	public void StartActual()
	{
		_myNetworkMainController = _myNetworkConnController.networkController;
		
		//We need to auto populate fields here
		//grab IP
		_myIp = Network.player.ipAddress;
		string[] ipSplit = _myIp.Split('.');
		// Fields are filled only when the address splits into at least four parts; otherwise they
		// keep their previous text.
		if(ipSplit.Length > 3)
		{
			firstOctet.value = ipSplit[0];
			secondOctet.value = ipSplit[1];
			thirdOctet.value = ipSplit[2];
			fourthOctet.value = ipSplit[3];
		}
		port.value = "00000";
		
		GenerateServiceInfo();
	}
	
	//Called when we edit any fields, throws updated server info object
	public void GenerateServiceInfo()
	{
		string ipString = firstOctet.value + "." + secondOctet.value + "." + thirdOctet.value + "." + fourthOctet.value;
		int portNum = 0;
		// Non-numeric port text leaves portNum at 0.
		int.TryParse(port.value, out portNum);
		
		generatedServiceInfo = new NetworkServiceInfo();
		generatedServiceInfo.ServiceIP = ipString;
		generatedServiceInfo.ServicePort = portNum;
		generatedServiceInfo.ServiceActive = 1;
		generatedServiceInfo.ServiceName = string.Empty;
		
		//console has network
		if(port.value != "00000" && generatedServiceInfo.ServiceIP != _myIp)
		{
			enterGameButton.isEnabled = true;
		}
		else
		{
			enterGameButton.isEnabled = false;
		}
	}
	
	public void EnterGame()
	{
		if(port.value != "00000" || generatedServiceInfo.ServiceIP != _myIp)
		{
			// Sends the info from the last GenerateServiceInfo call, not freshly read fields.
			_myNetworkMainController.OnServiceButtonClicked(generatedServiceInfo, true);
		}
	}
	
	public void GetHelpForManual()
	{
		GlobalPopup.SimplePopupInstance(I2.Loc.ScriptLocalization.Get("lan_howToTitle", false), I2.Loc.ScriptLocalization.Get("lan_howToDesc", false), false, 0f, false, true);
	}
}
