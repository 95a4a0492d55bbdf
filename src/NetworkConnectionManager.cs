/*
 * Runs the local-network lobby screen. It keeps the player's display name in PlayerPrefs and shows
 * the saved portrait. On opening, it builds a fresh network controller from a prefab and wires the
 * lobby UI into it before starting discovery. Stale objects tagged NETWORKVIEW are destroyed
 * first, and with no reachability a warning popup is shown instead. The host, search and close
 * buttons forward to that controller, so they rely on LoadNetworkControls having created it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NetworkConnectionManager : MonoBehaviour
{
	public GameObject networkRoot;
	public networkStartAndFindController networkController;
	public UIPlayTween _myTweener;			
	public GameObject networkRootController;
	public UIInput playerNameInput;
	public GameObject serviceEntryPrefab;
	public GameObject serviceEntryGrid;
	public GameObject StartServerButton;
	public GameObject searchingNotificationLabel;
	public UIButton searchRefreshButton;
	public NetworkManualJoinManager manualJoinController;
	
	bool wifiConnectionActive = true;
	public string playerNetworkName = string.Empty;
	
	string[] playerNameArray = new string[]{"Cody The Brawler","The Rustler","Wyatt Arp","Jesse Jones","Twinkle Eyed Buddy","Muddy Harry","Troy Blood Hands","Smokey Joey","Hothead Calvert","Shorty Ewers","The Dude","Gunsmoke Sam","Butch Beanie","Finicky O'Malley","Whip Dale","Sureshot Doc","Skunk Benson","Clint","Grammy Frank","Winters Owen"};
	
	public GameObject CustomizationScreen;
	public UITexture playerPortraitButton;

	void Start()
	{
		StartServerButton.SetActive(true);
		// Random.Range with ints excludes the upper bound, so the array length lets any of the names
		// be picked.
		playerNetworkName = playerNameArray[UnityEngine.Random.Range(0,playerNameArray.Length)];
		// A saved non-empty name overrides the random one; the result is written back, so a random
		// pick is kept for later runs.
		if(PlayerPrefs.HasKey("playerNName") && PlayerPrefs.GetString("playerNName") != string.Empty)
		{
			string _name = PlayerPrefs.GetString("playerNName");
			playerNameInput.label.text = _name;
			playerNetworkName =  _name;
		}

		ChangePlayerPortrait();

		PlayerPrefs.SetString("playerNName",playerNetworkName);
		playerNameInput.label.text = playerNetworkName;
	}

	void OnEnable()
	{
			StartServerButton.SetActive(true);
	}

	public void ChangePlayerPortrait()
	{
		if(GeneralTools.playerPortraitBig != null)
		{
			playerPortraitButton.alpha = 1;
			playerPortraitButton.mainTexture = GeneralTools.playerPortraitBig;
		}
		else
		{
			// With no portrait yet, a LoadImage broadcast is sent and the button is hidden
			// meanwhile.
			GeneralTools.sendBroadcastAll("LoadImage");
			playerPortraitButton.alpha = 0;
		
		}
	}


	public void ChangePlayerNameAndSave()
	{
		// An empty name clears the saved key and falls back to a new random name, which is shown
		// in the field.
		if(playerNameInput.label.text != string.Empty)
		{
			playerNetworkName = playerNameInput.label.text;
			PlayerPrefs.SetString("playerNName",playerNameInput.label.text);
			PlayerPrefs.Save();
		}
		else
		{
			PlayerPrefs.DeleteKey("playerNName");
			PlayerPrefs.Save();
			playerNetworkName = playerNameArray[UnityEngine.Random.Range(0,playerNameArray.Length)];
			playerNameInput.label.text = playerNetworkName;
		
		}
	}

	public void OpenPhotoMenu()
	{
		NGUITools.AddChild(gameObject,CustomizationScreen);
	}

	public void LoadNetworkControls()
	{
		
		GlobalPopup.SimplePopupInstanceSmallOneTime(I2.Loc.ScriptLocalization.Get("lan_StartUpMsgTitle"),I2.Loc.ScriptLocalization.Get("lan_StartUpMsgDesc"),0f,false,"multiplayerLocalWarning",true);

		gameObject.SetActive(true);

		_myTweener.Play(true);

		// Objects tagged NETWORKVIEW from an earlier session are removed before a new network root
		// is made.
		GameObject[] oldNetObj = GameObject.FindGameObjectsWithTag("NETWORKVIEW");
		if(oldNetObj.Length > 0 )
		{
			for (int i =0; i< oldNetObj.Length;i++)
			{
				Destroy(oldNetObj[i]);
			}
		}
		if(CheckWifiConnection())
		{

			networkRootController = Instantiate(networkRoot) as GameObject;
			networkController = networkRootController.GetComponentInChildren<networkStartAndFindController>();
			// The name, prefab and UI targets are handed over before StartNetworkActual is called.
			networkController.playerNetworkName = playerNetworkName;
			networkController.serviceEntryPrefab = serviceEntryPrefab;
			networkController.serviceEntryGrid =  serviceEntryGrid;
			networkController.searchingNotificationLabel = searchingNotificationLabel;
			networkController.StartNetworkActual();
			manualJoinController._myNetworkConnController = this;
			manualJoinController.StartActual();
		}
		else
		{
			_myTweener.Play(false);
			GlobalPopup.SimplePopupInstance(I2.Loc.ScriptLocalization.Get("lan_NoWifiTitle"),I2.Loc.ScriptLocalization.Get("lan_NoWifiDesc"),false,0f,false,true);
			networkRootController = null;
		}
		
		// Sent in both branches, so the portrait is refreshed whether or not the network started.
		GeneralTools.sendBroadcastAll("ChangePlayerPortrait");
	}

	public void StartNetworkServerOTC()
	{
		if(networkController!= null)
		{
			// An existing server is closed before a new one is registered.
			networkController.CloseTheServerAndBroadcast();
		}

		StartServerButton.SetActive(false);
		networkController.RegisterServiceAndCreateServer();
	}
	public void SearchServerOTC()
	{
		networkController.SearchOtherServices();
		// The refresh button stays disabled for four seconds after a search, through
		// SearchButtonShowDelay.
		searchRefreshButton.isEnabled  = false;
		StartCoroutine(SearchButtonShowDelay());
	}

	IEnumerator SearchButtonShowDelay()
	{
		yield return new WaitForSeconds(4);
		searchRefreshButton.isEnabled  = true;
		yield break;
	}

	public void RemoveNetworkControlsAndClose()
	{
		if(networkController!= null)
		{
			networkController.CloseTheServerAndBroadcast();
		}

		// networkRootController is null after a failed connectivity check, so nothing is destroyed
		// then.
		if(networkRootController != null)
		{
			Destroy(networkRootController);
		}
		StartServerButton.SetActive(true);
		_myTweener.Play(false);
	}


	public bool CheckWifiConnection()
	{
		// Any reachability other than NotReachable, over a local network or carrier data, counts
		// as connected and sets wifiConnectionActive.
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			wifiConnectionActive = false;
			return false;
		}
		else
		{
			wifiConnectionActive = true;
			return true;
		}
}
	

}
