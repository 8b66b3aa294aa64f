/*
 * Shows the reward coin amount on a button, refreshed from GameManager each time it is enabled and
 * sized at 21 units per digit.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIRewardButton : MonoBehaviour
{
    GameManager GM;
    Text Price;
    RectTransform RT;

    void Start()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        Price = transform.Find("PriceBox/Price").GetComponent<Text>();
        RT = transform.Find("PriceBox/Price").GetComponent<RectTransform>();

    }
    private void OnEnable()
    {
        // GM is still null on the first enable, which comes before Start, so that first refresh is
        // skipped.
        if(GM != null)
        {
            SetRewardCoin(GM.GetRewardCoin());
        }
        
    }
    public void SetRewardCoin(int Price)
    {
        RT.sizeDelta = new Vector2(Price.ToString().Length * 21, RT.sizeDelta.y);
        this.Price.text = Price.ToString();
    }
}
