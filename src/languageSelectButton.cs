using UnityEngine;

public class languageSelectButton : MonoBehaviour {

	public GlobalLanguageSelection thisButtonLanguage;
	private LanguageLocalizationManager localGlobalController;
	
	// Use this for initialization
	void Start () {

		// localGlobalController stays null when no object has the ROOTDATACONTROLLER tag, and a
		// click then throws.
		GameObject ddrGo=GameObject.FindGameObjectWithTag("ROOTDATACONTROLLER");
		
		if (ddrGo != null) 
		{
			localGlobalController=ddrGo.GetComponent<LanguageLocalizationManager>();
		}
	}
	
	void  OnClick()
	{
		// Only English and Turkish are handled; any other value does nothing.
		switch (thisButtonLanguage) {
		case GlobalLanguageSelection.Eng:
			localGlobalController.ChangeLanguageToEnglish();
			break;
		case GlobalLanguageSelection.Tur:
			localGlobalController.ChangeLanguageToTurkish();
			break;
		}
	}
}
