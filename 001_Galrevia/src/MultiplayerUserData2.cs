using System.Collections.Generic;

/// <summary>
/// A ghost's run as the server sends it: one entry per question, in order, with the time it was
/// completed at, "1" when it was right, and its difficulty.
/// </summary>
public class MultiplayerUserData2
{
    public class GhostAnswer
    {
        public string complete_time;
        public string correct;
        public int difficulty;
    }

    public List<GhostAnswer> ghostData = new List<GhostAnswer>();
}
