/*
 * Drives a hint object (tweenObject) that appears after a delay and plays timed motions: a fade,
 * an Animator state such as Tap, Drag, Idle or Release, and a position tween that can follow a
 * moving target. Initialize must run first to cache the NGUI tween components and hide the object.
 * Callers then set the delay and either one feedback coroutine or a list for advanced mode,
 * position the object with the Set* methods, and call ActivateTimer; TerminateTimer stops
 * everything and hides it. The Play* coroutines are building blocks for feedbacks and read
 * startObject, targetObject, tapObject and isReversible, which the setters and RunTimer share.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Galrevia;
using Galrevia.Extension;

public class PremotionFeedbackController : MonoBehaviour
{
    /// <summary>
    /// Returns a fresh coroutine on each call; RunTimer invokes it every time a feedback starts, so
    /// the same feedback can be replayed.
    /// </summary>
    public delegate IEnumerator IEnumeratorEvent();

    public bool enableDebugLog;
    public string currentFeedbackName;
    public Animator handAnimator;
    public GameObject tweenObject;
    /// <summary>
    /// Cached from tweenObject by Initialize; the setters and Play* methods expect these to exist.
    /// </summary>
    TweenPosition tweenPos;
    TweenRotation tweenRotate;
    TweenScale tweenScale;
    TweenAlpha tweenAlpha;
    UIWidget widget;

    /// <summary>
    /// True after any SetTween* setter and false after the tap setters; only when true do the Play*
    /// methods rewind the position tween.
    /// </summary>
    bool isTweenPos;
    bool useAdvancedFeedback;
    /// <summary>
    /// Set by ActivateTimer and cleared by TerminateTimer; StartTimer does nothing while it is
    /// false.
    /// </summary>
    bool isFeedbackRunning;
    /// <summary>
    /// Set when a feedback starts; cleared by EndOfFeedback in advanced mode or by TerminateAnim,
    /// and read through RunCurrentFeedBack.
    /// </summary>
    bool isCurrentFeedBackRunning;
    float durationToTriggerFeedback;
    IEnumeratorEvent feedbackCallback;
    List<IEnumeratorEvent> feedbackCallbackList;

    /// <summary>
    /// Kept so StopTimer and TerminateAnim can stop the exact coroutines that were started.
    /// </summary>
    IEnumerator currentTimer;
    IEnumerator currentFeedback;
    IEnumerator currentTweenToTarget;

    GameObject targetObject;
    GameObject startObject;
    GameObject tapObject;

    /// <summary>
    /// When true, tweens run from the target back to the start; RunTimer sets it on the backward
    /// pass of a reversing list.
    /// </summary>
    bool isReversible;
    /// <summary>
    /// Lets the advanced list play forward then backward instead of wrapping to its first entry.
    /// </summary>
    public bool canReverse;

    /// <summary>
    /// Hides the object with alpha 0, makes the tweens follow Time.timeScale and disables them so
    /// none plays until asked. Advanced mode is off and both feedback slots are emptied, so a
    /// feedback must be set before ActivateTimer.
    /// </summary>
    public void Initialize() {
        tweenPos              = tweenObject.GetComponent<TweenPosition>();
        tweenRotate           = tweenObject.GetComponent<TweenRotation>();
        tweenScale            = tweenObject.GetComponent<TweenScale>();
        tweenAlpha            = tweenObject.GetComponent<TweenAlpha>();
        widget                = tweenObject.GetComponent<UIWidget>();

        widget.alpha          = 0;
        tweenPos.ignoreTimeScale        = false;
        tweenRotate.ignoreTimeScale     = false;
        tweenScale.ignoreTimeScale      = false;
        tweenAlpha.ignoreTimeScale      = false;

        tweenPos.enabled      = false;
        tweenRotate.enabled   = false;
        tweenScale.enabled    = false;
        tweenAlpha.enabled    = false;

        SetFeedbackObjectActive(false);
        isFeedbackRunning     = false;
        useAdvancedFeedback   = false;
        feedbackCallback      = null;
        feedbackCallbackList  = new List<IEnumeratorEvent>();
    }

    public void SetDurationToTriggerFeedback(float time) {
        durationToTriggerFeedback = time;
    }

    public void SetAnimationFeedback(IEnumeratorEvent feedback) {
        feedbackCallback = feedback;
    }

    public void SetToAdvancedAnimation(bool enable) {
        useAdvancedFeedback = enable;
    }

    /// <summary>
    /// Copies the entries into a new list, so later changes to the caller's list don't affect
    /// playback.
    /// </summary>
    public void SetAdvancedAnimationFeedback(List<IEnumeratorEvent> feedbackList) {
        feedbackCallbackList = new List<IEnumeratorEvent>();
        foreach (var f in feedbackList) {
            feedbackCallbackList.Add(f);
        }
    }

    public void ActivateTimer() {
        DebugExtension.ConditionLog("Activate timer", enableDebugLog);
        isFeedbackRunning = true;
        StartTimer();
    }

    public void TerminateTimer() {
        DebugExtension.ConditionLog("Terminate timer", enableDebugLog);
        isFeedbackRunning = false;
        StopTimer();
    }

    /// <summary>
    /// Restarts from scratch: any running timer is stopped, which also ends the current feedback
    /// and hides the object, then the delay counts again.
    /// </summary>
    public void StartTimer() {
        if (!isFeedbackRunning) {
            return;
        }
        StopTimer();
        currentTimer = RunTimer();
        StartCoroutine(currentTimer);
        DebugExtension.ConditionLog("motion timer start", enableDebugLog);
    }

    /// <summary>
    /// With no timer running this returns early, so TerminateAnim is skipped and the object is left
    /// as it is.
    /// </summary>
    public void StopTimer() {
        if (currentTimer == null) {
            return;
        }
        StopCoroutine(currentTimer);
        currentTimer = null;
        TerminateAnim();
        DebugExtension.ConditionLog("motion timer stop", enableDebugLog);
    }

    /// <summary>
    /// Rewinds the position tween, places the object on startObject or tapObject (the setters never
    /// leave both set), fades it in over 0.15 seconds, plays Tap and waits tapDuration. PlayAlpha
    /// yields only one frame, so the fade overlaps the Tap animation.
    /// </summary>
    public IEnumerator PlayTap() {
        if (isTweenPos) {
            tweenPos.ResetToBeginning();
        }

        if (startObject != null) {
            tweenObject.transform.localPosition = GetLocalPositionFromObject(startObject);
            tweenPos.from = GetLocalPositionFromObject(startObject);
        }

        if (tapObject != null) {
            SetTapPositionFromObject();
        }

        SetAlphaFromValueToValue(0.0f, 1.0f, 0.15f);
        yield return PlayAlpha();
        if (handAnimator != null) {
            handAnimator.Play("Tap");
        }
        yield return new WaitForSeconds(tapDuration());
    }

    /// <summary>
    /// Same as PlayTap, but with enableAlpha false the object appears at full alpha at once instead
    /// of fading in.
    /// </summary>
    public IEnumerator PlayTap(bool enableAlpha) {
        if (isTweenPos) {
            tweenPos.ResetToBeginning();
        }

        if (startObject != null) {
            tweenObject.transform.localPosition = GetLocalPositionFromObject(startObject);
            tweenPos.from = GetLocalPositionFromObject(startObject);
        }

        if (tapObject != null) {
            SetTapPositionFromObject();
        }

        if (enableAlpha) {
            SetAlphaFromValueToValue(0.0f, 1.0f, 0.15f);
            yield return PlayAlpha();
        } else {
            widget.alpha = 1;
        }
        
        if (handAnimator != null) {
            handAnimator.Play("Tap");
        }
        yield return new WaitForSeconds(tapDuration());
    }

    /// <summary>
    /// Places the object on the tween's start (targetObject when reversed, else startObject), plays
    /// Drag, then runs the position tween for its duration while RunTweenPositionToTarget retargets
    /// it every frame. The follower is stopped after the wait.
    /// </summary>
    public IEnumerator PlayTweenPos() {
        if (isTweenPos) {
            tweenPos.ResetToBeginning();
        }

        if (isReversible) {
            if (targetObject != null) {
                tweenObject.transform.localPosition = GetLocalPositionFromObject(targetObject);
                tweenPos.from = GetLocalPositionFromObject(targetObject);
            }
        } else {
            if (startObject != null) {
                tweenObject.transform.localPosition = GetLocalPositionFromObject(startObject);
                tweenPos.from = GetLocalPositionFromObject(startObject);
            }
        }

        if (tapObject != null) {
            SetTapPositionFromObject();
        }

        PlayDrag();

        if (tweenPos == null) {
            DebugExtension.ConditionLog("Forgot to initialize?", enableDebugLog);
            yield break;
        }
        
        currentTweenToTarget = RunTweenPositionToTarget();
        // One frame passes before PlayForward here; the idle variant starts in the same frame.
        yield return null;
        tweenPos.PlayForward();
        StartCoroutine(currentTweenToTarget);
        // WaitForSeconds uses scaled time, matching the tween since its ignoreTimeScale is false.
        yield return new WaitForSeconds(tweenPos.duration);
        StopCoroutine(currentTweenToTarget);
        currentTweenToTarget = null;
    }

    /// <summary>
    /// Same sequence as PlayTweenPos, but the hand stays in Idle and the tween starts without the
    /// extra frame.
    /// </summary>
    public IEnumerator PlayTweenPosWithIdleMotion() {
        if (isTweenPos) {
            tweenPos.ResetToBeginning();
        }

        if (isReversible) {
            if (targetObject != null) {
                tweenObject.transform.localPosition = GetLocalPositionFromObject(targetObject);
                tweenPos.from = GetLocalPositionFromObject(targetObject);
            }
        } else {
            if (startObject != null) {
                tweenObject.transform.localPosition = GetLocalPositionFromObject(startObject);
                tweenPos.from = GetLocalPositionFromObject(startObject);
            }
        }

        if (tapObject != null) {
            SetTapPositionFromObject();
        }

        PlayIdle();

        if (tweenPos == null) {
            DebugExtension.ConditionLog("Forgot to initialize?", enableDebugLog);
            yield break;
        }
        
        currentTweenToTarget = RunTweenPositionToTarget();
        tweenPos.PlayForward();
        StartCoroutine(currentTweenToTarget);
        yield return new WaitForSeconds(tweenPos.duration);
        StopCoroutine(currentTweenToTarget);
        currentTweenToTarget = null;
    }

    /// <summary>
    /// Plays Release, waits releaseDuration, then fades from 1 to 0 over 0.15 seconds; the fade
    /// continues after this returns, since PlayAlpha yields one frame.
    /// </summary>
    public IEnumerator PlayRelease() {
        if (handAnimator != null) {
            handAnimator.Play("Release");
        }
        yield return new WaitForSeconds(releaseDuration());

        SetAlphaFromValueToValue(1.0f, 0.0f, 0.15f);
        yield return PlayAlpha();
    }

    /// <summary>
    /// With enableAlpha false the object stays fully visible after the release.
    /// </summary>
    public IEnumerator PlayRelease(bool enableAlpha) {
        if (handAnimator != null) {
            handAnimator.Play("Release");
        }
        yield return new WaitForSeconds(releaseDuration());

        if (enableAlpha) {
            SetAlphaFromValueToValue(1.0f, 0.0f, 0.15f);
            yield return PlayAlpha();
        } else {
            widget.alpha = 1;
        }
        
    }

    public void SetTweenObjectPosition(Vector3 pos) {
        tweenObject.transform.localPosition = pos;
    }

    /// <summary>
    /// Fixed tap spot: clearing the three objects keeps the Play* methods from moving it elsewhere,
    /// and isTweenPos false skips the position rewind.
    /// </summary>
    public void SetTapObjectPosition(Vector3 pos) {
        startObject = null;
        targetObject = null;
        tapObject = null;
        tweenObject.transform.localPosition = pos;
        isTweenPos = false;
    }

    /// <summary>
    /// The object is moved onto obj when a tap is played, using obj's position at that moment.
    /// </summary>
    public void SetTapObjectFromGameObject(GameObject obj) {
        startObject = null;
        targetObject = null;
        tapObject = obj;
        isTweenPos = false;
    }

    public void SetTweenObjectRotation(Vector3 rotate) {
        tweenObject.transform.localRotation = Quaternion.Euler(rotate);
    }

    public void SetTweenObjectScale(Vector3 scale) {
        tweenObject.transform.localScale = scale;
    }

    /// <summary>
    /// Fixed from/to tween that also shows the object and plays Idle. Reversed, the ends swap: from
    /// (0,0,0) and to (100,0,0) start the object at (100,0,0) heading to (0,0,0). The tween stays
    /// disabled until a Play* method starts it.
    /// </summary>
    public void SetTweenPosition(Vector3 from, Vector3 to, float duration) {
        startObject = null;
        targetObject = null;
        tapObject = null;

        PlayIdle();
        SetFeedbackObjectActive(true);

        if (isReversible) {
            tweenObject.transform.localPosition = to;
            tweenPos.from = to;
            tweenPos.to = from;
        } else {
            tweenObject.transform.localPosition = from;
            tweenPos.from = from;
            tweenPos.to = to;
        }
        tweenPos.duration = duration;
        tweenPos.enabled = false;
        isTweenPos = true;
    }

    /// <summary>
    /// Tween toward a GameObject: going forward, the follower keeps tweenPos.to on target as it
    /// moves. Reversed, it starts on target and heads to the fixed from, because startObject is
    /// null and the follower ends at once.
    /// </summary>
    public void SetTweenToTargetObject(Vector3 from, GameObject target, float duration) {
        startObject = null;
        tapObject = null;

        PlayIdle();
        SetFeedbackObjectActive(true);

        targetObject = target;
        if (isReversible) {
            tweenObject.transform.localPosition = GetLocalPositionFromObject(targetObject);
            tweenPos.from = GetLocalPositionFromObject(targetObject);
            tweenPos.to = from;
        } else {
            tweenObject.transform.localPosition = from;
            tweenPos.from = from;
            tweenPos.to = GetLocalPositionFromObject(targetObject);
        }
        tweenPos.duration = duration;
        tweenPos.enabled = false;
        isTweenPos = true;
    }

    /// <summary>
    /// Tween between two objects whose positions are read now; during play the follower tracks
    /// target going forward and start when reversed.
    /// </summary>
    public void SetTweenFromStartToTarget(GameObject start, GameObject target, float duration) {
        tapObject = null;

        PlayIdle();
        SetFeedbackObjectActive(true);

        startObject = start;
        targetObject = target;

        if (isReversible) {
            tweenObject.transform.localPosition = GetLocalPositionFromObject(targetObject);
            tweenPos.from = GetLocalPositionFromObject(targetObject);
            tweenPos.to = GetLocalPositionFromObject(startObject);
        } else {
            tweenObject.transform.localPosition = GetLocalPositionFromObject(startObject);
            tweenPos.from = GetLocalPositionFromObject(startObject);
            tweenPos.to = GetLocalPositionFromObject(targetObject);
        }

        tweenPos.duration = duration;
        tweenPos.enabled = false;
        isTweenPos = true;
    }

    /// <summary>
    /// Lets a feedback coroutine mark itself finished; ignored outside advanced mode.
    /// </summary>
    public void EndOfFeedback() {
        if (useAdvancedFeedback) {
            isCurrentFeedBackRunning = false;
        }
    }

    public bool RunCurrentFeedBack() {
        return isCurrentFeedBackRunning;
    }

    public bool GetReverveStatus() {
        return isReversible;
    }

    /// <summary>
    /// Waits the trigger delay, shows the object, then waits one frame. In simple mode it starts
    /// the single feedback without waiting for it and ends, so SetAnimationFeedback must have been
    /// called. In advanced mode it loops until stopped, running each list entry to completion in
    /// turn; an empty list leaves the object shown with nothing playing.
    /// </summary>
    IEnumerator RunTimer() {
        yield return new WaitForSeconds(durationToTriggerFeedback);
        SetFeedbackObjectActive(true);
        yield return null;

        if (useAdvancedFeedback) {
            if (feedbackCallbackList.Count <= 0) {
                yield break;
            }
            int count     = 0;
            bool isReversing = false;
            while (true) {
                SetAnimationFeedback(feedbackCallbackList[count]);
                currentFeedback = feedbackCallback();
                // Stores the running enumerator's type name in the public field for inspection.
                currentFeedbackName = currentFeedback.GetType().Name;
                isCurrentFeedBackRunning = true;
                yield return StartCoroutine(currentFeedback);
                
                // Reversing with three entries plays 0,1,2,2,1,0,0,1,2 and so on: each end repeats
                // once because the index is clamped back onto it, and isReversible turns on for
                // the way down and off for the way up.
                if (canReverse) {
                    if (isReversing) {
                        count--;
                    } else {
                        count++;
                    }

                    if (count == feedbackCallbackList.Count) {
                        isReversing = true;
                        isReversible = true;
                        count = feedbackCallbackList.Count-1;
                    } else if (count < 0) {
                        isReversing = false;
                        isReversible = false;
                        count = 0;
                    }
                } else {
                    // Without reversing the list wraps: three entries play 0,1,2,0,1,2 and so on.
                    count++;
                    if (count == feedbackCallbackList.Count) {
                        count = 0;
                    }
                }
            }
        } else {
            isCurrentFeedBackRunning = true;
            currentFeedback = feedbackCallback();
            currentFeedbackName = currentFeedback.GetType().Name;
            StartCoroutine(currentFeedback);
        }
    }

    /// <summary>
    /// Stops the running feedback and any target follower, hides the object and disables the
    /// position, scale and rotation tweens; the alpha tween is left alone. Clearing isReversible
    /// makes the next run start forward.
    /// </summary>
    void TerminateAnim() {
        DebugExtension.ConditionLog("Motion feedback end", enableDebugLog);
        if (currentFeedback != null) {
            StopCoroutine(currentFeedback);
        }
        currentFeedback = null;
        // currentFeedback was just cleared, so this always gives "NO FEEDBACK".
        currentFeedbackName = currentFeedback == null ? "NO FEEDBACK" : currentFeedback.GetType().Name;
        isCurrentFeedBackRunning = false;
        isReversible = false;
        if (currentTweenToTarget != null) {
            StopCoroutine(currentTweenToTarget);
        }
        currentTweenToTarget = null;
        SetFeedbackObjectActive(false);
        if (tweenPos != null) {
            tweenPos.enabled = false;
        }

        if (tweenScale != null) {
            tweenScale.enabled = false;
        }

        if (tweenRotate != null) {
            tweenRotate.enabled = false;
        }
    }

    void SetFeedbackObjectActive(bool enable) {
        tweenObject.SetActive(enable);
    }

    /// <summary>
    /// The result is assigned as tweenObject's local position by the callers.
    /// </summary>
    Vector3 GetLocalPositionFromObject(GameObject obj) {
        // Converts the world position into a point local to this transform.
        return transform.InverseTransformPoint(obj.transform.position);
    }

    void SetTapPositionFromObject() {
        Vector3 pos = GetLocalPositionFromObject(tapObject);
        tweenObject.transform.localPosition = pos;
    }

    /// <summary>
    /// Rewinds the alpha tween, sets the widget to the start alpha at once so the first frame
    /// already shows it, and leaves the tween disabled until PlayAlpha.
    /// </summary>
    void SetAlphaFromValueToValue(float from, float to, float duration) {
        tweenAlpha.ResetToBeginning();
        widget.alpha     = from;
        tweenAlpha.from       = from;
        tweenAlpha.to         = to;
        tweenAlpha.duration   = duration;
        tweenAlpha.enabled    = false;
    }

    /// <summary>
    /// Starts the fade and yields a single frame; callers don't wait for the fade's duration.
    /// </summary>
    IEnumerator PlayAlpha() {
        tweenAlpha.PlayForward();
        yield return null;
    }

    /// <summary>
    /// Keeps tweenPos.to on the moving end every frame: targetObject going forward, startObject
    /// when reversed. If that object is null it ends at once and the tween keeps its fixed end.
    /// Runs until its caller or TerminateAnim stops it.
    /// </summary>
    IEnumerator RunTweenPositionToTarget() {
        if (isReversible) {
            if (startObject == null) {
                yield break;
            }
        } else {
            if (targetObject == null) {
                yield break;
            }
        }
        while (true) {
            if (isReversible) {
                tweenPos.to   = GetLocalPositionFromObject(startObject);
            } else {
                tweenPos.to   = GetLocalPositionFromObject(targetObject);
            }
            yield return null;
        }
    }

    void PlayIdle() {
        if (handAnimator != null) {
            handAnimator.Play("Idle");
        }
    }

    void PlayDrag() {
        if (handAnimator != null) {
            handAnimator.Play("Drag");
        }
    }

    /// <summary>
    /// Seconds PlayTap waits after starting the Tap state.
    /// </summary>
    float tapDuration() {
        return 0.583f;
    }

    /// <summary>
    /// Seconds PlayRelease waits after starting Release before fading out.
    /// </summary>
    float releaseDuration() {
        return 0.167f;
    }

#region Unused features
    public IEnumerator RunSwipeRight() {
        PlayIdle();
        SetFeedbackObjectActive(true);
        SetTweenObjectPosition(new Vector3(0,-300,0));
        InitializeTweenPosition(new Vector3(400,-300,0), 0.2f);

        Debug.Log("RESET_SWIPE");

        while (true) {
            Debug.Log("START_SWIPE");
            tweenPos.ResetToBeginning();
            yield return null;
            PlayTap();
            yield return new WaitForSeconds(tapDuration());
            PlayDrag();
            PlayTweenPos();
            yield return new WaitForSeconds(tweenPos.duration);
            PlayRelease();
            yield return new WaitForSeconds(releaseDuration());
            yield return new WaitForSeconds(1.0f);
            Debug.Log("END_SWIPE");
        }
    }

    /// <summary>
    /// TweenPosition.Begin adds or reuses the tween on tweenObject and enables it; it is disabled
    /// again with from set to the current position so it waits for PlayForward.
    /// </summary>
    void InitializeTweenPosition(Vector3 target, float duration) {
        tweenPos = TweenPosition.Begin(tweenObject, duration, target);
        tweenPos.from = tweenObject.transform.localPosition;
        tweenPos.enabled = false;
    }

    void InitializeTweenRotation(Vector3 target, float duration) {
        tweenRotate = TweenRotation.Begin(tweenObject, duration, Quaternion.Euler(target));
        tweenRotate.from = tweenObject.transform.localRotation.eulerAngles;
        tweenRotate.enabled = false;
    }

    void InitializeTweenScale(Vector3 target, float duration) {
        tweenScale = TweenScale.Begin(tweenObject, duration, target);
        tweenScale.from = tweenObject.transform.localScale;
        tweenScale.enabled = false;
    }
#endregion
}
