/*
 * Drives a small fairy that pulses in size, gets one sideways impulse when spawned and then
 * settles. Start picks a random base scale and animation phase, and Update shrinks the fairy
 * around that scale on a repeating cycle. Init or First plays the sound and schedules two delayed
 * calls through Invoke: a push after 0.05 s and a stop after 0.9 s. First also attaches a Chat
 * prefab whose text is drawn at random from the list for the current GameManager stage.
 */
using System.Collections.Generic;
using UnityEngine;

public class FairyFront : MonoBehaviour
{
    public List<string> ChatListStage2;

    public List<string> ChatListStage1;

    private float Timer;

    public float AngleMin = -60f;

    public float AngleMax = 60f;

    public float PowerMin = 1f;

    public float PowerMax = 1.5f;

    public float RandomScaleMin = 0.2f;

    public float RandomScaleMax = 0.4f;

    public float AniScale = 0.01f;

    public float AniDuration = 1.5f;

    private float Scale;

    private Rigidbody RB;

    private AudioSource Sound;

    private void Start()
    {
        Scale = Random.Range(RandomScaleMin, RandomScaleMax);
        transform.localScale = new Vector3(Scale, Scale, Scale);
        RB = GetComponent<Rigidbody>();
        // A random start phase keeps fairies spawned together from pulsing in step.
        Timer = Random.Range(0f, Mathf.PI / 2f);
    }

    private void Update()
    {
        Timer += Time.deltaTime;
        // The absolute sine repeats every AniDuration seconds; with AniDuration 1.5, the shrink
        // peaks at AniScale (0.01) when Timer is 0.75 and is 0 again at 1.5.
        float shrink = Mathf.Abs(Mathf.Sin(Mathf.PI * Timer / AniDuration)) * AniScale;
        transform.localScale = new Vector3(Scale - shrink, Scale - shrink, Scale - shrink);
    }

    public void Init(bool PlanetInit)
    {
        if (Sound == null)
        {
            Sound = GetComponent<AudioSource>();
        }
        // Fairies created by PlanetAddFairies pass true, so they fly out without sound.
        if (PlanetInit)
        {
            Sound.mute = true;
        }
        Init();
    }

    public void Init()
    {
        if (Sound == null)
        {
            Sound = GetComponent<AudioSource>();
        }
        // Sound is looked up here rather than in Start, because callers may run Init right after
        // Instantiate, before Start.
        Sound.Play();
        Invoke("addf", 0.05f);
        Invoke("done", 0.9f);
    }

    public void First(bool ToPlanet)
    {
        if (Sound == null)
        {
            Sound = GetComponent<AudioSource>();
        }
        Sound.Play();
        Invoke("caddf", 0.05f);
        Invoke("done", 0.9f);
        // The prefab's spawn position is reused as its local offset once it is parented to the
        // fairy.
        GameObject original = Resources.Load("Prefabs/Chat") as GameObject;
        GameObject chat = Instantiate(original);
        Vector3 localPosition = chat.transform.position;
        chat.name = "Chat";
        chat.transform.parent = transform;
        chat.transform.localPosition = localPosition;
        if (GameManager.gameData.Stage == 0)
        {
            // Random.Range with ints excludes the maximum, so any index is valid, but the list
            // must not be empty.
            int index = Random.Range(0, ChatListStage1.Count);
            chat.transform.Find("Text").GetComponent<TextMesh>().text = ChatListStage1[index];
        }
        else
        {
            int index = Random.Range(0, ChatListStage2.Count);
            chat.transform.Find("Text").GetComponent<TextMesh>().text = ChatListStage2[index];
        }
    }

    private void addf()
    {
        float power = Random.Range(PowerMin, PowerMax);
        // Degrees are converted to radians here, because addfor passes the angle straight to
        // Mathf.Sin and Mathf.Cos.
        float angle = Random.Range(AngleMin, AngleMax) * Mathf.Deg2Rad;
        addfor(power, angle);
    }

    private void caddf()
    {
        float power = 1.4f;
        float angle = 45f;
        addfor(power, angle);
    }

    private void addfor(float power, float angle)
    {
        // An angle of 0 with power 1 gives the impulse (0, 0, -1), straight along negative Z;
        // positive angles add positive X.
        float x = Mathf.Sin(angle) * power;
        float z = Mathf.Cos(angle) * power * -1f;
        RB.AddForce(new Vector3(x, 0f, z), ForceMode.Impulse);
    }

    private void done()
    {
        RB.velocity = Vector3.zero;
        // Inverting FreezePositionY freezes X and Z movement and every rotation, leaving only
        // vertical motion free.
        RB.constraints = ~RigidbodyConstraints.FreezePositionY;
    }
}
