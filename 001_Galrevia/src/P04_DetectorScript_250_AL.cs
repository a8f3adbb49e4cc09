/*
 * Reports whether this trigger overlaps a "One"-tagged object other than the registered one,
 * through collidedObject and isLinkable. OnOffDetector arms or disarms it, and the trigger
 * callbacks then set or clear the target.
 */
using UnityEngine;

public class P04_DetectorScript_250_AL : MonoBehaviour
{
	public GameObject registeredObject, collidedObject;
	public bool isActivatingCollider, isLinkable;

	public P04_GameManager_250_AL gameManagerAL;

    void Start()
    {
        
    }

    void OnTriggerEnter2D(Collider2D in_object) 
    { 
    	if (this.isActivatingCollider) 
		{ 
			// handle point tag
			if (in_object.gameObject.tag == "One" && in_object.gameObject.name != this.registeredObject.name) 
			{ 
				Debug.Log("is touching point: " + in_object.gameObject.name + ", registeredObject: " + this.registeredObject.name);  
				this.collidedObject = in_object.gameObject; 
				this.isLinkable = true; 
			} 
		} 
    } 

	void OnTriggerExit2D(Collider2D in_object) 
    { 
    	if (this.isActivatingCollider) 
		{ 
			// handle point
			if (in_object.gameObject.tag == "One" && in_object.gameObject == this.collidedObject) 
			{ 
				Debug.Log("exit point");   
				this.collidedObject = null; 
				this.isLinkable = false; 
			} 
		} 
    } 

    /// <summary>
    /// Every call drops the target and link flag, so each switch starts with no contact.
    /// </summary>
    public void OnOffDetector(bool in_isOn, GameObject in_registeredObject) 
    { 
    	this.gameObject.GetComponent<BoxCollider2D>().enabled = in_isOn; 
    	this.registeredObject = in_registeredObject; 
		this.collidedObject = null;
    	this.isActivatingCollider = in_isOn; 
    	this.isLinkable = false; 
    }
}
