/*
 * Runs one round-based shape-sorting minigame. A customer pair walks in, and a question shows a
 * shape either as an icon or as a localized name. The player picks one or two gifts of that shape
 * from six shuffled options into gift boxes, then submits. Questions come from
 * Json.NET-deserialized data during play, or from five built-in dummy questions during the
 * tutorial; GetCurrentQuestion chooses between them through useDummyData. InitializeQuestion first
 * resets the scene, then sets up options by difficulty and starts an intro coroutine.
 * OnAnswerSubmitted grades the picks and starts a tutorial or game coroutine, and the game
 * coroutine records the answer and score before moving to the next question or ending the game.
 */
using System.Collections;
using System.Collections.Generic;
using Galrevia.StringExtensions;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Overrides the hooks of GameManager_ZapZapMath. OnStart caches scene references and initial
/// positions, and it has to run before any question is set up, because every setup and animation
/// method reads those caches.
/// </summary>
public class P26_GameManager_194 : GameManager_ZapZapMath
{
    #region "Database Classes"
    /// <summary>
    /// Json.NET target for the question payload; data is typed so the questions deserialize as
    /// ResponseQuestion_P194.
    /// </summary>
    public class JsonResponse_P194 : JsonResponse
    {
        public ResponseData_P194 data { get; set; }
    }

    public class ResponseData_P194 : ResponseData
    {
        /// <summary>
        /// Indexed by GetCurrentQuestionIndex when useDummyData is false; an index past the end of
        /// the list throws.
        /// </summary>
        public List<ResponseQuestion_P194> questions { get; set; }
    }

    /// <summary>
    /// Adds no fields. The id, question and difficulty used here come from ResponseQuestion:
    /// question holds a shape ID (C, R, S or T, as mapped in SetUpQuestionShapeName), and
    /// difficulty is handled as a string from "1" to "5".
    /// </summary>
    public class ResponseQuestion_P194 : ResponseQuestion
    {
        public ResponseQuestion_P194()
        {
        }
    }
    #endregion

    #region "Variables"
    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public List<GameObject> tutorialHighlightList;

