/*
 * Holds the game's shared constants (scene names, bundle ids, asset bundle tags, planet ids) and
 * static helpers that the rest of the game reads. Every API address is built from a mutable base
 * domain plus API_VERSION, so changing the domain at runtime redirects all later requests and
 * flips IsProductionEnvironment. Per-player progress lives in PlayerPrefs under keys prefixed with
 * the code stored at "X-game-code". Unsent posts are kept in PendingPost.txt under
 * Application.persistentDataPath: CreateEmptyPendingPostTXT must run before the first
 * ReadPendingPost or AddNewPendingItem, and items are joined with "|".
 */
using UnityEngine;
using System;
using System.Text;
using System.IO;
using NGTools;


public class GameSetting : MonoBehaviour {

	public const string SECRET_KEY 	= "YOUR_SECRET_KEY";
	public const string DEV_GAMECODE = "devanm01";

	public const string GAMEVERSION_FOR_ENTERPRISE = "v4.1.14";

	public const string BUNDLE_ID_FOR_ENTERPRISE = "com.brinefen.zapzapmath";

	public const string BUNDLE_ID = "com.brinefen.zapzapmath";

	public const string GAMEVERSION = "v4.1.14";

	public const string PREMIUM_CONTENT_BUNDLE_ID = "com.brinefen.zapzapmath";

	/**
	* --------------------Setting of Server Storage-------------
	*/
	public const string SERVER_STORAGE_URL_WITH_CDN = "https://cdn.mathgame.example/";
	public const string SERVER_STORAGE_URL_WITHOUT_CDN = "http://storage.mathgame.example/";

	public const string SCENE_OF_PLAYER_LOGIN 				= "#newlogin";
	public const string SCENE_OF_PLANET_SELECTION_MENU 		= "PlanetSelectionMenuV3.1";
	public const string SCENE_OF_PARENT_PORTAL 				= "ParentPortal";
	public const string SCENE_OF_AVATAR_SELECTION 			= "AvatarSelectionV2";
	public const string SCENE_OF_QUIZ_MENU 					= "QuizMenu";
	public const string SCENE_OF_PRE_POST_TEST 				= "PrePostTest_v1";
	public const string SCENE_OF_MULTIPLAYER_MENU 			= "ZapZapMulti_MainMenu";
	public const string SCENE_OF_COIN_REWARD_SYSTEM 		= "CoinRewardSystem";
	public const string SCENE_OF_HUB 						= "Hub";
	public const string SCENE_OF_ANIMATED_LESSON			= "AnimatedLessonMenuScene";

	public const string ASSET_BUNBLE_VERSION_FOR_PREMIUM_GAME_OF_GRADE_K = "asset_bundle_premium_game_v4";

	public const string ASSET_BUNBLE_VERSION_FOR_PREMIUM_GAME_OF_GRADE_1 = "asset_bundle_premium_game_v4";

	public const string ASSET_BUNBLE_VERSION_FOR_PREMIUM_GAME_OF_GRADE_2 = "asset_bundle_premium_game_v4";

	public const string ASSET_BUNBLE_VERSION_FOR_PREMIUM_GAME_OF_GRADE_3 = "asset_bundle_premium_game_v4";

	public const string ASSET_BUNBLE_VERSION_FOR_PREMIUM_GAME_OF_GRADE_4 = "asset_bundle_premium_game_v4";

	public const string ASSET_BUNBLE_VERSION_FOR_PREMIUM_GAME_OF_GRADE_5 = "asset_bundle_premium_game_v4";

	public const string ASSET_BUNBLE_VERSION_FOR_PREMIUM_GAME_OF_GRADE_6 = "asset_bundle_premium_game_v4";

	public const string ASSET_BUNBLE_VERSION_FOR_CHINESE_FONT = "asset_bundle_chinese_font_v1";

	/**
	 * Game Setup
	 */
	 
	public const int PRACTISE_MODE_GAME_COMPLETION_REWARDING_COINS = 50;

	// Planet ids of the Correct Collector games (the same ids GameManager_CorrectCollector1 and
	// ResultPageScript_Normal use).
	public const string PlanetID_AdaptiveLearning_ShapeCollector = "111";
	public const string PlanetID_AdaptiveLearning_TimeCorrector = "147";
	public const string PlanetID_AdaptiveLearning_QuickTimeCorrector = "148";
	public const string PlanetID_AdaptiveLearning_AmberCollectX = "166";
	public const string PlanetID_AdaptiveLearning_QuickCollectX = "167";
	public const string PlanetID_AdaptiveLearning_XCollector = "189";

