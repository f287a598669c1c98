using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Hint_Populate_Data : MonoBehaviour {

	public string[] hint_data;
	public int display_hintNumber;
	public int previousHint;
	public static bool enableHints;
	// Use this for initialization
	void Start () {
		// Hints run only if the static enableHints was set before Start.
		if (enableHints) {
			previousHint = -1;
			StartCoroutine (showHint ());
		}
	}

	IEnumerator showHint(){
		// A repeat of the previous index is redrawn at once without the 2 s wait, so no hint shows
		// twice in a row, unless there is only one hint.
		display_hintNumber = Random.Range (0, hint_data.Length);

		if (display_hintNumber != previousHint || hint_data.Length == 1) {
			GetComponent<Text> ().text = "Hint: " + hint_data [display_hintNumber];
			previousHint = display_hintNumber;
			yield return new WaitForSeconds(2f);
			StartCoroutine (showHint ());
		} else {
			StartCoroutine (showHint ());
		}
	}
}
