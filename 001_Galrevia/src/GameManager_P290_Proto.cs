using UnityEngine;

/// <summary>
/// Matter Manipulator question: which measure (length, volume, height, size or weight) tells the
/// objects apart. The first tile dropped in the slot is the answer; it locks the slot through
/// submit and is judged against questionAnswer.
/// </summary>
public class GameManager_P290_Proto : MonoBehaviour
{
    // Measure the question asks for, in the tiles' words: "length", "volume", "height", "size" or
    // "weight".
    public string questionAnswer;

    public bool submit;
    public string submitstring;

    public bool isCorrect;
    public int correctCount;

    public void SubmitAnswer()
    {
        isCorrect = submitstring == questionAnswer;

        if (isCorrect)
        {
            correctCount++;
        }
    }

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;

    /// <summary>
    /// Reads out the name of the measure on the tile being picked up, e.g. "volume".
    /// </summary>
    public void playanswervo(string in_answer)
    {
        gameVoiceOverHandler.PlayVoiceOverByContext(in_answer);
    }
}
