/*
 * Tints the button and its child Image red while SoundManager.Mute is set and white otherwise. The
 * tint refreshes on each enable and after Mute toggles sound through GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIMuteButton : MonoBehaviour
{
    Image _me;
    Image _sub;
    Color clr;
    private void OnEnable()
    {
        // The images are looked up once and kept across later enables.
        if (_me == null)
        {
            _me = GetComponent<Image>();
        }
        if (_sub == null)
        {
            _sub = transform.Find("Image").GetComponent<Image>();
        }

        CheckMute();
    }
    void CheckMute()
    {
        if (SoundManager.Mute)
        {
            clr = new Color(0.957f, 0.271f, 0.271f);
        }
            
        else
        {
            clr = new Color(1f, 1f, 1f);
        }
        _me.color = clr;
        _sub.color = clr;
    }
    public void Mute()
    {
        GameManager.SoundMute();
        CheckMute();
    }
}
