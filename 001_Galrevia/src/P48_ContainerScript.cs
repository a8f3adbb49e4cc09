/*
 * Weighs the objects resting in a container and turns a meter needle to match. While the collider
 * is switched on, trigger enter and exit events add and remove objects tagged "One", and each
 * physics step sums their masses and eases the needle toward the matching angle.
 * OnOffIsActivatedCollider enables tracking and sets the capacity. Other callers can drop objects,
 * reset the meter, or play a short dip-and-return tween on the container.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class P48_ContainerScript : MonoBehaviour
{
    public bool isActivatedCollider;
    public GameObject meterNeedleObject;
    public int maxWeight;
    public int currentLoadMass;

    bool isRotatingNeedle;
    public float targetNeedleAngle;
    public float currentNeedleAngle;

    /// <summary>
    /// Captured once in Start, and the up-down tween returns to this height.
    /// </summary>
    Vector3 initialContainerPosition; // after TweenPosition test 

    List<GameObject> loadObjectList = new List<GameObject>();

    // Start is called before the first frame update
    void Start()
    {
        initialContainerPosition = gameObject.transform.localPosition; // after TweenPosition test 
    }

    void FixedUpdate()
    {
        if (isActivatedCollider)
        {
            currentLoadMass = 0;
            // Loops over a copy so that destroyed objects can be removed from the real list during
            // the loop.
            foreach (GameObject loadObject in new List<GameObject>(loadObjectList))
            {
                if (loadObject == null)
                {
                    loadObjectList.Remove(loadObject);
                }

                else
                {
                    // Each tracked object is read through its P48_LoadScript component to get its
                    // mass.
                    currentLoadMass += loadObject.GetComponent<P48_LoadScript>().loadMass;
                }

            }

            if (currentLoadMass <= maxWeight)
            {
                // Integer math maps mass onto 0..180 before the float store. For example, 1 of 7
                // gives 180/7 = 25, truncated. Negating it turns the needle clockwise.
                targetNeedleAngle = currentLoadMass * 180 / maxWeight;
                targetNeedleAngle = -targetNeedleAngle;

                Quaternion initialQuaternion = meterNeedleObject.transform.localRotation;
                Quaternion targetQuaternion = Quaternion.Euler(0f, 0f, targetNeedleAngle);
                // Slerp covers only a fraction of the gap on each step, so the needle eases toward
                // its target instead of snapping.
                meterNeedleObject.transform.localRotation = Quaternion.Slerp(initialQuaternion, targetQuaternion, 5f * Time.deltaTime);
            }

            else if (currentLoadMass > maxWeight)
            {
                Quaternion initialQuaternion = meterNeedleObject.transform.localRotation;
                // Overload sends the needle past full scale, toward -200 degrees.
                Quaternion targetQuaternion = Quaternion.Euler(0f, 0f, -200f);
                meterNeedleObject.transform.localRotation = Quaternion.Slerp(initialQuaternion, targetQuaternion, 5f * Time.deltaTime);
            }


        }
    }

    void OnTriggerEnter2D(Collider2D in_collider)//대상C 최초 충돌 순간 처음 한번 실행
    {

        if (isActivatedCollider && in_collider.gameObject.tag == "One")
        {
            // There is no duplicate check, so an object that enters again while still listed is
            // added and summed once more.
            loadObjectList.Add(in_collider.gameObject);
        }


    }
    void OnTriggerStay2D(Collider2D in_collider)//대상C 에 충돌하는동안 if문이 성립할때마다 실행
    {

    }

    void OnTriggerExit2D(Collider2D in_collider)//대상D 에 충돌이 끝나면 처음 한번 실행
    {

        if (isActivatedCollider && in_collider.gameObject.tag == "One")
        {

            if (loadObjectList.Contains(in_collider.gameObject))
            {
                loadObjectList.Remove(in_collider.gameObject);
            }
        }


    }

    public void OnOffIsActivatedCollider(bool in_isOn, int in_maxWeight)
    {
        // Empties the tracked list so each activation starts with no load.
        loadObjectList.Clear();
        loadObjectList = new List<GameObject>();

        isActivatedCollider = in_isOn;
        maxWeight = in_maxWeight;
    }



    public void RemoveLoadObjectFromList(GameObject in_loadObject)
    {
        Debug.Log("remove a load");
        if (loadObjectList.Contains(in_loadObject))
        {
            loadObjectList.Remove(in_loadObject);
        }
    }

    /// <summary>
    /// Snaps the needle straight back to zero instead of easing it.
    /// </summary>
    public void ResetLoadObjectList()
    {
        loadObjectList.Clear();
        loadObjectList = new List<GameObject>();
        currentLoadMass = 0;

        Quaternion targetQuaternion = Quaternion.Euler(0f, 0f, 0f);
        meterNeedleObject.transform.localRotation = targetQuaternion;
    }

    public void PlayContainerUpDownAnimation()
    {
        // Stopping earlier runs first keeps repeated calls from interleaving their waits.
        StopAllCoroutines();
        StartCoroutine(StartContainerUpDownAnimation());

    }

    IEnumerator StartContainerUpDownAnimation()
    {
        yield return new WaitForSeconds(0.1f);
        // Dips 30 units below the stored height and then rises back, with x and z set to 0.
        TweenPosition.Begin(gameObject, 0.2f, new Vector3(0f, initialContainerPosition.y - 30f, 0f));

        yield return new WaitForSeconds(0.2f);
        TweenPosition.Begin(gameObject, 0.1f, new Vector3(0f, initialContainerPosition.y, 0f));


    }
}
