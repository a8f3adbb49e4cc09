/*
 * Plays one voice clip at a time through this object's AudioSource, stopping any clip already
 * playing.
 */
using UnityEngine;

public class VoicePlayer_Test : MonoBehaviour
{

    AudioSource aSrc;

    // Use this for initialization
    void Start()
    {
        aSrc = GetComponent<AudioSource>();
    }

    public void PlaySound(AudioClip clip)
    {
        aSrc.Stop();
        aSrc.clip = clip;
        aSrc.Play();
    }
}
