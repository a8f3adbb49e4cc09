using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sound effects of the jump-and-trap game (GameMangerP197): each AudioClipID is paired with its
/// clip in the inspector (AudioClipInfo), and PlaySFX plays the clip of an ID once.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundManagerScript : MonoBehaviour
{
    public static SoundManagerScript instance;

    public AudioClipInfo[] audioClipInfoArray;

    private Dictionary<AudioClipID, AudioClip> audioClipDictionary = new Dictionary<AudioClipID, AudioClip>();
    private AudioSource audioSource;

    void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();

        // The table is built once from the inspector list; a later entry for the same ID replaces
        // an earlier one.
        if (audioClipInfoArray != null)
        {
            foreach (AudioClipInfo audioClipInfo in audioClipInfoArray)
            {
                audioClipDictionary[audioClipInfo.audioClipID] = audioClipInfo.audioClip;
            }
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// An ID with no clip in the list plays nothing.
    /// </summary>
    public void PlaySFX(AudioClipID in_audioClipID)
    {
        AudioClip audioClip;
        if (audioClipDictionary.TryGetValue(in_audioClipID, out audioClip) && audioClip != null)
        {
            audioSource.PlayOneShot(audioClip);
        }
    }
}
