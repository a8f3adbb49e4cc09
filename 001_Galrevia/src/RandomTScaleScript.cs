/*
 * Pulses the scale of listed objects on a repeating timer, and shows a hint hand after a stretch
 * without mouse input. Callers fill the list, set the tween details with SetUpTScaleDetail and
 * start or stop the timer with OnOffTweenScale. When the countdown runs out, Update starts one
 * coroutine, which restarts the countdown only when it finishes, so a new pulse waits for the
 * previous one. OnOffPreMotionHand separately arms a timer that mouse presses reset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RandomTScaleScript : MonoBehaviour 
{
    [Header("Tween Scales")]
    public List<GameObject> objectsWithTScale = new List<GameObject>();
    public float tScaleXPercentage;
    public float tScaleYPercentage;
    public float tDuration;
    public float countdown;
    public UITweener.Method tMethod;

    private bool isActivateTScaleCountdown;
    private float currentCountdown;
    private bool isCountdowning;
    private bool isAnimating;

    public bool isRandomizeArrangement;
    public bool isLinearArrangement;

    [Header("Pre motion hand")]
    public GameObject preMotionHandObject;
    public float handTimer;
    private bool isActivateHandCountdown;
    public bool isHandCountdowning;

    private int currentDifficulty;

    void Start () 
    {
        if(preMotionHandObject != null)
        {
            preMotionHandObject.SetActive(false);
        }
    }
	
    void Update () 
    {
        if(isActivateTScaleCountdown && isCountdowning)
        {
            currentCountdown -= Time.deltaTime;

            if(currentCountdown <= 0)
            {
                isCountdowning = false;

                RunObjectsTScale();
            }
        }

        if(isActivateHandCountdown)
        {
            if(Input.GetMouseButton (0))
            {
                PlayPreMotionHand(2);
            }
            else if(!Input.GetMouseButton (0))
            {
                if(isHandCountdowning)
                {
                    handTimer += Time.deltaTime;
                }
            }

            // Difficulty 1 shows the hand after 5 s without a press; any other difficulty waits 10
            // s. Once shown, counting stops, so the hand stays until the next press.
            if((handTimer >= 5f && currentDifficulty == 1) || (handTimer >= 10f && currentDifficulty != 1))
            {
                PlayPreMotionHand(1);
            }
        }
    }

    public void AddObjectsForTScale(GameObject in_object)
    {
        objectsWithTScale.Add(in_object);
    }

    public void ClearObjectsForTScale()
    {
        objectsWithTScale.Clear();
    }

    public void SetUpTScaleDetail(float in_xPercentage, float in_yPercentage, float in_tDuration, float in_countdown, UITweener.Method in_tMethod, bool in_isRandomize, bool in_isLiner)
    {
        tScaleXPercentage = in_xPercentage;
        tScaleYPercentage = in_yPercentage;
        tDuration = in_tDuration;
        countdown = in_countdown;
        tMethod = in_tMethod;

        isRandomizeArrangement = in_isRandomize;
        isLinearArrangement = in_isLiner;
    }

    public void OnOffTweenScale(bool in_isOn)
    {
        if(in_isOn)
        {
            currentCountdown = countdown;
            isActivateTScaleCountdown = true;
            // While a pulse is still running, the countdown stays paused; the running coroutine
            // restarts it when it ends.
            isCountdowning = !isAnimating;
        }
        else
        {
            currentCountdown = countdown;
            isActivateTScaleCountdown = false;
            isCountdowning = false;
        }
    }

    void RunObjectsTScale()
    {
        // Random takes precedence when both flags are set. With neither set, no coroutine starts
        // and isCountdowning stays false, so pulsing stops until OnOffTweenScale(true).
        if(isRandomizeArrangement)
        {
            StartCoroutine(RunRandomizeArrangementAnimation());
        }
        else if(isLinearArrangement)
        {
            StartCoroutine(RunLinearArrangementAnimation());
        }
    }

    IEnumerator RunRandomizeArrangementAnimation()
    {
        // The upper bound is exclusive, so any index in the list can be picked. The list must hold
        // at least one object.
        int randomIndex = Random.Range (0, objectsWithTScale.Count);
        Vector3 initialScale = objectsWithTScale[randomIndex].transform.localScale;
        // Z is fixed at 1. Example: scale (2, 2, 1) with percentages 1.1 and 0.9 tweens to (2.2,
        // 1.8, 1) and back.
        Vector3 finalScale = new Vector3 (initialScale.x * tScaleXPercentage, initialScale.y * tScaleYPercentage, 1f);
        isAnimating = true;

        yield return new WaitForSeconds(0.1f);

        TweenScale.Begin(objectsWithTScale[randomIndex], tDuration, finalScale).method = tMethod;
        yield return new WaitForSeconds(tDuration);

        TweenScale.Begin(objectsWithTScale[randomIndex], tDuration, initialScale).method = tMethod;

        // With countdown 2 and tDuration 0.3, pulses begin 0.1 + 0.3 + 0.4 + 2 = 2.8 s apart.
        yield return new WaitForSeconds(tDuration + 0.1f);

        isAnimating = false;

        currentCountdown = countdown;
        isCountdowning = true;
    }

    IEnumerator RunLinearArrangementAnimation()
    {
        isAnimating = true;
        for(int i = 0; i < objectsWithTScale.Count; i++)
        {
            if(isActivateTScaleCountdown)
            {
                Vector3 initialScale = objectsWithTScale[i].transform.localScale;
                Vector3 finalScale = new Vector3 (initialScale.x * tScaleXPercentage, initialScale.y * tScaleYPercentage, 1f);

                yield return new WaitForSeconds(0.1f);

                TweenScale.Begin(objectsWithTScale[i], tDuration, finalScale).method = tMethod;
                yield return new WaitForSeconds(tDuration);

                TweenScale.Begin(objectsWithTScale[i], tDuration, initialScale).method = tMethod;

                // Each object takes 0.1 + 2 × tDuration + countdown seconds, and another countdown
                // passes after the last one before the timer restarts.
                yield return new WaitForSeconds(tDuration + countdown);
            }
        }

        yield return new WaitForSeconds(countdown);

        isAnimating = false;

        currentCountdown = countdown;
        isCountdowning = true;
    }

    /// <summary>
    /// Arming hides the hand and starts the timer from zero. preMotionHandObject must be assigned
    /// before this or PlayPreMotionHand is called.
    /// </summary>
    public void OnOffPreMotionHand(int in_currentDiff, bool in_isOn)
    {
        currentDifficulty = in_currentDiff;
        if(in_isOn)
        {
            preMotionHandObject.SetActive(false);
            isActivateHandCountdown = true;
            isHandCountdowning = true;
            handTimer = 0f;
        }
        else
        {
            isActivateHandCountdown = false;
            preMotionHandObject.SetActive(false);
        }
    }

    /// <summary>
    /// ID 0 hides the hand and stops counting without clearing the timer, and 1 shows it, stops
    /// counting and clears the timer. ID 2 hides it, clears the timer and resumes counting, and 3
    /// hides it and clears the timer but leaves counting as it was. Other IDs do nothing.
    /// </summary>
    public void PlayPreMotionHand(int in_ID)
    {
        if(in_ID == 0)
        {
            isHandCountdowning = false;
            preMotionHandObject.SetActive(false);
        }
        else if(in_ID == 1)
        {
            isHandCountdowning = false;
            handTimer = 0f;
            preMotionHandObject.SetActive(true);
        }
        else if(in_ID == 2)
        {
            preMotionHandObject.SetActive(false);
            isHandCountdowning = true;
            handTimer = 0f;
        }
        else if(in_ID == 3)
        {
            preMotionHandObject.SetActive(false);
            handTimer = 0f;
        }
    }
}
