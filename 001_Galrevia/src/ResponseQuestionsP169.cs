/*
 * Property classes matching the JSON keys of another game's questions and of the result it posts,
 * with the same shape as the P146 result types.
 */
using System.Collections.Generic;
using ParseJsonTest;

/// <summary>
/// Each question carries three numbers with integer multipliers, the correct answer and four answer
/// options, all held as strings except the multipliers and difficulty.
/// </summary>
public class ResponseQuestionsP169
{
    public int id { get; set; }
    public string answer { get; set; }
    public string number1 { get; set; }
    public int number1_multiplier { get; set; }
    public string number2 { get; set; }
    public int number2_multiplier { get; set; }
    public string number3 { get; set; }
    public int number3_multiplier { get; set; }
    public string answer_option_1 { get; set; }
    public string answer_option_2 { get; set; }
    public string answer_option_3 { get; set; }
    public string answer_option_4 { get; set; }
    public int difficulty { get; set; }
    public List<QuestionSubjectP169> subject { get; set; }
}


public class QuestionSubjectP169
{
    public string subject_code { get; set; }
    public string name { get; set; }
    public string description { get; set; }
}

/// <summary>
/// All result fields are strings, so counts and flags must be converted before assignment.
/// </summary>
public class JsonResultP169
{
    public string score { get; set; }
    public string status { get; set; }
    public string difficulty { get; set; }
    public JSONP169Badges badges { get; set; }
    public List<AnswerP169> answers { get; set; }
}

public class JSONP169Badges
{
    public string speed { get; set; }
    public string accuracy { get; set; }
}

/// <summary>
/// One record per answered question; question_id and correct are strings, not numbers.
/// </summary>
public class AnswerP169
{
    public string question_id { get; set; }
    public string answer { get; set; }
    public string correct { get; set; }//1 correct, 0 false
}
