/*
 * Acts as a slot that accepts dropped ball objects up to MaxSlotCount. OnDrop reparents and
 * positions the ball, and for an answer slot it checks the ball's number and colour against
 * AnsValue and AnsColor. Update recounts children each frame to set isFullyOccupied, and clears
 * isValueMatch whenever an answer slot is not full.
 */
using UnityEngine;

public class P17_CustomDropSurface_MagicMix : MonoBehaviour {

    //For Answer Usage
    //Answer Box Checks (isAnswerSlot and isValueMatch)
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
        //IndividualBall Script
        if (!isFullyOccupied)
        {
            P17_IndividualBallController_MagicMix d = dropped.GetComponent<P17_IndividualBallController_MagicMix>();
            if (d == null) return;

            dropped.transform.SetParent(this.gameObject.transform);
            dropped.transform.position = this.gameObject.transform.position + new Vector3(0f, 0f, -1f);

            UIGrid grid = this.gameObject.GetComponent<UIGrid>();
            if (grid != null) grid.Reposition();

            if (isAnswerSlot)
            {
                // The ball's first child label must hold a whole number, or int.Parse throws; only
                // the last dropped ball sets the match.
                if (int.Parse(dropped.transform.GetChild(0).GetComponent<UILabel>().text) == AnsValue && dropped.GetComponent<P17_IndividualBallController_MagicMix>().currentColor.ToString() == AnsColor)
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

            // CurrentOccupiedSlot was counted in the last Update, so the ball just added is
            // counted from the next frame.
            if (CurrentOccupiedSlot == MaxSlotCount)
            {
                isFullyOccupied = true;
            }
        }
    }

    void Start()
    {

    }

    void Update()
    {
        CurrentOccupiedSlot = this.gameObject.transform.childCount;

        // With more children than MaxSlotCount, neither branch runs and isFullyOccupied keeps its
        // value.
        if (CurrentOccupiedSlot < MaxSlotCount)
        {
            isFullyOccupied = false;
        }else if (CurrentOccupiedSlot == MaxSlotCount)
        {
            isFullyOccupied = true;
        }

        if (isAnswerSlot)
        {
            if (isFullyOccupied == false)
            {
                isValueMatch = false;
            }
        }
    }
}
