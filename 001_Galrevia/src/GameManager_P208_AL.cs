using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;

public class GameManager_P208_AL : GameManager_ZapZapMath
{

    #region Question Data Variables
    JsonResponse_P208 questionData;
    List<ResponseQuestion_P208> dummyQuestionList;

    string question;
    string answer;

    string difficulty;
    string submission;
    #endregion


    #region Game Assets
    public Sprite happy, sad;
    public Sprite carriage1, carriage2;
    #endregion


    #region Prefabs/Parents
    public GameObject button_Submit;
    public GameObject question_Object, selector;
    public GameObject node_Parent, passenger_Parent, node;
    public GameObject train1, train2, carriage, bus, passenger, floor;
    public Animator hand;
    public AudioClip audio_Bus, audio_Train, audio_Passenger, audio_Yay, audio_Nay;
    #endregion


    #region Animations/Tweening
    TweenPosition busTweenPos, train1TweenPos, train2TweenPos;

    bool bool_Submitting;
    bool bool_QuestionCorrect;
    public bool isPassengerMoving;

    float offsetX;  // Offset to space out nodes
    float offsetY;  // Offset to space out nodes
    float handTimer;
    float handDuration;

    GameObject targetCarriage;
    #endregion


    #region Integers
    int peopleInt;
    int carriageInt;
    int carriageNo;
    int grid_Width;
    int grid_Height;
    int train1CarriageCount;
    int train2CarriageCount;
    #endregion


    #region Lists/Arrays
    public GameObject[] arr_Carriages;  // Array of Existing Carriages
    public GameObject[] arr_PassengersList; // Array of Existing Passengers
    public List<Sprite> list_PassengerSprites = new List<Sprite>(); // List of Passenger Sprites
    public List<GameObject> list_PassengerTweenSet = new List<GameObject>();    // List of Passengers to Tween

    GameObject[,] grid_NodeArray;   // Array of Existing Nodes


    public class JsonResponse_P208 : JsonResponse
    {
        public ResponseData_P208 data { get; set; }
    }

    public class ResponseData_P208 : ResponseData
    {
        public List<ResponseQuestion_P208> questions { get; set; }

        #region Adaptive Learning No Skipping Mode
        public List<ResponseData_P208_Question> all_questions { get; set; }
        #endregion
    }

    public class ResponseData_P208_Question
    {
        #region Adaptive Learning No Skipping Mode
        public string difficulty { get; set; }
        public List<ResponseQuestion_P208> questions { get; set; }
        #endregion
    }

    public class ResponseQuestion_P208 : ResponseQuestion
    {
        public string question_param_1 { get; set; }
        public string question_param_2 { get; set; }
    }

    #endregion

    #region Other Variable
    public CorrectAnswerDisplay correctAnsDisplay;
    Transform correctAnsDisplay_Train1, correctAnsDisplay_Train2;
    private bool isPlayingVO;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    #endregion

    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P208>(jsonString);

        if (GameSetting.IsAdaptiveLearningMode())
        {
            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }

