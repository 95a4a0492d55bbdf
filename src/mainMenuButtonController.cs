/*
 * Menu button that, when pressed or clicked, gives the scene's mainMenuController its ButtonMode
 * and runs that controller's mode change.
 */
using UnityEngine;

public class mainMenuButtonController : MonoBehaviour
{
	public menuMode ButtonMode;
	
	private mainMenuController mainMenuControl;
	
	// Use this for initialization
	void Start ()
	{
		mainMenuControl = (mainMenuController)FindObjectOfType(typeof(mainMenuController));
	}

	
	public void ButtonPressed()
	{
		if(mainMenuControl != null)
		{
			mainMenuControl.MenuModeActual = ButtonMode;
			mainMenuControl.StartCoroutine(mainMenuControl.MenuModeChange());
		}	
	}
	
	void OnMouseDown()
	{
		if(mainMenuControl != null)
		{
			mainMenuControl.MenuModeActual = ButtonMode;
			mainMenuControl.StartCoroutine(mainMenuControl.MenuModeChange());
		}	
	}
}
