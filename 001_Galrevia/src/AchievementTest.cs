/*
 * Public wrappers that forward an achievement code to the AchievementSystem singleton to unlock,
 * query, reset or describe achievements, and log each result to the Unity console.
 */
using UnityEngine;

public class AchievementTest : MonoBehaviour
{
	public void AchievementAccomplish(string code)
	{
		AchievementSystem.instance.AchievementAccomplish(code);
	}
    
	public void AchievementCheck(string code)
	{
		Debug.Log(code + ": " + AchievementSystem.instance.AchievementCheck(code));
	}

	public void ResetAchievements()
	{
		AchievementSystem.instance.ResetAchievements();
	}

	public void AchievementDetails(string code)
	{
		AchievementItem item = AchievementSystem.instance.GetAchievementItem(code);
		// A null result means there is no entry for the code, so a warning is logged instead.
		if(item != null)
		{
			Debug.Log(item.achievementCode + " | " + item.achievementName + " (" + item.achievementValue + ") | " + item.achievementDescription);
		}
		else
		{
			Debug.LogWarning(code + " does not exist.");
		}
	}
}
