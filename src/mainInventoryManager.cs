using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class mainInventoryManager : MonoBehaviour
{
	public GameObject offhandPistolContainer;
	public GameObject offhandPistolNoneImg;
	public GameObject invPistolTabGrid;
	public GameObject invArmorTabGrid;
	public GameObject invAccesoryTabGrid;
	
	public GameObject[] pistolContainers;
	public GameObject[] armorContainers;
	public GameObject[] accContainers;
	
	public UILabel offhandPistolLabel;
	
	public UIButton pistolModeButton;
	public UIButton armorModeButton;
	public UIButton accModeButton;
	
	public UITable[] allGrids;
	public UIScrollView[] allScrollViews;
	
	
	private List<int> allItemsInBag = new List<int>();
	private assetContainer[] allAssetContainers;
	private List<assetContainer> assetContainerList = new List<assetContainer>();
	private List<inventoryEntryItem> invEntryList = new List<inventoryEntryItem>();
	
	
	public GameObject sheriffModel;
	
	void Start ()
	{ 
		assetContainerList.Clear();
		allGrids = GetComponentsInChildren<UITable>();
		allScrollViews = GetComponentsInChildren<UIScrollView>();
		allAssetContainers = GetComponentsInChildren<assetContainer >();
		
		foreach(assetContainer ac in allAssetContainers)
		{
			assetContainerList.Add(ac);
		}
		
		GeneralTools.RefreshInventoryFromPrefs();
		
		ActivatePistolTab();
		
		offhandPistolNoneImg.SetActive(false);
		
		
		GenerateInventoryMenu();	
		if(!allItemsInBag.Contains(1099))//offhand pistol
		{
			offhandPistolContainer.SetActive(false);
			offhandPistolNoneImg.SetActive(true);
			PlayerPrefs.SetInt ("Acc_PistolLeft",0);
		}
		else
		{
			PlayerPrefs.SetInt ("OffhandHolster",1);
			GameObject.FindGameObjectWithTag("INVENTORYMANAGER").GetComponent<InventoryManager>().ActivateSecondHolster();
		}
		
		RepositionAllContainer();
		ResetSvAllContainer();
	}
	
	public void SendChangePistolsMessage()
	{
		GeneralTools.ReadCacheHealerData();
		
		moneyGuiManager.ChangeHealthLabel();
		
		GenerateInventoryMenu();
		
		CheckIfNoWeaponSelected();
		
		GeneralTools.sendBroadcastAll("GeneratePistolsActual");
	}
	
	public void GenerateInventoryMenu()
	{
		allItemsInBag.Clear();
		allItemsInBag = GeneralTools.BoughtItemIdList;
		
		if(allItemsInBag.Contains(2001) || allItemsInBag.Contains(2002))
		{
			allItemsInBag.Add(2099);
			
			if(allItemsInBag.Contains(2001) )
				allItemsInBag.RemoveAll(item => item == 2001); 
			if(allItemsInBag.Contains(2002) )
				allItemsInBag.RemoveAll(item => item == 2002); 
				
					moneyGuiManager.ChangeHealthLabel();
		}
		else
		{
			moneyGuiManager.ChangeHealthLabel();
		}
		
		foreach(int id in allItemsInBag)
		{
			// An item that already has an entry gets no second one when the menu is generated again.
			if(id != 1099 && !invEntryList.Exists(entry => entry.assetIdNumber == id))
			{
				GameObject invEntry = NGUITools.AddChild(gameObject, Resources.Load(id.ToString()) as GameObject);

				invEntry.name = id.ToString();
				
				inventoryEntryItem entryItem = invEntry.GetComponent<inventoryEntryItem>();
				
				entryItem.mainInventoryController = this;
				
				entryItem.HideInContainer(false);
				GameObject targetGrid = CategorizeInventory(invEntry);
				entryItem.thisItemsBackpack = targetGrid;
				
				invEntry.transform.parent = targetGrid.transform;
				invEntryList.Add(entryItem);
				invEntry = null;
			}
		}
		
		foreach(inventoryEntryItem invEnt in invEntryList)
		{
			if(invEnt.assetIdNumber != 1099)
			{
				StartCoroutine(CheckAndSendToAssetContainer(invEnt));
			}
		}
		
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
	
	public GameObject CategorizeInventory(GameObject inventoryEntry)
	{
		int itemId = 0;
		int.TryParse(inventoryEntry.name,out itemId);
		GameObject assetToReturn = null;
		
		if(itemId > 999 && itemId <= 1999)
		{
			assetToReturn = invPistolTabGrid.GetComponent<inventoryContainer>().reparentTarget.gameObject;
		}
		else if(itemId > 1999 && itemId <= 2999)
		{
			assetToReturn = invArmorTabGrid.GetComponent<inventoryContainer>().reparentTarget.gameObject;
		}
		else if(itemId > 2999 && itemId <= 3999)
		{
			assetToReturn = invAccesoryTabGrid.GetComponent<inventoryContainer>().reparentTarget.gameObject;
		}
		return assetToReturn;
	}
	
	public IEnumerator CheckAndSendToAssetContainer(inventoryEntryItem invEnt)
	{
		foreach(assetContainer ac in assetContainerList)
		{
			if(!ac.containerPlacementDone && !ac.isContainerFull && PlayerPrefs.GetInt(ac.playerPrefsEntryId) == invEnt.assetIdNumber)
			{
				ac.containerPlacementDone = true;
				
				invEnt.targetToParent = ac.transform;

				invEnt.OnClickEquip();
				yield return new WaitForEndOfFrame();	
			}
		}
	}
	
	public void RepositionAllContainer()
	{
		for(int i=0;i<allGrids.Length;i++)
		{
			if(allGrids[i] != null)
			{
				allGrids[i].Reposition();
			}
		}
		
	}
	
	public void HideSheriff()
	{
#if UNITY_EDITOR
		Debug.Log("HideSheriff");
#endif
		sheriffModel.SetActive(false);
	}
	
	public void ShowSheriff()
	{
#if UNITY_EDITOR
		Debug.Log("ShowSheriff");
#endif
		sheriffModel.SetActive(true);
	}
	
	void CheckIfNoWeaponSelected()
	{
		if((PlayerPrefs.GetInt ("Acc_PistolLeft")-1000) <= 0 & (PlayerPrefs.GetInt ("Acc_PistolRight")-1000) <= 0 )
		{
			PlayerPrefs.SetInt ("Acc_PistolRight",1001);
		}	
	}
	
	public void ResetSvAllContainer()
	{
		for(int i=0;i<allScrollViews.Length;i++)
		{
			if(allScrollViews[i] != null)
			{
				allScrollViews[i].ResetPosition();
				allScrollViews[i].panel.Refresh();
			}
		}
		ResetBackpacks();
	}
	
	public void ResetBackpacks()
	{
	}
	
	public void ActivatePistolTab()
	{
		RepositionAllContainer();
		ResetSvAllContainer();
	}
	
	public void ActivateArmorTab()
	{
		RepositionAllContainer();
		ResetSvAllContainer();
	}
	
	public void ActivateAccesoryTab()
	{
		RepositionAllContainer();
		ResetSvAllContainer();
	}
	
	public void DestroyInventoryInstance()
	{
		CheckIfNoWeaponSelected();
		StartCoroutine("DestroyActual");
	}
	
	public IEnumerator DestroyActual()
	{
		moneyGuiManager.ChangeMoneyLabels();
		Destroy(gameObject,1f);
		yield return null;
	}
	
	public void InstanceShop()
	{
		StartCoroutine(LoadShopActual());
	}
	
	private IEnumerator LoadShopActual()
	{
		CheckIfNoWeaponSelected();
		NGUITools.AddChild(transform.parent.gameObject, Resources.Load("SHOP") as GameObject);
		yield return null;
	}
}
