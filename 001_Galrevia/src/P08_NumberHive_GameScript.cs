/*
	game type: number hive

	Idea:
	 _____
	/.1.\___
	\___/.2.\___
	/.3.\___/.4.\
	\___/.5.\___/
	/.6.\___/.7.\
	\___/___\___/

	link rule:
		1 -> 2,3,4
		2 -> 1,3,5
		3 -> 1,2,4,5,6,7
		4 -> 1,3,7
		5 -> 2,3,6
		6 -> 5,3,7
		7 -> 4,3,6

	case :
		if(1 has been registered, {2 has been registered or 3 has been registered or 4 has been registered}, then 1 is linkable)
		1 -> {2 || 3 || 4}

		if(2 has been registered, {1 has been registered or 3 has been registered or 5 has been registered}, then 2 is linkable)
		2 -> {1 || 3 || 5}

		if(3 has been registered, {1 has been registered or 2 has been registered or 4 has been registered or 5 has been registered or 6 has been registered or 7 has been registered}, then 3 is linkable)
		3 -> {1 || 2 || 4 || 5 || 6 || 7}

		if(4 has been registered, {1 has been registered or 3 has been registered or 7 has been registered}, then 4 is linkable)
		4 -> {1 || 3 || 7}

		if(5 has been registered, {2 has been registered or 3 has been registered or 6 has been registered}, then 5 is linkable)
		5 -> {2 || 3 || 6}

		if(6 has been registered, {5 has been registered or 3 has been registered or 7 has been registered}, then 6 is linkable)
		6 -> {5 || 3 || 7}

		if(7 has been registered, {4 has been registered or 3 has been registered or 6 has been registered}, then 7 is linkable)
		7 -> {4 || 3 || 6}
*/

using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Xml.XPath;
using System.Text.RegularExpressions; //regular expression
using System.Xml.Serialization;
using System.Linq;
using Newtonsoft.Json;

/// <summary>
/// Runs one number-hive session: it fetches a question set from the server, lays each question's
/// tokens onto seven hexagon tiles along a path chosen by the question's path code, and lets the
/// player drag through adjacent tiles to spell an equation. Control runs from Start through
/// GETQuestion and its JSON callback to the story and tutorial panels, then to SetUpQuestion for
/// each question. RegisterNewPiece grows the dragged path, and on release Update either resets the
/// path or evaluates it in FormingUserEquation. The feedback coroutine records the answer and moves
/// to the next question, or StartCalculateResult scores and posts the run. The flags isGaming,
/// isOffGame, isEndGame and isCountingTimer, shared by Update, FixedUpdate and the coroutines,
/// decide when input and the timer are live.
/// </summary>
public class P08_NumberHive_GameScript : MonoBehaviour
{
    /// <summary>
    /// Root shape of the GET response, filled by JsonConvert.DeserializeObject in
    /// ConvertedReturnGETJSON; property names match the JSON keys as written.
    /// </summary>
    public class JsonResponseP133
    {
        public string status { get; set; }
        public ResponseDataP133 data { get; set; }
    }

    /// <summary>
    /// Payload under "data"; planet, status, coin_rewards, planet_top_score and questions are all
    /// read directly, so a response missing one of them fails when it is first used.
    /// </summary>
    public class ResponseDataP133
    {
        /// <summary>
        /// Its id is sent back as the planet key when posting the result and shown on the result
        /// page.
        /// </summary>
        public ResponsePlanetP133 planet { get; set; }
        public ResponseStatusP133 status { get; set; }
        /// <summary>
        /// Handed unchanged to the result page in StartCalculateResult.
        /// </summary>
        public ResponseCoinReward coin_rewards { get; set; }
        /// <summary>
        /// Only entry 0 is read, as the world score, and only when the list is non-empty and the
        /// game is online.
        /// </summary>
        public List<ResponsePlanetTopScoreP133> planet_top_score { get; set; }
        /// <summary>
        /// Indexed by currentQuestionID, which starts at 1 and rises by one per answered question.
        /// </summary>
        public List<ResponseQuestionsP133> questions { get; set; }
    }

