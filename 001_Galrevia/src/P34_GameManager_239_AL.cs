/*
 * Runs a unit-ratio question game. It deserializes questions from JSON and picks the current
 * question from the tutorial dummies, the normal question list or the adaptive-learning bucket for
 * the current difficulty. It then lays out the left measurement object, the two question labels
 * and four answer options in shuffled positions. Placing an option calls OnAnswerSubmitted, which
 * compares the chosen value with the correct answer and picks the object the machine outputs. It
 * then starts a coroutine chain that animates the machine, plays feedback, records a JsonAnswer
 * and moves to the next question or ends the game. InitializeQuestion starts each question, and
 * the fields currentQuestionClass, isCorrect, userOptionValue and the left/right measurement
 * objects carry state between the setup, submit and animation steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.Linq;
using TMPro;


public class P34_GameManager_239_AL : GameManager_ZapZapMath
{
    // class for response json
    public class JsonResponse_P239: JsonResponse
    {
        /// <summary>
        /// Holds both shapes of question data: a flat questions list read in normal mode, and
        /// all_questions grouped by difficulty read in adaptive-learning mode.
        /// </summary>
        public ResponseData_P239 data { get; set; }
    }

    public class ResponseData_P239: ResponseData
    {
        /// <summary>
        /// Indexed directly by GetCurrentQuestionIndex() in normal game mode.
        /// </summary>
        public List<ResponseQuestion_P239> questions { get; set; }
        /// <summary>
        /// One entry per difficulty. GetQuestions searches it by difficulty string, and
        /// DeserializeObjectFromJson counts the questions in each entry for the adaptive manager.
        /// </summary>
        public List<ResponseQuestion_P239_Question> all_questions { get; set; }
    }

    public class ResponseQuestion_P239_Question
    {
        /// <summary>
        /// Kept as a string. DeserializeObjectFromJson passes it to int.Parse, so a non-numeric
        /// value throws FormatException. GetQuestions matches it exactly against int.ToString(), so
        /// "01" would not match difficulty 1.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P239> questions { get; set; }
    }

    public class ResponseQuestion_P239: ResponseQuestion
    {
        /// <summary>
        /// The three wrong choices. The correct choice is the inherited answer field, which
        /// SetUpQuestionDetail always puts in option slot 0.
        /// </summary>
        public string answer_option_1 { get; set; }
        public string answer_option_2 { get; set; }
        public string answer_option_3 { get; set; }
    }

    // store response question class
    private ResponseQuestion_P239 currentQuestionClass = new ResponseQuestion_P239();
    /// <summary>
    /// Fixed tutorial questions filled in by GenerateDummyQuestions. The same five objects are
    /// overwritten and re-added each time it runs.
    /// </summary>
    private ResponseQuestion_P239 dummyQuestion1 = new ResponseQuestion_P239();
    private ResponseQuestion_P239 dummyQuestion2 = new ResponseQuestion_P239();
    private ResponseQuestion_P239 dummyQuestion3 = new ResponseQuestion_P239();
    private ResponseQuestion_P239 dummyQuestion4 = new ResponseQuestion_P239();
    private ResponseQuestion_P239 dummyQuestion5 = new ResponseQuestion_P239();

    // store response json
    private JsonResponse_P239 questionData;

    // store question and answer
    private List<ResponseQuestion_P239> dummyQuestionList;

    // whether this game is interactive tutorial or not
    public bool isInteractiveTutorial = false;

    /// <summary>
    /// Set in OnAnswerSubmitted and read later by the submit coroutines for the light colour, the
    /// feedback branch, the progress bar and the game-over check. It has to keep its value until
    /// RunAnimationOfSubmittingAnswer finishes.
    /// </summary>
    public bool isCorrect = false;

    // update by time to store current question id for creating answer record
    public int currentQuestionId = 0;

    // ownQuestionIndex is the same as questionIndex in demo. it is not useIndex in final game
    // use to indicate current index of question in dataList
    private int ownQuestionIndex;

    // to check if player has finished tutorial or not
    public bool isTutorialAnswered = false;

    // check the game progress
    public int totalQuestionAvailabel;
    public int userTotalCorrectCount;

    // update on Update()
    public string userAnswerString;

    public bool isGaming = false;

    public GameObject questionLeftLabelObject;
    public GameObject questionRightLabelObject;
    public GameObject answerSlotObject;

    /// <summary>
    /// Index 0 always holds the correct answer. The on-screen position of each option comes from
    /// randomArrangementArray, not from this order.
    /// </summary>
    public GameObject[] optionObjectArray = new GameObject[4];
    public GameObject[] optionPositionObjectArray = new GameObject[4];
    /// <summary>
    /// A permutation of 0..3 built by RandomizeOptionArrangement. Entry i is the position slot used
    /// by option i.
    /// </summary>
    public int[] randomArrangementArray = new int[4];

    public string questionString;
    public string option1String;
    public string option2String;
    public string option3String;
    public string option4String;
    private string questionLeftString;
    private string questionRightString;

    /// <summary>
    /// The optionValue of the last placed option. PutOptionInSlotAndCheckIsCorrect sets it, and
    /// ResetObjectsBeforeQuestion clears it to an empty string.
    /// </summary>
    private string userOptionValue;

    /// <summary>
    /// Unit tokens from ReturnMeasurementType, such as "in" or "kg". SetUpMeasurementObject turns
    /// them into scene objects.
    /// </summary>
    public string measurementTypeLeft;
    public string measurementTypeRight;

    /// <summary>
    /// Left is the question's input object. Right is the produced object on a correct answer, or
    /// failDustObject on a wrong one. Both are cleared before every question.
    /// </summary>
    public GameObject leftMeasurementObject;
    public GameObject rightMeasurementObject;
    public GameObject machineObject;

    public GameObject sparkingParticle;
    public GameObject ashParticle;
    public GameObject[] smokeParticleArray = new GameObject[4];

    public GameObject beltSpriteObject;
    public GameObject[] gearObjectArray;
    /// <summary>
    /// These placeholder instances are replaced in OnStart by the tween components found on the
    /// machine and belt objects.
    /// </summary>
    private TweenScale machineTScale = new TweenScale();
    private TweenPosition beltTPosition = new TweenPosition();
    /// <summary>
    /// OnStart fills this from gearObjectArray, one tween per gear at the same index.
    /// OnOffMovingBeltAnimation toggles it together with the belt.
    /// </summary>
    private TweenRotation[] gearTRotationArray = new TweenRotation[16];

    /// <summary>
    /// Tinted green or red over one second when an answer is processed, and set straight back to
    /// white on reset.
    /// </summary>
    public GameObject[] lightIndicatorObjectArray = new GameObject[10];

    /// <summary>
    /// One scene object per unit token. SetUpMeasurementObject chooses among them, and
    /// OffAllMeasurementObjects hides them all before each question.
    /// </summary>
    public GameObject gFeatherObject;
    public GameObject mlDropperObject;
    public GameObject lPailObject;
    public GameObject kgWeighterObject;
    public GameObject ftFootObject;
    public GameObject mRulerObject;
    public GameObject kmBoardObject;
    public GameObject ydYardstickObject;
    public GameObject inRulerObject;
    public GameObject cmRulerObject;
    public GameObject galBottleObject;
    public GameObject qBottleObject;
    public GameObject ptBottleObject;
    /// <summary>
    /// Shown as the machine's output when the answer is wrong, in place of a unit object.
    /// </summary>
    public GameObject failDustObject;
    /// <summary>
    /// The left object slides in to this object's local position. Its y value is also used for the
    /// off-screen start point and the shrink target.
    /// </summary>
    public GameObject leftEntryPositionObject;
    public GameObject rightOutputPositionObject;

    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerLeftLabelClass;
    public UILabel answerRightLabelClass;
    public UILabel answerLabelClass;

    [Header("Other objects")]
    public AudioClip machineShakeAudio;
    public AudioClip shinnyAudio;
    public AudioClip failObjectAudio;
    public AudioSource sfxAudioSource;
    /// <summary>
    /// Filled in OnStart from optionObjectArray with matching indices. It must be filled before any
    /// question is set up, because setup, submit and reset all go through it.
    /// </summary>
    private P34_OptionScript_239_AL[] optionScriptArray = new P34_OptionScript_239_AL[4];

    // voice over
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    /// <summary>
    /// Covers the board at scale one and reveals it when tweened to scale zero. It is closed again
    /// after each answer.
    /// </summary>
    public GameObject blackCoverSpriteObject;

    /// <summary>
    /// Stores the parsed response, and in adaptive mode tells the manager how many questions exist
    /// for each difficulty. For example, entries "1" with 8 questions and "2" with 5 questions
    /// become {1: 8, 2: 5}.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // get response data from json response with deserialization
        questionData = JsonConvert.DeserializeObject<JsonResponse_P239>(jsonString);

        // data setup for adaptive learning
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // if online mode
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // Only in online mode does the manager receive the response data and this game's
                // total time.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, this.totalGameTime);
            }

            // get list of available questions question for all difficulties
            Dictionary<int, int> availableQuestions = new Dictionary<int, int>();
            int n = questionData.data.all_questions.Count;

            for(int i = 0; i < n; i++)
            {
                // Dictionary.Add throws ArgumentException if two all_questions entries share a
                // difficulty.
                availableQuestions.Add(
                    int.Parse(questionData.data.all_questions[i].difficulty),
                    questionData.data.all_questions[i].questions.Count
                );
            }

            // query all questions from question data here
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(availableQuestions);
        }
    }

    /// <summary>
    /// Linear search that returns the first bucket whose difficulty string matches exactly. It
    /// returns null when none matches, and GetCurrentQuestion then indexes that null list.
    /// </summary>
    private List<ResponseQuestion_P239> GetQuestions(string difficulty)
    {
        int n = questionData.data.all_questions.Count;

        for (int i = 0; i < n; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }

        return null;
    }

    /// <summary>
    /// Gives the base class the deserialized data object.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Chooses the question source. Tutorial status reads the dummy list at the base index. In game
    /// status, dummy data also reads the dummy list. Otherwise normal mode reads data.questions at
    /// the base index, and adaptive mode reads the bucket for the manager's difficulty at the
    /// manager's own index. Any other case falls back to the dummy list. An index past the end
    /// throws, for example tutorial index 5 with five dummies.
    /// </summary>
    protected ResponseQuestion_P239 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        else
        {
            if (useDummyData == false)
            {
                // set up for normal game
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode()) // set up for adaptive learning
                {
                    // get difficulty level first
                    int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();

                    // The integer difficulty is turned into the string form stored in JSON, e.g. 3
                    // becomes "3".
                    List<ResponseQuestion_P239> responseQuestions = GetQuestions(difficultyLevel.ToString());
                    // In adaptive mode the position within the bucket comes from the manager, not
                    // from GetCurrentQuestionIndex().
                    int nextIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    return responseQuestions[nextIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
            
        }

        // do not match any case, return dummy question
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Sets up one-time state: voice over, music, flags, the question index, cached option scripts
    /// and tweens, a hidden belt, smoke and lights, a closed cover, and the tutorial questions. The
    /// component caching must happen before any InitializeQuestion, because
    /// ResetObjectsBeforeQuestion uses optionScriptArray and machineTScale.
    /// </summary>
    protected override void OnStart()
    {
        // initialize voice over
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        // play background music
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;
        isCorrect = false;

        ResetCurrentQuestionIndex();

        // update current question id
        currentQuestionId = GetCurrentQuestionIndex();

        isGaming = false;

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i] = optionObjectArray[i].GetComponent<P34_OptionScript_239_AL>();
        }

        // Swaps the placeholder tweens for the real components so that enabling and disabling them
        // affects the machine, belt and gears.
        machineTScale = machineObject.GetComponent<TweenScale>();
        beltTPosition = beltSpriteObject.GetComponent<TweenPosition>();
        for (int i = 0; i < gearObjectArray.Length; i++)
        {
            gearTRotationArray[i] = gearObjectArray[i].GetComponent<TweenRotation>();
        }

        // hide animation belt
        OnOffMovingBeltAnimation(false);
        OnOffSmokeParticleObject(false);
        // Passing false for on/off sets every light to white. The second flag only matters when
        // turning lights on.
        OnOffLightIndicatorObject(false, false);

        // reset question index for final scene
        ownQuestionIndex = 0;

        // reset black screen
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        // The board stays hidden until a reveal coroutine shrinks the cover.
        blackCoverSpriteObject.SetActive(true);

        // prepare dummy questions
        GenerateDummyQuestions();

        Debug.Log("on start() now");
    }

    /// <summary>
    /// In adaptive mode the manager calls InitializeQuestion both for a new question and for a
    /// replay. That is why the submit coroutine does not call NextQuestion in this mode.
    /// </summary>
    protected override void SetUpGame()
    {
        // set up callback handlers for adaptive learning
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
    /// The first real question is set up as soon as the base class reports the game has started.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
        
    }

    /// <summary>
    /// Resets the board, then builds a question for the current status. Tutorial uses a dummy
    /// question and only reveals the board. A started game uses a real question, reveals the board
    /// and slides in the objects and options. Any other status only resets.
    /// </summary>
    protected override void InitializeQuestion()
    {

        Debug.Log("initialize question for state" + GetCurrentGameStatus());
        // This must run first: it reshuffles randomArrangementArray, which SetUpQuestionDetail
        // reads to place options, and it clears the left and right objects before new ones are
        // chosen.
        ResetObjectsBeforeQuestion();

        if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            // set up all interactive tutorial initial condition of objects before user play
            isInteractiveTutorial = true;
            isTutorialAnswered = false;

            // prepare question for tutorial
            SetUpDummyQuestion();
            // The tutorial reveal only removes the cover. It does not slide in the measurement
            // object or bring the options on screen.
            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
        }
        else if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            // prepare real question
            SetUpRealQuestion();

            // run initializing animation
            StartCoroutine(RunAnimationOfInitializingQuestion());
        }

        Debug.Log("finish initialize question");
    }

    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");

        // initialize interactive game tutorial
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");

        // initialize first question in playing game
        StartGame();
    }

    /// <summary>
    /// Judges the placed option. It stops the hint animation and disables every option collider so
    /// nothing else can be placed while feedback runs. If userOptionValue matches option1String,
    /// the right-side unit object becomes the output; otherwise the dust object does. It then
    /// starts the coroutine that matches the status.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        // turn off animation
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);

        // reset check condition
        isCorrect = false;

        for (int i = 0; i < optionScriptArray.Length; i++)
        {
            optionScriptArray[i].OnOffCollider(false);
        }

        // The comparison is by string. With dummy question 2 ("36in:3ft", answer "12:1"), picking
        // "1:12" is wrong. Its answer_option_3 is also "12:1", so that option also counts as
        // correct.
        if (userOptionValue == option1String)
        {
            // equation is correct
            Debug.Log("correct");
            rightMeasurementObject = SetUpMeasurementObject(measurementTypeRight);
            // The correct output starts at scale 0.1 so StartMachineProducingAnimation can grow it
            // to full size as it leaves the machine.
            rightMeasurementObject.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            isCorrect = true;
        }
        else
        {
            // equation is wrong
            Debug.Log("wrong");
            // The dust keeps its current scale until the producing animation tweens it to one.
            rightMeasurementObject = failDustObject;
        }

        // update user answer
        userAnswerString = userOptionValue;
        // userAnswerString is what later goes into the answer record.
        Debug.Log("check user answer: " + userAnswerString);

        // In any status other than the two below, the answer is judged but not animated or
        // recorded.
        if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            // submit answer during playing game
            RunSubmittingAnswer();
        }
        else if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            // submit answer during tutorial game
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
    /// Moves straight to InitializeQuestion with no transition animation of its own.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {

        Debug.Log("run next question animation");

        // for no tutorial animation, go to initialization state directly
        InitializeQuestion();
    }

    /// <summary>
    /// Rebuilds the tutorial list in a fixed order, so tutorial index i (0 to 4) gets difficulty i
    /// + 1.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P239>();

        // set up questions and answers
        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        // Questions use the "left:right" form. Each side's unit is found by substring: "2000g"
        // gives "g", and "2kg" first matches "g" and is then overridden by "kg".
        dummyQuestion1.question = "2000g:2kg";
        dummyQuestion1.answer = "1000:1";
        dummyQuestion1.answer_option_1 = "1:1000";
        dummyQuestion1.answer_option_2 = "1:100";
        dummyQuestion1.answer_option_3 = "100:1";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "36in:3ft";
        dummyQuestion2.answer = "12:1";
        dummyQuestion2.answer_option_1 = "1:12";
        dummyQuestion2.answer_option_2 = "1:3";
        dummyQuestion2.answer_option_3 = "12:1";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        // Traced through ReturnMeasurementType, "cm" first matches "m" and then "cm", and "m"
        // stays "m".
        dummyQuestion3.question = "cm:m";
        dummyQuestion3.answer = "400:4";
        dummyQuestion3.answer_option_1 = "4:400";
        dummyQuestion3.answer_option_2 = "4000:4";
        dummyQuestion3.answer_option_3 = "4:4000";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "q:pt";
        dummyQuestion4.answer = "4:8";
        dummyQuestion4.answer_option_1 = "8:4";
        dummyQuestion4.answer_option_2 = "4:16";
        dummyQuestion4.answer_option_3 = "16:4";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        // "gal" matches "g" first and ends as "gal" because the "gal" check comes later.
        dummyQuestion5.question = "gal:q";
        dummyQuestion5.answer = "5:20";
        dummyQuestion5.answer_option_1 = "20:5";
        dummyQuestion5.answer_option_2 = "5:10";
        dummyQuestion5.answer_option_3 = "10:5";

        // store them into dataList
        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// With no option placed, userOptionValue is still the empty string set by
    /// ResetObjectsBeforeQuestion, and it is judged against option1String like any other value.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");

        // get final answer and check it
        OnAnswerSubmitted();
    }

    /// <summary>
    /// ResetQuestion only clears userAnswerString. It neither moves options back nor clears
    /// userOptionValue.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");

        // run reset animation
        ResetQuestion();
    }

    /// <summary>
    /// The dropped object must carry a P34_OptionScript_239_AL. Its optionValue is taken as the
    /// answer and judged at once, with no separate submit step.
    /// </summary>
    public void PutOptionInSlotAndCheckIsCorrect(GameObject in_optionObject)
    {
        userOptionValue = in_optionObject.GetComponent<P34_OptionScript_239_AL>().optionValue;

        OnAnswerSubmitted();
    }

    /// <summary>
    /// useDummyData is set before the lookup. In tutorial status, GetCurrentQuestion reads the
    /// dummy list either way.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        // true for interactive tutorial
        useDummyData = true;

        // get current question and information
        currentQuestionClass = GetCurrentQuestion();

        // set up detail for question and answers
        SetUpQuestionDetail();
    }

    /// <summary>
    /// With useDummyData false, GetCurrentQuestion reads the normal or adaptive list according to
    /// the game mode.
    /// </summary>
    private void SetUpRealQuestion()
    {
        // false for real race
        useDummyData = false;

        // get current question and information
        currentQuestionClass = GetCurrentQuestion();

        // set up detail for question and answers
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Fills labels, measurement objects and options from currentQuestionClass. The question needs
    /// a ':' separator, because index 1 of the split is read without a check. For example,
    /// "36in:3ft" gives left "36in" and right "3ft", units "in" and "ft", and inRulerObject on the
    /// left.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("question equation: " + currentQuestionClass.question + ", answer: " + currentQuestionClass.answer);

        // set up text for input
        questionString = currentQuestionClass.question;
        // The correct answer always goes to option slot 0. Only its screen position is randomized.
        option1String = currentQuestionClass.answer;
        option2String = currentQuestionClass.answer_option_1;
        option3String = currentQuestionClass.answer_option_2;
        option4String = currentQuestionClass.answer_option_3;

        // split two options 
        string[] questionSplit = questionString.Split(':');
        questionLeftString = questionSplit[0];
        questionRightString = questionSplit[1];

        // find measurement type
        measurementTypeLeft = ReturnMeasurementType(questionLeftString);
        measurementTypeRight = ReturnMeasurementType(questionRightString);
        Debug.Log("question: " + questionString + ", left measurement type: " + measurementTypeLeft + ", right measurement type: " + measurementTypeRight);

        // set up question measurement object
        leftMeasurementObject = SetUpMeasurementObject(measurementTypeLeft);
        // If the left unit is not recognised, SetUpMeasurementObject returns null and this access
        // throws NullReferenceException.
        leftMeasurementObject.transform.localScale = Vector3.one;

        // set up options
        questionLeftLabelObject.GetComponent<UILabel>().text = questionLeftString;
        questionRightLabelObject.GetComponent<UILabel>().text = questionRightString;

        // set up answer labels
        option1String = option1String.Replace("/", ":");
        // Together with its neighbours, this turns any "/" separator into ":", e.g. "12/1" becomes
        // "12:1". The normalized option1String is what OnAnswerSubmitted compares against.
        option2String = option2String.Replace("/", ":");
        option3String = option3String.Replace("/", ":");
        option4String = option4String.Replace("/", ":");

        // Option i goes to position randomArrangementArray[i]. With {2, 0, 3, 1}, the correct
        // answer sits at position 2.
        optionScriptArray[0].SetUpOptionObject(option1String, optionPositionObjectArray[randomArrangementArray[0]]);
        optionScriptArray[1].SetUpOptionObject(option2String, optionPositionObjectArray[randomArrangementArray[1]]);
        optionScriptArray[2].SetUpOptionObject(option3String, optionPositionObjectArray[randomArrangementArray[2]]);
        optionScriptArray[3].SetUpOptionObject(option4String, optionPositionObjectArray[randomArrangementArray[3]]);

        // set up option measurement
        answerLeftLabelClass.text = questionLeftString;
        answerRightLabelClass.text = questionRightString;

        // The correct-answer panel shows the raw answer, without the "/" to ":" change applied to
        // the options.
        answerLabelClass.text = currentQuestionClass.answer;
    }

    /// <summary>
    /// Checks substrings in a fixed order, and each later match overrides earlier ones. So "km",
    /// "cm", "mℓ", "kg" and "gal" are checked after the shorter tokens they contain; "250mℓ" passes
    /// through "m" and "ℓ" and ends as "mℓ". Moving a longer unit above its shorter one would
    /// return the wrong unit. The result stays empty when nothing matches.
    /// </summary>
    private string ReturnMeasurementType(string in_optionString)
    {
        // An empty result reaches the default branch of SetUpMeasurementObject and gives null.
        string measurementType = string.Empty;

        if (in_optionString.Contains("m"))
        {
            measurementType = "m";
        }

        if (in_optionString.Contains("ℓ"))
        {
            measurementType = "ℓ";
        }

        if (in_optionString.Contains("q"))
        {
            measurementType = "q";
        }

        if (in_optionString.Contains("g"))
        {
            measurementType = "g";
        }

        if(in_optionString.Contains("yd"))
        {
            measurementType = "yd";
        }

        if (in_optionString.Contains("ft"))
        {
            measurementType = "ft";
        }

        if(in_optionString.Contains("in"))
        {
            measurementType = "in";
        }

        if (in_optionString.Contains("cm"))
        {
            measurementType = "cm";
        }

        if (in_optionString.Contains("km"))
        {
            measurementType = "km";
        }

        if (in_optionString.Contains("mℓ"))
        {
            measurementType = "mℓ";
        }

        if (in_optionString.Contains("pt"))
        {
            measurementType = "pt";
        }

        if (in_optionString.Contains("gal"))
        {
            measurementType = "gal";
        }

        if (in_optionString.Contains("kg"))
        {
            measurementType = "kg";
        }

        return measurementType;
    }

    /// <summary>
    /// Maps each token from ReturnMeasurementType to its scene object. Any other string logs and
    /// returns null.
    /// </summary>
    private GameObject SetUpMeasurementObject(string in_measurementTypeString)
    {
        GameObject returnObject = null;

        switch (in_measurementTypeString)
        {
            case "m":
                returnObject = mRulerObject;
                break;
            case "ℓ":
                returnObject = lPailObject;
                break;
            case "q":
                returnObject = qBottleObject;
                break;
            case "g":
                returnObject = gFeatherObject;
                break;
            case "yd":
                returnObject = ydYardstickObject;
                break;
            case "ft":
                returnObject = ftFootObject;
                break;
            case "in":
                returnObject = inRulerObject;
                break;
            case "cm":
                returnObject = cmRulerObject;
                break;
            case "km":
                returnObject = kmBoardObject;
                break;
            case "mℓ":
                returnObject = mlDropperObject;
                break;
            case "pt":
                returnObject = ptBottleObject;
                break;
            case "gal":
                returnObject = galBottleObject;
                break;
            case "kg":
                returnObject = kgWeighterObject;
                break;
            default:
                Debug.Log("error in set up measurement object");
                returnObject = null;
                break;
        }

        return returnObject;
    }

    /// <summary>
    /// Builds a random permutation of 0..3 by rejection: draw a slot and keep it only if it is not
    /// already used, until four distinct values are stored. For example, draws 2, 2, 0, 3, 0, 1
    /// give {2, 0, 3, 1}. The loop has no fixed number of draws.
    /// </summary>
    private void RandomizeOptionArrangement()
    {
        Debug.Log("randomize options arrangement");

        // reset array first
        randomArrangementArray = new int[4];

        // Filled with -1 because the default 0 would make slot 0 look taken and could never be
        // drawn.
        for(int i = 0; i < randomArrangementArray.Length; i++)
        {
            randomArrangementArray[i] = -1;
        }

        int count = 0;

        bool isSame = false;

        // random option possibile place
        do
        {
            isSame = false;

            // The int overload of Range excludes its upper bound, so the values are 0 to 3.
            int randomInt = UnityEngine.Random.Range(0, 4);

            for(int j = 0; j < randomArrangementArray.Length; j++)
            {
                if(randomInt == randomArrangementArray[j])
                {
                    isSame = true;
                    break;
                }
            }

            if(isSame == false)
            {
                // assign random value
                randomArrangementArray[count] = randomInt;
                count++;
            }
        }
        while (count < 4);
    }

    /// <summary>
    /// Returns the board to its pre-question state: empty answers, a new option order, hidden units
    /// with cleared references, the machine still at scale one, the belt and lights off, the
    /// particles stopped, and the cover closed.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        userOptionValue = string.Empty;

        // Only option slot 0, the correct answer's slot, has its colour tween switched off here.
        optionScriptArray[0].OnOffTweenColorAnimation(false);
        RandomizeOptionArrangement();

        OffAllMeasurementObjects();

        leftMeasurementObject = null;
        rightMeasurementObject = null;

        machineTScale.enabled = false;
        // The shake tween may have stopped mid-scale, so the machine's scale is set back directly.
        machineObject.transform.localScale = Vector3.one;

        OnOffMovingBeltAnimation(false);
        OnOffLightIndicatorObject(false, false);

        sparkingParticle.GetComponent<ParticleSystem>().Stop();
        sparkingParticle.SetActive(false);

        ashParticle.GetComponent<ParticleSystem>().Stop();
        ashParticle.SetActive(false);

        // reset black screen
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    /// <summary>
    /// Clears only the recorded answer string. The board and userOptionValue are left unchanged.
    /// </summary>
    private void ResetQuestion()
    {
        userAnswerString = string.Empty;
    }

    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
    }

    /// <summary>
    /// Hides all 14 output candidates, the dust included, so only objects chosen for the new
    /// question are activated later.
    /// </summary>
    private void OffAllMeasurementObjects()
    {
        gFeatherObject.SetActive(false);
        mlDropperObject.SetActive(false);
        lPailObject.SetActive(false);
        kgWeighterObject.SetActive(false);
        ftFootObject.SetActive(false);
        mRulerObject.SetActive(false);
        kmBoardObject.SetActive(false);
        ydYardstickObject.SetActive(false);
        inRulerObject.SetActive(false);
        cmRulerObject.SetActive(false);
        galBottleObject.SetActive(false);
        qBottleObject.SetActive(false);
        ptBottleObject.SetActive(false);
        failDustObject.SetActive(false);
    }

    /// <summary>
    /// The belt position tween and every gear rotation tween are switched together.
    /// </summary>
    private void OnOffMovingBeltAnimation(bool in_isOnOff)
    {
        beltTPosition.enabled = in_isOnOff;

        for (int i = 0; i < gearTRotationArray.Length; i++)
        {
            gearTRotationArray[i].enabled = in_isOnOff;
        }
    }

    /// <summary>
    /// Plays or stops every smoke particle system. The objects stay active either way.
    /// </summary>
    private void OnOffSmokeParticleObject(bool in_isOnOff)
    {
        if (in_isOnOff)
        {
            for (int i = 0; i < smokeParticleArray.Length; i++)
            {
                smokeParticleArray[i].GetComponent<ParticleSystem>().Play();
            }
        }
        else
        {
            for (int i = 0; i < smokeParticleArray.Length; i++)
            {
                smokeParticleArray[i].GetComponent<ParticleSystem>().Stop();
            }
        }
    }

    /// <summary>
    /// Turning on tweens every light over one second to green for correct or red for wrong. Turning
    /// off sets each sprite to white at once.
    /// </summary>
    private void OnOffLightIndicatorObject(bool in_isOnOff, bool in_isCorrect)
    {
        if (in_isOnOff)
        {
            for (int i = 0; i < lightIndicatorObjectArray.Length; i++)
            {
                if(in_isCorrect)
                {
                    TweenColor.Begin(lightIndicatorObjectArray[i], 1.0f, Color.green);
                }
                else
                {
                    TweenColor.Begin(lightIndicatorObjectArray[i], 1.0f, Color.red);
                }
            }
        }
        else
        {
            for (int i = 0; i < lightIndicatorObjectArray.Length; i++)
            {
                lightIndicatorObjectArray[i].GetComponent<UI2DSprite>().color = Color.white;
            }
        }
    }

    /// <summary>
    /// Normal mode parses the player's difficulty string, adaptive mode asks the manager, and any
    /// other mode uses 1.
    /// </summary>
    private int ReturnCurrentDifficulty()
    {
        if (GameSetting.IsNormalGameMode())
        {
            return int.Parse(GetPlayerCurrentDifficulty());
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
        }

        return 1;
    }

    /// <summary>
    /// At 0s the belt runs while the left object slides from off-screen to the entry point. At 1s
    /// the belt stops, the options come on screen and adaptive mode is told the question is ready.
    /// At 2s the hint animations start for the current difficulty.
    /// </summary>
    private IEnumerator StartLeftMeasurementObjectInAnimation()
    {
        OnOffMovingBeltAnimation(true);

        // It starts at x -1300 on the entry row, so the slide is horizontal only.
        leftMeasurementObject.transform.localPosition = new Vector3(-1300f, leftEntryPositionObject.transform.localPosition.y, 0f);
        leftMeasurementObject.SetActive(true);
        TweenPosition.Begin(leftMeasurementObject, 1f, leftEntryPositionObject.transform.localPosition);

        yield return new WaitForSeconds(1f);

        OnOffMovingBeltAnimation(false);

        // moving options for playing
        for (int i = 0; i < optionScriptArray.Length; i++)
        {
            optionScriptArray[i].PutOptionInScreen();
        }

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        yield return new WaitForSeconds(1f);

        // trun on pre-motion animation
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);
    }

    /// <summary>
    /// At 0s the machine shakes with smoke, sound and lights, and the left object shrinks into the
    /// centre while the output appears there. At 1s the output moves out to the output position. At
    /// 1.5s it scales to one over 0.5s. At 2s the shake, belt and smoke stop.
    /// </summary>
    private IEnumerator StartMachineProducingAnimation()
    {
        OnOffMovingBeltAnimation(true);
        OnOffSmokeParticleObject(true);

        machineTScale.enabled = true;

        sfxAudioSource.PlayOneShot(machineShakeAudio);
        // The light colour uses isCorrect as set by OnAnswerSubmitted before this coroutine
        // started.
        OnOffLightIndicatorObject(true, isCorrect);

        // minimize question
        TweenScale.Begin(leftMeasurementObject, 0.5f, new Vector3(0.1f, 0.1f, 0.1f));
        TweenPosition.Begin(leftMeasurementObject, 1f, new Vector3(0f, leftEntryPositionObject.transform.localPosition.y, 0f));

        rightMeasurementObject.transform.localPosition = new Vector3(0f, rightOutputPositionObject.transform.localPosition.y, 0f);
        rightMeasurementObject.SetActive(true);

        yield return new WaitForSeconds(1f);

        TweenPosition.Begin(rightMeasurementObject, 1f, rightOutputPositionObject.transform.localPosition);

        yield return new WaitForSeconds(0.5f);

        // normalize answerObject
        TweenScale.Begin(rightMeasurementObject, 0.5f, Vector3.one);

        yield return new WaitForSeconds(0.5f);

        machineTScale.enabled = false;

        OnOffMovingBeltAnimation(false);
        OnOffSmokeParticleObject(false);
    }

    /// <summary>
    /// Removes the cover for a tutorial question: 0.2s wait, a 0.3s shrink, then a 0.5s pause.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");

        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);

    }

    /// <summary>
    /// The tutorial submission only waits. It gives no feedback and records no answer.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Reveals the board after 0.1s, then starts the slide-in as a separate coroutine that this one
    /// does not wait for.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        yield return new WaitForSeconds(0.1f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);

        StartCoroutine(StartLeftMeasurementObjectInAnimation());
    }

    /// <summary>
    /// Main feedback and recording flow. After 0.3s the machine animation starts in parallel and
    /// the options leave the screen. A correct answer shows sparks and the win sound and counts it.
    /// A wrong answer shows ash and the lose sound, then the correct-answer panel for 3s. After a
    /// mode-dependent wait, the answer is stored, the cover closes and the progress bar updates.
    /// Normal mode then updates the score and goes on or ends.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        // The correct flag is set in a branch below, and question_id and answer are added just
        // before the record is stored.
        JsonAnswer userAnswer = new JsonAnswer();

        yield return new WaitForSeconds(0.3f);

        // measurement animation here
        StartCoroutine(StartMachineProducingAnimation());

        for (int i = 0; i < optionScriptArray.Length; i++)
        {
            optionScriptArray[i].PutOptionOutScreen();
        }

        if (isCorrect)
        {
            Debug.Log("show correct feedback");

            // 2.5s outlasts the 2s producing animation, so the sparks appear once the output
            // object is in place.
            yield return new WaitForSeconds(2.5f);

            sparkingParticle.SetActive(true);
            sparkingParticle.GetComponent<ParticleSystem>().Play();

            sfxAudioSource.PlayOneShot(shinnyAudio);

            yield return new WaitForSeconds(0.5f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);

            IncreaseUserCorrectCount();

            userAnswer.correct = "1";

            ShowCorrect();

            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            Debug.Log("show wrong feedback");
            yield return new WaitForSeconds(2.5f);

            ashParticle.SetActive(true);
            ashParticle.GetComponent<ParticleSystem>().Play();

            sfxAudioSource.PlayOneShot(failObjectAudio);

            yield return new WaitForSeconds(0.5f);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);

            userAnswer.correct = "0";

            ShowWrong();

            yield return new WaitForSeconds(1.5f);

            // Wrong answers show the panel whose label SetUpQuestionDetail filled with the
            // question's answer.
            answerDisplayScript.PlayCorrectPanelIn();

            yield return new WaitForSeconds(3f);

            answerDisplayScript.PlayCorrectPanelOut();
        }

        yield return new WaitForSeconds(0.1f);

        // In a mode that is neither normal nor adaptive, there is no extra wait here.
        if (GameSetting.IsNormalGameMode())
        {
            // for normal game, just do original one
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // wait until the feedback animation has finished
            do
            {
                // Yields one frame before the first check, then keeps waiting while the feedback
                // controller reports an animation.
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // create object for record
        userAnswer.question_id = currentQuestionClass.id;
        // The recorded answer is the chosen option's value.
        userAnswer.answer = userAnswerString;

        // add answer
        AddUserAnswerIntoList(userAnswer);

        // close black screen
        blackCoverSpriteObject.SetActive(true);
        // The cover grows back over 0.1s to hide the board before the next question is set up.
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);

        yield return new WaitForSeconds(0.3f);

        // Counts the answered real questions.
        ownQuestionIndex++;

        // Uses the same isCorrect, question id and answer that went into the record.
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        // normal game mode
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            // The score update runs to completion before the game-over check.
            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);

            // check game mode, kid game (game mode id = 1) or pro game (game mode id = 2)
            if(isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                // game over condition
                ResetUserCorrectCount();

                // In accuracy mode the first wrong answer resets the correct count and ends the
                // game. Otherwise NextQuestion continues. Adaptive mode stops here and leaves the
                // next step to AdaptiveLearningManager, whose callbacks were set in SetUpGame.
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
        Debug.Log("go to next tutorial step");
    }
}
