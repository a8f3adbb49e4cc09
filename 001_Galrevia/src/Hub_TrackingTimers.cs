/*
 * Measures time spent in the current hub area and in the hub as a whole, and reports both as
 * TrackZapEvent analytics events. Both timers advance only while isHubReady is true. The area
 * timer is zeroed on every frame where it is false, so each area visit starts counting from zero.
 * Nothing in this class resets the scene total.
 */
using UnityEngine;

public class Hub_TrackingTimers : MonoBehaviour
{
    private static Hub_TrackingTimers _this;

    [Header("Tracking Stuff")]
    public static bool isHubReady;
    public GameObject currArea;
    private float totalTimeSpentInScene;
    private float totalTimeSpentInArea;

    private void Awake()
    {
        _this = this;
        isHubReady = false;
    }

    private void Update()
    {
        if (isHubReady == true)
        {
            totalTimeSpentInArea += Time.deltaTime;
            totalTimeSpentInScene += Time.deltaTime;
        }
        else
        {
            totalTimeSpentInArea = 0;
        }
    }

    public static void StopTrackingTimeInArea()
    {
        if (isHubReady == true)
        {
            // Reports only if tracking was running. The zeroing happens on the next Update after
            // the flag is cleared.
            TrackZapEvent.TrackEvent(TrackZapEvent.Category.HUB, "Time spent in: " + _this.currArea.name, _this.totalTimeSpentInArea.ToString("F2"));
        }
        isHubReady = false;
    }

    public static void StartTrackingTimeInArea(GameObject room)
    {
        _this.currArea = room;
        isHubReady = true;
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.HUB, "Going To Area", _this.currArea.name);
    }

    public static void StopTrackingToGoToScene(string sceneName)
    {
        // Sends the scene total but does not stop either timer or clear isHubReady.
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.HUB, "Time spent in Hub", _this.totalTimeSpentInScene.ToString("F2"));
        TrackZapEvent.TrackEvent(TrackZapEvent.Category.HUB, "Going To Scene", sceneName);
    }
}
