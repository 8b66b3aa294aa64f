/*
 * Plays the attached AudioSource on start unless the NoSound preference is 1.
 */
using UnityEngine;

public class Loading : MonoBehaviour {

    private AudioSource Clip;

    void Start()
    {
        Clip = GetComponent<AudioSource>();
        if (PlayerPrefs.GetInt("NoSound", 0) != 1)
            Clip.Play();
    }


}
