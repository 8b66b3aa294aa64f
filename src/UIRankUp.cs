/*
 * Rank-up popup. Init(number, name, coin) fills a rank badge, an hourly coin rate and a message
 * naming the planet of the current stage, then shows the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankUp : MonoBehaviour
{
    UIRanks bRank;
    Text tCount;
    Text tContent;
    string planet;
    string con1 = "THE ELVES ON ";
    string con2 = " PLANET\nNOW MAKE";

    // Start is called before the first frame update
    void Start()
    {
        bRank = transform.Find("Background/Background/bRank").GetComponent<UIRanks>();
        tContent = transform.Find("Background/Background/Content").GetComponent<Text>();
        tCount = transform.Find("Background/Background/Box/Count").GetComponent<Text>();
    }
    void Init()
    {
        gameObject.SetActive(true);
        bRank = transform.Find("Background/Background/bRank").GetComponent<UIRanks>();
        tContent = transform.Find("Background/Background/Content").GetComponent<Text>();
        tCount = transform.Find("Background/Background/Box/Count").GetComponent<Text>();
        gameObject.SetActive(false);
    }

    public void Init(int number,string name, int coin)
    {
        // Stage 0 names CHOCO; any other stage names CANDY.
        if (GameManager.gameData.Stage == 0)
        {
            planet = "CHOCO";
        }
        else
        {
            planet = "CANDY";
        }
        // When Start has not yet filled the fields, the parameterless Init looks them up,
        // activating the object only for the lookups and deactivating it afterwards.
        if (bRank == null)
        {
            Init();
        }
        // Passes a count of 0 and the inactive state; UIRanks.Init skips both when the badge has
        // no tFairyCount child.
        bRank.Init(number, name, 0, false);
        tCount.text = coin.ToString() + " / HOUR";
        tContent.text = con1 + planet + con2;
        gameObject.SetActive(true);
    }

}
