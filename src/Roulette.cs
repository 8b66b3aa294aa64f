/*
 * Runs a two-ring prize wheel that is driven by horizontal swipes. A free spin is gated by a
 * timestamp in PlayerPrefs. Roulette chooses the winning slot itself with weighted random draws
 * and tells a SubRoulette the angle to stop at. A coroutine then waits for the wheel to settle and
 * shows the reward. The inner ring sets the coin amount, and an optional rewarded second spin of
 * the outer ring multiplies it. CoinIndex, MultipleIndex, CoinDataIndex and InnerSwipe carry state
 * between the swipe, the stop and the collect step, so each spin must finish before the next one
 * starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Roulette : MonoBehaviour
{
    [Tooltip("초 단위")]
    static public int FreeTime = 14400;

    [Serializable]
    public struct CoinData // 중첩 리스트를 유니티 인스펙터 창을 사용해 입력 할 수 없으므로 커스텀 함수 제작
    {
        public List<int> Data;
    }
    /// <summary>
    /// Each entry is one coin table for the inner ring. Init chooses which entry to use from the
    /// upgrade counts.
    /// </summary>
    public List<CoinData> Coins;

    /// <summary>
    /// These are per-slot-type probabilities read as a cumulative distribution. With the defaults,
    /// a draw of 0.3 passes 0.125 and 0.25, then stops at 0.5, which gives index 2.
    /// </summary>
    public float[] PercentageInner = { 0.125f, 0.125f, 0.25f, 0.5f };
    public float[] PercentageOutter = { 0.125f, 0.125f, 0.25f, 0.5f };
    public int[] OutterMultipleData = { 10, 5, 3, 2 };

    /// <summary>
    /// RotationCount[i] is how many wheel positions show slot type i. RotationData[i, k] is the
    /// start angle of the k-th such position, so row i only has RotationCount[i] meaningful
    /// entries.
    /// </summary>
    private int[] RotationCount = { 1, 1, 2, 4 };
    private float[,] RotationData = { { 67.5f, 0, 0, 0 }, { 247.5f, 0, 0, 0 }, { 157.5f, 337.5f, 0, 0 }, { 22.5f, 112.5f, 202.5f, 292.5f } };
    /// <summary>
    /// The stop angle is drawn from [start + Gap, start + Theta - Gap]. For start 67.5 that range
    /// is [72.5, 85].
    /// </summary>
    private const float Gap = 5f;
    private const float Theta = 22.5f;
    private const float Count = 4f;

    [Tooltip("초당 회전 속도")]
    public float RPSNomal = 0.05f;
    public float RPSTurbo = 5f;
    public float WaitingDelay = 1f;
    private float RPS;
    private int CoinIndex;
    private int CoinDataIndex;
    private int MultipleIndex;
    private int GetCoin;

    // References in Editor
    private RectTransform rect;
    private SubRoulette InnerCircle;
    private SubRoulette OutterCircle;
    private GameManager GM;
    private UIManager UIScript;
    private GameObject SelectorInner;
    private GameObject SelectorOutter;
    private GameObject SelectorAll;
    private GameObject bInactive;
    private GameObject bActive;
    private GameObject bBonus;
    private GameObject bClose;
    private RouletteCollectButton bCollect;
    // Flags
    private bool InnerSwipe;
    private bool OnSwipe;
    [Tooltip("스와이프 좌우 민감도. 낮을수록 민감함")]
    public float SwipeResistanceX = 50f;
    private Touch touch;
    private bool OnTouched;
    private Vector2 PosTouch;

    /// <summary>
    /// The child lookups run only on the first enable. Init runs on every enable, so reopening the
    /// wheel resets its UI and state.
    /// </summary>
    private void OnEnable()
    {
        if (rect == null)
        {
            rect = GetComponent<RectTransform>();
        }
        RPS = RPSNomal;
        if (InnerCircle == null)
        {
            InnerCircle = transform.Find("Point").GetComponent<SubRoulette>();
        }
        if (OutterCircle == null)
        {
            OutterCircle = transform.Find("Multiple").GetComponent<SubRoulette>();
        }
        if (GM == null)
        {
            GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        }
        if (SelectorInner == null)
        {
            SelectorInner = transform.Find("Selector1").gameObject;
        }
        if (SelectorAll == null)
        {
            SelectorAll = transform.Find("Selector2").gameObject;
        }
        if (SelectorOutter == null)
        {
            SelectorOutter = transform.Find("Selector2").gameObject;
        }
        if (bInactive == null)
        {
            bInactive = transform.Find("InactiveSpin").gameObject;
        }
        if (bActive == null)
        {
            bActive = transform.Find("ActiveSpin").gameObject;
        }
        if (bBonus == null)
        {
            bBonus = transform.Find("bBonusSpin").gameObject;
        }
        if (bCollect == null)
        {
            bCollect = transform.Find("bCollectButton").GetComponent<RouletteCollectButton>();
        }
        if (bClose == null)
        {
            bClose = transform.Find("bClose").gameObject;
        }

        Init();
    }

    private void Update()
    {
        // Swipes are only read while a spin is allowed and the GameManager is initialised.
        if (OnSwipe && GameManager.isInit)
        {
            // The start position is latched once per touch. OnTouched is cleared on release, on a
            // cancelled touch or after a swipe fires, so one drag triggers at most one spin.
            if (Input.touchCount > 0 && !OnTouched)
            {
                touch = Input.GetTouch(0);
                PosTouch = touch.position;
                OnTouched = true;
            }
            if (OnTouched)
            {
                float distance = 0;
                touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    OnTouched = false;
                    return;
                }
                if (touch.phase == TouchPhase.Moved)
                {
                    distance = touch.position.x - PosTouch.x;
                    Debug.Log(distance);
                }
                // The distance stays 0 unless this frame's phase is Moved. A stationary finger
                // therefore never triggers a spin, even after moving far.
                if (Mathf.Abs(distance) > SwipeResistanceX)
                {
                    // A positive distance means a left-to-right drag, which starts the wheel
                    // spinning forward.
                    SwipeSpin(distance > 0);
                    OnTouched = false;
                }
            }
        }
    }

    private void Init()
    {
        InnerCircle.Init(RPSNomal);
        InnerCircle.Ready();
        // The outer ring idles in the opposite direction to the inner ring.
        OutterCircle.Init(-RPSNomal);
        SelectorInner.SetActive(true);
        SelectorAll.SetActive(false);
        // The first four tables follow upgrade 0. After that, upgrade 1 selects further tables.
        // For example, upgrade 0 at 4 and upgrade 1 at 2 gives CoinDataIndex 6, so Coins needs at
        // least seven entries.
        if (GM.getUpgradeCount(0) < 4)
        {
            CoinDataIndex = GM.getUpgradeCount(0);
        }
        else
        {
            CoinDataIndex = GM.getUpgradeCount(1) + 4;
        }
        InnerCircle.SettingData(Coins[CoinDataIndex].Data);
        OutterCircle.SettingData(OutterMultipleData);
        bBonus.SetActive(false);
        bCollect.gameObject.SetActive(false);
        bClose.SetActive(true);
        CheckTime();
        OnTouched = false;
    }

    public void CheckTime()
    {
        int nowTime = GameManager.GetNowTime();
        // A missing key defaults to 0, as in RouletteTimer, so a player who never spun has a free
        // spin.
        int saveTime = PlayerPrefs.GetInt("RouletteTime", 0);
        // The free spin opens only when more than FreeTime seconds have passed since the stored
        // spin time.
        if (nowTime - saveTime > FreeTime)
        {
            bActive.SetActive(true);
            bInactive.SetActive(false);
            OnSwipe = true;
            InnerSwipe = true;
        }
        else
        {
            bActive.SetActive(false);
            bInactive.SetActive(true);
            OnSwipe = false;
        }
    }

    public void RewardedFreeSpin()
    {
        // Writing 0 makes the elapsed time look larger than FreeTime, so the CheckTime call that
        // follows enables a spin at once.
        PlayerPrefs.SetInt("RouletteTime", 0);
        CheckTime();
    }

    /// <summary>
    /// This switches the next swipe to the outer ring. InnerSwipe stays false, so StoppedSpin
    /// multiplies the inner result that was kept in CoinIndex.
    /// </summary>
    public void RewardedSecondSpin()
    {
        OnSwipe = true;
        InnerSwipe = false;
        bActive.SetActive(true);
        bBonus.SetActive(false);
        bCollect.gameObject.SetActive(false);
        SelectorInner.SetActive(false);
        SelectorAll.SetActive(true);
        OutterCircle.Ready();
    }

    private void Spined()
    {
        ResetTime();
    }

    private void ResetTime()
    {
        PlayerPrefs.SetInt("RouletteTime", GameManager.GetNowTime());
    }
    public void SwipeSpin(bool LeftToRight)
    {
        // This blocks repeated swipes. OnSwipe is cleared by SwipeInner or SwipeOutter and is only
        // set again by CheckTime or RewardedSecondSpin.
        if (!OnSwipe)
        {
            return;
        }
        bClose.SetActive(false);
        bActive.SetActive(false);
        if (InnerSwipe)
        {
            SwipeInner(LeftToRight);
        }
        else
        {
            SwipeOutter(LeftToRight);
        }
    }

    public void SwipeInner(bool LeftToRight)
    {
        OnSwipe = false;
        Swipe(LeftToRight, InnerCircle);
    }

    public void SwipeOutter(bool LeftToRight)
    {
        OnSwipe = false;
        Swipe(LeftToRight, OutterCircle);
    }
    /// <summary>
    /// The inner result offers the bonus spin. The outer result gives the final amount. For
    /// example, an inner prize of 500 with MultipleIndex 0 gives 500 × 10 = 5000.
    /// </summary>
    private void StoppedSpin(bool Inner)
    {
        if (Inner)
        {
            GetCoin = Coins[CoinDataIndex].Data[CoinIndex];
            bCollect.Init(GetCoin);
            bActive.SetActive(false);
            bBonus.SetActive(true);
            bCollect.gameObject.SetActive(true);
        }
        else
        {
            GetCoin = Coins[CoinDataIndex].Data[CoinIndex] * OutterMultipleData[MultipleIndex];
            bCollect.Init(GetCoin);
            bActive.SetActive(false);
            bBonus.SetActive(false);
            bCollect.gameObject.SetActive(true);
        }
    }

    private void Swipe(bool LeftToRight, SubRoulette obj)
    {
        float Pos_z = 0;

        if (LeftToRight)
        {
            obj.Start(RPSTurbo);
        }
        else
        {
            obj.Start(-RPSTurbo);
        }

        float Random01 = UnityEngine.Random.Range(0f, 1f);
        float Percentage = 0;
        int RandomIndex;
        // The result is decided here, before the wheel slows. The wheel is then told to stop
        // inside the matching slice, so the visual outcome follows the draw.
        if (InnerSwipe)
        {
            for (int i = 0; i < Count; i++)
            {
                Percentage += PercentageInner[i];
                // If the weights add up to less than the draw, no index is assigned and the value
                // from the previous spin stays in use.
                if (Random01 <= Percentage)
                {
                    CoinIndex = i;
                    break;
                }
            }
            RandomIndex = UnityEngine.Random.Range(0, RotationCount[CoinIndex]);
            Pos_z = UnityEngine.Random.Range(RotationData[CoinIndex, RandomIndex] + Gap, RotationData[CoinIndex, RandomIndex] + Theta - Gap);
        }
        else
        {
            for (int i = 0; i < Count; i++)
            {
                Percentage += PercentageOutter[i];
                if (Random01 <= Percentage)
                {
                    MultipleIndex = i;
                    break;
                }
            }
            RandomIndex = UnityEngine.Random.Range(0, RotationCount[MultipleIndex]);
            Pos_z = UnityEngine.Random.Range(RotationData[MultipleIndex, RandomIndex] + Gap, RotationData[MultipleIndex, RandomIndex] + Theta - Gap);
        }
        // The spin timestamp is stored when the spin starts, not when the coins are collected. A
        // bonus outer spin stores it again.
        Spined();
        StartCoroutine(Stop(Pos_z, obj));
    }

    /// <summary>
    /// The wheel first spins at turbo speed for WaitingDelay seconds. It then decelerates for the
    /// wheel's StoppingDeley. Only after both waits is the result shown.
    /// </summary>
    private IEnumerator Stop(float z, SubRoulette obj)
    {
        yield return new WaitForSeconds(WaitingDelay);
        obj.Stop(z);
        yield return new WaitForSeconds(obj.StoppingDeley);
        // InnerSwipe is read when the coroutine ends, so it decides whether the inner or the outer
        // result is paid.
        StoppedSpin(InnerSwipe);
    }

    /// <summary>
    /// This pays out the GetCoin value set by the last StoppedSpin, then closes the wheel through
    /// the UIManager on Canvas.
    /// </summary>
    public void GetSpinCoin()
    {
        if (UIScript == null)
        {
            UIScript = GameObject.Find("Canvas").GetComponent<UIManager>();
        }
        GM.CoinChange(GetCoin);
        UIScript.CloseRoulette();
    }
}
