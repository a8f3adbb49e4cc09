/*
 * Holds one slot's expected shape and the user's chosen shape, and sets isCorrect by comparing the
 * two. The question script sets the slot up, resets it and repositions it. RegisterUserAnswer also
 * forwards the answer to the linked display object.
 */
using UnityEngine;

public class P22_SlotColliderScript_315 : MonoBehaviour {
	public GameObject displayObject;

	public bool isOccupied = false;
	public bool isCorrect = false;

	public P22_GameManager_315.ShapeType answerShapeType;
	public P22_GameManager_315.ShapeType userShapeType;

	// Use this for initialization
	void Start () {
		
	}
	
	public void SetUpSlot(GameObject in_displayObject, P22_GameManager_315.ShapeType in_answerShapeType)
	{
		displayObject = in_displayObject;
		answerShapeType = in_answerShapeType;
		userShapeType = P22_GameManager_315.ShapeType.NONE;

		isOccupied = false;
		isCorrect = false;
	}

	/// <summary>
	/// Only the flags clear; answerShapeType and userShapeType keep their values.
	/// </summary>
	public void ResetSlot()
	{
		isOccupied = false;
		isCorrect = false;
	}

	/// <summary>
	/// SetUpSlot must run first so that displayObject is set. An answer of NONE counts as correct
	/// only when the slot's answer is also NONE.
	/// </summary>
	public void RegisterUserAnswer(P22_GameManager_315.ShapeType in_userShapeType)
	{
		userShapeType = in_userShapeType;
		displayObject.GetComponent<P22_DisplayObjectScript_315> ().OnUserAnswer (in_userShapeType);

		if (answerShapeType == in_userShapeType) {
			isCorrect = true;
		} else {
			isCorrect = false;
		}
			
		// Occupy no matter what the answer is correct or not
		isOccupied = true;
	}

	public void ResetSlotPosition(GameObject in_positionObject)
	{
		transform.gameObject.transform.localPosition = in_positionObject.transform.localPosition;
	}
}
