/*
 * Holds the data for one wanted-poster level and prepares it in two calls. AwakeNameFirst
 * localizes the salutation and bounty name and sets up the level's PlayerPrefs key. AwakeActual
 * sets the hunt mode, then finds the wantedLevelEntryVisual on this object or a parent and starts
 * it; the visual copies this entry's fields and reads its key. AwakeNameFirst therefore has to run
 * first, so the visual sees the localized name and the key.
 */
using UnityEngine;

public class wantedLevelEntry : MonoBehaviour 
{
	public bool lockedWanted=false;
	public bool hiddenWanted=false;

    public UnityEngine.Object unityScene;	
	public UnityEngine.Object sceneryPrefab;	
	public int wantedID;
    public Texture2D wantedPortrait;
    public GameObject bountyPrefab;       
    
    public enum bountyType
    {
        dead,
        alive
    }
    
	public bountyType deadOrAlive;  

    [HideInInspector]
    public string sceneName;

    [HideInInspector]
    public string huntMode;


    string thisLevelID;
    [HideInInspector]
    public string thisLevelIDName;

    public string bountyName= "Enter Name";
    public string bountyNameOriginal = "Enter Name";
    public string bountySalutation;
    public int bountyReward=100;
    public float bountySpeedMultiplier=1.0f;
    public int bountyDifficultyLevel=1;
    public bool randomPlacement= false;
    public float bountyAddonTime=0.0f;
    public float countDownAddonTime=0.0f;
    public bool isWantedAlive= false;

    public string bountySalutationLocKeyId = string.Empty;
    public string bountyNameKeyId = string.Empty;

    wantedLevelEntryVisual visualEntryController;
	

    public void AwakeNameFirst()
    {
        //translation    
        if (!string.IsNullOrEmpty(bountySalutationLocKeyId))
        {
            bountySalutation = I2.Loc.ScriptLocalization.Get(this.bountySalutationLocKeyId);
        }
        else
        {
            Debug.LogWarning("No translation ID found bountySalutation!");
        }

        if (!string.IsNullOrEmpty(bountyNameKeyId))
        {
            bountyName = I2.Loc.ScriptLocalization.Get(this.bountyNameKeyId);
        }
        else
        {
            Debug.LogWarning("No translation ID found bountyNameKeyId!");
        }

	    //this key needed because loadlevel.
	    if(thisLevelID==null){ 
		    // The key is built from bountyNameOriginal rather than the localized name, so it stays
		    // the same in every language; for example, wantedID 3 with "Enter Name" gives "3_Enter
		    // Name". It is set once per instance, because thisLevelID is assigned only here.
		    thisLevelID= wantedID.ToString() + "_" + bountyNameOriginal;
	    }		
	    if(PlayerPrefs.HasKey(thisLevelID)==false){
		    // A new level starts at 0, which the visual uses as its index into the stars textures.
		    PlayerPrefs.SetInt(thisLevelID,0);
	    } else{ 
		    //stars presets
		    if(PlayerPrefs.GetInt(thisLevelID)>0){     
            	
    	    }

	    }
	    thisLevelIDName= thisLevelID;
    }

    public void AwakeActual() {
        switch (deadOrAlive)
        {

            case bountyType.dead:           
                huntMode = I2.Loc.ScriptLocalization.Get("deadorAlive");
                isWantedAlive= false;
                break;
            case bountyType.alive:
                huntMode = I2.Loc.ScriptLocalization.Get("deadOrAliveAlive");
                isWantedAlive = true;
                break;
        }
        visualEntryController= this.GetComponentInParent<wantedLevelEntryVisual>();
        visualEntryController.AwakeActual();
    }
}
