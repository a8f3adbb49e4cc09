/*
 * Holds player-profile getters over PlayerPrefs and, on Start, requests a user map from the
 * server. Start reads the stored "X-game-code" value, falls back to a fixed default string when it
 * is empty, and, if GameSetting reports online, requests GameSetting.DOMAIN_NAME plus
 * "game/user-map" with that code as a header. The coroutine only logs the reply or the error. The
 * nested serializable classes describe a reply of systems holding planets holding subjects. Each
 * static getter reads one key, logs when it holds the default, and returns it.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Collections.Generic;

public class SystemMenu_ver2_APIManagerScript : MonoBehaviour {

	/// <summary>
	/// Static, so these values are shared by every instance and stay set across scene loads.
	/// </summary>
	public static bool isUserOwnSelectDifficulty = false;
	private string xGameCode;

	public static string selectedDifficultiesURL;
	public static int userSelectedDifficulty;

	///////////////////////////////////////
	///  class for parsing response.json

	[System.Serializable]
	public class JsonResponsePlanetMenu02 {
		public string status { set; get; }
		public List<ResponseDataPlanetMenu02> data {get;set;}
	}

	[System.Serializable]
	public class ResponseDataPlanetMenu02 {
		/// <summary>
		/// Each system entry holds a list of planets, and each planet holds a list of subjects.
		/// </summary>
		public string system_id { set; get; }
		public string name { set; get; }
		public List<ResponsePlanetPlanetMenu02> planets {get;set;}
	}

	[System.Serializable]
	public class ResponsePlanetPlanetMenu02 {
		/// <summary>
		/// Unlike the other fields, star is a number, while enable is kept as a string.
		/// </summary>
		public string planet_id { set; get; }
		public string name { set; get; }
		public string description { set; get; }
		public int star { set; get; }
		public List<ResponseSubjectPlanetMenu02> subjects {get;set;}
		public string enable { set; get; }
	}

	[System.Serializable]
	public class ResponseSubjectPlanetMenu02 {
		public string id { set; get; }
		public string code { set; get; }	
	}

	// Use this for initialization
	void Start () {

		// An empty result means the key is missing or was stored empty; both cases get the
		// default.
		xGameCode = PlayerPrefs.GetString("X-game-code", string.Empty);

		// Game code should be in PlayerPrefs
		if(xGameCode == string.Empty){
			NGUIDebug.Log("Game Code is Null ! changing to default: YOUR_GAME_CODE !");
			xGameCode = "YOUR_GAME_CODE";
		}

		if(GameSetting.isOnline()){

			// first get game/user-map
			string url = GameSetting.DOMAIN_NAME + "game/user-map";

			 Dictionary<string,string> headers = new Dictionary<string,string> ();
			// The game code travels as a request header rather than in the URL.
			headers.Add("X-game-code", xGameCode);
		
			// With a null body and a headers dictionary, WWW sends a GET request.
			WWW www = new WWW(url, null, headers);
			NGUIDebug.Clear ();
			StartCoroutine(wwwGetUserSystemMenu(www));


		} else {
			UnityEngine.Debug.Log("no internet link to local data");
		}
	}

	IEnumerator wwwGetUserSystemMenu(WWW www){
		// Suspends the coroutine until the download finishes or fails.
		yield return www;

		// A null error means the request succeeded and text holds the reply body.
		if(www.error == null){
			UnityEngine.Debug.Log(www.text);
		} else {
			UnityEngine.Debug.Log("WWW Error: " + www.error);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void CheckIsOnline(){

	}

	public void SetUpUserProfileOffline(){
	}


	void UpdateAndSetAllPlayerPrefs(){

	}

	void SetStringPlayerPrefs(string in_prefName, string in_stringValue){
		PlayerPrefs.SetString(in_prefName, in_stringValue);
	}

	void SetIntPlayerPrefs(string in_prefName, int in_intValue){
		PlayerPrefs.SetInt(in_prefName, in_intValue);
	}

	/// <summary>
	/// Each getter returns the default (empty string or 0) when the key is missing. A stored 0 is
	/// logged the same way as a missing key.
	/// </summary>
	public static string GetGameCode(){
		string value = PlayerPrefs.GetString("X-game-code", string.Empty);

		if(value == string.Empty){
			UnityEngine.Debug.Log("no game code");
		}

		return value;
	}

	public static int GetAvatarID(){
		int value = PlayerPrefs.GetInt("avatarID", 0);

		if(value == 0){
			UnityEngine.Debug.Log("no avatar ID");
		}

		return value;
	}

	public static int GetUserType(){
		int value = PlayerPrefs.GetInt("userType", 0);
		
		if(value == 0){
			UnityEngine.Debug.Log("no user type");
		}
		
		return value;
	}

	public static string GetUserName(){
		string value = PlayerPrefs.GetString("userName", string.Empty);
		
		if(value == string.Empty){
			UnityEngine.Debug.Log("no user name");
		}
		
		return value;
	}

	public static string GetProfileName(){
		string value = PlayerPrefs.GetString("loadedProfileName", string.Empty);
		
		if(value == string.Empty){
			UnityEngine.Debug.Log("no profile name");
		}
		
		return value;
	}

	public static int GetTotalStar(){
		int value = PlayerPrefs.GetInt("totalStar", 0);
		
		if(value == 0){
			UnityEngine.Debug.Log("no user name");
		}
		
		return value;
	}

	public static string GetGrade(){
		string value = PlayerPrefs.GetString("grade", string.Empty);
		
		if(value == string.Empty){
			UnityEngine.Debug.Log("no user name");
		}
		
		return value;
	}

	public static void SetSelectedPlanetDiff (string in_planetID, string in_diffURL, int in_diff) {
		UnityEngine.Debug.Log("User chooses planet " + in_planetID + " with DifficultyURL : " + in_diffURL);
		
		// Only the difficulty is stored, and as a string; the planet ID and URL are just logged.
		PlayerPrefs.SetString("playerSelectedDiff", in_diff.ToString());
	}

	public static void ResetIsUserOwnSelectDifficulty () {
		UnityEngine.Debug.Log("reset user own select difficulty");

		// Stores the text "NULL" instead of deleting the key, so a later GetString returns "NULL"
		// and not its default.
		PlayerPrefs.SetString("playerSelectedDiff", "NULL");
	}
}
