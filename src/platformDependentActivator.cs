/*
 * Deactivates its own GameObject at start on iPhone or Android when the matching flag is set;
 * other platforms keep it active.
 */
using UnityEngine;

public class platformDependentActivator : MonoBehaviour {

	public bool AndroidDeactivate;
	public bool IosDeactivate;

	// Use this for initialization
	void Start () {

		if (IosDeactivate && Application.platform==RuntimePlatform.IPhonePlayer ) 
		{
			gameObject.SetActive(false);
		}
		else if(AndroidDeactivate && Application.platform==RuntimePlatform.Android)
		{
			gameObject.SetActive(false);
		}
	}
	
}
