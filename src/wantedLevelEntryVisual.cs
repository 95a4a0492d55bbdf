/*
 * Draws one wanted poster from its wantedLevelEntry. AwakeActual, which the entry calls, finds the
 * entry on this object or a child, copies its fields and draws the reward, name, portrait, lock
 * state and stars. It also finds the menuFlowController that InfoSend later passes wantedID to, so
 * AwakeActual must run before InfoSend.
 */
using UnityEngine;

public class wantedLevelEntryVisual : MonoBehaviour 
{
    private int bountyReward;
	private string bountyName;	
	private menuFlowController mainMenuFlowController;
	bool lockedWanted;
	bool hiddenWanted;
	int wantedID;
	Texture2D wantedPortrait;	
	UnityEngine.Object unityScene;
  
    //the labels    
    public TextMesh baseRewardLabel;
    public TextMesh baseBountyNameLabel;   
    public GameObject lockTex; 
    public GameObject wantedPortraitImageToReplace;
    public Texture2D[] starsArray;
    public GameObject starsTextureHolder;   
	//getting the information	
   	wantedLevelEntry mainEntryData;

    public void AwakeActual()
    {
		//get the main data
		mainEntryData = this.GetComponentInChildren<wantedLevelEntry>();
        if (mainEntryData != null)
        {
            bountyReward = mainEntryData.bountyReward;
            bountyName = mainEntryData.bountyName;
            lockedWanted = mainEntryData.lockedWanted;
            hiddenWanted = mainEntryData.hiddenWanted;
            wantedID = mainEntryData.wantedID;
            wantedPortrait = mainEntryData.wantedPortrait;
            unityScene = mainEntryData.unityScene;

            VisualDataShow();
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("there is an error loading the main wanted entry data   " + gameObject.name);
            }
        }
        // This lookup runs even when no entry was found, so InfoSend still has a target, with
        // wantedID left at 0.
        mainMenuFlowController = (menuFlowController)FindObjectOfType(typeof(menuFlowController));
    }	

    private void VisualDataShow() 
    {
        baseRewardLabel.text = bountyReward.ToString();
        baseBountyNameLabel.text = bountyName;
        
        Material posterMat = wantedPortraitImageToReplace.renderer.material;
        posterMat.mainTexture = wantedPortrait;
        // The portrait shows untinted, and is tinted black when the level is locked.
        posterMat.color = Color.white;
        if (lockedWanted)
        {
            lockTex.renderer.enabled = true;
            posterMat.color = Color.black;
        } else
        {
            lockTex.renderer.enabled = false;
        }
        // stars
        int setStars = PlayerPrefs.GetInt(mainEntryData.thisLevelIDName);
        starsTextureHolder.renderer.material.mainTexture = starsArray[setStars];
    }

    public void InfoSend()
    {        
		// Loading the array for the wantedlevel poster 
		mainMenuFlowController.LoadWantedInfoToPoster(wantedID);
	}
}
