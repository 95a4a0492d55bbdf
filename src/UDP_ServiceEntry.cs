using UnityEngine;

/// <summary>
/// UDP_ServiceEntry.cs
/// This script communicates with networkStartAndFindController.cs in the game start menu.
/// Each enabled service entry is a game server send by client devices or OneTouchConnect(Android) using
/// UDP_BroadcastService.cs
/// </summary>
public class UDP_ServiceEntry : MonoBehaviour {

	public UILabel buttonLabel;  // text on first line of NGUI
	public NetworkServiceInfo _myInfo; // same with my server info but received from scanning in networkStartAndFindController.cs
	public networkStartAndFindController gameStarter;  // running script 
	

	private UIButton _myButton;  
	int ClickCount;
	

	void Start () 
	{
		_myButton = GetComponent<UIButton>();
		buttonLabel.text = _myInfo.ServiceIP + "  @ " + _myInfo.ServicePort.ToString() + "  " + _myInfo.ServiceName;
	}
	
	
	
	void OnClick()
	{
		// Only the first click starts a connection; ClickCount is never reset.
		if(ClickCount < 1 ) // just to prevent multiple click expolsion, im not sure if its a fix
			{
		_myButton.isEnabled = false;
				if(Debug.isDebugBuild){
		Debug.Log("++++++OnClick  " + _myInfo.ServiceIP + " is sent");}
				// The false argument is passed on as given to networkStartAndFindController.
				gameStarter.OnServiceButtonClicked(_myInfo, false);
			ClickCount++;
			}
	}
}