    public class ResponsePlanetP133
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int question_count { get; set; }
        public ResponseBadgesP133 badges { get; set; }
    }

    public class ResponseBadgesP133
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }

    public class ResponseStatusP133
    {
        /// <summary>
        /// The difficulty here becomes the player's stored planet difficulty and is echoed back in
        /// the result JSON.
        /// </summary>
        public int star { get; set; }
        public int difficulty { get; set; }
        public int top_score { get; set; }
    }

    public class ResponsePlanetTopScoreP133
    {
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public int score { get; set; }
    }

    /// <summary>
    /// One puzzle: param_1 to param_7 are the tile tokens in equation order, and hexagon_path is
    /// the single-letter code passed to ReturnHexagonArrangement.
    /// </summary>
    public class ResponseQuestionsP133
    {
        public int id { get; set; }
        public string param_1 { get; set; }
        public string param_2 { get; set; }
        public string param_3 { get; set; }
        public string param_4 { get; set; }
        /// <summary>
        /// Together with param_6 and param_7, this decides whether a question uses 5, 6 or 7 tiles;
        /// SetUpRealDatabaseQuestion compares those two against String.Empty.
        /// </summary>
        public string param_5 { get; set; }
        public string param_6 { get; set; }
        public string param_7 { get; set; }
        /// <summary>
        /// Combined with id for the on-screen question label, for example id 12 and path "c" show
        /// as "12c".
        /// </summary>
        public string hexagon_path { get; set; }
        public int difficulty { get; set; }
        public List<QuestionSubjectP133> subject { get; set; }
    }

    public class QuestionSubjectP133
    {
        public string subject_code { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }

    //hexagon question 
    public class HexagonQuestionClass
    {
        public string value1;
        public string value2;
        public string value3;
        public string value4;
        public string value5;
        public string value6;
        public string value7;
        public string correctEquation;

        /// <summary>
        /// Builds correctEquation by joining the seven tokens in order, so
        /// "40","-","8","=","32","","" gives "40-8=32".
        /// </summary>
        public HexagonQuestionClass(string in_v1, string in_v2, string in_v3, string in_v4, string in_v5, string in_v6, string in_v7)
        {
            value1 = in_v1;
            value2 = in_v2;
            value3 = in_v3;
            value4 = in_v4;
            value5 = in_v5;
            value6 = in_v6;
            value7 = in_v7;
            correctEquation = value1 + value2 + value3 + value4 + value5 + value6 + value7;
        }
    }


    /// <summary>
    /// Null until ConvertedReturnGETJSON runs, and SetUpQuestion, StartCalculateResult and the
    /// feedback coroutine all dereference it, so none of them can run before the GET callback.
    /// </summary>
    public JsonResponseP133 sQuestions;
    /// <summary>
    /// Incremented only after a correct non-tutorial answer; it drives the score label (times 1000)
    /// and the scoring call, and accuracy mode resets it to 0 after a wrong answer.
    /// </summary>
    public int userCorrectCount;

    /// <summary>
    /// Shared by FixedUpdate, Update and the coroutines: it is true while a question is open, and
    /// the countdown only runs while it is true.
    /// </summary>
    public bool isGaming;
    /// <summary>
    /// While true, a pointer release is ignored; it is set to true first when a full path is
    /// released, so a second release event cannot evaluate the same path again.
    /// </summary>
    public bool isOffGame;
    /// <summary>
    /// Once set by a timeout or by StartCalculateResult, a completed path no longer reaches
    /// FormingUserEquation.
    /// </summary>
    public bool isEndGame;
    private string gameTitle = string.Empty;
    /// <summary>
    /// Passed to the result page together with the rank that GameUtilZap returns.
    /// </summary>
    private string[] rankNameArr = new string[] { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };
    /// <summary>
    /// Overwritten with the server difficulty at the start of StartCalculateResult before it is
    /// used.
    /// </summary>
    private string diff = "1";

    /// <summary>
    /// Start checks is_133 and then is_191, so if both are set the planet ID ends up as "191"; if
    /// neither is set, planetID stays null.
    /// </summary>
    public bool is_133;
    public bool is_191;
    private string planetID;
    /// <summary>
    /// In ACCURACY mode, one wrong answer ends the run and zeroes userCorrectCount before scoring.
    /// </summary>
    public GameSetting.GameTypeID gameTypeID;
    private string playerCurrentDifficulty;

    private float multiplier;
    private bool isAcquiredSpeedBadge;
    private bool isAcquiredAccuracyBadge;
    private bool isPassed;
    private int rank;

    public Sprite[] storyCardSpriteArray;
    /// <summary>
    /// Passed to GameSetting.GetLocalizedString as the lookup text; the tutorial strings below go
    /// to the tutorial objects script as they are.
    /// </summary>
    private string storyTextArray = "Bzz! Bzz! Please help the bees solve the Number Hive puzzle!";
    private string tutorialText1 = "Drag to form the correct equation.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    public bool isCountingTimer;
    public bool isPressingScreen;
    public bool isTouchingScreen;

    public Vector3 mousePosition;

    /// <summary>
    /// Gains one entry per answered non-tutorial question and is posted as the answers list.
    /// </summary>
    public List<AnswerP133> userAnswerArray = new List<AnswerP133>();

    /// <summary>
    /// Index into sQuestions.data.questions; SetUpQuestion ends the run once it reaches the list
    /// count.
    /// </summary>
    public int currentQuestionID;
    /// <summary>
    /// Rebuilt from registeredPieceList on every RegisterNewPiece call, then split on '=' by
    /// FormingUserEquation.
    /// </summary>
    private string currentUserEquationString;
    /// <summary>
    /// The next free slot in userEquationArray; it always equals the number of registered tiles,
    /// and on release it is compared with totalPiecesAvailable to decide between a reset and an
    /// evaluation.
    /// </summary>
    public int userEquationIndex;
    /// <summary>
    /// Set to 5, 6 or 7 by the question setup; ResetAnswerEquation sizes userEquationArray from it,
    /// so it must be set before that reset runs.
    /// </summary>
    public int totalPiecesAvailable;
    /// <summary>
    /// The dragged path in order; its last entry is the tile that adjacency is checked against, and
    /// its second-to-last entry is the backtrack target.
    /// </summary>
    public List<GameObject> registeredPieceList = new List<GameObject>();
    /// <summary>
    /// Holds each registered tile's piecesValue by position; it is reallocated to
    /// totalPiecesAvailable slots on every reset.
    /// </summary>
    public string[] userEquationArray;
    /// <summary>
    /// Slot i holds the tile whose piecesID is i+1 (assigned in Start), so a 1-based tile ID t maps
    /// to index t-1.
    /// </summary>
    public GameObject[] hexagonPiecesArray = new GameObject[7];
    public GameObject[] beesObjectArray = new GameObject[7];
    /// <summary>
    /// Captured in Start so that ResetBeeAndHoneyPot can undo the random scatter from the feedback
    /// animation.
    /// </summary>
    private Vector3[] beesInitialPosition = new Vector3[7];
    /// <summary>
    /// Entry k is the 1-based tile ID that receives token param_(k+1); consecutive entries are
    /// neighbouring tiles, so the correct answer is always a drawable path.
    /// </summary>
    public int[] generatedArrangementArray;
    /// <summary>
    /// The demo tiles of the hand tutorial, visited in the order 0, 1, 2, 3, 6, 5, 4.
    /// </summary>
    public GameObject[] tutorialPiecesObject = new GameObject[7];

    /// <summary>
    /// Reset to timerPerLvl only in Start, so a single time budget covers all questions, and it
    /// keeps falling during feedback animations.
    /// </summary>
    private float gameTimeCountdown;
    /// <summary>
    /// The total seconds for the run and the denominator of the timer fill ratio.
    /// </summary>
    public float timerPerLvl;
    public GameObject gamePanel;
    public GameObject loadingPanel;
    public GameObject resultPanel;
    public GameObject generalUIPanel;
    public GameObject pauseGamePanel;
    public GameObject storyCardPanel;
    public GameObject tutorialPanel;
    public GameObject tutorialConfirmationPanel;
    public GameObject storyLabelObject;
    public bool isInteractiveTutorial;

    /// <summary>
    /// Shown at the pointer's world position while the screen is held, and hidden on each release.
    /// </summary>
    public GameObject undraggableObject;

    /// <summary>
    /// One line object for each adjacent tile pair, twelve in all, matching the pairs that
    /// CheckIsLinkable accepts.
    /// </summary>
    public GameObject link12LineObject;
    public GameObject link13LineObject;
    public GameObject link14LineObject;
    public GameObject link23LineObject;
    public GameObject link25LineObject;
    public GameObject link34LineObject;
    public GameObject link35LineObject;
    public GameObject link36LineObject;
    public GameObject link37LineObject;
    public GameObject link47LineObject;
    public GameObject link56LineObject;
    public GameObject link67LineObject;

    public GameObject userScoreLabelObject;
    public GameObject worldScoreLabelObject;
    public GameObject userEquationLabelObject;
    public GameObject userEquationLabelParent;
    public GameObject questionCountLabelObject;
    public GameObject timerRoundSpriteObject;
    public GameObject questionIDLabelObject;
    /// <summary>
    /// Its start position is stored so that each new question can return it after it has flown to
    /// honeyPotIconObject.
    /// </summary>
    public GameObject honeyPotObject;
    private Vector3 honeyPotInitialPosition;
    public GameObject honeyPotIconObject;

    public GameObject PFeedbackObject;
    public GameObject NFeedbackObject;

    public GameObject tutorialHandSpriteObject;
    public GameObject tutorialTimerObject;
    public GameObject tutorialEquationLabelObject;
    public GameObject tutorialLabelObject;

    public P08_MusicManager musicManagerScriptObject;
    public TutorialObjectsManagerScript tutorialObjectsScript;

    private static Dictionary<string, int> edu;

    /// <summary>
    /// Sets up the board and the UI state, then starts the question download; the game panel stays
    /// hidden until the GET callback shows it.
    /// </summary>
    private void Start()
    {
        if (is_133)
        {
            planetID = "133";
            gameTitle = "Number Hive";
        }
        if (is_191)
        {
            planetID = "191";
            gameTitle = "Number Hive";
        }
        // Reads the locally stored difficulty; ConvertedReturnGETJSON replaces it later with the
        // server's value.
        playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);
        print("playerDiff : " + playerCurrentDifficulty);
        isPressingScreen = false;
        isTouchingScreen = false;
        isGaming = false;
        isOffGame = true;
        // With multi-touch off, Update only has to look at touch 0.
        Input.multiTouchEnabled = false;
        musicManagerScriptObject.StopTimeTick();
        timerRoundSpriteObject.GetComponent<TweenColor>().enabled = false;

        // Gives each tile its 1-based ID from its array slot; CheckIsLinkable and the link lines
        // both work on these IDs.
        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesArray[i].GetComponent<P08_HexagonPieces>().piecesID = i + 1;
        }

        // Bee positions are stored before any animation moves them.
        for (int i = 0; i < beesObjectArray.Length; i++)
        {
            beesInitialPosition[i] = beesObjectArray[i].transform.localPosition;
        }

        honeyPotInitialPosition = honeyPotObject.transform.localPosition;

        userCorrectCount = 0;
        currentQuestionID = 1;
        // The whole run's countdown starts full here; SetUpQuestion never refills it.
        gameTimeCountdown = timerPerLvl;
        isCountingTimer = false;

        isInteractiveTutorial = false;
        // Interactive tutorial highlights start hidden until the player chooses that tutorial.
        OnOffAllInteractiveTutorialObjects(false);
        tutorialConfirmationPanel.SetActive(false);
        tutorialPanel.SetActive(false);
        gamePanel.SetActive(false);
        storyCardPanel.SetActive(false);
        resultPanel.SetActive(false);
        // The loading panel remains until OnStoryPanelAfterGetQuestion hides it in the GET
        // callback.
        loadingPanel.SetActive(true);
        GETQuestion();
    }

    /// <summary>
    /// Handles release from touch and from mouse in the same way, and keeps the undraggable marker
    /// under the pointer while the screen is held.
    /// </summary>
    private void Update()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                isTouchingScreen = true;
            }

            // On release a path that is too short is discarded: for example, with 5 tiles in play
            // and 3 registered, 3 < 5 resets. A path whose length equals the tile count is locked
            // and evaluated.
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                undraggableObject.SetActive(false);

                // Releases outside an open question (tutorial panels, feedback animation, results)
                // only hide the marker.
                if (isGaming && !isOffGame)
                {
                    if (userEquationIndex < totalPiecesAvailable)
                    {
                        Debug.Log("Reseting equation!!");
                        ResetAnswerEquation();
                    }
                    else if (userEquationIndex == totalPiecesAvailable)
                    {
                        Debug.Log("Equation finished!!" + userEquationLabelObject.GetComponent<UILabel>().text);
                        // isOffGame is set and the colliders are disabled before evaluation, so
                        // further drags or releases cannot change or re-submit the finished path.
                        isOffGame = true;
                        DisableHexagonPieces();
                        // After a timeout has already started scoring, a path completed in the
                        // same moment is not evaluated.
                        if (!isEndGame)
                        {
                            FormingUserEquation();
                        }
                    }
                }

                isTouchingScreen = false;
            }
        }


        // The mouse branch mirrors the touch branch above, using isPressingScreen in place of
        // isTouchingScreen.
        if (Input.GetMouseButtonDown(0))
        {
            isPressingScreen = true;
        }

        if (Input.GetMouseButtonUp(0))
        {
            undraggableObject.SetActive(false);

            if (isGaming && !isOffGame)
            {
                if (userEquationIndex < totalPiecesAvailable)
                {
                    Debug.Log("Reseting equation!!");
                    ResetAnswerEquation();
                }
                else if (userEquationIndex == totalPiecesAvailable)
                {
                    Debug.Log("Equation finished!!" + userEquationLabelObject.GetComponent<UILabel>().text);
                    isOffGame = true;
                    DisableHexagonPieces();
                    if (!isEndGame)
                    {
                        FormingUserEquation();
                    }
                }
               
            }

            isPressingScreen = false;
        }

        // While either press flag is set, the marker follows Input.mousePosition, converted
        // through the NGUI UI camera into world space.
        if (isPressingScreen || isTouchingScreen)
        {
            undraggableObject.SetActive(true);
            mousePosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            undraggableObject.transform.position = mousePosition;
        }
    }

    /// <summary>
    /// Runs the countdown and ends the run when it passes zero.
    /// </summary>
    void FixedUpdate()
    {
        if (isGaming && isCountingTimer)
        {

            // Inside FixedUpdate Unity's Time.deltaTime returns the fixed step, so the countdown
            // drops by one physics step each call.
            gameTimeCountdown -= Time.deltaTime;
            // The timer ring shows the remaining fraction: with timerPerLvl 60 and 45 seconds
            // left, the fill is 0.75.
            float calculatedTimerSprite = gameTimeCountdown / timerPerLvl;
            timerRoundSpriteObject.GetComponent<UI2DSprite>().fillAmount = calculatedTimerSprite;

            // At timeout every coroutine on this behaviour is stopped first, so a feedback
            // animation still running cannot advance to another question or start a second scoring
            // pass.
            if (gameTimeCountdown < 0)
            {
                isGaming = false;
                isOffGame = true;
                isEndGame = true;
                gameObject.GetComponent<AudioSource>().Stop();
                musicManagerScriptObject.StopTimeTick();
                StopAllCoroutines();
                timerRoundSpriteObject.GetComponent<TweenColor>().enabled = false;
                Debug.Log("finished time");
                StartCoroutine(StartCalculateResult());
            }
        }
    }

    /// <summary>
    /// Starts the guided tutorial; its answers go to StartTutorialFeedbackAnimation because
    /// isInteractiveTutorial is true.
    /// </summary>
    public void OnClickYesTutorialButton()
    {
        tutorialConfirmationPanel.SetActive(false);
        isInteractiveTutorial = true;
        StartCoroutine(StartInteractiveTutorialAnimation());
    }

    /// <summary>
    /// Declining the tutorial goes straight to the first real question.
    /// </summary>
    public void OnClickNoTutorialButton()
    {
        tutorialConfirmationPanel.SetActive(false);
        isInteractiveTutorial = false;
        SetUpQuestion();
    }

    /// <summary>
    /// Leaves the interactive tutorial and clears isInteractiveTutorial, so later answers are
    /// scored and recorded.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        tutorialObjectsScript.OffInteractiveTutorialMainPanel();
        isInteractiveTutorial = false;
        SetUpQuestion();
    }

    public void OnPressingScreen()
    {
        isPressingScreen = true;
    }

    public void OnReleaseScreen()
    {
        isPressingScreen = false;
    }

    /// <summary>
    /// Leads into the scripted hand demo, which calls SetUpQuestion when it finishes.
    /// </summary>
    public void OnClickStoryPlayGameButton()
    {
        Debug.Log("off story and start tutorial");
        storyCardPanel.SetActive(false);
        gamePanel.SetActive(true);
        StartCoroutine(StartTutorialAnimation());
    }

    /// <summary>
    /// StopAllCoroutines halts StartTutorialAnimation, so its own closing SetUpQuestion call does
    /// not run as well.
    /// </summary>
    public void OnClickSkipTutorialButton()
    {
        Debug.Log("skip tutorial!!");
        StopAllCoroutines();
        tutorialPanel.SetActive(false);
        gamePanel.SetActive(true);
        SetUpQuestion();
    }

    /// <summary>
    /// Registers the JSON callback before the request coroutine starts, then sends planetID and the
    /// stored selected difficulty ("NULL" when none is saved).
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += new ServerRequest.CallbackEventHandler(ConvertedReturnGETJSON);
        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    /// <summary>
    /// Parses the question set, saves the server difficulty, fills in the world score, and then
    /// opens the story and tutorial prompt.
    /// </summary>
    private void ConvertedReturnGETJSON(string jsonStr)
    {
        UnityEngine.MonoBehaviour.print("jsonStr : " + jsonStr);

        sQuestions = JsonConvert.DeserializeObject<JsonResponseP133>(jsonStr);

        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        // Stored under planetID, the same key that Start reads with GetPlanetDiff.
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);
        if (GameSetting.isOnline())
        {
            // With an empty top-score list, the world score label keeps whatever text it already
            // had.
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                worldScoreLabelObject.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                resultPanel.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        }
        else
            worldScoreLabelObject.GetComponent<UILabel>().text = "Offline";

        OnStoryPanelAfterGetQuestion();
    }

    /// <summary>
    /// Ends the run, scores it through GameUtilZap, posts the result JSON, and shows the result
    /// page.
    /// </summary>
    IEnumerator StartCalculateResult()
    {
        isEndGame = true;
        isOffGame = true;
        isGaming = false;
        gameObject.GetComponent<AudioSource>().Stop();
        musicManagerScriptObject.StopTimeTick();
        diff = sQuestions.data.status.difficulty.ToString();
        // The short wait comes after the flags are set, so any input in that gap is already
        // blocked.
        yield return new WaitForSeconds(0.2f);
        Debug.Log("game end and calculating score");

        GameResult gr = new GameResult();
        // With fewer than 3 correct, the total passed is fixed at 3. Otherwise it is
        // currentQuestionID-1, the count of answered questions: for example, 4 correct with
        // currentQuestionID at 7 passes 4 of 6.
        if (userCorrectCount < 3)
        {
            gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, 3, 180f, 60);
        }
        else
        {
            gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, currentQuestionID-1, 180f, 60);
        }

        print("gr.userScore : " + gr.userScore);

        //generate json data here!!!
        JsonResultP133 jr = new JsonResultP133();
        JSONP133Badges badges = new JSONP133Badges();

        // bool.ToString produces "True" or "False", and those strings are what go into the posted
        // JSON.
        badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        badges.speed = gr.isAcquiredSpeedBadge.ToString();

        jr.score = gr.userScore.ToString();
        jr.status = gr.isPassed.ToString();
        jr.difficulty = sQuestions.data.status.difficulty.ToString();
        jr.badges = badges;
        // The answers list is sent as it stands, so it has one entry for every question answered
        // outside the tutorial.
        jr.answers = userAnswerArray;

        var serializedResult = JsonConvert.SerializeObject(jr);
        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += new ServerRequest.CallbackEventHandler(sr_PostCallBack);
        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));
        // The result page is shown at once; the POST callback only logs and is not awaited.
        resultPanel.SetActive(true);
        gamePanel.SetActive(false);
        generalUIPanel.SetActive(false);
        resultPanel.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr, worldScoreLabelObject.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
    }

    /// <summary>
    /// Only logs the server's reply to the result POST; nothing depends on its content.
    /// </summary>
    private void sr_PostCallBack(string postResult)
    {
        MonoBehaviour.print("postResult : " + postResult);
    }

    /// <summary>
    /// Hides loading, shows the localized story text, and asks whether to run the interactive
    /// tutorial.
    /// </summary>
    public void OnStoryPanelAfterGetQuestion()
    {
        loadingPanel.SetActive(false);
        gamePanel.SetActive(true);
        storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray);
        tutorialConfirmationPanel.SetActive(true);
    }

    /*SetUpInteractiveTutorialQuestion()
	Algo:
	 _____
	/.1.\___
	\___/.2.\___
	/.3.\___/.4.\
	\___/.5.\___/
	/.6.\___/.7.\
	\___/___\___/

		{20+20=40}
		position i = 20 (position 1)
		position i+1 = + (position 2)
		position i+2 = 20 (position 3)
		position i+3 = = (position 4)
		position i+4 = 40 (position 5)
		position i+5 = not available
		position i+6 = not available
	*/

    private void SetUpInteractiveTutorialQuestion()
    {
        Debug.Log("set up tutorial question: 20+20=40");

        // Every tile is reactivated and cleared first, because earlier setups or the feedback
        // animation may have hidden some tiles.
        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesArray[i].SetActive(true);
            hexagonPiecesArray[i].GetComponentInChildren<UILabel>().text = string.Empty;
        }

        Debug.Log("set up 5 pieces");
        // This must be set before ResetAnswerEquation below, which sizes userEquationArray from
        // it.
        totalPiecesAvailable = 5;
        generatedArrangementArray = new int[5];
        // Code "a" yields {1,2,3,4,7,6,5}, so the tokens go on tiles 1, 2, 3, 4 and 7, and tiles 6
        // and 5 are hidden; the path 1-2-3-4-7 is all neighbours.
        generatedArrangementArray = ReturnHexagonArrangement("a");

        hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = "20";
        hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = "+";
        hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = "20";
        hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = "=";
        hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = "40";
        hexagonPiecesArray[generatedArrangementArray[5] - 1].SetActive(false);
        hexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);

        ResetAnswerEquation();
        EnableHexagonPieces();

        isGaming = true;
        isOffGame = false;
        // The tutorial question runs without the countdown.
        isCountingTimer = false;
    }

    /*SetUpQuestion()
	Algo:
	 _____
	/.1.\___
	\___/.2.\___
	/.3.\___/.4.\
	\___/.5.\___/
	/.6.\___/.7.\
	\___/___\___/

	case :
		40-8=20
		position 1 = 40
		position 2 = -
		position 3 = 8
		position 4 = =
		position 5 = 20
		position i+3 -> {1 || 3 || 5}

	if (param_6 != String.empty && param_7 != String.empty)
		->7pieces

	if (param_6 == String.empty && param_7 == String.empty)
		->5pieces
	*/

    public void SetUpQuestion()
    {
        // The run ends here once currentQuestionID reaches the question count of a non-empty list.
        if (sQuestions.data.questions.Count != 0 && currentQuestionID >= sQuestions.data.questions.Count)
        {
            Debug.Log("Not more set up question");
            StartCoroutine(StartCalculateResult());
            return;
        }

        // Bees and the honey pot are returned to their hidden start state so the next feedback
        // animation starts from the same place.
        ResetBeeAndHoneyPot();
        Debug.Log("question ID: " + currentQuestionID + ", path code: " + sQuestions.data.questions[currentQuestionID].hexagon_path);
        Debug.Log("difficulty: " + sQuestions.data.questions[currentQuestionID].difficulty + ", current question ID: " + currentQuestionID);
        Debug.Log("equation: "
                  + sQuestions.data.questions[currentQuestionID].param_1
                  + sQuestions.data.questions[currentQuestionID].param_2
                  + sQuestions.data.questions[currentQuestionID].param_3
                  + sQuestions.data.questions[currentQuestionID].param_4
                  + sQuestions.data.questions[currentQuestionID].param_5
                  + sQuestions.data.questions[currentQuestionID].param_6
                  + sQuestions.data.questions[currentQuestionID].param_7);

        // Tiles hidden by the previous question or its feedback animation are brought back and
        // their labels wiped before the new tokens are placed.
        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesArray[i].SetActive(true);
            hexagonPiecesArray[i].GetComponentInChildren<UILabel>().text = string.Empty;
        }

        //when got question from API
        SetUpRealDatabaseQuestion();
        // This reset comes after SetUpRealDatabaseQuestion, so userEquationArray is sized to the
        // new totalPiecesAvailable.
        ResetAnswerEquation();
        EnableHexagonPieces();
        questionCountLabelObject.GetComponent<UILabel>().text = userCorrectCount.ToString();
        // The displayed score is 1000 per correct answer: 4 correct shows 4000.
        userScoreLabelObject.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();
        questionIDLabelObject.GetComponent<UILabel>().text = sQuestions.data.questions[currentQuestionID].id.ToString()+ sQuestions.data.questions[currentQuestionID].hexagon_path;

        isGaming = true;
        isOffGame = false;
        // The countdown resumes from its remaining value, and the tick audio restarts with it.
        isCountingTimer = true;
        musicManagerScriptObject.PlayTimeTickAudio();
    }

    /// <summary>
    /// Chooses 7, 5 or 6 tiles by whether param_6 and param_7 are empty, places token k on tile
    /// arrangement[k], and hides the arrangement's unused tail tiles.
    /// </summary>
    public void SetUpRealDatabaseQuestion()
    {
        if (sQuestions.data.questions[currentQuestionID].param_6 != String.Empty && sQuestions.data.questions[currentQuestionID].param_7 != String.Empty)
        {
            Debug.Log("set up 7 pieces");
            totalPiecesAvailable = 7;
            generatedArrangementArray = new int[7];
            // The new int[7] on the line above is replaced by this call's result. With path "b" =
            // {1,2,3,5,6,7,4}, for example, param_4 goes onto tile 5 and param_7 onto tile 4.
            generatedArrangementArray = ReturnHexagonArrangement(sQuestions.data.questions[currentQuestionID].hexagon_path);
            hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_1;
            hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_2;
            hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_3;
            hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_4;
            hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_5;
            hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_6;
            hexagonPiecesArray[generatedArrangementArray[6] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_7;
            Debug.Log("after set up : " + hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text
                      + hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text
                      + hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text
                      + hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text
                      + hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text
                      + hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text
                      + hexagonPiecesArray[generatedArrangementArray[6] - 1].GetComponentInChildren<UILabel>().text);
        }
        else if (sQuestions.data.questions[currentQuestionID].param_6 == String.Empty && sQuestions.data.questions[currentQuestionID].param_7 == String.Empty)
        {
            Debug.Log("set up 5 pieces");
            // Five-token questions use the first five steps of the path, which are still adjacent
            // in order.
            totalPiecesAvailable = 5;
            generatedArrangementArray = new int[7];
            generatedArrangementArray = ReturnHexagonArrangement(sQuestions.data.questions[currentQuestionID].hexagon_path);
            hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_1;
            hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_2;
            hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_3;
            hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_4;
            hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_5;
            // The last two tiles of the arrangement are hidden, so they cannot be dragged into the
            // path.
            hexagonPiecesArray[generatedArrangementArray[5] - 1].SetActive(false);
            hexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);
            Debug.Log("after set up : " + hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text
                      + hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text
                      + hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text
                      + hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text
                      + hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text);
        }
        else if (sQuestions.data.questions[currentQuestionID].param_6 != String.Empty && sQuestions.data.questions[currentQuestionID].param_7 == String.Empty)
        {
            Debug.Log("set up 6 pieces");
            // Six-token questions hide only the final tile of the arrangement.
            totalPiecesAvailable = 6;
            generatedArrangementArray = new int[7];
            generatedArrangementArray = ReturnHexagonArrangement(sQuestions.data.questions[currentQuestionID].hexagon_path);
            hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_1;
            hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_2;
            hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_3;
            hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_4;
            hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_5;
            hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_6;
            hexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);
            Debug.Log("after set up : " + hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text
                      + hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text
                      + hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text
                      + hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text
                      + hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text
                      + hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text);
        }
    }

    /*RegisterNewPiece()
	Algo:
	1. if opened question
		1a. if started touch
			1a1. registered object count = 1?
		1b. if registered count > 1:
			-check this object name is same as last second object's name  
				> if true, delete last piece
			-check clicked object is linkable
			-add clicked object into array
			-update equation
	*/
    public void RegisterNewPiece(GameObject in_piece)
    {
        // An unselected tile extends the path, and it is accepted only if it neighbours the last
        // registered tile.
        if (in_piece.GetComponent<P08_HexagonPieces>().currentStatus == P08_HexagonPieces.pieceStatus.DESELECTED)
        {
            if (registeredPieceList.Count > 0)
            {
                int previousPiecesID = registeredPieceList[registeredPieceList.Count - 1].GetComponent<P08_HexagonPieces>().piecesID;
                int newPiecesID = in_piece.GetComponent<P08_HexagonPieces>().piecesID;
                Debug.Log("previous ID : " + previousPiecesID + ", new ID : " + newPiecesID);
                // The sound call is told whether this tile fills the last slot: with 5 tiles and
                // userEquationIndex 4, 4+1 == 5 passes true.
                if (CheckIsLinkable(previousPiecesID, newPiecesID))
                {
                    registeredPieceList.Add(in_piece);
                    in_piece.GetComponent<P08_HexagonPieces>().SetIsRegisteredObject(true);
                    Debug.Log("regisered count: " + registeredPieceList.Count + ", pieces value : " + in_piece.GetComponent<P08_HexagonPieces>().piecesValue);
                    if (userEquationIndex + 1 == totalPiecesAvailable)
                    {
                        musicManagerScriptObject.PlayHexagonPiecesSound(userEquationIndex, true);
                    }
                    else
                    {
                        musicManagerScriptObject.PlayHexagonPiecesSound(userEquationIndex, false);
                    }
                    userEquationArray[userEquationIndex] = in_piece.GetComponent<P08_HexagonPieces>().piecesValue;
                    // The line is drawn between the previous tile and the new tile, using their
                    // piece IDs.
                    ActivateAndDeactivateParticularLinkLine(previousPiecesID, newPiecesID, true);
                    Debug.Log("update pieces string " + userEquationIndex + " : " + currentUserEquationString);
                    userEquationIndex += 1;
                }
                else if (!CheckIsLinkable(previousPiecesID, newPiecesID))
                {
                    Debug.Log("not linkable!!");
                    ResetAnswerEquation();
                }
            }
            else if (registeredPieceList.Count == 0)
            {
                registeredPieceList.Add(in_piece);
                in_piece.GetComponent<P08_HexagonPieces>().SetIsRegisteredObject(true);
                Debug.Log("regisered count when 0: " + registeredPieceList.Count + ", userEquationIndex: " + userEquationIndex);
                musicManagerScriptObject.PlayHexagonPiecesSound(userEquationIndex, false);
                userEquationArray[userEquationIndex] = in_piece.GetComponent<P08_HexagonPieces>().piecesValue;
                Debug.Log("update pieces string when " + userEquationIndex + " : " + currentUserEquationString);
                userEquationIndex += 1;
            }
        }
        else if (in_piece.GetComponent<P08_HexagonPieces>().currentStatus == P08_HexagonPieces.pieceStatus.SELECTED && registeredPieceList.Count > 1 && in_piece.name == registeredPieceList[registeredPieceList.Count - 2].name)
        {
            int lastPreviousPieceId = registeredPieceList[registeredPieceList.Count - 1].GetComponent<P08_HexagonPieces>().piecesID;
            int lastSecondPreviousPieceId = registeredPieceList[registeredPieceList.Count - 2].GetComponent<P08_HexagonPieces>().piecesID;
            Debug.Log("last ID : " + lastPreviousPieceId + ", lastSecond ID : " + lastSecondPreviousPieceId);
            registeredPieceList[registeredPieceList.Count - 1].GetComponent<P08_HexagonPieces>().SetIsRegisteredObject(false);
            ActivateAndDeactivateParticularLinkLine(lastPreviousPieceId, lastSecondPreviousPieceId, false);
            registeredPieceList.Remove(registeredPieceList[registeredPieceList.Count - 1]);
            userEquationIndex = registeredPieceList.Count;
            Debug.Log("removing last pieces, userEquationIndex" + userEquationIndex);
        }

        // The equation text is always rebuilt from the list, so backtracking and additions stay in
        // step with the label.
        currentUserEquationString = string.Empty;
        for (int i = 0; i < registeredPieceList.Count; i++)
        {
            currentUserEquationString += registeredPieceList[i].GetComponent<P08_HexagonPieces>().piecesValue;
        }

        userEquationLabelObject.GetComponent<UILabel>().text = currentUserEquationString;

        // When the path has exactly one tile, the equation label's parent is tweened toward alpha
        // 0.9 over 0.2 seconds; ResetAnswerEquation tweens it back toward 0.
        if (registeredPieceList.Count != 0 && registeredPieceList.Count == 1)
        {
            TweenAlpha.Begin(userEquationLabelParent, 0.2f, 0.9f, 0f);
        }
    }


    /// <summary>
    /// Clears every trace of the current path: link lines, the list, the index, the label, and each
    /// tile's colour and registration. It then reallocates userEquationArray for the current tile
    /// count.
    /// </summary>
    public void ResetAnswerEquation()
    {
        DeactiveLinkLine();
        registeredPieceList.Clear();
        userEquationArray = null;
        userEquationIndex = 0;
        currentUserEquationString = string.Empty;
        userEquationLabelObject.GetComponent<UILabel>().text = currentUserEquationString;
        TweenAlpha.Begin(userEquationLabelParent, 0.2f, 0f, 0f);

        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesArray[i].GetComponent<P08_HexagonPieces>().ResetPiecesColor();
            hexagonPiecesArray[i].GetComponent<P08_HexagonPieces>().SetIsRegisteredObject(false);
        }

        userEquationArray = new string[totalPiecesAvailable];
    }

    /// <summary>
    /// Splits the finished path at '=', rejects sides that begin or end with an operator or hold a
    /// doubled sign, evaluates each side numerically, and reports whether they match.
    /// </summary>
    public void FormingUserEquation()
    {
        /*
		case:
			40-8=20
			position 1 = 40
			position 2 = -
			position 3 = 8
			position 4 = =
			position 5 = 20
			(position 1 + position 2 + position 3) CALCULATION = position 5
		*/

        DeactiveLinkLine();

        double leftSide;
        double rightSide;
        // "40-8=32" splits into "40-8" and "32".
        string[] generatedStrings = currentUserEquationString.Split('=');

        // Malformed sides are judged wrong without any evaluation: for example, "40-=8" fails
        // because the left side ends in "-", and "4+-2=2" fails on "+-".
        if (generatedStrings[0].StartsWith("+") || generatedStrings[0].StartsWith("-") || generatedStrings[0].StartsWith("x")
            || generatedStrings[0].EndsWith("+") || generatedStrings[0].EndsWith("-") || generatedStrings[0].EndsWith("x")
            || generatedStrings[1].StartsWith("+") || generatedStrings[1].StartsWith("-") || generatedStrings[1].StartsWith("x")
            || generatedStrings[1].EndsWith("+") || generatedStrings[1].EndsWith("-") || generatedStrings[1].EndsWith("x")
            || generatedStrings[0].Contains("++") || generatedStrings[1].Contains("++")
            || generatedStrings[0].Contains("--") || generatedStrings[1].Contains("--")
            || generatedStrings[0].Contains("+-") || generatedStrings[1].Contains("+-")
            || generatedStrings[0].Contains("-+") || generatedStrings[1].Contains("-+"))
        {
            Debug.Log("Wrong!!");
            AnswerChecked(false);
            return;
        }
        else
        {
            leftSide = Evaluate(generatedStrings[0]);
            rightSide = Evaluate(generatedStrings[1]);
            Debug.Log("Left side: " + leftSide + ", Right side: " + rightSide);

            // Both sides are compared as doubles, so "40-8=32" gives 32 on each side and is
            // correct.
            if (rightSide == leftSide)
            {
                Debug.Log("Correct!!");
                AnswerChecked(true);
            }
            else if (leftSide.ToString() == "NaN" || rightSide.ToString() == "NaN" || rightSide != leftSide)
            {
                Debug.Log("Wrong!!");
                AnswerChecked(false);
            }
        }
    }


    /// <summary>
    /// Evaluates arithmetic through the XPath number() function. "+", "-" and "*" are padded with
    /// spaces so XPath reads them as operators. "/" and "%" become XPath's div and mod. The tile
    /// symbol "x" becomes "*". Any other symbol leaves the text unparsable and yields NaN. For example, "40-8" becomes
    /// "number(40 - 8)" and gives 32.
    /// </summary>
    public static double Evaluate(string expression)
    {
        // An empty root element gives a navigator on which a standalone XPath expression can be
        // evaluated.
        XPathDocument xdoc = new XPathDocument(new StringReader("<r/>"));
        XPathNavigator nav = xdoc.CreateNavigator();
        // replace all arithmetic operators with a space + the operator + a space
        string expr = expression;
        // "x" is turned into "*" before the regex pass, so it is padded like the other operators:
        // "3x4" becomes "3 * 4" and evaluates to 12.
        expr = expr.Replace("x", "*");
        expr = new Regex(@"([\+\-\*])").Replace(expr, " ${1} ");
        expr = expr.Replace("/", " div ").Replace("%", " mod ");
        try
        {
            // Text that is not valid XPath throws and is caught below as NaN; under XPath
            // arithmetic, division by zero through div gives Infinity rather than an error.
            return (double)nav.Evaluate("number(" + expr + ")");
        }
        catch (System.Exception)
        {
            return double.NaN;
        }
    }

    /// <summary>
    /// Disables each tile's BoxCollider2D once a path is locked; EnableHexagonPieces turns them
    /// back on at the next question setup.
    /// </summary>
    public void DisableHexagonPieces()
    {
        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesArray[i].GetComponent<BoxCollider2D>().enabled = false;
        }
    }

    public void EnableHexagonPieces()
    {
        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesArray[i].GetComponent<BoxCollider2D>().enabled = true;
        }
    }

    /// <summary>
    /// Hides all twelve link lines; called on every path reset and before each evaluation.
    /// </summary>
    public void DeactiveLinkLine()
    {
        link12LineObject.SetActive(false);
        link13LineObject.SetActive(false);
        link14LineObject.SetActive(false);
        link23LineObject.SetActive(false);
        link25LineObject.SetActive(false);
        link34LineObject.SetActive(false);
        link35LineObject.SetActive(false);
        link36LineObject.SetActive(false);
        link37LineObject.SetActive(false);
        link47LineObject.SetActive(false);
        link56LineObject.SetActive(false);
        link67LineObject.SetActive(false);
    }

    /// <summary>
    /// Turns on or off the line for an unordered pair of tile IDs, so (3,6) and (6,3) both select
    /// link36. A pair that is not adjacent matches no branch and nothing changes.
    /// </summary>
    public void ActivateAndDeactivateParticularLinkLine(int in_previousID, int in_newID, bool in_isActivate)
    {
        if (in_isActivate)
        {
            if ((in_previousID == 1 && in_newID == 2) || (in_previousID == 2 && in_newID == 1))
            {
                link12LineObject.SetActive(true);
            }
            else if ((in_previousID == 1 && in_newID == 3) || (in_previousID == 3 && in_newID == 1))
            {
                link13LineObject.SetActive(true);
            }
            else if ((in_previousID == 1 && in_newID == 4) || (in_previousID == 4 && in_newID == 1))
            {
                link14LineObject.SetActive(true);
            }
            else if ((in_previousID == 2 && in_newID == 3) || (in_previousID == 3 && in_newID == 2))
            {
                link23LineObject.SetActive(true);
            }
            else if ((in_previousID == 2 && in_newID == 5) || (in_previousID == 5 && in_newID == 2))
            {
                link25LineObject.SetActive(true);
            }
            else if ((in_previousID == 3 && in_newID == 4) || (in_previousID == 4 && in_newID == 3))
            {
                link34LineObject.SetActive(true);
            }
            else if ((in_previousID == 3 && in_newID == 5) || (in_previousID == 5 && in_newID == 3))
            {
                link35LineObject.SetActive(true);
            }
            else if ((in_previousID == 3 && in_newID == 6) || (in_previousID == 6 && in_newID == 3))
            {
                link36LineObject.SetActive(true);
            }
            else if ((in_previousID == 3 && in_newID == 7) || (in_previousID == 7 && in_newID == 3))
            {
                link37LineObject.SetActive(true);
            }
            else if ((in_previousID == 4 && in_newID == 7) || (in_previousID == 7 && in_newID == 4))
            {
                link47LineObject.SetActive(true);
            }
            else if ((in_previousID == 5 && in_newID == 6) || (in_previousID == 6 && in_newID == 5))
            {
                link56LineObject.SetActive(true);
            }
            else if ((in_previousID == 6 && in_newID == 7) || (in_previousID == 7 && in_newID == 6))
            {
                link67LineObject.SetActive(true);
            }
        }
        else if (!in_isActivate)
        {
            if ((in_previousID == 1 && in_newID == 2) || (in_previousID == 2 && in_newID == 1))
            {
                link12LineObject.SetActive(false);
            }
            else if ((in_previousID == 1 && in_newID == 3) || (in_previousID == 3 && in_newID == 1))
            {
                link13LineObject.SetActive(false);
            }
            else if ((in_previousID == 1 && in_newID == 4) || (in_previousID == 4 && in_newID == 1))
            {
                link14LineObject.SetActive(false);
            }
            else if ((in_previousID == 2 && in_newID == 3) || (in_previousID == 3 && in_newID == 2))
            {
                link23LineObject.SetActive(false);
            }
            else if ((in_previousID == 2 && in_newID == 5) || (in_previousID == 5 && in_newID == 2))
            {
                link25LineObject.SetActive(false);
            }
            else if ((in_previousID == 3 && in_newID == 4) || (in_previousID == 4 && in_newID == 3))
            {
                link34LineObject.SetActive(false);
            }
            else if ((in_previousID == 3 && in_newID == 5) || (in_previousID == 5 && in_newID == 3))
            {
                link35LineObject.SetActive(false);
            }
            else if ((in_previousID == 3 && in_newID == 6) || (in_previousID == 6 && in_newID == 3))
            {
                link36LineObject.SetActive(false);
            }
            else if ((in_previousID == 3 && in_newID == 7) || (in_previousID == 7 && in_newID == 3))
            {
                link37LineObject.SetActive(false);
            }
            else if ((in_previousID == 4 && in_newID == 7) || (in_previousID == 7 && in_newID == 4))
            {
                link47LineObject.SetActive(false);
            }
            else if ((in_previousID == 5 && in_newID == 6) || (in_previousID == 6 && in_newID == 5))
            {
                link56LineObject.SetActive(false);
            }
            else if ((in_previousID == 6 && in_newID == 7) || (in_previousID == 7 && in_newID == 6))
            {
                link67LineObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Hides each bee and the honey pot, returns them to their stored positions, and shrinks them
    /// to 0.1 scale, which is where the feedback tweens start.
    /// </summary>
    void ResetBeeAndHoneyPot()
    {
        for (int i = 0; i < beesObjectArray.Length; i++)
        {
            beesObjectArray[i].SetActive(false);
            beesObjectArray[i].transform.localPosition = beesInitialPosition[i];
            beesObjectArray[i].transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        }

        honeyPotObject.SetActive(false);
        honeyPotObject.transform.localPosition = honeyPotInitialPosition;
        honeyPotObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
    }

    /// <summary>
    /// The interactive tutorial gets its own feedback, which neither records an answer nor moves to
    /// another question.
    /// </summary>
    void AnswerChecked(bool in_isCorrect)
    {
        if (!isInteractiveTutorial)
        {
            StartCoroutine(StartFeedbackAnimation(in_isCorrect));
        }
        else
        {
            StartCoroutine(StartTutorialFeedbackAnimation(in_isCorrect));
        }
    }

    /// <summary>
    /// Switches both tutorial highlight objects together.
    /// </summary>
    private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
    {
        tutorialObjectsScript.optionHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.extraHighlightObject.SetActive(in_isOnOff);
    }

    /*GenerateSevenPiecesHexagonArray
	case:
	 _____
	/. a .\___
	\___/.2.\___
	/.3.\___/.4.\
	\___/. e .\___/
	/.6.\___/.7.\
	\___/___\___/
		[a, 2, 3, 4, e, 6, 7]
	*/
    public int[] GenerateSevenPiecesHexagonArray(int in_num1, int in_num2, int in_num3, int in_num4, int in_num5, int in_num6, int in_num7)
    {
        // Packs the seven tile IDs in argument order; position k is the tile for token k+1.
        int[] sevenArray = new int[7];
        sevenArray[0] = in_num1;
        sevenArray[1] = in_num2;
        sevenArray[2] = in_num3;
        sevenArray[3] = in_num4;
        sevenArray[4] = in_num5;
        sevenArray[5] = in_num6;
        sevenArray[6] = in_num7;
        return sevenArray;
    }

    /*Algo:
	 _____
	/.1.\___
	\___/.2.\___
	/.3.\___/.4.\
	\___/.5.\___/
	/.6.\___/.7.\
	\___/___\___/
	*/

    public int[] ReturnHexagonArrangement(string in_code)
    {
        // Unknown codes only log an error and return this first allocation.
        int[] newArr = new int[7];
        // Every listed code gives a sequence that starts at tile 1, visits all seven tiles once,
        // and has each consecutive pair accepted by CheckIsLinkable; for example "e" =
        // 1-2-5-6-3-4-7.
        switch (in_code)
        {
            case "a":
                /*
				 _____
				/. 1 .\___
				\___/.2.\___
				/.3.\___/.4.\
				\___/._7.\___/
				/._6.\___/._5.\
				\___/___\___/
				*/
                newArr = GenerateSevenPiecesHexagonArray(1, 2, 3, 4, 7, 6, 5);
                break;
            case "b":
                /*
				 _____
				/. 1 .\___
				\___/.2.\___
				/.3.\___/.5.\
				\___/._6.\___/._7.\
				/._4.\___/____\
				\___/___\___/
				*/
                newArr = GenerateSevenPiecesHexagonArray(1, 2, 3, 5, 6, 7, 4);
                break;
            case "c":
                /*
				 _____
				/. 1 .\___
				\___/.2.\___
				/.3.\___/.5.\
				\___/._4.\___/._7.\
				/._6.\___/____\
				\___/___\___/
				*/
                newArr = GenerateSevenPiecesHexagonArray(1, 2, 5, 3, 4, 7, 6);
                break;
            case "d":
                /*
				 _____
				/. 1 .\___
				\___/.2.\___
				/.3.\___/.5.\
				\___/._6.\___/._7.\
				/._4.\___/____\
				\___/___\___/
				*/
                newArr = GenerateSevenPiecesHexagonArray(1, 2, 5, 3, 6, 7, 4);
                break;
            case "e":
                /*
				 _____
				/. 1 .\___
				\___/.2.\___
				/.5.\___/._3.\
				\___/._6.\___/._4.\
				/._7.\___/____\
				\___/___\___/
				*/
                newArr = GenerateSevenPiecesHexagonArray(1, 2, 5, 6, 3, 4, 7);
                break;
            case "f":
                /*
				 _____
				/. 1 .\___
				\___/.2.\___
				/.5.\___/._6.\___/.3.\
				\___/._7.\___/.4.\
				/____\___\___/
				\___/___\___/
				*/
                newArr = GenerateSevenPiecesHexagonArray(1, 2, 5, 6, 7, 3, 4);
                break;
            case "g":
                /*
				 _____
				/. 1 .\___
				\___/.2.\___
				/.5.\___/._6.\___/.4.\
				\___/._7.\___/.3.\
				/____\___\___/
				\___/___\___/
				*/
                newArr = GenerateSevenPiecesHexagonArray(1, 2, 5, 6, 7, 4, 3);
                break;
            case "h":
                /*
				 _____
				/. 1 .\___
				\___/._3.\___
				/.2.\___/._5.\
				\___/._6.\___/._7.\
				/._4.\___/____\
				\___/___\___/
				*/
                newArr = GenerateSevenPiecesHexagonArray(1, 3, 2, 5, 6, 7, 4);
                break;
            case "i":
                /*
				 _____
				/. 1 .\___
				\___/._3.\___
				/._4.\___/._7.\
				\___/._6.\___/._5.\
				/.2.\___/____\
				\___/___\___/
				*/
                newArr = GenerateSevenPiecesHexagonArray(1, 3, 4, 7, 6, 5, 2);
                break;
            case "j":
                /*
				 _____
				/. 1 .\___
				\___/._4.\___
				/._3.\___/._2.\
				\___/._5.\___/._6.\
				/._7.\___/____\
				\___/___\___/
				*/
                newArr = GenerateSevenPiecesHexagonArray(1, 4, 3, 2, 5, 6, 7);
                break;
            case "k":
                /*
				 _____
				/. 1 .\___
				\___/._4.\___
				/._3.\___/._7.\
				\___/._6.\___/._5.\
				/.2.\___/____\
				\___/___\___/
				*/
                newArr = GenerateSevenPiecesHexagonArray(1, 4, 3, 7, 6, 5, 2);
                break;
            case "l":
                /*
				 _____
				/. 1 .\___
				\___/._4.\___
				/._7.\___/._3.\
				\___/._2.\___/._5.\
				/._6.\___/____\
				\___/___\___/
				*/
                newArr = GenerateSevenPiecesHexagonArray(1, 4, 7, 3, 2, 5, 6);
                break;
            case "m":
                /*
				 _____
				/. 1 .\___
				\___/._4.\___
				/._7.\___/._3.\
				\___/._6.\___/._5.\
				/.2.\___/____\
				\___/___\___/
				*/
                newArr = GenerateSevenPiecesHexagonArray(1, 4, 7, 3, 6, 5, 2);
                break;
            case "n":
                /*
				 _____
				/. 1 .\___
				\___/._4.\___
				/._7.\___/._5.\
				\___/._3.\___/._6.\
				/._2.\___/____\
				\___/___\___/
				*/
                newArr = GenerateSevenPiecesHexagonArray(1, 4, 7, 6, 3, 2, 5);
                break;
            case "o":
                /*
				 _____
				/. 1 .\___
				\___/._4.\___
				/._7.\___/._6.\
				\___/._5.\___/._2.\
				/._3.\___/____\
				\___/___\___/
				*/
                newArr = GenerateSevenPiecesHexagonArray(1, 4, 7, 6, 5, 2, 3);
                break;
            case "p":
                /*
				 _____
				/. 1 .\___
				\___/._4.\___
				/._7.\___/._6.\
				\___/._5.\___/._3.\
				/._2.\___/____\
				\___/___\___/
				*/
                newArr = GenerateSevenPiecesHexagonArray(1, 4, 7, 6, 5, 3, 2);
                break;
            default:
                Debug.Log("Error in hexagon arrangement code!!");
                break;
        }

        return newArr;
    }

    /*CheckIsLinkable()
	Algo:
	 _____
	/.1.\___
	\___/.2.\___
	/.3.\___/.4.\
	\___/.5.\___/
	/.6.\___/.7.\
	\___/___\___/

	case :
		if(1 has been registered, {2 has been registered or 3 has been registered or 4 has been registered}, then 1 is linkable)
		1 -> {2 || 3 || 4}

		if(2 has been registered, {1 has been registered or 3 has been registered or 5 has been registered}, then 2 is linkable)
		2 -> {1 || 3 || 5}

		if(3 has been registered, {1 has been registered or 2 has been registered or 4 has been registered or 5 has been registered or 6 has been registered or 7 has been registered}, then 3 is linkable)
		3 -> {1 || 2 || 4 || 5 || 6 || 7}

		if(4 has been registered, {1 has been registered or 3 has been registered or 7 has been registered}, then 4 is linkable)
		4 -> {1 || 3 || 7}

		if(5 has been registered, {2 has been registered or 3 has been registered or 6 has been registered}, then 5 is linkable)
		5 -> {2 || 3 || 6}

		if(6 has been registered, {5 has been registered or 3 has been registered or 7 has been registered}, then 6 is linkable)
		6 -> {5 || 3 || 7}

		if(7 has been registered, {4 has been registered or 3 has been registered or 6 has been registered}, then 7 is linkable)
		7 -> {4 || 3 || 6}
	*/
    public bool CheckIsLinkable(int in_previousID, int in_newID)
    {
        // Adjacency is symmetric across all twelve pairs, so a path can be dragged either way. The
        // same tile twice (3 to 3) or any ID outside 1 to 7 returns false.
        bool isLinkable = false;

        if (in_previousID == 1)
        {
            // Tile 1 neighbours 2, 3 and 4, so moving from 1 to 5 returns false.
            if (in_newID == 2 || in_newID == 3 || in_newID == 4)
            {
                isLinkable = true;
                return isLinkable;
            }
        }
        if (in_previousID == 2)
        {
            if (in_newID == 1 || in_newID == 3 || in_newID == 5)
            {
                isLinkable = true;
                return isLinkable;
            }
        }
        if (in_previousID == 3)
        {
            // Tile 3 neighbours every other tile.
            if (in_newID == 1 || in_newID == 2 || in_newID == 4 || in_newID == 5 || in_newID == 6 || in_newID == 7)
            {
                isLinkable = true;
                return isLinkable;
            }
        }

        if (in_previousID == 4)
        {
            if (in_newID == 1 || in_newID == 3 || in_newID == 7)
            {
                isLinkable = true;
                return isLinkable;
            }
        }
        if (in_previousID == 5)
        {
            if (in_newID == 2 || in_newID == 3 || in_newID == 6)
            {
                isLinkable = true;
                return isLinkable;
            }
        }
        if (in_previousID == 6)
        {
            if (in_newID == 5 || in_newID == 3 || in_newID == 7)
            {
                isLinkable = true;
                return isLinkable;
            }
        }
        if (in_previousID == 7)
        {
            if (in_newID == 4 || in_newID == 3 || in_newID == 6)
            {
                isLinkable = true;
                return isLinkable;
            }
        }

        return isLinkable;
    }

    /// <summary>
    /// Plays a scripted hand demo spelling "1+2+2=5" across the demo tiles, then opens the first
    /// real question.
    /// </summary>
    IEnumerator StartTutorialAnimation()
    {
        Debug.Log("start tutorial animation!!");
        string localizedText = "text~~";
        tutorialPanel.SetActive(true);
        tutorialHandSpriteObject.GetComponent<TweenAlpha>().enabled = true;
        // The literal is the localization lookup term, and the label shows whatever text the
        // lookup returns.
        localizedText = I2.Loc.ScriptLocalization.Get("In 1 minute");
        Debug.Log("localizedText : " + localizedText);
        tutorialLabelObject.GetComponent<UILabel>().text = localizedText;
        Debug.Log("ready start hand movement!!");
        // The timescale is forced to 1 because WaitForSeconds runs on scaled time, so a paused
        // scale would stall the demo.
        Time.timeScale = 1;
        yield return new WaitForSeconds(3f);
        Debug.Log("start hand movement!!");
        tutorialHandSpriteObject.GetComponent<TweenAlpha>().enabled = false;
        tutorialHandSpriteObject.GetComponent<UI2DSprite>().alpha = 1f;
        TweenPosition.Begin(tutorialHandSpriteObject, 1f, tutorialPiecesObject[0].transform.localPosition);
        localizedText = I2.Loc.ScriptLocalization.Get("Form the correct equation");
        Debug.Log("localizedText : " + localizedText);
        tutorialLabelObject.GetComponent<UILabel>().text = localizedText;
        yield return new WaitForSeconds(1f);
        tutorialPiecesObject[0].GetComponent<UI2DSprite>().color = Color.grey;
        TweenPosition.Begin(tutorialHandSpriteObject, 0.5f, tutorialPiecesObject[1].transform.localPosition);
        tutorialEquationLabelObject.GetComponent<UILabel>().text = "1";
        yield return new WaitForSeconds(0.5f);
        tutorialPiecesObject[1].GetComponent<UI2DSprite>().color = Color.grey;
        TweenPosition.Begin(tutorialHandSpriteObject, 0.5f, tutorialPiecesObject[2].transform.localPosition);
        tutorialEquationLabelObject.GetComponent<UILabel>().text = "1+";
        yield return new WaitForSeconds(0.5f);
        tutorialPiecesObject[2].GetComponent<UI2DSprite>().color = Color.grey;
        TweenPosition.Begin(tutorialHandSpriteObject, 0.5f, tutorialPiecesObject[3].transform.localPosition);
        tutorialEquationLabelObject.GetComponent<UILabel>().text = "1+2";
        yield return new WaitForSeconds(0.5f);
        tutorialPiecesObject[3].GetComponent<UI2DSprite>().color = Color.grey;
        // The hand jumps from demo tile 3 to tile 6 and then works back to 5 and 4, following the
        // demo board's path.
        TweenPosition.Begin(tutorialHandSpriteObject, 0.5f, tutorialPiecesObject[6].transform.localPosition);
        tutorialEquationLabelObject.GetComponent<UILabel>().text = "1+2+";
        yield return new WaitForSeconds(0.5f);
        tutorialPiecesObject[6].GetComponent<UI2DSprite>().color = Color.grey;
        TweenPosition.Begin(tutorialHandSpriteObject, 0.5f, tutorialPiecesObject[5].transform.localPosition);
        tutorialEquationLabelObject.GetComponent<UILabel>().text = "1+2+2";
        yield return new WaitForSeconds(0.5f);
        tutorialPiecesObject[5].GetComponent<UI2DSprite>().color = Color.grey;
        TweenPosition.Begin(tutorialHandSpriteObject, 0.5f, tutorialPiecesObject[4].transform.localPosition);
        tutorialEquationLabelObject.GetComponent<UILabel>().text = "1+2+2=";
        yield return new WaitForSeconds(0.5f);
        tutorialPiecesObject[4].GetComponent<UI2DSprite>().color = Color.grey;
        tutorialEquationLabelObject.GetComponent<UILabel>().text = "1+2+2=5";
        // The finished demo equation stays on screen for 5 seconds before the real game starts.
        yield return new WaitForSeconds(5f);
        Debug.Log("end hand animation!!");
        tutorialPanel.SetActive(false);
        gamePanel.SetActive(true);
        // isEndGame is cleared before the first question so that completed paths are evaluated.
        isEndGame = false;
        SetUpQuestion();
    }

    /// <summary>
    /// Shows the highlights and the instruction text, then waits a moment before laying out the
    /// 20+20=40 practice board.
    /// </summary>
    IEnumerator StartInteractiveTutorialAnimation()
    {
        OnOffAllInteractiveTutorialObjects(true);
        tutorialObjectsScript.SetupTutorialLabelPanel();
        tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);

        yield return new WaitForSeconds(0.1f);
        SetUpInteractiveTutorialQuestion();
    }

    /// <summary>
    /// A correct practice answer shows the continue panel; a wrong one shows the retry text,
    /// rebuilds the practice board after 1 second, and restores the instructions 2 seconds later.
    /// </summary>
    IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect)
    {
        if (in_isCorrect)
        {
            OnOffAllInteractiveTutorialObjects(false);
            tutorialObjectsScript.SetupContinueGameLabelPanel(tutorialCorrectFeedbackString);
            musicManagerScriptObject.PlayPFeedbackAudio();

            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialWrongFeedbackString);

            musicManagerScriptObject.PlayNFeedbackAudio();

            yield return new WaitForSeconds(1f);
            SetUpInteractiveTutorialQuestion();
            yield return new WaitForSeconds(2f);
            tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
        }
    }

    /// <summary>
    /// Plays the bee and honey-pot feedback, records the answer, then moves to the next question or
    /// ends the run. The countdown keeps running meanwhile, because isGaming and isCountingTimer
    /// stay true.
    /// </summary>
    IEnumerator StartFeedbackAnimation(bool in_isCorrect)
    {
        AnswerP133 userAnswer = new AnswerP133();
        Debug.Log("Inside start bees animation");
        musicManagerScriptObject.PlayRockExplosionAudio();
        for (int i = 0; i < beesObjectArray.Length; i++)
        {
            beesObjectArray[i].SetActive(true);
            TweenScale.Begin(beesObjectArray[i], 0.2f, new Vector3(1f, 1f, 1f));
        }

        yield return new WaitForSeconds(0.5f);

        // Every tile is hidden while the bees scatter; SetUpQuestion reactivates them.
        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesArray[i].SetActive(false);
        }

        for (int i = 0; i < beesObjectArray.Length; i++)
        {
            // Each bee flies to a random local point within ±500 on both axes.
            float newX = UnityEngine.Random.Range(-500f, 500f);
            float newY = UnityEngine.Random.Range(-500f, 500f);
            TweenPosition.Begin(beesObjectArray[i], 0.5f, new Vector3(newX, newY, 0f));
        }

        // The correct branch waits 3.5 seconds in total before moving on, and the wrong branch
        // waits 3.2 seconds, counting the closing 0.2 seconds.
        if (in_isCorrect)
        {
            Debug.Log("show correct feedback");
            yield return new WaitForSeconds(0.5f);
            honeyPotObject.SetActive(true);
            TweenScale.Begin(honeyPotObject, 0.3f, new Vector3(1f, 1f, 1f));
            yield return new WaitForSeconds(0.3f);
            PFeedbackObject.SetActive(true);
            PFeedbackObject.GetComponent<Animator>().enabled = true;
            musicManagerScriptObject.PlayPFeedbackAudio();
            yield return new WaitForSeconds(0.5f);

            TweenPosition.Begin(honeyPotObject, 0.3f, honeyPotIconObject.transform.localPosition);
            TweenScale.Begin(honeyPotObject, 0.3f, new Vector3(0.2f, 0.2f, 0.2f));
            yield return new WaitForSeconds(0.3f);
            TweenScale.Begin(honeyPotObject, 0.1f, new Vector3(0.3f, 0.3f, 0.3f));
            yield return new WaitForSeconds(0.1f);
            TweenScale.Begin(honeyPotObject, 0.1f, new Vector3(0.1f, 0.1f, 0.1f));
            yield return new WaitForSeconds(0.1f);
            honeyPotObject.SetActive(false);
            yield return new WaitForSeconds(1f);
            PFeedbackObject.SetActive(false);
            PFeedbackObject.GetComponent<Animator>().enabled = false;
            userCorrectCount += 1;
            userAnswer.correct = 1;
            questionCountLabelObject.GetComponent<UILabel>().text = userCorrectCount.ToString();
            // The count label turns red below 3 correct answers and green from 3 upward, the same
            // threshold that StartCalculateResult uses.
            if (userCorrectCount < 3)
            {
                questionCountLabelObject.GetComponent<UILabel>().color = Color.red;
            }
            else if (userCorrectCount >= 3)
            {
                questionCountLabelObject.GetComponent<UILabel>().color = Color.green;
            }
        }
        else
        {
            Debug.Log("show wrong feedback");
            yield return new WaitForSeconds(0.5f);
            NFeedbackObject.SetActive(true);
            NFeedbackObject.GetComponent<Animator>().enabled = true;
            musicManagerScriptObject.PlayNFeedbackAudio();
            yield return new WaitForSeconds(2f);
            NFeedbackObject.SetActive(false);
            NFeedbackObject.GetComponent<Animator>().enabled = false;
            userAnswer.correct = 0;
        }

        yield return new WaitForSeconds(0.2f);
        userAnswer.question_id = sQuestions.data.questions[currentQuestionID].id;
        // The recorded answer is the label text, which holds the equation string built from the
        // dragged tiles.
        userAnswer.answer = userEquationLabelObject.GetComponent<UILabel>().text;
        userAnswerArray.Add(userAnswer);
        // The question counter rises for every answer, right or wrong, so currentQuestionID-1
        // counts answered questions.
        currentQuestionID++;

        // While questions remain, the run goes on, except in ACCURACY mode after a wrong answer,
        // where the count is zeroed and scoring starts at once.
        if (currentQuestionID < sQuestions.data.questions.Count)
        {
            // In accuracy mode, one wrong answer ends the game and the correct count is zeroed
            // before scoring.
            if (!in_isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                userCorrectCount = 0;
                StartCoroutine(StartCalculateResult());
            }
            else
            {
                SetUpQuestion();
            }

        }
        else if (currentQuestionID >= sQuestions.data.questions.Count)
        {
            // At the last question, ACCURACY mode still zeroes the count after a wrong final
            // answer before scoring.
            if (!in_isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                userCorrectCount = 0;
            }
            musicManagerScriptObject.StopTimeTick();
            StartCoroutine(StartCalculateResult());
        }
    }

    /// <summary>
    /// Body of the result POST, serialized by JsonConvert in StartCalculateResult; score, status
    /// and difficulty are sent as strings.
    /// </summary>
    public class JsonResultP133
    {
        public string score { get; set; }
        public string status { get; set; }
        public string difficulty { get; set; }
        public JSONP133Badges badges { get; set; }
        public List<AnswerP133> answers { get; set; }
    }

    /// <summary>
    /// Only speed and accuracy are filled here, as "True" or "False"; the score_mul fields stay
    /// null, and Newtonsoft writes nulls by default.
    /// </summary>
    public class JSONP133Badges
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }

    /// <summary>
    /// One answered question: correct is 1 or 0, and answer is the equation text the player formed.
    /// </summary>
    public class AnswerP133
    {
        public int question_id { get; set; }
        public string answer { get; set; }
        public int correct { get; set; }
    }
}
