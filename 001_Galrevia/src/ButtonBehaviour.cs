/*
 * Moves a UIButton's label and optional icon into a pressed pose while the pointer holds the
 * button, and puts them back on release or drag-out. Awake wires four UIEventTrigger events to
 * private handlers, caches the label and icon home positions, and then calls the OnAwake hook for
 * subclasses. Two flags, isPressed and isPressingInsideButton, let a drag that leaves and comes
 * back press the visuals again. PressThis and ReleaseThis do the moving and raise the public
 * callbacks, and subclasses extend them by overriding.
 */
using System;
using UnityEngine;

/// <summary>
/// <para>Behaviour component that changes the position of the label hosted in a UIButton component when it is pressed.</para>
/// <para>Works well with UIButtons only if the UILabel's updateAnchors property is set to Update Absolute while the UIRoot is visible (After game initialization); might need to adjust the label when setting this to Update None.</para>
/// </summary>
[AddComponentMenu("Zap Zap Math/UI/Button Behaviour")]
[RequireComponent(typeof(UIButton))]
[RequireComponent(typeof(UIEventTrigger))]
public class ButtonBehaviour : MonoBehaviour
{

    /// <summary>
    /// <para>Text contents that displays a text.</para>
    /// <para>This component can be referred from the children's object hierarchy directly.</para>
    /// </summary>
    [SerializeField]
    private UILabel buttonLabel;

    /// <summary>
    /// <para>The relative local position of the target text when it is in "Pressed" state compared it its default local position.</para>
    /// <br />
    /// <para>This variable is only used when "buttonLabelObjectPositionUponPressed" is set to null.</para>
    /// </summary>
    [SerializeField]
    private Vector3 buttonLabelLocalPositionUponPressed;

    /// <summary>
    /// <para>The target GameObject that will be used as a target text position which will be displayed when the button is being pressed.</para>
    /// <para>If not set, then the script will adjust the position and visibility of the assigned target text instead.</para>
    /// </summary>
    [SerializeField]
    private Transform buttonLabelObjectPositionUponPressed;

    /// <summary>
    /// The button icon object if one is used.
    /// </summary>
    [SerializeField]
    private Transform buttonIcon;

    /// <summary>
    /// The button icon local position when it is pressed.
    /// </summary>
    [SerializeField]
    private Vector3 buttonIconLocalPositionUponPressed;

    /// <summary>
    /// The button icon object position when it is pressed.
    /// </summary>
    [SerializeField]
    private Transform buttonIconObjectPositionUponPressed;

    /// <summary>
    /// Put true if this button's color tints should not be changed. If false, then when an inactive state is set, the visual color of this object will also change.
    /// </summary>
    [SerializeField]
    private bool useButtonOriginalColor;

    // Transform component of the target text.
    private Transform buttonLabelTransform;

    // Original local position of the target text.
    private Vector3 buttonLabelOriginalLocalPosition;

    /// <summary>
    /// Store the transform component of buttonIcon variable.
    /// </summary>
    private Transform buttonIconTransform;

    /// <summary>
    /// Keep track of the original position.
    /// </summary>
    private Vector3 buttonIconOriginalLocalPosition;

    // Is this button currently pressed?
    private bool isPressed;

    // Is the current press event coming from inside this object?
    private bool isPressingInsideButton;

    private void Awake()
    {
        UIEventTrigger tempUIEventTriggerComponent = GetComponent<UIEventTrigger>();

        // The handlers are added to each list rather than replacing it, so other listeners on the
        // same trigger keep running.
        tempUIEventTriggerComponent.onPress.Add(new EventDelegate(OnPressed));
        tempUIEventTriggerComponent.onDragOver.Add(new EventDelegate(OnDraggedOver));
        tempUIEventTriggerComponent.onRelease.Add(new EventDelegate(OnReleased));
        tempUIEventTriggerComponent.onDragOut.Add(new EventDelegate(OnDraggedOut));

        // With no label assigned, the first UILabel on this object or its children is used; if
        // there is none, every label step is skipped.
        if (buttonLabel == null)
        {
            buttonLabel = GetComponentInChildren<UILabel>();
        }

        if (buttonLabel != null)
        {
            buttonLabelTransform = buttonLabel.transform;
            // The home position is captured once here, so a release always returns the label to
            // where it was at Awake.
            buttonLabelOriginalLocalPosition = buttonLabelTransform.localPosition;
        }

        if (buttonIcon != null)
        {
            buttonIconTransform = buttonIcon.transform;
            buttonIconOriginalLocalPosition = buttonIconTransform.localPosition;
        }

        // White tints with zero duration keep the sprite's own colours and stop UIButton from
        // fading between states.
        if (useButtonOriginalColor)
        {
            UIButton tempUiButtonComponent = GetComponent<UIButton>();
            tempUiButtonComponent.defaultColor = Color.white;
            tempUiButtonComponent.hover = Color.white;
            tempUiButtonComponent.pressed = Color.white;

            tempUiButtonComponent.duration = 0;
        }

        // Runs last, so overrides can rely on the cached transforms and the event subscriptions.
        OnAwake();
    }

