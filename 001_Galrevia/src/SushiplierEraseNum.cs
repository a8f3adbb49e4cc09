/*
 * Clears a filled slot on press when it is erasable, emptying its label and freeing the matching
 * occupied flag in the manager. Update recomputes erasable only while manager.reset is true.
 */
using UnityEngine;

public class SushiplierEraseNum : MonoBehaviour {

	public SushiplierManager manager;
	public UILabel childlabel;
	public bool erasable;
	/// <summary>
	/// The tens digit is the row (3, 4 or 5). The units digit is the place, from 0 for ones up to 5
	/// for 100000s.
	/// </summary>
	public int RowAndPlace;

	// Use this for initialization
	void Start () 
	{
		
	}

	void OnPress()
	{
		if (erasable == true)
		{
			// The label is cleared for any RowAndPlace. A code that matches none of the branches,
			// such as 35, frees no flag.
			childlabel.text=string.Empty;
			if (RowAndPlace == 30)
			{
				manager.boolRow3_1 = false;
			}
			if (RowAndPlace == 31)
			{
				manager.boolRow3_10 = false;
			}
			if (RowAndPlace == 32)
			{
				// Code 32 is row 3, place 2, which is the hundreds slot.
				manager.boolRow3_100 = false;
			}
			if (RowAndPlace == 33)
			{
				manager.boolRow3_1000 = false;
			}
			if (RowAndPlace == 34)
			{
				manager.boolRow3_10000 = false;
			}

			if (RowAndPlace == 40)
			{
				manager.boolRow4_1 = false;
			}
			if (RowAndPlace == 41)
			{
				manager.boolRow4_10 = false;
			}
			if (RowAndPlace == 42)
			{
				manager.boolRow4_100 = false;
			}
			if (RowAndPlace == 43)
			{
				manager.boolRow4_1000 = false;
			}
			if (RowAndPlace == 44)
			{
				manager.boolRow4_10000 = false;
			}
			if (RowAndPlace == 45)
			{
				manager.boolRow4_100000 = false;
			}

			if (RowAndPlace == 50)
			{
				manager.boolRow5_1 = false;
			}
			if (RowAndPlace == 51)
			{
				manager.boolRow5_10 = false;
			}
			if (RowAndPlace == 52)
			{
				manager.boolRow5_100 = false;
			}
			if (RowAndPlace == 53)
			{
				manager.boolRow5_1000 = false;
			}
			if (RowAndPlace == 54)
			{
				manager.boolRow5_10000 = false;
			}
			if (RowAndPlace == 55)
			{
				manager.boolRow5_100000 = false;
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Once MultiplicatorDrag sets reset to false, erasable keeps whatever value it had when
		// the label was last checked.
		if (manager.reset == true)
		{
			if (childlabel.text==string.Empty)
			{
				erasable = true;
			} 
			else
			{
				erasable = false;
			}
		}
	}
}
