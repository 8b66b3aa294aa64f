/*
 * Dialog whose OK button asks the scene's GameManager to quit the game.
 */
using UnityEngine;

public class UIDialogQuit : Dialog
{
    public override void PressedOK()
    {
        GameObject.Find("GameManager").GetComponent<GameManager>().GameQuit();
    }

}
