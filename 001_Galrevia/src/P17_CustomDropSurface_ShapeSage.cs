/*
 * Accepts dropped balls into a slot with a child limit and, for answer slots, records whether the
 * dropped ball matches the expected shape and color. OnDrop parents and places the ball, then
 * checks the match. Update recounts children every frame to keep the full flag current, and it
 * clears an answer slot's match whenever the slot is not full.
 */
using UnityEngine;
using UnityEngine.Events;

public class P17_CustomDropSurface_ShapeSage : MonoBehaviour
{
    public bool isFullyOccupied;
    [HideInInspector]
    public int CurrentOccupiedSlot;
    public int MaxSlotCount = 2;

    public bool isAnswerSlot;
    public string AnsColor;
    public int AnsValue;

    public bool isValueMatch;

    public void OnDrop(GameObject dropped)
    {
        if (isFullyOccupied == false)
        {
            // Objects without the ball component are ignored and are not reparented.
            P17_IndividualBallController_ShapeSage item = dropped.GetComponent<P17_IndividualBallController_ShapeSage>();
            if (item == null) return;

            //Transfer the new parent to Box
            dropped.transform.SetParent(gameObject.transform);


            //Make it sit exactly in the Box's position(No offset)
            dropped.transform.position = gameObject.transform.position + new Vector3(0, 0, -1F);

            //Repost item to make it stay in center
            UIGrid grid = gameObject.GetComponent<UIGrid>();
            if (grid != null)
                grid.Reposition();

            //Checking the Item's value
            if (isAnswerSlot)
            {
                // A match needs both the shape code to equal AnsValue and the color's string form
                // to equal AnsColor; if either differs, a miss is recorded.
                if (dropped.GetComponent<P17_IndividualBallController_ShapeSage>().ShapeCode == AnsValue && dropped.GetComponent<P17_IndividualBallController_ShapeSage>().currentColor.ToString() == AnsColor)
                {
                    Debug.Log(gameObject.name + "'s Ans Match!");
                    isValueMatch = true;
                }
                else
                {
                    Debug.Log("Wrong Match");
                    isValueMatch = false;
                }

            }

            if (CurrentOccupiedSlot == MaxSlotCount)
            {
                isFullyOccupied = true;
            }

        }


    }

    void Start()
    {

    }

    private void Update()
    {
        // Every child counts toward occupancy. With MaxSlotCount 2 and three children, neither
        // branch runs and isFullyOccupied keeps its last value.
        CurrentOccupiedSlot = gameObject.transform.childCount;

        if (CurrentOccupiedSlot < MaxSlotCount)
        {
            isFullyOccupied = false;
        }
        else if (CurrentOccupiedSlot == MaxSlotCount)
        {
            isFullyOccupied = true;
        }

        if (isAnswerSlot && isFullyOccupied == false)
        {
            isValueMatch = false;
        }

    }
}
