/*
 * Runs a play-energy meter: energy is spent per play, regained one unit per refresh interval, and
 * persisted in PlayerPrefs. Firebase Remote Config supplies the maximum, the interval in minutes
 * and the paywall labels, which are applied once, on the first call after a fetch succeeds. Update
 * refills any elapsed intervals, then drives labels, the countdown gauges and the objects shown
 * for full, partial or empty energy. Timing rests on lastRefresh fields and dateTimeNextRefresh,
 * which UpdateDateTimeRefresh keeps in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.RemoteConfig;
using System;
using Firebase;

public class EnergyGate : MonoBehaviour
{
    /// <summary>
    /// Holds whichever instance ran Awake last.
    /// </summary>
    public static EnergyGate mEnergyGate;
    public bool boolUseEnergy;
    private bool boolSetupInitiated;
    private bool boolFirebaseApply;

    private int lastRefreshYear;
    private int lastRefreshMonth;
    private int lastRefreshDay;
    private int lastRefreshHour;
    private int lastRefreshMinute;
    private int lastRefreshSecond;

    public int timeNextEnergyHour;
    public int timeNextEnergyMinute;
    public int timeNextEnergySecond;
    private TimeSpan timeNextEnergy;

    public UILabel labelHeader;
    public UILabel labelButton;
    public UILabel labelEnergyDisplay;
    public UILabel labelEnergyDisplayFull;
    public UILabel[] labelTimeRemainDisplay;
    public UI2DSprite[] sprite2DTimeGauge;
    private DateTime dateTimeNextRefresh;
    public UILabel labelGameQuantity;

    public UILabel labelChargeHeader;
    public UILabel labelChargeBody;

    public GameObject[] objectEnableOnFullEnergy;
    public GameObject[] objectDisableOnFullEnergy;
    public GameObject[] objectDisableOnEmptyEnergy;

    private int energyCurrent = 5;
    public int energyMaximum = 5;
    public bool energyused;
    /// <summary>
    /// Copy of the energy made at the start of each Update, taken before the cap is applied.
    /// </summary>
    public int currenergy;

    public string stringGameQuantityPrefix = "Play all";
    public string stringGameQuantitySuffix = "games anywhere";
    public string stringChargeHeaderEnergyFull = "ENERGY IS FULL";
    public string stringChargeHeaderEnergyMed = "OUT OF ENERGY";
    public string stringChargeHeaderEnergyEmpty = "CHARGING ENERGY";
    public string stringChargeBodyEnergyFull = "FULL CHARGE";
    public string stringChargeBodyEnergyMed = "CHARGING...";
    public string stringChargeBodyEnergyEmpty = "CHARGING...";

    private List<Vector2> vector2TimeGauge = new List<Vector2>();

    /// <summary>
    /// Set when the saved "energyexcess" value is 1; it lets energy stay above the maximum when the
    /// cap is checked.
    /// </summary>
    private bool energyexcess;

    void Awake()
    {
        mEnergyGate = this;

        if(!boolSetupInitiated)
        {
            boolSetupInitiated = true;
            SetupFirebaseRemoteConfig();
        }

        if(PlayerPrefs.GetInt("energyexcess") == 1) 
        {
            energyexcess = true;
        }
        else
        {
            energyexcess = false;
        }
    }

    void Start()
    {
        stringChargeHeaderEnergyFull    = GameSetting.GetLocalizedString(stringChargeHeaderEnergyFull);
        stringChargeHeaderEnergyMed = GameSetting.GetLocalizedString(stringChargeHeaderEnergyMed);
        stringChargeHeaderEnergyEmpty   = GameSetting.GetLocalizedString(stringChargeHeaderEnergyEmpty);

        stringChargeBodyEnergyFull  = GameSetting.GetLocalizedString(stringChargeBodyEnergyFull);
        stringChargeBodyEnergyMed   = GameSetting.GetLocalizedString(stringChargeBodyEnergyMed);
        stringChargeBodyEnergyEmpty = GameSetting.GetLocalizedString(stringChargeBodyEnergyEmpty);

        // Interval from the inspector fields, used until remote config replaces it with a count of
        // minutes.
        timeNextEnergy = new TimeSpan(timeNextEnergyHour, timeNextEnergyMinute, timeNextEnergySecond);

        if (sprite2DTimeGauge.Length > 0)
        {
            for (int i = 0; i < sprite2DTimeGauge.Length; i++)
            {
                vector2TimeGauge.Add(sprite2DTimeGauge[i].localSize);
            }
        }
        FirebaseRemoteConfig.FetchAsync();

        // This call usually returns early because the fetch has not finished; FixedUpdate keeps
        // retrying it.
        ApplyFirebaseValues();

        // On first run dateTimeNextRefresh is still the default DateTime, so the stored last
        // refresh becomes 1 January of year 1 and energy starts full.
        lastRefreshYear     = PlayerPrefs.GetInt("lastRefreshYear", dateTimeNextRefresh.Year);
        lastRefreshMonth    = PlayerPrefs.GetInt("lastRefreshMonth", dateTimeNextRefresh.Month);
        lastRefreshDay      = PlayerPrefs.GetInt("lastRefreshDay", dateTimeNextRefresh.Day);
        lastRefreshHour     = PlayerPrefs.GetInt("lastRefreshHour", dateTimeNextRefresh.Hour);
        lastRefreshMinute   = PlayerPrefs.GetInt("lastRefreshMinute", dateTimeNextRefresh.Minute);
        lastRefreshSecond   = PlayerPrefs.GetInt("lastRefreshSecond", dateTimeNextRefresh.Second);
        energyCurrent       = PlayerPrefs.GetInt("energyCurrent", energyMaximum);

        // Turns the loaded last-refresh time into the next refresh time.
        UpdateDateTimeRefresh();

        // Both lists start hidden; Update sets their real state on its next frame.
        foreach(GameObject gameObject in objectEnableOnFullEnergy)
        {
            gameObject.SetActive(false);
        }

        foreach (GameObject gameObject in objectDisableOnFullEnergy)
        {
            gameObject.SetActive(false);
        }
    }

    private void SetupFirebaseRemoteConfig()
    {
        System.Collections.Generic.IDictionary<string, object> defaults = new System.Collections.Generic.Dictionary<string, object>();
        // Fallbacks used until a fetch is activated.
        defaults.Add("Paywall_Energy_Refresh_In_Minutes_int", 30);
        defaults.Add("Paywall_Default_Energy_int", 5);
        defaults.Add("Paywall_Subscribe_Button_Label_string", "UPGRADE NOW");
        defaults.Add("Paywall_Title_Label_string", "UPGRADE TO ENJOY");
        defaults.Add("Paywall_NumberOfPlayableGames_string", "156");
        FirebaseRemoteConfig.SetDefaults(defaults);
    }

    public void ApplyFirebaseValues()
    {
        if (FirebaseRemoteConfig.Info.LastFetchStatus != LastFetchStatus.Success)
        {
            return;
        }

        if(boolFirebaseApply)
        {
            return;
        }
        boolFirebaseApply = true;

        FirebaseRemoteConfig.ActivateFetched();
        string paywallTitle = FirebaseRemoteConfig.GetValue("Paywall_Title_Label_string").StringValue;
        string paywallButton = FirebaseRemoteConfig.GetValue("Paywall_Subscribe_Button_Label_string").StringValue;
        string paywallGameQuantity = FirebaseRemoteConfig.GetValue("Paywall_NumberOfPlayableGames_string").StringValue;
        // Numbers come back as strings and are parsed; int.Parse throws if the string is not an
        // integer.
        int maxEnergy = int.Parse(FirebaseRemoteConfig.GetValue("Paywall_Default_Energy_int").StringValue);
        int refreshTime = int.Parse(FirebaseRemoteConfig.GetValue("Paywall_Energy_Refresh_In_Minutes_int").StringValue);

        Debug.Log("paywallTitle: " + paywallTitle);
        Debug.Log("paywallButton: " + paywallButton);
        Debug.Log("maxEnergy: " + maxEnergy);
        Debug.Log("refreshTime: " + refreshTime);
        Debug.Log("paywallGameQuantity: " + paywallGameQuantity);

        labelHeader.text = GameSetting.GetLocalizedString(paywallTitle);
        labelButton.text = GameSetting.GetLocalizedString(paywallButton);
        labelGameQuantity.text = GameSetting.GetLocalizedString(stringGameQuantityPrefix) + paywallGameQuantity + GameSetting.GetLocalizedString(stringGameQuantitySuffix);

        // A smaller maximum cuts current energy down unless energyexcess is set.
        energyMaximum = maxEnergy;
        if (energyCurrent > energyMaximum && !energyexcess)
        {
            energyCurrent = energyMaximum;
        }

        timeNextEnergy = new TimeSpan(0, refreshTime, 0);
    }

    IEnumerator _ApplyFirebaseValues(string paywallTitle, string paywallButton, string paywallGameQuantity)
    {
        yield return null;
        while (true)
        {
            if (labelHeader != null)
            {
                labelHeader.text = GameSetting.GetLocalizedString(paywallTitle);
            }
            if (labelButton != null)
            {
                labelButton.text = GameSetting.GetLocalizedString(paywallButton);
            }
            if (labelGameQuantity != null)
            {
                labelGameQuantity.text = GameSetting.GetLocalizedString(stringGameQuantityPrefix) + paywallGameQuantity + GameSetting.GetLocalizedString(stringGameQuantitySuffix);
            }
            yield return null;
        }
    }

    void Update()
    {
        currenergy = energyCurrent;
        if (energyCurrent > energyMaximum && !energyexcess)
        {
            energyCurrent = energyMaximum;
        }

        // One-shot flag: consumed and cleared, so each set costs one unit.
        if(boolUseEnergy)
        {
            boolUseEnergy = false;
            UseEnergy();
        }

        // Catches up on every elapsed interval: with 30 minutes, 2 of 5 energy and 70 minutes
        // since the last refresh, it runs twice, leaving 4 and the next refresh 90 minutes after
        // that last one.
        while(energyCurrent < energyMaximum && DateTime.Now >= dateTimeNextRefresh)
        {
            energyCurrent++;
            UpdateDateTimeRefresh();
            PlayerPrefs.SetInt("energyCurrent", energyCurrent);
            PlayerPrefs.Save();
        }

        if(labelEnergyDisplay != null)
        {
            labelEnergyDisplay.text = energyCurrent.ToString() + " / " + energyMaximum.ToString();
        }
        if(labelEnergyDisplayFull != null)
        {
            labelEnergyDisplayFull.text = energyCurrent.ToString() + " / " + energyMaximum.ToString();
        }

        foreach(UILabel label in labelTimeRemainDisplay)
        {
            if(label != null)
            {
                if (energyCurrent >= energyMaximum)
                {
                    label.text = "--:--";
                }
                else
                {
                    label.text = GetRemainingTime();
                }
            }
        }

        if (sprite2DTimeGauge.Length > 0)
        {
            for (int i = 0; i < sprite2DTimeGauge.Length; i++)
            {
                // Gauge width shrinks with the remaining fraction, clamped to 0..1, of each
                // sprite's width stored in Start; height stays as stored.
                sprite2DTimeGauge[i].GetComponent<UIWidget>().SetDimensions(Mathf.RoundToInt(Mathf.Clamp01(GetRemainingTimePercentage()) * vector2TimeGauge[i].x), 
                                                                            Mathf.RoundToInt(vector2TimeGauge[i].y));
            }
        }

        // Comparing activeSelf first avoids calling SetActive when the state already matches.
        foreach (GameObject gameObject in objectEnableOnFullEnergy)
        {
            if(gameObject.activeSelf != (energyCurrent >= energyMaximum))
            {
                gameObject.SetActive(energyCurrent >= energyMaximum);
            }
        }

        foreach (GameObject gameObject in objectDisableOnFullEnergy)
        {
            if (gameObject.activeSelf != (energyCurrent < energyMaximum))
            {
                gameObject.SetActive(energyCurrent < energyMaximum);
            }
        }

        // These objects are active only while energy is zero or less.
        foreach (GameObject gameObject in objectDisableOnEmptyEnergy)
        {
            if (gameObject.activeSelf != (energyCurrent <= 0))
            {
                gameObject.SetActive(energyCurrent <= 0);
            }
        }

        // Full takes priority; zero or below uses the Empty strings and anything between uses the
        // Med strings.
        if(energyCurrent >= energyMaximum)
        {
            labelChargeHeader.text  = stringChargeHeaderEnergyFull;
            labelChargeBody.text    = stringChargeBodyEnergyFull;
        }
        else if(energyCurrent <= 0)
        {
            labelChargeHeader.text  = stringChargeHeaderEnergyEmpty;
            labelChargeBody.text    = stringChargeBodyEnergyEmpty;
        }
        else
        {
            labelChargeHeader.text  = stringChargeHeaderEnergyMed;
            labelChargeBody.text    = stringChargeBodyEnergyMed;
        }
    }

    void FixedUpdate()
    { 
        ApplyFirebaseValues();
    }

    /// <summary>
    /// Hours appear only when above zero: 1h 5m 7s gives "1:05:07", while 4m 9s gives "04:09".
    /// </summary>
    public string GetRemainingTime()
    {
        string returnString = string.Empty;
        TimeSpan remainingTime = dateTimeNextRefresh - DateTime.Now;

        if(remainingTime.Hours > 0)
        {
            returnString = remainingTime.Hours.ToString() + ":";
        }
        returnString += remainingTime.Minutes.ToString("00")
                       + ":" + remainingTime.Seconds.ToString("00");

        return returnString;
    }

    /// <summary>
    /// Fraction of the interval still to wait: 15 of 30 minutes left gives 0.5.
    /// </summary>
    public float GetRemainingTimePercentage()
    {
        float returnValue = 0f;
        TimeSpan remainingTime = dateTimeNextRefresh - DateTime.Now;

        returnValue = 1f * Convert.ToSingle(remainingTime.TotalSeconds) / Convert.ToSingle(timeNextEnergy.TotalSeconds);

        return returnValue;
    }

    public int GetEnergy()
    {
        return energyCurrent;
    }

    /// <summary>
    /// Returns false without changes at zero energy; otherwise spends one unit and saves it.
    /// </summary>
    public bool UseEnergy()
    {
        if(energyCurrent > 0)
        {
            // At full energy no refill is counting, so the clock restarts from now; the first unit
            // returns one interval after this use.
            if (energyCurrent == energyMaximum)
            {
                lastRefreshYear     = DateTime.Now.Year;
                lastRefreshMonth    = DateTime.Now.Month;
                lastRefreshDay      = DateTime.Now.Day;
                lastRefreshHour     = DateTime.Now.Hour;
                lastRefreshMinute   = DateTime.Now.Minute;
                lastRefreshSecond   = DateTime.Now.Second;

                dateTimeNextRefresh = new DateTime(lastRefreshYear, lastRefreshMonth, lastRefreshDay, 
                                                   lastRefreshHour, lastRefreshMinute, lastRefreshSecond);
                UpdateDateTimeRefresh();
            }
            else
            {

            }

            energyused = true;
            energyCurrent--;
            PlayerPrefs.SetInt("energyCurrent", energyCurrent);
            PlayerPrefs.Save();

            return true;
        }

        return false;
    }

    /// <summary>
    /// Clamps to 0..energyMaximum even when energyexcess is set.
    /// </summary>
    public void AddEnergy(int amount = 1)
    {
        energyCurrent = Mathf.Clamp(energyCurrent + amount, 0, energyMaximum);
        PlayerPrefs.SetInt("energyCurrent", energyCurrent);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Saves the current lastRefresh fields as the latest refresh, then moves them forward one
    /// interval, so in memory they hold the pending refresh while PlayerPrefs hold the previous
    /// one.
    /// </summary>
    private void UpdateDateTimeRefresh()
    {
        PlayerPrefs.SetInt("lastRefreshYear",       lastRefreshYear);
        PlayerPrefs.SetInt("lastRefreshMonth",      lastRefreshMonth);
        PlayerPrefs.SetInt("lastRefreshDay",        lastRefreshDay);
        PlayerPrefs.SetInt("lastRefreshHour",       lastRefreshHour);
        PlayerPrefs.SetInt("lastRefreshMinute",     lastRefreshMinute);
        PlayerPrefs.SetInt("lastRefreshSecond",     lastRefreshSecond);

        dateTimeNextRefresh = new DateTime(lastRefreshYear, lastRefreshMonth, lastRefreshDay, lastRefreshHour, lastRefreshMinute, lastRefreshSecond);

        dateTimeNextRefresh += timeNextEnergy;

        lastRefreshYear     = dateTimeNextRefresh.Year;
        lastRefreshMonth    = dateTimeNextRefresh.Month;
        lastRefreshDay      = dateTimeNextRefresh.Day;
        lastRefreshHour     = dateTimeNextRefresh.Hour;
        lastRefreshMinute   = dateTimeNextRefresh.Minute;
        lastRefreshSecond   = dateTimeNextRefresh.Second;
    }
}
