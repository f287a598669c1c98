/*
 * Fades this Image nearly transparent over 1.9 s on each enable, ignoring time scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class fadeOut : MonoBehaviour {


    void OnEnable () {

        GetComponent<Image>().CrossFadeAlpha(0.01f, 1.9f, true);

    }

}
