/*
 * Runs a line-plot measuring round: each question's plot_point gives the first of five evenly
 * spaced plot labels, question_object gives lengths drawn as junk sprites, and the player sets a
 * count from 0 to 3 for each label with drag knobs or tap buttons. DeserializeObjectFromJson fills
 * questionData, GetCurrentQuestion picks the question for the current mode, and
 * GameLoopAnswerInput builds the scene, polls input every frame and ends by calling SubmitAnswer.
 * The RunSubmittingAnswer overrides start GameResult, which plays the machine animation, compares
 * the comma-joined counts with the five answer options and reports the outcome. The two coroutines
 * share currentAnswer, userAnswerInput, listJunkSpawned and the plot label texts, so GameResult
 * has to run after the input loop that set them for the same question.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

/// <summary>
/// Game manager for the junk plot round; the base class drives game status and calls the overrides
/// below.
/// </summary>
public class GameManager_JunkPlot3 : GameManager_ZapZapMath {
    /// <summary>
    /// Filled only by DeserializeObjectFromJson; GetCurrentQuestion, GetQuestions and
    /// GetQuestionResponseData dereference it, so outside the tutorial and dummy paths it must be
    /// set before a question is read.
    /// </summary>
    private JsonResponse_P308 questionData;

    /// <summary>
    /// Top-level JSON shape, with the payload under "data".
    /// </summary>
    public class JsonResponse_P308 : JsonResponse {
        public ResponseData_P308 data { get; set; }
    }

    public class ResponseData_P308 : ResponseData {
        /// <summary>
        /// Flat question list used in normal mode, indexed by GetCurrentQuestionIndex.
        /// </summary>
        public List<ResponseQuestion_P308> questions { get; set; }
        /// <summary>
        /// Question groups per difficulty, used in adaptive mode and to count questions per
        /// difficulty.
        /// </summary>
        public List<ResponseData_P308_Question> all_questions { get; set; }
    }

    public class ResponseData_P308_Question {
        /// <summary>
        /// Kept as text: DeserializeObjectFromJson parses it with int.Parse, but GetQuestions
        /// matches it by exact string comparison, so "1" and "01" both parse to 1 yet only one of
        /// them matches a lookup for "1".
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P308> questions { get; set; }
    }

    public class ResponseQuestion_P308 : ResponseQuestion {
        // id, question, answer are already defined in ResponseQuestion class.
        public string plot_point;
        /// <summary>
        /// Comma-separated lengths, each "whole" or "whole num/den"; the whole part goes through
        /// float.Parse, so decimals such as "4.5" are also accepted.
        /// </summary>
        public string question_object;
        /// <summary>
        /// The five options are joined with commas in GameResult and compared as text with the
        /// player's counts, so each has to be a bare integer with no spaces to ever match.
        /// </summary>
        public string answer_option_1;
        public string answer_option_2;
        public string answer_option_3;
        public string answer_option_4;
        public string answer_option_5;
    }

    /// <summary>
    /// Parses the whole response once; in adaptive mode it also hands the payload to the adaptive
    /// manager and reports how many questions each difficulty holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString) {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P308>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode()) {
            if (AdaptiveLearningManager.Instance.GetIsOnline()) {
                // Online setup gets the payload and the round's total time; offline play skips
                // this but still registers the counts below.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, this.totalGameTime);
            }

            // Maps a parsed difficulty to its question count; Dictionary.Add throws
            // ArgumentException if two groups share the same difficulty, and int.Parse throws
            // FormatException on non-numeric text.
            Dictionary<int, int> totalQuestionsForDifficulties = new Dictionary<int, int>();

            for (int i = 0, i_max = questionData.data.all_questions.Count; i < i_max; i++) {
                totalQuestionsForDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
        }
    }

    /// <summary>
    /// Returns the first group whose difficulty text equals the argument exactly, or null when no
    /// group matches.
    /// </summary>
    private List<ResponseQuestion_P308> GetQuestions(string difficulty) {
        for (int i = 0, i_max = questionData.data.all_questions.Count; i < i_max; i++) {
            if (questionData.data.all_questions[i].difficulty == difficulty) {
                return questionData.data.all_questions[i].questions;
            }
        }

        return null;
    }

    /// <summary>
    /// Gives the base class the deserialized payload.
    /// </summary>
    protected override ResponseData GetQuestionResponseData() {
        return questionData.data;
    }

    /// <summary>
    /// Picks the question in this order: tutorial status always uses the built-in sample, dummy
    /// data uses dummyQuestionList, normal mode uses the flat list, adaptive mode uses the
    /// difficulty group and index chosen by the adaptive manager. A non-tutorial call that is
    /// neither normal nor adaptive mode also falls through to the sample.
    /// </summary>
    protected ResponseQuestion_P308 GetCurrentQuestion() {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL) {
            if (this.useDummyData == false) {
                if (GameSetting.IsNormalGameMode()) {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                } else if (GameSetting.IsAdaptiveLearningMode()) {
                    // The level is turned back into text to look up its group, so it must match a
                    // difficulty string in all_questions exactly.
                    int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P308> questionsForDifficulty = GetQuestions(currentDifficultyLevel.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questionsForDifficulty[currentQuestionIndex];
                }
            } else {
                // Dummy entries from GenerateDummyQuestions set only id, difficulty, question and
                // answer.
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Sample question: with a denominator of 2, the labels run 4, 4 1/2, 5, 5 1/2, 6 and the
        // lengths 4.5, 4.5, 5.5 give the counts 0,2,0,1,0, which matches the five options below.
        return new ResponseQuestion_P308 {
            id = "0",
            difficulty = "1",
            plot_point = "4-6",
            question_object = "4.5,4.5,5.5",
            answer_option_1 = "0",
            answer_option_2 = "2",
            answer_option_3 = "0",
            answer_option_4 = "1",
            answer_option_5 = "0"
        };
    }


    /////////////////
    // Game System //
    /////////////////

    protected override void OnStart() {

        // The cover starts opaque so the first ScreenCoverFadeOut in GameLoopAnswerInput reveals
        // the scene.
        spriteScreenCover.gameObject.SetActive(true);

        // The ruler and its button stay hidden until the first question is set up.
        objectRulerButtonIcon.SetActive(false);
        objectRuler.gameObject.SetActive(false);

        foreach (var label in labelPlotPoint) {
            label.gameObject.SetActive(false);
        }

        foreach(var group in groupPlotMixedFraction) {
            group.gameObject.SetActive(false);
        }

        // Captured before any dragging so each new question puts the ruler back at this spot.
        objectRulerPositionInitial = objectRuler.transform.localPosition;

        // The ruler sprite stays invisible until EnableTool sets its alpha to 1.
        spriteRuler.alpha = 0;

        spriteLeverKnobGlow.gameObject.SetActive(false);

        if (objectPremotionHand.Length > 0) {
            foreach (var ob in objectPremotionHand) {
                ob.SetActive(false);
            }
        }

        // The voice-over manager is optional in the scene and is initialized only when one exists.
        if (SingletonForScene<VoiceOverAssetBundleManager>.Instance != null) {
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        }

        // Started once here; it loops forever and only moves objects while objectShakePassive is
        // true.
        StartCoroutine(ShakeObjectsPassively());
    }

    protected override void SetUpGame() {
        if (GameSetting.IsAdaptiveLearningMode()) {
            // Plain assignment replaces any handler already set on onQuestionInitialized, while +=
            // appends to onQuestionReplayed.
            AdaptiveLearningManager.Instance.onQuestionInitialized = this.ProceedToPlayingGame;
            AdaptiveLearningManager.Instance.onQuestionReplayed += this.ProceedToPlayingGame;
        }
    }

    protected override void OnJsonDataDeserialized() {
        // Music starts once the JSON has been read.
        this.GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);
    }

    protected override void OnGameStarted() {
        // A game start, a playing transition and the next-question animation each begin a fresh
        // input loop for the current question.
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnGameEnded() {
    }

    protected override void InitializeQuestion() {
    }

    protected override void ProceedToGameTutorial() {
        // The tutorial flag makes the loop show the next tutorial step after setup.
        StartCoroutine(GameLoopAnswerInput(true));
    }

    protected override void ProceedToPlayingGame() {
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnAnswerSubmitted() {
    }

    protected override void RunSubmittingAnswer() {
        // Result handling for both play and tutorial is the GameResult coroutine; the flag picks
        // the tutorial branches there.
        StartCoroutine(GameResult());
    }

    protected override void RunSubmittingAnswerForTutorial() {
        StartCoroutine(GameResult(true));
    }

    protected override void RunNextQuestionAnimation() {
        StartCoroutine(GameLoopAnswerInput());
    }

    /// <summary>
    /// Makes five placeholder questions; only base fields are set, and each is logged with its
    /// expected answer.
    /// </summary>
    protected override void GenerateDummyQuestions() {
        for (int i = 0; i < 5; i++) {
            ResponseQuestion_P308 question = new ResponseQuestion_P308();

            question.id = i.ToString();
            question.difficulty = "1";
            question.question = "Solve this equation!";
            question.answer = "1";

            dummyQuestionList.Add(question);

            Debug.Log((i + 1) + ": " + question.question + " | " + question.answer);
        }
    }


    //////////////////////
    // Game Logic Setup //
    //////////////////////

    public float pixelPerUnit = 50f;
    public UI2DSprite prefabJunkMeasure;
    public GameObject junkMeasureParent;
    /// <summary>
    /// One sprite is picked at random for each junk item; its aspect ratio is kept when sizing.
    /// </summary>
    public Sprite[] listJunkMeasureSprite;
    public GameObject objectRulerButtonIcon;
    public UIWidget objectRuler;
    public UI2DSprite spriteRuler;
    private Vector3 objectRulerPositionInitial;
    /// <summary>
    /// Index i of every per-point array here and below lines up with knob i and with
    /// currentAnswer[i].
    /// </summary>
    public UILabel[] labelPlotPoint;
    public GameObject[] groupPlotMixedFraction;
    public UILabel[] labelMixedFractionWhole;
    public UILabel[] labelMixedFractionNumerator;
    public UILabel[] labelMixedFractionDenominator;
    /// <summary>
    /// The input loop indexes entries 0 to 4 directly, so it needs at least five knobs.
    /// </summary>
    public AnswerKnob_JunkRecycler[] listAnswerKnob;
    /// <summary>
    /// Pip rows, one per knob; ShowPips lights the first currentAnswer[i] pips of row i.
    /// </summary>
    public UI2DSprite[] objectPipDisplay1;
    public UI2DSprite[] objectPipDisplay2;
    public UI2DSprite[] objectPipDisplay3;
    public UI2DSprite[] objectPipDisplay4;
    public UI2DSprite[] objectPipDisplay5;
    public Sprite objectPipSpriteActive;
    public Sprite objectPipSpriteInactive;
    public UI2DSprite spriteLeverHandleSubmit;
    public UI2DSprite spriteLeverKnobSubmit;
    public UI2DSprite spriteLeverKnobGlow;
    public GameObject[] objectShakeOnSubmit;
    /// <summary>
    /// Read by ShakeObjectsPassively; true only while the player is answering.
    /// </summary>
    private bool objectShakePassive;
    public GameObject[] spriteResultCorrect;
    public Vector3 spriteResultSpawnPos;
    public UI2DSprite spriteResultAttention;
    public UI2DSprite[] spriteFailSmoke;
    public UI2DSprite spriteScreenCover;
    public GameObject[] objectTutorialResult;
    /// <summary>
    /// Index of the tutorial step to show next; GoToNextTutorialStep advances it and a failed
    /// tutorial resets it to 0.
    /// </summary>
    private int tutorialIndex;
    /// <summary>
    /// Filled by GenerateDummyQuestions and used only when useDummyData is set.
    /// </summary>
    private List<ResponseQuestion_P308> dummyQuestionList = new List<ResponseQuestion_P308>();
    public CorrectAnswerDisplay panelAnswerDisplay;
    public UILabel[] labelAnswerDisplayA;
    public UILabel[] labelAnswerDisplayB;
    public UILabel[] labelAnswerDisplayC;
    public UILabel[] labelAnswerDisplayD;
    /// <summary>
    /// Pip rows used in adaptive mode to show the correct counts after a wrong answer.
    /// </summary>
    public UI2DSprite[] spriteAnswerDisplayPip1;
    public UI2DSprite[] spriteAnswerDisplayPip2;
    public UI2DSprite[] spriteAnswerDisplayPip3;
    public UI2DSprite[] spriteAnswerDisplayPip4;
    public UI2DSprite[] spriteAnswerDisplayPip5;
    public AudioClip clipAnswerChange;
    public AudioClip clipLeverActivate;
    public AudioClip clipJunkDrop;
    public AudioClip clipMachineShake;
    public AudioClip clipProducePart;
    public AudioClip clipMachineBreak;
    /// <summary>
    /// Hint hands shown after the player has been idle long enough.
    /// </summary>
    public GameObject[] objectPremotionHand;
    /// <summary>
    /// Seconds since the last answer change or ruler activation; hints appear past 5 s at
    /// difficulty 1 and past 10 s at any difficulty.
    /// </summary>
    private float floatIdleTimer;

    /// <summary>
    /// Junk sprites for the current question; destroyed and rebuilt at the start of every input
    /// loop.
    /// </summary>
    private List<UI2DSprite> listJunkSpawned = new List<UI2DSprite>();
    /// <summary>
    /// Centre of the junk row; new items spawn 2000 units above it and slide down into place.
    /// </summary>
    public Vector3 junkSpawnPositionCenter = Vector3.up * 250f;
    /// <summary>
    /// Spacing of the row: with three items the offsets are -150, 0 and 150 around the centre.
    /// </summary>
    public float junkSpawnHorizontalMargin = 150f;
    public Vector3 junkEndPosition = Vector3.down * 600f;
    /// <summary>
    /// Fraction of the remaining distance covered per second of lerp; at 60 fps, 16 gives about
    /// 0.27 of the gap per frame.
    /// </summary>
    public float junkMoveLerpRate = 16f;

    /// <summary>
    /// The ruler is clamped each frame to within ±450 horizontally and ±300 vertically of the
    /// parent's origin.
    /// </summary>
    public Vector2 objectRulerPositionBound = new Vector2(450f, 300f);

    /// <summary>
    /// Set by TapButtonSubmit; the input loop consumes it, and GameResult reuses it to wait for the
    /// player to dismiss a tutorial result.
    /// </summary>
    private bool tappedSubmit;
    /// <summary>
    /// Gates only the tap-button changes in AnswerChange; knob drags are read directly in the input
    /// loop.
    /// </summary>
    private bool canChangeAnswer;

    /// <summary>
    /// The lever handle shrinks from scale 1 to the target at this rate per second and returns at
    /// twice the rate: with 1 and 0.4, about 0.6 s down and 0.3 s up.
    /// </summary>
    public float spriteLeverSubmitAdjustRate = 1f;
    public float spriteLeverSubmitAdjustTarget = 0.4f;

    /// <summary>
    /// Each submit shake moves objects down by this many units, waits about Intensity seconds,
    /// moves them back up and waits again, repeating for Duration seconds; the passive bump uses
    /// half the strength every BetweenBumps seconds.
    /// </summary>
    public float objectShakeOnSubmitStrength = 10f;
    public float objectShakeOnSubmitIntensity = 0.04f;
    public float objectShakeOnSubmitDuration = 0.6f;
    public float objectShakePassiveBetweenBumps = 1.3f;

    public int flashesQuantity = 4;
    public float flashesDelayPeriod = 0.3f;

    /// <summary>
    /// A correct part falls at this speed, slowing by the decrease rate each second: 200 and 150
    /// give about 1.33 s of fall over roughly 133 units.
    /// </summary>
    public float spriteResultDescendSpeedInitial = 200f;
    public float spriteResultDescendSpeedDecreaseRate = 150f;

    /// <summary>
    /// Cover alpha change per second; 1.2 gives a fade of about 0.83 s.
    /// </summary>
    public float spriteScreenCoverOpacityAdjustRate = 1.2f;

    /// <summary>
    /// The player's counts as "c0,c1,c2,c3,c4" with no spaces, the same shape as the correct answer
    /// string built in GameResult.
    /// </summary>
    private string userAnswerInput = string.Empty;
    /// <summary>
    /// Current count per plot point, kept between 0 and 3 by both AnswerChange and the input loop.
    /// </summary>
    private int[] currentAnswer = new int[5];
    /// <summary>
    /// Tutorial panels shown one at a time by GoToNextTutorialStep.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    /// <summary>
    /// Only sets the flag; the input loop acts on it on its next frame.
    /// </summary>
    public void TapButtonSubmit() {
        tappedSubmit = true;
    }
    /// <summary>
    /// The ten tap handlers map to knob indices 0 to 4 with a step of +1 or -1.
    /// </summary>
    public void TapButtonAnswerChange1Up() {
        AnswerChange(0, 1);
    }
    public void TapButtonAnswerChange1Dn() {
        AnswerChange(0, -1);
    }
    public void TapButtonAnswerChange2Up() {
        AnswerChange(1, 1);
    }
    public void TapButtonAnswerChange2Dn() {
        AnswerChange(1, -1);
    }
    public void TapButtonAnswerChange3Up() {
        AnswerChange(2, 1);
    }
    public void TapButtonAnswerChange3Dn() {
        AnswerChange(2, -1);
    }
    public void TapButtonAnswerChange4Up() {
        AnswerChange(3, 1);
    }
    public void TapButtonAnswerChange4Dn() {
        AnswerChange(3, -1);
    }
    public void TapButtonAnswerChange5Up() {
        AnswerChange(4, 1);
    }
    public void TapButtonAnswerChange5Dn() {
        AnswerChange(4, -1);
    }

    /// <summary>
    /// Ignored unless answers are open and the knob index is 0 to 4; the count is clamped after the
    /// change, so +1 at 3 gives 4 and is cut back to 3, and -1 at 0 stays 0. The sound and idle
    /// reset happen even when the clamp undoes the change.
    /// </summary>
    private void AnswerChange(int knob, int change) {
        if (canChangeAnswer && knob < currentAnswer.Length && knob >= 0) {
            GetSoundManager().PlaySoundEffect(clipAnswerChange);

            floatIdleTimer = 0f;
            currentAnswer[knob] += change;

            if (currentAnswer[knob] < 0) {
                currentAnswer[knob] = 0;
            } else if (currentAnswer[knob] > 3) {
                currentAnswer[knob] = 3;
            }
        }
    }

    /// <summary>
    /// One question's full input phase: reads the question, resets counts, builds labels and junk,
    /// reveals the scene, then polls knobs, submit, ruler and junk every frame until a non-zero
    /// answer is submitted, and finally calls SubmitAnswer.
    /// </summary>
    IEnumerator GameLoopAnswerInput(bool isTutorial = false) {
        // Read once; the labels and junk below are built from this instance.
        ResponseQuestion_P308 _question = GetCurrentQuestion();

        Debug.Log("Question: " + _question.question);
        Debug.Log("Answer: " + _question.answer);

        // Counts start at zero for every question.
        for (int i = 0; i < currentAnswer.Length; i++) {
            currentAnswer[i] = 0;
        }

        List<string> listObjectLength = new List<string>();

        // Each length entry is trimmed so "4.5, 5" parses the same as "4.5,5".
        string[] stringObjectLength = _question.question_object.Split(',');

        foreach (string item in stringObjectLength) {
            listObjectLength.Add(item);
        }

        for (int i = 0; i < listObjectLength.Count; i++) {
            listObjectLength[i] = listObjectLength[i].TrimEnd().TrimStart();
        }

        // One tilt between -20 and 0 degrees shared by every junk item, with the ruler set 90
        // degrees from it below.
        float randomRotation = UnityEngine.Random.Range(-20f, 0f);

        // In adaptive mode the answer-panel labels start hidden; the per-point loop below shows A
        // for whole points and B for fractional ones.
        if (GameSetting.IsAdaptiveLearningMode()) {
            foreach (UILabel item in labelAnswerDisplayA) {
                item.gameObject.SetActive(false);
            }

            foreach (UILabel item in labelAnswerDisplayB) {
                item.gameObject.SetActive(false);
            }
        }

        // A plot_point without '-' yields one element, and reading index 1 throws
        // IndexOutOfRangeException.
        string[] stringListPlotPoint = _question.plot_point.Split('-');
        stringListPlotPoint[0] = stringListPlotPoint[0].TrimEnd();
        stringListPlotPoint[0] = stringListPlotPoint[0].TrimStart();
        stringListPlotPoint[1] = stringListPlotPoint[1].TrimEnd();
        stringListPlotPoint[1] = stringListPlotPoint[1].TrimStart();

        int denominator = 1;
        // The denominator comes from the difficulty level, so plot point and junk fractions are
        // read in this unit whatever their own text says.
        int difficulty = GetPlayingDifficultyLevel();
        switch (difficulty) {
            case 1:
                denominator = 2;
                break;
            case 2:
                denominator = 4;
                break;
            case 3:
                denominator = 2;
                break;
            case 4:
                denominator = 8;
                break;
            case 5:
                denominator = 8;
                break;
            default:
                denominator = 2;
                break;
        }

        /////////////////////////////
        // Setting... and waiting. //
        /////////////////////////////

        tappedSubmit = false;

        // Turns on the idle bumps of the machine while the player answers.
        objectShakePassive = true;

        floatIdleTimer = 0f;

        foreach (UILabel item in labelPlotPoint) {
            item.gameObject.SetActive(false);
        }

        foreach (GameObject item in groupPlotMixedFraction) {
            item.gameObject.SetActive(false);
        }

        // Removes the previous question's junk, which GameResult only made transparent.
        foreach (var item in listJunkSpawned) {
            Destroy(item.gameObject);
        }

        listJunkSpawned.Clear();

        // "4 1/2" splits into "4" and "1/2"; only the numerator is kept, since the denominator
        // comes from the difficulty level.
        string[] stringListPlotPointFirst = stringListPlotPoint[0].Split(' ');
        int intPlotPointFirstWhole = int.Parse(stringListPlotPointFirst[0]);
        int intPlotPointFirstNumerator = 0;

        if (stringListPlotPointFirst.Length > 1) {
            Debug.Log("stringListPlotPointFirst.Length: " + stringListPlotPointFirst.Length);
            string[] denominatorNumerator = stringListPlotPointFirst[1].Split('/');
            intPlotPointFirstNumerator = int.Parse(denominatorNumerator[0]);
        }

        // Builds five labels stepping by 1/denominator with carry into the whole part; with start
        // "4 1/4" and denominator 4 they read 4 1/4, 4 2/4, 4 3/4, 5, 5 1/4.
        for (int i = 0; i < 5; i++) {
            int intNumeratorTemp = intPlotPointFirstNumerator + i;
            int intWholeTemp = intPlotPointFirstWhole + intNumeratorTemp / denominator;
            intNumeratorTemp %= denominator;

            labelPlotPoint[i].text = intWholeTemp.ToString();

            // Fractional points show the stacked mixed-fraction group; whole points show the plain
            // label. The plain label's text is set either way and is later read by GameResult.
            if (intNumeratorTemp > 0) {
                labelPlotPoint[i].text += " " + intNumeratorTemp + "/" + denominator;
                labelMixedFractionWhole[i].text = intWholeTemp.ToString();
                labelMixedFractionNumerator[i].text = intNumeratorTemp.ToString();
                labelMixedFractionDenominator[i].text = denominator.ToString();
                groupPlotMixedFraction[i].SetActive(true);
            } else {
                labelPlotPoint[i].gameObject.SetActive(true);
            }

            // Answer-panel labels: A carries the full text for whole points, B with C and D
            // carries the whole part, numerator and denominator for fractional ones.
            if (GameSetting.IsAdaptiveLearningMode()) {
                labelAnswerDisplayA[i].text = labelPlotPoint[i].text;
                labelAnswerDisplayB[i].text = intWholeTemp.ToString();
                labelAnswerDisplayC[i].text = intNumeratorTemp.ToString();
                labelAnswerDisplayD[i].text = denominator.ToString();

                labelAnswerDisplayA[i].gameObject.SetActive(intNumeratorTemp <= 0);
                labelAnswerDisplayB[i].gameObject.SetActive(intNumeratorTemp > 0);
            }
        }

        // Length in units: the whole part plus numerator / denominator, so "4 1/2" with
        // denominator 2 and "4.5" both give 4.5.
        for (int i = 0; i < listObjectLength.Count; i++) {
            float measureValue = 0;

            string[] measureWholeNumerator = listObjectLength[i].Split(' ');

            measureValue += float.Parse(measureWholeNumerator[0]);

            if (measureWholeNumerator.Length > 1) {
                string[] measureDenominatorNumerator = measureWholeNumerator[1].Split('/');
                measureValue += 1f * float.Parse(measureDenominatorNumerator[0]) / denominator;
            }

            int spriteIndex = UnityEngine.Random.Range(0, listJunkMeasureSprite.Length);
            UI2DSprite spriteSpawned = Instantiate(prefabJunkMeasure);
            spriteSpawned.transform.parent = junkMeasureParent.transform;
            spriteSpawned.transform.localScale = Vector3.one;
            // Starts far above the row so the per-frame lerp in the loop below slides it in.
            spriteSpawned.transform.localPosition = junkSpawnPositionCenter + Vector3.up * 2000f;
            spriteSpawned.transform.localRotation = Quaternion.Euler(0, 0, randomRotation);
            spriteSpawned.GetComponent<UI2DSprite>().sprite2D = listJunkMeasureSprite[spriteIndex];
            spriteSpawned.GetComponent<UI2DSprite>().alpha = 1;

            int actualWidth = 0;
            int actualHeight = 0;

            // Height from length, width keeping the sprite's aspect: 4.5 units at 50 px per unit
            // gives 226 px tall, and a 40 x 100 sprite then gets round(40 * 226 / 100) = 90 px
            // wide.
            actualHeight = Mathf.RoundToInt(measureValue * pixelPerUnit) + 1;
            actualWidth = Mathf.RoundToInt(1f * spriteSpawned.GetComponent<UI2DSprite>().sprite2D.rect.width * actualHeight / spriteSpawned.GetComponent<UI2DSprite>().sprite2D.rect.height);

            Debug.Log(measureValue + " x " + pixelPerUnit);

            Debug.Log(actualHeight + " x " + actualWidth);

            spriteSpawned.GetComponent<UI2DSprite>().width = actualWidth;
            spriteSpawned.GetComponent<UI2DSprite>().height = actualHeight;

            listJunkSpawned.Add(spriteSpawned.GetComponent<UI2DSprite>());
        }

        // All pips start unlit, matching the zeroed counts.
        foreach (UI2DSprite item in objectPipDisplay1) {
            item.sprite2D = objectPipSpriteInactive;
        }

        foreach (UI2DSprite item in objectPipDisplay2) {
            item.sprite2D = objectPipSpriteInactive;
        }

        foreach (UI2DSprite item in objectPipDisplay3) {
            item.sprite2D = objectPipSpriteInactive;
        }

        foreach (UI2DSprite item in objectPipDisplay4) {
            item.sprite2D = objectPipSpriteInactive;
        }

        foreach (UI2DSprite item in objectPipDisplay5) {
            item.sprite2D = objectPipSpriteInactive;
        }

        // Shows the ruler button with its slide-in tween and puts the ruler back to its start
        // position, rotation and scale; its sprite stays transparent until EnableTool.
        objectRulerButtonIcon.SetActive(true);
        objectRulerButtonIcon.GetComponent<TweenPosition>().ResetToBeginning();
        objectRulerButtonIcon.GetComponent<TweenPosition>().PlayForward();
        objectRuler.gameObject.SetActive(true);
        spriteRuler.alpha = 0;
        objectRuler.transform.localPosition = objectRulerPositionInitial;
        objectRuler.transform.localRotation = Quaternion.Euler(0f, 0f, randomRotation + 90f);
        objectRuler.transform.localScale = Vector3.one * pixelPerUnit / 50f;

        // Knob drag state is cleared so old offsets do not step the new counts.
        foreach (var item in listAnswerKnob) {
            item.Reset();
        }

        // The cover fades in parallel; the half-second wait lets the scene appear before input
        // opens.
        StartCoroutine(ScreenCoverFadeOut());
        yield return new WaitForSeconds(0.5f);

        if (isTutorial) {
            GoToNextTutorialStep();
        }

        // Check timer and delay to pop hands for assistence.
        canChangeAnswer = true;

        // Tells the adaptive manager the question is now answerable.
        if (GameSetting.IsAdaptiveLearningMode()) {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Runs once per frame until a valid submit breaks out.
        while (true) {
            for (int i = 0; i < 5; i++) {
                // A drag past -1 steps the count down once and moves the draggable box right by
                // one switch distance, so each further step needs another full drag; past +1 does
                // the same upward.
                if (listAnswerKnob[i].currentAdjustment < -1) {
                    listAnswerKnob[i].draggableBox.transform.localPosition += Vector3.right * listAnswerKnob[i].dragRequirementToSwitch;

                    currentAnswer[i]--;

                    GetSoundManager().PlaySoundEffect(clipAnswerChange);
                    floatIdleTimer = 0f;
                }

                if (listAnswerKnob[i].currentAdjustment > 1) {
                    listAnswerKnob[i].draggableBox.transform.localPosition += Vector3.left * listAnswerKnob[i].dragRequirementToSwitch;

                    currentAnswer[i]++;

                    GetSoundManager().PlaySoundEffect(clipAnswerChange);
                    floatIdleTimer = 0f;
                }

                // Drag steps go through the same 0 to 3 clamp as AnswerChange before the pips are
                // redrawn.
                if (currentAnswer[i] < 0) {
                    currentAnswer[i] = 0;
                } else if (currentAnswer[i] > 3) {
                    currentAnswer[i] = 3;
                }

                ShowPips(i, currentAnswer[i]);
            }

            // The tap is consumed either way, but submission only happens when at least one count
            // is non-zero; an all-zero tap is ignored.
            if (tappedSubmit) {
                tappedSubmit = false;

                if (currentAnswer[0] != 0 ||
                    currentAnswer[1] != 0 ||
                    currentAnswer[2] != 0 ||
                    currentAnswer[3] != 0 ||
                    currentAnswer[4] != 0) break;
            }

            // Keeps the dragged ruler inside objectRulerPositionBound.
            Vector3 rulerPos = objectRuler.transform.localPosition;
            rulerPos.x = Mathf.Clamp(rulerPos.x, -objectRulerPositionBound.x, objectRulerPositionBound.x);
            rulerPos.y = Mathf.Clamp(rulerPos.y, -objectRulerPositionBound.y, objectRulerPositionBound.y);
            objectRuler.transform.localPosition = rulerPos;

            // Lays the junk out in a centred row and eases each item toward its slot; parent,
            // scale, rotation and alpha are reapplied every frame.
            for (int i = 0; i < listJunkSpawned.Count; i++) {
                Vector3 newPosition = junkSpawnPositionCenter + Vector3.right * ((-0.5f * listJunkSpawned.Count + 0.5f + i) * junkSpawnHorizontalMargin);
                listJunkSpawned[i].transform.parent = junkMeasureParent.transform;
                listJunkSpawned[i].transform.localScale = Vector3.one;
                listJunkSpawned[i].transform.localRotation = Quaternion.Euler(0, 0, randomRotation);
                listJunkSpawned[i].transform.localPosition = Vector3.Lerp(listJunkSpawned[i].transform.localPosition, newPosition, junkMoveLerpRate * Time.deltaTime);
                listJunkSpawned[i].GetComponent<UI2DSprite>().alpha = 1;
            }

            // The lever glows under the same condition that allows a submit.
            spriteLeverKnobGlow.gameObject.SetActive(currentAnswer[0] != 0 ||
                                                     currentAnswer[1] != 0 ||
                                                     currentAnswer[2] != 0 ||
                                                     currentAnswer[3] != 0 ||
                                                     currentAnswer[4] != 0);

            // Hints appear after 5 idle seconds at difficulty 1 and after 10 at any level; any
            // answer change or EnableTool resets the timer.
            if (objectPremotionHand.Length > 0) {
                floatIdleTimer += Time.deltaTime;
                foreach (var ob in objectPremotionHand) {
                    ob.SetActive((difficulty == 1 && floatIdleTimer > 5) || floatIdleTimer > 10);
                }
            }

            yield return null;
        }

        // Hints are hidden once the answer is submitted.
        if (objectPremotionHand.Length > 0) {
            foreach (var ob in objectPremotionHand) {
                ob.SetActive(false);
            }
        }

        // The lever plays in parallel with the rest of the submit steps.
        StartCoroutine(LeverAnimation());

        // Joins the counts with plain commas, e.g. "0,2,0,1,0", to compare with the option string
        // in GameResult.
        userAnswerInput = string.Empty;
        for (int i = 0; i < 5; i++) {
            if (i > 0) userAnswerInput += ",";
            userAnswerInput += currentAnswer[i];
        }

        Debug.Log("Player answer: " + userAnswerInput);

        // Hides the ruler, button icon and glow, and stops the idle bumps before the result plays.
        objectRulerButtonIcon.GetComponent<TweenPosition>().PlayReverse();
        spriteLeverKnobGlow.gameObject.SetActive(false);
        objectShakePassive = false;
        canChangeAnswer = true;
        objectRuler.gameObject.SetActive(false);

        SubmitAnswer();
    }

    IEnumerator GameResult(bool isTutorial = false) {
        yield return null;

        JsonAnswer userAnswer = new JsonAnswer();

        // Re-reads the current question; it has to be the same one the input loop used, since
        // labelPlotPoint and userAnswerInput come from it.
        ResponseQuestion_P308 _question = GetCurrentQuestion();
        // Options joined with commas and no spaces, e.g. "0,2,0,1,0"; the check below is an exact
        // string match.
        string correctAnswer = _question.answer_option_1 + "," + _question.answer_option_2 + "," + _question.answer_option_3 + "," + _question.answer_option_4 + "," + _question.answer_option_5;
        Debug.Log("Correct answer: " + correctAnswer);

        yield return new WaitForSeconds(0.5f);
        GetSoundManager().PlaySoundEffect(clipJunkDrop);

        {
            // For one second the junk eases toward junkEndPosition at half the loop's rate, then
            // turns transparent; it is destroyed at the next input loop.
            float t = 0;
            while (t < 1) {
                yield return null;
                for (int i = 0; i < listJunkSpawned.Count; i++) {
                    Vector3 newPosition = junkEndPosition;
                    listJunkSpawned[i].transform.localPosition = Vector3.Lerp(listJunkSpawned[i].transform.localPosition, newPosition, junkMoveLerpRate * Time.deltaTime * 0.5f);
                }

                t += Time.deltaTime;
            }
        }

        foreach (UI2DSprite item in listJunkSpawned) {
            item.alpha = 0;
        }

        // Each cycle moves the objects down, waits at least objectShakeOnSubmitIntensity, moves
        // them up and waits again; the duration is checked only between full cycles, so they
        // always end back at their start. At 60 fps, 0.04 s halves take 3 frames each, giving
        // about 6 cycles in 0.6 s.
        GetSoundManager().PlaySoundEffect(clipMachineShake);
        float shakeTime = 0;
        while (shakeTime < objectShakeOnSubmitDuration) {
            foreach (GameObject item in objectShakeOnSubmit) {
                item.transform.localPosition += Vector3.down * objectShakeOnSubmitStrength;
            }

            {
                float t = 0;
                while (t < objectShakeOnSubmitIntensity) {
                    shakeTime += Time.deltaTime;
                    yield return null;
                    t += Time.deltaTime;
                }
            }

            foreach (GameObject item in objectShakeOnSubmit) {
                item.transform.localPosition += Vector3.up * objectShakeOnSubmitStrength;
            }

            {
                float t = 0;
                while (t < objectShakeOnSubmitIntensity) {
                    shakeTime += Time.deltaTime;
                    yield return null;
                    t += Time.deltaTime;
                }
            }
        }

        {
            // One-second pause before the outcome is shown.
            float t = 0;
            while (t < 1) {
                yield return null;
                t += Time.deltaTime;
            }
        }

        bool isAnswerCorrect = userAnswerInput == correctAnswer;
        // Picked even on a wrong answer so the cleanup at the end can always deactivate it.
        int correctItem = UnityEngine.Random.Range(0, spriteResultCorrect.Length);

        // Shows one random part at the spawn point and lets it fall with decreasing speed until
        // the speed reaches zero.
        if (isAnswerCorrect) {
            GetSoundManager().PlaySoundEffect(clipProducePart);
            spriteResultCorrect[correctItem].SetActive(true);
            spriteResultCorrect[correctItem].transform.localPosition = spriteResultSpawnPos;

            spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
            spriteResultAttention.GetComponent<TweenScale>().PlayForward();
            spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
            spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();

            float speed = spriteResultDescendSpeedInitial;

            while (speed > 0) {
                spriteResultCorrect[correctItem].transform.localPosition += Vector3.down * speed * Time.deltaTime;
                yield return null;
                speed -= spriteResultDescendSpeedDecreaseRate * Time.deltaTime;
            }

            yield return new WaitForSeconds(0.2f);
        } else {
            // Shows the smoke sprites with their alpha and position tweens reset to the start,
            // then holds for two seconds.
            GetSoundManager().PlaySoundEffect(clipMachineBreak);

            foreach (UI2DSprite item in spriteFailSmoke) {
                item.gameObject.SetActive(true);
                item.GetComponent<TweenAlpha>().ResetToBeginning();
                item.GetComponent<TweenPosition>().ResetToBeginning();
            }

            yield return new WaitForSeconds(2f);
        }

        // Normal mode: outside the tutorial it builds a readable answer for the server such as "4
        // x0, 4 1/2 x2, 5 x0, 5 1/2 x1, 6 x0", from the plot label texts and the player's counts.
        if (GameSetting.IsNormalGameMode()) {
            if (isTutorial == false) {
                string[] stringUserAnswer = userAnswerInput.Split(',');

                userAnswer.question_id = _question.id;

                userAnswer.answer = string.Empty;

                for (int i = 0; i < 5; i++) {
                    if (i > 0) userAnswer.answer += ", ";
                    userAnswer.answer += labelPlotPoint[i].text + " x" + stringUserAnswer[i];
                }

                Debug.Log("Answer displayed online: " + userAnswer.answer);
            }

            if (isAnswerCorrect) {
                GetSoundManager().PlaySoundEffect(this.winningSoundClip);

                if (isTutorial == false) {
                    IncreaseUserCorrectCount();
                }

                userAnswer.correct = "1";
                ShowCorrect();
                // The score shown is the correct count times 1000.
                UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();
                yield return new WaitForSeconds(1f);
                StartCoroutine(ScreenCoverFadeIn());
                yield return new WaitForSeconds(1f);

                // In the tutorial the result panel stays until the next submit tap; the flag is
                // cleared first so an earlier tap cannot dismiss it.
                if (isTutorial == false) {
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                } else {
                    objectTutorialResult[0].SetActive(true);

                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit);

                    objectTutorialResult[0].SetActive(false);
                }
            } else {
                GetSoundManager().PlaySoundEffect(this.losingSoundClip);

                userAnswer.correct = "0";
                ShowWrong();
                yield return new WaitForSeconds(1f);
                StartCoroutine(ScreenCoverFadeIn());
                yield return new WaitForSeconds(1f);

                if (isTutorial == false) {
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                } else {
                    objectTutorialResult[1].SetActive(true);

                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit);

                    objectTutorialResult[1].SetActive(false);
                }
            }

            // The answer is stored only outside the tutorial.
            if (isTutorial == false) {
                AddUserAnswerIntoList(userAnswer);

                // In accuracy mode a wrong answer resets the count and ends the game; other game
                // types go on to the next question.
                if (isAnswerCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
                    ResetUserCorrectCount();
                    EndGame();
                } else {
                    NextQuestion();
                }
            } else {
                // A correct tutorial answer starts the real game; a wrong one restarts the
                // tutorial from its first step.
                if (isAnswerCorrect == true) {
                    StartGame();
                } else {
                    tutorialIndex = 0;
                    ProceedToGameTutorial();
                }
            }

        } else if (GameSetting.IsAdaptiveLearningMode()) {

            // Adaptive mode: the cover starts fading in at once, in parallel with the feedback
            // below.
            StartCoroutine(ScreenCoverFadeIn());

            if (isAnswerCorrect) {
                GetSoundManager().PlaySoundEffect(this.winningSoundClip);

                IncreaseUserCorrectCount();

                userAnswer.correct = "1";
                ShowCorrect();
            } else {
                GetSoundManager().PlaySoundEffect(this.losingSoundClip);

                userAnswer.correct = "0";
                ShowWrong();

                // After a wrong answer the panel shows the correct counts; the loop runs over the
                // first row's length and indexes the other four rows with the same j, so every row
                // needs at least that many pips.
                for (int j = 0; j < spriteAnswerDisplayPip1.Length; j++) {
                    if (j < int.Parse(_question.answer_option_1)) {
                        spriteAnswerDisplayPip1[j].sprite2D = objectPipSpriteActive;
                    } else {
                        spriteAnswerDisplayPip1[j].sprite2D = objectPipSpriteInactive;
                    }

                    if (j < int.Parse(_question.answer_option_2)) {
                        spriteAnswerDisplayPip2[j].sprite2D = objectPipSpriteActive;
                    } else {
                        spriteAnswerDisplayPip2[j].sprite2D = objectPipSpriteInactive;
                    }

                    if (j < int.Parse(_question.answer_option_3)) {
                        spriteAnswerDisplayPip3[j].sprite2D = objectPipSpriteActive;
                    } else {
                        spriteAnswerDisplayPip3[j].sprite2D = objectPipSpriteInactive;
                    }

                    if (j < int.Parse(_question.answer_option_4)) {
                        spriteAnswerDisplayPip4[j].sprite2D = objectPipSpriteActive;
                    } else {
                        spriteAnswerDisplayPip4[j].sprite2D = objectPipSpriteInactive;
                    }

                    if (j < int.Parse(_question.answer_option_5)) {
                        spriteAnswerDisplayPip5[j].sprite2D = objectPipSpriteActive;
                    } else {
                        spriteAnswerDisplayPip5[j].sprite2D = objectPipSpriteInactive;
                    }
                }

                yield return new WaitForSeconds(1.5f);
                panelAnswerDisplay.PlayCorrectPanelIn();
                yield return new WaitForSeconds(3f);
                panelAnswerDisplay.PlayCorrectPanelOut();
                yield return new WaitForSeconds(0.5f);
            }

            // Waits at least one frame, then until the adaptive feedback animation finishes.
            do {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());

            string[] stringUserAnswer = userAnswerInput.Split(',');

            userAnswer.question_id = _question.id;

            userAnswer.answer = string.Empty;

            for (int i = 0; i < 5; i++) {
                if (i > 0) userAnswer.answer += ", ";
                // Server answer text in the form "4 inch : 0 point, 4 1/2 inch : 2 point, ...".
                userAnswer.answer += labelPlotPoint[i].text + " inch : " + stringUserAnswer[i] + " point";
            }

            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        }

        // Clears both outcomes' visuals so the next result starts from hidden objects.
        spriteResultCorrect[correctItem].SetActive(false);
        foreach (UI2DSprite item in spriteFailSmoke) {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Pushes the lever handle down to the target scale and back, keeping the knob at the handle's
    /// top; the final lines snap both to exact rest values after frame-step overshoot.
    /// </summary>
    IEnumerator LeverAnimation() {
        yield return null;

        GetSoundManager().PlaySoundEffect(clipLeverActivate);

        {
            float t = 1f;
            while (t > spriteLeverSubmitAdjustTarget) {
                spriteLeverHandleSubmit.transform.localScale = new Vector3(1f, t, 1f);
                // The knob sits at the handle position plus its height times the current scale, so
                // it rides the top of the shrinking handle.
                spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * t;

                yield return null;
                t -= spriteLeverSubmitAdjustRate * Time.deltaTime;
            }
        }

        {
            float t = spriteLeverSubmitAdjustTarget;
            while (t < 1f) {
                spriteLeverHandleSubmit.transform.localScale = new Vector3(1f, t, 1f);
                spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * t;

                yield return null;
                t += spriteLeverSubmitAdjustRate * Time.deltaTime * 2f;
            }
        }

        spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height;
        spriteLeverHandleSubmit.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Runs for the scene's life; every objectShakePassiveBetweenBumps seconds, while answering is
    /// open, it bumps the objects down by half the submit strength and back after 1.2 times the
    /// intensity wait.
    /// </summary>
    IEnumerator ShakeObjectsPassively() {
        yield return null;

        while (true) {
            yield return new WaitForSeconds(objectShakePassiveBetweenBumps);

            if (objectShakePassive) {
                foreach (GameObject item in objectShakeOnSubmit) {
                    item.transform.localPosition += Vector3.down * 0.5f * objectShakeOnSubmitStrength;
                }

                yield return new WaitForSeconds(objectShakeOnSubmitIntensity * 1.2f);

                foreach (GameObject item in objectShakeOnSubmit) {
                    item.transform.localPosition += Vector3.up * 0.5f * objectShakeOnSubmitStrength;
                }
            }
        }
    }

    /// <summary>
    /// Called from outside this file; shows the ruler sprite, hides its button and counts as
    /// activity for the hint timer.
    /// </summary>
    public void EnableTool() {
        objectRulerButtonIcon.SetActive(false);
        spriteRuler.alpha = 1f;
        floatIdleTimer = 0f;
    }

    /// <summary>
    /// Lights the first value pips of the row for point 0 to 4; a point outside that range changes
    /// nothing, and a value of 2 on a three-pip row lights the first two.
    /// </summary>
    public void ShowPips(int point, int value) {
        switch (point) {
            case 0:
                for (int i = 0; i < objectPipDisplay1.Length; i++) {
                    if (i < value) {
                        objectPipDisplay1[i].sprite2D = objectPipSpriteActive;
                    } else {
                        objectPipDisplay1[i].sprite2D = objectPipSpriteInactive;
                    }
                }
                break;
            case 1:
                for (int i = 0; i < objectPipDisplay2.Length; i++) {
                    if (i < value) {
                        objectPipDisplay2[i].sprite2D = objectPipSpriteActive;
                    } else {
                        objectPipDisplay2[i].sprite2D = objectPipSpriteInactive;
                    }
                }
                break;
            case 2:
                for (int i = 0; i < objectPipDisplay3.Length; i++) {
                    if (i < value) {
                        objectPipDisplay3[i].sprite2D = objectPipSpriteActive;
                    } else {
                        objectPipDisplay3[i].sprite2D = objectPipSpriteInactive;
                    }
                }
                break;
            case 3:
                for (int i = 0; i < objectPipDisplay4.Length; i++) {
                    if (i < value) {
                        objectPipDisplay4[i].sprite2D = objectPipSpriteActive;
                    } else {
                        objectPipDisplay4[i].sprite2D = objectPipSpriteInactive;
                    }
                }
                break;
            case 4:
                for (int i = 0; i < objectPipDisplay5.Length; i++) {
                    if (i < value) {
                        objectPipDisplay5[i].sprite2D = objectPipSpriteActive;
                    } else {
                        objectPipDisplay5[i].sprite2D = objectPipSpriteInactive;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Turns the cover on and raises its alpha from 0 to 1 at spriteScreenCoverOpacityAdjustRate
    /// per second, then sets it to exactly 1.
    /// </summary>
    IEnumerator ScreenCoverFadeIn() {
        StopCoroutine(ScreenCoverFadeOut());

        yield return null;

        spriteScreenCover.gameObject.SetActive(true);

        // Only alpha changes; the cover's colour channels are kept.
        Color tc = spriteScreenCover.color;

        {
            float t = 0;
            while (t < 1) {
                tc.a = t;
                spriteScreenCover.color = tc;
                yield return null;
                t += spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
            }
        }

        tc.a = 1;
        spriteScreenCover.color = tc;
    }

    /// <summary>
    /// Lowers the cover alpha from 1 to 0 at the same rate, then deactivates the cover so it stops
    /// drawing.
    /// </summary>
    IEnumerator ScreenCoverFadeOut() {
        StopCoroutine(ScreenCoverFadeIn());

        yield return null;

        Color tc = spriteScreenCover.color;

        {
            float t = 1;
            while (t > 0) {
                tc.a = t;
                spriteScreenCover.color = tc;
                yield return null;
                t -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
            }
        }

        spriteScreenCover.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every tutorial panel and shows the one at tutorialIndex if it is in range; past the
    /// end none is shown. The index advances only during tutorial status and goes back to 0
    /// otherwise.
    /// </summary>
    public void GoToNextTutorialStep() {
        foreach (GameObject objectTutorialStepObject in tutorialStepObjectList) {
            objectTutorialStepObject.SetActive(false);
        }

        if (tutorialIndex < tutorialStepObjectList.Count) {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {
            tutorialIndex++;
        } else {
            tutorialIndex = 0;
        }
    }
}
