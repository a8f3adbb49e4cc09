/*
 * Lets a number piece be dragged onto the manager's slots in rows 3, 4 and 5, and writes its label
 * text into a free slot it is dropped on. Start records where the piece rests. OnPress handles
 * both press and release: each call starts the rice particle, clears manager.reset and replays the
 * plate animation, and only a release tests the slots. Filling a slot sets its manager flag, which
 * blocks other drops there until SushiplierEraseNum clears it. After every release the piece goes
 * back to its resting position.
 */
using UnityEngine;


public class MultiplicatorDrag : MonoBehaviour {

	/// <summary>
	/// This is shared state. It holds the slot transforms (Row…), their labels (row…), the occupied
	/// flags (boolRow…) and the reset flag, which this script and SushiplierEraseNum both read and
	/// write.
	/// </summary>
	public SushiplierManager manager;
	public GameObject RiceDropParticle;
	public Vector3 defaultpos;
	/// <summary>
	/// Holds the text that is copied into a slot when a drop succeeds.
	/// </summary>
	public UILabel childlabel;

	public int selfint;


	// Use this for initialization
	void Start () 
	{
		// This is the world position, which is the same space OnPress uses for its distance checks
		// and for snapping back.
		defaultpos = this.transform.position;
	}


	void OnPress (bool isPressed)
	{
		// This runs on press and on release. On release the particle is switched off again just
		// below, so it is only visible while the piece is held.
		RiceDropParticle.SetActive (true);
		// SushiplierEraseNum updates its erasable flag only while reset is true, so pressing any
		// piece freezes each slot's erasable state at its current value.
		manager.reset = false;
		manager.plateanim.Play ("New State");
		// Only a release tries to place the piece. A press just runs the effects above.
		if (isPressed == false) 
		{
			RiceDropParticle.SetActive (false);
			// Compares the distance on x and y only, ignoring z, against 0.07. For example, with
			// the piece at (0.50, 0.20) and the slot at (0.53, 0.24), the distance is sqrt(0.0009
			// + 0.0016) = 0.05, so it matches. With the slot at (0.56, 0.28) it is 0.1, so it does
			// not. The slot must also be free.
			if (Mathf.Sqrt ((transform.position.x - manager.Row3_1.transform.position.x) * 
				(transform.position.x - manager.Row3_1.transform.position.x) + (transform.position.y - manager.Row3_1.transform.position.y) 
				* (transform.position.y - manager.Row3_1.transform.position.y)) <= 0.07f 
				&& manager.boolRow3_1 == false) 
			{
				manager.row3_1.text=childlabel.text;
				// The piece snaps back here, so every later check measures from defaultpos and not
				// from the drop point. A second slot is filled only if defaultpos itself is within
				// 0.07 of that slot.
				this.transform.position = defaultpos;
				// Marks the slot as taken. Another drop cannot overwrite it until an erase sets
				// the flag back to false.
				manager.boolRow3_1 = true;
			}
			// The checks run in a fixed order, row 3 first and then ones to higher places, so when
			// two free slots are both in reach, the earlier one gets the text.
			if (Mathf.Sqrt ((transform.position.x - manager.Row3_10.transform.position.x) * 
				(transform.position.x - manager.Row3_10.transform.position.x) + (transform.position.y - manager.Row3_10.transform.position.y) 
					* (transform.position.y - manager.Row3_10.transform.position.y)) <= 0.07f 
				&& manager.boolRow3_10 == false) 
			{
				manager.row3_10.text=childlabel.text;
				this.transform.position = defaultpos;
				manager.boolRow3_10 = true;
			}
			if (Mathf.Sqrt ((transform.position.x - manager.Row3_100.transform.position.x) * 
				(transform.position.x - manager.Row3_100.transform.position.x) + (transform.position.y - manager.Row3_100.transform.position.y) 
					* (transform.position.y - manager.Row3_100.transform.position.y)) <= 0.07f 
				&& manager.boolRow3_100 == false) 
			{
				manager.row3_100.text=childlabel.text;
				this.transform.position = defaultpos;
				manager.boolRow3_100 = true;
			}
			if (Mathf.Sqrt ((transform.position.x - manager.Row3_1000.transform.position.x) * 
				(transform.position.x - manager.Row3_1000.transform.position.x) + (transform.position.y - manager.Row3_1000.transform.position.y) 
					* (transform.position.y - manager.Row3_1000.transform.position.y)) <= 0.07f 
				&& manager.boolRow3_1000 == false) 
			{
				manager.row3_1000.text=childlabel.text;
				this.transform.position = defaultpos;
				manager.boolRow3_1000 = true;
			}
			if (Mathf.Sqrt ((transform.position.x - manager.Row3_10000.transform.position.x) * 
				(transform.position.x - manager.Row3_10000.transform.position.x) + (transform.position.y - manager.Row3_10000.transform.position.y) 
					* (transform.position.y - manager.Row3_10000.transform.position.y)) <= 0.07f 
				&& manager.boolRow3_10000 == false) 
			{
				manager.row3_10000.text=childlabel.text;
				this.transform.position = defaultpos;
				manager.boolRow3_10000 = true;
			}



			// Row 3 has five slots, up to the 10000 place. Rows 4 and 5 each have a sixth slot at
			// the 100000 place.
			if (Mathf.Sqrt ((transform.position.x - manager.Row4_1.transform.position.x) * 
				(transform.position.x - manager.Row4_1.transform.position.x) + (transform.position.y - manager.Row4_1.transform.position.y) 
					* (transform.position.y - manager.Row4_1.transform.position.y)) <= 0.07f 
				&& manager.boolRow4_1 == false) 
			{
				manager.row4_1.text=childlabel.text;
				this.transform.position = defaultpos;
				manager.boolRow4_1 = true;
			}
			if (Mathf.Sqrt ((transform.position.x - manager.Row4_10.transform.position.x) * 
				(transform.position.x - manager.Row4_10.transform.position.x) + (transform.position.y - manager.Row4_10.transform.position.y) 
					* (transform.position.y - manager.Row4_10.transform.position.y)) <= 0.07f 
				&& manager.boolRow4_10 == false) 
			{
				manager.row4_10.text=childlabel.text;
				this.transform.position = defaultpos;
				manager.boolRow4_10 = true;
			}
			if (Mathf.Sqrt ((transform.position.x - manager.Row4_100.transform.position.x) * 
				(transform.position.x - manager.Row4_100.transform.position.x) + (transform.position.y - manager.Row4_100.transform.position.y) 
					* (transform.position.y - manager.Row4_100.transform.position.y)) <= 0.07f 
				&& manager.boolRow4_100 == false) 
			{
				manager.row4_100.text=childlabel.text;
				this.transform.position = defaultpos;
				manager.boolRow4_100 = true;
			}
			if (Mathf.Sqrt ((transform.position.x - manager.Row4_1000.transform.position.x) * 
				(transform.position.x - manager.Row4_1000.transform.position.x) + (transform.position.y - manager.Row4_1000.transform.position.y) 
					* (transform.position.y - manager.Row4_1000.transform.position.y)) <= 0.07f 
				&& manager.boolRow4_1000 == false) 
			{
				manager.row4_1000.text=childlabel.text;
				this.transform.position = defaultpos;
				manager.boolRow4_1000 = true;
			}
			if (Mathf.Sqrt ((transform.position.x - manager.Row4_10000.transform.position.x) * 
				(transform.position.x - manager.Row4_10000.transform.position.x) + (transform.position.y - manager.Row4_10000.transform.position.y) 
					* (transform.position.y - manager.Row4_10000.transform.position.y)) <= 0.07f 
				&& manager.boolRow4_10000 == false) 
			{
				manager.row4_10000.text=childlabel.text;
				this.transform.position = defaultpos;
				manager.boolRow4_10000 = true;
			}
			if (Mathf.Sqrt ((transform.position.x - manager.Row4_100000.transform.position.x) * 
				(transform.position.x - manager.Row4_100000.transform.position.x) + (transform.position.y - manager.Row4_100000.transform.position.y) 
					* (transform.position.y - manager.Row4_100000.transform.position.y)) <= 0.07f 
				&& manager.boolRow4_100000 == false) 
			{
				manager.row4_100000.text=childlabel.text;
				this.transform.position = defaultpos;
				manager.boolRow4_100000 = true;
			}


			// Row 5 uses the same radius and free-slot test as rows 3 and 4.
			if (Mathf.Sqrt ((transform.position.x - manager.Row5_1.transform.position.x) * 
				(transform.position.x - manager.Row5_1.transform.position.x) + (transform.position.y - manager.Row5_1.transform.position.y) 
					* (transform.position.y - manager.Row5_1.transform.position.y)) <= 0.07f 
				&& manager.boolRow5_1 == false) 
			{
				manager.row5_1.text=childlabel.text;
				this.transform.position = defaultpos;
				manager.boolRow5_1 = true;
			}
			if (Mathf.Sqrt ((transform.position.x - manager.Row5_10.transform.position.x) * 
				(transform.position.x - manager.Row5_10.transform.position.x) + (transform.position.y - manager.Row5_10.transform.position.y) 
					* (transform.position.y - manager.Row5_10.transform.position.y)) <= 0.07f 
				&& manager.boolRow5_10 == false) 
			{
				manager.row5_10.text=childlabel.text;
				this.transform.position = defaultpos;
				manager.boolRow5_10 = true;
			}
			if (Mathf.Sqrt ((transform.position.x - manager.Row5_100.transform.position.x) * 
				(transform.position.x - manager.Row5_100.transform.position.x) + (transform.position.y - manager.Row5_100.transform.position.y) 
					* (transform.position.y - manager.Row5_100.transform.position.y)) <= 0.07f 
				&& manager.boolRow5_100 == false) 
			{
				manager.row5_100.text=childlabel.text;
				this.transform.position = defaultpos;
				manager.boolRow5_100 = true;
			}
			if (Mathf.Sqrt ((transform.position.x - manager.Row5_1000.transform.position.x) * 
				(transform.position.x - manager.Row5_1000.transform.position.x) + (transform.position.y - manager.Row5_1000.transform.position.y) 
					* (transform.position.y - manager.Row5_1000.transform.position.y)) <= 0.07f 
				&& manager.boolRow5_1000 == false) 
			{
				manager.row5_1000.text=childlabel.text;
				this.transform.position = defaultpos;
				manager.boolRow5_1000 = true;
			}
			if (Mathf.Sqrt ((transform.position.x - manager.Row5_10000.transform.position.x) * 
				(transform.position.x - manager.Row5_10000.transform.position.x) + (transform.position.y - manager.Row5_10000.transform.position.y) 
					* (transform.position.y - manager.Row5_10000.transform.position.y)) <= 0.07f 
				&& manager.boolRow5_10000 == false) 
			{
				manager.row5_10000.text=childlabel.text;
				this.transform.position = defaultpos;
				manager.boolRow5_10000 = true;
			}
			if (Mathf.Sqrt ((transform.position.x - manager.Row5_100000.transform.position.x) * 
				(transform.position.x - manager.Row5_100000.transform.position.x) + (transform.position.y - manager.Row5_100000.transform.position.y) 
					* (transform.position.y - manager.Row5_100000.transform.position.y)) <= 0.07f 
				&& manager.boolRow5_100000 == false) 
			{
				manager.row5_100000.text=childlabel.text;
				this.transform.position = defaultpos;
				manager.boolRow5_100000 = true;
			}






			// Returns the piece to rest even when no slot matched, so a missed drop leaves nothing
			// on the board.
			this.transform.position = defaultpos;
		}
	}


	void Update () 
	{
		
	}
}
