/*
 * Plays the door's DoorOpen state when the scene's mathling enters this trigger and DoorClose when
 * it leaves, ignoring both while Hub_SceneManager.isAnimating is set.
 */
using UnityEngine;

public class Hub_DoorAnimTrigger : MonoBehaviour
{
    public Animator doorAnimator;

    void OnTriggerEnter2D(Collider2D other)
    {
        if (!Hub_SceneManager.isAnimating && other.transform == Hub_SceneManager.GetMathlingObj)
        {
            Debug.Log(other.name + " entered!");
            doorAnimator.Play("DoorOpen");
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        // A crossing during an animation is skipped entirely, so the door keeps its last state.
        if (!Hub_SceneManager.isAnimating && other.transform == Hub_SceneManager.GetMathlingObj)
        {
            Debug.Log(other.name + " exited!");
            doorAnimator.Play("DoorClose");
        }
    }
}
