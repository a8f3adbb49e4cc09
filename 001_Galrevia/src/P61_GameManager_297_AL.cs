/*
 * Runs one shape-sorting round at a time. It turns question JSON into either one flat list of
 * questions or lists grouped by difficulty, and picks the current question. It places five shape
 * options at shuffled positions, and a claw animation moves each clicked option into or out of a
 * slot. On submit it compares the chosen shapes with the comma-separated answers in optionList and
 * plays a complete or broken robot. InitializeQuestion resets the scene, reshuffles
 * randomArrangementArray, loads the question into currentQuestionClass and answerStringList, and
 * starts an intro coroutine that turns the buttons on. Clicks edit two parallel answer lists, and
 * the submit coroutine records the answer and, in normal mode, moves on or ends the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;

/// <summary>
/// Fills the override hooks of GameManager_ZapZapMath. Five-entry arrays are parallel: entry i of
/// optionObjectArray, optionScriptArray and optionShapeStringArray describe the same option object.
/// </summary>
public class P61_GameManager_297_AL : GameManager_ZapZapMath
{
    // Response Classes.
    public class JsonResponse_P297 : JsonResponse
    {
        /// <summary>
        /// Set by JsonConvert in DeserializeObjectFromJson; every question lookup in this class
        /// reads through it.
        /// </summary>
        public ResponseData_P297 data { get; set; }
    }

    /// <summary>
    /// The mode decides which list is read: questions in normal mode, indexed by
    /// GetCurrentQuestionIndex, and all_questions in adaptive mode, where each entry is one
    /// difficulty group.
    /// </summary>
    public class ResponseData_P297 : ResponseData
    {
        // Normal
        public List<ResponseQuestion_P297> questions { get; set; }

        // Adaptive
        public List<ResponseQuestion_P297_Question> all_questions { get; set; }
    }

    /// <summary>
    /// difficulty is kept as a string. DeserializeObjectFromJson reads it with int.Parse, while
    /// GetQuestions compares it as an exact string, so a group labelled "01" parses to 1 but is not
    /// found by a lookup for "1".
    /// </summary>
    public class ResponseQuestion_P297_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P297> questions { get; set; }
    }

    /// <summary>
    /// Answer checking uses optionList, the comma-separated expected shapes, not the base answer
    /// field. answerOption_1 to answerOption_5 are the shapes put on option objects 0 to 4, in that
    /// order.
    /// </summary>
    public class ResponseQuestion_P297 : ResponseQuestion
    {
        public string optionList;
        public string answerOption_1;
        public string answerOption_2;
        public string answerOption_3;
        public string answerOption_4;
    	public string answerOption_5;
    }


    
    /// <summary>
    /// The question on screen now. SetUpDummyQuestion or SetUpRealQuestion replaces it, and it
    /// supplies the labels, the option shapes and the id written into the submitted answer.
    /// </summary>
    private ResponseQuestion_P297 currentQuestionClass = new ResponseQuestion_P297();
    /// <summary>
    /// The five practice questions. GenerateDummyQuestions fills them and puts them in
    /// dummyQuestionList, which GetCurrentQuestion reads during the tutorial or while useDummyData
    /// is true.
    /// </summary>
    private ResponseQuestion_P297 dummyQuestion1 = new ResponseQuestion_P297();
    private ResponseQuestion_P297 dummyQuestion2 = new ResponseQuestion_P297();
    private ResponseQuestion_P297 dummyQuestion3 = new ResponseQuestion_P297();
    private ResponseQuestion_P297 dummyQuestion4 = new ResponseQuestion_P297();
    private ResponseQuestion_P297 dummyQuestion5 = new ResponseQuestion_P297();


    // Declaration of variables.
    private JsonResponse_P297 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions from OnStart and indexed by GetCurrentQuestionIndex, so that
    /// index has to stay below 5.
    /// </summary>
    private List<ResponseQuestion_P297> dummyQuestionList;

    public bool isInteractiveTutorial; //true = during the first interaction tutorial, false = not tutorial state
    /// <summary>
    /// Set by OnAnswerSubmitted before the submit coroutine starts. The coroutine reads it several
    /// times across its waits to choose the robot, the animations, the score and whether the game
    /// ends.
    /// </summary>
    public bool isCorrect;
    public int currentQuestionId; //start from 0, represent the current question of the game
    /// <summary>
    /// Set to 0 in OnStart and increased once per finished submission in
    /// RunAnimationOfSubmittingAnswer.
    /// </summary>
    private int ownQuestionIndex;

    public GameObject pauseMenuPanel;
    public GameObject submitButtonObject;
    public GameObject questionLabelObject;
    public GameObject vibratedGamePanel;
    public GameObject optionObjectParent;
    public GameObject clawObjectParent;
    public GameObject leftClawObject;
    public GameObject rightClawObject;
    public GameObject optionFirstRowYPoint;
    public GameObject optionSecondRowYPoint;
    public GameObject slotFirstRowYPoint;
    public GameObject slotSecondRowYPoint;
    public GameObject leftDoorSpriteObject;
    public GameObject rightDoorSpriteObject;
    public GameObject submitLeverSpriteObject;
    public Sprite trapezoidSprite;
    public Sprite parallelogramSprite;
    public Sprite rectangleSprite;
    public Sprite kiteSprite;
    public Sprite rhombusSprite;
    public Sprite squareSprite;
    public Sprite acuteTriangleSprite;
    public Sprite isocelesTriangleSprite;
    public Sprite scaleneTriangleSprite;
	public Sprite pentagonSprite;
	public Sprite hexagonSprite;
	public Sprite heptagonSprite;
	public Sprite octagonSprite;
    /// <summary>
    /// Option objects; OnStart records each one's starting localPosition in
    /// initialOptionPositionArray.
    /// </summary>
    public GameObject[] optionObjectArray = new GameObject[5];
    /// <summary>
    /// Slot targets; OnStart copies each one's localPosition into slotPositionArray, which
    /// SetUpQuestionDetail indexes by the shuffled position.
    /// </summary>
    public GameObject[] slotObjectArray = new GameObject[5];
    /// <summary>
    /// Number of non-empty pieces in optionList. A submission must select exactly this many options
    /// to be correct.
    /// </summary>
    public int totalAnswerAmount;
    public int userAnswerAmount; 
    /// <summary>
    /// Parallel to userAnswerValueList: OnClickOptionObject adds or removes the object and its
    /// shape value together, and ResetObjectsBeforeQuestion clears both.
    /// </summary>
    public List<GameObject> userAnswerObjectList = new List<GameObject>();
    public List<string> userAnswerValueList = new List<string>();
    /// <summary>
    /// Built at submit as each selected value followed by ", ", so Kite then Square gives "Kite,
    /// Square, ". It is emptied in ResetObjectsBeforeQuestion and ResetQuestionForTutorial.
    /// </summary>
    public string userAnswerString;
    /// <summary>
    /// Trimmed expected shapes for the current question, appended by SetUpQuestionDetail after
    /// ResetObjectsBeforeQuestion clears the list.
    /// </summary>
    public List<string> answerStringList = new List<string>();
    /// <summary>
    /// A permutation of 0 to 4 from RandomizeOptionArrangement; entry i is the position index used
    /// for option i.
    /// </summary>
    private int[] randomArrangementArray = new int[5];
    /// <summary>
    /// Shape name on each option object, in answerOption_1 to answerOption_5 order.
    /// </summary>
    public string[] optionShapeStringArray = new string[5];
    public GameObject blackCoverSpriteObject;
    public GameObject whiteLightSpriteObject;
    public GameObject explosionParent;
    public GameObject explosionParticle;
    public GameObject completeRobotObjectParent;
    public GameObject brokenRobotObjectParent;
    public GameObject oldProfessorObject;
    public GameObject pinkProfessorObject;

    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerQuestionLabelClass;

    public List<GameObject> movingGearObjectList = new List<GameObject>();
    public List<GameObject> movingBeltLineObjectList = new List<GameObject>();
    /// <summary>
    /// Entries of the panel that shows the correct shapes. SetUpQuestionDetail fills one per
    /// expected answer, so at most five answers can be displayed.
    /// </summary>
    public P61_OptionScript_297_AL[] answerOptionScriptArray = new P61_OptionScript_297_AL[5];
    /// <summary>
    /// Filled in OnStart from optionObjectArray with GetComponent, and parallel to it.
    /// </summary>
    private P61_OptionScript_297_AL[] optionScriptArray = new P61_OptionScript_297_AL[5];
    private Vector3[] initialOptionPositionArray = new Vector3[5];
    private Vector3[] slotPositionArray = new Vector3[5];
    /// <summary>
    /// Zero rotation; the claw halves are set back to it in ResetObjectsBeforeQuestion after their
    /// tweens are turned off.
    /// </summary>
    private Quaternion initialClawRotation = Quaternion.Euler(0f, 0f, 0f);
    private TweenRotation leftClawTRotation;
    private TweenRotation rightClawTRotation;
    /// <summary>
    /// Where the claw rests. It is read once in OnStart, and every claw move ends with a tween back
    /// here.
    /// </summary>
    private Vector3 initialClawPosition;
    /// <summary>
    /// Door positions in local units: closed doors sit at x = ±340 and open doors slide out to x =
    /// ±900, all at y = -500.
    /// </summary>
    private Vector3 closedLeftDoorPosition = new Vector3(-340, -500, 0);
    private Vector3 closedRightDoorPosition = new Vector3(340, -500, 0);
    private Vector3 openedLeftDoorPosition = new Vector3(-900, -500, 0);
    private Vector3 openedRightDoorPosition = new Vector3(900, -500, 0);
    /// <summary>
    /// Only the y values of these four row markers are used. The claw coroutines pair them with an
    /// option's or slot's x to choose the height for row 1 or row 2.
    /// </summary>
    private Vector3 optionFirstRowPosition;
    private Vector3 optionSecondRowPosition;
    private Vector3 slotFirstRowPosition;
    private Vector3 slotSecondRowPosition;

    /// <summary>
    /// Lever tween: PlayForward when the doors open and PlayReverse when they close or the round
    /// resets.
    /// </summary>
    private TweenRotation leverTRotation;

    /// <summary>
    /// Cached in OnStart. ResetObjectsBeforeQuestion turns the robot animators off and puts both
    /// professors back into GeneralIdle 01 for every question.
    /// </summary>
    private Animator completedRobotAnimator;
    private Animator brokenRobotAnimator;
    private Animator oldProfessorAnimator;
    private Animator pinkProfessorAnimator;

    [Header("Other objects")]
    public AudioClip optionInAudio;
    public AudioClip leverPulledAudio;
    public AudioClip doorOpenAudio;
    public AudioClip doorCloseAudio;
    public AudioClip questionDisplayAudio;
    public AudioClip grabOptionAudio;
    public AudioClip putOptionAudio;
    public AudioClip robotBuildingAudio;
    public AudioClip correctRobotOutAudio;
    public AudioClip wrongExplodeAudio;
    public AudioSource sfxAudioSource;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;

    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    // Local Data Deserialization.
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Throws if the JSON is malformed; questionData must be set before any question is read.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P297>(jsonString);

        // In adaptive mode the manager gets each difficulty's question count. In normal mode
        // nothing more happens here.
        if(GameSetting.IsAdaptiveLearningMode()) 
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline()) 
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            var totalQuestionsPerDifficulty = new Dictionary<int, int>();

            // Example: groups "1" with 10 questions and "2" with 8 give {1: 10, 2: 8}. int.Parse
            // throws on a non-numeric difficulty, and Dictionary.Add throws if two groups share a
            // difficulty.
            for(int a = 0; a < questionData.data.all_questions.Count; a++) 
            {
                totalQuestionsPerDifficulty.Add(int.Parse(questionData.data.all_questions[a].difficulty), questionData.data.all_questions[a].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsPerDifficulty);
        }
    }

    /// <summary>
    /// Linear search by exact string match on difficulty; returns the first matching group's list,
    /// or null when none matches.
    /// </summary>
    private List<ResponseQuestion_P297> GetQuestions(string difficulty)
    {
        for (int i = 0, count = questionData.data.all_questions.Count; i < count; ++i)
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
    /// In the tutorial the dummy list is always used. Outside it, useDummyData selects the dummy
    /// list, the normal mode reads the flat list, and the adaptive mode reads the group for the
    /// manager's recommended difficulty.
    /// </summary>
    protected ResponseQuestion_P297 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData) {
                if(GameSetting.IsNormalGameMode())
                    return questionData.data.questions[GetCurrentQuestionIndex()];

                else if(GameSetting.IsAdaptiveLearningMode())
                {
                    var recommendedDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // The difficulty is turned into a string to match the group labels. If no
                    // group matches, questions is null and the indexing below throws.
                    var questions = GetQuestions(recommendedDifficulty.ToString());
                    // This index counts inside the chosen difficulty group, not across the whole
                    // game.
                    var questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    return questions[questionIndex];
                }
            }
                
            else {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Reached during the tutorial, or outside it when neither mode check passes.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Caches components and starting positions. The loop has to run before OnOffButtons(false),
    /// which walks optionScriptArray, and the cached claw tweens and animators are used later by
    /// ResetObjectsBeforeQuestion.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        GetSoundManager().PlayBackgroundMusic (backgroundMusicClip);

        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        // Assumes slotObjectArray holds at least as many entries as optionObjectArray.
        for(int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i] = optionObjectArray[i].GetComponent<P61_OptionScript_297_AL>();
            initialOptionPositionArray[i] = optionObjectArray[i].transform.localPosition;
            slotPositionArray[i] = slotObjectArray[i].transform.localPosition;
        }

        completedRobotAnimator = completeRobotObjectParent.GetComponent<Animator>();
        brokenRobotAnimator = brokenRobotObjectParent.GetComponent<Animator>();
        oldProfessorAnimator = oldProfessorObject.GetComponent<Animator>();
        pinkProfessorAnimator = pinkProfessorObject.GetComponent<Animator>();
        initialClawPosition = clawObjectParent.transform.localPosition;
        leftClawTRotation = leftClawObject.GetComponent<TweenRotation>();
        rightClawTRotation = rightClawObject.GetComponent<TweenRotation>();
        optionFirstRowPosition = optionFirstRowYPoint.transform.localPosition;
        optionSecondRowPosition = optionSecondRowYPoint.transform.localPosition;
        slotFirstRowPosition = slotFirstRowYPoint.transform.localPosition;
        slotSecondRowPosition = slotSecondRowYPoint.transform.localPosition;
        leverTRotation = submitLeverSpriteObject.GetComponent<TweenRotation>();

        // The panel-shake tween stays off until the robot-building step of a submission.
        vibratedGamePanel.GetComponent<TweenPosition>().enabled = false;
        leftDoorSpriteObject.SetActive(true);
        rightDoorSpriteObject.SetActive(true);

        ownQuestionIndex = 0;
    
        // The black cover starts full size and covers the board; the intro coroutines shrink it
        // away.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // Options and the submit button stay unclickable until an intro animation finishes.
        OnOffButtons(false);

        GenerateDummyQuestions();

        Debug.Log ("on start() now");
    }

    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Lets the adaptive manager start a new question or replay one through the same path
            // as normal play.
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized() {}

    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Resets the scene first, so answerStringList is empty and randomArrangementArray is freshly
    /// shuffled before the question data is read. For a status other than TUTORIAL or GAME_STARTED
    /// only that reset happens.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log ("initialize question for state" + GetCurrentGameStatus().ToString());
        ResetObjectsBeforeQuestion();

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            SetUpDummyQuestion();
            // The tutorial intro only lifts the black cover and does not turn the buttons on.
            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
        }

        else if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            SetUpRealQuestion();
            StartCoroutine(RunAnimationOfInitializingQuestion());
        }

        Debug.Log ("finish initialize question");
    }

    protected override void ProceedToGameTutorial()
    {
        Debug.Log ("proceed to game tutorial () now");
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log ("proceed to play in game () now");
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
        // Stops the RandomTScaleScript tween that the intro turned on.
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);

        // Buttons stay off through the submit animation; the next InitializeQuestion starts with
        // them off again.
        OnOffButtons(false);
        isCorrect = false;

        // Appends to whatever userAnswerString already holds; only the reset methods clear it.
        foreach(string userAnswerValue in userAnswerValueList) 
        {
            userAnswerString = userAnswerString + userAnswerValue + ", ";
        }

        Debug.Log ("check user answer: " + userAnswerString);

        // Correct means the same count as expected and every selected value in answerStringList.
        // With expected Kite, Rhombus, Square, choosing Kite and Square fails on count (2 against
        // 3), and Kite, Rhombus, Pentagon fails on Pentagon. An empty optionList with nothing
        // selected counts as correct.
        if(userAnswerValueList.Count == totalAnswerAmount) 
        {
            isCorrect = true;
            
            foreach(string userAnswerValue in userAnswerValueList) 
            {
                if(!answerStringList.Contains(userAnswerValue)) 
                {
                    isCorrect = false;
                    break;
                }
            }
        }

        // For any other status no submit animation runs and the buttons stay off.
        if (GetCurrentGameStatus () == GameStatus.GAME_STARTED)
        {
            RunSubmittingAnswer();
        }

        else if (GetCurrentGameStatus () == GameStatus.TUTORIAL)
        {
            RunSubmittingAnswerForTutorial ();
        }
    }

    protected override void RunSubmittingAnswer()
    {
        StartCoroutine (RunAnimationOfSubmittingAnswer ());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine (RunAnimationOfSubmittingAnswerDuringTutorial ());
    }

    protected override void RunNextQuestionAnimation()
    {
        Debug.Log ("run next question animation");
        InitializeQuestion ();
    }

    /// <summary>
    /// Builds five identical practice questions, each with ids 1 to 5 and difficulty "1". Three of
    /// the five options are expected answers, with the spaces after commas that the Trim in
    /// SetUpQuestionDetail removes.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List <ResponseQuestion_P297> ();

        dummyQuestion1.id = "1";
        dummyQuestion1.question = "Quadrilateral";
        dummyQuestion1.answer = "Kite, Rhombus, Square";
        dummyQuestion1.optionList = "Acute Triangle, Kite, Rhombus, Square, Pentagon";
        dummyQuestion1.answerOption_1 = "Acute Triangle";
        dummyQuestion1.answerOption_2 = "Kite";
        dummyQuestion1.answerOption_3 = "Rhombus";
        dummyQuestion1.answerOption_4 = "Square";
        dummyQuestion1.answerOption_5 = "Pentagon";
        dummyQuestion1.difficulty = "1";

        dummyQuestion2.id = "2";
        dummyQuestion2.question = "Quadrilateral";
        dummyQuestion2.answer = "Kite, Rhombus, Square";
        dummyQuestion2.optionList = "Acute Triangle, Kite, Rhombus, Square, Pentagon";
        dummyQuestion2.answerOption_1 = "Acute Triangle";
        dummyQuestion2.answerOption_2 = "Kite";
        dummyQuestion2.answerOption_3 = "Rhombus";
        dummyQuestion2.answerOption_4 = "Square";
        dummyQuestion2.answerOption_5 = "Pentagon";
        dummyQuestion2.difficulty = "1";

        dummyQuestion3.id = "3";
        dummyQuestion3.question = "Quadrilateral";
        dummyQuestion3.answer = "Kite, Rhombus, Square";
        dummyQuestion3.optionList = "Acute Triangle, Kite, Rhombus, Square, Pentagon";
        dummyQuestion3.answerOption_1 = "Acute Triangle";
        dummyQuestion3.answerOption_2 = "Kite";
        dummyQuestion3.answerOption_3 = "Rhombus";
        dummyQuestion3.answerOption_4 = "Square";
        dummyQuestion3.answerOption_5 = "Pentagon";
        dummyQuestion3.difficulty = "1";

        dummyQuestion4.id = "4";
        dummyQuestion4.question = "Quadrilateral";
        dummyQuestion4.answer = "Kite, Rhombus, Square";
        dummyQuestion4.optionList = "Acute Triangle, Kite, Rhombus, Square, Pentagon";
        dummyQuestion4.answerOption_1 = "Acute Triangle";
        dummyQuestion4.answerOption_2 = "Kite";
        dummyQuestion4.answerOption_3 = "Rhombus";
        dummyQuestion4.answerOption_4 = "Square";
        dummyQuestion4.answerOption_5 = "Pentagon";
        dummyQuestion4.difficulty = "1";

        dummyQuestion5.id = "5";
        dummyQuestion5.question = "Quadrilateral";
        dummyQuestion5.answer = "Kite, Rhombus, Square";
        dummyQuestion5.optionList = "Acute Triangle, Kite, Rhombus, Square, Pentagon";
        dummyQuestion5.answerOption_1 = "Acute Triangle";
        dummyQuestion5.answerOption_2 = "Kite";
        dummyQuestion5.answerOption_3 = "Rhombus";
        dummyQuestion5.answerOption_4 = "Square";
        dummyQuestion5.answerOption_5 = "Pentagon";
        dummyQuestion5.difficulty = "1";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    // Update is called once per frame
    void Update ()
    {
        // While the pause menu is scaled above 0.2 the explosion particles are hidden every frame,
        // so they do not show over it.
        if (pauseMenuPanel.transform.localScale.x > 0.2f)
            explosionParticle.SetActive(false);
    }

    public void OnClickSubmitButton()
    {
        Debug.Log ("pressing submit button");
        OnAnswerSubmitted();
    }

    /// <summary>
    /// Toggles one option between its starting spot and its slot. Buttons are turned off at once
    /// and back on when the claw coroutine ends. isLocatedSlot flips right away, so it already
    /// holds the target state while the animation runs.
    /// </summary>
    public void OnClickOptionObject(GameObject in_optionObject)
    {
        OnOffButtons(false);

        P61_OptionScript_297_AL optionScript = in_optionObject.GetComponent<P61_OptionScript_297_AL>();

        optionScript.OnOffGlowTAlpha(true);

        if (optionScript.isLocatedSlot)
        {
            StartCoroutine(RunClawReturnObjectAnimation(in_optionObject, optionScript.questionPosition, optionScript.slotPosition, optionScript.optionRowIndex));
            optionScript.SetIsLocatedSlot(false);

            if(userAnswerObjectList.Contains(in_optionObject)) 
            {
                userAnswerObjectList.Remove(in_optionObject);
                // List.Remove takes out the first equal string, so the value list stays the same
                // length as the object list.
                userAnswerValueList.Remove(optionScript.optionValue);
            }
        }
        else
        {
            StartCoroutine(RunClawGetObjectAnimation(in_optionObject, optionScript.questionPosition, optionScript.slotPosition, optionScript.optionRowIndex));
            optionScript.SetIsLocatedSlot(true);

            // The Contains guard stops one object from being counted twice.
            if(!userAnswerObjectList.Contains(in_optionObject)) {
                userAnswerObjectList.Add(in_optionObject);
                userAnswerValueList.Add(optionScript.optionValue);
            }
        }
    }

    public void OnClickResetButton()
    {
        Debug.Log ("pressing reset button");
        ResetQuestion();
    }

    /// <summary>
    /// Sets useDummyData so the practice list is read even after the tutorial status changes.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        useDummyData = true;

        currentQuestionClass = GetCurrentQuestion();

        Debug.Log ("set up dummy question: " + currentQuestionClass.question + ", answer: " + currentQuestionClass.answer + ", options: " + currentQuestionClass.answerOption_1 + ", " + currentQuestionClass.answerOption_2 + ", " + currentQuestionClass.answerOption_3 + ", " + currentQuestionClass.answerOption_4 + ", " + currentQuestionClass.answerOption_5);
        
        SetUpQuestionDetail ();
    }

    /// <summary>
    /// Clears useDummyData so GetCurrentQuestion reads the JSON data for the current mode.
    /// </summary>
    private void SetUpRealQuestion()
    {
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion ();

        Debug.Log ("set up question: " + currentQuestionClass.question + ", answer: " + currentQuestionClass.optionList + ", options: " + currentQuestionClass.answerOption_1 + ", " + currentQuestionClass.answerOption_2 + ", " + currentQuestionClass.answerOption_3 + ", " + currentQuestionClass.answerOption_4 + ", " + currentQuestionClass.answerOption_5);
        
        SetUpQuestionDetail ();
    }

    /// <summary>
    /// Fills labels, expected answers and the five options. It relies on ResetObjectsBeforeQuestion
    /// having cleared answerStringList and reshuffled randomArrangementArray.
    /// </summary>
    private void SetUpQuestionDetail()
    {   
        string questionString = currentQuestionClass.question;
        // Joined triangle names are given their spaced form before localization. Every other
        // question text passes through unchanged, apart from a log line.
        switch(currentQuestionClass.question) 
        {
            case "Righttriangle":
                questionString = "Right triangle";
                break;
            case "Scalenetriangle":
                questionString = "Scalene triangle";
                break;
            case "Equilateraltriangle":
                questionString = "Equilateral triangle";
                break;
            case "Isocelestriangle":
                questionString = "Isoceles triangle";
                break;
            default:
                Debug.Log("non double words triangle question: " + currentQuestionClass.question);
                break;    
        }

        questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(questionString);
        answerQuestionLabelClass.text = GameSetting.GetLocalizedString(questionString);

        // Split(',') keeps the spaces after commas, so "Kite, Rhombus, Square" gives "Kite", "
        // Rhombus", " Square".
        string[] optionStringArray = currentQuestionClass.optionList.Split(',');
        optionShapeStringArray[0] = currentQuestionClass.answerOption_1;
        optionShapeStringArray[1] = currentQuestionClass.answerOption_2;
        optionShapeStringArray[2] = currentQuestionClass.answerOption_3;
        optionShapeStringArray[3] = currentQuestionClass.answerOption_4;
        optionShapeStringArray[4] = currentQuestionClass.answerOption_5;

        // Recounted for each question because the pieces are added up from zero.
        totalAnswerAmount = 0;

    	for(int i = 0; i < optionStringArray.Length; i++) 
    	{
            // Empty pieces are skipped, so "Kite,Square," counts 2 answers, not 3. A piece that
            // holds only a space is not empty here, and after the Trim it is stored as an empty
            // string.
            if(optionStringArray[i] != string.Empty)
            {
                // Each entry of optionList becomes an expected answer with leading and trailing
                // spaces removed, so " Square" is stored as "Square". ReturnShapeSprite accepts
                // both spaced and unspaced triangle names.
                answerStringList.Add(optionStringArray[i].Trim());
                totalAnswerAmount++;
            }
    	}

        Debug.Log ("total answers: " + totalAnswerAmount);
        
        // Option i takes its start position and slot from randomArrangementArray[i]: indexes 0 to
        // 2 are row 1 and 3 to 4 are row 2. With the arrangement [3, 0, 4, 1, 2], option 0 starts
        // at position 3 in row 2 and option 1 at position 0 in row 1.
        for (int i = 0; i < optionShapeStringArray.Length; i++)
        {
            int index = randomArrangementArray[i];
            
            if(index < 3)
                optionScriptArray[i].SetUpOption(optionShapeStringArray[i], ReturnShapeSprite(optionShapeStringArray[i]), initialOptionPositionArray[index], slotPositionArray[index], 1);
            else
                optionScriptArray[i].SetUpOption(optionShapeStringArray[i], ReturnShapeSprite(optionShapeStringArray[i]), initialOptionPositionArray[index], slotPositionArray[index], 2);

            // Exact match against the trimmed answers. The option strings themselves are not
            // trimmed, so " Kite" would not be marked correct.
            if(answerStringList.Contains(optionShapeStringArray[i])) 
                optionScriptArray[i].SetIsCorrectAnswer(true);
        }

        // Answer i goes to answerOptionScriptArray[i]. A piece that trimmed to "" is skipped and
        // leaves its entry blank, and more than five answers would index past the array.
        for(int i = 0; i < answerStringList.Count; i++) 
        {
            if(answerStringList[i] != string.Empty)
                answerOptionScriptArray[i].SetUpAnswerObject(answerStringList[i], ReturnShapeSprite(answerStringList[i]));
        }
    }

    /// <summary>
    /// Case-sensitive exact match. Several spellings of the triangle names map to the same sprite,
    /// and an unknown name logs and returns null.
    /// </summary>
    private Sprite ReturnShapeSprite(string in_shapeString)
    {
        switch(in_shapeString)
        {
            case "Trapezoid":
                return trapezoidSprite;
            case "Parallelogram":
                return parallelogramSprite;
            case "Rectangle":
                return rectangleSprite;
            case "Kite":
                return kiteSprite;
            case "Rhombus":
                return rhombusSprite;
            case "Square":
                return squareSprite;
            case "Acute Triangle":
            case "Acutetriangle":
            case "AcuteTriangle":
            case "Equilateral Triangle":
            case "EquilateralTriangle":
            case "Equilateraltriangle":
                return acuteTriangleSprite;
            case "Isoceles Triangle":
            case "Isocelestriangle":
            case "IsocelesTriangle":
                return isocelesTriangleSprite;
            case "Right Triangle":
            case "Righttriangle":
            case "RightTriangle":
                return isocelesTriangleSprite;
            case "Scalene Triangle":
            case "Scalenetriangle":
            case "ScaleneTriangle":
                return scaleneTriangleSprite;
            case "Pentagon":
                return pentagonSprite;
            case "Hexagon":
                return hexagonSprite;
            case "Heptagon":
                return heptagonSprite;
            case "Octagon":
                return octagonSprite;
            default:
                Debug.Log("error in set up option detail and sprite: " + in_shapeString);
                return null;
        }
    }

    /// <summary>
    /// Builds a random permutation of 0 to 4 by drawing numbers and rejecting repeats. Each entry
    /// starts at -1, which no draw can equal, so unfilled entries never block a value. Example: the
    /// draws 2, 2, 0, 4, 1, 3 give [2, 0, 4, 1, 3].
    /// </summary>
    private void RandomizeOptionArrangement()
    {
        randomArrangementArray = new int[5];
        for(int i = 0; i < randomArrangementArray.Length; i++)
        {
            randomArrangementArray[i] = -1;
        }

        int index = 0;
        bool isCreateNewRandomNumber = false;

        do
        {
            isCreateNewRandomNumber = false;
            int randomNumber = UnityEngine.Random.Range(0, randomArrangementArray.Length);
            for(int i = 0; i < randomArrangementArray.Length; i++)
            {
                if(randomNumber == randomArrangementArray[i])
                {
                    isCreateNewRandomNumber = true;
                    break;
                }
            }

            if(!isCreateNewRandomNumber)
            {
                randomArrangementArray[index] = randomNumber;
                index++;
            }
        }
        while(index < randomArrangementArray.Length);
    } 

    // Assisting Functions.
    // Set up the size of the sprite.
    private void SetUpSpriteSize(UI2DSprite in_spriteClass, int in_width, int in_height)
    {
        in_spriteClass.width = in_width;
        in_spriteClass.height = in_height;
    }

    // Set up the size and text of the label.
    private void SetUpLabelSizeAndText(UILabel in_labelClass, int in_width, int in_height, string in_text)
    {
        in_labelClass.width = in_width;
        in_labelClass.height = in_height;
        in_labelClass.text = in_text;
    }

    // Reset out of game question status.
    private void ResetObjectsBeforeQuestion()
    {
        // Reshuffles before SetUpQuestionDetail reads the arrangement; the answer lists are
        // emptied so entries from the last question do not carry over.
        RandomizeOptionArrangement();
		userAnswerString = string.Empty;
        userAnswerValueList.Clear();
        userAnswerObjectList.Clear();
        answerStringList.Clear();

        for(int i = 0; i < optionObjectArray.Length; i++)
        {
            // The claw coroutines reparent options, so each one is put back under the tray at its
            // origin and full scale before SetUpOption places it.
            optionObjectArray[i].transform.parent = optionObjectParent.transform;
            optionObjectArray[i].transform.localScale = Vector3.one;
            optionObjectArray[i].transform.localPosition = Vector3.zero;
        }

        questionLabelObject.GetComponent<UILabel>().alpha = 0f;
        // The tray goes off-screen to the left (x = -1500) and the claw up (y = 1500). The intro
        // coroutines slide them back in.
        optionObjectParent.transform.localPosition = new Vector3(-1500f, 0f, 0f);
        clawObjectParent.transform.localPosition = new Vector3(0f, 1500f, 0f);
        leftClawTRotation.enabled = false;
        rightClawTRotation.enabled = false;
        leftClawObject.transform.localRotation = initialClawRotation;
        rightClawObject.transform.localRotation = initialClawRotation;
		leftDoorSpriteObject.transform.localPosition = closedLeftDoorPosition;
        rightDoorSpriteObject.transform.localPosition = closedRightDoorPosition;
		explosionParticle.SetActive(false);
		completedRobotAnimator.enabled = false;
        brokenRobotAnimator.enabled = false;
		// Both professors restart GeneralIdle 01 from the first frame after a possible win or lose
		// pose.
		oldProfessorAnimator.enabled = true;
        oldProfessorAnimator.Play("GeneralIdle 01", -1, 0);
		pinkProfessorAnimator.enabled = true;
        pinkProfessorAnimator.Play("GeneralIdle 01", -1, 0);
		
		// The white light is shrunk, its tween rewound and its alpha restored before it is hidden.
		whiteLightSpriteObject.transform.localScale = Vector3.zero;
        whiteLightSpriteObject.GetComponent<TweenScale>().ResetToBeginning();
		whiteLightSpriteObject.GetComponent<UI2DSprite>().alpha = 1f;
		whiteLightSpriteObject.SetActive(false);
		completeRobotObjectParent.SetActive(false);
		brokenRobotObjectParent.SetActive(false);

        vibratedGamePanel.GetComponent<TweenPosition>().enabled = false;
        vibratedGamePanel.transform.localPosition = Vector3.zero;

        // Hides every correct-answer entry; SetUpQuestionDetail fills only the ones the new
        // question needs.
        for(int i = 0; i < answerOptionScriptArray.Length; i++) 
        {
            answerOptionScriptArray[i].OnOffCurrentOption(false);
        }

        // The black cover returns to full size before the next intro shrinks it.
        blackCoverSpriteObject.transform.localScale = new Vector3(1f, 1f, 1f);
        blackCoverSpriteObject.SetActive(true);
    }

    // Reset out of game question status.
    private void ResetQuestion()
    {

    }

    // Reset in tutorial state question status.
    private void ResetQuestionForTutorial()
    {
        // Clears the built answer string and makes the options and submit button clickable again.
        userAnswerString = string.Empty;
        OnOffButtons(true);
    }

    // Control the on off of the major buttons.
    private void OnOffButtons(bool in_isOn)
    {
        submitButtonObject.SetActive(in_isOn);

        for(int i = 0; i < optionScriptArray.Length; i++)
        {
            optionScriptArray[i].OnOffOptionCollider(in_isOn);
        }
    }

    /// <summary>
    /// A looping clip is assigned to the source and replaces what it was playing. A one-shot plays
    /// over it without changing the assigned clip.
    /// </summary>
    private void PlayFeedbackAudio(AudioSource in_audioSource, AudioClip in_clip, bool in_isLoop)
    {
        if(in_isLoop)
        {
            in_audioSource.clip = in_clip;
            in_audioSource.loop = in_isLoop;
            in_audioSource.Play();
        }
        else
        {
            in_audioSource.loop = in_isLoop;
            in_audioSource.PlayOneShot(in_clip);
        }
    }

    // Animation functions.
    private IEnumerator RunOpenDoorAnimation()
    {
        leverTRotation.PlayForward();
        sfxAudioSource.PlayOneShot(leverPulledAudio);
        yield return new WaitForSeconds(0.8f);

        TweenPosition.Begin(leftDoorSpriteObject, 0.5f, openedLeftDoorPosition).method = UITweener.Method.EaseInOut;
        TweenPosition.Begin(rightDoorSpriteObject, 0.5f, openedRightDoorPosition).method = UITweener.Method.EaseInOut;
        sfxAudioSource.PlayOneShot(doorOpenAudio);
        yield return new WaitForSeconds(0.8f);

        TweenPosition.Begin(clawObjectParent, 0.5f, initialClawPosition).method = UITweener.Method.BounceIn;
        yield break;
    }

    /// <summary>
    /// The same timing as RunOpenDoorAnimation, with the lever reversed and the doors sliding to
    /// the closed positions.
    /// </summary>
    private IEnumerator RunClosedDoorAnimation()
    {
        leverTRotation.PlayReverse();
        sfxAudioSource.PlayOneShot(leverPulledAudio);
        yield return new WaitForSeconds(0.8f);

        TweenPosition.Begin(leftDoorSpriteObject, 0.5f, closedLeftDoorPosition).method = UITweener.Method.EaseInOut;
        TweenPosition.Begin(rightDoorSpriteObject, 0.5f, closedRightDoorPosition).method = UITweener.Method.EaseInOut;
        sfxAudioSource.PlayOneShot(doorCloseAudio);
        yield return new WaitForSeconds(0.8f);

        TweenPosition.Begin(clawObjectParent, 0.5f, initialClawPosition).method = UITweener.Method.BounceIn;
        yield break;
    }

    /// <summary>
    /// Gears and belts animate only while the tray moves. After 0.3 s the tray slides from
    /// off-screen to x = 0 over 0.7 s, and the motion stops 1 s later.
    /// </summary>
    private IEnumerator RunOptionInScreenAnimation()
    {
        foreach(GameObject gear in movingGearObjectList)
        {
            gear.GetComponent<TweenRotation>().enabled = true;
        }

        foreach(GameObject beltLine in movingBeltLineObjectList)
        {
            beltLine.GetComponent<TweenPosition>().enabled = true;
        }

        yield return new WaitForSeconds(0.3f);

        TweenPosition.Begin(optionObjectParent, 0.7f, Vector3.zero)
            .method = UITweener.Method.EaseInOut;
        sfxAudioSource.PlayOneShot(optionInAudio);
        yield return new WaitForSeconds(1f);

        foreach(GameObject gear in movingGearObjectList)
        {
            gear.GetComponent<TweenRotation>().enabled = false;
        }

        foreach(GameObject beltLine in movingBeltLineObjectList)
        {
            beltLine.GetComponent<TweenPosition>().enabled = false;
        }
    }

    /// <summary>
    /// The same conveyor motion as RunOptionInScreenAnimation, but it starts after 0.1 s and sends
    /// the tray off to x = 2000.
    /// </summary>
    private IEnumerator RunOptionOutScreenAnimation()
    {
        foreach(GameObject gear in movingGearObjectList)
        {
            gear.GetComponent<TweenRotation>().enabled = true;
        }

        foreach(GameObject beltLine in movingBeltLineObjectList)
        {
            beltLine.GetComponent<TweenPosition>().enabled = true;
        }

        yield return new WaitForSeconds(0.1f);

        TweenPosition.Begin(optionObjectParent, 0.7f, new Vector3(2000f, 0f, 0f))
            .method = UITweener.Method.EaseInOut;
        sfxAudioSource.PlayOneShot(optionInAudio);
        yield return new WaitForSeconds(1f);

        foreach(GameObject gear in movingGearObjectList)
        {
            gear.GetComponent<TweenRotation>().enabled = false;
        }

        foreach(GameObject beltLine in movingBeltLineObjectList)
        {
            beltLine.GetComponent<TweenPosition>().enabled = false;
        }
    }

    /// <summary>
    /// Puts the tray back off-screen to the left, lets each option show its correct state, then
    /// slides the tray in over 0.5 s with the conveyor running.
    /// </summary>
    private IEnumerator RunShowCorrectOptionAnimation()
    {
        optionObjectParent.transform.localPosition = new Vector3(-1500f, 0f, 0f);

        for(int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].ShowCorrectAnswer();
        }

        foreach(GameObject gear in movingGearObjectList)
        {
            gear.GetComponent<TweenRotation>().enabled = true;
        }

        foreach(GameObject beltLine in movingBeltLineObjectList)
        {
            beltLine.GetComponent<TweenPosition>().enabled = true;
        }

        yield return new WaitForSeconds(0.3f);

        TweenPosition.Begin(optionObjectParent, 0.5f, Vector3.zero)
            .method = UITweener.Method.EaseInOut;
        sfxAudioSource.PlayOneShot(optionInAudio);
        yield return new WaitForSeconds(0.5f);

        foreach(GameObject gear in movingGearObjectList)
        {
            gear.GetComponent<TweenRotation>().enabled = false;
        }

        foreach(GameObject beltLine in movingBeltLineObjectList)
        {
            beltLine.GetComponent<TweenPosition>().enabled = false;
        }
    }

    /// <summary>
    /// Moves the claw to the option's x at the row height (row 1 or row 2 markers; any other row
    /// index leaves y at 0) and closes it. The option is reparented under the claw so it travels
    /// with it, shrunk to 0.8 while the claw moves to the slot, then released and tweened into the
    /// slot. About 1.9 s of waits pass before the buttons come back on.
    /// </summary>
    private IEnumerator RunClawGetObjectAnimation(GameObject in_optionObject, Vector3 in_optionPosition, Vector3 in_slotPosition, int in_optionRowIndex)
    {
        Vector3 currentClawPosition = clawObjectParent.transform.localPosition;
        Vector3 targetQuestionRowPosition = Vector3.zero;
        Vector3 targetSlotRowPosition = Vector3.zero;
        if(in_optionRowIndex == 1)
        {
            targetQuestionRowPosition = optionFirstRowPosition;
            targetSlotRowPosition = slotFirstRowPosition;
        }
        else if(in_optionRowIndex == 2)
        {
            targetQuestionRowPosition = optionSecondRowPosition;
            targetSlotRowPosition = slotSecondRowPosition;
        }

        TweenPosition.Begin(clawObjectParent, 0.2f, new Vector3(in_optionPosition.x, targetQuestionRowPosition.y, 0f))
            .method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.3f);

        leftClawTRotation.PlayForward();
        rightClawTRotation.PlayForward();
        in_optionObject.transform.parent = clawObjectParent.transform;
        yield return new WaitForSeconds(0.5f);

        TweenPosition.Begin(clawObjectParent, 0.2f, new Vector3(in_slotPosition.x, targetSlotRowPosition.y, 0f))
            .method = UITweener.Method.EaseInOut;
        TweenScale.Begin(in_optionObject, 0.2f, new Vector3(0.8f, 0.8f, 1f));
        yield return new WaitForSeconds(0.3f);

        leftClawTRotation.PlayReverse();
        rightClawTRotation.PlayReverse();
        in_optionObject.transform.parent = optionObjectParent.transform;
        yield return new WaitForSeconds(0.1f);

        TweenPosition.Begin(in_optionObject, 0.3f, in_slotPosition).method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(0.4f);

        in_optionObject.GetComponent<P61_OptionScript_297_AL>().OnOffGlowTAlpha(false);
        TweenPosition.Begin(clawObjectParent, 0.2f, initialClawPosition);
        yield return new WaitForSeconds(0.3f);

        OnOffButtons(true);
    }

    /// <summary>
    /// The reverse of RunClawGetObjectAnimation. The claw grips 30 units below the slot row and
    /// releases 80 units above the option row, the scale goes back to 1, and the option drops to
    /// its starting position.
    /// </summary>
    private IEnumerator RunClawReturnObjectAnimation(GameObject in_optionObject, Vector3 in_optionPosition, Vector3 in_slotPosition, int in_optionRowIndex)
    {
        Vector3 currentClawPosition = clawObjectParent.transform.localPosition;
        Vector3 targetQuestionRowPosition = Vector3.zero;
        Vector3 targetSlotRowPosition = Vector3.zero;
        if(in_optionRowIndex == 1)
        {
            targetQuestionRowPosition = optionFirstRowPosition;
            targetSlotRowPosition = slotFirstRowPosition;
        }
        else if(in_optionRowIndex == 2)
        {
            targetQuestionRowPosition = optionSecondRowPosition;
            targetSlotRowPosition = slotSecondRowPosition;
        }

        TweenPosition.Begin(clawObjectParent, 0.2f, new Vector3(in_slotPosition.x, targetSlotRowPosition.y - 30f, 0f))
            .method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.3f);

        leftClawTRotation.PlayForward();
        rightClawTRotation.PlayForward();
        in_optionObject.transform.parent = clawObjectParent.transform;
        yield return new WaitForSeconds(0.5f);

        TweenPosition.Begin(clawObjectParent, 0.2f, new Vector3(in_optionPosition.x, targetQuestionRowPosition.y + 80f, 0f))
            .method = UITweener.Method.EaseInOut;
        TweenScale.Begin(in_optionObject, 0.2f, Vector3.one);
        yield return new WaitForSeconds(0.3f);

        leftClawTRotation.PlayReverse();
        rightClawTRotation.PlayReverse();
        in_optionObject.transform.parent = optionObjectParent.transform;
        yield return new WaitForSeconds(0.1f);

        TweenPosition.Begin(in_optionObject, 0.3f, in_optionPosition).method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(0.4f);

        in_optionObject.GetComponent<P61_OptionScript_297_AL>().OnOffGlowTAlpha(false);
        TweenPosition.Begin(clawObjectParent, 0.2f, initialClawPosition);
        yield return new WaitForSeconds(0.3f);

        OnOffButtons(true);
    }

    /// <summary>
    /// Only lifts the black cover: it shrinks over 0.3 s and is turned off after 0.5 s.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log ("run animation of initializing tutorial question");
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);
    }

    /// <summary>
    /// Only waits 0.1 s, so in the tutorial a submission has no visible result here.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log ("run animation of submitting answer during tutorial");
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Lifts the cover, rolls the tray in, opens the doors and fades the question label in, with
    /// waits of 0.5, 1.5, 2 and 1 s. The buttons turn on only after about 5 s, so no click can
    /// start the claw during the intro.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log ("run animation of initializing question");
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);

        StartCoroutine(RunOptionInScreenAnimation());
        yield return new WaitForSeconds(1.5f);

        StartCoroutine(RunOpenDoorAnimation());
        yield return new WaitForSeconds(2f);

        TweenAlpha.Begin(questionLabelObject, 0.8f, 1f, 0f).method = UITweener.Method.BounceIn;
        sfxAudioSource.PlayOneShot(questionDisplayAudio);
        yield return new WaitForSeconds(1f);

        OnOffButtons(true);
        
        // The adaptive manager is told only once the question can be answered.
        if(GameSetting.IsAdaptiveLearningMode())
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();

        this.gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
    }

    /// <summary>
    /// Closes the doors, shakes the panel while the tray leaves, and shows the complete or broken
    /// robot according to isCorrect. It then reopens the doors, plays the result and records the
    /// answer. Normal mode continues to score and the next question or the end of the game.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log ("run animation of submitting answer");
        JsonAnswer userAnswer = new JsonAnswer();
        yield return new WaitForSeconds(0.3f);

        StartCoroutine(RunClosedDoorAnimation());
        yield return new WaitForSeconds(2f);

        // The shake runs for the 1.5 s the tray takes to leave, then the panel is put back at its
        // origin.
        vibratedGamePanel.GetComponent<TweenPosition>().enabled = true;
        sfxAudioSource.PlayOneShot(robotBuildingAudio);
        StartCoroutine(RunOptionOutScreenAnimation());
        yield return new WaitForSeconds(1.5f);

        vibratedGamePanel.GetComponent<TweenPosition>().enabled = false;
        vibratedGamePanel.transform.localPosition = Vector3.zero;

        if(isCorrect)
            completeRobotObjectParent.SetActive(true);
        else
            brokenRobotObjectParent.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(RunOpenDoorAnimation());
        yield return new WaitForSeconds(2f);

        if(isCorrect)
        {
            completedRobotAnimator.enabled = true;
            completedRobotAnimator.Play ("RobotWin", -1, 0f);
            sfxAudioSource.PlayOneShot(correctRobotOutAudio);

            oldProfessorAnimator.Play ("GeneralWin", -1, 0f);
            pinkProfessorAnimator.Play ("GeneralWin", -1, 0f);

            yield return new WaitForSeconds(1.5f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            // The correct count is raised only on the correct path.
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
            ShowCorrect();

            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            brokenRobotAnimator.enabled = true;
            brokenRobotAnimator.Play ("RobotLose", -1, 0f);
            sfxAudioSource.PlayOneShot(wrongExplodeAudio);

            // The explosion object has to be active for its ParticleSystem to play; Update hides
            // it again while the pause menu is open.
            explosionParticle.SetActive(true);
            explosionParticle.GetComponent<ParticleSystem>().Play();

            oldProfessorAnimator.Play ("GeneralLose", -1, 0f);
            pinkProfessorAnimator.Play ("GeneralLose", -1, 0f);

            yield return new WaitForSeconds(2f);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            userAnswer.correct = "0";
            ShowWrong();

            yield return new WaitForSeconds(1.5f);

            // On a wrong answer the correct-answer panel is shown for 3 s.
            answerDisplayScript.PlayCorrectPanelIn();

            yield return new WaitForSeconds(3f);

            answerDisplayScript.PlayCorrectPanelOut();
        }

        yield return new WaitForSeconds (0.1f);


        // Normal mode waits a fixed 1.5 s. Adaptive mode checks once per frame until the feedback
        // controller stops playing, and always yields at least one frame.
        if(GameSetting.IsNormalGameMode())
            yield return new WaitForSeconds (1.5f);

        else if(GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;

            } while(AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // The stored answer is the string built at submit, trailing ", " included.
        userAnswer.question_id = currentQuestionClass.id;
		userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        yield return new WaitForSeconds(0.1f);
        
        // The cover is brought back before the robot is reset, so the reset is hidden.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.2f);

        leverTRotation.PlayReverse();
        // Plays RobotWin from the start for 0.1 s and then turns the animator off, leaving the
        // robot in that early pose behind the cover.
        completedRobotAnimator.enabled = true;
        completedRobotAnimator.Play ("RobotWin", -1, 0f);
        yield return new WaitForSeconds (0.1f);

        completedRobotAnimator.enabled = false;
        yield return new WaitForSeconds(0.1f);

        ownQuestionIndex ++;
        // The progress bar gets the result, the question id and the built answer string.
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        // In adaptive mode the coroutine ends here. SetUpGame registered InitializeQuestion with
        // the adaptive manager's callbacks.
        if(GameSetting.IsNormalGameMode())
        {  
            yield return new WaitForSeconds(0.5f);
            // Runs UpdateUserScore to its end before the game moves on.
            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);

            // In accuracy mode a wrong answer ends the game at once, after the correct count is
            // reset.
            if(!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {   // End the game immediately when wrong answer in time attack mode.
                // Reset user correct count before ending the game.
                // Otherwise count in the last game.
                ResetUserCorrectCount();
                EndGame();
            }
            else
                NextQuestion();
        }
    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    public void GoToNextTutorialStep ()
    {
        Debug.Log ("go to next tutorial step");
    }
}
