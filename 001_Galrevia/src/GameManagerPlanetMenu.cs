/*
 * Shows the one planet panel matching the inspector-chosen systemStatus and points a shared
 * drag-scroll component at that panel's scroll view, then asks the server for the user map using
 * the stored game code. Awake does all the panel switching before Start builds and sends the
 * request. The coroutine waits for the reply; on success it logs the text and calls
 * UpdateTheStars, and on any error it falls back to UpdateTheStarsOffline, which sets each active
 * planet's stars from the difficulty stored locally for its planetID. The classes after the
 * component give the shape of a user-map JSON response.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleJSON;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GameManagerPlanetMenu : MonoBehaviour
{
    JsonResponsePlanetMenu00 sPlanetResponse;
    /// <summary>
    /// Each entry is read with GetComponent&lt;PanelStarScript&gt;(), so every planet object needs
    /// that component; only entries whose own active flag is set get their stars updated.
    /// </summary>
    public GameObject[] planetsArr;
    public string systemID;

    /// <summary>
    /// Game code sent as the X-game-code request header; filled in Start from PlayerPrefs.
    /// </summary>
    string xGameCode;

    /// <summary>
    /// One panel per planet system; OffAllPlanetPanels hides every one of these, so a panel added
    /// here must also be added there and get its own branch in Awake.
    /// </summary>
    public GameObject planetPanelAddSub;
    public GameObject planetPanelMultiplication;
    public GameObject planetPanelGeometry;
    public GameObject planetPanelMeasurement;
    public GameObject planetPanelAngle;
    public GameObject planetPanelDivision;
    public GameObject planetPanelRatio;
    public GameObject planetPanelFraction;
    public GameObject planetPanelExpression;
    public GameObject planetPanelCoordinates;
    public GameObject planetPanelTime;
    public GameObject planetPanelPreSchool;
    public GameObject planetPanelNewGame;
    public GameObject planetPanelArea51;

    /// <summary>
    /// Scroll view inside the matching panel above; Awake hands it to the shared drag-scroll
    /// component when that panel is shown.
    /// </summary>
    public UIScrollView planetPanelAddSubScrollView;
	public UIScrollView planetPanelMultiplicationScrollView;
	public UIScrollView planetPanelGeometryScrollView;
	public UIScrollView planetPanelMeasurementScrollView;
	public UIScrollView planetPanelAngleScrollView;
	public UIScrollView planetPanelDivisionScrollView;
	public UIScrollView planetPanelRatioScrollView;
	public UIScrollView planetPanelFractionScrollView;
	public UIScrollView planetPanelExpressionScrollView;
	public UIScrollView planetPanelCoordinatesScrollView;
	public UIScrollView planetPanelTimeScrollView;
	public UIScrollView planetPanelPreSchoolScrollView;
	public UIScrollView planetPanelNewGameScrollView;
	public UIScrollView planetPanelArea51ScrollView;

	/// <summary>
	/// Must carry a UIDragScrollView; Awake repoints its scrollView so dragging this object scrolls
	/// whichever panel is visible.
	/// </summary>
	public GameObject outlinerObj;
	private UIDragScrollView currentScrollview;

	/// <summary>
	/// Shown only while GameSetting reports the game as online.
	/// </summary>
	public GameObject feedbackButtonObject;	

	/// <summary>
	/// Selects the panel Awake shows; SYSTEM_LANVEZO has no branch there, so with that value no
	/// panel is toggled and the drag scroll keeps the scroll view set in the inspector.
	/// </summary>
	public enum ExpoMenu
	{	
		SYSTEM_ADDSUB, 
		SYSTEM_MULTIPLICATION,
		SYSTEM_GEOMETRY,
		SYSTEM_MEASUREMENT,
		SYSTEM_ANGLE,
		SYSTEM_DIVISION,
		SYSTEM_RATIO,
		SYSTEM_FRACTION,
		SYSTEM_EXPRESSION,
		SYSTEM_COORDINATES,
        SYSTEM_TIME,
		SYSTEM_PRESCHOOL,
        SYSTEM_NEWGAME,
        SYSTEM_AREA51,
        SYSTEM_LANVEZO
	}
	public ExpoMenu systemStatus;
    public int k;

	/// <summary>
	/// Each branch hides all panels before showing one, so exactly one system is visible; for
	/// example SYSTEM_RATIO leaves only planetPanelRatio active and scrolls
	/// planetPanelRatioScrollView.
	/// </summary>
	void Awake()
	{
		if (GameSetting.isOnline ()) 
		{
			feedbackButtonObject.SetActive(true);
		}else
		{
			feedbackButtonObject.SetActive(false);
		}

		currentScrollview = outlinerObj.GetComponent<UIDragScrollView>();


		if (systemStatus == ExpoMenu.SYSTEM_ADDSUB) 
		{
			OffAllPlanetPanels();
			planetPanelAddSub.SetActive(true);	
			currentScrollview.scrollView = planetPanelAddSubScrollView;

		}else if (systemStatus == ExpoMenu.SYSTEM_MULTIPLICATION) 
		{
			OffAllPlanetPanels();
			planetPanelMultiplication.SetActive(true);
			currentScrollview.scrollView = planetPanelMultiplicationScrollView;
		}else if (systemStatus == ExpoMenu.SYSTEM_GEOMETRY) 
		{
			OffAllPlanetPanels();
			planetPanelGeometry.SetActive(true);
			currentScrollview.scrollView = planetPanelGeometryScrollView;
		}else if (systemStatus == ExpoMenu.SYSTEM_MEASUREMENT) 
		{
			OffAllPlanetPanels();
			planetPanelMeasurement.SetActive(true);
			currentScrollview.scrollView = planetPanelMeasurementScrollView;
		}else if (systemStatus == ExpoMenu.SYSTEM_ANGLE) 
		{
			OffAllPlanetPanels();
			planetPanelAngle.SetActive(true);
			currentScrollview.scrollView = planetPanelAngleScrollView;
		}else if (systemStatus == ExpoMenu.SYSTEM_DIVISION) 
		{
			OffAllPlanetPanels();
			planetPanelDivision.SetActive(true);
			currentScrollview.scrollView = planetPanelDivisionScrollView;
		}else if (systemStatus == ExpoMenu.SYSTEM_RATIO) 
		{
			OffAllPlanetPanels();
			planetPanelRatio.SetActive(true);
			currentScrollview.scrollView = planetPanelRatioScrollView;
		}else if (systemStatus == ExpoMenu.SYSTEM_FRACTION) 
		{
			OffAllPlanetPanels();
			planetPanelFraction.SetActive(true);
			currentScrollview.scrollView = planetPanelFractionScrollView;
		}else if (systemStatus == ExpoMenu.SYSTEM_EXPRESSION) 
		{
			OffAllPlanetPanels();
			planetPanelExpression.SetActive(true);
			currentScrollview.scrollView = planetPanelExpressionScrollView;
		}else if (systemStatus == ExpoMenu.SYSTEM_COORDINATES) 
		{
			OffAllPlanetPanels();
			planetPanelCoordinates.SetActive(true);
			currentScrollview.scrollView = planetPanelCoordinatesScrollView;
		}
        else if (systemStatus == ExpoMenu.SYSTEM_TIME)
        {
           OffAllPlanetPanels();
                planetPanelTime.SetActive(true);
                currentScrollview.scrollView = planetPanelTimeScrollView;
         }
        else if (systemStatus == ExpoMenu.SYSTEM_PRESCHOOL)
        {
                OffAllPlanetPanels();
                planetPanelPreSchool.SetActive(true);
                currentScrollview.scrollView = planetPanelPreSchoolScrollView;
        }
        else if (systemStatus == ExpoMenu.SYSTEM_NEWGAME)
        {
			OffAllPlanetPanels();
			planetPanelNewGame.SetActive(true);
			currentScrollview.scrollView = planetPanelNewGameScrollView;
		}
        else if (systemStatus == ExpoMenu.SYSTEM_AREA51)
        {
			OffAllPlanetPanels();
			planetPanelArea51.SetActive(true);
			currentScrollview.scrollView = planetPanelArea51ScrollView;
		}
	}

    void Start()
    {
        xGameCode = PlayerPrefs.GetString("X-game-code");
        // An empty stored code is replaced with a fixed development code, so the request always
        // carries the header.
        if (xGameCode == string.Empty)
        {
            xGameCode = "devtest01"; // DEV : student
        }

        string strURL = GameSetting.DOMAIN_NAME + "game/user-map" + GameUtilZap.ApiVersion;
        Debug.Log(strURL);

        Dictionary<string, string> headers = new Dictionary<string, string>();
        headers.Add("X-game-code", xGameCode);

        // Passing null post data with a header dictionary makes this a GET request.
        WWW wwwPlanet = new WWW(strURL, null, headers);
        NGUIDebug.Clear();
        StartCoroutine(wwwGetUserMap(wwwPlanet));
    }

    /// <summary>
    /// Yields until the request completes; a null error means success, anything else takes the
    /// offline path.
    /// </summary>
    IEnumerator wwwGetUserMap(WWW www)
    {
        yield return www;
        if (www.error == null)
        {
            // success                   
            Debug.Log(www.text);
            UpdateTheStars();
        }
        else
        {
            // Error
            Debug.Log("WWW Error: " + www.error);
            UpdateTheStarsOffline();
        }
    }

    void UpdateTheStars()
    {
    }

    /// <summary>
    /// For each active planet, reads the stored difficulty string for its planetID and shows one
    /// star fewer: a stored "3" becomes setStar(2). int.Parse throws on a non-numeric string, which
    /// ends the loop there.
    /// </summary>
    void UpdateTheStarsOffline()
    {
        for (int j = 0; j < planetsArr.Length; j++)
        {
            // Checks only the planet's own active flag, not whether its parent panel is active.
            if (planetsArr[j].gameObject.activeSelf == true)
            {
                string planetDiff = GameSetting.GetPlanetDiff(planetsArr[j].GetComponent<PanelStarScript>().planetID);
                int convertedInt = int.Parse(planetDiff);
                convertedInt--;
                Debug.Log("convertedInt: " + convertedInt);
                planetsArr[j].GetComponent<PanelStarScript>().setStar(convertedInt);
            }
            
        }
        
    }

	/// <summary>
	/// Deactivates all fourteen panels; Awake calls it before activating one so switching never
	/// leaves two visible.
	/// </summary>
	void OffAllPlanetPanels()
	{
		planetPanelAddSub.SetActive(false);
		planetPanelMultiplication.SetActive(false);
		planetPanelGeometry.SetActive(false);
		planetPanelMeasurement.SetActive(false);
		planetPanelAngle.SetActive(false);
		planetPanelDivision.SetActive(false);
		planetPanelRatio.SetActive(false);
		planetPanelFraction.SetActive(false);
		planetPanelExpression.SetActive(false);
		planetPanelCoordinates.SetActive(false);
        planetPanelTime.SetActive(false);
        planetPanelPreSchool.SetActive(false);
        planetPanelNewGame.SetActive(false);
        planetPanelArea51.SetActive(false);
    }
}

/// <summary>
/// Shape of a user-map response: a status string and a list of systems, each holding planets with a
/// star count, subjects and an enable flag.
/// </summary>
public class JsonResponsePlanetMenu00
{
    public string status { get; set; }
    public List<ResponseDataPlanetMenu00> data { get; set; }
}

public class ResponseDataPlanetMenu00
{
    public string system_id { get; set; }
    public string name { get; set; }
    public List<ResponsePlanetPlanetMenu00> planets { get; set; }

}

public class ResponsePlanetPlanetMenu00
{
    public string planet_id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public int star { get; set; }
    public List<ResponseSubjectPlanetMenu00> subjects { get; set; }
    public string enable { get; set; }
}

public class ResponseSubjectPlanetMenu00
{
    public string id { get; set; }
    public string code { get; set; }
}
