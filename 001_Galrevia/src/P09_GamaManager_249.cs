/*
 * Runs a number-pattern round in which five values sit on a bridge, one or two inner ones are
 * hidden, and the player picks one of four options: the real step, such as "+2" or "x3", or one of
 * three generated distractors. OnStart caches components and slot positions once. Each question
 * then runs in a fixed order: ResetObjectsBeforeQuestion clears state and shuffles the option
 * anchors, SetUpDummyQuestion or SetUpRealQuestion fills the slots and options from that shuffle,
 * and an intro coroutine reveals the scene. A submitted option is compared with the answer string,
 * and a coroutine animates workers filling the gaps. It then records the answer and score, and
 * either ends the run or asks for the next question. The shared fields currentQuestionClass,
 * emptySlotID1/2, slot2Object, displaySlotValueArray and randomArrangementArray carry state
 * between these steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Fills in the GameManager_ZapZapMath overrides for the bridge game. OnStart dereferences the
/// public object references without null checks, so they must be assigned before it runs.
/// </summary>
public class P09_GamaManager_249: GameManager_ZapZapMath
{
    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;

    /// <summary>
    /// The question in play, set by SetUpDummyQuestion or SetUpRealQuestion. Answer checking,
    /// distractor generation and the submit coroutine all read it.
    /// </summary>
    ResponseQuestion_P249 currentQuestionClass = new ResponseQuestion_P249();

    public GameObject tutorialMainParent;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    int tutorialIndex;

    /// <summary>
    /// A single story sentence, localized into storyLabelClass in OnStart.
    /// </summary>
    string storyTextArray = "We are fixing the broken bridge.";

    string tutorialText1 = "Look at the bridge and identify the pattern.";
    string tutorialText2 = "Drag the correct pattern to the answer slot.";
    string tutorialWrongFeedbackString = "That's not right. Try again.";
    string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    public bool isInteractiveTutorial;
    /// <summary>
    /// Result of the last string comparison in OnAnswerSubmitted. Both submit coroutines branch on
    /// it.
    /// </summary>
    public bool isCorrect;
    /// <summary>
    /// Set only in OnStart, right after the question index is reset.
    /// </summary>
    public int currentQuestionId;

    public GameObject blackCoverSpriteObject;

    public GameObject answerSlotLabelObject;
    public GameObject answerSlotObject;
    public GameObject slot1Object;
    public GameObject slot2Object;
    public Sprite slotSprite;
    public Sprite woodSprite;
    /// <summary>
    /// Indices of the hidden slots in the five-slot arrays, always between 1 and 3. Index
    /// emptySlot-1 therefore always names a real value to the left. emptySlotID2 is assigned only
    /// by the two-slot layout, so after a one-slot layout it still holds an older value.
    /// </summary>
    public int emptySlotID1, emptySlotID2;
    /// <summary>
    /// The option chosen by the player, copied from its P09_OptionScript on submit.
    /// ResetObjectsBeforeQuestion resets it to empty, with -1 and false for the two fields below.
    /// </summary>
    public string userAnswerString;
    public int userAnswerIntValue;
    public bool userAnswerIsAdd;
    public GameObject worker1Object, worker2Object;
    P09_WorkerScript worker1ScriptClass, worker2ScriptClass;
    public GameObject fixingParticle1, fixingParticle2;
    public GameObject pauseMenuPanel;
    public AudioSource workerAudioSource1, workerAudioSource2;
    public AudioClip waterDropAudio, fixingBridgeAudio;
    /// <summary>
    /// Four labels that show "?" until an answer is submitted and then repeat the chosen option.
    /// </summary>
    public GameObject[] patternLabelObjectArray = new GameObject[4];
    /// <summary>
    /// Slot objects 0 to 4, parallel to displayLabelObjectArray and displaySlotValueArray, which
    /// hold param_1 to param_5 from left to right.
    /// </summary>
    public GameObject[] displaySlotObjectArray = new GameObject[5];
    public GameObject[] displayLabelObjectArray = new GameObject[5];
    public GameObject[] optionObjectArray = new GameObject[4];
    /// <summary>
    /// Filled from optionObjectArray in OnStart. Every option call in this class goes through these
    /// cached scripts.
    /// </summary>
    P09_OptionScript[] optionScriptArray = new P09_OptionScript[4];
    /// <summary>
    /// Screen anchors for the four options. randomArrangementArray is a permutation of 0 to 3 that
    /// picks an anchor for each option, which keeps the correct answer (always option 0) from
    /// having a fixed place.
    /// </summary>
    public GameObject[] initialPositionObjectArray = new GameObject[4];
    public string[] displaySlotValueArray = new string[5];
    public int[] randomArrangementArray = new int[4];

    /// <summary>
    /// The only tutorial question. dummyQuestionList holds just this entry, so a dummy lookup works
    /// only while GetCurrentQuestionIndex returns 0.
    /// </summary>
    ResponseQuestion_P249 dummyQuestion1 = new ResponseQuestion_P249();
    List<ResponseQuestion_P249> dummyQuestionList;

    /// <summary>
    /// Local positions recorded in OnStart. Resets restore the slots to them, and the fixing
    /// particles are placed at them.
    /// </summary>
    Vector3[] initialSlotObjectPosition = new Vector3[5];

    #region Json Data

    /// <summary>
    /// Newtonsoft fills these classes by member name, so the JSON keys must match data, questions
    /// and param_1 to param_5.
    /// </summary>
    public class JsonResponse_P249 : JsonResponse
    {
        public ResponseData_P249 data { get; set; }
    }

    public class ResponseData_P249 : ResponseData
    {
        public List<ResponseQuestion_P249> questions { get; set; }
    }

    /// <summary>
    /// param_1 to param_5 are the five bridge values from left to right, as integer strings. The
    /// inherited answer is a signed step such as "+2" or "x3".
    /// </summary>
    public class ResponseQuestion_P249 : ResponseQuestion
    {
        public string param_1;
        public string param_2;
        public string param_3;
        public string param_4;
        public string param_5;
    }

    JsonResponse_P249 questionData;
    /// <summary>
    /// Picks the data source from useDummyData. Each setup method sets that flag just before
    /// calling here, and the real path needs questionData to be deserialized already.
    /// </summary>
    protected ResponseQuestion_P249 GetCurrentQuestion()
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
    /// Replaces questionData completely. GetQuestionResponseData returns its data, so it is null
    /// until this has run.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P249>(jsonString);
    }
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    #endregion

    /// <summary>
    /// Component caching and slot position capture happen here, before any question setup reads or
    /// moves those objects. The dummy list is built last so it is ready before the tutorial asks
    /// for it.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        isInteractiveTutorial = false;
        isCorrect = false;

        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        worker1ScriptClass = worker1Object.GetComponent<P09_WorkerScript>();
        worker2ScriptClass = worker2Object.GetComponent<P09_WorkerScript>();

        // Positions are taken before any animation moves the slots. Later resets put every slot
        // back to these values.
        for (int i = 0; i < displaySlotObjectArray.Length; i++)
        {
            initialSlotObjectPosition[i] = displaySlotObjectArray[i].transform.localPosition;
        }

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i] = optionObjectArray[i].GetComponent<P09_OptionScript>();
        }

        fixingParticle1.SetActive(false);
        fixingParticle2.SetActive(false);

        storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);
        // The continue panel's label is set here, ahead of time, because that panel is shown right
        // after a correct tutorial answer.
        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);
        // The black cover starts at full scale. Each intro coroutine shrinks it to reveal the
        // scene.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        OffAllInteractiveTutorialObjects();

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

    /// <summary>
    /// The reset has to come first. It clears the slot values and shuffles randomArrangementArray,
    /// and the setup methods then read that shuffle through SetUpRandomAnswer. Game statuses other
    /// than the tutorial or a started game only get the reset.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus());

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
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
    }

    /// <summary>
    /// Colliders are switched off first so no second option can be submitted while the feedback
    /// coroutine runs. The check is exact string equality, so "+2" and "+ 2" are different answers.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        OffAllOptions();

        isCorrect = false;
        if (userAnswerString == currentQuestionClass.answer)
        {
            isCorrect = true;
        }

        // In any other status the options stay disabled and nothing else happens.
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
    /// No transition animation runs between questions. The next one is set up at once, and its
    /// intro coroutine handles the reveal.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Builds the 2, 4, 6, 8, 10 sequence with step "+2". Its difficulty "1" selects the "+n"
    /// distractor branch. The same dummyQuestion1 instance is rewritten and added to a new list on
    /// each call.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P249>();

        dummyQuestion1.id = "1";
        dummyQuestion1.question = "+2";
        dummyQuestion1.answer = "+2";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.param_1 = "2";
        dummyQuestion1.param_2 = "4";
        dummyQuestion1.param_3 = "6";
        dummyQuestion1.param_4 = "8";
        dummyQuestion1.param_5 = "10";
        dummyQuestionList.Add(dummyQuestion1);
    }

    void Update()
    {
        // A pause panel scaled above 0.2 on x counts as open. Both particles are hidden every
        // frame while it stays open and are not turned back on here.
        if (pauseMenuPanel.transform.localScale.x > 0.2f)
        {
            fixingParticle1.SetActive(false);
            fixingParticle2.SetActive(false);
        }
    }

    /// <summary>
    /// Closes every tutorial overlay and hands over to ProceedToPlayingGame, which calls StartGame.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();
        isInteractiveTutorial = false;
        ProceedToPlayingGame();
    }

    public void OnClickTapAnywhereContainer()
    {
        // A tap only moves the tutorial from step 0 to step 1. It does nothing while any other
        // step is showing.
        if (tutorialStepObjectList[0].activeSelf == true)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);

            for (int i = 0; i < optionObjectArray.Length; i++)
            {
                // The options enter only at this step, because the tutorial intro sent them off
                // screen.
                optionScriptArray[i].PutOptionInScreen();
            }
        }
    }

    /// <summary>
    /// The object passed in must carry a P09_OptionScript, since its value, integer and operation
    /// are all read from that script.
    /// </summary>
    public void OnClickSubmitButton(GameObject in_optionObject)
    {
        Debug.Log("pressing submit button");
        userAnswerString = in_optionObject.GetComponent<P09_OptionScript>().optionValue;
        userAnswerIntValue = in_optionObject.GetComponent<P09_OptionScript>().optionIntValue;
        userAnswerIsAdd = in_optionObject.GetComponent<P09_OptionScript>().isAddition;
        OnAnswerSubmitted();
    }

    /// <summary>
    /// The tutorial always uses the one-slot layout, whatever difficulty the dummy question has.
    /// </summary>
    void SetUpDummyQuestion()
    {
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();

        Debug.Log("set up dummy question: " + currentQuestionClass.answer + ", option list: " + currentQuestionClass.param_1 + ", " + currentQuestionClass.param_2 + ", " + currentQuestionClass.param_3 + ", " + currentQuestionClass.param_4 + ", " + currentQuestionClass.param_5);

        displaySlotValueArray[0] = currentQuestionClass.param_1;
        displaySlotValueArray[1] = currentQuestionClass.param_2;
        displaySlotValueArray[2] = currentQuestionClass.param_3;
        displaySlotValueArray[3] = currentQuestionClass.param_4;
        displaySlotValueArray[4] = currentQuestionClass.param_5;

        SetUpEmptySlotDifficulty1();
        SetUpRandomAnswer();
    }

    void SetUpRealQuestion()
    {
        useDummyData = false;

        currentQuestionClass = GetCurrentQuestion();

        Debug.Log("set up question: " + currentQuestionClass.answer + ", option list: " + currentQuestionClass.param_1 + ", " + currentQuestionClass.param_2 + ", " + currentQuestionClass.param_3 + ", " + currentQuestionClass.param_4 + ", " + currentQuestionClass.param_5);

        displaySlotValueArray[0] = currentQuestionClass.param_1;
        displaySlotValueArray[1] = currentQuestionClass.param_2;
        displaySlotValueArray[2] = currentQuestionClass.param_3;
        displaySlotValueArray[3] = currentQuestionClass.param_4;
        displaySlotValueArray[4] = currentQuestionClass.param_5;

        // Difficulties 1 and 3 hide one slot, while 2, 4 and 5 hide two, matching the coroutines
        // that bring in the second worker for 2, 4 and 5. Any other value only logs, and no layout
        // is applied.
        switch (currentQuestionClass.difficulty)
        {
            case "1":
                SetUpEmptySlotDifficulty1();
                break;
            case "2":
                SetUpEmptySlotDifficulty2();
                break;
            case "3":
                SetUpEmptySlotDifficulty1();
                break;
            case "4":
                SetUpEmptySlotDifficulty2();
                break;
            case "5":
                SetUpEmptySlotDifficulty2();
                break;
            default:
                Debug.Log("error in set up real question");
                break;
        }
        SetUpRandomAnswer();
    }

    void SetUpEmptySlotDifficulty1()
    {
        // Unity's integer Random.Range leaves out the maximum, so this gives 1, 2 or 3. The first
        // and last values always stay visible. For example, 2 hides param_3.
        emptySlotID1 = Random.Range(1, 4);
        slot1Object = displaySlotObjectArray[emptySlotID1];
        displayLabelObjectArray[emptySlotID1].SetActive(false);
        displaySlotObjectArray[emptySlotID1].SetActive(false);

        // Every other slot is turned back on and relabelled, because a previous question may have
        // hidden it.
        for (int i = 0; i < displaySlotObjectArray.Length; i++)
        {
            if (i != emptySlotID1)
            {
                displaySlotObjectArray[i].SetActive(true);
                displayLabelObjectArray[i].SetActive(true);
                displayLabelObjectArray[i].GetComponent<UILabel>().text = displaySlotValueArray[i];
            }
        }
    }

    void SetUpEmptySlotDifficulty2()
    {
        // The pairs are (1,2), (1,3) or (2,3), always in ascending order. The hidden values stay
        // in displaySlotValueArray, so the second gap can still be computed from its left
        // neighbour even when that neighbour is also hidden.
        int[] emptySlotIDArray = ReturnTwoEmptySlotID();
        emptySlotID1 = emptySlotIDArray[0];
        slot1Object = displaySlotObjectArray[emptySlotID1];
        displayLabelObjectArray[emptySlotID1].SetActive(false);
        displaySlotObjectArray[emptySlotID1].SetActive(false);

        emptySlotID2 = emptySlotIDArray[1];
        slot2Object = displaySlotObjectArray[emptySlotID2];
        displayLabelObjectArray[emptySlotID2].SetActive(false);
        displaySlotObjectArray[emptySlotID2].SetActive(false);

        for (int i = 0; i < displaySlotObjectArray.Length; i++)
        {
            if ((i != emptySlotID1) && (i != emptySlotID2))
            {
                displaySlotObjectArray[i].SetActive(true);
                displayLabelObjectArray[i].SetActive(true);
                displayLabelObjectArray[i].GetComponent<UILabel>().text = displaySlotValueArray[i];
            }
        }
    }

    /// <summary>
    /// Builds a random permutation of 0 to 3 by rejection. It draws 0 to 3 and keeps a draw only if
    /// it is not already stored, and the -1 sentinels mean no real draw matches an empty cell. For
    /// example, draws 2, 2, 0, 3, 0, 1 give [2, 0, 3, 1].
    /// </summary>
    void RandomizeOptionArrangement()
    {
        Debug.Log("randomize options arrangement");

        randomArrangementArray = new int[4];
        for (int i = 0; i < randomArrangementArray.Length; i++)
        {
            randomArrangementArray[i] = -1;
        }

        int randomArrangementArrayID = 0;
        bool isNumberExist = false;
        do
        {
            isNumberExist = false;
            int currentRandomNum = Random.Range(0, 4);
            for (int i = 0; i < randomArrangementArray.Length; i++)
            {
                if (currentRandomNum == randomArrangementArray[i])
                {
                    isNumberExist = true;
                    break;
                }
            }

            if (isNumberExist == false)
            {
                randomArrangementArray[randomArrangementArrayID] = currentRandomNum;
                randomArrangementArrayID++;
            }
        } while (randomArrangementArrayID < 4);
    }

    /// <summary>
    /// Each of the three pairs is equally likely. Range(0, 3) yields only 0 to 2, so the switch
    /// always assigns one of them.
    /// </summary>
    int[] ReturnTwoEmptySlotID()
    {
        int[] ret = new int[2];
        int randomNum = Random.Range(0, 3);
        switch (randomNum)
        {
            case 0:
                ret = new int[2] { 1, 2 };
                break;
            case 1:
                ret = new int[2] { 1, 3 };
                break;
            case 2:
                ret = new int[2] { 2, 3 };
                break;
        }
        return ret;
    }

    /// <summary>
    /// Option 0 always gets the correct answer, and options 1 to 3 get distractors 0 to 2. The
    /// shuffle decides where each option sits, so randomArrangementArray must already be filled by
    /// ResetObjectsBeforeQuestion.
    /// </summary>
    void SetUpRandomAnswer()
    {
        optionScriptArray[0].SetUpOption(currentQuestionClass.answer, initialPositionObjectArray[randomArrangementArray[0]]);
        string[] randomOption = ReturnRandomAnswerArray();
        for (int i = 1; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].SetUpOption(randomOption[i - 1], initialPositionObjectArray[randomArrangementArray[i]]);
        }
    }

    /// <summary>
    /// Builds three distractors in the same form as the answer. Any difficulty outside 1 to 5
    /// returns the array of three nulls.
    /// </summary>
    string[] ReturnRandomAnswerArray()
    {
        string[] ret = new string[3];
        int[] intValueArray = new int[3];

        // Gives 0 to 10. Only the difficulty 3 and 4 branch uses it, to pick among three fixed
        // sets.
        int randomNum = Random.Range(0, 11); //0,1,2,3,...,10

        string currentAnswerString = currentQuestionClass.answer;

        if (((currentQuestionClass.difficulty == "1") || (currentQuestionClass.difficulty == "2")))
        {
            intValueArray = new int[3];
            for (int i = 0; i < intValueArray.Length; i++)
            {
                intValueArray[i] = -1;
            }

            // The answer must be "+" followed by an integer, or int.Parse throws. The loop draws 1
            // to 10 and keeps values that are neither stored already nor equal to the answer. For
            // example, answer "+2" may give "+7", "+1", "+9".
            int currentAnswerInt = int.Parse(currentAnswerString.Replace("+", string.Empty));
            int intValueArrayID = 0;
            bool isNumberExist = false;
            do
            {
                isNumberExist = false;
                int currentRandomNum = Random.Range(1, 11);
                for (int i = 0; i < intValueArray.Length; i++)
                {
                    if ((currentRandomNum == intValueArray[i]) || (currentRandomNum == currentAnswerInt))
                    {
                        isNumberExist = true;
                        break;
                    }
                }

                if (isNumberExist == false)
                {
                    intValueArray[intValueArrayID] = currentRandomNum;
                    intValueArrayID++;
                }
            } while (intValueArrayID < 3);

            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = "+" + intValueArray[i].ToString();
            }
        }
        else if ((currentQuestionClass.difficulty == "3") || (currentQuestionClass.difficulty == "4"))
        {
            // The answer must be "x" followed by a factor. Draws 0 to 3, 4 to 7 and 8 to 10 each
            // choose a fixed set without that factor. For example, "x3" with a draw of 5 gives
            // "x1", "x4", "x5". A factor outside 1 to 5 falls to default, which leaves the zeros
            // of the new array, so all three options read "x0".
            int currentAnswerInt = int.Parse(currentAnswerString.Replace("x", string.Empty));
            switch (currentAnswerInt)
            {
                case 1:
                    if (randomNum <= 3) //0,1,2,3
                    {
                        intValueArray = new int[3] { 2, 3, 4 };
                    }
                    else if ((randomNum > 3) && (randomNum <= 7)) //4,5,6,7
                    {
                        intValueArray = new int[3] { 3, 4, 5 };
                    }
                    else if ((randomNum > 7) && (randomNum <= 10)) //8,9,10
                    {
                        intValueArray = new int[3] { 2, 3, 5 };
                    }
                    break;
                case 2:
                    if (randomNum <= 3)
                    {
                        intValueArray = new int[3] { 1, 3, 4 };
                    }
                    else if ((randomNum > 3) && (randomNum <= 7))
                    {
                        intValueArray = new int[3] { 3, 4, 5 };
                    }
                    else if ((randomNum > 7) && (randomNum <= 10))
                    {
                        intValueArray = new int[3] { 1, 3, 5 };
                    }
                    break;
                case 3:
                    if (randomNum <= 3)
                    {
                        intValueArray = new int[3] { 2, 1, 4 };
                    }
                    else if ((randomNum > 3) && (randomNum <= 7))
                    {
                        intValueArray = new int[3] { 1, 4, 5 };
                    }
                    else if ((randomNum > 7) && (randomNum <= 10))
                    {
                        intValueArray = new int[3] { 2, 1, 5 };
                    }
                    break;
                case 4:
                    if (randomNum <= 3)
                    {
                        intValueArray = new int[3] { 2, 3, 1 };
                    }
                    else if ((randomNum > 3) && (randomNum <= 7))
                    {
                        intValueArray = new int[3] { 3, 1, 5 };
                    }
                    else if ((randomNum > 7) && (randomNum <= 10))
                    {
                        intValueArray = new int[3] { 2, 3, 5 };
                    }
                    break;
                case 5:
                    if (randomNum <= 3)
                    {
                        intValueArray = new int[3] { 2, 3, 4 };
                    }
                    else if ((randomNum > 3) && (randomNum <= 7))
                    {
                        intValueArray = new int[3] { 3, 4, 1 };
                    }
                    else if ((randomNum > 7) && (randomNum <= 10))
                    {
                        intValueArray = new int[3] { 2, 3, 1 };
                    }
                    break;
                default:
                    break;
            }

            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = "x" + intValueArray[i].ToString();
            }
        }
        else if (currentQuestionClass.difficulty == "5")
        {
            intValueArray = new int[3];
            for (int i = 0; i < intValueArray.Length; i++)
            {
                intValueArray[i] = -1;
            }

            // The "+" sign is checked before "x". An answer with neither sign leaves the string
            // empty, and int.Parse then throws a FormatException.
            string removedParameterAnswerString = string.Empty;
            if (currentAnswerString.Contains("+") == true)
            {
                Debug.Log("set up option by remove +: " + currentAnswerString);
                removedParameterAnswerString = currentAnswerString.Replace("+", string.Empty);
            }
            else if (currentAnswerString.Contains("x") == true)
            {
                Debug.Log("set up option by remove x: " + currentAnswerString);
                removedParameterAnswerString = currentAnswerString.Replace("x", string.Empty);
            }

            int removedParameterAnswerInt = int.Parse(removedParameterAnswerString);

            // Same distinct draw as the "+" branch. Only the numbers are compared with the answer,
            // so neither "+n" nor "xn" can repeat the answer's own number.
            int intValueArrayID = 0;
            bool isNumberExist = false;
            do
            {
                isNumberExist = false;
                int currentRandomNum = Random.Range(1, 11);
                for (int i = 0; i < intValueArray.Length; i++)
                {
                    if ((currentRandomNum == intValueArray[i]) || (currentRandomNum == removedParameterAnswerInt))
                    {
                        isNumberExist = true;
                        break;
                    }
                }

                if (isNumberExist == false)
                {
                    intValueArray[intValueArrayID] = currentRandomNum;
                    intValueArrayID++;
                }
            } while (intValueArrayID < 3);

            for (int i = 0; i < ret.Length; i++)
            {
                // Each distractor gets "+" with a 4-in-5 chance and "x" with a 1-in-5 chance.
                int randomParam = Random.Range(0, 5); //0,1,2,3,4
                if (randomParam < 4) //0,1,2,3
                    ret[i] = "+" + intValueArray[i].ToString();
                else //4
                    ret[i] = "x" + intValueArray[i].ToString();
            }
        }

        return ret;
    }

    //add or mult
    int ReturnRandomNumber(bool in_isAdd)
    {
        // Additive steps come from 1 to 10 and multiplicative steps from 2 to 5, since the upper
        // bound is excluded.
        int temp = 0;
        if (in_isAdd == true)
        {
            temp = Random.Range(1, 11);
        }
        else
        {
            temp = Random.Range(2, 6);
        }
        return temp;
    }

    /// <summary>
    /// Returns every per-question field and object to its starting state. slot2Object is set to
    /// null here, and the submit coroutine relies on that to tell one-slot questions from two-slot
    /// ones.
    /// </summary>
    void ResetObjectsBeforeQuestion()
    {
        slot1Object = null;
        slot2Object = null;
        userAnswerIntValue = -1;
        userAnswerIsAdd = false;
        userAnswerString = string.Empty;

        Quaternion tempRotQuaternion = Quaternion.Euler(0, 0, 0);

        for (int i = 0; i < displaySlotValueArray.Length; i++)
        {
            displaySlotValueArray[i] = string.Empty;
            displaySlotObjectArray[i].transform.localPosition = initialSlotObjectPosition[i];

            //to reset the rotation of the slot objects
            displaySlotObjectArray[i].GetComponent<TweenRotation>().enabled = false;
            displaySlotObjectArray[i].transform.localRotation = tempRotQuaternion;
        }

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].ResetOptionOutScreen();
        }

        for (int i = 0; i < patternLabelObjectArray.Length; i++)
        {
            patternLabelObjectArray[i].GetComponent<UILabel>().text = "?";
        }

        answerSlotLabelObject.GetComponent<UILabel>().text = string.Empty;
        worker1Object.SetActive(false);
        worker2Object.SetActive(false);
        fixingParticle1.SetActive(false);
        fixingParticle2.SetActive(false);

        // The shuffle must happen here, before the setup methods pass it to SetUpRandomAnswer.
        RandomizeOptionArrangement();

        // The cover goes back to full size and active so the next intro can shrink it again.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    /// <summary>
    /// Used after a wrong tutorial answer. Options go out and back in with colliders on again,
    /// since OffAllOptions disabled them on submit. Slot layout and option anchors are kept.
    /// </summary>
    void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        answerSlotLabelObject.GetComponent<UILabel>().text = string.Empty;

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].ResetOptionOutScreen();
            optionScriptArray[i].PutOptionInScreen();
            optionScriptArray[i].OnOffCollider(true);
        }
    }

    void OffAllOptions()
    {
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].OnOffCollider(false);
        }
    }

    void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive(false);
        foreach (GameObject currentStepObject in tutorialStepObjectList)
        {
            currentStepObject.SetActive(false);
        }
    }

    /// <summary>
    /// The looping path assigns the clip and uses Play, so the sound can later be stopped with Stop
    /// on the source. The one-shot path leaves the source's clip unchanged.
    /// </summary>
    void PlayFeedbackAudio(AudioSource in_audioSource, AudioClip in_clip, bool in_isLoop)
    {
        //if loop is true then use play()
        //else use playoneshot()
        if (in_isLoop == true)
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

    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        // The cover shrinks over 0.3 seconds. The 0.5 second wait lets the tween finish before the
        // object is deactivated.
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);
        worker1Object.SetActive(true);
        worker1ScriptClass.WalkInLeftScreen();
        // The dummy question has difficulty "1", so only the first worker appears in the tutorial.
        if ((currentQuestionClass.difficulty == "2") || (currentQuestionClass.difficulty == "4") || (currentQuestionClass.difficulty == "5"))
        {
            worker2Object.SetActive(true);
            worker2ScriptClass.WalkInLeftScreen();
        }
        yield return new WaitForSeconds(0.2f);

        // Options stay off screen until the player taps through tutorial step 0.
        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].ResetOptionOutScreen();
        }

        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        tapAnywhereContainer.SetActive(true);
    }

    /// <summary>
    /// Tutorial answers are never recorded or scored. A correct one opens step 2, which holds the
    /// continue panel. A wrong one shows feedback for a second, resets the options, and restores
    /// the instruction a second later.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        if (isCorrect == true)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            yield return new WaitForSeconds(0.1f);
            tutorialStepObjectList[1].SetActive(false);
            tutorialStepObjectList[2].SetActive(true);
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            yield return new WaitForSeconds(1);
            ResetQuestionForTutorial();
            yield return new WaitForSeconds(1);
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
        }
    }

    /// <summary>
    /// Same reveal as the tutorial intro, except the options come on screen right away.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);
        worker1Object.SetActive(true);
        worker1ScriptClass.WalkInLeftScreen();
        if ((currentQuestionClass.difficulty == "2") || (currentQuestionClass.difficulty == "4") || (currentQuestionClass.difficulty == "5"))
        {
            worker2Object.SetActive(true);
            worker2ScriptClass.WalkInLeftScreen();
        }
        yield return new WaitForSeconds(0.2f);

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].PutOptionInScreen();
        }
    }

    /// <summary>
    /// Animates the chosen step into each gap and then scores the question. Gaps are filled with
    /// computed values whether or not the answer is right, while correctness comes only from the
    /// string check already made in OnAnswerSubmitted.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");

        JsonAnswer userAnswer = new JsonAnswer();

        for (int i = 0; i < optionObjectArray.Length; i++)
        {
            optionScriptArray[i].ResetOptionOutScreen();
        }

        answerSlotLabelObject.GetComponent<UILabel>().text = userAnswerString;

        for (int i = 0; i < patternLabelObjectArray.Length; i++)
        {
            patternLabelObjectArray[i].GetComponent<UILabel>().text = userAnswerString;
        }

        worker1ScriptClass.WalkAndFixSlot(emptySlotID1);
        yield return new WaitForSeconds(1);

        // The new value combines the left neighbour with the option's integer by adding or
        // multiplying. For example, with values 2, 4, 6, 8, 10, gap 3 and option "+3", it shows 6
        // + 3 = 9. The neighbour must parse as an integer.
        int slot1TempAnswer = -1;
        if (userAnswerIsAdd == true)
        {
            slot1TempAnswer = int.Parse(displaySlotValueArray[emptySlotID1 - 1]) + userAnswerIntValue;
        }
        else
        {
            slot1TempAnswer = int.Parse(displaySlotValueArray[emptySlotID1 - 1]) * userAnswerIntValue;
        }

        fixingParticle1.transform.localPosition = initialSlotObjectPosition[emptySlotID1];
        fixingParticle1.SetActive(true);
        fixingParticle1.GetComponent<ParticleSystem>().Play();
        // The fixing sound loops on the first source until Stop is called after the three-second
        // wait.
        PlayFeedbackAudio(workerAudioSource1, fixingBridgeAudio, true);
        displaySlotObjectArray[emptySlotID1].SetActive(true);
        displayLabelObjectArray[emptySlotID1].SetActive(true);
        displayLabelObjectArray[emptySlotID1].GetComponent<UILabel>().text = slot1TempAnswer.ToString();

        // Non-null only when the two-slot layout ran for this question, since
        // ResetObjectsBeforeQuestion nulls it.
        if ((slot2Object != null))
        {
            yield return new WaitForSeconds(1);
            worker2ScriptClass.WalkAndFixSlot(emptySlotID2);
            yield return new WaitForSeconds(1);

            // If both gaps are hidden, for example (1,2), this still reads the stored param for
            // slot 1, not the value just displayed there.
            int slot2TempAnswer = -1;
            if (userAnswerIsAdd == true)
            {
                slot2TempAnswer = int.Parse(displaySlotValueArray[emptySlotID2 - 1]) + userAnswerIntValue;
            }
            else
            {
                slot2TempAnswer = int.Parse(displaySlotValueArray[emptySlotID2 - 1]) * userAnswerIntValue;
            }

            fixingParticle2.transform.localPosition = initialSlotObjectPosition[emptySlotID2];
            fixingParticle2.SetActive(true);
            fixingParticle2.GetComponent<ParticleSystem>().Play();
            displaySlotObjectArray[emptySlotID2].SetActive(true);
            displayLabelObjectArray[emptySlotID2].SetActive(true);
            displayLabelObjectArray[emptySlotID2].GetComponent<UILabel>().text = slot2TempAnswer.ToString();
        }

        // Gives the fixing particles and sound three seconds before the result is shown.
        yield return new WaitForSeconds(3);

        workerAudioSource1.Stop();

        // The second worker is animated only for difficulties 2, 4 and 5, the same ones in which
        // the intro made it visible.
        if (isCorrect == true)
        {
            worker1ScriptClass.TestWalkingSuccess();
            if ((currentQuestionClass.difficulty == "2") || (currentQuestionClass.difficulty == "4") || (currentQuestionClass.difficulty == "5"))
            {
                worker2ScriptClass.TestWalkingSuccess();
            }

            yield return new WaitForSeconds(1);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            ShowCorrect();
            yield return new WaitForSeconds(1.5f);

            // The count is raised before the score is computed below. The score is correct count
            // times 1000, so a third correct answer gives "3000".
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
        }
        else
        {
            worker1ScriptClass.TestWalkingFail(emptySlotID1, displaySlotObjectArray[emptySlotID1]);
            if ((currentQuestionClass.difficulty == "2") || (currentQuestionClass.difficulty == "4") || (currentQuestionClass.difficulty == "5"))
            {
                worker2ScriptClass.TestWalkingFail(emptySlotID2, displaySlotObjectArray[emptySlotID2]);
            }

            yield return new WaitForSeconds(1);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            ShowWrong();
            yield return new WaitForSeconds(2);

            // The water-drop sound plays once on the first source. It leaves that source's looping
            // clip unchanged.
            PlayFeedbackAudio(workerAudioSource1, waterDropAudio, false);

            userAnswer.correct = "0";
            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
        }

        yield return new WaitForSeconds(0.5f);

        // The cover grows back over the scene before the next question. Its setup sets it to full
        // size and active again.
        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.one);

        // Every scored question is recorded with its id, the chosen option string, and correct set
        // to "1" or "0".
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(1);

        // In accuracy mode a wrong answer resets the correct count and ends the run. Every other
        // mode moves on to the next question whatever the result.
        if ((isCorrect == false) && (gameTypeID == GameSetting.GameTypeID.ACCURACY))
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
    /// Only logs. The tutorial steps are moved on by the tap, submit and continue handlers instead.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
}
