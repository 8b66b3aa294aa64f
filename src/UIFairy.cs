/*
 * Price button for a fairy. Start finds its price text, dimming overlay and highlight. SetPrice
 * shows a price, widens the price box to fit it and, comparing the price with the coins held,
 * either dims and disables the button or clears the overlay and enables it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIFairy : MonoBehaviour
{
    Text Price;
    Image Active;
    RectTransform RT;
    GameObject Highlight;
    void Start()
    {
        Price = transform.Find("PriceBox/Price").GetComponent<Text>();
        RT = transform.Find("PriceBox/Price").GetComponent<RectTransform>();
        Active = transform.Find("Inactive").GetComponent<Image>();
        Highlight = transform.Find("Highlight").gameObject;
    }

    public void SetPrice(int Price, int CoinNow)
    {
        // Width is 21 units per digit, so a price of 1500 gives 84.
        RT.sizeDelta = new Vector2(Price.ToString().Length * 21, RT.sizeDelta.y);
        this.Price.text = Price.ToString();
        // Each new price clears the highlight; only ShowHighlight turns it back on.
        Highlight.SetActive(false);

        if (CoinNow < Price)
        {
            Active.color = new Color(0, 0, 0, 0.63f);
            gameObject.GetComponent<Button>().interactable = false;
        }
        else
        {
            Active.color = new Color(0, 0, 0, 0);
            gameObject.GetComponent<Button>().interactable = true;
        }
    }
    public void ShowHighlight()
    {
        Highlight.SetActive(true);
    }
}
