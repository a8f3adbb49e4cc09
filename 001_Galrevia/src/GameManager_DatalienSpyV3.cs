/*
 * Runs one question round of a game in which the player's character must get past three objects of
 * different heights, using question data read from JSON. DeserializeObjectFromJson fills
 * questionData, and GetCurrentQuestion picks a question from it according to the game mode or the
 * tutorial. GameLoopAnswerInput then runs the input phases. In the first phase the player taps the
 * object of the right rank. In the second, from difficulty 2 up, the player swaps objects into
 * order. The loop ends by calling SubmitAnswer. GameResult, started from the RunSubmittingAnswer
 * overrides, animates the character's jumps, judges the result and reports it. The coroutines
 * coordinate through shared fields: the tap flags set by the public Tap methods, isIncorrect,
 * currentDirection, the order of listObjectHeights, and characterFinishMove, which the movement
 * coroutines clear and set.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager_DatalienSpyV3 : GameManager_ZapZapMath
{
    // Pseudo-Class-3 Json Data Structures
    public class JsonResponse_P213 : GameManager_ZapZapMath.JsonResponse
    {
        public ResponseData_P213 data { get; set; }
    }
    /// <summary>
    /// Holds the questions in two shapes: a flat list that normal mode indexes by the base class's
    /// current question index, and per-difficulty groups that adaptive learning mode reads.
    /// </summary>
    public class ResponseData_P213 : GameManager_ZapZapMath.ResponseData
    {
        public List<ResponseQuestion_P213> questions { get; set; }
        /// <summary>
        /// One entry per difficulty; DeserializeObjectFromJson counts each group's questions for
        /// AdaptiveLearningManager, and GetQuestions looks a group up by its difficulty string.
        /// </summary>
        public List<ResponseData_P213_Question> all_questions { get; set; }
    }
    /// <summary>
    /// Groups the questions of one difficulty level as delivered in all_questions.
    /// </summary>
    public class ResponseData_P213_Question
    {
        /// <summary>
        /// Kept as a string and matched exactly against int.ToString() in GetQuestions, so a value
        /// such as "01" would not match level 1.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P213> questions { get; set; }
    }
    public class ResponseQuestion_P213 : GameManager_ZapZapMath.ResponseQuestion
    {
        /// <summary>
        /// Localization key for the first prompt, the one shown while the player picks a single
        /// object; it is also shown on the adaptive answer panel.
        /// </summary>
        public string question_1 { get; set; }
        /// <summary>
        /// Localization key for the ordering prompt, shown from difficulty 2 upward once the first
        /// phase is passed.
        /// </summary>
        public string question_2 { get; set; }
        /// <summary>
        /// Index into listObjectHeightsSpriteShapes and its symbol list. Up to difficulty 3 it is
        /// one number used for all objects; above that it is a comma list read per slot, so "2,0,1"
        /// gives slot 0 sprite 2, slot 1 sprite 0 and slot 2 sprite 1.
        /// </summary>
        public string question_shapes { get; set; }
        
        /// <summary>
        /// Comma-separated 1-based ranks accepted in the first phase, compared against objectHeight
        /// + 1 of the tapped object. At difficulty 1 the values "1" and "3" also pick the ascending
        /// or descending direction.
        /// </summary>
        public string answer_option_1 { get; set; }
        /// <summary>
        /// Picks the direction at every difficulty other than 1: "1" means ascend and "0" means
        /// descend.
        /// </summary>
        public string answer_option_2 { get; set; }
    }

    /// <summary>
    /// Set only by DeserializeObjectFromJson. Every lookup in GetQuestions, GetQuestionResponseData
    /// and the non-dummy paths of GetCurrentQuestion reads it, so deserialization must happen
    /// first.
    /// </summary>
    private JsonResponse_P213 questionData;

    /// <summary>
    /// Index 0 is the prompt object for the ascending direction and index 1 the one for descending;
    /// GameLoopAnswerInput activates one of them, and HighlightQuestion pulses all of them.
    /// </summary>
    public GameObject[] objectLabelCurrentQuestion;
    /// <summary>
    /// Every label receives the same localized prompt text, first question_1 and then question_2.
    /// </summary>
    public UILabel[] labelCurrentQuestion;
    public GameObject objectSubmitButton;

    /// <summary>
    /// Driven both through its animator's "state" integer in ChangeCharacterSprite and by direct
    /// localPosition writes in MoveSpy and FallingSpy.
    /// </summary>
    public Animator spritePlayerCharacter;

    /// <summary>
    /// Start positions are where the character is placed when a round begins. Initial positions are
    /// where it walks to after the first phase, and every jump waypoint in GameResult is an offset
    /// from them.
    /// </summary>
    public Vector3 characterAscendStartPos;
    public Vector3 characterAscendInitialPos;
    public Vector3 characterDescendStartPos;
    public Vector3 characterDescendInitialPos;

    /// <summary>
    /// Slot i sits at objectHeightsFirstPosition + i * objectHeightsOtherPositionOffset; with an
    /// offset of (200, 0, 0), slot 2 lands 400 units to the right of slot 0.
    /// </summary>
    public Vector3 objectHeightsFirstPosition;
    public Vector3 objectHeightsOtherPositionOffset;

    /// <summary>
    /// Both sprite lists are indexed by the numbers in question_shapes and must be at least as long
    /// as the largest index used.
    /// </summary>
    public List<Sprite> listObjectHeightsSpriteShapes;
    public List<Sprite> listObjectHeightsSpriteShapesSymbol;

    /// <summary>
    /// Shown, raised and faded whenever the player fails; both GameResult and FallingSpy afterwards
    /// drop each mark back to a local y of -250.
    /// </summary>
    public List<UI2DSprite> listGuardExclamationMark;

    /// <summary>
    /// A full-screen cover. It is left active by SetUpGame so that ScreenCoverFadeOut can reveal
    /// each round, and ScreenCoverFadeIn hides the scene again before the next one.
    /// </summary>
    public UI2DSprite spriteScreenCover;

    /// <summary>
    /// Index 0 is shown after a correct tutorial answer and index 1 after a wrong one; each stays
    /// up until TapButtonSubmit sets tappedSubmit.
    /// </summary>
    public GameObject[] objectTutorialResult;
    /// <summary>
    /// Position in tutorialStepObjectList for GoToNextTutorialStep; GameResult resets it to 0 when
    /// a tutorial answer is wrong.
    /// </summary>
    private int tutorialIndex;

    public UnityEngine.AudioClip clipChoiceRight;
    public UnityEngine.AudioClip clipCharacterJump;
    public UnityEngine.AudioClip clipCharacterHitObject;
    public UnityEngine.AudioClip clipCharacterFall;
    public UnityEngine.AudioClip clipCharacterLand;
    public UnityEngine.AudioClip clipGuardGrunt;
    public UnityEngine.AudioClip clipGuardLaugh;

    /// <summary>
    /// Hint hands shown after the player has been idle; every phase and OnStart turn them off
    /// again.
    /// </summary>
    public GameObject[] objectPremotionHand;
    /// <summary>
    /// Seconds since the last tap in the current phase; any registered tap sets it back to zero.
    /// </summary>
    private float floatIdleTimer;

    /// <summary>
    /// Used only in adaptive learning mode after a wrong answer, to show the correctly ordered
    /// objects.
    /// </summary>
    public CorrectAnswerDisplay panelAnswerDisplay;
    public UILabel labelAnswerDisplay;
    /// <summary>
    /// Display copies of the three objects. Their sprites follow the current question, and in the
    /// ordering phase they are sorted in place to the correct order, which also swaps their
    /// positions.
    /// </summary>
    public List<ObjectHeight_DatalienSpy> listAnswerDisplayObject;
    /// <summary>
    /// One marker per display slot, switched on for each rank listed in answer_option_1.
    /// </summary>
    public GameObject[] objectAnswerDisplayCorrect;

    // Variables
    private List<ResponseQuestion_P213> dummyQuestionList = new List<ResponseQuestion_P213>();
    /// <summary>
    /// Growth per second of the prompt scale in HighlightQuestion; each of its four phases lasts
    /// labelCurrentQuestionScaleChangePeriod seconds.
    /// </summary>
    public float labelCurrentQuestionScaleChangeRate = 1.0f;
    public float labelCurrentQuestionScaleChangePeriod = 0.4f;

    public float spritePlayerCharacterScale = 0.8f;
    /// <summary>
    /// Units per second in MoveSpy, before that coroutine's customMultiplier is applied.
    /// </summary>
    public float characterMoveSpeed = 300.0f;
    /// <summary>
    /// Shared completion flag for MoveSpy and FallingSpy. Callers start one of these and poll this
    /// flag until it is true, so only one character movement should be running at a time.
    /// </summary>
    private bool characterFinishMove = true;
    /// <summary>
    /// Downward units per second while FallingSpy drops the character to y = -530.
    /// </summary>
    public float characterFallSpeed = 300.0f;

    /// <summary>
    /// Pause in seconds after each landing or failure before the next step of GameResult runs.
    /// </summary>
    public float characterPauseBetweenJumps = 0.15f;

    /// <summary>
    /// List order is slot order: slot i is drawn at the i-th position. The order is reshuffled at
    /// the start of each round, changed by the swaps in the ordering phase, and then walked in
    /// order by GameResult.
    /// </summary>
    public List<ObjectHeight_DatalienSpy> listObjectHeights = new List<ObjectHeight_DatalienSpy>();
    /// <summary>
    /// Fraction-per-second factor for Vector3.Lerp as objects glide into their slots; GameResult
    /// uses half of it for its automatic reordering.
    /// </summary>
    public float objectHeightLerpRate = 8.0f;

    /// <summary>
    /// The three highlight lists and the particle list are indexed by slot (0 to 2), not by object,
    /// so they stay put when objects are swapped.
    /// </summary>
    public List<UI2DSprite> listObjectHeightsHighlightSelect = new List<UI2DSprite>();
    public List<UI2DSprite> listObjectHeightsHighlightSelected = new List<UI2DSprite>();
    public List<UI2DSprite> listObjectHeightsHighlightSelectable = new List<UI2DSprite>();
    /// <summary>
    /// Optional; each entry is played only when the list is long enough to contain that slot.
    /// </summary>
    public List<ParticleSystem> listObjectHeightsHighlightParticleSystem = new List<ParticleSystem>();
    /// <summary>
    /// Lerp factor for highlight alphas; at 16 per second, about a quarter of the remaining gap
    /// closes each frame at 60 frames per second.
    /// </summary>
    public float objectHeightsHighlightColorLerpRate = 16.0f;
    /// <summary>
    /// Units per second that the exclamation marks rise while their opacity falls by
    /// guardExclamationMarkOpacityDecreaseRate per second; at 0.8 the fade lasts 1.25 seconds.
    /// </summary>
    public float guardExclamationMarkRiseSpeed = 100.0f;
    public float guardExclamationMarkOpacityDecreaseRate = 0.8f;

    /// <summary>
    /// MoveGuardsLeft slides every object left at objectHeightsExitMoveSpeed for this many seconds,
    /// so 300 × 2 moves them 600 units.
    /// </summary>
    public float objectHeightsExitTimeAmount = 2.0f;
    public float objectHeightsExitMoveSpeed = 300.0f;

    /// <summary>
    /// Opacity change per second for the screen cover; at 1.2 a full fade takes about 0.83 seconds.
    /// </summary>
    public float spriteScreenCoverOpacityAdjustRate = 1.2f;

    /// <summary>
    /// GameLoopAnswerInput toggles entries 0, 1 and 3 directly, so the list needs at least four
    /// entries when the tutorial runs.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    /// <summary>
    /// Set at the start of each round from the question's answer options. If no case matches, it
    /// keeps the previous round's value.
    /// </summary>
    private Direction currentDirection;

    /// <summary>
    /// Set by the public Tap methods and consumed by the next frame of GameLoopAnswerInput; several
    /// taps on the same slot within one frame count once.
    /// </summary>
    private bool tappedSubmit;
    private bool tappedHeight1;
    private bool tappedHeight2;
    private bool tappedHeight3;

    /// <summary>
    /// Written by the first phase and read by the rest of GameLoopAnswerInput and by GameResult,
    /// which uses it to choose between the success paths and the wrong-pick path.
    /// </summary>
    private bool isIncorrect;

    /// <summary>
    /// Stored at the end of GameLoopAnswerInput. In normal mode GameResult puts it into the
    /// recorded answer in place of the order string.
    /// </summary>
    private string userAnswerInput = string.Empty;

    /// <summary>
    /// Deserializes the whole response into questionData. In adaptive learning mode it also tells
    /// AdaptiveLearningManager how many questions each difficulty holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P213>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // The online setup is skipped when offline, but the per-difficulty counts below are
            // still registered in both cases.
            if (AdaptiveLearningManager.Instance.GetIsOnline())
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, this.totalGameTime);

            // Maps parsed difficulty to question count; for example, groups "1" with 5 questions
            // and "2" with 4 give {1: 5, 2: 4}.
            int questionListCount = questionData.data.all_questions.Count;
            Dictionary<int, int> dictDifficultyQuestionAmount = new Dictionary<int, int>();
            for (int listIndex = 0; listIndex < questionListCount; ++listIndex)
            {
                // int.Parse throws on a non-numeric difficulty, and Dictionary.Add throws if two
                // groups share the same difficulty number.
                dictDifficultyQuestionAmount.Add(int.Parse(questionData.data.all_questions[listIndex].difficulty), questionData.data.all_questions[listIndex].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(dictDifficultyQuestionAmount);
        }
    }

    /// <summary>
    /// Linear search over the groups for an exact string match on difficulty; it returns the first
    /// matching group's list, or null when none matches.
    /// </summary>
    private List<ResponseQuestion_P213> GetQuestions(string difficulty)
    {
        int questionListCount = questionData.data.all_questions.Count;
        for (int listIndex = 0; listIndex < questionListCount; ++listIndex)
        {
            if (questionData.data.all_questions[listIndex].difficulty == difficulty)
            {
                return questionData.data.all_questions[listIndex].questions;
            }
        }
        return null;
    }

    /// <summary>
    /// Exposes the parsed data to the base class; the value is set only after
    /// DeserializeObjectFromJson has run.
    /// </summary>
    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Chooses the question for the current round. Outside the tutorial it uses the dummy list, the
    /// flat list in normal mode, or the adaptive manager's difficulty and index. In the tutorial,
    /// and in any other mode, it falls through to a freshly built tutorial question.
    /// </summary>
    protected ResponseQuestion_P213 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            // Read from JSON object data
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    // Indexed by the base class's running question counter, so the flat list must
                    // hold at least as many questions as the game asks.
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    // The adaptive manager picks both the difficulty group and the position inside
                    // it; GetQuestions turns the number into the group key, for example 3 into
                    // "3".
                    int currentQuestionDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P213> currentQuestionList = GetQuestions(currentQuestionDifficulty.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return currentQuestionList[currentQuestionIndex];
                }
            }
            // Create own dummy data
            else
            {
                // Reads the list filled by GenerateDummyQuestions.
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Builds the built-in tutorial question; a new object is created on each call.
        int difficulty = 1;
        // TryParse writes 0 to difficulty when the stored preference is missing or not a number,
        // so the starting value of 1 survives only a successful parse.
        int.TryParse(PlayerPrefs.GetString("playerSelectedDiff"), out difficulty);

        ResponseQuestion_P213 _dummyQuestion = new ResponseQuestion_P213();
        _dummyQuestion.id = "0";
        _dummyQuestion.difficulty = difficulty.ToString();
        _dummyQuestion.question_1 = "Identify the Shortest Object";
        _dummyQuestion.question_2 = "Arrange the Objects by Ascending Order";
        // The shape format follows the rule in GameLoopAnswerInput: a single index up to
        // difficulty 3 and one index per slot above it.
        if (difficulty < 4)
            _dummyQuestion.question_shapes = "0";
        else
            _dummyQuestion.question_shapes = "0,0,0";

        // Both options equal to "1" make the tutorial ascend and accept only the rank-1 object in
        // the first phase.
        _dummyQuestion.answer_option_1 = "1";
        _dummyQuestion.answer_option_2 = "1";
        return _dummyQuestion;
    }

    /// <summary>
    /// Hides the hint hands before any round starts and loads voice-over assets only when that
    /// manager is present.
    /// </summary>
    protected override void OnStart()
    {
        if (objectPremotionHand.Length > 0)
        {
            foreach (GameObject gameObject in objectPremotionHand)
                gameObject.SetActive(false);
        }

        // Load voice over asset bundle
        if (VoiceOverAssetBundleManager.Instance != null)
            VoiceOverAssetBundleManager.Instance.Initialize();
    }

    /// <summary>
    /// Prepares the scene before play: it registers the adaptive callbacks, hides the submit
    /// button, prompts and marks, clears the labels, and makes every highlight fully transparent.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // In adaptive learning mode, rounds after the first are started by these callbacks
            // rather than by NextQuestion, because GameResult does not call NextQuestion in that
            // mode.
            AdaptiveLearningManager.Instance.onQuestionInitialized = this.ProceedToPlayingGame;
            AdaptiveLearningManager.Instance.onQuestionReplayed = this.ProceedToPlayingGame;
        }

        objectSubmitButton.SetActive(false);
        // The cover starts opaque and active; ScreenCoverFadeOut, started at the beginning of each
        // round, uncovers the scene.
        spriteScreenCover.gameObject.SetActive(true);

        foreach (GameObject gameObject in objectLabelCurrentQuestion)
            gameObject.SetActive(false);

        foreach (UI2DSprite gameObject in listGuardExclamationMark)
            gameObject.gameObject.SetActive(false);

        foreach (UILabel label in labelCurrentQuestion)
            label.text = string.Empty;

        // Only alpha is changed so the highlights keep their tint; later phases fade the alpha
        // back in.
        foreach (UI2DSprite sprite in listObjectHeightsHighlightSelectable)
        {
            Color tc = sprite.color;
            tc.a = 0;
            sprite.color = tc;
        }

        foreach (UI2DSprite sprite in listObjectHeightsHighlightSelected)
        {
            Color tc = sprite.color;
            tc.a = 0;
            sprite.color = tc;
        }

        foreach (UI2DSprite sprite in listObjectHeightsHighlightSelect)
        {
            Color tc = sprite.color;
            tc.a = 0;
            sprite.color = tc;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    /// <summary>
    /// Starts the first round; later rounds come through RunNextQuestionAnimation or the adaptive
    /// callbacks.
    /// </summary>
    protected override void OnGameStarted()
    {
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Nothing to do here: GameLoopAnswerInput sets up each question itself when it starts.
    /// </summary>
    protected override void InitializeQuestion()
    {

    }

    /// <summary>
    /// Runs the input loop in tutorial mode, in which wrong picks in the first phase are ignored
    /// and a wrong order blocks submission.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        StartCoroutine(GameLoopAnswerInput(true));
    }

    protected override void ProceedToPlayingGame()
    {
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnAnswerSubmitted()
    {

    }

    /// <summary>
    /// Both submit variants play the result sequence; the tutorial flag changes only scoring and
    /// what happens after the result.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(GameResult());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(GameResult(true));
    }

    /// <summary>
    /// Starts the next round's input loop directly.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        StartCoroutine(GameLoopAnswerInput());
    }

    /// <summary>
    /// Fills dummyQuestionList with five questions, with ids "0" to "4", at difficulty 1. Only id,
    /// difficulty, question and answer are set, so the shape and option fields stay null.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        // Update question list
        for (int i = 0; i < 5; ++i)
        {
            ResponseQuestion_P213 _dummyQuestion = new ResponseQuestion_P213();
            _dummyQuestion.id = i.ToString();
            _dummyQuestion.difficulty = "1";
            _dummyQuestion.question = "Solve this equation!";
            _dummyQuestion.answer = "1";
            dummyQuestionList.Add(_dummyQuestion);
            Debug.Log((i + 1).ToString() + ": " + _dummyQuestion.question + " | " + _dummyQuestion.answer);
        }
    }

    /// <summary>
    /// UI entry points; each only raises a flag that the running coroutine reads on its next frame.
    /// </summary>
    public void TapButtonSubmit()
    {
        tappedSubmit = true;
    }

    public void TapOnHeight1()
    {
        tappedHeight1 = true;
    }

    public void TapOnHeight2()
    {
        tappedHeight2 = true;
    }

    public void TapOnHeight3()
    {
        tappedHeight3 = true;
    }

    /// <summary>
    /// Ascend means the objects must be used from lowest to highest rank (0, 1, 2), and Descend
    /// from highest to lowest (2, 1, 0).
    /// </summary>
    public enum Direction
    {
        Ascend,
        Descend,
    }

    /// <summary>
    /// Plays one round of input. It sets the direction and prompt, shuffles and skins the objects,
    /// and fades the cover out. It then runs the single-pick phase (skipped at difficulty 2), walks
    /// the character to its jump-off point, and runs the ordering phase (from difficulty 2, only if
    /// the pick was right). Finally it resets the visuals and calls SubmitAnswer.
    /// </summary>
    private IEnumerator GameLoopAnswerInput(bool isTutorial = false)
    {
        // Load question data
        ResponseQuestion_P213 _question = GetCurrentQuestion();
        int difficulty = 0;
        // The base class's playing level, not the question's difficulty field, decides which
        // phases run.
        difficulty = GetPlayingDifficultyLevel();

        string inputAnswer = string.Empty;

        this.floatIdleTimer = 0.0f;

        foreach (GameObject gameObject in objectLabelCurrentQuestion)
            gameObject.SetActive(false);

        // At difficulty 1 the direction comes from answer_option_1, so asking for the rank-3
        // object makes the character descend. Any other value leaves the position and direction
        // untouched.
        if (difficulty == 1)
        {
            switch (_question.answer_option_1)
            {
                case "3":
                    objectLabelCurrentQuestion[1].SetActive(true);
                    spritePlayerCharacter.transform.localPosition = characterDescendStartPos;
                    currentDirection = Direction.Descend;
                    break;
                case "1":
                    objectLabelCurrentQuestion[0].SetActive(true);
                    spritePlayerCharacter.transform.localPosition = characterAscendStartPos;
                    currentDirection = Direction.Ascend;
                    break;
            }
        }
        else
        {
            // The same direction setup as above, but driven by answer_option_2.
            switch (_question.answer_option_2)
            {
                case "0":
                    objectLabelCurrentQuestion[1].SetActive(true);
                    spritePlayerCharacter.transform.localPosition = characterDescendStartPos;
                    currentDirection = Direction.Descend;
                    break;
                case "1":
                    objectLabelCurrentQuestion[0].SetActive(true);
                    spritePlayerCharacter.transform.localPosition = characterAscendStartPos;
                    currentDirection = Direction.Ascend;
                    break;
            }
        }

        // Shuffle level height order
        List<ObjectHeight_DatalienSpy> tempHeightList = new List<ObjectHeight_DatalienSpy>();
        int itemCount = listObjectHeights.Count;
        for (int i = 0; i < itemCount; i++)
            tempHeightList.Add(listObjectHeights[i]);
        listObjectHeights.Clear();

        // Draws uniformly without replacement from the copied list, so each of the six orders of
        // three objects is equally likely.
        for (int i = 0; i < itemCount; i++)
        {
            int rand = Random.Range(0, tempHeightList.Count);
            listObjectHeights.Add(tempHeightList[rand]);
            tempHeightList.RemoveAt(rand);
        }

        // Shuffle questions and change sprite/height position
        for (int i = 0; i < listObjectHeights.Count; i++)
        {
            // At difficulty 3 or below every slot gets the same sprite; above that slot i reads
            // the i-th entry of the comma list.
            int spriteIndex = 0;
            if (difficulty <= 3)
                spriteIndex = int.Parse(_question.question_shapes);
            else
            {
                string[] tempQuestionShapeList = _question.question_shapes.Split(',');
                spriteIndex = int.Parse(tempQuestionShapeList[i]);
            }

            listObjectHeights[i].spriteRenderer.sprite2D = listObjectHeightsSpriteShapes[spriteIndex];
            listObjectHeights[i].spriteSymbol.sprite2D = listObjectHeightsSpriteShapesSymbol[spriteIndex];
            // Places the symbol at half the sprite's height above the object's origin.
            listObjectHeights[i].spriteSymbol.gameObject.transform.localPosition = new Vector3(0, listObjectHeights[i].spriteRenderer.height * 0.5f);

            // The display copies take the same sprites per slot; the answer markers are cleared
            // here and set again later from answer_option_1.
            if (GameSetting.IsAdaptiveLearningMode() && listAnswerDisplayObject.Count > 0)
            {
                objectAnswerDisplayCorrect[i].SetActive(false);
                listAnswerDisplayObject[i].spriteRenderer.sprite2D = listObjectHeightsSpriteShapes[spriteIndex];
                listAnswerDisplayObject[i].spriteSymbol.sprite2D = listObjectHeightsSpriteShapesSymbol[spriteIndex];
                listAnswerDisplayObject[i].spriteSymbol.gameObject.transform.localPosition = new Vector3(0, listAnswerDisplayObject[i].spriteRenderer.height * 0.5f);
            }
        }

        // Set the initial positions of the objects
        for (int i = 0; i < listObjectHeights.Count; i++)
        {
            // Snaps objects straight into their new slots at the start of the round; only the
            // ordering phase animates them.
            listObjectHeights[i].transform.localPosition = objectHeightsFirstPosition + (float)i * objectHeightsOtherPositionOffset;
        }

        ChangeCharacterSprite(0);

        // Slot of the first tap in a pending swap, or -1 when no swap is pending.
        int lastTapped = -1;

        // Clears taps made between rounds so they cannot count toward this question.
        this.isIncorrect = tappedHeight1 = tappedHeight2 = tappedHeight3 = tappedSubmit = false;

        // These per-slot flags allow each slot to score at most once in the first phase; tapping
        // the same object again has no further effect.
        bool tappedHeight1a = false;
        bool tappedHeight2a = false;
        bool tappedHeight3a = false;

        // Started without waiting, so the cover fades while the prompt appears.
        StartCoroutine(ScreenCoverFadeOut());

        // Start of tutorial step
        if (isTutorial)
        {
            tutorialStepObjectList[0].SetActive(true);
        }

        // Number of correct picks needed to leave the first phase: two at difficulty 5 and above
        // outside the tutorial, otherwise one.
        int correctAnswerPart1 = 1;
        if (difficulty >= 5 && !isTutorial)
        {
            correctAnswerPart1 = 2;
        }

        // Difficulty 2 is ordering only, so it skips the prompt, the pick highlights and the pick
        // loop below.
        if (difficulty != 2)
        {
            StartCoroutine(HighlightQuestion());
            foreach (UILabel questionLabel in labelCurrentQuestion)
                questionLabel.text = GameSetting.GetLocalizedString(_question.question_1);

            // Wait for question audio to be played before enabling height select
            float waitTime = 0.0f;
            // Waits 1.5 seconds of game time before the objects become selectable.
            while (waitTime < 1.5f)
            {
                yield return null;
                waitTime += Time.deltaTime;
            }

            // Making the select highlights visible shows the player that objects can now be
            // tapped; a tap hides its own slot's highlight again.
            foreach (UI2DSprite sprite in listObjectHeightsHighlightSelect)
            {
                Color tc = sprite.color;
                tc.a = 1;
                sprite.color = tc;
            }
        }

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Marks on the answer panel every rank listed in answer_option_1; entries with one leading
        // space, such as " 2", are accepted too.
        if (GameSetting.IsAdaptiveLearningMode() && difficulty != 2 && listAnswerDisplayObject.Count > 0)
        {
            labelAnswerDisplay.text = GameSetting.GetLocalizedString(_question.question_1);

            string[] answerList = _question.answer_option_1.Split(',');
            foreach (string answer in answerList)
            {
                if (answer == "1" || answer == " 1")
                    objectAnswerDisplayCorrect[0].SetActive(true);
                if (answer == "2" || answer == " 2")
                    objectAnswerDisplayCorrect[1].SetActive(true);
                if (answer == "3" || answer == " 3")
                    objectAnswerDisplayCorrect[2].SetActive(true);
            }
        }

        // First phase, repeated each frame. It ends after enough correct picks, on a wrong pick,
        // or, in debug builds, when Space is pressed. In that last case isIncorrect is unchanged,
        // so the round continues as if answered.
        while (difficulty != 2)
        {
            if (tappedHeight1)
            {
                Debug.Log("Tapped on height 1.");
                // Work runs only on the first tap of this slot; later taps just clear the flag.
                if (!tappedHeight1a)
                {
                    tappedHeight1a = true;
                    this.floatIdleTimer = 0.0f;
                    Color tc = listObjectHeightsHighlightSelect[0].color;
                    tc.a = 0;
                    listObjectHeightsHighlightSelect[0].color = tc;
                    
                    if (listObjectHeightsHighlightParticleSystem.Count > 0)
                        listObjectHeightsHighlightParticleSystem[0].Play();

                    // Checks the tapped object's 1-based rank against each listed answer. A
                    // mismatch marks the pick wrong, and a later match clears that mark and stops
                    // the loop. With "1, 3" and a tapped object of objectHeight 2, "1" sets
                    // isIncorrect, then "3" matches and resets it.
                    string[] answerList = _question.answer_option_1.Split(',');
                    foreach (string a in answerList)
                    {
                        string answer = a.Trim();
                        if (a == " 3")
                            answer = "3";
                        Debug.Log((listObjectHeights[0].objectHeight + 1).ToString() + " = " + answer + "?");
                        // objectHeight is 0-based, so the tallest of three objects has
                        // objectHeight 2 and is compared with "3".
                        if ((listObjectHeights[0].objectHeight + 1).ToString() == answer)
                        {
                            Debug.Log("True");

                            correctAnswerPart1--;
                            GetSoundManager().PlaySoundEffect(clipChoiceRight);

                            isIncorrect = false;
                            break;
                        }
                        else
                        {
                            // In the tutorial a wrong pick never ends the phase; the player can
                            // keep tapping until a correct pick is made.
                            if (!isTutorial)
                                isIncorrect = true;
                        }
                    }
                }
                tappedHeight1 = false;
            }

            // Slot 1 follows exactly the same rules as slot 0.
            if (tappedHeight2)
            {
                Debug.Log("Tapped on height 2.");
                if (!tappedHeight2a)
                {
                    tappedHeight2a = true;
                    this.floatIdleTimer = 0.0f;
                    Color tc = listObjectHeightsHighlightSelect[1].color;
                    tc.a = 0;
                    listObjectHeightsHighlightSelect[1].color = tc;

                    if (listObjectHeightsHighlightParticleSystem.Count > 1)
                        listObjectHeightsHighlightParticleSystem[1].Play();

                    string[] answerList = _question.answer_option_1.Split(',');
                    foreach (string a in answerList)
                    {
                        string answer = a.Trim();
                        if (a == " 3")
                            answer = "3";
                        Debug.Log((listObjectHeights[1].objectHeight + 1).ToString() + " = " + answer + "?");
                        if ((listObjectHeights[1].objectHeight + 1).ToString() == answer)
                        {
                            Debug.Log("True");

                            correctAnswerPart1--;
                            GetSoundManager().PlaySoundEffect(clipChoiceRight);

                            isIncorrect = false;
                            break;
                        }
                        else
                        {
                            if (!isTutorial)
                                isIncorrect = true;
                        }
                    }
                }
                tappedHeight2 = false;
            }

            // Slot 2 follows exactly the same rules as slot 0.
            if (tappedHeight3)
            {
                Debug.Log("Tapped on height 3.");
                if (!tappedHeight3a)
                {
                    tappedHeight3a = true;
                    this.floatIdleTimer = 0.0f;
                    Color tc = listObjectHeightsHighlightSelect[2].color;
                    tc.a = 0;
                    listObjectHeightsHighlightSelect[2].color = tc;

                    if (listObjectHeightsHighlightParticleSystem.Count > 2)
                        listObjectHeightsHighlightParticleSystem[2].Play();

                    string[] answerList = _question.answer_option_1.Split(',');
                    foreach (string a in answerList)
                    {
                        string answer = a.Trim();
                        if (a == " 3")
                            answer = "3";
                        Debug.Log((listObjectHeights[2].objectHeight + 1).ToString() + " = " + answer + "?");
                        if ((listObjectHeights[2].objectHeight + 1).ToString() == answer)
                        {
                            Debug.Log("True");

                            correctAnswerPart1--;
                            GetSoundManager().PlaySoundEffect(clipChoiceRight);

                            isIncorrect = false;
                            break;
                        }
                        else
                        {
                            if (!isTutorial)
                                isIncorrect = true;
                        }
                    }
                }
                tappedHeight3 = false;
            }

            // Activated idle animation
            if (objectPremotionHand.Length > 0)
            {
                // The hints appear after 5 idle seconds at difficulty 1 and after 10 seconds at
                // any difficulty, because && binds tighter than ||.
                this.floatIdleTimer += Time.deltaTime;
                foreach (GameObject gameObject in objectPremotionHand)
                    gameObject.SetActive(difficulty == 1 && this.floatIdleTimer > 5.0f || this.floatIdleTimer > 10.0f);
            }

            // With two picks required, the loop keeps running after the first correct pick until
            // correctAnswerPart1 reaches 0.
            if (correctAnswerPart1 <= 0 || (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space)))
            {
                break;
            }

            if (isIncorrect)
                break;

            yield return null;
        }

        // End of tutorial step
        if (isTutorial)
        {
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[3].SetActive(false);
        }

        foreach (UI2DSprite sprite in listObjectHeightsHighlightSelect)
        {
            Color tc = sprite.color;
            tc.a = 0;
            sprite.color = tc;
        }

        // Walks the character to the jump-off point at 0.6 times normal speed. MoveSpy clears
        // characterFinishMove before its first yield, so the wait below cannot pass before the
        // move has begun.
        ChangeCharacterSprite(1);

        switch (currentDirection)
        {
            case Direction.Descend:
                objectLabelCurrentQuestion[1].SetActive(true);
                StartCoroutine(MoveSpy(characterDescendInitialPos, 0.6f));
                while (!characterFinishMove)
                    yield return null;
                break;
            case Direction.Ascend:
                objectLabelCurrentQuestion[0].SetActive(true);
                StartCoroutine(MoveSpy(characterAscendInitialPos, 0.6f));
                while (!characterFinishMove)
                    yield return null;
                break;
        }

        ChangeCharacterSprite(0);

        // Start of tutorial step
        if (isTutorial)
        {
            tutorialStepObjectList[1].SetActive(true);
        }

        // Second phase setup, reached only from difficulty 2 up and only if the pick was right. In
        // adaptive learning mode it first sorts the answer display into the correct order.
        if (!isIncorrect && difficulty >= 2)
        {
            if (GameSetting.IsAdaptiveLearningMode())
            {
                foreach (GameObject gameObject in objectAnswerDisplayCorrect)
                    gameObject.SetActive(false);

                labelAnswerDisplay.text = GameSetting.GetLocalizedString(_question.question_2);

                // Swaps neighbours until slot i holds rank i when ascending, or rank 2 - i when
                // descending, moving their positions along with them. Ascending from [2, 0, 1]
                // takes two swaps: [0, 2, 1], then [0, 1, 2]. The loop relies on the three display
                // objects having ranks exactly 0, 1 and 2.
                bool continueLoop = false;
                do
                {
                    continueLoop = false;
                    for (int i = 0; i < listAnswerDisplayObject.Count - 1; i++)
                    {
                        switch (currentDirection)
                        {
                            case Direction.Descend:
                                if (listAnswerDisplayObject[i].objectHeight != (2 - i))
                                {
                                    Vector3 tempPos = listAnswerDisplayObject[i].transform.localPosition;
                                    listAnswerDisplayObject[i].transform.localPosition = listAnswerDisplayObject[i + 1].transform.localPosition;
                                    listAnswerDisplayObject[i + 1].transform.localPosition = tempPos;
                                    ObjectHeight_DatalienSpy tempOH = listAnswerDisplayObject[i];
                                    listAnswerDisplayObject[i] = listAnswerDisplayObject[i + 1];
                                    listAnswerDisplayObject[i + 1] = tempOH;
                                    continueLoop = true;
                                }
                                break;
                            case Direction.Ascend:
                                if (listAnswerDisplayObject[i].objectHeight != (0 + i))
                                {
                                    Vector3 tempPos = listAnswerDisplayObject[i].transform.localPosition;
                                    listAnswerDisplayObject[i].transform.localPosition = listAnswerDisplayObject[i + 1].transform.localPosition;
                                    listAnswerDisplayObject[i + 1].transform.localPosition = tempPos;
                                    ObjectHeight_DatalienSpy tempOH = listAnswerDisplayObject[i];
                                    listAnswerDisplayObject[i] = listAnswerDisplayObject[i + 1];
                                    listAnswerDisplayObject[i + 1] = tempOH;
                                    continueLoop = true;
                                }
                                break;
                        }
                    }
                } while (continueLoop);
            }

            // The submit button appears only for the ordering phase and is hidden again when the
            // round ends.
            objectSubmitButton.SetActive(true);

            foreach (UILabel questionLabel in labelCurrentQuestion)
                questionLabel.text = GameSetting.GetLocalizedString(_question.question_2);

            StartCoroutine(HighlightQuestion());

            // Wait for question audio to be played before enabling height select
            float waitTime = 0.0f;
            while (waitTime < 1.5f)
            {
                yield return null;
                waitTime += Time.deltaTime;
            }
        }

        // Load what height order is the correct one
        while (!isIncorrect && difficulty >= 2)
        {
            // Height movements
            for (int i = 0; i < listObjectHeights.Count; i++)
            {
                // Each frame every object eases toward its slot, so a swap in the list shows up as
                // the two objects gliding past each other.
                Vector3 targetPos = objectHeightsFirstPosition + (float)i * objectHeightsOtherPositionOffset;
                listObjectHeights[i].transform.localPosition = Vector3.Lerp(listObjectHeights[i].transform.localPosition, targetPos, objectHeightLerpRate * Time.deltaTime);
                // An object that is still more than 0.1 units left of its target is mirrored while
                // it travels right, and it faces normally otherwise.
                if (listObjectHeights[i].transform.localPosition.x < targetPos.x - 0.1f)
                    listObjectHeights[i].transform.localScale = new Vector3(-1, 1, 1);
                else
                    listObjectHeights[i].transform.localScale = Vector3.one;
            }

            // Rock highlight colour transition
            if (lastTapped != -1)
            {
                // With a swap pending, the chosen slot shows its selectable highlight and all
                // other slots show the selected highlight; with nothing pending, every slot fades
                // back to selectable.
                for (int i = 0; i < listObjectHeightsHighlightSelectable.Count; i++)
                {
                    if (lastTapped != i)
                    {
                        Color tc = listObjectHeightsHighlightSelectable[i].color;
                        tc.a = Mathf.Lerp(tc.a, 0, objectHeightsHighlightColorLerpRate * Time.deltaTime);
                        listObjectHeightsHighlightSelectable[i].color = tc;
                        tc = listObjectHeightsHighlightSelected[i].color;
                        tc.a = Mathf.Lerp(tc.a, 1, objectHeightsHighlightColorLerpRate * Time.deltaTime);
                        listObjectHeightsHighlightSelected[i].color = tc;
                    }
                    else
                    {
                        Color tc = listObjectHeightsHighlightSelectable[i].color;
                        tc.a = Mathf.Lerp(tc.a, 1, objectHeightsHighlightColorLerpRate * Time.deltaTime);
                        listObjectHeightsHighlightSelectable[i].color = tc;
                        tc = listObjectHeightsHighlightSelected[i].color;
                        tc.a = Mathf.Lerp(tc.a, 0, objectHeightsHighlightColorLerpRate * Time.deltaTime);
                        listObjectHeightsHighlightSelected[i].color = tc;
                    }
                }
            }
            else
            {
                for (int i = 0; i < listObjectHeightsHighlightSelectable.Count; i++)
                {
                    Color tc = listObjectHeightsHighlightSelectable[i].color;
                    tc.a = Mathf.Lerp(tc.a, 1, objectHeightsHighlightColorLerpRate * Time.deltaTime);
                    listObjectHeightsHighlightSelectable[i].color = tc;
                    tc = listObjectHeightsHighlightSelected[i].color;
                    tc.a = Mathf.Lerp(tc.a, 0, objectHeightsHighlightColorLerpRate * Time.deltaTime);
                    listObjectHeightsHighlightSelected[i].color = tc;
                }
            }

            // The first tap remembers the slot, and the second tap swaps the two list entries and
            // clears the selection. Tapping slot 0 and then slot 2 turns [A, B, C] into [C, B, A];
            // tapping the same slot twice swaps it with itself and only cancels the selection.
            if (tappedHeight1)
            {
                Debug.Log("Tapped on height 1.");
                tappedHeight1 = false;
                this.floatIdleTimer = 0.0f;

                if (listObjectHeightsHighlightParticleSystem.Count > 0)
                    listObjectHeightsHighlightParticleSystem[0].Play();

                if (lastTapped == -1)
                    lastTapped = 0;
                else
                {
                    ObjectHeight_DatalienSpy oh = listObjectHeights[0];
                    listObjectHeights[0] = listObjectHeights[lastTapped];
                    listObjectHeights[lastTapped] = oh;
                    lastTapped = -1;
                    
                    GetSoundManager().PlaySoundEffect(clipGuardGrunt);
                }
            }

            if (tappedHeight2)
            {
                Debug.Log("Tapped on height 2.");
                tappedHeight2 = false;
                this.floatIdleTimer = 0.0f;

                if (listObjectHeightsHighlightParticleSystem.Count > 1)
                    listObjectHeightsHighlightParticleSystem[1].Play();

                if (lastTapped == -1)
                    lastTapped = 1;
                else
                {
                    ObjectHeight_DatalienSpy oh = listObjectHeights[1];
                    listObjectHeights[1] = listObjectHeights[lastTapped];
                    listObjectHeights[lastTapped] = oh;
                    lastTapped = -1;

                    GetSoundManager().PlaySoundEffect(clipGuardGrunt);
                }
            }

            if (tappedHeight3)
            {
                Debug.Log("Tapped on height 3.");
                tappedHeight3 = false;
                this.floatIdleTimer = 0.0f;

                if (listObjectHeightsHighlightParticleSystem.Count > 2)
                    listObjectHeightsHighlightParticleSystem[2].Play();

                if (lastTapped == -1)
                    lastTapped = 2;
                else
                {
                    ObjectHeight_DatalienSpy oh = listObjectHeights[2];
                    listObjectHeights[2] = listObjectHeights[lastTapped];
                    listObjectHeights[lastTapped] = oh;
                    lastTapped = -1;

                    GetSoundManager().PlaySoundEffect(clipGuardGrunt);
                }
            }

            // Submitting ends the phase at once outside the tutorial, and GameResult judges the
            // order. In the tutorial the loop continues until the order is ascending.
            if (tappedSubmit || (Debug.isDebugBuild && Input.GetKeyDown(KeyCode.Space)))
            {
                tappedSubmit = false;
                if (isTutorial)
                {
                    bool incorrectAnswerOrder = false;
                    // Every slot must hold its own rank (0, 1, 2). Any mismatch swaps the tutorial
                    // hint from step 1 to step 3 and keeps the player in the loop.
                    for (int i = 0; i < 3; ++i)
                    {
                        if (listObjectHeights[i].objectHeight != i)
                        {
                            tutorialStepObjectList[1].SetActive(false);
                            tutorialStepObjectList[3].SetActive(true);

                            incorrectAnswerOrder = true;
                        }
                    }
                    if (!incorrectAnswerOrder)
                        break;
                }
                else
                {
                    Debug.Log("Submitted answer.");
                    break;
                }
            }

            // Activated idle animation
            if (objectPremotionHand.Length > 0)
            {
                // In this phase the hints wait for 10 idle seconds at every difficulty.
                this.floatIdleTimer += Time.deltaTime;
                foreach (GameObject gameObject in objectPremotionHand)
                    gameObject.SetActive(this.floatIdleTimer > 10.0f);
            }

            yield return null;
        }

        // End of tutorial step
        if (isTutorial)
        {
            tutorialStepObjectList[1].SetActive(false);
            tutorialStepObjectList[3].SetActive(false);
        }

        // Cleanup runs on every exit path: objects snap back to exact slot positions with normal
        // facing, so GameResult starts from a known layout.
        if (objectPremotionHand != null && objectPremotionHand.Length > 0)
        {
            foreach (GameObject gameObject in objectPremotionHand)
                gameObject.SetActive(false);
        }

        objectSubmitButton.SetActive(false);

        foreach (GameObject gameObject in objectLabelCurrentQuestion)
            gameObject.SetActive(false);

        for (int i = 0; i < listObjectHeights.Count; i++)
        {
            listObjectHeights[i].transform.localPosition = objectHeightsFirstPosition + (float)i * objectHeightsOtherPositionOffset;
            listObjectHeights[i].transform.localScale = Vector3.one;
        }

        foreach (UI2DSprite sprite in listObjectHeightsHighlightSelectable)
        {
            Color tc = sprite.color;
            tc.a = 0;
            sprite.color = tc;
        }

        foreach (UI2DSprite sprite in listObjectHeightsHighlightSelected)
        {
            Color tc = sprite.color;
            tc.a = 0;
            sprite.color = tc;
        }

        // Waits one frame so the resets above take effect before the answer is handed on.
        yield return null;
        userAnswerInput = inputAnswer;

        // Hands the round to the base class; GameResult is then started through the
        // RunSubmittingAnswer overrides.
        SubmitAnswer();
    }

    /// <summary>
    /// Plays the outcome of a round and reports it. There are three paths: an ordering result,
    /// checked jump by jump; a correct single pick, after which the objects are sorted
    /// automatically and jumped; and a wrong pick. After that it runs the character off screen,
    /// updates score and progress, and starts the next step according to the game mode.
    /// </summary>
    private IEnumerator GameResult(bool isTutorial = false)
    {
        // Load question data
        GameManager_ZapZapMath.JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer();
        ResponseQuestion_P213 _question = GetCurrentQuestion();
        bool isAnswerCorrect = false;
        int difficulty = GetPlayingDifficultyLevel();

        bool isFailure = false;
        int currentStep = -1;
        Vector3 targetPos = Vector3.zero;

        // Ordering result path. currentStep holds the rank of the last object cleared, starting at
        // -1 when ascending and at 3 when descending, so each jump expects one rank above or below
        // it.
        if (difficulty >= 2 && !isIncorrect)
        {
            if (currentDirection == Direction.Descend)
                currentStep = 3;

            for (int i = 0; i < listObjectHeights.Count; i++)
            {
                switch (currentDirection)
                {
                    case Direction.Ascend:
                        ChangeCharacterSprite(1);
                        GetSoundManager().PlaySoundEffect(clipCharacterJump);
                        // Every jump has three waypoints relative to characterAscendInitialPos:
                        // rise, short hop at 0.4 speed, land. For i = 0 these are (100, 300),
                        // (150, 300) and (200, 200).
                        targetPos = characterAscendInitialPos + new Vector3(100 + 200 * i, 100 + 200 * (i + 1), 0);
                        StartCoroutine(MoveSpy(targetPos));
                        while (!characterFinishMove)
                            yield return null;

                        // Ascending succeeds only if ranks come as 0, 1, 2. With order [0, 2, 1],
                        // slot 0 passes, then slot 1 expects rank 1 but finds 2, so the hit sound
                        // plays and the round fails.
                        if (currentStep + 1 == listObjectHeights[i].objectHeight)
                        {
                            targetPos = characterAscendInitialPos + new Vector3(150 + 200 * i, 100 + 200 * (i + 1), 0);
                            StartCoroutine(MoveSpy(targetPos, 0.4f));
                            while (!characterFinishMove)
                                yield return null;

                            targetPos = characterAscendInitialPos + new Vector3(200 * (i + 1), 200 * (i + 1), 0);
                            StartCoroutine(MoveSpy(targetPos));
                            while (!characterFinishMove)
                                yield return null;

                            currentStep = listObjectHeights[i].objectHeight;
                        }
                        else
                        {
                            // On a mismatch the character completes the jump only when the object
                            // is lower than the current step; otherwise it stops at the rise
                            // point. Either way the attempt counts as a failure.
                            if (currentStep > listObjectHeights[i].objectHeight)
                            {
                                targetPos = characterAscendInitialPos + new Vector3(150 + 200 * i, 100 + 200 * (i + 1), 0);
                                StartCoroutine(MoveSpy(targetPos, 0.4f));
                                while (!characterFinishMove)
                                    yield return null;

                                targetPos = characterAscendInitialPos + new Vector3(200 * (i + 1), 200 * (i + 1), 0);
                                StartCoroutine(MoveSpy(targetPos));
                                while (!characterFinishMove)
                                    yield return null;
                            }
                            else
                            {
                                GetSoundManager().PlaySoundEffect(clipCharacterHitObject);
                            }
                            isFailure = true;
                        }
                        break;
                    case Direction.Descend:
                        ChangeCharacterSprite(1);
                        GetSoundManager().PlaySoundEffect(clipCharacterJump);
                        // Descending waypoints step downward from characterDescendInitialPos; for
                        // i = 1 they are (250, -100), (300, -100) and (400, -400).
                        targetPos = characterDescendInitialPos + new Vector3(50 + 200 * i, 100 - 200 * i, 0);
                        StartCoroutine(MoveSpy(targetPos));
                        while (!characterFinishMove)
                            yield return null;

                        // Descending expects ranks 2, 1, 0. With [2, 0, 1], slot 1 expects 1 but
                        // finds 0, which is lower than the current step of 2, so the jump
                        // completes and then fails.
                        if (currentStep - 1 == listObjectHeights[i].objectHeight)
                        {
                            targetPos = characterDescendInitialPos + new Vector3(100 + 200 * i, 100 - 200 * i, 0);
                            StartCoroutine(MoveSpy(targetPos, 0.4f));
                            while (!characterFinishMove)
                                yield return null;

                            targetPos = characterDescendInitialPos + new Vector3(200 * (i + 1), -200 * (i + 1), 0);
                            StartCoroutine(MoveSpy(targetPos));
                            while (!characterFinishMove)
                                yield return null;

                            currentStep = listObjectHeights[i].objectHeight;
                        }
                        else
                        {
                            if (currentStep > listObjectHeights[i].objectHeight)
                            {
                                targetPos = characterDescendInitialPos + new Vector3(100 + 200 * i, 100 - 200 * i, 0);
                                StartCoroutine(MoveSpy(targetPos, 0.4f));
                                while (!characterFinishMove)
                                    yield return null;

                                targetPos = characterDescendInitialPos + new Vector3(200 * (i + 1), -200 * (i + 1), 0);
                                StartCoroutine(MoveSpy(targetPos));
                                while (!characterFinishMove)
                                    yield return null;
                            }
                            isFailure = true;
                        }
                        break;
                }

                // A failure stops the walk after the usual pause, leaving the character at the
                // failing object for FallingSpy.
                if (isFailure)
                {
                    // Wait time between current and next height jumps
                    float waitTime = 0.0f;
                    while (waitTime < characterPauseBetweenJumps)
                    {
                        yield return null;
                        waitTime += Time.deltaTime;
                    }
                    break;
                }

                // Landing is shown only after a successful jump, before the pause that precedes
                // the next slot.
                ChangeCharacterSprite(0);
                GetSoundManager().PlaySoundEffect(clipCharacterLand);

                // Wait time between current and next height jumps
                float waitTime1 = 0.0f;
                while (waitTime1 < characterPauseBetweenJumps)
                {
                    yield return null;
                    waitTime1 += Time.deltaTime;
                }
            }

            yield return null;

            // Still need to jump after reaching correct height spike
            if (!isFailure)
            {
                Debug.Log("Success!");

                ChangeCharacterSprite(1);
                GetSoundManager().PlaySoundEffect(clipCharacterJump);

                switch (currentDirection)
                {
                    case Direction.Ascend:
                        // After the last object, which is landed at (600, 600), the final jump
                        // clears the end through (700, 900), (750, 900) and (800, 800); descending
                        // uses (650, -500), (700, -500) and (800, -800).
                        targetPos = characterAscendInitialPos + new Vector3(700, 900, 0);
                        StartCoroutine(MoveSpy(targetPos));
                        while (!characterFinishMove)
                            yield return null;

                        targetPos = characterAscendInitialPos + new Vector3(750, 900, 0);
                        StartCoroutine(MoveSpy(targetPos, 0.4f));
                        while (!characterFinishMove)
                            yield return null;

                        targetPos = characterAscendInitialPos + new Vector3(800, 800, 0);
                        StartCoroutine(MoveSpy(targetPos));
                        while (!characterFinishMove)
                            yield return null;
                        break;
                    case Direction.Descend:
                        targetPos = characterDescendInitialPos + new Vector3(650, -500, 0);
                        StartCoroutine(MoveSpy(targetPos));
                        while (!characterFinishMove)
                            yield return null;

                        targetPos = characterDescendInitialPos + new Vector3(700, -500, 0);
                        StartCoroutine(MoveSpy(targetPos, 0.4f));
                        while (!characterFinishMove)
                            yield return null;

                        targetPos = characterDescendInitialPos + new Vector3(800, -800, 0);
                        StartCoroutine(MoveSpy(targetPos));
                        while (!characterFinishMove)
                            yield return null;
                        break;
                }

                ChangeCharacterSprite(0);
                GetSoundManager().PlaySoundEffect(clipCharacterLand);

                // Wait time between current and next height jumps
                float waitTime1 = 0.0f;
                while (waitTime1 < characterPauseBetweenJumps)
                {
                    yield return null;
                    waitTime1 += Time.deltaTime;
                }

                // Started without waiting: the objects slide away while the result is reported.
                StartCoroutine(MoveGuardsLeft());

                isAnswerCorrect = true;
                // Records the submitted order as ranks joined by ", ", for example "0, 2, 1"; the
                // string starts empty, so the first rank has no separator.
                for (int i = 0; i < 3; ++i)
                {
                    if (i > 0)
                        userAnswer.answer += ", ";
                    userAnswer.answer += listObjectHeights[i].objectHeight;
                }
            }
            else
            {
                Debug.Log("Failure...");

                // FallingSpy also clears characterFinishMove before its first yield, so this wait
                // lasts for the whole fall and the guard reaction.
                StartCoroutine(FallingSpy());
                while (!characterFinishMove)
                    yield return null;

                // Wait time between current and next height jumps
                float waitTime = 0.0f;
                while (waitTime < characterPauseBetweenJumps)
                {
                    yield return null;
                    waitTime += Time.deltaTime;
                }

                isAnswerCorrect = false;

                for (int i = 0; i < 3; ++i)
                {
                    if (i > 0)
                        userAnswer.answer += ", ";
                    userAnswer.answer += listObjectHeights[i].objectHeight;
                }
            }

            yield return null;
        }
        else if (!isIncorrect)
        {
            // Answer selection to correct order for shape only game settings
            Debug.Log("Success!");

            // Correct single pick at difficulty 1 or below. The list is rebuilt so that, for each
            // rank 0 to 2 in the direction's order, the first object with that rank is added; an
            // object whose rank is outside 0 to 2 is not put back.
            List<ObjectHeight_DatalienSpy> tempHeightList = new List<ObjectHeight_DatalienSpy>();
            for (int i = 0; i < listObjectHeights.Count; i++)
                tempHeightList.Add(listObjectHeights[i]);
            listObjectHeights.Clear();

            switch (currentDirection)
            {
                case Direction.Ascend:
                    for (int i = 0; i < 3; ++i)
                    {
                        foreach (ObjectHeight_DatalienSpy oh in tempHeightList)
                        {
                            if (oh.objectHeight == i)
                            {
                                listObjectHeights.Add(oh);
                                break;
                            }
                        }
                    }
                    break;
                case Direction.Descend:
                    for (int i = 2; i >= 0; --i)
                    {
                        foreach (ObjectHeight_DatalienSpy oh in tempHeightList)
                        {
                            if (oh.objectHeight == i)
                            {
                                listObjectHeights.Add(oh);
                                break;
                            }
                        }
                    }
                    break;
            }

            GetSoundManager().PlaySoundEffect(clipGuardGrunt);

            // Eases the objects into their sorted slots for 0.8 seconds at half the normal lerp
            // rate before the character starts jumping.
            float time = 0.0f;
            while (time < 0.8f)
            {
                for (int i = 0; i < listObjectHeights.Count; i++)
                {
                    Vector3 targetPos1 = objectHeightsFirstPosition + (float)i * objectHeightsOtherPositionOffset;
                    listObjectHeights[i].transform.localPosition = Vector3.Lerp(listObjectHeights[i].transform.localPosition, targetPos1, (objectHeightLerpRate * 0.5f) * Time.deltaTime);
                }
                yield return null;
                time += Time.deltaTime;
            }

            if (currentDirection == Direction.Descend)
                currentStep = 3;

            // The walk uses the same waypoints as the ordering path but without rank checks,
            // because the list was just sorted.
            for (int i = 0; i < listObjectHeights.Count; i++)
            {
                switch (currentDirection)
                {
                    case Direction.Ascend:
                        ChangeCharacterSprite(1);
                        GetSoundManager().PlaySoundEffect(clipCharacterJump);
                        targetPos = characterAscendInitialPos + new Vector3(100 + 200 * i, 100 + 200 * (i + 1), 0);
                        StartCoroutine(MoveSpy(targetPos));
                        while (!characterFinishMove)
                            yield return null;

                        targetPos = characterAscendInitialPos + new Vector3(150 + 200 * i, 100 + 200 * (i + 1), 0);
                        StartCoroutine(MoveSpy(targetPos, 0.4f));
                        while (!characterFinishMove)
                            yield return null;

                        targetPos = characterAscendInitialPos + new Vector3(200 * (i + 1), 200 * (i + 1), 0);
                        StartCoroutine(MoveSpy(targetPos));
                        while (!characterFinishMove)
                            yield return null;

                        currentStep = listObjectHeights[i].objectHeight;
                        break;
                    case Direction.Descend:
                        ChangeCharacterSprite(1);
                        GetSoundManager().PlaySoundEffect(clipCharacterJump);
                        targetPos = characterDescendInitialPos + new Vector3(50 + 200 * i, 100 - 200 * i, 0);
                        StartCoroutine(MoveSpy(targetPos));
                        while (!characterFinishMove)
                            yield return null;

                        targetPos = characterDescendInitialPos + new Vector3(100 + 200 * i, 100 - 200 * i, 0);
                        StartCoroutine(MoveSpy(targetPos, 0.4f));
                        while (!characterFinishMove)
                            yield return null;

                        targetPos = characterDescendInitialPos + new Vector3(200 * (i + 1), -200 * (i + 1), 0);
                        StartCoroutine(MoveSpy(targetPos));
                        while (!characterFinishMove)
                            yield return null;

                        currentStep = listObjectHeights[i].objectHeight;
                        break;
                }

                ChangeCharacterSprite(0);
                GetSoundManager().PlaySoundEffect(clipCharacterLand);

                // Wait time between current and next height jumps
                float waitTime = 0.0f;
                while (waitTime < characterPauseBetweenJumps)
                {
                    yield return null;
                    waitTime += Time.deltaTime;
                }
            }

            ChangeCharacterSprite(1);
            GetSoundManager().PlaySoundEffect(clipCharacterJump);

            switch (currentDirection)
            {
                case Direction.Ascend:
                    targetPos = characterAscendInitialPos + new Vector3(700, 900, 0);
                    StartCoroutine(MoveSpy(targetPos));
                    while (!characterFinishMove)
                        yield return null;

                    targetPos = characterAscendInitialPos + new Vector3(750, 900, 0);
                    StartCoroutine(MoveSpy(targetPos, 0.4f));
                    while (!characterFinishMove)
                        yield return null;

                    targetPos = characterAscendInitialPos + new Vector3(800, 800, 0);
                    StartCoroutine(MoveSpy(targetPos));
                    while (!characterFinishMove)
                        yield return null;
                    break;
                case Direction.Descend:
                    targetPos = characterDescendInitialPos + new Vector3(650, -500, 0);
                    StartCoroutine(MoveSpy(targetPos));
                    while (!characterFinishMove)
                        yield return null;

                    targetPos = characterDescendInitialPos + new Vector3(700, -500, 0);
                    StartCoroutine(MoveSpy(targetPos, 0.4f));
                    while (!characterFinishMove)
                        yield return null;

                    targetPos = characterDescendInitialPos + new Vector3(800, -800, 0);
                    StartCoroutine(MoveSpy(targetPos));
                    while (!characterFinishMove)
                        yield return null;
                    break;
            }

            ChangeCharacterSprite(0);
            GetSoundManager().PlaySoundEffect(clipCharacterLand);

            // Wait time between current and next height jumps
            float waitTime1 = 0.0f;
            while (waitTime1 < characterPauseBetweenJumps)
            {
                yield return null;
                waitTime1 += Time.deltaTime;
            }

            StartCoroutine(MoveGuardsLeft());

            isAnswerCorrect = true;
            // In this path the recorded answer is a fixed message rather than an order.
            userAnswer.answer = "Correct! Picked right shape.";
        }
        else
        {
            // Wrong pick in the first phase: there is no jumping, only the guards' laugh and the
            // rising, fading marks.
            Debug.Log("Failure...");

            GetSoundManager().PlaySoundEffect(clipGuardLaugh);

            foreach (UI2DSprite sprite in listGuardExclamationMark)
            {
                sprite.gameObject.SetActive(true);
            }

            // Opacity falls from 1 at guardExclamationMarkOpacityDecreaseRate per second while the
            // marks rise; the loop stops once opacity drops to 0 or below.
            float opacity = 1.0f;
            while (opacity > 0)
            {
                foreach (UI2DSprite sprite in listGuardExclamationMark)
                {
                    sprite.transform.localPosition += Vector3.up * Time.deltaTime * guardExclamationMarkRiseSpeed;
                    Color tc = Color.white;
                    tc.a = opacity;
                    sprite.color = tc;
                }
                yield return null;
                opacity -= (Time.deltaTime * guardExclamationMarkOpacityDecreaseRate);
            }

            foreach (UI2DSprite sprite in listGuardExclamationMark)
            {
                sprite.gameObject.SetActive(false);
                // Adding -(y + 250) puts each mark at local y = -250 whatever height it reached,
                // ready for the next failure.
                sprite.transform.localPosition += Vector3.down * (sprite.transform.localPosition.y + 250.0f);
            }

            isAnswerCorrect = false;

            userAnswer.answer = "Wrong! Picked wrong shape.";
        }

        if (isAnswerCorrect)
        {
            ChangeCharacterSprite(1);
            // Runs right until x = 1000 on success. On failure the sprite is flipped and runs left
            // to x = -1000. In both cases y stays where it is.
            targetPos = spritePlayerCharacter.transform.localPosition + Vector3.right * (1000.0f - spritePlayerCharacter.transform.localPosition.x);
            StartCoroutine(MoveSpy(targetPos));
        }
        else
        {
            ChangeCharacterSprite(1, true);
            targetPos = spritePlayerCharacter.transform.localPosition + Vector3.left * (spritePlayerCharacter.transform.localPosition.x + 1000.0f);
            StartCoroutine(MoveSpy(targetPos));
        }

        // Normal mode: sound, score, fade to cover, and then either the tutorial result panel or a
        // progress-bar update.
        if (GameSetting.IsNormalGameMode())
        {
            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip);
                if (!isTutorial)
                    IncreaseUserCorrectCount();
                userAnswer.correct = "1";
                ShowCorrect();
                // The score label shows 1000 per correct answer, so 3 correct answers show "3000".
                UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();

                yield return new WaitForSeconds(1.0f);

                StartCoroutine(ScreenCoverFadeIn());

                yield return new WaitUntil(() => characterFinishMove);

                // Waits one second plus the cover's fade time, which is 1/1.2 ≈ 0.83 seconds at
                // the default rate.
                yield return new WaitForSeconds(1.0f + 1.0f / spriteScreenCoverOpacityAdjustRate);

                if (!isTutorial)
                {
                    userAnswer.question_id = _question.id;
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                }
                else
                {
                    // Clears tappedSubmit first so that an earlier tap cannot close the result
                    // panel right away.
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

                yield return new WaitForSeconds(1.0f);

                StartCoroutine(ScreenCoverFadeIn());

                yield return new WaitUntil(() => characterFinishMove);

                yield return new WaitForSeconds(1.0f);

                if (!isTutorial)
                {
                    userAnswer.question_id = _question.id;
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                }
                else
                {
                    objectTutorialResult[1].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit);
                    objectTutorialResult[1].SetActive(false);
                }
            }

            yield return null;

            // The progress bar above got the order or message string, but the answer added to the
            // list takes userAnswerInput instead.
            if (!isTutorial)
            {
                userAnswer.question_id = _question.id;
                userAnswer.answer = userAnswerInput;
                AddUserAnswerIntoList(userAnswer);

                // In accuracy mode a single wrong answer resets the count and ends the game.
                if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    ResetUserCorrectCount();
                    EndGame();
                }
                else
                    NextQuestion();
            }
            else
            {
                // A correct tutorial answer starts the real game; a wrong one replays the tutorial
                // from its first step.
                if (isAnswerCorrect)
                    StartGame();
                else
                {
                    tutorialIndex = 0;
                    ProceedToGameTutorial();
                }
            }
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive learning mode: it records a descriptive answer, shows the correct-answer
            // panel after a wrong one, and leaves starting the next round to the manager's
            // callbacks.
            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip);
                IncreaseUserCorrectCount();
                userAnswer.correct = "1";
                ShowCorrect();
                if (difficulty == 1)
                    userAnswer.answer = "Corect shape was selected";
                else if (difficulty == 2)
                    userAnswer.answer = "Object has been arrange correctly";
                else
                    userAnswer.answer = "Object was selected and arrange correctly";
            }
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip);
                userAnswer.correct = "0";
                ShowWrong();
                if (difficulty == 1)
                    userAnswer.answer = "Incorect shape was selected";
                else if (difficulty == 2)
                    userAnswer.answer = "Object has been arrange incorrectly";
                else
                    userAnswer.answer = "Object was selected and arrange incorrectly";

                // The panel appears after 1.5 seconds and stays in for 3 seconds; then 0.5 seconds
                // are allowed for it to leave.
                yield return new WaitForSeconds(1.5f);

                panelAnswerDisplay.PlayCorrectPanelIn();

                yield return new WaitForSeconds(3.0f);

                panelAnswerDisplay.PlayCorrectPanelOut();

                yield return new WaitForSeconds(0.5f);
            }

            StartCoroutine(ScreenCoverFadeIn());

            yield return new WaitUntil(() => characterFinishMove);

            // A do-while loop, so it always waits at least one frame before checking whether the
            // feedback animation is still playing.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());

            userAnswer.question_id = _question.id;
            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        }
    }

    /// <summary>
    /// Moves the character in a straight line to targetPos at characterMoveSpeed × customMultiplier
    /// units per second. It snaps to the target once within 1.5 frame-steps, so the last step
    /// cannot overshoot. At 300 units per second, 60 frames per second and a multiplier of 1, each
    /// step is 5 units and the snap distance is 7.5.
    /// </summary>
    private IEnumerator MoveSpy(Vector3 targetPos, float customMultiplier = 1.0f)
    {
        // Cleared before the first yield, because callers start this coroutine and immediately
        // begin polling the flag.
        characterFinishMove = false;
        yield return null;
        while (Vector3.Distance(spritePlayerCharacter.transform.localPosition, targetPos) > characterMoveSpeed * Time.deltaTime * 1.5f * customMultiplier)
        {
            Vector3 moveDir = (targetPos - spritePlayerCharacter.transform.localPosition).normalized;
            spritePlayerCharacter.transform.localPosition += moveDir * characterMoveSpeed * Time.deltaTime * customMultiplier;
            yield return null;
        }
        spritePlayerCharacter.transform.localPosition = targetPos;
        characterFinishMove = true;
    }

    /// <summary>
    /// Drops the character straight down to y = -530, plays the guards' laugh with the rising,
    /// fading marks, and only then sets characterFinishMove. At 300 units per second, a fall from y
    /// = 200 takes about 2.4 seconds.
    /// </summary>
    private IEnumerator FallingSpy()
    {
        characterFinishMove = false;

        GetSoundManager().PlaySoundEffect(clipCharacterFall);
        ChangeCharacterSprite(2);

        while (spritePlayerCharacter.transform.localPosition.y > -530.0f)
        {
            yield return null;
            spritePlayerCharacter.transform.localPosition -= new Vector3(0, characterFallSpeed * Time.deltaTime);
        }

        ChangeCharacterSprite(0);
        // Clamps to exactly -530, because the last frame of the fall can pass below it.
        Vector3 targetPos = spritePlayerCharacter.transform.localPosition;
        targetPos.y = -530.0f;
        spritePlayerCharacter.transform.localPosition = targetPos;

        GetSoundManager().PlaySoundEffect(clipGuardLaugh);

        foreach (UI2DSprite sprite in listGuardExclamationMark)
        {
            sprite.gameObject.SetActive(true);
        }

        float opacity = 1.0f;
        while (opacity > 0)
        {
            foreach (UI2DSprite sprite in listGuardExclamationMark)
            {
                sprite.transform.localPosition += Vector3.up * Time.deltaTime * guardExclamationMarkRiseSpeed;
                Color tc = Color.white;
                tc.a = opacity;
                sprite.color = tc;
            }
            yield return null;
            opacity -= (Time.deltaTime * guardExclamationMarkOpacityDecreaseRate);
        }

        foreach (UI2DSprite sprite in listGuardExclamationMark)
        {
            sprite.gameObject.SetActive(false);
            // Leaves each mark at local y = -250, the same reset as in GameResult.
            sprite.transform.localPosition += Vector3.down * (sprite.transform.localPosition.y + 250.0f);
        }

        yield return null;

        characterFinishMove = true;
    }

    /// <summary>
    /// Pulses every prompt object twice. Four phases, each labelCurrentQuestionScaleChangePeriod
    /// long, grow, shrink, grow and shrink the scale; with rate 1.0 and period 0.4 it goes roughly
    /// 1 → 1.4 → 1 → 1.4 → 1.
    /// </summary>
    private IEnumerator HighlightQuestion()
    {
        yield return null;

        float scale = 1.0f;

        float time = 0.0f;
        while (time < labelCurrentQuestionScaleChangePeriod)
        {
            scale += Time.deltaTime * labelCurrentQuestionScaleChangeRate;
            foreach (GameObject gameObject in objectLabelCurrentQuestion)
                gameObject.transform.localScale = Vector3.one * scale;
            yield return null;
            time += Time.deltaTime;
        }

        time = 0.0f;
        while (time < labelCurrentQuestionScaleChangePeriod)
        {
            scale -= Time.deltaTime * labelCurrentQuestionScaleChangeRate;
            foreach (GameObject gameObject in objectLabelCurrentQuestion)
                gameObject.transform.localScale = Vector3.one * scale;
            yield return null;
            time += Time.deltaTime;
        }

        time = 0.0f;
        while (time < labelCurrentQuestionScaleChangePeriod)
        {
            scale += Time.deltaTime * labelCurrentQuestionScaleChangeRate;
            foreach (GameObject gameObject in objectLabelCurrentQuestion)
                gameObject.transform.localScale = Vector3.one * scale;
            yield return null;
            time += Time.deltaTime;
        }

        time = 0.0f;
        while (time < labelCurrentQuestionScaleChangePeriod)
        {
            scale -= Time.deltaTime * labelCurrentQuestionScaleChangeRate;
            foreach (GameObject gameObject in objectLabelCurrentQuestion)
                gameObject.transform.localScale = Vector3.one * scale;
            yield return null;
            time += Time.deltaTime;
        }

        // Sets the scale to exactly 1 afterwards, since frame timing leaves the accumulated scale
        // slightly off.
        foreach (GameObject gameObject in objectLabelCurrentQuestion)
            gameObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Slides all objects left for objectHeightsExitTimeAmount seconds; the next round puts them
    /// back in their slots.
    /// </summary>
    private IEnumerator MoveGuardsLeft()
    {
        yield return null;

        float time = 0.0f;
        while (time < objectHeightsExitTimeAmount)
        {
            foreach (ObjectHeight_DatalienSpy oh in listObjectHeights)
                oh.transform.localPosition += Vector3.left * Time.deltaTime * objectHeightsExitMoveSpeed;

            yield return null;
            time += Time.deltaTime;
        }
    }

    /// <summary>
    /// Sets the animator's "state" integer; callers use 0 after landing, 1 while moving or jumping,
    /// and 2 while falling. It keeps the size of the x scale and sets only its sign, so flip makes
    /// the sprite face left and any other call faces it right again.
    /// </summary>
    private void ChangeCharacterSprite(int state, bool flip = false)
    {
        spritePlayerCharacter.SetInteger("state", state);

        Vector3 scale = spritePlayerCharacter.transform.localScale;
        if(flip)
        {
            scale.x = -1.0f * Mathf.Abs(scale.x);
        }
        else
        {
            scale.x = 1.0f * Mathf.Abs(scale.x);
        }
        spritePlayerCharacter.transform.localScale = scale;
    }

    /// <summary>
    /// Activates the cover and raises its alpha from 0 to 1 at spriteScreenCoverOpacityAdjustRate
    /// per second, then sets it to exactly 1 so it ends fully opaque.
    /// </summary>
    private IEnumerator ScreenCoverFadeIn()
    {
        StopCoroutine(ScreenCoverFadeOut());
        yield return null;
        spriteScreenCover.gameObject.SetActive(true);

        Color tc = spriteScreenCover.color;
        float time = 0.0f;
        while (time < 1)
        {
            tc.a = time;
            spriteScreenCover.color = tc;
            yield return null;
            time += spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
        }
        tc.a = 1;
        spriteScreenCover.color = tc;
    }

    /// <summary>
    /// Lowers the cover's alpha from 1 to 0 and then deactivates it, so it no longer sits over the
    /// scene.
    /// </summary>
    private IEnumerator ScreenCoverFadeOut()
    {
        StopCoroutine(ScreenCoverFadeIn());
        yield return null;
        Color tc = spriteScreenCover.color;
        float time = 1.0f;
        while (time > 0)
        {
            tc.a = time;
            spriteScreenCover.color = tc;
            yield return null;
            time -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
        }
        spriteScreenCover.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows only the tutorial step at tutorialIndex, or none if the index is past the end. It then
    /// advances the index while the game is in the tutorial and resets it to 0 otherwise.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        foreach (GameObject tutorialStep in tutorialStepObjectList)
        {
            tutorialStep.SetActive(false);
        }

        if(tutorialIndex < tutorialStepObjectList.Count)
        {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }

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
