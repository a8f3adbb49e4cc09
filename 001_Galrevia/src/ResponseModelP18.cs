/*
 * Declares JSON shapes for another question set. The badges, status and top-score types match the
 * P124 ones. A question carries a float option_until_total and a subject list, and the result body
 * holds badges and per-question answers. Property names serve as the JSON keys.
 */
using System.Collections.Generic;

public class ResponseBadgesP18
{
    public string speed { get; set; }
    public string accuracy { get; set; }
    public string score_mul_base { get; set; }
    public string score_mul_accuracy { get; set; }
    public string score_mul_speed { get; set; }
}

public class ResponseStatusP18
{
    public string star { get; set; }
    public string difficulty { get; set; }
    public string top_score { get; set; }
}

public class ResponsePlanetTopScoreP18
{
    public string nickname1 { get; set; }
    public string nickname2 { get; set; }
    public string avatar { get; set; }
    public string score { get; set; }
}

public class ResponseQuestionsP18
{
    public string id { get; set; }
    public string question { get; set; }
    public string option_from { get; set; }
    /// <summary>
    /// Unlike the string fields beside it this is a float, so the JSON value must be numeric.
    /// </summary>
    public float option_until_total { get; set; }
    public string answer { get; set; }
    public string ruler_type { get; set; }
    public string difficulty { get; set; }
    public List<QuestionSubjectP18> subject { get; set; }
}

public class QuestionSubjectP18
{
    public string subject_code { get; set; }
    public string name { get; set; }
    public string description { get; set; }
}

/// <summary>
/// Same layout as JsonResultP124, so both serialize to the same JSON keys.
/// </summary>
public class JsonResultP18
{
    public string score { get; set; }
    public string status { get; set; }
    public string difficulty { get; set; }
    public JSONP18Badges badges { get; set; }


    public List<AnswerP18> answers { get; set; }
}

public class JSONP18Badges
{
    public string speed { get; set; }
    public string accuracy { get; set; }
}

public class AnswerP18
{
    public string question_id { get; set; }
    public string answer { get; set; }
    public string correct { get; set; }
}
