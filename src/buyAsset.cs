/*
 * Runs one shop item. Start sets the price symbol, the localized description and the prestige
 * gate. StartActualAsset colours or hides the buy button based on the purchase count kept in
 * CryptoPlayerPrefs under assetUniqueId. OnClick shows an info popup. BuyAsset charges gold or
 * dollars, updates the stored counts, then calls StartAssets on the parent LanterioShopManager.
 */
using UnityEngine;
using I2.Loc;

public class buyAsset : MonoBehaviour {
	public bool isPistol;
	public bool pistolPunch;
	public bool pistolMulti;
	public UISlider pistolSpeed;
	public enum assetPriceType {Gold , Dollars};
	public assetPriceType purchaseWithDollarOrGold;
	public UISprite assetPriceSymbol;
	public UITexture assetThumbnail;
	public UILabel assetNameLabel;
	public string assetInformation = string.Empty;
	public int assetUniqueId;
	public int maxNumberOfBuyableAsset = 2;
	public int assetPrice = 100;	
	public GameObject assetBuyButton;
	public UIButton buyButtonSprite;
	public UILabel buyButtonPriceLabel;
	public Color activeButtonColor;
	public Color notEnoughGCButtonColor;
	public Color purchasedColor;
	public shop_PopupInfoPanel infoPopupPanel;
	private UIPlayTween assetInfoPopup;
	private LanterioShopManager shopController;
	public UISlider boughtCountSlider;
	public bool specialAsset;
	public string specialAssetId = string.Empty;
	public int specAssetPackCountToAdd = 1;
	public string specialPrefsEntry = string.Empty;
	
	public int minimumPrestigeToBuy;
	public GameObject minPrestigeWarning;
	private UILabel minPrestigeLabel;
	private int currentPrestigeCached;
	private bool notEnoughPrestige;
	
	public string localizationIdKey =  string.Empty;
	
	public Collider buyButtonCollider;
	
	void Start() {
		buyButtonCollider = assetBuyButton.GetComponent<Collider>();
	
		// A non-null key is looked up with ScriptLocalization, and the result replaces
		// assetInformation.
		if (localizationIdKey != null) {
			assetInformation = ScriptLocalization.Get(localizationIdKey);
		} else {
			Debug.LogWarning("No translation ID found!");
		}
		
		// setup asset price symbol
		
		switch(purchaseWithDollarOrGold) {
			
		case assetPriceType.Gold :
			assetPriceSymbol.spriteName = "goldCoinsGui";
			break;
			
		case assetPriceType.Dollars :
			assetPriceSymbol.spriteName = "dollarSymbol";
			break;
			
		}
		
		// The collider is enabled here and may be disabled again by the prestige check below.
		buyButtonCollider.enabled = true;
		
		shopController = GetComponentInParent<LanterioShopManager>();
		
		// The first run stores 0, so later reads of the count find the key.
		if (!CryptoPlayerPrefs.HasKey(assetUniqueId.ToString())) {
			CryptoPlayerPrefs.SetInt(assetUniqueId.ToString() , 0);
		}
		
		// buyButtonSprite and the price label are fetched only when the button is active at this
		// point, which is why later code checks buyButtonSprite for null.
		if (assetBuyButton.activeSelf) {
			buyButtonSprite = assetBuyButton.GetComponent<UIButton>();
			buyButtonPriceLabel = assetBuyButton.GetComponentInChildren<UILabel>();
			
			buyButtonPriceLabel.text = assetPrice.ToString();
		}

		
		minPrestigeLabel = minPrestigeWarning.GetComponentInChildren<UILabel>();
			
		currentPrestigeCached = CryptoPlayerPrefs.GetInt("Enc_Prestige");
		
		// Below the stored prestige minimum, the warning shows text such as "5 Prestige" and the
		// collider is turned off. notEnoughPrestige also blocks BuyAsset.
		if (currentPrestigeCached < minimumPrestigeToBuy) {
			minPrestigeWarning.SetActive(true);
			if (minPrestigeLabel != null) {
				minPrestigeLabel.text = minimumPrestigeToBuy + " Prestige";
			}
			notEnoughPrestige = true;
			buyButtonCollider.enabled = false;
		} else {
			minPrestigeWarning.SetActive(false);
			notEnoughPrestige = false;
		}
		
		StartActualAsset();
	}
	
