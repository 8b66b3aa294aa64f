/*
 * Drives the game's main canvas: it switches groups of child UI objects on and off for each phase
 * of play and forwards button clicks to the sound, game and playing managers. Awake activates the
 * children tagged UIs and keeps the loading image in a static field, and Start caches every child
 * it needs by name, so the public methods can only be used after Start has run. GameReady restores
 * the pre-game menu, GameStart hides it once play begins and GameFinished brings back the result
 * controls, while the Show and Close methods toggle single dialogs on top. Fairy, rank and
 * roulette visibility is read from the shared progress in GameManager.gameData.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UIManager : MonoBehaviour {

    /// <summary>
    /// Display settings for one rank; ActiveRank picks an entry by index, so the array must hold an
    /// entry for every index passed in.
    /// </summary>
    [System.Serializable] public struct RankData
    {
        public string Name;
        public Color Background;
        public Color TextColor;
    }
    public RankData[] RankDisplayData;

    #region Variable.
    UICoin CoinScript;
    Text Score_text;
    Text BestScore_text;
    Text CountDown_Text;
    Text LoadedFairies_Text;
    Button Reset_b;
    Button Start_b;
    GameObject Start_b_t;
    Button SkinList_b;
    PlayingManager PM;
    GameManager GM;
    UICountDown CountDown;
    UIUpgrade Upgrade_b;
    UIFairy Fairy_b;
    Dialog dQuit;
    UISkinList lSkinList;
    GameObject sSkinList;
    GameObject iRank;
    GameObject iLoadedFairies;
    GameObject Fairies;
    GameObject Stage_b;
    GameObject RewardCoin_b;
    GameObject bFinishedButtons;
    GameFinishedText tGameFinished;
    GameObject dNPCans;
    GameObject dNPElves;
    GameObject dHTP;
    GameObject dSetting;
    GameObject sRankList;
    GameObject bRank;
    GameObject dRankUp;
    GameObject bSetting;
    GameObject bHelp;
    GameObject dWelcomeNP;
    GameObject dExplainFairy;
    GameObject dGetReward;
    UIReturnReward dReturnReward;
    Vending dVending;
    GameObject bRoulette;
    GameObject dRoulette;
    GameObject LoadingAD;
    GameObject dLoadingFailed;
    /// <summary>
    /// Static, so it is shared by all instances and LoadingScreenClose can reach it without an
    /// instance; it stays null until an Awake finds a matching child.
    /// </summary>
    static GameObject LoadingImage;

    SoundManager Sound;

    Sprite[] PlanetSprites;
    Text tPlanet;
    /// <summary>
    /// Planet labels indexed by stage, matching the two sprites ChangeStage loads; the line break
    /// splits each label onto two lines.
    /// </summary>
    string[] tStage = { "On Choco\nPlanet", "On Candy\nPlanet" };

    #endregion

    /// <summary>
    /// Number of ActiveRank calls whose one-second hide is still pending; the badge is hidden only
    /// when this falls back to zero.
    /// </summary>
    int CallRankCount;
    bool IsSkinListOpen = false;

    void Awake()
    {
        foreach (Transform tr in transform)
        {
            // Only children tagged UIs are switched on; the first one named LoadingImage is also
            // stored, and later instances leave the stored object alone while it is non-null.
            if (string.Compare("UIs", tr.tag) == 0)
            {
                tr.gameObject.SetActive(true);
                if (string.Compare(tr.name, "LoadingImage") == 0 && LoadingImage == null)
                {
                    LoadingImage = tr.gameObject;
                    LoadingImage.SetActive(true);
                }
            }
        }
    }

    // Use this for initialization
    void Start ()
    {
        // Each lookup uses an exact child name and throws if that child is missing, so renaming a
        // child in the scene needs the matching string changed here.
        bRoulette = transform.Find("bRoulette").gameObject;
        dRoulette = transform.Find("Roulette").gameObject;
        dNPCans = transform.Find("dNextPlanetCans").gameObject;
        dNPElves = transform.Find("dNextPlanetElves").gameObject;
        dHTP = transform.Find("dHowToPlay").gameObject;
        dSetting = transform.Find("dSettingPopup").gameObject;
        dRankUp = transform.Find("dRankUp").gameObject;
        sRankList = transform.Find("sRankList").gameObject;
        bRank = transform.Find("bRank").gameObject;
        bSetting = transform.Find("bSetting").gameObject;
        bHelp = transform.Find("bHelp").gameObject;
        dWelcomeNP = transform.Find("dWelcomeNextPlanet").gameObject;
        dExplainFairy = transform.Find("dExplainFairy").gameObject;
        dGetReward = transform.Find("dGetRewardCoins").gameObject;
        dReturnReward = transform.Find("dReturnRewardCoin").GetComponent<UIReturnReward>();

        CoinScript = transform.Find("Coins").GetComponent<UICoin>();
        Score_text = transform.Find("tScore").GetComponent<Text>();
        Fairies = transform.Find("Fairies").gameObject;
        iLoadedFairies = transform.Find("iLoadedFairies").gameObject;
        LoadedFairies_Text = iLoadedFairies.transform.Find("tLoadedFairiesCount").GetComponent<Text>();
        BestScore_text = transform.Find("tBestScore").GetComponent<Text>();
        Reset_b = transform.Find("bReset").GetComponent<Button>();
        RewardCoin_b = transform.Find("bRewardCoin").gameObject;
        bFinishedButtons = transform.Find("bFinishedButtons").gameObject;
        Start_b = transform.Find("bStart").GetComponent<Button>();
        Start_b_t = Start_b.transform.Find("Text").gameObject;
        // These look up objects outside this canvas by name, so the PlayingManager and GameManager
        // objects must already exist when Start runs.
        PM = GameObject.Find("PlayingManager").GetComponent<PlayingManager>();
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        CountDown = transform.Find("CountDown").GetComponent<UICountDown>();
        Upgrade_b = transform.Find("bUpgrade").GetComponent<UIUpgrade>();
        dVending = transform.Find("Vending").GetComponent<Vending>();
        // The vending panel starts hidden; ShowVending and CloseVending toggle it later.
        dVending.gameObject.SetActive(false);

        tPlanet = transform.Find("tPlanet").GetComponent<Text>();

        Fairy_b = transform.Find("bAddFairy").GetComponent<UIFairy>();
        dQuit = transform.Find("dQuit").GetComponent<Dialog>();
        lSkinList = GameObject.FindWithTag("UIList").GetComponent<UISkinList>();
        sSkinList = transform.Find("sSkinList").gameObject;
        SkinList_b = transform.Find("bSkinList").GetComponent<Button>();
        Stage_b = transform.Find("bChangeStage").gameObject;
        tGameFinished = transform.Find("tGameFinished").GetComponent<GameFinishedText>();
        iRank = transform.Find("iRank").gameObject;
        iRank.SetActive(false);
        CallRankCount = 0;

        Sound = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        LoadingAD = transform.Find("LoadingAD").gameObject;
        dLoadingFailed = transform.Find("dLoadingFailed").gameObject;
    }

    public static void LoadingScreenClose()
    {
        // Throws if no child named LoadingImage was found in Awake, since the field is then still
        // null.
        LoadingImage.SetActive(false);
    }

    /// <summary>
    /// Fills the best score, coin count and skin list from saved values; it writes to references
    /// cached in Start, so it must be called after that.
    /// </summary>
    public void Init(int BestScore, int Coin, List<string> SkinNames, bool[] Skins, int EquippedSkin)
    {
        BestScore_text.text = "Best " + BestScore.ToString();
        SetCoin(Coin);
        lSkinList.Init(SkinNames,Skins,EquippedSkin);
    }

    /// <summary>
    /// Unlocks the stage button from PlayerPrefs values under the keys PlanetPopulation0 and
    /// UpgradeCount0; both limits must be met, so an upgrade count of 5 with a population of 30
    /// still shows the lock and hides the planet label.
    /// </summary>
    void Init()
    {
        int PlanetPopulation = PlayerPrefs.GetInt("PlanetPopulation" + 0);
        int UpgradeCount = PlayerPrefs.GetInt("UpgradeCount" + 0);

        if ( UpgradeCount < 4 || PlanetPopulation < 50 )
        {
            Stage_b.transform.Find("Lock").gameObject.SetActive(true);
            tPlanet.gameObject.SetActive(false);
        }
        else
        {
            Stage_b.transform.Find("Lock").gameObject.SetActive(false);
            tPlanet.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Resets the screen to the pre-game menu: score back to 0, finish controls and every dialog
    /// hidden, menu buttons shown; CloseSkinList also uses it to rebuild the menu after the skin
    /// list hid it.
    /// </summary>
    public void GameReady()
    {
        Init();   
        //버튼 온오프
        SetScore(0);
        dRoulette.SetActive(false);
        BestScore_text.gameObject.SetActive(true);
        CoinScript.gameObject.SetActive(true);

        Reset_b.gameObject.SetActive(false);
        RewardCoin_b.gameObject.SetActive(false);
        bFinishedButtons.gameObject.SetActive(false);

        SkinList_b.gameObject.SetActive(true);
        Start_b.gameObject.SetActive(true);
        Start_b_t.SetActive(true);
        Stage_b.SetActive(true);
        bSetting.SetActive(true);
        bHelp.SetActive(true);
        tGameFinished.gameObject.SetActive(false);

        Upgrade_b.Enabled(true);

        transform.Find("Pause").gameObject.SetActive(false);

        dQuit.gameObject.SetActive(false);
        sSkinList.SetActive(false);

        iLoadedFairies.GetComponent<UILoadedFairies>().Init();

        dSetting.SetActive(false);
        dNPElves.SetActive(false);
        dNPCans.SetActive(false);
        dHTP.SetActive(false);
        sRankList.SetActive(false);
        dRankUp.SetActive(false);
        dWelcomeNP.SetActive(false);
        dExplainFairy.SetActive(false);
        dGetReward.SetActive(false);
        dReturnReward.gameObject.SetActive(false);
        LoadingAD.SetActive(false);
        dLoadingFailed.SetActive(false);

        // The rank button needs a reached planet, and the roulette button appears once PlayCount
        // is 6 or more.
        bRank.gameObject.SetActive(GameManager.gameData.GameData.ArrivedPlanet);
        bRoulette.SetActive(GameManager.gameData.PlayCount >= 6);
    }

    /// <summary>
    /// Hides the menu controls for play; the start button itself is hidden by Click_StartGame, and
    /// the loaded-fairy counter is moved instead of hidden.
    /// </summary>
    public void GameStart()
    {
        BestScore_text.gameObject.SetActive(false);
        CoinScript.gameObject.SetActive(false);
        Fairies.SetActive(false);
        bRank.SetActive(false);
        bSetting.SetActive(false);
        bHelp.SetActive(false);

        tPlanet.gameObject.SetActive(false);

        bRoulette.SetActive(false);

        Upgrade_b.Enabled(false);

        SkinList_b.gameObject.SetActive(false);
        Stage_b.SetActive(false);
        Fairy_b.gameObject.SetActive(false);

        iLoadedFairies.GetComponent<UILoadedFairies>().MoveToUp();
    }


    public void GameFinished(bool IsBombed)
    {
        BestScore_text.gameObject.SetActive(true);
        CoinScript.gameObject.SetActive(true);

        Reset_b.gameObject.SetActive(true);
        bFinishedButtons.SetActive(true);

        iRank.SetActive(false);
        iLoadedFairies.SetActive(false);

        // The reward-coin button appears on every third finished game: play counts 3, 6 and 9 show
        // it, 4 and 5 don't.
        if (GM.GetPlayCount(true) % 3 == 0)
        {
            RewardCoin_b.gameObject.SetActive(true);
        }
    }

    public void Click_Reset()
    {
        Sound.Click();
        GM.GameRestart();
    }


    public void Click_RewardCoin()
    {
        Sound.Click();
        GM.ShowRewardAD();
    }


    /// <summary>
    /// While the skin list is open the first press only closes it, so a game never starts behind
    /// the list.
    /// </summary>
    public void Click_StartGame()
    {
        if (sSkinList.activeSelf)
        {
            CloseSkinList();
        }
        else
        {
            Start_b.gameObject.SetActive(false);
            PM.StartGame();
        }
    }

    public void SetUpgradePrice(int Price, int NowCoin, int UpgradeCount)
    {
        Upgrade_b.SetPrice(Price, NowCoin, UpgradeCount);
    }

    public void SetScore(int Score)
    {
        Score_text.gameObject.SetActive(true);
        Score_text.text = Score.ToString();
    }

    public void SetBestScore(int Score)
    {
        BestScore_text.text = "Best " + Score.ToString();
    }

    public void UpdateCoin(int Coin)
    {
        CoinScript.UpdateCoin(Coin);
    }

    public void SetCoin(int Coin)
    {
        CoinScript.SetCoin(Coin);
    }

    public void CountDownStart(int Time)
    {
        CountDown.gameObject.SetActive(true);
        CountDown.CountDownStart(Time);
    }

    public void ActiveDialogQuit()
    {
        dQuit.gameObject.SetActive(true);
    }

    public void OpenSkinList()
    {
        Sound.Click();
        // This local flag is always false, so the list is shown and every control below is hidden.
        bool IsSkinListOpen = false;

        sSkinList.gameObject.SetActive(!IsSkinListOpen);

        
        Fairy_b.gameObject.SetActive(IsSkinListOpen);
        Upgrade_b.gameObject.SetActive(IsSkinListOpen);
        Stage_b.SetActive(IsSkinListOpen);
        BestScore_text.gameObject.SetActive(IsSkinListOpen);
        Score_text.gameObject.SetActive(IsSkinListOpen);
        iLoadedFairies.SetActive(IsSkinListOpen);
        SkinList_b.gameObject.SetActive(IsSkinListOpen);
        Start_b_t.SetActive(IsSkinListOpen);
        bRoulette.SetActive(IsSkinListOpen);
        bRank.SetActive(IsSkinListOpen);
        
    }

    public void CloseSkinList()
    {
        // SetFairy runs before GameReady so the fairy controls hidden by OpenSkinList are restored
        // from saved progress before the rest of the menu is reset.
        sSkinList.SetActive(false);
        SetFairy();
        GameReady();
    }

    public void ActiveRank(int index)
    {
        iRank.SetActive(true);
        // Each call schedules its own InactiveRank one second later; with calls at 0 s and 0.5 s
        // the badge stays visible until 1.5 s, because the first expiry only lowers the count from
        // 2 to 1.
        CallRankCount++;
        // The index must lie within RankDisplayData, otherwise the lookup throws.
        iRank.GetComponent<Image>().color = RankDisplayData[index].Background;
        iRank.transform.Find("tRank").GetComponent<Text>().color = RankDisplayData[index].TextColor;
        iRank.transform.Find("tRank").GetComponent<Text>().text = RankDisplayData[index].Name;
        Invoke("InactiveRank", 1.0f);
    }

    void InactiveRank()
    {
        CallRankCount--;
        if( CallRankCount == 0)
        {
            iRank.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the fairy button, counter and planet fairies only once a planet has been reached; on
    /// stage 0 the button is highlighted once, and the saved flag keeps that from repeating.
    /// </summary>
    public void SetFairy()
    {
        bool ArrivedPlanet = GameManager.gameData.GameData.ArrivedPlanet;
        bool ShowedFairyHelp = GameManager.gameData.GameData.ShowedFairyHelp;
        if( ArrivedPlanet )
        {
            Fairy_b.gameObject.SetActive(true);
            iLoadedFairies.SetActive(true);
            Fairies.SetActive(true);

            if( GM.GetStage() == 0 && ShowedFairyHelp == false )
            {
                Fairy_b.ShowHighlight();
                GameManager.gameData.GameData.ShowedFairyHelp = true;
            }
        }
        else
        {
            Fairy_b.gameObject.SetActive(false);
            iLoadedFairies.SetActive(false);
            Fairies.SetActive(false);
        }
    }

    public void SetFairy(int Count, int NowCoin, int UpgradeCount, bool Init)
    {
        bool ArrivedPlanet = GameManager.gameData.GameData.ArrivedPlanet;
        bool ShowedFairyHelp = GameManager.gameData.GameData.ShowedFairyHelp;
        // The fairy controls need at least four upgrades and a reached planet; otherwise they and
        // the rank button are hidden.
        if (UpgradeCount >= 4 && ArrivedPlanet )
        {   
            Fairy_b.gameObject.SetActive(true);
            iLoadedFairies.SetActive(true);
            Fairies.SetActive(true);
            bRank.SetActive(true);

            LoadedFairies_Text.text = Count.ToString();

            // Stage 0 prices the next fairy at Count coins, other stages at Count*10+1. When Init
            // is false the displayed coins drop by the price at Count-1: for Count 3 that is 2 on
            // stage 0, or 21 elsewhere, where the next price shown is 31.
            if ( GM.GetStage() == 0 )
            {
                if( !Init )
                    UpdateCoin(-(Count-1));

                Fairy_b.SetPrice(Count, NowCoin);
                if(ShowedFairyHelp == false )
                {
                    ShowExplainFairy();
                    Fairy_b.ShowHighlight();
                    GameManager.gameData.GameData.ShowedFairyHelp = true;
                }
            }
            else
            {
                if( !Init )
                    UpdateCoin(-((Count-1)*10+1));
                Fairy_b.SetPrice(Count*10+1, NowCoin);
            }
        }
        else
        {
            Fairy_b.gameObject.SetActive(false);
            iLoadedFairies.SetActive(false);
            Fairies.SetActive(false);
            bRank.SetActive(false);
        }
    }

    /// <summary>
    /// Shorthand for an update after a purchase, so the coins shown are also reduced.
    /// </summary>
    public void SetFairy(int Count, int NowCoin, int UpgradeCount )
    {
        SetFairy(Count, NowCoin, UpgradeCount, false);
    }


    public void SetPlanetFairies(int Count)
    {
        Fairies.transform.Find("tCount").GetComponent<Text>().text = Count.ToString();
    }

    public void ChangeStage( int stage )
    {
        // The two planet sprites are loaded from Resources on first use; stage must be 0 or 1,
        // since both arrays hold two entries.
        if(PlanetSprites == null )
        {
            Sprite sprite1 = Resources.Load<Sprite>("UI/UI_planet01");
            Sprite sprite2 = Resources.Load<Sprite>("UI/UI_planet02");

            PlanetSprites = new Sprite[2];
            PlanetSprites[0] = sprite1;
            PlanetSprites[1] = sprite2;
        }
        Stage_b.transform.Find("mainIcon").GetComponent<Image>().sprite = PlanetSprites[stage];
  
        tPlanet.text = tStage[stage];
    }

    public void PauseGame()
    {
        transform.Find("Pause").gameObject.SetActive(true);
    }

    public void ContinueGame()
    {
        transform.Find("Pause").gameObject.SetActive(false);
    }

    
    /// <summary>
    /// Each of the four rocket outcomes shows the finish text with its own index, 0 to 3.
    /// </summary>
    public void RocketBomb()
    {
        tGameFinished.gameObject.SetActive(true);
        tGameFinished.Show(0);
    }

    public void RocketSafeOnGround()
    {
        tGameFinished.gameObject.SetActive(true);
        tGameFinished.Show(1);
    }
    
    public void RocketSafeOnPlanet()
    {
        tGameFinished.gameObject.SetActive(true);
        tGameFinished.Show(2);
    }

    public void RocketNewRecord()
    {
        tGameFinished.gameObject.SetActive(true);
        tGameFinished.Show(3);
    }


    public void ShowHowToPlay()
    {
        dHTP.SetActive(true);
    }

    public void ShowNextPlanetCans()
    {
        dNPCans.SetActive(true);
    }

    public void ShowNextPlanetElves()
    {
        dNPElves.SetActive(true);
    }

    public void ShowSetting()
    {
        dSetting.SetActive(true);
    }

    public void ShowRanking()
    {
        sRankList.SetActive(true);
    }

    public void ShowExplainFairy()
    {
        dExplainFairy.SetActive(true);
    }

    public void ShowWelcomeNP()
    {
        dWelcomeNP.SetActive(true);
    }

    public void ShowGetReward(int coin)
    {
        dGetReward.GetComponent<UIGetReward>().Show(coin);
    }

    public void ShowReturnReward(int coin)
    {
        dReturnReward.Show(coin);
    }

    public void ShowVending()
    {
        dVending.gameObject.SetActive(true);
    }

    public void CloseVending()
    {
        dVending.gameObject.SetActive(false);
    }

    public void ClickGetSkin()
    {
        dVending.GetNewClick();
    }

    public void ShowRoulette()
    {
        dRoulette.SetActive(true);
    }

    /// <summary>
    /// Switching the button off and then on again makes Unity run its OnDisable and OnEnable, so
    /// whatever it sets up when enabled is refreshed.
    /// </summary>
    public void CloseRoulette()
    { 
        dRoulette.SetActive(false);
        bRoulette.SetActive(false);
        bRoulette.SetActive(true);
    }

    /// <summary>
    /// Opens the game's store page through the platform's URL handler.
    /// </summary>
    public void OpenAppstore()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.rocketgame");
    }

    /// <summary>
    /// The loading overlay is shown while a rewarded ad opens and hidden by OpenedRewardAD, which
    /// FailedRewardAD also calls before showing the failure dialog.
    /// </summary>
    public void OpeningRewardAD()
    {
        LoadingAD.SetActive(true);
    }

    public void OpenedRewardAD()
    {
        LoadingAD.SetActive(false);
    }

    public void FailedRewardAD()
    {
        OpenedRewardAD();
        dLoadingFailed.SetActive(true);
    }
}
