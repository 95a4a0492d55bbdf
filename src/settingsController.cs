/*
 * Escape or a direct call plays the settings panel tween backwards and destroys the panel about
 * 0.9 seconds later: 0.6 of waiting plus a 0.3 delayed Destroy.
 */
using UnityEngine;
using System.Collections;

public class settingsController : MonoBehaviour {
	
	
	void LateUpdate () {
	
	
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			DestroySettingsInstance();
		}}
	
	
	public void DestroySettingsInstance()
	{
		GetComponent<UIPlayTween>().Play(false);
		StartCoroutine("DestroyActual");
	}
	
	public IEnumerator DestroyActual()
	{
		
		yield return new WaitForSeconds(0.6f);
		Destroy(gameObject,0.3f);
	}
}
