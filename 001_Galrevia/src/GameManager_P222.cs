/*
 * Runs a rounding round. Each question is a decimal string such as 215.3201, split into seven
 * digit labels, and the player's difficulty picks the place to round to; that place sets the
 * instruction text, the arrow over the deciding digit and the two ruler ends. The player turns
 * digits with increase and decrease. Submitting joins the labels and compares them as text with
 * the answer, then a coroutine plays the zap, records the result and moves on. InitializeQuestion
 * restores colours, colliders and the lever, and the tutorial walks its step objects through
 * tutorialIndex.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using System.Globalization;

public class GameManager_P222 : GameManager_ZapZapMath
{
    /// <summary>
    /// Set by DeserializeObjectFromJson, and GetCurrentQuestion indexes its question list when
    /// dummy data is off.
    /// </summary>
    private JsonResponse_P222 questionData;
    /// <summary>
    /// Filled with five entries by GenerateDummyQuestions and read when useDummyData is set, so in
    /// that mode the current question index must stay below five.
    /// </summary>
    private List<ResponseQuestion_P222> dummyQuestionList;
    /// <summary>
    /// Index of the next tutorial step to show: GoToNextTutorialStep shows that entry and then
    /// increments it, and Update advances the tutorial on a click only while it is 0.
    /// </summary>
    private int tutorialIndex;
	/// <summary>
	/// Step objects are shown one at a time, and an index at or past Count ends the tutorial
	/// instead of showing a step.
	/// </summary>
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    public AudioClip zapsound;
    public AudioClip switchsound;
    public AudioClip clicksound;
    public GameObject arrow;
    public GameObject lever;
    public Animator frankenwifeanim;
    public UI2DSprite frankenwifebody;
    public UI2DSprite frankenwiferightarm;
    public UI2DSprite frankenwifeleftarm;
    public UI2DSprite frankenwifeeyelit;
    /// <summary>
    /// Each digit label holds one character. Submission joins them in place-value order around a
    /// '.', so their text is both the display and the player's answer.
    /// </summary>
    public UILabel ones;
    public UILabel tens;
    public UILabel hundred;
    public UILabel tenths;
    public UILabel hundredths;
    public UILabel thousandths;
    public UILabel tenthousandths;
    public UILabel question;
    public UILabel rulerL;
    public UILabel rulerR;
    public UILabel roundtext;
    /// <summary>
    /// Both submit colliders are turned off while a submission coroutine runs and turned back on by
    /// InitializeQuestion, which blocks a second submit for the same question.
    /// </summary>
    public BoxCollider2D submitcollider;
    public BoxCollider2D submit1collider;
    public GameObject transition;
    public GameObject tutorialsuccess;
    public bool submit;
    public bool input;
	public bool playedtutorial;
    private Vector3 submittextup;
    private Vector3 resettextup;
    public float timer;
    public float timelimit;

    /// <summary>
    /// Json.NET fills the nested P222 types by matching their member names to the keys in
    /// jsonString.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P222>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Outside the tutorial, the question comes from server data or the dummy list at the current
    /// index. During the tutorial, a fresh question is built on every call, so changes to it are
    /// not kept.
    /// </summary>
    protected ResponseQuestion_P222 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
        {
            if (!useDummyData)
            {
                return questionData.data.questions[GetCurrentQuestionIndex()];
            }
            else // Use the dummy question
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        else // Use the dummy question for the tutorial
        {
            // Every tutorial question is 215.3201 and only the answer follows the difficulty: 1
            // rounds to tens giving 220.0000, and 3 rounds to tenths giving 215.3000. A difficulty
            // outside 1 to 5 matches no branch and leaves question and answer null.
            ResponseQuestion_P222 q = new ResponseQuestion_P222();
            if (GetPlayerCurrentDifficulty() == "1") {
                q.question = "215.3201";
                q.answer = "220.0000";
                q.difficulty = "1";
            } 
            if (GetPlayerCurrentDifficulty() == "2") {
                q.question = "215.3201";
                q.answer = "200.0000";
                q.difficulty = "1";
            } 
            if (GetPlayerCurrentDifficulty() == "3") {
                q.question = "215.3201";
                q.answer = "215.3000";
                q.difficulty = "1";
            }
            if (GetPlayerCurrentDifficulty() == "4") {
                q.question = "215.3201";
                q.answer = "215.3200";
                q.difficulty = "1";
            }
            if (GetPlayerCurrentDifficulty() == "5") {
                q.question = "215.3201";
                q.answer = "215.3200";
                q.difficulty = "1";
            }
            return q;
        }
    }

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }
		
	protected override void SetUpGame() 
	{
        
	}

    protected override void OnJsonDataDeserialized()
    {
        
    }

    protected override void OnGameStarted()
    {
        // Game start only sets up the first question; StartGame is called from
        // ProceedToPlayingGame or at the end of the tutorial.
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {

    }

    /// <summary>
    /// Holds the latest split of a question or answer, and is reused by InitializeQuestion and both
    /// wrong-answer branches.
    /// </summary>
    private string[] split;
    protected override void InitializeQuestion()
    {
        // Get the current question instance
        ResponseQuestion_P222 currentQuestion = GetCurrentQuestion();
        // Re-enabling the colliders and restoring the lever's scale undoes what a submission set,
        // so this must run before a new question can be answered.
        submitcollider.enabled = true;
        submit1collider.enabled = true;
        lever.transform.localScale = new Vector3(1,1,1);

        StartCoroutine(RunAnimationOfInitializingQuestion());

        // Splitting 215.3201 on '.' or ' ' gives 215 and 3201. The indexing below needs at least
        // three characters before the point and four after, or it throws, and only those first
        // three and four are shown.
        split = currentQuestion.question.Split('.', ' ');
        hundred.text = ""+split[0][0];
        tens.text = ""+split[0][1];
        ones.text = ""+split[0][2];
        tenths.text = ""+split[1][0];
        hundredths.text = ""+split[1][1];
        thousandths.text = ""+split[1][2];
        tenthousandths.text = ""+split[1][3];

        question.text = currentQuestion.question; 

        // Each branch follows one pattern: the arrow goes over the digit just right of the
        // rounding place, and the ruler spans from the answer to one unit of that place away. For
        // 215.3201 to tens, the arrow sits over the ones digit 5, and the answer 220 is above, so
        // the ruler reads 210 to 220.
        if (GetPlayerCurrentDifficulty() == "1") {
            roundtext.text =  GameSetting.GetLocalizedString("Round to nearest Tens"); 
            movearrow(int.Parse(ones.text));
            // A positive question minus answer means the number was rounded down, so the answer is
            // the left end and one step up is the right end. A zero or negative difference makes
            // the answer the right end instead.
            if (float.Parse(currentQuestion.question, CultureInfo.InvariantCulture) - float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) > 0) {
                rulerL.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerR.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) + 10.0f).ToString();
            } else {
                rulerR.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerL.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) - 10.0f).ToString();
            }
        } 
        if (GetPlayerCurrentDifficulty() == "2") {
            // For 215.3201 rounded to hundreds, the tens digit 1 puts the arrow at x = -100, and
            // the answer 200 is below, so the ruler reads 200 to 300.
            movearrow(int.Parse(tens.text));
            roundtext.text =  GameSetting.GetLocalizedString("Round to nearest Hundreds"); 
            if (float.Parse(currentQuestion.question, CultureInfo.InvariantCulture) - float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) > 0) {
                rulerL.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerR.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) + 100.0f).ToString();
            } else {
                rulerR.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerL.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) - 100.0f).ToString();
            }
        }
        if (GetPlayerCurrentDifficulty() == "3") {
            // Rounding to tenths reads the hundredths digit. For 215.3201 that digit is 2 and the
            // answer 215.3 is below, giving a ruler from 215.3 to about 215.4, since the
            // single-precision sum may not be exact.
            movearrow(int.Parse(hundredths.text));
            roundtext.text =  GameSetting.GetLocalizedString("Round to nearest Tenths"); 
            if (float.Parse(currentQuestion.question, CultureInfo.InvariantCulture) - float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) > 0) {
                rulerL.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerR.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) + 0.1f).ToString();
            } else {
                rulerR.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerL.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) - 0.1f).ToString();
            }
        }
        if (GetPlayerCurrentDifficulty() == "4") {
            movearrow(int.Parse(thousandths.text));
            roundtext.text =  GameSetting.GetLocalizedString("Round to nearest Hundredths"); 
            if (float.Parse(currentQuestion.question, CultureInfo.InvariantCulture) - float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) > 0) {
                rulerL.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerR.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) + 0.01f).ToString();
            } else {
                rulerR.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerL.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) - 0.01f).ToString();
            }
        }
        // Difficulty 5 reads the last digit. With 215.3201 that digit is 1, so the arrow moves to
        // x = -100, and the answer 215.3200 becomes the left ruler end.
        if (GetPlayerCurrentDifficulty() == "5") {
            movearrow(int.Parse(tenthousandths.text));
            roundtext.text =  GameSetting.GetLocalizedString("Round to nearest Thousandths"); 
            if (float.Parse(currentQuestion.question, CultureInfo.InvariantCulture) - float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) > 0) {
                rulerL.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerR.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) + 0.001f).ToString();
            } else {
                rulerR.text = float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture).ToString();
                rulerL.text = (float.Parse(currentQuestion.answer, CultureInfo.InvariantCulture) - 0.001f).ToString();
            }
        }
        // These resets undo the blacked-out figure and red digits that a wrong answer leaves
        // behind, so each new question starts with white sprites, the green eye and black digits.
        frankenwifeanim.Play("FrankenWifeDefault");
        frankenwifebody.color = new Vector4(1f,1f,1f,1f);
        frankenwifeleftarm.color = new Vector4(1f,1f,1f,1f);
        frankenwiferightarm.color = new Vector4(1f,1f,1f,1f);
        frankenwifeeyelit.color = new Vector4(0.6f,0.788f,0.16f,1f);
        tenthousandths.color = new Vector4(0f,0f,0f,1f);
        thousandths.color = new Vector4(0f,0f,0f,1f);
        hundredths.color = new Vector4(0f,0f,0f,1f);
        tenths.color = new Vector4(0f,0f,0f,1f);
        hundred.color = new Vector4(0f,0f,0f,1f);
        tens.color = new Vector4(0f,0f,0f,1f);
        ones.color = new Vector4(0f,0f,0f,1f);
    }

    /// <summary>
    /// The question is set up before step 0 is shown, and GoToNextTutorialStep then leaves
    /// tutorialIndex at 1.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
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
        // Moving on only reloads the digits, ruler and colours; no separate animation coroutine
        // runs here.
        InitializeQuestion();
    }

    protected override void GenerateDummyQuestions()
    {
        // These five fixed questions are used when useDummyData is set. InitializeQuestion still
        // takes the rounding place from the player's difficulty, not from each entry's difficulty
        // field.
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

    /// <summary>
    /// This is the JSON shape the game expects: a data object whose questions list holds
    /// ResponseQuestion_P222 entries, which GetCurrentQuestion reads by index.
    /// </summary>
    public class JsonResponse_P222 : JsonResponse
    {
        public ResponseData_P222 data { get; set; }
    }

    public class ResponseData_P222 : ResponseData
    {
        public List<ResponseQuestion_P222> questions { get; set; }
    }

    public class ResponseQuestion_P222 : ResponseQuestion
    {
        public string question_param_1;
        public string question_param_2;
    }

    void Update()
    {
    
        // Both checks run on the same click, so one click can hide the success panel and also
        // advance a tutorial whose index is 0.
        if (Input.GetMouseButtonDown(0) && tutorialsuccess.activeInHierarchy)
        {
            tutorialsuccess.SetActive(false);
        }
        // The wrong-answer tutorial path sets the index back to 0, so the next click shows step 0
        // again and moves the index to 1.
        if (Input.GetMouseButtonDown(0) && GetCurrentGameStatus() == GameStatus.TUTORIAL && tutorialIndex == 0)
        {
            GoToNextTutorialStep();
        }
    }

    /// <summary>
    /// Places the arrow over digit value num: 1 to 9 sit at x from -100 to 100 in steps of about
    /// 25, at a fixed height, so 5 sits at x = 0. A 0 or any other value matches no branch and
    /// leaves the arrow where it was.
    /// </summary>
    public void movearrow(int num)
    {
        if (num == 1) {
            arrow.transform.localPosition = new Vector3(-100f,35.8f,0f);
        } 
        if (num == 2) {
            arrow.transform.localPosition = new Vector3(-74.5f,35.8f,0f);
        }
        if (num == 3) {
            arrow.transform.localPosition = new Vector3(-50f,35.8f,0f);
        }
        if (num == 4) {
            arrow.transform.localPosition = new Vector3(-25f,35.8f,0f);
        }
        if (num == 5) {
            arrow.transform.localPosition = new Vector3(0f,35.8f,0f);
        }
        if (num == 6) {
            arrow.transform.localPosition = new Vector3(25f,35.8f,0f);
        }
        if (num == 7) {
            arrow.transform.localPosition = new Vector3(50f,35.8f,0f);
        }
        if (num == 8) {
            arrow.transform.localPosition = new Vector3(75f,35.8f,0f);
        }
        if (num == 9) {
            arrow.transform.localPosition = new Vector3(100f,35.8f,0f);
        }
    }

    /// <summary>
    /// Steps a digit up with wrap-around, so 9 becomes 10 and then 0. The label must hold an
    /// integer or int.Parse throws.
    /// </summary>
    public void increase(UILabel label){
        GetSoundManager().PlaySoundEffect(clicksound, 1.0f);
        label.text = (int.Parse(label.text) + 1).ToString();
        if (int.Parse(label.text) >= 10)
        {
            label.text = "0";
        }
    }

    /// <summary>
    /// Steps a digit down the same way, so 0 becomes -1 and then 9, which keeps each label a single
    /// digit from 0 to 9.
    /// </summary>
    public void decrease(UILabel label){
        GetSoundManager().PlaySoundEffect(clicksound, 1.0f);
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
            {
                left++;
            }
            while (numbers[right] > pivot)
            {
                right--;
            }
            if (left < right)
            {
                if (numbers[right] == numbers[left]) return right;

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
        yield return null;
        
    }

    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        // Initialize variable
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();

        //Initialize current question
        ResponseQuestion_P222 _currentQuestion = GetCurrentQuestion();
        GetSoundManager().PlaySoundEffect(switchsound, 1.0f);
        // Builds the same fixed form as the stored answer, so 2,2,0 and 0,0,0,0 give 220.0000. The
        // check is a plain string compare, so an answer stored as 220 would never match.
        string tempstr = hundred.text + tens.text + ones.text + "." + tenths.text + hundredths.text + thousandths.text + tenthousandths.text;
        submitcollider.enabled = false;
        submit1collider.enabled = false;
        // Flipping y shows the lever as thrown, and this state lasts, like the disabled colliders,
        // until InitializeQuestion restores it.
        lever.transform.localScale = new Vector3(1,-1,1);
        // Check if answer is correct
        if (tempstr == _currentQuestion.answer)
        {
            isAnswerCorrect = true;
        }
        // Check if the player answer is correct
        if (isAnswerCorrect)
        {   
            GetSoundManager().PlaySoundEffect(zapsound, 1.0f);
            IncreaseUserCorrectCount();
            // The score is the running correct count times 1000, so a third correct answer sets
            // 3000.
            SetUserScore((GetUserCorrectCount()*1000).ToString());

            // The correct path waits 0.2 s before the zap, 0.933 s during it, 2.5 s on the result
            // and 0.5 s on the transition, about 4.1 s in all before NextQuestion.
            yield return new WaitForSeconds(0.2f);
            frankenwifeanim.Play("FrankenWifeZap");

            yield return new WaitForSeconds(0.933f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            frankenwifeanim.Play("FrankenWifeAwaken");
            ShowCorrect();
            
            yield return new WaitForSeconds(2.5f);

            // The result is recorded after the display wait, so the answer list and progress bar
            // are updated just before the next question loads.
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
            
            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            // Only correctness and the question id are reported; the typed digits are not sent.
            userAnswer.answer = string.Empty;
            AddUserAnswerIntoList(userAnswer);

            // Turning the transition off and then on re-activates it even when it was already
            // active, so it plays again for each question.
            transition.SetActive(false);
            transition.SetActive(true);

            yield return new WaitForSeconds(0.5f);
            NextQuestion();
        }
        // Run code when user answer is wrong
        
        else
        {
            GetSoundManager().PlaySoundEffect(zapsound, 1.0f);
            frankenwifeanim.Play("FrankenWifeZap");
            // The wrong path waits 0.933 s, 2.5 s and 0.5 s, about 3.9 s in all, then records 0
            // and advances the same way as the correct path.
            yield return new WaitForSeconds(0.933f);
            frankenwifeanim.Play("FrankenWifeDefault");
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            frankenwifebody.color = new Vector4(0f,0f,0f,1f);
            frankenwifeleftarm.color = new Vector4(0f,0f,0f,1f);
            frankenwiferightarm.color = new Vector4(0f,0f,0f,1f);
            frankenwifeeyelit.color = new Vector4(0f,0f,0f,1f);
            // The player's digits were already captured in tempstr, so the labels can now show the
            // correct answer in red; InitializeQuestion turns them black again.
            split = _currentQuestion.answer.Split('.', ' ');
            hundred.text = ""+split[0][0];
            tens.text = ""+split[0][1];
            ones.text = ""+split[0][2];
            tenths.text = ""+split[1][0];
            hundredths.text = ""+split[1][1];
            thousandths.text = ""+split[1][2];
            tenthousandths.text = ""+split[1][3];
            tenthousandths.color = new Vector4(1f,0f,0f,1f);
            thousandths.color = new Vector4(1f,0f,0f,1f);
            hundredths.color = new Vector4(1f,0f,0f,1f);
            tenths.color = new Vector4(1f,0f,0f,1f);
            hundred.color = new Vector4(1f,0f,0f,1f);
            tens.color = new Vector4(1f,0f,0f,1f);
            ones.color = new Vector4(1f,0f,0f,1f);
            
            ShowWrong();
            yield return new WaitForSeconds(2.5f);

            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);

            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = string.Empty;
            AddUserAnswerIntoList(userAnswer);

            transition.SetActive(false);
            transition.SetActive(true);

            yield return new WaitForSeconds(0.5f);
            NextQuestion();
        }
    }

    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        // Initialize variable
        bool isAnswerCorrect = false;
        // Waits one frame, then runs the same digit comparison as the main game.
        yield return null;
        //Initialize current question
        ResponseQuestion_P222 _currentQuestion = GetCurrentQuestion();
        GetSoundManager().PlaySoundEffect(switchsound, 1.0f);
        string tempstr = hundred.text + tens.text + ones.text + "." + tenths.text + hundredths.text + thousandths.text + tenthousandths.text;
        submitcollider.enabled = false;
        submit1collider.enabled = false;
        lever.transform.localScale = new Vector3(1,-1,1);
        // Check if answer is correct
        if (tempstr == _currentQuestion.answer)
        {
            isAnswerCorrect = true;
        }
        // Check if the player answer is correct
        if (isAnswerCorrect)
        {
            GetSoundManager().PlaySoundEffect(zapsound, 1.0f);
            // The tutorial still counts a correct answer towards the score but, unlike the main
            // flow, adds nothing to the answer list or progress bar.
            IncreaseUserCorrectCount();
            SetUserScore((GetUserCorrectCount()*1000).ToString());

            yield return new WaitForSeconds(0.2f);
            frankenwifeanim.Play("FrankenWifeZap");

            yield return new WaitForSeconds(0.933f);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            frankenwifeanim.Play("FrankenWifeAwaken");
            ShowCorrect();
            
            yield return new WaitForSeconds(2.5f);
            transition.SetActive(false);
            transition.SetActive(true);

            yield return new WaitForSeconds(0.5f);
            NextQuestion();
            // Setting the index to 8 makes GoToNextTutorialStep, if the status is still tutorial,
            // show step 8 when the list has more than eight objects. Otherwise it ends the
            // tutorial and starts the game.
            tutorialIndex = 8;
            tutorialsuccess.SetActive(true);
            GoToNextTutorialStep();
        }
        // Run code when user answer is wrong
        else
        {
            GetSoundManager().PlaySoundEffect(zapsound, 1.0f);
            frankenwifeanim.Play("FrankenWifeZap");
            yield return new WaitForSeconds(0.933f);
            frankenwifeanim.Play("FrankenWifeDefault");
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            frankenwifebody.color = new Vector4(0f,0f,0f,1f);
            frankenwifeleftarm.color = new Vector4(0f,0f,0f,1f);
            frankenwiferightarm.color = new Vector4(0f,0f,0f,1f);
            frankenwifeeyelit.color = new Vector4(0f,0f,0f,1f);
            split = _currentQuestion.answer.Split('.', ' ');
            hundred.text = ""+split[0][0];
            tens.text = ""+split[0][1];
            ones.text = ""+split[0][2];
            tenths.text = ""+split[1][0];
            hundredths.text = ""+split[1][1];
            thousandths.text = ""+split[1][2];
            tenthousandths.text = ""+split[1][3];
            tenthousandths.color = new Vector4(1f,0f,0f,1f);
            thousandths.color = new Vector4(1f,0f,0f,1f);
            hundredths.color = new Vector4(1f,0f,0f,1f);
            tenths.color = new Vector4(1f,0f,0f,1f);
            hundred.color = new Vector4(1f,0f,0f,1f);
            tens.color = new Vector4(1f,0f,0f,1f);
            ones.color = new Vector4(1f,0f,0f,1f);
            ShowWrong();
            
            yield return new WaitForSeconds(2.5f);
            transition.SetActive(false);
            transition.SetActive(true);

            yield return new WaitForSeconds(0.5f);
            // The step at the current index is shown before the index is reset to 0, so the next
            // click in Update brings back step 0. RunNextQuestionAnimation then reloads the
            // built-in question with fresh digits and colours.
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
    /// Hides every step object, then either shows the one at tutorialIndex or, once the index
    /// reaches Count, shows the success panel, starts the game and loads a question. The index is
    /// incremented either way, and nothing happens outside the tutorial status.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach (GameObject objectInstance in tutorialStepObjectList)
            {
                objectInstance.SetActive(false);
            }

            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[tutorialIndex].SetActive(true);
            }
            else
            {
                Debug.Log(tutorialIndex.ToString()+"gg");
                tutorialsuccess.SetActive(true);
                StartGame();
                InitializeQuestion();
            }
            tutorialIndex++;
        }
    }
}
