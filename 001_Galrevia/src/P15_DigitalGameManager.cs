/*
 * Runs one round of the digital clock game: it fetches the planet's questions from the server,
 * lets the player choose tutorial or game, and for each question places a set of clocks of which
 * exactly one shows the asked time. A click on a clock goes through SubmitAnswer and
 * answerSequence to animSubmit, or to Tutorial_QuestionSubmit during the tutorial, and then
 * NextQuestion calls SetQuestion and SpawnClock again. The shared fields currentQID, correct,
 * strAnswer, strQuestion, selectedClock and activeClocks carry each answer through these
 * coroutines. After five questions, or the first wrong answer in accuracy mode, animEnd computes
 * the result, posts it and opens the result page.
 */
using UnityEngine;
using System;
using ParseJsonTest;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;


public class P15_DigitalGameManager : MonoBehaviour
{

    /// <summary>
    /// Number of answers scored through animSubmit; tutorial answers are not counted. Passed to
    /// calculateGameResult as the question total.
    /// </summary>
    private int numOfQuestions;

    public string planetID;
    public GameSetting.GameTypeID gameTypeID;
    /// <summary>
    /// Starts from the locally saved planet difficulty and is replaced by the difficulty the server
    /// returns.
    /// </summary>
    private string playerCurrentDifficulty;

    public string GETQuestionUrl;
    public string POSTAnswerUrl;

    public GameObject panelResultPage;
    public GameObject panelTutorial;
    public GameObject panelGUI, panelStory, panelGame, panelFeedback, progressBarPanel;
    public GameObject panelLoading;
    public GameObject lblQuestion;
    public GameObject lblUserScore, lblWorldScore;

    public AudioClip s_Win;
    public AudioClip s_Lose;
    public AudioClip sfx;

    private int currentQID;
    private int userCorrectCount;

    private string playerDiff;
    /// <summary>
    /// Deserialized server response; every question read uses it, so SetQuestion must not run
    /// before ConvertedReturnGETJSON has filled it.
    /// </summary>
    private JsonResponseP146 sQuestions;
    /// <summary>
    /// Formatted label text of the chosen clock, e.g. "07:00", sent as the answer.
    /// </summary>
    private string postAnswer;

    public Sprite[] storyCardSpriteArray;
    /// <summary>
    /// Clocks in play for the current question: SpawnClock adds them, SetAnswer removes the chosen
    /// one and NextQuestion clears the list.
    /// </summary>
    public List<GameObject> activeClocks;
    public GameObject[] questionObj;
    public GameObject clockList;
    public UI2DSprite battery;
    public GameObject spawnPoints02, spawnPoints03, spawnPoints04;
    public GameObject feedback, mainCam;
    public GameObject btnGotIt, whitePanel, selectedClock;
    public GameObject[] bgStripes;
    public AudioSource sfxAudio;

    /// <summary>
    /// Set by the clicked clock just before SubmitAnswer compares it with strQuestion.
    /// </summary>
    public string strAnswer;
    public int questionHour;
    public int questionMinute;
    /// <summary>
    /// Minute shown on every distractor clock, set per difficulty in SpawnClock.
    /// </summary>
    public int minuteCase;
    /// <summary>
    /// Difficulty of the current question; it picks the layout here and the hour range and
    /// upside-down display in the clock script.
    /// </summary>
    public int difficulty;

    public bool startMoving, rotateMove;

    public string gameTitle = "Tick Tock";
    public string[] rankNameArr = new string[] { "Time01", "Time02", "Time03", "Time04", "Time05" };
    /// <summary>
    /// Counts down in Update while gameStart is true and stops once it reaches zero or just below;
    /// what remains goes to calculateGameResult.
    /// </summary>
    private float timeBonus = 240;

    private GameObject spawnPoints;
    private GameObject tempClock;
    private Vector3 spawnPoint;
    private Vector3 centerPos;
    private Color startingColor;
    private string strQuestion;
    private string question;
    private int userScore;
    private bool correct;
    /// <summary>
    /// gameStart runs the timer and clock movement in Update; spawnStart lets SetQuestion spawn
    /// clocks.
    /// </summary>
    private bool gameStart, spawnStart;
    private AnswerP146 userAnswerP146 = new AnswerP146();
    private List<AnswerP146> userAnswerArr = new List<AnswerP146>();

