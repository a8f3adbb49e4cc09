/*
 * Runs one round of true-or-false questions for a planet. GETQuestion loads the question set from
 * the server, or from local data when there is no network or the reply fails, and initialQuestion
 * then shows the story panel and the first question. Each tap goes through animSubmit, which
 * scores the answer, records it in userAnswerArr, and then either calls nextQuestion or ends the
 * round. endAnim turns the correct count into accuracy, score, badges and rank, may raise the
 * stored planet difficulty, fills the result page and finally posts the result. sQuestions,
 * currentQID and userCorrectCount are shared by all these steps, so nothing after Start may run
 * before sQuestions is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Facebook;
using Facebook.MiniJSON;
using Facebook.Unity;

public class GameManagerP03_i : MonoBehaviour
{

    public string gameTitle = "The Game";
    /// <summary>
    /// Indexed by the rank worked out in endAnim (0 to 4), and handed to the result page together
    /// with that rank.
    /// </summary>
    public string[] rankNameArr = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };
    private string[] storyTextArray141 = { "Help! I need to know which of these groups of objects is EVEN and which is ODD!", "Help! Now I need to know which of these numbers are EVEN or ODD!", "Help me, now there are two numbers to add up! Are they EVEN or ODD?", "Oh no, I'm seeing double! Do they make the correct number of objects?", "Oh no, I see two equal numbers! Do they make the correct number?" };
    private string storyTutorialText = "Select the correct answer!";

    private string analyticCategory = "Correct Collector 2 Story";
    private string analyticLabel = "Play Now - Correct Collector 2";

    public string planetID;
    /// <summary>
    /// In ACCURACY mode the first wrong answer ends the round at once.
    /// </summary>
    public GameSetting.GameTypeID gameTypeID;
    /// <summary>
    /// Appended to GameSetting.DOMAIN_NAME; in practice mode the selected difficulties are appended
    /// after it.
    /// </summary>
    public string GETQuestionUrl;
    public string POSTAnswerUrl;
    /// <summary>
    /// The round ends after this many answers whatever questions.Count is, so the reply must hold
    /// at least this many questions or indexing past the end throws.
    /// </summary>
    public int numOfQuestions = 5;
    /// <summary>
    /// Kept as a string; GameSetting supplies it at Start, a successful server reply replaces it,
    /// and endAnim parses it and adds one on a pass.
    /// </summary>
    private string playerCurrentDifficulty;

    public Sprite[] storyCardSpriteArray;
    public GameObject panelResultPage, panelTutorial, panelGUI, panelStory, panelFeedback, panelGame, progressBarPanel, panelLoading;

    public GameObject lblQuestion, btnSubmit, lblUserScore, lblHighScore;

    public GameObject btnTrue, btnFalse, imgQuestion;
    public AudioClip s_Win, s_Lose;

    /// <summary>
    /// Not changed anywhere here, so the bonus term in endAnim is 240 * 50 * multiplier, for
    /// example 12000 at difficulty "1".
    /// </summary>
    private float timeBonus = 240f;
    /// <summary>
    /// currentQID indexes sQuestions.data.questions; userCorrectCount drives the live score,
    /// accuracy and final score.
    /// </summary>
    private int currentQID, userCorrectCount;

    /// <summary>
    /// Gets one entry per answered question and is sent as the answers list of the posted result.
    /// </summary>
    private List<AnswerP03_i> userAnswerArr = new List<AnswerP03_i>();

    private JsonResponseP03_i sQuestions;

    private string compareAnswerStr;

    private Texture2D _texture;

    private bool correct;

    /// <summary>
    /// Keeps its earlier value (0 on the first round) when difficulty is not one of "1" to "5".
    /// </summary>
    private float multiplier;

    private bool isAcquiredSpeedBadge;

    private bool isAcquiredAccuracyBadge;

    private bool isPassed;

    /// <summary>
    /// Stays at its default of 0 when accuracy is below 20.
    /// </summary>
    private int rank;

    /// <summary>
    /// The final score set in endAnim and posted; animSubmit declares a local string of the same
    /// name that hides this field.
    /// </summary>
    private int userScore;

    void Start()
    {
        // A single texture is reused for every question image; LoadImage resizes it to each
        // decoded image, so these starting sizes are only placeholders.
        _texture = new Texture2D(978, 950);
        // Read before GETQuestion because useLocalData picks the offline question set by this
        // difficulty.
        playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);
        GETQuestion();
    }

    void Update()
    {
    }

    void initialQuestion()
    {
        panelLoading.SetActive(false);
        panelStory.SetActive(true);
        // int.Parse throws if the reply's difficulty is not a whole number, which stops the round
        // before any question shows.
        panelStory.GetComponent<StoryCardManager>().SetStoryCardVariables(int.Parse(sQuestions.data.status.difficulty), planetID, storyCardSpriteArray, storyTextArray141, storyTutorialText, 1, analyticCategory, analyticLabel);

        // With an empty top-score list, the high score label and the world score keep whatever
        // text they already had.
        if (sQuestions.data.planet_top_score.Count != 0)
        {
            lblHighScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score + "";
            panelResultPage.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score + "");
        }

        currentQID = 0;
        lblQuestion.GetComponent<UILabel>().text = sQuestions.data.questions[currentQID].question;
        StartCoroutine(animNextQuestion());
    }

    void nextQuestion()
    {
        currentQID++;
        // Example with numOfQuestions 5: the fifth answer makes currentQID 5, so endAnim runs
        // instead of loading a sixth question.
        if (currentQID >= numOfQuestions)
        {
            StartCoroutine(endAnim());
        }
        else
        {
            StartCoroutine(animNextQuestion());
        }
    }

    IEnumerator animNextQuestion()
    {
        lblQuestion.GetComponent<UILabel>().text = sQuestions.data.questions[currentQID].question;
        TweenRotation.Begin(imgQuestion, 0.3f, Quaternion.Euler(new Vector3(0, 0, 90)));
        // Slides the current image off to the left while it turns 90 degrees, and waits until that
        // finishes before swapping the picture.
        TweenPosition.Begin(imgQuestion, 0.3f, new Vector3(-2000, 156, 0));
        yield return new WaitForSeconds(0.3f);

        // The image is stored as raw bytes in a TextAsset named by image_id; if no asset has that
        // name, the result is null and reading bytes throws.
        TextAsset myTAsset = Resources.Load("#Fenmenix/P03_1/" + sQuestions.data.questions[currentQID].image_id, typeof(TextAsset)) as TextAsset;
        _texture.LoadImage(myTAsset.bytes);
        imgQuestion.GetComponent<UITexture>().mainTexture = _texture;

        // A zero-length tween jumps the image to the right edge, so the new picture slides in from
        // the opposite side.
        TweenPosition.Begin(imgQuestion, 0.0f, new Vector3(2000, 156, 0));
        yield return new WaitForSeconds(0.2f);
        TweenPosition.Begin(imgQuestion, 0.5f, new Vector3(0, 156, 0));
        TweenRotation.Begin(imgQuestion, 0.5f, Quaternion.Euler(new Vector3(0, 0, 0)));
        // The answer buttons come back on only once the new image is in place, which undoes the
        // disabling done in animSubmit.
        btnTrue.GetComponent<BoxCollider2D>().enabled = true;
        btnFalse.GetComponent<BoxCollider2D>().enabled = true;
    }

    public void selectTrue()
    {
        // This must match the question's answer string exactly, upper case included, for the
        // answer to count as correct.
        compareAnswerStr = "TRUE";
        submitAnswer();
    }

    public void selectFalse()
    {
        compareAnswerStr = "FALSE";
        submitAnswer();
    }

    public void submitAnswer()
    {
        StartCoroutine(animSubmit());
    }

    IEnumerator animSubmit()
    {
        AnswerP03_i userAnswerP03_i = new AnswerP03_i();
        bool isCorrect = false;

        // Turning off the colliders stops a second tap from submitting again during the 1.5 second
        // feedback and the score animation.
        btnTrue.GetComponent<BoxCollider2D>().enabled = false;
        btnFalse.GetComponent<BoxCollider2D>().enabled = false;

        print("sQuestions.data.questions[currentQID].image_id : " + sQuestions.data.questions[currentQID].image_id);
        print("compareAnswerStr : " + compareAnswerStr);
        print("sQuestions.data.questions[currentQID].answer : " + sQuestions.data.questions[currentQID].answer);

        // An ordinal, case-sensitive compare: an answer stored as "true" would never match.
        if (compareAnswerStr == sQuestions.data.questions[currentQID].answer)
        {
            print("Correct !");
            isCorrect = true;
            userCorrectCount++;
            userAnswerP03_i.correct = "1";

            GetComponent<AudioSource>().PlayOneShot(s_Win);
            panelFeedback.GetComponent<PanelFeedbackScript>().setCorrect();
            yield return new WaitForSeconds(1.5f);
            
            progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, true);
        }
        else
        {
            print("Wrong!");
            isCorrect = false;
            userAnswerP03_i.correct = "0";

            GetComponent<AudioSource>().PlayOneShot(s_Lose);
            panelFeedback.GetComponent<PanelFeedbackScript>().setWrong();
            yield return new WaitForSeconds(1.5f);
            
            progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, false);
        }
        // The answer record is built after the feedback wait, but it still uses the same
        // currentQID, because nextQuestion only runs further down.
        userAnswerP03_i.question_id = sQuestions.data.questions[currentQID].id;
        userAnswerP03_i.answer = compareAnswerStr;
        userAnswerArr.Add(userAnswerP03_i);
        TweenScale.Begin(lblUserScore, 0.5f, new Vector3(2, 2, 2));

        yield return new WaitForSeconds(0.5f);

        // The running display is 1000 per correct answer, for example 3 correct shows "3000";
        // badges and the multiplier only come in endAnim.
        string userScore = (userCorrectCount * 1000).ToString();
        lblUserScore.GetComponent<UILabel>().text = userScore;
        TweenScale.Begin(lblUserScore, 0.5f, new Vector3(1, 1, 1));

        // The correct count is reset before ending, so an ACCURACY round lost on a wrong answer
        // reports 0 accuracy and a score made only of the time bonus.
        if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            userCorrectCount = 0;
            StartCoroutine(endAnim());
        }
        else
        {
            nextQuestion();
        }
    }

    IEnumerator endAnim()
    {
        gameObject.GetComponent<AudioSource>().Stop();

        panelGame.SetActive(false);
        panelGUI.SetActive(false);

        // Difficulty "1" to "5" maps to a multiplier from 1 to 3 in steps of 0.5, and that
        // multiplier scales only the time bonus.
        if (sQuestions.data.status.difficulty == "1")
        {
            multiplier = 1f;
        }
        else if (sQuestions.data.status.difficulty == "2")
        {
            multiplier = 1.5f;
        }
        else if (sQuestions.data.status.difficulty == "3")
        {
            multiplier = 2.0f;
        }
        else if (sQuestions.data.status.difficulty == "4")
        {
            multiplier = 2.5f;
        }
        else if (sQuestions.data.status.difficulty == "5")
        {
            multiplier = 3f;
        }


        // The casts avoid integer division; 3 of 5 gives 60, and any fraction is dropped by the
        // int cast below.
        float userAccuracyTemp = ((float)userCorrectCount / (float)numOfQuestions) * 100;
        int userAccuracy = (int)userAccuracyTemp;
        // Example: 4 of 5 correct at difficulty "2" gives 4000 + (int)(240*50*1.5) = 22000, and
        // the accuracy badge below adds 3000, for 25000.
        userScore = (1000 * userCorrectCount) + (int)(timeBonus * 50 * multiplier);

        if (timeBonus > 0)
        {
            isAcquiredSpeedBadge = true;
        }

        if (userAccuracy >= 80)
        {
            isAcquiredAccuracyBadge = true;
            userScore += 3000;
        }

        if (userAccuracy >= 60)
        {
            isPassed = true;
        }

        // Bands of 20 points: 60 gives rank 2, and only exactly 100 reaches rank 4.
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

        print("userAccuracy : " + userAccuracy);
        print("userScore : " + userScore);
        print("isAcquiredAccuracyBadge : " + isAcquiredAccuracyBadge);
        print("isAcquiredSpeedBadge : " + isAcquiredSpeedBadge);
        print("rank : " + rank);
        print("isPassed : " + isPassed);

        if (isPassed)
        {
            // Example: a stored "2" becomes "3" for this planet. int.Parse throws on a value that
            // is not a number.
            int playerCurrentDiff = int.Parse(playerCurrentDifficulty);
            playerCurrentDiff++;
            GameSetting.SetPlanetDiff(planetID, playerCurrentDiff.ToString());
        }
        
        panelResultPage.SetActive(true);
        panelResultPage.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id, userAccuracy, userScore, rank, isAcquiredSpeedBadge, isAcquiredAccuracyBadge, isPassed, sQuestions.data.status.difficulty, gameTitle, rankNameArr, lblHighScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
        // The result page is shown first; the post goes out 0.4 seconds later and does not hold up
        // the display.
        yield return new WaitForSeconds(0.4f);
        postResult();
    }

    void postResult()
    {
        Debug.Log("Posting Result");
        JsonResultP03_i jsonResultP03_i = new JsonResultP03_i();
        JSONP03_iBadges JSONP03_iBadges = new JSONP03_iBadges();
        // A bool joined with a string gives "True" or "False", so the badges and status are sent
        // in that form.
        JSONP03_iBadges.accuracy = isAcquiredAccuracyBadge + "";
        JSONP03_iBadges.speed = isAcquiredSpeedBadge + "";

        jsonResultP03_i.score = userScore + "";
        jsonResultP03_i.status = isPassed + "";
        jsonResultP03_i.badges = JSONP03_iBadges;
        jsonResultP03_i.answers = userAnswerArr;

        // The hash is taken over this exact compact string, and the form sends that same string,
        // so the two must not be serialized separately.
        string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(jsonResultP03_i, Newtonsoft.Json.Formatting.None);
        Debug.Log("Post Answer : " + jsonString);

        sha1.toSha1 sha1 = new sha1.toSha1();
        // The text of today's date depends on the device culture; it goes into the hash and is
        // also sent as the random field.
        string today = DateTime.Today.ToString();
        Debug.Log(today);
        string sha1Str = sha1.Sha1Sum(jsonString + today + "YOUR_RESULT_HASH_SALT");
        Debug.Log(sha1Str);

        string url = GameSetting.DOMAIN_NAME + POSTAnswerUrl;
        Debug.Log("POST url : " + url);

        WWWForm form = new WWWForm();
        form.AddField("game_result", jsonString);
        form.AddField("random", today);
        form.AddField("hash", sha1Str);

        Dictionary<string, string> headers = new Dictionary<string, string>();
        // This carries the same game code that GETQuestion ensured was stored.
        headers.Add("X-game-code", UnityEngine.PlayerPrefs.GetString("X-game-code"));

        WWW www = new WWW(url, form.data, headers);
        StartCoroutine(postResult(www));
    }

    IEnumerator postResult(WWW www)
    {
        // The result is only logged; a failed post is not retried, and nothing else in the round
        // depends on the reply.
        yield return www;

        if (www.error == null)
        {
            Debug.Log("post Ok!: " + www.text);
        }
        else
        {
            Debug.Log("post Error: " + www.error);
        }
    }

    void GETQuestion()
    {
        // Only LAN or carrier reachability sends a request; NotReachable falls back to the local
        // question set.
        if (UnityEngine.Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || UnityEngine.Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            Debug.Log("Internet On");
            if (PlayerPrefs.GetString("X-game-code") == string.Empty)
            {
                // A default game code is stored when none exists, so the header below is never
                // empty.
                PlayerPrefs.SetString("X-game-code", "devanm01");
            }

            string url = GameSetting.DOMAIN_NAME + GETQuestionUrl;

            if (DifficultySelectorScript.isPracticeMode)
            {
                url = GameSetting.DOMAIN_NAME + GETQuestionUrl + DifficultySelectorScript.selectedDifficultiesURL;
            }

            Dictionary<string, string> getheaders = new Dictionary<string, string>();
            getheaders.Add("X-game-code", UnityEngine.PlayerPrefs.GetString("X-game-code"));

            WWW www = new WWW(url, null, getheaders);
            StartCoroutine(wwwGETQuestion(www));
        }
        else if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Internet off");
            useLocalData();
        }
    }

    void useLocalData()
    {
        Debug.Log("Use LocalData");
        string jsonString = GameSetting.GetLocalData(planetID, playerCurrentDifficulty);
        sQuestions = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponseP03_i>(jsonString);

        // Joining with an empty string turns a null status into "", so a missing status counts as
        // not successful and does not throw.
        if (sQuestions.status + "" != "success")
        {
            lblHighScore.GetComponent<UILabel>().text = "Offline";
        }
        // The world score shows "Offline" whenever local data is used, whatever the local status
        // says.
        panelResultPage.GetComponent<ResultPageScript>().setWorldScore("Offline");

        initialQuestion();
    }

    IEnumerator wwwGETQuestion(WWW www)
    {
        Debug.Log("Getting Question...");
        yield return www;

        // A reply that failed holds no questions: the bundled ones are played, as when the server is out of reach.
        if (www.error == null && www.text.Contains("\"status\":\"success\""))
        {
            Debug.Log(www.text);
            sQuestions = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponseP03_i>(www.text);

            Debug.Log("question count = " + sQuestions.data.questions.Count);
            Debug.Log("Difficulty = " + sQuestions.data.status.difficulty);

            // Taking the server's difficulty means a pass in endAnim raises the level from the
            // value the server reported.
            playerCurrentDifficulty = sQuestions.data.status.difficulty;
            initialQuestion();
        }
        else
        {
            Debug.Log("WWW Error: " + www.error);
            Debug.Log("Using Local Data");
            useLocalData();
        }
    }
}
