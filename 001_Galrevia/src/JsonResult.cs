/*
 * Shape of a result: score, status, difficulty, speed and accuracy badges, and one answer entry
 * per question with a correct flag, all held as strings.
 */
using System.Collections.Generic;

public class JsonResultP07
{
	public string score { get; set; }
	public string status { get; set; }
	public string difficulty { get; set; }
	public JSONP07Badges badges { get; set; }
	public List<AnswerP07> answers { get; set; }
}

public class JSONP07Badges
{
	public string speed { get; set; }
	public string accuracy { get; set; }
}

public class AnswerP07
{
	public string question_id { get; set; }
	public string answer { get; set; }
	public string correct { get; set; }
}
