/*
 * Holds serialized references for one system's topic box: its name label, subsystem buttons,
 * indicators, separators, gift boxes and disable overlays. It also keeps the grade and identifiers
 * passed to SetUp.
 */
using UnityEngine;

public class TopicSelectionBox : MonoBehaviour
{
	[SerializeField]
	private UILabel labelSystemName;
	[SerializeField]
	private TopicSelectionButton[] subsystemButtonList;
	[SerializeField]
	private GameObject[] objectFreeIndicatorBack;
	[SerializeField]
	private GameObject objectSeparatorSpriteLeft;
	[SerializeField]
	private GameObject objectSeparatorSpriteRight;
	[SerializeField]
	private GiftBoxClick[] signUpGiftBoxList;
	[SerializeField]
	private GameObject[] objectButtonDisable;

	[SerializeField]
	private UILabel[] labelList;

	private GameSetup.GameGrade grade;
	private int systemNumber;
	private int systemID;

    /// <summary>
    /// Only copies its three arguments into fields and changes none of the referenced objects.
    /// </summary>
    public void SetUp(GameSetup.GameGrade grade, int systemNumber, int systemID)
	{
		this.grade = grade;
		this.systemNumber = systemNumber;
		this.systemID = systemID;
	}
}
