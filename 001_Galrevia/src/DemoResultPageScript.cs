/*
 * Runs the end-of-game result screen. Every panel is kept active and shown or hidden by tweening
 * its scale between zero and one. setScore stores the score on demoMenuScript.currentUserDetail
 * and starts animScoreISTE, which shows the updating panel and then runs POSTResult. POSTResult
 * serializes that shared user detail and posts it as a form unless the build is offline. When
 * saveDataIntoLocal is set, it also appends the JSON to a local file and to PlayerPrefs, and each
 * success path shows the your-score panel. The registration buttons write fields back into the
 * same user detail and post again, and the leaderboard fetch caches the reply, finds the user's
 * row, draws it, and may ask the user to register.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using Newtonsoft.Json;

public class DemoResultPageScript : MonoBehaviour
{
    public GameObject resultMainPanel;
    public GameObject resultPanel;
    public GameObject leaderBoardPanel;
    public GameObject yourScorePanel;
    public GameObject registerUserPanel;
    public GameObject thankYouPanel;
    public GameObject invalidEmailWarningPanel;
    public GameObject offlineWarningPanel;
    public GameObject updatingDataPanel;
    public DemoMenuScript demoMenuScript;
    public AudioSource resultSFXAudioSource;
    public GameObject lblScoreObj;
    public UILabel lblScore;
    public GameObject lblAccuracyObj;
    public UILabel lblAccuracy;
    public GameObject lblRankObj;
    public UILabel lblRank;
    public GameObject badgeSpeed;
    public GameObject badgeAccuracy;
    public AudioClip s_lock;
    public AudioClip s_rank;
    public AudioClip s_stat;
    public AudioClip s_star;
    public AudioClip s_badge;
    
    /// <summary>
    /// Read only by animScore. _rankName needs at least _rank + 1 entries, because the rank loop
    /// ends by showing index _rank.
    /// </summary>
    private string[] _rankName;
    private int _accuracy;
    private int _score;
    private int _rank;
    private bool _isBadgeSpeed;
    private bool _isBadgeAccuracy;

    public GameObject okButtonObject;
    public GameObject enterButtonObject;
    public GameObject highlightSpriteObject;

    public UILabel displayNameLabelClassISTE;
    public UILabel displayScoreLabelClassISTE;

    public GameObject txtState;
    public GameObject txtSchool;
    public GameObject txtPhone;

    private string recordedData;
    
    /// <summary>
    /// The loop in DisplayLeaderBoard fills rows from 0 upward. Index 10 is the extra row used for
    /// the current user when the user_id is not in the fetched list.
    /// </summary>
    public GameObject[] displayObjectArray = new GameObject[11];
    public UILabel[] displayNameUILabelClassArray = new UILabel[11];
    public UILabel[] displayScoreUILabelClassArray = new UILabel[11];

    /// <summary>
    /// Mirrors the leaderboard reply shape {status, data: {leader_board: [...]}} so that
    /// JsonConvert can bind it by property name.
    /// </summary>
    public class LeaderBoard_Data
    {
        public string status;
        public LeaderBoard_List data { get; set; }
    }

    public class LeaderBoard_List
    {
        public List<DemoMenuScript.JsonResponseP119_Demo_UserDetail> leader_board { get; set; }
    }

    /// <summary>
    /// data stays null until wwwGETLeaderBoard deserializes a reply. UpdateLeaderBoardWithNewScore
    /// and DisplayLeaderBoard dereference data.leader_board, so they must only run after a reply
    /// with status "success".
    /// </summary>
    private LeaderBoard_Data deserializedData = new LeaderBoard_Data();

    private List<DemoMenuScript.JsonResponseP119_Demo_UserDetail> userDetailList = new List<DemoMenuScript.JsonResponseP119_Demo_UserDetail>();

    /// <summary>
    /// Activates every panel while the main panel sits at zero scale. From here on, visibility
    /// depends only on scale, because OnEnable has already collapsed each child panel.
    /// </summary>
    void Start()
    {
        resultMainPanel.transform.localScale = Vector3.zero;
        resultPanel.SetActive(true);
        registerUserPanel.SetActive(true);
        leaderBoardPanel.SetActive(true);
        yourScorePanel.SetActive(true);
        thankYouPanel.SetActive(true);
        invalidEmailWarningPanel.SetActive(true);
        offlineWarningPanel.SetActive(true);
        updatingDataPanel.SetActive(true);
    }

    /// <summary>
    /// Runs on every enable. It collapses all nine panels to zero and grows only the main panel
    /// over 0.3 s, and later steps scale the individual panels up as they are needed.
    /// </summary>
    void OnEnable()
    {   
        resultMainPanel.transform.localScale = Vector3.zero;
        resultPanel.transform.localScale = Vector3.zero;
        registerUserPanel.transform.localScale = Vector3.zero;
        leaderBoardPanel.transform.localScale = Vector3.zero;
        yourScorePanel.transform.localScale = Vector3.zero;
        thankYouPanel.transform.localScale = Vector3.zero;
        invalidEmailWarningPanel.transform.localScale = Vector3.zero;
        offlineWarningPanel.transform.localScale = Vector3.zero;
        updatingDataPanel.transform.localScale = Vector3.zero;
        TweenScale.Begin(resultMainPanel, 0.3f, Vector3.one);
    }

    void Update()
    {
        // Checked every frame. While any of the three inputs has focus, the register panel's
        // position tween plays forward; as soon as none has focus, it plays back.
        if (txtState.GetComponent<UIInput>().isSelected ||
            txtSchool.GetComponent<UIInput>().isSelected ||
            txtPhone.GetComponent<UIInput>().isSelected)
        {
            registerUserPanel.GetComponent<TweenPosition>().PlayForward();
        }
        else
        {
            registerUserPanel.GetComponent<TweenPosition>().PlayReverse();
        }
    }

    public void setScore(int accuracy, int score, int rank, bool isBadgeSpeed, bool isBadgeAccuracy)
    {
        // The score is stored as a string because POSTResult serializes currentUserDetail and
        // sends its score field as a form value.
        demoMenuScript.currentUserDetail.score = score.ToString();

        StartCoroutine(animScoreISTE());
    }

    /// <summary>
    /// Takes about 2.5 s in total: a 0.5 s pause, a 0.2 s bounce-in of the updating panel, then 2 s
    /// before the post starts.
    /// </summary>
    IEnumerator animScoreISTE()
    {
        yield return new WaitForSeconds(0.5f);

        UITweener tsUDPanelIn = TweenScale.Begin(updatingDataPanel, 0.2f, Vector3.one);
        tsUDPanelIn.method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(2f);
            

        StartCoroutine(POSTResult());

    }

    /// <summary>
    /// Counts accuracy and score up in random steps, steps through the rank names, pops in the
    /// earned badges, then shrinks the result panel and posts the result.
    /// </summary>
    IEnumerator animScore()
    {
        // The score counter starts at half the target. For _score 1000 it starts at 500 and adds
        // 100–199 per step, which reaches 1000 in three to five steps.
        int tempScore = (int)(_score * 0.5);
        int tempAccuracy = 0;
        int tempRank = 0;
        yield return new WaitForSeconds(0.5f);

        while (tempAccuracy < _accuracy) 
        {
            lblAccuracy.text = tempAccuracy.ToString() + "%";
            // The integer Range excludes its upper bound, so each step adds 0–9 and can add
            // nothing. Any overshoot past _accuracy is replaced by the exact value below the loop.
            tempAccuracy += UnityEngine.Random.Range(0, 10);
            yield return new WaitForSeconds(0.001f);
            resultSFXAudioSource.PlayOneShot(s_stat);
        }

        lblAccuracy.text = _accuracy.ToString() + "%";
        TweenScale.Begin(lblAccuracyObj, 0.3f, new Vector3(1.5f, 1.5f, 1.5f));
        yield return new WaitForSeconds(0.3f);
        TweenScale.Begin(lblAccuracyObj, 0.3f, new Vector3(1f, 1f, 1f));
        yield return new WaitForSeconds(0.3f);

        while (tempScore < _score)
        {
            lblScore.text = tempScore.ToString();
            tempScore += UnityEngine.Random.Range(100, 200);
            yield return new WaitForSeconds(0.001f);
            resultSFXAudioSource.PlayOneShot(s_stat);
        }

        lblScore.text = _score.ToString();
        TweenScale.Begin(lblScoreObj, 0.3f, new Vector3(1.5f, 1.5f, 1.5f));
        yield return new WaitForSeconds(0.3f);
        TweenScale.Begin(lblScoreObj, 0.3f, new Vector3(1f, 1f, 1f));
        yield return new WaitForSeconds(0.3f);

        // WaitForSeconds runs on scaled time, so this sets the pace of the remaining waits.
        Time.timeScale = 1f;
        while (tempRank < _rank)
        {
            // Shows each lower rank in turn. For _rank 3 it shows indices 0, 1 and 2, and the line
            // after the loop settles on index 3.
            lblRank.text = _rankName[tempRank];
            tempRank++;
            TweenScale.Begin(lblRankObj, 0.3f, new Vector3(1.2f, 1.2f, 1.2f));
            yield return new WaitForSeconds(0.2f);
            TweenScale.Begin(lblScoreObj, 0.3f, new Vector3(1f, 1f, 1f));
            resultSFXAudioSource.PlayOneShot(s_rank);
        }
        lblRank.text = _rankName[_rank];
        TweenScale.Begin(lblRankObj, 0.3f, new Vector3(1.6f, 1.6f, 1.6f));
        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(lblRankObj, 0.2f, new Vector3(1f, 1f, 1f));

        if (_isBadgeSpeed)
        {
            badgeSpeed.SetActive(true);
            TweenScale.Begin(badgeSpeed, 0.3f, new Vector3(1.5f, 1.5f, 1.5f));
            yield return new WaitForSeconds(0.3f);
            TweenScale.Begin(badgeSpeed, 0.3f, new Vector3(1f, 1f, 1f));
            resultSFXAudioSource.PlayOneShot(s_badge);
        }

        yield return new WaitForSeconds(0.5f);

        if (_isBadgeAccuracy)
        {
            badgeAccuracy.SetActive(true);
            TweenScale.Begin(badgeAccuracy, 0.3f, new Vector3(1.5f, 1.5f, 1.5f));
            yield return new WaitForSeconds(0.3f);
            TweenScale.Begin(badgeAccuracy, 0.3f, new Vector3(1f, 1f, 1f));
            resultSFXAudioSource.PlayOneShot(s_badge);
        }

        print("Done");
        yield return new WaitForSeconds(2f);

        // The result panel shrinks before POSTResult runs, so the updating and score panels that
        // POSTResult shows appear on their own.
        UITweener tsResultPanelOut = TweenScale.Begin(resultPanel, 0.3f, Vector3.zero);
        tsResultPanelOut.method = UITweener.Method.EaseOut;

        yield return new WaitForSeconds(0.3f);
        
        StartCoroutine(POSTResult());

    }

    /// <summary>
    /// Brings the Enter button back, because the invalid-email branch of OnClickEnterButton hides
    /// it.
    /// </summary>
    public void OnClickEditEmailButton()
    {
        UITweener tsInvalidEmail = TweenScale.Begin(invalidEmailWarningPanel, 0.3f, Vector3.zero);
        tsInvalidEmail.method = UITweener.Method.BounceIn;

        enterButtonObject.SetActive(true);
    }

    /// <summary>
    /// Rejects a name that is empty or a single space. Otherwise an empty phone is replaced by a
    /// fixed digit string before saving.
    /// </summary>
    public void OnClickEnterButton(string in_userName, string in_email,
    string txt_state, string txt_school, string txt_phone)
    {
        if (in_userName == string.Empty || in_userName == " ")
        {
            //check if name is empty
            Debug.Log("name is empty.");

            invalidEmailWarningPanel.SetActive(true); //enabled, because call error.
            UITweener tsInvalidEmail = TweenScale.Begin(invalidEmailWarningPanel, 0.3f, Vector3.one);
            tsInvalidEmail.method = UITweener.Method.BounceIn;
        }
        else
        {
            if (txt_phone == string.Empty)
            {
                txt_phone = "99999999";
            }

            // The email only has to contain '@' and '.' somewhere, so "a.b@c" passes. A passing
            // entry shrinks the form and saves; a failing one hides Enter until
            // OnClickEditEmailButton restores it.
            if (in_email.Contains("@") && in_email.Contains("."))
            {
                UITweener tsRegister = TweenScale.Begin(registerUserPanel, 0.1f, Vector3.zero);
                tsRegister.method = UITweener.Method.EaseOut;

                SaveUserDataAtResult(in_userName, in_email, txt_state, txt_school, txt_phone);
            }
            else
            {
                Debug.Log("email not supported.");
                //disable enter button
                enterButtonObject.SetActive(false);

                invalidEmailWarningPanel.SetActive(true);
                UITweener tsInvalidEmail = TweenScale.Begin(invalidEmailWarningPanel, 0.3f, Vector3.one);
                tsInvalidEmail.method = UITweener.Method.BounceIn;
            }
        }
    }

    public void OnClickNoThanksButton()
    {   
        // Declining registration closes the form and offers the OK button, which ends the game
        // through RestartScene.
        UITweener tsRegister = TweenScale.Begin(registerUserPanel, 0.3f, Vector3.zero);
        tsRegister.method = UITweener.Method.EaseOut;
        
        okButtonObject.SetActive(true);
    }

    public void OnClickOKEndGameButton()
    {
        // The button is hidden straight away so it cannot start a second restart while the
        // coroutine is still running.
        StartCoroutine(RestartScene(0f));
        okButtonObject.SetActive(false);
    }

    public void OnClickEndGameButtonISTE()
    {
        StartCoroutine(RestartSceneISTE());
    }

    public void OnClickGotInternetButton()
    {
        // Closing the offline warning retries the whole post. POSTResult re-serializes
        // currentUserDetail, so any field edited in the meantime is sent.
        UITweener tsOffline = TweenScale.Begin(offlineWarningPanel, 0.3f, Vector3.zero);
        tsOffline.method = UITweener.Method.EaseOut;

        StartCoroutine(POSTResult());
    }

    void InitializeLeaderBoardData(bool in_isOnline)
    {
        // Order matters here: userScoreIndex must be found before DisplayLeaderBoard reads it.
        UpdateLeaderBoardWithNewScore();

        DisplayLeaderBoard();
    }

    /// <summary>
    /// Shared by UpdateLeaderBoardWithNewScore, DisplayLeaderBoard and CheckIsRegistered. The value
    /// 10 means the user_id was not found; 0–9 is the user's row in the fetched list.
    /// </summary>
    int userScoreIndex;
    void UpdateLeaderBoardWithNewScore()
    {
        userScoreIndex = 10;

        // Matches on user_id, and the first match wins because of the break.
        for (int i = 0; i < deserializedData.data.leader_board.Count; i++)
        {
            if(demoMenuScript.currentUserDetail.user_id == deserializedData.data.leader_board[i].user_id)
            {
                userScoreIndex = i;
                break;
            }
        }

        if(userScoreIndex != 10)
        {
            Debug.Log("new userScoreIndex: " + userScoreIndex);
        }
    }

    /// <summary>
    /// The OK button is shown by default. If the user is in one of the first three rows and
    /// PlayerPrefs still says "False" or "FALSE", the registration form reopens and OK is hidden
    /// until Enter or No Thanks is pressed.
    /// </summary>
    void CheckIsRegistered()
    {
        okButtonObject.SetActive(true);
        if(userScoreIndex <= 2)
        {
            string isRegisteredStr = PlayerPrefs.GetString("CurrentIsRegistered");
            Debug.Log("recheck CurrentIsRegistered: " + isRegisteredStr);
            if (isRegisteredStr == "False" || isRegisteredStr == "FALSE")
            {
                Debug.Log("request to register one more time");
                UITweener tsRegister = TweenScale.Begin(registerUserPanel, 0.3f, Vector3.one);
                tsRegister.method = UITweener.Method.BounceIn;

                okButtonObject.SetActive(false);
            }
        }

    }

    void SaveLeaderBoardData(string in_serializedData)
    {
        Debug.Log(in_serializedData);
        // Stores the raw reply JSON, not the parsed object. LoadLeaderBoardData returns the
        // literal "NULL" when nothing has been stored.
        PlayerPrefs.SetString("LeaderBoardRecord", in_serializedData);
    }

    string LoadLeaderBoardData()
    {
        string loadedData = PlayerPrefs.GetString("LeaderBoardRecord", "NULL");
        Debug.Log(loadedData);
        return loadedData;
    }

    /// <summary>
    /// POSTResult serializes currentUserDetail, so these fields must be set before it starts.
    /// "True" here stops CheckIsRegistered from prompting again.
    /// </summary>
    private void SaveUserDataAtResult(string in_userName, string in_email, string in_state, string in_school, string in_phone)
    {
        Debug.Log("userName: " + in_userName + ", email: " + in_email);
        demoMenuScript.currentUserDetail.name = in_userName;
        demoMenuScript.currentUserDetail.email = in_email;
        demoMenuScript.currentUserDetail.state = in_state;
        demoMenuScript.currentUserDetail.school = in_school;
        demoMenuScript.currentUserDetail.phone = in_phone;

        PlayerPrefs.SetString("CurrentIsRegistered", "True");
        StartCoroutine(POSTResult());
    }

    /// <summary>
    /// The label arrays have 11 slots, so the fetched list must hold at most 11 entries. Only row
    /// 10's object is switched on or off here; the other rows keep whatever active state they
    /// already have.
    /// </summary>
    public void DisplayLeaderBoard()
    {
        //Display score
        for (int i = 0; i < deserializedData.data.leader_board.Count; i++)
        {
            displayNameUILabelClassArray[i].text = deserializedData.data.leader_board[i].name;
            displayScoreUILabelClassArray[i].text = deserializedData.data.leader_board[i].score;
        }
        
        if (userScoreIndex == 10)
        {
            Debug.Log("userScoreIndex not in top 10");
            // The user's own name and score fill the extra row beneath the listed ones.
            displayObjectArray[userScoreIndex].SetActive(true);
            displayNameUILabelClassArray[userScoreIndex].text = demoMenuScript.currentUserDetail.name;
            displayScoreUILabelClassArray[userScoreIndex].text = demoMenuScript.currentUserDetail.score;
        }
        else
        {
            Debug.Log("userScoreIndex in top 10");
            displayObjectArray[10].SetActive(false);
        }

        // The highlight is placed 5 units below the user's row. A row at y = 120 puts the
        // highlight at y = 115; when the user is not listed, row 10 is used.
        highlightSpriteObject.transform.localPosition = new Vector3(0f, displayObjectArray[userScoreIndex].transform.localPosition.y-5f, 0f);
        Debug.Log("highlight box position: " + highlightSpriteObject.transform.localPosition.y);

        //disable thank you popup.
        thankYouPanel.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Reloading the active scene resets this component and all its state. The thank-you panel
    /// shows for about 2 s before the reload.
    /// </summary>
    IEnumerator RestartScene(float in_delay)
    {
        UITweener tsLBPanelOut = TweenScale.Begin(leaderBoardPanel, 0.3f, Vector3.zero);
        tsLBPanelOut.method = UITweener.Method.EaseOut;

        yield return new WaitForSeconds(0.5f);

        UITweener tsTYPanelIn = TweenScale.Begin(thankYouPanel, 0.3f, Vector3.one);
        tsTYPanelIn.method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(2f);

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    IEnumerator RestartSceneISTE()
    {
        // The your-score panel shrinks in 0.1 s, and the 0.3 s wait covers that before the scene
        // reloads.
        UITweener tsYSPanelOut = TweenScale.Begin(yourScorePanel, 0.1f, Vector3.zero);
        tsYSPanelOut.method = UITweener.Method.EaseOut;

        yield return new WaitForSeconds(0.3f);

        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    /////////////////////////////////// post //////////////////////////////////////////
    string serializedData;
    /// <summary>
    /// The online and local branches are independent, so both can run in one call. A failed post
    /// shows the offline warning while the local save still goes ahead.
    /// </summary>
    IEnumerator POSTResult()
    {
        //get data want to post
        serializedData = JsonConvert.SerializeObject(demoMenuScript.currentUserDetail);
        Debug.Log("serializedData: " + serializedData);

        if(!demoMenuScript.isOfflineVersion)
        {

            WWWForm form = new WWWForm();
            form.AddField("user_id", demoMenuScript.currentUserDetail.user_id);
            form.AddField("name", demoMenuScript.currentUserDetail.name);
            form.AddField("email", demoMenuScript.currentUserDetail.email);
            form.AddField("score", demoMenuScript.currentUserDetail.score);
            form.AddField("school", demoMenuScript.currentUserDetail.school);
            form.AddField("state", demoMenuScript.currentUserDetail.state);
            form.AddField("phone", demoMenuScript.currentUserDetail.phone);

            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers.Add("header", "unknown");

            string _url = string.Empty;
            // An empty domainName builds the address from a PlayerPrefs base plus
            // DemoMenuScript.POSTResultAPI; otherwise a fixed address is used.
            if (demoMenuScript.domainName == string.Empty)
            {
                _url = PlayerPrefs.GetString("quiz_Ip_Address") + DemoMenuScript.POSTResultAPI;
            }
            else
            {
                _url = "http://event.quiz-host.example/quiz/leaderboard/result";
            }
            WWW www = new WWW(_url, form.data, headers);

            // Yielding the WWW suspends the coroutine until the request completes or fails.
            yield return www;

            // A null error counts as success whatever the response text says.
            if (www.error == null)
            {
                Debug.Log("post Ok!: " + www.text);

                UITweener tsUDPanelOut = TweenScale.Begin(updatingDataPanel, 0.2f, Vector3.zero);
                tsUDPanelOut.method = UITweener.Method.EaseOut;

                displayNameLabelClassISTE.text = demoMenuScript.currentUserDetail.name;
                displayScoreLabelClassISTE.text = demoMenuScript.currentUserDetail.score;

                yield return new WaitForSeconds(0.5f);

                UITweener tsYSPanelIn = TweenScale.Begin(yourScorePanel, 0.3f, Vector3.one);
                tsYSPanelIn.method = UITweener.Method.BounceIn;
            }
            else
            {
                Debug.Log("post Error: " + www.error);
                // The warning's button calls OnClickGotInternetButton, which runs this coroutine
                // again.
                UITweener tsOffline = TweenScale.Begin(offlineWarningPanel, 0.3f, Vector3.one);
                tsOffline.method = UITweener.Method.BounceIn;
            }
        }

        if (demoMenuScript.saveDataIntoLocal)
        {
            string pendingData_line = string.Empty;
            string _pendingDataPath = Application.persistentDataPath + "/Hexcavation_Demo_119_PlayerPostResults.txt";
            // Reads every earlier record. If reading throws, for example because the file does not
            // exist, an empty file is created and the text starts empty.
            try
            {
                StreamReader reader = new StreamReader(_pendingDataPath);
                pendingData_line = reader.ReadToEnd();
                reader.Close();
                Debug.Log("_line 1 = " + pendingData_line);
            }
            catch (Exception)
            {
                StreamWriter writer = new StreamWriter(_pendingDataPath);
                writer.Close();
            }

            // Records are separated by a blank line: existing "A" plus new "B" gives "A\n\nB".
            if (pendingData_line != string.Empty)
            {
                pendingData_line += "\n" + "\n";
            }
            pendingData_line += serializedData;
            Debug.Log("_line 2 = " + pendingData_line);
            // The file is emptied and then rewritten with the whole accumulated text rather than
            // appended to.
            File.WriteAllText(_pendingDataPath, string.Empty);

            StreamWriter _sw = new StreamWriter(_pendingDataPath);
            _sw.Flush();
            _sw.Write(pendingData_line);
            _sw.Close();

            // The same accumulated text is mirrored under a PlayerPrefs key, and Save writes the
            // prefs out immediately.
            PlayerPrefs.SetString("Hexcavation_Demo_119_PlayerPostResults", pendingData_line);
            PlayerPrefs.Save();
            Debug.Log("[ Player Post Results ]" + "\n" + pendingData_line);

            // Shows the same panels as the online success branch, so an offline build still
            // reaches the your-score panel.
            UITweener tsUDPanelOut = TweenScale.Begin(updatingDataPanel, 0.2f, Vector3.zero);
            tsUDPanelOut.method = UITweener.Method.EaseOut;

            displayNameLabelClassISTE.text = demoMenuScript.currentUserDetail.name;
            displayScoreLabelClassISTE.text = demoMenuScript.currentUserDetail.score;

            yield return new WaitForSeconds(0.5f);

            UITweener tsYSPanelIn = TweenScale.Begin(yourScorePanel, 0.3f, Vector3.one);
            tsYSPanelIn.method = UITweener.Method.BounceIn;
        }

    }
    /////////////////////////////////////////////////////////////////////////////////


    /////////////////////////////////// get //////////////////////////////////////////
    void GETLeaderBoard()
    {
        string _url = "http://event.quiz-host.example/quiz/leaderboard";
        Dictionary<string, string> headers = new Dictionary<string, string>();
        // The game code header comes from PlayerPrefs. Passing null post data makes the WWW a GET
        // request.
        headers.Add("X-game-code", PlayerPrefs.GetString("X-game-code"));
        WWW www = new WWW(_url, null, headers);

        Debug.Log("url: " + _url);
        
        // The WWW begins the request when it is constructed, and the coroutine only waits on it.
        StartCoroutine(wwwGETLeaderBoard(www));
    }

    IEnumerator wwwGETLeaderBoard(WWW www)
    {
        Debug.Log("Getting Question...");
        yield return www;
        // Both a transport error and a status other than "success" fall through to the offline
        // warning, and the leaderboard panel is not shown.
        if (www.error == null)
        {
            Debug.Log(www.text);
            // Replaces the shared deserializedData, which InitializeLeaderBoardData reads right
            // after the status check.
            deserializedData = JsonConvert.DeserializeObject<LeaderBoard_Data>(www.text);
            
            Debug.Log("status = " + deserializedData.status);
            if (deserializedData.status == "success")
            {
                Debug.Log("leader board: " + deserializedData.data.leader_board.Count);
                SaveLeaderBoardData(www.text);
                InitializeLeaderBoardData(true);
                yield return new WaitForSeconds(1f);

                UITweener tsUDPanelOut = TweenScale.Begin(updatingDataPanel, 0.3f, Vector3.zero);
                tsUDPanelOut.method = UITweener.Method.EaseOut;

                yield return new WaitForSeconds(0.5f);

                UITweener tsLeaderBoard = TweenScale.Begin(leaderBoardPanel, 0.3f, Vector3.one);
                tsLeaderBoard.method = UITweener.Method.BounceIn;

                yield return new WaitForSeconds(1f);

                // Runs about 2.5 s after the board is drawn, once the leaderboard panel has
                // bounced in.
                CheckIsRegistered();

            }
            else
            {
                UITweener tsOffline = TweenScale.Begin(offlineWarningPanel, 0.3f, Vector3.one);
                tsOffline.method = UITweener.Method.BounceIn;
            }
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
            UITweener tsOffline = TweenScale.Begin(offlineWarningPanel, 0.3f, Vector3.one);
            tsOffline.method = UITweener.Method.BounceIn;
        }
    }
    /////////////////////////////////////////////////////////////////////////////////

}
