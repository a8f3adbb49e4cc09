/*
 * Builds the B2C endpoint URLs on every read by joining domain prefixes from GameSetting with
 * fixed paths, so a change to those settings takes effect on the next access. SUBSCRIPTION_URL
 * depends on the public isServerAvailable flag, while the processing and backup validation URLs
 * use their own domains.
 */
using GameData;
using UnityEngine;

public class B2C_API_URL
{
    private static bool isDebug = false;

    public static string PURCHASE_HISTORY_URL
    {
        get
        {
            string url = string.Empty;
                // The unversioned domain is followed by SystemInfo.deviceUniqueIdentifier as a
                // path segment, which ties the history request to this device.
                url = GameSetting.DOMAIN_NAME_NO_VERSION + SystemInfo.deviceUniqueIdentifier + "/purchase-history";
            return url;
        }
    }

    public static string RESTORE_MEMBERSHIP_SUBSCRIPTION_URL
    {
        get
        {
            string url = string.Empty;
            url = GameSetting.DOMAIN_NAME + "restore/anonymous";
            return url;
        }
    }

    public static bool isServerAvailable = true;
    public static string SUBSCRIPTION_URL
    {
        get
        {
            string url = string.Empty;
            // When isServerAvailable is false, this returns an empty string instead of a URL.
            if (isServerAvailable)
            {
                url = GameSetting.DOMAIN_NAME + "subscription/validation/google-receipt";
            }
            return url;
        }
    }

    public static bool isProcessingServerAvailable = true;
    public static string PROCESSING_SUBSCRIPTION_URL
    {
        get
        {
            string url = string.Empty;
            url = GameSetting.PROCESSING_DOMAIN_NAME + "subscription/validation/google-receipt";
            return url;
        }
    }

    public static bool isBackupServerAvailable = true;
    public static string BACKUP_SUBSCRIPTION_URL
    {
        get
        {
            string url = string.Empty;
            url = GameSetting.BACKUP_DOMAIN_NAME + "subscription/validation/google-receipt";
            return url;
        }
    }
}
