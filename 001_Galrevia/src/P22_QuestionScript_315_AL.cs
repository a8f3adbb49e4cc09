/*
 * Builds and checks one shape-identification question from parallel lists, where the same index
 * ties a slot collider, a display object and a position object together. InitializeData must run
 * first: it sets up the rotating parent's tween, caches the slot and display components and fixes
 * the slot count from the collider list. A question is then filled either at random, returning a
 * summary of shape counts, or from an array of shape names, and each slot's expected shape goes to
 * both its collider and its display object. After the player answers, CheckIsCorrect and
 * ReturnUserAnswerString read the colliders' state back.
 */
using UnityEngine;
using Galrevia.StringExtensions;

public class P22_QuestionScript_315_AL : MonoBehaviour
{
    public GameObject questionParent;
    public GameObject rotateParent;
    public GameObject colliderParent;

    /// <summary>
    /// Public, but InitializeData overwrites it with the collider list count.
    /// </summary>
    public int totalSlotObject;

    /// <summary>
    /// The display and position lists are indexed by the same slot index as the collider list, so
    /// each needs at least as many entries as colliderObjectList.
    /// </summary>
    public System.Collections.Generic.List<GameObject> displayObjectList = new System.Collections.Generic.List<GameObject>();
    public System.Collections.Generic.List<GameObject> positionObjectList = new System.Collections.Generic.List<GameObject>();
    public System.Collections.Generic.List<GameObject> colliderObjectList = new System.Collections.Generic.List<GameObject>();

    /// <summary>
    /// Per-slot flags sized for five slots; SetUpRandomQuestion indexes them by slot, so more than
    /// five colliders would run past the arrays.
    /// </summary>
    public bool[] isOnlyCuboid = new bool[5];
    public bool[] isAllowCuboid = new bool[5];
    public bool[] isAllowCone = new bool[5];

    private int totalCone;
    private int totalCube;
    private int totalCylinder;
    private int totalCuboid;

    private TweenRotation rotateParentTRotationClass;
    public bool isRotate360;
    public bool isRotateSide;

    /// <summary>
    /// Captured in InitializeData and used by PutQuestionInScreen as the target of its scale tween.
    /// </summary>
    private Vector3 questionScale;

    private System.Collections.Generic.List<P22_SlotColliderScript_315_AL> colliderScriptList = new System.Collections.Generic.List<P22_SlotColliderScript_315_AL>();
    private System.Collections.Generic.List<P22_DisplayObjectScript_315_AL> displayObjectScriptList = new System.Collections.Generic.List<P22_DisplayObjectScript_315_AL>();

    void Start()
    {

    }

    public void InitializeData()
    {
        questionScale = questionParent.transform.localScale;

        rotateParentTRotationClass = rotateParent.GetComponent<TweenRotation>();
        // isRotate360 wins over isRotateSide; if neither is set, the tween keeps its existing
        // settings but is still enabled below.
        if (isRotate360)
        {
            // A fixed 15-degree tilt on x with one full turn about y every 10 seconds, looping at
            // constant speed.
            rotateParentTRotationClass.from = new Vector3(15, 0, 0);
            rotateParentTRotationClass.to = new Vector3(15, 359, 0);
            rotateParentTRotationClass.style = UITweener.Style.Loop;
            rotateParentTRotationClass.method = UITweener.Method.Linear;
            rotateParentTRotationClass.duration = 10;
        }
        else if (isRotateSide)
        {
            // Swings about y between -15 and +15 degrees, easing back and forth over 5 seconds
            // each way.
            rotateParentTRotationClass.from = new Vector3(15, -15, 0);
            rotateParentTRotationClass.to = new Vector3(15, 15, 0);
            rotateParentTRotationClass.style = UITweener.Style.PingPong;
            rotateParentTRotationClass.method = UITweener.Method.EaseInOut;
            rotateParentTRotationClass.duration = 5;
        }
        rotateParentTRotationClass.enabled = true;

        totalSlotObject = colliderObjectList.Count;

        for (int i = 0; i < totalSlotObject; i++)
        {
            // The cached script lists keep the same order as the object lists, so index i always
            // refers to the same slot.
            colliderScriptList.Add(colliderObjectList[i].GetComponent<P22_SlotColliderScript_315_AL>());
            displayObjectScriptList.Add(displayObjectList[i].GetComponent<P22_DisplayObjectScript_315_AL>());
        }
    }

