/*
 * Turns every BoxCollider found under this object off and then back on, once, in Start.
 */
using UnityEngine;

public class disableColliderAtStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		BoxCollider[] cols = GetComponentsInChildren<BoxCollider>();
		foreach(BoxCollider c in cols)
		{
			c.enabled = false;
		}
		foreach(BoxCollider c in cols)
		{
			c.enabled = true;
		}
	}
}
