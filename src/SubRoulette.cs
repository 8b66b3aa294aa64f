/*
 * Animates one ring of the roulette wheel and labels its slots. It spins at a constant number of
 * revolutions per second, then decelerates linearly to a stop at a given angle and snaps to the
 * nearest 45° slot. Roulette drives it in this order: Init or Ready, then Start with a speed, then
 * Stop with an angle. When the stop finishes, it plays a reward sound and shows the highlight. A
 * tick sound plays for about every 45° of travel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SubRoulette : MonoBehaviour
{

    // About Moving
    private float RPS;
    /// <summary>
    /// StoppingFrom is the rotation the deceleration starts from. theta is the stop angle later
    /// snapped by SetCenter.
    /// </summary>
    private RectTransform rect;
    private Quaternion StoppingFrom;

    private float Acceleration; // Acceleration, 가속도 
    private float z; // Position, 위치 
    private float timer; // 타이머내장 
    private float theta;

    private bool IsSpinning;
    private bool IsStopping;
    public float StoppingDeley;


    //Reference in editor
    private GameObject Tint;
    private GameObject AllTint;
    private GameObject Highlight;
    private Vector3 PosHighlight;
    private SoundManager Sound;
    //Sound
    private float SoundZ;
    private float SoundTimer;
    private float SoundTimerSave;

    private void OnEnable()
    {
        if (Tint == null)
        {
            Tint = transform.Find("Tint").gameObject;
        }
        if (AllTint == null)
        {
            AllTint = transform.Find("AllTint").gameObject;
        }
        if (Highlight == null)
        {
            Highlight = transform.Find("Selecter_Inner").gameObject;
            PosHighlight = Highlight.transform.position;
        }
        if (Sound == null)
        {
            Sound = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        }
    }

    void Start()
    {
        rect = GetComponent<RectTransform>();

        RPS = 0;
        IsStopping = false;
        IsSpinning = false;
        Highlight.SetActive(false);
        AllTint.SetActive(true);
        Tint.SetActive(false);
    }

    void Update()
    {
        SoundTimer += Time.deltaTime;
        // A tick plays once the ring has turned more than 45° since the last tick, at most once
        // per 0.08 seconds.
        if (Mathf.Abs(z - SoundZ) > 45 && IsSpinning && Mathf.Abs(SoundTimer - SoundTimerSave) > 0.08f)
        {
            Sound.RouletteSpinningF();
            SoundZ = z;
            SoundTimerSave = SoundTimer;
        }
        if (IsStopping)
        {
            if (timer > StoppingDeley)
            {
                InnerSpinDone();
                return;
            }
            timer += Time.deltaTime;
            // The speed falls linearly to zero at StoppingDeley, so the total extra travel is RPS
            // × StoppingDeley × 180 degrees. For example, RPS 5 and a 2-second delay turn 1800°,
            // which is five full turns.
            z = StoppingFrom.eulerAngles.z + ((RPS - (Acceleration * timer * 0.5f)) * timer * 360);
            rect.rotation = Quaternion.Euler(0, 0, z);
        }
        else
        {
            // RPS is in revolutions per second. For example, 0.05 is 18° per second.
            z += RPS * 360 * Time.deltaTime;
            rect.rotation = Quaternion.Euler(0, 0, z);
        }

    }

    /// <summary>
    /// Only children whose names are one character long are slot labels. That character is parsed
    /// as the index into data. Amounts of 1000 or more are shown in whole thousands, so 2500
    /// becomes "2K".
    /// </summary>
    public void SettingData(List<int> data)
    {
        foreach (Transform child in transform)
        {
            if (child.name.Length > 1)
            {
                continue;
            }
            string sChild = string.Empty;
            int nT = Convert.ToInt32(child.name);
            if (data[nT] >= 1000)
            {
                sChild = (data[nT] / 1000).ToString() + "K";
            }
            else
            {
                sChild = data[nT].ToString();
            }
            child.GetComponent<Text>().text = sChild;
        }
    }

    /// <summary>
    /// Multiplier labels: a value of 3 becomes "3X".
    /// </summary>
    public void SettingData(int[] data)
    {
        foreach (Transform child in transform)
        {
            if (child.name.Length > 1)
            {
                continue;
            }
            string sChild = string.Empty;
            int nT = Convert.ToInt32(child.name);
            sChild = data[nT].ToString() + "X";
            child.GetComponent<Text>().text = sChild;
        }
    }

    public void Ready()
    {
        AllTint.SetActive(false);
    }

    /// <summary>
    /// This overload takes a speed. Unity's per-frame startup calls only the parameterless Start.
    /// SoundZ is aligned to 22.5° before a 45° step, so ticks fall near slot boundaries.
    /// </summary>
    public void Start(float RPS)
    {
        Sound.RVStartF();
        IsSpinning = true;
        SoundZ = z - z % 45 - 22.5f;
        SoundTimer = SoundTimerSave = 0;
        SetRPS(RPS);
    }

    public void SetRPS(float RPS)
    {
        this.RPS = RPS;
        IsStopping = false;
    }

    public void Init()
    {
        Highlight.SetActive(false);
        AllTint.SetActive(true);
        Tint.SetActive(false);
    }

    /// <summary>
    /// After the reset, the ring keeps idling at the given speed until Start or Stop is called.
    /// </summary>
    public void Init(float RPS)
    {
        Init();
        SetRPS(RPS);
    }

    private void InnerSpinDone()
    {
        Sound.RVRewardF();
        IsSpinning = false;
        SetRPS(0);
        SetCenter();
    }

    /// <summary>
    /// The deceleration begins half a turn before the requested angle, and theta keeps the
    /// requested angle for snapping.
    /// </summary>
    private void SetRotation(float z)
    {
        rect.rotation = Quaternion.Euler(0, 0, z - 180);
        StoppingFrom = rect.rotation;
        theta = z;
    }

    private void SetCenter()
    {
        if (theta > 360)
        {
            theta -= 360;
        }
        float thetaTemp = -22.5F;
        // This snaps theta to the nearest multiple of 45. For example, 78 is not below 22.5 or
        // 67.5 but is below 112.5, so it becomes 90.
        do
        {
            thetaTemp += 45;
            if (theta < thetaTemp)
            {
                theta = thetaTemp - 22.5f;
                break;
            }
        } while (thetaTemp < 360);

        z = theta;
        rect.rotation = Quaternion.Euler(0, 0, theta);

        Tint.transform.rotation = Quaternion.Euler(0, 0, 0);
        Tint.SetActive(true);

        Highlight.transform.position = PosHighlight;
        Highlight.transform.rotation = Quaternion.Euler(0, 0, 0);
        Highlight.SetActive(true);
    }

    public void Stop(float z)
    {
        SetRotation(z);
        timer = 0f;
        // The deceleration uses the ring's current speed and sign, which makes the speed reach
        // zero exactly at StoppingDeley.
        Acceleration = RPS / StoppingDeley;
        IsStopping = true;
        SoundZ = StoppingFrom.eulerAngles.z;

    }
}
