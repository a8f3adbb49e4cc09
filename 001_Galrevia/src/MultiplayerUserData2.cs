using System.Collections.Generic;

/// <summary>
/// An opponent's recorded answers (the server's ghost_data) that a ghost replays in the vertical
/// multiplayer race, in answering order.
/// </summary>
public class MultiplayerUserData2
{
    public List<GhostData> ghostData = new List<GhostData>();

    public class GhostData
    {
        /// <summary>
        /// Seconds from the start of the race at which the answer was given.
        /// </summary>
        public string complete_time { get; set; }
        /// <summary>
        /// "1" when the answer was correct.
        /// </summary>
        public string correct { get; set; }
        public int difficulty { get; set; }
    }
}
