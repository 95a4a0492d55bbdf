/*
 * Plays this object's tween when it starts, and destroys the object two seconds after
 * DestroyCreditsInstance is called.
 */
using UnityEngine;

public class creditsManager : MonoBehaviour {

	void Start () {
		GetComponent<UIPlayTween>().Play(true);
	}
	

	public void DestroyCreditsInstance () {
		Destroy(gameObject,2);	
	}
}
