/*
 * Runs one launch round. An Init overload resets the rocket, score baseline, fairies, ranks and UI
 * through InitProcess. StartGame then runs the CountDown coroutine, after which Update turns the
 * rocket top's height gain into score and taps the rocket on a touch or Space. FinishGame picks
 * the landing outcome and reports the score. The flags IsGameStarted, ReadyToPlay and IsPlaying
 * decide which input Update accepts at each phase. LoadedFairies is static and shared with other
 * code.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayingManager : MonoBehaviour
{
    private static string SkinName;

    private int Score;

    /// <summary>
    /// InitProcess resets this to 1, the two-argument Init then overrides it, and AddFairy
    /// increments it.
    /// </summary>
    public static int LoadedFairies;

    /// <summary>
    /// Planet-landing score per stage, indexed by Stage. Stage 1 scores are tripled in Update, so
    /// FinishGame triples its threshold too.
    /// </summary>
    public static  int[] ScoreToPlanet = { 6000, 6000 };
    private int Stage;

    private RocketTop RocketTopScript;
    private RocketManager RocketScript;
    private UIManager UIScript;
    private GameManager GameScript;
    private Tower TowerScript;

    private SoundManager Sound;

    private RankManager RankScript;

    /// <summary>
    /// Score points per unit of height gained. A rise of 3 units gives (int)(3 * 16.666666) = 49,
    /// not 50, because the cast truncates.
    /// </summary>
    private float RatioScoreNHeight = 16.666666f;

    private GameObject Smoke;
    private GameObject Dusts;

    private GameObject BestLine;

    private bool IsGameStarted;
    private bool ReadyToPlay;
    private bool IsPlaying = false;

    //==============
    private float TopPosY_Start;
    /// <summary>
    /// Unity particle modules write through to their system, so setting loop on this copy changes
    /// the Smoke particles.
    /// </summary>
    private ParticleSystem.MainModule SmokeMain;
    /// <summary>
    /// Stays set while a finger is down, so a held touch gives one Tap rather than one per frame.
    /// </summary>
    private bool Touched = false;
    private bool IsGamePause;

    private const int CountDownTime = 3;
    
    // Start is called before the first frame update
    void Start()
    {
        IsGameStarted = false;
        ReadyToPlay = false;
        IsPlaying = false;

        RocketTopScript = GameObject.Find("RocketTop").GetComponent<RocketTop>();
        RocketScript = GameObject.Find("Rocket").GetComponent<RocketManager>();
        UIScript = GameObject.Find("Canvas").GetComponent<UIManager>();
        GameScript = GameObject.Find("GameManager").GetComponent<GameManager>();
        TowerScript = GameObject.Find("LunchTower").GetComponent<Tower>();
        Smoke = GameObject.Find("Smoke").gameObject;
        Smoke.SetActive(false);
        SmokeMain = Smoke.GetComponent<ParticleSystem>().main;
        SmokeMain.loop = false;
        Dusts = Smoke.transform.Find("Dusts").gameObject;
        Sound = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        RankScript = GameObject.Find("RankManager").GetComponent<RankManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if (IsGameStarted)
        {
            // Score is measured from the height recorded in InitProcess. A rise of 60 units gives
            // 999 on stage 0 and 2997 on stage 1.
            Score = (int)((RocketTopScript.transform.position.y - TopPosY_Start) * RatioScoreNHeight);
            if (Stage == 1)
            {
                Score *= 3;
            }
            UIScript.SetScore(Score);
            if (IsPlaying)
            {
                // A time scale of zero counts as paused and blocks taps.
                IsGamePause = Time.timeScale == 0f;
                // A touch fires only once all fingers were lifted since the last touch tap. Space
                // uses GetKeyDown, so it fires once per press.
                if ((!IsGamePause)&&((Input.touchCount>0 && !Touched)||Input.GetKeyDown(KeyCode.Space)))
                {
                    Touched = true;
                    RocketScript.Tap();
                }
                else if (Touched && Input.touchCount == 0)
                {
                    Touched = false;
                }
                
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // Escape toggles between pause and continue, treating any time scale other
                    // than exactly 1 as paused.
                    if(Time.timeScale == 1f)
                    {
                        GameManager.PauseGame();
                    }
                    else
                    {
                        GameManager.ContinueGame();
                    }
                }
            }
        }
        else
        {
            // Before the round starts, Escape opens the quit dialog instead.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                UIScript.ActiveDialogQuit();
            }
        }
    }

    void Test()
    {
        UIScript.SetCoin(100);
        UIScript.UpdateCoin(1000);
    }

    /// <summary>
    /// InitProcess first resets LoadedFairies to 1 and loads one fairy. Only afterwards does this
    /// overload restore the given count, so the call order matters.
    /// </summary>
    public void Init(int UpgradeCount, int _LoadedFairies)
    {
        RocketScript.Init(UpgradeCount);
        InitProcess();
        LoadedFairies = _LoadedFairies;
        GameScript.LoadFairy(_LoadedFairies, true);
    }

    public void Init(int UpgradeCount)
    {
        RocketScript.Init(UpgradeCount);
        InitProcess();
    }

    public void Init()
    {
        RocketScript.Init();
        InitProcess();
    }

    /// <summary>
    /// Shared reset for every Init overload. The rocket top's height at this moment becomes the
    /// zero point for Score.
    /// </summary>
    private void InitProcess()
    {
        Sound.StopAll();

        Smoke.SetActive(false);
        LoadedFairies = 1;
        Stage = GameScript.GetStage();
        Score = 0;
        TopPosY_Start = RocketTopScript.transform.position.y;
        ReadyToPlay = true;
        UIScript.GameReady();
        InitFairy();
        RankScript.Init(GameScript.GetStage(), GameScript.getFairiesCount());

        StopBestLine();
    }

    /// <summary>
    /// IsPlaying and IsGameStarted are only set when CountDown ends, so taps and score updates wait
    /// for the countdown.
    /// </summary>
    public void StartGame()
    {
        ReadyToPlay = false;
        UIScript.GameStart();

        TowerScript.FoldingRoads();

        StartCoroutine(CountDown());
    }

    /// <summary>
    /// IsGameStarted stays true, so Update keeps scoring the rocket's height but ignores taps until
    /// FinishGame.
    /// </summary>
    public void WaitFinishGame()
    {
        ReadyToPlay = false;
        IsPlaying = false;
        StartBestLine();

    }

    public void FinishGame(bool IsItBoom)
    {
        IsGameStarted = false;
        ReadyToPlay = false;



        // An explosion takes priority over score. Otherwise a score strictly above the stage
        // threshold, above 18000 on stage 1, lands on the planet, else on the ground.
        if (IsItBoom)
        {
            StartBestLine();

            UIScript.RocketBomb();
        }
        else if(Score > ScoreToPlanet[Stage]*(Stage==1?3:1))
        {
            RocketTopScript.StartToDown(true);
            UIScript.RocketSafeOnPlanet();
        }
        else
        {
            RocketTopScript.StartToDown(false);
            UIScript.RocketSafeOnGround();
        }

        GameScript.PlayedGame();
        GameScript.SetScore(Score, IsItBoom);

        UIScript.GameFinished(IsItBoom);
    }

    private void StartBestLine()
    {
        // The BestLine child is looked up on first use and then cached.
        if (BestLine == null)
        {
            BestLine = transform.Find("BestLine").gameObject;

        }
        // Converts the saved best score back into a height by undoing the stage 1 tripling and the
        // ratio. A best of 18000 on stage 1 gives 6000 / 16.666666, about 360 units.
        BestLine.GetComponent<BestLineAnimation>().Play(GameManager.gameData.Sdata[GameManager.gameData.Stage].BestScore/(Stage==1?3:1) / RatioScoreNHeight);
        BestLine.GetComponent<TrailRenderer>().Clear();
    }

    private void StopBestLine()
    {
        if (BestLine == null)
        {
            BestLine = transform.Find("BestLine").gameObject;

        }
        BestLine.GetComponent<BestLineAnimation>().Stop();
        BestLine.GetComponent<TrailRenderer>().Clear();
    }

    public static string getSkinName()
    {
        return SkinName;
    }

    /// <summary>
    /// Starts smoke at the rocket and the jet sound, then waits CountDownTime seconds of scaled
    /// time. It then enables play and makes the first tap itself.
    /// </summary>
    IEnumerator CountDown()
    {
        Smoke.SetActive(true);
        Dusts.transform.position = RocketTopScript.gameObject.transform.position;

        Smoke.GetComponent<ParticleSystem>().Play();

        Sound.StartJetting();

        UIScript.CountDownStart(CountDownTime);

        yield return new WaitForSeconds(CountDownTime);
        // Cleared so the first touch after the countdown is accepted.
        Touched = false;
        ReadyToPlay = true;
        IsPlaying = true;
        IsGameStarted = true;

        SmokeMain.loop = false;

        RocketScript.Tap();
    }

    private void InitFairy()
    {
        GameScript.LoadFairy(LoadedFairies, true);
    }

    /// <summary>
    /// The tower also gets a fairy, but only at upgrade count 4 or more, or on any stage other than
    /// 0.
    /// </summary>
    public void AddFairy()
    {
        LoadedFairies++;
        GameScript.LoadFairy(LoadedFairies);

        if(GameScript.getUpgradeCount()>=4 || GameManager.gameData.Stage != 0)
        {
            TowerScript.AddFairy();
        }
    }

    public void ArrivedFairy(bool ToPlanet)
    {
        // Loaded fairies are added to the total only when the rocket lands on the planet.
        if (ToPlanet)
        {
            GameScript.AddFairies(LoadedFairies);
        }

    }
}
