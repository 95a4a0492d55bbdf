using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using OnePF;
#if UNITY_ANDROID
using OnePF;
#endif

public class STORE_MANAGER_LANTERIO : MonoBehaviour {

	private const string SKU_BH_ONETHOUSANDGC = "BH_ONETHOUSANDGC";
	private const string SKU_BH_TWOHALFTHOUSANDGC = "BH_TWOHALFTHOUSANDGC";
	private const string SKU_BH_FIVETHOUSANDGC = "BH_FIVETHOUSANDGC";
	private const string SKU_BH_PREMIUMGOLDCOINS = "BH_PREMIUMGOLDCOINS";

	const string googlePlayPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
	const string slidemePublicKey = "YOUR_SLIDEME_PUBLIC_KEY";


	



	public GameObject popupWindowGo;
	public UILabel messageLabel;
	public Collider popupWindowButtonCollider;
	public UILabel pleaseWaitLabel;


	bool purchasingInPlace;
	public GameObject cancelButton;



	private void Awake(){

		purchasingInPlace = false;
		cancelButton.SetActive(false);

		OpenIABEventManager.billingSupportedEvent += OnBillingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += OnBillingNotSupportedEvent;

		OpenIABEventManager.consumePurchaseSucceededEvent += OnConsumeSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += OnConsumeFailedEvent;

		OpenIABEventManager.purchaseSucceededEvent += OnPurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent += OnConsumePurchaseFailed;

		OpenIAB.mapSku(SKU_BH_ONETHOUSANDGC, OpenIAB_iOS.STORE, SKU_BH_ONETHOUSANDGC);
		OpenIAB.mapSku(SKU_BH_TWOHALFTHOUSANDGC, OpenIAB_iOS.STORE, SKU_BH_TWOHALFTHOUSANDGC);
		OpenIAB.mapSku(SKU_BH_FIVETHOUSANDGC, OpenIAB_iOS.STORE, SKU_BH_FIVETHOUSANDGC);
		OpenIAB.mapSku(SKU_BH_PREMIUMGOLDCOINS, OpenIAB_iOS.STORE, SKU_BH_PREMIUMGOLDCOINS);

		

		OpenIAB.mapSku(SKU_BH_ONETHOUSANDGC, OpenIAB_Android.STORE_GOOGLE, "bh_onethousandgc");
		OpenIAB.mapSku(SKU_BH_TWOHALFTHOUSANDGC, OpenIAB_Android.STORE_GOOGLE, "bh_twohalfthousandgc");
		OpenIAB.mapSku(SKU_BH_FIVETHOUSANDGC, OpenIAB_Android.STORE_GOOGLE, "bh_fivethousandgc");
		OpenIAB.mapSku(SKU_BH_PREMIUMGOLDCOINS, OpenIAB_Android.STORE_GOOGLE, "bh_premiumgoldcoins");
		
		
		OpenIAB.mapSku(SKU_BH_ONETHOUSANDGC, OpenIAB_Android.STORE_AMAZON, "com.Lanterio.BountyHunt.amazon.SKU_BH_ONETHOUSANDGC");
		OpenIAB.mapSku(SKU_BH_TWOHALFTHOUSANDGC, OpenIAB_Android.STORE_AMAZON, "com.Lanterio.BountyHunt.amazon.SKU_BH_TWOANDHALFTHOUSANDGC");
		OpenIAB.mapSku(SKU_BH_FIVETHOUSANDGC, OpenIAB_Android.STORE_AMAZON, "com.Lanterio.BountyHunt.amazon.SKU_BH_FIVETHOUSANDGC");
		OpenIAB.mapSku(SKU_BH_PREMIUMGOLDCOINS, OpenIAB_Android.STORE_AMAZON, "com.Lanterio.BountyHunt.amazon.SKU_BH_PREMIUMGOLDCOINS");

		OpenIAB.mapSku(SKU_BH_ONETHOUSANDGC, OpenIAB_Android.STORE_SLIDEME, "bh_onethousandgc");
		OpenIAB.mapSku(SKU_BH_TWOHALFTHOUSANDGC, OpenIAB_Android.STORE_SLIDEME, "bh_twohalfthousandgc");
		OpenIAB.mapSku(SKU_BH_FIVETHOUSANDGC, OpenIAB_Android.STORE_SLIDEME, "bh_fivethousandgc");
		OpenIAB.mapSku(SKU_BH_PREMIUMGOLDCOINS, OpenIAB_Android.STORE_SLIDEME, "bh_premiumgoldcoins");

	}


	private void OnDestroy() {
		
		purchasingInPlace=false;
		
		
		OpenIABEventManager.billingSupportedEvent -= OnBillingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= OnBillingNotSupportedEvent;
		
		OpenIABEventManager.consumePurchaseSucceededEvent -= OnConsumeSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= OnConsumeFailedEvent;
		
		OpenIABEventManager.purchaseSucceededEvent -= OnPurchaseSucceded;
		OpenIABEventManager.purchaseFailedEvent -= OnConsumePurchaseFailed;
		
	}
	
