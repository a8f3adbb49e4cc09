/*
 * Runs a division round in which passengers are split evenly across train carriages. Question data
 * is parsed from JSON, either as one flat list or as buckets per difficulty in adaptive mode. Each
 * question's dividend and divisor are turned into a grid of passengers, and blanks are cut into
 * that grid according to difficulty. Anim_Start plays the bus and the trains in, then unlocks
 * input. The player moves passengers into carriages through the static helpers, and Anim_Submit
 * and Question_Submit check and record the answer. Input is locked by bool_Submitting, and other
 * scripts reach the shared state through the static instance, selectedCarriage and the static
 * tween list.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager_P208_AL_New : GameManager_ZapZapMath
{
    //Json Classes
    JsonResponse_P208 questionData;
    /// <summary>
    /// Filled only by GenerateDummyQuestions and read by GetCurrentQuestion in tutorial or
    /// dummy-data play.
    /// </summary>
    List<ResponseQuestion_P208> dummyQuestionList;

    //Question Variables
    string question;
    /// <summary>
    /// The quotient as text, compared as a string against each carriage's label text when the
    /// answer is submitted.
    /// </summary>
    string answer;
    /// <summary>
    /// Holds "1" to "5" as text; it picks the grid shape, the blank pattern and the delay before
    /// the tutorial hand appears.
    /// </summary>
    string difficulty;
    /// <summary>
    /// The label text of the last active carriage visited during submission, stored as the user's
    /// answer.
    /// </summary>
    string submission;
    /// <summary>
    /// Works as an input lock: true from OnStart until Anim_Start finishes, and again during
    /// submission and passenger moves; carriage selection, the move coroutines and the hand timer
    /// all check it.
    /// </summary>
    bool bool_Submitting;
    /// <summary>
    /// Starts true on each submission and is cleared by any carriage whose label differs from the
    /// answer.
    /// </summary>
    bool bool_QuestionCorrect;

    /// <summary>
    /// Static so that the static PlayAudioPop can reach it; assigned in OnStart.
    /// </summary>
    public static AudioSource audioSource;

    /// <summary>
    /// Set in OnStart; every static helper dereferences it, so none of them may run before OnStart.
    /// </summary>
    private static GameManager_P208_AL_New instance;

    /// <summary>
    /// Column and row counts of the passenger grid, recomputed for every question in
    /// Question_SetUp.
    /// </summary>
    int grid_Width;
    int grid_Height;

    /// <summary>
    /// Dividend (question_param_1, the passenger count) and divisor (question_param_2, the carriage
    /// count) of the current question.
    /// </summary>
    int peopleInt;
    int carriageInt;

    public GameObject selector;

    public Transform train1;
    public Transform train2;

    public Transform passenger_Parent;
    public UILabel q_Label;

    private TweenPosition train1_TweenPos;
    private TweenPosition train2_TweenPos;

    public TweenPosition bus_TweenPos;
    public TweenRotation submit_TweenRot;
    private TweenScale q_Label_TweenSca;

    public AudioClip audio_Pop;
    public AudioClip audio_Whoosh;
    public AudioClip audio_Yay;
    public AudioClip audio_Nay;

    /// <summary>
    /// Indexed [column, row] and sized [grid_Width, grid_Height]; a cell whose localScale is zero
    /// counts as a blank and is never shown.
    /// </summary>
    Transform[,] grid_NodeArray;

    /// <summary>
    /// Must not be empty: each grid cell picks a random entry, and entry 0 also supplies the grid
    /// spacing and the wait time after the passenger drop.
    /// </summary>
    public List<GameObject> list_PassengerTypes;

    //Correct Answer Display Script
    public CorrectAnswerDisplay correctAnsDisplay;

    //VO
    bool isPlayingVO;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;

    //Tutorial Hand
    float handTimer;
    float handDuration;
    public Animator hand;

    //Misc
    public static Transform selectedCarriage;
    public GameManager_P208_AL_New() { }

    #region Gameplay Function
    /// <summary>
    /// Parses the full response. In adaptive mode it then builds a map from difficulty to question
    /// count, so buckets "1" and "2" holding 3 and 4 questions give {1:3, 2:4}. int.Parse throws on
    /// a difficulty that is not numeric, and Dictionary.Add throws when a difficulty appears twice.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = Newtonsoft.Json.JsonConvert.DeserializeObject<JsonResponse_P208>(jsonString);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Only the online path receives the parsed data and totalGameTime; the question-count
            // map is sent in both cases.
            if (AdaptiveLearningManager.Instance.GetIsOnline())
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            //create a Dictionary<int, int> of [difficulty, available questions count]
            Dictionary<int, int> availableQuestions = new Dictionary<int, int>();
            for (int j = 0, jAmount = questionData.data.all_questions.Count; j < jAmount; j++)
            {
                availableQuestions.Add(int.Parse(questionData.data.all_questions[j].difficulty), questionData.data.all_questions[j].questions.Count);
            }

            //set Dictionary that contains difficulty-questionCount to AdaptiveLearningManager.
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(availableQuestions);
        }
    }

    /// <summary>
    /// Searches the difficulty buckets in order by exact string match and returns the first match,
    /// or null if none matches.
    /// </summary>
    List<ResponseQuestion_P208> GetQuestions(string difficulty)
    {
        //array containing a list of questions that contain each difficulty
        //return the one correspond to parameter "difficulty"
        for (int i = 0, iAmount = questionData.data.all_questions.Count; i < iAmount; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
            {
                //return all questions in this level of difficulty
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
    /// Picks where the question comes from. Tutorial and dummy play read dummyQuestionList by the
    /// running index. Normal mode reads the flat questions list. Adaptive mode reads the bucket for
    /// the manager's difficulty at the manager's index. If no mode matches, it also falls through
    /// to the dummy list.
    /// </summary>
    protected ResponseQuestion_P208 GetCurrentQuestion()
    {
        //It find the current question which the ongoing question index lies (based on difficulty), then return the ResponseQuestion
        //from the list based on this int index.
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
                    int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P208> questionsInDifficulty = GetQuestions(difficultyLevel.ToString());
                    int corresQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return questionsInDifficulty[corresQuestionIndex];
                }
            }

            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// Locks input with bool_Submitting so that nothing is clickable before Anim_Start finishes,
    /// and puts every tween back at its start before the first question is built.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);
        bool_Submitting = true;
        audioSource = GetComponent<AudioSource>();
        VoiceOverAssetBundleManager.Instance.Initialize();
        isPlayingVO = false;

        // Must be set before any static helper is called, because each of them goes through this
        // reference.
        instance = this;
        submit_TweenRot.ResetToBeginning();
        // Removes any leftover passenger objects so that the grid starts empty.
        NGUITools.DestroyChildren(passenger_Parent);
        q_Label_TweenSca = q_Label.GetComponent<TweenScale>();
        q_Label_TweenSca.ResetToBeginning();

        train1_TweenPos = train1.GetComponent<TweenPosition>();
        train1_TweenPos.ResetToBeginning();
        train2_TweenPos = train2.GetComponent<TweenPosition>();
        train2_TweenPos.ResetToBeginning();

        hand.gameObject.SetActive(false);
        handTimer = 0;
    }

    /// <summary>
    /// In adaptive mode the manager is given InitializeQuestion both for new questions and for
    /// replays, so both run through Question_SetUp.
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
        // Called when the game ends normally
    }

    /// <summary>
    /// Every route to a new question, including the tutorial, game start and next question, ends up
    /// in Question_SetUp.
    /// </summary>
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
        //Called when player clicks the Submit button (in tutorial/in game)

    }

    /// <summary>
    /// Gameplay and tutorial submission share Anim_Submit, whose own guard ignores calls while
    /// input is locked.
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
        // Called when the system wants to generate the next question
        InitializeQuestion();

    }
    #endregion

    #region Dummy Code

    /// <summary>
    /// Builds five questions with ids "0" to "4", each one 4 ÷ 2. When called from Question_SetUp,
    /// the grid values set here are replaced by its difficulty step right after.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        Debug.Log("Dummy Question Used");
        dummyQuestionList = new List<ResponseQuestion_P208>();
        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P208 question = new ResponseQuestion_P208();
            question.id = "" + i;
            question.question_param_1 = "4";
            question.question_param_2 = "2";
            peopleInt = 4;
            carriageInt = 2;

            grid_Width = peopleInt / carriageInt;
            grid_Height = carriageInt;

            dummyQuestionList.Add(question);
        }
    }

    /// <summary>
    /// Shows the tutorial hand once input has been unlocked and no touch or mouse press has
    /// occurred for handDuration seconds. Any press, or a locked state, resets the timer and hides
    /// the hand.
    /// </summary>
    void Update()
    {
        if (!bool_Submitting && Input.touchCount <= 0 && !Input.GetMouseButton(0))
        {
            if (!hand.gameObject.activeSelf)
            {
                handTimer += Time.deltaTime;

                if (handTimer >= handDuration)
                {
                    hand.gameObject.SetActive(true);
                }
            }
        }

        else
        {
            handTimer = 0;
            hand.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Other Functions
    /// <summary>
    /// Lets other scripts check the input lock before they act.
    /// </summary>
    public static bool GetBoolSubmitting()
    {
        return instance.bool_Submitting;
    }

    public static Transform GetPassengerParent()
    {
        return instance.passenger_Parent;
    }

    /// <summary>
    /// A shared list of passengers waiting to be sent to the selected carriage. Other scripts fill
    /// it through GetPassengerToTweenList; Anim_PassengerMoveIn consumes and clears it, and
    /// Question_SetUp clears it for every question.
    /// </summary>
    private static List<GameObject> list_PassengersToTween = new List<GameObject>();

    public static List<GameObject> GetPassengerToTweenList()
    {
        return list_PassengersToTween;
    }

    /// <summary>
    /// Starts the coroutine on the instance, because a static method cannot start one itself.
    /// </summary>
    public static void SendMathlingsToTrain()
    {
        instance.StartCoroutine(instance.Anim_PassengerMoveIn());
    }

    public static void PlayAudioPop()
    {
        audioSource.PlayOneShot(instance.audio_Pop);
    }

    public static void SendMathlingsFromTrain()
    {
        instance.StartCoroutine(instance.Anim_PassengerMoveOut());
    }

    /// <summary>
    /// Ignored while input is locked. It hides the previous carriage's marker, resets that marker's
    /// scale to 0.25 and stops its animator. It then shows the new carriage's marker, which
    /// animates only if that carriage already holds passengers.
    /// </summary>
    public static void SetSelectedCarriage(Transform obj)
    {
        if (!instance.bool_Submitting)
        {
            if (selectedCarriage != null)
            {
                selectedCarriage.GetChild(1).gameObject.SetActive(false);
                selectedCarriage.GetChild(1).localScale = new Vector2(0.25f, 0.25f);
                selectedCarriage.GetChild(1).GetComponent<Animator>().enabled = false;
            }

            selectedCarriage = obj;
            selectedCarriage.GetChild(1).gameObject.SetActive(true);

            if (selectedCarriage.GetComponent<Carriage_P208_AL_New>().list_Passengers.Count > 0)
            {
                selectedCarriage.GetChild(1).GetComponent<Animator>().enabled = true;
            }

            else
            {
                selectedCarriage.GetChild(1).GetComponent<Animator>().enabled = false;
            }
        }
    }
    #endregion

    #region Anim Functions
    /// <summary>
    /// Plays the intro for a question: the bus slides in, the non-blank passengers drop one by one,
    /// the bus leaves, the trains arrive and the question label scales up. Only then does it tell
    /// the adaptive manager and unlock input.
    /// </summary>
    IEnumerator Anim_Start()
    {
        Debug.Log("Anim Start");

        yield return new WaitForSeconds(0.5f);
        // Keeps the bus's current y and only resets x, so it always enters from x = -1000.
        bus_TweenPos.from = new Vector2(-1000, bus_TweenPos.from.y);
        bus_TweenPos.to = new Vector2(0, bus_TweenPos.from.y);
        bus_TweenPos.ResetToBeginning();
        bus_TweenPos.PlayForward();
        audioSource.PlayOneShot(audio_Whoosh);

        yield return new WaitForSeconds(bus_TweenPos.duration);

        Transform[,] tempArray = grid_NodeArray;

        // Visits every cell, with the outer loop over the first array dimension (the columns).
        for (int y = 0; y < tempArray.GetLength(0); y++)
        {
            for (int x = 0; x < tempArray.GetLength(1); x++)
            {
                Transform passenger = tempArray[y, x];

                // Blanks stay inactive and add no 0.1 s delay, so the drop time grows with the
                // number of visible passengers.
                if (passenger.localScale != Vector3.zero)
                {
                    passenger.gameObject.SetActive(true);
                    passenger.GetComponent<TweenPosition>().PlayForward();
                    PlayAudioPop();
                    yield return new WaitForSeconds(0.1f);
                }
            }
        }

        // Uses the duration of the first prefab's tween as the wait for the last passenger to
        // land.
        yield return new WaitForSeconds(list_PassengerTypes[0].GetComponent<TweenPosition>().duration);

        // Starts the exit from where the entry ended, so the bus continues off to x = 1000.
        bus_TweenPos.from = bus_TweenPos.to;
        bus_TweenPos.to = new Vector2(1000, bus_TweenPos.from.y);
        bus_TweenPos.ResetToBeginning();
        bus_TweenPos.PlayForward();
        audioSource.PlayOneShot(audio_Whoosh);
        yield return new WaitForSeconds(bus_TweenPos.duration);

        train1_TweenPos.PlayForward();
        train2_TweenPos.PlayForward();
        audioSource.PlayOneShot(audio_Whoosh);
        yield return new WaitForSeconds(train1_TweenPos.duration + 0.25f);

        q_Label_TweenSca.PlayForward();
        yield return new WaitForSeconds(q_Label_TweenSca.duration);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        // Input is unlocked before the call below because SetSelectedCarriage does nothing while
        // bool_Submitting is true; child 1 is the first carriage, since child 0 is skipped in
        // every carriage loop.
        bool_Submitting = false;
        SetSelectedCarriage(train1.GetChild(1));
    }

    /// <summary>
    /// Checks the answer once per question. The lock is set at once, so repeated taps are ignored.
    /// Every active carriage's label must equal answer: with answer "3" and labels 3, 3 and 2 the
    /// result is wrong, and submission becomes "2" because the last carriage visited wins.
    /// </summary>
    IEnumerator Anim_Submit()
    {
        if (!bool_Submitting)
        {
            bool_Submitting = bool_QuestionCorrect = true;
            submission = string.Empty;

            //Read Current Carriage Capacity
            foreach (Transform train in train1.parent)
            {
                // Starts at 1 because child 0 of each train is not a carriage; this walks every
                // sibling under train1's parent.
                for (int i = 1; i < train.childCount; i++)
                {
                    Transform carriage = train.GetChild(i);

                    if (carriage.gameObject.activeSelf)
                    {
                        //Carriage number selected
                        if (carriage.GetChild(0).GetComponent<UILabel>().text != answer)
                        {
                            bool_QuestionCorrect = false;
                        }

                        submission = carriage.GetChild(0).GetComponent<UILabel>().text;

                        //disable carriage passenger selector
                        carriage.GetChild(1).gameObject.SetActive(false);
                    }
                }
            }

            Debug.Log("Submission: " + submission);
            q_Label_TweenSca.PlayReverse();
            submit_TweenRot.PlayReverse();

            yield return new WaitForSeconds(submit_TweenRot.duration);

            foreach (Transform train in train1.parent)
            {
                for (int i = 1; i < train.childCount; i++)
                {
                    if (train.GetChild(i).gameObject.activeSelf)
                    {
                        Transform item = train.GetChild(i);
                        foreach (Transform passenger in item.GetChild(4))
                        {
                            // The last child in the carriage's passenger group is left out; only
                            // the other children play the result animation.
                            if (passenger != item.GetChild(4).GetChild(item.GetChild(4).childCount - 1))
                            {
                                if (bool_QuestionCorrect)
                                {
                                    passenger.GetChild(0).GetChild(2).GetComponent<Animator>().Play("Char_Succeed");
                                }

                                else
                                {
                                    passenger.GetChild(0).GetChild(2).GetComponent<Animator>().Play("Char_Failed");
                                }
                            }
                        }
                    }
                }
            }

            if (bool_QuestionCorrect)
            {
                audioSource.PlayOneShot(audio_Yay);
            }

            else
            {
                // On a wrong answer, passengers still on the platform that are visible and not
                // blank also play the failed animation.
                foreach (Transform passenger in passenger_Parent)
                {
                    if (passenger.gameObject.activeSelf && passenger.localScale != Vector3.zero)
                    {
                        passenger.GetChild(2).GetComponent<Animator>().Play("Char_Failed");
                    }
                }
                audioSource.PlayOneShot(audio_Nay);
            }

            yield return new WaitForSeconds(2);

            // Both trains start at the centre and leave in opposite directions, train1 to x =
            // -1600 and train2 to x = 1600.
            train1_TweenPos.from = train2_TweenPos.from = Vector2.zero;
            train1_TweenPos.to = new Vector2(-1600, 0);
            train1_TweenPos.ResetToBeginning();
            train2_TweenPos.to = new Vector2(1600, 0);
            train2_TweenPos.ResetToBeginning();

            train1_TweenPos.PlayForward();
            train2_TweenPos.PlayForward();
            audioSource.PlayOneShot(audio_Whoosh);
            yield return new WaitForSeconds(train1_TweenPos.duration + 0.5f);

            // bool_Submitting stays true from here until the next question's Anim_Start unlocks
            // it.
            StartCoroutine(Question_Submit());
        }
    }
    #endregion

    #region Voice Over

    IEnumerator RunIntroAudio()
    {
        yield return new WaitForSeconds(0.5f);

        gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);

        isPlayingVO = false;

        StartCoroutine(RunQuestionAudio());
    }

    /// <summary>
    /// isPlayingVO stops a second tap from stacking clips; it is cleared after the length returned
    /// by the handler plus 0.2 s.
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
    #endregion

    #region Buttons
    /// <summary>
    /// Runs only when input is unlocked and passengers are queued. Each passenger hides child 0,
    /// stops its animator, and tweens from where it stands to the selected carriage, offset by
    /// passenger_Parent's local position. The passengers leave 0.1 s apart. Afterwards, if every
    /// active carriage holds at least one passenger, the submit button rotates into view.
    /// </summary>
    IEnumerator Anim_PassengerMoveIn()
    {
        if (!bool_Submitting && list_PassengersToTween.Count > 0)
        {
            bool_Submitting = true;
            //Sets all the move list children to not active
            //Sets all the position Parent to not active

            foreach (GameObject child in list_PassengersToTween)
            {
                child.transform.GetChild(0).gameObject.SetActive(false);
                child.transform.GetChild(2).GetComponent<Animator>().enabled = false;
                TweenPosition childTweenPos = child.GetComponent<TweenPosition>();
                // Storing the current position as from lets Anim_PassengerMoveOut swap from and to
                // and send the passenger back to the exact spot it left.
                childTweenPos.from = child.transform.localPosition;
                childTweenPos.to = selectedCarriage.localPosition - passenger_Parent.localPosition;
                childTweenPos.ResetToBeginning();
                childTweenPos.PlayForward();

                yield return new WaitForSeconds(0.1f);
            }

            // Index 0 exists because the guard above required a non-empty list.
            yield return new WaitForSeconds(list_PassengersToTween[0].GetComponent<TweenPosition>().duration);

            list_PassengersToTween.Clear();

            bool isFilled = true;

            foreach (Transform train in train1.parent)
            {
                for (int i = 1; i < train.childCount; i++)
                {
                    if (train.GetChild(i).gameObject.activeSelf)
                    {
                        Transform carriage = train.GetChild(i);

                        // One empty active carriage is enough, so with three active carriages and
                        // one empty the submit button is not shown.
                        if (carriage.GetComponent<Carriage_P208_AL_New>().list_Passengers.Count <= 0)
                        {
                            isFilled = false;
                            break;
                        }
                    }
                }

                if (!isFilled)
                {
                    break;
                }
            }

            // The check on the rotation only plays the tween forward when the button is not
            // already at rest at zero degrees.
            if (isFilled && submit_TweenRot.transform.localEulerAngles != Vector3.zero)
            {
                submit_TweenRot.PlayForward();
                yield return new WaitForSeconds(submit_TweenRot.duration);
            }

            bool_Submitting = false;
        }
    }

    /// <summary>
    /// Takes the most recently added passenger out of the selected carriage and refreshes that
    /// carriage's display. The collider on child 1 is turned off for the flight, so the passenger
    /// can't be picked up mid-tween. The tween is reversed back to its start, then the animator and
    /// the collider are turned back on together. selectedCarriage must be set, because the guard
    /// reads it.
    /// </summary>
    IEnumerator Anim_PassengerMoveOut()
    {
        if (!bool_Submitting && selectedCarriage.GetComponent<Carriage_P208_AL_New>().list_Passengers.Count > 0)
        {
            bool_Submitting = true;

            List<GameObject> list_Passengers = selectedCarriage.GetComponent<Carriage_P208_AL_New>().list_Passengers;
            GameObject passenger = list_Passengers[list_Passengers.Count - 1];

            list_Passengers.Remove(passenger);
            selectedCarriage.GetComponent<Carriage_P208_AL_New>().SetCarriagePassengerUi();
            passenger.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = false;
            passenger.SetActive(true);

            TweenPosition passenger_TweenPos = passenger.GetComponent<TweenPosition>();
            Vector3 oldFrom = passenger_TweenPos.from;
            passenger_TweenPos.from = passenger_TweenPos.to;
            passenger_TweenPos.to = oldFrom;
            passenger_TweenPos.ResetToBeginning();
            passenger_TweenPos.PlayForward();

            yield return new WaitForSeconds(passenger_TweenPos.duration);
            passenger.transform.GetChild(2).GetComponent<Animator>().enabled = passenger.transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = true;

            bool_Submitting = false;
        }
    }

    /// <summary>
    /// Takes the same path as RunSubmittingAnswer, so it is ignored while input is locked.
    /// </summary>
    public void Button_Submit()
    {
        StartCoroutine(Anim_Submit());
    }
    #endregion

    #region Question Functions
    /// <summary>
    /// Builds the whole board for one question: it reads the operands, sizes the grid and cuts
    /// blanks, spawns passengers, sets up carriages for both trains and the correct-answer display,
    /// then starts Anim_Start.
    /// </summary>
    void Question_SetUp()
    {
        Debug.Log("Setting Up Question");

        // Difficulty comes from the adaptive learning manager, defaults to 5 without question data
        if (questionData != null)
            difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
        else
            difficulty = "5";
        //step 1: read parameter from json (from the current question)
        if (questionData == null || GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            GenerateDummyQuestions();
        }

        else
        {
            Debug.Log("Question Found");
            // Both operands must be integer strings, or int.Parse throws.
            peopleInt = int.Parse(GetCurrentQuestion().question_param_1);
            carriageInt = int.Parse(GetCurrentQuestion().question_param_2);
        }

        //step 2: computation to set grid width, grid height, and peopleint
        if (difficulty == "1" || difficulty == "3")
        {
            // Both branches use integer division, and a carriageInt of 0 throws
            // DivideByZeroException. For 12 ÷ 3, difficulties 1 and 3 give 3 columns by 4 rows,
            // and difficulties 2 and 4 give 4 columns by 3 rows.
            grid_Width = carriageInt;
            grid_Height = peopleInt / carriageInt;
        }

        else if (difficulty == "2" || difficulty == "4")
        {
            grid_Width = peopleInt / carriageInt;
            grid_Height = carriageInt;
        }

        else
        {
            // Any difficulty other than 1 to 4 uses a fixed 11 × 6 board of 66 cells.
            grid_Width = 11;
            grid_Height = 6;
        }

        //step 3: add blanks based on difficullty:
        if (difficulty == "3")
        {
            // The extra row on difficulty 3 and the extra column on difficulty 4 make room for the
            // one blank per column or row cut further down, so the visible count still equals
            // peopleInt.
            grid_Height = grid_Height + 1;
        }

        else if (difficulty == "4")
        {
            grid_Width = grid_Width + 1;
        }

        // The answer is the truncated quotient, so 13 ÷ 3 gives "4".
        answer = (peopleInt / carriageInt).ToString();

        Debug.Log("Q: " + peopleInt + "/" + carriageInt + ", A: " + answer + ", D: " + difficulty);

        // The spacing scales with the first prefab's scale, so changing that prefab changes the
        // spacing of the whole grid.
        float passenger_SpacingX = (list_PassengerTypes[0].transform.localScale.x * 300);
        float passenger_SpacingY = list_PassengerTypes[0].transform.localScale.y * 400;

        grid_NodeArray = new Transform[grid_Width, grid_Height];

        NGUITools.DestroyChildren(passenger_Parent);

        for (int y = 0; y < grid_Height; y++)
        {
            for (int x = 0; x < grid_Width; x++)
            {
                grid_NodeArray[x, y] = NGUITools.AddChild(passenger_Parent.gameObject, list_PassengerTypes[UnityEngine.Random.Range(0, list_PassengerTypes.Count)]).transform;
                grid_NodeArray[x, y].name = "Passenger [" + x + ", " + y + "]";
                grid_NodeArray[x, y].localScale = new Vector2(0.3f, 0.3f);
                grid_NodeArray[x, y].GetChild(0).gameObject.SetActive(false);
                grid_NodeArray[x, y].gameObject.SetActive(false);

                TweenPosition pass_TweenPos = grid_NodeArray[x, y].GetComponent<TweenPosition>();
                // Every passenger starts at x 0 at the bus's height, converted into
                // passenger_Parent's space, so each one seems to step off the bus.
                pass_TweenPos.from = new Vector2(0, bus_TweenPos.from.y - passenger_Parent.localPosition.y);
                // Centres the grid on the parent: with 3 columns and a spacing of 90, x lands at
                // -90, 0 and 90.
                pass_TweenPos.to = new Vector2(-passenger_SpacingX * (grid_Width-1) / 2 + passenger_SpacingX * x, -passenger_SpacingY * (grid_Height - 1) / 2 + passenger_SpacingY * y);
                pass_TweenPos.ResetToBeginning();
            }
        }

        //Patterns if is Diff 3, remove blanks
        if (difficulty == "3")
        {
            Debug.Log("Pattern Difficulty 3");
            // One blank per column, on alternating rows. For 12 ÷ 3 on difficulty 3 the grid is 3
            // × 5 = 15 cells, minus 3 blanks, leaving 12 passengers.
            for (int i = 0; i < grid_Width; i++)
            {
                if (i % 2 > 0)//delete bottoms
                {
                    grid_NodeArray[i, grid_Height - 1].localScale = Vector3.zero;
                }
                else// delete tops
                {
                    grid_NodeArray[i, 0].localScale = Vector3.zero;
                }
            }
        }

        //vertical version
        else if (difficulty == "4")
        {
            Debug.Log("Pattern Difficulty 4");
            // The same idea by rows: for 12 ÷ 3 on difficulty 4 the grid is 5 × 3 = 15 cells,
            // minus one blank per row, leaving 12.
            for (int j = 0; j < grid_Height; j++)
            {
                if (j % 2 > 0)//delete left sides
                {
                    grid_NodeArray[0, j].localScale = Vector3.zero;
                }
                else// delete right sides
                {
                    grid_NodeArray[grid_Width-1, j].localScale = Vector3.zero;
                }
            }
        }

        else if (difficulty == "5")
        {
            //Blanks = gridWidth * gridHeight - mathlings
            Debug.Log("Pattern Difficulty 5");

            // Picks random cells and retries any that are already blank, until 66 − peopleInt
            // blanks exist. If peopleInt is 66 or more, the loop never runs and all 66 cells are
            // shown.
            int count = 0;
            while (count < ((grid_Width * grid_Height) - peopleInt) )
            {
                //generate a random x y to access array element
                int x = UnityEngine.Random.Range(0, grid_Width);
                int y = UnityEngine.Random.Range(0, grid_Height);

                if (grid_NodeArray[x, y].localScale != Vector3.zero)
                {
                    grid_NodeArray[x, y].localScale = Vector3.zero;
                    count++;
                }
            }

            Debug.Log("Blank Int: " + count);
        }

        int set_CarriagesPerTrain, carriageWillActive_TotalCount;

        // Splits the carriages between the trains, rounding up for train1. With 5 carriages train1
        // shows 3 and the other train 2; with 4 carriages each shows 2.
        set_CarriagesPerTrain = carriageInt / 2;
        carriageWillActive_TotalCount = carriageInt;

        if (carriageInt % 2 > 0)
        {
            set_CarriagesPerTrain++;
        }

        foreach (Transform train in train1.parent)
        {
            for (int i = 1; i < train.childCount; i++)
            {
                Transform carriage = train.GetChild(i);
                carriage.GetComponent<Carriage_P208_AL_New>().list_Passengers.Clear();
                carriage.GetChild(0).GetComponent<UILabel>().text = "0";
                carriage.GetChild(1).gameObject.SetActive(false);
                carriage.GetChild(1).GetComponent<Animator>().enabled = false;
                // Disabling and re-enabling an Animator resets it to its default state, which
                // clears the result animation from the last round; the last child again gets no
                // animator change.
                foreach (Transform passenger in carriage.GetChild(4))
                {
                    if (passenger != carriage.GetChild(4).GetChild(carriage.GetChild(4).childCount - 1))
                    {
                        passenger.GetChild(0).GetChild(2).GetComponent<Animator>().enabled = false;
                        passenger.GetChild(0).GetChild(2).GetComponent<Animator>().enabled = true;
                    }

                    passenger.gameObject.SetActive(false);
                }

                if (train == train1)
                {
                    if (i > set_CarriagesPerTrain)
                    {
                        carriage.gameObject.SetActive(false);
                    }

                    else
                    {
                        carriage.gameObject.SetActive(true);
                    }
                }

                else
                {
                    if (i > carriageWillActive_TotalCount - set_CarriagesPerTrain)
                    {
                        carriage.gameObject.SetActive(false);
                    }

                    else
                    {
                        carriage.gameObject.SetActive(true);
                    }
                }
            }
        }

        // Both trains enter from opposite sides, train1 from x = 1600, and stop at the centre.
        train1_TweenPos.from = new Vector2(1600, 0);
        train1_TweenPos.ResetToBeginning();
        train2_TweenPos.from = new Vector2(-1600, 0);
        train2_TweenPos.ResetToBeginning();

        train1_TweenPos.to = train2_TweenPos.to = Vector2.zero;

        // The question text is written to both the game label and the correct-answer display, so
        // the two always match.
        q_Label.text = correctAnsDisplay.corrAnsUi_qLabel().text = peopleInt.ToString() + " ÷ " + carriageInt.ToString();
        list_PassengersToTween.Clear();

        // Builds the correct-answer display the same way as the trains. Every form shows the
        // answer and its first answer-count passenger slots, and the first child under
        // animStuff_Parent follows train1's carriage count.
        foreach (Transform train in correctAnsDisplay.animStuff_Parent)
        {
            for (int i = 1; i < train.childCount; i++)
            {
                Transform answerForm = train.GetChild(i);
                answerForm.GetChild(0).GetComponent<UILabel>().text = answer;

                Transform passengerGridParent = answerForm.GetChild(4);

                for (int j = 0; j < passengerGridParent.childCount; j++)
                {
                    Transform passenger = passengerGridParent.GetChild(j);

                    if (j < int.Parse(answer))
                    {
                        passenger.gameObject.SetActive(true);
                    }

                    else
                    {
                        passenger.gameObject.SetActive(false);
                    }
                }

                if (train == correctAnsDisplay.animStuff_Parent.GetChild(0))
                {
                    if (i > set_CarriagesPerTrain)
                    {
                        answerForm.gameObject.SetActive(false);
                    }

                    else
                    {
                        answerForm.gameObject.SetActive(true);
                    }
                }

                else
                {
                    if (i > carriageWillActive_TotalCount - set_CarriagesPerTrain)
                    {
                        answerForm.gameObject.SetActive(false);
                    }

                    else
                    {
                        answerForm.gameObject.SetActive(true);
                    }
                }
            }
        }

        if (difficulty == "1")
        {
            handDuration = 5;
        }

        else
        {
            handDuration = 10;
        }

        StartCoroutine(Anim_Start());
    }

    /// <summary>
    /// Gives feedback and records the answer. In normal mode it waits 1.5 s; in adaptive mode it
    /// waits frame by frame until the feedback animation stops. On a wrong answer, the
    /// correct-answer panel slides in from x = 2000, holds, then slides out to -2000. The answer is
    /// then stored with the current question's id.
    /// </summary>
    IEnumerator Question_Submit()
    {
        Debug.Log("Question Submit");
        GameManager_ZapZapMath.JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer();

        if (bool_QuestionCorrect)
        {
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            ShowCorrect();
        }

        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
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
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }

        if (!bool_QuestionCorrect)
        {
            correctAnsDisplay.panel.gameObject.SetActive(true);
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            // Holds the panel on screen for its slide-in time plus 2.25 s in total.
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

            yield return new WaitForSeconds(2);

            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            //fly out anim
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
        }

        //Present Correct Answer Ends

        userAnswer.question_id = GetCurrentQuestion().id;
        userAnswer.answer = submission;
        AddUserAnswerIntoList(userAnswer);
        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);

        Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);

        // Only normal mode advances from here: after the score update, a wrong answer in accuracy
        // mode resets the streak and ends the game, and anything else moves to the next question.
        // In adaptive mode nothing further happens in this coroutine.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());
            yield return new WaitForSeconds(0.2f);

            // In accuracy mode, a wrong answer in normal mode ends the game. Otherwise play
            // continues to the next question.
            if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                //For lite version users, if question answered is incorrect: stop game.
            {
                ResetUserCorrectCount();
                EndGame();
            }

            //for multiplayer users and all score challenge mode, carry on with playing.
            else
            {
                NextQuestion();
            }
        }
    }
    #endregion
    /// <summary>
    /// The root of the parsed JSON, whose data field holds every question.
    /// </summary>
    public class JsonResponse_P208 : JsonResponse
    {
        public ResponseData_P208 data { get; set; }
        public JsonResponse_P208() { }
    }

    /// <summary>
    /// The questions list is read by index in normal mode, and all_questions holds the
    /// per-difficulty buckets used in adaptive mode.
    /// </summary>
    public class ResponseData_P208 : ResponseData
    {
        public List<ResponseQuestion_P208> questions { get; set; }

        //Different each difficulty
        public List<ResponseData_P208_Question> all_questions { get; set; }

        public ResponseData_P208() { }
    }

    /// <summary>
    /// One adaptive bucket; difficulty must be an integer string, because DeserializeObjectFromJson
    /// parses it with int.Parse.
    /// </summary>
    public class ResponseData_P208_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P208> questions { get; set; }

        public ResponseData_P208_Question() { }
    }

    /// <summary>
    /// question_param_1 is the passenger count and question_param_2 the carriage count, and both
    /// are parsed as integers.
    /// </summary>
    public class ResponseQuestion_P208 : ResponseQuestion
    {
        public string question_param_1 { get; set; }
        public string question_param_2 { get; set; }

        public ResponseQuestion_P208() { }
    }
}
