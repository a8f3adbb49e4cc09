using UnityEngine;

/// <summary>
/// Rotates this object about its screen centre to follow the first touch. The value is the z angle
/// in 45-degree steps.
/// </summary>
public class AnswerManipulation_KnobRotation : MonoBehaviour
{
    public Camera mainCamera;
    bool isEnabled;

    bool isDragging = false;//To decide if we are dragging tha object
    float startAngle = 0.0f;//The angle we click on
    private int currentValue = 0;

    // Start rotation
    Quaternion startRotation = Quaternion.identity;

    void Start()
    {
        if (mainCamera == null)
        {
            mainCamera = Object.FindObjectOfType(typeof(Camera)) as Camera;
        }
    }

    void Update()
    {
        if (isEnabled)
        {
            float angle = 0f;

            //When we click down
            if (!isDragging)
            {
                // The first enabled frame acts as touch-down. Input.GetTouch(0) throws when no
                // touch is active, so enable only while touching.
                isDragging = true;
                startRotation = transform.rotation;

                //Find where the center of our object is on the screen
                Vector3 screenPosition = mainCamera.WorldToScreenPoint(transform.position);
                // First touch
                Vector2 screenTouchPos = Input.GetTouch(0).position;
                Vector3 dir = new Vector3(screenTouchPos.x, screenTouchPos.y, 0f) - screenPosition;
                // Atan2 gives -180 to 180 degrees, measured from the screen's x axis.
                startAngle = (Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);//Get the angle in degrees
            }
            else
            {
                //Find where the center of our object is on the screen
                Vector3 screenPosition = mainCamera.WorldToScreenPoint(transform.position);
                // First touch
                Vector2 screenTouchPos = Input.GetTouch(0).position;
                Vector3 dir = new Vector3(screenTouchPos.x, screenTouchPos.y, 0f) - screenPosition;

                // Calculate the angle we are at
                float tempAngle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

                //Get a quaternion in which we take the rotation we started with and rotate it by the amount we have now moved
                Quaternion tempQ = Quaternion.AngleAxis(tempAngle - startAngle, transform.forward); // Forward direction of the knob;
                // Only the z component of the rotation is kept.
                tempQ.y = 0;
                tempQ.eulerAngles = new Vector3(0, 0, tempQ.eulerAngles.z);
                Quaternion newQ = startRotation * tempQ;
                transform.rotation = newQ;
                angle = newQ.eulerAngles.z;

                // eulerAngles.z is 0 to 360, giving values 0 to 7. E.g. 100° gives 2.22, which
                // rounds to 2, and 350° gives 7.78, which rounds to 8 and wraps to 0.
                currentValue = Mathf.RoundToInt((angle / 45)) % 8;
            }
        }
        else
        {
            // Disabling resets dragging so the next enable captures a new start angle and
            // rotation.
            isDragging = false;
        }
    }

    public void KnobEnable()
    {
        isEnabled = true;
    }

    public void KnobDisable()
    {
        isEnabled = false;
    }

    public int GetCurrentValue()
    {
        return currentValue;
    }
}
