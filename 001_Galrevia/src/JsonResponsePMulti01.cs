/*
 * Shapes for a two-sided question reply and its posted result, mapped by Newtonsoft.Json through
 * property names that match the JSON keys. Unlike the single-player shapes, questions here is a
 * single object. It holds a player list, whose entries carry level, experience and their own
 * questions, and an opponent list, whose entries carry a recorded answer sequence in ghost_data.
 * Nearly every field is a string, so any number has to be parsed by whatever reads it.
 */
using System.Collections.Generic;

public class JsonResponsePMulti01
{
    public string status { get; set; }
    public ResponseDataPMulti01 data { get; set; }
}

public class ResponseDataPMulti01
{
    public ResponsePlanetPMulti01 planet { get; set; }
    public ResponseStatusPMulti01 status { get; set; }
    public List<ResponsePlanetTopScorePMulti01> planet_top_score { get; set; }
    /// <summary>
    /// A single object rather than a list, so it must arrive as a JSON object, not an array.
    /// </summary>
    public ResponseQuestionsPMulti01 questions { get; set; }
}

public class ResponsePlanetPMulti01
{
    public string id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public string parameters { get; set; }
    public string question_count { get; set; }
    public ResponseBadgesPMulti01 badges { get; set; }
}

public class ResponseBadgesPMulti01
{
    public string speed { get; set; }
    public string accuracy { get; set; }
    public string score_mul_base { get; set; }
    public string score_mul_accuracy { get; set; }
    public string score_mul_speed { get; set; }
}

public class ResponseStatusPMulti01
{
    public string star { get; set; }
    public string difficulty { get; set; }
    public string top_score { get; set; }
}

public class ResponsePlanetTopScorePMulti01
{
    public string nickname1 { get; set; }
    public string nickname2 { get; set; }
    public string avatar { get; set; }
    public string score { get; set; }
}

public class ResponseQuestionsPMulti01
{
    public List<ResponsePlayerPMulti01> player { get; set; }
    public List<ResponseOpponentPMulti01> opponent { get; set; }
}

public class ResponsePlayerPMulti01
{
    public string level { get; set; }
    public string exp { get; set; }
    public string top_score { get; set; }
    /// <summary>
    /// Each question carries up to four options as separate fields instead of a list.
    /// </summary>
    public List<ResponsePlayerPMulti01Question> question { get; set; }
}

public class ResponsePlayerPMulti01Question
{
    public string id { get; set; }
    public string question { get; set; }
    public string question_option1 { get; set; }
    public string question_option2 { get; set; }
    public string question_option3 { get; set; }
    public string question_option4 { get; set; }
    public string answer { get; set; }
    public string difficulty { get; set; }
    public List<QuestionSubjectPMulti01> subject { get; set; }
}

public class QuestionSubjectPMulti01
{
    public string subject_code { get; set; }
    public string name { get; set; }
    public string description { get; set; }
}

public class ResponseOpponentPMulti01
{
    public string play_id { get; set; }
    public string level { get; set; }
    public string score { get; set; }
    /// <summary>
    /// One entry per answer the opponent gave, with its own complete_time and difficulty, so an
    /// earlier play can be followed step by step.
    /// </summary>
    public List<ResponseOpponentPMulti01GhostData> ghost_data { get; set; }
}

public class ResponseOpponentPMulti01GhostData
{
    public string answer { get; set; }
    public string answer_option { get; set; }
    public string correct { get; set; }
    public string complete_time { get; set; }
    public string difficulty { get; set; }
}

/// <summary>
/// The outgoing result; level and experience go alongside the score and the answer list.
/// </summary>
public class JsonResultPMulti01
{
    public string score { get; set; }
    public string status { get; set; }
    public string level { get; set; }
    public string experience { get; set; }
    public List<AnswerPMulti01> answers { get; set; }
}

public class AnswerPMulti01
{
    public string question_id { get; set; }
    public string answer { get; set; }
    public string answer_option { get; set; }
    /// <summary>
    /// A bool here, so it serializes as true or false, while the single-player answer record sends
    /// "1" or "0" as a string.
    /// </summary>
    public bool correct { get; set; }
    /// <summary>
    /// A string like the rest, so any timing must be formatted before it is set.
    /// </summary>
    public string complete_time { get; set; }
    public string difficulty { get; set; }
}
