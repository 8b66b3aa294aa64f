using UnityEngine;

/// <summary>
/// The top of the rocket. After the last can it flies on, slows to a stop, then comes down onto the
/// planet or the ground, where one fairy steps out.
/// </summary>
public class RocketTop : MonoBehaviour
{
    // It slows down as fast as the rocket sped up.
    private const float Deceleration = RocketManager.Speed;
    private const float DownTime = 2f;

    private float StartY;
    private float Velocity;
    private float AdditionalTime;
    private float Timer;
    private bool IsFlying;
    private bool IsLanding;
    private bool ToPlanet;
    private Vector3 DownFrom;
    private Vector3 DownTo;
    private GameObject Fairy;

    private SoundManager Sound;
    private PlayingManager PlayScript;
    private GameServiceManager GameService;

    void Start()
    {
        Sound = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        PlayScript = GameObject.Find("PlayingManager").GetComponent<PlayingManager>();
        GameService = GameObject.Find("GameServiceManager").GetComponent<GameServiceManager>();
    }

    public void Init()
    {
        IsFlying = false;
        IsLanding = false;
        if (Fairy != null)
        {
            Destroy(Fairy);
        }
    }

    public void ApplySkin(string SkinName)
    {
        GetComponent<MeshRenderer>().material = Resources.Load<Material>("Skins/" + SkinName);
    }

    /// <summary>
    /// The top keeps Velocity for AdditionalTime seconds, the time the ranks earned, then slows to a
    /// stop.
    /// </summary>
    public void StartToUp(float AdditionalTime, float Velocity)
    {
        StartY = transform.position.y;
        this.AdditionalTime = AdditionalTime;
        this.Velocity = Velocity;
        Timer = 0f;
        IsFlying = true;
        Sound.StartExtraFlying();
    }

    private float FlightTime()
    {
        return AdditionalTime + Velocity / Deceleration;
    }

    private float DistanceY(float t)
    {
        if (t <= AdditionalTime)
        {
            return Velocity * t;
        }
        float Slowing = Mathf.Min(t, FlightTime()) - AdditionalTime;
        return Velocity * AdditionalTime + Velocity * Slowing - Deceleration * Slowing * Slowing / 2f;
    }

    public float PredictDistanceY()
    {
        return StartY + DistanceY(FlightTime());
    }

    /// <summary>
    /// On the planet the top lands where it stopped; otherwise it comes down to the ground.
    /// </summary>
    public void StartToDown(bool ToPlanet)
    {
        this.ToPlanet = ToPlanet;
        DownFrom = transform.position;
        DownTo = ToPlanet ? DownFrom : new Vector3(DownFrom.x, 0f, DownFrom.z);
        Timer = 0f;
        IsLanding = true;
    }

    void Update()
    {
        if (IsFlying)
        {
            Timer += Time.deltaTime;
            transform.position = new Vector3(transform.position.x, StartY + DistanceY(Timer), transform.position.z);
            if (Timer >= FlightTime())
            {
                IsFlying = false;
                Sound.StopExtraFlying();
                PlayScript.FinishGame(false);
            }
        }
        else if (IsLanding)
        {
            Timer += Time.deltaTime;
            transform.position = Vector3.Lerp(DownFrom, DownTo, Timer / DownTime);
            if (Timer >= DownTime)
            {
                IsLanding = false;
                Landed();
            }
        }
    }

    private void Landed()
    {
        PlayScript.ArrivedFairy(ToPlanet);
        if (ToPlanet)
        {
            GameService.UnlockAchievement("Touchdown");
        }
        Fairy = Instantiate(Resources.Load("Prefabs/FairyFront") as GameObject);
        Fairy.transform.position = transform.position;
        Fairy.GetComponent<FairyFront>().First(ToPlanet);
    }
}
