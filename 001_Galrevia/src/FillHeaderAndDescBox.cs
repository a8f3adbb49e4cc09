/*
 * Holds one planet's header, description, ID and scene name. Awake finds the ObjectRecorder,
 * clears InterceptNow and registers planetID. FillInDescBox writes the header and description into
 * the labels that the self-registering label components stored, records the ID and scene, saves
 * the scene to PlayerPrefs and sets the avatar's work flag. Those labels must be registered before
 * FillInDescBox runs.
 */
using System.Globalization;
using UnityEngine;

public class FillHeaderAndDescBox : MonoBehaviour {

	public ObjectRecorder objr;
	public Transform uIManager;
	public string planetID, planetHeader =  "Enter Planet Header!",  
					planetDesc = "Enter Planet Description Here!",
					sceneToLoad = "Enter SceneToLoadName";

	public string PlanetHeader {
		get { return planetHeader; }
		set { planetHeader = value;}
	}

	public string PlanetDesc{
		get { return planetDesc; }
		set { planetDesc = value; }
	}

    private void Awake()
    {
        try
        {
            uIManager = GameObject.FindGameObjectWithTag(Tagger.uImanager).transform;
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }

        try
        {
            objr = uIManager.GetComponent<ObjectRecorder>();
            objr.InterceptNow = false;
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }

        // This line sits outside the try, so a failed lookup above turns into a
        // NullReferenceException here. Each instance overwrites PlanetID_UI2, so the last one to
        // wake wins until FillInDescBox runs.
        objr.PlanetID_UI2 = planetID;

    }

    public void FillInDescBox()
    {
        objr.PlanetHeaderLabel.GetComponent<UILabel>().text = planetHeader.ToUpper();
        objr.PlanetDescLabel.GetComponent<UILabel>().text = ToTitleCase(planetDesc);

        objr.PlanetID_UI2 = planetID;
        objr.SceneToLoadStr = sceneToLoad;

        PlayerPrefs.SetString("SceneToLoad", sceneToLoad);

        objr.PlayerAvatarUI2.GetComponent<DiffAvatarMovement>().work = true;

    }

    public string ToTitleCase(string str)
    {
        // Lowercasing comes first because TextInfo.ToTitleCase leaves all-caps words unchanged;
        // "RED PLANET" becomes "Red Planet".
        return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(str.ToLower());
    }
}