            Dictionary<int, int> totalQuestionCountValue = new Dictionary<int, int>();
            for (int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
            {
                //Difficulty to List Question Count
                totalQuestionCountValue.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count); 
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionCountValue);
        }
    }

    #region Adaptive Learning No Skipping Mode

    private List<ResponseQuestion_P208> GetQuestions(string difficulty)
    {
        for (int i = 0, count = questionData.data.all_questions.Count; i < count; ++i)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
                return questionData.data.all_questions[i].questions;
        }

        return null;
    }

    #endregion

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    protected ResponseQuestion_P208 GetCurrentQuestion()
    {
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
        else
        {
            if (!useDummyData)
            {
                if (GameSetting.IsNormalGameMode())
                {
                    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if (GameSetting.IsAdaptiveLearningMode())
                {
                    int difficulty_Int = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P208> responseQuestions = GetQuestions(difficulty_Int.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    ResponseQuestion_P208 res = responseQuestions[currentQuestionIndex];

                    return res;
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }

            return dummyQuestionList[GetCurrentQuestionIndex()];
        }
    }

    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
        bool_Submitting = true;

        correctAnsDisplay_Train1 = correctAnsDisplay.animStuff_Parent.GetChild(0);
        correctAnsDisplay_Train2 = correctAnsDisplay.animStuff_Parent.GetChild(1);

        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        isPlayingVO = false;

        selector.SetActive(false);
        selector.GetComponent<Selector_P208_AL>().manager = this;

        busTweenPos = bus.GetComponent<TweenPosition>();

        train1TweenPos = train1.GetComponent<TweenPosition>();

        train2TweenPos = train2.GetComponent<TweenPosition>();

        // Set sprite size for Node
        node.GetComponent<UIWidget>().width = passenger.GetComponent<UIWidget>().width;
        node.GetComponent<UIWidget>().height = passenger.GetComponent<UIWidget>().height;

        grid_NodeArray = new GameObject[grid_Width, grid_Height];
        passenger.transform.GetChild(1).gameObject.SetActive(false);
        question_Object.transform.GetChild(1).GetComponent<UILabel>().text = null;

        hand.gameObject.SetActive(false);
        handTimer = 0;

    }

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

    protected override void GenerateDummyQuestions()
    {
        Debug.Log("Dummy Question Used");

        dummyQuestionList = new List<ResponseQuestion_P208>();
        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P208 res = new ResponseQuestion_P208();
            res.id = i.ToString();
            res.question_param_1 = "4";
            res.question_param_2 = "2";

            peopleInt = 4;  //Test Values
            carriageInt = 2;    //Test Values
            grid_Width = peopleInt / carriageInt;
            grid_Height = carriageInt;

            dummyQuestionList.Add(res);
        }
    }

    void Update()
    {
        if (!bool_Submitting && Input.touchCount == 0 && !Input.GetMouseButton(0))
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

    IEnumerator Anim_Start()
    {
        Debug.Log("Anim Start");
        yield return new WaitForSeconds(0.5f);
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
        bool_Submitting = false;
    }

    IEnumerator Anim_Submit()
    {
        if (!bool_Submitting && !isPassengerMoving)
        {
            bool_Submitting = bool_QuestionCorrect = true;
            selector.SetActive(false);
            button_Submit.GetComponent<TweenRotation>().PlayReverse();

            question_Object.transform.GetChild(1).GetComponent<UILabel>().text = null;

            submission = null;
            foreach (Transform passengerTransform in train1.transform)
            {
                if (passengerTransform.transform.GetChild(1).GetComponent<UILabel>().text != answer)
                {
                    bool_QuestionCorrect = false;
                }

                if (submission == null)
                {
                    submission = passengerTransform.transform.GetChild(1).GetComponent<UILabel>().text;
                }
                else
                {
                    submission += ", " + passengerTransform.transform.GetChild(1).GetComponent<UILabel>().text;
                }
            }

            if (bool_QuestionCorrect)
            {
                foreach (Transform passengerTransform in train2.transform)
                {
                    if (passengerTransform.transform.GetChild(1).GetComponent<UILabel>().text != answer)
                    {
                        bool_QuestionCorrect = false;   // Set answer as false if any carriage count differs
                        break;  // Exit the loop since we already found a wrong answer
                    }
                }
            }
            foreach (Transform passengerTransform in train2.transform)
            {
                submission += ", " + passengerTransform.transform.GetChild(1).GetComponent<UILabel>().text;
            }
            yield return new WaitForSeconds(0);
            StartCoroutine(Anim_TransportationExit());
            StartCoroutine(Question_Submit());
        }

    }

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
        if (!isPlayingVO)
            StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio2()
    {
        if (!isPlayingVO)
            StartCoroutine(RunQuestionAudio2());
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

    public void selector_Start()
    {
        if (!bool_Submitting && !isPassengerMoving)
        {
            selector.SetActive(true);
        }
    }
    public void selector_End()
    {
        if (!bool_Submitting && !isPassengerMoving)
        {
            selector.SetActive(false);
            StartCoroutine(Anim_PassengerMove());
        }
    }

    IEnumerator Anim_PassengerMove()
    {
        if (list_PassengerTweenSet.Count > 0)
        {
            Debug.Log("Moving " + (list_PassengerTweenSet.Count) + " Passenger(s)");
            isPassengerMoving = true;
            floor.GetComponent<TweenColor>().PlayForward();
            yield return new WaitForSeconds(floor.GetComponent<TweenColor>().duration);

            // Announce Eating and Change Sprite
            foreach (var passenger in list_PassengerTweenSet)
            {
                passenger.transform.GetChild(1).gameObject.SetActive(true);
                passenger.transform.GetChild(1).transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = happy;
            }

            // Wait Until Passengers are Done Eating
            yield return new WaitForSeconds(1.1f);

            // Move Passenger Toward Target Carriage
            foreach (GameObject passenger in list_PassengerTweenSet)
            {
                TweenPosition passengerTweenPos = passenger.GetComponent<TweenPosition>();

                passenger.transform.GetChild(0).gameObject.SetActive(false);    // Disable Name Tag
                passenger.transform.GetChild(1).gameObject.SetActive(false);    // Disable Eating Bubble
                passengerTweenPos.from = passenger.transform.localPosition;
                passengerTweenPos.to = targetCarriage.transform.localPosition + targetCarriage.transform.parent.localPosition - passenger.transform.parent.localPosition;
                passengerTweenPos.PlayForward();
                yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.5f);

            // Check If All Filled
            bool isAllFilled = true;

            for (int i = 0; i < arr_Carriages.Length; i++)
            {
                if (arr_Carriages[i].transform.GetChild(1).GetComponent<UILabel>().text == "0")
                {
                    isAllFilled = false;
                    break;
                }
            }

            if (isAllFilled)
            {
                button_Submit.GetComponent<TweenRotation>().PlayForward();
            }

            floor.GetComponent<TweenColor>().PlayReverse();
            yield return new WaitForSeconds(floor.GetComponent<TweenColor>().duration);
            list_PassengerTweenSet.Clear();
            yield return new WaitForSeconds(0.1f); // Wait Time For PlayReverse to Properly Tween Out
            isPassengerMoving = false;
        }
    }

    public void TargetCarriageSet(GameObject carriage)
    {
        foreach (Transform train in train1.transform)
        {
            train.GetComponent<Carriage_P208_AL>().isPickingUp = false;  //Reset Train 1 Carriage Boolean for Picking Up Passengers
            train.GetChild(0).gameObject.SetActive(false);
        }

        foreach (Transform train in train2.transform)
        {
            train.GetComponent<Carriage_P208_AL>().isPickingUp = false;  //Reset Train 2 Carriage Boolean for Picking Up Passengers
            train.GetChild(0).gameObject.SetActive(false);
        }

        targetCarriage = carriage;
        carriageNo = int.Parse(carriage.name);

        targetCarriage.transform.GetChild(0).gameObject.SetActive(true);

        targetCarriage.GetComponent<Carriage_P208_AL>().isPickingUp = true;  //Set Chosen Train Carriage to True For Picking Up Passengers
    }

    IEnumerator Anim_TransportationEnter()
    {
        Debug.Log("Transport Enter");

        yield return new WaitForSeconds(0.25f);

        busTweenPos.from = new Vector2(bus.transform.localPosition.x, bus.transform.localPosition.y);

        busTweenPos.to = new Vector2(0, bus.transform.localPosition.y);
        busTweenPos.ResetToBeginning();
        busTweenPos.PlayForward();
        GetComponent<AudioSource>().PlayOneShot(audio_Bus);
        yield return new WaitForSeconds(busTweenPos.duration + 0.5f);

        // Randomize Spawn Sequence
        for (int i = 0; i < arr_PassengersList.Length; i++)
        {
            GameObject tempObject = arr_PassengersList[i];
            int randomIndex = UnityEngine.Random.Range(i, arr_PassengersList.Length);
            arr_PassengersList[i] = arr_PassengersList[randomIndex];
            arr_PassengersList[randomIndex] = tempObject;
        }

        foreach (var arr_Object in arr_PassengersList)
        {
            arr_Object.GetComponent<TweenPosition>().from = new Vector2(busTweenPos.to.x + UnityEngine.Random.Range(-5, 6), busTweenPos.to.y - arr_Object.transform.parent.localPosition.y);
            arr_Object.SetActive(true);
            arr_Object.GetComponent<TweenPosition>().PlayForward();
            GetComponent<AudioSource>().PlayOneShot(audio_Passenger);
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(passenger.GetComponent<TweenPosition>().duration);

        busTweenPos.to = new Vector2(-busTweenPos.from.x, bus.transform.localPosition.y);
        busTweenPos.from = bus.transform.localPosition;
        busTweenPos.ResetToBeginning();
        busTweenPos.PlayForward();
        GetComponent<AudioSource>().PlayOneShot(audio_Bus);
        yield return new WaitForSeconds(bus.GetComponent<TweenPosition>().duration);

        train1TweenPos.PlayForward();
        GetComponent<AudioSource>().PlayOneShot(audio_Train);

        train2TweenPos.PlayForward();
        GetComponent<AudioSource>().PlayOneShot(audio_Train);
        yield return new WaitForSeconds(train1TweenPos.duration);

        question_Object.transform.GetChild(1).GetComponent<UILabel>().text = peopleInt + " ÷ " + carriageInt;
        question_Object.transform.GetChild(1).GetComponent<TweenScale>().PlayForward();

        yield return new WaitForSeconds(question_Object.transform.GetChild(1).GetComponent<TweenScale>().duration);

        question_Object.transform.GetChild(1).GetComponent<TweenScale>().PlayReverse();

        yield return new WaitForSeconds(question_Object.transform.GetChild(1).GetComponent<TweenScale>().duration);

        bus.transform.localPosition = new Vector2(-bus.transform.localPosition.x, bus.transform.localPosition.y);
        TargetCarriageSet(train1.transform.GetChild(0).gameObject);

        foreach (GameObject passenger in arr_PassengersList)
        {
            passenger.GetComponent<TweenPosition>().from = passenger.transform.localPosition;
            passenger.GetComponent<TweenPosition>().to = passenger.transform.localPosition;
            passenger.GetComponent<TweenPosition>().ResetToBeginning();
        }

        StartCoroutine(Anim_Start());
    }

    public IEnumerator Anim_TransportationExit()
    {
        Debug.Log("Transport Exit");

        foreach (Transform passenger in passenger_Parent.transform)
        {
            GameObject item = passenger.gameObject.transform.GetChild(1).gameObject;
            item.SetActive(true);

            if (bool_QuestionCorrect)
            {
                item.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = happy;
            }
            else
            {
                item.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = sad;
            }
        }

        train1TweenPos.from = train1.transform.localPosition;
        train1TweenPos.to = new Vector2(-3000, train1.transform.localPosition.y);
        train1TweenPos.ResetToBeginning();
        train1TweenPos.PlayForward();
        GetComponent<AudioSource>().PlayOneShot(audio_Train);

        train2TweenPos.from = train2.transform.localPosition;
        train2TweenPos.to = new Vector2(3000, train2.transform.localPosition.y);
        train2TweenPos.ResetToBeginning();
        train2TweenPos.PlayForward();
        GetComponent<AudioSource>().PlayOneShot(audio_Train);
        yield return new WaitForSeconds(train1TweenPos.duration);

        if (!bool_QuestionCorrect)
        {
            foreach (Transform passenger in passenger_Parent.transform)
            {
                TweenPosition passengerTween = passenger.gameObject.GetComponent<TweenPosition>();

                if (passenger.localPosition.x > 0)
                {
                    passengerTween.from = passenger.localPosition;
                    passengerTween.to = new Vector2(3000, passenger.localPosition.y);
                }
                else if (passenger.localPosition.x < 0)
                {
                    passengerTween.from = passenger.localPosition;
                    passengerTween.to = new Vector2(-3000, passenger.localPosition.y);
                }
                else
                {
                    int sideInt = UnityEngine.Random.Range(0, 2);
                    if (sideInt == 0)
                    {
                        passengerTween.from = passenger.localPosition;
                        passengerTween.to = new Vector2(3000, passenger.localPosition.y);
                    }
                    else
                    {
                        passengerTween.from = passenger.localPosition;
                        passengerTween.to = new Vector2(-3000, passenger.localPosition.y);
                    }
                }
                passengerTween.duration = 1;
                passengerTween.ResetToBeginning();
                passengerTween.PlayForward();
            }
        }

        yield return new WaitForSeconds(2.0f - (train1TweenPos.duration));
    }

    public void Button_Submit()
    {
        StartCoroutine(Anim_Submit());
    }

    void Question_SetUp()
    {
        Debug.Log("Setting Up Question");

        #region Get Question from Json Data
        if (questionData != null)
        {
            difficulty = GetPlayingDifficulty();
        }
        else
        {
            difficulty = "5";
        }

        if (questionData == null || GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            GenerateDummyQuestions();
        }
        else
        {
            Debug.Log("Question Found");
            peopleInt = int.Parse(GetCurrentQuestion().question_param_1);
            carriageInt = int.Parse(GetCurrentQuestion().question_param_2);
        }

        #region Set Question Details/Difficulty
        offsetX = 0.9f;
        offsetY = 0.9f;

        if (difficulty == "1" || difficulty == "3")
        {
            // Person panjang
            grid_Width = carriageInt;
            grid_Height = peopleInt / carriageInt;
        }
        else if (difficulty == "2" || difficulty == "4")
        {
            // Person pendek
            grid_Width = peopleInt / carriageInt;
            grid_Height = carriageInt;
        }
        else
        {
            // Max
            grid_Width = 11;
            grid_Height = 6;
        }

        if (difficulty == "3")
        {
            // Add extra height
            grid_Height += 1;
        }
        else if (difficulty == "4")
        {
            // Add extra width
            grid_Width += 1;
        }

        answer = (peopleInt / carriageInt).ToString();   // Set Answer as a String
        #endregion

        Debug.Log("Q: " + peopleInt + "/" + carriageInt + ", A: " + answer + ", D: " + difficulty);

        #region Set up Animation
        int people = 0;
        grid_NodeArray = new GameObject[grid_Width, grid_Height];

        foreach (Transform node in node_Parent.transform)
        {
            Destroy(node.gameObject);
        }

        foreach (Transform passenger in passenger_Parent.transform)
        {
            Destroy(passenger.gameObject);
        }

        // Node Set up
        for (int i = 0; i < grid_Height; i++)
        {
            for (int j = 0; j < grid_Width; j++)
            {
                grid_NodeArray[j, i] = NGUITools.AddChild(node_Parent, this.node);
                grid_NodeArray[j, i].name = "Node [" + j + ", " + i + "]";

                grid_NodeArray[j, i].transform.localPosition = new Vector2(
                    -(grid_Width - 1) * (this.node.GetComponent<UIWidget>().width * offsetX) / 2 + this.node.GetComponent<UIWidget>().width * offsetX * j,
                    (grid_Height - 1) * (this.node.GetComponent<UIWidget>().height * offsetY) / 2 - this.node.GetComponent<UIWidget>().height * offsetY * i
                    );
            }
        }

        // Hide Some of the Node
        if (difficulty == "3")
        {
            Debug.Log("Pattern Difficulty 3");
            for (int i = 0; i < grid_Width; i++)
            {
                if ((i % 2) > 0)
                {
                    grid_NodeArray[i, grid_Height - 1].SetActive(false);
                }
                else
                {
                    grid_NodeArray[i, 0].SetActive(false);
                }
            }
        }
        else if (difficulty == "4")
        {
            Debug.Log("Pattern Difficulty 4");
            for (int i = 0; i < grid_Height; i++)
            {
                if ((i % 2) > 0)
                {
                    grid_NodeArray[0, i].SetActive(false);
                }
                else
                {
                    grid_NodeArray[grid_Width - 1, i].SetActive(false);
                }
            }
        }
        else if (difficulty == "5")
        {
            Debug.Log("Pattern Difficulty 5");
            int blankInt = 0;
            while (blankInt < (grid_Width * grid_Height) - peopleInt)
            {
                int randomX = UnityEngine.Random.Range(0, grid_Width);
                int randomY = UnityEngine.Random.Range(0, grid_Height);
                if (grid_NodeArray[randomX, randomY].activeSelf)
                {
                    grid_NodeArray[randomX, randomY].SetActive(false);
                    blankInt++;
                }
            }
            Debug.Log("Blank Int: " + blankInt);
        }

        // Passenger Set Up
        arr_PassengersList = new GameObject[peopleInt];
        for (int i = 0; i < grid_Height; i++)
        {
            for (int j = 0; j < grid_Width; j++)
            {
                if (people < peopleInt && grid_NodeArray[j, i].activeSelf)
                {
                    NGUITools.AddChild(passenger_Parent, passenger);
                    GameObject item = passenger_Parent.transform.GetChild(passenger_Parent.transform.childCount - 1).gameObject; //Most recently added object

                    item.GetComponent<TweenPosition>().to = grid_NodeArray[j, i].transform.localPosition;

                    item.GetComponent<UI2DSprite>().sprite2D = list_PassengerSprites[UnityEngine.Random.Range(0, list_PassengerSprites.Count)];

                    arr_PassengersList[people] = item;

                    people++;
                }
            }
        }

        foreach (GameObject item in arr_PassengersList)
        {
            item.SetActive(false);   //Disable #arr_PassengersList after use
        }

        // Train Set Up
        node_Parent.transform.localPosition = passenger_Parent.transform.localPosition = new Vector2(0, -360);

        carriageNo = 0;

        train1TweenPos.from = train1.transform.localPosition;
        train1TweenPos.to = new Vector2(-540 + train1.GetComponent<UIWidget>().width / 2, train1.transform.localPosition.y);
        train1TweenPos.ResetToBeginning();

        train2TweenPos.from = train2.transform.localPosition;
        train2TweenPos.to = new Vector2(540 - train2.GetComponent<UIWidget>().width / 2, train2.transform.localPosition.y);
        train2TweenPos.ResetToBeginning();

        arr_Carriages = new GameObject[carriageInt];

        foreach (Transform train in train1.transform)
        {
            Destroy(train.gameObject);
        }

        foreach (Transform train in train2.transform)
        {
            Destroy(train.gameObject);
        }

        train1CarriageCount = train2CarriageCount = carriageInt / 2;
        if ((carriageInt % 2) > 0)
        {
            train1CarriageCount++; // if odd number add one more carriage to train1
        }

        for (int i = 0; i < train1CarriageCount; i++)
        {
            NGUITools.AddChild(train1, carriage);
            GameObject item = train1.transform.GetChild(train1.transform.childCount - 1).gameObject; //most recently added object
            item.GetComponent<Carriage_P208_AL>().manager = this;   //Do Not Edit or Change - Necessary to Build the crab trains up
            item.transform.localPosition = new Vector2(this.carriage.GetComponent<UIWidget>().width * (i + 1), 0);
            item.GetComponent<UI2DSprite>().sprite2D = carriage1;
            item.GetComponent<UI2DSprite>().flip = UIBasicSprite.Flip.Horizontally;   // Flip Carriage for train 1

            arr_Carriages[carriageNo] = item.gameObject; //fill up arr_Carriage for random carriage creation
            arr_Carriages[carriageNo].name = carriageNo.ToString();
            carriageNo++;
        }

        for (int i = 0; i < train2CarriageCount; i++)
        {
            NGUITools.AddChild(train2, carriage);
            GameObject item = train2.transform.GetChild(train2.transform.childCount - 1).gameObject;
            item.transform.localPosition = new Vector2(-carriage.GetComponent<UIWidget>().width * (i + 1), 0);
            item.GetComponent<UI2DSprite>().sprite2D = carriage1;
            item.GetComponent<Carriage_P208_AL>().manager = this;   //Do Not Edit or Change - Necessary to Build the crab trains up

            //Add Carriage Object
            arr_Carriages[carriageNo] = item.gameObject; //fill up arr_Carriage for random carriage creation
            arr_Carriages[carriageNo].name = carriageNo.ToString();
            carriageNo++;
        }

        carriageNo = 0;

        foreach (GameObject arr_Carriage in arr_Carriages)
        {
            arr_Carriage.transform.GetChild(0).gameObject.SetActive(false);
        }

        selector.transform.localPosition = new Vector2(0, -1100);
        #endregion

        #endregion

        if (difficulty == "1")
        {
            handDuration = 5;
        }
        else
        {
            handDuration = 10;
        }

        StartCoroutine(Anim_TransportationEnter());
    }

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

        #region Correct Answer Animation
        if (!bool_QuestionCorrect)
        {
            foreach (Transform anim in correctAnsDisplay_Train1)
            {
                anim.gameObject.SetActive(false);
            }
            foreach (Transform anim in correctAnsDisplay_Train2)
            {
                anim.gameObject.SetActive(false);
            }

            correctAnsDisplay.corrAnsUi_qLabel().text = peopleInt + "÷" + carriageInt;

            for (int i = 0; i < train1CarriageCount + 1; i++)
            {
                // Do not include Human Character
                Transform corrCarriage = correctAnsDisplay_Train1.GetChild(i);
                corrCarriage.gameObject.SetActive(true);
                corrCarriage.localPosition = new Vector2(-180 * train1CarriageCount / 2 + 180 * i, 0);

                if (i > 0)
                {
                    // Text
                    corrCarriage.GetChild(0).GetComponent<UILabel>().text = answer;
                    foreach (Transform a in corrCarriage.GetChild(1))
                    {
                        a.gameObject.SetActive(false);
                    }
                    for (int j = 0; j < int.Parse(answer); j++)
                    {
                        if(j < corrCarriage.GetChild(1).childCount)
                        {
                            corrCarriage.GetChild(1).GetChild(j).gameObject.SetActive(true);
                        }
                        
                    }

                }
            }

            for (int i = 0; i < train2CarriageCount + 1; i++)
            {
                // Do not include Human Character
                Transform corrCarriage = correctAnsDisplay_Train2.GetChild(i);
                corrCarriage.gameObject.SetActive(true);
                corrCarriage.localPosition = new Vector2(180 * train2CarriageCount / 2 - 180 * i, 0);

                if (i > 0)
                {
                    // Text
                    corrCarriage.GetChild(0).GetComponent<UILabel>().text = answer;
                    foreach (Transform a in corrCarriage.GetChild(1))
                    {
                        a.gameObject.SetActive(false);
                    }
                    for (int j = 0; j < int.Parse(answer); j++)
                    {
                        if(j < corrCarriage.GetChild(1).childCount)
                        {
                            corrCarriage.GetChild(1).GetChild(j).gameObject.SetActive(true);
                        }
                    }
                }
            }

            correctAnsDisplay.panel.gameObject.SetActive(true);
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(0, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

            yield return new WaitForSeconds(2);
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(0, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);

        }
        #endregion

        userAnswer.question_id = GetCurrentQuestion().id;
        userAnswer.answer = submission;

        AddUserAnswerIntoList(userAnswer);

        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);

        Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);
            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);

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
