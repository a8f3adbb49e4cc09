/*
 * A dragged shape that shows one answer shape and remembers the question slot it is over. Only
 * colliders tagged "One" count as slots. FillShapeIntoSlot passes the answer to that slot's
 * P22_SlotColliderScript_315_AL and then forgets the slot.
 */
using UnityEngine;

public class P22_DraggedTriggerScript_315_AL : MonoBehaviour 
{
	public GameObject answerCone;
	public GameObject answerCube;
	public GameObject answerCylinder;
	public GameObject answerCuboid;

	public GameObject collidedObject;

	// Use this for initialization
	void Start () 
	{
		
	}

	void OnTriggerEnter2D(Collider2D in_collider)
	{
		// A later slot entry overwrites the stored one, so the most recently entered slot is the
		// one that gets filled.
		if(in_collider.gameObject.tag == "One")
		{
			Debug.Log("detect question slot");
			collidedObject = in_collider.gameObject;
		}
	}

	void OnTriggerExit2D(Collider2D in_collider)
	{
		if(collidedObject != null)
		{
			// Leaving some other collider keeps the stored slot.
			if(in_collider.gameObject == collidedObject)
				collidedObject = null;
		}
	}

	//public functions
	public void SetUpDraggedObject(P22_GameManager_315_AL.ShapeType in_userAnswer)
	{
		// Hiding everything first leaves exactly one shape showing. An unmatched type leaves none
		// showing.
		OffAllShapes();

		switch(in_userAnswer)
		{
		case P22_GameManager_315_AL.ShapeType.CONE:
			answerCone.SetActive(true);
			break;
			
		case P22_GameManager_315_AL.ShapeType.CUBE:
			answerCube.SetActive(true);
			break;
			
		case P22_GameManager_315_AL.ShapeType.CYLINDER:
			answerCylinder.SetActive(true);
			break;
			
		case P22_GameManager_315_AL.ShapeType.CUBOID:
			answerCuboid.SetActive(true);
			break;
			
		default:
			Debug.Log("error on set up dragged object: " + in_userAnswer.ToString());
			break;
		}
	}

	public void FillShapeIntoSlot(P22_GameManager_315_AL.ShapeType in_userAnswer)
	{
		// Requires a stored slot; with collidedObject null, reading its name throws.
		Debug.Log("fill in shape " + in_userAnswer.ToString() + " to " + collidedObject.name);
		collidedObject.GetComponent<P22_SlotColliderScript_315_AL>().RegisterUserAnswer(in_userAnswer);

		// Cleared so the same slot is not filled again until the shape re-enters it.
		collidedObject = null;
	}

	//functions
	void OffAllShapes()
	{
		answerCone.SetActive(false);
		answerCube.SetActive(false);
		answerCylinder.SetActive(false);
		answerCuboid.SetActive(false);
	}
}
