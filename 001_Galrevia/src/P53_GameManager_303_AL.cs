/*
 * Runs a grid-drawing geometry round. Each question names a figure: line, ray, segment, right,
 * acute or obtuse angle, perpendicular or parallel lines. The player drags links between dot and
 * arrow triggers on a 3x3 or 4x4 grid to draw it. InitializeQuestion resets the board, takes a
 * question from the JSON data or the built-in dummy list, configures the grid and plays the intro;
 * only then does OnOffButtons(true) set isGaming so input is accepted. A press on a trigger spawns
 * a line object, FixedUpdate stretches it to the pointer, and AddOrRemoveTrigger stores each
 * finished link as an "a:b" string in lineStringList. On submit, CheckIsCorrectCombination
 * classifies those strings and trigger scripts, and its result drives the feedback coroutine,
 * answer recording and progression.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static GameManager_ZapZapMath;

public class P53_GameManager_303_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Question being played. SetUpDummyQuestion or SetUpRealQuestion replace it. Its question text
    /// selects the grid setup, answer panel and answer check, and its id is recorded with the
    /// answer.
    /// </summary>
    private ResponseQuestion_P303 currentQuestionClass = new ResponseQuestion_P303();
    /// <summary>
    /// Built-in questions filled by GenerateDummyQuestions. GetCurrentQuestion serves them in the
    /// tutorial and whenever useDummyData is set.
    /// </summary>
    private ResponseQuestion_P303 dummyQuestion1 = new ResponseQuestion_P303();
    private ResponseQuestion_P303 dummyQuestion2 = new ResponseQuestion_P303();
    private ResponseQuestion_P303 dummyQuestion3 = new ResponseQuestion_P303();
    private ResponseQuestion_P303 dummyQuestion4 = new ResponseQuestion_P303();
    private ResponseQuestion_P303 dummyQuestion5 = new ResponseQuestion_P303();
    /// <summary>
    /// Set only by DeserializeObjectFromJson. Every real-question lookup reads through it, so real
    /// questions can only be served after the JSON has been parsed.
    /// </summary>
    private JsonResponse_P303 questionData;
    private List<ResponseQuestion_P303> dummyQuestionList;
    /// <summary>
    /// Set by StartInteractiveTutorialAnimation. While true, OnOffButtons leaves the reset button's
    /// scale untouched.
    /// </summary>
    public bool isInteractiveTutorial;
    public bool isCorrect;
    public int currentQuestionId;
    /// <summary>
    /// Zeroed in OnStart and raised once per recorded answer in RunAnimationOfSubmittingAnswer.
    /// </summary>
    private int ownQuestionIndex;
    /// <summary>
    /// Holds isCorrect as text, "True" or "False", after a submit. RunAnimationOfSubmittingAnswer
    /// sends it as the answer value.
    /// </summary>
    public string userAnswerString;
    /// <summary>
    /// Input gate changed only by OnOffButtons. Presses and pointer tracking therefore work only
    /// while the submit button is being shown.
    /// </summary>
    private bool isGaming;
    private bool isDrawingLine;
    /// <summary>
    /// True from a press on a trigger until release. AddOrRemoveTrigger reads it to decide whether
    /// to chain a new line from the trigger just reached.
    /// </summary>
    public bool isTouchingScreen;
    /// <summary>
    /// Local position of the trigger the current line starts from. SetUpLineAngle measures the
    /// line's length from here.
    /// </summary>
    private Vector2 initialTouchPoint;
    private Vector2 currentTouchPoint;
    /// <summary>
    /// Triggers that end at least one accepted link, each added once. The object list and the
    /// script list are always added to and cleared together, so their indices stay aligned.
    /// </summary>
    public List<GameObject> userTriggeredObjectList = new List<GameObject>();
    public List<P53_TriggerScript_303_AL> userTriggerScriptList = new List<P53_TriggerScript_303_AL>();
    /// <summary>
    /// Rebuilt on each CheckIsCorrectCombination call from userTriggerScriptList and then read by
    /// the per-figure checks. The dot list also drives the node blink in the submit animation.
    /// </summary>
    private List<int> arrowIDList = new List<int>();
    private List<P53_TriggerScript_303_AL> triggeredDotScriptList = new List<P53_TriggerScript_303_AL>();
    private List<P53_TriggerScript_303_AL> triggeredArrowScriptList = new List<P53_TriggerScript_303_AL>();
    /// <summary>
    /// One entry per accepted link, written as "start:end". A dot contributes its dotID and any
    /// arrow contributes "A". A link is stored in one direction only, so every lookup tests both
    /// orders.
    /// </summary>
    private List<string> lineStringList = new List<string>();
    /// <summary>
    /// Trigger the current line started from. Its light is rechecked when that line is destroyed
    /// before completion.
    /// </summary>
    private P53_TriggerScript_303_AL initialLineTriggerScript;
    public GameObject resetButtonObject;
    public GameObject submitButtonObject;
    public UILabel questionLabelClass;
    public GameObject hintObjectParent;
    public UILabel hintLabelClass;
    public GameObject blackCoverSpriteObject;
    public GameObject dotStyle3x3;
    public GameObject dotStyle4x4;
    public GameObject dotStyle3x3NodeParent;
    public GameObject dotStyle3x3ArrowParent;
    public GameObject dotStyle4x4NodeParent;
    public GameObject dotStyle4x4ArrowParent;
    /// <summary>
    /// Copy of question_param_1, expected to be "3" or "4". It picks the line tables in
    /// CheckTotalDrewLine and, through int.Parse, serves as the row width in the neighbour
    /// arithmetic of the angle and perpendicular checks.
    /// </summary>
    public string dotStyleID;
    /// <summary>
    /// Each is true when every triggered script, arrows included, shares the first script's columnX
    /// (or rowY). Both are recomputed in CheckIsCorrectCombination.
    /// </summary>
    private bool isAllSameX;
    private bool isAllSameY;
    /// <summary>
    /// Number of distinct straight grid lines found by CheckTotalDrewLine; collinear joined links
    /// count once.
    /// </summary>
    private int totalLineDrew;
    /// <summary>
    /// Raised for each line object created and lowered for each one destroyed mid-draw. Within this
    /// class it is only logged.
    /// </summary>
    private int currentLineDrew;
    private GameObject startPoint;
    private GameObject endPoint;
    private string lineStartPoint;
    private string lineEndPoint;
    public GameObject lineObjectPrefab;
    public GameObject line3x3Parent;
    public GameObject line4x4Parent;
    /// <summary>
    /// Parent for new line objects, set to line3x3Parent or line4x4Parent in SetUpQuestionDetail.
    /// It has no value until a question with grid "3" or "4" has been set up.
    /// </summary>
    private GameObject drawingAreaParent;
    public GameObject currentDrawingLineObject;
    /// <summary>
    /// Non-null while a line object is being drawn. DestroyCurrentLineObject and SetUpLineAngle
    /// both test it before touching the line.
    /// </summary>
    private UI2DSprite currentDrawingLine2DSpriteClass;
    private bool isLineCompleted;
    /// <summary>
    /// Follows the pointer while dragging. Its local position is the far end of the line being
    /// drawn, and its detector is armed with the start trigger in CreateNewLineObject.
    /// </summary>
    public GameObject draggedItemSpriteObject;

    [Header("Feedback")]
    public Animator workerAnimator;
    public GameObject buildingLightParent;
    public GameObject normalTeslaCoilsParent;
    public GameObject brokenTeslaCoilsParent;
    public GameObject electricSpriteObject;
    public GameObject blockContainer;

    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerHintLabel;
    public GameObject lineSegmentAnswerParent;
    public GameObject lineAnswerParent;
    public GameObject rayAnswerParent;
    public GameObject rightAngleAnswerParent;
    public GameObject acuteAngleAnswerParent;
    public GameObject obtuseAngleAnswerParent;
    public GameObject perpendicularAnswerParent;
    public GameObject parallelAnswerParent;

    [Header("SFX objects")]
    public AudioClip questionInAudio;
    public AudioClip linkingAudio;
    public AudioClip electricChargingAudio;
    public AudioClip lightOnAudio;
    public AudioClip breakDownAudio;
    public AudioSource sfxAudioSource;
    /// <summary>
    /// ResetObjectsBeforeQuestion reads indices 0 and 1 directly, so the array needs at least two
    /// entries.
    /// </summary>
    public GameObject[] breakDownParticleObjectArray = new GameObject[2];
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    private Vector3 initialAnswerPanelPosition;


    /// <summary>
    /// Parses the question JSON. In adaptive mode it also hands the data to the manager when
    /// online, and reports how many questions each difficulty group holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P303>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if(AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Keys come from int.Parse of each group's difficulty string. A non-numeric difficulty
            // makes int.Parse throw, and a repeated difficulty makes Dictionary.Add throw.
            Dictionary<int, int> totalQuestionsDictionary = new Dictionary<int, int>();
            int totalDifficultyGroup = questionData.data.all_questions.Count;
            for (int i = 0; i < totalDifficultyGroup; i++)
            {
                totalQuestionsDictionary.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsDictionary);
        }
    }

    /// <summary>
    /// Linear search of all_questions by exact difficulty string. It returns the first matching
    /// group's list, or null when no group matches.
    /// </summary>
    private List<ResponseQuestion_P303> GetQuestions(string difficulty)
    {
        int totalDifficultyLevel = questionData.data.all_questions.Count;
        for (int i = 0; i < totalDifficultyLevel; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }

        return null;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Chooses the question source. Tutorial status or useDummyData gives the dummy list at
    /// GetCurrentQuestionIndex. Normal mode gives data.questions at that same index. Adaptive mode
    /// gives the group for the manager's current difficulty, at the manager's own index. If neither
    /// mode applies and useDummyData is false, control falls through to the dummy list.
    /// </summary>
    protected ResponseQuestion_P303 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }

                if (GameSetting.IsAdaptiveLearningMode())
                {
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // The difficulty int becomes text such as "2" to match the JSON strings. If
                    // GetQuestions returns null because no group matches, the indexing below
                    // throws.
                    List<ResponseQuestion_P303> questions = GetQuestions(currentDifficulty.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    return questions[currentQuestionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Prepares voice-over and music, then leaves a covered, input-locked board before any
    /// question: the question index is reset, the black cover is shown at full size, the dummy list
    /// is built, and both buttons are hidden with isGaming cleared.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();
        ownQuestionIndex = 0;
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
        // Built here so the tutorial and dummy-data lookups in GetCurrentQuestion have a list to
        // index.
        GenerateDummyQuestions();
        OnOffButtons(false);
        Debug.Log("on start() now");
    }

    /// <summary>
    /// In adaptive mode the manager calls InitializeQuestion both for a new question and for a
    /// replay. This is how adaptive play advances, because the submit coroutine calls NextQuestion
    /// only in normal mode.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {

    }

    /// <summary>
    /// The first question is built as soon as the game starts.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    /// <summary>
    /// Resets the board first. It then loads a dummy question with the tutorial intro, or a real
    /// question with the game intro, depending on status. For any other status only the reset runs.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());
        // Must come first so that lines, lists, trigger counts and feedback objects from the
        // previous question are cleared before the new grid is configured.
        ResetObjectsBeforeQuestion();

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

    /// <summary>
    /// The coroutine sets isInteractiveTutorial before the first tutorial question is built.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        StartCoroutine(StartInteractiveTutorialAnimation());
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
    }

    /// <summary>
    /// Locks input, scores the drawing, and hands off to the animation that matches the current
    /// status.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);

        // Hides the buttons and clears isGaming so no line can be drawn while feedback plays.
        OnOffButtons(false);

        isCorrect = false;
        // CheckIsCorrectCombination reads userTriggerScriptList[0]. With one or no triggered
        // points the check is skipped and the answer stays wrong.
        if (userTriggerScriptList.Count > 1)
        {
            isCorrect = CheckIsCorrectCombination(currentQuestionClass.question);
        }

        // bool.ToString yields "True" or "False", which is recorded as the answer.
        userAnswerString = isCorrect.ToString();

        Debug.Log("isCorrect: " + isCorrect);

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
    /// Every next question goes through the full InitializeQuestion path, including the board
    /// reset.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");

        InitializeQuestion();
    }

    /// <summary>
    /// Builds the fixed questions for the tutorial and dummy mode. Each question text must match
    /// the literal labels tested in SetUpQuestionDetail, SetUpAnswerPanel and
    /// CheckIsCorrectCombination.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P303>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "Right Angle";
        // question_param_1 selects the grid ("3" gives 3x3, "4" gives 4x4). question_param_2 is
        // the hint text shown in both hint labels.
        dummyQuestion1.question_param_1 = "3";
        dummyQuestion1.question_param_2 = "An angle whose measure is exactly 90°";

        dummyQuestion2.id = "1";
        dummyQuestion2.difficulty = "1";
        dummyQuestion2.question = "Obtuse Angle";
        dummyQuestion2.question_param_1 = "3";
        dummyQuestion2.question_param_2 = "An angle whose measure is more than 90°";

        dummyQuestion3.id = "1";
        dummyQuestion3.difficulty = "1";
        dummyQuestion3.question = "Acute Angle";
        dummyQuestion3.question_param_1 = "3";
        dummyQuestion3.question_param_2 = "An angle whose measure is less than 90°";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "1";
        dummyQuestion4.question = "Line Segment";
        dummyQuestion4.question_param_1 = "4";
        dummyQuestion4.question_param_2 = "A straight line which links two points without extending beyond them";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "1";
        dummyQuestion5.question = "Parallel Line";
        dummyQuestion5.question_param_1 = "4";
        dummyQuestion5.question_param_2 = "2 lines that lie in the same plane, the same distance apart over their entire length and they extend infinitely";

        // Insertion order, not the variable numbering, sets the sequence. Indices 0 to 4 give
        // right angle, line segment, acute angle, obtuse angle, parallel line.
        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion5);
    }

    private void Update()
    {

    }

    /// <summary>
    /// Runs only while input is open and a press is held. The pointer's screen position goes
    /// through the UI camera into world space, the dragged sprite moves there, and the sprite's
    /// resulting local position becomes the far end of the current line.
    /// </summary>
    private void FixedUpdate()
    {
        if (isGaming && isTouchingScreen)
        {
            currentTouchPoint = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            draggedItemSpriteObject.transform.position = currentTouchPoint;

            SetUpLineAngle(draggedItemSpriteObject.transform.localPosition);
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

    /// <summary>
    /// Ends a drag. blockContainer is shown for 0.2 s, the touch flag is cleared, and the line
    /// still attached to the pointer is destroyed, so only links completed through
    /// AddOrRemoveTrigger remain.
    /// </summary>
    public void OnReleaseTriggerObject()
    {
        Debug.Log("release points");
        StartCoroutine(RunBlockContainerCoroutine(0.2f));
        isTouchingScreen = false;

        DestroyCurrentLineObject();
        draggedItemSpriteObject.SetActive(false);
    }

    /// <summary>
    /// Ignored until OnOffButtons(true) opens input. Otherwise it starts a line at the pressed
    /// trigger and marks the press as held, which lets FixedUpdate start tracking.
    /// </summary>
    public void OnPressTriggerObject(GameObject in_triggerObject)
    {
        if (isGaming)
        {
            CreateNewLineObject(in_triggerObject);
            isTouchingScreen = true;
        }
    }

    /// <summary>
    /// Does nothing unless a line is being drawn. Otherwise it drops the sprite reference first so
    /// SetUpLineAngle stops resizing it, destroys the object, lowers currentLineDrew, and asks the
    /// start trigger to recheck its light.
    /// </summary>
    public void DestroyCurrentLineObject()
    {
        Debug.Log("destroy line once: " + currentLineDrew);

        if (currentDrawingLine2DSpriteClass != null)
        {
            currentDrawingLine2DSpriteClass = null;

            Destroy(currentDrawingLineObject);

            currentLineDrew--;

            initialLineTriggerScript.CheckIsOnLightSprite();
        }
    }

    /// <summary>
    /// Spawns a width-1 line at the pressed trigger, records the start label, lights the trigger
    /// and arms the dragged sprite's detector with it. The far end then follows FixedUpdate until
    /// AddOrRemoveTrigger completes the line or a release destroys it.
    /// </summary>
    private void CreateNewLineObject(GameObject in_triggerObject)
    {
        initialTouchPoint = in_triggerObject.transform.localPosition;

        P53_TriggerScript_303_AL scriptTrigger = in_triggerObject.GetComponent<P53_TriggerScript_303_AL>();

        initialLineTriggerScript = in_triggerObject.GetComponent<P53_TriggerScript_303_AL>();

        GameObject newObject = Instantiate(lineObjectPrefab);
        // Assigning Transform.parent keeps the world transform, so scale and local position are
        // set again afterwards in the parent's space.
        newObject.transform.parent = drawingAreaParent.transform;
        newObject.transform.localScale = Vector3.one;
        newObject.transform.localPosition = initialTouchPoint;
        // DeleteLineObjects finds every drawn line by this tag, so each line must carry it.
        newObject.tag = "Ten";
        currentDrawingLineObject = newObject;

        currentDrawingLine2DSpriteClass = newObject.GetComponent<UI2DSprite>();
        currentDrawingLine2DSpriteClass.width = 1;
        currentDrawingLineObject.SetActive(true);

        // Dots are labelled by dotID, while every arrow shares the label "A". Links are therefore
        // told apart only by their dot end.
        if (scriptTrigger.isDot)
        {
            lineStartPoint = scriptTrigger.dotID.ToString();
        }
        else
        {
            lineStartPoint = "A";
        }

        //start line from dot and the detector will be on when dragging or line is completed formed
        scriptTrigger.OnLightSprite();

        draggedItemSpriteObject.SetActive(true);
        draggedItemSpriteObject.GetComponent<P53_DetectorScript_303_AL>().OnOffDetector(true, in_triggerObject);

        sfxAudioSource.PlayOneShot(linkingAudio);

        currentLineDrew++;
        Debug.Log("start a new line with current line index: " + currentLineDrew);
    }

    /// <summary>
    /// Completes the current line at in_targetTrigger. A new pair is stored, the line is snapped to
    /// the target, both triggers' register counts go up, and each trigger joins the user lists
    /// once. A pair already present, in either order, destroys the current line instead. Example:
    /// once "1:2" is stored, dragging from dot 2 to dot 1 builds "2:1", whose reverse already
    /// exists, so the new line is removed.
    /// </summary>
    public void AddOrRemoveTrigger(GameObject in_previousTrigger, GameObject in_targetTrigger)
    {
        P53_TriggerScript_303_AL scriptTrigger1 = in_previousTrigger.GetComponent<P53_TriggerScript_303_AL>();
        P53_TriggerScript_303_AL scriptTrigger2 = in_targetTrigger.GetComponent<P53_TriggerScript_303_AL>();

        if (scriptTrigger2.isDot)
        {
            lineEndPoint = scriptTrigger2.dotID.ToString();
        }
        else
        {
            lineEndPoint = "A";
        }

        string lineString = lineStartPoint + ":" + lineEndPoint;
        string lineStringReverse = lineEndPoint + ":" + lineStartPoint;

        // Because every arrow is "A", a second link from any arrow to a dot that already has an
        // arrow link (for example another "A:5") counts as a duplicate.
        if (!lineStringList.Contains(lineString) && !lineStringList.Contains(lineStringReverse))
        {
            Debug.Log("add new line string: " + lineString);

            lineStringList.Add(lineString);

            FormingCompleteLine(in_targetTrigger);

            scriptTrigger1.AddRegisteredCount();
            scriptTrigger2.AddRegisteredCount();

            if (!userTriggeredObjectList.Contains(in_previousTrigger))
            {
                userTriggeredObjectList.Add(in_previousTrigger);
                userTriggerScriptList.Add(scriptTrigger1);
            }
            if (!userTriggeredObjectList.Contains(in_targetTrigger))
            {
                userTriggeredObjectList.Add(in_targetTrigger);
                userTriggerScriptList.Add(scriptTrigger2);
            }
        }
        else
        {
            Debug.Log("already existed line string: " + lineString);

            DestroyCurrentLineObject();
        }

        // While the press is still held, the reached trigger becomes the start of a fresh line, so
        // one drag can draw a chain of links. The completed line stays in the scene because
        // currentDrawingLineObject now refers to the new one.
        if (isTouchingScreen)
        {
            CreateNewLineObject(in_targetTrigger);
        }
    }

    /// <summary>
    /// Makes the stored line run exactly from trigger to trigger instead of ending at the last
    /// pointer position.
    /// </summary>
    public void FormingCompleteLine(GameObject in_targetTrigger)
    {
        // Must run before SetUpLineAngle, which takes the rotation from the dragged sprite's
        // position rather than from its argument.
        draggedItemSpriteObject.transform.localPosition = in_targetTrigger.transform.localPosition;

        SetUpLineAngle(in_targetTrigger.transform.localPosition);
    }

    /// <summary>
    /// Stretches and rotates the line being drawn toward the dragged sprite. It does nothing when
    /// no line is in progress.
    /// </summary>
    private void SetUpLineAngle(Vector3 in_targetPosition)
    {
        // The int cast truncates the distance, so a 52.8-unit gap gives width 52.
        int currentLineThickness = (int)Vector2.Distance(initialTouchPoint, in_targetPosition);

        if (currentDrawingLine2DSpriteClass != null)
        {
            currentDrawingLine2DSpriteClass.width = currentLineThickness;

            Vector3 pos = draggedItemSpriteObject.transform.localPosition - currentDrawingLineObject.transform.localPosition;
            // Atan2(x, y) measures the angle from +y. Adding 270 and negating turns it into a z
            // rotation from +x. An offset of (10, 0) gives 90, then -360, so no turn. An offset of
            // (0, 10) gives 0, then -270, which equals 90 degrees and points the line upward.
            float newAngle = Mathf.Atan2(pos.x, pos.y) * Mathf.Rad2Deg + 270f;
            Quaternion rot = Quaternion.Euler(0, 0f, -newAngle);
            currentDrawingLineObject.transform.localRotation = rot;
        }
    }

    /// <summary>
    /// Shows blockContainer for in_duration seconds, then hides it. When calls overlap, each one
    /// hides the container when its own wait ends.
    /// </summary>
    private IEnumerator RunBlockContainerCoroutine(float in_duration)
    {
        blockContainer.SetActive(true);

        yield return new WaitForSeconds(in_duration);

        blockContainer.SetActive(false);
    }

    /// <summary>
    /// useDummyData must be set before GetCurrentQuestion is called, because that method reads it
    /// to pick the source.
    /// </summary>
    private void SetUpDummyQuestion()
    {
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

    /// <summary>
    /// Applies the current question. The raw question and hint texts are used as localization keys
    /// for the labels, and the question then sets arrow visibility, the grid and the answer panel.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        dotStyleID = currentQuestionClass.question_param_1;
        Debug.Log("dotStyle ID: " + currentQuestionClass.question_param_1 + ", question type: " + currentQuestionClass.question + ", hint: " + currentQuestionClass.question_param_2);

        questionLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question);
        hintLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question_param_2);
        answerHintLabel.text = GameSetting.GetLocalizedString(currentQuestionClass.question_param_2);

        // Linear figures need arrow triggers, so the arrow parents of both grids are shown; angle
        // and perpendicular questions hide them. An unrecognized question text only logs and
        // leaves the arrow parents as they were.
        if (currentQuestionClass.question == "Line Segment" || currentQuestionClass.question == "Line" || currentQuestionClass.question == "Ray" || currentQuestionClass.question == "Parallel Line" || currentQuestionClass.question == "Parallel" || currentQuestionClass.question == "Parallel line")
        {
            //arrow point parent
            Debug.Log("on arrow");
            dotStyle3x3ArrowParent.SetActive(true);
            dotStyle4x4ArrowParent.SetActive(true);
        }
        else if(currentQuestionClass.question == "Acute Angle" || currentQuestionClass.question == "Right Angle" || currentQuestionClass.question == "Obtuse Angle" || currentQuestionClass.question == "Perpendicular")
        {
            //arrow point parent
            Debug.Log("off arrow");
            dotStyle3x3ArrowParent.SetActive(false);
            dotStyle4x4ArrowParent.SetActive(false);
        }
        else
        {
            Debug.Log("error set up arrow parent: " + currentQuestionClass.question);
        }

        // Only "3" or "4" switch the grid. Any other value keeps the previous grid and
        // drawingAreaParent. The dragged sprite is reparented so that its local position shares
        // the line parent's space with newly created lines.
        if (currentQuestionClass.question_param_1 == "3")
        {
            dotStyle3x3.SetActive(true);
            dotStyle4x4.SetActive(false);
            drawingAreaParent = line3x3Parent;
            draggedItemSpriteObject.transform.parent = line3x3Parent.transform;
        }
        else if (currentQuestionClass.question_param_1 == "4")
        {
            dotStyle3x3.SetActive(false);
            dotStyle4x4.SetActive(true);
            drawingAreaParent = line4x4Parent;
            draggedItemSpriteObject.transform.parent = line4x4Parent.transform;
        }

        SetUpAnswerPanel();
    }

    /// <summary>
    /// Hides all eight example panels, then shows the one matching the question text. An
    /// unrecognized text leaves all of them hidden.
    /// </summary>
    private void SetUpAnswerPanel()
    {
        lineAnswerParent.SetActive(false);
        lineSegmentAnswerParent.SetActive(false);
        rayAnswerParent.SetActive(false);
        acuteAngleAnswerParent.SetActive(false);
        rightAngleAnswerParent.SetActive(false);
        obtuseAngleAnswerParent.SetActive(false);
        perpendicularAnswerParent.SetActive(false);
        parallelAnswerParent.SetActive(false);

        switch(currentQuestionClass.question)
        {
            case "Line":
                {
                    lineAnswerParent.SetActive(true);
                }
                break;
            case "Ray":
                {
                    rayAnswerParent.SetActive(true);
                }
                break;
            case "Line Segment":
                {
                    lineSegmentAnswerParent.SetActive(true);
                }
                break;
            case "Right Angle":
                {
                    rightAngleAnswerParent.SetActive(true);
                }
                break;
            case "Acute Angle":
                {
                    acuteAngleAnswerParent.SetActive(true);
                }
                break;
            case "Obtuse Angle":
                {
                    obtuseAngleAnswerParent.SetActive(true);
                }
                break;
            case "Parallel":
            case "Parallel line":
            case "Parallel Line":
                {
                    parallelAnswerParent.SetActive(true);
                }
                break;
            case "Perpendicular":
                {
                    perpendicularAnswerParent.SetActive(true);
                }
                break;
            default:
                {
                    Debug.Log("error question type: " + currentQuestionClass.question);
                }
                break;
        }
    }

    /// <summary>
    /// Full reset before each question. It clears the answer text, counters, link lists, drawn
    /// lines and trigger counts. It hides the question label and hint, restores the feedback scene
    /// (light alpha and tween, worker animation, intact coils, particles and electric sprite off),
    /// and shows a full-size black cover.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;

        currentLineDrew = 0;
        totalLineDrew = 0;

        userTriggeredObjectList.Clear();
        userTriggerScriptList.Clear();
        lineStringList.Clear();

        DeleteLineObjects();

        questionLabelClass.alpha = 0;

        hintObjectParent.transform.localScale = Vector3.zero;

        buildingLightParent.GetComponent<UIWidget>().alpha = 0;
        // Rewinds the light tween so that PlayForward on the next correct answer fades in from
        // zero again.
        buildingLightParent.GetComponent<TweenAlpha>().ResetToBeginning();
        workerAnimator.Play("Character", -1, 0);
        normalTeslaCoilsParent.SetActive(true);
        brokenTeslaCoilsParent.SetActive(false);
        breakDownParticleObjectArray[0].SetActive(false);
        breakDownParticleObjectArray[1].SetActive(false);

        electricSpriteObject.SetActive(false);
        electricSpriteObject.GetComponent<UI2DSprite>().alpha = 0;

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    /// <summary>
    /// Reset-button path. It clears only links, lines and trigger counts and keeps the question,
    /// labels and feedback objects. totalLineDrew needs no reset because it is recomputed at
    /// submit.
    /// </summary>
    private void ResetQuestion()
    {
        currentLineDrew = 0;

        userTriggeredObjectList.Clear();
        userTriggerScriptList.Clear();
        lineStringList.Clear();

        DeleteLineObjects();
    }

    /// <summary>
    /// Like ResetQuestion, but it also clears the answer text and reopens input through
    /// OnOffButtons(true).
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;

        userTriggeredObjectList.Clear();
        userTriggerScriptList.Clear();
        lineStringList.Clear();

        DeleteLineObjects();
        OnOffButtons(true);
    }

    /// <summary>
    /// Destroys every active object tagged "Ten", then resets the register count of the triggers
    /// under both grids so that angle and intersection counts start from zero. Destroy takes effect
    /// at the end of the frame.
    /// </summary>
    private void DeleteLineObjects()
    {
        GameObject[] obj = GameObject.FindGameObjectsWithTag("Ten");

        for (int i = 0; i < obj.Length; i++)
        {
            Destroy(obj[i]);
        }

        // GetComponentsInChildren without includeInactive skips triggers under an inactive grid or
        // arrow parent, so only the triggers that are currently visible are reset.
        P53_TriggerScript_303_AL[] hitPoints1 = dotStyle3x3.GetComponentsInChildren<P53_TriggerScript_303_AL>();
        foreach (P53_TriggerScript_303_AL p in hitPoints1)
        {
            p.ResetRegisterCount();
        }

        P53_TriggerScript_303_AL[] hitPoints2 = dotStyle4x4.GetComponentsInChildren<P53_TriggerScript_303_AL>();
        foreach (P53_TriggerScript_303_AL p in hitPoints2)
        {
            p.ResetRegisterCount();
        }
    }

    /// <summary>
    /// Tweens the submit button, and the reset button outside the interactive tutorial, to full or
    /// zero scale over 0.1 s. It then sets isGaming to match, so showing the buttons and opening
    /// input always happen together.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if (!isInteractiveTutorial)
        {
            if (in_isOn)
            {
                TweenScale.Begin(resetButtonObject, 0.1f, Vector3.one);
            }
            else
            {
                TweenScale.Begin(resetButtonObject, 0.1f, Vector3.zero);
            }
        }

        if (in_isOn)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
        }
        else
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
        }
        isGaming = in_isOn;
    }

    /// <summary>
    /// Difficulty for the pre-motion hand: the parsed player difficulty in normal mode, the
    /// manager's level in adaptive mode, and 1 in any other mode.
    /// </summary>
    private int ReturnCurrentDifficulty()
    {
        if (GameSetting.IsNormalGameMode())
        {
            return int.Parse(GetPlayerCurrentDifficulty());
        }
        else
        {
            if (GameSetting.IsAdaptiveLearningMode())
            {
                return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
            }
        }
        
        return 1;
    }

    /// <summary>
    /// Waits 0.1 s after showing the cover before the first tutorial question is built.
    /// </summary>
    private IEnumerator StartInteractiveTutorialAnimation()
    {
        isInteractiveTutorial = true;
        blackCoverSpriteObject.SetActive(true);

        yield return new WaitForSeconds(0.1f);

        InitializeQuestion();
    }

    /// <summary>
    /// Tutorial intro: after 0.2 s the cover shrinks over 0.3 s and is then deactivated. Unlike the
    /// game intro, it does not open input.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");

        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);
    }

    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Game intro timeline. Wait 0.2 s, shrink the cover over 0.1 s, and 0.3 s later remove the
    /// cover and block input for 0.2 s while the question label fades in with sound. Show the hint
    /// 1 s later. Open the buttons and input 0.5 s after that, about 2 s in total. Finally tell
    /// adaptive mode the question is ready and show the pre-motion hand.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.zero);

        yield return new WaitForSeconds(0.3f);
        blackCoverSpriteObject.SetActive(false);

        StartCoroutine(RunBlockContainerCoroutine(0.2f));

        TweenAlpha.Begin(questionLabelClass.gameObject, 1f, 1f, 0f).method = UITweener.Method.BounceIn;
        sfxAudioSource.PlayOneShot(questionInAudio);

        yield return new WaitForSeconds(1f);
        TweenScale.Begin(hintObjectParent, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;

        yield return new WaitForSeconds(0.5f);
        OnOffButtons(true);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);
    }

    /// <summary>
    /// Plays the result feedback, records the answer and moves on. Both branches first hide the
    /// hint and show the electric charge with 1 s of dot blinking. A correct answer lights the
    /// building, plays the worker's correct animation and raises the correct count. A wrong answer
    /// breaks the coils, plays the particles and shows the correct-answer panel for 3 s.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        JsonAnswer userAnswer = new JsonAnswer();

        yield return new WaitForSeconds(0.3f);
        TweenScale.Begin(hintObjectParent, 0.5f, Vector3.zero).method = UITweener.Method.BounceOut;

        yield return new WaitForSeconds(0.5f);

        electricSpriteObject.SetActive(true);
        TweenAlpha.Begin(electricSpriteObject, 0.5f, 1f, 0f).method = UITweener.Method.BounceIn;
        sfxAudioSource.PlayOneShot(electricChargingAudio);

        // CheckIsCorrectCombination fills triggeredDotScriptList. When fewer than two triggers
        // were hit, the check did not run and the list still holds what the previous check left.
        foreach (P53_TriggerScript_303_AL p in triggeredDotScriptList)
        {
            p.OnOffNodeBlinkAnimation(true);
        }

        //lighting
        yield return new WaitForSeconds(1f);

        foreach (P53_TriggerScript_303_AL p in triggeredDotScriptList)
        {
            p.OnOffNodeBlinkAnimation(false);
        }

        yield return new WaitForSeconds(0.5f);

        //feedback

        if (isCorrect)
        {
            sfxAudioSource.PlayOneShot(lightOnAudio);
            buildingLightParent.GetComponent<TweenAlpha>().PlayForward();

            yield return new WaitForSeconds(1.5f);
            workerAnimator.Play("CharacterCorrect", -1, 0);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
            ShowCorrect();

            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            sfxAudioSource.PlayOneShot(breakDownAudio);

            for(int i = 0; i < breakDownParticleObjectArray.Length; i++)
            {
                breakDownParticleObjectArray[i].SetActive(true);
                breakDownParticleObjectArray[i].GetComponent<ParticleSystem>().Play();
            }

            TweenAlpha.Begin(electricSpriteObject, 0.2f, 0f, 0f).method = UITweener.Method.BounceOut;

            yield return new WaitForSeconds(0.3f);

            workerAnimator.Play("CharacterWrong", -1, 0);
            electricSpriteObject.SetActive(false);
            normalTeslaCoilsParent.SetActive(false);
            brokenTeslaCoilsParent.SetActive(true);

            yield return new WaitForSeconds(1f);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);

            userAnswer.correct = "0";
            ShowWrong();

            yield return new WaitForSeconds(1.5f);

            // The correct-answer panel stays in for 3 s before it slides out.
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
            // Adaptive mode waits frame by frame until the manager's feedback animation finishes.
            // The do-while always yields at least one frame.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // The answer is recorded only after feedback, with the question id and the "True"/"False"
        // text.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        yield return new WaitForSeconds(0.1f);

        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);

        yield return new WaitForSeconds(0.3f);

        ownQuestionIndex++;

        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode advances here. After the score update, a wrong answer in an accuracy
        // game resets the correct count and ends the game; otherwise NextQuestion runs. Adaptive
        // mode leaves progression to the manager callbacks registered in SetUpGame.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);

            //user should reach target correct answer to proceed next question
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

    /// <summary>
    /// Yields one frame and does nothing else.
    /// </summary>
    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Only logs.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }

    /// <summary>
    /// Classifies the drawing, then runs the figure's detailed check only when the coarse counts
    /// fit. One pass separates arrows from dots. It notes dots with more than two register counts
    /// as possible intersections, keeping the last such dotID, and clears isAllSameX/Y on any
    /// position that differs from the first script. Example: links 1:2 and 2:5 on the 3x3 grid give
    /// no arrows, three dots and totalLineDrew 2, so CheckIsRightAngleCorrect runs.
    /// </summary>
    private bool CheckIsCorrectCombination(string in_questionType)
    {
        bool isCorrectCombination = false;

        // Needs a non-empty list; the caller only calls this method when there is more than one
        // entry.
        int initialXPosition = userTriggerScriptList[0].columnX;
        int initialYPosition = userTriggerScriptList[0].rowY;

        isAllSameX = true;
        isAllSameY = true;

        // Fresh lists on every call, so results reflect only the current drawing.
        arrowIDList = new List<int>();
        triggeredDotScriptList = new List<P53_TriggerScript_303_AL>();
        triggeredArrowScriptList = new List<P53_TriggerScript_303_AL>();

        int possiblePerpendicularIntersectPoint = 0;
        int perpendicularID = 0;

        foreach (P53_TriggerScript_303_AL p in userTriggerScriptList)
        {
            if (p.isArrow)
            {
                arrowIDList.Add(p.arrowID);

                triggeredArrowScriptList.Add(p);
            }
            else if (p.isDot)
            {
                triggeredDotScriptList.Add(p);

                if (p.totalRegisterCount > 2)
                {
                    possiblePerpendicularIntersectPoint++;
                    perpendicularID = p.dotID;
                }
            }

            if (initialXPosition != p.columnX)
            {
                isAllSameX = false;
            }

            if (initialYPosition != p.rowY)
            {
                isAllSameY = false;
            }
        }

        CheckTotalDrewLine();

        Debug.Log("arrow count: " + triggeredArrowScriptList.Count + ", dot count: " + triggeredDotScriptList.Count + ", possible perpendicular count: " + possiblePerpendicularIntersectPoint);
        Debug.Log("is all sameX: " + isAllSameX + ", is all sameY: " + isAllSameY);

        Debug.Log("total line drew: " + totalLineDrew + ", current question type: " + in_questionType);

        // Gates per figure. Line needs two arrows and one straight line. Ray needs some arrow and
        // some dot. Segment needs no arrows and one line. The three angles need exactly two lines
        // and at least three dots. Perpendicular needs no arrows, two lines and four or more dots.
        // An unrecognized question text returns false.
        switch (in_questionType)
        {
            case "Line":
                {
                    if (arrowIDList.Count == 2 && totalLineDrew == 1)
                    {
                        isCorrectCombination = CheckIsLineCorrect();
                    }
                }
                break;
            case "Ray":
                {
                    if (arrowIDList.Count != 0 && triggeredDotScriptList.Count != 0)
                    {
                        isCorrectCombination = CheckIsRayCorrect();
                    }
                }
                break;
            case "Line Segment":
                {
                    if (arrowIDList.Count == 0 && totalLineDrew == 1)
                    {
                        isCorrectCombination = CheckIsLineSegmentCorrect();
                    }
                }
                break;
            case "Right Angle":
                {
                    if (totalLineDrew == 2 && triggeredDotScriptList.Count >= 3)
                    {
                        isCorrectCombination = CheckIsRightAngleCorrect();
                    }
                }
                break;
            case "Acute Angle":
                {
                    if (totalLineDrew == 2 && triggeredDotScriptList.Count >= 3)
                    {
                        isCorrectCombination = CheckIsAcuteAngleCorrect();
                    }
                }
                break;
            case "Obtuse Angle":
                {
                    if (totalLineDrew == 2 && triggeredDotScriptList.Count >= 3)
                    {
                        isCorrectCombination = CheckIsObtuseAngleCorrect();
                    }
                }
                break;
            // Every spelling uses the same parallel rule.
            case "Parallel":
            case "Parallel line":
            case "Parallel Line":
                {
                    // Parallel is accepted only on the 4x4 grid, with four arrows, eight dots, two
                    // lines and no dot above two counts.
                    if (arrowIDList.Count == 4 && possiblePerpendicularIntersectPoint == 0 && totalLineDrew == 2 && triggeredDotScriptList.Count == 8 && dotStyleID == "4")
                    {
                        isCorrectCombination = CheckIsParallelCorrect();
                    }
                }
                break;
            case "Perpendicular":
                {
                    if (arrowIDList.Count == 0 && totalLineDrew == 2 && triggeredDotScriptList.Count >= 4)
                    {
                        isCorrectCombination = CheckIsPerpendicularCorrect(possiblePerpendicularIntersectPoint, perpendicularID);
                    }
                }
                break;
            default:
                {
                    Debug.Log("error question type: " + in_questionType);
                }
                break;
        }

        Debug.Log("returnedIsCorrectCombination: " + isCorrectCombination);
        return isCorrectCombination;
    }

    /// <summary>
    /// Counts straight lines by testing, for each row, column and diagonal of the grid, whether any
    /// unit link on it exists in either order. Links on the same grid line count once. The 3x3
    /// table treats 1-2-3, 4-5-6 and 7-8-9 as rows and 1-4-7, 2-5-8 and 3-6-9 as columns. It also
    /// checks the long diagonals 1-5-9 and 3-5-7 and the short links 2:6, 4:8, 2:4 and 6:8.
    /// </summary>
    private void CheckTotalDrewLine()
    {
        totalLineDrew = 0;

        if (dotStyleID == "3")
        {
            if (lineStringList.Contains("1:2") || (lineStringList.Contains("2:1") || (lineStringList.Contains("2:3") || lineStringList.Contains("3:2"))))
            {
                totalLineDrew++;
            }
            if (lineStringList.Contains("4:5") || (lineStringList.Contains("5:4") || (lineStringList.Contains("5:6") || lineStringList.Contains("6:5"))))
            {
                totalLineDrew++;
            }
            if (lineStringList.Contains("7:8") || (lineStringList.Contains("8:7") || (lineStringList.Contains("8:9") || lineStringList.Contains("9:8"))))
            {
                totalLineDrew++;
            }
            if (lineStringList.Contains("1:4") || (lineStringList.Contains("4:1") || (lineStringList.Contains("4:7") || lineStringList.Contains("7:4"))))
            {
                totalLineDrew++;
            }
            if (lineStringList.Contains("2:5") || (lineStringList.Contains("5:2") || (lineStringList.Contains("5:8") || lineStringList.Contains("8:5"))))
            {
                totalLineDrew++;
            }
            if (lineStringList.Contains("3:6") || (lineStringList.Contains("6:3") || (lineStringList.Contains("6:9") || lineStringList.Contains("9:6"))))
            {
                totalLineDrew++;
            }
            if (lineStringList.Contains("1:5") || (lineStringList.Contains("5:1") || (lineStringList.Contains("5:9") || lineStringList.Contains("9:5"))))
            {
                totalLineDrew++;
            }
            if (lineStringList.Contains("2:6") || lineStringList.Contains("6:2"))
            {
                totalLineDrew++;
            }
            if (lineStringList.Contains("4:8") || lineStringList.Contains("8:4"))
            {
                totalLineDrew++;
            }
            if (lineStringList.Contains("3:5") || (lineStringList.Contains("5:3") || (lineStringList.Contains("5:7") || lineStringList.Contains("7:5"))))
            {
                totalLineDrew++;
            }
            if (lineStringList.Contains("2:4") || lineStringList.Contains("4:2"))
            {
                totalLineDrew++;
            }
            if (lineStringList.Contains("6:8") || lineStringList.Contains("8:6"))
            {
                totalLineDrew++;
            }
        }
        else if (dotStyleID == "4")
        {
            if (lineStringList.Contains("1:2") || (lineStringList.Contains("2:1") || (lineStringList.Contains("2:3") || (lineStringList.Contains("3:2") || (lineStringList.Contains("3:4") || lineStringList.Contains("4:3"))))))
            {
                totalLineDrew++;

                if (lineStringList.Contains("1:2") || lineStringList.Contains("2:1"))
                {
                    if (!lineStringList.Contains("2:3") && !lineStringList.Contains("3:2"))
                    {
                        if (lineStringList.Contains("3:4") || lineStringList.Contains("4:3"))
                        {
                            totalLineDrew++;
                        }
                    }
                }
            }

            if (lineStringList.Contains("5:6") || (lineStringList.Contains("6:5") || (lineStringList.Contains("6:7") || (lineStringList.Contains("7:6") || (lineStringList.Contains("7:8") || lineStringList.Contains("8:7"))))))
            {
                totalLineDrew++;

                if (lineStringList.Contains("5:6") || lineStringList.Contains("6:5"))
                {
                    if (!lineStringList.Contains("6:7") && !lineStringList.Contains("7:6"))
                    {
                        if (lineStringList.Contains("7:8") || lineStringList.Contains("8:7"))
                        {
                            totalLineDrew++;
                        }
                    }
                }
            }

            if (lineStringList.Contains("9:10") || (lineStringList.Contains("10:9") || (lineStringList.Contains("10:11") || (lineStringList.Contains("11:10") || (lineStringList.Contains("11:12") || lineStringList.Contains("12:11"))))))
            {
                totalLineDrew++;

                if (lineStringList.Contains("9:10") || lineStringList.Contains("10:9"))
                {
                    if (!lineStringList.Contains("10:11") && !lineStringList.Contains("11:10"))
                    {
                        if (lineStringList.Contains("11:12") || lineStringList.Contains("12:11"))
                        {
                            totalLineDrew++;
                        }
                    }
                }
            }

            if (lineStringList.Contains("13:14") || (lineStringList.Contains("14:13") || (lineStringList.Contains("14:15") || (lineStringList.Contains("15:14") || (lineStringList.Contains("15:16") || lineStringList.Contains("16:15"))))))
            {
                totalLineDrew++;

                if (lineStringList.Contains("13:14") || lineStringList.Contains("14:13"))
                {
                    if (!lineStringList.Contains("14:15") && !lineStringList.Contains("15:14"))
                    {
                        if (lineStringList.Contains("15:16") || lineStringList.Contains("16:15"))
                        {
                            totalLineDrew++;
                        }
                    }
                }
            }

            if (lineStringList.Contains("1:5") || (lineStringList.Contains("5:1") || (lineStringList.Contains("5:9") || (lineStringList.Contains("9:5") || (lineStringList.Contains("9:13") || lineStringList.Contains("13:9"))))))
            {
                totalLineDrew++;

                if (lineStringList.Contains("1:5") || lineStringList.Contains("5:1"))
                {
                    if (!lineStringList.Contains("5:9") && !lineStringList.Contains("9:5"))
                    {
                        if (lineStringList.Contains("9:13") || lineStringList.Contains("13:9"))
                        {
                            totalLineDrew++;
                        }
                    }
                }
            }

            if (lineStringList.Contains("2:6") || (lineStringList.Contains("6:2") || (lineStringList.Contains("6:10") || (lineStringList.Contains("10:6") || (lineStringList.Contains("10:14") || lineStringList.Contains("14:10"))))))
            {
                totalLineDrew++;

                if (lineStringList.Contains("2:6") || lineStringList.Contains("6:2"))
                {
                    if (!lineStringList.Contains("6:10") && !lineStringList.Contains("10:6"))
                    {
                        if (lineStringList.Contains("10:14") || lineStringList.Contains("14:10"))
                        {
                            totalLineDrew++;
                        }
                    }
                }
            }

            if (lineStringList.Contains("3:7") || (lineStringList.Contains("7:3") || (lineStringList.Contains("7:11") || (lineStringList.Contains("11:7") || (lineStringList.Contains("11:15") || lineStringList.Contains("15:11"))))))
            {
                totalLineDrew++;

                if (lineStringList.Contains("3:7") || lineStringList.Contains("7:3"))
                {
                    if (!lineStringList.Contains("7:11") && !lineStringList.Contains("11:7"))
                    {
                        if (lineStringList.Contains("11:15") || lineStringList.Contains("15:11"))
                        {
                            totalLineDrew++;
                        }
                    }
                }
            }

            if (lineStringList.Contains("4:8") || (lineStringList.Contains("8:4") || (lineStringList.Contains("8:12") || (lineStringList.Contains("12:8") || (lineStringList.Contains("12:16") || lineStringList.Contains("16:12"))))))
            {
                totalLineDrew++;

                if (lineStringList.Contains("4:8") || lineStringList.Contains("8:4"))
                {
                    if (!lineStringList.Contains("8:12") && !lineStringList.Contains("12:8"))
                    {
                        if (lineStringList.Contains("12:16") || lineStringList.Contains("16:12"))
                        {
                            totalLineDrew++;
                        }
                    }
                }
            }

            if (lineStringList.Contains("1:6") || (lineStringList.Contains("6:1") || (lineStringList.Contains("6:11") || (lineStringList.Contains("11:6") || (lineStringList.Contains("11:16") || lineStringList.Contains("16:11"))))))
            {
                totalLineDrew++;

                if (lineStringList.Contains("1:6") || lineStringList.Contains("6:1"))
                {
                    if (!lineStringList.Contains("6:11") && !lineStringList.Contains("11:6"))
                    {
                        if (lineStringList.Contains("11:16") || lineStringList.Contains("16:11"))
                        {
                            totalLineDrew++;
                        }
                    }
                }
            }

            // Shorter diagonals have at most two segments, so any link on them counts as one line.
            if (lineStringList.Contains("5:10") || (lineStringList.Contains("10:5") || (lineStringList.Contains("10:15") || lineStringList.Contains("15:10"))))
            {
                totalLineDrew++;
            }

            if (lineStringList.Contains("2:7") || (lineStringList.Contains("7:2") || (lineStringList.Contains("7:12") || lineStringList.Contains("12:7"))))
            {
                totalLineDrew++;
            }

            if (lineStringList.Contains("9:14") || lineStringList.Contains("14:9"))
            {
                totalLineDrew++;
            }

            if (lineStringList.Contains("3:8") || lineStringList.Contains("8:3"))
            {
                totalLineDrew++;
            }

            if (lineStringList.Contains("4:7") || (lineStringList.Contains("7:4") || (lineStringList.Contains("7:10") || (lineStringList.Contains("10:7") || (lineStringList.Contains("10:13") || lineStringList.Contains("13:10"))))))
            {
                totalLineDrew++;

                if (lineStringList.Contains("4:7") || lineStringList.Contains("7:4"))
                {
                    if (!lineStringList.Contains("7:10") && !lineStringList.Contains("10:7"))
                    {
                        if (lineStringList.Contains("10:13") || lineStringList.Contains("13:10"))
                        {
                            totalLineDrew++;
                        }
                    }
                }
            }

            if (lineStringList.Contains("3:6") || (lineStringList.Contains("6:3") || (lineStringList.Contains("6:9") || lineStringList.Contains("9:6"))))
            {
                totalLineDrew++;
            }

            if (lineStringList.Contains("8:11") || (lineStringList.Contains("11:8") || (lineStringList.Contains("11:14") || lineStringList.Contains("14:11"))))
            {
                totalLineDrew++;
            }

            if (lineStringList.Contains("2:5") || lineStringList.Contains("5:2"))
            {
                totalLineDrew++;
            }

            if (lineStringList.Contains("12:15") || lineStringList.Contains("15:12"))
            {
                totalLineDrew++;
            }
        }

        Debug.Log("total line: " + totalLineDrew);
    }

    /// <summary>
    /// True only when the main dot is linked, in either order, to both in_dotID1 and in_dotID2. The
    /// angle checks use it for their two arms.
    /// </summary>
    private bool CheckIsContainLineString2Points(int in_mainDotID, int in_dotID1, int in_dotID2)
    {
        bool isContainLineString = false;
        string lineStringReference1 = in_mainDotID + ":" + in_dotID1;
        string lineStringReference1Reverse = in_dotID1 + ":" + in_mainDotID;
        string lineStringReference2 = in_mainDotID + ":" + in_dotID2;
        string lineStringReference2Reverse = in_dotID2 + ":" + in_mainDotID;

        if (lineStringList.Contains(lineStringReference1) || lineStringList.Contains(lineStringReference1Reverse))
        {
            if (lineStringList.Contains(lineStringReference2) || lineStringList.Contains(lineStringReference2Reverse))
            {
                isContainLineString = true;
            }
        }

        return isContainLineString;
    }

    /// <summary>
    /// Same test with a third required link. It is used for T-shaped meetings in the perpendicular
    /// check.
    /// </summary>
    private bool CheckIsContainLineString3Points(int in_mainDotID, int in_dotID1, int in_dotID2, int in_dotID3)
    {
        bool isContainLineString = false;
        string lineStringReference1 = in_mainDotID + ":" + in_dotID1;
        string lineStringReference1Reverse = in_dotID1 + ":" + in_mainDotID;
        string lineStringReference2 = in_mainDotID + ":" + in_dotID2;
        string lineStringReference2Reverse = in_dotID2 + ":" + in_mainDotID;
        string lineStringReference3 = in_mainDotID + ":" + in_dotID3;
        string lineStringReference3Reverse = in_dotID3 + ":" + in_mainDotID;

        if (lineStringList.Contains(lineStringReference1) || lineStringList.Contains(lineStringReference1Reverse))
        {
            if (lineStringList.Contains(lineStringReference2) || lineStringList.Contains(lineStringReference2Reverse))
            {
                if (lineStringList.Contains(lineStringReference3) || lineStringList.Contains(lineStringReference3Reverse))
                {
                    isContainLineString = true;
                }
            }
        }

        return isContainLineString;
    }

    /// <summary>
    /// Accepts a line through the whole grid. The dot count must equal the grid width (3 or 4), and
    /// the two arrow IDs must form one of the listed pairs: straight pairs when all points share a
    /// column or row, diagonal pairs otherwise.
    /// </summary>
    private bool CheckIsLineCorrect()
    {
        bool isCorrectCombination = false;

        Debug.Log("check is line correct");

        if ((dotStyleID == "3" && triggeredDotScriptList.Count == 3) || (dotStyleID == "4" && triggeredDotScriptList.Count == 4))
        {
            // The arrows' own positions count here too, since arrow scripts are part of
            // userTriggerScriptList.
            if (isAllSameX || isAllSameY)
            {
                Debug.Log("straight line with 2 arrow, isAllSameX: " + isAllSameX + ", isAllSameY: " + isAllSameY);

                if (dotStyleID == "3")
                {
                    if ((arrowIDList.Contains(2) && arrowIDList.Contains(7)) || (arrowIDList.Contains(4) && arrowIDList.Contains(5)))
                    {
                        Debug.Log("straight line for 3x3, arrowIDList[0]: " + arrowIDList[0] + ", arrowIDList[0]: " + arrowIDList[1]);

                        isCorrectCombination = true;
                    }
                }
                else if (dotStyleID == "4")
                {
                    if ((arrowIDList.Contains(2) && arrowIDList.Contains(10)) || (arrowIDList.Contains(3) && arrowIDList.Contains(11)) || (arrowIDList.Contains(5) && arrowIDList.Contains(6)) || (arrowIDList.Contains(7) && arrowIDList.Contains(8)))
                    {
                        Debug.Log("straight line for 4x4, arrowIDList[0]: " + arrowIDList[0] + ", arrowIDList[0]: " + arrowIDList[1]);

                        isCorrectCombination = true;
                    }
                }
            }
            else
            {
                Debug.Log("2 arrow might be diagonal line, isAllSameX: " + isAllSameX + ", isAllSameY: " + isAllSameY);

                if (dotStyleID == "3")
                {
                    if ((arrowIDList.Contains(1) && arrowIDList.Contains(8)) || (arrowIDList.Contains(3) && arrowIDList.Contains(6)))
                    {
                        Debug.Log("diagonal line for 3x3, arrowIDList[0]: " + arrowIDList[0] + ", arrowIDList[0]: " + arrowIDList[1]);

                        isCorrectCombination = true;
                    }
                }
                else if (dotStyleID == "4")
                {
                    if ((arrowIDList.Contains(1) && arrowIDList.Contains(12)) || (arrowIDList.Contains(4) && arrowIDList.Contains(9)))
                    {
                        Debug.Log("diagonal line for 4x4, arrowIDList[0]: " + arrowIDList[0] + ", arrowIDList[0]: " + arrowIDList[1]);

                        isCorrectCombination = true;
                    }
                }
            }
        }

        return isCorrectCombination;
    }

    /// <summary>
    /// Any run of dots that all share a column or a row passes. Otherwise the dots, sorted by
    /// column, must sit in consecutive columns, and the end rows must differ by count minus one in
    /// either direction. Example with (column, row) dots (0,0), (1,1), (2,2): columns step by 1 and
    /// the last row 2 equals 0 + 3 - 1, so it passes. (0,0), (1,1), (2,1) fails, and equal end rows
    /// match neither branch.
    /// </summary>
    private bool CheckIsLineSegmentCorrect()
    {
        bool isCorrectCombination = false;

        Debug.Log("check is line segment correct");

        if (triggeredArrowScriptList.Count == 0 && triggeredDotScriptList.Count > 1)
        {
            if (isAllSameX || isAllSameY)
            {
                Debug.Log("straight line segment, isAllSameX: " + isAllSameX + ", isAllSameY: " + isAllSameY);

                isCorrectCombination = true;
            }
            else
            {
                Debug.Log("might be diagonal line segment, isAllSameX: " + isAllSameX + ", isAllSameY: " + isAllSameY);

                // Sorts triggeredDotScriptList in place. The submit animation later iterates the
                // same list, only in this new order.
                triggeredDotScriptList.Sort((P53_TriggerScript_303_AL a, P53_TriggerScript_303_AL b) => a.columnX.CompareTo(b.columnX));

                bool isCorrectGrouping = true;
                int index = 0;
                foreach (P53_TriggerScript_303_AL p in triggeredDotScriptList)
                {
                    if (index > 0)
                    {
                        int previousXPosition = triggeredDotScriptList[index - 1].columnX;
                        if ((p.columnX - previousXPosition) != 1)
                        {
                            isCorrectGrouping = false;
                        }
                    }

                    index++;
                }

                if (isCorrectGrouping)
                {
                    Debug.Log("correct x arrangment, continue checking");

                    int previousYPosition = triggeredDotScriptList[0].rowY;
                    int currentYPosition = triggeredDotScriptList[triggeredDotScriptList.Count - 1].rowY;

                    if (previousYPosition < currentYPosition)
                    {
                        if (currentYPosition == (previousYPosition + triggeredDotScriptList.Count - 1))
                        {
                            isCorrectCombination = true;
                        }
                    }
                    else if (previousYPosition > currentYPosition)
                    {
                        if (currentYPosition == (previousYPosition - triggeredDotScriptList.Count + 1))
                        {
                            isCorrectCombination = true;
                        }
                    }
                }
            }
        }

        return isCorrectCombination;
    }

    /// <summary>
    /// Needs exactly one arrow. In a straight drawing it passes when the arrow is not one of the
    /// listed IDs (1, 3, 6, 8 on 3x3; 1, 4, 9, 12 on 4x4), or when it is one of them and only one
    /// dot is touched. Otherwise it needs one of those listed arrows plus the same diagonal
    /// grouping test as a line segment.
    /// </summary>
    private bool CheckIsRayCorrect()
    {
        bool isCorrectCombination = false;

        Debug.Log("check is ray correct");

        // The caller only checks that some arrow exists; this condition rejects two or more.
        if (triggeredArrowScriptList.Count == 1 && triggeredDotScriptList.Count > 0)
        {
            if (isAllSameX || isAllSameY)
            {
                Debug.Log("straight line with 1 arrow, isAllSameX: " + isAllSameX + ", isAllSameY: " + isAllSameY);

                if (dotStyleID == "3")
                {
                    if (!arrowIDList.Contains(1) && !arrowIDList.Contains(3) && !arrowIDList.Contains(6) && !arrowIDList.Contains(8))
                    {
                        Debug.Log("dont have corner arrows for 3x3");
                        isCorrectCombination = true;
                    }
                    else
                    {
                        if (triggeredDotScriptList.Count == 1)
                        {
                            Debug.Log("have corner arrows for 3x3 and only 1 dot");
                            isCorrectCombination = true;
                        }
                    }
                }
                else if (dotStyleID == "4")
                {
                    if (!arrowIDList.Contains(1) && !arrowIDList.Contains(4) && !arrowIDList.Contains(9) && !arrowIDList.Contains(12))
                    {
                        Debug.Log("dont have corner arrows for 4x4");
                        isCorrectCombination = true;
                    }
                    else
                    {
                        if (triggeredDotScriptList.Count == 1)
                        {
                            Debug.Log("have corner arrows for 4x4 and only 1 dot");
                            isCorrectCombination = true;
                        }
                    }
                }
            }
            else
            {
                Debug.Log("1 arrow might be diagonal line, isAllSameX: " + isAllSameX + ", isAllSameY: " + isAllSameY);

                bool isSameArrowID = false;

                if (dotStyleID == "3")
                {
                    if (arrowIDList.Contains(1) || arrowIDList.Contains(3) || arrowIDList.Contains(6) || arrowIDList.Contains(8))
                    {
                        Debug.Log("have corner arrows for 3x3");

                        isSameArrowID = true;
                    }
                }
                else if (dotStyleID == "4")
                {
                    if (arrowIDList.Contains(1) || arrowIDList.Contains(4) || arrowIDList.Contains(9) || arrowIDList.Contains(12))
                    {
                        Debug.Log("have corner arrows for 4x4");

                        isSameArrowID = true;
                    }
                }

                if (isSameArrowID)
                {
                    triggeredDotScriptList.Sort((P53_TriggerScript_303_AL a, P53_TriggerScript_303_AL b) => a.columnX.CompareTo(b.columnX));

                    bool isCorrectGrouping = true;
                    int index = 0;
                    foreach (P53_TriggerScript_303_AL p in triggeredDotScriptList)
                    {
                        if (index > 0)
                        {
                            int previousXPosition = triggeredDotScriptList[index - 1].columnX;
                            if (Mathf.Abs(p.columnX - previousXPosition) != 1)
                            {
                                isCorrectGrouping = false;
                            }
                        }

                        index++;
                    }

                    if (isCorrectGrouping)
                    {
                        Debug.Log("correct x arrangment and got match arrow, continue checking with arrow id: " + arrowIDList[0]);

                        // A single dot with a listed arrow needs no row check.
                        if (triggeredDotScriptList.Count == 1)
                        {
                            Debug.Log("only 1 dot");

                            isCorrectCombination = true;
                        }
                        else
                        {
                            Debug.Log("more than 1 dot");

                            int previousYPosition = triggeredDotScriptList[0].rowY;
                            int currentYPosition = triggeredDotScriptList[triggeredDotScriptList.Count - 1].rowY;

                            if (previousYPosition < currentYPosition)
                            {
                                if (currentYPosition == (previousYPosition + triggeredDotScriptList.Count - 1))
                                {
                                    isCorrectCombination = true;
                                }
                            }
                            else if (previousYPosition > currentYPosition)
                            {
                                if (currentYPosition == (previousYPosition - triggeredDotScriptList.Count + 1))
                                {
                                    isCorrectCombination = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        isCorrectCombination = false;
                    }
                }
            }
        }

        return isCorrectCombination;
    }

    /// <summary>
    /// Takes a dot with register count 2 as the vertex, computes its eight neighbour IDs from the
    /// grid width, and passes if both arms of any listed pair are linked to it. The first passing
    /// vertex stops the search. Example on 3x3 with vertex 5: top 2, down 8, left 4, right 6,
    /// topLeft 1, topRight 3, downLeft 7, downRight 9, so links 5:2 and 5:4 pass.
    /// </summary>
    private bool CheckIsRightAngleCorrect()
    {
        bool isCorrectCombination = false;

        Debug.Log("check is right angle correct");

        int mainDotID = 0;
        int top = 0, down = 0, left = 0, right = 0;
        int topLeft = 0, topRight = 0, downLeft = 0, downRight = 0;
        int maxID = int.Parse(dotStyleID);
        bool[] lineArray = new bool[8];

        foreach (P53_TriggerScript_303_AL p in triggeredDotScriptList)
        {
            if (p.totalRegisterCount == 2)
            {
                Debug.Log("dot with 2 linked: " + p.dotID);

                mainDotID = p.dotID;

                top = mainDotID - maxID;
                down = mainDotID + maxID;
                left = mainDotID - 1;
                right = mainDotID + 1;

                topLeft = mainDotID - (maxID + 1);
                topRight = mainDotID - (maxID - 1);
                downLeft = mainDotID + (maxID - 1);
                downRight = mainDotID + (maxID + 1);

                lineArray[0] = CheckIsContainLineString2Points(mainDotID, top, left);
                lineArray[1] = CheckIsContainLineString2Points(mainDotID, top, right);
                lineArray[2] = CheckIsContainLineString2Points(mainDotID, down, left);
                lineArray[3] = CheckIsContainLineString2Points(mainDotID, down, right);

                // Diagonal pairs such as 1 with 3 or 9 with 7 around vertex 5 are also
                // perpendicular on a square grid.
                lineArray[4] = CheckIsContainLineString2Points(mainDotID, topLeft, topRight);
                lineArray[5] = CheckIsContainLineString2Points(mainDotID, topLeft, downLeft);
                lineArray[6] = CheckIsContainLineString2Points(mainDotID, downRight, topRight);
                lineArray[7] = CheckIsContainLineString2Points(mainDotID, downRight, downLeft);

                for (int i = 0; i < lineArray.Length; i++)
                {
                    if (lineArray[i] == true)
                    {
                        isCorrectCombination = true;
                        break;
                    }
                }

                if (isCorrectCombination)
                {
                    Debug.Log("found dot with 2 linked: " + p.dotID);
                    break;
                }
            }
        }

        return isCorrectCombination;
    }

    /// <summary>
    /// Same vertex search as the right angle. Each straight neighbour is paired with an adjacent
    /// diagonal; for vertex 5 on 3x3 that means 2 with 1 or 3, 8 with 7 or 9, 4 with 1 or 7, and 6
    /// with 3 or 9.
    /// </summary>
    private bool CheckIsAcuteAngleCorrect()
    {
        bool isCorrectCombination = false;

        Debug.Log("check is acute angle correct");

        int mainDotID = 0;
        int top = 0, down = 0, left = 0, right = 0;
        int topLeft = 0, topRight = 0, downLeft = 0, downRight = 0;
        int maxID = int.Parse(dotStyleID);
        bool[] lineArray = new bool[8];

        foreach (P53_TriggerScript_303_AL p in triggeredDotScriptList)
        {
            if (p.totalRegisterCount == 2)
            {
                Debug.Log("dot with 2 linked: " + p.dotID);

                mainDotID = p.dotID;

                top = mainDotID - maxID;
                down = mainDotID + maxID;
                left = mainDotID - 1;
                right = mainDotID + 1;

                topLeft = mainDotID - (maxID + 1);
                topRight = mainDotID - (maxID - 1);
                downLeft = mainDotID + (maxID - 1);
                downRight = mainDotID + (maxID + 1);

                lineArray[0] = CheckIsContainLineString2Points(mainDotID, top, topLeft);
                lineArray[1] = CheckIsContainLineString2Points(mainDotID, top, topRight);
                lineArray[2] = CheckIsContainLineString2Points(mainDotID, down, downLeft);
                lineArray[3] = CheckIsContainLineString2Points(mainDotID, down, downRight);

                lineArray[4] = CheckIsContainLineString2Points(mainDotID, left, topLeft);
                lineArray[5] = CheckIsContainLineString2Points(mainDotID, left, downLeft);
                lineArray[6] = CheckIsContainLineString2Points(mainDotID, right, topRight);
                lineArray[7] = CheckIsContainLineString2Points(mainDotID, right, downRight);

                for (int i = 0; i < lineArray.Length; i++)
                {
                    if (lineArray[i] == true)
                    {
                        isCorrectCombination = true;
                        break;
                    }
                }

                if (isCorrectCombination)
                {
                    Debug.Log("found dot with 2 linked: " + p.dotID);
                    break;
                }
            }
        }

        return isCorrectCombination;
    }

    /// <summary>
    /// Same vertex search. Each straight neighbour is paired with a diagonal on the far side; for
    /// vertex 5 on 3x3 that means 2 with 7 or 9, 8 with 1 or 3, 4 with 3 or 9, and 6 with 1 or 7.
    /// </summary>
    private bool CheckIsObtuseAngleCorrect()
    {
        bool isCorrectCombination = false;

        Debug.Log("check is obtuse angle correct");

        int mainDotID = 0;
        int top = 0, down = 0, left = 0, right = 0;
        int topLeft = 0, topRight = 0, downLeft = 0, downRight = 0;
        int maxID = int.Parse(dotStyleID);
        bool[] lineArray = new bool[8];

        foreach (P53_TriggerScript_303_AL p in triggeredDotScriptList)
        {
            if (p.totalRegisterCount == 2)
            {
                Debug.Log("dot with 2 linked: " + p.dotID);

                mainDotID = p.dotID;

                top = mainDotID - maxID;
                down = mainDotID + maxID;
                left = mainDotID - 1;
                right = mainDotID + 1;

                topLeft = mainDotID - (maxID + 1);
                topRight = mainDotID - (maxID - 1);
                downLeft = mainDotID + (maxID - 1);
                downRight = mainDotID + (maxID + 1);

                lineArray[0] = CheckIsContainLineString2Points(mainDotID, top, downLeft);
                lineArray[1] = CheckIsContainLineString2Points(mainDotID, top, downRight);
                lineArray[2] = CheckIsContainLineString2Points(mainDotID, down, topLeft);
                lineArray[3] = CheckIsContainLineString2Points(mainDotID, down, topRight);

                lineArray[4] = CheckIsContainLineString2Points(mainDotID, left, topRight);
                lineArray[5] = CheckIsContainLineString2Points(mainDotID, left, downRight);
                lineArray[6] = CheckIsContainLineString2Points(mainDotID, right, topLeft);
                lineArray[7] = CheckIsContainLineString2Points(mainDotID, right, downLeft);

                for (int i = 0; i < lineArray.Length; i++)
                {
                    if (lineArray[i] == true)
                    {
                        isCorrectCombination = true;
                        break;
                    }
                }

                if (isCorrectCombination)
                {
                    Debug.Log("found dot with 2 linked: " + p.dotID);
                    break;
                }
            }
        }

        return isCorrectCombination;
    }

    /// <summary>
    /// When no dot has more than two counts, it looks for two diagonals crossing inside one grid
    /// square: a link from a dot to dotID + width + 1 together with a link from dotID + 1 to dotID
    /// + width. Example on 3x3 at dot 1: 1:5 and 2:4. Otherwise it needs three linked arms meeting
    /// at the recorded intersection dot.
    /// </summary>
    private bool CheckIsPerpendicularCorrect(int in_possiblePerpendicularIntersectPoint, int in_perpendicularID)
    {
        bool isCorrectCombination = false;

        Debug.Log("check is perpendicular correct, possible point count: " + in_possiblePerpendicularIntersectPoint + ", perpendicularID: " + in_perpendicularID);

        if (in_possiblePerpendicularIntersectPoint == 0)
        {
            Debug.Log("no point of possible intersection");
            int maxID = int.Parse(dotStyleID);

            foreach (P53_TriggerScript_303_AL p in triggeredDotScriptList)
            {
                int dotID = p.dotID;
                int dotDownRight = dotID + maxID + 1;
                int dotRight = dotID + 1;
                // dotRight + maxID - 1 equals dotID + maxID, the dot directly below.
                int dotDown = dotRight + maxID - 1;

                string lineStringReference1 = dotID + ":" + dotDownRight;
                string lineStringReference1Reverse = dotDownRight + ":" + dotID;
                string lineStringReference2 = dotRight + ":" + dotDown;
                string lineStringReference2Reverse = dotDown + ":" + dotRight;

                if (lineStringList.Contains(lineStringReference1) || lineStringList.Contains(lineStringReference1Reverse))
                {
                    if (lineStringList.Contains(lineStringReference2) || lineStringList.Contains(lineStringReference2Reverse))
                    {
                        isCorrectCombination = true;
                        break;
                    }
                }
            }
        }
        else
        {
            Debug.Log("got point of possible intersection");

            int maxID = int.Parse(dotStyleID);
            // in_perpendicularID is the last dot found with more than two counts, so when several
            // qualify only that one is tested.
            int mainDotID = in_perpendicularID;

            int top = mainDotID - maxID;
            int down = mainDotID + maxID;
            int left = mainDotID - 1;
            int right = mainDotID + 1;

            int topLeft = mainDotID - (maxID + 1);
            int topRight = mainDotID - (maxID - 1);
            int downLeft = mainDotID + (maxID - 1);
            int downRight = mainDotID + (maxID + 1);

            Debug.Log("mainDotID: " + mainDotID + ", top: " + top + ", down: " + down + ", left: " + left + ", right: " + right);
            Debug.Log("topLeft: " + topLeft + ", topRight: " + topRight + ", downLeft: " + downLeft + ", downRight: " + downRight);

            bool[] lineArray = new bool[8];

            // Entries 0 to 3 are straight T shapes, for vertex 5 on 3x3 for example 2 with 4 and
            // 6. Entries 4 to 7 are diagonal ones, for example 1 with 3 and 9.
            lineArray[0] = CheckIsContainLineString3Points(mainDotID, top, left, right);
            lineArray[1] = CheckIsContainLineString3Points(mainDotID, down, left, right);
            lineArray[2] = CheckIsContainLineString3Points(mainDotID, left, top, down);
            lineArray[3] = CheckIsContainLineString3Points(mainDotID, right, top, down);

            lineArray[4] = CheckIsContainLineString3Points(mainDotID, topLeft, topRight, downRight);
            lineArray[5] = CheckIsContainLineString3Points(mainDotID, topLeft, downLeft, downRight);
            lineArray[6] = CheckIsContainLineString3Points(mainDotID, topRight, downLeft, downRight);
            lineArray[7] = CheckIsContainLineString3Points(mainDotID, topLeft, topRight, downLeft);

            for (int i = 0; i < lineArray.Length; i++)
            {
                if (lineArray[i] == true)
                {
                    isCorrectCombination = true;
                    break;
                }
            }
        }

        return isCorrectCombination;
    }

    /// <summary>
    /// Passes when the arrows contain one of the two listed four-ID sets. The caller has already
    /// required four arrows, eight dots, two lines and the 4x4 grid.
    /// </summary>
    private bool CheckIsParallelCorrect()
    {
        bool isCorrectCombination = false;

        Debug.Log("check is parallel correct");

        if (arrowIDList.Contains(2) && arrowIDList.Contains(3) && arrowIDList.Contains(10) && arrowIDList.Contains(11))
        {
            isCorrectCombination = true;
        }
        else if (arrowIDList.Contains(5) && arrowIDList.Contains(6) && arrowIDList.Contains(7) && arrowIDList.Contains(8))
        {
            isCorrectCombination = true;
        }

        return isCorrectCombination;
    }

    /// <summary>
    /// Root of the question JSON; its data holds the question lists.
    /// </summary>
    public class JsonResponse_P303 : JsonResponse
    {
        public ResponseData_P303 data { get; set; }
    }

    /// <summary>
    /// questions is the flat list read in normal mode; all_questions holds the per-difficulty
    /// groups read in adaptive mode.
    /// </summary>
    public class ResponseData_P303 : ResponseData
    {
        public List<ResponseQuestion_P303> questions { get; set; }
        public List<ResponseQuestion_P303_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One difficulty group. difficulty stays text: GetQuestions matches it as a string, and
    /// DeserializeObjectFromJson parses it as an int.
    /// </summary>
    public class ResponseQuestion_P303_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P303> questions { get; set; }
    }

    /// <summary>
    /// question_param_1 is the grid size as text ("3" or "4"); question_param_2 is the hint shown
    /// in both hint labels.
    /// </summary>
    public class ResponseQuestion_P303 : ResponseQuestion
    {
        public string question_param_1;
        public string question_param_2;
    }
}
