/*
 * Runs one drag-and-drop ratio question at a time on an animated doll-making machine. A question
 * string such as "7G:9N" and three answer rows such as "14G:18N" are each split at ':' into left
 * and right values, which fill two columns of three conveyor objects; two of those objects become
 * drop slots. Six option objects carry the two correct values plus four random distractors, placed
 * through a shuffled permutation of six positions. On submit, four indicator lights are coloured
 * and a coroutine plays the machine sequence, records the answer and score, then calls
 * NextQuestion or EndGame. The tutorial uses five built-in questions and re-deals after a wrong
 * answer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Control path through the overrides: OnStart caches scene state; OnGameStarted or
/// ProceedToGameTutorial calls InitializeQuestion. That method resets the scene, loads a real or
/// built-in question, lays out one of the difficulty layouts and starts an intro coroutine. The
/// submit button leads to OnAnswerSubmitted, which scores the two slots and starts an outro
/// coroutine. In play mode that coroutine ends in NextQuestion or EndGame. RunNextQuestionAnimation
/// re-enters InitializeQuestion.
/// </summary>
public class P44_GameManager_231_New : GameManager_ZapZapMath
{
    /// <summary>
    /// Response wrapper for this game: `new` redeclares data with the P231 types, so deserializing
    /// into this class yields questions that carry the three answer option strings.
    /// </summary>
    public new class JsonResponse_P231 : JsonResponse
    {
        /// <summary>
        /// Hides the base data property with the typed one; GetQuestionResponseData returns this
        /// value as the base ResponseData.
        /// </summary>
        public new ResponseData_P231 data { get; set; }
    }

    public new class ResponseData_P231 : ResponseData
    {
        /// <summary>
        /// Indexed by GetCurrentQuestionIndex in GetCurrentQuestion when useDummyData is false, so
        /// it must hold an entry for every index the base class reaches.
        /// </summary>
        public List<ResponseQuestion_P231> questions { get; set; }
    }

    public new class ResponseQuestion_P231 : ResponseQuestion
    {
        /// <summary>
        /// Each option is expected in "left:right" form, for example "14G:18N". SetUpQuestionDetail
        /// splits it at ':' and reads parts [0] and [1], so a string without ':' makes that read
        /// throw.
        /// </summary>
        public string answer_option_1 { get; set; }
        public string answer_option_2 { get; set; }
        public string answer_option_3 { get; set; }
    }

    /// <summary>
    /// Filled by DeserializeObjectFromJson. It stays null until then, so GetQuestionResponseData
    /// and the real-question path of GetCurrentQuestion need the JSON to be deserialized first.
    /// </summary>
    private JsonResponse_P231 questionData;

    /// <summary>
    /// The question being shown. It is replaced in SetUpDummyQuestion or SetUpRealQuestion on every
    /// InitializeQuestion, and its id is written into the answer record at the end of
    /// RunAnimationOfSubmittingAnswer.
    /// </summary>
    private ResponseQuestion_P231 currentQuestionClass = new ResponseQuestion_P231();
    /// <summary>
    /// Built in GenerateDummyQuestions from the five fields below. The tutorial reads it through
    /// GetCurrentQuestion, so the current index must be 0 to 4 while useDummyData is true.
    /// </summary>
    private List<ResponseQuestion_P231> dummyQuestionList;

    private ResponseQuestion_P231 dummyQuestion1 = new ResponseQuestion_P231();
    private ResponseQuestion_P231 dummyQuestion2 = new ResponseQuestion_P231();
    private ResponseQuestion_P231 dummyQuestion3 = new ResponseQuestion_P231();
    private ResponseQuestion_P231 dummyQuestion4 = new ResponseQuestion_P231();
    private ResponseQuestion_P231 dummyQuestion5 = new ResponseQuestion_P231();

    /// <summary>
    /// Tutorial panels. Index 0 is the instruction step and index 1 is the step with the continue
    /// button, so the list needs at least two entries.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    private int tutorialIndex;

    //local ui label
    public UILabel storyLabelClass;
    /// <summary>
    /// Set once in OnStart to the localized correct-answer feedback, so the continue step always
    /// shows that text.
    /// </summary>
    public UILabel continueGameLabelClass;

    //tutorial ui label
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    /// <summary>
    /// The four strings below are passed through GameSetting.GetLocalizedString every time they are
    /// shown, never assigned to labels directly.
    /// </summary>
    private string storyTextArray = "We are making dolls for children.";
    private string tutorialText1 = "Read the question, then drag the answers to the correct places.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    //state
    public bool isInteractiveTutorial;
    /// <summary>
    /// Result of the last submission: set in OnAnswerSubmitted from the two slot scripts. Both
    /// submit coroutines read it after their first waits.
    /// </summary>
    public bool isCorrect;

    //question index
    public int currentQuestionId;

    //user answer
    public string userAnswerString;

    //submit button
    public GameObject submitButtonObject;

    //question object
    public GameObject questionObject1;
    public GameObject questionObject2;
    /// <summary>
    /// Row-indexed conveyor objects; index 0 is the top row. Each must have a
    /// P44_QuestionSlotScript, because every layout calls SetUpQuestionObject231 or
    /// SetUpOptionSlot231 on these objects.
    /// </summary>
    public GameObject[] leftSlotObjectArray = new GameObject[3];
    public GameObject[] rightSlotObjectArray = new GameObject[3];
    /// <summary>
    /// Scene-layout positions captured in OnStart. The move-in tween sends each row back to these,
    /// and the move-out tween keeps their x values while dropping y to -70.
    /// </summary>
    private Vector3 initialQuestionObjectLeft1Position;
    private Vector3 initialQuestionObjectLeft2Position;
    private Vector3 initialQuestionObjectLeft3Position;
    private Vector3 initialQuestionObjectRight1Position;
    private Vector3 initialQuestionObjectRight2Position;
    private Vector3 initialQuestionObjectRight3Position;

    /// <summary>
    /// The two objects acting as drop slots for the current question. SetUpQuestionSlot reassigns
    /// them each time. OnAnswerSubmitted and the move-in coroutine read them, and lights 0–1 report
    /// slot1 while lights 2–3 report slot2.
    /// </summary>
    public GameObject slot1Object;
    public GameObject slot2Object;

    /// <summary>
    /// Raw question text, e.g. "7G:9N", which SetUpQuestionDetail splits into questionLeftString
    /// "7G" and questionRightString "9N".
    /// </summary>
    public string questionString;
    public string optionStringRow1;
    public string optionStringRow2;
    public string optionStringRow3;

    public string questionLeftString;
    public string questionRightString;

    /// <summary>
    /// Left halves of the three answer rows. From the first built-in question: "14G", "21G", "35G"
    /// for rows 1 to 3.
    /// </summary>
    public string slotLeft1String;
    public string slotLeft2String;
    public string slotLeft3String;

    /// <summary>
    /// Right halves of the three answer rows, for example "18N", "27N", "45N". The difficulty
    /// layouts may show a right half in a left object and the reverse.
    /// </summary>
    public string slotRight1String;
    public string slotRight2String;
    public string slotRight3String;

    //option objects
    public GameObject[] optionObjectArray = new GameObject[6];

    /// <summary>
    /// Six fixed screen spots for the options. Option i is placed at
    /// optionPositionObjectArray[randomArrangementArray[i]], so no two options share a spot.
    /// </summary>
    public GameObject[] optionPositionObjectArray = new GameObject[6];

    /// <summary>
    /// A permutation of 0–5 rebuilt by RandomizeOptionArrangement before every question, e.g.
    /// {3,0,5,1,4,2} puts option 0 at spot 3.
    /// </summary>
    public int[] randomArrangementArray = new int[6];
    /// <summary>
    /// Layout selector drawn per question: 0–2 for difficulties 1 and 2, and 0–5 for difficulties 3
    /// to 5.
    /// </summary>
    public int randomPairSlotID;

    /// <summary>
    /// Parent of the options. It is parked at y -1300 off screen, slides to -760 and settles at
    /// -780 during the move-in, and returns to -1300 on submit.
    /// </summary>
    public GameObject optionObjectPositionArea;

    //belt object
    public GameObject leftRowBeltObject;
    public GameObject rightRowBeltObject;
    public GameObject bottomRowBeltObject1;
    public GameObject bottomRowBeltObject2;
    public GameObject bottomRowBeltObject3;

    //machine object
    public GameObject machineBottomPartObject;
    public GameObject leftDoorObject;
    public GameObject rightDoorObject;

    //indicator
    public GameObject[] lightIndicatorObjectArray = new GameObject[4];
    public GameObject lightGlow;

    //doll object
    public GameObject[] dollObjectArray = new GameObject[5];
    /// <summary>
    /// Fixed length five: filled from dollObjectArray in OnStart and indexed with Random.Range(0,
    /// 5) in the submit coroutine. The inspector array must therefore hold exactly five dolls, each
    /// with a P44_DollScript.
    /// </summary>
    private P44_DollScript[] dollScriptArray = new P44_DollScript[5];

    //black cover
    public GameObject blackCoverSpriteObject;

    //sound
    public AudioClip machineShakeAudio;
    public AudioClip doorOpenAudio;
    public AudioSource sfxAudioSource;

    //tutorial highlight
    public List<GameObject> tutorialHighlightList = new List<GameObject>();

    /// <summary>
    /// Parses the full response into questionData. Json.NET throws on malformed JSON, and
    /// questionData is left as it was in that case.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P231>(jsonString);
    }

    /// <summary>
    /// Gives the base class the parsed data. It dereferences questionData, so it needs
    /// DeserializeObjectFromJson to have run.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the question for the current index from the built-in list or the parsed data,
    /// depending on useDummyData. SetUpDummyQuestion and SetUpRealQuestion set that flag just
    /// before calling here. Either list indexer throws if the index is past its end.
    /// </summary>
    protected ResponseQuestion_P231 GetCurrentQuestion()
    {
        if (useDummyData == false)
        {
            return questionData.data.questions[GetCurrentQuestionIndex()];
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
    }

    /// <summary>
    /// One-time scene setup: music, flags, the question index, cached positions and doll scripts,
    /// localized labels, a covered screen and the built-in question list. It hides tutorial objects
    /// and the submit button, so nothing is clickable until a question intro finishes.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;
        isCorrect = false;

        // The index is reset before it is copied to currentQuestionId, so the copy holds the
        // starting index.
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        // Must run before ResetObjectsBeforeQuestion moves the rows to y 800. Captured later,
        // these values would be the parked positions, and the move-in tween would leave the rows
        // above the machine.
        initialQuestionObjectLeft1Position = leftSlotObjectArray[0].transform.localPosition;
        initialQuestionObjectLeft2Position = leftSlotObjectArray[1].transform.localPosition;
        initialQuestionObjectLeft3Position = leftSlotObjectArray[2].transform.localPosition;

        initialQuestionObjectRight1Position = rightSlotObjectArray[0].transform.localPosition;
        initialQuestionObjectRight2Position = rightSlotObjectArray[1].transform.localPosition;
        initialQuestionObjectRight3Position = rightSlotObjectArray[2].transform.localPosition;

        // Belt sprite animations start still. The move-in, move-out and bottom-belt coroutines
        // switch them on only while objects travel.
        leftRowBeltObject.GetComponent<UI2DSpriteAnimation>().enabled = false;
        rightRowBeltObject.GetComponent<UI2DSpriteAnimation>().enabled = false;

        bottomRowBeltObject1.GetComponent<UI2DSpriteAnimation>().enabled = false;
        bottomRowBeltObject2.GetComponent<UI2DSpriteAnimation>().enabled = false;
        bottomRowBeltObject3.GetComponent<UI2DSpriteAnimation>().enabled = false;

        // Caches each doll's script so the reset and submit code do not look it up again. The loop
        // runs to dollObjectArray.Length but writes into a fixed five-slot array.
        for (int i = 0; i < dollObjectArray.Length; i++)
        {
            dollScriptArray[i] = dollObjectArray[i].GetComponent<P44_DollScript>();
        }

        storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);
        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);

        // Scale one and active means the screen starts covered. The intro coroutine shrinks the
        // cover only after the question is dealt, so layout changes are not seen.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // Builds the five built-in questions here, so they exist before the first tutorial
        // InitializeQuestion reads them.
        GenerateDummyQuestions();

        OffAllInteractiveTutorialObjects();

        // The submit button stays hidden until RunAnimationOfInitializingQuestion or the tutorial
        // intro turns it on.
        OnOffButtons(false);
        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {
    }

    protected override void OnJsonDataDeserialized()
    {
    }

    /// <summary>
    /// Entry point for real play: InitializeQuestion sees GAME_STARTED and uses the parsed
    /// questions.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Order matters here. The reset reshuffles randomArrangementArray, which the difficulty
    /// layouts then use to place options, and the intro coroutine expects slot1Object and
    /// slot2Object to be set by that layout. With any status other than the two handled, only the
    /// reset runs and the cover stays on.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());

        ResetObjectsBeforeQuestion();

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            // Switches GetCurrentQuestion to the built-in list before the question is read.
            isInteractiveTutorial = true;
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
    /// The tutorial starts through the same InitializeQuestion path; the TUTORIAL status routes it
    /// to the built-in question and the tutorial intro.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");

        InitializeQuestion();
    }

    /// <summary>
    /// Leaves the tutorial for real play through the base StartGame.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");

        StartGame();
    }

    /// <summary>
    /// Scores a submission from the two current slots: it shows what was dropped, builds the answer
    /// string, colours the lights by which slots are right, and hands off to the play or tutorial
    /// coroutine.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        // Hides submit straight away, so another press cannot start a second set of coroutines
        // while this submission animates.
        OnOffButtons(false);
        isCorrect = true;

        // Every option, placed or not, is sent off screen before the result shows.
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionObjectArray[i].GetComponent<P44_OptionScript>().PutOptionOutScreen();
        }

        // Concatenates the stored value and sprite type, e.g. "14" + "G" gives "14G". A slot
        // emptied by PutOptionOutSlot gives "0" plus an empty type, so "0".
        string slot1AnswerStr = slot1Object.GetComponent<P44_QuestionSlotScript>().userInputValue + slot1Object.GetComponent<P44_QuestionSlotScript>().userSpriteType;
        string slot2AnswerStr = slot2Object.GetComponent<P44_QuestionSlotScript>().userInputValue + slot2Object.GetComponent<P44_QuestionSlotScript>().userSpriteType;

        // Only a slot that received an option is redrawn as a question object with the dropped
        // value. An empty slot keeps its slot look.
        if (slot1Object.GetComponent<P44_QuestionSlotScript>().isFilled == true)
        {
            slot1Object.GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slot1AnswerStr);
        }

        if (slot2Object.GetComponent<P44_QuestionSlotScript>().isFilled == true)
        {
            slot2Object.GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slot2AnswerStr);
        }

        // Recorded answer in "slot1, slot2" form, e.g. "14G, 18N"; RunAnimationOfSubmittingAnswer
        // stores it with the question id.
        string userAnswerStr = slot1AnswerStr + ", " + slot2AnswerStr;
        userAnswerString = userAnswerStr;

        // The four branches cover every true/false pair of the two slot results. Only the first
        // sets isCorrect true; lights 0–1 follow slot1 and lights 2–3 follow slot2, each tweening
        // colour over one second.
        if (slot1Object.GetComponent<P44_QuestionSlotScript>().isCorrect == true && slot2Object.GetComponent<P44_QuestionSlotScript>().isCorrect == true)
        {
            Debug.Log("correct");
            isCorrect = true;
            for (int i = 0; i < lightIndicatorObjectArray.Length; i++)
            {
                TweenColor.Begin(lightIndicatorObjectArray[i], 1f, Color.green);
            }
        }
        else if (slot1Object.GetComponent<P44_QuestionSlotScript>().isCorrect == false && slot2Object.GetComponent<P44_QuestionSlotScript>().isCorrect == false)
        {
            Debug.Log("both wrong");
            isCorrect = false;
            for (int i = 0; i < lightIndicatorObjectArray.Length; i++)
            {
                TweenColor.Begin(lightIndicatorObjectArray[i], 1f, Color.red);
            }
        }
        else if (slot1Object.GetComponent<P44_QuestionSlotScript>().isCorrect == false && slot2Object.GetComponent<P44_QuestionSlotScript>().isCorrect == true)
        {
            Debug.Log("slot 1 wrong but slot 2 correct");
            isCorrect = false;
            TweenColor.Begin(lightIndicatorObjectArray[0], 1f, Color.red);
            TweenColor.Begin(lightIndicatorObjectArray[1], 1f, Color.red);
            TweenColor.Begin(lightIndicatorObjectArray[2], 1f, Color.green);
            TweenColor.Begin(lightIndicatorObjectArray[3], 1f, Color.green);
        }
        else if (slot1Object.GetComponent<P44_QuestionSlotScript>().isCorrect == true && slot2Object.GetComponent<P44_QuestionSlotScript>().isCorrect == false)
        {
            Debug.Log("slot 1 correct but slot 2 wrong");
            isCorrect = false;
            TweenColor.Begin(lightIndicatorObjectArray[0], 1f, Color.green);
            TweenColor.Begin(lightIndicatorObjectArray[1], 1f, Color.green);
            TweenColor.Begin(lightIndicatorObjectArray[2], 1f, Color.red);
            TweenColor.Begin(lightIndicatorObjectArray[3], 1f, Color.red);
        }

        Debug.Log("check user answer: " + userAnswerStr);

        // Play mode goes to the full machine sequence with scoring. The tutorial goes to a short
        // feedback coroutine that records nothing.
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
    /// The scene reset, reshuffle and cover handling all happen inside InitializeQuestion, so no
    /// separate transition is played here.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Rebuilds the list from the same five field objects on each call. Each row is the question
    /// pair scaled by whole numbers; for "7G:9N" the rows are ×2, ×3 and ×5. The difficulty strings
    /// "1" to "5" make each built-in question use a different layout.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P231>();

        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "7G:9N";
        dummyQuestion1.answer_option_1 = "14G:18N";
        dummyQuestion1.answer_option_2 = "21G:27N";
        dummyQuestion1.answer_option_3 = "35G:45N";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "8G:1N";
        dummyQuestion2.answer_option_1 = "24G:3N";
        dummyQuestion2.answer_option_2 = "32G:4N";
        dummyQuestion2.answer_option_3 = "40G:5N";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "3G:8N";
        dummyQuestion3.answer_option_1 = "6G:16N";
        dummyQuestion3.answer_option_2 = "12G:32N";
        dummyQuestion3.answer_option_3 = "15G:40N";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "7G:4N";
        dummyQuestion4.answer_option_1 = "42G:24N";
        dummyQuestion4.answer_option_2 = "49G:28N";
        dummyQuestion4.answer_option_3 = "56G:32N";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "1G:5N";
        dummyQuestion5.answer_option_1 = "6G:30N";
        dummyQuestion5.answer_option_2 = "8G:40N";
        dummyQuestion5.answer_option_3 = "9G:45N";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    // Update is called once per frame
    private void Update()
    {
    }

    /// <summary>
    /// Acts only while tutorial step 0 is visible: it moves to step 1, hides the tap area and shows
    /// the submit button. Taps at other times do nothing.
    /// </summary>
    public void OnClickTapAnywhereContainer()
    {
        if (tutorialStepObjectList[0].activeSelf == true)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText1);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);
            OnOffButtons(true);
        }
    }

    /// <summary>
    /// Hides all tutorial UI first, so no tutorial panel or highlight stays on top when real play
    /// starts.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();
        ProceedToPlayingGame();
    }

    /// <summary>
    /// The button's handler; all scoring is in OnAnswerSubmitted.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    /// <summary>
    /// ResetQuestion clears only the recorded answer string; slot contents, option positions and
    /// colliders are left as they are.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    //-----------------------
    public void PutOptionInSlotAndCheckIsCorrect(GameObject in_optionObject, GameObject in_slotObject)
    {
        // A drop is right only when both the numeric value and the sprite type match the slot's
        // expected ones: option "14"/"G" on a slot expecting "14"/"G" is right, and "14"/"N" is
        // wrong.
        if (in_optionObject.GetComponent<P44_OptionScript>().optionValue == in_slotObject.GetComponent<P44_QuestionSlotScript>().optionValue
            && in_optionObject.GetComponent<P44_OptionScript>().optionSpriteType == in_slotObject.GetComponent<P44_QuestionSlotScript>().optionSpriteType)
        {
            in_slotObject.GetComponent<P44_QuestionSlotScript>().isCorrect = true;
        }
        else
        {
            in_slotObject.GetComponent<P44_QuestionSlotScript>().isCorrect = false;
        }

        // Records what was dropped, whether right or wrong. OnAnswerSubmitted builds the answer
        // string from these two fields and reads isFilled and isCorrect.
        in_slotObject.GetComponent<P44_QuestionSlotScript>().userInputValue = in_optionObject.GetComponent<P44_OptionScript>().optionValue;
        in_slotObject.GetComponent<P44_QuestionSlotScript>().userSpriteType = in_optionObject.GetComponent<P44_OptionScript>().optionSpriteType;
        in_slotObject.GetComponent<P44_QuestionSlotScript>().isFilled = true;
        // Turns the slot's collider off, so it cannot take a second option until PutOptionOutSlot
        // turns it back on.
        in_slotObject.GetComponent<P44_QuestionSlotScript>().OnOffCollider(false);
        Debug.Log("check is correct, slot answer value: " + in_slotObject.GetComponent<P44_QuestionSlotScript>().optionValue + ", slot answer sprite type:" + in_slotObject.GetComponent<P44_QuestionSlotScript>().optionSpriteType + "," + in_slotObject.GetComponent<P44_QuestionSlotScript>().isCorrect);
    }

    public void PutOptionOutSlot(GameObject in_optionObject, GameObject in_slotObject)
    {
        // Undoes PutOptionInSlotAndCheckIsCorrect: value "0", an empty type, not filled, not
        // correct, and the collider back on, so the slot can take another option.
        in_slotObject.GetComponent<P44_QuestionSlotScript>().userInputValue = "0";
        in_slotObject.GetComponent<P44_QuestionSlotScript>().userSpriteType = string.Empty;
        in_slotObject.GetComponent<P44_QuestionSlotScript>().isFilled = false;
        in_slotObject.GetComponent<P44_QuestionSlotScript>().isCorrect = false;
        in_slotObject.GetComponent<P44_QuestionSlotScript>().OnOffCollider(true);
    }

    /// <summary>
    /// Left column shows all three left halves; on the right, one row shows its value and the other
    /// two become the drop slots. For randomPairSlotID 1, row 2's right value stays visible and
    /// rows 1 and 3 expect slotRight1String and slotRight3String.
    /// </summary>
    private void SetUpDifficulty1()
    {
        Debug.Log("Set up difficulty 1");
        leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
        leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
        leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);

        // Unity's integer Random.Range excludes the maximum, so this yields 0, 1 or 2, one per
        // case below.
        randomPairSlotID = UnityEngine.Random.Range(0, 3);

        Debug.Log("random pair slot id:" + randomPairSlotID);

        switch (randomPairSlotID)
        {
            case 0:
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);
                SetUpQuestionSlot(slotRight1String, slotRight2String, rightSlotObjectArray[0], rightSlotObjectArray[1]);
                break;

            case 1:
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                SetUpQuestionSlot(slotRight1String, slotRight3String, rightSlotObjectArray[0], rightSlotObjectArray[2]);
                break;

            case 2:
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                SetUpQuestionSlot(slotRight2String, slotRight3String, rightSlotObjectArray[1], rightSlotObjectArray[2]);
                break;

            default:
                Debug.Log("error in set up difficulty 1");
                break;
        }

        // Distractors for options 2–5: values 1–9 times multipliers 2–5, so from 2 to 45, e.g. 7 ×
        // 4 → "28G" or "28N".
        RandomizeOptionValueAndSpriteType(2, 6);
    }

    /// <summary>
    /// Mirror of difficulty 1: the right column is fully shown and two rows of the left column
    /// become slots, chosen by randomPairSlotID in the same way.
    /// </summary>
    private void SetUpDifficulty2()
    {
        Debug.Log("Set up difficulty 2");
        rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
        rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
        rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);

        randomPairSlotID = UnityEngine.Random.Range(0, 3);

        Debug.Log("random pair slot id:" + randomPairSlotID);

        switch (randomPairSlotID)
        {
            case 0:
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);
                SetUpQuestionSlot(slotLeft1String, slotLeft2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                break;

            case 1:
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                SetUpQuestionSlot(slotLeft1String, slotLeft3String, leftSlotObjectArray[0], leftSlotObjectArray[2]);
                break;

            case 2:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                SetUpQuestionSlot(slotLeft2String, slotLeft3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                break;

            default:
                Debug.Log("error in set up difficulty 2");
                break;
        }

        RandomizeOptionValueAndSpriteType(2, 6);
    }

    /// <summary>
    /// The two columns are first filled with some rows' halves swapped between left and right, then
    /// two objects of the right column become slots. In case 0, for example, row 2 shows
    /// slotRight2String on the left and slotLeft2String on the right.
    /// </summary>
    private void SetUpDifficulty3()
    {
        Debug.Log("Set up difficulty 3");

        randomPairSlotID = UnityEngine.Random.Range(0, 6);
        // Picks which two of the three right-column objects become slots: rows 1–2, 1–3 or 2–3.
        int randomSlotType = UnityEngine.Random.Range(0, 3);

        Debug.Log("random pair slot id:" + randomPairSlotID);

        switch (randomPairSlotID)
        {
            case 0:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);

                // Each slot expects the string that was just drawn on it. Here, right[0] was given
                // slotRight1String and right[1] was given slotLeft2String.
                if (randomSlotType == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft2String, rightSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomSlotType == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight3String, rightSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight3String, rightSlotObjectArray[1], rightSlotObjectArray[2]);
                }

                break;

            case 1:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);

                if (randomSlotType == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight2String, rightSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomSlotType == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft3String, rightSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, rightSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                break;

            case 2:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);

                if (randomSlotType == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft2String, rightSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomSlotType == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, rightSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft3String, rightSlotObjectArray[1], rightSlotObjectArray[2]);
                }

                break;

            case 3:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);

                if (randomSlotType == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight2String, rightSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomSlotType == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight3String, rightSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight3String, rightSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                break;

            case 4:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);

                if (randomSlotType == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight2String, rightSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomSlotType == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, rightSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, rightSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                break;

            case 5:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);

                if (randomSlotType == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft2String, rightSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomSlotType == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight3String, rightSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight3String, rightSlotObjectArray[1], rightSlotObjectArray[2]);
                }

                break;

            default:
                Debug.Log("error in set up difficulty 3");
                break;
        }

        RandomizeOptionValueAndSpriteType(2, 6);
    }

    /// <summary>
    /// Same six swapped layouts as difficulty 3, but the two slots are taken from the left column,
    /// and distractors come from a larger range.
    /// </summary>
    private void SetUpDifficulty4()
    {
        Debug.Log("Set up difficulty 4");

        randomPairSlotID = UnityEngine.Random.Range(0, 6);
        int randomSlotType = UnityEngine.Random.Range(0, 3);

        Debug.Log("random pair slot id:" + randomPairSlotID);

        switch (randomPairSlotID)
        {
            case 0:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);

                if (randomSlotType == 0)
                {
                    // As in difficulty 3, each slot expects what its object was just given:
                    // left[0] holds slotLeft1String and left[1] holds slotRight2String in case 0.
                    SetUpQuestionSlot(slotLeft1String, slotRight2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (randomSlotType == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft3String, leftSlotObjectArray[0], leftSlotObjectArray[2]);
                }
                else if (randomSlotType == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }

                break;

            case 1:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);

                if (randomSlotType == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (randomSlotType == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight3String, leftSlotObjectArray[0], leftSlotObjectArray[2]);
                }
                else if (randomSlotType == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }
                break;

            case 2:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);

                if (randomSlotType == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (randomSlotType == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight3String, leftSlotObjectArray[0], leftSlotObjectArray[2]);
                }
                else if (randomSlotType == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }

                break;

            case 3:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);

                if (randomSlotType == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (randomSlotType == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, leftSlotObjectArray[0], leftSlotObjectArray[2]);
                }
                else if (randomSlotType == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }
                break;

            case 4:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);

                if (randomSlotType == 0)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (randomSlotType == 1)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight3String, leftSlotObjectArray[0], leftSlotObjectArray[2]);
                }
                else if (randomSlotType == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }
                break;

            case 5:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);

                if (randomSlotType == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight2String, leftSlotObjectArray[0], leftSlotObjectArray[1]);
                }
                else if (randomSlotType == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, leftSlotObjectArray[0], leftSlotObjectArray[2]);
                }
                else if (randomSlotType == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, leftSlotObjectArray[1], leftSlotObjectArray[2]);
                }
                break;

            default:
                Debug.Log("error in set up difficulty 4");
                break;
        }

        // Larger distractor range: values 1–9 times 6–9, so from 6 to 81, e.g. 9 × 8 → "72G".
        RandomizeOptionValueAndSpriteType(6, 10);
    }

    /// <summary>
    /// Same six swapped layouts, but one slot is in the left column and one in the right, always in
    /// different rows. For case 0 with randomSlotType 3, left[0] expects slotLeft1String and
    /// right[1] expects slotLeft2String, matching what those objects were just given.
    /// </summary>
    private void SetUpDifficulty5()
    {
        Debug.Log("Set up difficulty 5");

        randomPairSlotID = UnityEngine.Random.Range(0, 6);
        // Integer Range with an exclusive maximum gives 3 to 8 here.
        int randomSlotType = UnityEngine.Random.Range(3, 9);

        Debug.Log("random pair slot id:" + randomPairSlotID + "random slot type: " + randomSlotType);

        switch (randomPairSlotID)
        {
            case 0:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);

                if (randomSlotType == 0)
                {
                    SetUpQuestionSlot(slotLeft3String, slotLeft2String, leftSlotObjectArray[2], rightSlotObjectArray[1]);
                }
                else if (randomSlotType == 1)
                {
                    SetUpQuestionSlot(slotLeft3String, slotRight1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 3)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft2String, leftSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomSlotType == 4)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight3String, leftSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 5)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 6)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight3String, leftSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 7)
                {
                    SetUpQuestionSlot(slotLeft3String, slotRight1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 8)
                {
                    SetUpQuestionSlot(slotLeft3String, slotLeft2String, leftSlotObjectArray[2], rightSlotObjectArray[1]);
                }

                break;

            case 1:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);

                if (randomSlotType == 0)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight2String, leftSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomSlotType == 1)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, leftSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 2)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 3)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight2String, leftSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomSlotType == 4)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft3String, leftSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 5)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 6)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft3String, leftSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 7)
                {
                    SetUpQuestionSlot(slotRight3String, slotLeft1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 8)
                {
                    SetUpQuestionSlot(slotRight3String, slotRight2String, leftSlotObjectArray[2], rightSlotObjectArray[1]);
                }

                break;

            case 2:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);

                if (randomSlotType == 0)
                {
                    SetUpQuestionSlot(slotRight3String, slotRight1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 1)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 2)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, leftSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 3)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft2String, leftSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomSlotType == 4)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft3String, leftSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 5)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 6)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft3String, leftSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 7)
                {
                    SetUpQuestionSlot(slotRight3String, slotRight1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 8)
                {
                    SetUpQuestionSlot(slotRight3String, slotLeft2String, leftSlotObjectArray[2], rightSlotObjectArray[1]);
                }

                break;

            case 3:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);

                if (randomSlotType == 0)
                {
                }
                else if (randomSlotType == 1)
                {
                }
                else if (randomSlotType == 2)
                {
                }
                else if (randomSlotType == 3)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight2String, leftSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomSlotType == 4)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight3String, leftSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 5)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 6)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight3String, leftSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 7)
                {
                    SetUpQuestionSlot(slotLeft3String, slotLeft1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 8)
                {
                    SetUpQuestionSlot(slotLeft3String, slotRight2String, leftSlotObjectArray[2], rightSlotObjectArray[1]);
                }

                break;

            case 4:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);

                if (randomSlotType == 0)
                {
                }
                else if (randomSlotType == 1)
                {
                }
                else if (randomSlotType == 2)
                {
                }
                else if (randomSlotType == 3)
                {
                    SetUpQuestionSlot(slotLeft1String, slotRight2String, leftSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomSlotType == 4)
                {
                    SetUpQuestionSlot(slotLeft1String, slotLeft3String, leftSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 5)
                {
                    SetUpQuestionSlot(slotLeft2String, slotRight1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 6)
                {
                    SetUpQuestionSlot(slotLeft2String, slotLeft3String, leftSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 7)
                {
                    SetUpQuestionSlot(slotRight3String, slotRight1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 8)
                {
                    SetUpQuestionSlot(slotRight3String, slotRight2String, leftSlotObjectArray[2], rightSlotObjectArray[1]);
                }

                break;

            case 5:
                leftSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight1String);
                rightSlotObjectArray[0].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft1String);
                leftSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight2String);
                rightSlotObjectArray[1].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft2String);
                leftSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotLeft3String);
                rightSlotObjectArray[2].GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(slotRight3String);

                if (randomSlotType == 0)
                {
                }
                else if (randomSlotType == 1)
                {
                }
                else if (randomSlotType == 2)
                {
                }
                else if (randomSlotType == 3)
                {
                    SetUpQuestionSlot(slotRight1String, slotLeft2String, leftSlotObjectArray[0], rightSlotObjectArray[1]);
                }
                else if (randomSlotType == 4)
                {
                    SetUpQuestionSlot(slotRight1String, slotRight3String, leftSlotObjectArray[0], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 5)
                {
                    SetUpQuestionSlot(slotRight2String, slotLeft1String, leftSlotObjectArray[1], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 6)
                {
                    SetUpQuestionSlot(slotRight2String, slotRight3String, leftSlotObjectArray[1], rightSlotObjectArray[2]);
                }
                else if (randomSlotType == 7)
                {
                    SetUpQuestionSlot(slotLeft3String, slotLeft1String, leftSlotObjectArray[2], rightSlotObjectArray[0]);
                }
                else if (randomSlotType == 8)
                {
                    SetUpQuestionSlot(slotLeft3String, slotLeft2String, leftSlotObjectArray[2], rightSlotObjectArray[1]);
                }

                break;

            default:
                Debug.Log("error in set up difficulty 5");
                break;
        }

        RandomizeOptionValueAndSpriteType(6, 10);
    }

    /// <summary>
    /// Builds a random permutation of 0–5 by rejection: draw 0–5 and keep the draw only if it is
    /// not already stored. Draws 3, 3, 0 give {3, 0, ...}, because the second 3 is rejected. The
    /// loop runs until all six spots are filled, which always ends because every value can still be
    /// drawn.
    /// </summary>
    private void RandomizeOptionArrangement()
    {
        Debug.Log("randomize options arrangement");
        randomArrangementArray = new int[6];
        for (int i = 0; i < randomArrangementArray.Length; i++)
        {
            // Unfilled entries hold -1, which no draw from 0–5 can equal, so only values already
            // placed count as duplicates.
            randomArrangementArray[i] = -1;
        }

        int validArrangmentCounter = 0;

        bool IsDuplicated = false;

        do
        {
            IsDuplicated = false;

            int randomPositionInt = UnityEngine.Random.Range(0, 6);

            for (int i = 0; i < randomArrangementArray.Length; i++)
            {
                if (randomPositionInt == randomArrangementArray[i])
                {
                    IsDuplicated = true;
                    break;
                }
            }

            if (IsDuplicated == false)
            {
                randomArrangementArray[validArrangmentCounter] = randomPositionInt;
                validArrangmentCounter++;
            }
        }

        while (validArrangmentCounter < 6);
    }

    /// <summary>
    /// Fills options 2–5 with random distractor values and a random sprite letter, then places each
    /// at its permuted spot. in_min and in_max bound the multiplier with the maximum excluded.
    /// </summary>
    private void RandomizeOptionValueAndSpriteType(int in_min, int in_max)
    {
        Debug.Log("randomize 4 other options");

        // Starts at 2 because SetUpQuestionSlot has already put the two correct answers in options
        // 0 and 1.
        for (int i = 2; i < optionObjectArray.Length; i++)
        {
            int randomValueInt = UnityEngine.Random.Range(1, 10);
            int randomMultiplierInt = UnityEngine.Random.Range(in_min, in_max);
            int completeValueInt = randomValueInt * randomMultiplierInt;

            // 0 or 1 picks the "G" or "N" suffix, so every distractor gets one of the two letters.
            int randomSpriteType = UnityEngine.Random.Range(0, 2);
            string completeValueString = string.Empty;

            if (randomSpriteType == 0)
            {
                completeValueString = completeValueInt.ToString() + "G";
            }
            else if (randomSpriteType == 1)
            {
                completeValueString = completeValueInt.ToString() + "N";
            }

            // randomArrangementArray[i] for i = 2–5 are the four spots not used by options 0 and
            // 1, because the array is a permutation.
            optionObjectArray[i].GetComponent<P44_OptionScript>().SetUpOptionObject231(completeValueString, optionPositionObjectArray[randomArrangementArray[i]]);
        }
    }

    /// <summary>
    /// Makes two conveyor objects into drop slots with their expected strings, gives the same
    /// strings to options 0 and 1 at their permuted spots, and records the two objects as
    /// slot1Object and slot2Object for scoring and collider switching.
    /// </summary>
    private void SetUpQuestionSlot(string in_slot1OptionString, string in_slot2OptionString, GameObject in_slot1Object, GameObject in_slot2Object)
    {
        in_slot1Object.GetComponent<P44_QuestionSlotScript>().SetUpOptionSlot231(in_slot1OptionString);
        in_slot2Object.GetComponent<P44_QuestionSlotScript>().SetUpOptionSlot231(in_slot2OptionString);

        optionObjectArray[0].GetComponent<P44_OptionScript>().SetUpOptionObject231(in_slot1OptionString, optionPositionObjectArray[randomArrangementArray[0]]);
        optionObjectArray[1].GetComponent<P44_OptionScript>().SetUpOptionObject231(in_slot2OptionString, optionPositionObjectArray[randomArrangementArray[1]]);

        slot1Object = in_slot1Object;
        slot2Object = in_slot2Object;
    }

    private void SetUpDummyQuestion()
    {
        // Sets the base flag before GetCurrentQuestion reads it, so the question comes from the
        // built-in list.
        useDummyData = true;

        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    private void SetUpRealQuestion()
    {
        // Clears the flag so GetCurrentQuestion reads the parsed JSON questions.
        useDummyData = false;

        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Splits the question and answer rows into halves, shows the question pair on the two question
    /// objects, then runs the layout for the question's difficulty. Each string must contain ':',
    /// or reading index [1] throws. A difficulty other than "1" to "5" matches no case, so no slots
    /// or distractors are set, and slot1Object and slot2Object keep their earlier references.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("question: " + currentQuestionClass.question);

        questionString = currentQuestionClass.question;
        optionStringRow1 = currentQuestionClass.answer_option_1;
        optionStringRow2 = currentQuestionClass.answer_option_2;
        optionStringRow3 = currentQuestionClass.answer_option_3;

        // Tracing "7G:9N" gives {"7G","9N"}, and "14G:18N" gives slotLeft1String "14G" and
        // slotRight1String "18N".
        string[] questionStringDivider = questionString.Split(':');
        string[] optionRow1StringDivider = optionStringRow1.Split(':');
        string[] optionRow2StringDivider = optionStringRow2.Split(':');
        string[] optionRow3StringDivider = optionStringRow3.Split(':');

        questionLeftString = questionStringDivider[0];
        questionRightString = questionStringDivider[1];

        slotLeft1String = optionRow1StringDivider[0];
        slotLeft2String = optionRow2StringDivider[0];
        slotLeft3String = optionRow3StringDivider[0];

        slotRight1String = optionRow1StringDivider[1];
        slotRight2String = optionRow2StringDivider[1];
        slotRight3String = optionRow3StringDivider[1];

        questionObject1.GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(questionLeftString);
        questionObject2.GetComponent<P44_QuestionSlotScript>().SetUpQuestionObject231(questionRightString);

        questionObject1.GetComponent<P44_QuestionSlotScript>().SetUpSlotSprite231();
        questionObject2.GetComponent<P44_QuestionSlotScript>().SetUpSlotSprite231();

        Debug.Log("Set up question and slots: " + questionLeftString + ", " + questionRightString + ", " + optionRow2StringDivider.Length + ", " + optionRow3StringDivider.Length);

        // The difficulty comes as a string, so the cases compare text, not numbers.
        switch (currentQuestionClass.difficulty)
        {
            case "1":
                SetUpDifficulty1();
                break;

            case "2":
                SetUpDifficulty2();
                break;

            case "3":
                SetUpDifficulty3();
                break;

            case "4":
                SetUpDifficulty4();
                break;

            case "5":
                SetUpDifficulty5();
                break;
        }
    }

    /// <summary>
    /// Called at the end of the move-in coroutine, after the option area has settled.
    /// </summary>
    private void PutOptionsOnScreen()
    {
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionObjectArray[i].GetComponent<P44_OptionScript>().PutOptionInScreen();
        }
    }

    /// <summary>
    /// Sets the sprite's pixel width and height directly.
    /// </summary>
    private void SetUpSpriteSize(GameObject in_spriteObject, int in_width, int in_height)
    {
        in_spriteObject.GetComponent<UI2DSprite>().width = in_width;
        in_spriteObject.GetComponent<UI2DSprite>().height = in_height;
    }

    /// <summary>
    /// Parks all six conveyor objects at y 800 above the machine. Every left object uses the first
    /// left object's x, and every right object uses the first right object's x.
    /// </summary>
    private void SetQuestionObjectsTopOfMachine()
    {
        for (int i = 0; i < leftSlotObjectArray.Length; i++)
        {
            leftSlotObjectArray[i].transform.localPosition = new Vector3(initialQuestionObjectLeft1Position.x, 800, 0);
            rightSlotObjectArray[i].transform.localPosition = new Vector3(initialQuestionObjectRight1Position.x, 800, 0);
        }
    }

    /// <summary>
    /// Returns the scene to its pre-question state before a new question is dealt. It must run
    /// before the layout code, because that code reads the permutation made here.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;

        // A fresh permutation per question, so the correct options move to different spots each
        // time.
        RandomizeOptionArrangement();

        // Parks the option area off screen. The move-in coroutine slides it back up.
        optionObjectPositionArea.transform.localPosition = new Vector3(0, -1300, 0);

        // Glow back to white and fully transparent, so the submit coroutine's colour tween starts
        // from an invisible light.
        lightGlow.GetComponent<UI2DSprite>().color = Color.white;
        lightGlow.GetComponent<UI2DSprite>().alpha = 0;

        // Parks rows above the machine and clears each slot script, so no slot keeps the previous
        // question's drop or correctness.
        for (int i = 0; i < leftSlotObjectArray.Length; i++)
        {
            leftSlotObjectArray[i].transform.localPosition = new Vector3(initialQuestionObjectLeft1Position.x, 800, 0);
            leftSlotObjectArray[i].GetComponent<P44_QuestionSlotScript>().ResetData();

            rightSlotObjectArray[i].transform.localPosition = new Vector3(initialQuestionObjectRight1Position.x, 800, 0);
            rightSlotObjectArray[i].GetComponent<P44_QuestionSlotScript>().ResetData();
        }

        // Clears the red and green set by the last submission.
        for (int i = 0; i < lightIndicatorObjectArray.Length; i++)
        {
            lightIndicatorObjectArray[i].GetComponent<UI2DSprite>().color = Color.white;
        }

        for (int i = 0; i < dollObjectArray.Length; i++)
        {
            dollScriptArray[i].PutDollOutScreen();
        }

        // Re-covers the screen in case the submit coroutine's cover tween has not finished.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    private void ResetQuestion()
    {
        userAnswerString = string.Empty;
    }

    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
    }

    //------------- button on-off  -------------------------
    private void OnOffButtons(bool in_isOn)
    {
        // Showing the button also resets its colour to white. Hiding only deactivates it.
        if (in_isOn == true)
        {
            submitButtonObject.SetActive(true);
            submitButtonObject.GetComponent<UI2DSprite>().color = Color.white;
        }
        else if (in_isOn == false)
        {
            submitButtonObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the tutorial parent, tap area, every step panel and every highlight. It runs at start
    /// and when leaving the tutorial.
    /// </summary>
    private void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive(false);
        tapAnywhereContainer.SetActive(false);
        foreach (GameObject tutorialStepObjectItem in tutorialStepObjectList)
        {
            tutorialStepObjectItem.SetActive(false);
        }

        foreach (GameObject highlightObjectItem in tutorialHighlightList)
        {
            highlightObjectItem.SetActive(false);
        }
    }

    //----------------------Initialize question animation---------------------------
    IEnumerator StartQuestionObjectsMoveInScreenAnimation()
    {
        // Shake sound and side belts start together with the rows' descent.
        sfxAudioSource.PlayOneShot(machineShakeAudio);
        leftRowBeltObject.GetComponent<UI2DSpriteAnimation>().enabled = true;
        rightRowBeltObject.GetComponent<UI2DSpriteAnimation>().enabled = true;

        // Staggered starts with shrinking durations make all rows land at the same time: row 1
        // runs 0–1.0 s, row 2 runs 0.3–1.0 s and row 3 runs 0.6–1.0 s.
        TweenPosition.Begin(leftSlotObjectArray[0], 1f, initialQuestionObjectLeft1Position);
        TweenPosition.Begin(rightSlotObjectArray[0], 1f, initialQuestionObjectRight1Position);

        yield return new WaitForSeconds(0.3f);

        TweenPosition.Begin(leftSlotObjectArray[1], 0.7f, initialQuestionObjectLeft2Position);
        TweenPosition.Begin(rightSlotObjectArray[1], 0.7f, initialQuestionObjectRight2Position);

        yield return new WaitForSeconds(0.3f);

        TweenPosition.Begin(leftSlotObjectArray[2], 0.4f, initialQuestionObjectLeft3Position);
        TweenPosition.Begin(rightSlotObjectArray[2], 0.4f, initialQuestionObjectRight3Position);

        yield return new WaitForSeconds(0.4f);

        // At 1.0 s the rows have arrived, so the belts stop.
        leftRowBeltObject.GetComponent<UI2DSpriteAnimation>().enabled = false;
        rightRowBeltObject.GetComponent<UI2DSpriteAnimation>().enabled = false;

        // Slots accept drops only once they are in place. This relies on SetUpQuestionSlot having
        // set both slot objects.
        slot1Object.GetComponent<P44_QuestionSlotScript>().OnOffCollider(true);
        slot2Object.GetComponent<P44_QuestionSlotScript>().OnOffCollider(true);

        // Overshoots to -760, then settles at -780 about 0.3 s later. Options appear after a
        // further 0.3 s, about 1.6 s after the start.
        TweenPosition.Begin(optionObjectPositionArea, 0.3f, new Vector3(0, -760, 0));

        yield return new WaitForSeconds(0.3f);

        TweenPosition.Begin(optionObjectPositionArea, 0.1f, new Vector3(0, -780, 0));

        yield return new WaitForSeconds(0.3f);

        PutOptionsOnScreen();
    }

    /// <summary>
    /// Reverse of the move-in: the options drop away first, then the rows slide down to y -70 with
    /// the belts running.
    /// </summary>
    IEnumerator StartQuestionObjectsOutOfScreenAnimation()
    {
        // Gives the option hiding and light tweens from OnAnswerSubmitted time to start before the
        // machine moves.
        yield return new WaitForSeconds(0.3f);

        sfxAudioSource.PlayOneShot(machineShakeAudio);
        TweenPosition.Begin(optionObjectPositionArea, 0.3f, new Vector3(0, -1300, 0));

        yield return new WaitForSeconds(0.3f);

        leftRowBeltObject.GetComponent<UI2DSpriteAnimation>().enabled = true;
        rightRowBeltObject.GetComponent<UI2DSpriteAnimation>().enabled = true;

        // All six tweens start together with durations 0.4, 0.7 and 1.0 s, so row 1 leaves first
        // and row 3 last. The belts stop after 1 s, when the slowest tween ends.
        TweenPosition.Begin(leftSlotObjectArray[0], 0.4f, new Vector3(initialQuestionObjectLeft1Position.x, -70, 0));
        TweenPosition.Begin(rightSlotObjectArray[0], 0.4f, new Vector3(initialQuestionObjectRight1Position.x, -70, 0));

        TweenPosition.Begin(leftSlotObjectArray[1], 0.7f, new Vector3(initialQuestionObjectLeft2Position.x, -70, 0));
        TweenPosition.Begin(rightSlotObjectArray[1], 0.7f, new Vector3(initialQuestionObjectRight2Position.x, -70, 0));

        TweenPosition.Begin(leftSlotObjectArray[2], 1f, new Vector3(initialQuestionObjectLeft3Position.x, -70, 0));
        TweenPosition.Begin(rightSlotObjectArray[2], 1f, new Vector3(initialQuestionObjectRight3Position.x, -70, 0));

        yield return new WaitForSeconds(1f);

        leftRowBeltObject.GetComponent<UI2DSpriteAnimation>().enabled = false;
        rightRowBeltObject.GetComponent<UI2DSpriteAnimation>().enabled = false;
    }

    /// <summary>
    /// Runs the bottom belts for two seconds. The rotation of +90 or -90 degrees sets the direction
    /// from the result, so right and wrong dolls leave in opposite directions.
    /// </summary>
    IEnumerator StartBottomBeltMoving(bool in_isCorrect)
    {
        Quaternion beltAngle = Quaternion.Euler(0, 0, 90);
        if (in_isCorrect == false)
        {
            beltAngle = Quaternion.Euler(0, 0, -90);
        }

        bottomRowBeltObject1.transform.localRotation = beltAngle;
        bottomRowBeltObject2.transform.localRotation = beltAngle;
        bottomRowBeltObject3.transform.localRotation = beltAngle;

        bottomRowBeltObject1.GetComponent<UI2DSpriteAnimation>().enabled = true;
        bottomRowBeltObject2.GetComponent<UI2DSpriteAnimation>().enabled = true;
        bottomRowBeltObject3.GetComponent<UI2DSpriteAnimation>().enabled = true;

        yield return new WaitForSeconds(2f);

        bottomRowBeltObject1.GetComponent<UI2DSpriteAnimation>().enabled = false;
        bottomRowBeltObject2.GetComponent<UI2DSpriteAnimation>().enabled = false;
        bottomRowBeltObject3.GetComponent<UI2DSpriteAnimation>().enabled = false;
    }

    /// <summary>
    /// Tutorial intro: uncover, run the move-in, then about 2.7 s after start show step 0, its
    /// text, the highlights and the submit button.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        yield return new WaitForSeconds(0.2f);
        // Shrinks the cover to zero over 0.3 s. The 0.5 s wait lets it finish before the rows
        // move.
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(0.5f);

        // Runs the move-in alongside this coroutine. The 2 s wait is longer than the roughly 1.6 s
        // move-in, so the tutorial UI appears after the options.
        StartCoroutine(StartQuestionObjectsMoveInScreenAnimation());
        yield return new WaitForSeconds(2f);

        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        foreach (GameObject highlightObjectItem in tutorialHighlightList)
        {
            highlightObjectItem.SetActive(true);
        }

        OnOffButtons(true);
    }

    /// <summary>
    /// Tutorial feedback only: nothing is recorded or scored. A right answer shows step 1 with the
    /// continue button; a wrong one re-deals the same built-in question.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        //initial state
        if (isCorrect == true)
        {
            // Waits out the one-second light tweens before switching panels.
            yield return new WaitForSeconds(1f);

            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            // Swaps the instruction text for the wrong-answer feedback until the re-deal has
            // started.
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);

            yield return new WaitForSeconds(1f);

            // Full re-initialization: it reshuffles options, resets slots, re-covers the screen
            // and starts a new tutorial intro for the same built-in question.
            InitializeQuestion();

            yield return new WaitForSeconds(1f);

            // Restores the instruction text one second later, while the new intro is still
            // running.
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        }
    }

    /// <summary>
    /// Play-mode intro: the same timing as the tutorial intro, but it ends by enabling only the
    /// submit button.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(StartQuestionObjectsMoveInScreenAnimation());
        yield return new WaitForSeconds(2f);

        OnOffButtons(true);
    }

    /// <summary>
    /// Play-mode outcome: total run time is about 10.5 s for a right answer and 8.5 s for a wrong
    /// one. It records the answer, updates the score and then ends or continues the game.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        // Built here and filled in stages: correct in the branch below, question id and answer
        // text near the end.
        JsonAnswer userAnswer = new JsonAnswer();

        // Runs alongside this coroutine, so the rows leave while the machine shakes.
        StartCoroutine(StartQuestionObjectsOutOfScreenAnimation());

        // Enabling the tween component shakes the machine base for 1.5 s.
        machineBottomPartObject.GetComponent<TweenPosition>().enabled = true;
        
        yield return new WaitForSeconds(1.5f);

        // Disabling the tween can leave the base mid-motion, so its position is snapped back to
        // (0, -230, 0).
        machineBottomPartObject.GetComponent<TweenPosition>().enabled = false;
        machineBottomPartObject.transform.localPosition = new Vector3(0, -230, 0);

        yield return new WaitForSeconds(0.5f);

        sfxAudioSource.PlayOneShot(doorOpenAudio);
        // Scaling the doors' x to zero opens them; they close again with Vector3.one below.
        TweenScale.Begin(leftDoorObject, 0.2f, new Vector3(0, 1, 1));
        TweenScale.Begin(rightDoorObject, 0.2f, new Vector3(0, 1, 1));

        //create new doll
        int randomDollID = UnityEngine.Random.Range(0, 5);

        yield return new WaitForSeconds(0.5f);

        // One of the five dolls is chosen at random for this result; the doll object array must
        // hold all five.
        if (isCorrect == true)
        {
            Debug.Log("correct~~");

            dollScriptArray[randomDollID].SetUpCorrectDoll();
            dollScriptArray[randomDollID].PutCorrectDollInScreen();

            yield return new WaitForSeconds(1f);

            lightGlow.SetActive(true);

            // Starts the glow's alpha tween while the doll turns white.
            TweenAlpha.Begin(lightGlow, 0.5f, 0.5f, 0f);

            dollScriptArray[randomDollID].GetComponent<P44_DollScript>().TurnCorrectDollToWhite();

            yield return new WaitForSeconds(0.5f);

            // Tints the glow to the right-answer colour over one second while the toy animation
            // runs.
            TweenColor.Begin(lightGlow, 1f, new Color(0.47058824f, 1f, 0.21568628f, 0.7f));

            dollScriptArray[randomDollID].ActivateCorrectToyAnimation();

            yield return new WaitForSeconds(3.5f);

            // Belt and doll leave together; the win sound and ShowCorrect play at the same moment.
            StartCoroutine(StartBottomBeltMoving(true));
            dollScriptArray[randomDollID].MoveDollOutScreen(true);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            ShowCorrect();

            yield return new WaitForSeconds(1.5f);

            // After 1.5 s the progress bar marks this question right and the correct count rises
            // before the score below is computed.
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
        }
        else
        {
            Debug.Log("wrong!!");

            // Wrong branch: same glow timing but no toy animation, and the correct count stays as
            // it is.
            dollScriptArray[randomDollID].SetUpWrongDoll();
            dollScriptArray[randomDollID].PutWrongDollInScreen();

            yield return new WaitForSeconds(1f);

            lightGlow.SetActive(true);

            TweenAlpha.Begin(lightGlow, 0.5f, 0.5f, 0f);

            dollScriptArray[randomDollID].TurnWrongDollToWhite();

            yield return new WaitForSeconds(0.5f);

            TweenColor.Begin(lightGlow, 1f, new Color(0.8627451f, 0.21568628f, 0.21568628f, 0.7f));

            yield return new WaitForSeconds(1.5f);

            // The belt runs the other way, and the doll's move-out is told the result is wrong.
            StartCoroutine(StartBottomBeltMoving(false));
            dollScriptArray[randomDollID].MoveDollOutScreen(false);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            ShowWrong();

            yield return new WaitForSeconds(1.5f);

            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);

            userAnswer.correct = "0";
        }

        // Closes the doors and turns the glow off, for both results.
        sfxAudioSource.PlayOneShot(doorOpenAudio);
        TweenScale.Begin(leftDoorObject, 0.2f, Vector3.one);
        TweenScale.Begin(rightDoorObject, 0.2f, Vector3.one);

        //light off
        lightGlow.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        //put black cover on
        blackCoverSpriteObject.SetActive(true);
        // Re-grows the cover over 0.5 s, so the next question's reset happens out of sight.
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1f, 1f, 1f));

        // The record holds the question id and the text built in OnAnswerSubmitted, e.g. "14G,
        // 18N".
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        // Score is the correct count times 1000, e.g. three right answers give "3000".
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(1f);

        // In accuracy mode, the first wrong answer resets the correct count and ends the run. In
        // other modes a wrong answer goes on to the next question.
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

    /// <summary>
    /// Waits one frame and does nothing else.
    /// </summary>
    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Only writes a log line; the tutorial steps are switched in OnClickTapAnywhereContainer and
    /// the tutorial submit coroutine.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
}
