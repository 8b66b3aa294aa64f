/*
 * Runs one tap-timed rocket round: Init builds a stack of rocket parts, and each tap moves the
 * round along through AmIReady, AmILaunching, IsAPartBurning and IgnoredTap. While launching,
 * Update lifts the rocket with constant acceleration and spins its active parts. CheckRank turns a
 * part's time ratio into rank 0 (best) to 4, or into an explosion when the ratio is negative. A
 * ranked part adds bonus time and schedules the next part after a rank-dependent delay. The last
 * part hands AdditionalTime and the current speed to the top piece, which finishes the flight.
 */
using UnityEngine;
using System.Collections.Generic;

public class RocketManager : MonoBehaviour
{
   
    private int PartsCount = 0;// 로켓 파츠 개수, 업그레이드할 때마다 변화//

    /// <summary>
    /// Indexed by rank 0 to 4; every ranked part adds its entry to AdditionalTime, so rank 0 adds
    /// 1.25 and rank 4 adds nothing.
    /// </summary>
    private static readonly float[] AdditionalTimeTable = {1.25f, 1f, 0.75f, 0.5f, 0.0f};// 랭크별 추가 시간, 인덱스는 랭크//
    /// <summary>
    /// Used as the Invoke delay before the next part starts, and minus 0.05 as the camera shake
    /// length.
    /// </summary>
    private static readonly float[] DelayTimeTable = {1.5f, 1f, 0.5f, 0f, 0f};// 점프 딜레이 시간, 인덱스는 랭크//
    /// <summary>
    /// Upper bounds on the time ratio for ranks 0 to 4. A ratio of 0.15 fails 0.05 and 0.1 but
    /// passes 0.2, giving rank 2. Anything above 1.0 still falls back to rank 4.
    /// </summary>
    public static float[] RankTimeTable = new float[]
    {
        0.05f, 0.1f, 0.2f, 0.4f, 1.0f
    };

    private static readonly string[] EffectNameStringTable = { "EXPLOSIVE!!!", "SPARKLING!!", "SUPER!", "SWEET", "POP", "NOMAL" };
    public float RotateSpeedUpTime = 10.0f;// 로켓 지연 시간//
    /// <summary>
    /// Reset to 0 at ranks 3 and 4, and passed to ConnectSound before each increment; StartLaunch
    /// starts it at 1.
    /// </summary>
    private int PerfectZoneCount = 0;// 퍼팩트 몇개째인지, 효과음에 사용//
    public const float Speed = 1f;// 로켓 올라가는 속도, 전부 고정//
    public static float RotateMaxSpeed = 720.0f;
    private float RotateSpeed;
    /// <summary>
    /// Stays at 13 until Init(int) replaces it; PartsCount is this plus 5, so 18 parts by default.
    /// </summary>
    private int UpgradeCount = 13;
    /// <summary>
    /// Seconds since launch; drives both the height and the spin ramp in Moving.
    /// </summary>
    private float Timer = 0f;
    private string SkinName;
    
    private GameObject Tutor = null;// 튜토리얼 텍스쳐 핸들//
    private GameManager GM;
    private TrashManager TrashM;
    public static float RotateMultiple = 2.0f;

    private List<RocketPart> Handles = new List<RocketPart>();// 로켓 핸들//
    public GameObject Bottom; // 로켓 하단 핸들 //
    public GameObject Top;// 로켓 상단 핸들//

    private int TargetPart = 0;// 날아가는 로켓 파츠 인덱스//
    /// <summary>
    /// Init sets this to 0.1 and each rank adds its table value; the total is passed to
    /// RocketTop.StartToUp.
    /// </summary>
    private float AdditionalTime = 0.0f;// 실제 시뮬레이션 연산에 사용하는 추가 시간//

    private bool AmIReady = false;
    private bool AmILaunching = false;
    private bool IsAPartBurning = false;
    private bool IgnoredTap = false;
    private bool ExtraBurning = false;// 보너스 트리거//

