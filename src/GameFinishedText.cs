/*
 * Shows a randomly chosen end-of-game message on the Text component on the same object. Each
 * outcome has its own list of message variants, which is filled in the Inspector.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameFinishedText : MonoBehaviour
{
    [Serializable]
    public struct TextData
    {
        public List<string> Bomb;
        public List<string> OnGround;
        public List<string> OnPlanet;
        public List<string> NewRecord;
    }

    public TextData Text;
    private Text oT;
    // Use this for initialization
    void Start()
    {
        // The Text is cached here, so Show only works after Start has run on this object.
        oT = gameObject.GetComponent<Text>();
        Debug.Log(oT);
    }

    /// <summary>
    /// Index 0 picks from Bomb, 1 from OnGround and 2 from OnPlanet; any other value, including
    /// negatives, picks from NewRecord. The integer Random.Range excludes its upper bound, so every
    /// list entry can be picked. The chosen list must not be empty.
    /// </summary>
    public void Show(int index)
    {
        string selectText;
        if (index == 0)
        {
            selectText = Text.Bomb[UnityEngine.Random.Range(0, Text.Bomb.Count)];
        }
        else if (index == 1)
        {
            selectText = Text.OnGround[UnityEngine.Random.Range(0, Text.OnGround.Count)];
        }
        else if (index == 2)
        {
            selectText = Text.OnPlanet[UnityEngine.Random.Range(0, Text.OnPlanet.Count)];
        }
        else
        {
            selectText = Text.NewRecord[UnityEngine.Random.Range(0, Text.NewRecord.Count)];
        }
        oT.text = selectText;
    }

}
