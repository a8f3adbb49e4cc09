/*
 * Runs a sequencing round in which each question string holds four comma-separated numbers, the
 * options are shown in shuffled slots, and the player must tap them so each value is exactly one
 * more than the last, with three chances per question. Question data comes either from JSON (a
 * flat list in normal mode, per-difficulty groups in adaptive learning) or from five built-in
 * questions used by the tutorial. InitializeQuestion resets chances and shuffles slots before
 * SetUpQuestionDetail reads that shuffle, and then an intro coroutine reveals the board. Taps go
 * to OnClickUnselectedOption, which appends the value, submits automatically at four, or starts
 * LostChancesCoroutine. OnAnswerSubmitted then hands off to a tutorial or in-game result coroutine
 * that records the answer and moves on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class P22_GameManager_343_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Typed wrapper so that Newtonsoft fills data with the P343 shape instead of the base
    /// ResponseData.
    /// </summary>
    [System.Serializable]
    public class JsonResponse_P343 : JsonResponse
    {
        public ResponseData_P343 data { get; set; }
    }

    [System.Serializable]
    public class ResponseData_P343 : ResponseData
    {
        /// <summary>
        /// Flat question list indexed by GetCurrentQuestionIndex in normal mode.
        /// </summary>
        public List<ResponseQuestion_P343> questions { get; set; }
        /// <summary>
        /// Adaptive-mode groups, one per difficulty; DeserializeObjectFromJson and GetQuestions
        /// both scan this list.
        /// </summary>
        public List<ResponseQuestion_P343_Question> all_questions { get; set; }
    }

    [System.Serializable]
    public class ResponseQuestion_P343_Question
    {
        /// <summary>
        /// Kept as a string, but DeserializeObjectFromJson parses it with int.Parse and
        /// GetQuestions compares it to an int's ToString, so it must be a plain integer such as
        /// "3"; a value like "03" would parse but never match.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P343> questions { get; set; }
    }

    /// <summary>
    /// Adds no fields; the id, question and difficulty set on the dummy questions come from
    /// ResponseQuestion.
    /// </summary>
    [System.Serializable]
    public class ResponseQuestion_P343 : ResponseQuestion
    {
    }

    #region Variables

    /// <summary>
    /// The question being played; SetUpQuestionDetail reads its question text and
    /// RunAnimationOfSubmittingAnswer reads its id when recording the answer.
    /// </summary>
    private ResponseQuestion_P343 currentQuestionClass = new ResponseQuestion_P343();
    private JsonResponse_P343 questionData;

    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    /// <summary>
    /// Tutorial questions built by GenerateDummyQuestions; GetCurrentQuestion reads this list
    /// whenever the tutorial is running or useDummyData is set.
    /// </summary>
    private List<ResponseQuestion_P343> dummyQuestionList;

    private int tutorialIndex = 0;

    private string tutorialText1 = "Figure out what the numbers mean!";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;

    public bool isCorrect = false;
    public int currentQuestionId;
    /// <summary>
    /// Incremented once per recorded in-game answer.
    /// </summary>
    private int ownQuestionIndex = 0;
    public string userAnswerString;
    public int totalAnswer;
    public string userSubmitedAnswer;
    public string currentQuestionGemColorID;
    public int currentQuestionGemIndex;
    /// <summary>
    /// Permutation of 0..3 from RandomizeOptionArrangement; entry i is the slot in
    /// optionPositionArray where option i is shown.
    /// </summary>
    private int[] randomArrangementArray;
    /// <summary>
    /// Remaining wrong taps for the current question, reset to 3 to match the three light pairs;
    /// OnAnswerSubmitted treats any value above zero as a correct answer.
    /// </summary>
    public int chanceAmount;

    private ResponseQuestion_P343 dummyQuestion1 = new ResponseQuestion_P343();
    private ResponseQuestion_P343 dummyQuestion2 = new ResponseQuestion_P343();
    private ResponseQuestion_P343 dummyQuestion3 = new ResponseQuestion_P343();
    private ResponseQuestion_P343 dummyQuestion4 = new ResponseQuestion_P343();
    private ResponseQuestion_P343 dummyQuestion5 = new ResponseQuestion_P343();

    public GameObject[] optionObjectArray = new GameObject[4];
    private P22_OptionScript_343[] optionScriptArray = new P22_OptionScript_343[4];
    /// <summary>
    /// Scene layout positions captured in OnStart, used as the pool of slots that the shuffle
    /// assigns to options.
    /// </summary>
    private Vector3[] optionPositionArray = new Vector3[4];
    /// <summary>
    /// Values the player has had accepted so far, in tap order, holding at most four entries.
    /// </summary>
    public List<string> userOptionValueList = new List<string>();
    [Header("Answer objects")]
    public CorrectAnswerDisplay answerDisplayScript;
    public GameObject blackCoverSpriteObject;
    public GameObject[] chanceGreenLightObjectArray = new GameObject[3];
    public GameObject[] chanceRedLightObjectArray = new GameObject[3];
    public GameObject[] answerOptionObjectArray = new GameObject[4];
    /// <summary>
    /// Answer-display copies of the options, filled in question order without shuffling so that the
    /// wrong-answer reveal shows the correct sequence.
    /// </summary>
    private P22_OptionScript_343[] answerOptionScriptArray = new P22_OptionScript_343[4];

    [Header("Audio objects")]
    public AudioSource sfxAudioSource;
    public AudioClip lostChanceAudio;
    public AudioClip clickedOptionAudio;
    public AudioClip deselectAllOptionAudio;
    public AudioClip fireworkAudio;
    public AudioClip happyCrowdAudio;
    public AudioClip unhappyCrowdAudio;

    #endregion

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P343>(jsonString);

        // Adaptive mode also tells the manager how many questions each difficulty holds, as a map
        // from difficulty number to question count.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if(AdaptiveLearningManager.Instance.GetIsOnline())
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

            Dictionary<int, int> totalQuestionPerDifficulty = new Dictionary<int, int>();
            int totalDifficultyLevel = questionData.data.all_questions.Count;
            for (int i = 0; i < totalDifficultyLevel; i++)
            {
                // Dictionary.Add throws on a repeated key and int.Parse throws on a non-numeric
                // value, so each group's difficulty must be a distinct integer string; for
                // example, groups "1" with 10 questions and "2" with 8 give {1:10, 2:8}.
                totalQuestionPerDifficulty.Add(int.Parse(questionData.data.all_questions[i].difficulty), 
                    questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionPerDifficulty);
        }
    }

    /// <summary>
    /// Linear search by exact string match that returns null when no group has that difficulty;
    /// GetCurrentQuestion indexes the result directly, so the current adaptive difficulty must
    /// exist in all_questions.
    /// </summary>
    private List<ResponseQuestion_P343> GetQuestions(string difficulty)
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
    /// Chooses the question source: the tutorial and dummy mode use dummyQuestionList at the shared
    /// question index, normal mode uses the flat questions list, and adaptive mode uses the group
    /// for the manager's current difficulty at the manager's own question index. The final return
    /// covers a game that is in neither normal nor adaptive mode.
    /// </summary>
    protected ResponseQuestion_P343 GetCurrentQuestion()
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
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P343> questionsList = GetQuestions(difficulty.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    return questionsList[questionIndex];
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

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isCorrect = false;

        ResetCurrentQuestionIndex();

        currentQuestionId = GetCurrentQuestionIndex();

        // The loop runs to optionObjectArray.Length, so answerOptionObjectArray must have at least
        // as many entries; every option script is registered here before any SetUpOption call.
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i] = optionObjectArray[i].GetComponent<P22_OptionScript_343>();
            optionScriptArray[i].RegisterVariablesReference();

            // Positions are read from the scene before any shuffle moves the options, so they stay
            // the fixed set of slots.
            optionPositionArray[i] = optionObjectArray[i].transform.localPosition;

            answerOptionScriptArray[i] = answerOptionObjectArray[i].GetComponent<P22_OptionScript_343>();
            answerOptionScriptArray[i].RegisterVariablesReference();

        }

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
        OffAllInteractiveTutorialObjects();

        OnOffButtons(false);

        // The dummy questions must exist before the tutorial's first InitializeQuestion reads
        // them.
        GenerateDummyQuestions();

        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Both callbacks run InitializeQuestion, so a replayed adaptive question gets a new
            // shuffle and full chances, just like a fresh one.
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
        // Must run first, because it builds randomArrangementArray, which SetUpQuestionDetail
        // reads for option positions, and it restores the three chances.
        ResetObjectsBeforeQuestion();

        // Any other game status only resets the objects and sets up no question.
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
        // Stops the RandomTScaleScript tween that RunAnimationOfInitializingQuestion started.
        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(false);
        OnOffButtons(false);
        isCorrect = false;

        // Correctness comes from the chances left, not from comparing values: a full submit from
        // OnClickUnselectedOption leaves chanceAmount between 1 and 3, while the third miss in
        // LostChancesCoroutine brings it to 0 before submitting.
        if (chanceAmount != 0)
        {
            isCorrect = true;
        }
        else
        {
            isCorrect = false;
        }

        // Joins the tapped values with ", ", so 11, 12, 13, 14 becomes "11, 12, 13, 14"; reading
        // index 0 needs at least one value in the list.
        userAnswerString = userOptionValueList[0];
        for (int i = 1; i < userOptionValueList.Count; i++)
        {
            userAnswerString += ", ";
            userAnswerString += userOptionValueList[i];
        }

        Debug.Log("is correct: " + isCorrect);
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

    protected override void GenerateDummyQuestions()
    {
        // A new list is made on each call, while the five question objects are reused and
        // overwritten.
        dummyQuestionList = new List<ResponseQuestion_P343>();

        dummyQuestion1.id = "1";
        // Each tutorial question is four consecutive numbers, which fits the one-step rule in
        // OnClickUnselectedOption.
        dummyQuestion1.question = "1,2,3,4";
        dummyQuestion1.difficulty = "1";

        dummyQuestion2.id = "2";
        dummyQuestion2.question = "11,12,13,14";
        dummyQuestion2.difficulty = "2";

        dummyQuestion3.id = "3";
        dummyQuestion3.question = "7,8,9,10";
        dummyQuestion3.difficulty = "3";

        dummyQuestion4.id = "4";
        dummyQuestion4.question = "17,18,19,20";
        dummyQuestion4.difficulty = "4";

        dummyQuestion5.id = "5";
        dummyQuestion5.question = "4,5,6,7";
        dummyQuestion5.difficulty = "5";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);

    }

    private void Update()
    {
        
    }

    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();
        ProceedToPlayingGame();
    }

    /// <summary>
    /// Acts only while the first tutorial step is showing, so repeated taps do nothing; it moves to
    /// the second step and hides the tap area.
    /// </summary>
    public void OnClickTapAnywhereContainer()
    {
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

    /// <summary>
    /// Accepts a tap only if it continues the run: the first value is always taken, and each later
    /// value must be exactly one more than the last accepted one. For example, after 11 and 12,
    /// tapping 13 adds it, while tapping 14 gives a difference of 2 and costs a chance. Once four
    /// values are held, the count check fails, so extra taps only play the click sound.
    /// </summary>
    public void OnClickUnselectedOption(GameObject in_optionObject, string in_optionValue)
    {
        sfxAudioSource.PlayOneShot(clickedOptionAudio);

        if (userOptionValueList.Count == 0)
        {
            userOptionValueList.Add(in_optionValue);
            in_optionObject.GetComponent<P22_OptionScript_343>().SetIsSelected(true);
        }
        else if (userOptionValueList.Count < optionObjectArray.Length)
        {
            // int.Parse means that option values must be integer strings.
            int preOptionNumber = int.Parse(userOptionValueList[userOptionValueList.Count - 1]);
            int clickOptionNumber = int.Parse(in_optionValue);
            int numberDifference = clickOptionNumber - preOptionNumber;
            
            if (numberDifference == 1)
            {
                userOptionValueList.Add(in_optionValue);
                in_optionObject.GetComponent<P22_OptionScript_343>().SetIsSelected(true);
                // Reaching four accepted values submits at once, without a submit button press.
                if (userOptionValueList.Count == optionObjectArray.Length)
                {
                    OnAnswerSubmitted();
                }
            }
            else
            {
                //lost chance - start animation
                StartCoroutine(LostChancesCoroutine(in_optionValue));
            }
        }
    }

    /// <summary>
    /// Clears every selection at once rather than only the tapped option, and leaves the chances
    /// untouched.
    /// </summary>
    public void OnClickSelectedOption()
    {
        sfxAudioSource.PlayOneShot(deselectAllOptionAudio);

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].SetIsSelected(false);
        }
        userOptionValueList.Clear();
    }

    private void SetUpDummyQuestion()
    {
        // useDummyData is set before GetCurrentQuestion runs, so the question comes from
        // dummyQuestionList.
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
    /// Splits the question into its values and gives option i value i at slot
    /// randomArrangementArray[i], while answer option i keeps plain order. The debug line reads
    /// four parts and both arrays hold four, so the question must split into exactly four values.
    /// The current difficulty selects the display style passed to the option scripts.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("current question: " + currentQuestionClass.question);

        string[] splitedString = currentQuestionClass.question.Split(',');

        Debug.Log("splited string: " + splitedString[0] + ", " + splitedString[1] + ", " + splitedString[2] + ", " + splitedString[3]);

        // Difficulty 1 shows objects, 2 and 3 show numbers, and 4 shows text, while 5 picks text
        // or object for each option; an unknown difficulty leaves the options as the previous
        // question set them.
        switch(ReturnCurrentDifficulty().ToString())
        {
            case "1":
                for (int i = 0; i < splitedString.Length; i++)
                {
                    optionScriptArray[i].SetUpOption(splitedString[i], "object", optionPositionArray[randomArrangementArray[i]]);
                    answerOptionScriptArray[i].SetUpAnswerOption(splitedString[i], "object");
                }
                break;
            case "2":
                for (int i = 0; i < splitedString.Length; i++)
                {
                    optionScriptArray[i].SetUpOption(splitedString[i], "number", optionPositionArray[randomArrangementArray[i]]);
                    answerOptionScriptArray[i].SetUpAnswerOption(splitedString[i], "number");
                }
                break;
            case "3":
                for (int i = 0; i < splitedString.Length; i++)
                {
                    optionScriptArray[i].SetUpOption(splitedString[i], "number", optionPositionArray[randomArrangementArray[i]]);
                    answerOptionScriptArray[i].SetUpAnswerOption(splitedString[i], "number");
                }
                break;
            case "4":
                for (int i = 0; i < splitedString.Length; i++)
                {
                    optionScriptArray[i].SetUpOption(splitedString[i], "text", optionPositionArray[randomArrangementArray[i]]);
                    answerOptionScriptArray[i].SetUpAnswerOption(splitedString[i], "text");
                }
                break;
            case "5":
                for (int i = 0; i < splitedString.Length; i++)
                {
                    // Random.Range with ints excludes the upper bound and gives 1 to 100, so
                    // values up to 50 make an even split.
                    int randomValue = Random.Range(1, 101);
                    if (randomValue <= 50)
                    {
                        optionScriptArray[i].SetUpOption(splitedString[i], "text", optionPositionArray[randomArrangementArray[i]]);
                        answerOptionScriptArray[i].SetUpAnswerOption(splitedString[i], "text");

                    }
                    else
                    {
                        optionScriptArray[i].SetUpOption(splitedString[i], "object", optionPositionArray[randomArrangementArray[i]]);
                        answerOptionScriptArray[i].SetUpAnswerOption(splitedString[i], "object");
                    }
                }
                break;
            default:
                Debug.Log("error set up question detail: " + ReturnCurrentDifficulty().ToString());
                break;
        }

    }

    private void ResetObjectsBeforeQuestion()
    {
        //reset user guessed answer
        userAnswerString = string.Empty;
        userOptionValueList.Clear();
        // Three chances match the three light pairs that LostChancesCoroutine indexes with 3 -
        // chanceAmount.
        chanceAmount = 3;

        //randomise option
        RandomizeOptionArrangement();

        //reset chance marker
        for (int i = 0; i < chanceGreenLightObjectArray.Length; i++)
        {
            chanceGreenLightObjectArray[i].GetComponent<UIWidget>().alpha = 1;
            chanceRedLightObjectArray[i].GetComponent<UIWidget>().alpha = 0;
        }

        //reset option object
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].OnOffOptionParticle(false);
        }

        //reset black cover
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    /// <summary>
    /// Builds a random permutation of 0..3 by rejection: it draws a slot, skips it if it is already
    /// used, and otherwise stores it at the next index. For example, draws 2, 2, 0, 3, 0, 1 give
    /// [2, 0, 3, 1].
    /// </summary>
    private void RandomizeOptionArrangement()
    {
        randomArrangementArray = new int[4];

        for (int i = 0; i < randomArrangementArray.Length; i++)
        {
            // -1 can never be drawn, so entries not yet filled never block a slot.
            randomArrangementArray[i] = -1;
        }

        int currentIndex = 0;
        bool isSkipThisLoop = false;
        do
        {
            isSkipThisLoop = false;
            int randomPosition = Random.Range(0, randomArrangementArray.Length);


            for (int i = 0; i < randomArrangementArray.Length; i++)
            {
                if (randomPosition == randomArrangementArray[i])
                {
                    isSkipThisLoop = true;
                    break;
                }
            }

            if (!isSkipThisLoop)
            {
                randomArrangementArray[currentIndex] = randomPosition;
                currentIndex++;
            }

        } while (currentIndex < randomArrangementArray.Length);
    }

    private void ResetQuestion()
    {

    }

    /// <summary>
    /// Restores the tutorial board after a wrong answer without reshuffling or reassigning values,
    /// unlike ResetObjectsBeforeQuestion.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        userOptionValueList.Clear();
        chanceAmount = 3;
        for (int i = 0; i < chanceGreenLightObjectArray.Length; i++)
        {
            chanceGreenLightObjectArray[i].GetComponent<UIWidget>().alpha = 1;
            chanceRedLightObjectArray[i].GetComponent<UIWidget>().alpha = 0;
        }
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].SetIsSelected(false);
        }
        OnOffButtons(true);
    }

    private void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive(false);
        tapAnywhereContainer.SetActive(false);
        foreach(GameObject gameObject in tutorialStepObjectList)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnOffOptions(bool in_isOn)
    {
        if(in_isOn)
        {
            for (int i = 0; i < optionObjectArray.Length; i++)
            {
                optionObjectArray[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < optionObjectArray.Length; i++)
            {
                optionObjectArray[i].SetActive(false);
            }
        }
    }

    private void OnOffButtons(bool in_isOn)
    {
        
    }

    /// <summary>
    /// Normal mode parses the player's stored difficulty string, adaptive mode asks the manager,
    /// and any other mode defaults to 1.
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

    private IEnumerator LostChancesCoroutine(string in_optionValue)
    {
        // Option colliders are turned off first, so no tap lands while the lost-chance animation
        // plays.
        for(int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].OnOffOptionCollider(false);
        }

        // Lights go out left to right: with 3 chances tempIndex is 0, then 1, then 2, because it
        // is computed before the decrement.
        int tempIndex = 3 - chanceAmount;
        chanceAmount--;

        TweenAlpha.Begin(chanceGreenLightObjectArray[tempIndex], 0.3f, 0, 0).method = UITweener.Method.BounceOut;

        yield return new WaitForSeconds(0.1f);

        TweenAlpha.Begin(chanceRedLightObjectArray[tempIndex], 0.3f, 1, 0).method = UITweener.Method.EaseInOut;
        sfxAudioSource.PlayOneShot(lostChanceAudio);

        yield return new WaitForSeconds(0.5f);

        // On the last chance the wrong value is appended, so the recorded answer shows the failing
        // tap, such as "11, 14", and submitting with chanceAmount at 0 marks it wrong. Otherwise
        // every selection is cleared and the player starts the sequence again.
        if (chanceAmount == 0)
        {
            userOptionValueList.Add(in_optionValue);
            OnAnswerSubmitted();
        }
        else
        {
            for (int i = 0; i < optionObjectArray.Length; i++)
            {
                optionScriptArray[i].SetIsSelected(false);
            }
            userOptionValueList.Clear();
        }
    }



    /// <summary>
    /// Shrinks the black cover to reveal the board, then shows the first tutorial step with the
    /// localized prompt.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        // The 0.5 s wait outlasts the 0.3 s scale tween, so the cover is deactivated only after it
        // reaches zero size.
        yield return new WaitForSeconds(0.5f);

        blackCoverSpriteObject.SetActive(false);

        yield return new WaitForSeconds(1f);

        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);

        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        yield return new WaitForSeconds(0.5f);

        OnOffButtons(true);
    }

    /// <summary>
    /// A correct answer moves the tutorial to its second step; a wrong one shows localized
    /// feedback, resets chances and selections after a second, and then restores the prompt.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        if (isCorrect)
        {
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            yield return new WaitForSeconds(0.1f);

            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            yield return new WaitForSeconds(1f);
            ResetQuestionForTutorial();
            yield return new WaitForSeconds(1f);

            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        }
    }

    /// <summary>
    /// Reveals the board, then tells the adaptive manager that the question can be answered and
    /// starts the RandomTScaleScript tween that OnAnswerSubmitted stops.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        //scale in black cover
        Debug.Log("run animation of initializing question");

        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);

        blackCoverSpriteObject.SetActive(false);

        if(GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        gameObject.GetComponent<RandomTScaleScript>().OnOffTweenScale(true);
    }

    /// <summary>
    /// Plays the result, records it and moves on. A correct answer gets fireworks, option
    /// particles, crowd and win sounds and ShowCorrect, and then the correct count is raised. A
    /// wrong answer gets losing sounds and ShowWrong, and then the answer panel pulses each answer
    /// option in order to show the right sequence.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");

        JsonAnswer userAnswer = new JsonAnswer();

        yield return new WaitForSeconds(0.3f);

        //incorrect, wrong, play wrong sfx, update user wrong, add to json
        //correct, correct, play correct sfx, update user correct, add to json

        if (isCorrect)
        {
            Debug.Log("correct");
            sfxAudioSource.PlayOneShot(fireworkAudio);

            for (int i = 0; i < optionObjectArray.Length; i++)
            {
                optionScriptArray[i].OnOffOptionParticle(true);
            }
            
            yield return new WaitForSeconds(1f);

            sfxAudioSource.PlayOneShot(happyCrowdAudio);

            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);

            ShowCorrect();

            yield return new WaitForSeconds(1.5f);

            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
        }
        else
        {
            Debug.Log("wrong");
            sfxAudioSource.PlayOneShot(unhappyCrowdAudio);
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            ShowWrong();

            yield return new WaitForSeconds(2f);

            userAnswer.correct = "0";

            answerDisplayScript.PlayCorrectPanelIn();
            yield return new WaitForSeconds(0.5f);


            for (int i = 0; i < answerOptionObjectArray.Length; i++)
            {
                TweenScale.Begin(answerOptionObjectArray[i], 0.3f, new Vector3(1.1f, 1.1f, 1f));
                yield return new WaitForSeconds(0.4f);
                TweenScale.Begin(answerOptionObjectArray[i], 0.3f, new Vector3(1f, 1f, 1f));

                yield return new WaitForSeconds(0.3f);
            }
            yield return new WaitForSeconds(2.5f);
            answerDisplayScript.PlayCorrectPanelOut();
        }

        if(GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode waits frame by frame until the feedback controller's animation
            // finishes, so the answer is recorded only after it ends.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        yield return new WaitForSeconds(1f);

        // The recorded answer uses the joined string from OnAnswerSubmitted and the id of the
        // question set up for this round.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;

        AddUserAnswerIntoList(userAnswer);

        // The cover is activated before its scale tween so that the tween can run, and it hides
        // the board while the next question is prepared.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);

        yield return new WaitForSeconds(0.2f);

        ownQuestionIndex++;

        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode scores and advances here; in adaptive mode this coroutine ends after
        // updating the progress bar.
        if(GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);

            // In accuracy mode one wrong answer ends the game and clears the correct count.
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