    private string[] storyTextArray = new string[] {
        "We are trapped in a time warp! We must get back to the right time!",
        "We have to keep track every half hour!",
        "We need to be precise about time down to the very last minute!",
        "What's happening to the numbers? They're disappearing!",
        "My head is spinning from looking at all these clocks!",};
    private string storyTutorialText = "Know the time!";

    private string analyticCategory = "Time Story";
    private string analyticLabel = "Play Now - Tick Tock";

    public float timerAmount = 5;
    public int clocksNum = 3;

   /// <summary>
   /// True while the tutorial runs; answerSequence then sends answers to Tutorial_QuestionSubmit
   /// instead of animSubmit.
   /// </summary>
   private bool bool_TutorialBool;
	/// <summary>
	/// Index of the next tutorial step Tutorial_NextStep will show.
	/// </summary>
	private int int_TutorialInt;
	private string string_TutorialAnswer;

	public List<GameObject> list_TutorialStepsTT = new List<GameObject>();
	public GameObject panel_TutorialConfirm;

    private string theTimeNow;
    /// <summary>
    /// While true, Update slides selectedClock to the world origin.
    /// </summary>
    private bool moveToCenter;

    /// <summary>
    /// The first stripe's color is kept so NextQuestion can restore the stripes after the green or
    /// red feedback; bgStripes must have at least one entry.
    /// </summary>
    void Start()
    {
        playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);
        print("playerDiff : " + playerCurrentDifficulty);
        startingColor = bgStripes[0].transform.GetComponent<UI2DSprite>().color;

        currentQID = 0;
        centerPos = new Vector3(0, 0, 0);

