/*
 * Chooses the localization language. On each start, if none is saved yet, it picks one from the
 * device's system language. Until a successful lookup has been recorded, it also asks ip-api.com
 * for the device's country and, on the first successful reply, overrides the language to es, ru or
 * us. Both results are stored in PlayerPrefs under "selectedLanguage", and the one-time lookup is
 * marked done under "GeoLocationFirstTime".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class GetGeoLocation : MonoBehaviour {

    private static Dictionary<string, int> ecm;
    
    void Start() {
        Debug.Log("Getting GEO LOCATION");
        // The system-language pass runs first, so a language is set even when the network request
        // fails or never finishes.
        getLocalLanguageSetting();
        string checkFirstTime = PlayerPrefs.GetString("GeoLocationFirstTime", string.Empty);
        if (checkFirstTime != "DoneGeoLocationBefore")
        {
            getURL();
        }
        else
        {
            Debug.Log("Done GeoLocation before");
        }
    }

    void getLocalLanguageSetting()
    {

        print("Application.systemLanguage : " + Application.systemLanguage.ToString());

        string checkSelectedLanguage = PlayerPrefs.GetString("selectedLanguage", string.Empty);
        // This applies only when nothing has been saved; a Spanish system language gives es, and
        // every other language gives us.
        if(checkSelectedLanguage == string.Empty)
        {
            switch(Application.systemLanguage)
            {
                case SystemLanguage.Spanish:
                    Debug.Log("Setting language to es");
                    I2.Loc.LocalizationManager.CurrentLanguage = "es";
                    PlayerPrefs.SetString("selectedLanguage", "es");
                    break;
                default:
                    Debug.Log("Setting language to us");
                    I2.Loc.LocalizationManager.CurrentLanguage = "us";
                    PlayerPrefs.SetString("selectedLanguage", "us");
                    break;
            }
        }
        else
        {
            Debug.Log( "selectedLanguage is : " + checkSelectedLanguage);
        }
    }

    void getURL()
    {
        var url = "http://ip-api.com/json";
        WWW www = new WWW(url);
        // The WWW request starts at construction, and the coroutine only polls it for completion.
        StartCoroutine(wwwGETUrl(www));
    }

    IEnumerator wwwGETUrl(WWW www)
    {
        bool _isProcessSuccessful = false;
        float _processStartedTime = Time.time;
        // Polls once per frame for up to 10 seconds of game time; on timeout isDone is still
        // false, and the final else branch just logs.
        while (!www.isDone && (Time.time - _processStartedTime < 10))
            yield return null;

        if (www.isDone)
        {
            if (www.error == null)
            {
                Debug.Log("wwwGetGeoLocation Ok!: " + www.text);
                // Only countryCode is used from the reply; a body that is not valid JSON would
                // make this call throw.
                JsonGeoLocation js = JsonConvert.DeserializeObject<JsonGeoLocation>(www.text);
                print("_jsonResponse.countryCode : " + js.countryCode);



                string checkFirstTime = PlayerPrefs.GetString("GeoLocationFirstTime", string.Empty);
                // The result is applied only while the flag is empty; Start starts the request
                // whenever the flag differs from "DoneGeoLocationBefore".
                if(checkFirstTime == string.Empty)
                {
                    string checkSelectedLanguage = PlayerPrefs.GetString("selectedLanguage", string.Empty);
                    // A matching country overrides the language chosen from the system setting.
                    // For example, a Spanish-language device whose country code is neither in the
                    // Spanish nor the Russian group is switched to us.
                    switch(js.countryCode)
                    {
                        // Both two-letter and three-letter forms of some country codes are
                        // matched.
                        case "AR":
                        case "BO":
                        case "CL":
                        case "CO":
                        case "CR":
                        case "CU":
                        case "DO":
                        case "EC":
                        case "SV":
                        case "GQ":
                        case "GT":
                        case "HN":
                        case "MX":
                        case "NI":
                        case "PA":
                        case "PY":
                        case "PE":
                        case "UY":
                        case "VE":
                        case "ES":
                        case "ESP":
                            Debug.Log("Setting language to es");
                            I2.Loc.LocalizationManager.CurrentLanguage = "es";
                            PlayerPrefs.SetString("selectedLanguage", "es");
                            break;                        
                        case "RU":
                        case "RUS":
                        case "BY":
                        case "BLR":
                        case "UA":
                        case "UKR":
                        case "AM":
                        case "ARM":
                        case "KZ":
                        case "KAZ":

                            Debug.Log("Set Language to ru");
                            I2.Loc.LocalizationManager.CurrentLanguage = "ru";
                            PlayerPrefs.SetString("selectedLanguage", "ru");
                            break;   
                        default:
                            Debug.Log("Setting language to us");
                            I2.Loc.LocalizationManager.CurrentLanguage = "us";
                            PlayerPrefs.SetString("selectedLanguage", "us");
                            break;
                    }
                    // The flag is written only after a successful reply, so a failed or timed-out
                    // request is tried again on the next Start.
                    PlayerPrefs.SetString("GeoLocationFirstTime", "DoneGeoLocationBefore");
                    string checkFirstTime2 = PlayerPrefs.GetString("GeoLocationFirstTime", string.Empty);
                    print("checkFirstTime : " + checkFirstTime2);
                    
                }

            }
            else
            {
                Debug.Log("wwwGetGeoLocation.status Failed " + www.error);
            }
        }
        else
        {
            Debug.Log("wwwGetGeoLocation GET Error: " + www.error);
        }
    }
}

/// <summary>
/// Filled by name from the JSON reply; only countryCode is read by the code above.
/// </summary>
public class JsonGeoLocation
{
    public string status { get; set; }
    public string country { get; set; }
    public string city { get; set; }
    public string countryCode { get; set; }
    public string isp { get; set; }
    public string lat { get; set; }
    public string lon { get; set; }
    public string org { get; set; }
    public string query { get; set; }
    public string region { get; set; }
    public string regionName { get; set; }
    public string timezone { get; set; }
    public string zip { get; set; }
}
