/*
 * Counts elapsed time while running and calls onTimesUp once the total given to SetUp is reached.
 * SetUp resets the used time but does not start the timer, and StartTimer and StopTimer pause or
 * resume without resetting it.
 */
using System;
using UnityEngine;

public class QuizTimer : MonoBehaviour
{
    public Action onTimesUp;

    private float currentTotalTime;
    private float totalTimeUsed;
    private bool isTimerRunning;

    void Update()
    {
        if (isTimerRunning)
        {
            totalTimeUsed += Time.deltaTime;

            float currentTimeRatio = 0;

            // Once the total is reached, the callback fires on every frame until the timer is
            // stopped, for example by calling StopTimer from the handler.
            if (totalTimeUsed >= currentTotalTime)
            {
                if (onTimesUp != null)
                {
                    onTimesUp();
                }
            }
            else
            {
                currentTimeRatio = (currentTotalTime - totalTimeUsed) / currentTotalTime;
            }
        }
    }

    public void SetUp(float totalTime)
    {
        currentTotalTime = totalTime;
        totalTimeUsed = 0;
    }

    public void StartTimer()
    {
        isTimerRunning = true;
    }

    public void StopTimer()
    {
        isTimerRunning = false;
    }
}
