/*
 * Moves a pawn sprite with coroutines. RunMove hops it rightward one horizontalUnit per step,
 * while RunGoUp and RunGoDown shift it one verticalUnit per step and update the index shown on its
 * labels. Each step interpolates position over stepDuration, then snaps to the exact target.
 * SetupOnStart fixes the off-board start point that ResetPawn returns to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pawn_SnakesAndLadders : MonoBehaviour
{
    public float horizontalUnit = 120;
    public float verticalUnit = 97;

    public Vector3 startPosition;
    public int steps;
    public int stepsBeforeStepOnBoard;
    public int climbStep;
    public Vector3 startPos;
    public float heightPosition;

    public Animator animator;
    int pawnIndex;
    public UILabel[] pawnLabels;
    public float stepDuration;

    public bool isBasedOnAnimationDuration;

    public int PawnIndex { 
        get { return pawnIndex;  } 
        set {

            pawnIndex = value;

            foreach (var pawnLabel in pawnLabels)
            {
                // Labels show only the magnitude, so an index of -3 displays as 3.
                pawnLabel.text = Mathf.Abs(value).ToString();
            }
        
        } }




    /// <summary>
    /// Shifts left by the off-board steps, so 2 steps of 120 move x back by 240; it edits
    /// startPosition in place, so a second call shifts it again.
    /// </summary>
    public void SetupOnStart() {
     
        startPosition.x -= (stepsBeforeStepOnBoard * horizontalUnit);
        startPos = startPosition;
        transform.localPosition = startPosition;

    }

    public void ResetPawn() {
        transform.localPosition = startPos;
    }


    public void Happy()
    {
        animator.Play("Happy");
    }

    public void Angry()
    {
        animator.Play("Angry");
    }

    public IEnumerator RunMove() {

        // Also writes the height into startPos, so later resets keep it.
        startPos.y = heightPosition;
        transform.localPosition = startPos;

        Vector3 start = startPos;
        float elapsedTime = 0;

        // Off-board steps come first, so 2 before plus 4 on board gives 6 hops.
        int realSteps = stepsBeforeStepOnBoard + steps;

        for (int i = 0; i < realSteps; i++)
        {
            elapsedTime = 0;

            Vector3 target = new Vector3(start.x + horizontalUnit, start.y, start.z);

            animator.Play("SideJump");
            // Waits a frame so the animator has entered SideJump before its clip length is read.
            yield return null;
            float jumpDuration = animator.GetCurrentAnimatorStateInfo(0).length;


            while (elapsedTime < stepDuration)
            {

                elapsedTime += Time.deltaTime;
                transform.localPosition = Vector3.Lerp(start, target, elapsedTime / stepDuration);


                // Switches to SideIdle once the jump clip has finished but the step has not;
                // setting jumpDuration to infinity keeps this to once per step.
                if (elapsedTime > jumpDuration)
                {
                    animator.Play("SideIdle");
                    jumpDuration = Mathf.Infinity;
                }

                



                yield return null;
            }

            // With a stepDuration of zero or less the loop never runs, so this assignment alone
            // moves the pawn.
            transform.localPosition = target;
            start = target;
        }

        animator.Play("Idle");



    }


    public IEnumerator RunGoUp()
    {

        Vector3 start = transform.localPosition;
        float elapsedTime = 0;


        int realSteps = climbStep;

        animator.Play("BackJump");
        yield return null;
        for (int i = 0; i < realSteps; i++)
        {
            elapsedTime = 0;
            // The index rises before each climb step, so climbing 3 from 5 shows 6, 7, 8.
            PawnIndex += 1;

            Vector3 target = new Vector3(start.x, start.y + verticalUnit, start.z);


            if (isBasedOnAnimationDuration)
            {
                // Reads the current clip length each step so the climb speed follows the jump
                // animation.
                stepDuration = animator.GetCurrentAnimatorStateInfo(0).length;
            }

            while (elapsedTime < stepDuration)
            {

                elapsedTime += Time.deltaTime;
                transform.localPosition = Vector3.Lerp(start, target, elapsedTime / stepDuration);


                yield return null;
            }

            transform.localPosition = target;
            start = target;
        }

        animator.Play("Idle");
    }


    public IEnumerator RunGoDown()
    {

        Vector3 start = transform.localPosition;
        float elapsedTime = 0;


        int realSteps = climbStep;
        animator.Play("FrontJump");

        yield return null;
        for (int i = 0; i < realSteps; i++)
        {

            // Mirrors RunGoUp, lowering the index by one per step.
            PawnIndex -= 1;
            elapsedTime = 0;

            Vector3 target = new Vector3(start.x, start.y - verticalUnit, start.z);


            if (isBasedOnAnimationDuration)
            {
                stepDuration = animator.GetCurrentAnimatorStateInfo(0).length;
            }

            while (elapsedTime < stepDuration)
            {

                elapsedTime += Time.deltaTime;
                transform.localPosition = Vector3.Lerp(start, target, elapsedTime / stepDuration);


                yield return null;
            }

            transform.localPosition = target;
            start = target;
        }

        animator.Play("Idle");
    }


}
