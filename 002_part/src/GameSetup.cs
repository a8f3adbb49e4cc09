/*
 * Runs start-up work on Awake: it sets whether debug logging is on, initializes ZPlayerPrefs with
 * a password and salt, sets normal login mode, and reports an app launch, plus a one-time
 * first-launch event kept by a PlayerPrefs flag. It also holds shared constants for UI panel
 * depths, panel z positions, language codes and that flag key, and a static helper that reads the
 * 2D or 3D mode from the UI camera.
 */
using UnityEngine;

public class GameSetup : MonoBehaviour
{
	public enum GameDimensionType
	{
		NONE,
		TWO_DIMENSIONAL,
		THREE_DIMENSIONAL
	}

	public enum GameGrade
	{
		NONE,
		KINDERGARTEN,
		ONE,
		TWO,
		THREE,
		FOUR,
		FIVE,
		SIX
	}

	/// <summary>
	/// Depth order from bottom to top: game blocker, tutorial animation blocker, tutorial
	/// animation, all-blocker, then pop-up message boxes above everything.
	/// </summary>
	public const int UI_PANEL_DEPTH_OF_GAME_BLOCKER = 1999;
	public const int UI_PANEL_DEPTH_OF_GAME_TUTORIAL_ANIMATION = 2650;
	public const int UI_PANEL_DEPTH_OF_GAME_TUTORIAL_ANIMATION_BLOCKER = 2610;
	public const int UI_PANEL_DEPTH_OF_POP_UP_MESSAGE_BOX = 20000;
	public const int UI_PANEL_DEPTH_OF_ALL_BLOCKER = 12000;

	/// <summary>
	/// Each later panel sits further along negative z, from the game blocker at -4 to the
	/// all-blocker at -8.
	/// </summary>
	public const float Z_POSITION_OF_GAME_BLOCKER = -4f;
	public const float Z_POSITION_OF_PANEL_FEEDBACK = -5f;
	public const float Z_POSITION_OF_PANEL_TUTORIAL_DIALOG_BOX = -5.1f;
	public const float Z_POSITION_OF_PANEL_PAUSE_MENU = -5.2f;
	public const float Z_POSITION_OF_PANEL_TUTORIAL = -5.3f;
	public const float Z_POSITION_OF_PANEL_RESULT_PAGE = -5.5f;
	public const float Z_POSITION_OF_PANEL_LOADING = -6f;
	public const float Z_POSITION_OF_GAME_MESSAGE_BOX = -7f;
	public const float Z_POSITION_OF_ALL_BLOCKER = -8f;

	public const string LANGUAGE_CODE_OF_ENGLISH_US = "en-us";
	public const string LANGUAGE_CODE_OF_ENGLISH_UK = "uk";
	public const string LANGUAGE_CODE_OF_MALAY = "ms";
	public const string LANGUAGE_CODE_OF_FRENCH = "fr";
	public const string LANGUAGE_CODE_OF_GERMAN = "de";
	public const string LANGUAGE_CODE_OF_SIMPLIFIED_CHINESE = "zh-CN";
	public const string LANGUAGE_CODE_OF_SPANISH = "es";
	public const string LANGUAGE_CODE_OF_PORTUGUESE = "pt";
	public const string LANGUAGE_CODE_OF_ITALIAN = "it";
	public const string LANGUAGE_CODE_OF_KOREAN = "ko";
	public const string LANGUAGE_CODE_OF_JAPANESE = "ja";
	public const string LANGUAGE_CODE_OF_RUSSIAN = "ru";

	public const string IS_FIRST_TIME_TO_LAUNCH_APP = "IsFirstTimeToLaunchApp";


	public bool isDebugLogEnable = false;

	void Awake ()
	{
		UnityEngine.Debug.logger.logEnabled = isDebugLogEnable;

		ZPlayerPrefs.Initialize("YOUR_PREFS_PASSWORD", "YOUR_PREFS_SALT");

		UserProfileManager.SetCurrentPlayerLoginMode(UserProfileManager.PlayerLoginMode.NORMAL_MODE);

		TrackZapEvent.TrackEvent(TrackZapEvent.Category.APP_LAUNCH, "launched_app", SystemInfo.deviceUniqueIdentifier);

		// A missing key reads as 0, so the first launch on a device sends the extra event and then
		// stores 1; this flag uses plain PlayerPrefs.
		if (PlayerPrefs.GetInt(IS_FIRST_TIME_TO_LAUNCH_APP, 0) == 0)
		{
			TrackZapEvent.TrackEvent(TrackZapEvent.Category.APP_LAUNCH, "launched_app_for_the_first_time", SystemInfo.deviceUniqueIdentifier);

			PlayerPrefs.SetInt(IS_FIRST_TIME_TO_LAUNCH_APP, 1);
		}
	}

	public static GameDimensionType GetCurrentGameDimensionType()
	{
		UICamera currentUICamera = null;
		// Prefers the camera tagged NGUICamera and otherwise takes any UICamera in the scene.
		GameObject ngUICameraObject = GameObject.FindGameObjectWithTag("NGUICamera");
		if (ngUICameraObject == null)
		{
			currentUICamera = Object.FindObjectOfType<UICamera>();
		}
		else
		{
			currentUICamera = ngUICameraObject.GetComponent<UICamera>();
		}

		if (currentUICamera != null)
		{
			if (currentUICamera.eventType == UICamera.EventType.UI_2D || 
				currentUICamera.eventType == UICamera.EventType.World_2D)
			{
				return GameDimensionType.TWO_DIMENSIONAL;
			}
			else if (currentUICamera.eventType == UICamera.EventType.UI_3D || 
				currentUICamera.eventType == UICamera.EventType.World_3D)
			{
				return GameDimensionType.THREE_DIMENSIONAL;
			}
		}

		// Reached when no camera is found or its event type is neither a 2D nor a 3D kind.
		return GameDimensionType.NONE;
	}
}
