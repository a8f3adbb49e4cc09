/*
 * Animates a snake crawling horizontally at the height of a given point. Move runs the success
 * path to endX, raising StartCorrectMoveCallback before the crawl and FinishMoveCallback after it.
 * MoveFail crawls to endXFail and back, then calls AbleToDrawCallback. Both paths share
 * startPosition and endPosition, which the Move methods set before starting the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class Snake_SnakesAndLadders : MonoBehaviour
{

    public float startX;
    public float endX;
    public float endXFail;

    public float failedDuration;

    Vector3 startPosition;
    Vector3 endPosition;

    public float duration;

    public TweenPosition tweenPos;

    public Animator animator;

    public AudioSource audioSource;
    public AudioClip hissSfx;

    public Action FinishMoveCallback;
    public Action AbleToDrawCallback;
    public Action StartCorrectMoveCallback;


    public void Angry()
    {
        animator.Play("Angry");
    }

    public void Happy() {
        animator.Play("Happy");
    }

    /// <summary>
    /// Only x is restored; y keeps the row of the last move.
    /// </summary>
    public void ResetSnake() {
        startPosition.x = startX;
        transform.localPosition = startPosition;
    }


    public void Move(Vector2 startPos)
    {

        Transform parentTransform = transform.parent;

        // Converts the world-space point into the parent's local space because the snake is
        // positioned by localPosition; only y is kept.
        Vector3 transformedPos = parentTransform.InverseTransformPoint(startPos);


        startPosition.x = startX;
        startPosition.y = transformedPos.y;


        endPosition.x = endX;
        endPosition.y = transformedPos.y;



        StartCoroutine(RunMove());

    }

    public void MoveFail(Vector2 startPos)
    {

        Transform parentTransform = transform.parent;

        Vector3 transformedPos = parentTransform.InverseTransformPoint(startPos);


        startPosition.x = startX;
        startPosition.y = transformedPos.y;


        endPosition.x = endXFail;
        endPosition.y = transformedPos.y;



        StartCoroutine(RunMoveFailed());
    }


    public IEnumerator RunMove()
    {


        if (StartCorrectMoveCallback != null)
        {
            StartCorrectMoveCallback();
        }

        // Rewinding the tween and placing the snake first avoids a frame at the previous end
        // position.
        tweenPos.ResetToBeginning();
        transform.localPosition = startPosition;
        tweenPos.from = startPosition;
        tweenPos.to = endPosition;
        tweenPos.duration = duration;

        audioSource.PlayOneShot(hissSfx);
        tweenPos.PlayForward();

        animator.Play("Crawl");



        // Waits out the tween time so Idle and the finish callback follow arrival.
        yield return new WaitForSeconds(tweenPos.duration);
        animator.Play("Idle");

        if (FinishMoveCallback != null)
        {
            FinishMoveCallback();
        }
    }


    public IEnumerator RunMoveFailed() {


        tweenPos.ResetToBeginning();
        transform.localPosition = startPosition;
        tweenPos.from = startPosition;
        tweenPos.to = endPosition;
        tweenPos.duration = failedDuration;
        audioSource.PlayOneShot(hissSfx);
        tweenPos.PlayForward();
        animator.Play("Crawl");
        yield return new WaitForSeconds(tweenPos.duration);

        // The second leg reverses from endPosition back to startPosition, so a failed move lasts
        // twice failedDuration.
        tweenPos.ResetToBeginning();
        transform.localPosition = endPosition;
        tweenPos.from = endPosition;
        tweenPos.to = startPosition;
        tweenPos.duration = failedDuration;
        tweenPos.PlayForward();

        yield return new WaitForSeconds(tweenPos.duration);
        animator.Play("Idle");
        // Called without a null check, so it must be assigned before any failed move.
        AbleToDrawCallback();


    }

}
