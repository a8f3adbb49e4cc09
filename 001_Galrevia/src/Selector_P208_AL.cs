/*
 * Draws a drag rectangle from where the pointer first goes down to where it is now, using four
 * line widgets as edges and a 2D box trigger covering the same area. Passengers the trigger enters
 * are marked and added to the manager's list, leaving undoes both, and a selection sound's pitch
 * steps with each change.
 */
using UnityEngine;

public class Selector_P208_AL : MonoBehaviour
{
    Vector3 currentPos, startPos, distance;
    public GameManager_P208_AL manager;
    public AudioClip selected;
    public GameObject line;

    void Awake()
    {
        // Destroy only takes effect at frame end, so DetachChildren is what drops childCount to
        // zero before the loop below adds exactly four lines.
        foreach (Transform child in gameObject.transform) Destroy(child.gameObject);
        transform.DetachChildren();

        while (transform.childCount < 4)
        {
            NGUITools.AddChild(gameObject, line);
            transform.GetChild(transform.childCount - 1).GetComponent<UIWidget>().width =
            transform.GetChild(transform.childCount - 1).GetComponent<UIWidget>().height = 10;

        }

    }

    void OnEnable()
    {
        FollowFinger();
    }

    void OnDisable()
    {
        GetComponent<AudioSource>().pitch = 0;
        startPos = Vector3.zero;
    }

    void Update()
    {
        FollowFinger();
    }

    private void FollowFinger()
    {
        if (Input.touchCount > 0 || Input.GetMouseButton(0))
        {
            currentPos = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            transform.position = currentPos;
            // Vector3.zero means no anchor yet; the first pressed frame after enabling stores it,
            // and OnDisable clears it again.
            if (startPos == Vector3.zero) startPos = transform.localPosition;

            distance = startPos - transform.localPosition;
            int amount = (int)Mathf.Abs(distance.x);
            transform.GetChild(1).GetComponent<UIWidget>().width = amount;
            transform.GetChild(0).GetComponent<UIWidget>().width = amount;
            amount = (int)Mathf.Abs(distance.y);
            transform.GetChild(3).GetComponent<UIWidget>().height = amount;
            transform.GetChild(2).GetComponent<UIWidget>().height = amount;
            GetComponent<BoxCollider2D>().size = new Vector2(transform.GetChild(0).GetComponent<UIWidget>().width, transform.GetChild(2).GetComponent<UIWidget>().height);
            GetComponent<BoxCollider2D>().offset = new Vector2(distance.x / 2, distance.y / 2);
            transform.GetChild(0).transform.localPosition = new Vector2(distance.x / 2, distance.y);
            transform.GetChild(1).transform.localPosition = new Vector2(distance.x / 2, 0);
            transform.GetChild(2).transform.localPosition = new Vector2(distance.x, distance.y / 2);
            transform.GetChild(3).transform.localPosition = new Vector2(0, distance.y / 2);

        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only unmarked passengers count, so a repeated enter adds no duplicate; pitch rises 0.5
        // per pick and is held at 2.
        if (other.name == "Passenger_AL" && !other.transform.GetChild(0).gameObject.activeSelf)
        {
            other.transform.GetChild(0).gameObject.SetActive(true);
            manager.list_PassengerTweenSet.Add(other.gameObject);

            if (GetComponent<AudioSource>().pitch < 2f) GetComponent<AudioSource>().pitch += .5f;
            else GetComponent<AudioSource>().pitch = 2f;

            GetComponent<AudioSource>().PlayOneShot(selected);
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        // Exits while the selector is inactive or its collider is disabled are ignored, so those
        // passengers keep their mark and stay listed.
        if (gameObject.activeSelf && GetComponent<BoxCollider2D>().enabled)
        {
            if (other.name == "Passenger_AL" && other.transform.GetChild(0).gameObject.activeSelf)
            {
                other.transform.GetChild(0).gameObject.SetActive(false);
                manager.list_PassengerTweenSet.Remove(other.gameObject);

                if (GetComponent<AudioSource>().pitch > 1f) GetComponent<AudioSource>().pitch -= .5f;
                else GetComponent<AudioSource>().pitch = 1f;

                GetComponent<AudioSource>().PlayOneShot(selected);
            }
        }
    }
}
