/*
 * Acts as a slot that accepts dropped balls up to MaxSlotCount children. A drop onto a non-full
 * surface reparents the ball, places it one unit lower on z, and re-lays out any UIGrid. Answer
 * slots then compare the ball's label number and color name with AnsValue and AnsColor. Update
 * recomputes occupancy from the child count each frame and clears the match flag while an answer
 * slot is not full.
 */
using UnityEngine;

public class P17_CustomDropSurface : MonoBehaviour
{
    public bool isFullyOccupied;
    [HideInInspector] public int CurrentOccupiedSlot;
    public int MaxSlotCount = 2;

    public bool isAnswerSlot;
    public string AnsColor;
    public int AnsValue;
    public bool isValueMatch;
    public void OnDrop(GameObject dropped)
    {
        if(!isFullyOccupied)
        {
            P17_IndividualBallController DropCheck = dropped.GetComponent<P17_IndividualBallController>();
            if (DropCheck == null)
                return;
            dropped.transform.SetParent(this.gameObject.transform);
            dropped.transform.position = this.gameObject.transform.position + new Vector3 (0f,0f,-1f);
            UIGrid CurrentGrid = this.gameObject.GetComponent<UIGrid>();
            if (CurrentGrid != null)
                CurrentGrid.Reposition();
            if (isAnswerSlot)
            {
                // The number is read with int.Parse from the text of child 0's label, and the
                // color is compared by enum name; both must match to set isValueMatch.
                if(int.Parse(dropped.transform.GetChild(0).GetComponent<UILabel>().text) == AnsValue && dropped.GetComponent<P17_IndividualBallController>().currentColor.ToString() == AnsColor)
                {
                    Debug.Log(this.gameObject.name + "'s Ans Match!");
                    isValueMatch = true;
                }
                else
                {
                    Debug.Log("Wrong Match");
                    isValueMatch = false;
                }
            }
        }
        // CurrentOccupiedSlot is refreshed only in Update, so here it still holds the count from
        // before this drop.
        if (CurrentOccupiedSlot == MaxSlotCount)
            isFullyOccupied = true;
    }
	void Start ()
    {
	}
    void Update()
    {
        CurrentOccupiedSlot = this.gameObject.transform.childCount;
        if (CurrentOccupiedSlot < MaxSlotCount)
            isFullyOccupied = false;
        else if (CurrentOccupiedSlot == MaxSlotCount)
            isFullyOccupied = true;
        if (isAnswerSlot && !isFullyOccupied)
            isValueMatch = false;
    }
}
