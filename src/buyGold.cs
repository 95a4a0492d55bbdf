/*
 * Shows a gold pack's price and its info popup. StartActualAsset must be called from outside to
 * fill the price label, since Start does nothing.
 */
using UnityEngine;

public class buyGold : MonoBehaviour {
	public UITexture assetThumbnail;
	public UILabel assetNameLabel;
	public string assetInformation = string.Empty;
	
	public float goldPrice = 0.99f;
	public string goldUniqueId = string.Empty;
	
	public GameObject goldBuyButton;
	private UILabel buyButtonPriceLabel;
	public shop_PopupInfoPanel infoPopupPanel;
	public UIPlayTween assetInfoPopupTweener;
	
	void Start () {
	}
	
	public void StartActualAsset() {
		buyButtonPriceLabel = goldBuyButton.GetComponentInChildren<UILabel>();
		// Example: a goldPrice of 0.99 shows "$ 0.99".
		buyButtonPriceLabel.text = "$ " + goldPrice.ToString();
	}
	
	void OnClick() {
		infoPopupPanel.ShowInfo(assetNameLabel.text , assetThumbnail.mainTexture , assetInformation , false); 
		assetInfoPopupTweener.Play(true);
	}
	
	public void BuyGold() {
	}
}