    protected virtual void OnAwake()
    {
        // Overwrite this in a child class if this class is to be inherited.
    }

    private void OnPressed()
    {
        PressThis();

        isPressed = true;
        isPressingInsideButton = true;
    }

    private void OnDraggedOver()
    {
        // Only a drag back in during a press that left the button presses it again; a drag over
        // without an earlier press does nothing.
        if (isPressed && !isPressingInsideButton)
        {
            PressThis();
            isPressingInsideButton = true;
        }
    }

    protected virtual void PressThis()
    {
        // Adjust the target text's position if exists.
        if (buttonLabel != null)
        {
            // Otherwise the anchors would recompute the label position on every update and undo
            // the pressed offset; ReleaseThis switches them back to OnUpdate.
            buttonLabel.updateAnchors = UIRect.AnchorUpdate.OnEnable;

            // With no reference object the serialized vector is used. Otherwise the reference's
            // localPosition is copied, and that value is relative to the reference object's own
            // parent.
            if (buttonLabelObjectPositionUponPressed == null)
            {
                buttonLabelTransform.localPosition = buttonLabelLocalPositionUponPressed;
            }
            else
            {
                buttonLabelTransform.localPosition = buttonLabelObjectPositionUponPressed.localPosition;
            }
        }

        // Adjust the position of the button icon.
        if (buttonIcon != null)
        {
            if (buttonIconObjectPositionUponPressed == null)
            {
                buttonIconTransform.localPosition = buttonIconLocalPositionUponPressed;
            }
            else
            {
                buttonIconTransform.localPosition = buttonIconObjectPositionUponPressed.localPosition;
            }
        }

        // Fires on every visual press, including presses from dragging back in and calls to
        // SetToPressedState.
        if (OnBeingPressedCallback != null)
        {
            OnBeingPressedCallback();
        }
    }

    private void OnReleased()
    {
        // ReleaseThis runs before the flags are cleared, so the release callback still sees
        // whether the pointer was inside.
        ReleaseThis();

        isPressed = false;
        isPressingInsideButton = false;
    }

    private void OnDraggedOut()
    {
        // The visuals reset but isPressed stays true, so a later drag back in can press again. For
        // example: a press followed by a drag out raises the release callback with true, and
        // releasing outside then raises it again with false.
        ReleaseThis();
        isPressingInsideButton = false;
    }

    protected virtual void ReleaseThis()
    {
        // Restore the position of the target text if exists.
        if (buttonLabel != null)
        {
            buttonLabel.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
            buttonLabelTransform.localPosition = buttonLabelOriginalLocalPosition;
        }

        // Restore the position of the button icon if exists.
        if (buttonIcon != null)
        {
            buttonIconTransform.localPosition = buttonIconOriginalLocalPosition;
        }

        if (OnBeingReleasedCallback != null)
        {
            OnBeingReleasedCallback(isPressingInsideButton);
        }
    }

    /// <summary>
    /// Set the local position of the target label upon press.
    /// </summary>
    /// <param name="buttonLabelLocalPositionUponPressed"></param>
    public void SetButtonLabelLocalPositionUponPressed(Vector3 buttonLabelLocalPositionUponPressed)
    {
        // Used only when no reference Transform is assigned, and it takes effect on the next
        // press.
        this.buttonLabelLocalPositionUponPressed = buttonLabelLocalPositionUponPressed;
    }

    /// <summary>
    /// Set the local position of the target icon upon press.
    /// </summary>
    /// <param name="buttonIconLocalPositionUponPressed"></param>
    public void SetButtonIconLocalPositionUponPressed(Vector3 buttonIconLocalPositionUponPressed)
    {
        this.buttonIconLocalPositionUponPressed = buttonIconLocalPositionUponPressed;
    }

    /// <summary>
    /// Drives the visuals and callbacks directly without touching isPressed or
    /// isPressingInsideButton, so a real press or release afterwards still follows its own flags.
    /// </summary>
    public virtual void SetToPressedState()
    {
        PressThis();
    }

    public virtual void SetToReleasedState()
    {
        ReleaseThis();
    }

    public Action OnBeingPressedCallback;
    /// <summary>
    /// The bool is isPressingInsideButton at that moment: true for a release or drag-out from
    /// inside, false for a release after the pointer has already left.
    /// </summary>
    public Action<bool> OnBeingReleasedCallback;

}
