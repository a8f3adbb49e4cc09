/*
 * Payload that endAnim serializes with Json.NET and posts as the game result, with one answer per
 * scored question.
 */
using System.Collections.Generic;

public class JsonResultP10 {

    public string score { get; set; }
    public string status { get; set; }
    public string difficulty { get; set; }

    public JSONP10Badges badges { get; set; }
    public List<AnswerP10> answers { get; set; }
}


public class JSONP10Badges
{

    public string speed { get; set; }
    public string accuracy { get; set; }

}

public class AnswerP10
{

    public string question_id { get; set; }
    public string answer { get; set; }
    /// <summary>
    /// Set to "1" for a correct answer and "0" otherwise.
    /// </summary>
    public string correct { get; set; }

}
