/*
 * Runs a round-to-the-nearest-ten question on top of the GameManager_ZapZapMath flow, whose
 * overrides here load JSON or dummy questions, start the tutorial or game and submit answers.
 * InitializeQuestion spreads the current number over three digit labels, fills the round-up and
 * round-down choices and places a pointer by the ones digit. The player edits digits with
 * increasenumber and decreasenumber, then a submit coroutine compares the three-digit entry with
 * the answer, plays the success or failure sequence, records the result and calls NextQuestion.
 * The tutorial uses a fixed question and walks tutorialStepObjectList through tutorialIndex.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class GameManager_P198 : GameManager_ZapZapMath
{
    //
    // Json Structures With Extra Columns
    //
    private JsonResponse_P198 questionData;
    /// <summary>
    /// Built by GenerateDummyQuestions and indexed by the current question index when useDummyData
    /// is true.
    /// </summary>
    private List<ResponseQuestion_P198> dummyQuestionList;

    /// <summary>
    /// Index of the next step GoToNextTutorialStep will show; each call increments it, so after
    /// showing step 0 it holds 1.
    /// </summary>
    public int tutorialIndex;

    /// <summary>
    /// One object per tutorial step; GoToNextTutorialStep hides them all and shows only the one at
    /// tutorialIndex, and an index past the end finishes the tutorial.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    /// <summary>
    /// hundred, tens and ones each hold one digit as text; increasenumber and decreasenumber parse
    /// and rewrite them, and submission concatenates them into the entered number.
    /// </summary>
    public UILabel hundred, tens, ones, questionlabel, rounduplabel, rounddownlabel;
    public UI2DSprite profbody, profarm1, profarm2, eyelid;
    public GameObject roundpointer, smokeparticle;
    /// <summary>
    /// Digit buttons, enabled for each question and disabled during submission so the entry cannot
    /// change while it is checked.
    /// </summary>
    public List<BoxCollider2D> buttoncollider = new List<BoxCollider2D>(); 
    public TweenScale maskscale;
    public TweenAlpha twalpha1, twalpha2, twalpha3;
    public TweenPosition tweenswitch;
    public Animator teleportlightanim, timemachineanim;
    public AudioClip clicksound, chargesound, teleportsound, poofsound;
    public BoxCollider2D submitcollider;
    public GameObject transition, tutorialsuccess;
    public bool submit, input, playedtutorial;
    private Vector3 submittextup, resettextup;
    public float timer, timelimit;
    /// <summary>
    /// Result of splitting a question or answer on '/'; only the first element is read, which is
    /// the whole string when there is no slash.
    /// </summary>
    string[] split;

    //
    // Override Functions
    //
    // Converts plain string to json object
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        this.questionData = JsonConvert.DeserializeObject<JsonResponse_P198>(jsonString);
    }

    // Returns the ResponseData object
    protected override ResponseData GetQuestionResponseData()
    {
        return this.questionData.data;
    }

    // Returns the current ResponseQuestion_P198 object
    protected ResponseQuestion_P198 GetCurrentQuestion()
    {
        // The tutorial question is built anew on each call, so InitializeQuestion and the submit
        // coroutine both see 16 rounding to 20.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            return new ResponseQuestion_P198
            {
                question = "16",
                answer = "20",
                question_param_1 = "4/3",
                question_param_2 = "1/3",
                answer_option_3 = "2/3",
                difficulty = "1",
            };
        }
        else
        {
            // Both sources are indexed by GetCurrentQuestionIndex, so the index must stay within
            // whichever list is active.
            if (!this.useDummyData)
            {
                return this.questionData.data.questions[this.GetCurrentQuestionIndex()];
            }
            else
            {
                return this.dummyQuestionList[this.GetCurrentQuestionIndex()];
            }
        }
    }

    // Called to play background music at specified point in time 
    protected override void OnStart()
    {
        this.GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);
    }

    // Setup references to prefabed game objects
    protected override void SetUpGame()
    {
        
    }

    // Called after questionData has been cleaned and initialized
    protected override void OnJsonDataDeserialized()
    {
       

    }

    // Called when game is started
    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    // Called when the game ends
    protected override void OnGameEnded()
    {
       
    }

    // Called during game start or starting a new question
    // Initializes the question gameobjects and question gameobjectsteps
    protected override void InitializeQuestion()
    {
        // Every visual a previous answer changed (hidden professor, smoke, closed eyelid, black
        // tint, red digits, disabled buttons) is reset here, so this runs before each question and
        // after a failed tutorial try.
        ResponseQuestion_P198 question = this.GetCurrentQuestion();
        split = question.question.Split('/');
        // Numbers under 100 get a "0" hundreds digit: "16" gives 0, 1, 6, while "147" puts its
        // three characters into hundred, tens and ones.
        if (int.Parse(question.question) < 100)
        {
            hundred.text = "0";
            tens.text = split[0][0].ToString();
            ones.text = split[0][1].ToString();
        }
        else
        {
            hundred.text = split[0][0].ToString();
            tens.text = split[0][1].ToString();
            ones.text = split[0][2].ToString();
        }
        questionlabel.text = question.question;
        submitcollider.enabled = true;
        profbody.gameObject.SetActive(true);
        smokeparticle.SetActive(false);
        eyelid.gameObject.SetActive(false);
        foreach (BoxCollider2D button in buttoncollider)
        {
            button.enabled = true;
        }
        // Collapses the mask's Y scale for the new question; submission replays the maskscale
        // tween from its start.
        maskscale.transform.localScale = new Vector3(1, 0, 1);
        // Vector4 converts to Color: white for the professor sprites and opaque black for the
        // digits, undoing the black and red tints of the failure sequence.
        profbody.color = new Vector4(1, 1, 1, 1);
        profarm1.color = new Vector4(1, 1, 1, 1);
        profarm2.color = new Vector4(1, 1, 1, 1);
        hundred.color = new Vector4(0, 0, 0, 1);
        tens.color = new Vector4(0, 0, 0, 1);
        ones.color = new Vector4(0, 0, 0, 1);
        int number = int.Parse(question.question);
        int number2 = int.Parse(question.answer);
        // The answer is a multiple of ten, and the side the question falls on decides whether it
        // is the lower or upper choice: 23 to 20 gives down 20 and up 30, while 16 to 20 gives up
        // 20 and down 10. A question equal to its answer takes the else branch.
        if (number > number2)
        {
          rounddownlabel.text = question.answer;
        rounduplabel.text = (int.Parse(question.answer)+10).ToString();
        }
        else
        {
            rounduplabel.text = question.answer;
            rounddownlabel.text = (int.Parse(question.answer) - 10).ToString();
        }
        // Moves the pointer along x from -165 for a ones digit of 1 to 165 for 9, at y 44; a ones
        // digit of 0 matches none of these tests and leaves the pointer where it was.
        if (ones.text == "1")
        {
            roundpointer.transform.localPosition = new Vector3(-165, 44, 0); 
        }
        if (ones.text == "2")
        {
            roundpointer.transform.localPosition = new Vector3(-126, 44, 0);
        }
        if (ones.text == "3")
        {
            roundpointer.transform.localPosition = new Vector3(-85f, 44, 0);
        }
        if (ones.text == "4")
        {
            roundpointer.transform.localPosition = new Vector3(-43, 44, 0);
        }
        if (ones.text == "5")
        {
            roundpointer.transform.localPosition = new Vector3(0f, 44, 0);
        }
        if (ones.text == "6")
        {
            roundpointer.transform.localPosition = new Vector3(43, 44, 0);
        }
        if (ones.text == "7")
        {
            roundpointer.transform.localPosition = new Vector3(83f, 44, 0);
        }
        if (ones.text == "8")
        {
            roundpointer.transform.localPosition = new Vector3(125, 44, 0);
        }
        if (ones.text == "9")
        {
            roundpointer.transform.localPosition = new Vector3(165f, 44, 0);
        }
        StartCoroutine(RunAnimationOfInitializingQuestion());
    }

    // Is called during the tutorial of the game
    protected override void ProceedToGameTutorial()
    {
        // Sets up the fixed tutorial question, then resets tutorialIndex so the call below shows
        // step 0 and leaves the index at 1.
        InitializeQuestion();
        this.tutorialIndex = 0;
        this.GoToNextTutorialStep();
    }

    // Is called when tutorial is done and the actual game is ready for user to play
    protected override void ProceedToPlayingGame()
    {
        this.StartGame();
    }

    // Is called after display correct or incorrect 
    protected override void OnAnswerSubmitted()
    {


    }

    // To be called after the user has submitted an answer
    // Is responsible for showing Correct or Incorrect and updating userAnswers
    // 
    // Call this.UpdateCurrentQuestionInProgressBar(isCorrect);
    // Call this.AddUserAnswerIntoList() => to add this.userAnswers list
    // Call this.NextQuestion => to increment questionIndex and go to next question
    //
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    // To be called after the user has submitted an answer during the tutorial
    // Is responsible for showing Correct or Incorrect
    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    // To be called after UpdateCurrentQuestionInProgressBar has finished
    // Is responsible for updating sprite and progress bar
    protected override void RunNextQuestionAnimation()
    {
        // Only re-runs InitializeQuestion, which reads whatever question is current at that
        // moment.
        InitializeQuestion();
    }

    // Is called for testing purpose
    protected override void GenerateDummyQuestions()
    {
        // example.
        dummyQuestionList = new List<ResponseQuestion_P198>();
        ResponseQuestion_P198 question1 = new ResponseQuestion_P198();
        question1.id = "1";
        question1.question = "16";
        question1.answer = "20";
        question1.question_param_1 = "11/4";
        question1.question_param_2 = "3/4";
        question1.answer_option_3 = "6";
        question1.difficulty = "1";
        this.dummyQuestionList.Add(question1);

        ResponseQuestion_P198 question2 = new ResponseQuestion_P198();
        question2.id = "2";
        question2.question = "23";
        question2.answer = "20";
        question2.question_param_1 = "1";
        question2.question_param_2 = "1/4";
        question2.answer_option_3 = "4";
        question2.difficulty = "2";
        this.dummyQuestionList.Add(question2);

        ResponseQuestion_P198 question3 = new ResponseQuestion_P198();
        question3.id = "3";
        question3.question = "47";
        question3.answer = "50";
        question3.question_param_1 = "1";
        question3.question_param_2 = "1/2";
        question3.answer_option_3 = "2";
        question3.difficulty = "3";
        this.dummyQuestionList.Add(question3);

        ResponseQuestion_P198 question4 = new ResponseQuestion_P198();
        question4.id = "4";
        question4.question = "82";
        question4.answer = "80";
        question4.question_param_1 = "1";
        question4.question_param_2 = "1/3";
        question4.answer_option_3 = "3";
        question4.difficulty = "4";
        this.dummyQuestionList.Add(question4);

        ResponseQuestion_P198 question5 = new ResponseQuestion_P198();
        question5.id = "5";
        question5.question = "65";
        question5.answer = "70";
        question5.question_param_1 = "1";
        question5.question_param_2 = "1/4";
        question5.answer_option_3 = "4";
        question5.difficulty = "5";
        this.dummyQuestionList.Add(question5);

    }

    // Special Structures for this particular game
    public class JsonResponse_P198 : JsonResponse
    {
        /// <summary>
        /// Typed as ResponseData_P198 so deserialization builds question objects that carry the
        /// three extra string fields.
        /// </summary>
        public ResponseData_P198 data { get; set; }
    }

    public class ResponseData_P198 : ResponseData
    {
        public List<ResponseQuestion_P198> questions { get; set; }
    }

    public class ResponseQuestion_P198 : ResponseQuestion
    {
        public string question_param_1;
        public string question_param_2;
        public string answer_option_3;
    }

    void Update()
    {
        // Any left click while the tutorial success panel is shown dismisses it.
        if (Input.GetMouseButtonDown(0) && tutorialsuccess.activeInHierarchy)
        {
          tutorialsuccess.SetActive(false);
        }
    }

    /// <summary>
    /// Adds one and wraps 9 to 0, e.g. "9" becomes "10" and then "0"; the label text must parse as
    /// an integer.
    /// </summary>
    public void increasenumber(UILabel label)
    {
        label.text = (int.Parse(label.text) + 1).ToString();
        if (label.text == "10")
        {
            label.text = "0";
        }
        this.GetSoundManager().PlaySoundEffect(clicksound, 1);
    }

    /// <summary>
    /// Subtracts one and wraps 0 to 9 through the intermediate "-1".
    /// </summary>
    public void decreasenumber(UILabel label)
    {
        label.text = (int.Parse(label.text) - 1).ToString();
        if (label.text == "-1")
        {
            label.text = "9";
        }
        this.GetSoundManager().PlaySoundEffect(clicksound, 1);
    }

    IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Checks the entry and plays the result: 0.5 s after the click, then 4.5 s of success or 3.8 s
    /// of failure effects, then 0.5 s of transition before NextQuestion.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();
        // Submit and digit colliders are disabled first so nothing can alter the entry or submit
        // again while this runs; InitializeQuestion enables them again.
        this.submitcollider.enabled = false;
        this.tweenswitch.ResetToBeginning();
        this.tweenswitch.enabled = true;
        foreach (BoxCollider2D collider in buttoncollider)
        {
            collider.enabled = false;
        }
        ResponseQuestion_P198 _currentQuestion = this.GetCurrentQuestion();
    
        this.GetSoundManager().PlaySoundEffect(clicksound, 1);
        yield return new WaitForSeconds(0.5f);
        // Comparing parsed integers lets the padded entry "020" match the answer "20".
        string useranswer = hundred.text + tens.text + ones.text;
        this.maskscale.ResetToBeginning();
        this.maskscale.enabled = true;
        if (int.Parse(useranswer) == int.Parse(_currentQuestion.answer))
        {
            isAnswerCorrect = true;
        }
        if (isAnswerCorrect)
        {
            this.GetSoundManager().PlaySoundEffect(chargesound, 1);
            timemachineanim.Play("MachineRumble", 0, 0);
            yield return new WaitForSeconds(1f);
            this.GetSoundManager().PlaySoundEffect(teleportsound, 1f);
            this.profbody.gameObject.SetActive(false);
            
            yield return new WaitForSeconds(1f);
            this.GetSoundManager().PlaySoundEffect(this.winningSoundClip, 1f);
            this.IncreaseUserCorrectCount();
            // The score is the correct count times 1000, e.g. 3 correct answers give "3000".
            this.SetUserScore((this.GetUserCorrectCount() * 1000).ToString());
            this.ShowCorrect();
            yield return new WaitForSeconds(2.5f);
            this.UpdateCurrentQuestionInProgressBar(true);
            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            // On success the stored answer is the question's answer; on failure it is the raw
            // three-digit entry, such as "010".
            userAnswer.answer = _currentQuestion.answer;
            this.AddUserAnswerIntoList(userAnswer);
            // Turning transition off and then on re-enables it, so whatever it does on being
            // enabled starts again.
            this.transition.SetActive(false);
            this.transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            this.NextQuestion();
        }
        else
        {

            this.GetSoundManager().PlaySoundEffect(chargesound, 1);
            timemachineanim.Play("MachineRumbleFail", 0, 0);
            yield return new WaitForSeconds(1.3f);
            this.GetSoundManager().PlaySoundEffect(poofsound, 1f);
            smokeparticle.SetActive(true);
            eyelid.gameObject.SetActive(true);
            profbody.color = new Vector4(0, 0, 0, 1);
            profarm1.color = new Vector4(0, 0, 0, 1);
            profarm2.color = new Vector4(0, 0, 0, 1);
            this.GetSoundManager().PlaySoundEffect(this.losingSoundClip, 1f);
            this.ShowWrong();
            // The correct answer is written into the digit labels in red, padded as in
            // InitializeQuestion, so the player sees it before the next question.
            split = _currentQuestion.answer.Split('/');
            if (int.Parse(_currentQuestion.answer) < 100)
            {
                hundred.text = "0";
                tens.text = split[0][0].ToString();
                ones.text = split[0][1].ToString();
            }
            else
            {
                hundred.text = split[0][0].ToString();
                tens.text = split[0][1].ToString();
                ones.text = split[0][2].ToString();
            }
            hundred.color = new Vector4(1, 0, 0, 1);
            tens.color = new Vector4(1, 0, 0, 1);
            ones.color = new Vector4(1, 0, 0, 1);
            // Each alpha tween is restarted from its start values.
            this.twalpha1.ResetToBeginning();
            this.twalpha1.enabled = true;
            this.twalpha2.ResetToBeginning();
            this.twalpha2.enabled = true;
            this.twalpha3.ResetToBeginning();
            this.twalpha3.enabled = true;
            yield return new WaitForSeconds(2.5f);
            this.UpdateCurrentQuestionInProgressBar(false);
            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = useranswer;
            this.AddUserAnswerIntoList(userAnswer);
            this.transition.SetActive(false);
            this.transition.SetActive(true);
            yield return new WaitForSeconds(0.5f);
            this.NextQuestion();

        }
    }

    /// <summary>
    /// Same check and effects as the non-tutorial coroutine, without progress bar update or answer
    /// recording; a correct entry ends the tutorial flow and a wrong one sends it back to step 1.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        bool isAnswerCorrect = false;
        this.submitcollider.enabled = false;
        this.tweenswitch.ResetToBeginning();
        this.tweenswitch.enabled = true;
        foreach (BoxCollider2D collider in buttoncollider)
        {
            collider.enabled = false;
        }
        ResponseQuestion_P198 _currentQuestion = this.GetCurrentQuestion();
        this.GetSoundManager().PlaySoundEffect(clicksound, 1);
        yield return new WaitForSeconds(0.5f);
        string useranswer = hundred.text + tens.text + ones.text;
        this.maskscale.ResetToBeginning();
        this.maskscale.enabled = true;
        if (int.Parse(useranswer) == int.Parse(_currentQuestion.answer))
        {
            isAnswerCorrect = true;
        }
        if (isAnswerCorrect)
        {
            this.GetSoundManager().PlaySoundEffect(chargesound, 1);
            timemachineanim.Play("MachineRumble", 0, 0);
            yield return new WaitForSeconds(1);
            this.profbody.gameObject.SetActive(false);
            this.GetSoundManager().PlaySoundEffect(teleportsound, 1f);
            yield return new WaitForSeconds(1f);
            this.GetSoundManager().PlaySoundEffect(this.winningSoundClip, 1f);
            this.IncreaseUserCorrectCount();
            this.SetUserScore((this.GetUserCorrectCount() * 1000).ToString());
            this.ShowCorrect();
            yield return new WaitForSeconds(2.5f);
            this.transition.SetActive(false);
            this.transition.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            this.NextQuestion();
            // Jumps tutorialIndex to 8, so GoToNextTutorialStep shows step 8 if the list has more
            // than 8 entries, or otherwise finishes the tutorial and starts the game.
            this.tutorialIndex = 8;
            this.tutorialsuccess.SetActive(true);
            GoToNextTutorialStep();
        }
        else
        {
            this.GetSoundManager().PlaySoundEffect(chargesound, 1);
            timemachineanim.Play("MachineRumbleFail", 0, 0);
            yield return new WaitForSeconds(1.3f);
            this.GetSoundManager().PlaySoundEffect(poofsound, 1f);
            smokeparticle.SetActive(true);
            eyelid.gameObject.SetActive(true);
            profbody.color = new Vector4(0, 0, 0, 1);
            profarm1.color = new Vector4(0, 0, 0, 1);
            profarm2.color = new Vector4(0, 0, 0, 1);
            this.GetSoundManager().PlaySoundEffect(this.losingSoundClip, 1f);
            this.ShowWrong();
            split = _currentQuestion.answer.Split('/');
            if (int.Parse(_currentQuestion.answer) < 100)
            {
                hundred.text = "0";
                tens.text = split[0][0].ToString();
                ones.text = split[0][1].ToString();
            }
            else
            {
                hundred.text = split[0][0].ToString();
                tens.text = split[0][1].ToString();
                ones.text = split[0][2].ToString();
            }
            hundred.color = new Vector4(1, 0, 0, 1);
            tens.color = new Vector4(1, 0, 0, 1);
            ones.color = new Vector4(1, 0, 0, 1);
            this.twalpha1.ResetToBeginning();
            this.twalpha1.enabled = true;
            this.twalpha2.ResetToBeginning();
            this.twalpha2.enabled = true;
            this.twalpha3.ResetToBeginning();
            this.twalpha3.enabled = true;
            yield return new WaitForSeconds(2.5f);
            this.transition.SetActive(false);
            this.transition.SetActive(true);
            yield return new WaitForSeconds(0.3f);
            // Setting 1 shows step 1 and leaves the index at 2; RunNextQuestionAnimation then
            // resets the visuals for another try at the same fixed question.
            this.tutorialIndex = 1;
            GoToNextTutorialStep();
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
        // Does nothing unless the game status is TUTORIAL.
        if (this.GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach (GameObject tutorialObject in this.tutorialStepObjectList)
            {
                tutorialObject.SetActive(false);
            }

            // With 8 steps, index 8 is past the end: the success panel shows, the game starts and
            // a question is set up.
            if (this.tutorialIndex < this.tutorialStepObjectList.Count)
            {
                this.tutorialStepObjectList[tutorialIndex].SetActive(true);
            }
            else
            {
                Debug.Log(this.tutorialIndex.ToString() + "gg");
                this.tutorialsuccess.SetActive(true);
                this.StartGame();
                this.InitializeQuestion();
            }

            // Incremented in both branches, so tutorialIndex always names the step after the one
            // just handled.
            this.tutorialIndex++;
        }
    }
}
