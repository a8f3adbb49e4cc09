/*
 * Holds one selectable option: it stores the slot object and slot index it is given, parks its
 * container far off screen on setup, and later moves the container onto the slot's local position
 * and activates it. While the rotating flag is set, the container spins a little every frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class P44_OptionScript_289 : MonoBehaviour
{
    public enum ShapeType
    {
        BX, LBX, PR, CL, S, R, T, C
    }

    public GameObject optionContainer;

    public GameObject optionPosition;

    public GameObject glowingSpriteObject;

    public ShapeType optionShapeType;

    // options from left to right, top to bottom
    public int optionPositionID;

    public bool is2D;
    public bool isOnRotatingMode;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // The rotation step is fixed per frame and not scaled by time, so spin speed follows the
        // frame rate.
        if(isOnRotatingMode)
            optionContainer.transform.Rotate(0.2f, -0.3f, 0.1f);
    }

    public void SetUpOption(GameObject in_positionObject , int in_positionID)
    {
        optionPosition = in_positionObject;
        optionPositionID = in_positionID;

        PutOptionOutScreen();

    }

    public void PutOptionInScreen()
    {
        optionContainer.transform.localPosition = optionPosition.transform.localPosition;
        optionContainer.SetActive(true);
    }

    public void PutOptionOutScreen()
    {
        optionContainer.transform.localPosition = new Vector3(-5000f, 2000f, 0f);
    }
}
