using UnityEngine;

/// <summary>
/// Suspect button of the coordinate game: shows the suspect's coordinates in its colour, and a tap
/// picks this suspect's aim on the game manager. The manager asks it whether an aim is on the
/// suspect's spot.
/// </summary>
public class P25_ButtonScript_302 : MonoBehaviour
{
    // Object holding P25_GameManager_302 or P25_GameManager_302_AL; both take the same messages.
    public GameObject gameManagerObject;

    public UILabel coordinateLabel;
    public UI2DSprite iconSprite;
    public TweenScale iconTweenScale;
    public GameObject activatedObject;

    private int buttonIndex;
    private int answerX;
    private int answerY;
    private string displayX;
    private string displayY;

    /// <summary>
    /// For example ("3", "-2", 3, -2, red, 0) shows "(3, -2)" in red; the aim of suspect 0 is
    /// right when it stands on x 3, y -2.
    /// </summary>
    public void SetUpButton(string in_displayX, string in_displayY, int in_x, int in_y, Color in_color, int in_index)
    {
        SetUpAnswerButton(in_displayX, in_displayY, in_x, in_y, in_color, in_index);
        OnOffActivate(false);
    }

    /// <summary>
    /// Same look for the correct-answer panel, whose buttons are only shown.
    /// </summary>
    public void SetUpAnswerButton(string in_displayX, string in_displayY, int in_x, int in_y, Color in_color, int in_index)
    {
        buttonIndex = in_index;
        answerX = in_x;
        answerY = in_y;
        displayX = in_displayX;
        displayY = in_displayY;

        if (iconSprite != null)
        {
            iconSprite.color = in_color;
        }

        UpdateLabel();
    }

    /// <summary>
    /// Hides the shown x behind a text such as "?"; the answer stays the same.
    /// </summary>
    public void SetUpButtonDisplayX(string in_text)
    {
        displayX = in_text;
        UpdateLabel();
    }

    public void SetUpButtonDisplayY(string in_text)
    {
        displayY = in_text;
        UpdateLabel();
    }

    public bool CheckAnswer(int in_x, int in_y)
    {
        return in_x == answerX && in_y == answerY;
    }

    /// <summary>
    /// Shows or hides the look of the suspect whose aim is being moved.
    /// </summary>
    public void OnOffActivate(bool in_isActivated)
    {
        if (activatedObject != null)
        {
            activatedObject.SetActive(in_isActivated);
        }
    }

    public void PlayIconTScale()
    {
        iconTweenScale.ResetToBeginning();
        iconTweenScale.PlayForward();
    }

    /// <summary>
    /// The manager first turns every suspect off, so this one is turned on after it. Each tap is
    /// counted towards showing the submit button.
    /// </summary>
    void OnClick()
    {
        gameManagerObject.SendMessage("OnClickSuspectButton", buttonIndex);
        OnOffActivate(true);
        gameManagerObject.SendMessage("OnClickNewSuspectButton");
    }

    private void UpdateLabel()
    {
        coordinateLabel.text = "(" + displayX + ", " + displayY + ")";
    }
}
