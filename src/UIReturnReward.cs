/*
 * Popup that shows a coin amount and sizes its text box at 35 units per digit.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIReturnReward : MonoBehaviour
{
    GameObject Count;
    Text Content;
    RectTransform rect;

    void Start()
    {
        Count = transform.Find("Background/Background/Box/Count").gameObject;
        Content = Count.GetComponent<Text>();
        rect = Count.GetComponent<RectTransform>();
    }

    public void Show(int coin)
    {
        Content.text = coin.ToString();
        int Temp = Content.text.Length * 35;
        // Width is capped at 245, so seven or more digits all get 245, while 1234 gives 140.
        rect.sizeDelta = new Vector2(Temp > 245 ? 245:Temp , rect.sizeDelta.y);
        gameObject.SetActive(true);
    }
}
