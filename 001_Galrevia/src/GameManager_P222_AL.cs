/*
 * Runs a rounding game. Each question shows a number, a rounding place and a ruler whose two end
 * labels are the neighbouring rounded values, and the player drags a marker onto one end.
 * Questions come from one of four places: a flat JSON list (deserialized with Newtonsoft) in
 * normal mode, per-difficulty lists in adaptive learning mode, a dummy list, or a fixed question
 * built per player difficulty during the tutorial. InitializeQuestion fills the ruler and resets
 * the character, the drag component sets roundup or rounddown before submitting, and the submit
 * coroutines judge that choice, play the zap sequence, record the answer and move on.
 * tutorialIndex is shared by the tutorial coroutine, Update and GoToNextTutorialStep to walk
 * through tutorialStepObjectList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Globalization;

public class GameManager_P222_AL : GameManager_ZapZapMath
{
    /// <summary>
    /// Response shapes filled from the question JSON: questions is the flat list read in normal
    /// mode, and all_questions groups questions under a difficulty string for adaptive mode.
    /// </summary>
    [System.Serializable]
    public class JsonResponse_P222 : JsonResponse
    {
        public ResponseData_P222 data { get; set; }
    }

    [System.Serializable]
    public class ResponseData_P222 : ResponseData
    {
        public List<ResponseQuestion_P222> questions { get; set; }
        public List<ResponseQuestion_P222_Question> all_questions { get; set; }
    }

    [System.Serializable]
    public class ResponseQuestion_P222_Question
    {
        /// <summary>
        /// Compared as text by GetQuestions and parsed with int.Parse when counting, so it must
        /// hold plain digits such as "3".
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P222> questions { get; set; }
    }

    [System.Serializable]
    public class ResponseQuestion_P222 : ResponseQuestion
    {
        public string question_param_1;
        public string question_param_2;
    }

    private JsonResponse_P222 questionData; // convert from jsonString to JsonResponse object
    // data: ResponseData
    // > difficulty: string
    // > questions: list of ResponseQuestion

    private List<ResponseQuestion_P222> dummyQuestionList; // same as ResponseData.questions
    public AudioClip zapsound, switchsound;
    public AudioClip clicksound;
    public Animator frankenwifeanim;
    public UI2DSprite frankenwifebody, frankenwiferightarm, frankenwifeleftarm, frankenwifeeyelit;
    public UILabel question;
    public UILabel rulerL, rulerR;
    public UILabel roundtext;
    public FrankenWifeDrag_AL answerdrag;

    /// <summary>
    /// Set as a pair by the marker's release: roundup for a drop on the right end, rounddown for
    /// the left. The submit coroutines read both to judge.
    /// </summary>
    public bool roundup=false;
    public bool rounddown=false;

    public CorrectAnswerDisplay correctAnsDisplay;
    public UILabel showcorrectleft;
    public UILabel showcorrectright;
    public UILabel showcorrectquestion;
    public UILabel showcorrectround;
    public GameObject showcorrectsliderbutton;

    /// <summary>
    /// True until the first question animation runs, so the very first setup plays no release
    /// sound.
    /// </summary>
    bool firsttime;

    public GameObject hand;
    /// <summary>
    /// Reset to 0 by the marker and by the submit coroutine whenever the hint hand is hidden.
    /// </summary>
    public float handtimer;
    public bool handbool;

    public BoxCollider2D submitcollider;
    public BoxCollider2D submit1collider;

    public GameObject transition;
    public GameObject tutorialsuccess;

    /// <summary>
    /// Step objects shown one at a time, in list order, by GoToNextTutorialStep.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    

    /// <summary>
    /// Index of the next tutorial step to show; GoToNextTutorialStep shows this entry and then adds
    /// one.
    /// </summary>
    int tutorialIndex;


    public bool submit;
    public bool input;

    public bool playedtutorial;

    Vector3 submittextup;
    Vector3 resettextup;

    public float timer, timelimit;

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P222>(jsonString);

        // In adaptive mode, counts the questions in each difficulty group so the manager knows how
        // many each level offers.
        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            // counting how many questions available for each difficulty level
            Dictionary<int, int> totalQuestionAvailableList = new Dictionary<int, int>();
            for (int i = 0, count = questionData.data.all_questions.Count; i < count; ++i)
            {
                // Dictionary.Add throws if two groups share a difficulty, and int.Parse throws if
                // a difficulty is not an integer string.
                totalQuestionAvailableList.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionAvailableList);
        }
    }

    /// <summary>
    /// Returns the list of the first group whose difficulty text equals the argument exactly, or
    /// null if none matches. So "3" finds a group labelled "3" but not one labelled "03".
    /// </summary>
    private List<ResponseQuestion_P222> GetQuestions(string difficulty)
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

    protected ResponseQuestion_P222 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL) // playing tutorial/self-introduction
        {
            // Outside the tutorial the question comes from one of three places: real data at the
            // base class's index in normal mode, the adaptive manager's level and index in
            // adaptive mode, or the dummy list. Any other mode falls through to the tutorial
            // question below.
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    // The level number is turned back into text to match the difficulty strings;
                    // GetQuestions gives null when no group matches.
                    List<ResponseQuestion_P222> currentDifficultQuestionList = GetQuestions(currentDifficultyLevel.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return currentDifficultQuestionList[currentQuestionIndex];
                }
            }
            else // using dummy data
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        // play for tutorial/self-introduction
        ResponseQuestion_P222 tutorialQuestion = new ResponseQuestion_P222();
        // Every tutorial question rounds 215.3201, with the answer at the place the player's
        // difficulty practises: 220 (tens), 200 (hundreds), 215.3 (tenths), 215.32 (hundredths),
        // and for 5 the thousandths value 215.320, written 215.3200. A difficulty outside "1" to
        // "5" leaves question and answer unset.
        if (GetPlayerCurrentDifficulty() == "1")
        {
            tutorialQuestion.question = "215.3201";
            tutorialQuestion.answer = "220.0000";
            tutorialQuestion.difficulty = "1";
        }
        if (GetPlayerCurrentDifficulty() == "2")
        {
            tutorialQuestion.question = "215.3201";
            tutorialQuestion.answer = "200.0000";
            tutorialQuestion.difficulty = "1";
        }
        if (GetPlayerCurrentDifficulty() == "3")
        {
            tutorialQuestion.question = "215.3201";
            tutorialQuestion.answer = "215.3000";
            tutorialQuestion.difficulty = "1";
        }
        if (GetPlayerCurrentDifficulty() == "4")
        {
            tutorialQuestion.question = "215.3201";
            tutorialQuestion.answer = "215.3200";
            tutorialQuestion.difficulty = "1";
        }
        if (GetPlayerCurrentDifficulty() == "5")
        {
            tutorialQuestion.question = "215.3201";
            tutorialQuestion.answer = "215.3200";
            tutorialQuestion.difficulty = "1";
        }
        return tutorialQuestion;
    }

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        hand.SetActive(false);

        firsttime = true;

        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
    }

    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Lets the adaptive manager set up a fresh question, or replay the same one, through
            // InitializeQuestion.
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }

    protected override void OnJsonDataDeserialized()
    {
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
        ResponseQuestion_P222 currentQuestion = GetCurrentQuestion();
        Debug.Log("gfgf");
        question.text = currentQuestion.question;

        

        // Each level sets the rounding label and a step (10, 100, 0.1, 0.01, 0.001), then puts the
        // answer on one ruler end and the other rounded value one step away. If the question is
        // larger than the answer it was rounded down, so the answer is the left end and the right
        // end is left + step; otherwise the answer is the right end. Example at level 1: 215.3201
        // - 220 < 0, so rulerR = 220 and rulerL = 210.
        if (GetPlayingDifficultyLevel() == 1)
        {
            roundtext.text = GameSetting.GetLocalizedString("Round to nearest Tens");
            if (float.Parse(currentQuestion.question, CultureInfo.InvariantCulture) - float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) > 0)
            {
                rulerL.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerR.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) + 10).ToString();
            }
            else
            {
                rulerR.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerL.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) - 10).ToString();
            }
        }
        // Example at level 2: 215.3201 - 200 > 0, so rulerL = 200 and rulerR = 300. A difference
        // of exactly 0 takes the else branch and puts the answer on the right. A level outside 1
        // to 5 leaves the ruler and label as they were.
        if (GetPlayingDifficultyLevel() == 2)
        {
            roundtext.text = GameSetting.GetLocalizedString("Round to nearest Hundreds");
            if (float.Parse(currentQuestion.question, CultureInfo.InvariantCulture) - float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) > 0)
            {
                rulerL.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerR.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) + 100).ToString();
            }
            else
            {
                rulerR.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerL.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) - 100).ToString();
            }
        }
        // The decimal steps are float literals, so the neighbouring end is computed in single
        // precision before it is turned into text.
        if (GetPlayingDifficultyLevel() == 3)
        {
            roundtext.text = GameSetting.GetLocalizedString("Round to nearest Tenths");
            if (float.Parse(currentQuestion.question, CultureInfo.InvariantCulture) - float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) > 0)
            {
                rulerL.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerR.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) + 0.1f).ToString();
            }
            else
            {
                rulerR.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerL.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) - 0.1f).ToString();
            }
        }
        if (GetPlayingDifficultyLevel() == 4)
        {
            roundtext.text = GameSetting.GetLocalizedString("Round to nearest Hundredths");
            if (float.Parse(currentQuestion.question, CultureInfo.InvariantCulture) - float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) > 0)
            {
                rulerL.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerR.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) + 0.01f).ToString();
            }
            else
            {
                rulerR.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerL.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) - 0.01f).ToString();
            }
        }
        if (GetPlayingDifficultyLevel() == 5)
        {
            roundtext.text = GameSetting.GetLocalizedString("Round to nearest Thousandths");
            if (float.Parse(currentQuestion.question, CultureInfo.InvariantCulture) - float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) > 0)
            {
                rulerL.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerR.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) + 0.001f).ToString();
            }
            else
            {
                rulerR.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerL.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) - 0.001f).ToString();
            }
        }

        // Undoes a wrong answer's blackout: body and arms go back to white and the eye to its
        // fixed tint.
        frankenwifeanim.Play("FrankenWifeDefault");
        frankenwifebody.color = new Vector4(1, 1, 1, 1);
        frankenwifeleftarm.color = new Vector4(1, 1, 1, 1);
        frankenwiferightarm.color = new Vector4(1, 1, 1, 1);
        frankenwifeeyelit.color = new Vector4(0.6f, 0.788f, 0.16f, 1);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode is told the question is ready before the marker animation starts.
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        StartCoroutine(RunAnimationOfInitializingQuestion());
    }

    protected override void ProceedToGameTutorial()
    {
        // The tutorial uses the fixed question from GetCurrentQuestion, then shows step 0;
        // GoToNextTutorialStep leaves tutorialIndex at 1.
        InitializeQuestion();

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

    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Dummy questions fill question, params and answer, rounded to the nearest ten as the first level asks.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        // Five entries picked by GetCurrentQuestionIndex when useDummyData is set. Their
        // difficulty field does not change the ruler step, which InitializeQuestion takes from
        // GetPlayingDifficultyLevel.
        dummyQuestionList = new List<ResponseQuestion_P222>();

        ResponseQuestion_P222 q1 = new ResponseQuestion_P222();
        q1.id = "1";
        q1.question = "215.3201";
        q1.answer = "220.0000";
        q1.question_param_1 = "2";
        q1.question_param_2 = "4";
        q1.difficulty = "1";
        dummyQuestionList.Add(q1);

        ResponseQuestion_P222 q2 = new ResponseQuestion_P222();
        q2.id = "2";
        q2.question = "342.1875";
        q2.answer = "340.0000";
        q2.question_param_1 = "1";
        q2.question_param_2 = "2";
        q2.difficulty = "2";
        dummyQuestionList.Add(q2);

        ResponseQuestion_P222 q3 = new ResponseQuestion_P222();
        q3.id = "3";
        q3.question = "127.6400";
        q3.answer = "130.0000";
        q3.question_param_1 = "4";
        q3.question_param_2 = "6";
        q3.difficulty = "3";
        dummyQuestionList.Add(q3);

        ResponseQuestion_P222 q4 = new ResponseQuestion_P222();
        q4.id = "4";
        q4.question = "468.0937";
        q4.answer = "470.0000";
        q4.question_param_1 = "1";
        q4.question_param_2 = "3";
        q4.difficulty = "4";
        dummyQuestionList.Add(q4);

        ResponseQuestion_P222 q5 = new ResponseQuestion_P222();
        q5.id = "5";
        q5.question = "583.2519";
        q5.answer = "580.0000";
        q5.question_param_1 = "5";
        q5.question_param_2 = "2";
        q5.difficulty = "5";
        dummyQuestionList.Add(q5);
    }

    private void Update()
    {
        // A click while tutorialIndex is 0 shows the first step. This is how the tutorial restarts
        // after a wrong tutorial answer resets the index.
        if (Input.GetMouseButtonDown(0))
        {
            if (GetCurrentGameStatus() == GameStatus.TUTORIAL
                && tutorialIndex == 0)
            {
                GoToNextTutorialStep();
            }
        }

        
    }

    /// <summary>
    /// Steps a single-digit label up with wrap-around: 9 becomes 10, which is turned into "0".
    /// int.Parse throws if the label is not an integer.
    /// </summary>
    public void increase(UILabel label)
    {
        GetSoundManager().PlaySoundEffect(clicksound, 1f);
        label.text = (int.Parse(label.text) + 1).ToString();
        if (int.Parse(label.text) >= 10)
        {
            label.text = "0";
        }
    }
    /// <summary>
    /// Mirror of increase: 0 becomes -1, which is turned into "9".
    /// </summary>
    public void decrease(UILabel label)
    {
        GetSoundManager().PlaySoundEffect(clicksound, 1f);
        label.text = (int.Parse(label.text) - 1).ToString();
        if (int.Parse(label.text) <= -1)
        {
            label.text = "9";
        }
    }

    /// <summary>
    /// Partition of numbers[left..right] around the value at left. The two scans stop on elements
    /// that are not on their side of the pivot, out-of-place pairs are swapped, and the right
    /// scan's index is returned once the scans meet or cross. Example: {3, 1, 2} stops at 3 and 2
    /// and swaps to {2, 1, 3}; the scans then meet at index 2, which is returned.
    /// </summary>
    public static int Partition(int[] numbers, int left, int right)
    {
        int pivot = numbers[left];
        while (true)
        {

            while (numbers[left] < pivot)
            {
                left++;
            }

            while (numbers[right] > pivot)
            {
                right--;
            }

            if (left < right)
            {
                int temp = numbers[right];
                numbers[right] = numbers[left];
                numbers[left] = temp;
            }
            else
            {
                return right;
            }
        }
    }

    /// <summary>
    /// Quicksort over arr[left..right] in place: it partitions, then recurses on the part before
    /// and the part after the returned index. Each guard skips a recursive call only where that
    /// side holds at most one element.
    /// </summary>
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

    IEnumerator RunAnimationOfInitializingQuestion()
    {
        // Skipped on the first call after OnStart, so only later questions play the marker's
        // release sound.
        if (!firsttime)
        {
            GetSoundManager().PlaySoundEffect(answerdrag.releasesound, 1f);
        }
        firsttime = false;

        // Moves the marker from wherever it sits back to its rest position and restarts the 3 s
        // looping pulse, the same as a release that missed both ends.
        answerdrag.selftwpos.from = answerdrag.transform.localPosition;
        answerdrag.selftwpos.enabled = true;
        
        answerdrag.selftwpos.ResetToBeginning();
        answerdrag.selftwpos.PlayForward();

        answerdrag.transform.localScale = new Vector3(1f, 1f, 1f);

        answerdrag.twscale.enabled = false;

        answerdrag.twscale.to = new Vector3(1.2f, 1.2f, 1f);
        answerdrag.twscale.from = new Vector3(1f, 1f, 1f);

        answerdrag.twscale.duration = 3.0f;
        answerdrag.twscale.animationCurve = answerdrag.tw;
        answerdrag.twscale.style = UITweener.Style.Loop;

        answerdrag.twscale.ResetToBeginning();
        answerdrag.twscale.PlayForward();

        answerdrag.twscale.enabled = true;

        // Re-enables dragging, which the submit coroutine turned off.
        answerdrag.selfcollider.enabled = true;

        yield return new WaitForSeconds(0.4f);
        answerdrag.selfcollider.enabled = true;
    }

    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();



        // The marker cannot be dragged again until the next question's animation turns the
        // collider back on.
        answerdrag.selfcollider.enabled = false;

        handtimer = 0;
        handbool = false;
        hand.SetActive(false);

        ResponseQuestion_P222 currentQuestion = GetCurrentQuestion();
        GetSoundManager().PlaySoundEffect(switchsound, 1.0f);

        // Correct only when the chosen end holds the answer, since InitializeQuestion makes one
        // end equal to it and puts the other a step away on the wrong side. Example: 215.3201 to
        // tens gives rulerL 210, rulerR 220, answer 220. A right drop gives rulerR 220 <= 220,
        // true; a left drop gives rulerL 210 >= 220, false.
        if (roundup == true && rounddown == false && float.Parse(rulerR.text) <= float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture))
        {
            isAnswerCorrect = true;
        }
        if (roundup == false && rounddown == true && float.Parse(rulerL.text) >= float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture))
        {
            isAnswerCorrect = true;
        }

        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(zapsound, 1f);
            IncreaseUserCorrectCount();
            // The score is the correct count times 1000, so 3 correct gives "3000".
            SetUserScore((GetUserCorrectCount() * 1000).ToString());
            // These waits line the sounds up with the zap animation (0.933 s) and the awaken
            // animation.
            yield return new WaitForSeconds(0.2f);
            frankenwifeanim.Play("FrankenWifeZap");
            yield return new WaitForSeconds(0.933f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            frankenwifeanim.Play("FrankenWifeAwaken");
            yield return new WaitForSeconds(1.5f);
            ShowCorrect();

            userAnswer.correct = "1";
            userAnswer.question_id = currentQuestion.id;
            // The recorded answer is the expected value parsed and printed again, so "220.0000"
            // becomes "220".
            userAnswer.answer = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
            AddUserAnswerIntoList(userAnswer);

        }
        else
        {
            GetSoundManager().PlaySoundEffect(zapsound, 1f);
            frankenwifeanim.Play("FrankenWifeZap");
            yield return new WaitForSeconds(0.933f);
            frankenwifeanim.Play("FrankenWifeDefault");
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            // Blacks out the character; InitializeQuestion restores the colours for the next
            // question.
            frankenwifebody.color = new Vector4(0, 0, 0, 1);
            frankenwifeleftarm.color = new Vector4(0, 0, 0, 1);
            frankenwiferightarm.color = new Vector4(0, 0, 0, 1);
            frankenwifeeyelit.color = new Vector4(0, 0, 0, 1);
            ShowWrong();
            // Copies the current ruler ends, number and rounding text into the correct-answer
            // panel.
            showcorrectleft.text = rulerL.text;
            showcorrectright.text = rulerR.text;
            showcorrectquestion.text = question.text;
            showcorrectround.text = roundtext.text;

            // The panel's slider button goes to the end opposite the one the player chose: x =
            // -260 after a right drop and 260 after a left drop.
            if (roundup)
            {
                showcorrectsliderbutton.transform.localPosition = new Vector3(-260f, 40f, 0f);
                // The stored wrong answer is the ruler end the player chose.
                userAnswer.answer = rulerR.text;
            }
            else
            {
                showcorrectsliderbutton.transform.localPosition = new Vector3(260f, 40f, 0f);
                userAnswer.answer = rulerL.text;
            }

            userAnswer.correct = "0";
            userAnswer.question_id = currentQuestion.id;
            AddUserAnswerIntoList(userAnswer);

            yield return new WaitForSeconds(1.45f);
            // The panel slides in from x = 2000 and stays for its tween duration plus 0.25 s, then
            // 2 s more. It then slides out to -2000 and is hidden.
            correctAnsDisplay.panel.gameObject.SetActive(true);

            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000f, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

            yield return new WaitForSeconds(2.0f);

            // hide the wrong answer Panel
            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000f, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

            correctAnsDisplay.panel.gameObject.SetActive(false);
        }

        // Normal mode waits a fixed extra 1.5 s. Adaptive mode checks once per frame, for at least
        // one frame, until the feedback animation stops.
        yield return new WaitForSeconds(0.5f);
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f); // wait until reward pop up is completed
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            do
            {
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        // Only normal mode advances from here: a miss in accuracy mode ends the game, and anything
        // else goes on to the next question. In adaptive mode this coroutine ends after the
        // progress update.
        if (GameSetting.IsNormalGameMode())
        {
            yield return StartCoroutine(UpdateUserScore());
            // In accuracy mode a single miss ends the game and clears the streak.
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

    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        // Judged the same way as a normal submit, from the end the marker was dropped on.
        bool isAnswerCorrect = false;
        ResponseQuestion_P222 currentQuestion = GetCurrentQuestion();
        if (roundup == true && rounddown == false && float.Parse(rulerR.text) <= float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture))
        {
            isAnswerCorrect = true;
        }
        if (roundup == false && rounddown == true && float.Parse(rulerL.text) >= float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture))
        {
            isAnswerCorrect = true;
        }



        // Waits one frame, then locks both submit colliders for the rest of the sequence.
        yield return null;
        GetSoundManager().PlaySoundEffect(switchsound, 1.0f);
        submitcollider.enabled = false;
        submit1collider.enabled = false;
        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(zapsound, 1f);
            IncreaseUserCorrectCount();
            SetUserScore((GetUserCorrectCount() * 1000).ToString());
            yield return new WaitForSeconds(0.2f);
            frankenwifeanim.Play("FrankenWifeZap");
            yield return new WaitForSeconds(0.933f);

            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            frankenwifeanim.Play("FrankenWifeAwaken");

            ShowCorrect();
            yield return new WaitForSeconds(2.5f);
            // Turning the transition off and on again reactivates it, so its enable-time behaviour
            // runs again each time.
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);

            NextQuestion();
            // Index 8 is passed to GoToNextTutorialStep, which, while still in tutorial status,
            // shows step 8 if the list is longer than that and otherwise starts the game. In both
            // cases it then moves the index to 9.
            tutorialIndex = 8;
            tutorialsuccess.SetActive(true);
            GoToNextTutorialStep();
        }
        else
        {
            GetSoundManager().PlaySoundEffect(zapsound, 1f);
            frankenwifeanim.Play("FrankenWifeZap");
            yield return new WaitForSeconds(0.933f);
            frankenwifeanim.Play("FrankenWifeDefault");
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            frankenwifebody.color = new Vector4(0, 0, 0, 1);
            frankenwifeleftarm.color = new Vector4(0, 0, 0, 1);
            frankenwiferightarm.color = new Vector4(0, 0, 0, 1);
            frankenwifeeyelit.color = new Vector4(0, 0, 0, 1);
            ShowWrong();
            yield return new WaitForSeconds(2.5f);
            transition.SetActive(false);
            transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);

            // Shows the step at the current index, then resets the index to 0 and sets up the same
            // fixed tutorial question again. The next click in Update then replays the tutorial
            // from step 0.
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

    public void GoToNextTutorialStep()
    {
        // Does nothing outside tutorial status. All step objects are hidden first, so at most one
        // is visible.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach (GameObject obj in tutorialStepObjectList)
            {
                obj.SetActive(false);
            }

            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[tutorialIndex].SetActive(true);
            }
            else // play with correct answer
            {
                Debug.Log(tutorialIndex.ToString() + "gg");
                tutorialsuccess.SetActive(true);
                StartGame();
                InitializeQuestion();
            }

            tutorialIndex = tutorialIndex + 1;
        }

    }
}
