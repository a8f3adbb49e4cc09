/*
 * A tappable die whose face counter advances on each press, cycling from 0 to maxDiceNumber, with
 * the number mirrored to a bubble label and to the Animator.
 */
using System;
using System.Collections;
using UnityEngine;

public class Dice_SnakesAndLadders : MonoBehaviour
{
    public Animator animator;
    public BoxCollider2D boxCollider;
    public int currentDiceNumber;
    public int maxDiceNumber;
    public UILabel bubbleLabel;
    public Transform bubbleObject;
    public bool isDiceRolling;
    public AudioSource audioSource;
    public AudioClip rollSfx;
    public Action FirstTimeClickCallback;
    public int DiceNumber
    {
        get
        {
            return currentDiceNumber;
        }
        set
        {
            currentDiceNumber = value;
            bubbleLabel.text = value.ToString();
        }
    }

    public void ResetDice()
    {
        DiceNumber = 0;
        SetBubble(true);
        SetClickable(false);
    }

    public void SetBubble(bool enable)
    {
        bubbleObject.gameObject.SetActive(enable);
    }

    public void SetClickable(bool enable)
    {
        boxCollider.enabled = enable;
    }

    /// <summary>
    /// NGUI press message; presses during a roll are ignored, and FirstTimeClickCallback is cleared
    /// after its single call.
    /// </summary>
    void OnPress(bool isPressed)
    {
        if (isPressed && !isDiceRolling)
        {
            if (FirstTimeClickCallback != null)
            {
                FirstTimeClickCallback();
                FirstTimeClickCallback = null;
            }
            StartCoroutine(RunDiceRolling());
        }
    }

    public IEnumerator RunDiceRolling()
    {
        isDiceRolling = true;
        DiceNumber++;
        // Wraps past the top: with maxDiceNumber 6, a roll from 6 goes to 7 and is reset to 0.
        if (DiceNumber > maxDiceNumber)
        {
            DiceNumber = 0;
        }
        animator.Play("DiceTapped");
        // Waits one frame so the Animator has entered DiceTapped before its clip length is read.
        yield return null;
        float waitDuration = animator.GetCurrentAnimatorStateInfo(0).length;
        animator.SetInteger("DiceValue", DiceNumber);
        animator.SetInteger("DiceIdleState", DiceNumber);
        audioSource.PlayOneShot(rollSfx);
        yield return new WaitForSeconds(waitDuration);
        // isDiceRolling stays set for the tap clip plus a further 0.667 seconds, which blocks new
        // rolls.
        yield return new WaitForSeconds(0.667f);
        isDiceRolling = false;
    }
}
