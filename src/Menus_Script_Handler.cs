/*
 * Drives the main menu and level-selection screens: it opens dialogs and links, runs the loading
 * overlay and menu ads, and feeds store purchases and rewarded videos back into level unlocking.
 * Progress lives in PlayerPrefs: unlockLevel is the count of open levels and Selected_level is the
 * 1-based card on show, and levelCheck and the arrow handlers read both back. playButton, a
 * rewarded video and the unlock-all purchase all end in level_selection_initaliztion, which
 * refreshes the cards through levelCheck. The inLevelSelection flag decides whether Escape shows
 * the exit ad or returns to the menu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Xml.Serialization;
using System;

public class Menus_Script_Handler : MonoBehaviour, IGSSInAppPurchases
{
    public GameObject MM_Scene;
    public GameObject PlayButton;
    public GameObject inAppSheet;
    public GameObject RemoveAdsButton;

    public GameObject loadingScreenObject;
    public GameObject main_menu_screen;
    public GameObject level_selection;
    public GameObject unlockAllButton;
    public GameObject restore;

    public GameObject noAbout_US_MoreApps;
    public GameObject aboutUs_Dialoug;
    public GameObject aboutUsButton;
    public string aboutUs_text;
    public Text aboutUs_Text_UI;

    public GameObject settings_Dialoug;
    public GameObject lowCheck;
    public GameObject mediumCheck;
    public GameObject highCheck;

    public string fb_Link;
    public string youTube_Link;
    public string gPlus_Link;
    public string twitterLink;

    /// <summary>
    /// Cards in display order. Index i is level i+1 in Selected_level, and unlockLevel is compared
    /// against level.Length.
    /// </summary>
    public GameObject[] level;
    /// <summary>
    /// Cached copy of unlockLevel, refreshed only by levelCheck. The arrow handlers compare against
    /// this cache, not against the stored key.
    /// </summary>
    public int playerPrefUnlockValue;
    public int playerPrefSelectedValue;
    Color alphaValue;
    Image img;
    /// <summary>
    /// Index of the visible card, from 0 to level.Length-1.
    /// </summary>
    public int Levelcounter = 0;

    public GameObject lss_liveScene;
    public GameObject playButtonLSS;

    /// <summary>
    /// True while level selection is open. playButton sets it, backButton clears it, and Update
    /// reads it for the Escape key.
    /// </summary>
    public bool inLevelSelection;
    public bool enableHints_loadingScreen;
    public bool usingAboutUs_Dialoug;

    public bool clearData;

    /// <summary>
    /// Its SKUS list is read by position in every purchase method here: 0 is the remove-ads item
    /// and 1 is the unlock-all item.
    /// </summary>
    public PELDERIXInAppPurchases pelderixInApp;
    public Slider volumeSilder_ref;
    public Slider musicSilder_ref;

    public string privacyLink;
    /// <summary>
    /// Restores normal time, which the timed waits here rely on, and copies the inspector flag into
    /// the static Hint_Populate_Data switch.
    /// </summary>
    void Awake()
    {
        Time.timeScale = 1;
        if (enableHints_loadingScreen)
        {
            Hint_Populate_Data.enableHints = true;
        }
        else
        {
            Hint_Populate_Data.enableHints = false;
        }
        // aboutUs_Text_UI is used only when the About dialog is enabled, and exactly one of the
        // About button and the other object is left active.
        if (usingAboutUs_Dialoug)
        {
            aboutUs_Text_UI.text = aboutUs_text;
            aboutUsButton.SetActive(true);
            noAbout_US_MoreApps.SetActive(false);

        }
        else
        {
            noAbout_US_MoreApps.SetActive(true);
            aboutUsButton.SetActive(false);
        }
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the static event from calling a
    /// disabled or destroyed menu.
    /// </summary>
    void OnEnable()
    {
        //Listen for show rewarded reward event
        ConsoliAds.onRewardedVideoAdShownEvent += showRewardedVideo;
    }

    void OnDisable()
    {
        //Remove listen event show rewarded reward
        ConsoliAds.onRewardedVideoAdShownEvent -= showRewardedVideo;
    }

    public void showRewardedVideo()
    {
        // Opens one more level per watched video, counting from the default of 1 when the key is
        // missing: no key gives 2, and 4 gives 5. No upper bound is applied here; the loop in
        // levelCheck stops at level.Length.
        PlayerPrefs.SetInt("unlockLevel", PlayerPrefs.GetInt("unlockLevel", 1) + 1);

        level_selection_initaliztion();
    }

    public void watch_Video_toUnlockNextLevel()
    {
        SoundManager_Script._instance.buttonClickSound();
        ConsoliPELDERIXUtills.showRewardedVideo();
    }

    void Start()
    {
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.mmSound);
            SoundManager_Script._instance.volumeSilder = volumeSilder_ref;
            SoundManager_Script._instance.musicSilder = musicSilder_ref;
            // Saved volumes default to 1 (full) when never stored.
            SoundManager_Script._instance.set_AudioListinerVolume(PlayerPrefs.GetFloat("savedVolume", 1));
            SoundManager_Script._instance.set_AudioListinerMusic(PlayerPrefs.GetFloat("savedMusicVolume", 1));
        }
        // Shows the banner and a 5-second loading overlay while the rest of Start carries on.
        StartCoroutine(loadScreenDisplay());

        // GetInt returns 0 for a missing key, so the button stays visible until the purchase has
        // written 1.
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            RemoveAdsButton.SetActive(false);
        }
        else
        {
            RemoveAdsButton.SetActive(true);
        }
        showMainMenuAds();

        // When this flag is set, the menu skips straight to level selection. The key is deleted so
        // this happens once. The ad flag is set after showMainMenuAds has already run, so that ad
        // waits for the next backButton.
        if (PlayerPrefs.GetString("Coming_From_GP").Equals("Yes"))
        {
            playButton();
            PlayerPrefs.DeleteKey("Coming_From_GP");
            PlayerPrefs.SetInt("ChartBoastPart", 1);
        }
    }

    public void privacyPolicy()
    {
        Application.OpenURL(privacyLink);
    }

    /// <summary>
    /// Shows the menu interstitial once each time the ad flag is 1, then clears the flag. Both
    /// branches show the same slot; MM_Ad_Call only alternates between 0 and 1 across calls.
    /// </summary>
    void showMainMenuAds()
    {
        if (PlayerPrefs.GetInt("ChartBoastPart") == 1)
        {
            if (PlayerPrefs.GetInt("MM_Ad_Call") == 0)
            {
                ConsoliPELDERIXUtills.showAd(1);
                Debug.Log("Calling 1st ConsoliPELDERIXUtills.showAd = 1");
                PlayerPrefs.SetInt("MM_Ad_Call", 1);
            }
            else
            {
                ConsoliPELDERIXUtills.showAd(1);
                Debug.Log("Calling 2nd ConsoliPELDERIXUtills.showAd = 1");
                PlayerPrefs.SetInt("MM_Ad_Call", 0);
            }
            PlayerPrefs.SetInt("ChartBoastPart", 0);
        }
    }

    IEnumerator loadScreenDisplay()
    {
        Debug.Log("Banner Call Sent Now Show Ad = Banner");
        ConsoliPELDERIXUtills.showBanner();
        loadingScreenObject.SetActive(true);
        // This wait uses scaled time, and the timeScale of 1 set in Awake makes it 5 real seconds.
        yield return new WaitForSeconds(5.0f);
        loadingScreenObject.SetActive(false);
    }

    void Update()
    {
        playerPrefSelectedValue = PlayerPrefs.GetInt("Selected_level");

        // On the main menu Escape requests the exit ad; on level selection it acts as Back.
        if (!inLevelSelection)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                Debug.Log("Interstitial Call Sent Now Show Ad = AppExit Interstitial");
                ConsoliPELDERIXUtills.showExitAd();
            }
        }
        else
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                backButton();
            }
        }
    }

    #region AboutUsDialoug
    public void aboutUsDialoug(bool show)
    {
        if (show == true)
        {
            aboutUs_Dialoug.SetActive(true);
        }
        else if (show == false)
        {
            aboutUs_Dialoug.SetActive(false);
        }
    }
    #endregion

    #region SettingsDialoug
    public void settingsDialoug(bool show)
    {
        if (show == true)
        {
            settings_Dialoug.SetActive(true);
        }
        else if (show == false)
        {
            settings_Dialoug.SetActive(false);
        }
    }

    #endregion

    public void rateUSButton()
    {
        // Both buttons log the same screen text; only the URL they open differs.
        ConsoliAds.Instance.LogScreen("User Rated from Main Menu Button");
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
    }

    public void moreAppsButton()
    {
        ConsoliAds.Instance.LogScreen("User Rated from Main Menu Button");
        Application.OpenURL(ConsoliAds.Instance.MoreFunURL());
    }

    #region SocialButton
    public void visitFacebook()
    {
        Application.OpenURL(fb_Link);
    }

    public void visitYoutube()
    {
        Application.OpenURL(youTube_Link);
    }

    public void visitTwitter()
    {
        Application.OpenURL(twitterLink);
    }

    public void visitGooglePlus()
    {
        Application.OpenURL(gPlus_Link);
    }
    #endregion

    #region Implicit Implementation of IGSSInAppPurchases
    /// <summary>
    /// Checks the returned id against SKU 0 and SKU 1 separately, so an id matching neither changes
    /// nothing. Setting unlockLevel to level.Length lets the refresh below open every card and hide
    /// the unlock-all button, whose check is &gt;= level.Length.
    /// </summary>
    public void PurchaseSuccessful(String Id)
    {
        if (Id.Equals(pelderixInApp.SKUS[0].ID))
        {
            ConsoliPELDERIXUtills.logScreen("Remove Ads In Apps Purchased Successfully");
            ConsoliPELDERIXUtills.removeAds();
            RemoveAdsButton.SetActive(false);
        }
        if (Id.Equals(pelderixInApp.SKUS[1].ID))
        {
            Debug.Log("LevelUnlocked all ye cheez mere azeez");
            ConsoliPELDERIXUtills.logScreen("Unlock All(Levels) In Apps Purchased Successfully");
            PlayerPrefs.SetInt("unlockLevel", level.Length);
            level_selection_initaliztion();
        }
    }

    public void RemoveAdsButtonPressed()
    {
        handlerIAPItem(pelderixInApp.SKUS[0].ID);
    }

    public void handlerIAPItem(string id)
    {
        // Passes this object as the IGSSInAppPurchases receiver, and PurchaseSuccessful or
        // PurchaseCanceled below handles the outcome.
        PELDERIXInAppPurchases.PurchaseItem(id, this);
    }

    public void playButton()
    {
        SoundManager_Script._instance.buttonClickSound();
        main_menu_screen.SetActive(false);
        level_selection.SetActive(true);
        inLevelSelection = true;
        // Selected_level is 1-based, so card index 0 is stored as 1. It is written before the
        // refresh so that levelCheck judges Play against the card on show.
        PlayerPrefs.SetInt("Selected_level", Levelcounter + 1);
        level_selection_initaliztion();
    }

    /// <summary>
    /// Maps the three menu choices to quality indices 1, 3 and 5, with vSync off; only the high
    /// choice turns on 2x anti-aliasing. Passing false means the level switch skips changes Unity
    /// treats as expensive. Any other input leaves quality and the check marks as they were;
    /// otherwise exactly one mark shows.
    /// </summary>
    public void changeQuality_Settings(int quality)
    {


        switch (quality)
        {
            case 1:
                QualitySettings.SetQualityLevel(1, false);
                QualitySettings.vSyncCount = 0;
                QualitySettings.antiAliasing = 0;

                lowCheck.SetActive(true);
                mediumCheck.SetActive(false);
                highCheck.SetActive(false);
                break;
            case 2:
                QualitySettings.SetQualityLevel(3, false);
                QualitySettings.vSyncCount = 0;
                QualitySettings.antiAliasing = 0;

                lowCheck.SetActive(false);
                mediumCheck.SetActive(true);
                highCheck.SetActive(false);
                break;
            case 3:
                QualitySettings.SetQualityLevel(5, false);
                QualitySettings.vSyncCount = 0;
                QualitySettings.antiAliasing = 2;

                lowCheck.SetActive(false);
                mediumCheck.SetActive(false);
                highCheck.SetActive(true);
                break;
        }


    }

    public void RestoreButtonClick()
    {
        SoundManager_Script._instance.buttonClickSound();
    }

    /// <summary>
    /// Sets the lighting for the selection view (white ambient, no fog), which backButton reverses.
    /// The unlock-all check reads unlockLevel with no default, so a missing key counts as 0 and
    /// keeps the button visible, while levelCheck counts it as 1. Nothing in this class shows the
    /// button again.
    /// </summary>
    public void level_selection_initaliztion()
    {
        RenderSettings.ambientSkyColor = new Color(255 / 255f, 255 / 255f, 255 / 255f);
        RenderSettings.fog = false;
        lss_liveScene.SetActive(true);
        Time.timeScale = 1;
        if (PlayerPrefs.GetInt("unlockLevel") >= level.Length)
        {
            unlockAllButton.SetActive(false);
        }
        ConsoliAds.Instance.LogScreen("Showing : " + Application.loadedLevelName);
        levelCheck();
    }

    /// <summary>
    /// Hides child 0 of each unlocked card and lets Play start only an unlocked selection. The
    /// default of 1 keeps the first level open when the key is missing.
    /// </summary>
    public void levelCheck()
    {
        playerPrefUnlockValue = PlayerPrefs.GetInt("unlockLevel", 1);
        // Example: Selected_level 3 with unlockLevel 2 disables Play; 2 or lower enables it.
        playButtonLSS.GetComponent<Button>().interactable = PlayerPrefs.GetInt("Selected_level") <= playerPrefUnlockValue;

        // Both bounds matter because unlockLevel can exceed the card count after rewarded videos.
        // With unlockLevel 3, cards 0, 1 and 2 change.
        for (int i = 0; i < playerPrefUnlockValue && i < level.Length; i++)
        {
            level[i].transform.GetChild(0).gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Moves one card forward and wraps from the last to the first: with 5 cards, index 4 goes to 0
    /// and Selected_level becomes 1. Play is judged against the value levelCheck last cached, so
    /// levelCheck must have run first, as playButton makes sure.
    /// </summary>
    public void rightArrow()
    {
        SoundManager_Script._instance.buttonClickSound();

        if (Levelcounter != level.Length - 1)
        {
            level[Levelcounter].SetActive(false);
            Levelcounter++;
            level[Levelcounter].SetActive(true);
            PlayerPrefs.SetInt("Selected_level", Levelcounter + 1);
        }
        else if (Levelcounter == level.Length - 1)
        {
            level[Levelcounter].SetActive(false);
            Levelcounter = 0;
            level[Levelcounter].SetActive(true);
            PlayerPrefs.SetInt("Selected_level", Levelcounter + 1);
        }

        if (PlayerPrefs.GetInt("Selected_level") > playerPrefUnlockValue)
        {
            playButtonLSS.GetComponent<Button>().interactable = false;
        }
        else
        {
            playButtonLSS.GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Mirror of rightArrow: index 0 wraps to the last card, so with 5 cards Selected_level becomes
    /// 5.
    /// </summary>
    public void leftArrow()
    {
        SoundManager_Script._instance.buttonClickSound();
        if (Levelcounter > 0)
        {
            level[Levelcounter].SetActive(false);
            Levelcounter--;
            level[Levelcounter].SetActive(true);
            PlayerPrefs.SetInt("Selected_level", Levelcounter + 1);
        }
        else if (Levelcounter == 0)
        {
            level[Levelcounter].SetActive(false);
            Levelcounter = level.Length - 1;
            level[Levelcounter].SetActive(true);
            PlayerPrefs.SetInt("Selected_level", Levelcounter + 1);
        }

        if (PlayerPrefs.GetInt("Selected_level") > playerPrefUnlockValue)
        {
            playButtonLSS.GetComponent<Button>().interactable = false;
        }
        else
        {
            playButtonLSS.GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Always loads the Level1 scene; the chosen level travels only through the Selected_level key.
    /// The overlay stays up while the scene loads.
    /// </summary>
    public void PlayLevel()
    {
        SoundManager_Script._instance.buttonClickSound();
        loadingScreenObject.SetActive(true);
        Application.LoadLevel("Level1");
    }

    /// <summary>
    /// Undoes the lighting and screen change of level_selection_initaliztion and clears
    /// inLevelSelection, so Escape shows the exit ad again. It then shows the menu ad if the ad
    /// flag is set.
    /// </summary>
    public void backButton()
    {
        SoundManager_Script._instance.buttonClickSound();
        lss_liveScene.SetActive(false);
        RenderSettings.fog = true;
        RenderSettings.ambientSkyColor = new Color(22 / 255f, 120 / 255f, 165 / 255f);
        main_menu_screen.SetActive(true);
        level_selection.SetActive(false);
        inLevelSelection = false;
        showMainMenuAds();
    }

    public void unlockAllButtonPressed()
    {
        SoundManager_Script._instance.buttonClickSound();
        handlerIAPItem(pelderixInApp.SKUS[1].ID);
    }
    
    /// <summary>
    /// Logs which item was canceled, then closes the purchase sheet whatever the id.
    /// </summary>
    public void PurchaseCanceled(String Id)
    {
        if (pelderixInApp.SKUS[0].ID.Equals(Id))
        {
            Debug.Log("######################## Remove Ads InApp Canceled ###########################");
        }
        if (pelderixInApp.SKUS[1].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }
        inAppSheet.SetActive(false);
    }
    #endregion
}
