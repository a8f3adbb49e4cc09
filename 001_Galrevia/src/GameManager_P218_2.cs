/*
 * Runs a subtraction game counted in tens, where each food item is worth 10. A question's numbers
 * are shown as labels. The player adds or removes items to reach a target amount, and on submit
 * the monster eats the tray and the total is graded. Questions come from JSON: a flat list in
 * normal mode, groups by difficulty in adaptive mode, and a fixed sample otherwise.
 * InitializeQuestion resets the scene and starts an intro coroutine that re-enables input. addfood
 * and removefood change the shared count and reveal the rest of the sum when it matches. The
 * submit coroutine grades, records the answer and moves on. The difficulty level decides which
 * value must be built and how the labels read.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

using UnityEngine;

/// <summary>
/// Builds on the shared game flow of GameManager_ZapZapMath, overriding its hooks for loading
/// questions, setting up each question and handling a submitted answer.
/// </summary>
public class GameManager_P218_2 : GameManager_ZapZapMath
{
    //Animator
    public Animator shootfoodanim;
    public Animator lingoparentanim;
    public Animator monsteranim;
    public List<Animator> lingoanimator = new List<Animator>();
    public List<BoxCollider2D> lingocoll = new List<BoxCollider2D>();
    public List<ParticleSystem> lingoparticle = new List<ParticleSystem>();
    public UILabel questionlabel;
    public UILabel questionlabel2;
    public UILabel countlabel;
    public BoxCollider2D outputlingocoll;
    /// <summary>
    /// Number of ten-valued items pre-filled at levels 1 and 2, derived from question_option_1 by
    /// integer division by 10, so "50" gives 5.
    /// </summary>
    int firstnum;
    /// <summary>
    /// Items currently counted in the tray; every label and every answer check uses count * 10, so
    /// 4 items read as 40.
    /// </summary>
    int count;
    public BoxCollider2D submitcollider;
    public GameObject transition;
    private JsonResponse_P201 questionData;
    private List<ResponseQuestion_P201> dummyQuestionList;
    /// <summary>
    /// Filled in OnStart from lingoanimator in the same order, so entry i here is the sprite of
    /// lingoanimator[i].
    /// </summary>
    private List<UI2DSprite> lingoui2dsprite = new List<UI2DSprite>();
    public List<GameObject> showcorrectlingo = new List<GameObject>();
    public GameObject tutorialsuccess;
    public bool submit;
    public bool input;
    public bool playedtutorial;
    Vector3 submittextup;
    Vector3 resettextup;
    /// <summary>
    /// Index of the next tutorial step to show; GoToNextTutorialStep shows the entry at this index
    /// and then increments it.
    /// </summary>
    private int tutorialIndex;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    //SFX
    public AudioClip eatsound;
    public AudioClip pipesound;
    public CorrectAnswerDisplay correctAnsDisplay;
    public UILabel showcorrectquestion;
    public GameObject hand;
    /// <summary>
    /// Idle seconds counted by Update while handbool is true; player actions and each new question
    /// reset it to zero.
    /// </summary>
    public float handtimer;
    public bool handbool;
    public float timer;
    public float timelimit;
    string[] split;

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        // Kept for GetCurrentQuestion and GetQuestionResponseData, so normal and adaptive modes
        // both read from this one object.
        this.questionData = JsonConvert.DeserializeObject<JsonResponse_P201>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, this.questionData.data, totalGameTime);
            }

            // Maps each difficulty, parsed from its string, to the number of questions it holds;
            // Dictionary.Add throws if two groups share a difficulty, and int.Parse throws on a
            // non-numeric one.
            Dictionary<int, int> totalQuestionsForDifficulty = new Dictionary<int, int>();
            for (int i = 0, count = this.questionData.data.all_questions.Count; i < count; i++)
            {
                totalQuestionsForDifficulty.Add(int.Parse(this.questionData.data.all_questions[i].difficulty), this.questionData.data.all_questions[i].questions.Count);
            }
            
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsForDifficulty);
        }
    }

    /// <summary>
    /// Linear search of all_questions for the group whose difficulty string equals the argument
    /// exactly, so "3" matches but "03" does not; returns null when no group matches.
    /// </summary>
    private List<ResponseQuestion_P201> GetQuestions(string difficulty)
    {
        for (int i = 0, count = this.questionData.data.all_questions.Count; i < count; i++)
        {
            if (this.questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }

        return null;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return this.questionData.data;
    }

    /// <summary>
    /// Normal mode indexes the flat list by the base question index. Adaptive mode indexes the
    /// group for the current difficulty by the adaptive manager's own index. Dummy data indexes the
    /// generated list.
    /// </summary>
    protected ResponseQuestion_P201 GetCurrentQuestion()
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
                    var currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    var questions = GetQuestions(currentDifficultyLevel.ToString());
                    var actualQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[actualQuestionIndex];
                } 
            } 
            else 
            {
                return this.dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Fallback for the tutorial and for a mode that is neither normal nor adaptive: 30 - 10 =
        // 20, so firstnum becomes 3 and three items are pre-filled at levels 1 and 2.
        return new ResponseQuestion_P201() 
        {
            question = "3,1+2",
            answer = "20",
             difficulty = "1",
            question_option_1 = "30",
            question_option_2 = "10",
            question_option_3 = "0",
            question_option_4 = "0",

        };
    }

    protected override void OnStart()
    {
        // Caches each animator's UI2DSprite once; InitializeQuestion hides and repositions these
        // cached sprites for every new question.
        foreach (var lingo in lingoanimator) {
            lingoui2dsprite.Add(lingo.GetComponent<UI2DSprite>());
        }

        playedtutorial = false;
        input = true;
        GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);

        handbool = false;
        // The hint hand starts hidden, and its timer stays idle until an intro animation sets
        // handbool.
        hand.SetActive(false);
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }

    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // In adaptive mode the manager decides when a question starts or is replayed, so both
            // callbacks rebuild the scene through InitializeQuestion.
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {

    }

    protected override void OnGameStarted()
    {
        // Initialise the question
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    protected override void InitializeQuestion()
    {
        // Input stays off during the reset and the intro coroutine;
        // RunAnimationOfInitializingQuestion turns these colliders back on when it ends.
        submitcollider.enabled = false;
        outputlingocoll.enabled = false;
        countlabel.text = "0";
        ResponseQuestion_P201 currentQuestion = GetCurrentQuestion();

        outputlingocoll.enabled = false;
        // Returns the container animation to its idle state and disables it, so the SuckInLingo
        // state from the previous submit does not carry over.
        lingoparentanim.Play("New State");
        lingoparentanim.enabled = false;
        monsteranim.Play("MonsterMuncherIdling", 0, 0);
        // Each item goes back to its empty state: animator off, scale reset after the eat
        // animation, value label hidden.
        foreach (var lingo in lingoanimator) {
            lingo.enabled = false;
            lingo.transform.localScale = new Vector3(1,1,1);
            lingo.GetComponentInChildren<UILabel>(true).gameObject.SetActive(false);
        }
        foreach(var col in lingocoll) {
            col.enabled = false;
            // Reactivates items that the submit step deactivated for lying past local x 290.
            col.gameObject.SetActive(true);
        }
        foreach (var par in lingoparticle)
        {
            par.gameObject.SetActive(false);
        }
        foreach(var lingoIm in lingoui2dsprite) {
            lingoIm.enabled = false;
            // Moves every item sprite back to the same start point before any LingoIn animation
            // plays.
            lingoIm.transform.localPosition = new Vector3(484,-199,0);
        }
        // Integer division, so "35" gives 3 and any value under 10 gives no pre-filled items.
        firstnum = int.Parse(currentQuestion.question_option_1) / 10;
        count = 0;
        questionlabel.text = currentQuestion.question_option_1;
        questionlabel2.text = "- " + currentQuestion.question_option_2 + " = ?";
        // The second half of the sum starts transparent and stacked on the first label; the reveal
        // tweens later fade it in and slide the two labels apart.
        questionlabel2.alpha = 0;
        questionlabel.transform.localPosition = new Vector3(0, -80, 0);
        questionlabel2.transform.localPosition = new Vector3(0, -80, 0);
        // Level 4 shows the answer as the amount taken away, so the player must build
        // question_option_2; for the 30 - 10 = 20 sample the labels read 30 and - 20 = ?.
        if (GetPlayingDifficultyLevel() == 4) 
        {
            questionlabel2.text = "- " + currentQuestion.answer + " = ?";
        }
        if (GetPlayingDifficultyLevel() == 5)
        {
            questionlabel2.text =  "- ? = " + currentQuestion.answer  ;
        }

        // Level 5 writes both labels last: the answer goes in the first label and "? - option_2 =
        // " in the second, so the player must build question_option_1. The reveal tweens then
        // place the second label on the left, giving "? - 10 = 20".
        if (GetPlayingDifficultyLevel() == 5)
        {
           questionlabel.text =  currentQuestion.answer ;
           questionlabel2.text = "? - " + currentQuestion.question_option_2 + " = ";
        }

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Tells the adaptive manager the question is live before the intro animation starts.
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Input is re-enabled at the end of this coroutine, not here.
        StartCoroutine(RunAnimationOfInitializingQuestion());
    }

    protected override void ProceedToGameTutorial()
    {
        // Sets up the question first, so the scene is ready when the first step object appears.
        InitializeQuestion();

        // Hide all tutorial step
        tutorialIndex = 0;
        // With the index at 0, this shows the first step and leaves the index at 1.
        GoToNextTutorialStep();
    }

    protected override void ProceedToPlayingGame()
    {
        InitializeQuestion();
        StartGame();
    }

    protected override void OnAnswerSubmitted()
    {
    }

    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    protected override void RunNextQuestionAnimation()
    {
        // Run animation and set up for the next question
        InitializeQuestion();
    }

    /// <summary>
    /// Builds five local questions used when useDummyData is set; GetCurrentQuestion picks among
    /// them by the current question index.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        this.dummyQuestionList = new List<ResponseQuestion_P201>();

        ResponseQuestion_P201 question1 = new ResponseQuestion_P201();
        question1.id = "1";
        question1.question = "3";
        question1.difficulty = "3";
        question1.question_option_1 = "12";
        question1.question_option_2 = "24";
        question1.question_option_3 = "36";
        question1.question_option_4 = "48";
        this.dummyQuestionList.Add(question1);

        ResponseQuestion_P201 question2 = new ResponseQuestion_P201();
        question2.id = "2";
        question2.question = "6";
        question2.difficulty = "3";
        question2.question_option_1 = "11";
        question2.question_option_2 = "22";
        question2.question_option_3 = "33";
        question2.question_option_4 = "44";
        this.dummyQuestionList.Add(question2);

        ResponseQuestion_P201 question3 = new ResponseQuestion_P201();
        question3.id = "3";
        question3.question = "2";
        question3.difficulty = "3";
        question3.question_option_1 = "21";
        question3.question_option_2 = "32";
        question3.question_option_3 = "43";
        question3.question_option_4 = "54";
        this.dummyQuestionList.Add(question3);

        ResponseQuestion_P201 question4 = new ResponseQuestion_P201();
        question4.id = "4";
        question4.question = "7"; 
        question4.difficulty = "4";
        question4.question_option_1 = "21";
        question4.question_option_2 = "32";
        question4.question_option_3 = "43";
        question4.question_option_4 = "54";
        this.dummyQuestionList.Add(question4);

        ResponseQuestion_P201 question5 = new ResponseQuestion_P201();
        question5.id = "5";
        question5.question = "5";
        question5.difficulty = "5";
        question5.question_option_1 = "15";
        question5.question_option_2 = "26";
        question5.question_option_3 = "37";
        question5.question_option_4 = "48";
        this.dummyQuestionList.Add(question5);

    }
    /// <summary>
    /// Shows the hint hand after idle time: 5 seconds at level 1 and 10 seconds at other levels.
    /// The timer restarts each time, so the hand is shown again at that interval until an action
    /// hides it.
    /// </summary>
    private void Update()
    {
        if (handbool == true)
        {
            handtimer += Time.deltaTime;
            if (handtimer >= 5 && GetPlayingDifficultyLevel() == 1)
            {
                handtimer = 0f;
                hand.SetActive(true);
            }
            else if(handtimer >= 10)
            {
                handtimer = 0f;
                hand.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Called when the player takes an item away. It resets the idle hint, plays the eat effect,
    /// hides the item's sprite and label, and lowers count by one.
    /// </summary>
    public void removefood(Animator food,ParticleSystem part,UILabel lab)
    {
        handtimer = 0f;
        hand.SetActive(false);
        // Deactivating and then reactivating the particle object restarts its effect even if it is
        // still playing.
        part.gameObject.SetActive(false);
        part.gameObject.SetActive(true);
        food.enabled = false;
        food.GetComponent<UI2DSprite>().enabled = false;
        GetSoundManager().PlaySoundEffect(eatsound,1f);
        lab.text = string.Empty;
        count--;
        countlabel.text = (count * 10).ToString();
        // At levels 3 and 4 the first label holds question_option_1. When the tray total reaches
        // it, for example 3 items against "30", the second half of the sum fades in, the labels
        // slide apart and submit is enabled.
        if (GetPlayingDifficultyLevel() == 3 || GetPlayingDifficultyLevel() == 4) 
        {
            if ((count * 10) == int.Parse(questionlabel.text))
            {
                TweenAlpha.Begin(questionlabel2.gameObject, 0.5f, 1, 0);
                TweenPosition.Begin(questionlabel2.gameObject, 0.5f, new Vector3(78, -80, 0));
                TweenPosition.Begin(questionlabel.gameObject, 0.5f, new Vector3(-130, -80, 0));
               
                submitcollider.enabled = true;
            }
        }
        // At level 5 the first label holds the answer, so the match is against that value, and the
        // labels slide the other way to read "? - option_2 = answer".
        if (GetPlayingDifficultyLevel() == 5) 
        {
            if ((count * 10) == int.Parse(questionlabel.text)) 
            {
                TweenAlpha.Begin(questionlabel2.gameObject, 0.5f, 1, 0);
                TweenPosition.Begin(questionlabel2.gameObject, 0.5f, new Vector3(-62, -80, 0));
                TweenPosition.Begin(questionlabel.gameObject, 0.5f, new Vector3(130, -80, 0));
              
                submitcollider.enabled = true;
            }
        }
    }
    /// <summary>
    /// Entry point for the add control; the work runs as a coroutine so the item's fly-in can
    /// finish before it is counted.
    /// </summary>
    public void addfood()
    {
        StartCoroutine(addfoodfunction());
    }
    public IEnumerator addfoodfunction()
    {
        // Takes the first of nine slots whose animator is off, so each call adds at most one item.
        // If all nine are on, nothing is added, but the label check below still runs.
        for (int i = 0; i < 9; ++i)
        {
            if(lingoanimator[i].enabled == false)
            {
                GetSoundManager().PlaySoundEffect(pipesound,0.5f);
                shootfoodanim.Play("shootfood", 0, 0);
                lingoanimator[i].GetComponent<UI2DSprite>().enabled = true;
                lingoanimator[i].enabled = true;
                lingoanimator[i].Play("LingoIn", 0, 0);
                lingoanimator[i].GetComponentInChildren<UILabel>(true).text = "10";
                // count rises only after the LingoIn animation time, so a submit during the fly-in
                // does not include this item.
                yield return new WaitForSeconds(1.3330f);
                count++;
                countlabel.text = (count * 10).ToString();
                break;
            }
        }
        // Same reveal rule as in removefood, checked after the new item has been counted.
        if (GetPlayingDifficultyLevel() == 3 || GetPlayingDifficultyLevel() == 4)
        {
            if ((count * 10) == int.Parse(questionlabel.text))
            {
                TweenAlpha.Begin(questionlabel2.gameObject, 0.5f, 1, 0);
                TweenPosition.Begin(questionlabel2.gameObject, 0.5f, new Vector3(78,-80,0));
                TweenPosition.Begin(questionlabel.gameObject, 0.5f, new Vector3(-130, -80, 0));
                submitcollider.enabled = true;
            }
        }
        if (GetPlayingDifficultyLevel() == 5)
        {
            if ((count * 10) == int.Parse(questionlabel.text)) 
            {
                TweenAlpha.Begin(questionlabel2.gameObject, 0.5f, 1, 0);
                TweenPosition.Begin(questionlabel2.gameObject, 0.5f, new Vector3(-62, -80,0));
                TweenPosition.Begin(questionlabel.gameObject, 0.5f, new Vector3(130,-80,0));
                submitcollider.enabled = true;
            }
        }
    }
    /// <summary>
    /// Intro for a new question. At levels 1 and 2 it fires firstnum items one by one, 0.6 seconds
    /// apart, updating count as each lands, then reveals the full sum. Other levels start with an
    /// empty tray.
    /// </summary>
    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        if (GetPlayingDifficultyLevel() ==1 || GetPlayingDifficultyLevel() == 2)
        {
            // Indexes lingoanimator directly, so firstnum must not exceed the number of item
            // animators.
            for (int i = 0; i < firstnum; ++i)
            {
                GetSoundManager().PlaySoundEffect(pipesound,1f);
                shootfoodanim.Play("shootfood", 0, 0);
                lingoanimator[i].GetComponent<UI2DSprite>().enabled = true;
                lingoanimator[i].enabled = true;
                lingoanimator[i].Play("LingoIn", 0, 0);
                lingoanimator[i].GetComponentInChildren<UILabel>(true).text = "10";
                yield return new WaitForSeconds(0.6f);
                // Set from the loop index rather than incremented, so after the last item count
                // equals firstnum; with "40" the label steps 10, 20, 30, 40.
                count = i +1;
                countlabel.text = (count * 10).ToString();

            }
            submitcollider.enabled = true;
            TweenAlpha.Begin(questionlabel2.gameObject, 0.5f, 1, 0);
            TweenPosition.Begin(questionlabel2.gameObject, 0.5f, new Vector3(78, -80, 0));
            TweenPosition.Begin(questionlabel.gameObject, 0.5f, new Vector3(-130, -80, 0));

        }
        // When the intro ends, every level gets its item, submit and output colliders enabled, and
        // the hint timer starts from zero.
        foreach (var col in lingocoll)
        {

            col.enabled = true;
        }
        submitcollider.enabled = true;
        outputlingocoll.enabled = true;
        handtimer = 0f;
        handbool = true;
        hand.SetActive(false);
        
    }
    /// <summary>
    /// Grades the tray, plays the eat animation and feedback, records the answer, then ends the run
    /// or advances to the next question.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();

        // Blocks further input for the whole sequence; the next question's InitializeQuestion
        // keeps it off until that intro ends.
        outputlingocoll.enabled = false;
        submitcollider.enabled = false;
        ResponseQuestion_P201 _currentQuestion = GetCurrentQuestion();
        handbool = false;
        handtimer = 0f;
        hand.SetActive(false);
        Debug.Log(GetPlayingDifficultyLevel());
        // Clears the correct-answer preview; the level's branch below then turns on value / 10 of
        // these items.
        foreach (var lingo in showcorrectlingo)
        {
            lingo.SetActive(false);
        }
        // Levels 1 to 3 expect the answer itself, level 4 expects question_option_2 and level 5
        // expects question_option_1, matching what InitializeQuestion asked each level to build.
        // The test compares count * 10 with the parsed string, for example 2 items against "20".
        if (GetPlayingDifficultyLevel() == 1 || GetPlayingDifficultyLevel() == 2 || GetPlayingDifficultyLevel() == 3)
        { 
            if (count * 10 == int.Parse(_currentQuestion.answer))
            {
               
                isAnswerCorrect = true;
            }
            // showcorrectlingo is indexed up to value / 10 - 1, so it needs at least that many
            // entries.
            for(int i = 0; i < (int.Parse(_currentQuestion.answer) / 10); ++i)
            {
                showcorrectlingo[i].SetActive(true);
            }
            showcorrectquestion.text = _currentQuestion.question_option_1 + " - " + _currentQuestion.question_option_2 + " = " + _currentQuestion.answer;
        }
        else if (GetPlayingDifficultyLevel() == 4)
        {
            Debug.Log(_currentQuestion.question_option_2);
            if (count * 10 == int.Parse(_currentQuestion.question_option_2))
            {
              
                isAnswerCorrect = true;
            }
            for (int i = 0; i < (int.Parse(_currentQuestion.question_option_2) / 10); ++i)
            {
                showcorrectlingo[i].SetActive(true);
            }
            showcorrectquestion.text = _currentQuestion.question_option_1 + " - " + _currentQuestion.question_option_2 + " = " + _currentQuestion.answer;
        }
        else if (GetPlayingDifficultyLevel() == 5)
        {
            if (count * 10 == int.Parse(_currentQuestion.question_option_1))
            {
                 
                isAnswerCorrect = true;
                
                
            }
            
            for (int i = 0; i < (int.Parse(_currentQuestion.question_option_1) / 10); ++i)
            {
                showcorrectlingo[i].SetActive(true);
            }
            showcorrectquestion.text = _currentQuestion.question_option_1 + " - " + _currentQuestion.question_option_2 + " = " + _currentQuestion.answer;
        }
        // Item colliders are disabled, and items whose local x is beyond 290 are deactivated, so
        // they are left out of the SuckInLingo animation.
        foreach (var col in lingocoll)
        {
            col.enabled = false;
            if (col.transform.localPosition.x > 290)
            {
                col.gameObject.SetActive(false);
            }
        }
        lingoparentanim.enabled = true;
        lingoparentanim.Play("SuckInLingo", 0, 0);
        // Waits for the suck-in animation before the monster reacts.
        yield return new WaitForSeconds(0.8333f);
        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(this.winningSoundClip, 1.0f);
            // Score is the running correct count times 1000, so a third correct answer sets 3000.
            IncreaseUserCorrectCount();
            SetUserScore((GetUserCorrectCount() * 1000).ToString());
            monsteranim.Play("MonsterMuncherWin", 0, 0);
            yield return new WaitForSeconds(3f);
            ShowCorrect();
            
            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            // The recorded answer is the tray total the player built, not the expected value.
            userAnswer.answer = (count * 10).ToString();
            AddUserAnswerIntoList(userAnswer);
        }
        else
        {
            GetSoundManager().PlaySoundEffect(this.losingSoundClip, 1.0f);
            monsteranim.Play("MonsterMuncherLose", 0, 0);
            yield return new WaitForSeconds(3f);
            ShowWrong();
           
            
            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = (count * 10).ToString();
            AddUserAnswerIntoList(userAnswer);
            yield return new WaitForSeconds(1.45f);
            // Slides the correct-answer panel in from x 2000 to the centre and holds it for the
            // tween time plus 2.25 seconds. It then slides out to x -2000 and is hidden. The same
            // tween is reused by resetting from and to for each leg.
            correctAnsDisplay.panel.gameObject.SetActive(true);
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
        
	    yield return new WaitForSeconds(0.5f);

        

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // The do-while yields at least one frame before polling, then waits until the adaptive
            // feedback animation finishes.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }
        // Runs in both modes, with the recorded question id and tray total.
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        if (GameSetting.IsNormalGameMode())
        {
            // Normal mode waits for the score update coroutine to finish before ending or
            // advancing. Adaptive mode does neither here, since SetUpGame wired InitializeQuestion
            // to the adaptive manager's callbacks.
            yield return StartCoroutine(UpdateUserScore());

            // In accuracy mode a wrong answer ends the run and resets the correct count.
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

        

        
    }

    /// <summary>
    /// On the correct path it shows success feedback, advances the question and sets tutorialIndex
    /// to 8. GoToNextTutorialStep then shows that step, or ends the tutorial and starts the game
    /// when the list has eight or fewer entries.
    /// </summary>
    private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;
        yield return null;
        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(this.winningSoundClip, 1.0f);
            ShowCorrect();
            Debug.Log("tutorialcomplete");
            yield return new WaitForSeconds(2.5f);
            NextQuestion();
            tutorialIndex = 8; 
            tutorialsuccess.SetActive(true);
            GoToNextTutorialStep();
        }
        else
        {
            // This path plays the wrong feedback and restarts the transition object by
            // deactivating and reactivating it. It then shows the next step, resets the index to 0
            // and rebuilds the question for another try.
            GetSoundManager().PlaySoundEffect(this.losingSoundClip, 1.0f);
            ShowWrong();
            yield return new WaitForSeconds(2.5f);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            GoToNextTutorialStep();
            tutorialIndex = 0;
            playedtutorial = true;
            RunNextQuestionAnimation();
        }
    }

    private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Acts only in TUTORIAL status. It hides every step object, then shows the one at
    /// tutorialIndex. Once the index passes the last step, it instead shows the success object,
    /// starts the game and sets up the first question. The index rises after either branch, so each
    /// call moves one step on.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach (var tutorialStepObject in tutorialStepObjectList)
            {
                tutorialStepObject.SetActive(false);
            }

            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[tutorialIndex].SetActive(true);
            }
            else
            {
                Debug.Log(tutorialIndex.ToString() + "gg");
                tutorialsuccess.SetActive(true);
                StartGame();
                InitializeQuestion();
            }

            tutorialIndex++;
        }
    }
    /// <summary>
    /// JSON shape of the question response: data.questions is the flat list read in normal mode,
    /// and data.all_questions groups questions by difficulty string for adaptive mode.
    /// </summary>
    public class JsonResponse_P201 : JsonResponse
    {
        public ResponseData_P201 data { get; set; }
    }

    public class ResponseData_P201 : ResponseData
    {
        public List<ResponseQuestion_P201> questions { get; set; }
        public List<ResponseQuestion_P201_Question> all_questions { get; set; }
    }
    public class ResponseQuestion_P201_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P201> questions { get; set; }
    }

    /// <summary>
    /// Option 1 is the starting amount and option 2 the amount taken away; answer, id and
    /// difficulty come from the base class. All values are strings and are parsed with int.Parse
    /// where used.
    /// </summary>
    public class ResponseQuestion_P201 : ResponseQuestion
    {
        public string question_option_1;
        public string question_option_2;
        public string question_option_3;
        public string question_option_4;
        public string question_option_5;
        public string question_modifier;
    }
}
