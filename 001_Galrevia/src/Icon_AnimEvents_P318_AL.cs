/*
 * Plays clips held on the linked GameManager_P318_AL through this object's AudioSource, one clip
 * per public method; Start must have fetched the source before any of them runs.
 */
using UnityEngine;

public class Icon_AnimEvents_P318_AL : MonoBehaviour
{
    AudioSource audioSource;
    public GameManager_P318_AL manager;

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
