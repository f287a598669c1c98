/*
 * Keeps currentFish active exactly while this object is enabled; the disable step tolerates a
 * destroyed fish.
 */
using UnityEngine;

public class enableFishes : MonoBehaviour
{

    public GameObject currentFish;
    void OnEnable()
    {
        currentFish.SetActive(true);
    }
    
    void OnDisable()
    {
        if (currentFish !=null)
        {  
            currentFish.SetActive(false);
        }
    }

}
