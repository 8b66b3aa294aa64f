/*
 * Animates a horizontally scrolling strip of skin cans that comes to rest on a chosen skin. Start
 * builds the strip from the game's skin list without its last entry, and Init places the cans in a
 * random order. FixedUpdate moves the strip left on every physics step and wraps it around. GetNew
 * asks GameManager for a skin and spins at turbo speed; 1.2 seconds later StopRollingAt moves the
 * strip so its slowdown ends on that can, then Stopped plays the effect and Close, 1.5 seconds
 * after that, selects the skin and hides the vending panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VendingRolling : MonoBehaviour
{
    /// <summary>
    /// Distance between two cans; rolling speeds count cans per second and are multiplied by this.
    /// </summary>
    const float Interval = 165;
    float StoppedDelay;

    List<string> SkinNames;
    GameManager GM;

    /// <summary>
    /// SkinIndex maps a skin to its slot on the strip and SkinIndexReverse maps a slot back to its
    /// skin, with -1 marking a slot not yet filled during Init.
    /// </summary>
    int[] SkinIndexReverse;
    int[] SkinIndex;
    float[] SkinPosX;      
    RectTransform rect;

    float EndX;
    float TargetX;

    int buffer = 0;

    int _IndexToStop;
    float CenterWorldX = 0;

    bool IsRolling = false;
    bool IsStopping = false;
    bool IsStopped = false;

    public float RollingSpeedNomal;
    public float RollingSpeedTurbo;
    public float StoppingDelay;

    float RollingSpeed;

    float timer;

    GameObject EffectCamera;
    UISkinList UIList;
    UIManager UIM;
    SoundManager Sound;

    // Start is called before the first frame update
    void Start()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
        SkinNames = new List<string>(GM.GetSkinList());
        SkinNames.RemoveAt(SkinNames.Count - 1);

        SkinIndexReverse = new int[SkinNames.Count];
        SkinIndex = new int[SkinNames.Count];
        SkinPosX = new float[SkinNames.Count];

        // With an odd number of skins every can is shifted right by 95 units.
        buffer = SkinNames.Count % 2 == 1 ? 95 : 0;

        rect = gameObject.GetComponent<RectTransform>();
        // EndX comes from the width set in the scene, before the width is changed below;
        // FixedUpdate keeps the strip between EndX and -EndX.
        EndX = -rect.sizeDelta.x / 2 + 260;

        // Placing the strip at 0 for a moment records the world X of its centred position.
        rect.localPosition = new Vector3(0, rect.localPosition.y, 0);
        CenterWorldX = rect.position.x;
        rect.localPosition = new Vector3(-EndX, rect.localPosition.y, 0);

        rect.sizeDelta = new Vector2(Interval * (SkinNames.Count + 2) + 190f, rect.sizeDelta.y);

        RollingSpeed = RollingSpeedNomal;

        TargetX = -10000;

        EffectCamera = GameObject.Find("ParticleCamera").gameObject;
        EffectCamera.SetActive(false);

        UIList = GameObject.FindGameObjectWithTag("UIList").GetComponent<UISkinList>();
        UIM = GameObject.Find("Canvas").GetComponent<UIManager>();
        Sound = GameObject.Find("SoundManager").GetComponent<SoundManager>();

        IsStopped = false;

        IsRolling = false;

        Init();
    }

    void FixedUpdate()
    {
        float tmp = 0;

        // Wraps the strip: falling below EndX shifts it right by -2*EndX, rising above -EndX
        // shifts it left by the same amount; the duplicate cans made in Init fill the seam.
        if (rect.localPosition.x < EndX )
        {
            rect.localPosition += new Vector3( -(EndX * 2), 0,0);
        }

        if( rect.localPosition.x > -EndX)
        {
            rect.localPosition += new Vector3(EndX*2, 0, 0);
        }

        timer += Time.fixedDeltaTime;
        if (IsStopping == true)
        {
            if(timer > StoppingDelay)
            {
                timer = StoppingDelay;

                if(IsStopped == false)
                {
                    // Guarded by IsStopped so the effect and Close are scheduled once per draw.
                    Stopped();
                }
                return;
            }
            else
            {
                // Over StoppingDelay seconds the subtracted amount rises from 0 to RollingSpeed,
                // so speed falls linearly to zero and the strip covers
                // RollingSpeed*0.5*StoppingDelay*Interval, the distance StopRollingAt plans for.
                tmp = Mathf.Lerp(0, RollingSpeed, timer / StoppingDelay); 
            }
        }
        else
        {
            tmp = 0;
        }

        rect.localPosition -= new Vector3(Time.fixedDeltaTime * (RollingSpeed - tmp)*Interval, 0, 0);
    }


    void Stopped()
    {
        IsStopped = true;
        EffectCamera.SetActive(true);

        Sound.RVRewardF();
        Invoke("Close", 1.5f);
    }

    void Close()
    {
        EffectCamera.SetActive(false);
        // Resetting the speed and all flags lets GetNew start another draw.
        RollingSpeed = RollingSpeedNomal;
        IsStopping = false;
        IsStopped = false;
        IsRolling = false;

        UIList.SelectSkin(_IndexToStop);
        UIM.CloseVending();
    }

    public void Init()
    {
        for (int i = 0; i < SkinNames.Count; i++)
        {
            SkinIndexReverse[i] = -1;
        }

        int pos = 0;
        // Builds a random placement: pos moves on by a random step, wraps past the end and then
        // probes forward to the next free slot, so every skin gets a distinct slot.
        for( int i = 0; i  <SkinNames.Count; i++)
        {
            pos += Random.Range(0, SkinNames.Count-i);
            if( pos >= SkinNames.Count )
            {
                pos -= SkinNames.Count;
            }
            while( SkinIndexReverse[pos] != -1 )
            {
                pos += 1;
                if (pos >= SkinNames.Count)
                {
                    pos -= SkinNames.Count;
                }
            }
            SkinIndex[i] = pos;
            SkinIndexReverse[pos] = i;

            GameObject PrefabCan = Resources.Load("Prefabs/VendingCan") as GameObject;
            GameObject instCan = Instantiate(PrefabCan);
            instCan.name = SkinNames[i];
            instCan.GetComponent<RectTransform>().SetParent(transform);
            instCan.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            // Slot x is (pos - (Count+3)/2)*Interval + buffer with integer division: for 7 skins
            // the middle term is 5, so slot 0 sits at -5*165+95 = -730.
            instCan.GetComponent<RectTransform>().localPosition
                = new Vector3((pos - (SkinNames.Count + 3) / 2) * Interval + buffer, -55f, 0);
            // The icon name uses the skin name from its seventh character on, so each name needs
            // at least six characters.
            instCan.GetComponent<Image>().sprite = Resources.Load<Sprite>("Skins/Icon/Can_Icon_" + SkinNames[i].Substring(6));
            SkinPosX[i] = (pos - (SkinNames.Count + 3) / 2) * Interval + buffer;

            // Cans in the first three slots get a copy one full strip length (Count slots) to the
            // right, so the wrapped strip shows no gap.
            if ( pos < 3 )
            {
                GameObject PrefabCan2 = Resources.Load("Prefabs/VendingCan") as GameObject;
                GameObject instCan2 = Instantiate(PrefabCan2);
                instCan2.name = SkinNames[i];
                instCan2.GetComponent<RectTransform>().SetParent(transform);
                instCan2.GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                instCan2.GetComponent<RectTransform>().localPosition
                    = new Vector3((pos + SkinNames.Count- (SkinNames.Count + 3) / 2) * Interval + buffer, -55f, 0);
                instCan2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Skins/Icon/Can_Icon_" + SkinNames[i].Substring(6));
            }
        }

        

    }


    public void GetNew()
    {
        // Ignored while a draw is running; IsRolling is cleared only in Close.
        if (IsRolling == true)
        {
            return;
        }

        // The skin is chosen by GameManager before the animation starts, so the strip only shows a
        // result already decided.
        int newIndex = GM.GetSkin();

        IsRolling = true;

        Sound.RVStartF();

        TurboRolling();
        _IndexToStop = newIndex;
        Invoke("StopRollingAt", 1.2f);
    }


    void TurboRolling()
    {
        RollingSpeed = RollingSpeedTurbo;
    }

    void StopRollingAt()
    {
        // pos is read before the index-0 case below changes the index, so only the value later
        // passed to SelectSkin becomes SkinNames.Count.
        int pos = SkinIndex[_IndexToStop];
        
        if(_IndexToStop == 0)
        {
            _IndexToStop += SkinNames.Count;
        }

        float tmp = (pos - (SkinNames.Count + 3) / 2) * Interval + buffer;



        TargetX = tmp;
        // Starts the strip so the slowdown ends with it at -TargetX, centring the target can; with
        // a turbo speed of 10 and StoppingDelay 2 it starts 1650 units to the right of that point.
        // This relies on RollingSpeed still being the turbo speed set by GetNew.
        tmp = (RollingSpeedTurbo*0.5f) * StoppingDelay * Interval;

        rect.localPosition = new Vector3(tmp- TargetX, rect.localPosition.y);
        IsStopping = true;
        // Starting just below zero keeps the first physics step inside the slowdown.
        timer = -0.01f;
    }
}
