using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using I2.Loc;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Xml.XPath;
using Touch = UnityEngine.Touch;


/// <summary>
/// Scene controller holding every panel, piece and decoration reference; the flags isGaming,
/// isOffGame and isEndGame together decide whether input is read, whether a finished path gets
/// checked and whether another question is dealt.
/// </summary>
public class P08_ScriptManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start from the planet flags and passed to the result page as the game's title.
    /// </summary>
    private string gameTitle = string.Empty;

    /// <summary>
    /// The whole deserialized question response; questions[0] supplies the difficulty used for
    /// scoring and the demo bonus, while the puzzles themselves are read from index
    /// currentQuestionID, which starts at 1.
    /// </summary>
    public JsonResponseP119 sQuestions;
    /// <summary>
    /// Handed whole to the result page in StartCalculateResult.
    /// </summary>
    private string[] rankNameArr = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };
    /// <summary>
    /// Raised by one per correct answer in StartOreExplosionAnimation; a value below 3 colours the
    /// count label red and makes StartCalculateResult score against a total of 3.
    /// </summary>
    public int userCorrectCount;
    /// <summary>
    /// True while a question (or the tutorial question) is live; FixedUpdate only counts down while
    /// both this and isCountingTimer hold, and Update only handles releases while this is true.
    /// </summary>
    public bool isGaming;
    /// <summary>
    /// Set true the moment a complete path is released so that later releases cannot check the same
    /// answer twice; SetUpQuestion clears it for the next question.
    /// </summary>
    public bool isOffGame;
    /// <summary>
    /// Once set, StartQuestionTransitionAnimation stops dealing questions and Update no longer
    /// forms equations on release.
    /// </summary>
    public bool isEndGame;
    /// <summary>
    /// "119" or "109" from the planet flags, forced to "119" in demo; used as the key for the
    /// stored planet difficulty and as the planet passed to scoring in demo.
    /// </summary>
    string planetID;
    /// <summary>
    /// When this is ACCURACY, a single wrong answer ends the run in StartOreExplosionAnimation.
    /// </summary>
    public GameSetting.GameTypeID gameTypeID;
    /// <summary>
    /// Read from GameSetting in Start, then replaced by the server's status difficulty when
    /// questions arrive.
    /// </summary>
    string playerCurrentDifficulty;
    /// <summary>
    /// Overwritten in StartCalculateResult with the difficulty of questions[0] before the result is
    /// scored.
    /// </summary>
    string diff = "1";
    float multiplier;
    bool isAcquiredSpeedBadge;
    bool isAcquiredAccuracyBadge;
    bool isPassed;
    int rank;

    /// <summary>
    /// Start checks this flag first, so it wins over the Multi flag when both are set.
    /// </summary>
    public bool isHexcavationBasic_119;
    public bool isHexcavationMulti_109;

    /// <summary>
    /// Passed through GameSetting.GetLocalizedString in OnStoryPanelAfterGetQuestion to fill the
    /// story label.
    /// </summary>
    string storyTextArray119 = "Help me solve these puzzles so we can get to the treasure on the other side!";
    string storyTextArray109 = "Whoa! It looks like they're doubly complicated, but they're actually simple to solve.";

    public Sprite[] storyCardSpriteArray;


    /// <summary>
    /// Left false for the interactive tutorial question, so that question has no time limit.
    /// </summary>
    public bool isCountingTimer; //game starts only when this boolen is true

    /// <summary>
    /// Driven by mouse button events and the public OnPressingScreen/OnReleaseScreen hooks;
    /// together with isTouchingScreen it keeps undraggableObject following the pointer in Update.
    /// </summary>
    public bool isPressingScreen; //check if the user has touch on the screen OR has pressed the screen.

    /// <summary>
    /// Driven by the touch phases of the first touch in Update.
    /// </summary>
    public bool isTouchingScreen; //check if the user has touch on the screen OR has pressed the screen.

    public Vector3 mousePosition; //mouse position at current game object.

    /// <summary>
    /// Index into sQuestions.data.questions; it starts at 1 and rises by one per answered question,
    /// so after answering currentQuestionID - 1 equals the number answered.
    /// </summary>
    public int currentQuestionID; // count the number of current hexagon puzzle.

    /// <summary>
    /// One AnswerP119 is appended per answered question and the list is posted as the result's
    /// answers.
    /// </summary>
    public List<AnswerP119> userAnswerArray = new List<AnswerP119>();

    /// <summary>
    /// Pieces in the order the path visited them; the last element is the tail that CheckIsLinkable
    /// tests the next piece against.
    /// </summary>
    public List<GameObject> registeredPieceList = new List<GameObject>(); //pieces registered in the current path

    string currentUserEquationString; //for storing current user equation string

    /// <summary>
    /// Equals the number of pieces in the current path; when it reaches totalPiecesAvailable a
    /// release triggers the answer check.
    /// </summary>
    public int userEquationIndex; //for keeping user equation index

    /// <summary>
    /// Set to 5, 6 or 7 by SetUpRealDatabaseQuestion (7 for the tutorial) and used to size
    /// userEquationArray.
    /// </summary>
    public int totalPiecesAvailable; //for keeping the number of using pieces for the assigned question.

    /// <summary>
    /// Reallocated by every ResetAnswerEquation with one slot per piece of the current question.
    /// </summary>
    public String[] userEquationArray; //for keeping the texts of using pieces. (in string)

    /// <summary>
    /// Element n holds the 1-based ID of the piece that shows the equation's (n+1)-th symbol, as
    /// returned by ReturnHexagonArrangement.
    /// </summary>
    public int[] generatedArrangementArray; //for keeping the random arrangement of the hexagon pieces.

    /// <summary>
    /// Set to timerPerLvl once in Start, so it is one countdown for the whole round rather than per
    /// question.
    /// </summary>
    public float gameTimeCountdown; //for keep counting game time left.

    /// <summary>
    /// Full round length in seconds and the denominator of the timer ring's fill ratio; demo mode
    /// reads it from PlayerPrefs.
    /// </summary>
    public float timerPerLvl;

    /// <summary>
    /// Reset to 10 by SetUpQuestion and decreased each fixed step; it can go below zero, and only a
    /// positive remainder earns the demo time bonus.
    /// </summary>
    float usedTimePerQuestion; //time left for the current puzzle

    /// <summary>
    /// Receives the remaining per-question time each time an answer is checked; Start clears it.
    /// </summary>
    List<float> usedTimePerQuestionList = new List<float>();

    static Dictionary<string, int> edr;

    public GameObject gamePanel; //main game canvas panel

    public GameObject loadingPanel; //loading canvas panel

    public GameObject resultPanel; //result canvas panel

    public GameObject generalUIPanel; //general UI canvas panel

    public GameObject pauseGamePanel; //puase game canvas panel

    public GameObject tutorialPanel; //tutorial canvas panel

    public GameObject tutorialConfirmationPanel; //tutorial confirmation panel at the begining of game

    public GameObject storyLabelObject; //story text object before play game (> loading scene)

    public bool isInteractiveTutorial; //ask user is they need to play a tutorial questions?


    /// <summary>
    /// Start gives the piece at index k the ID k + 1, which is why piece IDs are turned back into
    /// indices with "- 1" elsewhere.
    /// </summary>
    public GameObject[] hexagonPiecesArray = new GameObject[7]; //for keeping the hexagonal puzzle pieces object

    /// <summary>
    /// Shown and moved to the pointer in Update while the screen is held, hidden on every release.
    /// </summary>
    public GameObject undraggableObject; //a funtional undragable object is added to image pieces under touch for user not to see the finger block any part of the displayed value

    /// <summary>
    /// Each link line is named after the two piece IDs it joins; the twelve lines are exactly the
    /// twelve adjacent pairs accepted by CheckIsLinkable.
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

    public GameObject userScoreLabelObject; //label keeping current user's game score

    public GameObject worldScoreLabelObject; //label keeping current world top game score

    public GameObject userEquationLabelObject; //label showing user's current equation while playing the game

    public GameObject userEquationLabelParent; //label parent object for keeping equation assets

    public GameObject questionCountLabelObject; //label keeping the user's current hexagon puzzle count

    public GameObject timerRoundSpriteObject; //round countdown time sprite object

    public GameObject questionIDLabelObject; //label keeping current question code and id

    /// <summary>
    /// Shown with its Animator enabled for one second after a correct answer; NFeedbackObject plays
    /// the same role for two seconds after a wrong one.
    /// </summary>
    public GameObject PFeedbackObject;

    public GameObject NFeedbackObject;

    /// <summary>
    /// Both screen sides get their TweenColor enabled once fewer than 20 seconds remain, and pulse
    /// faster below 10.
    /// </summary>
    public GameObject leftScreenSideObject;

    public GameObject rightScreenSideObject;

    /// <summary>
    /// Only the hand animation in StartTutorialAnimation walks these, in the order 0, 1, 2, 3, 6,
    /// 5, 4.
    /// </summary>
    public GameObject[] tutorialPiecesObject = new GameObject[7];

    public GameObject tutorialHandSpriteObject; //a sprite object of hand will be animated

    public GameObject tutorialTimerObject; //the round timer object in tutorial

    public GameObject tutorialEquationLabelObject; //user's equation label object in tutorial

    public GameObject tutorialLabelObject; //labeling for guiding in tutorial

    public P08_MusicManager musicManagerScriptObject; //s main sound script

    public TutorialObjectsManagerScript tutorialObjectsScript; //a script containing all the tutorial pieces related objects

    /// <summary>
    /// True from the start of StartOreExplosionAnimation until just after the answer is recorded;
    /// FixedUpdate reads it to decide whether it may start the result itself.
    /// </summary>
    bool isRunningFeedbackAnimation; //keep tracking any animation still playing in current scene.

    /// <summary>
    /// Set by FixedUpdate when time runs out; the feedback coroutine then starts the result once it
    /// finishes instead of dealing another question.
    /// </summary>
    bool isJumpToResult; //for jumping to result directly when time is out and finish the feedback animation

    //decoration pieces

    public GameObject backgroundEarth;

    /// <summary>
    /// Burst outward from the centre on every answer check; in FixedUpdate index 0 turns the
    /// opposite way from the other two.
    /// </summary>
    public GameObject[] smallStonePieces = new GameObject[3];

    public GameObject[] stonePieces = new GameObject[8];

    /// <summary>
    /// Local positions captured in Start; RandomArrangementOfStone reassigns these saved spots
    /// among the stone pieces.
    /// </summary>
    Vector3[] stonePiecesVectorArray = new Vector3[8];

    public GameObject[] fossilePieces = new GameObject[6];

    Vector3[] fossilePiecesVectorArray = new Vector3[6];

    public GameObject[] amberOrePieces = new GameObject[3];

    public GameObject[] amberPieces = new GameObject[6];

    public GameObject[] lightRayPieces = new GameObject[5];

    public GameObject lightRayParentObject;

    /// <summary>
    /// Set true on a correct answer so FixedUpdate spins the light rays, and false again in
    /// TurnOffDecorationPieces.
    /// </summary>
    bool isRotatingLightRay;

    //Demo
    public bool isDemo;
    public DemoMenuScript demoMenuScriptObject;
    public GameObject readyGamePanel;
    public GameObject readyButtonObject;
    public GameObject readyButtonObjectToShow;
    /// <summary>
    /// Grows by 100 plus a time bonus per correct answer; StartOreExplosionAnimation writes it to
    /// the score label in every mode, not only in demo.
    /// </summary>
    public int demoUserScore;

    /// <summary>
    /// Business-variant ready panel and button, chosen when demoMenuScriptObject.isBusiness is
    /// true.
    /// </summary>
    public GameObject readyGamePanelBusiness;
    public GameObject readyButtonObjectBusiness;



    void Start()
    {
        // Planet selection; the demo block below overrides both values after this.
        if (isHexcavationBasic_119)
        {
            planetID = "119";
            gameTitle = "Hexcavation";
        }
        else if(isHexcavationMulti_109)
        {
            planetID = "109";
            gameTitle = "Hexcavation Omega";
        }
        if (isDemo)
        {
            Debug.Log("is demo");
            // The demo round length is stored as text (see SetUpNewGameTime) and falls back to 60
            // seconds when unset.
            timerPerLvl = float.Parse(PlayerPrefs.GetString("DemoGameTime", "60"));
            planetID = "119";
            gameTitle = "Hexcavation";

            if (demoMenuScriptObject.isBusiness)
            {
                // Business demo shows its ready button right away with the panel hidden;
                // UpReadyPanelAnimation reveals the panel later.
                readyGamePanelBusiness.SetActive(false);
                readyButtonObjectBusiness.SetActive(true);
            }
            else
            {
                readyGamePanelBusiness.SetActive(false);
                readyGamePanel.SetActive(false);
            }

            demoUserScore = 0;
        }

        // Reads the locally stored difficulty for this planet; ConvertedReturnGETJSON replaces it
        // with the server's value once questions arrive.
        playerCurrentDifficulty = GameSetting.GetPlanetDiff(planetID);
        print("playerDiff : " + playerCurrentDifficulty + ", time per level: " + timerPerLvl + ", selectedDifficulty: " + PlayerPrefs.GetString("playerSelectedDiff", "NULL"));
        isPressingScreen = false;
        isTouchingScreen = false;
        isGaming = false;
        isOffGame = true;
        isRotatingLightRay = false;
        // With multi-touch off only one touch is reported, so reading touch 0 in Update covers all
        // touches.
        Input.multiTouchEnabled = false;
        usedTimePerQuestionList.Clear();
        musicManagerScriptObject.StopTimeTick();

        //turn off TweenColor component at both screen sides
        leftScreenSideObject.GetComponent<TweenColor>().enabled = false;
        rightScreenSideObject.GetComponent<TweenColor>().enabled = false;
        timerRoundSpriteObject.GetComponent<TweenColor>().enabled = false;

        //initial hexagonal puzzle pieces array by assigning the ID.
        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            // IDs 1 to 7 by array position, the numbering used by CheckIsLinkable, the link lines
            // and the arrangement codes.
            hexagonPiecesArray[i].GetComponent<P08_HexagonPieces>().piecesID = i + 1;
        }

        //copy the initial position of stone pieces
        for (int j = 0; j < stonePiecesVectorArray.Length; j++)
        {
            // Positions must be saved before any shuffle, because RandomArrangementOfStone and
            // RandomArrangementOfFossile only ever move pieces between these saved spots.
            stonePiecesVectorArray[j] = stonePieces[j].transform.localPosition;
        }

        //copy the initial position of fossile pieces
        for (int k = 0; k < fossilePiecesVectorArray.Length; k++)
        {
            fossilePiecesVectorArray[k] = fossilePieces[k].transform.localPosition;
        }

        userCorrectCount = 0;
        // Starts at 1, so questions[0] is never dealt as a puzzle.
        currentQuestionID = 1;       
        // The countdown is loaded once here; nothing between questions refills it.
        gameTimeCountdown = timerPerLvl;

        isCountingTimer = false;
        isRunningFeedbackAnimation = false;
        isJumpToResult = false;

        isInteractiveTutorial = false;
        OnOffAllInteractiveTutorialObjects(false);
        tutorialConfirmationPanel.SetActive(false);
        NFeedbackObject.SetActive(false);
        PFeedbackObject.SetActive(false);

        tutorialPanel.SetActive(false);

        gamePanel.SetActive(false);

        resultPanel.SetActive(false);

        // The loading panel stays up until OnStoryPanelAfterGetQuestion hides it once the
        // questions are in.
        loadingPanel.SetActive(true);

        // Demo mode takes its questions from the demo menu; otherwise they are requested from the
        // server and arrive through ConvertedReturnGETJSON.
        if (isDemo)
        {
            StartCoroutine(LoadingDemoQuestionDetail());
        }
        else
        {
            GETQuestion();
        }
    }
    void Update()
    {
        if (Input.touchCount > 0)
        {
            // Track a single touch as a direction control.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                // Start of the first touch holds the pointer down, just as a mouse press sets
                // isPressingScreen.
                isTouchingScreen = true;
            }

            // Release a single touch as a direction control.
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                // On release, a path shorter than the question's piece count is thrown away
                // entirely, while a path that has used every piece is locked and checked.
                undraggableObject.SetActive(false);

                if (isGaming == true && isOffGame == false)
                {
                    if (userEquationIndex < totalPiecesAvailable) //if use hasn't finished using all required pieces
                    {
                        ResetAnswerEquation(); //reset answer equation
                    }
                    else if (userEquationIndex == totalPiecesAvailable) // if the user has finished using all required pieces
                    {
                        // The flag goes up before the pieces are disabled and checked so that any
                        // further release before the next question is ignored.
                        isOffGame = true;//dramatically turn on game off!!
                        DisableHexagonPieces();

                        if (isEndGame == false) //if game is not end yet
                        {
                            // Skipped once the round has ended, so a path finished as time runs
                            // out is not scored.
                            FormingUserEquation(); //form the equation with respect to user's previous input and forming way
                        }
                    }
                }
                isTouchingScreen = false; //false when touch is released
            }
        }


        //if player presses screen using mouse
        if (Input.GetMouseButtonDown(0))
        {
            isPressingScreen = true; //true when screen is pressed
        }

        //if pressing is released using mouse
        if (Input.GetMouseButtonUp(0))
        {
            // The mouse release repeats the touch release logic so the game works with either
            // input.
            undraggableObject.SetActive(false);

            if (isGaming == true && isOffGame == false)
            {
                if (userEquationIndex < totalPiecesAvailable) //if use hasn't finished using all required pieces
                {
                    ResetAnswerEquation(); //reset answer equation
                }
                else if (userEquationIndex == totalPiecesAvailable) // if the user has finished using all required pieces
                {
                    isOffGame = true;//dramatically turn on game off!!
                    DisableHexagonPieces();

                    if (isEndGame == false) //if game is not end yet
                    {
                        FormingUserEquation(); //form the equation with respect to user's previous input and forming way
                    }
                }
            }
            isPressingScreen = false; //false when screen pressing is released
        }
        // While held, the undraggable object tracks the pointer in world space through
        // UICamera.mainCamera.
        if (isPressingScreen || isTouchingScreen)
        {
            undraggableObject.SetActive(true);
            mousePosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition); //get a World Position of current mouse's position.
            undraggableObject.transform.position = mousePosition;
        }
    }

    private void FixedUpdate()
    {
        if (isGaming == true && isCountingTimer == true)
        {
            // Inside FixedUpdate Unity's Time.deltaTime returns the fixed step length, so both
            // counters drop by that step each call.
            gameTimeCountdown -= Time.deltaTime; //count countdown for gametimer
            usedTimePerQuestion -= Time.deltaTime; //count user used time for this puzzle

            // For example with timerPerLvl 60 and 45 seconds left the ring fill is 0.75.
            float timeRatio = gameTimeCountdown / timerPerLvl;
            timerRoundSpriteObject.GetComponent<UI2DSprite>().fillAmount = timeRatio;

            // Below 20 seconds only this block runs with a 1 s pulse; below 10 both blocks run
            // each step and the second one overrides the duration to 0.3 s and starts the ring
            // flashing too.
            if (gameTimeCountdown < 20)
            {
                leftScreenSideObject.GetComponent<TweenColor>().enabled = true;
                rightScreenSideObject.GetComponent<TweenColor>().enabled = true;
                leftScreenSideObject.GetComponent<TweenColor>().duration = 1f;
                rightScreenSideObject.GetComponent<TweenColor>().duration = 1f;
            }
            if (gameTimeCountdown < 10)
            {
                leftScreenSideObject.GetComponent<TweenColor>().duration = 0.3f;
                rightScreenSideObject.GetComponent<TweenColor>().duration = 0.3f;
                timerRoundSpriteObject.GetComponent<TweenColor>().enabled = true;
                timerRoundSpriteObject.GetComponent<TweenColor>().duration = 0.3f;
            }
            //when time's out
            if (gameTimeCountdown < 0) //when game time is out. stop set up question and supen screen!!
            {
                // Time is up: all three flags end the round so Update ignores input and no further
                // question is dealt.
                isGaming = false;
                isOffGame = true;
                isEndGame = true;
                GetComponent<AudioSource>().Stop();
                musicManagerScriptObject.StopTimeTick();

                leftScreenSideObject.GetComponent<TweenColor>().enabled = false;
                rightScreenSideObject.GetComponent<TweenColor>().enabled = false;
                timerRoundSpriteObject.GetComponent<TweenColor>().enabled = false;

                Debug.Log("finished time");
                // Set in both branches; if a feedback animation is running, that coroutine sees
                // this flag when it ends and starts the result itself, so the result is started
                // only once.
                isJumpToResult = true;
                if (isRunningFeedbackAnimation == true)
                {
                    Debug.Log("feedback animation is running");
                }
                else
                {
                    Debug.Log("dirent calculating result");
                    StartCoroutine(StartCalculateResult());
                }
            } //end if gameTimeCountDown < 0
        } //end of gameTimerCountdown

        if (isRotatingLightRay == true)
        {
            // Fixed angles per fixed step, so the spin speed follows the physics rate rather than
            // elapsed time.
            lightRayParentObject.transform.Rotate(0, 0, 0.5f);
            smallStonePieces[0].transform.Rotate(0, 0, -0.1f);
            smallStonePieces[1].transform.Rotate(0, 0, 0.1f);
            smallStonePieces[2].transform.Rotate(0, 0, 0.1f);
        }
    }



    #region For Buttons


    /// <summary>
    /// Start game when tutorial confirmation panel is confirmed
    /// </summary>
    public void OnClickYesTutorialButton()
    {
        // Choosing the tutorial starts the interactive tutorial; AnswerChecked routes its answers
        // to StartTutorialFeedbackAnimation while isInteractiveTutorial is true.
        tutorialConfirmationPanel.SetActive(false);
        isInteractiveTutorial = true;
        StartCoroutine(StartInteractiveTutorialAnimation());
    }

    /// <summary>
    /// Continue to normal game without tutorial when tutorial confirmation panel is denied
    /// </summary>
    public void OnClickNoTutorialButton()
    {
        // Declining the tutorial goes straight to the ready panel in demo mode or to the first
        // question otherwise.
        tutorialConfirmationPanel.SetActive(false);
        isInteractiveTutorial = false;
        if (isDemo == true)
        {
            StartCoroutine(UpReadyPanelAnimation());
        }
        else
        {
            StartCoroutine(StartQuestionTransitionAnimation());
        }
    }

    public void OnClickContinueGameButton()
    {
        // Reached from the tutorial's continue panel after a correct tutorial answer; clearing
        // isInteractiveTutorial makes later answers use the normal feedback.
        tutorialObjectsScript.OffInteractiveTutorialMainPanel();
        isInteractiveTutorial = false;
        
        if (isDemo == true)
        {
            StartCoroutine(UpReadyPanelAnimation());
        }
        else
        {
            StartCoroutine(StartQuestionTransitionAnimation());
        }
    }
    public void OnPressingScreen()
    {
        isPressingScreen = true;
    }

    public void OnReleaseScreen()
    {
        isPressingScreen = false;
    }

    public void OnClickSkipTutorialButton()
    {
        Debug.Log("skip tutorial!!");
        // StopAllCoroutines halts every coroutine running on this component, including the
        // tutorial hand animation, before the first question transition is started.
        StopAllCoroutines();
        tutorialPanel.SetActive(false);
        gamePanel.SetActive(true);
        StartCoroutine(StartQuestionTransitionAnimation());
    }

    public void OnClickReadyGameButton()
    {
        
        // Ready buttons are the step that actually starts the first question in demo mode.
        readyGamePanel.SetActive(false);
        StartCoroutine(StartQuestionTransitionAnimation());
    }

    public void OnClickReadyGameBusinessButton()
    {        
        readyGamePanelBusiness.SetActive(false);
        StartCoroutine(StartQuestionTransitionAnimation());
    }
    #endregion For Buttons



    #region For Question and Game Result

    /// <summary>
    /// A hexagon question of the game.
    /// </summary>
    public class HexagonQuestionClass{
        public string value1;
        public string value2;
        public string value3;
        public string value4;
        public string value5;
        public string value6;
        public string value7;
        public string correctEquation; // mark out question
        /// <summary>
        /// correctEquation is the plain concatenation of the seven values, for example "1", "+",
        /// "2", "+", "3", "=", "6" gives "1+2+3=6".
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
    /// Newtonsoft maps these properties by name, so the property names have to match the keys in
    /// the server's JSON.
    /// </summary>
    public class JsonResponseP119
    {
        public string status { get; set; }
        public ResponseDataP119 data { get; set; }
    }

    public class ResponseDataP119
    {
        public ResponsePlanetP119 planet { get; set; }
        public ResponseStatusP119 status { get; set; }
        /// <summary>
        /// Passed unchanged to the result page in StartCalculateResult.
        /// </summary>
        public ResponseCoinReward coin_rewards { get; set; }
        /// <summary>
        /// Only the first entry's score is used, as the world top score label.
        /// </summary>
        public List<ResponsePlanetTopScoreP119> planet_top_score { get; set; }
        public List<ResponseQuestionsP119> questions { get; set; }
    }
    public class ResponsePlanetP119
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int question_count { get; set; }
        public ResponseBadgesP119 badges { get; set; }
    }

    public class ResponseBadgesP119
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
        /// <summary>
        /// Badge data kept as strings exactly as received.
        /// </summary>
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }
    public class ResponseStatusP119
    {
        public int star { get; set; }
        public int difficulty { get; set; }
        public int top_score { get; set; }
    }
    public class ResponsePlanetTopScoreP119
    {
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public int score { get; set; }
    }
    public class ResponseQuestionsP119
    {
        public int id { get; set; }
        /// <summary>
        /// param_1 to param_7 are the equation's symbols in solving order; empty param_6 and
        /// param_7 shrink the board to 6 or 5 pieces in SetUpRealDatabaseQuestion.
        /// </summary>
        public string param_1 { get; set; }
        public string param_2 { get; set; }
        public string param_3 { get; set; }
        public string param_4 { get; set; }
        public string param_5 { get; set; }
        public string param_6 { get; set; }
        public string param_7 { get; set; }
        /// <summary>
        /// Letter code handed to ReturnHexagonArrangement to place the symbols on the board.
        /// </summary>
        public string hexagon_path { get; set; }
        public int difficulty { get; set; }
        public List<QuestionSubjectP119> subject { get; set; }
    }

    public class QuestionSubjectP119
    {
        public string subject_code { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }

    /// <summary>
    /// Request body posted in StartCalculateResult; score, status and badge values are the ToString
    /// of numbers and booleans, so the flags go out as "True" or "False".
    /// </summary>
    public class JsonResultP119
    {
        public string score { get; set; }
        public string status { get; set; }
        public string difficulty { get; set; }
        public JSONP119Badges badges { get; set; }
        public List<AnswerP119> answers { get; set; }
    }
    public class JSONP119Badges
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }

    /// <summary>
    /// For java server response
    /// </summary>
    public class AnswerP119
    {
        /// <summary>
        /// correct is 1 for a right answer and 0 for a wrong one, as set in
        /// StartOreExplosionAnimation.
        /// </summary>
        public int question_id { get; set; }
        public string answer { get; set; }
        public int correct { get; set; }
    }
    
    /// <summary>
    /// Get game question from server
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        // The callback is attached before the request coroutine starts so the response reaches
        // ConvertedReturnGETJSON.
        sr.Callback_GET += ConvertedReturnGETJSON; // important

        // Requested difficulty comes from PlayerPrefs "playerSelectedDiff" and falls back to the
        // text "NULL" when nothing was chosen.
        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL"))); //subject wise is not set up yet

    } // end of GET
    
    /// <summary>
    /// Convert received questions JSON to question list
    /// </summary>
    /// <param name="jsonStr">Json string.</param>
    void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);
        // The whole response is kept in sQuestions; every later method reads questions and planet
        // data from it.
        sQuestions = JsonConvert.DeserializeObject<JsonResponseP119>(jsonStr);
        // The server's difficulty replaces the local one and is saved for this planet.
        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);
      
        if (GameSetting.isOnline())
        {
            // An empty top-score list leaves the world score label as it was.
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                worldScoreLabelObject.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                resultPanel.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        }
        else
        {
            worldScoreLabelObject.GetComponent<UILabel>().text = "Offline";
        }

        // Questions are ready, so loading gives way to the story and tutorial prompt.
        OnStoryPanelAfterGetQuestion();
    }

    /// <summary>
    /// Calculating game result and prepare for playing another game
    /// </summary>
    /// <returns>The calculate result.</returns>
    IEnumerator StartCalculateResult()
    {
        // Flags are set again here because this coroutine is reached from several paths: time out,
        // last question, an accuracy-mode miss, or a jump after feedback.
        isEndGame = true;
        isOffGame = true;
        isGaming = false;

        GetComponent<AudioSource>().Stop();
        musicManagerScriptObject.StopTimeTick();

        // Scoring uses the difficulty of the first question in the list.
        diff = sQuestions.data.questions[0].difficulty.ToString();

        yield return new WaitForSeconds(0.2f);
        if (isDemo == true)
        {
            Debug.Log("calculating score for demo version");
          
            GameResult gr_demo = new GameResult();
            // Fewer than 3 correct answers are scored against a total of 3; otherwise the total is
            // the number answered, so 2 correct gives 2 of 3 while 5 correct after 7 answers
            // (currentQuestionID 8) gives 5 of 7.
            if (userCorrectCount < 3)
            {
                gr_demo = GameUtilZap.calculateGameResult(planetID, diff, userCorrectCount, 3, 180, 60);
            }
            else
            {
                gr_demo = GameUtilZap.calculateGameResult(planetID, diff, userCorrectCount, currentQuestionID - 1, 180, 60);
            }
            print("gr.userScore (no used): " + gr_demo.userScore);

            resultPanel.SetActive(true);  //turn on the resultPanel

            gamePanel.SetActive(false);  //turn off gamePanel

            generalUIPanel.SetActive(false);  //turn off generalUIPanel

            // The demo result page gets the running demoUserScore rather than the computed
            // userScore.
            demoMenuScriptObject.GetComponent<DemoResultPageScript>().setScore(gr_demo.userAccuracy, demoUserScore, gr_demo.rank, gr_demo.isAcquiredSpeedBadge,
                gr_demo.isAcquiredAccuracyBadge);
        }
        else
        {
            Debug.Log("game end and calculating score");
            GameResult gr = new GameResult();
            if (userCorrectCount < 3)
            {
                gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, 3, 180, 60);
            }
            else
            {
                gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, currentQuestionID-1, 180, 60);
            }
            
            print("gr.userScore : " + gr.userScore);
            // Builds the POST body from the computed result and the answers list; the score_mul
            // fields of the badges are not filled.
            JsonResultP119 srlp = new JsonResultP119();
            JSONP119Badges badges = new JSONP119Badges();
            badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
            badges.speed = gr.isAcquiredSpeedBadge.ToString();
            srlp.score = gr.userScore.ToString();
            srlp.status = gr.isPassed.ToString();
            srlp.difficulty = sQuestions.data.status.difficulty.ToString();
            srlp.badges = badges;
            srlp.answers = userAnswerArray;
            string jsonStr = JsonConvert.SerializeObject(srlp);
            ServerRequest sr = new ServerRequest();
            // The POST response is only printed by sr_PostCallBack.
            sr.Callback_POST += sr_PostCallBack;
            StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), jsonStr));

            // The result panel is shown right after the request is started, without waiting for
            // the server's reply.
            resultPanel.SetActive(true);  //turn on the resultPanel

            gamePanel.SetActive(false);  //turn off gamePanel

            generalUIPanel.SetActive(false);  //turn off generalUIPanel
            // The world score passed here is whatever the world score label currently shows, which
            // is "Offline" when there was no connection.
            resultPanel.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge,
                gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr, worldScoreLabelObject.GetComponent<UILabel>().text,
                sQuestions.data.coin_rewards);
        }

    }

    void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }

    /// <summary>
    /// Shows the story and tutorial confirmation panel once the questions are ready.
    /// </summary>
    public void OnStoryPanelAfterGetQuestion()
    {
        // The game panel is shown behind the story and tutorial prompt.
        loadingPanel.SetActive(false);
        gamePanel.SetActive(true);

        if (isHexcavationBasic_119)
        {
            if (isDemo == false)
            {
                // The basic planet only fills the story label outside demo mode, while the multi
                // planet always does.
                storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray119);
            }
        }
        else if (isHexcavationMulti_109)
        {
            storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray109);
        }

        tutorialConfirmationPanel.SetActive(true);
        // The board and all decorations stay hidden until the first question transition shows
        // them.
        TurnOffDecorationPieces();
    }
    #endregion For Question and Game Result



    #region For Tutorial and Set Up



    /// <summary>
    /// Setup a tutorial question panel; 1+2+3=6 with
    /// assinging the required number to the certain pieces that one by one can follow and reach to assigned equation.
    /// </summary>
    void SetUpInteractiveTutorialQuestion()
    {
        Debug.Log("set up tutorial question: 1+2+3=6");
        // Every piece is shown and blanked first, since a previous question may have hidden some.
        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesArray[i].SetActive(true);
            hexagonPiecesArray[i].GetComponentInChildren<UILabel>().text = string.Empty;
        }
        Debug.Log("set up 7 pieces");
        // Path code "a" places 1, +, 2, +, 3, =, 6 on pieces 1, 2, 3, 4, 7, 6, 5 in that order.
        totalPiecesAvailable = 7;
        generatedArrangementArray = new int[7];
        generatedArrangementArray = ReturnHexagonArrangement("a");
        hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = "1";
        hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = "+";
        hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = "2";
        hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = "+";
        hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = "3";
        hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text = "=";
        hexagonPiecesArray[generatedArrangementArray[6] - 1].GetComponentInChildren<UILabel>().text = "6";
        // Reset comes after totalPiecesAvailable is set so userEquationArray gets seven slots.
        ResetAnswerEquation();
        EnableHexagonPieces();
        isGaming = true;
        isOffGame = false;
        // The tutorial question takes input but runs no timer.
        isCountingTimer = false;
    }

    /// <summary>
    /// Setups the question before game starts with assigned code
    /// </summary>
    public void SetUpQuestion()
    {
        //if the players player's all the stored questions, the game ends.
        if (currentQuestionID >= sQuestions.data.questions.Count)
        {          
            // With 11 questions in the list, for example, this is reached once index 10 has been
            // answered and currentQuestionID is 11.
            Debug.Log("Not more set up question"); //show game is end
            StartCoroutine(StartCalculateResult());
            return;
         }

        Debug.Log("question ID: " + currentQuestionID + ", path code: " + sQuestions.data.questions[currentQuestionID].hexagon_path);
        Debug.Log("difficulty: " + sQuestions.data.questions[currentQuestionID].difficulty + ", current question ID: " + currentQuestionID);
        Debug.Log("equation: " + sQuestions.data.questions[currentQuestionID].param_1 + sQuestions.data.questions[currentQuestionID].param_2 + sQuestions.data.questions[currentQuestionID].param_3 + sQuestions.data.questions[currentQuestionID].param_4 + sQuestions.data.questions[currentQuestionID].param_5 + sQuestions.data.questions[currentQuestionID].param_6 + sQuestions.data.questions[currentQuestionID].param_7);
        // All seven pieces are reactivated and blanked because a previous 5- or 6-piece question
        // may have hidden one or two.
        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesArray[i].SetActive(true);
            hexagonPiecesArray[i].GetComponentInChildren<UILabel>().text = string.Empty;
        }
        // This order matters: SetUpRealDatabaseQuestion sets totalPiecesAvailable before
        // ResetAnswerEquation sizes userEquationArray from it.
        SetUpRealDatabaseQuestion();
        ResetAnswerEquation();
        EnableHexagonPieces();
        // The count label shows correct answers so far, not the question number.
        questionCountLabelObject.GetComponent<UILabel>().text = userCorrectCount.ToString();
        // Question id followed by its path letter, for example an id of 42 with path "c" shows
        // "42c".
        questionIDLabelObject.GetComponent<UILabel>().text =  sQuestions.data.questions[currentQuestionID].id.ToString() + sQuestions.data.questions[currentQuestionID].hexagon_path;
        // Each question starts a fresh 10-second window for the demo time bonus; the round
        // countdown keeps running independently.
        usedTimePerQuestion = 10f;
        isGaming = true;
        isOffGame = false;
        isCountingTimer = true;
        musicManagerScriptObject.PlayTimeTickAudio();
    }

    /// <summary>
    /// Setups the real database question.
    /// where shows available pieces and the equation that user has to solve.
    /// </summary>
    public void SetUpRealDatabaseQuestion()
    {
        //if user have to use 7 pieces.
        if (sQuestions.data.questions[currentQuestionID].param_6 != string.Empty && sQuestions.data.questions[currentQuestionID].param_7 != string.Empty)
        {
            // Each symbol goes to the piece whose ID sits at the same position in the path array,
            // minus one to get the index; with path "b" param_4 lands on piece 5, index 4.
            Debug.Log("set up 7 pieces");
            totalPiecesAvailable = 7;
            // The new array is replaced at once by the one ReturnHexagonArrangement returns.
            generatedArrangementArray = new int[7];
            generatedArrangementArray = ReturnHexagonArrangement(sQuestions.data.questions[currentQuestionID].hexagon_path);
            hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_1;
            hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_2;
            hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_3;
            hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_4;
            hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_5;
            hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_6;
            hexagonPiecesArray[generatedArrangementArray[6] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_7;
            Debug.Log("after set up : " + hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text +
                          hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text +
                          hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text +
                          hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text +
                          hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text +
                          hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text +
                          hexagonPiecesArray[generatedArrangementArray[6] - 1].GetComponentInChildren<UILabel>().text);
        }
        //if user have to use 5 pieces.
        else if (sQuestions.data.questions[currentQuestionID].param_6 == string.Empty && sQuestions.data.questions[currentQuestionID].param_7 == string.Empty)
        {
            // With five symbols the last two pieces of the path are hidden; since consecutive path
            // pieces are always adjacent, the first five still form a complete drag route.
            Debug.Log("set up 5 pieces");
            totalPiecesAvailable = 5;
            generatedArrangementArray = new int[7];
            generatedArrangementArray = ReturnHexagonArrangement(sQuestions.data.questions[currentQuestionID].hexagon_path);
            hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_1;
            hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_2;
            hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_3;
            hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_4;
            hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text = sQuestions.data.questions[currentQuestionID].param_5;
            hexagonPiecesArray[generatedArrangementArray[5] - 1].SetActive(false);
            hexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);
            Debug.Log("after set up : " + hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text +
                          hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text +
                          hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text +
                          hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text +
                          hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text);
        }
        //if user have to use 6 pieces.
        else if (sQuestions.data.questions[currentQuestionID].param_6 != string.Empty && sQuestions.data.questions[currentQuestionID].param_7 == string.Empty)
        {
            // With six symbols only the seventh path position is hidden.
            Debug.Log("set up 6 pieces");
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
            Debug.Log("after set up : " + hexagonPiecesArray[generatedArrangementArray[0] - 1].GetComponentInChildren<UILabel>().text +
                          hexagonPiecesArray[generatedArrangementArray[1] - 1].GetComponentInChildren<UILabel>().text +
                          hexagonPiecesArray[generatedArrangementArray[2] - 1].GetComponentInChildren<UILabel>().text +
                          hexagonPiecesArray[generatedArrangementArray[3] - 1].GetComponentInChildren<UILabel>().text +
                          hexagonPiecesArray[generatedArrangementArray[4] - 1].GetComponentInChildren<UILabel>().text +
                          hexagonPiecesArray[generatedArrangementArray[5] - 1].GetComponentInChildren<UILabel>().text);
        }

    }

    /// <summary>
    /// This function will be called after user touches on any piece.
    /// It will try to register the piece into the list where list will
    /// be used to form user equation.
    /// </summary>
    /// <param name="in_piece">Touched hexagon pieces</param>
    public void RegisterNewPiece(GameObject in_piece)
    {
        //if the assigned piece has not been touched by user yet
        if (in_piece.GetComponent<P08_HexagonPieces>().currentStatus == P08_HexagonPieces.pieceStatus.DESELECTED)
        {
            //if the list(path) is not empty
            if (registeredPieceList.Count > 0)
            {
                //only registered new piece that can link from its previous piece. avoid intersetion
                int previousPieceID = registeredPieceList[registeredPieceList.Count - 1].GetComponent<P08_HexagonPieces>().piecesID;
                // A new piece joins only if it is adjacent to the current tail of the path per
                // CheckIsLinkable.
                int nextPieceID = in_piece.GetComponent<P08_HexagonPieces>().piecesID;
                if (CheckIsLinkable(previousPieceID, nextPieceID) == true)
                {
                    registeredPieceList.Add(in_piece);

                    in_piece.GetComponent<P08_HexagonPieces>().SetIsRegisteredObject(true);

                    // The sound gets the step index and whether this piece completes the path.
                    if (userEquationIndex + 1 == totalPiecesAvailable)
                    {
                        musicManagerScriptObject.PlayHexagonPiecesSound(userEquationIndex, true);
                    }
                    else
                    {
                        musicManagerScriptObject.PlayHexagonPiecesSound(userEquationIndex, false);
                    }

                    // The value is written at the current index before the index is advanced, so
                    // index and path length stay equal.
                    userEquationArray[userEquationIndex] = in_piece.GetComponent<P08_HexagonPieces>().piecesValue;
                    ActivateAndDeactivateParticularLinkLine(previousPieceID, nextPieceID, true);

                    userEquationIndex++;
                }
                //if not linkable, reset the answer equation to the very start
                else if (CheckIsLinkable(previousPieceID, nextPieceID) == false)
                {
                    // Moving onto a non-adjacent piece drops the whole path, not just the last
                    // step.
                    Debug.Log("not linkable!!");
                    ResetAnswerEquation();
                }
            }
            //if the list(path) is empty
            else if (registeredPieceList.Count == 0)
            {
                // The first piece of a path can be any visible piece.
                registeredPieceList.Add(in_piece);
                in_piece.GetComponent<P08_HexagonPieces>().SetIsRegisteredObject(true);
                musicManagerScriptObject.PlayHexagonPiecesSound(userEquationIndex, false);
                userEquationArray[userEquationIndex] = in_piece.GetComponent<P08_HexagonPieces>().piecesValue;
                userEquationIndex++;
            }
        }//end of the assigned piece has not been touched by user yet
        //if the assigned piece has already been selected, remove it from the list to give a chance to
        //correct the path
        else if(in_piece.GetComponent<P08_HexagonPieces>().currentStatus == P08_HexagonPieces.pieceStatus.SELECTED)
        {
            // Touching an already selected piece only has an effect when it is the second-to-last
            // one, which undoes the last step: path 1-3-7 becomes 1-3 when piece 3 is touched
            // again, the 3-7 line goes off and the index drops to 2.
            if(registeredPieceList.Count > 1)
            {
                if (in_piece.name == registeredPieceList[registeredPieceList.Count - 2].name)
                {
                    //only registered new piece that can link from its previous piece. avoid intersetion
                    //will deactivate linkline between the last piece and second last piece in the list
                    int nowLastPieceID = registeredPieceList[registeredPieceList.Count - 1].GetComponent<P08_HexagonPieces>().piecesID;
                    int secondLastPieceID = registeredPieceList[registeredPieceList.Count - 2].GetComponent<P08_HexagonPieces>().piecesID;
                    registeredPieceList[registeredPieceList.Count - 1].GetComponent<P08_HexagonPieces>().SetIsRegisteredObject(false);
                    ActivateAndDeactivateParticularLinkLine(nowLastPieceID, secondLastPieceID, false);
                    // The removed element is always the tail; a piece cannot appear twice because
                    // only deselected pieces are ever added.
                    registeredPieceList.Remove(registeredPieceList[registeredPieceList.Count - 1]);
                    // Resyncing the index to the list length keeps the next write in
                    // userEquationArray at the right slot.
                    userEquationIndex = registeredPieceList.Count;
                }
            }
        }
        //assinging all the values of registered pieces
        currentUserEquationString = string.Empty;
        // The label is rebuilt from the whole path on every call, so it stays right after both
        // additions and backtracks.
        for (int i = 0; i < registeredPieceList.Count; i++)
        {
            currentUserEquationString += registeredPieceList[i].GetComponent<P08_HexagonPieces>().piecesValue;
        }
        userEquationLabelObject.GetComponent<UILabel>().text = currentUserEquationString;

        //when the first piece is registered, equation label parent object has to appear on the screen
        if(registeredPieceList.Count != 0  && registeredPieceList.Count == 1)
        {
            // The label parent fades in only when the path has exactly one piece, that is on the
            // first piece of a new path.
            TweenAlpha.Begin(userEquationLabelParent, 0.2f, 0.9f, 0f);
        }
    }//end of register new piece

    /// <summary>
    /// Resets the user's fromed equation to the very first state of enquation.
    /// </summary>
    public void ResetAnswerEquation()
    {
        // Clears lines, path, index and label, and resets every piece's colour and registration.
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
        // Sized from totalPiecesAvailable, so that value must already be set for the current
        // question when this runs.
        userEquationArray = new string[totalPiecesAvailable];
    }

    /// <summary>
    /// Check the single character piece. Is current user equation able to form a valid Math.
    /// </summary>
    public void FormingUserEquation()
    {
        Debug.Log("used time: " + usedTimePerQuestion);
        // The remaining per-question time is logged and stored at every check, tutorial included.
        usedTimePerQuestionList.Add(usedTimePerQuestion);
        DeactiveLinkLine();

        double leftSide;
        double rightSide;

        // The equation is split at "=": part 0 is the left side and part 1 the right side.
        String[] subStrArr = currentUserEquationString.Split('=');

        // A side that starts or ends with +, - or x, or contains ++, --, +- or -+, is marked wrong
        // without evaluation; for example "+3=3" and "3=3-" are rejected.
        if (subStrArr[0].StartsWith("+") || subStrArr[0].StartsWith("-") || subStrArr[0].StartsWith("x")  ||
            subStrArr[0].EndsWith("+") || subStrArr[0].EndsWith("-") || subStrArr[0].EndsWith("x") ||
            subStrArr[1].StartsWith("+") || subStrArr[1].StartsWith("-") || subStrArr[1].StartsWith("x")  ||
            subStrArr[1].EndsWith("+") || subStrArr[1].EndsWith("-") || subStrArr[1].EndsWith("x") ||
            subStrArr[0].Contains("++") || subStrArr[1].Contains("++") || subStrArr[0].Contains("--") || subStrArr[1].Contains("--") ||
            subStrArr[0].Contains("+-") || subStrArr[1].Contains("+-") || subStrArr[0].Contains("-+") || subStrArr[1].Contains("-+")
           )
        {
            Debug.Log("Wrong!!");
            AnswerChecked(false);
        }
        else
        {
            // Both sides go through Evaluate; "1+2+3=6" gives 6 on the left and 6 on the right,
            // which is correct.
            leftSide = Evaluate(subStrArr[0]);
            rightSide = Evaluate(subStrArr[1]);
            Debug.Log("Left side: " + leftSide + ", Right side: " + rightSide);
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
    /// Evaluate a string mathematic expression.
    /// </summary>
    /// <param name="expression">Expression to be evaluated?</param>
    /// <returns></returns>
    public static double Evaluate(string expression)
    {
        // An empty one-element document exists only to supply an XPathNavigator whose Evaluate
        // does the arithmetic.
        XPathDocument xpdoc = new XPathDocument(new StringReader("<r/>"));
        XPathNavigator nav = xpdoc.CreateNavigator();
        // The "x" tile is the multiplication sign (as FormingUserEquation's checks treat it): XPath reads it as *.
        string str = expression.Replace("x", "*").Replace("X", "*");
        // Spaces go around +, - and * so XPath reads them as operators; "12x3-4" becomes "12 * 3 -
        // 4".
        str = new System.Text.RegularExpressions.Regex(@"([\+\-\*])").Replace(str, " ${1} ");
        // XPath writes division as div and remainder as mod.
        str = str.Replace("/", " div ").Replace("%", " mod ");

        try
        {
            // number() makes XPath return a double, so "12 * 3 - 4" yields 32; an expression XPath
            // cannot parse throws and becomes NaN.
            return (double)nav.Evaluate("number(" + str + ")");
        }
        catch (System.Exception)
        {
            return double.NaN;
        }
    }

    /// <summary>
    /// Disables the hexagonal pieces for preventing user to register any other pieces while current equation is be validated.
    /// </summary>
    public void DisableHexagonPieces()
    {
        // With colliders off the pieces get no touches, so nothing can join the path while the
        // answer is checked or animated.
        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesArray[i].GetComponent<BoxCollider2D>().enabled = false;
        }
    }
    /// <summary>
    /// Enables the hexagon pieces.
    /// </summary>
    public void EnableHexagonPieces()
    {
        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesArray[i].GetComponent<BoxCollider2D>().enabled = true;
        }
    }





    /// <summary>
    /// Deactives the link line.
    /// </summary>
    public void DeactiveLinkLine()
    {
        // Turns off all twelve lines at once, on reset and when a finished equation is checked.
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
    /// Activates or deactivates particular link line that are linked to assigned previous and new pieces.
    /// </summary>
    /// <param name="in_previousID">In_previous I.</param>
    /// <param name="in_newID">In_new I.</param>
    /// <param name="in_isActivate">If set to <c>true</c> in_is activate.</param>
    public void ActivateAndDeactivateParticularLinkLine(int in_previousID, int in_newID, bool in_isActivate)
    {
        if (in_isActivate == true)
        {
            // Each pair matches in either order, and a pair that is not adjacent matches nothing,
            // so no line changes.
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
        else if (in_isActivate == false)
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
    /// Initiate start animation when the equation has been finished checking and result is shown.
    /// </summary>
    /// <param name="in_isCorrect">If set to <c>true</c> in_is correct.</param>
    private void AnswerChecked(bool in_isCorrect)
    {
        // Tutorial answers get their own feedback and are not recorded or scored.
        if (isInteractiveTutorial == false)
        {
            StartCoroutine(StartOreExplosionAnimation(in_isCorrect));
        }
        else //if the player is playing the tutorial game
        {
            StartCoroutine(StartTutorialFeedbackAnimation(in_isCorrect));            
        }
    }

    private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
    {
        // Both highlight objects are switched together, off in Start and on for the interactive
        // tutorial.
        tutorialObjectsScript.optionHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.extraHighlightObject.SetActive(in_isOnOff);
    }
    //Demo
    public void SetUpNewGameTime(float in_gameTime)
    {
        // The value is stored as text, as the demo menu stores it and Start reads it with GetString.
        PlayerPrefs.SetString("DemoGameTime", in_gameTime.ToString());
    }
    #endregion For Tutorial and Set Up


    #region Set Up Question and Math Related

    /// <summary>
    /// Generates the seven pieces of hexagon array with the assigned location of each pieces.
    /// </summary>
    /// <returns>The seven pieces hexagon array.</returns>
    /// <param name="in_num1">In_num1.</param>
    /// <param name="in_num2">In_num2.</param>
    /// <param name="in_num3">In_num3.</param>
    /// <param name="in_num4">In_num4.</param>
    /// <param name="in_num5">In_num5.</param>
    /// <param name="in_num6">In_num6.</param>
    /// <param name="in_num7">In_num7.</param>
    public int[] GenerateSevenPiecesHexagonArray(int in_num1, int in_num2, int in_num3, int in_num4, int in_num5, int in_num6, int in_num7)
    {
        // Copies the seven IDs into a new array in argument order.
        int[] returnArr = new int[7];
        returnArr[0] = in_num1;
        returnArr[1] = in_num2;
        returnArr[2] = in_num3;
        returnArr[3] = in_num4;
        returnArr[4] = in_num5;
        returnArr[5] = in_num6;
        returnArr[6] = in_num7;
        return returnArr;
    }
    /// <summary>
    /// Returns the correct arrangement of hexagon according to desginated code.
    /// </summary>
    /// <returns>The hexagon arrangement.</returns>
    /// <param name="in_code">In_code.</param>
    public int[] ReturnHexagonArrangement(string in_code)
    {
        // Each of the sixteen codes starts at piece 1 and every neighbouring pair in it passes
        // CheckIsLinkable, so reading the symbols in equation order always traces a legal drag
        // path; for example "h" walks 1, 3, 2, 5, 6, 7, 4.
        int[] returnArr = new int[7];

        switch (in_code)
        {
            case "a":
                returnArr = GenerateSevenPiecesHexagonArray(1, 2, 3, 4, 7, 6, 5);
                break;
            case "b":
                returnArr = GenerateSevenPiecesHexagonArray(1, 2, 3, 5, 6, 7, 4);
                break;
            case "c":
                returnArr = GenerateSevenPiecesHexagonArray(1, 2, 5, 3, 4, 7, 6);
                break;
            case "d":
                returnArr = GenerateSevenPiecesHexagonArray(1, 2, 5, 3, 6, 7, 4);
                break;
            case "e":
                returnArr = GenerateSevenPiecesHexagonArray(1, 2, 5, 6, 3, 4, 7);
                break;
            case "f":
                returnArr = GenerateSevenPiecesHexagonArray(1, 2, 5, 6, 7, 3, 4);
                break;
            case "g":
                returnArr = GenerateSevenPiecesHexagonArray(1, 2, 5, 6, 7, 4, 3);
                break;
            case "h":
                returnArr = GenerateSevenPiecesHexagonArray(1, 3, 2, 5, 6, 7, 4);
                break;
            case "i":
                returnArr = GenerateSevenPiecesHexagonArray(1, 3, 4, 7, 6, 5, 2);
                break;
            case "j":
                returnArr = GenerateSevenPiecesHexagonArray(1, 4, 3, 2, 5, 6, 7);
                break;
            case "k":
                returnArr = GenerateSevenPiecesHexagonArray(1, 4, 3, 7, 6, 5, 2);
                break;
            case "l":
                returnArr = GenerateSevenPiecesHexagonArray(1, 4, 7, 3, 2, 5, 6);
                break;
            case "m":
                returnArr = GenerateSevenPiecesHexagonArray(1, 4, 7, 3, 6, 5, 2);
                break;
            case "n":
                returnArr = GenerateSevenPiecesHexagonArray(1, 4, 7, 6, 3, 2, 5);
                break;
            case "o":
                returnArr = GenerateSevenPiecesHexagonArray(1, 4, 7, 6, 5, 2, 3);
                break;
            case "p":
                returnArr = GenerateSevenPiecesHexagonArray(1, 4, 7, 6, 5, 3, 2);
                break;
            default:
                // An unknown code only logs and returns the array as first created here.
                Debug.Log("Error in hexagon arrangement code!!");
                break;
        }
        return returnArr;
    }



    /// <summary>
    /// Checks if the new registering piece is linkable with its previous
    /// piece by making sure the new piece is not intersect with another thrid one or itself.
    /// </summary>
    /// <returns><c>true</c>, if is linkable was checked, <c>false</c> otherwise.</returns>
    /// <param name="in_previousID">Previous piece ID</param>
    /// <param name="in_newID">New piece ID</param>
    public bool CheckIsLinkable(int in_previousID, int in_newID)
    {
        // Adjacency of the seven-piece board: piece 3 touches all six others, and the outer ring
        // runs 1-2-5-6-7-4-1; the relation is symmetric, and a piece is never linkable to itself,
        // so 2 to 4 or 3 to 3 returns false.
        bool returnBool = false;
        if (in_previousID == 1)
        {
            if (in_newID == 2 || in_newID == 3 || in_newID == 4)
            {
                returnBool = true;
            }
        }
        if (in_previousID == 2)
        {
            if (in_newID == 1 || in_newID == 3 || in_newID == 5)
            {
                returnBool = true;
            }
        }
        if (in_previousID == 3)
        {
            if (in_newID == 1 || in_newID == 2 || in_newID == 4 || in_newID == 5 || in_newID == 6 || in_newID == 7)
            {
                returnBool = true;
            }
        }
        if (in_previousID == 4)
        {
            if (in_newID == 1 || in_newID == 3 || in_newID == 7)
            {
                returnBool = true;
            }
        }
        if (in_previousID == 5)
        {
            if (in_newID == 2 || in_newID == 3 || in_newID == 6)
            {
                returnBool = true;
            }
        }
        if (in_previousID == 6)
        {
            if (in_newID == 5 || in_newID == 3 || in_newID == 7)
            {
                returnBool = true;
            }
        }
        if (in_previousID == 7)
        {
            if (in_newID == 4 || in_newID == 3 || in_newID == 6)
            {
                returnBool = true;
            }
        }
        return returnBool;
    }

    /// <summary>
    /// Places the fossile pieces at a random arrangement of their initial positions and fades them in.
    /// </summary>
    public void RandomArrangementOfFossile()
    {
        // Unity's integer Random.Range excludes its upper bound, so this yields 1 to 5.
        int randomArrangement = UnityEngine.Random.Range(1, 6);
        int[] arrangementArr = new int[fossilePieces.Length];

        switch (randomArrangement)
        {
            case 1:
                arrangementArr = ReturnFossileArrangmentArray(3, 4, 5, 0, 1, 2);
                break;
            case 2:
                arrangementArr = ReturnFossileArrangmentArray(0, 1, 2, 3, 4, 5);
                break;
            case 3:
                arrangementArr = ReturnFossileArrangmentArray(5, 4, 3, 2, 1, 0);
                break;
            case 4:
                arrangementArr = ReturnFossileArrangmentArray(4, 2, 1, 0, 5, 3);
                break;
            case 5:
                arrangementArr = ReturnFossileArrangmentArray(1, 3, 5, 0, 2, 4);
                break;
            default:
                arrangementArr = ReturnFossileArrangmentArray(5, 2, 0, 1, 3, 4);
                break;
        }

        for (int i = 0; i < fossilePieces.Length; i++)
        {
            fossilePieces[i].SetActive(true);
            // Piece i moves to the saved position numbered arrangementArr[i]; every arrangement is
            // a permutation of 0 to 5, so no two fossils share a spot, and in case 3 piece 0 takes
            // the spot saved from piece 5.
            fossilePieces[i].transform.localPosition = fossilePiecesVectorArray[arrangementArr[i]];
            // Fades in from the zero alpha set by TurnOffDecorationPieces.
            TweenAlpha.Begin(fossilePieces[i], 0.5f, 1f, 0);
        }
    }

    /// <summary>
    /// Returns the fossile arrangement array.
    /// </summary>
    public int[] ReturnFossileArrangmentArray(int in_num1, int in_num2, int in_num3, int in_num4, int in_num5, int in_num6)
    {
        // Array length follows fossilePieces.Length, so it holds the six given indices only while
        // there are six fossils.
        int[] returnArr = new int[fossilePieces.Length];
        returnArr[0] = in_num1;
        returnArr[1] = in_num2;
        returnArr[2] = in_num3;
        returnArr[3] = in_num4;
        returnArr[4] = in_num5;
        returnArr[5] = in_num6;
        return returnArr;
    }

    /// <summary>
    /// Places the stone pieces at a random arrangement of their initial positions and fades them in.
    /// </summary>
    public void RandomArrangementOfStone()
    {
        // Same scheme as the fossils: a value from 1 to 5 picks one of the fixed permutations.
        int randomArrangement = UnityEngine.Random.Range(1, 6);
        int[] arrangementArr = new int[stonePieces.Length];

        switch (randomArrangement)
        {
            case 1:
                arrangementArr = ReturnStoneArrangmentArray(3, 4, 5, 0, 1, 2, 7, 6);
                break;
            case 2:
                arrangementArr = ReturnStoneArrangmentArray(0, 1, 2, 6, 3, 7, 4, 5);
                break;
            case 3:
                arrangementArr = ReturnStoneArrangmentArray(5, 6, 4, 3, 2, 7, 1, 0);
                break;
            case 4:
                arrangementArr = ReturnStoneArrangmentArray(4, 2, 1, 6, 0, 7, 5, 3);
                break;
            case 5:
                arrangementArr = ReturnStoneArrangmentArray(7, 6, 1, 3, 5, 0, 2, 4);
                break;
            default:
                arrangementArr = ReturnStoneArrangmentArray(5, 7, 2, 0, 1, 3, 6, 4);
                break;
        }

        for (int i = 0; i < stonePieces.Length; i++)
        {
            stonePieces[i].SetActive(true);
            // Each arrangement is a permutation of 0 to 7, so every stone takes a distinct saved
            // spot from stonePiecesVectorArray.
            stonePieces[i].transform.localPosition = stonePiecesVectorArray[arrangementArr[i]];
            TweenAlpha.Begin(stonePieces[i], 0.5f, 1f, 0);
        }
    }

    /// <summary>
    /// Returns the stone arrangement array.
    /// </summary>
    public int[] ReturnStoneArrangmentArray(int in_num1, int in_num2, int in_num3, int in_num4, int in_num5, int in_num6, int in_num7, int in_num8)
    {
        // Array length follows stonePieces.Length, matching the eight indices passed in.
        int[] returnArr = new int[stonePieces.Length];
        returnArr[0] = in_num1;
        returnArr[1] = in_num2;
        returnArr[2] = in_num3;
        returnArr[3] = in_num4;
        returnArr[4] = in_num5;
        returnArr[5] = in_num6;
        returnArr[6] = in_num7;
        returnArr[7] = in_num8;
        return returnArr;
    }

    /// <summary>
    /// Turns the off decoration pieces.
    /// </summary>
    public void TurnOffDecorationPieces()
    {
        // Hides the hexagon pieces as well as the decorations, and zeroes the sprite alphas so the
        // next fade-ins start from invisible.
        for(int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesArray[i].SetActive(false);
        }

        for (int j = 0; j < fossilePieces.Length; j++)
        {
            fossilePieces[j].GetComponent<UI2DSprite>().alpha = 0;
            fossilePieces[j].SetActive(false);
        }

        for (int j = 0; j < stonePieces.Length; j++)
        {
            stonePieces[j].GetComponent<UI2DSprite>().alpha = 0;
            stonePieces[j].SetActive(false);
        }

        for (int j = 0; j < smallStonePieces.Length; j++)
        {
            smallStonePieces[j].GetComponent<UI2DSprite>().alpha = 0;
            smallStonePieces[j].SetActive(false);
        }

        for (int j = 0; j < amberOrePieces.Length; j++)
        {
            amberOrePieces[j].GetComponent<UI2DSprite>().alpha = 0;
            amberOrePieces[j].SetActive(false);
        }

        for (int j = 0; j < amberPieces.Length; j++)
        {
            amberPieces[j].GetComponent<UI2DSprite>().alpha = 0;
            amberPieces[j].SetActive(false);
        }

        for (int j = 0; j < lightRayPieces.Length; j++)
        {
            lightRayPieces[j].GetComponent<UI2DSprite>().alpha = 0;
            lightRayPieces[j].SetActive(false);
        }

        // Stops the light ray spin started by a correct answer.
        isRotatingLightRay = false;
    }
    #endregion Set Up Question and Set Up Hexagon Puzzle



    #region For Animation

    /// <summary>
    /// Starts the tutorial animation and game.
    /// (conversation before game starts between scientist and player) (old version)
    /// </summary>
    IEnumerator StartTutorialAnimation()
    {
        Debug.Log("start tutorial animation!!");
        // Placeholder text, replaced by the localized strings below.
        string localizedText = "text~~";

        tutorialPanel.SetActive(true); //turn on the tutorial panel

        tutorialHandSpriteObject.GetComponent<TweenAlpha>().enabled = true;

        // ScriptLocalization.Get looks up the localized text for each tutorial line.
        localizedText = ScriptLocalization.Get("In 1 minute");
        Debug.Log("localizedText : " + localizedText);
        tutorialLabelObject.GetComponent<UILabel>().text = localizedText; //text set up
        Debug.Log("ready start hand movement!!");
        // Time scale is set to normal speed before the WaitForSeconds steps, which run in scaled
        // time.
        Time.timeScale = 1.0f; //start tutorial
        yield return new WaitForSeconds(3);
        Debug.Log("start hand movement!!");
        tutorialHandSpriteObject.GetComponent<TweenAlpha>().enabled = false;
        tutorialHandSpriteObject.GetComponent<UI2DSprite>().alpha = 1f;
        // The hand then moves over the tutorial pieces in the order 0, 1, 2, 3, 6, 5, 4 while the
        // label grows to "1+2+2=5", greying each piece it leaves.
        TweenPosition.Begin(tutorialHandSpriteObject, 1f, tutorialPiecesObject[0].transform.localPosition);
        localizedText = ScriptLocalization.Get("Form the correct equation");
        Debug.Log("localizedText : " + localizedText);
        tutorialLabelObject.GetComponent<UILabel>().text = localizedText; //text set up
        yield return new WaitForSeconds(1);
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
        yield return new WaitForSeconds(5);
        Debug.Log("end hand animation!!");
        tutorialPanel.SetActive(false); //turn off the tutorial panel
        gamePanel.SetActive(true);
        // Clears the end flag so the transition below deals the first question.
        isEndGame = false;
        StartCoroutine(StartQuestionTransitionAnimation());

    } //end of start tutorial animation


    /// <summary>
    /// Starts the interactive tutorial animation.
    /// (new version)
    /// </summary>
    IEnumerator StartInteractiveTutorialAnimation()
    {
        // The highlights and prompt come first, then the question is dealt after a 0.1 s wait.
        OnOffAllInteractiveTutorialObjects(true);
        tutorialObjectsScript.SetupTutorialLabelPanel();
        tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
        yield return new WaitForSeconds(0.1f); 
        SetUpInteractiveTutorialQuestion();
    }


    string tutorialText1 = "Drag to form the correct equation.";
    string tutorialWrongFeedbackString = "That's not right. Try again.";

    string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";
    IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect)
    {
        if(in_isCorrect == true)
        {

            // A correct tutorial answer removes the highlights; demo mode goes straight to the
            // ready panel, otherwise the continue panel waits for OnClickContinueGameButton.
            OnOffAllInteractiveTutorialObjects(false);
            if (isDemo == true)
            {
                tutorialObjectsScript.OffInteractiveTutorialMainPanel();
                isInteractiveTutorial = false;
                StartCoroutine(UpReadyPanelAnimation());
            }
            else
            {
                tutorialObjectsScript.SetupContinueGameLabelPanel(tutorialCorrectFeedbackString);
            }
            musicManagerScriptObject.PlayPFeedbackAudio();
            yield return new WaitForSeconds(0.1f);

        }
        else
        {
            // A wrong tutorial answer shows the retry text, deals the same question again after 1
            // s and restores the original prompt 2 s later.
            tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialWrongFeedbackString);
            musicManagerScriptObject.PlayNFeedbackAudio();
            yield return new WaitForSeconds(1f);
            SetUpInteractiveTutorialQuestion();
            yield return new WaitForSeconds(2f);
            tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
        }
    }

    /// <summary>
    /// Starts the question transition animation.
    /// play after continue from result screen
    /// </summary>
    IEnumerator StartQuestionTransitionAnimation()
    {
        Debug.Log("Start background transition!!");
        // The board and decorations are cleared before the background jumps to a random offset
        // within ±1500 horizontally and ±1200 vertically.
        TurnOffDecorationPieces();
        TweenAlpha.Begin(userEquationLabelParent, 0.1f, 0f, 0f);
        float newBackgroundPosX = UnityEngine.Random.Range(-1500f, 1500f);
        float newBackgroundPosY = UnityEngine.Random.Range(-1200f, 1200f);       
        TweenPosition.Begin(backgroundEarth, 0.1f, new Vector3(newBackgroundPosX, newBackgroundPosY, 0));

        yield return new WaitForSeconds(0.3f); 

        RandomArrangementOfFossile();
        RandomArrangementOfStone();

        // Integer Range(0, 3) picks one of the three ore pieces, 0 to 2.
        int randomOre = UnityEngine.Random.Range(0,3);
        amberOrePieces[randomOre].SetActive(true);
        TweenAlpha.Begin(amberOrePieces[randomOre], 0.3f, 1f, 0);

        yield return new WaitForSeconds(0.4f);

        // After an end of round no further question is dealt.
        if (isEndGame == false)
        {
            Debug.Log("ready next question");
            SetUpQuestion();
        }

    } //end of start transition

    /// <summary>
    /// Starts the ore explosion animation.
    /// </summary>
    /// <returns>The ore explosion animation.</returns>
    /// <param name="in_isCorrect">If set to <c>true</c> in_is correct.</param>
    IEnumerator StartOreExplosionAnimation(bool in_isCorrect)
    {
        // Marks the feedback as running so a time out in FixedUpdate defers the result to this
        // coroutine.
        isRunningFeedbackAnimation = true;

        // Filled in over the animation and appended to userAnswerArray near the end.
        AnswerP119 userAnswer = new AnswerP119();

        Debug.Log("Inside start ore explosion animation");

        //turn off hexagonPieces
        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            // Pieces are hidden for the animation; SetUpQuestion shows them again for the next
            // question.
            hexagonPiecesArray[i].SetActive(false);
        }

        lightRayPieces[0].SetActive(true);
        TweenAlpha.Begin(lightRayPieces[0], 0.3f, 1f, 0);
        yield return new WaitForSeconds(0.4f);

        Debug.Log("start explosion sound and small stone come out");


        musicManagerScriptObject.PlayRockExplosionAudio();

        //turn off amber ore pieces
        for (int i = 0; i < amberOrePieces.Length; i++)
        {
            amberOrePieces[i].GetComponent<UI2DSprite>().alpha = 0;
            amberOrePieces[i].SetActive(false);
        }

        TweenAlpha.Begin(lightRayPieces[0], 0.2f, 0.5f, 0);

        // Small stones restart at the centre and burst to random spots: up-right, up-left and
        // downward.
        for (int i = 0; i < smallStonePieces.Length; i++)
        {
            smallStonePieces[i].SetActive(true);
            smallStonePieces[i].transform.localPosition = Vector3.zero;
            TweenAlpha.Begin(smallStonePieces[i], 0.1f, 1f, 0);
        }
        TweenPosition.Begin(smallStonePieces[0], 0.1f, new Vector3(UnityEngine.Random.Range(250f, 350f), UnityEngine.Random.Range(250f, 350f), 0));
        TweenPosition.Begin(smallStonePieces[1], 0.1f, new Vector3(UnityEngine.Random.Range(-350f, -250f), UnityEngine.Random.Range(250f, 350f), 0));
        TweenPosition.Begin(smallStonePieces[2], 0.1f, new Vector3(UnityEngine.Random.Range(-300f, 450f), UnityEngine.Random.Range(-450f, -250f), 0));

        //correct animation
        if (in_isCorrect == true)
        {
            Debug.Log("show correct feedback");
            // Ray 0 is already showing from the explosion, so the loop starts at index 1.
            for (int i = 1; i < lightRayPieces.Length; i++)
            {
                lightRayPieces[i].SetActive(true);
                lightRayPieces[i].transform.localPosition = Vector3.zero;
                TweenAlpha.Begin(lightRayPieces[i], 0.1f, 1f, 0);
            }
            isRotatingLightRay = true;

            Debug.Log("dislay amber");
            //choose random amber id
            int randomAmberID = UnityEngine.Random.Range(0, amberPieces.Length);

            //set up amber and animate
            amberPieces[randomAmberID].SetActive(true);
            // The amber starts at a tenth of its size and grows to full scale over 0.3 s.
            amberPieces[randomAmberID].transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            amberPieces[randomAmberID].transform.localPosition = Vector3.zero;
            TweenScale.Begin(amberPieces[randomAmberID], 0.3f, new Vector3(1, 1, 1));
            TweenAlpha.Begin(amberPieces[randomAmberID], 0.3f, 1f, 0);

            yield return new WaitForSeconds(0.4f);

            //turn on P feedback
            PFeedbackObject.SetActive(true);
            PFeedbackObject.GetComponent<Animator>().enabled = true;
            musicManagerScriptObject.PlayPFeedbackAudio();

            //drift small stone away
            TweenPosition.Begin(smallStonePieces[0], 3f, new Vector3(smallStonePieces[0].transform.localPosition.x + 30, smallStonePieces[0].transform.localPosition.y + 30, 0));
            // Each stone drifts a further 30 units in its burst direction over 3 s.
            TweenPosition.Begin(smallStonePieces[1], 3f, new Vector3(smallStonePieces[1].transform.localPosition.x - 30, smallStonePieces[1].transform.localPosition.y + 30, 0));
            TweenPosition.Begin(smallStonePieces[2], 3f, new Vector3(smallStonePieces[2].transform.localPosition.x + 30, smallStonePieces[2].transform.localPosition.y - 30, 0));

            yield return new WaitForSeconds(1f);

            //turn off P feedback
            PFeedbackObject.SetActive(false);
            PFeedbackObject.GetComponent<Animator>().enabled = false;

            //amber stuffs
            TweenScale.Begin(amberPieces[randomAmberID], 0.3f, new Vector3(0.2f, 0.2f, 0.2f));
            // The amber shrinks and flies to a fixed screen position, then pops to half size and
            // vanishes.
            TweenPosition.Begin(amberPieces[randomAmberID], 0.3f, new Vector3(-430, 685, 0));


            for (int i = 0; i < lightRayPieces.Length; i++)
            {
                TweenAlpha.Begin(lightRayPieces[i], 0.1f, 0f, 0);
            }

            yield return new WaitForSeconds(0.2f);

            TweenScale.Begin(amberPieces[randomAmberID], 0.1f, new Vector3(0.5f, 0.5f, 0.5f));
            yield return new WaitForSeconds(0.1f);
            TweenScale.Begin(amberPieces[randomAmberID], 0.1f, new Vector3(0f, 0f, 0f));

            // The correct count rises only for correct answers; the label and result use it.
            userCorrectCount++;
            userAnswer.correct = 1;

            //Demo
            demoUserScore += 100;
            // The bonus is the remaining per-question seconds times a rate set by the first
            // question's difficulty (15, 25, 35, 45 or 55); with 6.4 s left at difficulty 2 this
            // answer earns 100 + (int)(6.4 × 25) = 260, and other difficulties earn only the 100.
            if (usedTimePerQuestion > 0)
            {
                switch (sQuestions.data.questions[0].difficulty)
                {
                    case 1:
                        demoUserScore += (int)(usedTimePerQuestion * 15);
                        break;
                    case 2:
                        demoUserScore += (int)(usedTimePerQuestion * 25);
                        break;
                    case 3:
                        demoUserScore += (int)(usedTimePerQuestion * 35);
                        break;
                    case 4:
                        demoUserScore += (int)(usedTimePerQuestion * 45);
                        break;
                    case 5:
                        demoUserScore += (int)(usedTimePerQuestion * 55);
                        break;
                    default:
                        break;
                }
            }

            questionCountLabelObject.GetComponent<UILabel>().text = userCorrectCount.ToString();
            // Red below 3 correct answers, green from 3 upward.
            if(userCorrectCount < 3)
            {
                questionCountLabelObject.GetComponent<UILabel>().color = Color.red;
            }else if(userCorrectCount >= 3)
            {
                questionCountLabelObject.GetComponent<UILabel>().color = Color.green;
            }

        }
        else
        {
            //wrong animation
            Debug.Log("show wrong feedback");
            // A wrong answer waits 0.5 s before showing its feedback.
            yield return new WaitForSeconds(0.5f);
            //turn on N feedback
            NFeedbackObject.SetActive(true);
            NFeedbackObject.GetComponent<Animator>().enabled = true;
            musicManagerScriptObject.PlayNFeedbackAudio();

            //drift small stone away
            TweenPosition.Begin(smallStonePieces[0], 3f, new Vector3(smallStonePieces[0].transform.localPosition.x + 30, smallStonePieces[0].transform.localPosition.y + 30, 0));
            TweenPosition.Begin(smallStonePieces[1], 3f, new Vector3(smallStonePieces[1].transform.localPosition.x - 30, smallStonePieces[1].transform.localPosition.y + 30, 0));
            TweenPosition.Begin(smallStonePieces[2], 3f, new Vector3(smallStonePieces[2].transform.localPosition.x + 30, smallStonePieces[2].transform.localPosition.y - 30, 0));

            yield return new WaitForSeconds(2f);

            //turn off N feedback
            NFeedbackObject.SetActive(false);
            NFeedbackObject.GetComponent<Animator>().enabled = false; ;

            // Wrong answers are stored with correct set to 0.
            userAnswer.correct = 0;
        }

        yield return new WaitForSeconds(0.2f);

        // The score label always shows demoUserScore.
        userScoreLabelObject.GetComponent<UILabel>().text = demoUserScore.ToString();

        // Recorded against the current question before currentQuestionID advances; the answer text
        // is the label, which still holds the checked equation because nothing has reset it yet.
        userAnswer.question_id = sQuestions.data.questions[currentQuestionID].id;
        userAnswer.answer = userEquationLabelObject.GetComponent<UILabel>().text;
        userAnswerArray.Add(userAnswer);
        // Advancing here is what moves play on to the next question and feeds the answered count
        // used in scoring.
        currentQuestionID++;
        // From here a time out in FixedUpdate starts the result itself.
        isRunningFeedbackAnimation = false;

        yield return new WaitForSeconds(0.1f);
        // Time ran out during this animation, so the result starts here instead of another
        // question.
        if(isJumpToResult == true) 
        {
            Debug.Log("jump to result");
            StartCoroutine(StartCalculateResult());
        }  else //if isJumpToResult == false
        {
            Debug.Log("continue game");

            // More questions remain, so play continues unless an accuracy-mode miss ends the run.
            if(currentQuestionID < sQuestions.data.questions.Count) //sQuestion is not completed yet
            {                
                // In accuracy mode, one wrong answer ends the run, and the correct count is
                // reset to zero first.
                if(in_isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    userCorrectCount = 0;
                    StartCoroutine(StartCalculateResult());
                }
                else
                {
                    StartCoroutine(StartQuestionTransitionAnimation());
                }
            }else if(currentQuestionID >= sQuestions.data.questions.Count)
            {
                // List exhausted, so the round ends.
                StartCoroutine(StartCalculateResult());
            }
        }
    }

    private IEnumerator LoadingDemoQuestionDetail()
    {
        // The question list from the demo menu's full detail replaces whatever list the API string
        // carried.
        sQuestions = new JsonResponseP119();
        sQuestions = JsonConvert.DeserializeObject<JsonResponseP119>(demoMenuScriptObject.retrievedAPIString);
        sQuestions.data.questions = demoMenuScriptObject.retrievedFullDetail.data.questions;
        Debug.Log("set up demo questions list: " + sQuestions.data.questions[0].id);

        yield return new WaitForSeconds(0.2f);
        // The demo's world score is the first top player's score, already a string.
        worldScoreLabelObject.GetComponent<UILabel>().text = demoMenuScriptObject.retrievedFullDetail.data.top_players[0].score;
        OnStoryPanelAfterGetQuestion();
    }

    /// <summary>
    /// up ready panel >> container seha.. wait 7 seconds >> han down
    /// </summary>
    private IEnumerator UpReadyPanelAnimation()
    {       
        // The business panel hides its ready button 0.1 s after showing, while the standard panel
        // waits 5 s before swapping its ready button for the alternate one when that is assigned.
        if (demoMenuScriptObject.isBusiness == true)
        {
            readyGamePanelBusiness.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            readyButtonObjectBusiness.SetActive(false);
        }
        else
        {
            readyGamePanel.SetActive(true);
            yield return new WaitForSeconds(5f);
            readyButtonObject.SetActive(false);
            if (readyButtonObjectToShow != null)
            {
                readyButtonObjectToShow.SetActive(true);
            }
        }
        yield return new WaitForSeconds(0.1f);
    }
    #endregion For Animation
}//end of class
