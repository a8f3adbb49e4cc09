/*
 * Runs a length-comparison round. Two junk sprites are sized from the question's two values. Three
 * drag knobs step two measured readings and a difference answer, and a draggable ruler helps
 * measure. The base class hooks start GameLoopAnswerInput, which polls the knobs each frame until
 * a submit tap arrives with a positive answer, stores that answer in userAnswerInput and calls
 * SubmitAnswer. GameResult then compares it as a string with the question's answer, plays the
 * lever, drop, shake and result animations, and moves on to the next question, the end of the
 * game, the game start or a tutorial replay. Both coroutines share the tappedSubmit flag, which
 * TapButtonSubmit sets, and objectShakePassive, which controls the idle bumps that run for the
 * object's whole lifetime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager_JunkComparatorV2 : GameManager_ZapZapMath
{
    [Header("Object References - UI & Help")]
    public float spriteLeverSubmitAdjustRate = 1;
    public float spriteLeverSubmitAdjustTarget = 0.4f;
    /// <summary>
    /// Local-space distance each object in objectShakeOnSubmit moves down and then back up per step
    /// in ShakeObjects; the passive bumps use half of it.
    /// </summary>
    public float objectShakeOnSubmitStrength = 10f;
    /// <summary>
    /// Seconds each half of a shake step is held before moving the other way; the passive bump
    /// holds for 1.2 times this.
    /// </summary>
    public float objectShakeOnSubmitIntensity = 0.04f;
    /// <summary>
    /// Total time ShakeObjects keeps alternating; GameResult waits 1 plus this value before showing
    /// the result.
    /// </summary>
    public float objectShakeOnSubmitDuration = 0.6f;
    public float objectShakePassiveBetweenBumps = 1.3f;
    /// <summary>
    /// Starting fall speed of the produced part; it drops by spriteResultDescendSpeedDecreaseRate
    /// per second until it reaches zero. With 200 and 150, it falls for about 1.33 s and travels
    /// roughly 133 units.
    /// </summary>
    public float spriteResultDescendSpeedInitial = 200;
    public float spriteResultDescendSpeedDecreaseRate = 150;
    /// <summary>
    /// Number of red/clear blink pairs for the revealed answer on a wrong normal-mode result; with
    /// 4 and 0.3 s, the blinking lasts about 2.4 s.
    /// </summary>
    public int flashesQuantity = 4;
    public float flashesDelayPeriod = 0.3f;
    /// <summary>
    /// Alpha change per second for both screen-cover fades; at 1.2, a full fade takes about 0.83 s.
    /// </summary>
    public float spriteScreenCoverOpacityAdjustRate = 1.2f;

    /// <summary>
    /// Filled by DeserializeObjectFromJson. Both GetCurrentQuestion and GetQuestionResponseData
    /// read it, so deserialization must happen before either is called.
    /// </summary>
    private JsonResponse_P228 questionData;
    /// <summary>
    /// Written at the end of GameLoopAnswerInput and read by GameResult, which compares it as a
    /// string with the question's answer.
    /// </summary>
    private string userAnswerInput = string.Empty;
    /// <summary>
    /// Scale between question units and sprite size. A question value of 5 gives 5 * 40 = 200 for
    /// the junk's measured side, and the ruler scale is this value divided by 50.
    /// </summary>
    private int pixelPerUnit = 40;
    /// <summary>
    /// Unit picked for each question from the difficulty; it is appended to every value label and
    /// shown on the ruler label.
    /// </summary>
    private string measuringUnit = string.Empty;
    public int[] pixelPerUnitPerDifficulty;
    public GameObject objectMeasuringRuler;
    /// <summary>
    /// Captured once in OnStart, before the ruler can be dragged, and restored at the start of
    /// every question.
    /// </summary>
    private Vector3 objectMeasuringRulerInitialPosition;
    public UI2DSprite objectMeasuringRulerSprite;
    public GameObject objectMeasuringRulerIcon;
    /// <summary>
    /// Half-extents of the box the ruler is clamped to each frame, from -border to +border on each
    /// axis.
    /// </summary>
    public Vector2 objectMeasuringRulerBorder;
    /// <summary>
    /// When true, the question value sets the sprite's height instead of its width, and each sprite
    /// gets an extra -90° turn so that height lies along the measured direction.
    /// </summary>
    public bool junkSpritesUseHeightInstead;
    public Sprite[] listSpriteJunk;
    public UI2DSprite[] spriteMeasureJunk;
    /// <summary>
    /// Junk piece i rests at spriteMeasureJunkPositionInitial + spriteMeasureJunkPositionPerOther *
    /// i; the drop-in and fall animations are both computed from this rest point.
    /// </summary>
    public Vector3 spriteMeasureJunkPositionInitial;
    public Vector3 spriteMeasureJunkPositionPerOther;
    /// <summary>
    /// Index 0 drives the first reading, index 1 the second reading and index 2 the submitted
    /// difference, so the answer loop needs at least three entries.
    /// </summary>
    public AnswerKnob_JunkRecycler[] listAnswerKnob;
    public UI2DSprite spriteLeverHandleSubmit;
    public UI2DSprite spriteLeverKnobSubmit;
    public UI2DSprite spriteLeverKnobGlow;
    public GameObject[] objectShakeOnSubmit;
    /// <summary>
    /// True while an answer is being entered, which allows the periodic bumps in
    /// ShakeObjectsPassively; GameResult clears it at submission.
    /// </summary>
    private bool objectShakePassive;
    public GameObject[] spriteResultCorrect;
    /// <summary>
    /// Local position where the chosen correct-result part appears before it falls.
    /// </summary>
    public Vector3 spriteResultSpawnPos;
    public UI2DSprite spriteResultAttention;
    public UI2DSprite[] spriteFailSmoke;
    public UILabel labelRulerUnit;

    public UILabel labelCurrentQuestion;
    public GameObject objectCurrentQuestionWindow;
    public UILabel labelCurrentItemValue1;
    public UILabel labelCurrentItemValue2;
    public UILabel labelCurrentAnswer;
    public UI2DSprite spriteScreenCover;

    public GameObject[] objectTutorialResult;
    /// <summary>
    /// Tutorial panels. GameLoopAnswerInput shows them in order and advances one panel per submit
    /// tap; GoToNextTutorialStep shows the one at tutorialIndex.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    private int tutorialIndex;
    private List<ResponseQuestion_P228> dummyQuestionList = new List<ResponseQuestion_P228>();

    [Header("Object References - Sound & Effects")]
    public AudioClip clipAnswerChange;
    public AudioClip clipLeverActivate;
    public AudioClip clipJunkDrop;
    public AudioClip clipMachineShake;
    public AudioClip clipProducePart;
    public AudioClip clipMachineBreak;

    [Header("Adaptive Learning")]
    public GameObject objectPremotionHand;
    /// <summary>
    /// Seconds since the last knob step or ruler activation; in GameLoopAnswerInput it decides when
    /// the prompting hand appears.
    /// </summary>
    private float floatIdleTimer;

    public CorrectAnswerDisplay panelAnswerDisplay;
    public UILabel labelAnswerDisplayA;
    public UILabel labelAnswerDisplayB;

    /// <summary>
    /// Parses the JSON into questionData. In adaptive mode, it also hands the data to the adaptive
    /// manager when online and reports how many questions each difficulty group holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_P228>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline() == true)
            {
                // Setup for the first level.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, this.totalGameTime);
            }

            // Keys come from int.Parse on each group's difficulty string, so a non-numeric
            // difficulty throws, and Dictionary.Add throws if two groups share the same
            // difficulty.
            Dictionary<int, int> totalQuestionCountsByDifficulty = new Dictionary<int, int>();
            for (int i = 0, j = questionData.data.all_questions.Count; i < j; i++)
            {
                totalQuestionCountsByDifficulty.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionCountsByDifficulty);
        }
    }

    /// <summary>
    /// Linear search of the per-difficulty groups by exact string match, for example "3" for level
    /// 3; returns null when no group matches.
    /// </summary>
    private List<ResponseQuestion_P228> GetQuestions(string difficulty)
    {
        for (int i = 0, j = questionData.data.all_questions.Count; i < j; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return null;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the question to play. Normal mode indexes the flat list by the base class's question
    /// index, adaptive mode takes the group for the manager's current difficulty and index, and
    /// dummy data uses the generated list. The fixed question at the end covers the tutorial and
    /// any case where neither mode is set.
    /// </summary>
    protected ResponseQuestion_P228 GetCurrentQuestion()
    {
        if (this.GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return this.questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P228> questions = GetQuestions(difficultyLevel.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[currentQuestionIndex];
                }
            }
            else
            {
                return this.dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Fixed tutorial question: junk of 5 and 3 units, whose difference gives the expected
        // answer "2".
        return new ResponseQuestion_P228
        {
            id = "0",
            difficulty = "1",
            question = "What is the difference?",
            question_object_1 = "5",
            question_object_2 = "3",
            answer = "2"
        };

    }

    /// <summary>
    /// Puts the scene into its idle state before any question: cover shown, junk hidden, knobs not
    /// draggable, ruler hidden and non-collidable, and every reading shown as 0 cm.
    /// </summary>
    protected override void OnStart()
    {
        spriteScreenCover.gameObject.SetActive(true);
        spriteLeverKnobGlow.gameObject.SetActive(false);
        foreach (UI2DSprite junk in spriteMeasureJunk)
        {
            junk.gameObject.SetActive(false);
        }
        foreach (AnswerKnob_JunkRecycler knob in listAnswerKnob)
        {
            knob.draggableBox.enabled = false;
        }
        // Saved before any dragging, so each question can put the ruler back at this spot.
        objectMeasuringRulerInitialPosition = objectMeasuringRuler.transform.localPosition;
        objectMeasuringRulerSprite.gameObject.SetActive(false);
        objectMeasuringRuler.GetComponent<BoxCollider2D>().enabled = false;
        objectMeasuringRulerIcon.GetComponent<UIWidget>().alpha = 0;

        labelCurrentItemValue1.text = "0 cm";
        labelCurrentItemValue2.text = "0 cm";
        labelCurrentAnswer.text = "0 cm";

        if (objectPremotionHand != null)
        {
            objectPremotionHand.SetActive(false);
        }

        // Initialize VoiceOverAssetBundleManager.
        if (SingletonForScene<VoiceOverAssetBundleManager>.Instance != null)
        {
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        }

        // Started once and never stopped; it only bumps the machine while objectShakePassive is
        // true.
        StartCoroutine(ShakeObjectsPassively());
    }

    /// <summary>
    /// In adaptive mode, the manager's question-ready and replay callbacks both start a new answer
    /// loop through ProceedToPlayingGame.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = this.ProceedToPlayingGame;
            AdaptiveLearningManager.Instance.onQuestionReplayed = this.ProceedToPlayingGame;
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
    /// Tutorial run: the same answer loop, but with the tutorial panels shown step by step before
    /// input starts.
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
    /// Reached after SubmitAnswer; it plays the full result sequence for a scored question.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(GameResult());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(GameResult(true));
    }

    protected override void RunNextQuestionAnimation()
    {
        StartCoroutine(GameLoopAnswerInput());
    }

    /// <summary>
    /// Builds five placeholder questions whose answer is "1". GetCurrentQuestion indexes them by
    /// question number when useDummyData is set.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P228 tempData = new ResponseQuestion_P228();
            tempData.id = i.ToString();
            tempData.difficulty = "1";
            tempData.question = "Solve this equation!";
            tempData.answer = "1";

            this.dummyQuestionList.Add(tempData);

            Debug.Log((i + 1) + ": " + tempData.question + " | " + tempData.answer);
        }
    }

    /// <summary>
    /// Set by TapButtonSubmit. The tutorial step loop, the answer loop and the tutorial result
    /// waits each clear it before waiting, so a tap only counts for the wait that is currently
    /// polling.
    /// </summary>
    private bool tappedSubmit;
    /// <summary>
    /// Z rotations of junk 0 and junk 1. The ruler also turns toward one of them depending on which
    /// side of x = 120 it sits.
    /// </summary>
    private float randomRotation1;
    private float randomRotation2;
    public void TapButtonSubmit()
    {
        this.tappedSubmit = true;
    }

    /// <summary>
    /// Runs one question from setup until a non-zero difference is submitted. Unit, rotation and
    /// unit choice all depend on the difficulty level being played (adaptive or normal).
    /// </summary>
    private IEnumerator GameLoopAnswerInput(bool isTutorial = false)
    {
        ResponseQuestion_P228 _question = this.GetCurrentQuestion();
        Debug.Log("Question: " + _question.question);
        Debug.Log("Answer: " + _question.answer);

        // Difficulty, assumed to run from 1 to 5, selects the junk angles, the measuring unit and
        // how soon the prompting hand appears.
        int difficulty = GetPlayingDifficultyLevel();

        int currentItem1 = 0;
        int currentItem2 = 0;
        int currentAnswer = 0;
        objectShakePassive = true;
        // These independent 60°–85° angles stay in effect for difficulty 3 and any level the
        // switch does not list.
        randomRotation1 = Random.Range(60f, 85f);
        randomRotation2 = Random.Range(60f, 85f);
        switch (difficulty)
        {
            case 1:
                // Level 1 keeps both pieces upright at exactly 90°. Levels 2 and 4 share one
                // random angle, and level 5 tilts each piece independently in a wider 55°–90°
                // range.
                randomRotation1 = randomRotation2 = 90f;
                break;
            case 2:
                randomRotation1 = randomRotation2 = Random.Range(60f, 85f);
                break;
            case 4:
                randomRotation1 = randomRotation2 = Random.Range(60f, 85f);
                break;
            case 5:
                randomRotation1 = Random.Range(55f, 90f);
                randomRotation2 = Random.Range(55f, 90f);
                break;
        }

        tappedSubmit = false;

        measuringUnit = "cm";
        // Integer Random.Range excludes its upper bound. Level 3 therefore yields cm or in, level
        // 4 yields in or ft, level 5 yields any of the three, and unlisted levels stay at cm.
        int measuringUnitInt = 0;
        switch (difficulty)
        {
            case 1:
                measuringUnitInt = 0;
                break;
            case 2:
                measuringUnitInt = 1;
                break;
            case 3:
                measuringUnitInt = Random.Range(0, 2);
                break;
            case 4:
                measuringUnitInt = Random.Range(1, 3);
                break;
            case 5:
                measuringUnitInt = Random.Range(0, 3);
                break;
        }
        switch (measuringUnitInt)
        {
            case 0:
                measuringUnit = "cm";
                break;
            case 1:
                measuringUnit = "in";
                break;
            case 2:
                measuringUnit = "ft";
                break;
        }

        objectMeasuringRuler.transform.localPosition = objectMeasuringRulerInitialPosition;
        objectMeasuringRulerSprite.gameObject.SetActive(false);
        // With pixelPerUnit 40, the ruler scale is 40 / 50 = 0.8.
        objectMeasuringRulerSprite.transform.localScale = Vector3.one * ((float)pixelPerUnit / 50);

        objectMeasuringRuler.GetComponent<BoxCollider2D>().enabled = true;
        objectMeasuringRulerIcon.SetActive(true);
        // Restarts the ruler icon's slide-in from its first frame and makes it fully visible again
        // after it was hidden on the last question.
        objectMeasuringRulerIcon.GetComponent<TweenPosition>().enabled = true;
        objectMeasuringRulerIcon.GetComponent<TweenPosition>().ResetToBeginning();
        objectMeasuringRulerIcon.GetComponent<TweenPosition>().PlayForward();
        objectMeasuringRulerIcon.GetComponent<TweenScale>().ResetToBeginning();
        objectMeasuringRulerIcon.GetComponent<UIWidget>().alpha = 1;

        this.labelCurrentQuestion.text = GameSetting.GetLocalizedString(_question.question);
        foreach (AnswerKnob_JunkRecycler knob in listAnswerKnob)
        {
            knob.Reset();
            knob.draggableBox.enabled = true;
        }

        // Picks two different junk sprites. The loop needs at least two entries in listSpriteJunk;
        // with fewer, it never ends.
        int junkSpriteUse1 = Random.Range(0, listSpriteJunk.Length);
        int junkSpriteUse2 = 0;
        do
        {
            junkSpriteUse2 = Random.Range(0, listSpriteJunk.Length);
        } while (junkSpriteUse1 == junkSpriteUse2);
        spriteMeasureJunk[0].sprite2D = listSpriteJunk[junkSpriteUse1];
        spriteMeasureJunk[1].sprite2D = listSpriteJunk[junkSpriteUse2];
        // Each piece starts 1000 units above its rest point; the answer loop then eases it down,
        // so the pieces drop in while input is already possible.
        for (int i = 0; i < spriteMeasureJunk.Length; i++)
        {
            spriteMeasureJunk[i].gameObject.SetActive(true);
            spriteMeasureJunk[i].transform.localPosition = spriteMeasureJunkPositionInitial + spriteMeasureJunkPositionPerOther * i + Vector3.up * 1000;
            int _sizeW = 0;
            int _sizeH = 0;
            if (i == 0)
            {
                spriteMeasureJunk[i].transform.rotation = Quaternion.Euler(0f, 0f, randomRotation1);
            }
            if (i == 1)
            {
                spriteMeasureJunk[i].transform.rotation = Quaternion.Euler(0f, 0f, randomRotation2);
            }
            // Width comes from the question value and height follows the sprite's aspect ratio.
            // For example, a value of 5 gives a width of 200, and a 100x50 sprite rect gives a
            // height of 100. Only pieces 0 and 1 receive question sizes; any further entries end
            // up 0x0.
            if (!junkSpritesUseHeightInstead)
            {
                if (i == 0)
                {
                    _sizeW = int.Parse(_question.question_object_1) * pixelPerUnit;
                }
                if (i == 1)
                {
                    _sizeW = int.Parse(_question.question_object_2) * pixelPerUnit;
                }
                _sizeH = Mathf.RoundToInt((float)spriteMeasureJunk[i].sprite2D.rect.height * (float)_sizeW / (float)spriteMeasureJunk[i].sprite2D.rect.width);
            }
            else
            {
                // Turns an extra -90° so the sized height lies along the measured direction; a 90°
                // piece ends up at 0°.
                spriteMeasureJunk[i].transform.Rotate(0f, 0f, -90f);
                if (i == 0)
                {
                    _sizeH = int.Parse(_question.question_object_1) * pixelPerUnit;
                }
                if (i == 1)
                {
                    _sizeH = int.Parse(_question.question_object_2) * pixelPerUnit;
                }
                _sizeW = Mathf.RoundToInt((float)spriteMeasureJunk[i].sprite2D.rect.width * (float)_sizeH / (float)spriteMeasureJunk[i].sprite2D.rect.height);
            }
            spriteMeasureJunk[i].width = _sizeW;
            spriteMeasureJunk[i].height = _sizeH;
        }
        // Runs the cover fade alongside the rest of the setup.
        StartCoroutine(ScreenCoverFadeOut());
        // In the tutorial, the pieces snap straight to rest, and each panel stays up until one
        // submit tap.
        if (isTutorial)
        {
            for (int i = 0; i < spriteMeasureJunk.Length; i++)
            {
                spriteMeasureJunk[i].transform.localPosition = spriteMeasureJunkPositionInitial + spriteMeasureJunkPositionPerOther * i;
            }
            for (int i = 0; i < tutorialStepObjectList.Count; i++)
            {
                tappedSubmit = false;
                tutorialStepObjectList[i].SetActive(true);
                while (!tappedSubmit)
                {
                    yield return null;
                }
                tutorialStepObjectList[i].SetActive(false);
            }
        }

        // The adaptive manager is told the question is ready only after the tutorial steps, so
        // that waiting does not count as answer time.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Start counting time.
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Clears any tap made during setup or the tutorial, so only a fresh tap can submit.
        tappedSubmit = false;
        floatIdleTimer = 0;
        while (true)
        {
            this.labelCurrentItemValue1.text = currentItem1 + " " + measuringUnit;
            this.labelCurrentItemValue2.text = currentItem2 + " " + measuringUnit;
            this.labelCurrentAnswer.text = currentAnswer + " " + measuringUnit;
            this.labelRulerUnit.text = measuringUnit;

            // Answer Submission check.
            if (tappedSubmit)
            {
                this.tappedSubmit = false;
                if (currentAnswer > 0)
                {
                    break;
                }
            }

            // Result Adjustment check and sfx.
            int knob = 0;
            if (listAnswerKnob[knob].currentAdjustment < -1 * 1)
            {
                listAnswerKnob[knob].draggableBox.transform.localPosition += Vector3.right * listAnswerKnob[knob].dragRequirementToSwitch;
                this.GetSoundManager().PlaySoundEffect(this.clipAnswerChange);
                currentItem1--;
                floatIdleTimer = 0;
            }
            if (listAnswerKnob[knob].currentAdjustment > 1 * 1)
            {
                listAnswerKnob[knob].draggableBox.transform.localPosition += Vector3.left * listAnswerKnob[knob].dragRequirementToSwitch;
                this.GetSoundManager().PlaySoundEffect(this.clipAnswerChange);
                currentItem1++;
                floatIdleTimer = 0;
            }
            // Each value is kept between 0 and 20. A step past either end still plays the sound,
            // but the value does not change.
            if (currentItem1 < 0)
            {
                currentItem1 = 0;
            }
            if (currentItem1 > 20)
            {
                currentItem1 = 20;
            }
            knob = 1;
            if (listAnswerKnob[knob].currentAdjustment < -1 * 1)
            {
                listAnswerKnob[knob].draggableBox.transform.localPosition += Vector3.right * listAnswerKnob[knob].dragRequirementToSwitch;
                this.GetSoundManager().PlaySoundEffect(this.clipAnswerChange);
                currentItem2--;
                floatIdleTimer = 0;
            }
            if (listAnswerKnob[knob].currentAdjustment > 1 * 1)
            {
                listAnswerKnob[knob].draggableBox.transform.localPosition += Vector3.left * listAnswerKnob[knob].dragRequirementToSwitch;
                this.GetSoundManager().PlaySoundEffect(this.clipAnswerChange);
                currentItem2++;
                floatIdleTimer = 0;
            }
            if (currentItem2 < 0)
            {
                currentItem2 = 0;
            }
            if (currentItem2 > 20)
            {
                currentItem2 = 20;
            }
            knob = 2;
            if (listAnswerKnob[knob].currentAdjustment < -1 * 1)
            {
                listAnswerKnob[knob].draggableBox.transform.localPosition += Vector3.right * listAnswerKnob[knob].dragRequirementToSwitch;
                this.GetSoundManager().PlaySoundEffect(this.clipAnswerChange);
                currentAnswer--;
                floatIdleTimer = 0;
            }
            if (listAnswerKnob[knob].currentAdjustment > 1 * 1)
            {
                listAnswerKnob[knob].draggableBox.transform.localPosition += Vector3.left * listAnswerKnob[knob].dragRequirementToSwitch;
                this.GetSoundManager().PlaySoundEffect(this.clipAnswerChange);
                currentAnswer++;
                floatIdleTimer = 0;
            }
            if (currentAnswer < 0)
            {
                currentAnswer = 0;
            }
            if (currentAnswer > 20)
            {
                currentAnswer = 20;
            }

            // Sprite adjustments.
            if (currentAnswer > 0)
            {
                spriteLeverKnobGlow.gameObject.SetActive(true);
            }
            else
            {
                spriteLeverKnobGlow.gameObject.SetActive(false);
            }

            // While the ruler is shown, it eases toward the angle of whichever piece it is over:
            // junk 0 when x < 120, otherwise junk 1, with a factor of 16 × deltaTime per frame.
            if (objectMeasuringRulerSprite.gameObject.activeSelf)
            {
                if (objectMeasuringRuler.transform.localPosition.x < 120f)
                {
                    objectMeasuringRuler.transform.rotation = Quaternion.Lerp(objectMeasuringRuler.transform.rotation, Quaternion.Euler(0f, 0f, randomRotation1), Time.deltaTime * 16);
                }
                else
                {
                    objectMeasuringRuler.transform.rotation = Quaternion.Lerp(objectMeasuringRuler.transform.rotation, Quaternion.Euler(0f, 0f, randomRotation2), Time.deltaTime * 16);
                }
            }

            for (int i = 0; i < spriteMeasureJunk.Length; i++)
            {
                // Eases each piece toward its rest point every frame, which produces the drop-in
                // started from 1000 units up.
                spriteMeasureJunk[i].transform.localPosition = Vector3.Lerp(spriteMeasureJunk[i].transform.localPosition, spriteMeasureJunkPositionInitial + (spriteMeasureJunkPositionPerOther * i), Time.deltaTime * 8);
            }

            // Keeps a dragged ruler inside ±objectMeasuringRulerBorder.
            Vector3 tempPos = this.objectMeasuringRuler.transform.localPosition;
            tempPos.x = Mathf.Clamp(tempPos.x, -objectMeasuringRulerBorder.x, objectMeasuringRulerBorder.x);
            tempPos.y = Mathf.Clamp(tempPos.y, -objectMeasuringRulerBorder.y, objectMeasuringRulerBorder.y);
            this.objectMeasuringRuler.transform.localPosition = tempPos;

            // Show hand for premotion.
            if (objectPremotionHand != null)
            {
                // At level 1, the hand appears after 5 idle seconds; at every other level it
                // appears after 10.
                floatIdleTimer += Time.deltaTime;
                objectPremotionHand.SetActive((difficulty == 1 && floatIdleTimer > 5f) || floatIdleTimer > 10);
            }

            yield return null;
        }

        if (objectPremotionHand != null)
        {
            objectPremotionHand.SetActive(false);
        }

        // Stored as text for GameResult's comparison; SubmitAnswer then passes control to the
        // submission step.
        this.userAnswerInput = currentAnswer.ToString();
        SubmitAnswer();
    }

    /// <summary>
    /// Stops input, animates the lever, the junk drop and the machine shake, then shows a produced
    /// part or smoke. It reports the result according to the game mode and moves on. The answer is
    /// correct only on an exact string match, so "2" matches "2" but not "02".
    /// </summary>
    private IEnumerator GameResult(bool isTutorial = false)
    {
        JsonAnswer userAnswer = new JsonAnswer();
        ResponseQuestion_P228 _question = this.GetCurrentQuestion();
        bool isAnswerCorrect = this.userAnswerInput == _question.answer;
        objectShakePassive = false;
        spriteLeverKnobGlow.gameObject.SetActive(false);
        // The icon slides back only when it still sits left of x = 0.
        if (objectMeasuringRulerIcon.activeSelf)
        {
            if (objectMeasuringRulerIcon.transform.localPosition.x < 0)
            {
                objectMeasuringRulerIcon.GetComponent<TweenPosition>().PlayReverse();
            }
        }
        foreach (AnswerKnob_JunkRecycler knob in listAnswerKnob)
        {
            knob.draggableBox.enabled = false;
        }
        objectMeasuringRulerSprite.gameObject.SetActive(false);

        // The lever animates alongside this coroutine, which waits 0.6 s before the junk falls.
        StartCoroutine(LeverAnimation());
        {
            float floatTimer = 0;
            while (floatTimer < 0.6f)
            {
                yield return null;
                floatTimer += Time.deltaTime;
            }
        }

        this.GetSoundManager().PlaySoundEffect(this.clipJunkDrop);
        {
            float floatTimer = 0;
            while (floatTimer < 0.8f)
            {
                for (int i = 0; i < spriteMeasureJunk.Length; i++)
                {
                    spriteMeasureJunk[i].transform.localPosition = Vector3.Lerp(spriteMeasureJunk[i].transform.localPosition, spriteMeasureJunkPositionInitial + spriteMeasureJunkPositionPerOther * i + Vector3.down * 700f + Vector3.left * spriteMeasureJunk[i].transform.localPosition.x * 0.5f, Time.deltaTime * 4);
                }
                yield return null;
                floatTimer += Time.deltaTime;
            }
        }
        foreach (UI2DSprite junk in spriteMeasureJunk)
        {
            junk.gameObject.SetActive(false);
        }

        // Waiting 1 second plus the shake duration (1.6 s at the default) lets the shake finish
        // before the result appears.
        StartCoroutine(ShakeObjects());
        {
            float floatTimer = 0;
            while (floatTimer < 1 + this.objectShakeOnSubmitDuration)
            {
                yield return null;
                floatTimer += Time.deltaTime;
            }
        }

        // Picked even for a wrong answer, because the shared cleanup at the end deactivates it;
        // the array needs at least one entry.
        int correctItem = UnityEngine.Random.Range(0, spriteResultCorrect.Length);
        // Saved so the label's colour can be restored after the red flashes.
        Color tColor = labelCurrentAnswer.color;
        if (isAnswerCorrect)
        {
            this.GetSoundManager().PlaySoundEffect(this.clipProducePart);
            spriteResultAttention.GetComponent<TweenScale>().ResetToBeginning();
            spriteResultAttention.GetComponent<TweenScale>().PlayForward();
            spriteResultAttention.GetComponent<TweenAlpha>().ResetToBeginning();
            spriteResultAttention.GetComponent<TweenAlpha>().PlayForward();
            spriteResultCorrect[correctItem].SetActive(true);
            spriteResultCorrect[correctItem].transform.localPosition = this.spriteResultSpawnPos;
            float speed = this.spriteResultDescendSpeedInitial;
            // The part moves down at a decreasing speed until the speed passes zero.
            while (speed > 0)
            {
                spriteResultCorrect[correctItem].transform.localPosition += Vector3.down * speed * Time.deltaTime;
                yield return null;
                speed -= spriteResultDescendSpeedDecreaseRate * Time.deltaTime;
            }
        }
        else
        {
            this.GetSoundManager().PlaySoundEffect(this.clipMachineBreak);
            foreach (UI2DSprite smoke in spriteFailSmoke)
            {
                smoke.gameObject.SetActive(true);
                smoke.GetComponent<TweenAlpha>().ResetToBeginning();
                smoke.GetComponent<TweenPosition>().ResetToBeginning();
            }

            // In normal mode, a wrong answer reveals the correct value in the answer label and
            // blinks it red; adaptive mode shows the answer panel further down instead.
            if (GameSetting.IsNormalGameMode())
            {
                labelCurrentAnswer.text = _question.answer + " " + measuringUnit;

                for (int i = 0; i < flashesQuantity; i++)
                {
                    labelCurrentAnswer.color = Color.red;
                    yield return new WaitForSeconds(flashesDelayPeriod);
                    labelCurrentAnswer.color = Color.clear;
                    yield return new WaitForSeconds(flashesDelayPeriod);
                }
                labelCurrentAnswer.color = Color.red;
            }
        }

        if (GameSetting.IsNormalGameMode())
        {
            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip);

                if (isTutorial == false)
                {
                    // Tutorial answers are not counted toward the score.
                    IncreaseUserCorrectCount();
                }

                userAnswer.correct = "1";

                ShowCorrect();
                // The score shows 1000 points per correct answer, so 3 correct answers show 3000.
                UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = (GetUserCorrectCount() * 1000).ToString();
                yield return new WaitForSeconds(1f);
                StartCoroutine(ScreenCoverFadeIn());

                yield return new WaitForSeconds(1f);

                if (isTutorial == false)
                {
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                }
                else
                {
                    objectTutorialResult[0].SetActive(true);
                    tappedSubmit = false;
                    // The tutorial's result panel stays up until the next submit tap.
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

                if (isTutorial == false)
                {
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

            if (isTutorial == false)
            {
                userAnswer.question_id = _question.id;
                userAnswer.answer = userAnswerInput;
                AddUserAnswerIntoList(userAnswer);

                // In accuracy mode, one wrong answer resets the correct count and ends the
                // game.
                if (isAnswerCorrect == false && this.gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    ResetUserCorrectCount();
                    EndGame();
                }
                else
                {
                    NextQuestion();
                }
            }
            else
            {
                // A correct tutorial answer starts the real game; a wrong one resets the step
                // index and replays the tutorial.
                if (isAnswerCorrect == true)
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
            // Adaptive mode has no tutorial branch, so every correct answer counts.
            if (isAnswerCorrect == true)
            {
                StartCoroutine(ScreenCoverFadeIn());
                GetSoundManager().PlaySoundEffect(winningSoundClip);
                IncreaseUserCorrectCount();
                userAnswer.correct = "1";

                ShowCorrect();
            }
            else
            {
                // On a wrong adaptive answer, the question text and the correct value with its
                // unit go into the answer panel, which is shown for 3 s before continuing.
                yield return new WaitForSeconds(1.5f);
                StartCoroutine(ScreenCoverFadeIn());
                GetSoundManager().PlaySoundEffect(this.losingSoundClip);
                userAnswer.correct = "0";

                ShowWrong();

                if (GameSetting.IsAdaptiveLearningMode())
                {
                    labelAnswerDisplayA.text = labelCurrentQuestion.text;
                    labelAnswerDisplayB.text = _question.answer + " " + labelRulerUnit.text;
                }

                yield return new WaitForSeconds(1.5f);
                panelAnswerDisplay.PlayCorrectPanelIn();
                yield return new WaitForSeconds(3f);
                panelAnswerDisplay.PlayCorrectPanelOut();
                yield return new WaitForSeconds(0.5f);
            }

            // Wait until feedback animation is complete.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation() == true);

            userAnswer.question_id = _question.id;
            userAnswer.answer = userAnswerInput;
            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        }

        // Hides the produced part and the smoke and restores the answer label's colour so the next
        // question starts clean.
        spriteResultCorrect[correctItem].SetActive(false);
        labelCurrentAnswer.color = tColor;
        foreach (UI2DSprite smoke in spriteFailSmoke)
        {
            smoke.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Squashes the handle's y-scale from 1 down to the target while the knob follows the top of
    /// the handle, then stretches it back at twice the rate. The final lines snap both to their
    /// rest values, because the last frame of each loop can overshoot.
    /// </summary>
    private IEnumerator LeverAnimation()
    {
        yield return null;
        this.GetSoundManager().PlaySoundEffect(this.clipLeverActivate);
        {
            float floatTimer = 1;
            while (floatTimer > spriteLeverSubmitAdjustTarget)
            {
                spriteLeverHandleSubmit.transform.localScale = new Vector3(1, floatTimer, 1);
                spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * floatTimer;
                yield return null;
                floatTimer -= spriteLeverSubmitAdjustRate * Time.deltaTime;
            }
        }
        {
            float floatTimer = spriteLeverSubmitAdjustTarget;
            while (floatTimer < 1)
            {
                spriteLeverHandleSubmit.transform.localScale = new Vector3(1, floatTimer, 1);
                spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height * floatTimer;
                yield return null;
                floatTimer += spriteLeverSubmitAdjustRate * Time.deltaTime * 2;
            }
        }
        spriteLeverKnobSubmit.transform.localPosition = spriteLeverHandleSubmit.transform.localPosition + Vector3.up * spriteLeverHandleSubmit.height;
        spriteLeverHandleSubmit.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Moves every listed object down, holds it, moves it up and holds it again, repeating until
    /// shakeTime passes the duration. Each cycle always ends with the upward move, so the objects
    /// return to their starting spots; with 0.04 s holds and 0.6 s total, that is roughly eight
    /// cycles.
    /// </summary>
    private IEnumerator ShakeObjects()
    {
        yield return null;
        this.GetSoundManager().PlaySoundEffect(this.clipMachineShake);

        float shakeTime = 0;
        while (shakeTime < objectShakeOnSubmitDuration)
        {
            foreach (GameObject shake in objectShakeOnSubmit)
            {
                shake.transform.localPosition += Vector3.down * objectShakeOnSubmitStrength;
            }
            {
                float floatTimer = 0;
                while (floatTimer < objectShakeOnSubmitIntensity)
                {
                    shakeTime += Time.deltaTime;
                    yield return null;
                    floatTimer += Time.deltaTime;
                }
            }
            foreach (GameObject shake in objectShakeOnSubmit)
            {
                shake.transform.localPosition += Vector3.up * objectShakeOnSubmitStrength;
            }
            {
                float floatTimer = 0;
                while (floatTimer < objectShakeOnSubmitIntensity)
                {
                    shakeTime += Time.deltaTime;
                    yield return null;
                    floatTimer += Time.deltaTime;
                }
            }
        }
    }
    /// <summary>
    /// Every objectShakePassiveBetweenBumps seconds, bumps the machine down by half the strength
    /// and back up after 1.2 × intensity seconds. The flag is checked only at the start of a bump,
    /// so a bump that has begun always returns the objects to where they were.
    /// </summary>
    private IEnumerator ShakeObjectsPassively()
    {
        yield return null;
        while (true)
        {
            yield return new WaitForSeconds(objectShakePassiveBetweenBumps);
            if (objectShakePassive)
            {
                foreach (GameObject shake in objectShakeOnSubmit)
                {
                    shake.transform.localPosition += Vector3.down * 0.5f * objectShakeOnSubmitStrength;
                }
                yield return new WaitForSeconds(objectShakeOnSubmitIntensity * 1.2f);
                foreach (GameObject shake in objectShakeOnSubmit)
                {
                    shake.transform.localPosition += Vector3.up * 0.5f * objectShakeOnSubmitStrength;
                }
            }
        }
    }

    /// <summary>
    /// Shows the ruler, hides its icon and resets the idle timer. If the ruler is already visible,
    /// it first snaps it to junk 1's angle.
    /// </summary>
    public void EnableRuler()
    {
        if (objectMeasuringRulerSprite.gameObject.activeSelf)
        {
            objectMeasuringRuler.transform.rotation = Quaternion.Euler(0f, 0f, randomRotation2);
        }
        objectMeasuringRulerSprite.gameObject.SetActive(true);
        objectMeasuringRulerIcon.GetComponent<UIWidget>().alpha = 0;
        floatIdleTimer = 0;
    }

    /// <summary>
    /// Activates the cover and raises its alpha from 0 to 1 at spriteScreenCoverOpacityAdjustRate
    /// per second, then sets it to exactly 1.
    /// </summary>
    private IEnumerator ScreenCoverFadeIn()
    {
        StopCoroutine(ScreenCoverFadeOut());
        yield return null;

        spriteScreenCover.gameObject.SetActive(true);
        Color tc = spriteScreenCover.color;
        {
            float floatTimer = 0;
            while (floatTimer < 1)
            {
                tc.a = floatTimer;
                spriteScreenCover.color = tc;
                yield return null;
                floatTimer += spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
            }
        }
        tc.a = 1f;
        spriteScreenCover.color = tc;
    }
    /// <summary>
    /// Lowers the cover's alpha from 1 to 0, then deactivates it so it no longer covers the scene.
    /// </summary>
    private IEnumerator ScreenCoverFadeOut()
    {
        StopCoroutine(ScreenCoverFadeIn());
        yield return null;

        Color tc = spriteScreenCover.color;
        {
            float floatTimer = 1;
            while (floatTimer > 0)
            {
                tc.a = floatTimer;
                spriteScreenCover.color = tc;
                yield return null;
                floatTimer -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime;
            }
        }
        spriteScreenCover.gameObject.SetActive(false);
    }

    //Tutorial Changes 

    public void GoToNextTutorialStep()
    {
        foreach (GameObject bgObject in tutorialStepObjectList)
        {
            bgObject.SetActive(false);
        }

        if (tutorialIndex < tutorialStepObjectList.Count)
        {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }

        if (this.GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            tutorialIndex++;
        }
        else
        {
            tutorialIndex = 0;
        }
    }

    /// <summary>
    /// Json response.
    /// </summary>	
    public class JsonResponse_P228 : JsonResponse
    {
        /// <summary>
        /// Deserialized body that holds both the flat and the per-difficulty question lists.
        /// </summary>
        public ResponseData_P228 data { get; set; }
    }

    /// <summary>
    /// Response data.
    /// </summary>	
    public class ResponseData_P228 : ResponseData
    {
        /// <summary>
        /// In normal mode, questions is indexed by the base class's question index. In adaptive
        /// mode, all_questions is searched by difficulty.
        /// </summary>
        public List<ResponseQuestion_P228> questions { get; set; }
        public List<ResponseData_P228_Question> all_questions { get; set; }
    }

    public class ResponseData_P228_Question
    {
        /// <summary>
        /// Must parse as an integer for the per-difficulty counts and match the adaptive level's
        /// ToString(), for example "3".
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P228> questions { get; set; }
    }


    /// <summary>
    /// Response question.
    /// </summary>	
    public class ResponseQuestion_P228 : ResponseQuestion
    {
        /// <summary>
        /// Lengths in question units, as numeric strings; int.Parse reads them and multiplies each
        /// by pixelPerUnit to size the two junk pieces.
        /// </summary>
        public string question_object_1 { get; set; }
        public string question_object_2 { get; set; }
    }
}
