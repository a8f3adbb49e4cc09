using UnityEngine;

/// <summary>
/// Keeps which achievements the player has accomplished. The achievements are the AchievementItem
/// assets listed in the inspector, found by their code; an accomplished one is kept in PlayerPrefs
/// so it stays accomplished in later sessions.
/// </summary>
public class AchievementSystem : MonoBehaviour
{
	public static AchievementSystem instance;

	public AchievementItem[] achievementItems;

	private const string PREFKEY_ACHIEVEMENT = "Achievement_";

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
	/// Marks the achievement accomplished. A code no item has is only logged.
	/// </summary>
	public void AchievementAccomplish(string code)
	{
		if (GetAchievementItem(code) == null)
		{
			Debug.LogWarning("No achievement has the code " + code);
			return;
		}

		PlayerPrefs.SetInt(PREFKEY_ACHIEVEMENT + code, 1);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// True once the achievement has been accomplished.
	/// </summary>
	public bool AchievementCheck(string code)
	{
		return PlayerPrefs.GetInt(PREFKEY_ACHIEVEMENT + code, 0) == 1;
	}

	/// <summary>
	/// Makes every listed achievement unaccomplished again.
	/// </summary>
	public void ResetAchievements()
	{
		foreach (AchievementItem item in achievementItems)
		{
			PlayerPrefs.DeleteKey(PREFKEY_ACHIEVEMENT + item.achievementCode);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The item with the code, or null when there is none.
	/// </summary>
	public AchievementItem GetAchievementItem(string code)
	{
		if (achievementItems == null)
		{
			return null;
		}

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
