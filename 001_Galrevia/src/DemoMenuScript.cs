/*
 * Runs the quiz game's start menu. Start puts every panel into a hidden menu state, and the start
 * button then loads quiz data, either from a server URL built from PlayerPrefs or from a bundled
 * text resource. The JSON reply is deserialized into the nested response classes. On success a
 * registration form appears, and its values (or a random name if the player skips) become
 * currentUserDetail before the game panels switch on. Returning to the main menu as a registered
 * player posts that detail unless offline, can append it to a local file and PlayerPrefs, and
 * reloads the scene. Server address, difficulty and the registration flag pass between calls only
 * through PlayerPrefs keys.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.SceneManagement;
using System.Linq;
using Newtonsoft.Json;


public class DemoMenuScript : MonoBehaviour
{
    /// <summary>
    /// GETFullDetailAPI is completed by appending the difficulty value, and its "/api" prefix is
    /// stripped when domainName is set.
    /// </summary>
    public static string GETFullDetailAPI = "/api/quiz/load/";
    public static string POSTResultAPI = "/api/quiz/leaderboard/result";
    public static string GETLeaderBaordAPI = "/api/quiz/leaderboard";

    /// <summary>
    /// When empty, GETFullDetail builds its URL from the saved "quiz_Ip_Address" preference
    /// instead.
    /// </summary>
    public string domainName = string.Empty;

    public bool removeApiInURL = false;
    /// <summary>
    /// When true, questions come from a Resources text asset, no result POST is sent, and the
    /// 200-character reply check is skipped.
    /// </summary>
    public bool isOfflineVersion = false;

    /// <summary>
    /// Gates both the startup log of stored results and the record-saving block in
    /// POSTUserDetailWithoutPlayFinish.
    /// </summary>
    public bool saveDataIntoLocal = true;

    public GameObject gameScriptManager;
    public GameObject menuScriptManager;
    public GameObject gamePanelsParent;
    public GameObject menuPanelsParent;

    /// <summary>
    /// Chooses which registration panel Start, Update and LoadQuestionsFromJsonString work with;
    /// OnClickSetIsBusiness flips it at runtime.
    /// </summary>
    public bool isBusiness = false;
    public UILabel businessModeLabelClass;

    public GameObject menuPanel;
    public GameObject userRegisterPanel;
    public GameObject userRegisterPanelBusiness;
    public GameObject offlineWarningPanel;
    public GameObject invalidEmailWarningPanel;
    public GameObject updatingDataPanel;
    public GameObject creatingDataPanel;
    /// <summary>
    /// Shrunk to zero when results are posted from the main menu.
    /// </summary>
    public GameObject pauseMenuPanel;

    public GameObject startButtonObject;
    public GameObject playButtonObject;
    public GameObject logoSpriteObject;

    public UILabel warningUILabelClass;

    /// <summary>
    /// Holds the raw JSON last given to LoadQuestionsFromJsonString, even when that text then fails
    /// the length check.
    /// </summary>
    public string retrievedAPIString;
    /// <summary>
    /// Set only by a parsed reply; the play and skip handlers read current_player_id from it, so
    /// they depend on a successful load first.
    /// </summary>
    public JsonResponseP119_Demo_FullDetail retrievedFullDetail;
    /// <summary>
    /// Rebuilt by SaveUserData on each play or skip, then serialized and posted by
    /// POSTUserDetailWithoutPlayFinish.
    /// </summary>
    public JsonResponseP119_Demo_UserDetail currentUserDetail;

    /// <summary>
    /// Receives data.questions only when the reply status is "success".
    /// </summary>
    public List<P08_ScriptManager.ResponseQuestionsP119> retrievedQuestionList;

    public AudioSource menuAudioSource;

    /// <summary>
    /// Copied into the "playerSelectedDiff" preference on every Start, while the question fetch
    /// reads "DemoDiff" instead.
    /// </summary>
    public string difficulty = "3";

    /// <summary>
    /// GenerateRandomName joins one random entry from this list with one from lastNameArr.
    /// </summary>
    string[] firstNameArr = { "Able", "Amazing", "Awesome", "Beautiful", "Big", "Brave", "Bright", "Brilliant", "Calm", "Capable", "Careful", "Caring", "Cautious", "Charming", "Clever", "Close", "Cool","Copycat","Courteous", "Crazy", "Creative", "Curious", "Cute", "Danger", "Daring", "Diligent", "Energetic", "Excited", "Fair", "Faithful", "Famous", "Fantastic", "Fast", "Fierce", "Fiery", "Frank", "Funny", 
        "Generous", "Gentle", "Good", "Graceful", "Great", "Handsome", "Handy", "Happy", "Hasty", "Heartful", "Helpful", "Honest", "Humble", "Hyper", "Icy", "Intuitive", "Jolly", "Kind", "Laughing", "Light", "Loud", "Lovely", "Loving", "Loyal", "Magical", "Marvelous", "Meek", "Mighty", "Modest", "Moving", "Naughty", "Neat", "Nice", "Open", 
        "Patient", "Peaceful", "Playful", "Polite", "Powerful", "Quick", "Quiet", "Rad", "Ready", "Reliable", "Shy", "Silent", "Smart", "Smiling", "Solid", "Speedy", "Splendid", "Steady", "Strong", "Super", "Superb", "Swift", "Tiny","Tough", "Watery", "Wavy", "Wise", "Witty", "Wonderful"};
    string[] lastNameArr = { "Aki", "Ari", "Atu", "Aya", "Baba", "Banda", "Bedon", "Biba", "Bobo", "Cala", "Chen", "Chuwah", "Coda", "Dai", "Data", "Detan", "Dino", "Domo", "Doria", 
        "Eiki", "Eirin", "Elis", "Elly", "Erma", "Ewi", "Fanoi", "Flan", "Gi", "Goma", "Gumi", "Gummy", "Helo", "Hoori", "Iashi", "Imi", "Inaba", "Ita", "Iva", "Ixor", "Jao", "Jian", "Joi", "Kagu", 
        "Kesi", "Koa", "Koi", "Logi", "Lono", "Lumo", "Mari", "Maruk", "Megu", "Mej", "Mim", "Moko", "Mukyu", "Murr", "Musa", "Muto", "Myon", "Naf", "Nia", "Nue", "Octor", "Ogun", "Paru", "Patche", 
        "Pinjam", "Poro", "Punn", "Qua", "Quon", "Ran", "Rari", "Rei", "Remi", "Robi", "Rodan", "Ruru", "Suwa", "Tei", "Tia", "Timo", "Twi", "Uki", "Usa", "Uta", "Veon", "Voi", "Waki", "Watoom", 
        "Woofy", "Yakyak", "Yat", "Yepi", "Yuka", "Yuyu", "Zea", "Zulo", "Zun"};

    public GameObject lblMessage;
    public UIInput txtIpAddress;
    public UIInput txtDemoDiff;
    public UIInput txtDemoGameTime;
    public UIInput txtPassword;
    public GameObject PanelAdmin;

    public GameObject txtName;
    public GameObject txtEmail;
    public GameObject txtState;
    public GameObject txtSchool;
    public GameObject txtPhone;

    public GameObject txtNameBusiness;
    public GameObject txtEmailBusiness;
    public GameObject txtCompanyBusiness;
    public GameObject txtPhoneBusiness;

    /// <summary>
    /// Saves the admin fields to PlayerPrefs only when the password field matches a fixed string.
    /// In both cases the coroutine shows the message for 1.5 seconds and reloads the scene.
    /// </summary>
    public void ChangeIPAddress()
	{
        if (txtPassword.value == "ADMIN_PASSWORD_PLACEHOLDER")
        {
            PlayerPrefs.SetString("quiz_Ip_Address", txtIpAddress.value);
            PlayerPrefs.SetString("quiz_password", txtPassword.value);
            PlayerPrefs.SetString("DemoDiff", txtDemoDiff.value);
            PlayerPrefs.SetString("DemoGameTime", txtDemoGameTime.value);
            lblMessage.GetComponent<UILabel>().text = "Game Setting changed. Restarting...";
            StartCoroutine(animIpAddressChanged());
        }
        else
        {
            lblMessage.GetComponent<UILabel>().text = "Access Denied";
            StartCoroutine(animIpAddressChanged());
        }
    }
    /// <summary>
    /// After the delay, resets the label and password field, toggles the admin panel tween, and
    /// reloads the active scene so Start runs again with the new preferences.
    /// </summary>
    IEnumerator animIpAddressChanged()
    {
        yield return new WaitForSeconds(1.5f);
        lblMessage.GetComponent<UILabel>().text = "Restart";
        txtPassword.value = "ResetPassword";
        PanelAdmin.GetComponent<UITweener>().Toggle();

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    // Use this for initialization
    void Start()
	{
        if (saveDataIntoLocal == true)
        {
            string loadedRecords = string.Empty;
            string loadPath = Application.persistentDataPath + "/" + "Hexcavation_Demo_119_PlayerPostResults.txt";
            // A missing file makes the reader throw here; the error is only logged and
            // loadedRecords stays empty.
            try
            {
                StreamReader streamReader = new StreamReader(loadPath);
                loadedRecords = streamReader.ReadToEnd();
                streamReader.Close();
            }
            catch (System.Exception e)
            {
                Debug.Log("Error: " + e.Message);
            }
            Debug.Log("[ Player Post Results from local file ]\n" + loadedRecords);
            Debug.Log("[ Player Post Results from PlayerPrefs ]\n" + PlayerPrefs.GetString("Hexcavation_Demo_119_PlayerPostResults", string.Empty));
        }

        // GetString returns an empty string for a missing key, so the first launch seeds a default
        // address that GETFullDetail later reads.
        string quiz_ip = PlayerPrefs.GetString("quiz_Ip_Address");
        if (quiz_ip == string.Empty)
        {
            PlayerPrefs.SetString("quiz_Ip_Address", "http://192.168.1.101");
        }

        // Time.timeScale is static and survives scene reloads, so it is restored here in case the
        // game was paused before returning.
        Time.timeScale = 1.0f;
		gamePanelsParent.SetActive (false);
		gameScriptManager.SetActive (false);
		menuPanelsParent.SetActive (true);
		menuScriptManager.SetActive (true);
		menuPanel.SetActive (true);
		// Overlay panels stay active but at zero scale, so TweenScale.Begin can later grow them to
		// Vector3.one to show them.
		offlineWarningPanel.SetActive (true);
		offlineWarningPanel.transform.localScale = Vector3.zero;
		invalidEmailWarningPanel.SetActive (true);
		invalidEmailWarningPanel.transform.localScale = Vector3.zero;
		updatingDataPanel.SetActive (true);
		updatingDataPanel.transform.localScale = Vector3.zero;
		creatingDataPanel.SetActive (true);
		creatingDataPanel.transform.localScale = Vector3.zero;
        // Both registration panels are turned off, then only the one matching isBusiness is
        // reactivated at zero scale.
        userRegisterPanel.SetActive(false);
        userRegisterPanelBusiness.SetActive(false);

        if (isBusiness == true)
        {
            userRegisterPanelBusiness.SetActive(true);
            userRegisterPanelBusiness.transform.localScale = Vector3.zero;
        }
        else
        {
            userRegisterPanel.SetActive(true);
            userRegisterPanel.transform.localScale = Vector3.zero;
        }


        logoSpriteObject.SetActive(true);
		menuAudioSource.enabled = true;

        // Read back straight away just to log it; the default "3" applies only if the write
        // failed.
        PlayerPrefs.SetString("playerSelectedDiff", difficulty);
        string tempDiff = PlayerPrefs.GetString("playerSelectedDiff", "3");
        Debug.Log("current difficulty: " + tempDiff);

    }

    //This is use to show hide the register panel when Input is selected
    void Update()
    {
        // Runs every frame: the registration panel tweens forward while the state, school or phone
        // field has focus (company or phone in business mode) and reverses otherwise, so name and
        // email focus leave it in place.
        if (isBusiness == true)
        {
            if (txtCompanyBusiness.GetComponent<UIInput>().isSelected || txtPhoneBusiness.GetComponent<UIInput>().isSelected)
            {
                userRegisterPanelBusiness.GetComponent<TweenPosition>().PlayForward();
            }
            else
            {
                userRegisterPanelBusiness.GetComponent<TweenPosition>().PlayReverse();
            }
        }
        else
        {
            if (txtState.GetComponent<UIInput>().isSelected || txtSchool.GetComponent<UIInput>().isSelected || txtPhone.GetComponent<UIInput>().isSelected)
            {
                userRegisterPanel.GetComponent<TweenPosition>().PlayForward();
            }
            else
            {
                userRegisterPanel.GetComponent<TweenPosition>().PlayReverse();
            }
        }
    }



	public void NextButton ()
	{
	}

	/// <summary>
	/// Hides the start button and logo, then fetches quiz data if GameSetting reports a connection;
	/// otherwise it bounces in the offline warning.
	/// </summary>
	public void OnClickStartButton ()
	{
		startButtonObject.SetActive (false);
		logoSpriteObject.SetActive (false);

		Debug.Log("GameSetting.isOnline() = " + GameSetting.isOnline());
		if (GameSetting.isOnline ()) {
			GETFullDetail ();
		} else {
			offlineWarningPanel.SetActive (true);
			UITweener tsOfflinePanelIn = TweenScale.Begin (offlineWarningPanel, 0.3f, Vector3.one);
			tsOfflinePanelIn.method = UITweener.Method.BounceIn;
		}
	}
		
	/// <summary>
	/// Undoes the offline state by shrinking the warning and restoring the start button, so the
	/// player can retry.
	/// </summary>
	public void OnClickGotInternetButton ()
	{
		TweenScale.Begin (offlineWarningPanel, 0.1f, Vector3.zero);
		startButtonObject.SetActive (true);
		logoSpriteObject.SetActive (true);
	}

	/// <summary>
	/// Closes the validation warning and restores the play button that the failed check hid.
	/// </summary>
	public void OnClickEditEmailButton ()
	{
		TweenScale.Begin (invalidEmailWarningPanel, 0.1f, Vector3.zero);
		playButtonObject.SetActive (true);
	}

	/// <summary>
	/// The name only has to differ from "" and a single space, so other whitespace passes. Email
	/// passes if it contains "@" and "." anywhere, so "a.b@c" is accepted. An empty phone is
	/// replaced by a default before the player is saved as registered and the game starts.
	/// </summary>
	public void OnClickPlayButton (string in_userName, string in_email, string txt_state, string txt_school, string txt_phone)
	{
        if (in_userName == string.Empty || in_userName == " ")
        {
            Debug.Log("name is empty.");
            playButtonObject.SetActive(false);
            warningUILabelClass.text = "Please enter a name.";
            UITweener tsOfflinePanelIn = TweenScale.Begin(invalidEmailWarningPanel, 0.3f, Vector3.one);
            tsOfflinePanelIn.method = UITweener.Method.BounceIn;
        }
        else
        {
            if (txt_phone == string.Empty)
                txt_phone = "99999999";

            if (in_email.Contains("@") == true && in_email.Contains(".") == true)
            {
                SaveUserData(in_userName, in_email, true, retrievedFullDetail.data.current_player_id.ToString(), txt_state, txt_school, txt_phone);
                StartHexcavationGame();
            }
            else
            {
                Debug.Log("email not supported.");
                playButtonObject.SetActive(false);
                warningUILabelClass.text = "Please enter a valid email.";
                UITweener tsOfflinePanelIn = TweenScale.Begin(invalidEmailWarningPanel, 0.3f, Vector3.one);
                tsOfflinePanelIn.method = UITweener.Method.BounceIn;
            }
        }
	}

    /// <summary>
    /// Same checks as OnClickPlayButton, but the state is a fixed literal, the company goes into
    /// the school slot, and an empty phone is kept as is.
    /// </summary>
    public void OnClickPlayButtonBusiness(string in_userName, string in_email, string txt_company, string txt_phone)
    {
        if (in_userName == string.Empty || in_userName == " ")
        {
            Debug.Log("name is empty.");
            playButtonObject.SetActive(false);
            warningUILabelClass.text = "Please enter a name.";
            UITweener tsOfflinePanelIn = TweenScale.Begin(invalidEmailWarningPanel, 0.3f, Vector3.one);
            tsOfflinePanelIn.method = UITweener.Method.BounceIn;
        }
        else
        {
            //if registered, then we dont ask for state
            string state = "Malaysia";

            if (in_email.Contains("@") == true && in_email.Contains(".") == true)
            {
                SaveUserData(in_userName, in_email, true, retrievedFullDetail.data.current_player_id.ToString(), state, txt_company, txt_phone);
                StartHexcavationGame();
            }
            else
            {
                Debug.Log("email not supported.");
                playButtonObject.SetActive(false);
                warningUILabelClass.text = "Please enter a valid email.";
                UITweener tsOfflinePanelIn = TweenScale.Begin(invalidEmailWarningPanel, 0.3f, Vector3.one);
                tsOfflinePanelIn.method = UITweener.Method.BounceIn;
            }
        }
    }

	/// <summary>
	/// Saves an anonymous, unregistered player under a generated name, so OnClickMainMenu later
	/// reloads the scene without posting.
	/// </summary>
	public void OnClickSkipButton ()
	{
		string generatedName = GenerateRandomName ();
		SaveUserData (generatedName, "anonymous", false, retrievedFullDetail.data.current_player_id.ToString(), "nil", "nil", "9999999");
		StartHexcavationGame ();
	}

	/// <summary>
	/// Drops the button label to 25 units on press; OnReleaseButton puts it back at 50.
	/// </summary>
	public void OnPressButton (GameObject in_labelObject)
	{
		in_labelObject.transform.localPosition = new Vector3 (0.0f, +25.0f, 0.0f);
	}

	public void OnReleaseButton (GameObject in_labelObject)
	{
		in_labelObject.transform.localPosition = new Vector3 (0.0f, +50.0f, 0.0f);
	}

	/// <summary>
	/// SaveUserData stores bool.ToString(), which gives "True", so a registered player matches
	/// here. A key that was never set returns empty, and the scene just reloads.
	/// </summary>
	public void OnClickMainMenu ()
	{
		if(PlayerPrefs.GetString("CurrentIsRegistered") == "True" || PlayerPrefs.GetString("CurrentIsRegistered") == "TRUE"){ 
			Debug.Log("post user name and email");
			StartCoroutine(POSTUserDetailWithoutPlayFinish());
		}else{
			SceneManager.LoadScene (SceneManager.GetActiveScene().name);
		}
	}
    /// <summary>
    /// Flips the mode and activates the chosen panel at zero scale; the other panel's active state
    /// is left as is.
    /// </summary>
    public void OnClickSetIsBusiness()
    {
        isBusiness = !isBusiness;

        if (isBusiness == true)
        {
            userRegisterPanelBusiness.SetActive(true);
            userRegisterPanelBusiness.transform.localScale = Vector3.zero;
            businessModeLabelClass.text = "Is Business";
        }
        else
        {
            userRegisterPanel.SetActive(true);
            userRegisterPanel.transform.localScale = Vector3.zero;
            businessModeLabelClass.text = "Not Business";
        }
    }
	/// <summary>
	/// The stored flag is what OnClickMainMenu checks later. Each call replaces currentUserDetail
	/// with a new object whose score starts at "0".
	/// </summary>
	void SaveUserData (string in_userName, string in_email, bool in_isRegistered, string in_generatedID, string in_state, string in_school, string in_phone)
	{
        Debug.Log("userName: " + in_userName + ", email: " + in_email + ", isRegistered: " + in_isRegistered + ", generatedID: " + in_generatedID);
        print("in_state : " + in_state);
        print("in_school : " + in_school);

        //For game logic
        PlayerPrefs.SetString ("CurrentIsRegistered", in_isRegistered.ToString ());

		currentUserDetail = new JsonResponseP119_Demo_UserDetail();
		currentUserDetail.name = in_userName;
		currentUserDetail.email = in_email;
		currentUserDetail.user_id = in_generatedID;
		currentUserDetail.score = "0";

        currentUserDetail.state = in_state;
        currentUserDetail.school = in_school;
        currentUserDetail.phone = in_phone;
		
	}

	/// <summary>
	/// Switches to the game view: game panels and manager on, menu panels off, overlays shrunk,
	/// menu audio off. menuScriptManager stays active.
	/// </summary>
	void StartHexcavationGame ()
	{
		gamePanelsParent.SetActive (true);
		gameScriptManager.SetActive (true);
		menuPanelsParent.SetActive (false);
		userRegisterPanel.transform.localScale = Vector3.zero;
		userRegisterPanelBusiness.transform.localScale = Vector3.zero;
		offlineWarningPanel.transform.localScale = Vector3.zero;
		invalidEmailWarningPanel.transform.localScale = Vector3.zero;
		menuAudioSource.enabled = false;
	}

	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so both indices fall in [0,
	/// Length), giving names such as "Brave Koa".
	/// </summary>
	public string GenerateRandomName ()
	{
		int randomNameIndex01 = UnityEngine.Random.Range (0, firstNameArr.Length);
		int randomNameIndex02 = UnityEngine.Random.Range (0, lastNameArr.Length);
		string generatedName = firstNameArr[randomNameIndex01] + " " + lastNameArr[randomNameIndex02];

		Debug.Log ("skip register and generated random name: " + generatedName);
		return generatedName;
	}

	/// <summary>
	/// Hides the pause menu, shows the updating panel and serializes currentUserDetail first. It
	/// then posts only user_id, name, email and score; a failed post is just logged, and saving and
	/// the reload still go ahead.
	/// </summary>
	IEnumerator POSTUserDetailWithoutPlayFinish ()
	{
		TweenScale.Begin (pauseMenuPanel, 0.1f, Vector3.zero);
		UITweener tsUDPanelIn = TweenScale.Begin (updatingDataPanel, 0.3f, Vector3.one);
		tsUDPanelIn.method = UITweener.Method.BounceIn;

		string serializedData = JsonConvert.SerializeObject (currentUserDetail);
		Debug.Log ("serializedData: " + serializedData);

		if(isOfflineVersion == false)
		{
			WWWForm form = new WWWForm();
			form.AddField("user_id", currentUserDetail.user_id);
			form.AddField("name", currentUserDetail.name);
			form.AddField("email", currentUserDetail.email);
			form.AddField("score", currentUserDetail.score);

			var headers = new Dictionary<string,string>();
			headers.Add("header","unknown");

			WWW www = new WWW("http://event.example/quiz/leaderboard/result", form.data, headers);
			// Yielding a WWW suspends the coroutine until the request finishes.
			yield return www;

			if(www.error == null)
			{
				Debug.Log("post Ok!: " + www.text);
			} else {
				Debug.Log("post Error: " + www.error);
			}
		}

		if(saveDataIntoLocal == true)
		{
			string loadedRecords = string.Empty;
			string loadPath = Application.persistentDataPath + "/" + "Hexcavation_Demo_119_PlayerPostResults.txt";
			// Appending empty text creates the file if it is missing, so the read below normally
			// finds a file.
			File.AppendAllText(loadPath, string.Empty);
			try
			{
				StreamReader streamReader = new StreamReader(loadPath);
				loadedRecords = streamReader.ReadToEnd();
				streamReader.Close();
			}
			catch (System.Exception)
			{
				// If reading still fails, an empty file is written and loadedRecords stays empty.
				StreamWriter streamWriter = new StreamWriter(loadPath);
				streamWriter.Close();
			}

            //format it with new line
            if (loadedRecords != string.Empty)
                loadedRecords = loadedRecords + "\n\n";
            loadedRecords = loadedRecords + serializedData; 

			// A new StreamWriter overwrites the file with the whole accumulated text, and the same
			// string is mirrored into PlayerPrefs and saved to disk.
			StreamWriter streamWriter01 = new StreamWriter(loadPath);
			streamWriter01.Flush();
			streamWriter01.Write(loadedRecords);
			streamWriter01.Close();
			PlayerPrefs.SetString("Hexcavation_Demo_119_PlayerPostResults", loadedRecords);
			PlayerPrefs.Save();
			Debug.Log("[ Player Post Results ]\n" + loadedRecords);

		}

		// Reloading sends the player back to the menu state that Start sets up.
		SceneManager.LoadScene (SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// First makes sure the game-code preference has a value. Online, it builds the URL and hands
	/// the request to wwwGETQuestion; offline, it loads the Resources asset named by the "DemoDiff"
	/// value and parses it at once.
	/// </summary>
	void GETFullDetail ()
	{	
		if(PlayerPrefs.GetString("X-game-code") == string.Empty){
			PlayerPrefs.SetString("X-game-code", "YOUR_GAME_CODE");
		}

		if (isOfflineVersion == false)
		{
			string _urlString = string.Empty;
			// With saved address A and difficulty 3 the URL is A/api/quiz/load/3; with domainName
			// D it becomes D/quiz/load/3.
			if(domainName == string.Empty){
				_urlString = PlayerPrefs.GetString("quiz_Ip_Address") + GETFullDetailAPI + PlayerPrefs.GetString("DemoDiff", "3");
			}else{
				string GETFullDetailAPItmp = GETFullDetailAPI.Replace("/api",string.Empty);
				_urlString = domainName + GETFullDetailAPItmp + PlayerPrefs.GetString("DemoDiff", "3");
			}

			Debug.Log("url: " + _urlString);

			var headers = new Dictionary<string,string>{
				{"X-game-code",PlayerPrefs.GetString("X-game-code")},
			};
			// Null post data makes this a GET carrying the game-code header, and the request
			// starts as soon as it is constructed.
			WWW _www = new WWW(_urlString, null, headers);

			StartCoroutine (wwwGETQuestion (_www));

		} else {
			string _questionString = Resources.Load<TextAsset> ("Hexcavation_Demo_119_Questions/" + PlayerPrefs.GetString("DemoDiff", "3")).text;
			Debug.Log("_questionString = " + _questionString);

			LoadQuestionsFromJsonString (_questionString);
		}
	}
		
	/// <summary>
	/// Shows the creating-data panel while the fetch runs, then either parses the reply or shows
	/// the offline warning.
	/// </summary>
	IEnumerator wwwGETQuestion (WWW www)
	{
		Debug.Log ("Getting Question...");
		UITweener tsCreatingPanelIn = TweenScale.Begin (creatingDataPanel, 0.1f, Vector3.one);
		tsCreatingPanelIn.method = UITweener.Method.BounceIn;

		yield return www;

		float _processStartedTime = Time.time;
		// After yield return www the request is normally done, so this loop usually exits at once;
		// otherwise it waits at most 10 seconds.
		while (www.isDone == false && Time.time - _processStartedTime < 10.0f)
		{
			yield return null;
		}

		if (www.isDone == true)
		{
			UITweener tsCreatingPanelOut = TweenScale.Begin(creatingDataPanel, 0.1f, Vector3.zero);
			tsCreatingPanelOut.method = UITweener.Method.EaseIn;
			// The 0.15-second wait lets the 0.1-second shrink tween finish before the next panel
			// appears.
			yield return new WaitForSeconds(0.15f);

			if (www.error == null)
			{
				Debug.Log (www.text);
				LoadQuestionsFromJsonString(www.text);
			} else {
				Debug.Log ("WWW Error: " + www.error);
				offlineWarningPanel.SetActive (true);
				UITweener tsOfflinePanelIn = TweenScale.Begin (offlineWarningPanel, 0.3f, Vector3.one);
				tsOfflinePanelIn.method = UITweener.Method.BounceIn;
			}
		} else {
			// Reached when the 10-second limit ran out before the request finished.
			Debug.Log ("WWW Error: " + www.error);
			offlineWarningPanel.SetActive (true);
			UITweener tsOfflinePanelIn = TweenScale.Begin (offlineWarningPanel, 0.3f, Vector3.one);
			tsOfflinePanelIn.method = UITweener.Method.BounceIn;
		}
	}

	/// <summary>
	/// Online replies under 200 characters are rejected before parsing, which offline assets skip.
	/// Any status other than "success" shows the offline warning. Success shows the play button and
	/// the matching registration panel, and keeps the question list.
	/// </summary>
	void LoadQuestionsFromJsonString (string jsonString)
	{
		retrievedAPIString = jsonString;
		if(isOfflineVersion == false){
			if(jsonString.Length < 200)
			{
				offlineWarningPanel.SetActive (true);
				UITweener tsOfflinePanelIn = TweenScale.Begin (offlineWarningPanel, 0.3f, Vector3.one);
				tsOfflinePanelIn.method = UITweener.Method.BounceIn;
				return;
			}
		}
		retrievedFullDetail = JsonConvert.DeserializeObject<JsonResponseP119_Demo_FullDetail> (jsonString);
		Debug.Log ("status = " + retrievedFullDetail.status);

		if (retrievedFullDetail.status == "success") {
			Debug.Log("current player iD: " + retrievedFullDetail.data.current_player_id.ToString());

			retrievedQuestionList = new List<P08_ScriptManager.ResponseQuestionsP119> ();
			playButtonObject.SetActive (true);

            if (isBusiness == true)
            {
                UITweener tsRegisterPanelIn = TweenScale.Begin(userRegisterPanelBusiness, 0.3f, Vector3.one);
                tsRegisterPanelIn.method = UITweener.Method.BounceIn;
            }
            else
            {
                UITweener tsRegisterPanelIn = TweenScale.Begin(userRegisterPanel, 0.3f, Vector3.one);
                tsRegisterPanelIn.method = UITweener.Method.BounceIn;
            }
			

			retrievedQuestionList = retrievedFullDetail.data.questions;
		} else {
			offlineWarningPanel.SetActive (true);
			UITweener tsOfflinePanelIn = TweenScale.Begin (offlineWarningPanel, 0.3f, Vector3.one);
			tsOfflinePanelIn.method = UITweener.Method.BounceIn;
		}
	}
    #region JsonP119_Demo_FullDetail
    /// <summary>
    /// Top-level reply shape: a status string plus the data payload.
    /// </summary>
    public class JsonResponseP119_Demo_FullDetail
    {
        public string status { get; set; }
        public JsonResponseP119_Demo_FullDetail_data data { get; set; }
    }

    /// <summary>
    /// current_player_id is an int; the play and skip handlers call ToString on it to fill user_id.
    /// </summary>
    public class JsonResponseP119_Demo_FullDetail_data
    {
        public List<P08_ScriptManager.ResponseQuestionsP119> questions { get; set; }
        public List<JsonResponseP119_Demo_UserDetail> top_players { get; set; }
        public int current_player_id { get; set; }
    }

    public class JsonResponseP119_Demo_FullDetail_Question
    {
        public string question_id { get; set; }
        public string param_1 { get; set; }
        public string param_2 { get; set; }
        public string param_3 { get; set; }
        public string param_4 { get; set; }
        public string param_5 { get; set; }
        public string param_6 { get; set; }
        public string param_7 { get; set; }
        public string hexagon_path { get; set; }
        public string difficulty { get; set; }
    }

    /// <summary>
    /// Public fields, which JsonConvert serializes by default, so the locally saved record holds
    /// all seven values, not just the four posted.
    /// </summary>
    public class JsonResponseP119_Demo_UserDetail
    {
        public string user_id;
        public string name;
        public string email;
        public string score;

        public string school;
        public string state;
        public string phone;
    }

    /// <summary>
    /// Leaderboard reply shape: a status string plus a list of player details.
    /// </summary>
    public class JsonResponseP119_Demo_LeaderBoard
    {
        public string status { get; set; }
        public List<JsonResponseP119_Demo_UserDetail> data { get; set; }
    }

    #endregion
}
