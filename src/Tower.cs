/*
 * Builds a pooled tower out of prefabs once in Start: 20 stacked segments, 3 road pieces and a
 * top. Init then shows as many segments as the requested height, places the top and enables the
 * roads that fit. It also clears the fairy objects spawned on the roads. FoldingRoads rotates the
 * roads 90° over time and speeds up the fairies. Init and AddFairy rely on the arrays that Start
 * fills.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tower : MonoBehaviour
{
    private const int TowersCount = 20;
    private const int RoadsCount = 3;
    private const float FoldingDelay = 1f;
    private const float FoldingTime = 1.8f;

    private GameObject[] Towers = new GameObject[TowersCount];
    private GameObject[] Roads = new GameObject[RoadsCount];
    private GameObject Top;

    private List<GameObject> FairyHandle = new List<GameObject>();

    private float Timer;
    private int RoadsC;
    // Use this for initialization
    void Start()
    {
        float height = 0.83F;
        for (int i = 0; i < TowersCount; ++i)
        {
            GameObject go = Resources.Load("Prefabs/Tower") as GameObject;
            GameObject iTower = Instantiate(go);
            iTower.name = "Tower" + i;
            iTower.transform.parent = transform;
            Towers[i] = iTower.gameObject;
            // Segments are spaced 0.718 apart from a base of 0.83. For example, segment 2 sits at
            // y = 2.266.
            Towers[i].transform.localPosition = new Vector3(-0.5f, height + (i * 0.718f), 0);
            Towers[i].transform.localScale = Vector3.one;
            Towers[i].SetActive(false);
        }
        //Fold Check Point
        for (int i = 0; i < RoadsCount; ++i)
        {
            GameObject go = Resources.Load("Prefabs/Road") as GameObject;
            GameObject iRoad = Instantiate(go);
            iRoad.name = "Road" + i;
            iRoad.transform.parent = transform;
            Roads[i] = iRoad.gameObject;
            // The roads sit at y = 1.8, 5.1 and 8.4.
            Roads[i].transform.localPosition = new Vector3(-0.3f, (i + 1) * 3.3f - 1.5f, 0);
            Roads[i].transform.localScale = Vector3.one;
            Roads[i].SetActive(false);
        }
        //Draw Tower Top
        {
            GameObject go = Resources.Load("Prefabs/TowerTop") as GameObject;
            GameObject Towertop = Instantiate(go);
            Towertop.name = "TowerTop";
            Towertop.transform.parent = transform;
            Towertop.transform.localScale = Vector3.one;
            Towertop.SetActive(false);
            Top = Towertop;
        }
    }

    public void Init(int Height)
    {
        for (int i = 0; i < FairyHandle.Count; ++i)
        {
            Destroy(FairyHandle[i]);
        }
        FairyHandle.Clear();

        // Segments 0 to Height - 2 are shown, so Height must be between 2 and 21. For example,
        // Height 12 shows segments 0 to 10, and the top goes just above segment 10.
        Height -= 2;
        for (int i = 0; i <= Height; ++i)
        {
            Towers[i].SetActive(true);
        }
        for (int i = Height + 1; i < TowersCount; ++i)
        {
            Towers[i].SetActive(false);
        }
        Top.transform.localPosition = Towers[Height].transform.localPosition + new Vector3(-0.03f, 0.333f, 0);
        Top.SetActive(true);

        for (int i = 0; i < RoadsCount; ++i)
        {
            Roads[i].SetActive(false);
        }
        Roads[0].SetActive(true);
        // Resetting the rotation undoes any earlier fold.
        Roads[0].transform.rotation = new Quaternion();
        // Road 0 is always shown. With the adjusted height 10, the loop also shows road 1, and
        // RoadsC becomes 2.
        for (int i = 1; i < Height / 5; ++i)
        {
            Roads[i].SetActive(true);
            Roads[i].transform.rotation = new Quaternion();
        }
        RoadsC = Mathf.Max(Height / 5, 1);
    }

    public void FoldingRoads()
    {

        Timer = 0;
        StartCoroutine(Folding());
        // Entries that have already been destroyed are skipped.
        foreach (var iGO in FairyHandle)
        {
            if (iGO == null)
            {
                continue;
            }
            iGO.GetComponent<FairySide>().MoveFaster();
        }
    }

    private IEnumerator Folding()
    {
        yield return new WaitForSeconds(FoldingDelay);
        // This runs after a 1-second delay. The timer is clamped so the last frame lands exactly
        // at 90°, and all roads rotate, including inactive ones.
        while (Timer < FoldingTime)
        {
            Timer += Time.deltaTime;
            if (Timer > FoldingTime)
            {
                Timer = FoldingTime;
            }
            for (int i = 0; i < RoadsCount; ++i)
            {
                Roads[i].transform.rotation = Quaternion.Slerp(Quaternion.Euler(Vector3.zero), Quaternion.Euler(new Vector3(0, 0, 90)), Timer / FoldingTime);
            }
            yield return null;
        }
    }

    public void AddFairy()
    {
        GameObject go = Resources.Load("Prefabs/FairySide") as GameObject;
        GameObject fSide = Instantiate(go);
        fSide.name = "Fairy" + FairyHandle.Count;
        fSide.transform.parent = transform;
        FairyHandle.Add(fSide.gameObject);
        // The fairy is placed 0.13 above a random road among the first RoadsC, which are the ones
        // Init enabled.
        FairyHandle[FairyHandle.Count - 1].transform.position = Roads[UnityEngine.Random.Range(0, RoadsC)].transform.position + new Vector3(0, 0.13f);
    }
}
