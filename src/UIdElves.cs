/*
 * Shows the fairy count from GameManager in the dialog's Count text each time the dialog is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class UIdElves : MonoBehaviour
{
    private Text Elves;
    private GameManager GM;
    // Start is called before the first frame update
    void Start()
    {
        if (GM == null)
        {
            GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        }
        if (Elves == null)
        {
            Elves = transform.Find("Background/Background/Count").GetComponent<Text>();
        }
    }
    /// <summary>
    /// Looks up GameManager and the text itself because the first OnEnable comes before Start;
    /// later enables reuse them.
    /// </summary>
    private void OnEnable()
    {
        if (GM == null)
        {
            GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        }
        if (Elves == null)
        {
            Elves = transform.Find("Background/Background/Count").GetComponent<Text>();
        }
        Elves.text = GM.getFairiesCount().ToString();
    }
}
