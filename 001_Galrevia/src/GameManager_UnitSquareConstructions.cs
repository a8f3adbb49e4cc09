/*
 * Runs a unit-square area game: it loads questions from JSON, lights up a rectangle or a preset
 * shape of squares on a sliding blueprint, and lets the player dial a two-digit answer on two drag
 * wheels. Questions come from one flat list in normal mode, from per-difficulty lists in adaptive
 * learning mode, from a fixed 2 by 2 question in the tutorial, or from generated dummy data.
 * OnStart lays out the scene and starts the shake loop. The start and next-question hooks launch
 * GameLoopAnswerInput, which ends by storing the answer in userAnswerInput and calling
 * SubmitAnswer; the submit hooks then run GameLoopAnswerResult, which compares that string with
 * the question's answer and plays the construction result. The coroutines, FixedUpdate and the UI
 * callbacks coordinate only through shared flags: showPanelBlueprint slides the panels,
 * isChangingAnswer marks a drag in progress, tappedSubmit records a button press and shakeObjects
 * drives the shake.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager_UnitSquareConstructions : GameManager_ZapZapMath
{
    #region Server Data
    /// <summary>
    /// Parsed server response, set in DeserializeObjectFromJson; GetQuestions,
    /// GetQuestionResponseData and the normal and adaptive branches of GetCurrentQuestion all read
    /// through it.
    /// </summary>
    private JsonResponse_P252 questionData;
    #endregion

    #region Dummy Data
    /// <summary>
    /// Five generated questions from GenerateDummyQuestions, read only when useDummyData is set,
    /// indexed by the base class's current question index.
    /// </summary>
    private List<ResponseQuestion_P252> dummyQuestionList;
    #endregion

    #region UI Object References
    public UI2DSprite spriteScreenCover;
    public GameObject[] listObjectShake;
    public GameObject panelLaptop;
    /// <summary>
    /// Index 0 is the tens wheel and index 1 the ones wheel, because the submitted answer is
    /// currentUnit1 * 10 + currentUnit2 and currentUnit1 is driven by panel 0.
    /// </summary>
    public UIPanel[] panelAnswerUnit;
    /// <summary>
    /// The previous, current and next label arrays share the wheel indexing of panelAnswerUnit;
    /// RefreshInputValues fills all three for each wheel.
    /// </summary>
    public UILabel[] labelAnswerUnitPrevious;
    public UILabel[] labelAnswerUnitCurrent;
    public UILabel[] labelAnswerUnitNext;
    public GameObject objectButtonSubmit;
    public GameObject panelBlueprint;
    public UIPanel panelBlueprintContents;
    public GameObject panelBlueprintSideLeft;
    public GameObject panelBlueprintSideRight;
    /// <summary>
    /// Preset shapes picked by question_object_1 minus one, so shape "1" is element 0; in dummy
    /// data the answer is the number of sprites in the chosen list.
    /// </summary>
    public SpriteList_UnitSquareConstructions[] listSquareShape;
    /// <summary>
    /// Rows of the rectangle grid from top row 1 to row 10, where the index inside a row is the
    /// column; OnStart needs at least five entries in rows 1 to 5, and a rectangle question needs
    /// at least width entries in every row it uses.
    /// </summary>
    public UI2DSprite[] spriteSquareRow1;
    public UI2DSprite[] spriteSquareRow2;
    public UI2DSprite[] spriteSquareRow3;
    public UI2DSprite[] spriteSquareRow4;
    public UI2DSprite[] spriteSquareRow5;
    public UI2DSprite[] spriteSquareRow6;
    public UI2DSprite[] spriteSquareRow7;
    public UI2DSprite[] spriteSquareRow8;
    public UI2DSprite[] spriteSquareRow9;
    public UI2DSprite[] spriteSquareRow10;
    public UILabel labelQuestion;
    public GameObject foundationConstruction;
    public GameObject[] foundationBuildingCorrect;
    public GameObject foundationBuildingWrong;
    public ParticleSystem foundationSmoke;
    public UITweener[] tweenPositionGate;
    public AudioClip clipInput;
    public AudioClip clipClose;
    public AudioClip clipConstruction;
    /// <summary>
    /// Hint objects shown by the input loop once the player has been idle long enough; when the
    /// array is empty all idle-timer work is skipped.
    /// </summary>
    public GameObject[] objectPremotionHand;
    /// <summary>
    /// Seconds without a drag during the current question; reset at question start and on every
    /// frame of a drag.
    /// </summary>
    private float floatIdleTimer;
    public GameObject[] objectTutorialResult;
    /// <summary>
    /// Next tutorial step to show; GoToNextTutorialStep advances it during the tutorial, and a
    /// wrong tutorial answer sets it back to 0.
    /// </summary>
    private int tutorialIndex;
    public CorrectAnswerDisplay panelAnswerDisplay;
    public UILabel labelAnswerDisplayA;
    public UILabel labelAnswerDisplayB;
    public UILabel labelAnswerDisplayC;
    #endregion

    /// <summary>
    /// Each half of a shake lasts 1 / intensity seconds, so at 50 an offset lasts 0.02 s and a full
    /// up-and-back cycle takes 0.04 s.
    /// </summary>
    public float shakeObjectIntensity = 50f;
    /// <summary>
    /// Added and then subtracted in every shake cycle, so the objects return to their start
    /// positions after each full cycle.
    /// </summary>
    public Vector3 shakeObjectDirection = Vector3.up * 10f;
    /// <summary>
    /// Only the y value is used: FixedUpdate clamps the laptop's y between this value and 0.
    /// </summary>
    public Vector3 panelLaptopInitialPos = Vector3.down * 1000f;
    public float panelLaptopMoveSpeed = 1000f;
    /// <summary>
    /// One rest position per answer wheel, recorded in OnStart in the same order as
    /// panelAnswerUnit; FixedUpdate eases wheel i back toward entry i.
    /// </summary>
    private List<Vector3> panelAnswerUnitInitialPos = new List<Vector3>();
    /// <summary>
    /// Fraction of the remaining distance closed per fixed step is this rate times fixedDeltaTime,
    /// e.g. 8 * 0.02 = 0.16 with a 0.02 s step.
    /// </summary>
    public float panelAnswerUnitResetLerpRate = 8f;
    /// <summary>
    /// Distance in units that a wheel jumps per digit step; position and clip offset move by it in
    /// opposite directions so the digits appear to roll as FixedUpdate eases both back.
    /// </summary>
    public int labelAnswerUnitSwitchVerticalMove = 100;
    public Vector3 panelBlueprintInitialPos = Vector3.right * 1440f;
    public float panelBlueprintMoveSpeed = 1000f;
    /// <summary>
    /// Replaced in OnStart by the panel's real width and height, which then act as the full open
    /// size of the blueprint contents.
    /// </summary>
    private float panelBlueprintContentsViewWidth = 800f;
    private float panelBlueprintContentsViewHeight = 800f;
    /// <summary>
    /// Units per second by which the visible blueprint width grows or shrinks; at 2000 a width of
    /// 800 opens in 0.4 s.
    /// </summary>
    public float panelBlueprintContentsViewWidthAdjustRate = 2000f;
    public Color colorSquareInactive = new Color(0.3f, 0.3f, 0.3f);
    /// <summary>
    /// Submitted answer; reset to 0 at question start and only set when a wheel is nonzero, so a 0
    /// here means nothing valid has been submitted.
    /// </summary>
    private int currentAnswer;
    /// <summary>
    /// True slides the blueprint in and raises the laptop; false slides the blueprint out and
    /// lowers the laptop.
    /// </summary>
    private bool showPanelBlueprint;
    /// <summary>
    /// True between DragOn and DragOff; while set, wheels are not eased back and digit changes wait
    /// until release.
    /// </summary>
    private bool isChangingAnswer;
    /// <summary>
    /// Set by the submit button and consumed by the input loop or by the tutorial result wait, each
    /// of which clears it before waiting.
    /// </summary>
    private bool tappedSubmit;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    /// <summary>
    /// Decimal text of currentAnswer without leading zeros, e.g. 7 becomes "7", handed from the
    /// input loop to the result loop and compared by exact string match with the question's answer.
    /// </summary>
    string userAnswerInput = string.Empty;
    /// <summary>
    /// Parses the whole response; in adaptive mode it also reports, for each difficulty group, how
    /// many questions it holds. int.Parse throws on a non-numeric difficulty, and Dictionary.Add
    /// throws if two groups share a difficulty.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P252>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Online setup only; the per-difficulty counts below are reported whether or not the
            // manager is online.
            if (AdaptiveLearningManager.Instance.GetIsOnline())
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

            Dictionary<int, int> allQuestionsDictionary = new Dictionary<int, int>();
            int dataCount = questionData.data.all_questions.Count;
            for (int i = 0; i < dataCount; i++)
            {
                allQuestionsDictionary.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(allQuestionsDictionary);
        }
    }

    /// <summary>
    /// Linear search of the difficulty groups by exact string match, so "1" matches "1" but not
    /// "01"; returns the first matching list, or null when no group matches.
    /// </summary>
    private List<ResponseQuestion_P252> GetQuestions(string difficulty)
    {
        int dataCount = questionData.data.all_questions.Count;
        for (int i = 0; i < dataCount; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
                return questionData.data.all_questions[i].questions;
        }

        return null;
    }

    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Checks the sources in a fixed priority order: tutorial, dummy data, normal mode, adaptive
    /// mode, and finally the same fixed question as the tutorial when no mode applies.
    /// </summary>
    protected ResponseQuestion_P252 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
            return new ResponseQuestion_P252() { id = "0", question = "What is the Area?", question_object_1 = "0", question_object_2 = "2,2", answer = "4", difficulty = "1" };

        if (useDummyData)
            return dummyQuestionList[GetCurrentQuestionIndex()];

        if (GameSetting.IsNormalGameMode())
            return questionData.data.questions[GetCurrentQuestionIndex()];

        if (GameSetting.IsAdaptiveLearningMode())
        {
            int difficultyID = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
            List<ResponseQuestion_P252> questions = GetQuestions(difficultyID.ToString());
            int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

            // The adaptive manager's difficulty and index pick the group and position; a
            // difficulty with no group makes GetQuestions return null, and indexing that null list
            // throws.
            return questions[questionIndex];
        }

        return new ResponseQuestion_P252() { id = "0", question = "What is the Area?", question_object_1 = "0", question_object_2 = "2,2", answer = "4", difficulty = "1" };
    }

    #region Game Logic and Flow
    /// <summary>
    /// Puts every animated piece in its hidden starting state, records the wheel rest positions,
    /// shows a default 5 by 5 grid and starts the shake coroutine that then runs for the rest of
    /// the scene.
    /// </summary>
    protected override void OnStart()
    {
        spriteScreenCover.gameObject.SetActive(false);

        panelBlueprint.SetActive(true);
        panelBlueprint.transform.localPosition = panelBlueprintInitialPos;
        // The full size is saved before the contents are collapsed to zero width, because
        // FixedUpdate clamps the width it reopens to against this saved value.
        panelBlueprintContentsViewWidth = panelBlueprintContents.width;
        panelBlueprintContentsViewHeight = panelBlueprintContents.height;
        panelBlueprintContents.SetRect(0, 0, 0, panelBlueprintContentsViewHeight);

        panelLaptop.SetActive(true);
        panelLaptop.transform.localPosition = panelLaptopInitialPos;
        // FixedUpdate indexes this list by wheel number, so it needs one entry per panelAnswerUnit
        // in the same order.
        for (int i = 0; i < panelAnswerUnit.Length; i++)
            panelAnswerUnitInitialPos.Add(panelAnswerUnit[i].transform.localPosition);

        foundationConstruction.SetActive(false);
        for (int i = 0; i < foundationBuildingCorrect.Length; i++)
            foundationBuildingCorrect[i].SetActive(false);
        foundationBuildingWrong.SetActive(false);
        foundationSmoke.Stop();

        for (int i = 0; i < spriteSquareRow1.Length; i++)
            spriteSquareRow1[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow2.Length; i++)
            spriteSquareRow2[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow3.Length; i++)
            spriteSquareRow3[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow4.Length; i++)
            spriteSquareRow4[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow5.Length; i++)
            spriteSquareRow5[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow6.Length; i++)
            spriteSquareRow6[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow7.Length; i++)
            spriteSquareRow7[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow8.Length; i++)
            spriteSquareRow8[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow9.Length; i++)
            spriteSquareRow9[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow10.Length; i++)
            spriteSquareRow10[i].gameObject.SetActive(false);
        // Each of rows 1 to 5 needs at least five sprites here or this loop throws.
        for (int i = 0; i < 5; i++) // Re-activate 5x5 squares by default
        {
            spriteSquareRow1[i].gameObject.SetActive(true);
            spriteSquareRow2[i].gameObject.SetActive(true);
            spriteSquareRow3[i].gameObject.SetActive(true);
            spriteSquareRow4[i].gameObject.SetActive(true);
            spriteSquareRow5[i].gameObject.SetActive(true);
        }

        if(objectPremotionHand.Length > 0)
        {
            foreach(var o in objectPremotionHand)
            {
                o.SetActive(false);
            }
        }

        // The voice-over manager is optional in the scene, so it is only initialized when an
        // instance exists.
        if (SingletonForScene<VoiceOverAssetBundleManager>.Instance != null)
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        StartCoroutine(ShakeEffect());
    }

    /// <summary>
    /// In adaptive mode each question the manager initializes or replays starts the input loop
    /// through ProceedToPlayingGame.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized += ProceedToPlayingGame;
            AdaptiveLearningManager.Instance.onQuestionReplayed += ProceedToPlayingGame;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    protected override void OnGameStarted()
    {
        StartCoroutine(GameLoopAnswerInput());
    }

    protected override void OnGameEnded()
    {
    }

    protected override void InitializeQuestion()
    {
    }

    /// <summary>
    /// Each call shows the tutorial step at tutorialIndex, or starts the practice question once all
    /// steps have been shown.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        GoToNextTutorialStep();
    }

    protected override void ProceedToPlayingGame()
    {
        RunNextQuestionAnimation();
    }

    protected override void OnAnswerSubmitted()
    {
    }

    /// <summary>
    /// Result handling for a real question, which updates score and progress.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(GameLoopAnswerResult());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        // The tutorial flag skips the correct-count increase and progress update and waits for a
        // tap on a result screen instead.
        StartCoroutine(GameLoopAnswerResult(true));
    }

    protected override void RunNextQuestionAnimation()
    {
        StartCoroutine(GameLoopAnswerInput());
    }
    #endregion

    #region Dummy Data
    /// <summary>
    /// Flips a coin between two sets of five questions: random rectangles, or random preset shapes.
    /// Example rectangle: height 3 and width 4 give question_object_2 "3,4" and answer "12".
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        Debug.Log("Dummy questions being created.");
        dummyQuestionList = new List<ResponseQuestion_P252>();
        if (Random.Range(0f, 1f) < 0.5f) // Constant appearance
        {
            for (int i = 0; i < 5; i++)
            {
                // The integer Random.Range excludes its upper bound, so each side is 1 to 10,
                // matching the ten grid rows.
                int width = Random.Range(1, 11);
                int height = Random.Range(1, 11);
                ResponseQuestion_P252 q = new ResponseQuestion_P252();
                q.id = i.ToString();
                q.question = "What is the Area?";
                q.question_object_1 = "0";
                q.question_object_2 = height.ToString() + "," + width.ToString();
                q.answer = (width * height).ToString();
                q.difficulty = "1";
                dummyQuestionList.Add(q);

                Debug.Log((i + 1).ToString() + ": " + q.question + " | Shape #" + q.question_object_1 + " | " + q.question_object_2 + " | " + q.answer);
            }
        }
        else // Constant area
        {
            for (int i = 0; i < 5; i++)
            {
                ResponseQuestion_P252 q = new ResponseQuestion_P252();
                q.id = i.ToString();
                q.question = "What is the Area?";
                // The integer Random.Range gives 0 to Length - 1; adding 1 makes the shape number
                // 1-based, as GameLoopAnswerInput expects.
                q.question_object_1 = (Random.Range(0, listSquareShape.Length) + 1).ToString();
                q.question_object_2 = "0";
                q.answer = (listSquareShape[int.Parse(q.question_object_1) - 1].listSpriteSquare.Length).ToString();
                q.difficulty = "1";
                dummyQuestionList.Add(q);

                Debug.Log((i + 1).ToString() + ": " + q.question + " | Shape #" + q.question_object_1 + " | " + q.question_object_2 + " | " + q.answer);
            }
        }
    }
    #endregion

    #region MonoBehaviors
    /// <summary>
    /// Moves the panels by time on each fixed step. Example: at speed 1000 the blueprint covers
    /// 1440 units in 1.44 s, and only then does its contents width open at 2000 units per second.
    /// </summary>
    private void FixedUpdate()
    {
        float panelBlueprintLocalPosX = panelBlueprint.transform.localPosition.x;
        if (showPanelBlueprint)
            panelBlueprintLocalPosX -= Time.fixedDeltaTime * panelBlueprintMoveSpeed;
        else
            panelBlueprintLocalPosX += Time.fixedDeltaTime * panelBlueprintMoveSpeed;
        // Keeps x between the on-screen position 0 and the hidden position, which assumes
        // panelBlueprintInitialPos.x is positive.
        panelBlueprintLocalPosX = Mathf.Clamp(panelBlueprintLocalPosX, 0f, panelBlueprintInitialPos.x);
        // Writes only the x value, so the blueprint's y and z are forced to 0.
        panelBlueprint.transform.localPosition = Vector3.right * panelBlueprintLocalPosX;

        // Move blueprint and side clipped sprites
        float newPanelBlueprintContentsViewWidth = panelBlueprintContents.width;
        // The contents widen only once the panel is within 1 unit of its on-screen spot and begin
        // narrowing as soon as it leaves, so they are revealed after the slide-in finishes.
        if (panelBlueprintLocalPosX < 1f)
            newPanelBlueprintContentsViewWidth += panelBlueprintContentsViewWidthAdjustRate * Time.fixedDeltaTime;
        else
            newPanelBlueprintContentsViewWidth -= panelBlueprintContentsViewWidthAdjustRate * Time.fixedDeltaTime;
        newPanelBlueprintContentsViewWidth = Mathf.Clamp(newPanelBlueprintContentsViewWidth, 0f, panelBlueprintContentsViewWidth);
        panelBlueprintContents.SetRect(0, 0, newPanelBlueprintContentsViewWidth, panelBlueprintContentsViewHeight);
        // The side pieces sit 4 units inside each edge of the visible region, e.g. at ±396 for a
        // width of 800, so they track the opening edges.
        panelBlueprintSideLeft.transform.localPosition = Vector3.left * (newPanelBlueprintContentsViewWidth * 0.5f - 4f);
        panelBlueprintSideRight.transform.localPosition = Vector3.right * (newPanelBlueprintContentsViewWidth * 0.5f - 4f);

        // Despite its name this value is the laptop's y: it rises toward 0 while the blueprint is
        // shown and drops toward panelLaptopInitialPos.y while hidden.
        float panelLaptopLocalPosX = panelLaptop.transform.localPosition.y;
        if (showPanelBlueprint)
            panelLaptopLocalPosX += Time.fixedDeltaTime * panelLaptopMoveSpeed;
        else
            panelLaptopLocalPosX -= Time.fixedDeltaTime * panelLaptopMoveSpeed;
        panelLaptopLocalPosX = Mathf.Clamp(panelLaptopLocalPosX, panelLaptopInitialPos.y, 0f);
        // Writes only y, so the laptop's x and z are forced to 0.
        panelLaptop.transform.localPosition = Vector3.up * panelLaptopLocalPosX;

        // While no drag is active, each wheel eases back to its rest position with zero clip
        // offset; after a digit jump in the input loop this easing is the visible roll.
        if (!isChangingAnswer)
        {
            for (int i = 0; i < panelAnswerUnit.Length; i++)
            {
                panelAnswerUnit[i].transform.localPosition = Vector3.Lerp(panelAnswerUnit[i].transform.localPosition, panelAnswerUnitInitialPos[i], panelAnswerUnitResetLerpRate * Time.fixedDeltaTime);
                panelAnswerUnit[i].clipOffset = Vector3.Lerp(panelAnswerUnit[i].clipOffset, Vector3.zero, panelAnswerUnitResetLerpRate * Time.fixedDeltaTime);
            }
        }
    }

    /// <summary>
    /// Only records the tap; the input loop or the tutorial result wait acts on it on its next
    /// frame.
    /// </summary>
    public void TapButtonSubmit()
    {
        tappedSubmit = true;
    }

    /// <summary>
    /// DragOn and DragOff bracket a drag on the wheels; the input loop applies at most one digit
    /// step per wheel after each release.
    /// </summary>
    public void DragOn()
    {
        isChangingAnswer = true;
    }

    public void DragOff()
    {
        isChangingAnswer = false;
    }
    #endregion

    #region Game Loop Coroutines
    /// <summary>
    /// Prepares and plays one question, then polls once per frame until a nonzero answer is
    /// submitted. The cover fade takes about 0.67 s each way at rate 1.5, so the shape and
    /// foundations change while the screen is fully covered.
    /// </summary>
    IEnumerator GameLoopAnswerInput()
    {
        yield return null;

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
            yield return new WaitForSeconds(0.5f);

        ResponseQuestion_P252 _question = GetCurrentQuestion();
        Debug.Log("Question " + _question.question + " | Answer " + _question.answer);
        labelQuestion.text = GameSetting.GetLocalizedString(_question.question);
        currentAnswer = 0;
        int currentUnit1 = 0, currentUnit2 = 0;
        // The chained assignment clears both flags, so a submit tap made before this question does
        // not count.
        bool changeAnswer = tappedSubmit = false;
        floatIdleTimer = 0f;

        for (int i = 0; i < spriteSquareRow1.Length; i++)
            spriteSquareRow1[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow2.Length; i++)
            spriteSquareRow2[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow3.Length; i++)
            spriteSquareRow3[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow4.Length; i++)
            spriteSquareRow4[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow5.Length; i++)
            spriteSquareRow5[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow6.Length; i++)
            spriteSquareRow6[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow7.Length; i++)
            spriteSquareRow7[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow8.Length; i++)
            spriteSquareRow8[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow9.Length; i++)
            spriteSquareRow9[i].gameObject.SetActive(false);
        for (int i = 0; i < spriteSquareRow10.Length; i++)
            spriteSquareRow10[i].gameObject.SetActive(false);

        // Shape "0" builds a rectangle from question_object_2 in the form "height,width"; any
        // other value is a 1-based preset shape number.
        if (_question.question_object_1 == "0") // Shape by width and length
        {
            string[] dimensions = _question.question_object_2.Split(',');
            // int.Parse throws on a non-number; a height above 10 still shows only 10 rows, and a
            // width larger than a row's length throws when that column is indexed.
            int height = int.Parse(dimensions[0]);
            int width = int.Parse(dimensions[1]);
            for (int i = 0; i < width; i++)
            {
                spriteSquareRow1[i].gameObject.SetActive(true);
                // Restarts the fade tween so each newly shown square fades in again for this
                // question.
                spriteSquareRow1[i].GetComponentInChildren<TweenAlpha>().ResetToBeginning();
                // Row k lights column i only when height is at least k; for "3,4" columns 0 to 3
                // of rows 1 to 3 light, 12 squares in all.
                if (height >= 2)
                {
                    spriteSquareRow2[i].gameObject.SetActive(true);
                    spriteSquareRow2[i].GetComponentInChildren<TweenAlpha>().ResetToBeginning();
                }
                if (height >= 3)
                {
                    spriteSquareRow3[i].gameObject.SetActive(true);
                    spriteSquareRow3[i].GetComponentInChildren<TweenAlpha>().ResetToBeginning();
                }
                if (height >= 4)
                {
                    spriteSquareRow4[i].gameObject.SetActive(true);
                    spriteSquareRow4[i].GetComponentInChildren<TweenAlpha>().ResetToBeginning();
                }
                if (height >= 5)
                {
                    spriteSquareRow5[i].gameObject.SetActive(true);
                    spriteSquareRow5[i].GetComponentInChildren<TweenAlpha>().ResetToBeginning();
                }
                if (height >= 6)
                {
                    spriteSquareRow6[i].gameObject.SetActive(true);
                    spriteSquareRow6[i].GetComponentInChildren<TweenAlpha>().ResetToBeginning();
                }
                if (height >= 7)
                {
                    spriteSquareRow7[i].gameObject.SetActive(true);
                    spriteSquareRow7[i].GetComponentInChildren<TweenAlpha>().ResetToBeginning();
                }
                if (height >= 8)
                {
                    spriteSquareRow8[i].gameObject.SetActive(true);
                    spriteSquareRow8[i].GetComponentInChildren<TweenAlpha>().ResetToBeginning();
                }
                if (height >= 9)
                {
                    spriteSquareRow9[i].gameObject.SetActive(true);
                    spriteSquareRow9[i].GetComponentInChildren<TweenAlpha>().ResetToBeginning();
                }
                if (height >= 10)
                {
                    spriteSquareRow10[i].gameObject.SetActive(true);
                    spriteSquareRow10[i].GetComponentInChildren<TweenAlpha>().ResetToBeginning();
                }
            }
        }
        else // Shape by area
        {
            // Shows every sprite in the chosen preset list; these are not restarted through their
            // tween as the rectangle squares are.
            SpriteList_UnitSquareConstructions spriteList = listSquareShape[int.Parse(_question.question_object_1) - 1];
            for (int i = 0; i < spriteList.listSpriteSquare.Length; i++)
            {
                spriteList.listSpriteSquare[i].gameObject.SetActive(true);
            }
        }

        spriteScreenCover.gameObject.SetActive(true);

        float t0 = 0f;
        while (t0 < 1f)
        {
            spriteScreenCover.alpha = t0;
            yield return null;
            t0 += Time.deltaTime * 1.5f;
        }
        spriteScreenCover.alpha = 1f;

        foundationConstruction.SetActive(true);
        for (int i = 0; i < foundationBuildingCorrect.Length; i++)
            foundationBuildingCorrect[i].SetActive(false);
        foundationBuildingWrong.SetActive(false);
        objectButtonSubmit.SetActive(true);

        // Both wheels show 0 with neighbours 9 and 1, matching the counters reset above.
        RefreshInputValues(0, 0);

        yield return new WaitForSeconds(0.2f);

        float t1 = 1f;
        while (t1 > 0f)
        {
            spriteScreenCover.alpha = t1;
            yield return null;
            t1 -= Time.deltaTime * 1.5f;
        }
        spriteScreenCover.gameObject.SetActive(false);

        yield return new WaitForSeconds(0.7f);

        // FixedUpdate sees this flag and slides the blueprint in and the laptop up over the
        // following fixed steps.
        showPanelBlueprint = true;
        if (GameSetting.IsAdaptiveLearningMode())
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();

        // One pass per frame; the only exit is the break on a valid submit.
        while (true)
        {
            // A drag is applied on the first frame after release: each wheel's clip offset shows
            // the drag direction, and any offset past 0.01 in either direction moves that wheel
            // exactly one digit, however far it was dragged.
            if (!isChangingAnswer && changeAnswer)
            {
                changeAnswer = false;
                int switchValue = labelAnswerUnitSwitchVerticalMove;
                float switchThreshold = 0.01f;

                Debug.Log(panelAnswerUnit[0].clipOffset.y + ", " + panelAnswerUnit[1].clipOffset.y);

                if (panelAnswerUnit[0].clipOffset.y <= -switchThreshold)
                {
                    GetSoundManager().PlaySoundEffect(clipInput, 1f);
                    currentUnit1 -= 1;
                    // Shifting position and clip offset by opposite amounts keeps the visible
                    // digits in place for this frame, and FixedUpdate then eases both back, which
                    // animates the roll.
                    panelAnswerUnit[0].transform.localPosition += Vector3.down * switchValue;
                    panelAnswerUnit[0].clipOffset += Vector2.up * switchValue;
                }
                else if (panelAnswerUnit[0].clipOffset.y >= switchThreshold)
                {
                    GetSoundManager().PlaySoundEffect(clipInput, 1f);
                    currentUnit1 += 1;
                    panelAnswerUnit[0].transform.localPosition += Vector3.up * switchValue;
                    panelAnswerUnit[0].clipOffset += Vector2.down * switchValue;
                }

                if (panelAnswerUnit[1].clipOffset.y <= -switchThreshold)
                {
                    GetSoundManager().PlaySoundEffect(clipInput, 1f);
                    currentUnit2 -= 1;
                    panelAnswerUnit[1].transform.localPosition += Vector3.down * switchValue;
                    panelAnswerUnit[1].clipOffset += Vector2.up * switchValue;
                }
                else if (panelAnswerUnit[1].clipOffset.y >= switchThreshold)
                {
                    GetSoundManager().PlaySoundEffect(clipInput, 1f);
                    currentUnit2 += 1;
                    panelAnswerUnit[1].transform.localPosition += Vector3.up * switchValue;
                    panelAnswerUnit[1].clipOffset += Vector2.down * switchValue;
                }

                // Wraps each digit, so going below 0 gives 9 and going above 9 gives 0.
                if (currentUnit1 < 0) currentUnit1 = 9;
                if (currentUnit1 > 9) currentUnit1 = 0;
                if (currentUnit2 < 0) currentUnit2 = 9;
                if (currentUnit2 > 9) currentUnit2 = 0;
                
                RefreshInputValues(currentUnit1, currentUnit2);
            }
            else if(isChangingAnswer)
            {
                // Marks a pending change for release and keeps the idle timer at zero while the
                // player is dragging.
                changeAnswer = true;
                floatIdleTimer = 0f;
            }

            if (tappedSubmit)
            {
                tappedSubmit = false;
                GetSoundManager().PlaySoundEffect(clipInput, 1f);
                // With wheels 1 and 2 the answer is 12; with both at 0 currentAnswer stays 0, so
                // the tap only plays a sound and the loop continues.
                if (currentUnit1 > 0 || currentUnit2 > 0)
                    currentAnswer = currentUnit1 * 10 + currentUnit2;
                if (currentAnswer > 0)
                    break;
            }

            // The idle timer only counts when hint objects exist and no drag is in progress.
            if(objectPremotionHand.Length > 0)
            {
                if(!isChangingAnswer)
                {
                    floatIdleTimer += Time.deltaTime;
                }

                foreach(GameObject o in objectPremotionHand)
                {
                    // The hint hand appears after 5 idle seconds at difficulty 1, and
                    // after 10 seconds otherwise. Dragging resets the timer, and the timer does
                    // not count up while a drag is in progress.
                    o.SetActive((GetPlayingDifficultyLevel() == 1 && floatIdleTimer > 5f) || floatIdleTimer > 10f);
                }
            }

            yield return null;
        }

        // Hides the hints as soon as an answer is accepted.
        if (objectPremotionHand.Length > 0)
        {
            foreach (GameObject o in objectPremotionHand)
            {
                o.SetActive(false);
            }
        }

        Debug.Log("Answer submitted: " + currentAnswer.ToString());
        GetSoundManager().PlaySoundEffect(clipConstruction, 1f);
        objectButtonSubmit.SetActive(false);

        // SubmitAnswer is called after userAnswerInput is set, so the result coroutine reads this
        // question's answer.
        userAnswerInput = currentAnswer.ToString();
        SubmitAnswer();
    }

    /// <summary>
    /// Plays the construction sequence, shows a correct or wrong building, then scores in a way
    /// that depends on game mode and tutorial flag; every path after the first 3.5 s moves the game
    /// on to the next question, the end of the game, the tutorial or the adaptive manager's
    /// progress.
    /// </summary>
    IEnumerator GameLoopAnswerResult(bool isTutorial = false)
    {
        JsonAnswer userAnswer = new JsonAnswer();

        foundationSmoke.Play();

        // ShakeEffect checks this flag at the start of each cycle, so objects shake during the 2 s
        // the gates are closed.
        shakeObjects = true;
        showPanelBlueprint = false;
        GetSoundManager().PlaySoundEffect(clipClose, 1f);
        for (int i = 0; i < tweenPositionGate.Length; i++)
            tweenPositionGate[i].PlayReverse();
        yield return new WaitForSeconds(2f);

        // The answer is checked against whatever GetCurrentQuestion returns at this point.
        ResponseQuestion_P252 _currentQuestion = GetCurrentQuestion();
        for (int i = 0; i < tweenPositionGate.Length; i++)
            tweenPositionGate[i].PlayForward();
        shakeObjects = false;

        foundationConstruction.SetActive(false);
        // Exact string comparison, e.g. input "12" matches answer "12".
        bool isAnswerCorrect = (userAnswerInput == _currentQuestion.answer);
        if (isAnswerCorrect)
            foundationBuildingCorrect[Random.Range(0, foundationBuildingCorrect.Length)].SetActive(true);
        else
            foundationBuildingWrong.SetActive(true);

        yield return new WaitForSeconds(1.5f);

        if (GameSetting.IsNormalGameMode())
        {
            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
                if(!isTutorial)
                    IncreaseUserCorrectCount();

                userAnswer.correct = "1";

                ShowCorrect();
                // The score label shows the correct count times 1000, e.g. 3 correct answers show
                // "3000".
                UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();

                yield return new WaitForSeconds(2f);

                if (!isTutorial)
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                else
                {
                    // In the tutorial the result screen stays up until the next submit tap; the
                    // flag is cleared first so an earlier tap cannot close it at once.
                    objectTutorialResult[0].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit == true);
                    objectTutorialResult[0].SetActive(false);
                }
            }
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
                userAnswer.correct = "0";

                ShowWrong();

                yield return new WaitForSeconds(2f);

                if (!isTutorial)
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                else
                {
                    objectTutorialResult[1].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit == true);
                    objectTutorialResult[1].SetActive(false);
                }
            }

            if (!isTutorial)
            {
                // Outside the tutorial every answer is recorded with the question id and the typed
                // text before the game moves on.
                userAnswer.question_id = _currentQuestion.id;
                userAnswer.answer = userAnswerInput;

                AddUserAnswerIntoList(userAnswer);
                if (!isAnswerCorrect)
                {
                    // In accuracy mode, the first wrong answer resets the count and ends the
                    // game. Other game types move on to the next question.
                    if (gameTypeID == GameSetting.GameTypeID.ACCURACY)
                    {
                        ResetUserCorrectCount();
                        EndGame();
                    }
                    else
                        NextQuestion();
                }
                else
                    NextQuestion();
            }
            else
            {
                // A correct tutorial answer starts the real game; a wrong one restarts the
                // tutorial from its first step.
                if (isAnswerCorrect)
                {
                    StartGame();
                }
                else
                {
                    tutorialIndex = 0;
                    ProceedToGameTutorial();
                }
            }
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
                // Unlike normal mode, adaptive mode has no tutorial branch here, so every correct
                // answer raises the count.
                IncreaseUserCorrectCount();

                userAnswer.correct = "1";

                ShowCorrect();
            }
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
                userAnswer.correct = "0";

                ShowWrong();

                labelAnswerDisplayA.text = GameSetting.GetLocalizedString(_currentQuestion.question);
                // The answer is shown split into tens and ones digits to match the two wheels,
                // e.g. "36" shows "3" and "6"; int.Parse throws on a non-numeric answer.
                labelAnswerDisplayB.text = ((int.Parse(_currentQuestion.answer)/ 10)).ToString();
                labelAnswerDisplayC.text = ((int.Parse(_currentQuestion.answer) % 10)).ToString();

                yield return new WaitForSeconds(1.5f);

                panelAnswerDisplay.PlayCorrectPanelIn();

                yield return new WaitForSeconds(3f);

                panelAnswerDisplay.PlayCorrectPanelOut();

                yield return new WaitForSeconds(0.5f);
            }

            // The do-while always yields at least one frame before checking whether the feedback
            // animation is still playing.
            do
                yield return null;
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());

            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = userAnswerInput;

            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        }
    }

    /// <summary>
    /// Hides every step object, then shows the step at tutorialIndex with the blueprint open, or
    /// closes the blueprint and starts the practice question once the index passes the last step.
    /// Example with 3 steps: calls with index 0, 1 and 2 show steps, and the fourth call starts the
    /// question.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        for (int i = 0; i < tutorialStepObjectList.Count; i++)
            tutorialStepObjectList[i].SetActive(false);

        if (tutorialIndex < tutorialStepObjectList.Count)
        {
            showPanelBlueprint = true;
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }
        else
        {
            showPanelBlueprint = false;
            RunNextQuestionAnimation();
        }

        // The index only advances while the game status is tutorial; in any other status it goes
        // back to 0.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
            tutorialIndex += 1;
        else
            tutorialIndex = 0;
    }
    #endregion

    #region Inputs and Calculation
    /// <summary>
    /// Writes each wheel's current digit and its neighbours with wrap-around, e.g. 0 shows previous
    /// "9" and next "1", and 9 shows previous "8" and next "0".
    /// </summary>
    void RefreshInputValues(int unit1, int unit2)
    {
        labelAnswerUnitCurrent[0].text = unit1.ToString();
        labelAnswerUnitCurrent[1].text = unit2.ToString();

        if (unit1 > 0)
            labelAnswerUnitPrevious[0].text = (unit1 - 1).ToString();
        else
            labelAnswerUnitPrevious[0].text = "9";
        if (unit1 < 9)
            labelAnswerUnitNext[0].text = (unit1 + 1).ToString();
        else
            labelAnswerUnitNext[0].text = "0";

        if (unit2 > 0)
            labelAnswerUnitPrevious[1].text = (unit2 - 1).ToString();
        else
            labelAnswerUnitPrevious[1].text = "9";
        if (unit2 < 9)
            labelAnswerUnitNext[1].text = (unit2 + 1).ToString();
        else
            labelAnswerUnitNext[1].text = "0";
    }
    #endregion

    #region Shader Effects
    /// <summary>
    /// Set by GameLoopAnswerResult and read by ShakeEffect at the top of each cycle.
    /// </summary>
    bool shakeObjects;
    /// <summary>
    /// Runs from OnStart for the life of the scene; the flag is checked only at the start of a
    /// cycle, so a started cycle always subtracts the offset it added and objects end where they
    /// began.
    /// </summary>
    IEnumerator ShakeEffect()
    {
        yield return null;
        while (true)
        {
            if (shakeObjects)
            {
                for (int i = 0; i < listObjectShake.Length; i++)
                    listObjectShake[i].transform.localPosition += shakeObjectDirection;
                yield return new WaitForSeconds(1f / shakeObjectIntensity);
                for (int i = 0; i < listObjectShake.Length; i++)
                    listObjectShake[i].transform.localPosition -= shakeObjectDirection;
                yield return new WaitForSeconds(1f / shakeObjectIntensity);
            }
            else
                yield return null;
        }
    }
    #endregion

    #region Internal Classes
    /// <summary>
    /// Top-level JSON shape: data holds the flat list used in normal mode and the per-difficulty
    /// groups used in adaptive mode.
    /// </summary>
    public class JsonResponse_P252 : JsonResponse
    {
        public ResponseData_P252 data { get; set; }
    }

    public class ResponseData_P252 : ResponseData
    {
        public List<ResponseQuestion_P252> questions { get; set; }
        public List<ResponseData_P252_Question> all_questions { get; set; }
    }

    /// <summary>
    /// One adaptive group; difficulty is a string that GetQuestions matches exactly and
    /// DeserializeObjectFromJson parses as an int.
    /// </summary>
    public class ResponseData_P252_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P252> questions { get; set; }
    }

    /// <summary>
    /// question_object_1 is "0" for a rectangle or a 1-based preset shape number; question_object_2
    /// is "height,width" for a rectangle.
    /// </summary>
    public class ResponseQuestion_P252 : ResponseQuestion
    {
        public string question_object_1;
        public string question_object_2;
    }
    #endregion
}
