using UnityEngine;

public class languageSelectButton : MonoBehaviour {

	public GlobalLanguageSelection thisButtonLanguage;
	private LanguageLocalizationManager languageManager;
	
	// Use this for initialization
	void Start () {

		// languageManager stays null when no object has the ROOTDATACONTROLLER tag, and a
		// click then throws.
		GameObject rootControllerGo=GameObject.FindGameObjectWithTag("ROOTDATACONTROLLER");
		
		if (rootControllerGo != null) 
		{
			languageManager=rootControllerGo.GetComponent<LanguageLocalizationManager>();
		}
	}
	
	void  OnClick()
	{
		// Only English and Turkish are handled; any other value does nothing.
		switch (thisButtonLanguage) {
		case GlobalLanguageSelection.Eng:
			languageManager.ChangeLanguageToEnglish();
			break;
		case GlobalLanguageSelection.Tur:
			languageManager.ChangeLanguageToTurkish();
			break;
		}
	}
}
