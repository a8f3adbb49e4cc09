/*
 * Lets the player drag a selection rectangle over passengers in fixed steps, using four line
 * widgets as edges and a 2D box trigger sized to match. While the pointer is held and no
 * submission is running, the first step fixes the anchor and later steps stretch the rectangle. On
 * release it parks at a sentinel position, shrinks the lines and asks GameManager_P208_AL_New to
 * send the selection on. Picks go into the manager's shared list, and the sound's pitch steps with
 * each one.
 */
using System.Collections.Generic;
using UnityEngine;

public class Selector_P208_AL_New : MonoBehaviour
{
    public GameObject line;
    private Vector3 defaultPos;
    private Vector3 startPos;
    private Vector3 distance;
    private AudioSource audioSource;
    public AudioClip selected;
    private List<Transform> list_Lines = new List<Transform>();
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        // The far-off y value is a sentinel meaning both "no anchor" and "parked"; both fields
        // start on it.
        startPos = defaultPos = new Vector3(0, -10000f, 0);

        foreach (Transform child in transform) Destroy(child.gameObject);

        // Counting the list rather than childCount matters because children passed to Destroy stay
        // attached until frame end; each new line is the last child.
        while (list_Lines.Count < 4) 
        {
            NGUITools.AddChild(gameObject, line);
            list_Lines.Add(transform.GetChild(transform.childCount-1));

        }

    }

    void FixedUpdate()
    {
        if (!GameManager_P208_AL_New.GetBoolSubmitting() && (Input.touchCount > 0 || Input.GetMouseButton(0)))
        {
            // The first pressed step only moves to the pointer and stores the anchor; stretching
            // starts on the next step.
            if (startPos == defaultPos)
            {
                transform.position = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
                startPos = transform.localPosition;
            }
            else
            {
                FollowFinger();
            }
        }
        else
        {
            // Parking at defaultPos makes this release branch run once per drag rather than on
            // every step.
            if (transform.localPosition != defaultPos)
            {
                audioSource.pitch = 1f;
                transform.localPosition = startPos = defaultPos;
                foreach (Transform line in list_Lines)
                {
                    UIWidget uIWidget = line.GetComponent<UIWidget>();
                    uIWidget.width = uIWidget.height = 10;
                    line.localPosition = Vector2.zero;
                }
                GameManager_P208_AL_New.SendMathlingsToTrain();
            }
        }
    }

    private void FollowFinger()
    {
        transform.position = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);

        if (!GameManager_P208_AL_New.GetBoolSubmitting() && startPos != defaultPos)
        {
            distance = startPos - transform.localPosition;
            int amount = (int)Mathf.Abs(distance.x);
            list_Lines[1].GetComponent<UIWidget>().width = amount;
            list_Lines[0].GetComponent<UIWidget>().width = amount;
            amount = (int)Mathf.Abs(distance.y);
            list_Lines[3].GetComponent<UIWidget>().height = amount;
            list_Lines[2].GetComponent<UIWidget>().height = amount;
            GetComponent<BoxCollider2D>().size = new Vector2(list_Lines[0].GetComponent<UIWidget>().width, list_Lines[2].GetComponent<UIWidget>().height);
            GetComponent<BoxCollider2D>().offset = new Vector2(distance.x / 2, distance.y / 2);
            list_Lines[0].transform.localPosition = new Vector2(distance.x / 2, distance.y);
            list_Lines[1].transform.localPosition = new Vector2(distance.x / 2, 0);
            list_Lines[2].transform.localPosition = new Vector2(distance.x, distance.y / 2);
            list_Lines[3].transform.localPosition = new Vector2(0, distance.y / 2);

        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (!GameManager_P208_AL_New.GetBoolSubmitting())
        {
            // The collider sits on a child of each passenger, so the passenger is its parent and
            // that parent's first child is the mark; pitch climbs 0.25 per pick, e.g. from 1 to 2
            // after four picks.
            if (other.transform.parent.parent == GameManager_P208_AL_New.GetPassengerParent())
            {
                other.transform.parent.GetChild(0).gameObject.SetActive(true);
                GameManager_P208_AL_New.GetPassengerToTweenList().Add(other.transform.parent.gameObject);

                if (audioSource.pitch < 2f) audioSource.pitch += .25f;
                else audioSource.pitch = 2f;

                audioSource.Stop();

                audioSource.PlayOneShot(selected);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (!GameManager_P208_AL_New.GetBoolSubmitting())
        {
            if (other.transform.parent.parent == GameManager_P208_AL_New.GetPassengerParent())
            {
                // Removal needs the pointer held, so exits caused by the release branch parking
                // the selector leave the marked passengers in the list.
                if (Input.touchCount > 0 || Input.GetMouseButton(0))
                {
                    other.transform.parent.GetChild(0).gameObject.SetActive(false);
                    GameManager_P208_AL_New.GetPassengerToTweenList().Remove(other.transform.parent.gameObject);

                    if (audioSource.pitch > 1f) audioSource.pitch -= .25f;
                    else audioSource.pitch = 1f;

                    audioSource.Stop();

                    audioSource.PlayOneShot(selected);
                }
            }
        }
    }
}
