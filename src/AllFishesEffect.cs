/*
 * Repeatedly shows one random fish for two seconds while enabled, and hides them all when
 * disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AllFishesEffect : MonoBehaviour {

    public int r;
    public GameObject[] fishesRandom;

    void OnEnable() {
        StartCoroutine(randomFishes());
    }
    IEnumerator randomFishes()
    {
        // The integer Range excludes 9, so r runs from 0 to 8 and fishesRandom needs at least nine
        // entries.
        r = Random.Range(0, 9);
        fishesRandom[r].SetActive(true);
        yield return new WaitForSeconds(2f);
        fishesRandom[r].SetActive(false);
        StartCoroutine(randomFishes());
    }
    void OnDisable() {
        // This also hides a fish left active partway through a cycle.
        for(int i=0; i<fishesRandom.Length; i++) {
            fishesRandom[i].SetActive(false);
        }
    }
}
