/*
 * Runs one round-based comparison game: each round shows two expressions, the player picks a gear
 * for "=", "<" or ">", and the robot rides a moving platform to the chest for that sign, which
 * opens with a diamond when the sign matches the question's answer and with a bomb otherwise. A
 * round starts in MoveCharacterIn, whose walk to point 0 calls back InitializeQuestion; that
 * clears the per-round state, fills both question displays and, 0.8 s later, unlocks the gears and
 * starts the optional countdown. MoveCharacterToMovingPlatform begins a chain of callbacks, spaced
 * by 0.1 s Invoke delays: the robot walks to point 1, the platform moves by gear type, the robot
 * walks off to point 3, 4 or 2, and then SubmitAnswer is called. Scoring reads the shared fields
 * selectedGear, selectedGearTypeSymbol, selectedChest and isTimerExpired, which only
 * InitializeQuestion resets. The next-question coroutine hides the board, resets every piece and
 * ends by calling MoveCharacterIn again, which closes the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GameManager_P7_New : GameManager_ZapZapMath {

    /// <summary>
    /// Newtonsoft fills these types by property name, so the property names have to match the JSON
    /// keys exactly.
    /// </summary>
    public class JsonResponse_P7_New : JsonResponse {
        public ResponseData_P7_New data { get; set; }
    }

    public class ResponseData_P7_New : ResponseData {
        public List<ResponseQuestion_P7_New> questions { get; set; }
    }

    /// <summary>
    /// Adds the two sides of the comparison and the expected sign to the shared question fields.
    /// </summary>
    public class ResponseQuestion_P7_New : ResponseQuestion {
        public QuestionsQuestionP07 questions { get; set; }

        public QuestionsAnswerP07 answers { get; set; }
    }

    /// <summary>
    /// Each side comes in three parts, and InitializeQuestion reads them differently for each
    /// P7_GameMode.
    /// </summary>
    public class QuestionsQuestionP07 {
        public string left_question_1 { get; set; }
        public string left_question_2 { get; set; }
        public string left_question_3 { get; set; }
        public string right_question_1 { get; set; }
        public string right_question_2 { get; set; }
        public string right_question_3 { get; set; }
    }

    public class QuestionsAnswerP07 {
        /// <summary>
        /// Expected to be "=", "&lt;" or "&gt;", the same strings SetSelectedGear produces, because
        /// scoring compares the two for exact equality.
        /// </summary>
        public string answer { get; set; }
    }

    public enum P7_GameMode {
        NORMAL,
        FRACTION
    }

    //Variables
    [SerializeField]
    private P7_GameMode selectedGameMode;

    /// <summary>
    /// When false, setting up, starting, resetting and stopping the countdown are all skipped.
    /// </summary>
    [SerializeField]
    private bool hasTimeLimitForAnsweringQuestion;

    [SerializeField]
    private float timeLimitForAnsweringQuestion;

    /// <summary>
    /// ShowSignal also uses this value as the signal tween's duration, so the signal fades over the
    /// same time as the walk to point 1.
    /// </summary>
    [SerializeField]
    private float durationForCharacterMovingToPlatformOne = 2.0f;

    [SerializeField]
    private float durationForCharacterMovingToPlatformTwo = 2.0f;

    [SerializeField]
    private P7_Robot mainCharacter;

    [SerializeField]
    private P7_MovingPlatform movingPlatform;

    /// <summary>
    /// Repositioned at every round reset so that a gear returned by Reset goes back into the
    /// layout.
    /// </summary>
    [SerializeField]
    private UIGrid gearGrid;

    [SerializeField]
    private P7_Gear[] gears;

    [SerializeField]
    private P7_Chest chestForEqualTo;

    [SerializeField]
    private P7_Chest chestForLessThan;

    [SerializeField]
    private P7_Chest chestForMoreThan;

    /// <summary>
    /// IsGearInsideAnswerSlot looks only at the first child of this transform.
    /// </summary>
    [SerializeField]
    private Transform answerSlotTransform;

    [SerializeField]
    private P7_Question leftQuestion;

    [SerializeField]
    private P7_Question rightQuestion;

    [SerializeField]
    private TweenAlpha signalTween;

    [SerializeField]
    private GameObject diamondObject;

    [SerializeField]
    private ParticleSystem diamondParticle;

    [SerializeField]
    private GameObject bombObject;

    [SerializeField]
    private ParticleSystem bombParticle;

    [SerializeField]
    private GameObject blackCoverSpriteObject;

    [SerializeField]
    private AudioClip pickUpGearAudioClip;

    [SerializeField]
    private AudioClip spinningGearAudioClip;

    [SerializeField]
    private AudioClip diamondFoundAudioClip;

    [SerializeField]
    private AudioClip bombExplosionAudioClip;

    [SerializeField]
    private RadialCountdownTimer countdownTimer;

    [SerializeField]
    private TweenAlpha countdownTimerTweenAlpha;

    /// <summary>
    /// One object per tutorial step; GoToNextTutorialStep shows at most one of them at a time.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject> ();

    private JsonResponse_P7_New questionData;

    /// <summary>
    /// Stays empty when the timer runs out before a gear is picked, and in that case the empty
    /// string is what gets recorded as the user's answer.
    /// </summary>
    private string selectedGearTypeSymbol = string.Empty;

    /// <summary>
    /// Replaces the server questions when useDummyData is set and is indexed by the same current
    /// question index.
    /// </summary>
    private List<ResponseQuestion_P7_New> dummyQuestionList;

    private P7_Gear selectedGear;

    /// <summary>
    /// Chosen from the gear type only at submission time; it stays null when no gear was picked, so
    /// no chest opens.
    /// </summary>
    private P7_Chest selectedChest;

    private int tutorialIndex;

    /// <summary>
    /// Set only by the countdown expiry and cleared per round; it suppresses the robot's lose
    /// animation on a timeout.
    /// </summary>
    private bool isTimerExpired;

    /// <summary>
    /// Keeps the whole response, and GetQuestionResponseData hands the base class only its data
    /// part.
    /// </summary>
    protected override void DeserializeObjectFromJson (string jsonString) {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P7_New> (jsonString);
    }

    protected override ResponseData GetQuestionResponseData () {
        return questionData.data;
    }

    /// <summary>
    /// Outside the tutorial it indexes server or dummy questions by the current index; during the
    /// tutorial it returns a new empty question whose questions and answers are both null.
    /// </summary>
    protected ResponseQuestion_P7_New GetCurrentQuestion () {

        //Return selected question.
        if (GetCurrentGameStatus () != GameStatus.TUTORIAL) {
            if (!useDummyData) {
                return questionData.data.questions [GetCurrentQuestionIndex ()];
            } else {
                return dummyQuestionList [GetCurrentQuestionIndex ()];
            }

            // Return dummy question for playing game tutorial.
        } else {
            ResponseQuestion_P7_New question = new ResponseQuestion_P7_New ();
            return question;
        }
    }

    protected override void OnStart () {
        GetSoundManager ().PlayBackgroundMusic (backgroundMusicClip);
    }

    /// <summary>
    /// Each gear and chest gets a reference back to this manager. The expiry callback is assigned
    /// before the timer is set up with the limit. All gears end up locked until the round's intro
    /// coroutine unlocks them.
    /// </summary>
    protected override void SetUpGame () {
        for (int i = 0; i < gears.Length; i++) {
            gears [i].SetUp (this);
        }
        chestForEqualTo.SetUp (this);
        chestForLessThan.SetUp (this);
        chestForMoreThan.SetUp (this);

        if (hasTimeLimitForAnsweringQuestion) {
            countdownTimer.onTimerExpired = OnCountdownTimerExpired;
            countdownTimer.SetUp (timeLimitForAnsweringQuestion);
        }

        DisableAllGears ();
    }

    protected override void OnJsonDataDeserialized () {
    }

    /// <summary>
    /// Starting play only walks the robot in; the first question follows from that walk's
    /// completion callback.
    /// </summary>
    protected override void OnGameStarted () {
        MoveCharacterIn ();
    }

    protected override void OnGameEnded () {
    }

    /// <summary>
    /// Runs as the completion callback of MoveCharacterIn's walk, so it fires once per round.
    /// </summary>
    protected override void InitializeQuestion () {
        Debug.Log ("InitializeQuestion");

        selectedGearTypeSymbol = string.Empty;
        selectedGear = null;
        selectedChest = null;
        isTimerExpired = false;

        // The question text is shown only when questions is non-null; the tutorial's empty
        // question skips it.
        mainCharacter.PlayIdle ();

        ResponseQuestion_P7_New question = GetCurrentQuestion ();

        // NORMAL mode joins the three parts of each side into one string, for example "12", "" and
        // "" shown as "12".
        if (question.questions != null && selectedGameMode == P7_GameMode.NORMAL) {
            leftQuestion.ShowQuestion (question.questions.left_question_1 + question.questions.left_question_2 + question.questions.left_question_3);
            rightQuestion.ShowQuestion (question.questions.right_question_1 + question.questions.right_question_2 + question.questions.right_question_3);
        } else if (question.questions != null && selectedGameMode == P7_GameMode.FRACTION) {
            // Part 1 must contain a '/', because index 1 of the split is read; for example "3/4"
            // gives "3" and "4".
            string[] leftQuestionSplitText = question.questions.left_question_1.Split ('/');
            string leftQuestionFirstNumber = leftQuestionSplitText [0];
            string leftQuestionSecondNumber = leftQuestionSplitText [1];

            string[] rightQuestionSplitText = question.questions.right_question_1.Split ('/');
            string rightQuestionFirstNumber = rightQuestionSplitText [0];
            string rightQuestionSecondNumber = rightQuestionSplitText [1];

            string leftFractionFirstNumber = string.Empty;
            string leftFractionSecondNumber = string.Empty;
            string leftFractionMiddleNumber = string.Empty;
            string rightFractionFirstNumber = string.Empty;
            string rightFractionSecondNumber = string.Empty;
            string rightFractionMiddleNumber = string.Empty;

            // A non-empty part 2 is passed on as the middle value, and part 3 must then be a
            // second fraction: "1" and "2/5" give middle "1", first "2" and second "5". When part
            // 2 is empty, all three values stay empty.
            if (question.questions.left_question_2 != string.Empty) {
                leftFractionMiddleNumber = question.questions.left_question_2;
                string[] leftFractionSplitText = question.questions.left_question_3.Split ('/');
                leftFractionFirstNumber = leftFractionSplitText [0];
                leftFractionSecondNumber = leftFractionSplitText [1];
            }
            if (question.questions.right_question_2 != string.Empty) {
                rightFractionMiddleNumber = question.questions.right_question_2;
                string[] rightFractionSplitText = question.questions.right_question_3.Split ('/');
                rightFractionFirstNumber = rightFractionSplitText [0];
                rightFractionSecondNumber = rightFractionSplitText [1];
            }

            // The arguments alternate between the two fractions: part 1's top, part 3's top, part
            // 1's bottom, part 3's bottom, then the middle value.
            leftQuestion.ShowQuestion (leftQuestionFirstNumber, leftFractionFirstNumber, leftQuestionSecondNumber, leftFractionSecondNumber, leftFractionMiddleNumber);
            rightQuestion.ShowQuestion (rightQuestionFirstNumber, rightFractionFirstNumber, rightQuestionSecondNumber, rightFractionSecondNumber, rightFractionMiddleNumber);
        }

        StartCoroutine (RunAnimationOfInitializingQuestion ());
    }

    /// <summary>
    /// Walking in also runs InitializeQuestion on the empty tutorial question; then the step at
    /// tutorialIndex is shown.
    /// </summary>
    protected override void ProceedToGameTutorial () {
        MoveCharacterIn ();
        GoToNextTutorialStep ();
    }

    protected override void ProceedToPlayingGame () {
        StartGame ();
    }

    protected override void OnAnswerSubmitted () {
    }

    protected override void RunSubmittingAnswer () {
        StartCoroutine (RunAnimationOfSubmittingAnswer ());
    }

    protected override void RunSubmittingAnswerForTutorial () {
        StartCoroutine (RunAnimationOfSubmittingAnswerDuringTutorial ());
    }

    protected override void RunNextQuestionAnimation () {
        StartCoroutine (RunAnimationOfShowingNextQuestion ());
    }

    protected override void GenerateDummyQuestions ()
    {
        // Two questions with ids "1" and "2", used only when useDummyData is set.
        dummyQuestionList = new List<ResponseQuestion_P7_New>();
        ResponseQuestion_P7_New dummyQuestion = new ResponseQuestion_P7_New();
        dummyQuestion.id = "1";
        dummyQuestion.question = "1";
        dummyQuestion.answer = "1";
        dummyQuestion.difficulty = "1";
        dummyQuestionList.Add(dummyQuestion);

        ResponseQuestion_P7_New dummyQuestion2 = new ResponseQuestion_P7_New();
        dummyQuestion2.id = "2";
        dummyQuestion2.question = "1";
        dummyQuestion2.answer = "1";
        dummyQuestion2.difficulty = "1";
        dummyQuestionList.Add(dummyQuestion2);
        // The round reads the comparison's sides and its sign: question against answer, 1 = 1.
        dummyQuestionList.ForEach(q => { q.questions = new QuestionsQuestionP07 { left_question_1 = q.question, right_question_1 = q.answer }; q.answers = new QuestionsAnswerP07 { answer = "=" }; });
    }

    /// <summary>
    /// The 0.8 s wait keeps the gears locked and the clock stopped while the round opens.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion () {
        yield return new WaitForSeconds (0.8f);
        EnableAllGears ();

        if (hasTimeLimitForAnsweringQuestion) {
            countdownTimer.StartTimer ();
        }
    }

    private IEnumerator RunAnimationOfSubmittingAnswer () {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer ();

        ResponseQuestion_P7_New _currentQuestion = GetCurrentQuestion ();
        // Correctness is an exact string match between the picked sign and the question's answer.
        if (selectedGearTypeSymbol == _currentQuestion.answers.answer) {
            isAnswerCorrect = true;
        }

        // The chest follows the gear type the same way CallMovingPlatformToMove picks the platform
        // target.
        if (selectedGear != null) {
            switch (selectedGear.GetSelectedGearType ()) {
                case P7_Gear.GearType.EQUAL_TO:
                    selectedChest = chestForEqualTo;
                    break;

                case P7_Gear.GearType.LESS_THAN:
                    selectedChest = chestForLessThan;
                    break;

                case P7_Gear.GearType.MORE_THAN:
                    selectedChest = chestForMoreThan;
                    break;
            }
        }

        if (selectedChest != null) {
            if (isAnswerCorrect) {
                selectedChest.OpenChest (diamondObject, diamondParticle, P7_Chest.ChestContentType.DIAMOND);
            } else {
                selectedChest.OpenChest (bombObject, bombParticle, P7_Chest.ChestContentType.BOMB);
            }
        }

        mainCharacter.DisableTapping ();

        // Polls once per frame until the chest reports that its process is complete; with no chest
        // the coroutine goes straight on.
        if (selectedChest != null) {
            do {
                yield return null;
            } while (!selectedChest.GetIsProcessComplete ());
        }

        if (isAnswerCorrect) {
            mainCharacter.PlayWin ();
        } else {
            // On a timeout the lose animation is skipped, but the losing sound and the wrong
            // feedback below still play.
            if (!isTimerExpired) {
                mainCharacter.PlayLose ();
            }
        }

        yield return new WaitForSeconds (0.2f);

        if (isAnswerCorrect) {
            GetSoundManager ().PlaySoundEffect (winningSoundClip);
            IncreaseUserCorrectCount ();
            userAnswer.correct = "1";

            ShowCorrect ();
            // Correct or wrong feedback is shown for 1.5 s before the progress bar records the
            // result.
            yield return new WaitForSeconds (1.5f);
            UpdateCurrentQuestionInProgressBar (true);
        } else {
            GetSoundManager ().PlaySoundEffect (losingSoundClip);
            userAnswer.correct = "0";

            ShowWrong ();
            yield return new WaitForSeconds (1.5f);
            UpdateCurrentQuestionInProgressBar (false);
        }

        // The recorded answer is the chosen sign, or the empty string if none was picked.
        userAnswer.question_id = _currentQuestion.id;
        userAnswer.answer = selectedGearTypeSymbol;
        AddUserAnswerIntoList (userAnswer);

        //End game when player is incorrect in accuracy mode.
        if (!isAnswerCorrect) {
            // In accuracy mode a wrong answer resets the score and ends the game instead of advancing.
            if (gameTypeID == GameSetting.GameTypeID.ACCURACY) {
                ResetUserCorrectCount ();
                EndGame ();
                yield break;
            }
        }

        // Inherited; it moves the game on after a correct answer, and outside accuracy mode after
        // a wrong one as well.
        NextQuestion ();
    }

    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial () {
        bool isAnswerCorrect = false;
        yield return null;

        if (isAnswerCorrect) {
            GetSoundManager ().PlaySoundEffect (winningSoundClip);

            yield return new WaitForSeconds (1f);

            ShowCorrect ();

            yield return new WaitForSeconds (1.5f);

            tutorialIndex++;
            GoToNextTutorialStep ();
        } else {
            GetSoundManager ().PlaySoundEffect (losingSoundClip);

            yield return new WaitForSeconds (0.5f);

            ShowWrong ();

            yield return new WaitForSeconds (1.5f);

            // GoToNextTutorialStep shows the step at tutorialIndex and then advances the index
            // during the tutorial; the decrement undoes that advance before the board is reset for
            // another try.
            GoToNextTutorialStep ();
            tutorialIndex--;
            RunNextQuestionAnimation ();
        }
    }

    /// <summary>
    /// A black cover scales up over 0.5 s and the 0.6 s wait lets it finish, so every reset below
    /// happens out of sight. The cover then shrinks and is hidden, and MoveCharacterIn starts the
    /// next round.
    /// </summary>
    private IEnumerator RunAnimationOfShowingNextQuestion () {
        yield return null;

        diamondParticle.gameObject.SetActive (false);
        bombParticle.gameObject.SetActive (false);

        blackCoverSpriteObject.SetActive (true);
        TweenScale.Begin (blackCoverSpriteObject, 0.5f, new Vector3 (1f, 1f, 1f));

        yield return new WaitForSeconds (0.6f);

        mainCharacter.MoveToStartingPoint ();
        movingPlatform.MoveToStartingPoint ();

        diamondObject.SetActive (false);
        bombObject.SetActive (false);

        // Both may be null after a timeout with no gear picked, so each is reset only when set.
        if (selectedChest != null) {
            selectedChest.Reset ();
        }

        if (selectedGear != null) {
            selectedGear.Reset ();
        }

        // Asks the NGUI grid to lay out its children again, which puts the reset gear back into
        // line.
        gearGrid.repositionNow = true;

        // Sets the signal back to invisible so the next ShowSignal starts from hidden.
        signalTween.value = 0f;

        leftQuestion.Clear ();
        rightQuestion.Clear ();

        if (hasTimeLimitForAnsweringQuestion) {
            countdownTimer.ResetTimer ();

            // Playing forward and then disabling and resetting leaves the fade stopped at its
            // start until MoveCharacterIn plays it again.
            if (countdownTimerTweenAlpha != null) {
                countdownTimerTweenAlpha.PlayForward ();
                countdownTimerTweenAlpha.enabled = false;
                countdownTimerTweenAlpha.ResetToBeginning ();
            }
        }

        yield return new WaitForSeconds (0.4f);

        TweenScale.Begin (blackCoverSpriteObject, 0.5f, new Vector3 (0f, 0f, 1f));

        yield return new WaitForSeconds (0.5f);

        blackCoverSpriteObject.SetActive (false);

        MoveCharacterIn ();
    }

    /// <summary>
    /// Hides every step, then shows the one at tutorialIndex or, once the index runs past the list,
    /// starts the game. During the tutorial the index then advances; if the status is no longer
    /// TUTORIAL it returns to 0. With three steps, index 3 starts the game.
    /// </summary>
    public void GoToNextTutorialStep () {
        foreach (GameObject tutorialObjectStep in tutorialStepObjectList) {
            tutorialObjectStep.SetActive (false);
        }
        if (tutorialIndex < tutorialStepObjectList.Count) {
            tutorialStepObjectList [tutorialIndex].SetActive (true);
        } else {
            StartGame ();
        }

        if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
            tutorialIndex++;
        } else {
            tutorialIndex = 0;
        }
    }

    /// <summary>
    /// True only if the first child of the slot carries this exact gear instance; a slot with no
    /// children returns false.
    /// </summary>
    public bool IsGearInsideAnswerSlot (P7_Gear targetGear) {
        if (answerSlotTransform.childCount > 0) {
            Transform gearTransform = answerSlotTransform.GetChild (0);
            P7_Gear currentGear = gearTransform.GetComponent<P7_Gear> ();
            if (currentGear == targetGear) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Converts the gear type into the same sign strings used by answers.answer; a type outside the
    /// three cases keeps the previous symbol.
    /// </summary>
    public void SetSelectedGear (P7_Gear selectedGear) {
        this.selectedGear = selectedGear;

        switch (selectedGear.GetSelectedGearType ()) {
            case P7_Gear.GearType.EQUAL_TO:
                selectedGearTypeSymbol = "=";
                break;

            case P7_Gear.GearType.LESS_THAN:
                selectedGearTypeSymbol = "<";
                break;

            case P7_Gear.GearType.MORE_THAN:
                selectedGearTypeSymbol = ">";
                break;
        }
    }

    public void EnableAllGears () {
        for (int i = 0; i < gears.Length; i++) {
            gears [i].EnableDragging ();
        }
    }

    public void DisableAllGears () {
        for (int i = 0; i < gears.Length; i++) {
            gears [i].DisableDragging ();
        }
    }

    public void StopCountdownTimer () {
        if (hasTimeLimitForAnsweringQuestion) {
            countdownTimer.StopTimer ();

            if (countdownTimerTweenAlpha != null) {
                countdownTimerTweenAlpha.PlayReverse ();
            }
        }
    }

    /// <summary>
    /// Restarting from the beginning on each call means the fade always runs in full, timed to the
    /// robot's walk to platform one.
    /// </summary>
    public void ShowSignal () {
        signalTween.duration = durationForCharacterMovingToPlatformOne;
        signalTween.ResetToBeginning ();
        signalTween.PlayForward ();
    }

    /// <summary>
    /// Sets the timer's rotation back to identity and fades the timer in. The robot walks to point
    /// 0 over 2 s and then triggers InitializeQuestion; tapping is enabled at once.
    /// </summary>
    public void MoveCharacterIn () {
        if (countdownTimer != null) {
            countdownTimer.transform.rotation = Quaternion.identity;
        }

        if (countdownTimerTweenAlpha != null) {
            countdownTimerTweenAlpha.PlayForward ();
        }

        mainCharacter.StopAnimation ();
        mainCharacter.MoveToPoint (0, 2.0f, InitializeQuestion);
        mainCharacter.EnableTapping ();
    }

    /// <summary>
    /// First link in the ride chain, which ends in SubmitAnswer; selectedGear must be set before
    /// the later steps read its type.
    /// </summary>
    public void MoveCharacterToMovingPlatform () {
        mainCharacter.StopAnimation ();

        mainCharacter.MoveToPoint (1, durationForCharacterMovingToPlatformOne, OnMovingCharacterToMovingPlatformOneComplete);
    }

    private void OnMovingCharacterToMovingPlatformOneComplete () {
        // Invoke looks the method up by name, so renaming CallMovingPlatformToMove without
        // updating this string breaks the chain.
        Invoke ("CallMovingPlatformToMove", 0.1f);
    }

    private void CallMovingPlatformToMove () {
        // Parenting the robot to the platform makes it travel with the platform.
        mainCharacter.AttachToParent (movingPlatform.transform);

        // EQUAL_TO moves the platform to the middle, LESS_THAN to the bottom and MORE_THAN to the
        // top, and each move ends in OnMovingPlatformMoveComplete.
        switch (selectedGear.GetSelectedGearType ()) {
            case P7_Gear.GearType.EQUAL_TO:
                movingPlatform.MoveToMiddle (OnMovingPlatformMoveComplete);
                break;

            case P7_Gear.GearType.LESS_THAN:
                movingPlatform.MoveToBottom (OnMovingPlatformMoveComplete);
                break;

            case P7_Gear.GearType.MORE_THAN:
                movingPlatform.MoveToTop (OnMovingPlatformMoveComplete);
                break;
        }
    }

    private void OnMovingPlatformMoveComplete () {
        Invoke ("CallCharacterToMoveOut", 0.1f);
    }

    private void CallCharacterToMoveOut () {
        mainCharacter.Detach ();

        // After detaching, the robot walks off to point 3 for EQUAL_TO, 4 for LESS_THAN and 2 for
        // MORE_THAN.
        switch (selectedGear.GetSelectedGearType ()) {
            case P7_Gear.GearType.EQUAL_TO:
                mainCharacter.MoveToPoint (3, durationForCharacterMovingToPlatformTwo, OnMovingCharacterToMovingPlatformTwoComplete);
                break;

            case P7_Gear.GearType.LESS_THAN:
                mainCharacter.MoveToPoint (4, durationForCharacterMovingToPlatformTwo, OnMovingCharacterToMovingPlatformTwoComplete);
                break;

            case P7_Gear.GearType.MORE_THAN:
                mainCharacter.MoveToPoint (2, durationForCharacterMovingToPlatformTwo, OnMovingCharacterToMovingPlatformTwoComplete);
                break;
        }
    }

    private void OnMovingCharacterToMovingPlatformTwoComplete () {
        Invoke ("CallToSubmitAnswer", 0.1f);
    }

    private void CallToSubmitAnswer () {
        SubmitAnswer ();
    }

    /// <summary>
    /// Marks the timeout, locks the gears and, after 1 s, submits directly through
    /// RunSubmittingAnswer rather than through SubmitAnswer.
    /// </summary>
    private void OnCountdownTimerExpired () {
        isTimerExpired = true;
        DisableAllGears ();
        Invoke ("DelayToAutoSubmitAnswer", 1.0f);
    }

    private void DelayToAutoSubmitAnswer () {
        if (hasTimeLimitForAnsweringQuestion) {
            countdownTimer.StopCurrentSound ();

            if (countdownTimerTweenAlpha != null) {
                countdownTimerTweenAlpha.PlayReverse ();
            }
        }
        RunSubmittingAnswer ();
    }

    /// <summary>
    /// These helpers use the sound manager singleton directly, while the rest of the class goes
    /// through GetSoundManager.
    /// </summary>
    public void PlayPickUpGearAudio () {
        Debug.Log ("PlayPickUpGearAudio");
        SoundManager_ZapZapMath.Instance.PlaySoundEffect (pickUpGearAudioClip);
    }

    public void PlaySpinningGearAudio () {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect (spinningGearAudioClip);
    }

    public void PlayDiamondFoundAudio () {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect (diamondFoundAudioClip);
    }

    public void PlayBombExplosionAudio () {
        SoundManager_ZapZapMath.Instance.PlaySoundEffect (bombExplosionAudioClip);
    }

}
