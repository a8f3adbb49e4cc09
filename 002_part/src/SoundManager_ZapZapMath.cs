/*
 * Plays the game's audio through two serialized AudioSources, one for background music and one for
 * one-shot effects, plus looping effect sources created on demand and keyed by a string id. Awake
 * registers the single instance and runs SetUp. SetUp records the starting music volume and
 * applies the mute settings read from AudioSettingManager. Music volume can change at once or fade
 * through a coroutine toward a stored target. Methods that read the dictionary or stored volumes
 * run SetUp first if it has not run yet, so they work even when reached before Awake.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class SoundManager_ZapZapMath : MonoBehaviour
{
    // Background music volume rate during playing speech
    [SerializeField]
    [Range (0, 1)]
    private float backgroundMusicVolumeRateDuringSpeech = 0.5f;

    // PRIVATE DATA
    // Drag the BackgroundMusic AudioSource here
    [SerializeField]
    private AudioSource backgroundMusic = null;

    // Drag the SoundEffect AudioSource here
    [SerializeField]
    private AudioSource soundEffect = null;

    [SerializeField]
    private Transform soundEffectInLoop = null;
    /// <summary>
    /// Prefab cloned once for each new looping sound id; it must carry an AudioSource, which
    /// GetLoopingAudioSource fetches from the clone.
    /// </summary>
    [SerializeField]
    private GameObject loopingSoundObjectRef = null;
    /// <summary>
    /// Maps each looping sound id to the AudioSource cloned for it, so repeated calls with one id
    /// reuse the same source; built in SetUp.
    /// </summary>
    private Dictionary<string, AudioSource> loopingSoundDictionary = null;
    private float initialBgmVolumeScale;
    /// <summary>
    /// Target of the latest faded change, and the value GetBackgroundMusicVolume reports; a change
    /// made without a transition leaves it as it was.
    /// </summary>
    private float currentBgmVolumeScale;
    private float currentBgmTransitionDuration;
    
    private bool isSettingUpDone = false;
    
    private static SoundManager_ZapZapMath _instance;
    /// <summary>
    /// Searches the scene when no instance has registered yet, so callers can reach the manager
    /// before this object's Awake has run.
    /// </summary>
    public static SoundManager_ZapZapMath Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SoundManager_ZapZapMath>();
            }

            return _instance;
        }
    }
    

    void Awake ()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }

        // Setup if this method is not called yet
        if (!isSettingUpDone)
        {
            SetUp();
        }
    }

    protected void SetUp()
    {
        loopingSoundDictionary = new Dictionary<string, AudioSource>();
        initialBgmVolumeScale = backgroundMusic.volume;
        currentBgmVolumeScale = backgroundMusic.volume;

        // Set AudioSource tag
        backgroundMusic.tag = "BackgroundMusic";
        soundEffect.tag = "SoundEffect";

        // Mute sounds if needed
        if(!AudioSettingManager.IsBackgroundMusicOn())
        {
            backgroundMusic.mute = true;
        }
        if(!AudioSettingManager.IsSoundEffectOn())
        {
            soundEffect.mute = true;
        }

        isSettingUpDone = true;
    }

    public void PlayBackgroundMusic(AudioClip backgroundMusicClip)
    {
        // Keeps the source's current volume, so a level set earlier carries over to the new clip.
        PlayBackgroundMusic(backgroundMusicClip, backgroundMusic.volume);
    }
    public void PlayBackgroundMusic(AudioClip backgroundMusicClip, float volumeScale)
    {
        backgroundMusic.clip = backgroundMusicClip;
        backgroundMusic.volume = volumeScale;
        backgroundMusic.Play();
    }
    public void StopBackgroundMusic()
    {
        backgroundMusic.Stop();
    }
    public void SetBackgroundMusicVolume(float volumeScale, bool hasTransition = false, float transitionDuration = 0.3f)
    {
        // Cancels any fade in progress so it cannot fight the new value; stopping by name only
        // affects coroutines started by name, which is why the StartCoroutine below uses the
        // string form.
        StopCoroutine("RunSettingBackgroundMusicVolume");
        if (!hasTransition)
        {
            backgroundMusic.volume = volumeScale;
        }
        else
        {
            currentBgmVolumeScale = volumeScale;
            currentBgmTransitionDuration = transitionDuration;

            StartCoroutine("RunSettingBackgroundMusicVolume");
        }
    }
    public float GetBackgroundMusicVolume()
    {
        // Setup if this method is called but the setup is not done yet
        if (!isSettingUpDone)
        {
            SetUp();
        }

        return currentBgmVolumeScale;
    }
    /// <summary>
    /// Fades at a constant rate chosen so the whole distance takes the stored duration: from 1.0 to
    /// 0.5 over 0.3 s the rate is 0.5 / 0.3 ≈ 1.67 per second, so a 0.016 s frame lowers the volume
    /// by about 0.027. The last step may overshoot, and the final assignment snaps to the exact
    /// target; if the volumes already match, neither loop runs.
    /// </summary>
    private IEnumerator RunSettingBackgroundMusicVolume ()
    {
        // Find changing speed
        float _volumeChangingSpeed = (Mathf.Abs(currentBgmVolumeScale - backgroundMusic.volume))
                                        / (currentBgmTransitionDuration);


        if (backgroundMusic.volume < currentBgmVolumeScale)
        {
            while (backgroundMusic.volume < currentBgmVolumeScale)
            {
                yield return null;
                backgroundMusic.volume += Time.deltaTime * (_volumeChangingSpeed);
            }
        }
        else if (backgroundMusic.volume > currentBgmVolumeScale)
        {
            while (backgroundMusic.volume > currentBgmVolumeScale)
            {
                yield return null;
                backgroundMusic.volume -= Time.deltaTime * (_volumeChangingSpeed);
            }
        }

        backgroundMusic.volume = currentBgmVolumeScale;
    }

    public void PlaySoundEffect(AudioClip soundEffectClip, float volumeScale = 1)
    {
        // PlayOneShot lets several effects overlap on the one shared source without replacing its
        // clip.
        soundEffect.PlayOneShot(soundEffectClip, volumeScale);
    }
    /// <summary>
    /// Replays whatever clip the pooled source already holds; on the first use of an id, that is
    /// the prefab's clip.
    /// </summary>
    public void PlaySoundEffectInLoop(string soundId, float volumeScale = 1)
    {
        AudioSource _loopingAudioSource = GetLoopingAudioSource(soundId);

        _loopingAudioSource.volume = volumeScale;
        _loopingAudioSource.Play();
    }
    public void PlaySoundEffectInLoop(string soundId, AudioClip soundEffectClip, float volumeScale = 1)
    {
        AudioSource _loopingAudioSource = GetLoopingAudioSource(soundId);

        _loopingAudioSource.clip = soundEffectClip;
        _loopingAudioSource.volume = volumeScale;
        _loopingAudioSource.Play();
    }
    /// <summary>
    /// On the first request for an id, clones the prefab, parents it without keeping its world
    /// position, tags it as a sound effect and mutes it when effects are off. The mute setting is
    /// read only at creation, and later requests return the stored source.
    /// </summary>
    private AudioSource GetLoopingAudioSource(string soundId)
    {
        // Setup if this method is called but the setup is not done yet
        if (!isSettingUpDone)
        {
            SetUp();
        }

        AudioSource _audioSource = null;

        if (loopingSoundDictionary.ContainsKey(soundId))
        {
            _audioSource = loopingSoundDictionary[soundId];
        }
        else
        {
            GameObject _loopingAudioSource = Instantiate<GameObject>(loopingSoundObjectRef);
            _audioSource = _loopingAudioSource.GetComponent<AudioSource>();

            _audioSource.transform.SetParent(soundEffectInLoop, false);

            _audioSource.tag = "SoundEffect";

            // Mute the audio source if needed
            if(!AudioSettingManager.IsSoundEffectOn())
            {
                _audioSource.mute = true;
            }

            loopingSoundDictionary.Add(soundId, _audioSource);
        }

        return _audioSource;
    }
    public void StopSoundEffectInLoop(string soundId)
    {
        // Setup if this method is called but the setup is not done yet
        if (!isSettingUpDone)
        {
            SetUp();
        }

        AudioSource _audioSource = null;
        // An unknown id is only logged; nothing is created, unlike in GetLoopingAudioSource.
        if (loopingSoundDictionary.ContainsKey(soundId))
        {
            _audioSource = loopingSoundDictionary[soundId];
        }
        else
        {
            Debug.Log("The looping Audio Source with ID = " + soundId + " is not found.");
        }

        if (_audioSource != null)
        {
            _audioSource.Stop();
        }
    }
    public void StopAllSoundEffectsInLoop()
    {
        // Setup if this method is called but the setup is not done yet
        if (!isSettingUpDone)
        {
            SetUp();
        }

        // Stops every pooled source but keeps it in the dictionary, so later plays with the same
        // ids reuse it.
        foreach (KeyValuePair <string, AudioSource> _loopingSound in loopingSoundDictionary)
        {
            _loopingSound.Value.Stop();
        }
    }
    public void ResetBackgroundMusicVolumeToInitial()
    {
        backgroundMusic.volume = GetInitialBackgroundMusicVolume();
    }
    public float GetInitialBackgroundMusicVolume ()
    {
        // Setup if this method is called but the setup is not done yet
        if (!isSettingUpDone)
        {
            SetUp();
        }

        return this.initialBgmVolumeScale;
    }

    /// <summary>
    /// Serialized ratio between 0 and 1 for callers that lower music under speech; this class only
    /// hands it out.
    /// </summary>
    public float GetBackgroundMusicVolumeRateDuringSpeech()
    {
        return backgroundMusicVolumeRateDuringSpeech;
    }
}
