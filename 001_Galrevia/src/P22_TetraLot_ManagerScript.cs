/*
 * Runs a round of a drag-and-drop equation puzzle in which digit-bearing pieces are placed on a
 * twelve-cell grid to form a four-digit addition or subtraction and its four-digit result. Start
 * shows a loading panel and requests questions from the server. The callback deserializes them
 * into sQuestions and then shows the story and tutorial-confirmation panels, after which either
 * the interactive tutorial or SetUpQuestion follows. SetUpQuestion splits each question string
 * into twelve digits, and a difficulty-specific generator hands those digits, plus random decoys,
 * to puzzle pieces collected in activePuzzlePiecesList. On submit, the grid is read back and both
 * sides are evaluated through an XPath expression; a feedback coroutine then records an AnswerP195
 * and advances. After the fifth question, or after a wrong answer in accuracy mode,
 * StartCalculateResult scores the round, posts the result and opens the result panel.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System;
using UnityEngine;
using System.Xml.XPath;

using System.Linq;
using System.Xml;

using System.Text.RegularExpressions;

/// <summary>
/// Shared state across methods: questionIntValueArray and activePuzzlePiecesList are rebuilt for
/// each question, while userCorrectCount, userAnswerArray and timeBonus accumulate over the whole
/// round.
/// </summary>
public class P22_TetraLot_ManagerScript : MonoBehaviour
{
    /// <summary>
    /// Server response filled by ConvertedReturnGETJSON; question set-up, feedback and scoring all
    /// read it, so none of them may run before the GET callback has arrived.
    /// </summary>
    public JsonResponseP195 sQuestions;
    /// <summary>
    /// Replaced with a new instance for each answered question in StartFeedbackAnimation before
    /// being added to userAnswerArray, so the list holds distinct objects.
    /// </summary>
    public AnswerP195 userAnswer = new AnswerP195();
    /// <summary>
    /// Answers in submission order, posted as the answers list of the final result.
    /// </summary>
    public List<AnswerP195> userAnswerArray = new List<AnswerP195>();
    /// <summary>
    /// Correct answers so far in the round; drives the score label at 1000 each, and is set to 0
    /// before scoring when accuracy mode ends the round on a wrong answer.
    /// </summary>
    public int userCorrectCount;
    /// <summary>
    /// isGaming is set true by SetUpQuestion and false by StartCalculateResult, and only while it
    /// is true does Update lower timeBonus.
    /// </summary>
    public bool isGaming, isOffGame, isEndGame;
    /// <summary>
    /// Compared with GameSetting.GameTypeID.ACCURACY after each wrong answer to decide whether the
    /// round stops early.
    /// </summary>
    public GameSetting.GameTypeID gameTypeID;
    /// <summary>
    /// Difficulty reported by the server, written back through GameSetting.SetPlanetDiff for this
    /// planet.
    /// </summary>
    string playerCurrentDifficulty;
    private int rank;
    public Sprite[] storyCardSpriteArray;

    /// <summary>
    /// Question position that starts at 1 and indexes sQuestions.data.questions directly; a value
    /// above 5 makes SetUpQuestion end the round instead of building a question.
    /// </summary>
    public int currentQuestionIndex;
    /// <summary>
    /// Expected to be fourteen characters such as "2222+4444=6666": digits at positions 0-3, the
    /// operator at 4, digits at 5-8, '=' at 9 and digits at 10-13.
    /// </summary>
    public string questionString;
    /// <summary>
    /// Twelve digits taken from questionString: [0..3] are the first operand, [4..7] the second
    /// operand and [8..11] the result, matching the cell order of gridArray.
    /// </summary>
    public int[] questionIntValueArray;
    /// <summary>
    /// Built by CheckUserEquation from the grid cells and joined with "=" to make the recorded
    /// answer string.
    /// </summary>
    public string userFormedEquation, userFormedAnswer;

    //public
    public GameObject gamePanel, loadingPanel, resultPanel, generalUIPanel, pauseGamePanel, progressBarPanel, feedbackPanel, storyCardPanel;
    public GameObject tutorialPanel, tutorialConfirmationPanel;
    public GameObject storyLabelObject;

    //for game control
    public bool isInteractiveTutorial;
    /// <summary>
    /// Submit and reset are hidden during feedback and shown again by SetUpQuestion; the add or
    /// minus icon is shown to match the question's operator, and CheckUserEquation reads that icon
    /// state to choose the operator it inserts.
    /// </summary>
    public GameObject resetButtonObject, submitButtonObject, addIconObject, minusIconObject;
    public GameObject userScoreLabelObject, worldScoreLabelObject, questionIDLabelObject;
    /// <summary>
    /// Cells 0-3 hold the first operand, 4-7 the second operand and 8-11 the result;
    /// CheckUserEquation reads them in this order.
    /// </summary>
    public GameObject[] gridArray = new GameObject[12];
    /// <summary>
    /// Light sprites tinted green or red by the feedback animation and set back to white by
    /// ResetFeedbackObjects for each new question.
    /// </summary>
    public GameObject[] lightObjectArray = new GameObject[2];

    /// <summary>
    /// Red overlay shown after a wrong answer, and a gear whose TweenRotation gets a 0.5-second
    /// duration on a correct answer and is disabled on a wrong one, then restored to 3 seconds by
    /// ResetFeedbackObjects.
    /// </summary>
    public GameObject emergencyRedLayer, rotatedGear;
    public GameObject pFeedbackObject, nFeedbackObject;
    public AudioClip pFeedbackAudio, nFeedbackAudio, engineActivated, engineDeactivated;

    //puzzle pieces
    public GameObject puzzleAObject1, puzzleAObject2, puzzleAObject3;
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
    /// Pieces in play for the current question: cleared before each question, filled by one
    /// generator, and walked by Update, PutActivePuzzlePiecesOnScreen and ResetQuestion.
    /// </summary>
    public List<GameObject> activePuzzlePiecesList;

    public TutorialObjectsManagerScript tutorialObjectsScript;

    /// <summary>
    /// Sent with the GET request and used as the key for GameSetting.SetPlanetDiff.
    /// </summary>
    string planetID = "195";
    string gameTitle = "Tetralot";
    /// <summary>
    /// Passed to the result page together with the computed rank.
    /// </summary>
    private string[] rankNameArr = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };

    //for local mathing
    string diff = "1";

    //for calculating result
    private float timeBonus = 240.0f;

    //text
    private string storyTextArray = "Hey, we’ve got groups wanting to park in specific formations. Please help to arrange them accordingly.";
    private string tutorialText1 = "Drag to form the correct equation.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";
    private string[] dummyQuestion = new string[5];

    /// <summary>
    /// Hides every panel except the progress bar and loading panel, clears tagged pieces from the
    /// screen, then starts the GET request; the game panel and tutorial prompt appear only once the
    /// response arrives.
    /// </summary>
    void Start()
    {
        currentQuestionIndex = 1;
        dummyQuestion[0] = "2222+4444=6666";
        dummyQuestion[1] = "1234+5678=6912";
        dummyQuestion[2] = "8888-1111=7777";
        dummyQuestion[3] = "1212+3434=4646";
        dummyQuestion[4] = "1234+5678=6912";

        ResetPositionAndOffAllPuzzlePieces();
        isInteractiveTutorial = false;
        OnOffAllInteractiveTutorialObjects(false);

        tutorialConfirmationPanel.SetActive(false);
        tutorialPanel.SetActive(false);
        progressBarPanel.SetActive(true);
        gamePanel.SetActive(false);
        storyCardPanel.SetActive(false);
        resultPanel.SetActive(false);
        feedbackPanel.SetActive(false);

        loadingPanel.SetActive(true);
        GETQuestion();

    }

    /// <summary>
    /// Each frame, the colliders of active pieces follow the pause panel: once its x scale exceeds
    /// 0.2 they are switched off, and at 0.2 or below they are switched back on.
    /// </summary>
    private void Update()
    {
        if (pauseGamePanel.transform.localScale.x > 0.2f)
        {
            foreach (GameObject eachPuzzleObject in activePuzzlePiecesList) { eachPuzzleObject.GetComponent<TetraPuzzlePiecesScript>().OnOffCollider(false); }
        }
        else
        {
            foreach (GameObject eachPuzzleObject in activePuzzlePiecesList) { eachPuzzleObject.GetComponent<TetraPuzzlePiecesScript>().OnOffCollider(true); }
        }

        //calculate time
        if (isGaming) { timeBonus -= Time.deltaTime; }
    }

    /// <summary>
    /// Sets isInteractiveTutorial so that submit is routed to CheckTutorialAnswer, and the
    /// coroutine builds the tutorial question 0.1 seconds later.
    /// </summary>
    public void OnClickYesTutorialButton()
    {
        tutorialConfirmationPanel.SetActive(false);
        isInteractiveTutorial = true;
        StartCoroutine(StartInteractiveTutorialAnimation());
    }

    /// <summary>
    /// Skips the tutorial and builds the question at currentQuestionIndex, which is still 1 here.
    /// </summary>
    public void OnClickNoTutorialButton()
    {
        tutorialConfirmationPanel.SetActive(false);
        isInteractiveTutorial = false;
        SetUpQuestion();
    }

    /// <summary>
    /// Closes the tutorial panel and starts the real questions; the tutorial never changes
    /// currentQuestionIndex, so play begins at question 1.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        tutorialObjectsScript.OffInteractiveTutorialMainPanel();
        isInteractiveTutorial = false;
        SetUpQuestion();
    }

    /// <summary>
    /// Routes the check by mode: tutorial answers only trigger tutorial feedback and are never
    /// added to userAnswerArray.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        if (isInteractiveTutorial == false) { CheckAnswer(); }
        else { CheckTutorialAnswer(); }
    }

    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    #region puzzle pieces stuffs

    /// <summary>
    /// Difficulties 1 and 2 place the result digits in cells 8-11 as fixed prefixes, so the pieces
    /// only need to supply the eight operand digits; integer Random.Range(1, 6) excludes 6 and
    /// picks one of arrangements 1 to 5.
    /// </summary>
    private void SetUpPuzzlePiecesForDifficulty1And2()
    {
        Debug.Log("SetUp PuzzlePieces ForDifficulty1And2");
        SetUpPrefix();

        //random id
        int randomPuzzleArrangementID = UnityEngine.Random.Range(1, 6);
        GeneratePuzzlePiecesAccordingID(diff, randomPuzzleArrangementID);
    }

    /// <summary>
    /// Writes the four result digits into cells 8-11 in white; ResetAllGridObjects clears them
    /// again, which is why ResetQuestion calls this once more for difficulties 1 and 2.
    /// </summary>
    private void SetUpPrefix()
    {
        gridArray[8].GetComponent<TetraPuzzleGridScript>().SetAsPrefix(questionIntValueArray[8].ToString(), Color.white);
        gridArray[9].GetComponent<TetraPuzzleGridScript>().SetAsPrefix(questionIntValueArray[9].ToString(), Color.white);
        gridArray[10].GetComponent<TetraPuzzleGridScript>().SetAsPrefix(questionIntValueArray[10].ToString(), Color.white);
        gridArray[11].GetComponent<TetraPuzzleGridScript>().SetAsPrefix(questionIntValueArray[11].ToString(), Color.white);
    }

    /// <summary>
    /// Spreads the operands over C ([0],[1],[2]), B1 ([4],[5]), A1 ([6]) and E ([3],[7]); A2 plus
    /// either M or G carry random decoy digits 1-9. For 1234+5678, C gets 1,2,3, B1 gets 5,6, A1
    /// gets 7 and E gets 4,8.
    /// </summary>
    private void GeneratePuzzleArrangementID1()
    {
        Debug.Log("GeneratePuzzleArrangementID1");
        SetUpPieceIntValue(puzzleCObject, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[2], 0);
        SetUpPieceIntValue(puzzleBObject1, questionIntValueArray[4], questionIntValueArray[5], 0, 0);
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[6], 0, 0, 0);
        SetUpPieceIntValue(puzzleEObject, questionIntValueArray[3], questionIntValueArray[7], 0, 0);
        // Integer Random.Range(1, 3) returns 1 or 2, picking one of the two decoy pieces with
        // equal chance.
        int tempRandom = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleAObject2, UnityEngine.Random.Range(1, 10), 0, 0, 0);
        activePuzzlePiecesList.Add(puzzleCObject);
        activePuzzlePiecesList.Add(puzzleBObject1);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleAObject2);
        activePuzzlePiecesList.Add(puzzleEObject);
        if (tempRandom == 1)
        {
            SetUpPieceIntValue(puzzleMObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleMObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleGObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10));
            activePuzzlePiecesList.Add(puzzleGObject);
        }
        PutActivePuzzlePiecesOnScreen();
    }

    private void GeneratePuzzleArrangementID2()
    {
        Debug.Log("GeneratePuzzleArrangementID2");
        SetUpPieceIntValue(puzzleGObject, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[4], questionIntValueArray[5]);
        SetUpPieceIntValue(puzzleIObject, questionIntValueArray[2], questionIntValueArray[6], questionIntValueArray[7], 0);
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[3], 0, 0, 0);
        int tempRandom = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleHObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
        activePuzzlePiecesList.Add(puzzleGObject);
        activePuzzlePiecesList.Add(puzzleIObject);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleHObject);
        if (tempRandom == 1)
        {
            SetUpPieceIntValue(puzzleMObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleMObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleEObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0, 0);
            activePuzzlePiecesList.Add(puzzleEObject);
        }
        PutActivePuzzlePiecesOnScreen();
    }

    /// <summary>
    /// B1 takes [0],[1], A1 takes [4], A2 takes [7] and T takes [2],[3],[5],[6]; E is always a
    /// decoy, and M or H is the second one.
    /// </summary>
    private void GeneratePuzzleArrangementID3()
    {
        Debug.Log("GeneratePuzzleArrangementID3");
        SetUpPieceIntValue(puzzleBObject1, questionIntValueArray[0], questionIntValueArray[1], 0, 0);
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[4], 0, 0, 0);
        SetUpPieceIntValue(puzzleAObject2, questionIntValueArray[7], 0, 0, 0);
        SetUpPieceIntValue(puzzleTObject, questionIntValueArray[2], questionIntValueArray[3], questionIntValueArray[5], questionIntValueArray[6]);
        int tempRandom = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleEObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0, 0);
        activePuzzlePiecesList.Add(puzzleBObject1);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleAObject2);
        activePuzzlePiecesList.Add(puzzleTObject);
        activePuzzlePiecesList.Add(puzzleEObject);
        if (tempRandom == 1)
        {
            SetUpPieceIntValue(puzzleMObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleMObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleHObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleHObject);
        }
        PutActivePuzzlePiecesOnScreen();
    }

    private void GeneratePuzzleArrangementID4()
    {
        Debug.Log("GeneratePuzzleArrangementID4");
        SetUpPieceIntValue(puzzleIObject, questionIntValueArray[0], questionIntValueArray[4], questionIntValueArray[5], 0);
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[3], 0, 0, 0);
        SetUpPieceIntValue(puzzleRObject, questionIntValueArray[1], questionIntValueArray[2], questionIntValueArray[6], questionIntValueArray[7]);
        int tempRandom = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleGObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10));
        activePuzzlePiecesList.Add(puzzleIObject);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleRObject);
        activePuzzlePiecesList.Add(puzzleGObject);
        if (tempRandom == 1)
        {
            SetUpPieceIntValue(puzzleBObject1, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0, 0);
            activePuzzlePiecesList.Add(puzzleBObject1);
        }
        else
        {
            SetUpPieceIntValue(puzzleHObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleHObject);
        }
        PutActivePuzzlePiecesOnScreen();
    }

    private void GeneratePuzzleArrangementID5()
    {
        Debug.Log("GeneratePuzzleArrangementID5");
        SetUpPieceIntValue(puzzleJObject, questionIntValueArray[0], questionIntValueArray[4], questionIntValueArray[5], questionIntValueArray[6]);
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[1], 0, 0, 0);
        SetUpPieceIntValue(puzzleMObject, questionIntValueArray[2], questionIntValueArray[3], questionIntValueArray[7], 0);
        int tempRandom = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleIObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
        activePuzzlePiecesList.Add(puzzleJObject);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleMObject);
        activePuzzlePiecesList.Add(puzzleIObject);
        if (tempRandom == 1)
        {
            SetUpPieceIntValue(puzzleEObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0, 0);
            activePuzzlePiecesList.Add(puzzleEObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleBObject1, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0, 0);
            activePuzzlePiecesList.Add(puzzleBObject1);
        }
        PutActivePuzzlePiecesOnScreen();
    }

    /////////////// difficulty 3 /////////////
    public void SetUpPuzzlePiecesForDifficulty3()
    {
        Debug.Log("SetUpPuzzlePiecesForDifficulty3");
        int randomNum = UnityEngine.Random.Range(1, 10);

        if (randomNum == 1) { SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject1, puzzleDObject2, puzzleDObject3, puzzleDObject4); }
        else if (randomNum == 2) { SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject3, puzzleDObject2, puzzleDObject1, puzzleDObject4); }
        else if (randomNum == 3) { SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject1, puzzleDObject2, puzzleDObject4, puzzleDObject3); }
        else if (randomNum == 4) { SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject1, puzzleDObject4, puzzleDObject3, puzzleDObject2); }
        else if (randomNum == 5) { SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject2, puzzleDObject4, puzzleDObject1, puzzleDObject3); }
        else if (randomNum == 6) { SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject2, puzzleDObject3, puzzleDObject4, puzzleDObject1); }
        else if (randomNum == 7) { SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject4, puzzleDObject1, puzzleDObject3, puzzleDObject2); }
        else if (randomNum == 8) { SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject4, puzzleDObject2, puzzleDObject1, puzzleDObject3); }
        else if (randomNum == 9) { SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject3, puzzleDObject4, puzzleDObject2, puzzleDObject1); }
        else
        {
            Debug.Log("error in randomID for difficulty 3");
            SetUpPuzzleRandomizeArrangementDifficulty3(puzzleDObject1, puzzleDObject2, puzzleDObject3, puzzleDObject4);
        }

        // All four D objects are in play whichever order was chosen; the order only changes the
        // values each one carries.
        activePuzzlePiecesList.Add(puzzleDObject1);
        activePuzzlePiecesList.Add(puzzleDObject2);
        activePuzzlePiecesList.Add(puzzleDObject3);
        activePuzzlePiecesList.Add(puzzleDObject4);

        PutActivePuzzlePiecesOnScreen();
    }

    /// <summary>
    /// The first three arguments receive the first operand, the second operand and the result, in
    /// that order; the fourth is a decoy whose first digit is 1-9 and whose other digits are 0-9.
    /// </summary>
    private void SetUpPuzzleRandomizeArrangementDifficulty3(GameObject in_puzzle1,
        GameObject in_puzzle2, GameObject in_puzzle3, GameObject in_puzzle4)
    {
        SetUpPieceIntValue(in_puzzle1, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[2], questionIntValueArray[3]);
        SetUpPieceIntValue(in_puzzle2, questionIntValueArray[4], questionIntValueArray[5], questionIntValueArray[6], questionIntValueArray[7]);
        SetUpPieceIntValue(in_puzzle3, questionIntValueArray[8], questionIntValueArray[9], questionIntValueArray[10], questionIntValueArray[11]);
        SetUpPieceIntValue(in_puzzle4, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(0, 10), UnityEngine.Random.Range(0, 10), UnityEngine.Random.Range(0, 10));
    }

    /////////////// difficulty 4 and 5 /////////////
    public void SetUpPuzzlePiecesForDifficulty4And5()
    {
        Debug.Log("SetUpPuzzlePiecesForDifficulty4And5");

        int randomPuzzleArrangementID = UnityEngine.Random.Range(1, 6);
        GeneratePuzzlePiecesAccordingID(diff, randomPuzzleArrangementID);
    }

    private void GeneratePuzzleArrangementIDA()
    {
        Debug.Log("GeneratePuzzleArrangementIDA");
        SetUpPieceIntValue(puzzleGObject, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[4], questionIntValueArray[5]);
        SetUpPieceIntValue(puzzleBObject1, questionIntValueArray[8], questionIntValueArray[9], 0, 0);
        SetUpPieceIntValue(puzzleNObject, questionIntValueArray[2], questionIntValueArray[3], questionIntValueArray[7], questionIntValueArray[11]);
        SetUpPieceIntValue(puzzleEObject, questionIntValueArray[6], questionIntValueArray[10], 0, 0);
        int tempRandom = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleIObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
        activePuzzlePiecesList.Add(puzzleGObject);
        activePuzzlePiecesList.Add(puzzleBObject1);
        activePuzzlePiecesList.Add(puzzleNObject);
        activePuzzlePiecesList.Add(puzzleEObject);
        activePuzzlePiecesList.Add(puzzleIObject);
        if (tempRandom == 1)
        {
            SetUpPieceIntValue(puzzleMObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleMObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleBObject2, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0, 0);
            activePuzzlePiecesList.Add(puzzleBObject2);
        }

        PutActivePuzzlePiecesOnScreen();
    }
    /// <summary>
    /// A1 takes [0], B1 takes [8],[9], B2 takes [10],[11], T takes [1],[2],[4],[5] and H takes
    /// [3],[6],[7]; this arrangement has a single decoy, either M or E.
    /// </summary>
    private void GeneratePuzzleArrangementIDB()
    {
        Debug.Log("GeneratePuzzleArrangementIDB");
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[0], 0, 0, 0);
        SetUpPieceIntValue(puzzleBObject1, questionIntValueArray[8], questionIntValueArray[9], 0, 0);
        SetUpPieceIntValue(puzzleBObject2, questionIntValueArray[10], questionIntValueArray[11], 0, 0);
        SetUpPieceIntValue(puzzleTObject, questionIntValueArray[1], questionIntValueArray[2], questionIntValueArray[4], questionIntValueArray[5]);
        SetUpPieceIntValue(puzzleHObject, questionIntValueArray[3], questionIntValueArray[6], questionIntValueArray[7], 0);
        int tempRandom = UnityEngine.Random.Range(1, 3);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleBObject1);
        activePuzzlePiecesList.Add(puzzleBObject2);
        activePuzzlePiecesList.Add(puzzleTObject);
        activePuzzlePiecesList.Add(puzzleHObject);
        if (tempRandom == 1)
        {
            SetUpPieceIntValue(puzzleMObject,
                UnityEngine.Random.Range(1, 10),
                UnityEngine.Random.Range(1, 10),
                UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleMObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleEObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleEObject);
        }
        PutActivePuzzlePiecesOnScreen();
    }
    /// <summary>
    /// A1 takes [5], C takes [0],[1],[2], J takes [4],[8],[9],[10] and Y takes [3],[6],[7],[11]; G
    /// is always a decoy, and B1 or E is the second one.
    /// </summary>
    private void GeneratePuzzleArrangementIDC()
    {
        Debug.Log("GeneratePuzzleArrangementIDC");
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[5], 0, 0, 0);
        SetUpPieceIntValue(puzzleCObject, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[2], 0);
        SetUpPieceIntValue(puzzleJObject, questionIntValueArray[4], questionIntValueArray[8], questionIntValueArray[9], questionIntValueArray[10]);
        SetUpPieceIntValue(puzzleYObject, questionIntValueArray[3], questionIntValueArray[6], questionIntValueArray[7], questionIntValueArray[11]);
        int tempRandom = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleGObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10));
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleCObject);
        activePuzzlePiecesList.Add(puzzleJObject);
        activePuzzlePiecesList.Add(puzzleYObject);
        activePuzzlePiecesList.Add(puzzleGObject);
        if (tempRandom == 1)
        {
            SetUpPieceIntValue(puzzleBObject1, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0, 0);
            activePuzzlePiecesList.Add(puzzleBObject1);
        }
        else
        {
            SetUpPieceIntValue(puzzleEObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleEObject);
        }
        PutActivePuzzlePiecesOnScreen();
    }
    /// <summary>
    /// A1 takes [3], C takes [9],[10],[11], W takes [0],[4],[5],[8] and R takes [1],[2],[6],[7]; A2
    /// is always a decoy, and B1 or G is the second one.
    /// </summary>
    private void GeneratePuzzleArrangementIDD()
    {
        Debug.Log("GeneratePuzzleArrangementIDD");
        SetUpPieceIntValue(puzzleAObject1, questionIntValueArray[3], 0, 0, 0);
        SetUpPieceIntValue(puzzleCObject, questionIntValueArray[9], questionIntValueArray[10], questionIntValueArray[11], 0);
        SetUpPieceIntValue(puzzleWObject, questionIntValueArray[0], questionIntValueArray[4], questionIntValueArray[5], questionIntValueArray[8]);
        SetUpPieceIntValue(puzzleRObject, questionIntValueArray[1], questionIntValueArray[2], questionIntValueArray[6], questionIntValueArray[7]);
        int tempRandom = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleAObject2, UnityEngine.Random.Range(1, 10), 0, 0, 0);
        activePuzzlePiecesList.Add(puzzleAObject1);
        activePuzzlePiecesList.Add(puzzleCObject);
        activePuzzlePiecesList.Add(puzzleWObject);
        activePuzzlePiecesList.Add(puzzleRObject);
        activePuzzlePiecesList.Add(puzzleAObject2);

        if (tempRandom == 1)
        {
            SetUpPieceIntValue(puzzleBObject1, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0, 0);
            activePuzzlePiecesList.Add(puzzleBObject1);
        }
        else
        {
            SetUpPieceIntValue(puzzleGObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10));
            activePuzzlePiecesList.Add(puzzleGObject);
        }
        PutActivePuzzlePiecesOnScreen();
    }
    private void GeneratePuzzleArrangementIDE()
    {
        Debug.Log("GeneratePuzzleArrangementIDE");
        SetUpPieceIntValue(puzzleXObject, questionIntValueArray[0], questionIntValueArray[1], questionIntValueArray[2], questionIntValueArray[5]);
        SetUpPieceIntValue(puzzleCObject, questionIntValueArray[9], questionIntValueArray[10], questionIntValueArray[11], 0);
        SetUpPieceIntValue(puzzleEObject, questionIntValueArray[4], questionIntValueArray[8], 0, 0);
        SetUpPieceIntValue(puzzleHObject, questionIntValueArray[3], questionIntValueArray[6], questionIntValueArray[7], 0);
        int tempRandom = UnityEngine.Random.Range(1, 3);
        SetUpPieceIntValue(puzzleMObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
        activePuzzlePiecesList.Add(puzzleXObject);
        activePuzzlePiecesList.Add(puzzleCObject);
        activePuzzlePiecesList.Add(puzzleEObject);
        activePuzzlePiecesList.Add(puzzleHObject);
        activePuzzlePiecesList.Add(puzzleMObject);
        if (tempRandom == 1)
        {
            SetUpPieceIntValue(puzzleIObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), 0);
            activePuzzlePiecesList.Add(puzzleIObject);
        }
        else
        {
            SetUpPieceIntValue(puzzleGObject, UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 10));
            activePuzzlePiecesList.Add(puzzleGObject);
        }
        PutActivePuzzlePiecesOnScreen();
    }

    //makesure you already know the correct answer before use this
    private void DeterminePuzzleAccordingDifficulty(string in_difficulty)
    {
        // A value outside "1" to "5" only logs, leaving the cleared piece list empty for that
        // question.
        switch (in_difficulty)
        {
            case ("1"):
            case ("2"):
                SetUpPuzzlePiecesForDifficulty1And2();
                break;
            case ("3"):
                SetUpPuzzlePiecesForDifficulty3();
                break;
            case ("4"):
            case ("5"):
                SetUpPuzzlePiecesForDifficulty4And5();
                break;
            default:
                Debug.Log("error in difficulty set up puzzle");
                break;
        }
    }

    /// <summary>
    /// Maps arrangement numbers 1-5 to generators, with separate sets for difficulties 1/2 and 4/5;
    /// difficulty 3 is not handled here, and any other number falls back to the first generator of
    /// the set.
    /// </summary>
    private void GeneratePuzzlePiecesAccordingID(string in_diff, int in_ID)
    {
        Debug.Log("GeneratePuzzlePiecesAccordingID");
        if (in_diff == "1" || in_diff == "2")
        {
            switch (in_ID)
            {
                case 1: GeneratePuzzleArrangementID1(); break;
                case 2: GeneratePuzzleArrangementID2(); break;
                case 3: GeneratePuzzleArrangementID3(); break;
                case 4: GeneratePuzzleArrangementID4(); break;
                case 5: GeneratePuzzleArrangementID5(); break;
                default: GeneratePuzzleArrangementID1(); break;
            }
        }
        else if (in_diff == "4" || in_diff == "5")
        {
            switch (in_ID)
            {
                case 1: GeneratePuzzleArrangementIDA(); break;
                case 2: GeneratePuzzleArrangementIDB(); break;
                case 3: GeneratePuzzleArrangementIDC(); break;
                case 4: GeneratePuzzleArrangementIDD(); break;
                case 5: GeneratePuzzleArrangementIDE(); break;
                default: GeneratePuzzleArrangementIDA(); break;
            }
        }
        else { Debug.Log("error in generating puzzle pieces"); }
    }

    /// <summary>
    /// Finds pieces by the tag "Three" rather than through the active list, so it also reaches
    /// pieces left from an earlier question; Unity's FindGameObjectsWithTag returns only active
    /// objects.
    /// </summary>
    private void ResetPositionAndOffAllPuzzlePieces()
    {
        GameObject[] puzzleObjectArray = GameObject.FindGameObjectsWithTag("Three");
        foreach (GameObject eachPuzzlePiece in puzzleObjectArray)
        {
            eachPuzzlePiece.GetComponent<TetraPuzzlePiecesScript>().ResetOutOfScreenPositionAndTurnOff();
        }
    }

    /// <summary>
    /// Calls ResetPuzzleInScreen on each active piece without assigning digits, so the values from
    /// SetUpPieceIntValue are not replaced here.
    /// </summary>
    private void PutActivePuzzlePiecesOnScreen()
    {
        Debug.Log("PutActivePuzzlePiecesOnScreen");
        foreach (var puzzlePiece in activePuzzlePiecesList)
        {
            puzzlePiece.GetComponent<TetraPuzzlePiecesScript>().ResetPuzzleInScreen();
        }
    }

    /// <summary>
    /// Callers pass zeros for the value slots beyond the digits they assign.
    /// </summary>
    private void SetUpPieceIntValue(GameObject in_puzzleObject, int in_value1, int in_value2, int in_value3, int in_value4)
    {
        in_puzzleObject.GetComponent<TetraPuzzlePiecesScript>().SetUpPuzzleValue(in_value1, in_value2, in_value3, in_value4);
    }

    #endregion

    /// <summary>
    /// Builds the fixed question 2222+4444=6666 with the same digit split as SetUpQuestion and
    /// shows the plus icon. Pieces come from the difficulty 1 and 2 generator. Only submit is
    /// re-shown, reset stays hidden, and isGaming is not set, so tutorial time does not lower
    /// timeBonus.
    /// </summary>
    private void SetUpInteractiveTutorialQuestion()
    {
        Debug.Log("set up tutorial question: 2222+4444=6666");
        questionString = "2222+4444=6666";
        questionIntValueArray = new int[12];

        questionIntValueArray[0] = Int32.Parse(questionString.Substring(0, 1));
        questionIntValueArray[1] = Int32.Parse(questionString.Substring(1, 1));
        questionIntValueArray[2] = Int32.Parse(questionString.Substring(2, 1));
        questionIntValueArray[3] = Int32.Parse(questionString.Substring(3, 1));
        questionIntValueArray[4] = Int32.Parse(questionString.Substring(5, 1));
        questionIntValueArray[5] = Int32.Parse(questionString.Substring(6, 1));
        questionIntValueArray[6] = Int32.Parse(questionString.Substring(7, 1));
        questionIntValueArray[7] = Int32.Parse(questionString.Substring(8, 1));
        questionIntValueArray[8] = Int32.Parse(questionString.Substring(10, 1));
        questionIntValueArray[9] = Int32.Parse(questionString.Substring(11, 1));
        questionIntValueArray[10] = Int32.Parse(questionString.Substring(12, 1));
        questionIntValueArray[11] = Int32.Parse(questionString.Substring(13, 1));

        addIconObject.SetActive(true);
        minusIconObject.SetActive(false);

        OnOffButtons(false);
        ResetFeedbackObjects();
        ResetAllGridObjects();
        ResetPositionAndOffAllPuzzlePieces();
        activePuzzlePiecesList.Clear();
        SetUpPuzzlePiecesForDifficulty1And2();

        submitButtonObject.SetActive(true);
    }

    /// <summary>
    /// Either ends the round once the index passes 5, or builds the question at
    /// currentQuestionIndex: it splits the digits, sets the operator icon, resets feedback, the
    /// grid and the pieces, then generates pieces for the server difficulty.
    /// </summary>
    private void SetUpQuestion()
    {
        if (currentQuestionIndex > 5)
        {
            Debug.Log("5th questions already!!");
            StartCoroutine(StartCalculateResult());
        }
        else
        {
            addIconObject.SetActive(false);
            minusIconObject.SetActive(false);

            activePuzzlePiecesList.Clear();
            activePuzzlePiecesList = new List<GameObject>();

            //real question from dataJSON;
            questionString = sQuestions.data.questions[currentQuestionIndex].question;
            Debug.Log("set up question " + currentQuestionIndex + " : " + questionString);

            questionIntValueArray = new int[12];

            // Int32.Parse throws a FormatException if a character at any of these positions is not
            // a digit, so every question must follow the fourteen-character layout. Example:
            // "8888-1111=7777" yields 8,8,8,8, then 1,1,1,1, then 7,7,7,7.
            questionIntValueArray[0] = Int32.Parse(questionString.Substring(0, 1));
            questionIntValueArray[1] = Int32.Parse(questionString.Substring(1, 1));
            questionIntValueArray[2] = Int32.Parse(questionString.Substring(2, 1));
            questionIntValueArray[3] = Int32.Parse(questionString.Substring(3, 1));
            questionIntValueArray[4] = Int32.Parse(questionString.Substring(5, 1));
            questionIntValueArray[5] = Int32.Parse(questionString.Substring(6, 1));
            questionIntValueArray[6] = Int32.Parse(questionString.Substring(7, 1));
            questionIntValueArray[7] = Int32.Parse(questionString.Substring(8, 1));
            questionIntValueArray[8] = Int32.Parse(questionString.Substring(10, 1));
            questionIntValueArray[9] = Int32.Parse(questionString.Substring(11, 1));
            questionIntValueArray[10] = Int32.Parse(questionString.Substring(12, 1));
            questionIntValueArray[11] = Int32.Parse(questionString.Substring(13, 1));

            // If the string has neither '+' nor '-', both icons stay off and CheckUserEquation
            // joins the eight operand digits with no operator between them.
            if (questionString.Contains("+")) { addIconObject.SetActive(true); minusIconObject.SetActive(false); }
            else if (questionString.Contains("-")) { addIconObject.SetActive(false); minusIconObject.SetActive(true); }

            // The resets must come before SetUpRealQuestion: the grid reset would otherwise wipe
            // the prefix digits it writes, and the piece reset would send the new pieces off
            // screen.
            ResetFeedbackObjects();
            ResetAllGridObjects();
            ResetPositionAndOffAllPuzzlePieces();
            SetUpRealQuestion();
            OnOffButtons(true);
            isGaming = true;
            Debug.Log("finish set up question");
        }
    }

    /// <summary>
    /// Uses currentQuestionIndex as the difficulty, so question 1 selects "1", question 3 selects
    /// "3", and so on.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        Debug.Log("set up dummy question");
        diff = currentQuestionIndex.ToString();
        DeterminePuzzleAccordingDifficulty(diff);
    }

    /// <summary>
    /// Takes the difficulty from the server status, which is the same value for every question in
    /// the round.
    /// </summary>
    private void SetUpRealQuestion()
    {
        Debug.Log("set up dummy question");
        diff = sQuestions.data.status.difficulty.ToString();
        DeterminePuzzleAccordingDifficulty(diff);
    }

    /// <summary>
    /// Reads each cell's gridValue in order: cells 0-3, the operator taken from the icons, and
    /// cells 4-7 form the left side, while cells 8-11 form the right. Both sides are evaluated and
    /// compared, so any placement whose arithmetic holds is accepted. Example: 2222+4444 evaluates
    /// to 6666 and cells 8-11 read 6666, so it returns true.
    /// </summary>
    private bool CheckUserEquation()
    {
        //formed equation
        userFormedEquation = string.Empty;
        userFormedAnswer = string.Empty;
        for (int i = 0; i < 4; i++) { userFormedEquation += gridArray[i].GetComponent<TetraPuzzleGridScript>().gridValue; }
        if (addIconObject.activeSelf && minusIconObject.activeSelf == false) { userFormedEquation += "+"; }
        else if (addIconObject.activeSelf == false && minusIconObject.activeSelf) { userFormedEquation += "-"; }
        for (int i = 4; i < 8; i++) { userFormedEquation += gridArray[i].GetComponent<TetraPuzzleGridScript>().gridValue; }

        //formed answer
        for (int i = 8; i < 12; i++) { userFormedAnswer += gridArray[i].GetComponent<TetraPuzzleGridScript>().gridValue; }

        //calculate equation and answer
        double userFormedEquationResult = Evaluate(userFormedEquation);
        double userFormAnswerResult = Evaluate(userFormedAnswer);

        Debug.Log("equation: " + userFormedEquationResult + ", answer: " + userFormAnswerResult);

        //compare
        if (userFormedEquationResult == userFormAnswerResult)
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
    /// Pieces go off screen before the check, which reads only the grid cells; the formed string,
    /// such as "1234+5678=6912", becomes the recorded answer.
    /// </summary>
    private void CheckAnswer()
    {
        ResetPositionAndOffAllPuzzlePieces();
        bool isUserCorrect = CheckUserEquation();
        string formedString = userFormedEquation + "=" + userFormedAnswer;
        if (isUserCorrect) { Debug.Log("correct~~"); StartCoroutine(StartFeedbackAnimation(true, formedString)); }
        else if (!isUserCorrect) { Debug.Log("wrong!!"); StartCoroutine(StartFeedbackAnimation(false, formedString)); }
    }

    /// <summary>
    /// Same grid check as CheckAnswer, but the result only drives the tutorial feedback and nothing
    /// is recorded.
    /// </summary>
    private void CheckTutorialAnswer()
    {
        ResetPositionAndOffAllPuzzlePieces();
        if (CheckUserEquation()) { Debug.Log("correct~~"); StartCoroutine(StartTutorialFeedbackAnimation(true)); }
        else if (!CheckUserEquation()) { Debug.Log("wrong!!"); StartCoroutine(StartTutorialFeedbackAnimation(false)); }
    }

    //supporting evaluating algorithm
    public static double Evaluate(string expression)
    {
        Debug.Log("expression: " + expression);
        var loDataTable = new System.Xml.XPath.XPathDocument(new System.IO.StringReader("<r/>"));
        var loNavigator = loDataTable.CreateNavigator();
        var lsExpression = expression;

        //Replace operator for use with the XPath syntax (remember, we are dealing with math operators and not logical ones).
        lsExpression = new System.Text.RegularExpressions.Regex(@"([\+\-\*])").Replace(lsExpression, @" ${1} ");
        lsExpression = lsExpression.Replace("/", " div ").Replace("%", " mod ");
        // The XPath result is a boxed double; "2222 + 4444" gives number(2222 + 4444), which is
        // 6666.
        return (double)loNavigator.Evaluate("number(" + lsExpression + ")");
    }

    /// <summary>
    /// Clears every cell, restores the fixed result digits for difficulties 1 and 2, and returns
    /// the same active pieces to the screen without assigning them new digits.
    /// </summary>
    private void ResetQuestion()
    {
        ResetAllGridObjects();
        if (diff == "1" || diff == "2") { SetUpPrefix(); }
        PutActivePuzzlePiecesOnScreen();
    }

    /// <summary>
    /// ResetGrid receives a 1-based cell number from 1 to 12, after the cell sprite has been
    /// switched off.
    /// </summary>
    private void ResetAllGridObjects()
    {
        for (int i = 0; i < gridArray.Length; i++)
        {
            gridArray[i].GetComponent<TetraPuzzleGridScript>().OnOffGridSprite(false);
            gridArray[i].GetComponent<TetraPuzzleGridScript>().ResetGrid(i + 1);
        }
    }

    /// <summary>
    /// Undoes the feedback look: lights back to white, red layer hidden, and the gear tween
    /// re-enabled with a 3-second duration.
    /// </summary>
    private void ResetFeedbackObjects()
    {
        for (int i = 0; i < lightObjectArray.Length; i++)
        {
            lightObjectArray[i].GetComponent<UI2DSprite>().color = Color.white;
        }

        emergencyRedLayer.SetActive(false);
        rotatedGear.GetComponent<TweenRotation>().enabled = true;
        rotatedGear.GetComponent<TweenRotation>().duration = 3.0f;
    }

    private void OnOffButtons(bool in_isOn)
    {
        resetButtonObject.SetActive(in_isOn);
        submitButtonObject.SetActive(in_isOn);
    }

    private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
    {
        tutorialObjectsScript.submitButtonHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.questionHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.optionHighlightObject.SetActive(in_isOnOff);
    }

    #region IEnumerator

    /// <summary>
    /// Shows the highlights and the first instruction text, waits 0.1 seconds, then builds the
    /// tutorial question.
    /// </summary>
    IEnumerator StartInteractiveTutorialAnimation()
    {
        OnOffAllInteractiveTutorialObjects(true);
        tutorialObjectsScript.SetupTutorialLabelPanel();

        tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
        yield return new WaitForSeconds(0.1f);

        SetUpInteractiveTutorialQuestion();
    }

    /// <summary>
    /// A correct answer hides the highlights and shows the continue panel with the success text. A
    /// wrong one shows the retry text, rebuilds the tutorial question with fresh random pieces
    /// after 1 second, which also re-shows submit, then restores the instruction text after another
    /// second.
    /// </summary>
    IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect)
    {
        OnOffButtons(false);

        if (in_isCorrect)
        {
            OnOffAllInteractiveTutorialObjects(false);
            tutorialObjectsScript.SetupContinueGameLabelPanel(tutorialCorrectFeedbackString);
            this.gameObject.GetComponent<AudioSource>().PlayOneShot(pFeedbackAudio);
            yield return new WaitForSeconds(0.1f);
        }
        else if (in_isCorrect == false)
        {
            tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialWrongFeedbackString);
            this.gameObject.GetComponent<AudioSource>().PlayOneShot(nFeedbackAudio);
            yield return new WaitForSeconds(1.0f);
            SetUpInteractiveTutorialQuestion();
            yield return new WaitForSeconds(1.0f);
            tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
        }
    }

    /// <summary>
    /// Plays about 3.5 seconds of feedback: the lights tween over 0.5 seconds, 1 second later the
    /// feedback object animates, and 2 seconds after that it hides. Progress, score and the answer
    /// record are then updated, followed by a 0.5-second pause before the next question or the
    /// result.
    /// </summary>
    IEnumerator StartFeedbackAnimation(bool in_isCorrect, string in_answerString)
    {
        OnOffButtons(false);
        feedbackPanel.SetActive(true);
        userAnswer = new AnswerP195();
        userAnswer.answer = in_answerString;
        // The question id comes from the same index the question was read from, so each record
        // matches its question.
        userAnswer.question_id = sQuestions.data.questions[currentQuestionIndex].id;

        if (in_isCorrect)
        {
            for (int i = 0; i < lightObjectArray.Length; i++)
            {
                TweenColor.Begin(lightObjectArray[i], 0.5f, Color.green);
            }

            rotatedGear.GetComponent<TweenRotation>().enabled = true;
            rotatedGear.GetComponent<TweenRotation>().duration = 0.5f;
            this.gameObject.GetComponent<AudioSource>().PlayOneShot(engineActivated);

            yield return new WaitForSeconds(1.0f);
            pFeedbackObject.SetActive(true);
            pFeedbackObject.GetComponent<Animator>().enabled = true;
            this.gameObject.GetComponent<AudioSource>().PlayOneShot(pFeedbackAudio);

            yield return new WaitForSeconds(2f);
            pFeedbackObject.GetComponent<Animator>().enabled = false;
            pFeedbackObject.SetActive(false);
            userCorrectCount++;
            userAnswer.correct = 1;
        }
        else if (in_isCorrect == false)
        {
            for (int i = 0; i < lightObjectArray.Length; i++)
            {
                TweenColor.Begin(lightObjectArray[i], 0.5f, Color.red);
            }

            rotatedGear.GetComponent<TweenRotation>().enabled = false;

            emergencyRedLayer.SetActive(true);
            this.gameObject.GetComponent<AudioSource>().PlayOneShot(engineDeactivated);

            yield return new WaitForSeconds(1.0f);
            nFeedbackObject.SetActive(true);
            nFeedbackObject.GetComponent<Animator>().enabled = true;
            this.gameObject.GetComponent<AudioSource>().PlayOneShot(nFeedbackAudio);

            yield return new WaitForSeconds(2f);
            nFeedbackObject.GetComponent<Animator>().enabled = false;
            nFeedbackObject.SetActive(false);
            userAnswer.correct = 0;
        }
        feedbackPanel.SetActive(false);
        // Progress bar slots count from 0, so question 1 updates slot 0.
        progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionIndex - 1, in_isCorrect);
        // Shows 1000 points per correct answer; three correct answers display 3000.
        userScoreLabelObject.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();

        userAnswerArray.Add(userAnswer);
        yield return new WaitForSeconds(0.5f);

        // In accuracy mode a wrong answer ends the round at once. The correct count is set to 0
        // before scoring.
        if (in_isCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            userCorrectCount = 0;
            StartCoroutine(StartCalculateResult());
        }
        else { currentQuestionIndex++; SetUpQuestion(); }
    }
    #endregion

    /// <summary>
    /// Requests questions for this planet using the difficulty stored in PlayerPrefs, or the text
    /// "NULL" if none is stored; ConvertedReturnGETJSON handles the reply.
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += ConvertedReturnGETJSON;

        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));

    }
    /// <summary>
    /// Deserializes the reply and stores the server difficulty. When online with a non-empty
    /// top-score list it shows entry 0 as the world score; when not online it shows "Offline";
    /// online with an empty list leaves the label unchanged. It then reveals the game panel and
    /// tutorial prompt.
    /// </summary>
    private void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);
        sQuestions = JsonConvert.DeserializeObject<JsonResponseP195>(jsonStr);
        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty);
        if (GameSetting.isOnline())
        {
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                worldScoreLabelObject.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString();
                resultPanel.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }

        }
        else { worldScoreLabelObject.GetComponent<UILabel>().text = "Offline"; }
        OnStoryPanelAfterGetQuestion();
    }

    /// <summary>
    /// Stops timing and audio, computes the result through GameUtilZap.calculateGameResult from the
    /// correct count, the number of questions reached and timeBonus, posts it, and fills the result
    /// page. The result panel opens without waiting for the POST reply, whose callback only prints
    /// it.
    /// </summary>
    IEnumerator StartCalculateResult()
    {
        isGaming = false;
        this.gameObject.GetComponent<AudioSource>().Stop();
        diff = sQuestions.data.status.difficulty.ToString();
        yield return new WaitForSeconds(0.2f);

        Debug.Log("game end and calculating score");
        GameResult gr = new GameResult();
        // After five questions currentQuestionIndex is 6, so 5 is passed; if accuracy mode stops
        // on a wrong answer at question 3, the index is not advanced, so 2 is passed together with
        // a correct count of 0.
        gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, currentQuestionIndex - 1, timeBonus, 60);
        print("gr.userScore : " + gr.userScore);

        // Its fields form the JSON body of the POST; answers is the list collected over the round.
        JsonResultP195 jr = new JsonResultP195();
        BadgesP195 badges = new BadgesP195();

        badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        badges.speed = gr.isAcquiredSpeedBadge.ToString();
        jr.score = gr.userScore;
        jr.status = gr.isPassed.ToString();
        jr.difficulty = sQuestions.data.status.difficulty.ToString();
        jr.badges = badges;
        jr.answers = userAnswerArray;

        string serializedResult = JsonConvert.SerializeObject(jr);

        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += sr_PostCallBack;
        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));

        resultPanel.SetActive(true);
        gamePanel.SetActive(false);
        generalUIPanel.SetActive(false);

        resultPanel.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(),
            gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge,
            gr.isPassed, diff, gameTitle, rankNameArr, worldScoreLabelObject.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
    }
    void sr_PostCallBack(string postResult)
    { print("postResult : " + postResult); }

    #region Scene Loader
    /// <summary>
    /// Last step of loading: hides the loading panel, shows the game panel with the localized story
    /// text, and asks whether to run the tutorial.
    /// </summary>
    public void OnStoryPanelAfterGetQuestion()
    {
        loadingPanel.SetActive(false);
        gamePanel.SetActive(true);
        storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray);
        tutorialConfirmationPanel.SetActive(true);
    }
    #endregion

    /// <summary>
    /// Top level of the GET reply, deserialized by Newtonsoft.Json, which maps JSON keys to
    /// properties of the same name.
    /// </summary>
    public class JsonResponseP195
    {
        public string status { get; set; }
        public ResponseDataP195 data { get; set; }
    }
    /// <summary>
    /// questions is read by position starting at index 1, and entry 0 of planet_top_score supplies
    /// the world score.
    /// </summary>
    public class ResponseDataP195
    {
        public ResponsePlanetP195 planet { get; set; }
        public ResponseStatusP195 status { get; set; }
        public ResponseCoinReward coin_rewards { get; set; }
        public List<PlanetTopScoreP195> planet_top_score { get; set; }
        public List<ResponseQuestionsP195> questions { get; set; }
    }
    public class PlanetTopScoreP195
    {
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public int score { get; set; }
    }
    /// <summary>
    /// question holds the fourteen-character equation string parsed by SetUpQuestion, and id is
    /// copied into each recorded answer.
    /// </summary>
    public class ResponseQuestionsP195
    {
        public int id { get; set; }
        public string question { get; set; }
        public int difficulty { get; set; }
    }

    /// <summary>
    /// id identifies the planet for scoring, for the POST request and for the result page.
    /// </summary>
    public class ResponsePlanetP195
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int question_count { get; set; }
        public BadgeGetP195 badges { get; set; }
    }
    public class SubjectP195
    {

        public string subject_code { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }
    public class ResponseSubjectsP195
    {
        public string id { get; set; }
        public string code { get; set; }
    }
    /// <summary>
    /// difficulty sets diff for real questions and is sent back with the result.
    /// </summary>
    public class ResponseStatusP195
    {
        public int star { get; set; }
        public int difficulty { get; set; }
        public int top_score { get; set; }
    }
    public class BadgeGetP195
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }
    /// <summary>
    /// Serialized with JsonConvert.SerializeObject and posted by StartCalculateResult.
    /// </summary>
    public class JsonResultP195
    {
        public int score { get; set; }
        public string status { get; set; }
        public string difficulty { get; set; }
        public BadgesP195 badges { get; set; }
        public List<AnswerP195> answers { get; set; }
    }
    /// <summary>
    /// correct is 1 for a right answer and 0 for a wrong one; answer is the formed string, such as
    /// "2222+4444=6666".
    /// </summary>
    public class AnswerP195
    {
        public int question_id { get; set; }
        public string answer { get; set; }
        public int correct { get; set; }
    }
    /// <summary>
    /// Filled from the result's badge values converted with ToString.
    /// </summary>
    public class BadgesP195
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
    }


}
