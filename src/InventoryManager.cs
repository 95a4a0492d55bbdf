/*
 * Shows the player's saved loadout. On Start it chooses between two buttons from a stored holster
 * flag. It then reads four stored item ids and uses each one as an index into its thumbnail array
 * to set the matching UI texture.
 */
using UnityEngine;

public class InventoryManager : MonoBehaviour
{

    int currentMainPistolId;
    int currentOffHandPistolId;
    int headExtrasId;
    int protectionId;
    public Texture2D[] MainPistolIdThumbnails;
    public Texture2D[] OffHandPistolIdThumbnails;
    public Texture2D[] headExtrasIdThumbnails;
    public Texture2D[] protectionThumbnails;


    public UITexture mainPistolTextureHolder;
    public UITexture offhandPistolTextureHolder;
    public UITexture extrasTextureHolder;
    public UITexture protectionTextureHolder;

    public GameObject secondHolsterButton;
    public GameObject offhandPistolButton;

    void Start()
    {
        // Any positive stored value counts as having the second holster; a missing key reads as 0,
        // so the holster button shows instead.
        if (PlayerPrefs.GetInt("OffhandHolster") > 0)
        {
            secondHolsterButton.SetActive(false);
            offhandPistolButton.SetActive(true);

        }
        else
        {
            secondHolsterButton.SetActive(true);
            offhandPistolButton.SetActive(false);
        }
        AssignTextureActual();
    }

    public void ActivateSecondHolster()
    {
        secondHolsterButton.SetActive(false);
        offhandPistolButton.SetActive(true);
    }

    public void AssignTextureActual()
    {

        // GET WEAPON AND ACC ID SETTINGS
        currentMainPistolId = PlayerPrefs.GetInt("Acc_PistolRight");
        currentOffHandPistolId = PlayerPrefs.GetInt("Acc_PistolLeft");
        headExtrasId = PlayerPrefs.GetInt("Acc_head");
        protectionId = PlayerPrefs.GetInt("Acc_bodyArmor");


        // Each stored id must be a valid index into its array; an unset key yields 0, the first
        // thumbnail.
        mainPistolTextureHolder.mainTexture = MainPistolIdThumbnails[currentMainPistolId];
        offhandPistolTextureHolder.mainTexture = OffHandPistolIdThumbnails[currentOffHandPistolId];
        extrasTextureHolder.mainTexture = headExtrasIdThumbnails[headExtrasId];
        protectionTextureHolder.mainTexture = protectionThumbnails[protectionId];
    }
}
