using UnityEngine;

namespace Host
{
	/// <summary>
	/// The shop and bank (SHOP), the inventory (INVENTORY_BUTTONED) with its item entries named by item id and the
	/// loadout thumbnails, and the portrait screen (PlayerCustomization) that the lobby's photo button opens.
	/// Buttons: SHOP(Clone) PistolsActivate / ArmorActivate / BankActivate / InstanceInventory / DestroyShopInstance;
	/// ItemNNNN BuyAsset (tap ItemNNNN shows its info); STORE_MANAGER_LANTERIO BuyGoldCoins_TierOne..TierFour /
	/// CancelLoading; INVENTORY_BUTTONED(Clone) DestroyInventoryInstance / InstanceShop / SendChangePistolsMessage;
	/// Slot_XXX OpenSelectionScreen; NNNN OnClickEquip (the loadout thumbnails follow) /
	/// OnClickResetContainer; PlayerCustomization(Clone) TakePhotoFromCamera / RotateWebcamPortraitScreen /
	/// StartCamera / UsePhotoAsPortrait / DestroyCustomizationInstance.
	/// </summary>
	public static partial class Game
	{
		/// <summary>The ids that have an inventory entry prefab (healer packs 2001/2002 show as 2099).</summary>
		static readonly int[] InventoryItems = { 1001, 1002, 1003, 2003, 2099, 3001, 3002 };

		static partial void RegisterShopPrefabs()
		{
			Engine.RegisterAsset("SHOP", Shop);
			Engine.RegisterAsset("INVENTORY_BUTTONED", Inventory);
			foreach (int id in InventoryItems)
			{
				int item = id;
				Engine.RegisterAsset(item.ToString(), () => InventoryEntry(item));
			}
			Engine.RegisterAsset("PlayerCustomization", Customization);
		}

		static GameObject Shop()
		{
			GameObject shop = Build.Obj("SHOP");
			shop.Add<TweenPosition>(t => t.enabled = false);
			shop_PopupInfoPanel info = InfoPopup(shop);
			GameObject pistols = ShopTab(shop, "PistolsTab"), armor = ShopTab(shop, "ArmorTab"), bank = ShopTab(shop, "BankTab");
			Transform pistolGrid = pistols.transform.GetChild(0), armorGrid = armor.transform.GetChild(0), bankGrid = bank.transform.GetChild(0);

			ShopItem(pistolGrid, info, 1001, "Bronco", 0, true, 0, 0.5f);
			ShopItem(pistolGrid, info, 1002, "Peacemaker", 200, false, 0, 0.7f);
			GameObject gated = ShopItem(pistolGrid, info, 1003, "Schofield", 400, true, 3, 0.9f).gameObject;
			GameObject prereq = Build.Obj("PrereqWarning", gated);
			Label(prereq, "Label");
			gated.Add<prereqChecker>(p => { p.minPrestigePrereq = 3; p.prestigeWarningGo = prereq; });
			ShopItem(pistolGrid, info, 1099, "Second Holster", 300, true, 0, -1f);
			buyAsset healer = ShopItem(armorGrid, info, 2001, "Healer Pack", 150, true, 0, -1f);
			healer.maxNumberOfBuyableAsset = 5;
			healer.boughtCountSlider = healer.gameObject.Child<UISlider>("BoughtCount");
			healer.specialAsset = true;
			healer.specialAssetId = "Enc_HealerPacksBought";
			healer.specAssetPackCountToAdd = 3;
			healer.specialPrefsEntry = "Enc_HealerCount";
			ShopItem(armorGrid, info, 2003, "Leather Vest", 500, false, 0, -1f);
			ShopItem(armorGrid, info, 3001, "Ski Mask", 100, true, 0, -1f);
			ShopItem(armorGrid, info, 3002, "Sharpshooter Glasses", 250, true, 0, -1f);
			GoldPack(bankGrid, info, 1000, 0.99f);
			GoldPack(bankGrid, info, 2500, 1.99f);
			GoldPack(bankGrid, info, 5000, 3.99f);
			GoldPack(bankGrid, info, 15000, 9.99f);

			shop.Add<LanterioShopManager>(m =>
			{
				m.pistolsTab = pistols; m.armorTab = armor; m.bankTab = bank;
				m.pistolsButton = shop.Child<UIButton>("PistolsButton");
				m.armorButton = shop.Child<UIButton>("ArmorButton");
				m.bankButton = shop.Child<UIButton>("BankButton");
				m.scrollBarPistols = shop.Child<UIScrollBar>("ScrollBarPistols");
				m.scrollBarArmors = shop.Child<UIScrollBar>("ScrollBarArmors");
				m.scrollBarAccs = shop.Child<UIScrollBar>("ScrollBarAccs");
			});

			GameObject store = Build.Obj("STORE_MANAGER_LANTERIO", shop);
			GameObject window = Build.Obj("StorePopup", store).Inactive();
			store.Add<STORE_MANAGER_LANTERIO>(s =>
			{
				s.popupWindowGo = window;
				s.messageLabel = Label(window, "Message");
				s.pleaseWaitLabel = Label(window, "PleaseWait");
				s.popupWindowButtonCollider = window.Child<BoxCollider>("ContinueButton");
				s.popupWindowButtonCollider.gameObject.Add<messageWindowSpecial>(m => m._myRoot = window);
				s.cancelButton = Build.Obj("CancelButton", window);
			});
			return shop;
		}

