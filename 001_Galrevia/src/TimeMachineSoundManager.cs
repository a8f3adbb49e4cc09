using UnityEngine;

/// <summary>
/// Sound effects of the time machine game: each TimeMachineAudioClipID is paired with its clip in
/// the inspector, and PlaySFX plays the clip of an ID once.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class TimeMachineSoundManager : MonoBehaviour
{
    public static TimeMachineSoundManager instance;

    public TimeMachineAudioClipInfo[] audioClipInfoArray;

    private AudioSource audioSource;

    void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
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
    public void PlaySFX(TimeMachineAudioClipID in_audioClipID)
    {
        foreach (TimeMachineAudioClipInfo audioClipInfo in audioClipInfoArray)
        {
            if (audioClipInfo.audioClipID == in_audioClipID)
            {
                audioSource.PlayOneShot(audioClipInfo.audioClip);
                return;
            }
        }
    }
}
