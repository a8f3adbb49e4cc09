/*
 * Builds one shape-matching question from index-matched slots, where each index pairs a collider
 * slot, a display object and a position marker. InitializeData must run first: it sets up the
 * rotation tween, caches the scale and collects the slot and display components. Each question's
 * shapes are chosen at random or read from strings. Each chosen shape goes to the slot as its
 * answer and to the display object. The slots' isCorrect flags then decide CheckIsCorrect.
 */
using UnityEngine;
using System.Collections.Generic;

public class P22_QuestionScript_315 : MonoBehaviour {
	public GameObject questionParent;
	public GameObject rotateParent;
	public GameObject colliderParent;
	public int totalSlotObject = 0;

	private int totalCone = 0;
	private int totalCube = 0;
	private int totalCylinder = 0;
	private int totalCuboid = 0;

	private TweenRotation rotateParentTRotationClass;
	public bool isRotate360 = false;
	public bool isRotateSide = false;

	private Vector3 questionScale;

	public P22_GameManager_315 gameManagerScript;
	public List<GameObject> displayObjectList = new List<GameObject>();
	public List<GameObject> positionObjectList = new List<GameObject>();
	public List<GameObject> colliderObjectList = new List<GameObject>();

	/// <summary>
	/// Per-slot flags indexed like the lists. isOnlyCuboid overrides the other two, which narrow
	/// the random shape range in SetUpRandomQuestion.
	/// </summary>
	public bool[] isOnlyCuboid = new bool[5];
	public bool[] isAllowCuboid = new bool[5];
	public bool[] isAllowCone = new bool[5];

