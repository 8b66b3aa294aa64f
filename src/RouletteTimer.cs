/*
 * Counts down the time until the next free roulette spin on a Text label, once per real-time
 * second. When the count reaches zero, it asks the Roulette under Canvas to recheck the timer. The
 * remaining time is recomputed from the stored spin time on every enable, so the count stays
 * correct while the label is hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RouletteTimer : MonoBehaviour
{

    private Text t;
    private int leftTime;

    void OnEnable()
    {
        if (t == null)
        {
            t = GetComponent<Text>();
        }

        int nowTime = GameManager.GetNowTime();
        // A missing key defaults to 0, as in Roulette, and is then written back.
        int saveTime = PlayerPrefs.GetInt("RouletteTime", 0);
        PlayerPrefs.SetInt("RouletteTime", saveTime);
        // For example, 3700 seconds elapsed leaves 14400 - 3700 = 10700 seconds. The label then
        // shows "2H 58M 20S".
        leftTime = Roulette.FreeTime - (nowTime - saveTime);
        StartCoroutine(timer());
    }

    private IEnumerator timer()
    {
        string sT = string.Empty;
        // If the time has already run out, the loop is skipped and CheckTime runs at once.
        while (leftTime > 0)
        {
            sT = string.Empty;
            int h = leftTime / 60 / 60;
            if (h > 0)
            {
                sT += h.ToString() + "H ";
            }
            var m = leftTime / 60 % 60;
            // When hours are shown, zero minutes are still printed, as in "1H 0M 5S". Without
            // hours, zero minutes are left out.
            if (m > 0 || (h > 0 && m == 0))
            {
                sT += m.ToString() + "M ";
            }

            var s = leftTime % 60;
            if (s >= 0)
            {
                sT += s.ToString() + "S";
            }
            t.text = sT;
            // The realtime wait keeps the countdown running even when Time.timeScale is changed.
            yield return new WaitForSecondsRealtime(1f);
            leftTime--;
        }
        GameObject.Find("Canvas/Roulette").GetComponent<Roulette>().CheckTime();
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
