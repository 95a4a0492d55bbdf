using UnityEngine;

/// <summary>
/// Opens the main menu through the persistent menuFlowController on the ROOTDATACONTROLLER object.
/// </summary>
public class Button_MenuAndPanelSceneOpener : MonoBehaviour {

	public void LoadMainMenu() {
		GameObject rootControllerData = GameObject.FindGameObjectWithTag("ROOTDATACONTROLLER");
		if (rootControllerData != null) {
			rootControllerData.GetComponent<menuFlowController>().LoadMainMenu();
		}
	}
}
