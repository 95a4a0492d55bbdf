/*
 * Binds a UISlider to a PlayerPrefs volume stored under thisSliderPrefsId. Start restores a saved
 * value or stores a default of 1.0. The Set methods push the value to MasterAudio, and only
 * SaveSoundLevel writes it to prefs.
 */
using UnityEngine;

public class volumeSliderController : MonoBehaviour {

    public string thisSliderPrefsId;
    public UISlider thisSlider;
    float volumeValue=1.0f;

	// Use this for initialization
	void Start () {
        thisSlider = GetComponent<UISlider>();
        if (PlayerPrefs.HasKey(thisSliderPrefsId))
        {
            volumeValue = PlayerPrefs.GetFloat(thisSliderPrefsId);
            thisSlider.value = volumeValue;
        }
        else
        {
            // With no saved key, only the stored default becomes 1.0; the slider keeps whatever
            // value it already has.
            PlayerPrefs.SetFloat(thisSliderPrefsId, 1.0f);
        }
        PlayerPrefs.Save();
	}

    public void SetEffectsVolumeLevel(float value)
    {
        volumeValue = value;
        MasterAudio.MasterVolumeLevel = volumeValue;
        PlayerPrefs.Save();
    }

    public void SetMusicVolumeLevel(float value)
    {
        volumeValue = value;
        MasterAudio.PlaylistMasterVolume = volumeValue;
        PlayerPrefs.Save();
    }

    public void SaveSoundLevel()
    {
        PlayerPrefs.SetFloat(thisSliderPrefsId, volumeValue);     
        PlayerPrefs.Save();
    }

}
