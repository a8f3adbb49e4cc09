/*
 * Runs a math question game in which the player picks a number tablet to fill the blank in an
 * equation, then submits it to open a gate. Question data is deserialized from JSON, either as one
 * list for normal mode or grouped by difficulty for adaptive mode. Question_SetUp writes the
 * question, builds distinct positive options around the answer, shuffles them onto the tablets and
 * starts Anim_Start. A tablet press runs Anim_Tablet to preview the filled equation; submitting
 * runs Anim_Submit, then Question_Submit records the answer and moves on. The bool_Submitting flag
 * locks input while these sequences run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;

public class GameManager_P226_AL : GameManager_ZapZapMath
{
    // Question-related variables
    private JsonResponse_P226 questionData;

    /// <summary>
    /// Filled only by GenerateDummyQuestions; GetCurrentQuestion uses it for the tutorial, when
    /// useDummyData is set, and as its final fallback.
    /// </summary>
    private List<ResponseQuestion_P226> dummyQuestionList;
    /// <summary>
    /// question and answer hold the active question text and its expected answer string;
    /// Anim_Tablet substitutes into question and Anim_Submit compares against answer.
    /// </summary>
    private string question;
    private string answer;
    private string difficulty;
    private bool bool_QuestionCorrect;

    /// <summary>
    /// Input lock read by the tablets: while it is true, tablet presses, previews and submissions
    /// are ignored.
    /// </summary>
    public bool bool_Submitting;
    private AudioSource audioSource;

    #region Inspector Variables

    public GameObject mainChar;

    public GameObject treasure;
    public GameObject monster;
    public GameObject gate;
    public GameObject tablet_Parent;
    public GameObject button_Submit;
    public GameObject q_Label;
    public GameObject a_Label;
    public AudioClip audio_Yay;
    public AudioClip audio_Nay;
    public AudioClip audio_Slotting;
    public AudioClip audio_PortalOpening;
    public AudioClip audio_Thump;
    public AudioClip audio_Tap;

    #endregion Inspector Variables

    private UILabel qLabelUILabel;
    private UILabel aLabelUILabel;
    private Animator mainCharAnimator;
    private Animator monsterAnimator;
    private Animator gateAnimator;
    private Animator buttonSubmit_Animator;
    private TweenPosition mainCharTweenPos;
    private TweenAlpha tabletParentTweenAlpha;
    private SpaceDoor_GateAnimEvent_AL gateAnimEventScript;

    public CorrectAnswerDisplay correctAnsDisplay;

    private UILabel correctAnsDisplay_AnsLabel;

    private bool isPlayingVO;

    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;

    /// <summary>
    /// Option values for the current question as strings, in the shuffled order they are shown, one
    /// per tablet child.
    /// </summary>
    public List<string> list_Answers = new List<string>();

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P226>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // Maps each difficulty level to its question count for the adaptive manager;
            // difficulty strings must parse as integers, and a repeated difficulty would make
            // Dictionary.Add throw.
            Dictionary<int, int> difficultyQuestionTotal = new Dictionary<int, int>();

            for (int i = 0, length = questionData.data.all_questions.Count; i < length; i++)
            {
                difficultyQuestionTotal.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(difficultyQuestionTotal);
        }
    }

    /// <summary>
    /// Returns the first group whose difficulty string matches exactly, or null when no group
    /// matches.
    /// </summary>
    private List<ResponseQuestion_P226> GetQuestions(string difficulty)
    {
        List<ResponseQuestion_P226> questions = null;
        for (int i = 0; i < questionData.data.all_questions.Count; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        return questions;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    // Call this function to get a specific question
    protected ResponseQuestion_P226 GetCurrentQuestion()
    {
        // The tutorial uses the dummy list ahead of any mode check.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL) return dummyQuestionList[GetCurrentQuestionIndex()];

        if (!useDummyData)
        {
            if (GameSetting.IsNormalGameMode())
            {
                return questionData.data.questions[GetCurrentQuestionIndex()];
            }
            else if (GameSetting.IsAdaptiveLearningMode())
            {
                // Adaptive mode takes the group for the manager's current difficulty, converted to
                // its string form, and indexes it with the manager's own question index rather
                // than the base one.
                int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                List<ResponseQuestion_P226> questions = GetQuestions(difficulty.ToString());
                int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                return questions[questionIndex];
            }
        }
        else
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }

        // Reached when real data is in use but neither normal nor adaptive mode is set.
        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        // Input stays locked until Anim_Start finishes presenting the first question.
        bool_Submitting = true;
        audioSource = GetComponent<AudioSource>();

        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        isPlayingVO = false;

        correctAnsDisplay_AnsLabel = correctAnsDisplay.animStuff_Parent.GetChild(0).GetChild(0).GetComponent<UILabel>();

        mainCharAnimator = mainChar.transform.GetChild(0).GetComponent<Animator>();
        mainCharAnimator.Play("Null");
        mainCharTweenPos = mainChar.GetComponent<TweenPosition>();
        mainCharTweenPos.ResetToBeginning();
        // The character, monster, gate and each tablet child get this manager injected so their
        // handlers can reach its fields and start its coroutines.
        mainChar.transform.GetChild(0).GetComponent<SpaceDoor_CharAnimEvents_AL>().gameManager = this;

        treasure.SetActive(false);
        monster.SetActive(false);

        monsterAnimator = monster.transform.GetChild(0).GetComponent<Animator>();
        monsterAnimator.Play("Null");
        monster.transform.GetChild(0).GetComponent<SpaceDoor_MonsterAnimEvents_AL>().gameManager = this;

        gateAnimator = gate.transform.GetChild(0).GetComponent<Animator>();
        gateAnimator.Play("Null");
        gateAnimEventScript = gate.transform.GetChild(0).GetComponent<SpaceDoor_GateAnimEvent_AL>();
        gateAnimEventScript.gameManager = this;

        foreach (Transform t in tablet_Parent.transform)
        {
            t.GetComponent<SpaceDoor_Tablet_AL>().gameManager = this;
        }
        tabletParentTweenAlpha = tablet_Parent.GetComponent<TweenAlpha>();
        tabletParentTweenAlpha.ResetToBeginning();

        qLabelUILabel = q_Label.GetComponent<UILabel>();
        // Both labels start empty; within this class the answer label is filled only by
        // Anim_Tablet.
        qLabelUILabel.text = null;

        aLabelUILabel = a_Label.GetComponent<UILabel>();
        aLabelUILabel.text = null;

        buttonSubmit_Animator = button_Submit.GetComponent<Animator>();
        // The submit button's animation stays off until a tablet is chosen in Anim_Tablet.
        buttonSubmit_Animator.enabled = false;
    }

    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode routes both new and replayed questions back through
            // InitializeQuestion, so each one gets a fresh Question_SetUp.
            AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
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

    protected override void GenerateDummyQuestions()
    {
        Debug.Log("Dummy Question Used");

        dummyQuestionList = new List<ResponseQuestion_P226>();

        // Builds five identical questions with ids 0 to 4; as a side effect the question and
        // answer fields are left at the dummy values, which Question_SetUp uses when there is no
        // JSON data.
        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P226 dummyQuestion = new ResponseQuestion_P226();
            dummyQuestion.id = i.ToString();
            question = "2x?=4";
            answer = "2";
            dummyQuestion.question = question;
            dummyQuestion.answer = answer;
            dummyQuestionList.Add(dummyQuestion);
        }
    }

    #region Manual Set-Up

    /// <summary>
    /// Presents a new question: resets animators and tablet colours, hides treasure and monster,
    /// rewinds and plays the character's entry tween, fades in the tablets, then unlocks input.
    /// With the 0.1 and 1.0 second waits, the character starts moving 1.1 seconds in, and the
    /// tablets begin fading after the entry tween's duration.
    /// </summary>
    private IEnumerator Anim_Start()
    {
        Debug.Log("Anim Start");
        gateAnimator.Play("Null");
        monsterAnimator.Play("Null");
        mainCharAnimator.Play("Null");

        // Tablet animators are disabled while their labels are reset to black, so no tablet
        // animates during the intro.
        foreach (Transform child in tablet_Parent.transform)
        {
            child.GetComponent<Animator>().enabled = false;
            child.GetChild(0).GetComponent<UILabel>().color = Color.black;
        }

        yield return new WaitForSeconds(0.1f);

        treasure.SetActive(false);
        monster.SetActive(false);
        mainCharTweenPos.ResetToBeginning();

        yield return new WaitForSeconds(1.0f);

        mainCharTweenPos.PlayForward();

        yield return new WaitForSeconds(mainCharTweenPos.duration);

        tabletParentTweenAlpha.PlayForward();

        yield return new WaitForSeconds(tabletParentTweenAlpha.duration);
        mainCharAnimator.Play("Character_Idle");

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode is told the question is answerable only after the fade-in and just
            // before input unlocks.
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        bool_Submitting = false;

        // Tablet animators are re-enabled one by one, 0.2 seconds apart; with four tablets the
        // last starts 0.6 seconds after unlock.
        foreach (Transform child in tablet_Parent.transform)
        {
            child.GetComponent<Animator>().enabled = true;
            yield return new WaitForSeconds(0.2f);
        }
    }

    #endregion Manual Set-Up

    private IEnumerator Anim_Submit()
    {
        // Ignored while locked. Once accepted, the lock stays set, and only Anim_Start clears it
        // afterwards, so repeated presses cannot score the same question twice.
        if (!bool_Submitting)
        {
            bool_Submitting = true;

            buttonSubmit_Animator.enabled = false;

            foreach (Transform child in tablet_Parent.transform)
            {
                child.GetComponent<Animator>().enabled = false;
            }
            mainCharAnimator.Play("Null");

            // Correctness is an exact string match between the chosen tablet text and the answer,
            // so 02 would not equal 2.
            if (aLabelUILabel.text == answer)
            {
                bool_QuestionCorrect = true;
            }
            else
            {
                bool_QuestionCorrect = false;
            }

            mainCharAnimator.Play("Character_Solve");

            yield return new WaitForSeconds(2.00f);

            tabletParentTweenAlpha.PlayReverse();

            yield return new WaitForSeconds(tabletParentTweenAlpha.duration);

            // Both branches wait the same 2 seconds, then the fade, 3.2 and 2 seconds before
            // Question_Submit; they differ only in gate animation, sound and which character
            // plays.
            if (bool_QuestionCorrect)
            {
                gateAnimator.Play("Gate_OpenCorrect");
                yield return new WaitForSeconds(3.20f);

                audioSource.PlayOneShot(audio_Yay);
                mainCharAnimator.Play("Character_Succeed");

                yield return new WaitForSeconds(2.00f);
            }
            else
            {
                gateAnimator.Play("Gate_OpenWrong");
                yield return new WaitForSeconds(3.20f);

                audioSource.PlayOneShot(audio_Nay);
                monsterAnimator.Play("Monster_Attack");

                yield return new WaitForSeconds(2.00f);
            }

            StartCoroutine(Question_Submit());
        }
    }

    /// <summary>
    /// After the intro clip, isPlayingVO is cleared and the question clip is chained.
    /// </summary>
    private IEnumerator RunIntroAudio()
    {
        yield return new WaitForSeconds(0.50f);
        gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);

        isPlayingVO = false;

        StartCoroutine(RunQuestionAudio());
    }

    /// <summary>
    /// Replay requests are dropped while any voice-over coroutine has isPlayingVO set.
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

    private IEnumerator RunQuestionAudio()
    {
        isPlayingVO = true;
        gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10");
        // The value returned by PlayVoiceOverByContext is used as the wait in seconds, padded by
        // 0.2 seconds before the flag clears.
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

    public void Button_Submit()
    {
        StartCoroutine(Anim_Submit());
    }

    public IEnumerator Anim_Tablet(string number)
    {
        if (!bool_Submitting)
        {
            bool_Submitting = true;

            // Previews the filled equation: with question 2x?=4 and number 3, newText becomes
            // 2x3=4, which AnimEvent_GateFlicker writes into the question label.
            gateAnimEventScript.newText = question.Replace("?", number);
            aLabelUILabel.text = number;

            gateAnimator.Play("Gate_TextFlicker");
            // Input stays locked for the 0.6 second flicker, then the gate returns to its Null
            // state.
            yield return new WaitForSeconds(0.6f);
            gateAnimator.Play("Null");

            if (!buttonSubmit_Animator.enabled) buttonSubmit_Animator.enabled = true;

            bool_Submitting = false;
        }
    }

    private void Question_SetUp()
    {
        Debug.Log("Setting Up Question");

        if (questionData != null)
        {
            // difficulty is used only in the log below; with JSON data it comes from the adaptive
            // manager, and otherwise it is fixed at 5.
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
            answer = GetCurrentQuestion().answer;
        }

        Debug.Log("Q : " + question + ", A: " + answer + ", D: " + difficulty);

        qLabelUILabel.text = question;

        list_Answers.Clear();
        list_Answers.Add(answer);

        // Fills options until there is one per tablet. Candidates lie from answer-10 to answer+10,
        // and non-positive or repeated values are redrawn. For answer 2, Random.Range(-8, 13)
        // yields -8 to 12, leaving a pool of 1 to 12. answer must parse as an integer.
        while (list_Answers.Count < tablet_Parent.transform.childCount)
        {
            bool tempBool = true;
            int tempNum = Random.Range(int.Parse(answer) - 10, int.Parse(answer) + 11); // + 11 bcoz first index is inclusive 0, last index is exclusive 10

            // If the number is <= 0 or already exist in the list, run this loop again
            foreach (string s in list_Answers)
            {
                if (tempNum <= 0 || tempNum.ToString() == s)
                {
                    tempBool = false;
                    break;
                }
            }

            if (tempBool == true) list_Answers.Add(tempNum.ToString());
        }

        // Randomly move around the list so the correct answer can be anywhere
        for (int i = 0; i < list_Answers.Count; i++)
        {
            string tempStr = list_Answers[i];
            int tempNum = Random.Range(i, list_Answers.Count);

            list_Answers[i] = list_Answers[tempNum];
            list_Answers[tempNum] = tempStr;
        }

        // Assign the Answers to the tablets
        for (int i = 0; i < tablet_Parent.transform.childCount; i++)
        {
            // The label on each tablet's first child shows the option at the same index.
            tablet_Parent.transform.GetChild(i).GetChild(0).GetComponent<UILabel>().text = list_Answers[i];
        }

        StartCoroutine(Anim_Start());
    }

    /// <summary>
    /// Scores the submitted answer and plays feedback; in normal mode it waits for the score update
    /// before ending or advancing.
    /// </summary>
    private IEnumerator Question_Submit()
    {
        Debug.Log("Question Submit");

        //Create an Answer
        JsonAnswer userAnswer = new JsonAnswer();

        if (bool_QuestionCorrect == true)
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
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode polls frame by frame, after at least one frame, until its feedback
            // controller stops animating, instead of waiting a fixed 1.5 seconds.
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // On a wrong answer, the correct-answer panel shows the question and answer and slides in
        // from x 2000 to 0. It holds for 2.25 seconds, slides out to -2000 and is hidden.
        if (bool_QuestionCorrect == false)
        {
            correctAnsDisplay.corrAnsUi_qLabel().text = question;
            correctAnsDisplay_AnsLabel.text = answer;
            correctAnsDisplay.panel.gameObject.SetActive(true);

            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

            yield return new WaitForSeconds(2f);
            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
        }

        // The recorded answer is the answer label text, which is the last tablet chosen.
        userAnswer.question_id = GetCurrentQuestion().id;
        userAnswer.answer = aLabelUILabel.text;

        AddUserAnswerIntoList(userAnswer);
        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);

        Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);

        //update functions
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode, one wrong answer resets the streak and ends the game.
            if (bool_QuestionCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
            {
                ResetUserCorrectCount();
                EndGame();
            }
            else
            {
                NextQuestion();
            }
        }
    }

    /// <summary>
    /// data.questions serves normal mode, while data.all_questions groups question lists by
    /// difficulty string for adaptive mode.
    /// </summary>
    public class JsonResponse_P226 : JsonResponse
    {
        public ResponseData_P226 data { get; set; }
    }

    public class ResponseData_P226 : ResponseData
    {
        public List<ResponseQuestion_P226> questions { get; set; }
        public List<ResponseData_P226_Question> all_questions { get; set; }
    }

    public class ResponseData_P226_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P226> questions { get; set; }
    }

    public class ResponseQuestion_P226 : ResponseQuestion
    {
    }
}

public class SpaceDoor_CharAnimEvents_AL : MonoBehaviour
{
    // Function to link the Char to the manager
    public GameManager_P226_AL gameManager;

    public void ButtonSubmit_Pressed2()
    {
        // Hides the button's child 0 and drops child 2 by 15 units to look pressed;
        // ButtonSubmit_Released2 undoes both, so calls must pair up or the offset accumulates.
        gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
        gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(2).localPosition = new Vector2(0, gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(2).localPosition.y - 15);
        gameManager.GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Tap);
    }

    public void ButtonSubmit_Released2()
    {
        gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
        gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(2).localPosition = new Vector2(0, gameManager.button_Submit.transform.GetChild(0).GetChild(0).GetChild(2).localPosition.y + 15);
        gameManager.GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Tap);
    }
}

/// <summary>
/// audioSource is fetched in Start, so AnimEvent_PortalOpening needs Start to have run first.
/// </summary>
public class SpaceDoor_GateAnimEvent_AL : MonoBehaviour
{
    // Function to link the Gate to the manger
    public GameManager_P226_AL gameManager;

    // For flickering purposes (A question is flickered in and out)
    public string newText;

    private AudioSource audioSource;

    private void Start()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    public void AnimEvent_GateFlicker()
    {
        gameManager.q_Label.GetComponent<UILabel>().text = newText;
    }

    // Gate Portal Opening
    public void AnimEvent_PortalOpening()
    {
        audioSource.PlayOneShot(gameManager.audio_PortalOpening);
    }

    // End of Gate's animation
    public void AnimEvent_PortalCorrect()
    {
        // Shows treasure and hides the monster; AnimEvent_PortalWrong does the opposite.
        gameManager.treasure.SetActive(true);
        gameManager.monster.SetActive(false);
    }

    // End of Gate's animation
    public void AnimEvent_PortalWrong()
    {
        gameManager.treasure.SetActive(false);
        gameManager.monster.SetActive(true);
    }
}

public class SpaceDoor_MonsterAnimEvents_AL : MonoBehaviour
{
    // Function to link the Monster to the manager
    public GameManager_P226_AL gameManager;

    public void Char_Failed()
    {
        GetComponent<AudioSource>().PlayOneShot(gameManager.audio_Thump);
        // Plays the thump on the monster's own AudioSource and switches the main character's
        // animator to Character_Failed.
        gameManager.mainChar.transform.GetChild(0).GetComponent<Animator>().Play("Character_Failed");
    }
}

public class SpaceDoor_Tablet_AL : MonoBehaviour
{
    // Function to link the Tablet to the manager
    public GameManager_P226_AL gameManager;

    private Color oldTabletLabelColor;

    private void Start()
    {
        // Captures this tablet's starting label colour, later applied to every tablet to clear a
        // previous highlight.
        oldTabletLabelColor = transform.GetChild(0).GetComponent<UILabel>().color;
    }

    public void Tablet_Pressed()
    {
        if (!gameManager.bool_Submitting)
        {
            foreach (Transform t in gameManager.tablet_Parent.transform)
            {
                t.GetChild(0).GetComponent<UILabel>().color = oldTabletLabelColor;
            }

            // The pressed tablet is tinted (0, 151, 165 out of 255) so the choice stays visible
            // until another press, or until Anim_Start resets all labels to black.
            transform.GetChild(0).GetComponent<UILabel>().color = new Color(0, 151 / 255f, 165 / 255f);

            // The coroutine runs on the manager, whose bool_Submitting flag also prevents
            // overlapping previews.
            gameManager.StartCoroutine(gameManager.Anim_Tablet(transform.GetChild(0).GetComponent<UILabel>().text));
        }
    }
}
