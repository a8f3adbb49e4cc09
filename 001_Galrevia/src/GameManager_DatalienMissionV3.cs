/*
 * Runs one measuring-and-drop math question per round in a Unity scene. Questions come from the
 * JSON response, from a fixed sample during the tutorial, or from generated dummies. The player
 * picks a length from 0 to 10 with left/right taps and may drag a case along a ladder of snap
 * positions as a visual aid. GameLoopAnswerInput polls the flags set by the public tap and drag
 * handlers once per frame, stores the chosen length in userAnswerInput and calls SubmitAnswer.
 * GameResult then compares that string with the question's answer, lowers the character toward an
 * objective placed at the correct step and plays a success or failure sequence. Afterwards it
 * either records the answer and advances (normal mode) or hands progress to
 * AdaptiveLearningManager (adaptive mode); both coroutines fetch the current question separately,
 * so the question index must stay the same between them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager_DatalienMissionV3 : GameManager_ZapZapMath {

    /// <summary>
    /// Parsed server response; every question lookup and GetQuestionResponseData read from it, so
    /// DeserializeObjectFromJson must have run before any of them.
    /// </summary>
    private JsonResponse_P215 questionData;

    public class JsonResponse_P215 : JsonResponse {
        public ResponseData_P215 data { get; set; }
    }

    public class ResponseData_P215 : ResponseData {
        /// <summary>
        /// Flat list that normal mode indexes directly with the base class's current question
        /// index.
        /// </summary>
        public List<ResponseQuestion_P215> questions { get; set; }
        /// <summary>
        /// Questions grouped by difficulty; only the adaptive-mode paths read this list, and
        /// DeserializeObjectFromJson counts it whenever adaptive mode is on.
        /// </summary>
        public List<ResponseData_P215_New_Question> all_questions { get; set; }
    }

    public class ResponseData_P215_New_Question {
        /// <summary>
        /// Kept as text: GetQuestions compares it with the integer level's ToString, so "3" matches
        /// level 3 but "03" would not, and the count table parses it with int.Parse.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P215> questions { get; set; }
    }

    public class ResponseQuestion_P215 : ResponseQuestion {

    }

    /// <summary>
    /// Parses the whole response into questionData first. In adaptive mode the online set-up only
    /// runs when the manager reports online, but the per-difficulty counts are built and passed on
    /// in both the online and offline cases.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString) {
        this.questionData = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_P215>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode()) {
            if (AdaptiveLearningManager.Instance.GetIsOnline()) {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, this.questionData.data, this.totalGameTime);
            }
            // Maps each difficulty level to how many questions it holds, e.g. groups "1" with 4
            // questions and "2" with 6 give {1:4, 2:6}.
            Dictionary<int, int> totalQuestionsPerDifficulty = new Dictionary<int, int>();
            int allQuestionsCount = this.questionData.data.all_questions.Count;
            for (int i = 0; i < allQuestionsCount; i++) {
                // Dictionary.Add throws if two groups share a difficulty, and int.Parse throws if
                // a difficulty is not plain integer text, so either case aborts deserialization
                // before the counts are handed over.
                totalQuestionsPerDifficulty.Add(int.Parse(this.questionData.data.all_questions[i].difficulty), this.questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsPerDifficulty);
        }
    }

    /// <summary>
    /// Linear search returning the first group whose difficulty text equals the argument exactly;
    /// it yields null when no group matches.
    /// </summary>
    private List<ResponseQuestion_P215> GetQuestions(string difficulty) {
        for (int i = 0, j = this.questionData.data.all_questions.Count; i < j; i++) {
            if (this.questionData.data.all_questions[i].difficulty == difficulty) {
                return this.questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    protected override ResponseData GetQuestionResponseData() {
        return this.questionData.data;
    }

    private List<ResponseQuestion_P215> dummyQuestionList = new List<ResponseQuestion_P215>();

    /// <summary>
    /// Picks the question source: the fixed sample while the status is TUTORIAL, the dummy list
    /// when useDummyData is set, the flat list in normal mode, or the adaptive manager's current
    /// difficulty group and index in adaptive mode. Any other combination also falls through to the
    /// sample.
    /// </summary>
    protected ResponseQuestion_P215 GetCurrentQuestion() {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL) {
            if (!this.useDummyData) {
                if (GameSetting.IsNormalGameMode()) {
                    return this.questionData.data.questions[GetCurrentQuestionIndex()];
                } else if (GameSetting.IsAdaptiveLearningMode()) {
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P215> questions = GetQuestions(currentDifficulty.ToString());
                    int question_id = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[question_id];
                }
            } else {
                return this.dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        // Built fresh on every call; its answer "3" fixes where the objective sits and what length
        // counts as correct during the tutorial.
        return new ResponseQuestion_P215 {
            id = "0",
            difficulty = "1",
            question = "How far do I need to drop?",
            answer = "3"
        }
        ;
    }

    public CaseObject_DatalienMission objectCase;
    public GameObject objectAnswerSubmitButton;
    public UILabel labelCurrentLength;
    public UITweener tweenerLengthChange;

    /// <summary>
    /// Snap ladder geometry: step n sits at objectCaseSnapInitial + objectCaseSnapPerOther * n, so
    /// the objective for an answer of 5 is placed five steps along from the initial point.
    /// </summary>
    public Vector3 objectCaseSnapInitial;
    public Vector3 objectCaseSnapPerOther;
    public GameObject objectCaseHighlight;
    public UI2DSprite objectCaseSlot;
    public UI2DSprite objectCaseSlotHighlight;
    public float objectCaseSlotHighlightOffsetPositionY = 0f;
    /// <summary>
    /// The case only counts as over the ladder while its local x is within this distance of 0 on
    /// either side.
    /// </summary>
    public float objectCaseSnapThresholdPositionX = 30f;
    /// <summary>
    /// Multiplied by Time.deltaTime as a Lerp factor, so at 60 fps a rate of 8 closes about 13% of
    /// the remaining distance to the start position each frame.
    /// </summary>
    public float objectCaseReturnLerpRate = 8f;

    public UI2DSprite spriteObjective;
    public UI2DSprite spriteMeasuringLine;
    public UI2DSprite spriteMeasuringLineStart;
    public UI2DSprite spriteMeasuringLineEnd;
    public float spriteMeasuringLineOffsetX = 0f;
    public float spriteMeasuringLineOffsetY = 0f;
    public float spriteMeasuringLineEndOffsetY = 0f;
    /// <summary>
    /// DropObjective keeps moving the objective until its local y falls to this value.
    /// </summary>
    public float objectiveDropEndAtPosition = -545f;
    public Vector3 objectiveDropDirection = new Vector3(0.6f, -1f);
    public float objectiveDropSpeed = 300f;
    public float objectiveDropRotateRate = -240f;

    public UILabel labelCurrentQuestion;
    public GameObject objectCurrentQuestionWindow;
    public GameObject objectCharacter;
    /// <summary>
    /// Resting spot the character lerps back to each round; captured once in OnStart.
    /// </summary>
    private Vector3 objectCharacterInitialPos;
    public float objectCharacterMoveSpeed = 200f;
    public float spriteObjectiveRisePeriod = 0.6f;
    public float spriteObjectiveRiseSpeed = 100f;

    public GameObject[] objectGuard;
    public float objectGuardScale = 0.6f;
    public Animator[] animatorGuard;
    public List<UI2DSprite> objectGuardExclamationMark;
    public float objectGuardExclamationMarkRiseSpeed = 100f;
    public float objectGuardExclamationMarkOpacityDecreaseRate = 0.8f;

    public TweenAlpha spriteScreenFlash;

    public GameObject[] objectGroupLogo1;
    public GameObject[] objectGroupLogo2;
    public GameObject[] objectGroupLogo3;
    public UI2DSprite spriteScreenCover;
    public float spriteScreenCoverOpacityAdjustRate = 1.2f;

    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    public GameObject[] objectTutorialResult;
    public GameObject objectTutorialArrow;
    /// <summary>
    /// Index of the next tutorial step GoToNextTutorialStep will show; reset to 0 when the tutorial
    /// restarts after a wrong answer.
    /// </summary>
    private int tutorialIndex = 0;

    public CorrectAnswerDisplay panelAnswerDisplay;
    public UILabel labelAnswerDisplayA;
    public UILabel labelAnswerDisplayB;

    public AudioClip clipRopeLoop;
    public AudioClip clipButtonPress;
    public AudioClip clipSubmit;
    public AudioClip clipRopeShake;
    public AudioClip clipGuardLaugh;
    public AudioClip clipKnockIntoObjective;
    public AudioClip clipCaseSnap;
    public AudioClip clipObjectiveDrop;

    /// <summary>
    /// The submitted length as text, written by GameLoopAnswerInput and read by GameResult; it is
    /// always produced by int.ToString, so it holds an integer from 1 to 10 after a normal submit.
    /// </summary>
    private string userAnswerInput = string.Empty;

    public GameObject objectPremotionHand;
    /// <summary>
    /// Seconds the player has spent without starting a drag; drives when the hint hand appears.
    /// </summary>
    private float floatIdleTimer = 0f;
    /// <summary>
    /// Input flags set by the public UI handlers and consumed by the game loop each frame, which
    /// clears each one once it has acted on it.
    /// </summary>
    private bool tappedSubmit = false;
    private bool draggingCase = false;
    private bool tappedLeft = false;
    private bool tappedRight = false;

    protected override void OnStart() {
        this.objectCase.gameObject.SetActive(false);
        this.objectAnswerSubmitButton.SetActive(false);
        this.objectCaseHighlight.SetActive(false);
        this.objectCurrentQuestionWindow.SetActive(false);
        this.spriteMeasuringLine.gameObject.SetActive(false);
        // Added to the scene position rather than assigned, so running this more than once would
        // shift the measuring line again.
        this.spriteMeasuringLine.transform.localPosition += Vector3.right * this.spriteMeasuringLineOffsetX;
        this.objectCaseSlot.gameObject.SetActive(false);
        this.objectCaseSlotHighlight.gameObject.SetActive(false);
        this.spriteScreenCover.gameObject.SetActive(true);
        this.spriteScreenFlash.gameObject.SetActive(false);
        this.labelCurrentQuestion.text = string.Empty;
        foreach (UI2DSprite item in objectGuardExclamationMark) {
            item.gameObject.SetActive(false);
        }
        // Must be read before any round moves the character, since GameLoopAnswerInput and
        // GameResult both place it relative to this value.
        objectCharacterInitialPos = objectCharacter.transform.localPosition;
        this.labelCurrentLength.text = "0";
        if (this.objectPremotionHand != null) {
            this.objectPremotionHand.SetActive(false);
        }
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }

    protected override void SetUpGame() {
        if (GameSetting.IsAdaptiveLearningMode()) {
            // In adaptive mode the manager drives each question, and both a new and a replayed
            // question restart the answer loop through ProceedToPlayingGame.
            AdaptiveLearningManager.Instance.onQuestionInitialized = ProceedToPlayingGame;
            AdaptiveLearningManager.Instance.onQuestionReplayed = ProceedToPlayingGame;
        }
    }

    protected override void OnJsonDataDeserialized() {
        base.GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);
    }

    protected override void OnGameStarted() {
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnGameEnded() {
    }

    protected override void InitializeQuestion() {
    }

    protected override void ProceedToGameTutorial() {
        // Tutorial rounds run the same loop with the tutorial flag, which enables the step objects
        // and skips the difficulty-based case return.
        StartCoroutine(GameLoopAnswerInput(true));
    }

    protected override void ProceedToPlayingGame() {
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnAnswerSubmitted() {
    }

    protected override void RunSubmittingAnswer() {
        StartCoroutine(GameResult());
    }

    protected override void RunSubmittingAnswerForTutorial() {
        StartCoroutine(GameResult(true));
    }

    protected override void RunNextQuestionAnimation() {
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void GenerateDummyQuestions() {
        // Appends five identical questions whose answer is "1" without clearing the list, so a
        // second call would leave ten entries.
        for (int i = 0; i < 5; i++) {
            ResponseQuestion_P215 tempQuestion = new ResponseQuestion_P215();
            tempQuestion.id = i.ToString();
            tempQuestion.difficulty = "1";
            tempQuestion.question = "Solve this equation!";
            tempQuestion.answer = "1";
            this.dummyQuestionList.Add(tempQuestion);
            Debug.Log((i + 1).ToString() + ": " + tempQuestion.question + " | " + tempQuestion.answer);
        }
    }

    void Update() {
    }

    /// <summary>
    /// The public handlers only raise or lower flags; the game loop reads them on its next frame,
    /// so nothing happens until GameLoopAnswerInput is running.
    /// </summary>
    public void TapButtonSubmit() {
        tappedSubmit = true;
    }

    public void DragCaseOn() {
        draggingCase = true;
    }

    public void DragCaseOff() {
        draggingCase = false;
    }

    public void TapOnLeft() {
        tappedLeft = true;
    }

    public void TapOnRight() {
        tappedRight = true;
    }

    private IEnumerator GameLoopAnswerInput(bool isTutorial = false) {
        // Throws if the answer text is not an integer, since int.Parse runs on it a few lines
        // below.
        ResponseQuestion_P215 _question = this.GetCurrentQuestion();
        Debug.Log("Question: " + _question.question);
        Debug.Log("Answer: " + _question.answer);

        // The difficulty being played (the adaptive manager's level in adaptive mode, else the
        // player's). The difficulty-based branches below depend on it.
        int difficulty = GetPlayingDifficultyLevel();
        int currentLength = 0;
        int correctAnswer = int.Parse(_question.answer);
        // Seconds since the case was last dragged; only difficulty 4 uses it, returning the case
        // after 2 seconds idle.
        float dragOffTimer = 0f;

        // Last snap step that played the snap sound, so the sound plays once per new step instead
        // of every frame; -1 means no step is active.
        int lastIteration = -1;

        floatIdleTimer = 0f;

        #region reset elements
        // The character starts 500 units above its resting spot and the loop lerps it down at the
        // start of each round.
        objectCharacter.transform.localPosition = objectCharacterInitialPos + (Vector3.up * 500f);
        objectCase.gameObject.SetActive(true);
        objectAnswerSubmitButton.SetActive(false);
        objectCaseHighlight.SetActive(true);
        objectCurrentQuestionWindow.SetActive(true);
        objectCaseSlot.gameObject.SetActive(false);
        objectCaseSlotHighlight.gameObject.SetActive(false);
        spriteObjective.transform.rotation = Quaternion.identity;
        foreach (GameObject item in this.objectGuard) {
            item.transform.localScale = Vector3.one;
        }
        foreach (Animator item in this.animatorGuard) {
            item.SetBool("alerted", false);
        }
        labelCurrentQuestion.text = GameSetting.GetLocalizedString(_question.question);
        if (GameSetting.IsAdaptiveLearningMode() && labelAnswerDisplayA != null) {
            labelAnswerDisplayA.text = labelCurrentQuestion.text;
            labelAnswerDisplayB.text = _question.answer;
        }
        objectCase.ReturnToStartPosition();
        objectCaseHighlight.transform.localPosition = objectCase.transform.localPosition;
        // The objective sits exactly correctAnswer steps along the snap ladder, e.g. initial y 0,
        // step y -50 and answer 5 put it at y -250.
        spriteObjective.transform.localPosition = objectCaseSnapInitial + (objectCaseSnapPerOther * correctAnswer);
        // The line stretches from its own y down to the objective, e.g. line y 0, objective y -250
        // and offset 10 give a height of 260.
        spriteMeasuringLine.height = Mathf.RoundToInt(spriteMeasuringLine.transform.localPosition.y - spriteObjective.transform.localPosition.y + this.spriteMeasuringLineOffsetY);
        spriteMeasuringLineEnd.transform.localPosition = spriteObjective.transform.localPosition + (Vector3.up * this.spriteMeasuringLineEndOffsetY);
        spriteObjective.color = Color.white;
        labelCurrentLength.text = "0";

        // One random member of each logo group is shown and the rest hidden; Random.Range excludes
        // the upper bound, so every index can be chosen, and an empty group simply skips its loop.
        int logoUse = Random.Range(0, this.objectGroupLogo1.Length);
        for (int i = 0; i < this.objectGroupLogo1.Length; i++) {
            this.objectGroupLogo1[i].SetActive(i == logoUse);
            this.objectGroupLogo1[i].GetComponent<TweenAlpha>().ResetToBeginning();
            this.objectGroupLogo1[i].GetComponent<TweenAlpha>().PlayForward();
        }
        logoUse = Random.Range(0, this.objectGroupLogo2.Length);
        for (int i = 0; i < this.objectGroupLogo2.Length; i++) {
            this.objectGroupLogo2[i].SetActive(i == logoUse);
            this.objectGroupLogo2[i].GetComponent<TweenAlpha>().ResetToBeginning();
            this.objectGroupLogo2[i].GetComponent<TweenAlpha>().PlayForward();
        }
        logoUse = Random.Range(0, this.objectGroupLogo3.Length);
        for (int i = 0; i < this.objectGroupLogo3.Length; i++) {
            this.objectGroupLogo3[i].SetActive(i == logoUse);
            this.objectGroupLogo3[i].GetComponent<TweenAlpha>().ResetToBeginning();
            this.objectGroupLogo3[i].GetComponent<TweenAlpha>().PlayForward();
        }
        #endregion

        // Started without waiting on it; the fixed one-second pause below covers most of the fade.
        StartCoroutine(ScreenCoverFadeOut());

        yield return new WaitForSeconds(1f);

        // Clearing the flags after the intro pause discards any tap or drag made while the round
        // was still being set up.
        tappedLeft = tappedRight = draggingCase = tappedSubmit = false;

        // The tutorial hides the measuring line until the first drag, which reveals it together
        // with the second step.
        if (isTutorial) {
            this.tutorialStepObjectList[0].SetActive(true);
            this.spriteMeasuringLine.gameObject.SetActive(false);
        } else {
            this.spriteMeasuringLine.gameObject.SetActive(true);
        }

        if (GameSetting.IsAdaptiveLearningMode()) {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        while (true) {
            if (draggingCase) {
                dragOffTimer = 0f;
                this.objectCaseHighlight.SetActive(false);
                // Advances from tutorial step 0 to step 1 only on the first drag, since step 0 is
                // no longer active afterwards.
                if (isTutorial && this.tutorialStepObjectList[0].activeSelf) {
                    this.tutorialStepObjectList[0].SetActive(false);
                    this.tutorialStepObjectList[1].SetActive(true);
                    this.spriteMeasuringLine.gameObject.SetActive(true);
                }
            } else {
                // On difficulties 2 and 5 the case slides back toward its start whenever it is not
                // being dragged, so it only stays on the ladder while held.
                if (difficulty == 2 || difficulty == 5) {
                    if (!isTutorial) {
                        this.objectCaseSlotHighlight.gameObject.SetActive(false);
                        this.objectCase.transform.localPosition = Vector3.Lerp(this.objectCase.transform.localPosition, this.objectCase.startPosition, this.objectCaseReturnLerpRate * Time.deltaTime);
                    }
                }
                // On difficulty 4 a released case waits 2 seconds before sliding back;
                // difficulties 1 and 3 leave it where it was dropped.
                if (difficulty == 4 && !isTutorial) {
                    dragOffTimer += Time.deltaTime;
                    if (dragOffTimer > 2f) {
                        this.objectCase.transform.localPosition = Vector3.Lerp(this.objectCase.transform.localPosition, this.objectCase.startPosition, this.objectCaseReturnLerpRate * Time.deltaTime);
                    }
                }
            }

            bool caseSnapped = false;
            // The snap window needs the case near x 0 and its y between the objective's step and
            // the initial step, both shifted by the highlight offset; with step y -50 and answer 5
            // that is y between -250 and 0 before the offset.
            if (Mathf.Abs(this.objectCase.transform.localPosition.x) < this.objectCaseSnapThresholdPositionX) {
                if (this.objectCase.transform.localPosition.y > (objectCaseSnapInitial.y + objectCaseSnapPerOther.y * correctAnswer) + objectCaseSlotHighlightOffsetPositionY) {
                    // This bound only lies above the lower one when objectCaseSnapPerOther.y times
                    // the answer is negative; otherwise the window is empty and the case never
                    // snaps.
                    if (this.objectCase.transform.localPosition.y < (objectCaseSnapInitial.y - objectCaseSnapPerOther.y * 0) + objectCaseSlotHighlightOffsetPositionY) {
                        this.objectCaseSlot.gameObject.SetActive(true);
                        this.objectCase.spriteRenderer.color = Color.clear;

                        int i = 0;
                        // Walks down the ladder from step 0 to find where the slot sprite goes,
                        // capped at step correctAnswer - 1.
                        while (true) {
                            this.objectCaseSlot.transform.localPosition = objectCaseSnapInitial + (objectCaseSnapPerOther * i) + (Vector3.up * objectCaseSlotHighlightOffsetPositionY);
                            // With initial y 0, step y -50, answer 5 and case y -120: step 0 (0)
                            // and step 1 (-50) are not below -70, step 2 (-100) is, so the slot
                            // lands on step 2.
                            if (this.objectCaseSlot.transform.localPosition.y < this.objectCase.transform.localPosition.y - objectCaseSnapPerOther.y || i >= correctAnswer - 1) {
                                if (i != lastIteration) {
                                    lastIteration = i;
                                    GetSoundManager().PlaySoundEffect(clipCaseSnap, 1f);
                                }
                                break;
                            }
                            i++;
                        }
                        // The extra highlight only appears on difficulties 1 and 2; it can show
                        // here even after the difficulty-2 return above has hidden it earlier in
                        // the same frame.
                        if (difficulty <= 2) {
                            this.objectCaseSlotHighlight.gameObject.SetActive(true);
                            int j = 1;
                            while (true) {
                                this.objectCaseSlotHighlight.transform.localPosition = objectCaseSnapInitial + (objectCaseSnapPerOther * j) + (Vector3.up * objectCaseSlotHighlightOffsetPositionY);
                                // Starts at step 1 and stops at the first step below the case
                                // itself; with the numbers above, steps 1 and 2 are not below -120
                                // but step 3 (-150) is, so the highlight sits on step 3.
                                if (this.objectCaseSlotHighlight.transform.localPosition.y < this.objectCase.transform.localPosition.y || j >= correctAnswer - 1) {
                                    break;
                                }
                                j++;
                            }
                        }
                        caseSnapped = true;
                    }
                }
            }

            if (!caseSnapped) {
                // lastIteration is only forgotten once the slot is already hidden, so the frame
                // that leaves the window keeps it and the next frame clears it.
                if (!this.objectCaseSlot.gameObject.activeSelf) {
                    lastIteration = -1;
                }

                this.objectCase.spriteRenderer.color = Color.white;
                this.objectCaseSlot.gameObject.SetActive(false);
                this.objectCaseSlotHighlight.gameObject.SetActive(false);
            }

            Vector3 tempCasePos = objectCase.transform.localPosition;
            float boundX = 400f;
            float boundY = 450f;
            // Keeps the dragged case inside a fixed box of ±400 by ±450 local units.
            tempCasePos.x = Mathf.Clamp(tempCasePos.x, -boundX, boundX);
            tempCasePos.y = Mathf.Clamp(tempCasePos.y, -boundY, boundY);
            objectCase.transform.localPosition = tempCasePos;

            if (tappedLeft) {
                tappedLeft = false;
                GetSoundManager().PlaySoundEffect(clipButtonPress, 1f);
                currentLength--;
                if (this.tweenerLengthChange != null) {
                    this.tweenerLengthChange.ResetToBeginning();
                    this.tweenerLengthChange.PlayForward();
                }
            }
            if (tappedRight) {
                tappedRight = false;
                GetSoundManager().PlaySoundEffect(clipButtonPress, 1f);
                currentLength++;
                if (this.tweenerLengthChange != null) {
                    this.tweenerLengthChange.ResetToBeginning();
                    this.tweenerLengthChange.PlayForward();
                }
            }
            // The length wraps around: one step below 0 gives 10 and one step above 10 gives 0.
            if (currentLength < 0) {
                currentLength = 10;
            }
            if (currentLength > 10) {
                currentLength = 0;
            }
            // The submit button only shows for lengths 1 to 10, so a length of 0 cannot normally
            // be submitted.
            if (currentLength > 0) {
                this.objectAnswerSubmitButton.SetActive(true);
            } else {
                this.objectAnswerSubmitButton.SetActive(false);
            }
            if (tappedSubmit) {
                Debug.Log("Submitted answer.");
                tappedSubmit = false;
                // A submit tap while the case is being dragged is consumed but ignored, so the
                // player has to tap again after letting go.
                if (!draggingCase) {
                    GetSoundManager().PlaySoundEffect(clipSubmit, 1f);
                    break;
                }
            }
            // Eases the character down from the 500-unit offset toward its resting spot at 4 ×
            // deltaTime per frame.
            objectCharacter.transform.localPosition = Vector3.Lerp(objectCharacter.transform.localPosition, objectCharacterInitialPos, Time.deltaTime * 4f);
            labelCurrentLength.text = currentLength.ToString();



            if (this.objectPremotionHand != null) {
                // The case highlight stays on until the first drag, so the idle timer only counts
                // before any drag and resets to 0 once one has happened.
                if (this.objectCaseHighlight.activeSelf) {
                    floatIdleTimer += Time.deltaTime;
                } else {
                    floatIdleTimer = 0f;
                }
                // The hint hand appears after 5 idle seconds on difficulty 1 and after 10 on any
                // other difficulty.
                this.objectPremotionHand.SetActive((difficulty == 1 && floatIdleTimer > 5f) || floatIdleTimer > 10f);
            }

            yield return null;
        }

        if (this.objectPremotionHand != null) {
            this.objectPremotionHand.SetActive(false);
        }

        // Only the tapped length is submitted; the case position never affects the answer.
        userAnswerInput = currentLength.ToString();
        Debug.Log("Player answer: " + currentLength + " = " + userAnswerInput);

        SubmitAnswer();
    }

    private IEnumerator GameResult(bool isTutorial = false) {
        JsonAnswer userAnswer = new JsonAnswer();
        ResponseQuestion_P215 _question = this.GetCurrentQuestion();

        // Compared as strings, so a match needs the stored answer in the same plain integer form
        // that int.ToString produces.
        bool isAnswerCorrect = userAnswerInput == _question.answer;

        Debug.Log("Player answer: " + userAnswerInput);
        Debug.Log("Actual answer: " + _question.answer);

        Color tempColor = spriteObjective.color;
        tempColor.a = 1f;
        spriteObjective.color = tempColor;

        objectCharacter.transform.localPosition = objectCharacterInitialPos;
        objectAnswerSubmitButton.SetActive(false);
        objectCaseHighlight.SetActive(false);
        // Turning off the case collision keeps it from being dragged while the result plays.
        objectCase.collision.SetActive(false);
        objectCurrentQuestionWindow.SetActive(false);
        spriteMeasuringLine.gameObject.SetActive(false);
        objectCaseSlot.gameObject.SetActive(false);
        objectCaseSlotHighlight.gameObject.SetActive(false);
        objectCase.spriteRenderer.color = Color.clear;

        #region drop down
        GetSoundManager().PlaySoundEffectInLoop("0", clipRopeLoop, 1f);
        // The character stops short of, at or past the objective by the difference in steps. With
        // objective y -250, step y -50, answer 5 and height 40: input 3 gives target -142, input 5
        // gives -242, and input 7 gives -342.
        float targetPosY = spriteObjective.transform.localPosition.y - ((int.Parse(_question.answer) - int.Parse(userAnswerInput)) * objectCaseSnapPerOther.y) + (0.2f * spriteObjective.height);
        Debug.Log(objectCharacter.transform.localPosition.y + " > " + targetPosY);
        // The second bound stops the descent at the objective's lower half-height (-270 in that
        // example), so an over-long answer halts there and the overshoot below continues it.
        while (
            objectCharacter.transform.localPosition.y > targetPosY
            && objectCharacter.transform.localPosition.y > spriteObjective.transform.localPosition.y - 0.5f * spriteObjective.height
            ) {
            objectCharacter.transform.localPosition += Vector3.down * Time.deltaTime * objectCharacterMoveSpeed;
            yield return null;
        }
        // Too short: the rope sound stops and the character jiggles four times to show it is
        // hanging above the objective.
        if (int.Parse(userAnswerInput) < int.Parse(_question.answer)) {
            GetSoundManager().StopSoundEffectInLoop("0");
            float time = 0f;
            while (time < 0.5f) {
                yield return null;
                time += Time.deltaTime;
            }
            GetSoundManager().PlaySoundEffect(clipRopeShake, 1f);
            for (int i = 0; i < 4; i++) {
                this.objectCharacter.transform.localPosition += Vector3.right * 10f;
                time = 0f;
                while (time < 0.06f) {
                    yield return null;
                    time += Time.deltaTime;
                }
                // Subtracting the full x puts the character back at x 0 rather than at its
                // previous x.
                this.objectCharacter.transform.localPosition += Vector3.left * this.objectCharacter.transform.localPosition.x;
                time = 0f;
                while (time < 0.06f) {
                    yield return null;
                    time += Time.deltaTime;
                }
            }
        }
        // Too long: the objective is knocked loose and falls on its own coroutine while the
        // character keeps going down for 0.3 seconds.
        if (int.Parse(userAnswerInput) > int.Parse(_question.answer)) {
            StartCoroutine(DropObjective());
            float time = 0f;
            while (time < 0.3f) {
                objectCharacter.transform.localPosition += Vector3.down * Time.deltaTime * objectCharacterMoveSpeed;
                yield return null;
                time += Time.deltaTime;
            }
            GetSoundManager().StopSoundEffectInLoop("0");
        }
        #endregion

        {   // short wait
            float time = 0f;
            while (time < 0.2f) {
                yield return null;
                time += Time.deltaTime;
            }
        }

        Color labelCurrentLengthColor = labelCurrentLength.color;

        if (isAnswerCorrect) {
            {   // object rise up
                float time = 0f;
                // On a correct answer the objective rises for spriteObjectiveRisePeriod seconds,
                // e.g. 0.6 s at 100 units per second is about 60 units, then turns invisible.
                while (time < this.spriteObjectiveRisePeriod) {
                    spriteObjective.transform.localPosition += Vector3.up * Time.deltaTime * this.spriteObjectiveRiseSpeed;
                    yield return null;
                    time += Time.deltaTime;
                }
            }
            tempColor.a = 0f;
            spriteObjective.color = tempColor;
            // Not awaited: the character climbs away in parallel, and that coroutine stops the
            // rope loop that was left playing for an exact answer.
            StartCoroutine(MoveCharacterBackUpwards());
        } else {
            {
                float time = 0f;
                while (time < 0.4f) {
                    yield return null;
                    time += Time.deltaTime;
                }
            }
            foreach (GameObject item in this.objectGuard) {
                // Flipping the x scale turns the guards around to face the scene.
                item.transform.localScale = new Vector3(-1f, 1f, 1f);
            }
            {   // short wait
                float time = 0f;
                while (time < 1f) {
                    yield return null;
                    time += Time.deltaTime;
                }
            }

            // Shows the correct length in place of the player's choice; its colour tween is
            // disabled and the colour restored later in each mode's wrong-answer branch.
            labelCurrentLength.text = _question.answer;
            labelCurrentLength.GetComponent<TweenColor>().ResetToBeginning();
            labelCurrentLength.GetComponent<TweenColor>().PlayForward();

            this.spriteScreenFlash.gameObject.SetActive(true);
            this.spriteScreenFlash.ResetToBeginning();
            this.spriteScreenFlash.PlayForward();
            GetSoundManager().PlaySoundEffect(clipGuardLaugh, 1f);

            foreach (Animator item in this.animatorGuard) {
                item.SetBool("alerted", true);
            }
            foreach (UI2DSprite item in objectGuardExclamationMark) {
                item.gameObject.SetActive(true);
            }
            {   // exclamation mark dance
                // Opacity falls from 1 at rate × deltaTime per frame, so with a rate of 0.8 the
                // marks rise and fade out over about 1.25 seconds.
                float time = 1f;
                while (time > 0f) {
                    foreach (UI2DSprite item in objectGuardExclamationMark) {
                        item.transform.localPosition += Vector3.up * Time.deltaTime * this.objectGuardExclamationMarkRiseSpeed;
                        tempColor = Color.white;
                        tempColor.a = time;
                        item.color = tempColor;
                    }
                    yield return null;
                    time -= Time.deltaTime * this.objectGuardExclamationMarkOpacityDecreaseRate;
                }
            }
            foreach (UI2DSprite item in objectGuardExclamationMark) {
                item.gameObject.SetActive(false);
                // Moving down by y + 396 sets each mark's y to exactly -396, ready for the next
                // rise.
                item.transform.localPosition += Vector3.down * (item.transform.localPosition.y + 396f);
            }
        }
        if (GameSetting.IsNormalGameMode()) {
            if (isAnswerCorrect) {
                GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
                if (!isTutorial) {
                    IncreaseUserCorrectCount();
                }
                userAnswer.correct = "1";
                ShowCorrect();
                // The displayed score is the correct count times 1000, e.g. 3 correct shows 3000.
                UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();
                yield return new WaitForSeconds(1f);

                StartCoroutine(ScreenCoverFadeIn());
                yield return new WaitForSeconds(1f);

                if (!isTutorial) {
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                } else {
                    this.objectTutorialResult[0].SetActive(true);
                    // The tutorial reuses the submit flag as a "continue" tap, clearing it first
                    // so an earlier tap cannot skip the result screen.
                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit == true);
                    this.objectTutorialResult[0].SetActive(false);
                }
            } else {
                GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
                userAnswer.correct = "0";
                ShowWrong();

                yield return new WaitForSeconds(1f);

                StartCoroutine(ScreenCoverFadeIn());
                yield return new WaitForSeconds(1f);

                labelCurrentLength.GetComponent<TweenColor>().enabled = false;
                this.spriteScreenFlash.gameObject.SetActive(false);
                labelCurrentLength.color = labelCurrentLengthColor;


                if (!isTutorial) {
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                } else {
                    this.objectTutorialResult[1].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit == true);
                    this.objectTutorialResult[1].SetActive(false);
                }
            }
            yield return null;
            if (!isTutorial) {
                userAnswer.question_id = _question.id;
                userAnswer.answer = this.userAnswerInput;
                AddUserAnswerIntoList(userAnswer);

                // In accuracy mode a single wrong answer resets the count and ends the
                // game. Other types move on.
                if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
                    ResetUserCorrectCount();
                    EndGame();
                } else {
                    NextQuestion();
                }
            } else {
                // A correct tutorial answer starts the real game; a wrong one resets the step
                // counter and replays the tutorial round.
                if (isAnswerCorrect) {
                    StartGame();
                } else {
                    tutorialIndex = 0;
                    ProceedToGameTutorial();
                }
            }
        } else if (GameSetting.IsAdaptiveLearningMode()) {
            // In adaptive mode the cover fade starts immediately, and the correct count rises
            // regardless of the tutorial flag.
            StartCoroutine(ScreenCoverFadeIn());

            if (isAnswerCorrect) {
                GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
                IncreaseUserCorrectCount();
                userAnswer.correct = "1";
                ShowCorrect();
            } else {
                GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
                userAnswer.correct = "0";
                ShowWrong();
                yield return new WaitForSeconds(1.5f);

                // A wrong adaptive answer shows the correct-answer panel for 3 seconds before it
                // slides out.
                panelAnswerDisplay.PlayCorrectPanelIn();
                yield return new WaitForSeconds(3f);
                panelAnswerDisplay.PlayCorrectPanelOut();
                yield return new WaitForSeconds(0.5f);

                labelCurrentLength.GetComponent<TweenColor>().enabled = false;
                this.spriteScreenFlash.gameObject.SetActive(false);
                labelCurrentLength.color = labelCurrentLengthColor;
            }
            {
                // Waits at least one frame, then keeps waiting while the feedback controller
                // reports an animation in progress, before reporting progress.
                do {
                    yield return null;
                } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
                userAnswer.question_id = _question.id;
                userAnswer.answer = this.userAnswerInput;
                this.UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
            }
        }
        yield return null;
    }

    private IEnumerator ScreenCoverFadeIn() {
        StopCoroutine(ScreenCoverFadeOut());
        yield return null;
        this.spriteScreenCover.gameObject.SetActive(true);
        Color tempColor = this.spriteScreenCover.color;
        // Alpha climbs by rate × deltaTime each frame, so a rate of 1.2 takes about 0.83 seconds,
        // then is forced to exactly 1 in case the last step fell short.
        for (float i = 0f; i < 1f; i += this.spriteScreenCoverOpacityAdjustRate * Time.deltaTime) {
            tempColor.a = i;
            this.spriteScreenCover.color = tempColor;
            yield return null;
        }
        tempColor.a = 1f;
        this.spriteScreenCover.color = tempColor;
    }

    IEnumerator ScreenCoverFadeOut() {
        StopCoroutine(ScreenCoverFadeIn());
        yield return null;
        Color tempColor = this.spriteScreenCover.color;
        // Mirrors the fade-in from 1 down toward 0, then deactivates the cover instead of setting
        // the final alpha.
        for (float i = 1f; i > 0f; i -= this.spriteScreenCoverOpacityAdjustRate * Time.deltaTime) {
            tempColor.a = i;
            this.spriteScreenCover.color = tempColor;
            yield return null;
        }
        this.spriteScreenCover.gameObject.SetActive(false);
    }

    public void GoToNextTutorialStep() {
        // Hides every step, then shows the one at tutorialIndex if it is within the list, so an
        // index past the end leaves all steps hidden.
        foreach (GameObject item in this.tutorialStepObjectList) {
            item.SetActive(false);
        }
        if (tutorialIndex < this.tutorialStepObjectList.Count) {
            this.tutorialStepObjectList[tutorialIndex].SetActive(true);
        }
        // The counter only advances during the tutorial status; in any other status it resets to 0
        // for the next tutorial.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {
            tutorialIndex++;
        } else {
            tutorialIndex = 0;
        }
    }

    IEnumerator MoveCharacterBackUpwards() {
        yield return null;

        // Climbs at 1.6 times the descent speed until the character reaches local y 960, then
        // stops the looping rope sound.
        while (objectCharacter.transform.localPosition.y < 960f) {
            objectCharacter.transform.localPosition += Vector3.up * Time.deltaTime * objectCharacterMoveSpeed * 1.6f;
            yield return null;
        }
        GetSoundManager().StopSoundEffectInLoop("0");
    }

    IEnumerator DropObjective() {
        GetSoundManager().PlaySoundEffect(clipKnockIntoObjective, 1f);
        yield return null;

        while (spriteObjective.transform.localPosition.y > this.objectiveDropEndAtPosition) {
            // Moves along the normalized drop direction at objectiveDropSpeed while spinning at
            // the rotate rate, until the objective passes objectiveDropEndAtPosition.
            spriteObjective.transform.localPosition += (objectiveDropDirection.normalized * objectiveDropSpeed) * Time.deltaTime;
            spriteObjective.transform.Rotate(0f, 0f, (Time.deltaTime * this.objectiveDropRotateRate));
            yield return null;
        }
        GetSoundManager().PlaySoundEffect(clipObjectiveDrop, 1f);
    }

}
