/*
 * Shows a popup stating how many coins were received; Start must have found its text before Show
 * runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGetReward : MonoBehaviour
{
    Text Content;
    void Start()
    {
        Content = transform.Find("Background/ContentText").GetComponent<Text>();
    }
    public void Show(int coin)
    {
        Content.text = coin.ToString() + " SUGAR RESEIVED!";
        gameObject.SetActive(true);
    }
}
