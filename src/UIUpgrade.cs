/*
 * Upgrade button. SetPrice stores a price and hides the button when it is 0. Otherwise it shows
 * the price and dims and disables the button when the coins held fall short. Enabled shows or
 * hides the button, but keeps it hidden while the stored price is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIUpgrade : MonoBehaviour
{
    int Price;
    Text PriceText;
    Image Active;
    GameObject HighLight;


    // Start is called before the first frame update
    void Start()
    {

        PriceText = transform.Find("PriceBox").transform.Find("Price").GetComponent<Text>();
        Active = transform.Find("Inactive").GetComponent<Image>();
        HighLight = transform.Find("Highlight").gameObject;


    }
    private void Update()
    {
    }

    public void Enabled(bool t)
    {
        if(t == false || Price == 0)
        {
            gameObject.SetActive(false);
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    public void SetPrice(int Price, int CoinNow,int Upgrade)
    {
        this.Price = Price;
        // A price of 0 hides the button before the text and colours are touched.
        if(Price == 0)
        {
            Enabled(false);
            return;
        }
        PriceText.text = Price.ToString();
        if (CoinNow < Price)
        {
            Active.color = new Color(0, 0, 0, 0.63f);
            gameObject.GetComponent<Button>().interactable = false;
            HighLight.SetActive(false);
        }
        else
        {
            Active.color = new Color(0, 0, 0, 0f);
            gameObject.GetComponent<Button>().interactable = true;
            // The highlight appears only when the upgrade is affordable, at upgrade level 0 and on
            // stage 0.
            if (Upgrade == 0 && GameManager.gameData.Stage == 0)
            {
                HighLight.SetActive(true);
            }
            else
            {
                HighLight.SetActive(false);
            }

        }

    }
}
