/*
 * Counts TimerVal down once per second and shows it either as plain seconds or as mm:ss. When the
 * value hits 0, the Gameplay_Script_Handler on the same object is told the time is over.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TimeScript : MonoBehaviour
{

    float minutes, seconds;
    float temp;
    public Text TimerText;

    public float TimerVal;
    public bool mm_ss;
    public bool Stop;
    float val = 1.0f;

    void Start()
    {
        val = 1 / TimerVal;
        // Shows the starting value until the first tick, which comes one second after OnEnable.
        // OnEnable runs before Start.
        TimerText.text = mm_ss ? string.Format("{0:00}:{1:00}", Mathf.Floor(TimerVal / 60), TimerVal % 60) : TimerVal.ToString();
    }

    void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(TimeCounter());
    }

    IEnumerator TimerStart()
    {
        yield return new WaitForSeconds(3);
        StartCoroutine(TimeCounter());
    }

    /// <summary>
    /// Each tick starts the next one. Stop freezes the value and the text but the chain keeps
    /// running. Re-enabling restarts the chain. With mm_ss, 125 shows "02:05".
    /// </summary>
    IEnumerator TimeCounter()
    {
        yield return new WaitForSeconds(1.0f);

        if (!Stop)
        {
            TimerVal = TimerVal - 1;
        }

        if (mm_ss)
        {
            minutes = Mathf.Floor(TimerVal / 60);
            seconds = TimerVal % 60;
            if (!Stop)
            {
                TimerText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
            }
        }
        else
        {
            if (!Stop)
            {
                TimerText.text = TimerVal.ToString();
            }
        }
        StartCoroutine(TimeCounter());
    }

    void Update()
    {
        // This is an exact comparison: time_Over is called on every frame in which TimerVal equals
        // 0. The handler component must sit on this same GameObject.
        if (TimerVal == 0)
        {
            gameObject.GetComponent<Gameplay_Script_Handler>().time_Over();
        }
    }
}
