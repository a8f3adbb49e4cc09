/*
 * Quiz list row that holds labels and quiz data and forwards taps to its controller, flagging
 * items whose type is "guest".
 */
using UnityEngine;

public class QuizItem : MonoBehaviour
{
    public _QuizControl objectQuizController;

    public UILabel labelQuizTitle;
    public UILabel labelQuizCode;
    public UILabel labelUserRank;

    public _QuizControl.QuizListItem quizItemInfo;

    public int quizPlanetID;
    public int quizItemOrder;

    public bool isExpired; 

    public void TappedQuizItem()
    {
        objectQuizController.TappedQuizItem(this, (quizItemInfo.type == "guest"));
    }
}
