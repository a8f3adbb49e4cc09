/*
 * Runs one round of a fraction cake game: it fetches a question set from the server, offers an
 * optional practice question, then plays questions 1 to 5 by placing children with requests,
 * topping buttons and a partitioned cake for each, grades what the player submits, and finally
 * posts a scored result. Control starts in Start, which hides the play area and calls GETQuestion;
 * the JSON callback stores the response in sQuestions and opens the story card and tutorial
 * prompt, whose buttons lead either to the practice question or to SetUpQuestion. Each graded
 * answer runs StartFeedbackAnimation, which advances currentQuestionIndex and calls SetUpQuestion
 * again, until the index passes 5 or a miss in accuracy mode starts StartCalculateResult. Question
 * state lives in shared fields: the expected topping counts, the player's totals, the chosen cake
 * objects and the child slot order in childIDArray, which the setup methods must fill before
 * CheckAnswer reads them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json;


/// <summary>
/// MonoBehaviour whose inspector fields hold every panel, cake layout, button, child figure, sprite
/// and sound the round uses; the methods dereference these references without null checks, so each
/// one must be assigned in the scene.
/// </summary>
public class P31_GameManager_207 : MonoBehaviour
{
    // SERVER REQUEST;
    public class JsonResponseP207
    {
        /// <summary>
        /// Envelope of the question GET response, deserialized by ConvertedReturnGETJSON; the game
        /// reads data and does not look at status.
        /// </summary>
        public string status { get; set; }
        public ResponseDataP207 data { get; set; }
    }
    /// <summary>
    /// Payload read throughout the round: planet.id names the planet in the result calculation and
    /// POST, status.difficulty is stored as the player's difficulty, coin_rewards goes straight to
    /// the result page, planet_top_score supplies the world score and questions is indexed by
    /// currentQuestionIndex.
    /// </summary>
    public class ResponseDataP207
    {
        public ResponsePlanetP207 planet { get; set; }
        public ResponseStatusP207 status { get; set; }
        public ResponseCoinReward coin_rewards { get; set; }
        /// <summary>
        /// May be empty; ConvertedReturnGETJSON reads only the first entry, only after checking
        /// Count and only when online.
        /// </summary>
        public List<PlanetTopScoreP207> planet_top_score { get; set; }
        /// <summary>
        /// Indexed directly by currentQuestionIndex from 1 to 5, so the list needs at least six
        /// entries; entry 0 is not read by this class.
        /// </summary>
        public List<ResponseQuestionsP207> questions { get; set; }
    }

    /// <summary>
    /// One leaderboard row; only score is read, and only from the first row.
    /// </summary>
    public class PlanetTopScoreP207
    {
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public int score { get; set; }
    }

    /// <summary>
    /// One question as the server sends it; the piece count and expected answers arrive as text and
    /// are parsed on the client, while the request texts are localized before display.
    /// </summary>
    public class ResponseQuestionsP207
    {
        public int id { get; set; }
        /// <summary>
        /// Request texts for children one to three; English keywords inside them are swapped for
        /// localized strings in SetUpToppingIconAndButtonAndChildren.
        /// </summary>
        public string question_param_1 { get; set; }
        public string question_param_2 { get; set; }
        public string question_param_3 { get; set; }
        /// <summary>
        /// Number of cake pieces as text, parsed with int.Parse into totalPieces; cake layouts
        /// exist only for 2, 4, 8 and 12 pieces.
        /// </summary>
        public string question_option { get; set; }
        /// <summary>
        /// Expected topping counts per request, parsed with int.Parse in SetUpRealQuestion, where
        /// non-numeric text makes the parse throw. Requests without a child still take part in the
        /// all-correct check, so their expected count has to match the totals for the answer to
        /// pass.
        /// </summary>
        public string answer_1 { get; set; }
        public string answer_2 { get; set; }
        public string answer_3 { get; set; }
        /// <summary>
        /// Selects which SetUpDifficulty method lays out the question; a value outside 1 to 5
        /// leaves the question with no children, buttons or cake set up.
        /// </summary>
        public int difficulty { get; set; }
    }
    /// <summary>
    /// Planet metadata; id is the only member the game reads, turned into text for the result
    /// calculation, the POST and the result page.
    /// </summary>
    public class ResponsePlanetP207
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int question_count { get; set; }
        public BadgeGetP207 badges { get; set; }
    }
    public class SubjectP207
    {
        public string subject_code { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }
    public class ResponseSubjectsP207
    {
        public string id { get; set; }
        public string code { get; set; }
    }
    /// <summary>
    /// Player's standing on this planet; difficulty is stored through GameSetting.SetPlanetDiff and
    /// is also sent back with the result.
    /// </summary>
    public class ResponseStatusP207
    {
        public int star { get; set; }
        public int difficulty { get; set; }
        public int top_score { get; set; }
    }
    public class BadgeGetP207
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }
    /// <summary>
    /// Body of the result POST, serialized with JsonConvert in StartCalculateResult; status holds
    /// the ToString of a bool, so it reads "True" or "False".
    /// </summary>
    public class JsonResultP207
    {
        public int score { get; set; }
        public string status { get; set; }
        public string difficulty { get; set; }
        public BadgesP207 badges { get; set; }
        public List<AnswerP207> answers { get; set; }
    }

    /// <summary>
    /// One graded answer: answer is the player's three totals joined as "a, b, c", and correct is 1
    /// or 0.
    /// </summary>
    public class AnswerP207
    {
        public int question_id { get; set; }
        public string answer { get; set; }
        public int correct { get; set; }
    }

    /// <summary>
    /// Badge flags for the POST, each the ToString of a bool.
    /// </summary>
    public class BadgesP207
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
    }

    /// <summary>
    /// Topping kinds for the buttons. The numeric values are not the ingredient ids 0 to 5 used
    /// during setup; ReturnToppingTypeAccordingInt converts between them, so for example id 1
    /// becomes KIWI, whose value is 3.
    /// </summary>
    public enum ToppingType
    {
        NONE = 0,
        ORANGE = 1,
        CHERRY = 2,
        KIWI = 3,
        PEACH = 4,
        BLUEBERRY = 5,
        MANGO = 6,
    }

    //REST
    public JsonResponseP207 sQuestions;
    /// <summary>
    /// Planet key sent with the GET request and passed to SetPlanetDiff; the result POST uses the
    /// planet id from the response instead.
    /// </summary>
    private string planetID = "207";
    //parameters needed for POSTGAMERESULT

    public int userCorrectCount;
    /// <summary>
    /// Replaced with a new object for every graded answer in StartFeedbackAnimation, so each entry
    /// added to the list is a separate object.
    /// </summary>
    public AnswerP207 userAnswer = new AnswerP207();
    /// <summary>
    /// Answers in the order they were graded, sent whole as JsonResultP207.answers.
    /// </summary>
    public List<AnswerP207> userAnswerArray = new List<AnswerP207>();
    /// <summary>
    /// True while a graded question is in play; Update drains timeBonus only while it is set, and
    /// StartCalculateResult clears it.
    /// </summary>
    public bool isGaming;
    public bool isOffGame;
    public bool isEndGame;

    /// <summary>
    /// Compared with ACCURACY after a wrong answer to decide whether the round ends at once.
    /// </summary>
    public GameSetting.GameTypeID gameTypeID;

    private string gameTitle = "Cake Partytion";
    /// <summary>
    /// Passed to the result page together with the rank produced by GameUtilZap.
    /// </summary>
    private string[] rankNameArr = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };
    private string playerCurrentDifficulty;
    /// <summary>
    /// Difficulty as text: it first holds the current question's level, then StartCalculateResult
    /// overwrites it with the player's planet difficulty before handing it to the result
    /// calculation and result page.
    /// </summary>
    private string diff = string.Empty;
    /// <summary>
    /// Seconds left for the time bonus, reduced by Time.deltaTime each frame while isGaming and
    /// handed to calculateGameResult; after more than four minutes of play it goes below zero.
    /// </summary>
    private float timeBonus = 240f; //4mins
    private int rank;
    /// <summary>
    /// Runs 1 to 5 during graded play and reaches 6 once all five are done; the value minus 1 gives
    /// the zero-based progress slot and the question count handed to the result calculation.
    /// </summary>
    public int currentQuestionIndex;

    public GameObject gamePanel, loadingPanel, resultPanel, generalUIPanel, pauseGamePanel, progressBarPanel, feedbackPanel, storyCardPanel, tutorialConfirmationPanel;
    public GameObject storyLabelObject;
    /// <summary>
    /// Used both as the localization key for the story card and as its English text.
    /// </summary>
    private string storyTextArray = "Chef, you’re finally here. Now, cut up those cakes and follow what the kids want before giving the cake to them.";

    public bool isInteractiveTutorial;
    private string tutorialText1 = "Drag and drop ingredients from the bowl to the cake. Follow the instruction boards that the kids hold up.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    private string tutorialCorrectFeedbackString = "Well done, good luck to you in the upcoming challenges.";

    public GameObject userScoreLabelObject;
    public GameObject worldScoreLabelObject;

    public GameObject resetButtonObject, submitButtonObject;

    public GameObject rectangleCakeParent, rect2HorizontalParent, rect2VerticalParent, rect4QuadParent, rect4TriangleParent, rect8QuadParent, rect8TriangleParent, rect12QuadParent;
    public GameObject circleCakeParent, circle2HorizontalParent, circle2VerticalParent, circle4SectorParent, circle4SlendedParent, circle8SectorParent, circle12SectorParent;
    public GameObject[] rect2HorizontalPiecesArray = new GameObject[2], rect2VerticalPiecesArray = new GameObject[2], rect4QuadPiecesArray = new GameObject[4], rect4TrianglePiecesArray = new GameObject[4], rect8QuadPiecesArray = new GameObject[8], rect8TrianglePiecesArray = new GameObject[8], rect12QuadPiecesArray = new GameObject[12];
    public GameObject[] circle2HorizontalPiecesArray = new GameObject[2], circle2VerticalPiecesArray = new GameObject[2], circle4SectorPiecesArray = new GameObject[4], circle4SlendedPiecesArray = new GameObject[4], circle8SectorPiecesArray = new GameObject[8], circle12SectorPiecesArray = new GameObject[12];
    /// <summary>
    /// Set by SetUpQuestionCakeType and read by ResetQuestion to bring back the same layout; they
    /// keep their old values until the next layout is chosen.
    /// </summary>
    public GameObject currentCakeShapeParent, currentQuestionCakeParent; //eg. Circle Cake Parent, 4Orange, 2Cherry type cake parent
    /// <summary>
    /// Shares the chosen layout's own array rather than a copy.
    /// </summary>
    public GameObject[] currentQuestionCakePiecesArray;

    public GameObject orangeButtonObject, cherryButtonObject, kiwiButtonObject, peachButtonObject, blueBerryButtonObject, mangoButtonObject;

    public GameObject initialButtonPosition;
    public GameObject activatedRotatingSprite;

    /// <summary>
    /// Target slots for two or three topping buttons; slot order matches button1 to button3.
    /// </summary>
    public GameObject[] twoButtonPositionArray = new GameObject[2], threeButtonPositionArray = new GameObject[3];

    /// <summary>
    /// Indexed by child slot 0 to 2, as stored in childIDArray, not by request order.
    /// </summary>
    public GameObject[] childrenObjectArray = new GameObject[3];
    public GameObject[] childrenQuestionLabelArray = new GameObject[3];
    public GameObject[] childrenToppingIconSpriteArray = new GameObject[3];
    public GameObject[] redCrossSpriteObjectArray = new GameObject[3], greenCorretSpriteObjectArray = new GameObject[3];
    public GameObject[] twoChildrenPositionArray = new GameObject[2], threeChildrenPositionArray = new GameObject[3];
    public GameObject oneButtonPosition, oneChildPosition;
    /// <summary>
    /// Number of children in the current question, 1 to 3; CheckAnswer marks the second and third
    /// child only when this count is large enough.
    /// </summary>
    private int totalChildAmount;
    /// <summary>
    /// Maps request order to child slot: entry i is the slot of the child showing request i+1,
    /// whose topping is on button i+1.
    /// </summary>
    private int[] childIDArray;

    public GameObject draggedToppingSpriteObject;
    /// <summary>
    /// Topping on each button for the current question; buttons that are not in use hold NONE.
    /// </summary>
    public ToppingType button1ToppingType;
    public ToppingType button2ToppingType;
    public ToppingType button3ToppingType;
    public ToppingType currentActivatedToppingType;
    /// <summary>
    /// How many topping buttons are shown (1 to 3), used to pick which slot array the activation
    /// ring sits under.
    /// </summary>
    private int totalToppingTypeNumber; //for decide button position xD
    /// <summary>
    /// Cake portions for the current question: parsed from question_option, or 4 in the practice
    /// question.
    /// </summary>
    private int totalPieces; //Cake Type in eng, how many portions

    /// <summary>
    /// Running counts of each topping the player has placed, compared with answerTopping1 to 3;
    /// zeroed before every question, on reset and on submit.
    /// </summary>
    private int totalTopping1;
    private int totalTopping2;
    private int totalTopping3;
    //UserAnswerTopping

    private int answerTopping1;
    /// <summary>
    /// Expected counts in request order, taken from the server or set to 2, 0, 0 for the practice
    /// question.
    /// </summary>
    private int answerTopping2;
    private int answerTopping3;
    //Pass to RESULT

    public string request1String;
    /// <summary>
    /// Raw request texts for the current question; only the localized copy reaches the child
    /// labels.
    /// </summary>
    public string request2String;
    public string request3String;
    //UserAnswerTopping

    public bool isActivateTopping1;
    /// <summary>
    /// Mark which button's topping is active; each place that sets them sets exactly one and clears
    /// the other two, and all are cleared when a drag ends or a question starts.
    /// </summary>
    public bool isActivateTopping2;
    public bool isActivateTopping3;
    /// <summary>
    /// While true, Update shows the dragged sprite and moves it to the pointer every frame.
    /// </summary>
    public bool isDraggingTopping;

    private Vector3 mousePosition;

    public Sprite orangeSprite, cherrySprite, kiwiSprite, peachSprite, blueBerrySprite, mangoSprite;
    public GameObject pFeedbackObject, nFeedbackObject;
    public AudioClip pFeedbackAudio, nFeedbackAudio;
    public AudioClip[] putToppingAudioArray = new AudioClip[5];
    public AudioClip[] childrenHappyAudioArray = new AudioClip[3];
    public AudioClip[] childrenAngryAudioArray = new AudioClip[3];

    /// <summary>
    /// Supplies the tutorial highlight objects, the instruction text panel and the continue panel.
    /// </summary>
    public TutorialObjectsManagerScript tutorialObjectsScript;

    // Use this for initialization
    void Start()
    {
        currentQuestionIndex = 1; //0=tutorial
        isInteractiveTutorial = false;
        // Hides the tutorial highlights, every cake layout, all topping buttons and the submit and
        // reset buttons, so nothing is playable before the questions arrive.
        OnOffAllInteractiveTutorialObjects(false);

        OffAllCake();
        OffAllIngredientButtons();
        OnOffButtons(false);
        draggedToppingSpriteObject.SetActive(false);
        tutorialConfirmationPanel.SetActive(false);

        progressBarPanel.SetActive(true);
        gamePanel.SetActive(false);
        storyCardPanel.SetActive(false);
        resultPanel.SetActive(false);
        feedbackPanel.SetActive(false);
        // The loading panel stays up until ConvertedReturnGETJSON calls
        // OnStoryPanelAfterGetQuestion.
        loadingPanel.SetActive(true);

        // Only starts the request; the rest of the flow continues from the response callback.
        GETQuestion();
    }

    // Update is called once per frame
    void Update()
    {
        // While dragging, the topping sprite is shown and placed at the pointer position converted
        // to world space by the UI camera.
        if (isDraggingTopping)
        {
            draggedToppingSpriteObject.SetActive(true);
            mousePosition = UICamera.mainCamera.ScreenToWorldPoint(Input.mousePosition);
            draggedToppingSpriteObject.transform.position = mousePosition;
        }

        if (isGaming)
        {
            // Counts down the time bonus only while a graded question is in play.
            timeBonus -= Time.deltaTime;
        }
    }

    #region Button
    /// <summary>
    /// Starts the practice question; isInteractiveTutorial routes the next submit to
    /// CheckTutorialAnswer and keeps the reset button hidden.
    /// </summary>
    public void OnClickYesTutorialButton()
    {
        tutorialConfirmationPanel.SetActive(false);
        isInteractiveTutorial = true;
        StartCoroutine(StartInteractiveTutorialAnimation());
    }

    /// <summary>
    /// Skips practice and lays out graded question 1.
    /// </summary>
    public void OnClickNoTutorialButton()
    {
        tutorialConfirmationPanel.SetActive(false);
        isInteractiveTutorial = false;
        SetUpQuestion();
    }

    /// <summary>
    /// Shown after a correct practice answer; tutorial mode is cleared before SetUpQuestion so the
    /// submit and reset buttons behave as in graded play.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        tutorialObjectsScript.OffInteractiveTutorialMainPanel();
        isInteractiveTutorial = false;
        SetUpQuestion();
    }

    /// <summary>
    /// Submit handler: zeroes the three totals, then grades through CheckAnswer, or through
    /// CheckTutorialAnswer in tutorial mode.
    /// </summary>
    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        totalTopping1 = 0;
        totalTopping2 = 0;
        totalTopping3 = 0;
        if (!isInteractiveTutorial)
        {
            CheckAnswer();
        }
        else
        {
            CheckTutorialAnswer();
        }
    }

    /// <summary>
    /// Restores the current cake's pieces without changing the question or its children.
    /// </summary>
    public void OnClickResetButton()
    {
        Debug.Log("pressing reset button");
        ResetQuestion();
    }

    /// <summary>
    /// Begins a drag: the sprite shown comes from currentActivatedToppingType and is drawn at 0.8
    /// of its pixel-perfect size.
    /// </summary>
    public void OnPressingIngredientButton(GameObject in_buttonObject)
    {
        isDraggingTopping = true;
        draggedToppingSpriteObject.GetComponent<UI2DSprite>().sprite2D = ReturnToppingSpriteAccordingToppingType(currentActivatedToppingType);
        draggedToppingSpriteObject.GetComponent<UI2DSprite>().MakePixelPerfect();
        draggedToppingSpriteObject.transform.localScale = new Vector3(0.8f, 0.8f, 1);
    }

    /// <summary>
    /// Ends a drag. A drop counts only inside the play box, x between -470 and 470 and y between
    /// -410 and 340 in local units, and only over a cake piece reported by PartitionCakeScript.
    /// </summary>
    public void OnReleaseIngredientButton()
    {
        if (draggedToppingSpriteObject.transform.localPosition.x > -470 && draggedToppingSpriteObject.transform.localPosition.x < 470)
        {
            if (draggedToppingSpriteObject.transform.localPosition.y < 340 && draggedToppingSpriteObject.transform.localPosition.y > -410)
            {
                if (draggedToppingSpriteObject.GetComponent<PartitionCakeScript>().collidedCakePieces != null)
                {
                    Debug.Log("dragged topping collided on: " + draggedToppingSpriteObject.GetComponent<PartitionCakeScript>().collidedCakePieces.name);

                    // These three checks are not exclusive; when two buttons hold the same type,
                    // as button2 and button3 both do with NONE, the last matching check decides
                    // the flags.
                    if (currentActivatedToppingType == button1ToppingType)
                    {
                        isActivateTopping1 = true;
                        isActivateTopping2 = false;
                        isActivateTopping3 = false;
                    }

                    if (currentActivatedToppingType == button2ToppingType)
                    {
                        isActivateTopping1 = false;
                        isActivateTopping2 = true;
                        isActivateTopping3 = false;
                    }

                    if (currentActivatedToppingType == button3ToppingType)
                    {
                        isActivateTopping1 = false;
                        isActivateTopping2 = false;
                        isActivateTopping3 = true;
                    }
                }
            }
        }

        // Whatever happened above, the collided piece, drag state, flags and sprite are cleared so
        // the next press starts fresh.
        draggedToppingSpriteObject.GetComponent<PartitionCakeScript>().ResetCollidedCakePieces();
        isDraggingTopping = false;
        isActivateTopping1 = false;
        isActivateTopping2 = false;
        isActivateTopping3 = false;
        draggedToppingSpriteObject.SetActive(false);
    }
    #endregion

    /// <summary>
    /// Hides both cake shapes and all thirteen layouts and re-runs InitializeGrid on every piece,
    /// so each question and each reset starts from the same piece state.
    /// </summary>
    private void OffAllCake()
    {
        rectangleCakeParent.SetActive(false);
        rect2HorizontalParent.SetActive(false);
        foreach (GameObject cake in rect2HorizontalPiecesArray)
        {
            cake.GetComponent<PartitionCakeScript>().InitializeGrid();
        }
        rect2VerticalParent.SetActive(false);
        foreach (GameObject cake in rect2VerticalPiecesArray)
        {
            cake.GetComponent<PartitionCakeScript>().InitializeGrid();
        }
        rect4QuadParent.SetActive(false);
        foreach (GameObject cake in rect4QuadPiecesArray)
        {
            cake.GetComponent<PartitionCakeScript>().InitializeGrid();
        }
        rect4TriangleParent.SetActive(false);
        foreach (GameObject cake in rect4TrianglePiecesArray)
        {
            cake.GetComponent<PartitionCakeScript>().InitializeGrid();
        }
        rect8QuadParent.SetActive(false);
        foreach (GameObject cake in rect8QuadPiecesArray)
        {
            cake.GetComponent<PartitionCakeScript>().InitializeGrid();
        }
        rect8TriangleParent.SetActive(false);
        foreach (GameObject cake in rect8TrianglePiecesArray)
        {
            cake.GetComponent<PartitionCakeScript>().InitializeGrid();
        }
        rect12QuadParent.SetActive(false);
        foreach (GameObject cake in rect12QuadPiecesArray)
        {
            cake.GetComponent<PartitionCakeScript>().InitializeGrid();
        }

        circleCakeParent.SetActive(false);
        circle2HorizontalParent.SetActive(false);
        foreach (GameObject cake in circle2HorizontalPiecesArray)
        {
            cake.GetComponent<PartitionCakeScript>().InitializeGrid();
        }
        circle2VerticalParent.SetActive(false);
        foreach (GameObject cake in circle2VerticalPiecesArray)
        {
            cake.GetComponent<PartitionCakeScript>().InitializeGrid();
        }
        circle4SectorParent.SetActive(false);
        foreach (GameObject cake in circle4SectorPiecesArray)
        {
            cake.GetComponent<PartitionCakeScript>().InitializeGrid();
        }
        circle4SlendedParent.SetActive(false);
        foreach (GameObject cake in circle4SlendedPiecesArray)
        {
            cake.GetComponent<PartitionCakeScript>().InitializeGrid();
        }
        circle8SectorParent.SetActive(false);
        foreach (GameObject cake in circle8SectorPiecesArray)
        {
            cake.GetComponent<PartitionCakeScript>().InitializeGrid();
        }
        circle12SectorParent.SetActive(false);
        foreach (GameObject cake in circle12SectorPiecesArray)
        {
            cake.GetComponent<PartitionCakeScript>().InitializeGrid();
        }
    }
    /// <summary>
    /// One child, one topping and always a rectangle cake; totalPieces must already be set by
    /// SetUpRealQuestion. Example: ingredient 2 and child 1 put the cherry button in the single
    /// slot and child slot 1 asking request1String.
    /// </summary>
    private void SetUpDifficulty1()
    {
        int randomIngredient1ID = Random.Range(0, 6);
        childIDArray = new int[1];
        childIDArray[0] = Random.Range(0, 3);
        totalChildAmount = 1;
        int randomPiecesID = Random.Range(0, 2);

        SetUpToppingIconAndButtonAndChildren(randomIngredient1ID, childIDArray[0], oneButtonPosition, oneChildPosition, request1String, 0f);

        button1ToppingType = ReturnToppingTypeAccordingInt(randomIngredient1ID);
        button2ToppingType = ToppingType.NONE;
        button3ToppingType = ToppingType.NONE;
        totalToppingTypeNumber = 1;

        SetUpCakePiecesAccordingTotalPiecesAndPieceID(totalPieces, randomPiecesID, 0);
        Debug.Log("finish set up difficulty 1 with ingredient 1: " + button1ToppingType + ", with randomPiecesID: " + randomPiecesID);
    }

    /// <summary>
    /// Two children with different toppings on a cake whose shape, rectangle or circle, is drawn at
    /// random.
    /// </summary>
    private void SetUpDifficulty2()
    {
        int randomIngredient1ID = Random.Range(0, 6);
        int randomIngredient2ID = -1;
        int randomPiecesID = Random.Range(0, 2);
        int randomRectOrCircle = Random.Range(0, 2);

        //--set up child and requests
        childIDArray = new int[2];
        // Child slots come from a fixed table keyed by the first ingredient, so the two slots
        // always differ.
        childIDArray = ReturnRandomChildrenCombination(2, randomIngredient1ID);
        totalChildAmount = 2;
        int tempCheck = 0;
        // Redraws until the second ingredient differs from the first; with six choices each draw
        // succeeds with probability 5/6.
        do
        {
            randomIngredient2ID = Random.Range(0, 6);
            if (randomIngredient2ID != randomIngredient1ID)
            {
                tempCheck++;
            }
        }
        while (tempCheck < 1);
        // The first button enters 0.5 s after the second, giving a staggered slide-in.
        SetUpToppingIconAndButtonAndChildren(randomIngredient1ID, childIDArray[0], twoButtonPositionArray[0], twoChildrenPositionArray[0], request1String, 0.5f);
        SetUpToppingIconAndButtonAndChildren(randomIngredient2ID, childIDArray[1], twoButtonPositionArray[1], twoChildrenPositionArray[1], request2String, 0f);

        button1ToppingType = ReturnToppingTypeAccordingInt(randomIngredient1ID);
        button2ToppingType = ReturnToppingTypeAccordingInt(randomIngredient2ID);
        button3ToppingType = ToppingType.NONE;
        totalToppingTypeNumber = 2;

        SetUpCakePiecesAccordingTotalPiecesAndPieceID(totalPieces, randomPiecesID, randomRectOrCircle);
    }

    /// <summary>
    /// Builds the same two-child layout, with the same random choices, as SetUpDifficulty2.
    /// </summary>
    private void SetUpDifficulty3()
    {
        int randomIngredient1ID = Random.Range(0, 6);
        int randomIngredient2ID = -1;
        int randomPiecesID = Random.Range(0, 2);
        int randomRectOrCircle = Random.Range(0, 2);

        //--set up child and requests
        childIDArray = new int[2];
        childIDArray = ReturnRandomChildrenCombination(2, randomIngredient1ID);
        totalChildAmount = 2;
        int tempCheck = 0;
        do
        {
            randomIngredient2ID = Random.Range(0, 6);
            if (randomIngredient2ID != randomIngredient1ID)
            {
                tempCheck++;
            }
        }
        while (tempCheck < 1);
        SetUpToppingIconAndButtonAndChildren(randomIngredient1ID, childIDArray[0], twoButtonPositionArray[0], twoChildrenPositionArray[0], request1String, 0.5f);
        SetUpToppingIconAndButtonAndChildren(randomIngredient2ID, childIDArray[1], twoButtonPositionArray[1], twoChildrenPositionArray[1], request2String, 0f);

        button1ToppingType = ReturnToppingTypeAccordingInt(randomIngredient1ID);
        button2ToppingType = ReturnToppingTypeAccordingInt(randomIngredient2ID);
        button3ToppingType = ToppingType.NONE;
        totalToppingTypeNumber = 2;

        SetUpCakePiecesAccordingTotalPiecesAndPieceID(totalPieces, randomPiecesID, randomRectOrCircle);
    }

    /// <summary>
    /// Three children with three different toppings. The loop draws the second ingredient until it
    /// differs from the first, then the third until it differs from both, so all three ids are
    /// distinct.
    /// </summary>
    private void SetUpDifficulty4()
    {
        int randomIngredient1ID = Random.Range(0, 6);
        int randomIngredient2ID = -1;
        int randomIngredient3ID = -1;
        int randomPiecesID = Random.Range(0, 2);
        int randomRectOrCircle = Random.Range(0, 2);

        //--set up child and requests
        childIDArray = new int[3];
        childIDArray = ReturnRandomChildrenCombination(3, randomIngredient1ID);
        totalChildAmount = 3;
        int tempCheck = 0;
        do
        {
            if (tempCheck == 0)
            {
                randomIngredient2ID = Random.Range(0, 6);
                if (randomIngredient2ID != randomIngredient1ID)
                {
                    tempCheck++;
                }
            }
            else if (tempCheck == 1)
            {
                randomIngredient3ID = Random.Range(0, 6);
                if (randomIngredient3ID != randomIngredient1ID && randomIngredient3ID != randomIngredient2ID)
                {
                    tempCheck++;
                }
            }
        }
        while (tempCheck < 2);
        // Delays of 1, 0.5 and 0 s bring the buttons in from the third to the first.
        SetUpToppingIconAndButtonAndChildren(randomIngredient1ID, childIDArray[0], threeButtonPositionArray[0], threeChildrenPositionArray[0], request1String, 1f);
        SetUpToppingIconAndButtonAndChildren(randomIngredient2ID, childIDArray[1], threeButtonPositionArray[1], threeChildrenPositionArray[1], request2String, 0.5f);
        SetUpToppingIconAndButtonAndChildren(randomIngredient3ID, childIDArray[2], threeButtonPositionArray[2], threeChildrenPositionArray[2], request3String, 0f);

        button1ToppingType = ReturnToppingTypeAccordingInt(randomIngredient1ID);
        button2ToppingType = ReturnToppingTypeAccordingInt(randomIngredient2ID);
        button3ToppingType = ReturnToppingTypeAccordingInt(randomIngredient3ID);
        totalToppingTypeNumber = 3;

        SetUpCakePiecesAccordingTotalPiecesAndPieceID(totalPieces, randomPiecesID, randomRectOrCircle);
    }
    /// <summary>
    /// Builds the same three-child layout, with the same random choices, as SetUpDifficulty4.
    /// </summary>
    private void SetUpDifficulty5()
    {
        int randomIngredient1ID = Random.Range(0, 6);
        int randomIngredient2ID = -1;
        int randomIngredient3ID = -1;
        int randomPiecesID = Random.Range(0, 2);
        int randomRectOrCircle = Random.Range(0, 2);

        //--set up child and requests
        childIDArray = new int[3];
        childIDArray = ReturnRandomChildrenCombination(3, randomIngredient1ID);
        totalChildAmount = 3;
        int tempCheck = 0;
        do
        {
            if (tempCheck == 0)
            {
                randomIngredient2ID = Random.Range(0, 6);
                if (randomIngredient2ID != randomIngredient1ID)
                {
                    tempCheck++;
                }
            }
            else if (tempCheck == 1)
            {
                randomIngredient3ID = Random.Range(0, 6);
                if (randomIngredient3ID != randomIngredient1ID && randomIngredient3ID != randomIngredient2ID)
                {
                    tempCheck++;
                }
            }
        }
        while (tempCheck < 2);
        SetUpToppingIconAndButtonAndChildren(randomIngredient1ID, childIDArray[0], threeButtonPositionArray[0], threeChildrenPositionArray[0], request1String, 1f);
        SetUpToppingIconAndButtonAndChildren(randomIngredient2ID, childIDArray[1], threeButtonPositionArray[1], threeChildrenPositionArray[1], request2String, 0.5f);
        SetUpToppingIconAndButtonAndChildren(randomIngredient3ID, childIDArray[2], threeButtonPositionArray[2], threeChildrenPositionArray[2], request3String, 0f);

        button1ToppingType = ReturnToppingTypeAccordingInt(randomIngredient1ID);
        button2ToppingType = ReturnToppingTypeAccordingInt(randomIngredient2ID);
        button3ToppingType = ReturnToppingTypeAccordingInt(randomIngredient3ID);
        totalToppingTypeNumber = 3;

        SetUpCakePiecesAccordingTotalPiecesAndPieceID(totalPieces, randomPiecesID, randomRectOrCircle);
    }

    /// <summary>
    /// Turns on the cake shape and the layout for the given piece count and variant, then records
    /// it through SetUpQuestionCakeType. Variant 0 or 1 picks one of two cuts for 2 and 4 pieces
    /// and for the rectangle with 8; the rectangle with 12 and the circle with 8 or 12 have one cut
    /// and ignore the variant. Any other count shows only the bare shape and leaves the current
    /// cake fields as they were.
    /// </summary>
    private void SetUpCakePiecesAccordingTotalPiecesAndPieceID(int in_totalPieces, int in_pieceID, int in_rectOrCircle)
    {
        if (in_rectOrCircle == 0) // rect
        {
            rectangleCakeParent.SetActive(true);
            switch (in_totalPieces)
            {
                case 2:
                    if (in_pieceID == 0)
                    {
                        rect2HorizontalParent.SetActive(true);
                        SetUpQuestionCakeType(rectangleCakeParent, rect2HorizontalParent, rect2HorizontalPiecesArray);
                    }
                    else if (in_pieceID == 1)
                    {
                        rect2VerticalParent.SetActive(true);
                        SetUpQuestionCakeType(rectangleCakeParent, rect2VerticalParent, rect2VerticalPiecesArray);
                    }
                    break;
                case 4:
                    if (in_pieceID == 0)
                    {
                        rect4QuadParent.SetActive(true);
                        SetUpQuestionCakeType(rectangleCakeParent, rect4QuadParent, rect4QuadPiecesArray);
                    }
                    else if (in_pieceID == 1)
                    {
                        rect4TriangleParent.SetActive(true);
                        SetUpQuestionCakeType(rectangleCakeParent, rect4TriangleParent, rect4TrianglePiecesArray);
                    }
                    break;
                case 8:
                    if (in_pieceID == 0)
                    {
                        rect8QuadParent.SetActive(true);
                        SetUpQuestionCakeType(rectangleCakeParent, rect8QuadParent, rect8QuadPiecesArray);
                    }
                    else if (in_pieceID == 1)
                    {
                        rect8TriangleParent.SetActive(true);
                        SetUpQuestionCakeType(rectangleCakeParent, rect8TriangleParent, rect8TrianglePiecesArray);
                    }
                    break;
                case 12:
                    rect12QuadParent.SetActive(true);
                    SetUpQuestionCakeType(rectangleCakeParent, rect12QuadParent, rect12QuadPiecesArray);
                    break;
                default:
                    break;
            }
        }
        else if (in_rectOrCircle == 1) //circle
        {
            circleCakeParent.SetActive(true);
            switch (in_totalPieces)
            {
                case 2:
                    if (in_pieceID == 0)
                    {
                        circle2HorizontalParent.SetActive(true);
                        SetUpQuestionCakeType(circleCakeParent, circle2HorizontalParent, circle2HorizontalPiecesArray);
                    }
                    else if (in_pieceID == 1)
                    {
                        circle2VerticalParent.SetActive(true);
                        SetUpQuestionCakeType(circleCakeParent, circle2VerticalParent, circle2VerticalPiecesArray);
                    }
                    break;
                case 4:
                    if (in_pieceID == 0)
                    {
                        circle4SectorParent.SetActive(true);
                        SetUpQuestionCakeType(circleCakeParent, circle4SectorParent, circle4SectorPiecesArray);
                    }
                    else if (in_pieceID == 1)
                    {
                        circle4SlendedParent.SetActive(true);
                        SetUpQuestionCakeType(circleCakeParent, circle4SlendedParent, circle4SlendedPiecesArray);
                    }
                    break;
                case 8:
                    circle8SectorParent.SetActive(true);
                    SetUpQuestionCakeType(circleCakeParent, circle8SectorParent, circle8SectorPiecesArray);
                    break;
                case 12:
                    circle12SectorParent.SetActive(true);
                    SetUpQuestionCakeType(circleCakeParent, circle12SectorParent, circle12SectorPiecesArray);
                    break;
                default:
                    break;
            }
        }
        Debug.Log("set up cake according total pieces: " + in_totalPieces + ", piecesID: " + in_pieceID + ", is rect or circle: " + in_rectOrCircle);
    }

    /// <summary>
    /// Maps the first ingredient id to a fixed order of child slots, so different ingredients put
    /// the requests on different children. For two children the six ids give the six ordered pairs
    /// of slots; for three, the six permutations. Example: three children and id 3 return {0, 2,
    /// 1}, so request 1 goes to slot 0, request 2 to slot 2 and request 3 to slot 1. Counts other
    /// than 2 or 3 return a two-element array of zeros.
    /// </summary>
    private int[] ReturnRandomChildrenCombination(int in_childrenAmount, int in_randomIngredientID)
    {
        int[] toReturn = new int[2];
        if (in_childrenAmount == 2)
        {
            toReturn = new int[2];
            switch (in_randomIngredientID)
            {
                case 0:
                    toReturn[0] = 0;
                    toReturn[1] = 1;
                    break;
                case 1:
                    toReturn[0] = 0;
                    toReturn[1] = 2;
                    break;
                case 2:
                    toReturn[0] = 1;
                    toReturn[1] = 0;
                    break;
                case 3:
                    toReturn[0] = 1;
                    toReturn[1] = 2;
                    break;
                case 4:
                    toReturn[0] = 2;
                    toReturn[1] = 0;
                    break;
                case 5:
                    toReturn[0] = 2;
                    toReturn[1] = 1;
                    break;
                default:
                    toReturn[0] = 0;
                    toReturn[1] = 1;
                    break;
            }
        }
        else if (in_childrenAmount == 3)
        {
            toReturn = new int[3];
            switch (in_randomIngredientID)
            {
                case 0:
                    toReturn[0] = 0;
                    toReturn[1] = 1;
                    toReturn[2] = 2;
                    break;
                case 1:
                    toReturn[0] = 1;
                    toReturn[1] = 2;
                    toReturn[2] = 0;
                    break;
                case 2:
                    toReturn[0] = 2;
                    toReturn[1] = 0;
                    toReturn[2] = 1;
                    break;
                case 3:
                    toReturn[0] = 0;
                    toReturn[1] = 2;
                    toReturn[2] = 1;
                    break;
                case 4:
                    toReturn[0] = 1;
                    toReturn[1] = 0;
                    toReturn[2] = 2;
                    break;
                case 5:
                    toReturn[0] = 2;
                    toReturn[1] = 1;
                    toReturn[2] = 0;
                    break;
                default:
                    toReturn[0] = 0;
                    toReturn[1] = 1;
                    toReturn[2] = 2;
                    break;
            }
        }
        return toReturn;
    }

    /// <summary>
    /// Practice setup: clears the previous question, builds the fixed dummy question and shows
    /// submit, while reset stays hidden because tutorial mode is on.
    /// </summary>
    private void SetUpInteractiveTutorialQuestion()
    {
        Debug.Log("set up tutorial question");
        ResetObjectsBeforeQuestion();
        SetUpDummyQuestion();
        OnOffButtons(true);
    }
    /// <summary>
    /// Lays out the next graded question, or starts the result once currentQuestionIndex passes 5;
    /// setting isGaming resumes the time bonus countdown.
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
            Debug.Log("set up question " + currentQuestionIndex);
            ResetObjectsBeforeQuestion();
            SetUpRealQuestion();
            OnOffButtons(true);
            isGaming = true;
            Debug.Log("game start with cake: " + currentQuestionCakeParent.name + ", topping1: " + button1ToppingType + ", topping2: " + button2ToppingType + ", topping3: " + button3ToppingType);
        }
    }
    /// <summary>
    /// Fixed practice question: four pieces, one child asking for a localized half, expected totals
    /// 2, 0, 0 and a rectangle cake. Its button goes to the third of the three-button slots, not
    /// the single-button slot.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        totalPieces = 4;
        request1String = GameSetting.GetLocalizedString("half");
        answerTopping1 = 2;
        answerTopping2 = 0;
        answerTopping3 = 0;

        int randomIngredient1ID = Random.Range(0, 6);
        childIDArray = new int[1];
        childIDArray[0] = Random.Range(0, 3);
        totalChildAmount = 1;
        int randomPiecesID = Random.Range(0, 2);

        SetUpToppingIconAndButtonAndChildren(randomIngredient1ID, childIDArray[0], threeButtonPositionArray[2], oneChildPosition, request1String, 0f);
        button1ToppingType = ReturnToppingTypeAccordingInt(randomIngredient1ID);
        button2ToppingType = ToppingType.NONE;
        button3ToppingType = ToppingType.NONE;
        totalToppingTypeNumber = 1;

        SetUpCakePiecesAccordingTotalPiecesAndPieceID(totalPieces, randomPiecesID, 0);
        Debug.Log("finish set up difficulty 1 with ingredient 1: " + button1ToppingType + ", with randomPiecesID: " + randomPiecesID);
    }
    /// <summary>
    /// Reads the current question's piece count, three request texts and three expected counts,
    /// then dispatches on difficulty. Each int.Parse throws on text that is not a whole number,
    /// which stops setup partway through.
    /// </summary>
    private void SetUpRealQuestion()
    {
        totalPieces = int.Parse(sQuestions.data.questions[currentQuestionIndex].question_option);

        request1String = sQuestions.data.questions[currentQuestionIndex].question_param_1;
        request2String = sQuestions.data.questions[currentQuestionIndex].question_param_2;
        request3String = sQuestions.data.questions[currentQuestionIndex].question_param_3;

        answerTopping1 = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_1);
        answerTopping2 = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_2);
        answerTopping3 = int.Parse(sQuestions.data.questions[currentQuestionIndex].answer_3);

        // The integer difficulty becomes text only to match the string cases below.
        diff = sQuestions.data.questions[currentQuestionIndex].difficulty.ToString();
        switch (diff)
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
            default:
                break;
        }

    }

    /// <summary>
    /// Stores three expected counts in request order.
    /// </summary>
    private void SetUpAnswerTopping(int in_answerTopping1, int in_answerTopping2, int in_answerTopping3)
    {
        answerTopping1 = in_answerTopping1;
        answerTopping2 = in_answerTopping2;
        answerTopping3 = in_answerTopping3;
    }

    /// <summary>
    /// Remembers which shape, layout and piece array are current, so ResetQuestion can restore
    /// them.
    /// </summary>
    private void SetUpQuestionCakeType(GameObject in_cakeShapeParent, GameObject in_cakeParent, GameObject[] in_cakePiecesArray)
    {
        currentCakeShapeParent = in_cakeShapeParent;
        currentQuestionCakeParent = in_cakeParent;
        currentQuestionCakePiecesArray = new GameObject[in_cakePiecesArray.Length];
        // Points at the layout's own array, so later InitializeGrid calls reach the same piece
        // objects.
        currentQuestionCakePiecesArray = in_cakePiecesArray;
    }

    /// <summary>
    /// Shows one request: slides the ingredient's button to its slot after a delay, sets the
    /// child's topping icon and its size, localizes the request text, then places and shows the
    /// child. Ingredient ids here are 0 orange, 1 kiwi, 2 cherry, 3 mango, 4 peach and 5 blueberry,
    /// matching ReturnToppingTypeAccordingInt.
    /// </summary>
    private void SetUpToppingIconAndButtonAndChildren(int in_ingredientID, int in_ChildID, GameObject in_buttonPosition, GameObject in_childPositon, string in_question, float in_animationDelayTime)
    {
        Debug.Log("set up topping icon with ingredientID: " + in_ingredientID + ", childID: " + in_ChildID);
        switch (in_ingredientID)
        {
            case 0: // orange
                StartCoroutine(StartButtonEnterScreen(orangeButtonObject, in_buttonPosition, in_animationDelayTime));
                childrenToppingIconSpriteArray[in_ChildID].GetComponent<UI2DSprite>().sprite2D = orangeSprite;
                SetUpSpriteSize(childrenToppingIconSpriteArray[in_ChildID], 100, 80);                
                break;
            case 1: // kiwi
                StartCoroutine(StartButtonEnterScreen(kiwiButtonObject, in_buttonPosition, in_animationDelayTime));
                childrenToppingIconSpriteArray[in_ChildID].GetComponent<UI2DSprite>().sprite2D = kiwiSprite;
                SetUpSpriteSize(childrenToppingIconSpriteArray[in_ChildID], 100, 72);
                break;
            case 2: // cherry
                StartCoroutine(StartButtonEnterScreen(cherryButtonObject, in_buttonPosition, in_animationDelayTime));
                childrenToppingIconSpriteArray[in_ChildID].GetComponent<UI2DSprite>().sprite2D = cherrySprite;
                SetUpSpriteSize(childrenToppingIconSpriteArray[in_ChildID], 80, 85);
                break;
            case 3: //mango
                StartCoroutine(StartButtonEnterScreen(mangoButtonObject, in_buttonPosition, in_animationDelayTime));
                childrenToppingIconSpriteArray[in_ChildID].GetComponent<UI2DSprite>().sprite2D = mangoSprite;
                SetUpSpriteSize(childrenToppingIconSpriteArray[in_ChildID], 100, 77);
                break;
            case 4: //peach
                StartCoroutine(StartButtonEnterScreen(peachButtonObject, in_buttonPosition, in_animationDelayTime));
                childrenToppingIconSpriteArray[in_ChildID].GetComponent<UI2DSprite>().sprite2D = peachSprite;
                SetUpSpriteSize(childrenToppingIconSpriteArray[in_ChildID], 90, 95);
                break;
            case 5: // blueberry
                StartCoroutine(StartButtonEnterScreen(blueBerryButtonObject, in_buttonPosition, in_animationDelayTime));
                childrenToppingIconSpriteArray[in_ChildID].GetComponent<UI2DSprite>().sprite2D = blueBerrySprite;
                SetUpSpriteSize(childrenToppingIconSpriteArray[in_ChildID], 80, 80);
                break;
            default:
                Debug.Log("error in set up topping and button");
                break;
        }

        // Each English keyword is swapped for its localized string with a case-sensitive Replace,
        // so "Four" does not touch a lowercase "fourth"; the plurals "quarters" and "fourths" are
        // swapped before their singulars so the whole word is replaced.
        if (in_question.Contains("One"))
        {
            string tempLocalizedString = GameSetting.GetLocalizedString("One");
            in_question = in_question.Replace("One", tempLocalizedString);
            Debug.Log("localized One: " + in_question);
        }
        if (in_question.Contains("Two"))
        {
            string tempLocalizedString = GameSetting.GetLocalizedString("Two");
            in_question = in_question.Replace("Two", tempLocalizedString);
            Debug.Log("localized Two: " + in_question);
        }
        if (in_question.Contains("Three"))
        {
            string tempLocalizedString = GameSetting.GetLocalizedString("Three");
            in_question = in_question.Replace("Three", tempLocalizedString);
            Debug.Log("localized Three: " + in_question);
        }
        if (in_question.Contains("Four"))
        {
            string tempLocalizedString = GameSetting.GetLocalizedString("Four");
            in_question = in_question.Replace("Four", tempLocalizedString);
            Debug.Log("localized Four: " + in_question);
        }
        if (in_question.Contains("half"))
        {
            string tempLocalizedString = GameSetting.GetLocalizedString("half");
            in_question = in_question.Replace("half", tempLocalizedString);
            Debug.Log("localized half: " + in_question);
        }
        if (in_question.Contains("halves"))
        {
            string tempLocalizedString = GameSetting.GetLocalizedString("halves");
            in_question = in_question.Replace("halves", tempLocalizedString);
            Debug.Log("localized halves: " + in_question);
        }
        if (in_question.Contains("quarters"))
        {
            string tempLocalizedString = GameSetting.GetLocalizedString("quarters");
            in_question = in_question.Replace("quarters", tempLocalizedString);
            Debug.Log("localized quarters: " + in_question);
        }
        if (in_question.Contains("quarter"))
        {
            string tempLocalizedString = GameSetting.GetLocalizedString("quarter");
            in_question = in_question.Replace("quarter", tempLocalizedString);
            Debug.Log("localized quarter: " + in_question);
        }
        if (in_question.Contains("fourths"))
        {
            string tempLocalizedString = GameSetting.GetLocalizedString("fourths");
            in_question = in_question.Replace("fourths", tempLocalizedString);
            Debug.Log("localized fourths: " + in_question);
        }
        if (in_question.Contains("fourth"))
        {
            string tempLocalizedString = GameSetting.GetLocalizedString("fourth");
            in_question = in_question.Replace("fourth", tempLocalizedString);
            Debug.Log("localized fourth: " + in_question);
        }
        Debug.Log("localized question: " + in_question);

        // Only this label gets the localized text; in_question is a local copy, so request1String
        // and the others keep the raw text.
        childrenQuestionLabelArray[in_ChildID].GetComponent<UILabel>().text = in_question;
        childrenObjectArray[in_ChildID].transform.localPosition = in_childPositon.transform.localPosition;
        childrenObjectArray[in_ChildID].SetActive(true);
    }

    /// <summary>
    /// Sets the sprite's width and height in UI units; the callers give each fruit its own size.
    /// </summary>
    private void SetUpSpriteSize(GameObject in_spriteObject, int in_width, int in_height)
    {
        in_spriteObject.GetComponent<UI2DSprite>().width = in_width;
        in_spriteObject.GetComponent<UI2DSprite>().height = in_height;
    }

    /// <summary>
    /// Converts a setup ingredient id to its ToppingType; ids outside 0 to 5 log an error and fall
    /// back to CHERRY.
    /// </summary>
    private ToppingType ReturnToppingTypeAccordingInt(int in_ID)
    {
        ToppingType toReturn = ToppingType.NONE;
        switch (in_ID)
        {
            case 0:
                toReturn = ToppingType.ORANGE;
                break;
            case 1:
                toReturn = ToppingType.KIWI;
                break;
            case 2:
                toReturn = ToppingType.CHERRY;
                break;
            case 3:
                toReturn = ToppingType.MANGO;
                break;
            case 4:
                toReturn = ToppingType.PEACH;
                break;
            case 5:
                toReturn = ToppingType.BLUEBERRY;
                break;
            default:
                Debug.Log("error in return topping type int");
                toReturn = ToppingType.CHERRY;
                break;
        }
        return toReturn;
    }

    /// <summary>
    /// Picks the sprite for a topping type; NONE gives the orange sprite.
    /// </summary>
    private Sprite ReturnToppingSpriteAccordingToppingType(ToppingType in_toppingType)
    {
        Sprite toReturn = orangeSprite;
        switch (in_toppingType)
        {
            case ToppingType.CHERRY:
                toReturn = cherrySprite;
                break;
            case ToppingType.PEACH:
                toReturn = peachSprite;
                break;
            case ToppingType.KIWI:
                toReturn = kiwiSprite;
                break;
            case ToppingType.BLUEBERRY:
                toReturn = blueBerrySprite;
                break;
            case ToppingType.ORANGE:
                toReturn = orangeSprite;
                break;
            case ToppingType.MANGO:
                toReturn = mangoSprite;
                break;
            case ToppingType.NONE:
                toReturn = orangeSprite;
                break;
        }
        return toReturn;
    }

    /// <summary>
    /// Marks button 1, 2 or 3 as active, records its topping as currentActivatedToppingType and
    /// moves the rotating ring under that button at y -550. The slot array is chosen by
    /// totalToppingTypeNumber; a button number above the button count updates the flags and type
    /// but leaves the ring where it was, still shown.
    /// </summary>
    private void SetUpActivatedSymbol(int in_buttonID)
    {
        switch (in_buttonID)
        {
            case 1:
                isActivateTopping1 = true;
                isActivateTopping2 = false;
                isActivateTopping3 = false;

                currentActivatedToppingType = button1ToppingType;
                if (totalToppingTypeNumber == 1)
                {
                    activatedRotatingSprite.transform.localPosition = new Vector3(oneButtonPosition.transform.localPosition.x, -550f, 0);
                }
                else if (totalToppingTypeNumber == 2)
                {
                    activatedRotatingSprite.transform.localPosition = new Vector3(twoButtonPositionArray[0].transform.localPosition.x, -550f, 0);
                }
                else if (totalToppingTypeNumber == 3)
                {
                    activatedRotatingSprite.transform.localPosition = new Vector3(threeButtonPositionArray[0].transform.localPosition.x, -550f, 0);
                }
                break;
            case 2:
                isActivateTopping1 = false;
                isActivateTopping2 = true;
                isActivateTopping3 = false;

                currentActivatedToppingType = button2ToppingType;
                if (totalToppingTypeNumber == 2)
                {
                    activatedRotatingSprite.transform.localPosition = new Vector3(twoButtonPositionArray[1].transform.localPosition.x, -550f, 0);
                }
                else if (totalToppingTypeNumber == 3)
                {
                    activatedRotatingSprite.transform.localPosition = new Vector3(threeButtonPositionArray[1].transform.localPosition.x, -550f, 0);
                }
                break;
            case 3:
                isActivateTopping1 = false;
                isActivateTopping2 = false;
                isActivateTopping3 = true;

                currentActivatedToppingType = button3ToppingType;
                if (totalToppingTypeNumber == 3)
                {
                    activatedRotatingSprite.transform.localPosition = new Vector3(threeButtonPositionArray[2].transform.localPosition.x, -550f, 0);
                }
                break;
            default:
                Debug.Log("error in buttons!!");
                break;
        }

        activatedRotatingSprite.SetActive(true);
    }

    /// <summary>
    /// Clears everything a question leaves behind: totals, cake pieces, active flags and ring, all
    /// six buttons, and the three children with their marks. The loop bound of 3 matches the size
    /// of the child arrays.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        totalTopping1 = 0;
        totalTopping2 = 0;
        totalTopping3 = 0;

        OffAllCake();
        isActivateTopping1 = false;
        isActivateTopping2 = false;
        isActivateTopping3 = false;
        activatedRotatingSprite.SetActive(false);

        orangeButtonObject.SetActive(false);
        kiwiButtonObject.SetActive(false);
        cherryButtonObject.SetActive(false);
        mangoButtonObject.SetActive(false);
        peachButtonObject.SetActive(false);
        blueBerryButtonObject.SetActive(false);

        for (int a = 0; a < 3; a++)
        {
            childrenObjectArray[a].SetActive(false);
            redCrossSpriteObjectArray[a].SetActive(false);
            greenCorretSpriteObjectArray[a].SetActive(false);
        }
    }

    /// <summary>
    /// Keeps the current question but restores its cake: OffAllCake hides and reinitializes
    /// everything, then the saved shape and layout are shown again and their pieces reinitialized.
    /// A question must have been laid out first, since this reads the current cake fields.
    /// </summary>
    private void ResetQuestion()
    {
        totalTopping1 = 0;
        totalTopping2 = 0;
        totalTopping3 = 0;

        OffAllCake();
        currentCakeShapeParent.SetActive(true);
        currentQuestionCakeParent.SetActive(true);
        foreach (GameObject cake in currentQuestionCakePiecesArray)
        {
            cake.GetComponent<PartitionCakeScript>().InitializeGrid();
        }
    }

    /// <summary>
    /// Compares each total with its expected count and marks only children that exist, so with one
    /// child toppings 2 and 3 affect only the overall result. Example with two children and
    /// expected 2, 1, 0: totals 2, 0, 0 give a green tick on slot childIDArray[0], a red cross on
    /// childIDArray[1], no third mark, and isAllCorrect stays false.
    /// </summary>
    private void CheckAnswer()
    {
        bool isTopping1Correct = false;
        bool isTopping2Correct = false;
        bool isTopping3Correct = false;
        bool isAllCorrect = false;

        if (totalTopping1 == answerTopping1)
        {
            isTopping1Correct = true;
            greenCorretSpriteObjectArray[childIDArray[0]].SetActive(true);
        }
        else
        {
            redCrossSpriteObjectArray[childIDArray[0]].SetActive(true);
        }

        if (totalTopping2 == answerTopping2)
        {
            isTopping2Correct = true;
            if (totalChildAmount > 1)
            {
                greenCorretSpriteObjectArray[childIDArray[1]].SetActive(true);
            }
        }
        else if (totalChildAmount > 1)
        {
            redCrossSpriteObjectArray[childIDArray[1]].SetActive(true);
        }

        if (totalTopping3 == answerTopping3)
        {
            isTopping3Correct = true;
            if (totalChildAmount > 2)
            {
                greenCorretSpriteObjectArray[childIDArray[2]].SetActive(true);
            }
        }
        else if (totalChildAmount > 2)
        {
            redCrossSpriteObjectArray[childIDArray[2]].SetActive(true);
        }

        if (isTopping1Correct && isTopping2Correct && isTopping3Correct)
        {
            isAllCorrect = true;
        }
        Debug.Log("user answer 1: " + totalTopping1 + ", answer 2: " + totalTopping2 + ", answer 3: " + totalTopping3);
        Debug.Log("API answer 1: " + answerTopping1 + ", API 2: " + answerTopping2 + ", API 3: " + answerTopping3);

        // Recorded as text such as "2, 0, 0" for the result POST.
        string localUserAnswer = totalTopping1 + ", " + totalTopping2 + ", " + totalTopping3;
        StartCoroutine(StartFeedbackAnimation(isAllCorrect, localUserAnswer));
    }

    /// <summary>
    /// The practice answer passes only if all three totals equal the 2, 0, 0 set by
    /// SetUpDummyQuestion.
    /// </summary>
    private void CheckTutorialAnswer()
    {
        bool isCorrect = false;
        if (totalTopping1 == answerTopping1 && totalTopping2 == answerTopping2 && totalTopping3 == answerTopping3)
        {
            isCorrect = true;
        }
        StartCoroutine(StartTutorialFeedbackAnimation(isCorrect));
    }

    /// <summary>
    /// Shows or hides submit always, but reset only outside tutorial mode, so during practice reset
    /// keeps whatever state it had.
    /// </summary>
    private void OnOffButtons(bool in_isOn)
    {
        if (!isInteractiveTutorial)
        {
            resetButtonObject.SetActive(in_isOn);
        }
        submitButtonObject.SetActive(in_isOn);
    }

    /// <summary>
    /// Hides the active ring and all six topping buttons.
    /// </summary>
    private void OffAllIngredientButtons()
    {
        activatedRotatingSprite.SetActive(false);
        orangeButtonObject.SetActive(false);
        kiwiButtonObject.SetActive(false);
        cherryButtonObject.SetActive(false);
        mangoButtonObject.SetActive(false);
        peachButtonObject.SetActive(false);
        blueBerryButtonObject.SetActive(false);
    }

    /// <summary>
    /// Switches the four tutorial highlight overlays on or off together.
    /// </summary>
    private void OnOffAllInteractiveTutorialObjects(bool in_isOnOff)
    {
        tutorialObjectsScript.submitButtonHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.questionHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.optionHighlightObject.SetActive(in_isOnOff);
        tutorialObjectsScript.extraHighlightObject.SetActive(in_isOnOff);
    }

    #region Feedback and animation related
    /// <summary>
    /// Turns on the highlights and instruction text, waits 0.1 s, then builds the practice
    /// question.
    /// </summary>
    private IEnumerator StartInteractiveTutorialAnimation()
    {
        OnOffAllInteractiveTutorialObjects(true);
        tutorialObjectsScript.SetupTutorialLabelPanel();
        tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
        yield return new WaitForSeconds(0.1f);
        SetUpInteractiveTutorialQuestion();
    }

    /// <summary>
    /// Locks input first. A correct answer turns off the highlights and shows the continue panel,
    /// which leads to OnClickContinueGameButton; a wrong one shows the retry text, rebuilds the
    /// practice question after 1 s and restores the instructions 1 s after that.
    /// </summary>
    private IEnumerator StartTutorialFeedbackAnimation(bool in_isCorrect)
    {
        OnOffButtons(false);
        OffAllIngredientButtons();
        if (in_isCorrect)
        {
            // next question animation
            OnOffAllInteractiveTutorialObjects(false);
            tutorialObjectsScript.SetupContinueGameLabelPanel(tutorialCorrectFeedbackString);
            gameObject.GetComponent<AudioSource>().PlayOneShot(pFeedbackAudio);
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            // text has been highlighted
            tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialWrongFeedbackString);
            gameObject.GetComponent<AudioSource>().PlayOneShot(nFeedbackAudio);
            yield return new WaitForSeconds(1f);
            SetUpInteractiveTutorialQuestion();
            yield return new WaitForSeconds(1f);
            tutorialObjectsScript.OnOffTutorialTextParentWithText(1, tutorialText1);
        }
    }

    /// <summary>
    /// Shows the result of one graded question and records it. Input is locked, the feedback
    /// animation and sounds play for 2 s, the progress bar and score label update, the answer is
    /// appended, and after 0.5 s either the next question starts or the round ends.
    /// </summary>
    private IEnumerator StartFeedbackAnimation(bool in_isCorrect, string in_userAnswer)
    {
        OnOffButtons(false);
        OffAllIngredientButtons();
        feedbackPanel.SetActive(true);

        userAnswer = new AnswerP207();
        userAnswer.answer = in_userAnswer;
        // Takes the id of the question just answered; currentQuestionIndex is advanced only
        // further down.
        userAnswer.question_id = sQuestions.data.questions[currentQuestionIndex].id;

        if (in_isCorrect)
        {
            Debug.Log("correct~~");
            pFeedbackObject.SetActive(true);
            pFeedbackObject.GetComponent<Animator>().enabled = true;
            gameObject.GetComponent<AudioSource>().PlayOneShot(pFeedbackAudio);
            gameObject.GetComponent<AudioSource>().PlayOneShot(childrenHappyAudioArray[Random.Range(0, 3)]);
            yield return new WaitForSeconds(2f);
            pFeedbackObject.GetComponent<Animator>().enabled = false;
            pFeedbackObject.SetActive(false);
            userCorrectCount++;

            userAnswer.correct = 1;
        }
        else
        {
            Debug.Log("wrong!!");
            nFeedbackObject.SetActive(true);
            nFeedbackObject.GetComponent<Animator>().enabled = true;
            gameObject.GetComponent<AudioSource>().PlayOneShot(nFeedbackAudio);
            gameObject.GetComponent<AudioSource>().PlayOneShot(childrenAngryAudioArray[Random.Range(0, 3)]);
            yield return new WaitForSeconds(2f);
            nFeedbackObject.GetComponent<Animator>().enabled = false;
            nFeedbackObject.SetActive(false);

            userAnswer.correct = 0;
        }

        // Progress slots are zero-based, so question 1 updates slot 0.
        progressBarPanel.GetComponent<ProgressBar>().UpdateProgressBar(currentQuestionIndex - 1, in_isCorrect);
        // The score on screen is 1000 per correct answer, for example "3000" after 3 correct; the
        // final score comes from calculateGameResult.
        userScoreLabelObject.GetComponent<UILabel>().text = (userCorrectCount * 1000).ToString();
        userAnswerArray.Add(userAnswer);
        yield return new WaitForSeconds(0.5f);
        // In accuracy mode one wrong answer ends the game right away and clears the correct count,
        // so the result is built as zero correct.
        if (!in_isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
        {
            userCorrectCount = 0;
            StartCoroutine(StartCalculateResult());
        }
        else
        {
            // Advancing before SetUpQuestion lets the index reach 6, which makes SetUpQuestion
            // start the result after question 5.
            currentQuestionIndex++;
            SetUpQuestion();
        }
    }

    /// <summary>
    /// Slides a topping button in: after the delay it jumps to the start point, tweens for 0.5 s to
    /// 20 units right of the target, then for 0.2 s back onto it, an overshoot that settles 0.7 s
    /// after the delay.
    /// </summary>
    private IEnumerator StartButtonEnterScreen(GameObject in_buttonObject, GameObject in_targetPosition, float in_delay)
    {
        yield return new WaitForSeconds(in_delay);
        in_buttonObject.transform.localPosition = initialButtonPosition.transform.localPosition;
        in_buttonObject.SetActive(true);
        Vector3 targetPosition1 = new Vector3(in_targetPosition.transform.localPosition.x + 20, in_targetPosition.transform.localPosition.y, 0);
        TweenPosition.Begin(in_buttonObject, 0.5f, targetPosition1);
        yield return new WaitForSeconds(0.5f);
        TweenPosition.Begin(in_buttonObject, 0.2f, in_targetPosition.transform.localPosition);
    }
    #endregion
    #region Networking
    /// <summary>
    /// Requests the question set for this planet with the difficulty saved under
    /// playerSelectedDiff, or the text "NULL" if none is stored; the response arrives in
    /// ConvertedReturnGETJSON.
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += ConvertedReturnGETJSON;
        StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
    }

    /// <summary>
    /// Deserializes the response into sQuestions, which the rest of the class reads, saves the
    /// player's difficulty through GameSetting, fills the world score when online and a top score
    /// exists, then shows the story card.
    /// </summary>
    void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);
        sQuestions = JsonConvert.DeserializeObject<JsonResponseP207>(jsonStr);

        playerCurrentDifficulty = sQuestions.data.status.difficulty.ToString();
        GameSetting.SetPlanetDiff(planetID, playerCurrentDifficulty); //kind of wierd name for function but whatever
        //continue to StoryPanel -> Gaming Panel

        if (GameSetting.isOnline())
        {
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                worldScoreLabelObject.GetComponent<UILabel>().text = sQuestions.data.planet_top_score[0].score.ToString(); //pass user top score
                resultPanel.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        }
        else
        {
            // Offline play shows "Offline" in place of a world score; StartCalculateResult passes
            // this same label text on to the result page.
            worldScoreLabelObject.GetComponent<UILabel>().text = "Offline";
        }

        //happens at until we get question
        OnStoryPanelAfterGetQuestion();

    }

    /// <summary>
    /// Ends the round: stops the timer and audio, waits 0.2 s, computes the result, posts it and
    /// opens the result page. The question count passed is currentQuestionIndex - 1, which is 5
    /// after a full round, or 2 when a miss in accuracy mode happens on question 3, with
    /// userCorrectCount already zeroed.
    /// </summary>
    IEnumerator StartCalculateResult()
    {
        isGaming = false;
        this.gameObject.GetComponent<AudioSource>().Stop();

        // Uses the player's planet difficulty from the response rather than the last question's
        // level.
        diff = sQuestions.data.status.difficulty.ToString();

        yield return new WaitForSeconds(0.2f);

        Debug.Log("game end and calculating score");
        GameResult gr = new GameResult();
        gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, userCorrectCount, currentQuestionIndex - 1, timeBonus, 60);
        print("gr.userScore : " + gr.userScore);
        //Do POST TO SERVER
        JsonResultP207 jr = new JsonResultP207();
        BadgesP207 badges = new BadgesP207();

        badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        badges.speed = gr.isAcquiredSpeedBadge.ToString();

        jr.score = gr.userScore;
        jr.status = gr.isPassed.ToString();
        jr.difficulty = sQuestions.data.status.difficulty.ToString();
        jr.badges = badges;
        jr.answers = userAnswerArray;

        // The POST runs as a coroutine and its reply is only logged; the result page opens without
        // waiting for it.
        string serializedResult = JsonConvert.SerializeObject(jr);
        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += sr_PostCallBack;
        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));

        resultPanel.SetActive(true);
        gamePanel.SetActive(false);
        generalUIPanel.SetActive(false);
        // The world score text shown in game, which may be "Offline", goes to the result page
        // along with the computed result.
        resultPanel.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, rankNameArr, worldScoreLabelObject.GetComponent<UILabel>().text, sQuestions.data.coin_rewards);
    }

    /// <summary>
    /// Logs the server's reply to the result POST.
    /// </summary>
    void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }

    /// <summary>
    /// Called once the questions are loaded: swaps the loading panel for the game panel, fills the
    /// story text and asks whether to play the practice question.
    /// </summary>
    public void OnStoryPanelAfterGetQuestion()
    {
        loadingPanel.SetActive(false);
        gamePanel.SetActive(true);

        //story text response
        storyLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString(storyTextArray);

        tutorialConfirmationPanel.SetActive(true);
    }
    #endregion
}
