/*
 * Runs a math puzzle round in which the player drags numbered pieces onto a twelve-cell grid to
 * build a four-digit addition or subtraction equation and its four-digit result. Each question
 * string is split into twelve digits. Its difficulty then picks a randomized set of pieces that
 * carry those digits plus random decoys, and for difficulties 1 and 2 the result cells are
 * prefilled. On submit, the grid's digits are joined into a left and a right expression, evaluated
 * through XPath arithmetic and compared. A coroutine then plays the airship animation, records the
 * answer and moves on or ends the game. The tutorial runs the same flow on built-in dummy
 * questions, while play uses questions deserialized from JSON.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Xml.XPath;

public class P22_GameManager_195 : GameManager_ZapZapMath
{
    //for localisation: (remember to localise in dummy question as well)
    public UILabel storyLabelClass;
    /// <summary>
    /// Filled in OnStart with the localized tutorialCorrectFeedbackString.
    /// </summary>
    public UILabel continueGameLabelClass;
    public GameObject tutorialMainParent;
    /// <summary>
    /// Clicking it calls OnClickTapAnywhereContainer. It is hidden whenever the tutorial objects
    /// are switched off.
    /// </summary>
    public GameObject tapAnywhereContainer;
    public UILabel tutorial1Label, tutorial2Label;

    //for script status check:
    public bool isInteractiveTutorial;
    /// <summary>
    /// Set by CheckUserEquation inside OnAnswerSubmitted and read by the submit coroutines only
    /// after their waits, so nothing else should change it while they run.
    /// </summary>
    public bool isCorrect;

    //values:
    public int currentQuestionId;
    /// <summary>
    /// Cleared before each question and sent as the answer field of the recorded JsonAnswer.
    /// </summary>
    public string userAnswerString;
    /// <summary>
    /// Full-screen cover. It is set to scale one before a question, tweened to zero to reveal the
    /// board, and grown back to one after an answer.
    /// </summary>
    public GameObject blackCoverSpriteObject;
    /// <summary>
    /// Update polls its x scale to decide whether the active puzzle pieces accept touches.
    /// </summary>
    public GameObject pauseGamePanel;

    //button objects:
    public GameObject resetButtonObject;
    /// <summary>
    /// Both buttons are shown and hidden by scale tweens in OnOffButtons, not by SetActive.
    /// </summary>
    public GameObject submitButtonObject;

    //question detail: 
    public string questionString; 
    public int[] questionIntValueArray; //0-3 for equation; 4-7 for equation; 8-11 for answer

    //related to user operation:
    public string userFormedEquation;
    /// <summary>
    /// Built in CheckUserEquation. The equation holds grid cells 0-3, the operator and cells 4-7,
    /// and the answer holds cells 8-11.
    /// </summary>
    public string userFormedAnswer;
    /// <summary>
    /// SetUpQuestionDetail activates the icon matching the question's operator, and
    /// CheckUserEquation reads the icons' active states back to choose the operator, so the icons
    /// are where the operator is kept.
    /// </summary>
    public GameObject addIconObject;
    public GameObject minusIconObject;

    //result and display text:
    public GameObject displayAnswerParent;

    //puzzle object:
    public GameObject puzzleAObject1, puzzleAObject2, puzzleAObject3;
    /// <summary>
    /// Pieces are reused across questions. Each arrangement method writes digits into a subset of
    /// them and adds that subset to activePuzzlePiecesList.
    /// </summary>
    public GameObject puzzleBObject1, puzzleBObject2;
    public GameObject puzzleCObject;
    public GameObject puzzleDObject1, puzzleDObject2, puzzleDObject3, puzzleDObject4, puzzleDObject5;
    public GameObject puzzleEObject;
    public GameObject puzzleFObject1, puzzleFObject2;
    public GameObject puzzleGObject;
    public GameObject puzzleHObject;
    public GameObject puzzleIObject;
    public GameObject puzzleJObject;
    public GameObject puzzleMObject;
    public GameObject puzzleNObject;
    public GameObject puzzleRObject;
    public GameObject puzzleTObject;
    public GameObject puzzleUObject;
    public GameObject puzzleVObject;
    public GameObject puzzleWObject;
    public GameObject puzzleXObject;
    public GameObject puzzleYObject;
    /// <summary>
    /// Pieces used by the current question. It is rebuilt per question, has its colliders toggled
    /// every frame in Update, and is put back on screen by PutActivePuzzlePiecesOnScreen.
    /// </summary>
    public List<GameObject> activePuzzlePiecesList;
    /// <summary>
    /// Twelve cells in reading order: 0-3 first operand, 4-7 second operand, 8-11 result. OnStart
    /// caches each cell's TetraPuzzleGridScript into gridScriptArray at the same index.
    /// </summary>
    public GameObject[] gridArray = new GameObject[12];
    /// <summary>
    /// One label per question digit. They are filled in SetUpQuestionDetail and only seen once a
    /// wrong answer activates displayAnswerParent.
    /// </summary>
    public UILabel[] displayAnswerLabelClassArray = new UILabel[12];
    public Sprite[] airshipSpriteArray = new Sprite[10];
    public GameObject rotatedGear;
    /// <summary>
    /// Set back to white, together with restarting the gear's rotation tween, in
    /// ResetFeedbackObjects.
    /// </summary>
    public GameObject[] lightObjectArray = new GameObject[2];

    public AudioClip engineActivatedAudio;
    public AudioClip engineDeactivatedAudio;
    /// <summary>
    /// Plays the engine clips with PlayOneShot, separately from the sound manager that plays the
    /// win and lose effects.
    /// </summary>
    public AudioSource sfxAudioSource;

    //class setup:
    ResponseQuestion_P195 currentQuestionClass = new ResponseQuestion_P195();
    /// <summary>
    /// Index 0 is the first tutorial step and index 1 the next. Both are indexed directly, so the
    /// list needs at least two entries.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public List<GameObject> highlightObjectList = new List<GameObject>();
    /// <summary>
    /// Filled in OnStart. Every grid read and write goes through it, so OnStart must run before any
    /// question is set up.
    /// </summary>
    TetraPuzzleGridScript[] gridScriptArray = new TetraPuzzleGridScript[12];

    //string for translation:
    string storyTextArray = "Hey, we’ve got groups wanting to park in specific formations. Please help to arrange them accordingly.";
    /// <summary>
    /// These strings are passed as-is to GameSetting.GetLocalizedString wherever they are shown.
    /// </summary>
    string tutorialText1 = "Drag to form the correct equation.";
    string tutorialWrongFeedbackString = "That's not right. Try again.";
    string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    //data structure
    private JsonResponse_P195 questionData;
    /// <summary>
    /// Five fixed questions for the tutorial, filled in GenerateDummyQuestions and collected in
    /// dummyQuestionList.
    /// </summary>
    ResponseQuestion_P195 dummyQuestion1 = new ResponseQuestion_P195();
    ResponseQuestion_P195 dummyQuestion2 = new ResponseQuestion_P195();
    ResponseQuestion_P195 dummyQuestion3 = new ResponseQuestion_P195();
    ResponseQuestion_P195 dummyQuestion4 = new ResponseQuestion_P195();
    ResponseQuestion_P195 dummyQuestion5 = new ResponseQuestion_P195();
    List<ResponseQuestion_P195> dummyQuestionList;
    int tutorialIndex;

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Deserializes into the response types nested at the end of this class. Their
        // data.questions list backs GetCurrentQuestion when dummy data is off.
        questionData = JsonConvert.DeserializeObject<JsonResponse_P195>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// useDummyData is set just before this call by SetUpDummyQuestion or SetUpRealQuestion. The
    /// base index must fall inside the chosen list, which for the dummy list means 0 to 4.
    /// </summary>
    protected ResponseQuestion_P195 GetCurrentQuestion()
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

    protected override void OnStart()
    {
        //normal start function stuff
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        // Caches each cell's script once, so every object in gridArray must carry a
        // TetraPuzzleGridScript.
        for(int i = 0; i < gridArray.Length; i++)
        {
            gridScriptArray[i] = gridArray[i].GetComponent<TetraPuzzleGridScript>();
        }

        storyLabelClass.text = GameSetting.GetLocalizedString(storyTextArray);
        continueGameLabelClass.text = GameSetting.GetLocalizedString(tutorialCorrectFeedbackString);

        // Starts fully covered. The question coroutines later tween the cover to zero to reveal
        // the board.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        OnOffAllInteractiveTutorialObjects(false);

        //for game testing dummy question
        GenerateDummyQuestions();

        // Buttons start hidden and appear only when a question's reveal coroutine finishes.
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
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Resets the board, then sets up and reveals a question: dummy data during the tutorial, real
    /// data once the game has started. In any other status only the reset runs, and the cover stays
    /// up.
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
        // The coroutine marks the tutorial as interactive and then calls InitializeQuestion, which
        // takes the TUTORIAL branch.
        StartCoroutine(StartInteractiveTutorialAnimation());
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
    }

    /// <summary>
    /// Buttons are hidden first so the answer cannot be submitted again while the result plays.
    /// Pieces are sent off-screen before the check, which reads the values stored in the grid
    /// cells.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        OnOffButtons(false);
        isCorrect = false;

        ResetPositionAndOffAllPuzzlePieces();
        isCorrect = CheckUserEquation();

        Debug.Log("user answer: " + userAnswerString);
        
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

    protected override void RunNextQuestionAnimation()
    {
        Debug.Log("run next question animation");
        // No transition of its own; the reset and the reveal coroutine inside InitializeQuestion
        // cover the change.
        InitializeQuestion();
    }

    /// <summary>
    /// Each dummy question uses the 14-character layout that SetUpQuestionDetail parses and holds a
    /// true sum. Its difficulty equals its id, so the five questions reach every difficulty branch.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P195>();

        //sample questions:
        dummyQuestion1.id = "1";
        dummyQuestion1.difficulty = "1";
        dummyQuestion1.question = "3962" + "+" + "3433" + "=" + "7395";

        dummyQuestion2.id = "2";
        dummyQuestion2.difficulty = "2";
        dummyQuestion2.question = "3191" + "+" + "1110" + "=" + "4301";

        dummyQuestion3.id = "3";
        dummyQuestion3.difficulty = "3";
        dummyQuestion3.question = "3977" + "+" + "2343" + "=" + "6320";

        dummyQuestion4.id = "4";
        dummyQuestion4.difficulty = "4";
        dummyQuestion4.question = "4213" + "+" + "1144" + "=" + "5357";

        dummyQuestion5.id = "5";
        dummyQuestion5.difficulty = "5";
        dummyQuestion5.question = "1568" + "+" + "1688" + "=" + "3256";

        //added into list
        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// Every frame, switches off the active pieces' colliders while the pause panel's x scale is
    /// above 0.2, so touches on the panel don't move pieces underneath, and switches them back on
    /// otherwise. GetComponent runs for each piece each frame.
    /// </summary>
    void Update()
    {
        //check pause panel and avoid inner touch:
        if(pauseGamePanel.transform.localScale.x > 0.2f)
        {
            foreach(GameObject puzzlePiece in activePuzzlePiecesList)
            {
                puzzlePiece.GetComponent<TetraPuzzlePiecesScript>().OnOffCollider(false);
            }
        }
        else
        {
            foreach(GameObject puzzlePiece in activePuzzlePiecesList)
            {
                puzzlePiece.GetComponent<TetraPuzzlePiecesScript>().OnOffCollider(true);
            }
        }
    }

    /// <summary>
    /// Only acts while tutorial step 0 is showing. It moves to step 1 and shows the submit button;
    /// the reset button stays hidden during the tutorial.
    /// </summary>
    public void OnClickTapAnywhereContainer()
    {
        if(tutorialStepObjectList[0].activeSelf)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText1);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);

            OnOffButtons(true);
        }
    }

    /// <summary>
    /// Leaves the tutorial by clearing the flag and every tutorial object, then starts real play
    /// through ProceedToPlayingGame.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        isInteractiveTutorial = false;
        OnOffAllInteractiveTutorialObjects(false);
        ProceedToPlayingGame();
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
    /// in_number indexes the array directly, so it must be within the array's length, which the
    /// initializer sets to ten.
    /// </summary>
    public Sprite ReturnAirshipSprite(int in_number)
    {
        return airshipSpriteArray[in_number];
    }

    /// <summary>
    /// Fills result cells 8-11 first, so the pieces only need to carry the eight operand digits.
    /// Integer Random.Range excludes its upper bound, so the arrangement id is 1 to 5.
    /// </summary>
    void SetUpPuzzlePiecesForDifficulty1And2()
    {
        Debug.Log("SetUp PuzzlePieces ForDifficulty1And2");
        SetUpPrefix();

        int puzzleArrangementID = (UnityEngine.Random.Range(1, 6));
        GeneratePuzzlePiecesAccordingID(puzzleArrangementID);
    }

    /// <summary>
    /// Marks the four result cells as fixed, showing the answer digits in white. With 7395 as the
    /// answer, cells 8-11 show 7, 3, 9 and 5.
    /// </summary>
    void SetUpPrefix()
    {
        gridScriptArray[8].SetAsPrefix(questionIntValueArray[8].ToString(), Color.white);
        gridScriptArray[9].SetAsPrefix(questionIntValueArray[9].ToString(), Color.white);
        gridScriptArray[10].SetAsPrefix(questionIntValueArray[10].ToString(), Color.white);
        gridScriptArray[11].SetAsPrefix(questionIntValueArray[11].ToString(), Color.white);

    }

    /// <summary>
    /// Splits operand digits 0-7 among four pieces so that each digit goes to exactly one piece: C
    /// takes 0-2, B1 takes 4-5, A1 takes 6, and E takes 3 and 7. A2 and one of M or G get random
    /// decoy digits 1-9. Slots past a piece's question digits receive 0.
    /// </summary>
    void GeneratePuzzleArrangementID1()
    {
        Debug.Log("GeneratePuzzleArrangementID1");

        SetUpPieceIntValue(puzzleCObject, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[2], 0);
        SetUpPieceIntValue(puzzleBObject1, questionIntValueArray[4], questionIntValueArray[5], 0, 0);
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[6], 0, 0, 0);
        SetUpPieceIntValue(puzzleEObject, questionIntValueArray[3], questionIntValueArray[7], 0, 0);

        // 1 or 2 picks which extra decoy piece joins; the same coin flip appears in every
        // arrangement below.
        int id = (UnityEngine.Random.Range(1, 3));
        //answer:
        SetUpPieceIntValue(puzzleAObject2, (UnityEngine.Random.Range(1, 10)), 0, 0, 0);

        activePuzzlePiecesList.Add(puzzleCObject);
        activePuzzlePiecesList.Add(puzzleBObject1);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleAObject2);
        activePuzzlePiecesList.Add(puzzleEObject);

        if(id == 1)
        {
            SetUpPieceIntValue(puzzleMObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0);
            activePuzzlePiecesList.Add(puzzleMObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleGObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)));
            activePuzzlePiecesList.Add(puzzleGObject);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    void GeneratePuzzleArrangementID2()
    {
        Debug.Log("GeneratePuzzleArrangementID2");

        SetUpPieceIntValue(puzzleGObject, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[4], questionIntValueArray[5]);
        SetUpPieceIntValue(puzzleIObject, questionIntValueArray[2], questionIntValueArray[6], questionIntValueArray[7], 0);
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[3], 0, 0, 0);

        int id = (UnityEngine.Random.Range(1, 3));
        SetUpPieceIntValue(puzzleHObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0);

        activePuzzlePiecesList.Add(puzzleGObject);
        activePuzzlePiecesList.Add(puzzleIObject);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleHObject);

        if(id == 1)
        {
            //makeup 3 digit number
            SetUpPieceIntValue(puzzleMObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0);
            activePuzzlePiecesList.Add(puzzleMObject);
        }
        else
        {
            //make up 2 digit number
            SetUpPieceIntValue(puzzleEObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0, 0);
            activePuzzlePiecesList.Add(puzzleEObject);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    /// <summary>
    /// B1 takes digits 0-1, A1 takes 4, A2 takes 7, and T takes 2, 3, 5 and 6. E is a decoy, plus M
    /// or H.
    /// </summary>
    void GeneratePuzzleArrangementID3()
    {
        Debug.Log("GeneratePuzzleArrangementID3");

        SetUpPieceIntValue(puzzleBObject1, questionIntValueArray[0], questionIntValueArray[1], 0, 0);
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[4], 0, 0, 0);
        SetUpPieceIntValue(puzzleAObject2, questionIntValueArray[7], 0, 0, 0);
        SetUpPieceIntValue(puzzleTObject, questionIntValueArray[2], questionIntValueArray[3], questionIntValueArray[5], questionIntValueArray[6]);

        int id = (UnityEngine.Random.Range(1, 3));
        SetUpPieceIntValue(puzzleEObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0, 0);

        activePuzzlePiecesList.Add(puzzleBObject1);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleAObject2);
        activePuzzlePiecesList.Add(puzzleTObject);
        activePuzzlePiecesList.Add(puzzleEObject);

        if(id == 1)
        {
            SetUpPieceIntValue(puzzleMObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0);
            activePuzzlePiecesList.Add(puzzleMObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleHObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0);
            activePuzzlePiecesList.Add(puzzleHObject);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    void GeneratePuzzleArrangementID4()
    {
        Debug.Log("GeneratePuzzleArrangementID4");

        SetUpPieceIntValue(puzzleIObject, questionIntValueArray[0], questionIntValueArray[4], questionIntValueArray[5], 0);
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[3], 0, 0, 0);
        SetUpPieceIntValue(puzzleRObject, questionIntValueArray[1], questionIntValueArray[2], questionIntValueArray[6], questionIntValueArray[7]);

        int id = (UnityEngine.Random.Range(1, 3));
        SetUpPieceIntValue(puzzleGObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)));

        activePuzzlePiecesList.Add(puzzleIObject);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleRObject);
        activePuzzlePiecesList.Add(puzzleGObject);

        if(id == 1)
        {
            SetUpPieceIntValue(puzzleBObject1, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0, 0);
            activePuzzlePiecesList.Add(puzzleBObject1);
        }
        else
        {
            SetUpPieceIntValue(puzzleHObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0);
            activePuzzlePiecesList.Add(puzzleHObject);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    void GeneratePuzzleArrangementID5()
    {
        Debug.Log("GeneratePuzzleArrangementID5");

        SetUpPieceIntValue(puzzleJObject, questionIntValueArray[0], questionIntValueArray[4], questionIntValueArray[5], questionIntValueArray[6]);
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[1], 0, 0, 0);
        SetUpPieceIntValue(puzzleMObject, questionIntValueArray[2], questionIntValueArray[3], questionIntValueArray[7], 0);

        int id = (UnityEngine.Random.Range(1, 3));
        SetUpPieceIntValue(puzzleIObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0);

        activePuzzlePiecesList.Add(puzzleJObject);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleMObject);
        activePuzzlePiecesList.Add(puzzleIObject);

        if(id == 1)
        {
            SetUpPieceIntValue(puzzleEObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0, 0);
            activePuzzlePiecesList.Add(puzzleEObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleBObject1, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0, 0);
            activePuzzlePiecesList.Add(puzzleBObject1);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    /// <summary>
    /// Range(1, 10) yields 1 to 9, one per listed ordering. Each ordering decides which of the four
    /// D pieces gets the first operand, the second operand, the result and the random decoy. No
    /// prefix is set on this path, so the result digits must be placed as well.
    /// </summary>
    public void SetUpPuzzlePiecesForDifficulty3()
    {
        Debug.Log("SetUpPuzzlePiecesForDifficulty3");
        int puzzleArrangementID = (UnityEngine.Random.Range(1, 10));

        switch(puzzleArrangementID)
        {
            case(1):
            SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject1, puzzleDObject2, puzzleDObject3, puzzleDObject4);
            break;

            case(2):
            SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject3, puzzleDObject2, puzzleDObject1, puzzleDObject4);
            break;

            case(3):
            SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject1, puzzleDObject2, puzzleDObject4, puzzleDObject3);
            break;

            case(4):
            SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject1, puzzleDObject4, puzzleDObject3, puzzleDObject2);
            break;

            case(5):
            SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject2, puzzleDObject4, puzzleDObject1, puzzleDObject3);
            break;

            case(6):
            SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject2, puzzleDObject3, puzzleDObject4, puzzleDObject1);
            break;

            case(7):
            SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject4, puzzleDObject1, puzzleDObject3, puzzleDObject2);
            break;

            case(8):
            SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject4, puzzleDObject2, puzzleDObject1, puzzleDObject3);
            break;

            case(9):
            SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject3, puzzleDObject4, puzzleDObject2, puzzleDObject1);
            break;

            default:
            Debug.Log("error in randomID for difficulty 3");
            SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject1, puzzleDObject2, puzzleDObject3, puzzleDObject4);
            break;
        }

        activePuzzlePiecesList.Add(puzzleDObject1);
        activePuzzlePiecesList.Add(puzzleDObject2);
        activePuzzlePiecesList.Add(puzzleDObject3);
        activePuzzlePiecesList.Add(puzzleDObject4);
        PutActivePuzzlePiecesOnScreen();
    }

    /// <summary>
    /// Piece 1 receives the first operand, piece 2 the second, and piece 3 the result. Piece 4 gets
    /// a random four-digit decoy with a first digit of 1-9 and the other digits 0-9. In case 2, D3
    /// holds the first operand, D2 the second, D1 the result, and D4 the decoy.
    /// </summary>
    void SetUpPuzzleRandomizeArrangementDifficulty3(GameObject in_puzzle1, GameObject in_puzzle2, GameObject in_puzzle3, GameObject in_puzzle4)
    {
        SetUpPieceIntValue(in_puzzle1, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[2], questionIntValueArray[3]);
        SetUpPieceIntValue(in_puzzle2, questionIntValueArray[4], questionIntValueArray[5], questionIntValueArray[6], questionIntValueArray[7]);
        SetUpPieceIntValue(in_puzzle3, questionIntValueArray[8], questionIntValueArray[9], questionIntValueArray[10], questionIntValueArray[11]);
        SetUpPieceIntValue(in_puzzle4, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(0, 10)), (UnityEngine.Random.Range(0, 10)), (UnityEngine.Random.Range(0, 10)));
    }

    /// <summary>
    /// Uses the same 1-5 id as difficulties 1 and 2, but GeneratePuzzlePiecesAccordingID maps it to
    /// arrangements A to E, which spread all twelve digits, including the result.
    /// </summary>
    public void SetUpPuzzlePiecesForDifficulty4And5()
    {
        Debug.Log("SetUpPuzzlePiecesForDifficulty4And5");
        int puzzleArrangementID = (UnityEngine.Random.Range(1, 6));
        GeneratePuzzlePiecesAccordingID(puzzleArrangementID);
    }

    void GeneratePuzzleArrangementIDA()
    {
        Debug.Log("GeneratePuzzleArrangementIDA");

        SetUpPieceIntValue(puzzleGObject, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[4], questionIntValueArray[5]);
        SetUpPieceIntValue(puzzleBObject1, questionIntValueArray[8], questionIntValueArray[9], 0, 0);
        SetUpPieceIntValue(puzzleNObject, questionIntValueArray[2], questionIntValueArray[3], questionIntValueArray[7], questionIntValueArray[11]);
        SetUpPieceIntValue(puzzleEObject, questionIntValueArray[6], questionIntValueArray[10], 0, 0);
        int id = (UnityEngine.Random.Range(1, 3));

        SetUpPieceIntValue(puzzleIObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0);

        activePuzzlePiecesList.Add(puzzleGObject);
        activePuzzlePiecesList.Add(puzzleBObject1);
        activePuzzlePiecesList.Add(puzzleNObject);
        activePuzzlePiecesList.Add(puzzleEObject);
        activePuzzlePiecesList.Add(puzzleIObject);

        if(id == 1)
        {
            SetUpPieceIntValue(puzzleMObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0);
            activePuzzlePiecesList.Add(puzzleMObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleBObject2, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0, 0);
            activePuzzlePiecesList.Add(puzzleBObject2);
        }
        PutActivePuzzlePiecesOnScreen();
    }

    /// <summary>
    /// A1 takes digit 0; B1 takes 8 and 9; B2 takes 10 and 11; T takes 1, 2, 4 and 5; H takes 3, 6
    /// and 7. There is no fixed decoy here, only M or E from the coin flip.
    /// </summary>
    void GeneratePuzzleArrangementIDB()
    {
        Debug.Log("GeneratePuzzleArrangementIDB");

        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[0], 0, 0, 0);
        SetUpPieceIntValue(puzzleBObject1, questionIntValueArray[8], questionIntValueArray[9], 0, 0);
        SetUpPieceIntValue(puzzleBObject2, questionIntValueArray[10], questionIntValueArray[11], 0, 0);
        SetUpPieceIntValue(puzzleTObject, questionIntValueArray[1], questionIntValueArray[2], questionIntValueArray[4], questionIntValueArray[5]);
        SetUpPieceIntValue(puzzleHObject, questionIntValueArray[3], questionIntValueArray[6], questionIntValueArray[7], 0);
        int id = (UnityEngine.Random.Range(1, 3));

        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleBObject1);
        activePuzzlePiecesList.Add(puzzleBObject2);
        activePuzzlePiecesList.Add(puzzleTObject);
        activePuzzlePiecesList.Add(puzzleHObject);

        if(id == 1)
        {
            SetUpPieceIntValue(puzzleMObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0);
            activePuzzlePiecesList.Add(puzzleMObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleEObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0);
            activePuzzlePiecesList.Add(puzzleEObject);
        }
        PutActivePuzzlePiecesOnScreen();
    }

    /// <summary>
    /// A1 takes digit 5; C takes 0-2; J takes 4, 8, 9 and 10; Y takes 3, 6, 7 and 11. G is a decoy,
    /// plus B1 or E.
    /// </summary>
    void GeneratePuzzleArrangementIDC()
    {
        Debug.Log("GeneratePuzzleArrangementIDC");

        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[5], 0, 0, 0);
        SetUpPieceIntValue(puzzleCObject, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[2], 0);
        SetUpPieceIntValue(puzzleJObject, questionIntValueArray[4], questionIntValueArray[8], questionIntValueArray[9], questionIntValueArray[10]);
        SetUpPieceIntValue(puzzleYObject, questionIntValueArray[3], questionIntValueArray[6], questionIntValueArray[7], questionIntValueArray[11]);
        int id = (UnityEngine.Random.Range(1, 3));
        SetUpPieceIntValue(puzzleGObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)));

        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleCObject);
        activePuzzlePiecesList.Add(puzzleJObject);
        activePuzzlePiecesList.Add(puzzleYObject);
        activePuzzlePiecesList.Add(puzzleGObject);
        
        if(id == 1)
        {
            SetUpPieceIntValue(puzzleBObject1, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0, 0);
            activePuzzlePiecesList.Add(puzzleBObject1);
        }
        else
        {
            SetUpPieceIntValue(puzzleEObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0);
            activePuzzlePiecesList.Add(puzzleEObject);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    /// <summary>
    /// A1 takes digit 3; C takes 9-11; W takes 0, 4, 5 and 8; R takes 1, 2, 6 and 7. A2 is a decoy,
    /// plus B1 or G.
    /// </summary>
    void GeneratePuzzleArrangementIDD()
    {
        Debug.Log("GeneratePuzzleArrangementIDD");

        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[3], 0, 0, 0);
        SetUpPieceIntValue(puzzleCObject, questionIntValueArray[9], questionIntValueArray[10], questionIntValueArray[11], 0);
        SetUpPieceIntValue(puzzleWObject, questionIntValueArray[0], questionIntValueArray[4], questionIntValueArray[5], questionIntValueArray[8]);
        SetUpPieceIntValue(puzzleRObject, questionIntValueArray[1], questionIntValueArray[2], questionIntValueArray[6], questionIntValueArray[7]);
        int id = (UnityEngine.Random.Range(1, 3));

        SetUpPieceIntValue(puzzleAObject2, (UnityEngine.Random.Range(1, 10)), 0, 0, 0);

        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleCObject);
        activePuzzlePiecesList.Add(puzzleWObject);
        activePuzzlePiecesList.Add(puzzleRObject);
        activePuzzlePiecesList.Add(puzzleAObject2);

        if(id == 1)
        {
            SetUpPieceIntValue(puzzleBObject1, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0, 0);
            activePuzzlePiecesList.Add(puzzleBObject1);
        }
        else
        {
            SetUpPieceIntValue(puzzleGObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)));
            activePuzzlePiecesList.Add(puzzleGObject);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    void GeneratePuzzleArrangementIDE()
    {
        Debug.Log("GeneratePuzzleArrangementIDE");

        SetUpPieceIntValue(puzzleXObject, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[2], questionIntValueArray[5]);
        SetUpPieceIntValue(puzzleCObject, questionIntValueArray[9], questionIntValueArray[10], questionIntValueArray[11], 0);
        SetUpPieceIntValue(puzzleEObject, questionIntValueArray[4], questionIntValueArray[8], 0, 0);
        SetUpPieceIntValue(puzzleHObject, questionIntValueArray[3], questionIntValueArray[6], questionIntValueArray[7], 0);
        int id = (UnityEngine.Random.Range(1, 3));

        SetUpPieceIntValue(puzzleMObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0);
        
        activePuzzlePiecesList.Add(puzzleXObject);
        activePuzzlePiecesList.Add(puzzleCObject);
        activePuzzlePiecesList.Add(puzzleEObject);
        activePuzzlePiecesList.Add(puzzleHObject);
        activePuzzlePiecesList.Add(puzzleMObject);

        if(id == 1)
        {
            SetUpPieceIntValue(puzzleIObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), 0);
            activePuzzlePiecesList.Add(puzzleIObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleGObject, (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)), (UnityEngine.Random.Range(1, 10)));
            activePuzzlePiecesList.Add(puzzleGObject);
        }

        PutActivePuzzlePiecesOnScreen();
    }

    /// <summary>
    /// Difficulty arrives as a string. Any value other than "1" to "5" only logs, and no pieces are
    /// placed.
    /// </summary>
    void DeterminePuzzleAccordingDifficulty(string in_difficulty)
    {
        switch(in_difficulty)
        {
            case("1"):
            case("2"):
            SetUpPuzzlePiecesForDifficulty1And2();
            break;

            case("3"):
            SetUpPuzzlePiecesForDifficulty3();
            break;

            case("4"):
            case("5"):
            SetUpPuzzlePiecesForDifficulty4And5();
            break;

            default:
            Debug.Log("error in difficulty set up puzzle");
            break;
        }
    }

    /// <summary>
    /// The same id selects from two arrangement families depending on
    /// currentQuestionClass.difficulty, so SetUpDummyQuestion or SetUpRealQuestion must have set
    /// the current question first.
    /// </summary>
    void GeneratePuzzlePiecesAccordingID(int in_ID)
    {
        Debug.Log("GeneratePuzzlePiecesAccordingID");
        
        if((currentQuestionClass.difficulty == "1") || (currentQuestionClass.difficulty == "2"))
        {
            //ID1 to ID5 for difficulty1 and 2
            switch(in_ID)
            {
                case(1):
                GeneratePuzzleArrangementID1();
                break;

                case(2):
                GeneratePuzzleArrangementID2();
                break;

                case(3):
                GeneratePuzzleArrangementID3();
                break;

                case(4):
                GeneratePuzzleArrangementID4();
                break;

                case(5):
                GeneratePuzzleArrangementID5();
                break;

                default:
                GeneratePuzzleArrangementID1();
                break;
            }
        }
        else if((currentQuestionClass.difficulty == "4") ||(currentQuestionClass.difficulty == "5"))
        {
            switch(in_ID)
            {
                case(1):
                GeneratePuzzleArrangementIDA();
                break;

                case(2):
                GeneratePuzzleArrangementIDB();
                break;

                case(3):
                GeneratePuzzleArrangementIDC();
                break;

                case(4):
                GeneratePuzzleArrangementIDD();
                break;

                case(5):
                GeneratePuzzleArrangementIDE();
                break;

                default:
                GeneratePuzzleArrangementIDA();
                break;
            }
        }
        else
        {
            Debug.Log("error in generating puzzle pieces");
        }
    }

    /// <summary>
    /// Finds pieces by the "Three" tag. Unity's tag search returns only active objects, so pieces
    /// that are already switched off are skipped.
    /// </summary>
    void ResetPositionAndOffAllPuzzlePieces()
    {
        GameObject[] allPuzzleArray = GameObject.FindGameObjectsWithTag("Three");

        foreach(GameObject puzzle in allPuzzleArray)
        {
            puzzle.GetComponent<TetraPuzzlePiecesScript>().ResetOutOfScreenPositionAndTurnOff();
        }
    }

    /// <summary>
    /// Brings back only this question's pieces; the others stay off-screen from the earlier reset.
    /// </summary>
    void PutActivePuzzlePiecesOnScreen()
    {
        Debug.Log("PutActivePuzzlePiecesOnScreen");
        foreach(GameObject puzzlePiece in activePuzzlePiecesList)
        {
            puzzlePiece.GetComponent<TetraPuzzlePiecesScript>().ResetPuzzleInScreen();
        }
    }

    /// <summary>
    /// Each piece has four digit slots, filled in the piece's own order; callers pass 0 for slots
    /// they leave unused.
    /// </summary>
    void SetUpPieceIntValue(GameObject in_puzzleObject, int in_value1, int in_value2, int in_value3, int in_value4)
    {
        in_puzzleObject.GetComponent<TetraPuzzlePiecesScript>().SetUpPuzzleValue(in_value1, in_value2, in_value3, in_value4);
    }

    /// <summary>
    /// Sets useDummyData before GetCurrentQuestion reads it, so the tutorial always draws from the
    /// dummy list.
    /// </summary>
    void SetUpDummyQuestion()
    {
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    void SetUpRealQuestion()
    {
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    /// <summary>
    /// Expects exactly the layout AAAA+BBBB=CCCC, reading digits at positions 0-3, 5-8 and 10-13
    /// and skipping the operator at 4 and the equals sign at 9. For "3962+3433=7395" the array
    /// becomes 3,9,6,2, 3,4,3,3, 7,3,9,5. A non-digit at any read position makes int.Parse throw.
    /// </summary>
    void SetUpQuestionDetail()
    {
        Debug.Log("set up question detail for :" + currentQuestionClass.question);
        questionString = currentQuestionClass.question;
        Debug.Log("set up question : " + questionString);

        //"AAAA+BBBB=CCCC"
        questionIntValueArray = new int[12];

        questionIntValueArray[0] = int.Parse(questionString.Substring(0, 1));
        questionIntValueArray[1] = int.Parse(questionString.Substring(1, 1));
        questionIntValueArray[2] = int.Parse(questionString.Substring(2, 1));
        questionIntValueArray[3] = int.Parse(questionString.Substring(3, 1));

        questionIntValueArray[4] = int.Parse(questionString.Substring(5, 1));
        questionIntValueArray[5] = int.Parse(questionString.Substring(6, 1));
        questionIntValueArray[6] = int.Parse(questionString.Substring(7, 1));
        questionIntValueArray[7] = int.Parse(questionString.Substring(8, 1));

        questionIntValueArray[8] = int.Parse(questionString.Substring(10, 1));
        questionIntValueArray[9] = int.Parse(questionString.Substring(11, 1));
        questionIntValueArray[10] = int.Parse(questionString.Substring(12, 1));
        questionIntValueArray[11] = int.Parse(questionString.Substring(13, 1));

        // Copies all twelve digits into the answer labels now, although they are only seen after a
        // wrong answer.
        for(int i = 0; i < displayAnswerLabelClassArray.Length; i++)
        {
            displayAnswerLabelClassArray[i].text = questionIntValueArray[i].ToString();
        }

        // The plus check runs first, so a string containing both signs shows the plus icon. With
        // neither sign, both icons stay off from the reset.
        if(questionString.Contains("+"))
        {
            addIconObject.SetActive(true);
            minusIconObject.SetActive(false);
        }
        else if(questionString.Contains("-"))
        {
            addIconObject.SetActive(false);
            minusIconObject.SetActive(true);
        }


        // Runs last because every arrangement method reads questionIntValueArray.
        DeterminePuzzleAccordingDifficulty(currentQuestionClass.difficulty);
    }

    /// <summary>
    /// Concatenates the cells' gridValue strings into a left side (cells 0-3, the operator from the
    /// active icon, cells 4-7) and a right side (cells 8-11), then compares their numeric values.
    /// For 3962+3433 against 7395 both sides are 7395, so the result is true. Because values are
    /// compared rather than cell positions, any grid that forms a true equation passes.
    /// </summary>
    bool CheckUserEquation()
    {
        userFormedEquation = string.Empty;
        userFormedAnswer = string.Empty;

        for(int i = 0; i < 4; i++)
        {
            userFormedEquation = userFormedEquation + gridScriptArray[i].gridValue;
        }

        // With neither icon active, or both, no operator is added, and the eight digits evaluate
        // as one number.
        if((addIconObject.activeSelf == true) && (minusIconObject.activeSelf == false))
        {
            userFormedEquation = userFormedEquation + "+";
        }
        else if((addIconObject.activeSelf == false) && (minusIconObject.activeSelf == true))
        {
            userFormedEquation = userFormedEquation + "-";
        }

        for(int j = 4; j < 8; j++)
        {
            userFormedEquation = userFormedEquation + gridScriptArray[j].gridValue;
        }

        for(int k = 8; k < 12; k++)
        {
            userFormedAnswer = userFormedAnswer + gridScriptArray[k].gridValue;
        }

        double leftSideValue = Evaluate(userFormedEquation);
        double rightSideValue = Evaluate(userFormedAnswer);
        Debug.Log("equation: " + leftSideValue.ToString() + ", answer: " + rightSideValue.ToString());
        //for example 2 + 3 = 5, 2+3 is userFormedEquation and 5 is userFormedAnswer

        if(leftSideValue == rightSideValue)
        {
            Debug.Log("correct~~");
            return true;
        }
        else
        {
            Debug.Log("wrong!!");
            return false;
        }
    }

    /// <summary>
    /// Uses the XPath number() function as an arithmetic evaluator over a minimal &lt;r/&gt;
    /// document. Spaces around +, - and * make XPath read them as separate operator tokens, and /
    /// and % become div and mod, XPath's names for those operators. "3962+3433" becomes number(3962
    /// + 3433), which evaluates to 7395.
    /// </summary>
    public static double Evaluate(string expression)
    {
        Debug.Log("expression: " + expression);
        XPathDocument xpathDocument = new XPathDocument(new StringReader("<r/>"));
        XPathNavigator nav = xpathDocument.CreateNavigator();
        string expr = expression;
        // put spaces around every "+", "-" and "*":
        expr = new System.Text.RegularExpressions.Regex(@"([\+\-\*])").Replace(expr, " ${1} ");
        // replace / with div and % with mod:
        expr = expr.Replace("/", " div ").Replace("%", " mod ");
        return (double)nav.Evaluate("number("+expr+")");
    }

    /// <summary>
    /// Returns the board to a blank state: icons off, answer display hidden, no active pieces, grid
    /// reset and pieces off-screen. The cover goes back to full scale, ready for the reveal tween.
    /// </summary>
    void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        addIconObject.SetActive(false);
        minusIconObject.SetActive(false);
        displayAnswerParent.SetActive(false);

        activePuzzlePiecesList.Clear();
        activePuzzlePiecesList = new List<GameObject>();

        ResetAllGridObjects();
        ResetPositionAndOffAllPuzzlePieces();

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

    /// <summary>
    /// Resets the grid but keeps the same pieces and digits, only putting the pieces back on
    /// screen. Difficulties 1 and 2 need the result prefix re-applied because every cell was just
    /// reset.
    /// </summary>
    void ResetQuestion()
    {
        ResetAllGridObjects();
        if((currentQuestionClass.difficulty == "1") || (currentQuestionClass.difficulty == "2"))
        {
            SetUpPrefix();
        }

        PutActivePuzzlePiecesOnScreen();
    }

    void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        ResetQuestion();
        OnOffButtons(true);
    }

    /// <summary>
    /// Hides each cell's sprite and resets it with its 1-based position, so cell 0 gets 1 and cell
    /// 11 gets 12.
    /// </summary>
    void ResetAllGridObjects()
    {
        for(int i = 0; i < gridArray.Length; i++)
        {
            gridScriptArray[i].OnOffGridSprite(false);
            gridScriptArray[i].ResetGrid(i+1);
        }
    }

    /// <summary>
    /// The lights return to white, and the gear's rotation tween is re-enabled with a 3-second
    /// duration.
    /// </summary>
    void ResetFeedbackObjects()
    {
        for(int i = 0; i < lightObjectArray.Length; i++)
        {
            lightObjectArray[i].GetComponent<UI2DSprite>().color = Color.white;
        }

        rotatedGear.GetComponent<TweenRotation>().enabled = true;
        rotatedGear.GetComponent<TweenRotation>().duration = 3;
    }

    /// <summary>
    /// The reset button is never shown during the tutorial, while hiding always shrinks both
    /// buttons. The 0.1-second scale tweens leave the button GameObjects active.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if(in_isOn == true)
        {
            if(GetCurrentGameStatus() != GameStatus.TUTORIAL)
            {
                TweenScale.Begin(resetButtonObject, 0.1f, Vector3.one);
            }
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
        }
        else
        {
            TweenScale.Begin(submitButtonObject, 0.1f, Vector3.zero);
            TweenScale.Begin(resetButtonObject, 0.1f, Vector3.zero);
        }
    }

    /// <summary>
    /// Only the switching-off case does anything. Callers that show tutorial objects activate them
    /// directly afterwards.
    /// </summary>
    private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
    {
        if(in_isOnOff == false)
        {
            tutorialMainParent.SetActive(false);
            tapAnywhereContainer.SetActive(false);
            foreach(GameObject step in tutorialStepObjectList)
            {
                step.SetActive(false);
            }
            foreach(GameObject highlightObject in highlightObjectList)
            {
                highlightObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The short wait comes after raising the cover and before InitializeQuestion, which reads the
    /// TUTORIAL status to load a dummy question.
    /// </summary>
    private IEnumerator StartInteractiveTutorialAnimation()
    {
        isInteractiveTutorial = true;
        blackCoverSpriteObject.SetActive(true);

        yield return new WaitForSeconds(0.1f);

        InitializeQuestion();
    }

    /// <summary>
    /// Waits 0.2 s, shrinks the cover over 0.3 s and waits 0.5 s more, then shows tutorial step 0,
    /// its highlights, the instruction text and the submit button.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");

        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));

        yield return new WaitForSeconds(0.5f);

        OnOffAllInteractiveTutorialObjects(true);
        tutorialMainParent.SetActive(true);
        tutorialStepObjectList[0].SetActive(true);
        tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

        foreach(GameObject highlightObject in highlightObjectList)
        {
            highlightObject.SetActive(true);
        }

        OnOffButtons(true);
    }

    /// <summary>
    /// A correct answer switches to tutorial step 1 after 1.5 s with the win sound. A wrong one
    /// shows the localized retry message and the lose sound, resets the board after 1 s with the
    /// submit button back, and restores the instruction 1 s later.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        if(isCorrect == true)
        {
            yield return new WaitForSeconds(1.5f);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);

            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            //update wrong feedback:
            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);

            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            yield return new WaitForSeconds(1f);

            //reset current question
            ResetQuestionForTutorial();
                      
            yield return new WaitForSeconds(1f);

            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);
        }
    }

    /// <summary>
    /// Same reveal timing as the tutorial version: 0.2 s, a 0.3 s cover tween, then 0.5 s before
    /// the buttons appear.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");

        yield return new WaitForSeconds(0.2f);
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, new Vector3(0, 0, 0));
        
        yield return new WaitForSeconds(0.5f);
        OnOffButtons(true);
    }

    /// <summary>
    /// Timeline: 0.5 s, airships shown on all twelve cells, 1.5 s, then either flying with a 2 s
    /// and a 1.5 s wait or dropping with the correct digits revealed and 4 s plus 1.5 s, then 0.5 s
    /// for the cover and a final 1 s. That totals 7 s for a correct answer and 9 s for a wrong one.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer: " + userAnswerString);

        //for Json string purpose:
        JsonAnswer userAnswer = new JsonAnswer();

        yield return new WaitForSeconds(0.5f);

        for(int i = 0; i < gridScriptArray.Length; i++)
        {
            gridScriptArray[i].DisplayAirship();
        }
        
        yield return new WaitForSeconds(1.5f);

        if(isCorrect == true)
        {
            for(int i = 0; i < gridScriptArray.Length; i++)
            {
                gridScriptArray[i].AirshipFlying();
            }

            sfxAudioSource.PlayOneShot(engineActivatedAudio);

            yield return new WaitForSeconds(2f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            ShowCorrect();

            yield return new WaitForSeconds(1.5f);
            // Only the correct branch increases the correct count, which the score below is built
            // from.
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
        }
        else
        {
            for(int i = 0; i < gridScriptArray.Length; i++)
            {
                gridScriptArray[i].AirshipDropping();
            }

            sfxAudioSource.PlayOneShot(engineDeactivatedAudio);

            displayAnswerParent.SetActive(true);

            yield return new WaitForSeconds(4f);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            ShowWrong();

            yield return new WaitForSeconds(1.5f);
            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
            userAnswer.correct = "0";
        }

        yield return new WaitForSeconds(0.5f);

        blackCoverSpriteObject.SetActive(true);
        // The cover grows back to full size over 0.5 s to hide the board before the next question
        // or the end.
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, new Vector3(1, 1, 1));

        //add user answer into the answer record list:
        userAnswer.question_id = currentQuestionClass.id;
        // question_id comes from the question whose digits were parsed, so currentQuestionClass
        // must not change while this coroutine runs.
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);

        // Score is the correct count times 1000, so three correct answers give "3000".
        SetUserScore((GetUserCorrectCount()*1000).ToString());

        yield return new WaitForSeconds(1f);

        // In accuracy mode the first wrong answer resets the count and ends the game. Other game
        // types continue to the next question.
        if((isCorrect == false) && (gameTypeID == GameSetting.GameTypeID.ACCURACY))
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

    /// <summary>
    /// Matches JSON shaped as data.questions[], where each question carries the id, difficulty and
    /// question fields this class reads.
    /// </summary>
    public class JsonResponse_P195 : JsonResponse
    {
        public ResponseData_P195 data { get; set; }
    }

    public class ResponseData_P195 : ResponseData
    {
        public List<ResponseQuestion_P195> questions { get; set; }
    }

    public class ResponseQuestion_P195 : ResponseQuestion
    {
    }
}
