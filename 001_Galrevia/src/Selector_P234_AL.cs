/*
 * Draws a drag rectangle from where the press began to the pointer, and marks the ore objects it
 * covers. Awake rebuilds exactly four line children. FollowFinger resizes those lines and the box
 * collider on each physics step. The trigger callbacks switch each ore's marker on or off, keep
 * list_Selected in step with the markers, and move the sound pitch up or down in quarter steps
 * between 1 and 2.
 */
using System.Collections.Generic;
using UnityEngine;

public class Selector_P234_AL : MonoBehaviour
{
    Vector3 currentPos;
    Vector3 startPos;
    Vector3 distance;

    public GameObject line;
    public AudioClip selected;
    AudioSource audioSource;
    public List<GameObject> list_Selected = new List<GameObject>();

    private void Awake() {
        audioSource = GetComponent<AudioSource>();
        // Children are destroyed and also detached, because Destroy is deferred and they would
        // otherwise still count in childCount below.
        list_Selected.Clear();
        foreach (Transform t in gameObject.transform)  Destroy(t.gameObject);
        transform.DetachChildren();
        // Line prefabs are added until there are four, each starting at 5 by 5. Their child order
        // decides which edge each one becomes in FollowFinger.
        while (this.transform.childCount<4) {
            NGUITools.AddChild(gameObject, line);
            transform.GetChild(transform.childCount - 1).GetComponent<UIWidget>().width = transform.GetChild(transform.childCount - 1).GetComponent<UIWidget>().height = 5;
        }
    }
    void OnEnable() {
        FollowFinger();
    }
    void OnDisable() {
        // Resetting pitch and startPos means the next enable starts a new rectangle at base pitch.
        audioSource.pitch = 1;
        startPos = Vector3.zero;
    }
    private void FixedUpdate() {
        FollowFinger();
    }

    void FollowFinger() {
        if (Input.touchCount > 0 || Input.GetMouseButton(0)) {
            currentPos = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            transform.position = currentPos;
            // Vector3.zero marks "no anchor yet", so the first pointer position after enabling
            // becomes the fixed corner of the rectangle.
            if (startPos==Vector3.zero)    startPos = transform.localPosition;
            // For example, start (100,50) and pointer (40,20) give distance (60,30). That makes
            // width 60 and height 30, with the collider centred at (30,15) back toward the anchor.
            distance = startPos - transform.localPosition;
            UIWidget uiWidget = transform.GetChild(0).GetComponent<UIWidget>();

            int width = (int)Mathf.Abs(distance.x);
            transform.GetChild(1).GetComponent<UIWidget>().width = width;
            uiWidget.width = width;

            uiWidget = transform.GetChild(2).GetComponent<UIWidget>();
            int height = (int)Mathf.Abs(distance.y);
            transform.GetChild(3).GetComponent<UIWidget>().height = height;
            uiWidget.height = height;

            GetComponent<BoxCollider2D>().size = new Vector2(transform.GetChild(0).GetComponent<UIWidget>().width, transform.GetChild(2).GetComponent<UIWidget>().height);
            GetComponent<BoxCollider2D>().offset = new Vector2(distance.x / 2, distance.y / 2);
            // Children 0 and 1 are horizontal edges at y = distance.y and y = 0. Children 2 and 3
            // are vertical edges at x = distance.x and x = 0. Each is centred along its span.
            transform.GetChild(0).transform.localPosition = new Vector2(distance.x / 2, distance.y);
            transform.GetChild(1).transform.localPosition = new Vector2(distance.x / 2, 0);
            transform.GetChild(2).transform.localPosition = new Vector2(distance.x, distance.y / 2);
            transform.GetChild(3).transform.localPosition = new Vector2(0, distance.y / 2);
        }
    }

    private void OnTriggerEnter2D(Collider2D other) {
        if (other.name.Contains("Ore") && !other.transform.GetChild(0).gameObject.activeSelf) {
            list_Selected.Add(other.gameObject);  other.transform.GetChild(0).gameObject.SetActive(true);
            // Pitch rises 0.25 for each newly marked ore and is held at 2. From 1, four ores bring
            // it to 2.
            if (audioSource.pitch<2) {  audioSource.pitch += 0.25f;  } else {  audioSource.pitch = 2;  }
            audioSource.Stop();
            audioSource.PlayOneShot(selected);
        }
    }
    private void OnTriggerExit2D(Collider2D other) {
        // Exits that arrive while this object is inactive are skipped, so those ores stay selected
        // and keep their markers.
        if (gameObject.activeSelf && other.name.Contains("Ore") && other.transform.GetChild(0).gameObject.activeSelf) {
            list_Selected.Remove(other.gameObject);   other.transform.GetChild(0).gameObject.SetActive(false);
            if (audioSource.pitch>1) {   audioSource.pitch -= 0.25f;   } else {   audioSource.pitch = 1;   }
            audioSource.Stop();
            audioSource.PlayOneShot(selected);
        }
    }
}
