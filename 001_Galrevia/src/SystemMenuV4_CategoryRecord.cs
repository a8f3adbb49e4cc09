/*
 * Shows one category's saved adaptive-learning result on a menu record. A refresh looks for a
 * stored result for the current student and category, copies its time, star count, pass flag and
 * skill percentage into the public fields, then tints, fills or reveals the icons to match. A tap
 * hands this record to the menu manager to open its progress view.
 */
using UnityEngine;

public class SystemMenuV4_CategoryRecord : MonoBehaviour
{
	public int					categoryID;
	public string				categoryName = string.Empty;
	public string                   categoryDesc = string.Empty;
	public int					obtainedStars;
	public float				skillRating;
	public float				gameClearTime;
	public bool					isPassed;
	public UI2DSprite[]			spriteCollectibles;
	public UI2DSprite[]			spriteStars;
	[HideInInspector]public AdaptiveLearningManager.AdaptiveLearningResult result;

	/// <summary>
	/// All stars start hidden, and refresh activates at most one of them, so no star shows until a
	/// result with stars is loaded.
	/// </summary>
	void Awake()
	{
		foreach(UI2DSprite ui in spriteStars)
			ui.gameObject.SetActive(false);
	}

	public void TappedMe()
	{
		SystemMenuV4.mManager.PanelRecordsOpenCategoryProgress(this);
	}

	public void RefreshIconSprites()
	{
		// Refresh does nothing while the record is inactive in the hierarchy, so it has to be
		// called again once the record is shown.
		if(!gameObject.activeInHierarchy)
			return;
		
		// When no saved result exists for this student and category, the record is greyed out and
		// the skill fill emptied, and nothing is loaded.
		if(!PlayerPrefs.HasKey( GameSystemDataManagement_Data.data.playerStudentID + "_AdaptiveLearningResultData_" + categoryID.ToString() ))
		{
			GetComponent<UI2DSprite>().color = new Color( 0.2f, 0.2f, 0.2f );
			foreach(UI2DSprite ui in spriteCollectibles)
				ui.color = new Color( 0.2f, 0.2f, 0.2f );
			spriteCollectibles[0].GetComponent<UI2DSprite>().color = new Color( 0.2f, 0.2f, 0.2f );
			spriteCollectibles[1].fillAmount = 0f;
			return;
		}
		
		result = AdaptiveLearningManager.LoadAdaptiveLearningResultData( GameSystemDataManagement_Data.data.playerStudentID, categoryID.ToString() );
		gameClearTime = result.GetTotalTime();
		obtainedStars = result.GetNumberOfStarsObtained();
		isPassed = result.GetIsPassed();
		skillRating = result.GetSkillPercentage();
		
		if(obtainedStars == 0)
		{
			GetComponent<UI2DSprite>().color = new Color( 0.2f, 0.2f, 0.2f );
			foreach(UI2DSprite ui in spriteCollectibles)
				ui.color = new Color( 0.2f, 0.2f, 0.2f );
			spriteCollectibles[0].GetComponent<UI2DSprite>().color = new Color( 0.2f, 0.2f, 0.2f );
			spriteCollectibles[1].fillAmount = 0f;
		}
		else
		{
			// skillRating is used directly as the fill fraction.
			spriteCollectibles[1].fillAmount = skillRating;
			spriteCollectibles[0].GetComponent<UI2DSprite>().color = Color.white;
			// Only the star matching the count is shown: 3 stars activates spriteStars[2], and a
			// count larger than the array shows none.
			if((obtainedStars - 1) < spriteStars.Length)
				if(spriteStars[obtainedStars-1] != null)
					spriteStars[obtainedStars-1].gameObject.SetActive(true);
		}
	}
}
