/*
 * Weighs the tagged loads that sit inside this container's 2D trigger and turns a meter needle to
 * show the total. While the collider is activated, trigger enter and exit events keep a list of
 * load objects, and each physics step sums their masses and eases the needle toward an angle
 * proportional to that sum. OnOffIsActivatedCollider must run first to switch counting on and set
 * the capacity the angle is scaled by. A separate coroutine bounces the container down and back
 * up.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P48_ContainerScript_246_AL : MonoBehaviour
{
    //***collider list(stack in the container)
    private List<GameObject> loadObjectList = new List<GameObject>();
    //***bool is activate collider
    public bool isActivatedCollider = false;
    //***meter needle object
    public GameObject meterNeedleObject;
    //***init max weight
    public int maxWeight = 0;
    //***current mass
    public int currentLoadMass = 0;

    //***is rotation meter
    private bool isRotatingNeedle = false;
    //***target angle
    public float targetNeedleAngle = 0;
    //***current angle
    public float currentNeedleAngle = 0;
    //***init transform.position
    private Vector3 initialContainerPosition;


    // Use this for initialization
    void Start()
    {
        // Cached once so every bounce returns to the original height, not to a point mid-tween.
        initialContainerPosition = this.gameObject.transform.localPosition;
    }

    void FixedUpdate()
    {
        if (isActivatedCollider == true)
        {
            //***reset load Mass
            currentLoadMass = 0;

            // Iterating a copy lets entries be removed from the real list inside the loop.
            foreach (GameObject loadObject in loadObjectList.ToArray())
            {
                // Destroyed Unity objects compare equal to null, so loads destroyed while inside
                // are pruned here.
                if (loadObject == null)
                {
                    loadObjectList.Remove(loadObject);
                }
                else
                {
                    // Every listed object is expected to carry a load script.
                    currentLoadMass += loadObject.GetComponent<P48_LoadScript_246_AL>().loadMass;
                }
                
            }
            //***recount targetNeedleAngle
            if (currentLoadMass <= maxWeight)
            {
                // Integer division before the float assignment, so fractions truncate: mass 30 of
                // 100 gives 5400/100 = 54, mass 1 of 7 gives 180/7 = 25.
                targetNeedleAngle = (currentLoadMass * 180) / maxWeight;
                targetNeedleAngle = -targetNeedleAngle;

                Quaternion from2 = meterNeedleObject.transform.localRotation;
                Quaternion to2 = Quaternion.Euler(0f, 0f, targetNeedleAngle); 
                // In FixedUpdate Time.deltaTime is the fixed step, so each step covers a fixed
                // share of the remaining turn, easing in rather than snapping.
                meterNeedleObject.transform.localRotation = Quaternion.Slerp(from2, to2, 5 * Time.deltaTime);

            }
            else if(currentLoadMass > maxWeight)
            {
                //***over max weight
                Quaternion from2 = meterNeedleObject.transform.localRotation;
                // Past full scale (-180) so overload reads beyond the dial's end.
                Quaternion to2 = Quaternion.Euler(0f, 0f, -200);
                meterNeedleObject.transform.localRotation = Quaternion.Slerp(from2, to2, 5 * Time.deltaTime);
            }
        }

    }


    //***Add load to list
    private void OnTriggerEnter2D(Collider2D in_collider)
    {
        if (isActivatedCollider == true)
        {
            // Only objects tagged "One" count as loads.
            if (in_collider.gameObject.tag == "One")
            {
                loadObjectList.Add(in_collider.gameObject);
            }
        } 
    }

    private void OnTriggerStay2D(Collider2D in_collider)
    {

    }


    //***Remove load from list
    private void OnTriggerExit2D(Collider2D in_collider)
    {
        if (isActivatedCollider == true)
        {
            if (in_collider.gameObject.tag == "One" && loadObjectList.Contains(in_collider.gameObject))
            {
                loadObjectList.Remove(in_collider.gameObject);
            }
        } 
    }


    //***On or off is activated collider
    public void OnOffIsActivatedCollider(bool in_isOn, int in_maxWeight)
    {
        // Loads already inside are not re-added until they exit and enter again.
        loadObjectList.Clear();
        //***init new list
        loadObjectList = new List<GameObject>();
        isActivatedCollider = in_isOn;
        maxWeight = in_maxWeight;
    }


    //***remove load object from list
    public void RemoveLoadObjectFromList(GameObject in_loadObject)
    {

        Debug.Log("remove a load");

        if (loadObjectList.Contains(in_loadObject))
        {
            loadObjectList.Remove(in_loadObject); 
        }
    }

    //***Clear load object list and reset project
    public void ResetLoadObjectList()
    {
        //***list
        loadObjectList.Clear();
        loadObjectList = new List<GameObject>();
        //***load mass
        currentLoadMass = 0;
        //***meter 
        Quaternion rotation = Quaternion.Euler(0f, 0f, 0f);
        // Snaps the needle at once instead of easing back.
        meterNeedleObject.transform.localRotation = rotation;
    }

    //***Play container up down animation
    public void PlayContainerUpDownAnimation()
    {
        // Cancels a bounce in progress so repeated calls restart it.
        StopAllCoroutines();
        StartCoroutine(StartContainerUpDownAnimation());
    }
    //***enumurator up down
    private IEnumerator StartContainerUpDownAnimation()
    {
        yield return new WaitForSeconds(0.1f);
        // Drops 30 units below the cached height over 0.2 seconds; x and z are set to 0.
        TweenPosition.Begin(this.gameObject, 0.2f, new Vector3(0f, initialContainerPosition.y - 30f, 0f));

        yield return new WaitForSeconds(0.2f);
        TweenPosition.Begin(this.gameObject, 0.1f, new Vector3(0f, initialContainerPosition.y, 0));
    }
}
