using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class GameManager_JunkPlot2 : GameManager_ZapZapMath {
    /// <summary>
    /// Parsed server response, set by DeserializeObjectFromJson and read by GetQuestions,
    /// GetCurrentQuestion and GetQuestionResponseData, so those calls assume deserialization has
    /// already run.
    /// </summary>
    private JsonResponse_P295 questionData;

    //Assets

    public UI2DSprite prefabJunkMeasure;
    /// <summary>
    /// Screen pixels per unit of length. A junk item of length 7 becomes 7 * 50 + 1 = 351 pixels
    /// tall, and the ruler is scaled by pixelPerUnit / 50, so at the default of 50 the ruler stays
    /// at scale 1 and the two keep the same proportion whatever value is set.
    /// </summary>
    public float pixelPerUnit = 50f;
    public GameObject junkMeasureParent;
    /// <summary>
    /// One of these is picked at random per junk item; its aspect ratio decides the item's width
    /// once the height is fixed by length.
    /// </summary>
    public Sprite[] listJunkMeasureSprite;

    public GameObject objectRulerButtonIcon;
    public UIWidget objectRuler;

    public UI2DSprite spriteRuler;
    /// <summary>
    /// Captured once in OnStart before anything moves it, so each new question can put the ruler
    /// back at the scene position.
    /// </summary>
    private Vector3 objectRulerPositionInitial;

    /// <summary>
    /// Indexed 0 to 4 by the five-point loop, so these arrays and the mixed-fraction arrays below
    /// each need at least five entries.
    /// </summary>
    public UILabel[] labelPlotPoint;
    public GameObject[] groupPlotMixedFraction;
    public UILabel[] labelMixedFractionWhole;
    public UILabel[] labelMixedFractionNumerator;
    public UILabel[] labelMixedFractionDenominator;
    /// <summary>
    /// The loop reads listAnswerKnob[0] to listAnswerKnob[4] every frame, so it needs at least five
    /// knobs; all entries are reset per question.
    /// </summary>
    public AnswerKnob_JunkRecycler[] listAnswerKnob;

    /// <summary>
    /// One array of pip sprites per plot point; ShowPips lights the first N entries of the matching
    /// array, where N is the count chosen for that point.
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
    /// Read by ShakeObjectsPassively: true while a question is being answered, false from
    /// submission until the next question starts.
    /// </summary>
    private bool objectShakePassive;

    public GameObject[] spriteResultCorrect;
    public Vector3 spriteResultSpawnPos;
    public UI2DSprite spriteResultAttention;
    public UI2DSprite[] spriteFailSmoke;

    public UI2DSprite spriteScreenCover;

    public GameObject[] objectTutorialResult;
    /// <summary>
    /// Index of the next tutorial step to show; GoToNextTutorialStep advances it and a failed
    /// tutorial answer puts it back to 0.
    /// </summary>
    private int tutorialIndex;

    public AudioClip clipAnswerChange;
    public AudioClip clipLeverActivate;
    public AudioClip clipJunkDrop;
    public AudioClip clipMachineShake;
    public AudioClip clipProducePart;
    public AudioClip clipMachineBreak;

    public GameObject[] objectPremotionHand;

    /// <summary>
    /// Seconds since the player last acted; knob changes, EnableTool and a new question reset it,
    /// and the answer loop uses it to show the hint hand.
    /// </summary>
    private float floatIdleTimer;

    public CorrectAnswerDisplay panelAnswerDisplay;
    public UILabel[] labelAnswerDisplayA;
    public UILabel[] labelAnswerDisplayB;
    public UILabel[] labelAnswerDisplayC;
    public UILabel[] labelAnswerDisplayD;

    public UI2DSprite[] spriteAnswerDisplayPip1;
    public UI2DSprite[] spriteAnswerDisplayPip2;
    public UI2DSprite[] spriteAnswerDisplayPip3;
    public UI2DSprite[] spriteAnswerDisplayPip4;
    public UI2DSprite[] spriteAnswerDisplayPip5;

    /// <summary>
    /// Filled by GenerateDummyQuestions and read by GetCurrentQuestion only when useDummyData is
    /// set.
    /// </summary>
    private List<ResponseQuestion_P295> dummyQuestionList = new List<ResponseQuestion_P295>();

    /// <summary>
    /// Junk sprites of the current question; destroyed and refilled at the start of each question,
    /// moved into a row during input and dropped away in GameResult.
    /// </summary>
    private List<UI2DSprite> listJunkSpawned = new List<UI2DSprite>();
    /// <summary>
    /// Centre of the row the junk items ease towards; items are spawned 2000 units above it so they
    /// slide down into place.
    /// </summary>
    public Vector3 junkSpawnPositionCenter = Vector3.up * 250f;
    public float junkSpawnHorizontalMargin = 150f;
    public Vector3 junkEndPosition = Vector3.down * 600f;
    /// <summary>
    /// Fraction of the remaining distance covered per second by Lerp; at 60 fps each frame moves 16
    /// * 0.0167 ≈ 0.27 of the gap, so items ease in and slow as they arrive.
    /// </summary>
    public float junkMoveLerpRate = 16f;

    /// <summary>
    /// Half-extents of the box the ruler is clamped to each frame: x within ±450 and y within ±300.
    /// </summary>
    public Vector2 objectRulerPositionBound = new Vector2(450f, 300f);

    /// <summary>
    /// Set by TapButtonSubmit and consumed by the answer loop; the tutorial result panels also wait
    /// on it, so the loop and GameResult clear it before each wait.
    /// </summary>
    private bool tappedSubmit = false;
    public float spriteLeverSubmitAdjustRate = 1f;
    /// <summary>
    /// The lever handle's vertical scale dips from 1 to this value and springs back during
    /// LeverAnimation.
    /// </summary>
    public float spriteLeverSubmitAdjustTarget = 0.4f;

    public float objectShakeOnSubmitStrength = 10f;
    public float objectShakeOnSubmitIntensity = 0.04f;
    /// <summary>
    /// Total time of the submit shake; each down-and-up cycle lasts about 2 *
    /// objectShakeOnSubmitIntensity, so 0.6 / 0.08 gives roughly seven or eight cycles.
    /// </summary>
    public float objectShakeOnSubmitDuration = 0.6f;
    public float objectShakePassiveBetweenBumps = 1.3f;

    public int flashesQuantity = 4;
    public float flashesDelayPeriod = 0.3f;

    /// <summary>
    /// The result item starts falling at 200 units per second and slows by 150 per second, so it
    /// stops after about 1.33 s having fallen about 200² / (2 * 150) ≈ 133 units.
    /// </summary>
    public float spriteResultDescendSpeedInitial = 200f;
    public float spriteResultDescendSpeedDecreaseRate = 150f;

    /// <summary>
    /// Alpha change per second for the screen cover; at 1.2 a full fade takes about 0.83 s.
    /// </summary>
    public float spriteScreenCoverOpacityAdjustRate = 1.2f;

    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    /// <summary>
    /// True only between the question becoming ready and submission; AnswerChange ignores taps
    /// while it is false.
    /// </summary>
    private bool canChangeAnswer = false;
    private string userAnswerInput = string.Empty;
    /// <summary>
    /// One count per plot point, kept within 0 to 3 by both the tap path and the drag path.
    /// </summary>
    private int[] currentAnswer = new int[5];

    /// <summary>
    /// Deserializes the response and, in adaptive mode, tells the manager how many questions each
    /// difficulty holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString) {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P295>(jsonString);

        if(GameSetting.IsAdaptiveLearningMode()) {
            if(AdaptiveLearningManager.Instance.GetIsOnline())
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

            // Maps difficulty number to question count; int.Parse throws on a non-numeric
            // difficulty and Dictionary.Add throws if two groups share a difficulty.
            Dictionary<int, int> dictionaryQuestionsCount = new Dictionary<int, int>();
            for(int i = 0, j = questionData.data.all_questions.Count; i < j; i++) {
                dictionaryQuestionsCount.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(dictionaryQuestionsCount);
        }
    }

    /// <summary>
    /// Linear search by exact string match, so a difficulty stored as "02" does not match a lookup
    /// for "2"; returns null when no group matches.
    /// </summary>
    private List<ResponseQuestion_P295> GetQuestions(string difficulty) {
        for(int i = 0, j = questionData.data.all_questions.Count; i < j; i++) {
            if(questionData.data.all_questions[i].difficulty == difficulty) {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    protected override ResponseData GetQuestionResponseData() {
        return questionData.data;
    }

    /// <summary>
    /// Picks the question for the current state: the fixed sample during the tutorial, the dummy
    /// list when useDummyData is set, otherwise by index in normal mode or by difficulty and index
    /// in adaptive mode.
    /// </summary>
    protected ResponseQuestion_P295 GetCurrentQuestion() {
        if(GetCurrentGameStatus() != GameStatus.TUTORIAL) {
            if(!useDummyData) {
                if(GameSetting.IsNormalGameMode()) {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                } else if(GameSetting.IsAdaptiveLearningMode()) {
                    // The adaptive level is turned into a string so it can be compared with the
                    // difficulty strings stored in the response.
                    int currentDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P295> questions = GetQuestions(currentDifficulty.ToString());
                    int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[index];
                }
            } else
                return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        // Tutorial sample: plot points start at 6 and objects have lengths 7, 7 and 9, and the
        // answer 0,2,0,1,0 gives two objects at the second point (7) and one at the fourth point
        // (9).
        return new ResponseQuestion_P295() {
            id = "0",
            difficulty = "1",
            plot_point = "6-10",
            question_object = "7,7,9",
            answer_option_1 = "0",
            answer_option_2 = "2",
            answer_option_3 = "0",
            answer_option_4 = "1",
            answer_option_5 = "0"
        };
    }

    /// <summary>
    /// Prepares the scene once: hides the hint hands, ruler and plot labels, shows the screen cover
    /// opaque, records the ruler's start position and starts the background shake.
    /// </summary>
    protected override void OnStart() {
        if(objectPremotionHand.Length > 0) {
            foreach(GameObject item in objectPremotionHand) {
                item.SetActive(false);
            }
        }

        spriteScreenCover.gameObject.SetActive(true);

        objectRulerButtonIcon.SetActive(false);
        objectRuler.gameObject.SetActive(false);
        foreach(UILabel itemLabelPlotPoint in labelPlotPoint) {
            itemLabelPlotPoint.gameObject.SetActive(false);
        }
        foreach(GameObject item in groupPlotMixedFraction) {
            item.gameObject.SetActive(false);
        }
        objectRulerPositionInitial = objectRuler.transform.localPosition;
        spriteRuler.alpha = 0f;

        spriteLeverKnobGlow.gameObject.SetActive(false);

        if(SingletonForScene<VoiceOverAssetBundleManager>.Instance != null) {
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        }

        // Runs for the lifetime of this object; objectShakePassive decides whether each bump
        // actually happens.
        StartCoroutine(ShakeObjectsPassively());
    }

    /// <summary>
    /// In adaptive mode both a new and a replayed question go straight to the answer loop.
    /// </summary>
    protected override void SetUpGame() {
        if(GameSetting.IsAdaptiveLearningMode()) {
            AdaptiveLearningManager.Instance.onQuestionInitialized = ProceedToPlayingGame;
            AdaptiveLearningManager.Instance.onQuestionReplayed = ProceedToPlayingGame;
        }
    }

    protected override void OnJsonDataDeserialized() {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    /// <summary>
    /// Each of these overrides starts a fresh run of the answer loop; only the tutorial entry
    /// passes true so tutorial steps are shown.
    /// </summary>
    protected override void OnGameStarted() {
        StartCoroutine(GameLoopAnswerInput(false));
    }

    protected override void OnGameEnded() {

    }

    protected override void InitializeQuestion() {
    }

    protected override void ProceedToGameTutorial() {
        StartCoroutine(GameLoopAnswerInput(true));
    }

    protected override void ProceedToPlayingGame() {
        StartCoroutine(GameLoopAnswerInput(false));
    }

    protected override void OnAnswerSubmitted() {

    }

    /// <summary>
    /// Both submission paths use the same result coroutine; the flag only changes scoring and what
    /// follows the result.
    /// </summary>
    protected override void RunSubmittingAnswer() {
        StartCoroutine(GameResult());
    }

    protected override void RunSubmittingAnswerForTutorial() {
        StartCoroutine(GameResult(true));
    }

    protected override void RunNextQuestionAnimation() {
        StartCoroutine(GameLoopAnswerInput(false));
    }

    /// <summary>
    /// Dummy questions set only id, difficulty, question text and answer.
    /// </summary>
    protected override void GenerateDummyQuestions() {
        for(int i = 0; i < 5; i++) {
            ResponseQuestion_P295 _question = new ResponseQuestion_P295();
            _question.id = i.ToString();
            _question.difficulty = "1";
            _question.question = "Solve this equation!";
            _question.answer = "1";
            dummyQuestionList.Add(_question);
            Debug.Log((i + 1).ToString() + ": " + _question.question + " | " + _question.answer);
        }
    }

    /// <summary>
    /// Only raises the flag; the answer loop reads it on its next frame, and the tutorial result
    /// panels wait for it as a dismiss tap.
    /// </summary>
    public void TapButtonSubmit() {
        tappedSubmit = true;
    }

    /// <summary>
    /// Up and down buttons for knobs 1 to 5 map to indices 0 to 4 with a change of +1 or -1.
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
    /// Tap-based count change, ignored while input is closed or the index is out of range. The
    /// sound and idle reset happen before clamping, so a tap at a limit still clicks: 3 + 1 is
    /// clamped back to 3.
    /// </summary>
    private void AnswerChange(int knob, int change) {
        if(!canChangeAnswer || knob >= currentAnswer.Length || knob < 0) {
            return;
        }

        GetSoundManager().PlaySoundEffect(clipAnswerChange);
        floatIdleTimer = 0f;

        currentAnswer[knob] += change;
        if(currentAnswer[knob] < 0) {
            currentAnswer[knob] = 0;
        }
        if(currentAnswer[knob] > 3) {
            currentAnswer[knob] = 3;
        }
    }

    /// <summary>
    /// Per-question coroutine: resets state, parses the question, builds labels and junk, then
    /// polls input every frame until a valid submission, and finally hands off to SubmitAnswer.
    /// </summary>
    private IEnumerator GameLoopAnswerInput(bool isTutorial = false) {
        ResponseQuestion_P295 _question = GetCurrentQuestion();

        Debug.Log("Question: " + _question.question);
        Debug.Log("Answer: " + _question.answer);

        // Counts start at 0 for every question, which also keeps the lever glow off until the
        // player changes something.
        for(int i = 0; i < currentAnswer.Length; i++) {
            currentAnswer[i] = 0;
        }
        List<string> listObjectLength = new List<string>();
        // question_object is a comma-separated list of lengths; surrounding spaces are trimmed, so
        // "7, 7 ,9" gives "7", "7" and "9".
        string[] questionObject = _question.question_object.Split(',');
        foreach(string item in questionObject) {
            listObjectLength.Add(item);
        }
        for(int i = 0; i < listObjectLength.Count; i++) {
            listObjectLength[i] = listObjectLength[i].TrimEnd(' ');
            listObjectLength[i] = listObjectLength[i].TrimStart(' ');
        }
        // One tilt shared by all junk items; the ruler gets the same tilt plus 90 degrees so it
        // keeps a fixed angle to the junk.
        float randomRotation = Random.Range(-20f, 0f);
        // plot_point must contain a '-': "6-10" gives "6" and "10", while a value without one
        // leaves a single element and indexing [1] throws.
        string[] stringListPlotPoint = _question.plot_point.Split('-');
        stringListPlotPoint[0] = stringListPlotPoint[0].TrimEnd(' ');
        stringListPlotPoint[0] = stringListPlotPoint[0].TrimStart(' ');
        stringListPlotPoint[1] = stringListPlotPoint[1].TrimEnd(' ');
        stringListPlotPoint[1] = stringListPlotPoint[1].TrimStart(' ');
        // With a denominator of 1, numerator / 1 folds fully into the whole part and numerator % 1
        // is 0, so each plot label below takes the plain whole-number branch.
        int denominator = 1;

        tappedSubmit = false;
        objectShakePassive = true;

        floatIdleTimer = 0f;

        foreach(UILabel itemLabelPlotPoint in labelPlotPoint) {
            itemLabelPlotPoint.gameObject.SetActive(false);
        }
        foreach(GameObject item in groupPlotMixedFraction) {
            item.gameObject.SetActive(false);
        }
        // Adaptive mode hides both answer-display label sets first, then the five-point loop turns
        // on one of them per point.
        if(GameSetting.IsAdaptiveLearningMode()) {
            foreach(UILabel item in labelAnswerDisplayA) {
                item.gameObject.SetActive(false);
            }
            foreach(UILabel item in labelAnswerDisplayB) {
                item.gameObject.SetActive(false);
            }
        }
        // The previous question's junk is destroyed before new items are spawned, so
        // listJunkSpawned only ever holds the current question's items.
        foreach(UI2DSprite item in listJunkSpawned) {
            Destroy(item.gameObject);
        }
        listJunkSpawned.Clear();

        // The first plot point may be written "whole numerator/denominator"; only the whole part
        // and the numerator are read, so "6" gives whole 6 and numerator 0.
        string[] stringListPlotPointFirst = stringListPlotPoint[0].Split(' ');
        int intPlotPointFirstWhole = int.Parse(stringListPlotPointFirst[0]);
        int intPlotPointFirstNumerator = 0;
        if(stringListPlotPointFirst.Length > 1) {
            Debug.Log("stringListPlotPointFirst.Length: " + stringListPlotPointFirst.Length);
            string[] stringListPlotPointFirstFraction = stringListPlotPointFirst[1].Split('/');
            intPlotPointFirstNumerator = int.Parse(stringListPlotPointFirstFraction[0]);
        }

        // Builds five consecutive labels from the first point; starting at 6 with denominator 1
        // gives 6, 7, 8, 9, 10.
        for(int i = 0; i < 5; i++) {
            int intPlotPointNumerator = intPlotPointFirstNumerator + i;
            int intPlotPointWhole = intPlotPointFirstWhole + intPlotPointNumerator / denominator;
            intPlotPointNumerator %= denominator;
            labelPlotPoint[i].text = intPlotPointWhole.ToString();
            if(intPlotPointNumerator > 0) {
                labelPlotPoint[i].text += " " + intPlotPointNumerator.ToString() + "/" + denominator;
                labelMixedFractionWhole[i].text = intPlotPointWhole.ToString();
                labelMixedFractionNumerator[i].text = intPlotPointNumerator.ToString();
                labelMixedFractionDenominator[i].text = denominator.ToString();
                groupPlotMixedFraction[i].SetActive(true);
            } else {
                labelPlotPoint[i].gameObject.SetActive(true);
            }
            // Label A holds the plain text for whole-number points and label B starts the
            // mixed-number form; only the one matching the current point is shown.
            if(GameSetting.IsAdaptiveLearningMode()) {
                labelAnswerDisplayA[i].text = labelPlotPoint[i].text;
                labelAnswerDisplayB[i].text = intPlotPointWhole.ToString();
                labelAnswerDisplayC[i].text = intPlotPointNumerator.ToString();
                labelAnswerDisplayD[i].text = denominator.ToString();
                labelAnswerDisplayA[i].gameObject.SetActive(intPlotPointNumerator <= 0);
                labelAnswerDisplayB[i].gameObject.SetActive(intPlotPointNumerator > 0);
            }
        }

        // Each length is parsed as a float from its first space-separated token, plus numerator /
        // denominator when a second token exists; "9" gives 9.0.
        for(int i = 0; i < listObjectLength.Count; i++) {
            float itemPlotPoint = 0f;
            string[] listObjectFraction = listObjectLength[i].Split(' ');
            itemPlotPoint += float.Parse(listObjectFraction[0]);

            if(listObjectFraction.Length > 1) {
                string[] stringListItemPlotPointFraction = listObjectFraction[1].Split('/');
                itemPlotPoint += (1f * float.Parse(stringListItemPlotPointFraction[0])) / denominator;
            }

            int spriteIndex = Random.Range(0, listJunkMeasureSprite.Length);
            UI2DSprite itemJunk = Instantiate(prefabJunkMeasure);
            itemJunk.transform.parent = junkMeasureParent.transform;
            itemJunk.transform.localScale = Vector3.one;
            // Spawned 2000 units above the row centre; the answer loop eases it down into its
            // slot.
            itemJunk.transform.localPosition = junkSpawnPositionCenter + Vector3.up * 2000f;
            itemJunk.transform.localRotation = Quaternion.Euler(0f, 0f, randomRotation);
            itemJunk.GetComponent<UI2DSprite>().sprite2D = listJunkMeasureSprite[spriteIndex];
            itemJunk.GetComponent<UI2DSprite>().alpha = 1f;

            int itemWidth = 0;
            int itemHeight = 0;

            // Height is length times pixelPerUnit plus one pixel: length 7 at 50 gives 351.
            itemHeight = Mathf.RoundToInt(itemPlotPoint * pixelPerUnit) + 1;

            // Width keeps the sprite's aspect ratio: a 100 x 200 sprite at height 351 gives 100 *
            // 351 / 200 = 175.5, which Mathf.RoundToInt rounds to 176.
            itemWidth = Mathf.RoundToInt((1f * itemJunk.GetComponent<UI2DSprite>().sprite2D.rect.width * itemHeight) / itemJunk.GetComponent<UI2DSprite>().sprite2D.rect.height);

            Debug.Log(itemPlotPoint + " x " + pixelPerUnit);
            
            Debug.Log(itemHeight + " x " + itemWidth);
            itemJunk.GetComponent<UI2DSprite>().width = itemWidth;
            itemJunk.GetComponent<UI2DSprite>().height = itemHeight;

            listJunkSpawned.Add(itemJunk.GetComponent<UI2DSprite>());
        }

        // All pips start inactive, matching the zeroed counts, until the loop redraws them.
        foreach(UI2DSprite item in objectPipDisplay1) {
            item.sprite2D = objectPipSpriteInactive;
        }
        foreach(UI2DSprite item in objectPipDisplay2) {
            item.sprite2D = objectPipSpriteInactive;
        }
        foreach(UI2DSprite item in objectPipDisplay3) {
            item.sprite2D = objectPipSpriteInactive;
        }
        foreach(UI2DSprite item in objectPipDisplay4) {
            item.sprite2D = objectPipSpriteInactive;
        }
        foreach(UI2DSprite item in objectPipDisplay5) {
            item.sprite2D = objectPipSpriteInactive;
        }

        // The ruler button icon slides in, and the ruler is placed, tilted and scaled but kept at
        // alpha 0 until EnableTool reveals it.
        objectRulerButtonIcon.SetActive(true);
        objectRulerButtonIcon.GetComponent<TweenPosition>().ResetToBeginning();
        objectRulerButtonIcon.GetComponent<TweenPosition>().PlayForward();
        objectRuler.gameObject.SetActive(true);
        spriteRuler.alpha = 0f;
        objectRuler.transform.localPosition = objectRulerPositionInitial;
        objectRuler.transform.localRotation = Quaternion.Euler(0f, 0f, randomRotation + 90f);
        objectRuler.transform.localScale = Vector3.one * pixelPerUnit / 50f;

        // Each knob is reset so that drag offsets left over from the last question are cleared.
        foreach(AnswerKnob_JunkRecycler item in listAnswerKnob) {
            item.Reset();
        }

        // The cover fades out in parallel while this coroutine waits 0.5 s before opening input.
        StartCoroutine(ScreenCoverFadeOut());

        yield return new WaitForSeconds(0.5f);

        if(isTutorial) {
            GoToNextTutorialStep();
        }

        canChangeAnswer = true;

        if(GameSetting.IsAdaptiveLearningMode()) {
            // Adaptive mode is told the question is ready only after input is open.
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Runs once per frame and exits only through the break on a valid submission.
        while(true) {
            for(int i = 0; i < 5; i++) {
                // A drag past -1 or +1 changes the count by one and shifts the draggable box back
                // by dragRequirementToSwitch; each frame spent past the threshold applies one
                // step.
                if(listAnswerKnob[i].currentAdjustment < -1f) {
                    listAnswerKnob[i].draggableBox.transform.localPosition += Vector3.right * listAnswerKnob[i].dragRequirementToSwitch;
                    currentAnswer[i]--;

                    floatIdleTimer = 0f;

                    GetSoundManager().PlaySoundEffect(clipAnswerChange);
                }
                if(listAnswerKnob[i].currentAdjustment > 1f) {
                    listAnswerKnob[i].draggableBox.transform.localPosition += Vector3.left * listAnswerKnob[i].dragRequirementToSwitch;
                    currentAnswer[i]++;

                    floatIdleTimer = 0f;

                    GetSoundManager().PlaySoundEffect(clipAnswerChange);
                }
                // Clamps after both drag directions, so counts stay within 0 to 3 however far the
                // knob is pulled.
                if(currentAnswer[i] < 0) {
                    currentAnswer[i] = 0;
                }
                if(currentAnswer[i] > 3) {
                    currentAnswer[i] = 3;
                }

                //Display the corresponding PIP
                ShowPips(i, currentAnswer[i]);
            }

            // The flag is cleared on every tap, and an all-zero answer such as 0,0,0,0,0 is
            // ignored, so the player must change something and tap again.
            if(tappedSubmit) {
                tappedSubmit = false;
                if(!(currentAnswer[0] == 0 && currentAnswer[1] == 0 && currentAnswer[2] == 0 && currentAnswer[3] == 0 && currentAnswer[4] == 0)) {
                    break;
                }
            }

            // Keeps the player-dragged ruler inside the bound box every frame.
            Vector3 rulerPos = objectRuler.transform.localPosition;
            rulerPos.x = Mathf.Clamp(rulerPos.x, -objectRulerPositionBound.x, objectRulerPositionBound.x);
            rulerPos.y = Mathf.Clamp(rulerPos.y, -objectRulerPositionBound.y, objectRulerPositionBound.y);
            objectRuler.transform.localPosition = rulerPos;

            // Items are spread evenly about the centre: with 3 items and a 150 margin, the offsets
            // (i - 1) * 150 are -150, 0 and 150.
            for(int i = 0; i < listJunkSpawned.Count; i++) {
                Vector3 itemTargetPosition = junkSpawnPositionCenter + Vector3.right * ((-0.5f * listJunkSpawned.Count + 0.5f + i) * junkSpawnHorizontalMargin);
                listJunkSpawned[i].transform.parent = junkMeasureParent.transform;
                listJunkSpawned[i].transform.localScale = Vector3.one;
                listJunkSpawned[i].transform.localRotation = Quaternion.Euler(0f, 0f, randomRotation);
                listJunkSpawned[i].transform.localPosition = Vector3.Lerp(listJunkSpawned[i].transform.localPosition, itemTargetPosition, junkMoveLerpRate * Time.deltaTime);
                listJunkSpawned[i].GetComponent<UI2DSprite>().alpha = 1f;
            }

            // The glow follows the submit rule: it is on only when at least one count is non-zero.
            spriteLeverKnobGlow.gameObject.SetActive
            (
                !
                (
                    currentAnswer[0] == 0 &&
                    currentAnswer[1] == 0 &&
                    currentAnswer[2] == 0 &&
                    currentAnswer[3] == 0 &&
                    currentAnswer[4] == 0
                )
            );

            // The hint hand appears after 5 idle seconds at difficulty 1 and after 10 seconds at
            // any difficulty.
            if(objectPremotionHand.Length > 0) {
                floatIdleTimer += Time.deltaTime;
                foreach(GameObject item in objectPremotionHand) {
                    item.SetActive(
                        (
                        (GetPlayingDifficultyLevel() == 1 && floatIdleTimer > 5f) ||
                        floatIdleTimer > 10f
                        )
                        );
                }
            }

            yield return null;
        }

        // From here on input is closed: hints hidden, lever animated, answer recorded and ruler
        // removed.
        if(objectPremotionHand.Length > 0) {
            foreach(GameObject item in objectPremotionHand) {
                item.SetActive(false);
            }
        }

        // The lever animation runs alongside the rest of submission.
        StartCoroutine(LeverAnimation());

        // Builds the answer as comma-separated counts with no spaces, for example "0,2,0,1,0", in
        // the same format GameResult builds the correct answer.
        userAnswerInput = string.Empty;
        for(int i = 0; i < 5; i++) {
            if(i > 0) {
                userAnswerInput += ",";
            }
            userAnswerInput += currentAnswer[i];
        }
        Debug.Log("Player answer: " + userAnswerInput);

        objectRulerButtonIcon.GetComponent<TweenPosition>().PlayReverse();
        spriteLeverKnobGlow.gameObject.SetActive(false);
        objectShakePassive = false;
        objectRuler.gameObject.SetActive(false);
        canChangeAnswer = false;

        // SubmitAnswer is provided by the base class; this coroutine does nothing after it.
        SubmitAnswer();
    }

    /// <summary>
    /// Plays the outcome of one submission and reports it; isTutorial skips scoring and sends the
    /// flow back to the tutorial or into the game.
    /// </summary>
    private IEnumerator GameResult(bool isTutorial = false) {
        // Waits one frame before reading the question and starting the result sequence.
        yield return null;
        JsonAnswer userAnswer = new JsonAnswer();
        ResponseQuestion_P295 _question = GetCurrentQuestion();
        // Joined with plain commas so it can be compared as a string with userAnswerInput; the
        // answer options therefore need to be bare integers with no spaces.
        string correctAnswer = _question.answer_option_1 + "," + _question.answer_option_2 + "," + _question.answer_option_3 + "," + _question.answer_option_4 + "," + _question.answer_option_5;
        Debug.Log("Correct answer: " + correctAnswer);

        yield return new WaitForSeconds(0.5f);

        GetSoundManager().PlaySoundEffect(clipJunkDrop);

        // For one second the junk eases towards junkEndPosition at half the normal lerp rate, and
        // is then made invisible.
        for(float floatCounter = 0f; floatCounter < 1f; floatCounter += Time.deltaTime) {
            yield return null;

            for(int j = 0; j < listJunkSpawned.Count; j++) {
                Vector3 itemTargetPosition = junkEndPosition;
                listJunkSpawned[j].transform.localPosition = Vector3.Lerp(listJunkSpawned[j].transform.localPosition, itemTargetPosition, junkMoveLerpRate * Time.deltaTime * 0.5f);
            }
        }
        foreach(UI2DSprite item in listJunkSpawned) {
            item.alpha = 0f;
        }

        // Each cycle moves the objects down by the strength, waits about
        // objectShakeOnSubmitIntensity, then moves them back up, so every cycle ends where it
        // started.
        GetSoundManager().PlaySoundEffect(clipMachineShake);
        float shakeTime = 0f;
        while(shakeTime < objectShakeOnSubmitDuration) {
            foreach(GameObject item in objectShakeOnSubmit) {
                item.transform.localPosition += (Vector3.down * objectShakeOnSubmitStrength);
            }
            for(float floatCounter = 0f; floatCounter < objectShakeOnSubmitIntensity; floatCounter += Time.deltaTime) {
                shakeTime += Time.deltaTime;
                yield return null;
            }
            foreach(GameObject item in objectShakeOnSubmit) {
                item.transform.localPosition += (Vector3.up * objectShakeOnSubmitStrength);
            }
            for(float floatCounter = 0f; floatCounter < objectShakeOnSubmitIntensity; floatCounter += Time.deltaTime) {
                shakeTime += Time.deltaTime;
                yield return null;
            }
        }

        // A one-second pause before the outcome is revealed.
        for(float floatCounter = 0f; floatCounter < 1f; floatCounter += Time.deltaTime) {
            yield return null;
        }

        // Exact string equality: "0,2,0,1,0" matches only if every option parses back to the same
        // digits in the same order.
        bool isAnswerCorrect = userAnswerInput == correctAnswer;

        // Picked even on a wrong answer, because the cleanup at the end deactivates this same
        // index.
        int correctItem = Random.Range(0, spriteResultCorrect.Length);

        if(isAnswerCorrect) {
            GetSoundManager().PlaySoundEffect(clipProducePart);

            spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
            spriteResultAttention.GetComponent<TweenScale>().PlayForward();
            spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
            spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();

            spriteResultCorrect[correctItem].SetActive(true);
            spriteResultCorrect[correctItem].transform.localPosition = spriteResultSpawnPos;

            // Speed falls by the decrease rate each frame after moving, and the loop ends when it
            // drops to zero or below.
            float speed = spriteResultDescendSpeedInitial;
            while(speed > 0f) {
                spriteResultCorrect[correctItem].transform.localPosition += Vector3.down * speed * Time.deltaTime;
                yield return null;
                speed -= spriteResultDescendSpeedDecreaseRate * Time.deltaTime;
            }
            yield return new WaitForSeconds(0.2f);
        } else {
            // A wrong answer restarts the smoke tweens from their beginning, and the smoke stays
            // up for 2 s.
            GetSoundManager().PlaySoundEffect(clipMachineBreak);

            foreach(UI2DSprite item in spriteFailSmoke) {
                item.gameObject.SetActive(true);
                item.GetComponent<TweenAlpha>().ResetToBeginning();
                item.GetComponent<TweenPosition>().ResetToBeginning();
            }

            yield return new WaitForSeconds(2f);
        }

        // Normal mode: builds the readable answer text, scores, fades the cover in and moves on.
        if(GameSetting.IsNormalGameMode()) {
            if(!isTutorial) {
                // Readable answer text pairs each plot label with its count, for example "6 x0, 7
                // x2, 8 x0, 9 x1, 10 x0".
                string[] userAnswerArray = userAnswerInput.Split(',');

                userAnswer.question_id = _question.id;
                userAnswer.answer = string.Empty;
                for(int i = 0; i < 5; i++) {
                    if(i > 0) {
                        userAnswer.answer += ", ";
                    }
                    userAnswer.answer += (labelPlotPoint[i].text + " x" + userAnswerArray[i]);
                }
                Debug.Log("Answer displayed online: " + userAnswer.answer);
            }

            if(isAnswerCorrect) {
                GetSoundManager().PlaySoundEffect(winningSoundClip);

                if(!isTutorial)
                    IncreaseUserCorrectCount();

                userAnswer.correct = "1";
                ShowCorrect();
                // The score shown is the correct count times 1000.
                UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();

                yield return new WaitForSeconds(1f);

                // The cover fades in during the following one-second wait, before the progress bar
                // updates or the tutorial panel appears.
                StartCoroutine(ScreenCoverFadeIn());

                yield return new WaitForSeconds(1f);

                if(!isTutorial)
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                else {
                    // The tutorial result panel stays up until the player taps submit again.
                    objectTutorialResult[0].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit);
                    objectTutorialResult[0].SetActive(false);
                }
            } else {
                GetSoundManager().PlaySoundEffect(losingSoundClip);

                userAnswer.correct = "0";
                ShowWrong();

                yield return new WaitForSeconds(1f);

                StartCoroutine(ScreenCoverFadeIn());

                yield return new WaitForSeconds(1f);

                if(!isTutorial)
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                else {
                    // The wrong-answer tutorial panel is dismissed the same way.
                    objectTutorialResult[1].SetActive(true);
                    tappedSubmit = false;
                    yield return new WaitUntil(() => tappedSubmit);
                    objectTutorialResult[1].SetActive(false);
                }
            }

            if(!isTutorial) {
                AddUserAnswerIntoList(userAnswer);
                // In accuracy mode one wrong answer resets the correct count and ends the
                // game; other types go on to the next question.
                if(!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
                    //Reset answer count for progress bar
                    ResetUserCorrectCount();

                    EndGame();
                } else {
                    NextQuestion();
                }
            } else {
                // In the tutorial a correct answer starts the real game; a wrong one rewinds the
                // tutorial steps and replays the tutorial question.
                if(isAnswerCorrect) {
                    StartGame();
                } else {
                    tutorialIndex = 0;
                    ProceedToGameTutorial();
                }
            }
        } else if(GameSetting.IsAdaptiveLearningMode()) {
            // In adaptive mode the cover fade starts at once and runs alongside the feedback
            // below.
            StartCoroutine(ScreenCoverFadeIn());
            if(isAnswerCorrect) {
                GetSoundManager().PlaySoundEffect(winningSoundClip);

                IncreaseUserCorrectCount();
                userAnswer.correct = "1";
                ShowCorrect();
            } else {
                GetSoundManager().PlaySoundEffect(losingSoundClip);

                userAnswer.correct = "0";
                ShowWrong();

                // After a wrong answer, lights the correct count of pips on each of the five
                // answer-display rows; the loop uses spriteAnswerDisplayPip1's length for all
                // five, so the other rows need at least as many entries, and int.Parse throws on a
                // non-numeric option.
                for(int i = 0; i < spriteAnswerDisplayPip1.Length; i++) {
                    if(i < int.Parse(_question.answer_option_1)) {
                        spriteAnswerDisplayPip1[i].sprite2D = objectPipSpriteActive;
                    } else {
                        spriteAnswerDisplayPip1[i].sprite2D = objectPipSpriteInactive;
                    }

                    if(i < int.Parse(_question.answer_option_2)) {
                        spriteAnswerDisplayPip2[i].sprite2D = objectPipSpriteActive;
                    } else {
                        spriteAnswerDisplayPip2[i].sprite2D = objectPipSpriteInactive;
                    }

                    if(i < int.Parse(_question.answer_option_3)) {
                        spriteAnswerDisplayPip3[i].sprite2D = objectPipSpriteActive;
                    } else {
                        spriteAnswerDisplayPip3[i].sprite2D = objectPipSpriteInactive;
                    }

                    if(i < int.Parse(_question.answer_option_4)) {
                        spriteAnswerDisplayPip4[i].sprite2D = objectPipSpriteActive;
                    } else {
                        spriteAnswerDisplayPip4[i].sprite2D = objectPipSpriteInactive;
                    }

                    if(i < int.Parse(_question.answer_option_5)) {
                        spriteAnswerDisplayPip5[i].sprite2D = objectPipSpriteActive;
                    } else {
                        spriteAnswerDisplayPip5[i].sprite2D = objectPipSpriteInactive;
                    }
                }

                // Waits 1.5 s, shows the correct-answer panel for 3 s, then allows 0.5 s for it to
                // leave.
                yield return new WaitForSeconds(1.5f);

                panelAnswerDisplay.PlayCorrectPanelIn();

                yield return new WaitForSeconds(3f);

                panelAnswerDisplay.PlayCorrectPanelOut();

                yield return new WaitForSeconds(0.5f);
            }

            // Always waits at least one frame, then keeps waiting while the feedback controller
            // reports an animation in progress.
            do {
                yield return null;
            } while(AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());


            string[] userAnswerArray = userAnswerInput.Split(',');

            userAnswer.question_id = _question.id;
            userAnswer.answer = string.Empty;
            for(int i = 0; i < 5; i++) {
                if(i > 0) {
                    userAnswer.answer += ", ";
                }
                // Adaptive answer text uses a different format, for example "6 inch : 0 point".
                userAnswer.answer += (labelPlotPoint[i].text + " inch : " + userAnswerArray[i] + " point");
            }

            Debug.Log("Answer displayed online: " + userAnswer.answer);

            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        }

        // Runs after either mode and either outcome: hides the chosen result item and every smoke
        // sprite so the next question starts clear.
        spriteResultCorrect[correctItem].SetActive(false);
        foreach(UI2DSprite item in spriteFailSmoke) {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Presses the lever: scale drops from 1 to 0.4 at 1 per second, taking about 0.6 s, and
    /// returns at twice that rate in about 0.3 s, with the knob kept at the top of the scaled
    /// handle.
    /// </summary>
    private IEnumerator LeverAnimation() {
        yield return null;

        GetSoundManager().PlaySoundEffect(clipLeverActivate);

        for(float floatCounter = 1f; floatCounter > spriteLeverSubmitAdjustTarget; floatCounter -= spriteLeverSubmitAdjustRate * Time.deltaTime) {
            spriteLeverHandleSubmit.transform.localScale = new Vector3(1f, floatCounter, 1f);
            spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * floatCounter;
            yield return null;
        }
        for(float floatCounter = spriteLeverSubmitAdjustTarget; floatCounter < 1f; floatCounter += spriteLeverSubmitAdjustRate * Time.deltaTime * 2) {
            spriteLeverHandleSubmit.transform.localScale = new Vector3(1f, floatCounter, 1f);
            spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * floatCounter;
            yield return null;
        }
        // Snaps handle and knob to their resting state, since the loops stop just short of scale
        // 1.
        spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height;
        spriteLeverHandleSubmit.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Every 1.3 s, if objectShakePassive is set, bumps the objects down by half the submit
    /// strength for about 0.048 s and back. The flag is checked after each wait, so a change takes
    /// effect at the next bump.
    /// </summary>
    private IEnumerator ShakeObjectsPassively() {
        yield return null;
        while(true) {
            yield return new WaitForSeconds(objectShakePassiveBetweenBumps);
            if(!objectShakePassive)
                continue;
            foreach(GameObject item in objectShakeOnSubmit) {
                item.transform.localPosition += (Vector3.down * 0.5f * objectShakeOnSubmitStrength);
            }
            yield return new WaitForSeconds(objectShakeOnSubmitIntensity * 1.2f);
            foreach(GameObject item in objectShakeOnSubmit) {
                item.transform.localPosition += (Vector3.up * 0.5f * objectShakeOnSubmitStrength);
            }
        }
    }

    /// <summary>
    /// Reveals the ruler at full alpha, hides its button icon and counts as player activity for the
    /// hint timer.
    /// </summary>
    public void EnableTool() {
        objectRulerButtonIcon.SetActive(false);
        spriteRuler.alpha = 1f;

        floatIdleTimer = 0f;
    }

    /// <summary>
    /// Lights the first value pips of the row for point 0 to 4 and sets the rest inactive; a point
    /// outside 0 to 4 changes nothing.
    /// </summary>
    public void ShowPips(int point, int value) {
        switch(point) {
            case 0:
                for(int i = 0; i < objectPipDisplay1.Length; i++) {
                    if(i < value) {
                        objectPipDisplay1[i].sprite2D = objectPipSpriteActive;
                    } else {
                        objectPipDisplay1[i].sprite2D = objectPipSpriteInactive;
                    }
                }
                break;
            case 1:
                for(int i = 0; i < objectPipDisplay2.Length; i++) {
                    if(i < value) {
                        objectPipDisplay2[i].sprite2D = objectPipSpriteActive;
                    } else {
                        objectPipDisplay2[i].sprite2D = objectPipSpriteInactive;
                    }
                }
                break;
            case 2:
                for(int i = 0; i < objectPipDisplay3.Length; i++) {
                    if(i < value) {
                        objectPipDisplay3[i].sprite2D = objectPipSpriteActive;
                    } else {
                        objectPipDisplay3[i].sprite2D = objectPipSpriteInactive;
                    }
                }
                break;
            case 3:
                for(int i = 0; i < objectPipDisplay4.Length; i++) {
                    if(i < value) {
                        objectPipDisplay4[i].sprite2D = objectPipSpriteActive;
                    } else {
                        objectPipDisplay4[i].sprite2D = objectPipSpriteInactive;
                    }
                }
                break;
            case 4:
                for(int i = 0; i < objectPipDisplay5.Length; i++) {
                    if(i < value) {
                        objectPipDisplay5[i].sprite2D = objectPipSpriteActive;
                    } else {
                        objectPipDisplay5[i].sprite2D = objectPipSpriteInactive;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Turns the cover on and raises its alpha from 0 at spriteScreenCoverOpacityAdjustRate per
    /// second, then sets exactly 1 because the loop stops just below it.
    /// </summary>
    private IEnumerator ScreenCoverFadeIn() {
        StopCoroutine(ScreenCoverFadeOut());
        yield return null;

        spriteScreenCover.gameObject.SetActive(true);
        Color tc = spriteScreenCover.color;
        for(float floatCounter = 0f; floatCounter < 1f; floatCounter += spriteScreenCoverOpacityAdjustRate * Time.deltaTime) {
            tc.a = floatCounter;
            spriteScreenCover.color = tc;
            yield return null;
        }
        tc.a = 1f;
        spriteScreenCover.color = tc;
    }

    /// <summary>
    /// Lowers the cover's alpha from 1 to 0 at the same rate and then deactivates the cover.
    /// </summary>
    private IEnumerator ScreenCoverFadeOut() {
        StopCoroutine(ScreenCoverFadeIn());
        yield return null;

        Color tc = spriteScreenCover.color;
        for(float floatCounter = 1f; floatCounter > 0f; floatCounter -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime) {
            tc.a = floatCounter;
            spriteScreenCover.color = tc;
            yield return null;
        }
        spriteScreenCover.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every tutorial step, shows the step at tutorialIndex if it exists, then advances the
    /// index during the tutorial or resets it to 0 otherwise.
    /// </summary>
    public void GoToNextTutorialStep() {
        foreach(GameObject item in tutorialStepObjectList) {
            item.SetActive(false);
        }

        if(tutorialIndex < tutorialStepObjectList.Count) {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }

        if(GetCurrentGameStatus() == GameStatus.TUTORIAL) {
            tutorialIndex++;
        } else {
            tutorialIndex = 0;
        }
    }

    /// <summary>
    /// Response classes whose property names match the JSON keys used by JsonConvert in
    /// DeserializeObjectFromJson.
    /// </summary>
    public class JsonResponse_P295 : JsonResponse {
        public ResponseData_P295 data { get; set; }
    }

    public class ResponseData_P295 : ResponseData {
        public List<ResponseQuestion_P295> questions { get; set; }
        public List<ResponseData_P295_Question> all_questions { get; set; }
    }
    public class ResponseData_P295_Question {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P295> questions { get; set; }
    }

    /// <summary>
    /// plot_point is "start-end" with an optional mixed-number start, question_object is a
    /// comma-separated list of lengths, and answer_option_1 to answer_option_5 hold the expected
    /// count at each of the five plot points.
    /// </summary>
    public class ResponseQuestion_P295 : ResponseQuestion {
        public string plot_point;
        public string question_object;
        public string answer_option_1;
        public string answer_option_2;
        public string answer_option_3;
        public string answer_option_4;
        public string answer_option_5;
    }
}
