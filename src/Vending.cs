/*
 * Shows the skin vending panel, picks which of its three get-button states is visible each time
 * the panel is enabled, and forwards a get click to the rolling strip.
 */
using UnityEngine;
using UnityEngine.UI;

public class Vending : MonoBehaviour
{
    /// <summary>
    /// Coins needed for a draw; with fewer than 400 coins the no-coin state shows even when every
    /// skin is owned.
    /// </summary>
    const int Price = 400;

    GameObject ButtonActive;
    GameObject ButtonInactive;
    GameObject ButtonNoCoin;

    VendingRolling VR;
    GameManager GM;

    // Start is called before the first frame update
    void Start()
    {
        VR = transform.Find("Display/Skins/RollingBox").GetComponent<VendingRolling>();

    }

    private void OnEnable()
    {
        // References are fetched here with null checks because OnEnable runs before Start and
        // again on every reopen.
        if(ButtonActive == null)
        {
            ButtonActive = transform.Find("GetButton/InsideButton/Active").gameObject;
        }
        if (ButtonInactive == null)
        {
            ButtonInactive = transform.Find("GetButton/InsideButton/Inactive").gameObject;
        }
        if (ButtonNoCoin == null)
        {
            ButtonNoCoin = transform.Find("GetButton/InsideButton/NoCoin").gameObject;
        }
        if(GM == null)
        {
            GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        }

        // All three states are cleared first so exactly one is visible after the checks below.
        ButtonInactive.SetActive(false);
        ButtonActive.SetActive(false);
        ButtonNoCoin.SetActive(false);

        if(GameManager.gameData.Coin < Price)
        {
            ButtonNoCoin.SetActive(true);
        }
        else if(GM.DoIHaveAllSkin() == false)
        {
            ButtonActive.SetActive(true);   
        }
        else
        {
            ButtonInactive.SetActive(true);
        }
    }

    public void GetNewClick()
    {
        VR.GetNew();

    }
}
