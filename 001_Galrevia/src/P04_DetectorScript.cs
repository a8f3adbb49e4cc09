/*
 * Reports whether this trigger zone overlaps an object tagged "One" other than the registered one,
 * through isLinkable and collidedObject. OnOffDetector arms or disarms the zone and resets that
 * state.
 */
using UnityEngine;

public class P04_DetectorScript : MonoBehaviour
{
    public GameObject registeredObject;
    public GameObject collidedObject;
    public bool isActivatingCollider;
    public bool isLinkable;
    public P04_GameManager_250 gameManager;

    // Start is called before the first frame update
    void Start()
    {
    }


    private void OnTriggerEnter2D(Collider2D in_object)
    {
        // Objects are compared by name, so any object named like registeredObject is ignored;
        // registeredObject must be set first.
        if (isActivatingCollider && in_object.gameObject.tag == "One" 
            && in_object.gameObject.name != registeredObject.name)
        {
            Debug.Log("is touching point: " + in_object.gameObject.name + ", registeredObject: " + registeredObject.name);
            collidedObject = in_object.gameObject;
            isLinkable = true;
        }

    }

    private void OnTriggerExit2D(Collider2D in_object)
    {
        // Only the exit of the current collidedObject clears the link, so other tagged objects
        // leaving keep it.
        if (isActivatingCollider && in_object.gameObject.tag == "One" && in_object.gameObject == collidedObject)
        {
            Debug.Log("exit point");
            collidedObject = null;
            isLinkable = false;
        }

    }

    public void OnOffDetector(bool in_isOn, GameObject in_registeredObject)
    {
        // Requires a BoxCollider2D on this object.
        gameObject.GetComponent<BoxCollider2D>().enabled = in_isOn;
        registeredObject = in_registeredObject;
        collidedObject = null;
        isActivatingCollider = in_isOn;
        isLinkable = false;
    }
}
