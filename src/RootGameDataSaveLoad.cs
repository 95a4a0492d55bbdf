/*
 * Restores the player's saved state at startup. It starts loading the portrait image, finds
 * quality-level indices by name, sets up in-app billing for one store chosen by the release flags,
 * then runs StartActual. StartActual applies the quality choice, seeds defaults on the first run
 * or counts the launch otherwise, grants up to two one-time gold gifts, shows a one-time tutorial
 * arrow, flags premium users and picks the language. Values go to PlayerPrefs, with money and
 * progress kept through CryptoPlayerPrefs under Enc_ keys. The portrait ends up in
 * GeneralTools.playerPortraitBig for other screens.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using OnePF;
using System.IO;
using I2.Loc;

public class RootGameDataSaveLoad : MonoBehaviour
{

    public int PlayerStartingDollar = 250;
    public int PlayerStartingGoldCoin = 500;
    public int PlayerStartingPrestige = 0;
    public UILabel goldCoinLabel;
    public UILabel dollarsLabel;
    private int oldCoinAmount = 0;
    public TweenPosition visitBankScreenQuestion;
    public TweenPosition thankYouScreenPopup;

    int PlayersCurrentStoryLevel = 1;
    
    /// <summary>
    /// Indices into QualitySettings.names found in Start; -1 means no matching name was found.
    /// </summary>
    private int lowLevel = -1;
    private int medLevel = -1;
    private int highLevel = -1;


    public bool isAmazonStoreReleaseLanterio = false;
    public bool isSlidemeStoreRelease = false;
  
    string[] qualitySettingNames;
    private const string googlePlayPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
    private const string slidemePublicKey = "YOUR_SLIDEME_PUBLIC_KEY";
    
    string portraitDirectory;
    string PlayerPortraitImage;
    WWW fileReq;
    Texture2D playerPortraitBig;
    public GameObject RootNGUIforInstances;


    void Start()
    {

        LoadImage();
        // Runs before StartActual, which passes these indices on through DecideQualityOnPlatform.
        qualitySettingNames = QualitySettings.names;
        for(int i=0; i<qualitySettingNames.Length; i++)
        {
            if(qualitySettingNames[i].Contains("lanterioReallyLow"))
            {
                lowLevel = i;
            }
            else if(qualitySettingNames[i].Contains("lanterioLow"))
            {
                medLevel = i;
            }
            else if(qualitySettingNames[i].Contains("lanterioGood"))
            {
                highLevel = i;
            }
        }

        OnePF.Options options = new OnePF.Options();
        // Inventory is not checked on init.
        options.checkInventory = false;
        options.verifyMode = OptionsVerifyMode.VERIFY_ONLY_KNOWN;

        // Each branch limits billing to a single store and searches the installer first. Only the
        // SlideMe and Google Play branches supply a store key, and Google Play is used when
        // neither flag is set.
        if (isAmazonStoreReleaseLanterio)
        {
            options.prefferedStoreNames = new string[] {OnePF.OpenIAB_Android.STORE_AMAZON };
            options.availableStoreNames = new string[] { OnePF.OpenIAB_Android.STORE_AMAZON };
            options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
        }
        else
        {
            if(isSlidemeStoreRelease)
            {
                options.prefferedStoreNames = new string[] {OnePF.OpenIAB_Android.STORE_SLIDEME };

                options.storeKeys = new Dictionary<string, string> { { OnePF.OpenIAB_Android.STORE_SLIDEME, slidemePublicKey } };
                options.availableStoreNames = new string[] { OnePF.OpenIAB_Android.STORE_SLIDEME};
            
                options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
			}
			else
			{
                options.prefferedStoreNames = new string[] { OnePF.OpenIAB_Android.STORE_GOOGLE };

                options.storeKeys = new Dictionary<string, string> { { OnePF.OpenIAB_Android.STORE_GOOGLE, googlePlayPublicKey } };
                options.availableStoreNames = new string[] {OnePF.OpenIAB_Android.STORE_GOOGLE};
                options.storeSearchStrategy = SearchStrategy.INSTALLER_THEN_BEST_FIT;
			}
        }

        OnePF.OpenIAB.init(options);

        StartActual();



    }
    public void StartActual()
    {
        // Stored on every start, before any other data is read or written.
        PlayerPrefs.SetInt("BH_GameVersion", 112);

        DecideQualityOnPlatform();

        // GamePlayCount is written last in the first-run branch, so its absence marks a first run
        // and the defaults below are seeded once.
        if (!PlayerPrefs.HasKey("GamePlayCount"))
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Entries of playerprefs not found. Since this is the first run of the game creating the keys");
            }
            CryptoPlayerPrefs.SetInt("Enc_PlayersDollar", PlayerStartingDollar);
            CryptoPlayerPrefs.SetInt("Enc_GC", PlayerStartingGoldCoin);
            CryptoPlayerPrefs.SetInt("Enc_Prestige",PlayerStartingPrestige);

            // for first time play back story level starts at 1
            CryptoPlayerPrefs.SetInt("Enc_currLevel", 1);
            // set Bronco head skin as current one
            CryptoPlayerPrefs.SetInt("1001", 1);
            
            // set mastervolumes
            PlayerPrefs.SetFloat("masterEffectVolume", 1f);
            PlayerPrefs.SetFloat("masterMusicVolume",1f);
            // set blood visual
            PlayerPrefs.SetInt("visualBloodEffects", 1);


            PlayerPrefs.SetInt("Acc_bodyArmor", 0);
            PlayerPrefs.SetInt("Acc_Eyes", 0);
            PlayerPrefs.SetInt("Acc_head", 0);
            PlayerPrefs.SetInt("Acc_Health", 0);
            PlayerPrefs.SetInt("Acc_PistolLeft", 0);
            PlayerPrefs.SetInt("Acc_PistolRight", 1001);
            CryptoPlayerPrefs.SetInt("Enc_bodyProtectionLevel", 0);
            PlayerPrefs.SetInt("selectedStoryLevel", 0);
            PlayerPrefs.SetInt("OffhandHolster", 0);

            PlayerPrefs.SetInt("GamePlayCount", 1);
            PlayerPrefs.Save();
        }
        else
        {
            if (Debug.isDebugBuild) 
            {
                Debug.Log("Entries of playerprefs found.Rerun of the game so uncyrpt data");
            }

            // Later runs only bump the launch count and copy the encrypted story level to the
            // plain PlayersCurrentStoryLevel key.
            PlayerPrefs.SetInt("GamePlayCount",PlayerPrefs.GetInt("GamePlayCount") + 1);
            int currentLevel = CryptoPlayerPrefs.GetInt("Enc_currLevel");             
            PlayerPrefs.SetInt("PlayersCurrentStoryLevel",currentLevel);
            PlayerPrefs.Save();
        }

            // check freebies
        if(!CryptoPlayerPrefs.HasKey("FreebieGiftGold"))
        {
        					// 1 means no gift, 2 mean first gift 3 means second gift for now
            CryptoPlayerPrefs.SetInt("FreebieGiftGold", 1);
        }

        // First gift: before 500 GC is added, the current gold balance is saved as
        // Enc_PREMIUMUSER, which the premium check below reads.
        if(CryptoPlayerPrefs.GetInt("FreebieGiftGold") < 2)
        {
            int _am =  CryptoPlayerPrefs.GetInt("Enc_GC");
        CryptoPlayerPrefs.SetInt("Enc_PREMIUMUSER", _am);
            if(Debug.isDebugBuild){
                Debug.Log("adding first gift of 500 GC");
            }
            GeneralTools.AddGoldCoinsToAccount(500);
            GlobalPopup.SimplePopupInstanceSmall(I2.Loc.ScriptLocalization.Get("ThankYou"),I2.Loc.ScriptLocalization.Get("gift001"),0f,false,false);
            CryptoPlayerPrefs.SetInt("FreebieGiftGold", 2);
        }

        // The second gift needs a fourth launch. The first run stores count 1, so the check passes
        // only from count 4, and only once, since the flag then becomes 3.
        if(CryptoPlayerPrefs.GetInt("FreebieGiftGold") < 3 && PlayerPrefs.GetInt("GamePlayCount") > 3)
        {
            if(Debug.isDebugBuild){
                Debug.Log("adding second gift of 1000 GC");
            }
            GeneralTools.AddGoldCoinsToAccount(1000);
            GlobalPopup.SimplePopupInstance(I2.Loc.ScriptLocalization.Get("ThankYou"),I2.Loc.ScriptLocalization.Get("gift002"),true,0.7f,false,false);
            CryptoPlayerPrefs.SetInt("FreebieGiftGold", 3);
        }



        if(!PlayerPrefs.HasKey("TutorialWarnArrowShown"))
        {

            // Shown once and removed after six seconds; garbage is then collected and unused
            // assets unloaded.
            GameObject helpArrow = NGUITools.AddChild(RootNGUIforInstances,Resources.Load("HelpArrowTutorial") as GameObject);
            PlayerPrefs.SetInt("TutorialWarnArrowShown",1);

            Destroy(helpArrow,6);
            helpArrow = null;

            System.GC.Collect();
            Resources.UnloadUnusedAssets();
        }


        // preminum user
        if(CryptoPlayerPrefs.GetInt("Enc_PREMIUMUSER") > 1000)
	    {
	      GeneralTools.PremiumUser = true;    
	    }

        // set language
        if(!PlayerPrefs.HasKey("BH_Language"))
        {
           // Stores the system language enum name, such as Turkish or English, only when no choice
           // was saved.
           PlayerPrefs.SetString("BH_Language",Application.systemLanguage.ToString());
        }
        DecideAndSetLanguage();
    }

    public void DecideAndSetLanguage()
    {
        // default is english
        if(PlayerPrefs.GetString("BH_Language") == "Turkish")
        {
            if(LocalizationManager.HasLanguage("Turkish",true))
            {
                LocalizationManager.CurrentLanguage = "Turkish";
            }
        }
        else
        {
            if(LocalizationManager.HasLanguage("English (United States)",true))
            {
                LocalizationManager.CurrentLanguage = "English (United States)";
            }
        }
    }

    public void DecideQualityOnPlatform()
    {
        // With no saved choice, high quality is the default and that choice is saved.
        // PlatformQualityLevel is 2 for high and 0 for low, and OnCamDropGenerator reads it.
        if(PlayerPrefs.HasKey("highQualityRender"))
        {
            
            if(PlayerPrefs.GetInt("highQualityRender") > 0)
            {
                PlayerPrefs.SetInt("PlatformQualityLevel", 2);

                QualitySettings.SetQualityLevel(highLevel);
            }
            else
            {
                PlayerPrefs.SetInt("PlatformQualityLevel", 0);

                QualitySettings.SetQualityLevel(lowLevel);
            }
        }
        else
        {
            PlayerPrefs.SetInt("highQualityRender", 1);
            PlayerPrefs.SetInt("PlatformQualityLevel", 2);
            QualitySettings.SetQualityLevel(highLevel);
        }

    }

    /// <summary>
    /// Returns the started coroutine so callers can yield until the portrait is loaded.
    /// </summary>
    public Coroutine LoadImage()
    {
        return StartCoroutine(LoadImageFromPath());
    }
    
    
    
    IEnumerator LoadImageFromPath()
    {

        portraitDirectory = Path.Combine(Application.persistentDataPath, "Portrait");
        PlayerPortraitImage = Path.Combine(portraitDirectory, "playerPortrait.jpg");   
        // A fresh 400x400 texture is made on each call, the previous one destroyed; loading
        // resizes it to the image.
        Destroy(playerPortraitBig);
        playerPortraitBig = new Texture2D(400,400);

        // Without the file, or after an empty read, GeneralTools.playerPortraitBig is set to null;
        // NetworkConnectionManager.ChangePlayerPortrait then hides the portrait button.
        if(System.IO.File.Exists(PlayerPortraitImage))
        {
            yield return StartCoroutine(RequestImage());
            // fileReq is set by RequestImage, which has finished by this point.
            if(fileReq.bytes.Length > 0)
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("Done Loading image from : " + PlayerPortraitImage);
                }
                fileReq.LoadImageIntoTexture(playerPortraitBig);
                GeneralTools.playerPortraitBig = playerPortraitBig;
            }
            else
            {
                if (Debug.isDebugBuild)
                {
                    Debug.Log("File read failed. the path looked : " + PlayerPortraitImage);
                }
                GeneralTools.playerPortraitBig = null;
            }
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                Debug.Log("Folder failed. the path looked : " + PlayerPortraitImage);
            }
            GeneralTools.playerPortraitBig = null;
        }

        
    }
    IEnumerator RequestImage()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("Started Loading image from : " + PlayerPortraitImage);
        }
        // The WWW is polled once per frame until done; the result stays in fileReq for the caller.
        fileReq = new WWW("file://" + PlayerPortraitImage);
        while (!fileReq.isDone)
            yield return null;

        yield break;
    }

}
