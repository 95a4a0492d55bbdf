/*
 * A clickable inventory entry that moves between a backpack list and an equipped slot.
 * OnClickEquip moves it under a slot, registers it with the assetContainer found above it, then
 * shrinks and tints it. OnClickResetContainer reverses this. Reset uses the backpackContainer and
 * assetCont set by an earlier equip, so an equip has to come first. Asset id 2099 also switches
 * the healer display in moneyGuiManager.
 */
using UnityEngine.Scripting;
using UnityEngine;
using System.Collections;




public class inventoryEntryItem : MonoBehaviour
{
    [HideInInspector]
    public Transform targetToParent;

    public mainInventoryManager mainInventoryController;
    inventoryContainer backpackContainer; //if item is in a backpack, the container of the backpack
    public int assetIdNumber;
    Color32 inContainerColor = new Color32(53, 107, 129, 255);
    public GameObject[] hiddenInContainer;
    public GameObject backgroundSprite;
    public assetContainer myAssetContainer;
    public GameObject resetButton;
    public GameObject thisItemsBackpack;
    assetContainer assetCont;
    /// <summary>
    /// A value of -1 means no count is shown. At zero or above, OnEnable writes
    /// GeneralTools.healerCount into the label.
    /// </summary>
    public int itemCountAvailable = -1;
    public UILabel itemCountLabel;
    public string itemCountPrefsEntry;

    

    void OnEnable()
    {
        // Cleared each time the entry is enabled, so an equip target left from before is not
        // reused.
        targetToParent = null;
        if (itemCountAvailable >= 0)
        {
            itemCountLabel.text = GeneralTools.healerCount.ToString();
        }
    }


    public void OnClickEquip()
    {
        backpackContainer = thisItemsBackpack.GetComponentInParent<inventoryContainer>();
        // With no explicit target, the entry goes to the slot its backpack container marks as
        // wanting a selection.
        if (targetToParent == null)
        {
            transform.parent = backpackContainer.assetContainerWantedTheSelection;
        }
        else
        {
            transform.parent = targetToParent;
        }
        targetToParent = null;
        assetCont = null;
        // Looked up after reparenting, so it finds the container of the new parent.
        assetCont = GetComponentInParent<assetContainer>();
        myAssetContainer = assetCont;

        
        assetCont.AssignAssetToThisContainer(gameObject, assetIdNumber);
        HideInContainer(true);

        if (assetIdNumber == 2099)
        {
            moneyGuiManager.isHealerSelected = true;
            moneyGuiManager.ChangeHealthLabel();//if healer is selected gameplay money shows healer count
        }
        NGUITools.MarkParentAsChanged(mainInventoryController.gameObject);
    }


    /// <summary>
    /// Turns each sprite and then each texture off until the end of the frame and back on, one at a
    /// time. A list of n items takes n frames.
    /// </summary>
    IEnumerator ResetVisualForNGUI()
    {
        UISprite[] allSprites = GetComponentsInChildren<UISprite>();
        UITexture[] allTextures = GetComponentsInChildren<UITexture>();

        foreach (UISprite nguisprt in allSprites)
        {
            nguisprt.enabled = false;
            yield return new WaitForEndOfFrame();
            nguisprt.enabled = true;
        }
        foreach (UITexture nguitex in allTextures)
        {
            nguitex.enabled = false;
            yield return new WaitForEndOfFrame();
            nguitex.enabled = true;
        }
    }

    public void OnClickResetContainer()
    {

        // The entry goes back under the backpack list. The reset button shown by
        // HideInContainer(true) triggers this.
        transform.parent = backpackContainer.reparentTarget;
        assetCont.previousEntry = null;
        assetCont.ResetContainer();
       
        NGUITools.MarkParentAsChanged(mainInventoryController.gameObject);

        // Play(false) runs the backpack tween in reverse.
        backpackContainer.myBackpackTweener.Play(false);
        // Repositioning the table lays out the rows again now that this entry is back in it.
        backpackContainer.reparentTarget.GetComponent<UITable>().Reposition();
        HideInContainer(false);

        if (assetIdNumber == 2099)
        {
            moneyGuiManager.isHealerSelected = false;
            moneyGuiManager.ChangeHealthLabel();
        }
    }

    /// <summary>
    /// With true, this hides the listed objects, tints the background (53, 107, 129), scales the
    /// entry to 0.74 and shows the reset button. False undoes each of these.
    /// </summary>
    public void HideInContainer(bool hide)
    {
        foreach (GameObject onContainerHide in hiddenInContainer)
        {
            onContainerHide.SetActive(!hide);    
        }

        if (hide)
        {
            backgroundSprite.GetComponent<UISprite>().color = inContainerColor;
            transform.localScale = new Vector3(.74f,.74f,.74f);
        }
        else
        {
            backgroundSprite.GetComponent<UISprite>().color = Color.white;
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        resetButton.SetActive(hide);
    }


}
