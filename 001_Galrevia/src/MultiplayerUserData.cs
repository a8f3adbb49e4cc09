using System.Collections.Generic;

/// <summary>
/// A player's recorded run for the multiplayer ghost, saved and loaded as JSON: for each question
/// in order, the time it was answered at, the answer given and whether it was right.
/// </summary>
public class MultiplayerUserData
{
    public string playerID;
    public List<double> time = new List<double>();
    public List<string> answeredStr = new List<string>();
    public List<bool> isCorrect = new List<bool>();
}
