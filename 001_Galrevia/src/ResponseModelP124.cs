/*
 * Defines the shapes Newtonsoft.Json maps to and from. JsonResponseP124 and its nested types
 * mirror the question reply, and JsonResultP124, with its badges and answers, is the result body
 * posted at game end. Property names are the JSON keys, so renaming one breaks the mapping. Most
 * values are strings, and the game manager parses counts and budgets with int.Parse.
 */
using System.Collections.Generic;

public class JsonResponseP124
{
    public string status { get; set; }
    public ResponseDataP124 data { get; set; }
}

public class ResponseDataP124
{
    public ResponsePlanetP124 planet { get; set; }
    public ResponseStatusP124 status { get; set; }
    public ResponseCoinReward coin_rewards { get; set; }
    public List<ResponsePlanetTopScoreP124> planet_top_score { get; set; }
    public ResponseQuestionsP124 questions { get; set; }
}

public class ResponsePlanetP124
{
    public string id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public string parameters { get; set; }
    public string question_count { get; set; }
    public ResponseBadgesP124 badges { get; set; }
}

public class ResponseBadgesP124
{
    public string speed { get; set; }
    public string accuracy { get; set; }
    public string score_mul_base { get; set; }
    public string score_mul_accuracy { get; set; }
    public string score_mul_speed { get; set; }
}

public class ResponseStatusP124
{
    public string star { get; set; }
    public string difficulty { get; set; }
    public string top_score { get; set; }
}

public class ResponsePlanetTopScoreP124
{
    public string nickname1 { get; set; }
    public string nickname2 { get; set; }
    public string avatar { get; set; }
    public string score { get; set; }
}

public class ResponseQuestionsP124
{
    /// <summary>
    /// Read by index, one entry per round, so at least five are needed.
    /// </summary>
    public List<ResponseQuestionP124> question { get; set; }
    /// <summary>
    /// The game manager reads only item_price, taking the lowest and highest as the range for
    /// random board prices.
    /// </summary>
    public List<ResponsePriceListP124> price_list { get; set; }
}

public class ResponseQuestionP124
{
    public string id { get; set; }
    /// <summary>
    /// An empty item name marks an unused slot. Its item_number must still be an integer string,
    /// since all four counts are parsed.
    /// </summary>
    public string essential_item_1 { get; set; }
    public string item_number_1 { get; set; }
    public string essential_item_2 { get; set; }
    public string item_number_2 { get; set; }
    public string essential_item_3 { get; set; }
    public string item_number_3 { get; set; }
    public string essential_item_4 { get; set; }
    public string item_number_4 { get; set; }
    public string budget { get; set; }
    public string difficulty { get; set; }
}

public class ResponsePriceListP124
{
    public string item_name { get; set; }
    /// <summary>
    /// The only int in the reply types, so the JSON value must be numeric.
    /// </summary>
    public int item_price { get; set; }
}

public class JsonResultP124
{
    public string score { get; set; }
    public string status { get; set; }
    public string difficulty { get; set; }
    public JSONP124Badges badges { get; set; }


    public List<AnswerP124> answers { get; set; }
}

public class JSONP124Badges
{
    public string speed { get; set; }
    public string accuracy { get; set; }
}

/// <summary>
/// One entry per round; correct holds "1" or "0" as set in animSubmit.
/// </summary>
public class AnswerP124
{
    public string question_id { get; set; }
    public string answer { get; set; }
    public string correct { get; set; }
}
