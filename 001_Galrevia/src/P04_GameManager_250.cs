/*
 * Runs a symmetry-line puzzle in which one gem shape is shown among eight labelled points, A to H,
 * and the player drags from one point to another to draw a line across it. Questions come from
 * JSON deserialized into the nested response types, or from five built-in questions used for the
 * tutorial. The question's difficulty string picks the point colour and the broken-piece sprites,
 * and its question string picks which gem parent is switched on and which variant its
 * P04_GemScript builds. Pressing a point starts a drag that FixedUpdate redraws, and releasing on
 * a linkable point completes the line and submits at once. Coroutines then play the
 * split-and-open-doors or the shatter sequence, record the answer and score, and move to the next
 * question or end the game. ResetObjectsBeforeQuestion must run before each question because those
 * sequences leave the board zoomed, the doors moved and the shapes hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using Newtonsoft.Json;
using UnityEngine.Networking;
using UnityEngine.UI;
using TMPro;
using System.Linq;

using UnityEngine.U2D;

/// <summary>
/// Fills in the hooks of GameManager_ZapZapMath for this puzzle. The base class drives the game
/// status and question index, and decides when each hook is called.
/// </summary>
public class P04_GameManager_250 : GameManager_ZapZapMath
{
    /// <summary>
    /// Set by DeserializeObjectFromJson. GetQuestionResponseData and the non-dummy branch of
    /// GetCurrentQuestion read it, so it must be filled before any real question is set up.
    /// </summary>
    JsonResponse_P250 questionData;
    /// <summary>
    /// Built once by GenerateDummyQuestions during OnStart. GetCurrentQuestion reads it only while
    /// useDummyData is true.
    /// </summary>
    List<ResponseQuestion_P250> dummyQuestionList;
    /// <summary>
    /// The question now on screen, replaced by SetUpDummyQuestion or SetUpRealQuestion. Answer
    /// checking, the release colour reset and the broken-piece colours all read its fields, so it
    /// must not change while a submit coroutine is running.
    /// </summary>
    ResponseQuestion_P250 currentQuestionClass = new ResponseQuestion_P250();

    int tutorialIndex;

    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;
    public GameObject interactiveTutorialPanel;
    public GameObject tutorialMainParent;
    public GameObject tutorialContinueGamePanel;
    public UILabel tutorial1Label;
    public GameObject highlightObjectsParent;
    /// <summary>
    /// Set true when the interactive tutorial starts, and back to false in OnStart and when the
    /// continue button is pressed.
    /// </summary>
    public bool isInteractiveTutorial;
    /// <summary>
    /// Result of the last OnAnswerSubmitted. The submit coroutines check it and then check it again
    /// after several yields, so it has to stay fixed until they finish.
    /// </summary>
    public bool isCorrect;
    /// <summary>
    /// Taken once in OnStart, right after the base index is reset, and not updated when later
    /// questions are set up.
    /// </summary>
    public int currentQuestionId;
    public GameObject submitButtonObject;
    public GameObject instructionPanelObject;
    public GameObject gamePanelParent;
    public GameObject blackCoverSpriteObject;
    public GameObject lineSpriteObject;
    public GameObject draggedItemSpriteObject;
    public GameObject pointLabelsParent;
    public GameObject pointAObject;
    public GameObject pointBObject;
    public GameObject pointCObject;
    public GameObject pointDObject;
    public GameObject pointEObject;
    public GameObject pointFObject;
    public GameObject pointGObject;
    public GameObject pointHObject;
    public GameObject selectedShapeParent;
    public GameObject squareParent;
    public GameObject rectangleParent;
    public GameObject triangleParent;
    public GameObject diamondParent;
    public GameObject roundedRectangleParent;
    public GameObject crossParent;
    public GameObject hexagonParent;
    public GameObject rhombusParent;
    public GameObject pieParent;
    public GameObject diagonalStripeParent;
    public GameObject lShapeParent;
    public GameObject houseParent;
    public GameObject heartParent;
    public GameObject moonParent;
    public GameObject sunParent;
    public GameObject tearDropParent;

    P04_GemScript squareGemScript;
    P04_GemScript rectangleGemScript;
    P04_GemScript triangleGemScript;
    P04_GemScript diamondGemScript;
    P04_GemScript roundedRectangleGemScript;
    P04_GemScript crossGemScript;
    P04_GemScript hexagonGemScript;
    P04_GemScript rhombusGemScript;
    P04_GemScript pieGemScript;
    P04_GemScript diagonalStripeGemScript;
    P04_GemScript lShapeGemScript;
    P04_GemScript houseGemScript;
    P04_GemScript heartGemScript;
    P04_GemScript moonGemScript;
    P04_GemScript sunGemScript;
    P04_GemScript tearDropGemScript;

    /// <summary>
    /// One point sprite for each difficulty: "1" blue, "2" green, "3" purple, "4" yellow and "5"
    /// red. The same mapping appears in the release handler and in the SetUpDifficulty methods.
    /// </summary>
    public Sprite bluePointSprite;
    public Sprite greenPointSprite;
    public Sprite purplePointSprite;
    public Sprite yellowPointSprite;
    public Sprite redPointSprite;

    /// <summary>
    /// Indices 0 to 7 into pointStringArray. The left index is the point where the drag began and
    /// the right index is the point where it ended. Both go back to 0 before each question and on a
    /// tutorial retry.
    /// </summary>
    public int leftPointID;
    public int rightPointID;
    /// <summary>
    /// Holds the question name, for example "Square 1". Matching uses the answer options, not this
    /// string.
    /// </summary>
    public string answerString;
    /// <summary>
    /// The two endpoint letters joined in drag order, for example "FB" for a drag from F to B. It
    /// is passed to the gem's split animation and sent as the recorded answer.
    /// </summary>
    public string userAnswerString;
    /// <summary>
    /// True from a point press until release. FixedUpdate moves the drag detector and the line only
    /// while it is set.
    /// </summary>
    public bool isTouchingScreen;
    /// <summary>
    /// Once true, point presses and the release logic are ignored until a reset clears the flag, so
    /// a finished line cannot be redrawn while its result animation plays.
    /// </summary>
    public bool isCompleteLine;
    /// <summary>
    /// Local position of the start point. The line is anchored here, and SetUpLineAngle measures
    /// the line length from it.
    /// </summary>
    Vector2 initialTouchPoint;
    Vector2 currentTouchPoint;

    public GameObject brokenPiecesParent;
    public GameObject leftDoorObject;
    public GameObject rightDoorObject;
    public GameObject leftGuardianObject;
    public GameObject rightGuardianObject;
    public GameObject leftGuardianParent;
    public GameObject rightGuardianParent;
    /// <summary>
    /// Captured in OnStart and restored before every question, because the success sequence tweens
    /// the doors and guardians off to the sides.
    /// </summary>
    Vector3 initialLeftDoorPosition;
    Vector3 initialRightDoorPosition;
    Vector3 initialLeftGuardianPosition;
    Vector3 initialRightGuardianPosition;

    public AudioClip gemBreakingAudio;
    public AudioClip doorOpenAudio;
    public AudioClip gemSeparatingAudio;
    public AudioSource sfxAudioSource;
    public GameObject gemBrokenParticle;

    UI2DSprite line2DSpriteClass;
    UI2DSprite pointA2DSpriteClass;
    UI2DSprite pointB2DSpriteClass;
    UI2DSprite pointC2DSpriteClass;
    UI2DSprite pointD2DSpriteClass;
    UI2DSprite pointE2DSpriteClass;
    UI2DSprite pointF2DSpriteClass;
    UI2DSprite pointG2DSpriteClass;
    UI2DSprite pointH2DSpriteClass;
    /// <summary>
    /// Tweens on the guardian parents. They are enabled only for a short window while the doors
    /// open, then disabled, and their parents are set back to zero on reset.
    /// </summary>
    TweenPosition leftGuardianParentTPClass;
    TweenPosition rightGuardianParentTPClass;

    public List<GameObject> tutorialStepObjectList = new List<GameObject> ();

    /// <summary>
    /// These strings are passed through GameSetting.GetLocalizedString before they are shown, so
    /// they serve as lookup keys as well as default text.
    /// </summary>
    string storyTextArray = "We must solve the gem puzzle of the Guardians of Symmetria to get the treasure!";
    string tutorialText1 = "Look at the Gem and drag across to form a line of symmetry.";
    string tutorialWrongFeedbackString = "That's not right. Try again.";
    string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    /// <summary>
    /// Filled and added to dummyQuestionList in GenerateDummyQuestions. Reusing the same instances
    /// means each regeneration overwrites them in place.
    /// </summary>
    ResponseQuestion_P250 dummyQuestion1 = new ResponseQuestion_P250 ();
    ResponseQuestion_P250 dummyQuestion2 = new ResponseQuestion_P250 ();
    ResponseQuestion_P250 dummyQuestion3 = new ResponseQuestion_P250 ();
    ResponseQuestion_P250 dummyQuestion4 = new ResponseQuestion_P250 ();
    ResponseQuestion_P250 dummyQuestion5 = new ResponseQuestion_P250 ();

    public GameObject[] pointSpriteObject = new GameObject[8];
    /// <summary>
    /// Maps point IDs to letters. The order has to match the IDs passed by the OnPressPoint
    /// handlers and the IDs returned by ReturnPointLabelID, or answers would be built from the
    /// wrong letters.
    /// </summary>
    string[] pointStringArray = new string[] { "A", "B", "C", "D", "E", "F", "G", "H" };
    /// <summary>
    /// Six sprites per colour, indexed in parallel with brokenPiecesObjectArray. SetUpBrokenPieces
    /// loops over the six cached pieces, so each colour array needs at least six entries.
    /// </summary>
    public Sprite[] blueBrokenSpriteArray = new Sprite[6];
    public Sprite[] redBrokenSpriteArray = new Sprite[6];
    public Sprite[] greenBrokenSpriteArray = new Sprite[6];
    public Sprite[] purpleBrokenSpriteArray = new Sprite[6];
    public Sprite[] yellowBrokenSpriteArray = new Sprite[6];
    /// <summary>
    /// Pieces and their fly-out targets are paired by index. The shatter loop runs over the pieces
    /// array and reads the matching target, so both arrays need the same length.
    /// </summary>
    public GameObject[] brokenPiecesObjectArray = new GameObject[6];
    public GameObject[] targetBrokenPiecesPoint = new GameObject[6];
    /// <summary>
    /// UI2DSprite components of the broken pieces, cached in OnStart so sprites can be swapped
    /// without repeated GetComponent calls.
    /// </summary>
    UI2DSprite[] brokenPieces2DSpriteClassArray = new UI2DSprite[6];

    /// <summary>
    /// Newtonsoft target for the whole response. Only its data payload is used here.
    /// </summary>
    public class JsonResponse_P250 : JsonResponse
    {
        public ResponseData_P250 data { get; set; }
    }

    public class ResponseData_P250 : ResponseData
    {
        public List<ResponseQuestion_P250> questions { get; set; }
    }

    /// <summary>
    /// Adds four answer slots to the base question. Each slot holds a pair of point letters such as
    /// "BF". The built-in questions fill unused slots with "0", which contains no letter from A to
    /// H, so those slots can never match.
    /// </summary>
    public class ResponseQuestion_P250 : ResponseQuestion
    {
        public string answer_option_1;
        public string answer_option_2;
        public string answer_option_3;
        public string answer_option_4;
    }

    protected override void DeserializeObjectFromJson (string jsonString)
    {
        // Stores the parsed response in questionData. A malformed string would make Newtonsoft
        // throw before anything is stored.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P250> (jsonString);
    }

    protected override ResponseData GetQuestionResponseData ()
    {
        return questionData.data;
    }

    /// <summary>
    /// Uses the base class's current index against whichever source useDummyData selects. The
    /// set-up methods set that flag just before calling here, and the index must be in range for
    /// that list; the built-in list has five entries.
    /// </summary>
    protected ResponseQuestion_P250 GetCurrentQuestion ()
    {
        if (!useDummyData)
        {
            return questionData.data.questions [GetCurrentQuestionIndex ()];
        }
        else
        {
            return dummyQuestionList [GetCurrentQuestionIndex ()];
        }
    }

    /// <summary>
    /// One-time start-up. It caches the sprite, tween and gem components that later methods use
    /// without null checks, records the rest positions, hides the board behind the black cover and
    /// builds the built-in questions.
    /// </summary>
    protected override void OnStart ()
    {
        GetSoundManager ().PlayBackgroundMusic (backgroundMusicClip);
        isInteractiveTutorial = false;
        isCorrect = false;

        // The index is reset before it is read so currentQuestionId starts from the first
        // question.
        ResetCurrentQuestionIndex ();
        currentQuestionId = GetCurrentQuestionIndex ();

        line2DSpriteClass = lineSpriteObject.GetComponent<UI2DSprite> ();
        pointA2DSpriteClass = pointAObject.GetComponent<UI2DSprite> ();
        pointB2DSpriteClass = pointBObject.GetComponent<UI2DSprite> ();
        pointC2DSpriteClass = pointCObject.GetComponent<UI2DSprite> ();
        pointD2DSpriteClass = pointDObject.GetComponent<UI2DSprite> ();
        pointE2DSpriteClass = pointEObject.GetComponent<UI2DSprite> ();
        pointF2DSpriteClass = pointFObject.GetComponent<UI2DSprite> ();
        pointG2DSpriteClass = pointGObject.GetComponent<UI2DSprite> ();
        pointH2DSpriteClass = pointHObject.GetComponent<UI2DSprite> ();
        leftGuardianParentTPClass = leftGuardianParent.GetComponent<TweenPosition> ();
        rightGuardianParentTPClass = rightGuardianParent.GetComponent<TweenPosition> ();

        squareGemScript = squareParent.GetComponent<P04_GemScript> ();
        rectangleGemScript = rectangleParent.GetComponent<P04_GemScript> ();
        triangleGemScript = triangleParent.GetComponent<P04_GemScript> ();
        diamondGemScript = diamondParent.GetComponent<P04_GemScript> ();
        roundedRectangleGemScript = roundedRectangleParent.GetComponent<P04_GemScript> ();
        crossGemScript = crossParent.GetComponent<P04_GemScript> ();
        hexagonGemScript = hexagonParent.GetComponent<P04_GemScript> ();
        rhombusGemScript = rhombusParent.GetComponent<P04_GemScript> ();
        pieGemScript = pieParent.GetComponent<P04_GemScript> ();
        diagonalStripeGemScript = diagonalStripeParent.GetComponent<P04_GemScript> ();
        lShapeGemScript = lShapeParent.GetComponent<P04_GemScript> ();
        houseGemScript = houseParent.GetComponent<P04_GemScript> ();
        heartGemScript = heartParent.GetComponent<P04_GemScript> ();
        moonGemScript = moonParent.GetComponent<P04_GemScript> ();
        sunGemScript = sunParent.GetComponent<P04_GemScript> ();
        tearDropGemScript = tearDropParent.GetComponent<P04_GemScript> ();

        // Assumes brokenPiecesObjectArray holds at least as many objects as the six-slot cache.
        for (int i = 0; i < brokenPieces2DSpriteClassArray.Length; i++)
        {
            brokenPieces2DSpriteClassArray [i] = brokenPiecesObjectArray [i].GetComponent<UI2DSprite> ();
        }

        // Each gem script records where its pieces rest, so later split or shatter animations can
        // be undone.
        SetUpAllInitialPositions ();

        // These local positions become the targets that ResetObjectsBeforeQuestion restores after
        // a successful door-opening sequence.
        initialLeftDoorPosition = leftDoorObject.transform.localPosition;
        initialRightDoorPosition = rightDoorObject.transform.localPosition;
        initialLeftGuardianPosition = leftGuardianObject.transform.localPosition;
        initialRightGuardianPosition = rightGuardianObject.transform.localPosition;

        storyLabelClass.text = GameSetting.GetLocalizedString (storyTextArray);
        continueGameLabelClass.text = GameSetting.GetLocalizedString (tutorialCorrectFeedbackString);

        // Starting at full scale and active keeps the board covered until an initializing
        // coroutine shrinks the cover away.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive (true);
        OnOffAllInteractiveTutorialObjects (false);

        // Must run before the tutorial sets up its first question, because SetUpDummyQuestion
        // reads dummyQuestionList.
        GenerateDummyQuestions ();

        Debug.Log ("on start() now");
    }

    protected override void SetUpGame ()
    {

    }

    protected override void OnJsonDataDeserialized ()
    {

    }

    protected override void OnGameStarted ()
    {
        // The first real question is set up here, and later ones through RunNextQuestionAnimation.
        InitializeQuestion ();
    }

    protected override void OnGameEnded ()
    {

    }

    // FlowChart (main game): 
    // Start() => Init() => (Tutorial: => [Submit]) => Start
    protected override void InitializeQuestion ()
    {
        // Every question begins with a full reset. Then the current game status picks the tutorial
        // path, which uses a built-in question, or the real path, which uses server data. Any
        // other status gets only the reset.
        Debug.Log ("initialize question for state" + GetCurrentGameStatus ().ToString ());

        ResetObjectsBeforeQuestion ();

        if (GetCurrentGameStatus () == GameStatus.TUTORIAL)
        {
            SetUpDummyQuestion ();
            StartCoroutine (RunAnimationOfInitializingTutorialQuestion ());
        }
        else if (GetCurrentGameStatus () == GameStatus.GAME_STARTED)
        {
            SetUpRealQuestion ();
            StartCoroutine (RunAnimationOfInitializingQuestion ());
        }

        Debug.Log ("finish initialize question");
    }

    // function for interactive tutorial
    protected override void ProceedToGameTutorial ()
    {
        Debug.Log ("proceed to game tutorial () now");
        // The coroutine raises the tutorial flag and waits 0.1 s before InitializeQuestion, so the
        // base status must read TUTORIAL by then for the tutorial branch to be taken.
        StartCoroutine (StartInteractiveTutorialAnimation ());
    }

    protected override void ProceedToPlayingGame ()
    {
        // StartGame belongs to the base class; when it reaches OnGameStarted, the first real
        // question is set up.
        Debug.Log ("proceed to play in game () now");

        StartGame ();
    }

    protected override void OnAnswerSubmitted ()
    {
        // An answer is correct when both endpoint letters appear in the same option. With option
        // "BF", a drag from F to B gives "FB", and both Contains checks pass, so direction does
        // not matter. A drag from B to C fails for "BF" because "C" is missing, and the other
        // options are then tried in turn.
        Debug.Log ("left point: " + pointStringArray [leftPointID] + ", right point: " + pointStringArray [rightPointID]);

        isCorrect = false;

        // Stored in drag order, so a reversed correct line is recorded as "FB" even though the
        // option reads "BF".
        userAnswerString = pointStringArray [leftPointID] + pointStringArray [rightPointID];

        if ((currentQuestionClass.answer_option_1.Contains (pointStringArray [leftPointID]) && currentQuestionClass.answer_option_1.Contains (pointStringArray [rightPointID])) ||
           (currentQuestionClass.answer_option_2.Contains (pointStringArray [leftPointID]) && currentQuestionClass.answer_option_2.Contains (pointStringArray [rightPointID])) ||
           (currentQuestionClass.answer_option_3.Contains (pointStringArray [leftPointID]) && currentQuestionClass.answer_option_3.Contains (pointStringArray [rightPointID])) ||
           (currentQuestionClass.answer_option_4.Contains (pointStringArray [leftPointID]) && currentQuestionClass.answer_option_4.Contains (pointStringArray [rightPointID])))
        {
            isCorrect = true;
        }

        // The same correctness result feeds two different sequences: the real one records and
        // scores the answer, while the tutorial one only gives feedback.
        if (GetCurrentGameStatus () == GameStatus.GAME_STARTED)
        {
            RunSubmittingAnswer ();
        }
        else if (GetCurrentGameStatus () == GameStatus.TUTORIAL)
        {
            RunSubmittingAnswerForTutorial ();
        }
    }

    protected override void RunSubmittingAnswer ()
    {
        StartCoroutine (RunAnimationOfSubmittingAnswer ());
    }

    protected override void RunSubmittingAnswerForTutorial ()
    {
        StartCoroutine (RunAnimationOfSubmittingAnswerDuringTutorial ());
    }

    protected override void RunNextQuestionAnimation ()
    {
        Debug.Log ("run next question animation");
        // No transition animation plays here; the next question goes straight through
        // InitializeQuestion and its reset.
        InitializeQuestion ();
    }

    protected override void GenerateDummyQuestions ()
    {
        // A new list is created on each call, so calling this again replaces the list rather than
        // adding duplicates.
        dummyQuestionList = new List<ResponseQuestion_P250>();

        dummyQuestion1.id = "1";
        dummyQuestion1.question = "Triangle 1";
        dummyQuestion1.difficulty = "1";
        // Only "Triangle 1" has a single valid line here. The squares accept all four pairs, and
        // the rectangle accepts "BF" and "DH". Every built-in question is difficulty "1", which
        // matches the tutorial always using SetUpDifficulty1.
        dummyQuestion1.answer_option_1 = "BF";
        dummyQuestion1.answer_option_2 = "0";
        dummyQuestion1.answer_option_3 = "0";
        dummyQuestion1.answer_option_4 = "0";

        dummyQuestion2.id = "2";
        dummyQuestion2.question = "Triangle 2";
        dummyQuestion2.difficulty = "1";
        dummyQuestion2.answer_option_1 = "DH";
        dummyQuestion2.answer_option_2 = "0";
        dummyQuestion2.answer_option_3 = "0";
        dummyQuestion2.answer_option_4 = "0";

        dummyQuestion3.id = "3";
        dummyQuestion3.question = "Square 1";
        dummyQuestion3.difficulty = "1";
        dummyQuestion3.answer_option_1 = "AE";
        dummyQuestion3.answer_option_2 = "BF";
        dummyQuestion3.answer_option_3 = "CG";
        dummyQuestion3.answer_option_4 = "DH";

        dummyQuestion4.id = "4";
        dummyQuestion4.question = "Square 2";
        dummyQuestion4.difficulty = "1";
        dummyQuestion4.answer_option_1 = "AE";
        dummyQuestion4.answer_option_2 = "BF";
        dummyQuestion4.answer_option_3 = "CG";
        dummyQuestion4.answer_option_4 = "DH";

        dummyQuestion5.id = "5";
        dummyQuestion5.question = "Rectangle 1";
        dummyQuestion5.difficulty = "1";
        dummyQuestion5.answer_option_1 = "BF";
        dummyQuestion5.answer_option_2 = "DH";
        dummyQuestion5.answer_option_3 = "0";
        dummyQuestion5.answer_option_4 = "0";

        dummyQuestionList.Add (dummyQuestion1);
        dummyQuestionList.Add (dummyQuestion2);
        dummyQuestionList.Add (dummyQuestion3);
        dummyQuestionList.Add (dummyQuestion4);
        dummyQuestionList.Add (dummyQuestion5);
    }

    void Update ()
    {
    }

    /// <summary>
    /// The pointer is read in screen space, converted through the UI camera to world space and
    /// applied to the detector. The detector's resulting local position then sets the line's length
    /// and angle, so the line follows the pointer every physics step while a drag is active.
    /// </summary>
    void FixedUpdate ()
    {
        if (isTouchingScreen)
        {
            currentTouchPoint = UICamera.mainCamera.ScreenToWorldPoint (Input.mousePosition);
            draggedItemSpriteObject.transform.position = currentTouchPoint;
            SetUpLineAngle (draggedItemSpriteObject.transform.localPosition);
        }
    }

    public void OnClickContinueGameButton ()
    {
        // Tutorial objects are hidden and the flag cleared before ProceedToPlayingGame, so nothing
        // from the tutorial stays on screen when real play starts.
        isInteractiveTutorial = false;
        OnOffAllInteractiveTutorialObjects (false);
        ProceedToPlayingGame ();
    }

    public void OnClickSubmitButton ()
    {
        Debug.Log ("pressing submit button");
        OnAnswerSubmitted ();
    }

    /// <summary>
    /// Each point handler passes its own object and a fixed ID from 0 to 7 in the order of
    /// pointStringArray. A press is ignored once a line is complete.
    /// </summary>
    public void OnPressPointALabel ()
    {
        if (!isCompleteLine)
        {
            SetUpInitialPoint (pointAObject, 0);
        }
    }

    public void OnPressPointBLabel ()
    {
        if (!isCompleteLine)
        {
            SetUpInitialPoint (pointBObject, 1);
        }
    }

    public void OnPressPointCLabel ()
    {
        if (!isCompleteLine)
        {
            SetUpInitialPoint (pointCObject, 2);
        }
    }

    public void OnPressPointDLabel ()
    {
        if (!isCompleteLine)
        {
            SetUpInitialPoint (pointDObject, 3);
        }
    }

    public void OnPressPointELabel ()
    {
        if (!isCompleteLine)
        {
            SetUpInitialPoint (pointEObject, 4);
        }
    }

    public void OnPressPointFLabel ()
    {
        if (!isCompleteLine)
        {
            SetUpInitialPoint (pointFObject, 5);
        }
    }

    public void OnPressPointGLabel ()
    {
        if (!isCompleteLine)
        {
            SetUpInitialPoint (pointGObject, 6);
        }
    }

    public void OnPressPointHLabel ()
    {
        if (!isCompleteLine)
        {
            SetUpInitialPoint (pointHObject, 7);
        }
    }

    /// <summary>
    /// Runs on any release. If the detector reports a linkable point, the line is completed and
    /// submitted. Otherwise the line is hidden and the points get their difficulty sprite again,
    /// which also clears the grey tint on the start point. Either way the detector is then hidden,
    /// because the isCompleteLine check happened before FormingCompleteLine set the flag.
    /// </summary>
    public void OnReleasePointLabels ()
    {
        Debug.Log ("release points");
        isTouchingScreen = false;

        if (!isCompleteLine)
        {
            if (draggedItemSpriteObject.GetComponent<P04_DetectorScript> ().isLinkable)
            {
                FormingCompleteLine (draggedItemSpriteObject.GetComponent<P04_DetectorScript> ().collidedObject);
            }
            else
            {
                lineSpriteObject.SetActive (false);

                // Chooses the same colour that the question's set-up applied. An unknown
                // difficulty only logs, which leaves the start point tinted grey.
                switch (currentQuestionClass.difficulty)
                {
                    case "1":
                        SetPointObjectsColor (bluePointSprite);
                        break;
                    case "2":
                        SetPointObjectsColor (greenPointSprite);
                        break;
                    case "3":
                        SetPointObjectsColor (purplePointSprite);
                        break;
                    case "4":
                        SetPointObjectsColor (yellowPointSprite);
                        break;
                    case "5":
                        SetPointObjectsColor (redPointSprite);
                        break;
                    default:
                        Debug.Log ("error in set up real question");
                        break;
                }                
            }

            draggedItemSpriteObject.SetActive (false);
            draggedItemSpriteObject.GetComponent<P04_DetectorScript> ().OnOffDetector (false, null);
        }
    }

    void SetUpDummyQuestion ()
    {
        // Forces the built-in source and always uses the difficulty-1 layout, whatever difficulty
        // the built-in question states.
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion ();
        Debug.Log ("set up dummy question: " + currentQuestionClass.question
        + ", option list: " + currentQuestionClass.answer_option_1 + ", "
        + currentQuestionClass.answer_option_2 + ", "
        + currentQuestionClass.answer_option_3 + ", "
        + currentQuestionClass.answer_option_4);

        answerString = currentQuestionClass.question;
        SetUpDifficulty1 ();
    }

    void SetUpRealQuestion ()
    {
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion ();
        Debug.Log ("set up question: " + currentQuestionClass.question
        + ", option list: " + currentQuestionClass.answer_option_1 + ", "
        + currentQuestionClass.answer_option_2 + ", "
        + currentQuestionClass.answer_option_3 + ", "
        + currentQuestionClass.answer_option_4);

        answerString = currentQuestionClass.question;

        // Difficulty picks the colour tier and the set of shapes, and the question name is matched
        // inside that tier. A name from a different tier falls to that tier's default, which only
        // logs.
        switch (currentQuestionClass.difficulty)
        {
            case "1":
                SetUpDifficulty1 ();
                break;
            case "2":
                SetUpDifficulty2 ();
                break;
            case "3":
                SetUpDifficulty3 ();
                break;
            case "4":
                SetUpDifficulty4 ();
                break;
            case "5":
                SetUpDifficulty5 ();
                break;
            default:
                Debug.Log ("error in set up real question");
                break;
        }

        // ResetObjectsBeforeQuestion cleared selectedShapeParent, so it is null here only when no
        // shape case matched the question name. Turning the main sprite on shows the whole gem
        // before it is cut.
        if (selectedShapeParent != null)
        {
            Debug.Log ("change main sprite to 1f");
            selectedShapeParent.GetComponent<P04_GemScript> ().OnOffMainSpriteObject (true);
        }
        else
        {
            Debug.Log ("error, selectedShapeParent is empty!!");
        }  
    }

    void SetUpDifficulty1 ()
    {
        // Names must match exactly, including case and spacing. The trailing number is passed to
        // the gem script as the variant. The point colour is applied even when no shape matched.
        switch (currentQuestionClass.question)
        {
            case "Square 1":
                selectedShapeParent = squareParent;
                squareParent.SetActive (true);
                squareGemScript.SetUpBlueSquareGem (1);
                break;
            case "Square 2":
                selectedShapeParent = squareParent;
                squareParent.SetActive (true);
                squareGemScript.SetUpBlueSquareGem (2);
                break;
            case "Rectangle 1":
                selectedShapeParent = rectangleParent;
                rectangleParent.SetActive (true);
                rectangleGemScript.SetUpBlueRectangleGem (1);
                break;
            case "Rectangle 2":
                selectedShapeParent = rectangleParent;
                rectangleParent.SetActive (true);
                rectangleGemScript.SetUpBlueRectangleGem (2);
                break;
            case "Triangle 1":
                selectedShapeParent = triangleParent;
                triangleParent.SetActive (true);
                triangleGemScript.SetUpBlueTriangleGem (1);
                break;
            case "Triangle 2":
                selectedShapeParent = triangleParent;
                triangleParent.SetActive (true);
                triangleGemScript.SetUpBlueTriangleGem (2);
            break;
            default:
            Debug.Log ("error in set up difficulty 1 shape id: " + currentQuestionClass.question);
                break;
        }

        SetPointObjectsColor (bluePointSprite);
    }

    void SetUpDifficulty2 ()
    {
        // Green tier. It has the same structure as difficulty 1, with diamond, rounded rectangle
        // and cross in two variants each.
        switch (currentQuestionClass.question)
        {
            case "Diamond 1":
                selectedShapeParent = diamondParent;
                diamondParent.SetActive (true);
                diamondGemScript.SetUpGreenDiamondGem (1);
                break;
            case "Diamond 2":
                selectedShapeParent = diamondParent;
                diamondParent.SetActive (true);
                diamondGemScript.SetUpGreenDiamondGem (2);
                break;
            case "Rounded Rectangle 1":
                selectedShapeParent = roundedRectangleParent;
                roundedRectangleParent.SetActive (true);
                roundedRectangleGemScript.SetUpGreenRoundedRectangleGem (1);
                break;
            case "Rounded Rectangle 2":
                selectedShapeParent = roundedRectangleParent;
                roundedRectangleParent.SetActive (true);
                roundedRectangleGemScript.SetUpGreenRoundedRectangleGem (2);
                break;
            case "Cross 1":
                selectedShapeParent = crossParent;
                crossParent.SetActive (true);
                crossGemScript.SetUpGreenCrossGem (1);
                break;
            case "Cross 2":
                selectedShapeParent = crossParent;
                crossParent.SetActive (true);
                crossGemScript.SetUpGreenCrossGem (2);
            break;
            default:
            Debug.Log ("error in set up difficulty 2 shape id: " + currentQuestionClass.question);
                break;
        }

        SetPointObjectsColor (greenPointSprite);
    }

    void SetUpDifficulty3 ()
    {
        // Purple tier with hexagon, rhombus and pie, two variants each.
        switch (currentQuestionClass.question)
        {
            case "Hexagon 1":
                selectedShapeParent = hexagonParent;
                hexagonParent.SetActive (true);
                hexagonGemScript.SetUpPurpleHexagonGem (1);
                break;
            case "Hexagon 2":
                selectedShapeParent = hexagonParent;
                hexagonParent.SetActive (true);
                hexagonGemScript.SetUpPurpleHexagonGem (2);
                break;
            case "Rhombus 1":
                selectedShapeParent = rhombusParent;
                rhombusParent.SetActive (true);
                rhombusGemScript.SetUpPurpleRhombusGem (1);
                break;
            case "Rhombus 2":
                selectedShapeParent = rhombusParent;
                rhombusParent.SetActive (true);
                rhombusGemScript.SetUpPurpleRhombusGem (2);
                break;
            case "Pie 1":
                selectedShapeParent = pieParent;
                pieParent.SetActive (true);
                pieGemScript.SetUpPurplePieGem (1);
                break;
            case "Pie 2":
                selectedShapeParent = pieParent;
                pieParent.SetActive (true);
                pieGemScript.SetUpPurplePieGem (2);
                break;
            default:
            Debug.Log ("error in set up difficulty 3 shape id: " + currentQuestionClass.question);
                break;
        }

        SetPointObjectsColor (purplePointSprite);
    }

    void SetUpDifficulty4 ()
    {
        // Yellow tier. Diagonal stripe, L shape and house each have four variants, passed to the
        // gem script as 1 to 4.
        switch (currentQuestionClass.question)
        {
            case "Diagonal Stripe 1":
                selectedShapeParent = diagonalStripeParent;
                diagonalStripeParent.SetActive (true);
                diagonalStripeGemScript.SetUpYellowStripeGem (1);
                break;
            case "Diagonal Stripe 2":
                selectedShapeParent = diagonalStripeParent;
                diagonalStripeParent.SetActive (true);
                diagonalStripeGemScript.SetUpYellowStripeGem (2);
                break;
            case "Diagonal Stripe 3":
                selectedShapeParent = diagonalStripeParent;
                diagonalStripeParent.SetActive (true);
                diagonalStripeGemScript.SetUpYellowStripeGem (3);
                break;
            case "Diagonal Stripe 4":
                selectedShapeParent = diagonalStripeParent;
                diagonalStripeParent.SetActive (true);
                diagonalStripeGemScript.SetUpYellowStripeGem (4);
                break;
            case "L Shape 1":
                selectedShapeParent = lShapeParent;
                lShapeParent.SetActive (true);
                lShapeGemScript.SetUpYellowLShapeGem (1);
                break;
            case "L Shape 2":
                selectedShapeParent = lShapeParent;
                lShapeParent.SetActive (true);
                lShapeGemScript.SetUpYellowLShapeGem (2);
                break;
            case "L Shape 3":
                selectedShapeParent = lShapeParent;
                lShapeParent.SetActive (true);
                lShapeGemScript.SetUpYellowLShapeGem (3);
                break;
            case "L Shape 4":
                selectedShapeParent = lShapeParent;
                lShapeParent.SetActive (true);
                lShapeGemScript.SetUpYellowLShapeGem (4);
                break;
            case "House 1":
                selectedShapeParent = houseParent;
                houseParent.SetActive (true);
                houseGemScript.SetUpYellowHouseGem (1);
                break;
            case "House 2":
                selectedShapeParent = houseParent;
                houseParent.SetActive (true);
                houseGemScript.SetUpYellowHouseGem (2);
                break;
            case "House 3":
                selectedShapeParent = houseParent;
                houseParent.SetActive (true);
                houseGemScript.SetUpYellowHouseGem (3);
                break;
            case "House 4":
                selectedShapeParent = houseParent;
                houseParent.SetActive (true);
                houseGemScript.SetUpYellowHouseGem (4);
            break;
            default:
            Debug.Log ("error in set up difficulty 4 shape id: " + currentQuestionClass.question);
                break;
        }

        SetPointObjectsColor (yellowPointSprite);
    }

    void SetUpDifficulty5 ()
    {
        // Red tier. Heart, moon and teardrop have four variants each, and sun has two.
        switch (currentQuestionClass.question)
        {
            case "Heart 1":
                selectedShapeParent = heartParent;
                heartParent.SetActive (true);
                heartGemScript.SetUpRedHeartGem (1);
                break;
            case "Heart 2":
                selectedShapeParent = heartParent;
                heartParent.SetActive (true);
                heartGemScript.SetUpRedHeartGem (2);
                break;
            case "Heart 3":
                selectedShapeParent = heartParent;
                heartParent.SetActive (true);
                heartGemScript.SetUpRedHeartGem (3);
                break;
            case "Heart 4":
                selectedShapeParent = heartParent;
                heartParent.SetActive (true);
                heartGemScript.SetUpRedHeartGem (4);
                break;
            case "Moon 1":
                selectedShapeParent = moonParent;
                moonParent.SetActive (true);
                moonGemScript.SetUpRedMoonGem (1);
                break;
            case "Moon 2":
                selectedShapeParent = moonParent;
                moonParent.SetActive (true);
                moonGemScript.SetUpRedMoonGem (2);
                break;
            case "Moon 3":
                selectedShapeParent = moonParent;
                moonParent.SetActive (true);
                moonGemScript.SetUpRedMoonGem (3);
                break;
            case "Moon 4":
                selectedShapeParent = moonParent;
                moonParent.SetActive (true);
                moonGemScript.SetUpRedMoonGem (4);
                break;
            case "Sun 1":
                selectedShapeParent = sunParent;
                sunParent.SetActive (true);
                sunGemScript.SetUpRedSunGem (1);
                break;
            case "Sun 2":
                selectedShapeParent = sunParent;
                sunParent.SetActive (true);
                sunGemScript.SetUpRedSunGem (2);
                break;
            case "Teardrop 1":
                selectedShapeParent = tearDropParent;
                tearDropParent.SetActive (true);
                tearDropGemScript.SetUpRedTearDropGem (1);
                break;
            case "Teardrop 2":
                selectedShapeParent = tearDropParent;
                tearDropParent.SetActive (true);
                tearDropGemScript.SetUpRedTearDropGem (2);
                break;
            case "Teardrop 3":
                selectedShapeParent = tearDropParent;
                tearDropParent.SetActive (true);
                tearDropGemScript.SetUpRedTearDropGem (3);
                break;
            case "Teardrop 4":
                selectedShapeParent = tearDropParent;
                tearDropParent.SetActive (true);
                tearDropGemScript.SetUpRedTearDropGem (4);
            break;
            default:
            Debug.Log ("error in set up difficulty 5 shape id: " + currentQuestionClass.question);
                break;
        }

        SetPointObjectsColor (redPointSprite);
    }

    /// <summary>
    /// Anchors the line at the pressed point with width 1 so it starts as a dot, and tints that
    /// point grey to mark it as the start. It stores the start ID and switches the detector on with
    /// the start point passed in. isTouchingScreen is set last, so FixedUpdate only starts tracking
    /// once the anchor is ready.
    /// </summary>
    void SetUpInitialPoint (GameObject in_pointObject, int in_leftPointID)
    {
        Debug.Log ("set up initial point: " + in_leftPointID);
        initialTouchPoint = in_pointObject.transform.localPosition;

        line2DSpriteClass.width = 1;

        lineSpriteObject.SetActive (true);
        lineSpriteObject.transform.localPosition = initialTouchPoint;

        in_pointObject.GetComponent<UI2DSprite> ().color = Color.grey;

        leftPointID = in_leftPointID;
        draggedItemSpriteObject.SetActive (true);
        draggedItemSpriteObject.GetComponent<P04_DetectorScript> ().OnOffDetector (true, in_pointObject);
        isTouchingScreen = true;
    }

    /// <summary>
    /// Called when a release lands on a linkable point. The end point's ID comes from
    /// ReturnPointLabelID, and that point is tinted grey as well.
    /// </summary>
    public void FormingCompleteLine (GameObject in_collidedObject)
    {
        Debug.Log ("forming complete line with end point: " + in_collidedObject.name);
        rightPointID = ReturnPointLabelID (in_collidedObject);
        in_collidedObject.GetComponent<UI2DSprite> ().color = Color.grey;

        // assign the intersected point to the finished line object
        draggedItemSpriteObject.transform.localPosition = in_collidedObject.transform.localPosition;
        // The detector is snapped onto the end point first because SetUpLineAngle takes its
        // direction from the detector's position. Without the snap, the line would keep the angle
        // of the last pointer sample.
        SetUpLineAngle (in_collidedObject.transform.localPosition);
        // Set before submitting so no further presses can start a new line during the result
        // animation.
        isCompleteLine = true;

        OnAnswerSubmitted ();
    }

    /// <summary>
    /// Length is the integer-truncated distance from the start point; a start of (0,0) and a target
    /// of (30,40) give a width of 50. Atan2(x, y) measures clockwise from +y. Adding 270 and
    /// negating turns that into the z rotation that points the sprite's +x axis along the
    /// direction. For direction (1,0), 90+270=360, which gives a rotation of 0 and points along +x.
    /// For direction (0,1), 0+270 gives -270, which equals 90 and points along +y. The line
    /// sprite's pivot has to sit at its starting end for it to reach the target.
    /// </summary>
    void SetUpLineAngle (Vector3 in_targetPosition)
    {
        // Set up the length's scale
        int length = (int)Vector2.Distance (initialTouchPoint, in_targetPosition);
        line2DSpriteClass.width = length;

        // Set up the direction of the width scaling
        Vector3 direction = draggedItemSpriteObject.transform.localPosition - lineSpriteObject.transform.localPosition;
        float angle = Mathf.Atan2 (direction.x, direction.y) * Mathf.Rad2Deg + 270;
        Quaternion target = Quaternion.Euler (0, 0, -angle);
        lineSpriteObject.transform.localRotation = target;
    }

    /// <summary>
    /// Undoes everything the initializing and submitting coroutines change: panels, shapes, points,
    /// broken pieces, particle, the zoom and offset of the game panel, doors, guardians and the
    /// black cover. It also clears the line state so each question starts from the same layout.
    /// </summary>
    void ResetObjectsBeforeQuestion ()
    {
        userAnswerString = string.Empty;
        leftPointID = 0;
        rightPointID = 0;
        
        instructionPanelObject.SetActive (false);

        OffAllShapeParents ();
        OnOffAllPointObjects (false);
        ResetBrokenPieces ();
        brokenPiecesParent.SetActive (false);
        gemBrokenParticle.SetActive (false);

        pointLabelsParent.GetComponent<UIWidget> ().alpha = 1f;
        pointLabelsParent.SetActive (true);

        selectedShapeParent = null;

        lineSpriteObject.SetActive (false);

        // The guardian tweens are disabled before their parents are zeroed, so a running tween
        // cannot move them again after the reset.
        leftGuardianParentTPClass.enabled = false;
        rightGuardianParentTPClass.enabled = false;
        leftGuardianParent.transform.localPosition = Vector3.zero;
        rightGuardianParent.transform.localPosition = Vector3.zero;

        leftDoorObject.transform.localPosition = initialLeftDoorPosition;
        rightDoorObject.transform.localPosition = initialRightDoorPosition;
        leftGuardianObject.transform.localPosition = initialLeftGuardianPosition;
        rightGuardianObject.transform.localPosition = initialRightGuardianPosition;

        gamePanelParent.transform.localScale = new Vector3 (1, 1, 1);
        gamePanelParent.transform.localPosition = new Vector3 (0, 0, 0);
        blackCoverSpriteObject.transform.localScale = new Vector3 (1, 1, 1);
        blackCoverSpriteObject.SetActive (true);
        isCompleteLine = false;
    }

    /// <summary>
    /// A lighter reset for a wrong tutorial attempt. The gem stays as it is, and the line and point
    /// state are cleared. Blue is hard-coded because tutorial questions always use the difficulty-1
    /// layout.
    /// </summary>
    void ResetQuestionForTutorial ()
    {
        userAnswerString = string.Empty;
        leftPointID = 0;
        rightPointID = 0;

        lineSpriteObject.SetActive (false);
        SetPointObjectsColor (bluePointSprite);
        OnOffAllPointObjects (true);
        isCompleteLine = false;
    }

    /// <summary>
    /// Matches by object identity against the eight point objects and returns 0 to 7. Any other
    /// object logs and returns -1.
    /// </summary>
    int ReturnPointLabelID (GameObject in_gameObject)
    {
        int tempInt = -1;

        if (in_gameObject == pointAObject)
        {
            tempInt = 0;
        }
        else if (in_gameObject == pointBObject)
        {
            tempInt = 1;
        }
        else if (in_gameObject == pointCObject)
        {
            tempInt = 2;
        }
        else if (in_gameObject == pointDObject)
        {
            tempInt = 3;
        }
        else if (in_gameObject == pointEObject)
        {
            tempInt = 4;
        }
        else if (in_gameObject == pointFObject)
        {
            tempInt = 5;
        }
        else if (in_gameObject == pointGObject)
        {
            tempInt = 6;
        }
        else if (in_gameObject == pointHObject)
        {
            tempInt = 7;
        }
        else
        {
            Debug.Log ("error in return point label id");
        }

        return tempInt;
    }

    void OnOffButtons (bool in_isOn)
    {
        if (!isInteractiveTutorial)
        {
            
        }
    }

    void SetUpAllInitialPositions ()
    {
        // Each of the sixteen gem scripts records its own piece positions. This is called once,
        // from OnStart.
        squareGemScript.SetUpInitialPositionForPieces ();
        rectangleGemScript.SetUpInitialPositionForPieces ();
        triangleGemScript.SetUpInitialPositionForPieces ();
        diamondGemScript.SetUpInitialPositionForPieces ();
        roundedRectangleGemScript.SetUpInitialPositionForPieces ();
        crossGemScript.SetUpInitialPositionForPieces ();
        hexagonGemScript.SetUpInitialPositionForPieces ();
        rhombusGemScript.SetUpInitialPositionForPieces ();
        pieGemScript.SetUpInitialPositionForPieces ();
        diagonalStripeGemScript.SetUpInitialPositionForPieces ();
        lShapeGemScript.SetUpInitialPositionForPieces ();
        houseGemScript.SetUpInitialPositionForPieces ();
        heartGemScript.SetUpInitialPositionForPieces ();
        moonGemScript.SetUpInitialPositionForPieces ();
        sunGemScript.SetUpInitialPositionForPieces ();
        tearDropGemScript.SetUpInitialPositionForPieces ();
    }

    /// <summary>
    /// Hides every shape and sets its alpha back to 1, because the success sequence fades the
    /// chosen shape to 0 and would otherwise leave it invisible the next time it is used.
    /// </summary>
    void OffAllShapeParents ()
    {
        squareParent.SetActive (false);
        rectangleParent.SetActive (false);
        triangleParent.SetActive (false);
        diamondParent.SetActive (false);
        roundedRectangleParent.SetActive (false);
        crossParent.SetActive (false);
        hexagonParent.SetActive (false);
        rhombusParent.SetActive (false);
        pieParent.SetActive (false);
        diagonalStripeParent.SetActive (false);
        lShapeParent.SetActive (false);
        houseParent.SetActive (false);
        heartParent.SetActive (false);
        moonParent.SetActive (false);
        sunParent.SetActive (false);
        tearDropParent.SetActive (false);

        squareParent.GetComponent<UIWidget> ().alpha = 1f;
        rectangleParent.GetComponent<UIWidget> ().alpha = 1f;
        triangleParent.GetComponent<UIWidget> ().alpha = 1f;
        diamondParent.GetComponent<UIWidget> ().alpha = 1f;
        roundedRectangleParent.GetComponent<UIWidget> ().alpha = 1f;
        crossParent.GetComponent<UIWidget> ().alpha = 1f;
        hexagonParent.GetComponent<UIWidget> ().alpha = 1f;
        rhombusParent.GetComponent<UIWidget> ().alpha = 1f;
        pieParent.GetComponent<UIWidget> ().alpha = 1f;
        diagonalStripeParent.GetComponent<UIWidget> ().alpha = 1f;
        lShapeParent.GetComponent<UIWidget> ().alpha = 1f;
        houseParent.GetComponent<UIWidget> ().alpha = 1f;
        heartParent.GetComponent<UIWidget> ().alpha = 1f;
        moonParent.GetComponent<UIWidget> ().alpha = 1f;
        sunParent.GetComponent<UIWidget> ().alpha = 1f;
        tearDropParent.GetComponent<UIWidget> ().alpha = 1f;
    }

    /// <summary>
    /// Showing a point starts a 0.5 s fade to full opacity. Hiding one also sets its alpha to 0 at
    /// once, so the next show fades in from invisible.
    /// </summary>
    void OnOffAllPointObjects (bool in_isOn)
    {
        pointAObject.SetActive (in_isOn);
        pointBObject.SetActive (in_isOn);
        pointCObject.SetActive (in_isOn);
        pointDObject.SetActive (in_isOn);
        pointEObject.SetActive (in_isOn);
        pointFObject.SetActive (in_isOn);
        pointGObject.SetActive (in_isOn);
        pointHObject.SetActive (in_isOn);

        if (in_isOn)
        {
            TweenAlpha.Begin (pointAObject, 0.5f, 1f, 0f);
            TweenAlpha.Begin (pointBObject, 0.5f, 1f, 0f);
            TweenAlpha.Begin (pointCObject, 0.5f, 1f, 0f);
            TweenAlpha.Begin (pointDObject, 0.5f, 1f, 0f);
            TweenAlpha.Begin (pointEObject, 0.5f, 1f, 0f);
            TweenAlpha.Begin (pointFObject, 0.5f, 1f, 0f);
            TweenAlpha.Begin (pointGObject, 0.5f, 1f, 0f);
            TweenAlpha.Begin (pointHObject, 0.5f, 1f, 0f);
        }
        else
        {
            pointA2DSpriteClass.alpha = 0f;
            pointB2DSpriteClass.alpha = 0f;
            pointC2DSpriteClass.alpha = 0f;
            pointD2DSpriteClass.alpha = 0f;
            pointE2DSpriteClass.alpha = 0f;
            pointF2DSpriteClass.alpha = 0f;
            pointG2DSpriteClass.alpha = 0f;
            pointH2DSpriteClass.alpha = 0f;
        }
    }

    /// <summary>
    /// Swaps the sprite on all eight points and sets their tint back to white, which also clears
    /// the grey marks left on the start and end points.
    /// </summary>
    void SetPointObjectsColor (Sprite in_colorSprite)
    {
        pointA2DSpriteClass.sprite2D = in_colorSprite;
        pointB2DSpriteClass.sprite2D = in_colorSprite;
        pointC2DSpriteClass.sprite2D = in_colorSprite;
        pointD2DSpriteClass.sprite2D = in_colorSprite;
        pointE2DSpriteClass.sprite2D = in_colorSprite;
        pointF2DSpriteClass.sprite2D = in_colorSprite;
        pointG2DSpriteClass.sprite2D = in_colorSprite;
        pointH2DSpriteClass.sprite2D = in_colorSprite;

        pointA2DSpriteClass.color = Color.white;
        pointB2DSpriteClass.color = Color.white;
        pointC2DSpriteClass.color = Color.white;
        pointD2DSpriteClass.color = Color.white;
        pointE2DSpriteClass.color = Color.white;
        pointF2DSpriteClass.color = Color.white;
        pointG2DSpriteClass.color = Color.white;
        pointH2DSpriteClass.color = Color.white;
    }

    void OnOffAllInteractiveTutorialObjects (bool in_isOnOff)
    {
        // Switching on shows only the highlight objects; the coroutines open the tutorial panels
        // one by one. Switching off hides all four groups.
        highlightObjectsParent.SetActive (in_isOnOff);

        if (!in_isOnOff)
        {
            interactiveTutorialPanel.SetActive (false);
            tutorialMainParent.SetActive (false);
            tutorialContinueGamePanel.SetActive (false);
        }
    }

    /// <summary>
    /// Each piece is hidden and placed at a random x in [-30, 30) with y at 0, so when the pieces
    /// fly out they start from a slightly scattered cluster.
    /// </summary>
    public void ResetBrokenPieces ()
    {
        brokenPiecesParent.SetActive (false);

        for (int i = 0; i < brokenPiecesObjectArray.Length; i++)
        {
            // random x '-30f' - '30'
            float randomX = Random.Range (-30f, 30f);
            brokenPiecesObjectArray [i].SetActive (false);
            brokenPiecesObjectArray [i].transform.localPosition = new Vector3 (randomX, 0, 0);
        }
    }

    /// <summary>
    /// The difficulty string picks the colour set. MakePixelPerfect resizes each piece to its new
    /// sprite's native size. An unknown difficulty only logs and leaves the previous sprites in
    /// place.
    /// </summary>
    public void SetUpBrokenPieces (string in_difficulty)
    {
        switch (in_difficulty)
        {
            case "1":
                for (int i = 0; i < brokenPieces2DSpriteClassArray.Length; i++)
                {
                    brokenPieces2DSpriteClassArray [i].sprite2D = blueBrokenSpriteArray [i];
                    brokenPieces2DSpriteClassArray [i].MakePixelPerfect ();
                }
                break;
            case "2":
                for (int i = 0; i < brokenPieces2DSpriteClassArray.Length; i++)
                {
                    brokenPieces2DSpriteClassArray [i].sprite2D = greenBrokenSpriteArray [i];
                    brokenPieces2DSpriteClassArray [i].MakePixelPerfect ();
                }
                break;
            case "3":
                for (int i = 0; i < brokenPieces2DSpriteClassArray.Length; i++)
                {
                    brokenPieces2DSpriteClassArray [i].sprite2D = purpleBrokenSpriteArray [i];
                    brokenPieces2DSpriteClassArray [i].MakePixelPerfect ();
                }
                break;
            case "4":
                for (int i = 0; i < brokenPieces2DSpriteClassArray.Length; i++)
                {
                    brokenPieces2DSpriteClassArray [i].sprite2D = yellowBrokenSpriteArray [i];
                    brokenPieces2DSpriteClassArray [i].MakePixelPerfect ();
                }
                break;
            case "5":
                for (int i = 0; i < brokenPieces2DSpriteClassArray.Length; i++)
                {
                    brokenPieces2DSpriteClassArray [i].sprite2D = redBrokenSpriteArray [i];
                    brokenPieces2DSpriteClassArray [i].MakePixelPerfect ();
                }
                break;
            default:
                Debug.Log ("error in set up broken pieces");
                break;
        }
    }

    IEnumerator StartInteractiveTutorialAnimation ()
    {
        // The flag is raised before InitializeQuestion so state set up for this question already
        // sees the tutorial mode.
        isInteractiveTutorial = true;

        blackCoverSpriteObject.SetActive (true);

        // wait a while
        yield return new WaitForSeconds (0.1f);

        InitializeQuestion ();
    }

    /// <summary>
    /// Timeline: wait 0.2 s, shrink the cover over 0.5 s, wait 1 s, zoom the game panel to 2x and
    /// move it up by 700 over 1 s, then wait 1.5 s before showing the points and the tutorial text.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion ()
    {
        Debug.Log ("run animation of initializing tutorial question");

        // wait a while
        yield return new WaitForSeconds (0.2f);

        TweenScale.Begin (blackCoverSpriteObject, 0.5f, new Vector3 (0, 0, 0));

        // wait a while
        yield return new WaitForSeconds (1f);

        // transit to interactive tutorial
        TweenScale.Begin (gamePanelParent, 1f, new Vector3 (2, 2, 2));
        TweenPosition.Begin (gamePanelParent, 1f, new Vector3 (0, 700, 0));

        // wait a while
        yield return new WaitForSeconds (1.5f);

        // The gem's main sprite is hidden while the player draws. This depends on
        // SetUpDummyQuestion having matched a shape, which the built-in names do.
        selectedShapeParent.GetComponent<P04_GemScript> ().OnOffMainSpriteObject (false);
        OnOffAllPointObjects (true);
        OnOffAllInteractiveTutorialObjects (true);
        interactiveTutorialPanel.SetActive (true);
        tutorialMainParent.SetActive (true);

        tutorial1Label.text = GameSetting.GetLocalizedString (tutorialText1);
    }

    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial ()
    {
        Debug.Log ("run animation of submitting answer during tutorial");

        // The points are hidden in both outcomes; on a wrong answer ResetQuestionForTutorial shows
        // them again.
        OnOffAllPointObjects (false);

        if (isCorrect)
        {
            // On a correct line the whole gem is shown again and then split along the player's
            // letters. The continue panel appears about 1.6 s later, and only that button moves
            // the game on.
            selectedShapeParent.GetComponent<P04_GemScript> ().OnOffMainSpriteObject (true);

            highlightObjectsParent.SetActive (false);
            tutorialMainParent.SetActive (false);

            // wait a while
            yield return new WaitForSeconds (0.5f);

            selectedShapeParent.GetComponent<P04_GemScript> ().RunGemSeparateAnimation (userAnswerString);
            sfxAudioSource.PlayOneShot (gemSeparatingAudio);
            gemBrokenParticle.SetActive (true);
            gemBrokenParticle.GetComponent<ParticleSystem> ().Play ();

            // wait a while
            yield return new WaitForSeconds (1f);

            GetSoundManager ().PlaySoundEffect (winningSoundClip);

            // wait a while
            yield return new WaitForSeconds (0.1f);

            tutorialContinueGamePanel.SetActive (true);
        }
        else
        {
            // On a wrong line the feedback text shows for 1 s, the board resets, and after another
            // second the instruction text returns so the player can try again.
            tutorial1Label.text = GameSetting.GetLocalizedString (tutorialWrongFeedbackString);
            GetSoundManager ().PlaySoundEffect (losingSoundClip);

            // wait a while
            yield return new WaitForSeconds (1f);

            ResetQuestionForTutorial ();

            // wait a while
            yield return new WaitForSeconds (1f);

            tutorial1Label.text = GameSetting.GetLocalizedString (tutorialText1);
        }
    }

    /// <summary>
    /// Uses the same cover-and-zoom timeline as the tutorial, then shows the instruction panel and
    /// fades the points in for play.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion ()
    {
        Debug.Log ("run animation of initializing question");

        // wait a while
        yield return new WaitForSeconds (0.2f);

        TweenScale.Begin (blackCoverSpriteObject, 0.5f, new Vector3 (0, 0, 0));

        // wait a while
        yield return new WaitForSeconds (1f);

        // start playing!!
        TweenScale.Begin (gamePanelParent, 1f, new Vector3 (2, 2, 2));
        TweenPosition.Begin (gamePanelParent, 1f, new Vector3 (0, 700, 0));

        // wait a while
        yield return new WaitForSeconds (1.5f);

        instructionPanelObject.SetActive (true);
        OnOffAllPointObjects (true);
    }

    /// <summary>
    /// Plays the result sequence, then records the answer and score, then decides whether play
    /// continues. The answer object is filled in parts: the correct flag inside each branch, and
    /// the question ID and letters after both branches.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer ()
    {
        Debug.Log ("run animation of submitting answer");

        JsonAnswer userAnswer = new JsonAnswer ();

        instructionPanelObject.SetActive (false);

        if (isCorrect)
        {
            // The success path splits the gem, fades it and the labels out, and returns the panel
            // to normal size. The guardians then move aside, and the doors slide to x = ±500 with
            // their recorded y kept. The win sound and the correct mark follow, then the progress
            // bar is updated.
            selectedShapeParent.GetComponent<P04_GemScript> ().RunGemSeparateAnimation (userAnswerString);
            sfxAudioSource.PlayOneShot (gemSeparatingAudio);
            gemBrokenParticle.SetActive (true);
            gemBrokenParticle.GetComponent<ParticleSystem> ().Play ();

            // wait a while
            yield return new WaitForSeconds (1.5f);

            TweenAlpha.Begin (selectedShapeParent, 0.5f, 0);
            TweenAlpha.Begin (pointLabelsParent, 0.3f, 0);

            // wait a while
            yield return new WaitForSeconds (0.8f);

            selectedShapeParent.SetActive (false);
            pointLabelsParent.SetActive (false);

            TweenScale.Begin (gamePanelParent, 0.5f, new Vector3 (1, 1, 1));
            TweenPosition.Begin (gamePanelParent, 0.5f, new Vector3 (0, 0, 0));

            // wait a while
            yield return new WaitForSeconds (0.8f);

            sfxAudioSource.PlayOneShot (doorOpenAudio);
            TweenPosition.Begin (leftGuardianObject, 1f, new Vector3 (-500f, -420f, 0));
            TweenPosition.Begin (rightGuardianObject, 1f, new Vector3 (500f, -420f, 0));
            // Parent tweens run for 0.5 s alongside the guardians' own movement and are then
            // disabled, so the parents stop at whatever offset they reached. Those offsets are
            // cleared on the next reset.
            leftGuardianParentTPClass.enabled = true;
            rightGuardianParentTPClass.enabled = true;

            // wait a while
            yield return new WaitForSeconds (0.5f);

            TweenPosition.Begin (leftDoorObject, 1.5f, new Vector3 (-500f, initialLeftDoorPosition.y, 0));
            TweenPosition.Begin (rightDoorObject, 1.5f, new Vector3 (500f, initialRightDoorPosition.y, 0));

            // wait a while
            yield return new WaitForSeconds (0.5f);

            leftGuardianParentTPClass.enabled = false;
            rightGuardianParentTPClass.enabled = false;

            // wait a while
            yield return new WaitForSeconds (2f);

            GetSoundManager ().PlaySoundEffect (winningSoundClip);
            ShowCorrect ();

            // wait a while
            yield return new WaitForSeconds (1.5f);

            UpdateCurrentQuestionInProgressBar (true, string.Empty, string.Empty);

            // The count goes up before SetUserScore below, so the score already includes this
            // answer.
            IncreaseUserCorrectCount ();

            userAnswer.correct = "1";
        }
        else
        {
            // Pieces are coloured to match the gem before they appear, and the gem shakes for 1.8
            // s before the particle burst.
            SetUpBrokenPieces (currentQuestionClass.difficulty);
            selectedShapeParent.GetComponent<P04_GemScript> ().OnOffMainSpriteVibrationAnimation (true);

            // wait a while
            yield return new WaitForSeconds (1.8f);

            gemBrokenParticle.SetActive (true);
            gemBrokenParticle.GetComponent<ParticleSystem> ().Play ();

            // wait a while
            yield return new WaitForSeconds (0.1f);

            selectedShapeParent.GetComponent<P04_GemScript> ().OnOffMainSpriteVibrationAnimation (false);
            selectedShapeParent.SetActive (false);
            sfxAudioSource.PlayOneShot (gemBreakingAudio);
            brokenPiecesParent.SetActive (true);

            // Each piece is shown and flies to its paired target over 0.2 s, starting from the
            // scattered positions set by ResetBrokenPieces.
            for (int i = 0; i < brokenPiecesObjectArray.Length; i++)
            {
                brokenPiecesObjectArray [i].SetActive (true);
                TweenPosition.Begin (brokenPiecesObjectArray [i], 0.2f, targetBrokenPiecesPoint [i].transform.localPosition); 
            }

            // wait a while
            yield return new WaitForSeconds (2f);

            GetSoundManager ().PlaySoundEffect (losingSoundClip);
            ShowWrong ();
            
            // wait a while
            yield return new WaitForSeconds (1.5f);                

            UpdateCurrentQuestionInProgressBar (false, string.Empty, string.Empty);

            userAnswer.correct = "0";
        }

        // wait a while
        yield return new WaitForSeconds (0.5f);

        // The cover scales back up over the board before the next question is chosen.
        // ResetObjectsBeforeQuestion also sets it to full scale.
        blackCoverSpriteObject.SetActive (true);
        TweenScale.Begin (blackCoverSpriteObject, 0.5f, Vector3.one);

        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList (userAnswer);
        // The score is the correct count times 1000, so three correct answers give "3000".
        SetUserScore ((GetUserCorrectCount () * 1000).ToString ());

        // wait a while
        yield return new WaitForSeconds (1f);

        // In accuracy mode the first wrong answer ends the game and clears the correct count.
        // Every other case moves on to the next question.
        if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            // The correct count is cleared before EndGame.
            ResetUserCorrectCount ();
            EndGame ();
        }
        else
        {
            NextQuestion ();
        }
    }

    IEnumerator RunAnimationOfShowingNextQuestion ()
    {
        yield return null;
    }

    // function for tutorial only
    public void GoToNextTutorialStep ()
    {
        Debug.Log ("go to next tutorial step");
    }
}
