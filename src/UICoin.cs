/*
 * Shows a coin balance in the tCoin label and animates gains. SetCoin shows a value at once.
 * UpdateCoin adds an amount that, after Delay seconds, is counted into tCoin at a steady rate over
 * TimePerCoins, while tAddCoin counts the remaining gain down; losses skip the animation and show
 * the new balance at once. FixedUpdate drives the count, and Start must have found both labels
 * before either public method runs.
 */
using UnityEngine;
using UnityEngine.UI;


public class UICoin : MonoBehaviour
{
    [Tooltip("코인이 변경되는 시간")]
    public float TimePerCoins = 1.5f;
    private int _MyCoin;
    private int _AddCoin;
    private int _MyCoinTemp;
    private float AddCoinsPerSec = 300;
    /// <summary>
    /// Amount not yet counted into the displayed balance; UpdateCoin adds to it and FixedUpdate
    /// lowers it toward zero.
    /// </summary>
    private float _CoinTemp;
    [Tooltip("코인이 추가되기 전 지연시간")]
    public float Delay = 1.0f;
    private float UsedDelay;

    private float Timer;
    private float Sign;

    private bool IsUpdatingCoins;
    private Text tCoin;
    private Text tAddCoin;

    private SoundManager Sound;

    private void Start()
    {
        Sound = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        IsUpdatingCoins = false;
        tCoin = transform.Find("tCoin").GetComponent<Text>();
        tAddCoin = transform.Find("tAddCoin").GetComponent<Text>();
    }

    private void FixedUpdate()
    {
        // Example: balance 1000, UpdateCoin(300) and TimePerCoins 1.5 give 200 per second; with a
        // 0.02 s fixed step, each step removes 4, so the first counted step shows 1004 and +296.
        if(IsUpdatingCoins && Timer >= UsedDelay)
        {
            _CoinTemp -= (AddCoinsPerSec * Time.fixedDeltaTime);
            // The product turns negative once the pending amount passes zero in the direction of
            // Sign, which ends the count and shows the exact final balance.
            if (_CoinTemp * Sign < 0)
            {
                IsUpdatingCoins = false;
                _CoinTemp = 0;
                Display_Coins(_MyCoinTemp + (_AddCoin - (int)_CoinTemp));
                if(Sign == 1)
                {
                    Display_AddCoins((int)_CoinTemp);
                }   
                return;
            }
            Display_Coins(_MyCoinTemp + (_AddCoin - (int)_CoinTemp));
            if(Sign == 1)
            {
                Display_AddCoins((int)_CoinTemp);
            }
        }
        else if(Timer < UsedDelay)
        {
            // The delay only advances while it has not elapsed, so Timer stops at or just above
            // UsedDelay.
            Timer += Time.fixedDeltaTime;
        }
        
    }
    public void SetCoin(int coin)
    {
        _MyCoin = coin;
        tAddCoin.gameObject.SetActive(false);
        Display_Coins(coin);
    }
    public void UpdateCoin(int coin)
    {
        IsUpdatingCoins = true;
        _AddCoin = coin;
        _CoinTemp += _AddCoin;
        // Balance before this change; the display is built as this value plus the part of _AddCoin
        // already counted.
        _MyCoinTemp = _MyCoin;
        _MyCoin += _AddCoin;
        if (coin > 0)
        {
            Sign = 1f;
            tAddCoin.gameObject.SetActive(true);
            Display_AddCoins(_AddCoin);
            UsedDelay = Delay;
        }
        else
        {
            IsUpdatingCoins = false;
            // The label shows the whole balance at once, so nothing stays pending.
            _CoinTemp = 0;
            Sign = -1f;
            UsedDelay = 0;
            Display_Coins(_MyCoin);
        }
        // The whole pending amount, any remainder included, is counted over TimePerCoins; a
        // TimePerCoins of zero would divide by zero.
        AddCoinsPerSec = (_CoinTemp * Sign) / TimePerCoins;
        Timer = 0;
    }
    void Display_AddCoins(int coin)
    {
        // Zero or less hides the label, though its text is still written.
        if(coin <= 0)
        {
            tAddCoin.gameObject.SetActive(false);
        }
        tAddCoin.text = "+" + coin.ToString();
    }
    void Display_Coins(int coin)
    {
        tCoin.text = coin.ToString();
    }

}
