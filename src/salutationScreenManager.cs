/*
 * Holds UI references for a bounty's name, portrait and salutation; it has no logic.
 */
using UnityEngine;

public class salutationScreenManager : MonoBehaviour {

	public UILabel bountyNameLbl;
	public UITexture bountyPortraitLbl;
	public UILabel bountySalutationLbl;
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
