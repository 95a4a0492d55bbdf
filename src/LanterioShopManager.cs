/*
 * Runs a three-tab shop panel (pistols, armor, bank), showing one tab, its scrollbar and its
 * highlighted button at a time. Start finds each tab's grid and scroll view, initialises every
 * buyAsset and buyGold below the panel, then opens the pistols tab. Escape plays the panel's
 * tweener in reverse and destroys the panel after a delay.
 */
using UnityEngine;
using System.Collections;

public class LanterioShopManager : MonoBehaviour {
    //Tabs GameObjects
    public GameObject pistolsTab;
    public GameObject armorTab,bankTab;

    //tab Buttons
    public UIButton pistolsButton;
    public UIButton armorButton,bankButton;


    //Scrollbars
    public UIScrollBar scrollBarPistols;
    public UIScrollBar scrollBarArmors, scrollBarAccs;

    //Grids for the tabs
    public UIGrid pistolsGrid;
    public UIGrid armorsGrid,bankGrid;
    //scrollviews
    public UIScrollView pistolSV;
    public UIScrollView armorSV, bankSV;


    /// <summary>
    /// Only defaultColor is changed, so each activate method sets all three buttons to keep exactly
    /// one highlighted.
    /// </summary>
    Color selectedButtonColor=new Color(1,0,0,1);
    Color deselectedButtonColor = new Color(0.5f, 0.3f, 0.1f, 1);


    // Use this for initialization
    void Start () {
        // These lookups replace any grids and scroll views assigned in the Inspector; each scroll
        // view must sit on the tab object itself.
        pistolsGrid=pistolsTab.GetComponentInChildren<UIGrid>();
        armorsGrid=armorTab.GetComponentInChildren<UIGrid>();
        bankGrid = bankTab.GetComponentInChildren<UIGrid>();

        pistolSV = pistolsTab.GetComponent<UIScrollView>();
        armorSV = armorTab.GetComponent<UIScrollView>();
        bankSV = bankTab.GetComponent<UIScrollView>();

        // Must run before PistolsActivate: GetComponentsInChildren skips inactive objects, so
        // items in the armor and bank tabs would be missed once those tabs are hidden.
        StartAssets();
        PistolsActivate();
    }

    public void StartAssets()
    {
        buyAsset[] assets=GetComponentsInChildren<buyAsset>();
        foreach (buyAsset asset in assets)
        {
            asset.StartActualAsset();
        }
        foreach (buyGold gold in GetComponentsInChildren<buyGold>())
        {
            gold.StartActualAsset();
        }
    }

    public void BankActivate()
    {
        // Resetting the scroll view and repositioning the grid each time the tab opens starts it
        // from its first item.
        bankSV.ResetPosition();
        bankGrid.Reposition();
        armorButton.defaultColor = deselectedButtonColor;
        pistolsButton.defaultColor = deselectedButtonColor;
        bankButton.defaultColor = selectedButtonColor;
        pistolsTab.SetActive(false);
        armorTab.SetActive(false);
        bankTab.SetActive(true);

        // The bank tab is paired with scrollBarAccs.
        scrollBarPistols.gameObject.SetActive(false);
        scrollBarArmors.gameObject.SetActive(false);
        scrollBarAccs.gameObject.SetActive(true);
    }

    public void PistolsActivate()
    {
        pistolSV.ResetPosition();
        pistolsGrid.Reposition();
        armorButton.defaultColor=deselectedButtonColor;
        bankButton.defaultColor = deselectedButtonColor;
        pistolsButton.defaultColor=selectedButtonColor;
        pistolsTab.SetActive(true);
        armorTab.SetActive(false);
        bankTab.SetActive(false);

        scrollBarPistols.gameObject.SetActive(true);
        scrollBarArmors.gameObject.SetActive(false);
        scrollBarAccs.gameObject.SetActive(false);
    }

    public void ArmorActivate()
    {
        armorSV.ResetPosition();
        armorsGrid.Reposition();
        pistolsButton.defaultColor = deselectedButtonColor;
        bankButton.defaultColor = deselectedButtonColor;
        armorButton.defaultColor=selectedButtonColor;
        pistolsTab.SetActive(false);
        armorTab.SetActive(true);
        bankTab.SetActive(false);

        scrollBarPistols.gameObject.SetActive(false);
        scrollBarArmors.gameObject.SetActive(true);
        scrollBarAccs.gameObject.SetActive(false);
    }

    public void DestroyShopInstance()
    {
        // Started by name, so StopCoroutine("DestroyActual") can cancel it.
        StartCoroutine("DestroyActual");
    }

    public IEnumerator DestroyActual()
    {
        // Destruction comes 0.6 + 0.2 = 0.8 seconds after the request, leaving time for the
        // reversed tween.
        yield return new WaitForSeconds(0.6f);
        Destroy(gameObject, 0.2f);
    }

    public void InstanceInventory()
    {
        // The prefab is loaded from a Resources folder and added under this panel's parent, as a
        // sibling of the shop.
        NGUITools.AddChild(transform.parent.gameObject, Resources.Load("INVENTORY_BUTTONED") as GameObject);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Play(false) runs the tween backwards.
            GetComponent<UITweener>().Play(false);
            DestroyShopInstance();
        }
    }
}
