/*
 * Swaps one button between a normal and a pressed child object and can turn its 2D collider on or
 * off; AnimatedLessonMenuScript uses the swap to mark the picked grade.
 */
using UnityEngine;

public class ButtonUpDownController_YN : MonoBehaviour {

    public GameObject mainParent;
    public GameObject normalStateObject;
    public GameObject pressedStateObject;

    void Start () {
    }

    public void OnOffCollider (bool in_isOn) {
        mainParent.GetComponent<BoxCollider2D>().enabled = in_isOn;
    }

    public void ChangeStateObject (bool in_isPressed) {
        if (in_isPressed) {
            normalStateObject.SetActive(false);
            pressedStateObject.SetActive(true);
        }
        else {
            normalStateObject.SetActive(true);
            pressedStateObject.SetActive(false);
        }
    }
}
