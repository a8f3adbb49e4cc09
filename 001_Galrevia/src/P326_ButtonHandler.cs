/*
 * Swaps a button's sprite and moves its content between a pressed and a resting local position.
 * isPressed records a press that has not yet been released, so dragging out and back over only
 * changes the look during that press.
 */
using UnityEngine;

public class P326_ButtonHandler : MonoBehaviour
{
    [SerializeField] private Sprite buttonDown;
    [SerializeField] private Sprite buttonUp;

    [SerializeField] private UI2DSprite buttonSprite;

    [SerializeField] private Transform contentTransform;
    /// <summary>
    /// This value is used as the pressed local position itself; it is not added to the original
    /// position.
    /// </summary>
    [SerializeField] private Vector3 contentDownOffset;
    private Vector3 originalContentOffset;

    private bool isPressed;

    void Awake()
    {
        // The resting position is captured once so that release and drag-out can restore it.
        originalContentOffset = contentTransform.localPosition;
    }

    public void OnButtonPress()
    {
        isPressed = true;
        buttonSprite.sprite2D = buttonDown;
        contentTransform.localPosition = contentDownOffset;
    }

    public void OnButtonRelease()
    {
        isPressed = false;
        buttonSprite.sprite2D = buttonUp;
        contentTransform.localPosition = originalContentOffset;
    }

    public void OnButtonDragOut()
    {
        // Drag events only matter during an unreleased press.
        if (!isPressed) return;
        buttonSprite.sprite2D = buttonUp;
        contentTransform.localPosition = originalContentOffset;
    }

    public void OnButtonDragOver()
    {
        if (!isPressed) return;
        buttonSprite.sprite2D = buttonDown;
        contentTransform.localPosition = contentDownOffset; 
    }
}
