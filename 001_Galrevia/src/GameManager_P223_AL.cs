/*
 * Runs a division round in which a question string such as "2÷1=?,?x1=2" is laid out as two
 * equation rows of tablets plus a row of numeric choices. Anim_Tablet writes a chosen number into
 * both blanks, and the submit step compares it with the answer string. The flow runs
 * InitializeQuestion, Question_SetUp and Anim_Start, then Anim_Tablet for choices, then a submit
 * from the button, the base class or the speed timer into Anim_Submit and Question_Submit.
 * Question_Submit records the answer and, in normal mode, moves on or ends the game. While the
 * public bool_Submitting flag is true, Anim_Tablet, Anim_Submit and the timer do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;


public partial class GameManager_P223_AL : GameManager_ZapZapMath {

    /// <summary>
    /// Deserialized response; it stays null until DeserializeObjectFromJson runs, and
    /// Question_SetUp falls back to dummy data while it is null.
    /// </summary>
    private JsonResponse_P223 questionData;
    /// <summary>
    /// Filled only by GenerateDummyQuestions; its entries carry only an id.
    /// </summary>
    private List<ResponseQuestion_P223> dummyQuestionList;

    /// <summary>
    /// Raw strings of the current round; the answer is compared as text with a_Label in Anim_Submit
    /// and parsed as an int when choices are generated.
    /// </summary>
    private string question;
    private string answer;
    private string difficulty;

    /// <summary>
    /// Outcome of the last submit, set in Anim_Submit and read by Question_Submit.
    /// </summary>
    private bool bool_QuestionCorrect;
    /// <summary>
    /// Input lock: true from start-up until the first Anim_Start finishes, during each Anim_Tablet
    /// swap, and from a submit until the next round's Anim_Start clears it.
    /// </summary>
    public bool bool_Submitting;

    private AudioSource audioSource;

    [Header("Timer")]
    public UI2DSprite timer;

    /// <summary>
    /// Shows the chosen answer; it reads "?" until a choice is made, so a submit with no choice is
    /// judged wrong.
    /// </summary>
    public UILabel a_Label;

    public GameObject mainChar;
    public GameObject treasure;
    public GameObject monster;
    public GameObject gate;
    public GameObject fish1;
    public GameObject fish2;
    /// <summary>
    /// Tablets holding the numeric choices, one per child; each child's first child carries the
    /// UILabel and TweenAlpha.
    /// </summary>
    public GameObject tablet_Parent;
    /// <summary>
    /// The two equation rows, "a ÷ b = ?" and "? x b = a", with one symbol per child.
    /// </summary>
    public GameObject tablet_Parent1;
    public GameObject tablet_Parent2;

    public GameObject button_Submit;
    private Animator buttonSubmit_Animator;

    //Audio
    public AudioClip audio_Yay;
    public AudioClip audio_Nay;
    public AudioClip audio_Slotting;
    public AudioClip audio_DoorOpening;
    public AudioClip audio_Thump;
    public AudioClip audio_Tap;
    public AudioClip audio_Coins;
    //Audio

    //Timer
    private bool timerBool;
    private float timerCount;
    /// <summary>
    /// Seconds allowed per round in speed games; Reset sets it to 10.
    /// </summary>
    private float timerDuration;
    private Animator mainCharAnimator;
    private Animator treasureAnimator;
    private Animator monsterAnimator;
    private Animator gateAnimator;
    private AudioSource timerAudioSource;

    private TweenPosition mainCharTweenPos;
    private TweenPosition fish1TweenPos;
    private TweenPosition fish2TweenPos;
    private TweenAlpha aLabelTweenAlpha;

    /// <summary>
    /// Choice strings, with the answer first and then distractors; they are shuffled before being
    /// written onto the tablets.
    /// </summary>
    private List<string> list_Answers = new List<string>();
    private string[] arr_TabletString1 = new string[5];
    private string[] arr_TabletString2 = new string[5];


    public CorrectAnswerDisplay correctAnsDisplay;
    /// <summary>
    /// Answer label inside the correct-answer panel, found by child path in OnStart.
    /// </summary>
    private UILabel correctAnsDisplay_AnsLabel;

    /// <summary>
    /// True while a question voice over plays, so the audio buttons cannot start overlapping
    /// playback.
    /// </summary>
    private bool isPlayingVO;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler; //plays the voice over for every question
    public VoiceOverAssetBundleHandler numberVoiceOverHandler; //plays the voice over for every number read out
    public NumberStatementVoiceOver numberStatementVO;

    /// <summary>
    /// Besides storing the parsed response, adaptive mode hands the data to AdaptiveLearningManager
    /// and reports how many questions each difficulty holds.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P223>(jsonString);


        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data,totalGameTime);
            }


            Dictionary<int, int> difficultyDictionary = new Dictionary<int, int>();
            for (int i = 0, count = questionData.data.all_questions.Count; i < count; ++i)
            {
                // Keys are difficulty strings parsed to int. Dictionary.Add throws if two groups
                // share a difficulty, and int.Parse throws on non-numeric text.
                difficultyDictionary.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(difficultyDictionary);
        }
    }

    /// <summary>
    /// Linear search by exact string match, so a difficulty must be written as the plain integer
    /// that ToString produces (e.g. "3", not "03"). Returns null when no group matches.
    /// </summary>
    List<ResponseQuestion_P223> GetQuestions(string difficulty)
    {
        for (int i = 0, count = questionData.data.all_questions.Count; i < count; ++i)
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
    /// Picks the current round's question from the normal list by base-class index, from the
    /// adaptive group chosen by AdaptiveLearningManager, or from the dummy list.
    /// </summary>
    protected ResponseQuestion_P223 GetCurrentQuestion()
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
                    int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // Difficulty and index both come from AdaptiveLearningManager; this method
                    // only maps them onto the grouped lists.
                    List<ResponseQuestion_P223> currentQuestionList = GetQuestions(currentDifficultyLevel.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

                    
                    return currentQuestionList[currentQuestionIndex];
                }
            }
            else
                if (dummyQuestionList[GetCurrentQuestionIndex()] != null)
                return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        // Reached after the game ends or when no mode branch returned; reads real data when it
        // was loaded, else the dummy list.
        if (!useDummyData && GameSetting.IsNormalGameMode())
            return questionData.data.questions[GetCurrentQuestionIndex()];
        if (!useDummyData && GameSetting.IsAdaptiveLearningMode())
            return GetQuestions(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString())[AdaptiveLearningManager.Instance.GetCurrentQuestionIndex()];
        return dummyQuestionList[GetCurrentQuestionIndex()];

    }

    /// <summary>
    /// Caches animators and tweens, gives child objects a back-reference to this manager, hides the
    /// treasure and monster, and ends with Reset so every animator starts in its Null state.
    /// Because bool_Submitting starts true, no input counts until the first Anim_Start finishes.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        bool_Submitting = true;
        audioSource = GetComponent<AudioSource>();

        numberStatementVO.Initialize();
        VoiceOverAssetBundleManager.Instance.Initialize();
        isPlayingVO = false;
        
        // The panel's answer label sits two levels under animStuff_Parent; changing that hierarchy
        // breaks this lookup.
        correctAnsDisplay_AnsLabel = correctAnsDisplay.animStuff_Parent.GetChild(0).GetChild(0).GetComponent<UILabel>();

        mainCharTweenPos = mainChar.GetComponent<TweenPosition>();
        mainCharAnimator = mainChar.transform.GetChild(0).GetComponent<Animator>();

        mainChar.transform.GetChild(0).GetComponent<UnderwaterDoor_CharAnimEvents_AL>().gameManager = this;


        treasure.SetActive(false);
        treasureAnimator = treasure.transform.GetChild(0).GetComponent<Animator>();

        monster.SetActive(false);
        monsterAnimator = monster.transform.GetChild(0).GetComponent<Animator>();

        monster.transform.GetChild(0).GetComponent<UnderwaterDoor_MonsterAnimEvents_AL>().gameManager = this;


        gateAnimator = gate.transform.GetChild(0).GetComponent<Animator>();

        fish1TweenPos = fish1.GetComponent<TweenPosition>();
        fish1TweenPos.enabled = false;
        fish2TweenPos = fish2.GetComponent<TweenPosition>();
        fish2TweenPos.enabled = false;

        foreach (Transform child in tablet_Parent.transform)
        {
            child.GetComponent<UnderwaterDoor_Tablet_AL>().gameManager = this;
            // Rewinding each fade puts the tablets at their starting alpha so Anim_Start can fade
            // them in.
            child.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
        }

        foreach (Transform child in tablet_Parent1.transform)
        {
            child.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
        }

        foreach (Transform child in tablet_Parent2.transform)
        {
            child.GetChild(0).GetComponent<TweenAlpha>().ResetToBeginning();
        }

        aLabelTweenAlpha = a_Label.GetComponent<TweenAlpha>();

        // timerBool is only ever set here, so the countdown exists only in speed games.
        if (gameTypeID == GameSetting.GameTypeID.SPEED)
        {
            timerAudioSource = timer.GetComponent<AudioSource>();
            timerBool = true;
            timerAudioSource.enabled = false;
        }

        buttonSubmit_Animator = button_Submit.GetComponent<Animator>();
        // The submit button's animator stays off until Anim_Tablet handles a first choice.
        buttonSubmit_Animator.enabled = false;

        Reset();
    }

    /// <summary>
    /// Speed-game countdown; it runs only while input is open, so it pauses during tablet swaps and
    /// submits.
    /// </summary>
    void Update()
    {
        if (timerBool)
        {
            if (!bool_Submitting)
            {
                timerCount += Time.deltaTime;
                // The fill drains linearly; e.g. with a 10 s limit at 6 s the fill is 0.4 and the
                // colour is yellow.
                timer.fillAmount = 1 - (timerCount / timerDuration);
                if (timerCount >= timerDuration)
                {
                    // Anim_Submit sets bool_Submitting before its first yield, so this starts it
                    // once and the countdown then stops.
                    StartCoroutine(Anim_Submit());
                }
                else if (timerCount >= (timerDuration / 4) * 3)
                {
                    timer.color = Color.red;
                }
                else if (timerCount >= (timerDuration / 2))
                {
                    timer.color = Color.yellow;
                }
                else
                {
                    timer.color = new Color(1, 0.95686275f, 0.8235294f);
                }
            }
        }
    }

    protected override void SetUpGame()
    {


        // In adaptive mode the manager calls InitializeQuestion both for a new question and for a
        // replayed one.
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

    /// <summary>
    /// Both submit paths from the base class share Anim_Submit and its bool_Submitting guard, so a
    /// second call while one is running is ignored.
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
    /// Builds five dummy entries that carry only ids. The question and answer strings are written
    /// straight into the fields, so every dummy round shows the same problem.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        Debug.Log("Dummy Question Used");
        dummyQuestionList = new List<ResponseQuestion_P223>();
        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P223 r = new ResponseQuestion_P223();

            r.id = i.ToString();

            question = "2÷1=?,?x1=2";
            answer = "2";

            dummyQuestionList.Add(r);
        }
    }

    /// <summary>
    /// Intro for each round: the tablets are locked, the character moves in, both equation rows
    /// fade in and then the choices fade in, after which input opens. bool_Submitting is cleared
    /// only after the colliders are on and AdaptiveLearningManager has been told the question is
    /// ready.
    /// </summary>
    IEnumerator Anim_Start()
    {
        Debug.Log("Anim Start");

        //Reset
        foreach (Transform t in tablet_Parent.transform)
        {
            t.GetComponent<Animator>().enabled = false;
        }
        foreach (Transform t in tablet_Parent.transform)
        {
            t.GetComponent<BoxCollider2D>().enabled = false;
        }
        

        yield return new WaitForSeconds(1);
        mainCharTweenPos.PlayForward();
        yield return new WaitForSeconds(mainCharTweenPos.duration);

        foreach (Transform t in tablet_Parent1.transform)
        {
            t.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
        }

        foreach (Transform t in tablet_Parent2.transform)
        {
            t.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
        }

        // Each wait uses the first child's tween duration, so all tablets in a row are expected to
        // share it.
        yield return new WaitForSeconds(tablet_Parent1.transform.GetChild(0).GetChild(0).GetComponent<TweenAlpha>().duration + 0.25f);

        foreach (Transform t in tablet_Parent.transform)
        {
            t.GetChild(0).GetComponent<TweenAlpha>().PlayForward();
        }

        yield return new WaitForSeconds(tablet_Parent.transform.GetChild(0).GetChild(0).GetComponent<TweenAlpha>().duration);

        mainCharAnimator.Play("Character_Idle 1");

        foreach (Transform t in tablet_Parent.transform)
        {
            t.GetComponent<BoxCollider2D>().enabled = true;
        }

        fish1TweenPos.PlayForward();
        fish2TweenPos.PlayForward();

        if (timerBool)
        {
            timerAudioSource.enabled = true;
        }

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        bool_Submitting = false;


        // Animators are enabled one by one, 0.2 s apart, to stagger them; input is already open
        // while this runs.
        foreach(Transform child in tablet_Parent.transform)
        {
            child.GetComponent<Animator>().enabled = true;
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Only one submit runs at a time. It locks input, stops the tablets, judges the answer by
    /// exact text match, reverses the intro fades and plays the success or failure gate scene
    /// before handing off to Question_Submit.
    /// </summary>
    IEnumerator Anim_Submit()
    {
        if (!bool_Submitting)
        {
            bool_Submitting = true;
            buttonSubmit_Animator.enabled = false;

            foreach (Transform t in tablet_Parent.transform)
            {
                t.GetComponent<Animator>().enabled = false;
                // A stopped animator keeps its last pose, so the label scale is set back to one.
                t.GetChild(0).localScale = Vector3.one;
            }


            if (timerBool)
            {
                timerAudioSource.enabled = false;
            }

            foreach (Transform t in tablet_Parent.transform)
            {
                t.GetComponent<BoxCollider2D>().enabled = false;
            }
            mainCharAnimator.Play("Null");

            if (a_Label.text == answer)
            {
                bool_QuestionCorrect = true;
            }
            else
            {
                bool_QuestionCorrect = false;
            }


            // The fish tweens switch to a single 0.5 s run here; Reset restores the looping 10 s
            // and 11 s settings for the next round.
            fish1TweenPos.duration = 0.5f;
            fish1TweenPos.style = UITweener.Style.Once;
            fish2TweenPos.duration = 0.5f;
            fish2TweenPos.style = UITweener.Style.Once;

            mainCharAnimator.Play("Character_Solve");
            yield return new WaitForSeconds(2);

            foreach (Transform t in tablet_Parent1.transform)
            {
                t.GetChild(0).GetComponent<TweenAlpha>().PlayReverse();
            }

            foreach (Transform t in tablet_Parent2.transform)
            {
                t.GetChild(0).GetComponent<TweenAlpha>().PlayReverse();
            }

            yield return new WaitForSeconds(tablet_Parent1.transform.GetChild(0).GetChild(0).GetComponent<TweenAlpha>().duration + 0.25f);

            foreach (Transform t in tablet_Parent.transform)
            {
                t.GetChild(0).GetComponent<TweenAlpha>().PlayReverse();
            }

            yield return new WaitForSeconds(tablet_Parent.transform.GetChild(0).GetChild(0).GetComponent<TweenAlpha>().duration);

            audioSource.PlayOneShot(audio_DoorOpening);

            // The treasure and monster are toggled so only the one matching the result is visible
            // during the gate animation.
            if (bool_QuestionCorrect)
            {
                treasure.SetActive(true);
                monster.SetActive(false);
                gateAnimator.Play("DoorOpening_Succeed");
                yield return new WaitForSeconds(3);
                treasureAnimator.Play("Treasure_Fall");
                audioSource.PlayOneShot(audio_Coins);
                yield return new WaitForSeconds(0.7f);
                mainCharAnimator.Play("Character_Succeed");
                yield return new WaitForSeconds(2);
            }
            else
            {
                treasure.SetActive(false);
                monster.SetActive(true);
                gateAnimator.Play("DoorOpening_Failed");
                yield return new WaitForSeconds(3.4f);
                monsterAnimator.Play("Monster3_Attack");
                yield return new WaitForSeconds(2);
            }

            // Started rather than yielded, so this coroutine finishes while Question_Submit
            // continues on its own.
            StartCoroutine(Question_Submit());
        }
    }


    /// <summary>
    /// Plays the intro voice over, waits its returned length plus 0.2 s, then chains into the
    /// question voice over.
    /// </summary>
    IEnumerator RunIntroAudio()
    {
        yield return new WaitForSeconds(0.5f);
        gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);
        isPlayingVO = false;

        StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio()
    {
        // The isPlayingVO check keeps a second tap from starting another voice over until the
        // current one ends.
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

    IEnumerator RunQuestionAudio()
    {
        isPlayingVO = true;
        gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10") + 0.2f);
        isPlayingVO = false;
    }

    IEnumerator RunQuestionAudio2()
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

    /// <summary>
    /// Returns the scene to its per-round start: animators to Null, the fish to looping, the
    /// character to the start of its walk-in, the timer to a full 10 s and the choice labels to
    /// their dark text colour.
    /// </summary>
    void Reset()
    {
        gateAnimator.Play("Null");
        monsterAnimator.Play("Null");
        mainCharAnimator.Play("Null");
        treasureAnimator.Play("Null");
        fish1TweenPos.style = UITweener.Style.Loop;
        fish1TweenPos.duration = 10;
        fish2TweenPos.style = UITweener.Style.Loop;
        fish2TweenPos.duration = 11;
        mainCharTweenPos.ResetToBeginning();

        if (timerBool)
        {
            timerCount = 0;
            timerDuration = 10;
            timer.fillAmount = 1;
            timer.color = new Color(1, 0.95686275f, 0.8235294f);
        }

        foreach (Transform t in tablet_Parent.transform)
        {
            t.GetChild(0).GetComponent<UILabel>().color = new Color(0.18039216f, 0.1254902f, 0);
        }
    }

    /// <summary>
    /// Called with the chosen number. It fades out the answer label and both equation blanks (row
    /// one's fifth tablet, row two's first), writes the number into all three, fades them back in
    /// and enables the submit button animation. The lock held during the swap makes further taps
    /// and submits do nothing until it ends.
    /// </summary>
    public IEnumerator Anim_Tablet(string number)
    {
        if (!bool_Submitting)
        {
            bool_Submitting = true;
            UILabel parent1Child4UiLabel = tablet_Parent1.transform.GetChild(4).GetChild(0).GetComponent<UILabel>();
            UILabel parent2Child0UiLabel = tablet_Parent2.transform.GetChild(0).GetChild(0).GetComponent<UILabel>();

            TweenAlpha parent1Child4TweenAlpha = parent1Child4UiLabel.GetComponent<TweenAlpha>();
            TweenAlpha parent2Child0TweenAlpha = parent2Child0UiLabel.GetComponent<TweenAlpha>();


            aLabelTweenAlpha.PlayReverse();
            parent1Child4TweenAlpha.PlayReverse();
            parent2Child0TweenAlpha.PlayReverse();

            yield return new WaitForSeconds(aLabelTweenAlpha.duration);
            // One chained assignment keeps the displayed answer and both blanks identical.
            a_Label.text = parent1Child4UiLabel.text = parent2Child0UiLabel.text = number;


            aLabelTweenAlpha.PlayForward();
            parent1Child4TweenAlpha.PlayForward();
            parent2Child0TweenAlpha.PlayForward();

            yield return new WaitForSeconds(aLabelTweenAlpha.duration);

            if (!buttonSubmit_Animator.enabled)
            {
                buttonSubmit_Animator.enabled = true;
            }

            gateAnimator.Play("Null");

            bool_Submitting = false;
        }
    }

    /// <summary>
    /// Prepares a round: resets the scene, loads the question and answer, fills the choice tablets
    /// and both equation rows, then starts Anim_Start.
    /// </summary>
    void Question_SetUp()
    {
        Debug.Log("Setting Up Question");
        Reset();

        if (questionData != null)
        {
            // Difficulty is read from AdaptiveLearningManager whenever data exists, even in normal
            // mode; here it is only written to the log.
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

        list_Answers.Clear();
        list_Answers.Add(answer);

        // Adds random distractors until there is one string per choice tablet. Random.Range with
        // ints excludes its upper bound, so candidates span answer−10 to answer+10, and zero,
        // negatives and duplicates are rejected. For answer "2" that leaves 1 and 3 to 12, which
        // is eleven values. The answer must leave enough positive candidates for the tablet count,
        // or the loop never finishes.
        while (list_Answers.Count < tablet_Parent.transform.childCount)
        {
            bool addCheck = true;
            int randomInt = Random.Range(int.Parse(answer) - 10, int.Parse(answer) + 11);

            foreach (string the_string in list_Answers)
            {
                if (randomInt <= 0 || randomInt.ToString() == the_string)
                {
                    addCheck = false;
                    break;
                }
            }

            if (addCheck)
            {
                list_Answers.Add(randomInt.ToString());
            }
        }
        // In-place Fisher–Yates shuffle: each slot swaps with a random slot at or after it, so the
        // answer can land on any tablet with equal chance.
        for (int i = 0; i < list_Answers.Count; i++)
        {
            string temp = list_Answers[i];
            int randomIndex = Random.Range(i, list_Answers.Count);
            list_Answers[i] = list_Answers[randomIndex];
            list_Answers[randomIndex] = temp;
        }

        //tablet_Parent1 & tablet_Parent2 always set to 5 children
        for (int i = 0; i < tablet_Parent.transform.childCount; i++)
        {
            tablet_Parent.transform.GetChild(i).GetChild(0).GetComponent<UILabel>().text = list_Answers[i];
        }

        // Only the part before the comma feeds the rows. For example, "2÷1=?,?x1=2" gives dividend
        // "2" and divisor "1", so row one reads 2 ÷ 1 = ? and row two reads ? x 1 = 2. The text
        // needs ',', '=' and '÷' in that shape for the index reads to succeed.
        string[] questionSplit = question.Split(',');

        string[] questionSplit1 = questionSplit[0].Split('=');
        string[] questionSplit2 = questionSplit1[0].Split('÷');

        arr_TabletString1[0] = questionSplit2[0];
        arr_TabletString1[1] = "÷";
        arr_TabletString1[2] = questionSplit2[1];
        arr_TabletString1[3] = "=";
        arr_TabletString1[4] = "?";

        arr_TabletString2[0] = "?";
        arr_TabletString2[1] = "x";
        arr_TabletString2[2] = questionSplit2[1];
        arr_TabletString2[3] = "=";
        arr_TabletString2[4] = questionSplit2[0];

        for (int i = 0; i < tablet_Parent1.transform.childCount; i++)
        {
            tablet_Parent1.transform.GetChild(i).GetChild(0).GetComponent<UILabel>().text = arr_TabletString1[i];
        }

        for (int i = 0; i < tablet_Parent2.transform.childCount; i++)
        {
            tablet_Parent2.transform.GetChild(i).GetChild(0).GetComponent<UILabel>().text = arr_TabletString2[i];
        }

        a_Label.text = "?";

        StartCoroutine(Anim_Start());
    }

    /// <summary>
    /// Scores and records the submitted answer. It plays the win or lose sound, then waits a fixed
    /// 1.5 s in normal mode or until the adaptive feedback animation ends. After a wrong answer it
    /// shows the correct-answer panel, then stores the answer and the progress-bar entry.
    /// </summary>
    IEnumerator Question_Submit()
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
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null; //wait for a frame first
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation()); //wait until animation is finished
        }


        if (!bool_QuestionCorrect)
        {
            // The panel shows both halves of the question on two lines, so the question must
            // contain a comma.
            string[] qSplit = question.Split(',');
            correctAnsDisplay.corrAnsUi_qLabel().text = qSplit[0] + "\n" + qSplit[1];
            correctAnsDisplay_AnsLabel.text = answer;

            correctAnsDisplay.panel.gameObject.SetActive(true);

            // The panel slides in from x = 2000 to the centre, holds about 2 s, then slides out to
            // x = −2000 before it is hidden.
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;

            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
            yield return new WaitForSeconds(2);

            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);

            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
        }

        userAnswer.question_id = GetCurrentQuestion().id;
        // The recorded answer is the label text, which is "?" if nothing was chosen before the
        // timer ran out.
        userAnswer.answer = a_Label.text;

        AddUserAnswerIntoList(userAnswer);
        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);
        Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);

        // In adaptive mode nothing further runs here; the coroutine ends after recording the
        // answer.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode one wrong answer ends the game and clears the correct count.
            if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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
}
