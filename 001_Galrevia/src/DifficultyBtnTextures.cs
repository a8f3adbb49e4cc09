/*
 * Drives one difficulty button, whose number is parsed from diffID in Awake. UpdateSprite compares
 * that number with the planet's unlocked difficulty from GameSetting and picks a lock, a circle or
 * a star, and button 5 gets a further override. OnClick works only when UpdateSprite has set pass;
 * it records the choice, tells the API manager and starts the avatar moving. For example, with a
 * planet difficulty of "3", buttons 4 and 5 are locked, 3 shows a circle, and 1 and 2 show stars.
 */
using UnityEngine;

public class DifficultyBtnTextures : MonoBehaviour {

	public Sprite star, circle, lockSprite;
	public string diffID;

    public string pID;

	private JsonResponsePlanetMenu00 sPlanetResponse;

	/// <summary>
	/// This field is static, so it holds the query string of whichever button was clicked last,
	/// shared by all instances.
	/// </summary>
	public static string selectedDifficultiesURL;
	private string xGameCode;
	public  ObjectRecorder objr;
	public Transform uIManager;
    public GameObject lockpad;
    bool pass;

    int btnID;

    public GameObject circleObj;

    private void Awake()
    {
        btnID = int.Parse(diffID);
    }

    // Use this for initialization
    void Start () {

		try {
			uIManager = GameObject.FindGameObjectWithTag (Tagger.uImanager).transform;
		} catch (System.Exception e) {
			Debug.Log (e.Message);
		}

		try {
			objr = uIManager.GetComponent<ObjectRecorder> ();
		} catch (System.Exception e) {
			Debug.Log (e.Message);
		}

		// Every button's Start resets the stored selection to "NULL", so no difficulty counts as
		// chosen until a click.
		PlayerPrefs.SetString ("PlayerSelectedDiff", "NULL");

	}

    public void UpdateSprite(string pid)
    {

        // The planet difficulty string is parsed in each comparison, and a non-numeric value
        // throws.
        if (btnID > int.Parse(GameSetting.GetPlanetDiff(pid)))
        {
           
            gameObject.GetComponent<UI2DSprite>().sprite2D = null;
            lockpad.SetActive(true);

            circleObj.SetActive(true);

            pass = false;
        }
        else if(btnID == int.Parse(GameSetting.GetPlanetDiff(pid)) && btnID < 5)
        {
            gameObject.GetComponent<UI2DSprite>().sprite2D = circle;
            lockpad.SetActive(false);

            pass = true;
        }
        else
        {
            gameObject.GetComponent<UI2DSprite>().sprite2D = star;
            circleObj.SetActive(false);
            lockpad.SetActive(false);
            pass = true;
        }

        // This block runs even when button 5 is locked, so its sprite is replaced while lockpad
        // stays on and pass stays false. An "act" value of 6 gives a star and is consumed by
        // resetting it to 2.
        if(btnID == 5)
        {
            if(PlayerPrefs.GetInt("act") == 6)
            {
                gameObject.GetComponent<UI2DSprite>().sprite2D = star;
                circleObj.SetActive(false);

                PlayerPrefs.SetInt("act", 2);
            }
            else
            {
                gameObject.GetComponent<UI2DSprite>().sprite2D = circle;
            }
        }

    }

    private void OnClick()
	{
        if(pass)
        {
            PlayerPrefs.SetString("PlayerSelectedDiff", diffID);

            // For example, diffID "2" gives "?difficulty=2".
            selectedDifficultiesURL = "?difficulty=" + diffID;

            int diff = int.Parse(diffID);

            SystemMenu_ver2_APIManagerScript.SetSelectedPlanetDiff(objr.PlanetID_UI2, selectedDifficultiesURL, diff);

            objr.PressedDiffBtn = transform;

            // The movement component is enabled first, so MoveAvatar runs on an active component.
            objr.PlayerAvatarUI2.GetComponent<DiffAvatarMovement>().enabled = true;

            objr.PlayerAvatarUI2.GetComponent<DiffAvatarMovement>().MoveAvatar(true);

        }

    }
}
