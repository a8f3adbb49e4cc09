/*
 * Runs a shape-picking round: the player selects the options named in the question's answer, and a
 * claw carries each pick between a conveyor row and a slot. The base class hands over JSON, which
 * is read into question records with five option names; in the tutorial, five fixed local
 * questions are used instead. Each question starts in InitializeQuestion, which resets the scene,
 * shuffles where the options sit, fills them and starts an intro coroutine. Option clicks toggle
 * entries in the answer lists, and the submit lever compares those lists with the trimmed answer
 * names. Timed coroutines then play the build, robot and professor animations, record the answer
 * and score through the base class, and either continue or end the game.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class P61_GameManager_297_New : GameManager_ZapZapMath
{
    /// <summary>
    /// Root object that JsonConvert fills in DeserializeObjectFromJson; its data carries the typed
    /// question list read by GetCurrentQuestion.
    /// </summary>
    public class JsonResponse_P297 : GameManager_ZapZapMath.JsonResponse
    {
        public ResponseData_P297 data {get; set;}
    }

    public class ResponseData_P297 : GameManager_ZapZapMath.ResponseData
    {
        public List<ResponseQuestion_P297> questions {get; set;}
    }

    /// <summary>
    /// Adds five option names to the base question; answer_option_1 to answer_option_5 are copied
    /// in that order into optionShapeStringArray, which drives the sprites and answer checks.
    /// </summary>
    public class ResponseQuestion_P297 : GameManager_ZapZapMath.ResponseQuestion
    {
        public string optionList;
        public string answer_option_1;
        public string answer_option_2;
        public string answer_option_3;
        public string answer_option_4;
        public string answer_option_5;
    }

    /// <summary>
    /// Null until DeserializeObjectFromJson runs; GetQuestionResponseData and the non-dummy branch
    /// of GetCurrentQuestion dereference it.
    /// </summary>
    private JsonResponse_P297 questionData;
    /// <summary>
    /// Question now on screen; SetUpDummyQuestion or SetUpRealQuestion replaces it, and
    /// RunAnimationOfSubmittingAnswer reads its id when recording the answer.
    /// </summary>
    private ResponseQuestion_P297 currentQuestionClass = new ResponseQuestion_P297();
    private List<ResponseQuestion_P297> dummyQuestionList;
    private int tutorialIndex;

    /// <summary>
    /// Indexes 0, 1 and 2 are used directly: 0 is shown first in the tutorial, 1 after the first
    /// tap, and 2 after a correct tutorial answer, so the list needs at least three entries.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public UILabel storyLabelClass;
    public UILabel continueGameLabelClass;
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    private string storyTextArray = "Help us make the most epic robot ever!";
    private string tutorialText1 = "Tap on the correct answer.";
    private string tutorialText2 = "Tap the lever to submit";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";
    /// <summary>
    /// Every element is switched on or off in a loop, so none may be left empty in the scene.
    /// </summary>
    public GameObject[] highlightObjectArray = new GameObject[2];
    
    public bool isInteractiveTutorial;
    private ResponseQuestion_P297 dummyQuestion1 = new ResponseQuestion_P297();
    private ResponseQuestion_P297 dummyQuestion2 = new ResponseQuestion_P297();
    private ResponseQuestion_P297 dummyQuestion3 = new ResponseQuestion_P297();
    private ResponseQuestion_P297 dummyQuestion4 = new ResponseQuestion_P297();
    private ResponseQuestion_P297 dummyQuestion5 = new ResponseQuestion_P297();

    public bool isCorrect;
    public int currentQuestionId;

    public GameObject pauseMenuPanel;
    public GameObject submitButtonObject;
    public GameObject questionLabelObject;

    public GameObject vibratedGamePanel;

    /// <summary>
    /// The options and slots are paired by index in OnStart, and later loops run over all five
    /// cached scripts, so both arrays need five filled entries.
    /// </summary>
    public GameObject[] optionObjectArray = new GameObject[5];
    public GameObject[] slotObjectArray = new GameObject[5];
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
    /// <summary>
    /// This list and userAnswerValueList are added to and removed from together in
    /// OnClickOptionObject; the value list is what OnAnswerSubmitted checks.
    /// </summary>
    public List<GameObject> userAnswerObjectList = new List<GameObject>();
    public List<string> userAnswerValueList = new List<string>();

    /// <summary>
    /// Trimmed answer names for the current question; ResetObjectsBeforeQuestion clears it before
    /// SetUpQuestionDetail refills it, so answers from earlier questions never add up.
    /// </summary>
    public List<string> answerStringList = new List<string>();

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
    /// Maps each option index to a layout position index and is a permutation of 0 to 4 built by
    /// RandomizeOptionArrangement; positions 0 to 2 go in the first row, 3 and 4 in the second.
    /// </summary>
    private int[] randomArrangementArray = new int[5];
    public string[] optionShapeStringArray = new string[5];
    
    public List<GameObject> movingGearObjectList = new List<GameObject>();
    public List<GameObject> movingBeltLineObjectList = new List<GameObject>();

    private P61_OptionScript_297[] optionScriptArray = new P61_OptionScript_297[5];
    /// <summary>
    /// Filled once in OnStart from the positions the options and slots had then, so every later
    /// shuffle picks from that same fixed layout.
    /// </summary>
    private Vector3[] initialOptionPositionArray = new Vector3[5];
    private Vector3[] slotPositionArray = new Vector3[5];

    private TweenRotation leftClawTRotation;
    private TweenRotation rightClawTRotation;
    private Vector3 initialClawPosition;
    private Quaternion initialClawRotation = Quaternion.Euler(0,0,0);

    private Vector3 optionFirstRowPosition;
    private Vector3 optionSecondRowPosition;
    private Vector3 slotFirstRowPosition;
    private Vector3 slotSecondRowPosition;

    /// <summary>
    /// The closed doors sit at x = -340 and 340 and the open ones at -900 and 900, all at y = -500;
    /// the door coroutines tween between these.
    /// </summary>
    private Vector3 closedLeftDoorPosition = new Vector3(-340, -500, 0);
    private Vector3 closedRightDoorPosition = new Vector3(340, -500, 0);
    private Vector3 openedLeftDoorPosition = new Vector3(-900, -500, 0);
    private Vector3 openedRightDoorPosition = new Vector3(900, -500, 0);

    private TweenRotation leverTRotation;

    public int totalAnswerAmount; // total checking for whether question has been answered completely or not
    public int userAnswerAmount;
    /// <summary>
    /// Comma-joined picks built in OnAnswerSubmitted. Picking Kite then Square gives "Kite, Square,
    /// " with a trailing separator, and that text is stored as the recorded answer.
    /// </summary>
    public string userAnswerString;

    public GameObject blackCoverSpriteObject;
    public GameObject whiteLightSpriteObject;
    public GameObject explosionParent;
    public GameObject explosionParticle;
    public GameObject completeRobotObjectParent;
    public GameObject brokenRobotObjectParent;

    public GameObject oldProfessorObject;
    public GameObject pinkProfessorObject;

    private Animator completedRobotAnimator;
    private Animator brokenRobotAnimator;
    private Animator oldProfessorAnimator;
    private Animator pinkProfessorAnimator;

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

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Fills questionData, which every non-dummy question lookup reads afterwards.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P297>(jsonString);
    }

    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Chooses the source by useDummyData, which SetUpDummyQuestion and SetUpRealQuestion set just
    /// before calling here; the position in the list comes from the base class's current question
    /// index.
    /// </summary>
    protected ResponseQuestion_P297 GetCurrentQuestion()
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
    /// One-time setup: caches components and layout positions, hides the tutorial and input, and
    /// builds the dummy questions before any question can be set up.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        // Records each option's starting position and its slot's position by index;
        // SetUpQuestionDetail later picks from these by the shuffled index.
        for (int i = 0 ; i < optionObjectArray.Length ; i ++)
        {
            optionScriptArray[i] = optionObjectArray[i].GetComponent<P61_OptionScript_297>();
            initialOptionPositionArray[i] = optionObjectArray[i].transform.localPosition;
            slotPositionArray[i] = slotObjectArray[i].transform.localPosition;
        }

        completedRobotAnimator = completeRobotObjectParent.GetComponent<Animator>();
        brokenRobotAnimator = brokenRobotObjectParent.GetComponent<Animator>();
        oldProfessorAnimator = oldProfessorObject.GetComponent<Animator>();
        pinkProfessorAnimator = pinkProfessorObject.GetComponent<Animator>();

        // Resting spot of the claw; ResetObjectsBeforeQuestion lifts the claw to y = 1500, and the
        // door and claw coroutines tween it back here.
        initialClawPosition = clawObjectParent.transform.localPosition;
        leftClawTRotation = leftClawObject.GetComponent<TweenRotation>();
        rightClawTRotation = rightClawObject.GetComponent<TweenRotation>();

        // Only the y of these row markers is used: the claw coroutines join it with an option's or
        // slot's x.
        optionFirstRowPosition = optionFirstRowYPoint.transform.localPosition;
        optionSecondRowPosition = optionSecondRowYPoint.transform.localPosition;
        slotFirstRowPosition = slotFirstRowYPoint.transform.localPosition;
        slotSecondRowPosition = slotSecondRowYPoint.transform.localPosition;

        leverTRotation = submitLeverSpriteObject.GetComponent<TweenRotation>();

        // vibrate game panel
        vibratedGamePanel.GetComponent<TweenPosition>().enabled = false;

        // door
        leftDoorSpriteObject.SetActive(true);
        rightDoorSpriteObject.SetActive(true);

        // instruction
        storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);
        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);

        // Full-scale black cover hides the scene until an intro coroutine shrinks it to zero.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        // set tutorial at start
        OffAllInteractiveTutorialObjects();
        // OnOffButtons walks optionScriptArray, so it must run after the loop above has filled
        // that array.
        OnOffButtons(false);

        // Built here so the dummy list exists before a tutorial question calls GetCurrentQuestion.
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
    /// The reset runs first because it reshuffles randomArrangementArray and clears the answer
    /// lists that the setup then reads and fills. Any status other than TUTORIAL or GAME_STARTED
    /// gets the reset but no question and no intro.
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
        // Moving to the next question is a full reinitialization, so each question gets a fresh
        // shuffle and the intro sequence again.
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five identical questions with ids "1" to "5", each with answer "Kite, Rhombus,
    /// Square" out of five options. The same five field objects are reused, so calling this again
    /// overwrites them and builds a new list.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P297>();

        ResponseQuestion_P297[] dummyQuestionArray = { dummyQuestion1, dummyQuestion2, dummyQuestion3, dummyQuestion4, dummyQuestion5 };

        for (int i = 0 ; i < dummyQuestionArray.Length ; i ++)
        {
            ResponseQuestion_P297 dummyQuestion = dummyQuestionArray[i];
            dummyQuestion.id = (i + 1).ToString();
            dummyQuestion.question = "Quadrilateral";
            dummyQuestion.answer = "Kite, Rhombus, Square";
            dummyQuestion.optionList = "Acute Triangle, Kite, Rhombus, Square, Pentagon";
            dummyQuestion.answer_option_1 = "Acute Triangle";
            dummyQuestion.answer_option_2 = "Kite";
            dummyQuestion.answer_option_3 = "Rhombus";
            dummyQuestion.answer_option_4 = "Square";
            dummyQuestion.answer_option_5 = "Pentagon";
            dummyQuestion.difficulty = "1";
        }

        foreach (ResponseQuestion_P297 dummyQuestion in dummyQuestionArray)
        {
            dummyQuestionList.Add(dummyQuestion);
        }
    }

    void Update()
    {
        // Checked every frame: once the pause panel's x scale is above 0.2, the explosion particle
        // is hidden.
        if (pauseMenuPanel.transform.localScale.x > 0.2f)
        {
            explosionParticle.SetActive(false);
        }
    }

    protected override void ProceedToGameTutorial()
    {
        // turn on tutorial
        Debug.Log("proceed to game tutorial () now");
        // InitializeQuestion takes the tutorial branch only if the base status is TUTORIAL at this
        // point.
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        // turn off tutotial
        Debug.Log("proceed to play in game () now");
        StartGame();
    }

    // INTERACTIVE TUTORIAL ------------------------
    public void OnClickContinueGameButton()
    {
        // Hides every tutorial object and leaves tutorial mode before handing over to the base
        // StartGame.
        OffAllInteractiveTutorialObjects();
        isInteractiveTutorial = false;
        ProceedToPlayingGame();
    }

    public void OnClickTapAnywhereContainer()
    {
        // Acts only while step 0 is visible, so taps after the first do nothing. That first tap
        // moves to step 1, hides the tap area and turns on the options and lever, which stay
        // disabled throughout the tutorial intro.
        if (tutorialStepObjectList[0].activeSelf == true)
        {
            // step1 to step2
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);

            tapAnywhereContainer.SetActive(false);

            OnOffButtons(true);
        }
    }

    // GAME -------------------------------------
    protected override void OnAnswerSubmitted()
    {
        // Input stays off for the whole submit sequence; the game path turns it on again through
        // the next question's intro, and a wrong tutorial answer through ResetQuestionForTutorial.
        OnOffButtons(false);

        isCorrect = false;

        // Appends to whatever userAnswerString already holds; it is emptied per question in
        // ResetObjectsBeforeQuestion and, after a wrong tutorial answer, in
        // ResetQuestionForTutorial.
        foreach(string answerValue in userAnswerValueList)
        {
            userAnswerString = userAnswerString + answerValue + ", ";
        }
        Debug.Log("check user answer: " + userAnswerString);
        
        // check whether it's correct or wrong first

        if (userAnswerValueList.Count == totalAnswerAmount) // equals to the total amount
        {
            isCorrect = true;

            foreach(string answerValue in userAnswerValueList)
            {
                if (answerStringList.Contains(answerValue) == false)
                {
                    isCorrect = false;
                    break;
                }
            }
        }

        // The same scoring result feeds two different sequences: the tutorial one never records an
        // answer or score.
        if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            RunSubmittingAnswer();
        }
        else if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            RunSubmittingAnswerForTutorial();
        }
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    public void OnClickOptionObject(GameObject in_optionObject)
    {
        // Input is disabled until the claw coroutine ends, where OnOffButtons(true) turns it back
        // on, so no second option can start moving mid-animation.
        OnOffButtons(false);

        P61_OptionScript_297 optionScript = in_optionObject.GetComponent<P61_OptionScript_297>();
        optionScript.OnOffGlowTAlpha(true);

        // The slot flag flips at once while the claw is still moving, so the next click on this
        // option sends it the other way.
        if (optionScript.isLocatedSlot == true)
        {
            StartCoroutine(RunClawReturnObjectAnimation(in_optionObject, optionScript.questionPosition, optionScript.slotPosition, optionScript.optionRowIndex));
            optionScript.SetIsLocatedSlot(false);
            // The Contains guards keep an option from being listed twice or removed when absent,
            // so the list count stays equal to the number of options in slots.
            if(userAnswerObjectList.Contains(in_optionObject) == true)
            {
                userAnswerObjectList.Remove(in_optionObject);
                userAnswerValueList.Remove(optionScript.optionValue);
            }
        }
        else
        {
            StartCoroutine(RunClawGetObjectAnimation(in_optionObject, optionScript.questionPosition, optionScript.slotPosition, optionScript.optionRowIndex));
            optionScript.SetIsLocatedSlot(true);
            if(userAnswerObjectList.Contains(in_optionObject) == false)
            {
                userAnswerObjectList.Add(in_optionObject);
                userAnswerValueList.Add(optionScript.optionValue);
            }
        }
    }

    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    private void SetUpDummyQuestion()
    {
        // useDummyData has to be set before GetCurrentQuestion, since that flag picks the question
        // source.
        useDummyData = true;

        currentQuestionClass = GetCurrentQuestion();

        Debug.Log("set up dummy question: " + currentQuestionClass.question + ", answer: " + currentQuestionClass.answer 
        + ", options: " + currentQuestionClass.answer_option_1 + ", " + currentQuestionClass.answer_option_2 + ", " 
        + currentQuestionClass.answer_option_3 + ", " + currentQuestionClass.answer_option_4 + ", " + currentQuestionClass.answer_option_5);
        
        SetUpQuestionDetail();
    }

    private void SetUpRealQuestion()
    {
        // Switches the source back to the deserialized questions, which requires questionData to
        // be filled by now.
        useDummyData = false;

        currentQuestionClass = GetCurrentQuestion();

        Debug.Log("set up question: " + currentQuestionClass.question + ", answer: " + currentQuestionClass.answer 
        + ", options: " + currentQuestionClass.answer_option_1 + ", " + currentQuestionClass.answer_option_2 + ", " 
        + currentQuestionClass.answer_option_3 + ", " + currentQuestionClass.answer_option_4 + ", " + currentQuestionClass.answer_option_5);
        
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Shows the question, records the answer set and its size, then places and textures each
    /// option by the shuffled layout and flags those that match an answer name.
    /// </summary>
    private void SetUpQuestionDetail()
    {
        questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(currentQuestionClass.question);

        // Splitting on ',' alone leaves leading spaces on every name after the first, which is why
        // the loop below trims them. "Kite, Rhombus, Square" gives three pieces, so
        // totalAnswerAmount is 3.
        string[] answerStringArray = currentQuestionClass.answer.Split(',');

        optionShapeStringArray[0] = currentQuestionClass.answer_option_1;
        optionShapeStringArray[1] = currentQuestionClass.answer_option_2;
        optionShapeStringArray[2] = currentQuestionClass.answer_option_3;
        optionShapeStringArray[3] = currentQuestionClass.answer_option_4;
        optionShapeStringArray[4] = currentQuestionClass.answer_option_5;

        totalAnswerAmount = answerStringArray.Length;
        Debug.Log("total answers: " + totalAnswerAmount);

        // answer checking
        for (int i = 0 ; i < answerStringArray.Length ; i ++)
        {
            // Answers are stored with surrounding spaces trimmed, and option names are compared as
            // given: "Acute Triangle" in an answer stays "Acute Triangle" and equals the option
            // "Acute Triangle". Options named without spaces still match.
            answerStringList.Add(answerStringArray[i].Trim());
        }

        // Each option gets its layout position from the shuffle. With randomArrangementArray = {3,
        // 0, 4, 1, 2}, option 0 takes position and slot 3 in row 2, and option 1 takes position
        // and slot 0 in row 1.
        for (int i = 0 ; i < optionShapeStringArray.Length ; i ++)
        {
            int randomIndex = randomArrangementArray[i];

            if (randomIndex < 3)
            {
                optionScriptArray[i].SetUpOption(optionShapeStringArray[i], ReturnShapeSprite(optionShapeStringArray[i]), initialOptionPositionArray[randomIndex], slotPositionArray[randomIndex], 1);
            }
            else
            {
                optionScriptArray[i].SetUpOption(optionShapeStringArray[i], ReturnShapeSprite(optionShapeStringArray[i]), initialOptionPositionArray[randomIndex], slotPositionArray[randomIndex], 2);
            }
            
            // The option name is compared untrimmed against the trimmed answers, so an option
            // stored with a stray space would not be flagged as correct.
            if (answerStringList.Contains(optionShapeStringArray[i]) == true)
            {
                optionScriptArray[i].SetIsCorrectAnswer(true);
            }
        }
    }

    /// <summary>
    /// Maps an option name to its sprite, accepting several spellings for the triangle names.
    /// </summary>
    private Sprite ReturnShapeSprite(string in_shapeString)
    {
        Sprite outputSprite;

        switch (in_shapeString)
        {
            case "Trapezoid":
                outputSprite = trapezoidSprite;
                break;
            case "Parallelogram":
                outputSprite = parallelogramSprite;
                break;
            case "Rectangle":
                outputSprite = rectangleSprite;
                break;
            case "Kite":
                outputSprite = kiteSprite;
                break;
            case "Rhombus":
                outputSprite = rhombusSprite;
                break;
            case "Square":
                outputSprite = squareSprite;
                break;
            case "Acute Triangle":
            case "Acutetriangle":
            case "AcuteTriangle":
                outputSprite = acuteTriangleSprite;
                break;
            // Equilateral triangle names share the acute triangle sprite.
            case "Equilateral Triangle":
            case "EquilateralTriangle":
            case "Equilateraltriangle":
                outputSprite = acuteTriangleSprite;
                break;
            case "Isoceles Triangle":
            case "Isocelestriangle":
            case "IsocelesTriangle":
                outputSprite = isocelesTriangleSprite;
                break;
            // Right triangle names share the isoceles triangle sprite.
            case "Right Triangle":
            case "Righttriangle":
            case "RightTriangle":
                outputSprite = isocelesTriangleSprite;
                break;
            case "Scalene Triangle":
            case "Scalenetriangle":
            case "ScaleneTriangle":
                outputSprite = scaleneTriangleSprite;
                break;
            case "Pentagon":
                outputSprite = pentagonSprite;
                break;
            case "Hexagon":
                outputSprite = hexagonSprite;
                break;
            case "Heptagon":
                outputSprite = heptagonSprite;
                break;
            case "Octagon":
                outputSprite = octagonSprite;
                break;
            default:
                // An unknown name is logged and gets the trapezoid sprite, so the option still
                // shows something.
                Debug.Log("error in set up option detail and sprite: " + in_shapeString);
                outputSprite = trapezoidSprite;
                break;
        }

        return outputSprite;
    }

    /// <summary>
    /// Builds a random permutation of 0 to 4 by drawing indexes and discarding ones already used.
    /// The draw count is unbounded, but each new value is accepted when it is missing, so the loop
    /// ends once all five are placed.
    /// </summary>
    private void RandomizeOptionArrangement()
    {
        randomArrangementArray = new int[5];

        for (int i = 0 ; i < randomArrangementArray.Length ; i ++)
        {
            // -1 marks an empty entry, since 0 is a valid position and the array's default zeros
            // would look like a repeat of it.
            randomArrangementArray[i] = -1;
        }

        int randomIndexCount = 0;
        bool isRepeated = false;
        do
        {
            isRepeated = false;

            // Random.Range with int bounds excludes the upper bound, so values run from 0 to 4.
            int randomIndex = Random.Range(0, randomArrangementArray.Length);

            for (int j = 0 ; j < randomArrangementArray.Length ; j ++)
            {
                if (randomIndex == randomArrangementArray[j])
                {
                    isRepeated = true;
                    break;
                }
            }

            if (isRepeated == false)
            {
                randomArrangementArray[randomIndexCount] = randomIndex;
                randomIndexCount ++;
            }
        }
        while (randomIndexCount < randomArrangementArray.Length);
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

    /// <summary>
    /// Puts every moving part back in its pre-question state: options are re-parented and centred,
    /// the conveyor sits off screen at x = -1500, the claw is raised, the doors are closed, the
    /// robots are hidden and the professors are idle.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        // The shuffle must come before SetUpQuestionDetail, which reads randomArrangementArray.
        RandomizeOptionArrangement();

        userAnswerString = string.Empty;
        userAnswerValueList.Clear();
        userAnswerObjectList.Clear();
        answerStringList.Clear();
        
        for (int i = 0 ; i < optionObjectArray.Length ; i ++)
        {
            // Re-parenting undoes any claw parenting left over from an interrupted animation
            // before the options are positioned again.
            optionObjectArray[i].transform.parent = optionObjectParent.transform;
            optionObjectArray[i].transform.localScale = Vector3.one;
            optionObjectArray[i].transform.localPosition = Vector3.zero;
        }

        // Zero alpha hides the question text until the intro tween fades it in.
        questionLabelObject.GetComponent<UILabel>().alpha = 0;
        // Both positions are off screen, and the intro coroutines tween them back: the conveyor to
        // zero and the claw to initialClawPosition.
        optionObjectParent.transform.localPosition = new Vector3(-1500, 000, 000);
        clawObjectParent.transform.localPosition = new Vector3(000, 1500, 000);

        leftClawTRotation.enabled = false;
        rightClawTRotation.enabled = false;
        leftClawObject.transform.localRotation = initialClawRotation;
        rightClawObject.transform.localRotation = initialClawRotation;

        leftDoorSpriteObject.transform.localPosition = closedLeftDoorPosition;
        rightDoorSpriteObject.transform.localPosition = closedRightDoorPosition;
        
        explosionParticle.SetActive(false);

        completedRobotAnimator.enabled = false;
        brokenRobotAnimator.enabled = false;
        oldProfessorAnimator.enabled = true;
        // Layer -1 with normalized time 0 restarts the idle state from its first frame, even if a
        // win or lose clip was playing.
        oldProfessorAnimator.Play("GeneralIdle 01", -1, 0f);
        pinkProfessorAnimator.enabled = true;
        pinkProfessorAnimator.Play("GeneralIdle 01", -1, 0f);

        // The white light is set back to zero scale, full alpha and a rewound tween, so it starts
        // from the same state each question.
        whiteLightSpriteObject.transform.localScale = Vector3.zero;
        whiteLightSpriteObject.GetComponent<TweenScale>().ResetToBeginning();
        whiteLightSpriteObject.GetComponent<UI2DSprite>().alpha = 1f;
        whiteLightSpriteObject.SetActive(false);
        completeRobotObjectParent.SetActive(false);
        brokenRobotObjectParent.SetActive(false);

        vibratedGamePanel.GetComponent<TweenPosition>().enabled = false;
        vibratedGamePanel.transform.localPosition = Vector3.zero;

        // The black cover is set back to full scale so the next intro can shrink it again.
        blackCoverSpriteObject.transform.localScale = new Vector3(1f, 1f, 1f);
        blackCoverSpriteObject.SetActive(true);
    }

    private void ResetQuestion()
    {

    }

    private void ResetQuestionForTutorial()
    {
        // Only the text and input are reset: options already in slots stay there and the answer
        // lists are kept, so the player can adjust the same selection.
        userAnswerString = string.Empty;
        OnOffButtons(true);
    }

    private void OffAllInteractiveTutorialObjects()
    {
        // Hides the tutorial root, each step and each highlight.
        tutorialMainParent.SetActive(false);

        foreach (GameObject obj in tutorialStepObjectList)
        {
            obj.SetActive(false);
        }

        foreach (GameObject obj in highlightObjectArray)
        {
            obj.SetActive(false);
        }
    }

    private void OnOffButtons(bool in_isOn)
    {
        // One switch covers the submit lever and every option collider.
        submitButtonObject.SetActive(in_isOn);

        for (int i = 0 ; i < optionScriptArray.Length ; i ++)
        {
            optionScriptArray[i].OnOffOptionCollider(in_isOn);
        }
    }

    private void PlayFeedbackAudio(AudioSource in_audioSource, AudioClip in_clip, bool in_isLoop)
    {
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

// ------------- CO ROUTINE ------------------------------

    private IEnumerator RunOpenDoorAnimation()
    {
        // The lever tween, then the doors after 0.8 s, then the claw after another 0.8 s: the
        // claw's drop begins 1.6 s in and lasts 0.5 s.
        leverTRotation.PlayForward();
        sfxAudioSource.PlayOneShot(leverPulledAudio);
        yield return new WaitForSeconds(0.8f);

        TweenPosition.Begin(leftDoorSpriteObject, 0.5f, openedLeftDoorPosition).method = UITweener.Method.EaseInOut;
        TweenPosition.Begin(rightDoorSpriteObject, 0.5f, openedRightDoorPosition).method = UITweener.Method.EaseInOut;
        sfxAudioSource.PlayOneShot(doorOpenAudio);
        yield return new WaitForSeconds(0.8f);

        TweenPosition.Begin(clawObjectParent, 0.5f, initialClawPosition).method = UITweener.Method.BounceIn;
    }

    private IEnumerator RunClosedDoorAnimation()
    {   
        leverTRotation.PlayReverse();
        sfxAudioSource.PlayOneShot(leverPulledAudio);
        yield return new WaitForSeconds(0.8f);

        TweenPosition.Begin(leftDoorSpriteObject, 0.5f, closedLeftDoorPosition).method = UITweener.Method.EaseInOut;
        TweenPosition.Begin(rightDoorSpriteObject, 0.5f, closedRightDoorPosition).method = UITweener.Method.EaseInOut;
        sfxAudioSource.PlayOneShot(doorCloseAudio);
        yield return new WaitForSeconds(0.8f);

        // The doors close, then the claw is tweened to its resting position again.
        TweenPosition.Begin(clawObjectParent, 0.5f, initialClawPosition).method = UITweener.Method.BounceIn;
    }

    private IEnumerator RunOptionInScreenAnimation() // start animating
    {
        // Gears and belt lines animate only while the conveyor moves; they are turned off again
        // after the 1 s slide.
        foreach (GameObject obj in movingGearObjectList)
        {
            obj.GetComponent<TweenRotation>().enabled = true;
        }

        foreach (GameObject obj in movingBeltLineObjectList)
        {
            obj.GetComponent<TweenPosition>().enabled = true;
        }

        yield return new WaitForSeconds(0.3f);

        // Brings the conveyor from its reset x of -1500 to the centre, which together with the 0.3
        // s delay takes 1.3 s.
        TweenPosition.Begin(optionObjectParent, 1f, Vector3.zero).method = UITweener.Method.EaseInOut;
        sfxAudioSource.PlayOneShot(optionInAudio);
        yield return new WaitForSeconds(1f);

        foreach (GameObject obj in movingGearObjectList)
        {
            obj.GetComponent<TweenRotation>().enabled = false;
        }

        foreach (GameObject obj in movingBeltLineObjectList)
        {
            obj.GetComponent<TweenPosition>().enabled = false;
        }
    }

    private IEnumerator RunOptionOutScreenAnimation() // start animating
    {
        foreach (GameObject obj in movingGearObjectList)
        {
            obj.GetComponent<TweenRotation>().enabled = true;
        }

        foreach (GameObject obj in movingBeltLineObjectList)
        {
            obj.GetComponent<TweenPosition>().enabled = true;
        }

        yield return new WaitForSeconds(0.1f);

        // The conveyor leaves to the right, to x = 2000.
        TweenPosition.Begin(optionObjectParent, 1f, new Vector3(2000, 0, 0)).method = UITweener.Method.EaseInOut;
        sfxAudioSource.PlayOneShot(optionInAudio);
        yield return new WaitForSeconds(1f);

        foreach (GameObject obj in movingGearObjectList)
        {
            obj.GetComponent<TweenRotation>().enabled = false;
        }

        foreach (GameObject obj in movingBeltLineObjectList)
        {
            obj.GetComponent<TweenPosition>().enabled = false;
        }
    }

    private IEnumerator RunShowCorrectOptionAnimation()
    {
        // Snaps the conveyor back off screen to the left before it slides in with the correct
        // options shown.
        optionObjectParent.transform.localPosition = new Vector3(-1500, 0, 0);

        for (int i = 0 ; i < optionObjectArray.Length ; i ++)
        {
            optionScriptArray[i].ShowCorrectAnswer();
        }

        foreach (GameObject obj in movingGearObjectList)
        {
            obj.GetComponent<TweenRotation>().enabled = true;
        }

        foreach (GameObject obj in movingBeltLineObjectList)
        {
            obj.GetComponent<TweenPosition>().enabled = true;
        }

        yield return new WaitForSeconds(0.3f);

        TweenPosition.Begin(optionObjectParent, 0.5f, Vector3.zero).method = UITweener.Method.EaseInOut;
        sfxAudioSource.PlayOneShot(optionInAudio);
        yield return new WaitForSeconds(0.5f);

        foreach (GameObject obj in movingGearObjectList)
        {
            obj.GetComponent<TweenRotation>().enabled = false;
        }

        foreach (GameObject obj in movingBeltLineObjectList)
        {
            obj.GetComponent<TweenPosition>().enabled = false;
        }
    }

    private IEnumerator RunClawGetObjectAnimation(GameObject in_optionObject, Vector3 in_optionPosition, Vector3 in_slotPosition, int in_optionRowIndex) // start animating
    {
        // Claw sequence for placing an option: move over the option in its row, close the claws,
        // carry it to the slot row, open the claws and settle it. Each wait is 0.1 s longer than
        // the 0.3 s tween it follows.
        Vector3 currentClawPosition = clawObjectParent.transform.localPosition;
        Vector3 targetQuestionRowPosition = Vector3.zero;
        Vector3 targetSlotRowPosition = Vector3.zero;

        // Row 1 or 2 comes from SetUpOption; any other value leaves both targets at zero.
        if (in_optionRowIndex == 1)
        {
            targetQuestionRowPosition = optionFirstRowPosition;
            targetSlotRowPosition = slotFirstRowPosition;
        }
        else if (in_optionRowIndex == 2)
        {
            targetQuestionRowPosition = optionSecondRowPosition;
            targetSlotRowPosition = slotSecondRowPosition;
        }

        TweenPosition.Begin(clawObjectParent, 0.3f, new Vector3(in_optionPosition.x, targetQuestionRowPosition.y, 0)).method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.4f);

        leftClawTRotation.PlayForward();
        rightClawTRotation.PlayForward();
        // Parenting the option to the claw makes it travel with the claw's tween.
        in_optionObject.transform.parent = clawObjectParent.transform;
        yield return new WaitForSeconds(0.5f);

        TweenPosition.Begin(clawObjectParent, 0.3f, new Vector3(in_slotPosition.x, targetSlotRowPosition.y, 0)).method = UITweener.Method.EaseInOut;
        // Options in slots shrink to 0.8 scale; the return sequence scales them back to one.
        TweenScale.Begin(in_optionObject, 0.3f, new Vector3(0.8f, 0.8f, 1f));
        yield return new WaitForSeconds(0.4f);

        leftClawTRotation.PlayReverse();
        rightClawTRotation.PlayReverse();
        // The option goes back under the conveyor parent before release, so the reset and
        // conveyor-out slide move it with the rest.
        in_optionObject.transform.parent = optionObjectParent.transform;
        yield return new WaitForSeconds(0.1f);

        // A final tween snaps the option to the exact slot position, whatever the claw's row
        // offset.
        TweenPosition.Begin(in_optionObject, 0.3f, in_slotPosition).method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(0.4f);

        in_optionObject.GetComponent<P61_OptionScript_297>().OnOffGlowTAlpha(false);
        TweenPosition.Begin(clawObjectParent, 0.3f, initialClawPosition);
        yield return new WaitForSeconds(0.4f);

        // Input returns only after the claw is back at rest, which ends the lock set in
        // OnClickOptionObject.
        OnOffButtons(true);
    }

    private IEnumerator RunClawReturnObjectAnimation(GameObject in_optionObject, Vector3 in_optionPosition, Vector3 in_slotPosition, int in_optionRowIndex) // start animating
    {
        Vector3 currentClawPosition = clawObjectParent.transform.localPosition;
        Vector3 targetQuestionRowPosition = Vector3.zero;
        Vector3 targetSlotRowPosition = Vector3.zero;

        if (in_optionRowIndex == 1)
        {
            targetQuestionRowPosition = optionFirstRowPosition;
            targetSlotRowPosition = slotFirstRowPosition;
        }
        else if (in_optionRowIndex == 2)
        {
            targetQuestionRowPosition = optionSecondRowPosition;
            targetSlotRowPosition = slotSecondRowPosition;
        }

        // Same steps in reverse. The claw stops 30 below the slot row to grip, and drops the
        // option 80 above its row before the option tweens to its own position.
        TweenPosition.Begin(clawObjectParent, 0.3f, new Vector3(in_slotPosition.x, targetSlotRowPosition.y - 30f, 0)).method = UITweener.Method.EaseInOut;
        yield return new WaitForSeconds(0.4f);

        leftClawTRotation.PlayForward();
        rightClawTRotation.PlayForward();
        in_optionObject.transform.parent = clawObjectParent.transform;
        yield return new WaitForSeconds(0.5f);

        TweenPosition.Begin(clawObjectParent, 0.3f, new Vector3(in_optionPosition.x, targetQuestionRowPosition.y + 80f, 0)).method = UITweener.Method.EaseInOut;
        TweenScale.Begin(in_optionObject, 0.3f, Vector3.one);
        yield return new WaitForSeconds(0.4f);

        leftClawTRotation.PlayReverse();
        rightClawTRotation.PlayReverse();
        in_optionObject.transform.parent = optionObjectParent.transform;
        yield return new WaitForSeconds(0.1f);

        TweenPosition.Begin(in_optionObject, 0.3f, in_optionPosition).method = UITweener.Method.EaseIn;
        yield return new WaitForSeconds(0.4f);

        in_optionObject.GetComponent<P61_OptionScript_297>().OnOffGlowTAlpha(false);
        TweenPosition.Begin(clawObjectParent, 0.3f, initialClawPosition);
        yield return new WaitForSeconds(0.4f);
        OnOffButtons(true);
    }

    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        // Tutorial intro, timed like the game intro: cover shrinks, conveyor in, doors open and
        // question fades in, then tutorial step 0 and highlights appear. Input stays off here.
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);

        blackCoverSpriteObject.SetActive(false);

        // The parent waits 1.5 s for a child that runs 1.3 s, then 2 s for the door sequence.
        StartCoroutine(RunOptionInScreenAnimation());
        yield return new WaitForSeconds(1.5f);

        StartCoroutine(RunOpenDoorAnimation());
        yield return new WaitForSeconds(2f);

        // The label was set to alpha 0 in ResetObjectsBeforeQuestion, so this tween is what
        // reveals the question.
        TweenAlpha.Begin(questionLabelObject, 0.8f, 1, 0).method = UITweener.Method.BounceIn;
        sfxAudioSource.PlayOneShot(questionDisplayAudio);
        yield return new WaitForSeconds(0.8f);

        // open tutorial
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        foreach (GameObject obj in highlightObjectArray)
        {
            obj.SetActive(true);
        }

        yield return new WaitForSeconds(0.3f);
        // The tap area comes 0.3 s after the step text, and tapping it is what enables input.
        tapAnywhereContainer.SetActive(true);
    }

    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        // Only a correct tutorial answer runs the build sequence; a wrong one just shows feedback
        // and lets the player try again.
        if (isCorrect == true)
        {
            StartCoroutine(RunClosedDoorAnimation());
            yield return new WaitForSeconds(2f);

            vibratedGamePanel.GetComponent<TweenPosition>().enabled = true;
            sfxAudioSource.PlayOneShot(robotBuildingAudio);
            StartCoroutine(RunOptionOutScreenAnimation());
            yield return new WaitForSeconds(1.5f);
            
            vibratedGamePanel.GetComponent<TweenPosition>().enabled = false;
            vibratedGamePanel.transform.localPosition = Vector3.zero;

            if (isCorrect == true)
            {
                completeRobotObjectParent.SetActive(true);
            }
            else
            {
                brokenRobotObjectParent.SetActive(true);
            }

            yield return new WaitForSeconds(0.5f);

            StartCoroutine(RunOpenDoorAnimation());
            yield return new WaitForSeconds(2f);

            completedRobotAnimator.enabled = true;
            completedRobotAnimator.Play("RobotWin", -1, 0f);
            sfxAudioSource.PlayOneShot(correctRobotOutAudio);

            oldProfessorAnimator.Play("GeneralWin", -1, 0f);
            pinkProfessorAnimator.Play("GeneralWin", -1, 0f);
            yield return new WaitForSeconds(3f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);

            yield return new WaitForSeconds(0.1f);
            // Step 1 gives way to step 2, which holds the continue label set in OnStart.
            tutorialStepObjectList[1].SetActive(false);
            tutorialStepObjectList[2].SetActive(true);
            // Restarts RobotWin and disables the animator 0.1 s later, leaving the completed
            // robot's animator off.
            completedRobotAnimator.enabled = true;
            completedRobotAnimator.Play("RobotWin", -1, 0f);
            yield return new WaitForSeconds(0.1f);
            completedRobotAnimator.enabled = false;
        }
        else
        {
            // No door or conveyor movement on a wrong tutorial answer; the options stay where the
            // player put them.
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            yield return new WaitForSeconds(1f);
            // Input comes back after 1 s, and the lever hint returns after another 1 s.
            ResetQuestionForTutorial();
            yield return new WaitForSeconds(1f);
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
        }
    }

    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        // Game intro: cover shrinks, conveyor in after 0.5 s, doors open after 2 s, question fades
        // in after another 1.5 s.
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0f, 0f, 0f));
        yield return new WaitForSeconds(0.5f);
        blackCoverSpriteObject.SetActive(false);

        StartCoroutine(RunOptionInScreenAnimation());
        yield return new WaitForSeconds(1.5f);

        StartCoroutine(RunOpenDoorAnimation());
        yield return new WaitForSeconds(2f);

        TweenAlpha.Begin(questionLabelObject, 0.8f, 1, 0).method = UITweener.Method.BounceIn;
        sfxAudioSource.PlayOneShot(questionDisplayAudio);
        yield return new WaitForSeconds(1f);

        // Input is enabled about 5 s after the intro starts, once everything is in place.
        OnOffButtons(true);
    }

    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");
        // Filled in both branches and recorded near the end, after the fade-out.
        JsonAnswer userAnswer = new JsonAnswer();

        yield return new WaitForSeconds(0.3f);

        // Outcome sequence: close the doors, shake the panel while the conveyor leaves, show the
        // complete or broken robot, then open the doors. A correct answer takes about 11.4 s in
        // total and a wrong one about 17.4 s.
        StartCoroutine(RunClosedDoorAnimation());
        yield return new WaitForSeconds(2f);

        // The panel shake is a TweenPosition that runs for 1.5 s; afterwards the panel is snapped
        // back to zero so no offset carries over.
        vibratedGamePanel.GetComponent<TweenPosition>().enabled = true;
        sfxAudioSource.PlayOneShot(robotBuildingAudio);
        StartCoroutine(RunOptionOutScreenAnimation());
        yield return new WaitForSeconds(1.5f);

        vibratedGamePanel.GetComponent<TweenPosition>().enabled = false;
        vibratedGamePanel.transform.localPosition = Vector3.zero;

        if (isCorrect == true)
        {
            completeRobotObjectParent.SetActive(true);
        }
        else
        {
            brokenRobotObjectParent.SetActive(true);
        }

        yield return new WaitForSeconds(0.5f);

        StartCoroutine(RunOpenDoorAnimation());
        yield return new WaitForSeconds(2f);

        if (isCorrect == true)
        {
            completedRobotAnimator.enabled = true;
            completedRobotAnimator.Play("RobotWin", -1, 0f);
            sfxAudioSource.PlayOneShot(correctRobotOutAudio);
            oldProfessorAnimator.Play("GeneralWin", -1, 0f);
            pinkProfessorAnimator.Play("GeneralWin", -1, 0f);
            yield return new WaitForSeconds(1.5f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);

            ShowCorrect();
            yield return new WaitForSeconds(1.5f);
            // The correct count goes up before the progress bar update and the score calculation
            // below.
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
            UpdateCurrentQuestionInProgressBar(true,string.Empty,string.Empty);
        }
        else
        {
            brokenRobotAnimator.enabled = true;
            brokenRobotAnimator.Play("RobotLose", -1, 0f);
            sfxAudioSource.PlayOneShot(wrongExplodeAudio);
            explosionParticle.SetActive(true);
            explosionParticle.GetComponent<ParticleSystem>().Play();
            oldProfessorAnimator.Play("GeneralLose", -1, 0f);
            pinkProfessorAnimator.Play("GeneralLose", -1, 0f);
            yield return new WaitForSeconds(2f);

            // A wrong answer brings the conveyor back with the correct options marked; the 5 s
            // wait covers its 0.8 s run and leaves time to look.
            StartCoroutine(RunShowCorrectOptionAnimation());
            yield return new WaitForSeconds(5f);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);

            ShowWrong();
            yield return new WaitForSeconds(2f);

            userAnswer.correct = "0";
            UpdateCurrentQuestionInProgressBar(false,string.Empty,string.Empty);
        }

        yield return new WaitForSeconds(1f);

        // fade out
        blackCoverSpriteObject.SetActive(true);
        // The cover grows back over the scene while the lever tween reverses; the next question's
        // intro shrinks it again.
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, Vector3.one);
        leverTRotation.PlayReverse();
        yield return new WaitForSeconds(0.5f);

        // Restarts RobotWin and disables the animator 0.1 s later, so the completed robot's
        // animator is left off, matching the state that ResetObjectsBeforeQuestion sets.
        completedRobotAnimator.enabled = true;
        completedRobotAnimator.Play("RobotWin", -1, 0f);
        yield return new WaitForSeconds(0.1f);
        completedRobotAnimator.enabled = false;

        // The recorded answer is the question id with the comma-joined picks, e.g. "Kite, Rhombus,
        // Square, ".
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        // The score is the correct count times 1000, so three correct answers give "3000".
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(0.5f);

        // In accuracy mode one wrong answer resets the correct count and ends the game. In
        // every other mode play continues to the next question.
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

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }
}
