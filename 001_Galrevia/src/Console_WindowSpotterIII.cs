/*
 * A numeric input console with a question label, increase and decrease buttons that step
 * currentValue between minimumValue and maximumValue, and a submit button that calls a caller's
 * method. Initialize must run first: it hooks each value button's press and release to
 * ValueButtonPress and ValueButtonRelease, then resets the console. A press picks the step action
 * from the button's GameObject name and starts a coroutine. That coroutine steps once, waits half
 * a second, then steps every frame until release stops it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Console_WindowSpotterIII : MonoBehaviour
{
    public UILabel questionLabel;
    public UILabel displayLabel;
    public UIButton[] valueButtons;
    public UIButton submitButtons;
    public TweenPosition consoleTween;

    private string questiontext;
    public string QuestionText
    {
        get
        {
            return questiontext;
        }
        set
        {
            // The value is stored only when questionLabel is assigned; without a label
            // QuestionText keeps its old value.
            if (questionLabel != null)
            {
                questionLabel.text = value;
                questiontext = value;
            }
        }
    }

    public int minimumValue;
    public int maximumValue;
    public int currentValue;

    public bool enableUI = false;

    Action ButtonAction;
    IEnumerator ChangeValue;
    bool isPressingButton;

    #region coder
    public void Initialize()
    {
        foreach(UIButton btn in valueButtons)
        {
            UIEventTrigger uiET = btn.GetComponent<UIEventTrigger>();
            EventDelegate ed = new EventDelegate(this,"ValueButtonPress");
            EventDelegate ed1 = new EventDelegate(this, "ValueButtonRelease");
            // The press delegate's first parameter is the button's own GameObject, so
            // ValueButtonPress can tell the buttons apart by name.
            ed.parameters[0].value = uiET.gameObject;
            uiET.onPress.Add(ed);
            uiET.onRelease.Add(ed1);
        }
        ResetConsole();
    }

    public void SetSubmitButtonAction(MonoBehaviour mb, string name)
    {
        EventDelegate ed3 = new EventDelegate(mb,name);
        
        // Each call adds another handler, so two calls make one click run both methods.
        submitButtons.onClick.Add(ed3);
    }

    public void ResetConsole()
    {
        QuestionText = string.Empty;
        currentValue = 0;
        displayLabel.text = currentValue.ToString();
        // Snaps the console to the tween's start position without playing the tween.
        transform.localPosition = consoleTween.from;

    }

    public void ShowConsole()
    {
        consoleTween.PlayForward();
    }

    public void HideConsole()
    {
        consoleTween.PlayReverse();
    }

    public float GetConsoleDuration()
    {
        return consoleTween.duration;
    }

    public void SetInterfaceActive(bool enable)
    {
        valueButtons.ToList().ForEach(x => 
        {
            x.enabled = enable;
            x.GetComponent<TweenScale>().enabled = enable;
            if (!x.GetComponent<TweenScale>().enabled)
            {
                // Buttons whose scale tween is turned off are set to 0.6 scale rather than left at
                // whatever scale the tween reached.
                x.transform.localScale = new Vector3(.6f,.6f,1f);
            }
        });
            submitButtons.gameObject.SetActive(enable);
    }

    public void ValueButtonPress(GameObject obj)
    {
        // Any other name leaves ButtonAction as the previous press set it; before any matching
        // press it is null and the coroutine ends at once.
        if (obj.name == "increase_btn")
            ButtonAction = IncreaseValue;
        else if (obj.name == "decrease_btn")
            ButtonAction = DecreaseValue;

        isPressingButton = true;
        ChangeValue = RunChangingValue();
        valueButtons.ToList().ForEach(x => 
        {
            x.GetComponent<TweenScale>().enabled = false;
            x.transform.localScale = new Vector3(.6f, .6f, 1f);
        });
        StartCoroutine(ChangeValue);
    }
    public void ValueButtonRelease()
    {
        isPressingButton = false;
        
        valueButtons.ToList().ForEach(x =>
        {
            x.GetComponent<TweenScale>().enabled = true;
        });
        StopCoroutine(ChangeValue);
    }

    void IncreaseValue()
    {
        // At the limit the step does nothing, so with maximumValue 10 and currentValue 10 the
        // label stays 10.
        if (currentValue >= maximumValue) { return; }
        currentValue++;
        displayLabel.text = currentValue.ToString();
    }

    void DecreaseValue()
    {
        if (currentValue <= minimumValue) { return; }
        currentValue--;
        displayLabel.text = currentValue.ToString();
    }

    IEnumerator RunChangingValue()
    {
        if (ButtonAction == null) { yield break; }
        ButtonAction();
        // Holding for one second gives one step at the press, then one step per frame once half a
        // second has passed.
        yield return new WaitForSeconds(.5f);
        while(isPressingButton)
        {
            ButtonAction();
            yield return null;
        }
    }
    #endregion
}
