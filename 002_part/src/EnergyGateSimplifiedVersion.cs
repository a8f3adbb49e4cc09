/*
 * Keeps a saved energy counter that spending lowers and that refills one unit per interval, up to
 * a maximum; Firebase Remote Config can override both the maximum and the interval. Awake
 * registers the config defaults. Initialize must be called to build the interval, load the saved
 * count and refill time from PlayerPrefs, and schedule the next refill. Update handles spend
 * requests from the inspector flag and grants every refill whose time has passed, while
 * FixedUpdate keeps trying to apply fetched config until it succeeds once. After each
 * UpdateDateTimeRefresh the lastRefresh fields hold the next refill moment, and PlayerPrefs holds
 * the moment that wait started from.
 */
using Firebase.RemoteConfig;
using System.Collections.Generic;
using UnityEngine;

public class EnergyGateSimplifiedVersion : MonoBehaviour
{

    public bool boolUseEnergy = false;
    /// <summary>
    /// Replaced by the saved value, or by energyMaximum, when Initialize runs.
    /// </summary>
    private int energyCurrent = 5;
    public int energyMaximum = 5;

    private bool boolSetupInitiated = false;
    /// <summary>
    /// Set once config has been applied, so later FixedUpdate calls return early.
    /// </summary>
    private bool boolFirebaseApply = false;

    private int lastRefreshYear;
    private int lastRefreshMonth;
    private int lastRefreshDay;
    private int lastRefreshHour;
    private int lastRefreshMinute;
    private int lastRefreshSecond;

    public int timeNextEnergyHour;
    public int timeNextEnergyMinute;
    public int timeNextEnergySecond;
    private System.TimeSpan timeNextEnergy;

    private System.DateTime dateTimeNextRefresh;

    /// <summary>
    /// Set on each successful spend; nothing in this class clears it.
    /// </summary>
    public bool energyused = false;
    /// <summary>
    /// Mirrors energyCurrent each frame so it can be watched in the inspector.
    /// </summary>
    public int currenergy = 0;

    void Awake()
    {
        if (boolSetupInitiated == false)
        {
            boolSetupInitiated = true;
            SetupFirebaseRemoteConfig();
        }
    }

    public void Initialize()
    {
        // The inspector interval is used until Remote Config values are applied, which replaces it
        // with the fetched minutes.
        timeNextEnergy = new System.TimeSpan(timeNextEnergyHour, timeNextEnergyMinute, timeNextEnergySecond);
        // The fetch is started without waiting, so the ApplyFirebaseValues call below only takes
        // effect if an earlier fetch already succeeded; otherwise FixedUpdate applies the values
        // later.
        FirebaseRemoteConfig.FetchAsync();
        ApplyFirebaseValues();

        // On a first run the fallback is the default DateTime of year 1. Energy then starts full,
        // so no refill is granted, and the first spend from full restarts the schedule from now.
        lastRefreshYear = PlayerPrefs.GetInt("lastRefreshYear", dateTimeNextRefresh.Year);
        lastRefreshMonth = PlayerPrefs.GetInt("lastRefreshMonth", dateTimeNextRefresh.Month);
        lastRefreshDay = PlayerPrefs.GetInt("lastRefreshDay", dateTimeNextRefresh.Day);
        lastRefreshHour = PlayerPrefs.GetInt("lastRefreshHour", dateTimeNextRefresh.Hour);
        lastRefreshMinute = PlayerPrefs.GetInt("lastRefreshMinute", dateTimeNextRefresh.Minute);
        lastRefreshSecond = PlayerPrefs.GetInt("lastRefreshSecond", dateTimeNextRefresh.Second);

        // With no saved count, the player starts with full energy.
        energyCurrent = PlayerPrefs.GetInt("energyCurrent", energyMaximum);
        UpdateDateTimeRefresh();
    }

    void SetupFirebaseRemoteConfig()
    {
        IDictionary<string, object> defaults = new Dictionary<string, object> {
        { "Paywall_Energy_Refresh_In_Minutes_int", 30 },
        { "Paywall_Default_Energy_int", 5 },
            { "Paywall_Subscribe_Button_Label_string", "UPGRADE NOW" },
            { "Paywall_Title_Label_string", "UPGRADE TO ENJOY" },
            { "Paywall_NumberOfPlayableGames_string", "156" },
    };

        FirebaseRemoteConfig.SetDefaults(defaults);
    }

