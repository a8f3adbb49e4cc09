/*
 * Runs a true-or-false question round for several planet variants: shape and amber variants show a
 * sprite under a scanner or magnifying glass, and clock variants show an analog or digital clock.
 * OnStart picks the scene objects and tweens for the current planetID. Each question then goes
 * through InitializeQuestion and Question_SetUp, which load the question and start Anim_Start to
 * play the intro tweens. A button release, or in the quick variants the Update countdown reaching
 * its limit, calls Anim_Submit, which marks the correct button and starts Question_Submit to
 * record the answer, show feedback and advance. The shared flag bool_Submitting blocks input and
 * freezes the countdown from submission until the next intro has finished.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class GameManager_CorrectCollector_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Deserialized server response. Question_SetUp treats a null value as the dummy-data path.
    /// </summary>
    private JsonResponse_CorrectCollector_New questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions with five entries. GetCurrentQuestion reads it in tutorial
    /// status or when useDummyData is set.
    /// </summary>
    private List<ResponseQuestion_CorrectCollector_New> dummyQuestionList;

    /// <summary>
    /// Question text, passed through GameSetting.GetLocalizedString before it is shown.
    /// </summary>
    private string question;
    /// <summary>
    /// Expected answer, compared with submission by string equality. A value of "TRUE" marks the
    /// True button correct; any other value marks the False button.
    /// </summary>
    private string ans;
    /// <summary>
    /// Holds "TRUE" or "FALSE" from the release handlers and is reset to null in Question_SetUp. If
    /// the countdown expires first it is still null, so the answer counts as correct only if ans is
    /// also null.
    /// </summary>
    private string submission;
    /// <summary>
    /// Set in Question_SetUp and read here by its closing debug log.
    /// </summary>
    private string difficulty;

    /// <summary>
    /// Input and countdown gate. It is true from OnStart until the end of Anim_Start and is set
    /// again at the start of Anim_Submit, so presses, releases and the timer do nothing while it is
    /// set.
    /// </summary>
    private bool bool_Submitting;
    /// <summary>
    /// Computed in Anim_Submit before Question_Submit starts, and read by both coroutines.
    /// </summary>
    private bool bool_QuestionCorrect;

    /// <summary>
    /// For the shape variant, a 1-based sprite index into list_QuestionSprite. For the clock
    /// variants, the hour as an integer string.
    /// </summary>
    private string q_Obj_1;
    /// <summary>
    /// Minute as an integer string, used only by the clock variants.
    /// </summary>
    private string q_Obj_2;
    private string q_Type; // A = Analog, D = Digital

    #region Timer Variables

    /// <summary>
    /// Countdown state. timerBool is set only for the quick variants in OnStart, timerFloat counts
    /// elapsed seconds and timerFloatMax is the limit.
    /// </summary>
    private bool timerBool;
    private float timerFloat, timerFloatMax;
    public UILabel q_Label;

    #endregion

    /// <summary>
    /// The countdown object, which is the last child of the active background package. Its child 0
    /// is the seconds label and child 1 is the fill sprite.
    /// </summary>
    private GameObject currTimer;
    private UILabel currTimerLabel;
    private UILabel clock_DigitalUiLabel;

    #region Object Parenting

    /// <summary>
    /// Child 0 is the magnifying-glass package for the collect-X variants, child 1 is the scanner
    /// package for the shape variant and child 2 is the clock package. OnStart hides all of them
    /// and re-enables one.
    /// </summary>
    public Transform bg_Packages;
    public Transform amber_Parent;
    /// <summary>
    /// On each button, child 0 carries the slide-in TweenPosition, and children 4 and 5 are the
    /// right and wrong markers that Anim_Submit toggles.
    /// </summary>
    public Transform button_True, button_False;

    /// <summary>
    /// Disabled in OnStart and Anim_Submit and enabled at the end of Anim_Start, so button
    /// animation runs only while an answer can be given.
    /// </summary>
    private Animator button_True_Animator, button_False_Animator;

    private UI2DSprite amber_Obj, amber_Shadow;
    /// <summary>
    /// Pool from which the collect-X variants pick a random sprite for each question.
    /// </summary>
    public List<Sprite> list_AmberSprite = new List<Sprite>();

    /// <summary>
    /// The shape variant indexes this by q_Obj_1 - 1. Question_SetUp also compares amber sprites
    /// against entries 1, 2, 3, 5, 7 and 8, so it needs at least nine entries whenever an
    /// amber-family variant runs.
    /// </summary>
    public List<Sprite> list_QuestionSprite = new List<Sprite>();

    private UI2DSprite clock_Digital;
    /// <summary>
    /// Digital clock bodies. Indices 0 to 2 get their own label colour and offsets in
    /// Question_SetUp and Question_Submit.
    /// </summary>
    public List<Sprite> list_ClockDigitalBodySprite = new List<Sprite>();

    private UI2DSprite clock_Analog, clock_Analog_Hour, clock_Analog_Minute;
    /// <summary>
    /// These three analog lists are read with one shared random index so the body and both hands
    /// match. Both hand lists must be at least as long as the body list.
    /// </summary>
    public List<Sprite> list_ClockAnalogBodySprite = new List<Sprite>();
    public List<Sprite> list_ClockAnalogHourSprite = new List<Sprite>();
    public List<Sprite> list_ClockAnalogMinSprite = new List<Sprite>();

    /// <summary>
    /// Fill drains from 1 to 0 as the countdown runs.
    /// </summary>
    private UI2DSprite currTimerFill;

    #endregion

    #region Animation

    /// <summary>
    /// OnStart fetches these tweens and resets them. Anim_Start plays the intro ones forward, and
    /// Anim_Submit plays them in reverse so the pieces leave before the next question enters.
    /// </summary>
    private TweenPosition scannerTweenPos;
    private TweenPosition currTimerLabelTweenPos;
    private TweenPosition button_TrueTweenPos, button_FalseTweenPos, magnifyingGlassTweenPos;

    private TweenScale amber_ObjTweenScale;
    private TweenScale button_TrueTweenScale, button_FalseTweenScale;

    private TweenRotation amber_ObjTweenRot;
    private TweenRotation magnifyingGlassTweenRot, clock_Analog_HourTweenRot, clock_Analog_MinuteTweenRot;

    private TweenAlpha amber_ObjTweenAlpha;
    private TweenAlpha amber_ShadowTweenAlpha;
    private TweenAlpha qLabelTweenAlpha;
    private TweenAlpha clock_DigitalTweenAlpha;
    private TweenAlpha clock_AnalogTweenAlpha;

    #endregion

    /// <summary>
    /// Enabled while the countdown is running and disabled while submitting.
    /// </summary>
    private AudioSource currTimerAudioSource;

    /// <summary>
    /// Answer panel shown after a wrong answer. Its animStuff_Parent child 0 is the answer label
    /// and child 1 is the answer object.
    /// </summary>
    public CorrectAnswerDisplay correctAnsDisplay;
    private Transform correctAnsDisplay_AnsObj;
    private UILabel correctAnsDisplay_AnsLabel;
    private UILabel correctAnsDisplay_ClockLabel;
    /// <summary>
    /// Sprite of the answer object, captured in OnStart for every variant except the collect-X
    /// ones.
    /// </summary>
    private UI2DSprite correctAnsDisplay_AnsObj_Ui2dSprite;
    /// <summary>
    /// Clock hands under the answer object (children 1 and 2). They are hidden in OnStart and shown
    /// only for analog answers.
    /// </summary>
    private UI2DSprite correctAnsDisplay_AnsObj_HHand;
    private UI2DSprite correctAnsDisplay_AnsObj_MHand;

    /// <summary>
    /// Set while a question voice-over plays, so the click handlers cannot start overlapping clips.
    /// </summary>
    private bool isPlayingVO;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;

    /// <summary>
    /// Parses the JSON into questionData. In adaptive mode it also builds a map from difficulty to
    /// question count. For example, buckets "1" with 10 questions and "2" with 8 give {1:10, 2:8}.
    /// int.Parse throws on a non-numeric difficulty, and Dictionary.Add throws on a repeated one.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_CorrectCollector_New>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // The online setup receives the parsed data and totalGameTime before the counts
                // are registered.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            var totalQuestionsForDifficulties = new Dictionary<int, int>();
            var allQuestions =  questionData.data.all_questions;
            int allQuestionsLength = allQuestions.Count;
            for (int i = 0; i < allQuestionsLength; i++)
            {
                totalQuestionsForDifficulties.Add(int.Parse(allQuestions[i].difficulty),
                    allQuestions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulties);
        }
    }

    /// <summary>
    /// Linear scan for the bucket whose difficulty string equals the argument exactly, so "1" does
    /// not match "01". It returns null when no bucket matches, and the caller then fails when it
    /// indexes the result.
    /// </summary>
    private List<ResponseQuestion_CorrectCollector_New> GetQuestions(string difficulty)
    {
        var allQuestions =  questionData.data.all_questions;
        int allQuestionsLength = allQuestions.Count;
        for (int i = 0; i < allQuestionsLength; i++)
        {
            if (allQuestions[i].difficulty == difficulty)
            {
                return allQuestions[i].questions;
            }
        }
        return null;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }
    /// <summary>
    /// In tutorial status, or when useDummyData is set, it reads dummyQuestionList by the game's
    /// question index. Normal mode indexes the flat questions list. Adaptive mode picks the bucket
    /// for the manager's difficulty and the manager's own index. If neither mode applies, it falls
    /// back to the dummy list.
    /// </summary>
    protected ResponseQuestion_CorrectCollector_New GetCurrentQuestion()
    {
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
                    // The integer difficulty is turned into a string to match the JSON's string
                    // difficulty field.
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    var questions = GetQuestions(difficulty.ToString());
                    int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[index];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }
    /// <summary>
    /// Wires up the scene for the current planetID. It sets bool_Submitting first so nothing can be
    /// answered before the first intro finishes. It then configures the answer panel, the
    /// background package, the amber or clock objects, the optional countdown and the buttons.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        bool_Submitting = true;

        // The answer panel layout is fixed: child 0 is the text label and child 1 is the object
        // that shows the shape or clock.
        correctAnsDisplay_AnsLabel = correctAnsDisplay.animStuff_Parent.GetChild(0).GetComponent<UILabel>();
        correctAnsDisplay_AnsObj = correctAnsDisplay.animStuff_Parent.GetChild(1);
        // Every variant except the collect-X ones shows a sprite in the answer object. The shape
        // variant also hides that object's child 0, which the clock variants use as the digital
        // text label.
        if (planetID != GameSetting.PlanetID_AdaptiveLearning_AmberCollectX && planetID != GameSetting.PlanetID_AdaptiveLearning_QuickCollectX && planetID != GameSetting.PlanetID_AdaptiveLearning_XCollector)
        {
            correctAnsDisplay_AnsObj_Ui2dSprite = correctAnsDisplay_AnsObj.GetComponent<UI2DSprite>();
            if (planetID == GameSetting.PlanetID_AdaptiveLearning_ShapeCollector)
            {
                correctAnsDisplay_AnsObj.GetChild(0).gameObject.SetActive(false);
            }
        }
        // Clock variants take the clock label and both hand sprites from children 0 to 2 of the
        // answer object. The hands stay hidden until an analog answer is shown.
        if (planetID == GameSetting.PlanetID_AdaptiveLearning_TimeCorrector || planetID == GameSetting.PlanetID_AdaptiveLearning_QuickTimeCorrector)
        {
            correctAnsDisplay_ClockLabel = correctAnsDisplay_AnsObj.transform.GetChild(0).GetComponent<UILabel>();
            correctAnsDisplay_AnsObj_HHand = correctAnsDisplay_AnsObj.transform.GetChild(1).GetComponent<UI2DSprite>();
            correctAnsDisplay_AnsObj_MHand = correctAnsDisplay_AnsObj.transform.GetChild(2).GetComponent<UI2DSprite>();

            correctAnsDisplay_AnsObj_HHand.gameObject.SetActive(false);
            correctAnsDisplay_AnsObj_MHand.gameObject.SetActive(false);
        }
        else if (planetID == GameSetting.PlanetID_AdaptiveLearning_AmberCollectX || planetID == GameSetting.PlanetID_AdaptiveLearning_QuickCollectX || planetID == GameSetting.PlanetID_AdaptiveLearning_XCollector)
        {
            // The collect-X answers are text only, so the label is centred and the answer object
            // is hidden.
            correctAnsDisplay_AnsLabel.transform.localPosition = Vector2.zero;
            correctAnsDisplay_AnsObj.gameObject.SetActive(false);
        }

        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        isPlayingVO = false;

        amber_Parent.gameObject.SetActive(false);
        foreach (Transform child in bg_Packages)
        {
            child.gameObject.SetActive(false);
        }

        // The label starts empty and transparent; Anim_Start fades it in.
        q_Label.text = null;
        qLabelTweenAlpha = q_Label.GetComponent<TweenAlpha>();
        qLabelTweenAlpha.ResetToBeginning();

        // Amber-family setup. The collect-X variants use the magnifying-glass package (child 0),
        // and the shape variant uses the scanner package (child 1) with the label moved below the
        // scanner.
        if (planetID == GameSetting.PlanetID_AdaptiveLearning_ShapeCollector || planetID == GameSetting.PlanetID_AdaptiveLearning_AmberCollectX || planetID == GameSetting.PlanetID_AdaptiveLearning_QuickCollectX || planetID == GameSetting.PlanetID_AdaptiveLearning_XCollector)
        {
            if (planetID != GameSetting.PlanetID_AdaptiveLearning_ShapeCollector)
            {
                bg_Packages.GetChild(0).gameObject.SetActive(true);
                magnifyingGlassTweenPos = bg_Packages.GetChild(0).GetChild(1).GetComponent<TweenPosition>();
                magnifyingGlassTweenPos.ResetToBeginning();
                magnifyingGlassTweenRot = bg_Packages.GetChild(0).GetChild(1).GetComponent<TweenRotation>();
                magnifyingGlassTweenRot.ResetToBeginning();
            }
            else
            {
                bg_Packages.GetChild(1).gameObject.SetActive(true);
                q_Label.transform.localPosition = new Vector2(0, -275);
                scannerTweenPos = bg_Packages.GetChild(1).GetChild(1).GetComponent<TweenPosition>();
                scannerTweenPos.ResetToBeginning();
            }

            if (planetID == GameSetting.PlanetID_AdaptiveLearning_ShapeCollector)
            {
                gameTitle = "Shape Collector";
            }
            else if (planetID == GameSetting.PlanetID_AdaptiveLearning_AmberCollectX)
            {
                gameTitle = "Amber Collect X";
            }
            else if (planetID == GameSetting.PlanetID_AdaptiveLearning_QuickCollectX)
            {
                gameTitle = "Quick Collect X";
            }
            else if (planetID == GameSetting.PlanetID_AdaptiveLearning_XCollector)
            {
                gameTitle = "X Collector";
            }

            // Sprites are cleared here and assigned per question in Question_SetUp.
            amber_Parent.gameObject.SetActive(true);
            amber_Obj = amber_Parent.GetChild(0).GetComponent<UI2DSprite>();
            amber_Obj.sprite2D = null;
            amber_Shadow = amber_Parent.GetChild(1).GetComponent<UI2DSprite>();
            amber_Shadow.sprite2D = null;

            amber_ObjTweenAlpha = amber_Obj.GetComponent<TweenAlpha>();
            amber_ObjTweenAlpha.ResetToBeginning();
            amber_ObjTweenScale = amber_Obj.GetComponent<TweenScale>();
            amber_ObjTweenScale.ResetToBeginning();

            amber_ObjTweenRot = amber_Obj.GetComponent<TweenRotation>();
            amber_ObjTweenRot.ResetToBeginning();

            // Intro scale target: the shape sprite grows to 1 and the amber sprite to 1.5.
            if (planetID == GameSetting.PlanetID_AdaptiveLearning_ShapeCollector)
            {
                amber_ObjTweenScale.to = Vector3.one;
            }
            else
            {
                amber_ObjTweenScale.to = new Vector2(1.5f, 1.5f);
            }

            amber_ShadowTweenAlpha = amber_Shadow.GetComponent<TweenAlpha>();
            amber_ShadowTweenAlpha.ResetToBeginning();
        }

        else if (planetID == GameSetting.PlanetID_AdaptiveLearning_TimeCorrector || planetID == GameSetting.PlanetID_AdaptiveLearning_QuickTimeCorrector)
        {
            // Clock package: child 1 is the digital clock with its text label, and child 2 is the
            // analog clock with hour and minute hands as children 0 and 1.
            Transform bgPackage = bg_Packages.GetChild(2);
            bgPackage.gameObject.SetActive(true);
            if (planetID == GameSetting.PlanetID_AdaptiveLearning_TimeCorrector)
            {
                gameTitle = "Time Corrector";
            }
            if (planetID == GameSetting.PlanetID_AdaptiveLearning_QuickTimeCorrector)
            {
                gameTitle = "Quick Time Corrector";
            }
            clock_Digital = bgPackage.GetChild(1).GetComponent<UI2DSprite>();
            clock_DigitalTweenAlpha = clock_Digital.GetComponent<TweenAlpha>();
            clock_DigitalTweenAlpha.ResetToBeginning();
            clock_DigitalUiLabel = clock_Digital.transform.GetChild(0).GetComponent<UILabel>();

            clock_Analog = bgPackage.GetChild(2).GetComponent<UI2DSprite>();
            clock_AnalogTweenAlpha = clock_Analog.GetComponent<TweenAlpha>();
            clock_AnalogTweenAlpha.ResetToBeginning();
            clock_Analog_Hour = clock_Analog.transform.GetChild(0).GetComponent<UI2DSprite>();
            clock_Analog_HourTweenRot = clock_Analog_Hour.GetComponent<TweenRotation>();
            clock_Analog_HourTweenRot.ResetToBeginning();
            clock_Analog_Minute = clock_Analog.transform.GetChild(1).GetComponent<UI2DSprite>();
            clock_Analog_MinuteTweenRot = clock_Analog_Minute.GetComponent<TweenRotation>();
            clock_Analog_MinuteTweenRot.ResetToBeginning();

            // Clock questions move the label lower, turn on its child and enlarge it to 925 by
            // 175.
            q_Label.transform.localPosition = new Vector2(0, -400);
            q_Label.transform.GetChild(0).gameObject.SetActive(true);
            q_Label.width = 925;
            q_Label.height = 175;
        }
        else
        {
            Debug.Log("Unknown planet id :" + planetID);
        }

        // The quick variants use the last child of their package as the countdown. The other
        // variants hide that last child in both packages 0 and 2.
        if (planetID == GameSetting.PlanetID_AdaptiveLearning_QuickTimeCorrector || planetID == GameSetting.PlanetID_AdaptiveLearning_QuickCollectX)
        {
            if (planetID == GameSetting.PlanetID_AdaptiveLearning_QuickTimeCorrector)
            {
                currTimer = bg_Packages.GetChild(2).GetChild(bg_Packages.GetChild(2).childCount - 1).gameObject;
            }
            if (planetID == GameSetting.PlanetID_AdaptiveLearning_QuickCollectX)
            {
                currTimer = bg_Packages.GetChild(0).GetChild(bg_Packages.GetChild(0).childCount - 1).gameObject;
            }

            currTimerLabel = currTimer.transform.GetChild(0).GetComponent<UILabel>();
            // The label's x is reset to 0 because its TweenPosition moves it once enabled in the
            // red zone.
            currTimerLabel.transform.localPosition = new Vector3(0, currTimerLabel.transform.localPosition.y, 0);
            currTimerLabel.color = Color.black;
            currTimerLabel.text = null;

            currTimerFill = currTimer.transform.GetChild(1).GetComponent<UI2DSprite>();
            currTimerFill.color = Color.green;
            currTimerFill.fillAmount = 0;

            currTimerLabelTweenPos = currTimerLabel.GetComponent<TweenPosition>();
            currTimerLabelTweenPos.enabled = false;

            currTimerAudioSource = currTimer.GetComponent<AudioSource>();
            currTimerAudioSource.enabled = false;

            // Countdown starts at 0 seconds with a 15-second limit, and enabling timerBool lets
            // Update drive it.
            timerFloat = 0;
            timerFloatMax = 15;
            timerBool = true;
            currTimer.SetActive(true);
        }
        else
        {
            bg_Packages.GetChild(0).GetChild(bg_Packages.GetChild(0).childCount - 1).gameObject.SetActive(false);
            bg_Packages.GetChild(2).GetChild(bg_Packages.GetChild(2).childCount - 1).gameObject.SetActive(false);
        }

        // Button press scales and slide-in tweens are reset to their start, and both Animators
        // stay off until Anim_Start enables them.
        button_TrueTweenScale = button_True.GetComponent<TweenScale>();
        button_TrueTweenScale.ResetToBeginning();
        button_FalseTweenScale = button_False.GetComponent<TweenScale>();
        button_FalseTweenScale.ResetToBeginning();

        button_TrueTweenPos = button_True.GetChild(0).GetComponent<TweenPosition>();
        button_TrueTweenPos.ResetToBeginning();
        button_FalseTweenPos = button_False.GetChild(0).GetComponent<TweenPosition>();
        button_FalseTweenPos.ResetToBeginning();

        button_True_Animator = button_True.GetComponent<Animator>();
        button_False_Animator = button_False.GetComponent<Animator>();

        button_True_Animator.enabled = button_False_Animator.enabled = false;
    }

    /// <summary>
    /// In adaptive mode, both a new question and a replay from the manager route to
    /// InitializeQuestion, which rebuilds the question from scratch.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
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

    /// <summary>
    /// Game start, tutorial start and the next-question step all end in InitializeQuestion, which
    /// leads to Question_SetUp and Anim_Start.
    /// </summary>
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    protected override void InitializeQuestion()
    {
        Question_SetUp();
    }

    protected override void ProceedToGameTutorial()
    {
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        base.StartGame();
    }

    protected override void OnAnswerSubmitted()
    {

    }

    /// <summary>
    /// Both submit paths share Anim_Submit. Its bool_Submitting check makes a second call a no-op
    /// while a submission is in progress.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(Anim_Submit());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(Anim_Submit());
    }

    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five placeholder questions with ids "0" to "4". The text, q_Obj and q_Type values are
    /// written to this manager's fields rather than to the question objects. Clock variants pick
    /// "A" or "D" at random, since Random.Range(0, 2) with ints returns 0 or 1.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        Debug.Log("Dummy Question Used");
        dummyQuestionList = new List<ResponseQuestion_CorrectCollector_New>();
        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_CorrectCollector_New newQuestion = new ResponseQuestion_CorrectCollector_New();

            newQuestion.id = i.ToString();

            if (planetID == GameSetting.PlanetID_AdaptiveLearning_ShapeCollector)
            {
                question = "This is a Circle";
                q_Obj_1 = "1";
            }
            else if (planetID == GameSetting.PlanetID_AdaptiveLearning_AmberCollectX || planetID == GameSetting.PlanetID_AdaptiveLearning_QuickCollectX)
            {
                question = "1x0=0";
            }
            else if (planetID == GameSetting.PlanetID_AdaptiveLearning_XCollector)
            {
                question = "a+a=2a";
            }
            else
            {
                question = "It is one in the morning";

                q_Obj_1 = "1";
                q_Obj_2 = "0";
                if (Random.Range(0, 2) == 0)
                {
                    q_Type = "A";
                }
                else
                {
                    q_Type = "D";
                }
            }

            dummyQuestionList.Add(newQuestion);
        }
    }

    /// <summary>
    /// Runs the countdown only when timerBool is on and the game has started. While answering is
    /// open it counts up. While bool_Submitting is set it resets the countdown visuals and sound
    /// for the next question.
    /// </summary>
    private void Update()
    {
        if (timerBool && GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            if (!bool_Submitting)
            {
                timerFloat += Time.deltaTime;

                // Example: after 4.6 seconds the label shows 15 - 4.6 = 10.4, formatted as "10",
                // and the fill is 1 - 4.6/15, about 0.69.
                currTimerLabel.text = (timerFloatMax - (timerFloat)).ToString("F0");
                currTimerFill.fillAmount = 1 - timerFloat / timerFloatMax;

                // With a 15-second limit, the fill turns yellow at 7.5 seconds, and the label and
                // fill turn red with the label tween at 11.25 seconds.
                if (timerFloat >= (timerFloatMax * 0.75f))
                {
                    currTimerFill.color = currTimerLabel.color = Color.red; ;
                    currTimerLabelTweenPos.enabled = true;
                }
                else if (timerFloat >= (timerFloatMax * 0.50f))
                {
                    currTimerFill.color = Color.yellow;
                }

                if (!currTimerAudioSource.enabled)
                {
                    currTimerAudioSource.enabled = true;
                }
                // StartCoroutine runs Anim_Submit to its first yield immediately, so
                // bool_Submitting is already set on the next frame and the timer resets instead of
                // submitting again.
                if (timerFloat >= timerFloatMax)
                {
                    StartCoroutine(Anim_Submit());
                }
            }
            else
            {
                // Returns the timer to its initial look: zero elapsed, label tween stopped and
                // re-centred, black label, green fill.
                timerFloat = 0;

                currTimerLabelTweenPos.enabled = false;
                currTimerLabel.transform.localPosition = new Vector3(0, currTimerLabel.transform.localPosition.y, 0);
                currTimerLabel.color = Color.black;
                currTimerFill.color = Color.green;

                if (currTimerAudioSource.enabled)
                {
                    currTimerAudioSource.enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Plays the intro in order: button slide-in, the amber or shape sprite appearing, the
    /// variant's own piece (scanner, clock or magnifying glass), then the question label. Only then
    /// does it enable the buttons, tell the adaptive manager, and clear bool_Submitting so input
    /// and the countdown start.
    /// </summary>
    private IEnumerator Anim_Start()
    {
        Debug.Log("Anim Start");
        yield return new WaitForSeconds(0.5f);

        button_TrueTweenPos.PlayForward();
        button_FalseTweenPos.PlayForward();

        // Waits for the True button's slide-in duration, assuming both buttons use the same
        // duration.
        yield return new WaitForSeconds(button_TrueTweenPos.duration);

        if (planetID != GameSetting.PlanetID_AdaptiveLearning_TimeCorrector && planetID != GameSetting.PlanetID_AdaptiveLearning_QuickTimeCorrector)
        {
            amber_ObjTweenScale.PlayForward();
            amber_ObjTweenAlpha.PlayForward();
            amber_ShadowTweenAlpha.PlayForward();

            yield return new WaitForSeconds(amber_ObjTweenScale.duration);
        }

        if (planetID == GameSetting.PlanetID_AdaptiveLearning_ShapeCollector)
        {
            scannerTweenPos.PlayForward();
            yield return new WaitForSeconds(scannerTweenPos.duration);
        }
        else if (planetID == GameSetting.PlanetID_AdaptiveLearning_TimeCorrector || planetID == GameSetting.PlanetID_AdaptiveLearning_QuickTimeCorrector)
        {
            // Analog clock: the face fades in first, then both hands rotate from zero to the
            // angles set in Question_SetUp.
            if (q_Type == "A")
            {
                clock_AnalogTweenAlpha.PlayForward();
                yield return new WaitForSeconds(clock_AnalogTweenAlpha.duration);

                clock_Analog_HourTweenRot.PlayForward();
                clock_Analog_MinuteTweenRot.PlayForward();
                yield return new WaitForSeconds(clock_Analog_HourTweenRot.duration);
            }
            else if (q_Type == "D")
            {
                // Digital clock: it shows "00 : 00", fades in, flashes five random times at
                // 0.1-second intervals, and then shows the real hour and minute.
                int int_Flash = 5;
                int hour, min;

                clock_DigitalUiLabel.text = "00 : 00";
                clock_DigitalTweenAlpha.PlayForward();

                yield return new WaitForSeconds(clock_DigitalTweenAlpha.duration);

                while (int_Flash > 0)
                {
                    hour = Random.Range(0, 25);
                    min = Random.Range(0, 60);

                    if (hour < 10)
                        clock_DigitalUiLabel.text = "0" + hour.ToString() + " : ";
                    else
                        clock_DigitalUiLabel.text = hour.ToString() + " : ";

                    if (min < 10)
                        clock_DigitalUiLabel.text += min.ToString() + "0";
                    else
                        clock_DigitalUiLabel.text += min.ToString();

                    int_Flash -= 1;
                    yield return new WaitForSeconds(0.1f);
                }

                // The hour is left-padded, so q_Obj_1 "7" shows as "07 : ". int.Parse throws
                // FormatException if q_Obj_1 is not numeric.
                if (int.Parse(q_Obj_1) < 10)
                {
                    clock_DigitalUiLabel.text = "0" + q_Obj_1 + " : ";
                }
                else
                {
                    clock_DigitalUiLabel.text = q_Obj_1 + " : ";
                }

                // A single-digit minute value is left-padded with "0", so "3" reads as "03";
                // a two-digit value is shown as it stands.
                if (int.Parse(q_Obj_2) < 10)
                {
                    clock_DigitalUiLabel.text += "0" + q_Obj_2;
                }
                else
                {
                    clock_DigitalUiLabel.text += q_Obj_2;
                }
            }
        }
        else if (planetID == GameSetting.PlanetID_AdaptiveLearning_AmberCollectX || planetID == GameSetting.PlanetID_AdaptiveLearning_QuickCollectX || planetID == GameSetting.PlanetID_AdaptiveLearning_XCollector)
        {
            magnifyingGlassTweenPos.PlayForward();
            magnifyingGlassTweenRot.PlayForward();
            yield return new WaitForSeconds(magnifyingGlassTweenRot.duration);
        }

        qLabelTweenAlpha.PlayForward();
        yield return new WaitForSeconds(qLabelTweenAlpha.duration);

        // Buttons become interactive before bool_Submitting clears, so input opens only after
        // every intro tween has waited out its duration.
        button_True_Animator.enabled = button_False_Animator.enabled = true;
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
        bool_Submitting = false;
    }


    /// <summary>
    /// Runs once per question because of the bool_Submitting check. It records whether submission
    /// equals ans, shows the right marker (child 4) on the correct button and the wrong marker
    /// (child 5) on the other, and starts Question_Submit in parallel. It then removes the question
    /// visuals and slides the buttons out.
    /// </summary>
    private IEnumerator Anim_Submit()
    {
        if (!bool_Submitting)
        {
            bool_Submitting = true;

            button_True_Animator.enabled = button_False_Animator.enabled = false;
            // Buttons are snapped back to scale 1 in case a press tween was still in progress.
            button_True.localScale = button_False.localScale = Vector2.one;

            if (submission == ans)
            {
                bool_QuestionCorrect = true;
            }
            else
            {
                bool_QuestionCorrect = false;
            }

            if (ans == "TRUE")
            {
                button_True.transform.GetChild(4).gameObject.SetActive(true);
                button_False.transform.GetChild(5).gameObject.SetActive(true);
            }
            else
            {
                button_False.transform.GetChild(4).gameObject.SetActive(true);
                button_True.transform.GetChild(5).gameObject.SetActive(true);
            }


            // Question_Submit runs alongside this coroutine, so its feedback overlaps the exit
            // animations below.
            StartCoroutine(Question_Submit());

            yield return new WaitForSeconds(1.0f);

            // Amber-family exit: a correct answer shrinks and fades the sprite; a wrong answer
            // also plays the rotation tween. The tweens are cleared again in the next
            // Question_SetUp.
            if (planetID != GameSetting.PlanetID_AdaptiveLearning_TimeCorrector && planetID != GameSetting.PlanetID_AdaptiveLearning_QuickTimeCorrector)
            {
                if (bool_QuestionCorrect)
                {

                    amber_ObjTweenScale.PlayReverse();
                }
                else
                {
                    amber_ObjTweenRot.PlayForward();
                    amber_ObjTweenScale.PlayReverse();
                }

                amber_ObjTweenAlpha.PlayReverse();
                amber_ShadowTweenAlpha.PlayReverse();

                yield return new WaitForSeconds(amber_ObjTweenAlpha.duration);
            }
            else if (q_Type == "A")
            {
                clock_AnalogTweenAlpha.PlayReverse();

                yield return new WaitForSeconds(clock_AnalogTweenAlpha.duration);
            }
            else if (q_Type == "D")
            {
                clock_DigitalTweenAlpha.PlayReverse();

                yield return new WaitForSeconds(clock_DigitalTweenAlpha.duration);
            }

            qLabelTweenAlpha.PlayReverse();
            if (planetID == GameSetting.PlanetID_AdaptiveLearning_ShapeCollector)
            {
                scannerTweenPos.PlayReverse();
            }
            else if (planetID == GameSetting.PlanetID_AdaptiveLearning_AmberCollectX || planetID == GameSetting.PlanetID_AdaptiveLearning_QuickCollectX || planetID == GameSetting.PlanetID_AdaptiveLearning_XCollector)
            {
                magnifyingGlassTweenRot.PlayReverse();
                magnifyingGlassTweenPos.PlayReverse();
            }

            // All four markers are hidden before the buttons slide back, so the next question
            // starts with clean buttons.
            button_True.transform.GetChild(4).gameObject.SetActive(false);
            button_True.transform.GetChild(5).gameObject.SetActive(false);
            button_False.transform.GetChild(4).gameObject.SetActive(false);
            button_False.transform.GetChild(5).gameObject.SetActive(false);

            button_TrueTweenPos.PlayReverse();
            button_FalseTweenPos.PlayReverse();
        }
    }

    /// <summary>
    /// The return value of PlayVoiceOverByContext is used as a wait in seconds, plus 0.2. After the
    /// intro clip, isPlayingVO is cleared and the question clip is chained.
    /// </summary>
    private IEnumerator RunIntroAudio()
    {
        yield return new WaitForSeconds(.5f);
        gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");

        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);

        isPlayingVO = false;

        StartCoroutine(RunQuestionAudio());
    }

    /// <summary>
    /// Click handlers ignore taps while isPlayingVO is set, so clips do not overlap.
    /// </summary>
    public void OnClickQuestionAudio()
    {
        if (!isPlayingVO)
        {
            StartCoroutine(RunQuestionAudio());
        }
    }

    public void OnClickQuestionAudio2()
    {
        if (!isPlayingVO)
        {
            StartCoroutine(RunQuestionAudio2());
        }
    }

    /// <summary>
    /// Keeps isPlayingVO set for the clip length plus 0.2 seconds.
    /// </summary>
    private IEnumerator RunQuestionAudio()
    {
        isPlayingVO = true;
        gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10");

        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10") + 0.2f);
        isPlayingVO = false;
    }

    private IEnumerator RunQuestionAudio2()
    {
        isPlayingVO = true;
        gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal");

        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal") + 0.2f);
        isPlayingVO = false;
    }

    /// <summary>
    /// Pressing scales the button up and releasing scales it back and submits. Both steps are
    /// ignored while bool_Submitting is set, so a release during the intro or exit is dropped.
    /// </summary>
    public void True_Pressed()
    {
        if (!bool_Submitting)
        {
            button_TrueTweenScale.PlayForward();
        }
    }

    public void True_Released()
    {
        if (!bool_Submitting)
        {
            button_TrueTweenScale.PlayReverse();
            submission = "TRUE";
            StartCoroutine(Anim_Submit());
        }
    }

    public void False_Pressed()
    {
        if (!bool_Submitting)
        {
            button_FalseTweenScale.PlayForward();
        }
    }
    public void False_Released()
    {
        if (!bool_Submitting)
        {
            button_FalseTweenScale.PlayReverse();
            submission = "FALSE";
            StartCoroutine(Anim_Submit());
        }
    }

    /// <summary>
    /// Loads the current question into the fields, resets submission, sets up the amber sprite or
    /// clock for the variant, positions the amber shadow and starts Anim_Start. Without
    /// questionData it generates dummy questions and uses the field values they leave behind.
    /// </summary>
    void Question_SetUp()
    {
        Debug.Log("Setting Up Question");

        if (questionData != null)
        {
            // The difficulty comes from the adaptive manager whenever data exists, and is "5"
            // otherwise.
            difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
        }
        else
        {
            difficulty = "5";
        }

        if (questionData == null)
        {
            GenerateDummyQuestions();
        }
        else
        {
            Debug.Log("Question Found");
            question = GetCurrentQuestion().question;
            ans = GetCurrentQuestion().answer;

            // The shape variant reads question_object_1, and the clock variants also read
            // question_object_2 and question_type. The collect-X variants use only the question
            // text and the answer.
            if (planetID == GameSetting.PlanetID_AdaptiveLearning_ShapeCollector || planetID == GameSetting.PlanetID_AdaptiveLearning_TimeCorrector || planetID == GameSetting.PlanetID_AdaptiveLearning_QuickTimeCorrector)
            {
                q_Obj_1 = GetCurrentQuestion().question_object_1;

                if (planetID == GameSetting.PlanetID_AdaptiveLearning_TimeCorrector || planetID == GameSetting.PlanetID_AdaptiveLearning_QuickTimeCorrector)
                {
                    q_Obj_2 = GetCurrentQuestion().question_object_2;
                    q_Type = GetCurrentQuestion().question_type;
                }
            }
        }

        q_Label.text = GameSetting.GetLocalizedString(question);
        submission = null;
        if (planetID == GameSetting.PlanetID_AdaptiveLearning_ShapeCollector)
        {
            Debug.Log("Amber Question Set Up: " + q_Obj_1);
            // The object and its shadow share one sprite. For example, q_Obj_1 "1" selects
            // list_QuestionSprite[0].
            amber_Shadow.sprite2D = amber_Obj.sprite2D = list_QuestionSprite[int.Parse(q_Obj_1) - 1];
        }
        else if (planetID == GameSetting.PlanetID_AdaptiveLearning_AmberCollectX || planetID == GameSetting.PlanetID_AdaptiveLearning_QuickCollectX || planetID == GameSetting.PlanetID_AdaptiveLearning_XCollector)
        {
            Debug.Log("Amber Sprite Randomized");
            amber_Shadow.sprite2D = amber_Obj.sprite2D = list_AmberSprite[Random.Range(0, list_AmberSprite.Count)];
        }
        else if (planetID == GameSetting.PlanetID_AdaptiveLearning_TimeCorrector || planetID == GameSetting.PlanetID_AdaptiveLearning_QuickTimeCorrector)
        {
            Debug.Log("Hour: " + q_Obj_1);
            Debug.Log("Minute: " + q_Obj_2);
            if (q_Type == "A")
            {
                clock_Analog.gameObject.SetActive(true);
                clock_Digital.gameObject.SetActive(false);

                // One random index picks a matching body, hour hand and minute hand.
                int clockRandomIndex = Random.Range(0, list_ClockAnalogBodySprite.Count);
                clock_Analog.sprite2D = list_ClockAnalogBodySprite[clockRandomIndex];
                clock_Analog_Hour.sprite2D = list_ClockAnalogHourSprite[clockRandomIndex];
                clock_Analog_Minute.sprite2D = list_ClockAnalogMinSprite[clockRandomIndex];

                clock_Analog_HourTweenRot.from = clock_Analog_MinuteTweenRot.from = Vector3.zero;
                // The hour hand turns -30 degrees per hour plus -0.5 degrees per minute. For
                // example, hour "3" and minute "30" give -90 + -15 = -105 degrees.
                clock_Analog_HourTweenRot.to = new Vector3(0, 0, -30 * float.Parse(q_Obj_1) + -((30 * float.Parse(q_Obj_2)) / 60));
                clock_Analog_HourTweenRot.ResetToBeginning();

                // Minute hand uses 6 degrees per minute of q_Obj_2, so a minute value of 30 lands on
                // -180, the six o'clock position; q_Obj_2 is read in whole minutes,
                // matching the digital display.
                clock_Analog_MinuteTweenRot.to = new Vector3(0, 0, -6 * int.Parse(q_Obj_2));
                clock_Analog_MinuteTweenRot.ResetToBeginning();
            }
            else if (q_Type == "D")
            {
                clock_Analog.gameObject.SetActive(false);
                clock_Digital.gameObject.SetActive(true);

                // Body 0 gets a black label lowered to y -5. Bodies 1 and 2 move the clock up to y
                // 125 with label offsets of -30 and -7. Other indices keep the white label and
                // earlier positions.
                int clockRandomIndex = Random.Range(0, list_ClockDigitalBodySprite.Count);
                clock_Digital.sprite2D = list_ClockDigitalBodySprite[clockRandomIndex];
                clock_DigitalUiLabel.color = Color.white;

                if (clockRandomIndex == 0)
                {
                    clock_DigitalUiLabel.color = Color.black;
                    clock_Digital.transform.GetChild(0).localPosition = new Vector2(0, -5);
                }
                else if (clockRandomIndex == 1)
                {
                    clock_Digital.transform.localPosition = new Vector2(0, 125);
                    clock_Digital.transform.GetChild(0).localPosition = new Vector2(0, -30);
                }

                else if (clockRandomIndex == 2)
                {
                    clock_Digital.transform.localPosition = new Vector2(0, 125);
                    clock_Digital.transform.GetChild(0).localPosition = new Vector2(0, -7);
                }
            }
            else
            {
                Debug.Log("Clock type not found.");
            }
        }

        if (planetID == GameSetting.PlanetID_AdaptiveLearning_ShapeCollector
            || planetID == GameSetting.PlanetID_AdaptiveLearning_AmberCollectX
            || planetID == GameSetting.PlanetID_AdaptiveLearning_QuickCollectX
            || planetID == GameSetting.PlanetID_AdaptiveLearning_XCollector)
        {
            // Shadow scale and offset are tuned per sprite by comparing against
            // list_QuestionSprite entries. Sprites that match none of them get scale 1.2 by 1.2
            // and position (0, 75).
            if (amber_Shadow.sprite2D == list_QuestionSprite[5])
            {
                amber_Shadow.transform.localScale = new Vector2(1.1f, 1.2f);
            }
            else
            {
                amber_Shadow.transform.localScale = new Vector2(1.2f, 1.2f);
            }

            if (amber_Shadow.sprite2D == list_QuestionSprite[1])
            {
                amber_Shadow.transform.localPosition = new Vector2(0, 90);
            }
            else if (amber_Shadow.sprite2D == list_QuestionSprite[2])
            {
                amber_Shadow.transform.localPosition = new Vector2(0, 95);
            }
            else if (amber_Shadow.sprite2D == list_QuestionSprite[3])
            {
                amber_Shadow.transform.localPosition = new Vector2(20, 95);
            }
            else if (amber_Shadow.sprite2D == list_QuestionSprite[7])
            {
                amber_Shadow.transform.localPosition = new Vector2(0, 85);
            }
            else if (amber_Shadow.sprite2D == list_QuestionSprite[8])
            {
                amber_Shadow.transform.localPosition = new Vector2(10, 73);
            }
            else
            {
                amber_Shadow.transform.localPosition = new Vector2(0, 75);
            }

            //Set off rotation in tween
            amber_ObjTweenRot.enabled = false;
            // This clears the tilt left by a previous wrong answer's rotation, so each sprite
            // starts upright.
            amber_ObjTweenRot.ResetToBeginning();
        }

        Debug.Log("Q : " + question + ", A : " + ans + ", D: " + difficulty + ", QO1: " + q_Obj_1 + ", QO2: " + q_Obj_2 + ", QT: " + q_Type);

        // Anim_Start is what re-opens input, so every path into Question_SetUp ends here.
        StartCoroutine(Anim_Start());
    }

    /// <summary>
    /// Plays the win or lose sound and feedback. It waits 1.5 seconds in normal mode, or until the
    /// adaptive feedback animation ends. On a wrong answer it slides the correct-answer panel in
    /// and out. It then records the answer and, in normal mode, updates the score and moves on.
    /// </summary>
    IEnumerator Question_Submit()
    {
        Debug.Log("Question Submit");
        JsonAnswer userAnswer = new JsonAnswer();

        // A correct answer increases the correct count and is recorded as "1"; a wrong one is
        // recorded as "0".
        if (bool_QuestionCorrect)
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
        }

        if (GameSetting.IsNormalGameMode())
        {
            // wait for feedback effect(wrong/correct gif overlay) done
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // wait for feedback effect(wrong/correct gif overlay) done
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // Wrong answer: the panel repeats the question and the localized answer, then slides in
        // from x 2000, holds for two seconds after the tween, and slides out to x -2000 before
        // hiding.
        if (!bool_QuestionCorrect)
        {
            correctAnsDisplay.corrAnsUi_qLabel().text = q_Label.text;
            correctAnsDisplay_AnsLabel.text = GameSetting.GetLocalizedString(ans);

            if (planetID != GameSetting.PlanetID_AdaptiveLearning_TimeCorrector && planetID != GameSetting.PlanetID_AdaptiveLearning_QuickTimeCorrector)
            {
                if (planetID != GameSetting.PlanetID_AdaptiveLearning_AmberCollectX && planetID != GameSetting.PlanetID_AdaptiveLearning_QuickCollectX && planetID != GameSetting.PlanetID_AdaptiveLearning_XCollector)
                {
                    // Only the shape variant copies its sprite here. Collect-X answers are text
                    // only, and clock answers are handled below.
                    correctAnsDisplay_AnsObj_Ui2dSprite.sprite2D = amber_Obj.sprite2D;
                }
            }
            else
            {
                // Analog answers show hands at the same final angles as the question clock.
                // Digital answers copy the clock text. Widths are set to 250 and 385 to fit each
                // body.
                if (q_Type == "A")
                {
                    correctAnsDisplay_ClockLabel.gameObject.SetActive(false);
                    correctAnsDisplay_AnsObj_HHand.gameObject.SetActive(true);
                    correctAnsDisplay_AnsObj_MHand.gameObject.SetActive(true);

                    correctAnsDisplay_AnsObj_Ui2dSprite.sprite2D = clock_Analog.sprite2D;
                    correctAnsDisplay_AnsObj_HHand.sprite2D = clock_Analog_Hour.sprite2D;
                    correctAnsDisplay_AnsObj_MHand.sprite2D = clock_Analog_Minute.sprite2D;
                    correctAnsDisplay_AnsObj_HHand.transform.localEulerAngles = clock_Analog_HourTweenRot.to;
                    correctAnsDisplay_AnsObj_MHand.transform.localEulerAngles = clock_Analog_MinuteTweenRot.to;
                    correctAnsDisplay_AnsObj_Ui2dSprite.width = 250;
                }
                else if (q_Type == "D")
                {
                    correctAnsDisplay_ClockLabel.gameObject.SetActive(true);
                    correctAnsDisplay_AnsObj_HHand.gameObject.SetActive(false);
                    correctAnsDisplay_AnsObj_MHand.gameObject.SetActive(false);
                    correctAnsDisplay_ClockLabel.color = Color.white;
                    correctAnsDisplay_ClockLabel.text = clock_DigitalUiLabel.text;
                    correctAnsDisplay_AnsObj_Ui2dSprite.sprite2D = clock_Digital.sprite2D;
                    correctAnsDisplay_AnsObj_Ui2dSprite.width = 385;

                    // The label colour and offset are matched to the digital body sprite,
                    // mirroring the placement used on the question clock.
                    if (correctAnsDisplay_AnsObj_Ui2dSprite.sprite2D == list_ClockDigitalBodySprite[0])
                    {
                        correctAnsDisplay_ClockLabel.color = Color.black;
                        correctAnsDisplay_ClockLabel.transform.localPosition = new Vector2(0, -2);
                    }
                    else if (correctAnsDisplay_AnsObj_Ui2dSprite.sprite2D == list_ClockDigitalBodySprite[1])
                    {
                        correctAnsDisplay_ClockLabel.transform.localPosition = new Vector2(0, -16);
                    }
                    else if (correctAnsDisplay_AnsObj_Ui2dSprite.sprite2D == list_ClockDigitalBodySprite[2])
                    {
                        correctAnsDisplay_ClockLabel.transform.localPosition = new Vector2(0, -3);
                    }
                }
            }

            correctAnsDisplay.panel.gameObject.SetActive(true);
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(0, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

            yield return new WaitForSeconds(2);

            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(0, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

            correctAnsDisplay.panel.gameObject.SetActive(false);
        }

        // GetCurrentQuestion is evaluated again here, so the recorded id matches the shown
        // question only while the current index is unchanged since Question_SetUp.
        userAnswer.question_id = GetCurrentQuestion().id;
        userAnswer.answer = submission;

        AddUserAnswerIntoList(userAnswer);
        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);
        Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);

        // In normal mode it waits, awaits the score update, then goes to the next question or ends
        // the game. Adaptive mode does nothing further in this coroutine.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);
            // In accuracy mode a wrong answer resets the correct count and ends the game; other
            // game types continue.
            if (!bool_QuestionCorrect)
            {
                if (gameTypeID == GameSetting.GameTypeID.ACCURACY)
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

                NextQuestion();
            }
        }
    }

    /// <summary>
    /// JSON shape: data.questions is the flat list for normal mode, and data.all_questions holds
    /// the adaptive buckets keyed by difficulty string.
    /// </summary>
    public class JsonResponse_CorrectCollector_New : JsonResponse
    {
        public ResponseData_CorrectCollector_New data { get; set; }
    }

    public class ResponseData_CorrectCollector_New : ResponseData
    {
        public List<ResponseQuestion_CorrectCollector_New> questions { get; set; }
        public List<ResponseData_CorrectCollector_New_Question> all_questions { get; set; }
    }

    public class ResponseData_CorrectCollector_New_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_CorrectCollector_New> questions { get; set; }
    }

    /// <summary>
    /// question_type is "A" or "D", and question_object_1 and question_object_2 hold the values
    /// described on q_Obj_1 and q_Obj_2. shapeID and image_id are not read by this class.
    /// </summary>
    public class ResponseQuestion_CorrectCollector_New : ResponseQuestion
    {
        public string question_type { get; set; }
        public string shapeID { get; set; }
        public string question_object_1 { get; set; }
        public string question_object_2 { get; set; }
        public string image_id { get; set; }
    }
}
