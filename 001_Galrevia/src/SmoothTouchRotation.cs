using UnityEngine;

/// <summary>
/// Planet ring that turns around its Y axis with horizontal drags and eases to the dragged angle.
/// With snapTouch the ring settles on the nearest multiple of snapAngle when released. The menu
/// turns the ring off (enabled, allowPress) while a button is held or a planet is shown.
/// </summary>
public class SmoothTouchRotation : MonoBehaviour
{
    // The ring turns with drags only while this is set.
    public bool allowRot = true;
    // A press can start a drag only while this is set.
    public bool allowPress = true;
    public bool snapTouch;

    // Degrees turned per pixel dragged.
    public float rotationSpeed = 0.3f;
    public float smoothing = 10f;
    public float snapAngle = 45f;

    private bool isDragging;
    private bool isSettling;
    private float lastPointerX;
    private float targetAngle;

    void Update()
    {
        if (allowRot)
        {
            if (!isDragging && allowPress && Input.GetMouseButtonDown(0))
            {
                isDragging = true;
                lastPointerX = Input.mousePosition.x;
                targetAngle = transform.eulerAngles.y;
            }
            else if (isDragging && Input.GetMouseButton(0))
            {
                targetAngle -= (Input.mousePosition.x - lastPointerX) * rotationSpeed;
                lastPointerX = Input.mousePosition.x;
                isSettling = true;
            }
            else if (isDragging)
            {
                isDragging = false;

                if (snapTouch)
                {
                    targetAngle = Mathf.Round(targetAngle / snapAngle) * snapAngle;
                }
            }
        }
        else
        {
            isDragging = false;
        }

        // Only a drag moves the ring here, so angles set by the menu are kept.
        if (isSettling)
        {
            Vector3 angles = transform.eulerAngles;
            float y = Mathf.LerpAngle(angles.y, targetAngle, Mathf.Clamp01(smoothing * Time.deltaTime));
            transform.eulerAngles = new Vector3(angles.x, y, angles.z);

            if (!isDragging && Mathf.Abs(Mathf.DeltaAngle(y, targetAngle)) < 0.01f)
            {
                transform.eulerAngles = new Vector3(angles.x, targetAngle, angles.z);
                isSettling = false;
            }
        }
    }
}
