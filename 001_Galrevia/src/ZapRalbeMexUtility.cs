/*
 * Static helpers that forward to UserProfileManager, GameSetup and PlayerPrefs. They also open
 * message and announcement boxes with optional localization, and every box is set to the pop-up
 * message-box depth.
 */
using UnityEngine;

public class ZapRalbeMexUtility : MonoBehaviour
{
	public static string GetCurrentLoggedInGameCode()
	{
		return UserProfileManager.GetCurrentLoggedInGameCode();
	}

	public static UserMap.JsonResponsePSM GetCurrentLoggedInUserMap()
	{
		return UserProfileManager.GetCurrentLoggedInUserMap();
	}

	/// <summary>
	/// With needToLocalize true, the title and message are both looked up through
	/// GameSetting.GetLocalizedString, so callers such as SignUpForm pass English keys.
	/// </summary>
	public static GameMessageBox ShowGameMessageBox(string title, string message, bool needToLocalize = false, GameMessageBox.OnClickCallback onClosedCallback = null)
	{
		string title2 = (needToLocalize ? GameSetting.GetLocalizedString(title) : title);
		string message2 = (needToLocalize ? GameSetting.GetLocalizedString(message) : message);
		return GameMessageBox.ShowSmartMessageBoxUniversal(title2, message2, onClosedCallback).SetDepth(GameSetup.UI_PANEL_DEPTH_OF_POP_UP_MESSAGE_BOX);
	}

	/// <summary>
	/// Variant with its own button label, localized as well when asked, and a button width that
	/// defaults to 300.
	/// </summary>
	public static GameMessageBox ShowGameMessageBox(string title, string message, string buttonLabel, bool needToLocalize, float buttonWidth = 300f, GameMessageBox.OnClickCallback onClosedCallback = null)
	{
		string title2 = (needToLocalize ? GameSetting.GetLocalizedString(title) : title);
		string message2 = (needToLocalize ? GameSetting.GetLocalizedString(message) : message);
		string buttonLabel2 = (needToLocalize ? GameSetting.GetLocalizedString(buttonLabel) : buttonLabel);
		return GameMessageBox.ShowSmartMessageBoxUniversal(title2, message2, buttonLabel2, buttonWidth, onClosedCallback).SetDepth(GameSetup.UI_PANEL_DEPTH_OF_POP_UP_MESSAGE_BOX);
	}

	public static GameMessageBox ShowAnnouncementBox(int announcementType, string title, string message, bool needToLocalize, GameMessageBox.OnClickCallback onClosedCallback = null)
	{
		string title2 = (needToLocalize ? GameSetting.GetLocalizedString(title) : title);
		string message2 = (needToLocalize ? GameSetting.GetLocalizedString(message) : message);
		return AnnouncementBox.ShowAnnouncementBoxUniversal(announcementType, title2, message2, onClosedCallback).SetDepth(GameSetup.UI_PANEL_DEPTH_OF_POP_UP_MESSAGE_BOX);
	}

	public static GameSetup.GameDimensionType GetCurrentGameDimensionType()
	{
		return GameSetup.GetCurrentGameDimensionType();
	}

	public static string GetSelectedLanguageCode()
	{
		// Reads the stored language choice directly and returns an empty string when none has been
		// saved.
		return PlayerPrefs.GetString("selectedLanguage", string.Empty);
	}
}
