/*
 * Runs a rounding exercise: a number is shown beside a ruler whose two ends are neighbouring
 * multiples of 10, 100 or 1000, and the player picks the end the number rounds to. JSON question
 * data is read as a flat list in normal mode, or as difficulty groups that AdaptiveLearningManager
 * indexes in adaptive mode; the tutorial uses one built-in question. InitializeQuestion fills the
 * labels and restarts the drag tweens. The submit coroutines compare the chosen end with the
 * answer, record the result, and then move on, end the game or leave the next step to the adaptive
 * manager. tutorialIndex and tutorialStepObjectList decide which tutorial screen is visible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class GameManager_P205_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Set once by DeserializeObjectFromJson, and read by every non-tutorial, non-dummy question
    /// lookup, so it must be filled before GetCurrentQuestion runs outside the tutorial.
    /// </summary>
    JsonResponse_P205 questionData;
    /// <summary>
    /// Read instead of questionData when useDummyData is set, indexed by the base class's current
    /// question index.
    /// </summary>
    List<ResponseQuestion_P205> dummyQuestionList;
    /// <summary>
    /// Index of the next tutorial step object to show; GoToNextTutorialStep shows this index and
    /// then increments it, and Update advances on a click only while it is 0.
    /// </summary>
    int tutorialIndex;

    public class JsonResponse_P205 : JsonResponse
    {
        public ResponseData_P205 data { get; set; }

    }

    public class ResponseData_P205 : ResponseData
    {
        /// <summary>
        /// Flat list used in normal mode, indexed directly by GetCurrentQuestionIndex().
        /// </summary>
        public List<ResponseQuestion_P205>   questions { get; set; }
        /// <summary>
        /// Difficulty groups used in adaptive mode; both the total-per-difficulty table and
        /// GetQuestions read from this list.
        /// </summary>
        public List<ResponseQuestion_P205_Question> all_questions { get; set; }
    }

    public class ResponseQuestion_P205_Question
    {
        /// <summary>
        /// Holds an integer as text: DeserializeObjectFromJson parses it into a dictionary key,
        /// while GetQuestions compares it as a string.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P205> questions { get; set; }
    }

    public class ResponseQuestion_P205 : ResponseQuestion
    {
        /// <summary>
        /// The number to round, shown in the question label and compared against the answer to
        /// place the ruler ends.
        /// </summary>
        public string question_param_1;
        /// <summary>
        /// The rounding unit; InitializeQuestion only handles 10, 100 and 1000, and the
        /// wrong-answer path adds or subtracts it from the answer.
        /// </summary>
        public string question_param_2;
    }

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P205>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                // Only the online branch hands the parsed data to the adaptive manager, but the
                // per-difficulty totals below are sent in both online and offline cases.
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            //set array of question length
            Dictionary<int, int> dictionary = new Dictionary<int, int>();
            // Maps each difficulty to how many questions it holds; Dictionary.Add throws if two
            // groups share a difficulty, and int.Parse throws if a difficulty is not an integer.
            int listLength = questionData.data.all_questions.Count;
            for (int i = 0; i < listLength; i++)
            {
                dictionary.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(dictionary);
        }
    }


    /// <summary>
    /// Linear search that returns the first group whose difficulty text matches exactly, or null
    /// when no group matches. The match is string equality, so "1" and "01" count as different.
    /// </summary>
    List<ResponseQuestion_P205> GetQuestions(string difficulty)
    { 
        int listLength = questionData.data.all_questions.Count;
        for (int i = 0; i < listLength; i++)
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
    /// Picks the question source by state: outside the tutorial it reads the dummy list, the normal
    /// list or the adaptive group for the current difficulty and index; otherwise it falls through
    /// to a built-in question.
    /// </summary>
    protected ResponseQuestion_P205 GetCurrentQuestion()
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
                    int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // The int level is turned into text so it can match the string difficulty
                    // labels in all_questions.
                    List<ResponseQuestion_P205> questions = GetQuestions(difficulty + "");
                    int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questions[index];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // Reached during the tutorial, and also when neither mode branch applies. A new object is
        // built on each call, so callers compare its values and not references.
        return new ResponseQuestion_P205()
        {
            question = "3,1+2",
            question_param_1 = "35217",
            question_param_2 = "10",
            answer = "35220",
            difficulty = "1"
        };
    }

    protected override void OnStart()
    {
        // firsttime is set here so that the first RunAnimationOfInitializingQuestion skips the
        // release sound.
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        hand.SetActive(false);
        firsttime = true;
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }

    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Assigning, not adding, means these delegates replace any earlier handler, so the
            // adaptive manager sets up new and replayed questions through InitializeQuestion.
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized(){
    }

    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
    }

    /// <summary>
    /// Places the two ruler ends around the number. Example with the tutorial question: param_1
    /// 35217, unit 10, answer 35220. Since 35220 - 35217 = 3 &gt; 0, the answer is the right end
    /// and the left end is 35210. For 35213 with answer 35210, the difference is negative, so the
    /// right end is 35220 and the left end is the answer.
    /// </summary>
    protected override void InitializeQuestion()
    {
        ResponseQuestion_P205 currentQuestion = GetCurrentQuestion();
        frankenanim.Play("FrankenDefault");
        StartCoroutine(RunAnimationOfInitializingQuestion());
        question.text = currentQuestion.question_param_1;
        if (int.Parse(currentQuestion.question_param_2) == 10)
        {
            roundtext.text = GameSetting.GetLocalizedString("Round to nearest Tens");
            // A difference of exactly zero, meaning the number is already a multiple, takes the
            // else branch. For 35220 that gives a ruler of 35220 to 35230.
            if (int.Parse(currentQuestion.answer) - int.Parse(currentQuestion.question_param_1) > 0)
            {
                rulerR.text = currentQuestion.answer;
                rulerL.text = (int.Parse(currentQuestion.answer) - 10).ToString();
            }
            else
            {
                rulerR.text = (int.Parse(currentQuestion.answer) + 10).ToString();
                rulerL.text = currentQuestion.answer;
            }
        }
        // The three unit checks are independent. A unit other than 10, 100 or 1000 leaves the
        // round text and ruler labels from the previous question unchanged.
        if (int.Parse(currentQuestion.question_param_2) == 100)
        {
            roundtext.text = GameSetting.GetLocalizedString("Round to nearest Hundreds");
            if (int.Parse(currentQuestion.answer) - int.Parse(currentQuestion.question_param_1) > 0)
            {
                rulerR.text = currentQuestion.answer;
                rulerL.text = (int.Parse(currentQuestion.answer) - 100).ToString();
            }
            else
            {
                rulerR.text = (int.Parse(currentQuestion.answer) + 100).ToString();
                rulerL.text = currentQuestion.answer;

            }
        }
        if (int.Parse(currentQuestion.question_param_2) == 1000)
        {
            roundtext.text = GameSetting.GetLocalizedString("Round to nearest Thousands");
            if (int.Parse(currentQuestion.answer) - int.Parse(currentQuestion.question_param_1) > 0)
            {
                rulerR.text = currentQuestion.answer;
                rulerL.text = (int.Parse(currentQuestion.answer) - 1000).ToString();
            }
            else
            {
                rulerR.text = (int.Parse(currentQuestion.answer) + 1000).ToString();
                rulerL.text = currentQuestion.answer;

            }
        }
        // Restores the normal tint, because a wrong answer turns these sprites black.
        frankenbody.color = new Vector4(1,1,1,1);
        frankenleftarm.color = new Vector4(1,1,1,1);
        frankenrightarm.color = new Vector4(1,1,1,1);
        frankeneyelit.color = new Vector4(0.6f,0.788f,0.16f,1);
  
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Called last so the adaptive manager is told only after the labels and animations for
            // the new question are in place.
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    protected override void ProceedToGameTutorial()
    {
        // The question is set up before the first tutorial step is shown, so the ruler is already
        // filled behind the tutorial overlay.
        InitializeQuestion();

        // Resetting to 0 makes GoToNextTutorialStep show the first step object, and it leaves
        // tutorialIndex at 1 afterwards.
        tutorialIndex = 0;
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

    /// <summary>
    /// Every next question, including tutorial replays, reuses the full question setup with no
    /// separate transition.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P205>();
        ResponseQuestion_P205 responseQuestion = new ResponseQuestion_P205();
        responseQuestion.id = "1";
        responseQuestion.question = "3";
        responseQuestion.question_param_1 = "2";
        responseQuestion.question_param_2 = "4";
        responseQuestion.difficulty = "1";
        dummyQuestionList.Add(responseQuestion);
        responseQuestion = new ResponseQuestion_P205();
        responseQuestion.id = "2";
        responseQuestion.question = "6";
        responseQuestion.question_param_1 = "1";
        responseQuestion.question_param_2 = "2";
        responseQuestion.difficulty = "2";
        dummyQuestionList.Add(responseQuestion);
        responseQuestion = new ResponseQuestion_P205();
        responseQuestion.id = "3";
        responseQuestion.question = "2";
        responseQuestion.question_param_1 = "4";
        responseQuestion.question_param_2 = "6";
        responseQuestion.difficulty = "3";
        dummyQuestionList.Add(responseQuestion);
        responseQuestion = new ResponseQuestion_P205();
        responseQuestion.id = "4";
        responseQuestion.question = "7";
        responseQuestion.question_param_1 = "1";
        responseQuestion.question_param_2 = "3";
        responseQuestion.difficulty = "4";
        dummyQuestionList.Add(responseQuestion);
        responseQuestion = new ResponseQuestion_P205();
        responseQuestion.id = "5";
        responseQuestion.question = "5";
        responseQuestion.question_param_1 = "5";
        responseQuestion.question_param_2 = "2";
        responseQuestion.difficulty = "5";
        dummyQuestionList.Add(responseQuestion);
    }

    public AudioClip zapsound;
    public AudioClip switchsound;
    public AudioClip clicksound;
    public Animator frankenanim;
    public GameObject darkbg;
    public UILabel question;
    public UILabel rulerL;
    public UILabel rulerR;
    public UILabel roundtext;
    public UI2DSprite frankenbody;
    public UI2DSprite frankenleftarm;
    public UI2DSprite frankenrightarm;
    public UI2DSprite frankeneyelit;
    public FrankenLabDrag_AL answerdrag;
    public bool roundup;
    public bool rounddown;
    public GameObject transition;

    public GameObject tutorialsuccess;


    public bool submit;
    public bool input;
    public bool playedtutorial;
    Vector3 submittextup;
    Vector3 resettextup;
    bool firsttime;

    public CorrectAnswerDisplay correctAnsDisplay;
    public UILabel showcorrectleft;
    public UILabel showcorrectright;
    public UILabel showcorrectquestion;
    public UILabel showcorrectround;
    public GameObject showcorrectsliderbutton;

    public GameObject hand;
    public float handtimer;
    public bool handbool;
    public float timer;
    public float timelimit;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    /// <summary>
    /// Handles two jobs each frame: a click during the tutorial advances the tutorial while
    /// tutorialIndex is 0, and while handbool is set it counts time until the hint hand appears.
    /// </summary>
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
            {
                if (tutorialIndex == 0)
                {
                    GoToNextTutorialStep();
                }
            }
        }
        if (handbool)
        {
            handtimer = handtimer + Time.deltaTime;
            // At difficulty level 1 the hint appears after 5 seconds of no submission, and
            // otherwise after 10. The timer restarts each time, so the hint is re-shown on every
            // interval until a submit clears handbool.
            if (handtimer >= 5f && AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
            {
                handtimer = 0;
                hand.SetActive(true);
            }
            else if (handtimer >= 10f)
            {
                handtimer = 0;
                hand.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Treats the label as a single digit that wraps around: 9 + 1 becomes 0. It assumes the label
    /// already holds an integer, because int.Parse throws otherwise.
    /// </summary>
    public void increase(UILabel label)
    {
        GetSoundManager().PlaySoundEffect(clicksound);
        label.text = (int.Parse(label.text) + 1).ToString();
        if (int.Parse(label.text) >= 10)
        {
            label.text = "0";
        }
    }

    /// <summary>
    /// The matching down step for the same digit: 0 - 1 wraps to 9.
    /// </summary>
    public void decrease(UILabel label)
    {
        GetSoundManager().PlaySoundEffect(clicksound);
        label.text = (int.Parse(label.text) - 1).ToString();
        if (int.Parse(label.text) <= -1)
        {
            label.text = "9";
        }
    }

    public static int Partition(int[] numbers, int left, int right)
    {
        int pivot = numbers[left];
        while (true)
        {
            while (numbers[left] < pivot)
                left++;

            while (numbers[right] > pivot)
                right--;

            if (left < right)
            {
                int temp = numbers[right];
                numbers[right] = numbers[left];
                numbers[left] = temp;
                if (numbers[left] == numbers[right])
                    left++;
            }
            else
            {
                return right;
            }
        }
    }

    public static void QuickSort_Recursive(int[] arr, int left, int right)
    {
        if (left < right)
        {
            int pivot = Partition(arr, left, right);

            if (pivot > 1)
            {
                QuickSort_Recursive(arr, left, pivot - 1);
            }
            if (pivot + 1 < right)
            {
                QuickSort_Recursive(arr, pivot + 1, right);
            }
        }
    }

    /// <summary>
    /// Waits one frame before resetting the drag control, so the reset runs after the rest of the
    /// question setup. It restarts the position tween from where the control currently sits, starts
    /// a looping scale pulse, re-enables its collider and restarts the hint timer.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;
        // The release sound is skipped only for the first question after OnStart.
        if (!firsttime)
            GetSoundManager().PlaySoundEffect(answerdrag.releasesound);
        firsttime = false;
        answerdrag.selftwpos.from = answerdrag.transform.localPosition;
        answerdrag.selftwpos.enabled = true;
        answerdrag.selftwpos.ResetToBeginning();
        answerdrag.selftwpos.PlayForward();
        answerdrag.transform.localScale = new Vector3(1f, 1f, 1f);
        answerdrag.twscale.enabled = false;
        // The pulse grows from 1 to 1.2 over 3 seconds and loops; the scale is first set back to 1
        // so that each question starts from the same size.
        answerdrag.twscale.to = new Vector3(1.2f, 1.2f, 1f);
        answerdrag.twscale.from = new Vector3(1f, 1f, 1f);
        answerdrag.twscale.duration = 3;
        answerdrag.twscale.animationCurve = answerdrag.tw;
        answerdrag.twscale.style = UITweener.Style.Loop;
        answerdrag.twscale.ResetToBeginning();
        answerdrag.twscale.PlayForward();
        answerdrag.twscale.enabled = true;
        answerdrag.selfcollider.enabled = true;
        // Setting handbool lets Update start counting toward the hint again from zero.
        handtimer = 0;
        handbool = true;
        hand.SetActive(false);
    }

    /// <summary>
    /// Scores a real submission. It stops the hint, checks the chosen end, plays the win or loss
    /// sequence and records a JsonAnswer. After waiting for feedback, it updates the progress bar,
    /// and in normal mode it either continues or ends the game.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {       
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();
        handtimer = 0;
        handbool = false;
        hand.SetActive(false);
        ResponseQuestion_P205 _currentQuestion = GetCurrentQuestion();
        GetSoundManager().PlaySoundEffect(switchsound);
        // The chosen end can never be below the answer on the right or above it on the left, so
        // each check passes only when that end equals the answer. Example: 35217 with the right
        // end at 35220 and roundup set gives 35220 <= 35220, which is correct. If both flags or
        // neither are set, the answer is wrong.
        if (roundup == true && rounddown == false && int.Parse(rulerR.text) <= int.Parse(_currentQuestion.answer))
        {
            isAnswerCorrect = true;
        }
        if (roundup == false && rounddown == true && int.Parse(rulerL.text) >= int.Parse(_currentQuestion.answer))
        {
            isAnswerCorrect = true;
        }
        if (isAnswerCorrect)
        {
            //winningfrankenswitch
            GetSoundManager().PlaySoundEffect(zapsound);
            IncreaseUserCorrectCount();
            // The score is always the correct count times 1000, so it is recomputed rather than
            // added to.
            SetUserScore((GetUserCorrectCount() * 1000).ToString());
            frankenanim.Play("FrankenZap");
            yield return new WaitForSeconds(0.933f);
            frankenanim.Play("FrankenAwakening");
            yield return new WaitForSeconds(1f);
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            ShowCorrect();
            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = _currentQuestion.answer;
            AddUserAnswerIntoList(userAnswer);
        }
        else
        {
            GetSoundManager().PlaySoundEffect(zapsound);
            frankenanim.Play("FrankenZap");
            yield return new WaitForSeconds(1.266f);
            frankenanim.Play("FrankenDefault");
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            frankenbody.color = new Vector4(0, 0, 0, 1);
            frankenleftarm.color = new Vector4(0, 0, 0, 1);
            frankenrightarm.color = new Vector4(0, 0, 0, 1);
            frankeneyelit.color = new Vector4(0, 0, 0, 1);
            ShowWrong();

            // Copies the player's ruler and question into the correct-answer panel before it
            // slides in.
            showcorrectleft.text = rulerL.text;
            showcorrectright.text = rulerR.text;
            showcorrectquestion.text = question.text;
            showcorrectround.text = roundtext.text;
            // The recorded answer is the correct answer moved by the rounding unit in the direction the player
            // chose. The replay knob is placed on the opposite side to show the correct choice.
            if (roundup == true)
            {
                showcorrectsliderbutton.transform.localPosition = new Vector3(-260, 40, 0);
                userAnswer.answer = (int.Parse(_currentQuestion.answer) + int.Parse(_currentQuestion.question_param_2)).ToString();
            }
            else
            {
                showcorrectsliderbutton.transform.localPosition = new Vector3(260, 40, 0);
                userAnswer.answer = (int.Parse(_currentQuestion.answer) - int.Parse(_currentQuestion.question_param_2)).ToString();
            }
              userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            AddUserAnswerIntoList(userAnswer);
            yield return new WaitForSeconds(1.45f);
            // The panel slides in from the right, holds for 2 seconds after the tween plus 0.25
            // seconds, then slides out to the left and is hidden.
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

        yield return new WaitForSeconds(0.5f);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Checks the flag at least once and keeps yielding frame by frame until the adaptive
            // feedback animation stops. Nothing after this point calls NextQuestion in adaptive
            // mode; the next question comes through the callbacks registered in SetUpGame.
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        // Uses the answer that was recorded, so a wrong answer shows up in the progress bar as the
        // value shifted by the unit.
        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        if (GameSetting.IsNormalGameMode())
        {
            yield return StartCoroutine(UpdateUserScore());
            // In accuracy mode, one wrong answer ends the game and clears the correct count.
            if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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
    /// Tutorial version of the submit check. It records no answer and changes no score, and it
    /// either finishes the tutorial on success or replays the tutorial question on failure.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;
        yield return null;

        ResponseQuestion_P205 _currentQuestion = GetCurrentQuestion();
        GetSoundManager().PlaySoundEffect(switchsound);
        string tempstr;
        // The tutorial counts as passed only if the chosen end of the ruler is the question's answer.
        tempstr = roundup ? rulerR.text : rulerL.text;
        // Exactly one direction flag must be set, and the end it picks must equal the answer as
        // text.
        if (roundup != rounddown && tempstr == _currentQuestion.answer)
        {
            isAnswerCorrect = true;
        }
        if (isAnswerCorrect)
        {
            //winningfrankenswitch
            GetSoundManager().PlaySoundEffect(zapsound);
            frankenanim.Play("FrankenZap");
            yield return new WaitForSeconds(0.933f);
            GetSoundManager().PlaySoundEffect(winningSoundClip);
            frankenanim.Play("FrankenAwakening");
            yield return new WaitForSeconds(1f);
            ShowCorrect();
            yield return new WaitForSeconds(2.5f);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // NextQuestion runs before the step jump. tutorialIndex is then set to 8, so
            // GoToNextTutorialStep either shows step object 8 or, if the list is shorter, starts
            // the game.
            NextQuestion();
            tutorialIndex = 8;
            tutorialsuccess.SetActive(true);
            GoToNextTutorialStep();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(zapsound);
            frankenanim.Play("FrankenZap");
            yield return new WaitForSeconds(1.266f);
            frankenanim.Play("FrankenDefault");
            GetSoundManager().PlaySoundEffect(losingSoundClip);
            frankenbody.color = new Vector4(0, 0, 0, 1);
            frankenleftarm.color = new Vector4(0, 0, 0, 1);
            frankenrightarm.color = new Vector4(0, 0, 0, 1);
            frankeneyelit.color = new Vector4(0, 0, 0, 1);
            ShowWrong();
            yield return new WaitForSeconds(2.5f);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            // The current step is shown first, and then the index is reset to 0 so that the next
            // click in Update brings back the first step. playedtutorial marks that at least one
            // failed attempt happened.
            GoToNextTutorialStep();
            tutorialIndex = 0;
            playedtutorial = true;
            RunNextQuestionAnimation();
        }


    }

    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Works only during the tutorial. It hides every step object, shows the one at tutorialIndex,
    /// and moves the index forward. Once the index is past the end of the list, it starts the real
    /// game and sets up its first question instead of showing a step.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach (GameObject tempObject in tutorialStepObjectList)
            {
                tempObject.SetActive(false);
            }
            // With a list of N objects, indices 0 to N-1 show a step, and index N or higher goes
            // to the game-start branch.
            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[tutorialIndex].SetActive(true);

            }
            else
            {
                Debug.Log(tutorialIndex + "gg");
                tutorialsuccess.SetActive(true);
                StartGame();
                // InitializeQuestion is called after StartGame, so the game status has already
                // left the tutorial when GetCurrentQuestion runs, and a real question is loaded in
                // place of the built-in one.
                InitializeQuestion();
            }
            tutorialIndex = tutorialIndex + 1;
        }
    }

}
