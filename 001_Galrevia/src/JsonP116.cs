/*
 * Plain property classes that mirror JSON payloads for Json.NET, with no logic of their own.
 * JsonResponseP116 wraps a status string and a ResponseDataP116, which nests planet details with
 * badges, a numeric status block, coin rewards, a top-score list and a question list.
 * JsonResultP116 holds a separate shape of score, status, difficulty, two badge values and a list
 * of answers. Json.NET matches JSON keys to these property names, so renaming a property breaks
 * that mapping.
 */
using Newtonsoft.Json;
using System.Collections.Generic;


public class JsonResponseP116
{
    /// <summary>
    /// This status is a string, while data.status one level down is a ResponseStatusP116 object.
    /// </summary>
    public string status { get; set; }
    public ResponseDataP116 data { get; set; }
}

public class ResponseDataP116
{
    public ResponsePlanetP116 planet { get; set; }
    public ResponseStatusP116 status { get; set; }
    public ResponseCoinReward coin_rewards { get; set; }
    public List<ResponsePlanetTopScoreP116> planet_top_score { get; set; }
    public List<ResponseQuestionsP116> questions { get; set; }

}
public class ResponsePlanetP116
{
    public string id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    /// <summary>
    /// question_count and the badge multiplier fields are strings, so callers must parse them
    /// before doing arithmetic.
    /// </summary>
    public string question_count { get; set; }
    public ResponseBadgesP116 badges { get; set; }
}

public class ResponseBadgesP116
{
    public string speed { get; set; }
    public string accuracy { get; set; }
    public string score_mul_base { get; set; }
    public string score_mul_accuracy { get; set; }
    public string score_mul_speed { get; set; }
}

public class ResponseStatusP116
{
    /// <summary>
    /// These are ints, so a non-numeric JSON value here makes deserialization fail.
    /// </summary>
    public int star { get; set; }
    public int difficulty { get; set; }
    public int top_score { get; set; }
}

public class ResponsePlanetTopScoreP116
{
    public string nickname1 { get; set; }
    public string nickname2 { get; set; }
    public string avatar { get; set; }
    public string score { get; set; }
}

public class ResponseQuestionsP116
{
    public string id { get; set; }
    /// <summary>
    /// The color/number values come as flat numbered pairs, five plus two fake_ pairs, so another
    /// pair needs two new properties.
    /// </summary>
    public string color_1 { get; set; }
    public string number_1 { get; set; }
    public string color_2 { get; set; }
    public string number_2 { get; set; }
    public string color_3 { get; set; }
    public string number_3 { get; set; }
    public string color_4 { get; set; }
    public string number_4 { get; set; }
    public string color_5 { get; set; }
    public string number_5 { get; set; }
    public string fake_color_1 { get; set; }
    public string fake_number_1 { get; set; }
    public string fake_color_2 { get; set; }
    public string fake_number_2 { get; set; }
    public string difficulty { get; set; }
}

public class QuestionSubjectP116 
{
    public string subject_code { get; set; }
    public string name { get; set; }
    public string description { get; set; }
}



public class JsonResultP116
{
    public string score { get; set; }
    public string status { get; set; }
    public string difficulty { get; set; }
    public JSONP116Badges badges { get; set; }
    public List<AnswerP116> answers { get; set; }
}

public class JSONP116Badges 
{
    public string speed { get; set; }
    public string accuracy { get; set; }
}

public class AnswerP116
{
    public string question_id { get; set; }
    public string answer { get; set; }
    /// <summary>
    /// correct is a string, not a bool.
    /// </summary>
    public string correct { get; set; }
}
