/*
 * Newtonsoft maps the question response onto these classes by property name. JsonResponseP151 is
 * the root, and its data holds the planet, the player status whose difficulty is stored and posted
 * back, coin rewards, top scores and the question list.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class JsonResponseP151
{
	public string status { get; set; }

	public ResponseDataP151 data { get; set; } 
}

public class ResponseDataP151
{
	public ResponsePlanetP151 planet{ get; set; }

	public ResponseStatusP151 status{ get; set; }

	public ResponseCoinReward coin_rewards { get; set; }

	/// <summary>
	/// Scores are strings, and only the first entry is displayed.
	/// </summary>
	public List<ResponsePlanetTopScoreP151>planet_top_score { get; set; }

	public List<ResponseQuestionsP151> questions { get; set; }
}

public class ResponsePlanetP151
{
	public int id { get; set; }

	public string name { get; set; }

	public string description { get; set; }

	public int question_count { get; set; }

	public ResponseBadgesP151 badges{ get; set; }
}

public class ResponseBadgesP151
{
	public string speed { get; set; }

	public string accuracy { get; set; }

	public string score_mul_base { get; set; }

	public string score_mul_accuracy { get; set; }

	public string score_mul_speed { get; set; }
}

public class ResponseStatusP151
{
	public int star { get; set; }

	public int difficulty { get; set; }

	public int top_score { get; set; }

}

public class ResponsePlanetTopScoreP151
{
	public string nickname1 { get; set; }

	public string nickname2 { get; set; }

	public string avatar { get; set; }

	public string score { get; set; }

}

/// <summary>
/// The question text is split by character position, option_hour and option_minute build the
/// comparison key, and difficulty picks the clock layout.
/// </summary>
public class ResponseQuestionsP151
{
	public int id { get; set; }

	public string question {get; set; }

	public int option_hour { get; set; }

	public int option_minute { get; set; }

	public int difficulty { get; set; } 

	public List<QuestionSubjectP151> subject { get; set; }
}

/// <summary>
/// Holds a question id, answer text and correct flag, all as strings.
/// </summary>
public class AnswerP146
{
	public string question_id { get; set; }

	public string answer { get; set; }

	public string correct { get; set; }
}
