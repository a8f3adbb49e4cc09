using System;
using System.Collections;
using System.Collections.Generic;
using Galrevia;
using UnityEngine;

/// <summary>
/// Plays the ticket animation, then runs a callback that the grade panel uses to load the lesson.
/// </summary>
public class AnimatedLesson_TicketSlot : MonoBehaviour
{
    [SerializeField] private Animator animator;
    [SerializeField] private AudioSource audioSources;

    public AudioSource AudioSource
    {
        get
        {
            return audioSources;
        }
    }

    public void Initialize()
    {
        Hide();
    }

    public void PopUpTicket(Action onComplete = null)
    {
        StartCoroutine(RunPopUpTicket(onComplete));
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private IEnumerator RunPopUpTicket(Action onComplete = null)
    {
        animator.Play("TicketInsertion");
        yield return null;
        // Reads the length one frame after Play is called, once the animator has updated, so the
        // reported state is the ticket clip.
        float second = animator.GetCurrentAnimatorStateInfo(0).length;
        yield return new WaitForSeconds(second);
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
