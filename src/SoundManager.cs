/*
 * Plays the game's sound effects and music through the object's AudioSource. Separately, it drives
 * a looping "Smoke" AudioSource for the launch countdown. Every play path first checks Mute, which
 * is read again from the saved game data each time. Turning sound off in the saved data therefore
 * silences new sounds at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{

    private static bool mute;
    /// <summary>
    /// The getter reloads from GameManager.gameData on each read, so a value set here lasts only
    /// until the next read.
    /// </summary>
    public static bool Mute
    {
        get
        {
            CheckMute();
            return mute;
        }
        set
        {
            mute = value;
        }
    }

    // Start Ready
    public AudioClip PartStart; // 재료 들어갈때
    public AudioClip JettingCountDown;
    // Game Start
    public List<AudioClip> CountDownSound;
    // Connecting part
    public AudioClip RankJetting;
    public List<AudioClip> PartConnects; // 재료 넣을때, 띠용 이펙터
    // Start Flying
    public AudioClip ExtraFlyingJetting; // Press 후 발사 무게 버튼 누를때까지
    public List<AudioClip> SuccessBGMs;
    // Failed, Go to Ground
    public AudioClip BombEffect; // 폭파 효과
    public AudioClip FailBG;
    // OnTheWay;
    public AudioClip FairyTakeOn;
    public AudioClip FairyGetOff;
    // Options, Rocket Upgrade...
    public AudioClip RocketUpgradeEffect;
    public AudioClip GettingCoins;
    public AudioClip ButtonClick;
    public AudioClip ChangeSkin;
    public AudioClip ClosePopup;
    // RV
    public AudioClip RVStart;
    public AudioClip RVReward;
    // Roulette
    public AudioClip RouletteSpinning;

    // Private Elements
    private AudioSource Smoke; // JettingCountDown Sound
    private AudioSource AS; // Sound player

    // Start Setting
    void Start()
    {
        AS = GetComponent<AudioSource>();
    }

    /// <summary>
    /// A one-shot that overlays whatever is already playing.
    /// </summary>
    private void PlayOne(AudioClip clip)
    {
        if (Mute)
        {
            return;
        }
        AS.PlayOneShot(clip);
    }

    /// <summary>
    /// This stops the current clip, including a looping one started by the two-argument Play, and
    /// clears looping before the one-shot.
    /// </summary>
    private void Play(AudioClip clip)
    {
        if (Mute)
        {
            return;
        }
        if (AS.isPlaying)
        {
            AS.Stop();
            AS.loop = false;
        }
        AS.PlayOneShot(clip);
    }

    /// <summary>
    /// This replaces the source's main clip, so it is the only path that can loop.
    /// </summary>
    private void Play(AudioClip clip, bool loop)
    {
        if (Mute)
        {
            return;
        }
        AS.clip = clip;
        AS.loop = loop;
        AS.Play();
    }

    public void StopAll()
    {
        AS.Stop();
    }

    /// <summary>
    /// Only seconds 1 to 3 have clips. Sec 3 plays CountDownSound[2].
    /// </summary>
    public void CountDown(int Sec)
    {
        if (Sec > 3 || Sec < 1)
        {
            return;
        }
        Play(CountDownSound[Sec - 1]);
    }

    public void StartJetting()
    {
        // Getting Smoke Object. it must to be attached in scene From Start Scene;
        if (Smoke == null)
        {
            Smoke = GameObject.Find("Smoke").GetComponent<AudioSource>();
            Smoke.clip = JettingCountDown;
            Smoke.loop = true;
            Smoke.playOnAwake = false;
            Smoke.Stop();
        }

        if (Mute)
        {
            return;
        }
        Smoke.Play();
    }

    public void StopJetting()
    {
        Smoke.Stop();
    }

    public void OpenCanSound()
    {
        Play(PartStart);
    }

    public void ConnectSound(int index)
    {
        // An index past the end uses the last clip. For example, with 3 clips, index 5 plays
        // PartConnects[2].
        if (PartConnects.Count <= index)
        {
            index = PartConnects.Count - 1;
        }
        PlayOne(PartConnects[index]);
    }
    public void StartExtraFlying()
    {
        Play(ExtraFlyingJetting, false);
    }
    public void StopExtraFlying()
    {
        AS.Stop();
        Play(SuccessBGMs[UnityEngine.Random.Range(0, SuccessBGMs.Count)]);
    }
    public void RocketBomb()
    {
        Play(BombEffect);
    }

    public void FailBGM()
    {
        Play(FailBG, false);
    }

    public void AddCoin()
    {
        Play(GettingCoins);
    }
    public void RocketUpgrade()
    {
        Play(RocketUpgradeEffect);
    }
    public void Click() // For Button
    {
        Play(ButtonClick);
    }
    public void ChangeSkinClick() // For Button
    {
        Play(ChangeSkin);
    }

    public void Close() // For Button
    {
        Play(ClosePopup);
    }
    public void RVStartF()
    {
        PlayOne(RVStart);
    }
    public void RVRewardF()
    {
        PlayOne(RVReward);
    }
    public void RouletteSpinningF()
    {
        PlayOne(RouletteSpinning);
    }
    private static void CheckMute()
    {
        mute = GameManager.gameData.GameData.NoSound;
    }
    /// <summary>
    /// This flips the cached flag and writes it back to the saved game data, which the Mute getter
    /// then reads.
    /// </summary>
    public static void SoundMute()
    {
        mute = !mute;
        GameManager.gameData.GameData.NoSound = mute;
    }
}
