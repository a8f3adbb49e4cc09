/// <summary>
/// Holds one answered question as strings: id, given answer, correctness.
/// </summary>
public class AnswerP120
{
	public AnswerP120()
	{
	}

	public string question_id { get; set; }

	public string answer { get; set; }

	public string correct { get; set; }
}
