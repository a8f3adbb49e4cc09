/*
 * Runs a counting round in which a snake is steered toward the pointer and must take numbers in
 * order from a starting value. Question text comes from deserialized JSON or from generated dummy
 * questions, chosen by tutorial, normal or adaptive mode. Question_SetUp builds a run of five
 * consecutive numbers, hands the later ones to fruits placed at distinct random spawn points, then
 * Anim_Start plays the intro and unlocks input. Each Submit call appends a number; a mismatch or a
 * full run starts Anim_Submit, which scores the round and passes to Question_SubmitExtract, which
 * records the joined answer and, in normal mode, moves on or ends the game. The static flags
 * bool_Submitting and isSnakeMoving gate Update, FixedUpdate and Submit across these stages; a
 * separate test component keeps a history of part poses for a transform that follows the pointer.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;


public class GameManager_CountingSnake_AL : GameManager_ZapZapMath
{
    //===== JSON Datas =====//
    private JsonResponse_P300 questionData;
    //===== Dummy Datas =====//
    private List<ResponseQuestion_P300> dummyQuestionList;
    //===== etc =====//
    private string question;
    private string submission;
    /// <summary>
    /// Static, so the entered run is shared by every instance; Question_SetUp seeds it with the
    /// start number, so its indices line up with list_Answers.
    /// </summary>
    public static List<string> list_Submissions = new List<string>();
    private string difficulty;
    private bool bool_QuestionCorrect = false;
    /// <summary>
    /// Static input gate: set by OnStart and Anim_Submit, cleared only at the end of Anim_Start,
    /// and while it is set the hint hand, StartSnakeMove and SnakeMove all do nothing.
    /// </summary>
    public static bool bool_Submitting = false;
    /// <summary>
    /// Expected run of five numbers; for question "7" it holds 7, 8, 9, 10, 11.
    /// </summary>
    public List<string> list_Answers = new List<string>();
    private AudioSource audioSource;
    /// <summary>
    /// Static movement flag, raised by StartSnakeMove and dropped by EndSnakeMove and Reset.
    /// </summary>
    public static bool isSnakeMoving = false;
    /// <summary>
    /// Scales the per-step Lerp fraction in SnakeMove; larger values close the gap to the pointer
    /// faster.
    /// </summary>
    public float snakeSpeedMultiplier = 1f;
    public Vector3 snake_StartPos = Vector3.zero;
    public Animator snake_Animator;
    public Camera snake_Camera;
    public Transform snake_Head;
    public Transform snake_Obj;
    public UILabel snake_FirstLabel;
    private Rigidbody2D snake_Rigidbody2d;
    private TweenScale snake_Camera_TweenScale;
    public Transform floor;
    public Transform alManager;
    public BoxCollider al_Collider;
    public BoxCollider2D al_Collider2d;
    public TweenScale circleBlocker;
    public TweenScale world_TweenScale;
    public TweenScale snake_TweenScale;
    public Transform health;
    public Transform healthPos;
    public Transform but1;
    public Transform but1Pos;
    public Transform but2;
    public Transform but2Pos;

    public AudioClip audio_Vomit;
    public AudioClip audio_Ding;
    public List<Rigidbody2D> list_SnakeRigidody2d = new List<Rigidbody2D>();
    /// <summary>
    /// Submit writes entry n to label n-1, so at least five labels are needed.
    /// </summary>
    public List<UILabel> list_SnakeLabels = new List<UILabel>();
    public List<Collider2D> list_SnakeColliders = new List<Collider2D>();
    public List<GameObject> list_Obstacles = new List<GameObject>();
    /// <summary>
    /// Must hold at least as many distinct positions as there are fruits, or the placement loop in
    /// Question_SetUp keeps retrying.
    /// </summary>
    public List<Transform> list_SpawnPoints = new List<Transform>();
    /// <summary>
    /// Fruit i is labelled with list_Answers[i + 1], so at most four fruits fit the five-number
    /// run.
    /// </summary>
    public List<CountingSnake_Fruit> list_Fruits = new List<CountingSnake_Fruit>();
    /// <summary>
    /// Indexed in step with list_Fruits; arrow i is set up for fruit i.
    /// </summary>
    public List<CountingSnake_ArrowIndicator> list_Arrows = new List<CountingSnake_ArrowIndicator>();
    public List<UILabel> list_Labels = new List<UILabel>();

    public CorrectAnswerDisplay correctAnsDisplay;

    public GameObject hand;
    /// <summary>
    /// Seconds of idle, non-submitting time counted by Update before the hint hand appears.
    /// </summary>
    public float handtimer = 0;

    //===== Audio =====//
    private AudioClip questionAudioClip;
    /// <summary>
    /// True only between the end of Anim_Start and the start of Anim_Submit; OnClickQuestionAudio
    /// requires it.
    /// </summary>
    private bool isAbleQuestionAudio;
    /// <summary>
    /// Set while a voice-over coroutine runs so a second click cannot overlap it.
    /// </summary>
    private bool isPlayingQuestionAudio;
    /// <summary>
    /// True until the intro line has played once; Anim_Start plays it on the first question instead
    /// of the question audio.
    /// </summary>
    private bool isIntro;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    /// <summary>
    /// RunQuestionAudio is only started while this is non-null.
    /// </summary>
    private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    /// <summary>
    /// Parses the JSON; in adaptive mode it also maps each difficulty (parsed from its string) to
    /// the count of questions in it. int.Parse throws on non-numeric difficulty, and Dictionary.Add
    /// throws if a difficulty appears twice.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P300>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            Dictionary<int, int> dict = new Dictionary<int, int>();
            int tempQuestionsLength = questionData.data.all_questions.Count;
            for (int i = 0; i < tempQuestionsLength; i++)
            {
                int difficulty = int.Parse(questionData.data.all_questions[i].difficulty);
                int availableQuestionsCount = questionData.data.all_questions[i].questions.Count;
                dict.Add(difficulty, availableQuestionsCount);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(dict);
        }
    }

    /// <summary>
    /// Linear search of all_questions by exact difficulty string; returns null when no group
    /// matches.
    /// </summary>
    private List<ResponseQuestion_P300> GetQuestions(string difficulty)
    {
        int tempQuestionsLength = questionData.data.all_questions.Count;
        for (int i = 0; i < tempQuestionsLength; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty) return (questionData.data.all_questions[i].questions);
        }
        return (null);
    }

    protected override ResponseData GetQuestionResponseData() { return (questionData.data); }

    /// <summary>
    /// Tutorial wins over everything; otherwise real data is used by mode, and dummy data is the
    /// fallback when dummy use is on or neither mode applies.
    /// </summary>
    protected ResponseQuestion_P300 GetCurrentQuestion()
    {
        // During the tutorial the dummy list is used whatever the mode.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL) return (dummyQuestionList[GetCurrentQuestionIndex()]);
        else if (!useDummyData)
        {
            if (GameSetting.IsNormalGameMode()) return (questionData.data.questions[GetCurrentQuestionIndex()]);
            else if (GameSetting.IsAdaptiveLearningMode())
            {
                // The numeric level is turned into a string so it matches the JSON difficulty key;
                // an unmatched level gives a null list here.
                int diff = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                List<ResponseQuestion_P300> questions = GetQuestions(diff.ToString());
                int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                return (questions[index]);
            }
        }
        else
        {
            return (dummyQuestionList[GetCurrentQuestionIndex()]);
        }
        return (dummyQuestionList[GetCurrentQuestionIndex()]);
    }

    /// <summary>
    /// Locks input first, then caches components; the camera tween must be fetched before Reset,
    /// which resets it.
    /// </summary>
    protected override void OnStart()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        isIntro = true;
        isAbleQuestionAudio = false;
        bool_Submitting = true;
        GenerateDummyQuestions();
        audioSource = GetComponent<AudioSource>();

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        transform.localPosition = Vector3.zero;
        snake_Rigidbody2d = snake_Obj.GetComponent<Rigidbody2D>();
        snake_Camera_TweenScale = snake_Camera.GetComponent<TweenScale>();
        snake_Camera_TweenScale.ResetToBeginning();
        al_Collider.isTrigger = al_Collider2d.isTrigger = true;
        // Parenting to the camera at zero keeps alManager centred on the view as the camera tween
        // scales.
        alManager.parent = snake_Camera.transform;
        alManager.localPosition = Vector3.zero;
        snake_Obj.localEulerAngles = Vector3.zero;

        hand.SetActive(false);
        circleBlocker.ResetToBeginning();
        // All three scale tweens share the world tween's duration, which Anim_Start waits on
        // before unlocking input.
        snake_Camera_TweenScale.duration = snake_TweenScale.duration = world_TweenScale.duration;
        Reset();
    }

    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Both new and replayed adaptive questions rebuild the round through
            // InitializeQuestion.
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
        // The hint animation is shown only in normal mode and only when the hint button is
        // enabled.
        if (showHintButton && GameSetting.IsNormalGameMode()) UiManager_ZapZapMath.Instance.ShowHintAnimation();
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
        Question_SetUp();
    }

    protected override void ProceedToGameTutorial()
    {
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {

    }

    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(Anim_Submit());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(Anim_Submit());
    }

    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Shows the hint hand after idle time without a press; pressing or submitting resets the timer
    /// and hides it.
    /// </summary>
    private void Update()
    {
        // Drag Detect
        if (!Input.GetMouseButton(0) && !bool_Submitting)
        {
            if (!hand.activeSelf)
            {
                handtimer += Time.deltaTime;

                // && binds tighter than ||, so the hand appears after 5 s at difficulty "1" and
                // after 10 s at any other difficulty.
                if (handtimer >= 5f && GetPlayerCurrentDifficulty() == "1" || handtimer >= 10 && GetPlayerCurrentDifficulty() != "1")
                {
                    handtimer = 0;
                    hand.SetActive(true);
                }
            }
        }
        else
        {
            handtimer = 0;
            hand.SetActive(false);
        }
    }

    /// <summary>
    /// Movement runs in FixedUpdate because it goes through Rigidbody2D.MovePosition and
    /// MoveRotation.
    /// </summary>
    private void FixedUpdate()
    {
        SnakeMove();
    }

    /// <summary>
    /// Builds five tutorial questions with difficulty "1"; the integer Random.Range excludes its
    /// upper bound, so starts fall from 1 to 19.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P300>();
        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P300 question = new ResponseQuestion_P300();
            question.id = i.ToString();
            question.question = Random.Range(1, 20).ToString();
            question.difficulty = "1";
            dummyQuestionList.Add(question);
        }
    }

    /// <summary>
    /// Returns every piece to its start state; colliders stay off until Anim_Start turns them on
    /// after the intro.
    /// </summary>
    private void Reset()
    {
        handtimer = 0;
        hand.SetActive(false);
        isSnakeMoving = false;
        snake_Obj.localPosition = snake_StartPos;
        foreach (Collider2D col in list_SnakeColliders)
        {
            col.enabled = false;
        }
        foreach (UILabel lb in list_SnakeLabels)
        {
            lb.text = string.Empty;
            lb.GetComponent<TweenScale>().ResetToBeginning();
        }
        foreach (Rigidbody2D rg in list_SnakeRigidody2d)
        {
            rg.angularVelocity = 0;
            rg.velocity = Vector2.zero;
        }
        foreach (Rigidbody2D rg in list_SnakeRigidody2d)
        {
            rg.transform.localEulerAngles = Vector3.zero;
        }
        snake_Camera_TweenScale.ResetToBeginning();
        snake_Animator.Play("Snake_Null");
        // Both lists are emptied so Question_SetUp refills answers to exactly five and re-seeds
        // the submissions.
        list_Answers.Clear();
        list_Submissions.Clear();

        snake_TweenScale.ResetToBeginning();
        world_TweenScale.ResetToBeginning();

        foreach (CountingSnake_Fruit a in list_Fruits)
        {
            a.gameObject.SetActive(true);
            // Positions are zeroed here and reassigned from spawn points in Question_SetUp.
            a.transform.localPosition = Vector3.zero;
        }
        foreach (GameObject a in list_Obstacles)
        {
            // All obstacles are hidden; Question_SetUp turns on at most one by difficulty.
            a.SetActive(false);
        }
        foreach (CountingSnake_ArrowIndicator a in list_Arrows)
        {
            a.gameObject.SetActive(true);
        }
        AdjustUI();
    }

    /// <summary>
    /// Restores the health and button transforms to their marker positions; also called once the
    /// world zoom ends.
    /// </summary>
    private void AdjustUI()
    {
        health.localPosition = healthPos.localPosition;
        but1.localPosition = but1Pos.localPosition;
        but2.localPosition = but2Pos.localPosition;
    }

    /// <summary>
    /// Ignored while submitting, so a press during animations cannot start movement.
    /// </summary>
    public void StartSnakeMove()
    {
        if (!bool_Submitting) isSnakeMoving = true;
    }
    /// <summary>
    /// Zeroing every segment's velocities stops drift left over from physics after the pointer is
    /// released.
    /// </summary>
    public void EndSnakeMove()
    {
        isSnakeMoving = false;
        foreach (Rigidbody2D rg in list_SnakeRigidody2d)
        {
            rg.angularVelocity = 0;
            rg.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// Turns the head toward the pointer, clamps the pointer's world point into a box, and eases
    /// the snake body toward it.
    /// </summary>
    private void SnakeMove()
    {
        if (!bool_Submitting && isSnakeMoving && !CountingSnake_Snake.isDizzy)
        {
            Vector3 dir = Input.mousePosition - snake_Camera.WorldToScreenPoint(snake_Obj.position);
            // Atan2 gives the pointer direction in degrees from +x; the head rotation adds 90
            // degrees to it.
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            snake_Head.GetComponent<Rigidbody2D>().MoveRotation(angle + 90f);

            Vector3 move = snake_Camera.ScreenToWorldPoint(Input.mousePosition);

            // The target is clamped to x in [-2, 2] and y in [-2.2, 2.2]; x = 3.1 becomes 2 and x
            // = -5 becomes -2.
            if (Mathf.Abs(move.x) > 2)
            {
                if (move.x > 2)
                    move = new Vector2(2, move.y);
                else
                    move = new Vector2(-2, move.y);

                Debug.Log("Clamping X: " + move);
            }
            if (Mathf.Abs(move.y) > 2.2f)
            {
                if (move.y > 2.2f)
                    move = new Vector2(move.x, 2.2f);
                else
                    move = new Vector2(move.x, -2.2f);

                Debug.Log("Clamping Y: " + move);
            }

            // NOTE: Position lerp each time needed
            Vector3 dest = Vector3.Lerp(snake_Obj.position, move, Time.deltaTime * snakeSpeedMultiplier);
            snake_Rigidbody2d.MovePosition(dest);
        }
    }

    /// <summary>
    /// Appends a number and shows it on the next snake label. Starting from seed "7" with answers 7
    /// to 11, Submit("8") matches and waits; Submit("10") mismatches and submits; a fifth matching
    /// entry fills the run and submits.
    /// </summary>
    public void Submit(string str)
    {
        list_Submissions.Add(str);
        list_SnakeLabels[list_Submissions.Count - 1].text = str;
        list_SnakeLabels[list_Submissions.Count - 1].GetComponent<TweenScale>().PlayForward();
        Debug.Log("Submitting " + str + ", " + list_Answers[list_Submissions.Count - 1]);
        if (str != list_Answers[list_Submissions.Count - 1] || list_Submissions.Count == list_Answers.Count)
        {
            StartCoroutine(Anim_Submit());
        }
    }

    /// <summary>
    /// Opens the round in a fixed order: blocker, snake entry, first label, colliders, zoom, then
    /// audio and input.
    /// </summary>
    IEnumerator Anim_Start()
    {
        Debug.Log("Anim Start");
        yield return new WaitForSeconds(0.25f);
        circleBlocker.PlayForward();
        yield return new WaitForSeconds(circleBlocker.duration);
        snake_Animator.Play("Snake_Enter");
        yield return new WaitForSeconds(1.1f);
        audioSource.PlayOneShot(audio_Ding);
        list_SnakeLabels[0].GetComponent<TweenScale>().PlayForward();
        yield return new WaitForSeconds(list_SnakeLabels[0].GetComponent<TweenScale>().duration + 0.25f);
        // Colliders are turned on only after the first label has appeared, so nothing can be hit
        // during the entry.
        foreach (Collider2D col in list_SnakeColliders)
        {
            col.enabled = true;
        }
        snake_TweenScale.PlayForward();
        world_TweenScale.PlayForward();
        snake_Camera_TweenScale.PlayForward();
        yield return new WaitForSeconds(world_TweenScale.duration);
        AdjustUI();
        if (isIntro) StartCoroutine(RunIntroAudio());
        else if (questionAudioClipData != null) StartCoroutine(RunQuestionAudio());
        isAbleQuestionAudio = true;
        bool_Submitting = false;
        // Adaptive mode is told the question is answerable only once input is unlocked.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    /// <summary>
    /// Locks input, stops the snake, rechecks the run, and plays the losing animation before
    /// handing off to Question_Submit.
    /// </summary>
    IEnumerator Anim_Submit()
    {
        isAbleQuestionAudio = false;
        bool_Submitting = true;
        EndSnakeMove();
        bool_QuestionCorrect = true;
        // Only the entered prefix is compared, so a full matching run and an untouched seed both
        // count as correct.
        for (int i = 0; i < list_Submissions.Count; i++)
        {
            if (list_Submissions[i] != list_Answers[i])
            {
                bool_QuestionCorrect = false;
                break;
            }
        }
        yield return new WaitForSeconds(0.25f);
        if (!bool_QuestionCorrect)
        {
            yield return new WaitForSeconds(0.25f);
            audioSource.Stop();
            audioSource.PlayOneShot(audio_Vomit);
            snake_Animator.Play("Snake_Lose");
            yield return new WaitForSeconds(1f);
        }
        StartCoroutine(Question_Submit());
    }

    /// <summary>
    /// Resets the board, picks the question and difficulty, builds the answer run, places obstacles
    /// and fruits, then starts Anim_Start.
    /// </summary>
    private void Question_SetUp()
    {
        Debug.Log("Setting Up Question");
        Reset();

        //Logic Start
        if (questionData != null)
        {
            // With data present, difficulty comes from the adaptive manager in every mode; without
            // data it is fixed at "5".
            difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
        }
        else
        {
            difficulty = "5";
        }

        if (questionData == null)
        {
            GenerateDummyQuestions();
            question = dummyQuestionList[GetCurrentQuestionIndex()].question;
        }
        else
        {
            Debug.Log("Question Found");
            question = GetCurrentQuestion().question;
        }
        snake_FirstLabel.text = question;

        while (list_Answers.Count < 5)
        {
            // Each added entry is the start plus the current count: start 12 gives 12, 13, 14, 15,
            // 16.
            list_Answers.Add((int.Parse(question) + list_Answers.Count).ToString());
        }
        for (int i = 0; i < list_Answers.Count; i++)
        {
            list_Labels[i].text = list_Answers[i];
        }

        // Seeding with the start number makes the first Submit compare against list_Answers[1].
        list_Submissions.Add(list_Answers[0]);
        //Setting Up Gameplay
        if (int.Parse(difficulty) > 1)
        {
            // Difficulty 2 shows obstacle 0 and difficulty 5 shows obstacle 3; difficulty 1 shows
            // none.
            list_Obstacles[int.Parse(difficulty) - 2].SetActive(true);
        }
        // Fisher–Yates shuffle: the integer Random.Range excludes its upper bound, so a falls in
        // [i, Count - 1] and each order is equally likely.
        for (int i = 0; i < list_Fruits.Count; i++)
        {
            CountingSnake_Fruit temp = list_Fruits[i];
            int a = Random.Range(i, list_Fruits.Count);
            list_Fruits[i] = list_Fruits[a];
            list_Fruits[a] = temp;
        }
        // Rejection sampling: a fruit redraws a spawn point until no earlier fruit sits at the
        // same local position.
        for (int i = 0; i < list_Fruits.Count; i++)
        {
            bool bool_Generated = false;
            Transform tempTr = list_Fruits[i].transform;
            list_Fruits[i].label.text = list_Answers[i + 1];
            while (!bool_Generated)
            {
                bool_Generated = true;
                tempTr.localPosition = list_SpawnPoints[Random.Range(0, list_SpawnPoints.Count)].localPosition;
                for (int j = 0; j < i; j++)
                {
                    if (tempTr.localPosition == list_Fruits[j].transform.localPosition)
                    {
                        bool_Generated = false;
                    }
                }
            }
            // Each arrow gets the second child sprite of its fruit and the fruit's number.
            list_Arrows[i].SetUp(tempTr.GetChild(1).GetComponent<UI2DSprite>(), list_Fruits[i].label.text);
        }
        Debug.Log("Q : " + question + ", D: " + difficulty);
        StartCoroutine(Anim_Start());
    }

    #region AUDIO
    /// <summary>
    /// The intro replays only on the first question, before it has played, and when no voice-over
    /// is running.
    /// </summary>
    public void OnClickIntroAudio()
    {
        if (!isPlayingQuestionAudio && GetCurrentQuestionIndex() == 0 && isIntro)
        {
            StartCoroutine(RunIntroAudio());
        }
    }

    /// <summary>
    /// Clears isIntro at once so the intro never queues twice, then waits on the length that
    /// PlayVoiceOverByContext returns plus half a second before the question audio.
    /// </summary>
    private IEnumerator RunIntroAudio()
    {
        isPlayingQuestionAudio = true;
        isIntro = false;
        yield return new WaitForSeconds(0.5f);
        gameVoiceOverHandler.PlayVoiceOverByContext("CanYouPutTheRightNumberOfCells");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("CanYouPutTheRightNumberOfCells") + 0.5f);
        isPlayingQuestionAudio = false;
        if (questionAudioClipData != null) StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio()
    {
        if (!isPlayingQuestionAudio && isAbleQuestionAudio && questionAudioClipData != null)
        {
            StartCoroutine(RunQuestionAudio());
        }
    }

    /// <summary>
    /// Holds the playing flag for the clip length plus 0.3 s, which blocks overlapping clicks.
    /// </summary>
    private IEnumerator RunQuestionAudio()
    {
        isPlayingQuestionAudio = true;
        numberVoiceOverHandler.PlayVoiceOver(questionAudioClipData);
        yield return new WaitForSeconds(questionAudioClipData.GetClip().length + 0.3f);
        isPlayingQuestionAudio = false;
    }
    #endregion

    /// <summary>
    /// Plays win or lose feedback, shows the correct run after a miss, records the joined answer,
    /// and in normal mode scores and advances.
    /// </summary>
    private IEnumerator Question_Submit()
    {
        Debug.Log("Question Submit");
        JsonAnswer userAnswer = new JsonAnswer();
        if (bool_QuestionCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            userAnswer.correct = "1";
            IncreaseUserCorrectCount();
            ShowCorrect();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            userAnswer.correct = "0";
            ShowWrong();
        }
        // Normal mode waits a fixed 1.5 s; adaptive mode polls each frame until the feedback
        // animation stops, the do-while taking at least one frame.
        if (GameSetting.IsNormalGameMode()) yield return new WaitForSeconds(1.5f);
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }
        if (!bool_QuestionCorrect)
        {
            // The correct-answer panel slides in from x = 2000 to 0, holds for 2 s, slides out to
            // -2000, then hides.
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
        circleBlocker.PlayReverse();
        yield return new WaitForSeconds(circleBlocker.duration);

        submission = null;
        // Joins the run with ", "; submissions 7, 8 and 10 give "7, 8, 10".
        foreach (string a in list_Submissions)
        {
            if (submission == null) submission = a;
            else submission += ", " + a;
        }

        userAnswer.question_id = GetCurrentQuestion().id;
        userAnswer.answer = submission;
        AddUserAnswerIntoList(userAnswer);
        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);
        Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);
        // Only normal mode continues here; adaptive mode leaves the next step to
        // AdaptiveLearningManager, whose callbacks SetUpGame pointed at InitializeQuestion.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // NOTE: Once wrong, end game (And it will not happen in GOLD RUSH MODE)
            if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) { ResetUserCorrectCount(); EndGame(); }
            else NextQuestion();
        }
    }

    /// <summary>
    /// JSON models; property names match the lowercase keys read by JsonConvert.
    /// </summary>
    public class JsonResponse_P300 : JsonResponse
    {
        public ResponseData_P300 data { get; set; }
    }

    public class ResponseData_P300 : ResponseData
    {
        public List<ResponseQuestion_P300> questions { get; set; }
        /// <summary>
        /// all_questions groups questions by difficulty string for adaptive mode, while questions
        /// is the flat list used in normal mode.
        /// </summary>
        public List<ResponseData_P300_Question> all_questions { get; set; }
    }

    public class ResponseData_P300_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P300> questions { get; set; }
    }

    public class ResponseQuestion_P300 : ResponseQuestion
    {
    }
}

/// <summary>
/// Moves its own transform toward the pointer in Update and keeps a pose history for list_Parts,
/// applying stored rotations to the parts other than the head.
/// </summary>
public class test : MonoBehaviour
{
    private bool isSnakeMoving = false;
    public Camera cam;
    public Transform floor;
    public Transform head;
    private Vector3 oldPos;
    public List<Transform> list_Parts = new List<Transform>();
    public List<SnakePartTransform> list_Transforms = new List<SnakePartTransform>();
    public float speedMultiplier = 1f;

    /// <summary>
    /// Snapshots each part's starting local pose into list_Transforms, one entry per part in the
    /// same order.
    /// </summary>
    private void Start()
    {
        isSnakeMoving = false;
        list_Transforms.Clear();
        foreach (Transform tran in list_Parts)
        {
            SnakePartTransform sPart = new SnakePartTransform();
            sPart.pos = tran.localPosition;
            sPart.rot = tran.localEulerAngles;
            list_Transforms.Add(sPart);
        }
    }

    private void Update()
    {
        SnakeMove();
    }

    public void StartSnakeMove()
    {
        isSnakeMoving = true;
    }
    public void EndSnakeMove()
    {
        isSnakeMoving = false;
    }

    private void SnakeMove()
    {
        if (isSnakeMoving)
        {
            Vector3 dir = Input.mousePosition - cam.WorldToScreenPoint(head.position);
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            // The head is pointed along the pointer direction, then turned a further 90 degrees
            // around z.
            head.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);
            head.localEulerAngles += new Vector3(0f, 0f, 90f);

            // The pointer is converted into the floor's local space and eased toward by a
            // Time.deltaTime fraction.
            Vector3 move = Vector3.Lerp(transform.localPosition, floor.InverseTransformPoint(cam.ScreenToWorldPoint(Input.mousePosition)), Time.deltaTime);
            Debug.Log(oldPos + ", " + move);
            // The history shifts only when the eased position differs from the last one.
            if (move != oldPos)
            {
                oldPos = transform.localPosition;
                transform.localPosition = move;
                UpdateSnakePartTransformList();
            }
        }
    }

    /// <summary>
    /// Shifts poses one slot down the list: slot 0 takes the current position and head rotation,
    /// and each later slot takes the pose held by the slot before it, carried in sPart2.
    /// </summary>
    private void UpdateSnakePartTransformList()
    {
        SnakePartTransform sPart = new SnakePartTransform();
        SnakePartTransform sPart2 = new SnakePartTransform();

        for (int i = 0; i < list_Transforms.Count; i++)
        {
            if (i == 0)
            {
                sPart2.pos = transform.localPosition;
                sPart2.rot = head.localEulerAngles;
                Debug.Log("Temp2 0: " + sPart2.pos + ", " + sPart2.rot);
            }
            else
            {
                Vector3 lerpRot = Vector3.Slerp(list_Transforms[i].rot, sPart2.rot, Time.deltaTime);
                // Before a carried pose is stored, its z angle is reduced by the z of a Slerp
                // between the slot's old rotation and the carried one.
                sPart2.rot = new Vector3(sPart2.rot.x, sPart2.rot.y, sPart2.rot.z - lerpRot.z);
            }
            sPart = list_Transforms[i];
            list_Transforms[i] = sPart2;
            sPart2 = sPart;
            Debug.Log(i + ": " + list_Transforms[i].pos + ", " + list_Transforms[i].rot);
            // Only rotations are applied to parts; stored positions are kept but never written
            // back, and the head is skipped.
            if (list_Parts[i] != head)
            {
                list_Parts[i].localEulerAngles = list_Transforms[i].rot;
            }
        }
    }
}

/// <summary>
/// Serializable so Unity can show and save the pose list in the inspector.
/// </summary>
[System.Serializable]
public class SnakePartTransform
{
    public Vector3 pos;
    public Vector3 rot;
}
