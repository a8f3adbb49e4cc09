/*
 * Runs a path-building arithmetic puzzle. Each question becomes a diamond of platforms from a
 * start value to a target value, and every platform in between carries an operator such as "x10",
 * "÷10" or "+0.1". Question_SetUp rebuilds the grid, wires the links and labels for the current
 * planetID and difficulty, prepares the expected-path display, and then starts Anim_Start, which
 * raises the platforms and unlocks input. CheckLink moves forward and Undo steps back; both share
 * node_Current, list_Steps and the bool_Submitting and isChecking gates. Landing on the finish
 * starts Anim_Submit, which replays the path, folds each operator into the start label through
 * Evaluate and compares that label with the finish label. Question_Submit then records the result
 * and either moves on or shows the expected path.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using System.IO;
using Newtonsoft.Json;
using Garneto;
using UnityEngine;

/// <summary>
/// Overrides the base class's game-flow hooks. OnStart stores this manager in each node template's
/// gameManager field, so every cloned platform starts with that reference. The public
/// NodeCurrentSwapTo, Undo and CheckLink each take a node GameObject and change which platform is
/// current and which platforms are clickable.
/// </summary>
public class GameManager_P247_AL : GameManager_ZapZapMath
{
    #region Classes
    // Response class, used to store the response from the server regarding data (JsonResponse_P247)
    public class ResponseData_P247 : ResponseData
    {
        // UNIQUE TO P247
        public List<ResponseQuestion_P247> questions { get; set; }
        /// <summary>
        /// Holds the questions grouped by difficulty text. Adaptive mode reads these groups:
        /// DeserializeObjectFromJson counts the questions in each group, and GetQuestions returns
        /// the group that matches the current level. Normal mode uses the flat questions list above
        /// instead.
        /// </summary>
        public List<ResponseData_P247_Question> all_questions { get; set; }
    }

    // Response class, used to store the response from the server regarding Question (ResponseData_P247)
    public class ResponseData_P247_Question
    {
        // UNIQUE TO P247
        public string difficulty { get; set; }
        /// <summary>
        /// Holds a level as text. DeserializeObjectFromJson runs it through int.Parse, while
        /// GetQuestions compares it with the level's ToString(). So "3" is both counted and found
        /// for level 3, but "03" parses and is counted yet is never picked, because the string
        /// comparison fails.
        /// </summary>
        public List<ResponseQuestion_P247> questions { get; set; }
    }

    // Json class, it'll be parsed from the Json string (from the server) from Raw Data
    // Represents as the root of the Json
    public class JsonResponse_P247 : JsonResponse
    {
        // Data of the question, stored in a class
        public ResponseData_P247 data { get; set; }
    }

    // Response class, used to store the response from the server regarding Question (data, questions, id)
    public class ResponseQuestion_P247 : ResponseQuestion
    {

    }
    #endregion

    #region Private Variable
    // UNIQUE TO P247
    private JsonResponse_P247 questionData;
    /// <summary>
    /// Filled by GenerateDummyQuestions. GetCurrentQuestion reads it during the tutorial, in dummy
    /// mode, and when neither game mode applies, so Question_Submit also takes the answer id from
    /// here in those cases.
    /// </summary>
    private List<ResponseQuestion_P247> dummyQuestionList;
    /// <summary>
    /// Holds the starting value as text. Question_SetUp writes it to the start label. The
    /// expected-path logic parses it with int.Parse for planetID "247" and with float.Parse for the
    /// other planets, so "247" questions must be whole numbers.
    /// </summary>
    private string question;
    /// <summary>
    /// Holds the target value as text and is shown on the finish label. Anim_Submit treats the
    /// answer as correct only when the running text on the start label equals this text character
    /// for character. For example, "10" matches "10", but "10.0" or ".5" would never match what
    /// eval.ToString produces.
    /// </summary>
    private string answer;
    /// <summary>
    /// Records the chosen path as Anim_Submit builds it: the question, each operator in order, then
    /// "=" and the final value. For example, 100 through "÷10" gives "100÷10=10". Question_Submit
    /// sends this string as the user's answer.
    /// </summary>
    private string submission;
    
    private string result;

    /// <summary>
    /// Holds the level as "1" to "5". It decides the grid height, how the nodes are linked, the
    /// operator labels and the scale of the expected-path display. Question_SetUp forces it to "5"
    /// when no question data has been loaded.
    /// </summary>
    private string difficulty;
    /// <summary>
    /// Set at the end of Anim_Submit. Question_Submit reads it for the sound, the score, the
    /// feedback, the expected-path display and the accuracy-mode game end.
    /// </summary>
    private bool bool_QuestionCorrect;
    /// <summary>
    /// Gates input. It is true from OnStart until Anim_Start finishes, and again from the start of
    /// Anim_Submit until the next Anim_Start. While it is set, CheckLink and Undo do nothing, and a
    /// second Anim_Submit returns at once, so only one replay can run.
    /// </summary>
    private bool bool_Submitting;
    private AudioSource audioSource;
    /// <summary>
    /// Set for the whole of a CheckLink move. A second press, or an Undo, made during the flag and
    /// hop tweens is ignored until the move is done.
    /// </summary>
    private bool isChecking;
	/// <summary>
	/// Spacing multipliers that Question_SetUp applies to node2's widget width (offsetX) and height
	/// (offsetY). OnStart assigns them, so OnStart must run before the first grid is built.
	/// </summary>
	private float offsetX;
    private float offsetY;

    /// <summary>
    /// The platform the player stands on. Its list_LinkedNodes decides which platforms can be
    /// pressed next. It changes only through NodeCurrentSwapTo, which keeps the selection marker in
    /// step with it.
    /// </summary>
    public GameObject node_Current;

    /// <summary>
    /// Width of the row being built. Question_SetUp resets it to 0 and then adds or removes one
    /// node per row to shape the diamond.
    /// </summary>
    private int grid_Width;
    /// <summary>
    /// Row count including the start and finish rows: 3 for difficulty 1, 5 for difficulties 2 and
    /// 3, and 7 for difficulties 4 and 5. The expected-path display also uses it: grid_Height − 2
    /// operator slots and grid_Height − 3 gaps.
    /// </summary>
    private int grid_Height;

    /// <summary>
    /// Intermediate platforms visited, in order; it never holds the start or the finish. Undo
    /// removes only its last entry. Anim_Submit hops onto each entry in turn and applies that
    /// entry's operator.
    /// </summary>
    public List<GameObject> list_Steps = new List<GameObject>();

    /// <summary>
    /// Sits on the start platform while the grid rises and is then reparented. After that its hops
    /// are tweens in grid_Parent's parent space, and it stays put when the grid drops on a wrong
    /// answer.
    /// </summary>
    public GameObject adventurer;
    /// <summary>
    /// Parent of every cloned platform. Each clone's name equals its child index, child 0 is the
    /// start and the last child is the finish. Its own TweenPosition moves the whole grid away
    /// after a wrong answer and is reset by Question_SetUp.
    /// </summary>
    public GameObject grid_Parent;
    /// <summary>
    /// Template for the start and finish platforms. Question_SetUp rewrites its label before each
    /// clone, so the clone carries the right text.
    /// </summary>
    public GameObject node1;
    /// <summary>
    /// Template for the operator platforms. Its widget width and height also set the spacing of
    /// every platform, including the start and the finish.
    /// </summary>
    public GameObject node2;
    /// <summary>
    /// start and finish carry the labels for the running value and the target. Anim_Submit
    /// overwrites start's label after every hop, and Question_SetUp rewrites both labels for each
    /// question.
    /// </summary>
    public GameObject start;
    public GameObject finish;
    public GameObject treasure;
    /// <summary>
    /// Shown only after a correct answer. Its TweenHeight grows from 0 to the height computed in
    /// Anim_Submit. OnStart and Question_SetUp reset it and hide it again.
    /// </summary>
    public GameObject bridge;

    public AudioClip audio_Jump;
    public AudioClip audio_Fall;
    public AudioClip audio_FlagDown;
    public AudioClip audio_FlagUp;
    public AudioClip audio_CoinFall;

    /// <summary>
    /// Panel that slides in after a wrong answer and shows one operator per slot. OnStart caches
    /// its animStuff_Parent children by index: child 0 must be the line widget with a TweenScale,
    /// and child 1 must hold the slot nodes.
    /// </summary>
    public CorrectAnswerDisplay correctAnsDisplay;
    /// <summary>
    /// Cached once in OnStart so that Question_SetUp and Question_Submit can resize and animate the
    /// display without repeated GetComponent lookups.
    /// </summary>
    private Transform correctAnsDisplay_NodeParent;
    private UIWidget animStuff_UiWidget;
    private UIWidget correctAnsDisplay_LineUiWidget;
    private TweenScale correctAnsDisplay_LineTweenScale;

    /// <summary>
    /// True while a voice-over coroutine runs. Both question-audio buttons check it, so either
    /// prompt blocks the other until its wait ends.
    /// </summary>
    private bool isPlayingVO = false;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;

    #endregion

    #region Override_LV1 Set Up
    // Firstly to be called (Order 01)
    // To be used for receiving data from the server from a Json
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Parsing the data
        questionData = JsonConvert.DeserializeObject<JsonResponse_P247>(jsonString);

        // Adaptive mode only. The manager gets the data while online, and in every case it gets
        // the number of questions available per level.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

            // Maps each parsed level to its question count. For example, groups "1" with 4
            // questions and "2" with 6 give {1:4, 2:6}. Dictionary.Add throws on a repeated level
            // and int.Parse throws on non-numeric text, so each group needs its own distinct
            // integer level.
            Dictionary<int, int> tempDictionary = new Dictionary<int, int>();
            for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
            {
                tempDictionary.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            // The counts are passed on only after the loop, so a group that throws during parsing
            // stops any counts from being set.
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(tempDictionary);
        }
    }

    /// <summary>
    /// Linear search by exact string match. It returns the question list of the first group whose
    /// difficulty equals the argument, or null when no group has that text.
    /// </summary>
    private List<ResponseQuestion_P247> GetQuestions(string difficulty)
    {
        for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    /// <summary>
    /// Dereferences questionData, so the base class must call this only after
    /// DeserializeObjectFromJson has filled it.
    /// </summary>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    // Get the current question, using an index from the gameCore  (index used is updated every wrong answer)
    protected ResponseQuestion_P247 GetCurrentQuestion()
    {
        // Outside the tutorial: dummy mode reads dummyQuestionList, normal mode indexes the flat
        // questions list, and adaptive mode indexes the group for the manager's current level. If
        // neither mode is active, control reaches the final return and reads dummyQuestionList,
        // which throws if dummy questions were never made.
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                // Simply retrieve the current question
                if (GameSetting.IsNormalGameMode())
                {
                    // The base class's current index picks from the single flat list. The same
                    // index rule applies to dummyQuestionList below.
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    // The level is turned into text to match a group key, so level 3 looks up
                    // group "3". The manager's own index then picks within that group; index 2
                    // gives the group's third question.
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P247> pickedQuestions = GetQuestions(currentDifficulty.ToString());
                    int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return pickedQuestions[index];
                }

            }
            else
            {
                // Set question to dummy
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // During the tutorial this reads dummyQuestionList, which exists only if dummy
        // questions were generated.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    // Will be called during GameCore Void Start(), to be used to prepare prefabs, assets etc.
    // This is called every time the Game START and REPLAY.
    protected override void OnStart()
    {
        // Play Music
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        // Set Up
        bool_Submitting = true;
        // Caches the display pieces by child index: the root widget whose width sets the slot
        // spread, the line widget at child 0 with its TweenScale, and the slot holder at child 1.
        animStuff_UiWidget = correctAnsDisplay.animStuff_Parent.GetComponent<UIWidget>();
        correctAnsDisplay_LineUiWidget = correctAnsDisplay.animStuff_Parent.GetChild(0).GetComponent<UIWidget>();
        correctAnsDisplay_LineTweenScale = correctAnsDisplay_LineUiWidget.GetComponent<TweenScale>();
        correctAnsDisplay_NodeParent = correctAnsDisplay.animStuff_Parent.GetChild(1);
        // Prepares the voice-over system on every start and replay. isPlayingVO is cleared so the
        // audio buttons work even if a previous play ended mid-clip.
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        isPlayingVO = false;

        // To ensure nothing is yet to be interacted
        isChecking = false;

        // Set Up Assets
        offsetX = 1.5f;
        // Spacing is 1.5 × node width between columns and 0.725 × node height between rows. For
        // example, a node 100 wide and 60 high gives 150 and 43.5.
        offsetY = 0.725f;

        // Removes the platforms left from the previous play, so a replay starts from an empty
        // grid.
        NGUITools.DestroyChildren(grid_Parent.transform);

        // Shrinks the bridge back to its tween's start and hides it, so it does not show before a
        // correct answer.
        bridge.GetComponent<TweenHeight>().ResetToBeginning();
        bridge.SetActive(false);

        // Hides the marker (child 0) on both templates so new clones start unselected.
        // NodeCurrentSwapTo later shows it on the current platform only.
        node1.transform.GetChild(0).gameObject.SetActive(false);
        node2.transform.GetChild(0).gameObject.SetActive(false);

        // Child 2 is the piece CheckLink moves. Resetting it on the templates makes clones start
        // at the tween's from position. The clickable checks treat a child 2 sitting at its to
        // position as already visited.
        node1.transform.GetChild(2).GetComponent<TweenPosition>().ResetToBeginning();
        node2.transform.GetChild(2).GetComponent<TweenPosition>().ResetToBeginning();

        // Sets values on the templates before any cloning. Clones made in Question_SetUp start
        // with this manager reference and with their Animator off until a clickable check enables
        // it.
        node1.GetComponent<Node_P247_AL>().gameManager = node2.GetComponent<Node_P247_AL>().gameManager = this;
        node1.GetComponent<Animator>().enabled=node2.GetComponent<Animator>().enabled = false;
    }

    // Responsible for androidJSLib and other methods of setup depending on the current path.
    // Will be called by gameCore after OnStart
    // Then called OnJSONDataDeserialized
    protected override void SetUpGame()
    {
        // Routes both the manager's new-question and replayed-question callbacks to
        // InitializeQuestion. In adaptive mode the manager, not the NextQuestion path in
        // Question_Submit, triggers each rebuild.
        if(GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    // Order 02
    protected override void OnJsonDataDeserialized()
    {

    }

    // Order 03
    // After the questions have been initialized
    protected override void OnGameReady()
    {
        base.OnGameReady();

    }

    // Order 04B
    // When game/quest has started (by game.start button or being called to start game), preparation for gameplay
    protected override void OnGameStarted()
    {
        // Builds the first question when play starts. Later questions come through
        // RunNextQuestionAnimation or the adaptive callbacks.
        InitializeQuestion();

    }

    // OnEndGame will only be called when all question is done or time is exceeded
    protected override void OnGameEnded()
    {

    }


    // ==================================================================================================
    // ==================================================================================================


    // Initializing question.
    // mainly for setting up the texts, UI etc
    // will be called in the following order:
    // 1. OnJSONDataDeserialized
    // 2. OnStartGame (every replay)
    // 3. GoToNextQuestion (every replay + next question)
    protected override void InitializeQuestion()
    {
        // initialize question
        Question_SetUp();
    }

    // Placeholder for tutorial (used for OnClicked for 'Let's Start!!'? button during no data.)
    // Since it has no data, proceed to game
    protected override void ProceedToGameTutorial()
    {
        // Builds a question even with no server data. Question_SetUp sees questionData as null and
        // fills question and answer from GenerateDummyQuestions.
        InitializeQuestion();
    }

    // To be called when player proceed from GameReady to GameStart since Data Exists.
    protected override void ProceedToPlayingGame()
    {
        StartGame();
    }

    // Extra Functions

    protected override void OnAnswerSubmitted()
    {
    }

    // Called after answer submit button is clicked during gameplay.
    protected override void RunSubmittingAnswer()
    {
        // Submit buttons and reaching the finish in CheckLink all start Anim_Submit. Its
        // bool_Submitting check lets only the first of these run a replay.
        StartCoroutine(Anim_Submit());
    }

    // Called after answer submit button is clicked during tutorial.
    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(Anim_Submit());
    }

    // Called after question was submitted w/o any errors.
    protected override void RunNextQuestionAnimation()
    {
        // Rebuilds the whole grid for the next question instead of animating a change. Old
        // platforms are destroyed at the top of Question_SetUp.
        InitializeQuestion();
    }

    // Generate Dummy Questions
    protected override void GenerateDummyQuestions()
    {
        Debug.Log("Dummy Question Used");
        dummyQuestionList = new List<ResponseQuestion_P247>();

        // Creates five entries with ids "0" to "4". The question and answer values below go into
        // this manager's fields, not into the entries, so every dummy entry shares the same
        // numbers.
        for (int i = 0; i < 5; i++)
        {
            // Create new question
            ResponseQuestion_P247 tempResponseQuestion = new ResponseQuestion_P247();

            // Default settings
            tempResponseQuestion.id = i.ToString();

            // Question specific
            // Refer P247 GamePlay Rules & Visual Notes
            
            if (planetID != "258")
            {
                // Any planetID other than "258" gets start 100 and target 10, which the one-step
                // "÷10" branch solves.
                question = "100";
                answer = "10";
            }
            else if (planetID == "258")
            {
                // For "258" the start is 1 and the target depends on the level. Question_SetUp
                // sets difficulty to "5" before calling here, which gives 0.3. The level-5 display
                // explains that as 1 +0.1 −0.3 +0.3 −0.7 −0.1.
                question = "1";
                if (difficulty == "1")
                {
                    answer = "1.01";
                }
                else if (difficulty == "2")
                {
                    answer = "1.5";
                }
                else if (difficulty == "3")
                {
                    answer = "0.5";
                }
                else if (difficulty == "4")
                {
                    answer = "2.7";
                }
                else if (difficulty == "5")
                {
                    answer = "0.3";
                }
            }

            // Add question to the list
            dummyQuestionList.Add(tempResponseQuestion);
        }
    }
    #endregion

    #region Override_LV2 Main Methods
    private void Update()
    {
    }

    /// <summary>
    /// Hides the marker (child 0) on every grid platform, shows it on the given node and makes that
    /// node current. Only grid_Parent's children are cleared, so the given node is expected to be
    /// one of them.
    /// </summary>
    public void NodeCurrentSwapTo(GameObject node)
    {
        // Miss Input
        foreach (Transform child in grid_Parent.transform)
        {
            child.transform.GetChild(0).gameObject.SetActive(false);
        }
        node.transform.GetChild(0).gameObject.SetActive(true);
        node_Current = node;
    }

    #endregion

    #region Override_LV2+ Undo Methods
    /// <summary>
    /// Steps back one move. It reverses that platform's child-2 tween, pops it from list_Steps,
    /// makes the previous platform current and rebuilds which platforms are clickable.
    /// </summary>
    public void Undo(GameObject node)
    {
        // Only the most recent step responds, and only when no replay or move is animating.
        // Pressing any other visited platform does nothing.
        if (node == list_Steps[list_Steps.Count - 1] && !bool_Submitting && !isChecking)
        {
            // Disable rotation tween
            list_Steps[list_Steps.Count - 1].transform.GetChild(2).GetComponent<TweenPosition>().ResetToBeginning();

            // Remove steps
            list_Steps.Remove(list_Steps[list_Steps.Count - 1]);

            // Previous step can move
            if (list_Steps.Count > 0)
            {
                // With steps left, the previous visited platform becomes current again.
                NodeCurrentSwapTo(list_Steps[list_Steps.Count - 1]);
            }
            // Swap to start
            else
            {
                // With no steps left, the start platform (child 0) becomes current, so its two
                // links are clickable again.
                NodeCurrentSwapTo(grid_Parent.transform.GetChild(0).gameObject);
            }

            // Lower flag
            node_Current.transform.GetChild(3).GetComponent<TweenScale>().PlayReverse();
            // Reverses both side flags on the platform that is current again. CheckLink does not
            // record whether it raised the left one (child 3) or the right one (child 4).
            node_Current.transform.GetChild(4).GetComponent<TweenScale>().PlayReverse();

            // Disable all interaction
            foreach (Transform child in grid_Parent.transform)
            {
                // Greys every platform, stops its Animator and turns off its collider. The loop
                // that follows re-enables only the allowed set.
                child.GetComponent<UIWidget>().color = Color.grey;
                child.GetComponent<Animator>().enabled = false;
                child.GetComponent<BoxCollider2D>().enabled = false;
            }

            // Enable linked interaction
            foreach (Transform node_ in grid_Parent.transform)
            {
                // A platform stays usable when it was stepped on (child 2 at its tween's to
                // position), when it matches one of the current platform's first two links by
                // localPosition rather than by object, or when its name is "0". Reading
                // list_LinkedNodes[0] needs the current platform to have a link, which holds for
                // every platform except the finish.
                if (node_.GetChild(2).transform.localPosition == node_.GetChild(2).GetComponent<TweenPosition>().to
                    || node_.localPosition == node_Current.GetComponent<Node_P247_AL>().list_LinkedNodes[0].transform.localPosition
                    || (node_Current.GetComponent<Node_P247_AL>().list_LinkedNodes.Count > 1 && node_.localPosition == node_Current.GetComponent<Node_P247_AL>().list_LinkedNodes[1].transform.localPosition)
                    || node_.name == "0")
                {
                    node_.GetComponent<UIWidget>().color = Color.white;
                    node_.GetComponent<Animator>().enabled = true;
                    node_.GetComponent<BoxCollider2D>().enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Handles a press on pressedNode. Nothing happens unless that node is one of node_Current's
    /// links. Otherwise it raises a side flag, moves the node's child 2, makes the node current,
    /// and then either starts the replay or records the step and refreshes which platforms are
    /// clickable.
    /// </summary>
    public IEnumerator CheckLink(GameObject pressedNode)
    {
        if (!bool_Submitting && !isChecking)
        {
            // Disable interaction
            isChecking = true;

            // Scans only the current platform's links, so pressing a visited or unrelated platform
            // passes through and just clears isChecking.
            foreach (GameObject node in node_Current.GetComponent<Node_P247_AL>().list_LinkedNodes)
            {
                if (node == pressedNode)
                {
                    // Left
                    if (node.transform.localPosition.x < node_Current.transform.localPosition.x)
                    {
                        // The left flag (child 3) plays when the target lies at a smaller x, and
                        // the right flag (child 4) otherwise, so equal x counts as right.
                        node_Current.transform.GetChild(3).GetComponent<TweenScale>().PlayForward();
                    }
                    // Right
                    else
                    {
                        node_Current.transform.GetChild(4).GetComponent<TweenScale>().PlayForward();
                    }
                    // Waits for child 3's duration whichever flag played, then moves on to the
                    // platform tween.
                    yield return new WaitForSeconds(node_Current.transform.GetChild(3).GetComponent<TweenScale>().duration);

                    // Playing child 2 forward leaves it at its to position. That position later
                    // marks this platform as visited in the clickable checks, and Undo resets it.
                    pressedNode.transform.GetChild(2).GetComponent<TweenPosition>().PlayForward();
                    yield return new WaitForSeconds(pressedNode.transform.GetChild(2).GetComponent<TweenPosition>().duration);

                    // Finished rotation to stand
                    pressedNode.transform.GetChild(2).GetComponent<TweenRotation>().PlayForward();
                    // Starts the rotation tween, then disables it and zeroes the angles at once,
                    // so the piece ends upright without waiting for the rotation.
                    pressedNode.transform.GetChild(2).GetComponent<TweenRotation>().enabled = false;
                    pressedNode.transform.GetChild(2).localEulerAngles = Vector3.zero;

                    // Swap
                    NodeCurrentSwapTo(pressedNode);

                    // Completed
                    if (node_Current.GetComponent<Node_P247_AL>().list_LinkedNodes.Count < 1)
                    {
                        // The finish platform has no links, so landing on it starts the replay and
                        // check. It is not added to list_Steps, so Anim_Submit's final hop reaches
                        // it separately.
                        StartCoroutine(Anim_Submit());
                    }
                    // Progressing
                    else
                    {
                        // Add step
                        list_Steps.Add(node_Current);

                        // Disable all interaction
                        foreach (Transform node_ in grid_Parent.transform)
                        {
                            // Same grey-out as in Undo. The following loop re-enables the start,
                            // the visited platforms and the new current platform's links.
                            node_.GetComponent<UIWidget>().color = Color.grey;
                            node_.GetComponent<Animator>().enabled = false;
                            node_.GetComponent<BoxCollider2D>().enabled = false;
                        }

                        // Enable linked interaction
                        foreach (Transform node_ in grid_Parent.transform)
                        {
                            // Same rule as in Undo, with the name "0" test first. Here
                            // node_Current has at least one link, because the case with none took
                            // the branch above.
                            if (node_.name == "0" || node_.GetChild(2).transform.localPosition == node_.GetChild(2).GetComponent<TweenPosition>().to
                                || node_.localPosition == node_Current.GetComponent<Node_P247_AL>().list_LinkedNodes[0].transform.localPosition
                                || (node_Current.GetComponent<Node_P247_AL>().list_LinkedNodes.Count > 1 && node_.localPosition == node_Current.GetComponent<Node_P247_AL>().list_LinkedNodes[1].transform.localPosition))
                            {
                                node_.GetComponent<UIWidget>().color = Color.white;
                                node_.GetComponent<Animator>().enabled = true;
                                node_.GetComponent<BoxCollider2D>().enabled = true;
                            }
                        }
                    }
                    // The pressed platform matched, so the scan stops and isChecking is cleared
                    // below.
                    break;
                }
            }

            // Enable interaction
            isChecking = false;
        }
    }
    #endregion

    #region Override_LV3 Animate Methods
    /// <summary>
    /// Intro for a freshly built grid. The platforms rise one by one in random order, the clickable
    /// set is made for the start platform, the adventurer is detached, and input is unlocked last.
    /// </summary>
    IEnumerator Anim_Start()
    {
        adventurer.GetComponent<Animator>().Play("ExplorerJ_Idle");

        List<GameObject> list_Platforms = new List<GameObject>();

        foreach (Transform child in grid_Parent.transform)
        {
            list_Platforms.Add(child.gameObject);
        }

        // Fisher–Yates shuffle of the platforms. Random.Range with int arguments excludes its
        // upper bound, so slot i swaps with a random slot from i to the end; with 4 platforms,
        // slot 0 draws from 0 to 3.
        for (int i = 0; i < list_Platforms.Count; i++)
        {
            GameObject temp = list_Platforms[i];
            int randomIndex = Random.Range(i, list_Platforms.Count);
            list_Platforms[i] = list_Platforms[randomIndex];
            list_Platforms[randomIndex] = temp;
        }

        // Each rise starts half a tween after the previous one, so the rises overlap. With n
        // platforms of duration d the loop takes n·d/2, and the last rise ends at (n+1)·d/2.
        foreach (GameObject platform in list_Platforms)
        {
            platform.GetComponent<TweenPosition>().PlayForward();
            yield return new WaitForSeconds(platform.GetComponent<TweenPosition>().duration / 2);
        }
        // The extra half duration makes the wait end as the last platform lands. For 16 platforms
        // of 1 s, that is 8 s in the loop plus 0.5 s.
        yield return new WaitForSeconds(list_Platforms[0].GetComponent<TweenPosition>().duration / 2);

        foreach (Transform child in grid_Parent.transform)
        {
            // Disable all interaction
            child.GetComponent<UIWidget>().color = Color.grey;
            child.GetComponent<Animator>().enabled = false;
            child.GetComponent<BoxCollider2D>().enabled = false;
        }

        // Same clickable rule as CheckLink but without the name "0" test. These are fresh clones
        // whose child 2 starts at its tween's from position.
        foreach (Transform node in grid_Parent.transform)
        {
            if (node.GetChild(2).transform.localPosition == node.GetChild(2).GetComponent<TweenPosition>().to
                || node.localPosition == node_Current.GetComponent<Node_P247_AL>().list_LinkedNodes[0].transform.localPosition
                || (node_Current.GetComponent<Node_P247_AL>().list_LinkedNodes.Count > 1 && node.localPosition == node_Current.GetComponent<Node_P247_AL>().list_LinkedNodes[1].transform.localPosition))
            {
                node.GetComponent<UIWidget>().color = Color.white;
                node.GetComponent<Animator>().enabled = true;
                node.GetComponent<BoxCollider2D>().enabled = true;
            }
        }

        yield return new WaitForSeconds(0.5f);

        // Detaches the adventurer only after the start platform has risen, so it rides up with
        // that platform. Later hops are then in grid_Parent's parent space, and the grid can drop
        // without it.
        adventurer.transform.parent = grid_Parent.transform.parent;

        // Tells the adaptive manager that the question can now be answered, before input unlocks.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Cleared last, so taps made during the rise are ignored.
        bool_Submitting = false;
    }

    /// <summary>
    /// Replays the chosen path and decides whether it is correct. The bool_Submitting check lets
    /// only one replay run, and the flag stays set until the next Anim_Start.
    /// </summary>
    IEnumerator Anim_Submit()
    {
        if (!bool_Submitting)
        {
            bool_Submitting = true;
            // Each hop is three tweens: 100 up in 0.1 s, across to 225 above the target platform
            // (100 plus the 125 seat offset used in Question_SetUp) in 0.15 s, then 100 down in
            // 0.2 s. With the 0.3 s pause, each step takes 0.75 s.
            float jumpHeight = 100;
            TweenPosition adventurerTweenPos = adventurer.GetComponent<TweenPosition>();

            // Pauses 1 s before the first hop.
            yield return new WaitForSeconds(1);
            adventurer.GetComponent<Animator>().Play("ExplorerJ_Jumping");

            // The record starts from the start label, which still holds the question at this
            // point.
            submission = start.transform.GetChild(0).GetComponent<UILabel>().text;
            foreach (GameObject step in list_Steps)
            {
                yield return new WaitForSeconds(0.3f);
                gameObject.GetComponent<AudioSource>().PlayOneShot(audio_Jump);
                // Adventurer jump platforms step by step
                adventurerTweenPos.from = adventurer.transform.localPosition;
                // Each tween starts from wherever the adventurer is now, so the from value is
                // refreshed before every leg.
                adventurerTweenPos.to = adventurer.transform.localPosition + (new Vector3(0, jumpHeight, 0));
                adventurerTweenPos.duration = 0.1f;
                // ResetToBeginning before PlayForward restarts the shared tween with the new from,
                // to and duration on every leg.
                adventurerTweenPos.ResetToBeginning();
                adventurerTweenPos.PlayForward();
                yield return new WaitForSeconds(adventurerTweenPos.duration);

                adventurerTweenPos.from = adventurer.transform.localPosition;
                // The target is the step's position inside grid_Parent plus grid_Parent's own
                // offset. That converts it into the adventurer's parent space, with 225 added so
                // the adventurer lands 125 above the platform once the down leg finishes.
                adventurerTweenPos.to = step.transform.localPosition + grid_Parent.transform.localPosition + (new Vector3(0, jumpHeight, 0)) + (new Vector3(0, 125, 0));
                adventurerTweenPos.duration = 0.15f;
                adventurerTweenPos.ResetToBeginning();
                adventurerTweenPos.PlayForward();
                yield return new WaitForSeconds(adventurerTweenPos.duration);

                adventurerTweenPos.from = adventurer.transform.localPosition;
                adventurerTweenPos.to = adventurer.transform.localPosition - (new Vector3(0, jumpHeight, 0));
                adventurerTweenPos.duration = 0.2f;
                adventurerTweenPos.ResetToBeginning();
                adventurerTweenPos.PlayForward();
                yield return new WaitForSeconds(adventurerTweenPos.duration);

                // Calculate
                if (step != grid_Parent.transform.GetChild(grid_Parent.transform.childCount - 1).gameObject)
                {
                    double eval;
                    // For planetID "255" at levels 4 and 5, the operator is split into a sign and
                    // a power of ten. The sign is the text before the first '1' in child 1, and
                    // the amount is 10 raised to the exponent in child 6.
                    if (planetID == "255" && (difficulty == "4" || difficulty == "5"))
                    {
                        // For example, "÷10" with exponent "2" gives "÷" and Mathf.Pow(10, 2) =
                        // 100, so a running value of 5 becomes Evaluate("5÷100") = 0.05. The same
                        // pieces are appended to submission.
                        eval = Evaluate(start.transform.GetChild(0).GetComponent<UILabel>().text + step.transform.GetChild(1).GetComponent<UILabel>().text.Split('1')[0] + (Mathf.Pow(10, int.Parse(step.transform.GetChild(6).GetComponent<UILabel>().text)).ToString()));
                        submission += step.transform.GetChild(1).GetComponent<UILabel>().text.Split('1')[0] + (Mathf.Pow(10, int.Parse(step.transform.GetChild(6).GetComponent<UILabel>().text)).ToString());
                    }
                    else
                    {
                        // Elsewhere the operator label is appended as it is. For example, "100" +
                        // "x10" gives Evaluate("100x10") = 1000, and for "258", "1" + "+0.1" gives
                        // 1.1.
                        eval = Evaluate(start.transform.GetChild(0).GetComponent<UILabel>().text + step.transform.GetChild(1).GetComponent<UILabel>().text);
                        submission += step.transform.GetChild(1).GetComponent<UILabel>().text;
                    }

                    // Below 0.0001, default double formatting switches to exponent form such as
                    // "5E-05", which would break the next Evaluate and the string comparison. F5
                    // keeps fixed notation, so 0.00005 becomes "0.00005". Zero and negative
                    // results also take this branch, so 0 becomes "0.00000".
                    if (eval < .0001f)
                    {
                        start.transform.GetChild(0).GetComponent<UILabel>().text = eval.ToString("F5");
                    }
                    else
                    {
                        start.transform.GetChild(0).GetComponent<UILabel>().text = eval.ToString();
                    }

                }
            }

            // Final hop to the finish platform, which is not in list_Steps. It uses the same
            // three-leg timing as the steps.
            yield return new WaitForSeconds(0.3f);
            gameObject.GetComponent<AudioSource>().PlayOneShot(audio_Jump);
            // Adventurer jump flag
            adventurerTweenPos.from = adventurer.transform.localPosition;
            adventurerTweenPos.to = adventurer.transform.localPosition + (new Vector3(0, jumpHeight, 0));
            adventurerTweenPos.duration = 0.1f;
            adventurerTweenPos.ResetToBeginning();
            adventurerTweenPos.PlayForward();
            yield return new WaitForSeconds(adventurerTweenPos.duration);

            adventurerTweenPos.from = adventurer.transform.localPosition;
            // The finish platform is grid_Parent's last child, converted into the adventurer's
            // parent space in the same way as the steps.
            adventurerTweenPos.to = grid_Parent.transform.GetChild(grid_Parent.transform.childCount - 1).localPosition + grid_Parent.transform.localPosition + (new Vector3(0, jumpHeight, 0)) + (new Vector3(0, 125, 0));
            adventurerTweenPos.duration = 0.15f;
            adventurerTweenPos.ResetToBeginning();
            adventurerTweenPos.PlayForward();
            yield return new WaitForSeconds(adventurerTweenPos.duration);

            adventurerTweenPos.from = adventurer.transform.localPosition;
            adventurerTweenPos.to = adventurer.transform.localPosition - (new Vector3(0, jumpHeight, 0));
            adventurerTweenPos.duration = 0.2f;
            adventurerTweenPos.ResetToBeginning();
            adventurerTweenPos.PlayForward();
            yield return new WaitForSeconds(adventurerTweenPos.duration);

            // Adventurer flex
            adventurer.GetComponent<Animator>().Play("ExplorerJ_Idle");

            yield return new WaitForSeconds(0.5f);
            // Completes the record with the final value, for example "100÷10=10".
            submission += "=" + start.transform.GetChild(0).GetComponent<UILabel>().text;
            // Plain string equality between the running label and the finish label. The answer
            // text must therefore match eval.ToString's formatting exactly, e.g. "0.5" and not
            // "0.50".
            if (start.transform.GetChild(0).GetComponent<UILabel>().text == finish.transform.GetChild(0).GetComponent<UILabel>().text)
            {
                bool_QuestionCorrect = true;
            }
            else
            {
                bool_QuestionCorrect = false;
            }

            if (bool_QuestionCorrect)
            {
                // Treausre shower
                treasure.SetActive(true);
                // Plays the treasure drop and the coin sound, then waits 1 s before the bridge
                // appears.
                treasure.GetComponent<Animator>().Play("TreasureDrop");
                gameObject.GetComponent<AudioSource>().PlayOneShot(audio_CoinFall);
                yield return new WaitForSeconds(1);

                // Bridge appear
                bridge.SetActive(true);
                // The bridge height is bridge y minus grid_Parent y plus the start platform's y,
                // truncated to int. For example, bridge at 300, grid_Parent at 0 and start at −200
                // gives 100.
                bridge.GetComponent<TweenHeight>().from = 0;
                bridge.GetComponent<TweenHeight>().to = (int)(bridge.transform.localPosition.y - grid_Parent.transform.localPosition.y + grid_Parent.transform.GetChild(0).localPosition.y);
                bridge.GetComponent<TweenHeight>().PlayForward();
                yield return new WaitForSeconds(bridge.GetComponent<TweenHeight>().duration);

                // Adventurer walk bridge
                adventurer.GetComponent<Animator>().Play("ExplorerJ_Succeed");
                yield return new WaitForSeconds(.5f);
            }
            else
            {
                // On a wrong answer, the same animation plays before the grid drops.
                adventurer.GetComponent<Animator>().Play("ExplorerJ_Succeed");
                yield return new WaitForSeconds(.5f);

                gameObject.GetComponent<AudioSource>().PlayOneShot(audio_Fall);
                // grid_Parent's own tween moves every platform together. The adventurer is no
                // longer its child, so it stays in place until its own fall below.
                grid_Parent.GetComponent<TweenPosition>().ResetToBeginning();
                grid_Parent.GetComponent<TweenPosition>().PlayForward();
                yield return new WaitForSeconds(grid_Parent.GetComponent<TweenPosition>().duration + .25f);

                // Adventurer fail
                adventurer.GetComponent<Animator>().Play("ExplorerJ_Failed");
                yield return new WaitForSeconds(0.25f);
                adventurerTweenPos.from = adventurer.transform.localPosition;
                // Falls to (0, −2000) using the duration left from the last leg, which is 0.2 s
                // from the final down tween.
                adventurerTweenPos.to = new Vector2(0, -2000);
                adventurerTweenPos.ResetToBeginning();
                adventurerTweenPos.PlayForward();
                yield return new WaitForSeconds(adventurerTweenPos.duration);
            }

            // Submit
            StartCoroutine(Question_Submit());
        }
    }

    /// <summary>
    /// Waits 0.5 s, plays the intro voice-over, then waits for the value PlayVoiceOverByContext
    /// returns plus 0.2 s before chaining the question prompt.
    /// </summary>
    IEnumerator RunIntroAudio()
    {
        yield return new WaitForSeconds(0.5f);
        gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
        // The returned float is used as the clip length in seconds for the wait.
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);
        isPlayingVO = false;
        StartCoroutine(RunQuestionAudio());
    }

    /// <summary>
    /// Voice-over playback is ignored while another clip is running. isPlayingVO starts false in
    /// OnStart.
    /// </summary>
    public void OnClickQuestionAudio()
    {
        // A tap made while a clip is running is dropped, not queued.
        if (!isPlayingVO)
            StartCoroutine(RunQuestionAudio());
    }

    /// <summary>
    /// Second prompt button with the same gate. Both prompts share isPlayingVO, so either one
    /// blocks the other.
    /// </summary>
    public void OnClickQuestionAudio2()
    {
        if (!isPlayingVO)
            StartCoroutine(RunQuestionAudio2());
    }

    /// <summary>
    /// Sets the gate first, so a tap in the same frame cannot start a second copy, and clears it
    /// only after the clip length plus 0.2 s.
    /// </summary>
    IEnumerator RunQuestionAudio()
    {
        isPlayingVO = true;
        gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10") + 0.2f);
        isPlayingVO = false;
    }

    IEnumerator RunQuestionAudio2()
    {
        isPlayingVO = true;
        gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal") + 0.2f);
        isPlayingVO = false;
    }

    #endregion

    #region Override_LV4 Calculate Methods
    /// <summary>
    /// Turns an operator string into a number with XPath's number(). "x", "X" and "÷" become "*"
    /// and "/", spaces are placed around "+", "-" and "*", and "/" and "%" become XPath's div and
    /// mod. A failed evaluation returns 0, which Anim_Submit then shows as "0.00000".
    /// </summary>
    public static double Evaluate(string expression)
    {
        if (expression.Contains("x")) {
			expression = expression.Replace("x", "*");
		}
        if (expression.Contains("x")) {
			expression = expression.Replace("x", "*");
		}

        // Upper-case "X" is treated as multiplication too, so "5X2" gives 10.
        if (expression.Contains("X")) {
			expression = expression.Replace("X", "*");
		}
        // The division sign used on the platforms becomes "/", which is then rewritten to "div"
        // below.
        if (expression.Contains("÷"))
        {
            expression = expression.Replace("÷", "/");
        }

        // The one-element document only provides a navigator; the expression never reads any nodes
        // from it.
        XPathDocument d = new XPathDocument(new StringReader("<r/>"));
        XPathNavigator v = d.CreateNavigator();
        string e = expression;
        // Puts a space on both sides of each "+", "-" and "*" so the tokens stay apart, e.g.
        // "5*100" becomes "5 * 100" and "1-0.1" becomes "1 - 0.1".
        e = new Regex(@"([\+\-\*])").Replace(e, " ${1} "); //cater for '-2'
        // XPath has no "/" or "%" arithmetic operators, so "100/10" becomes "100 div 10", which
        // evaluates to 10.
        e = e.Replace("/", " div ").Replace("%", " mod "); //cater for / and %
        try { 
            Debug.Log("Evaluating: " + e);
            // Wrapping the expression in number() makes XPath return a double, which the cast
            // needs. An expression XPath cannot parse throws and falls to the catch.
            return (double)v.Evaluate("number(" + e + ")"); 
        }
        catch { 
            Debug.Log("Evaluation Failed");
            // A failure logs and returns 0. Callers cannot tell that apart from a real result of
            // zero.
            return 0; 
        }
    }
    #endregion

    #region Override_LV5+ Set Up Methods
    /// <summary>
    /// Builds one question. It clears the old grid and steps, picks the level, loads question and
    /// answer, clones platforms into a diamond, wires links and operator labels, lays out the
    /// expected-path display, resets the bridge and grid, seats the adventurer on the start
    /// platform and starts Anim_Start.
    /// </summary>
    private void Question_SetUp()
    {
        Debug.Log("Setting Up Question");
        // Destroy previous grid
        NGUITools.DestroyChildren(grid_Parent.transform);
        // Clears steps from the previous question, so Undo and Anim_Submit see only this path.
        list_Steps.Clear();

        // Hides the treasure shown after a previous correct answer.
        treasure.SetActive(false);

        // With loaded data, the level always comes from the adaptive manager, in normal mode too.
        if (questionData != null)
        {
            difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
        }
        else
        {
            // Without data, the level is fixed at "5", so the dummy question uses the largest
            // grid.
            difficulty = "5";
        }

        // Set Up Question
        if (questionData == null)
        {
            // No data: question and answer take the values GenerateDummyQuestions writes into this
            // manager's fields.
            GenerateDummyQuestions();
        }
        else
        {
            Debug.Log("Question Found");
            // GetCurrentQuestion is called twice here. Both calls resolve the same entry because
            // nothing changes the indices in between.
            question = GetCurrentQuestion().question;
            answer = GetCurrentQuestion().answer;
        }

        Debug.Log("Question: " + question);
        Debug.Log("Answer : " + answer);

        // Determine grid
        grid_Width = 0;
        // Operator rows per level: 1 for level 1, 3 for levels 2 and 3, 5 for levels 4 and 5. An
        // unknown level leaves grid_Height at its previous value.
        if (difficulty == "1")
        {
            grid_Height = 1;
        }
        else if (difficulty == "2" || difficulty == "3")
        {
            grid_Height = 3;
        }
        else if (difficulty == "4" || difficulty == "5")
        {
            grid_Height = 5;
        }

        // Adds the start and finish rows, turning 1, 3 or 5 into 3, 5 or 7.
        grid_Height = grid_Height + 2;//add starting and last platform

        // Instantiate grid
        for (int y = 0; y < grid_Height; y++)
        {
            // add width when below half height
            if (y <= (grid_Height / 2))
            {
                // The integer half of the height marks the widest row. For 7 rows, 7 / 2 = 3, so
                // rows 0–3 grow to widths 1, 2, 3, 4 and rows 4–6 shrink to 3, 2, 1, giving 16
                // nodes. Five rows give 1, 2, 3, 2, 1 (9 nodes) and three rows give 1, 2, 1 (4
                // nodes).
                grid_Width++;
            }
            // reduce width when above half width
            else
            {
                // Past the middle, each row loses one node, ending at the single finish platform.
                grid_Width--;
            }

            for (int x = 0; x < grid_Width; x++)
            {
                // start
                if (y == 0)
                {
                    // Labels are set on the template before cloning so the clone carries them. The
                    // start platform gets null text, and the separate start object shows the
                    // question.
                    node1.transform.GetChild(1).GetComponent<UILabel>().text = null;
                    start.transform.GetChild(0).GetComponent<UILabel>().text = question;
                    NGUITools.AddChild(grid_Parent, node1);
                }
                // finish / end
                else if (y == (grid_Height - 1))
                {
                    // The finish clone gets the localized "End" text, and the separate finish
                    // object shows the answer that Anim_Submit compares against.
                    node1.transform.GetChild(1).GetComponent<UILabel>().text = GameSetting.GetLocalizedString("End");
                    finish.transform.GetChild(0).GetComponent<UILabel>().text = answer;
                    NGUITools.AddChild(grid_Parent, node1);
                }
                // intermediates
                else
                {
                    // Every row between the first and last uses the operator template. Its label
                    // is filled in later by the wiring switch.
                    NGUITools.AddChild(grid_Parent, node2);
                }
                // Set name & position of node
                GameObject node = grid_Parent.transform.GetChild(grid_Parent.transform.childCount - 1).gameObject; //also the last child

                // Name equals child index (0, 1, 2, …). The wiring switches use int.Parse on the
                // name, and the clickable checks test the name "0".
                node.name = (grid_Parent.transform.childCount - 1).ToString();

                // Centres each row. With spacing s = node width × 1.5, x = −(grid_Width−1)·s/2 +
                // s·x, so with s = 150 a two-node row sits at −75 and 75. Rows use height × 0.725
                // the same way, and row 0 gets the most negative y.
                node.GetComponent<TweenPosition>().to = new Vector2(-(grid_Width - 1) * ((node2.GetComponent<UIWidget>().width * offsetX)) / 2 + (node2.GetComponent<UIWidget>().width * offsetX) * x,
                                                                    -(grid_Height - 1) * ((node2.GetComponent<UIWidget>().height * offsetY)) / 2 + (node2.GetComponent<UIWidget>().height * offsetY) * y);

                // The clone starts 2000 below its final position, and that position is also the
                // tween's from. Anim_Start's PlayForward then raises it into place.
                node.GetComponent<TweenPosition>().from = node.transform.localPosition = new Vector2(node.GetComponent<TweenPosition>().to.x, node.GetComponent<TweenPosition>().to.y - 2000);
            }
        }

        // Determine nodes
        foreach (Transform node in grid_Parent.transform)
        {
            // links points at the node's own list, so the Add calls change the node directly. Each
            // node links to the one or two nodes diagonally above it; in the 9-node diamond, node
            // 1 links to 3 and 4 and node 2 links to 4 and 5.
            List<GameObject> links = node.GetComponent<Node_P247_AL>().list_LinkedNodes;
            // P247 - Math Chef
            if (planetID == "247")
            {

                // Difficulty.1
                if (difficulty == "1")
                {
                    // Four nodes: start 0 branches to 1 and 2, and both lead to the finish, 3. A
                    // start of 100 with target 10 is solved through node 2, "100÷10".
                    switch (int.Parse(node.name))
                    {
                        // start (can only go to 2 possibilities)
                        case 0:
                            links.Add(grid_Parent.transform.GetChild(1).gameObject);
                            links.Add(grid_Parent.transform.GetChild(2).gameObject);
                            break;
                        case 1:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            links.Add(grid_Parent.transform.GetChild(3).gameObject);
                            break;
                        case 2:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            links.Add(grid_Parent.transform.GetChild(3).gameObject);
                            break;
                        // Solo finish, nothing more to add
                        case 3:
                            break;
                        // Error in Switch Case
                        default:
                            Debug.Log("Unusual Switch Case: " + node.name);
                            break;
                    }
                }
                // Difficulty.2 & 3
                else if (difficulty == "2" || difficulty == "3")
                {
                    // Nine nodes in rows 0 | 1 2 | 3 4 5 | 6 7 | 8, so every path passes three
                    // operators. Node 8, the finish, has no case and reaches default, which only
                    // logs.
                    switch (int.Parse(node.name))
                    {
                        // start (can only go to 2 possibilities)
                        case 0:
                            links.Add(grid_Parent.transform.GetChild(1).gameObject);
                            links.Add(grid_Parent.transform.GetChild(2).gameObject);

                            break;
                        case 1:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            links.Add(grid_Parent.transform.GetChild(3).gameObject);
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            break;
                        case 2:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            links.Add(grid_Parent.transform.GetChild(5).gameObject);
                            break;
                        case 3:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            links.Add(grid_Parent.transform.GetChild(6).gameObject);
                            break;
                        case 4:
                            // "x1" leaves the value unchanged, e.g. 100 stays 100, so a path
                            // through node 4 makes only two real changes.
                            node.GetChild(1).GetComponent<UILabel>().text = "x1";
                            links.Add(grid_Parent.transform.GetChild(6).gameObject);
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            break;
                        case 5:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            break;
                        case 6:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            break;
                        case 7:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            break;
                        // Error in Switch Case
                        default:
                            Debug.Log("Unusual Switch Case: " + node.name);
                            break;
                    }
                }
                // Difficulty.4 & 5
                else if (difficulty == "4" || difficulty == "5")
                {
                    // Sixteen nodes in rows 0 | 1 2 | 3 4 5 | 6 7 8 9 | 10 11 12 | 13 14 | 15, so
                    // every path passes five operators. Node 15, the finish, reaches default.
                    switch (int.Parse(node.name))
                    {
                        // start (can only go to 2 possibilities)
                        case 0:
                            links.Add(grid_Parent.transform.GetChild(1).gameObject);
                            links.Add(grid_Parent.transform.GetChild(2).gameObject);

                            break;
                        case 1:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            links.Add(grid_Parent.transform.GetChild(3).gameObject);
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            break;
                        case 2:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            links.Add(grid_Parent.transform.GetChild(5).gameObject);
                            break;
                        case 3:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            links.Add(grid_Parent.transform.GetChild(6).gameObject);
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            break;
                        case 4:
                            node.GetChild(1).GetComponent<UILabel>().text = "x1";
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            break;
                        case 5:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            links.Add(grid_Parent.transform.GetChild(9).gameObject);
                            break;
                        case 6:
                            node.GetChild(1).GetComponent<UILabel>().text = "x1";
                            links.Add(grid_Parent.transform.GetChild(10).gameObject);
                            break;
                        case 7:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            links.Add(grid_Parent.transform.GetChild(10).gameObject);
                            links.Add(grid_Parent.transform.GetChild(11).gameObject);
                            break;
                        case 8:
                            // "÷1" leaves the value unchanged, just as "x1" does.
                            node.GetChild(1).GetComponent<UILabel>().text = "÷1";
                            links.Add(grid_Parent.transform.GetChild(11).gameObject);
                            links.Add(grid_Parent.transform.GetChild(12).gameObject);
                            break;
                        case 9:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷1";
                            links.Add(grid_Parent.transform.GetChild(12).gameObject);
                            break;
                        case 10:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            links.Add(grid_Parent.transform.GetChild(13).gameObject);
                            break;
                        case 11:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷1";
                            links.Add(grid_Parent.transform.GetChild(13).gameObject);
                            links.Add(grid_Parent.transform.GetChild(14).gameObject);
                            break;
                        case 12:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            links.Add(grid_Parent.transform.GetChild(14).gameObject);
                            break;
                        case 13:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            links.Add(grid_Parent.transform.GetChild(15).gameObject);
                            break;
                        case 14:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            links.Add(grid_Parent.transform.GetChild(15).gameObject);
                            break;
                        // Error in Switch Case
                        default:
                            Debug.Log("Unusual Switch Case: " + node.name);
                            break;
                    }
                }
            }
            // P255 - Math Archaeologist
            else if (planetID == "255")
            {
                // RESIZE & reset alignment due to inconsistent new char
                if (node != grid_Parent.transform.GetChild(0) && node != grid_Parent.transform.GetChild(grid_Parent.transform.childCount - 1))
                {
                    // Applies to operator platforms only. Below level 4, the operator label is
                    // centred at width 135 and the exponent label (child 6) is cleared, so only
                    // the operator shows.
                    if (int.Parse(difficulty) < 4)
                    {
                        node.GetChild(1).localPosition = new Vector2(0, 10);
                        node.GetChild(1).GetComponent<UIWidget>().width = 135;
                        node.GetChild(6).GetComponent<UILabel>().text = string.Empty;

                    }
                    else
                    {
                        // At levels 4 and 5, the label shifts to x −19 at width 110 to make room
                        // for the exponent shown in child 6.
                        node.GetChild(1).localPosition = new Vector2(-19, 10);
                        node.GetChild(1).GetComponent<UIWidget>().width = 110;
                    }
                }
                // Difficulty.1
                if (difficulty == "1")
                {
                    // Same four-node wiring and labels as planetID "247" at this level. The values
                    // here go through float parsing in the display logic below.
                    switch (int.Parse(node.name))
                    {
                        // start (can only go to 2 possibilities)
                        case 0:
                            links.Add(grid_Parent.transform.GetChild(1).gameObject);
                            links.Add(grid_Parent.transform.GetChild(2).gameObject);
                            break;
                        case 1:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            links.Add(grid_Parent.transform.GetChild(3).gameObject);
                            break;
                        case 2:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            links.Add(grid_Parent.transform.GetChild(3).gameObject);
                            break;
                        // Solo finish, nothing more to add
                        case 3:
                            break;
                        // Error in Switch Case
                        default:
                            Debug.Log("Unusual Switch Case: " + node.name);
                            break;
                    }
                }
                // Difficulty.2 & 3
                else if (difficulty == "2" || difficulty == "3")
                {
                    switch (int.Parse(node.name))
                    {
                        // start (can only go to 2 possibilities)
                        case 0:
                            links.Add(grid_Parent.transform.GetChild(1).gameObject);
                            links.Add(grid_Parent.transform.GetChild(2).gameObject);

                            break;
                        case 1:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            links.Add(grid_Parent.transform.GetChild(3).gameObject);
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            break;
                        case 2:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            links.Add(grid_Parent.transform.GetChild(5).gameObject);
                            break;
                        case 3:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            links.Add(grid_Parent.transform.GetChild(6).gameObject);
                            break;
                        case 4:
                            node.GetChild(1).GetComponent<UILabel>().text = "x1";
                            links.Add(grid_Parent.transform.GetChild(6).gameObject);
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            break;
                        case 5:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            break;
                        case 6:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            break;
                        case 7:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            break;
                        // Error in Switch Case
                        default:
                            Debug.Log("Unusual Switch Case: " + node.name);
                            break;
                    }
                }
                // Difficulty.4 (number)
                else if (difficulty == "4")
                {
                    // Level 4 for "255": each operator also gets an exponent in child 6, and
                    // Anim_Submit uses 10 to that power. "x10" with "1" multiplies by 10, while
                    // "÷10" with "2" divides by 100.
                    switch (int.Parse(node.name))
                    {
                        // start (can only go to 2 possibilities)
                        case 0:
                            links.Add(grid_Parent.transform.GetChild(1).gameObject);
                            links.Add(grid_Parent.transform.GetChild(2).gameObject);

                            break;
                        case 1:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(3).gameObject);
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            break;
                        case 2:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            links.Add(grid_Parent.transform.GetChild(5).gameObject);
                            break;
                        case 3:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(6).gameObject);
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            break;
                        case 4:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            break;
                        case 5:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            links.Add(grid_Parent.transform.GetChild(9).gameObject);
                            break;
                        case 6:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(10).gameObject);
                            break;
                        case 7:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(10).gameObject);
                            links.Add(grid_Parent.transform.GetChild(11).gameObject);
                            break;
                        case 8:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(11).gameObject);
                            links.Add(grid_Parent.transform.GetChild(12).gameObject);
                            break;
                        case 9:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(12).gameObject);
                            break;
                        case 10:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(13).gameObject);
                            break;
                        case 11:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            // This is the only level-4 platform with exponent 2, so any path
                            // through node 11 divides by 100 in a single step.
                            node.GetChild(6).GetComponent<UILabel>().text = "2";
                            links.Add(grid_Parent.transform.GetChild(13).gameObject);
                            links.Add(grid_Parent.transform.GetChild(14).gameObject);
                            break;
                        case 12:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(14).gameObject);
                            break;
                        case 13:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(15).gameObject);
                            break;
                        case 14:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(15).gameObject);
                            break;
                        // Error in Switch Case
                        default:
                            Debug.Log("Unusual Switch Case: " + node.name);
                            break;
                    }
                }
                // Difficulty.5 (number)
                else if (difficulty == "5")
                {
                    // Same layout as level 4, with more exponents of 2 and 3. For example, node
                    // 11's "÷10" with "3" divides by 1000. This level's default case breaks
                    // without logging.
                    switch (int.Parse(node.name))
                    {
                        // start (can only go to 2 possibilities)
                        case 0:
                            links.Add(grid_Parent.transform.GetChild(1).gameObject);
                            links.Add(grid_Parent.transform.GetChild(2).gameObject);
                            break;
                        case 1:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(3).gameObject);
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            break;
                        case 2:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            links.Add(grid_Parent.transform.GetChild(5).gameObject);
                            break;
                        case 3:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(6).gameObject);
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            break;
                        case 4:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            node.GetChild(6).GetComponent<UILabel>().text = "2";
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            break;
                        case 5:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            links.Add(grid_Parent.transform.GetChild(9).gameObject);
                            break;
                        case 6:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(10).gameObject);
                            break;
                        case 7:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(10).gameObject);
                            links.Add(grid_Parent.transform.GetChild(11).gameObject);
                            break;
                        case 8:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(11).gameObject);
                            links.Add(grid_Parent.transform.GetChild(12).gameObject);
                            break;
                        case 9:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            node.GetChild(6).GetComponent<UILabel>().text = "2";
                            links.Add(grid_Parent.transform.GetChild(12).gameObject);
                            break;
                        case 10:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            node.GetChild(6).GetComponent<UILabel>().text = "2";
                            links.Add(grid_Parent.transform.GetChild(13).gameObject);
                            break;
                        case 11:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            // Exponent 3 turns this platform into a single division by 1000.
                            node.GetChild(6).GetComponent<UILabel>().text = "3";
                            links.Add(grid_Parent.transform.GetChild(13).gameObject);
                            links.Add(grid_Parent.transform.GetChild(14).gameObject);
                            break;
                        case 12:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            node.GetChild(6).GetComponent<UILabel>().text = "2";
                            links.Add(grid_Parent.transform.GetChild(14).gameObject);
                            break;
                        case 13:
                            node.GetChild(1).GetComponent<UILabel>().text = "x10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(15).gameObject);
                            break;
                        case 14:
                            node.GetChild(1).GetComponent<UILabel>().text = "÷10";
                            node.GetChild(6).GetComponent<UILabel>().text = "1";
                            links.Add(grid_Parent.transform.GetChild(15).gameObject);
                            break;
                        default:
                            break;
                    }
                }
            }
            // P258 - Math Ace
            else if (planetID == "258")
            {
                // Difficulty.1
                if (difficulty == "1")
                {
                    // Additive operators. From the dummy start of 1, node 1 gives 1.1 and node 2
                    // gives 1.01.
                    switch (int.Parse(node.name))
                    {
                        // start (can only go to 2 possibilities)
                        case 0:
                            links.Add(grid_Parent.transform.GetChild(1).gameObject);
                            links.Add(grid_Parent.transform.GetChild(2).gameObject);
                            break;
                        // +0.1
                        case 1:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.1";
                            links.Add(grid_Parent.transform.GetChild(3).gameObject);
                            break;
                        // +0.01
                        case 2:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.01";
                            links.Add(grid_Parent.transform.GetChild(3).gameObject);
                            break;
                        // Solo finish, nothing more to add
                        case 3:
                            break;
                        // Error in Switch Case
                        default:
                            Debug.Log("Unusual Switch Case: " + node.name);
                            break;
                    }
                }
                // Difficulty.2 (only .01, .1, .4, .04, .07, .09 & .9)
                else if (difficulty == "2")
                {
                    // Additions only, with each path adding three steps. Nodes 1 → 3 → 6 give
                    // +0.01 +0.4 +0.09 = +0.5, the first sum the level-2 display tests for.
                    switch (int.Parse(node.name))
                    {
                        // start (can only go to 2 possibilities)
                        case 0:
                            links.Add(grid_Parent.transform.GetChild(1).gameObject);
                            links.Add(grid_Parent.transform.GetChild(2).gameObject);
                            break;
                        case 1:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.01";
                            links.Add(grid_Parent.transform.GetChild(3).gameObject);
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            break;
                        case 2:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.1";
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            links.Add(grid_Parent.transform.GetChild(5).gameObject);
                            break;
                        case 3:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.4";
                            links.Add(grid_Parent.transform.GetChild(6).gameObject);
                            break;
                        case 4:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.04";
                            links.Add(grid_Parent.transform.GetChild(6).gameObject);
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            break;
                        case 5:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.07";
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            break;
                        case 6:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.09";
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            break;
                        case 7:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.9";
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            break;
                        // Error in Switch Case
                        default:
                            Debug.Log("Unusual Switch Case: " + node.name);
                            break;
                    }
                }
                // Difficulty.3 (only .01, .1, .4, .04, .07, .09 & .9)
                else if (difficulty == "3")
                {
                    // Same graph as level 2 with every step negated, so nodes 1 → 3 → 6 take away
                    // 0.5.
                    switch (int.Parse(node.name))
                    {
                        // start (can only go to 2 possibilities)
                        case 0:
                            links.Add(grid_Parent.transform.GetChild(1).gameObject);
                            links.Add(grid_Parent.transform.GetChild(2).gameObject);
                            break;
                        case 1:
                            node.GetChild(1).GetComponent<UILabel>().text = "-0.01";
                            links.Add(grid_Parent.transform.GetChild(3).gameObject);
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            break;
                        case 2:
                            node.GetChild(1).GetComponent<UILabel>().text = "-0.1";
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            links.Add(grid_Parent.transform.GetChild(5).gameObject);
                            break;
                        case 3:
                            node.GetChild(1).GetComponent<UILabel>().text = "-0.4";
                            links.Add(grid_Parent.transform.GetChild(6).gameObject);
                            break;
                        case 4:
                            node.GetChild(1).GetComponent<UILabel>().text = "-0.04";
                            links.Add(grid_Parent.transform.GetChild(6).gameObject);
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            break;
                        case 5:
                            node.GetChild(1).GetComponent<UILabel>().text = "-0.07";
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            break;
                        case 6:
                            node.GetChild(1).GetComponent<UILabel>().text = "-0.09";
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            break;
                        case 7:
                            node.GetChild(1).GetComponent<UILabel>().text = "-0.9";
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            break;
                        // Error in Switch Case
                        default:
                            Debug.Log("Unusual Switch Case: " + node.name);
                            break;
                    }
                }
                // Difficulty.4 (All number)
                else if (difficulty == "4")
                {
                    // Sixteen-node additions. Nodes 1 → 3 → 6 → 10 → 13 give +0.1 +0.3 +0.04 +0.02
                    // +0.01 = +0.47, which matches the first level-4 display test.
                    switch (int.Parse(node.name))
                    {
                        // start (can only go to 2 possibilities)
                        case 0:
                            links.Add(grid_Parent.transform.GetChild(1).gameObject);
                            links.Add(grid_Parent.transform.GetChild(2).gameObject);
                            break;
                        // +0.1
                        case 1:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.1";
                            links.Add(grid_Parent.transform.GetChild(3).gameObject);
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            break;
                        case 2:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.09";
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            links.Add(grid_Parent.transform.GetChild(5).gameObject);
                            break;
                        case 3:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.3";
                            links.Add(grid_Parent.transform.GetChild(6).gameObject);
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            break;
                        case 4:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.05";
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            break;
                        case 5:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.08";
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            links.Add(grid_Parent.transform.GetChild(9).gameObject);
                            break;
                        case 6:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.04";
                            links.Add(grid_Parent.transform.GetChild(10).gameObject);
                            break;
                        case 7:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.5";
                            links.Add(grid_Parent.transform.GetChild(10).gameObject);
                            links.Add(grid_Parent.transform.GetChild(11).gameObject);
                            break;
                        case 8:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.6";
                            links.Add(grid_Parent.transform.GetChild(11).gameObject);
                            links.Add(grid_Parent.transform.GetChild(12).gameObject);
                            break;
                        case 9:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.7";
                            links.Add(grid_Parent.transform.GetChild(12).gameObject);
                            break;
                        case 10:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.02";
                            links.Add(grid_Parent.transform.GetChild(13).gameObject);
                            break;
                        case 11:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.07";
                            links.Add(grid_Parent.transform.GetChild(13).gameObject);
                            links.Add(grid_Parent.transform.GetChild(14).gameObject);
                            break;
                        case 12:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.06";
                            links.Add(grid_Parent.transform.GetChild(14).gameObject);
                            break;
                        case 13:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.01";
                            links.Add(grid_Parent.transform.GetChild(15).gameObject);
                            break;
                        case 14:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.9";
                            links.Add(grid_Parent.transform.GetChild(15).gameObject);
                            break;
                        // Error in Switch Case
                        default:
                            Debug.Log("Unusual Switch Case: " + node.name);
                            break;
                    }
                }
                // Difficulty.5 (All number)
                else if (difficulty == "5")
                {
                    // Signed steps. Nodes 1 → 3 → 6 → 10 → 13 give +0.1 −0.3 −0.02 +0.07 +0.01 =
                    // −0.14, the first sum the level-5 display checks.
                    switch (int.Parse(node.name))
                    {
                        // start (can only go to 2 possibilities)
                        case 0:
                            links.Add(grid_Parent.transform.GetChild(1).gameObject);
                            links.Add(grid_Parent.transform.GetChild(2).gameObject);

                            break;
                        // +0.1
                        case 1:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.1";
                            links.Add(grid_Parent.transform.GetChild(3).gameObject);
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);

                            break;
                        case 2:
                            node.GetChild(1).GetComponent<UILabel>().text = "-0.05";
                            links.Add(grid_Parent.transform.GetChild(4).gameObject);
                            links.Add(grid_Parent.transform.GetChild(5).gameObject);
                            break;
                        case 3:
                            node.GetChild(1).GetComponent<UILabel>().text = "-0.3";
                            links.Add(grid_Parent.transform.GetChild(6).gameObject);
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            break;
                        case 4:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.6";
                            links.Add(grid_Parent.transform.GetChild(7).gameObject);
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            break;
                        case 5:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.09";
                            links.Add(grid_Parent.transform.GetChild(8).gameObject);
                            links.Add(grid_Parent.transform.GetChild(9).gameObject);
                            break;
                        case 6:
                            node.GetChild(1).GetComponent<UILabel>().text = "-0.02";
                            links.Add(grid_Parent.transform.GetChild(10).gameObject);
                            break;
                        case 7:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.3";
                            links.Add(grid_Parent.transform.GetChild(10).gameObject);
                            links.Add(grid_Parent.transform.GetChild(11).gameObject);
                            break;
                        case 8:
                            node.GetChild(1).GetComponent<UILabel>().text = "-0.2";
                            links.Add(grid_Parent.transform.GetChild(11).gameObject);
                            links.Add(grid_Parent.transform.GetChild(12).gameObject);
                            break;
                        case 9:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.7";
                            links.Add(grid_Parent.transform.GetChild(12).gameObject);
                            break;
                        case 10:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.07";
                            links.Add(grid_Parent.transform.GetChild(13).gameObject);
                            break;
                        case 11:
                            node.GetChild(1).GetComponent<UILabel>().text = "-0.7";
                            links.Add(grid_Parent.transform.GetChild(13).gameObject);
                            links.Add(grid_Parent.transform.GetChild(14).gameObject);
                            break;
                        case 12:
                            node.GetChild(1).GetComponent<UILabel>().text = "-0.05";
                            links.Add(grid_Parent.transform.GetChild(14).gameObject);
                            break;
                        case 13:
                            node.GetChild(1).GetComponent<UILabel>().text = "+0.01";
                            links.Add(grid_Parent.transform.GetChild(15).gameObject);
                            break;
                        case 14:
                            node.GetChild(1).GetComponent<UILabel>().text = "-0.1";
                            links.Add(grid_Parent.transform.GetChild(15).gameObject);
                            break;
                        // Error in Switch Case
                        default:
                            Debug.Log("Unusual Switch Case: " + node.name);
                            break;
                    }
                }
            }
        }

        // Miss Input
        NodeCurrentSwapTo(grid_Parent.transform.GetChild(0).gameObject);

        // Set Up Correct Answer Display
        animStuff_UiWidget.width = correctAnsDisplay_LineUiWidget.width = (int)((157.5f) * (grid_Height - 3));
        // Before this the start becomes current with its marker shown. The display width is 157.5
        // per gap between slots, (grid_Height − 3) gaps, so 0, 315 or 630 for 3, 5 or 7 rows. The
        // line starts at −width/2 so it spans from the first slot to the last.
        correctAnsDisplay_LineUiWidget.transform.localPosition = new Vector2(-animStuff_UiWidget.width / 2, 0);

        // Fewer slots get a larger scale: 2.5 for one slot, 1.5 for three, 1 for five.
        if (difficulty == "1")
        {
            correctAnsDisplay.animStuff_Parent.localScale = new Vector2(2.5f, 2.5f);
        }
        else if (difficulty == "2" || difficulty == "3")
        {
            correctAnsDisplay.animStuff_Parent.localScale = new Vector2(1.5f, 1.5f);
        }
        else
        {
            correctAnsDisplay.animStuff_Parent.localScale = Vector2.one;
        }

        // Hides every slot first, so slots used by a larger previous grid do not stay visible.
        foreach (Transform child in correctAnsDisplay_NodeParent)
        {
            child.gameObject.SetActive(false);
        }

        // Shows one slot per operator row (1, 3 or 5) at −width/2 + 157.5·i. For 7 rows that
        // places them at −315, −157.5, 0, 157.5 and 315.
        for (int i = 0; i < (grid_Height - 2); i++)
        {
            Transform tempDisplayNodeChild = correctAnsDisplay_NodeParent.GetChild(i);
            tempDisplayNodeChild.gameObject.SetActive(true);
            tempDisplayNodeChild.localPosition = new Vector2(-animStuff_UiWidget.width / 2 + 157.5f * i, 0);
        }

        // P247 - Math Chef
        if (planetID == "247")
        {
            // Difficulty.1
            if (difficulty == "1")
            {
                // For level 1, a larger start means the path divides: 100 → 10 shows "÷10". An
                // equal or smaller start shows "x10".
                if (int.Parse(question) > int.Parse(answer))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "÷10";
                }
                else
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                }
            }
            // Difficulty.2 & 3
            else if (difficulty == "2" || difficulty == "3")
            {
                // Levels 2 and 3: a decrease picks between a net ÷10 and a net ÷100 path, an
                // increase mirrors this with x10 or x100, and equal values get x10 x1 ÷10.
                if (int.Parse(question) > int.Parse(answer))
                {
                    // Integer division decides the ÷10 case. 100 / 10 = 10 picks ÷10 ÷10 x10 (100
                    // → 10 → 1 → 10), and 105 / 10 is also 10, so a start of 105 with target 10
                    // takes this branch too.
                    if (int.Parse(question) / 10 == int.Parse(answer))
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "x10";
                    }
                    else
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x1";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "÷10";
                    }
                }
                else if (int.Parse(question) < int.Parse(answer))
                {
                    if (int.Parse(question) * 10 == int.Parse(answer))
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "÷10";
                    }
                    else
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x1";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "x10";
                    }
                }
                else
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x1";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "÷10";
                }
            }
            // Difficulty.4 & 5
            else if (difficulty == "4" || difficulty == "5")
            {
                // Five slots whose net factor is ÷10 when q/10 == a, ÷100 for other decreases, x10
                // or x100 for increases, and x1 for equal values. For example, ÷10 x1 x10 ÷1 ÷10
                // turns 100 into 10.
                if (int.Parse(question) > int.Parse(answer))
                {
                    if (int.Parse(question) / 10 == int.Parse(answer))
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x1";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷1";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "÷10";
                    }
                    else
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x1";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "÷1";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷1";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "÷10";
                    }
                }
                else if (int.Parse(question) < int.Parse(answer))
                {
                    if (int.Parse(question) * 10 == int.Parse(answer))
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "x10";
                    }
                    else
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x1";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "x10";
                    }
                }
                else
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "÷10";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "x1";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷10";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "x10";
                }
            }
        }
        // P255 - Math Archaeologist
        else if (planetID == "255")
        {
            // Slots mirror the platform layout. Below level 4 the operator label is centred and
            // the exponent label cleared; from level 4 the label shifts to x −19.
            foreach (Transform child in correctAnsDisplay_NodeParent)
            {
                if (int.Parse(difficulty) < 4)
                {
                    child.GetChild(0).localPosition = new Vector2(0, child.GetChild(0).localPosition.y);
                    child.GetChild(1).GetComponent<UILabel>().text = string.Empty;
                }
                else
                {
                    child.GetChild(0).localPosition = new Vector2(-19, child.GetChild(0).localPosition.y);
                }
            }

            // Difficulty.1
            if (difficulty == "1")
            {
                // float.Parse is used here, so decimal starts work. A larger start shows "÷10",
                // e.g. 0.5 → 0.05.
                if (float.Parse(question) > float.Parse(answer))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "÷10";
                }
                else
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                }
            }
            // Difficulty.2 & 3
            else if (difficulty == "2" || difficulty == "3")
            {
                if (float.Parse(question) > float.Parse(answer))
                {
                    // Mathf.Approximately absorbs float rounding, e.g. 0.5 / 10 compared with
                    // 0.05, which exact equality could miss.
                    if (Mathf.Approximately((float.Parse(question) / 10), float.Parse(answer)))
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "x10";
                    }
                    else
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x1";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "÷10";
                    }
                }
                else if (float.Parse(question) < float.Parse(answer))
                {
                    if (Mathf.Approximately((float.Parse(question) * 10), float.Parse(answer)))
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "÷10";
                    }
                    else
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x1";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "x10";
                    }
                }
                else
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x1";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "÷10";
                }
            }
            // Difficulty.4 (number)
            else if (difficulty == "4")
            {
                if (float.Parse(question) > float.Parse(answer))
                {
                    // Each branch sets an operator and an exponent per slot, and the net power of
                    // ten matches the tested ratio. The q/10 branch gives 10¹·10¹·10⁻¹·10⁻¹·10⁻¹ =
                    // 10⁻¹.
                    if (Mathf.Approximately((float.Parse(question) / 10), float.Parse(answer)))
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "1";
                    }
                    else if (Mathf.Approximately((float.Parse(question) / 100), float.Parse(answer)))
                    {
                        // Ratio 1/100: ÷10¹ x10¹ ÷10¹ ÷10² x10¹ nets 10⁻², e.g. 5 → 0.05.
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "2";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "1";
                    }
                    else
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "2";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "1";
                    }
                }
                else if (float.Parse(question) < float.Parse(answer))
                {
                    if (Mathf.Approximately((float.Parse(question) * 10), float.Parse(answer)))
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "1";
                    }
                    else if (Mathf.Approximately((float.Parse(question) * 100), float.Parse(answer)))
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "2";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "1";
                    }
                    else
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "1";
                    }
                }
                else
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x10";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "1";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "÷10";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "1";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷10";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "2";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "x10";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "1";
                }
            }
            // Difficulty.5 (number)
            else if (difficulty == "5")
            {
                // Level 5 uses exponents up to 3. The q/1000 branch further down sets ÷10¹ x10¹
                // ÷10¹ ÷10³ x10¹, a net 10⁻³.
                if (float.Parse(question) > float.Parse(answer))
                {
                    if (Mathf.Approximately((float.Parse(question) / 10), float.Parse(answer)))
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "2";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "2";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "1";
                    }
                    else if (Mathf.Approximately((float.Parse(question) / 100), float.Parse(answer)))
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "2";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "3";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "1";
                    }
                    else if (Mathf.Approximately((float.Parse(question) / 1000), float.Parse(answer)))
                    {
                        // Matched when the answer is a thousandth of the start, e.g. 50 → 0.05.
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "3";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "1";
                    }
                    else
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "2";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "3";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "1";
                    }
                }
                else if (float.Parse(question) < float.Parse(answer))
                {
                    if (Mathf.Approximately((float.Parse(question) * 10), float.Parse(answer)))
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "2";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "2";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "1";
                    }
                    else if (Mathf.Approximately((float.Parse(question) * 100), float.Parse(answer)))
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "2";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "3";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "1";
                    }
                    else
                    {
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "2";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "1";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "x10";
                        correctAnsDisplay_NodeParent.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "2";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "÷10";
                        correctAnsDisplay_NodeParent.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "1";
                    }
                }
                else
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "x10";
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(1).GetComponent<UILabel>().text = "1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "x10";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "2";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "x10";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(1).GetComponent<UILabel>().text = "1";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "÷10";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(1).GetComponent<UILabel>().text = "3";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "÷10";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "1";
                }
            }
        }
        // P258 - Math Ace
        else if (planetID == "258")
        {
            // Difficulty.1
            if (difficulty == "1")
            {
                // Exact float equality here, unlike the Approximately tests used elsewhere. If it
                // fails, the slot shows "+0.01".
                if (float.Parse(question) + 0.1f == float.Parse(answer))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                }
                else
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
            }
            // Difficulty.2 (only .01, .1, .4, .04, .07, .09 & .9)
            else if (difficulty == "2")
            {
                // Each test compares answer − question with the sum of the three labels it sets,
                // e.g. +0.01 +0.4 +0.09 = 0.5. The final group is the fallback when no sum
                // matches.
                if (Mathf.Approximately(float.Parse(question) + 0.5f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.4";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.09";
                }
                else if (Mathf.Approximately(float.Parse(question) + 0.14f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.04";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.09";
                }
                else if (Mathf.Approximately(float.Parse(question) + 0.95f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.04";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.9";
                }
                else if (Mathf.Approximately(float.Parse(question) + 0.23f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.04";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.09";
                }
                else if (Mathf.Approximately(float.Parse(question) + 1.04f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.04";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.9";
                }
                else
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.07";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.9";
                }
            }
            // Difficulty.3 (only .01, .1, .4, .04, .07, .09 & .9)
            else if (difficulty == "3")
            {
                // The subtraction mirror of level 2, e.g. −0.01 −0.4 −0.09 = −0.5, so a start of 1
                // with target 0.5 lands here.
                if (Mathf.Approximately(float.Parse(question) - 0.5f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "-0.01";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "-0.4";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "-0.09";
                }
                else if (Mathf.Approximately(float.Parse(question) - 0.14f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "-0.01";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "-0.04";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "-0.09";
                }
                else if (Mathf.Approximately(float.Parse(question) - 0.95f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "-0.01";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "-0.04";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "-0.9";
                }
                else if (Mathf.Approximately(float.Parse(question) - 0.23f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "-0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "-0.04";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "-0.09";
                }
                else if (Mathf.Approximately(float.Parse(question) - 1.04f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "-0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "-0.04";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "-0.9";
                }
                else
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "-0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "-0.07";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "-0.9";
                }
            }
            // Difficulty.4 (All number)
            else if (difficulty == "4")
            {
                // The same pattern with five labels, e.g. 0.1 + 0.3 + 0.04 + 0.02 + 0.01 = 0.47.
                // This level and level 5 have no final else, so a pair that matches no sum leaves
                // the slot labels as they were.
                if (Mathf.Approximately(float.Parse(question) + 0.47f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.3";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.04";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.02";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) + 0.93f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.3";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.5";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.02";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) + 0.98f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.3";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.5";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.07";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) + 1.87f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.3";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.5";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.07";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.9";
                }
                else if (Mathf.Approximately(float.Parse(question) + 0.68f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.05";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.5";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.02";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) + 0.73f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.05";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.5";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.07";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) + 1.62f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.05";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.5";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.07";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.9";
                }
                else if (Mathf.Approximately(float.Parse(question) + 2.03f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.05";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.07";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) + 2.11f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.05";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.07";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.09";
                }
                else if (Mathf.Approximately(float.Parse(question) + 1.72f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.05";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.07";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.9";
                }
                else if (Mathf.Approximately(float.Parse(question) + 1.71f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.05";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.06";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.9";
                }

                else if (Mathf.Approximately(float.Parse(question) + 0.67f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.09";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.05";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.5";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.02";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) + 0.72f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.09";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.05";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.5";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.07";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) + 0.82f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.09";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.05";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.07";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) + 1.7f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.09";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.05";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.06";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.9";
                }

                else if (Mathf.Approximately(float.Parse(question) + 0.31f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.09";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.08";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.07";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) + 1.74f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.09";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.08";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.07";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.9";
                }
                else if (Mathf.Approximately(float.Parse(question) + 1.73f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.09";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.08";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.06";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.9";
                }
                else if (Mathf.Approximately(float.Parse(question) + 1.83f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.09";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.08";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.7";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.06";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.9";
                }
            }
            else if (difficulty == "5")
            {
                // Signed steps, e.g. +0.1 −0.3 −0.02 +0.07 +0.01 = −0.14, so a start of 1 with
                // target 0.86 lands here.
                if (Mathf.Approximately(float.Parse(question) - 0.14f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "-0.3";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "-0.02";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.07";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) + 0.18f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "-0.3";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.3";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.07";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) - 0.59f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "-0.3";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.3";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "-0.7";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) - 0.7f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "-0.3";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.3";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "-0.7";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "-0.1";
                }
                else if (Mathf.Approximately(float.Parse(question) + 1.08f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.3";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.07";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) + 0.2f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.3";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "-0.7";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "-0.1";
                }
                else if (Mathf.Approximately(float.Parse(question) - 0.19f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "-0.2";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "-0.7";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) - 0.3f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "-0.2";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "-0.7";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "-0.1";
                }
                else if (Mathf.Approximately(float.Parse(question) + 0.35f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "+0.1";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "-0.2";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "-0.05";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "-0.1";
                }
                else if (Mathf.Approximately(float.Parse(question) - 0.93f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "-0.05";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.3";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "+0.07";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) + 0.16f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "-0.05";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.3";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "-0.7";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) + 0.05f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "-0.05";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.3";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "-0.7";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "-0.1";
                }

                else if (Mathf.Approximately(float.Parse(question) - 0.34f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "-0.05";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.6";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "-0.2";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "-0.7";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) + 0.85f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "-0.05";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.09";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "-0.2";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "-0.7";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "+0.01";
                }
                else if (Mathf.Approximately(float.Parse(question) - 0.31f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "-0.05";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.09";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "-0.2";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "-0.05";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "-0.1";
                }
                else if (Mathf.Approximately(float.Parse(question) + 0.59f, float.Parse(answer)))
                {
                    correctAnsDisplay_NodeParent.GetChild(0).GetChild(0).GetComponent<UILabel>().text = "-0.05";
                    correctAnsDisplay_NodeParent.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "+0.09";
                    correctAnsDisplay_NodeParent.GetChild(2).GetChild(0).GetComponent<UILabel>().text = "+0.7";
                    correctAnsDisplay_NodeParent.GetChild(3).GetChild(0).GetComponent<UILabel>().text = "-0.05";
                    correctAnsDisplay_NodeParent.GetChild(4).GetChild(0).GetComponent<UILabel>().text = "-0.1";
                }
            }
        }

        // Reset
        grid_Parent.GetComponent<TweenPosition>().ResetToBeginning();
        // Before this the grid's tween is reset. The bridge is shrunk and hidden here, undoing a
        // previous drop or a raised bridge.
        bridge.GetComponent<TweenHeight>().ResetToBeginning();
        bridge.SetActive(false);
        // Seats the adventurer 125 above the start platform as its child, so it rises with that
        // platform in Anim_Start.
        adventurer.transform.parent = grid_Parent.transform.GetChild(0);
        adventurer.transform.localPosition = new Vector3(0, 125, 0);
        StartCoroutine(Anim_Start());
    }

    /// <summary>
    /// Records the result and plays feedback. After a wrong answer it slides the expected path in
    /// and out, then stores the answer and, in normal mode, updates the score and moves on or ends
    /// the game.
    /// </summary>
    private IEnumerator Question_Submit()
    {
        Debug.Log("Question Submit");

        // make answer object
        JsonAnswer userAnswer = new JsonAnswer();

        // Check question (Correct / Wrong)
        if (bool_QuestionCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1);
            // increase the correct count
            IncreaseUserCorrectCount();
            // The result is sent as the string "1" or "0".
            userAnswer.correct = "1";

            ShowCorrect();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1);
            userAnswer.correct = "0";

            ShowWrong();
        }

        if (GameSetting.IsNormalGameMode())
        {
            // Normal mode waits a fixed 1.5 s for the feedback.
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // The do-while waits at least one frame, then checks every frame until the adaptive
            // feedback animation ends.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // Only a wrong answer shows the expected path, with the question as its label.
        if (!bool_QuestionCorrect)
        {
            // Set Label
            correctAnsDisplay.corrAnsUi_qLabel().text = question;

            // Reset Before
            correctAnsDisplay_LineTweenScale.ResetToBeginning();
            correctAnsDisplay.panel.gameObject.SetActive(true);

            // Slides in from x 2000 to 0, then waits the tween's duration plus 0.25 s.
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + .25f);

            // Display Line
            if ((grid_Height - 2) > 1)
            {
                // The line tween plays only with more than one slot, i.e. level 2 and up; at level
                // 1 the line width is 0.
                correctAnsDisplay_LineTweenScale.PlayForward();
                yield return new WaitForSeconds(correctAnsDisplay_LineTweenScale.duration);
            }

            // Show
            yield return new WaitForSeconds(2);

            // Then hide
            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            // Shown for 2 s, then slides out to x −2000, after which the panel is hidden.
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

            correctAnsDisplay.panel.gameObject.SetActive(false);
        }

        // The id comes from GetCurrentQuestion again, so the question index must still point at
        // this question. It is read here, before NextQuestion.
        userAnswer.question_id = GetCurrentQuestion().id;
        userAnswer.answer = submission;
        // add json to the userAnwsers array
        AddUserAnswerIntoList(userAnswer);

        // update in progress answer
        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);

        // Logs the stored id and path record, e.g. "0, 100÷10=10".
        Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            // update score
            yield return StartCoroutine(UpdateUserScore());
            // Waits for the score update to finish, then 0.2 s more, before deciding what comes
            // next.
            yield return new WaitForSeconds(0.2f);

            // a wrong answer in accuracy mode ends the game, otherwise go to the next question
            if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                // Clears the correct count before EndGame is called.
                ResetUserCorrectCount();

                // end the game, due to practice mode
                EndGame();
            }
            else
            {
                // Normal mode continues here after a correct answer, or after a wrong one outside
                // accuracy mode. Adaptive mode never reaches this block; its coroutine ends once
                // the answer is recorded.
                NextQuestion();
            }
        }
    }
    #endregion

    #region Extras
    #endregion
}
