/*
 * Builds the scrolling list of rocket skins from unlock flags. Init creates or reuses one button
 * per skin name, stacked 160 units apart, loads icons for unlocked skins, marks the equipped one
 * and applies it to the rocket and the menu icon. Clicking an unlocked skin calls SelectSkin,
 * which swaps the selection marks, applies the skin and saves the equipped index for the current
 * stage. Init must run after Start, which finds the rocket, the menu icon and the sound manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UISkinList : MonoBehaviour
{
    Sprite[] Skins;
    List<string> SkinNames;
    int SelectedSkin;
    RocketManager RocketScript;
    GameObject[] Handles;
    Image ButtonIcon;
    private SoundManager Sound;


    void Start()
    {
        Skins = Resources.LoadAll<Sprite>("Skins/SkinList");
        RocketScript = GameObject.Find("Rocket").GetComponent<RocketManager>();
        ButtonIcon = GameObject.Find("bSkinList").transform.Find("mainIcon").GetComponent<Image>();
        Sound = GameObject.Find("SoundManager").GetComponent<SoundManager>();
    }
    
    public void Init(List<string> SkinNames, bool[] Skins, int EquippedSkin)
    {
        int ypos = -80;
        SelectedSkin = EquippedSkin;
        this.SkinNames = SkinNames;

        // The array is sized only on the first call, so later calls rely on the same number of
        // skin names.
        if (Handles == null)
        {
            Handles = new GameObject[SkinNames.Count];
        }

        for (int u = 0; u < SkinNames.Count; u++)
        {
            // Per-iteration copy, so each click listener keeps its own index rather than the final
            // value of u.
            int CaptureIndex = u;

            // A button built from the Locked prefab has no Image child; once that skin is unlocked
            // the button is destroyed so the Unlocked prefab replaces it.
            if (Handles[u] != null && Skins[u] && Handles[u].transform.Find("Image") == null)
            {
                Destroy(Handles[u]);
                Handles[u] = null;
            }

            if (Handles[u] == null)
            {
                GameObject Prefab = Resources.Load("Prefabs/" + (Skins[u] ? "Unlocked" : "Locked")) as GameObject;
                GameObject temp = Instantiate(Prefab);
                temp.name = SkinNames[u];
                temp.GetComponent<RectTransform>().SetParent(transform);
                // New buttons are centred horizontally, and the first sits at y -80.
                temp.GetComponent<RectTransform>().localPosition = new Vector3(GetComponent<RectTransform>().rect.width / 2, ypos, 0);
                Handles[u] = temp;
                Handles[u].transform.localScale = new Vector3(1f, 1f, 1f);
            }



            ypos -= 160; 


            if (Skins[u] == true)
            {
                // The icon name is the skin name without its first six characters.
                Handles[u].transform.Find("Image").GetComponent<Image>().sprite = Resources.Load<Sprite>("Skins/Icon/Can_Icon_" + SkinNames[u].Substring(6));
                Handles[u].GetComponent<Button>().onClick.RemoveAllListeners();
                Handles[u].GetComponent<Button>().onClick.AddListener(() => SelectSkin(CaptureIndex));
            }
            if (u == EquippedSkin)
            {
                Handles[u].GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/select");
                ButtonIcon.sprite = Resources.Load<Sprite>("Skins/Icon/Can_Icon_" + SkinNames[u].Substring(6));
                RocketScript.SetSkin(SkinNames[u]);
            }
            else if (Skins[u])
            {
                Handles[u].GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/unselect");
            }
        }
        // For n skins ypos ends at -80 - 160n; adding 60 and negating gives a content height of
        // 160n + 20, for example 660 for four skins.
        ypos += 60;
        ypos *= -1;
        GetComponent<RectTransform>().sizeDelta = new Vector2(0, ypos);
    }

    public void SelectSkin(int Index)
    {
        Sound.ChangeSkinClick();
        
        // Reselecting the equipped skin does nothing, except for the last skin in the list, which
        // is applied and saved again.
        if (Index == SelectedSkin && Index != SkinNames.Count - 1)
        {
            return;
        }

        RocketScript.SetSkin(SkinNames[Index]);
        ButtonIcon.sprite = Resources.Load<Sprite>("Skins/Icon/Can_Icon_" + SkinNames[Index].Substring(6));
        // Clears the previous mark before setting the new one, so reselecting the same index stays
        // selected.
        Handles[SelectedSkin].GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/unselect");
        Handles[Index].GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/select");

        GameManager.gameData.Sdata[GameManager.gameData.Stage].EquippedSkin = Index;
        GameManager.GamePlayerDataSave();
        SelectedSkin = Index;
    }
}
