/*
 * Switches between two stage background roots, "stage01" and "stage02". It also picks one random
 * variant from each of two Inspector lists of background objects. The roots are found in Start, so
 * the StageChange methods need Start to have run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StageBGManager : MonoBehaviour
{
    [Serializable]
    public struct StageBGData
    {
        public List<GameObject> stage1;
        public List<GameObject> stage2;
    }

    public StageBGData StageBackGround;

    GameObject Stage1;
    GameObject Stage2;

    // Use this for initialization
    void Start()
    {
        Stage1 = transform.Find("stage01").gameObject;
        Stage2 = transform.Find("stage02").gameObject;
    }

    public void RandomChangeBG()
    {
        // Both indices are drawn before any object changes. The integer Random.Range excludes the
        // count, so each list must have at least one item.
        var randomIndex = UnityEngine.Random.Range(0, StageBackGround.stage1.Count);
        var randomIndex2 = UnityEngine.Random.Range(0, StageBackGround.stage2.Count);

        // Every variant is hidden first, so exactly one per list is left visible.
        foreach (var iGO in StageBackGround.stage1)
        {
            iGO.SetActive(false);
        }
        foreach (var iGO2 in StageBackGround.stage2)
        {
            iGO2.SetActive(false);
        }

        StageBackGround.stage1[randomIndex].SetActive(true);
        StageBackGround.stage2[randomIndex2].SetActive(true);
    }

    public void StageChange()
    {
        // This inverts each root on its own. It only swaps which stage is visible if exactly one
        // of them was active.
        Stage1.SetActive(!Stage1.activeSelf);
        Stage2.SetActive(!Stage2.activeSelf);
    }

    public void StageChange(int stage)
    {
        bool bStage = false;
        // 0 shows stage01. Any other value shows stage02.
        if (stage == 0)
        {
            bStage = true;
        }
        else
        {
            bStage = false;
        }
        Stage1.SetActive(bStage);
        Stage2.SetActive(!bStage);
    }
}