	public static string API_VERSION = "2.0";

	private static string _domain 					= "https://www.mathgame.example/developers/api/";
	private static string _processingDomain 		= "http://processing.mathgame.example/developers/api/";
	private static string _backupDomain 			= "http://backup.mathgame.example/developers/api/";	

	/// <summary>
	/// Rebuilt on every read, so a later change to _domain or API_VERSION shows up at once; with
	/// the defaults it yields the base domain followed by "2.0/".
	/// </summary>
	public static string DOMAIN_NAME {
		get { return _domain + API_VERSION + "/"; }
	}

	public static string DOMAIN_NAME_NO_VERSION {
		get { return _domain; }
	}

	public static string PROCESSING_DOMAIN_NAME {
		get { return _processingDomain + API_VERSION + "/"; }
	}

	public static string BACKUP_DOMAIN_NAME {
		get { return _backupDomain + API_VERSION + "/"; }
	}

	/// <summary>
	/// Has the same effect as the static ChangeDomainName but needs an instance, so it can be
	/// called from a scene object.
	/// </summary>
	public void SetDomainName (string domainName) {
		_domain = domainName;
		Debug.Log("Domain Changed !");
		print("DOMAIN_NAME : " + DOMAIN_NAME);
	}

	/*
		If game is playing in production environment
	*/
	public static bool IsProductionEnvironment () {
		// Compares against the initial value of _domain, so any call to SetDomainName or
		// ChangeDomainName with another address makes this return false.
		if (_domain == "https://www.mathgame.example/developers/api/") {
			return true;
		}
		return false;
	}

	/// <summary>
	/// A grade not listed in the switch falls through and returns string.Empty, so callers should
	/// check for that before building a bundle path.
	/// </summary>
	public static string GetAssetBundleVersionForPremiumGameByGrade (GameSetup.GameGrade selectedGrade) {
		string gameBundleVersion = string.Empty;
		switch (selectedGrade) {
			case GameSetup.GameGrade.KINDERGARTEN:
				gameBundleVersion = ASSET_BUNBLE_VERSION_FOR_PREMIUM_GAME_OF_GRADE_K;
				break;

			case GameSetup.GameGrade.ONE:
				gameBundleVersion = ASSET_BUNBLE_VERSION_FOR_PREMIUM_GAME_OF_GRADE_1;
				break;

			case GameSetup.GameGrade.TWO:
				gameBundleVersion = ASSET_BUNBLE_VERSION_FOR_PREMIUM_GAME_OF_GRADE_2;
				break;

			case GameSetup.GameGrade.THREE:
				gameBundleVersion = ASSET_BUNBLE_VERSION_FOR_PREMIUM_GAME_OF_GRADE_3;
				break;

			case GameSetup.GameGrade.FOUR:
				gameBundleVersion = ASSET_BUNBLE_VERSION_FOR_PREMIUM_GAME_OF_GRADE_4;
				break;

			case GameSetup.GameGrade.FIVE:
				gameBundleVersion = ASSET_BUNBLE_VERSION_FOR_PREMIUM_GAME_OF_GRADE_5;
				break;

			case GameSetup.GameGrade.SIX:
				gameBundleVersion = ASSET_BUNBLE_VERSION_FOR_PREMIUM_GAME_OF_GRADE_6;
				break;

		}
		return gameBundleVersion;
	}

	/// <summary>
	/// The explicit values keep each member's integer fixed even if the members are reordered.
	/// </summary>
	public enum GameTypeID {
		BASIC						= 0,
		ACCURACY					= 1,
		SPEED						= 2,
		TRAINING					= 3,
		MISSION						= 4
	}

	public static int WEBGLGAMEVERSION = 1;
	public static int WEBGLASSETBUNDLEVERSION = 3;

