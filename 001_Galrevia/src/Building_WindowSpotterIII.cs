using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One Window Spotter III building: its windows (points with grid coordinates), the door the police
/// come out of, and the line graph drawn over it while the player measures.
/// </summary>
public class Building_WindowSpotterIII : MonoBehaviour
{
    public List<Point_WindowSpotterIII> coordinateList = new List<Point_WindowSpotterIII>();

    // Plays forward to open the door and in reverse to close it.
    public UITweener doorTween;
    public GameObject lineGraph;

    /// <summary>
    /// Collects the building's windows.
    /// </summary>
    public void Initialize()
    {
        coordinateList.Clear();
        coordinateList.AddRange(GetComponentsInChildren<Point_WindowSpotterIII>(true));
    }

    /// <summary>
    /// Closed door and no line graph, ready for a new round.
    /// </summary>
    public void ResetBuilding()
    {
        doorTween.ResetToBeginning();
        doorTween.enabled = false;
        SetLineGraphActive(false);
    }

    public void OpenDoor()
    {
        doorTween.PlayForward();
    }

    public void CloseDoor()
    {
        doorTween.PlayReverse();
    }

    public float GetDoorDuration()
    {
        return doorTween.duration;
    }

    public void SetLineGraphActive(bool in_isActive)
    {
        lineGraph.SetActive(in_isActive);
    }
}
