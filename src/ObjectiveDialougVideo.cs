/*
 * Shows the objective for one target fish, chosen by currentfish. Start turns on its UI panel.
 * onEnable_ObjectiveDialoug turns on the objective camera and that fish's model, and
 * OnDisable_ObjectiveDialoug turns the camera and every model off. show_Fish_Killed flashes a
 * random praise text or the wrong text for two seconds. These two dialog methods are not Unity
 * messages, because their names differ from OnEnable and OnDisable, so they run only when called.
 */
using UnityEngine;
using System.Collections;

public class ObjectiveDialougVideo : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so if there is more than one instance, the last to wake is the one other
    /// scripts reach.
    /// </summary>
    public static ObjectiveDialougVideo _instance;

    /// <summary>
    /// Unity stores a serialized enum by its number, so inserting or reordering names changes the
    /// fish already chosen in the inspector. allfishes is last and selects the group objects
    /// instead of a single fish.
    /// </summary>
    public enum fishes { Baracuda, Bluetang, Eel, Mantaray, Napolean, Stonefish, Sunfish, Shark, Tuna, allfishes };
    public fishes currentfish;

    public GameObject objectiveCamera;

    public GameObject allFishes;
    public GameObject allFishes_UI;

    public GameObject Baracuda;
    public GameObject Baracuda_UI;
    public GameObject Baracuda_UI2;

    public GameObject Bluetang;
    public GameObject Bluetang_UI;
    public GameObject Bluetang_UI2;

    public GameObject Eel;
    public GameObject Eel_UI;
    public GameObject Eel_UI2;

    public GameObject Mantaray;
    public GameObject Mantaray_UI;
    public GameObject Mantaray_UI2;

    public GameObject Napolean;
    public GameObject Napolean_UI;
    public GameObject Napolean_UI2;

    public GameObject Stonefish;
    public GameObject Stonefish_UI;
    public GameObject Stonefish_UI2;

    public GameObject Sunfish;
    public GameObject Sunfish_UI;
    public GameObject Sunfish_UI2;

    public GameObject Shark;
    public GameObject Shark_UI;
    public GameObject Shark_UI2;

    public GameObject Tuna;
    public GameObject Tuna_UI;
    public GameObject Tuna_UI2;

    public GameObject kill_Text;
    public GameObject wrong_Text;
    public GameObject perfect_Text;
    public GameObject niceshot_Text;

    void Awake()
    {
        _instance = this;
    }
    void Start()
    {

        // Every enum name has a case here. This only activates the panel; nothing in this class
        // hides the _UI panel again.
        switch (currentfish)
        {
            case fishes.allfishes:
                allFishes_UI.SetActive(true);
                break;
            case fishes.Baracuda:
                Baracuda_UI.SetActive(true);
                break;
            case fishes.Bluetang:
                Bluetang_UI.SetActive(true);
                break;
            case fishes.Eel:
                Eel_UI.SetActive(true);
                break;
            case fishes.Mantaray:
                Mantaray_UI.SetActive(true);
                break;
            case fishes.Napolean:
                Napolean_UI.SetActive(true);
                break;
            case fishes.Shark:
                Shark_UI.SetActive(true);
                break;
            case fishes.Stonefish:
                Stonefish_UI.SetActive(true);
                break;
            case fishes.Sunfish:
                Sunfish_UI.SetActive(true);
                break;
            case fishes.Tuna:
                Tuna_UI.SetActive(true);
                break;
        }
    }


    public void onEnable_ObjectiveDialoug()
    {
        Debug.Log("In On Enable Function");
        objectiveCamera.SetActive(true);
        switch (currentfish)
        {
            case fishes.allfishes:
                allFishes.SetActive(true);
                break;
            case fishes.Baracuda:
                Baracuda.SetActive(true);
                break;
            case fishes.Bluetang:
                Bluetang.SetActive(true);
                break;
            case fishes.Eel:
                Eel.SetActive(true);
                break;
            case fishes.Mantaray:
                Mantaray.SetActive(true);
                break;
            case fishes.Napolean:
                Napolean.SetActive(true);
                break;
            case fishes.Shark:
                Debug.Log("Shark Active");
                Shark.SetActive(true);
                break;
            case fishes.Stonefish:
                Stonefish.SetActive(true);
                break;
            case fishes.Sunfish:
                Sunfish.SetActive(true);
                break;
            case fishes.Tuna:
                Tuna.SetActive(true);
                break;
        }
    }

    public void OnDisable_ObjectiveDialoug()
    {
        // Turns everything off whatever currentfish is, so it also clears a model left on after
        // currentfish changed.
        allFishes.SetActive(false);
        objectiveCamera.SetActive(false);
        Baracuda.SetActive(false);
        Bluetang.SetActive(false);
        Eel.SetActive(false);
        Mantaray.SetActive(false);
        Napolean.SetActive(false);
        Shark.SetActive(false);
        Stonefish.SetActive(false);
        Sunfish.SetActive(false);
        Tuna.SetActive(false);
    }

    public void show_Fish_Killed(bool done)
    {
        StartCoroutine(fishkilled_hintText(done));
    }

    IEnumerator fishkilled_hintText(bool done)
    {
        if (done)
        {
            // Integer Random.Range excludes its upper bound, so r is 0, 1 or 2, and each of the
            // three praise texts is equally likely.
            int r = Random.Range(0, 3);
            switch (r)
            {
                case 0:
                    kill_Text.SetActive(true);
                    break;
                case 1:
                    niceshot_Text.SetActive(true);
                    break;
                case 2:
                    perfect_Text.SetActive(true);
                    break;
            }
        }
        else
        {
            wrong_Text.SetActive(true);
        }
        // After two seconds every text is hidden, including the one just shown, along with all
        // nine _UI2 panels. allFishes has no second panel, and nothing in this class shows the
        // _UI2 panels.
        yield return new WaitForSeconds(2.0f);
        wrong_Text.SetActive(false);
        kill_Text.SetActive(false);
        niceshot_Text.SetActive(false);
        perfect_Text.SetActive(false);
        Baracuda_UI2.SetActive(false);
        Bluetang_UI2.SetActive(false);
        Eel_UI2.SetActive(false);
        Mantaray_UI2.SetActive(false);
        Napolean_UI2.SetActive(false);
        Shark_UI2.SetActive(false);
        Stonefish_UI2.SetActive(false);
        Sunfish_UI2.SetActive(false);
        Tuna_UI2.SetActive(false);
    }

}
