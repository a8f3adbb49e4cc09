/*
 * Plays one of four clips held by the assigned GameManager_P318 as a one-shot on this object's
 * AudioSource, which Start caches, so overlapping calls layer instead of cutting off.
 */
using UnityEngine;

public class Icon_AnimEvents_P318 : MonoBehaviour
{
    public GameManager_P318 manager;

    AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void Audio_Whoosh()
    {
        audioSource.PlayOneShot(manager.audio_Whoosh);
    }

    public void Audio_Hello()
    {
        audioSource.PlayOneShot(manager.audio_Hello);
    }

    public void Audio_Yay()
    {
        audioSource.PlayOneShot(manager.audio_Yay);
    }

    public void Audio_Nay()
    {
        audioSource.PlayOneShot(manager.audio_Nay);
    }
}
