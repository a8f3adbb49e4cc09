/*
 * A rotating wheel sets an integer fill value: each accepted step of more than 15 degrees moves
 * the value by one within an inclusive range. Every change updates the label, both fill sprites
 * and onFillChanged with the normalized fill. P330_Ui sets the range and starting value, toggles
 * interaction, and reads curFillValue on submit; the rotators' scale tweens play while the wheel
 * can be used.
 */
using NM.NGUI.Extensions;
using UnityEngine;

[System.Serializable]
public struct P330Range
{
    public int min;
    public int max;

    public P330Range(int min = 0, int max = 0)
    {
        this.min = 0;
        this.max = 1;
    }
}

public class P330_Valve : WheelRotateBase
{
    [System.Serializable]
    public class FillValueChangedEvent : UnityEngine.Events.UnityEvent<float>
    {

    }

    [SerializeField] private UI2DSprite fill;
    [SerializeField] private UI2DSprite fillBright;
    [SerializeField] private UILabel currentFillLabel;
    
    /// <summary>
    /// Raw value behind curFillValue; assign through the property so the label, fills and event
    /// stay in step.
    /// </summary>
    [SerializeField] private int currentFillValue;
    [SerializeField] private P330Range fillRange;

    [SerializeField] private Transform[] rotators;
    [SerializeField] private TweenScale[] rotatorTweenScale;

    [Header("SFX")]
    [SerializeField] private AudioClip rotateAudio;

    public int curFillValue
    {
        get
        {
            return currentFillValue;
        }
        private set
        {
            currentFillValue = value;
            currentFillLabel.text = currentFillValue.ToString() + " cm[sup]2[/sup]";
            // Normalized position in the range: with min 0 and max 136, a value of 34 gives 0.25.
            fill.fillAmount = (float)(currentFillValue - fillRange.min) / (float)(fillRange.max - fillRange.min);
            fillBright.fillAmount = (float)(currentFillValue - fillRange.min) / (float)(fillRange.max - fillRange.min);
            onFillChanged.Invoke((float)(currentFillValue - fillRange.min) / (float)(fillRange.max-fillRange.min));
        }
    }

    public FillValueChangedEvent onFillChanged = new FillValueChangedEvent();

    /// <summary>
    /// Total rotation at the last accepted step; the next step is measured from here.
    /// </summary>
    private float oldTotalRotation;

    public void SetFill(int fill)
    {
        curFillValue = fill;
    }

    public void ResetValve()
    {
        totalRotation = 0.0f;

        for (int i = 0; i < rotators.Length; i++)
        {
            rotators[i].rotation = Quaternion.identity;
        }
    }

    public void SetRange(int min, int max)
    {
        fillRange.min = 0;
        fillRange.max = max;
    }

    /// <summary>
    /// Enabling plays the scale tweens forward; disabling only stops them where they are.
    /// </summary>
    public void SetInteractable(bool interactable)
    {
        this.interactable = interactable;

        if(interactable)
        {
            foreach (var rotatorTween in rotatorTweenScale)
            {
                rotatorTween.PlayForward();
            }
        }
        else
        {
            foreach (var rotatorTween in rotatorTweenScale)
            {
                rotatorTween.enabled = false;
            }
        }
    }

    /// <summary>
    /// Input is ignored entirely while not interactable; a press stops the tweens at normal scale,
    /// and releasing restarts them.
    /// </summary>
    protected override void OnPress(bool isPressed)
    {
        if (!interactable) return;

        base.OnPress(isPressed);

        if (!isPressed)
        {
            foreach (var rotatorTween in rotatorTweenScale)
            {
                rotatorTween.PlayForward();
            }
        }
        else
        {
            foreach (var rotatorTween in rotatorTweenScale)
            {
                rotatorTween.enabled = false;
                rotatorTween.transform.localScale = Vector3.one;
            }
        }
    }

    public override void OnRotate(float angle)
    {
        // Example: last step at 30 degrees and a total of 46 now give rotDiff 16, so the value
        // rises by one and 46 becomes the new baseline.
        float rotDiff = totalRotation - oldTotalRotation;
        bool ableToRotate = IsInRange(curFillValue + (int)Mathf.Sign(rotDiff));

        if(Mathf.Abs(rotDiff) > 15.0f && ableToRotate)
        {
            SoundManager_ZapZapMath.Instance.PlaySoundEffect(rotateAudio, 1.0f);

            curFillValue += (int)Mathf.Sign(rotDiff);
            oldTotalRotation = totalRotation;
        }
        else if(!ableToRotate)
        {
            // At a range limit the rotation snaps back to the last step, so the wheel cannot be
            // turned past the bound.
            totalRotation = oldTotalRotation;
        }

        // Every rotator is drawn at the negated total rotation.
        for (int i = 0; i < rotators.Length; i++)
        {
            rotators[i].rotation = Quaternion.Euler(0, 0, -totalRotation);
        }
    }

    protected override void OnInternalCompleteRevolution(int direction)
    {
        onCompleteRevolution.Invoke(direction);
    }

    /// <summary>
    /// Both bounds are inclusive.
    /// </summary>
    private bool IsInRange(int nextValue)
    {
        return (nextValue >= fillRange.min && nextValue <= fillRange.max);
    }

    /// <summary>
    /// Tweens only the sprites to empty over 1.1 s; currentFillValue and the label keep their
    /// values.
    /// </summary>
    public void PlayFillToZero()
    {
        TweenFill2DSprite.Begin(fillBright.gameObject, 1.1f, 0.0f);
        TweenFill2DSprite.Begin(fill.gameObject, 1.1f, 0.0f);
    }
}