    public string SetUpRandomQuestion()
    {
        Debug.Log("set up " + questionParent.name);

        // Counts are cleared so that the returned summary covers only this question.
        totalCone = 0;
        totalCube = 0;
        totalCylinder = 0;
        totalCuboid = 0;

        P22_GameManager_315_AL.ShapeType shapeType = P22_GameManager_315_AL.ShapeType.NONE;
        for (int i = 0; i < totalSlotObject; i++)
        {
            shapeType = P22_GameManager_315_AL.ShapeType.NONE;
            // isOnlyCuboid overrides both allow flags for that slot.
            if (isOnlyCuboid[i])
            {
                //display cuboid only
                shapeType = P22_GameManager_315_AL.ShapeType.CUBOID;
                totalCuboid++;
            }
            else
            {
                int random = 0;
                // Random.Range with ints excludes its maximum, so (0,4) picks any of the four
                // shapes, (0,3) leaves out cuboid, (1,4) leaves out cone and (1,3) gives only cube
                // or cylinder; the four branches cover every flag combination.
                if (isAllowCone[i] && isAllowCuboid[i])
                {
                    random = Random.Range(0, 4);
                }
                else if (isAllowCone[i] && !isAllowCuboid[i])
                {
                    random = Random.Range(0, 3);
                }
                else if (!isAllowCone[i] && isAllowCuboid[i])
                {
                    random = Random.Range(1, 4);
                }
                else if (!isAllowCone[i] && !isAllowCuboid[i])
                {
                    random = Random.Range(1, 3);
                }

                switch (random)
                {
                    case 0:
                        shapeType = P22_GameManager_315_AL.ShapeType.CONE;
                        totalCone++;
                        break;
                    case 1:
                        shapeType = P22_GameManager_315_AL.ShapeType.CUBE;
                        totalCube++;
                        break;
                    case 2:
                        shapeType = P22_GameManager_315_AL.ShapeType.CYLINDER;
                        totalCylinder++;
                        break;
                    case 3:
                        shapeType = P22_GameManager_315_AL.ShapeType.CUBOID;
                        totalCuboid++;
                        break;
                }
            }

            colliderScriptList[i].SetUpSlot(displayObjectList[i], shapeType);
            displayObjectScriptList[i].SetUpQuestionObject(positionObjectList[i], shapeType);
        }

        // correct answer string
        string correctAnswerString = totalCone.ToString() + " Cone, " + totalCube.ToString() + " Cube, " + totalCuboid.ToString() + " Cuboid, " + totalCylinder.ToString() + " Cylinder";

        // Counts are listed as Cone, Cube, Cuboid, Cylinder; for example two cones, one cube and
        // two cylinders give "2 Cone, 1 Cube, 0 Cuboid, 2 Cylinder".
        return correctAnswerString;
    }

    /// <summary>
    /// Needs at least totalSlotObject names, matched case-sensitively; an unmatched name leaves the
    /// slot's answer as NONE, and the shape totals are not updated here.
    /// </summary>
    public void SetUpQuestion(string[] in_questionArray)
    {
        P22_GameManager_315_AL.ShapeType shapeType = P22_GameManager_315_AL.ShapeType.NONE;
        for (int i = 0; i < totalSlotObject; i++)
        {
            shapeType = P22_GameManager_315_AL.ShapeType.NONE;
            switch (in_questionArray[i])
            {
                case "Cone":
                    shapeType = P22_GameManager_315_AL.ShapeType.CONE;
                    break;
                case "Cube":
                    shapeType = P22_GameManager_315_AL.ShapeType.CUBE;
                    break;
                case "Cylinder":
                    shapeType = P22_GameManager_315_AL.ShapeType.CYLINDER;
                    break;
                case "Cuboid":
                    shapeType = P22_GameManager_315_AL.ShapeType.CUBOID;
                    break;
            }
            colliderScriptList[i].SetUpSlot(displayObjectList[i], shapeType);
            displayObjectScriptList[i].SetUpQuestionObject(positionObjectList[i], shapeType);
        }
    }

    /// <summary>
    /// Clears the player's answers but keeps each slot's expected shape, so the same question can
    /// be tried again.
    /// </summary>
    public void ResetQuestion()
    {
        for (int i = 0; i < totalSlotObject; i++)
        {
            displayObjectScriptList[i].ResetUserAnswer();
            colliderScriptList[i].ResetSlot();
        }
    }

    /// <summary>
    /// A slot stays incorrect until RegisterUserAnswer matches its shape, so any unanswered slot
    /// makes the result false; with no slots the result is true.
    /// </summary>
    public bool CheckIsCorrect()
    {
        bool isCorrect = true;
        foreach (P22_SlotColliderScript_315_AL script in colliderScriptList)
        {
            if (!script.isCorrect)
            {
                isCorrect = false;
                break;
            }
        }
        return isCorrect;
    }

    /// <summary>
    /// Each slot's user shape name is lowercased, passed through UppercaseFirst and followed by ",
    /// ", so the result keeps a trailing separator.
    /// </summary>
    public string ReturnUserAnswerString()
    {
        string answerString = string.Empty;

        foreach (P22_SlotColliderScript_315_AL script in colliderScriptList)
        {
            string stringObject = script.userShapeType.ToString();
            string stringLowerObject = stringObject.ToLower();
            string stringObjectFinal = stringLowerObject.UppercaseFirst();
            answerString = answerString + stringObjectFinal + ", ";
        }
        return answerString;
    }

    public void PutQuestionInScreen()
    {
        // Scales the question back to the scale stored in InitializeData over 0.3 seconds, then
        // moves each collider back onto its position object.
        TweenScale.Begin(questionParent, 0.3f, questionScale).method = UITweener.Method.BounceIn;

        for (int i = 0; i < totalSlotObject; i++)
        {
            colliderScriptList[i].ResetSlotPosition(positionObjectList[i]);
        }
    }

    public void ShowCorrectShape()
    {
        for (int i = 0; i < totalSlotObject; i++)
        {
            // The expected shape is taken from the collider, which SetUpSlot filled during
            // question setup.
            displayObjectScriptList[i].ShowCorrectShape(colliderScriptList[i].answerShapeType);
        }
    }
}
