/*
 * Connects an AnimatedLessonPlayer found among its children to components assigned in the scene.
 * It then waits for the player to initialize and subscribes handlers that keep the typing effect
 * matched to the player's direction and speed.
 */
using UnityEngine;
using System.Collections;


public class AnimatedLessonPlayerManager : MonoBehaviour
{
    [Header("Required Components")]
    [SerializeField]
    private Animator animator;

    [SerializeField]
    private AnimationClip animationClip;

    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private AnimationEventNotifier eventNotifier;

    [SerializeField]
    private TypingEffectController TypeEffectController;

    [Header("Video Title")]
    [SerializeField]
    private string videoTitle;

    private AnimatedLessonPlayer AnimatedLessonPlayer;

	private IEnumerator Start () {

        AnimatedLessonPlayer = GetComponentInChildren<AnimatedLessonPlayer>();

        AnimatedLessonPlayer.SetAnimator(animator);
        AnimatedLessonPlayer.SetAnimationClip(animationClip);
        AnimatedLessonPlayer.SetAudioSource(audioSource);
        AnimatedLessonPlayer.SetAnimationEventNotifier(eventNotifier);
        AnimatedLessonPlayer.SetVideoTitle(videoTitle);

        // The callbacks are assigned only after RunInitialize finishes, because Start runs as a
        // coroutine and resumes here.
        yield return AnimatedLessonPlayer.RunInitialize();

        AnimatedLessonPlayer.OnPlayCallback = PlayAction;
        AnimatedLessonPlayer.OnPauseCallback = PauseAction;
        AnimatedLessonPlayer.OnFastForwardCallback = FastForwardAction;
        AnimatedLessonPlayer.OnRewindCallback = RewindAction;
        AnimatedLessonPlayer.OnResetCallback = ResetAction;
        AnimatedLessonPlayer.OnMuteCallback = MuteAction;
    }

    void PlayAction()
    {
        SetTypingControllerRewind(false);
    }

    void PauseAction()
    {
        SetTypingControllerRewind(false);
    }

    void FastForwardAction()
    {
        SetTypingControllerRewind(false);
    }

    void RewindAction()
    {
        SetTypingControllerRewind(true);
    }

    void ResetAction()
    {
        SetTypingControllerRewind(false);
    }

    void MuteAction()
    {

    }

    /// <summary>
    /// Each player control sets CurrentSpeed before firing its callback, so this passes the new
    /// value, for example the negated rewind speed after Rewind or 0 after Pause.
    /// </summary>
    void SetTypingControllerRewind(bool enable)
    {
        TypeEffectController.SetRewind(enable);
        TypeEffectController.SetAnimationSpeed(AnimatedLessonPlayer.CurrentSpeed);
    }

    void SetTypingControllerPause(bool pause)
    {
       
    }
}
