using UnityEngine;

public class UIRoulette : MonoBehaviour
{
    GameObject Highlight;
    void OnEnable()
    {

        if (Highlight == null)
        {
            Highlight = transform.Find("Highlight").gameObject;
        }
        int LastTime, NowTime;
        
        NowTime = GameManager.GetNowTime();
        // With no saved time the default is 0, so a player who never spun sees the highlight.
        LastTime = PlayerPrefs.GetInt("RouletteTime", 0);


        

        // Highlights only once strictly more than Roulette.FreeTime has passed since the stored
        // time.
        if (NowTime - LastTime > Roulette.FreeTime)
        {
            Highlight.SetActive(true);
        }
        else
        {
            Highlight.SetActive(false);
        }
    }
}
