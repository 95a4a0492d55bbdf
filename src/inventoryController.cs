/*
 * Closes the inventory panel on Escape or a direct call: its tween plays backwards,
 * mainInventoryManager tears down its own state, and game time returns to normal speed.
 */
using UnityEngine;
using System.Collections;

public class inventoryController : MonoBehaviour {
	
	
	void LateUpdate () {
	
	
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			DestroyInventoryInstance();
		}
		
		
		
	}
	
	
	public void DestroyInventoryInstance()
	{
		GetComponent<UITweener>().Play(false);
		GetComponent<mainInventoryManager>().DestroyInventoryInstance();
		StartCoroutine("DestroyActual");
	}
	
	public IEnumerator DestroyActual()
	{
		
		Time.timeScale=1;
		yield break;
	}
	
}
