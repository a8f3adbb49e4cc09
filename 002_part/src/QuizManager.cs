/*
 * A scene-scoped singleton that stores the planet ID and total game time passed to SetUp;
 * IsEnabled reports whether the current scene has an instance.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuizManager : SingletonForScene<QuizManager>
{
    private string currentPlanetID = string.Empty;
    private float currentTotalGameTime;

    public static bool IsEnabled()
    {
        return SingletonForScene<QuizManager>.Instance != null;
    }

    public void SetUp(string planetID, float totalGameTime)
    {
        currentPlanetID = planetID;
        currentTotalGameTime = totalGameTime;
    }

    public void StartTimer()
    {
        
    }

    public void StopTimer()
    {
        
    }
}