    private Material TMa;
    private LineRenderer MyLineRen;
    private CameraManager MainCamera;
    private Tower TowerScript;
    private UIManager UIScript;
    private SoundManager Sound;
    private GameServiceManager GameService;

    private float PlayingTimer = 0.0f;

    [Tooltip("0 = EXPLOSIVE, 1 = SPARKLING ... 4 = POP 순으로 이펙트 프리펩을 설정하시면 됩니다.")]
    public GameObject[] EffectForRanks;
    /// <summary>
    /// One particle system per rank, filled in EffectForRanks order the first time Bottom is
    /// located.
    /// </summary>
    private ParticleSystem[] EffectHandle = new ParticleSystem[5];
    private ParticleSystem BombEffect;// 폭발 이펙트//
    private ParticleSystem CanChangeEffect;
    private int BombCount;

    /// <summary>
    /// Init uses the references cached here (TrashM, TowerScript, MyLineRen, BombEffect), so Start
    /// must run before any Init call.
    /// </summary>
    void Start()
    {
        AmIReady = false;
        AmILaunching = false;
        IsAPartBurning = false;
        IgnoredTap = false;
        ExtraBurning = false;

        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        TrashM = GameObject.Find("TrashManager").GetComponent<TrashManager>();
        TowerScript = GameObject.Find("LunchTower").GetComponent<Tower>();
        MyLineRen = gameObject.GetComponent<LineRenderer>();
        UIScript = GameObject.Find("Canvas").GetComponent<UIManager>();
        BombEffect = transform.Find("Effect").GetComponent<ParticleSystem>();
        BombEffect.Stop();
        Sound = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        GameService = GameObject.Find("GameServiceManager").GetComponent<GameServiceManager>();
    }
    void Update()
    {

        if (AmILaunching) Moving();
    }

    public void Init(int UpgradeCount)
    {
        this.UpgradeCount = UpgradeCount;
        Init();
    }

    public void Init()
    {
        transform.position = Vector3.zero;
        // With UpgradeCount 3 this builds 8 parts; TowerScript.Init gets the same count.
        PartsCount = UpgradeCount + 5;
        // Runs only while Bottom is null, so later Init calls reuse the effect instances made here
        // instead of making more.
        if (Bottom == null)
        {
            Bottom = transform.Find("RocketBottom").gameObject;
            int i = 0;
            foreach(GameObject EFR in EffectForRanks)
            {

                GameObject z = Instantiate(EFR);
                z.transform.parent = Bottom.transform;
                EffectHandle[i] = z.GetComponent<ParticleSystem>();
                EffectHandle[i].gameObject.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
                EffectHandle[i].Stop();
                EffectHandle[i].Clear();
                EffectHandle[i++].gameObject.SetActive(false);
            }
            
            
        }
        BombEffect.Stop();
        BombEffect.Clear();
        if (Top == null)
        {
            Top = transform.Find("RocketTop").gameObject;
        }
        MainCamera = transform.Find("MainCamera").GetComponent<CameraManager>();

        AdditionalTime = 0.0f;
        // DestroyParts clears AmIReady, and it is set again only at the end of Init.
        DestroyParts();
        CreateParts();
        TrashM.DestroyTrashes();

        Bottom.SetActive(false);

        Top.GetComponent<RocketTop>().Init();
        MyLineRen.SetPosition(1, Vector3.zero);
        TMa = Bottom.transform.Find("Effect").GetComponent<ParticleSystemRenderer>().material;
        MainCamera.Init();
        MainCamera.SetCamera(Vector3.zero, Top.transform.position, true);
        TowerScript.Init(UpgradeCount + 5);
        AdditionalTime = 0.1f;
        
        // Random skins are drawn again for the newly created parts, since CreateParts gave them
        // the plain skin name.
        if (string.Compare(SkinName, "Can_T_Random") == 0) SetRandomSkin();

        AmIReady = true;
    }
    private void Moving()// 러쉬시에 로켓 움직임//
    {

        Timer += Time.deltaTime;
        // Height is Speed·t²/2; at 2 s the rocket is at y = 2.
        transform.position = new Vector3(0f, Speed * Timer * Timer / 2.0f, 0f);
        // Spin ramps linearly to the cap: 720 / 10 · t, so 360°/s at 5 s and 720 from 10 s on.
        // This is skipped while ExtraBurning, so the multiplied speed from ProcessForRank holds
        // until StartPart clears the flag.
        if(!ExtraBurning)RotateSpeed = RotateMaxSpeed / RotateSpeedUpTime * Timer < RotateMaxSpeed ? RotateMaxSpeed / RotateSpeedUpTime * Timer : RotateMaxSpeed;
        foreach(RocketPart Rpart in Handles)
        {
            if(Rpart.gameObject.activeSelf)Rpart.gameObject.transform.localRotation = Quaternion.Euler(Rpart.gameObject.transform.localRotation.eulerAngles + new Vector3(0.0f, RotateSpeed * Time.deltaTime, 0.0f));
        }
    }

