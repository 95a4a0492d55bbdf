/*
 * Turns a bullet hit on a body-part collider into calls to scoring and to the parent bounty or
 * target controller. Start hides the mesh when hiddenHitbox is set, finds the bounty and target
 * controllers among this object and its ancestors, and gets LevelScoreManager from the object
 * tagged "mainController". shotMessage is a coroutine: a hitbox under a target switches itself off
 * for 0.2 seconds after each hit, and shots that arrive while it is off are ignored.
 * DecideHitboxFatality maps the body part to a level from 1 to 3.
 */
using UnityEngine.Scripting;
using UnityEngine;
using System.Collections;
using PathologicalGames;


public class hitBoxController : MonoBehaviour {
    
    public hitBoxType hitBoxSelect;
    public enum hitBoxType {head, neck, L_chest, R_chest, abdomen,groin, L_shoulder, L_arm, L_hand, L_thigh, L_leg, L_foot, R_shoulder, R_arm, R_hand, R_thigh, R_leg, R_foot}
    /// <summary>
    /// Holds the level from DecideHitboxFatality and starts at 1.
    /// </summary>
    int thisHitboxFatalityLevel = 1;
    public bool hiddenHitbox = true;
    
    public mainBountyController bountyMain;
    
    private Rigidbody _myRigidbody;
    /// <summary>
    /// Gates shotMessage. While false, the coroutine ends at once without scoring anything.
    /// </summary>
    public bool isHitboxActive = true;
    Camera mainCam;
    mainTargetController targetMain;
    LevelScoreManager levelScoreController;
    public bool isPlayerHb;

	// Use this for initialization
	void Start () {
        isHitboxActive = true;
        if (hiddenHitbox)
        {
            GetComponent<MeshRenderer>().enabled = false;
        }
        // GetComponentInParent checks this object and then its ancestors, and gives null when none
        // has the component.
        bountyMain = GetComponentInParent<mainBountyController>();
        targetMain = GetComponentInParent<mainTargetController>();
        mainCam = Camera.main;
        _myRigidbody = mainCam.gameObject.GetComponent<Rigidbody>();
        // If the tag is missing, levelScoreController stays null and every ShotOutput call below
        // is skipped.
        GameObject mainController = GameObject.FindGameObjectWithTag("mainController");
        if (mainController != null)
        {
            levelScoreController = mainController.GetComponent<LevelScoreManager>();
            if (levelScoreController == null)
            {
                if (Debug.isDebugBuild) Debug.LogError("Cant find scenes level score controller. Check the problem");
            }
        }
	}


    /// <summary>
    /// It must be started with StartCoroutine, because the 0.2 second pause only works when Unity
    /// drives it.
    /// </summary>
    public IEnumerator shotMessage(bulletShotData bulletData)
    {
            if (isHitboxActive)
            {
                // A hitbox with no bounty or target parent is one of the player's: it reports the
                // shot to scoring as a hit on the player (the third argument, isPlayer, is true).
                if (bountyMain != null || targetMain != null)
                {
                    // Both branches can run for one shot when a bounty controller and a target
                    // controller are both ancestors.
                    if (bountyMain != null)
                    {
                        if (levelScoreController != null)
                        {
                            // The bounty's current alive state goes to scoring before bountyShot
                            // runs.
                            StartCoroutine(levelScoreController.ShotOutput(bulletData, this, false, bountyMain.bountyAlive));
                        }
                        bountyMain.shotHitBox = gameObject;
                        bountyMain.bountyShot(bulletData.shotPosition, bulletData.shotPower, gameObject, bulletData.isPunchingPistol);


                    }
                    if (targetMain != null )
                    {
                        // Turned off before the wait, so repeated hits within 0.2 seconds end at
                        // the isHitboxActive check.
                        isHitboxActive = false;
                        if (levelScoreController != null)
                        {
                            StartCoroutine(levelScoreController.ShotOutput(bulletData, this, false, true));
                        }
                        targetMain.shotHitBox = gameObject;
                        targetMain.bountyShot(bulletData.shotPosition, bulletData.shotPower, gameObject);

                        yield return new WaitForSeconds(0.2f);
                        isHitboxActive = true;
                    }
                    
                    // For target hits this runs only after the 0.2 second wait, because it follows
                    // the yield.
                    pistolHandlerRealtime.shotSuccesfull = true;

                }
                else
                {
                    if (levelScoreController != null)
                    {
                        StartCoroutine(levelScoreController.ShotOutput(bulletData, this, true, true));
                    }

                    yield break;
                }
            }
            else
            {
                yield break;
            }
    }
    /// <summary>
    /// Head and neck give 3; chest, abdomen and groin give 2; every other part gives 1.
    /// </summary>
    void DecideHitboxFatality()
    {
        switch (hitBoxSelect)
        {
            case hitBoxType.head: thisHitboxFatalityLevel = 3;
                break;
            case hitBoxType.neck: thisHitboxFatalityLevel = 3;
                break;
            case hitBoxType.L_chest: thisHitboxFatalityLevel = 2;
                break;
            case hitBoxType.R_chest: thisHitboxFatalityLevel = 2;
                break;
            case hitBoxType.abdomen: thisHitboxFatalityLevel = 2;
                break;
            case hitBoxType.groin: thisHitboxFatalityLevel = 2;
                break;
            default: thisHitboxFatalityLevel = 1;
                break;
        }
    }
}
