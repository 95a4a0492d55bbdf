using UnityEngine;
using I2.Loc;
/// <summary>
/// Each toggle stores its state as 1 or 0 under thisCheckboxPrefsId.
/// </summary>
public class checkBoxController : MonoBehaviour 
{
	//instance value
	public string thisCheckboxPrefsId;
	UIToggle thisCheckBox;

	public bool DisableAdsSetting=false;
	//set toggle value
	//int to boolean(change offset status)
	//save toggle value int to player prefs
	public void SetEnableOffset(bool value)
	{
		if(value)
			PlayerPrefs.SetInt(thisCheckboxPrefsId,1);
		else
			PlayerPrefs.SetInt(thisCheckboxPrefsId,0);
	}

	//set toggle value
	//int to boolean(change offset status)
	//save toggle value int to player prefs
	public void SetEnableReticle(bool value)
	{
		if(value)
			PlayerPrefs.SetInt(thisCheckboxPrefsId,1);
		else
			PlayerPrefs.SetInt(thisCheckboxPrefsId,0);
	}

	public void SetEnableHiddenPistol(bool value)
	{
		if(value)
			PlayerPrefs.SetInt(thisCheckboxPrefsId,1);
		else
			PlayerPrefs.SetInt(thisCheckboxPrefsId,0);
	}

	//set toggle value
	//int to boolean(change blood status)
	//save toggle value int to player prefs
	public void SetEnableBloodEffects(bool value)
	{
		if(value)
			PlayerPrefs.SetInt(thisCheckboxPrefsId,1);
		else
			PlayerPrefs.SetInt(thisCheckboxPrefsId,0);
	}

	//set toggle value
	//int to boolean(change ads status)
	//show popup to inform player
	//save toggle value to player prefs
	public void SetDisableAds(bool value)
	{
		if(value)
			PlayerPrefs.SetInt(thisCheckboxPrefsId,1);	
		else{
			PlayerPrefs.SetInt(thisCheckboxPrefsId,0);
			// The popup is shown only when the box is unticked, which turns ads off.
			GlobalPopup.SimplePopupInstanceSmallOneTime(ScriptLocalization.Get("settings_addActivationTitle"),ScriptLocalization.Get("settings_addActivationDesc"),.0f,false,"adsActivateQuestion",true);
		}
		GeneralTools.playerWantsToSeeAds = value;
	}
	/// <summary>
	/// Holds the saved value read on Awake, and stays 1 when no key exists yet.
	/// </summary>
	int startValue =1;
	//set toggle value
	//int to boolean(change graphic quality)
	//show popup to inform player
	//save toggle value to player prefs
	public void SetEnableHighQuality(bool value)
	{
		if(value)
			PlayerPrefs.SetInt(thisCheckboxPrefsId,1);
		else
			PlayerPrefs.SetInt(thisCheckboxPrefsId,0);
		
		// The quality notice appears only when the new value differs from the one loaded on Awake.
		if((startValue >0) != value )
			GlobalPopup.SimplePopupInstance(ScriptLocalization.Get("settings_qualityTitle"), ScriptLocalization.Get("settings_QualityDesc"),false,.2f,false,true);
		
	}
	
	public void SaveId()
	{
	}
	
	void Start () 
	{
	}
	
	/// <summary>
	/// This runs in Awake so the toggle holds the saved value before it is shown.
	/// </summary>
	void Awake()
	{
		thisCheckBox = gameObject.GetComponent<UIToggle>();
		
		if(PlayerPrefs.HasKey(thisCheckboxPrefsId))
		{	
			startValue = PlayerPrefs.GetInt(thisCheckboxPrefsId);
			if(startValue >0)
				thisCheckBox.value = true;
			else
			{
				thisCheckBox.value = false;
				// The ads flag is only forced off here, when the saved value is 0; a saved 1
				// leaves it as it is.
				if(DisableAdsSetting)
				{
					GeneralTools.playerWantsToSeeAds = false;
				}
			}
			
		}else
			PlayerPrefs.SetInt(thisCheckboxPrefsId,startValue); 
	}
}
