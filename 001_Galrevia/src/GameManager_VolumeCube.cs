/*
 * Runs a volume-counting round: it shows a 3D bundle of unit cubes, lets the player turn it by
 * dragging, and takes a count entered with hold-to-repeat up and down buttons.
 * DeserializeObjectFromJson stores the question payload, and in adaptive mode it also reports how
 * many questions each difficulty has. The start, play and next-question hooks each start
 * GameLoopAnswerInput. That coroutine reads GetCurrentQuestion, builds the cubes with
 * CubeGenerationFixed or CubeGenerationRandom, and polls input every frame until a positive answer
 * is submitted. It then writes playerAnswer and calls SubmitAnswer. The submit hooks start
 * GameResult, which compares playerAnswer with the question, plays the feedback, records the
 * answer and moves on. The public button methods set flags that the coroutines poll, and
 * CubeShatter reads listObjectCubeItem as GameResult left it.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;

public class GameManager_VolumeCube : GameManager_ZapZapMath
{
    /// <summary>
    /// Payload shape for this game: data carries a flat question list for normal mode and
    /// per-difficulty groups for adaptive mode.
    /// </summary>
    public class JsonResponse_P276 : JsonResponse
    {
        public ResponseData_P276 data { get; set; }
    }
    public class ResponseData_P276 : ResponseData
    {
        /// <summary>
        /// Flat list used in normal mode, indexed by GetCurrentQuestionIndex.
        /// </summary>
        public List<ResponseQuestion_P276> questions { get; set; }
        /// <summary>
        /// Questions grouped by difficulty; GetQuestions searches this list, and adaptive setup
        /// counts the questions in each group.
        /// </summary>
        public List<ResponseData_P276_Question> all_questions { get; set; }
    }
    public class ResponseData_P276_Question
    {
        /// <summary>
        /// Kept as a string, but DeserializeObjectFromJson runs int.Parse on it, so it must be
        /// numeric. GetQuestions matches it against an int's ToString, so "3" matches and "03" does
        /// not.
        /// </summary>
        public string difficulty { get; set; }
        public List<ResponseQuestion_P276> questions { get; set; }
    }
    /// <summary>
    /// The three numbers are the cube's width, height and length as strings. If any of them is "0",
    /// GameLoopAnswerInput instead builds a random shape of answer cubes.
    /// </summary>
    public class ResponseQuestion_P276 : ResponseQuestion
    {
        public string number_1;
        public string number_2;
        public string number_3;
    }

    private JsonResponse_P276 questionData;

    /// <summary>
    /// Filled by GenerateDummyQuestions and read by GetCurrentQuestion when useDummyData is set.
    /// </summary>
    private List<ResponseQuestion_P276> dummyQuestionList = new List<ResponseQuestion_P276>();

    public TweenPosition tweenPositionStart;
    public TweenAlpha screenFlash;

    public GameObject objectDraggableBox;
    private Vector3 objectDraggableBoxInitialPosition;
    public GameObject pivotObjectCubeBundle;
    public GameObject objectCubeItemPrefab;
    public GameObject objectCubeItemNoGapPrefab;
    public TextMesh[] labelObjectCubeDimensionLengths;
    public GameObject objectCubeItemFailPrefab;
    /// <summary>
    /// Degrees of rotation applied per unit the draggable box is moved away from its rest position.
    /// </summary>
    public float pivotObjectCubeRotationRate = 0.5f;
    /// <summary>
    /// Seconds without dragging before the bundle starts turning on its own.
    /// </summary>
    public float pivotObjectCubeRotationAutoIdleTime = 4.0f;
    /// <summary>
    /// Both the cap on auto-rotation degrees per frame and the divisor in its ramp-up step.
    /// </summary>
    public float pivotObjectCubeRotationAutoIdleRate = 0.1f;
    /// <summary>
    /// Cubes currently on screen; rebuilt for each question and read by CubeShatter to place the
    /// fragments.
    /// </summary>
    private List<GameObject> listObjectCubeItem = new List<GameObject>();

    /// <summary>
    /// Fragment scale at spawn; fragments shrink from this to zero.
    /// </summary>
    public float cubeFailScaleInitial = 0.5f;
    /// <summary>
    /// Shrink speed, so a shatter lasts 1/rate seconds: 0.5 gives 2 seconds, which GameResult's
    /// wait also covers.
    /// </summary>
    public float cubeFailScaleChangeRate = 0.5f;
    public float cubeFailForce = 1.0f;

    public UILabel labelAnswerInputValue;
    public TweenScale tweenerValueChange;
    public UI2DSprite spriteScreenCover;
    public GameObject[] objectTutorialResult;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    /// <summary>
    /// Tutorial drag magnitude is accumulated and compared against this value.
    /// </summary>
    public float tutorialDragRequirement = 200;
    /// <summary>
    /// Index of the next tutorial step object that GoToNextTutorialStep shows; GameResult resets it
    /// to 0 when the tutorial repeats.
    /// </summary>
    private int tutorialIndex;

    public SpriteRenderer spriteScreenPulser;
    public float spriteScreenPulserMaxAlpha = 0.2f;
    public float spriteScreenPulserAdjustRate = 0.3f;

    public AudioClip clipCorrect;
    public AudioClip clipEntrance;
    public AudioClip clipIncorrect;
    public AudioClip clipButtonTap;

    public GameObject objectPremotionHand;
    /// <summary>
    /// Seconds without value-button presses or drags while the hand hint is in use;
    /// GameLoopAnswerInput shows the hint once this passes a difficulty-based threshold.
    /// </summary>
    private float floatIdleTimer = 0f;

    //add the reference variable for the two panels
    public CorrectAnswerDisplay panelAnswerDisplay;

    public UILabel labelAnswerDisplay;

    public int dummyQuestionSize = 3;

    /// <summary>
    /// Written by GameLoopAnswerInput just before SubmitAnswer, then compared as a string with the
    /// question's answer in GameResult.
    /// </summary>
    private string playerAnswer = string.Empty;

    /// <summary>
    /// Hold-to-repeat timing: a press steps at once, then again after buttonHoldLengthFirst
    /// seconds, then every buttonHoldLengthAfter seconds. With 0.4 and 0.1, steps come at 0s, 0.4s,
    /// 0.5s, 0.6s and so on.
    /// </summary>
    public float buttonHoldLengthFirst = 0.4f;
    public float buttonHoldLengthAfter = 0.1f;
    public float labelAnswerDisplayCorrectInterval = 0.6f;
    public float spriteScreenCoverOpacityAdjustRate = 1.2f;
    /// <summary>
    /// Set by the public button methods and polled once per frame by the coroutines;
    /// GameLoopAnswerInput clears all three when a question starts.
    /// </summary>
    private bool tappedSubmit = false;
    private bool tappedValueUp = false;
    private bool tappedValueDown = false;
    /// <summary>
    /// Stores the parsed payload. In adaptive mode it passes the data to the adaptive manager when
    /// online, and always registers a count per difficulty, keyed by the parsed difficulty.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P276>(jsonString);
                if (GameSetting.IsAdaptiveLearningMode())
        {
            // Initialize the adaptive learning manager with data

            if (AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            Dictionary<int, int> totalQuestionsPerDifficulty = new Dictionary<int, int>();

            int totalCountOfDifficulties = questionData.data.all_questions.Count;
            for (int i = 0; i < totalCountOfDifficulties; i++)
            {
                // Dictionary.Add throws if two groups share a difficulty value, and int.Parse
                // throws on a non-numeric difficulty.
                totalQuestionsPerDifficulty.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsPerDifficulty);
        }
    }
    /// <summary>
    /// Linear search for the group whose difficulty string equals the argument; returns null when
    /// none matches, and the caller indexes the result directly.
    /// </summary>
    private List <ResponseQuestion_P276> GetQuestions(string difficulty)
    {
        int totalCountOfDifficulties = questionData.data.all_questions.Count;
        for (int i = 0; i < totalCountOfDifficulties; i++)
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
    /// Picks the question in this order: a fixed synthetic question in the tutorial, the dummy list
    /// when useDummyData is set, the flat list in normal mode, or the adaptive manager's difficulty
    /// and index. Any other mode falls through to the synthetic question too. That question has all
    /// dimensions "0" and answer "3", so it always renders as a random shape of three cubes.
    /// </summary>
    protected ResponseQuestion_P276 GetCurrentQuestion()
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
                    List<ResponseQuestion_P276> currentDifficultyQuestions = GetQuestions(currentDifficultyLevel.ToString());
                    int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return currentDifficultyQuestions[currentQuestionIndex];
                }
            }
            else
            {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }

        //If it is a tutorial run, we return a dummy question instead of the real question data
        return new ResponseQuestion_P276()
        {
            id = "0",
            difficulty = "3", //This is the difficulty that is used for the tutorial data.
            question = "What is the volume?",
            number_1 = "0",
            number_2 = "0",
            number_3 = "0",
            answer = "3"

        };
    }
    /// <summary>
    /// Hides the overlay, the dimension labels and the hint before any question, and starts the
    /// endless background pulse.
    /// </summary>
    protected override void OnStart()
    {
        spriteScreenCover.gameObject.SetActive(false);
        foreach (TextMesh layerTextMesh in labelObjectCubeDimensionLengths) layerTextMesh.gameObject.SetActive(false);
        // Rest position of the drag handle; the input loop snaps the handle back here each time it
        // turns a drag into rotation.
        objectDraggableBoxInitialPosition = objectDraggableBox.transform.localPosition;

        labelAnswerInputValue.text = "0";

        if (objectPremotionHand != null) objectPremotionHand.SetActive(false);

        if (SingletonForScene<VoiceOverAssetBundleManager>.Instance != null)
        {
            SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
        }

        StartCoroutine(ScreenPulsingEffect());
    }
    /// <summary>
    /// In adaptive mode, a newly initialized or replayed question is routed to
    /// ProceedToPlayingGame, which starts a fresh input loop.
    /// </summary>
    protected override void SetUpGame()
    {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = ProceedToPlayingGame;
            AdaptiveLearningManager.Instance.onQuestionReplayed = ProceedToPlayingGame;
        }
    }
    protected override void OnJsonDataDeserialized()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }
    /// <summary>
    /// Each entry point into play starts its own GameLoopAnswerInput; the coroutine resets the
    /// scene at its start.
    /// </summary>
    protected override void OnGameStarted()
    {
        StartCoroutine(GameLoopAnswerInput(false));
    }
    protected override void OnGameEnded()
    {

    }
    protected override void InitializeQuestion()
    {
        
    }
    /// <summary>
    /// Runs the same input loop in tutorial mode, which adds the step-object checks.
    /// </summary>
    protected override void ProceedToGameTutorial()
    {
        StartCoroutine(GameLoopAnswerInput(true));
    }
    protected override void ProceedToPlayingGame()
    {
        StartCoroutine(GameLoopAnswerInput(false));
    }
    protected override void OnAnswerSubmitted()
    {
    }
    /// <summary>
    /// The result coroutine reads playerAnswer, so it relies on GameLoopAnswerInput having written
    /// it before SubmitAnswer.
    /// </summary>
    protected override void RunSubmittingAnswer()
    {
        StartCoroutine(GameResult(false));
    }
    protected override void RunSubmittingAnswerForTutorial()
    {
        StartCoroutine(GameResult(true));
    }
    protected override void RunNextQuestionAnimation()
    {
        StartCoroutine(GameLoopAnswerInput(false));
    }

    /// <summary>
    /// Builds five questions, independent of dummyQuestionSize. Each one is randomly either a
    /// random shape of 1 to 64 cubes (Range's int upper bound is exclusive) or a box whose sides
    /// are each 1 to 8.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        for (int i = 0; i < 5; i++)
        {
            ResponseQuestion_P276 tempQuestionSet = new ResponseQuestion_P276();
            tempQuestionSet.id = i.ToString();
            tempQuestionSet.question = "What is the volume?";
            int questionType = UnityEngine.Random.Range(0, 2);
            switch (questionType)
            {
                // Range(0, 2) only returns 0 or 1, so default only shares case 0's body.
                default:
                case 0:
                    {
                        tempQuestionSet.number_1 = "0";
                        tempQuestionSet.number_2 = "0";
                        tempQuestionSet.number_3 = "0";
                        tempQuestionSet.answer = UnityEngine.Random.Range(1, 65).ToString();
                        tempQuestionSet.difficulty = "3";
                        break;
                    }
                case 1:
                    {
                        // The box sides are redrawn until their product is at most 99, the most
                        // the input can show; for example 5×5×4 = 100 is rejected.
                        do
                        {
                            int xValue = UnityEngine.Random.Range(1, 9);
                            int yValue = UnityEngine.Random.Range(1, 9);
                            int zValue = UnityEngine.Random.Range(1, 9);
                            tempQuestionSet.number_1 = xValue.ToString();
                            tempQuestionSet.number_2 = yValue.ToString();
                            tempQuestionSet.number_3 = zValue.ToString();
                            tempQuestionSet.answer = (xValue * yValue * zValue).ToString();
                            tempQuestionSet.difficulty = "5";
                        }
                        while (int.Parse(tempQuestionSet.answer) > 99);
                        break;
                    }
            }
            dummyQuestionList.Add(tempQuestionSet);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only sets a flag; the running coroutine consumes it on its next frame.
    /// </summary>
    public void TapButtonSubmit()
    {
        tappedSubmit = true;
    }

    /// <summary>
    /// Hold-on and hold-off pairs keep the flag true for as long as the button is held, which
    /// drives the repeat timing.
    /// </summary>
    public void ButtonHoldOnValueUp()
    {
        tappedValueUp = true;
    }

    public void ButtonHoldOffValueUp()
    {
        tappedValueUp = false;
    }

    public void ButtonHoldOnValueDown()
    {
        tappedValueDown = true;
    }

    public void ButtonHoldOffValueDown()
    {
        tappedValueDown = false;
    }

    /// <summary>
    /// Per-question coroutine: builds the cube bundle, waits 0.6 s for the entrance, then loops one
    /// frame at a time over drag rotation, idle auto-rotation, value stepping, submit and the hint.
    /// It exits only on a submit with a value above zero.
    /// </summary>
    private IEnumerator GameLoopAnswerInput(bool isTutorial = false)
    {
        ResponseQuestion_P276 _question = GetCurrentQuestion();
        // This one difficulty value selects the prefab, whether dimension labels appear, and how
        // soon the hand hint shows.
        int difficulty = GetPlayingDifficultyLevel();

        int playerInputAnswer = 0;

        float buttonHeld = 0;

        float idlePeriod = pivotObjectCubeRotationAutoIdleTime;
        float currentAutoRotationRate = 0f;

        int objectWidth = 1;
        int objectHeight = 1;
        int objectLength = 1;
        float objectScale = 1;
        string tempCubeItemCoordString;

        List<string> objectCubeItemCoords = new List<string>();

        float tutorialDragAmount = 0f;

        //Random generation triggers if any of the dimensions is 0
        if (int.Parse(_question.number_1) == 0 || int.Parse(_question.number_2) == 0 || int.Parse(_question.number_3) == 0)
        {
            Debug.Log("Automatic cube generation.");
            // The answer is used as the cube count, so the random shape always holds exactly the
            // expected volume.
            tempCubeItemCoordString = CubeGenerationRandom(int.Parse(_question.answer));
            string[] tempStringSplitted = tempCubeItemCoordString.Split(';');
            foreach (string stringTemp in tempStringSplitted)
            {
                Debug.Log(stringTemp);
                objectCubeItemCoords.Add(stringTemp);
            }
        }
        else
        {
            Debug.Log("Manual cube generation.");
            // Fixed dimensions give a full width×height×length grid of coordinates.
            tempCubeItemCoordString = CubeGenerationFixed(int.Parse(_question.number_1), int.Parse(_question.number_2), int.Parse(_question.number_3));
            string[] tempStringSplitted = tempCubeItemCoordString.Split(';');
            foreach (string stringTemp in tempStringSplitted)
            {
                Debug.Log(stringTemp);
                objectCubeItemCoords.Add(stringTemp);
            }
        }

        floatIdleTimer = 0f;

        labelAnswerInputValue.text = "0";
        objectDraggableBox.transform.localPosition = objectDraggableBoxInitialPosition;
        pivotObjectCubeBundle.transform.rotation = Quaternion.Euler(Vector3.zero);
        foreach (TextMesh layerTextMesh in labelObjectCubeDimensionLengths) layerTextMesh.gameObject.SetActive(false);

        // The previous question's cubes are destroyed before the new ones are spawned.
        foreach (GameObject objectItem in listObjectCubeItem) Destroy(objectItem.gameObject);
        listObjectCubeItem.Clear();
        // Scale is reset to one so that the cube coordinates below are placed in whole unit steps
        // before the fit scaling is applied.
        pivotObjectCubeBundle.transform.localScale = Vector3.one;

        foreach (string cubeCoord in objectCubeItemCoords)
        {
            string[] cubeCoordSplitted = cubeCoord.Split(',');

            //update max width, height and depth of the cube object by checking the coordinates of the cube item that has the highest x, y, z
            if ((int.Parse(cubeCoordSplitted[0]) + 1) > objectWidth)
            {
                objectWidth = int.Parse(cubeCoordSplitted[0]) + 1;
            }
            if ((int.Parse(cubeCoordSplitted[1]) + 1) > objectHeight)
            {
                objectHeight = int.Parse(cubeCoordSplitted[1]) + 1;
            }
            if ((int.Parse(cubeCoordSplitted[2]) + 1) > objectLength)
            {
                objectLength = int.Parse(cubeCoordSplitted[2]) + 1;
            }

            //Change the prefab used to generate the cube item depending on the difficulty level. Difficulty level 1, 2 and 3 will use the original one with gap, others use the no gap prefab.
            GameObject newCubeItem;
            // The prefab choice, the dimension labels and the hint delay all read the difficulty,
            // from the adaptive manager or in normal mode the player.
            if (difficulty <= 3)
            {
                // Difficulty 1 to 3 uses the gapped prefab, so single cubes are easier to count.
                newCubeItem = Instantiate(objectCubeItemPrefab);
            }
            else
            {
                newCubeItem = Instantiate(objectCubeItemNoGapPrefab);
            }

            newCubeItem.transform.SetParent(pivotObjectCubeBundle.transform);
            // Coordinates come from the "x,y,z" strings built by the generators, one unit apart.
            newCubeItem.transform.localPosition = new Vector3(float.Parse(cubeCoordSplitted[0]), float.Parse(cubeCoordSplitted[1]), float.Parse(cubeCoordSplitted[2]));
            listObjectCubeItem.Add(newCubeItem);
        }

        //Adjust the position of the cube item to make the rotation pivot on its center
        foreach (GameObject item in listObjectCubeItem)
        {
            // Shifting each cube by -(n-1)/2 per axis centres the bundle on its pivot; for width
            // 3, x values 0, 1, 2 become -1, 0, 1.
            item.transform.localPosition += new Vector3((objectWidth - 1) * -0.5f, (objectHeight - 1) * -0.5f, (objectLength - 1) * -0.5f);
        }

        // Labels appear only above difficulty 3, where the gapless prefab makes counting cubes
        // harder.
        if (difficulty > 3)
        {
            //Enable the dimension length labels
            foreach (TextMesh layerTextMesh in labelObjectCubeDimensionLengths) layerTextMesh.gameObject.SetActive(true);
            // Label texts come from the question's numbers, not from the measured bounds.
            labelObjectCubeDimensionLengths[0].text = _question.number_1;
            labelObjectCubeDimensionLengths[1].text = _question.number_2;
            labelObjectCubeDimensionLengths[2].text = _question.number_3;

            //Adjust the positions of the labels, randomize them to either one of the six sides of the cube (either height, width or depth)
            labelObjectCubeDimensionLengths[0].transform.localPosition = new Vector3(
                0,
                ((objectHeight * 0.5f) + 0.5f) * (1f - UnityEngine.Random.Range(0, 2) * 2),
                ((objectLength * 0.5f) + 0.5f) * (1f - UnityEngine.Random.Range(0, 2) * 2)
                );
            // 1 - Range(0,2)*2 yields +1 or -1, so each label sits just outside the box on a
            // random side, at half the size plus 0.5. For height 3 that is y = ±2. Each label is
            // centred on the axis it names.
            labelObjectCubeDimensionLengths[1].transform.localPosition = new Vector3(
                ((objectWidth * 0.5f) + 0.5f) * (1f - UnityEngine.Random.Range(0, 2) * 2),
                0,
                ((objectLength * 0.5f) + 0.5f) * (1f - UnityEngine.Random.Range(0, 2) * 2)
                );
            labelObjectCubeDimensionLengths[2].transform.localPosition = new Vector3(
                ((objectWidth * 0.5f) + 0.5f) * (1f - UnityEngine.Random.Range(0, 2) * 2),
                ((objectHeight * 0.5f) + 0.5f) * (1f - UnityEngine.Random.Range(0, 2) * 2),
                0
                );


            //Rotate the label to a random orientation
            foreach (TextMesh layerTextMesh in labelObjectCubeDimensionLengths)
            {
                layerTextMesh.transform.localRotation = UnityEngine.Random.rotation;
            }
        }
        


        //Apply a random rotation to the cube item bundle
        pivotObjectCubeBundle.transform.rotation = UnityEngine.Random.rotation;

        //Automatically fit the cube (by scaling it) to the screen
        objectScale = objectWidth;
        // Scale by the largest dimension so the whole bundle fits one unit; a 4×2×3 shape gets
        // scale 1/4.
        if (objectHeight > objectScale)
        {
            objectScale = objectHeight;
        }
        if (objectLength > objectScale)
        {
            objectScale = objectLength;
        }
        pivotObjectCubeBundle.transform.localScale = Vector3.one * 1.0f / objectScale;

        // Clears taps made during the previous result screen so they don't count on this question.
        tappedSubmit = tappedValueUp = tappedValueDown = false;

        tweenPositionStart.PlayForward();

        GetSoundManager().PlaySoundEffect(clipEntrance);

        // Gives the entrance tween time to play before input is accepted.
        yield return new WaitForSeconds(0.6f);

        if (isTutorial)
        {
            tutorialStepObjectList[0].SetActive(true);
        }

        if (GameSetting.IsAdaptiveLearningMode())
        {
            // Tells the adaptive manager that input is now open.
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }

        while (true)
        {
            // Each frame the handle has moved more than one unit, its offset becomes a rotation
            // and the handle snaps back. An offset of (10, 0) at rate 0.5 rotates by (0, -5, 0).
            if (Vector3.Distance(objectDraggableBox.transform.localPosition, objectDraggableBoxInitialPosition) > 1f)
            {
                Vector3 cubeFitOffset = (objectDraggableBox.transform.localPosition - objectDraggableBoxInitialPosition) * pivotObjectCubeRotationRate;
                //calculate the position of the object draggable and rotate the whole cube bundle according to that
                pivotObjectCubeBundle.transform.Rotate(cubeFitOffset.y, -cubeFitOffset.x, 0);
                //return the draggable object to its initial position
                objectDraggableBox.transform.localPosition = objectDraggableBoxInitialPosition;
                // Dragging stops auto-rotation and restarts the idle countdown.
                idlePeriod = 0;
                currentAutoRotationRate = 0;

                if (isTutorial)
                {
                    // Drag magnitude is accumulated for the tutorial requirement check.
                    tutorialDragAmount += cubeFitOffset.magnitude;
                    if (tutorialDragAmount > tutorialDragRequirement)
                    {
                    }
                }
            }
            else
            {
                // When idle, the rate grows each frame by deltaTime / rate / 4 up to the cap. With
                // 0.1 at 60 fps that is about 0.042 per frame, so it reaches 0.1 degrees per frame
                // within three frames.
                idlePeriod += Time.deltaTime;
                if (idlePeriod > pivotObjectCubeRotationAutoIdleTime)
                {
                    currentAutoRotationRate += (Time.deltaTime / pivotObjectCubeRotationAutoIdleRate / 4f); //increase the rotation rate gradually before it stalls at its max speed
                    if (currentAutoRotationRate > pivotObjectCubeRotationAutoIdleRate)
                    {
                        currentAutoRotationRate = pivotObjectCubeRotationAutoIdleRate;
                    }
                    pivotObjectCubeBundle.transform.Rotate(0, currentAutoRotationRate, 0);
                }
            }

            if (tappedValueUp)
            {
                floatIdleTimer = 0f;
                // A negative buttonHeld marks a fresh press, which steps once. Otherwise held time
                // builds up, and after the first threshold it is set to first minus after, so the
                // next step comes buttonHoldLengthAfter seconds later. With 0.4 and 0.1 it is set
                // to 0.3.
                if (buttonHeld < 0)
                {
                    buttonHeld = 0;
                    playerInputAnswer++;
                    GetSoundManager().PlaySoundEffect(clipButtonTap);
                    tweenerValueChange.ResetToBeginning();
                    tweenerValueChange.PlayForward();
                }
                else
                {
                    buttonHeld += Time.deltaTime;
                    if (buttonHeld > buttonHoldLengthFirst)
                    {
                        buttonHeld = buttonHoldLengthFirst - buttonHoldLengthAfter;
                        playerInputAnswer++;
                        GetSoundManager().PlaySoundEffect(clipButtonTap);
                        tweenerValueChange.ResetToBeginning();
                        tweenerValueChange.PlayForward();
                    }
                }
            }
            // Stepping down uses the same timer and timing as stepping up.
            if (tappedValueDown)
            {
                floatIdleTimer = 0f;
                if (buttonHeld < 0)
                {
                    buttonHeld = 0;
                    playerInputAnswer--;
                    GetSoundManager().PlaySoundEffect(clipButtonTap);
                    tweenerValueChange.ResetToBeginning();
                    tweenerValueChange.PlayForward();
                }
                else
                {
                    buttonHeld += Time.deltaTime;
                    if (buttonHeld > buttonHoldLengthFirst)
                    {
                        buttonHeld = buttonHoldLengthFirst - buttonHoldLengthAfter;
                        playerInputAnswer--;
                        GetSoundManager().PlaySoundEffect(clipButtonTap);
                        tweenerValueChange.ResetToBeginning();
                        tweenerValueChange.PlayForward();
                    }
                }
            }
            if (!tappedValueUp && !tappedValueDown)
            {
                // Releasing both buttons sets the timer to -1 so the next press steps at once.
                buttonHeld = -1f;
            }
            // The input is clamped to 0..99 every frame, matching the dummy answers' limit of 99.
            int MAX_VALUE = 99;
            if (playerInputAnswer > MAX_VALUE)
            {
                playerInputAnswer = MAX_VALUE;
            }
            if (playerInputAnswer < 0)
            {
                playerInputAnswer = 0;
            }
            labelAnswerInputValue.text = playerInputAnswer.ToString();

            if (tappedSubmit)
            {
                // The tap is consumed whether or not it leads to a submit, so a rejected tap does
                // not fire again.
                tappedSubmit = false;

                if (isTutorial)
                {
                    // In the tutorial, a submit only counts once the second step object is
                    // showing; in both modes a value of zero is ignored.
                    if (playerInputAnswer > 0 && tutorialStepObjectList[1].activeSelf)
                    {
                        break;
                    }
                }
                else
                {
                    if (playerInputAnswer > 0)
                    {
                        break;
                    }
                }
            }
            if (objectPremotionHand != null)
            {
                // The hint counts up only when no drag happened in the last 0.1 s, and value
                // presses reset it. It shows after 5 s at difficulty 1 and after 10 s otherwise.
                if (idlePeriod > 0.1f)
                {
                    floatIdleTimer += Time.deltaTime;
                }
                else
                {
                    floatIdleTimer = 0;
                }
                objectPremotionHand.SetActive((difficulty == 1 && floatIdleTimer > 5) || floatIdleTimer > 10);
            }
            yield return null;
        }
        if (objectPremotionHand != null) objectPremotionHand.SetActive(false);

        // Stored as the decimal string of the clamped value, which GameResult compares as text.
        playerAnswer = playerInputAnswer.ToString();
        SubmitAnswer();
    }
    /// <summary>
    /// Compares the answer, plays the correct or wrong feedback, then branches by mode. Normal mode
    /// scores, records the answer and goes to the next question, the end of the game, or back into
    /// the tutorial. Adaptive mode shows the correct answer on a miss, waits for the feedback
    /// animation, and then reports progress.
    /// </summary>
    private IEnumerator GameResult(bool isTutorial = false)
    {
        //Define the class variables that will be used to send to the onAnswerSubmit callback
        JsonAnswer userAnswer = new JsonAnswer();
        ResponseQuestion_P276 _question = GetCurrentQuestion();

        //Calculate the answer is it is true or false.
        bool isAnswerCorrect = (playerAnswer == _question.answer);

        if (isAnswerCorrect)
        {
            tweenPositionStart.PlayReverse();

            GetSoundManager().PlaySoundEffect(clipCorrect);
        }
        //If answer is incorrect
        else
        {
            // Shatter and, in normal mode, the answer blink run in parallel. The wait of 0.2 +
            // 1/cubeFailScaleChangeRate seconds (2.2 s at 0.5) outlasts the shatter's shrink.
            StartCoroutine(CubeShatter());

            if (GameSetting.IsNormalGameMode())
            {
                StartCoroutine(DisplayCorrectAnswer(_question.answer));
            }

            yield return null;

            // Runs one frame after the shatter starts, so the fragments have already been spawned
            // at the cubes' positions.
            tweenPositionStart.ResetToBeginning();


            yield return new WaitForSeconds(0.2f + (1.0f / cubeFailScaleChangeRate));
        }

        if (GameSetting.IsNormalGameMode())
        {
            if (isAnswerCorrect)
            {
                GetSoundManager().PlaySoundEffect(winningSoundClip);
                if (!isTutorial)
                {
                    // Tutorial answers do not change the real correct count.
                    IncreaseUserCorrectCount();
                }
                userAnswer.correct = "1";
                ShowCorrect();
                //Update the total score while adding the correct count so that SHOWCORRECT() works better
                UiManager_ZapZapMath.Instance.GetUserScoreLabel().text = ((GetUserCorrectCount()) * 1000).ToString();

                yield return new WaitForSeconds(1f);
                yield return new WaitForSeconds(1f);

                if (!isTutorial)
                {
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                }
                else
                {
                    // The tutorial result panel stays up until the next submit tap; the flag is
                    // cleared first so an old tap cannot skip it.
                    objectTutorialResult[0].SetActive(true);

                    tappedSubmit = false;

                    yield return new WaitUntil(() => tappedSubmit);

                    objectTutorialResult[0].SetActive(false);
                }
            }
            else
            {
                GetSoundManager().PlaySoundEffect(losingSoundClip);
                userAnswer.correct = "0";
                ShowWrong();

                yield return new WaitForSeconds(1f);
                yield return new WaitForSeconds(1f);

                if (!isTutorial)
                {
                    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
                }
                else
                {
                    objectTutorialResult[1].SetActive(true);

                    tappedSubmit = false;

                    yield return new WaitUntil(() => tappedSubmit);

                    objectTutorialResult[1].SetActive(false);
                }
            }

            // The correct and wrong branches join here before the answer is recorded.
            yield return null;

            //Continue to the next question only if this is a real run, instead of tutorial run.
            if (!isTutorial)
            {
                //Add the current answer into the list of user answers. THIS IS IMPORTANT.
                userAnswer.question_id = _question.id;
                userAnswer.answer = playerAnswer;
                AddUserAnswerIntoList(userAnswer);


                // In accuracy mode one wrong answer ends the round and clears the correct count.
                if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
                {
                    //Practice mode only, reset the correct count and end round.
                    ResetUserCorrectCount();
                    EndGame();
                }
                else
                {
                    NextQuestion();
                }
            }
            else
            {
                //Continue on to the actual game if the player answered the tutorial correctly, else repeat the tutorial.
                if (isAnswerCorrect)
                {
                    StartGame();
                }
                else
                {
                    // Resetting the step index restarts the tutorial from its first step object.
                    tutorialIndex = 0;
                    ProceedToGameTutorial();
                }
            }
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            //Code specific to adaptive learning.
            if (isAnswerCorrect)
            {
                // The adaptive path counts correct answers even in the tutorial, since it has no
                // tutorial check.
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

                //Open the panel to show the correct answer and then close after it is done.
                labelAnswerDisplay.text = _question.answer;

                yield return new WaitForSeconds(1.5f);
                panelAnswerDisplay.PlayCorrectPanelIn();
                yield return new WaitForSeconds(3.0f);
                panelAnswerDisplay.PlayCorrectPanelOut();
                yield return new WaitForSeconds(0.5f);
            }
            // Waits at least one frame, then until the adaptive feedback animation finishes,
            // before reporting progress.
            do
            {
                yield return null;
            }
            while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());

            //Record the User Answers
            userAnswer.question_id = _question.id;
            userAnswer.answer = playerAnswer;

            UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);
        }
        

    }

    /// <summary>
    /// Random walk inside a 4×4×4 grid (0..3 per axis) starting at 0,0,0. Each step moves one axis
    /// by ±1 or stays put at a bound. Since each step starts from a cell already in the list, every
    /// new cell touches an existing one face to face, so the shape is connected. Volume must be at
    /// most 64, the grid's cell count.
    /// </summary>
    private string CubeGenerationRandom(int volume = 1)
    {

        List<string> boxCoordinates = new List<string>();
        string boxCoordinate = string.Empty;
        int w = 0, h = 0, l = 0;

        //Add the starting coordinate first
        boxCoordinates.Add("0,0,0");

        //if the volume is 1, we stop generating the other boxes

        if (volume > 1)
        {

            //we only generate positive coordinate (right, up, forward). 
            //this is a volume game, so the other quadrant of coordinate will only look weird
            for (int i = 1; i < volume; i++)
            {

                // Cases 0-2 step +1 on x, y, z and cases 3-5 step -1; a step blocked by a bound
                // leaves the position unchanged.
                int coorAddition = UnityEngine.Random.Range(0, 6);
                switch (coorAddition)
                {
                    //0 1 2 is addition, 3 4 5 is subtraction
                    case 0:
                        if (w < 3) w++;
                        break;
                    case 1:
                        if (h < 3) h++;
                        break;
                    case 2:
                        if (l < 3) l++;
                        break;
                    case 3:
                        if (w > 0) w--;
                        break;
                    case 4:
                        if (h > 0) h--;
                        break;
                    case 5:
                        if (l > 0) l--;
                        break;
                }
                boxCoordinate = w.ToString() + "," + h.ToString() + "," + l.ToString();

                //check if this coordinate is already added
                bool cooEqual = false;
                foreach (string coor in boxCoordinates)
                {
                    if (boxCoordinate == coor)
                    {
                        cooEqual = true;
                        break;
                    }
                }

                // A revisited cell is not added and i is decremented, so the loop runs until
                // volume distinct cells exist. The walk continues from the revisited cell.
                if (cooEqual)
                {
                    //move back to retry generating coordinate
                    i--;
                }
                else
                {
                    //add the new coordinate
                    boxCoordinates.Add(boxCoordinate);
                }

            }

        }

        // Joins the cells as "x,y,z;x,y,z"; a volume of 1 or less returns just "0,0,0".
        string coorList = string.Empty;
        foreach (string coor in boxCoordinates)
        {
            if (coorList != string.Empty)
            {
                coorList = coorList + ";";
            }
            coorList = coorList + coor;
        }


        return coorList;
    }

    /// <summary>
    /// Lists every cell of a width×height×length box in x, then y, then z order. For 2,1,2 it
    /// returns "0,0,0;0,0,1;1,0,0;1,0,1".
    /// </summary>
    private string CubeGenerationFixed(int width, int height, int length)
    {
        List<string> boxCoordinates = new List<string>();
        for (int x = 0; x < width; x++)
        {
            for (int y = 0; y < height; y++)
            {
                for (int z = 0; z < length; z++)
                {
                    string coord = x.ToString() + "," + y.ToString() + "," + z.ToString();
                    boxCoordinates.Add(coord);
                }
            }
        }

        string coorList = string.Empty;
        foreach (string coor in boxCoordinates)
        {
            if (coorList != string.Empty)
            {
                coorList = coorList + ";";
            }
            coorList = coorList + coor;
        }

        return coorList;
    }

    /// <summary>
    /// Spawns one physics fragment at each displayed cube's world position, with a random rotation
    /// and a random push. It shrinks them linearly to zero over 1/cubeFailScaleChangeRate seconds,
    /// then destroys them. The displayed cubes themselves are left in place.
    /// </summary>
    private IEnumerator CubeShatter()
    {
        screenFlash.gameObject.SetActive(true);
        screenFlash.ResetToBeginning();
        screenFlash.PlayForward();

        GetSoundManager().PlaySoundEffect(clipIncorrect);

        List<GameObject> failCubes = new List<GameObject>();

        for (int i = 0; i < listObjectCubeItem.Count; i++)
        {
            GameObject newCube = Instantiate(objectCubeItemFailPrefab);
            newCube.transform.position = listObjectCubeItem[i].transform.position;
            newCube.transform.localScale = Vector3.one * cubeFailScaleInitial;
            newCube.transform.rotation = UnityEngine.Random.rotation;
            // insideUnitSphere times cubeFailForce gives each fragment a push of random direction
            // and a size from 0 up to cubeFailForce.
            newCube.GetComponent<Rigidbody>().AddForce(UnityEngine.Random.insideUnitSphere * cubeFailForce);
            failCubes.Add(newCube);
        }

        // i falls from 1 toward 0 by deltaTime × rate each frame; at 0.5 that takes about 2 s.
        for (float i = 1; i > 0; i -= Time.deltaTime * cubeFailScaleChangeRate)
        {
            foreach (GameObject cube in failCubes)
            {
                cube.transform.localScale = Vector3.one * cubeFailScaleInitial * i;
            }
            yield return null;
        }

        foreach (GameObject cube in failCubes)
        {
            Destroy(cube);
        }

        yield return null;
    }

    /// <summary>
    /// Waits a frame, writes the correct answer into the input label, and blinks it red and clear
    /// four times. At an interval of 0.6 that is 4.8 s. The text stays until the next question sets
    /// it back to "0".
    /// </summary>
    private IEnumerator DisplayCorrectAnswer(string answer)
    {
        //make the correct answer blink just to show the player their mistake
        yield return null;
        Color originalColor = labelAnswerInputValue.color;
        labelAnswerInputValue.text = answer;
        for (int i = 0; i < 4; i++)
        {
            labelAnswerInputValue.color = Color.red;
            yield return new WaitForSeconds(labelAnswerDisplayCorrectInterval);
            labelAnswerInputValue.color = Color.clear;
            yield return new WaitForSeconds(labelAnswerDisplayCorrectInterval);
        }
        labelAnswerInputValue.color = originalColor;
    }

    /// <summary>
    /// Endless loop: picks a random colour with hue 0..1 and saturation 0.5..1. It fades the colour
    /// up to spriteScreenPulserMaxAlpha and back down, each over 1/spriteScreenPulserAdjustRate
    /// seconds (about 3.3 s at 0.3), then holds one fully clear frame.
    /// </summary>
    private IEnumerator ScreenPulsingEffect()
    {
        spriteScreenPulser.gameObject.SetActive(true);
        yield return null;

        //Used to create the screen back pulsing effect
        //Build the screen pulsing effect by having it fade in and out from a set number of random colours.
        while (true)
        {
            //Get the random colour
            Color rColor = UnityEngine.Random.ColorHSV(0, 1, 0.5f, 1f);

            //Have it fade in
            for (float f = 0; f < 1; f += Time.deltaTime * spriteScreenPulserAdjustRate)
            {
                rColor.a = f * spriteScreenPulserMaxAlpha;
                spriteScreenPulser.color = rColor;
                yield return null;
            }
            // Sets the exact peak alpha, since the stepped fade can stop just short of it.
            rColor.a = spriteScreenPulserMaxAlpha;
            spriteScreenPulser.color = rColor;

            //Have it fade out
            for (float f = 1f; f > 0; f -= Time.deltaTime * spriteScreenPulserAdjustRate)
            {
                rColor.a = f * spriteScreenPulserMaxAlpha;
                spriteScreenPulser.color = rColor;
                yield return null;
            }

            //Have the sprite wait for a bit i.e. moment of darkness in the middle of the pulse
            rColor.a = 0f;
            spriteScreenPulser.color = rColor;
            yield return null;
        }
    }

    /// <summary>
    /// Shows the cover and raises its alpha from 0 to 1 over 1/spriteScreenCoverOpacityAdjustRate
    /// seconds (about 0.83 s at 1.2), finishing exactly at 1.
    /// </summary>
    IEnumerator ScreenCoverFadeIn()
    {
        StopCoroutine(ScreenCoverFadeOut());
        yield return null;
        spriteScreenCover.gameObject.SetActive(true);
        Color tc = spriteScreenCover.color;
        for (float f = 0; f < 1f; f += spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tc.a = f;
            spriteScreenCover.color = tc;
            yield return null;
        }
        tc.a = 1.0f;
        spriteScreenCover.color = tc;
    }

    /// <summary>
    /// Lowers the cover's alpha from 1 to 0 at the same rate, then deactivates it.
    /// </summary>
    IEnumerator ScreenCoverFadeOut()
    {
        StopCoroutine(ScreenCoverFadeIn());
        yield return null;
        Color tc = spriteScreenCover.color;
        for (float f = 1f; f > 0; f -= spriteScreenCoverOpacityAdjustRate * Time.deltaTime)
        {
            tc.a = f;
            spriteScreenCover.color = tc;
            yield return null;
        }
        spriteScreenCover.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides every step object, shows the one at tutorialIndex while it is in range, and advances
    /// the index only during the tutorial; outside the tutorial it resets to 0. The tutorial submit
    /// check needs step 1 to be showing, so two calls starting from index 0 show step 0 and then
    /// step 1.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        foreach (GameObject obj in tutorialStepObjectList)
        {
            obj.SetActive(false);
        }
        if (tutorialIndex < tutorialStepObjectList.Count)
        {
            tutorialStepObjectList[tutorialIndex].SetActive(true);
        }
        else
        {

        }
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            tutorialIndex++;
        }
        else
        {
            tutorialIndex = 0;
        }
    }
}
