/*
 * Shapes for the question reply that the P03_i game manager reads and the result it posts, mapped
 * by Newtonsoft.Json through property names that match the JSON keys. Every value is a string, so
 * callers parse numbers themselves; for example, status.difficulty goes through int.Parse.
 */
using System.Collections.Generic;

public class JsonResponseP03_i
{
    /// <summary>
    /// The manager treats the reply as usable only when this is "success".
    /// </summary>
    public string status { get; set; }
    public ResponseDataP03_i data { get; set; }
}

public class ResponseDataP03_i
{
    public ResponsePlanetP03_i planet { get; set; }
    public ResponseStatusP03_i status { get; set; }
    public ResponseCoinReward coin_rewards { get; set; }
    /// <summary>
    /// Can be empty; only the first entry is read for the high score.
    /// </summary>
    public List<ResponsePlanetTopScoreP03_i> planet_top_score { get; set; }
    /// <summary>
    /// Read by index currentQID, up to the manager's numOfQuestions.
    /// </summary>
    public List<ResponseQuestionsP03_i> questions { get; set; }
}

public class ResponsePlanetP03_i
{
    public string id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public string parameters { get; set; }
    public string question_count { get; set; }
    public ResponseBadgesP03_i badges { get; set; }
}

public class ResponseBadgesP03_i
{
    public string speed { get; set; }
    public string accuracy { get; set; }
    public string score_mul_base { get; set; }
    public string score_mul_accuracy { get; set; }
    public string score_mul_speed { get; set; }
}

public class ResponseStatusP03_i
{
    public string star { get; set; }
    public string difficulty { get; set; }
    public string top_score { get; set; }
}

public class ResponsePlanetTopScoreP03_i
{
    public string nickname1 { get; set; }
    public string nickname2 { get; set; }
    public string avatar { get; set; }
    public string score { get; set; }
}

public class ResponseQuestionsP03_i
{
    public string id { get; set; }
    public string question { get; set; }
    /// <summary>
    /// Compared exactly with "TRUE" or "FALSE".
    /// </summary>
    public string answer { get; set; }
    public string answer_option_1 { get; set; }
    public string answer_option_2 { get; set; }
    public string image_id { get; set; }
    public string difficulty { get; set; }
    public List<QuestionSubjectP03_i> subject { get; set; }
}

public class QuestionSubjectP03_i
{
    public string subject_code { get; set; }
    public string name { get; set; }
    public string description { get; set; }
}

/// <summary>
/// Serialized with Formatting.None and posted as game_result.
/// </summary>
public class JsonResultP03_i
{
    public string score { get; set; }
    public string status { get; set; }
    public JSONP03_iBadges badges { get; set; }
    public List<AnswerP03_i> answers { get; set; }
}

public class JSONP03_iBadges
{
    public string speed { get; set; }
    public string accuracy { get; set; }
}

public class AnswerP03_i
{
    public string question_id { get; set; }
    public string answer { get; set; }
    /// <summary>
    /// "1" for a right answer and "0" for a wrong one.
    /// </summary>
    public string correct { get; set; }
}
