/*
 * A division round: the question "people ÷ carriages" is turned into a grid of passengers and two
 * trains whose carriages split the divisor. Question_SetUp builds the grid, passengers and
 * carriages, then Anim_TransportationEnter drops the passengers off a bus and opens input. Public
 * entry points move queued passengers into the current target carriage. Anim_Submit then compares
 * every carriage's label with the quotient, and that result drives the exit animation and either
 * scoring or the tutorial flow. The flags bool_Submitting and isPassengerMoving are shared by all
 * of these and block input while any animation runs.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameManager_P208 : GameManager_ZapZapMath {

    /// <summary>
    /// Stays null when no JSON has been deserialized; Question_SetUp then falls back to a default
    /// difficulty and to dummy values.
    /// </summary>
    private JsonResponse_P208 questionData;
    /// <summary>
    /// Quotient as text, compared against each carriage label. It comes from integer division, so 7
    /// ÷ 2 gives "3".
    /// </summary>
    private string answer;
    /// <summary>
    /// "1" to "5" select the grid shape and the blank pattern; any other value gives an 11 by 6
    /// grid.
    /// </summary>
    private string difficulty;
    /// <summary>
    /// Comma-joined carriage labels, stored as the answer text when a real question is recorded.
    /// </summary>
    private string submission;
    public bool bool_Tutorial;
    /// <summary>
    /// True from start-up until Anim_TransportationEnter finishes, and again from submit until the
    /// next question has entered; it blocks selection and submission.
    /// </summary>
    public bool bool_Submitting;
    /// <summary>
    /// Set true at submit and cleared by any carriage whose label differs from answer; read by the
    /// exit animation and by both submit coroutines.
    /// </summary>
    private bool bool_QuestionCorrect;
    /// <summary>
    /// Index into tutorialStepObjectList. GoToNextTutorialStep advances it only while the game
    /// status is TUTORIAL and otherwise resets it to 0.
    /// </summary>
    public int tutorialIndex;

    public GameObject tutorial_Objects;
    /// <summary>
    /// Children of tutorial_Objects in hierarchy order; OnStart wires the last one's press trigger
    /// to GoToNextTutorialStep.
    /// </summary>
    private List<GameObject> tutorialStepObjectList = new List<GameObject>();

    public List<Sprite> list_PassengerSprites = new List<Sprite>();
    /// <summary>
    /// True for the whole of Anim_PassengerMove; it blocks the selector and submit so passengers
    /// cannot be re-queued mid-tween.
    /// </summary>
    public bool isPassengerMoving;

    /// <summary>
    /// Node centres are placed 0.9 node widths and heights apart, so neighbouring nodes overlap
    /// slightly.
    /// </summary>
    private float offsetX;
    private float offsetY;

    /// <summary>
    /// Destination for queued passengers; set only through TargetCarriageSet.
    /// </summary>
    private GameObject targetCarriage;

    /// <summary>
    /// Dividend of the question, and the count of passengers created.
    /// </summary>
    private int peopleInt;
    /// <summary>
    /// Divisor of the question, and the count of carriages built across both trains.
    /// </summary>
    private int carriageInt;

    /// <summary>
    /// Running index while carriages are built in Question_SetUp, then reset to 0;
    /// TargetCarriageSet stores the parsed carriage name here.
    /// </summary>
    private int carriageNo;

    private int grid_Width;
    private int grid_Height;

    public Sprite happy;
    public Sprite sad;
    public Sprite carriage1;
    public Sprite carriage2;

    public GameObject button_Submit;
    public GameObject question_Object;

    public GameObject selector;
    public GameObject node_Parent;
    public GameObject passenger_Parent;

    public GameObject node;

    public GameObject train1;
    public GameObject train2;
    public GameObject carriage;

    public GameObject bus;
    public GameObject passenger;
    public GameObject floor;

    public AudioClip audio_Bus;
    public AudioClip audio_Train;
    public AudioClip audio_Passenger;
    public AudioClip audio_Yay;
    public AudioClip audio_Nay;

    /// <summary>
    /// Ceiling of carriageInt / 2; train2 gets the floor, so 5 carriages split 3 and 2.
    /// </summary>
    private int train1CarriageCount;

    private TweenPosition busTweenPos;
    private TweenPosition train1TweenPos;
    private TweenPosition train2TweenPos;
   
    /// <summary>
    /// Filled from outside this class; Anim_PassengerMove moves every entry into targetCarriage and
    /// then clears it.
    /// </summary>
    public List<GameObject> list_PassengerTweenSet = new List<GameObject>();

    /// <summary>
    /// All carriages, train1's first; each one's name is its index in this array.
    /// </summary>
    public GameObject[] arr_Carriages;
    /// <summary>
    /// Passengers in row-major grid order after setup, then shuffled by Anim_TransportationEnter.
    /// </summary>
    public GameObject[] arr_PassengersList;

    /// <summary>
    /// Indexed [x, y], with y = 0 as the top row.
    /// </summary>
    private GameObject[,] grid_NodeArray;

    protected override void DeserializeObjectFromJson(string jsonString) {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P208>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData() {
        return questionData.data;
    }

    /// <summary>
    /// Only valid once questionData is set; callers check it for null first.
    /// </summary>
    protected ResponseQuestion_P208 GetCurrentQuestion() {
        return questionData.data.questions[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// bool_Submitting starts true so no input is accepted before the first question's entrance
    /// animation clears it.
    /// </summary>
    protected override void OnStart() {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        bool_Submitting = true;
        bool_Tutorial = false;

        tutorialStepObjectList.Clear();

        foreach (Transform _child in tutorial_Objects.transform) {
            tutorialStepObjectList.Add(_child.gameObject);
        }

        foreach (GameObject _object in tutorialStepObjectList) {
            _object.SetActive(false);
        }

        // Indexes the last tutorial child, so tutorial_Objects needs at least one child or this
        // throws.
        EventDelegate.Set(tutorialStepObjectList[tutorialStepObjectList.Count - 1].transform.GetChild(0).GetComponent<UIEventTrigger>().onPress, new EventDelegate(this, "GoToNextTutorialStep"));

        selector.SetActive(false);
        selector.GetComponent<Selector_P208>().manager = this;

        busTweenPos = bus.GetComponent<TweenPosition>();
        train1TweenPos = train1.GetComponent<TweenPosition>();
        train2TweenPos = train2.GetComponent<TweenPosition>();

        // Nodes take the passenger size so grid spacing matches the passenger sprites placed on
        // them.
        node.GetComponent<UIWidget>().width = passenger.GetComponent<UIWidget>().width;
        node.GetComponent<UIWidget>().height = passenger.GetComponent<UIWidget>().height;

        grid_NodeArray = new GameObject[grid_Width, grid_Height];

        // Hides the template's overlay child, which the move and exit animations later show with a
        // happy or sad sprite.
        passenger.transform.GetChild(1).gameObject.SetActive(false);
        // Blank until Anim_TransportationEnter writes the question once the trains arrive.
        question_Object.transform.GetChild(1).GetComponent<UILabel>().text = null;
    }



    protected override void SetUpGame() {

    }

    protected override void OnJsonDataDeserialized() {

    }

    protected override void OnGameStarted() {

    }

    protected override void OnGameEnded() {

    }

    protected override void InitializeQuestion() {
        Question_SetUp();
    }

    /// <summary>
    /// bool_Tutorial must be set before InitializeQuestion so Question_SetUp uses the dummy 4 ÷ 2
    /// question.
    /// </summary>
    protected override void ProceedToGameTutorial() {
        bool_Tutorial = true;
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame() {
        InitializeQuestion();
        StartGame();
    }

    protected override void OnAnswerSubmitted() {

    }

    /// <summary>
    /// Scoring and tutorial submission share one coroutine; Anim_Submit branches on bool_Tutorial
    /// after checking the carriages.
    /// </summary>
    protected override void RunSubmittingAnswer() {
        StartCoroutine(Anim_Submit());
    }

    protected override void RunSubmittingAnswerForTutorial() {
        StartCoroutine(Anim_Submit());
    }

    protected override void RunNextQuestionAnimation() {
        InitializeQuestion();
    }

    /// <summary>
    /// Dummy question 4 ÷ 2 gives a grid 2 wide and 2 high and an answer of "2". In the tutorial
    /// Question_SetUp keeps these grid sizes.
    /// </summary>
    protected override void GenerateDummyQuestions() {
        Debug.Log("Dummy Question Used");
        peopleInt = 4;
        carriageInt = 2;

        grid_Width = peopleInt / carriageInt;
        grid_Height = carriageInt;
    }

    /// <summary>
    /// Waits half a second, shows the first tutorial step when at step 0, then opens input.
    /// </summary>
    IEnumerator Anim_Start() {
        Debug.Log("Anim Start");

        yield return new WaitForSeconds(0.5f);

        if (bool_Tutorial && tutorialIndex == 0) {
            GoToNextTutorialStep();
        }

        bool_Submitting = false;
    }

    IEnumerator Anim_Submit() {
        // Ignored while another submission or a passenger move is running; the first line inside
        // locks input again.
        if (!bool_Submitting && !isPassengerMoving) {
            bool_Submitting = bool_QuestionCorrect = true;

            selector.SetActive(false);
            // Reversing the rotation undoes the PlayForward that Anim_PassengerMove triggers once
            // every carriage is filled.
            button_Submit.GetComponent<TweenRotation>().PlayReverse();

            question_Object.transform.GetChild(1).GetComponent<UILabel>().text = null;

            submission = null;

            // Every train1 carriage must show the answer, but the loop has no break so all labels
            // still reach submission. With answer "2", labels "2" and "1" make it false.
            foreach (Transform _child in train1.transform) {
                if (_child.transform.GetChild(1).GetComponent<UILabel>().text != answer) {
                    bool_QuestionCorrect = false;
                }

                // submission collects train1 labels, joined as "2, 2"; train2's are added below.
                if (submission == null) {
                    submission = _child.transform.GetChild(1).GetComponent<UILabel>().text;
                } else {
                    submission += ", " + _child.transform.GetChild(1).GetComponent<UILabel>().text;
                }
            }

            // Train2 is checked only while still correct and stops at the first mismatch, so the
            // labels are gathered in a separate loop.
            if (bool_QuestionCorrect == true) {
                foreach (Transform _child in train2.transform) {
                    if (_child.transform.GetChild(1).GetComponent<UILabel>().text != answer) {
                        bool_QuestionCorrect = false;
                        break;
                    }
                }
            }
            // With train1 labels "2, 2" and a train2 label "2", submission ends as "2, 2, 2".
            foreach (Transform _child in train2.transform) {
                submission += ", " + _child.transform.GetChild(1).GetComponent<UILabel>().text;
            }

            yield return new WaitForSeconds(0f);

            // The exit animation and the submit coroutine run at the same time, so the scoring
            // feedback overlaps the trains leaving.
            StartCoroutine(Anim_TransportationExit());

            if (!bool_Tutorial) {
                StartCoroutine(Question_Submit());
            } else {
                StartCoroutine(Question_TutorialSubmit());
            }
        }
    }

    /// <summary>
    /// Shows the selector only when no submission or passenger move is running.
    /// </summary>
    public void selector_Start() {
        if (!bool_Submitting && !isPassengerMoving) {
            selector.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the selector and moves whatever has been queued in list_PassengerTweenSet.
    /// </summary>
    public void selector_End() {
        if (!bool_Submitting && !isPassengerMoving) {
            selector.SetActive(false);
            StartCoroutine(Anim_PassengerMove());
        }
    }

    IEnumerator Anim_PassengerMove() {
        // With an empty list nothing happens and isPassengerMoving stays false.
        if (list_PassengerTweenSet.Count > 0) {
            Debug.Log("Moving " + list_PassengerTweenSet.Count + " Passenger(s)");

            // At tutorial step 1 the step prompts are hidden while passengers move.
            if (bool_Tutorial && tutorialIndex == 1) {
                foreach (GameObject _object in tutorialStepObjectList) {
                    _object.SetActive(false);
                }
            }

            isPassengerMoving = true;

            // The floor tint plays forward and the code waits its full duration before any
            // passenger reacts.
            floor.GetComponent<TweenColor>().PlayForward();
            yield return new WaitForSeconds(floor.GetComponent<TweenColor>().duration);

            // Each queued passenger shows its overlay with the happy sprite for about a second
            // before moving.
            foreach (GameObject _target in list_PassengerTweenSet) {
                _target.transform.GetChild(1).gameObject.SetActive(true);
                _target.transform.GetChild(1).transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = happy;
            }

            yield return new WaitForSeconds(1.1f);

            foreach (GameObject passenger in list_PassengerTweenSet) {
                var passengerTweenPos = passenger.GetComponent<TweenPosition>();

                passenger.transform.GetChild(0).gameObject.SetActive(false);
                passenger.transform.GetChild(1).gameObject.SetActive(false);

                passengerTweenPos.from = passenger.transform.localPosition;
                // Converts the carriage position into passenger_Parent's space by adding the
                // train's offset and subtracting the passenger parent's. A carriage at (200, 0) in
                // a train at (-300, 100), with passenger_Parent at (0, -360), gives (-100, 460).
                passengerTweenPos.to = targetCarriage.transform.localPosition + targetCarriage.transform.parent.localPosition - passenger.transform.parent.localPosition;

                passengerTweenPos.PlayForward();

                // Staggers departures by 0.1 s per passenger.
                yield return new WaitForSeconds(0.1f);
            }

            yield return new WaitForSeconds(0.5f);

            bool isAllFilled = true;

            // Counts are read as label text; any carriage still showing "0" means one is empty.
            for (int i = 0; i < arr_Carriages.Length; i++) {
                if (arr_Carriages[i].transform.GetChild(1).GetComponent<UILabel>().text == "0") {
                    isAllFilled = false;
                    break;
                }
            }

            if (isAllFilled) {
                // Once all carriages are filled the submit button is raised, but only when
                // tutorialIndex is 0 or 3.
                if (tutorialIndex == 0 || tutorialIndex == 3) {
                    button_Submit.GetComponent<TweenRotation>().PlayForward();
                }
            }

            floor.GetComponent<TweenColor>().PlayReverse();
            yield return new WaitForSeconds(floor.GetComponent<TweenColor>().duration);

            // Tutorial step 1 is finished by the first completed move.
            if (bool_Tutorial && tutorialIndex == 1) {
                GoToNextTutorialStep();
            }

            // Cleared so the next selection starts empty; input reopens after a further 0.1 s.
            list_PassengerTweenSet.Clear();

            yield return new WaitForSeconds(0.1f);

            isPassengerMoving = false;
        }
    }

    /// <summary>
    /// Clears the highlight child and the pickup flag on every carriage of both trains, so only the
    /// given carriage is marked.
    /// </summary>
    public void TargetCarriageSet(GameObject carriage) {
        foreach (Transform _child in train1.transform) {
            _child.GetComponent<Carriage_P208>().isPickingUp = false;
            _child.GetChild(0).gameObject.SetActive(false);
        }

        foreach (Transform _child in train2.transform) {
            _child.GetComponent<Carriage_P208>().isPickingUp = false;
            _child.GetChild(0).gameObject.SetActive(false);
        }

        targetCarriage = carriage;

        // Names are the arr_Carriages indexes given in Question_SetUp; a non-numeric name makes
        // int.Parse throw FormatException.
        carriageNo = int.Parse(carriage.name);
        targetCarriage.transform.GetChild(0).gameObject.SetActive(true);
        targetCarriage.GetComponent<Carriage_P208>().isPickingUp = true;
    }

    IEnumerator Anim_TransportationEnter() {
        Debug.Log("Transport Enter");

        yield return new WaitForSeconds(0.25f);

        // The bus slides from wherever it stands to x = 0, keeping its height.
        busTweenPos.from = new Vector2(bus.transform.localPosition.x, bus.transform.localPosition.y);
        busTweenPos.to = new Vector2(0, bus.transform.localPosition.y);

        busTweenPos.ResetToBeginning();
        busTweenPos.PlayForward();
        GetComponent<AudioSource>().PlayOneShot(audio_Bus);
        yield return new WaitForSeconds(busTweenPos.duration + 0.5f);

        // Fisher–Yates shuffle: slot i swaps with a random slot in [i, Length), since the int
        // overload of Random.Range excludes its maximum. This gives passengers a random exit order
        // from the bus.
        for (int i = 0; i < arr_PassengersList.Length; i++) {
            GameObject arr_Object = arr_PassengersList[i];

            int randomIndex = Random.Range(i, arr_PassengersList.Length);
            arr_PassengersList[i] = arr_PassengersList[randomIndex];
            arr_PassengersList[randomIndex] = arr_Object;
        }

        foreach (GameObject arr_Object in arr_PassengersList) {
            // Each passenger starts at the bus, jittered by -5 to 5 on x, with its parent's y
            // subtracted so the start lies in the parent's space. The tween's 'to' was set to a
            // grid node in Question_SetUp.
            arr_Object.GetComponent<TweenPosition>().from = new Vector2(busTweenPos.to.x + Random.Range(-5, 6), busTweenPos.to.y - arr_Object.transform.parent.localPosition.y);

            arr_Object.gameObject.SetActive(true);
            arr_Object.GetComponent<TweenPosition>().PlayForward();

            GetComponent<AudioSource>().PlayOneShot(audio_Passenger);
            yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(passenger.GetComponent<TweenPosition>().duration);

        // The bus leaves to the mirror of its starting x, so a start of -800 exits at 800.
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

        // Shows the question, for example "12 ÷ 3", then pulses the label up and back.
        question_Object.transform.GetChild(1).GetComponent<UILabel>().text = peopleInt + " ÷ " + carriageInt;

        question_Object.transform.GetChild(1).GetComponent<TweenScale>().PlayForward();
        yield return new WaitForSeconds(question_Object.transform.GetChild(1).GetComponent<TweenScale>().duration);
        question_Object.transform.GetChild(1).GetComponent<TweenScale>().PlayReverse();
        yield return new WaitForSeconds(question_Object.transform.GetChild(1).GetComponent<TweenScale>().duration);

        if (bool_Tutorial && tutorialIndex == 0) {
            GoToNextTutorialStep();
        }

        // Mirrors the bus back to its starting side, for example 800 to -800, ready for the next
        // question's entrance.
        bus.transform.localPosition = new Vector2(-bus.transform.localPosition.x, bus.transform.localPosition.y);

        // The first train1 carriage is the target by default.
        TargetCarriageSet(train1.transform.GetChild(0).gameObject);

        // Pins each passenger tween at its current spot so later resets or re-enables leave
        // passengers on the platform instead of sending them back to the bus.
        foreach (GameObject arr_Object in arr_PassengersList) {
            arr_Object.GetComponent<TweenPosition>().from = arr_Object.transform.localPosition;
            arr_Object.GetComponent<TweenPosition>().to = arr_Object.transform.localPosition;

            arr_Object.GetComponent<TweenPosition>().ResetToBeginning();
        }

        // Input opens only after the whole entrance sequence.
        bool_Submitting = false;
    }

    public IEnumerator Anim_TransportationExit() {
        Debug.Log("Transport Exit");

        // Every passenger, including those already in carriages, shows its overlay as happy or sad
        // depending on the result.
        foreach (Transform _child in passenger_Parent.transform) {
            GameObject arr_Object = _child.transform.GetChild(1).gameObject;
            arr_Object.SetActive(true);

            if (bool_QuestionCorrect == true) {
                arr_Object.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = happy;
            } else {
                arr_Object.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = sad;
            }
        } 

        // Both trains leave in opposite directions, train1 to x = -3000 and train2 to x = 3000.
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

        // On a wrong answer every passenger walks off toward the side it stands on. Those at
        // exactly x = 0 pick a side at random, since Random.Range(0, 2) returns 0 or 1.
        if (bool_QuestionCorrect == false) {
            foreach (Transform _child in passenger_Parent.transform) {
                TweenPosition passengerTweenPos = _child.gameObject.GetComponent<TweenPosition>();

                if (_child.localPosition.x > 0) {
                    passengerTweenPos.from = _child.localPosition;
                    passengerTweenPos.to = new Vector2(3000, _child.localPosition.y);
                } else if (_child.localPosition.x < 0) {
                    passengerTweenPos.from = _child.localPosition;
                    passengerTweenPos.to = new Vector2(-3000, _child.localPosition.y);
                } else {
                    int randomIndex = Random.Range(0, 2);

                    if (randomIndex == 0) {
                        passengerTweenPos.from = _child.localPosition;
                        passengerTweenPos.to = new Vector2(3000, _child.localPosition.y);
                    } else {
                        passengerTweenPos.from = _child.localPosition;
                        passengerTweenPos.to = new Vector2(-3000, _child.localPosition.y);
                    }
                }

                // This duration stays on each passenger until Question_SetUp destroys the
                // passengers for the next question.
                passengerTweenPos.duration = 1f;

                passengerTweenPos.ResetToBeginning();
                passengerTweenPos.PlayForward();
            }
        }

        // Pads the coroutine to roughly two seconds in total after the trains set off.
        yield return new WaitForSeconds(2f - train1TweenPos.duration);
    }

    public void Button_Submit() {
        StartCoroutine(Anim_Submit());
    }

    /// <summary>
    /// Builds one question: sizes and fills the grid, spawns passengers and carriages, then starts
    /// the entrance animation. Leftovers from the previous question are destroyed first.
    /// </summary>
    void Question_SetUp() {
        Debug.Log("Setting Up Question");

        // Difficulty comes from the current question when data exists, even in the tutorial;
        // otherwise it is "2".
        if (questionData != null) {
            difficulty = GetCurrentQuestion().difficulty;
        } else {
            difficulty = "2";
        }

        if (bool_Tutorial == true || questionData == null) {
            GenerateDummyQuestions();
        } else {
            Debug.Log("Question Found");
            // Both parameters are parsed as integers, so non-numeric text throws FormatException.
            peopleInt = int.Parse(GetCurrentQuestion().question_param_1);
            carriageInt = int.Parse(GetCurrentQuestion().question_param_2);
        }

        offsetX = 0.9f;
        offsetY = 0.9f;

        // For 12 ÷ 3, difficulties 1 and 3 give 3 columns of 4, and difficulties 2 and 4 give 4
        // columns of 3. Difficulty 3 then adds a row and difficulty 4 adds a column, leaving one
        // spare node per column or row.
        if (!bool_Tutorial) {
            if (difficulty == "1" || difficulty == "3") {
                grid_Width = carriageInt;
                grid_Height = peopleInt / carriageInt;
            } else if (difficulty == "2" || difficulty == "4") {
                grid_Width = peopleInt / carriageInt;
                grid_Height = carriageInt;
            } else {
                grid_Width = 11;
                grid_Height = 6;
            }

            if (difficulty == "3") {
                grid_Height++;
            } else if (difficulty == "4") {
                grid_Width++;
            }
        }

        // A divisor of 0 throws DivideByZeroException at the first division reached.
        answer = (peopleInt / carriageInt).ToString();

        Debug.Log("Question: " + peopleInt + "/ " + carriageInt);
        Debug.Log("Answer: " + answer);

        // Counts placed passengers; it doubles as the next arr_PassengersList index.
        int blankInt = 0;

        grid_NodeArray = new GameObject[grid_Width, grid_Height];

        // Destroy takes effect at the end of the frame, so old children stay in the hierarchy for
        // now. New ones are appended after them, which is why later code takes the last child.
        foreach (Transform _child in node_Parent.transform) {
            Destroy(_child.gameObject);
        }

        foreach (Transform _child in passenger_Parent.transform) {
            Destroy(_child.gameObject);
        }

        for (int y = 0; y < grid_Height; y++) {
            for (int x = 0; x < grid_Width; x++) {
                grid_NodeArray[x, y] = NGUITools.AddChild(node_Parent, node);
                grid_NodeArray[x, y].name = "Node [" + x + ", " + y + "]";

                // Centres the grid on the parent. With 2 columns, node width 100 and offset 0.9, x
                // is -45 and 45; row 0 sits highest.
                grid_NodeArray[x, y].transform.localPosition = (new Vector2(
                    (-(grid_Width - 1) * (node.GetComponent<UIWidget>().width * offsetX) / 2) + node.GetComponent<UIWidget>().width * offsetX * x, 
                    ((grid_Height - 1) * (node.GetComponent<UIWidget>().height * offsetY) / 2) - node.GetComponent<UIWidget>().height * offsetY * y));
            }
        }

        if (!bool_Tutorial) {
            if (difficulty == "3") {
                Debug.Log("Pattern Difficulty 3");

                // Each column hides one node, the bottom one for odd x and the top one for even x,
                // leaving exactly the quotient per column. For 12 ÷ 3 that is 15 nodes minus 3,
                // giving 12.
                for (int x = 0; x < grid_Width; x++) {
                    if (x % 2 > 0) {
                        grid_NodeArray[x, grid_Height - 1].SetActive(false);
                    } else {
                        grid_NodeArray[x, 0].SetActive(false);
                    }
                }
            } else if (difficulty == "4") {
                Debug.Log("Pattern Difficulty 4");

                // Each row hides one node, the first column for odd y and the last for even y, so
                // each row keeps the quotient.
                for (int y = 0; y < grid_Height; y++) {
                    if (y % 2 > 0) {
                        grid_NodeArray[0, y].SetActive(false);
                    } else {
                        grid_NodeArray[grid_Width - 1, y].SetActive(false);
                    }
                }
            } else if (difficulty == "5") {
                Debug.Log("Pattern Difficulty 5");

                int blankCount = 0;

                // Hides random active nodes until exactly peopleInt remain active out of the 66.
                // Picks that land on an already hidden node are retried.
                while (blankCount < grid_Width * grid_Height - peopleInt) {
                    int x = Random.Range(0, grid_Width);
                    int y = Random.Range(0, grid_Height);

                    if (grid_NodeArray[x, y].activeSelf == true) {
                        grid_NodeArray[x, y].SetActive(false);
                        blankCount++;
                    }
                }

                Debug.Log("Blank Int: " + blankCount);
            }
        }

        arr_PassengersList = new GameObject[peopleInt];

        for (int y = 0; y < grid_Height; y++) {
            for (int x = 0; x < grid_Width; x++) {
                // Active nodes are filled row by row until peopleInt passengers exist.
                if (blankInt < peopleInt) {
                    if (grid_NodeArray[x, y].activeSelf == true) {
                        NGUITools.AddChild(passenger_Parent, passenger);
                        // AddChild appends, so the newest passenger is the last child even while
                        // destroyed siblings are still present.
                        GameObject arr_Object = passenger_Parent.transform.GetChild(passenger_Parent.transform.childCount - 1).gameObject;

                        arr_Object.GetComponent<TweenPosition>().to = grid_NodeArray[x, y].transform.localPosition;
                        // Any sprite in the list can be chosen, since the int overload of
                        // Random.Range excludes its maximum.
                        arr_Object.GetComponent<UI2DSprite>().sprite2D = list_PassengerSprites[Random.Range(0, list_PassengerSprites.Count)];

                        arr_PassengersList[blankInt] = arr_Object;

                        blankInt++;
                    }
                }
            }
        }

        // Passengers stay hidden until the bus drops them off.
        foreach (GameObject arr_Object in arr_PassengersList) {
            arr_Object.SetActive(false);
        }

        // Both parents share one position, so a node's local position can serve directly as its
        // passenger's target.
        passenger_Parent.transform.localPosition = (node_Parent.transform.localPosition = new Vector2(0, -360));

        carriageNo = 0;

        train1TweenPos.from = train1.transform.localPosition;
        // Train1 stops with its centre half its width inside x = -540, and train2 mirrors this at
        // 540.
        train1TweenPos.to = new Vector2(-540 + train1.GetComponent<UIWidget>().width / 2, train1.transform.localPosition.y);

        train1TweenPos.ResetToBeginning();

        train2TweenPos.from = train2.transform.localPosition;
        train2TweenPos.to = new Vector2(540 - train2.GetComponent<UIWidget>().width / 2, train2.transform.localPosition.y);

        train2TweenPos.ResetToBeginning();

        arr_Carriages = new GameObject[carriageInt];

        foreach (Transform _child in train1.transform) {
            Destroy(_child.gameObject);
        }

        foreach (Transform _child in train2.transform) {
            Destroy(_child.gameObject);
        }

        if (carriageInt % 2 > 0) {
            train1CarriageCount = (carriageInt / 2) + 1;
        } else {
            train1CarriageCount = carriageInt / 2;
        }

        for (int i = 0; i < train1CarriageCount; i++) {
            NGUITools.AddChild(train1, carriage);

            GameObject go = train1.transform.GetChild(train1.transform.childCount - 1).gameObject;

            go.GetComponent<Carriage_P208>().manager = this;
            // Train1 carriages run right of the train at 1, 2, 3 carriage widths and are flipped;
            // train2 carriages run left.
            go.transform.localPosition = new Vector2(carriage.GetComponent<UIWidget>().width * (i + 1), 0);
            go.GetComponent<UI2DSprite>().sprite2D = carriage1;
            go.GetComponent<UI2DSprite>().flip = UIBasicSprite.Flip.Horizontally;

            // Names match array indexes, train1 first (0 to n1-1) and then train2, so
            // TargetCarriageSet can recover the index.
            arr_Carriages[carriageNo] = go.gameObject;
            arr_Carriages[carriageNo].name = carriageNo.ToString();
            carriageNo++;
        }

        for (int i = 0; i < carriageInt / 2; i++) {
            NGUITools.AddChild(train2, carriage);

            GameObject go = train2.transform.GetChild(train2.transform.childCount - 1).gameObject;

            go.transform.localPosition = new Vector2(-carriage.GetComponent<UIWidget>().width * (i + 1), 0);
            go.GetComponent<UI2DSprite>().sprite2D = carriage1;
            go.GetComponent<Carriage_P208>().manager = this;

            arr_Carriages[carriageNo] = go.gameObject;
            arr_Carriages[carriageNo].name = carriageNo.ToString();
            carriageNo++;
        }

        carriageNo = 0;

        // Every carriage starts without its highlight until TargetCarriageSet marks the first one.
        foreach (GameObject arr_Object in arr_Carriages) {
            arr_Object.transform.GetChild(0).gameObject.SetActive(false);
        }

        // Parks the selector below the visible area.
        selector.transform.localPosition = new Vector2(0, -1100);

        StartCoroutine(Anim_TransportationEnter());
    }

    IEnumerator Question_Submit() {
        Debug.Log("Question Submit");

        // A correct answer raises the count and, for example, 3 correct gives the score text
        // "3000"; a count of 0 leaves the score unchanged.
        GameManager_ZapZapMath.JsonAnswer userAnswer = new GameManager_ZapZapMath.JsonAnswer();

        if (bool_QuestionCorrect == true) {
            ShowCorrect();
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);

            IncreaseUserCorrectCount();

            userAnswer.correct = "1";

            ShowCorrect();
        } else {
            ShowWrong();
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);

            userAnswer.correct = "0";

            ShowWrong();
        }

        yield return new WaitForSeconds(1.0f);

        UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, string.Empty, string.Empty);

        yield return new WaitForSeconds(0.5f);

        int _userCorrectCount = GetUserCorrectCount();

        if (_userCorrectCount > 0) {
            SetUserScore(_userCorrectCount.ToString() + "000");
        }

        GameObject _userScoreObject = GetUserScoreObject();

        TweenScale.Begin(_userScoreObject, 0.4f, new Vector3(1.3f, 1.3f, 1.3f));
        yield return new WaitForSeconds(0.4f);
        TweenScale.Begin(_userScoreObject, 0.4f, Vector3.one);

        yield return new WaitForSeconds(0.5f);

        // An answer record is added only when a real question exists, since dummy questions have
        // no id.
        if (questionData != null) {
            userAnswer.question_id = GetCurrentQuestion().id;
            userAnswer.answer = submission;

            AddUserAnswerIntoList(userAnswer);

            Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);
        }

        // In accuracy mode a wrong answer resets the count and ends the game; otherwise play moves on.
        if (bool_QuestionCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
            ResetUserCorrectCount();
            EndGame();
        } else {
            NextQuestion();
        }
    }

    /// <summary>
    /// Tutorial submissions never score. The index jumps to at least the second-to-last step; for
    /// example, with five step objects it becomes 3.
    /// </summary>
    IEnumerator Question_TutorialSubmit() {
        Debug.Log("Question Tutorial Submit");

        if (bool_Tutorial && tutorialIndex < tutorialStepObjectList.Count - 2) {
            tutorialIndex = tutorialStepObjectList.Count - 2;
        }

        if (bool_QuestionCorrect == true) {
            ShowCorrect();
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);

            yield return new WaitForSeconds(2f);

            // On success the index moves to the last step, whose trigger was wired in OnStart. The
            // tutorial then ends and RunNextQuestionAnimation sets up a real question.
            tutorialIndex++;
            GoToNextTutorialStep();

            bool_Tutorial = false;
        } else {
            ShowWrong();
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);

            yield return new WaitForSeconds(2f);

            // On failure GoToNextTutorialStep shows the current step again and, in TUTORIAL
            // status, increments the index, which this decrement undoes. Because bool_Tutorial
            // stays true, another dummy question follows.
            GoToNextTutorialStep();
            tutorialIndex--;
        }

        RunNextQuestionAnimation();
    }

    /// <summary>
    /// Hides every step and shows the one at tutorialIndex, or starts the game once the index runs
    /// past the list.
    /// </summary>
    public void GoToNextTutorialStep() {
        foreach (GameObject _object in tutorialStepObjectList) {
            _object.SetActive(false);
        }

        if (tutorialIndex < tutorialStepObjectList.Count) {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        } else {
            StartGame();
        }

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {
            tutorialIndex++;
        } else {
            tutorialIndex = 0;
        }
    }

    /// <summary>
    /// JSON shape: data.questions carries each question's two parameters as strings, the dividend
    /// first and the divisor second.
    /// </summary>
    public class JsonResponse_P208 : JsonResponse {
        public ResponseData_P208 data { get; set; }
    }

    public class ResponseData_P208 : ResponseData {
        public List<ResponseQuestion_P208> questions { get; set; }
    }

    public class ResponseQuestion_P208 : ResponseQuestion {
        public string question_param_1 { get; set; }
        public string question_param_2 { get; set; }
    }
}
