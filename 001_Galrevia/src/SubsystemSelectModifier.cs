using UnityEngine;

/// <summary>
/// One system box of the planet menu: its subsystem buttons, the gift boxes that stand in for
/// locked subsystems, and the labels and separators the menu sets up for the box's grade.
/// </summary>
public class SubsystemSelectModifier : MonoBehaviour
{
    public int systemNumber;
    public int systemID;
    public int gradeNumber;

    public UILabel labelSystemName;
    public UILabel[] labelList;

    public SubsystemSelect[] subsystemButtonList;
    public GiftBoxClick[] signUpGiftBoxList;
    public GameObject[] objectFreeIndicatorBack;
    public GameObject[] objectButtonDisable;
    public GameObject panelSignUpBox;

    public GameObject objectSeparatorSpriteLeft;
    public GameObject objectSeparatorSpriteRight;
    public UI2DSprite seperatorL;
    public UI2DSprite seperatorR;
}
