using UnityEngine;

/// <summary>
/// Breaking Tens board: counts of the ten-balls and one-balls on the left and right, and of the
/// answer's balls. A tapped ball takes itself away from its count; the stop flags lock a side while
/// the game animates.
/// </summary>
public class BreakingTensManager : MonoBehaviour
{
    public bool StopLinput;
    public bool StopRInput;
    public bool Stopstage2input;

    public int ball1int;
    public int ball1Onesint;
    public int ball2int;
    public int ball2Onesint;
    public int Answerballint;

    // One-balls of the answer, shown in order; AnswerOnesint of them are showing.
    public GameObject[] answerOnesBalls;
    public int AnswerOnesint;

    /// <summary>
    /// Takes one from the answer's ones: the last one-ball showing is hidden.
    /// </summary>
    public void FinalAnswerMinus1()
    {
        if (AnswerOnesint <= 0)
        {
            return;
        }

        AnswerOnesint--;
        answerOnesBalls[AnswerOnesint].SetActive(false);
    }
}
