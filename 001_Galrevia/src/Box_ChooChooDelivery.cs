/*
 * A number box that drifts across the screen and can be pressed and dropped onto a target. Start
 * caches the collider, the scale tween and the starting local position. UpdateBoxMovement advances
 * the stored boxPos by movingSpeed, wraps it back to ResetPosition once it passes BorderToReset,
 * and writes it to the transform only while isMoving is true. A press stops the box, enlarges it
 * and turns on the target and cargo highlights through the game manager. A release checks whether
 * the box lies within 0.1 of targetPosition: if so it is submitted as the answer, otherwise it
 * goes back to moving.
 */
using UnityEngine;

public class Box_ChooChooDelivery : MonoBehaviour
{
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private GameObject shadow;
    [SerializeField]
    private Vector3 targetPosition;
    [SerializeField]
    private Number_ChooChooDelivery targetNumber;
    public Vector3 movingSpeed;
    [SerializeField]
    private Vector3 borderToReset;
    [SerializeField]
    private Vector3 resetPosition;
    [SerializeField]
    private Vector3 enlargeScale;

    public AudioClip selectBox;

    private BoxCollider2D boxcollider;
    private TweenScale tweenScale;

    public bool isUpdateMovement;
    public bool isMoving;
    public Vector3 boxPos;
    public int index;
    public int maxSize;
    public float zoomMultiplier = 1f;
    public float resetOffsetFromSpeed = 25f;

    /// <summary>
    /// The x limit scales with zoomMultiplier. For example, borderToReset.x of -10 with a
    /// multiplier of 1.5 gives -15.
    /// </summary>
    public Vector3 BorderToReset
    {
        get
        {
            return new Vector3(borderToReset.x * zoomMultiplier, borderToReset.y, borderToReset.z);
        }
    }

    /// <summary>
    /// The reset x scales with zoomMultiplier in the same way, so the wrap distance follows the
    /// zoom.
    /// </summary>
    public Vector3 ResetPosition
    {
        get
        {
            return new Vector3(resetPosition.x * zoomMultiplier, resetPosition.y, resetPosition.z);
        }
    }

    private void Start()
    {
        boxcollider = GetComponent<BoxCollider2D>();
        boxPos = transform.localPosition;
        tweenScale = GetComponent<TweenScale>();
    }

    private void UpdateBoxMovement()
    {
        // boxPos keeps advancing even while the box is held, so on release the box jumps to where
        // it would have drifted by then.
        boxPos += movingSpeed * Time.deltaTime;
        if (boxPos.x < BorderToReset.x)
        {
            SetBoxPosition(ResetPosition);
        }
        if (isMoving)
        {
            SetPosition(boxPos);
        }
    }

    /// <summary>
    /// NGUI calls this with true when the box is pressed and with false when it is released.
    /// </summary>
    private void OnPress(bool isPressed)
    {
        isMoving = !isPressed;
        if (isPressed)
        {
            isMoving = false;
            transform.localScale = enlargeScale;
            tweenScale.enabled = false;
            targetNumber.EnableHighlight(true);
            GameManager_ChooChooDelivery_Old.Instance.SetCargoHighlightOnPress(true);

            if (SoundManager_ZapZapMath.Instance != null)
            {
                SoundManager_ZapZapMath.Instance.PlaySoundEffect(selectBox, 1f);
            }
        }
        else
        {
            // Runs before the scale and highlights are restored, so isMoving already reflects
            // whether the drop hit the target when SetShadow runs below.
            CheckTargetPosition();
            transform.localScale = Vector3.one;
            tweenScale.enabled = true;
            tweenScale.PlayForward();
            targetNumber.EnableHighlight(false);
            GameManager_ChooChooDelivery_Old.Instance.SetCargoHighlightOnPress(false);
        }

        // The shadow shows only while the box is moving. It is hidden while the box is held and
        // after a drop on the target.
        SetShadow(isMoving);
    }

    private void CheckTargetPosition()
    {
        // transform.position is in world space, so targetPosition has to be given in world space
        // as well.
        float distance = Vector3.Distance(transform.position, targetPosition);
        if(distance < 0.1)
        {
            isMoving = false;
            // Both flags are cleared on a hit, so the box stays where it was dropped.
            isUpdateMovement = false;
            GameManager_ChooChooDelivery_Old.Instance.SubmitBoxAnswer(this);
        }
        else
        {
            isMoving = true;
        }
    }

    public void SetTargetPosition(Vector3 position)
    {
        targetPosition = position;
    }

    public void SetTargetNumber(Number_ChooChooDelivery target)
    {
        targetNumber = target;
    }

    public void SetShadow(bool enable)
    {
        shadow.SetActive(enable);
    }

    public void SetBoxPosition(Vector3 position)
    {
        boxPos = position;
    }

    public void SetPosition(Vector3 position)
    {
        transform.localPosition = position;
    }

    public void SetValue(string value)
    {
        label.text = value;
    }

    public string GetValue()
    {
        return label.text;
    }

    public void SetMove(bool enable)
    {
        isMoving = enable;
    }

    public void SetUpdateMovement(bool enable)
    {
        isUpdateMovement = enable;
    }

    public bool GetMoveStatus()
    {
        return isMoving;
    }

    /// <summary>
    /// Switching the collider off stops presses from reaching this box.
    /// </summary>
    public void SetDrag(bool enable)
    {
        boxcollider.enabled = enable;
    }
}