    public void CheckRank(float TimeRatio)// 무조건 스톱 함수에서만 호출//
    {
        IsAPartBurning = false;
        if (Tutor != null) Destroy(Tutor);
        // A negative ratio means failure; BombCount is then kept, so only failures with no ranked
        // part between them add up.
        if (TimeRatio < 0f)
        {
            Bomb();
            return;
        }
        BombCount = 0;
        for (int i = 0; i < 5; i++)
        {
            if (TimeRatio <= RankTimeTable[i])
            {
                Debug.Log(TargetPart == PartsCount - 1);
                ProcessForRank(i, TargetPart == PartsCount - 1);
                return;
            }
        }
        ProcessForRank(4, TargetPart == PartsCount - 1);
    }

    /// <summary>
    /// TargetPart advances before SetPositionBottom so the bottom jumps to the next part.
    /// IgnoredTap blocks taps until the delayed StartPart clears it. This overload runs only for
    /// non-last parts, so TargetPart never passes PartsCount - 1.
    /// </summary>
    private void ProcessForRank(int index)// PERFECT와 NICE를 기점으로 값이 달라진다//
    {
        // Ranks 0 to 2 keep the streak growing; ranks 3 and 4 restart it.
        if (index > 2) PerfectZoneCount = 0; 
        if (index <= 2) Sound.OpenCanSound();
        Sound.ConnectSound(PerfectZoneCount++);
        UIScript.ActiveRank(index);
        ExtraBurning = true;
        RotateSpeed *= RotateMultiple;
        TargetPart++;
        SetPositionBottom();
        ChangeEffect(index);
        MainCamera.ShakeCamera(DelayTimeTable[index] - 0.05f, index);
        AdditionalTime += AdditionalTimeTable[index];
        Invoke("StartPart", DelayTimeTable[index]);
        IgnoredTap = true;
    }

    /// <summary>
    /// The last part skips the delay and the next-part scheduling, unlocks achievements, and goes
    /// straight to PlayDone.
    /// </summary>
    private void ProcessForRank(int index, bool IsItLastPart)
    {
        if (!IsItLastPart)
        {
            ProcessForRank(index);
            return;
        }
        if (IsItLastPart)
        { 
            GameService.UnlockAchievement("Did");
            if (index == 0) GameService.UnlockAchievement("Awesome");
        }
        UIScript.ActiveRank(index);
        AdditionalTime += AdditionalTimeTable[index];// 이건 어쩔 수 없는 계산//
        PlayDone();
    }

