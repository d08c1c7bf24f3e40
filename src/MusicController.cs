/*
 * Plays the happy theme only on the first call after Awake or ResetAllBools; Awake also puts this
 * instance in the static _instance field.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {

    public static MusicController _instance;

    public AudioSource happyTheme;
    private bool happyThemeOn;

    void Awake()
    {
        _instance = this;
    }

    public void HappyMusicTheme()
    {
        if (!happyThemeOn)
        {
            happyThemeOn = true;
            happyTheme.Play();
        }
    }

    public void ResetAllBools()
    {
        happyThemeOn = false;
    }
}
