using System;
using UnityEngine;
using Newtonsoft.Json;
using System.Collections.Generic;

public class GameUtilZap : MonoBehaviour
{

    static int index;

	public GameUtilZap ()
	{
	}

    public static GameResult calculateGameResult(string pid, string gameDifficulty, int userCorrectCount, int numOfQuestions, float timeBonus, int passingAccuracy = 60)
    {
        float multiplier = 1f;
        bool isAcquiredSpeedBadge = false;
        bool isAcquiredAccuracyBadge = false;
        bool isPassed = false;
        int rank = 0;
        int calculatedScore = 0;
        int userAccuracy = 0;

        PlayerPrefs.SetInt("getNewStar", 0);

        GameResult gr = new GameResult();


        Debug.Log("calculating GameResult(), correct count: " + userCorrectCount + ", num question: " + numOfQuestions + "timeBonus: " + timeBonus);



        if (gameDifficulty == "1")
        {
            multiplier = 1f;
        }
        else if (gameDifficulty == "2")
        {
            multiplier = 1.5f;
        }
        else if (gameDifficulty == "3")
        {
            multiplier = 2f;
        }
        else if (gameDifficulty == "4")
        {
            multiplier = 2.5f;
        }
        else if (gameDifficulty == "5")
        {
            multiplier = 3f;
        }

        if (timeBonus < 0f)
        {
            timeBonus = 1f;
        }
      

		if (userCorrectCount <= 0) {
			userAccuracy = 0;
			calculatedScore = 0;
		} else {
			float tempCalc = (float)((float)userCorrectCount / (float)numOfQuestions) * 100;

			userAccuracy = (int)tempCalc;
			calculatedScore = (1000 * userCorrectCount) + ((int)(timeBonus * 50f * multiplier));
		}
      

        if (timeBonus > 10f)
        {
            isAcquiredSpeedBadge = true;
        }

        if (userAccuracy >= 80)
        {
            isAcquiredAccuracyBadge = true;
            calculatedScore += 3000;
        }

        if (userAccuracy >= passingAccuracy)
        {
            isPassed = true;
        }
        MonoBehaviour.print("_isPassed : " + isPassed);



        if (userAccuracy >= 20 && userAccuracy < 40)
        {
            rank = 0;
        }
        else if (userAccuracy >= 40 && userAccuracy < 60)
        {
            rank = 1;
        }
        else if (userAccuracy >= 60 && userAccuracy < 80)
        {
            rank = 2;
        }
        else if (userAccuracy >= 80 && userAccuracy < 100)
        {
            rank = 3;
        }
        else if (userAccuracy == 100)
        {
            rank = 4;
        }



        if (isPassed)
        {
			int savePassDiffInt = int.Parse(GameSetting.GetPlanetDiff(pid));

			string diff = PlayerPrefs.GetString("playerSelectedDiff", "1");
			int diffInt = 1;

			Debug.Log("saved diff: " + savePassDiffInt + ", playerSelectedDiff: " + diff);

			if (savePassDiffInt == 5) {
				Debug.Log ("check if got star for diff5");
				string playerGameCode = PlayerPrefs.GetString ("X-game-code");
				int check = GameSetting.GetIsPlayDiff5Once(playerGameCode, pid);
				if (check == 0) {
					Debug.Log ("havent play diff5 once");
					PlayerPrefs.SetInt ("getNewStar", 1);
					GameSetting.SetIsPlayDiff5Once (playerGameCode, pid);
					savePassDiffInt++;
					GameSetting.SetPlanetDiff (pid, savePassDiffInt.ToString ());
				}
			} else {
	            if (diff == "NULL")
	            {
					Debug.Log("Setting You will get a new STAR !");
	                PlayerPrefs.SetInt("getNewStar", 1);

					diff = "1";
	                savePassDiffInt++;
					GameSetting.SetPlanetDiff(pid, savePassDiffInt.ToString());
					

	            }
	            else if (diff != "NULL")
	            {
	                diffInt = int.Parse(diff);

	                if (diffInt == savePassDiffInt)
	                {
						Debug.Log("Setting You will get a new STARR !");
	                    PlayerPrefs.SetInt("getNewStar", 1);

	                    savePassDiffInt++;
	                    GameSetting.SetPlanetDiff(pid, savePassDiffInt.ToString());


	                }
	            }
			}
        }



        gr.rank = rank;
        gr.isAcquiredAccuracyBadge = isAcquiredAccuracyBadge;
        gr.isAcquiredSpeedBadge = isAcquiredSpeedBadge;
        gr.isPassed = isPassed;
        gr.multiplier = multiplier;
        gr.userAccuracy = userAccuracy;
        gr.userScore = calculatedScore;

		MonoBehaviour.print ("gr.userScore : " + gr.userScore);

        return gr;
    }

