/*
 * Places a question shape under a chosen parent and animates answer shapes in by scale.
 * SetUpQuestionObject moves mainParent under the target and shows one question shape. OnUserAnswer
 * and ShowCorrectShape grow one answer shape from zero to full size with a 0.1-second TweenScale.
 * Answer shapes stay active and are hidden by zero scale, so every grow starts from nothing.
 */
using UnityEngine;

public class P22_DisplayObjectScript_315 : MonoBehaviour
{
	/// <summary>
	/// Root of all eight shapes; it is reparented under each question slot in turn.
	/// </summary>
	public GameObject mainParent;
	
	public GameObject questionCone;
	public GameObject questionCube;
	public GameObject questionCylinder;
	public GameObject questionCuboid;
	
	public GameObject answerCone;
	public GameObject answerCube;
	public GameObject answerCylinder;
	public GameObject answerCuboid;

	void Start ()
	{
		
	}

	/// <summary>
	/// Besides hiding the question shapes, this zeroes every answer shape, so nothing stays
	/// visible.
	/// </summary>
	void OffAllShapes()
	{
		questionCone.SetActive(false);
		questionCube.SetActive(false);
		questionCylinder.SetActive(false);
		questionCuboid.SetActive(false);

		ResetUserAnswer();
	}

	public void SetUpQuestionObject(GameObject in_targetParent, P22_GameManager_315.ShapeType in_shapeType)
	{
		mainParent.SetActive(true);
		OffAllShapes();
		// Local scale, position and rotation are reset after reparenting, so the shapes sit at the
		// new parent's origin whatever parent they had before.
		mainParent.transform.parent = in_targetParent.transform;
		mainParent.transform.localScale = Vector3.one;
		mainParent.transform.localPosition = Vector3.zero;
		mainParent.transform.localRotation = Quaternion.Euler(Vector3.zero);

		switch (in_shapeType)
		{
			case P22_GameManager_315.ShapeType.CONE:
				questionCone.SetActive(true);
				break;
			case P22_GameManager_315.ShapeType.CUBE:
				questionCube.SetActive(true);
				break;
			case P22_GameManager_315.ShapeType.CYLINDER:
				questionCylinder.SetActive(true);
				break;
			case P22_GameManager_315.ShapeType.CUBOID:
				questionCuboid.SetActive(true);
				break;
			default:
				// An unknown shape leaves every question shape hidden.
				Debug.Log( "error set up question object: " + in_shapeType);
				break;
		}
	}

	public void OnUserAnswer(P22_GameManager_315.ShapeType in_userAnswer)
	{
		// Resetting first shrinks any earlier answer, so only the newly chosen shape grows.
		ResetUserAnswer();
		switch (in_userAnswer)
		{
			case P22_GameManager_315.ShapeType.CONE:
				TweenScale.Begin (answerCone, 0.1f, Vector3.one);
				break;
			case P22_GameManager_315.ShapeType.CUBE:
				TweenScale.Begin (answerCube, 0.1f, Vector3.one);
				break;
			case P22_GameManager_315.ShapeType.CYLINDER:
				TweenScale.Begin (answerCylinder, 0.1f, Vector3.one);
				break;
			case P22_GameManager_315.ShapeType.CUBOID:
				TweenScale.Begin (answerCuboid, 0.1f, Vector3.one);
				break;
			default:
				Debug.Log( "error on user answer: " + in_userAnswer);
				break;
		}
	}

	public void ResetUserAnswer()
	{
		answerCone.SetActive(true);
		answerCube.SetActive(true);
		answerCylinder.SetActive(true);
		answerCuboid.SetActive(true);
		
		answerCone.transform.localScale = Vector3.zero;
		answerCube.transform.localScale = Vector3.zero;
		answerCylinder.transform.localScale = Vector3.zero;
		answerCuboid.transform.localScale = Vector3.zero;
	}

	public void ShowCorrectShape(P22_GameManager_315.ShapeType in_correctAnswer)
	{
		// The question shape is hidden and the answers zeroed, so only the correct shape grows in.
		OffAllShapes();
		switch (in_correctAnswer)
		{
			case P22_GameManager_315.ShapeType.CONE:
				TweenScale.Begin (answerCone, 0.1f, Vector3.one);
				break;
			case P22_GameManager_315.ShapeType.CUBE:
				TweenScale.Begin (answerCube, 0.1f, Vector3.one);
				break;
			case P22_GameManager_315.ShapeType.CYLINDER:
				TweenScale.Begin (answerCylinder, 0.1f, Vector3.one);
				break;
			case P22_GameManager_315.ShapeType.CUBOID:
				TweenScale.Begin (answerCuboid, 0.1f, Vector3.one);
				break;
			default:
				Debug.Log( "error on show correct shape: " + in_correctAnswer);
				break;
		}
	}
}
