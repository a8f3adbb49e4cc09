/*
 * Drives a lesson animation on one Animator with play, pause, fast-forward, rewind, restart and
 * replay controls, each a public method meant for a UI button. The playback rate is set through
 * the "AnimationSpeed" animator float. Animator.speed is set to zero only when a rewind reaches
 * the start, and UnfreezeFront or resumeNormalAnimation restore it. Update polls the layer-0
 * state's normalizedTime every frame to reveal the reset button and end panel and to stop a rewind
 * near zero. Voice sources found under voicePack are disabled while seeking, so playAudioSource
 * stays silent. FinishLesson sets a flag in DataStorage_QuestionSolver before loading the next
 * scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Animation_QuestionSolver : MonoBehaviour
{
    public Animator learningAnimation;

    public float rewindSpeed;
    public float forwardSpeed;
    public float playingSpeed;

    public GameObject voicePack;
    public GameObject forwardButton;
    public GameObject rewindButton;
    public GameObject playButton;
    public GameObject resumeButton;
    public GameObject resetButton;
    public GameObject endPanel;

    public string nextSceneName;
    public bool enableFastForward;
    public bool enableRewind;

    public bool isLoopAnimation;
    public AnimationClip loopClip;

    bool isRewind;
    bool isReachTheFront;
    bool isWatchOnce;
    bool isReachTheEnd;

    /// <summary>
    /// Start appends to this list and does not clear it, so any entries already assigned stay in
    /// front of the found sources.
    /// </summary>
    public List<AudioSource> audioSourceList;

    void Start()
    {
        if (endPanel != null)
        {
            endPanel.SetActive(false);
        }

        playButton.SetActive(false);
        if (resetButton != null)
        {
            resetButton.SetActive(false);
        }

        isWatchOnce = false;

        // The true argument includes inactive children, and voicePack's own AudioSource is
        // included if it has one.
        foreach (var item in voicePack.GetComponentsInChildren<AudioSource>(true))
        {
            audioSourceList.Add(item);
        }
    }

    void Update()
    {
        // Both buttons follow their flags every frame, so changing enableFastForward or
        // enableRewind is enough to show or hide them.
        forwardButton.SetActive(enableFastForward);
        rewindButton.SetActive(enableRewind);

        if (endPanel != null)
        {
            // normalizedTime above 1 means the state has played past its end once. The end panel
            // also waits until no transition is running, and opens once each time the end is
            // reached, so CloseEndPanel keeps it closed while the lesson rests there.
            if (learningAnimation.GetCurrentAnimatorStateInfo(0).normalizedTime > 1 && !learningAnimation.IsInTransition(0))
            {
                if (!isReachTheEnd)
                {
                    endPanel.SetActive(true);
                    isReachTheEnd = true;
                }
            }
            else
            {
                isReachTheEnd = false;
            }
        }

        if (resetButton != null)
        {
            // Only this line ever shows the reset button, and IReset hides it again once the
            // restart has taken effect.
            if (learningAnimation.GetCurrentAnimatorStateInfo(0).normalizedTime > 1f)
            {
                resetButton.SetActive(true);
            }
        }

        // Once LearnAgain has run, this turns fast-forward back on every frame, even if something
        // else clears the flag.
        if (isWatchOnce)
        {
            enableFastForward = true;
        }

        if (isRewind)
        {
            // The threshold ends a rewind just short of the start. For a 20-second clip, 0.005 is
            // about 0.1 seconds in. Freezing Animator.speed keeps a negative AnimationSpeed from
            // pushing further back, and isReachTheFront records that the freeze must be undone.
            if (learningAnimation.GetCurrentAnimatorStateInfo(0).normalizedTime <= 0.005)
            {
                isReachTheFront = true;
                learningAnimation.speed = 0;
                isRewind = false;
            }
        }
    }

    public void resetAnimation()
    {
        StartCoroutine(IReset());
        
    }

    /// <summary>
    /// Play with a normalized time of 0 restarts the state named after loopClip on layer 0, which
    /// also clears any frozen or seeking rate.
    /// </summary>
    IEnumerator IReset()
    {
        foreach (AudioSource item in audioSourceList)
        {
            item.enabled = true;
        }

        UnfreezeFront();
        learningAnimation.Play(loopClip.name, 0, 0f);
        learningAnimation.SetFloat("AnimationSpeed", playingSpeed);

        // The buttons switch only once the restart has applied and the state is back before its end.
        yield return new WaitUntil(() => learningAnimation.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f);
        
        resetButton.SetActive(false);
        playButton.SetActive(false);
        resumeButton.SetActive(true);
    }

    /// <summary>
    /// Audio is disabled rather than paused, so isActiveAndEnabled turns false and playAudioSource
    /// ignores voice requests while rewinding. The negative parameter value plays the state
    /// backward.
    /// </summary>
    public void rewindingAnimation()
    {
        foreach (AudioSource item in audioSourceList)
        {
            item.enabled = false;
        }

        isRewind = true;
        learningAnimation.SetFloat("AnimationSpeed", -rewindSpeed);

        resumeButton.SetActive(false);
        playButton.SetActive(true);
    }

    /// <summary>
    /// Works like rewind with a positive rate. UnfreezeFront lets a lesson frozen at the start move
    /// forward again.
    /// </summary>
    public void forwardingAnimation()
    {
        foreach (AudioSource item in audioSourceList)
        {
            item.enabled = false;
        }

        UnfreezeFront();
        learningAnimation.SetFloat("AnimationSpeed", forwardSpeed);
        resumeButton.SetActive(false);
        playButton.SetActive(true);
    }

    /// <summary>
    /// Undoes only the freeze that Update applies at the front. It sets Animator.speed to
    /// playingSpeed rather than to 1.
    /// </summary>
    private void UnfreezeFront()
    {
        if (isReachTheFront)
        {
            learningAnimation.speed = playingSpeed;
            isReachTheFront = false;
        }
    }

    /// <summary>
    /// This resets the same flags as UnfreezeFront, inline. It also clears isRewind so Update stops
    /// watching for the front.
    /// </summary>
    public void resumeNormalAnimation()
    {
        isRewind = false;
        foreach (AudioSource item in audioSourceList)
        {
            item.enabled = true;
            item.UnPause();
        }
        learningAnimation.SetFloat("AnimationSpeed", playingSpeed);
        if (isReachTheFront)
        {
            learningAnimation.speed = playingSpeed;
            isReachTheFront = false;
        }
        playButton.SetActive(false);
        resumeButton.SetActive(true);
    }

    /// <summary>
    /// Pausing zeroes only the parameter and pauses the audio without disabling it. A later
    /// playAudioSource call can therefore still start a voice clip while paused.
    /// </summary>
    public void pauseAnimation()
    {
        isRewind = false;
        foreach (AudioSource item in audioSourceList)
        {
            item.Pause();
        }

        learningAnimation.SetFloat("AnimationSpeed", 0);
        playButton.SetActive(true);
        resumeButton.SetActive(false);
    }
    
    /// <summary>
    /// The index must lie inside audioSourceList. Clips play only while their source is enabled,
    /// which is not the case during rewind or fast-forward.
    /// </summary>
    public void playAudioSource(int index)
    {
        if (audioSourceList[index].isActiveAndEnabled)
        {
            audioSourceList[index].Play();

        }
    }

    public void LearnAgain()
    {
        StartCoroutine(IlearnAgain());
        
    }

    /// <summary>
    /// Matches IReset, but it also marks the lesson as watched, which unlocks fast-forward for good
    /// through Update, and it closes the end panel instead of the reset button.
    /// </summary>
    IEnumerator IlearnAgain()
    {
        isWatchOnce = true;

        foreach (AudioSource item in audioSourceList)
        {
            item.enabled = true;
        }

        UnfreezeFront();
        learningAnimation.Play(loopClip.name, 0, 0f);
        learningAnimation.SetFloat("AnimationSpeed", playingSpeed);

        yield return new WaitUntil(() => learningAnimation.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f);

        endPanel.SetActive(false);
        playButton.SetActive(false);
        resumeButton.SetActive(true);
    }

    public void FinishLesson()
    {
        // The Navigator_QuestionSolver intro reads this value of 1 to unlock the third game node
        // on the map.
        DataStorage_QuestionSolver.currentGamePlayed = 1;
        SceneManager.LoadScene(nextSceneName);
    }

    public void OpenEndPanel()
    {
        endPanel.SetActive(true);
    }

    public void CloseEndPanel()
    {
        endPanel.SetActive(false);
    }
}
