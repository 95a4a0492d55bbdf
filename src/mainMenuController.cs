/*
 * Switches the main menu between rope, board, shop and credits. MenuModeActual has to be set
 * first, by a button or by MainMenuSpecialGoToRope, and MenuModeChange then acts on it: the board
 * shows and the camera tween plays forward, the rope plays StopDown and reverses the tween, and
 * each listed mode sets the back button after 0.3 s.
 */
using UnityEngine;
using System.Collections;

public class mainMenuController : MonoBehaviour
{
	private Camera mainCam;
		
	private float goSpeed = 1.3f;
	
	private UIPlayTween cameraPosTween; 
	
	public Animation MainMenuRopeAnimation;
	
	public GameObject backToMainMenuButton;
	
	public menuMode MenuModeActual;
	
	public GameObject menu_board;
	public GameObject menu_rope;
	
	// Use this for initialization
	void Start ()
	{
		mainCam = Camera.main;
		
		MenuModeActual = menuMode.menuRope;
		
		cameraPosTween = mainCam.GetComponent<UIPlayTween>();
		
		MainMenuRopeAnimation.Play("DropDown");
			// Both rope clip speeds are set once here and kept for every later play.
			MainMenuRopeAnimation["DropDown"].speed = 1.2f;
			MainMenuRopeAnimation["StopDown"].speed = 1.3f;
	}
	
	public IEnumerator MenuModeChange()
	{
		switch(MenuModeActual)
		{
			case menuMode.menuBoard:
					menu_board.SetActive(true);
					yield return StartCoroutine(GoToCamera(true));
					yield return new WaitForSeconds(0.3f);
					backToMainMenuButton.SetActive(true);
				break;
			case menuMode.menuRope:
					MainMenuRopeAnimation.Play("StopDown");
					yield return StartCoroutine(GoToCamera(false));
					menu_board.SetActive(false);
					yield return new WaitForSeconds(0.3f);
					backToMainMenuButton.SetActive(false);
				break;
			case menuMode.menuShop:
					yield return new WaitForSeconds(0.3f);
					backToMainMenuButton.SetActive(true);
				break;
			case menuMode.menuCredits:
					yield return new WaitForSeconds(0.3f);
					backToMainMenuButton.SetActive(true);
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// Starts the camera tween and waits only one frame, not for the tween to finish.
	/// </summary>
	private IEnumerator GoToCamera(bool forward)
	{
		cameraPosTween.Play(forward);
		yield return null;
	}
	
	public void MainMenuSpecialGoToRope()
	{
		MenuModeActual = menuMode.menuRope;
		StartCoroutine(MenuModeChange());
	}
	
	void LateUpdate ()
	{
		// Escape quits from the rope view; from any other mode it returns to the rope.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			switch(MenuModeActual)
			{
				case menuMode.menuRope:
						Application.Quit();
					break;
				default:
					MainMenuSpecialGoToRope();
				break;
			}
		}
	   
	}
}
