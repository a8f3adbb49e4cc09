/*
 * Turns a drag into a lever press. Pressing starts tracking, and dragging moves both levers and
 * the surface in proportion to how far down the finger has travelled, measured against the
 * widget's height. Releasing below half that height fires `onClick` and leaves the button down.
 * Releasing anywhere above springs it back and restarts the idle scale tween. The `interactable`
 * setter moves the button to the matching up or down state without a drag.
 */
using UnityEngine;
using UnityEngine.Events;

public class P330_SubmitButton : MonoBehaviour
{
    private bool isPressed = false;

    /// <summary>
    /// Drag accumulated since the last press, scaled by `screenFactor`. Negative values mean
    /// downward travel.
    /// </summary>
    public float currentVerticalOffsetFromStart = 0f;
    [SerializeField] private Transform leftLever;
    [SerializeField] private Transform rightLever;

    [SerializeField] private Transform buttonSurface;
    
    [SerializeField] private TweenScale buttonTweenScale;

    private UIWidget widget;

    private bool _interactable = true;
    public bool interactable
    {
        get
        {
            return _interactable;
        }
        set
        {
            // Any assignment clears the press. The button only animates when the value actually
            // changes.
            isPressed = false;
            if (_interactable != value)
            {
                if (value)
                {
                    RevertToInitialInteractable();
                }
                else
                {
                    MoveDownInteractable();
                }
            }
            
            _interactable = value;
        }
    }
    public UnityEvent onClick = new UnityEvent();

    private float screenFactor = 1f;

    private void Awake()
    {
        widget = GetComponent<UIWidget>();
        // Scales drag deltas by 1920 divided by screen height, so a 1080-pixel-tall screen gives
        // about 1.78.
        screenFactor = 1920f / Screen.height;
    }

    public void OnPress(bool pressed)
    {
        if (!_interactable) { return; }
        
        isPressed = pressed;

        if (isPressed)
        {
            // A new press resets the travel, stops the idle scale tween and restores scale 1.
            currentVerticalOffsetFromStart = 0;
            buttonTweenScale.enabled = false;
            buttonTweenScale.transform.localScale = Vector3.one;
        }
        else if(currentVerticalOffsetFromStart < -(widget.height/2))
        {
            // Reached on release once travel passes half the widget height, for example below -100
            // for a 200-high widget.
            onClick.Invoke();
            Debug.Log("CLICk!");
            MoveDown();
        }
        else
        {
            RevertToInitial();
        }
    }

    public void OnDrag(Vector2 delta)
    {
        if (!_interactable) { return; }
        if (!isPressed) { return; }
        
        delta *= screenFactor;

        currentVerticalOffsetFromStart += delta.y;
        // Progress is -offset / height clamped to 0..1. For height 200 and offset -100 that is
        // 0.5, which puts the levers at y=69 and the surface at y=0.
        leftLever.localPosition = new Vector3(0f, Mathf.Lerp(136f, 2f, Mathf.Clamp(-currentVerticalOffsetFromStart / widget.height, 0f, 1f)), 0f);
        rightLever.localPosition = new Vector3(0f, Mathf.Lerp(136f, 2f, Mathf.Clamp(-currentVerticalOffsetFromStart /widget.height, 0f, 1f)), 0f);
        buttonSurface.localPosition = new Vector3(0f, Mathf.Lerp(102f, -102f, Mathf.Clamp(-currentVerticalOffsetFromStart / widget.height, 0f, 1f)), 0f);
    }

    private void RevertToInitial()
    {
        // Duration scales with how far the button travelled: full travel takes 0.167 seconds and
        // half travel about 0.08.
        float duration = 0.167f * Mathf.Clamp(-currentVerticalOffsetFromStart / widget.height, 0f, 1f);
        TweenPosition.Begin(leftLever.gameObject, duration, new Vector3(0f, 136f, 0f));
        TweenPosition.Begin(rightLever.gameObject, duration, new Vector3(0f, 136f, 0f));
        TweenPosition.Begin(buttonSurface.gameObject, duration, new Vector3(0f, 102f, 0f));
        buttonTweenScale.PlayForward();
    }

    private void MoveDown()
    {
        float duration = 0.167f * Mathf.Clamp(-currentVerticalOffsetFromStart / widget.height, 0f, 1f);
        TweenPosition.Begin(leftLever.gameObject, duration, new Vector3(0f, 2f, 0f));
        TweenPosition.Begin(rightLever.gameObject, duration, new Vector3(0f, 2f, 0f));
        TweenPosition.Begin(buttonSurface.gameObject, duration, new Vector3(0f, -102f, 0f));
    }

    private void RevertToInitialInteractable()
    {
        // Uses the full duration because an interactable change carries no drag progress.
        float duration = 0.167f;
        TweenPosition.Begin(leftLever.gameObject, duration, new Vector3(0f, 136f, 0f));
        TweenPosition.Begin(rightLever.gameObject, duration, new Vector3(0f, 136f, 0f));
        TweenPosition.Begin(buttonSurface.gameObject, duration, new Vector3(0f, 102f, 0f));
        buttonTweenScale.PlayForward();
    }

    private void MoveDownInteractable()
    {
        float duration = 0.167f;
        TweenPosition.Begin(leftLever.gameObject, duration, new Vector3(0f, 2f, 0f));
        TweenPosition.Begin(rightLever.gameObject, duration, new Vector3(0f, 2f, 0f));
        TweenPosition.Begin(buttonSurface.gameObject, duration, new Vector3(0f, -102f, 0f));
        // Unlike the release path, this also stops the idle scale tween and restores scale 1 while
        // the button sits down.
        buttonTweenScale.enabled = false;
        buttonTweenScale.transform.localScale = Vector3.one;
    }
}
