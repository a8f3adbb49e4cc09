/*
 * Playback controls for one animator clip, driven by a float parameter that the controller uses as
 * the state's speed multiplier. Play sets it to 1, pause to 0, fast forward to fastForwardSpeed
 * and rewind to the negative of rewindSpeed. Audio sources under the voice pack are collected in
 * Start. Pausing pauses them, while fast forward and rewind disable them so that animation events
 * cannot start speech. Update stops playback when a rewind reaches the start, or when the clip
 * runs past its end and the reset button appears; reset replays the clip from time 0. Other
 * scripts reach the controller through the static Instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimationController_DorveTix : MonoBehaviour {

    [Header("Animator Setup")]
    [Tooltip("Insert the animator you wish to control")]
    [SerializeField]
    private Animator m_Animator;

    [Tooltip("Insert the animation clip you wish to play")]
    [SerializeField]
    private AnimationClip m_AnimationClip;

    /// <summary>
    /// Must name a float parameter in the animator controller; every speed change goes through it,
    /// so a wrong name leaves the playback speed unchanged.
    /// </summary>
    [Tooltip("Set animation multiplier name. Remember to tick the option in your animator controller. If not the rewind and fast forward will not able to function ")]
    [SerializeField]
    private string m_animationMultiplierName ;

    [Tooltip("Insert the sound package parent from your animation object")]
    [SerializeField]
    private GameObject m_voicePack;

    [SerializeField]
    private float fastForwardSpeed = 5f;

    [SerializeField]
    private float rewindSpeed = 5f;

    private const float playingSpeed = 1f;

    /// <summary>
    /// Set only by rewind, and cleared by play, pause and the front check, so the start-of-clip
    /// stop applies only while rewinding.
    /// </summary>
    private bool isRewind = false;

    [Header("Button Setup")]
    [SerializeField]
    private Button playButton;
    [SerializeField]
    private Button pauseButton;
    [SerializeField]
    private Button fastForwardButton;
    [SerializeField]
    private Button rewindButton;
    [SerializeField]
    private Button resetButton;
    [SerializeField]
    private Button closeButton;

    private static AnimationController_DorveTix _instance;
    public static AnimationController_DorveTix Instance { get { if (_instance == null) { _instance = FindObjectOfType<AnimationController_DorveTix>(); } return _instance; } }

    private List<AudioSource> audioSourceList = new List<AudioSource>();

    private void Awake()
    {
        if (_instance == null) { _instance = this; } else if (_instance != this) { Destroy(gameObject); }
    }

    private void Start()
    {
        playButton.gameObject.SetActive(false);
        resetButton.gameObject.SetActive(false);

        if (m_voicePack != null)
        {
            // Passing true includes inactive children, and the order in which sources are found
            // becomes the index that playAudioSource expects.
            AudioSource[] temp_sounds = m_voicePack.GetComponentsInChildren<AudioSource>(true);

            foreach (AudioSource tempSound in temp_sounds)
            {
                audioSourceList.Add(tempSound);
            }

        }
        else
        {
            Debug.Log("Not able to find voice package");

        } 

        Debug.Log("Animator: " + m_Animator);
        Debug.Log("AnimationClip: " + m_AnimationClip);
        Debug.Log("Animator Speed: " + m_Animator.speed);
        // Plays the state by the clip's name, so the controller's state must share that name.
        m_Animator.Play(m_AnimationClip.name);
    }

    private void disableAllAudioSourceInVoicePack()
    {
        foreach (AudioSource temp_audio in audioSourceList)
        {
            temp_audio.enabled = false;
        }
    }

    private void enableAllAudioSourceInVoicePack()
    {
        foreach (AudioSource temp_audio in audioSourceList)
        {
            temp_audio.enabled = true;
        }
    }
    private void pauseAllAudioSourceInVoicePack()
    {
        foreach (AudioSource temp_audio in audioSourceList)
        {
            temp_audio.Pause();
        }
    }
    private void resumeAllAudioSourceInVoicePack()
    {
        foreach (AudioSource temp_audio in audioSourceList)
        {
            // Re-enabling first undoes the disable applied by fast forward or rewind before the
            // source resumes.
            temp_audio.enabled = true;
            temp_audio.UnPause();
        }
    }
    
    public void playAudioSource(int index)
    {
        if (audioSourceList.Count > 0)
        {
            // Skips disabled sources, so events fired during fast forward or rewind stay silent.
            // An empty list does nothing, but an index past the end throws.
            if (audioSourceList[index].isActiveAndEnabled)
            {
                audioSourceList[index].Play();
            }
        }
    }

    #region Public Function
    public void playAnimation()
    {
        isRewind = false;
        resumeAllAudioSourceInVoicePack();
        m_Animator.SetFloat(m_animationMultiplierName, playingSpeed);
        pauseButton.gameObject.SetActive(true);
        playButton.gameObject.SetActive(false);

    }

    public void pauseAnimation()
    {
        isRewind = false;
        pauseAllAudioSourceInVoicePack();
        m_Animator.SetFloat(m_animationMultiplierName, 0);
        pauseButton.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);
    }

    public void fastForwardAnimation()
    {
        disableAllAudioSourceInVoicePack();
        m_Animator.SetFloat(m_animationMultiplierName, fastForwardSpeed);
        pauseButton.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);
    }

    public void rewindAnimation()
    {
        isRewind = true;
        disableAllAudioSourceInVoicePack();
        m_Animator.SetFloat(m_animationMultiplierName, -rewindSpeed);
        pauseButton.gameObject.SetActive(false);
        playButton.gameObject.SetActive(true);
    }

    public void resetAnimation()
    {
        StartCoroutine(IResetAnim());
    }

    IEnumerator IResetAnim()
    {
        enableAllAudioSourceInVoicePack();
        m_Animator.Play(m_AnimationClip.name , 0 , 0);
        // Waits until layer 0 reports a normalized time of exactly 0, meaning the restart has
        // taken effect, before restoring normal speed.
        yield return new WaitUntil(() => m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime==0);

        m_Animator.SetFloat(m_animationMultiplierName, 1);
        resetButton.gameObject.SetActive(false);
        playButton.gameObject.SetActive(false);
        fastForwardButton.gameObject.SetActive(true);
        rewindButton.gameObject.SetActive(true);
        pauseButton.gameObject.SetActive(true);
    }

    #endregion

    private void checkAnimationReachTheFinish()
    {
        // A normalized time above 1 means past one full length; for a 10-second clip that is any
        // point after 10 s. Once playback stops, the value stays above 1, so this branch runs
        // every frame and keeps the reset button shown.
        if (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
        {
            resetOnEnd();
        }
    }

    private void checkAnimationReachTheFront()
    {
        if (isRewind)
        {
            // For a 10-second clip, the 0.005 threshold is 0.05 s in. The multiplier drops to 0
            // there, and the play button shown by rewind stays visible.
            if (m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.005f)
            {
                resetOnFront();
                isRewind = false;
            }
        }
    }

    private void resetOnFront()
    {
        m_Animator.SetFloat(m_animationMultiplierName, 0);
    }

    private void resetOnEnd()
    {
        resetButton.gameObject.SetActive(true);
        m_Animator.SetFloat(m_animationMultiplierName, 0);
    }

    private void Update()
    {
        checkAnimationReachTheFront();
        checkAnimationReachTheFinish();
    }
}
