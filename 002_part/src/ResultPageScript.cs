/*
 * Builds and feeds a result panel chosen by the selected game mode. Create loads either the normal
 * or the quiz prefab from Resources, parents it under this object, keeps its script and sets
 * isCreated so later calls reuse it. Each public entry point calls Create first, then starts a
 * coroutine that yields frame by frame until the matching page reference is set before forwarding
 * its arguments.
 */
using UnityEngine;
using System.Collections;

public class ResultPageScript : MonoBehaviour
{
    public string mainMenuName;
    public string transitionSceneName;
    public string area51MenuName;
    public string quizMenuName;

    public const string NORMAL_RESULT_PAGE_PATH = "Prefabs/Panel_ResultPage_Normal";
    public const string QUIZ_RESULT_PAGE_PATH = "Prefabs/Panel_ResultPage_Quiz";

    private ResultPageScript_Normal normalResultPage;
    private ResultPageScript_Quiz quizResultPage;
    private bool isCreated = false;

    public void Create()
    {
        if (isCreated)
        {
            return;
        }
        
        // Scale is reset to one before the panel is attached; SetParent with false keeps the
        // prefab's local position, rotation and scale relative to this transform.
        transform.localScale = Vector3.one;
        if (DataManager.GetSelectedGameMode() == DataManager.GameMode.NORMAL)
        {
            GameObject normalResultPrefab = Instantiate(Resources.Load(NORMAL_RESULT_PAGE_PATH)) as GameObject;
            normalResultPrefab.transform.SetParent(transform, false);
            normalResultPage = normalResultPrefab.GetComponent<ResultPageScript_Normal>();
        }
        else if (DataManager.GetSelectedGameMode() == DataManager.GameMode.QUIZ)
        {
            GameObject quizResultPrefab = Instantiate(Resources.Load(QUIZ_RESULT_PAGE_PATH)) as GameObject;
            quizResultPrefab.transform.SetParent(transform, false);
            quizResultPage = quizResultPrefab.GetComponent<ResultPageScript_Quiz>();
        }
        // Set even when the mode is neither NORMAL nor QUIZ, so in that case no panel is created
        // on later calls either.
        isCreated = true;
    }

    #region RESULT_FOR_NORMAL

    public void ShowResultForNormal()
    {
        Create();
        StartCoroutine(RunShowingResultForNormal());
    }

    /// <summary>
    /// Waits one frame per loop until Create has assigned normalResultPage, then makes that panel
    /// visible.
    /// </summary>
    IEnumerator RunShowingResultForNormal()
    {
        while (normalResultPage == null)
        {
            yield return null;
        }
        normalResultPage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Takes the same twelve arguments as the overload below; only the coin reward type differs,
    /// and C# picks the overload from that argument's static type.
    /// </summary>
    public void setScore(string pid, int accuracy, int score, int rank,
                         bool isBadgeSpeed, bool isBadgeAccuracy, bool isPassed, string currentDifficulty,
                         string title, string[] rankArr, string worldHighScore, ResponseCoinReward coinReward)
    {
        Create();
        StartCoroutine(RunSettingScore(pid, accuracy, score, rank, 
                                       isBadgeSpeed, isBadgeAccuracy, isPassed, currentDifficulty, 
                                       title, rankArr, worldHighScore, coinReward));
    }

    IEnumerator RunSettingScore(string pid, int accuracy, int score, int rank,
                                bool isBadgeSpeed, bool isBadgeAccuracy, bool isPassed, string currentDifficulty, 
                                string title, string[] rankArr, string worldHighScore, ResponseCoinReward coinReward)
    {
        // Game mode is checked again after the wait, so the score reaches the normal page only if
        // NORMAL is still selected when the coroutine resumes.
        while (normalResultPage == null)
        {
            yield return null;
        }
        if (DataManager.GetSelectedGameMode() == DataManager.GameMode.NORMAL)
        {
            normalResultPage.setScore(pid, accuracy, score, rank, 
                                      isBadgeSpeed, isBadgeAccuracy, isPassed, currentDifficulty,
                                      title, rankArr, worldHighScore, coinReward);
        }
    }

    public void setScore(string pid, int accuracy, int score, int rank, 
                         bool isBadgeSpeed, bool isBadgeAccuracy, bool isPassed, string currentDifficulty, 
                         string title, string[] rankArr, string worldHighScore, GameManager_ZapZapMath.ResponseCoinReward coinReward)
    {
        Create();
        StartCoroutine(RunSettingScore(pid, accuracy, score, rank, 
                                       isBadgeSpeed, isBadgeAccuracy, isPassed, currentDifficulty, 
                                       title, rankArr, worldHighScore, coinReward));
    }

    IEnumerator RunSettingScore(string pid, int accuracy, int score, int rank,
                                bool isBadgeSpeed, bool isBadgeAccuracy, bool isPassed, string currentDifficulty, 
                                string title, string[] rankArr, string worldHighScore, GameManager_ZapZapMath.ResponseCoinReward coinReward)
    {
        while (normalResultPage == null)
        {
            yield return null;
        }
        if (DataManager.GetSelectedGameMode() == DataManager.GameMode.NORMAL)
        {
            normalResultPage.setScore(pid, accuracy, score, rank, 
                                      isBadgeSpeed, isBadgeAccuracy, isPassed, currentDifficulty,
                                      title, rankArr, worldHighScore, coinReward);
        }
    }

    /// <summary>
    /// Forwards a world high score string to the normal page through the same create-then-wait path
    /// as the score setters.
    /// </summary>
    public void setWorldScore(string highScore)
    {
        Create();
        StartCoroutine(RunSettingWorldScore(highScore));
    }

    IEnumerator RunSettingWorldScore(string highScore)
    {

        while (normalResultPage == null)
        {
            yield return null;
        }
        if (DataManager.GetSelectedGameMode() == DataManager.GameMode.NORMAL)
        {
            normalResultPage.setWorldScore(highScore);
        }
    }

    #endregion // RESULT_FOR_NORMAL


    #region RESULT_FOR_QUIZ

    public void ShowResultForQuiz(int totalCorrect, int timeBonus, int totalScore)
    {
        Create();
        StartCoroutine(RunShowingResultForQuiz(totalCorrect, timeBonus, totalScore));
    }

    /// <summary>
    /// The quiz page gets a reference back to this script through SetUp before Show receives the
    /// correct count, time bonus and total score.
    /// </summary>
    IEnumerator RunShowingResultForQuiz(int totalCorrect, int timeBonus, int totalScore)
    {
        while (quizResultPage == null)
        {
            yield return null;
        }

        Debug.Log("ShowResultForQuiz");
        quizResultPage.SetUp(this);
        quizResultPage.Show(totalCorrect, timeBonus, totalScore);
    }

    #endregion // RESULT_FOR_QUIZ


    /// <summary>
    /// Lets callers check whether Create has already run, without starting creation themselves.
    /// </summary>
    public bool GetIsCreated()
    {
        return isCreated;
    }
}
