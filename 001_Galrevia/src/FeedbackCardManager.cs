/*
 * Shows a feedback card by swapping in a sprite and a label text from matching arrays by index,
 * shifting the label by a chosen offset, and turning the card on or off.
 */
using UnityEngine;

public class FeedbackCardManager : MonoBehaviour
{
    public GameObject FeedBackCard;

    public Sprite[] CorrectList;
    public string[] CorrectText;

    public Sprite[] WrongList;
    public string[] WrongText;

    public Vector3[] TextOffset;

    /// <summary>
    /// One index picks both the sprite and the text, so CorrectList and CorrectText must line up
    /// entry for entry. The label is the card's first child.
    /// </summary>
    public void SwitchCorrectSpriteAndText( int Correct  )
    {
        FeedBackCard.GetComponent<UI2DSprite>().sprite2D = CorrectList[Correct];
        FeedBackCard.transform.GetChild(0).GetComponent<UILabel>().text = CorrectText[Correct];
    }

    public void SwitchWrongSpriteAndText( int Wrong )
    {
        FeedBackCard.GetComponent<UI2DSprite>().sprite2D = WrongList[Wrong];
        FeedBackCard.transform.GetChild(0).GetComponent<UILabel>().text = WrongText[Wrong];
    }

    public void OffsettingText( int OffSetVector )
    {
        // Each call adds to the label's current position, so repeated calls keep shifting it.
        FeedBackCard.transform.GetChild(0).transform.localPosition += TextOffset[OffSetVector];
    }

    public void EnableFeedbackCard()
    {
        FeedBackCard.SetActive(true);
    }

    public void DisableFeedbackCard()
    {
        FeedBackCard.SetActive(false);
    }
}