	public void StartActualAsset() {
		int boughtCount = CryptoPlayerPrefs.GetInt(assetUniqueId.ToString());
		
		// boughtCountSlider is updated only when more than one copy can be bought, so
		// single-purchase items skip it.
		if (maxNumberOfBuyableAsset > 1) {		
			boughtCountSlider.value = GeneralTools.Remap((float) boughtCount , 0f , maxNumberOfBuyableAsset , 0 , 1);
		}
		
		
		// Once the count reaches maxNumberOfBuyableAsset the button is hidden; BuyAsset itself
		// does not check this limit.
		if (boughtCount < maxNumberOfBuyableAsset) {
			assetBuyButton.SetActive(true);
			
			switch (purchaseWithDollarOrGold) {
				case assetPriceType.Gold :
					// The pressed colour is purchasedColor in both branches; only the default and
					// hover colours show whether funds and prestige suffice.
					if (GeneralTools.isBankGoldCoinEnough(assetPrice) && !notEnoughPrestige) {
						if (buyButtonSprite !=null) {
							buyButtonSprite.defaultColor = activeButtonColor;
							buyButtonSprite.hover = activeButtonColor;
							buyButtonSprite.pressed = purchasedColor;
						}
					} else {
						if (buyButtonSprite !=null) {
							buyButtonSprite.defaultColor = notEnoughGCButtonColor;
							buyButtonSprite.hover = notEnoughGCButtonColor;
							buyButtonSprite.pressed = purchasedColor;
						}
					} 

				break;
			
				case assetPriceType.Dollars :
					if (GeneralTools.isBankDollarEnough(assetPrice) && !notEnoughPrestige) {
						if (buyButtonSprite !=null) {
							buyButtonSprite.defaultColor = activeButtonColor;
							buyButtonSprite.hover = activeButtonColor;
							buyButtonSprite.pressed = purchasedColor;
						}
					} else {
						if (buyButtonSprite !=null) {
							buyButtonSprite.defaultColor = notEnoughGCButtonColor;
							buyButtonSprite.hover = notEnoughGCButtonColor;
							buyButtonSprite.pressed = purchasedColor;
						}
					} 

				break;
			}
		} else {	
			assetBuyButton.SetActive(false);
		}
	}
	
	void OnClick() {
		
		
		if (isPistol) {
			// Pistols also pass their speed slider value and their punch and multi flags to the
			// popup.
			infoPopupPanel.ShowInfo(assetNameLabel.text , assetThumbnail.mainTexture , assetInformation , false , pistolSpeed.value , pistolPunch , pistolMulti , false); 

			
			assetInfoPopup = infoPopupPanel.gameObject.GetComponent<UIPlayTween>();
			assetInfoPopup.Play(true);
		} else {
			
			infoPopupPanel.ShowInfo(assetNameLabel.text , assetThumbnail.mainTexture , assetInformation , false); 

			
			
			assetInfoPopup = infoPopupPanel.gameObject.GetComponent<UIPlayTween>();
			assetInfoPopup.Play(true);
		}
	}
	
	public void BuyAsset() {
		switch (purchaseWithDollarOrGold) {
			case assetPriceType.Gold :
				if (GeneralTools.isBankGoldCoinEnough(assetPrice) && !notEnoughPrestige) {
					GeneralTools.purchaseAssetWithGold(assetPrice);
					
					int boughtCount = CryptoPlayerPrefs.GetInt(assetUniqueId.ToString());
					if (!specialAsset) {
						// Example: a normal item bought once before goes from 1 to 2.
						CryptoPlayerPrefs.SetInt(assetUniqueId.ToString() , (1 +boughtCount));
					} else {
						// For special assets the increment is stored under specialAssetId. The
						// asset's own count and specialPrefsEntry are both set to
						// specAssetPackCountToAdd rather than incremented.
						CryptoPlayerPrefs.SetInt(specialAssetId.ToString() , (1 + boughtCount));
						CryptoPlayerPrefs.SetInt(assetUniqueId.ToString() , specAssetPackCountToAdd);
						CryptoPlayerPrefs.SetInt(specialPrefsEntry , specAssetPackCountToAdd);
					}
				} else {
					infoPopupPanel.ShowInfo(ScriptLocalization.Get("NotEnoughGoldTitle") ,assetThumbnail.mainTexture , ScriptLocalization.Get("NotEnoughGoldDesc") , true); 
					assetInfoPopup = infoPopupPanel.gameObject.GetComponent<UIPlayTween>();
					assetInfoPopup.Play(true);
				}
			break;
			
			case assetPriceType.Dollars :
				if (GeneralTools.isBankDollarEnough(assetPrice) && !notEnoughPrestige) {
					GeneralTools.purchaseAssetWithDollar(assetPrice);
					
					int boughtCount = CryptoPlayerPrefs.GetInt(assetUniqueId.ToString());
					if (!specialAsset) {
						CryptoPlayerPrefs.SetInt(assetUniqueId.ToString() , (1 + boughtCount));
					} else {
						CryptoPlayerPrefs.SetInt(specialAssetId.ToString() , (1 + boughtCount));
						CryptoPlayerPrefs.SetInt(assetUniqueId.ToString() , specAssetPackCountToAdd);
						CryptoPlayerPrefs.SetInt(specialPrefsEntry , specAssetPackCountToAdd);
					}
				} else {
					infoPopupPanel.ShowInfo(ScriptLocalization.Get("NotEnoughDollarTitle") ,assetThumbnail.mainTexture , ScriptLocalization.Get("NotEnoughDollarsDesc") , false); 
					assetInfoPopup = infoPopupPanel.gameObject.GetComponent<UIPlayTween>();
					assetInfoPopup.Play(true);
				}
			break;
		}
		
		
		
			
		// Called after every attempt, whether it succeeded or not.
		shopController.StartAssets();
		
		
	}
	
	
}
