using System.Collections.Generic;

/// <summary>
/// One player's run of the multiplayer race, saved as JSON and replayed by a ghost: per answered
/// question, in order, the time it was answered at, the answer and whether it was correct.
/// </summary>
public class MultiplayerUserData
{
    public string playerID;
    public List<double> time = new List<double>();
    public List<string> answeredStr = new List<string>();
    public List<bool> isCorrect = new List<bool>();
}
