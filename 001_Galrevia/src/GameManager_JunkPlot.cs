/*
 * Runs a fraction-measuring minigame in which five plot points are shown and the player sets, for
 * each point, how many spawned junk pieces match that length. The question JSON is deserialized
 * into the nested response classes. Each round, GameLoopAnswerInput parses the plot point and junk
 * lengths from strings, spawns junk sprites sized to those lengths, and polls knob drags, buttons
 * and the submit flag every frame. Once a nonzero answer is submitted, it joins the five counters
 * into a comma string and calls SubmitAnswer. GameResult compares that string with the question's
 * five answer options, plays the drop, shake and result animations, and reports to the progress
 * bar. The input and result coroutines share currentAnswer, userAnswerInput, tappedSubmit,
 * canChangeAnswer, objectShakePassive and listJunkSpawned, while normal mode, adaptive learning
 * mode and the tutorial each take their own path for question lookup and reporting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This game mechanic : P267 : JunK Plot (Add and Subtract Fractions)
/// </summary>
public class GameManager_JunkPlot : GameManager_ZapZapMath
{
    /// <summary>
    /// Root object that Newtonsoft.Json fills from the question payload; its data holds both the
    /// flat list used in normal mode and the per-difficulty groups used in adaptive learning mode.
    /// </summary>
    public class JsonResponse_P267 : JsonResponse
    {
        public ResponseData_P267 data { get; set; }
    }

    public class ResponseData_P267 : ResponseData
    {
        /// <summary>
        /// Indexed directly by the current question index in normal mode, so it needs at least as
        /// many entries as the questions played.
        /// </summary>
        public List<ResponseQuestion_P267> questions { get; set; }

        /// <summary>
        /// Difficulty groups read in adaptive learning mode, both to count questions per difficulty
        /// and to fetch the list for the current difficulty.
        /// </summary>
        public List<ResponseData_P267_Question> all_questions { get; set; }
    }

    public class ResponseData_P267_Question
    {
        /// <summary>
        /// Parsed with int.Parse when counting, but matched as text in GetQuestions against the
        /// difficulty integer's ToString, so it must be written in plain decimal form: "02" would
        /// count as 2 yet never match "2".
        /// </summary>
        public string difficulty { get; set; }

        public List<ResponseQuestion_P267> questions { get; set; }
    }

    /// <summary>
    /// All fields are strings parsed while the round is played. The plot point must contain a '-'
    /// because its second part is read. Answer options are integer counts that are compared as text
    /// with the player's counters.
    /// </summary>
    public class ResponseQuestion_P267 : ResponseQuestion
    {
        // Fractional plot points of the junk to be measured
        public string plot_point;
        // The lengths of each junk measured
        public string question_object;
        // Answer options
        public string answer_option_1;
        public string answer_option_2;
        public string answer_option_3;
        public string answer_option_4;
        public string answer_option_5;
    }

    /// <summary>
    /// Filled by DeserializeObjectFromJson and read by GetQuestions, GetQuestionResponseData and
    /// GetCurrentQuestion; it stays null until deserialization has run.
    /// </summary>
    private JsonResponse_P267 questionData;

    // The junk prefab and sprites to be measured
    public UI2DSprite prefabJunkMeasure;
    public GameObject junkMeasureParent;
    /// <summary>
    /// One sprite is picked at random for each junk piece, so this array must not be empty.
    /// </summary>
    public Sprite[] listJunkMeasureSprite;

    // The ruler tool used to measure the junk
    public GameObject objectRulerButtonIcon;
    public UIWidget objectRuler;
    public UI2DSprite spriteRuler;
    /// <summary>
    /// Captured once in OnStart, before any round moves the ruler, and restored at the start of
    /// every round.
    /// </summary>
    private Vector3 objectRulerPositionInitial;

    // The text elements for the plot points
    public UILabel[] labelPlotPoint;
    /// <summary>
    /// Shown instead of the plain label for plot points that have a fractional part; these plot
    /// arrays are indexed 0 to 4, so each needs at least five entries.
    /// </summary>
    public GameObject[] groupPlotMixedFraction;
    public UILabel[] labelMixedFractionWhole;
    public UILabel[] labelMixedFractionNumerator;
    public UILabel[] labelMixedFractionDenominator;

    // The answer knobs used to control the answer
    public AnswerKnob_JunkRecycler[] listAnswerKnob;

    // The pip displays for the input start
    public UI2DSprite[] objectPipDisplay1;
    public UI2DSprite[] objectPipDisplay2;
    public UI2DSprite[] objectPipDisplay3;
    public UI2DSprite[] objectPipDisplay4;
    public UI2DSprite[] objectPipDisplay5;
    /// <summary>
    /// Live pip colors for the five input rows; ShowPips sets each pip to one of the two colors
    /// every frame during input.
    /// </summary>
    public Color colorPipActive;
    public Color colorPipInactive;
    /// <summary>
    /// Pip sprites for the answer popup in adaptive learning mode, swapped by sprite rather than by
    /// color.
    /// </summary>
    public Sprite objectPipSpriteActive;
    public Sprite objectPipSpriteInactive;

    // Different types of objects for jerking animation on input submit
    public UI2DSprite spriteLeverHandleSubmit;
    public UI2DSprite spriteLeverKnobSubmit;
    public UI2DSprite spriteLeverKnobGlow;
    public GameObject[] objectShakeOnSubmit;
    /// <summary>
    /// Gates ShakeObjectsPassively. It is true while a round waits for input and false after
    /// submit, so idle bumps do not mix with the submit shake in GameResult.
    /// </summary>
    private bool objectShakePassive;

    // The sprites showing the result of the game
    public GameObject[] spriteResultCorrect;
    /// <summary>
    /// Local start position of the reward item, which then slides down by the decelerating motion
    /// in GameResult.
    /// </summary>
    public Vector3 spriteResultSpawnPos;
    public UI2DSprite spriteResultAttention;
    public UI2DSprite[] spriteFailSmoke;

    // Sprite for canvas screen cover
    public UI2DSprite spriteScreenCover;

    // Objects used for tutorial result hints
    public GameObject[] objectTutorialResult;
    /// <summary>
    /// Advanced by GoToNextTutorialStep while the status is TUTORIAL and set back to 0 after a
    /// wrong tutorial answer, so the tutorial replays from its first step.
    /// </summary>
    private int tutorialIndex;

    // The content of the game :
    public AudioClip clipAnswerChange;
    public AudioClip clipLeverActivate;
    public AudioClip clipJunkDrop;
    public AudioClip clipMachineShake;
    public AudioClip clipProducePart;
    public AudioClip clipMachineBreak;

    public AudioClip clipResultRight;
    public AudioClip clipResultWrong;

    // Indicator when the player have not do anything
    public GameObject[] objectPremotionHand;
    /// <summary>
    /// Reset by every answer change and by EnableTool; it drives the hint hand, which appears after
    /// 5 seconds on difficulty 1 and after 10 seconds on other difficulties.
    /// </summary>
    private float floatIdleTimer;

    // The display for answer display in adaptive learning mode
    public CorrectAnswerDisplay panelAnswerDisplay;
    /// <summary>
    /// Adaptive-mode answer labels: A shows whole-number points, while B, C and D fill the whole,
    /// numerator and denominator of a mixed-fraction point.
    /// </summary>
    public UILabel[] labelAnswerDisplayA;
    public UILabel[] labelAnswerDisplayB;
    public UILabel[] labelAnswerDisplayC;
    public UILabel[] labelAnswerDisplayD;
    /// <summary>
    /// Five popup pip rows, one per plot point, filled from the answer options after a wrong
    /// answer. The fill loop is bounded by the first row's length, so the other rows need at least
    /// as many pips.
    /// </summary>
    public UI2DSprite[] spriteAnswerDisplayPip1;
    public UI2DSprite[] spriteAnswerDisplayPip2;
    public UI2DSprite[] spriteAnswerDisplayPip3;
    public UI2DSprite[] spriteAnswerDisplayPip4;
    public UI2DSprite[] spriteAnswerDisplayPip5;

    // For the local storage of the dummy value;
    private List<ResponseQuestion_P267> dummyQuestionList = new List<ResponseQuestion_P267>();
    // The scale of each object
    public float pixelPerUnit = 50f;

    /// <summary>
    /// Junk instances owned by this class; they are destroyed at the start of the next round, not
    /// when they are dropped.
    /// </summary>
    private List<UI2DSprite> listJunkSpawned = new List<UI2DSprite>();
    // The position of the object on level 1
    public Vector3 junkSpawnPositionCenter = Vector3.up * 250f;
    /// <summary>
    /// Spacing between junk pieces, which are centered around junkSpawnPositionCenter by their
    /// index.
    /// </summary>
    public float junkSpawnHorizontalMargin = 150f;
    /// <summary>
    /// Target that the junk lerps toward during the drop in GameResult.
    /// </summary>
    public Vector3 junkEndPosition = Vector3.down * 600f;
    /// <summary>
    /// Multiplied by Time.deltaTime, so the lerp covers a share of the remaining distance each
    /// frame, which gives an ease-out slide.
    /// </summary>
    public float junkMoveLerpRate = 16f;
    /// <summary>
    /// The ruler's local position is clamped each input frame to within ±450 horizontally and ±300
    /// vertically with these defaults.
    /// </summary>
    public Vector2 objectRulerPositionBound = new Vector2(450, 300f);

    // The parameters for the lever submit animation
    public float spriteLeverSubmitAdjustRate = 1f;
    /// <summary>
    /// The lever shrinks from scale 1 to this value at spriteLeverSubmitAdjustRate per second and
    /// grows back at twice that rate; with the defaults this is about 0.6 s down and 0.3 s up.
    /// </summary>
    public float spriteLeverSubmitAdjustTarget = 0.4f;

    // Parameters for the object shake animation
    public float objectShakeOnSubmitStrength = 10f;
    /// <summary>
    /// Minimum length in seconds of each half of a submit bump. Whole down-and-up cycles repeat
    /// until objectShakeOnSubmitDuration has passed, so the objects always end back at their start
    /// position.
    /// </summary>
    public float objectShakeOnSubmitIntensity = 0.04f;
    public float objectShakeOnSubmitDuration = 0.6f;
    /// <summary>
    /// Seconds between the half-strength idle bumps made by ShakeObjectsPassively.
    /// </summary>
    public float objectShakePassiveBetweenBumps = 1.3f;

    // Parameters for the light flashes
    public int flashesQuantity = 4;
    public float flashesDelayPeriod = 0.3f;

    // Parameters for the sprite item spawn animation
    public float spriteResultDescendSpeedInitial = 200f;
    /// <summary>
    /// The reward item starts at 200 units per second and slows by 150 each second, so the defaults
    /// move it for about 1.33 s over about 133 units.
    /// </summary>
    public float spriteResultDescendSpeedDecreaseRate = 150f;

    // Parameters for the screen cover animation
    public float spriteScreenCoverOpacityAdjustRate = 1.2f;

    // The parameter for the tutorial step object
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    // The user answer input
    private string userAnswerInput = string.Empty;
    /// <summary>
    /// One counter per plot point, kept within 0 to 3; index i matches plot point i and pip row i.
    /// </summary>
    private int[] currentAnswer = new int[5];

    // The indicator if the player tapped submit button
    private bool tappedSubmit;

    // The indicator if the answer can be changed
    private bool canChangeAnswer;

    // Override method for class GameManager_ZapZapMath

    /// <summary>
    /// Deserializes the object from json.
    /// </summary>
    /// <param name="jsonString">Json string.</param>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // In adaptive learning mode, the per-difficulty question counts are also registered, so
        // all_questions must be present in that mode.
        questionData = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_P267>(jsonString);

        // For adaptive learning mode, get the list of questions for all difficulty and group the questions accordingly
        if (GameSetting.IsAdaptiveLearningMode())
        {
			// If player play the game online, we need to setup the adpative learning manager with the question responded
			if (AdaptiveLearningManager.Instance.GetIsOnline())
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

            // Maps a difficulty number to the size of its question list. Dictionary.Add throws if
            // two groups carry the same difficulty, and int.Parse throws if a difficulty is not
            // numeric.
            Dictionary<int, int> totalQuestionList = new Dictionary<int, int>();
            for (int i = 0, j = questionData.data.all_questions.Count; i < j; i++)
            {
                totalQuestionList.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionList);
        }
    }

    /// <summary>
    /// Finds a difficulty group by exact text match with a linear scan; it returns null when no
    /// group matches.
    /// </summary>
    private List<ResponseQuestion_P267> GetQuestions(string difficulty)
    {
        for (int i = 0, j = questionData.data.all_questions.Count; i < j; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
                return questionData.data.all_questions[i].questions;
        }
        return null;
    }

    /// <summary>
    /// Gets the question response data.
    /// </summary>
    /// <returns>The question response data.</returns>
    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Gets the current question.
    /// </summary>
    /// <returns>The current question.</returns>
    /// <param name="isTutorial">Is tutorial.</param>
    protected ResponseQuestion_P267 GetCurrentQuestion(bool isTutorial = false)
    {
        // The built-in question below is returned whenever the status is TUTORIAL, and also when
        // neither the normal nor the adaptive branch returns a question. The question is chosen
        // from the game status, not from the isTutorial argument.
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    // In adaptive mode the manager chooses both the difficulty and the index
                    // within that difficulty's list, so the list for that difficulty must exist
                    // and be long enough.
                    int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P267> questionList = GetQuestions(difficultyLevel.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questionList[questionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Built-in tutorial question. On a difficulty that gives denominator 1, the labels read 1
        // to 5 and the lengths 1, 1, 3 give counts "2,0,1,0,0", which matches these options.
        return new ResponseQuestion_P267
        {
            id = "0",
            difficulty = "1",
            plot_point = "1-5",
            question_object = "1,1,3",
            answer_option_1 = "2",
            answer_option_2 = "0",
            answer_option_3 = "1",
            answer_option_4 = "0",
            answer_option_5 = "0"
        };
    }

    /// <summary>
	/// Raises the start event.
	/// </summary>
    protected override void OnStart()
    {
        // The cover starts opaque so that the first round's ScreenCoverFadeOut reveals the freshly
        // set-up board.
        spriteScreenCover.gameObject.SetActive(true);

        objectRulerButtonIcon.SetActive(false);
        objectRuler.gameObject.SetActive(false);

        for (int i = 0; i < labelPlotPoint.Length; i++)
        {
            labelPlotPoint[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < groupPlotMixedFraction.Length; i++)
        {
            groupPlotMixedFraction[i].gameObject.SetActive(false);
        }

        objectRulerPositionInitial = objectRuler.transform.localPosition;

        // The ruler stays invisible until EnableTool makes its sprite opaque.
        spriteRuler.alpha = 0f;

        spriteLeverKnobGlow.gameObject.SetActive(false);

        if (objectPremotionHand.Length > 0)
        {
            for (int i = 0; i < objectPremotionHand.Length; i++)
                objectPremotionHand[i].SetActive(false);
        }

        if (VoiceOverAssetBundleManager.Instance != null)
            VoiceOverAssetBundleManager.Instance.Initialize();

        // Runs for the life of this object; it bumps the objects only while objectShakePassive is
        // true.
        StartCoroutine(ShakeObjectsPassively());
    }

    /// <summary>
    /// Sets up game.
    /// </summary>
    protected override void SetUpGame()
    {
        // In adaptive learning mode, we need to proceed to playing game after the question is initialized, and also after the question is being replayed 
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // In adaptive mode, each question the manager initializes or replays starts a new
            // GameLoopAnswerInput round.
            AdaptiveLearningManager.Instance.onQuestionInitialized = ProceedToPlayingGame;
            AdaptiveLearningManager.Instance.onQuestionReplayed = ProceedToPlayingGame;
        }
    }

    /// <summary>
    /// Raises the json data deserialized event.
    /// </summary>
    protected override void OnJsonDataDeserialized()
    {
        // Background music starts as soon as the question data is ready.
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    /// <summary>
    /// Raises the game started event.
    /// </summary>
    protected override void OnGameStarted()
    {
        // Starts the first normal round; later rounds are started by RunNextQuestionAnimation or
        // ProceedToPlayingGame.
        StartCoroutine(GameLoopAnswerInput(false));
    }

    /// <summary>
    /// Raises the game ended event.
    /// </summary>
    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Initializes the question.
    /// </summary>
    protected override void InitializeQuestion()
    {

    }

    /// <summary>
    /// Proceeds to game tutorial.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        // Tutorial round: the loop shows the next tutorial step after setup, and the answer is
        // judged by GameResult(true).
        StartCoroutine(GameLoopAnswerInput(true));
    }

    /// <summary>
    /// Proceeds to playing game.
    /// </summary>
    protected override void ProceedToPlayingGame()
    {
        StartCoroutine(GameLoopAnswerInput(false));
    }

    /// <summary>
    /// Raises the answer submitted event.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {

    }

    /// <summary>
    /// Runs the submitting answer.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        // GameResult reads userAnswerInput, which GameLoopAnswerInput sets just before it calls
        // SubmitAnswer.
        StartCoroutine(GameResult());
    }

    /// <summary>
    /// Runs the submitting answer for tutorial.
    /// </summary>
    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(GameResult(true));
    }

    /// <summary>
    /// Runs the next question animation.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        // Each new question rebuilds the whole board in a fresh GameLoopAnswerInput.
        StartCoroutine(GameLoopAnswerInput(false));
    }

    /// <summary>
    /// Generates the dummy questions.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
    }

    /// <summary>
    /// Ons the button click to submit the current answer by lever
    /// </summary>
    public void TapButtonSubmit()
    {
        // Polled by the input loop as the submit signal, and by the tutorial result waits in
        // GameResult as a tap-to-continue signal.
        tappedSubmit = true;
    }

    /// <summary>
    /// The answer changing callback with the range knob
    /// </summary>
    public void TapButtonAnswerChange1Up()
    {
        // The ten tap handlers form up and down pairs for knobs 0 to 4.
        AnswerChange(0, 1);
    }

    public void TapButtonAnswerChange1Dn()
    {
        AnswerChange(0, -1);
    }

    public void TapButtonAnswerChange2Up()
    {
        AnswerChange(1, 1);
    }

    public void TapButtonAnswerChange2Dn()
    {
        AnswerChange(1, -1);
    }

    public void TapButtonAnswerChange3Up()
    {
        AnswerChange(2, 1);
    }

    public void TapButtonAnswerChange3Dn()
    {
        AnswerChange(2, -1);
    }

    public void TapButtonAnswerChange4Up()
    {
        AnswerChange(3, 1);
    }

    public void TapButtonAnswerChange4Dn()
    {
        AnswerChange(3, -1);
    }

    public void TapButtonAnswerChange5Up()
    {
        AnswerChange(4, 1);
    }

    public void TapButtonAnswerChange5Dn()
    {
        AnswerChange(4, -1);
    }

    // The method to change the answer in low level or high level
    private void AnswerChange(int knob, int change)
    {
        // Taps are ignored until a round has finished setting up and again after submit, because
        // canChangeAnswer is false in both periods.
        if (!canChangeAnswer || knob >= currentAnswer.Length || knob < 0)
            return;

        floatIdleTimer = 0f;
        GetSoundManager().PlaySoundEffect(clipAnswerChange);
        // Clamped to 0 to 3, so 3 + 1 stays 3; the click sound still plays. The pips are redrawn
        // by the input loop on its next frame, not here.
        currentAnswer[knob] += change;
        if (currentAnswer[knob] < 0)
            currentAnswer[knob] = 0;
        if (currentAnswer[knob] > 3)
            currentAnswer[knob] = 3;
    }

    // The Game loop of the game
    private IEnumerator GameLoopAnswerInput(bool isTutorial = false)
    {
        // Waiting one frame lets the caller finish before the board is rebuilt.
        yield return null;

        ResponseQuestion_P267 _question = GetCurrentQuestion(isTutorial);

        // Counters restart at zero every round, so the lever glow stays off until the player sets
        // a count.
        for (int i = 0; i < currentAnswer.Length; i++)
        {
            currentAnswer[i] = 0;
        }

        List<string> listObjectLength = new List<string>();
        // Eg: _question.question_object = 1 1/4,1,2 3/4
        string[] questionObject = _question.question_object.Split(',');
        // Each comma-separated entry is one junk piece, such as "1 1/4", "1" and "2 3/4".
        foreach (string s in questionObject)
        {
            listObjectLength.Add(s);
        }
        foreach (string s in listObjectLength)
        {
            s.TrimEnd(' ');
            s.TrimStart(' ');
        }

        // One shared tilt from -20 to 0 degrees is used for all junk, and the ruler gets the same
        // tilt plus 90 degrees so it lies along them.
        float randomRotation = UnityEngine.Random.Range(-20f, 0f);

        // Eg: _question.plot_point = 1 1/2-5
        string[] stringListPlotPoint = _question.plot_point.Split('-');
        // The plot point text must contain a '-', because both parts are read here; only the first
        // part is used to build the labels.
        stringListPlotPoint[0].TrimEnd(' ');
        stringListPlotPoint[0].TrimStart(' ');
        stringListPlotPoint[1].TrimEnd(' ');
        stringListPlotPoint[1].TrimStart(' ');

        // The generate number for different challenge
        int denominator = 1;

        // The difficulty being played, adaptive or normal
        int difficulty = GetPlayingDifficultyLevel();
        // Difficulties 2 and 4 use halves, 3 and 5 use quarters, and all others use whole units.
        // Numerators in the plot point and junk lengths are read over this denominator, and the
        // written denominators are not used: "1 3/4" is 1.75 on difficulty 3 but 2.5 on difficulty
        // 2.
        switch (difficulty)
        {
            default:
                break;

            case 2:
            case 4:
                denominator = 2;
                break;

            case 3:
            case 5:
                denominator = 4;
                break;
        }

        // Clears any tap left from the previous round and turns idle bumps back on.
        tappedSubmit = false;
        objectShakePassive = true;

        floatIdleTimer = 0f;
        for (int i = 0; i < labelPlotPoint.Length; i++)
        {
            labelPlotPoint[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < groupPlotMixedFraction.Length; i++)
        {
            groupPlotMixedFraction[i].gameObject.SetActive(false);
        }
        // The adaptive answer labels are hidden until the plot loop below shows the right kind for
        // each point.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            for (int i = 0; i < labelAnswerDisplayA.Length; i++)
            {
                labelAnswerDisplayA[i].gameObject.SetActive(false);
            }
            for (int i = 0; i < labelAnswerDisplayB.Length; i++)
            {
                labelAnswerDisplayB[i].gameObject.SetActive(false);
            }
        }
        // Removes the previous round's junk before new pieces are spawned.
        foreach (UI2DSprite iterator in listJunkSpawned)
        {
            Destroy(iterator.gameObject);
        }
        listJunkSpawned.Clear();
        // Here we setup the first plot point of the object
        string[] stringListPlotPointFirst = stringListPlotPoint[0].Split(' ');
        // "1 1/2" splits into whole 1 and numerator 1; only the text before '/' is read, and
        // int.Parse throws if the whole part is not an integer.
        int intPlotPointFirstWhole = int.Parse(stringListPlotPointFirst[0]);
        int intPlotPointFirstNumerator = 0;
        if (stringListPlotPointFirst.Length > 1)
        {
            Debug.Log("stringListPlotPointFirst.Length: " + stringListPlotPointFirst.Length);
            // Eg: stringListPlotPoint= 11/4
            string[] s = stringListPlotPointFirst[1].Split('/');
            intPlotPointFirstNumerator = int.Parse(s[0]);
        }
        // Builds five consecutive points spaced 1/denominator apart. For a first point of "1 1/2"
        // over 2, the numerators 1 to 5 give 1 1/2, 2, 2 1/2, 3 and 3 1/2, carrying each full
        // denominator into the whole part.
        for (int i = 0; i < 5; i++)
        {
            int intPlotPointInputNumerator = intPlotPointFirstNumerator + i;
            int intPlotPointWhole = intPlotPointFirstWhole + intPlotPointInputNumerator / denominator;
            intPlotPointInputNumerator = intPlotPointInputNumerator % denominator;
            labelPlotPoint[i].text = intPlotPointWhole.ToString();
            // Mixed points show the stacked fraction group while their plain label stays hidden,
            // but that label still holds the full text, which GameResult uses in the answer
            // report.
            if (intPlotPointInputNumerator > 0)
            {
                // It is mixed fraction
                labelPlotPoint[i].text += " " + intPlotPointInputNumerator + "/" + denominator;
                labelMixedFractionWhole[i].text = intPlotPointWhole.ToString();
                labelMixedFractionNumerator[i].text = intPlotPointInputNumerator.ToString();
                labelMixedFractionDenominator[i].text = denominator.ToString();
                groupPlotMixedFraction[i].SetActive(true);
            }
            else
            {
                labelPlotPoint[i].gameObject.SetActive(true);
            }
            // For adaptive learning mode
            if (GameSetting.IsAdaptiveLearningMode())
            {
                // Whole points show the plain A label, and mixed points show the B group with its
                // C and D parts.
                labelAnswerDisplayA[i].text = labelPlotPoint[i].text;
                labelAnswerDisplayB[i].text = intPlotPointWhole.ToString();
                labelAnswerDisplayC[i].text = intPlotPointInputNumerator.ToString();
                labelAnswerDisplayD[i].text = denominator.ToString();
                labelAnswerDisplayA[i].gameObject.SetActive(intPlotPointInputNumerator <= 0);
                labelAnswerDisplayB[i].gameObject.SetActive(intPlotPointInputNumerator > 0);
            }
        }

        // Here we configured the number of objects in the game
        for (int i = 0; i < listObjectLength.Count; i++)
        {
            // The length is the whole part plus numerator over the round's denominator; for
            // example, "2 3/4" at denominator 4 gives 2.75.
            float floatJunk = 0f;
            string[] stringListJunk = listObjectLength[i].Split(' ');
            floatJunk += float.Parse(stringListJunk[0]);
            if (stringListJunk.Length > 1)
            {
                string[] numeratorDenominator = stringListJunk[1].Split('/');
                floatJunk += 1f * float.Parse(numeratorDenominator[0]) / denominator;
            }

            int randomSpriteIndex = UnityEngine.Random.Range(0, listJunkMeasureSprite.Length);
            UI2DSprite iterator = Instantiate(prefabJunkMeasure);
            iterator.transform.parent = junkMeasureParent.transform;
            iterator.transform.localScale = Vector3.one;
            // Placed 2000 units above the center so that the per-frame lerp in the input loop
            // slides it down into its slot.
            iterator.transform.localPosition = junkSpawnPositionCenter + Vector3.up * 2000f;
            iterator.transform.localRotation = Quaternion.Euler(0f, 0f, randomRotation);
            iterator.sprite2D = listJunkMeasureSprite[randomSpriteIndex];

            int spriteWidth = 0;
            int spriteHeight = 0;
            // Height is the length times pixelPerUnit plus 10, so 2.75 × 50 = 137.5 rounds to 138
            // and gives 148. Width keeps the sprite's aspect, so a 100×200 sprite becomes 74 wide.
            spriteHeight = Mathf.RoundToInt(floatJunk * pixelPerUnit) + 10;
            spriteWidth = Mathf.RoundToInt(1f * iterator.sprite2D.rect.width * spriteHeight / iterator.sprite2D.rect.height);

            Debug.Log(floatJunk + " x " + pixelPerUnit);
            Debug.Log(spriteHeight + " x " + spriteWidth);
            iterator.width = spriteWidth;
            iterator.height = spriteHeight;

            listJunkSpawned.Add(iterator);
        }

        // Reset the pips
        foreach (UI2DSprite pip in objectPipDisplay1)
        {
            // All five pip rows start the round unlit, matching the zeroed counters.
            pip.color = colorPipInactive;
        }
        foreach (UI2DSprite pip in objectPipDisplay2)
        {
            pip.color = colorPipInactive;
        }
        foreach (UI2DSprite pip in objectPipDisplay3)
        {
            pip.color = colorPipInactive;
        }
        foreach (UI2DSprite pip in objectPipDisplay4)
        {
            pip.color = colorPipInactive;
        }
        foreach (UI2DSprite pip in objectPipDisplay5)
        {
            pip.color = colorPipInactive;
        }

        // The ruler button slides back in, and the ruler is reset to its start pose but stays
        // transparent until EnableTool.
        objectRulerButtonIcon.SetActive(true);
        objectRulerButtonIcon.GetComponent<TweenPosition>().ResetToBeginning();
        objectRulerButtonIcon.GetComponent<TweenPosition>().PlayForward();
        objectRuler.gameObject.SetActive(true);
        spriteRuler.alpha = 0f;
        objectRuler.transform.localPosition = objectRulerPositionInitial;
        objectRuler.transform.localRotation = Quaternion.Euler(0f, 0f, randomRotation + 90f);
        // The ruler scales with pixelPerUnit alongside the junk; at the default of 50 its scale is
        // 1.
        objectRuler.transform.localScale = Vector3.one * (pixelPerUnit / 50);
        foreach (AnswerKnob_JunkRecycler iterator in listAnswerKnob)
        {
            // Knob drag state from the previous round is cleared so that no leftover offset counts
            // as a step.
            iterator.Reset();
        }

        // Reveals the board while the half-second wait below keeps input locked.
        StartCoroutine(ScreenCoverFadeOut());

        yield return new WaitForSeconds(0.5f);

        // In the tutorial, the next step's hint appears once the board is visible.
        if (isTutorial)
            GoToNextTutorialStep();

        canChangeAnswer = true;
        if (GameSetting.IsAdaptiveLearningMode())
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();

        while (true)
        {
            // A drag past -1 or +1 counts as one step down or up, and the drag box is pushed back
            // by one step's distance so that each threshold crossing counts once. At most one step
            // per knob is taken each frame.
            for (int i = 0; i < 5; i++)
            {
				// Configure each knob for each digit
                if (listAnswerKnob[i].currentAdjustment < -1f)
                {
                    listAnswerKnob[i].draggableBox.transform.localPosition += Vector3.right * listAnswerKnob[i].dragRequirementToSwitch;
                    currentAnswer[i]--;
                    floatIdleTimer = 0f;
                    GetSoundManager().PlaySoundEffect(clipAnswerChange);
                }
                if (listAnswerKnob[i].currentAdjustment > 1f)
                {
                    listAnswerKnob[i].draggableBox.transform.localPosition += Vector3.left * listAnswerKnob[i].dragRequirementToSwitch;
                    currentAnswer[i]++;
                    floatIdleTimer = 0f;
                    GetSoundManager().PlaySoundEffect(clipAnswerChange);
                }
                // The clamp here also covers counters changed through AnswerChange.
                currentAnswer[i] = Mathf.Clamp(currentAnswer[i], 0, 3);
                ShowPips(i, currentAnswer[i]);
            }
            if (tappedSubmit)
            {
                // The flag is cleared on every check, so a submit with all counters at zero is
                // dropped and needs a fresh tap.
                tappedSubmit = false;
                if (currentAnswer[0] != 0 || currentAnswer[1] != 0 || currentAnswer[2] != 0 || currentAnswer[3] != 0 || currentAnswer[4] != 0)
                {
                    break;
                }
            }

            Vector3 rulerPos = objectRuler.transform.localPosition;
            // Keeps the dragged ruler inside the play area.
            rulerPos.x = Mathf.Clamp(rulerPos.x, -objectRulerPositionBound.x, objectRulerPositionBound.x);
            rulerPos.y = Mathf.Clamp(rulerPos.y, -objectRulerPositionBound.y, objectRulerPositionBound.y);
            objectRuler.transform.localPosition = rulerPos;

            for (int j = 0; j < listJunkSpawned.Count; j++)
            {
                // The slots are centered on index: three pieces with a margin of 150 sit at -150,
                // 0 and 150, and two pieces sit at -75 and 75.
                Vector3 junkPos = junkSpawnPositionCenter + Vector3.right * ((-0.5f * listJunkSpawned.Count + 0.5f + j) * junkSpawnHorizontalMargin);
                listJunkSpawned[j].transform.localPosition = Vector3.Lerp(listJunkSpawned[j].transform.localPosition, junkPos, junkMoveLerpRate * Time.deltaTime);
            }

            // The glowing lever shows that the current answer can be submitted.
            spriteLeverKnobGlow.gameObject.SetActive(currentAnswer[0] != 0 || currentAnswer[1] != 0 || currentAnswer[2] != 0 || currentAnswer[3] != 0 || currentAnswer[4] != 0);
            if (objectPremotionHand.Length > 0)
            {
                // Idle time only advances when hint hands exist, and any answer change resets it.
                floatIdleTimer += Time.deltaTime;
                foreach (GameObject iterator in objectPremotionHand)
                {
                    iterator.SetActive((difficulty == 1 && floatIdleTimer > 5) || floatIdleTimer > 10);
                }
            }
            yield return null;
        }

        if (objectPremotionHand.Length > 0)
        {
            foreach (GameObject iterator in objectPremotionHand)
            {
                iterator.SetActive(false);
            }
        }

        // The lever animation runs alongside the rest of the submit steps.
        StartCoroutine(LeverAnimation());

        userAnswerInput = string.Empty;
        // Produces text such as "2,0,1,0,0", the same format GameResult builds from the answer
        // options, so the two can be compared as strings.
        for (int i = 0; i < 5; i++)
        {
            if (i > 0)
                userAnswerInput += ",";
            userAnswerInput += currentAnswer[i];
        }
        Debug.Log("Player answer: " + userAnswerInput);

        objectRulerButtonIcon.GetComponent<TweenPosition>().PlayReverse();
        spriteLeverKnobGlow.gameObject.SetActive(false);
        // Input is locked and the ruler hidden before the answer is handed on.
        objectShakePassive = false;
        canChangeAnswer = false;
        objectRuler.gameObject.SetActive(false);
        SubmitAnswer();
    }

    // The game result calculate and display
    private IEnumerator GameResult(bool isTutorial = false)
    {
        yield return null;

        JsonAnswer userAnswer = new JsonAnswer();
        ResponseQuestion_P267 _question = GetCurrentQuestion(isTutorial);
        // The comparison is an exact text match, so each option must be a bare integer; " 2" would
        // not equal "2".
        string correctAnswer = "" + _question.answer_option_1 + "," + _question.answer_option_2 + "," + _question.answer_option_3 + "," + _question.answer_option_4 + "," + _question.answer_option_5;
        Debug.Log("Correct answer: " + correctAnswer);
        yield return new WaitForSeconds(0.5f);
        GetSoundManager().PlaySoundEffect(clipJunkDrop);

        // For about one second the junk eases toward junkEndPosition at half the normal rate.
        for (float timer = 0f; timer < 1f; timer += Time.deltaTime)
        {
            yield return null;
            for (int i = 0; i < listJunkSpawned.Count; i++)
            {
                Vector3 junkPos = junkEndPosition;
                listJunkSpawned[i].transform.localPosition = Vector3.Lerp(listJunkSpawned[i].transform.localPosition, junkPos, junkMoveLerpRate * Time.deltaTime * 0.5f);
            }
        }

        // The junk is only hidden here; the next round destroys it.
        foreach (UI2DSprite iterator in listJunkSpawned)
        {
            iterator.alpha = 0f;
        }

        GetSoundManager().PlaySoundEffect(clipMachineShake);
        float shakeTime = 0f;
        // Each pass moves the objects down and then back up, and shakeTime is checked only between
        // whole passes.
        while (shakeTime < objectShakeOnSubmitDuration)
        {
            foreach (GameObject iterator in objectShakeOnSubmit)
            {
                iterator.transform.localPosition += Vector3.down * objectShakeOnSubmitStrength;
            }
            for (float timer = 0f; timer < objectShakeOnSubmitIntensity; timer += Time.deltaTime)
            {
                shakeTime += Time.deltaTime;
                yield return null;
            }
            foreach (GameObject iterator in objectShakeOnSubmit)
            {
                iterator.transform.localPosition += Vector3.up * objectShakeOnSubmitStrength;
            }
            for (float timer = 0f; timer < objectShakeOnSubmitIntensity; timer += Time.deltaTime)
            {
                shakeTime += Time.deltaTime;
                yield return null;
            }
        }

        for (float timer = 0f; timer < 1f; timer += Time.deltaTime)
        {
            yield return null;
        }
        bool isAnswerCorrect = (userAnswerInput == correctAnswer);
        // Picked even for a wrong answer, because the cleanup at the end deactivates this entry in
        // both cases.
        int correctItem = UnityEngine.Random.Range(0, spriteResultCorrect.Length);
        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(clipProducePart);
            spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
            spriteResultAttention.GetComponent<TweenScale>().PlayForward();
            spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
            spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();
            spriteResultCorrect[correctItem].SetActive(true);
            spriteResultCorrect[correctItem].transform.localPosition = spriteResultSpawnPos;
            // The reward slides down and stops once its speed reaches zero.
            for (float speed = spriteResultDescendSpeedInitial; speed > 0f; speed -= spriteResultDescendSpeedDecreaseRate * Time.deltaTime)
            {
                spriteResultCorrect[correctItem].transform.localPosition += Vector3.down * speed * Time.deltaTime;
                yield return null;
            }
            yield return new WaitForSeconds(0.2f);
        }
        else
        {
            GetSoundManager().PlaySoundEffect(clipMachineBreak);
            for (int i = 0; i < spriteFailSmoke.Length; i++)
            {
                // Resetting the tweens replays the smoke from its start each time.
                spriteFailSmoke[i].gameObject.SetActive(true);
                spriteFailSmoke[i].GetComponent<TweenAlpha>().ResetToBeginning();
                spriteFailSmoke[i].GetComponent<TweenPosition>().ResetToBeginning();
            }
            yield return new WaitForSeconds(2f);
        }

        if (GameSetting.IsNormalGameMode())
        {
            if (!isTutorial)
            {
                // Builds report text such as "1 1/2 x2, 2 x0"; the labels must still hold this
                // round's plot points.
                string[] answerInfo = userAnswerInput.Split(',');

                userAnswer.question_id = _question.id;
                userAnswer.answer = string.Empty;
                for (int i = 0; i < 5; i++)
                {
                    if (i > 0)
                        userAnswer.answer += ", ";
                    userAnswer.answer += labelPlotPoint[i].text + " x" + answerInfo[i];
                }
                Debug.Log("Answer displayed online: " + userAnswer.answer);
            }

            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip);
                if (!isTutorial)
                    IncreaseUserCorrectCount();
                userAnswer.correct = "1";

                ShowCorrect();
                // The shown score is 1000 per correct answer.
                UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();

                yield return new WaitForSeconds(1f);

                // The cover fades in before the next round, and that round's ScreenCoverFadeOut
                // reveals the new board.
                StartCoroutine(ScreenCoverFadeIn());

                yield return new WaitForSeconds(1f);

                if (!isTutorial)
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                else
                {
                    // In the tutorial, a hint stays on screen until the submit lever is tapped
                    // again.
                    objectTutorialResult[0].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit);
                    objectTutorialResult[0].SetActive(false);
                }
            }
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip);
                userAnswer.correct = "0";

                ShowWrong();

                yield return new WaitForSeconds(1f);

                StartCoroutine(ScreenCoverFadeIn());

                yield return new WaitForSeconds(1f);

                if (!isTutorial)
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                else
                {
                    objectTutorialResult[1].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit);
                    objectTutorialResult[1].SetActive(false);
                }
            }

            if (!isTutorial)
            {
                // Every non-tutorial answer is recorded, whether right or wrong.
                AddUserAnswerIntoList(userAnswer);

                // If player played a game which minigame result is wrong and the game type is accuracy mode, player will back to main menu.
                if ((!isAnswerCorrect) && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    // In accuracy mode the first wrong answer resets the count and ends the game.
                    ResetUserCorrectCount();

                    EndGame();
                }
                else
                {
                    // Continue to next question
                    NextQuestion();
                }
            }
            else
            {
                // If player is in tutorial mode and the answer correct then start the game, else proceed to tutorial game.
                if (isAnswerCorrect)
                    StartGame();
                else
                {
                    // A wrong tutorial answer restarts the tutorial from its first step.
                    tutorialIndex = 0;
                    ProceedToGameTutorial();
                }
            }
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Cover the screen first
            StartCoroutine(ScreenCoverFadeIn());
            // In adaptive mode the cover fades in at the same time as the feedback below.
            if (isAnswerCorrect)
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

                // Display the popup
                for (int i = 0; i < spriteAnswerDisplayPip1.Length; i++)
                {
                    // Row k lights its first option_k pips, so an option of "2" lights pips 0 and
                    // 1; int.Parse throws if an option is not numeric.
                    if (i < int.Parse(_question.answer_option_1))
                        spriteAnswerDisplayPip1[i].sprite2D = objectPipSpriteActive;
                    else
                        spriteAnswerDisplayPip1[i].sprite2D = objectPipSpriteInactive;

                    if (i < int.Parse(_question.answer_option_2))
                        spriteAnswerDisplayPip2[i].sprite2D = objectPipSpriteActive;
                    else
                        spriteAnswerDisplayPip2[i].sprite2D = objectPipSpriteInactive;

                    if (i < int.Parse(_question.answer_option_3))
                        spriteAnswerDisplayPip3[i].sprite2D = objectPipSpriteActive;
                    else
                        spriteAnswerDisplayPip3[i].sprite2D = objectPipSpriteInactive;

                    if (i < int.Parse(_question.answer_option_4))
                        spriteAnswerDisplayPip4[i].sprite2D = objectPipSpriteActive;
                    else
                        spriteAnswerDisplayPip4[i].sprite2D = objectPipSpriteInactive;

                    if (i < int.Parse(_question.answer_option_5))
                        spriteAnswerDisplayPip5[i].sprite2D = objectPipSpriteActive;
                    else
                        spriteAnswerDisplayPip5[i].sprite2D = objectPipSpriteInactive;
                }

                // The correct-answer panel appears after a short pause and stays for 3 seconds.
                yield return new WaitForSeconds(1.5f);

                panelAnswerDisplay.PlayCorrectPanelIn();
                yield return new WaitForSeconds(3f);
                panelAnswerDisplay.PlayCorrectPanelOut();

                yield return new WaitForSeconds(0.5f);
            }

            // For adaptive learning, we need to wait until voice over is finished before do any question checking!
            do
            {
                // Waits at least one frame, then until the manager's feedback animation finishes,
                // before the result is reported.
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());


            string[] answerInfo = userAnswerInput.Split(',');

            userAnswer.question_id = _question.id;
            userAnswer.answer = string.Empty;
            for (int i = 0; i < 5; i++)
            {
                if (i > 0)
                    userAnswer.answer += ", ";
                // The adaptive report reads like "1 1/2 inch : 2 point" for each plot point.
                userAnswer.answer += labelPlotPoint[i].text + " inch : " + answerInfo[i] + " point";
            }

            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        }

        // Hides the reward item and smoke, so the next result starts from a clean state.
        spriteResultCorrect[correctItem].SetActive(false);
        for (int i = 0; i < spriteFailSmoke.Length; i++)
        {
            spriteFailSmoke[i].gameObject.SetActive(false);
        }

        yield break;
    }

    // The level animation on submitting the answer
    private IEnumerator LeverAnimation()
    {
        // The knob rides the top of the handle: its position is the handle's position plus the
        // handle height times the current scale.
        yield return null;

        GetSoundManager().PlaySoundEffect(clipLeverActivate);
        for (float j = 1f; j > spriteLeverSubmitAdjustTarget; j -= spriteLeverSubmitAdjustRate * Time.deltaTime)
        {
            spriteLeverHandleSubmit.transform.localScale = new Vector3(1f, j, 1f);
            spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * j;
            yield return null;
        }
        for (float j = spriteLeverSubmitAdjustTarget; j < 1f; j += spriteLeverSubmitAdjustRate * Time.deltaTime * 2f)
        {
            spriteLeverHandleSubmit.transform.localScale = new Vector3(1f, j, 1f);
            spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * j;
            yield return null;
        }
        // Snaps both parts to their rest pose, because the last loop step can stop short of scale
        // 1.
        spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height;
        spriteLeverHandleSubmit.transform.localScale = Vector3.one;
    }

    // The objects part are shaking by time to time
    private IEnumerator ShakeObjectsPassively()
    {
        // Never ends. Each bump uses half the submit strength and lasts 1.2 times the submit
        // interval, and it is skipped while objectShakePassive is false.
        yield return null;
        while (true)
        {
            yield return new WaitForSeconds(objectShakePassiveBetweenBumps);
            if (objectShakePassive)
            {
                foreach (GameObject iterator in objectShakeOnSubmit)
                {
                    iterator.transform.localPosition += Vector3.down * 0.5f * objectShakeOnSubmitStrength;
                }
                yield return new WaitForSeconds(objectShakeOnSubmitIntensity * 1.2f);
                foreach (GameObject iterator in objectShakeOnSubmit)
                {
                    iterator.transform.localPosition += Vector3.up * 0.5f * objectShakeOnSubmitStrength;
                }
            }
        }
    }

	// The transition of the screen cover
    private IEnumerator ScreenCoverFadeIn()
    {
        // Raises the cover alpha from 0 to 1 at 1.2 per second, which takes about 0.83 s, and then
        // sets it to exactly 1.
        StopCoroutine(ScreenCoverFadeOut());
        yield return null;
        spriteScreenCover.gameObject.SetActive(true);
        Color tc = spriteScreenCover.color;
        for (float j = 0f; j < 1f; j += spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tc.a = j;
            spriteScreenCover.color = tc;
            yield return null;
        }
        tc.a = 1f;
        spriteScreenCover.color = tc;
    }

    private IEnumerator ScreenCoverFadeOut()
    {
        // Lowers the alpha from 1 regardless of its current value, and deactivates the cover once
        // it is clear.
        StopCoroutine(ScreenCoverFadeIn());
        yield return null;
        Color tc = spriteScreenCover.color;
        for (float j = 1f; j > 0f; j -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tc.a = j;
            spriteScreenCover.color = tc;
            yield return null;
        }
        spriteScreenCover.gameObject.SetActive(false);
    }

    /// <summary>
    /// Enable the ruler
    /// </summary>
    public void EnableTool()
    {
        // Called when the ruler button is used: the button hides, the ruler becomes visible and
        // the idle hint timer restarts.
        objectRulerButtonIcon.SetActive(false);
        spriteRuler.alpha = 1f;
        floatIdleTimer = 0f;
    }

    /// <summary>
    /// Show which pips is active and which is not
    /// </summary>
    public void ShowPips(int point, int value)
    {
        // Point 0 to 4 selects a row, and any other value changes nothing. The first value pips
        // turn active, so a value of 2 on a three-pip row gives active, active, inactive.
        switch (point)
        {
            case 0:
                for (int i = 0; i < objectPipDisplay1.Length; i++)
                {
                    if (i < value)
                        objectPipDisplay1[i].color = colorPipActive;
                    else
                        objectPipDisplay1[i].color = colorPipInactive;
                }
                break;

            case 1:
                for (int i = 0; i < objectPipDisplay2.Length; i++)
                {
                    if (i < value)
                        objectPipDisplay2[i].color = colorPipActive;
                    else
                        objectPipDisplay2[i].color = colorPipInactive;
                }
                break;

            case 2:
                for (int i = 0; i < objectPipDisplay3.Length; i++)
                {
                    if (i < value)
                        objectPipDisplay3[i].color = colorPipActive;
                    else
                        objectPipDisplay3[i].color = colorPipInactive;
                }
                break;

            case 3:
                for (int i = 0; i < objectPipDisplay4.Length; i++)
                {
                    if (i < value)
                        objectPipDisplay4[i].color = colorPipActive;
                    else
                        objectPipDisplay4[i].color = colorPipInactive;
                }
                break;

            case 4:
                for (int i = 0; i < objectPipDisplay5.Length; i++)
                {
                    if (i < value)
                        objectPipDisplay5[i].color = colorPipActive;
                    else
                        objectPipDisplay5[i].color = colorPipInactive;
                }
                break;
        }
    }

    public void GoToNextTutorialStep()
    {
        // Hides every step hint first, so at most one step is visible; an index past the end of
        // the list shows none.
        foreach (GameObject o in tutorialStepObjectList)
        {
            o.SetActive(false);
        }
        if (tutorialIndex < tutorialStepObjectList.Count)
        {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }
        // The index advances while the tutorial is running and returns to 0 otherwise.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            tutorialIndex++;
        }
        else
        {
            tutorialIndex = 0;
        }
    }
}
