/*
 * Hides the button each time it is enabled if the saved game data says ads are removed.
 */
using UnityEngine;
using UnityEngine.UI;
public class UINoADButton : MonoBehaviour
{
    private void OnEnable()
    {
        if (GameManager.gameData.GameData.NoAD)
        {
            gameObject.SetActive(false);
        }
    }
}
