/*
 * Runs a long-division round in which the player rebuilds the dividend from place-value partial
 * products. Question_SetUp parses a question such as "1234/3 = 411 R 1" into the dividend, the
 * divisor and a quotient string, and each quotient digit becomes one slot the player fills with
 * digit × place value × divisor. Anim_Start opens the first slot. Each press runs Anim_Submit,
 * which checks one slot and opens the next. After the last slot, or on a wrong one, the wheel
 * values plus the remainder are summed and compared with the dividend. Question_Submit then
 * records the result, and the static bool_Submitting flag gates input between these coroutines.
 */
using System;
using Newtonsoft.Json;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager_P306_AL : GameManager_ZapZapMath
{
    #region Parameter_Variables
    /// <summary>
    /// Deserialized server payload; while it is null, Question_SetUp falls back to generated dummy
    /// questions and difficulty "3".
    /// </summary>
    private JsonResponse_P306 questionData;
    /// <summary>
    /// Filled by GenerateDummyQuestions and read by GetCurrentQuestion in the tutorial or when
    /// useDummyData is set.
    /// </summary>
    private List<ResponseQuestion_P306> dummyQuestionList;
    #endregion Parameter_Variables

    #region In-Game_Variables
    /// <summary>
    /// question holds the raw text "dividend/divisor = quotient [R remainder]"; answer receives the
    /// dividend, not the quotient; submission accumulates the wheel values as an expression such as
    /// "0 + 1200 + 30 + 3 + 1".
    /// </summary>
    private string question, answer, submission, difficulty;
    /// <summary>
    /// Cleared by a wrong slot in Anim_Submit, then overwritten by the final sum check;
    /// Question_Submit reads it to score the round.
    /// </summary>
    private bool bool_QuestionCorrect;
    /// <summary>
    /// Input gate shared by all instances: Anim_Submit does nothing while it is true and Update
    /// hides the hint hands; only the end of Anim_Start and a correct non-final slot set it back to
    /// false.
    /// </summary>
    public static bool bool_Submitting;

    private AudioSource audioSource;
    /// <summary>
    /// slotInt indexes the slot being answered, from 0 after Reset up to list_Slots.Count once
    /// every slot is done; slotStr is the quotient text, one character per slot.
    /// </summary>
    private int slotInt;
    private string slotStr;
    #endregion In-Game_Variables

    #region UNITY_Inspector
    [Header("COMPONENT")]
    public UILabel q_Label;
    public UILabel r_Label, divisor_Label;
    public Transform mainChar, painting_Parent;
    public GameObject light_Red;
    public Animator machine_Animator;
    private Animator mainChar_Animator;
    /// <summary>
    /// These lists are read in parallel by slot index, so each needs at least list_Slots.Count
    /// entries in the same order.
    /// </summary>
    public List<Transform> list_Buttons = new List<Transform>();
    public List<TweenAlpha> list_Locks = new List<TweenAlpha>();
    public List<AnswerWheel_P306_AL> list_Slots = new List<AnswerWheel_P306_AL>();
    public List<Hint_P306_AL> list_Hints = new List<Hint_P306_AL>();
    public List<GameObject> list_Hands = new List<GameObject>();
    public List<UILabel> list_Label = new List<UILabel>();

    [Header("TWEENER")]
    public TweenPosition remainder_TweenPos1;
    public TweenPosition remainder_TweenPos2;
    public TweenScale sceneTweenScale, fadeToBlackTweenScale;
    public TweenScale rewardBlocker_TweenScale1, rewardBlocker_TweenScale2;
    public TweenAlpha remainder_TweenAlpha1, remainder_TweenAlpha2;
    private TweenAlpha qLabelTweenAlpha, mainCharTweenAlpha;

    [Header("MISC")]
    public Color hint_Old;
    public Color hint_Yay, hint_Nay, hint_Curr;
    public Sprite button_On, button_Off;
    public AudioClip audio_Siren, audio_Cheer, audio_Click, audio_Yay, audio_Nay, audio_Appear, audio_Slide;

    /// <summary>
    /// handDelay counts idle seconds while a slot is open; handDuration, set per question from
    /// difficulty, is the idle time before the current slot's pointing hand appears.
    /// </summary>
    private float handDelay, handDuration;

    public CorrectAnswerDisplay correctAnsDisplay;

    /// <summary>
    /// Set while a voice-over coroutine runs, so the click handlers do not start another playback
    /// on top of it.
    /// </summary>
    bool isPlayingVO = false;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    #endregion UNITY_Inspector

    #region GenericGameFlow_Variables
    /// <summary>
    /// In adaptive mode it also maps each difficulty group's number to its question count for the
    /// manager; each difficulty text must parse as an int and appear only once, since
    /// Dictionary.Add throws on a repeated key.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P306>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

            Dictionary<int, int> dict = new Dictionary<int, int>();
            for (int i = 0, len = questionData.data.all_questions.Count; i < len; i++)
            {
                dict.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(dict);
        }
    }

    /// <summary>
    /// Linear search of the difficulty groups by exact string match; returns the first matching
    /// group's list, or null when none matches.
    /// </summary>
    private List<ResponseQuestion_P306> GetQuestions(string difficulty)
    {
        for (int i = 0, len = questionData.data.all_questions.Count; i < len; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
                return questionData.data.all_questions[i].questions;
        }

        return null;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Normal mode indexes the flat questions list, while adaptive mode picks the group for the
    /// manager's current difficulty and uses the manager's own index into it; the tutorial and
    /// dummy data read dummyQuestionList by the base index.
    /// </summary>
    protected ResponseQuestion_P306 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return this.questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int diffLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P306> questions = GetQuestions(diffLevel.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[questionIndex];
                }
            }
            else
            {
                return this.dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Reached in the TUTORIAL state, and also in adaptive or normal mode when neither branch
        // above returns.
        return this.dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Blocks input, disables every slot button and puts the tweens in their start state;
    /// mainChar_Animator must be assigned before the closing Reset call, which plays a state on it.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        bool_Submitting = true;
        audioSource = GetComponent<AudioSource>();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        isPlayingVO = false;

        qLabelTweenAlpha = q_Label.GetComponent<TweenAlpha>();
        qLabelTweenAlpha.ResetToBeginning();
        foreach (Transform button in list_Buttons)
            Button_SetState(button, false);
        // Copying the first element's durations keeps all hint, lock and wheel tweens in step,
        // because the coroutines wait on one list's duration while another list's tween plays.
        foreach (Hint_P306_AL hint in list_Hints)
            hint.tweenPos.duration = list_Hints[0].tweenPos.duration;
        foreach (TweenAlpha lockTween in list_Locks)
            lockTween.duration = list_Slots[0].tweenAlpha.duration;
        foreach (AnswerWheel_P306_AL slot in list_Slots)
            slot.tweenAlpha.duration = list_Slots[0].tweenAlpha.duration;
        remainder_TweenPos1.duration = remainder_TweenPos2.duration = list_Slots[0].tweenAlpha.duration;
        sceneTweenScale.ResetToBeginning();
        mainChar_Animator = mainChar.GetChild(0).GetComponent<Animator>();
        mainCharTweenAlpha = mainChar.GetComponent<TweenAlpha>();
        mainCharTweenAlpha.ResetToBeginning();
        // The character fade takes the scene scale's duration because both play together but the
        // coroutines wait only on sceneTweenScale.
        mainCharTweenAlpha.duration = sceneTweenScale.duration;
        fadeToBlackTweenScale.ResetToBeginning();
        Reset();
    }
    #endregion GenericGameFlow_Variables

    /// <summary>
    /// While input is open and the mouse is up, idle time accumulates and the hand for slotInt
    /// appears once it reaches handDuration; a press or a running submission resets the timer and
    /// hides all hands. bool_Submitting stays true once slotInt reaches list_Slots.Count, which
    /// keeps the index in range here.
    /// </summary>
    private void Update()
    {
        if(!bool_Submitting && !Input.GetMouseButton(0))
        {
            handDelay += Time.deltaTime;
            if (handDelay >= handDuration && !list_Hands[slotInt].activeSelf)
                list_Hands[slotInt].SetActive(true);
        }
        else
        {
            handDelay = 0;
            foreach (GameObject hand in list_Hands)
                hand.SetActive(false);
        }
    }

    #region GenericGameFlow_Functions
    /// <summary>
    /// The adaptive manager calls InitializeQuestion both for a new question and for a replay.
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
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
    }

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
    /// Builds five dummies with ids "0" to "4", all with the same text chosen by difficulty; the
    /// question field keeps that text, which Question_SetUp parses directly when no server data
    /// exists.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        Debug.Log("Dummy Question Used");

        dummyQuestionList = new List<ResponseQuestion_P306>();

        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P306 dummyQuestion = new ResponseQuestion_P306();
            dummyQuestion.id = i.ToString();

            if (difficulty == "1" || difficulty == "2")
                question = "1234/2 = 617";
            else
                question = "1234/3 = 411 R 1";

            dummyQuestion.question = question;
            dummyQuestionList.Add(dummyQuestion);
        }
    }
    #endregion GenericGameFlow_Functions

    #region GenericGameFlow_Coroutines
    /// <summary>
    /// Per-question intro: fades in the scene, walks the character in, reveals the question, slides
    /// and fades in the remainder if there is one, then unlocks the slot at slotInt, which is 0
    /// after Reset. It ends by lighting that hint, enabling its button, notifying the adaptive
    /// manager and reopening input.
    /// </summary>
    private IEnumerator Anim_Start()
    {
        Debug.Log("Anim Start");

        // AlwaysAnimate lets the machine animate even when not visible; CullCompletely is restored
        // after the fade.
        machine_Animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
        machine_Animator.Play("MachineIdle");
        yield return new WaitForSeconds(0.5f);
        fadeToBlackTweenScale.PlayForward();
        yield return new WaitForSeconds(fadeToBlackTweenScale.duration);
        machine_Animator.cullingMode = AnimatorCullingMode.CullCompletely;

        //CHARACTER WALK-IN
        mainChar_Animator.Play("Char_WalkIn");
        yield return new WaitForSeconds(2.7f);
        sceneTweenScale.PlayForward();
        mainCharTweenAlpha.PlayForward();
        yield return new WaitForSeconds(sceneTweenScale.duration);

        audioSource.PlayOneShot(audio_Appear);
        qLabelTweenAlpha.PlayForward();
        yield return new WaitForSeconds(qLabelTweenAlpha.duration);

        // r_Label reads "0" when Question_SetUp found no "R" part, and then the remainder tweens
        // are skipped.
        if(r_Label.text != "0")
        {
            audioSource.PlayOneShot(audio_Slide);
            remainder_TweenPos1.PlayForward();
            yield return new WaitForSeconds(remainder_TweenPos1.duration);
            remainder_TweenPos2.PlayForward();
            yield return new WaitForSeconds(remainder_TweenPos2.duration);
            yield return new WaitForSeconds(0.25f);

            audioSource.PlayOneShot(audio_Appear);
            remainder_TweenAlpha1.PlayForward();
            yield return new WaitForSeconds(remainder_TweenAlpha1.duration);
            remainder_TweenAlpha2.PlayForward();
            yield return new WaitForSeconds(remainder_TweenAlpha2.duration);
        }

        list_Locks[slotInt].PlayForward();
        yield return new WaitForSeconds(list_Locks[slotInt].duration);
        list_Slots[slotInt].tweenAlpha.PlayForward();
        yield return new WaitForSeconds(list_Slots[slotInt].tweenAlpha.duration);

        audioSource.PlayOneShot(audio_Click);
        list_Hints[slotInt].tweenPos.PlayForward();
        yield return new WaitForSeconds(list_Hints[slotInt].tweenPos.duration + 0.2f);

        list_Hints[slotInt].light.color = hint_Curr;
        Button_SetState(list_Buttons[slotInt], true);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
        bool_Submitting = false;
    }

    /// <summary>
    /// Ignored while bool_Submitting is true; otherwise it locks input, disables the buttons and
    /// checks the wheel at slotInt. A correct slot opens the next one, while the last slot or a
    /// wrong one leads to the final sum check, the end animation and Question_Submit.
    /// </summary>
    private IEnumerator Anim_Submit()
    {
        if (!bool_Submitting)
        {
            bool_Submitting = bool_QuestionCorrect = true;

            Debug.Log(Evaluate(slotStr[slotInt].ToString() + "*" + Mathf.Pow(10, 3 - slotInt).ToString() + "*" + divisor_Label.text));

            foreach (Transform button in list_Buttons)
                Button_SetState(button, false);
            yield return new WaitForSeconds(0.25f);

            // Expected value is digit × 10^(3 − slotInt) × divisor, compared as text: for "1234/2
            // = 617", slotStr "0617" and slotInt 1, "6*100*2" evaluates to 1200, so the wheel must
            // read "1200".
            if (list_Slots[slotInt].labelM.text == Evaluate(slotStr[slotInt].ToString() + "*"
                + Mathf.Pow(10, 3 - slotInt).ToString() + "*" + divisor_Label.text).ToString())
            {
                Debug.Log("Progressing into next slot: " + list_Slots[slotInt].labelM.text);
                audioSource.PlayOneShot(audio_Yay);
                list_Hints[slotInt].light.color = hint_Yay;
                yield return new WaitForSeconds(0.5f);

                // Incrementing first makes the state names run from "MachineOpen1" upward, one per
                // completed slot.
                slotInt++;
                Debug.Log("Playing MachineOpen" + slotInt);
                machine_Animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                machine_Animator.Play("MachineOpen" + slotInt);
                yield return new WaitForSeconds(0.9f);
                machine_Animator.cullingMode = AnimatorCullingMode.CullCompletely;

                // After the last slot there is no lock or hint left to open, so only the machine
                // animation plays.
                if (slotInt < list_Slots.Count)
                {
                    list_Locks[slotInt].PlayForward();
                    yield return new WaitForSeconds(list_Locks[slotInt].duration);
                    list_Slots[slotInt].tweenAlpha.PlayForward();
                    yield return new WaitForSeconds(list_Slots[slotInt].tweenAlpha.duration);

                    audioSource.PlayOneShot(audio_Click);
                    list_Hints[slotInt].tweenPos.PlayForward();
                    yield return new WaitForSeconds(list_Hints[slotInt].tweenPos.duration);

                    Button_SetState(list_Buttons[slotInt], true);
                    list_Hints[slotInt].light.color = hint_Curr;
                }

                // Stays set after the last slot; Anim_Start clears it once the next round's
                // first slot is ready.
                bool_Submitting = slotInt >= list_Slots.Count;
            }
            else
            {
                Debug.Log("Wrong slot answer submitted: " + list_Slots[slotInt].labelM.text);
                Debug.Log("Correct answer is " + Evaluate(slotStr[slotInt].ToString() + "*"
                + Mathf.Pow(10, 3 - slotInt).ToString() + "*" + divisor_Label.text).ToString());

                bool_QuestionCorrect = false;
                audioSource.PlayOneShot(audio_Nay);
                list_Hints[slotInt].light.color = hint_Nay;
                yield return new WaitForSeconds(0.5f);

                // Hides the wrong slot again; the wait uses list_Slots[0]'s duration, which
                // OnStart made equal to every slot's.
                list_Slots[slotInt].tweenAlpha.PlayReverse();
                yield return new WaitForSeconds(list_Slots[0].tweenAlpha.duration);
                list_Locks[slotInt].PlayReverse();
                yield return new WaitForSeconds(list_Locks[slotInt].duration);
            }

            // A wrong slot reaches this point with slotInt still below list_Slots.Count.
            if (slotInt >= list_Slots.Count || !bool_QuestionCorrect)
            {
                if (slotInt >= list_Slots.Count)
                    Debug.Log("Finished all slots");
                // submission starts null after Reset, so the first wheel value starts the string
                // and the rest join with " + "; a full entry for "1234/3 = 411 R 1" gives "0 +
                // 1200 + 30 + 3 + 1".
                foreach (AnswerWheel_P306_AL wheel in list_Slots)
                {
                    if (submission == null)
                        submission = wheel.labelM.text;
                    else
                        submission += " + " + wheel.labelM.text;
                }
                if (r_Label.text != "0")
                    submission += " + " + r_Label.text;
                Debug.Log("Submitting: " + submission + ", " + answer);

                // The result is decided by this sum check, not by the per-slot checks: correct
                // only when the evaluated sum equals the dividend held in answer.
                if ((int)Evaluate(submission) == int.Parse(answer))
                    bool_QuestionCorrect = true;
                else
                    bool_QuestionCorrect = false;

                qLabelTweenAlpha.PlayReverse();
                yield return new WaitForSeconds(qLabelTweenAlpha.duration + 0.25f);

                if (bool_QuestionCorrect)
                {
                    audioSource.PlayOneShot(audio_Slide);

                    rewardBlocker_TweenScale1.PlayForward();
                    rewardBlocker_TweenScale2.PlayForward();
                    yield return new WaitForSeconds(rewardBlocker_TweenScale1.duration + 0.5f);
                }

                sceneTweenScale.PlayReverse();
                mainCharTweenAlpha.PlayReverse();
                yield return new WaitForSeconds(sceneTweenScale.duration);

                // A wrong result turns on the red light and siren and holds the failure animation
                // for 3 s; a correct one holds the success animation for 1 s before any clip still
                // playing is stopped.
                if (!bool_QuestionCorrect)
                {
                    light_Red.SetActive(true);
                    audioSource.PlayOneShot(audio_Siren);
                    mainChar_Animator.Play("Char_Failed");
                    yield return new WaitForSeconds(3f);
                }
                else
                {
                    mainChar_Animator.Play("Char_Right");
                    yield return new WaitForSeconds(1f);
                }

                audioSource.Stop();

                StartCoroutine(Question_Submit());
            }
        }
    }
    #endregion GenericGameFlow_Coroutines

    /// <summary>
    /// Waits half a second, plays the intro voice-over, and waits the returned length plus 0.2 s
    /// before chaining into the question prompt.
    /// </summary>
    private IEnumerator RunIntroAudio()
    {
        yield return new WaitForSeconds(0.5f);
        gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);
        isPlayingVO = false;
        StartCoroutine(RunQuestionAudio());
    }

    /// <summary>
    /// Both handlers start their prompt only when isPlayingVO shows no voice-over coroutine is
    /// running.
    /// </summary>
    public void OnClickQuestionAudio()
    {
        if (!isPlayingVO)
            StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio2()
    {
        if (!isPlayingVO)
            StartCoroutine(RunQuestionAudio2());
    }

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

    #region In-Game_Functions
    public void Button_Submit()
    {
        StartCoroutine(Anim_Submit());
    }

    /// <summary>
    /// The collider decides whether the button takes clicks; the sprite shows that state.
    /// </summary>
    private void Button_SetState(Transform button, bool isOn)
    {
        if (isOn)
        {
            button.GetComponent<BoxCollider2D>().enabled = true;
            button.GetComponent<UI2DSprite>().sprite2D = button_On;
        }
        else
        {
            button.GetComponent<BoxCollider2D>().enabled = false;
            button.GetComponent<UI2DSprite>().sprite2D = button_Off;
        }
    }

    /// <summary>
    /// Evaluates an arithmetic string with XPath over an empty document: x and X become *, ÷
    /// becomes /, spaces go around +, - and *, and / and % become XPath's div and mod. For
    /// "6*100*2" the query is "number(6 * 100 * 2)", which gives 1200.
    /// </summary>
    public double Evaluate(string expression)
    {
        if (expression.Contains("x"))
            expression = expression.Replace("x", "*");
        if (expression.Contains("x"))
            expression = expression.Replace("x", "*");
        if (expression.Contains("X"))
            expression = expression.Replace("X", "*");
        if (expression.Contains("÷"))
            expression = expression.Replace("÷", "/");
        System.Xml.XPath.XPathDocument xpd = new System.Xml.XPath.XPathDocument(new System.IO.StringReader("<r/>"));
        System.Xml.XPath.XPathNavigator nav = xpd.CreateNavigator();
        string infix = expression;
        infix = new System.Text.RegularExpressions.Regex(@"([\+\-\*])").Replace(infix, " ${1} ");
        infix = infix.Replace("/", " div ").Replace("%", " mod ");
        // Any exception during evaluation is logged and yields 0.
        try
        {
            return (double)nav.Evaluate("number(" + infix + ")");
        }
        catch
        {
            Debug.Log("Evaluation Failed");
            return 0;
        }
    }

    /// <summary>
    /// Returns a question to its start: slot index 0, no submission, the character's "Null" state,
    /// hint lights in the old colour, black wheel text, remainder tweens at their start and the red
    /// light off. Lock, hint and wheel tweens are reset only when their direction reads Toggle.
    /// </summary>
    private void Reset()
    {
        slotInt = 0;
        submission = null;

        mainChar_Animator.Play("Null");

        //Tween Reset
        rewardBlocker_TweenScale1.ResetToBeginning();
        rewardBlocker_TweenScale2.ResetToBeginning();

        foreach (TweenAlpha tween in list_Locks)
            if (tween.direction == AnimationOrTween.Direction.Toggle)
                tween.ResetToBeginning();

        foreach (Hint_P306_AL hint in list_Hints)
        {
            if (hint.tweenPos.direction == AnimationOrTween.Direction.Toggle)
                hint.tweenPos.ResetToBeginning();
            hint.light.color = hint_Old;
        }

        foreach (AnswerWheel_P306_AL wheel in list_Slots)
        {
            if (wheel.tweenAlpha.direction == AnimationOrTween.Direction.Toggle)
                wheel.tweenAlpha.ResetToBeginning();
            wheel.labelM.color = Color.black;
        }

        remainder_TweenPos1.ResetToBeginning();
        remainder_TweenPos2.ResetToBeginning();
        remainder_TweenAlpha1.ResetToBeginning();
        remainder_TweenAlpha2.ResetToBeginning();
        light_Red.SetActive(false);
    }

    /// <summary>
    /// Prepares one question and starts Anim_Start; InitializeQuestion routes the tutorial, game
    /// start, next question and adaptive replays here.
    /// </summary>
    private void Question_SetUp()
    {
        Debug.Log("Setting Up Question");

        Reset();

        // With server data the difficulty comes from the adaptive manager even in normal mode;
        // without it the dummy difficulty is fixed at "3".
        if (questionData != null)
            difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
        else
            difficulty = "3";

        if (questionData == null)
        {
            GenerateDummyQuestions();
        }
        else
        {
            Debug.Log("Question Found");
            question = GetCurrentQuestion().question;
        }

        // Spaces are stripped before splitting: "1234/3 = 411 R 1" gives equSplit ["1234/3",
        // "411R1"], quoSplit ["1234", "3"] and remSplit ["411", "1"], so answer is "1234", the
        // divisor "3" and slotStr "411".
        string[] equSplit = question.Replace(" ", string.Empty).Split(new char[] { '=' });
        string[] quoSplit = equSplit[0].Split(new char[] { '/' });
        string[] remSplit = equSplit[1].Split(new char[] { 'R' });

        answer = quoSplit[0];
        divisor_Label.text = quoSplit[1];
        slotStr = remSplit[0];

        // One leading zero is added below 1000, so "411" becomes "0411"; slotStr needs at least
        // list_Slots.Count characters for the loops below.
        if (int.Parse(slotStr) < 1000)
            slotStr = "0" + slotStr;

        // Each slot's hint is digit × 10^(3 − i); a zero digit shows hint "0" but sets up its
        // wheel with the bare place value. For "0411" the hints are 0, 400, 10 and 1, and the
        // wheel setups 1000, 400, 10 and 1.
        for (int i = 0; i < list_Slots.Count; i++)
        {
            int slotVal;

            if (int.Parse(slotStr[i].ToString()) > 0)
            {
                slotVal = int.Parse(slotStr[i].ToString()) * (int)Mathf.Pow(10, 3 - i);
                list_Hints[i].label.text = slotVal.ToString();
            }
            else
            {
                slotVal = (int)Mathf.Pow(10, 3 - i);
                list_Hints[i].label.text = "0";
            }

            list_Slots[i].Setup(slotVal);
        }

        // Only a question with an "R" part shows the remainder object; otherwise r_Label is "0",
        // which Anim_Start and the sum check treat as no remainder.
        if (remSplit.Length > 1)
        {
            r_Label.text = remSplit[1];
            remainder_TweenPos1.gameObject.SetActive(true);
        }
        else
        {
            r_Label.text = "0";
            remainder_TweenPos1.gameObject.SetActive(false);
        }

        foreach (Transform t in painting_Parent)
            t.gameObject.SetActive(false);
        // Random.Range with ints excludes the upper bound, so any child can be chosen and exactly
        // one painting stays visible.
        painting_Parent.GetChild(UnityEngine.Random.Range(0, painting_Parent.childCount)).gameObject.SetActive(true);

        UILabel tempLabel = q_Label; 
        string q = question.Replace("/", " ÷ ");
        correctAnsDisplay.corrAnsUi_qLabel().text = q;
        tempLabel.text = q;

        // Difficulty "1" shows the hint hand after 5 s idle, every other difficulty after 10 s.
        if (difficulty == "1")
            handDuration = 5;
        else
            handDuration = 10;

        // Each label shows the slot's target product, hint × divisor: for "1234/3" that is 0,
        // 1200, 30 and 3, which add up to the dividend together with remainder 1.
        for (int i = 0; i < list_Slots.Count; i++)
        {
            if (slotStr[i].ToString() == "0")
                list_Label[i].text = "0";
            else
                list_Label[i].text = (int.Parse(list_Hints[i].label.text) * int.Parse(divisor_Label.text)).ToString();
        }


        Debug.Log("Q : " + question + ", A: " + answer + ", D: " + difficulty);
        StartCoroutine(Anim_Start());
    }
    #endregion In-Game_Functions

    #region GenericSubmitAnswer_Coroutines
    /// <summary>
    /// Plays the win or lose sound and feedback and waits for it, shows the correct answer after a
    /// wrong result, stores the submission string under the current question id, fades out, and in
    /// normal mode updates the score before ending or moving on.
    /// </summary>
    private IEnumerator Question_Submit()
    {
        Debug.Log("Question Submit");
        JsonAnswer userAnswer = new JsonAnswer();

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

        // Normal mode waits a fixed 1.5 s; adaptive mode yields at least one frame, then keeps
        // waiting until the feedback animation stops.
        if (GameSetting.IsNormalGameMode())
            yield return new WaitForSeconds(1.5f);
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }


        // The panel slides in from x 2000 to the centre, holds 2.25 s, then slides out to x −2000
        // and is hidden; each leg rewrites from and to on the same tween.
        if (!bool_QuestionCorrect)
        {
            correctAnsDisplay.panel.gameObject.SetActive(true);
           
            //Start Position Outside the screen
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

            yield return new WaitForSeconds(2.0f);

            //Move to the left side of the screen
            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

            correctAnsDisplay.panel.gameObject.SetActive(false);
        }

        // GetCurrentQuestion is read again, so the question index must still point at the question
        // this answer belongs to.
        userAnswer.question_id = GetCurrentQuestion().id;
        userAnswer.answer = submission;
        AddUserAnswerIntoList(userAnswer);
        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);

        Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);

        fadeToBlackTweenScale.PlayReverse();
        yield return new WaitForSeconds(fadeToBlackTweenScale.duration);

        //Check to end game if necessary
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In an ACCURACY game a wrong answer resets the correct count and ends the game;
            // otherwise play moves on to NextQuestion. Adaptive mode skips this block.
            if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                ResetUserCorrectCount();
                EndGame();
            }
            else
                NextQuestion();
        }
    }
    #endregion GenericSubmitAnswer_Coroutines

    #region JSON_Classes
    public class JsonResponse_P306 : JsonResponse
    {
        public JsonResponse_P306(){}
        /// <summary>
        /// new hides the base data property, so questionData.data deserializes as
        /// ResponseData_P306.
        /// </summary>
        public new ResponseData_P306 data { get; set; }
    }

    public class ResponseData_P306 : ResponseData
    {
        public ResponseData_P306(){}
        /// <summary>
        /// all_questions holds the difficulty groups used in adaptive mode; questions is the flat
        /// list normal mode indexes.
        /// </summary>
        public List<ResponseData_P306_Question> all_questions { get; set; }
        public List<ResponseQuestion_P306> questions { get; set; }
    }

    public class ResponseData_P306_Question
    {
        public ResponseData_P306_Question(){}
        public string difficulty { get; set; }
        public List<ResponseQuestion_P306> questions { get; set; }
    }
    public class ResponseQuestion_P306 : ResponseQuestion
    {
        public ResponseQuestion_P306(){}
    }
    #endregion JSON_Classes
}
