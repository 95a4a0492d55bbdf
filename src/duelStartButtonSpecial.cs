/*
 * On click, runs the menu controller's enableInGameHudActual coroutine with the flags false, true,
 * false. The controller is found through the ROOTDATACONTROLLER tag.
 */
using UnityEngine;

public class duelStartButtonSpecial : MonoBehaviour 
{
	menuFlowController menuFlowControl;

	void Start()
	{
		menuFlowControl = 	 GameObject.FindGameObjectWithTag("ROOTDATACONTROLLER").GetComponent<menuFlowController>();

	}
	public void OnClick()
	{
		// The coroutine is hosted on this component, so it stops if this object is disabled or
		// destroyed.
		StartCoroutine(menuFlowControl.enableInGameHudActual(false,true,false));
	}
}
