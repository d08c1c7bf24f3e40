/*
 * Plays or stops AudioSources held in two arrays, game sounds and interface sounds, chosen by
 * index; Awake puts this instance in the static soundController field for other scripts.
 */
using UnityEngine;

public class SoundController : MonoBehaviour {

    public static SoundController soundController;

    public AudioSource[] sounds;
    public AudioSource[] interfaceSounds;

    void Awake()
    {
        soundController = this;
    }

    public void StopAllSounds()
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            sounds[i].Stop();
        }

        for (int i = 0; i < interfaceSounds.Length; i++)
        {
            interfaceSounds[i].Stop();
        }
    }

    public void PlaySound(int index)
    {
        sounds[index].Play();
    }

    public void PlayInterfaceSound(int index)
    {
        interfaceSounds[index].Play();
    }
}
