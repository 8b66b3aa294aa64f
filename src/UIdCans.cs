/*
 * Shows "YOU HAVE n CANS" in a dialog each time it is enabled, where n is the upgrade count from
 * GameManager plus 5.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIdCans : MonoBehaviour
{
    private Text Cans;
    private GameManager GM;
    // Start is called before the first frame update
    void Start()
    {
        if (GM == null)
        {
            GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        }
        if (Cans == null)
        {
            Cans = transform.Find("Background/BottomContentText").GetComponent<Text>();
        }
    }

    /// <summary>
    /// The first OnEnable comes before Start, so it does its own lookups.
    /// </summary>
    private void OnEnable()
    {
        if (GM == null)
        {
            GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        }
        if (Cans == null)
        {
            Cans = transform.Find("Background/BottomContentText").GetComponent<Text>();
        }
        int Temp = GM.getUpgradeCount();
        // An upgrade count of 3 shows 8 cans.
        Temp += 5;
        Cans.text = "YOU HAVE " + Temp.ToString() + " CANS";
    }
}
