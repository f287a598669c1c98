/*
 * Drives the game through text commands and checks scene, UI, PlayerPrefs and log state after each
 * step, covering the main menu, level selection, settings, purchases, ads and in-level play. The
 * constructor calls Program.Start before every test, and several tests call it again to reset
 * mid-test for a second scenario. The static helpers wrap Engine lookups and Program.Command so
 * assertions read as object names, and Play is the shared route from the menu into a chosen level.
 * Tests share process-wide state such as PlayerPrefs and static handler fields, so parallel test
 * execution is switched off for the assembly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each fact, so every test begins from a freshly started game.
    /// </summary>
    public GameTests()
    {
        Program.Start();
    }

    /// <summary>
    /// Commands run strictly in the given order, so a sequence such as "click Ok", "wait 0.25"
    /// depends on it.
    /// </summary>
    static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Command(command);
    }

    /// <summary>
    /// Exact-name match over Engine.All(). Tests treat it as "currently visible": Card4 is expected
    /// to drop out after LeftArrow while Card1 is still found.
    /// </summary>
    static bool Shown(string name) => Engine.All().Any(g => g.name == name);
    static GameObject Find(string name) => Engine.FindAny(name);
    /// <summary>
    /// Find can return null (DeadShark after destruction), so this throws when the object is gone
    /// or has no Text.
    /// </summary>
    static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    static bool Logged(string line) => Engine.log.Contains(line);
    /// <summary>
    /// Card numbers start at 1, and the card's first child being active is read as its lock
    /// overlay.
    /// </summary>
    static bool Locked(int card) => Find("Card" + card).transform.GetChild(0).gameObject.activeSelf;
    static Menus_Script_Handler Menus => Find("Menus").GetComponent<Menus_Script_Handler>();

    /// <summary>
    /// Scene index 1 is the main menu here. One frame lets start-up code read PlayerPrefs the test
    /// has just changed.
    /// </summary>
    static void Reopen()
    {
        Engine.Load(1);
        Engine.Frame();
    }

    /// <summary>
    /// The unlock count must be set before PlayButton opens the selection screen. The carousel
    /// starts on card 1, so Play(3) clicks RightArrow twice; the 2.5 seconds cover the level load.
    /// </summary>
    static void Play(int level, int unlocked = 4)
    {
        PlayerPrefs.SetInt("unlockLevel", unlocked);
        Do("click PlayButton");
        for (int i = 1; i < level; i++) Do("click RightArrow");
        Do("click playButtonLSS", "wait 2.5");
    }

    [Fact]
    public void MainMenuStart()
    {
        Assert.True(Shown("main_menu_screen") && Shown("RemoveAdsButton") && Shown("loadingScreenObject"));
        // The loading screen must still be up at 4.9 seconds and gone by 5.1.
        Do("wait 4.9");
        Assert.True(Shown("loadingScreenObject"));
        Do("wait 0.2");
        Assert.False(Shown("loadingScreenObject"));
        Assert.False(Logged("Ad shown: interstitial of scene 1"));

        // With ads removed, reopening hides the button and resets ChartBoastPart to 0.
        PlayerPrefs.SetInt("RemoveAds", 1);
        PlayerPrefs.SetInt("ChartBoastPart", 1);
        Reopen();
        Assert.False(Shown("RemoveAdsButton"));
        Assert.Equal(0, PlayerPrefs.GetInt("ChartBoastPart"));

        PlayerPrefs.SetInt("RemoveAds", 0);
        PlayerPrefs.SetInt("ChartBoastPart", 1);
        // This flag sends the reopened menu straight to level selection with an interstitial. The
        // second Reopen expects the normal main menu again, so the flag acts only once.
        PlayerPrefs.SetString("Coming_From_GP", "Yes");
        Reopen();
        Assert.True(Logged("Ad shown: interstitial of scene 1"));
        Assert.True(Shown("level_selection") && !Shown("main_menu_screen"));
        Reopen();
        Assert.True(Shown("main_menu_screen") && !Shown("level_selection"));
    }

    [Fact]
    public void LevelSelectionLocksAndArrows()
    {
        // With two levels unlocked, cards 1 and 2 are open, and the unlock-all offer shows until
        // all four are unlocked.
        PlayerPrefs.SetInt("unlockLevel", 2);
        Do("click PlayButton");
        Assert.False(Locked(1) || Locked(2));
        Assert.True(Locked(3) && Shown("unlockAllButton"));

        Do("click RightArrow");
        Assert.True(Shown("Card2") && Find("playButtonLSS").GetComponent<Button>().interactable);
        // From card 2, three RightArrow clicks go 3, 4, then wrap to 1; LeftArrow from 1 wraps
        // back to 4.
        Do("click RightArrow", "click RightArrow", "click RightArrow");
        Assert.True(Shown("Card1") && !Shown("Card4"));
        Do("click LeftArrow");
        Assert.True(Shown("Card4") && !Shown("Card1"));
        Assert.Equal(4, PlayerPrefs.GetInt("Selected_level"));
        // Card 4 is still locked, so the play button does not leave MainMenu even though
        // Selected_level is 4.
        Do("click playButtonLSS", "wait 1");
        Assert.Equal("MainMenu", Application.loadedLevelName);

        PlayerPrefs.SetInt("unlockLevel", 4);
        Reopen();
        Do("click PlayButton");
        Assert.False(Shown("unlockAllButton"));
    }

    [Fact]
    public void BackAndEscape()
    {
        Do("click PlayButton", "click Back");
        Assert.True(Shown("main_menu_screen") && !Shown("level_selection"));
        // Escape on level selection acts like Back. A second escape on the main menu is what
        // triggers the scene 0 interstitial.
        Do("click PlayButton", "escape");
        Assert.True(Shown("main_menu_screen") && !Shown("level_selection"));
        Assert.False(Logged("Ad shown: interstitial of scene 0"));
        Do("escape");
        Assert.True(Logged("Ad shown: interstitial of scene 0"));
    }

    [Fact]
    public void PlayLoadsTheSelectedLevel()
    {
        Play(3);
        Assert.Equal("Level1", Application.loadedLevelName);
        // Every level lives in the Level1 scene, and only the selected entry of totalLevels is
        // active.
        Assert.Equal(new[] { false, false, true, false }, Gameplay_Script_Handler._instance.totalLevels.Select(l => l.activeSelf));
    }

    [Fact]
    public void SettingsQualityAndVolumes()
    {
        Do("click Settings");
        // Each button maps to a quality index, and exactly one of the three check marks may be
        // shown after it.
        foreach (var (button, quality) in new[] { ("Low", 1), ("Medium", 3), ("High", 5) })
        {
            Do("click " + button);
            Assert.Equal(quality, QualitySettings.GetQualityLevel());
            Assert.Equal(new[] { button == "Low", button == "Medium", button == "High" }, new[] { Shown("lowCheck"), Shown("mediumCheck"), Shown("highCheck") });
        }
        Do("slide volumeSilder_ref 0.4", "slide musicSilder_ref 0.3");
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("savedVolume"));
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("savedMusicVolume"));
        Assert.Equal(0.3f, Find("menuMusic").GetComponent<AudioSource>().volume);
        // The saved volume must come back into the slider after the menu reloads.
        Reopen();
        Assert.Equal(0.4f, Find("volumeSilder_ref").GetComponent<Slider>().value);
    }

    [Fact]
    public void AboutUsAndLinks()
    {
        Do("click aboutUsButton");
        Assert.True(Shown("aboutUs_Dialoug"));
        Assert.Equal(Menus.aboutUs_text, TextOf("aboutUs_Text_UI"));
        Do("click AboutClose");
        Assert.False(Shown("aboutUs_Dialoug"));

        // Each pair is a button name and the URL suffix it must log; the button name is passed as
        // the assertion's failure message.
        foreach (var (button, url) in new[] { ("RateUs", "rate-us"), ("Facebook", "facebook"), ("YouTube", "youtube"),
            ("Twitter", "twitter"), ("GooglePlus", "google-plus"), ("Privacy", "privacy") })
        {
            Do("click " + button);
            Assert.True(Logged("Opening URL: https://example.com/" + url), button);
        }
        // MoreApps is fired through its onClick listener directly instead of a click command.
        Find("MoreApps").GetComponent<Button>().onClick();
        Assert.True(Logged("Opening URL: https://example.com/more-apps"));
    }

    [Fact]
    public void Purchases()
    {
        // Without a completed payment, billing only logs the failure and no purchase state
        // changes.
        Do("click RemoveAdsButton", "click PlayButton", "click unlockAllButton");
        Assert.True(Logged("Billing: remove_ads was not paid") && Logged("Billing: unlock_all_levels was not paid"));
        Assert.Equal(0, PlayerPrefs.GetInt("RemoveAds"));
        Assert.True(Locked(2) && Shown("unlockAllButton"));

        PELDERIXInAppPurchases shop = Find("pelderixInApp").GetComponent<PELDERIXInAppPurchases>();
        // SKU index 1 unlocks all levels and index 0 removes ads, both applied through the success
        // callback.
        Menus.PurchaseSuccessful(shop.SKUS[1].ID);
        Assert.False(Locked(4) || Shown("unlockAllButton"));
        Menus.PurchaseSuccessful(shop.SKUS[0].ID);
        Assert.False(Find("RemoveAdsButton").activeSelf);
        // Once ads are removed, escaping from the main menu shows no interstitial.
        Do("click Back", "escape");
        Assert.False(Logged("Ad shown: interstitial of scene 0"));
    }

    [Fact]
    public void RewardedVideoUnlocksTheNextLevel()
    {
        Do("click PlayButton", "click RightArrow");
        // Card 2 is locked on a fresh start, so play is disabled until the video is watched.
        Assert.False(Find("playButtonLSS").GetComponent<Button>().interactable);
        Do("click WatchVideo");
        Assert.True(Logged("Ad shown: rewarded video"));
        // The reward unlocks exactly one more level: card 2 opens and card 3 stays locked.
        Assert.Equal(2, PlayerPrefs.GetInt("unlockLevel"));
        Assert.False(Locked(2));
        Assert.True(Locked(3));
        Assert.True(Find("playButtonLSS").GetComponent<Button>().interactable);
    }

    [Fact]
    public void LevelStart()
    {
        // Each tuple gives a level and the weapon it must start with; only level 4 shows the cage.
        foreach (var (level, weapon) in new[] { (1, "slot 6"), (2, "slot 2"), (3, "sniper"), (4, "slot 1") })
        {
            Program.Start();
            Play(level);
            LevelModels model = Find("Level_" + level).GetComponent<LevelModels>();
            Assert.Equal("0/" + model.total_Fish, TextOf("killCounter"));
            Assert.Equal(weapon, model.rfps_Player.GetComponent<InputControl>().selectedWeapon);
            Assert.Equal(level == 4, model.rfps_Cage.activeSelf);
            Assert.False(Shown("gp_1") || Shown("rfps_weaponControls"));
            // Level 2 opens with a cut scene, so its objective text and timer are not checked
            // here.
            if (level == 2) continue;
            Assert.Equal(model.objective_Text, TextOf("objectiveText"));
            Assert.Equal(model.total_Time, Find("Gameplay").GetComponent<TimeScript>().TimerVal);
        }
    }

    [Fact]
    public void ObjectiveOk()
    {
        Play(1);
        Assert.True(Shown("objective_dailoug") && Shown("Shark"));
        Do("click Ok");
        Assert.False(Shown("objective_dailoug") || Shown("Shark") || Shown("gp_1"));
        // The HUD appears only after a 0.25 second delay following Ok.
        Do("wait 0.25");
        Assert.True(Shown("gp_1") && Shown("rfps_weaponControls") && !Shown("rfps_movementControls"));
        Do("click Objective");
        Assert.True(Shown("objective_dailoug") && Shown("Shark"));
        // Reopening the objective stops the timer.
        Assert.True(Find("Gameplay").GetComponent<TimeScript>().Stop);

        Program.Start();
        // Level 3 adds movement controls, which level 1 hides.
        Play(3);
        Do("click Ok", "wait 0.25");
        Assert.True(Shown("rfps_weaponControls") && Shown("rfps_movementControls"));
    }

    [Fact]
    public void TimerCountsDownFreezesAndFails()
    {
        Play(4);
        TimeScript timer = Find("Gameplay").GetComponent<TimeScript>();
        Do("click Ok", "wait 1.5");
        Assert.Equal(string.Format("00:{0:00}", timer.TimerVal), TextOf("timerText"));
        // Level 4's timer must fall below 20 after 1.5 seconds and is shown as 00:SS.
        Assert.True(timer.TimerVal < 20);
        // Escape pauses, so three more seconds leave TimerVal unchanged.
        Do("escape");
        float paused = timer.TimerVal;
        Do("wait 3");
        Assert.Equal(paused, timer.TimerVal);
        Do("click Resume", "wait 1.1");
        Assert.True(timer.TimerVal < paused);
        while (timer.TimerVal > 0) Engine.Frame();
        // The fail panel must appear between 2.9 and 3.1 seconds after the timer reaches zero.
        Do("wait 2.9");
        Assert.False(Shown("level_fail"));
        Do("wait 0.2");
        Assert.True(Shown("level_fail"));
    }

    [Fact]
    public void Kills()
    {
        Play(1);
        // Level 1 needs three sharks; an eel is the wrong fish, shows a message and leaves the
        // count at 1/3.
        Do("click Ok", "kill shark");
        Assert.Equal("1/3", TextOf("killCounter"));
        Do("kill eel");
        Assert.True(Shown("upper_Middle_Text"));
        Assert.Equal("Wrong Fish", TextOf("upper_Middle_Text"));
        Assert.Equal("1/3", TextOf("killCounter"));
        // In level 1 a wrong kill does not fail the level.
        Do("wait 5.1");
        Assert.False(Shown("level_fail"));
        // The complete panel appears about five seconds after the last kill, between 4.9 and 5.1.
        Do("kill shark", "kill shark", "wait 4.9");
        Assert.Equal("3/3", TextOf("killCounter"));
        Assert.False(Shown("level_complete"));
        Do("wait 0.2");
        Assert.True(Shown("level_complete"));

        Program.Start();
        Play(4);
        // In level 4 the same eel kill fails the level.
        Do("click Ok", "kill eel", "wait 5.1");
        Assert.True(Shown("level_fail"));
    }

    [Fact]
    public void LevelCompleteUnlocksRatesAndTakesTheFirstEnd()
    {
        // Completing level 1 with one level unlocked raises unlockLevel to 2. Replaying it must
        // not raise it again.
        Play(1, 1);
        Do("click Ok", "kill shark", "kill shark", "kill shark", "wait 5.1");
        Assert.Equal(2, PlayerPrefs.GetInt("unlockLevel"));
        Do("click Restart", "wait 2.5", "click Ok", "kill shark", "kill shark", "kill shark", "wait 5.1");
        Assert.Equal(2, PlayerPrefs.GetInt("unlockLevel"));

        Program.Start();
        Play(3, 3);
        // The first completion of level 3 shows the rate-us dialog before the complete panel; the
        // replay goes straight to the complete panel.
        Do("click Ok", "kill shark", "kill eel", "wait 5.1");
        Assert.True(Shown("rate_us_dialoug") && !Shown("level_complete"));
        Do("click RateUs");
        Assert.True(Logged("Opening URL: https://example.com/rate-us"));
        Do("click NotNow");
        Assert.True(Shown("level_complete") && !Shown("rate_us_dialoug"));
        Do("click Restart", "wait 2.5", "click Ok", "kill shark", "kill eel", "wait 5.1");
        Assert.True(Shown("level_complete") && !Shown("rate_us_dialoug"));

        Program.Start();
        Play(4);
        // The eel kill comes first, so failure wins over the later tunafish kills and unlockLevel
        // stays 4.
        Do("click Ok", "kill eel", "kill tunafish", "kill tunafish", "wait 5.1");
        Assert.True(Shown("level_fail") && !Shown("level_complete"));
        Assert.Equal(4, PlayerPrefs.GetInt("unlockLevel"));
    }

    [Fact]
    public void PauseAndResume()
    {
        Play(1);
        Do("click Ok", "wait 0.3", "click Pause");
        Assert.True(Shown("pause_dailoug") && !Shown("gp_1"));
        // Pause sets timeScale near zero, sets the static flag and shows the scene 3 interstitial.
        Assert.True(Time.timeScale < 0.001f && Gameplay_Script_Handler.is_Pause);
        Assert.True(Logged("Ad shown: interstitial of scene 3"));
        Do("click Resume");
        Assert.True(Shown("gp_1") && !Shown("pause_dailoug"));
        Assert.Equal(1, Time.timeScale);
        Assert.False(Gameplay_Script_Handler.is_Pause);
        // Escape during play opens the same pause dialog.
        Do("escape");
        Assert.True(Shown("pause_dailoug"));
        Do("click Resume");
        Assert.False(Shown("pause_dailoug"));
    }

    [Fact]
    public void RestartHomeAndNext()
    {
        Play(1);
        // Restart after a kill must reset the counter to 0/3 and timeScale to 1.
        Do("click Ok", "kill shark", "escape", "click Restart", "wait 2.5");
        Assert.True(Find("Level_1").activeSelf);
        Assert.Equal("0/3", TextOf("killCounter"));
        Assert.Equal(1, Time.timeScale);
        Do("click Ok", "kill shark", "kill shark", "kill shark", "wait 5.1", "click Next", "wait 2.5");
        Assert.True(Find("Level_2").activeSelf && !Find("Level_1").activeSelf);
        Do("escape", "click Home", "wait 0.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        // Counting inactive objects too, exactly one SoundManager_Script may exist after returning
        // to the main menu.
        Assert.Single(Engine.All(true), g => g.GetComponent<SoundManager_Script>() != null);
        Do("click PlayButton", "click playButtonLSS", "wait 2.5");
        Assert.True(Find("Level_1").activeSelf);

        Program.Start();
        Play(4);
        // Next on level 4 leads to the main menu's level selection, not another level.
        Do("click Ok", "kill tunafish", "kill tunafish", "wait 5.1", "click Next", "wait 0.1");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.True(Shown("level_selection"));
    }

    [Fact]
    public void CutScene()
    {
        Play(2);
        // Level 2 opens on the ship cut scene. Skipping it, or the switch_To_FPS animation event,
        // ends it and shows the objective.
        Assert.True(Shown("Shipp") && Shown("skipButton") && !Shown("objective_dailoug"));
        Do("click skipButton");
        Assert.True(!Shown("Shipp") && !Shown("skipButton") && Shown("objective_dailoug"));

        Program.Start();
        Play(2);
        Do("event Shipp.cageAnimStart");
        Assert.True(Find("cageAnim").GetComponent<Animator>().GetBool("CageDown"));
        Do("event Shipp.switch_To_FPS");
        Assert.True(!Shown("Shipp") && !Shown("skipButton") && Shown("objective_dailoug"));
    }

    [Fact]
    public void SceneEffects()
    {
        Do("click PlayButton", "click playButtonLSS");
        GameObject body = Find("DeadShark");
        // The main menu's dead shark plays Death at quarter speed and loses gravity within 0.3
        // seconds.
        Assert.Equal(0.25f, body.GetComponent<Animation>()["Death"].speed);
        Do("wait 0.3");
        Assert.False(body.GetComponent<Rigidbody>().useGravity);
        Do("wait 3.9");
        // The shark must still exist at 4.2 seconds and be gone by 4.3.
        Assert.NotNull(Find("DeadShark"));
        Do("wait 0.1");
        Assert.Null(Find("DeadShark"));
        // Unity's overloaded equality makes a destroyed object compare equal to null.
        Assert.True(body == null);
        Do("wait 2.5");
        Assert.True(Shown("SharkModel"));
        Do("click Ok");
        Assert.False(Find("SharkModel").activeSelf);

        Program.Start();
        Play(3);
        // In level 3, exactly one of the fishes is active at each one-second check, and Ok
        // deactivates them all.
        GameObject[] fishes = Engine.All().First(g => g.name == "allFishes").GetComponent<AllFishesEffect>().fishesRandom;
        for (int i = 0; i < 3; i++)
        {
            Do("wait 1");
            Assert.Single(fishes, f => f.activeSelf);
        }
        Do("click Ok");
        Assert.DoesNotContain(fishes, f => f.activeSelf);

        // The object is created inactive so that hint_data is set before the component's
        // activation code runs.
        var hint = new GameObject("hint");
        hint.SetActive(false);
        hint.AddComponent<Text>();
        hint.AddComponent<Hint_Populate_Data>().hint_data = new[] { "a", "b" };
        hint.SetActive(true);
        string shown = null;
        for (int i = 0; i < 4; i++)
        {
            Do("wait 2");
            // The first argument is read before the assignment, so each check compares the
            // previous text with the new one; two hints must alternate every 2 seconds.
            Assert.NotEqual(shown, shown = hint.GetComponent<Text>().text);
        }
        var single = new GameObject("single");
        single.SetActive(false);
        single.AddComponent<Text>();
        single.AddComponent<Hint_Populate_Data>().hint_data = new[] { "c" };
        single.SetActive(true);
        Do("wait 2");
        // With a single hint, the text is that hint prefixed with "Hint: ".
        Assert.Equal("Hint: c", single.GetComponent<Text>().text);
    }

    [Fact]
    public void InspectorSwitchesOpenTheEndPanels()
    {
        Play(1);
        // Setting this instance flag and running one frame is enough to open the fail panel; the
        // complete flag works the same way.
        Gameplay_Script_Handler._instance.level_fail_test = true;
        Engine.Frame();
        Assert.True(Shown("level_fail"));

        Program.Start();
        Play(1);
        Gameplay_Script_Handler._instance.level_complete_test = true;
        Engine.Frame();
        Assert.True(Shown("level_complete"));
    }
}
