/*
 * Keeps a slot's string identifier and integer value; SetSlotID replaces the identifier.
 */
using UnityEngine;

public class FoodSlotScript : MonoBehaviour
{

    public string slotID;
    public int slotValue;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetSlotID(string in_ID)
    {
        slotID = in_ID;
    }
}
