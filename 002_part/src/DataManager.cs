/// <summary>
/// A component that stores a game component data.
/// </summary>
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All state lives in static fields. It lasts for the app's lifetime across scene loads, and
/// nothing here resets it on a scene change.
/// </summary>
public class DataManager : MonoBehaviour
{
    // Game Mode
    public enum GameMode
    {
        NORMAL, // Normal Mode
        QUIZ
    }
    /// <summary>
    /// Starts as NORMAL, the first enum value, until SetSelectedGameMode is called.
    /// </summary>
    private static GameMode selectedGameMode;

    //
    public class UserResultData
    {
        // Basic contents
        private string planetID;
        private int score;
        private bool isPassed;
        private bool hasSpeedBadge;
        private bool hasAccuracyBadge;

        // User answers
        private List<UserAnswerData> userAnswerDataList;

        /// <summary>
        /// The answer list is stored by reference, so later changes to the caller's list show
        /// through GetUserAnswerDataList.
        /// </summary>
        public UserResultData(string planetID, int score, bool isPassed, bool hasSpeedBadge, bool hasAccuracyBadge, List<UserAnswerData> userAnswerDataList)
        {
            this.planetID = planetID;
            this.score = score;
            this.isPassed = isPassed;
            this.hasSpeedBadge = hasSpeedBadge;
            this.hasAccuracyBadge = hasAccuracyBadge;
            this.userAnswerDataList = userAnswerDataList;
        }

        public string GetPlanetID()
        {
            return planetID;
        }
        public int GetScore()
        {
            return score;
        }
        public bool GetIsPassed()
        {
            return isPassed;
        }
        public bool GetHasSpeedBadge()
        {
            return hasSpeedBadge;
        }
        public bool GetHasAccuracyBadge()
        {
            return hasAccuracyBadge;
        }
        public List<UserAnswerData> GetUserAnswerDataList()
        {
            return userAnswerDataList;
        }
    }
    /// <summary>
    /// One answered question. The answer is kept as text whatever the question type.
    /// </summary>
    public class UserAnswerData
    {
        private string questionID;
        private string userAnswer;
        private bool isCorrect;

        public UserAnswerData(string questionID, string userAnswer, bool isCorrect)
        {
            this.questionID = questionID;
            this.userAnswer = userAnswer;
            this.isCorrect = isCorrect;
        }

        public string GetQuestionID()
        {
            return questionID;
        }
        public string GetUserAnswer()
        {
            return userAnswer;
        }
        public bool GetIsCorrect()
        {
            return isCorrect;
        }
    }
    /// <summary>
    /// Null until SetLastUserResultData is first called. Readers must allow for that.
    /// </summary>
    private static UserResultData lastUserResultData;
    
    // We need to record the quiz id and type fct in the samurai mode (and quiz wars). As the quiz id seems not to be changed at every time 
    // when the user start the quiz in this scene, we are not sure if the data is updated after the user answers the quiz.
    public static string lastQuizID = "0";
    /// <summary>
    /// Default used until SetLastQuizType is called, just as "0" is for the quiz id.
    /// </summary>
    public static string lastQuizType = "invited";

	private static string selectedPlanetSceneName = string.Empty; // This should be recorded separately (now, it is stored in GameManager_ZapZapMath as well since I'm not sure which variable name the dev will use, so record here first separately
	
    /* Daily Mission */
    private static string fromSceneInDailyMission = string.Empty;
    /* Newbie */
    private static bool needToProceedToPurchaseSubscription = false;

    /// <summary>
    /// Set when leaving the Daily Mission result for the hub. It stays true until
    /// ResetComingOutFromDailyMissionGameResultToHub is called, so the hub should reset it after
    /// reading.
    /// </summary>
    private static bool comeOutFromDailyMissionGameResultToHub = false;

    public static void SetSelectedGameMode(GameMode targetGameMode)
    {
        selectedGameMode = targetGameMode;
    }
    public static GameMode GetSelectedGameMode()
    {
        return selectedGameMode;
    }

    public static void SetLastUserResultData(UserResultData resultData)
    {
        lastUserResultData = resultData;
    }
    public static UserResultData GetLastUserResultData()
    {
        return lastUserResultData;
    }

    public static void SetLastQuizID(string quizID)
    {
        lastQuizID = quizID;
    }
    public static string GetLastQuizID()
    {
        return lastQuizID;
    }

    public static void SetLastQuizType(string quizType)
    {
        lastQuizType = quizType;
    }
    public static string GetLastQuizType()
    {
        return lastQuizType;
    }

    /// <summary>
    /// Only stores the name. Nothing here checks that a scene with that name exists.
    /// </summary>
    public static void SetSelectedPlanetSceneName(string planetSceneName)
    {
        selectedPlanetSceneName = planetSceneName;
    }
    public static string GetSelectedPlanetSceneName()
    {
        return selectedPlanetSceneName;
    }

    /// <summary>
    /// The flag persists until set false again. It is not cleared by reading it.
    /// </summary>
    public static void SetNeedToProceedToPurchaseSubscription(bool isNeeded)
    {
        needToProceedToPurchaseSubscription = isNeeded;
    }
    public static bool GetNeedToProceedToPurchaseSubscription()
    {
        return needToProceedToPurchaseSubscription;
    }

    /// <summary>
    /// Empty string until set, which callers can treat as no recorded source scene.
    /// </summary>
    public static void SetFromSceneInDailyMission(string fromSceneName) // Daily Mission
    {
        fromSceneInDailyMission = fromSceneName;
    }
    public static string GetFromSceneInDailyMission()
    {
        return fromSceneInDailyMission;
    }
    
    // Coming out from Daily Mission Game Result to hub is true when coming to hub at daily mission game result scene, 
    // it is used to show the option buttons
    public static void OnComingOutFromDailyMissionGameResultToHub()
    {
        comeOutFromDailyMissionGameResultToHub = true;
    }
    public static void ResetComingOutFromDailyMissionGameResultToHub()
    {
        comeOutFromDailyMissionGameResultToHub = false;
    }
    public static bool IsComingOutFromDailyMissionGameResultToHub()
    {
        return comeOutFromDailyMissionGameResultToHub;
    }
}
