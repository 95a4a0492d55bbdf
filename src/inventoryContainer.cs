/*
 * Keeps the references that an inventory slot in the NGUI interface needs. Start finds the parent
 * mainInventoryManager, takes the UIPlayTween above the backpack scroll view, and sets
 * backpackContainer. inventoryEntryItem reads reparentTarget, assetContainerWantedTheSelection and
 * myBackpackTweener from this class.
 */
using UnityEngine.Scripting;
using UnityEngine;

public class inventoryContainer : MonoBehaviour
{
    public mainInventoryManager mainInventoryController;
    public Transform thisContainersInventoryHolder;

    public bool isContainerFull = false;
    public bool isContainerActive = true;
    public string playerPrefsEntryId = string.Empty;
    public GameObject previousEntry;
    public int maxItemId = 999;
    public int minItemId = 2000;

    inventoryEntryItem droppedItemEntry;

    public UIScrollView _myBackpackScrollView;
    public Transform reparentTarget;
    public GameObject NoItemLabel;
    public bool backpackContainer;
    public Transform assetContainerWantedTheSelection;
    [HideInInspector]
    public UIPlayTween myBackpackTweener;

    // Use this for initialization
    void Start()
    {
        mainInventoryController = GetComponentInParent<mainInventoryManager>();
        myBackpackTweener = _myBackpackScrollView.GetComponentInParent<UIPlayTween>();
        // Unity objects convert to bool, so this is true only when the scroll view or one of its
        // ancestors has an inventoryContainer.
        backpackContainer = _myBackpackScrollView.GetComponentInParent<inventoryContainer>();
    }


    public void AssignAssetToThisContainer(GameObject asset, int assetId)
    {
        
    }

}
