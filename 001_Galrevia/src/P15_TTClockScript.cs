/*
 * A single clock face used as an answer option. SetTime gives it the manager's minute and a random
 * hour other than the question's, and SetHands turns the hands to match. SetAnswer reports this
 * clock's time to the manager and disables its collider. Tween groups 1 and 2 and a colour tween
 * play feedback, OnDisable rewinds all of it so the object can be shown again, and Update spins
 * the face at higher difficulties.
 */
using UnityEngine;

using System.Collections.Generic;
using System;
using ADVance;
using ADVance.MakingGames;
using ADVance.Common.UI;
using TMPro;
public class P15_TTClockScript : MonoBehaviour
{
    public int hour, minuteCase;
    public float minute, rotSpeed = 10f;
    public GameObject hourHand, minuteHand;
    public P15_TTGameManager gameManager;
    public bool colliding = true;

    private string strClock;
    float timeCounter;
    void Start()
    {
    }
    void OnDisable()
    {
        // Rewinds every scale tween, returns to tween group 0, restores the starting fade colour
        // and re-enables the collider that SetAnswer turned off, so a reactivated clock starts
        // fresh.
        TweenScale[] timeTweens = GetComponents<TweenScale>();
        foreach (TweenScale tween in timeTweens)
        {
            tween.ResetToBeginning();
        }

        GetComponent<UIPlayTween>().tweenGroup = 0;
        ResetClockFade();
        GetComponent<CircleCollider2D>().enabled = true;
    }
    void OnEnable()
    {
        GetComponent<Animator>().enabled = true;
        transform.localScale = new Vector3(1, 1, 1);
    }
    public void SetAnswer()
    {
        // Hour and minute are joined with no separator, so hour 3 with minute 30 gives "330".
        gameManager.strAnswer = hour.ToString() + minute.ToString();
        gameManager.selectedClock = gameObject;
        gameManager.activeClocks.Remove(gameObject);
        gameManager.SubmitAnswer(hour.ToString(), minute.ToString());
        GetComponent<CircleCollider2D>().enabled = false;
    }
    public void SetHands()
    {
        // A negative z angle turns the hands clockwise. Minute 15 gives -90 degrees, and hour 3
        // with minute 30 gives -(90 + 15) = -105, because the hour hand moves half a degree per
        // minute.
        minuteHand.transform.localEulerAngles = new Vector3(0, 0, -(minute / 60) * 360);
        hourHand.transform.localEulerAngles = new Vector3(0, 0, -(hour * 30 + minute * 0.5f));
    }
    public void SetTime()
    {
        minute = gameManager.minuteCase;
        // With integer bounds, Range excludes 13 and yields 1 to 12. The reroll keeps this clock
        // off the question's hour, and since the minute comes from the manager, only the hour
        // tells the clocks apart.
        hour = UnityEngine.Random.Range(1, 13);
        while (hour == gameManager.questionHour)
        {
            hour = UnityEngine.Random.Range(1, 13);
        }
        SetHands();
    }
    public void ClockCorrect()
    {
        UIPlayTween playTween = GetComponent<UIPlayTween>();
        playTween.tweenGroup = 1;
        playTween.Play(true);
    }
    public void ClockShrink()
    {

        UIPlayTween playTween = GetComponent<UIPlayTween>();
        playTween.tweenGroup = 2;
        playTween.Play(true);
    }
    public void ClockFade()
    {
        Debug.Log("ClockFade");
        TweenColor tween = GetComponent<TweenColor>();
        tween.duration = 0.5f;
        tween.ResetToBeginning();
        tween.PlayForward();
    }
    public void ResetClockFade()
    {
        Debug.Log("ResetClockFade");
        GetComponent<UI2DSprite>().color = GetComponent<TweenColor>().from;
    }
    public void DisableAnimator()
    {
        GetComponent<Animator>().enabled = false;
    }

    public void MoveTime()
    {
        minute += 0.1f;
        // The hour fold runs before the minute rollover, so 12:60.05 becomes 13:00.15 for one call
        // and folds back to 1 on the next call.
        if (hour > 12)
        {
            hour = hour - 12;
        }
        if (minute > 60)
        {
            hour++;
            minute = minute - 60;
        }
        SetHands();
    }
    public void RotateClock()
    {
        // Scaling by deltaTime makes rotSpeed a rate in degrees per second, 10 by default,
        // whatever the frame rate.
        transform.Rotate(new Vector3(0, 0, Time.deltaTime * rotSpeed));
    }
    // Update is called once per frame
    void Update()
    {
		// Planet "145" spins from difficulty 4, while other planets spin only from 5, one step
		// above the harder-clock threshold of 4 they use in P15_TTClockManager.
		if (gameManager.planetID == "145"){
            if (gameManager.difficulty >= 4){
                RotateClock();
            }
        }
        else if (gameManager.difficulty > 4)
        {
            RotateClock();
        }


    }
}
