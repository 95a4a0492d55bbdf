/*
 * Awake copies the inspector's level type into the menu flow controller on the tagged root object,
 * and does nothing if that object is not found.
 */
using UnityEngine;

public class levelTypeSetter : MonoBehaviour
{
	public lastLoadedLevelType lastLoadedLevel;

	private menuFlowController menuFlowMain;

	private void Awake()
	{
		GameObject rootControllerData = GameObject.FindGameObjectWithTag("ROOTDATACONTROLLER");
		if (rootControllerData != null)
		{
			menuFlowMain = rootControllerData.GetComponent<menuFlowController>();
			menuFlowMain.lastLoadedLevel = lastLoadedLevel;
		}
	}
}