    /// <summary>
    /// Filled by DeserializeObjectFromJson and read only when useDummyData is false.
    /// </summary>
    private JsonResponse_P194 questionData;
    private List<ResponseQuestion_P194> dummyQuestionList;
    /// <summary>
    /// Question being played. Its id is written into the answer record at the end of the submit
    /// coroutine, so it must stay unchanged while that coroutine runs.
    /// </summary>
    private ResponseQuestion_P194 currentQuestionClass = new ResponseQuestion_P194();
    /// <summary>
    /// These English strings go through GameSetting.GetLocalizedString before display and are never
    /// shown directly.
    /// </summary>
    private string storyTextArray = "Greetings! There are too many customers for me to handle today. Help me sell these gifts.";
    private string tutorialText1 = "Observe the shape the customer is asking for and select all gifts with the correct shape";
    private string tutorialText2 = "Drag and drop the answer to this kid.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";
    /// <summary>
    /// Tutorial questions, filled in by GenerateDummyQuestions from OnStart.
    /// </summary>
    private ResponseQuestion_P194 dummyQuestion1 = new ResponseQuestion_P194();
    private ResponseQuestion_P194 dummyQuestion2 = new ResponseQuestion_P194();
    private ResponseQuestion_P194 dummyQuestion3 = new ResponseQuestion_P194();
    private ResponseQuestion_P194 dummyQuestion4 = new ResponseQuestion_P194();
    private ResponseQuestion_P194 dummyQuestion5 = new ResponseQuestion_P194();
    public bool isCorrect;
    /// <summary>
    /// For each option index i, this holds the screen slot (0 to 5) whose position in
    /// initialOptionPosition that option takes. A fresh permutation is built before every question.
    /// </summary>
    public int[] randomOptionArrangement = new int[6];
    public int currentQuestionId;
    public string userAnswerString;
    public GameObject pauseMenuPanel, submitButtonObject;
    /// <summary>
    /// Shape ID of the current question. Answer and decoy options are built from it, and it selects
    /// the icon or name that is shown.
    /// </summary>
    public string questionShapeID;
    /// <summary>
    /// Number of gifts the player must pick for this question, 1 or 2; it is also the number of
    /// boxes shown.
    /// </summary>
    public int totalAnswerNumber;
    public GameObject[] optionObjectArray = new GameObject[6];
    /// <summary>
    /// Option held by each gift box, by box index. It is replaced with an empty array before each
    /// question, so RemoveChosenOption sees null for boxes not yet used.
    /// </summary>
    private GameObject[] userAnswerOptionArray = new GameObject[2];
    /// <summary>
    /// Picked options in pick order. Grading and the answer string read this list, not the box
    /// array.
    /// </summary>
    private List<GameObject> userAnswerOptionList = new List<GameObject>();
    /// <summary>
    /// Icons by shape: 0 circle, 1 rectangle, 2 square, 3 triangle, matching the indexes used in
    /// SetUpQuestionShapeIcon.
    /// </summary>
    public GameObject[] questionIconObjectArray = new GameObject[4];
    public GameObject[] childObjectArray = new GameObject[2];
    public GameObject[] parentObjectArray = new GameObject[4];
    public GameObject[] chosenGiftParentArray = new GameObject[2];
    public GameObject[] chosenGiftSpriteObjectArray = new GameObject[2];
    public GameObject[] chosenGiftTopObjectArray = new GameObject[2];
    public GameObject[] chosenGiftButtonArray = new GameObject[2];
    public GameObject[] chosenGiftParticleArray = new GameObject[2];
    public GameObject questionLabelObject, blackCoverSpriteObject, questionPanel;
    public AudioClip[] customerRequestAudioArray = new AudioClip[3];
    public AudioClip[] customerHappyAudioArray = new AudioClip[3];
    public AudioClip[] customerAngryAudioArray = new AudioClip[3];
    public AudioClip cashierClingAudio;
    public AudioSource sfxAudioSource;
    /// <summary>
    /// Customer scripts cached in OnStart in the same order as childObjectArray and
    /// parentObjectArray; childID and parentID pick one of each per question.
    /// </summary>
    private P26_CustomerScript_194[] childScriptArray = new P26_CustomerScript_194[2];
    private P26_CustomerScript_194[] parentScriptArray = new P26_CustomerScript_194[4];
    private UI2DSprite[] chosenGiftSpriteClass = new UI2DSprite[2];
    private int childID, parentID;
    /// <summary>
    /// Resting positions recorded in OnStart, which the gift and lid animations tween back to.
    /// </summary>
    private Vector3 initialGiftTopPosition, initialGiftSpritePosition;
    /// <summary>
    /// Home slot of each option, captured in OnStart before any option moves. The loops run over
    /// optionObjectArray.Length while this array and the arrangement array are fixed at six, so six
    /// options are expected.
    /// </summary>
    private Vector3[] initialOptionPosition = new Vector3[6];
    private int tutorialIndex;

    /// <summary>
    /// True while the matching gift box holds no pick. OnClickOption fills box 1 before box 2.
    /// </summary>
    private bool isBox1Empty, isBox2Empty;
    #endregion

