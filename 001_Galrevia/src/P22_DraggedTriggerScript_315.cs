/*
 * Lets a dragged shape remember which question slot it overlaps and shows the chosen shape on it.
 * The trigger callbacks keep collidedObject current. FillShapeIntoSlot passes the answer to that
 * slot's P22_SlotColliderScript_315 and then forgets the slot.
 */
using UnityEngine;

public class P22_DraggedTriggerScript_315 : MonoBehaviour
{
	public GameObject answerCone;
	public GameObject answerCube;
	public GameObject answerCylinder;
	public GameObject answerCuboid;

	/// <summary>
	/// Last overlapped object tagged "One", or null when none is overlapped.
	/// </summary>
	public GameObject collidedObject;

	void Start ()
	{
		
	}

	void OnTriggerEnter2D(Collider2D in_collider)
	{
		if (in_collider.gameObject.tag == "One")//question slot
		{
			Debug.Log("detect question slot");
			collidedObject = in_collider.gameObject;
		}
	}

	void OnTriggerExit2D(Collider2D in_collider)
	{
		// Only leaving the remembered slot clears it, so exiting some other collider keeps the
		// current slot.
		if (collidedObject != null && in_collider.gameObject == collidedObject)
		{
			collidedObject = null;
		}
	}

	public void SetUpDraggedObject(P22_GameManager_315.ShapeType in_userAnswer)
	{
		OffAllShapes();
		switch (in_userAnswer)
		{
			case P22_GameManager_315.ShapeType.CONE:
				answerCone.SetActive(true);
				break;
			case P22_GameManager_315.ShapeType.CUBE:
				answerCube.SetActive(true);
				break;
			case P22_GameManager_315.ShapeType.CYLINDER:
				answerCylinder.SetActive(true);
				break;
			case P22_GameManager_315.ShapeType.CUBOID:
				answerCuboid.SetActive(true);
				break;
			default:
				Debug.Log( "error on set up dragged object: " + in_userAnswer);
				break;
		}
	}

	/// <summary>
	/// Needs collidedObject set first, because with no overlapped slot it is null and the access
	/// throws.
	/// </summary>
	public void FillShapeIntoSlot(P22_GameManager_315.ShapeType in_userAnswer)
	{
		Debug.Log("fill in shape "+in_userAnswer+" to "+collidedObject.name);
		collidedObject.GetComponent<P22_SlotColliderScript_315>().RegisterUserAnswer(in_userAnswer);
		collidedObject = null;
	}

	void OffAllShapes()
	{
		answerCone.SetActive(false);
		answerCube.SetActive(false);
		answerCylinder.SetActive(false);
		answerCuboid.SetActive(false);
	}
}
