/*
 * Fills a shop popup with an asset's name, thumbnail and description. The four-argument ShowInfo
 * handles plain assets: its text goes to assetInfoLabel and the pistol widgets are hidden. The
 * eight-argument overload puts the text in the pistol label, shows the speed stars and the punch,
 * multi and new badges, and lights or dims each badge according to its flag. Both overloads show
 * or hide the bank button and the not-enough image together from bankQuestion.
 */
using UnityEngine;

public class shop_PopupInfoPanel : MonoBehaviour
{
    public UILabel assetNameLabel;
    public UITexture assetImageHolder;
    public UILabel assetInfoLabel;
    public UILabel assetInfoLabelPistol;
    public GameObject VisitBankButton;
    public GameObject notEnoughImg;
    public UISlider pistolSpeedStars;
    public GameObject pistolIsPunch;
    public GameObject pistolIsMulti;
    public GameObject pistolNew;

    public void ShowInfo(string assetName, Texture assetThmb, string assetInfo, bool bankQuestion)
    {
        VisitBankButton.SetActive(bankQuestion);
        notEnoughImg.SetActive(bankQuestion);
        assetNameLabel.text = assetName;
        assetImageHolder.mainTexture = assetThmb;
        assetInfoLabel.text = assetInfo;
        // Cleared so that text from an earlier pistol popup does not stay visible.
        assetInfoLabelPistol.text = string.Empty;
        //disableing the pistol stuffs
        pistolSpeedStars.gameObject.SetActive(false);
        pistolIsPunch.SetActive(false);
        pistolIsMulti.SetActive(false);
        pistolNew.SetActive(false);
    }

    public void ShowInfo(string assetName, Texture assetThmb, string assetInfo, bool bankQuestion, float speedStarsValue, bool isPunch, bool isMulti, bool isReserved)
    {
        VisitBankButton.SetActive(bankQuestion);
        notEnoughImg.SetActive(bankQuestion);
        assetNameLabel.text = assetName;
        assetImageHolder.mainTexture = assetThmb;
        // Cleared so that a plain asset's description does not remain under the pistol text.
        assetInfoLabel.text = string.Empty;
        assetInfoLabelPistol.text = assetInfo;
        //enableing the pistol stuffs
        pistolSpeedStars.gameObject.SetActive(true);
        pistolIsPunch.SetActive(true);
        pistolIsMulti.SetActive(true);
        pistolNew.SetActive(true);
        pistolSpeedStars.value = speedStarsValue;
        //punch
        if (isPunch == true)
        {
            // Each badge needs at least two UISprite components on itself or its children, plus a
            // UILabel. When the flag is true, all of them are fully opaque. When it is false, the
            // first sprite drops to half alpha and the second sprite and the label are hidden.
            pistolIsPunch.GetComponentsInChildren<UISprite>()[0].alpha = 1f;
            pistolIsPunch.GetComponentsInChildren<UISprite>()[1].alpha = 1f;
            pistolIsPunch.GetComponentInChildren<UILabel>().alpha = 1f;
        }
        else
        {
            pistolIsPunch.GetComponentsInChildren<UISprite>()[0].alpha = 0.5f;
            pistolIsPunch.GetComponentsInChildren<UISprite>()[1].alpha = 0f;
            pistolIsPunch.GetComponentInChildren<UILabel>().alpha = 0f;
        }
        //multi
        if (isMulti == true)
        {
            pistolIsMulti.GetComponentsInChildren<UISprite>()[0].alpha = 1f;
            pistolIsMulti.GetComponentsInChildren<UISprite>()[1].alpha = 1f;
            pistolIsMulti.GetComponentInChildren<UILabel>().alpha = 1f;
        }
        else
        {
            pistolIsMulti.GetComponentsInChildren<UISprite>()[0].alpha = 0.5f;
            pistolIsMulti.GetComponentsInChildren<UISprite>()[1].alpha = 0f;
            pistolIsMulti.GetComponentInChildren<UILabel>().alpha = 0f;
        }
        //isreserved
        if (isReserved == true)
        {
            pistolNew.GetComponentsInChildren<UISprite>()[0].alpha = 1f;
            pistolNew.GetComponentsInChildren<UISprite>()[1].alpha = 1f;
            pistolNew.GetComponentInChildren<UILabel>().alpha = 1f;
        }
        else
        {
            pistolNew.GetComponentsInChildren<UISprite>()[0].alpha = 0.5f;
            pistolNew.GetComponentsInChildren<UISprite>()[1].alpha = 0f;
            pistolNew.GetComponentInChildren<UILabel>().alpha = 0f;
        }
    }
}
