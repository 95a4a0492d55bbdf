using UnityEngine;
using I2.Loc;

/// <summary>
/// Switches the game language from the language buttons and remembers the choice under
/// BH_Language, which RootGameDataSaveLoad reads on the next start.
/// </summary>
public class LanguageLocalizationManager : MonoBehaviour {

	public void ChangeLanguageToEnglish() {
		PlayerPrefs.SetString("BH_Language", "English");
		PlayerPrefs.Save();
		if (LocalizationManager.HasLanguage("English (United States)", true)) {
			LocalizationManager.CurrentLanguage = "English (United States)";
		}
	}

	public void ChangeLanguageToTurkish() {
		PlayerPrefs.SetString("BH_Language", "Turkish");
		PlayerPrefs.Save();
		if (LocalizationManager.HasLanguage("Turkish", true)) {
			LocalizationManager.CurrentLanguage = "Turkish";
		}
	}
}
