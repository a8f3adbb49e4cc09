/*
 * Runs the play button shown inside an opened grade card: it scales in and out with a tween and
 * forwards clicks to OnClickEvent. Pressing it or dragging onto it plays the click sound and moves
 * the icon to its press position; releasing it or dragging off plays the release sound and moves
 * the icon back.
 */
using System;
using Galrevia.SystemActionExtensions;
using UnityEngine;

public class AnimatedLesson_PlayButton : MonoBehaviour
{
    [Header("Icon")]
    [SerializeField] private Transform iconTransform;
    [SerializeField] private Vector3 pressPosition;
    [SerializeField] private Vector3 releasePosition;

    [Header("Components")]
    [SerializeField] private TweenScale tweenScale;
    [SerializeField] private UIButton button;
    [SerializeField] private Collider2D clickCollider;

    [SerializeField] private AudioSource audioSource;
    [SerializeField] private AudioClip clickSoundClip;
    [SerializeField] private AudioClip releaseSoundClip;

    [SerializeField] private UIEventTrigger eventTrigger;

    public Action OnClickEvent;

    public AudioSource AudioSource
    {
        get
        {
            return audioSource;
        }
    }

    /// <summary>
    /// Starts hidden at zero scale. The Contains checks keep a delegate that is already in a list
    /// from being added again, so a repeated Initialize does not register a second copy.
    /// </summary>
    public void Initialize()
    {
        gameObject.SetActive(false);
        transform.localScale = Vector3.zero;
        setupButtonFunction();
    }

    /// <summary>
    /// Only the collider changes; Show and Hide still run.
    /// </summary>
    public void DisableButton()
    {
        clickCollider.enabled = false;
    }

    public void EnableButton()
    {
        clickCollider.enabled = true;
    }

    /// <summary>
    /// Clearing onFinished removes any pending deactivate left by an earlier Hide, so the button is
    /// not switched off after this show.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        tweenScale.onFinished.Clear();
        tweenScale.PlayForward();
    }

    /// <summary>
    /// Each call adds one more deactivate delegate, and Show clears them all.
    /// </summary>
    public void Hide()
    {
        tweenScale.PlayReverse();
        EventDelegate ev = new EventDelegate(() =>
        {
            gameObject.SetActive(false);
        });
        tweenScale.onFinished.Add(ev);
    }

    private void setupButtonFunction()
    {
        EventDelegate clickButtonEvent = new EventDelegate(onClickAction);
        if (!button.onClick.Contains(clickButtonEvent))
        {
            button.onClick.Add(clickButtonEvent);
        }

        EventDelegate pressDown = new EventDelegate(press);
        if (!eventTrigger.onPress.Contains(pressDown))
        {
            eventTrigger.onPress.Add(pressDown);
        }

        if (!eventTrigger.onDragOver.Contains(pressDown))
        {
            eventTrigger.onDragOver.Add(pressDown);
        }

        EventDelegate releaseUp = new EventDelegate(release);
        if (!eventTrigger.onRelease.Contains(releaseUp))
        {
            eventTrigger.onRelease.Add(releaseUp);
        }

        if (!eventTrigger.onDragOut.Contains(releaseUp))
        {
            eventTrigger.onDragOut.Add(releaseUp);
        }
    }

    private void onClickAction()
    {
        OnClickEvent.Execute();
    }

    private void press()
    {
        audioSource.PlayOneShot(clickSoundClip);
        iconTransform.transform.localPosition = pressPosition;
    }

    private void release()
    {
        audioSource.PlayOneShot(releaseSoundClip);
        iconTransform.transform.localPosition = releasePosition;
    }
}
