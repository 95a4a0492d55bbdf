/*
 * Covers the shop, bank, inventory and portrait screens, driven the way a player taps through
 * them. Each test opens the shop from the main menu, buys or equips items by sending the same
 * messages the buttons send, and reads the resulting balances and owned flags from
 * CryptoPlayerPrefs. Equipped pistols are read from plain PlayerPrefs. Several tests relaunch and
 * reopen the inventory to check that purchases and equipment survive a restart. The portrait test
 * instead checks the saved image file on disk.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Jobs 10, 11 and 13: the shop and bank, the inventory, the player portrait.</summary>
	public class ShopTests : GameTest
	{
		/// <summary>
		/// Gold and dollar balances are read from the encrypted Enc_ keys each time, so they always
		/// show the current stored value.
		/// </summary>
		static int Gold { get { return CryptoPlayerPrefs.GetInt("Enc_GC"); } }
		static int Dollars { get { return CryptoPlayerPrefs.GetInt("Enc_PlayersDollar"); } }

		/// <summary>Boots (or relaunches), then opens the shop from the main menu's board as the player does.</summary>
		void OpenShop(bool relaunch = false)
		{
			// Relaunch is used when a test needs to prove that state written before it is still
			// there.
			if (relaunch) Relaunch(); else Boot();
			Do("BoardButton ButtonPressed");
			Run(0.5f);
			Do("MenuButtons LoadShop");
			Run(0.3f);
		}

		[Fact]
		public void BoughtPistolIsEquippedInTheInventory()
		{
			OpenShop();
			Do("SHOP(Clone) ArmorActivate");
			LanterioShopManager shop = Find<LanterioShopManager>();
			Assert.True(shop.armorTab.activeSelf);
			Assert.False(shop.pistolsTab.activeSelf);
			Do("SHOP(Clone) PistolsActivate");
			Do("tap Item1002");
			Assert.Equal("Peacemaker", Find<shop_PopupInfoPanel>().assetNameLabel.text);
			Do("Item1002 BuyAsset");
			// The balance drops from 250 to 50, so the Peacemaker costs 200 dollars; its owned
			// flag is stored under its item id.
			Assert.Equal(50, Dollars);
			Assert.Equal(1, CryptoPlayerPrefs.GetInt("1002"));
			Assert.False(Named("Item1002").transform.Find("BuyButton").gameObject.activeSelf);
			Do("Item1099 BuyAsset");

			Do("SHOP(Clone) InstanceInventory");
			Run(0.2f);
			// With an offhand pistol owned, the offhand button shows while the second holster
			// stays hidden.
			Assert.True(Named("OffhandPistolButton").activeSelf);
			Assert.False(Named("SecondHolsterButton").activeSelf);
			Assert.Equal("Slot_PistolRight", Named("1001").transform.parent.name);
			Do("Slot_PistolLeft OpenSelectionScreen");
			Do("1002 OnClickEquip");
			// Equipping the pistol into the left slot writes its id to Acc_PistolLeft and leaves
			// the right slot at 1001.
			Assert.Equal(1002, PlayerPrefs.GetInt("Acc_PistolLeft"));
			Assert.Equal(1001, PlayerPrefs.GetInt("Acc_PistolRight"));
			InventoryManager loadout = Find<InventoryManager>();
			Assert.Same(loadout.OffHandPistolIdThumbnails[1002], loadout.offhandPistolTextureHolder.mainTexture);

			// After a relaunch, both slots and both slot textures must come back from saved state.
			OpenShop(true);
			Do("SHOP(Clone) InstanceInventory");
			Run(0.2f);
			Assert.Equal("Slot_PistolRight", Named("1001").transform.parent.name);
			Assert.Equal("Slot_PistolLeft", Named("1002").transform.parent.name);
			loadout = Find<InventoryManager>();
			Assert.Same(loadout.MainPistolIdThumbnails[1001], loadout.mainPistolTextureHolder.mainTexture);
			Assert.Same(loadout.OffHandPistolIdThumbnails[1002], loadout.offhandPistolTextureHolder.mainTexture);

			Do("INVENTORY_BUTTONED(Clone) DestroyInventoryInstance");
			Do("SHOP(Clone) DestroyShopInstance");
			// Both windows close, and after 1.5 seconds neither manager can be found.
			Run(1.5f);
			Assert.Null(Find<mainInventoryManager>());
			Assert.Null(Find<LanterioShopManager>());
			NoScriptErrors();
		}

		[Fact]
		public void GoldPackIsRefusedUnpaidAndPaysOnceWhenPaid()
		{
			OpenShop();
			Do("SHOP(Clone) BankActivate");
			Assert.Equal("$ 0.99", Named("Gold1000").transform.Find("BuyButton").GetComponentInChildren<UILabel>().text);
			int gold = Gold;
			Do("STORE_MANAGER_LANTERIO BuyGoldCoins_TierOne");
			// Without a paid purchase, no gold is added and the popup reports that the purchase
			// was not made.
			Assert.Equal(gold, Gold);
			Assert.True(Named("StorePopup").activeSelf);
			Assert.Contains("not made", Named("Message").GetComponent<UILabel>().text);
			Do("tap ContinueButton");
			Assert.False(Named("StorePopup").activeSelf);

			// Only the next purchase is paid: tier one adds 1000 gold, and the tier three attempt
			// right after leaves the balance unchanged.
			OnePF.OpenIAB.TestPayNextPurchase();
			Do("STORE_MANAGER_LANTERIO BuyGoldCoins_TierOne");
			Assert.Equal(gold + 1000, Gold);
			Assert.Equal("1000 gold coins were added to your account.", Named("Message").GetComponent<UILabel>().text);
			Do("STORE_MANAGER_LANTERIO BuyGoldCoins_TierThree");
			Assert.Equal(gold + 1000, Gold);
			Do("STORE_MANAGER_LANTERIO CancelLoading");
			Assert.Equal("Purchase cancelled.", Named("Message").GetComponent<UILabel>().text);
			// After a cancel, the popup's cancel button is hidden.
			Assert.False(Named("StorePopup").transform.Find("CancelButton").gameObject.activeSelf);
			Do("SHOP(Clone) PistolsActivate");
			Do("SHOP(Clone) BankActivate");
			// Switching to pistols and back must show the bank tab again.
			Assert.True(Named("BankTab").activeSelf);
			NoScriptErrors();
		}

		[Fact]
		public void PortraitIsTakenSavedAndLoadedBack()
		{
			Boot();
			Do("LanLobby OpenPhotoMenu");
			Run(0.5f);
			Do("PlayerCustomization(Clone) RotateWebcamPortraitScreen");
			Do("PlayerCustomization(Clone) TakePhotoFromCamera");
			Run(0.5f);
			string file = Path.Combine(DataDir, "Portrait", "playerPortrait.jpg");
			byte[] jpg = File.ReadAllBytes(file);
			// A JPEG file starts with the bytes FF D8, so this checks that a real JPEG was
			// written.
			Assert.Equal(new byte[] { 0xFF, 0xD8 }, jpg.Take(2).ToArray());
			Assert.NotNull(GeneralTools.playerPortraitBig);
			Assert.True(GeneralTools.playerPortraitBig.width > 16);
			// The texture in memory must be the one the preview shows, wider than 16 pixels.
			Assert.Same(GeneralTools.playerPortraitBig, Named("GrabbedPortrait").GetComponent<UITexture>().mainTexture);
			Do("PlayerCustomization(Clone) UsePhotoAsPortrait");
			Run(0.5f);
			// Using the photo closes the customization screen.
			Assert.Null(Find<PlayerCustomizationManager>());
			NoScriptErrors();
		}

		[Fact]
		public void PricesComeOffTheirOwnCurrencyAndShortMoneyShowsThePopup()
		{
			OpenShop();
			Do("SHOP(Clone) ArmorActivate");
			int gold = Gold;
			Do("Item3001 BuyAsset");
			// Item 3001 costs 100 gold and leaves dollars untouched.
			Assert.Equal(gold - 100, Gold);
			Assert.Equal(250, Dollars);
			Do("Item2003 BuyAsset");
			Assert.Equal(250, Dollars);
			// Item 2003 is refused: dollars stay at 250, the item is not owned and the popup
			// explains why.
			Assert.Equal(0, CryptoPlayerPrefs.GetInt("2003"));
			shop_PopupInfoPanel info = Find<shop_PopupInfoPanel>();
			Assert.Equal("Not Enough Dollars", info.assetNameLabel.text);
			Assert.Equal("You do not have enough dollars to buy this item.", info.assetInfoLabel.text);
			NoScriptErrors();
		}

		[Fact]
		public void PrestigeGateBlocksUntilThePrestigeIsEarned()
		{
			OpenShop();
			int gold = Gold;
			Do("Item1003 BuyAsset");
			Assert.Equal(gold, Gold);
			Assert.Equal(0, CryptoPlayerPrefs.GetInt("1003"));
			Assert.Equal("3 Prestige", Named("PrestigeWarning").GetComponentInChildren<UILabel>().text);
			// Without 3 prestige, the purchase changes nothing, the warning shows the requirement
			// and the item's collider is off.
			Assert.False(Named("Item1003").GetComponent<Collider>().enabled);

			// Adds the prestige, then closes and reloads the shop before retrying; the item then
			// costs 400 gold.
			GeneralTools.AddPrestige(3);
			Do("SHOP(Clone) DestroyShopInstance");
			Run(1f);
			Do("MenuButtons LoadShop");
			Run(0.3f);
			Do("Item1003 BuyAsset");
			Assert.Equal(gold - 400, Gold);
			Assert.Equal(1, CryptoPlayerPrefs.GetInt("1003"));
			NoScriptErrors();
		}

		[Fact]
		public void InventoryListsOwnedItemsByCategoryAndTheHealerToggles()
		{
			OpenShop();
			Do("SHOP(Clone) ArmorActivate");
			Do("Item3002 BuyAsset");
			Do("Item2001 BuyAsset");
			// Buying item 2001 leaves a healer count of 3.
			Assert.Equal(3, CryptoPlayerPrefs.GetInt("Enc_HealerCount"));
			Do("SHOP(Clone) InstanceInventory");
			Run(0.2f);
			// Names are sorted before comparing, so the order of entries in the list does not
			// matter.
			Assert.Equal(new[] { "1001", "2099", "3002" }, Find<mainInventoryManager>().GetComponentsInChildren<inventoryEntryItem>().Select(i => i.name).OrderBy(n => n));
			Assert.Equal("AccessoryBackpack", Named("3002").GetComponentInParent<inventoryContainer>().name);
			Assert.Equal("ArmorBackpack", Named("2099").GetComponentInParent<inventoryContainer>().name);
			Assert.Equal("3", Named("Count").GetComponent<UILabel>().text);
			// No second pistol was bought in this test, so the left pistol slot stays hidden.
			Assert.False(Named("INVENTORY_BUTTONED(Clone)").transform.Find("Slot_PistolLeft").gameObject.activeSelf);

			Do("Slot_Health OpenSelectionScreen");
			Do("2099 OnClickEquip");
			Assert.True(GeneralTools.isHealerActive);
			Assert.True(moneyGuiManager.isHealerSelected);
			// Equipping and resetting the healer must set and clear both the GeneralTools flag and
			// the moneyGuiManager flag together.
			Do("2099 OnClickResetContainer");
			Assert.False(GeneralTools.isHealerActive);
			Assert.False(moneyGuiManager.isHealerSelected);
			mainInventoryManager first = Find<mainInventoryManager>();
			Do("INVENTORY_BUTTONED(Clone) InstanceShop");
			Do("Item3001 BuyAsset");
			Do("SHOP(Clone) InstanceInventory");
			// The first inventory is kept and told to refresh, so it must now list item 3001,
			// which was bought after it was built.
			first.SendChangePistolsMessage();
			Run(0.2f);
			Assert.Equal(new[] { "1001", "2099", "3001", "3002" }, first.GetComponentsInChildren<inventoryEntryItem>().Select(i => i.name).OrderBy(n => n));
			OpenShop(true);
			Do("SHOP(Clone) InstanceInventory");
			Run(0.2f);
			// The healer count of 3 must still show after a relaunch.
			Assert.Equal("3", Named("Count").GetComponent<UILabel>().text);
			NoScriptErrors();
		}
	}
}
