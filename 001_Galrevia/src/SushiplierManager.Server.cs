/*
 * Fetches questions for the current planet, copies them into the q1–q5 arrays and starts at level
 * 1. At the end of a round it scores the result, posts it and opens the results panel. GETQuestion
 * starts a ServerRequest coroutine whose GET callback, ConvertedReturnGETJSON, fills sQuestions.
 * useLocalData fills sQuestions from cached data instead. postResult reads
 * sQuestions.data.coin_rewards, so a response has to be loaded first. The nested classes match the
 * JSON received and sent, and Json.NET maps their property names to the keys.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public partial class SushiplierManager : MonoBehaviour
{
    /// <summary>
    /// Top-level GET response. Every value arrives as a string and is parsed only where it is
    /// needed.
    /// </summary>
    [System.Serializable]
    public class JsonResponse_P201
    {
        public string status { get; set; }
        public ResponseData_StandardAlgorithm data { get; set; }
    }

    /// <summary>
    /// Payload under data: planet info, the player's status on it, coin rewards, the top-score list
    /// and the question list. ConvertedReturnGETJSON reads the first five questions.
    /// </summary>
    [System.Serializable]
    public class ResponseData_StandardAlgorithm
    {
        public ResponsePlanet_StandardAlgorithm planet { get; set; }
        public ResponseStatus_StandardAlgorithm status { get; set; }
        public ResponseCoinReward coin_rewards { get; set; }
        public List<ResponsePlanetTopScore_StandardAlgorithm> planet_top_score { get; set; }
        public List<ResponseQuestions_StandardAlgorithm> questions { get; set; }
    }

    [System.Serializable]
    public class ResponsePlanet_StandardAlgorithm
    {
        public string id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string parameters { get; set; }
        public string question_count { get; set; }

        public ResponseBadges_StandardAlgorithm badges { get; set; }
    }

    [System.Serializable]
    public class ResponseBadges_StandardAlgorithm
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }

    /// <summary>
    /// status.difficulty becomes playerCurrentDifficulty and is stored for the planet.
    /// </summary>
    [System.Serializable]
    public class ResponseStatus_StandardAlgorithm
    {
        public string star { get; set; }
        public string difficulty { get; set; }
        public string top_score { get; set; }
    }

    [System.Serializable]
    public class ResponsePlanetTopScore_StandardAlgorithm
    {
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public string score { get; set; }
    }

    /// <summary>
    /// One question; its six fields map onto slots 0–5 of a q array.
    /// </summary>
    [System.Serializable]
    public class ResponseQuestions_StandardAlgorithm
    {
        public string id { get; set; }
        public string question { get; set; }
        public string question_multiplier_1 { get; set; }
        public string question_multiplier_2 { get; set; }
        public string question_row_1 { get; set; }
        public string question_row_2 { get; set; }
        public string answer { get; set; }
        public string difficulty { get; set; }
    }

    /// <summary>
    /// Body of the result POST, serialized with Json.NET. answers is userAnswerArr as it stands
    /// when postResult runs.
    /// </summary>
    [System.Serializable]
    public class JsonResult_StandardAlgorithm
    {
        public string score { get; set; }
        public string status { get; set; }
        public string difficulty { get; set; }
        public JSON_StandardAlgorithm_Badges badges { get; set; }
        public List<Answer_StandardAlgorithm> answers { get; set; }
    }

    [System.Serializable]
    public class JSON_StandardAlgorithm_Badges
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
    }

    [System.Serializable]
    public class Answer_StandardAlgorithm
    {
        public string question_id { get; set; }
        public string answer { get; set; }
        public string correct { get; set; }
    }

    /// <summary>
    /// Difficulty comes from the PlayerPrefs key playerSelectedDiff, or the literal "NULL" if it
    /// was never set. The reply arrives later through Callback_GET.
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += ConvertedReturnGETJSON;

        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    private void ConvertedReturnGETJSON(string _jsonStr)
    {
        print("jsonStr : " + _jsonStr);

        // Json.NET throws on malformed text, and a reply without data, status or questions fails
        // with a null reference below.
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P201>(_jsonStr);

        // The difficulty stored for the planet comes from the player's status. The integer
        // difficulty below comes from the first question, and postResult sends that integer.
        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        if (GameSetting.isOnline())
        {
            // An empty top-score list leaves the high-score label unchanged.
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                label_HighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                panel_Results.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        }
        else
        {
            label_HighScore.GetComponent<UILabel>().text = "Offline";
        }

        // Int32.Parse throws if this string is not an integer.
        difficulty = Int32.Parse(sQuestions.data.questions[0].difficulty);

        panel_Loading.SetActive(false);
        paneltutorialconfirm.SetActive(true);
        particleSakuraFlower.SetActive(true);
                    
        // Slots 0–5 hold the question, the two multipliers, the two rows and the answer. At least
        // five questions must be present, or these index lookups throw.
        q1[0] = sQuestions.data.questions[0].question;
        q1[1] = sQuestions.data.questions[0].question_multiplier_1;
        q1[2] = sQuestions.data.questions[0].question_multiplier_2;
        q1[3] = sQuestions.data.questions[0].question_row_1;
        q1[4] = sQuestions.data.questions[0].question_row_2;
        q1[5] = sQuestions.data.questions[0].answer;

        q2[0] = sQuestions.data.questions[1].question;
        q2[1] = sQuestions.data.questions[1].question_multiplier_1;
        q2[2] = sQuestions.data.questions[1].question_multiplier_2;
        q2[3] = sQuestions.data.questions[1].question_row_1;
        q2[4] = sQuestions.data.questions[1].question_row_2;
        q2[5] = sQuestions.data.questions[1].answer;

        q3[0] = sQuestions.data.questions[2].question;
        q3[1] = sQuestions.data.questions[2].question_multiplier_1;
        q3[2] = sQuestions.data.questions[2].question_multiplier_2;
        q3[3] = sQuestions.data.questions[2].question_row_1;
        q3[4] = sQuestions.data.questions[2].question_row_2;
        q3[5] = sQuestions.data.questions[2].answer;

        q4[0] = sQuestions.data.questions[3].question;
        q4[1] = sQuestions.data.questions[3].question_multiplier_1;
        q4[2] = sQuestions.data.questions[3].question_multiplier_2;
        q4[3] = sQuestions.data.questions[3].question_row_1;
        q4[4] = sQuestions.data.questions[3].question_row_2;
        q4[5] = sQuestions.data.questions[3].answer;

        q5[0] = sQuestions.data.questions[4].question;
        q5[1] = sQuestions.data.questions[4].question_multiplier_1;
        q5[2] = sQuestions.data.questions[4].question_multiplier_2;
        q5[3] = sQuestions.data.questions[4].question_row_1;
        q5[4] = sQuestions.data.questions[4].question_row_2;
        q5[5] = sQuestions.data.questions[4].answer;
        
        // A "0" in any multiplier or row slot becomes an empty string. Slot 0 and the answer in
        // slot 5 stay as sent.
        if ( q1[1] == "0" ) { q1[1] = string.Empty; }
        if ( q1[2] == "0" ) { q1[2] = string.Empty; }
        if ( q1[3] == "0" ) { q1[3] = string.Empty; }
        if ( q1[4] == "0" ) { q1[4] = string.Empty; }

        if ( q2[1] == "0" ) { q2[1] = string.Empty; }
        if ( q2[2] == "0" ) { q2[2] = string.Empty; }
        if ( q2[3] == "0" ) { q2[3] = string.Empty; }
        if ( q2[4] == "0" ) { q2[4] = string.Empty; }
        
        if ( q3[1] == "0" ) { q3[1] = string.Empty; }
        if ( q3[2] == "0" ) { q3[2] = string.Empty; }
        if ( q3[3] == "0" ) { q3[3] = string.Empty; }
        if ( q3[4] == "0" ) { q3[4] = string.Empty; }
        
        if ( q4[1] == "0" ) { q4[1] = string.Empty; }
        if ( q4[2] == "0" ) { q4[2] = string.Empty; }
        if ( q4[3] == "0" ) { q4[3] = string.Empty; }
        if ( q4[4] == "0" ) { q4[4] = string.Empty; }
        
        if ( q5[1] == "0" ) { q5[1] = string.Empty; }
        if ( q5[2] == "0" ) { q5[2] = string.Empty; }
        if ( q5[3] == "0" ) { q5[3] = string.Empty; }
        if ( q5[4] == "0" ) { q5[4] = string.Empty; }
        
        // resetlevel runs last, after every array has been filled.
        level = 1;
        resetlevel();
    }


    /// <summary>
    /// Loads the cached JSON for this planet and difficulty into sQuestions and shows Offline in
    /// both score places. A non-success status is only logged. This method does not fill q1–q5 or
    /// call resetlevel.
    /// </summary>
    private void useLocalData()
    {
        Debug.Log("Use LocalData");
        string data = GameSetting.GetLocalData(planetID, playerCurrentDifficulty);
        sQuestions = JsonConvert.DeserializeObject<JsonResponse_P201>(data);

        if (sQuestions.status.ToString() != "success")
            NGUIDebug.Log("Not able to get local Data " + planetID);

        label_HighScore.GetComponent<UILabel>().text = "Offline";
        panel_Results.GetComponent<ResultPageScript>().setWorldScore("Offline");
    }

    private void postResult()
    {
        Debug.Log("game end and calculating score");

        GameResult gr = new GameResult();
        // Scores the round from the planet, difficulty, NumOfCorrect and timeBonus. The result
        // feeds both the POST body and the results panel.
        gr = GameUtilZap.calculateGameResult(planetID.ToString(), playerCurrentDifficulty, NumOfCorrect, 5 , timeBonus, 60);
        print("gr.userScore : " + gr.userScore);

        // Prepare Result JSON Object
        JsonResult_StandardAlgorithm jsonResult = new JsonResult_StandardAlgorithm();
        JSON_StandardAlgorithm_Badges jsonBadges = new JSON_StandardAlgorithm_Badges();

        // Badge flags, score and pass status are sent as their ToString text.
        jsonBadges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        jsonBadges.speed = gr.isAcquiredSpeedBadge.ToString();

        jsonResult.score = gr.userScore.ToString();
        jsonResult.status = gr.isPassed.ToString();
        // Sends the integer difficulty parsed from the first question, not
        // playerCurrentDifficulty.
        jsonResult.difficulty = difficulty.ToString();
        jsonResult.badges = jsonBadges;
        jsonResult.answers = userAnswerArr;

        string temp = JsonConvert.SerializeObject(jsonResult);

        // Send Result to Server
        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += sr_PostCallBack;

        // The POST runs as a coroutine. The results panel below opens at once without waiting for
        // the reply, which sr_PostCallBack only prints.
        StartCoroutine(sr.wwwPOSTGameResult(planetID.ToString(), temp));

        // Open Result Panel
        panel_Results.SetActive(true);
        // The high score passed on is whatever the label shows, either a score or Offline.
        // coin_rewards is read from sQuestions.
        panel_Results.GetComponent<ResultPageScript>().setScore(
            "197"
            , gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge
            , gr.isAcquiredAccuracyBadge, gr.isPassed, difficulty.ToString(), "SUSHIPLIER", rankNameArr
            , label_HighScore.GetComponent<UILabel>().text
            , sQuestions.data.coin_rewards);
    }

    private void sr_PostCallBack(string postResult)
    {
        print ("postResult : " + postResult);
    }
}
