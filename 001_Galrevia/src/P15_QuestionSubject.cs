/*
 * Plain data shapes for quiz content: a subject record, and a result that carries score, status,
 * difficulty, a speed and accuracy badge pair and a list of per-question answers. Every leaf value
 * is kept as a string, so numbers and flags arrive as text.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ADVance;
using Newtonsoft.Json;
using TMPro;
[System.Serializable]
public class QuestionSubjectP151
{
    public string subject_code { get; set; }
    public string name { get; set; }
    public string description { get; set; }
}

[System.Serializable]
public class JsonResultP151
{
    public string score { get; set; }
    public string status { get; set; }
    public string difficulty { get; set; }
    public JSONP151Badges badges { get; set; }// difficulty, score, badges, answers

    public List<AnswerP151> answers { get; set; }
}

[System.Serializable]
public class JSONP151Badges
{
    public string speed { get; set; }
    public string accuracy { get; set; }
}

[System.Serializable]
public class AnswerP151
{
    public string question_id { get; set; }
    public string answer { get; set; }
    public string correct { get; set; }
}
