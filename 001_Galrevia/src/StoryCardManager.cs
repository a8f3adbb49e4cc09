using UnityEngine;

/// <summary>
/// The story card shown before a game's tutorial prompt. The game passes its story lines (one per
/// difficulty) and its card pictures; the card shows the line and picture for the player's
/// difficulty and the game's tutorial hint.
/// </summary>
public class StoryCardManager : MonoBehaviour
{
    public UI2DSprite storyCardSprite;
    public UILabel storyLabel;
    public UILabel storyTutorialLabel;

    [HideInInspector]
    public int difficulty;
    [HideInInspector]
    public string planetID;
    [HideInInspector]
    public string analyticCategory;
    [HideInInspector]
    public string analyticLabel;

    /// <summary>
    /// The story line is storyTextArray[difficulty - 1] and the picture storyCardSpriteArray[
    /// storyCardNumber - 1]; a number past either end uses the nearest entry. Both texts go through
    /// the localization lookup.
    /// </summary>
    public void SetStoryCardVariables(int in_difficulty, string in_planetID, Sprite[] storyCardSpriteArray, string[] storyTextArray, string storyTutorialText, int storyCardNumber, string in_analyticCategory, string in_analyticLabel)
    {
        difficulty = in_difficulty;
        planetID = in_planetID;
        analyticCategory = in_analyticCategory;
        analyticLabel = in_analyticLabel;

        if (storyLabel != null && storyTextArray != null && storyTextArray.Length > 0)
        {
            int textIndex = Mathf.Clamp(in_difficulty - 1, 0, storyTextArray.Length - 1);
            storyLabel.text = GameSetting.GetLocalizedString(storyTextArray[textIndex]);
        }

        if (storyCardSprite != null && storyCardSpriteArray != null && storyCardSpriteArray.Length > 0)
        {
            int spriteIndex = Mathf.Clamp(storyCardNumber - 1, 0, storyCardSpriteArray.Length - 1);
            storyCardSprite.sprite2D = storyCardSpriteArray[spriteIndex];
        }

        if (storyTutorialLabel != null)
        {
            storyTutorialLabel.text = GameSetting.GetLocalizedString(storyTutorialText);
        }
    }
}
