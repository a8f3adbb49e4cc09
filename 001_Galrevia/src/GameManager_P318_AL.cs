/*
 * Runs a net-matching round in which each question names one or two building shapes, and the
 * player drags the matching net from three answer pieces onto each building. OnStart builds a pool
 * of seven clones per shape, a centred 7x7 grid and indexed sprite-variant names. Question_SetUp
 * then moves pooled clones into the question, answer and correct-display parents, styles them from
 * those variants and starts Anim_Start, which opens input by clearing bool_Submitting. Anim_Submit
 * grades the attached pieces, plays fold feedback and hands off to Question_Submit, which records
 * the answer and, in normal mode, advances or ends the game. Reset returns every clone to its pool
 * before each new question.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Newtonsoft.Json;

public class GameManager_P318_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Parsed server payload. It stays null when no JSON was deserialized, and Question_SetUp takes
    /// that null as the cue to use dummy questions at difficulty 5.
    /// </summary>
    JsonResponse_P318 questionData;
    /// <summary>
    /// Filled only by GenerateDummyQuestions. GetCurrentQuestion reads it during the tutorial, when
    /// useDummyData is set, or when neither game mode is active.
    /// </summary>
    List<ResponseQuestion_P318> dummyQuestionList;

    /// <summary>
    /// question holds the comma-separated shape names for the current round, e.g. "Cube0,Cube1".
    /// difficulty is kept as a string and compared against "1", "2", "3" and "5" to choose the
    /// layout, distractors, grading and hint delay.
    /// </summary>
    string question, difficulty;

    /// <summary>
    /// Result of the most recent grading in Anim_Submit, read afterwards by Question_Submit.
    /// </summary>
    bool bool_QuestionCorrect;
    /// <summary>
    /// While true, the idle hand hint is suppressed. It starts true in OnStart and is cleared only
    /// at the end of Anim_Start.
    /// </summary>
    public bool bool_Submitting;
    AudioSource audioSource;

    [Header("GameManager Stuff")]

    public List<Transform> list_Shapes = new List<Transform>();
    public UILabel q_Label;

    bool isPaused = false, isRotating = false;
    /// <summary>
    /// maxAnswerCount is the number of answer pieces shown, answerDist is the horizontal gap
    /// between them, and answerScale is their uniform scale; all three are set in OnStart.
    /// </summary>
    int maxAnswerCount;
    float answerDist, answerScale;

    public Transform shapes_Pool, sprites_Parent, grid_Parent, grid_Node, questions_Parent, answers_Parent;
    public TweenPosition tabletTweenPos;
    TweenAlpha grid_Parent_TweenAlpha;
    public Animator tablet_Animator;
    public Animator icon_Animator;

    public AudioClip audio_Pop, audio_Whoosh, audio_Fold, audio_Hum, audio_Crash;
    public AudioClip audio_Hello, audio_Yay, audio_Nay;

    /// <summary>
    /// Tokens of question split on commas. questionSplit[0] also picks the shape used for
    /// distractors at difficulties 3 and 5.
    /// </summary>
    string[] questionSplit;

    public CorrectAnswerDisplay correctAnsDisplay;

    /// <summary>
    /// Guards the question-audio buttons so a new voice-over coroutine cannot start while one is
    /// still running.
    /// </summary>
    bool isPlayingVO;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    /// <summary>
    /// handTimer accumulates idle seconds, and the hint hand appears once it reaches handDuration
    /// (5 s at difficulty 1, otherwise 10 s).
    /// </summary>
    float handTimer, handDuration;
    public Animator hand;

    public class JsonResponse_P318 : JsonResponse
    {
        public ResponseData_P318 data { get; set; }
    }

    public class ResponseData_P318 : ResponseData
    {
        /// <summary>
        /// questions serves normal mode and is indexed by the base class's question index.
        /// all_questions groups questions by difficulty for adaptive mode.
        /// </summary>
        public List<ResponseQuestion_P318> questions { get; set; }

        // for adaptive learning
        public List<ResponseData_P318_Question> all_questions { get; set; }
    }

    // additional data required for adaptive learning
    public class ResponseData_P318_Question
    {
        /// <summary>
        /// Matched by exact string in GetQuestions and parsed as an integer in
        /// DeserializeObjectFromJson, so it must hold digits only.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P318> questions { get; set; }
    }

    public class ResponseQuestion_P318 : ResponseQuestion
    {
        public string question1 { get; set; }
        public string question2 { get; set; }
    }

    /// <summary>
    /// Parses the payload and, in adaptive mode, reports how many questions exist per difficulty.
    /// int.Parse throws on a non-numeric difficulty, and Dictionary.Add throws if a difficulty
    /// appears twice. For example, group "1" with 4 questions and group "2" with 6 questions give
    /// {1:4, 2:6}.
    /// </summary>
    override protected void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P318>(jsonString);

        // adaptive learning mode specific
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // Online setup receives the parsed data and totalGameTime before the
                // per-difficulty counts are registered.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            Dictionary<int, int> difficulties_DictionarySetup = new Dictionary<int, int>();

            int d_index;
            int diff_maxl = questionData.data.all_questions.Count;
            for (d_index = 0; d_index < diff_maxl; ++d_index)
            {
                difficulties_DictionarySetup.Add(
                    int.Parse(questionData.data.all_questions[d_index].difficulty),
                    questionData.data.all_questions[d_index].questions.Count
                );
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(difficulties_DictionarySetup);
        }
    }

    /// <summary>
    /// Linear search of all_questions by exact string match on difficulty. It returns the first
    /// matching group, or null when none matches, and GetCurrentQuestion indexes that result
    /// without a check.
    /// </summary>
    List<ResponseQuestion_P318> GetQuestions(string difficulty)
    {
        int d_index;
        int question_maxl = questionData.data.all_questions.Count;
        for (d_index = 0; d_index < question_maxl; ++d_index)
        {
            if (questionData.data.all_questions[d_index].difficulty == difficulty)
            {
                return questionData.data.all_questions[d_index].questions;
            }
        }

        return null;
    }

    override protected ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Chooses the question source. Tutorial and dummy modes read dummyQuestionList by the base
    /// index, and normal mode reads data.questions by the same index. Adaptive mode reads the group
    /// for the manager's current difficulty at the manager's own question index. The final return
    /// covers the case where neither game mode is set.
    /// </summary>
    protected ResponseQuestion_P318 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }

        if (!useDummyData)
        {
            if (GameSetting.IsNormalGameMode())
            {
                return questionData.data.questions[GetCurrentQuestionIndex()];
            }
            else if (GameSetting.IsAdaptiveLearningMode())
            {
                // The integer level is turned back into a string so it can be compared with the
                // difficulty strings in all_questions.
                int current_difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                List<ResponseQuestion_P318> qns_List = GetQuestions(current_difficulty.ToString());

                int current_qns_index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                return qns_List[current_qns_index];
            }
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }

        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// One-time scene setup that builds the pools, the grid and the sprite-variant names, then
    /// calls Reset so every pooled clone starts in its neutral state.
    /// </summary>
    override protected void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        // Keeps the hint hand off until the first question's entry animation finishes.
        bool_Submitting = true;
        audioSource = GetComponent<AudioSource>();
        VoiceOverAssetBundleManager.Instance.Initialize();
        isPlayingVO = false;
        // With three answers spaced 310 apart, Question_SetUp lays them out at x = -310, 0 and
        // 310.
        answerDist = 310;
        answerScale = .35f;
        maxAnswerCount = 3;
        q_Label.text = null;
        NGUITools.DestroyChildren(questions_Parent);
        NGUITools.DestroyChildren(answers_Parent);
        // Gives the icon's animation-event script a back-reference to this manager.
        icon_Animator.GetComponent<Icon_AnimEvents_P318_AL>().manager = this;
        // The pool is hidden so that parked clones are not drawn.
        shapes_Pool.gameObject.SetActive(false);
        NGUITools.DestroyChildren(shapes_Pool);
        // Each shape gets a pool child at the same index it has in list_Shapes. Reset and
        // Question_SetUp move clones in and out by that index, and Question_SetUp also uses the
        // sprites_Parent index, so all three orders must match.
        foreach (Transform imt in list_Shapes)
        {
            NGUITools.AddChild(shapes_Pool.gameObject);
            Transform poolParent = shapes_Pool.GetChild(shapes_Pool.childCount - 1);
            // The collider, manager link and tween start are set on the template before cloning,
            // so every clone inherits them.
            imt.GetComponent<BoxCollider2D>().enabled = true;
            imt.GetComponent<ShapeManager_P318_AL>().manager = this;

            imt.GetComponent<TweenScale>().from = new Vector3(answerScale, answerScale, answerScale);
            imt.GetComponent<TweenScale>().ResetToBeginning();

            poolParent.name = imt.gameObject.name + "_Parent";
            // Fills this pool child to seven clones. Each question token takes three of them, and
            // distractors draw more from the same pool.
            while (poolParent.childCount < 7)
            {
                NGUITools.AddChild(poolParent.gameObject, imt.gameObject);
            }

            // In adaptive mode the _AL suffix is stripped from the pool and clone names, mirroring
            // the stripped comparisons in Reset and Question_SetUp.
            if (GameSetting.IsAdaptiveLearningMode())
            {
                poolParent.name = poolParent.name.Replace("_AL", string.Empty);
                foreach (Transform shapepart_T in poolParent)
                {
                    shapepart_T.name = shapepart_T.name.Replace("_AL", string.Empty);
                }
            }
        }
        NGUITools.DestroyChildren(grid_Parent);
        // Lays out a 7x7 grid of nodes centred on grid_Parent. With a node width of 100, x = -350
        // + 50 + 100*col runs from -300 at col 0 to 300 at col 6, and y follows the same rule by
        // row. Nodes are named "col, row".
        int cubeCol = 7; int cubeRow = 7;
        for (int row = 0; row < cubeRow; row++) {
            for (int col = 0; col < cubeCol; col++) {
                NGUITools.AddChild(grid_Parent.gameObject, grid_Node.gameObject);
                Transform cube = grid_Parent.GetChild(grid_Parent.childCount - 1);
                float width = cube.GetComponent<UIWidget>().width;
                float height = cube.GetComponent<UIWidget>().height;
                cube.name = col + ", " + row;
                cube.localPosition = new Vector2((-width * cubeCol / 2f) + (width / 2) + (width * col), (-height * cubeRow / 2f) + (height / 2) + (height * row));
                cube.localEulerAngles = Vector3.zero;
            }
        }
        sprites_Parent.gameObject.SetActive(false);
        // Each variant under a sprite group is renamed to the group name plus its index, so the
        // third child of Cube becomes Cube2. Question_SetUp finds variants by exact comparison
        // against these names, and in adaptive mode the group name loses its _AL suffix first.
        for (int imagetype = 0; imagetype < sprites_Parent.childCount; imagetype++) {
            if (GameSetting.IsAdaptiveLearningMode())
            {
                sprites_Parent.GetChild(imagetype).name = sprites_Parent.GetChild(imagetype).name.Replace("_AL", string.Empty);
            }

            for (int rot = 0; rot < sprites_Parent.GetChild(imagetype).childCount; rot++) {
                sprites_Parent.GetChild(imagetype).GetChild(rot).name = sprites_Parent.GetChild(imagetype).name + rot;
            }
        }
        grid_Parent_TweenAlpha = grid_Parent.GetComponent<TweenAlpha>();
        Reset();
    }

    /// <summary>
    /// In adaptive mode, the learning manager drives both question setup and replay through the
    /// InitializeQuestion callback.
    /// </summary>
    override protected void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    override protected void OnJsonDataDeserialized()
    {
        
    }

    override protected void OnGameReady()
    {
        base.OnGameReady();
    }

    override protected void OnGameStarted()
    {
        InitializeQuestion();
    }

    override protected void OnGameEnded()
    {

    }

    /// <summary>
    /// Game start, tutorial, next-question and the adaptive callbacks all reach Question_SetUp
    /// through here.
    /// </summary>
    override protected void InitializeQuestion()
    {
        Question_SetUp();
    }

    override protected void ProceedToGameTutorial()
    {
        InitializeQuestion();
    }

    override protected void ProceedToPlayingGame()
    {
        StartGame();
    }

    override protected void OnAnswerSubmitted()
    {
    }

    /// <summary>
    /// Real and tutorial submissions run the same grading coroutine.
    /// </summary>
    override protected void RunSubmittingAnswer()
    {
        StartCoroutine(Anim_Submit());
    }

    override protected void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(Anim_Submit());
    }

    override protected void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five placeholder questions with ids "0" to "4". They all share one shape string that
    /// depends on difficulty at call time: "Cube0,Cube1" at difficulty 2, otherwise "Cube0". The
    /// string is also left in the question field, which Question_SetUp splits directly.
    /// </summary>
    override protected void GenerateDummyQuestions()
    {
        Debug.Log("Dummy Question Used");
        dummyQuestionList = new List<ResponseQuestion_P318>();

        int index;
        for (index = 0; index < 5; ++index)
        {
            ResponseQuestion_P318 dummyQues = new ResponseQuestion_P318();
            dummyQues.id = index.ToString();

            if (difficulty == "2")
            {
                question = "Cube0,Cube1";
            }
            else
            {
                question = "Cube0";
            }
            
            dummyQues.question = question;
            dummyQuestionList.Add(dummyQues);
        }
    }

    /// <summary>
    /// Shows the hint hand after handDuration seconds with no touch and no held mouse button while
    /// input is open. Any touch, mouse press or submission resets the timer and hides the hand, and
    /// the timer stops advancing once the hand is visible.
    /// </summary>
    void Update()
    {
        if (!bool_Submitting && Input.touchCount <= 0 && !Input.GetMouseButton(0))
        {
            if (!hand.gameObject.activeSelf)
            {
                handTimer += Time.deltaTime;

                if (handTimer >= handDuration)
                {
                    hand.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            handTimer = 0;
            hand.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Returns every clone to its pool in three passes and restores its default state.
    /// Correct-display copies and question items, plus any piece attached to a question as an extra
    /// child, are first gathered into answers_Parent. Each is then parented back to the pool slot
    /// whose list_Shapes name it contains.
    /// </summary>
    void Reset()
    {
        q_Label.enabled = true;
        icon_Animator.Play("Null");
        tabletTweenPos.ResetToBeginning();
        grid_Parent_TweenAlpha.ResetToBeginning();
        while (correctAnsDisplay.animStuff_Parent.childCount > 0) {
            correctAnsDisplay.animStuff_Parent.GetChild(correctAnsDisplay.animStuff_Parent.childCount - 1).parent = answers_Parent;
        }
        while (questions_Parent.childCount > 0) {
            Transform item = questions_Parent.GetChild(questions_Parent.childCount - 1);
            // A second child on a question item is treated as an attached answer and is pooled
            // separately from the item.
            if (item.childCount > 1) {
                item.GetChild(item.childCount - 1).parent = answers_Parent;
            }
            item.parent = answers_Parent;
        }
        // This loop ends only once every child has found a pool slot, so each item's name must
        // contain one of the list_Shapes names. The pool index i also indexes list_Shapes, so both
        // must share order and length.
        while (answers_Parent.childCount > 0) {
            Transform item = answers_Parent.GetChild(answers_Parent.childCount - 1);
            for (int i = 0; i < shapes_Pool.childCount; i++) {
                if (item.name.Contains(GameSetting.IsAdaptiveLearningMode() ? list_Shapes[i].name.Replace("_AL", string.Empty) : list_Shapes[i].name)) {
                    item.parent = shapes_Pool.GetChild(i);
                    break;
                }
            }
        }
        // Clears per-round changes: unit scale, full alpha, depth 8, dragging off, collider on,
        // idle animator and zero pose. All faces are shown again, including faces hidden on
        // distractors.
        foreach (Transform item in shapes_Pool)
        {
            foreach (Transform newItem in item)
            {
                newItem.localScale = Vector3.one;
                newItem.GetComponent<UIPanel>().alpha = 1;
                newItem.GetComponent<UIPanel>().depth = 8;
                newItem.GetComponent<UIDragObject>().enabled = false;
                newItem.GetComponent<BoxCollider2D>().enabled = true;
                newItem.GetChild(0).GetComponent<Animator>().Play("Null");
                newItem.localPosition = newItem.localEulerAngles = Vector3.zero;
                foreach (Transform piece in newItem.GetChild(0).GetChild(0))
                {
                    piece.gameObject.SetActive(true);
                   
                }
            }
        }
    }

    /// <summary>
    /// Entry sequence: the tablet tweens in, the grid fades in and the character icon animates for
    /// 3.5 s. Questions then pop in 0.1 s apart, and each rotates on z to -90, 0, 90 and back to 0
    /// with a 0.5 s pause after every step. Answers pop in last, and only then is bool_Submitting
    /// cleared and, in adaptive mode, the manager told the question is ready.
    /// </summary>
    IEnumerator Anim_Start()
    {
        Debug.Log("Anim Start");
        yield return new WaitForSeconds(.5f);
        audioSource.PlayOneShot(audio_Whoosh);
        tabletTweenPos.PlayForward();
        yield return new WaitForSeconds(tabletTweenPos.duration);
        audioSource.PlayOneShot(audio_Hum);
        grid_Parent_TweenAlpha.PlayForward();
        yield return new WaitForSeconds(grid_Parent_TweenAlpha.duration);
        icon_Animator.Play("CharIconAnim");
        yield return new WaitForSeconds(3.5f);
        icon_Animator.Play("CharIconIdle");
        foreach (Transform child in questions_Parent)
        {
            child.gameObject.SetActive(true);
            audioSource.PlayOneShot(audio_Pop);
            child.GetChild(0).GetComponent<Animator>().Play("Enter2");
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1f);
        foreach (Transform child in questions_Parent)
        {
            // Each step reuses the previous target as its new start so the rotation chains without
            // jumps. x and y keep the child's current angles.
            TweenRotation tweenRot = child.GetComponent<TweenRotation>();
            tweenRot.from = new Vector3(0, 0, 0);
            tweenRot.to = new Vector3(child.transform.localEulerAngles.x, child.transform.localEulerAngles.y, -90);
            tweenRot.ResetToBeginning();
            tweenRot.PlayForward();
            yield return new WaitForSeconds(tweenRot.duration + .5f);
            tweenRot.from = tweenRot.to;
            tweenRot.to = new Vector3(child.transform.localEulerAngles.x, child.transform.localEulerAngles.y, 0);
            tweenRot.ResetToBeginning();
            tweenRot.PlayForward();
            yield return new WaitForSeconds(tweenRot.duration + .5f);
            tweenRot.from = tweenRot.to;
            tweenRot.to = new Vector3(child.transform.localEulerAngles.x, child.transform.localEulerAngles.y, 90);
            tweenRot.ResetToBeginning();
            tweenRot.PlayForward();
            yield return new WaitForSeconds(tweenRot.duration + .5f);
            tweenRot.from = tweenRot.to;
            tweenRot.to = new Vector3(child.transform.localEulerAngles.x, child.transform.localEulerAngles.y, 0);
            tweenRot.ResetToBeginning();
            tweenRot.PlayForward();
            yield return new WaitForSeconds(tweenRot.duration + .5f);
        }
        foreach (Transform child in answers_Parent)
        {
            child.gameObject.SetActive(true);
            audioSource.PlayOneShot(audio_Pop);
            child.GetChild(0).GetComponent<Animator>().Play("Enter1");
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1f);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        bool_Submitting = false;
    }
    
    /// <summary>
    /// Grades the round, plays fold and feedback animations, then starts Question_Submit. A round
    /// is correct only when every question item's last child has the item's own name. At
    /// difficulties 3 and 5, the attached piece must also match the question's parts one for one in
    /// active state, sub-part count and sub-part active state.
    /// </summary>
    public IEnumerator Anim_Submit()
    {
        bool_QuestionCorrect = true;
        foreach (Transform item in questions_Parent)
        {
            Transform lastChild = item.GetChild(item.childCount - 1);
            // Answers are judged by name. Question_SetUp gives a question item and its correct
            // answer the same token name, while distractors get a different name except at
            // difficulty 3.
            if (lastChild.name != item.name) {
                bool_QuestionCorrect = false;
                break;
            }
            if (bool_QuestionCorrect) {
                if (difficulty == "3" || difficulty == "5") {
                    // Parts are compared by index, so the question and the attached piece must
                    // share the same child layout. For example, a distractor with face 2 hidden
                    // fails at i = 2 because activeSelf differs.
                    for (int i = 0; i < item.GetChild(0).GetChild(0).childCount; i++) {
                        GameObject item1 = item.GetChild(0).GetChild(0).GetChild(i).gameObject;
                        GameObject item2 = lastChild.GetChild(0).GetChild(0).GetChild(i).gameObject;
                        int num1 = item1.transform.childCount;
                        int num2 = item2.transform.childCount;
                        Debug.Log(item1 + ": " + num1 + ", " + item2 + ": " + num2);
                        if (item1.activeSelf != item2.activeSelf || num1 != num2) {
                            bool_QuestionCorrect = false;
                            break;
                        } else if (num1 == num2 && num1 > 0) {
                            for (int ai = 0; ai < num1; ai++)
                            {
                                if (item1.transform.GetChild(ai).gameObject.activeSelf != item2.transform.GetChild(ai).gameObject.activeSelf) {
                                    bool_QuestionCorrect = false;
                                    break;
                                }
                            }
                        }
                        if (!bool_QuestionCorrect) {
                            break;
                        }
                    }
                }
            }
        }
        yield return new WaitForSeconds(0.5f);
        // Every question item's last child plays Fold, whether the answer is right or wrong.
        foreach (Transform item in questions_Parent)
        {
            Transform lastChild = item.GetChild(item.childCount - 1);
            audioSource.PlayOneShot(audio_Pop);
            lastChild.GetChild(0).GetComponent<Animator>().Play("Fold");
        }
        yield return new WaitForSeconds(1.7f);
        if (bool_QuestionCorrect) {
            icon_Animator.Play("CharIconCorrect");
            yield return new WaitForSeconds(2.2f);
        } else {
            // On a wrong round, a mismatched piece plays Unfold with a crash sound. At
            // difficulties 3 and 5, a name-matched piece also unfolds once for every active
            // sub-part and once for every inactive part, so the sound can play several times.
            foreach (Transform item in questions_Parent)
            {
                if (item.GetChild(item.childCount - 1).name != item.name) {
                    audioSource.PlayOneShot(audio_Crash);
                    item.GetChild(item.childCount - 1).GetChild(0).GetComponent<Animator>().Play("Unfold");
                } else if (difficulty == "3" || difficulty == "5") {
                    foreach (Transform piece in item.GetChild(item.childCount - 1).GetChild(0).GetChild(0)) {
                        if (piece.childCount > 0) {
                            foreach (Transform cube in piece)
                            {
                                if (cube.gameObject.activeSelf == true) {
                                    audioSource.PlayOneShot(audio_Crash);
                                    item.GetChild(item.childCount - 1).GetChild(0).GetComponent<Animator>().Play("Unfold");
                                }
                            }
                        }
                        if (piece.gameObject.activeSelf == false) {
                            audioSource.PlayOneShot(audio_Crash);
                            item.GetChild(item.childCount - 1).GetChild(0).GetComponent<Animator>().Play("Unfold");
                        }
                    }
                }
            }
            yield return new WaitForSeconds(1);
            icon_Animator.Play("CharIconWrong");
            yield return new WaitForSeconds(1.5f);
        }
        icon_Animator.Play("CharIconClose");
        yield return new WaitForSeconds(.5f);
        // Started as a separate coroutine, so Anim_Submit finishes here while submission carries
        // on.
        StartCoroutine(Question_Submit());
    }

    /// <summary>
    /// Plays the intro clip, then waits for the length returned by the second
    /// PlayVoiceOverByContext call plus 0.2 s. It then chains into the question audio.
    /// </summary>
    IEnumerator RunIntroAudio()
    {
        yield return new WaitForSeconds(0.5f);

        gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);//get length of audio clip and wait seconds
        isPlayingVO = false;

        StartCoroutine(RunQuestionAudio());
    }

    /// <summary>
    /// Ignored while a voice-over is running, so repeated presses cannot stack clips.
    /// </summary>
    public void OnClickQuestionAudio()
    {
        if (!isPlayingVO)
            StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio2()
    {
        if (!isPlayingVO)
            StartCoroutine(RunQuestionAudio2());
    }

    /// <summary>
    /// Holds isPlayingVO true for the clip length plus 0.2 s.
    /// </summary>
    IEnumerator RunQuestionAudio()
    {
        isPlayingVO = true;

        gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10") + 0.2f);//get length of audio clip and wait seconds
        isPlayingVO = false;
    }

    IEnumerator RunQuestionAudio2()
    {
        isPlayingVO = true;

        gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal") + 0.2f);//get length of audio clip and wait seconds
        isPlayingVO = false;
    }

    /// <summary>
    /// Builds one round. It resets the pools, picks the difficulty and shape string, and moves
    /// three clones per token into the question, answer and display parents, styling them from the
    /// sprite variants. It then adds distractors up to maxAnswerCount, shuffles and lays out the
    /// answers, sets the hint delay and starts Anim_Start.
    /// </summary>
    void Question_SetUp() {
        Debug.Log("Setting Up Question");
        Reset();
        
        // Difficulty comes from the adaptive manager whenever data exists, in either game mode.
        // Without data it is fixed at 5 and dummy questions are used.
        if (questionData != null) {
            difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
        }
        else {
            difficulty = "5";
        }

        if (questionData == null)
        {
            GenerateDummyQuestions();
        }
        else
        {
            Debug.Log("Question Found");
            question = GetCurrentQuestion().question;
        }

        // For example, "Cube0,Cube1" yields the tokens Cube0 and Cube1, and each is handled in
        // turn below.
        questionSplit = question.Split(new char[] { ',' });
        foreach (string item in questionSplit)
        {
            for (int imagetype = 0; imagetype < sprites_Parent.childCount; imagetype++) {
                // The first sprite group whose name occurs in the token wins, and its index also
                // selects the pool slot.
                if (item.Contains(sprites_Parent.GetChild(imagetype).name)) {
                    // Each GetChild(0) takes the next free clone, because the one before it has
                    // just been moved out. The clone given to answers_Parent becomes the correct
                    // answer for this token.
                    shapes_Pool.GetChild(imagetype).GetChild(0).parent = answers_Parent;
                    shapes_Pool.GetChild(imagetype).GetChild(0).parent = questions_Parent;
                    shapes_Pool.GetChild(imagetype).GetChild(0).parent = correctAnsDisplay.animStuff_Parent;
                    
                    Transform newQuestion = questions_Parent.GetChild(questions_Parent.childCount - 1);
                    Transform newAnswer = answers_Parent.GetChild(answers_Parent.childCount - 1);
                    Transform newCorrectDisplay = correctAnsDisplay.animStuff_Parent.GetChild(correctAnsDisplay.animStuff_Parent.childCount - 1);
                    // The question, answer and display copies share the token name, and both
                    // grading and Reset rely on it.
                    newCorrectDisplay.name = newAnswer.name = newQuestion.name = item;

                    newCorrectDisplay.localPosition = newAnswer.localPosition = newQuestion.localPosition = Vector2.zero;
                    // Only the variant named exactly like the token is copied, two levels deep,
                    // into the question and display copies. The answer copy is styled in the later
                    // answer loop.
                    foreach (Transform cube in sprites_Parent.GetChild(imagetype))
                    {
                        if (cube.name == item) {
                            for (int i = 0; i < cube.childCount; i++) {
                                Transform newQuestionSprite = newQuestion.GetChild(0).GetChild(0).GetChild(i);
                                Transform newCorrectDisplaySprite = newCorrectDisplay.GetChild(0).GetChild(0).GetChild(i);
                                newCorrectDisplaySprite.localScale = newQuestionSprite.localScale = cube.GetChild(i).localScale;
                                newCorrectDisplaySprite.GetComponent<UI2DSprite>().color = newQuestionSprite.GetComponent<UI2DSprite>().color = cube.GetChild(i).GetComponent<UI2DSprite>().color;
                                newCorrectDisplaySprite.GetComponent<UI2DSprite>().sprite2D = newQuestionSprite.GetComponent<UI2DSprite>().sprite2D = cube.GetChild(i).GetComponent<UI2DSprite>().sprite2D;
                                newCorrectDisplaySprite.GetComponent<UI2DSprite>().flip = newQuestionSprite.GetComponent<UI2DSprite>().flip = cube.GetChild(i).GetComponent<UI2DSprite>().flip;
                                if (newQuestionSprite.childCount > 0) {
                                    for (int j = 0; j < newQuestionSprite.childCount; j++) {
                                        Transform newQuestionSprite2 = newQuestionSprite.GetChild(j);
                                        Transform newCorrectDisplaySprite2 = newCorrectDisplaySprite.GetChild(j);
                                        newCorrectDisplaySprite2.localScale = newQuestionSprite2.localScale = cube.GetChild(i).GetChild(j).localScale;
                                        newCorrectDisplaySprite2.GetComponent<UI2DSprite>().color = newQuestionSprite2.GetComponent<UI2DSprite>().color = cube.GetChild(i).GetChild(j).GetComponent<UI2DSprite>().color;
                                        newCorrectDisplaySprite2.GetComponent<UI2DSprite>().sprite2D = newQuestionSprite2.GetComponent<UI2DSprite>().sprite2D = cube.GetChild(i).GetChild(j).GetComponent<UI2DSprite>().sprite2D;
                                        newCorrectDisplaySprite2.GetComponent<UI2DSprite>().flip = newQuestionSprite2.GetComponent<UI2DSprite>().flip = cube.GetChild(i).GetChild(j).GetComponent<UI2DSprite>().flip;
                                    }
                                }
                            }
                        }
                    }
                    break;
                }
            }
        }
        // Difficulty 2 expects two tokens and places the two buildings apart, with the display
        // copies side by side at -125 and 125. Other difficulties show a single centred building.
        if (difficulty == "2") {
            questions_Parent.GetChild(0).localPosition = new Vector2(-200, 200);
            questions_Parent.GetChild(1).localPosition = new Vector2(400, -400);
            correctAnsDisplay.animStuff_Parent.GetChild(0).localPosition = new Vector2(-125, 0);
            correctAnsDisplay.animStuff_Parent.GetChild(1).localPosition = new Vector2(125, 0);
            q_Label.text = GameSetting.GetLocalizedString("Pick the correct net for these buildings");
        } else {
            questions_Parent.GetChild(0).localPosition = correctAnsDisplay.animStuff_Parent.GetChild(0).localPosition = Vector3.zero;
            q_Label.text = GameSetting.GetLocalizedString("Pick the correct net for the building");
        }
        // Questions start at 35% alpha with a 275x275 collider and stay hidden until Anim_Start
        // shows them.
        foreach (Transform item in questions_Parent)
        {
            item.GetComponent<UIPanel>().alpha = .35f;
            item.GetComponent<BoxCollider2D>().size = new Vector2(275, 275);
            item.gameObject.SetActive(false);
        }
        foreach (Transform item in correctAnsDisplay.animStuff_Parent)
        {
            item.localScale = new Vector2(.35f, .35f);
            item.GetComponent<UIPanel>().depth = 1501;
            item.GetComponent<BoxCollider2D>().enabled = false;
        }
        // Adds distractors until there are maxAnswerCount answers: one token leaves two to add,
        // and two tokens leave one.
        while (answers_Parent.childCount < maxAnswerCount) {
            // At difficulties 3 and 5, distractors come from the first token's shape and have one
            // random face hidden. Difficulty 5 names them with the shape name plus a random suffix
            // from 0 to 4. Difficulty 3 gives them the token's own name, so only the face check in
            // Anim_Submit tells them apart.
            if (difficulty == "3" || difficulty == "5") {
                for (int i = 0; i < list_Shapes.Count; i++)
                {
                    if (questionSplit[0].Contains(GameSetting.IsAdaptiveLearningMode() ? list_Shapes[i].name.Replace("_AL", string.Empty) : list_Shapes[i].name))
                    {
                        if (difficulty == "5") {
                            shapes_Pool.GetChild(i).GetChild(0).name = list_Shapes[i].name + Random.Range(0, 5);
                        } else {
                            shapes_Pool.GetChild(i).GetChild(0).name = questionSplit[0];
                        }
                        shapes_Pool.GetChild(i).GetChild(0).parent = answers_Parent;
                        Transform lastAnswer = answers_Parent.GetChild(answers_Parent.childCount - 1).GetChild(0).GetChild(0);
                        lastAnswer.GetChild(Random.Range(0, lastAnswer.childCount)).gameObject.SetActive(false);
                        break;
                    }
                }
            } else {
                // Other difficulties draw a random shape and give it a random variant suffix from
                // 0 to 4.
                int ran = Random.Range(0, list_Shapes.Count);
                shapes_Pool.GetChild(ran).GetChild(0).name = list_Shapes[ran].name + Random.Range(0, 5);
                shapes_Pool.GetChild(ran).GetChild(0).parent = answers_Parent;
            }
        }
        // Styles every answer from the variant with its exact name. Only sprite, colour, scale and
        // flip change, so faces hidden above stay hidden.
        foreach (Transform item in answers_Parent)
        {
            item.localPosition = Vector2.zero;
            item.GetComponent<BoxCollider2D>().size = new Vector2(225, 225);
            for (int imagetype2 = 0; imagetype2 < sprites_Parent.childCount; imagetype2++) {
                if (item.name.Contains(sprites_Parent.GetChild(imagetype2).name)) {
                    foreach (Transform sprite in sprites_Parent.GetChild(imagetype2))
                    {
                        if (sprite.name == item.name) {
                            for (int part = 0; part < sprite.childCount; part++) {
                                Transform newAnswerSprite = item.GetChild(0).GetChild(0).GetChild(part);
                                newAnswerSprite.localScale = sprite.GetChild(part).localScale;
                                newAnswerSprite.GetComponent<UI2DSprite>().color = sprite.GetChild(part).GetComponent<UI2DSprite>().color;
                                newAnswerSprite.GetComponent<UI2DSprite>().sprite2D = sprite.GetChild(part).GetComponent<UI2DSprite>().sprite2D;
                                newAnswerSprite.GetComponent<UI2DSprite>().flip = sprite.GetChild(part).GetComponent<UI2DSprite>().flip;
                                if (newAnswerSprite.childCount > 0) {
                                    for (int part2 = 0; part2 < newAnswerSprite.childCount; part2++) {
                                        newAnswerSprite.GetChild(part2).localScale = sprite.GetChild(part).GetChild(part2).localScale;
                                        newAnswerSprite.GetChild(part2).GetComponent<UI2DSprite>().color = sprite.GetChild(part).GetChild(part2).GetComponent<UI2DSprite>().color;
                                        newAnswerSprite.GetChild(part2).GetComponent<UI2DSprite>().sprite2D = sprite.GetChild(part).GetChild(part2).GetComponent<UI2DSprite>().sprite2D;
                                        newAnswerSprite.GetChild(part2).GetComponent<UI2DSprite>().flip = sprite.GetChild(part).GetChild(part2).GetComponent<UI2DSprite>().flip;
                                    }
                                }
                            }
                        }
                    }
                    break;
                }
            }
        }
        // Shuffles the order by moving each of the first three positions to a random sibling
        // index. The layout below then uses the new order.
        for (int answertype = 0; answertype < maxAnswerCount; answertype++) {
            answers_Parent.GetChild(answertype).SetSiblingIndex(Random.Range(0, answers_Parent.childCount));
        }
        for (int answertype = 0; answertype < answers_Parent.childCount; answertype++) {
            answers_Parent.GetChild(answertype).localScale = new Vector3(answerScale, answerScale, answerScale);
            // x = -310 + 310*index gives -310, 0 and 310, and oldPos on the ShapeManager stores
            // the same point.
            answers_Parent.GetChild(answertype).GetComponent<ShapeManager_P318_AL>().oldPos = answers_Parent.GetChild(answertype).localPosition = new Vector2(-answerDist + (answerDist * answertype), 0);
            answers_Parent.GetChild(answertype).gameObject.SetActive(false);
            answers_Parent.GetChild(answertype).GetComponent<UIDragObject>().enabled = true;
        }

        if (difficulty == "1") {
            handDuration = 5;
        } else {
            handDuration = 10;
        }

        StartCoroutine(Anim_Start());
    }

    /// <summary>
    /// Scores the graded round, waits for feedback, shows the correct answer when wrong and records
    /// the answer. In normal mode it then updates the score and advances; in adaptive mode it stops
    /// after recording and does not call NextQuestion.
    /// </summary>
    IEnumerator Question_Submit()
    {
        Debug.Log("Question Submit");

        JsonAnswer userAnswer = new JsonAnswer();

        if (bool_QuestionCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";

            ShowCorrect();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            userAnswer.correct = "0";
            ShowWrong();
        }

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // The do-while yields at least one frame before checking whether the feedback
            // animation is still running.
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // On a wrong answer, the correct-answer panel slides in from x 2000 and stays for 2.25 s
        // after its slide-in tween. It then slides out to -2000 and is hidden.
        if (!bool_QuestionCorrect) {
            correctAnsDisplay.corrAnsUi_qLabel().text = q_Label.text;
            correctAnsDisplay.panel.gameObject.SetActive(true);
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(0, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + .25f);
            yield return new WaitForSeconds(2f);
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(0, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
        }

        // The id is read after all the waits, from whatever GetCurrentQuestion returns at that
        // point.
        userAnswer.question_id = GetCurrentQuestion().id;
        if (bool_QuestionCorrect) {
            userAnswer.answer = "Correct net";
        } else if (!bool_QuestionCorrect) {
            userAnswer.answer = "Wrong net";
        }

        AddUserAnswerIntoList(userAnswer);
        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);
        Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode, one wrong answer resets the correct count and ends the game.
            if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                ResetUserCorrectCount();
                EndGame();
            }
            else
            {
                NextQuestion();
            }
        }
    }
}