    #region "Base Methods"
    /// <summary>
    /// Json.NET maps the top-level data and its questions list onto the typed P194 classes.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P194>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return this.questionData.data;
    }

    /// <summary>
    /// Chooses the question source from useDummyData, which SetUpDummyQuestion and
    /// SetUpRealQuestion set just before calling here.
    /// </summary>
    protected ResponseQuestion_P194 GetCurrentQuestion()
    {
        if(!useDummyData)
        {
            return questionData.data.questions[GetCurrentQuestionIndex()];
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
    }

    /// <summary>
    /// Runs once, before any question; the cached positions and component arrays are needed by
    /// every setup and animation method below.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        // Only box 0's positions are stored. Box 1's sprite and lid tween to these same local
        // positions, so both boxes share one local layout.
        initialGiftTopPosition = chosenGiftTopObjectArray[0].transform.localPosition;
        initialGiftSpritePosition = chosenGiftSpriteObjectArray[0].transform.localPosition;

        for(int i = 0; i < optionObjectArray.Length; i++)
        {
            initialOptionPosition[i] = optionObjectArray[i].transform.localPosition;
        }
        for(int i = 0; i < chosenGiftSpriteObjectArray.Length; i++)
        {
            chosenGiftSpriteClass[i] = chosenGiftSpriteObjectArray[i].GetComponent<UI2DSprite>();
        }
        for(int i = 0; i < childObjectArray.Length; i++)
        {
            childScriptArray[i] = childObjectArray[i].GetComponent<P26_CustomerScript_194>();
        }
        for(int i = 0; i < parentObjectArray.Length; i++)
        {
            parentScriptArray[i] = parentObjectArray[i].GetComponent<P26_CustomerScript_194>();
        }
        
        // The game starts with the tutorial overlay hidden, input off and the black cover at full
        // scale over the scene; the intro coroutines later shrink the cover.
        OffAllInteractiveTutorialObjects();
        OnOffButtons(false);
        storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);
        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);
        blackCoverSpriteObject.SetActive(true);
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        // The dummy questions must exist before ProceedToGameTutorial reads them through
        // GetCurrentQuestion.
        GenerateDummyQuestions();
        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {
    }

    protected override void OnJsonDataDeserialized()
    {
    }

    /// <summary>
    /// Opens the first question; ProceedToGameTutorial and ProceedToPlayingGame also reach
    /// InitializeQuestion directly.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    /// <summary>
    /// Always resets the scene first. It then picks dummy or real data and the matching intro
    /// coroutine from the current game status; in any other status, only the reset happens.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());
        ResetObjectsBeforeQuestion();
        if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            SetUpDummyQuestion();
            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
        }
        else if(GetCurrentGameStatus() == GameStatus.GAME_STARTED)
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

    /// <summary>
    /// InitializeQuestion branches on the game status at the moment it is called, so it must come
    /// after StartGame.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
        InitializeQuestion();
    }

    /// <summary>
    /// Grades the current picks and hands off to the tutorial or game coroutine. Input is turned
    /// off first, so picks cannot change during grading.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        OnOffButtons(false);
        isCorrect = true;

        // Builds the answer text from each pick's shape type with its first letter raised, each
        // followed by ", ". Two picks therefore give "X, Y, " with a trailing separator. The
        // string was emptied by ResetObjectsBeforeQuestion or ResetQuestionForTutorial.
        if(userAnswerOptionList.Count != 0)
        {
            foreach(GameObject option in userAnswerOptionList)
            {
                string t = option.GetComponent<P26_OptionScript_194>().currentShapeType.ToString();
                userAnswerString = userAnswerString + t.UppercaseFirst() + ", ";
            }
        }
        Debug.Log("check user answer: " + userAnswerString);
        
        // The answer is correct only if the pick count equals totalAnswerNumber and every pick has
        // isAnswer set. Since exactly totalAnswerNumber options are answers, one wrong or missing
        // pick fails. Example: with two answers, picking only one answer gives count 1, which is
        // not 2, so isCorrect is false.
        if(userAnswerOptionList.Count != totalAnswerNumber)
        {
            isCorrect = false;
        }
        else
        {
            foreach(GameObject option in userAnswerOptionList)
            {
                if(option.GetComponent<P26_OptionScript_194>().isAnswer == false)
                {
                    isCorrect = false;
                }
            }
        }

        if(GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            RunSubmittingAnswer();
        }
        else if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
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
    /// Moving to the next question is a full re-initialization, with a new reset and a new shuffle.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Five fixed tutorial questions with difficulties 1 to 5, so each difficulty path in
    /// SetUpJewelOptionAccordingDifficulty is covered by one of them. The list is rebuilt on each
    /// call, while the five question objects are reused.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P194>();

        dummyQuestion1.id = "1";
        dummyQuestion1.question = "R";
        dummyQuestion1.difficulty = "1";

        dummyQuestion2.id = "2";
        dummyQuestion2.question = "C";
        dummyQuestion2.difficulty = "2";

        dummyQuestion3.id = "3";
        dummyQuestion3.question = "T";
        dummyQuestion3.difficulty = "3";

        dummyQuestion4.id = "4";
        dummyQuestion4.question = "S";
        dummyQuestion4.difficulty = "4";

        dummyQuestion5.id = "5";
        dummyQuestion5.question = "R";
        dummyQuestion5.difficulty = "5";

        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }
    #endregion

    #region "Unity Methods"
    /// <summary>
    /// While the pause panel is scaled above 0.2 on x, every frame stops and hides the gift-box
    /// particles.
    /// </summary>
    void Update()
    {
        // Handle Pause Menu
        if (pauseMenuPanel.transform.localScale.x > 0.2f)
        {
            for(int i = 0; i < chosenGiftParticleArray.Length; i++)
            {
                chosenGiftParticleArray[i].GetComponent<ParticleSystem>().Stop();
                chosenGiftParticleArray[i].SetActive(false);
            }
        }
    }
    #endregion

    #region "Button Pressing Methods"
    /// <summary>
    /// Continue button after the tutorial: hides all tutorial overlay objects, then starts real
    /// play.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();
        ProceedToPlayingGame();
    }

    /// <summary>
    /// Acts only while tutorial step 0 is showing. It switches to step 1 with the drag instruction
    /// and hides the tap catcher, so later taps do nothing.
    /// </summary>
    public void OnClickTapAnywhereContainer()
    {
        if(tutorialStepObjectList[0].activeSelf)
        {
            foreach (GameObject gameObject in tutorialHighlightList)
            {
                gameObject.SetActive(true);
            }
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);
        }
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    /// <summary>
    /// Accepts a pick only while fewer than totalAnswerNumber are chosen. Box 1 is filled first,
    /// and box 2 only when two answers are needed. Example with two answers: the first pick goes to
    /// box 0, the second to box 1, and a third is logged and ignored. Removing box 0's pick makes
    /// the next pick land in box 0 again.
    /// </summary>
    public void OnClickOption(GameObject in_optionObject, Sprite in_optionSprite)
    {
        Debug.Log("current user answer count: " + userAnswerOptionList.Count + ", totalAnswer: " + totalAnswerNumber);
        if(userAnswerOptionList.Count < totalAnswerNumber)
        {
            Debug.Log("regiser new chosen option with index: " + userAnswerOptionList.Count);
            if(isBox1Empty)
            {
                StartCoroutine(PutGiftIntoBoxAnimation(0, in_optionSprite));
                userAnswerOptionArray[0] = in_optionObject;
                isBox1Empty = false;
            }
            else if(isBox2Empty && totalAnswerNumber == 2)
            {
                StartCoroutine(PutGiftIntoBoxAnimation(1, in_optionSprite));
                userAnswerOptionArray[1] = in_optionObject;
                isBox2Empty = false;
            }
            // The pick is hidden from the option row and appended to the list in pick order, which
            // is the order the answer string uses.
            in_optionObject.GetComponent<P26_OptionScript_194>().TurnOptionInvisible();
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
    /// Undoes the pick in one box. The null and Contains checks make a click on an empty box do
    /// nothing. The box array entry itself is left in place until the next question reset replaces
    /// the array.
    /// </summary>
    private void RemoveChosenOption(int in_index)
    {
        if(userAnswerOptionArray[in_index] != null && userAnswerOptionList.Contains(userAnswerOptionArray[in_index]))
        {
            userAnswerOptionList.Remove(userAnswerOptionArray[in_index]);
            userAnswerOptionArray[in_index].GetComponent<P26_OptionScript_194>().ChangeToOption();
            chosenGiftSpriteObjectArray[in_index].SetActive(false);

            if(in_index == 0)
            {
                isBox1Empty = true;
            }
            else if(in_index == 1)
            {
                isBox2Empty = true;
            }
        }
    }
    #endregion

    #region "Set Up Methods for Questions and Options"
    /// <summary>
    /// Shows the question, picks 1 or 2 answer options, then fills the remaining options with
    /// decoys. Difficulty sets how many decoy kinds are drawn from: "1" gives 1, "2" gives 2, "3"
    /// and "4" give 3, and "5" gives 4. An unknown difficulty is logged, and the decoys are not set
    /// up here.
    /// </summary>
    private void SetUpJewelOptionAccordingDifficulty(string in_difficulty)
    {
        SetUpQuestionDisplayMethod(in_difficulty);

        int __totalAnswer = ReturnRandomizeAmountOfAnswerOption();
        Debug.Log("totalAnswer: " + __totalAnswer);

        switch(in_difficulty)
        {
            case "1":
                RandomizeNotAnswerOptionType(__totalAnswer, 1);
                break;
            case "2":
                RandomizeNotAnswerOptionType(__totalAnswer, 2);
                break;
            case "3":
                RandomizeNotAnswerOptionType(__totalAnswer, 3);
                break;
            case "4":
                RandomizeNotAnswerOptionType(__totalAnswer, 3);
                break;
            case "5":
                RandomizeNotAnswerOptionType(__totalAnswer, 4);
                break;
            default:
                Debug.Log("error in set up jewel option according difficulty");
                break;
        }
    }

    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so this yields 1 or 2. The answer
    /// options are always the first one or two entries of optionObjectArray, placed at their
    /// shuffled slots, and only the matching boxes are shown.
    /// </summary>
    private int ReturnRandomizeAmountOfAnswerOption()
    {
        int __totalAnswer = UnityEngine.Random.Range(1, 3);

        chosenGiftParentArray[0].SetActive(false);
        chosenGiftParentArray[1].SetActive(false);

        if(__totalAnswer == 1)
        {
            optionObjectArray[0].GetComponent<P26_OptionScript_194>().SetUpAnswerOption(initialOptionPosition[randomOptionArrangement[0]], questionShapeID);
            totalAnswerNumber = 1;
            chosenGiftParentArray[0].SetActive(true);
        }
        else
        {
            optionObjectArray[0].GetComponent<P26_OptionScript_194>().SetUpAnswerOption(initialOptionPosition[randomOptionArrangement[0]], questionShapeID);
            optionObjectArray[1].GetComponent<P26_OptionScript_194>().SetUpAnswerOption(initialOptionPosition[randomOptionArrangement[1]], questionShapeID);
            totalAnswerNumber = 2;
            chosenGiftParentArray[0].SetActive(true);
            chosenGiftParentArray[1].SetActive(true);
        }

        return totalAnswerNumber;
    }

    /// <summary>
    /// Sets up options from in_startCount to the last one as decoys, each with a random kind from 1
    /// to in_typeAmount. Kind 1 calls SetUpNotAnswerOption with questionShapeID; kinds 2, 3 and 4
    /// call the broken-lines, rounded-edges and swirl setups. Example: in_startCount 2 and
    /// in_typeAmount 3 give four decoys, each drawn from kinds 1 to 3.
    /// </summary>
    private void RandomizeNotAnswerOptionType(int in_startCount, int in_typeAmount)
    {
        for(int i = in_startCount; i < optionObjectArray.Length; i++)
        {
            int __type = UnityEngine.Random.Range(1, 1 + in_typeAmount);
            if(__type == 1)
            {
                optionObjectArray[i].GetComponent<P26_OptionScript_194>().SetUpNotAnswerOption(initialOptionPosition[randomOptionArrangement[i]], questionShapeID);
            }
            else if(__type == 2)
            {
                optionObjectArray[i].GetComponent<P26_OptionScript_194>().SetUpBrokenLinesOption(initialOptionPosition[randomOptionArrangement[i]]);
            }
            else if(__type == 3)
            {
                optionObjectArray[i].GetComponent<P26_OptionScript_194>().SetUpRoundedEdgesOption(initialOptionPosition[randomOptionArrangement[i]]);
            }
            else if(__type == 4)
            {
                optionObjectArray[i].GetComponent<P26_OptionScript_194>().SetUpSwirlOption(initialOptionPosition[randomOptionArrangement[i]]);
            }
        }
    }

    /// <summary>
    /// Builds a random permutation of 0 to 5 by rejection: draw a number from 0 to 5 and keep it
    /// only if it is not already in the array. Slots start at -1 so that a real 0 is not mistaken
    /// for an existing entry. Example: draws 3, 3, 0, 5, 1, 4, 0, 2 give 3, 0, 5, 1, 4, 2. Later
    /// draws repeat more often, but the loop ends once all six slots are filled.
    /// </summary>
    private void RandomizeOptionArrangement()
    {
        Debug.Log("randomize option arrangement");
        bool isAlreadyExist = false;
        int i = 0;
        int randomNumber = 0;
        randomOptionArrangement = new int[6];

        for(int j = 0; j < 6; j++)
        {
            randomOptionArrangement[j] = -1;
        }

        do
        {
            isAlreadyExist = false;
            randomNumber = UnityEngine.Random.Range(0, 6);
            for(int j = 0; j < 6; j++)
            {
                if(randomOptionArrangement[j] == randomNumber)
                {
                    isAlreadyExist = true;
                    break;
                }
            }
            if(isAlreadyExist == false)
            {
                randomOptionArrangement[i] = randomNumber;
                i++;
            }
        }while(i < 6);
    }
    #endregion

    #region "Set Up Objects' Position and Animation"
    /// <summary>
    /// Difficulties 1 to 3 show the shape as an icon, and 4 and 5 show it as its localized name in
    /// the label. Any other value changes nothing.
    /// </summary>
    private void SetUpQuestionDisplayMethod(string in_difficulty)
    {
        if(in_difficulty == "1" || in_difficulty == "2" || in_difficulty == "3")
        {
            Debug.Log("set up question with icon: " + questionShapeID);
            OffAllQuestionIconObject();
            SetUpQuestionShapeIcon(questionShapeID);
            questionLabelObject.SetActive(false);
        }
        else if(in_difficulty == "4" || in_difficulty == "5")
        {
            Debug.Log("set up question with text");
            OffAllQuestionIconObject();
            SetUpQuestionShapeName(questionShapeID);
            questionLabelObject.SetActive(true);
        }
    }

    /// <summary>
    /// Turns on the one icon for the shape ID. Callers hide all icons first, so only one shows.
    /// </summary>
    private void SetUpQuestionShapeIcon(string in_shapeID)
    {
        switch(in_shapeID)
        {
            case "C":
                questionIconObjectArray[0].SetActive(true);
                break;
            case "R":
                questionIconObjectArray[1].SetActive(true);
                break;
            case "S":
                questionIconObjectArray[2].SetActive(true);
                break;
            case "T":
                questionIconObjectArray[3].SetActive(true);
                break;
            default:
                Debug.Log("error in returning shape name in string: " + in_shapeID);
                break;
        }
    }

    private void SetUpQuestionShapeName(string in_shapeID)
    {
        switch(in_shapeID)
        {
            case "C":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Circle");
                break;
            case "R":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Rectangle");
                break;
            case "S":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Square");
                break;
            case "T":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Triangle");
                break;
            default:
                Debug.Log("error in returning shape name in string");
                break;
        }
    }

    /// <summary>
    /// The flag is set before GetCurrentQuestion, which reads it to choose the source.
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
    /// questionShapeID must be set before the option setup, because the answer and decoy options
    /// are built from it.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        Debug.Log("question shape ID: " + currentQuestionClass.question);
        questionShapeID = currentQuestionClass.question;
        SetUpJewelOptionAccordingDifficulty(currentQuestionClass.difficulty);
    }

    /// <summary>
    /// Returns every piece to its pre-question state. Picks are cleared, the slots are reshuffled
    /// and the panel shrinks to zero. Options move out and lose their labels. Boxes and lids are
    /// hidden, with the lids parked at (1, 600, 0) for the drop animation, and particles stop. New
    /// customers are chosen, input goes off and the black cover returns to full scale.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;

        userAnswerOptionList.Clear();
        userAnswerOptionArray = new GameObject[2];

        RandomizeOptionArrangement();

        questionPanel.transform.localScale = Vector3.zero;

        for(int i = 0; i < optionObjectArray.Length; i++)
        {
            optionObjectArray[i].GetComponent<P26_OptionScript_194>().ResetOptionOutOfScreen();
            optionObjectArray[i].GetComponent<P26_OptionScript_194>().OnOffLabelParent(false);
        }

        for(int i = 0; i < chosenGiftParentArray.Length; i++)
        {
            chosenGiftParentArray[i].SetActive(false);
            chosenGiftSpriteObjectArray[i].transform.localScale = Vector3.zero;
            chosenGiftTopObjectArray[i].transform.localScale = Vector3.zero;
            chosenGiftTopObjectArray[i].transform.localPosition = new Vector3(1, 600, 0);

            chosenGiftParticleArray[i].GetComponent<ParticleSystem>().Stop();
            chosenGiftParticleArray[i].SetActive(false);
        }

        // parentID is 0 to 3 and childID is 0 or 1, matching the four parent objects and two child
        // objects.
        parentID = UnityEngine.Random.Range(0, 4);
        childID = UnityEngine.Random.Range(0, 2);
        ResetCustomers();

        isBox1Empty = true;
        isBox2Empty = true;

        blackCoverSpriteObject.SetActive(true);
        blackCoverSpriteObject.transform.localScale = Vector3.one;

        OnOffButtons(false);
    }

    /// <summary>
    /// Retry path after a wrong tutorial answer: the same question and option layout with no
    /// reshuffle. Options return to the screen, the box sprites shrink and input comes back on.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;

        userAnswerOptionList.Clear();

        // recover all options
        for(int i = 0; i < optionObjectArray.Length; i++)
        {
            optionObjectArray[i].GetComponent<P26_OptionScript_194>().PutOptionInScreen();
        }

        // reset chosen gift object
        for(int i = 0; i < totalAnswerNumber; i++)
        {
            // Only the boxes in use for this question are cleared.
            chosenGiftSpriteObjectArray[i].transform.localScale = Vector3.zero;
        }

        isBox1Empty = true;
        isBox2Empty = true;

        OnOffButtons(true);
    }

    private void ResetCustomers()
    {
        for(int i = 0; i < childScriptArray.Length; i++)
        {
            childScriptArray[i].ResetChild();
        }

        for(int i = 0; i < parentScriptArray.Length; i++)
        {
            parentScriptArray[i].ResetParent();
        }
    }

    /// <summary>
    /// Applies the same rule as the grading in OnAnswerSubmitted, but returns the result instead of
    /// storing it in isCorrect.
    /// </summary>
    private bool CheckIsAllChoosenOptionCorrect()
    {
        bool __isCorrect = true;

        if(userAnswerOptionList.Count != totalAnswerNumber)
        {
            __isCorrect = false;
        }
        else
        {
            foreach(GameObject option in userAnswerOptionList)
            {
                if(option.GetComponent<P26_OptionScript_194>().isAnswer == false)
                {
                    __isCorrect = false;
                }
            }
        }

        return __isCorrect;
    }

    private void OffAllQuestionIconObject()
    {
        for(int i = 0; i < questionIconObjectArray.Length; i++)
        {
            questionIconObjectArray[i].SetActive(false);
        }
    }

    private void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive(false);
        foreach(GameObject gameObject in tutorialStepObjectList)
        {
            gameObject.SetActive(false);
        }
        foreach (GameObject gameObject in tutorialHighlightList)
        {
            gameObject.SetActive(false);
        }
    }

    private void PutAllOptionsOnScreen()
    {
        for(int i = 0; i < optionObjectArray.Length; i++)
        {
            optionObjectArray[i].GetComponent<P26_OptionScript_194>().PutOptionInScreen();
        }
    }

    /// <summary>
    /// On enable, the submit button tweens to full size over 0.1 seconds; on disable, it vanishes
    /// at once. The gift box buttons' colliders follow the flag, so picks can only be undone while
    /// input is on.
    /// </summary>
    private void OnOffButtons(bool in_isOnOff)
    {
        if(in_isOnOff == true)
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
        }
        else
        {
            submitButtonObject.transform.localScale = Vector3.zero;
        }

        for(int i = 0; i < chosenGiftButtonArray.Length; i++)
        {
            chosenGiftButtonArray[i].GetComponent<BoxCollider2D>().enabled = in_isOnOff;
        }

        for(int i = 0; i < optionObjectArray.Length; i++)
        {
            optionObjectArray[i].GetComponent<P26_OptionScript_194>().OnOffCollider(true);
        }
    }
    #endregion

    #region "Animation Methods"
    /// <summary>
    /// Drops a picked gift into a box. It sets the sprite, makes it pixel perfect, then enlarges it
    /// 1.5 times with truncation to int, so a 41 by 60 sprite becomes 61 by 90. The gift starts 250
    /// units above its rest spot, scales in over 0.3 seconds, then falls to
    /// initialGiftSpritePosition over 0.5 seconds.
    /// </summary>
    private IEnumerator PutGiftIntoBoxAnimation(int in_giftID, Sprite in_optionSprite)
    {
        
        chosenGiftSpriteObjectArray[in_giftID].transform.localScale = Vector3.zero;
        chosenGiftSpriteObjectArray[in_giftID].SetActive(true);
        chosenGiftSpriteClass[in_giftID].sprite2D = in_optionSprite;
        chosenGiftSpriteClass[in_giftID].MakePixelPerfect();
        float __newWidth = chosenGiftSpriteClass[in_giftID].width * 1.5f;
        float __newHeight = chosenGiftSpriteClass[in_giftID].height * 1.5f;
        chosenGiftSpriteClass[in_giftID].width = (int) __newWidth;
        chosenGiftSpriteClass[in_giftID].height = (int) __newHeight;
        chosenGiftSpriteObjectArray[in_giftID].transform.localPosition = new Vector3(initialGiftSpritePosition.x, initialGiftSpritePosition.y + 250, 0);

        TweenScale.Begin(chosenGiftSpriteObjectArray[in_giftID], 0.3f, Vector3.one);
        yield return new WaitForSeconds(0.3f);
        TweenPosition.Begin(chosenGiftSpriteObjectArray[in_giftID], 0.5f, initialGiftSpritePosition);
    }

    /// <summary>
    /// Tutorial intro: the cover shrinks, customers walk in, the question panel bounces in 2.5
    /// seconds later and the options enter a second after that. Then the step 0 overlay and
    /// highlights appear, and input opens about 5.3 seconds after the start.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);

        childScriptArray[childID].StartChildWalkIn();
        parentScriptArray[parentID].StartParentWalkIn();

        yield return new WaitForSeconds(2.5f);
        TweenScale.Begin(questionPanel, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
        yield return new WaitForSeconds(1f);

        for(int i = 0; i < optionObjectArray.Length; i++)
        {
            optionObjectArray[i].GetComponent<P26_OptionScript_194>().PutOptionInScreen();
        }

        yield return new WaitForSeconds(1f);
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        foreach (GameObject gameObject in tutorialHighlightList)
        {
            gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(0.3f);
        OnOffButtons(true);
    }

    /// <summary>
    /// A correct tutorial answer makes the customers happy, plays the winning sound and activates
    /// tutorial step object 1. A wrong answer shows feedback, resets the same question after one
    /// second for a retry, and restores the instruction a second later.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");
        if(isCorrect)
        {
            childScriptArray[childID].StartChildHappy();
            parentScriptArray[parentID].StartParentHappy();

            yield return new WaitForSeconds(1f);

            GetSoundManager().PlaySoundEffect(winningSoundClip);

            yield return new WaitForSeconds(0.1f);
            
            tutorialStepObjectList[1].SetActive(true);
        }
        else
        {
            yield return new WaitForSeconds(1f);

            GetSoundManager().PlaySoundEffect(losingSoundClip);

            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);

            yield return new WaitForSeconds(1f);
            
            ResetQuestionForTutorial();

            yield return new WaitForSeconds(1f);
            
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        }
    }

    /// <summary>
    /// Same timing as the tutorial intro without the overlay; input opens 5 seconds after the
    /// start.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);

        childScriptArray[childID].StartChildWalkIn();
        parentScriptArray[parentID].StartParentWalkIn();

        yield return new WaitForSeconds(2.5f);
        TweenScale.Begin(questionPanel, 0.5f, Vector3.one).method = UITweener.Method.BounceIn;
        yield return new WaitForSeconds(1f);

        for(int i = 0; i < optionObjectArray.Length; i++)
        {
            optionObjectArray[i].GetComponent<P26_OptionScript_194>().PutOptionInScreen();
        }

        yield return new WaitForSeconds(1f);
        OnOffButtons(true);
    }

    /// <summary>
    /// Plays the result, records the answer, then advances. On a correct answer, the customers turn
    /// happy, each used box gets particles and a lid that bounces down, sounds play, ShowCorrect
    /// runs and the correct count rises. On a wrong answer, the customers turn angry, every option
    /// is shown with TurnOnRedCross, and ShowWrong runs. Both paths update the progress bar before
    /// the cover returns.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");
        JsonAnswer userAnswer = new JsonAnswer();
        OnOffButtons(false);

        if (isCorrect == true)
        {
            childScriptArray[childID].StartChildHappy();
            parentScriptArray[parentID].StartParentHappy();

            yield return new WaitForSeconds(1f);
            
            // Only boxes 0 to totalAnswerNumber - 1 were used, so only those get particles and
            // lids.
            for(int i = 0; i < totalAnswerNumber; i++)
            {
                chosenGiftParticleArray[i].SetActive(true);
                chosenGiftParticleArray[i].GetComponent<ParticleSystem>().Play();
                TweenScale.Begin(chosenGiftTopObjectArray[i], 0.3f, Vector3.one);
            }

            yield return new WaitForSeconds(1f);

            for(int i = 0; i < totalAnswerNumber; i++)
            {
                TweenPosition.Begin(chosenGiftTopObjectArray[i], 1f, initialGiftTopPosition).method = UITweener.Method.BounceIn;
            }

            yield return new WaitForSeconds(2f);
            sfxAudioSource.PlayOneShot(cashierClingAudio);
            
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            ShowCorrect();

            yield return new WaitForSeconds(1.5f);
            // The count rises here, before SetUserScore below reads it.
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
        }
        else
        {
            childScriptArray[childID].StartChildAngry();
            parentScriptArray[parentID].StartParentAngry();

            for(int i = 0; i < optionObjectArray.Length; i++)
            {
                optionObjectArray[i].GetComponent<P26_OptionScript_194>().TurnOptionVisible();
                optionObjectArray[i].GetComponent<P26_OptionScript_194>().TurnOnRedCross();
            }

            yield return new WaitForSeconds(2f);
            
            GetSoundManager().PlaySoundEffect(losingSoundClip);

            ShowWrong();
            yield return new WaitForSeconds(2f);
            userAnswer.correct = "0";
            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
        }
        yield return new WaitForSeconds(1f);

        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1, 1, 1));

        // The answer holds the pick string built in OnAnswerSubmitted, trailing separator
        // included.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;

        AddUserAnswerIntoList(userAnswer);
        // The score is the correct count times 1000, sent as text; three correct answers give
        // "3000".
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(1f);
        // In accuracy mode the first wrong answer clears the correct count and ends the game. In
        // other modes play goes on to the next question.
        if(isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            ResetUserCorrectCount();
            EndGame();
        }
        else
        {
            NextQuestion();
        }
    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }
    #endregion

    #region "Other Methods"
    /// <summary>
    /// Only writes a log line. Tutorial steps advance through OnClickTapAnywhereContainer and the
    /// tutorial submit coroutine.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
    #endregion
}
