/*
 * Shapes of the question reply that Json.NET fills in getQuestionReturned, with properties matched
 * to JSON keys by name. The game reads the question list, the status difficulty, the planet id,
 * the top scores and the coin rewards. Most values stay strings that callers parse themselves.
 */
using System.Collections.Generic;


public class JsonResponseP10
{

    public string status { get; set; }
    public ResponseDataP10 data { get; set; }

}

public class ResponseDataP10
{

    public ResponsePlanetP10 planet { get; set; }
    public ResponseStatusP10 status { get; set; }
    public ResponseCoinReward coin_rewards { get; set; }
    public List<ResponsePlanetTopScoreP10> planet_top_score { get; set; }
    public List<ResponseQuestionsP10> questions { get; set; }

}

public class ResponsePlanetP10
{

    public string id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public string parameters { get; set; }
    public string question_count { get; set; }
    public ResponseBadgesP10 badges { get; set; }

}

public class ResponseBadgesP10
{

    public string speed { get; set; }
    public string accuracy { get; set; }
    public string score_mul_base { get; set; }
    public string score_mul_accuracy { get; set; }
    public string score_mul_speed { get; set; }

}

public class ResponseStatusP10
{

    public string star { get; set; }
    /// <summary>
    /// Parsed with int.Parse for the story card and compared with "1" for the tutorial label, so it
    /// must be a whole-number string.
    /// </summary>
    public string difficulty { get; set; }
    public string top_score { get; set; }

}

public class ResponsePlanetTopScoreP10
{

    public string nickname1 { get; set; }
    public string nickname2 { get; set; }
    public string avatar { get; set; }
    public string score { get; set; }

}

public class ResponseQuestionsP10
{

    public string id { get; set; }
    public string question { get; set; }
    /// <summary>
    /// An integer, compared directly with the collected point total on submit.
    /// </summary>
    public int answer { get; set; }
    public string option_type { get; set; }
    /// <summary>
    /// A cell count kept as text; int.Parse reads it when each question starts.
    /// </summary>
    public string option_generate { get; set; }
    public string difficulty { get; set; }
    public List<QuestionSubjectP10> subject { get; set; }

}

public class QuestionSubjectP10
{

    public string subject_code { get; set; }
    public string name { get; set; }
    public string description { get; set; }

}
