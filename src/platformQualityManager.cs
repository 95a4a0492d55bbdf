/*
 * Decides at start whether the lens dirtiness effect runs: never on Android, always off iPhone,
 * and on iPhone only when the saved quality level is at least 2.
 */
using UnityEngine;

public class platformQualityManager : MonoBehaviour {
	
	public LensDirtiness lensDirtinessEffect;
	
	// Use this for initialization
	void Start () {
	
		if (Application.platform==RuntimePlatform.Android) 
		{
			lensDirtinessEffect.enabled=false;
		
		}
		else if (Application.platform==RuntimePlatform.IPhonePlayer) 
		{
			// GetInt returns 0 for a missing key, so an iPhone with no saved level gets the effect
			// off.
			if(PlayerPrefs.GetInt("PlatformQualityLevel")<2)
			{
				lensDirtinessEffect.enabled=false;
			}
			else
			{
				lensDirtinessEffect.enabled=true;
			}
		}
		else
		{
			lensDirtinessEffect.enabled=true;
		}
	}
	
		
	
}
