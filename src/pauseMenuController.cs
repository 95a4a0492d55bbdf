/*
 * Escape or a direct call reverses the pause panel tween, restores normal time, then loads the
 * main menu and destroys this panel.
 */
using UnityEngine;
using System.Collections;

public class pauseMenuController : MonoBehaviour {
	
	
	void LateUpdate () {
	
	
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			DestroyPauseMenuInstance();
		}
		
		
		
	}
	
	
	public void DestroyPauseMenuInstance()
	{
		
		GetComponent<UIPlayTween>().Play(false);
		StartCoroutine("DestroyActual");
		
	}
	
	public IEnumerator DestroyActual()
	{
		// Reset before the wait because WaitForSeconds runs on scaled time and would never finish
		// while timeScale is zero.
		Time.timeScale=1;
		yield return new WaitForSeconds(0.2f);
		GetComponent<Button_MenuAndPanelSceneOpener>().LoadMainMenu();
		Destroy(gameObject,0.3f);
	}
	
}
