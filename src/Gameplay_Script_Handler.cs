/*
 * Runs one gameplay scene: it makes sure a sound manager exists, reads the chosen and unlocked
 * level numbers from PlayerPrefs, and turns on the matching level object. It then drives the HUD,
 * timer, pause menu and objective dialog, and ends the level through one-shot fail/complete
 * dialogs. The level objects call back through the static _instance or a direct reference.
 * Pausing, the objective dialog and the end dialogs all hide the controls and stop the TimeScript
 * timer; pause and the end dialogs also drop Time.timeScale near zero. Time.timeScale is global,
 * so any path that leaves the scene sets it back to 1 first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Gameplay_Script_Handler : MonoBehaviour {

    public GameObject skipButton;
    public GameObject objective_dailoug;
    public GameObject gp_1,gp_2,gp_3;
    public GameObject rfps_movementControls;
    public GameObject rfps_weaponControls;
    public GameObject loadingScreenObject;
    public GameObject fish_Killed;
    public GameObject upper_Middle_Text;
    public GameObject pause_dailoug;
    public GameObject level_fail;
    public GameObject level_complete;
    public GameObject[] totalLevels;
    public GameObject GP_sound;
    public GameObject SoundMangaer;

    public bool level_complete_or_fail_event;
    public bool displayAdsOnce;

    public bool  level_complete_test, level_fail_test;

    public GameObject rate_us_dialoug;
    public int selectedLevel_Prefs;
    public int unlockedLevel_Prefs;

    /// <summary>
    /// Set in Awake, so the handler of the most recently loaded scene is the one that level objects
    /// reach.
    /// </summary>
    public static Gameplay_Script_Handler _instance;
    public static bool is_Pause = true;
    void Awake()
    {
        _instance = this;
        if (SoundManager_Script._instance == null)
        {
            Instantiate(SoundMangaer);
             Debug.Log("Instantiate SoundManager Bro");
        }
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.playMusic_Sound(SoundManager_Script._instance.gpSound);
        }
		// Both keys default to 1 when unset. The level complete and next button paths rewrite
		// them, and the scene is then reloaded, which re-runs this read.
		selectedLevel_Prefs = PlayerPrefs.GetInt( "Selected_level",1);
		unlockedLevel_Prefs = PlayerPrefs.GetInt("unlockLevel",1);
        // Time.timeScale survives scene loads, so it is reset here in case the previous scene left
        // it near zero.
        Time.timeScale=1;

        // Use to  Load coming from GP from ChartBoost or not
        PlayerPrefs.SetInt("ChartBoastPart", 1);
        Debug.Log("Hide Banner and Log Screen Event Call Sent");

        ConsoliPELDERIXUtills.logScreen("User started playing : "+selectedLevel_Prefs);
        // Level n maps to totalLevels[n - 1]; with 3 levels a stored 3 activates index 2, and a
        // stored 4 skips activation.
        if( selectedLevel_Prefs <= totalLevels.Length ){
           loadNextLevel(selectedLevel_Prefs);
        }
      
        StartCoroutine(loadScreenDisplay());
    }
    void Start()
    {
        // Writes the selected level into the Text on child 0 of the loading screen's parent, which
        // is a sibling of the loading screen.
        loadingScreenObject.transform.parent.GetChild(0).gameObject.GetComponent<Text>().text = "SelectedPlayer Pref is : " + selectedLevel_Prefs.ToString();
    }

    public void show_fish_killed(string str)
    {
        // The counter Text sits on child 10 of fish_Killed, so reordering that object's children
        // breaks this lookup.
        fish_Killed.transform.GetChild(10).gameObject.GetComponent<Text>().text = str;
    }

    public void show_Text_On_Screen(string str)
    {
        upper_Middle_Text.GetComponent<Text>().text = str;
        StartCoroutine(show_Text());
    }
    IEnumerator show_Text()
    {
        upper_Middle_Text.SetActive(true);
        yield return new WaitForSeconds(2f);
        upper_Middle_Text.SetActive(false);
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, and timeScale is 1 here. The controls stay hidden until the
    /// objective dialog's OK press re-shows them.
    /// </summary>
    IEnumerator loadScreenDisplay()
    {
        hide_all_game_play_buttons();
        loadingScreenObject.SetActive(true);
        yield return new WaitForSeconds(2f);
        loadingScreenObject.SetActive(false);
    }

    void Update()
    {
        // On Android the back key arrives as Escape, so back also pauses until the level has ended.
        if (Input.GetKeyDown(KeyCode.Escape) && !level_complete_or_fail_event)
        {
            pause_game_play();
        }

        


        // These inspector toggles let an end dialog be fired by hand. Each is cleared before the
        // call so the dialog opens only once.
        if(level_complete_test){
            level_complete_test = false;
            level_complete_dailoug();
        }
        if(level_fail_test){
           level_fail_test =false;
            level_fail_dailoug();
        }


    }

    public void rateUSButton(){
        if (SoundManager_Script._instance != null) {
			SoundManager_Script._instance.buttonClickSound ();
		}
        ConsoliAds.Instance.LogScreen("User Rated from Gameplay");
        Application.OpenURL(ConsoliAds.Instance.RateUsURL());
    }

    public void hide_all_game_play_buttons()
    {
        // MyGameConstants.buttons_Visible mirrors this state for other scripts;
        // show_all_game_play_buttons sets it back to true.
        MyGameConstants.buttons_Visible = false;
        gp_1.SetActive(false);
        gp_2.SetActive(false);
        gp_3.SetActive(false);
        rfps_movementControls.SetActive(false);
        rfps_weaponControls.SetActive(false);
    }


    public void show_all_game_play_buttons()
    {
        MyGameConstants.buttons_Visible = true;
          gp_1.SetActive(true);
        gp_2.SetActive(true);
        gp_3.SetActive(true);
        // Shark levels get only the weapon controls, while Mix and Island both get movement and
        // weapon controls. A ControlState matching none of the three leaves both rfps objects as
        // they were.
        if(MyGameConstants.currentControls ==  MyGameConstants.ControlState.sharkControls){
             Debug.Log("SharkControls");
              rfps_movementControls.SetActive(false);
            rfps_weaponControls.SetActive(true);
        }else if( MyGameConstants.currentControls == MyGameConstants.ControlState.MixhuntingControls ){
             Debug.Log("All controls");
              rfps_movementControls.SetActive(true);
            rfps_weaponControls.SetActive(true);
        }else if(MyGameConstants.currentControls == MyGameConstants.ControlState.IslandControls ){
             Debug.Log("All controls");
              rfps_movementControls.SetActive(true);
            rfps_weaponControls.SetActive(true);
        }
        
    }

    public void display_objective_dailoug(string txtObj)
    {
        // Opening the objective pauses play logically through is_Pause and the timer, but
        // timeScale is not changed.
        is_Pause = true;
        stop_Timer();
        ObjectiveDialougVideo._instance.onEnable_ObjectiveDialoug();
        objective_dailoug.SetActive(true);
        // The objective Text is the first child of the dialog's first child.
        objective_dailoug.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = txtObj;
    }
    public void show_ObjectiveDialoug()
    {
        is_Pause = true;
        stop_Timer();
        objective_dailoug.SetActive(true);
        ObjectiveDialougVideo._instance.onEnable_ObjectiveDialoug();
    }

    void objective_text()
    {

        if (selectedLevel_Prefs == 1)
        {
            objective_dailoug.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Sample Objective Test Text you can copy and paste the if condition dont forget to change to change level name";
        }
        if (selectedLevel_Prefs == 2)
        {
            objective_dailoug.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Sample Objective Test Text you can copy and paste the if condition dont forget to change to change level name";
        }
        if( selectedLevel_Prefs == 3){
            objective_dailoug.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "Sample Objective Test Text you can copy and paste the if condition dont forget to change to change level name";
        }
    }


    public void Ok_dailoug_pressed()
    {
        // Undoes display_objective_dailoug in reverse order. The controls come back through a 0.25
        // s coroutine rather than at once.
        is_Pause = false;
        ObjectiveDialougVideo._instance.OnDisable_ObjectiveDialoug();
        start_Timer();
        objective_dailoug.SetActive(false);
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        StartCoroutine(disable_game_play_buttons_on_start(0.25f));
    }


    public void skip_Button_Active()
    {
        skipButton.SetActive(true);
        Debug.Log("Skip Button Activated");
    }
    public void skip_Button_Deactivated()
    {
        skipButton.SetActive(false);
        Debug.Log("Skip Button DeActivated");
    }
    public void skip_Button_Clicked()
    {
        // Looks up the cutscene object by its exact name "Shipp". The level is then started
        // through the same totalLevels[selected - 1] mapping as loadNextLevel, and
        // level_Initialize opens its objective dialog.
        GameObject shipp = GameObject.Find("Shipp");
        shipp.SetActive(false);
        totalLevels[selectedLevel_Prefs - 1].GetComponent<LevelModels>().level_Initialize();
        skip_Button_Deactivated();
        Debug.Log("Skip button clicked");
    }

    public void time_Over()
    {
        Debug.Log("time is over");
        // Controls hide at once, and the fail dialog follows after 3 scaled seconds. If a result
        // was already shown, level_fail_dailoug ignores the call.
        StartCoroutine(time_Over_GameOver());
    }
    IEnumerator time_Over_GameOver()
    {
        hide_all_game_play_buttons();
        yield return new WaitForSeconds(3f);
        level_fail_dailoug();
    }

    /// <summary>
    /// All three timer helpers fetch TimeScript from this same GameObject on each call, so that
    /// component must sit beside this script.
    /// </summary>
    public void start_Timer() { 
        gameObject.GetComponent<TimeScript>().Stop = false; 
    }
    public void stop_Timer() { 
        gameObject.GetComponent<TimeScript>().Stop = true;
    }
    public void set_TimerVal(float val) {
        gameObject.GetComponent<TimeScript>().TimerVal = val;
    }

    IEnumerator disable_game_play_buttons_on_start(float disable_time)
    {
        yield return new WaitForSeconds(disable_time);
        show_all_game_play_buttons();
    }

   

    public void pause_game_play()
    {
        is_Pause = true;
        if ( SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Stop();
        }
         Debug.Log("Interstitial Call Sent Now Show Ad = Pause Interstitial");
        ConsoliPELDERIXUtills.showAd(3);

        hide_all_game_play_buttons();
       
        // A near-zero timeScale freezes scaled time. Coroutines waiting on WaitForSeconds, such as
        // show_Text, barely advance until resume_game_play restores 1.
        Time.timeScale = 0.0000001f;
        pause_dailoug.SetActive(true);
        stop_Timer();
    }
    public void resume_game_play()
    {
          is_Pause = false;
        if (SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
            SoundManager_Script._instance.gp_Sound_Resume();
        }

         // The controls are restored from the stored control state, so a shark level gets its
         // weapon-only layout back.
         show_all_game_play_buttons();
        Time.timeScale = 1;
        start_Timer();
       pause_dailoug.SetActive(false);
    }

    public void restart_game_play()
    {
        if ( SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
        Time.timeScale = 1;

        // Only when the AudioSource on the sound manager's child 3 is playing is
        // levelFail_Or_CompleteSound called with levelFail before the reload.
        if( SoundManager_Script._instance.transform.GetChild(3).GetComponent<AudioSource>().isPlaying){
             SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelFail);
        }
        // Reloading the active scene re-runs Awake, which reads Selected_level again and resets
        // the one-shot flags.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        
    }
    public void home()
    {
        if ( SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }
          Time.timeScale = 1;
        
       // Loads build index 1, the same scene that next_button_pressed opens after the last level.
       Application.LoadLevel(1);
    }

    public void not_now_rate(){
        if ( SoundManager_Script._instance != null)
        {
            SoundManager_Script._instance.buttonClickSound();
        }

        rate_us_dialoug.SetActive(false);
        // This swaps the one-time rate dialog for the normal complete panel that
        // level_complete_dailoug would otherwise have shown.
        level_complete.SetActive(true);
        
    }

    public void level_fail_dailoug()
    {
        // level_complete_or_fail_event makes fail and complete mutually exclusive and one-shot per
        // scene load. It also stops Escape from opening the pause menu afterwards.
        if(!level_complete_or_fail_event){
            ConsoliPELDERIXUtills.logScreen("User Failed LevelNo : " + selectedLevel_Prefs);
            level_complete_or_fail_event = true;
            GP_sound.SetActive(false);
            if ( SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.gp_Sound_Stop();
                SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelFail);
            }
            hide_all_game_play_buttons();
            Handheld.Vibrate();
            Time.timeScale = 0.0000001f;
            level_fail.SetActive(true);
            showAds();
        }
    }

    public void level_complete_dailoug()
    {
        if(!level_complete_or_fail_event){
            level_complete_or_fail_event = true;
            
            ConsoliPELDERIXUtills.logScreen("User Completed LevelNo : " + selectedLevel_Prefs);
            // Progress advances only when the played level is the furthest unlocked one. With
            // unlockLevel 4, completing level 4 stores 5, while completing level 2 leaves 4.
            if (PlayerPrefs.GetInt("Selected_level", 1) == PlayerPrefs.GetInt("unlockLevel", 1))
            {
                PlayerPrefs.SetInt("unlockLevel", PlayerPrefs.GetInt("unlockLevel", 1)+1);
                unlockedLevel_Prefs = PlayerPrefs.GetInt("unlockLevel", 1);
            } 
            Handheld.Vibrate();
            if ( SoundManager_Script._instance != null)
            {
                SoundManager_Script._instance.gp_Sound_Stop();
                SoundManager_Script._instance.levelFail_Or_CompleteSound(SoundManager_Script._instance.levelComplete);
            }
            hide_all_game_play_buttons();
            Time.timeScale = 0.0000001f;

            // rateDialoug_show reads 0 when unset. It is set to 1 in PlayerPrefs before showing,
            // so completing level 3 shows the rate dialog at most once across sessions.
            if( PlayerPrefs.GetInt("Selected_level" ,1) ==3 && PlayerPrefs.GetInt("rateDialoug_show") !=1 ){
                PlayerPrefs.SetInt("rateDialoug_show" , 1);
                rate_us_dialoug.SetActive(true);
            }else{   

            rate_us_dialoug.SetActive(false);
            level_complete.SetActive(true);
             }
            showAds();
        }
    }

    public void next_button_pressed()
    {
        Time.timeScale = 1;
        SoundManager_Script._instance.buttonClickSound();
        // With 5 levels, completing levels 1–4 stores the next number and reloads this scene.
        // Completing level 5 takes the else branch, which stores the two flags and loads scene 1.
        if (selectedLevel_Prefs < totalLevels.Length)
        {
            PlayerPrefs.SetInt("Selected_level", PlayerPrefs.GetInt("Selected_level", 1)+1);
            selectedLevel_Prefs = PlayerPrefs.GetInt("Selected_level", 1);

            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        else{
            PlayerPrefs.SetString("Coming_From_GP", "Yes");
            PlayerPrefs.SetInt("ChartBoastPart", 0);
            SceneManager.LoadScene(1);
        }
    }


    void loadNextLevel(int levelNumber)
    {
       // levelNumber must be at least 1; the caller checks only the upper bound against
       // totalLevels.Length.
       Debug.Log("levelNumber is :" + levelNumber);
       // Level numbers start at 1, so level n is totalLevels[n - 1].
       totalLevels[levelNumber - 1].SetActive(true);
    }
    void showAds()
    {
        // displayAdsOnce lets fail and complete share one call per scene load, even if both
        // dialogs are reached.
        if (!displayAdsOnce)
        {
            displayAdsOnce = true;
            PlayerPrefs.SetInt("ChartBoastPart", 1); // Use to  Load coming from GP from ChartBoost or not
            Debug.Log("Interstitial Call Sent Now Show Ad = Gameplay(Fail/Complete) Interstitial");
            ConsoliPELDERIXUtills.showAd(2);
        }
    }

}
