using UnityEngine;

/// <summary>
/// Crash Ten parking row: the slot positions cars snap to, and how many cars of each team are
/// parked. A team's next car takes the slot at its counter, e.g. team B counting on from the
/// slots after team A's.
/// </summary>
public class GameManager_P218 : MonoBehaviour
{
    public Vector3[] fixedcarpos;
    public int teamAcarnum;
    public int teamBcarnum;
}