	public void OnBillingSupportedEvent() {

		purchasingInPlace=false;
	
		if(Debug.isDebugBuild)
			Debug.Log("Billing is supported");
	}
	
	
	private void OnBillingNotSupportedEvent(string error) {

		purchasingInPlace=false;
	
		if(Debug.isDebugBuild)
			Debug.Log("Billing not supported: " + error);
	}


	private void OnPurchaseSucceded(OnePF.Purchase purchase) {

		if(Debug.isDebugBuild)
			Debug.Log("OnPurchaseSucceded: " + purchase.Sku);

		purchasingInPlace = false;

		switch (purchase.Sku) {
	
			case SKU_BH_ONETHOUSANDGC:
				GeneralTools.AddGoldCoinsToAccount (1000);
				OpenIAB.consumeProduct (purchase);
				this.popupWindowGo.SetActive (true);
				messageLabel.text=I2.Loc.ScriptLocalization.Get("store_1000");
				if (Debug.isDebugBuild) Debug.Log ("purchased 1000 gc");
				break;
		
			case SKU_BH_TWOHALFTHOUSANDGC:
				GeneralTools.AddGoldCoinsToAccount (2500);
				OpenIAB.consumeProduct (purchase);
				this.popupWindowGo.SetActive (true);
				messageLabel.text=I2.Loc.ScriptLocalization.Get("store_2500");
				if (Debug.isDebugBuild) Debug.Log ("purchased 2500 gc");
				break;
		
			case SKU_BH_FIVETHOUSANDGC:
				GeneralTools.AddGoldCoinsToAccount (5000);
				OpenIAB.consumeProduct (purchase);
				this.popupWindowGo.SetActive (true);
				messageLabel.text=I2.Loc.ScriptLocalization.Get("store_5000");
				if (Debug.isDebugBuild) Debug.Log ("purchased 5000 gc");
				break;
		
			case SKU_BH_PREMIUMGOLDCOINS:
				GeneralTools.AddGoldCoinsToAccount (15000);
				OpenIAB.consumeProduct (purchase);
				this.popupWindowGo.SetActive (true);
				messageLabel.text=I2.Loc.ScriptLocalization.Get("store_15000");
				if (Debug.isDebugBuild) Debug.Log ("purchased 15000 gc");
				break;
		
			default:
				if (Debug.isDebugBuild)
					Debug.Log ("UnknownSKU:" + purchase.Sku);
				break;
		}
	}

	
	
	private void OnConsumePurchaseFailed(int errorCode, string error) {

		purchasingInPlace = false;

		if(Debug.isDebugBuild)
			Debug.Log("Consume purchase failed: " + error);

		this.popupWindowGo.SetActive(true);
		messageLabel.text=error;

	}
	
	
	public void OnConsumeSucceededEvent(OnePF.Purchase purchase) {

		if(Debug.isDebugBuild)
			Debug.Log("Consume purchase success: Player can purchase one more ");
	}
	
	public void OnConsumeFailedEvent(string errorMsg) {

		this.popupWindowGo.SetActive(true);
		messageLabel.text=errorMsg;

	}


	public void BuyGoldCoins_TierOne()
	{
		purchasingInPlace=true;
		StartCoroutine("showPurchasingScreen");
		OpenIAB.purchaseProduct(SKU_BH_ONETHOUSANDGC);
	}
	
	public void BuyGoldCoins_TierTwo()
	{
		purchasingInPlace=true;
		StartCoroutine("showPurchasingScreen");
		OpenIAB.purchaseProduct(SKU_BH_TWOHALFTHOUSANDGC);
	}


	public void BuyGoldCoins_TierThree()
	{
		purchasingInPlace=true;
		StartCoroutine("showPurchasingScreen");
		OpenIAB.purchaseProduct(SKU_BH_FIVETHOUSANDGC);
	}

	public void BuyGoldCoins_TierFour()
	{
		purchasingInPlace=true;
		StartCoroutine("showPurchasingScreen");
		OpenIAB.purchaseProduct(SKU_BH_PREMIUMGOLDCOINS);
	}


	IEnumerator showPurchasingScreen()
	{
		while(purchasingInPlace)
		{
			if(!cancelButton.activeSelf){cancelButton.SetActive(true);}
			popupWindowButtonCollider.enabled=false;
			this.popupWindowGo.SetActive(true);
			pleaseWaitLabel.text= I2.Loc.ScriptLocalization.Get("pleaseWait");
			messageLabel.text=I2.Loc.ScriptLocalization.Get("store_connecting");
			yield return null;
		}

		cancelButton.SetActive(false);
		pleaseWaitLabel.text= I2.Loc.ScriptLocalization.Get("ClickToContinue");
		popupWindowButtonCollider.enabled=true;
	    yield break;
	}


	public void CancelLoading()
	{
		purchasingInPlace=false;
		messageLabel.text=I2.Loc.ScriptLocalization.Get("store_cancelled");
	}




}
