/*
 * Plain data classes for a server reply: a status string plus a data block holding a planet, a
 * status block, top-score entries and a list of questions. Every leaf value is a string, including
 * counts, scores, multipliers and difficulty, so any caller doing arithmetic must parse them
 * first.
 */
using System.Collections.Generic;


public class JsonResponseP07
{
	public string status { get; set; }
	public ResponseDataP07 data { get; set; }
}

public class ResponseDataP07
{
	public ResponsePlanetP07 planet { get; set; }
	public ResponseStatusP07 status { get; set; }
	public ResponseCoinReward coin_rewards { get; set; }
	/// <summary>
	/// Each entry holds two nickname strings, an avatar string and a score string.
	/// </summary>
	public List<ResponsePlanetTopScoreP07> planet_top_score { get; set; }
	public List<ResponseQuestionsP07> questions { get; set; }
}

public class ResponsePlanetP07
{
	public string id { get; set; }
	public string name { get; set; }
	public string description { get; set; }
	public string parameters { get; set; }
	/// <summary>
	/// The count is text, not a number.
	/// </summary>
	public string question_count { get; set; }
	public ResponseBadgesP07 badges { get; set; }
}
public class ResponseBadgesP07
{
	public string speed { get; set; }
	public string accuracy { get; set; }
	/// <summary>
	/// The three score multipliers are strings too.
	/// </summary>
	public string score_mul_base { get; set; }
	public string score_mul_accuracy { get; set; }
	public string score_mul_speed { get; set; }
}
public class ResponseStatusP07
{
	public string star { get; set; }
	public string difficulty { get; set; }
	public string top_score { get; set; }
}
public class ResponsePlanetTopScoreP07
{
	public string nickname1 { get; set; }
	public string nickname2 { get; set; }
	public string avatar { get; set; }
	public string score { get; set; }
}
public class ResponseQuestionsP07
{
	public string id { get; set; }
	public string difficulty { get; set; }
	/// <summary>
	/// Despite the plural name, this holds one object, not a list.
	/// </summary>
	public QuestionsQuestionP07 questions { get; set; }
	public QuestionsAnswerP07 answers { get; set; }
	public List<QuestionsSubjectP07> subject { get; set; }
}
public class QuestionsQuestionP07
{
	/// <summary>
	/// Prompts come in fixed left and right sets of three, with one answer string per question.
	/// </summary>
	public string left_question_1 { get; set; }
	public string left_question_2 { get; set; }
	public string left_question_3 { get; set; }
	public string right_question_1 { get; set; }
	public string right_question_2 { get; set; }
	public string right_question_3 { get; set; }
}
public class QuestionsAnswerP07
{
	public string answer { get; set; }
}
public class QuestionsSubjectP07
{
	public string subject_code { get; set; }
	public string name { get; set; }
	public string description { get; set; }
}
