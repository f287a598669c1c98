/*
 * Ties the cutscene's lifetime to the gameplay skip button and lowers the cage through the
 * Animator's CageDown flag. It hands over to play by hiding the cutscene and initializing the
 * level model.
 */
using UnityEngine;

public class cutSceneArchitecture : MonoBehaviour
{

    public GameObject cutScene_Complete;
    public bool check;
    public Animator cageAnim;
    public LevelModels LV;
    public void OnEnable()
    {
        Gameplay_Script_Handler._instance.skip_Button_Active();
    }

    public void cageAnimStart()
    {
        cageAnim.SetBool("CageDown", true);
    }
    public void switch_To_FPS()
    {
        cutScene_Complete.SetActive(false);
        LV.level_Initialize();

    }

    public void OnDisable()
    {
        Gameplay_Script_Handler._instance.skip_Button_Deactivated();
    }
}