    public static float iOSVersion
    {
        get
        {
            float version = -1;
            string v = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);// 12.3
            float.TryParse(v.Substring(0, 1), out version);
            return version;
        }
    }

    public static float AndroidVersion
    {
        get
        {
            float version = -1;
            string v = SystemInfo.operatingSystem.Replace("Android OS ", string.Empty); // 12.3
            float.TryParse(v.Substring(0, 1), out version);
            return version;
        }
    }

    public static string ApiVersion
    {
        get
        {
            string version = "?version=1.0";


            return version;
        }
    }

    public static string SceneConfirmationCode
    {
        get
        {
            string scene = "#newlogin";

            return scene;
        }
    }

    public static string SceneSystemMenu
    {
		get
		{
			string scene = "PlanetSelectionMenuV3.1";

			return scene;
		}
	}

    public static string SceneAvatar
    {
        get
        {
            string scene = "AvatarSelectionV2";

            return scene;
        }
    }

    public static void deleteAllProfile()
    {
        PlayerPrefs.DeleteKey("JsonMultipleProfilePlayerData");

        string pp = PlayerPrefs.GetString("JsonMultipleProfilePlayerData");
        print("Deleted pp Check : " + pp);
    }

    public static void readTopProfile()
    {
        string pp = PlayerPrefs.GetString("JsonMultipleProfilePlayerData");
        print("pp : " + pp);

        if (pp != String.Empty)
        {
            List<JsonPlayerData> playerProfile = JsonConvert.DeserializeObject<System.Collections.Generic.List<JsonPlayerData>>(pp);
            if (playerProfile.Count > 0)
            {
                print("playerProfile.playerData[0].gamecode : " + playerProfile[0].student_id);
            }
        }
        else
        {
            Debug.Log("JSON Empty");
        }
    }

	public static void addOnePlayerProfile(string gameCode, string firstName, string lastName, string grade, string starCollected, string nickname1, string nickname2, string avatarID)
    {
        string savedPref = PlayerPrefs.GetString("JsonMultipleProfilePlayerData");
        print("playPrefProfile : " + savedPref);
        List<JsonPlayerData> playerProfile;

        if (savedPref == string.Empty)
        {
            Debug.Log("isNull create New JSON");
            playerProfile = new List<JsonPlayerData>();
        }
        else
        {
            Debug.Log("Not null , use as deserialised json");
            playerProfile = JsonConvert.DeserializeObject<System.Collections.Generic.List<JsonPlayerData>>(savedPref);
        }

       
        int foundIndex = 999;
        index = 0;
        foreach (var jsonData in playerProfile)
        {
            if (jsonData.game_code != null)
            {
                jsonData.student_id = jsonData.game_code;
            }


            if (jsonData.student_id == gameCode)
            {
                foundIndex = index;
                Debug.Log("Same GameCode Found");
            }

            index++;
        }
       
        if (foundIndex != 999)
        {
            playerProfile.RemoveAt(foundIndex);
            Debug.Log("Deleted Old One.");
        }


        var playerData = new JsonPlayerData();
        playerData.student_id = gameCode;
        playerData.first_name = firstName;
        playerData.last_name = lastName;
        playerData.grade = grade;
        playerData.total_star = starCollected;
        playerData.nick_name1 = nickname1;
        playerData.nick_name2 = nickname2;
        playerData.avatar_id = avatarID;

        playerProfile.Add(playerData);

        string saveData = JsonConvert.SerializeObject(playerProfile);
        print("serialized : " + saveData);
        PlayerPrefs.SetString("JsonMultipleProfilePlayerData", saveData);

        print("savedPref : " + PlayerPrefs.GetString("JsonMultipleProfilePlayerData"));
    }





    public static void updatePlayerProfileStarWithGameCode(string gameCode, string starCollected)
    {
        string savedPref = PlayerPrefs.GetString("JsonMultipleProfilePlayerData");
        print("playPrefProfile : " + savedPref);
        List<JsonPlayerData> playerProfile;

        if (savedPref == string.Empty)
        {
            Debug.Log("isNull create New JSON");
            playerProfile = new List<JsonPlayerData>();
        }
        else
        {
            Debug.Log("Not null , use as deserialised json");
            playerProfile = JsonConvert.DeserializeObject<System.Collections.Generic.List<JsonPlayerData>>(savedPref);
        }

        foreach (var jsonData in playerProfile)
        {
            if (jsonData.game_code != null)
            {
                jsonData.student_id = jsonData.game_code;
            }


            if (jsonData.student_id == gameCode)
            {
                Debug.Log("Same GameCode Found, updating star");
                jsonData.total_star = starCollected;
            }
        }

        string saveData = JsonConvert.SerializeObject(playerProfile);
        PlayerPrefs.SetString("JsonMultipleProfilePlayerData", saveData);

        print("savedPref : " + PlayerPrefs.GetString("JsonMultipleProfilePlayerData"));
    }

    public static void updatePlayerProfile(string gameCode, string firstName, string lastName, string grade, string starCollected, string nickname1, string nickname2, string avatarID)
    {
        string savedPref = PlayerPrefs.GetString("JsonMultipleProfilePlayerData");
        print("playPrefProfile : " + savedPref);
        List<JsonPlayerData> playerProfile;

        if (savedPref == string.Empty)
        {
            Debug.Log("isNull create New JSON");
            playerProfile = new List<JsonPlayerData>();
        }
        else
        {
            Debug.Log("Not null , use as deserialised json");
            playerProfile = JsonConvert.DeserializeObject<System.Collections.Generic.List<JsonPlayerData>>(savedPref);
        }

        foreach (var jsonData in playerProfile)
        {
            if (jsonData.game_code != null)
            {
                jsonData.student_id = jsonData.game_code;
            }


            if (jsonData.student_id == gameCode)
            {
                Debug.Log("Same GameCode Found, updating profile");

                if (firstName != null)
                {
                    jsonData.first_name = firstName;
                }
                if (lastName != null)
                {
                    jsonData.last_name = lastName;
                }
                if (grade != null)
                {
                    jsonData.grade = grade;
                }
                if (starCollected != null)
                {
                    jsonData.total_star = starCollected;
                }
                if (nickname1 != null)
                {
                    jsonData.nick_name1 = nickname1;
                }
                if (nickname2 != null)
                {
                    jsonData.nick_name2 = nickname2;
                }
                if (avatarID != null)
                {
                    jsonData.avatar_id = avatarID;
                }


            }
        }


        string saveData = JsonConvert.SerializeObject(playerProfile);
        PlayerPrefs.SetString("JsonMultipleProfilePlayerData", saveData);

        print("savedPref : " + PlayerPrefs.GetString("JsonMultipleProfilePlayerData"));
    }

    public static void addOneDummyPlayerProfile()
    {
        string savedPref = PlayerPrefs.GetString("JsonMultipleProfilePlayerData");
        print("playPrefProfile : " + savedPref);
        List<JsonPlayerData> playerProfile;

        if (savedPref == string.Empty)
        {
            Debug.Log("isNull create New JSON");
            playerProfile = new List<JsonPlayerData>();
        }
        else
        {
            Debug.Log("Not null , use as deserialised json");
            playerProfile = JsonConvert.DeserializeObject<System.Collections.Generic.List<JsonPlayerData>>(savedPref);
        }

        var playerData = new JsonPlayerData();
        playerData.game_code = "0000" + UnityEngine.Random.Range(0, 999).ToString();
        playerData.first_name = "ZapCap" + UnityEngine.Random.Range(0, 999).ToString();
        playerData.last_name = "LastN" + UnityEngine.Random.Range(0, 999).ToString();
        playerData.nick_name1 = "Zap1_" + UnityEngine.Random.Range(1, 999).ToString();
        playerData.nick_name2 = "Zap2_" + UnityEngine.Random.Range(1, 999).ToString();
        playerData.grade = UnityEngine.Random.Range(1, 7).ToString();
        playerData.avatar_id = UnityEngine.Random.Range(1, 5).ToString();
        playerData.total_star = UnityEngine.Random.Range(0, 150).ToString();


        playerProfile.Add(playerData);

        string saveData = JsonConvert.SerializeObject(playerProfile);
        print("serialized : " + saveData);
        PlayerPrefs.SetString("JsonMultipleProfilePlayerData", saveData);

        print("savedPref : " + PlayerPrefs.GetString("JsonMultipleProfilePlayerData"));
    }

    public static void updatePlayerProfileGameCode(string oldGameCode, string newGameCode)
    {
        string savedPref = PlayerPrefs.GetString("JsonMultipleProfilePlayerData");
        print("playPrefProfile : " + savedPref);
        List<JsonPlayerData> playerProfile;

        if (savedPref == string.Empty)
        {
            Debug.Log("isNull create New JSON");
            playerProfile = new List<JsonPlayerData>();
        }
        else
        {
            Debug.Log("Not null , use as deserialised json");
            playerProfile = JsonConvert.DeserializeObject<System.Collections.Generic.List<JsonPlayerData>>(savedPref);
        }

        foreach (var jsonData in playerProfile)
        {
            if (jsonData.game_code != null)
            {
                jsonData.student_id = jsonData.game_code;
            }


            if (jsonData.student_id == oldGameCode)
            {
                jsonData.student_id = newGameCode;
                if (jsonData.game_code != null)
                {
                    jsonData.game_code = newGameCode;
                }
                Debug.Log("GameCode Changed from" + oldGameCode + " to " + newGameCode);
            }
        }

        string saveData = JsonConvert.SerializeObject(playerProfile);
        print("serialized : " + saveData);
        PlayerPrefs.SetString("JsonMultipleProfilePlayerData", saveData);

        print("savedPref : " + PlayerPrefs.GetString("JsonMultipleProfilePlayerData"));
    }

    public static void movePlayerProfileToTop(string gameCode)
    {
        string savedPref = PlayerPrefs.GetString("JsonMultipleProfilePlayerData");

        List<JsonPlayerData> playerProfile;

        if (savedPref == string.Empty)
        {
            Debug.Log("isNull create New JSON");
            playerProfile = new List<JsonPlayerData>();
        }
        else
        {
            Debug.Log("Not null , use as deserialised json");
            playerProfile = JsonConvert.DeserializeObject<System.Collections.Generic.List<JsonPlayerData>>(savedPref);
        }

        index = 0;
        int foundIndex = -1;

        foreach (var jsonData in playerProfile)
        {
            if (jsonData.game_code != null)
            {
                jsonData.student_id = jsonData.game_code;
            }


            if (jsonData.student_id == gameCode)
            {
                foundIndex = index;
            }

            index++;
        }

        if (foundIndex >= 0)
        {
            var temp = playerProfile[0];
            playerProfile[0] = playerProfile[foundIndex];
            playerProfile[foundIndex] = temp;
        }

        string saveData = JsonConvert.SerializeObject(playerProfile);
        print("serialized : " + saveData);
        PlayerPrefs.SetString("JsonMultipleProfilePlayerData", saveData);

        print("savedPref : " + PlayerPrefs.GetString("JsonMultipleProfilePlayerData"));
    }

    public static void deletePlayerProfile(string gameCode)
    {
        string savedPref = PlayerPrefs.GetString("JsonMultipleProfilePlayerData");
        print("playPrefProfile : " + savedPref);
        List<JsonPlayerData> playerProfile;

        if (savedPref == string.Empty)
        {
            Debug.Log("isNull create New JSON");
            playerProfile = new List<JsonPlayerData>();
        }
        else
        {
            Debug.Log("Not null , use as deserialised json");
            playerProfile = JsonConvert.DeserializeObject<System.Collections.Generic.List<JsonPlayerData>>(savedPref);
        }

        int foundIndex = 999;
        index = 0;
        foreach (var jsonData in playerProfile)
        {
            if (jsonData.game_code != null)
            {
                jsonData.student_id = jsonData.game_code;
            }


            if (jsonData.student_id == gameCode)
            {
                foundIndex = index;
                Debug.Log("Same GameCode Found");
            }

            index++;
        }

        if (foundIndex != 999)
        {
            playerProfile.RemoveAt(foundIndex);
            Debug.Log("Profile Deleted");
        }


        string saveData = JsonConvert.SerializeObject(playerProfile);
        print("serialized : " + saveData);
        PlayerPrefs.SetString("JsonMultipleProfilePlayerData", saveData);

        print("savedPref : " + PlayerPrefs.GetString("JsonMultipleProfilePlayerData"));

    }

    public static JsonPlayerData getPlayerProfile(string gameCode)
    {
		Debug.Log ("get player profile: " + gameCode);
        string savedPref = PlayerPrefs.GetString("JsonMultipleProfilePlayerData");
        print("playPrefProfile : " + savedPref);

        List<JsonPlayerData> playerProfile;

        var playerData = new JsonPlayerData();

        if (savedPref == string.Empty)
        {
            Debug.Log("isNull create New JSON");
            playerProfile = new List<JsonPlayerData>();
        }
        else
        {
            Debug.Log("Not null , use as deserialised json");
            playerProfile = JsonConvert.DeserializeObject<System.Collections.Generic.List<JsonPlayerData>>(savedPref);
        }

        index = 0;
        foreach (var jsonData in playerProfile)
        {
            if (jsonData.game_code != null)
            {
                jsonData.student_id = jsonData.game_code;
            }


            if (jsonData.student_id == gameCode)
            {
                Debug.Log("Same GameCode Found");
                playerData = jsonData;
            }

            index++;
        }

        return playerData;
    }

    public static GameObject CreateGameBlocker(Transform container)
	{
		return CreateBlocker(container, GameSetup.Z_POSITION_OF_GAME_BLOCKER, GameSetup.UI_PANEL_DEPTH_OF_GAME_BLOCKER);
	}
	
	public static GameObject CreateAllBlocker(Transform container)
	{
		return CreateBlocker(container, GameSetup.Z_POSITION_OF_ALL_BLOCKER, GameSetup.UI_PANEL_DEPTH_OF_ALL_BLOCKER);
	}
	
	private static GameObject CreateBlocker(Transform container, float posZ, int uiDepth)
	{
        GameObject blocker = Instantiate(Resources.Load("Prefabs/Blocker")) as GameObject;
		
		blocker.transform.SetParent(container, false);
		blocker.layer = container.gameObject.layer;
		
		Vector3 pos = blocker.transform.position;
		
		pos.z = posZ;

		blocker.transform.position = pos;
		
		UIPanel panel = blocker.GetComponent<UIPanel>();
		panel.depth = uiDepth;
		
		return blocker;
	}

    public static void SetSelectedLanguageCode(string languageCode)
    {
        if (I2.Loc.LocalizationManager.HasLanguage(languageCode, true, true, true))
        {
            I2.Loc.LocalizationManager.CurrentLanguage = languageCode;
            PlayerPrefs.SetString("selectedLanguage", languageCode);
        }
    }

    public static string GetSelectedLanguageCode()
    {
        if (string.IsNullOrEmpty(I2.Loc.LocalizationManager.CurrentLanguage) && I2.Loc.LocalizationManager.HasLanguage("en-us", true, true, true))
        {
            I2.Loc.LocalizationManager.CurrentLanguage = "en-us";
        }

        return I2.Loc.LocalizationManager.CurrentLanguage;
    }

    public static string GetVoiceOverPackKeyName(string languageCode)
    {
        string packLangaugeCode = GetPackLanguageCode(languageCode);
        return "VoiceOverPack_" + packLangaugeCode;
    }

    private static string GetPackLanguageCode(string languageCode)
    {
        string packLangaguesCode = languageCode;
        if (languageCode == "en-us")
        {
            packLangaguesCode = "us";
        }
        else if (languageCode == "zh-CN")
        {
            packLangaguesCode = "cn";
        }
        return packLangaguesCode;
    }

    public static string GetApiHeaderXGameCodeKey()
    {
        if(GameSetting.API_VERSION == "1.6" || GameSetting.API_VERSION == "2.0")
        {
            return "X-username";
        }
        return "X-student-id";
    }

    public static string GetProfileUniqueID()
    {
        return UserMap.currentUserMapResponse.data.profile.username;
    }

    public static int GetNumberOfPremiumGamesForGrade(GameSetup.GameGrade targetGrade)
    {
        int intTargetGrade = 0;
        switch(targetGrade)
        {
            case GameSetup.GameGrade.KINDERGARTEN:
                intTargetGrade = 0;
                break;
            case GameSetup.GameGrade.ONE:
                intTargetGrade = 1;
                break;
            case GameSetup.GameGrade.TWO:
                intTargetGrade = 2;
                break;
            case GameSetup.GameGrade.THREE:
                intTargetGrade = 3;
                break;
            case GameSetup.GameGrade.FOUR:
                intTargetGrade = 4;
                break;
            case GameSetup.GameGrade.FIVE:
                intTargetGrade = 5;
                break;
            case GameSetup.GameGrade.SIX:
                intTargetGrade = 6;
                break;
        }

        return GetNumberOfPremiumGamesForGrade(intTargetGrade);
    }

    public static int GetNumberOfPremiumGamesForGrade(int targetGrade)
    {
        int numberOfPremiumGame = 0;

        foreach (var system in UserMap.currentUserMapResponse.data.system_planet)
        {
            int systemGrade = Mathf.FloorToInt(int.Parse(system.system_id)/100);
            if (systemGrade == targetGrade)
            {
                foreach (var subSystem in system.subsystem)
                {
                    foreach (var planet in subSystem.planet)
                    {
                        if (planet.enable == 1 && planet.playable == 1 && planet.is_premium_game == 1)
                        {
                            numberOfPremiumGame++;
                        }
                    }
                }
            }

        }

        return numberOfPremiumGame;
    }

    public static string GetPostResultHash(string resultDataJsonString, string randomString)
    {
        sha1.toSha1 hasher = new sha1.toSha1();
        string input = resultDataJsonString + randomString + "YOUR_POST_RESULT_SALT";
        string hash = hasher.Sha1Sum(input);
        return hash;
    }

    public static string GetPostResultRandom()
    {
        string randomString = DateTime.UtcNow.ToString();

        return randomString;
    }

    public static string GetDeviceName()
    {
        string v = "others";
#if UNITY_IOS
        v = "iOS";
#else
        v = "android";
#endif
        return v;
    }
}

public class GameResult
{
    public float multiplier;

    public bool isAcquiredSpeedBadge;

    public bool isAcquiredAccuracyBadge;

    public bool isPassed;

    public int rank;

    public int userScore;

    public int userAccuracy;
}
