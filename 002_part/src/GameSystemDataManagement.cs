/*
 * Saves and loads the player data singleton as JSON in PlayerPrefs, under the current game code
 * plus "_PlayerInfo", so each game code keeps its own record.
 */
using UnityEngine;

public class GameSystemDataManagement
{
    public static void Save(){
        string jsonData = JsonUtility.ToJson(GameSystemDataManagement_Data.data);
        PlayerPrefs.SetString (UserProfileManager.GetCurrentLoggedInGameCode() + "_PlayerInfo", jsonData);
        PlayerPrefs.Save();
    }

    public static void Load(){

        if (PlayerPrefs.HasKey(UserProfileManager.GetCurrentLoggedInGameCode() + "_PlayerInfo"))
        {
            string jsonData = PlayerPrefs.GetString(UserProfileManager.GetCurrentLoggedInGameCode() + "_PlayerInfo");
            // Overwrites the existing instance's fields in place, and fields missing from the
            // stored JSON keep their current values.
            JsonUtility.FromJsonOverwrite(jsonData, GameSystemDataManagement_Data.data);

        } else {
            Debug.LogWarning ("WARNING: Attempt to load failed. Saved data file does not exist.");
        }
    }
}
