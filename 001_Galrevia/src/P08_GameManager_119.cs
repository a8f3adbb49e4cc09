/*
 * Runs a timed equation puzzle on seven hexagon pieces. Each question's tokens are laid onto
 * pieces along an adjacent path picked by its hexagon_path letter, and the player traces that path
 * to rebuild a true equation. RegisterNewPiece grows or trims the traced trail only between
 * neighbouring pieces and rebuilds the equation text. Releasing the pointer with every visible
 * piece traced submits it, and FormingUserEquation screens the text and evaluates both sides of
 * the equals sign through XPath. Update, FixedUpdate and the coroutines share isGaming, isOffGame,
 * isEndGame and isRunningFeedbackAnimation, so a timeout during feedback defers EndGame until that
 * feedback finishes.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.XPath;

/// <summary>
/// Piece IDs 1 to 7 equal the index in hexagonPiecesArray plus one, as set in OnStart. That ID
/// drives label placement, the adjacency rule and which link line is shown.
/// </summary>
public class P08_GameManager_119 : GameManager_ZapZapMath
{
    #region Question Class

    /// <summary>
    /// Shape that Newtonsoft fills from the question payload; data is the only member declared
    /// here.
    /// </summary>
    public class JsonResponse_P119 : JsonResponse
    {
        public ResponseData_P119 data { get; set; }
    }

    /// <summary>
    /// Holds the question list, which GetCurrentQuestion indexes with the current question index.
    /// </summary>
    public class ResponseData_P119 : ResponseData
    {
        public List<ResponseQuestion_P119> questions { get; set; }
    }

    /// <summary>
    /// One equation question. param_1 to param_7 are its tokens in reading order, e.g. 7, -, 1, =,
    /// 6. param_6 and param_7 are both empty strings for five-token equations, and only param_7 is
    /// empty for six-token ones.
    /// </summary>
    public class ResponseQuestion_P119 : ResponseQuestion
    {
        public string param_1 { get; set; }
        public string param_2 { get; set; }
        public string param_3 { get; set; }
        public string param_4 { get; set; }
        public string param_5 { get; set; }
        public string param_6 { get; set; }
        public string param_7 { get; set; }
        /// <summary>
        /// Single letter from a to p, handed to ReturnHexagonArrangement to choose which piece
        /// receives each token.
        /// </summary>
        public string hexagon_path { get; set; }
    }

    #endregion

    /// <summary>
    /// The question on screen. SetUpDummyQuestion or SetUpRealQuestion sets it, and it is read for
    /// the labels, for the bracket rule in RegisterNewPiece and for the answer record.
    /// </summary>
    ResponseQuestion_P119 currentQuestionClass = new ResponseQuestion_P119();

    /// <summary>
    /// Built-in sample questions filled by GenerateDummyQuestions. The tutorial uses dummyQuestion1
    /// or dummyQuestion2, and the whole list replaces server data whenever useDummyData is set.
    /// </summary>
    ResponseQuestion_P119 dummyQuestion1 = new ResponseQuestion_P119();
    ResponseQuestion_P119 dummyQuestion2 = new ResponseQuestion_P119();
    ResponseQuestion_P119 dummyQuestion3 = new ResponseQuestion_P119();
    ResponseQuestion_P119 dummyQuestion4 = new ResponseQuestion_P119();
    ResponseQuestion_P119 dummyQuestion5 = new ResponseQuestion_P119();

    JsonResponse_P119 questionData;
    List<ResponseQuestion_P119> dummyQuestionList;
    /// <summary>
    /// Tutorial panels; only entries 0 and 1 are used, as the first prompt and the follow-up step.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    // LOCALIZATION
    string storyTextArray119 = "Help me solve these puzzles so we can get to the treasure on the other side!";
    string storyTextArray109 = @"Whoa! It looks like they're doubly complicated, but they're actually simple to solve.";
    string tutorialText1 = "Drag to form the correct equation.";
    string tutorialWrongFeedbackString = @"That's not right. Try again.";
    string tutorialCorrectFeedbackString = @"Well done, good luck to you in the upcoming challenges.";

    int tutorialIndex;

    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;

    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;

    /// <summary>
    /// isInteractiveTutorial and isTutorialAnswered are set when a tutorial question starts.
    /// isCorrect holds the last result of FormingUserEquation and is read by both feedback
    /// coroutines.
    /// </summary>
    public bool isInteractiveTutorial;
    public bool isCorrect;
    public int currentQuestionId;
    public bool isTutorialAnswered;
    public List<GameObject> tutorialHighlightList = new List<GameObject>();

    public int totalQuestionAvailabel;
    /// <summary>
    /// Local count of correct answers, used only for the on-screen counter and its colour. It is
    /// kept apart from the base correct count that feeds the score.
    /// </summary>
    public int userTotalCorrectCount;
    public string userAnswerString;

    /// <summary>
    /// Pieces accept input, and a pointer release is judged, only while isGaming is true and
    /// isOffGame is false. isOffGame is set as soon as an equation is complete or time runs out, so
    /// a later release cannot submit twice. isEndGame blocks further submissions and stops a
    /// pending intro from reopening input.
    /// </summary>
    public bool isGaming;
    public bool isOffGame;
    public bool isEndGame;
    public bool isHexcavationX;
    public bool isCountingTimer;
    public bool isPressingScreen;
    public bool isTouchingScreen;
    public Vector3 mousePosition;
    public GameObject userEquationLabelObject;
    public GameObject questionCountLabelObject;
    public GameObject displayAnswerLabelObject;
    /// <summary>
    /// Seconds left for the whole run. It is set from timerPerLvl only in OnStart, so the remaining
    /// time carries over between questions.
    /// </summary>
    public float gameTimeCountdown;
    public float timerPerLvl;
    public GameObject timerRoundSpriteObject;
    string currentUserEquationString;

    /// <summary>
    /// userEquationIndex is the slot the next traced piece fills in userEquationArray and always
    /// equals the trail length. totalPiecesAvailable is 5, 6 or 7, the number of visible pieces in
    /// the current question.
    /// </summary>
    public int userEquationIndex;
    public int totalPiecesAvailable;
    public string[] userEquationArray;
    /// <summary>
    /// Piece IDs in token order for the current question: entry k is the ID of the piece labelled
    /// with the (k+1)-th token.
    /// </summary>
    public int[] generatedArrangementArray;

    public GameObject hexagonObjectParent;
    /// <summary>
    /// Follows the pointer while the screen is held and is hidden on every release.
    /// </summary>
    public GameObject undraggableObject;

    /// <summary>
    /// One line per adjacent pair; the two digits in each name are the piece IDs for which
    /// ActivateAndDeactivateParticularLinkLine shows it. The twelve pairs match the twelve
    /// adjacencies accepted by CheckIsLinkable.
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

    /// <summary>
    /// Pieces traced so far, in order. A new piece must be adjacent to the last entry, and
    /// returning to the second-to-last entry undoes one step.
    /// </summary>
    public List<GameObject> registeredPieceList = new List<GameObject>();
    /// <summary>
    /// Inspector-assigned pieces. OnStart fills the script and label arrays beside it at the same
    /// indices.
    /// </summary>
    public GameObject[] hexagonPiecesArray = new GameObject[7];
    P08_HexagonPieces[] hexagonPiecesScriptArray = new P08_HexagonPieces[7];
    UILabel[] hexagonPiecesLabelClassArray = new UILabel[7];

    public GameObject backgroundEarth;
    public GameObject backgroundSpotPrefab;
    /// <summary>
    /// ResetBackgroundDecoration places four fossils on four distinct points out of nine, and picks
    /// one amber ore and one amber at random for each question.
    /// </summary>
    public GameObject[] fossilObjectArray = new GameObject[4];
    public GameObject[] fossilInitialPointArray = new GameObject[9];
    public GameObject[] amberOreObjectArray = new GameObject[3];
    public GameObject[] smallStoneObjectArray = new GameObject[3];
    public GameObject[] amberObjectArray = new GameObject[5];
    int randomFossilArrangementID;
    int randomAmberOreID;
    int randomAmberID;
    /// <summary>
    /// Number of spots scattered once across backgroundEarth at start.
    /// </summary>
    int totalBackgroundSpot = 30;
    public GameObject lightGlowObject;
    public GameObject lightRayParentObject;
    bool isRotatingLightRay;
    /// <summary>
    /// True while the in-game feedback coroutine runs, so FixedUpdate leaves EndGame to that
    /// coroutine instead of calling it mid-animation.
    /// </summary>
    bool isRunningFeedbackAnimation;
    /// <summary>
    /// Set on timeout. The feedback coroutine checks it to end the game instead of loading the next
    /// question.
    /// </summary>
    bool isJumpToResult;
    /// <summary>
    /// The question's tokens joined in order, e.g. 7-1=6, shown to the player after a wrong answer.
    /// </summary>
    string displayedAnswerString;

    public AudioClip rockExplosionAudio;
    public AudioClip amberAppearedAudio;
    public AudioClip timeTickAudio;
    /// <summary>
    /// Both arrays are indexed by the 0-based trail position, so each needs a clip for every
    /// position up to the longest equation. The last musical clip is also what the completing tap
    /// plays.
    /// </summary>
    public AudioClip[] hexagonPiecesMusicalAudio;
    public AudioClip[] hexagonPiecesTickAudio;

    public AudioSource timeTickAudioSource;
    public AudioSource sfxAudioSource;

    /// <summary>
    /// Covers the screen from OnStart until OnClickGameButton shrinks it away.
    /// </summary>
    public GameObject blackCoverSpriteObject;

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Keeps the whole payload; GetQuestionResponseData and GetCurrentQuestion read from it
        // afterwards.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P119>(jsonString);
    }

    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    protected ResponseQuestion_P119 GetCurrentQuestion()
    {
        // useDummyData picks the source. Both sources share the same current question index, so
        // the index must stay within whichever list is active; the dummy list has five entries.
        if(!useDummyData)
        {
            return questionData.data.questions[GetCurrentQuestionIndex()];
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
    }

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;
        isCorrect = false;
        // The index is reset first so that currentQuestionId reads the starting index.
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        GenerateRandomBackgroundSpot();
        isPressingScreen = false;
        isTouchingScreen = false;
        isGaming = false;
        isOffGame = true;
        isRotatingLightRay = false;

        // Caches each piece's script and label and gives the piece ID i+1. Every later lookup by
        // ID subtracts one to reach these arrays.
        for(int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesScriptArray[i] = hexagonPiecesArray[i].GetComponent<P08_HexagonPieces>();
            hexagonPiecesScriptArray[i].piecesID = i + 1;

            hexagonPiecesLabelClassArray[i] = hexagonPiecesArray[i].GetComponentInChildren<UILabel>();
        }

        // Pieces stay unclickable until an intro finishes or the tutorial board reopens.
        OnOffHexagonPiecesCollider(false);
        userTotalCorrectCount = 0;
        // The timer starts full but does not run until the first in-game question sets
        // isCountingTimer.
        gameTimeCountdown = timerPerLvl;
        isCountingTimer = false;

        isRunningFeedbackAnimation = false;
        isJumpToResult = false;

        // Only these planet IDs set the story text; any other ID leaves whatever text the label
        // already has.
        if (planetID == "109")
        {
            storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray109);
        }
        else if(planetID == "119" || planetID == "172" || planetID == "241")
        {
            storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray119);
        }

        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);

        // The cover starts full size and visible; OnClickGameButton tweens its scale to zero.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // The sample questions must exist before the tutorial calls SetUpDummyQuestion.
        GenerateDummyQuestions();

        OffAllInteractiveTutorialObjects();
        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    { 
    }

    protected override void OnJsonDataDeserialized()
    {

    }

    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
        // Stops input judgement and the timer, and silences the tick loop that
        // StartQuestionTransitionAnimation started.
        isGaming = false;
        isCountingTimer = false;
        timeTickAudioSource.Stop();
    }

    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());

        // Runs before the question is set up because it reactivates all pieces, empties the labels
        // and clears displayedAnswerString. SetUpQuestionDetail then refills all of these for the
        // new question.
        ResetObjectsBeforeQuestion();

        // Any status other than TUTORIAL or GAME_STARTED only resets the board and loads no
        // question.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            isInteractiveTutorial = true;
            isTutorialAnswered = false;

            // Sets useDummyData so that later lookups read the sample list.
            SetUpDummyQuestion();

            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
        }
        else if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            SetUpRealQuestion();

            StartCoroutine(RunAnimationOfInitializingQuestion());
        }

        Debug.Log("finish initialize question");
    }

    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
        // Set before evaluation so that a timeout reached while the feedback plays waits for it to
        // finish. Tutorial feedback never sets it.
        isRunningFeedbackAnimation = GetCurrentGameStatus() == GameStatus.GAME_STARTED;

        // FormingUserEquation also hides every link line; the traced text is captured as the
        // stored answer afterwards.
        isCorrect = FormingUserEquation();
        userAnswerString = currentUserEquationString;
        Debug.Log("check user answer: " + userAnswerString);

        if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            RunSubmittingAnswer();
        }
        else if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            RunSubmittingAnswerForTutorial();
        }
    }

    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");

        InitializeQuestion();
    }

    /// <summary>
    /// Rebuilds the list on every call but reuses the same five objects, so repeated calls refill
    /// them rather than duplicate them.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P119>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.param_1 = "7";
        dummyQuestion1.param_2 = "-";
        dummyQuestion1.param_3 = "1";
        dummyQuestion1.param_4 = "=";
        dummyQuestion1.param_5 = "6";
        dummyQuestion1.param_6 = string.Empty;
        dummyQuestion1.param_7 = string.Empty;
        // Path n is 1,4,7,6,3,2,5, so 7, -, 1, =, 6 land on pieces 1, 4, 7, 6 and 3. Pieces 2 and
        // 5 are hidden, and tracing 1-4-7-6-3 yields 7-1=6.
        dummyQuestion1.hexagon_path = "n";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.param_1 = "2";
        dummyQuestion2.param_2 = "X";
        dummyQuestion2.param_3 = "2";
        dummyQuestion2.param_4 = "=";
        dummyQuestion2.param_5 = "4";
        dummyQuestion2.param_6 = string.Empty;
        dummyQuestion2.param_7 = string.Empty;
        // X is the multiplication token; FormingUserEquation turns it into * before evaluation,
        // giving 2*2=4.
        dummyQuestion2.hexagon_path = "m";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.param_1 = "2";
        dummyQuestion3.param_2 = "+";
        dummyQuestion3.param_3 = "2";
        dummyQuestion3.param_4 = "+";
        dummyQuestion3.param_5 = "3";
        dummyQuestion3.param_6 = "=";
        dummyQuestion3.param_7 = "7";
        // Seven tokens use the whole of path l, 1,4,7,3,2,5,6, and the left side 2+2+3 evaluates
        // to 7.
        dummyQuestion3.hexagon_path = "l";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.param_1 = "9";
        dummyQuestion4.param_2 = "-";
        dummyQuestion4.param_3 = "2";
        dummyQuestion4.param_4 = "-";
        dummyQuestion4.param_5 = "5";
        dummyQuestion4.param_6 = "=";
        dummyQuestion4.param_7 = "2";
        dummyQuestion4.hexagon_path = "c";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.param_1 = "9";
        dummyQuestion5.param_2 = "+";
        dummyQuestion5.param_3 = "9";
        dummyQuestion5.param_4 = "-";
        dummyQuestion5.param_5 = "9";
        dummyQuestion5.param_6 = "=";
        dummyQuestion5.param_7 = "9";
        // With isHexcavationX on and difficulty 5, RegisterNewPiece brackets the first three
        // tokens, so this trail reads (9+9)-9=9.
        dummyQuestion5.hexagon_path = "e";


        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// Touch and mouse input go through twin blocks with the same release logic. During play, a
    /// release discards a partial trail, while a full trail (userEquationIndex equal to
    /// totalPiecesAvailable) locks input and submits.
    /// </summary>
    void Update()
    {
        /// DETECT TOUCH ///
        if (Input.touchCount > 0)
        {
            // Only the first touch is read.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                isTouchingScreen = true;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
            {
                // undraggableObject is hidden on every release, even outside play.
                undraggableObject.SetActive(false);

                if (isGaming && !isOffGame)
                {
                    // Example with 5 visible pieces: releasing after 3 are traced resets the
                    // trail, and releasing after all 5 submits it.
                    if (userEquationIndex < totalPiecesAvailable)
                    {
                        Debug.Log("Reseting equation!!");
                        ResetAnswerEquation();
                    }
                    else if (userEquationIndex == totalPiecesAvailable)
                    {
                        Debug.Log("Equation finished!!" + currentUserEquationString);
                        // isOffGame is set before submitting, so the mouse block below, or any
                        // later release, finds play closed and does not submit again.
                        isOffGame = true;
                        OnOffHexagonPiecesCollider(false);

                        // After a timeout isEndGame is set, so the equation is locked but not
                        // judged.
                        if (!isEndGame)
                        {
                            OnAnswerSubmitted();
                        }                 
                    }
                }

                isTouchingScreen = false;
            }
        }


        /// DETECT PRESSING ///
        if (Input.GetMouseButtonDown(0))
        {
            // Pressing is tracked separately from touching; either one makes undraggableObject
            // follow the pointer.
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
                    Debug.Log("Equation finished!!" + currentUserEquationString);
                    isOffGame = true;
                    OnOffHexagonPiecesCollider(false);

                    if (!isEndGame)
                    {
                        OnAnswerSubmitted();
                    }
                }
            }

            isPressingScreen = false;
        }

        /// WHEN PRESSING OR TOUCHING ///
        if (isPressingScreen || isTouchingScreen)
        {
            undraggableObject.SetActive(true);
            // Input.mousePosition is in screen pixels; UICamera.mainCamera converts it to world
            // space so the object sits under the pointer.
            mousePosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            undraggableObject.transform.position = mousePosition;
        }
    }



    /// <summary>
    /// Runs the countdown and the light-ray spin on the physics step.
    /// </summary>
    void FixedUpdate()
    {
        if(isGaming && isCountingTimer)
        {
            // Inside FixedUpdate, Time.deltaTime reports the fixed step length, so the countdown
            // drops by real seconds.
            gameTimeCountdown -= Time.deltaTime;

            // Fraction of time left: with timerPerLvl at 60 and 45 seconds remaining, the ring
            // fills to 0.75.
            float timerFillAmount = gameTimeCountdown / timerPerLvl;
            timerRoundSpriteObject.GetComponent<UI2DSprite>().fillAmount = timerFillAmount;

            // Below ten seconds the ring's colour tween is switched on with a 0.3 s cycle, and
            // this is reapplied on every step while the condition holds.
            if(gameTimeCountdown < 10)
            {
                timerRoundSpriteObject.GetComponent<TweenColor>().enabled = true;
                timerRoundSpriteObject.GetComponent<TweenColor>().duration = 0.3f;
            }

            // Timeout sets every stop flag before deciding who calls EndGame.
            if (gameTimeCountdown < 0)
            {
                isGaming = false;
                isOffGame = true;
                isEndGame = true;
                timeTickAudioSource.Stop();
                timerRoundSpriteObject.GetComponent<TweenColor>().enabled = false;
                Debug.Log("finished time");

                isJumpToResult = true;

                // While feedback plays, isJumpToResult makes RunAnimationOfSubmittingAnswer call
                // EndGame when it finishes instead of moving on.
                if (isRunningFeedbackAnimation)
                {
                    Debug.Log("feedback animation is running");
                }
                else
                {
                    Debug.Log("dirent calculating result");
                    EndGame();
                }
            }
        }

        // rotate lightray
        if(isRotatingLightRay)
        {
            // Spin is per fixed step: 0.5 degrees for the rays and 0.1 for the stones, with the
            // first stone turning the opposite way to the other two.
            lightRayParentObject.transform.Rotate(0, 0, 0.5f);

            smallStoneObjectArray[0].transform.Rotate(0, 0, -0.1f);
            smallStoneObjectArray[1].transform.Rotate(0, 0, 0.1f);
            smallStoneObjectArray[2].transform.Rotate(0, 0, 0.1f);
        }
    }



    public void OnClickTapAnywhereContainer()
    {
        // Only advances from step 0; taps at any other time do nothing.
        if(tutorialStepObjectList[0].activeSelf)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText1);

            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);
        }
    }

    /// <summary>
    /// Closes every tutorial overlay before the real game starts.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();
        ProceedToPlayingGame();
    }

    /// <summary>
    /// Submits whatever has been traced, without the full-trail check that a pointer release
    /// applies.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    /// <summary>
    /// Pointer-event hooks that set the same pressing flag Update sets from the mouse button.
    /// </summary>
    public void OnPressingScreen()
    {
        isPressingScreen = true;
    }

    public void OnReleaseScreen()
    {
        isPressingScreen = false;
    }

    /// <summary>
    /// Tweens the start cover's scale to zero over 0.1 s.
    /// </summary>
    public void OnClickGameButton()
    {
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.zero);
    }

    #region Gameplay Preparation

    /// <summary>
    /// Packs seven piece IDs into an array in token order.
    /// </summary>
    public int[] GenerateSevenPiecesHexagonArray(int in_num1, int in_num2, int in_num3, int in_num4, int in_num5, int in_num6, int in_num7)
    {
        int[] returnArray = new int[7];

        returnArray[0] = in_num1;
        returnArray[1] = in_num2;
        returnArray[2] = in_num3;
        returnArray[3] = in_num4;
        returnArray[4] = in_num5;
        returnArray[5] = in_num6;
        returnArray[6] = in_num7;

        return returnArray;
    }

    /// <summary>
    /// Maps an arrangement letter to piece IDs in token order. Every listed sequence starts at
    /// piece 1 and steps only between pieces that CheckIsLinkable treats as adjacent, so the tokens
    /// always lie along a traceable path. Questions with fewer tokens use the first five or six
    /// IDs. An unrecognised code logs a message and returns the array still holding zeros.
    /// </summary>
    public int[] ReturnHexagonArrangement(string in_code)
    {
        int[] returnArray = new int[7];

        switch (in_code)
        {
            // Example: a gives 1,2,3,4,7,6,5, so param_1 sits on piece 1, param_2 on piece 2,
            // param_5 on piece 7 and param_7 on piece 5.
            case "a":
                returnArray = GenerateSevenPiecesHexagonArray(1, 2, 3, 4, 7, 6, 5);
                break;

            case "b":
                returnArray = GenerateSevenPiecesHexagonArray(1, 2, 3, 5, 6, 7, 4);
                break;

            case "c":
                returnArray = GenerateSevenPiecesHexagonArray(1, 2, 5, 3, 4, 7, 6);
                break;

            case "d":
                returnArray = GenerateSevenPiecesHexagonArray(1, 2, 5, 3, 6, 7, 4);
                break;

            case "e":
                returnArray = GenerateSevenPiecesHexagonArray(1, 2, 5, 6, 3, 4, 7);
                break;

            case "f":
                returnArray = GenerateSevenPiecesHexagonArray(1, 2, 5, 6, 7, 3, 4);
                break;

            case "g":
                returnArray = GenerateSevenPiecesHexagonArray(1, 2, 5, 6, 7, 4, 3);
                break;

            case "h":
                returnArray = GenerateSevenPiecesHexagonArray(1, 3, 2, 5, 6, 7, 4);
                break;

            case "i":
                returnArray = GenerateSevenPiecesHexagonArray(1, 3, 4, 7, 6, 5, 2);
                break;

            case "j":
                returnArray = GenerateSevenPiecesHexagonArray(1, 4, 3, 2, 5, 6, 7);
                break;

            case "k":
                returnArray = GenerateSevenPiecesHexagonArray(1, 4, 3, 7, 6, 5, 2);
                break;

            case "l":
                returnArray = GenerateSevenPiecesHexagonArray(1, 4, 7, 3, 2, 5, 6);
                break;

            case "m":
                returnArray = GenerateSevenPiecesHexagonArray(1, 4, 7, 3, 6, 5, 2);
                break;

            case "n":
                returnArray = GenerateSevenPiecesHexagonArray(1, 4, 7, 6, 3, 2, 5);
                break;

            case "o":
                returnArray = GenerateSevenPiecesHexagonArray(1, 4, 7, 6, 5, 2, 3);
                break;

            case "p":
                returnArray = GenerateSevenPiecesHexagonArray(1, 4, 7, 6, 5, 3, 2);
                break;

            default:
                Debug.Log("Error in hexagon arrangement code!!");
                break;
        }
        return returnArray;
    }

    /// <summary>
    /// Adjacency of the seven pieces. Piece 3 touches all six others, and the outer ring runs 1, 2,
    /// 5, 6, 7, 4 and back to 1, each outer piece touching its two ring neighbours and 3. The
    /// relation is symmetric, and no piece is adjacent to itself.
    /// </summary>
    public bool CheckIsLinkable(int in_previousID, int in_newID)
    {
        bool isLinkable = false;

        if (in_previousID == 1)
        {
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

        // Any ID outside 1 to 7 falls through to false.
        return isLinkable;
    }

    /// <summary>
    /// The tutorial question depends on isHexcavationX: the multiplication sample when it is set,
    /// the subtraction sample otherwise.
    /// </summary>
    void SetUpDummyQuestion()
    {
        useDummyData = true;

        if(isHexcavationX)
        {
            currentQuestionClass = dummyQuestion2;
        }
        else
        {
            currentQuestionClass = dummyQuestion1;
        }

        SetUpQuestionDetail();
    }

    /// <summary>
    /// useDummyData is cleared before GetCurrentQuestion so that it reads the deserialized server
    /// list.
    /// </summary>
    void SetUpRealQuestion()
    {
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();

        SetUpQuestionDetail();
    }

    /// <summary>
    /// Computes an arithmetic string by passing it to XPath's number() over a one-element document,
    /// which supplies the context that XPathNavigator.Evaluate needs. Returns NaN when XPath
    /// rejects the syntax.
    /// </summary>
    public static double Evaluate(string expression)
    {
        Debug.Log("expression: " + expression);

        XPathDocument myXPathDoc = new XPathDocument(new StringReader("<r/>"));
        XPathNavigator myXPathNav = myXPathDoc.CreateNavigator();

        // Regular expression to replace +, -, *, / with a space around it so it can loop through each term/value
        string expr = expression;
        // Example: (9+9)-9 becomes (9 + 9) - 9, and number() of that yields 9.
        expr = new Regex(@"([\+\-\*])").Replace(expr, " ${1} ");

        // If you have mod (%) and div (/) then you can use replace the symbol for a word
        expr = expr.Replace("/", " div ");
        // XPath spells division and remainder as div and mod, and a bare / would be parsed as a
        // location path.
        expr = expr.Replace("%", " mod ");

        try
        {
            // XPath's number() returns a double, and NaN for text that is not a number; a syntax
            // error throws and becomes NaN below.
            return (double)(myXPathNav.Evaluate("number(" + expr + ")"));
        }
        catch (System.Exception)
        {
            return double.NaN;
        }
    }

    /// <summary>
    /// Lays the current question's tokens onto pieces, hides unused pieces and sizes the answer
    /// buffer. The token count comes from which of param_6 and param_7 are empty. A null compares
    /// unequal to string.Empty and so counts as present. A question with param_6 empty but param_7
    /// set matches no branch and keeps the previous totalPiecesAvailable and arrangement.
    /// </summary>
    void SetUpQuestionDetail()
    {
        Debug.Log("question: " + currentQuestionClass.param_1 + currentQuestionClass.param_2 + currentQuestionClass.param_3 + currentQuestionClass.param_4 + currentQuestionClass.param_5 + currentQuestionClass.param_6 + currentQuestionClass.param_7 + ", path:" + currentQuestionClass.hexagon_path);
        // Stored before the board is built; the wrong-answer feedback shows it as the expected
        // equation.
        displayedAnswerString = currentQuestionClass.param_1 + currentQuestionClass.param_2 + currentQuestionClass.param_3 + currentQuestionClass.param_4 + currentQuestionClass.param_5 + currentQuestionClass.param_6 + currentQuestionClass.param_7;
        Debug.Log("answer String: " + displayedAnswerString);

        if (currentQuestionClass.param_6 != string.Empty && currentQuestionClass.param_7 != string.Empty)
        {
            totalPiecesAvailable = 7;
            generatedArrangementArray = new int[7];
            // Each token goes to the label at index ID-1. For example, with path c
            // (1,2,5,3,4,7,6), param_3 lands on piece 5, which is label index 4.
            generatedArrangementArray = ReturnHexagonArrangement(currentQuestionClass.hexagon_path);

            hexagonPiecesLabelClassArray[generatedArrangementArray[0] - 1].text = currentQuestionClass.param_1;
            hexagonPiecesLabelClassArray[generatedArrangementArray[1] - 1].text = currentQuestionClass.param_2;
            hexagonPiecesLabelClassArray[generatedArrangementArray[2] - 1].text = currentQuestionClass.param_3;
            hexagonPiecesLabelClassArray[generatedArrangementArray[3] - 1].text = currentQuestionClass.param_4;
            hexagonPiecesLabelClassArray[generatedArrangementArray[4] - 1].text = currentQuestionClass.param_5;
            hexagonPiecesLabelClassArray[generatedArrangementArray[5] - 1].text = currentQuestionClass.param_6;
            hexagonPiecesLabelClassArray[generatedArrangementArray[6] - 1].text = currentQuestionClass.param_7;

            Debug.Log("after set up 7 pieces : " + hexagonPiecesLabelClassArray[generatedArrangementArray[0] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[1] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[2] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[3] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[4] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[5] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[6] - 1].text);
        }
        else if (currentQuestionClass.param_6 == string.Empty && currentQuestionClass.param_7 == string.Empty)
        {
            // With five tokens the last two IDs on the path get no token and are switched off,
            // leaving a five-piece path that starts at piece 1.
            totalPiecesAvailable = 5;
            generatedArrangementArray = new int[7];
            generatedArrangementArray = ReturnHexagonArrangement(currentQuestionClass.hexagon_path);

            hexagonPiecesLabelClassArray[generatedArrangementArray[0] - 1].text = currentQuestionClass.param_1;
            hexagonPiecesLabelClassArray[generatedArrangementArray[1] - 1].text = currentQuestionClass.param_2;
            hexagonPiecesLabelClassArray[generatedArrangementArray[2] - 1].text = currentQuestionClass.param_3;
            hexagonPiecesLabelClassArray[generatedArrangementArray[3] - 1].text = currentQuestionClass.param_4;
            hexagonPiecesLabelClassArray[generatedArrangementArray[4] - 1].text = currentQuestionClass.param_5;
            hexagonPiecesArray[generatedArrangementArray[5] - 1].SetActive(false);
            hexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);

            Debug.Log("after set up 5 pieces : " + hexagonPiecesLabelClassArray[generatedArrangementArray[0] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[1] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[2] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[3] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[4] - 1].text);
        }
        else if (currentQuestionClass.param_6 != string.Empty && currentQuestionClass.param_7 == string.Empty)
        {
            // With six tokens only the seventh ID on the path is hidden.
            totalPiecesAvailable = 6;
            generatedArrangementArray = new int[7];
            generatedArrangementArray = ReturnHexagonArrangement(currentQuestionClass.hexagon_path);

            hexagonPiecesLabelClassArray[generatedArrangementArray[0] - 1].text = currentQuestionClass.param_1;
            hexagonPiecesLabelClassArray[generatedArrangementArray[1] - 1].text = currentQuestionClass.param_2;
            hexagonPiecesLabelClassArray[generatedArrangementArray[2] - 1].text = currentQuestionClass.param_3;
            hexagonPiecesLabelClassArray[generatedArrangementArray[3] - 1].text = currentQuestionClass.param_4;
            hexagonPiecesLabelClassArray[generatedArrangementArray[4] - 1].text = currentQuestionClass.param_5;
            hexagonPiecesLabelClassArray[generatedArrangementArray[5] - 1].text = currentQuestionClass.param_6;
            hexagonPiecesArray[generatedArrangementArray[6] - 1].SetActive(false);

            Debug.Log("after set up 6 pieces : " + hexagonPiecesLabelClassArray[generatedArrangementArray[0] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[1] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[2] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[3] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[4] - 1].text + hexagonPiecesLabelClassArray[generatedArrangementArray[5] - 1].text);
        }

        // Reallocated here because ResetAnswerEquation ran earlier with the previous question's
        // count.
        userEquationArray = new string[totalPiecesAvailable];
    }

    /// <summary>
    /// Updates the traced trail for a piece by branching on its currentStatus. A DESELECTED piece
    /// is appended when the trail is empty or when it is adjacent to the last piece, and a
    /// non-adjacent one resets the whole trail. A SELECTED piece that matches the second-to-last
    /// entry by name removes the last entry, so moving back one step undoes it. The equation text
    /// and label are then rebuilt from the trail.
    /// </summary>
    public void RegisterNewPiece(GameObject in_piece)
    {
        if(in_piece.GetComponent<P08_HexagonPieces>().currentStatus == P08_HexagonPieces.pieceStatus.DESELECTED)
        {
            if (registeredPieceList.Count > 0)
            {
                int previousRegisteredID = registeredPieceList[registeredPieceList.Count - 1].GetComponent<P08_HexagonPieces>().piecesID;
                int newRegisteredID = in_piece.GetComponent<P08_HexagonPieces>().piecesID;

                Debug.Log("previous ID : " + previousRegisteredID + ", new ID : " + newRegisteredID);

                // Adjacency is checked only against the last traced piece.
                if (CheckIsLinkable(previousRegisteredID, newRegisteredID))
                {
                    registeredPieceList.Add(in_piece);
                    in_piece.GetComponent<P08_HexagonPieces>().SetIsRegisteredObject(true);

                    Debug.Log("regisered count: " + registeredPieceList.Count + ", pieces value : " + in_piece.GetComponent<P08_HexagonPieces>().piecesValue);

                    // The sound call receives true only for the piece that completes the equation,
                    // e.g. index 4 when there are five pieces.
                    if ((userEquationIndex + 1) == totalPiecesAvailable)
                    {
                        PlayHexagonPiecesSound(userEquationIndex, true);
                    }
                    else
                    {
                        PlayHexagonPiecesSound(userEquationIndex, false);
                    }

                    // The slot index equals the number of pieces traced before this one.
                    userEquationArray[userEquationIndex] = in_piece.GetComponent<P08_HexagonPieces>().piecesValue;

                    // Shows the line joining the previous piece to this one.
                    ActivateAndDeactivateParticularLinkLine(previousRegisteredID, newRegisteredID, true);

                    Debug.Log("update pieces string " + userEquationIndex + " : " + currentUserEquationString);

                    userEquationIndex++;
                }
                else if(!CheckIsLinkable(previousRegisteredID, newRegisteredID))
                {
                    // A jump to a non-adjacent piece discards the whole trail, not just the last
                    // step.
                    Debug.Log("not linkable!!");
                    ResetAnswerEquation();
                }
            }
            else if(registeredPieceList.Count == 0)
            {
                registeredPieceList.Add(in_piece);
                in_piece.GetComponent<P08_HexagonPieces>().SetIsRegisteredObject(true);

                Debug.Log("regisered count when 0: " + registeredPieceList.Count + ", userEquationIndex: " + userEquationIndex);

                PlayHexagonPiecesSound(userEquationIndex, false);

                userEquationArray[userEquationIndex] = in_piece.GetComponent<P08_HexagonPieces>().piecesValue;

                Debug.Log("update pieces string when " + userEquationIndex + " : " + currentUserEquationString);

                userEquationIndex++;
            }
        }
        else if(in_piece.GetComponent<P08_HexagonPieces>().currentStatus == P08_HexagonPieces.pieceStatus.SELECTED)
        {
            // Backtracking is recognised by name and only one step back from the end; re-entering
            // any other selected piece is ignored.
            if(registeredPieceList.Count > 1 && in_piece.name == registeredPieceList[(registeredPieceList.Count - 2)].name)
            {
                int lastRegisteredID = registeredPieceList[registeredPieceList.Count - 1].GetComponent<P08_HexagonPieces>().piecesID;
                int lastSecondRegisteredID = registeredPieceList[registeredPieceList.Count - 2].GetComponent<P08_HexagonPieces>().piecesID;

                Debug.Log("last ID : " + lastRegisteredID + ", lastSecond ID : " + lastSecondRegisteredID);

                // Only the last piece is unregistered, and its line to the piece before it is
                // hidden before it is removed.
                registeredPieceList[registeredPieceList.Count - 1].GetComponent<P08_HexagonPieces>().SetIsRegisteredObject(false);
                ActivateAndDeactivateParticularLinkLine(lastRegisteredID, lastSecondRegisteredID, false);

                registeredPieceList.Remove(registeredPieceList[registeredPieceList.Count - 1]);
                // The index is resynced to the trail length rather than decremented.
                userEquationIndex = registeredPieceList.Count;

                Debug.Log("removing last pieces, userEquationIndex" + userEquationIndex);
            }
        }

        // Plain concatenation of piecesValue in trail order, unless isHexcavationX is on with
        // difficulty 5.
        if (!isHexcavationX || (isHexcavationX && currentQuestionClass.difficulty != "5"))
        {
            currentUserEquationString = string.Empty;
            for (int i = 0; i < registeredPieceList.Count; i++)
            {
                currentUserEquationString += registeredPieceList[i].GetComponent<P08_HexagonPieces>().piecesValue;
            }
            userEquationLabelObject.GetComponent<UILabel>().text = currentUserEquationString;
        }
        else if(isHexcavationX && currentQuestionClass.difficulty == "5")
        {
            // An empty trail keeps the previous text here; ResetAnswerEquation clears that text
            // separately.
            if(registeredPieceList.Count != 0)
            {
                currentUserEquationString = "(";

                // The bracket opens before the first token and closes after the last traced one
                // while three or fewer are traced, so the tokens 9 and + read (9+).
                if (registeredPieceList.Count <= 3)
                {
                    for (int i = 0; i < registeredPieceList.Count; i++)
                    {
                        currentUserEquationString += registeredPieceList[i].GetComponent<P08_HexagonPieces>().piecesValue;
                    }

                    currentUserEquationString += ")";

                    Debug.Log("pieces count: " + registeredPieceList.Count + ", edited equation: " + currentUserEquationString);
                }
                else if (registeredPieceList.Count > 3)
                {
                    // From four tokens on, the bracket closes after the third and the rest follow:
                    // 9,+,9,-,9,=,9 gives (9+9)-9=9.
                    for (int i = 0; i < 3; i++)
                    {
                        currentUserEquationString += registeredPieceList[i].GetComponent<P08_HexagonPieces>().piecesValue;
                    }

                    currentUserEquationString += ")";

                    for (int i = 3; i < registeredPieceList.Count; i++)
                    {
                        currentUserEquationString += registeredPieceList[i].GetComponent<P08_HexagonPieces>().piecesValue;
                    }

                    Debug.Log("pieces count: " + registeredPieceList.Count + ", edited equation: " + currentUserEquationString);
                }
            }         

            userEquationLabelObject.GetComponent<UILabel>().text = currentUserEquationString;
        }
    }

    /// <summary>
    /// Clears the trail, the text, every link line and each piece's colour and registration. The
    /// buffer is then reallocated at totalPiecesAvailable, so it matches whatever count is current
    /// when this runs.
    /// </summary>
    public void ResetAnswerEquation()
    {
        DeactiveLinkLine();

        registeredPieceList.Clear();
        userEquationArray = null;
        userEquationIndex = 0;
        currentUserEquationString = string.Empty;
        userEquationLabelObject.GetComponent<UILabel>().text = string.Empty;

        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesScriptArray[i].ResetPiecesColor();
            hexagonPiecesScriptArray[i].SetIsRegisteredObject(false);
        }

        userEquationArray = new string[totalPiecesAvailable];
    }

    /// <summary>
    /// Judges currentUserEquationString as an equation. Text containing x or X is treated as
    /// multiplication: x becomes *, and each side is screened for leading or trailing operators,
    /// operator pairs involving *, operators at bracket edges and a closing bracket followed by a
    /// digit. Otherwise only leading or trailing operators and doubled +/- pairs are rejected.
    /// Sides that pass are evaluated and must be equal and not NaN.
    /// </summary>
    public bool FormingUserEquation()
    {
        bool isCorrect = false;

        // Link lines are hidden as soon as the equation is judged, whether or not it is correct.
        DeactiveLinkLine();

        if (currentUserEquationString.Contains("X") || currentUserEquationString.Contains("x"))
        {
            string replaceString = currentUserEquationString.Replace("x", "*");
            replaceString = replaceString.Replace("X", "*");
            Debug.Log("replaced x with * : " + replaceString);

            // The sides are the text before the first = and the text after it, up to any second =;
            // e.g. 2*2=4 splits into 2*2 and 4.
            string[] splitedString = replaceString.Split('=');
            Debug.Log("splitedString[0]: " + splitedString[0] + ", splitedString[1]: " + splitedString[1]);

            // The order of the two sides does not matter: 4=2*2 passes this screen and evaluates 4
            // against 4, so it is accepted like 2*2=4.
            if (splitedString[0].StartsWith("+") || splitedString[0].StartsWith("-") || splitedString[0].StartsWith("*")
                || splitedString[0].EndsWith("+") || splitedString[0].EndsWith("-") || splitedString[0].EndsWith("*")
                || splitedString[1].StartsWith("+") || splitedString[1].StartsWith("-") || splitedString[1].StartsWith("*")
                || splitedString[1].EndsWith("+") || splitedString[1].EndsWith("-") || splitedString[1].EndsWith("*")
                || splitedString[0].Contains("+*") || splitedString[0].Contains("*+") || splitedString[0].Contains("-*") || splitedString[0].Contains("*-")
                || splitedString[1].Contains("+*") || splitedString[1].Contains("*+") || splitedString[1].Contains("-*") || splitedString[1].Contains("*-")
                || splitedString[0].Contains("(*") || splitedString[1].Contains(")*")
                || splitedString[0].Contains("(+") || splitedString[1].Contains(")+")
                || splitedString[0].Contains("(-") || splitedString[1].Contains(")-")
                || splitedString[0].Contains("*)") || splitedString[1].Contains("*)")
                || splitedString[0].Contains("+)") || splitedString[1].Contains("+)")
                || splitedString[0].Contains("-)") || splitedString[1].Contains("-)")
                || splitedString[0].Contains(")0") || splitedString[0].Contains(")1") || splitedString[0].Contains(")2") || splitedString[0].Contains(")3")
                || splitedString[0].Contains(")4") || splitedString[0].Contains(")5") || splitedString[0].Contains(")6") || splitedString[0].Contains(")7")
                || splitedString[0].Contains(")8") || splitedString[0].Contains(")9"))
            {
                Debug.Log("Wrong, Left side: " + splitedString[0] + ", Right side: " + splitedString[1]);

                isCorrect = false;
            }
            else
            {
                // Both sides are evaluated only after the screen passes.
                var finalAnsLeftSide = Evaluate(splitedString[0]);
                var finalAnsRightSide = Evaluate(splitedString[1]);
                Debug.Log("Left side: " + finalAnsLeftSide.ToString() + ", Right side: " + finalAnsRightSide.ToString());

                // NaN on either side means Evaluate could not read that side. NaN never equals the
                // other value, so the answer is wrong.
                if (finalAnsLeftSide.ToString() == "NaN" || finalAnsRightSide.ToString() == "NaN" || finalAnsRightSide != finalAnsLeftSide)
                {
                    Debug.Log("Wrong, got null side!!");
                    isCorrect = false;
                }
                else if (finalAnsRightSide == finalAnsLeftSide)
                {
                    Debug.Log("Correct!!");
                    isCorrect = true;
                }
            }
        }
        else
        {
            // Plus-and-minus questions get no bracket checks. For example, 7-1=6 splits into 7-1
            // and 6, and 1-7=6 evaluates -6 against 6 and fails.
            string[] splitedString = currentUserEquationString.Split('=');

            // Rejects a side that starts or ends with an operator, such as a left side 7-, or that
            // contains two of + and - in a row, such as 7--1.
            if(splitedString[0].StartsWith("+") || splitedString[0].StartsWith("-") || splitedString[0].StartsWith("x")
                || splitedString[0].EndsWith("+") || splitedString[0].EndsWith("-") || splitedString[0].EndsWith("x")
                || splitedString[1].StartsWith("+") || splitedString[1].StartsWith("-") || splitedString[1].StartsWith("x")
                || splitedString[1].EndsWith("+") || splitedString[1].EndsWith("-") || splitedString[1].EndsWith("x")
                || splitedString[0].Contains("++") || splitedString[1].Contains("++")
                || splitedString[0].Contains("--") || splitedString[1].Contains("--")
                || splitedString[0].Contains("+-") || splitedString[1].Contains("+-")
                || splitedString[0].Contains("-+") || splitedString[1].Contains("-+"))
            {
                Debug.Log("Wrong equation symbol!!");
                isCorrect = false;
            }
            else
            {
                var finalAnsLeftSide = Evaluate(splitedString[0]);
                var finalAnsRightSide = Evaluate(splitedString[1]);
                Debug.Log("Left side: " + finalAnsLeftSide + ", Right side: " + finalAnsRightSide);

                // Equal doubles mean correct; because NaN never equals anything, an unreadable
                // side always lands in the wrong branch.
                if (finalAnsRightSide == finalAnsLeftSide )
                {
                    Debug.Log("Correct!!");
                    isCorrect = true;
                }
                else if (finalAnsLeftSide.ToString() == "NaN" || finalAnsRightSide.ToString() == "NaN" || finalAnsRightSide != finalAnsLeftSide)
                {
                    Debug.Log("Wrong!!");
                    isCorrect = false;
                }
            }
        }

        return isCorrect;
    }

    /// <summary>
    /// Colliders decide whether pieces react to the pointer. They are switched off at start and
    /// once an equation is complete, and back on when an intro finishes or the tutorial board
    /// reopens.
    /// </summary>
    void OnOffHexagonPiecesCollider (bool in_isOn)
    {
        for(int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesArray[i].GetComponent<BoxCollider2D>().enabled = in_isOn;
        }
    }

    /// <summary>
    /// Hides all twelve lines; used when the trail is reset or the equation is judged.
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
    /// Finds the line for an unordered pair of IDs and turns it on or off, so 3,5 and 5,3 both
    /// select link35LineObject. A pair with no line, such as 1 and 5, changes nothing.
    /// </summary>
    public void ActivateAndDeactivateParticularLinkLine(int in_previousID, int in_newID, bool in_isActivate)
    {
        if(in_isActivate)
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
        else if(!in_isActivate)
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
    /// Scatters totalBackgroundSpot copies of the spot prefab as children of backgroundEarth at
    /// unit scale.
    /// </summary>
    void GenerateRandomBackgroundSpot()
    {
        for(int i = 0; i < totalBackgroundSpot; i++)
        {
            GameObject backgroundSpotObject = Instantiate(backgroundSpotPrefab);
            backgroundSpotObject.transform.parent = backgroundEarth.transform;
            backgroundSpotObject.transform.localScale = Vector3.one;
            // Each spot lands at a random local point in a 5000-unit square centred on the
            // background.
            backgroundSpotObject.transform.localPosition = new Vector3(UnityEngine.Random.Range(-2500f, 2500f), UnityEngine.Random.Range(-2500f, 2500f), 0);
        }
    }

    /// <summary>
    /// Returns the board to a blank, invisible state before each question. It hides the answer
    /// display, rerolls the background props and zeroes the hexagon group's alpha, which
    /// StartQuestionTransitionAnimation later fades back in. It then clears the trail and
    /// re-enables all seven pieces with empty labels.
    /// </summary>
    void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        displayedAnswerString = string.Empty;
        displayAnswerLabelObject.SetActive(false);

        ResetBackgroundDecoration();

        hexagonObjectParent.GetComponent<UIWidget>().alpha = 0;

        ResetAnswerEquation();
        for (int i = 0; i < hexagonPiecesArray.Length; i++)
        {
            hexagonPiecesArray[i].SetActive(true);
            hexagonPiecesLabelClassArray[i].text = string.Empty;
        }
    }

    /// <summary>
    /// Clears only the stored answer string; the trail, labels and link lines stay as they are.
    /// </summary>
    void ResetQuestion()
    {
        userAnswerString = string.Empty;     
    }

    /// <summary>
    /// Reopens the tutorial board after a wrong answer: the trail is cleared, and the colliders and
    /// play flags that the completed release had turned off are restored.
    /// </summary>
    void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;

        ResetAnswerEquation();
        OnOffHexagonPiecesCollider(true);
        isGaming = true;
        isOffGame = false;
    }

    #endregion

    #region Animation Function

    /// <summary>
    /// Picks which amber and ore this question shows and returns stones, ambers and ores to the
    /// origin, hidden. It then moves the four fossils to distinct random anchor points.
    /// </summary>
    void ResetBackgroundDecoration()
    {
        // Random.Range with int bounds excludes the upper bound, so each ID is a valid array
        // index.
        randomAmberID = UnityEngine.Random.Range(0, amberObjectArray.Length);
        randomAmberOreID = UnityEngine.Random.Range(0, amberOreObjectArray.Length);

        for (int i = 0; i < smallStoneObjectArray.Length; i++)
        {
            smallStoneObjectArray[i].SetActive(true);
            smallStoneObjectArray[i].transform.localPosition = Vector3.zero;
            smallStoneObjectArray[i].GetComponent<UI2DSprite>().alpha = 0;
        }

        for (int i = 0; i < amberObjectArray.Length; i++)
        {
            amberObjectArray[i].SetActive(true);
            amberObjectArray[i].transform.localScale = Vector3.zero;
            amberObjectArray[i].transform.localPosition = Vector3.zero;
        }

        for (int i = 0; i < amberOreObjectArray.Length; i++)
        {
            amberOreObjectArray[i].SetActive(true);
            amberOreObjectArray[i].transform.localPosition = Vector3.zero;
            amberOreObjectArray[i].GetComponent<UI2DSprite>().alpha = 0;
        }

        lightGlowObject.GetComponent<UI2DSprite>().alpha = 0;
        lightRayParentObject.GetComponent<UIWidget>().alpha = 0;

        // Rejection sampling: draw a point and retry if it is already used. Entries start at -1 so
        // that no real point index matches an unfilled slot. The loop finishes only if there are
        // at least as many points as fossils, here nine for four.
        int[] fossilIndexArray = new int[fossilObjectArray.Length];
        int currentIndex = 0;
        int initialPt = 0;
        bool isSame = false;

        for (int i = 0; i < fossilIndexArray.Length; i++)
        {
            fossilIndexArray[i] = -1;
            fossilObjectArray[i].SetActive(true);
        }

        do
        {
            initialPt = UnityEngine.Random.Range(0, fossilInitialPointArray.Length);
            isSame = false;

            for (int i = 0; i < fossilIndexArray.Length; i++)
            {
                if (fossilIndexArray[i] == initialPt)
                {
                    isSame = true;
                    break;
                }
            }

            // Fossil k takes the k-th distinct point drawn.
            if (!isSame)
            {
                fossilIndexArray[currentIndex] = initialPt;
                fossilObjectArray[currentIndex].transform.localPosition = fossilInitialPointArray[initialPt].transform.localPosition;
                currentIndex++;
            }
        }
        while (currentIndex < fossilObjectArray.Length);
    }

    /// <summary>
    /// Showing fades only the fossils in; hiding fades the fossils, stones and light rays out. Ore
    /// and amber are handled by the coroutines.
    /// </summary>
    void OnOffBackgroundObjects(bool in_isOn)
    {
        if(in_isOn)
        {
            for (int i = 0; i < fossilObjectArray.Length; i++)
            {
                TweenAlpha.Begin(fossilObjectArray[i], 0.1f, 1f, 0);
            }
        }
        else if(!in_isOn)
        {
            for (int i = 0; i < fossilObjectArray.Length; i++)
            {
                TweenAlpha.Begin(fossilObjectArray[i], 0.1f, 0f, 0);
            }

            for (int i = 0; i < smallStoneObjectArray.Length; i++)
            {
                TweenAlpha.Begin(smallStoneObjectArray[i], 0.1f, 0f, 0);
            }

            TweenAlpha.Begin(lightRayParentObject, 0.3f, 0f, 0);
        }   
    }

    void OnOffButtons(bool in_isOn)
    {
        if(in_isOn)
        {
            if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
            {

            }
            else
            {

            }
        }
        else if(!in_isOn)
        {

        }
    }

    /// <summary>
    /// Hides the tutorial root, the tap catcher, every step panel and every highlight.
    /// </summary>
    void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive(false);
        tapAnywhereContainer.SetActive(false);

        foreach (GameObject tutorialObject in tutorialStepObjectList)
        {
            tutorialObject.SetActive(false);
        }

        foreach (GameObject tutorialObject in tutorialHighlightList)
        {
            tutorialObject.SetActive(false);
        }
    }

    /// <summary>
    /// in_index is the 0-based trail position. Each tap plays that position's tick clip and usually
    /// that position's musical clip, but the completing tap plays the last musical clip instead.
    /// </summary>
    void PlayHexagonPiecesSound(int in_index, bool in_isLast)
    {
        if(!in_isLast)
        {
            sfxAudioSource.PlayOneShot(hexagonPiecesTickAudio[in_index]);
            sfxAudioSource.PlayOneShot(hexagonPiecesMusicalAudio[in_index]);
        }
        else
        {
            Debug.Log("play last tap");
            sfxAudioSource.PlayOneShot(hexagonPiecesTickAudio[in_index]);
            sfxAudioSource.PlayOneShot(hexagonPiecesMusicalAudio[hexagonPiecesMusicalAudio.Length - 1]);
        }
    }


    #endregion

    #region Animation Courutine

    /// <summary>
    /// Brings in a question over about 1.1 s: the background jumps to a random offset, the fossils
    /// and then the chosen ore fade in, and the hexagon group bounces in. Input opens only at the
    /// end, and only if the game has not ended meanwhile. The timer and tick sound start only
    /// outside the tutorial.
    /// </summary>
    IEnumerator StartQuestionTransitionAnimation()
    {
        Debug.Log("Start background transition!!");

        var newBackgroundPosX = UnityEngine.Random.Range(-1500f, 1500f);
        var newBackgroundPosY = UnityEngine.Random.Range(-1200f, 1200f);
        TweenPosition.Begin(backgroundEarth, 0.1f, new Vector3(newBackgroundPosX, newBackgroundPosY, 0));

        yield return new WaitForSeconds(0.2f);

        OnOffBackgroundObjects(true);

        yield return new WaitForSeconds(0.2f);

        TweenAlpha.Begin(amberOreObjectArray[randomAmberOreID], 0.3f, 1f, 0);

        yield return new WaitForSeconds(0.3f);

        TweenAlpha tweenOutcome;
        tweenOutcome = TweenAlpha.Begin(hexagonObjectParent, 0.3f, 1f, 0);
        tweenOutcome.method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(0.4f);

        // A timeout during the intro leaves the colliders and play flags off.
        if (isEndGame)
        {
            yield break;
        }

        OnOffHexagonPiecesCollider(true);

        isGaming = true;
        isOffGame = false;

        if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            isCountingTimer = false;
        }
        else
        {
            isCountingTimer = true;
            // The tick source restarts for each question and is stopped in OnGameEnded or on
            // timeout.
            timeTickAudioSource.Play();
        }   
    }

    /// <summary>
    /// Shows the tutorial after the intro. The 0.2 s and 1.3 s waits add up to more than the
    /// roughly 1.1 s transition, so the overlay appears once the pieces are interactive.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");

        yield return new WaitForSeconds(0.2f);

        StartCoroutine(StartQuestionTransitionAnimation());

        yield return new WaitForSeconds(1.3f);

        tutorialMainParent.SetActive(true);

        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        foreach (GameObject tutorialObject in tutorialHighlightList)
        {
            tutorialObject.SetActive(true);
        }
    }

    /// <summary>
    /// Tutorial feedback. A correct equation switches to step 1 and leaves input closed, so play
    /// continues through OnClickContinueGameButton. A wrong one shows the retry text for a second,
    /// reopens the board, and restores the prompt a second later.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        yield return new WaitForSeconds(0.3f);

        // isCorrect was set by FormingUserEquation before this coroutine started.
        if (isCorrect)
        {
            yield return new WaitForSeconds(0.5f);

            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f); yield return new WaitForSeconds(0.1f);
        }
        else
        {
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            
            yield return new WaitForSeconds(1);
            ResetQuestionForTutorial();

            yield return new WaitForSeconds(1);
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        }
    }

    /// <summary>
    /// Short pause, then the shared intro, with no tutorial overlay.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        yield return new WaitForSeconds(0.1f);

        StartCoroutine(StartQuestionTransitionAnimation());    
    }

    /// <summary>
    /// In-game feedback, scoring and hand-off. It hides the board and bursts the ore, then branches
    /// on isCorrect: a correct answer reveals the amber and updates the counters, and a wrong one
    /// shows the expected equation. Afterwards it records the answer, updates the score and clears
    /// isRunningFeedbackAnimation before choosing between EndGame and NextQuestion.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        JsonAnswer userAnswer = new JsonAnswer();

        #region Feedback part

        Debug.Log("Inside start ore explosion animation");

        // The hexagon group fades out while the glow fades in; 0.4 s later the ore sprite is
        // hidden instantly under the explosion sound.
        TweenAlpha.Begin(hexagonObjectParent, 0.3f, 0, 0);

        lightGlowObject.SetActive(true);
        TweenAlpha.Begin(lightGlowObject, 0.3f, 1, 0);

        yield return new WaitForSeconds(0.4f);

        Debug.Log("start explosion sound and small stone come out");
        sfxAudioSource.PlayOneShot(rockExplosionAudio);
        amberOreObjectArray[randomAmberOreID].GetComponent<UI2DSprite>().alpha = 0;

        TweenAlpha.Begin(lightGlowObject, 0.2f, 0.5f, 0);

        for (int i = 0; i < smallStoneObjectArray.Length; i++)
        {
            TweenAlpha.Begin(smallStoneObjectArray[i], 0.1f, 1, 0);
        }

        // Stones fly to random spots in three directions: up-right, up-left and downward.
        TweenPosition.Begin(smallStoneObjectArray[0], 0.1f, new Vector3(UnityEngine.Random.Range(250f, 350f), UnityEngine.Random.Range(250f, 350f), 0));
        TweenPosition.Begin(smallStoneObjectArray[1], 0.1f, new Vector3(UnityEngine.Random.Range(-350f, -250f), UnityEngine.Random.Range(250f, 350f), 0));
        TweenPosition.Begin(smallStoneObjectArray[2], 0.1f, new Vector3(UnityEngine.Random.Range(-300f, 450f), UnityEngine.Random.Range(-450f, -250f), 0));

        if (isCorrect)
        {
            Debug.Log("show correct feedback");

            TweenAlpha.Begin(lightRayParentObject, 0.1f, 1, 0);
            isRotatingLightRay = true;

            // The amber chosen in ResetBackgroundDecoration grows from zero scale.
            TweenScale.Begin(amberObjectArray[randomAmberID], 0.3f, Vector3.one);
            TweenAlpha.Begin(amberObjectArray[randomAmberID], 0.3f, 1, 0);

            yield return new WaitForSeconds(0.4f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f); ShowCorrect();

            // Stones drift a further 30 units outward over 3 s from wherever they are at that
            // moment.
            TweenPosition.Begin(smallStoneObjectArray[0], 3f, new Vector3(smallStoneObjectArray[0].transform.localPosition.x + 30f, smallStoneObjectArray[0].transform.localPosition.y + 30f, 0));
            TweenPosition.Begin(smallStoneObjectArray[1], 3f, new Vector3(smallStoneObjectArray[1].transform.localPosition.x - 30f, smallStoneObjectArray[1].transform.localPosition.y + 30f, 0));
            TweenPosition.Begin(smallStoneObjectArray[2], 3f, new Vector3(smallStoneObjectArray[2].transform.localPosition.x + 30f, smallStoneObjectArray[2].transform.localPosition.y - 30f, 0));

            yield return new WaitForSeconds(1.5f);

            // The base count drives the score below; userTotalCorrectCount, further down, drives
            // only the counter label.
            IncreaseUserCorrectCount(); userAnswer.correct = "1";

            TweenScale.Begin(amberObjectArray[randomAmberID], 0.3f, new Vector3(0.2f, 0.2f, 0.2f));

            // The amber shrinks and moves to a fixed spot, then pulses and vanishes.
            TweenPosition.Begin(amberObjectArray[randomAmberID], 0.3f, new Vector3(-275f, 570f, 0f));

            TweenAlpha.Begin(lightRayParentObject, 0.1f, 0, 0);

            yield return new WaitForSeconds(0.2f);

            TweenScale.Begin(amberObjectArray[randomAmberID], 0.1f, new Vector3(0.5f, 0.5f, 0.5f));

            yield return new WaitForSeconds(0.1f);

            TweenScale.Begin(amberObjectArray[randomAmberID], 0.1f, new Vector3(0, 0, 0));

            userTotalCorrectCount++;

            questionCountLabelObject.GetComponent<UILabel>().text = userTotalCorrectCount.ToString();

            // The counter turns green from six correct answers on, so 5 shows red and 6 shows
            // green.
            if(userTotalCorrectCount < 6)
            {
                questionCountLabelObject.GetComponent<UILabel>().color = Color.red;
            }
            else if(userTotalCorrectCount >= 6)
            {
                questionCountLabelObject.GetComponent<UILabel>().color = Color.green;
            }
        }
        else
        {
            userEquationLabelObject.GetComponent<UILabel>().text = string.Empty;
            // The question's own token order, e.g. 7-1=6, is shown as the expected answer.
            displayAnswerLabelObject.GetComponent<UILabel>().text = displayedAnswerString;
            displayAnswerLabelObject.SetActive(true);

            yield return new WaitForSeconds(1);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f); ShowWrong();

            yield return new WaitForSeconds(1.5f);

            userAnswer.correct = "0";

            TweenPosition.Begin(smallStoneObjectArray[0], 3f, new Vector3(smallStoneObjectArray[0].transform.localPosition.x + 30f, smallStoneObjectArray[0].transform.localPosition.y + 30f, 0));
            TweenPosition.Begin(smallStoneObjectArray[1], 3f, new Vector3(smallStoneObjectArray[1].transform.localPosition.x - 30f, smallStoneObjectArray[1].transform.localPosition.y + 30f, 0));
            TweenPosition.Begin(smallStoneObjectArray[2], 3f, new Vector3(smallStoneObjectArray[2].transform.localPosition.x + 30f, smallStoneObjectArray[2].transform.localPosition.y - 30f, 0));
        }

        yield return new WaitForSeconds(0.2f);

        OnOffBackgroundObjects(false);

        #endregion

        // The record stores the question ID and the traced text, with correct set to 1 or 0 above.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);

        // The score is the base correct count times 1000, so 4 correct gives 4000. In accuracy
        // mode, the reset below happens after this score is set.
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(0.1f);

        // Cleared before the end check, so a timeout after this point calls EndGame directly from
        // FixedUpdate.
        isRunningFeedbackAnimation = false;

        // In accuracy mode, one wrong answer resets the correct count and ends the game
        // immediately.
        if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            ResetUserCorrectCount();
            EndGame();
        }
        else
        {
            // A timeout during feedback ends the game here instead of loading another question.
            if(isJumpToResult)
            {
                EndGame();
            }
            else
            {
                NextQuestion();
            } 
        }
    }

    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }
    #endregion

    #region Additional Tutorial
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }


    #endregion
}
