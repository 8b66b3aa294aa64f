/*
 * Fills the rank list UI for a stage from RanksData, where each rank has a fairy-count threshold.
 * The player's rank is the entry just before the first threshold above their fairy count, or the
 * last entry if none is above. The highest rank reached per stage is kept in rank, and a rise
 * beyond the first rank shows a popup. getCoinPerHour sums the coin rates of both stages. Start
 * must run before Init, since Init uses the objects it finds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankManager : MonoBehaviour
{
    private int _stage; //가장 최근에 초기화 된 stage
    /// <summary>
    /// Highest rank index reached per stage. It starts at -1 and only ever rises in Init.
    /// </summary>
    private int[] rank = {-1,-1}; //stageA, stageB

    [System.Serializable] public struct RankData {
        public string Name; public int FairiesCount; public int CoinPerHour;
    }
    
    [System.Serializable] public struct StageData {
        public List<RankData> Data;
    }
    
    /// <summary>
    /// One entry per stage. Init reads each stage's entries in order as ascending fairy thresholds.
    /// </summary>
    public List<StageData> RanksData;

    private UIRanks bRank;
    private GameObject List;
    private UIRankUp dPopup;

    /// <summary>
    /// Row objects kept across Init calls and reused.
    /// </summary>
    private List<GameObject> Handles = new List<GameObject>();
    // Start is called before the first frame update
    void Start()
    {
        _stage = 0;

        bRank = GameObject.Find("Canvas/bRank").GetComponent<UIRanks>();

        List = GameObject.Find("Canvas/sRankList/Background/Background/List/Viewport/Content").gameObject;
        dPopup = GameObject.Find("Canvas/dRankUp").GetComponent<UIRankUp>();
    }

    public void Init(int stage, int fairies)
    {
        bool IsCurrentRank = true;
        
        for (int i=0;i < RanksData[stage].Data.Count;i++)
        {
            // Rows are created from the prefab only when missing and are reused by later calls;
            // rows past this stage's ranks are hidden.
            if (Handles.Count <= i)
            {
                var rankPrefab = Resources.Load("Prefabs/Ranks") as GameObject;
                GameObject RankTemp = Instantiate(rankPrefab);
                RankTemp.name = "RankNo" + i.ToString();
                RankTemp.GetComponent<RectTransform>().SetParent(List.transform);

                Handles.Add(RankTemp);
                Handles[i].transform.localScale = new Vector3(1f, 1f, 1f);
            }
            Handles[i].SetActive(true);

            if (IsCurrentRank)
            {
                // With thresholds {0, 10, 50} and 20 fairies, the check first passes at i = 2. The
                // player holds index 1, shown as rank 2, and rows from index 2 on get
                // IsCurrentRank false.
                if (RanksData[stage].Data[i].FairiesCount > fairies)
                {
                    IsCurrentRank = false;

                    bRank.GetComponent<UIRanks>().Init(i, RanksData[stage].Data[i-1].Name, RanksData[stage].Data[i - 1].FairiesCount, IsCurrentRank);

                    if (rank[stage] < i - 1)
                    {
                        rank[stage] = i - 1;

                        // No popup when the new rank is index 0, the first rank.
                        if (rank[stage] > 0)
                        {
                            dPopup.Init(i, RanksData[stage].Data[i - 1].Name, RanksData[stage].Data[i - 1].CoinPerHour);
                        }
                    }
                }
            }

            // Rows show one-based rank numbers and are flagged true up to and including the
            // player's rank.
            Handles[i].GetComponent<UIRanks>().Init(i+1, RanksData[stage].Data[i].Name, RanksData[stage].Data[i].FairiesCount, IsCurrentRank);
        }
        for (int i = RanksData[stage].Data.Count; i < Handles.Count; i++)
            Handles[i].SetActive(false);

        // When every threshold is met, the player holds the top rank, and its rise shows the popup too.
        if (IsCurrentRank)
        {
            int edge = RanksData[stage].Data.Count;
            bRank.GetComponent<UIRanks>().Init(edge, RanksData[stage].Data[edge-1].Name, RanksData[stage].Data[edge-1].FairiesCount, IsCurrentRank);

            if (rank[stage] < edge - 1)
            {
                rank[stage] = edge-1;

                if (rank[stage] > 0)
                {
                    dPopup.Init(edge, RanksData[stage].Data[edge - 1].Name, RanksData[stage].Data[edge - 1].CoinPerHour);
                }
            }
        }
        _stage = stage;
    }
           
    /// <summary>
    /// Returns zero until both stages have been initialised at least once. Otherwise it sums the
    /// coin rates of the highest ranks reached in stage 0 and stage 1.
    /// </summary>
    public int getCoinPerHour()
    {
        if (rank[0] < 0 || rank[1] < 0)
            return 0;

        return RanksData[0].Data[rank[0]].CoinPerHour + RanksData[1].Data[rank[1]].CoinPerHour;
    }

}
