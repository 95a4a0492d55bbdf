/*
 * Renames its GameObject, also in edit mode, to wantedID_bountyName_WantedEntry from a child
 * wantedLevelEntry.
 */
using UnityEngine;

[ExecuteInEditMode]
public class wantedRenamer : MonoBehaviour {
	private wantedLevelEntry thisLevelEntry;
	void Start () {
		thisLevelEntry = GetComponentInChildren<wantedLevelEntry>();
		if (thisLevelEntry != null){
			gameObject.name = thisLevelEntry.wantedID + "_" + thisLevelEntry.bountyName + "_" + "WantedEntry";
		}
	}

}
