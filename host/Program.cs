/*
 * Drives the game scripts from text input. Start registers three scene builders (index 0 empty, 1
 * the main menu, 2 the first level), loads the menu and runs one frame. Each input line goes
 * through Command, which finds a shown object by name and acts on its Button, Slider, level or
 * animated component. Command prints any exception as a "Can't do" line and then runs one frame,
 * except for escape and wait, which run their own frames. The builders make GameObject trees with
 * Go, Add, Button and Dialog, hand the pieces to the game scripts' public fields, and end with
 * Fill so that fields left empty still hold hidden objects. All state lives in Engine's static
 * lists, so the builders must run inside Engine.Load.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Kill = LevelModels.killFishType;
using Type = LevelModels.levelType;
using Gun = LevelModels.Guns;
using Fish = ObjectiveDialougVideo.fishes;

/// <summary>
/// The start: builds the game's two scenes on the engine stand-in, starts at the main menu and
/// reads one command a line from standard input, running a frame after each.
/// </summary>
public static class Program
{
    /// <summary>
    /// Stops when standard input ends, since ReadLine then gives null; a blank line still passes
    /// through Command, fails as an unknown command and advances one frame.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    /// <summary>
    /// Reset destroys every root, including kept ones, and clears saved prefs, so calling Start
    /// again begins a fresh run; the scene list is then rebuilt in a fixed order because scenes are
    /// loaded by index.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        Engine.scenes.Clear();
        // The empty scene only fills index 0, so the menu is 1 and the level is 2; Load(1) below
        // and any load by index depend on this order.
        Engine.scenes.Add(("Empty", () => { }));
        Engine.scenes.Add(("MainMenu", MainMenu));
        Engine.scenes.Add(("Level1", Level1));
        // The ad object is static and Engine.Reset leaves it alone, so these URLs are simply set
        // again on each Start.
        ConsoliAds.Instance.rateUsURL = "https://example.com/rate-us";
        ConsoliAds.Instance.moreFunURL = "https://example.com/more-apps";
        // Load builds the menu and wakes its behaviours; the Frame then runs their Start and first
        // Update before any command is read.
        Engine.Load(1);
        Engine.Frame();
    }

    public static void Command(string line)
    {
        // RemoveEmptyEntries lets words be separated by any number of spaces; a missing second
        // word becomes the empty name, which no object matches.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string name = words.Length > 1 ? words[1] : "";
        try
        {
            switch (words.Length > 0 ? words[0] : "")
            {
                case "click":
                    // Only shown objects are searched, so a button inside a hidden dialog is
                    // reported as missing; the delegate is called directly, so an exception thrown
                    // by game code during a click lands in the catch below.
                    Button button = Shown<Button>(name);
                    if (!button.interactable) throw new ArgumentException(name + " is not interactable");
                    button.onClick();
                    break;
                case "slide":
                    // A missing value makes words[2] throw, which is reported; the invariant
                    // culture makes "0.5" parse the same on any machine.
                    Shown<Slider>(name).value = float.Parse(words[2], CultureInfo.InvariantCulture);
                    break;
                case "kill":
                    // Object overloads ==, so a handler destroyed along with an earlier scene also
                    // counts as null here.
                    if (Gameplay_Script_Handler._instance == null) throw new ArgumentException("no level is played");
                    // The target level is the first entry of totalLevels whose own object is
                    // active; if none is, First throws and the command is reported.
                    LevelModels level = Gameplay_Script_Handler._instance.totalLevels.First(l => l.activeSelf).GetComponent<LevelModels>();
                    // "kill shark" sets Kill.shark before fish_Killed runs; text that Enum.Parse
                    // cannot read throws and is reported.
                    level.currentFish = Enum.Parse<Kill>(name);
                    level.fish_Killed();
                    break;
                case "event":
                    string[] parts = name.Split('.');
                    // The object must be shown and carry an Animator or an Animation; parts[0]
                    // exists even without a dot, because Split always returns at least one part,
                    // and the length check comes afterwards.
                    GameObject animated = Engine.All().FirstOrDefault(g => g.name == parts[0]
                        && (g.GetComponent<Animator>() != null || g.GetComponent<Animation>() != null));
                    if (animated == null || parts.Length != 2) throw new ArgumentException("no shown animated object " + name);
                    // SendMessage calls the parameterless method of that name on every behaviour
                    // of the object and prints a no-receiver line if none has it.
                    animated.SendMessage(parts[1]);
                    break;
                case "escape":
                    // Escape and wait return early because Press and Wait already run frames;
                    // falling through to the shared Frame would add one more.
                    Engine.Press(KeyCode.Escape);
                    return;
                case "wait":
                    // Runs Math.Round(seconds / 0.02) frames: "wait 1" runs 50 frames, while "wait
                    // 0" or a negative time runs none at all.
                    Engine.Wait(float.Parse(name, CultureInfo.InvariantCulture));
                    return;
                case "show":
                    // Prints each shown tree, root by root in list order; hidden objects and
                    // everything under them are left out.
                    foreach (GameObject root in Engine.roots.ToArray())
                    {
                        Show(root, 0);
                    }
                    break;
                default:
                    throw new ArgumentException("commands: click NAME, slide NAME VALUE, kill FISH, event OBJECT.METHOD, escape, wait SECONDS, show");
            }
        }
        catch (Exception e)
        {
            // Any failure, whether from parsing or from game code called directly, becomes one
            // line, and the frame below still runs.
            Console.WriteLine("Can't do '" + line + "': " + e.Message);
        }
        Engine.Frame();
    }

    /// <summary>
    /// Searches shown objects depth first from the roots and returns the first with that name
    /// holding a T. Several dialogs have a "Restart" or "Home" button, so only a shown one can
    /// match, and the first in tree order wins if several are shown.
    /// </summary>
    static T Shown<T>(string name) where T : Component
    {
        return Engine.All().Where(g => g.name == name).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null)
            ?? throw new ArgumentException("no shown " + typeof(T).Name + " " + name);
    }

    static void Show(GameObject go, int depth)
    {
        if (!go.activeInHierarchy) return;
        // Two spaces per level of depth, then the text of a Text component in quotes and tags for
        // a Button or Slider.
        string line = new string(' ', 2 * depth) + go.name;
        Text text = go.GetComponent<Text>();
        Button button = go.GetComponent<Button>();
        Slider slider = go.GetComponent<Slider>();
        if (text != null) line += " \"" + text.text + "\"";
        if (button != null) line += button.interactable ? " [button]" : " [button, not interactable]";
        if (slider != null) line += " [slider " + slider.value.ToString(CultureInfo.InvariantCulture) + "]";
        Console.WriteLine(line);
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Show(go.transform.GetChild(i).gameObject, depth + 1);
        }
    }

    /// <summary>
    /// A new GameObject registers itself as a root, and SetParent with a parent takes it off the
    /// root list, while a null parent leaves it a root. During scene building SetActive fires no
    /// callbacks; Load wakes the whole tree afterwards.
    /// </summary>
    static GameObject Go(string name, GameObject parent, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    static GameObject Button(string name, GameObject parent, Action click)
    {
        GameObject go = Go(name, parent);
        // onClick is a plain delegate, which Command invokes for "click NAME".
        go.AddComponent<Button>().onClick = click;
        return go;
    }

    static GameObject Dialog(string name, GameObject parent, params (string name, Action click)[] buttons)
    {
        // The dialog starts hidden while its buttons are active, so they become clickable only
        // once game code shows the dialog.
        GameObject dialog = Go(name, parent, false);
        foreach (var b in buttons)
        {
            Button(b.name, dialog, b.click);
        }
        return dialog;
    }

    /// <summary>
    /// Gives every GameObject, Transform and engine component slot still empty a blank hidden
    /// object named after the slot.
    /// </summary>
    static void Fill(Component script)
    {
        // Reads only public instance fields and skips any already set, so Fill must come after the
        // explicit wiring. The new objects are hidden children of the script's object, so they
        // never appear in "show" or as click targets.
        foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.GetValue(script) != null) continue;
            System.Type type = field.FieldType;
            // The namespace test is a prefix match, so UnityEngine.UI types such as Text and
            // Slider are created too.
            if (type == typeof(GameObject)) field.SetValue(script, Go(field.Name, script.gameObject, false));
            else if (type == typeof(Transform)) field.SetValue(script, Go(field.Name, script.gameObject, false).transform);
            else if (typeof(Component).IsAssignableFrom(type) && type.Namespace.StartsWith("UnityEngine"))
                field.SetValue(script, Go(field.Name, script.gameObject, false).AddComponent(type));
        }
    }

    /// <summary>
    /// The four AudioSources must be added in this order, because SoundManager_Script reaches them
    /// by child index: 0 menu music, 1 gameplay music, 2 click, 3 level end.
    /// </summary>
    static GameObject SoundManager()
    {
        var manager = new GameObject("SoundManager");
        var sound = manager.AddComponent<SoundManager_Script>();
        foreach (string clip in new[] { "mmSound", "gpSound", "levelFail", "levelComplete", "buttonClick" })
        {
            // Clips are set by field name through reflection, so each string must match a public
            // field of SoundManager_Script exactly; otherwise GetField gives null and SetValue
            // throws.
            typeof(SoundManager_Script).GetField(clip).SetValue(sound, new AudioClip { name = clip });
        }
        foreach (string source in new[] { "menuMusic", "gameplayMusic", "click", "levelEnd" })
        {
            Add<AudioSource>(source, manager);
        }
        return manager;
    }

    static void MainMenu()
    {
        SoundManager();
        // The purchase object is its own root, handed to the menu below with two SKU IDs.
        var shop = new GameObject("pelderixInApp").AddComponent<PELDERIXInAppPurchases>();
        shop.SKUS = new[] { new PELDERIXInAppPurchases.Item { ID = "remove_ads" }, new PELDERIXInAppPurchases.Item { ID = "unlock_all_levels" } };

        var menus = new GameObject("Menus").AddComponent<Menus_Script_Handler>();
        GameObject m = menus.gameObject;
        menus.pelderixInApp = shop;
        menus.enableHints_loadingScreen = true;
        menus.usingAboutUs_Dialoug = true;
        menus.aboutUs_text = "An underwater hunting game: dive, find the fish of the objective and hunt them before the time runs out.";
        menus.fb_Link = "https://example.com/facebook";
        menus.youTube_Link = "https://example.com/youtube";
        menus.gPlus_Link = "https://example.com/google-plus";
        menus.twitterLink = "https://example.com/twitter";
        menus.privacyLink = "https://example.com/privacy";

        GameObject main = menus.main_menu_screen = Go("main_menu_screen", m);
        menus.PlayButton = Button("PlayButton", main, menus.playButton);
        Button("Settings", main, () => menus.settingsDialoug(true));
        menus.aboutUsButton = Button("aboutUsButton", main, () => menus.aboutUsDialoug(true));
        menus.RemoveAdsButton = Button("RemoveAdsButton", main, menus.RemoveAdsButtonPressed);
        menus.restore = Button("restore", main, menus.RestoreButtonClick);
        Button("RateUs", main, menus.rateUSButton);
        Button("Facebook", main, menus.visitFacebook);
        Button("YouTube", main, menus.visitYoutube);
        Button("Twitter", main, menus.visitTwitter);
        Button("GooglePlus", main, menus.visitGooglePlus);
        Button("Privacy", main, menus.privacyPolicy);
        menus.noAbout_US_MoreApps = Go("noAbout_US_MoreApps", main);
        // MoreApps sits under noAbout_US_MoreApps, so hiding that object also hides the button.
        Button("MoreApps", menus.noAbout_US_MoreApps, menus.moreAppsButton);

        GameObject settings = menus.settings_Dialoug = Dialog("settings_Dialoug", m,
            ("Low", () => menus.changeQuality_Settings(1)), ("Medium", () => menus.changeQuality_Settings(2)), ("High", () => menus.changeQuality_Settings(3)));
        menus.lowCheck = Go("lowCheck", settings, false);
        menus.mediumCheck = Go("mediumCheck", settings, false);
        menus.highCheck = Go("highCheck", settings, false);
        // Slider values start at 0 and change only through "slide" or game code.
        menus.volumeSilder_ref = Add<Slider>("volumeSilder_ref", settings);
        menus.musicSilder_ref = Add<Slider>("musicSilder_ref", settings);
        Button("SettingsClose", settings, () => menus.settingsDialoug(false));

        menus.aboutUs_Dialoug = Dialog("aboutUs_Dialoug", m, ("AboutClose", () => menus.aboutUsDialoug(false)));
        menus.aboutUs_Text_UI = Add<Text>("aboutUs_Text_UI", menus.aboutUs_Dialoug);

        GameObject selection = menus.level_selection = Go("level_selection", m, false);
        // Four level cards, of which only the first is shown; each has an active lock child, which
        // shows whenever its card does.
        menus.level = new GameObject[4];
        for (int i = 0; i < menus.level.Length; i++)
        {
            menus.level[i] = Go("Card" + (i + 1), selection, i == 0);
            Go("lock", menus.level[i]);
        }
        Button("LeftArrow", selection, menus.leftArrow);
        Button("RightArrow", selection, menus.rightArrow);
        menus.playButtonLSS = Button("playButtonLSS", selection, menus.PlayLevel);
        Button("Back", selection, menus.backButton);
        menus.unlockAllButton = Button("unlockAllButton", selection, menus.unlockAllButtonPressed);
        Button("WatchVideo", selection, menus.watch_Video_toUnlockNextLevel);
        Fill(menus);
    }

    static void Level1()
    {
        var g = new GameObject("Gameplay");
        var gp = g.AddComponent<Gameplay_Script_Handler>();
        // The timer shares the Gameplay object with the handler.
        var timer = g.AddComponent<TimeScript>();
        timer.mm_ss = true;
        gp.SoundMangaer = SoundManager();
        // Taking this sound manager off the root list keeps Load from waking it and keeps it out
        // of every search and frame; only copies made by Instantiate come alive.
        Engine.Prefab(gp.SoundMangaer);

        gp.objective_dailoug = Go("objective_dailoug", g, false);
        Add<Text>("objectiveText", Go("objectivePanel", gp.objective_dailoug));
        Button("Ok", gp.objective_dailoug, gp.Ok_dailoug_pressed);

        gp.gp_1 = Go("gp_1", g);
        Button("Pause", gp.gp_1, gp.pause_game_play);
        Button("Objective", gp.gp_1, gp.show_ObjectiveDialoug);
        timer.TimerText = Add<Text>("timerText", gp.gp_1);
        gp.pause_dailoug = Dialog("pause_dailoug", g, ("Resume", gp.resume_game_play), ("Restart", gp.restart_game_play), ("Home", gp.home));
        gp.level_fail = Dialog("level_fail", g, ("Restart", gp.restart_game_play), ("Home", gp.home));
        gp.level_complete = Dialog("level_complete", g, ("Next", gp.next_button_pressed), ("Restart", gp.restart_game_play), ("Home", gp.home));
        gp.rate_us_dialoug = Dialog("rate_us_dialoug", g, ("RateUs", gp.rateUSButton), ("NotNow", gp.not_now_rate));
        gp.skipButton = Button("skipButton", g, gp.skip_Button_Clicked);
        // Button always builds an active object, so the skip button is hidden afterwards.
        gp.skipButton.SetActive(false);

        gp.fish_Killed = Go("fish_Killed", g);
        // Ten hidden icons, fishIcon0 to fishIcon9, under fish_Killed.
        for (int i = 0; i < 10; i++)
        {
            Go("fishIcon" + i, gp.fish_Killed, false);
        }
        Add<Text>("killCounter", gp.fish_Killed);
        gp.upper_Middle_Text = Add<Text>("upper_Middle_Text", g, false).gameObject;

        GameObject loading = Go("loadingCanvas", g);
        Add<Text>("loadingText", loading);
        gp.loadingScreenObject = Go("loadingScreenObject", loading, false);
        Add<Image>("fadeOut", gp.loadingScreenObject).gameObject.AddComponent<fadeOut>();
        Add<Text>("hint", gp.loadingScreenObject).gameObject.AddComponent<Hint_Populate_Data>().hint_data = new[]
        {
            "Only the fish of the objective count.",
            "The timer stops while the game is paused.",
            "Aim well: a wrong fish can fail the level."
        };
        gp.GP_sound = Go("GP_sound", g);

        // Level 1 becomes the hidden object Level_1, with 3 as total_Fish and 60 as total_Time.
        LevelModels l1 = Level(gp, 1, Type.Shark, Kill.shark, Gun.Shortgun, 3, 60, Fish.Shark, "Hunt 3 sharks before the time runs out.");
        GameObject deadShark = Go("DeadShark", l1.gameObject);
        // DeadShark carries an Animation with a "Death" clip, so the event command can reach its
        // behaviours once Level_1 is shown.
        deadShark.AddComponent<Animation>().AddClip("Death");
        deadShark.AddComponent<Rigidbody>();
        deadShark.AddComponent<RemoveFishBody>();

        LevelModels l2 = Level(gp, 2, Type.Island, Kill.baracuda, Gun.Pistol, 2, 90, Fish.Baracuda, "Hunt 2 barracudas near the island.");
        l2.cutSceneBool = true;
        GameObject ship = Go("Shipp", l2.gameObject);
        ship.AddComponent<Animator>();
        var cutScene = ship.AddComponent<cutSceneArchitecture>();
        // The cut scene's completion object is the ship itself, and LV points back to level 2;
        // Fill then gives its remaining empty slots hidden objects.
        cutScene.cutScene_Complete = ship;
        cutScene.LV = l2;
        Fill(cutScene);

        LevelModels l3 = Level(gp, 3, Type.Mix, Kill.mix, Gun.Sniper, 2, 120, Fish.allfishes, "Hunt any 2 fish with the sniper.");
        LevelModels l4 = Level(gp, 4, Type.Shark, Kill.tunafish, Gun.knife, 2, 20, Fish.Tuna, "From the cage, hunt 2 tuna and nothing else.");
        l4.inCage = true;
        l4.killOnly_currentLevelKillFishType_Bool = true;
        // This order is the order in which kill searches, so if several levels are shown, the
        // lowest one takes the kill.
        gp.totalLevels = new[] { l1.gameObject, l2.gameObject, l3.gameObject, l4.gameObject };
        Fill(gp);
    }

    /// <summary>
    /// Each level is a hidden child of the Gameplay object. Fill(level) runs after rfps_Player is
    /// set, so that field keeps its InputControl object.
    /// </summary>
    static LevelModels Level(Gameplay_Script_Handler gp, int number, Type type, Kill kill, Gun gun, int fish, int time, Fish target, string objective)
    {
        GameObject go = Go("Level_" + number, gp.gameObject, false);
        var level = go.AddComponent<LevelModels>();
        level.GP = gp;
        level.currentLevelType = type;
        level.currentLevelKillFishType = kill;
        level.currentGun = gun;
        level.total_Fish = fish;
        level.total_Time = time;
        level.objective_Text = objective;
        level.rfps_Player = Add<InputControl>("rfps_Player", go).gameObject;
        Fill(level);

        var view = Add<ObjectiveDialougVideo>("ObjectiveDialougVideo", go);
        view.currentfish = target;
        view.allFishes = Go("allFishes", view.gameObject, false);
        // Nine hidden objects, randomFish0 to randomFish8, feed AllFishesEffect.
        view.allFishes.AddComponent<AllFishesEffect>().fishesRandom =
            Enumerable.Range(0, 9).Select(i => Go("randomFish" + i, view.allFishes, false)).ToArray();
        foreach (string model in new[] { "Baracuda", "Bluetang", "Eel", "Mantaray", "Napolean", "Stonefish", "Sunfish", "Shark", "Tuna" })
        {
            GameObject fishModel = Go(model, view.gameObject, false);
            fishModel.AddComponent<enableFishes>().currentFish = Go(model + "Model", fishModel, false);
            // Each model name must match a public field of ObjectiveDialougVideo, or GetField
            // gives null and SetValue throws; each model object holds a hidden "<name>Model" child
            // as its enableFishes target.
            typeof(ObjectiveDialougVideo).GetField(model).SetValue(view, fishModel);
        }
        Fill(view);
        return level;
    }
}
