/*
 * Sends the player to the main menu, through the menuFlowController on this object or a parent,
 * whenever Escape is pressed.
 */
using UnityEngine;

public class escapeKeyGotoMainMenu : MonoBehaviour {

	void LateUpdate () {
	
	
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			GetComponentInParent<menuFlowController>().LoadMainMenu();
		}
	}
}
