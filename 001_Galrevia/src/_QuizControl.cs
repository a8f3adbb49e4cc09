using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Quiz menu: holds the quiz list that the server sends and starts the quiz the player taps. The
/// game returns to the quiz menu after a quiz, as isMenuEnteredFromQuizGame tells the profile screen.
/// </summary>
public class _QuizControl : MonoBehaviour
{
    public class JsonQuiz
    {
        public string status { get; set; }
        public QuizData data { get; set; }
    }

    public class QuizData
    {
        public List<QuizListItem> active_quiz { get; set; }
        public List<QuizListItem> expired_quiz { get; set; }
    }

    public class QuizListItem
    {
        public string quiz_id { get; set; }
        public string type { get; set; }
        public string rank { get; set; }
    }

    /// <summary>
    /// Set once a quiz is started from this menu; the profile screen then sends the player back here.
    /// </summary>
    public static bool isMenuEnteredFromQuizGame = false;

    // Scene of each planet's game, indexed by the quiz item's planet ID.
    public string[] planetSceneNames;

    /// <summary>
    /// An expired quiz can no longer be played. Otherwise the game runs in quiz mode with this
    /// quiz's ID and type, which the game manager sends with the result.
    /// </summary>
    public void TappedQuizItem(QuizItem in_quizItem, bool in_isGuest)
    {
        if (in_quizItem.isExpired)
        {
            return;
        }

        DataManager.SetSelectedGameMode(DataManager.GameMode.QUIZ);
        DataManager.SetLastQuizID(in_quizItem.quizItemInfo.quiz_id);
        DataManager.SetLastQuizType(in_isGuest ? "guest" : "invited");
        isMenuEnteredFromQuizGame = true;

        string sceneName = planetSceneNames[in_quizItem.quizPlanetID];
        DataManager.SetSelectedPlanetSceneName(sceneName);
        SceneTransition.Instance.LoadScene(sceneName);
    }
}