    public void ApplyFirebaseValues()
    {
        if (FirebaseRemoteConfig.Info.LastFetchStatus != LastFetchStatus.Success || boolFirebaseApply == true)
        {
            return;
        }

        boolFirebaseApply = true;
        FirebaseRemoteConfig.ActivateFetched();

        string paywallTitle = FirebaseRemoteConfig.GetValue("Paywall_Title_Label_string").StringValue;
        string paywallButton = FirebaseRemoteConfig.GetValue("Paywall_Subscribe_Button_Label_string").StringValue;
        string paywallGameQuantity = FirebaseRemoteConfig.GetValue("Paywall_NumberOfPlayableGames_string").StringValue;
        int maxEnergy = int.Parse(FirebaseRemoteConfig.GetValue("Paywall_Default_Energy_int").StringValue);
        int refreshTime = int.Parse(FirebaseRemoteConfig.GetValue("Paywall_Energy_Refresh_In_Minutes_int").StringValue);

        Debug.Log("paywallTitle: " + paywallTitle);
        Debug.Log("paywallButton: " + paywallButton);
        Debug.Log("maxEnergy: " + maxEnergy);
        Debug.Log("refreshTime: " + refreshTime);
        Debug.Log("paywallGameQuantity: " + paywallGameQuantity);

        energyMaximum = maxEnergy;

        // Brings the count down when the fetched maximum is lower than the current energy.
        if (energyCurrent > energyMaximum)
        {
            energyCurrent = energyMaximum;
        }

        // Builds the interval from minutes, so 30 gives a 30-minute interval; TimeSpan carries
        // values above 59 into hours.
        timeNextEnergy = new System.TimeSpan(0, refreshTime, 0);
    }

    void Update()
    {
        currenergy = energyCurrent;

        if (energyCurrent > energyMaximum)
        {
            energyCurrent = energyMaximum;
        }

        // The flag is cleared before spending, so each request spends exactly one unit.
        if (boolUseEnergy == true)
        {
            boolUseEnergy = false;
            UseEnergy();
        }

        // Grants one unit per interval that has passed. For example, with a 30-minute interval and
        // 70 minutes since the start time T, the loop adds a unit at T+30, adds another at T+60,
        // then stops because the next refill is T+90.
        while (energyCurrent < energyMaximum)
        {
            if (System.DateTime.Now >= dateTimeNextRefresh)
            {
                energyCurrent = energyCurrent + 1;
                UpdateDateTimeRefresh();
                PlayerPrefs.SetInt("energyCurrent", energyCurrent);
                PlayerPrefs.Save();
            }
            else
            {
                break;
            }
        }
    }

    void FixedUpdate()
    {
        ApplyFirebaseValues();
    }

    public int GetEnergy()
    {
        return energyCurrent;
    }

    /// <summary>
    /// Returns false and changes nothing at zero energy. Spending from full restarts the refill
    /// clock from now, because no refill was pending. Spending below full keeps the current
    /// schedule.
    /// </summary>
    public bool UseEnergy()
    {
        if (energyCurrent > 0)
        {
            if (energyCurrent == energyMaximum)
            {
                lastRefreshYear = System.DateTime.Now.Year;
                lastRefreshMonth = System.DateTime.Now.Month;
                lastRefreshDay = System.DateTime.Now.Day;
                lastRefreshHour = System.DateTime.Now.Hour;
                lastRefreshMinute = System.DateTime.Now.Minute;
                lastRefreshSecond = System.DateTime.Now.Second;

                dateTimeNextRefresh = new System.DateTime(lastRefreshYear, lastRefreshMonth, lastRefreshDay, lastRefreshHour, lastRefreshMinute, lastRefreshSecond);

                UpdateDateTimeRefresh();
            }
            energyused = true;
            energyCurrent = energyCurrent - 1;
            PlayerPrefs.SetInt("energyCurrent", energyCurrent);
            PlayerPrefs.Save();
            return true;
        }
        else
        {
            return false;
        }
    }

    public void AddEnergy(int amount = 1)
    {
        // Clamped to 0..energyMaximum, so a negative amount can lower the count; the refill
        // schedule is not touched.
        energyCurrent = Mathf.Clamp(energyCurrent + amount, 0, energyMaximum);

        PlayerPrefs.SetInt("energyCurrent", energyCurrent);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Saves the current lastRefresh fields as the start of the wait, then moves them and
    /// dateTimeNextRefresh one interval later.
    /// </summary>
    void UpdateDateTimeRefresh()
    {
        PlayerPrefs.SetInt("lastRefreshYear", lastRefreshYear);
        PlayerPrefs.SetInt("lastRefreshMonth", lastRefreshMonth);
        PlayerPrefs.SetInt("lastRefreshDay", lastRefreshDay);
        PlayerPrefs.SetInt("lastRefreshHour", lastRefreshHour);
        PlayerPrefs.SetInt("lastRefreshMinute", lastRefreshMinute);
        PlayerPrefs.SetInt("lastRefreshSecond", lastRefreshSecond);
        dateTimeNextRefresh = new System.DateTime(lastRefreshYear, lastRefreshMonth, lastRefreshDay, lastRefreshHour, lastRefreshMinute, lastRefreshSecond);
        dateTimeNextRefresh = dateTimeNextRefresh + timeNextEnergy;

        lastRefreshYear = dateTimeNextRefresh.Year;
        lastRefreshMonth = dateTimeNextRefresh.Month;
        lastRefreshDay = dateTimeNextRefresh.Day;
        lastRefreshHour = dateTimeNextRefresh.Hour;
        lastRefreshMinute = dateTimeNextRefresh.Minute;
        lastRefreshSecond = dateTimeNextRefresh.Second;
    }
}
