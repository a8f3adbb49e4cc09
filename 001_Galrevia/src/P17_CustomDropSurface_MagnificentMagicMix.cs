using UnityEngine;

public class P17_CustomDropSurface_MagnificentMagicMix : MonoBehaviour
{
    //Occupy-ness Evaluation
    public bool isFullyOccupied;
    public int MaxSlotCount = 2;
    [HideInInspector]
    public int CurrentOccupiedSlot;

    //If it is answer slot
    public bool isAnswerSlot;
    public string AnsColor;
    public int AnsValue;
    public bool isValueMatch;

    public void OnDrop(GameObject dropped)
    {
        if (!isFullyOccupied)
        {
            //Get Component Script
            //dropped is what you grabed
            P17_IndividualBallController_MagnificentMagicMix CardID = dropped.GetComponent<P17_IndividualBallController_MagnificentMagicMix>();

            // Anything without the ball script is ignored and keeps its place.
            if (CardID == null)//This is to check whether the dragged item has the required script attached. The script contains all the valued I assigned in earlier part
                return;

            dropped.transform.SetParent(gameObject.transform);
            dropped.transform.position = gameObject.transform.position + new Vector3(0, 0, -1);

            UIGrid grid = gameObject.GetComponent<UIGrid>();

            if (grid != null)
            {
                grid.Reposition();
            }

            if (isAnswerSlot)
            {
                //Simple AnsChecking System
                if (int.Parse(dropped.transform.GetChild(0).GetComponent<UILabel>().text) == AnsValue && dropped.GetComponent<P17_IndividualBallController_MagnificentMagicMix>().currentColor.ToString() == AnsColor)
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
               
            //Stop accepting more object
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
        //check is it fully occupied?
        CurrentOccupiedSlot = gameObject.transform.childCount;
        // Occupancy is recounted from the child count every frame, so balls dragged out free the
        // slot again.
        if (CurrentOccupiedSlot < MaxSlotCount)
        {
            isFullyOccupied = false;
        }
        else if(CurrentOccupiedSlot == MaxSlotCount)
        {
            isFullyOccupied = true;
        }

        // An answer slot counts as matched only while full; any removal clears the match.
        if(isAnswerSlot && !isFullyOccupied) //if it is ans slot and the current Occupied slot is not fully occupied, then make is always not match
        {
            isValueMatch = false;
        }
    }
}
