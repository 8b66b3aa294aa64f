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
        // With no saved time the default equals now, so the difference is zero and the highlight
        // stays off.
        LastTime = PlayerPrefs.GetInt("RouletteTime", NowTime);


        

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
