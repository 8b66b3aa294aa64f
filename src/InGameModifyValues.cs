/*
 * An in-game editor for tuning values kept in static fields of CameraManager, PlayingManager,
 * RocketManager and RocketPart. The values are copied into a private Values struct and read or
 * written by field name through GetData and SetData. SaveData pushes them back to the statics, and
 * they persist as modify.json in persistentDataPath. On start an existing file is loaded and
 * pushed to the game; close pushes and writes the current values. Burning times form a [stage,
 * upgrade, part] table indexed by the Stage and UpgradeCount selectors.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using UnityEngine.UI;

public class InGameModifyValues : MonoBehaviour {
    private bool IsInit;

    /// <summary>
    /// A name's position in this list is its case number in GetData and SetData, so reordering the
    /// list changes which value each field edits.
    /// </summary>
    List<string> NameList = new List<string>()
    {
        "f1StageScore",
        "f2StageScore",
        "fExplosive",
        "fSparkling",
        "fSuper",
        "fSweet",
        "fPop",
        "fSpinMaximunSpeed",
        "fSpinMultiple",
        "fCameraType",
        "fCameraExplosive",
        "fCameraSparkling",
        "fCameraSuper",
        "fCameraWatingTime",
        "fCameraSmoothTime"
    };

    /// <summary>
    /// Serialised with JsonUtility, which skips multidimensional arrays, so PartBurningTime is
    /// stored through the flat PartData copy.
    /// </summary>
    [Serializable]
    private struct Values
    {
        public float[] CameraPower;
        public float CameraWatingTime;
        public float CameraSmoothTime;
        public int CameraShakingType;

        public int[] ScoreToNextPlanet;

        public float SpinSpeed;
        public float SpinMultiple;

        public float[] RankTimeTable;

        public float[,,] PartBurningTime;

        public float[] PartData;
    }

    Values data = new Values();

    private GameObject canvas;

    private void Start()
    {
        canvas = GameObject.Find("Canvas").gameObject;
        Taps[0] = transform.Find("Game").gameObject;
        Taps[1] = transform.Find("Camera").gameObject;
        Taps[2] = transform.Find("RocketBurning").gameObject;

        ChangeTap(0);

        if (File.Exists(Application.persistentDataPath + "/modify.json"))
        {
            LoadFile();
            SaveData();
        }
        Refresh();
    }

    /// <summary>
    /// Array values are copied into the game's existing arrays, which must be at least as long,
    /// while the burning table is replaced by a clone.
    /// </summary>
    private void SaveData()
    {
        data.CameraPower.CopyTo(CameraManager.CameraShakingPower, 0);
        CameraManager.WaitingTime = data.CameraWatingTime;
        CameraManager.SmoothTimeBomb = data.CameraSmoothTime;
        CameraManager.ShakingType = data.CameraShakingType;

        data.ScoreToNextPlanet.CopyTo(PlayingManager.ScoreToPlanet, 0);
        
        RocketManager.RotateMaxSpeed = data.SpinSpeed;
        RocketManager.RotateMultiple = data.SpinMultiple;

        data.RankTimeTable.CopyTo(RocketManager.RankTimeTable, 0);

        RocketPart.RocketBurningTimeByUpgrade = (float[,,])data.PartBurningTime.Clone();

    }

    /// <summary>
    /// Called by the first GetData; it clones the game's arrays so edits stay local until SaveData.
    /// </summary>
    private void  LoadData()
    {
        data.CameraPower = (float[])CameraManager.CameraShakingPower.Clone();
        data.CameraWatingTime = CameraManager.WaitingTime;
        data.CameraSmoothTime = CameraManager.SmoothTimeBomb;
        data.CameraShakingType = CameraManager.ShakingType;

        data.ScoreToNextPlanet = (int[])PlayingManager.ScoreToPlanet.Clone();

        data.SpinSpeed = RocketManager.RotateMaxSpeed;
        data.SpinMultiple = RocketManager.RotateMultiple;

        data.RankTimeTable = (float[])RocketManager.RankTimeTable.Clone();

        data.PartBurningTime = (float[,,])RocketPart.RocketBurningTimeByUpgrade.Clone();
        IsInit = true;
    }

    public float GetData(string _name)
    {
        if(!IsInit)
        {
            LoadData();
        }

        // A linear search; a name not in the list leaves temp at 15 and falls to the default case.
        int temp = 0;
        for (; temp < NameList.Count; temp++)
        {
            if (string.Compare(NameList[temp], _name) == 0)
                break;
        }

        switch(temp)
        {
            case 0: return data.ScoreToNextPlanet[0];
            case 1: return data.ScoreToNextPlanet[1];

            // Rank times are shown multiplied by 100, and SetData divides back, so 0.35 appears as
            // 35.
            case 2: return data.RankTimeTable[0] * 100f;
            case 3: return data.RankTimeTable[1] * 100f;
            case 4: return data.RankTimeTable[2] * 100f;
            case 5: return data.RankTimeTable[3] * 100f;
            case 6: return data.RankTimeTable[4] * 100f;

            case 7: return data.SpinSpeed;
            case 8: return data.SpinMultiple;

            case 9: return data.CameraShakingType;

            case 10: return data.CameraPower[0];
            case 11: return data.CameraPower[1];
            case 12: return data.CameraPower[2];
            case 13: return data.CameraWatingTime;
            case 14: return data.CameraSmoothTime;

            // The name after its first character is a 1-based part number, so a field named x3
            // reads [Stage, UpgradeCount, 2].
            default: return data.PartBurningTime[Stage, UpgradeCount, Convert.ToInt32(_name.Substring(1))-1];
        }
    }

    public void SetData(string _name, float _data)
    {
        int temp = 0;
        for (; temp < NameList.Count; temp++)
        {
            if (string.Compare(NameList[temp], _name) == 0)
                break;
        }

        switch (temp)
        {
            // Integer fields truncate, so an input of 12.9 stores 12.
            case 0: data.ScoreToNextPlanet[0] = (int)_data; return;
            case 1: data.ScoreToNextPlanet[1] = (int)_data; return;

            case 2: data.RankTimeTable[0] = _data / 100f; return;
            case 3: data.RankTimeTable[1] = _data / 100f; return;
            case 4: data.RankTimeTable[2] = _data / 100f; return;
            case 5: data.RankTimeTable[3] = _data / 100f; return;
            case 6: data.RankTimeTable[4] = _data / 100f; return;

            case 7: data.SpinSpeed = _data; return;
            case 8: data.SpinMultiple = _data; return;

            case 9: data.CameraShakingType = (int)_data; return;

            case 10: data.CameraPower[0] = _data; return;
            case 11: data.CameraPower[1] = _data; return;
            case 12: data.CameraPower[2] = _data; return;
            case 13: data.CameraWatingTime = _data; return;
            case 14: data.CameraSmoothTime = _data; return;

            default: data.PartBurningTime[Stage, UpgradeCount, Convert.ToInt32(_name.Substring(1))-1] = _data; return;
        }
    }

    public void SetStage(int _data)
    {
        Stage = _data;
        Refresh();

        if(st == null)
        {
            st = transform.Find("RocketBurning/tStage").GetComponent<Text>();
        }
        // The label shows the stage 1-based, so index 0 displays 1.
        st.text = "스테이지 (현재 " + (_data+1).ToString() + "스테이지)";

    }
    private Text st;

    public void SetUpgradeCount(int _data)
    {
        UpgradeCount = _data;
        Refresh();
    }

    public void ResetValues()
    {
        // After the file is removed, the next Start finds no file and leaves the game's values as
        // they are.
        File.Delete(Application.persistentDataPath + "/modify.json");

        Application.Quit();
    }

    private void SaveFile()
    {
        // 2 x 14 x 18
        data.PartData = new float[2*14*18];

        // Row-major flattening: cell [i,j,k] lands at i*252 + j*18 + k, so [0,5,8] is index 98 and
        // [1,0,0] is 252. LoadFile must read in the same loop order.
        int temp = 0;
        for(int i = 0; i < 2; ++i)
        {
            for(int j = 0; j < 14; ++j)
            {
                for(int k = 0; k < 18; ++k)
                {
                    data.PartData[temp++] = data.PartBurningTime[i, j, k];
                }
            }
        }

        string jsonData = JsonUtility.ToJson(data);

        File.WriteAllText(Application.persistentDataPath + "/modify.json", jsonData);
    }

    private void LoadFile()
    {
        string jsonData = File.ReadAllText(Application.persistentDataPath + "/modify.json");

        data = JsonUtility.FromJson<Values>(jsonData);
        // Rebuilds the fixed 2 by 14 by 18 table from PartData in the order SaveFile wrote it.
        data.PartBurningTime = new float[2, 14, 18];

        int temp = 0;
        for (int i = 0; i < 2; ++i)
        {
            for (int j = 0; j < 14; ++j)
            {
                for (int k = 0; k < 18; ++k)
                {
                    data.PartBurningTime[i, j, k] = data.PartData[temp++];
                }
            }
        }

        Debug.Log(data.PartBurningTime[0, 5, 8]);
        Refresh();
    }
    int Stage;
    int UpgradeCount;

    InGameInputField[] FieldList;
    private void Refresh()
    {
        // Looked up again on each call, so only input fields active at that moment are refreshed.
        FieldList = FindObjectsOfType<InGameInputField>();
        foreach (var temp in FieldList)
        {
            temp.GetData();
        }
    }

    public void close()
    {
        // Applies the edits to the game, writes them to modify.json, then swaps back to the main
        // canvas.
        SaveData();
        SaveFile();
        canvas.SetActive(true);
        gameObject.SetActive(false);
    }

    GameObject[] Taps = new GameObject[3];

    /// <summary>
    /// Indexes 0 to 2 are the Game, Camera and RocketBurning tabs; the chosen one is shown and the
    /// rest are hidden.
    /// </summary>
    public void ChangeTap(int index)
    {
        int i;
        for(i=0;i<3;i++)
        {
            if(index==i)
            {
                Taps[i].SetActive(true);
            }
            else if(Taps[i]!=null)
            {
                Taps[i].SetActive(false);
            }
        }
    }
}
