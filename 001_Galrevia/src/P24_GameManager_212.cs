/*
 * Runs a percentage minigame in which the player turns a knob to a value from 0 to 100 that
 * matches a fraction question, first in a tutorial using five built-in questions and then in the
 * real game using questions deserialized from JSON. InitializeQuestion resets the scene, loads the
 * current question from the dummy or JSON source by switching useDummyData, and starts an intro
 * coroutine that ends by enabling the submit button and knob. Update turns pointer drags into
 * currentRotatedAngle and shows it on three digit labels. OnAnswerSubmitted compares that value
 * with answerPercentage, sets isCorrect and resultID, and starts the matching animation coroutine.
 * In the real game that coroutine records the answer and score, then calls NextQuestion or
 * EndGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.UI;
using TMPro;

public class P24_GameManager_212 : GameManager_ZapZapMath
{
    public class JsonResponse_P212 : JsonResponse
    {
        public ResponseData_P212 data { get; set; }
    }

    public class ResponseData_P212 : ResponseData
    {
        public List<ResponseQuestion_P212> questions { get; set; }
    }

    public class ResponseQuestion_P212 : ResponseQuestion
    {

    }

    /// <summary>
    /// Deserialized server response; GetQuestionResponseData and GetCurrentQuestion dereference it,
    /// so it must be set by DeserializeObjectFromJson before real questions are read.
    /// </summary>
    JsonResponse_P212 questionData;

    /// <summary>
    /// Question now on screen; SetUpQuestionDetail reads its text and answer, and
    /// RunAnimationOfSubmittingAnswer reads its id when recording the answer.
    /// </summary>
    ResponseQuestion_P212 currentQuestionClass = new ResponseQuestion_P212();

    /// <summary>
    /// Rebuilt by GenerateDummyQuestions; read by GetCurrentQuestion while useDummyData is true,
    /// which is the tutorial path.
    /// </summary>
    List<ResponseQuestion_P212> dummyQuestionList;

    ResponseQuestion_P212 dummyQuestion1 = new ResponseQuestion_P212();

    ResponseQuestion_P212 dummyQuestion2 = new ResponseQuestion_P212();

    ResponseQuestion_P212 dummyQuestion3 = new ResponseQuestion_P212();

    ResponseQuestion_P212 dummyQuestion4 = new ResponseQuestion_P212();

    ResponseQuestion_P212 dummyQuestion5 = new ResponseQuestion_P212();

    int tutorialIndex;

    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    public UILabel storyLabelClass;

    public UILabel continueGameLabelClass;

    public GameObject tutorialMainParent;

    public GameObject tapAnywhereContainer;

    public UILabel tutorial1Label;

    public UILabel tutorial2Label;

    private string storyTextArray = "Please help us get to the other side of the valley!";

    private string tutorialText1 = "Drag and rotate the knob to use the right amount of fuel.";

    private string tutorialWrongFeedbackString = "That's not right. Try again.";

    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    public List<GameObject> tutorialHighlightList = new List<GameObject>();

    public bool isInteractiveTutorial;

    public bool isCorrect;

    /// <summary>
    /// Outcome of the last submission: 0 when the knob value is below the answer, 1 when equal, 2
    /// when above.
    /// </summary>
    public int resultID;

    public int currentQuestionId;

    public bool isTutorialAnswered;

    private bool isPausePanelOn;

    public string userAnswerString;

    public GameObject pauseMenuPanel;

    public GameObject submitButtonObject;

    public GameObject blackCoverSpriteObject;

    public GameObject questionDecimalLabelObject;

    public GameObject questionNumeratorLabelObject;

    public GameObject questionDenomenatorLabelObject;

    public GameObject questionFractionLabelParent;

    public GameObject realAnswerLabelObject;

    public GameObject questionTextBoxObject;

    public GameObject realAnswerTextBoxObject;

    public GameObject airEngineObject;

    public GameObject knobObject;

    public bool isPressingKnob;

    public bool isDraggingKnob;

    Vector3 inputPosition;

    Vector3 knobPosition;

    Vector3 screenPosition;

    Vector3 previousRegisteredAngle;

    float angleOffset;

    /// <summary>
    /// Knob reading from 0 to 100 computed in Update; it is the value submitted as the answer.
    /// </summary>
    public int currentRotatedAngle;

    public GameObject[] rotatedAngleLabelObject = new GameObject[3];

    /// <summary>
    /// Cached in OnStart from rotatedAngleLabelObject; index 0 shows the ones digit, 1 the tens and
    /// 2 the hundreds.
    /// </summary>
    UILabel[] rotatedAngleLabelClass = new UILabel[3];

    string angleString;

    /// <summary>
    /// Integer parsed from the current question's answer string, compared with currentRotatedAngle
    /// on submit.
    /// </summary>
    public int answerPercentage;

    public GameObject balloonSeatObject;

    public int randomBalloonID;

    public GameObject[] balloonObjectArray = new GameObject[7];

    /// <summary>
    /// Seat position as placed in the scene, captured once in OnStart; the entry tween returns the
    /// seat here and the submit animation offsets from its x.
    /// </summary>
    Vector3 balloonInitialPosition;

    public GameObject rightTerrainObject;

    public GameObject fireSpriteObject;

    public GameObject alienIdleFace;

    public GameObject alienHappyFace;

    public GameObject alienShockedFace;

    public GameObject spaceBackgroundParent;

    public AudioClip shockedAudio; 

    public AudioClip happyAudio;

    public GameObject fireAudioSourceObject;

    public AudioSource sfxAudioSource;

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P212>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the source by useDummyData and indexes it with the base class's question index; an
    /// index past the list size throws ArgumentOutOfRangeException, and the dummy list holds five
    /// entries.
    /// </summary>
    protected ResponseQuestion_P212 GetCurrentQuestion()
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

    /// <summary>
    /// Caches state before any question is set up: the label components must be filled before
    /// ResetObjectsBeforeQuestion writes to them, and the seat position must be read before that
    /// reset moves the seat off screen.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;

        isCorrect = false;

        ResetCurrentQuestionIndex();

        currentQuestionId = GetCurrentQuestionIndex();

        balloonInitialPosition = balloonSeatObject.transform.localPosition;

        for (int i = 0; i < rotatedAngleLabelObject.Length; i++)
        {
            rotatedAngleLabelClass[i] = rotatedAngleLabelObject[i].GetComponent<UILabel>();
        }

        OffAllBalloons();

        balloonSeatObject.SetActive(false);

        questionTextBoxObject.SetActive(true);

        airEngineObject.SetActive(false);

        fireAudioSourceObject.SetActive(false);

        storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);

        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);

        blackCoverSpriteObject.transform.localScale = Vector3.one;

        blackCoverSpriteObject.SetActive(true);

        GenerateDummyQuestions();

        OffAllInteractiveTutorialObjects();

        // Keeps the submit button hidden and the knob collider off until an intro coroutine turns
        // them on.
        OnOffButtons(false);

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
        Debug.Log("OnGameStarted");

        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Every call resets the scene first; only the TUTORIAL and GAME_STARTED states then load a
    /// question and start an intro animation, so any other state leaves the reset scene without a
    /// new question.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());

        ResetObjectsBeforeQuestion();

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            isInteractiveTutorial = true;

            isTutorialAnswered = false;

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

    /// <summary>
    /// Example: with answer 24, a knob reading of 30 gives resultID 2 and isCorrect false, 24 gives
    /// resultID 1, and 10 gives resultID 0. Buttons are switched off first so the answer cannot be
    /// submitted again during the animation.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        OnOffButtons(false);

        isCorrect = false;

        // The knob reading itself is stored as the user's answer text.
        userAnswerString = currentRotatedAngle.ToString();

        if (currentRotatedAngle == answerPercentage)
        {
            resultID = 1;

            isCorrect = true;
        }
        else if (currentRotatedAngle < answerPercentage)
        {
            resultID = 0;

            isCorrect = false;
        }
        else if (currentRotatedAngle > answerPercentage)
        {
            resultID = 2;

            isCorrect = false;
        }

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

    /// <summary>
    /// Reuses InitializeQuestion, so the next question goes through the same reset and intro
    /// animation as the first.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");

        InitializeQuestion();
    }

    /// <summary>
    /// Each question string has the form numerator/denominator, because SetUpQuestionLabel splits
    /// it on '/'; each answer must be an integer string, because SetUpQuestionDetail passes it to
    /// int.Parse.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P212>();


            
        dummyQuestion1.id = "1"; //0.2
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "20/100";
        dummyQuestion1.answer = "20";


        dummyQuestion2.id = "2"; //0.24
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "24/100";
        dummyQuestion2.answer = "24";


        dummyQuestion3.id = "3"; //0.5
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "50/100";
        dummyQuestion3.answer = "50";


        dummyQuestion4.id = "4"; //0.6
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "60/100";
        dummyQuestion4.answer = "60";


        dummyQuestion5.id = "5"; //0.4
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "40/100";
        dummyQuestion5.answer = "40";

        // Insertion order sets the index used by GetCurrentQuestion, so dummyQuestion1 is served
        // at index 0.
        dummyQuestionList.Add(dummyQuestion1);

        dummyQuestionList.Add(dummyQuestion2);

        dummyQuestionList.Add(dummyQuestion3);

        dummyQuestionList.Add(dummyQuestion4);

        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// Reads the knob drag each frame while the knob is held and then redraws the digit labels from
    /// currentRotatedAngle.
    /// </summary>
    void Update()
    {
        if (isPressingKnob)
        {
            // True only on the frame the button goes down, so a drag starts only if isPressingKnob
            // is already set on that frame.
            if (Input.GetMouseButtonDown(0))
            {
                screenPosition = UICamera.mainCamera.WorldToScreenPoint (knobObject.transform.position);

                Vector3 v3 = Input.mousePosition - screenPosition;

                // Stores the difference between the direction the knob already faces and the
                // pointer's direction around the knob's screen centre, so the knob keeps its
                // orientation instead of snapping to the pointer.
                angleOffset = (Mathf.Atan2(knobObject.transform.right.y, knobObject.transform.right.x) - Mathf.Atan2(v3.y, v3.x)) * Mathf.Rad2Deg;

                isDraggingKnob = true;
            }
            if (Input.GetMouseButton(0))
            {
                if (isDraggingKnob)
                {
                    Vector3 v3 = Input.mousePosition - screenPosition;

                    float angle = Mathf.Atan2(v3.y, v3.x) * Mathf.Rad2Deg;

                    knobObject.transform.eulerAngles = new Vector3(0f, 0f, angle + angleOffset);

                    // Maps eulerAngles.z, which lies in [0, 360), to 0 through 100 in reverse: z
                    // 270 gives int(75.75) = 75 and |75 - 100| = 25; z 90 gives 25 and then 75; z
                    // 359 gives 100 and then 0. Turning the knob clockwise, which lowers z from
                    // 360, therefore raises the reading.
                    currentRotatedAngle = Mathf.Abs((int)(knobObject.transform.eulerAngles.z / 360f* 101f) - 100);
                }
            }
        }

        // Runs every frame, even when the knob is not pressed, so the labels also reflect values
        // reset elsewhere.
        angleString = currentRotatedAngle.ToString();

        UpdateRotatedAngleLabel(angleString);
    }

    /// <summary>
    /// Moves the tutorial from step 0 to step 1 and enables the buttons; it does nothing unless
    /// step 0 is showing, and it needs at least two entries in tutorialStepObjectList.
    /// </summary>
    public void OnClickTapAnywhereContainer()
    {
        if (tutorialStepObjectList[0].activeSelf == true)
        {
            tutorialStepObjectList[0].SetActive(false);

            tutorialStepObjectList[1].SetActive(true);

            tapAnywhereContainer.SetActive(false);

            OnOffButtons(true);
        }
    }

    /// <summary>
    /// Hides all tutorial objects before starting the real game through ProceedToPlayingGame.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();
        
        ProceedToPlayingGame();
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");

        OnAnswerSubmitted();
    }

    /// <summary>
    /// Clears only userAnswerString; the knob angle and currentRotatedAngle keep their values.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");

        ResetQuestion();
    }

    /// <summary>
    /// Set and cleared by the knob's press and release events; Update only reads the drag while
    /// this is true.
    /// </summary>
    public void OnPressingKnobButton()
    {
        isPressingKnob = true;
    }

    public void OnReleasingKnobButton()
    {
        isPressingKnob = false;
    }

    /// <summary>
    /// useDummyData is set before GetCurrentQuestion so that the tutorial reads from the built-in
    /// list.
    /// </summary>
    void SetUpDummyQuestion()
    {
        useDummyData = true;

        currentQuestionClass = GetCurrentQuestion();

        SetUpQuestionDetail();
    }

    /// <summary>
    /// Clears useDummyData so GetCurrentQuestion reads from the deserialized JSON questions.
    /// </summary>
    void SetUpRealQuestion()
    {
        useDummyData = false;

        currentQuestionClass = GetCurrentQuestion();

        SetUpQuestionDetail();
    }

    /// <summary>
    /// int.Parse throws FormatException if the answer is not an integer string; the question is
    /// always displayed as a fraction because false is passed for in_isDecimal.
    /// </summary>
    void SetUpQuestionDetail()
    {
        Debug.Log("question: " + currentQuestionClass.question);

        string answerString = currentQuestionClass.answer;

        int answerNumber = int.Parse(answerString);

        realAnswerLabelObject.GetComponent<UILabel>().text = currentQuestionClass.answer;

        SetUpQuestionLabel(currentQuestionClass.question, false, answerNumber);  
    }

    /// <summary>
    /// The fraction branch expects the string to contain '/': "24/100" puts "24" on the numerator
    /// label and "100" on the denominator label, while a string without '/' makes questionsArray[1]
    /// throw IndexOutOfRangeException.
    /// </summary>
    void SetUpQuestionLabel(string in_questionString, bool in_isDecimal, int in_answerPercentage)
    {
        answerPercentage = in_answerPercentage;

        if (in_isDecimal == true)
        {
            questionDecimalLabelObject.GetComponent<UILabel>().text = in_questionString;

            questionDecimalLabelObject.SetActive(true);

            questionFractionLabelParent.SetActive(false);
        }
        else if (in_isDecimal == false)
        {
            string[] questionsArray = in_questionString.Split('/');

            questionNumeratorLabelObject.GetComponent<UILabel>().text = questionsArray[0];

            questionDenomenatorLabelObject.GetComponent<UILabel>().text = questionsArray[1];

            questionDecimalLabelObject.SetActive(false);

            questionFractionLabelParent.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the labels right to left and pads with zeros: "7" gives 7,0,0, "45" gives 5,4,0 and
    /// "100" gives 0,0,1 across indexes 0,1,2. Digits are taken from the angleString field, which
    /// holds the same value Update passes in; lengths outside 1 to 3 leave the labels unchanged.
    /// </summary>
    void UpdateRotatedAngleLabel(string in_angleString)
    {
        if (in_angleString.Length == 1)
        {
            rotatedAngleLabelClass[0].text = angleString;
            rotatedAngleLabelClass[1].text = "0";
            rotatedAngleLabelClass[2].text = "0";
        }
        else if (in_angleString.Length == 2)
        {
            rotatedAngleLabelClass[0].text = angleString.Substring(1,1);
            rotatedAngleLabelClass[1].text = angleString.Substring(0,1);
            rotatedAngleLabelClass[2].text = "0";
        }
        else if (in_angleString.Length == 3)
        {
            rotatedAngleLabelClass[0].text = angleString.Substring(2,1);
            rotatedAngleLabelClass[1].text = angleString.Substring(1,1);
            rotatedAngleLabelClass[2].text = angleString.Substring(0,1);
        }
    }

    /// <summary>
    /// Puts every object in its pre-intro state: knob and digits at zero, a random balloon, the
    /// seat off screen left at (-1300, 300) so the entry tween can bring it back, the text boxes at
    /// zero scale so they can bounce in, and the black cover at full scale so the intro can shrink
    /// it.
    /// </summary>
    void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;

        knobObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);

        currentRotatedAngle = 0;

        for (int i = 0; i < rotatedAngleLabelObject.Length; i++)
        {
            rotatedAngleLabelClass[i].text = "0";
            rotatedAngleLabelClass[i].color = Color.white;
        }

        OffAllBalloons();

        balloonSeatObject.transform.localPosition = new Vector3(-1300f, 300f, 0f);

        // The integer overload of Random.Range excludes the maximum, so the index runs from 0 to
        // Length - 1.
        randomBalloonID = UnityEngine.Random.Range(0, balloonObjectArray.Length);
        balloonObjectArray[randomBalloonID].SetActive(true);
        balloonSeatObject.SetActive(true);
        

        questionTextBoxObject.transform.localScale = Vector3.zero;
        realAnswerTextBoxObject.transform.localScale = Vector3.zero;

        airEngineObject.SetActive(false);
        fireSpriteObject.SetActive(false);
        fireAudioSourceObject.SetActive(false);

        alienIdleFace.SetActive(true);
        alienHappyFace.SetActive(false);
        alienShockedFace.SetActive(false);

        spaceBackgroundParent.SetActive(false);

        blackCoverSpriteObject.transform.localScale = Vector3.one;

        blackCoverSpriteObject.SetActive(true);
    }

    void OffAllBalloons()
    {
        for (int i = 0; i < balloonObjectArray.Length; i++)
        {
            balloonObjectArray[i].SetActive(false);
        }
    }

    /// <summary>
    /// Only the stored answer text is cleared here; compare ResetQuestionForTutorial, which also
    /// zeroes the knob.
    /// </summary>
    void ResetQuestion()
    {
        userAnswerString = string.Empty;
    }

    /// <summary>
    /// Used after a wrong tutorial answer: restores the knob and digits to zero and re-enables the
    /// buttons, which OnAnswerSubmitted had turned off, so the player can try again.
    /// </summary>
    void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;

        knobObject.transform.eulerAngles = new Vector3(0f, 0f, 0f);

        currentRotatedAngle = 0;

        for (int i = 0; i < rotatedAngleLabelObject.Length; i++)
        {
            rotatedAngleLabelClass[i].text = "0";

            rotatedAngleLabelClass[i].color = Color.white;
        }

        OnOffButtons(true);
    }

    /// <summary>
    /// Shows the submit button with a white tint or hides it, and enables or disables the knob's
    /// collider so the knob can only be pressed while input is on.
    /// </summary>
    void OnOffButtons(bool in_isOn)
    {
        if (in_isOn == true)
        {
            submitButtonObject.SetActive(true);

            submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
        }
        else if (in_isOn == false)
        {
            submitButtonObject.SetActive(false);
        }

        knobObject.GetComponent<CircleCollider2D>().enabled = in_isOn;
    }

    void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive(false);

        tapAnywhereContainer.SetActive(false);

        foreach (GameObject objectItem in tutorialStepObjectList)
        {
            objectItem.SetActive(false);
        }

        foreach (GameObject objectItem in tutorialHighlightList)
        {
            objectItem.SetActive(false);
        }
    }

    /// <summary>
    /// Timeline: the seat eases back over 1 s, the question box bounces in at 1.5 s, and the engine
    /// scales up from zero at 2.5 s and finishes at about 3 s.
    /// </summary>
    IEnumerator StartAirEngineAndTextBoxInScreen()
    {
        TweenPosition.Begin(balloonSeatObject, 1f, balloonInitialPosition).method = UITweener.Method.EaseIn;

        yield return new WaitForSeconds(1.5f);

        TweenScale.Begin(questionTextBoxObject, 0.5f, new Vector3(1f, 1f, 1f)).method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(1f);

        airEngineObject.transform.localScale = Vector3.zero;

        airEngineObject.SetActive(true);

        TweenScale.Begin(airEngineObject, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
    }

    /// <summary>
    /// Shrinks the question box, then the engine, and deactivates the engine once its 0.2 s shrink
    /// has had time to finish.
    /// </summary>
    IEnumerator StartAirEngineAndTextBoxOutScreen()
    {
        TweenScale.Begin(questionTextBoxObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);

        Debug.Log("Start AirEngine And TextBox OutScreen");

        TweenScale.Begin(airEngineObject, 0.2f, Vector3.zero);

        yield return new WaitForSeconds(0.3f);

        airEngineObject.SetActive(false);
    }

    /// <summary>
    /// After the cover shrinks, the entry coroutine runs in parallel while this one waits 4 s for
    /// it to finish, then shows tutorial step 0 with its highlights and enables input.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");

        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(StartAirEngineAndTextBoxInScreen());

        yield return new WaitForSeconds(4f);

        tutorialMainParent.SetActive(true);

        tutorialStepObjectList[0].SetActive(true);

        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        foreach (GameObject objectItem in tutorialHighlightList)
        {
            objectItem.SetActive(true);
        }

        yield return new WaitForSeconds(0.3f);

        OnOffButtons(true);
    }

    /// <summary>
    /// Correct: shows tutorial step 1 and plays the win sound, leaving the buttons off. Wrong:
    /// shows the wrong-answer text for 1 s, resets the knob through ResetQuestionForTutorial, and
    /// restores the instructions 1 s later.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        if (isCorrect == true)
        {
            yield return new WaitForSeconds(0.5f);

            tutorialStepObjectList[0].SetActive(false);

            tutorialStepObjectList[1].SetActive(true);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);

            yield return new WaitForSeconds(1f);

            ResetQuestionForTutorial();

            yield return new WaitForSeconds(1f);

            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        }
    }

    /// <summary>
    /// Same sequence as the tutorial intro, but it waits 3 s before enabling input and shows no
    /// tutorial objects.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(StartAirEngineAndTextBoxInScreen());

        yield return new WaitForSeconds(3f);

        OnOffButtons(true);
    }

    /// <summary>
    /// Flies the balloon according to resultID, then records the answer, progress and score, then
    /// moves on. The JsonAnswer gets its correct flag inside the branch and its id and answer after
    /// the branches.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        JsonAnswer userAnswer = new JsonAnswer();

        OnOffButtons(false);

        StartCoroutine(StartAirEngineAndTextBoxOutScreen());

        yield return new WaitForSeconds(1f);

        fireSpriteObject.SetActive(true);

        fireAudioSourceObject.SetActive(true);

        yield return new WaitForSeconds(1f);

        // Landing point on the right terrain, 520 units above its local y.
        Vector3 targetPosition = new Vector3(410f, rightTerrainObject.transform.localPosition.y + 520f, 0f);

        // First climbs to the landing height 200 units right of the start; each branch then
        // continues from there.
        TweenPosition.Begin(balloonSeatObject, 1f, new Vector3(balloonInitialPosition.x + 200f, targetPosition.y, 0f)).method = UITweener.Method.EaseInOut;

        yield return new WaitForSeconds(1f);

        if(isCorrect == true)
        {
            TweenPosition.Begin(balloonSeatObject, 3f, targetPosition).method = UITweener.Method.EaseIn;

            yield return new WaitForSeconds(2f);

            alienHappyFace.SetActive(true);

            alienIdleFace.SetActive(false);

            sfxAudioSource.PlayOneShot(happyAudio);

            yield return new WaitForSeconds(2f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

            ShowCorrect();

            yield return new WaitForSeconds(1.5f);

            TweenPosition.Begin(balloonSeatObject, 1f, new Vector3(1000f, 700f, 0f));

            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);

            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
        }
        else
        {
            TweenScale.Begin(realAnswerTextBoxObject, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;


            yield return new WaitForSeconds(1f);

            // Only resultID 0 or 2 can reach this point, because resultID 1 always sets isCorrect.
            if(resultID == 0)
            {
                Debug.Log("wrong!! too less");

                TweenPosition.Begin(balloonSeatObject, 4f, new Vector3(300f, -2000f, 0f)).method = UITweener.Method.EaseIn; 

                yield return new WaitForSeconds(1f);

                alienShockedFace.SetActive(true);

                alienIdleFace.SetActive(false);

                sfxAudioSource.PlayOneShot(shockedAudio);

                yield return new WaitForSeconds(2f);
            }
            else if(resultID == 2)
            {
                Debug.Log("wrong!! too much");

                TweenPosition.Begin(balloonSeatObject, 0.6f, new Vector3(targetPosition.x, 1500f, 0f)).method = UITweener.Method.EaseIn;

                yield return new WaitForSeconds(0.2f);

                alienShockedFace.SetActive(true);

                alienIdleFace.SetActive(false);

                sfxAudioSource.PlayOneShot(shockedAudio);

                yield return new WaitForSeconds(0.5f);

                // Jumps the seat to below the screen centre so it can rise through the space
                // background that appears next.
                balloonSeatObject.transform.localPosition = new Vector3(0f, -1500f, 0f);

                spaceBackgroundParent.SetActive(true);

                TweenPosition.Begin(balloonSeatObject, 3f, new Vector3(0f, 1500f, 0f)).method = UITweener.Method.EaseOut;

                yield return new WaitForSeconds(2f);

            }

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);

            ShowWrong();

            yield return new WaitForSeconds(1.5f);

            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);

            userAnswer.correct = "0";
        }

        yield return new WaitForSeconds(0.5f);

        // Covers the screen again before the next question; ResetObjectsBeforeQuestion also sets
        // the cover to full scale.
        blackCoverSpriteObject.SetActive(true);

        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1f, 1f, 1f));

        userAnswer.question_id = currentQuestionClass.id;

        userAnswer.answer = userAnswerString;

        AddUserAnswerIntoList(userAnswer);

        // Score is the correct count times 1000; three correct answers give "3000".
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        fireAudioSourceObject.SetActive(false);

        yield return new WaitForSeconds(1f);

        // In accuracy mode, a wrong answer clears the correct count and ends the game. In every
        // other mode the game goes on to the next question.
        if (isCorrect == false)
        {
            if (gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                ResetUserCorrectCount();

                EndGame();
            }
            else
            {
                NextQuestion();
            }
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

    /// <summary>
    /// Only logs; it changes no tutorial state.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
}
