/*
 * Runs an alien-feeding math round for two planet IDs: on 204 the player feeds foods whose number
 * or sum has the asked parity, and on 244 feeds the food that matches a given sum of equal terms.
 * Each question flows from Question_SetUp to Anim_Start and then Answer_SpawnLoop, which sends
 * labelled foods along a conveyor until bool_Submitting is set; Anim_AlienEat leads into
 * Anim_Submit, which grades the eaten food, and Question_Submit shows feedback, records the answer
 * and moves on. Questions come from the deserialized JSON, indexed by the base question index in
 * normal mode or by the adaptive learning manager's difficulty and index in adaptive mode, with a
 * dummy list as fallback. The fields question, answer, difficulty, list_Answers and
 * bool_Submitting carry state between these coroutines, and the fixed child order of the scene
 * objects is relied on throughout.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Level controller shared by planets 204 and 244; almost every method branches on planetID, and
/// any other ID leaves noOfAnswers at zero and the alien animator unset.
/// </summary>
public class GameManager_P204_AL : GameManager_ZapZapMath {

    /// <summary>
    /// Question prompt; its parent carries the TweenScale that Anim_Start plays forward and
    /// Anim_Submit plays in reverse.
    /// </summary>
    public UILabel q_Label;
    /// <summary>
    /// food is the template cloned into food_Spawner; food_Submission is set by Anim_AlienEat to
    /// the eaten food and read for its answer label.
    /// </summary>
    public GameObject scientist, food_Spawner, food, target, food_Submission;
    /// <summary>
    /// Conveyor panel tween, whose direction and duration Question_SetUp recomputes each question
    /// to match the food speed.
    /// </summary>
    public TweenPosition conveyorPanelsTweenPos;
    public AudioClip audio_Yay, audio_Nay;

    /// <summary>
    /// JSON shapes for this level: data.questions is used in normal mode, and data.all_questions,
    /// which holds questions grouped by a difficulty string, is used in adaptive mode.
    /// </summary>
    public class JsonResponse_P204 : JsonResponse {
        public ResponseData_P204 data { get; set; }
    }

    public class ResponseData_P204 : ResponseData {
        public List<ResponseQuestion_P204> questions { get; set; }
        public List<ResponseData_P204_Question> all_questions { get; set; }
    }

    public class ResponseData_P204_Question {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P204> questions { get; set; }
    }

    public class ResponseQuestion_P204 : ResponseQuestion {
        public string question1 { get; set; }
        public string question2 { get; set; }

        public string answer2 { get; set; }
    }

    /// <summary>
    /// Null until DeserializeObjectFromJson runs; Question_SetUp treats null as having no server
    /// data and switches to dummy questions at difficulty 5.
    /// </summary>
    private JsonResponse_P204 questionData;

    /// <summary>
    /// Filled by GenerateDummyQuestions and served by GetCurrentQuestion in the tutorial and in
    /// dummy-data runs.
    /// </summary>
    private List<ResponseQuestion_P204> dummyQuestionList;

    /// <summary>
    /// Current question state kept as strings; difficulty is compared against the literals "1" to
    /// "5" everywhere, so it must stay the plain ToString of an integer.
    /// </summary>
    string question, answer, difficulty;

    /// <summary>
    /// Set by Anim_Submit before it starts Question_Submit, which reads it for the score, the
    /// correct-answer display and the decision to end the run.
    /// </summary>
    bool bool_QuestionCorrect;
    /// <summary>
    /// While false, Answer_SpawnLoop keeps sending foods; OnStart sets it true and Anim_Start
    /// clears it once the question box has appeared.
    /// </summary>
    public bool bool_Submitting;

    /// <summary>
    /// Foods per question, 20 on planet 204 and 5 on 244, set in OnStart; it sizes both the
    /// spawner's children and list_Answers.
    /// </summary>
    int noOfAnswers;
    float foodTweenPosDuration;
    /// <summary>
    /// Answer labels for the current question; entry i is written onto spawner child i, so the list
    /// length must equal the spawner's child count.
    /// </summary>
    public List<string> list_Answers = new List<string>();
    /// <summary>
    /// On 204 one alien is shown per question, chosen by difficulty; on 244 only the last entry is
    /// animated.
    /// </summary>
    public List<GameObject> list_Aliens = new List<GameObject>();
    Transform scientist_TextBox;
    UILabel scientist_TextBoxUiLabel;
    TweenPosition scientistTweenPos;
    TweenScale textBoxTweenScale;
    TweenScale scientist_TextBoxTweenScale;
    /// <summary>
    /// Animator of the alien on screen; on 244 it is fixed to the last alien in OnStart, on 204 it
    /// is replaced each question in Question_SetUp.
    /// </summary>
    Animator currAlienAnimator;
    AlienFeeder_CurveTween_AL foodScript;
    /// <summary>
    /// Popcorn positions chosen by CakePopcornArrSet and applied by CakePopcornPosSet, one entry
    /// per piece.
    /// </summary>
    List<Vector2> arr_PopcornPos;
    public CorrectAnswerDisplay correctAnsDisplay;
    /// <summary>
    /// First child of the correct-answer display's animation parent; its child order is expected to
    /// mirror a food's layout.
    /// </summary>
    Transform correctAnsDisplay_Food;

    /// <summary>
    /// Guards the voice-over coroutines so a replay click is ignored while a clip is running.
    /// </summary>
    bool isPlayingVO = false;

    //Narrator Voiceover
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;

    //New Number and Statement VoiceOver
    public NumberStatementVoiceOver numberStatementVO;

    /// <summary>
    /// Stores the parsed response and, in adaptive mode, tells the adaptive manager how many
    /// questions each difficulty holds, e.g. groups "1" with 8 questions and "2" with 6 give {1: 8,
    /// 2: 6}; the online setup runs only when the manager reports being online.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString) {
        // Deserialize into response data
        questionData = JsonConvert.DeserializeObject<JsonResponse_P204>(jsonString);

        //SETUP FOR ADAPTIVE LEARNING DATA
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

            // Difficulty strings go through int.Parse, so a non-numeric value throws, and a
            // repeated difficulty makes Dictionary.Add throw.
            Dictionary<int, int> totalQnByDifficulties = new Dictionary<int,int>();
            int totalDifficulties = questionData.data.all_questions.Count;
            for(int i = 0; i < totalDifficulties; i++)
            {
                totalQnByDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQnByDifficulties);
        }
    }

    /// <summary>
    /// Linear search of all_questions for the group whose difficulty string equals the argument
    /// exactly, so "1" does not match "01"; returns null when no group matches.
    /// </summary>
    private List<ResponseQuestion_P204> GetQuestions(string difficulty) {
        int listCount = questionData.data.all_questions.Count;

        for (int i = 0; i < listCount; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
                return questionData.data.all_questions[i].questions;
        }

        return null;
    }

    protected override ResponseData GetQuestionResponseData() {
        return questionData.data;
    }

    /// <summary>
    /// Resolves the question being played: tutorial and dummy runs index dummyQuestionList with the
    /// base question index, normal mode indexes data.questions, and adaptive mode takes the group
    /// for the manager's current difficulty and the manager's question index within it.
    /// </summary>
    protected ResponseQuestion_P204 GetCurrentQuestion() {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (useDummyData == false)
            {
                if (GameSetting.IsNormalGameMode())
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    // The difficulty int is turned back into a string because groups are keyed by
                    // their JSON difficulty text.
                    int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P204> list = GetQuestions(difficultyLevel.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return list[questionIndex];
                }
            }
            else
                return dummyQuestionList[GetCurrentQuestionIndex()];
        } else
            return dummyQuestionList[GetCurrentQuestionIndex()];

        // Reached only when neither game mode check matches.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Prepares the scene once: starts music and the intro voice-over, caches tweens and labels,
    /// sets the answer count per planet and fills food_Spawner with that many food copies.
    /// bool_Submitting starts true so no spawn loop can run before Anim_Start clears it.
    /// </summary>
    protected override void OnStart () {
        // Play Background Music
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        bool_Submitting = true;

        // Both voice-over systems are initialized before the intro coroutine uses them.
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        // Raised before the intro starts, so replay clicks are ignored until RunIntroAudio clears
        // it.
        isPlayingVO = true;
        StartCoroutine(RunIntroAudio());
        correctAnsDisplay_Food = correctAnsDisplay.animStuff_Parent.GetChild(0);

        // Each food takes 5 seconds to cross; Question_SetUp also uses this value to time the
        // conveyor panels.
        foodTweenPosDuration = 5.0f;

        // Any other planet ID leaves noOfAnswers at 0, so no foods are created.
        if (planetID == "204")
            noOfAnswers = 20;
        else if (planetID == "244")
            noOfAnswers = 5;

        // The scientist's text box is its sixth child (index 5) and the label is that box's first
        // child; resetting the tweens lets later PlayForward calls start from the hidden pose.
        scientistTweenPos = scientist.GetComponent<TweenPosition>(); scientistTweenPos.ResetToBeginning();
        scientist_TextBox = scientist.transform.GetChild(5);
        scientist_TextBoxUiLabel = scientist_TextBox.GetChild(0).GetComponent<UILabel>();
        scientist_TextBoxTweenScale = scientist_TextBox.GetComponent<TweenScale>(); scientist_TextBoxTweenScale.ResetToBeginning();
        scientist.SetActive(false);
        textBoxTweenScale = q_Label.transform.parent.GetComponent <TweenScale>(); textBoxTweenScale.ResetToBeginning();

        // gameManager is set on the template before the copies are made; the spawner is cleared
        // and refilled until it holds exactly noOfAnswers children.
        foodScript = food.GetComponent<AlienFeeder_CurveTween_AL>();
        foodScript.gameManager = this;
        NGUITools.DestroyChildren(food_Spawner.transform);
        while (food_Spawner.transform.childCount < noOfAnswers) NGUITools.AddChild(food_Spawner, food);

        // On 204 all aliens start hidden and Question_SetUp picks one per question; on 244 the
        // last alien in the list is the one animated.
        if (planetID == "204")
        {
            foreach (GameObject i in list_Aliens) i.SetActive(false);
        }
        else if (planetID == "244")
        {
            currAlienAnimator = list_Aliens[list_Aliens.Count - 1].transform.GetComponent<Animator>();
        }
    }

    /// <summary>
    /// In adaptive mode the manager starts each question and each replay by calling
    /// InitializeQuestion through these callbacks.
    /// </summary>
    protected override void SetUpGame() {
        //SETUP FOR ADAPTIVE LEARNING DATA
        if (GameSetting.IsAdaptiveLearningMode()) {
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
    }

    protected override void OnGameStarted()
    {
        // Normal play builds the first question here; later ones go through
        // RunNextQuestionAnimation, which also calls InitializeQuestion.
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    protected override void InitializeQuestion() {
        Question_SetUp();
    }

    protected override void ProceedToGameTutorial () {
        // The tutorial builds a question the same way; GetCurrentQuestion serves it from the dummy
        // list.
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame () {
        StartGame();
    }

    protected override void OnAnswerSubmitted() {
        
    }

    protected override void RunSubmittingAnswer () {
        // Both the normal and tutorial paths grade through Anim_Submit, which reads
        // food_Submission, so that field must already point at a food.
        StartCoroutine(Anim_Submit());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(Anim_Submit());
    }

    protected override void RunNextQuestionAnimation () {
        InitializeQuestion();
    }

    /// <summary>
    /// Fills dummyQuestionList, used by GetCurrentQuestion in the tutorial and when dummy data is
    /// on.
    /// </summary>
    protected override void GenerateDummyQuestions() {
        ResponseQuestion_P204 dummyQuestion;

        Debug.Log("Dummy Question Used");

        dummyQuestionList = new List<ResponseQuestion_P204>();

        // Each dummy question gets an id, and the question and answer are also written to the
        // level's own fields, so all five dummies share the same text.
        for (int i = 0; i < 5; i++) {
            dummyQuestion = new ResponseQuestion_P204();
            dummyQuestion.id = i.ToString();

            // For other planet IDs question and answer keep whatever they held before.
            if (planetID == "204")
            {
                question = "1x2";
                answer = "1+1";
            }
            else if (planetID == "244")
            {
                question = "2x1";
                answer = "1+1";
            }

            dummyQuestion.question = question;
            dummyQuestion.answer = answer;
            dummyQuestionList.Add(dummyQuestion);
        }
    }

    /// <summary>
    /// Shows the question after a 1 second pause: the prompt box scales in, the adaptive manager is
    /// told the question can be answered, and only then is bool_Submitting cleared and the spawn
    /// loop started, so foods never move before the prompt is visible.
    /// </summary>
    IEnumerator Anim_Start () {
        Debug.Log("Anim Start");

        yield return new WaitForSeconds (1.0f);

        textBoxTweenScale.PlayForward(); yield return new WaitForSeconds(textBoxTweenScale.duration);
        
        if (GameSetting.IsAdaptiveLearningMode())
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();

        bool_Submitting = false;
        StartCoroutine(Answer_SpawnLoop());
    }

    /// <summary>
    /// Grades the eaten food, plays the alien's reaction and, for a wrong answer, the scientist's
    /// explanation, then hands over to Question_Submit.
    /// </summary>
    IEnumerator Anim_Submit () {
        // The answer label is the last child of the food's first child, the same place
        // Question_SetUp writes it.
        string submissionText = food_Submission.transform.GetChild(0).GetChild(food_Submission.transform.GetChild(0).childCount - 1).GetComponent<UILabel>().text;

        if (planetID == "204")
        {
            // Planet 204 grades parity: a label such as "3+4" evaluates to 7, which is odd and
            // correct only for difficulties 1 and 3, while an even result is correct for 2, 4 and
            // 5. A label that fails to evaluate yields 0 and so counts as even.
            if (Evaluate(submissionText) % 2 != 0)
                if (difficulty == "1" || difficulty == "3") bool_QuestionCorrect = true;
                else bool_QuestionCorrect = false;
            else if (difficulty == "2" || difficulty == "4" || difficulty == "5") bool_QuestionCorrect = true;
            else bool_QuestionCorrect = false;
        }
        else if (planetID == "244")
        {
            // Planet 244 needs the exact answer text, so "3+3" and "6" do not match.
            if (submissionText == answer) bool_QuestionCorrect = true;
            else bool_QuestionCorrect = false;
        }

        // The prompt box is hidden before any reaction plays.
        textBoxTweenScale.PlayReverse(); yield return new WaitForSeconds(textBoxTweenScale.duration);
        if (bool_QuestionCorrect)
        {
            if (planetID == "204") currAlienAnimator.Play("Alien_Win");
            else if (planetID == "244")
            {
                // The evolve clip is picked by the correct count plus one, e.g. two earlier
                // correct answers play "AlienTamer_Evolve3"; the count itself is only raised later
                // in Question_Submit.
                currAlienAnimator.Play("AlienTamer_Evolve" + (GetUserCorrectCount() + 1).ToString());
                yield return new WaitForSeconds(0.9f);
            }
        }
        else
        {
            // The message names the parity the prompt asked for, following the same difficulty
            // split as the grading.
            if (planetID == "204")
            {
                currAlienAnimator.Play("Alien_Failed");
                if (difficulty == "1" || difficulty == "3") scientist_TextBoxUiLabel.text = GameSetting.GetLocalizedString("That is not an odd number!");
                else scientist_TextBoxUiLabel.text = GameSetting.GetLocalizedString("That is not an even number!");
            }
            else if (planetID == "244")
            {
                currAlienAnimator.Play("AlienTamer_Failed");
                scientist_TextBoxUiLabel.text = GameSetting.GetLocalizedString("That is not correct!");
            }

            // The scientist sequence runs strictly in order: slide in, set the Wrong pose, show
            // the text for its scale time plus 0.5 s, then undo each step in reverse before
            // deactivating.
            scientist.SetActive(true);
            scientistTweenPos.PlayForward(); yield return new WaitForSeconds(scientistTweenPos.duration);
            scientist.GetComponent<Animator>().SetBool("Wrong", true);
            scientist_TextBoxTweenScale.PlayForward(); yield return new WaitForSeconds(scientist_TextBoxTweenScale.duration + 0.5f);
            scientist_TextBoxTweenScale.PlayReverse(); yield return new WaitForSeconds(scientist_TextBoxTweenScale.duration);
            scientist.GetComponent<Animator>().SetBool("Wrong", false);
            scientistTweenPos.PlayReverse(); yield return new WaitForSeconds(scientistTweenPos.duration);
            scientist.SetActive(false);
        }

        // Grading and animation are done; scoring and answer recording happen in Question_Submit.
        StartCoroutine(Question_Submit());
    }

    /// <summary>
    /// Plays the kitchen intro after 0.5 s and waits for the length returned by the voice-over
    /// handler plus 0.2 s, then clears isPlayingVO and moves on to the question prompt audio.
    /// </summary>
    IEnumerator RunIntroAudio()
    {
        yield return new WaitForSeconds(0.5f);
        gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);

        isPlayingVO = false;

        StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio()
    {
        // Replay button handler; ignored while isPlayingVO is true, so prompts never overlap.
        if (!isPlayingVO)
            StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio2()
    {
        if (!isPlayingVO)
            StartCoroutine(RunQuestionAudio2());
    }

    IEnumerator RunQuestionAudio()
    {
        // Holds isPlayingVO for the clip's returned length plus 0.2 s so replays stay blocked
        // until it ends.
        isPlayingVO = true;
        gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10") + 0.2f);
        isPlayingVO = false;
    }

    IEnumerator RunQuestionAudio2()
    {
        // Same guard as RunQuestionAudio, for the second prompt clip.
        isPlayingVO = true;
        gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal") + 0.2f);
        isPlayingVO = false;
    }

    /// <summary>
    /// Sends foods across the conveyor one at a time: child i is shown, its tween restarted, and
    /// after the tween's duration it is hidden if the tween component is still enabled. The index
    /// wraps after list_Answers.Count − 1, e.g. with 5 answers the order is 0, 1, 2, 3, 4, 0 and so
    /// on.
    /// </summary>
    IEnumerator Answer_SpawnLoop () {
        Debug.Log("Spawn Loop Start");
        int i = 0;
        // bool_Submitting is checked only between foods, so the loop ends after the current food's
        // wait, not at once.
        while (!bool_Submitting) {
            TweenPosition currFoodTweenPos = food_Spawner.transform.GetChild(i).GetComponent<TweenPosition>();
            food_Spawner.transform.GetChild(i).gameObject.SetActive(true);

            currFoodTweenPos.ResetToBeginning();
            currFoodTweenPos.PlayForward();

            yield return new WaitForSeconds(currFoodTweenPos.duration);

            if (currFoodTweenPos.enabled) food_Spawner.transform.GetChild(i).gameObject.SetActive(false);

            if (i < list_Answers.Count - 1) i++;
            else i = 0;
        }
        Debug.Log("Spawn Loop End");
    }

    /// <summary>
    /// Takes the food that was fed, keeps it as food_Submission, plays the eating clip, fades the
    /// food out and waits 2.25 s on 204 or 1.4 s on 244 before grading.
    /// </summary>
    public IEnumerator Anim_AlienEat (GameObject obj) {
        food_Submission = obj;

        if (planetID == "204")
        {
            currAlienAnimator.Play("Alien_Eating");
        }
        else if (planetID == "244")
        {
            currAlienAnimator.Play("AlienTamer_MonsterEat");
        }

        food_Submission.GetComponent<TweenAlpha>().PlayForward();

        if (planetID == "204")
            yield return new WaitForSeconds(2.25f);
        else if (planetID == "244")
            yield return new WaitForSeconds(1.4f);

        StartCoroutine(Anim_Submit());
    }

    /// <summary>
    /// Lays out popcorn on a cake: the cheesecake child is moved to (0, 95), all its children are
    /// hidden, then the first N are shown at the positions from CakePopcornArrSet, where N is that
    /// list's length, so the cheesecake needs at least N children.
    /// </summary>
    void CakePopcornPosSet (Transform cake) {
        Transform cheesecake = cake.GetChild(0);
        cheesecake.localPosition = new Vector2(0, 95);

        foreach (Transform i in cheesecake) i.gameObject.SetActive(false);

        CakePopcornArrSet(cake);

        for (int i = 0; i < arr_PopcornPos.Count; i++) {
            Transform popcorn = cheesecake.GetChild(i);
            popcorn.gameObject.SetActive(true);
            popcorn.localPosition = arr_PopcornPos[i];
        }
    }

    /// <summary>
    /// Picks a fixed position list by the number on the cake's sibling label (the last child of its
    /// parent) and the current difficulty: 1 and 2 use one set of layouts, 3 and 4 another.
    /// </summary>
    void CakePopcornArrSet (Transform cake) {
        // int.Parse throws if the label text is not a whole number.
        int popcornCount = int.Parse(cake.parent.GetChild(cake.parent.childCount - 1).GetComponent<UILabel>().text);

        // These layouts are mostly grids: for 5, 7 and 9 one extra piece sits at (0, 20) above an
        // even block, and from 11 upward most layouts keep ten pieces in two lower rows at y −75
        // and −115 and stack the rest above.
        if (difficulty == "1" || difficulty == "2") {
            switch (popcornCount) {
                case 1:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (0, -50) };
                    break;

                case 2:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (30, -50), new Vector2 (-30, -50) };
                    break;

                case 3:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (0, -25), new Vector2 (-45, -80), new Vector2 (45, -80) };
                    break;

                case 4:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-30, -25), new Vector2 (30, -25), new Vector2 (-30, -80), new Vector2 (30, -80) };
                    break;

                case 5:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (0 , 20), new Vector2 (-30, -25), new Vector2 (30, -25), new Vector2 (-30, -80), new Vector2 (30, -80) };
                    break;

                case 6:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-45, -25), new Vector2 (-45, -80), new Vector2 (0, -25), new Vector2 (0, -80), new Vector2 (45, -25), new Vector2 (45, -80) };
                    break;

                case 7:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (0, 20), new Vector2 (-45, -25), new Vector2 (-45, -80), new Vector2 (0, -25), new Vector2 (0, -80), new Vector2 (45, -25), new Vector2 (45, -80) };
                    break;

                case 8:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-60, -25), new Vector2 (-60, -80), new Vector2 (-20, -25), new Vector2 (-20, -80), new Vector2 (20, -25), new Vector2 (20, -80), new Vector2 (60, -25), new Vector2 (60, -80) };
                    break;

                case 9:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (0, 20), new Vector2 (-60, -25), new Vector2 (-60, -80), new Vector2 (-20, -25), new Vector2 (-20, -80), new Vector2 (20, -25), new Vector2 (20, -80), new Vector2 (60, -25), new Vector2 (60, -80) };
                    break;

                case 10:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-90, -25), new Vector2 (-90, -80), new Vector2 (-45, -25), new Vector2 (-45, -80), new Vector2 (0, -25), new Vector2 (0, -80), new Vector2 (45, -25), new Vector2 (45, -80), new Vector2 (90, -25), new Vector2 (90, -80) };
                    break;

                case 11:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (0, -25), new Vector2 (-90, -75), new Vector2 (-90, -115), new Vector2 (-45, -75), new Vector2 (-45, -115), new Vector2 (0, -75), new Vector2 (0, -115), new Vector2 (45, -75), new Vector2 (45, -115), new Vector2 (90, -75), new Vector2 (90, -115) };
                    break;

                case 12:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-30, -25), new Vector2 (30, -25), new Vector2 (-90, -75), new Vector2 (-90, -115), new Vector2 (-45, -75), new Vector2 (-45, -115), new Vector2 (0, -75), new Vector2 (0, -115), new Vector2 (45, -75), new Vector2 (45, -115), new Vector2 (90, -75), new Vector2 (90, -115) };
                    break;

                case 13:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (0, 20), new Vector2 (-30, -20), new Vector2 (30, -20), new Vector2 (-90, -75), new Vector2 (-90, -115), new Vector2 (-45, -75), new Vector2 (-45, -115), new Vector2 (0, -75), new Vector2 (0, -115), new Vector2 (45, -75), new Vector2 (45, -115), new Vector2 (90, -75), new Vector2 (90, -115) };
                    break;

                case 14:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-30, 20), new Vector2 (30, 20), new Vector2 (-30, -20), new Vector2 (30, -20), new Vector2 (-90, -75), new Vector2 (-90, -115), new Vector2 (-45, -75), new Vector2 (-45, -115), new Vector2 (0, -75), new Vector2 (0, -115), new Vector2 (45, -75), new Vector2 (45, -115), new Vector2 (90, -75), new Vector2 (90, -115) };
                    break;

                case 15:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (0, 45), new Vector2 (-25, 5), new Vector2 (25, 5), new Vector2 (-25, -35), new Vector2 (25, -35), new Vector2 (-90, -90), new Vector2 (-90, -130), new Vector2 (-45, -90), new Vector2 (-45, -130), new Vector2 (0, -90), new Vector2 (0, -130), new Vector2 (45, -90), new Vector2 (45, -130), new Vector2 (90, -90), new Vector2 (90, -130) };
                    break;

                case 16:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-45, 5), new Vector2 (45, 5), new Vector2 (0, 5), new Vector2 (0, -35), new Vector2 (-45, -35), new Vector2 (45, -35), new Vector2 (-90, -75), new Vector2 (-90, -115), new Vector2 (-45, -75), new Vector2 (-45, -115), new Vector2 (0, -75), new Vector2 (0, -115), new Vector2 (45, -75), new Vector2 (45, -115), new Vector2 (90, -75), new Vector2 (90, -115) };
                    break;

                case 17:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (0, 45), new Vector2 (-45, 5), new Vector2 (45, 5), new Vector2 (0, 5), new Vector2 (0, -35), new Vector2 (-45, -35), new Vector2 (45, -35), new Vector2 (-90, -75), new Vector2 (-90, -115), new Vector2 (-45, -75), new Vector2 (-45, -115), new Vector2 (0, -75), new Vector2 (0, -115), new Vector2 (45, -75), new Vector2 (45, -115), new Vector2 (90, -75), new Vector2 (90, -115) };
                    break;

                case 18:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-60, 20), new Vector2 (60, 20), new Vector2 (-60, -20), new Vector2 (60, -20), new Vector2 (-20, 20), new Vector2 (20, 20), new Vector2 (-20, -20), new Vector2 (20, -20), new Vector2 (-90, -75), new Vector2 (-90, -115), new Vector2 (-45, -75), new Vector2 (-45, -115), new Vector2 (0, -75), new Vector2 (0, -115), new Vector2 (45, -75), new Vector2 (45, -115), new Vector2 (90, -75), new Vector2 (90, -115) };
                    break;

                case 19:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (0, 45), new Vector2 (-60, 5), new Vector2 (60, 5), new Vector2 (-60, -35), new Vector2 (60, -35), new Vector2 (-20, 5), new Vector2 (20, 5), new Vector2 (-20, -35), new Vector2 (20, -35), new Vector2 (-90, -75), new Vector2 (-90, -115), new Vector2 (-45, -75), new Vector2 (-45, -115), new Vector2 (0, -75), new Vector2 (0, -115), new Vector2 (45, -75), new Vector2 (45, -115), new Vector2 (90, -75), new Vector2 (90, -115) };
                    break;

                case 20:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-90, -20), new Vector2 (-90, 20), new Vector2 (-45, -20), new Vector2 (-45, 20), new Vector2 (0, -20), new Vector2 (0, 20), new Vector2 (45, -20), new Vector2 (45, 20), new Vector2 (90, -20), new Vector2 (90, 20), new Vector2 (-90, -75), new Vector2 (-90, -115), new Vector2 (-45, -75), new Vector2 (-45, -115), new Vector2 (0, -75), new Vector2 (0, -115), new Vector2 (45, -75), new Vector2 (45, -115), new Vector2 (90, -75), new Vector2 (90, -115) };
                    break;

                // Counts outside 1 to 20 leave arr_PopcornPos as it was.
                default:
                    break;
            }
        }
        else if (difficulty == "3" || difficulty == "4") {
            switch (popcornCount) {
                case 1:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (50, -50) };
                    break;

                case 2:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (45, -50), new Vector2 (-45, 0) };
                    break;

                case 3:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (0, 0), new Vector2 (-45, -40), new Vector2 (30, -60) };
                    break;

                case 4:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-30, -25), new Vector2 (30, -25), new Vector2 (-65, -80), new Vector2 (65, -80) };
                    break;

                case 5:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-30, -20), new Vector2 (0, 10), new Vector2 (0, -50), new Vector2 (30, 40), new Vector2 (30, -80) };
                    break;

                case 6:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-30, -25), new Vector2 (30, -25), new Vector2 (-30, -70), new Vector2 (30, -70), new Vector2 (-30, 15), new Vector2 (30, -115) };
                    break;

                case 7:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-60, -20), new Vector2 (-20, 10), new Vector2 (-20, -50), new Vector2 (20, 40), new Vector2 (20, -80), new Vector2 (60, 70), new Vector2 (60, -100) };
                    break;

                case 8:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-60, 5), new Vector2 (-60, -115), new Vector2 (-30, -25), new Vector2 (-30, -85), new Vector2 (30, -25), new Vector2 (30, -85), new Vector2 (60, 5), new Vector2 (60, -115) };
                    break;

                case 9:
                    arr_PopcornPos = new List<Vector2>() { new Vector2(0, -55), new Vector2(-60, 5), new Vector2(-60, -115), new Vector2(-30, -25), new Vector2(-30, -85), new Vector2(30, -25), new Vector2(30, -85), new Vector2(60, 5), new Vector2(60, -115) };
                    break;

                case 10:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-90, -25), new Vector2 (-90, -85), new Vector2 (-45, 5), new Vector2 (-45, -115), new Vector2 (0, -35), new Vector2 (0, -145), new Vector2 (45, 5), new Vector2 (45, -115), new Vector2 (90, -25), new Vector2 (90, -85) };
                    break;

                case 11:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (0, -50), new Vector2 (-90, -25), new Vector2 (-90, -85), new Vector2 (-45, 5), new Vector2 (-45, -115), new Vector2 (0, 35), new Vector2 (0, -145), new Vector2 (45, 5), new Vector2 (45, -115), new Vector2 (90, -25), new Vector2 (90, -85) };
                    break;

                case 12:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-100, -25), new Vector2 (-100, -85), new Vector2 (-60, -5), new Vector2 (-60, -115), new Vector2 (-20, 15), new Vector2 (-20, -135), new Vector2 (20, -5), new Vector2 (20, -115), new Vector2 (60, -25), new Vector2 (60, -85), new Vector2 (100, -10), new Vector2 (100, -100) };
                    break;

                case 13:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-100, -15), new Vector2 (-100, -85), new Vector2 (-60, -15), new Vector2 (-60, -85), new Vector2 (-20, -15), new Vector2 (-20, -85), new Vector2 (20, -15), new Vector2 (20, -85), new Vector2 (-60, -50), new Vector2 (-20, -50), new Vector2 (20, -50), new Vector2 (60, -50), new Vector2 (100, -50) };
                    break;

                case 14:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-90, -15), new Vector2 (-90, -85), new Vector2 (-45, -15), new Vector2 (-45, -85), new Vector2 (0, -15), new Vector2 (0, -85), new Vector2 (45, -15), new Vector2 (45, -85), new Vector2 (90, -15), new Vector2 (90, -85), new Vector2 (-67.5f, -50), new Vector2 (-22.5f, -50), new Vector2 (22.5f, -50), new Vector2 (67.5f, -50) };
                    break;

                case 15:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (0, 20), new Vector2 (-30, -10), new Vector2 (30, -10), new Vector2 (-70, -40), new Vector2 (70, -40), new Vector2 (-105, -70), new Vector2 (105, -70), new Vector2 (-140, -110), new Vector2 (140, -110), new Vector2 (-95, -110), new Vector2 (95, -110), new Vector2 (-60, -110), new Vector2 (60, -110), new Vector2 (-20, -110), new Vector2 (20, -110) };
                    break;

                case 16:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-100, -25), new Vector2 (-100, -80), new Vector2 (-60, -25), new Vector2 (-60, -80), new Vector2 (-20, -25), new Vector2 (-20, -80), new Vector2 (55, 55), new Vector2 (20, -80), new Vector2 (85, 10), new Vector2 (60, -80), new Vector2 (100, -25), new Vector2 (100, -80), new Vector2 (-20, 20), new Vector2 (-20, 65), new Vector2 (-20, 110), new Vector2 (20, 100) };
                    break;

                case 17:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-135, -25), new Vector2 (-135, -75), new Vector2 (-90, -25), new Vector2 (-90, -75), new Vector2 (0, -50), new Vector2 (-45, -50), new Vector2 (-45, -15), new Vector2 (-45, -85), new Vector2 (-45, 20), new Vector2 (-45, -115), new Vector2 (0, -100), new Vector2 (0, 0), new Vector2 (45, -20), new Vector2 (45, -80), new Vector2 (90, -35), new Vector2 (90, -65), new Vector2 (135, -50) };
                    break;

                case 18:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-90, -5), new Vector2 (90, -5), new Vector2 (-55, 25), new Vector2 (55, 25), new Vector2 (-20, 55), new Vector2 (20, 55), new Vector2 (-45, -40), new Vector2 (-45, -75), new Vector2 (-45, -115), new Vector2 (-90, -40), new Vector2 (-90, -75), new Vector2 (-90, -115), new Vector2 (90, -40), new Vector2 (90, -75), new Vector2 (90, -115), new Vector2 (45, -40), new Vector2 (45, -75), new Vector2 (45, -115) };
                    break;

                case 19:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-75, 0), new Vector2 (75, 0), new Vector2 (50, 40), new Vector2 (-50, 40), new Vector2 (25, 80), new Vector2 (-25, 80), new Vector2 (0, 50), new Vector2 (-20, -15), new Vector2 (20, -15), new Vector2 (50, -80), new Vector2 (-50, -80), new Vector2 (100, -35), new Vector2 (-100, -35), new Vector2 (100, -75), new Vector2 (-100, -75), new Vector2 (-20, -115), new Vector2 (20, -115), new Vector2 (-60, -115), new Vector2 (60, -115) };
                    break;

                case 20:
                    arr_PopcornPos = new List <Vector2> () { new Vector2 (-90, 55), new Vector2 (90, 55), new Vector2 (-60, 25), new Vector2 (60, 25), new Vector2 (-30, -5), new Vector2 (-30, -65), new Vector2 (30, -5), new Vector2 (30, -65), new Vector2 (-60, -95), new Vector2 (60, -95), new Vector2 (-90, -125), new Vector2 (90, -125),
                        new Vector2 (0, 25), new Vector2 (0, 55), new Vector2 (0, -95), new Vector2 (0, -125), new Vector2 (-60, -20), new Vector2 (60, -50), new Vector2 (-60, -50), new Vector2 (60, -20) };
                    break;

                default:
                    break;
            }
        }
        else
        {
            // Other difficulties empty the list, so CakePopcornPosSet then shows no pieces.
            arr_PopcornPos.Clear();
        }
    }

    /// <summary>
    /// Computes a small arithmetic string with the XPath engine: x, X and ÷ are mapped to * and /,
    /// the operators are spaced, / becomes div and % becomes mod, and number(...) is evaluated.
    /// Example: "3x4" becomes "3 * 4" and returns 12. Any exception is caught and 0 is returned.
    /// </summary>
    public double Evaluate (string expression) {
        if (expression.Contains("x")) expression = expression.Replace("x", "*");
        if (expression.Contains("X")) expression = expression.Replace("X", "*");
        if (expression.Contains("÷")) expression = expression.Replace("÷", "/");

        // The one-element document only supplies a navigator to evaluate against; its content
        // plays no part in the result.
        XPathDocument xpdTest = new XPathDocument(new StringReader("<r/>")); XPathNavigator xpn = xpdTest.CreateNavigator();
        string strEvaluate = expression;

        // Spacing the operators gives XPath separate tokens, e.g. "7-2" becomes "7 - 2".
        strEvaluate = new Regex(@"([\+\-\*])").Replace(strEvaluate, " ${1} ");
        // XPath has no / or % operator for numbers, so its div and mod keywords stand in.
        strEvaluate = strEvaluate.Replace("/", " div ").Replace("%", " mod ");

        try {
            Debug.Log("Evaluating: " + strEvaluate);
            return (double)xpn.Evaluate("number(" + strEvaluate + ")");
        } catch {
            Debug.Log("Evaluation Failed");
            return 0;
        }
    }

    /// <summary>
    /// Builds one question from scratch: reads difficulty and text, writes the prompt, generates
    /// and shuffles noOfAnswers labels, dresses each spawner child with one of them, sets the
    /// conveyor motion, picks the alien and starts Anim_Start.
    /// </summary>
    void Question_SetUp () {
        Debug.Log("Setting Up Question");

        // With server data the difficulty comes from the adaptive manager in either game mode;
        // without it the dummy path uses "5".
        if (questionData != null) {
            difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
        } else {
            difficulty = "5";
        }

        if (questionData == null) {
            GenerateDummyQuestions();
        } else {
            Debug.Log("Question Found");

            // Planet 204 reads the question text, but its prompt depends only on the difficulty;
            // the answer is read only on 244.
            question = GetCurrentQuestion().question;

            if (planetID == "244")
                answer = GetCurrentQuestion().answer;
        }

        Debug.Log("Q : " + question + ", A: " + answer + ", D: " + difficulty);

        if (planetID == "204")
        {
            // Odd for difficulties 1 and 3, even for 2, 4 and 5, matching the grading in
            // Anim_Submit.
            if (difficulty == "1" || difficulty == "3") q_Label.text = GameSetting.GetLocalizedString("Feed me odd numbers!");
            else if (difficulty == "2" || difficulty == "4" || difficulty == "5") q_Label.text = GameSetting.GetLocalizedString("Feed me even numbers!");
            else q_Label.text = "NOT DIFFICULTY 1, 2, 3, 4, OR 5";
        }
        else if (planetID == "244")
        {
            q_Label.text = GameSetting.GetLocalizedString("Feed me") + " " + question + " " + GameSetting.GetLocalizedString("pieces!");
        }

        list_Answers.Clear();

        string[] splitAnswer;
        // On 244 the number of '+' terms in the answer sets how many equal terms each distractor
        // gets.
        if (planetID == "244") splitAnswer = answer.Split('+'); else splitAnswer = null;

        bool tmpIsPass = false;
        while (list_Answers.Count < noOfAnswers) {
            if (planetID == "204")
            {
                if (difficulty == "5")
                {
                    // Difficulty 5 on 204: the first half are doubles from "1+1" to "10+10" when
                    // there are 20 answers, all even sums; the second half are random "a+b" with a
                    // and b from 1 to 10, and a string already in the list is drawn again.
                    if (list_Answers.Count < noOfAnswers / 2)
                    {
                        list_Answers.Add((list_Answers.Count + 1).ToString() + "+" + (list_Answers.Count + 1).ToString());
                    }
                    else if (list_Answers.Count >= noOfAnswers / 2)
                    {
                        tmpIsPass = false;
                        string tmpRandom = UnityEngine.Random.Range(1, 11) + "+" + UnityEngine.Random.Range(1, 11);

                        foreach (string i in list_Answers)
                        {
                            if (tmpRandom == i) { tmpIsPass = true; break; }
                        }

                        if (!tmpIsPass) list_Answers.Add(tmpRandom);
                    }
                }
                else
                {
                    // Other 204 difficulties use the plain numbers 1 to noOfAnswers, e.g. "1" to
                    // "20", half odd and half even.
                    list_Answers.Add((list_Answers.Count + 1).ToString());
                }
            }
            else if (planetID == "244")
            {
                // On 244 the first entry is the real answer; the rest repeat one random value from
                // 1 to 10 per term, e.g. a two-term answer gives "7+7", and any duplicate,
                // including one equal to the answer, is drawn again.
                if (list_Answers.Count <= 0) list_Answers.Add(answer);
                else
                {
                    tmpIsPass = false;
                    string tmpRandom;
                    tmpRandom = UnityEngine.Random.Range(1, 11).ToString();

                    string tmpRandom2;
                    tmpRandom2 = tmpRandom;

                    for (int i = 0; i < splitAnswer.Length - 1; i++) tmpRandom2 += "+" + tmpRandom;

                    foreach (string i in list_Answers)
                    {
                        if (tmpRandom2 == i) { tmpIsPass = true; break; }
                    }

                    if (!tmpIsPass) list_Answers.Add(tmpRandom2);
                }
            }
        }

        // Fisher–Yates shuffle: position i swaps with a random index from i to the end, since the
        // int Range excludes its upper bound, so every order is equally likely.
        for (int i = 0; i < list_Answers.Count; i++)
        {
            string temp = list_Answers[i];
            int randomIndex = UnityEngine.Random.Range(i, list_Answers.Count);
            list_Answers[i] = list_Answers[randomIndex];
            list_Answers[randomIndex] = temp;
        }

        // Each spawner child gets list_Answers[i]; the food's first child must hold, in order, a
        // base sprite, a sprite with a counter group, a group container, a separator container and
        // finally the answer label.
        for (int i = 0; i < food_Spawner.transform.childCount; i++) {
            Transform currFood = food_Spawner.transform.GetChild(i);
            Transform sub01_Spr = currFood.GetChild(0).GetChild(0);
            Transform sub02_Spr = currFood.GetChild(0).GetChild(1);
            Transform sub02 = sub02_Spr.GetChild(0);
            Transform sub03_Parent = currFood.GetChild(0).GetChild(2);
            Transform sub03_Child = currFood.GetChild(0).GetChild(3);
            UILabel answerText = currFood.GetChild(0).GetChild(currFood.GetChild(0).childCount - 1).GetComponent<UILabel>();
            TweenPosition currFoodTweenPos = currFood.GetComponent<TweenPosition>();
            TweenAlpha currFoodTweenAlpha = currFood.GetComponent<TweenAlpha>();
            answerText.text = list_Answers[i].ToString();
            currFood.name = "Food (" + answerText.text + ")";
            currFoodTweenPos.from = Vector2.zero;
            // The food slides from its spawn point to the mirror position across the parent's
            // origin, e.g. a spawner at x 600 sends foods 1200 units to the left.
            currFoodTweenPos.to = new Vector2(food_Spawner.transform.localPosition.x * -2, 0);
            currFoodTweenPos.duration = foodTweenPosDuration;
            currFoodTweenPos.ResetToBeginning();
            currFoodTweenAlpha.ResetToBeginning();
            // The label starts hidden and is shown only for the text-based difficulties below.
            answerText.gameObject.SetActive(false);

            if (planetID == "204")
            {
                sub01_Spr.gameObject.SetActive(false);

                sub02_Spr.gameObject.SetActive(true);
                sub03_Parent.gameObject.SetActive(false);
                sub03_Child.gameObject.SetActive(false);

                // On 204, difficulty 5 shows the sum as text; other difficulties show as many
                // popcorn children as the number, so the counter group needs at least noOfAnswers
                // children.
                if (difficulty == "5")
                {
                    sub02.gameObject.SetActive(false);
                    answerText.gameObject.SetActive(true);
                }
                else
                {
                    sub02.gameObject.SetActive(true);

                    foreach (Transform j in sub02) { j.gameObject.SetActive(false); }
                    for (int j = 0; j < int.Parse(answerText.text); j++)
                    {
                        sub02.GetChild(j).gameObject.SetActive(true);
                    }
                }
            }
            else if (planetID == "244")
            {
                // On 244, difficulties 4 and 5 show the text; lower difficulties draw each term as
                // a group of apples.
                if (difficulty == "4" || difficulty == "5")
                {
                    sub01_Spr.gameObject.SetActive(false);
                    sub02_Spr.gameObject.SetActive(true);
                    sub02.gameObject.SetActive(false);

                    sub03_Parent.gameObject.SetActive(false);
                    answerText.gameObject.SetActive(true);

                    sub03_Child.gameObject.SetActive(false);
                }
                else
                {
                    string[] splitData = list_Answers[i].Split('+');

                    sub01_Spr.gameObject.SetActive(true);
                    sub02_Spr.gameObject.SetActive(false);
                    sub03_Parent.gameObject.SetActive(true);
                    sub03_Child.gameObject.SetActive(true);

                    foreach (Transform j in sub03_Parent) { j.gameObject.SetActive(false); }
                    for (int j = 0; j < splitData.Length; j++)
                    {
                        Transform sub03_Parent01 = sub03_Parent.GetChild(j);
                        Transform sub03_Parent01_Apple01 = sub03_Parent01.GetChild(0);
                        Transform sub03_Parent01_Apple02 = sub03_Parent01.GetChild(1);
                        float width = sub01_Spr.GetComponent<UIWidget>().width;

                        sub03_Parent01.gameObject.SetActive(true);
                        // Groups split the base sprite's width evenly and sit at the slot centres,
                        // e.g. width 200 with two terms puts them at −50 and 50.
                        sub03_Parent01.localPosition = new Vector2(-width / 2 + width / splitData.Length / 2 + (width / splitData.Length) * j, sub03_Parent01.localPosition.y);

                        foreach (Transform k in sub03_Parent01_Apple01) { k.gameObject.SetActive(false); }
                        // Every group uses the count of the first term. Up to 5 apples fit the
                        // left cluster; for 6 to 10 the left cluster is moved to mirror the right,
                        // all its children are shown, and the right cluster shows the count minus
                        // 5, e.g. 8 gives 5 and 3.
                        if (int.Parse(splitData[0]) < 6) // CREATE SUBGROUP LEFT
                        {
                            sub03_Parent01_Apple02.gameObject.SetActive(false);
                            sub03_Parent01_Apple01.localPosition = Vector3.zero;
                            for (int k = 0; k < int.Parse(splitData[0]); k++)
                                sub03_Parent01_Apple01.GetChild(k).gameObject.SetActive(true);
                        }
                        else // CREATE SUBGROUP LEFT AND RIGHT
                        {
                            sub03_Parent01_Apple02.gameObject.SetActive(true);

                            sub03_Parent01_Apple01.localPosition = new Vector3(-sub03_Parent01_Apple02.localPosition.x, 0, 0);
                            foreach (Transform k in sub03_Parent01_Apple01) { k.gameObject.SetActive(true); }

                            foreach (Transform k in sub03_Parent01_Apple02) { k.gameObject.SetActive(false); }
                            for (int k = 0; k < int.Parse(splitData[0]) - 5; k++)
                                sub03_Parent01_Apple02.GetChild(k).gameObject.SetActive(true);
                        }
                    }

                    // Separators sit midway between neighbouring groups, one fewer than the number
                    // of terms.
                    foreach (Transform j in sub03_Child) { j.gameObject.SetActive(false); }
                    if (splitData.Length > 1)
                    {
                        for (int j = 0; j < splitData.Length - 1; j++)
                        {
                            sub03_Child.GetChild(j).gameObject.SetActive(true);
                            sub03_Child.GetChild(j).localPosition = new Vector2((sub03_Parent.GetChild(j).localPosition.x + sub03_Parent.GetChild(j + 1).localPosition.x) / 2, 0);
                        }
                    }
                }
            }

            // Foods start hidden; Answer_SpawnLoop shows them one by one.
            currFood.gameObject.SetActive(false);
        }

        // The panels move toward the side opposite the spawner, and their duration scales with
        // distance so they match the foods' speed: with spawner x 600 and to.x −1200 the duration
        // is 5 × −1200 / −1200 = 5 s.
        if (food_Spawner.transform.localPosition.x < 0)
            conveyorPanelsTweenPos.to.x = Mathf.Abs(conveyorPanelsTweenPos.to.x);
        else
            conveyorPanelsTweenPos.to.x = -Mathf.Abs(conveyorPanelsTweenPos.to.x);

        conveyorPanelsTweenPos.duration = (foodTweenPosDuration * conveyorPanelsTweenPos.to.x) / (-food_Spawner.transform.localPosition.x * 2);
        conveyorPanelsTweenPos.PlayForward();

        if (planetID == "204")
        {
            foreach (GameObject i in list_Aliens) i.SetActive(false);

            int randomAlien;
            // Difficulties 1 to 4 show alien index difficulty − 1; difficulty 5 takes a random
            // index from 0 to Count − 2.
            if (difficulty == "5") randomAlien = UnityEngine.Random.Range(0, list_Aliens.Count - 1);
            else randomAlien = int.Parse(difficulty) - 1;
            list_Aliens[randomAlien].SetActive(true);

            // The previous animator is set back to idle before switching to the new alien's
            // animator, found on its first child.
            if (currAlienAnimator != null) currAlienAnimator.Play("Alien_Idle1");
            currAlienAnimator = list_Aliens[randomAlien].transform.GetChild(0).GetComponent<Animator>();
            currAlienAnimator.Play("Alien_Idle1");
        }
        else if (planetID == "244")
        {
            // Rebind resets the 244 alien's animator, clearing any evolve state left from the
            // previous question.
            currAlienAnimator.Play("AlienTamer_MonsterIdle"); currAlienAnimator.Rebind();
        }
        scientist.SetActive(false);

        StartCoroutine(Anim_Start());
    }

    IEnumerator Question_Submit () {
        // ##### GAME QUESTION END
        // Check user's answer vs The question's answer

        Debug.Log("Question Submit");

        JsonAnswer userAnswer = new JsonAnswer();
        if (bool_QuestionCorrect)
        {
            // Play Sound Effect
            GetSoundManager().PlaySoundEffect(winningSoundClip);

            // The correct count is raised only here, after Anim_Submit has already used it to pick
            // the evolve clip.
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
        }
        else
        {
            // Play Sound Effect
            GetSoundManager().PlaySoundEffect(losingSoundClip);

            userAnswer.correct = "0";
            ShowWrong();
        }

        // Normal mode pauses 1.5 s; adaptive mode polls each frame until the feedback controller's
        // animation stops.
        if (GameSetting.IsNormalGameMode())
            yield return new WaitForSeconds(1.5f);
        else if (GameSetting.IsAdaptiveLearningMode())
            do { yield return null; } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());

        // A wrong answer slides in a panel repeating the prompt with an example of a right answer.
        if (!bool_QuestionCorrect)
        {
            correctAnsDisplay.corrAnsUi_qLabel().text = q_Label.text;

            int rand = 0;
            bool isPass = false;

            if (planetID == "204")
            {
                // Draws 1 to 20 until the parity suits the difficulty, e.g. for difficulty 3 a
                // draw of 8 is drawn again and 9 is kept; difficulty 5 needs even.
                while (!isPass)
                {
                    rand = UnityEngine.Random.Range(1, 21);
                    if (difficulty == "1" || difficulty == "3")
                    {
                        if (rand % 2 > 0)
                            isPass = true;
                    }
                    else
                    {
                        if (rand % 2 == 0)
                            isPass = true;
                    }
                }

                // Difficulty 5 shows the display's first child as it stands, without the drawn
                // number; other difficulties show that many popcorn pieces.
                if (difficulty == "5")
                {
                    correctAnsDisplay_Food.GetChild(0).gameObject.SetActive(true);
                    correctAnsDisplay_Food.GetChild(1).gameObject.SetActive(false);
                }
                else
                {
                    correctAnsDisplay_Food.GetChild(0).gameObject.SetActive(false);
                    correctAnsDisplay_Food.GetChild(1).gameObject.SetActive(true);

                    foreach (Transform i in correctAnsDisplay_Food.GetChild(1))
                        i.gameObject.SetActive(false);

                    for (int i = 0; i < rand; i++)
                    {
                        correctAnsDisplay_Food.GetChild(1).GetChild(i).gameObject.SetActive(true);
                    }
                }
            }
            else if (planetID == "244")
            {
                // On 244 the display's parts are its direct children at indices 0 to 4, whereas on
                // a food they sit under its first child.
                Transform sub01_Spr = correctAnsDisplay_Food.GetChild(0);
                Transform sub02_Spr = correctAnsDisplay_Food.GetChild(1);
                Transform sub02 = correctAnsDisplay_Food.GetChild(2);
                Transform sub03_Parent = correctAnsDisplay_Food.GetChild(3);
                Transform sub03_Child = correctAnsDisplay_Food.GetChild(4);

                // The example is the real answer: plain text for difficulties 4 and 5 at 0.85
                // scale, otherwise apple groups at 0.6 scale laid out by the same rules as the
                // foods.
                if (difficulty == "4" || difficulty == "5")
                {
                    correctAnsDisplay_Food.localPosition = new Vector2(0, 80);
                    correctAnsDisplay_Food.localScale = new Vector2(0.85f, 0.85f);

                    sub02_Spr.GetComponent<UILabel>().text = answer;

                    sub01_Spr.gameObject.SetActive(false);

                    sub02_Spr.gameObject.SetActive(true);
                    sub02.gameObject.SetActive(true);

                    sub03_Parent.gameObject.SetActive(false);
                    sub03_Child.gameObject.SetActive(false);
                }
                else
                {
                    correctAnsDisplay_Food.localPosition = new Vector2(0, 40);
                    correctAnsDisplay_Food.localScale = new Vector2(0.6f, 0.6f);
                    string[] splitData = answer.Split('+');
                    sub01_Spr.gameObject.SetActive(true);

                    sub02_Spr.gameObject.SetActive(false);
                    sub02.gameObject.SetActive(false);

                    sub03_Parent.gameObject.SetActive(true);
                    sub03_Child.gameObject.SetActive(true);

                    foreach (Transform j in sub03_Parent) { j.gameObject.SetActive(false); }
                    for (int j = 0; j < splitData.Length; j++)
                    {
                        Transform sub03_Parent01 = sub03_Parent.GetChild(j);
                        Transform sub03_Parent01_Apple01 = sub03_Parent01.GetChild(0);
                        Transform sub03_Parent01_Apple02 = sub03_Parent01.GetChild(1);
                        float width = sub01_Spr.GetComponent<UIWidget>().width;

                        sub03_Parent01.gameObject.SetActive(true);
                        sub03_Parent01.localPosition = new Vector2(-width / 2 + width / splitData.Length / 2 + (width / splitData.Length) * j, sub03_Parent01.localPosition.y);

                        foreach (Transform k in sub03_Parent01_Apple01) { k.gameObject.SetActive(false); }
                        if (int.Parse(splitData[0]) < 6) // CREATE SUBGROUP LEFT
                        {
                            sub03_Parent01_Apple02.gameObject.SetActive(false);
                            sub03_Parent01_Apple01.localPosition = Vector3.zero;
                            for (int k = 0; k < int.Parse(splitData[0]); k++)
                                sub03_Parent01_Apple01.GetChild(k).gameObject.SetActive(true);
                        }
                        else // CREATE SUBGROUP LEFT AND RIGHT
                        {
                            sub03_Parent01_Apple02.gameObject.SetActive(true);

                            sub03_Parent01_Apple01.localPosition = new Vector3(-sub03_Parent01_Apple02.localPosition.x, 0, 0);
                            foreach (Transform k in sub03_Parent01_Apple01) { k.gameObject.SetActive(true); }

                            foreach (Transform k in sub03_Parent01_Apple02) { k.gameObject.SetActive(false); }
                            for (int k = 0; k < int.Parse(splitData[0]) - 5; k++)
                                sub03_Parent01_Apple02.GetChild(k).gameObject.SetActive(true);
                        }
                    }

                    foreach (Transform j in sub03_Child) { j.gameObject.SetActive(false); }
                    if (splitData.Length > 1)
                    {
                        for (int j = 0; j < splitData.Length - 1; j++)
                        {
                            sub03_Child.GetChild(j).gameObject.SetActive(true);
                            sub03_Child.GetChild(j).localPosition = new Vector2((sub03_Parent.GetChild(j).localPosition.x + sub03_Parent.GetChild(j + 1).localPosition.x) / 2, 0);
                        }
                    }
                }
            }

            // The panel enters from x 2000, stays for its tween time plus 2.25 s, leaves toward
            // −2000 and is then hidden.
            correctAnsDisplay.panel.gameObject.SetActive(true);
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

            yield return new WaitForSeconds(2.0f);

            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
        }

        // The recorded answer is the eaten food's label, sent with the current question's id to
        // the answer list and the progress bar.
        userAnswer.question_id = GetCurrentQuestion().id;
        userAnswer.answer = food_Submission.transform.GetChild(0).GetChild(food_Submission.transform.GetChild(0).childCount - 1).GetComponent<UILabel>().text;
        AddUserAnswerIntoList(userAnswer);
        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);

        Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);

        // Normal mode updates the score before deciding whether to continue; in adaptive mode the
        // coroutine ends here and the manager's callbacks start the next question.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In normal game mode of the accuracy type, one wrong answer ends the run and resets the
            // correct count. Otherwise the next question follows.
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
