/*
 * Plain property bags for two payloads. The first is a response tree rooted at JsonResponseP132: a
 * status string plus planet details, the player's star, difficulty and top score, coin rewards, a
 * top-score list and a question list. The second is a result tree rooted at JsonResultP132: score,
 * status, difficulty, speed and accuracy badges, and per-question answers. The classes hold no
 * logic, and most values, numeric-looking ones included, are typed as string, so callers must
 * parse them.
 */
using System.Collections.Generic;

public class JsonResponseP132{
    public string status{ get; set; }
    public ResponseDataP132 data{ get; set; }
}

public class ResponseDataP132{
    public ResponsePlanetP132 planet{ get; set; }
    public ResponseStatusP132 status{ get; set; }
    public ResponseCoinReward coin_rewards{ get; set; }
    public List<ResponsePlanetTopScoreP132> planet_top_score{ get; set; }
    public List<ResponseQuestionsP132> questions{ get; set; }

}

public class ResponsePlanetP132{
    public string id{ get; set; }
    public string name{ get; set; }
    public string description{ get; set; }
    /// <summary>
    /// Held as text, so the count must be parsed before any arithmetic.
    /// </summary>
    public string question_count{ get; set; }
    public ResponseBadgesP132 badges{ get; set; }
}

public class ResponseBadgesP132{
    public string speed{ get; set; }
    public string accuracy{ get; set; }
    public string score_mul_base{ get; set; }
    public string score_mul_accuracy{ get; set; }
    public string score_mul_speed{ get; set; }
}

public class ResponseStatusP132{
    public string star{ get; set; }
    /// <summary>
    /// This is the only int-typed value here, while ResponseQuestionsP132.difficulty and
    /// JsonResultP132.difficulty are strings.
    /// </summary>
    public int difficulty{ get; set; }
    public string top_score{ get; set; }
}

public class ResponsePlanetTopScoreP132{
    public string nickname1{ get; set; }
    public string nickname2{ get; set; }
    public string avatar{ get; set; }
    public string score{ get; set; }

}
public class ResponseQuestionsP132
{
    public string id { get; set; }

    /// <summary>
    /// Six colour and number pairs, matched by suffix, so color_n goes with number_n.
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
    public string color_6 { get; set; }
    public string number_6 { get; set; }

    /// <summary>
    /// Two more colour and number pairs, kept apart from the six above under the fake_ prefix.
    /// </summary>
    public string fake_color_1 { get; set; }
    public string fake_number_1 { get; set; }
    public string fake_color_2 { get; set; }
    public string fake_number_2 { get; set; }

    public string difficulty { get; set; }
}

public class QuestionSubjectP132{
    public string subject_code{ get; set; }
    public string name{ get; set; }
    public string description{ get; set; }
    
}


public class JsonResultP132{
    public string score{ get; set; }
    public string status{ get; set; }
    public string difficulty{ get; set; }
    public JSONP132Badges badges{ get; set; }
    public List<AnswerP132> answers{get;set;}
}

public class JSONP132Badges{
    public string speed{ get; set; }
    public string accuracy{ get; set; }
    
}


public class AnswerP132
{
    /// <summary>
    /// Every field is a string, including correct, so a yes/no value arrives as text.
    /// </summary>
    public string question_id { get; set; }
    public string answer { get; set; }
    public string correct { get; set; }
    
    
}
