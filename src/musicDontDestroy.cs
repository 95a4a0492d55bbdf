/*
 * Keeps this object alive across scene loads once Start has run.
 */
using UnityEngine;

public class musicDontDestroy : MonoBehaviour {


	void Start () {
		DontDestroyOnLoad(this);
	}
}
