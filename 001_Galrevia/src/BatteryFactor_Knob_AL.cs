/*
 * Turns pointer drags around the knob into an integer answer kept between 1 and 99. While the knob
 * is enabled and no submit is running, each frame measures the pointer's angle about the knob.
 * Once that angle moves past sensitivity from the reference angle, the answer steps by one, the
 * knob rotates by that change and the reference resets. The label shows the value on every
 * dragging frame.
 */
using UnityEngine;

public class BatteryFactor_Knob_AL : MonoBehaviour
{
    public int answerInt;
    public float sensitivity;
    public GameManager_P301_AL gameManager;
    private bool isEnabled;
    private bool isDragging;
    public float startAngle, currAngle, angleChange;
    private Camera mainCamera;
    private AudioSource audioSource;

    private void Start()
    {
        mainCamera = FindObjectOfType<Camera>();
        audioSource = GetComponent<AudioSource>();
    }

    private void Update()
    {
        if ((Input.touchCount > 0 || Input.GetMouseButton(0)) && !gameManager.bool_Submitting && isEnabled)
        {
            Vector2 pos = mainCamera.ScreenToWorldPoint(Input.mousePosition);
            Vector3 dist = new Vector3(pos.x, pos.y, 0) - transform.localPosition;
            if (!isDragging)
            {
                isDragging = true;
                startAngle = Mathf.Atan2(dist.y, dist.x) * Mathf.Rad2Deg;
            }
            else
            {
                currAngle = Mathf.Atan2(dist.y, dist.x) * Mathf.Rad2Deg;
                angleChange = currAngle - startAngle;
                // Example: with sensitivity 10, a start of 30° and a current angle of 15°, the
                // change is -15, so a clockwise drag raises the answer by one.
                if (angleChange < -sensitivity && answerInt < 99)
                {
                    answerInt++;
                    knobUpdate();
                }
                else if (angleChange > sensitivity && answerInt > 1)
                {
                    answerInt--;
                    knobUpdate();
                }
                gameManager.a_LabelU.text = answerInt.ToString();
            }
        }
        else
        {
            // Clears the drag so that the next press records a fresh start angle.
            isDragging = false;
        }
    }

    private void knobUpdate()
    {
        transform.localEulerAngles = new Vector3(0, 0, transform.localEulerAngles.z + angleChange);
        if (!gameManager.buttonSubmit_Animator.enabled)
        {
            gameManager.buttonSubmit_Animator.enabled = true;
        }
        audioSource.PlayOneShot(gameManager.audio_Tap);
        startAngle = currAngle;
    }

    public void KnobEnable()
    {
        isEnabled = true;
    }

    public void KnobDisable()
    {
        isEnabled = false;
    }
}
