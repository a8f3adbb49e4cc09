/*
 * Animated progress bar that slides into view. The setters store a maximum and a target value.
 * Update moves the shown value toward the target at a speed chosen by SetCurrentProgressValue, and
 * UpdateBar sets the widget width to shown / maximum. When the shown value reaches the maximum,
 * the bar locks as complete and OnProgressCompleteCallback fires once until Reset. Separately,
 * Update alternates the "value / maximum" text between two labels.
 */
using System;
using UnityEngine;

public class SpaceshipGateProgressBar : MonoBehaviour
{
    [SerializeField]
    private float moveDuration = 0.2f;
    [SerializeField]
    private Transform moveToPoint;

    [SerializeField]
    private UIWidget barUiWidget;

    [SerializeField]
    private float maximumWidth;

    [SerializeField]
    private float valueChangingSpeed = 50f;

    [SerializeField]
    private UILabel labelText;

    [SerializeField]
    private UILabel labelTwoText;

    /// <summary>
    /// Value currently drawn. Update moves it toward currentProgressValue, and Reset sets it to 0.
    /// </summary>
    private float lastValue = -1f;

    private Vector3 originalLocalPosition;

    private float currentMaximumValue;
    private float currentProgressValue;

    private bool isProgressComplete;

    private float currentValueChangingSpeed;

    private float barLabelLastUpdateTime;

    public Action OnProgressCompleteCallback;

    private void Start()
    {
        originalLocalPosition = transform.localPosition;
    }

    #region Controller method
    public void Show()
    {
        Reset();

        TweenPosition.Begin(gameObject, moveDuration, moveToPoint.position, true);
    }

    public void Hide()
    {
        TweenPosition.Begin(gameObject, moveDuration, originalLocalPosition, false);
    }
    #endregion

    /// <summary>
    /// Steps lastValue by speed * deltaTime toward the target and clamps it so it never overshoots.
    /// At 30 per second with 0.1 second frames, 20 goes to 23, 26 and so on up to 80.
    /// </summary>
    private void Update()
    {
        if(isProgressComplete == false)
        {
            bool _hasValueUpdated = false;

            if(lastValue < currentProgressValue)
            {
                lastValue += currentValueChangingSpeed * Time.deltaTime;

                if(lastValue > currentProgressValue)
                {
                    lastValue = currentProgressValue;
                }

                _hasValueUpdated = true;
            }
            else if(lastValue > currentProgressValue)
            {
                lastValue -= currentValueChangingSpeed * Time.deltaTime;

                if (lastValue < currentProgressValue)
                {
                    lastValue = currentProgressValue;
                }

                _hasValueUpdated = true;
            }

            if(_hasValueUpdated)
            {
                UpdateBar(lastValue);
            }
        }

        // Roughly every 0.02 seconds the text moves between the labels. When labelText is empty,
        // it receives the rounded value capped at the maximum, so 100.4 of 100 shows "100 / 100",
        // and labelTwoText is cleared. Otherwise labelTwoText takes the text and labelText is
        // emptied. This keeps running after completion.
        if (Time.time - barLabelLastUpdateTime > 0.02f)
        {
            if (labelText.text == string.Empty)
            {
                int _lastValue = Mathf.RoundToInt(lastValue);
                if (_lastValue > currentMaximumValue)
                {
                    _lastValue = (int)currentMaximumValue;
                }

                labelText.text = _lastValue + " / " + currentMaximumValue;
                labelTwoText.text = string.Empty;
            }
            else
            {
                labelTwoText.text = labelText.text;
                labelText.text = string.Empty;
            }

            barLabelLastUpdateTime = Time.time;
        }
    }

    #region Update Bar Part
    /// <summary>
    /// Once complete, later values are ignored until Reset. Values at or below 0 hide the widget,
    /// and values reaching the maximum clamp to it and set the completion flag. Width is the same
    /// fraction of maximumWidth: 25 of 100 with maximumWidth 400 gives 100. The maximum is the
    /// divisor, so it must be set to a positive value first.
    /// </summary>
    private void UpdateBar(float currentValue)
    {
        if(isProgressComplete)
        {
            return;
        }

        if(currentValue > 0f)
        {
            barUiWidget.gameObject.SetActive(true);

            if(currentValue >= currentMaximumValue)
            {
                currentValue = currentMaximumValue;
                isProgressComplete = true;
            }
        }
        else // If currentValue <= 0
        {
            currentValue = 0f;
            barUiWidget.gameObject.SetActive(false);
        }

        barUiWidget.width = Mathf.RoundToInt((currentValue / currentMaximumValue) * maximumWidth);

        if (isProgressComplete)
        {
            if (OnProgressCompleteCallback != null)
            {
                OnProgressCompleteCallback();
            }
        }
    }
    #endregion

    #region Set related methods
    public void SetCurrentMaximumValue(float maximumValue)
    {
        currentMaximumValue = maximumValue;
    }

    /// <summary>
    /// With animation, speed is chosen so the bar arrives in animationDuration; going from 20 to 80
    /// over 2 seconds gives 30 per second. A zero duration keeps the old speed, or takes
    /// valueChangingSpeed while no speed is set yet.
    /// </summary>
    public void SetCurrentProgressValue(float progressValue, bool hasAnimation, float animationDuration = 0f)
    {
        currentProgressValue = progressValue;

        if(hasAnimation == false)
        {
            // Matching lastValue to the target leaves Update nothing to animate.
            lastValue = currentProgressValue;

            UpdateBar(currentProgressValue);
        }
        else //If (hasAnimation == true)
        {
            if(animationDuration > 0f)
            {
                // Measured from the shown value, so a new target set mid-animation is reached in
                // animationDuration from wherever the bar is.
                currentValueChangingSpeed = Math.Abs(currentProgressValue - lastValue) / animationDuration;
            }
            else if(currentValueChangingSpeed <= 0f)
            {
                currentValueChangingSpeed = valueChangingSpeed;
            }
        }
    }
    #endregion

    /// <summary>
    /// Clears completion and empties the bar. Show calls this, so a maximum should be set before
    /// Show.
    /// </summary>
    public void Reset()
    {
        isProgressComplete = false;

        lastValue = 0f;

        UpdateBar(lastValue);
    }
}
