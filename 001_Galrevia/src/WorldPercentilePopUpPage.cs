/*
 * Pop-up showing the player's world ranking badge, best game and total play time. SetUp turns the
 * total best score and the percentile table into a top percentage and activates the matching badge
 * and texts. It also finds the highest-scoring planet across all systems and re-anchors the back
 * button to the UI root. Show fills the play-time label and scales the container in, revealing the
 * back button when the tween ends. Hide hides the button first and deactivates the page after the
 * reverse tween.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class WorldPercentilePopUpPage : MonoBehaviour
{
	[SerializeField]
	private UIRoot uiRootRef;

	[SerializeField]
	private TweenScale containerTweenScale;

	[SerializeField]
	private GameObject[] badgeObjects;

	[SerializeField]
	private GameObject badgeContainerObject;

	[SerializeField]
	private GameObject badgeParticleObject;

	[SerializeField]
	private GameObject worldTopPercentageBoard;

	[SerializeField]
	private UILabel worldTopPercentageLabel;

	[SerializeField]
	private UILabel worldPercentileDescription;

	[SerializeField]
	private UILabel bestGameLabel;

	[SerializeField]
	private UILabel totalPlayTimeLabel;

	[SerializeField]
	private UIWidget backButtonUiWidget;

	private bool isShowing;

	private bool isHidingInProgress;

	/// <summary>
	/// Upper bounds of the badge bands from best to worst; band index i selects badgeObjects[i].
	/// </summary>
	[SerializeField]
	private int[] badgePercentageLevels = new int[5]
	{
		5,
		15,
		30,
		50,
		100
	};

	private EventDelegate onShowingCompleteEventDelegate;

	private EventDelegate onHidingCompleteEventDelegate;

	public bool GetIsShowing()
	{
		return isShowing;
	}

	/// <summary>
	/// Returns the first band whose bound is at least the percentage, e.g. 20 gives 2 (bound 30)
	/// and 5 gives 0; anything above the last bound gives -1.
	/// </summary>
	private int GetBadgeIndex(int topPercentage)
	{
		float levelCount = badgePercentageLevels.Length;
		for (int i = 0; i < levelCount; i++)
		{
			if (topPercentage <= badgePercentageLevels[i])
			{
				return i;
			}
		}
		return -1;
	}

	public void SetUp(UserMap.MainSystemDataAPI userMapData)
	{
		int total_best_score = userMapData.profile.total_best_score;
		PercentileCalculator.PercentileInfo[] percentile_for_all_games = userMapData.percentile_for_all_games;
		int topPercentage = PercentileCalculator.GetTopPercentage(total_best_score, percentile_for_all_games);
		// Zero or below means no ranking, so only the two texts are set and no badge or board is
		// touched.
		if (topPercentage > 0)
		{
			int badgeIndex = GetBadgeIndex(topPercentage);
			bool isLowestBadge = false;
			badgeContainerObject.SetActive(true);
			if (badgeIndex >= 0)
			{
				badgeObjects[badgeIndex].SetActive(true);
				if (badgeIndex == 0)
				{
					badgeParticleObject.SetActive(true);
				}
				// The last badge counts as lowest, e.g. 80% lands in the 100 band, hides the board
				// and shows the improvement text.
				if (badgeIndex == badgeObjects.Length - 1)
				{
					isLowestBadge = true;
				}
			}
			else
			{
				// A percentage above every bound falls back to the last badge.
				badgeObjects[badgeObjects.Length - 1].SetActive(true);
				isLowestBadge = true;
			}
			if (!isLowestBadge)
			{
				worldTopPercentageBoard.SetActive(true);
				worldTopPercentageLabel.text = GameSetting.GetLocalizedString("World Top") + " " + topPercentage + "%";
				// The localized sentence holds a 000% placeholder that is replaced with the
				// number, e.g. "TOP 15%".
				worldPercentileDescription.text = GameSetting.GetLocalizedString("You are the TOP 000% among the mathlings in the world.").Replace("000%", topPercentage + "%");
			}
			else
			{
				worldTopPercentageBoard.SetActive(false);
				worldPercentileDescription.text = GameSetting.GetLocalizedString("There is room for improvement.");
			}
		}
		else
		{
			worldTopPercentageLabel.text = GameSetting.GetLocalizedString("Insufficient data");
			worldPercentileDescription.text = GameSetting.GetLocalizedString("Insufficient data");
		}
		string bestGameName = string.Empty;
		// Starting at -1 lets a planet scoring 0 still be chosen; on ties the first planet found
		// is kept.
		int bestScore = -1;
		List<UserMap.SystemsData> system_planet = userMapData.system_planet;
		int i = 0;
		for (int systemCount = system_planet.Count; i < systemCount; i++)
		{
			List<UserMap.SubSystems> subsystem = system_planet[i].subsystem;
			int j = 0;
			for (int subsystemCount = subsystem.Count; j < subsystemCount; j++)
			{
				List<UserMap.SystemPlanets> planet = subsystem[j].planet;
				int k = 0;
				for (int planetCount = planet.Count; k < planetCount; k++)
				{
					UserMap.SystemPlanets systemPlanets = planet[k];
					int best_score = systemPlanets.result_progress.best_score;
					if (best_score > bestScore)
					{
						bestGameName = systemPlanets.name;
						bestScore = best_score;
					}
				}
			}
		}
		if (bestGameName != string.Empty)
		{
			// For Chinese and Russian the planet name goes through the localization table; other
			// languages show it as stored.
			if (GameUtilZap.GetSelectedLanguageCode() == "zh-CN")
			{
				bestGameLabel.text = GameSetting.GetLocalizedString(bestGameName);
			}
			else if (GameUtilZap.GetSelectedLanguageCode() == "ru")
			{
				bestGameLabel.text = GameSetting.GetLocalizedString(bestGameName);
			}
			else
			{
				bestGameLabel.text = bestGameName;
			}
		}
		else
		{
			bestGameLabel.text = string.Empty;
		}
		Transform transform = uiRootRef.transform;
		backButtonUiWidget.updateAnchors = UIRect.AnchorUpdate.OnUpdate;
		// Top and bottom are offsets from the root's top edge, and left and right from its left
		// edge, which gives a 256 by 256 box near the top-left corner.
		backButtonUiWidget.topAnchor.Set(transform, 1f, -4f);
		backButtonUiWidget.bottomAnchor.Set(transform, 1f, -260f);
		backButtonUiWidget.leftAnchor.Set(transform, 0f, 12f);
		backButtonUiWidget.rightAnchor.Set(transform, 0f, 268f);
		backButtonUiWidget.UpdateAnchors();
	}

	public void Show()
	{
		isShowing = true;
		base.gameObject.SetActive(true);
		long playTimeInMilliseconds = TotalPlayTimeCounter.Instance.GetPlayTimeInMilliseconds();
		System.TimeSpan timeSpan = System.TimeSpan.FromMilliseconds(playTimeInMilliseconds);
		// Days are whole days, and hours and minutes are the remainders; e.g. 90,061,000 ms reads
		// 1 day 1 hour 1 minute. Plurals start above 1, so 0 stays singular.
		int days = System.Convert.ToInt32(System.Math.Floor(timeSpan.TotalDays));
		int hours = timeSpan.Hours;
		int minutes = timeSpan.Minutes;
		string dayUnit = "day";
		if (days > 1)
		{
			dayUnit += "s";
		}
		string hourUnit = "hour";
		if (hours > 1)
		{
			hourUnit += "s";
		}
		string minuteUnit = "minute";
		if (minutes > 1)
		{
			minuteUnit += "s";
		}
		string localizedDayUnit = GameSetting.GetLocalizedString(dayUnit);
		string localizedHourUnit = GameSetting.GetLocalizedString(hourUnit);
		string localizedMinuteUnit = GameSetting.GetLocalizedString(minuteUnit);
		totalPlayTimeLabel.text = string.Format("{0} " + localizedDayUnit + " {1} " + localizedHourUnit + " {2} " + localizedMinuteUnit, days, hours, minutes);
		onShowingCompleteEventDelegate = new EventDelegate(OnShowingComplete);
		// OnShowingComplete removes this handler so the later reverse play does not re-show the
		// back button.
		containerTweenScale.onFinished.Add(onShowingCompleteEventDelegate);
		containerTweenScale.PlayForward();
	}

	private void OnShowingComplete()
	{
		containerTweenScale.RemoveOnFinished(onShowingCompleteEventDelegate);
		onShowingCompleteEventDelegate = null;
		backButtonUiWidget.gameObject.SetActive(true);
	}

	public void Hide()
	{
		if (!isHidingInProgress)
		{
			// The back button is hidden before the page starts shrinking.
			backButtonUiWidget.gameObject.SetActive(false);
			isHidingInProgress = true;
			onHidingCompleteEventDelegate = new EventDelegate(OnHidingComplete);
			containerTweenScale.onFinished.Add(onHidingCompleteEventDelegate);
			containerTweenScale.PlayReverse();
		}
	}

	private void OnHidingComplete()
	{
		containerTweenScale.RemoveOnFinished(onHidingCompleteEventDelegate);
		onHidingCompleteEventDelegate = null;
		base.gameObject.SetActive(false);
		isShowing = false;
		isHidingInProgress = false;
	}

	public void ClickToClose()
	{
		Hide();
	}
}
