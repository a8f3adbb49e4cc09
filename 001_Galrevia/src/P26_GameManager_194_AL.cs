/*
 * Runs a shape-matching round: a customer pair walks in, a target shape appears as an icon or as a
 * localized name, and the player moves one or two matching options out of six into gift boxes
 * before submitting. Questions come from parsed JSON, or from a fixed five-item dummy list during
 * the tutorial. GetCurrentQuestion picks the item by game mode, and in adaptive learning mode by
 * the difficulty and index that AdaptiveLearningManager reports. InitializeQuestion first resets
 * the shared per-question state (selected options, box flags, random slot order, random
 * customers), then lays out options by difficulty and starts the intro coroutine. Option clicks
 * fill the selection list and the box slots, OnAnswerSubmitted grades them, and the submit
 * coroutine plays feedback, records the answer and either advances or ends the game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Galrevia.StringExtensions;

public class P26_GameManager_194_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Root of the server payload; the data property carries both the flat question list and the
    /// per-difficulty groups.
    /// </summary>
    public class JsonResponse_P194 : GameManager_ZapZapMath.JsonResponse { public ResponseData_P194 data { get; set; } }
    /// <summary>
    /// questions is read in normal game mode by the shared question index; all_questions is read in
    /// adaptive learning mode, grouped by difficulty.
    /// </summary>
    public class ResponseData_P194 : GameManager_ZapZapMath.ResponseData { public List<ResponseQuestion_P194> questions { get; set; } public List<ResponseQuestion_P194_Question> all_questions { get; set; } }
    /// <summary>
    /// difficulty is kept as a string: DeserializeObjectFromJson parses it with int.Parse, and
    /// GetQuestions compares it as exact text.
    /// </summary>
    public class ResponseQuestion_P194_Question { public string difficulty { get; set; } public List<ResponseQuestion_P194> questions { get; set; } }
    public class ResponseQuestion_P194 : GameManager_ZapZapMath.ResponseQuestion { }

    /// <summary>
    /// Set once by DeserializeObjectFromJson; every real-question lookup reads through it.
    /// </summary>
    private JsonResponse_P194 questionData;

    /// <summary>
    /// Replaced on each question by SetUpDummyQuestion or SetUpRealQuestion; its question string is
    /// the shape ID, and its id is sent with the recorded answer.
    /// </summary>
    private ResponseQuestion_P194 currentQuestionClass = new ResponseQuestion_P194();
    /// <summary>
    /// Rebuilt by GenerateDummyQuestions; in the tutorial it is indexed by GetCurrentQuestionIndex,
    /// so that index must stay below its five items.
    /// </summary>
    private List<ResponseQuestion_P194> dummyQuestionList;
    private ResponseQuestion_P194 dummyQuestion1 = new ResponseQuestion_P194();
    private ResponseQuestion_P194 dummyQuestion2 = new ResponseQuestion_P194();
    private ResponseQuestion_P194 dummyQuestion3 = new ResponseQuestion_P194();
    private ResponseQuestion_P194 dummyQuestion4 = new ResponseQuestion_P194();
    private ResponseQuestion_P194 dummyQuestion5 = new ResponseQuestion_P194();

    /// <summary>
    /// Set to true at the start of OnAnswerSubmitted and cleared by any failed check; the submit
    /// coroutine and the progress-bar update read it afterwards.
    /// </summary>
    public bool isCorrect = false;
    public int currentQuestionId;
    /// <summary>
    /// Reset to 0 in OnStart and incremented once per real answer, after the answer is recorded.
    /// </summary>
    private int ownQuestionIndex;

    /// <summary>
    /// Built at submit time as each chosen option's shape type, lower-cased and then passed through
    /// UppercaseFirst, with each name followed by ", "; it is cleared before every question, so one
    /// round's names never carry into the next.
    /// </summary>
    public string userAnswerString = "";
    public GameObject pauseMenuPanel;
    public GameObject submitButtonObject;

    public string questionShapeID;
    /// <summary>
    /// Either 1 or 2, set by ReturnRandomizeAmountOfAnswerOption. It caps how many options
    /// OnClickOption accepts, and it is the exact count a correct submission must have.
    /// </summary>
    public int totalAnswerNumber = 0;

    public GameObject questionLabelObject;
    public GameObject blackCoverSpriteObject;
    public GameObject questionPanel;

    /// <summary>
    /// A permutation of 0..5. Option script i is placed at
    /// initialOptionPosition[randomOptionArrangement[i]], so the answer scripts at indices 0 and 1
    /// land in random on-screen slots.
    /// </summary>
    public int[] randomOptionArrangement = new int[6];
    public GameObject[] optionObjectArray = new GameObject[6];
    /// <summary>
    /// Filled from optionObjectArray in OnStart. Indices below totalAnswerNumber are set up as
    /// answers and the rest as distractors.
    /// </summary>
    private P26_OptionScript_194_AL[] optionScriptArray = new P26_OptionScript_194_AL[6];

    /// <summary>
    /// Records which option went into box 0 and which into box 1, so that clicking a box returns
    /// exactly that option. The array is recreated before every question.
    /// </summary>
    private GameObject[] userAnswerOptionArray = new GameObject[2];
    /// <summary>
    /// The options chosen so far, in click order; this list is what gets graded and turned into
    /// userAnswerString.
    /// </summary>
    private List<GameObject> userAnswerOptionList = new List<GameObject>();

    public GameObject[] questionIconObjectArray = new GameObject[4];

    /// <summary>
    /// Random picks made before every question: childID indexes the 2 child scripts and parentID
    /// indexes the 4 parent scripts.
    /// </summary>
    private int childID;
    private int parentID;
    public GameObject[] childObjectArray = new GameObject[2];
    public GameObject[] parentObjectArray = new GameObject[4];
    public GameObject[] chosenGiftParentArray = new GameObject[2];
    public GameObject[] chosenGiftSpriteObjectArray = new GameObject[2];
    public GameObject[] chosenGiftTopObjectArray = new GameObject[2];
    public GameObject[] chosenGiftButtonArray = new GameObject[2];
    public GameObject[] chosenGiftParticleArray = new GameObject[2];

    public GameObject[] answerIconObjectArray = new GameObject[4];
    /// <summary>
    /// Slot 2 is used for the one-answer layout and slots 0 and 1 for the two-answer layout;
    /// answerOptionSpriteClassArray follows the same indexing.
    /// </summary>
    public UI2DSprite[] answerGiftSpriteClassArray = new UI2DSprite[3];
    public UI2DSprite[] answerOptionSpriteClassArray = new UI2DSprite[3];
    public CorrectAnswerDisplay answerDisplayScript;
    public UILabel answerQuestionLabelClass;

    public AudioClip cashierClingAudio;
    public AudioSource sfxAudioSource;

    private P26_CustomerScript_194_AL[] childScriptArray = new P26_CustomerScript_194_AL[2];
    private P26_CustomerScript_194_AL[] parentScriptArray = new P26_CustomerScript_194_AL[4];
    /// <summary>
    /// Captured in OnStart from the options' starting local positions; randomOptionArrangement
    /// indexes into it.
    /// </summary>
    private Vector3[] initialOptionPosition = new Vector3[6];
    private Vector3 initialGiftTopPosition;
    private Vector3 initialGiftSpritePosition;
    /// <summary>
    /// True while the matching box can take an option. A box is filled only while its flag is true,
    /// and the flag goes back to true when the player removes that box's option.
    /// </summary>
    private bool isBox1Empty;
    private bool isBox2Empty;
    private UI2DSprite[] chosenGiftSpriteClass = new UI2DSprite[2];

    public AudioClip[] customerRequestAudioArray = new AudioClip[3];
    public AudioClip[] customerHappyAudioArray = new AudioClip[3];
    public AudioClip[] customerAngryAudioArray = new AudioClip[3];

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;

    //Voice Over Number
    public NumberStatementVoiceOver numberStatementVO;
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    /// <summary>
    /// Parses the payload. In adaptive learning mode it also passes the data to the manager when
    /// the manager reports it is online, and reports how many questions each difficulty holds. For
    /// example, groups "1" with 10 questions and "2" with 8 questions give {1: 10, 2: 8}. int.Parse
    /// throws on a non-numeric difficulty, and Dictionary.Add throws if the same difficulty appears
    /// twice.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        this.questionData = JsonConvert.DeserializeObject<JsonResponse_P194>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline()) AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

            Dictionary<int, int> totalQuestionsForDifficulty = new Dictionary<int, int>();

            for (int i = 0, length = questionData.data.all_questions.Count; i < length; i++) totalQuestionsForDifficulty.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulty);
        }
    }

    /// <summary>
    /// Linear search for the first group whose difficulty string equals the argument exactly;
    /// returns null when no group matches. Callers pass int.ToString() output, so group labels must
    /// be written without padding, for example "1" and not "01".
    /// </summary>
    private List<ResponseQuestion_P194> GetQuestions(string difficulty)
    {
        for (int i = 0, length = this.questionData.data.all_questions.Count; i < length; i++)
        {
            if (this.questionData.data.all_questions[i].difficulty == difficulty) return this.questionData.data.all_questions[i].questions;
        }
        return null;
    }

    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return this.questionData.data;
    }

    /// <summary>
    /// The tutorial status always reads the dummy list. Outside the tutorial, useDummyData picks
    /// dummy or real data, and the real source depends on game mode. A non-tutorial status in
    /// neither mode falls through to the dummy list as well.
    /// </summary>
    protected ResponseQuestion_P194 GetCurrentQuestion()
    {
        if(this.GetCurrentGameStatus() != GameManager_ZapZapMath.GameStatus.TUTORIAL)
        {
            if(!this.useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return this.questionData.data.questions[this.GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    // In adaptive learning mode the shared question index is not used; the
                    // manager's difficulty and its index within that difficulty select the
                    // question.
                    int currentQuestionDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P194> questions = this.GetQuestions(currentQuestionDifficulty.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    // The manager's difficulty must exist in all_questions, and its index must be
                    // below that group's count.
                    return questions[currentQuestionIndex];
                }
            }
            else
            {
                return this.dummyQuestionList[this.GetCurrentQuestionIndex()];
            }
        }
        return this.dummyQuestionList[this.GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// One-time setup: caches start positions and component references, and prepares the dummy
    /// questions that the tutorial reads.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize(); //this is here instead of SetUpGame because a lot of scripts rely on playing voice overs upon initialization

        this.GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);

        this.isCorrect = false;
        // The question index is reset before currentQuestionId copies it, so the id starts at the
        // reset value.
        this.ResetCurrentQuestionIndex();
        this.currentQuestionId = this.GetCurrentQuestionIndex();

        // The rest positions are taken from box 0 only and reused for both boxes by
        // PutGiftIntoBoxAnimation and by the lid animation at submit time.
        this.initialGiftTopPosition = chosenGiftTopObjectArray[0].transform.localPosition;
        this.initialGiftSpritePosition = chosenGiftSpriteObjectArray[0].transform.localPosition;

        // optionObjectArray, initialOptionPosition and optionScriptArray are walked in parallel,
        // so all three must hold six entries.
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            initialOptionPosition[i] = optionObjectArray[i].transform.localPosition;
            optionScriptArray[i] = optionObjectArray[i].GetComponent<P26_OptionScript_194_AL>();
        }

        for (int i = 0; i < chosenGiftSpriteObjectArray.Length; i++)
        {
            chosenGiftSpriteClass[i] = chosenGiftSpriteObjectArray[i].GetComponent<UI2DSprite>();
        }

        for (int i = 0; i < childObjectArray.Length; i++ )
        {
            childScriptArray[i] = childObjectArray[i].GetComponent<P26_CustomerScript_194_AL>();
        }

        for (int i = 0; i < parentObjectArray.Length; i++)
        {
            parentScriptArray[i] = parentObjectArray[i].GetComponent<P26_CustomerScript_194_AL>();
        }

        this.OnOffButtons(false);
        this.ownQuestionIndex = 0;

        this.blackCoverSpriteObject.SetActive(true);
        this.blackCoverSpriteObject.transform.localScale = Vector3.one;

        GenerateDummyQuestions();

        Debug.Log("on start() now");

    }

    /// <summary>
    /// In adaptive learning mode, InitializeQuestion is registered as the manager's callback for
    /// both a new question and a replayed one.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {

    }

    protected override void OnGameStarted()
    {
        this.InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    /// <summary>
    /// The reset must run before setup, because the setup reads the slot permutation that the reset
    /// generates and overwrites the objects that the reset hides. A status other than TUTORIAL or
    /// GAME_STARTED only gets the reset.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());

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

    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        this.InitializeQuestion();
    }

    /// <summary>
    /// InitializeQuestion chooses its branch from the current status, so StartGame runs first.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        this.StartGame();
        this.InitializeQuestion();
    }

    /// <summary>
    /// Grades the current selection and then hands off to the submit coroutine for the current
    /// status. Input is locked first, so no option can be added or removed while grading runs.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        // Stops the tween that RunAnimationOfInitializingQuestion turned on once the options were
        // ready.
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        OnOffButtons(false);
        // The answer starts out correct, and each of the checks below can only turn it false.
        this.isCorrect = true;
        if (userAnswerOptionList.Count != 0)
        {
            foreach (GameObject optionObject in userAnswerOptionList)
            {
                string optionTypeName = optionObject.GetComponent<P26_OptionScript_194_AL>().currentShapeType.ToString();
                string lowCaseOptionTypeName = optionTypeName.ToLower();
                userAnswerString += lowCaseOptionTypeName.UppercaseFirst() + ", ";
            }
        }
        Debug.Log("check user answer: " + userAnswerString);

        // A wrong count fails the answer on its own. For example, with totalAnswerNumber 2 and
        // only one option chosen, isCorrect becomes false even if that option is a match.
        if (userAnswerOptionList.Count != totalAnswerNumber) //check if user picked correct amount of options
        {
            isCorrect = false;
        }
        else
        {
            // With the right count, every chosen option must be flagged isAnswer; a single
            // non-answer makes the whole submission wrong.
            foreach (GameObject optionObject in userAnswerOptionList) //then loop to check if those answers are correct
            {
                if(!optionObject.GetComponent<P26_OptionScript_194_AL>().isAnswer)
                {
                    isCorrect = false;
                }
            }
        }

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
        this.InitializeQuestion();
    }

    /// <summary>
    /// Builds five tutorial questions whose question strings are shape IDs, in the order the
    /// tutorial index walks them. The option layout reads ReturnCurrentDifficulty, not these
    /// difficulty fields. The same five objects are refilled on every call and added to a new list.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P194>();

        //dummy question 1
        dummyQuestion1.id = "1";
        dummyQuestion1.question = "R";
        dummyQuestion1.difficulty = "1";

        //dummy question 2
        dummyQuestion2.id = "2";
        dummyQuestion2.question = "C";
        dummyQuestion2.difficulty = "2";

        //dummy question 3
        dummyQuestion3.id = "3";
        dummyQuestion3.question = "T";
        dummyQuestion3.difficulty = "3";


        //dummy question 4
        dummyQuestion4.id = "4";
        dummyQuestion4.question = "S";
        dummyQuestion4.difficulty = "4";

        //dummy question 5
        dummyQuestion5.id = "5";
        dummyQuestion5.question = "R";
        dummyQuestion5.difficulty = "5";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// While the pause panel is scaled above 0.2 on x, the gift particles are stopped and hidden on
    /// every frame.
    /// </summary>
    void Update()
    {
        if(pauseMenuPanel.transform.localScale.x > 0.2f)
        {
            for (int i = 0; i < chosenGiftParticleArray.Length; i++)
            {
                chosenGiftParticleArray[i].GetComponent<ParticleSystem>().Stop();
                chosenGiftParticleArray[i].SetActive(false);
            }
        }
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        this.OnAnswerSubmitted();
    }

    /// <summary>
    /// Accepts a clicked option only while fewer than totalAnswerNumber are chosen. Box 0 is used
    /// first. Box 1 is used only in two-answer rounds and only when box 0 is taken. For example,
    /// with totalAnswerNumber 2 and box 0 empty after a removal, the next click refills box 0.
    /// </summary>
    public void OnClickOption(GameObject in_optionObject, Sprite in_optionSprite)
    {
        Debug.Log("current user answer count: " + userAnswerOptionList.Count + ", totalAnswer: " + totalAnswerNumber);
        if (userAnswerOptionList.Count < totalAnswerNumber)
        {
            Debug.Log("regiser new chosen option with index: " + userAnswerOptionList.Count);

            if (isBox1Empty)
            {
                StartCoroutine(PutGiftIntoBoxAnimation(0, in_optionSprite));
                userAnswerOptionArray[0] = in_optionObject;
                isBox1Empty = false;
            }
            else if (isBox2Empty && totalAnswerNumber == 2)
            {
                StartCoroutine(PutGiftIntoBoxAnimation(1, in_optionSprite));
                userAnswerOptionArray[1] = in_optionObject;
                isBox2Empty = false;
            }

            // Once accepted, the option is hidden and appended to the selection whichever box took
            // it.
            in_optionObject.GetComponent<P26_OptionScript_194_AL>().TurnOptionInvisible();
            userAnswerOptionList.Add(in_optionObject);
        }
        else
        {
            Debug.Log("you already chose maximum amount of answer!!");
        }
    }

    public void OnClickChosenOption1()
    {
        Debug.Log("remove chosen option 1");
        RemoveChosenOption(0);
    }

    public void OnClickChosenOption2()
    {
        Debug.Log("remove chosen option 2");
        RemoveChosenOption(1);
    }

    /// <summary>
    /// Takes a box's option back out of the selection. The null and Contains checks make a second
    /// click on an already emptied box do nothing, because the array slot keeps its old reference
    /// until the next reset.
    /// </summary>
    private void RemoveChosenOption(int in_index)
    {
        if (userAnswerOptionArray[in_index] != null && userAnswerOptionList.Contains(userAnswerOptionArray[in_index]))
        {
            userAnswerOptionList.Remove(userAnswerOptionArray[in_index]);
            // The option becomes selectable again, its box sprite is hidden, and the box flag
            // reopens so the next click can fill that box.
            userAnswerOptionArray[in_index].GetComponent<P26_OptionScript_194_AL>().ChangeToOption();
            chosenGiftSpriteObjectArray[in_index].SetActive(false); //HIDE SHAPE THAT GOT REMOVED

            if (in_index == 0) isBox1Empty = true;
            else if (in_index == 1) isBox2Empty = true;
        }
    }

    /// <summary>
    /// Order matters: the question display is set first, then the answer options, which also set
    /// totalAnswerNumber, and then the distractors, which start at the first index after the
    /// answers.
    /// </summary>
    private void SetUpOptionAccordingDifficulty(string in_difficulty)
    {
        SetUpQuestionDisplayMethod(in_difficulty);

        int totalAnswer = ReturnRandomizeAmountOfAnswerOption();
        Debug.Log("totalAnswer: " + totalAnswer);

        // The second argument sets how many distractor kinds can be drawn. Difficulty 1 draws only
        // plain non-answers. Difficulties 2 to 4 can also draw broken options, and at 3 and 4 two
        // of the three draws give broken, so broken comes up twice as often as plain. Difficulty 5
        // adds swirl.
        switch (in_difficulty)
        {
            case "1": RandomizeNotAnswerOptionType(totalAnswer, 1); break;
            case "2": RandomizeNotAnswerOptionType(totalAnswer, 2); break;
            case "3": RandomizeNotAnswerOptionType(totalAnswer, 3); break;
            case "4": RandomizeNotAnswerOptionType(totalAnswer, 3); break;
            case "5": RandomizeNotAnswerOptionType(totalAnswer, 4); break;
            default: Debug.Log("error in set up jewel option according difficulty"); break;
        }
    }

    /// <summary>
    /// Range(1, 3) on ints excludes 3, so the count is 1 or 2. Both boxes are hidden first, and
    /// then one or both are shown to match the count.
    /// </summary>
    private int ReturnRandomizeAmountOfAnswerOption()
    {
        int amount = UnityEngine.Random.Range(1, 3);
        chosenGiftParentArray[0].SetActive(false);
        chosenGiftParentArray[1].SetActive(false);

        if (amount == 1) // 1 ANSWER (ENABLE 1st chosen option only)
        {
            // Script 0 becomes the answer option, placed at the slot the permutation gives for
            // index 0.
            optionScriptArray[0].SetUpAnswerOption(initialOptionPosition[randomOptionArrangement[0]], questionShapeID); //SET FIRST CHARACTER
            totalAnswerNumber = 1;

            //ENABLE CHOSEN OPTION (1st only)
            chosenGiftParentArray[0].SetActive(true);

            //OPTION SPRITE
            answerGiftSpriteClassArray[2].gameObject.SetActive(true);
            answerOptionSpriteClassArray[2].sprite2D = optionScriptArray[0].ReturnOptionSprite();
            answerOptionSpriteClassArray[2].color = optionScriptArray[0].ReturnOptionSpriteColor();
            answerOptionSpriteClassArray[2].MakePixelPerfect();

            //GIFT SPRITE
            answerGiftSpriteClassArray[2].sprite2D = optionScriptArray[0].ReturnObjectSprite();
            answerGiftSpriteClassArray[2].MakePixelPerfect();
            // The gift sprite is doubled from its native size and then shown at 0.8 scale; for
            // example, a 50x40 sprite becomes 100x80 and appears at 80x64.
            int width = answerGiftSpriteClassArray[2].width * 2;
            int height = answerGiftSpriteClassArray[2].height * 2;
            answerGiftSpriteClassArray[2].width = width;
            answerGiftSpriteClassArray[2].height = height;
            answerGiftSpriteClassArray[2].gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        }
        else if (amount == 2) // 2 ANSWER (ENABLE BOTH CHOSEN OPTIONS)
        {
            optionScriptArray[0].SetUpAnswerOption(initialOptionPosition[randomOptionArrangement[0]], questionShapeID); //SET FIRST CHARACTER
            optionScriptArray[1].SetUpAnswerOption(initialOptionPosition[randomOptionArrangement[1]], questionShapeID); //SET SECOND CHARACTER
            totalAnswerNumber = 2;

            //ENABLE CHOSEN OPTION (1st + 2nd)
            chosenGiftParentArray[0].SetActive(true);
            chosenGiftParentArray[1].SetActive(true);

            //OPTION SPRITE
            answerGiftSpriteClassArray[0].gameObject.SetActive(true);
            answerOptionSpriteClassArray[0].sprite2D = optionScriptArray[0].ReturnOptionSprite();
            answerOptionSpriteClassArray[0].color = optionScriptArray[0].ReturnOptionSpriteColor();
            answerOptionSpriteClassArray[0].MakePixelPerfect();

            //GIFT SPRITE
            answerGiftSpriteClassArray[0].sprite2D = optionScriptArray[0].ReturnObjectSprite();
            answerGiftSpriteClassArray[0].MakePixelPerfect();
            int width = answerGiftSpriteClassArray[0].width * 2;
            int height = answerGiftSpriteClassArray[0].height * 2;
            answerGiftSpriteClassArray[0].width = width;
            answerGiftSpriteClassArray[0].height = height;
            answerGiftSpriteClassArray[0].gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1f);

            //OPTION SPRITE
            answerGiftSpriteClassArray[1].gameObject.SetActive(true);
            answerOptionSpriteClassArray[1].sprite2D = optionScriptArray[1].ReturnOptionSprite();
            answerOptionSpriteClassArray[1].color = optionScriptArray[1].ReturnOptionSpriteColor();
            answerOptionSpriteClassArray[1].MakePixelPerfect();

            //GIFT SPRITE
            answerGiftSpriteClassArray[1].sprite2D = optionScriptArray[1].ReturnObjectSprite();
            answerGiftSpriteClassArray[1].MakePixelPerfect();
            width = answerGiftSpriteClassArray[1].width * 2;
            height = answerGiftSpriteClassArray[1].height * 2;
            answerGiftSpriteClassArray[1].width = width;
            answerGiftSpriteClassArray[1].height = height;
            answerGiftSpriteClassArray[1].gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        }
  
        return totalAnswerNumber;
    }

    /// <summary>
    /// Sets up scripts from in_startCount to 5 as distractors, so the answer scripts below
    /// in_startCount are left alone. Range(1, 1 + in_typeAmount) gives 1..in_typeAmount; for
    /// example, in_typeAmount 4 gives a value from 1 to 4.
    /// </summary>
    private void RandomizeNotAnswerOptionType(int in_startCount, int in_typeAmount)
    {
        for (int i = in_startCount; i < optionObjectArray.Length; i++)
        {
            int notAnswerType = UnityEngine.Random.Range(1, 1+in_typeAmount); //determine if not answer will be normal type, or "broken" type
            if (notAnswerType == 1) optionScriptArray[i].SetUpNotAnswerOption(initialOptionPosition[randomOptionArrangement[i]], questionShapeID); //set up as not answer
            else if (notAnswerType == 2) optionScriptArray[i].SetUpBrokenLinesOption(initialOptionPosition[randomOptionArrangement[i]]); //set up as "broken" type
            else if (notAnswerType == 3) optionScriptArray[i].SetUpBrokenLinesOption(initialOptionPosition[randomOptionArrangement[i]]); //set up as "broken" type
            else if (notAnswerType == 4) optionScriptArray[i].SetUpSwirlOption(initialOptionPosition[randomOptionArrangement[i]]); //set up as "swirl" type
        }
    }

    /// <summary>
    /// Builds a random permutation of 0..5 by drawing values and dropping any already placed. The
    /// -1 fill never equals a drawn value, so unfilled slots never count as duplicates. For
    /// example, draws 3, 3, 0 fill [3, 0, -1, ...], with the second 3 discarded.
    /// </summary>
    private void RandomizeOptionArrangement()
    {
        Debug.Log("randomize option arrangement");

        bool isDuplicate = false;
        int filledCount = 0;
        int randomIndex = 0;

        //set default value first
        randomOptionArrangement = new int[6];
        for (int i = 0; i < 6; i++) randomOptionArrangement[i] = -1;

        do
        {
            isDuplicate = false;
            randomIndex = UnityEngine.Random.Range(0, 6); //randomize number from 0 - 5

            for (int i = 0; i < 6; ++i)
            {
                if (randomOptionArrangement[i] == randomIndex)
                {
                    isDuplicate = true;
                    break;
                }
            }

            if (isDuplicate == false)
            {
                randomOptionArrangement[filledCount] = randomIndex;
                filledCount++;
            }
        } while (filledCount < 6);
    }

    /// <summary>
    /// The answer-panel label is cleared first, so icon rounds do not show a previous round's name.
    /// Difficulties 1 to 3 show icons, and 4 and 5 show a localized name. Any other value leaves
    /// the icons and the label as they were.
    /// </summary>
    private void SetUpQuestionDisplayMethod(string in_difficulty)
    {
        answerQuestionLabelClass.text = string.Empty;
        if (in_difficulty == "1" || in_difficulty == "2" || in_difficulty == "3")
        {
            Debug.Log("set up question with icon: " + questionShapeID);
            OffAllQuestionIconObject();
            SetUpQuestionShapeIcon(questionShapeID);
            questionLabelObject.SetActive(false);
        }
        else if (in_difficulty == "4" || in_difficulty == "5")
        {
            Debug.Log("set up question with text");
            OffAllQuestionIconObject();
            SetUpQuestionShapeName(questionShapeID);
            questionLabelObject.SetActive(true);
        }
    }

    /// <summary>
    /// Turns on the matching icon in both the question and answer arrays: C at index 0, R at 1, S
    /// at 2 and T at 3. An unknown ID only logs, and all icons stay off because the caller hid them
    /// first.
    /// </summary>
    private void SetUpQuestionShapeIcon(string in_shapeID)
    {
        switch (in_shapeID)
        {
            case "C":
                questionIconObjectArray[0].SetActive(true);
                answerIconObjectArray[0].SetActive(true);
                break;
            case "R":
                questionIconObjectArray[1].SetActive(true);
                answerIconObjectArray[1].SetActive(true);
                break;
            case "S":
                questionIconObjectArray[2].SetActive(true);
                answerIconObjectArray[2].SetActive(true);
                break;
            case "T":
                questionIconObjectArray[3].SetActive(true);
                answerIconObjectArray[3].SetActive(true);
                break;
            default:
                Debug.Log("error in returning shape name in string: " + in_shapeID);
                break;
        }
    }

    /// <summary>
    /// Writes the same localized shape name to the question label and to the answer panel label.
    /// </summary>
    private void SetUpQuestionShapeName(string in_shapeID)
    {
        switch (in_shapeID)
        {
            case "C":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Circle");
                answerQuestionLabelClass.text = GameSetting.GetLocalizedString("Circle");
                break;
            case "R":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Rectangle");
                answerQuestionLabelClass.text = GameSetting.GetLocalizedString("Rectangle");
                break;
            case "S":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Square");
                answerQuestionLabelClass.text = GameSetting.GetLocalizedString("Square");
                break;
            case "T":
                questionLabelObject.GetComponent<UILabel>().text =  GameSetting.GetLocalizedString("Triangle");
                answerQuestionLabelClass.text = GameSetting.GetLocalizedString("Triangle");
                break;
            default:
                Debug.Log("error in returning shape name in string");
                break;
        }
    }

    /// <summary>
    /// useDummyData must be set before GetCurrentQuestion, because that flag chooses the data
    /// source.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        this.useDummyData = true;
        this.currentQuestionClass = this.GetCurrentQuestion();
        this.SetUpQuestionDetail();
    }

    private void SetUpRealQuestion()
    {
        this.useDummyData = false;
        this.currentQuestionClass = this.GetCurrentQuestion();
        this.SetUpQuestionDetail();
    }

    /// <summary>
    /// The question string becomes questionShapeID, which later calls read. Difficulty comes from
    /// the current mode, not from the question, and is turned into a string to match the "1".."5"
    /// cases.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("question shape ID: " + currentQuestionClass.question);
        questionShapeID = currentQuestionClass.question;
        SetUpOptionAccordingDifficulty(this.ReturnCurrentDifficulty().ToString());
    }

    /// <summary>
    /// Returns every per-question object to its starting state and locks input until the intro
    /// coroutine unlocks it.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;

        userAnswerOptionList.Clear();
        // A new array drops the previous round's box references, so RemoveChosenOption cannot pull
        // back an option from the last question.
        userAnswerOptionArray = new GameObject[2];
        RandomizeOptionArrangement();
        questionPanel.transform.localScale = Vector3.zero;
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].ResetOptionOutOfScreen();
            optionScriptArray[i].OnOffLabelParent(false);
        }

        for (int i = 0; i < answerGiftSpriteClassArray.Length; i++)
        {
            answerGiftSpriteClassArray[i].gameObject.SetActive(false);
        }

        for(int i = 0; i < chosenGiftParentArray.Length; i++)
        {
            chosenGiftParentArray[i].SetActive(false);
            chosenGiftSpriteObjectArray[i].transform.localScale = Vector3.zero;
            chosenGiftTopObjectArray[i].transform.localScale = Vector3.zero;
            // The gift lids are hidden above the boxes; on a correct answer the submit coroutine
            // scales them up and drops them back to initialGiftTopPosition.
            chosenGiftTopObjectArray[i].transform.localPosition = new Vector3(1f, 600f, 0f);
            chosenGiftParticleArray[i].GetComponent<ParticleSystem>().Stop();
            chosenGiftParticleArray[i].SetActive(false);
        }

        // Range excludes its upper bound, so the parent pick is 0..3 and the child pick is 0..1,
        // matching the array sizes.
        this.parentID = UnityEngine.Random.Range(0, 4);
        this.childID = UnityEngine.Random.Range(0, 2);
        this.ResetCustomers();
        this.isBox1Empty = true;
        this.isBox2Empty = true;
        this.blackCoverSpriteObject.SetActive(true);
        this.blackCoverSpriteObject.transform.localScale = Vector3.one;
        this.OnOffButtons(false);
    }

    /// <summary>
    /// Clears the selection and puts every option back on screen. The box sprites are hidden only
    /// for the first totalAnswerNumber boxes, and input is re-enabled.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        userAnswerOptionList.Clear();
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].PutOptionInScreen();
        }

        for (int i = 0; i < totalAnswerNumber; i++)
        {
            chosenGiftSpriteObjectArray[i].transform.localScale = Vector3.zero;
        }

        isBox1Empty = true;
        isBox2Empty = true;

        OnOffButtons(true);
    }

    private void ResetCustomers()
    {
        for (int i = 0; i < childScriptArray.Length; i++)
        {
            childScriptArray[i].ResetChild();
        }

        for (int i = 0; i < parentScriptArray.Length; i++)
        {
            parentScriptArray[i].ResetParent();
        }
    }

    /// <summary>
    /// Applies the same rule as OnAnswerSubmitted, with the count first and then every option
    /// flagged isAnswer, but stops at the first wrong option and returns the result without
    /// changing any state.
    /// </summary>
    private bool CheckIsAllChoosenOptionCorrect()
    {
        bool result = true;

        if (userAnswerOptionList.Count != totalAnswerNumber)
        {
            result = false;
            return result;
        }
        else
        {
            foreach (GameObject optionObject in userAnswerOptionList)
            {
                if (!optionObject.GetComponent<P26_OptionScript_194_AL>().isAnswer)
                {
                    result = false;
                    break;
                }
            }
        }

        return result;
    }

    private void OffAllQuestionIconObject()
    {
        for (int i = 0; i < questionIconObjectArray.Length; i++)
        {
            questionIconObjectArray[i].SetActive(false);
            answerIconObjectArray[i].SetActive(false);
        }
    }

    private void PutAllOptionsOnScreen()
    {
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].PutOptionInScreen();
        }
    }

    /// <summary>
    /// The submit button scales in over 0.1 seconds when enabled and disappears instantly when
    /// disabled; the box click colliders follow the flag.
    /// </summary>
    private void OnOffButtons(bool in_isOnOff)
    {
        if (in_isOnOff) TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
        else submitButtonObject.transform.localScale = Vector3.zero;

        for (int i = 0; i < chosenGiftButtonArray.Length; i++)
        {
            chosenGiftButtonArray[i].GetComponent<BoxCollider2D>().enabled = in_isOnOff;
        }

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].OnOffCollider(true);
        }
    }

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }

    /// <summary>
    /// Normal mode parses the player's difficulty string, so that string must be numeric. Adaptive
    /// learning mode asks the manager. In any other mode the difficulty is 1.
    /// </summary>
    private int ReturnCurrentDifficulty()
    {
        if (GameSetting.IsNormalGameMode()) return int.Parse(this.GetPlayerCurrentDifficulty());
        else if (GameSetting.IsAdaptiveLearningMode()) return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();

        return 1;
    }

    #region Animation
    /// <summary>
    /// Scales the chosen sprite to 1.5 times its native size, truncated to ints, so a 45x30 sprite
    /// becomes 67x45. It then pops the sprite in 250 units above its rest position over 0.3 seconds
    /// and drops it into the box over 0.5 seconds.
    /// </summary>
    IEnumerator PutGiftIntoBoxAnimation(int in_giftID, Sprite in_optionSprite)
    {
        chosenGiftSpriteObjectArray[in_giftID].transform.localScale = Vector3.zero;
        chosenGiftSpriteObjectArray[in_giftID].SetActive(true);
        chosenGiftSpriteClass[in_giftID].sprite2D = in_optionSprite;
        chosenGiftSpriteClass[in_giftID].MakePixelPerfect();
        float newWidth = chosenGiftSpriteClass[in_giftID].width * 1.5f;
        float newHeight = chosenGiftSpriteClass[in_giftID].height * 1.5f;
        chosenGiftSpriteClass[in_giftID].width = (int) newWidth;
        chosenGiftSpriteClass[in_giftID].height = (int) newHeight;
        chosenGiftSpriteObjectArray[in_giftID].transform.localPosition = new Vector3(initialGiftSpritePosition.x, initialGiftSpritePosition.y + 250f, 0f);
        TweenScale.Begin(chosenGiftSpriteObjectArray[in_giftID], 0.3f, Vector3.one);
        yield return new WaitForSeconds(0.3f);
        TweenPosition.Begin(chosenGiftSpriteObjectArray[in_giftID], 0.5f, initialGiftSpritePosition);

    }
    #endregion

    #region Coroutine
    /// <summary>
    /// The tutorial intro only removes the black cover; the customers, the panel and the options
    /// are not animated here.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        TweenScale.Begin(this.blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
    }

    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        yield return new WaitForSeconds(1f);
    }
    /// <summary>
    /// Intro sequence: uncover, customers walk in, question panel bounces in, options move on
    /// screen, and then input is enabled. Buttons unlock only after the options are in place, and
    /// the adaptive manager is told the question is ready only after that.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        TweenScale.Begin(this.blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));
        yield return new WaitForSeconds(0.5f);
        this.blackCoverSpriteObject.SetActive(false);

        childScriptArray[childID].StartChildWalkIn();
        parentScriptArray[parentID].StartParentWalkIn();
        yield return new WaitForSeconds(2.5f);

        TweenScale.Begin(questionPanel, 0.3f, Vector3.one).method = UITweener.Method.BounceIn;
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].PutOptionInScreen();
        }
        yield return new WaitForSeconds(0.5f);
        this.OnOffButtons(true);

        if (GameSetting.IsAdaptiveLearningMode()) AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();

        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
    }

    /// <summary>
    /// Plays feedback for the graded answer, records it and, in normal mode, moves on or ends the
    /// game.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");
        GameManager_ZapZapMath.JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer();

        this.OnOffButtons(false);
        if (this.isCorrect)
        {
            childScriptArray[childID].StartChildHappy();
            parentScriptArray[parentID].StartParentHappy();
            yield return new WaitForSeconds(1f);
            
            // Only the boxes used this round, up to totalAnswerNumber, get particles and a lid.
            for (int i = 0; i < totalAnswerNumber; i++)
            {
                chosenGiftParticleArray[i].SetActive(true);
                chosenGiftParticleArray[i].GetComponent<ParticleSystem>().Play();
                TweenScale.Begin(chosenGiftTopObjectArray[i], 0.3f, Vector3.one);
            }
            yield return new WaitForSeconds(0.7f);
            for (int i = 0; i < totalAnswerNumber; i++)
            {
                TweenPosition.Begin(chosenGiftTopObjectArray[i], 1f, initialGiftTopPosition).method = UITweener.Method.BounceIn;
            }       
            yield return new WaitForSeconds(1f);
            this.sfxAudioSource.PlayOneShot(this.cashierClingAudio);


            this.GetSoundManager().PlaySoundEffect(this.winningSoundClip, 1f); //this is to play sound effect
            // The correct count rises before the answer is recorded.
            this.IncreaseUserCorrectCount();
            userAnswer.correct = "1";
			this.ShowCorrect();
            yield return new WaitForSeconds(1.5f);
        }
        else
        {
            childScriptArray[childID].StartChildAngry();
            parentScriptArray[parentID].StartParentAngry();

            // On a wrong answer every option is revealed, marked with a red cross and made
            // unclickable, and the correct-answer panel is shown for 3 seconds.
            for (int i = 0; i < optionObjectArray.Length; i++)
            {
                this.optionScriptArray[i].TurnOptionVisible();
                this.optionScriptArray[i].TurnOnRedCross();
                this.optionScriptArray[i].OnOffCollider(false);
            }

            yield return new WaitForSeconds(1f);

            this.GetSoundManager().PlaySoundEffect(this.losingSoundClip, 1f); //this is to play sound effect
            userAnswer.correct = "0";
			this.ShowWrong();
			yield return new WaitForSeconds(1.5f);
			this.answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(3f);
			this.answerDisplayScript.PlayCorrectPanelOut();
		}

        yield return new WaitForSeconds(0.1f);

        // Normal mode waits a fixed 1.5 seconds. Adaptive learning mode checks once per frame
        // until the manager's feedback animation finishes.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        yield return new WaitForSeconds(0.1f);
        // The record pairs the current question's id with the built answer string; correct was set
        // to "1" or "0" in the branch above.
        userAnswer.question_id = this.currentQuestionClass.id;
        userAnswer.answer = userAnswerString;

        this.AddUserAnswerIntoList(userAnswer);

        // The cover scales back in over 0.1 seconds, and the 0.3-second wait lets it finish before
        // the progress bar and score update.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(this.blackCoverSpriteObject, 0.1f, Vector3.one);

        yield return new WaitForSeconds(0.3f);

        ownQuestionIndex++;
        this.UpdateCurrentQuestionInProgressBar(this.isCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode continues from here: the score updates, then a wrong answer in an
        // accuracy game resets the correct count and ends the game, and any other result moves to
        // the next question. In adaptive learning mode the coroutine ends here, and SetUpGame has
        // registered InitializeQuestion as the manager's callbacks.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return this.StartCoroutine(this.UpdateUserScore());

            yield return new WaitForSeconds(0.2f);
            if (!this.isCorrect && this.gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                this.ResetUserCorrectCount();
                this.EndGame();
            }
            else
            {
                this.NextQuestion();
            }
        }
    }

    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }
    #endregion
}
