/*
 * Shapes the question-fetch JSON read by Newtonsoft.Json: a status string plus a data block with
 * planet info, difficulty status, coin rewards, top scores and questions.
 */
using UnityEngine;
using System.Collections.Generic;

public class JsonResponseP18
{
	public JsonResponseP18 ()
	{
	}

	public string status { get; set; }

	public ResponseDataP18 data { get; set; }
}

public class ResponseDataP18
{
	public ResponseDataP18 ()
	{
	}

	public ResponsePlanetP18 planet { get; set; }

	public ResponseStatusP18 status { get; set; }
	public ResponseCoinReward coin_rewards { get; set; }
    
	/// <summary>
	/// GameManagerP18 reads only element 0, and only when the list is non-empty.
	/// </summary>
	public List<ResponsePlanetTopScoreP18> planet_top_score { get; set; }

	public List<ResponseQuestionsP18> questions { get; set; }
}

public class ResponsePlanetP18
{
	public ResponsePlanetP18 ()
	{
	}

	public string id { get; set; }

	public string name { get; set; }

	public string description { get; set; }

	public string parameters { get; set; }

	public string question_count { get; set; }

	public ResponseBadgesP18 badges { get; set; }
}
