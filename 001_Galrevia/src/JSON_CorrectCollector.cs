using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Top-level response holding a status string and a data object. No property carries a JsonProperty
/// attribute, so Newtonsoft.Json matches each property to the JSON key of the same name.
/// </summary>
public class JsonResponse_CorrectCollector {
    public string status { set; get; }
    public ResponseData_CorrectCollector data { set; get; }
}

/// <summary>
/// The list properties have no initializer, so they stay null when their key is absent from the
/// JSON.
/// </summary>
public class ResponseData_CorrectCollector {
    public ResponsePlanet_CorrectCollector planet { set; get; }
    public ResponseStatus_CorrectCollector status { set; get; }
    public ResponseCoinReward coin_rewards { set; get; }
    public List<ResponsePlanetTopScore_CorrectCollector> planet_top_score { set; get; }
    public List<ResponseQuestions_CorrectCollector> questions { set; get; }
}

/// <summary>
/// The badge values and score-multiplier values are stored as strings, so any arithmetic on them
/// needs parsing first.
/// </summary>
public class ResponseBadges_CorrectCollector {
    public string speed { set; get; }
    public string accuracy { set; get; }
    public string score_mul_base { set; get; }
    public string score_mul_accuracy { set; get; }
    public string score_mul_speed { set; get; }
}

public class ResponseStatus_CorrectCollector {
    public string star { set; get; }
    public string difficulty { set; get; }
    public string top_score { set; get; }
}

public class ResponsePlanetTopScore_CorrectCollector {
    public string nickname1 { set; get; }
    public string nickname2 { set; get; }
    public string avatar { set; get; }
    public string score { set; get; }
}

/// <summary>
/// Each question carries its expected answer alongside the question text, two object fields and its
/// subject entries. Every scalar here, including id and difficulty, is a string.
/// </summary>
public class ResponseQuestions_CorrectCollector {
    public string id { set; get; }
    public string question { set; get; }
    public string question_type { set; get; }
    public string shapeID { set; get; }
    public string question_object_1 { set; get; }
    public string question_object_2 { set; get; }
    public string answer { set; get; }
    public string image_id { set; get; }
    public string difficulty { set; get; }
    public List<QuestionSubject_CorrectCollector> subject { set; get; }
}

public class QuestionSubject_CorrectCollector {
    public string subject_code { set; get; }
    public string name { set; get; }
    public string description { set; get; }
}


/// <summary>
/// Result shape that combines score, status, difficulty and badges with a list of per-question
/// answers.
/// </summary>
public class JsonResult_CorrectCollector {
    public string score { set; get; }
    public string status { set; get; }
    public string difficulty { set; get; }
    public JSON_CorrectCollector_Badges badges { set; get; }
    public List<Answer_CorrectCollector> answers  { set; get; }
}


public class JSON_CorrectCollector_Badges {
    public string speed { set; get; }
    public string accuracy { set; get; }
}

/// <summary>
/// The correct field is a string rather than a bool, so callers must compare its text.
/// </summary>
public class Answer_CorrectCollector {
    public string question_id { set; get; }
    public string answer { set; get; }
    public string correct { set; get; }
}
