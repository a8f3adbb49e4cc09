/*
 * Shows a question shape and the user's answer shape inside one container. SetUpQuestionObject
 * moves the container under a given parent and switches on one of four question shapes. Answer
 * shapes are never deactivated; they are hidden at zero scale and grown to full size by a 0.1
 * second TweenScale. OnUserAnswer grows the chosen answer, and ShowCorrectShape hides the question
 * shapes and grows the correct one.
 */
using UnityEngine;

public class P22_DisplayObjectScript_315_AL : MonoBehaviour
{
	public GameObject mainParent;
	
	public GameObject questionCone;
	public GameObject questionCube;
	public GameObject questionCylinder;
	public GameObject questionCuboid;
	
	public GameObject answerCone;
	public GameObject answerCube;
	public GameObject answerCylinder;
	public GameObject answerCuboid;

	// Use this for initialization
	void Start () 
	{
		
	}

	/// <summary>
	/// Hides only the question shapes, then resets the answers, so afterwards nothing in the
	/// container is visible.
	/// </summary>
	void OffAllShapes()
	{
		questionCone.SetActive(false);
		questionCube.SetActive(false);
		questionCylinder.SetActive(false);
		questionCuboid.SetActive(false);

		ResetUserAnswer();
	}

	//public functions
	public void SetUpQuestionObject(GameObject in_targetParent, P22_GameManager_315_AL.ShapeType in_shapeType)
	{
		mainParent.SetActive(true);
		OffAllShapes();

		// Reparenting keeps the world position, so the local scale, position and rotation are set
		// afterwards. That puts the container at the parent's origin, at unit scale, with no
		// rotation.
		mainParent.transform.parent = in_targetParent.transform;
		mainParent.transform.localScale = Vector3.one;
		mainParent.transform.localPosition = Vector3.zero;
		mainParent.transform.localRotation = Quaternion.Euler(Vector3.zero);

		switch(in_shapeType)
		{
		case P22_GameManager_315_AL.ShapeType.CONE:
			questionCone.SetActive(true);
			break;

		case P22_GameManager_315_AL.ShapeType.CUBE:
			questionCube.SetActive(true);
			break;

		case P22_GameManager_315_AL.ShapeType.CYLINDER:
			questionCylinder.SetActive(true);
			break;

		case P22_GameManager_315_AL.ShapeType.CUBOID:
			questionCuboid.SetActive(true);
			break;

		// An unmatched type only logs; the container stays active with no question shape shown.
		default:
			Debug.Log("error set up question object: " + in_shapeType.ToString());
			break;
		}
	}

	//functions
	public void OnUserAnswer(P22_GameManager_315_AL.ShapeType in_userAnswer)
	{
		 // Resetting first collapses any earlier answer, so only the newly chosen shape is
		 // visible.
		 ResetUserAnswer();

		switch(in_userAnswer)
		{
		case P22_GameManager_315_AL.ShapeType.CONE:
			// TweenScale.Begin animates from the current scale, which is zero after the reset, to
			// (1,1,1) over 0.1 seconds.
			TweenScale.Begin(answerCone, 0.1f, new Vector3(1f, 1f, 1f));
			break;

		case P22_GameManager_315_AL.ShapeType.CUBE:
			TweenScale.Begin(answerCube, 0.1f, new Vector3(1f, 1f, 1f));
			break;

		case P22_GameManager_315_AL.ShapeType.CYLINDER:
			TweenScale.Begin(answerCylinder, 0.1f, new Vector3(1f, 1f, 1f));
			break;

		case P22_GameManager_315_AL.ShapeType.CUBOID:
			TweenScale.Begin(answerCuboid, 0.1f, new Vector3(1f, 1f, 1f));
			break;

		default:
			Debug.Log("error on user answer: " + in_userAnswer.ToString());
			break;
		}
	}

	public void ResetUserAnswer()
	{
		// Answers stay active so the scale tweens can run on them. Zero scale is what hides them.
		answerCone.SetActive(true);
		answerCube.SetActive(true);
		answerCylinder.SetActive(true);
		answerCuboid.SetActive(true);

		answerCone.transform.localScale = Vector3.zero;
		answerCube.transform.localScale = Vector3.zero;
		answerCylinder.transform.localScale = Vector3.zero;
		answerCuboid.transform.localScale = Vector3.zero;
	}

	public void ShowCorrectShape(P22_GameManager_315_AL.ShapeType in_correctAnswer)
	{
		// OffAllShapes also resets the answers, so the question disappears and the correct answer
		// grows from zero.
		OffAllShapes();

		switch(in_correctAnswer)
		{
		case P22_GameManager_315_AL.ShapeType.CONE:
			TweenScale.Begin(answerCone, 0.1f, new Vector3(1f, 1f, 1f));
			break;

		case P22_GameManager_315_AL.ShapeType.CUBE:
			TweenScale.Begin(answerCube, 0.1f, new Vector3(1f, 1f, 1f));
			break;

		case P22_GameManager_315_AL.ShapeType.CYLINDER:
			TweenScale.Begin(answerCylinder, 0.1f, new Vector3(1f, 1f, 1f));
			break;

		case P22_GameManager_315_AL.ShapeType.CUBOID:
			TweenScale.Begin(answerCuboid, 0.1f, new Vector3(1f, 1f, 1f));
			break;
		
		default:
			Debug.Log("error on show correct shape: " + in_correctAnswer.ToString());
			break;
		}
	}
}
