/*
 * Groups sample coroutines, each logging before and after one kind of Unity yield: a single frame,
 * scaled seconds, unscaled seconds, end of frame, fixed update, a nested coroutine, and waits on a
 * condition. The two condition waits poll the shared timer field, which Update advances by scaled
 * frame time only while isCountdown is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineTestingScript : MonoBehaviour
{
    bool isCountdown;
    float timer;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Counting stops once timer passes 10, so the condition waits below can only finish for
        // targets up to about 10 seconds.
        if(timer <= 10f && isCountdown == true)
        {
            timer += Time.deltaTime;
        }
    }

    IEnumerator RunYieldReturnNullCoroutine()
    {
        Debug.Log("start coroutine");
        yield return null;
        Debug.Log("end couroutine");
    }

    IEnumerator RunWaitForSecondCoroutine(float in_second)
    {
        Debug.Log("start coroutine");
        // WaitForSeconds follows Time.timeScale, while the realtime version below ignores it, so
        // with timeScale at 0 only the realtime wait ends.
        yield return new WaitForSeconds(in_second);
        Debug.Log("end couroutine");
    }

    IEnumerator RunWaitForSecondRealtimeCoroutine(float in_second)
    {
        Debug.Log("start coroutine");
        yield return new WaitForSecondsRealtime(in_second);
        Debug.Log("end couroutine");
    }

    IEnumerator RunWaitForEndOfFrameCoroutine()
    {
        Debug.Log("start coroutine");
        yield return new WaitForEndOfFrame();
        Debug.Log("end couroutine");
    }

    IEnumerator RunWaitForFixedUpdateCoroutine()
    {
        Debug.Log("start coroutine");
        yield return new WaitForFixedUpdate();
        Debug.Log("end couroutine");
    }

    IEnumerator RunWaitAnotherCoroutine()
    {
        Debug.Log("start coroutine and wait RunWaitForSecondCoroutine to run");
        // Yielding the started coroutine suspends this one until the 2-second child finishes, so
        // this end log comes after the child's end log.
        yield return StartCoroutine(RunWaitForSecondCoroutine(2.0f));
        Debug.Log("end coroutine");
    }

    IEnumerator RunWaitUntilCoroutine(float in_timer)
    {
        Debug.Log("start coroutine");
        // Resets and arms the shared timer. Running both condition coroutines at once would make
        // them share and reset the same counter.
        timer = 0f;
        isCountdown = true;
        yield return new WaitUntil(() => timer >= in_timer);
        // Clearing the flag halts Update's counting where it stopped.
        isCountdown = false;
        Debug.Log("end coroutine");
    }

    IEnumerator RunWaitWhileCoroutine(float in_timer)
    {
        Debug.Log("start coroutine");
        timer = 0f;
        isCountdown = true;
        // Same stopping point as WaitUntil above, written as waiting while the opposite condition
        // holds. For example, with in_timer 3 both resume on the first frame the timer reaches 3.
        yield return new WaitWhile(() => timer < in_timer);
        isCountdown = false;
        Debug.Log("end coroutine");
    }
}
