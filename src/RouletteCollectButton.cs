using UnityEngine;
using UnityEngine.UI;

public class RouletteCollectButton : MonoBehaviour
{

    private Text t;

    // Use this for initialization
    void Start()
    {
        t = transform.Find("tCoin").GetComponent<Text>();
    }

    /// <summary>
    /// Values of 1000 and above are shown in whole thousands, truncated. For example, 1500 shows as
    /// "1K".
    /// </summary>
    public void Init(int coin)
    {
        // Roulette calls this before activating the button, so Start may not have run yet.
        if (t == null)
        {
            t = transform.Find("tCoin").GetComponent<Text>();
        }
        string sCoin = string.Empty;

        if (coin >= 1000)
        {
            sCoin = (coin / 1000).ToString() + "K";
        }
        else
        {
            sCoin = coin.ToString();
        }

        t.text = sCoin;

    }


}
