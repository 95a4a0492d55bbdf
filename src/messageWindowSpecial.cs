/*
 * Hides the assigned root object when this element is clicked.
 */
using UnityEngine;

public class messageWindowSpecial : MonoBehaviour {
	
	public GameObject _myRoot;
	
	public void OnClick()
	{
		_myRoot.SetActive(false);
	}
	
	
}
