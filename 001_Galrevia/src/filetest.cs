/*
 * Keeps a list of user profiles as JSON, using Newtonsoft.Json, in a file named saveScores.list
 * under Application.persistentDataPath. The file holds a Save wrapper whose profiles list is
 * swapped with the component's public profile list. Start loads the file if it exists, or
 * otherwise seeds one sample profile and writes it straight away. LoadFile leaves the list
 * untouched when no file exists.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System;
using Newtonsoft.Json;
//Custom API for saving and loading profiles to a file
[System.Serializable]
public class userprofile
{
    public string userName;
    public string password;
    public bool remember;

    //Constructor 
    public userprofile(string userName, string password, bool remember)
    {
        this.userName = userName;
        this.password = password;
        this.remember = remember;
    }
}
/// <summary>
/// A wrapper type, so the file holds a single JSON object containing a profiles array.
/// </summary>
[System.Serializable]
public class Save
{
    public List<userprofile> profiles;

    public Save()
    {
        // A new Save starts with an empty list.
        profiles = new List<userprofile>();
    }
}

public class filetest : MonoBehaviour
{
    //Local Variable (Load file only)
    public List<userprofile> profile = new List<userprofile>();

    void Start()
    {
        //Checks if there is file to be loaded and load it
        if (File.Exists(Application.persistentDataPath + "/saveScores.list"))
        {
            //Load information from saved file
            string json = File.ReadAllText(Application.persistentDataPath + "/saveScores.list");

            //Deserialize Save class from the file contents
            Save save = JsonConvert.DeserializeObject<Save>(json);

            //Store Information from save.list class to local class variable (this will be access outside)
            profile = save.profiles;

            //simple UI feedback
            Debug.Log(profile[0].userName);
        }
        else //Create new file
        {
            //create sample data
            profile.Add(new userprofile("abcdefg", "123456", false));

            //Automatically save this profile.
            SaveFile();

        }
    }

    //Save file
    public void SaveFile()
    {
        Save save = new Save();
        // Assigns the live list rather than a copy, and the whole file is overwritten on every
        // save.
        save.profiles = profile;

        //Serialize and write to file
        File.WriteAllText(Application.persistentDataPath + "/saveScores.list", JsonConvert.SerializeObject(save));

        Debug.Log(Application.persistentDataPath);
    }

    //Load File from File to App
    public void LoadFile()
    {
        //Checks if there is file to be loaded and load it
        if (File.Exists(Application.persistentDataPath + "/saveScores.list"))
        {
            //Load information from saved file
            string json = File.ReadAllText(Application.persistentDataPath + "/saveScores.list");

            //Deserialize Save class from the file contents
            Save save = JsonConvert.DeserializeObject<Save>(json);

            //Store Information from save.list class to local class variable (this will be access outside)
            profile = save.profiles;
        }
    }

    void Update()
    {
    }
}