	/// <summary>
	/// True only for local-network or carrier reachability; every other state, including
	/// NotReachable, returns false.
	/// </summary>
	public static bool isOnline(){
		if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) {
			return true;
		} else if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
			return true;
		} else if (Application.internetReachability == NetworkReachability.NotReachable) {
			return false;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Always the negation of IsAdaptiveLearningMode, since both read the same
	/// AdaptiveLearningManager.IsEnabled flag.
	/// </summary>
	public static bool IsNormalGameMode () {
		if (AdaptiveLearningManager.IsEnabled()) {
			return false;
		} else {
			return true;
		}
	}

	public static bool IsAdaptiveLearningMode () {
		if (AdaptiveLearningManager.IsEnabled()) {
			return true;
		} else {
			return false;
		}
	}

	public static bool HasOfflineWarningIndicator () {
		return false;
	}

	/*
	 * Localization Function
	*/

	public static string GetLocalizedString(string in_string) {
        // An empty saved value means no language has been chosen yet, so "en-us" is applied before
        // the lookup.
        string language = PlayerPrefs.GetString("selectedLanguage", string.Empty);
        if (language == string.Empty){
            string default_language = "en-us";
            Debug.Log("Language not selected. Using default language: " + default_language);
        	GameUtilZap.SetSelectedLanguageCode(default_language);
        }

		string translated_string = I2.Loc.ScriptLocalization.Get(in_string);
		// A null, empty or single-space translation counts as missing, and the key itself is
		// returned so the UI still shows text.
		if (translated_string == null || translated_string == string.Empty || translated_string == " ") {
			Debug.Log("Localization failure: " + in_string);
			return in_string;
		}else {
			return translated_string;
		}
		
	}

	/***
	 * ----------------Local Function---------------
	 * 
	 * ChangeDomainName 	for debuging
	 * SetLowestPlanetDiff  for save LowestPlanetDiffs												
	 * GetPlanetDiff 		get the lowest diff of the playmode in the selected planet
	 * 
	 * 
	 */

	public static void ChangeDomainName (string newDomain) {
		_domain = newDomain;
		print("NEW DOMAIN_NAME : " + DOMAIN_NAME);
	}

	/// <summary>
	/// Both the saved and incoming values go through int.Parse, which throws a FormatException on
	/// non-numeric input. A missing saved value reads as "0", so the first call always stores its
	/// value.
	/// </summary>
	public static void SetPlanetDiff(string pid, string diff){

		string gameCode = PlayerPrefs.GetString ("X-game-code");				// get game code
		int savedDiff = int.Parse(PlayerPrefs.GetString (gameCode+"_PlayerDiff_"+pid, "0"));	// get According diff of planet
		int in_diff = int.Parse (diff);											// get diff

		// The stored difficulty only moves up: with a saved 3, diff "2" is only logged, while diff
		// "4" overwrites the key with "4".
		if (in_diff < savedDiff){
			Debug.Log("in_diff: " + diff+ " is smaller than savedDiff: " + savedDiff);
		}else{
			if(in_diff >= 5){
				in_diff = 6;
			}
			PlayerPrefs.SetString (gameCode+"_PlayerDiff_"+pid, diff);
		}

	}

	/**
	 * get Lowest diff in the selected Planet. when a planet have diff 6 game will lock the diff 6 & set diff to 5
	 */ 
	public static string GetPlanetDiff (string pid) {

		string gameCode = PlayerPrefs.GetString("X-game-code");
		string savedDiff = PlayerPrefs.GetString (gameCode + "_PlayerDiff_" + pid);
		// A planet with no saved difficulty, or one saved as "0", starts at 1.
		if (savedDiff == string.Empty || savedDiff == "0") {
			savedDiff = "1";
		}

		// Example: a saved "6" is rewritten to "5" in PlayerPrefs and "5" is returned, so later
		// reads also get "5".
		if (savedDiff == "6") {
			PlayerPrefs.SetString (gameCode + "_PlayerDiff_" + pid, "5");
			savedDiff = "5";
		}

		return savedDiff;

	}

	public static string GetGameCode() {
		if (PlayerPrefs.GetString ("X-game-code") != null) {
			return PlayerPrefs.GetString ("X-game-code");
		} else {
			print ("no game code found, will return dev game code!");
			return DEV_GAMECODE;
		}
	}

	public static string GetLocalData(string pid, string diff) {
		// The int overload of Random.Range excludes the upper bound, so diffNum is 0 to 4.
		// Example: pid "111", diff "3" and diffNum 2 load "localData/111/3/2".
		int diffNum 				= UnityEngine.Random.Range(0,5);
		
		string filePath 			= "localData/" + pid + "/" + diff + "/" + diffNum;

		print ("Getting from local filePath : " + filePath);

		// The matching TextAsset must exist under Resources, because a failed load leaves txtAsset
		// null and reading its text then throws.
		TextAsset txtAsset 			= Resources.Load(filePath, typeof(TextAsset)) as TextAsset;
		string data 				= txtAsset.text;	
		return data;

	}
	/*
	 * -----------read write File funtion----------
	 * WritePendingPost
	 * AddNewPendingItem
	 * CreateEmptyPendingPostTXT
	 * ReadPendingPost
	 * Reset()					wipe the file only.
	 */
	//------------------------------------------------

	public static string ReadPendingPost() {
		
		// StreamReader throws if the file does not exist, so CreateEmptyPendingPostTXT has to have
		// run first.
		StreamReader reader 		= new StreamReader(Application.persistentDataPath + "/PendingPost.txt");

		print("Application.persistentDataPath : " + Application.persistentDataPath);

		string tempString 			= reader.ReadToEnd();
		
		reader.Close();

		return tempString;

	}


	public static void ClearPendingPost() {

		// Opening a StreamWriter on a path overwrites the file, so closing it straight away leaves
		// the file empty.
		StreamWriter writer = new StreamWriter (Application.persistentDataPath + "/PendingPost.txt");

		writer.Flush();
		
		writer.Close();

	}

	/// <summary>
	/// Creates the file, or truncates it if it already exists, so that later reads can open it.
	/// </summary>
	public static void CreateEmptyPendingPostTXT() {
		StreamWriter writer = new StreamWriter (Application.persistentDataPath + "/PendingPost.txt");
		
		writer.Close();
		
	}
	
	/// <summary>
	/// Replaces the whole file with this one line, dropping any items queued before.
	/// </summary>
	public static void WritePendingPost(string writeString) {

		StreamWriter writer 	= new StreamWriter (Application.persistentDataPath + "/PendingPost.txt");

		writer.Flush();
		
		print("WriteLine : " + writeString);

		writer.WriteLine(writeString);
		
		writer.Close();
		
	}

	/// <summary>
	/// Read, join and rewrite: the old content is read in full, the new item is appended after a
	/// "|" separator, and the file is overwritten with the result.
	/// </summary>
	public static void AddNewPendingItem(string postString) {
		string existedString 		= ReadPendingPost();

		// ReadToEnd returns a string even for an empty file, so the separator is added on every
		// call; on an empty file the result starts with "|".
		if (existedString != null) {
			postString 				= existedString + "|" + postString;
		}

		StreamWriter writer 	 	= new StreamWriter (Application.persistentDataPath + "/PendingPost.txt");
		
		writer.Flush();

		print("WriteLine : " + postString);
		
		writer.WriteLine(postString);
		
		writer.Close();
		
	}

	public static void Reset() {


		// Leaves a single line break in the file rather than a zero-length file.
		StreamWriter writer 	= new StreamWriter (Application.persistentDataPath + "/PendingPost.txt");
		
		writer.Flush();

		writer.WriteLine(string.Empty);
		
		writer.Close();
	}

	public static void SetUserType(string in_gameCode, string in_userType) {
		PlayerPrefs.SetString(in_gameCode+"_UserType", in_userType);
	}

	public static string GetUserType(string in_gameCode) {
		// A game code with no stored user type reads as "2".
		string userType = PlayerPrefs.GetString(in_gameCode+"_UserType", "2");
		Debug.Log("savedUserType for " + in_gameCode + " is : " + userType);
		return userType;
	}

	/**
	 * @param in_pid 	game_const_id
	*/
	public static void SetIsPlayDiff5Once (string in_gameCode, string in_pid) {
		Debug.Log("SetIsPlayDiff5Once for " + in_gameCode + ", pid: " + in_pid);
		
		// The flag is written only when it is still 0, so repeated calls after the first only log.
		if (GetIsPlayDiff5Once(in_gameCode, in_pid) == 0) {
			Debug.Log("register play diff5 once");
			PlayerPrefs.SetInt(in_gameCode + "_IsPlayDiff5Once_"+in_pid ,1);
		}

	}

	/**
	 * @return 0 = not playing diff 5 ; 1 = playing diff 5
	*/
	public static int GetIsPlayDiff5Once (string in_gameCode, string in_pid) {

		// The key combines the game code and pid, so each player and planet has its own flag, and
		// a missing key reads as 0.
		int savedIsPlayDiff5Once = PlayerPrefs.GetInt(in_gameCode + "_IsPlayDiff5Once_"+in_pid, 0);
		if (savedIsPlayDiff5Once == 1) {
			Debug.Log("already play diff5 once");
		}
		return savedIsPlayDiff5Once;

	}

}
