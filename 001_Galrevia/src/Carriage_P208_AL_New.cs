/*
 * Tracks the passengers boarded into one carriage and shows them in its UI. Pressing an unselected
 * carriage selects it through the game manager, and pressing the selected one calls
 * SendMathlingsFromTrain instead. While this carriage is selected, a trigger hit from an object
 * under the manager's passenger parent hides that object's parent, adds it to the list and
 * refreshes the icon slots, count label, animator and pop sound.
 */
using System.Collections.Generic;
using UnityEngine;

public class Carriage_P208_AL_New : MonoBehaviour
{
    public Transform passengerUi_Parent;
    public List<GameObject> list_Passengers = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        // Start replaces any inspector value with child 4, which must hold the passenger icon
        // slots.
        passengerUi_Parent = transform.GetChild(4);
    }

    public void Carriage_OnPress()
    {
        if (GameManager_P208_AL_New.selectedCarriage != transform)
        {
            GameManager_P208_AL_New.SetSelectedCarriage(transform);
        }
        else
        {
            GameManager_P208_AL_New.SendMathlingsFromTrain();
        }
    }
    public void SetCarriagePassengerUi()
    {
        // With five slots and two passengers, slots 0 and 1 show and slots 2 to 4 hide, so
        // passengers beyond the slot count get no icon.
        for (int i = 0; i < passengerUi_Parent.childCount; i++)
        {
            if (i < list_Passengers.Count)
            {
                passengerUi_Parent.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                passengerUi_Parent.GetChild(i).gameObject.SetActive(false);
            }
        }
        if (list_Passengers.Count > 0)
        {
            transform.GetChild(1).GetComponent<Animator>().enabled=true;
        }
        else
        {
          // The scale goes back to 0.25 before the animator is disabled, so an empty carriage is
          // not left at an animated size.
          transform.GetChild(1).localScale=new Vector2(0.25f,0.25f);

            transform.GetChild(1).GetComponent<Animator>().enabled=false;


        }

        transform.GetChild(0).GetComponent<UILabel>().text= list_Passengers.Count.ToString ();

        GameManager_P208_AL_New.PlayAudioPop();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Only the selected carriage takes passengers, and the object must sit two levels under
        // the passenger parent.
        if (other.transform.parent.parent == GameManager_P208_AL_New.GetPassengerParent() && GameManager_P208_AL_New.selectedCarriage == transform)
        {
            other.transform.parent.gameObject.SetActive(false);
            list_Passengers.Add(other.transform.parent.gameObject);
            list_Passengers[list_Passengers.Count - 1].gameObject.SetActive(false);
            SetCarriagePassengerUi();
        }
    }

}