    /// <summary>
    /// FinishLaunch runs first so Update stops moving the parts before they explode and are
    /// destroyed.
    /// </summary>
    private void Bomb()// 실패했을 때 마지막 이펙트//
    {
        FinishLaunch();
        foreach(RocketPart Rpart in Handles)
        {
            if (Rpart.gameObject.activeSelf) Rpart.Bomb();
        }
        DestroyParts();
        BombEffect.transform.position = Top.transform.position + new Vector3(0f, -2.0f, 0f);
        MainCamera.ViewOfAll(Top.transform.position, true);
        BombEffect.Play();
        GameObject.Find("PlayingManager").GetComponent<PlayingManager>().FinishGame(true);
        Top.SetActive(false);
        Sound.RocketBomb();
        Sound.FailBGM();
        BombCount++;
        // Reaches 5 only after five explosions with no ranked part between them.
        if (BombCount == 5) GameService.UnlockAchievement("Extreme");
    }

    private void PlayDone()// 끝났을 때//
    {
        FinishLaunch();// 끝나면 이렇게 하자//
        // Counts from StartLaunch's PlayingTimer, so a run of at least 10 parts must finish within
        // 10 s.
        if (Time.time - PlayingTimer < 10.0f && PartsCount >= 10) GameService.UnlockAchievement("Fast");
        // Speed·Timer is the velocity of the Speed·t²/2 motion, so the top carries on at the
        // rocket's current speed.
        Top.GetComponent<RocketTop>().StartToUp(AdditionalTime, Speed * Timer);
        GameObject.Find("PlayingManager").GetComponent<PlayingManager>().WaitFinishGame();
        MainCamera.ViewOfAll(new Vector3(0f, Top.GetComponent<RocketTop>().PredictDistanceY()));
    }

    private void ChangeEffect(int index)// 이펙트를 바꾸는 함수, 랭크(인덱스) 기반//
    {
        // Every effect is stopped and hidden first, so only the chosen rank's effect is visible.
        foreach (ParticleSystem PSys in EffectHandle) 
        {
            PSys.Stop();
            PSys.Clear();
            PSys.gameObject.SetActive(false);
        }
        EffectHandle[index].gameObject.SetActive(true);
        EffectHandle[index].Play();
    }
    private void ChangeEffect()// 평상시 이펙트//
    {
        ChangeEffect(4);
    }

    private void CreateParts()// 파츠 생성//
    {
        float Height = 0f;
        // Each part sits at the running Height total. Its rank argument counts down, so part 0 of
        // 8 gets 7.
        for(int i = 0; i < PartsCount; ++i)
        {
            GameObject obj = Resources.Load("Prefabs/RocketPart") as GameObject;
            GameObject CloneObj = Instantiate(obj);
            CloneObj.name = "RocketPart" + i.ToString();
            CloneObj.transform.parent = transform;
            Handles.Add(CloneObj.GetComponent<RocketPart>());
            Handles[i].Init(SkinName, UpgradeCount, PartsCount - i - 1, Height);
            Height += Handles[i].GetSizeY();
        }
        Top.SetActive(true);
        Top.GetComponent<RocketTop>().Init();
        // The top sits 0.08 above the summed heights of all parts.
        Top.transform.position = new Vector3(0f, Height + 0.08f);
    }

    private void DestroyParts()// 파츠 제거//
    {
        foreach (RocketPart RP in Handles)
        {
            Destroy(RP.gameObject);
        }
        Handles.Clear();
        // With AmIReady false, the next Tap calls Init again.
        AmIReady = false;
    }

    public void SetSkin(string SN)
    {
        SkinName = SN;
        if (string.Compare(SkinName, "Can_T_Random") == 0)
        {
            SetRandomSkin();
            return;
        }
        foreach (RocketPart Handle in Handles)
        {
            Handle.ApplySkin(SN);
        }
        // Top is looked up here too because SetSkin may run before Init has found it.
        if (Top == null)
        {
            Top = transform.Find("RocketTop").gameObject;
        }
        Top.GetComponent<RocketTop>().ApplySkin(SN);
    }

