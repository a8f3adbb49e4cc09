/*
 * Runs a drag-and-match rocket repair minigame in three variants chosen by planetID ("220", "221",
 * "233"), pairing port labels held in list_Questions with thruster labels held in list_Answers.
 * Question_SetUp builds both lists from server or generated data, fills the correct-answer panel,
 * shuffles, places the pooled ports and thrusters, then starts Anim_Start, which crashes the
 * rocket and hands the thrusters out. ThrusterCheck submits once every active port holds a
 * thruster; Anim_Submit judges the matches into bool_QuestionCorrect, and Question_Submit records
 * the answer and moves on. bool_Submitting is the shared lock that blocks input, the hand hint and
 * repeated checks while any of this runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Xml.XPath;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

/// <summary>
/// Question indexing, game status, sound, scoring, NextQuestion and EndGame are not defined here
/// and come from GameManager_ZapZapMath; the overrides below plug this minigame's setup, animation
/// and submission into that flow.
/// </summary>
public class GameManager_P220_AL : GameManager_ZapZapMath
{
    #region JSON
    /// <summary>
    /// Typed wrapper so JsonConvert fills data as ResponseData_P220 and not as the base
    /// ResponseData.
    /// </summary>
    public class JsonResponse_P220 : JsonResponse
    {
        public ResponseData_P220 data { get; set; }

    }

    /// <summary>
    /// questions is the flat list indexed by GetCurrentQuestionIndex in normal mode; all_questions
    /// groups the pool by difficulty for adaptive learning mode.
    /// </summary>
    public class ResponseData_P220 : ResponseData
    {
        public List<ResponseQuestion_P220> questions { get; set; }
        public List<ResponseData_P220_Question> all_questions { get; set; }
    }

    /// <summary>
    /// difficulty stays a string: DeserializeObjectFromJson parses it with int.Parse, while
    /// GetQuestions compares it as text against the manager's level turned into a string.
    /// </summary>
    public class ResponseData_P220_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P220> questions { get; set; }
    }

    /// <summary>
    /// Planet 220 reads question_option_1 as the comma-separated port labels and question_option_2
    /// as the matching comma-separated thruster labels; the other planets use the inherited
    /// question and answer fields.
    /// </summary>
    public class ResponseQuestion_P220 : ResponseQuestion
    {
        public string question_option_1 { get; set; }
        public string question_option_2 { get; set; }
    }
    #endregion

    #region Private Variables
    /// <summary>
    /// Null when no server data arrived; Question_SetUp then sets difficulty "5" and falls back to
    /// GenerateDummyQuestions.
    /// </summary>
    private JsonResponse_P220 questionData;
    /// <summary>
    /// Read by GetCurrentQuestion during the tutorial, when useDummyData is set, and when neither
    /// game mode applies.
    /// </summary>
    private List<ResponseQuestion_P220> dummyQuestionList;

    /// <summary>
    /// Comma-separated port labels for planets 220 and 233, split into list_Questions by
    /// Question_SetUp.
    /// </summary>
    private string question;
    /// <summary>
    /// Comma-separated thruster labels paired by position with question, split into list_Answers by
    /// Question_SetUp.
    /// </summary>
    private string answer;
    /// <summary>
    /// Text level "1" to "5"; it selects the generated question forms, the distractor forms for
    /// planet 233 and the hand hint delay.
    /// </summary>
    private string difficulty;
    /// <summary>
    /// Lock flag. While true, Update keeps the hand hidden, Button_Submit returns at once and
    /// ThrusterCheck starts nothing. OnStart sets it, Anim_Start clears it at its end, and
    /// ThrusterCheckIEnum clears it again when the answer is not complete.
    /// </summary>
    public bool bool_Submitting;
    /// <summary>
    /// Starts true in each Anim_Submit and is cleared by the first wrong pair; Question_Submit
    /// reads it to pick the sound, the score update and the correct-answer panel.
    /// </summary>
    public bool bool_QuestionCorrect;
    /// <summary>
    /// Planet 221 factor pairs such as "3x2", from the server answer or from generated data.
    /// </summary>
    private string[] splitString;
    /// <summary>
    /// Round-robin cursor over the first list_Answers.Count thrusters, used when planet 220
    /// dispenses a new loose thruster; Question_SetUp resets it to 0.
    /// </summary>
    private int answerInt;
    /// <summary>
    /// Seconds of idle time gathered by Update; it resets whenever the player touches, clicks or a
    /// submission is running.
    /// </summary>
    private float handTimer;
    /// <summary>
    /// Idle seconds before the drag hint shows: 5 at difficulty "1", otherwise 10, set at the end
    /// of Question_SetUp.
    /// </summary>
    private float handDuration;
    private TweenPosition rocketTweenPos;
    private TweenPosition astronautTweenPos;
    private TweenPosition worldTweenPos;
    private TweenScale rocketTweenSca;
    private TweenScale worldTweenSca;
    private AudioSource audioSource;
    private Animator rocketAnimator;
    /// <summary>
    /// Scratch labels for the port and its docked thruster while Anim_Submit checks each pair.
    /// </summary>
    private UILabel portUILabel;
    private UILabel thrusterUILabel;
    #endregion
    #region Inspector Variables
    public UILabel q_Label;
    public GameObject world;
    public GameObject rocket;
    public GameObject astronaut;
    public GameObject ports_Parent;
    public GameObject thrusters_Parent;
    public GameObject port;
    public GameObject thruster;
    public GameObject explosions;
    public Animator hand;
    public AudioClip audio_Snap;
    public AudioClip audio_PowerDown;
    public AudioClip audio_PowerUp;
    public AudioClip audio_Boost;
    public AudioClip audio_Attach;

    #region Correct Answer Display
    public CorrectAnswerDisplay correctAnsDisplay;
    /// <summary>
    /// Children 0 and 1 of correctAnsDisplay.animStuff_Parent, cached in OnStart; Question_SetUp
    /// activates one child in each per pair and writes the correct labels into them.
    /// </summary>
    private Transform correctAns_Thruster_Parent;
    private Transform correctAns_Port_Parent;
    /// <summary>
    /// Spread of the correct-answer layout in local units, set by Question_SetUp from the pair
    /// count before positions are computed.
    /// </summary>
    private float correctAns_Width;
    private float correctAns_Height;
    #endregion

    #region Voice Over
    /// <summary>
    /// True while any voice-over coroutine is playing, so the replay buttons cannot stack clips;
    /// OnStart sets it so nothing can be replayed before the intro ends.
    /// </summary>
    private bool isPlayingVO;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;


    #endregion
    /// <summary>
    /// Port labels, one per active port. The list is shuffled in Question_SetUp, so position i no
    /// longer lines up with list_Answers[i].
    /// </summary>
    public List<string> list_Questions = new List<string>();
    /// <summary>
    /// Thruster labels. This list can be longer than list_Questions: planet 221 with a single
    /// factor pair and planet 233 both get two extra distractors.
    /// </summary>
    public List<string> list_Answers = new List<string>();
    /// <summary>
    /// "question,answer" strings for planet 233, recorded before shuffling so Anim_Submit can look
    /// up the expected thruster text for a port label.
    /// </summary>
    private List<string> list_QuestionsAnswers = new List<string>();
    /// <summary>
    /// Six pooled ports created in OnStart; only the first list_Questions.Count are active in a
    /// round.
    /// </summary>
    public List<GameObject> list_Ports = new List<GameObject>();
    /// <summary>
    /// Six pooled thrusters created in OnStart; only the first list_Answers.Count are active.
    /// Docked thrusters are reparented under their port, which the submit checks depend on.
    /// </summary>
    public List<GameObject> list_Thrusters = new List<GameObject>();
    /// <summary>
    /// Energy pulse objects, hidden in OnStart and played by Anim_Submit on a correct answer.
    /// </summary>
    public List<GameObject> list_Pulse = new List<GameObject>();
    /// <summary>
    /// Filled from the children of explosions in OnStart and played one after another in both crash
    /// animations.
    /// </summary>
    private List<GameObject> list_Explosions = new List<GameObject>();

    #endregion
    #region Options
    /// <summary>
    /// Always stores the parsed response. In adaptive learning mode it also builds a map from
    /// difficulty level to the number of questions at that level. Example: groups "1" with 4
    /// questions and "2" with 6 give {1: 4, 2: 6}. A non-numeric difficulty makes int.Parse throw,
    /// and a repeated one makes Dictionary.Add throw.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Parse the JSON answer from the API for the question when the question data is fetched successfully
        questionData = JsonConvert.DeserializeObject<JsonResponse_P220>(jsonString);


        // Implement Adaptive Learning Mode Specific Here
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // AL Work
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // Only an online manager receives the data and totalGameTime; the difficulty
                // counts below are registered either way.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime); // Set up for the Adaptive Learning Manager

            }

            // Mapping of each Difficulty to How Many Questions are in the difficulty
            Dictionary<int, int> difficultyLevels = new Dictionary<int, int>();
            int allQuestionsCount = questionData.data.all_questions.Count;
            for (int i = 0; i < allQuestionsCount; i++)
            {
                difficultyLevels.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(difficultyLevels);
        }
    }

    /// <summary>
    /// Linear search that returns the first group whose difficulty text equals the argument
    /// exactly, or null when there is none; "3" does not match "03".
    /// </summary>
    private List<ResponseQuestion_P220> GetQuestions(string difficulty)
    {
        int allQuestionsCount = questionData.data.all_questions.Count;
        
        for (int i = 0; i < allQuestionsCount; i++)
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
    /// Chooses the question source. The tutorial or useDummyData uses the dummy list. Normal mode
    /// indexes the flat list. Adaptive learning asks the manager for both the level and the index
    /// inside that level's group. Example: level 2, index 3 returns all_questions entry
    /// "2".questions[3].
    /// </summary>
    protected ResponseQuestion_P220 GetCurrentQuestion()
    {
        
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL || useDummyData)
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        else
        {
            
            if (GameSetting.IsNormalGameMode())
            {
                return questionData.data.questions[GetCurrentQuestionIndex()];
            }
            else if (GameSetting.IsAdaptiveLearningMode())
            {
                // Do AL work to grab question
                int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                // Concatenating with "" turns the manager's integer level into the text form
                // stored in difficulty.
                List<ResponseQuestion_P220> questions = GetQuestions("" + difficulty);
                int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                return questions[index];
            }
           
        }
        // Reached only when the game is neither in normal nor in adaptive learning mode.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// One-time scene setup. It caches tweens and components, creates the six port and thruster
    /// clones, and hides pulses and the hand. All of this must finish before Question_SetUp runs,
    /// because that method uses these caches and lists.
    /// </summary>
    protected override void OnStart()
    {


        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        // Starts locked so the hand hint and submit stay off until Anim_Start hands control to the
        // player.
        bool_Submitting = true;
        audioSource = GetComponent<AudioSource>();

        correctAns_Thruster_Parent = correctAnsDisplay.animStuff_Parent.GetChild(0);
        correctAns_Port_Parent = correctAnsDisplay.animStuff_Parent.GetChild(1);

        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        isPlayingVO = true; // To prevent from clicking button replay voice during the intro audio

        // Changes Game To The Planet Selected In Game Menu 
        if (planetID == "220")
        {
            gameTitle = "Rocket Engine";
        }
        else if (planetID == "221")
        {
            gameTitle = "Rocket Factor";
        }
        else if (planetID == "233")
        {
            gameTitle = "Rocket RePair";
        }
        else
        {
            // Any other id becomes null, which then matches none of the planet branches below or
            // in Question_SetUp.
            planetID = null;
        }

        rocketTweenPos = rocket.GetComponent<TweenPosition>(); rocketTweenPos.ResetToBeginning();
        rocketTweenSca = rocket.GetComponent<TweenScale>(); rocketTweenSca.ResetToBeginning();
        rocketAnimator = rocket.transform.GetChild(0).GetComponent<Animator>();

        worldTweenPos = world.GetComponent<TweenPosition>();  worldTweenPos.ResetToBeginning();
        worldTweenSca = world.GetComponent<TweenScale>();
        // Planets 221 and 233 start the world zoom from 0.75 scale; planet 220 keeps the scale set
        // on the tween.
        if (planetID != "220")
        {
            worldTweenSca.from = new Vector3(0.75f, 0.75f, 1);
        }
        worldTweenSca.ResetToBeginning();

        astronautTweenPos = astronaut.GetComponent<TweenPosition>(); astronautTweenPos.ResetToBeginning();
        astronaut.SetActive(false);



        // Sets Up Game Objects
        NGUITools.DestroyChildren(ports_Parent.transform);
        // Both parents are emptied before the loop adds six fresh clones of the port and thruster
        // templates.
        NGUITools.DestroyChildren(thrusters_Parent.transform);
        // The thruster template is configured before cloning so each copy gets a disabled
        // collider, this manager as its gameManager and an empty label.
        thruster.GetComponent<BoxCollider2D>().enabled = false;
        thruster.GetComponent<RocketEnginNear_Thruster_AL>().gameManager = this;
        port.transform.GetChild(0).GetComponent<UILabel>().text = thruster.transform.GetChild(0).GetComponent<UILabel>().text = null;
        port.transform.GetChild(0).GetComponent<TweenColor>().ResetToBeginning();
        thruster.transform.GetChild(0).GetComponent<TweenColor>().ResetToBeginning();

        // Create The Correct Number Of Ports And Their Thrusters
        for (int i = 0; i < 6; i++)
        {
            NGUITools.AddChild(ports_Parent, port);
            NGUITools.AddChild(thrusters_Parent, thruster);

            // These names matter: Anim_Submit treats a thruster whose parent name contains "Port"
            // as docked, and ThrusterCheckIEnum treats a port whose last child name contains
            // "Thruster" as filled.
            ports_Parent.transform.GetChild(i).name = "Port " + i;
            list_Ports.Add(ports_Parent.transform.GetChild(i).gameObject);

            thrusters_Parent.transform.GetChild(i).name = "Thruster " + i;
            list_Thrusters.Add(thrusters_Parent.transform.GetChild(i).gameObject);

            if (planetID == "220")
            {
                // Planet 221 shrinks ports and thrusters to 0.75 to fit up to six pairs; planet
                // 233 keeps the template scale.
                list_Ports[i].transform.localScale = list_Thrusters[i].transform.localScale = Vector3.one;
            }
            else if (planetID == "221")
            {
                list_Ports[i].transform.localScale = list_Thrusters[i].transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            }
        }
        // Kept hidden until Question_SetUp has laid out the round and turns it back on.
        thrusters_Parent.SetActive(false);

        // Sets Up Energy Pulses
        foreach (GameObject Go in list_Pulse)
        {
            Go.SetActive(false);
        }

        // Sets Up Explosions
        foreach (Transform child in explosions.transform)
        {
            // Keeps the child order, which is the order the crash animations play them in.
            list_Explosions.Add(child.gameObject);
        }

        // Sets Up Hand
        hand.gameObject.SetActive(false);
        // Starts the idle count from zero; Update gathers time against handDuration.
        handTimer = 0;
    }

    /// <summary>
    /// In adaptive learning mode, both a new question and a replayed one from the manager go
    /// through InitializeQuestion and so rebuild the whole round.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {

        
    }

    protected override void OnGameReady()
    {
        base.OnGameReady();

        // OnGameReady() is executed when follow actions are completed:
        // - After the game canvas being shown
        // - The question & answers will be displayed
        // - Other resources will be loaded
    }

    /// <summary>
    /// The first question is built when the game starts; later ones come through
    /// RunNextQuestionAnimation.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {



        // Custom code when the game has ended
        // - The "Restart" and "Go Menu" button is showing now (End game panel is appeared)
    }
    /// <summary>
    /// Every new round, tutorial round and replay ends up in Question_SetUp.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Question_SetUp();
    }
    protected override void ProceedToGameTutorial()
    {
       InitializeQuestion();
    }
    protected override void ProceedToPlayingGame()
    {
        // Proceed to playing - Will execute the action defined in OnGameStarted()
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {

    }
    /// <summary>
    /// Normal and tutorial submissions run the same animation and checks; Button_Submit is the path
    /// that also sets bool_Submitting first.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(Anim_Submit());
    }
    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(Anim_Submit());
    }
    /// <summary>
    /// No transition animation is played; the next round is simply rebuilt.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
        
    }
    #endregion
    #region Dummy Question
    /// <summary>
    /// Called by Question_SetUp when no server data exists, after it has set difficulty to "5". It
    /// fills list_Questions and list_Answers directly, clearing them at the start of each of the
    /// five passes, so only the last pass's lists remain.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        Debug.Log("Dummy Question Used");
        dummyQuestionList = new List<ResponseQuestion_P220>();

        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P220 responseQuestion = new ResponseQuestion_P220();
            responseQuestion.id = i.ToString();
            list_Questions.Clear();
            list_Answers.Clear();
            // Each entry pairs a sum with its value, both addends drawn from 1 to 9 (the integer
            // Range excludes its upper bound). Example: 3 and 5 give port "3+5" and thruster "8".
            if (planetID == "220") // ADD/SUB PLANET
            {
                int randomFirstNum;
                int randomSecondNum; 
                for (int x = 0; x < UnityEngine.Random.Range(1, 4); x++)
                {
                    randomFirstNum = UnityEngine.Random.Range(1, 10);
                    randomSecondNum = UnityEngine.Random.Range(1, 10);
                    list_Questions.Add(randomFirstNum.ToString() + "+" + randomSecondNum.ToString());
                    list_Answers.Add((randomFirstNum + randomSecondNum).ToString());
                }
            }
            else if (planetID == "221") // FACTOR PLANET
            {
                // Draws n from 1 to 9, shows it in q_Label and lists every divisor pair as
                // "quotient x divisor". Example: n = 6 gives "6x1,3x2,2x3,1x6"; Question_SetUp
                // later splits each on 'x'.
                splitString = null;
                string fullResponse = null;
                q_Label.text = UnityEngine.Random.Range(1, 10).ToString();
                for (int x = 1; x <= int.Parse(q_Label.text); x++)
                {
                    if (int.Parse(q_Label.text) % x == 0)
                    {
                        if (fullResponse == null)
                        {
                            fullResponse = (int.Parse(q_Label.text) / x).ToString() + "x" + x.ToString();
                        }
                        else
                        {
                            fullResponse += ("," + (int.Parse(q_Label.text) / x).ToString() + "x" + x.ToString());
                        }
                    }
                }
                splitString = fullResponse.Split(',');
            }
            else if (planetID == "233") // ORDER OF OPERATIONS PLANET
            {

                // Port labels are word instructions and thruster labels the matching expressions,
                // with operands from 1 to 4. Difficulties 1 to 3 use one operation, and 4 and 5
                // add "then multiply by" a third operand.
                int randomFirstNum;
                int randomSecondNum;
                int randomThirdNum = 0;
                string result = "0";
                for (int x = 1; x <= UnityEngine.Random.Range(1, 4); x++)
                {
                    randomFirstNum = UnityEngine.Random.Range(1, 5);
                    randomSecondNum = UnityEngine.Random.Range(1, 5);
                    result = (randomFirstNum + " and " + randomSecondNum);
                    if (difficulty == "1" || difficulty == "2" || difficulty == "3")
                    {
                        if (difficulty == "1")
                        {
                            list_Questions.Add("Add " + result);
                            list_Answers.Add(randomFirstNum.ToString() + "+" + randomSecondNum.ToString());
                        }
                        else if (difficulty == "2")
                        {
                            // Subtraction puts the larger number first. Equal numbers bump the
                            // first one so the result stays positive: 3 and 3 become "Remove 4 and
                            // 3" with answer "4-3".
                            if (randomFirstNum >= randomSecondNum)
                            {
                                if (randomFirstNum == randomSecondNum)
                                {
                                    randomFirstNum++;
                                    result = (randomFirstNum + " and " + randomSecondNum);
                                }
                                list_Questions.Add("Remove " + result);
                                list_Answers.Add(randomFirstNum.ToString() + "-" + randomSecondNum.ToString());
                            }
                            else if (randomFirstNum < randomSecondNum)
                            {
                                result = (randomSecondNum + " and " + randomFirstNum);
                                list_Questions.Add("Remove " + result);
                                list_Answers.Add(randomSecondNum.ToString() + "-" + randomFirstNum.ToString());
                            }

                        }
                        else if (difficulty == "3")
                        {

                            list_Questions.Add("Multiply " + result);
                            list_Answers.Add(randomFirstNum.ToString() + "x" + randomSecondNum.ToString());
                        }
                    }
                    else
                    {
                        randomThirdNum = UnityEngine.Random.Range(1, 5);
                        if (difficulty == "4")
                        {
                            list_Questions.Add("Add " + result + " then multiply by " + randomThirdNum.ToString());
                            // Example: 2, 3 and 4 give "Add 2 and 3 then multiply by 4" paired
                            // with "(2+3)x4", which Evaluate turns into 20.
                            list_Answers.Add("(" + randomFirstNum.ToString() + "+" + randomSecondNum.ToString() + ")x" + randomThirdNum.ToString());
                        }
                        else if (difficulty == "5")
                        {
                            list_Questions.Add("Remove 1 and 1 then multiply by 1");
                            list_Answers.Add("(1-1)x1");
                            if (randomFirstNum >= randomSecondNum)
                            {
                                if (randomFirstNum == randomSecondNum)
                                {
                                    randomFirstNum++;
                                    result = (randomFirstNum + " and " + randomSecondNum);
                                }
                                list_Questions.Add("Remove " + result + " then multiply by " + randomThirdNum.ToString());
                                list_Answers.Add("(" + randomFirstNum.ToString() + "-" + randomSecondNum.ToString() + ")x" + randomThirdNum.ToString());
                            }
                            else if (randomFirstNum < randomSecondNum)
                            {
                                result = (randomSecondNum + " and " + randomFirstNum);
                                list_Questions.Add("Remove " + result + " then multiply by " + randomThirdNum.ToString());
                                list_Answers.Add("(" + randomSecondNum.ToString() + "-" + randomFirstNum.ToString() + ")x" + randomThirdNum.ToString());
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion
    /// <summary>
    /// Drives the drag hint. The timer runs only when no submission is in progress and there is no
    /// touch or mouse press. Once it reaches handDuration the hand appears and plays the state "P"
    /// + planetID + "_Drag", for example "P221_Drag" on planet 221. Any input or lock resets it.
    /// </summary>
    private void Update()
    {
        // Hand Animation
        if (!bool_Submitting && Input.touchCount <= 0 && !Input.GetMouseButton(0))
        {
            // The timer stops once the hand is showing, so the animation is not restarted every
            // frame.
            if (!hand.gameObject.activeSelf)
            {
                handTimer += Time.deltaTime;
                if (handTimer >= handDuration)
                {
                    hand.gameObject.SetActive(true);
                    // Plays Hand Animation For The Current Planet
                    hand.Play("P" + planetID + "_Drag");
                }
            }
        }
        else
        {
            handTimer = 0;
            hand.gameObject.SetActive(false);
        }
    }

    #region Run Animations
    /// <summary>
    /// Intro of each round. The world zooms, the rocket flies in and crashes, the thrusters lose
    /// power, and on planets 221 and 233 the astronaut lays the thrusters out below the rocket. At
    /// the end, colliders are enabled and bool_Submitting is cleared. Planet 220 then calls
    /// ThrusterCheck, which dispenses thrusters one at a time.
    /// </summary>
    IEnumerator Anim_Start()
    {
        Debug.Log("Anim Start");
        yield return new WaitForSeconds(0.1f);
        worldTweenSca.PlayForward();
        worldTweenPos.PlayForward();
        // Waiting the length of the scale tween keeps the rocket from flying before the zoom
        // finishes.
        yield return new WaitForSeconds(worldTweenSca.duration);

        if (planetID == "220")
        {
            rocketTweenPos.to = new Vector2(790, 0);
        }
        else if (planetID == "221")
        {
            rocketTweenPos.to = new Vector2(850, 0);
        }
        else if (planetID == "233")
        {
            rocketTweenPos.to = new Vector2(900, 0);
        }

        rocketTweenPos.ResetToBeginning();
        rocketTweenPos.PlayForward();
        // Waiting half the flight places the explosions mid-travel rather than at the rocket's end
        // point.
        yield return new WaitForSeconds(rocketTweenPos.duration / 2);
        #region Rocket Crash Animation
        foreach (GameObject explosion in list_Explosions)
        {
            explosion.SetActive(true);
            // The explosions run in sequence, each shown for twice its own scale tween duration.
            yield return new WaitForSeconds(explosion.GetComponent<TweenScale>().duration * 2);
            explosion.SetActive(false);
        }
        #endregion
        #region Thrusters Fix
        foreach (GameObject Go in list_Thrusters)
        {
            if (Go.activeSelf)
            {
                // Hides each active thruster's label while it fades, so the labels can fade back
                // in with the TweenColor at the end.
                Go.transform.GetChild(0).gameObject.SetActive(false);
                Go.GetComponent<TweenAlpha>().PlayForward();
            }
        }
        audioSource.PlayOneShot(audio_PowerDown);
        // Waits on thruster 0's fade length plus half a second, so all thrusters are expected to
        // share the same fade duration.
        yield return new WaitForSeconds(list_Thrusters[0].GetComponent<TweenAlpha>().duration + 0.5f);
        #endregion
        if (planetID != "220")
        {
            Debug.Log("Astronaut Anim");
            astronaut.transform.localScale = Vector3.one;
            #region Astronaut Moves Thrusters Back In Place
            foreach (GameObject Go in list_Thrusters)
            {
                if (Go.activeSelf)
                {
                    // Resets each active thruster's rotation. The thruster is placed 225 units
                    // below the astronaut's origin, then reparented to the astronaut's inner
                    // child, which keeps that world position, so the thrusters ride along with the
                    // astronaut's animation.
                    Go.GetComponent<TweenRotation>().ResetToBeginning();
                    Go.transform.parent = astronaut.transform;
                    Go.transform.localPosition = new Vector2(0, -225);
                    Go.transform.parent = astronaut.transform.GetChild(0).GetChild(0);
                    Go.GetComponent<UIWidget>().alpha = 1;
                }
            }
            astronaut.SetActive(true);
            astronautTweenPos.PlayForward();
            yield return new WaitForSeconds(astronautTweenPos.duration);

            // Drops one thruster per answer into a grid. Planet 221 uses two rows of three at y
            // -850 and -1100; the others use two rows of two at x ±350. An index with no slot
            // keeps the target its tween already had.
            for (int i = 0; i < list_Answers.Count; i++)
            {
                
                TweenPosition currTweenPos = list_Thrusters[i].GetComponent<TweenPosition>();
                list_Thrusters[i].GetComponent<BoxCollider2D>().enabled = false;
                list_Thrusters[i].SetActive(true);
                // Reparenting keeps the world position, so the local position read next is where
                // the tween starts from.
                list_Thrusters[i].transform.parent = thrusters_Parent.transform;
                currTweenPos.from = list_Thrusters[i].transform.localPosition;
                if (planetID == "221")
                {
                    if (i == 0)
                    {
                        currTweenPos.to = new Vector2(-450, -850);
                    }
                    else if (i == 1)
                    {
                        currTweenPos.to = new Vector2(0, -850);
                    }
                    else if (i == 2)
                    {
                        currTweenPos.to = new Vector2(450, -850);
                    }
                    else if (i == 3)
                    {
                        currTweenPos.to = new Vector2(-450, -1100);
                    }
                    else if (i == 4)
                    {
                        currTweenPos.to = new Vector2(0, -1100);
                    }
                    else if (i == 5)
                    {
                        currTweenPos.to = new Vector2(450, -1100);
                    }
                    
                }
                else
                {
                    if (i == 0)
                    {
                        currTweenPos.to = new Vector2(-350, -750);
                    }
                    else if (i == 1)
                    {
                        currTweenPos.to = new Vector2(350, -750);
                    }
                    else if (i == 2)
                    {
                        currTweenPos.to = new Vector2(-350, -1100);
                    }
                    else if (i == 3)
                    {
                        currTweenPos.to = new Vector2(350, -1100);
                    }
                }
                
                currTweenPos.ResetToBeginning();
                currTweenPos.PlayForward();
                list_Thrusters[i].GetComponent<TweenRotation>().PlayForward();
                yield return new WaitForSeconds(currTweenPos.duration + 0.1f);
                // The settled spot is stored as startPos on the thruster's script.
                list_Thrusters[i].GetComponent<RocketEnginNear_Thruster_AL>().startPos = list_Thrusters[i].transform.localPosition;
            }

            astronaut.transform.localScale = new Vector3(-1, 1, 1);
            astronautTweenPos.PlayReverse();
            yield return new WaitForSeconds(astronautTweenPos.duration);
            astronaut.SetActive(false);
            #endregion
        }

        worldTweenSca.PlayReverse();
        worldTweenPos.PlayReverse();
        yield return new WaitForSeconds(worldTweenPos.duration);

        // Planet 220 thrusters are parked at local x -2000; ThrusterCheckIEnum later brings them
        // in one by one with the astronaut.
        foreach (GameObject Go in list_Thrusters)
        {
            if (planetID == "220")
            {
                Go.transform.localPosition = new Vector2(-2000, 0);
            }
            Go.GetComponent<BoxCollider2D>().enabled = true;
            Go.transform.GetChild(0).gameObject.SetActive(true);
            Go.transform.GetChild(0).GetComponent<TweenColor>().PlayForward();
        }
        foreach (GameObject Go in list_Ports)
        {
            Go.GetComponent<BoxCollider2D>().enabled = true;
            Go.transform.GetChild(0).GetComponent<TweenColor>().PlayForward();
        }
        // All labels share the timing of the template port's TweenColor, so one wait covers every
        // fade-in.
        yield return new WaitForSeconds(port.transform.GetChild(0).GetComponent<TweenColor>().duration);


        // The player may act only from here on.
        bool_Submitting = false;
        if (planetID == "220")
        {
            ThrusterCheck();
        }
        
    }
    /// <summary>
    /// Judges the placed pairs. It first assumes success, reverses the label colors and zooms out.
    /// Docked thrusters slide 95 units right to snap in, and loose thrusters fade out. Each active
    /// port is then checked against the thruster that is its last child. The rocket boosts away or
    /// explodes, and Question_Submit follows.
    /// </summary>
    IEnumerator Anim_Submit()
    {
        bool_QuestionCorrect = true;
        foreach (GameObject Go in list_Thrusters)
        {
            Go.transform.GetChild(0).GetComponent<TweenColor>().PlayReverse();
        }
        foreach (GameObject Go in list_Ports)
        {
            Go.transform.GetChild(0).GetComponent<TweenColor>().PlayReverse();
        }
        yield return new WaitForSeconds(port.transform.GetChild(0).GetComponent<TweenColor>().duration);

        worldTweenSca.PlayForward();
        worldTweenPos.PlayForward();
        yield return new WaitForSeconds(worldTweenSca.duration);

        audioSource.PlayOneShot(audio_PowerUp);
        foreach (GameObject thruster in list_Thrusters)
        {
            // Docking reparents a thruster under its port clone, so the parent name holding "Port"
            // marks it as placed.
            if (thruster.transform.parent.name.Contains("Port"))
            {
                TweenPosition tweenPos = thruster.GetComponent<TweenPosition>();
                tweenPos.from = thruster.transform.localPosition;
                tweenPos.to = new Vector2(thruster.transform.localPosition.x + 95, thruster.transform.localPosition.y);
                tweenPos.ResetToBeginning();
                tweenPos.PlayForward();
                audioSource.PlayOneShot(audio_Snap);
            }
            else if (thruster.transform.parent.gameObject == thrusters_Parent)
            {

                thruster.GetComponent<TweenAlpha>().ResetToBeginning();
                thruster.GetComponent<TweenAlpha>().PlayForward();
            }
        }

        // Waits on thruster 0's position tween plus one second, which also covers the snap slides
        // started above.
        yield return new WaitForSeconds(list_Thrusters[0].GetComponent<TweenPosition>().duration + 1);

        foreach (GameObject port in list_Ports)
        {
            if (port.activeSelf)
            {
                portUILabel = port.transform.GetChild(0).GetComponent<UILabel>();
                // The port's own label is child 0, while the docked thruster is the port's last
                // child, with its label as that thruster's child 0.
                thrusterUILabel = port.transform.GetChild(port.transform.childCount - 1).transform.GetChild(0).GetComponent<UILabel>();

                // Planet 220 compares values, so "3+5" against "8" passes because both give 8.
                // Planet 221 multiplies thruster and port and compares with the number in q_Label:
                // with 6, port "3" and thruster "2" evaluate "2*3" = 6.
                if ((planetID == "220" && Evaluate(thrusterUILabel.text) != Evaluate(portUILabel.text)) || (planetID == "221" && Evaluate(thrusterUILabel.text + "*" + portUILabel.text) != int.Parse(q_Label.text)))
                {
                    Debug.Log("Wrong Match Found!");
                    bool_QuestionCorrect = false;
                    break;
                }
                else if (planetID == "233")
                {
                    // Planet 233 compares text. The port label finds its recorded pair and the
                    // thruster text must equal the stored expression exactly. Both sides were
                    // built after localization, so the texts line up. This break leaves only the
                    // inner loop.
                    foreach (string secondQuestion in list_QuestionsAnswers)
                    {
                        string[] Strings = secondQuestion.Split(',');
                        if (portUILabel.text == Strings[0] && thrusterUILabel.text != Strings[1])
                        {
                            Debug.Log("Wrong Match Found!");
                            bool_QuestionCorrect = false;
                            break;
                        }
                    }
                }
                
            }

        }

        if (bool_QuestionCorrect)
        {
            audioSource.PlayOneShot(audio_Boost);
            rocketTweenPos.from = rocket.transform.localPosition;
            // Flies from the rocket's current spot to x 3000, well past the visible area.
            rocketTweenPos.to = new Vector2(3000, 0);
            rocketTweenPos.ResetToBeginning();
            rocketTweenPos.PlayForward();
            rocket.GetComponent<TweenScale>().PlayForward();

            foreach (GameObject go in list_Pulse)
            {
                go.SetActive(true);
                go.GetComponent<TweenScale>().ResetToBeginning();
                go.GetComponent<TweenScale>().PlayForward();
                go.GetComponent<TweenAlpha>().ResetToBeginning();
                go.GetComponent<TweenAlpha>().PlayForward();
            }
        }
        else
        {
            // Plays the failure state, then repeats the crash explosions in sequence, followed by
            // a one-second pause.
            rocketAnimator.Play("Rocket_Failed");
            foreach (GameObject explosion in list_Explosions)
            {
                explosion.SetActive(true);
                yield return new WaitForSeconds(explosion.GetComponent<TweenScale>().duration * 2);
                explosion.SetActive(false);
            }
            yield return new WaitForSeconds(1);

        }


        // Runs as a separate coroutine, so Anim_Submit ends here while recording and moving on
        // continue.
        StartCoroutine(Question_Submit());
    }

    /// <summary>
    /// Waits half a second, plays the intro voice-over and waits its returned length plus 0.2
    /// seconds before freeing the replay buttons and chaining into RunQuestionAudio.
    /// </summary>
    IEnumerator RunIntroAudio()
    {
     
        yield return new WaitForSeconds(0.5f);
        gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
        float voiceOverDuration = gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
        
       
        yield return new WaitForSeconds(voiceOverDuration + 0.2f);
        
        isPlayingVO = false;
        StartCoroutine(RunQuestionAudio());
    }
    

    /// <summary>
    /// Ignored while any voice-over is marked as playing.
    /// </summary>
    public void OnClickQuestionAudio()
    {
      
        if (!isPlayingVO)
        {
            StartCoroutine(RunQuestionAudio());
        }
        
    }

    public void OnClickQuestionAudio2()
    {
      
        if (!isPlayingVO)
        {
            StartCoroutine(RunQuestionAudio2());
        }

    }

    /// <summary>
    /// Marks voice-over as playing for the clip's returned length plus 0.2 seconds, so replay taps
    /// during it are dropped.
    /// </summary>
    IEnumerator RunQuestionAudio()
    {

        isPlayingVO = true;
        gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10");
        float voiceOverDuration = gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10");
        
        yield return new WaitForSeconds(voiceOverDuration + 0.2f);

        isPlayingVO = false;

    }

    IEnumerator RunQuestionAudio2()
    {

        isPlayingVO = true;
        gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal");
        float voiceOverDuration = gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal");
        
        yield return new WaitForSeconds(voiceOverDuration + 0.2f);

        isPlayingVO = false;

    }


    /// <summary>
    /// Public entry used at the end of Anim_Start for planet 220; it does nothing while locked.
    /// </summary>
    public void ThrusterCheck()
    {

        if (!bool_Submitting)
        {
            StartCoroutine(ThrusterCheckIEnum());
        }
    }
    /// <summary>
    /// Takes the lock and freezes dragging, then checks whether every active port's last child is a
    /// thruster. If so, it goes straight to Anim_Submit with the lock still held. Otherwise planet
    /// 220 tidies its loose thrusters, dragging is re-enabled, the ready callback and intro audio
    /// run, and the lock is released.
    /// </summary>
    IEnumerator ThrusterCheckIEnum()
    {
        if (!bool_Submitting)
        {
            bool allReady = true;
            bool_Submitting = true;
            foreach (GameObject Go in list_Thrusters)
            {
                Go.GetComponent<BoxCollider2D>().enabled = false;
            }
            foreach (GameObject Go in list_Thrusters)
            {
                // Records where each thruster stands now so the tweens below start from the
                // current spot and not from an earlier one.
                Go.GetComponent<TweenPosition>().from = Go.transform.localPosition;
            }
            foreach (GameObject port in list_Ports)
            {
                if (port.activeSelf)
                {
                    // An empty port's last child is one of its own children and not a clone named
                    // "Thruster i", so one empty active port blocks submission.
                    if (!port.transform.GetChild(port.transform.childCount - 1).name.Contains("Thruster"))
                    {
                        allReady = false;
                        break;
                    }
                }
            }
            if (allReady)
            {
                StartCoroutine(Anim_Submit());
            }
            else
            {
                if (planetID == "220")
                {
                    // There are six pooled thrusters, and the ones beyond list_Answers.Count sit
                    // hidden under thrusters_Parent. What is left here is the number still loose under
                    // thrusters_Parent. For example, with 3 answers, childCount 3 - (6 - 3) = 0
                    // means every answer thruster is either docked or with the astronaut.
                    int noOfActiveChild = thrusters_Parent.transform.childCount - (6 - list_Answers.Count);
                    // Keeps at most one loose thruster on screen. With more than one loose, or one
                    // loose when the round has a single question, the astronaut flies in 225 units
                    // above the last loose thruster, turns it, carries it out and parks it under
                    // the rocket.
                    if (noOfActiveChild > 1 || list_Questions.Count == 1 && noOfActiveChild == 1) // Push The Extra Thruster Back Into The Astronaut
                    {
                        Debug.Log("Removing extra thruster");
                        GameObject lastChild = thrusters_Parent.transform.GetChild(thrusters_Parent.transform.childCount - 1).gameObject;
                        Vector2 lastChildPos = lastChild.transform.localPosition;
                        astronautTweenPos.to = new Vector2(lastChildPos.x, lastChildPos.y + 225);
                        astronautTweenPos.from = new Vector2(-2000, astronautTweenPos.to.y);
                        astronaut.transform.localScale = new Vector3(1, 1, 1);
                        astronaut.SetActive(true);
                        astronautTweenPos.PlayForward();
                        yield return new WaitForSeconds(astronautTweenPos.duration);

                        lastChild.GetComponent<TweenRotation>().from = lastChild.transform.localEulerAngles;
                        lastChild.GetComponent<TweenRotation>().ResetToBeginning();
                        lastChild.GetComponent<TweenRotation>().PlayForward();
                        yield return new WaitForSeconds(lastChild.GetComponent<TweenRotation>().duration);
                        lastChild.transform.parent = astronaut.transform;

                        astronaut.transform.localScale = new Vector3(-1, 1, 1);
                        astronautTweenPos.PlayReverse();
                        yield return new WaitForSeconds(astronautTweenPos.duration);
                        astronaut.SetActive(false);
                        astronaut.transform.localScale = Vector3.one;
                        // Moving it under the rocket drops it from the thrusters_Parent count, so
                        // the recount below sees one fewer loose thruster.
                        lastChild.transform.parent = rocket.transform;

                    }

                    noOfActiveChild = thrusters_Parent.transform.childCount - (6 - list_Answers.Count);

                    // With none loose, a new one is brought in. The scan starts at answerInt and
                    // wraps within the answer thrusters, skipping hidden ones and ones already
                    // under a port. Example: with 3 answers and answerInt 2, thruster 2 is tried
                    // and answerInt wraps to 0. The loop leaves through the break once one is
                    // dispensed.
                    if (noOfActiveChild == 0)
                    {
                        Debug.Log("Dispensing new thruster");
                        while (noOfActiveChild == 0) // Loop Run Until Grab A New Thruster
                        {
                            
                            GameObject go = list_Thrusters[answerInt];
                            answerInt++;
                            if (answerInt >= list_Answers.Count)
                            {
                                answerInt = 0;
                            }
                            if (go.activeSelf && !go.transform.parent.name.Contains("Port"))
                            {
                                TweenRotation tweenRot = go.GetComponent<TweenRotation>();
                                TweenPosition tweenPos = go.GetComponent<TweenPosition>();
                                astronaut.transform.localScale = Vector3.one;
                                tweenRot.ResetToBeginning();
                                go.transform.parent = astronaut.transform;
                                go.transform.localPosition = new Vector2(0, -225);
                                go.transform.parent = astronaut.transform.GetChild(0).GetChild(0);
                                go.GetComponent<UIWidget>().alpha = 1;
                                // The astronaut enters at y -575, and the thruster is dropped a
                                // further 225 units down at x 0, matching the offset it is carried
                                // at.
                                astronautTweenPos.from = new Vector2(-2000, -575);
                                astronautTweenPos.to = new Vector2(0, -575);
                                astronaut.SetActive(true);
                                astronautTweenPos.PlayForward();
                                yield return new WaitForSeconds(astronautTweenPos.duration);

                                go.transform.parent = thrusters_Parent.transform;
                                tweenPos.from = go.transform.localPosition;
                                tweenPos.to = new Vector2(0, astronautTweenPos.to.y - 225);
                                tweenPos.PlayForward();
                                tweenRot.PlayForward();
                                // Marks the dispensed thruster with cannotReturn on its script.
                                go.GetComponent<RocketEnginNear_Thruster_AL>().cannotReturn = true;
                                yield return new WaitForSeconds(tweenPos.duration);

                                astronaut.transform.localScale = new Vector3(-1, 1, 1);
                                astronautTweenPos.PlayReverse();
                                yield return new WaitForSeconds(astronautTweenPos.duration);
                                astronaut.SetActive(false);
                                break;
                            }

                        }
                    }
                }

                foreach (GameObject Go in list_Thrusters)
                {
                    Go.GetComponent<BoxCollider2D>().enabled = true;
                }

                if (GameSetting.IsAdaptiveLearningMode())
                {
                    // Tells the adaptive learning manager the round is now answerable; it is
                    // reached only when the answer was not complete.
                    AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
                }

                // Each check that does not end in submission restarts the intro voice-over chain.
                StartCoroutine(RunIntroAudio());

                bool_Submitting = false;
            }
        }
    }
    #endregion
    #region Click Functions
    /// <summary>
    /// Turns a displayed math string into a number with the XPath number() function. Example:
    /// "(3+2)x4" becomes "(3 + 2) * 4" and returns 20; "8÷2" becomes "8  div  2", which is 4.
    /// Errors thrown during evaluation are logged and return 0.
    /// </summary>
    public static double Evaluate(string expression)
    {
        if (expression.Contains("x"))
        {
            expression = expression.Replace("x", "*");
        }
        if (expression.Contains("X"))
        {
            expression = expression.Replace("X", "*");
        }
        if (expression.Contains("÷"))
        {
            expression = expression.Replace("÷", "/");
        }
        // A one-element document gives a navigator whose Evaluate runs XPath arithmetic on plain
        // numbers.
        XPathDocument loDoc = new XPathDocument(new StringReader("<r/>"));
        XPathNavigator loNav = loDoc.CreateNavigator();
        string lsExpression = expression;
        // Surrounds +, - and * with spaces so each operator is its own token in the XPath
        // expression.
        lsExpression = new Regex(@"([\+\-\*])").Replace(lsExpression, " ${1} ");
        // XPath has no / or % operators for arithmetic and uses div and mod instead.
        lsExpression = lsExpression.Replace("/", " div ").Replace("%", " mod ");
        try
        {
            return (double)loNav.Evaluate("number(" + lsExpression + ")");
        }
        catch
        {
            Debug.Log("Evaluation Failed");
            return 0;
        }
    }

    /// <summary>
    /// Manual submit button; it is ignored while locked and otherwise takes the lock and runs the
    /// same judging as an automatic submit.
    /// </summary>
    public void Button_Submit()
    {
        if (bool_Submitting)
        {
            return;
        }
        bool_Submitting = true;
        StartCoroutine(Anim_Submit());
        
    }
    #endregion
    #region Logic
    /// <summary>
    /// Builds one round. It resets the rocket, gets the difficulty, fills and pads the label lists,
    /// fills the correct-answer panel from the unshuffled pairs, then shuffles, places ports and
    /// thrusters and starts Anim_Start. The panel must be filled before the shuffle, because only
    /// then do list_Questions[i] and list_Answers[i] belong together.
    /// </summary>
    private void Question_SetUp()
    {
        Debug.Log("Setting Up Question");

        answerInt = 0;
        // Puts the rocket off-screen at x -2500 and makes that the start of its fly-in tween.
        rocket.transform.localPosition = rocketTweenPos.from = new Vector2(-2500, 0);
        rocketTweenSca.ResetToBeginning();
        rocketAnimator.Play("Null");
        if (questionData != null)
        {
            // Any loaded data takes its level from the adaptive learning manager; without data the
            // level is "5", which the generated planet 233 questions then use.
            difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
        }
        else
        {
            difficulty = "5";
        }

        #region Dummy Question
        list_Questions.Clear();
        list_Answers.Clear();
        if (questionData == null)
        {
            
            // Reads the difficulty set just above and writes straight into the cleared lists.
            GenerateDummyQuestions();
        }
        else
        { 
        #endregion
            if (planetID == "220")
            {
                question = GetCurrentQuestion().question_option_1;
                answer = GetCurrentQuestion().question_option_2;
            }
            else if (planetID == "221")
            {
                q_Label.GetComponent<UILabel>().text = GetCurrentQuestion().question;
                splitString = GetCurrentQuestion().answer.Split(',');
            }
            else if (planetID == "233")
            {
                question = GetCurrentQuestion().question;
                answer = GetCurrentQuestion().answer;
            }
            Debug.Log("Question Int: " + GetCurrentQuestionIndex());
        }
        // Splits on commas into parallel lists. Example: question "3+5,2+2" and answer "8,4" give
        // ports "3+5", "2+2" and thrusters "8", "4".
        if ((planetID == "220" || planetID == "233") && questionData != null)
        {
            foreach (string i in question.Split(','))
            {
                list_Questions.Add(i);
            }
            foreach (string i in answer.Split(','))
            {
                list_Answers.Add(i);
            }
        }

        if (planetID == "221")
        {
            foreach (string i in splitString)
            {
                // "3x2" splits into port "3" and thruster "2"; Anim_Submit checks that their
                // product equals the number in q_Label.
                string[] nString = i.Split('x');
                list_Answers.Add(nString[1]);
                list_Questions.Add(nString[0]);
            }
            // A single factor pair gets two distractor thrusters from answer - 10 up to answer +
            // 10. Negatives and repeats are redrawn, and the second distractor is drawn around the
            // first one. Example: answer "3" draws its first distractor from -7 to 13.
            if (list_Answers.Count == 1)
            {
                for (int j = 0; j < 2;)
                {
                    bool valueExisted = false;
                    string newAnswer = UnityEngine.Random.Range(int.Parse(list_Answers[j]) - 10, int.Parse(list_Answers[j]) + 11).ToString();
                    foreach (string i in list_Answers)
                    {
                        if (newAnswer == i || int.Parse(newAnswer) < 0)
                        {
                            valueExisted = true;
                            break;
                        }
                    }

                    if (!valueExisted)
                    {
                        list_Answers.Add(newAnswer);
                        j++;
                    }
                }
            }
        }
        else if (planetID == "233")
        {
            for (int i = 0; i < list_Questions.Count; i++)
            {
                // Swaps the English words for localized ones before the pairs are recorded, so the
                // port labels and list_QuestionsAnswers hold the same text.
                if (list_Questions[i].Contains("Add"))
                {
                    list_Questions[i] = list_Questions[i].Replace("Add", GameSetting.GetLocalizedString("Add"));
                }
                else if (list_Questions[i].Contains("Remove"))
                {
                    list_Questions[i] = list_Questions[i].Replace("Remove", GameSetting.GetLocalizedString("Remove"));
                }
                else if (list_Questions[i].Contains("Multiply"))
                {
                    list_Questions[i] = list_Questions[i].Replace("Multiply", GameSetting.GetLocalizedString("Multiply"));
                }

                if (list_Questions[i].Contains("and"))
                {
                    list_Questions[i] = list_Questions[i].Replace("and", GameSetting.GetLocalizedString("and"));
                }
                else if (list_Questions[i].Contains("from"))
                {
                    list_Questions[i] = list_Questions[i].Replace("from", GameSetting.GetLocalizedString("from"));
                }

                if (list_Questions[i].Contains("then multiply by"))
                {
                    list_Questions[i] = list_Questions[i].Replace("then multiply by", GameSetting.GetLocalizedString("then multiply by"));
                }

                // Recorded in unshuffled order, so each entry holds a question and its true
                // answer.
                list_QuestionsAnswers.Add(list_Questions[i] + ',' + list_Answers[i]);
            }
            // Adds exactly two distractor expressions in the same form as the current difficulty,
            // with operands from 1 to 8, and redraws any that equal an existing thruster label.
            for (int j = 0; j < 2;)
            {
                bool valueExisted = false;
                string newAnswer = string.Empty;
                if (difficulty == "1")
                {
                    newAnswer = UnityEngine.Random.Range(1, 9).ToString() + "+" + UnityEngine.Random.Range(1, 9).ToString();
                }
                else if (difficulty == "2")
                {
                    newAnswer = UnityEngine.Random.Range(1, 9).ToString() + "-" + UnityEngine.Random.Range(1, 9).ToString();
                }
                else if (difficulty == "3")
                {
                    newAnswer = UnityEngine.Random.Range(1, 9).ToString() + "x" + UnityEngine.Random.Range(1, 9).ToString();
                }
                else if (difficulty == "4")
                {
                    newAnswer = "(" + UnityEngine.Random.Range(1, 9).ToString() + "+" + UnityEngine.Random.Range(1, 9).ToString() + ")x" + UnityEngine.Random.Range(1, 9).ToString();
                }
                else if (difficulty == "5")
                {
                    newAnswer = "(" + UnityEngine.Random.Range(1, 9).ToString() + "-" + UnityEngine.Random.Range(1, 9).ToString() + ")x" + UnityEngine.Random.Range(1, 9).ToString();
                }


                foreach (string i in list_Answers)
                {
                    if (newAnswer == i)
                    {
                        valueExisted = true;
                        break;
                    }
                }

                if (!valueExisted)
                {
                    list_Answers.Add(newAnswer);
                    j++;
                }
            }
        }
        // Every slot is hidden first, so a round with fewer pairs leaves no labels from the round
        // before.
        foreach (Transform transform in correctAns_Port_Parent)
        {
            transform.gameObject.SetActive(false);
        }
        foreach (Transform transform in correctAns_Thruster_Parent)
        {
            transform.gameObject.SetActive(false);
        }
        // Lays the pairs along a line. The width is 350 for more than three pairs and 0 otherwise,
        // giving a vertical column; the height is 120 for two pairs and 230 otherwise. Example
        // with three pairs: width 0 and height 230 give y = -115, 0 and 115.
        if (planetID != "221")
        {
            if (list_Questions.Count > 3)
            {
                correctAns_Width = 350;
            }
            else
            {
                correctAns_Width = 0;
            }

            if (list_Questions.Count == 2)
            {
                correctAns_Height = 120;
            }
            else
            {
                correctAns_Height = 230;
            }

            for (int i = 0; i < list_Questions.Count; i++)
            {
                Transform port = correctAns_Port_Parent.GetChild(i);
                Transform thruster = correctAns_Thruster_Parent.GetChild(i);
                port.gameObject.SetActive(true);
                port.GetChild(0).GetComponent<UILabel>().text = list_Questions[i];
                port.localPosition = new Vector2(-correctAns_Width / 2 + correctAns_Width / (list_Questions.Count-1) * i, -correctAns_Height / 2 + correctAns_Height / (list_Questions.Count-1) * i);
                thruster.gameObject.SetActive(true);
                thruster.GetChild(0).GetComponent<UILabel>().text = list_Answers[i];
                // A single pair would divide by zero in the spacing, so it is placed at the center
                // instead.
                if (list_Questions.Count == 1)
                {
                    thruster.localPosition = port.localPosition = Vector2.zero;
                }
                else if (list_Questions.Count-1 > 0)
                {
                    thruster.localPosition = port.localPosition = new Vector2(-correctAns_Width / 2 + correctAns_Width / (list_Questions.Count - 1) * i, -correctAns_Height / 2 + correctAns_Height / (list_Questions.Count - 1) * i);
                }
                else
                {
                    thruster.localPosition = port.localPosition = new Vector2(-correctAns_Width / 2 + correctAns_Width / (list_Questions.Count - 1) * i, 0);
                }
                
            }
        }
        else
        {
            // Planet 221 uses a two-column grid. There is one row for up to two pairs, two rows
            // for three or four, and three rows for more. Columns sit at x -175 and 175, and rows
            // run down from +height/2. Example with five pairs: three rows at y 115, 0 and -115,
            // with the fifth pair in row 3, column 1.
            int x = 2;
            int height = 0;
            correctAns_Width = 350;
            if (list_Questions.Count < 5)
            {
                if (list_Questions.Count < 3)
                {
                    height = 1;
                }
                else
                {
                    height = 2;
                }
                correctAns_Height = 120;
            }
            else
            {
                height = 3;
                correctAns_Height = 230;
            }
            for (int i = 0; i < height; i++)
            {
                for (int j = 0; j < x; j++)
                {
                    int index = j + (i * x);

                    if (index < list_Questions.Count)
                    {
                        Transform port = correctAns_Port_Parent.GetChild(index);
                        Transform thruster = correctAns_Thruster_Parent.GetChild(index);
                        port.gameObject.SetActive(true);
                        port.GetChild(0).GetComponent<UILabel>().text = list_Questions[index];
                        thruster.gameObject.SetActive(true);
                        thruster.GetChild(0).GetComponent<UILabel>().text = list_Answers[index];
                        if (list_Questions.Count == 1)
                        {
                            thruster.localPosition = port.localPosition = Vector2.zero;
                        }
                        else if (height - 1 > 0)
                        {
                            thruster.localPosition = port.localPosition = new Vector2(-correctAns_Width / 2 + correctAns_Width * j, correctAns_Height / 2 - correctAns_Height / (height - 1) * i);
                        }
                        else
                        {
                            thruster.localPosition = port.localPosition = new Vector2(-correctAns_Width / 2 + correctAns_Width * j, 0);
                        }

                    }
                }
            }
        }

        #region Shuffle
        // Forward Fisher-Yates shuffle of each list on its own, so a port and the thruster at the
        // same index are no longer a pair; that is why matching is judged by value.
        for (int i = 0; i < list_Questions.Count; i++)
        {
            string tempStart = list_Questions[i];
            int randomIndex = UnityEngine.Random.Range(i, list_Questions.Count);
            list_Questions[i] = list_Questions[randomIndex];
            list_Questions[randomIndex] = tempStart;
        }
        for (int i = 0; i < list_Answers.Count; i++)
        {
            string tempStart = list_Answers[i];
            int randomIndex = UnityEngine.Random.Range(i, list_Answers.Count);
            list_Answers[i] = list_Answers[randomIndex];
            list_Answers[randomIndex] = tempStart;
        }
        #endregion
        #region Chooses Ports
        // Turns every pooled port off, then turns on and labels one per question in index order.
        foreach (GameObject Go in list_Ports)
        {
            Go.SetActive(false);
        }
        for (int i = 0; i < list_Questions.Count; i++)
        {
            GameObject Go = list_Ports[i];
            Go.SetActive(true);
            Go.transform.GetChild(0).GetComponent<UILabel>().text = list_Questions[i];
            // Fixed slots per planet: up to three for 220, two for 233, and for 221 a five-slot
            // fan for odd counts and a six-slot fan for even counts.
            if (planetID == "220")
            {
                if (i == 0)
                {
                    Go.transform.localPosition = new Vector2(-405, 350);
                }
                else if (i == 1)
                {
                    Go.transform.localPosition = new Vector2(-505, 0);
                }
                else if (i == 2)
                {
                    Go.transform.localPosition = new Vector2(-405, -350);
                }
            }
            else if (planetID == "221")
            {
                if (list_Questions.Count % 2 > 0)
                {
                    if (i == 0)
                    {
                        Go.transform.localPosition = new Vector2(-600, 0);
                    }
                    else if (i == 1)
                    {
                        Go.transform.localPosition = new Vector2(-465, 275);
                    }
                    else if (i == 2)
                    {
                        Go.transform.localPosition = new Vector2(-465, -275);
                    }
                    else if (i == 3)
                    {
                        Go.transform.localPosition = new Vector2(-330, 550);
                    }
                    else if (i == 4)
                    {
                        Go.transform.localPosition = new Vector2(-330, -550);
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        Go.transform.localPosition = new Vector2(-600, 115);
                    }
                    else if (i == 1)
                    {
                        Go.transform.localPosition = new Vector2(-600, -115);
                    }
                    else if (i == 2)
                    {
                        Go.transform.localPosition = new Vector2(-465, 345);
                    }
                    else if (i == 3)
                    {
                        Go.transform.localPosition = new Vector2(-465, -345);
                    }
                    else if (i == 4)
                    {
                        Go.transform.localPosition = new Vector2(-330, 575);
                    }
                    else if (i == 5)
                    {
                        Go.transform.localPosition = new Vector2(-330, -575);
                    }
                }
            }
            else if (planetID == "233")
            {
                if (i == 0)
                {
                    Go.transform.localPosition = new Vector2(-500, 250);
                }
                else if (i == 1)
                {
                    Go.transform.localPosition = new Vector2(-500, -250);
                }
            }
        }
        #endregion
        #region Setting Up Thrusters
        // Every pooled thruster is hidden and returned to thrusters_Parent, which also undocks any
        // left under a port. On planets 221 and 233 they then move to the rocket with their fade
        // reset and turned off.
        foreach (GameObject Go in list_Thrusters)
        {
            Go.SetActive(false);
            Go.transform.parent = thrusters_Parent.transform;
            if (planetID != "220")
            {
                Go.transform.parent = rocket.transform;
                Go.GetComponent<TweenAlpha>().enabled = false;
                Go.GetComponent<TweenAlpha>().ResetToBeginning();
            }
        }
        // Activates one thruster per answer on the rocket, labels it and disables its collider
        // until Anim_Start finishes. A thruster with a matching port index is drawn attached
        // beside that port; any extra is parked at x -3000.
        for (int i = 0; i < list_Answers.Count; i++)
        {
            Transform thruster = list_Thrusters[i].transform;
            thruster.gameObject.SetActive(true);
            thruster.parent = rocket.transform;
            if (planetID == "220")
            {
                thruster.transform.localScale = Vector3.one;
            }
            else if (planetID == "221")
            {
                thruster.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            }
            thruster.localEulerAngles = Vector3.zero;
            thruster.GetChild(0).GetComponent<UILabel>().text = list_Answers[i];
            thruster.GetComponent<BoxCollider2D>().isTrigger = true;
            thruster.GetComponent<BoxCollider2D>().enabled = false;
            thruster.GetComponent<UIDragObject>().dragMovement = Vector2.one;
            thruster.GetComponent<TweenAlpha>().ResetToBeginning();
            if (i < list_Questions.Count)
            {
                if (planetID == "220")
                {
                    // Places the thruster against the port's left edge. Example: a port at x -405,
                    // 200 wide, with a 150-wide thruster gives -405 - 100 - 75 + 45 = -535.
                    thruster.localPosition = new Vector2(list_Ports[i].transform.localPosition.x - list_Ports[i].GetComponent<UIWidget>().width / 2 - thruster.GetComponent<UIWidget>().width / 2 + 45, list_Ports[i].transform.localPosition.y);
                }
                else if (planetID == "221")
                {
                    thruster.localPosition = new Vector2(list_Ports[i].transform.localPosition.x - list_Ports[i].GetComponent<UIWidget>().width / 2 - thruster.GetComponent<UIWidget>().width / 2 + 160, list_Ports[i].transform.localPosition.y);
                }
                else if (planetID == "233")
                {
                    thruster.localPosition = new Vector2(list_Ports[i].transform.localPosition.x - list_Ports[i].GetComponent<UIWidget>().width / 2 - thruster.GetComponent<UIWidget>().width / 2 + 50, list_Ports[i].transform.localPosition.y + 7.5f);
                }
            }
            else
            {
                thruster.localPosition = new Vector2(-3000, 0);
            }
        }
        #endregion
        // Shown again after OnStart hid it, now that its children are laid out.
        thrusters_Parent.SetActive(true);

        if (difficulty == "1")
        {
            handDuration = 5;
        }
        else
        {
            handDuration = 10;
        }


        // Every round ends by running the crash-and-hand-out intro.
        StartCoroutine(Anim_Start());
    }

    /// <summary>
    /// Plays the result sound and effect and waits for it: 1.5 seconds in normal mode, or until the
    /// adaptive learning feedback animation ends. After a wrong answer it shows the correct-answer
    /// panel. It then records each port with its docked thruster and, in normal mode, updates the
    /// score and either ends the game or moves on.
    /// </summary>
    IEnumerator Question_Submit()
    {
        Debug.Log("Question Submit");
        JsonAnswer userAnswer = new JsonAnswer();

        // - After that, the new result will be show automatically
        if (bool_QuestionCorrect)
        {
            // Play sound effect
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);

            // 增加答對題數
            IncreaseUserCorrectCount();

            // The server answer flags correctness as the text "1" or "0".
            userAnswer.correct = "1";

            ShowCorrect();

        }
        else
        {
            // Play sound effect
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);

            userAnswer.correct = "0";
            ShowWrong();

        }

        // Do not leave the Result Feedback screen until answering animation finished, otherwise the next screen will be messed up

        // Wait for result showing up
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f); 
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Polls once per frame until the feedback controller reports its animation done.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }
        // - The game result (right or wrong) will be sent to server (submit user answer via API)
        // - When the API responsed and data parsed successfully, another reference (OnNextQuestionSet) will be called

        #region Correct Answer
        if (!bool_QuestionCorrect)
        {
            if (planetID != "221")
            {
                correctAnsDisplay.corrAnsUi_qLabel().text = GameSetting.GetLocalizedString("Find The Equal Parts");
            }
            else
            {
                correctAnsDisplay.corrAnsUi_qLabel().text = GameSetting.GetLocalizedString("Find The Factors of ") + q_Label.GetComponent<UILabel>().text;
            }
            
            // Slides the panel in from x 2000 to the center, holds it about 2.25 seconds in total,
            // then slides it out to x -2000 before hiding it.
            correctAnsDisplay.panel.gameObject.SetActive(true);
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
            yield return new WaitForSeconds(2);
            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

            correctAnsDisplay.panel.gameObject.SetActive(false);
        }
        #endregion
        #region Saving User Answer
        // Joins the pairs in port order, separated by ", ": "port*thruster" for planet 221 and
        // "port = thruster" otherwise. Example: "3+5 = 8, 2+2 = 4". The answer starts null, and
        // appending to a null string in C# yields just the appended text.
        for (int i = 0; i < list_Ports.Count; i++)
        {
            if (list_Ports[i].activeSelf)
            {
                userAnswer.question_id = GetCurrentQuestion().id;

                if (planetID == "221")
                {
                    if (i == 0)
                    {
                        userAnswer.answer += list_Ports[i].transform.GetChild(0).GetComponent<UILabel>().text + "*" + list_Ports[i].transform.GetChild(list_Ports[i].transform.childCount - 1).GetChild(0).GetComponent<UILabel>().text;
                    }
                    else
                    {
                        userAnswer.answer += ", " + list_Ports[i].transform.GetChild(0).GetComponent<UILabel>().text + "*" + list_Ports[i].transform.GetChild(list_Ports[i].transform.childCount - 1).GetChild(0).GetComponent<UILabel>().text;
                    }
                }
                else
                {
                    if (i == 0)
                    {
                        userAnswer.answer += list_Ports[i].transform.GetChild(0).GetComponent<UILabel>().text + " = " + list_Ports[i].transform.GetChild(list_Ports[i].transform.childCount - 1).GetChild(0).GetComponent<UILabel>().text;
                    }
                    else
                    {
                        userAnswer.answer += ", " + list_Ports[i].transform.GetChild(0).GetComponent<UILabel>().text + " = " + list_Ports[i].transform.GetChild(list_Ports[i].transform.childCount - 1).GetChild(0).GetComponent<UILabel>().text;
                    }
                }
            }
        }
        AddUserAnswerIntoList(userAnswer);

        // 更新game answer progress bar
        // Add the current question to user result list
        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);

        Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);
        #endregion
        // Only normal mode updates the score and chooses the next step here; in adaptive learning
        // mode the coroutine ends after recording.
        if (GameSetting.IsNormalGameMode())
        {
            // Update user score (Answer per Minute, AKA "APM")
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());

            // If the AOC API responsed faster than the animation above, might wait for a while before leaving this screen
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode, the player will need to reset the APM counter on each mistake.
            if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                // In accuracy mode a mistake clears the correct count and ends the game at once.
                ResetUserCorrectCount();

                // For the EXTRA mode, whenever the player made a mistake, the system will give the final result
                EndGame();
            }
            else
            {
                // - After the API get the result of answer from AOC server, the OnNextQuestionSet() will be called after:
                //    - User answer submitted to AOC via API successfully
                //    - The next question data is loaded from AOC via API and parsed successfully
                NextQuestion();
            }

        }
        
    }
    #endregion
}
