/*
 * Plays one-shot sounds through the AudioSource that RequireComponent keeps on this GameObject. A
 * caller picks the clip directly, by index into sounds, or by index into audioClipDataList, whose
 * entries pair a clip with a volume scale. Each play method fetches the AudioSource itself if
 * Awake has not set it yet.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AnimatorPlayAudios : MonoBehaviour {
    AudioSource thisAudioSource;
    public List<AudioClip> sounds = new List<AudioClip>();
    public List<AudioClipData> audioClipDataList = new List<AudioClipData>();

    private void Awake() {
        if(thisAudioSource == null) {
            thisAudioSource = GetComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Unlike the other play methods, this one stops the source first; an index outside sounds
    /// throws ArgumentOutOfRangeException.
    /// </summary>
    public void playsound (int index) {
        if(thisAudioSource == null) {
            thisAudioSource = GetComponent<AudioSource>();
        }
        thisAudioSource.Stop();
        thisAudioSource.PlayOneShot(sounds[index]);
    }

    public void PlayAudioClip(AudioClip clip) {
        if(thisAudioSource == null) {
            thisAudioSource = GetComponent<AudioSource>();
        }
        thisAudioSource.PlayOneShot(clip);
    }

    public void PlayAudioClipData(int index) {
        if(thisAudioSource == null) {
            thisAudioSource = GetComponent<AudioSource>();
        }
        var data = audioClipDataList[index];
        thisAudioSource.PlayOneShot(data.GetClip(), data.GetVolumeScale());
    }

    [System.Serializable]
    public class AudioClipData {
        [SerializeField]
        AudioClip clip;

        [SerializeField]
        float volumeScale;

        public AudioClip GetClip() { return clip; }
        public float GetVolumeScale() { return volumeScale; }

    }

}