    /// <summary>
    /// Skins are drawn without replacement from the unlocked list, which refills once it runs
    /// empty. The last GM.SkinName entry is never counted or drawn, and the top gets the last skin
    /// drawn.
    /// </summary>
    private void SetRandomSkin()// 랜덤 스킨용//
    {
        // 일반 캔 이미지에 할당. 단 캔 스킨만 변경하기에 다른 거 해금해봐야 랜덤 스킨이 적용되지는 않는다//
        bool[] SkinUnlock = (bool[])GameManager.gameData.Skins.Clone();
        int SkinCount = GM.SkinName.Count - 1;
        int NowSkin = 0;
        int UnlockSkin = 0;
        foreach (RocketPart Handle in Handles)
        {
            if (UnlockSkin == 0)
            {
                SkinUnlock = (bool[])GameManager.gameData.Skins.Clone();
                for (int i = 0; i < SkinCount; ++i)
                {
                    if (SkinUnlock[i]) UnlockSkin++;
                }
            }
            int rand = Random.Range(0, UnlockSkin);
            NowSkin = -1;
            while (rand >= 0) if (SkinUnlock[++NowSkin]) rand--;
            Handle.ApplySkin(GM.SkinName[NowSkin]);
            SkinUnlock[NowSkin] = false;
            UnlockSkin--;
        }
        Top.GetComponent<RocketTop>().ApplySkin(GM.SkinName[NowSkin]);
    }

    private void StartLaunch()// 첫 타겟을 설정함과 함께, 튜토리얼 처리//
    {
        if (!AmIReady) return;
        PlayingTimer = Time.time;
        PerfectZoneCount = 1;
        TargetPart = 0;
        Bottom.SetActive(true);
        AmILaunching = true;
        SetPositionBottom();
        StartPart();
        // Timer resets after StartPart, so movement and spin start from zero.
        Timer = 0f;
        MainCamera.StartFollowRocket(Top.transform.position);

        // The tutorial overlay appears only while the rocket is not upgraded; CheckRank or
        // FinishPart removes it.
        if (!GM.IsUpgradedRocket())
        {
            GameObject Obj = (GameObject)Resources.Load("Prefabs/Tutor");
            GameObject CloneObj = Instantiate(Obj);
            CloneObj.transform.parent = this.transform;
            Tutor = CloneObj;
        }
    }

    /// <summary>
    /// Reached both from Tap and from the delayed Invoke in ProcessForRank. The flags are set even
    /// when AmIReady is false, for example after an explosion.
    /// </summary>
    private void StartPart()// 타겟을 불태울 때//
    {
        IsAPartBurning = true;
        IgnoredTap = false;
        ExtraBurning = false;
        // Ranks 0 to 2 already played this sound in ProcessForRank, so it plays here only at the
        // start of a streak.
        if (PerfectZoneCount <= 1) Sound.OpenCanSound();
        if (!AmIReady) return;
        ChangeEffect();
        Handles[TargetPart].StartBurning();
        MainCamera.SetCamera(Bottom.transform.position, Top.transform.position);
    }

    private void FinishPart()// 타겟에서 탭했을 때//
    {
        Handles[TargetPart].FinishBurning();
        if (Tutor != null) Destroy(Tutor);
    }

    private void SetPositionBottom()
    {
        // Puts the bottom half a part height below the target part's local position.
        Bottom.transform.localPosition = Handles[TargetPart].transform.localPosition - new Vector3(0f, Handles[TargetPart].GetSizeY() / 2);
    }

    public void Tap()
    {
        // Order matters: not ready means rebuild, ready but idle means launch, launching between
        // parts starts the next one, and a tap during a burn ends it.
        if (IgnoredTap) return;
        if (!AmIReady) Init();
        else if (AmIReady && !AmILaunching) StartLaunch();
        else if (AmILaunching && !IsAPartBurning) StartPart();
        else if (AmILaunching && IsAPartBurning) FinishPart();
    }

    private void FinishLaunch()
    {
        AmIReady = false;
        AmILaunching = false;
        Bottom.SetActive(false);
        // The line renderer's end is moved to where the bottom stopped, and the parts stop moving
        // because Update checks AmILaunching.
        MyLineRen.SetPosition(1, Bottom.transform.position);
        MainCamera.FinishFollowRocket();
        Sound.StopJetting();
    }
}
