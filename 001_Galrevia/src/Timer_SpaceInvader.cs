/*
 * Runs a countdown bar. The coroutine starts from a given elapsed time, drains the fill from 1 to
 * 0 over countdownTime seconds, then raises WrongAnswerEvent. SetCountDownTime must be called
 * before it runs.
 */
using UnityEngine.UI;
using UnityEngine;

public class Timer_SpaceInvader : MonoBehaviour
{
    public GameObject timerObject;
    public UI2DSprite fillSprite;

    float countdownTime;
    public float elapsedTime = 0;

    public System.Action WrongAnswerEvent;

    public void SetEnable()
    {
        timerObject.SetActive(true);
        SetFillAmount(1);
    }

    public void SetDisable()
    {
        timerObject.SetActive(false);
    }

    public void SetCountDownTime(float value)
    {
        countdownTime = value;
    }

    public void SetFillAmount(float amount)
    {
        fillSprite.fillAmount = amount;
    }

    private System.Collections.IEnumerator RunTimer(float time)
    {
        elapsedTime = time;

        while (elapsedTime < countdownTime)
        {
            // Update the fill amount based on the elapsed time
            elapsedTime += Time.deltaTime;
            // Example: countdownTime 10 and elapsed time 2.5 give a fill of 0.75; Lerp clamps, so
            // overshoot on the last frame yields 0.
            float fillAmount = Mathf.Lerp(1f, 0f, elapsedTime / countdownTime);
            SetFillAmount(fillAmount);

            yield return null;
        }

        // Invoked without a null check, so a handler must be attached before the time runs out.
        WrongAnswerEvent();
    }

    public System.Collections.IEnumerator TimerCoroutine(float time)
    {
        return RunTimer(time);
    }

}
