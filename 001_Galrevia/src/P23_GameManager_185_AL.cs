/*
 * Runs a protractor angle round: the player holds a button to swing a satellite sprite back and
 * forth, releases it to snap to a multiple of ten degrees, and submits that angle against the
 * question's answer times ten. Questions come from deserialized JSON. Normal mode picks them by
 * question index, adaptive mode by the adaptive manager's difficulty and index, and the tutorial
 * uses a built-in dummy list. InitializeQuestion resets the scene and loads the question text,
 * plane and answer display; a coroutine then lifts a black cover and enables the buttons.
 * OnOffButtons sets isGaming, which gates the rotation and snapping done in FixedUpdate.
 * Submission runs a coroutine that plays feedback, records the answer and then either ends the
 * game or moves on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;

using TMPro;

public class P23_GameManager_185_AL : GameManager_ZapZapMath
{
    //question details
    private JsonResponse_P185 questionData;
    /// <summary>
    /// Question on screen now; submission, the answer display and SnapToAnswerDegree all read its
    /// answer, and the recorded answer takes its id.
    /// </summary>
    private ResponseQuestion_P185 currentQuestionClass = new ResponseQuestion_P185();
    /// <summary>
    /// Filled by GenerateDummyQuestions and read by GetCurrentQuestion in the tutorial or whenever
    /// useDummyData is set.
    /// </summary>
    private List<ResponseQuestion_P185> dummyQuestionList;
    private ResponseQuestion_P185 dummyQuestion1 = new ResponseQuestion_P185();
    private ResponseQuestion_P185 dummyQuestion2 = new ResponseQuestion_P185();
    private ResponseQuestion_P185 dummyQuestion3 = new ResponseQuestion_P185();
    private ResponseQuestion_P185 dummyQuestion4 = new ResponseQuestion_P185();
    private ResponseQuestion_P185 dummyQuestion5 = new ResponseQuestion_P185();


    //game details
    public bool isCorrect;
    public GameObject[] splashScreenObjectArray = new GameObject[5];
    /// <summary>
    /// Filled in OnStart from the splash screen object at the same index; the two arrays are always
    /// walked together.
    /// </summary>
    private TweenAlpha[] splashScreenTAlphaClassArray = new TweenAlpha[5];
    public int currentQuestionId;
    private int ownQuestionIndex;
    /// <summary>
    /// Gates all work in FixedUpdate; set by OnStart, OnOffButtons and SnapToAnswerDegree.
    /// </summary>
    private bool isGaming;

    //button details
    public GameObject submitButtonObject;
    public GameObject rotateSaterlliteButtonObject;
    public string userAnswerString;

    //question details
    public UILabel questionLabelClass;
    private TweenColor questionTColorClass;


    //satellite
    public GameObject saterlliteSpriteObject;
    public GameObject angleObjectsParent;
    public bool isMovingSaterllite;
    public bool isMovingLeft;
    public bool isSnapping;
    /// <summary>
    /// Raw local z euler angle of the satellite sprite, in the range 0 to 360 that eulerAngles
    /// returns.
    /// </summary>
    public float saterlliteZAngle;
    /// <summary>
    /// Measured angle, 360 minus the raw z: a raw z of 280 reads as 80.
    /// </summary>
    public float convertedZAngle;
    /// <summary>
    /// Snap target as a measured angle, taken from the ReturnedNearestZAngle table.
    /// </summary>
    public float nearestZAngle;
    /// <summary>
    /// Raw z that the sprite eases toward, 360 minus nearestZAngle.
    /// </summary>
    public float snappedZAngle;
    /// <summary>
    /// Value that is compared with the answer and submitted as the user's answer.
    /// </summary>
    private float angleFromA;
    /// <summary>
    /// Degrees turned per FixedUpdate step while the button is held; set to 2 in OnStart.
    /// </summary>
    private float rotateSpeed;
    private Quaternion moveingAngleQuaternion;
    private Quaternion previousQuaternion;
    private Quaternion nextQuaternion;

    //audio
    public AudioSource movingSaterlliteAudioSource;
    public AudioClip screenActivatedAudio;
    public AudioSource sfxAudioSource;

    //voice over
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    //tutorial
    public GameObject blackCoverSpriteObject;
    public GameObject splashScreenContainer;

    //animation
    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerQuestionLabelClass;
    public UILabel answerLabelClass;
    public GameObject answerSatelliteObject;
    private string localizedFromString;

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P185>(jsonString);

        // The adaptive manager needs the question count in each difficulty group; int.Parse throws
        // on a non-numeric difficulty and Dictionary.Add throws if two groups share one.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

            Dictionary<int, int> questionsTotalPerDifficulty = new Dictionary<int, int>();
            for (int i = 0, length = questionData.data.all_questions.Count; i < length; i++)
                questionsTotalPerDifficulty.Add(int.Parse(questionData.data.all_questions[i].difficulty),
                    questionData.data.all_questions[i].questions.Count);
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(questionsTotalPerDifficulty);
        }
    }

    /// <summary>
    /// Linear search of the difficulty groups by exact string match; it returns the first matching
    /// list, or null when no group matches.
    /// </summary>
    List<ResponseQuestion_P185> GetQuestions(string difficulty)
    {
        for (int i = 0, length = questionData.data.all_questions.Count; i < length; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    /// <summary>
    /// Shape of the JSON payload: normal mode reads data.questions, while adaptive mode reads
    /// data.all_questions grouped by difficulty.
    /// </summary>
    public class JsonResponse_P185 : JsonResponse
    {
        public ResponseData_P185 data { get; set; }
    }

    public class ResponseData_P185 : ResponseData
    {
        public List<ResponseQuestion_P185> questions { get; set; }
        public List<ResponseQuestion_P185_Question> all_questions { get; set; }
    }

    public class ResponseQuestion_P185_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P185> questions { get; set; }
    }

    public class ResponseQuestion_P185 : ResponseQuestion
    {
        /// <summary>
        /// Protractor layout id as a string; SetUpQuestionDetail parses it and SetUpProtractorType
        /// places layouts 0, 1 and 2.
        /// </summary>
        public string plane;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Tutorial status always reads the dummy list. Otherwise useDummyData selects the dummy list,
    /// normal mode indexes data.questions by the shared question index, and adaptive mode takes the
    /// manager's index within the current difficulty group. If neither mode is set, the dummy list
    /// is used.
    /// </summary>
    protected ResponseQuestion_P185 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    // The difficulty number is turned into a string to match the JSON field, so 3
                    // matches "3" but not "03".
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List <ResponseQuestion_P185> questions = GetQuestions(difficulty.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[questionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }

        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Caches components and resets state before any question appears. GenerateDummyQuestions must
    /// run before a tutorial question is set up, because GetCurrentQuestion reads
    /// dummyQuestionList.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        // Play background music
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        rotateSpeed = 2.0f;
        // Looked up once here; SetUpQuestionDetail swaps it into every question string.
        localizedFromString = I2.Loc.ScriptLocalization.Get("from");
        Debug.Log(localizedFromString);

        for (int i = 0; i < splashScreenObjectArray.Length; i++)
        {
            splashScreenTAlphaClassArray[i] = splashScreenObjectArray[i].GetComponent<TweenAlpha>();
            splashScreenTAlphaClassArray[i].enabled = false;
        }

        questionTColorClass = questionLabelClass.GetComponent<TweenColor>();

        isGaming = false;
        ownQuestionIndex = 0;
        // The cover starts at full size and visible; the initializing coroutines shrink it and
        // then hide it.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // Buttons start hidden and isGaming starts false, so FixedUpdate does nothing until a
        // question's intro finishes.
        OnOffButtons(false);

        GenerateDummyQuestions();
        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // In adaptive mode the manager starts each question or replay through these callbacks;
            // the submit coroutine calls NextQuestion only in normal mode.
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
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
        Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());
        ResetObjectsBeforeQuestion();


        // Statuses other than TUTORIAL and GAME_STARTED only reset objects, which leaves the cover
        // up and the buttons hidden.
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
        // Stop random scale, stop user input
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        OnOffButtons(false);

        isCorrect = false;
        // If the release snap is still easing in, it is finished at once, so the submitted angle
        // is the snapped multiple of ten rather than a value partway there.
        if (isSnapping)
        {
            saterlliteSpriteObject.transform.localRotation = Quaternion.Euler(0f, 0f, snappedZAngle);
            convertedZAngle = nearestZAngle;
            angleFromA = convertedZAngle;
            isSnapping = false;
        }
        // Answers are stored in tens of degrees, so answer "12" is correct only when angleFromA is
        // exactly 120. An exact float match can hold because snapping assigns the table values
        // directly.
        if (angleFromA == int.Parse(currentQuestionClass.answer) * 10)
        {
            isCorrect = true;
        }

        userAnswerString = angleFromA.ToString();
        Debug.Log("user answer: " + userAnswerString);

        // Any other status leaves the buttons hidden and records nothing.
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

    protected override void GenerateDummyQuestions()
    {
        // Builds the five fixed tutorial questions, each answer in tens of degrees. The question
        // objects are fields, so a repeated call refills the same instances into a new list.
        dummyQuestionList = new List<ResponseQuestion_P185>();

        //60 from B
        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "60° from B";
        dummyQuestion1.answer = "12";
        dummyQuestion1.plane = "0";

        //100 from A
        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "100° from A";
        dummyQuestion2.answer = "10";
        dummyQuestion2.plane = "0";

        //80 from A
        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "80° from A";
        dummyQuestion3.answer = "8";
        dummyQuestion3.plane = "1";

        //20 + 140, B
        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "20° + 140° from B";
        dummyQuestion4.answer = "2";
        dummyQuestion4.plane = "0";

        //60-10, B, I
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

    private void Update()
    {

    }

    private void FixedUpdate()
    {
        // Rotation runs while the button is held, and easing toward the snap target runs only
        // after release. Both advance once per fixed step, so their speed follows the physics
        // rate.
        if (isGaming)
        {
            if (isMovingSaterllite)
            {
                MoveTheSaterllite();
            }

            if (!isMovingSaterllite && isSnapping)
            {
                SnappingAngle();
            }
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

    public void OnPressingMovingSaterlliteButton()
    {
        // The guard stops repeated press events from restarting the audio or the tweens.
        if (!isMovingSaterllite)
        {
            // We don't want the player to submit the answer while they're rotating the satellite
            submitButtonObject.GetComponent<BoxCollider2D>().enabled = false;
            submitButtonObject.GetComponent<UI2DSprite>().color = Color.grey;

            isMovingSaterllite = true;

            movingSaterlliteAudioSource.Play();

            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
        }
    }

    public void OnReleasingMovingSaterlliteButton()
    {
        if (isMovingSaterllite)
        {
            // We can let the player submit again
            submitButtonObject.GetComponent<BoxCollider2D>().enabled = true;
            submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;

            isMovingSaterllite = false;
            // Snapping starts here; FixedUpdate then eases the sprite to the target while
            // isMovingSaterllite is false.
            SnapToNearest10Degree();

            movingSaterlliteAudioSource.Stop();

            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
        }
    }

    private void SetUpDummyQuestion()
    {
        // useDummyData must be set before GetCurrentQuestion, which reads it to choose the list.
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

        string questionString1 = currentQuestionClass.question;
        // A plain substring replace, so every occurrence of "from" in the text is swapped.
        questionString1 = questionString1.Replace("from", localizedFromString);
        //replace from with localized from

        Debug.Log(questionString1);
        questionLabelClass.text = questionString1;
        // int.Parse throws on a non-numeric plane.
        SetUpProtractorType(int.Parse(currentQuestionClass.plane));

        //answer part
        answerQuestionLabelClass.text = questionString1;

        int intAnswer = int.Parse(currentQuestionClass.answer);
        // The answer display uses the same table and 360-minus conversion as snapping: answer 8
        // gives 80, which becomes a raw z of 280.
        float converted = 360 - ReturnedNearestZAngle(intAnswer);

        answerSatelliteObject.transform.localRotation = Quaternion.Euler(0f, 0f, converted);
    }

    private void MoveTheSaterllite()
    {
        // Turning left adds to the raw z, which lowers the measured angle; turning right raises
        // it.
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

        saterlliteZAngle = saterlliteSpriteObject.transform.localRotation.eulerAngles.z;
        // The measured angle is recomputed every step so that the bounce check and a submit during
        // rotation see the current value.
        convertedZAngle = 360 - saterlliteZAngle;
        angleFromA = convertedZAngle;
        CheckSaterlliteZAngle();
    }

    private void CheckSaterlliteZAngle()
    {
        // Bounce limits: at or below 5 the measured angle starts rising, and at or above 175 it
        // starts falling. From the reset raw z of -2 (358) the measured angle is 2, so the first
        // press moves it upward.
        if (convertedZAngle <= 5.0f)
        {
            isMovingLeft = false;
        }
        else if (convertedZAngle >= 175.0f)
        {
            isMovingLeft = true;
        }
    }

    //plane 
    private void SetUpProtractorType(int in_planeID)
    {
        Debug.Log("protractorID: " + in_planeID);

        // Plane 0 centres the angle markings with no tilt. Plane 1 shifts them 40 left and tilts
        // them 10 degrees, and plane 2 shifts them 40 right and tilts them -10. Any other id only
        // logs and leaves the previous placement.
        switch (in_planeID)
        {
            case 0:
                angleObjectsParent.transform.localPosition = new Vector3(0f, 150f, 0f);
                Quaternion normalRotation = Quaternion.Euler(0, 0, 0);
                angleObjectsParent.transform.localRotation = normalRotation;
                break;

            case 1:
                angleObjectsParent.transform.localPosition = new Vector3(-40f, 150f, 0f);
                Quaternion rotation1 = Quaternion.Euler(0f, 0f, 10f);
                angleObjectsParent.transform.localRotation = rotation1;
                break;

            case 2:
                angleObjectsParent.transform.localPosition = new Vector3(40f, 150f, 0f);
                Quaternion rotation2 = Quaternion.Euler(0f, 0f, -10f);
                angleObjectsParent.transform.localRotation = rotation2;
                break;

            default:
                Debug.Log("Error in setup protractor type!!"+in_planeID.ToString());
                break;
        }
    }

    private int ReturnedNearestZAngle(int in_key)
    {
        // Maps a step in tens to a measured angle held between 10 and 170. Steps 0 and 1 both give
        // 10, steps 17 and 18 both give 170, steps between give the step times ten, and any other
        // value logs and returns 10.
        int returnedAngle = 10;

        switch (in_key)
        {
            case 0:
                returnedAngle = 10;
                break;
            case 1:
                returnedAngle = 10;
                break;
            case 2:
                returnedAngle = 20;
                break;
            case 3:
                returnedAngle = 30;
                break;
            case 4:
                returnedAngle = 40;
                break;
            case 5:
                returnedAngle = 50;
                break;
            case 6:
                returnedAngle = 60;
                break;
            case 7:
                returnedAngle = 70;
                break;
            case 8:
                returnedAngle = 80;
                break;
            case 9:
                returnedAngle = 90;
                break;
            case 10:
                returnedAngle = 100;
                break;
            case 11:
                returnedAngle = 110;
                break;
            case 12:
                returnedAngle = 120;
                break;
            case 13:
                returnedAngle = 130;
                break;
            case 14:
                returnedAngle = 140;
                break;
            case 15:
                returnedAngle = 150;
                break;
            case 16:
                returnedAngle = 160;
                break;
            case 17:
                returnedAngle = 170;
                break;
            case 18:
                returnedAngle = 170;
                break;
            default:
                Debug.Log("error nearest angle!!"+in_key.ToString());
                break;
        }
        return returnedAngle;
    }

    public void SnapToNearest10Degree()
    {
        // Rounding to the nearest ten, then integer division by 10, gives the step for the table
        // lookup. For example, 84.3 becomes 80, step 8 and 80 degrees, and 86.1 becomes 90, step 9.
        // An angle of 175 gives step 18, which the table holds at 170 degrees.
        nearestZAngle = Mathf.Round(convertedZAngle / 10) * 10;
        int tempInt = (int)nearestZAngle / 10;
        nearestZAngle = ReturnedNearestZAngle(tempInt);
        // The raw z target is the mirror of the measured angle: 80 measured becomes 280.
        snappedZAngle = 360 - nearestZAngle;

        isSnapping = true;
    }

    public void SnapToAnswerDegree()
    {
        // int.Parse throws on a non-numeric answer.
        int intAnswer = int.Parse(currentQuestionClass.answer);
       
        nearestZAngle = ReturnedNearestZAngle(intAnswer);
        snappedZAngle = 360 - nearestZAngle;

        isSnapping = true;
        // Setting isGaming lets FixedUpdate ease the sprite to the answer even while the buttons
        // are off; answer 10, for example, eases to a raw z of 260.
        isGaming = true;
    }

    public void SnappingAngle()
    {
        saterlliteZAngle = saterlliteSpriteObject.transform.localRotation.eulerAngles.z;
        convertedZAngle = 360 - saterlliteZAngle;

        previousQuaternion = saterlliteSpriteObject.transform.localRotation;
        nextQuaternion = Quaternion.Euler(0f, 0f, snappedZAngle);
        // Each step slerps a fraction of 5 × deltaTime of the remaining rotation, so movement
        // slows near the target.
        saterlliteSpriteObject.transform.localRotation = Quaternion.Slerp(previousQuaternion, nextQuaternion, 5f * Time.deltaTime);

        // The check uses the angle read before this step's slerp. Once within 0.5 degrees, it
        // writes the exact table value so that submission compares whole tens.
        if (Mathf.Abs(convertedZAngle - nearestZAngle) <= 0.5f)
        {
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

    private void ResetObjectsBeforeQuestion()
    {
        // Runs at the start of every InitializeQuestion. The splash screens return to their tween
        // start at full alpha while their container is hidden, the satellite goes to raw z -2 and
        // turns rising, and the black cover is shown full size for the intro coroutine to shrink.
        userAnswerString = string.Empty;
        //reset back screen
        for (int i = 0; i < splashScreenObjectArray.Length; i++)
        {
            splashScreenTAlphaClassArray[i].enabled = false;
            splashScreenTAlphaClassArray[i].ResetToBeginning();
            splashScreenObjectArray[i].GetComponent<UIWidget>().alpha = 1;
        }

        splashScreenContainer.GetComponent<UIWidget>().alpha = 0;

        convertedZAngle = 0.0f;
        Quaternion tempQuaternion = Quaternion.Euler(0, 0, -2);
        saterlliteSpriteObject.transform.localRotation = tempQuaternion;
        questionTColorClass.enabled = false;
        questionLabelClass.color = Color.white;
        isMovingLeft = false;

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    private void ResetQuestion()
    {
    }

    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        OnOffButtons(true);
    }

    private void OnOffButtons(bool in_isOn)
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

        // Hiding the buttons also clears isGaming, which stops both rotation and snapping.
        isGaming = in_isOn;
    }

    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        // Unlike the game intro, this coroutine lifts the cover but leaves the buttons and
        // isGaming off.
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);
    }

    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        yield return new WaitForSeconds(0.1f);
    }

    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0.0f, 0f));
        // Waiting 0.5 seconds lets the 0.3 second shrink finish before input is enabled.
        yield return new WaitForSeconds(0.5f);

        blackCoverSpriteObject.SetActive(false);
        OnOffButtons(true);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // The adaptive manager is told only after the buttons are live.
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
    }

    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");

        JsonAnswer userAnswer = new JsonAnswer();

        // All splash screens fade forward together with the sound, and the 1.5 second wait covers
        // that animation.
        for (int i = 0; i < splashScreenObjectArray.Length; i++)
        {
            splashScreenTAlphaClassArray[i].enabled = true;
            splashScreenTAlphaClassArray[i].PlayForward();
        }

        sfxAudioSource.PlayOneShot(screenActivatedAudio);
        yield return new WaitForSeconds(1.5f);

        // A correct answer raises the correct count before the win feedback; a wrong answer
        // bounces the splash container's alpha, then shows the correct answer panel for 3 seconds.
        if (isCorrect)
        {
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            TweenAlpha.Begin(splashScreenContainer, 0.5f, 1f, 0f).method = UITweener.Method.BounceIn;
            yield return new WaitForSeconds(1.0f);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            userAnswer.correct = "0";
            ShowWrong();
            yield return new WaitForSeconds(1.5f);

            answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(3f);
            answerDisplayScript.PlayCorrectPanelOut();
            
            
        }

        yield return new WaitForSeconds(0.1f);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // In adaptive mode this waits frame by frame until the feedback animation ends; the
            // do-while always yields at least one frame.
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }


        yield return new WaitForSeconds(0.1f);

        // The answer is recorded only after the feedback, as the measured angle's text, such as
        // "120".
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);

        // The cover grows back over the scene before the next question resets what lies under it.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1f, 1f, 1f));
        yield return new WaitForSeconds(0.3f);

        ownQuestionIndex++;

        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        // In adaptive mode the coroutine ends here, and the next question arrives through the
        // callbacks registered in SetUpGame.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode a wrong answer ends the run and clears the correct streak.
            // Otherwise play moves to the next question.
            if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                ResetUserCorrectCount();
                EndGame();
            }
            else
            {
                NextQuestion();
            }
        }
    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    public void GoToNextTutorialStep()
    {

    }
}