		/// <summary>A tab: its scroll view with the grid of entries as first child.</summary>
		static GameObject ShopTab(GameObject shop, string name)
		{
			GameObject tab = Build.Obj(name, shop);
			tab.Add<UIPanel>();
			tab.Add<UIScrollView>();
			tab.Child<UIGrid>("Grid");
			return tab;
		}

		/// <summary>An item entry "Item&lt;id&gt;": tapped it shows its info; its buy button (with the price label) sends BuyAsset.</summary>
		static buyAsset ShopItem(Transform grid, shop_PopupInfoPanel info, int id, string name, int price, bool gold, int prestige, float pistolSpeed)
		{
			GameObject e = Build.Obj("Item" + id, grid.gameObject);
			e.Add<BoxCollider>();
			GameObject button = Build.Obj("BuyButton", e);
			button.Add<BoxCollider>();
			button.Add<UISprite>();
			button.Add<UIButton>();
			Label(button, "Price");
			GameObject warning = Build.Obj("PrestigeWarning", e);
			Label(warning, "Label");
			return e.Add<buyAsset>(b =>
			{
				b.assetUniqueId = id;
				b.localizationIdKey = "item_" + id;
				b.assetPrice = price;
				b.purchaseWithDollarOrGold = gold ? buyAsset.assetPriceType.Gold : buyAsset.assetPriceType.Dollars;
				b.maxNumberOfBuyableAsset = 1;
				b.minimumPrestigeToBuy = prestige;
				b.assetBuyButton = button;
				b.minPrestigeWarning = warning;
				b.assetPriceSymbol = e.Child<UISprite>("PriceSymbol");
				b.assetNameLabel = e.Child<UILabel>("Name", l => l.text = name);
				b.assetThumbnail = e.Child<UITexture>("Thumbnail", t => t.mainTexture = new Texture2D(2, 2));
				b.infoPopupPanel = info;
				b.activeButtonColor = Color.green;
				b.notEnoughGCButtonColor = Color.grey;
				b.purchasedColor = Color.white;
				b.isPistol = pistolSpeed >= 0f;
				if (b.isPistol) b.pistolSpeed = e.Child<UISlider>("Speed", s => s.value = pistolSpeed);
			});
		}

		/// <summary>A gold pack "Gold&lt;amount&gt;": tapped it shows its info; its buy button goes to the store manager's tier.</summary>
		static void GoldPack(Transform grid, shop_PopupInfoPanel info, int amount, float price)
		{
			GameObject e = Build.Obj("Gold" + amount, grid.gameObject);
			e.Add<BoxCollider>();
			GameObject button = Build.Obj("BuyButton", e);
			Label(button, "Price");
			e.Add<buyGold>(b =>
			{
				b.goldPrice = price;
				b.goldBuyButton = button;
				b.assetNameLabel = e.Child<UILabel>("Name", l => l.text = amount + " Gold");
				b.assetThumbnail = e.Child<UITexture>("Thumbnail", t => t.mainTexture = new Texture2D(2, 2));
				b.infoPopupPanel = info;
				b.assetInfoPopupTweener = info.GetComponent<UIPlayTween>();
			});
		}

		/// <summary>The item info popup (played in by its UIPlayTween; "InfoPopup Play false" closes it).</summary>
		static shop_PopupInfoPanel InfoPopup(GameObject shop)
		{
			GameObject p = Build.Obj("InfoPopup", shop);
			Tweened(p);
			return p.Add<shop_PopupInfoPanel>(i =>
			{
				i.assetNameLabel = Label(p, "Name");
				i.assetImageHolder = p.Child<UITexture>("Image");
				i.assetInfoLabel = Label(p, "Info");
				i.assetInfoLabelPistol = Label(p, "PistolInfo");
				i.VisitBankButton = Build.Obj("VisitBankButton", p);
				i.notEnoughImg = Build.Obj("NotEnough", p);
				i.pistolSpeedStars = p.Child<UISlider>("SpeedStars");
				i.pistolIsPunch = Badge(p, "Punch");
				i.pistolIsMulti = Badge(p, "Multi");
				i.pistolNew = Badge(p, "New");
			});
		}

		static GameObject Badge(GameObject parent, string name)
		{
			GameObject b = Build.Obj(name, parent);
			b.Child<UISprite>("Base");
			b.Child<UISprite>("Highlight");
			Label(b, "Label");
			return b;
		}

