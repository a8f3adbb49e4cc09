/*
 * Carriage that takes in passengers while isPickingUp: each one that touches it is hidden, lights
 * one seat sprite and raises the count on child 1's label. ResetTargetCarriage sends the last
 * passenger back by reversing its tween, or, when child 0 is hidden or the carriage is empty,
 * hands the carriage to GameManager_P208 as its target.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Carriage_P208 : MonoBehaviour
{
    public GameObject[] arr_PassengersSprites = new GameObject[6];

    private System.Collections.Generic.List<GameObject> list_Passengers = new System.Collections.Generic.List<GameObject>();

    public bool isPickingUp;

    public GameManager_P208 manager;

    private bool isResetting = false;

    private void Start()
    {
        foreach (var item in arr_PassengersSprites)
        {
            item.SetActive(false);
        }
    }

    public void ResetTargetCarriage()
    {
        StartCoroutine(ResetTargetCarriageIEnum());
    }

    private IEnumerator ResetTargetCarriageIEnum()
    {
        // Nothing happens while the manager has a passenger moving or a reset is still running;
        // isResetting also blocks pickups in OnTriggerEnter2D.
        if (manager.isPassengerMoving == false && isResetting == false)
        {
            if (transform.GetChild(0).gameObject.activeSelf == true && list_Passengers.Count > 0)
            {
                isResetting = true;
                // The collider and isResetting stay set for 0.25 seconds after a removal.
                GetComponent<BoxCollider2D>().enabled = false;
                // Remove the passenger from the carriage
                list_Passengers[list_Passengers.Count - 1].SetActive(true);

                list_Passengers[list_Passengers.Count - 1].GetComponent<TweenPosition>().PlayReverse();

                // Remove it from the list
                list_Passengers.Remove(list_Passengers[list_Passengers.Count - 1]);

                // Change the label to show the new number
                transform.gameObject.transform.GetChild(1).GetComponent<UILabel>().text = list_Passengers.Count.ToString();

                // Turn off the sprite to show the question mark
                if (list_Passengers.Count < arr_PassengersSprites.Length)
                {
                    // After a removal Count is the index of the last lit seat, e.g. 3 passengers
                    // down to 2 hides seat 2; a seventh passenger never lit a seat, so none is
                    // hidden.
                    arr_PassengersSprites[list_Passengers.Count].SetActive(false);
                }

                // Turn the collider back on
                yield return new WaitForSeconds(0.25f);

                GetComponent<BoxCollider2D>().enabled = true;

                isResetting = false;
            }
            else
            {
                manager.TargetCarriageSet(gameObject);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.name == "Passenger" && isPickingUp == true && isResetting == false)
        {
            list_Passengers.Add(other.gameObject);

            list_Passengers[list_Passengers.Count - 1].gameObject.SetActive(false);

            // Only the first six passengers (the array's length) light a seat, e.g. the third
            // lights index 2; later ones only raise the label.
            if (list_Passengers.Count <= arr_PassengersSprites.Length)
            {
                arr_PassengersSprites[list_Passengers.Count - 1].SetActive(true);
            }
            transform.gameObject.transform.GetChild(1).GetComponent<UILabel>().text = list_Passengers.Count.ToString();
        }
    }
}
