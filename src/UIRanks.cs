/*
 * Rank entry. Init writes the grade number and rank name into child texts. When a tFairyCount
 * child exists, it also writes the count and colours the background with ActiveColor or
 * InactiveColor. Init looks up its children on every call, so it works even before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRanks : MonoBehaviour
{
    public Color ActiveColor;
    public Color InactiveColor;
    Text Name;
    Text Number;
    Text Count;
    Image img;
    GameObject t;

    // Start is called before the first frame update
    void Start()
    {
        
        img = GetComponent<Image>();

    }
    public void Init(int number, string name, int count = 0,bool active = false)
    {
        t = transform.Find("iGradeIcon").gameObject;
        Number = transform.Find("iGradeIcon/Text").GetComponent<Text>();
        Name = transform.Find("tRanksName").GetComponent<Text>();
        // Without a tFairyCount child, Count stays null and Init returns before setting the count
        // or the colour.
        if(transform.Find("tFairyCount") != null)
        {
            Count = transform.Find("tFairyCount").GetComponent<Text>();
        }

        // Fetched here too, in case Init runs before Start.
        if (img == null)
        {

            img = GetComponent<Image>();
        }
        Number.text = number.ToString();
        Name.text = name;

        if(Count == null)
        {
            return;
        }
        Count.text = count.ToString();
        Active(active);
    }
    public void Active(bool t)
    {
        if (t)
        {
            img.color = ActiveColor;
        }
        else
        {
            img.color = InactiveColor;
        }
    }
}
