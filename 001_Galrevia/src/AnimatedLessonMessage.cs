using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Class to store messages to be presented to the user.
/// </summary>
public class AnimatedLessonMessage
{
    #region Constructors

    public AnimatedLessonMessage()
    {
    }

    #endregion Constructors

    #region Enums


    /// <summary>
    /// Enumaration for message types.
    /// </summary>
    public enum Type
    {
        NONE,
        SUCCESS,
        TECHNICAL_ERROR,
        TIME_OUT,
        OFFLINE,
        FAILED,
        FAILED_TO_DOWNLOAD,
        FAILED_TO_LOAD_FROM_CACHE,
        FAILED_TO_GET_REFERENCE_SCENE,
        DATA_NOT_FOUND_IN_REFERENCE_SCENE,
        INSUFFICIENT_STORAGE,
    }

    #endregion Enums

    #region Properties

    /// <summary>
    /// A user friendly message to be shown on error.
    /// </summary>
    private static string standardErrorMessage
    {
        get
        {
            string message = "An unexpected error has occurred. Please try again, or contact us at support@mathapp.example with the error code.";
            // The English text is passed through the localization lookup.
            return GameSetting.GetLocalizedString(message);
        }
    }

    /// <summary>
    /// A user friendly message to be shown on error.
    /// </summary>
    private static string insufficiantStorageMessage
    {
        get
        {
            string youDoNotHaveEnough = GameSetting.GetLocalizedString("You do not have enough free storage to download the animated lesson.");
            string theSizeOfTheFile = GameSetting.GetLocalizedString("The size of the file you are trying to download is");
            string playerPrefKeyForFilesizeStr = "animated_lesson_file_size";
            string endingString = GameUtilZap.GetSelectedLanguageCode() == "zh-CN" ? "." : ".";

            // Makes sure the key exists, so a missing size is shown as an empty number rather than
            // read from an unset key.
            if (!PlayerPrefs.HasKey(playerPrefKeyForFilesizeStr))
            {
                PlayerPrefs.SetString(playerPrefKeyForFilesizeStr, string.Empty);
            }

            // The size is kept in PlayerPrefs as a string under this key, so whatever writes the
            // key decides how the number looks.
            string animatedLessonFileSizeStr = PlayerPrefs.GetString(playerPrefKeyForFilesizeStr);
            // For example, a stored size of "120" gives the two sentences on one line, then
            // "120MB." on the next. The number is shown exactly as stored and is not formatted
            // here.
            string message = string.Format("{0} {1}\n{2}MB{3}", youDoNotHaveEnough, theSizeOfTheFile, animatedLessonFileSizeStr, endingString);

            return message;
        }
    }

    /// <summary>
    /// A user friendly message to be shown on error.
    /// </summary>
    private static string offlineMessage
    {
        get
        {
            string message = "Please make sure you are connected to the internet before downloading the asset bundle.";
            return GameSetting.GetLocalizedString(message);
        }
    }

    /// <summary>
    /// A user friendly message to be shown on error.
    /// </summary>
    private static string timeOutMessage
    {
        get
        {
            string message = "The process has timed out. Please make sure your internet connection is stable and try again later.";
            return GameSetting.GetLocalizedString(message);
        }
    }

    /// <summary>
    /// A user friendly message to be shown on error.
    /// </summary>
    private static string technicalErrorMessage
    {
        get
        {
            string message = "A technical issue has occurred. Please contact us at support@mathapp.example with the error code. Sorry for the inconvenience caused.";
            return GameSetting.GetLocalizedString(message);
        }
    }

    #endregion Properties

    #region Public static methods

    /// <summary>
    /// Get the error code of this issue.
    /// </summary>
    /// <param name="messageType">Message Type</param>
    /// <returns>Error code.</returns>
    public static string GetErrorCode(Type messageType)
    {
        string returnValue = string.Empty;

        // On a miss, TryGetValue writes null, so callers get null, not an empty string, for NONE,
        // SUCCESS, OFFLINE and INSUFFICIENT_STORAGE, which have no code.
        if (!errorCodeDictionary.TryGetValue(messageType, out returnValue))
        {
            Debug.LogFormat("There is no error code for [{0}]", messageType.ToString());
        }

        return returnValue;
    }

