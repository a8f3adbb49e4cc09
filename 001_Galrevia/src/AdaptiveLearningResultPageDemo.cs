/*
 * Half a second after the scene starts, this builds sample adaptive-learning result data with
 * random values and shows it on whichever result pages are assigned. The standard page gets a
 * before-and-after pair of results, while the enterprise page gets only the current one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdaptiveLearningResultPageDemo : MonoBehaviour
{
	[SerializeField] private AdaptiveLearningResultPage resultPage;
	[SerializeField] private AdaptiveLearningResultPageForEnterprise resultPageForEnterprise;
	[SerializeField] private string planetID;
	[SerializeField] private string skillName;
	[SerializeField] private float skillPercentage;
	[SerializeField] private int numberOfStarsObtained;
	[SerializeField] private bool isPassedPreviously;
	[SerializeField] private bool isPassed;
	
	private List<AdaptiveLearningManager.ResultProgress> resultProgressList;
	
	private void Start()
	{
		// Invoke looks up the method by its string name, so renaming Show silently breaks the
		// delay.
		Invoke("Show", 0.5f);
	}

	private void Show()
	{
		this.resultProgressList = new List<AdaptiveLearningManager.ResultProgress>();
		// This seed entry sits at progress 0, so the progress list always starts from the origin.
		this.resultProgressList.Add(new AdaptiveLearningManager.ResultProgress(0, UnityEngine.Random.Range(0, 6), 0));
		float progress = 0;
		float totalTime = 0;
		// Steps of 0.02 to 0.1 are clamped at 1, so the loop always ends with an entry at exactly
		// 1. For example, 0.95 + 0.08 gives 1.03, which becomes 1 and stops the loop. totalTime
		// sums only the entries added here, not the seed.
		do
		{
			progress += UnityEngine.Random.Range(0.02f, 0.1f);
			if (progress > 1)
			{
				progress = 1;
			}
			AdaptiveLearningManager.ResultProgress resultProgress =
					new AdaptiveLearningManager.ResultProgress(progress, UnityEngine.Random.Range(0, 6),
						UnityEngine.Random.Range(10.0f, 100.0f));
			totalTime += resultProgress.GetTimeUsed();
			this.resultProgressList.Add(resultProgress);
			
		} while (progress < 1);

		// The integer overload of Random.Range excludes its maximum, so each count falls between
		// 10000 and 49999.
		int totalCorrect = UnityEngine.Random.Range(10000, 50000);
		int totalWrong = UnityEngine.Random.Range(10000, 50000);
		int totalFast = UnityEngine.Random.Range(10000, 50000);
		int totalSlow = UnityEngine.Random.Range(10000, 50000);
		int totalQuestion = totalCorrect + totalWrong + totalFast + totalSlow;
		
		// The previous result differs only by a percentage of 0 and its own passed flag, so the
		// page compares the configured values against a zero baseline.
		AdaptiveLearningManager.AdaptiveLearningResult resultPreviously =
				new AdaptiveLearningManager.AdaptiveLearningResult(planetID, skillName, 0, 2,
					numberOfStarsObtained, isPassedPreviously, totalTime, this.resultProgressList, totalCorrect, totalWrong, totalFast, totalSlow, totalQuestion, 5);
		AdaptiveLearningManager.AdaptiveLearningResult result =
			new AdaptiveLearningManager.AdaptiveLearningResult(planetID, skillName, skillPercentage, 2,
				numberOfStarsObtained, isPassed, totalTime, this.resultProgressList, totalCorrect, totalWrong, totalFast, totalSlow, totalQuestion, 5);
		// Each page is optional, so the demo can drive either one or both.
		if (this.resultPage != null)
		{
			this.resultPage.ShowResult(resultPreviously, result);
		}
		if (this.resultPageForEnterprise != null)
		{
			this.resultPageForEnterprise.ShowResult(result);
		}
	}
}
