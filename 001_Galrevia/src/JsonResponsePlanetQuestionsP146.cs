/*
 * Plain property classes that Newtonsoft.Json fills from the planet-question response and that the
 * game manager serializes back as the game result; the lowercase property names are the JSON keys,
 * so renaming one breaks the mapping.
 */
using System.Collections.Generic;
using ParseJsonTest;

public class JsonResponseP146
{
    public string status { get; set; }
    public ResponseDataP146 data { get; set; }
}

/// <summary>
/// The game manager uses status.difficulty as the saved planet difficulty and planet.id to key the
/// result post, and takes the world score from the first planet_top_score entry.
/// </summary>
public class ResponseDataP146
{
    public ResponsePlanetP146 planet { get; set; }
    public ResponseStatusP146 status { get; set; }
    public ResponseCoinReward coin_rewards { get; set; }
    public List<ResponsePlanetTopScoreP146> planet_top_score { get; set; }

    public List<ResponseQuestionsP146> questions { get; set; }
}

public class ResponsePlanetP146
{
    public int id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public int question_count { get; set; }
    public ResponseBadgesP146 badges { get; set; }
}

public class ResponseBadgesP146
{
    public string speed { get; set; }
    public string accuracy { get; set; }
    public string score_mul_base { get; set; }
    public string score_mul_accuracy { get; set; }
    public string score_mul_speed { get; set; }
}

public class ResponseStatusP146
{
    public int star { get; set; }
    public int difficulty { get; set; }
    public int top_score { get; set; }
}

public class ResponsePlanetTopScoreP146
{
    public string nickname1 { get; set; }
    public string nickname2 { get; set; }
    public string avatar { get; set; }
    public string score { get; set; }
}

/// <summary>
/// option_hour and option_minute give the time the correct clock must show, and difficulty picks
/// the clock layout for this question.
/// </summary>
public class ResponseQuestionsP146
{
    public int id { get; set; }
    public string question { get; set; }
    public int option_hour { get; set; }
    public int option_minute { get; set; }
    public int difficulty { get; set; }
    public List<QuestionSubjectP146> subject { get; set; }
}

public class QuestionSubjectP146
{
    public string subject_code { get; set; }
    public string name { get; set; }
    public string description { get; set; }
}

/// <summary>
/// Built at game end and serialized for the result post; score, status and the badge flags hold
/// numbers or bools converted with ToString, e.g. "True".
/// </summary>
public class JsonResultP146
{
    public string score { get; set; }
    public string status { get; set; }
    public string difficulty { get; set; }
    public JSONP146Badges badges { get; set; }
    public List<AnswerP146> answers { get; set; }
}

public class JSONP146Badges
{
    public string speed { get; set; }
    public string accuracy { get; set; }
}