    /// <summary>
    /// Get the user friendly message.
    /// </summary>
    /// <param name="messageType">Message Type</param>
    /// <returns>User friendly message.</returns>
    public static string GetUserFriendlyMessage(Type messageType)
    {
        string returnValue = string.Empty;

        // The messages are rebuilt on each call, so they follow the current language and stored file size.
        userFriendlyMessageDictionary[Type.INSUFFICIENT_STORAGE] = insufficiantStorageMessage;
        userFriendlyMessageDictionary[Type.OFFLINE] = offlineMessage;
        userFriendlyMessageDictionary[Type.TECHNICAL_ERROR] = technicalErrorMessage;
        userFriendlyMessageDictionary[Type.TIME_OUT] = timeOutMessage;
        userFriendlyMessageDictionary[Type.FAILED] = standardErrorMessage;
        userFriendlyMessageDictionary[Type.FAILED_TO_DOWNLOAD] = standardErrorMessage;
        userFriendlyMessageDictionary[Type.FAILED_TO_LOAD_FROM_CACHE] = standardErrorMessage;
        userFriendlyMessageDictionary[Type.FAILED_TO_GET_REFERENCE_SCENE] = standardErrorMessage;
        userFriendlyMessageDictionary[Type.DATA_NOT_FOUND_IN_REFERENCE_SCENE] = standardErrorMessage;

        // On a miss, TryGetValue writes null to returnValue, so NONE and SUCCESS give null here,
        // not the empty string set above.
        if (!userFriendlyMessageDictionary.TryGetValue(messageType, out returnValue))
        {
            Debug.LogFormat("There is no friendly message for [{0}]", messageType.ToString());
        }

        return returnValue;
    }

    /// <summary>
    /// Get the user friendly message with Error Code appended to it.
    /// </summary>
    /// <param name="messageType">Message Type</param>
    /// <returns>User friendly message with error code appended to it.</returns>
    public static string GetUserFriendlyMessageWithErrorCode(Type messageType)
    {
        string returnValue = string.Empty;

        string friendlyMessageStr = GetUserFriendlyMessage(messageType);
        string errorCodeStr = GetErrorCode(messageType);

        // Types without a code keep a null or empty code, so no "Error Code" label is added for
        // them.
        if (!string.IsNullOrEmpty(errorCodeStr))
        {
            // Only the label is localized. The numeric code stays the same in every language, so
            // it can be quoted to support.
            errorCodeStr = GameSetting.GetLocalizedString("Error Code") + ": " + errorCodeStr;
        }

        // A null or empty part formats as nothing. With no code the result still ends in a
        // newline, and with neither part it is just "\n". For FAILED_TO_DOWNLOAD it is the
        // standard message, then "Error Code: 601".
        returnValue = string.Format("{0}\n{1}", friendlyMessageStr, errorCodeStr);

        return returnValue;
    }

    #endregion Public static methods

    #region Private static members

    /// <summary>
    /// A dictionary of error codes for the corresponding message type.
    /// </summary>
    private readonly static IDictionary<Type, string> errorCodeDictionary = new Dictionary<Type, string>
    {
        { Type.TECHNICAL_ERROR, "500" },
        { Type.TIME_OUT, "502" },
        { Type.FAILED, "600" },
        { Type.FAILED_TO_DOWNLOAD, "601" },
        { Type.FAILED_TO_LOAD_FROM_CACHE, "602" },
        { Type.FAILED_TO_GET_REFERENCE_SCENE, "603" },
        { Type.DATA_NOT_FOUND_IN_REFERENCE_SCENE, "604" }
    };

    /// <summary>
    /// A dictionary of USER FRIENDLY messages for the corresponding message type.
    /// </summary>
    private readonly static IDictionary<Type, string> userFriendlyMessageDictionary = new Dictionary<Type, string>
    {
        { Type.INSUFFICIENT_STORAGE, insufficiantStorageMessage },
        { Type.OFFLINE, offlineMessage },
        { Type.TECHNICAL_ERROR, technicalErrorMessage },
        { Type.TIME_OUT, timeOutMessage },
        { Type.FAILED, standardErrorMessage },
        { Type.FAILED_TO_DOWNLOAD, standardErrorMessage },
        { Type.FAILED_TO_LOAD_FROM_CACHE, standardErrorMessage },
        { Type.FAILED_TO_GET_REFERENCE_SCENE, standardErrorMessage },
        { Type.DATA_NOT_FOUND_IN_REFERENCE_SCENE, standardErrorMessage }
    };

    #endregion Private static members
}