	private List<P22_SlotColliderScript_315> colliderScriptList = new List<P22_SlotColliderScript_315>();
	private List<P22_DisplayObjectScript_315> displayObjectScriptList = new List<P22_DisplayObjectScript_315>();

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}

	public void InitializeData()
	{
		// Cached so PutQuestionInScreen can tween back to this scale.
		questionScale = questionParent.transform.localScale;

		rotateParentTRotationClass = rotateParent.GetComponent<TweenRotation>();
		// isRotate360 takes precedence if both flags are set. With neither set, the tween keeps
		// its inspector settings but is still enabled below.
		if (isRotate360) {
			rotateParentTRotationClass.from = new Vector3(15f, 0f, 0f);
			rotateParentTRotationClass.to = new Vector3(15f, 359f, 0f);
			rotateParentTRotationClass.style = TweenRotation.Style.Loop;
			rotateParentTRotationClass.method = UITweener.Method.Linear;
			rotateParentTRotationClass.duration = 10f;
		} else if (isRotateSide) {
			rotateParentTRotationClass.from = new Vector3(15f, -15f, 0f);
			rotateParentTRotationClass.to = new Vector3(15f, 15f, 0f);
			rotateParentTRotationClass.style = TweenRotation.Style.PingPong;
			rotateParentTRotationClass.method = UITweener.Method.EaseInOut;
			rotateParentTRotationClass.duration = 5.0f;
		}
		rotateParentTRotationClass.enabled = true;

		// The slot count comes from the collider list, so displayObjectList and positionObjectList
		// must have at least as many entries, matched by index.
		totalSlotObject = colliderObjectList.Count;
		for (int i = 0; i < totalSlotObject; i++) {
			colliderScriptList.Add (colliderObjectList [i].GetComponent<P22_SlotColliderScript_315> ());
			displayObjectScriptList.Add (displayObjectList [i].GetComponent<P22_DisplayObjectScript_315> ());
		}
	}

	public string SetUpRandomQuestion()
	{
		Debug.Log("set up " + questionParent.name);
		totalCone = 0;
		totalCube = 0;
		totalCylinder = 0;
		totalCuboid = 0;

		P22_GameManager_315.ShapeType generateShapeType = P22_GameManager_315.ShapeType.NONE;
		for (int i = 0; i < totalSlotObject; i++) {
			generateShapeType = P22_GameManager_315.ShapeType.NONE;

			// If require only cuboid
			if (isOnlyCuboid [i]) {
				generateShapeType = P22_GameManager_315.ShapeType.CUBOID;
				totalCuboid++;
			} else {
				// Get shape type
				int generateShapeTypeIndex = 0;
				// Integer Random.Range excludes its upper bound, and the index maps 0 to cone, 1
				// to cube, 2 to cylinder and 3 to cuboid. Disallowing cone starts the range at 1,
				// and disallowing cuboid stops it at 3. For example, with neither allowed the
				// result is 1 or 2, a cube or a cylinder.
				if (isAllowCone [i] && isAllowCuboid [i]) {
					generateShapeTypeIndex = Random.Range (0, 4);
				} else if (isAllowCone [i] && !isAllowCuboid [i]) {
					generateShapeTypeIndex = Random.Range (0, 3);
				} else if (!isAllowCone [i] && isAllowCuboid [i]) {
					generateShapeTypeIndex = Random.Range (1, 4);
				} else if (!isAllowCone [i] && !isAllowCuboid [i]) {
					generateShapeTypeIndex = Random.Range (1, 3);
				}

				// Initialize shape to generate
				switch (generateShapeTypeIndex) {
				case 0:
					generateShapeType = P22_GameManager_315.ShapeType.CONE;
					totalCone++;
					break;
				case 1:
					generateShapeType = P22_GameManager_315.ShapeType.CUBE;
					totalCube++;
					break;
				case 2:
					generateShapeType = P22_GameManager_315.ShapeType.CYLINDER;
					totalCylinder++;
					break;
				case 3:
					generateShapeType = P22_GameManager_315.ShapeType.CUBOID;
					totalCuboid++;
					break;
				}
			}

			colliderScriptList [i].SetUpSlot (displayObjectList [i], generateShapeType);
			displayObjectScriptList [i].SetUpQuestionObject (positionObjectList [i], generateShapeType);
		}

		// Counts appear in the order cone, cube, cuboid, cylinder. For example, two cones, one
		// cube and two cylinders give 2 Cone, 1 Cube, 0 Cuboid, 2 Cylinder.
		string output = totalCone.ToString () + " Cone, " + totalCube.ToString () + " Cube, " + totalCuboid.ToString () + " Cuboid, " + totalCylinder.ToString () + " Cylinder";

		return output;
	}

	public void SetUpQuestion(string[] in_questionArray)
	{
		P22_GameManager_315.ShapeType generateShapeType = P22_GameManager_315.ShapeType.NONE;
		for (int i = 0; i < totalSlotObject; i++) {
			generateShapeType = P22_GameManager_315.ShapeType.NONE;

			// A string matching none of the four names leaves that slot's shape as NONE.
			switch (in_questionArray [i]) {
			case "Cone":
				generateShapeType = P22_GameManager_315.ShapeType.CONE;
				break;
			case "Cube":
				generateShapeType = P22_GameManager_315.ShapeType.CUBE;
				break;
			case "Cylinder":
				generateShapeType = P22_GameManager_315.ShapeType.CYLINDER;
				break;
			case "Cuboid":
				generateShapeType = P22_GameManager_315.ShapeType.CUBOID;
				break;
			}

			colliderScriptList [i].SetUpSlot (displayObjectList [i], generateShapeType);
			displayObjectScriptList [i].SetUpQuestionObject (positionObjectList [i], generateShapeType);
		}
	}

	public void ResetQuestion()
	{
		// Clears the user's answers but keeps each slot's answer shape from SetUpSlot, so the same
		// question can be tried again.
		for (int i = 0; i < totalSlotObject; i++) {
			displayObjectScriptList [i].ResetUserAnswer ();
			colliderScriptList [i].ResetSlot ();
		}
	}

	public bool CheckIsCorrect()
	{
		// Stops at the first slot whose isCorrect is false, which includes any slot never
		// answered. An empty slot list returns true.
		bool isFalse = false;
		foreach (P22_SlotColliderScript_315 tempClass in colliderScriptList) {
			if (tempClass.isCorrect == false) {
				isFalse = true;
				break;
			}
		}

		return !isFalse;
	}

	public string ReturnUserAnswerString()
	{
		// Each entry is followed by a comma and a space, so a non-empty result ends with a
		// trailing separator.
		string output = string.Empty;
		foreach (P22_SlotColliderScript_315 tempClass in colliderScriptList) {
			output += tempClass.userShapeType.ToString() + ", ";
		}

		return output;
	}

	public void PutQuestionInScreen()
	{
		// Tweens over 0.3 seconds to the scale captured in InitializeData, then moves each slot
		// back to its position marker.
		TweenScale tempTScale = TweenScale.Begin (questionParent, 0.3f, questionScale);
		tempTScale.method = UITweener.Method.BounceIn;
		for (int i = 0; i < totalSlotObject; i++) {
			colliderScriptList [i].ResetSlotPosition(positionObjectList [i]);
		}
	}

	public void ShowCorrectShape()
	{
		for (int i = 0; i < totalSlotObject; i++) {
			// Each display object receives the answer held by the slot with the same index.
			displayObjectScriptList [i].ShowCorrectShape (colliderScriptList [i].answerShapeType);
		}
	}
}
