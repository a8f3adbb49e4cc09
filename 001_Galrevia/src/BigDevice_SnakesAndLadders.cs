/*
 * Drives a slide-in numeric answer panel: Initialize wires NGUI press, release and click events to
 * this component, RunShowDevice and RunHideDevice tween it between start and end, and holding the
 * plus or minus button steps the shown value by 0.1. The answer label doubles as the value store,
 * so every read parses its text and every write formats it. Initialize must run first, because it
 * creates the tween when none is assigned and ResetDevice depends on it. Submitting only forwards
 * to SubmitAnswerCallback, and the owner reads currentValue itself.
 */
using System;
using System.Collections;
using UnityEngine;

public class BigDevice_SnakesAndLadders : MonoBehaviour
{
    public TweenPosition tweenPos;
    public Vector3 start, end;
    public float duration;
    public UIButton submitButton;
    public UIButton decreaseButton, increaseButton;
    public UILabel questionLabel;
    public UILabel answerLabel;
    bool isPressingButton;
    TweenScale increaseTween, decreaseTween;
    public float minimumValue;
    public float maximumValue;
    Action ButtonAction;
    public Action SubmitAnswerCallback;

    /// <summary>
    /// Backed by the label text rather than a field; writes round to one decimal place, so repeated
    /// 0.1 steps stay on a clean grid, e.g. 0.3 + 0.1 is stored as "0.4".
    /// </summary>
    public float currentValue
    {
        get
        {
            return float.Parse(answerLabel.text);
        }
        set
        {
            answerLabel.text = string.Format("{0:0.0}", value);
        }
    }
    public void Initialize()
    {
        if (tweenPos == null)
        {
            tweenPos = gameObject.AddComponent<TweenPosition>();
            tweenPos.enabled = false;
        }
        increaseTween = decreaseButton.GetComponent<TweenScale>();
        decreaseTween = increaseButton.GetComponent<TweenScale>();

        var evtTriggerDec = decreaseButton.GetComponent<UIEventTrigger>();
        var evtTriggerInc = increaseButton.GetComponent<UIEventTrigger>();

        // Methods are bound by name; parameters[0] is the GameObject argument of ButtonPress,
        // which lets one handler tell the two buttons apart.
        var incDel = new EventDelegate(this, "ButtonPress");
        var decDel = new EventDelegate(this, "ButtonPress");
        var relDel = new EventDelegate(this, "ButtonRelease");
        var subDel = new EventDelegate(this, "SubmitAction");

        incDel.parameters[0].value = increaseButton.gameObject;
        decDel.parameters[0].value = decreaseButton.gameObject;

        evtTriggerInc.onPress.Add(incDel);
        evtTriggerDec.onPress.Add(decDel);

        evtTriggerInc.onRelease.Add(relDel);
        // One release delegate serves both buttons, since releasing either one must stop the
        // repeat loop.
        evtTriggerDec.onRelease.Add(relDel);

        submitButton.onClick.Add(subDel);

        ResetDevice();
    }

    public void SetQuestionLabel(string text)
    {
        questionLabel.text = text;
    }

    public void SubmitAction()
    {
        if (SubmitAnswerCallback != null)
            SubmitAnswerCallback();
    }

    public void ResetDevice()
    {
        tweenPos.ResetToBeginning();
        transform.localPosition = start;
        tweenPos.from = start;
        tweenPos.to = end;
        tweenPos.duration = duration;
        submitButton.enabled = false;
        increaseButton.enabled = false;
        decreaseButton.enabled = false;
        currentValue = 0f;
    }
    public IEnumerator RunShowDevice()
    {
        ResetDevice();
        tweenPos.PlayForward();
        // The buttons stay disabled until the slide finishes, so no input arrives while the panel
        // is moving.
        yield return new WaitForSeconds(tweenPos.duration);
        submitButton.enabled = true;
        increaseButton.enabled = true;
        decreaseButton.enabled = true;
    }

    public IEnumerator RunHideDevice()
    {
        submitButton.enabled = false;
        increaseButton.enabled = false;
        decreaseButton.enabled = false;
        tweenPos.ResetToBeginning();
        transform.localPosition = end;
        tweenPos.from = end;
        tweenPos.to = start;
        tweenPos.duration = duration;
        tweenPos.PlayForward();
        yield return new WaitForSeconds(tweenPos.duration);
    }

    void SetButtonTween(bool enable)
    {
        increaseTween.enabled = enable;
        decreaseTween.enabled = enable;
        increaseTween.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        decreaseTween.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
    }

    void IncreaseValue()
    {
        // The bound is checked before stepping, so a limit not on the 0.1 grid can be passed by
        // one step: with maximum 1.05, a value of 1.0 still rises to 1.1.
        if (currentValue >= maximumValue)
        {
            return;
        }
        currentValue += 0.1f;
    }

    void DecreaseValue()
    {
        if (currentValue <= minimumValue)
        {
            return;
        }
        currentValue -= 0.1f;
    }

    void ButtonPress(GameObject buttonObject)
    {
        isPressingButton = true;
        if (buttonObject == increaseButton.gameObject)
        {
            ButtonAction = IncreaseValue;
        }
        else if (buttonObject == decreaseButton.gameObject)
        {
            ButtonAction = DecreaseValue;
        }
        // Started by name so ButtonRelease can stop it by the same name; if the pressed object
        // matches neither button, the previous ButtonAction is reused.
        StartCoroutine("RunChangingValue");
    }

    void ButtonRelease()
    {
        isPressingButton = false;
        SetButtonTween(true);
        StopCoroutine("RunChangingValue");
    }

    IEnumerator RunChangingValue()
    {
        SetButtonTween(false);
        if (ButtonAction == null)
        {
            yield break;
        }
        ButtonAction();
        // One step fires at once; after a 0.8 second hold, the value then changes by 0.1 every
        // frame until release.
        yield return new WaitForSeconds(0.8f);
        while (isPressingButton)
        {
            ButtonAction();
            yield return null;
        }
    }
}
