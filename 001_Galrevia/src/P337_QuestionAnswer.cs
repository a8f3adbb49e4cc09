/// <summary>
/// Start tile, tile count and equation text of one correct answer.
/// </summary>
public class P337_QuestionAnswer
{
    public int startIndex;
    public int tileCount;
    public string correctAnswer;
}
