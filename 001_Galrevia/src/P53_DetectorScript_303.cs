/*
 * Watches for a second trigger tagged "Two" to enter while it is armed with a starting trigger,
 * then asks P53_GameManager_303 to add or remove the link between the two, or to destroy the line
 * being drawn when they can't link. OnOffDetector must arm it first by enabling the collider and
 * setting the starting trigger.
 */
using UnityEngine;

public class P53_DetectorScript_303 : MonoBehaviour
{
    public GameObject initialTrigger;
    public GameObject collidedObject;

    public bool isActivatingCollider;

    public bool isLinkable;

    public P53_GameManager_303 gameManager303;

    private void OnTriggerEnter2D(Collider2D in_object)
    {
        if (isActivatingCollider)
        {
            if (in_object.gameObject.tag == "Two")
            {
                // The comparison is by name, so the starting trigger and any trigger with the same
                // name are ignored.
                if (in_object.gameObject.name != initialTrigger.name)
                {
                    Debug.Log("is touching point: " + in_object.gameObject.name + ", registeredObject: " + initialTrigger.name);


                    collidedObject = in_object.gameObject;
                    isLinkable = CheckIsLinkable(initialTrigger, collidedObject);

                    if (isLinkable)
                    {
                        gameManager303.AddOrRemoveTrigger(initialTrigger, collidedObject);
                    }
                    else
                    {
                        gameManager303.DestroyCurrentLineObject();
                    }
                }
            }

        }
    }

    private void OnTriggerExit2D(Collider2D in_object)
    {
        if (isActivatingCollider)
        {
            if (in_object.gameObject.tag == "Two")
            {
                // Only leaving the trigger that was last entered clears it, so crossing a
                // different trigger leaves the touch in place.
                if (in_object.gameObject == collidedObject)
                {
                    Debug.Log("exit point");
                    collidedObject = null;
                    isLinkable = false;
                }

            }

        }
    }

    /// <summary>
    /// Every call forgets the previous touch, so a new line starts with nothing linkable.
    /// </summary>
    public void OnOffDetector(bool in_isOn , GameObject in_initialTrigger)
    {
        gameObject.GetComponent<BoxCollider2D>().enabled = in_isOn;
        initialTrigger = in_initialTrigger;
        collidedObject = null;

        isActivatingCollider = in_isOn;
        isLinkable = false;
    }


    /// <summary>
    /// Two dots link when they are neighbours, diagonals included: dots at (2,3) and (3,4) give
    /// deltaX 1 and deltaY 1, which passes. A dot and an arrow link only at the same column and
    /// row. Any other pair, such as two arrows, fails.
    /// </summary>
    private bool CheckIsLinkable(GameObject in_previousTrigger, GameObject in_targetTrigger)
    {
        bool isOk = false;

        P53_TriggerScript_303 previousTriggerClass = in_previousTrigger.GetComponent<P53_TriggerScript_303>();
        P53_TriggerScript_303 targetTriggerClass = in_targetTrigger.GetComponent<P53_TriggerScript_303>();

        int deltaX = Mathf.Abs(targetTriggerClass.columnX - previousTriggerClass.columnX);
        int deltaY = Mathf.Abs(targetTriggerClass.rowY - previousTriggerClass.rowY);

        Debug.Log("check is linkable, x: " + deltaX + ", y: " + deltaY);

        if (previousTriggerClass.isDot && targetTriggerClass.isDot)
        {
            if (deltaX <=1 && deltaY <=1)
            {
                isOk = true;
            }
        }
        else if (previousTriggerClass.isDot && targetTriggerClass.isArrow)
        {
            if (previousTriggerClass.columnX == targetTriggerClass.columnX && previousTriggerClass.rowY == targetTriggerClass.rowY)
            {
                isOk = true;
            }

        }
        else if (previousTriggerClass.isArrow && targetTriggerClass.isDot)
        {
            if (previousTriggerClass.columnX == targetTriggerClass.columnX && previousTriggerClass.rowY == targetTriggerClass.rowY)
            {
                isOk = true;
            }
        }

        return isOk;
    }
}
