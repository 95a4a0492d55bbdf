/*
 * Holds one inventory slot whose chosen asset id is saved in PlayerPrefs under playerPrefsEntryId.
 * OpenSelectionScreen shows the backpack and registers this slot as the one asking for a
 * selection. AssignAssetToThisContainer then releases any previous entry, stores the new id,
 * closes the backpack and refreshes the textures.
 */
using UnityEngine;

public class assetContainer : MonoBehaviour {
	
	public mainInventoryManager mainInventoryController;
	[HideInInspector]
	public bool isContainerFull;
	
	public bool isContainerActive = true;
	
	public string playerPrefsEntryId = string.Empty;
	
	public int maxItemId = 999;
	
	public int minItemId = 2000;
	
	[HideInInspector]
	public GameObject previousEntry;
	
	public UIScrollView _myBackpackScrollView;
	private Transform reparentTarget;

	// Use this for initialization
	void Awake () {
		// _myBackpackScrollView must be assigned, because the tweener, the backpack container and
		// the table are all found from it here.
		containerPlacementDone = false;
		previousEntry = null;
		isContainerFull = false;
		mainInventoryController = GetComponentInParent<mainInventoryManager>();
		myBackpackTweener = _myBackpackScrollView.GetComponentInParent<UIPlayTween>();
		backpackContainer = _myBackpackScrollView.GetComponentInParent<inventoryContainer>();
		myBackpackTable = _myBackpackScrollView.GetComponentInChildren<UITable>();
		reparentTarget = transform;
	}
	
	UIPlayTween myBackpackTweener;
	inventoryContainer backpackContainer;
	
	UITable myBackpackTable;
	UIPanel rootPanel;
	
	public bool containerPlacementDone;
	
	
	public void OpenSelectionScreen() {
		
		mainInventoryController.HideSheriff();
		
		myBackpackTweener.Play(true);
		backpackContainer.assetContainerWantedTheSelection = reparentTarget;
		myBackpackTable.Reposition();
	}
	
	
	public void AssignAssetToThisContainer(GameObject assetAssigned, int assetId) {
		// Clearing first releases the earlier entry and writes 0, so only the new id stays saved.
		ResetContainer();
		
		previousEntry = assetAssigned;
		
		PlayerPrefs.SetInt(playerPrefsEntryId , assetId);
		
		assetAssigned.transform.localPosition = Vector3.zero;
		
		isContainerFull = true;
		
		myBackpackTable.Reposition();
		myBackpackTweener.Play(false);

		mainInventoryController.ShowSheriff();
		GameObject.FindGameObjectWithTag("INVENTORYMANAGER").GetComponent<InventoryManager>().AssignTextureActual();
	}
	
	public void ResetContainer() {
		if (previousEntry !=null) {
			inventoryEntryItem entryItem = previousEntry.GetComponent<inventoryEntryItem>();
			entryItem.OnClickResetContainer();
		}
		
		// Zero marks the slot as empty in PlayerPrefs.
		PlayerPrefs.SetInt(playerPrefsEntryId , 0);
		previousEntry = null;
		isContainerFull = false;
	}
	
}
