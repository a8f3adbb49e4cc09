/*
 * Runs a measuring mini-game in which each question shows a label and a ruler, sends the ufo back
 * to its start point, and lets the player move the ufo along a grid of units before submitting.
 * The question comes from a fixed tutorial item, the dummy list, the flat normal-mode list, or the
 * difficulty group chosen by AdaptiveLearningManager. On submit the ufo's rounded point is
 * compared with the answer, and a random creature (right) or trash object (wrong) is tweened up
 * and back into the ufo. After a wrong answer a second ufo and a panel show the correct position.
 * A JsonAnswer is then recorded, and the game either advances in normal mode or waits for the
 * adaptive feedback animation. A hint hand appears after the player has been idle, and an optional
 * countdown forces a submit when it expires.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager_P18_New_AL : GameManager_ZapZapMath {

    /// <summary>
    /// Top-level JSON shape; data holds both the flat question list and the per-difficulty groups.
    /// </summary>
    public class JsonResponse_P18_New : JsonResponse {

        public ResponseData_P18_New data {
            get;
            set;
        }

    }

    /// <summary>
    /// questions is indexed by GetCurrentQuestionIndex in normal mode; all_questions is only read
    /// in adaptive-learning mode, grouped by difficulty.
    /// </summary>
    public class ResponseData_P18_New : ResponseData {

        public List<ResponseQuestion_P18_New> questions {
            get;
            set;
        }
        public List<ResponseQuestion_P18_Question> all_questions {
            get;
            set;
        }

    }

    /// <summary>
    /// difficulty stays a string here; DeserializeObjectFromJson parses it with int.Parse, while
    /// GetQuestions compares it as text with the level's ToString().
    /// </summary>
    public class ResponseQuestion_P18_Question {
        public string difficulty {
            get;
            set;
        }
        public List<ResponseQuestion_P18_New> questions {
            get;
            set;
        }

    }

    /// <summary>
    /// All fields are strings and are parsed with int.Parse where used, so non-numeric values
    /// throw: ruler_type is a 1-based index into rulerArray, option_until_total is the unit count
    /// passed to SetTotalUnits, and option_from is appended to the label.
    /// </summary>
    public class ResponseQuestion_P18_New : ResponseQuestion {

        public string option_from {
            get;
            set;
        }

        public string option_until_total {
            get;
            set;
        }

        public string ruler_type {
            get;
            set;
        }

    }

    /// <summary>
    /// Filled once by DeserializeObjectFromJson; every non-dummy, non-tutorial question lookup
    /// reads from it.
    /// </summary>
    private JsonResponse_P18_New questionData;

    /// <summary>
    /// Only read when useDummyData is set, indexed by the same GetCurrentQuestionIndex as the real
    /// list.
    /// </summary>
    private List<ResponseQuestion_P18_New> dummyQuestionList;

    [SerializeField]
    private bool hasTimeLimitForAnsweringQuestion;

    [SerializeField]
    private float timeLimitForAnsweringQuestion;

    [SerializeField]
    private UILabel questionLabel;

    [SerializeField]
    private P18_UFO_AL ufo;

    [SerializeField]
    private GameObject rulerContainer;

    [SerializeField]
    private Transform rescueObjectContainer;

    [SerializeField]
    private Transform rescueObjectShowPoint;

    [SerializeField]
    private UIButton submitButton;

    [SerializeField]
    private GameObject[] rulerArray;

    [SerializeField]
    private GameObject[] creatureArray;

    [SerializeField]
    private GameObject[] trashArray;

    [SerializeField]
    private AudioClip waveAudioClip;

    [SerializeField]
    private RadialCountdownTimer countdownTimer;

    /// <summary>
    /// Rescue tween settings: the creature or trash is scaled to rescueObjectScale, rises for
    /// rescueDurationOne, then returns to the ufo and shrinks to zero over rescueDurationTwo.
    /// </summary>
    [SerializeField]
    private float rescueObjectScale = 1.0f;

    [SerializeField]
    private float rescueDurationOne = 1.0f;

    [SerializeField]
    private float rescueDurationTwo = 1.0f;

    /// <summary>
    /// Set when a question starts and hidden again at the end of RunAnimationOfSubmittingAnswer, so
    /// only one ruler is visible at a time.
    /// </summary>
    private GameObject selectedRulerObject;

    /// <summary>
    /// Draw-without-replacement bags, refilled from creatureArray and trashArray whenever they run
    /// empty.
    /// </summary>
    private List<GameObject> creatureGameObjectList;

    private List<GameObject> trashGameObjectList;

    private GameObject questionLabelObject;

    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    /// <summary>
    /// Index of the next tutorial step to show; GoToNextTutorialStep both reads and advances it.
    /// </summary>
    private int tutorialIndex;

    /// <summary>
    /// correctAnsDisplay, showcorrectufo and showcorrectruler make up the panel shown after a wrong
    /// answer, where the second ufo is moved to the right point on a copy of the ruler.
    /// </summary>
    public CorrectAnswerDisplay correctAnsDisplay;
    public P18_UFO_AL showcorrectufo;
    public List<GameObject> showcorrectruler = new List<GameObject>();

    public UILabel question;

    public GameObject hand;

    /// <summary>
    /// Idle time since the question became answerable; Update only counts it while handbool is
    /// true.
    /// </summary>
    public float handtimer=0;
    public bool handbool;

        /// <summary>
        /// In adaptive mode this also builds a difficulty-to-question-count map, e.g. groups "1"
        /// with 5 items and "2" with 8 give {1:5, 2:8}. Dictionary.Add throws if two groups share a
        /// difficulty.
        /// </summary>
        protected override void DeserializeObjectFromJson(string jsonString) {
            questionData = JsonConvert.DeserializeObject<JsonResponse_P18_New>(jsonString);

            if (GameSetting.IsAdaptiveLearningMode()) {
                if (AdaptiveLearningManager.Instance.GetIsOnline()) {
                    AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
                }

                Dictionary<int, int> totalQuestionForDifficulties = new Dictionary<int, int>();
                for (int questionDatanum = questionData.data.all_questions.Count, i = 0; i < questionDatanum; i++) { 
                    totalQuestionForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
                }
                AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionForDifficulties);
            }
        }
    //for AL
    private List<ResponseQuestion_P18_New> GetQuestions(string difficulty) {
        // Linear search that returns the first group whose difficulty text matches, or null when
        // none does.
        for (int i = 0, iMax = questionData.data.all_questions.Count; i < iMax; i++) {
            if (questionData.data.all_questions[i].difficulty == difficulty) {

                return(questionData.data.all_questions[i].questions);
            }
        }

        return null;
    }


    protected override ResponseData GetQuestionResponseData() {
        return (questionData.data);
    }

    /// <summary>
    /// Any game status other than TUTORIAL picks from dummy, normal or adaptive data. When none of
    /// those branches returns, control falls through to the fixed tutorial item below.
    /// </summary>
    protected ResponseQuestion_P18_New GetCurrentQuestion() {
        if(GetCurrentGameStatus() != GameStatus.TUTORIAL) {
            if(useDummyData == false) {
                if(GameSetting.IsNormalGameMode()) {
                    return (questionData.data.questions[GetCurrentQuestionIndex()]);
                } else if(GameSetting.IsAdaptiveLearningMode()) {
                    // The adaptive manager owns both the difficulty level and the index within
                    // that level's group.
                    int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P18_New> questionList = GetQuestions(currentDifficultyLevel.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questionList[currentQuestionIndex];
                }
            } else {
                return (dummyQuestionList[GetCurrentQuestionIndex()]);
            }
        }
        // Fixed tutorial item: measure 5 on ruler 1 with 10 units, answer 5.
        Debug.Log("tutorial");
        return (
            new ResponseQuestion_P18_New() {
                id = "0",
                question = "5",
                option_from = "0",
                option_until_total = "10",
                answer = "5",
                ruler_type = "1",
                difficulty="0",
        });
    }

    /// <summary>
    /// Hides the hint hand at start; it is only shown again by Update after a question starts.
    /// </summary>
    protected override void OnStart() {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        hand.SetActive(false);
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }

    /// <summary>
    /// Hides every ruler, creature and trash object so that each question and rescue can turn on
    /// exactly the one it uses.
    /// </summary>
    protected override void SetUpGame() {
        questionLabelObject = questionLabel.gameObject;

        for(int i = 0; i < rulerArray.Length; i++) {
            rulerArray[i].SetActive(false);
        }

        for(int i = 0; i < creatureArray.Length; i++) {
            creatureArray[i].SetActive(false);
        }

        for(int i = 0; i < trashArray.Length; i++) {
            trashArray[i].SetActive(false);
        }

        ufo.SetUp(this);

        if(GameSetting.IsAdaptiveLearningMode()) {
            // Lets the adaptive manager restart the question flow both for a new question and for
            // a replay of the same one.
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized() {
        
    }

    /// <summary>
    /// The timer callback is wired only when a time limit is enabled; every other timer call in
    /// this class checks the same flag.
    /// </summary>
    protected override void OnGameStarted() {
        InitializeQuestion();

        if(hasTimeLimitForAnsweringQuestion) {
            countdownTimer.onTimerExpired = OnCountdownTimerExpired;
            countdownTimer.SetUp(timeLimitForAnsweringQuestion);
        }
    }

    protected override void OnGameEnded() {

    }

    /// <summary>
    /// In adaptive mode the manager is told the question is ready before the intro coroutine
    /// starts.
    /// </summary>
    protected override void InitializeQuestion() {
        if(GameSetting.IsAdaptiveLearningMode()) {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        StartCoroutine(RunAnimationOfInitializingQuestion());
    }

    /// <summary>
    /// Shows the first tutorial step and then starts the fixed tutorial question.
    /// </summary>
    protected override void ProceedToGameTutorial() {
        GoToNextTutorialStep();

        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame() {
        //basically, setting up timer and other things because TUTORIAL -> START
        InitializeQuestion();

        StartGame();
    }

    /// <summary>
    /// Stops the countdown so it cannot expire and submit a second time during the submit
    /// animation.
    /// </summary>
    protected override void OnAnswerSubmitted() {
        if(hasTimeLimitForAnsweringQuestion) {
            countdownTimer.StopTimer();
        }
    }

    protected override void RunSubmittingAnswer() {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial() {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    protected override void RunNextQuestionAnimation() {
        InitializeQuestion();
    }

    /// <summary>
    /// Five sample questions, each on ruler 1 with 10 units and an answer equal to its question
    /// value.
    /// </summary>
    protected override void GenerateDummyQuestions() {
        dummyQuestionList = new List<ResponseQuestion_P18_New>();

        ResponseQuestion_P18_New tempQuestionOne = new ResponseQuestion_P18_New();
        tempQuestionOne.id = "1";
        tempQuestionOne.question = "7";
        tempQuestionOne.option_from = "0";
        tempQuestionOne.option_until_total = "10";
        tempQuestionOne.answer = "7";
        tempQuestionOne.ruler_type = "1";
        tempQuestionOne.difficulty = "1";
        dummyQuestionList.Add(tempQuestionOne);

        ResponseQuestion_P18_New tempQuestionTwo = new ResponseQuestion_P18_New();
        tempQuestionTwo.id = "2";
        tempQuestionTwo.question = "2";
        tempQuestionTwo.option_from = "0";
        tempQuestionTwo.option_until_total = "10";
        tempQuestionTwo.answer = "2";
        tempQuestionTwo.ruler_type = "1";
        tempQuestionTwo.difficulty = "1";
        dummyQuestionList.Add(tempQuestionTwo);

        ResponseQuestion_P18_New tempQuestionThree = new ResponseQuestion_P18_New();
        tempQuestionThree.id = "3";
        tempQuestionThree.question = "5";
        tempQuestionThree.option_from = "0";
        tempQuestionThree.option_until_total = "10";
        tempQuestionThree.answer = "5";
        tempQuestionThree.ruler_type = "1";
        tempQuestionThree.difficulty = "1";
        dummyQuestionList.Add(tempQuestionThree);

        ResponseQuestion_P18_New tempQuestionFour = new ResponseQuestion_P18_New();
        tempQuestionFour.id = "4";
        tempQuestionFour.question = "3";
        tempQuestionFour.option_from = "0";
        tempQuestionFour.option_until_total = "10";
        tempQuestionFour.answer = "3";
        tempQuestionFour.ruler_type = "1";
        tempQuestionFour.difficulty = "1";
        dummyQuestionList.Add(tempQuestionFour);

        ResponseQuestion_P18_New tempQuestionFive = new ResponseQuestion_P18_New();
        tempQuestionFive.id = "5";
        tempQuestionFive.question = "9";
        tempQuestionFive.option_from = "0";
        tempQuestionFive.option_until_total = "10";
        tempQuestionFive.answer = "9";
        tempQuestionFive.ruler_type = "1";
        tempQuestionFive.difficulty = "1";
        dummyQuestionList.Add(tempQuestionFive);
    }

    /// <summary>
    /// Hint hand timing: while a question is answerable, at adaptive difficulty level 1 the hand
    /// appears after 5 s of idling, at other levels after 10 s. The timer resets each time, so the
    /// hand is re-enabled on every interval until a submit clears handbool.
    /// </summary>
    private void Update()
    {
        if (handbool)
        {
            handtimer += Time.deltaTime;
            if(handtimer >= 5f && AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel()==1)
            {
                
                handtimer = 0;
                hand.SetActive(true);
                
            }
            else if(handtimer >=10f)
            {
                
                handtimer = 0;
                hand.SetActive(true);
            }
        }
    }

    //-------------------------------------------------------------------

    private IEnumerator RunAnimationOfInitializingQuestion() {
        // Resets the countdown and its rotation before the ufo moves, so the timer is clean when
        // StartTimer is called at the end.
        if(hasTimeLimitForAnsweringQuestion) {
            countdownTimer.ResetTimer();
            countdownTimer.transform.rotation = Quaternion.identity;
        }

        // Read once here; the submit coroutine reads the question again with GetCurrentQuestion.
        ResponseQuestion_P18_New currentQuestion = GetCurrentQuestion();

        // After a rescue, the light is hidden first (1.2 s) before a shorter 0.5 s return;
        // otherwise the ufo takes 1.2 s to reach the start.
        if(ufo.GetIsShowingRescueLight()) {
            ufo.HideRescueLight();
            yield return new WaitForSeconds(1.2f);
            ufo.MoveToStartingPoint(0.5f);
            yield return new WaitForSeconds(0.5f);
        } else {
            ufo.MoveToStartingPoint(1.2f);
            yield return new WaitForSeconds(1.2f);
        }

        yield return new WaitForSeconds(0.2f);

        // E.g. question "7" and option_from "0" give "7" + localized "from" + "0"; for planetID
        // 138 or 139 the label shows only "7".
        string questionFullString = currentQuestion.question + GameSetting.GetLocalizedString("from") + currentQuestion.option_from;
        if (planetID == "138" || planetID == "139")
        {
            questionFullString = currentQuestion.question;
        }

        questionLabelObject.SetActive(true);
        questionLabel.text = questionFullString;

        // ruler_type "1" selects rulerArray[0]; a value of 0 or above the array length throws.
        selectedRulerObject = rulerArray[int.Parse(currentQuestion.ruler_type) - 1];
        selectedRulerObject.SetActive(true);

        StartCoroutine(PlaySelectedRulerAnimation());

        TweenScale.Begin(questionLabelObject, 0.3f, new Vector3(1.5f, 1.5f, 1.0f));

        yield return new WaitForSeconds(0.3f);

        TweenScale.Begin(questionLabelObject, 0.3f, new Vector3(1.0f, 1.0f, 1.0f));

        yield return new WaitForSeconds(0.3f);

        // Must run before input is enabled, since the ufo's point calculation depends on the unit
        // count; "10" splits the ruler span into 10 steps.
        ufo.SetTotalUnits(int.Parse(currentQuestion.option_until_total));

        // Submit and drag are only re-enabled after the label and ruler pop animation, and
        // CallToSubmitAnswer disables them again.
        submitButton.isEnabled = true;

        ufo.EnableInput();

        if(hasTimeLimitForAnsweringQuestion) {
            countdownTimer.StartTimer();
        }

        // Prepares the correct-answer panel now: only the matching ruler copy is shown, it gets
        // the same label text, and the second ufo gets the same unit count.
        foreach (GameObject ruler in showcorrectruler)
        {
            ruler.SetActive(false);
        }
        Debug.Log(int.Parse(currentQuestion.ruler_type) - 1);
        showcorrectruler[int.Parse(currentQuestion.ruler_type) - 1].SetActive(true);
        question.text = questionLabel.text;
        showcorrectufo.SetTotalUnits(int.Parse(currentQuestion.option_until_total));

        // Starts the idle count for the hint hand from zero for this question.
        handtimer = 0;
        handbool = true;
        hand.SetActive(false);

    }

    /// <summary>
    /// Runs alongside the label pop: scales the ruler container to 1.5 and back over 0.6 s.
    /// </summary>
    private IEnumerator PlaySelectedRulerAnimation() {
        TweenScale.Begin(rulerContainer, 0.3f, new Vector3(1.5f, 1.5f, 1.0f));

        yield return new WaitForSeconds(0.3f);

        TweenScale.Begin(rulerContainer, 0.3f, new Vector3(1.0f, 1.0f, 1.0f));
    }

    /// <summary>
    /// Order matters: the hint stops, the rescue light plays, and only after 1.7 s is the ufo's
    /// point read and compared with the parsed answer, so a snap tween started by the timer expiry
    /// has already finished.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer() {
        handbool = false;
        handtimer = 0;
        hand.SetActive(false);
        yield return new WaitForSeconds(0.2f);

        ufo.ShowRescueLight();

        yield return new WaitForSeconds(1.5f);

		bool isAnswerCorrect = false;

        JsonAnswer userAnswer = new JsonAnswer();

        ResponseQuestion_P18_New currentQuestion = GetCurrentQuestion();

        int ufoCurrentPoint = ufo.GetCurrentPoint();

        if (ufoCurrentPoint == int.Parse(currentQuestion.answer)) {
            isAnswerCorrect = true;
        }

        GameObject rescueObject = null;

        // Correct answers lift a creature and wrong ones lift trash, each drawn at random from its
        // own bag.
        if(isAnswerCorrect) {
            rescueObject = GetNextCreature();
        } else {
            rescueObject = GetNextTrash();
        }

        // Objects are reused, and the last use left them scaled to zero at the ufo, so they are
        // reparented, placed below the ufo at the container's height and rescaled on every use.
        Transform rescueObjectTransform = rescueObject.transform;
        rescueObjectTransform.SetParent(rescueObjectContainer, true);
        rescueObjectTransform.position = new Vector3(ufo.transform.position.x, rescueObjectContainer.position.y, 0.0f);
        rescueObjectTransform.localScale = new Vector3(rescueObjectScale, rescueObjectScale, 1.0f);
        rescueObject.SetActive(true);

        // Rises to the show point at the ufo's x, pauses 0.5 s, then flies into the ufo while
        // shrinking to zero.
        TweenPosition.Begin(rescueObject, rescueDurationOne, new Vector3(ufo.transform.position.x, rescueObjectShowPoint.position.y, 0.0f), true);

        yield return new WaitForSeconds(rescueDurationOne);

        yield return new WaitForSeconds(0.5f);

        TweenPosition.Begin(rescueObject, rescueDurationTwo, ufo.transform.position, true);
        TweenScale.Begin(rescueObject, rescueDurationTwo, new Vector3(0.0f, 0.0f, 1.0f));

        yield return new WaitForSeconds(rescueDurationTwo);

        if(hasTimeLimitForAnsweringQuestion) {
            countdownTimer.StopCurrentSound();
        }

        // Only the correct branch raises the correct count; the wrong branch also shows the
        // correct-answer panel.
        if(isAnswerCorrect) {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";

            ShowCorrect();
        } else {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);

            userAnswer.correct = "0";

            ShowWrong();



            // Moves the second ufo to the answer point, then slides the panel in from x 2000 to 0,
            // holds it for its tween duration plus 2.25 s, and slides it out to -2000 before
            // hiding it.
            showcorrectufo.movetoanswer(int.Parse(currentQuestion.answer));
            yield return new WaitForSeconds(1.45f);



            correctAnsDisplay.panel.gameObject.SetActive(true);

            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000f, 0f);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();



            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
            
            yield return new WaitForSeconds(2f);


            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000f, 0f);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();



            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

            correctAnsDisplay.panel.gameObject.SetActive(false);
            
        }

        // The answer recorded is the ufo's rounded point, not the answer text.
        userAnswer.question_id = currentQuestion.id;
        userAnswer.answer = ufoCurrentPoint.ToString();

        AddUserAnswerIntoList(userAnswer);

        questionLabelObject.SetActive(false);
        selectedRulerObject.SetActive(false);

        yield return new WaitForSeconds(0.5f);

        // Normal mode waits a fixed 1.5 s; adaptive mode waits each frame until the feedback
        // controller finishes its animation.
        if(GameSetting.IsNormalGameMode()) {
            yield return new WaitForSeconds(1.5f);
        } else if(GameSetting.IsAdaptiveLearningMode()) {
            do {
                yield return null;
            } while(AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode advances from here. In adaptive mode this coroutine does not call
        // NextQuestion, and InitializeQuestion is registered with the manager in SetUpGame.
        if(GameSetting.IsNormalGameMode()) {
            yield return StartCoroutine(UpdateUserScore());

            // In accuracy mode the first wrong answer resets the streak and ends the game instead
            // of advancing.
            if (isAnswerCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
				ResetUserCorrectCount();
                EndGame();
            } else {
                NextQuestion(); //move to next question
            }
        }
    }

    /// <summary>
    /// Tutorial submit skips the rescue animation and records no answer; it only advances or
    /// repeats tutorial steps.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial() {
        bool isAnswerCorrect = ufo.GetCurrentPoint() == int.Parse(GetCurrentQuestion().answer);
        if(isAnswerCorrect) {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);

            yield return new WaitForSeconds(1.0f);

            ShowCorrect();

            yield return new WaitForSeconds(1.5f);

            // GoToNextTutorialStep also increments while in TUTORIAL status, so a correct answer
            // skips one step: e.g. index 1 becomes 2, step 2 is shown, and the index ends at 3.
            tutorialIndex++;
            GoToNextTutorialStep();

        } else {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);

            yield return new WaitForSeconds(0.5f);

            ShowWrong();

            yield return new WaitForSeconds(1.5f);

            // A wrong answer shows the step at the current index (e.g. 1), and the decrement
            // undoes the increment GoToNextTutorialStep made, so the same step comes up again
            // before the question replays.
            GoToNextTutorialStep();

            tutorialIndex--;

            RunNextQuestionAnimation();
        }
    }

    /// <summary>
    /// Hides every step, then shows the one at tutorialIndex, or starts the game once the index
    /// passes the last step.
    /// </summary>
    public void GoToNextTutorialStep() {
        foreach(GameObject tutorialStepObject in tutorialStepObjectList) {
            tutorialStepObject.SetActive(false);
        }

        if(tutorialIndex < tutorialStepObjectList.Count) {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        } else {
            StartGame();
        }

        // Outside TUTORIAL status the index goes back to 0, ready for a later tutorial.
        if(GetCurrentGameStatus() == GameStatus.TUTORIAL) {
            tutorialIndex++;
        } else {
            tutorialIndex = 0;
        }
    }

    /// <summary>
    /// Disables the button and ufo input before the base submit, so neither a second click nor a
    /// drag can change the answer during the animation.
    /// </summary>
    public void CallToSubmitAnswer() {
        submitButton.isEnabled = false;

        ufo.DisableInput();

        SubmitAnswer();
    }

    /// <summary>
    /// Draw without replacement: each creature is used once before the bag refills. An empty
    /// creatureArray leaves the bag empty and the index lookup throws.
    /// </summary>
    private GameObject GetNextCreature() {
        if(creatureGameObjectList == null || creatureGameObjectList.Count == 0) {
            creatureGameObjectList = new List<GameObject>();
            for(int i = 0; i < creatureArray.Length; i++) { 
                creatureGameObjectList.Add(creatureArray[i]);
            }
        }

        // UnityEngine's integer Random.Range excludes its maximum, so the index always falls
        // inside the bag.
        int randomIndex = Random.Range(0, creatureGameObjectList.Count);
        GameObject tempGameObject = creatureGameObjectList[randomIndex];
        creatureGameObjectList.RemoveAt(randomIndex);

        return (tempGameObject);
    }

    /// <summary>
    /// Same bag scheme as GetNextCreature, applied to trashArray.
    /// </summary>
    private GameObject GetNextTrash() {
        if(trashGameObjectList == null || trashGameObjectList.Count == 0) {
            trashGameObjectList = new List<GameObject>();
            for(int i = 0; i < trashArray.Length; i++) {
                trashGameObjectList.Add(trashArray[i]);
            }
        }

        int randomIndex = Random.Range(0, trashGameObjectList.Count);
        GameObject tempGameObject = trashGameObjectList[randomIndex];
        trashGameObjectList.RemoveAt(randomIndex);

        return (tempGameObject);
    }

    public void PlayWaveSound() {
        GetSoundManager().PlaySoundEffect(waveAudioClip, 1.0f);
    }

    /// <summary>
    /// Snaps the ufo to the grid, then submits as if the player had pressed the button.
    /// </summary>
    private void OnCountdownTimerExpired() {
        ufo.AdjustPosition();
        CallToSubmitAnswer();
    }

}
