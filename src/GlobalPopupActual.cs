using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnionAssets.FLE;

public class GlobalPopupActual : MonoBehaviour {

	// Code for instnatiating a EMPTY POPUP ITEM // all the code for displaying it happens here // http://forum.unity3d.com/threads/159861-PopUp-windows?p=1096072&viewfull=1#post1096072
	public UILabel popupTitle;
	public UILabel popupDescription;

	public GameObject pleaseRateUsButton;

	public UIPanel _myPanel;

	/// <summary>
	/// Set only once the popup appears, so a scene load during the delay does not close it.
	/// </summary>
	bool DestroyOnSceneChange;
	
	public void ShowPopupInstance(string titleText, string descriptionText, bool isRateButtonActive, float popupDelaySecs, bool pauseGame, bool destroyOnNextSceneLoad)
	{
		popupTitle.text = titleText;
		popupDescription.text = descriptionText;

		// Don't show rate buttons after the first time.
		if(CryptoPlayerPrefs.HasKey("Enc_RatedAlready")){
			isRateButtonActive = false;
		}

		pleaseRateUsButton.SetActive(isRateButtonActive);



		StartCoroutine(PopupShowActual(popupDelaySecs, pauseGame, destroyOnNextSceneLoad));
	}

	public void ShowPopupInstanceSmall(string titleText, string descriptionText, float popupDelaySecs, bool pauseGame, bool destroyOnNextSceneLoad)
	{
		popupTitle.text = titleText;
		popupDescription.text = descriptionText;
		StartCoroutine(PopupShowActual(popupDelaySecs, pauseGame, destroyOnNextSceneLoad));
	}
	
	
	IEnumerator PopupShowActual(float popupDelaySecs, bool pauseGame, bool destroyOnNextSceneLoad)
	{
		// This wait uses scaled time, so it does not end while another popup holds timeScale at 0.
		yield return new WaitForSeconds(popupDelaySecs);
		if(pauseGame)
		{
			// Play keeps running through the delay and pauses only when the popup appears.
			Time.timeScale = 0f;
		}
		_myPanel.alpha = 1;	
		DestroyOnSceneChange = destroyOnNextSceneLoad;
	}
	
	void OnLevelWasLoaded(int id)
	{
		if(DestroyOnSceneChange)
		{
			DestroyPopupInstance();
		}
	}
	
	public void DestroyPopupInstance()
	{
		// Resumes play whether or not this popup paused it, so closing any popup ends every pause.
		Time.timeScale = 1f;
		_myPanel.alpha = 0; // hide it, cant destroy it as it will cause a null refrence in the ondisable function in UIPanelFade.cs script
		Destroy(gameObject, 3);
	}

	// BUTTONS IN HERE WHETHER THEY ARE ACTUAL BUTTONS OR ASSIGNED IN THE INSPECTOR

	public void RateButtonClicked()
	{
		var rate = new MobileNativeRateUs("Like Bounty Hunt?", "If you can rate Bounty Hunt, it will help us a lot to add more fun to the game!"); 
		rate.addEventListener("complete", OnRatePopUpClose);
		
		rate.SetAppleId("APPLE_APP_ID");
    	rate.SetAndroidAppUrl("market://details?id=ANDROID_PACKAGE_ID");
		rate.Start();
	}
	
	void OnRatePopUpClose (CEvent e)
	{
		// Each tap builds a new dialog, so detach here to leave its dispatcher holding no handler
		// after it closes.
		e.dispatcher.removeEventListener("complete", OnRatePopUpClose);
		switch((MNDialogResult)e.data) {
		case MNDialogResult.RATED:
			if(Debug.isDebugBuild)
			{
				Debug.Log("Rate Option picked");
			}
			// reward gold coins only once from this popup// to discourage constant popup by clicking other things and coming back
			if(!CryptoPlayerPrefs.HasKey("Enc_RatedAlready"))
			{	
				MobileNativeMessage message = new MobileNativeMessage("Thank You!", "Thanks for rating us. Your feedback is most welcome. To show our gratitude, we added some gold coins to your account.");

				GeneralTools.AddGoldCoinsToAccount(250);
				moneyGuiManager.ChangeMoneyLabels();

				CryptoPlayerPrefs.SetInt("Enc_RatedAlready", 1);
			}else
			{
				MobileNativeMessage message = new MobileNativeMessage("Thank You!", "Thanks for rating us. Your feedback is most welcome.");
			}
			break;
			
		case MNDialogResult.REMIND:
			if(Debug.isDebugBuild)
			{
				Debug.Log("Remind Option picked");
			}
			break;
			
		case MNDialogResult.DECLINED:
			if(Debug.isDebugBuild)
			{
				Debug.Log("Declined Option picked");
			}
			break;
			
		default:
			break;
		}
	}

	// shows loading screen, and then auto destroys it after a second or so
	public void SimpleLoadingPopup(string title, string message, bool isShow, bool destroyOnNextSceneLoad, bool isAutoDestroy)
	{
		// Always true here, whatever destroyOnNextSceneLoad says.
		DestroyOnSceneChange = true;
		popupTitle.text = title;
		popupDescription.text = message;

		if(isAutoDestroy)
		{
			Destroy(gameObject, 1.5f); // 0.3 to wait for it to fade out // 0.5 is the secs to wait when loading a new level before showing anything // we add them for some breathing room
		}
	}

	// call this if you disable auto destroy
	public void SimpleLoadingPopupDestroyPopupInstance()
	{
		// Resets timeScale to 1 even though the loading path never pauses, ending any other
		// popup's pause.
		Time.timeScale = 1f;
		_myPanel.alpha = 0; // hide it, cant destroy it as it will cause a null refrence in the ondisable function in UIPanelFade.cs script
		Destroy(gameObject, 3);
	}

}
