/*
 * Holds one answer slot's expected shape and the player's chosen shape. SetUpSlot stores the
 * expected shape and clears the answer, RegisterUserAnswer records a choice, forwards it to the
 * display object and sets isCorrect by comparing the two shapes, and ResetSlot clears only the two
 * flags.
 */
using UnityEngine;

public class P22_SlotColliderScript_315_AL : MonoBehaviour
{
    public bool isOccupied;
    public bool isCorrect;

    public GameObject displayObject;

    public P22_GameManager_315_AL.ShapeType answerShapeType;
    public P22_GameManager_315_AL.ShapeType userShapeType;

    void Start()
    {
        
    }

    public void SetUpSlot(GameObject in_displayObject, P22_GameManager_315_AL.ShapeType in_answerShapeType)
    {
        displayObject = in_displayObject;
        answerShapeType = in_answerShapeType;
        userShapeType = P22_GameManager_315_AL.ShapeType.NONE;
        isOccupied = false;
        isCorrect = false;
    }

    public void ResetSlot()
    {
        isOccupied = false;
        isCorrect = false;
    }

    public void RegisterUserAnswer(P22_GameManager_315_AL.ShapeType in_userShapeType)
    {
        userShapeType = in_userShapeType;
        // displayObject is set only by SetUpSlot, so it must run before any answer is registered.
        displayObject.GetComponent<P22_DisplayObjectScript_315_AL>().OnUserAnswer(in_userShapeType);
        if (answerShapeType == in_userShapeType)
        {
            isCorrect = true;
        }
        else
        {
            isCorrect = false;
        }
        isOccupied = true;
    }

    public void ResetSlotPosition(GameObject in_positionObject)
    {
        // Copies the local position, so the two objects line up only relative to their own
        // parents.
        gameObject.transform.localPosition = in_positionObject.transform.localPosition;
    }
}
