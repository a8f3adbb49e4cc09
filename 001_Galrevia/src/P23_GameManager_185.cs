/*
 * Runs a satellite-dish angle minigame on top of GameManager_ZapZapMath. Questions come either
 * from a JSON response or from five built-in questions used during the tutorial. The player holds
 * a button to swing the dish, releases it to snap to a multiple of ten degrees, then submits.
 * Overridden hooks such as OnStart, InitializeQuestion and OnAnswerSubmitted carry the flow.
 * FixedUpdate moves or snaps the dish only while isGaming, set by OnOffButtons, is true. The
 * snapped angle is compared with the answer times ten, and coroutines then play feedback, record
 * the answer and score, and either go on or end the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json;

using UnityEngine;

public class P23_GameManager_185 : GameManager_ZapZapMath
{
    #region JSON Response Class Custom

    /// <summary>
    /// Typed response so Newtonsoft can fill each question's extra plane field. The deserialized
    /// instance is kept in questionData.
    /// </summary>
    public class JsonResponse_P185 : JsonResponse
    {
        public ResponseData_P185 data { get; set; }
    }

    public class ResponseData_P185 : ResponseData
    {
        public List<ResponseQuestion_P185> questions { get; set; }
    }

    public class ResponseQuestion_P185 : ResponseQuestion
    {
        /// <summary>
        /// Protractor layout id, parsed with int.Parse in SetUpQuestionDetail. Values 0, 1 and 2
        /// pick a layout in SetUpProtractorType, other numbers only log, and a non-numeric string
        /// throws.
        /// </summary>
        public string plane;

    }
    #endregion

    #region Private variable

    private JsonResponse_P185 questionData;
    /// <summary>
    /// Question being played. SetUpDummyQuestion or SetUpRealQuestion replaces it, and submission
    /// reads its answer and id.
    /// </summary>
    private ResponseQuestion_P185 currentQuestionClass = new ResponseQuestion_P185();
    private List<ResponseQuestion_P185> dummyQuestionList;
    private int tutorialIndex;
    #endregion

    #region Public variables
    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;
    public GameObject tutorialMainParent;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    public List<GameObject> highlightObjectList = new List<GameObject>();
    public bool isCorrect;
    public int currentQuestionId;
    bool isGaming;
    public GameObject submitButtonObject;
    public GameObject rotateSaterlliteButtonObject;
    public string userAnswerString;
    public UILabel questionLabelClass;
    TweenColor questionTColorClass;
    public GameObject saterlliteSpriteObject;
    public GameObject angleObjectsParent;
    public bool isMovingSaterllite;
    public bool isMovingLeft;
    public bool isSnapping;
    /// <summary>
    /// Local z rotation of the dish in [0, 360). convertedZAngle is 360 minus it, so lowering z
    /// raises the converted angle, e.g. z 300 gives 60.
    /// </summary>
    public float saterlliteZAngle;
    public float convertedZAngle;
    /// <summary>
    /// Snap target in converted degrees, always 10 to 170 because it comes from
    /// ReturnedNearestZAngle. snappedZAngle is the same target expressed as local z, 360 minus it.
    /// </summary>
    public float nearestZAngle;
    public float snappedZAngle;
    /// <summary>
    /// Angle checked on submission. It follows the dish while moving and takes the exact
    /// whole-number target when a snap finishes.
    /// </summary>
    float angleFromA;
    /// <summary>
    /// Degrees turned per FixedUpdate call while the move button is held; set in OnStart.
    /// </summary>
    float rotateSpeed;
    private Quaternion moveingAngleQuaternion;
    private Quaternion previousQuaternion;
    private Quaternion nextQuaternion;

    public AudioSource movingSaterlliteAudioSource;
    public AudioClip screenActivatedAudio;
    public AudioSource sfxAudioSource;
    public GameObject blackCoverSpriteObject;
    public GameObject[] splashScreenObjectArray = new GameObject[5];
    public GameObject splashScreenContainer;
    #endregion

    #region Private variables


    string localizedFromString;
    string storyTextArray = "Our satellite dish is out of alignment! Please help us adjust it to the correct frequency!";
    string tutorialText1 = "Pay careful attention to the problem and hold the button to move the satellite dish.";
    string tutorialWrongFeedbackString = "That's not right. Try again.";
    string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    /// <summary>
    /// Filled by index from splashScreenObjectArray in OnStart, so that array may hold at most five
    /// objects.
    /// </summary>
    TweenAlpha[] splashScreenTAlphaClassArray = new TweenAlpha[5];
    ResponseQuestion_P185 dummyQuestion1 = new ResponseQuestion_P185();
    ResponseQuestion_P185 dummyQuestion2 = new ResponseQuestion_P185();
    ResponseQuestion_P185 dummyQuestion3 = new ResponseQuestion_P185();
    ResponseQuestion_P185 dummyQuestion4 = new ResponseQuestion_P185();
    ResponseQuestion_P185 dummyQuestion5 = new ResponseQuestion_P185();

    #endregion

    #region Deserialize Json

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Gets the questions data from json format into array of questions within it.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P185>(jsonString);
    }

    #endregion

    #region Functions

    protected override ResponseData GetQuestionResponseData()
    {
        // Returns the data that holds the quesitons (as a container of questions and time limit)
        return questionData.data;
    }

    /// <summary>
    /// useDummyData picks the list, and both lists are indexed by the base class's current question
    /// index, so an index past the end throws. The dummy list exists only after
    /// GenerateDummyQuestions runs in OnStart.
    /// </summary>
    protected ResponseQuestion_P185 GetCurrentQuestion()
    {
        if (!useDummyData)
        {
            return questionData.data.questions[GetCurrentQuestionIndex()];
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
    }

    #endregion




    #region Events

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        rotateSpeed = 2.0f;
        // Cached because SetUpQuestionDetail replaces every "from" in question text with this
        // localized word.
        localizedFromString = I2.Loc.ScriptLocalization.Get("from", false);
        Debug.Log(localizedFromString);

        // The fades stay disabled here; only a submission coroutine enables and plays them.
        for (int i = 0; i < splashScreenObjectArray.Length; i++)
        {
            splashScreenTAlphaClassArray[i] = splashScreenObjectArray[i].GetComponent<TweenAlpha>();
            splashScreenTAlphaClassArray[i].enabled = false;
        }

        questionTColorClass = questionLabelClass.GetComponent<TweenColor>();

        isGaming = false;

        storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);

        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);

        // The cover starts full size and active, and the initializing coroutines shrink and hide
        // it.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // Hiding the buttons also clears isGaming, so the dish cannot move before a question is
        // set up.
        OffAllInteractiveTutorialObjects();
        OnOffButtons(false);

        // Must run before any tutorial question, since GetCurrentQuestion reads dummyQuestionList.
        GenerateDummyQuestions();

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

    }

    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());
        ResetObjectsBeforeQuestion();

        // For any status other than TUTORIAL or GAME_STARTED, objects are reset but no question is
        // loaded and the buttons stay hidden.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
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
        // OnOffButtons(false) clears isGaming, which stops FixedUpdate from moving or snapping the
        // dish during feedback.
        OnOffButtons(false);



        isCorrect = false;

        // Complete any snapping still in progress so the dish and angleFromA hold the snapped value.
        if (isSnapping)
        {
            saterlliteSpriteObject.transform.localRotation = Quaternion.Euler(0f, 0f, snappedZAngle);
            convertedZAngle = nearestZAngle;
            angleFromA = convertedZAngle;
            isSnapping = false;
        }

        // The answer is a count of ten-degree steps, so "8" matches an angleFromA of 80. Exact
        // float equality can hold because a finished snap copies the whole-number target into
        // angleFromA. A non-numeric answer makes int.Parse throw. On a miss, userAnswerString
        // stays as ResetObjectsBeforeQuestion left it.
        if (angleFromA == int.Parse(currentQuestionClass.answer) * 10)
        {
            isCorrect = true;
            userAnswerString = angleFromA.ToString();
        }

        Debug.Log("user answer: " + userAnswerString);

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
    /// The five question objects are fields, so each call refills the same instances into a new
    /// list. Answers are step counts, e.g. "10" for the second question, and plane is only ever 0
    /// or 1 here.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P185>();


        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "60° from B";
        dummyQuestion1.answer = "12";
        dummyQuestion1.plane = "0";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "100° from A";
        dummyQuestion2.answer = "10";
        dummyQuestion2.plane = "0";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "80° from A";
        dummyQuestion3.answer = "8";
        dummyQuestion3.plane = "1";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "20° + 140° from B";
        dummyQuestion4.answer = "2";
        dummyQuestion4.plane = "0";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "60° - 10° from B";
        dummyQuestion5.answer = "13";
        dummyQuestion5.plane = "1";


        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    void Update()
    {
    }

    private void FixedUpdate()
    {
        // Moving takes priority over snapping. After release, snapping runs each physics step
        // until SnappingAngle clears isSnapping, and both stop whenever isGaming is false.
        if (isGaming)
        {
            if (isMovingSaterllite)
            {
                MoveTheSaterllite();
            }
            else if (!isMovingSaterllite && isSnapping)
            {
                SnappingAngle();
            }
        }
    }
    #endregion
    #region Button Press/Release Events


    #region Buttons Pressed

    /// <summary>
    /// Clears every tutorial overlay before handing over to StartGame for the real questions.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();
        ProceedToPlayingGame();


    }

    public void OnClickTapAnywhereContainer()
    {
        // Acts only while the first tutorial step is visible, so repeated taps do nothing. It
        // moves to step two and turns the buttons on.
        if (tutorialStepObjectList[0].activeSelf)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText1);

            tutorialStepObjectList[0].SetActive(false);

            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);
            OnOffButtons(true);
        }
    }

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
    #endregion

    #region Buttons Released

    public void OnPressingMovingSaterlliteButton()
    {
        // The isMovingSaterllite guard stops repeated press events from restarting the loop sound.
        // The submit button is disabled, greyed and scaled to zero, so no answer can be sent
        // mid-rotation.
        if (!isMovingSaterllite)
        {
            submitButtonObject.GetComponent<BoxCollider2D>().enabled = false;   //prevent submtting while rotating
            submitButtonObject.GetComponent<UI2DSprite>().color = Color.grey;

            isMovingSaterllite = true;

            movingSaterlliteAudioSource.Play();


            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
        }
    }

    public void OnReleasingMovingSaterlliteButton()
    {
        // Undoes the press state and starts a snap toward the nearest ten-degree mark. FixedUpdate
        // then animates that snap.
        if (isMovingSaterllite)
        {
            submitButtonObject.GetComponent<BoxCollider2D>().enabled = true;   //allow submtting
            submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;

            isMovingSaterllite = false;

            SnapToNearest10Degree();

            movingSaterlliteAudioSource.Stop();

            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
        }

    }

    #endregion
    #endregion

    #region Snapping Zone

    private void SetUpDummyQuestion()
    {
        // Must be set before GetCurrentQuestion, which reads it to choose between the dummy and
        // JSON lists.
        useDummyData = true;

        currentQuestionClass = GetCurrentQuestion();

        SetUpQuestionDetail();
    }

    private void SetUpRealQuestion()
    {
        useDummyData = false;

        currentQuestionClass = GetCurrentQuestion();

        SetUpQuestionDetail();
    }

    private void SetUpQuestionDetail()
    {
        Debug.Log("question ID : " + currentQuestionClass.id + ", difficulty: " + currentQuestionClass.difficulty + ", answer: " + currentQuestionClass.answer);
        string questionString = currentQuestionClass.question;
        // Replace is case-sensitive and replaces every occurrence, so only the lowercase word is
        // localized.
        questionString = questionString.Replace("from", localizedFromString);
        Debug.Log(questionString);
        questionLabelClass.text = questionString;

        SetUpProtractorType(int.Parse(currentQuestionClass.plane));
    }

    void MoveTheSaterllite()
    {
        // While isMovingLeft is true, local z rises and the converted angle falls. Otherwise the
        // converted angle rises.
        if (isMovingLeft)
        {
            previousQuaternion = saterlliteSpriteObject.transform.localRotation;
            saterlliteSpriteObject.transform.Rotate(Vector3.forward * rotateSpeed);
        }
        else if (!isMovingLeft)
        {
            previousQuaternion = saterlliteSpriteObject.transform.localRotation;
            saterlliteSpriteObject.transform.Rotate(Vector3.forward * -rotateSpeed);
        }

        // Read back after the turn, so angleFromA and the bounce check see the new position.
        saterlliteZAngle = saterlliteSpriteObject.transform.localRotation.eulerAngles.z;
        convertedZAngle = 360.0f - saterlliteZAngle;

        angleFromA = convertedZAngle;

        CheckSaterlliteZAngle();
    }

    void CheckSaterlliteZAngle()
    {
        // Bounces the sweep between 5 and 175 converted degrees. At 5 or below the dish heads
        // toward higher angles, and at 175 or above it heads back. Between the bounds the
        // direction is kept.
        if (convertedZAngle <= 5.0f)
        {
            isMovingLeft = false;
        }
        else if (convertedZAngle >= 175.0f)
        {
            isMovingLeft = true;
        }

    }

    void SetUpProtractorType(int in_planeID)
    {
        Debug.Log("protractorID: " + in_planeID);
        Quaternion moveingQuaternion;
        // Plane 1 shifts the angle markers left and tilts them 10 degrees, and plane 2 mirrors
        // that to the right. Unknown ids log and leave the previous layout in place.
        switch (in_planeID)
        {
            case 0:
                angleObjectsParent.transform.localPosition = new Vector3(0.0f, 150.0f, 0.0f);
                moveingQuaternion = Quaternion.Euler(0.0f, 0.0f, 0.0f);
                angleObjectsParent.transform.localRotation = moveingQuaternion;
                break;
            case 1:
                angleObjectsParent.transform.localPosition = new Vector3(-40.0f, 150.0f, 0.0f);
                moveingQuaternion = Quaternion.Euler(0.0f, 0.0f, 10.0f);
                angleObjectsParent.transform.localRotation = moveingQuaternion;
                break;
            case 2:
                angleObjectsParent.transform.localPosition = new Vector3(40.0f, 150.0f, 0.0f);
                moveingQuaternion = Quaternion.Euler(0.0f, 0.0f, -10.0f);
                angleObjectsParent.transform.localRotation = moveingQuaternion;
                break;

            default:
                Debug.Log("Error in setup protractor type!!" + in_planeID);
                break;
        }
    }

    int ReturnedNearestZAngle(int in_key)
    {
        int outputAngle = 10;

        // Maps a step count to degrees clamped to 10 to 170: steps 0 and 1 both give 10, and 17
        // and 18 both give 170. Any other key, such as 19 or a negative one, logs and falls back
        // to 10.
        switch (in_key)
        {
            case 0:
                outputAngle = 10;
                break;
            case 1:
                outputAngle = 10;
                break;
            case 2:
                outputAngle = 20;
                break;
            case 3:
                outputAngle = 30;
                break;
            case 4:
                outputAngle = 40;
                break;
            case 5:
                outputAngle = 50;
                break;
            case 6:
                outputAngle = 60;
                break;
            case 7:
                outputAngle = 70;
                break;
            case 8:
                outputAngle = 80;
                break;
            case 9:
                outputAngle = 90;
                break;
            case 10:
                outputAngle = 100;
                break;
            case 11:
                outputAngle = 110;
                break;
            case 12:
                outputAngle = 120;
                break;
            case 13:
                outputAngle = 130;
                break;
            case 14:
                outputAngle = 140;
                break;
            case 15:
                outputAngle = 150;
                break;
            case 16:
                outputAngle = 160;
                break;
            case 17:
                outputAngle = 170;
                break;
            case 18:
                outputAngle = 170;
                break;
            default:
                Debug.Log("error nearest angle!!" + in_key);
                break;
        }

        return outputAngle;
    }

    /// <summary>
    /// Rounding to the nearest ten and integer division give the step, e.g. 57.3 -&gt; 60 -&gt; 6 -&gt;
    /// 60. The result is stored as a local z angle of 360 - 60 = 300 for SnappingAngle to approach.
    /// </summary>
    public void SnapToNearest10Degree()
    {
        // E.g. a converted angle of 3.2 rounds to 0, which is step 0. That clamps to 10 and is
        // stored as local z 350.
        nearestZAngle = Mathf.Round(convertedZAngle / 10) * 10;

        int nearestAngle = (int)nearestZAngle / 10;

        nearestZAngle = ReturnedNearestZAngle(nearestAngle);

        snappedZAngle = 360 - nearestZAngle;

        isSnapping = true;

    }

    public void SnapToAnswerDegree()
    {
        // Used after a wrong real-game answer to swing the dish to the correct angle. An answer
        // above 18 falls back to 10 through ReturnedNearestZAngle.
        int answerAngle = int.Parse(currentQuestionClass.answer);

        nearestZAngle = ReturnedNearestZAngle(answerAngle);

        snappedZAngle = 360 - nearestZAngle;

        isSnapping = true;

        // Needed because OnAnswerSubmitted cleared isGaming, and FixedUpdate snaps only while it
        // is true.
        isGaming = true;

    }

    public void SnappingAngle()
    {
        saterlliteZAngle = saterlliteSpriteObject.transform.localRotation.eulerAngles.z;
        // Measured before this call's rotation, so the finish test judges the previous step's
        // position.
        convertedZAngle = 360.0f - saterlliteZAngle;

        previousQuaternion = saterlliteSpriteObject.transform.localRotation;
        nextQuaternion = Quaternion.Euler(0f, 0f, snappedZAngle);
        // A fraction of 5 × deltaTime closes a fixed share of the remaining gap on each call. The
        // dish eases in and approaches the target without landing on it exactly, so the 0.5 degree
        // test ends the snap.
        saterlliteSpriteObject.transform.localRotation = Quaternion.Slerp(previousQuaternion, nextQuaternion, 5.0f * Time.deltaTime);
        if (Mathf.Abs(convertedZAngle - nearestZAngle) <= 0.5f)
        {
            // The logical angle takes the exact target while the transform keeps its last near
            // value. This keeps the whole-number comparison at submission possible.
            convertedZAngle = nearestZAngle;
            angleFromA = convertedZAngle;
            isSnapping = false;
            Debug.Log("Finish snapping!!");
        }

    }

    private void SetUpSpriteSize(UI2DSprite in_spriteClass, int in_width, int in_height)
    {
        in_spriteClass.width = in_width;
        in_spriteClass.height = in_height;

    }

    private void SetUpLabelSizeAndText(UILabel in_labelClass, int in_width, int in_height, string in_text)
    {
        in_labelClass.width = in_width;
        in_labelClass.height = in_height;
        in_labelClass.text = in_text;
    }

    void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;

        // Rewinds every splash fade and makes each sprite fully opaque, while the container itself
        // is hidden at alpha 0 until a miss fades it in.
        for (int i = 0; i < splashScreenObjectArray.Length; i++)
        {
            splashScreenTAlphaClassArray[i].enabled = false;
            splashScreenTAlphaClassArray[i].ResetToBeginning();
            splashScreenObjectArray[i].GetComponent<UI2DSprite>().alpha = 1.0f;
        }

        splashScreenContainer.GetComponent<UIWidget>().alpha = 0.0f;

        convertedZAngle = 0.0f;
        // A local z of -2 reads back as 358, a converted angle of 2. That is under 5, and with
        // isMovingLeft false the first press sweeps upward.
        Quaternion rotationQuaternion = Quaternion.Euler(0, 0, -2);
        saterlliteSpriteObject.transform.localRotation = rotationQuaternion;

        questionTColorClass.enabled = false;
        questionLabelClass.color = Color.white;

        isMovingLeft = false;

        // The initializing coroutines shrink the cover to zero and deactivate it, so it must be
        // restored to full size and active first.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    void ResetQuestion()
    {


    }

    void ResetQuestionForTutorial()
    {

        // Turns the buttons and isGaming back on for another tutorial try; the dish stays where it
        // was left.
        userAnswerString = string.Empty;

        OnOffButtons(true);
    }

    private void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive(false);
        tapAnywhereContainer.SetActive(false);

        foreach (GameObject gameObject in tutorialStepObjectList)
        {
            gameObject.SetActive(false);
        }

        foreach (GameObject gameObject in highlightObjectList)
        {
            gameObject.SetActive(false);
        }

    }

    void OnOffButtons(bool in_isOn)
    {
        if (in_isOn)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
            TweenScale.Begin(rotateSaterlliteButtonObject, 0.1f, Vector3.one);
        }
        else
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(rotateSaterlliteButtonObject, 0.1f, Vector3.zero);
        }
        // Apart from OnStart and SnapToAnswerDegree, this is the only place that sets isGaming,
        // which gates all dish motion in FixedUpdate.
        isGaming = in_isOn;
    }
    #endregion

    #region Coroutines

    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        // The cover shrinks over 0.3 s and is deactivated after 0.5 s. Highlights and tutorial
        // step one are then shown, and input is enabled 0.3 s later.
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);

        foreach (GameObject gameObject in highlightObjectList)
        {
            gameObject.SetActive(true);
        }
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        yield return new WaitForSeconds(0.3f);

        OnOffButtons(true);

    }

    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");


        // A correct answer lights the splash screens and moves the tutorial to step two. A wrong
        // one shows the retry text, re-enables the buttons after one second and restores the
        // instruction after another.
        if (isCorrect)
        {
            for (int i = 0; i < splashScreenObjectArray.Length; i++)
            {
                splashScreenTAlphaClassArray[i].enabled = true;
                splashScreenTAlphaClassArray[i].PlayForward();
            }
            sfxAudioSource.PlayOneShot(screenActivatedAudio);
            yield return new WaitForSeconds(1.5f);
            GetSoundManager().PlaySoundEffect(winningSoundClip);

            yield return new WaitForSeconds(0.1f);

            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);


        }
        else
        {


            GetSoundManager().PlaySoundEffect(losingSoundClip);
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);

            yield return new WaitForSeconds(1.0f);
            ResetQuestionForTutorial();

            yield return new WaitForSeconds(1.0f);
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        }

    }

    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        // Same cover reveal as the tutorial but without overlays; input comes on right after the
        // cover hides.
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);

        OnOffButtons(true);

    }
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");
        JsonAnswer userAnswer = new JsonAnswer();


        // The splash fades play for every answer, so the screens light up before the verdict.
        for (int i = 0; i < splashScreenObjectArray.Length; i++)
        {
            splashScreenTAlphaClassArray[i].enabled = true;
            splashScreenTAlphaClassArray[i].PlayForward();
        }
        sfxAudioSource.PlayOneShot(screenActivatedAudio);
        yield return new WaitForSeconds(1.5f);
        if (isCorrect)
        {
            yield return new WaitForSeconds(1.0f);
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            UpdateCurrentQuestionInProgressBar(true);
        }
        else
        {
            TweenAlpha splashScreenTA;
            // On a miss, the splash container fades in with a bounce, the dish swings to the
            // correct angle and the question label's color tween starts. The losing sound follows
            // three seconds later.
            splashScreenTA = TweenAlpha.Begin(splashScreenContainer, 0.5f, 1.0f, 0);
            splashScreenTA.method = UITweener.Method.BounceIn;
            SnapToAnswerDegree();
            questionTColorClass.enabled = true;
            yield return new WaitForSeconds(3.0f);

            GetSoundManager().PlaySoundEffect(losingSoundClip);
            ShowWrong();
            yield return new WaitForSeconds(2.0f);
            userAnswer.correct = "0";
            UpdateCurrentQuestionInProgressBar(false);
        }

        //restoreAllObjects
        yield return new WaitForSeconds(1.0f);
        // Covers the board again before the next question, whose initializing coroutine shrinks
        // the cover away.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1, 1, 1));

        //Save Answers and scores
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        // The score is the correct count times 1000, e.g. 3 correct gives "3000". It is refreshed
        // after every question, wrong ones included.
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(1.0f);

        // In accuracy mode the first wrong answer resets the correct count and ends the game. In
        // other modes play continues.
        if (isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            ResetUserCorrectCount();
            EndGame();
        }
        else
        {
            NextQuestion();
        }
    }

    IEnumerator RunAnimationOfShowingNextQuestion()
    {

        yield return null;
    }

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");

    }
    #endregion

}
