/*
 * Clears away a dead fish. On enable it slows the Death clip to quarter speed unless isNotShark is
 * set, turns gravity off after 0.25 s, and destroys the object 4 s later.
 */
using UnityEngine;
using System.Collections;

public class RemoveFishBody : MonoBehaviour
{

    public Animation anim;
    public bool isNotShark;
    void OnEnable()
    {
        if (!isNotShark)
        {
            anim = GetComponent<Animation>();
            anim["Death"].speed = 0.25f;
        }
        StartCoroutine(removeBodyRoutine());
    }

    IEnumerator removeBodyRoutine()
    {
        yield return new WaitForSeconds(0.25f);
        gameObject.GetComponent<Rigidbody>().useGravity = false;
        yield return new WaitForSeconds(4f);
        Destroy(gameObject);
    }

}
