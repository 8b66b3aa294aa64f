/*
 * Shows a second-by-second countdown. CountDownStart sets the start value and runs a coroutine
 * that, each second, plays a sound for the current value, shows it and decrements, hiding the
 * object once the value passes zero. Start hides the object, so it must be active again before
 * CountDownStart, since Unity cannot start a coroutine on an inactive object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UICountDown : MonoBehaviour
{
    private float Timer;
    private Text tCD;

    private SoundManager Sound;
    void Start()
    {
        tCD = transform.Find("Text").GetComponent<Text>();
        Sound = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        gameObject.SetActive(false);
    }

    void Update()
    {
        
    }
    public void CountDownStart(int Time)
    {
        Timer = Time;
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        // The loop includes zero, so CountDownStart(3) shows 3, 2, 1, 0 over four seconds.
        while (Timer >= 0)
        {
            Sound.CountDown((int)Timer);
            tCD.text = Timer.ToString();
            Timer--;
            yield return new WaitForSeconds(1f);
        }
        gameObject.SetActive(false);
    }
}
