/*
 * Runs one Unity scene of a five-question shape and height puzzle. It fetches questions from a
 * server, offers a tutorial round, animates a spy jumping across three shuffled objects, and posts
 * the results. Start shows the loading state and calls GETQuestion. The request's callback parses
 * the reply and leads into GameSetup, which fills parallel answer lists; the tutorial buttons then
 * start GameRun. GameRun is one long coroutine that reads tap and submit flags set by the public
 * UI handlers and waits on characterFinishMove, which MoveSpy and FallingSpy clear and set. When
 * all questions are done, StartCalculateResult scores the run, posts it and opens the result
 * panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Text;
public class GameManager_DatalienSpy : MonoBehaviour
{


    /// <summary>
    /// Top-level shape of the question reply. Newtonsoft fills these properties from the JSON keys
    /// that share their names.
    /// </summary>
    public class JsonResponseP213
    {
        public string status { get; set; }
        public ResponseDataP213 data { get; set; }
    }

    /// <summary>
    /// Payload read by this scene: status.difficulty, planet.id, the top-score list, at least five
    /// questions, and coin_rewards for the result page.
    /// </summary>
    public class ResponseDataP213
    {
        public ResponsePlanetP213 planet { get; set; }
        public ResponseStatusP213 status { get; set; }
        public List<PlanetTopScoreP213> planet_top_score { get; set; }
        public List<ResponseQuestionsP213> questions { get; set; }
        public ResponseCoinReward coin_rewards { get; set; }
    }

    /// <summary>
    /// Only the score of the first entry is read, and it is shown as the world record.
    /// </summary>
    public class PlanetTopScoreP213
    {
        public string nickname1 { get; set; }
        public string nickname2 { get; set; }
        public string avatar { get; set; }
        public int score { get; set; }
    }

    /// <summary>
    /// One server question. GenerateQuestion copies question_1, question_2, question_shapes,
    /// answer_option_1 and answer_option_2 into the display, alternate display, shape, height and
    /// order lists. GameRun sends id back as question_id.
    /// </summary>
    public class ResponseQuestionsP213
    {
        public int id { get; set; }
        public string question_1 { get; set; }
        public string question_2 { get; set; }
        public string question_shapes { get; set; }
        public string answer_option_1 { get; set; }
        public string answer_option_2 { get; set; }
        public int difficulty { get; set; }
    }

    public class ResponsePlanetP213
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public int question_count { get; set; }
        public BadgeGetP213 badges { get; set; }
    }

    public class SubjectP213
    {
        public string subject_code { get; set; }
        public string name { get; set; }
        public string description { get; set; }
    }

    public class ResponseSubjectsP213
    {
        public string id { get; set; }
        public string code { get; set; }
    }

    /// <summary>
    /// difficulty from this block becomes currentDifficulty and is also sent back in the result.
    /// </summary>
    public class ResponseStatusP213
    {
        public int star { get; set; } 
        public int difficulty { get; set; }
        public int top_score { get; set; }
    }

    public class BadgeGetP213
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
        public string score_mul_base { get; set; }
        public string score_mul_accuracy { get; set; }
        public string score_mul_speed { get; set; }
    }

    /// <summary>
    /// Result body posted after the run. Every value travels as a string, including the badge flags
    /// and the answer list entries.
    /// </summary>
    public class JsonResultP213
    {
        public string score { get; set; }
        public string status { get; set; }
        public string difficulty { get; set; }
        public BadgesP213 badges { get; set; }
        public List<AnswerP213> answers { get; set; }
    }

    /// <summary>
    /// One answer entry. answer holds descriptive text, and correct is "1" or "0".
    /// </summary>
    public class AnswerP213
    {
        public string question_id { get; set; }
        public string answer { get; set; }        public string correct { get; set; }
    }

    public class BadgesP213
    {
        public string speed { get; set; }
        public string accuracy { get; set; }
    }

    const string gameTitle = "Datalien Spy";
    const string gameID = "36";
    /// <summary>
    /// Sent with the question GET and used as the key for GameSetting.SetPlanetDiff. The POST uses
    /// the planet id from the reply instead.
    /// </summary>
    const string planetID = "213";
    /// <summary>
    /// Takes effect only in a debug build. It makes GenerateQuestion build random questions locally
    /// instead of reading the server list.
    /// </summary>
    public bool useDummyQuestion;
    /// <summary>
    /// Set from the server reply before questions are generated. It selects both the question rules
    /// and the phases GameRun plays: 1 or lower gets only the pick, 2 gets only sorting, 3 and 4
    /// get both, and 5 and above get two picks plus sorting.
    /// </summary>
    public int currentDifficulty;
    /// <summary>
    /// When non-empty in a debug build, this value is sent as the requested difficulty in place of
    /// the player's saved choice.
    /// </summary>
    public string overrideDifficulty = string.Empty;
    public string[] listUserRankNames = { "Beginner", "Rookie", "Captain", "Ranger", "Champion" };

    public JsonResponseP213 sQuestions;
    /// <summary>
    /// Parallel lists indexed by currentQuestion - 1: five questions, then the tutorial entry at
    /// index 5. Height answers are 1-based ("1" shortest, "3" longest, "1,3" both). Order answers
    /// are "0" for descending and "1" for ascending. Shapes are either one sprite index or a
    /// three-part comma list.
    /// </summary>
    private List<string> listQuestionDisplay = new List<string>();
    private List<string> listQuestionDisplayAlt = new List<string>();
    private List<string> listQuestionShape = new List<string>();
    private List<string> listAnswerHeight = new List<string>();
    private List<string> listAnswerOrder = new List<string>();
    private List<string> listAnswerShape = new List<string>();
    /// <summary>
    /// Holds answers for real questions only, in question order. It is posted as the answers array.
    /// </summary>
    private List<AnswerP213> listUserAnswer = new List<AnswerP213>();
    /// <summary>
    /// Holds 1 to 5 while a real question runs and 6 during the tutorial round.
    /// </summary>
    private int currentQuestion;
    /// <summary>
    /// Count of correctly answered real questions.
    /// </summary>
    private int playerScore;
    private Direction currentDirection;
    /// <summary>
    /// Index 0 is the label shown for ascending questions and index 1 for descending ones. Every
    /// label in labelCurrentQuestion receives the same question text.
    /// </summary>
    public GameObject[] objectLabelCurrentQuestion;    public UILabel[] labelCurrentQuestion;
    public GameObject objectSubmitButton;
    public float labelCurrentQuestionScaleChangeRate = 1;
    public float labelCurrentQuestionScaleChangePeriod = 0.4f;
    public enum Direction { Ascend, Descend };
    public UI2DSprite spritePlayerCharacter;
    public Sprite spritePlayerCharacterStand;
    public Sprite spritePlayerCharacterJump;
    public Sprite spritePlayerCharacterFall;
    public float spritePlayerCharacterScale = 0.8f;
    public Vector3 characterAscendStartPos;
    public Vector3 characterAscendInitialPos;
    public Vector3 characterDescendStartPos;
    public Vector3 characterDescendInitialPos;
    public float characterMoveSpeed = 300;
    /// <summary>
    /// Handshake between coroutines. MoveSpy and FallingSpy set it false while running and true
    /// when done, and GameRun waits on it between moves.
    /// </summary>
    private bool characterFinishMove = true;
    public float characterFallSpeed = 300;
    public float characterPauseBetweenJumps = 0.15f;
    /// <summary>
    /// The list index is the slot: object i sits at objectHeightsFirstPosition + i *
    /// objectHeightsOtherPositionOffset. Swapping entries moves objects between slots. GameRun
    /// indexes slots 0 to 2 directly and compares each objectHeight against 0 to 2.
    /// </summary>
    public List<ObjectHeight_DatalienSpy> listObjectHeights = new List<ObjectHeight_DatalienSpy>();
    public Vector3 objectHeightsFirstPosition;
    public Vector3 objectHeightsOtherPositionOffset;
    public List<Sprite> listObjectHeightsSpriteShapes = new List<Sprite>();
    public List<Sprite> listObjectHeightsSpriteGuard = new List<Sprite>();
    public float objectHeightLerpRate = 8;
    /// <summary>
    /// Per-slot highlight sprites, changed only through their alpha. Select marks pickable slots in
    /// the pick phase; Selectable and Selected fade against each other in the sorting phase.
    /// </summary>
    public List<UI2DSprite> listObjectHeightsHighlightSelect = new List<UI2DSprite>();
    public List<UI2DSprite> listObjectHeightsHighlightSelected = new List<UI2DSprite>();
    public List<UI2DSprite> listObjectHeightsHighlightSelectable = new List<UI2DSprite>();
    public float objectHeightsHighlightColorLerpRate = 16;
    public List<UI2DSprite> listGuardExclamationMark = new List<UI2DSprite>();
    public float guardExclamationMarkRiseSpeed = 100;
public float guardExclamationMarkOpacityDecreaseRate = 0.8f;
    
    
    public float objectHeightsExitTimeAmount = 2;
    public float objectHeightsExitMoveSpeed = 300;
    public UI2DSprite spriteScreenCover;
    public float spriteScreenCoverOpacityAdjustRate = 1;
    public UILabel labelStoryText;
    private string stringStoryText = "Agent, you'll need to get to the room where the Bad Guy Plans are being kept.";
    /// <summary>
    /// Starts at 120 seconds and loses frame time only while GameRun sits in its pick or sorting
    /// loop, so animations do not count. What remains is passed to calculateGameResult.
    /// </summary>
    private float timeBonus = 120; //2 mins
    private bool isPlayingTutorial;
    /// <summary>
    /// Entry 0 shows during the tutorial pick, 1 during tutorial sorting, 2 after a correct
    /// tutorial round, and 3 after a wrong pick or a failed tutorial round.
    /// </summary>
    public GameObject[] objectTutorialStep;    public AudioSource audioSourceBGM;
    public AudioSource audioSourceSFX;
    public AudioClip clipChoiceRight;
    public AudioClip clipCharacterJump;
    public AudioClip clipCharacterHitObject;
    public AudioClip clipCharacterFall;
    public AudioClip clipCharacterLand;
    public AudioClip clipGuardGrunt;
    public AudioClip clipGuardLaugh;
    public AudioClip clipResultRight;
    public AudioClip clipResultWrong;
    public GameObject panelLoading;
    public GameObject panelTutorial;
    public GameObject panelGeneralUI;
    /// <summary>
    /// Entry 0 is shown after a correct answer and entry 1 after a wrong one.
    /// </summary>
    public ProgressBar panelProgressBar;    public GameObject[] panelFeedback;
    public ResultPageScript panelResult;
    public UILabel labelPlayerScore;
    public UILabel labelWorldRecord;

    /// <summary>
    /// Set by the TapOnHeight handlers and cleared by GameRun when it reads them.
    /// </summary>
    private bool tappedHeight1;
    private bool tappedHeight2;
    private bool tappedHeight3;
    private bool isAnswerSubmitted;

    public void ReturnToArea51()
    {
        SceneManager.LoadScene(panelResult.area51MenuName);
    }

    /// <summary>
    /// Puts the scene into its loading state: loading panel and cover shown, labels, submit button
    /// and guard marks hidden. All three highlight lists are made fully transparent while keeping
    /// their colors. It then requests the questions, and gameplay begins only after the reply
    /// callback.
    /// </summary>
    private void Start()
    {
        panelLoading.SetActive(true);
        panelTutorial.SetActive(false);
        objectSubmitButton.SetActive(false);
        spriteScreenCover.gameObject.SetActive(true);

        for (int i = 0; i < objectLabelCurrentQuestion.Length; i++)
        {
            objectLabelCurrentQuestion[i].SetActive(false);
        }

        for (int i = 0; i < listGuardExclamationMark.Count; i++)
        {
            listGuardExclamationMark[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < labelCurrentQuestion.Length; i++)
        {
            labelCurrentQuestion[i].text = string.Empty;
        }

        for (int i = 0; i < listObjectHeightsHighlightSelectable.Count; i++)
        {
            Color color = listObjectHeightsHighlightSelectable[i].color;
            color.a = 0;
            listObjectHeightsHighlightSelectable[i].color = color;
        }

        for (int i = 0; i < listObjectHeightsHighlightSelected.Count; i++)
        {
            Color color = listObjectHeightsHighlightSelected[i].color;
            color.a = 0;
            listObjectHeightsHighlightSelected[i].color = color;
        }

        for (int i = 0; i < listObjectHeightsHighlightSelect.Count; i++)
        {
            Color color = listObjectHeightsHighlightSelect[i].color;
            color.a = 0;
            listObjectHeightsHighlightSelect[i].color = color;
        }

        GETQuestion();
    }

    /// <summary>
    /// Waits a frame so objects activated in Start are live, then builds the question lists and
    /// swaps the loading panel for the tutorial prompt. It runs only after the reply is parsed,
    /// because GenerateQuestion reads sQuestions and currentDifficulty.
    /// </summary>
    private IEnumerator GameSetup()
    {
        //Wait for frame update to let everything set active
        yield return null;

        labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText);

        GenerateQuestion();
        panelLoading.SetActive(false);
        panelTutorial.SetActive(true);
        audioSourceBGM.Play();
    }

    /// <summary>
    /// Appends entries to the parallel lists, so each call adds another set. GameRun later reads
    /// them by currentQuestion - 1.
    /// </summary>
    private void GenerateQuestion()
    {
        string questionDisplay = string.Empty;
        string answerHeight = string.Empty;
        string answerShape = string.Empty;
        string answerOrder = string.Empty;
        string questionDisplayAlt = string.Empty;
        // Local generation runs only in a debug build with useDummyQuestion set. It follows the
        // per-difficulty question kinds and logs each generated question.
        if (Debug.isDebugBuild && useDummyQuestion)
        {
            Debug.Log("Generating questions for offline use...");
            for (int i = 0; i < 5; i++)
        {
            // answerShape is reset on each pass because difficulties 4 and above build it with +=.
            // answerHeight, answerOrder and the texts keep the previous pass's value wherever a
            // branch does not set them.
            answerShape = string.Empty;

            // Difficulty 1 or lower alternates by index: even i asks for the longest ("3") and odd
            // i for the shortest ("1"). One random shape from 0 to 3 is used for all objects.
            if (currentDifficulty <= 1)
            {
                if (i % 2 == 1)
                {
                    questionDisplay = "Identify the Shortest Object";
                    answerHeight = 1.ToString();
                }
                else
                {
                    questionDisplay = "Identify the Longest Object";
                    answerHeight = 3.ToString();
                }

                answerShape = UnityEngine.Random.Range(0, 4).ToString();
            }

            // Difficulty 2 sets only an order. Because (i + 1) % 2 gives 1, 0, 1, 0, 1, questions
            // alternate ascending and descending starting with ascending. questionDisplay stays
            // empty here, matching GameRun skipping the pick phase for this difficulty.
            if (currentDifficulty == 2)
            {
                int order = (i + 1) % 2;
                answerOrder = order.ToString();

                if (order == 0)
                {
                    questionDisplayAlt = "Arrange the Objects by Descending Order";
                }
                else
                {
                    questionDisplayAlt = "Arrange the Objects by Ascending Order";
                }

                answerShape = UnityEngine.Random.Range(0, 4).ToString();
            }

            // Difficulty 3 picks the height question and the order question independently at
            // random, with one shared shape.
            if (currentDifficulty == 3)
            {
                int height = UnityEngine.Random.Range(0, 2);
                if (height == 0)
                {
                    questionDisplay = "Identify the Shortest Object";
                    answerHeight = 1.ToString();
                }
                else
                {
                    questionDisplay = "Identify the Longest Object";
                    answerHeight = 3.ToString();
                }

                int order = UnityEngine.Random.Range(0, 2);
                answerOrder = order.ToString();

                if (order == 0)
                {
                    questionDisplayAlt = "Arrange the Objects by Descending Order";
                }
                else
                {
                    questionDisplayAlt = "Arrange the Objects by Ascending Order";
                }

                answerShape = UnityEngine.Random.Range(0, 4).ToString();
            }

            if (currentDifficulty == 4)
            {
                int height = UnityEngine.Random.Range(0, 2);
                if (height == 0)
                {
                    questionDisplay = "Identify the Shortest Object";
                    answerHeight = 1.ToString();
                }
                else
                {
                    questionDisplay = "Identify the Longest Object";
                    answerHeight = 3.ToString();
                }

                int order = UnityEngine.Random.Range(0, 2);
                answerOrder = order.ToString();

                if (order == 0)
                {
                    questionDisplayAlt = "Arrange the Objects by Descending Order";
                }
                else
                {
                    questionDisplayAlt = "Arrange the Objects by Ascending Order";
                }

                // Difficulty 4 draws three different shapes from 0 to 3 without replacement and
                // joins them with commas. For example, drawing 2, then 0, then 3 from the pool
                // [0,1,2,3] gives "2,0,3".
                List<int> pool = new List<int>();
                for (int k = 0; k < 4; k++)
                {
                    pool.Add(k);
                }

                for (int k = 0; k < 3; k++)
                {
                    int random = UnityEngine.Random.Range(0, pool.Count);
                    answerShape += pool[random];
                    pool.RemoveAt(random);

                    if (k < 2)
                    {
                        answerShape += ",";
                    }
                }
            }

            // Difficulty 5 and above always asks for both extremes ("1,3") with a random order,
            // and uses three distinct shapes as in difficulty 4.
            if (currentDifficulty >= 5)
            {
                answerHeight = "1,3";
                int order = UnityEngine.Random.Range(0, 2);
                answerOrder = order.ToString();
                questionDisplay = "Identify the Longest and Shortest Object";

                if (order == 0)
                {
                    questionDisplayAlt = "Order Shapes By Descending Order";
                }
                else
                {
                    questionDisplayAlt = "Order Shapes By Ascending Order";
                }

                List<int> pool = new List<int>();
                for (int k = 0; k < 4; k++)
                {
                    pool.Add(k);
                }

                for (int k = 0; k < 3; k++)
                {
                    int random = UnityEngine.Random.Range(0, pool.Count);
                    answerShape += pool[random];
                    pool.RemoveAt(random);

                    if (k < 2)
                    {
                        answerShape += ",";
                    }
                }
            }

            listQuestionDisplay.Add(questionDisplay);
                listQuestionDisplayAlt.Add(questionDisplayAlt);            listAnswerHeight.Add(answerHeight);
            listAnswerOrder.Add(answerOrder);
            listAnswerShape.Add(answerShape);
            Debug.Log((i + 1) + " | " + questionDisplay + "|" + questionDisplayAlt + " | " + answerHeight + " | " + answerOrder + " | " + answerShape);
        }
        }
        else
        {
            Debug.Log("Using online-generated questions...");
            // The online path reads the first five server questions, so the reply must hold at
            // least five entries.
            for (int i = 0; i < 5; i++)
            {
                questionDisplay = sQuestions.data.questions[i].question_1;
                questionDisplayAlt = sQuestions.data.questions[i].question_2;
                answerShape = sQuestions.data.questions[i].question_shapes;
                answerHeight = sQuestions.data.questions[i].answer_option_1;
                answerOrder = sQuestions.data.questions[i].answer_option_2;
                listQuestionDisplay.Add(questionDisplay);
                listQuestionDisplayAlt.Add(questionDisplayAlt);
                listAnswerHeight.Add(answerHeight);
                listAnswerOrder.Add(answerOrder);
                listAnswerShape.Add(answerShape);
                Debug.Log((i + 1) + " | " + questionDisplay + "|" + questionDisplayAlt + " | " + answerHeight + " | " + answerOrder + " | " + answerShape);
            }
        }

        // Index 5 is the fixed tutorial question: shortest object, ascending order.
        listQuestionDisplay.Add("Identify the Shortest Object");
        listQuestionDisplayAlt.Add("Arrange the Objects by Ascending Order");
        listAnswerHeight.Add("1");
        listAnswerOrder.Add("1");
        // The tutorial uses sprite 0 on every object. Difficulties above 3 need a three-part list
        // because NextQuestion splits it and reads one entry per object.
        if (currentDifficulty <= 3)
        {
            listAnswerShape.Add("0");
        }
        else
        {
            listAnswerShape.Add("0,0,0");
        }
    }

    private void Update()
    {
        // The displayed score is the correct-answer count times 1000, so 3 correct shows 3000.
        // This is separate from the score calculateGameResult computes.
        labelPlayerScore.text = (playerScore * 1000).ToString();
    }

    /// <summary>
    /// Prepares the board for currentQuestion: it picks the direction label and the spy's start
    /// point, shuffles objects among the slots, and sets each object's shape sprite and symbol
    /// height. It only reorders listObjectHeights; GameRun places the objects afterwards.
    /// </summary>
    private void NextQuestion()
    {
        for (int i = 0; i < objectLabelCurrentQuestion.Length; i++)
        {
            objectLabelCurrentQuestion[i].SetActive(false);
        }

        // On difficulty 1 only, direction follows the height answer: "3" starts the spy at the top
        // and descends, and "1" ascends. Every other difficulty uses the order answer, where "0"
        // descends and "1" ascends. Any other value leaves both labels hidden and keeps the
        // previous direction and spy position.
        if (currentDifficulty == 1)
        {
            switch (listAnswerHeight[currentQuestion - 1])
            {
                case "3":
                    objectLabelCurrentQuestion[1].SetActive(true);
                    spritePlayerCharacter.transform.localPosition = characterDescendStartPos;
                    currentDirection = Direction.Descend;
                    break;

                case "1":
                    objectLabelCurrentQuestion[0].SetActive(true);
                    spritePlayerCharacter.transform.localPosition = characterAscendStartPos;
                    currentDirection = Direction.Ascend;
                    break;
            }
        }

        else
        {
            switch (listAnswerOrder[currentQuestion - 1])
            {
                case "0":
                    objectLabelCurrentQuestion[1].SetActive(true);
                    spritePlayerCharacter.transform.localPosition = characterDescendStartPos;
                    currentDirection = Direction.Descend;
                    break;

                case "1":
                    objectLabelCurrentQuestion[0].SetActive(true);
                    spritePlayerCharacter.transform.localPosition = characterAscendStartPos;
                    currentDirection = Direction.Ascend;
                    break;
            }
        }

        //Shuffling
        List<ObjectHeight_DatalienSpy> tempList = new List<ObjectHeight_DatalienSpy>();
        // Shuffles by drawing random entries from a copy without replacement, so each object stays
        // in the list exactly once.
        int maxCount = listObjectHeights.Count;
        for (int i = 0; i < maxCount; i++)
        {
            tempList.Add(listObjectHeights[i]);
        }

        listObjectHeights.Clear();
        for (int i = 0; i < maxCount; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, tempList.Count);
            listObjectHeights.Add(tempList[randomIndex]);
            tempList.RemoveAt(randomIndex);
        }

        // At difficulty 3 or lower every object shows the same shape. Above 3, object i takes
        // entry i of the comma list; for example, "2,0,3" gives shapes 2, 0 and 3 to slots 0, 1
        // and 2. Each entry must parse as an index into listObjectHeightsSpriteShapes.
        for (int i = 0; i < listObjectHeights.Count; i++)
        {
            string shapeToShow = string.Empty;
            if (currentDifficulty <= 3)
            {
                shapeToShow = listAnswerShape[currentQuestion - 1];
            }
            else
            {
                string[] shapes = listAnswerShape[currentQuestion - 1].Split(',');
                shapeToShow = shapes[i];
            }

            //Go for shapes
            listObjectHeights[i].spriteRenderer.sprite2D = listObjectHeightsSpriteShapes[int.Parse(shapeToShow)];
            // Shape "1" places the symbol at three quarters of the sprite's height; every other
            // shape centres it at half height.
            switch (shapeToShow)
            {
                default:
                    listObjectHeights[i].spriteSymbol.gameObject.transform.localPosition = new Vector3(0, listObjectHeights[i].spriteRenderer.height * 0.5f, 0);
                    break;
                case "1":
                    listObjectHeights[i].spriteSymbol.gameObject.transform.localPosition = new Vector3(0, listObjectHeights[i].spriteRenderer.height * 0.75f, 0);
                    break;
            }
        }
    }

    /// <summary>
    /// Moves the character in a straight line at characterMoveSpeed * customMultiplier units per
    /// second, then places it exactly on targetPos. GameRun starts one move at a time and waits for
    /// characterFinishMove to turn true before starting the next.
    /// </summary>
    private IEnumerator MoveSpy(Vector3 targetPos, float customMultiplier = 1)
    {
        characterFinishMove = false;
        yield return null;

        // The loop stops once the remaining distance is within 1.5 frames of movement, and the
        // snap below closes the gap. For example, speed 300, multiplier 0.6 and a 1/60 s frame
        // give 3-unit steps and a 4.5-unit stop radius.
        while (Vector3.Distance(spritePlayerCharacter.transform.localPosition, targetPos) > (characterMoveSpeed * Time.deltaTime * 1.5f * customMultiplier))
        {
            Vector3 moveDir = (targetPos - spritePlayerCharacter.transform.localPosition).normalized;
            spritePlayerCharacter.transform.localPosition += moveDir * characterMoveSpeed * Time.deltaTime * customMultiplier;
            yield return null;
        }

        spritePlayerCharacter.transform.localPosition = targetPos;
        characterFinishMove = true;
    }

    /// <summary>
    /// Drops the character straight down at characterFallSpeed until y reaches -530, clamps it
    /// there, then plays the guards' reaction of rising, fading exclamation marks.
    /// characterFinishMove stays false until the marks finish, so GameRun's wait covers both the
    /// fall and the marks.
    /// </summary>
    private IEnumerator FallingSpy()
    {
        characterFinishMove = false;

        audioSourceSFX.PlayOneShot(clipCharacterFall);
        ChangeCharacterSprite(spritePlayerCharacterFall);

        while (spritePlayerCharacter.transform.localPosition.y > -530)
        {
            yield return null;
            spritePlayerCharacter.transform.localPosition -= new Vector3(0, characterFallSpeed * Time.deltaTime);
        }

        ChangeCharacterSprite(spritePlayerCharacterStand);
        Vector3 targetPos = spritePlayerCharacter.transform.localPosition;
        targetPos.y = -530;
        spritePlayerCharacter.transform.localPosition = targetPos;

        audioSourceSFX.PlayOneShot(clipGuardLaugh);
        //Reveal exclamation marks from wings
        for (int i = 0; i < listGuardExclamationMark.Count; i++)
        {
            listGuardExclamationMark[i].gameObject.SetActive(true);
        }

        // Alpha falls from 1 to 0 at guardExclamationMarkOpacityDecreaseRate per second, so the
        // default 0.8 takes about 1.25 seconds. Each mark also rises at
        // guardExclamationMarkRiseSpeed. The color is rebuilt from white every frame, which
        // replaces any tint.
        for(float f = 1; f > 0; f -= Time.deltaTime * guardExclamationMarkOpacityDecreaseRate)
        {
            for (int i = 0; i < listGuardExclamationMark.Count; i++)
            {
                listGuardExclamationMark[i].transform.localPosition += Vector3.up * Time.deltaTime * guardExclamationMarkRiseSpeed;
                Color color = Color.white;
                color.a = f;
                listGuardExclamationMark[i].color = color;
            }

            yield return null;
        }

        for(int i = 0; i < listGuardExclamationMark.Count; i++)
        {
            listGuardExclamationMark[i].gameObject.SetActive(false);
            // Subtracting y + 250 puts each mark at y = -250 whatever height it reached; for
            // example, y = -120 moves down by 130. x and z are unchanged, so the next reveal
            // starts from -250.
            listGuardExclamationMark[i].transform.localPosition += Vector3.down * (listGuardExclamationMark[i].transform.localPosition.y + 250);
        }

        yield return null;
        characterFinishMove = true;
    }

    /// <summary>
    /// Pulses the question labels twice: scale grows for labelCurrentQuestionScaleChangePeriod
    /// seconds, shrinks for the same time, and repeats. With rate 1 and period 0.4, the scale peaks
    /// near 1.4.
    /// </summary>
    private IEnumerator HighlightQuestion()
    {
        //Purpose of this is to grab players' spotlight
        yield return null;
        float scale = 1;
        for (float f = 0; f < labelCurrentQuestionScaleChangePeriod; f += Time.deltaTime)
        {
            scale += Time.deltaTime * labelCurrentQuestionScaleChangeRate;
            foreach (GameObject o in objectLabelCurrentQuestion)
            {
                o.transform.localScale = Vector3.one * scale;
            }

            yield return null;
        }

        for (float f = 0; f < labelCurrentQuestionScaleChangePeriod; f += Time.deltaTime)
        {
            scale -= Time.deltaTime * labelCurrentQuestionScaleChangeRate;
            foreach (GameObject o in objectLabelCurrentQuestion)
            {
                o.transform.localScale = Vector3.one * scale;
            }

            yield return null;
        }

        for (float f = 0; f < labelCurrentQuestionScaleChangePeriod; f += Time.deltaTime)
        {
            scale += Time.deltaTime * labelCurrentQuestionScaleChangeRate;
            foreach (GameObject o in objectLabelCurrentQuestion)
            {
                o.transform.localScale = Vector3.one * scale;
            }

            yield return null;
        }

        for (float f = 0; f < labelCurrentQuestionScaleChangePeriod; f += Time.deltaTime)
        {
            scale -= Time.deltaTime * labelCurrentQuestionScaleChangeRate;
            foreach (GameObject o in objectLabelCurrentQuestion)
            {
                o.transform.localScale = Vector3.one * scale;
            }

            yield return null;
        }

        // Uneven frame times leave the scale slightly off 1 after the pulses, so it is set back
        // exactly.
        foreach (GameObject o in objectLabelCurrentQuestion)
        {
            o.transform.localScale = Vector3.one;
        }
    }

    /// <summary>
    /// Slides every object left for objectHeightsExitTimeAmount seconds; the defaults of 2 s at 300
    /// units per second move about 600 units. It is started without waiting, so it runs during the
    /// feedback and fade. The next question puts the objects back in their slots.
    /// </summary>
    private IEnumerator MoveGuardsLeft()
    {
        yield return null;

        for (float f = 0; f < objectHeightsExitTimeAmount; f += Time.deltaTime)
        {
            foreach (ObjectHeight_DatalienSpy o in listObjectHeights)
            {
                o.transform.localPosition += Vector3.left * Time.deltaTime * objectHeightsExitMoveSpeed;
            }

            yield return null;
        }
    }

    /// <summary>
    /// Swaps the character sprite and resizes the widget to the sprite's rect times
    /// spritePlayerCharacterScale. For example, a 200 x 300 rect at 0.8 gives a 160 x 240 widget.
    /// </summary>
    private void ChangeCharacterSprite(Sprite s)
    {
        spritePlayerCharacter.sprite2D = s;
        spritePlayerCharacter.width = Mathf.RoundToInt(s.rect.width * spritePlayerCharacterScale);
        spritePlayerCharacter.height = Mathf.RoundToInt(s.rect.height * spritePlayerCharacterScale);
    }

    /// <summary>
    /// Runs the session with one loop pass per question. Each pass has a pick phase (skipped on
    /// difficulty 2), a jump to the start point, a sorting phase (difficulty 2 and above, only
    /// after a right pick), then an animated check and feedback. It advances only through the tap
    /// and submit flags and characterFinishMove. After five real questions it starts
    /// StartCalculateResult.
    /// </summary>
    private IEnumerator GameRun()
    {
        //Wait for frame update to let everything set active
        yield return null;
        currentQuestion = 0;
        //Start gameplay
        while (currentQuestion < 5)
        {
            //Next question setup
            currentQuestion++;

            // Forcing currentQuestion to 6 makes the tutorial use the extra entry at index 5.
            // Because 6 would end the while loop, the tutorial-end block resets currentQuestion to
            // 0.
            if (isPlayingTutorial)
            {
                currentQuestion = 6;
            }
            Debug.Log("QUESTION " + currentQuestion);
            NextQuestion();

            for (int i = 0; i < listObjectHeights.Count; i++)
            {
                listObjectHeights[i].transform.localPosition = objectHeightsFirstPosition + (objectHeightsOtherPositionOffset * i);
            }

            ChangeCharacterSprite(spritePlayerCharacterStand);

            // -1 while nothing is selected in sorting; otherwise the slot index 0 to 2 of the
            // first tap.
            int lastTapped = -1;

            bool isIncorrect = false;
            tappedHeight1 = false;
            tappedHeight2 = false;
            tappedHeight3 = false;

            // These local flags make each slot count at most once per pick phase. A repeat tap on
            // the same slot is cleared without effect.
            bool tappedHeight1a = false;
            bool tappedHeight2a = false;
            bool tappedHeight3a = false;
            isAnswerSubmitted = false;
            StartCoroutine(ScreenCoverFadeOut());
            if(isPlayingTutorial)
            {
                objectTutorialStep[0].SetActive(true);
            }

            //Single question part (Height) (Part 1)
            int correctAnswerPart1 = 1;

            // Number of right picks needed: normally 1, and 2 at difficulty 5 and above, where the
            // answer is "1,3". The tutorial keeps 1 because its entry has the single answer "1".
            if (currentDifficulty >= 5 && !isPlayingTutorial)
            {
                correctAnswerPart1 = 2;
            }

            //Start at Highlight
            if (currentDifficulty != 2)
            {
                // On difficulty 2 the pulse, the 1.5 s pause and the slot highlights are skipped,
                // and the pick loop below does not run.
                StartCoroutine(HighlightQuestion());
                for (int i = 0; i < labelCurrentQuestion.Length; i++)
                {
                    labelCurrentQuestion[i].text = GameSetting.GetLocalizedString(listQuestionDisplay[currentQuestion - 1]);
                }

                //Halt on highlight
                for (float f = 0; f < 1.5; f += Time.deltaTime)
                {
                    yield return null;
                }

                //Reveal Highlight Locations
                for (int i = 0; i < listObjectHeightsHighlightSelect.Count; i++)
                {
                    Color color = listObjectHeightsHighlightSelect[i].color;
                    color.a = 0.8f;
                    listObjectHeightsHighlightSelect[i].color = color;
                }
            }

            // Pick loop: each frame it handles at most one new tap per slot. It exits after enough
            // right picks, after a wrong non-tutorial pick, or on Space in a debug build.
            while (currentDifficulty != 2)
            {
                timeBonus -= Time.deltaTime;
                if (tappedHeight1)
                {
                    Debug.Log("Tapped on height 1.");

                    if (!tappedHeight1a)
                    {
                        tappedHeight1a = true;
                        Color color = listObjectHeightsHighlightSelect[0].color;
                        color.a = 0;
                        listObjectHeightsHighlightSelect[0].color = color;

                        string[] heights = listAnswerHeight[currentQuestion - 1].Split(',');
                        foreach (string h in heights)
                        {
                            string h2 = h;
                            // A space after the comma, as in "1, 3", leaves " 3". Only that exact
                            // value is trimmed here.
                            if (h == " 3")
                            {
                                h2 = "3";
                            }

                            Debug.Log(((listObjectHeights[0].objectHeight + 1).ToString()) + " = " + h2 + "?");
                            // objectHeight is 0-based while answers are 1-based, so objectHeight +
                            // 1 is compared as text with each comma-separated answer. With answer
                            // "1,3", tapping the tallest object (height 2) first mismatches "1"
                            // and sets isIncorrect, then matches "3", which clears isIncorrect and
                            // counts the pick.
                            if ((listObjectHeights[0].objectHeight + 1).ToString() == h2)
                            {
                                Debug.Log("True");
                                correctAnswerPart1--;

                                audioSourceSFX.PlayOneShot(clipChoiceRight);
                                isIncorrect = false;
                                break;
                            }
                            else
                            {
                                // In the tutorial a wrong pick does not end the phase. The pick
                                // hint is replaced by the retry hint, and the player can tap
                                // another slot.
                                if(!isPlayingTutorial)
                                {
                                    isIncorrect = true; 
                                }

                                else
                                {
                                    objectTutorialStep[0].SetActive(false);
                                    objectTutorialStep[3].SetActive(true);
                                }
                            }
                        }
                    }

                    tappedHeight1 = false;
                }
                if (tappedHeight2)
                {
                    Debug.Log("Tapped on height 2.");

                    if (!tappedHeight2a)
                    {
                        tappedHeight2a = true;
                        Color color = listObjectHeightsHighlightSelect[1].color;
                        color.a = 0;
                        listObjectHeightsHighlightSelect[1].color = color;

                        string[] heights = listAnswerHeight[currentQuestion - 1].Split(',');
                        foreach (string h in heights)
                        {
                            string h2 = h;
                            if (h == " 3")
                            {
                                h2 = "3";
                            }

                            Debug.Log(((listObjectHeights[1].objectHeight + 1).ToString()) + " = " + h2 + "?");
                            if ((listObjectHeights[1].objectHeight + 1).ToString() == h2)
                            {
                                Debug.Log("True");
                                correctAnswerPart1--;
                                audioSourceSFX.PlayOneShot(clipChoiceRight);
                                isIncorrect = false;
                                break;
                            }
                            else
                            {
                                if (!isPlayingTutorial)
                                {
                                    isIncorrect = true;

                                }

                                else
                                {
                                    objectTutorialStep[0].SetActive(false);
                                    objectTutorialStep[3].SetActive(true);
                                }
                            }
                        }
                    }

                    tappedHeight2 = false;
                }
                if (tappedHeight3)
                {
                    Debug.Log("Tapped on height 3.");

                    if (!tappedHeight3a)
                    {
                        tappedHeight3a = true;
                        Color color = listObjectHeightsHighlightSelect[2].color;
                        color.a = 0;
                        listObjectHeightsHighlightSelect[2].color = color;

                        string[] heights = listAnswerHeight[currentQuestion - 1].Split(',');
                        foreach (string h in heights)
                        {
                            string h2 = h;
                            if (h == " 3")
                            {
                                h2 = "3";
                            }

                            Debug.Log(((listObjectHeights[2].objectHeight + 1).ToString()) + " = " + h2 + "?");
                            if ((listObjectHeights[2].objectHeight + 1).ToString() == h2)
                            {
                                Debug.Log("True");
                                correctAnswerPart1--;
                                audioSourceSFX.PlayOneShot(clipChoiceRight);
                                isIncorrect = false;
                                break;
                            }
                            else
                            {
                                if (!isPlayingTutorial)
                                {
                                    isIncorrect = true;

                                }

                                else
                                {
                                    objectTutorialStep[0].SetActive(false);
                                    objectTutorialStep[3].SetActive(true);
                                }
                            }
                        }
                    }

                    tappedHeight3 = false;
                }

                // A wrong pick leaves the counter above 0, so it ends the phase through the
                // isIncorrect check below rather than here.
                if (correctAnswerPart1 <= 0 || (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space)))
                {
                    break;
                }

                if (isIncorrect)
                {
                    break;
                }

                yield return null;
            }

            if(isPlayingTutorial)
            {
                objectTutorialStep[0].SetActive(false);
                objectTutorialStep[3].SetActive(false);
            }

            //Hide highlights
            foreach (UI2DSprite h in listObjectHeightsHighlightSelect)
            {
                Color color = h.color;
                color.a = 0;
                h.color = color;
            }

            //Play animation: Pad Jump to correct or incorrect location
            ChangeCharacterSprite(spritePlayerCharacterJump);
            // Whether the pick was right or wrong, the spy jumps at 0.6 speed to the start point
            // for its direction. The wait loop holds GameRun until MoveSpy reports arrival.
            switch (currentDirection)
            {
                case Direction.Ascend:
                    objectLabelCurrentQuestion[0].SetActive(true);
                    StartCoroutine(MoveSpy(characterAscendInitialPos, 0.6f));
                    while (!characterFinishMove)
                    {
                        yield return null;
                    }
                    break;
                case Direction.Descend:
                    objectLabelCurrentQuestion[1].SetActive(true);
                    StartCoroutine(MoveSpy(characterDescendInitialPos, 0.6f));
                    while (!characterFinishMove)
                    {
                        yield return null;
                    }
                    break;
            }

            ChangeCharacterSprite(spritePlayerCharacterStand);

            if (isPlayingTutorial)
            {
                objectTutorialStep[1].SetActive(true);
            }

            //Second part of question (Sorting)
            if (!isIncorrect && currentDifficulty >= 2)
            {
                // Sorting setup: the submit button appears, the labels switch to the second
                // question text, and the labels pulse for 1.5 s before input is read.
                objectSubmitButton.SetActive(true);
                for (int i = 0; i < labelCurrentQuestion.Length; i++)
                {
                    labelCurrentQuestion[i].text = GameSetting.GetLocalizedString(listQuestionDisplayAlt[currentQuestion - 1]);
                }

                //First highlight
                StartCoroutine(HighlightQuestion());

                //Halt on highlight
                for (float f = 0; f < 1.5; f += Time.deltaTime)
                {
                    yield return null;
                }
            }

            //Game running
            while (!isIncorrect && currentDifficulty >= 2)
            {
                // Sorting loop. Each frame every object eases toward the slot position of its list
                // index, so swapping two list entries below makes the objects glide into each
                // other's places.
                timeBonus -= Time.deltaTime;
                //Move object tiles orderly
                for (int i = 0; i < listObjectHeights.Count; i++)
                {
                    Vector3 guardTargetPos = objectHeightsFirstPosition + (objectHeightsOtherPositionOffset * i);
                    listObjectHeights[i].transform.localPosition = Vector3.Lerp(listObjectHeights[i].transform.localPosition, guardTargetPos, objectHeightLerpRate * Time.deltaTime);

                    // An object left of its target is mirrored with scale x -1; once it is within
                    // 0.1 units of the target it returns to normal scale.
                    if (listObjectHeights[i].transform.localPosition.x < guardTargetPos.x - 0.1f)
                    {
                        listObjectHeights[i].transform.localScale = new Vector3(-1, 1, 1);
                    }

                    else
                    {
                        listObjectHeights[i].transform.localScale = Vector3.one;
                    }

                    // Guard sprite 1 shows while the object is more than 0.1 units from its slot
                    // on x, and sprite 0 once it has arrived.
                    if (Mathf.Abs(listObjectHeights[i].transform.localPosition.x - guardTargetPos.x) > 0.1f)
                    {
                        listObjectHeights[i].spriteGuard.sprite2D = listObjectHeightsSpriteGuard[1];
                    }

                    else
                    {
                        listObjectHeights[i].spriteGuard.sprite2D = listObjectHeightsSpriteGuard[0];
                    }
                }

                //Move object heights unselected/selected
                if (lastTapped != -1)
                {
                    // With a slot selected, that slot's Selectable highlight fades in and its
                    // Selected highlight fades out, while every other slot gets the reverse. With
                    // nothing selected, all Selectable highlights fade in and all Selected fade
                    // out. Both lists need one entry per slot.
                    for (int i = 0; i < listObjectHeightsHighlightSelectable.Count; i++)
                    {
                        if (lastTapped != i)
                        {
                            Color color = listObjectHeightsHighlightSelectable[i].color;
                            color.a = Mathf.Lerp(color.a, 0, objectHeightsHighlightColorLerpRate * Time.deltaTime);
                            listObjectHeightsHighlightSelectable[i].color = color;

                            color = listObjectHeightsHighlightSelected[i].color;
                            color.a = Mathf.Lerp(color.a, 1, objectHeightsHighlightColorLerpRate * Time.deltaTime);
                            listObjectHeightsHighlightSelected[i].color = color;
                        }

                        else
                        {
                            Color color = listObjectHeightsHighlightSelectable[i].color;
                            color.a = Mathf.Lerp(color.a, 1, objectHeightsHighlightColorLerpRate * Time.deltaTime);
                            listObjectHeightsHighlightSelectable[i].color = color;

                            color = listObjectHeightsHighlightSelected[i].color;
                            color.a = Mathf.Lerp(color.a, 0, objectHeightsHighlightColorLerpRate * Time.deltaTime);
                            listObjectHeightsHighlightSelected[i].color = color;

                        }
                    }
                }

                else
                {
                    for (int i = 0; i < listObjectHeightsHighlightSelectable.Count; i++)
                    {
                        Color color = listObjectHeightsHighlightSelectable[i].color;
                        color.a = Mathf.Lerp(color.a, 1, objectHeightsHighlightColorLerpRate * Time.deltaTime);
                        listObjectHeightsHighlightSelectable[i].color = color;

                        color = listObjectHeightsHighlightSelected[i].color;
                        color.a = Mathf.Lerp(color.a, 0, objectHeightsHighlightColorLerpRate * Time.deltaTime);
                        listObjectHeightsHighlightSelected[i].color = color;
                    }
                }

                if (tappedHeight1)
                {
                    Debug.Log("Tapped on height 1.");

                    tappedHeight1 = false;
                    // The first tap selects a slot. The second tap swaps the objects in the two
                    // slots and clears the selection. Tapping the same slot twice swaps it with
                    // itself, so nothing moves but the grunt still plays.
                    if (lastTapped == -1)
                    {
                        lastTapped = 0;
                    }

                    else
                    {
                        ObjectHeight_DatalienSpy temp = listObjectHeights[0];
                        listObjectHeights[0] = listObjectHeights[lastTapped];
                        listObjectHeights[lastTapped] = temp;
                        lastTapped = -1;

                        audioSourceSFX.PlayOneShot(clipGuardGrunt);
                    }
                }

                if (tappedHeight2)
                {
                    Debug.Log("Tapped on height 2.");

                    tappedHeight2 = false;
                    if (lastTapped == -1)
                    {
                        lastTapped = 1;
                    }

                    else
                    {
                        ObjectHeight_DatalienSpy temp = listObjectHeights[1];
                        listObjectHeights[1] = listObjectHeights[lastTapped];
                        listObjectHeights[lastTapped] = temp;
                        lastTapped = -1;

                        audioSourceSFX.PlayOneShot(clipGuardGrunt);
                    }
                }

                if (tappedHeight3)
                {
                    Debug.Log("Tapped on height 3.");

                    tappedHeight3 = false;
                    if (lastTapped == -1)
                    {
                        lastTapped = 2;
                    }

                    else
                    {
                        ObjectHeight_DatalienSpy temp = listObjectHeights[2];
                        listObjectHeights[2] = listObjectHeights[lastTapped];
                        listObjectHeights[lastTapped] = temp;
                        lastTapped = -1;

                        audioSourceSFX.PlayOneShot(clipGuardGrunt);
                    }
                }

                // In the tutorial, Submit ends sorting only when slots 0, 1 and 2 hold heights 0,
                // 1 and 2, the ascending order the tutorial entry asks for. Otherwise the retry
                // hint shows and sorting continues. Real questions end on any Submit and are
                // judged by the jumps below.
                if (isAnswerSubmitted || (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space)))
                {
                    isAnswerSubmitted = false;
                    if (isPlayingTutorial)
                    {
                        bool b = false;
                        for (int i = 0; i < 3; i++)
                        {
                            if (listObjectHeights[i].objectHeight != i)
                            {
                                objectTutorialStep[1].SetActive(false);
                                objectTutorialStep[3].SetActive(true);
                                b = true;
                            }
                        }

                        if (!b)
                        {
                            break;
                        }
                    }

                    else
                    {
                        Debug.Log("Submitted answer.");
                        break;
                    }
                }

                yield return null;
            }

            if(isPlayingTutorial)
            {
                objectTutorialStep[1].SetActive(false);
                objectTutorialStep[3].SetActive(false);
            }
            objectSubmitButton.SetActive(false);

            //Hide answer signs
            foreach (GameObject o in objectLabelCurrentQuestion)
            {
                o.SetActive(false);
            }

            // Objects are snapped into their slots and unmirrored so the judging jumps line up
            // with fixed positions.
            for (int i = 0; i < listObjectHeights.Count; i++)
            {
                listObjectHeights[i].transform.localPosition = objectHeightsFirstPosition + (objectHeightsOtherPositionOffset * i);
                listObjectHeights[i].transform.localScale = Vector3.one;
            }

            //Hide highlights
            foreach (UI2DSprite h in listObjectHeightsHighlightSelectable)
            {
                Color color = h.color;
                color.a = 0;
                h.color = color;
            }

            foreach (UI2DSprite h in listObjectHeightsHighlightSelected)
            {
                Color color = h.color;
                color.a = 0;
                h.color = color;
            }

            yield return null;

            //Failure detection
            bool isFailure = false;
            int currentStep = -1;
            Vector3 targetPos = Vector3.zero;

            //Player answer input
            AnswerP213 userAnswer = new AnswerP213();
            // The tutorial has no server question, so its id is empty. Otherwise the id comes from
            // the server question at index currentQuestion - 1, the same index GenerateQuestion
            // read.
            userAnswer.question_id = isPlayingTutorial ? string.Empty : sQuestions.data.questions[currentQuestion - 1].id.ToString();
            userAnswer.answer = "Order: ";

            // Sorting is judged only when the pick passed and difficulty is 2 or more. A failed
            // pick, or a difficulty below 2, goes to the single-answer branch.
            if (currentDifficulty >= 2 && !isIncorrect)
            {
                // currentStep holds the height last stood on: -1 for the floor when ascending and
                // 3 for the top when descending. The first object must therefore be height 0 or
                // height 2.
                if (currentDirection == Direction.Descend)
                {
                    currentStep = 3;
                }
                for (int i = 0; i < listObjectHeights.Count; i++)
                {
                    switch (currentDirection)
                    {
                        case Direction.Ascend:
                            ChangeCharacterSprite(spritePlayerCharacterJump);
                            audioSourceSFX.PlayOneShot(clipCharacterJump);

                            // Each ascending step is three moves relative to
                            // characterAscendInitialPos: rise to (100 + 200i, 200i + 200), edge
                            // forward at 0.4 speed, then land at (200(i + 1), 200(i + 1)). For i =
                            // 0 this gives (100, 300), (150, 300), then (200, 200).
                            targetPos = characterAscendInitialPos + new Vector3(100 + (200 * i), 100 + (200 * (i + 1)), 0);
                            StartCoroutine(MoveSpy(targetPos));
                            while (!characterFinishMove)
                            {
                                yield return null;
                            }

                            // An ascending step passes only when the object is exactly one height
                            // above the last, so the only passing order is 0, 1, 2. With order [0,
                            // 2, 1], slot 0 passes (-1 + 1 = 0) and sets currentStep to 0, then
                            // slot 1 fails because 0 + 1 is not 2.
                            if (currentStep + 1 == listObjectHeights[i].objectHeight)
                            {
                                targetPos = characterAscendInitialPos + new Vector3(150 + (200 * i), 100 + (200 * (i + 1)), 0);
                                StartCoroutine(MoveSpy(targetPos, 0.4f));
                                while (!characterFinishMove)
                                {
                                    yield return null;
                                }

                                targetPos = characterAscendInitialPos + new Vector3(200 * (i + 1), 200 * (i + 1), 0);
                                StartCoroutine(MoveSpy(targetPos));
                                while (!characterFinishMove)
                                {
                                    yield return null;
                                }
                                currentStep = listObjectHeights[i].objectHeight;
                            }

                            else
                            {
                                // A wrong object lower than currentStep is still landed on before
                                // the failure. Otherwise the hit sound plays and the spy stays at
                                // the mid-jump point. Either way isFailure ends the walk after
                                // this object.
                                if (currentStep > listObjectHeights[i].objectHeight)
                                {
                                    targetPos = characterAscendInitialPos + new Vector3(150 + (200 * i), 100 + (200 * (i + 1)), 0);
                                    StartCoroutine(MoveSpy(targetPos, 0.4f));
                                    while (!characterFinishMove)
                                    {
                                        yield return null;
                                    }

                                    targetPos = characterAscendInitialPos + new Vector3(200 * (i + 1), 200 * (i + 1), 0);
                                    StartCoroutine(MoveSpy(targetPos));
                                    while (!characterFinishMove)
                                    {
                                        yield return null;
                                    }
                                }

                                else
                                {
                                    audioSourceSFX.PlayOneShot(clipCharacterHitObject);
                                }

                                isFailure = true;
                            }

                            break;

                        case Direction.Descend:
                            ChangeCharacterSprite(spritePlayerCharacterJump);
                            audioSourceSFX.PlayOneShot(clipCharacterJump);

                            // Descending steps use characterDescendInitialPos: (50 + 200i, 100 -
                            // 200i), then (100 + 200i, 100 - 200i) at 0.4 speed, then a landing at
                            // (200(i + 1), -200(i + 1)). For i = 1 this gives (250, -100), (300,
                            // -100), then (400, -400).
                            targetPos = characterDescendInitialPos + new Vector3(50 + (200 * i), 100 - (200 * i), 0);
                            StartCoroutine(MoveSpy(targetPos));
                            while (!characterFinishMove)
                            {
                                yield return null;
                            }

                            // Starting from 3, each object must be exactly one below the last, so
                            // the passing order is 2, 1, 0.
                            if (currentStep - 1 == listObjectHeights[i].objectHeight)
                            {
                                targetPos = characterDescendInitialPos + new Vector3(100 + (200 * i), 100 - (200 * i), 0);
                                StartCoroutine(MoveSpy(targetPos, 0.4f));
                                while (!characterFinishMove)
                                {
                                    yield return null;
                                }

                                targetPos = characterDescendInitialPos + new Vector3(200 * (i + 1), -200 * (i + 1), 0);
                                StartCoroutine(MoveSpy(targetPos));
                                while (!characterFinishMove)
                                {
                                    yield return null;
                                }
                                currentStep = listObjectHeights[i].objectHeight;
                            }

                            else
                            {
                                // A wrong object lower than currentStep is landed on before the
                                // failure. A higher one fails at the mid-jump point, and unlike
                                // ascending, no hit sound plays.
                                if (currentStep > listObjectHeights[i].objectHeight)
                                {
                                    targetPos = characterDescendInitialPos + new Vector3(100 + (200 * i), 100 - (200 * i), 0);
                                    StartCoroutine(MoveSpy(targetPos, 0.4f));
                                    while (!characterFinishMove)
                                    {
                                        yield return null;
                                    }

                                    targetPos = characterDescendInitialPos + new Vector3(200 * (i + 1), -200 * (i + 1), 0);
                                    StartCoroutine(MoveSpy(targetPos));
                                    while (!characterFinishMove)
                                    {
                                        yield return null;
                                    }
                                }
                                isFailure = true;
                            }
                            break;
                    }

                    // A failure pauses briefly and leaves the walk, so FallingSpy drops the spy
                    // from wherever it stopped.
                    if (isFailure)
                    {
                        for (float f = 0; f < characterPauseBetweenJumps; f += Time.deltaTime)
                        {
                            yield return null;
                        }
                        break;
                    }

                    ChangeCharacterSprite(spritePlayerCharacterStand);
                    audioSourceSFX.PlayOneShot(clipCharacterLand);
                    for (float f = 0; f < characterPauseBetweenJumps; f += Time.deltaTime)
                    {
                        yield return null;
                    }
                }
                yield return null;

                if (!isFailure)
                {
                    //Success
                    Debug.Log("Success!");

                    ChangeCharacterSprite(spritePlayerCharacterJump);
                    audioSourceSFX.PlayOneShot(clipCharacterJump);

                    switch (currentDirection)
                    {
                        case Direction.Ascend:

                            // The final jump goes through (700, 900) and (750, 900) to (800, 800)
                            // when ascending, or through (650, -500) and (700, -500) to (800,
                            // -800) when descending, each relative to the matching initial
                            // position.
                            targetPos = characterAscendInitialPos + new Vector3(200 * 3.5f, 200 * 4.5f, 0);
                            StartCoroutine(MoveSpy(targetPos));
                            while (!characterFinishMove)
                            {
                                yield return null;
                            }

                            targetPos = characterAscendInitialPos + new Vector3(200 * 3.75f, 200 * 4.5f, 0);
                            StartCoroutine(MoveSpy(targetPos, 0.4f));
                            while (!characterFinishMove)
                            {
                                yield return null;
                            }

                            targetPos = characterAscendInitialPos + new Vector3(200 * 4f, 200 * 4, 0);
                            StartCoroutine(MoveSpy(targetPos));
                            while (!characterFinishMove)
                            {
                                yield return null;
                            }
                            break;

                        case Direction.Descend:
                            targetPos = characterDescendInitialPos + new Vector3(200 * 3.25f, -200 * 2.5f, 0);
                            StartCoroutine(MoveSpy(targetPos));
                            while (!characterFinishMove)
                            {
                                yield return null;
                            }

                            targetPos = characterDescendInitialPos + new Vector3(200 * 3.5f, -200 * 2.5f, 0);
                            StartCoroutine(MoveSpy(targetPos, 0.4f));
                            while (!characterFinishMove)
                            {
                                yield return null;
                            }

                            targetPos = characterDescendInitialPos + new Vector3(200 * 4f, -200 * 4, 0);
                            StartCoroutine(MoveSpy(targetPos));
                            while (!characterFinishMove)
                            {
                                yield return null;
                            }
                            break;
                    }

                    ChangeCharacterSprite(spritePlayerCharacterStand);
                    audioSourceSFX.PlayOneShot(clipCharacterLand);
                    for (float f = 0; f < characterPauseBetweenJumps; f += Time.deltaTime)
                    {
                        yield return null;
                    }

                    // The exit slide runs during the feedback panel, the progress update and the
                    // screen fade.
                    StartCoroutine(MoveGuardsLeft());
                    audioSourceSFX.PlayOneShot(clipResultRight);

                    panelFeedback[0].SetActive(true);
                    for (float f = 0; f < 1.2f; f += Time.deltaTime)
                    {
                        yield return null;
                    }

                    // Tutorial rounds change neither the progress bar nor playerScore. A real
                    // correct answer marks progress step currentQuestion - 1 as right and adds one
                    // to the count that Update displays.
                    if (!isPlayingTutorial)
                    {
                        panelProgressBar.UpdateProgressBar(currentQuestion - 1, true);
                        playerScore += 1;
                    }

                    for (float f = 0; f < 0.3f; f += Time.deltaTime)
                    {
                        yield return null;
                    }

                    StartCoroutine(ScreenCoverFadeIn());
                    for (float f = 0; f < 1; f += Time.deltaTime)
                    {
                        yield return null;
                    }

                    panelFeedback[0].SetActive(false);
                    // The answer text lists the final object heights in slot order after "Order:
                    // ", for example "Order: 0, 1, 2".
                    for (int i = 0; i < 3; i++)
                    {
                        if (i > 0)
                        {
                            userAnswer.answer += ", ";
                        }

                        userAnswer.answer += listObjectHeights[i].objectHeight;
                    }

                    userAnswer.correct = "1";
                }

                else
                {
                    //Failure

                    Debug.Log("Failure...");

                    // FallingSpy covers both the drop and the guards' marks. Afterwards the
                    // failure panel shows and the progress step is marked wrong.
                    StartCoroutine(FallingSpy());
                    while (!characterFinishMove)
                    {
                        yield return null;
                    }
                    for (float f = 0; f < characterPauseBetweenJumps; f += Time.deltaTime)
                    {
                        yield return null;
                    }

                    audioSourceSFX.PlayOneShot(clipResultWrong);

                    panelFeedback[1].SetActive(true);
                    for (float f = 0; f < 1.2f; f += Time.deltaTime)
                    {
                        yield return null;
                    }

                    panelProgressBar.UpdateProgressBar(currentQuestion - 1, false);

                    for (float f = 0; f < 0.3f; f += Time.deltaTime)
                    {
                        yield return null;
                    }

                    StartCoroutine(ScreenCoverFadeIn());
                    for (float f = 0; f < 1; f += Time.deltaTime)
                    {
                        yield return null;
                    }

                    panelFeedback[1].SetActive(false);
                    for (int i = 0; i < 3; i++)
                    {
                        if (i > 0)
                        {
                            userAnswer.answer += ", ";
                        }

                        userAnswer.answer += listObjectHeights[i].objectHeight;
                    }

                    userAnswer.correct = "0";
                }

                yield return null;
            }

            //Single answer check
            else
            {
                // Single-answer branch, used when the pick was wrong or difficulty is below 2. On
                // a right pick the objects are rearranged into the correct staircase and the spy
                // walks it without checks, so the outcome was already decided by the pick.
                if (!isIncorrect)
                {
                    Debug.Log("Success!");

                    List<ObjectHeight_DatalienSpy> tempHeightList = new List<ObjectHeight_DatalienSpy>();
                    for (int i0 = 0; i0 < listObjectHeights.Count; i0++)
                    {
                        tempHeightList.Add(listObjectHeights[i0]);
                    }
                    listObjectHeights.Clear();

                    // Rebuilds listObjectHeights with the first object of each height, in the
                    // order 0, 1, 2 for ascending or 2, 1, 0 for descending. An object whose
                    // height is outside 0 to 2 is not put back.
                    switch (currentDirection)
                    {
                        case Direction.Ascend:
                            for (int h = 0; h < 3; h++)
                            {
                                foreach (ObjectHeight_DatalienSpy o in tempHeightList)
                                {
                                    if (o.objectHeight == h)
                                    {
                                        listObjectHeights.Add(o);
                                        break;
                                    }
                                }
                            }
                            break;

                        case Direction.Descend:
                            for (int h = 2; h >= 0; h--)
                            {
                                foreach (ObjectHeight_DatalienSpy o in tempHeightList)
                                {
                                    if (o.objectHeight == h)
                                    {
                                        listObjectHeights.Add(o);
                                        break;
                                    }
                                }
                            }
                            break;
                    }

                    audioSourceSFX.PlayOneShot(clipGuardGrunt);
                    // For 0.8 seconds the objects ease toward their new slots at half the usual
                    // lerp rate; the next question snaps them into exact slot positions.
                    for (float time = 0; time < 0.8f; time += Time.deltaTime)
                    {
                        for (int i = 0; i < listObjectHeights.Count; i++)
                        {
                            listObjectHeights[i].transform.localPosition = Vector3.Lerp(listObjectHeights[i].transform.localPosition, objectHeightsFirstPosition + (objectHeightsOtherPositionOffset * i), objectHeightLerpRate * 0.5f * Time.deltaTime);
                        }
                        yield return null;
                    }

                    if (currentDirection == Direction.Descend)
                    {
                        currentStep = 3;
                    }
                    // Uses the same three-move steps as the sorting check, but every step lands
                    // because the order was just made correct.
                    for (int i = 0; i < listObjectHeights.Count; i++)
                    {
                        switch (currentDirection)
                        {
                            case Direction.Ascend:
                                ChangeCharacterSprite(spritePlayerCharacterJump);
                                audioSourceSFX.PlayOneShot(clipCharacterJump);

                                targetPos = characterAscendInitialPos + new Vector3(100 + (200 * i), 100 + (200 * (i + 1)), 0);
                                StartCoroutine(MoveSpy(targetPos));
                                while (!characterFinishMove)
                                {
                                    yield return null;
                                }

                                targetPos = characterAscendInitialPos + new Vector3(150 + (200 * i), 100 + (200 * (i + 1)), 0);
                                StartCoroutine(MoveSpy(targetPos, 0.4f));
                                while (!characterFinishMove)
                                {
                                    yield return null;
                                }

                                targetPos = characterAscendInitialPos + new Vector3(200 * (i + 1), 200 * (i + 1), 0);
                                StartCoroutine(MoveSpy(targetPos));
                                while (!characterFinishMove)
                                {
                                    yield return null;
                                }
                                currentStep = listObjectHeights[i].objectHeight;
                                break;

                            case Direction.Descend:
                                ChangeCharacterSprite(spritePlayerCharacterJump);
                                audioSourceSFX.PlayOneShot(clipCharacterJump);

                                targetPos = characterDescendInitialPos + new Vector3(50 + (200 * i), 100 - (200 * i), 0);
                                StartCoroutine(MoveSpy(targetPos));
                                while (!characterFinishMove)
                                {
                                    yield return null;
                                }

                                targetPos = characterDescendInitialPos + new Vector3(100 + (200 * i), 100 - (200 * i), 0);
                                StartCoroutine(MoveSpy(targetPos, 0.4f));
                                while (!characterFinishMove)
                                {
                                    yield return null;
                                }

                                targetPos = characterDescendInitialPos + new Vector3(200 * (i + 1), -200 * (i + 1), 0);
                                StartCoroutine(MoveSpy(targetPos));
                                while (!characterFinishMove)
                                {
                                    yield return null;
                                }
                                currentStep = listObjectHeights[i].objectHeight;
                                break;
                        }

                            ChangeCharacterSprite(spritePlayerCharacterStand);
                        audioSourceSFX.PlayOneShot(clipCharacterLand);
                        for (float f = 0; f < characterPauseBetweenJumps; f += Time.deltaTime)
                        {
                            yield return null;
                        }

                        }
                        // The final jump uses the same points as the sorting-success path.
                        ChangeCharacterSprite(spritePlayerCharacterJump);
                        audioSourceSFX.PlayOneShot(clipCharacterJump);

                        switch (currentDirection)
                            {
                                    case Direction.Ascend:
                            targetPos = characterAscendInitialPos + new Vector3(200 * 3.5f, 200 * 4.5f, 0);
                            StartCoroutine(MoveSpy(targetPos));
                                        while (!characterFinishMove)
                                        {
                                            yield return null;
                                        }

                                        targetPos = characterAscendInitialPos + new Vector3(200 * 3.75f, 200 * 4.5f, 0);
                            StartCoroutine(MoveSpy(targetPos, 0.4f));
                                        while (!characterFinishMove)
                                        {
                                            yield return null;
                                        }

                                        targetPos = characterAscendInitialPos + new Vector3(200 * 4f, 200 * 4, 0);
                            StartCoroutine(MoveSpy(targetPos));
                                        while (!characterFinishMove)
                                        {
                                            yield return null;
                                        }
                                        break;

                                    case Direction.Descend:
                        targetPos = characterDescendInitialPos + new Vector3(200 * 3.25f, -200 * 2.5f, 0);
                        StartCoroutine(MoveSpy(targetPos));
                                        while (!characterFinishMove)
                                        {
                                            yield return null;
                                        }

                                        targetPos = characterDescendInitialPos + new Vector3(200 * 3.5f, -200 * 2.5f, 0);
                            StartCoroutine(MoveSpy(targetPos, 0.4f));
                                        while (!characterFinishMove)
                                        {
                                            yield return null;
                                        }

                                        targetPos = characterDescendInitialPos + new Vector3(200 * 4f, -200 * 4, 0);
                            StartCoroutine(MoveSpy(targetPos));
                                        while (!characterFinishMove)
                                        {
                                            yield return null;
                                        }
                                        break;
                                }
                        
                            ChangeCharacterSprite(spritePlayerCharacterStand);
                                audioSourceSFX.PlayOneShot(clipCharacterLand);
                                for (float f = 0; f < characterPauseBetweenJumps; f += Time.deltaTime)
                                {
                                    yield return null;
                                }

                    StartCoroutine(MoveGuardsLeft());
                    audioSourceSFX.PlayOneShot(clipResultRight);

                    panelFeedback[0].SetActive(true);
                    for (float f = 0; f < 1.2f; f += Time.deltaTime)
                    {
                        yield return null;
                    }

                    if (!isPlayingTutorial)
                    {
                        panelProgressBar.UpdateProgressBar(currentQuestion - 1, true);
                        playerScore += 1;
                    }

                    for (float f = 0; f < 0.3f; f += Time.deltaTime)
                    {
                        yield return null;
                    }

                    StartCoroutine(ScreenCoverFadeIn());
                    for (float f = 0; f < 1; f += Time.deltaTime)
                    {
                        yield return null;
                    }

                    panelFeedback[0].SetActive(false);

                    // Single-answer results record fixed text instead of an order list.
                    userAnswer.answer = "Correct! Picked right shape.";
                    userAnswer.correct = "1";
                }

                else
                {
                    // A wrong pick plays the same rising, fading exclamation marks as FallingSpy,
                    // but the spy stays at its start point and does not fall.
                    Debug.Log("Failure...");
                    audioSourceSFX.PlayOneShot(clipGuardLaugh);
                    //Reveal exclamation marks from wings

                    for (int i = 0; i < listGuardExclamationMark.Count; i++)
                    {
                        listGuardExclamationMark[i].gameObject.SetActive(true);
                    }

                    for (float f = 1; f > 0; f -= Time.deltaTime * guardExclamationMarkOpacityDecreaseRate)
                    {
                        for (int i = 0; i < listGuardExclamationMark.Count; i++)
                        {
                            listGuardExclamationMark[i].transform.localPosition += Vector3.up * Time.deltaTime * guardExclamationMarkRiseSpeed;
                            Color color = Color.white;
                            color.a = f;
                            listGuardExclamationMark[i].color = color;
                        }

                        yield return null;
                    }

                    for (int i = 0; i < listGuardExclamationMark.Count; i++)
                    {
                        listGuardExclamationMark[i].gameObject.SetActive(false);
                        // Same reset as in FallingSpy: each mark returns to y = -250.
                        listGuardExclamationMark[i].transform.localPosition += Vector3.down * (listGuardExclamationMark[i].transform.localPosition.y + 250);
                    }

                    audioSourceSFX.PlayOneShot(clipResultWrong);

                    panelFeedback[1].SetActive(true);
                    for (float f = 0; f < 1.2f; f += Time.deltaTime)
                    {
                        yield return null;
                    }

                    panelProgressBar.UpdateProgressBar(currentQuestion - 1, false);

                    for (float f = 0; f < 0.3f; f += Time.deltaTime)
                    {
                        yield return null;
                    }

                    StartCoroutine(ScreenCoverFadeIn());
                    for (float f = 0; f < 1; f += Time.deltaTime)
                    {
                        yield return null;
                    }

                    panelFeedback[1].SetActive(false);

                    userAnswer.answer = "Wrong! Picked wrong shape.";
                    userAnswer.correct = "0";
                }
            }

            // A correct tutorial round shows step 2 and ends the tutorial on the next Submit. A
            // wrong round shows step 3 and, after Submit, repeats the tutorial because
            // isPlayingTutorial stays true. Tutorial answers are never added to listUserAnswer.
            if (isPlayingTutorial)//tutorial end point
            {
                if (userAnswer.correct == "1")
                {
                    objectTutorialStep[2].SetActive(true);
                    isAnswerSubmitted = false;
                    // The flag is cleared before the wait so an earlier press cannot satisfy it.
                    // SubmitAnswer is the only handler here that sets it.
                    yield return new WaitUntil(() => isAnswerSubmitted);
                    objectTutorialStep[2].SetActive(false);

                    isPlayingTutorial = false;
                }
                else
                {
                    objectTutorialStep[3].SetActive(true);
                    isAnswerSubmitted = false;
                    yield return new WaitUntil(() => isAnswerSubmitted);
                    objectTutorialStep[3].SetActive(false);
                }
                // Resetting to 0 makes the loop's next increment start at question 1. On a
                // tutorial retry that increment is overwritten with 6 again.
                currentQuestion = 0;
            }
            else
            {
                // One entry per real question, in question order; these become the posted answers
                // list.
                listUserAnswer.Add(userAnswer);
            }
        }

        for (float f = 0; f < 0.5f; f += Time.deltaTime)
        {
            yield return null;
        }

        Debug.Log("Game run ended. Remaining time bonus: " + timeBonus.ToString("f2") + " seconds");

        StartCoroutine(StartCalculateResult());
    }

    /// <summary>
    /// Raises the cover's alpha from 0 to 1 at spriteScreenCoverOpacityAdjustRate per second, so
    /// rate 1 takes about one second. It then sets exactly 1 so the last frame does not leave the
    /// cover slightly transparent.
    /// </summary>
    private IEnumerator ScreenCoverFadeIn()
    {
        StopCoroutine(ScreenCoverFadeOut());
        yield return null;

        spriteScreenCover.gameObject.SetActive(true);
        Color tc = spriteScreenCover.color;
        for (float f = 0; f < 1; f += spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tc.a = f;
            spriteScreenCover.color = tc;
            yield return null;
        }

        tc.a = 1;
        spriteScreenCover.color = tc;
    }

    /// <summary>
    /// Lowers the alpha from 1 to 0 at the same rate, starting from full alpha whatever the current
    /// value, then deactivates the cover so it no longer blocks the view.
    /// </summary>
    private IEnumerator ScreenCoverFadeOut()
    {
        StopCoroutine(ScreenCoverFadeIn());
        yield return null;

        Color tc = spriteScreenCover.color;
        for (float f = 1; f > 0; f -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tc.a = f;
            spriteScreenCover.color = tc;
            yield return null;
        }

        spriteScreenCover.gameObject.SetActive(false);
    }

    /// <summary>
    /// UI handler for slot 0. The three tap handlers only raise a flag; GameRun reads and clears it
    /// in whichever input loop is running, and resets all three at the start of each question.
    /// </summary>
    public void TapOnHeight1()
    {
        tappedHeight1 = true;
    }

    public void TapOnHeight2()
    {
        tappedHeight2 = true;
    }

    public void TapOnHeight3()
    {
        tappedHeight3 = true;
    }

    /// <summary>
    /// Raises the flag that ends sorting and releases the tutorial-end waits. GameRun clears it
    /// before each use.
    /// </summary>
    public void SubmitAnswer()
    {
        isAnswerSubmitted = true;
    }

    /// <summary>
    /// Both tutorial buttons close the panel and start GameRun; they differ only in whether the
    /// first round uses the tutorial entry. Each press starts its own GameRun coroutine.
    /// </summary>
    public void TutorialYes()
    {
        panelTutorial.SetActive(false);
        isPlayingTutorial = true;
        StartCoroutine(GameRun());
    }

    public void TutorialNo()
    {
        panelTutorial.SetActive(false);
        isPlayingTutorial = false;
        StartCoroutine(GameRun());
    }

    #region JSON request manager

    /// <summary>
    /// Requests this planet's questions. ConvertedReturnGETJSON is subscribed to Callback_GET to
    /// receive the reply, so setup starts only from that callback and the loading panel stays up
    /// until then.
    /// </summary>
    public void GETQuestion()
    {
        ServerRequest sr = new ServerRequest();
        sr.Callback_GET += ConvertedReturnGETJSON;
        if (Debug.isDebugBuild && this.overrideDifficulty != string.Empty)
        {
            StartCoroutine(sr.wwwGETQuestion(planetID, overrideDifficulty));
        }
        else
        {
            // Without a debug override, the difficulty comes from the player's saved choice.
            // PlayerPrefs returns "NULL" when no choice was saved.
            StartCoroutine(sr.wwwGETQuestion(planetID, PlayerPrefs.GetString("playerSelectedDiff", "NULL")));
        }
    }

    /// <summary>
    /// Parses the reply and adopts the server's difficulty as currentDifficulty, replacing any
    /// inspector value, then saves it through GameSetting.SetPlanetDiff. It then sets the world
    /// record label and continues into the story text and GameSetup.
    /// </summary>
    void ConvertedReturnGETJSON(string jsonStr)
    {
        print("jsonStr : " + jsonStr);
        sQuestions = JsonConvert.DeserializeObject<JsonResponseP213>(jsonStr);
        currentDifficulty = sQuestions.data.status.difficulty;
        GameSetting.SetPlanetDiff(planetID, currentDifficulty.ToString());

        //Update world record label
        if (GameSetting.isOnline())
        {
            // The first top-score entry is the world record and is also passed to the result page.
            // An empty list leaves both unchanged.
            if (sQuestions.data.planet_top_score.Count != 0)
            {
                labelWorldRecord.text = sQuestions.data.planet_top_score[0].score.ToString();
                panelResult.GetComponent<ResultPageScript>().setWorldScore(sQuestions.data.planet_top_score[0].score.ToString());
            }
        }
        else
        {
            labelWorldRecord.text = "Offline";
        }
        OnStoryPanelAfterGetQuestion();
    }

    /// <summary>
    /// Stops the music, waits 0.2 s, and scores the run. It then posts the result and fills the
    /// result page immediately, without waiting for the POST reply, which sr_PostCallBack only
    /// logs.
    /// </summary>
    IEnumerator StartCalculateResult()
    {
        audioSourceBGM.GetComponent<AudioSource>().Stop();
        string diff = sQuestions.data.status.difficulty.ToString();
        yield return new WaitForSeconds(0.2f);
        GameResult gr = new GameResult();
        // currentQuestion is 5 here, the number of questions asked. playerScore is the count
        // answered correctly, and timeBonus is the seconds left from the input loops.
        gr = GameUtilZap.calculateGameResult(sQuestions.data.planet.id.ToString(), diff, playerScore, currentQuestion, timeBonus, 60);
        print("gr.userScore : " + gr.userScore);

        JsonResultP213 jr = new JsonResultP213();
        BadgesP213 badges = new BadgesP213();
        // Badge flags and the pass status are sent as their ToString text.
        badges.accuracy = gr.isAcquiredAccuracyBadge.ToString();
        badges.speed = gr.isAcquiredSpeedBadge.ToString();
        jr.score = gr.userScore.ToString();
        jr.status = gr.isPassed.ToString();
        jr.difficulty = sQuestions.data.status.difficulty.ToString();
        jr.badges = badges;
        jr.answers = listUserAnswer;

        string serializedResult = JsonConvert.SerializeObject(jr);

        ServerRequest sr = new ServerRequest();
        sr.Callback_POST += sr_PostCallBack;
        // start POST request
        StartCoroutine(sr.wwwPOSTGameResult(sQuestions.data.planet.id.ToString(), serializedResult));
        // The result page is shown and the game UI hidden in the same frame the POST starts.
        panelResult.gameObject.SetActive(true);
        panelGeneralUI.SetActive(false);
        panelResult.GetComponent<ResultPageScript>().setScore(sQuestions.data.planet.id.ToString(), gr.userAccuracy, gr.userScore, gr.rank, gr.isAcquiredSpeedBadge, gr.isAcquiredAccuracyBadge, gr.isPassed, diff, gameTitle, listUserRankNames, labelWorldRecord.text, sQuestions.data.coin_rewards);
    }

    void sr_PostCallBack(string postResult)
    {
        print("postResult : " + postResult);
    }
    #endregion

    /// <summary>
    /// Sets the story text and starts GameSetup, which sets the same text again after its one-frame
    /// wait.
    /// </summary>
    public void OnStoryPanelAfterGetQuestion()
    {
        labelStoryText.text = GameSetting.GetLocalizedString(stringStoryText);
        StartCoroutine(GameSetup());
    }
}
