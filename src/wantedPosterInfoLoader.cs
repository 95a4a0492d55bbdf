using UnityEngine;

/// <summary>
/// Shows one wanted entry on a poster and routes the poster's buttons to the menuFlowController on
/// the object tagged ROOTDATACONTROLLER. InfoChange fills the labels and stores the scene id, which
/// SelectSceneAndStart saves to PlayerPrefs.
/// </summary>
public class wantedPosterInfoLoader : MonoBehaviour {
	public UILabel posterNameLabel;
	public UILabel rewardLabel;
	public UILabel huntModeLabel;
	public UITexture wanterPortraitPoster;
	public UILabel salutationLabel;

	private menuFlowController mainMenuFlowController;

	private int selectedSceneID;

	public GameObject huntButton;
	public GameObject noTraceLabel;

	void Start () {
		mainMenuFlowController = GameObject.FindGameObjectWithTag("ROOTDATACONTROLLER").GetComponent<menuFlowController>();
	}

	public void InfoChange(int sceneID, int reward, string bountyName, string sceneToLoadName, string huntMode, Texture2D wantedPortrait, string salutationText, bool lockedEntry){
		selectedSceneID = sceneID;
		posterNameLabel.text = bountyName;
		if (rewardLabel != null){
			rewardLabel.text = reward.ToString();
		}
		
		huntModeLabel.text = huntMode;
		wanterPortraitPoster.mainTexture = wantedPortrait;

		if (salutationLabel != null){	
			salutationLabel.text = salutationText;
		}

		// A locked entry shows a black portrait and swaps the hunt button for noTraceLabel.
		// noTraceLabel is toggled only when huntButton is assigned.
		if (lockedEntry == true){
			wanterPortraitPoster.color = Color.black;
			if (huntButton != null){
				huntButton.SetActive(false);
				noTraceLabel.SetActive(true);
			}
		}else{
			wanterPortraitPoster.color = Color.white;
			if (huntButton != null){
				huntButton.SetActive(true);
				noTraceLabel.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The id is written and saved before the level load is requested.
	/// </summary>
	public void SelectSceneAndStart(){
		PlayerPrefs.SetInt("selectedStoryLevel", selectedSceneID);
		PlayerPrefs.Save();
		mainMenuFlowController.LoadStoryGameLevel();
	}

	public void GoNext(){
		mainMenuFlowController.GoNextWanted();
	}
	public void GoPrevious(){
		mainMenuFlowController.GoPreviousWanted();
	}
}
