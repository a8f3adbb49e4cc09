using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Keeps who is playing and how: the login mode, the logged-in game code, that player's cached
/// user map, and the coins and game results earned in practice mode, which wait on the device
/// per game code until they are claimed online.
/// </summary>
public class UserProfileManager
{
    /// <summary>
    /// How the current player entered the game. Invalid means no mode is chosen yet (back on the
    /// main menu). The other names are the ones the scripts use for the same two modes.
    /// </summary>
    public enum PlayerLoginMode
    {
        Invalid,
        /// <summary>
        /// Logged in online: questions and results go through the game's server.
        /// </summary>
        NORMAL_MODE,
        /// <summary>
        /// Playing from the cached user map without logging in: coins and results are kept on the
        /// device until claimed.
        /// </summary>
        PRACTISE_MODE,

        NORMAL = NORMAL_MODE,
        LOGIN_MODE = NORMAL_MODE,
        INTERNET = NORMAL_MODE,
        Online = NORMAL_MODE,
        Zap = NORMAL_MODE,
        PLAYER = NORMAL_MODE,
        AuthStudent = NORMAL_MODE,
        GameCode = NORMAL_MODE,

        PRACTICE = PRACTISE_MODE,
        PRACITCE_MODE = PRACTISE_MODE,
        Offline = PRACTISE_MODE,
        OFFLINE = PRACTISE_MODE,
        Regular = PRACTISE_MODE,
        GUEST = PRACTISE_MODE,
        Guest = PRACTISE_MODE
    }

    /// <summary>
    /// One game played in practice mode, as it is posted to the server when the coins are claimed.
    /// </summary>
    public class GameResultInPracticeMode
    {
        public AdaptiveLearningManager.EnterprisePostResultData game_result { get; set; }
    }

    /// <summary>
    /// Every practice-mode game result of one player, by planet ID.
    /// </summary>
    public class AllGameResultsInPracticeMode
    {
        public Dictionary<string, List<GameResultInPracticeMode>> game_results { get; set; }
    }

    private const string GAME_CODE_KEY = "X-game-code";
    private const string USER_MAP_KEY_PREFIX = "UserMap_";
    private const string ALL_GAME_RESULTS_IN_PRACTICE_MODE_KEY_SUFFIX = "_AllGameResultsInPracticeMode";
    private const string COINS_IN_PRACTISE_MODE_KEY_SUFFIX = "_CoinsInPractiseMode";

    private static PlayerLoginMode currentPlayerLoginMode = PlayerLoginMode.Invalid;

    public static void SetCurrentPlayerLoginMode(PlayerLoginMode playerLoginMode)
    {
        currentPlayerLoginMode = playerLoginMode;
    }

    public static PlayerLoginMode GetCurrentPlayerLoginMode()
    {
        return currentPlayerLoginMode;
    }

    public static void SetCurrentLoggedInGameCode(string gameCode)
    {
        PlayerPrefs.SetString(GAME_CODE_KEY, gameCode);
    }

    public static string GetCurrentLoggedInGameCode()
    {
        return PlayerPrefs.GetString(GAME_CODE_KEY, string.Empty);
    }

    /// <summary>
    /// Saves the raw user map JSON under "UserMap_" plus the current game code, where practice
    /// mode reads it back.
    /// </summary>
    public static void SetUserMapToCurrentLoggedInGameCode(string userMapJson)
    {
        PlayerPrefs.SetString(USER_MAP_KEY_PREFIX + GetCurrentLoggedInGameCode(), userMapJson);
    }

    /// <summary>
    /// The user map last saved for the current game code, or null if none was saved.
    /// </summary>
    public static UserMap.JsonResponsePSM GetCurrentLoggedInUserMap()
    {
        string userMapJson = PlayerPrefs.GetString(USER_MAP_KEY_PREFIX + GetCurrentLoggedInGameCode(), string.Empty);
        if (string.IsNullOrEmpty(userMapJson))
        {
            return null;
        }
        return JsonConvert.DeserializeObject<UserMap.JsonResponsePSM>(userMapJson);
    }

    public static int GetCoinsInPractiseModeForCurrentPlayer()
    {
        return ZPlayerPrefs.GetInt(GetCurrentLoggedInGameCode() + COINS_IN_PRACTISE_MODE_KEY_SUFFIX, 0);
    }

    public static void AddCoinsInPractiseModeForCurrentPlayer(int coins)
    {
        ZPlayerPrefs.SetInt(GetCurrentLoggedInGameCode() + COINS_IN_PRACTISE_MODE_KEY_SUFFIX, GetCoinsInPractiseModeForCurrentPlayer() + coins);
    }

    public static void ResetCoinsInPractiseModeForCurrentPlayer()
    {
        ZPlayerPrefs.SetInt(GetCurrentLoggedInGameCode() + COINS_IN_PRACTISE_MODE_KEY_SUFFIX, 0);
    }

    /// <summary>
    /// All practice-mode game results of the current player; an empty set if none are kept.
    /// </summary>
    public static AllGameResultsInPracticeMode GetPracticeModeAllGameResultsForCurrentPlayer()
    {
        string allGameResultsJson = ZPlayerPrefs.GetString(GetCurrentLoggedInGameCode() + ALL_GAME_RESULTS_IN_PRACTICE_MODE_KEY_SUFFIX, string.Empty);
        AllGameResultsInPracticeMode allGameResults = null;
        if (!string.IsNullOrEmpty(allGameResultsJson))
        {
            allGameResults = JsonConvert.DeserializeObject<AllGameResultsInPracticeMode>(allGameResultsJson);
        }
        if (allGameResults == null)
        {
            allGameResults = new AllGameResultsInPracticeMode();
        }
        if (allGameResults.game_results == null)
        {
            allGameResults.game_results = new Dictionary<string, List<GameResultInPracticeMode>>();
        }
        return allGameResults;
    }

    public static void AddPracticeModeGameResultForCurrentPlayer(string planetID, AdaptiveLearningManager.EnterprisePostResultData gameResult)
    {
        AllGameResultsInPracticeMode allGameResults = GetPracticeModeAllGameResultsForCurrentPlayer();
        List<GameResultInPracticeMode> planetGameResults;
        if (!allGameResults.game_results.TryGetValue(planetID, out planetGameResults))
        {
            planetGameResults = new List<GameResultInPracticeMode>();
            allGameResults.game_results.Add(planetID, planetGameResults);
        }
        GameResultInPracticeMode gameResultInPracticeMode = new GameResultInPracticeMode();
        gameResultInPracticeMode.game_result = gameResult;
        planetGameResults.Add(gameResultInPracticeMode);
        ZPlayerPrefs.SetString(GetCurrentLoggedInGameCode() + ALL_GAME_RESULTS_IN_PRACTICE_MODE_KEY_SUFFIX, JsonConvert.SerializeObject(allGameResults));
    }
}