		/// <summary>The inventory: three backpacks (pistols, armor, accessories) and the equipment slots, the sheriff and the loadout thumbnails.</summary>
		static GameObject Inventory()
		{
			GameObject inv = Build.Obj("INVENTORY_BUTTONED");
			inv.Add<TweenPosition>(t => t.enabled = false);
			inventoryContainer pistols = Backpack(inv, "PistolBackpack"), armor = Backpack(inv, "ArmorBackpack"), accs = Backpack(inv, "AccessoryBackpack");
			Slot(inv, "Slot_PistolRight", "Acc_PistolRight", pistols);
			GameObject offhand = Slot(inv, "Slot_PistolLeft", "Acc_PistolLeft", pistols);
			Slot(inv, "Slot_Armor", "Acc_bodyArmor", armor);
			Slot(inv, "Slot_Health", "Acc_Health", armor);
			Slot(inv, "Slot_Head", "Acc_head", accs);
			Slot(inv, "Slot_Eyes", "Acc_Eyes", accs);
			inv.Add<mainInventoryManager>(m =>
			{
				m.offhandPistolContainer = offhand;
				m.offhandPistolNoneImg = Build.Obj("OffhandNone", inv);
				m.invPistolTabGrid = pistols.gameObject;
				m.invArmorTabGrid = armor.gameObject;
				m.invAccesoryTabGrid = accs.gameObject;
				m.sheriffModel = Build.Obj("Sheriff", inv);
			});
			inv.Add<inventoryController>();

			GameObject loadout = Build.Obj("Loadout", inv, "INVENTORYMANAGER");
			loadout.Add<InventoryManager>(m =>
			{
				m.MainPistolIdThumbnails = Thumbnails(1001, 1002, 1003);
				m.OffHandPistolIdThumbnails = Thumbnails(1001, 1002, 1003);
				m.headExtrasIdThumbnails = Thumbnails(3001, 3002);
				m.protectionThumbnails = Thumbnails(2003);
				m.mainPistolTextureHolder = loadout.Child<UITexture>("MainPistol");
				m.offhandPistolTextureHolder = loadout.Child<UITexture>("OffhandPistol");
				m.extrasTextureHolder = loadout.Child<UITexture>("Extras");
				m.protectionTextureHolder = loadout.Child<UITexture>("Protection");
				m.secondHolsterButton = Build.Obj("SecondHolsterButton", loadout);
				m.offhandPistolButton = Build.Obj("OffhandPistolButton", loadout);
			});
			return inv;
		}

		/// <summary>Thumbnails indexed by the saved item id itself (0 = none), as InventoryManager reads them.</summary>
		static Texture2D[] Thumbnails(params int[] ids)
		{
			Texture2D[] t = new Texture2D[4000];
			t[0] = new Texture2D(2, 2);
			foreach (int id in ids) t[id] = new Texture2D(2, 2);
			return t;
		}

		/// <summary>A backpack: the list its slots open (played in by its UIPlayTween), entries laid out in its scroll view's table.</summary>
		static inventoryContainer Backpack(GameObject inv, string name)
		{
			GameObject b = Build.Obj(name, inv);
			Tweened(b);
			GameObject view = Build.Obj("ScrollView", b);
			view.Add<UIPanel>();
			UIScrollView sv = view.Add<UIScrollView>();
			UITable table = view.Child<UITable>("Table");
			return b.Add<inventoryContainer>(c => { c._myBackpackScrollView = sv; c.reparentTarget = table.transform; });
		}

		static GameObject Slot(GameObject inv, string name, string prefsKey, inventoryContainer backpack)
		{
			return inv.Child<assetContainer>(name, a => { a.playerPrefsEntryId = prefsKey; a._myBackpackScrollView = backpack._myBackpackScrollView; }).gameObject;
		}

		/// <summary>An inventory entry, named by its item id.</summary>
		static GameObject InventoryEntry(int id)
		{
			GameObject e = Build.Obj(id.ToString());
			GameObject name = Label(e, "Name").gameObject;
			e.Add<inventoryEntryItem>(i =>
			{
				i.assetIdNumber = id;
				i.backgroundSprite = e.Child<UISprite>("Background").gameObject;
				i.hiddenInContainer = new[] { name };
				i.resetButton = Build.Obj("ResetButton", e);
				if (id == 2099)
				{
					i.itemCountAvailable = 0;
					i.itemCountLabel = Label(e, "Count");
				}
			});
			return e;
		}

		/// <summary>The portrait screen: the camera picture in front of the UI camera, the grabbed portrait and the three buttons.</summary>
		static GameObject Customization()
		{
			GameObject c = Build.Obj("PlayerCustomization");
			UIPlayTween tween = Tweened(c);
			c.Add<PlayerCustomizationManager>(p =>
			{
				p.cameraScreen = c.Child<UITexture>("CameraScreen", t => { t.width = t.height = 400; t.transform.localPosition = new Vector3(0f, 0f, 624f); });
				p.grabbedPortraitScreen = c.Child<UITexture>("GrabbedPortrait");
				p._myTweener = tween;
				p.TakePhotoButton = c.Child<UIButton>("TakePhotoButton");
				p.ActivateCameraButton = c.Child<UIButton>("ActivateCameraButton");
				p.usePhotoButton = c.Child<UIButton>("UsePhotoButton");
			});
			return c;
		}
	}
}
