/*
 * Drives playback of an animated lesson by writing a speed to an Animator float parameter, keeping
 * an optional AudioSource in step, and toggling paired button objects. The setters inject the
 * parts, and then RunInitialize resets the UI and adds an end-of-clip animation event that leads
 * to ReachLastFrame. Play, Pause, FastForward, Rewind and Mute each call TouchOnScreen to bring in
 * the bars, set the speed and buttons, and fire a matching callback. FastForward and Rewind also
 * start polling coroutines that stop the animation at either end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Galrevia.SystemActionExtensions;

public class AnimatedLessonPlayer : MonoBehaviour
{
    /// <summary>
    /// Each state method below activates at most one object of each button pair, so the visible
    /// object shows the current mode.
    /// </summary>
    [Header("Play/Pause")]
    [SerializeField]
    GameObject playButton;
    [SerializeField]
    GameObject pauseButton;

    [Header("Reset")]
    [SerializeField]
    GameObject resetButton;

    [Header("Fast Forward")]
    [SerializeField]
    GameObject fastForwardPressButton;
    [SerializeField]
    GameObject fastForwardReleaseButton;

    [Header("Rewind")]
    [SerializeField]
    GameObject rewindPressButton;
    [SerializeField]
    GameObject rewindReleaseButton;

    /// <summary>
    /// Its active state mirrors isMute: Mute sets it on each toggle and RunInitialize clears it.
    /// </summary>
    [Header("Volume")]
    [SerializeField]
    GameObject disableMuteIcon;

    // Video Title Label
    string videoTitle = string.Empty;

    [Header("Video Bar")]
    [SerializeField]
    UILabel videoTitleLabel;

    [SerializeField]
    TweenPosition topBarTween;

    [SerializeField]
    TweenPosition bottomBarTween;

    [SerializeField]
    Vector3 topBarStartPosition;
    [SerializeField]
    Vector3 topBarEndPosition;

    [SerializeField]
    Vector3 bottomBarStartPosition;
    [SerializeField]
    Vector3 bottomBarEndPosition;

    [SerializeField]
    float MAX_VIDEO_BAR_SHOW_DURATION;

    private Animator animator;
    private AudioSource audioSource;
    private AnimationEventNotifier eventNotifier;
    private AnimationClip animationClip;

    private bool isPause;
    private bool isFirstPlay = false;
    private bool isMute;
    private bool isTouchOnScreen;

    /// <summary>
    /// These values are written to the animator's speed parameter. Rewind writes the negated
    /// rewindSpeed, so 2 becomes -2 and the clip plays backwards, and pauseSpeed holds the
    /// animation still.
    /// </summary>
    [SerializeField]
    int playSpeed = 1;
    [SerializeField]
    int fastForwardSpeed = 2;
    [SerializeField]
    int rewindSpeed = 2;
    [SerializeField]
    int pauseSpeed = 0;

    [SerializeField]
    float _currentSpeed;

    string ANIMATOR_SPEED = "SpeedMultiplier";

    [SerializeField]
    string animatedState = "Play";

    float videoBarDuration;

    /// <summary>
    /// Holds the running bar coroutine and is non-null while it runs, so TouchOnScreen does not
    /// start a second one.
    /// </summary>
    IEnumerator touchIEnumerator;

    float animationPercentage;

    public float CurrentSpeed { get { return _currentSpeed; } }

    public System.Action OnPlayCallback;
    public System.Action OnTouchScreenCallback;
    public System.Action OnPauseCallback;
    public System.Action OnFastForwardCallback;
    public System.Action OnRewindCallback;
    public System.Action OnResetCallback;
    public System.Action OnMuteCallback;

    /// <summary>
    /// RunInitialize and the controls use the animator, clip and notifier without null checks, so
    /// these setters must run first; only the audio source is null-checked.
    /// </summary>
    public void SetAnimator(Animator animator)
    {
        this.animator = animator;
    }

    public void SetAudioSource(AudioSource audioSource)
    {
        this.audioSource = audioSource;
    }

    public void SetAnimationClip(AnimationClip clip)
    {
        animationClip = clip;
    }

    public void SetAnimationEventNotifier(AnimationEventNotifier eventNotifier)
    {
        this.eventNotifier = eventNotifier;
    }

    public void SetVideoTitle(string videoTitle)
    {
        this.videoTitle = videoTitle;
    }

    public IEnumerator RunInitialize()
    {
        playButton.SetActive(false);
        pauseButton.SetActive(true);
        resetButton.SetActive(true);
        fastForwardPressButton.SetActive(false);
        fastForwardReleaseButton.SetActive(true);
        rewindPressButton.SetActive(false);
        rewindReleaseButton.SetActive(true);
        disableMuteIcon.SetActive(false);

        isFirstPlay = true;
        isPause = false;
        isMute = false;
        isTouchOnScreen = false;

        videoTitleLabel.text = videoTitle;
        _currentSpeed = playSpeed;

        videoBarDuration = MAX_VIDEO_BAR_SHOW_DURATION;
        touchIEnumerator = null;

        // Replacing the list leaves ReachLastFrame as the notifier's only entry, so initializing
        // again does not register it twice.
        eventNotifier.OnNotifyList = new List<AnimationEventNotifier.NotifyEvent>();
        eventNotifier.OnNotifyList.Add(ReachLastFrame);
        AnimationEvent endEvent = new AnimationEvent();
        AnimationEvent playEndEvent = new AnimationEvent();
        endEvent.time = animationClip.length;
        endEvent.intParameter = 0;
        endEvent.functionName =  AnimationEventNotifier.EVENT_NAME;

        // Only the controller clip that equals the injected clip is changed; if the controller
        // does not use that clip, no end event is added.
        var runtimeController = animator.runtimeAnimatorController;
        // The event is added to the clip asset only when an identical end event is not already on
        // it, so repeated runs keep a single end event.
        foreach( AnimationClip clip in runtimeController.animationClips )
        {
            if (clip == animationClip && !System.Array.Exists(clip.events, e => e.functionName == endEvent.functionName && e.time == endEvent.time))
                clip.AddEvent( endEvent );
        }

        yield return new WaitForEndOfFrame();
        topBarTween.GetComponent<UIWidget>().alpha = 0;
        bottomBarTween.GetComponent<UIWidget>().alpha = 0;
        topBarTween.transform.localPosition = topBarStartPosition;
        bottomBarTween.transform.localPosition = bottomBarStartPosition;
    }

    /// <summary>
    /// Reached through the end event or RunFastForward. It leaves only reset and rewind-release
    /// active, and then BackToMenu pauses and loads the menu scene.
    /// </summary>
    private void ReachLastFrame()
    {
        playButton.SetActive(false);
        pauseButton.SetActive(false);
        resetButton.SetActive(true);
        fastForwardPressButton.SetActive(false);
        fastForwardReleaseButton.SetActive(false);
        rewindPressButton.SetActive(false);
        rewindReleaseButton.SetActive(true);

        BackToMenu();
    }

    private void ReachFirstFrame()
    {
        playButton.SetActive(true);
        pauseButton.SetActive(false);
        resetButton.SetActive(true);
        fastForwardPressButton.SetActive(false);
        fastForwardReleaseButton.SetActive(false);
        rewindPressButton.SetActive(false);
        rewindReleaseButton.SetActive(false);
    }

    /// <summary>
    /// Slides both bars in, forces their alpha to 1 after a frame, and loops while isTouchOnScreen
    /// holds. Each TouchOnScreen refills the timer, so the bars stay until
    /// MAX_VIDEO_BAR_SHOW_DURATION passes without a touch.
    /// </summary>
    public IEnumerator RunOnTouchScreen()
    {
        topBarTween.PlayForward();
        bottomBarTween.PlayForward();

        yield return null;

        topBarTween.GetComponent<UIWidget>().alpha = 1;
        bottomBarTween.GetComponent<UIWidget>().alpha = 1;

        while (isTouchOnScreen)
        {
            // Time.deltaTime is 0 while Pause holds Time.timeScale at 0, so the countdown stalls
            // and the bars stay up during a pause; with a 3 s maximum and normal play, they leave
            // 3 s after the last touch.
            videoBarDuration -= Time.deltaTime;
            if (videoBarDuration <= 0f)
            {
                videoBarDuration = 0f;
                isTouchOnScreen = false;
            }
            yield return null;
        }

        touchIEnumerator = null;

        topBarTween.PlayReverse();
        bottomBarTween.PlayReverse();
    }

    public float GetCurrentClipLength()
    {
        return animationClip.length;
    }

    /// <summary>
    /// Polls every frame. Once the negative speed carries normalized time below 0, it freezes the
    /// animation at speed 0, pins the state to time 0 and shows the first-frame buttons.
    /// </summary>
    public IEnumerator RunRewind()
    {
        while (true)
        {
            if (GetAnimatorNormalizeTime() < 0)
            {
                _currentSpeed = pauseSpeed;
                animator.SetFloat(ANIMATOR_SPEED, _currentSpeed);
                animator.Play(animatedState, 0, 0);
                ReachFirstFrame();
                yield break;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Mirrors RunRewind for the end: once normalized time passes 1, it freezes on the last frame
    /// and calls ReachLastFrame.
    /// </summary>
    public IEnumerator RunFastForward()
    {
        while (true)
        {
            if (GetAnimatorNormalizeTime() > 1.0f)
            {
                _currentSpeed = pauseSpeed;
                animator.SetFloat(ANIMATOR_SPEED, _currentSpeed);
                animator.Play(animatedState, 0, 1);
                ReachLastFrame();
                yield break;
            }
            yield return null;
        }
    }

    float GetAnimatorNormalizeTime()
    {
        return animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
    }

    /// <summary>
    /// Refills the timer on every call but starts the bar coroutine only when none is running, so
    /// repeated taps extend the display instead of stacking coroutines.
    /// </summary>
    public void TouchOnScreen()
    {
        isTouchOnScreen = true;
        videoBarDuration = MAX_VIDEO_BAR_SHOW_DURATION;
        OnTouchScreenCallback.Execute();

        if (touchIEnumerator == null)
        {
            touchIEnumerator = RunOnTouchScreen();
            StartCoroutine(touchIEnumerator);
        }
    }

    public void Play()
    {
        // Resume Time Scale
        Time.timeScale = 1f;

        // Calculate percentage first ( set animation position )
        float totalLength = animationClip.length;
        // Example: a 20 s clip at normalized time 0.25 gives 5 s, which is where the audio is
        // moved so it matches the animation.
        float currentNormalizeTime = GetAnimatorNormalizeTime();

        animationPercentage = totalLength * currentNormalizeTime;

        // The string overload of StopCoroutine stops only coroutines started by name, which is how
        // FastForward and Rewind start theirs.
        StopCoroutine("RunFastForward");
        StopCoroutine("RunRewind");

        TouchOnScreen();

        playButton.SetActive(false);
        pauseButton.SetActive(true);
        resetButton.SetActive(true);
        fastForwardPressButton.SetActive(false);
        fastForwardReleaseButton.SetActive(true);
        rewindPressButton.SetActive(false);
        rewindReleaseButton.SetActive(true);
        _currentSpeed = playSpeed;
        animator.SetFloat(ANIMATOR_SPEED, _currentSpeed);

        // Fast forward and rewind force mute, so Play restores the user's mute choice before
        // seeking and restarting the audio.
        if (audioSource != null)
            audioSource.mute = isMute;

        if (audioSource != null)
            audioSource.time = animationPercentage;

        if (audioSource != null)
            audioSource.Play();

        if (isPause)
        {
            if (audioSource != null)
                audioSource.UnPause();
            isPause = false;
        }

        OnPlayCallback.Execute();
    }

    /// <summary>
    /// Sets both Time.timeScale and the animator speed to 0. Time.timeScale is global, so other
    /// scaled-time code also stops until a control sets it back to 1.
    /// </summary>
    public void Pause()
    {
        // Time Scale to zero
        Time.timeScale = 0f;

		TouchOnScreen();

		playButton.SetActive(true);
        pauseButton.SetActive(false);
        resetButton.SetActive(true);
        fastForwardPressButton.SetActive(false);
        fastForwardReleaseButton.SetActive(true);
        rewindPressButton.SetActive(false);
        rewindReleaseButton.SetActive(true);
        _currentSpeed = pauseSpeed;
        animator.SetFloat(ANIMATOR_SPEED, _currentSpeed);
        if (audioSource != null)
            audioSource.Pause();
        isPause = true;

        OnPauseCallback.Execute();
    }

    /// <summary>
    /// Audio is muted rather than sped up; Play later seeks it to the animator's position.
    /// </summary>
    public void FastForward()
    {
        // Time Scale to One
        Time.timeScale = 1f;

        TouchOnScreen();
        StartCoroutine("RunFastForward");

        playButton.SetActive(true);
        pauseButton.SetActive(false);
        resetButton.SetActive(true);
        fastForwardPressButton.SetActive(true);
        fastForwardReleaseButton.SetActive(false);
        rewindPressButton.SetActive(false);
        rewindReleaseButton.SetActive(false);
        _currentSpeed = fastForwardSpeed;
        if (audioSource != null)
            audioSource.mute = true;
        animator.SetFloat(ANIMATOR_SPEED, _currentSpeed);

        OnFastForwardCallback.Execute();
    }

    public void Rewind()
    {
        // Time Scale to One
        Time.timeScale = 1f;

        TouchOnScreen();
        StartCoroutine("RunRewind");

        playButton.SetActive(true);
        pauseButton.SetActive(false);
        resetButton.SetActive(true);
        fastForwardPressButton.SetActive(false);
        fastForwardReleaseButton.SetActive(false);
        rewindPressButton.SetActive(true);
        rewindReleaseButton.SetActive(false);
        _currentSpeed = -rewindSpeed;
        if (audioSource != null)
            audioSource.mute = true;
        animator.SetFloat(ANIMATOR_SPEED, _currentSpeed);

        OnRewindCallback.Execute();
    }

    /// <summary>
    /// Restarts from frame 0 at play speed, with audio from 0 seconds. It refills the bar timer
    /// directly rather than through TouchOnScreen, so no bar coroutine is started here.
    /// </summary>
    public void ResetVideo()
    {
        // Time Scale to One
        Time.timeScale = 1f;

        isTouchOnScreen = true;
        videoBarDuration = MAX_VIDEO_BAR_SHOW_DURATION;

        StopCoroutine("RunFastForward");

        playButton.SetActive(false);
        pauseButton.SetActive(true);
        resetButton.SetActive(true);
        fastForwardPressButton.SetActive(false);
        fastForwardReleaseButton.SetActive(true);
        rewindPressButton.SetActive(false);
        rewindReleaseButton.SetActive(true);
        _currentSpeed = playSpeed;
        animator.SetFloat(ANIMATOR_SPEED, _currentSpeed);
        animator.Play(animatedState, 0, 0);
        if (audioSource != null)
            audioSource.mute = false;
        if (audioSource != null)
            audioSource.time = 0;
        if (audioSource != null)
            audioSource.Play();

        OnResetCallback.Execute();
    }

    public void Mute()
    {
        TouchOnScreen();
        isMute = !isMute;
        disableMuteIcon.SetActive(isMute);
        if (audioSource != null)
            audioSource.mute = isMute;

        OnMuteCallback.Execute();
    }

    /// <summary>
    /// Time.timeScale is put back to 1 after Pause because it persists across scene loads.
    /// </summary>
    public void BackToMenu()
    {
        Pause();

        // Resume Time Scale
        Time.timeScale = 1f;
        AnimatedLessonTransition.LoadScene("AnimatedLessonMenuScene", 1, null);
    }
}