        GETQuestion();
    }



    /// <summary>
    /// Replays the camera animation from its start at 1.5 times speed and shrinks the chosen clock.
    /// </summary>
    IEnumerator FeedbackSequence()
    {
        mainCam.GetComponent<Animator>().enabled = true;
        mainCam.GetComponent<Animator>().speed = 1.5f;
        mainCam.GetComponent<Animator>().Play("Camera", -1, 0f);
        selectedClock.transform.GetComponent<P15_DigitalClockScript>().ClockShrink();
        yield return null;
    }

    public void OnClickStoryButton()
    {
        panelStory.SetActive(false);
        panelTutorial.SetActive(true);
        StartCoroutine(SpawnGotIt());
    }

    /// <summary>
    /// After half a second the first question spawns.
    /// </summary>
    public void OnClickTutorialButton()
    {
        panelTutorial.SetActive(false);
        StartCoroutine(CountdownTutorialSpawn());
    }

    IEnumerator SpawnGotIt()
    {
        yield return new WaitForSeconds(0.5f);
        btnGotIt.SetActive(true);
    }

    IEnumerator CountdownTutorialSpawn()
    {
        yield return new WaitForSeconds(0.5f);
        spawnStart = true;
        SetQuestion();
    }

    /// <summary>
    /// Layout per difficulty: 1 uses two clocks at whole hours on spawnPoints02; 2 and 4 use four
    /// clocks at whole hours, 3 and 5 four clocks at half past, both on spawnPoints04. Any other
    /// value keeps clocksNum, minuteCase and spawnPoints from before.
    /// </summary>
    void SpawnClock()
    {
        switch (difficulty)
        {
            case 1:
                clocksNum = 2;
                minuteCase = 0;
                spawnPoints = spawnPoints02;
                break;

            case 2:
                clocksNum = 4;
                minuteCase = 0;
                spawnPoints = spawnPoints04;
                break;

            case 3:
                clocksNum = 4;
                minuteCase = 30;
                spawnPoints = spawnPoints04;
                break;

            case 4:
                clocksNum = 4;
                minuteCase = 0;
                spawnPoints = spawnPoints04;
                break;

            case 5:
                clocksNum = 4;
                minuteCase = 30;
                spawnPoints = spawnPoints04;
                break;
        }

        // The int overload returns 0 to clocksNum-1, e.g. 0 to 3 for four clocks; stored as a
        // float it still equals exactly one i.
        float randomQn = UnityEngine.Random.Range(0, clocksNum);

        for (int i = 0; i < clocksNum; i++)
        {
            // clocksArr was shuffled in SetQuestion, so taking the first clocksNum entries picks
            // random clocks; both clocksArr and the spawn point group need at least clocksNum
            // entries.
            tempClock = clockList.transform.GetComponent<P15_DigitalClockManager>().clocksArr[i];
            tempClock.transform.localPosition = spawnPoints.transform.GetChild(i).localPosition;

				if (randomQn == i)
				{
                    // The chosen slot shows the asked time; every other clock gets a distractor
                    // whose hour differs from questionHour.
                    tempClock.transform.GetComponent<P15_DigitalClockScript>().hour = questionHour;
                    tempClock.transform.GetComponent<P15_DigitalClockScript>().minute = questionMinute;
					tempClock.transform.GetComponent<P15_DigitalClockScript>().FinalizeTime();
				}
                else
                {
				    tempClock.transform.GetComponent<P15_DigitalClockScript>().SetTime();
				}

			// Activated only after its time is set; OnEnable resets its rotation and scale.
			tempClock.SetActive(true);
            activeClocks.Add(tempClock);
        }

        gameStart = true;
    }

    /// <summary>
    /// Loads the question at currentQID; the displayed text is passed through
    /// GameSetting.GetLocalizedString.
    /// </summary>
    private void SetQuestion()
	{
			difficulty = sQuestions.data.questions[currentQID].difficulty;

                print(sQuestions.data.questions[currentQID].question);
                theTimeNow = sQuestions.data.questions[currentQID].question;
                lblQuestion.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(theTimeNow);
				questionHour = sQuestions.data.questions [currentQID].option_hour;
				questionMinute = sQuestions.data.questions [currentQID].option_minute;

        // Unpadded join like the clock's strAnswer, e.g. 3 and 30 give "330".
        strQuestion = questionHour.ToString() + questionMinute.ToString();

        // The shuffle also hides all clocks, clearing the previous question's board before
        // SpawnClock.
        clockList.transform.GetComponent<P15_DigitalClockManager>().ShuffleClocks(clockList.transform.GetComponent<P15_DigitalClockManager>().clocksArr);

        if (spawnStart)
            {
            SpawnClock();
        }        
    }

    void Update()
    {

        if (gameStart)
        {
            if (timeBonus > 0)
            {
                timeBonus -= Time.deltaTime;
            }

            if (moveToCenter)
            {
                // Moves at one world unit per second; answerSequence keeps moveToCenter on for one
                // second.
                selectedClock.transform.position = Vector3.MoveTowards(selectedClock.transform.position, centerPos, Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Hides any tutorial step, judges the answer by comparing strAnswer with strQuestion, and
    /// starts answerSequence.
    /// </summary>
    public void SubmitAnswer(string in_hour, string in_minute)
    {

		foreach (GameObject tutRemove in list_TutorialStepsTT) 
		{
			tutRemove.SetActive (false);
		}

        print("Answer submitted : " + strAnswer);

        if (strAnswer == strQuestion)
        {
            correct = true;
            print("Correct");
        }
        else
        {
            print("False");
            correct = false;
        }

        if (in_minute == "0")
        {
            in_minute = "00";
        }

        // The posted answer is the zero-padded label, e.g. "07:00", not strAnswer.
        postAnswer = selectedClock.transform.GetChild(0).GetComponent<UILabel>().text;
        print("Answer for post : " + postAnswer);

        StartCoroutine(answerSequence());
    }

    /// <summary>
    /// Disables every remaining clock's collider so no second answer can be given, and fades them;
    /// the chosen clock, already removed from activeClocks, either plays its correct tween while
    /// drifting to the center for one second or fades too.
    /// </summary>
    IEnumerator answerSequence()
    {
        if (correct)
        {
            moveToCenter = true;

            foreach (GameObject gm in activeClocks)
            {
                gm.transform.GetComponent<CircleCollider2D>().enabled = false;
                gm.transform.GetComponent<P15_DigitalClockScript>().ClockFade();
            }

            selectedClock.transform.GetComponent<P15_DigitalClockScript>().ClockCorrect();
            yield return new WaitForSeconds(1);
            moveToCenter = false;
        }
        else
        {
            foreach (GameObject gm in activeClocks)
            {
                gm.transform.GetComponent<CircleCollider2D>().enabled = false;
                gm.transform.GetComponent<P15_DigitalClockScript>().ClockFade();
            }

            selectedClock.transform.GetComponent<P15_DigitalClockScript>().ClockFade();

        }
		// The tutorial flag decides whether the answer is scored.
		if (!bool_TutorialBool) 
		{
            StartCoroutine (animSubmit ());			
		} 
		else 
		{
			StartCoroutine (Tutorial_QuestionSubmit ());
		} 

    }

    void OnStoryPanel()
    {
        panelLoading.SetActive(false);

        panelStory.SetActive(true);
        // The story card uses the first question's difficulty.
        panelStory.GetComponent<StoryCardManager>().SetStoryCardVariables(sQuestions.data.questions[0].difficulty, "149", storyCardSpriteArray, storyTextArray, storyTutorialText, 1,
            analyticCategory, analyticLabel);
    }

    public void submitAnswer()
    {
        StartCoroutine(animSubmit());
    }

    /// <summary>
    /// Resets the feedback panel and stripe colors, then spawns the question at currentQID while it
    /// is below 5, so the question list needs at least five entries; at 5 the game ends. The
    /// tutorial path never advances currentQID, so there the same question is asked again.
    /// </summary>
    IEnumerator NextQuestion()
    {

        Debug.Log("set up question: " + currentQID);
        panelFeedback.GetComponent<P11_PanelFeedbackScript>().setDisable();

        foreach (GameObject gm in bgStripes)
        {
            gm.transform.GetComponent<UI2DSprite>().color = startingColor;
            gm.transform.GetComponent<UI2DSprite>().alpha = 1;
        }
        
		if (currentQID < 5)
        {
            activeClocks.Clear();
            spawnStart = true;
            SetQuestion();          
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            StartCoroutine(animEnd());
        }
    }

    /// <summary>
    /// Scores the answer: records question id, posted label and "1" or "0", updates counters,
    /// stripes, feedback and progress bar, plays the correct-answer camera and flash, zooms back,
    /// advances currentQID and either ends the game or moves on.
    /// </summary>
    IEnumerator animSubmit()
    {
        yield return new WaitForSeconds(0.1f);

        numOfQuestions++;

        userAnswerP146 = new AnswerP146();
        userAnswerP146.question_id = sQuestions.data.questions[currentQID].id.ToString();
        userAnswerP146.answer = postAnswer;

        if (correct)
        {
            print("Correct !");
            userCorrectCount++;
            userAnswerP146.correct = "1";
            GetComponent<AudioSource>().PlayOneShot(s_Win);

            foreach (GameObject gm in bgStripes)
            {
                gm.transform.GetComponent<UI2DSprite>().color = Color.green;
                gm.transform.GetComponent<UI2DSprite>().alpha = 1;
            }

            panelFeedback.GetComponent<P11_PanelFeedbackScript>().setCorrect();

            progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, true);
        }
        else
        {
            print("Wrong!");
            userAnswerP146.correct = "0";
            GetComponent<AudioSource>().PlayOneShot(s_Lose);

            foreach (GameObject gm in bgStripes)
            {
                gm.transform.GetComponent<UI2DSprite>().color = Color.red;
                gm.transform.GetComponent<UI2DSprite>().alpha = 1;
            }

            panelFeedback.GetComponent<P11_PanelFeedbackScript>().setWrong();

            progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQID, false);
        }

        // The shown score is 1000 per correct answer, e.g. 3 correct give "3000".
        this.lblUserScore.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();

        userAnswerArr.Add(userAnswerP146);

        if (correct)
        {
            feedback.SetActive(true);
            sfxAudio.PlayOneShot(sfx);
            StartCoroutine(FeedbackSequence());
            yield return new WaitForSeconds(1);
            whitePanel.GetComponent<TweenColor>().PlayForward();

        }

        yield return new WaitForSeconds(1.5f);
        mainCam.GetComponent<Animator>().enabled = false;
        feedback.gameObject.SetActive(false);
        // Zooming from the current size to 5 keeps the zoom continuous after the camera animation
        // changed it.
        mainCam.GetComponent<TweenOrthoSize>().from = mainCam.GetComponent<Camera>().orthographicSize;
        mainCam.GetComponent<TweenOrthoSize>().to = 5;
        mainCam.GetComponent<TweenOrthoSize>().ResetToBeginning();
        mainCam.GetComponent<TweenOrthoSize>().enabled = true;
        mainCam.GetComponent<TweenOrthoSize>().PlayForward();
        // Advanced before the end check so NextQuestion loads the following question.
        currentQID++;

        yield return new WaitForSeconds(1f);

        if (correct)
        {
            whitePanel.GetComponent<TweenColor>().PlayReverse();
            yield return new WaitForSeconds(0.5f);
        }

        mainCam.GetComponent<TweenOrthoSize>().enabled = false;
        panelGame.SetActive(true);
        feedback.SetActive(false);


        // In accuracy mode the first wrong answer ends the game and clears the correct count.
        if (!correct && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            userCorrectCount = 0;
            StartCoroutine(animEnd());
        }
        else
        {
            StartCoroutine(NextQuestion());
        }
    }

    /// <summary>
    /// Hooks the callback before starting the request; the saved selected difficulty defaults to
    /// the text "NULL" when none is stored.
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    /// <summary>
    /// Parses the response, saves the server's difficulty for this planet, and shows the top world
    /// score only when online and the list has an entry; online with an empty list leaves the label
    /// unchanged. It then offers the tutorial choice.
    /// </summary>
    void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);
        sQuestions = JsonConvert.DeserializeObject<JsonResponseP146>(jsonStr);

        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);

        if (GameSetting.isOnline())
        {
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                lblWorldScore.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                panelResultPage.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        }
        else
            lblWorldScore.GetComponent<UILabel>().text = "Offline";

        panelLoading.SetActive(false);

		// ------------------------------------ TUTORIAL ------------------------------------
		panel_TutorialConfirm.SetActive (true);
    }

    /// <summary>
    /// Stops the timer and audio, hides the game panels, and after 0.3 seconds computes the result
    /// from the correct count, answered count, remaining timeBonus and 60. In accuracy mode
    /// animSubmit has already zeroed the correct count.
    /// </summary>
    IEnumerator animEnd()
    {
        gameStart = false;
        gameObject.GetComponent<AudioSource>().Stop();
        string diff = sQuestions.data.status.difficulty.ToString();

        panelGame.SetActive(false);
        panelGUI.SetActive(false);

        yield return new WaitForSeconds(0.3f);

        Debug.Log("game end and calculating score");

        GameResult gr = new GameResult();
        gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, numOfQuestions, timeBonus, 60);
        print("gr.userScore : " + gr.userScore);
        JsonResultP146 jr = new JsonResultP146();
        JSONP146Badges badges = new JSONP146Badges();
        // Bool values become "True" or "False" via ToString.
        badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        badges.speed = gr.isAcquiredSpeedBadge.ToString();


        jr.score = gr.userScore.ToString();
        jr.status = gr.isPassed.ToString();
        jr.difficulty = sQuestions.data.status.difficulty.ToString();
        jr.badges = badges;
        jr.answers = userAnswerArr;

        string serializedResult = JsonConvert.SerializeObject(jr);
        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
        // The post result is only printed by sr_PostCallBack; the result page opens without
        // waiting for it.
        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));

        panelResultPage.SetActive(true);
        panelResultPage.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge,
            gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr, lblWorldScore.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
    }

    void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }

    /////--------------Tutorial--------------//////
    public void Panel_ToTutorial()
    {
        panel_TutorialConfirm.SetActive(false);
        bool_TutorialBool = true;
        spawnStart = true;
        SetQuestion();
        Tutorial_NextStep();
    }

    /// <summary>
    /// Starts scoring at once with the tutorial flag cleared.
    /// </summary>
    public void Panel_ToGame()
    {
        panel_TutorialConfirm.SetActive(false);
        bool_TutorialBool = false;
        spawnStart = true;
        SetQuestion();
    }

    /// <summary>
    /// Feedback only: nothing is recorded and currentQID stays, so NextQuestion repeats the
    /// question. With at least three steps and the index at 1, a wrong answer shows step 1 and
    /// leaves the index at 1; a correct one raises it to 2, shows step 2 and leaves 3.
    /// </summary>
    private IEnumerator Tutorial_QuestionSubmit()
    {
        yield return new WaitForSeconds(0.1f);

		if (correct)
        {
            print("Tutorial Correct !");
            GetComponent<AudioSource>().PlayOneShot(s_Win);

            foreach (GameObject gm in bgStripes)
            {
                gm.transform.GetComponent<UI2DSprite>().color = Color.green;
                gm.transform.GetComponent<UI2DSprite>().alpha = 1;
            }

            panelFeedback.GetComponent<P11_PanelFeedbackScript>().setCorrect();
        }
        else
        {
            print("Tutorial Wrong!");
            GetComponent<AudioSource>().PlayOneShot(s_Lose);

            Tutorial_NextStep();
			int_TutorialInt--;

            foreach (GameObject gm in bgStripes)
            {
                gm.transform.GetComponent<UI2DSprite>().color = Color.red;
                gm.transform.GetComponent<UI2DSprite>().alpha = 1;
            }

            panelFeedback.GetComponent<P11_PanelFeedbackScript>().setWrong();
        }

        if (correct)
        {
            feedback.SetActive(true);
            sfxAudio.PlayOneShot(sfx);
            StartCoroutine(FeedbackSequence());
            yield return new WaitForSeconds(1);
            whitePanel.GetComponent<TweenColor>().PlayForward();
        }

        yield return new WaitForSeconds(1.5f);

        feedback.gameObject.SetActive(false);
        mainCam.GetComponent<Animator>().enabled = false;
        mainCam.GetComponent<TweenOrthoSize>().from = mainCam.GetComponent<Camera>().orthographicSize;
        mainCam.GetComponent<TweenOrthoSize>().to = 5;
        mainCam.GetComponent<TweenOrthoSize>().ResetToBeginning();
        mainCam.GetComponent<TweenOrthoSize>().enabled = true;
        mainCam.GetComponent<TweenOrthoSize>().PlayForward();

        yield return new WaitForSeconds(1f);

        if (correct)
        {
            whitePanel.GetComponent<TweenColor>().PlayReverse();
            yield return new WaitForSeconds(0.5f);
			int_TutorialInt++;
            Tutorial_NextStep();
        }

        mainCam.GetComponent<TweenOrthoSize>().enabled = false;
        panelGame.SetActive(true);
        feedback.SetActive(false);

        StartCoroutine(NextQuestion());

    }

    /// <summary>
    /// Hides all steps and shows the one at int_TutorialInt if in range; past the end the tutorial
    /// flag is cleared and the index reset to 0, so later answers are scored by animSubmit.
    /// </summary>
    public void Tutorial_NextStep()
    {
        Debug.Log("Tutorial Step " + int_TutorialInt);
        foreach (GameObject go in list_TutorialStepsTT)
        {
            go.SetActive(false);
        }

        if (int_TutorialInt < list_TutorialStepsTT.Count)
        { 
            list_TutorialStepsTT[int_TutorialInt].SetActive(true);
        }
        else
        {

			bool_TutorialBool = false; 
        }

		if (bool_TutorialBool) 
		{
			int_TutorialInt ++;
		} 
		else
		{
			int_TutorialInt = 0;
		}
    }
}
