/*
 * Writes a fixed asset id into an existing PlayerPrefs key and asks the tagged InventoryManager to
 * refresh its textures.
 */
using UnityEngine;

public class assignIDtoPlayerPrefID : MonoBehaviour {
	
	public int ThisAssetsID ;
	public string PlayerPrefsID ;
	InventoryManager inventoryManager;
	
	void Start () {
		GameObject tempController = GameObject.FindGameObjectWithTag("INVENTORYMANAGER");
		if (tempController != null) {
			inventoryManager = tempController.GetComponent<InventoryManager>();
		}

	}
	
	public void AssignAsset() {
		// Only keys created beforehand are written; otherwise nothing changes and the error is
		// logged only in debug builds.
		if (PlayerPrefs.HasKey(PlayerPrefsID)) {
			PlayerPrefs.SetInt(PlayerPrefsID , ThisAssetsID);
			inventoryManager.AssignTextureActual();
		} else {
			if (Debug.isDebugBuild)
				Debug.LogError("player prefs key not found check the startup key creator");
		}
	}
}
