using UnityEngine;

/// <summary>
/// The player's achievements: the AchievementItem assets set in the inspector, and which of them
/// are accomplished, kept in PlayerPrefs by achievement code.
/// </summary>
public class AchievementSystem : MonoBehaviour
{
	public static AchievementSystem instance;

	public AchievementItem[] achievementItems = new AchievementItem[0];

	private const string ACCOMPLISHED_KEY_PREFIX = "Achievement_";

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Marks the achievement of the code accomplished; a code with no achievement is ignored.
	/// </summary>
	public void AchievementAccomplish(string code)
	{
		if (GetAchievementItem(code) == null)
		{
			Debug.LogWarning("No achievement with code " + code + ".");
			return;
		}
		PlayerPrefs.SetInt(ACCOMPLISHED_KEY_PREFIX + code, 1);
	}

	public bool AchievementCheck(string code)
	{
		return PlayerPrefs.GetInt(ACCOMPLISHED_KEY_PREFIX + code, 0) == 1;
	}

	/// <summary>
	/// Every achievement becomes not accomplished again.
	/// </summary>
	public void ResetAchievements()
	{
		foreach (AchievementItem item in achievementItems)
		{
			if (item != null)
			{
				PlayerPrefs.DeleteKey(ACCOMPLISHED_KEY_PREFIX + item.achievementCode);
			}
		}
	}

	/// <summary>
	/// The achievement of the code, or null if there is none.
	/// </summary>
	public AchievementItem GetAchievementItem(string code)
	{
		foreach (AchievementItem item in achievementItems)
		{
			if (item != null && item.achievementCode == code)
			{
				return item;
			}
		}
		return null;
	}
}
