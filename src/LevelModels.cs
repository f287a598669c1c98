/*
 * Sets up one level and judges its kills. Awake places the player, camera and optional cage, and
 * records the fish target. Start picks the weapon, timer length and control layout, then opens the
 * objective dialog unless a cutscene comes first; skip_Button_Clicked then calls level_Initialize.
 * Each kill is checked against the required fish type. Finishing the count, or a forbidden wrong
 * kill, waits 5 s and then asks the gameplay handler for the complete or fail dialog.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelModels : MonoBehaviour {

	 public bool cutSceneBool;
	 public levelType currentLevelType;
	 public killFishType currentLevelKillFishType;
	 public bool killOnly_currentLevelKillFishType_Bool;
	 [HideInInspector]
	 public killFishType currentFish;

	 public int total_Fish;
	 string[] right_KilledTexts = {"Nice Shot","Killed","Perfect Shot","Good"};
	 string wrong_KilledText = "Wrong Fish";


     public bool inCage;
     public GameObject rfps_Player;
     public GameObject rfps_Camera;
     public GameObject rfps_Cage;
     public GameObject rfps_Weapon;

     public Transform rfps_PlayerPos;
     public Transform rfps_CameraPos;
     public Transform rfps_CagePos;

	 public string objective_Text;

	public Gameplay_Script_Handler GP;

	public int total_Time = 60;
	
	public Guns currentGun = Guns.Shortgun;


	void Awake()
	{
        // total_Fish is decremented per kill, so the starting target is kept here for the
        // killed/total counter.
        MyGameConstants.Total_Fish_To_Be_Killed = total_Fish;
		GP.show_fish_killed("0/" + total_Fish);
        // The cage is switched off first, so it appears only for levels with inCage set.
        rfps_Cage.SetActive(false);

        rfps_Player.transform.position = rfps_PlayerPos.position;
        rfps_Player.transform.rotation = rfps_PlayerPos.rotation;
        rfps_Camera.transform.position = rfps_CameraPos.position;
        rfps_Camera.transform.rotation = rfps_CameraPos.rotation;

        if (inCage)
        {
            rfps_Cage.SetActive(true);
            rfps_Cage.transform.position = rfps_CagePos.position;
            rfps_Cage.transform.rotation = rfps_CagePos.rotation;
        }

        if(currentLevelType == levelType.Island){
            rfps_Player.GetComponent<InputControl>().crouchHold = false;
        }

	}

	void Start()
	{

        // Each Guns value has its own selection call on InputControl; the numbers passed to
        // selectWeapon are that component's own indices.
        if (currentGun == Guns.Sniper)
        {
            rfps_Player.GetComponent<InputControl>().select_Sniper();
        }
        else if (currentGun == Guns.Shortgun)
        {
            rfps_Player.GetComponent<InputControl>().selectWeapon(6);
        }
        else if (currentGun == Guns.knife)
        {
            rfps_Player.GetComponent<InputControl>().selectWeapon(1);
        }
        else if (currentGun == Guns.Pistol)
        {
            rfps_Player.GetComponent<InputControl>().selectWeapon(2);
        }

        GP.set_TimerVal(total_Time);
        MyGameConstants.total_Enemies = total_Fish;

        // Shark and any other type fall through to shark controls.
        // Gameplay_Script_Handler.show_all_game_play_buttons reads this value to pick the layout.
        if(currentLevelType == levelType.Mix){
            MyGameConstants.currentControls = MyGameConstants.ControlState.MixhuntingControls;
        }else if(currentLevelType == levelType.Island){
             MyGameConstants.currentControls = MyGameConstants.ControlState.IslandControls;
        }else{
            MyGameConstants.currentControls = MyGameConstants.ControlState.sharkControls;
        }

		// Cutscene levels defer the objective dialog until skip_Button_Clicked calls
		// level_Initialize.
		if (!cutSceneBool) {
            level_Initialize();
        }
	}
	public void level_Initialize()
	{
        GP.display_objective_dailoug(objective_Text);
	}

	public void fish_Killed()
	{

        // currentFish must be set before this call. A mix level counts any fish. With total_Fish
        // 3, the first kill shows "1/3", and the third reaches 0, starts levelComplete and shows
        // "3/3".
        if (currentLevelKillFishType == killFishType.mix || currentLevelKillFishType == currentFish)
        {
            Debug.Log("The fish killed is : " + currentFish);
            total_Fish--;
            if (total_Fish == 0)
            {
                Debug.Log("Maar din sari machlian yo man");
                levelComplete();
            }
            string str = (MyGameConstants.Total_Fish_To_Be_Killed - total_Fish).ToString() + "/" + MyGameConstants.Total_Fish_To_Be_Killed;
            GP.show_fish_killed(str);
            ObjectiveDialougVideo._instance.show_Fish_Killed(true);
        }
        else
        {
            GP.show_Text_On_Screen(wrong_KilledText);
            ObjectiveDialougVideo._instance.show_Fish_Killed(false);

            // When set, one wrong kill fails the level after the 5 s wait; otherwise only the
            // on-screen message appears.
            if (killOnly_currentLevelKillFishType_Bool)
            {
                levelFailed();
            }
            else
            {
                Debug.Log("Ghalat fish maar di hai lekin chal koi ni chawla");
            }

        }
	}

    public void time_Over()
    {
        Debug.Log("Implement Time Over Function");
        // This path opens the fail dialog at once, without the 5 s delay used by levelFailed.
        GP.level_fail_dailoug();
    }

	public void levelComplete()
	{
		Gameplay_Script_Handler._instance.stop_Timer ();

       StartCoroutine(waitLevelComplete());
	}

	public void levelFailed()
	{
        StartCoroutine(waitLevelFail());
	}

    /// <summary>
    /// Both waits use scaled time. If a result dialog has already appeared meanwhile, the handler's
    /// one-shot flag makes the later call do nothing.
    /// </summary>
    IEnumerator waitLevelComplete()
    {
        GP.hide_all_game_play_buttons();
        yield return new WaitForSeconds(5f);
        GP.level_complete_dailoug();
    }
    IEnumerator waitLevelFail()
    {
        GP.hide_all_game_play_buttons();
        yield return new WaitForSeconds(5f);
        GP.level_fail_dailoug();
    }

	public enum killFishType{mix,shark,baracuda,mantaray,sunfish,tunafish,stonefish,napolean,bluetang,eel};
	public enum levelType{Shark,Island,Mix};
	public enum Guns{Sniper,Shortgun,Pistol,knife};
}
