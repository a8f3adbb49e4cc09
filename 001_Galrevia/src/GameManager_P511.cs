/*
 * Runs a four-way quiz: each question draws five bars from a comma-separated list, puts the
 * correct answer on a random side label and one or two distractors on other sides, and leaves the
 * side opposite the previous answer empty. InitializeQuestion sets the correct-side flags and
 * clears the chosen-side flags. MazeEscapeSwipe sets one chosen-side flag and calls SubmitAnswer.
 * The submit coroutines here compare the two flag sets, then score, record and move on. During the
 * tutorial, tutorialIndex and GoToNextTutorialStep decide which step object is visible until the
 * steps run out and StartGame is called.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using Newtonsoft.Json;

public class GameManager_P511 : GameManager_ZapZapMath
{
    /// <summary>
    /// Filled by DeserializeObjectFromJson; GetCurrentQuestion reads its questions list at the
    /// current question index when dummy data is off.
    /// </summary>
    private JsonResponse_P312 questionData;

    /// <summary>
    /// Built by GenerateDummyQuestions and read instead of questionData when useDummyData is set.
    /// </summary>
    List<ResponseQuestion_P312> dummyQuestionList;

    /// <summary>
    /// One object per tutorial step; GoToNextTutorialStep hides all of them and shows only the
    /// entry at tutorialIndex.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    /// <summary>
    /// Index of the next tutorial step to show; GoToNextTutorialStep increments it after each call,
    /// and the tutorial submit coroutine jumps it to 5 or 8.
    /// </summary>
    public int tutorialIndex;

    /// <summary>
    /// InitializeQuestion resets both roads to the centre for each question; on difficulties 1 to 3
    /// it may shift one of them by 215 sideways or 190 vertically, depending on which side is left
    /// unused.
    /// </summary>
    public GameObject horroad;

    public GameObject verroad;

    /// <summary>
    /// Heights come from the five values of question_1 at 80 units per unit; a value of zero
    /// shrinks the bar's vertical scale to a tenth.
    /// </summary>
    public UI2DSprite bar1;
    public UI2DSprite bar2;
    public UI2DSprite bar3;
    public UI2DSprite bar4;
    public UI2DSprite bar5;

    /// <summary>
    /// Sides are numbered 0 top, 1 right, 2 bottom, 3 left throughout; a side that gets no option
    /// keeps empty text.
    /// </summary>
    public UILabel toplabel;
    public UILabel botlabel;
    public UILabel leftlabel;
    public UILabel rightlabel;

    /// <summary>
    /// Marks which side holds the correct answer; exactly one is true after InitializeQuestion.
    /// </summary>
    public bool upcorrect;
    public bool downcorrect;
    public bool leftcoorect;
    public bool rightcorrect;

    /// <summary>
    /// Set by the swipe handler for the side the player chose; the submit coroutines test each
    /// against the matching correct flag.
    /// </summary>
    public bool ansup;
    public bool ansdown;
    public bool ansleft;
    public bool ansright;

    public BoxCollider2D submitcollider;

    public GameObject transition;

    public GameObject tutorialsuccess;

    public bool submit;

    public bool input;

    public bool playedtutorial;

    private Vector3 submittextup;
    private Vector3 resettextup;

    /// <summary>
    /// Side, 0 to 3, holding the correct answer in the current question.
    /// </summary>
    private int random;

    /// <summary>
    /// Side opposite the last correct answer; the next question places no label text there. OnStart
    /// begins it at 2, the bottom.
    /// </summary>
    private int prevrandom;

    public float timer;
    public float timelimit;

    /// <summary>
    /// The comma-separated parts of question_1 for the current question.
    /// </summary>
    private string[] split;

    protected override void DeserializeObjectFromJson (string jsonString)
    {
        //Deserialize the json string into the question data
        questionData = JsonConvert.DeserializeObject<JsonResponse_P312>(jsonString);
    }
    /// <summary>
    /// Needs DeserializeObjectFromJson to have filled questionData first.
    /// </summary>
    protected override ResponseData GetQuestionResponseData ()
    {
        return questionData.data;
    }
    /// <summary>
    /// The tutorial question has no question_1, so InitializeQuestion draws it with all bars at zero;
    /// only the live list supplies that field.
    /// </summary>
    protected ResponseQuestion_P312 GetCurrentQuestion ()
    {
        // A new fixed question is returned on every call, so every redraw and submit during the
        // tutorial sees the same answer text.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            return new ResponseQuestion_P312 { question = "1/2", answer = "4/9", difficulty = "1" };
        }
        else
        {
            // Both lists are indexed by the current question index, which must stay below the
            // list's count; the dummy list has five entries.
            if (!useDummyData) { return questionData.data.questions[GetCurrentQuestionIndex()]; }
            else { return dummyQuestionList[GetCurrentQuestionIndex()]; }
        }
    }
    protected override void OnStart ()
    {
        //Play the background music
        GetSoundManager ().PlayBackgroundMusic (backgroundMusicClip);
        prevrandom = 2;
    }
    protected override void SetUpGame ()
    {
        //Set up gameplay aesthetics
    }
    protected override void OnJsonDataDeserialized ()
    {
        //Do something when the Json Data is deserialized
    }
    /// <summary>
    /// The first live question is drawn as soon as the game starts.
    /// </summary>
    protected override void OnGameStarted ()
    {
        //Do something when the game is started
        InitializeQuestion();
    }
    protected override void OnGameEnded ()
    {
        //Do something when the game has ended
    }
    protected override void InitializeQuestion ()
    {
        ResponseQuestion_P312 _question = GetCurrentQuestion();
        // A missing question_1 falls back to five zeros. Only the first character of each part is
        // read, so each of the five parts must be non-empty and start with a digit; fewer parts or
        // a non-digit first character makes the parsing below throw.
        split = (_question.question_1 ?? "0,0,0,0,0").Split(char.Parse(","));
        

        // Full scale is restored first, so bars shrunk for a zero in the previous question grow
        // back before the new heights apply.
        bar1.transform.localScale = new Vector3(1,1,1);
        bar2.transform.localScale = new Vector3(1, 1, 1);
        bar3.transform.localScale = new Vector3(1, 1, 1);
        bar4.transform.localScale = new Vector3(1, 1, 1);
        bar5.transform.localScale = new Vector3(1, 1, 1);

        horroad.transform.localPosition = new Vector3(0, 0, 0);
        verroad.transform.localPosition = new Vector3(0, 0, 0);

        // A part of "35" gives 3 * 80 = 240 units, and "0" gives height 0.
        bar1.height = int.Parse(split[0][0].ToString()) * 80;
        bar2.height = int.Parse(split[1][0].ToString()) * 80;
        bar3.height = int.Parse(split[2][0].ToString()) * 80;
        bar4.height = int.Parse(split[3][0].ToString()) * 80;
        bar5.height = int.Parse(split[4][0].ToString()) * 80;


        // Both flag sets are cleared so that a choice from the last question cannot match this
        // one.
        upcorrect = false;
        rightcorrect = false;
        downcorrect = false;
        leftcoorect = false;

        ansup = false;
        ansdown = false;
        ansleft = false;
        ansright = false;

        toplabel.text = string.Empty;
        botlabel.text = string.Empty;
        leftlabel.text = string.Empty;
        rightlabel.text = string.Empty;


        if(split[0][0].ToString() == "0")
        {
            bar1.transform.localScale = new Vector3(1,0.1f,1);
        }

        if(split[1][0].ToString() == "0")
        {
            bar2.transform.localScale = new Vector3(1,0.1f,1);
        }

        if(split[2][0].ToString() == "0")
        {
            bar3.transform.localScale = new Vector3(1,0.1f,1);
        }

        if(split[3][0].ToString() == "0")
        {
            bar4.transform.localScale = new Vector3(1,0.1f,1);
        }

        if(split[4][0].ToString() == "0")
        {
            bar5.transform.localScale = new Vector3(1,0.1f,1);
        }

        // Random.Range with int bounds excludes the upper bound, so sides run 0 to 3. The do-while
        // always rolls at least once, so this first roll is replaced, and it keeps rolling until
        // the side differs from prevrandom.
        random = Random.Range(0,4);

        do
        {
            random = Random.Range(0,4);
        }while(random == prevrandom);


        // The chosen side gets the correct flag and the answer text; the other three flags stay
        // false.
        if(random == 0)
        {
            upcorrect = true;
            toplabel.text = _question.answer;
        }
        if(random == 1)
        {
            rightcorrect = true;
            rightlabel.text = _question.answer;
        }
        if(random == 2)
        {
            downcorrect = true;
            botlabel.text = _question.answer;
        }
        if(random == 3)
        {
            leftcoorect = true;
            leftlabel.text = _question.answer;
        }

        // Difficulties "1", "2" and "3" show one distractor; any other value shows two.
        if(GetPlayerCurrentDifficulty() == "1" || GetPlayerCurrentDifficulty() == "2" || GetPlayerCurrentDifficulty() == "3")
        {
            int random2 = Random.Range(0,4);


            // The distractor must avoid both the answer side and prevrandom, so three distinct
            // sides are taken and exactly one side stays unused.
            do
            {
                random2 = Random.Range(0,4);
            }while(random2 == prevrandom || random == random2);


        Debug.Log(random2);

            if(random2 == 0)
            {
                toplabel.text = _question.answer_option_1;
            }
            if(random2 == 1)
            {
                rightlabel.text = _question.answer_option_1;
            }
            if(random2 ==2 )
            {
                botlabel.text = _question.answer_option_1;
            }
            if(random2 ==3 )
            {
                leftlabel.text = _question.answer_option_1;
            }

            // Exactly one of these four blocks runs, keyed by the unused side. Left unused moves
            // horroad to x = 215, top unused moves verroad to y = -190, right unused moves horroad
            // to x = -215, and bottom unused moves verroad to y = 190. Example: answer top (0),
            // prevrandom bottom (2) and distractor right (1) leave left free, so the first block
            // applies.
            if(random2 == 0 || random2 == 1 || random2 == 2)
            {
                if(prevrandom == 0 || prevrandom == 1 || prevrandom == 2)
                {
                    if(random == 0 || random == 1 || random == 2)
                    {
                    horroad.transform.localPosition = new Vector3(215, 0 ,0);
                    }
                }
            }

            if(random2 == 3 || random2 == 1 || random2 == 2)
            {
                if(prevrandom == 3 || prevrandom == 1 || prevrandom == 2)
                {
                    if(random == 3 || random == 1 || random == 2)
                    {
                    verroad.transform.localPosition = new Vector3(0, -190 ,0);
                    }
                }
            }

            if(random2 == 2 || random2 == 3 || random2 == 0)
            {
                if(prevrandom == 2 || prevrandom == 3 || prevrandom == 0)
                {
                    if(random == 2 || random == 3 || random == 0)
                    {
                    horroad.transform.localPosition = new Vector3(-215, 0 ,0);
                    }
                }
            }

            if(random2 == 0 || random2 == 1 || random2 == 3)
            {
                if(prevrandom == 0 || prevrandom == 1 || prevrandom == 3)
                {
                    if(random == 0 || random == 1 || random == 3)
                    {
                    verroad.transform.localPosition = new Vector3(0, 190 ,0);
                    }
                }
            }
        }
        else
        {
            // The second distractor must avoid the answer, the first distractor and prevrandom, so
            // all four sides are taken: three labels get text, the prevrandom side stays empty,
            // and neither road moves from the centre.
            int random2 = Random.Range(0,4);
            do
            {
                random2 = Random.Range(0,4);
            }while(random2 == prevrandom || random == random2);

            int random3 = Random.Range(0, 4);

            do
            {
                random3 = Random.Range(0, 4);

            } while (random3 == prevrandom || random3 == random2 || random3 == random);

            Debug.Log(random3);
            Debug.Log(random2);


            if(random2 == 0)
            {
                toplabel.text = _question.answer_option_1;
            }
            if(random2 == 1)
            {
                rightlabel.text = _question.answer_option_1;
            }
            if(random2 ==2 )
            {
                botlabel.text = _question.answer_option_1;
            }
            if(random2 ==3 )
            {
                leftlabel.text = _question.answer_option_1;
            }


            if (random3 == 0)
            {
                toplabel.text = _question.answer_option_2;
            }
            if (random3 == 1)
            {
                rightlabel.text = _question.answer_option_2;
            }
            if (random3 == 2)
            {
                botlabel.text = _question.answer_option_2;
            }
            if (random3 == 3)
            {
                leftlabel.text = _question.answer_option_2;
            }


        }

        // Stores the side opposite this answer, pairing top 0 with bottom 2 and right 1 with left
        // 3, so the next question leaves it empty. Example: an answer on the right (1) sets
        // prevrandom to 3.
        if(random == 0)
            prevrandom = 2;
        if(random == 1)
            prevrandom = 3;
        if(random == 2)
            prevrandom = 0;
        if(random == 3)
            prevrandom = 1;


        // This coroutine only waits one frame.
        StartCoroutine(RunAnimationOfInitializingQuestion());
    }
    /// <summary>
    /// The fixed tutorial question is drawn first; then step 0 is shown, and tutorialIndex moves to
    /// 1 when the status is TUTORIAL.
    /// </summary>
    protected override void ProceedToGameTutorial ()
    {
        InitializeQuestion();

        tutorialIndex = 0;
        GoToNextTutorialStep (); //This method would be the controller of the gameplay tutorial flow
    }
    protected override void ProceedToPlayingGame ()
    {
        StartGame();
    }





    protected override void OnAnswerSubmitted ()
    {
        //Do something when the user has chosen an answer
    }
    protected override void RunSubmittingAnswer ()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }
    protected override void RunSubmittingAnswerForTutorial ()
    {
        StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
    }
    /// <summary>
    /// The next question is redrawn at once through InitializeQuestion.
    /// </summary>
    protected override void RunNextQuestionAnimation ()
    {
            InitializeQuestion();
    }
    protected override void GenerateDummyQuestions ()
    {
        // Five entries with difficulties 1 to 5. None sets question_1, so InitializeQuestion draws
        // every bar at zero for them.
        dummyQuestionList = new List<ResponseQuestion_P312>();
        
        ResponseQuestion_P312 dummyQuestion_P512_1 = new ResponseQuestion_P312 ();
            dummyQuestion_P512_1.id = "1";
            dummyQuestion_P512_1.question = "1/2";
            dummyQuestion_P512_1.answer = "20/4";
            dummyQuestion_P512_1.difficulty = "1";
        dummyQuestionList.Add (dummyQuestion_P512_1);
            
        ResponseQuestion_P312 dummyQuestion_P512_2 = new ResponseQuestion_P312 ();
            dummyQuestion_P512_2.id = "2";
            dummyQuestion_P512_2.question = "4/8";
            dummyQuestion_P512_2.answer = "2/4";
            dummyQuestion_P512_2.difficulty = "2";
        dummyQuestionList.Add (dummyQuestion_P512_2);
            
        ResponseQuestion_P312 dummyQuestion_P512_3 = new ResponseQuestion_P312 ();
            dummyQuestion_P512_3.id = "3";
            dummyQuestion_P512_3.question = "3/6";
            dummyQuestion_P512_3.answer = "1/2";
            dummyQuestion_P512_3.difficulty = "3";
        dummyQuestionList.Add (dummyQuestion_P512_3);
            
        ResponseQuestion_P312 dummyQuestion_P512_4 = new ResponseQuestion_P312 ();
            dummyQuestion_P512_4.id = "4";
            dummyQuestion_P512_4.question = "3/4";
            dummyQuestion_P512_4.answer = "6/8";
            dummyQuestion_P512_4.difficulty = "4";
        dummyQuestionList.Add (dummyQuestion_P512_4);
            
        ResponseQuestion_P312 dummyQuestion_P512_5 = new ResponseQuestion_P312 ();
            dummyQuestion_P512_5.id = "5";
            dummyQuestion_P512_5.question = "1/2";
            dummyQuestion_P512_5.answer = "2/4";
            dummyQuestion_P512_5.difficulty = "5";
        dummyQuestionList.Add (dummyQuestion_P512_5);
    }

    void Update()
    {
        // Any left click hides the tutorial success panel if it is showing.
        if (Input.GetMouseButtonDown(0))
        {
            if (tutorialsuccess.activeInHierarchy)
            {
                tutorialsuccess.SetActive(false);
            }
        }

        // A click advances the tutorial only while tutorialIndex is 0, which happens after a wrong
        // tutorial answer resets it.
        if (Input.GetMouseButtonDown(0) && GetCurrentGameStatus() == GameStatus.TUTORIAL && tutorialIndex == 0)
        {
            GoToNextTutorialStep();
        }
    }
    IEnumerator RunAnimationOfInitializingQuestion ()
    {
        yield return null;
    }
    IEnumerator RunAnimationOfSubmittingAnswer ()
    {
        // The answer is correct only when the chosen-side flag matches the single correct side; if
        // another side or no side was chosen, it counts as wrong.
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();
        ResponseQuestion_P312 _currentQuestion = GetCurrentQuestion();

        if(upcorrect == true && ansup == true)
        {
            isAnswerCorrect = true;
        }

        if(downcorrect == true && ansdown == true)
        {
            isAnswerCorrect = true;
        }


        if(leftcoorect == true && ansleft == true)
        {
            isAnswerCorrect = true;
        }

        if(rightcorrect == true && ansright == true)
        {
            isAnswerCorrect = true;
        }



        if (isAnswerCorrect)
        {
            //Do something to show that the user correctly answered the question
            GetSoundManager ().PlaySoundEffect (winningSoundClip);

            IncreaseUserCorrectCount ();
            // The score is 1000 per correct answer, so a third correct answer sets "3000".
            SetUserScore ((GetUserCorrectCount () * 1000).ToString ());
            ShowCorrect ();
            // The progress bar, answer record and next question follow only after a 2.5 second
            // pause.
            yield return new WaitForSeconds (2.5f);
                
            UpdateCurrentQuestionInProgressBar (true, string.Empty, string.Empty);

            // A correct answer is recorded with "1", the question id and the expected answer text;
            // the wrong branch records "0" and the id without an answer.
            userAnswer.correct = "1";
            userAnswer.question_id = _currentQuestion.id;
            userAnswer.answer = _currentQuestion.answer;
            
            AddUserAnswerIntoList (userAnswer);

            // Turning the transition object off and then on re-enables it even if it was already
            // active.
            transition.SetActive(false);
            transition.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            NextQuestion ();
        }
        else
        {
            //Do something to show that the user incorrectly answered the question
            GetSoundManager ().PlaySoundEffect (losingSoundClip);

            ShowWrong ();
            yield return new WaitForSeconds (3f);
                
            UpdateCurrentQuestionInProgressBar (false, string.Empty, string.Empty);

            userAnswer.correct = "0";
            userAnswer.question_id = _currentQuestion.id;
            
            AddUserAnswerIntoList (userAnswer);

            transition.SetActive(false);
            transition.SetActive(true);

            yield return new WaitForSeconds(0.5f);

            NextQuestion ();
        }
    }
    /// <summary>
    /// Unlike the scored path, this one does not increase the correct count or record an answer.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial ()
    {
        // The answer is correct when the chosen side is the one holding the right answer.
        bool isAnswerCorrect = (upcorrect && ansup) || (downcorrect && ansdown) || (leftcoorect && ansleft) || (rightcorrect && ansright);
        yield return null;
        if (isAnswerCorrect)
        {
            //Do something to show that the user correctly answered the question

            GetSoundManager ().PlaySoundEffect (winningSoundClip);

            // The score shows the unchanged correct count times 1000, because the tutorial does
            // not increase that count.
            SetUserScore ((GetUserCorrectCount () * 1000).ToString ());
            ShowCorrect ();
            yield return new WaitForSeconds (2.5f);

            transition.SetActive(false);
            transition.SetActive(true);

            yield return new WaitForSeconds(0.3f);

            // After NextQuestion, step 8 is shown if the step list has more than eight entries.
            // Otherwise GoToNextTutorialStep calls StartGame and draws a question.
            NextQuestion();

            tutorialIndex = 8;
            
            tutorialsuccess.SetActive(true);

            GoToNextTutorialStep ();
        }
        else
        {
            GetSoundManager ().PlaySoundEffect (losingSoundClip);

            ShowWrong ();
            yield return new WaitForSeconds (3f);

            transition.SetActive(false);
            transition.SetActive(true);

            yield return new WaitForSeconds(0.2f);
            
            // A wrong answer shows step 5. The increment inside GoToNextTutorialStep is then
            // overwritten with 0, so the next click in Update shows step 0 again, and the same
            // fixed question is redrawn.
            tutorialIndex = 5;
            GoToNextTutorialStep ();
            tutorialIndex = 0;
            playedtutorial = true;
            
            RunNextQuestionAnimation();
        }
    }
    IEnumerator RunAnimationOfShowingNextQuestion ()
    {
        yield return null;
    }
    public void GoToNextTutorialStep ()
    {
        // Outside the tutorial, nothing happens and tutorialIndex is not advanced.
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach (GameObject obj in tutorialStepObjectList)
            {
                obj.SetActive (false);
            }
            // An index past the end of the list ends the tutorial: the success panel is shown,
            // StartGame runs, a question is drawn, and tutorialIndex still increments afterwards.
            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList [tutorialIndex].SetActive (true);
            }
            else
            {
                Debug.Log(tutorialIndex.ToString() + "gg");

                tutorialsuccess.SetActive(true);

                StartGame();
                InitializeQuestion();
            }
            tutorialIndex ++;
        }
    }
    // Dynamically go to a new tutorial step based on the value of tutorialIndex
    // This method is called every time after the current tutorial step has finished playing

    #region -> HELPER CLASSES
    [System.Serializable] public class JsonResponse_P312 : JsonResponse
    {
        public ResponseData_P312 data { get; set; }
    }
    [System.Serializable] public class ResponseData_P312 : ResponseData
    {
        public List<ResponseQuestion_P312> questions { get; set; }
    }
    [System.Serializable] public class ResponseQuestion_P312 : ResponseQuestion
    {
        /// <summary>
        /// question_1 holds the comma-separated bar values read by InitializeQuestion;
        /// answer_option_1 and answer_option_2 fill the distractor labels.
        /// </summary>
        public string question_1, question_2;
        public string answer_option_1, answer_option_2;
    }
    #endregion
}
