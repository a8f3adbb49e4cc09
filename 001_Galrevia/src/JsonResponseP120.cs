/*
 * Plain data classes that Newtonsoft.Json fills from the question response. JsonResultP120 is the
 * one turned into the posted result. Property names match the JSON keys as written. Most values
 * are strings, even numeric ones, while the question layout fields are ints.
 */
using System.Collections.Generic;

public class JsonResponseP120
{
	// Used on Decoder 
	public JsonResponseP120()
	{}

	public string status { get; set; }
	public ResponseDataP120 data { get; set; }


}

public class ResponseDataP120
{
	public ResponseDataP120()
	{}

	public ResponsePlanetP120 planet { get; set;  }
	public ResponseStatusP120 status { get; set;  }
	public ResponseCoinReward coin_rewards { get; set;  }
	/// <summary>
	/// Only element 0 is read, as the planet's top score.
	/// </summary>
	public List<ResponsePlanetTopScoreP120> planet_top_score { get; set;  }
	/// <summary>
	/// Indexed by currentQID, so it needs at least numOfQuestions entries.
	/// </summary>
	public List<ResponseQuestionsP120> questions { get; set;  }

}

public class ResponsePlanetP120
{
	public ResponsePlanetP120()
	{}

	public string id { get; set; }
	public string name { get; set; }
	public string description { get; set; }
	public string parameters { get; set; }
	public string question_count { get; set; }
	public ResponseBadgesP120 badges { get; set; }

}

public class ResponseBadgesP120
{
	public ResponseBadgesP120()
	{}

	public string speed { get; set; }
	public string accuracy { get; set; }
	public string  score_mul_base { get; set; }
	public string score_mul_accuracy { get; set; }
	public string score_mul_speed { get; set; }
}

public class ResponseStatusP120
{
	public ResponseStatusP120()
	{}

	public string star { get; set; }
	public string difficulty { get; set; }
	public string top_score { get; set; }

}

public class ResponsePlanetTopScoreP120
{
	public ResponsePlanetTopScoreP120()
	{}

	public string nickname1 { get; set; }
	public string nickname2 { get; set; }
	public string avatar { get; set; }
	public string score { get; set; }
}

public class ResponseQuestionsP120
{
	public ResponseQuestionsP120()
	{}

	public string id { get; set; }
	/// <summary>
	/// Compared as a string with the player's chosen number.
	/// </summary>
	public string answer { get; set; }
	public int option_rows { get; set; }
	public int option_columns { get; set; }
	/// <summary>
	/// Picks the question set and is multiplied by the chosen number to get the clone count.
	/// </summary>
	public int option_boxes { get; set; }
	public int option_product { get; set; }
}

/// <summary>
/// Built in animEnd from the calculated result and the collected answers.
/// </summary>
public class JsonResultP120
{
	public JsonResultP120()
	{}
	public string score { get; set; }
	public string status { get; set; }

	public string difficulty { get; set; }

	public JSONP120Badges badges { get; set; }

	public List<AnswerP120> answers { get; set; }
}
