/*
 * Animates a star that jumps while spinning, falls to a resting height and then sinks home. Update
 * starts RunMe once the object is selected and both static selection numbers in
 * UserInformationWindow are set. RunMe drives position and toggles rotateNow, and RotateMe,
 * started in OnEnable, polls that flag to spin the star. isRunning blocks a second jump until
 * RunMe returns to startPos.
 */
using UnityEngine;
using System.Collections;

public class DifficultyStarJump : MonoBehaviour
{
    [HideInInspector]
    public bool isSelected;
    [HideInInspector]
    public bool isRunning;
    private float timer;
    public float jumpDuration = 0.4f;
    public float verticalPositionSelected = 200f;
    public float verticalPositionInactive = 100f;
    public float rotationRate = 1080f;
    public float midDropRate = 4f;
    public float endDropRate = 12f;

    private Vector3 startPos = Vector3.zero;

    void Awake()
    {
        startPos = transform.localPosition;
    }

    void Start()
    {
    }

    void Update()
    {
        // The timer only counts while both a system and a subsystem are selected, so the jump
        // waits for more than one second of a full selection.
        if (UserInformationWindow.selectedSystemNumber != -1 && UserInformationWindow.selectedSubsystemNumber != -1)
        {
            timer += Time.deltaTime;
        }

        if (isSelected && !isRunning)
        {
            if (UserInformationWindow.selectedSystemNumber != -1 && UserInformationWindow.selectedSubsystemNumber != -1 && timer > 1.0f)
            {
                isRunning = true;
                StartCoroutine(RunMe());
            }
        }
    }

    void OnEnable()
    {
        transform.localPosition = startPos;
        transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        rotateNow = false;
        isRunning = false;
        StartCoroutine(RotateMe());
    }

    void OnDisable()
    {
        StopCoroutine(RunMe());
        StopCoroutine(RotateMe());
    }

    IEnumerator RunMe()
    {
        yield return null;

        rotateNow = true;

        //move up
        for (float t = 0f; t < 1f; t += Time.deltaTime / jumpDuration)
        {
            // Sine ease-out over jumpDuration seconds: with 200 units and t at 0.5, the star sits
            // about 141 units above startPos.
            transform.localPosition = startPos + (Vector3.up * verticalPositionSelected * Mathf.Sin(0.5f * Mathf.PI * t));
            yield return null;
        }

        rotateNow = false;

        //move down to the inactive height
        float currentDropRate = 0f;
        while (true)
        {
            // Speed grows by midDropRate each second, so the fall accelerates until the star
            // passes the inactive height and is snapped to it.
            currentDropRate += Time.deltaTime * midDropRate;
            transform.localPosition += Vector3.down * currentDropRate;
            if (transform.localPosition.y < startPos.y + verticalPositionInactive)
            {
                break;
            }
            yield return null;
        }
        transform.localPosition = startPos + Vector3.up * verticalPositionInactive;

        //wait until this is no longer selected, then move down until it hits the bottom
        while (isSelected)
        {
            yield return null;
        }
        while (true)
        {
            // Constant descent speed: with 100 units, a rate of 12 and 0.4 s, this is 3000 units
            // per second.
            transform.localPosition += Vector3.down * Time.deltaTime * verticalPositionInactive * endDropRate / jumpDuration;
            if (transform.localPosition.y < startPos.y)
            {
                break;
            }
            yield return null;
        }
        transform.localPosition = startPos;

        isRunning = false;
    }

    bool rotateNow = true;
    IEnumerator RotateMe()
    {
        yield return null;
        while (true)
        {
            if (rotateNow)
            {
                float rotation = 0;

                while (true)
                {
                    rotation += Time.deltaTime * rotationRate;
                    // Once rotateNow clears, the current turn still finishes before the loop
                    // breaks, and the outer loop then holds the rotation at zero; at 1080 degrees
                    // per second that is one turn per third of a second, with 365 wrapping to 5.
                    if (Mathf.Abs(rotation) > 360)
                    {
                        if (rotateNow == false)
                        {
                            break;
                        }
                        else
                        {
                            rotation %= 360;
                        }
                    }

                    transform.localRotation = Quaternion.Euler(0.0f, 0.0f, rotation);
                    yield return null;
                }
            }
            else
            {
                transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                yield return null;
            }
        }
    }
}
