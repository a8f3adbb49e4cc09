/*
 * Keeps state in static fields so it survives scene loads: the path-node index of the player's
 * position, a finished-lesson flag, a required pass streak and a difficulty string. The
 * parameterless instance methods let UI buttons in a scene set those static values.
 */
using UnityEngine;

public class DataStorage_QuestionSolver : MonoBehaviour
{
    public static int currentUserLevel;
    public static int currentGamePlayed;

    void Start()
    {
        Debug.Log("Current Level: " + currentUserLevel);
    }

    /// <summary>
    /// Despite its name, it stores the index into currentUserLevel. Navigator_QuestionSolver uses
    /// that value as a position in its path-node list.
    /// </summary>
    public static void SetUpCharPathNodeIndex(int in_currentIndex)
    {
        currentUserLevel = in_currentIndex;
        Debug.Log("currentCharLocationIndex: " + currentUserLevel);
    }

    void Update()
    {
    }

    /// <summary>
    /// Static, so the last button pressed decides the value for every later scene until it is
    /// changed again.
    /// </summary>
    public static int howManyInARowToPass = 5;
    public void TwoToPass()
    {
        howManyInARowToPass = 2;
    }

    public void ThreeToPass()
    {
        howManyInARowToPass = 3;
    }

    public void FourToPass()
    {
        howManyInARowToPass = 4;
    }

    public void FiveToPass()
    {
        howManyInARowToPass = 5;
    }

    /// <summary>
    /// Difficulty is held as a digit string from "1" to "5" and is set only by the buttons below.
    /// </summary>
    public static string difficulty = "1";

    public void Difficulty1()
    {
        difficulty = "1";
    }

    public void Difficulty2()
    {
        difficulty = "2";
    }

    public void Difficulty3()
    {
        difficulty = "3";
    }

    public void Difficulty4()
    {
        difficulty = "4";
    }

    public void Difficulty5()
    {
        difficulty = "5";
    }
}
