/*
 * Shows a solved comparison: the question text, the correct number, and an arrow for its sign,
 * right for GREATER and left for LESSER.
 */
using UnityEngine;

public class P331_CorrectAnswerDisplayDevice : MonoBehaviour
{
    public UILabel questionLabel;
    public UILabel correctNumberLabel;
    public GameObject rightArrow;
    public GameObject leftArrow;

    public void SetAnswer(GameManager_P331_AL.ResponseQuestion_P331.P331_Question question)
    {
        questionLabel.text = question.question;
        correctNumberLabel.text = question.answerNumber;
        switch (question.symbol)
        {
            case GameManager_P331_AL.ResponseQuestion_P331.P331_SymbolType.GREATER:
                rightArrow.SetActive(true);
                leftArrow.SetActive(false);
                break;
            case GameManager_P331_AL.ResponseQuestion_P331.P331_SymbolType.LESSER:
                rightArrow.SetActive(false);
                leftArrow.SetActive(true);
                break;
            // A NULL symbol is logged and both arrows are hidden, so no sign is shown.
            case GameManager_P331_AL.ResponseQuestion_P331.P331_SymbolType.NULL:
                Debug.LogError("Missing Symbol for showing correct answer!)");
                rightArrow.SetActive(false);
                leftArrow.SetActive(false);
                break;
        }
    }
}
