/*
 * Runs a grid snake round in which the player swipes to steer a snake over a 9 by 10 board and
 * must eat four numbered eggs in ascending order, each exactly one above the value eaten before
 * it. OnStart builds the board and links the snake component once. Each question then clears the
 * shared lists, reads a start number and an obstacle count from the current question, places eggs
 * and obstacles on free cells, and plays an intro coroutine that ends by enabling swipes. The
 * public check, eat and hit methods take grid IDs. Eating the fourth egg, eating a wrong egg or a
 * collision submits the answer, and a submit coroutine then scores it and moves on, ends the game
 * or resets a tutorial attempt. prefixGridIDList and eggGridIDList are the occupancy sets that
 * placement and collision checks both read.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

/// <summary>
/// Overrides the base manager's question, tutorial and answer hooks, and adds the board, swipe
/// input and animation logic for this game.
/// </summary>
public class P30_GameManager_300 : GameManager_ZapZapMath
{
    /// <summary>
    /// Parsed server payload. DeserializeObjectFromJson sets it, and GetCurrentQuestion reads it
    /// whenever useDummyData is false.
    /// </summary>
    private JsonResponse_P300 questionData;
    
    /// <summary>
    /// Filled by GenerateDummyQuestions during OnStart. Tutorial questions index into it with the
    /// same question index that real questions use.
    /// </summary>
    private List<ResponseQuestion_P300> dummyQuestionList;

    private int tutorialIndex;
    
    // Game Specials
    public GameObject tutorialMainParent;
    public GameObject tapAnywhereContainer;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    public UILabel tutorial1Label;
    public UILabel tutorial2Label;
    /// <summary>
    /// These English strings are what GameSetting.GetLocalizedString receives, so editing them
    /// changes the lookup input and not only the displayed text.
    /// </summary>
    private string tutorialText1 = "Identify each egg value, lead the snake to eat the eggs in ascending order.";
    private string tutorialText2 = "Swipe up, down, left, right to move the snake. Eat the eggs in ascending order.";
    private string tutorialWrongFeedbackString = "That's not right. Try again.";
    /// <summary>
    /// Switched on together when the tap-through tutorial opens, and off again by
    /// OffAllInteractiveTutorialObjects.
    /// </summary>
    public GameObject[] buttonHighlightObjectArray = new GameObject[3];

    public bool isInteractiveTutorial;

    public bool isCorrect;

    public int currentQuestionId;

    /// <summary>
    /// Question now on the board. The setup methods parse its question as the starting number and
    /// its question_modifier as the obstacle count, and the submit coroutine reads its id.
    /// </summary>
    private ResponseQuestion_P300 currentQuestionClass = new ResponseQuestion_P300();
    
    /// <summary>
    /// Five fixed tutorial questions, which GenerateDummyQuestions fills and adds to the list in
    /// order.
    /// </summary>
    private ResponseQuestion_P300 dummyQuestion1 = new ResponseQuestion_P300();
    private ResponseQuestion_P300 dummyQuestion2 = new ResponseQuestion_P300();
    private ResponseQuestion_P300 dummyQuestion3 = new ResponseQuestion_P300();
    private ResponseQuestion_P300 dummyQuestion4 = new ResponseQuestion_P300();
    private ResponseQuestion_P300 dummyQuestion5 = new ResponseQuestion_P300();
    
    public GameObject prototypeResultPage;
    
    public bool isLinearTutorial;

    /// <summary>
    /// Set once the game starts after a linear tutorial. From then on, the question at index 4
    /// opens the prototype result page instead of continuing.
    /// </summary>
    private bool isPrototype;

    public GameObject linearTutorialBox;
    
    /// <summary>
    /// Rotation tween on linearTutorialBox, played as a shake on wrong linear tutorial input.
    /// OnStart caches it before OffAllInteractiveTutorialObjects needs it.
    /// </summary>
    private TweenRotation linearTutorialBoxTRotation;

    public UILabel linearTutorialLabelClass;
    /// <summary>
    /// One text object per linear tutorial step, indexed by currentEggIndex. EatingEgg turns on the
    /// entry for the new index and turns off the previous one.
    /// </summary>
    public GameObject[] linearTutorialTextObjectArray = new GameObject[4];

    public AudioClip hintRangAudioClip;

    /// <summary>
    /// Single instances for the multi-cell obstacle shapes. SetUpSpriteSize sizes them as width
    /// then height in cells: 21 is two wide, 12 two tall, 31 three wide, 13 three tall and 22 two
    /// by two.
    /// </summary>
    public GameObject obstacleObject21;
    public GameObject obstacleObject12;
    public GameObject obstacleObject31;
    public GameObject obstacleObject13;
    public GameObject obstacleObject22;

    /// <summary>
    /// Shape 11 is the only shape that can appear more than once per question. The obstacle loop
    /// index picks the slot, so only indices 0 to 2 have one.
    /// </summary>
    public GameObject[] obstacleObject11Array = new GameObject[3];
    
    /// <summary>
    /// Shape IDs chosen for the current question. ReturnRandomObstaclesID reads it to keep every
    /// shape other than 11 to a single use.
    /// </summary>
    public List<int> obstacleIDList = new List<int>();

    /// <summary>
    /// Egg sprites, their labels and their particles share an index. Egg i shows eggValueList[i +
    /// 1] and sits on cell eggGridIDList[i].
    /// </summary>
    public GameObject[] eggObjectArray = new GameObject[4];
    public GameObject[] eggLabelObjectArray = new GameObject[4];

    /// <summary>
    /// Grid IDs of the four eggs in egg order. EatingEgg turns a grid ID back into an egg index
    /// through this list.
    /// </summary>
    public List<int> eggGridIDList = new List<int>();
    public GameObject[] eggParticleArray = new GameObject[4];

    /// <summary>
    /// Count of eggs eaten correctly in this question, from 0 to 4. It is also the index into
    /// eggValueList of the value the snake last ate.
    /// </summary>
    public int currentEggIndex;
    
    public GameObject gridParent;

    public GameObject gridPrefab;

    public GameObject instructionPanel;
    
    public GameObject swipeParent;

    /// <summary>
    /// Seconds without a swipe, after swiping is enabled, before the swipe hint pops up. It is also
    /// the reload value for countdownFirstSwipe.
    /// </summary>
    public float timerFirstSwipe = 3f;

    /// <summary>
    /// Time per snake step, handed to the snake setup. OnStart sets it from the difficulty, and any
    /// difficulty other than 1 to 5 keeps the Inspector value.
    /// </summary>
    public float secPerMove;

    /// <summary>
    /// All 90 board cells in creation order, row by row from the bottom left. Both position lookups
    /// search this list.
    /// </summary>
    private List<GameObject> gridObjectList = new List<GameObject>();
    
    /// <summary>
    /// Blocked cells: every obstacle cell plus any cell added through SetSnakePrefixGridID.
    /// Collision checks and placement both test against it, and it is cleared before each new
    /// question.
    /// </summary>
    public List<int> prefixGridIDList = new List<int>();

    /// <summary>
    /// Five consecutive numbers. Index 0 is the starting number and indices 1 to 4 are the egg
    /// values, so a question of 3 gives 3, 4, 5, 6, 7.
    /// </summary>
    public List<int> eggValueList = new List<int>();

    /// <summary>
    /// True from the end of the intro until the first swipe or until the hint appears. It drives
    /// the hint countdown in Update.
    /// </summary>
    private bool isFirstSwipe;

    private float countdownFirstSwipe;

    /// <summary>
    /// Comma-separated list of the start value and each egg eaten, built in OnAnswerSubmitted. For
    /// start 3, eating 4 and then 5 gives "3, 4, 5, ".
    /// </summary>
    public string userAnswerString;

    /// <summary>
    /// Begins with the start value. EatingEgg appends each newly eaten egg value, whether right or
    /// wrong.
    /// </summary>
    private List<int> userAnswerIntList = new List<int>();

    public GameObject blackCoverSpriteObject;

    // Sound Effects
    public AudioClip barDoorOpenAudio;
    public AudioClip snakeHeadOutAudio;
    public AudioClip snakeHitObstacleAudio;
    public AudioClip snakeHitBodyAudio;
    public AudioClip snakeHitOutlineAudio;
    public AudioClip snakeSpinningEyeAudio;
    public AudioClip snakeEatEggAudio;
    public AudioClip snakeChangeDirectionAudio;
    public AudioClip snakeMovingAudio;
    public AudioClip cheeringAudio;
    public AudioClip ohNoAudio;

    public AudioSource sfxAudioSource;

    /// <summary>
    /// Stops a release without a matching press from counting as a swipe. A cancelled touch also
    /// clears it, so that touch cannot count either.
    /// </summary>
    public bool isTouchingScreen;

    /// <summary>
    /// A press counts as a swipe only when it is released within 0.5 seconds and more than 50
    /// screen pixels from where it began.
    /// </summary>
    private float maxSwipeTime = 0.5f;

    private float minSwipeDist = 50f;

    public bool isAbleSwiping;

    private Vector2 initialTouchPosition;

    private Vector3 currentTouchPosition;

    private float touchStartTime;

    /// <summary>
    /// Board size, fixed in OnStart: 9 columns and 10 rows, with cells 120 units apart.
    /// </summary>
    private int totalGridX;

    private int totalGridY;

    private float gridSize;

    /// <summary>
    /// Pixel size of one cell sprite. At 123 against a spacing of 120, neighbouring sprites overlap
    /// by 3 units. Obstacle sprites use multiples of this size.
    /// </summary>
    private int gridSpriteSize;

    /// <summary>
    /// Centre of cell (1,1). OnStart works it out as (-480, -540), which centres the board on its
    /// parent.
    /// </summary>
    private Vector3 leftBottomPosition;

    /// <summary>
    /// Round result flag. EatingEgg sets it true and then false on a wrong egg, and a collision
    /// also sets it false. OnAnswerSubmitted copies it into isCorrect.
    /// </summary>
    private bool isCorrectArrangement;

    /// <summary>
    /// Snake component on the same GameObject. OnStart fetches it before the grid is built, because
    /// SetUpGridObjects hands the grid to it.
    /// </summary>
    private P30_SnakeScript_300 snakeScriptObject;

    /// <summary>
    /// Fills questionData from the raw server JSON. GetQuestionResponseData and GetCurrentQuestion
    /// read it afterwards.
    /// </summary>
    protected override void DeserializeObjectFromJson(string jsonString)
    {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P300>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

    /// <summary>
    /// Picks the question at the current index from either the server data or the dummy list, as
    /// useDummyData says. Callers set that flag first, as SetUpDummyQuestion and SetUpRealQuestion
    /// do.
    /// </summary>
    protected ResponseQuestion_P300 GetCurrentQuestion()
    {
        if (!useDummyData)
        {
            return questionData.data.questions[GetCurrentQuestionIndex()];
        }

        return dummyQuestionList[GetCurrentQuestionIndex()];
    }

    /// <summary>
    /// One-time scene setup, and its order matters. SetUpGridObjects uses snakeScriptObject and
    /// OffAllInteractiveTutorialObjects uses linearTutorialBoxTRotation, so both are fetched before
    /// those calls.
    /// </summary>
    protected override void OnStart()
    {
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        isInteractiveTutorial = false;
        isCorrect = false;

        ResetCurrentQuestionIndex();
        // Holds the question index right after the reset, not a question id from the data.
        currentQuestionId = GetCurrentQuestionIndex();

        // Difficulty picks the snake's step time: 1 or 2 gives 0.9 s, 3 or 4 gives 0.8 s, and 5
        // gives 0.65 s.
        if (GetPlayerCurrentDifficulty() == "1" || GetPlayerCurrentDifficulty() == "2")
        {
            secPerMove = 0.9f; //0.9f
        }else if (GetPlayerCurrentDifficulty() == "3" || GetPlayerCurrentDifficulty() == "4")
        {
            secPerMove = 0.8f; //0.8f
        }else if (GetPlayerCurrentDifficulty() == "5")
        {
            secPerMove = 0.65f; //0.65f
        }

        linearTutorialBoxTRotation = linearTutorialBox.GetComponent<TweenRotation>();
        
        swipeParent.SetActive(true);
        
        snakeScriptObject = this.gameObject.GetComponent<P30_SnakeScript_300>();
        snakeScriptObject.SetIsAutoMove(true);
        
        totalGridX = 9;
        totalGridY = 10;
        
        gridSize = 120f;
        
        gridSpriteSize = 123;
        
        // Centre of the bottom-left cell: x = -(9 * 120) / 2 + 60 = -480 and y = -(10 * 120) / 2 +
        // 60 = -540.
        leftBottomPosition = new Vector3(-(totalGridX * gridSize) / 2 + gridSize / 2, -(totalGridY * gridSize) / 2 + gridSize / 2, 0);
        
        SetUpGridObjects();
        
        // The board starts covered, and each intro coroutine shrinks the cover away.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
        
        OffAllInteractiveTutorialObjects();

        GenerateDummyQuestions();
        
        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {
        
    }

    protected override void OnJsonDataDeserialized()
    {
        
    }

    /// <summary>
    /// When the hint button is shown, the hint animation is triggered and the game starts straight
    /// away. Otherwise nothing more happens here.
    /// </summary>
    protected override void OnGameReady()
    {
        base.OnGameReady();
        if (showHintButton)
        {
            UiManager_ZapZapMath.Instance.ShowHintAnimation();
            StartGame();
        }
    }

    protected override void OnGameStarted()
    {
        InitializeQuestion();
    }

    protected override void OnGameEnded()
    {
        
    }

    /// <summary>
    /// Per-question entry point, reached from game start, from the tutorial and from
    /// RunNextQuestionAnimation. It always resets the board first, then builds a tutorial or a real
    /// question depending on the game status.
    /// </summary>
    protected override void InitializeQuestion()
    {
        Debug.Log("initialize question for state" + GetCurrentGameStatus() );
        ResetObjectsBeforeQuestion();
        
        if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            SetUpDummyQuestion();
            StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
        }
        else if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            // The first real question after a linear tutorial turns on prototype mode and switches
            // back to normal swiping for every later question.
            if (isLinearTutorial)
            {
                isPrototype = true;
                isLinearTutorial = false;
            }
            
            SetUpRealQuestion();
            StartCoroutine(RunAnimationOfInitializingQuestion());
        }
        
        Debug.Log("finish initialize question");
    }

    protected override void ProceedToGameTutorial()
    {
        Debug.Log("proceed to game tutorial () now");
        
        InitializeQuestion();
    }

    protected override void ProceedToPlayingGame()
    {
        Debug.Log("proceed to play in game () now");
        
        StartGame();
    }

    /// <summary>
    /// Reached from the submit button, from EatingEgg on the fourth egg or a wrong egg, and from
    /// SnakeHitSomething. The arrows are hidden before the result plays.
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        snakeScriptObject.OnOffSnakeArrowIndicators(false);
        isCorrect = isCorrectArrangement;

        // userAnswerString is only emptied when a question or a tutorial attempt is reset, so each
        // submit appends to whatever text is already there.
        foreach (int tempOneInt in userAnswerIntList)
        {
            userAnswerString += tempOneInt.ToString() + ", ";
        }
        
        Debug.Log("user answer: " + userAnswerString);
        
        // Under any other status, submitting only records the answer string.
        if (GetCurrentGameStatus() == GameStatus.GAME_STARTED)
        {
            RunSubmittingAnswer();
        }
        else if (GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            RunSubmittingAnswerForTutorial();
        }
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
        Debug.Log("run next question animation");
        InitializeQuestion();
    }

    /// <summary>
    /// Tutorial questions: question is the starting number and question_modifier the obstacle
    /// count, all at difficulty 1. The second one, for example, starts at 3 with eggs 4 to 7 and
    /// two obstacles.
    /// </summary>
    protected override void GenerateDummyQuestions()
    {
        dummyQuestionList = new List<ResponseQuestion_P300>();
        
        dummyQuestion1.id = "1";
        dummyQuestion1.question = "1";
        dummyQuestion1.question_modifier = "1";
        dummyQuestion1.difficulty = "1";

        dummyQuestion2.id = "2";
        dummyQuestion2.question = "3";
        dummyQuestion2.question_modifier = "2";
        dummyQuestion2.difficulty = "1";
        
        dummyQuestion3.id = "3";
        dummyQuestion3.question = "5";
        dummyQuestion3.question_modifier = "1";
        dummyQuestion3.difficulty = "1";
        
        dummyQuestion4.id = "4";
        dummyQuestion4.question = "2";
        dummyQuestion4.question_modifier = "2";
        dummyQuestion4.difficulty = "1";
        
        dummyQuestion5.id = "5";
        dummyQuestion5.question = "4";
        dummyQuestion5.question_modifier = "3";
        dummyQuestion5.difficulty = "1";

        
        dummyQuestionList.Add(dummyQuestion1);
        dummyQuestionList.Add(dummyQuestion2);
        dummyQuestionList.Add(dummyQuestion3);
        dummyQuestionList.Add(dummyQuestion4);
        dummyQuestionList.Add(dummyQuestion5);
    }

    /// <summary>
    /// Reads swipes only while isAbleSwiping is set. Mobile builds use the first touch, and editors
    /// and desktop builds use the left mouse button. Platforms not named in either check get no
    /// swipe input here.
    /// </summary>
    void Update()
    {
        if (isAbleSwiping)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Input.touchCount > 0)
                {
                    // Only the first touch is read, so a second finger neither starts nor ends a
                    // swipe.
                    Touch tempTouch = Input.touches[0];
                    switch (tempTouch.phase)
                    {
                        case TouchPhase.Began:
                            {
                                initialTouchPosition = tempTouch.position;
                                
                                touchStartTime = Time.time;
                                
                                isTouchingScreen = true;
                                break;
                            }
                        case TouchPhase.Moved:
                            {
                                break;
                            }
                        // A cancelled touch clears the press flag, so its later release cannot
                        // pass the swipe test.
                        case TouchPhase.Canceled:
                            {
                                isTouchingScreen = false;
                                break;
                            }
                        case TouchPhase.Ended:
                            {
                                // Same test as the mouse path: shorter in time than maxSwipeTime
                                // and longer in distance than minSwipeDist.
                                float tempTouchTimeDuration = Time.time - touchStartTime;

                                float tempSwipeDistance = (tempTouch.position - initialTouchPosition).magnitude;

                                if (isTouchingScreen && tempTouchTimeDuration < maxSwipeTime && tempSwipeDistance > minSwipeDist)
                                {
                                    Vector2 tempTouchDirection = tempTouch.position - initialTouchPosition;

                                    Vector2 tempDirectionType = Vector2.zero;

                                    CheckSwipeDirection(tempTouchDirection, tempDirectionType);
                                }
                                isTouchingScreen = false;
                                break;
                            }
                    }
                }
            }

            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                // A press records the start point and time, and the release is measured against
                // them.
                if (Input.GetMouseButtonDown(0))
                {
                    initialTouchPosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    touchStartTime = Time.time;
                    isTouchingScreen = true;
                }
                if (Input.GetMouseButtonUp(0))
                {
                    float tempTouchTimeDuration = Time.time - touchStartTime;
                    
                    Vector2 tempMousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

                    float tempSwipeDistance = (tempMousePosition - initialTouchPosition).magnitude;
                    
                    // Example: a press at (100,100) released at (180,120) after 0.3 s has a length
                    // of about 82.5, which is over 50, so it counts as a swipe.
                    if (isTouchingScreen && tempTouchTimeDuration < maxSwipeTime && tempSwipeDistance > minSwipeDist)
                    {
                        Vector2 tempTouchDirection = tempMousePosition - initialTouchPosition;

                        Vector2 tempDirectionType = Vector2.zero;

                        CheckSwipeDirection(tempTouchDirection, tempDirectionType);
                    }
                    isTouchingScreen = false;
                }
            }

            // Hint countdown, skipped in the linear tutorial because that mode has its own prompt
            // box. If no swipe comes within timerFirstSwipe seconds, the swipe hint bounces in
            // once and the flag is cleared so it does not repeat.
            if (isFirstSwipe && !isLinearTutorial)
            {
                countdownFirstSwipe -= Time.deltaTime;

                if (countdownFirstSwipe <= 0f)
                {
                    TweenScale.Begin(swipeParent, 0.3f, Vector3.one).method = UITweener.Method.BounceIn;
                    countdownFirstSwipe = timerFirstSwipe;
                    isFirstSwipe = false;
                }
            }
        }
    }

    /// <summary>
    /// Leaves the tap-through tutorial for the real game when the player chooses to continue.
    /// </summary>
    public void OnClickContinueGameButton()
    {
        OffAllInteractiveTutorialObjects();

        isInteractiveTutorial = false;
        
        ProceedToPlayingGame();
    }

    /// <summary>
    /// Advances the tap-through tutorial only from step 0 to step 1, showing the movement text and
    /// arrows and enabling swipes. Taps at any other step do nothing.
    /// </summary>
    public void OnClickTapAnywhereContainer()
    {
        if (tutorialStepObjectList[0].activeSelf)
        {
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
            tutorialStepObjectList[0].SetActive(false);
            tutorialStepObjectList[1].SetActive(true);
            tapAnywhereContainer.SetActive(false);
            snakeScriptObject.OnOffSnakeArrowIndicators(true);
            OnOffButtons(true);
        }
    }

    public void OnClickSubmitButton()
    {
        Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }
    
    /// <summary>
    /// Every accepted swipe plays the turn sound and cancels and hides the first-swipe hint. It
    /// then turns the gesture into one of four directions by its larger axis, and ties go to the
    /// vertical branch.
    /// </summary>
    private void CheckSwipeDirection(Vector2 in_touchDirection, Vector2 in_directionType)
    {
        sfxAudioSource.PlayOneShot(snakeChangeDirectionAudio);

        isFirstSwipe = false;
        TweenScale.Begin(swipeParent, 0.1f, Vector3.zero);

        // Example: (80, 20) has |80| > |20| and a positive x, so it is right. (30, -90) is
        // vertical with a negative y, so it is down.
        if (Mathf.Abs(in_touchDirection.x) > Mathf.Abs(in_touchDirection.y))
        {
            in_directionType = Vector2.right * Mathf.Sign(in_touchDirection.x);
            
            if (in_directionType.x != 0)
            {
                if (in_directionType.x > 0)
                {
                    Debug.Log("swipe right: " + in_directionType.x);
                    // In the linear tutorial the snake also gets the current egg index. The flags
                    // are a leading flag, which the stop calls pass as false, followed by up,
                    // down, left and right, so a right swipe sets the first and fifth.
                    if (isLinearTutorial)
                    {
                        snakeScriptObject.MoveLinearTutorial(true, false, false, false, true, currentEggIndex);
                    }
                    else
                    {
                        snakeScriptObject.SetMovementDirection(true, false, false, false, true);
                    }
                }
                else
                {
                    Debug.Log("swipe left: " + in_directionType.x);
                    if (isLinearTutorial)
                    {
                        snakeScriptObject.MoveLinearTutorial(true, false, false, true, false, currentEggIndex);
                    }
                    else
                    {
                        snakeScriptObject.SetMovementDirection(true, false, false, true, false);
                    }
                }
            }
        }
        else
        {
            in_directionType = Vector2.up * Mathf.Sign(in_touchDirection.y);
            
            if (in_directionType.y != 0)
            {
                if (in_directionType.y > 0)
                {
                    Debug.Log("swipe up: " + in_directionType.y);
                    if (isLinearTutorial)
                    {
                        snakeScriptObject.MoveLinearTutorial(true, true, false, false, false, currentEggIndex);
                    }
                    else
                    {
                        snakeScriptObject.SetMovementDirection(true, true, false, false, false);
                    }
                }
                else
                {
                    Debug.Log("swipe down: " + in_directionType.y);
                    if (isLinearTutorial)
                    {
                        snakeScriptObject.MoveLinearTutorial(true, false, true, false, false, currentEggIndex);
                    }
                    else
                    {
                        snakeScriptObject.SetMovementDirection(true, false, true, false, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// True when the cell is blocked, either by an obstacle or by a cell registered through
    /// SetSnakePrefixGridID.
    /// </summary>
    public bool CheckIsHittingObstacles(int in_gridID)
    {
        if (prefixGridIDList.Contains(in_gridID))
        {
            Debug.Log("snake hit obstacles");
            return true;
        }
        return false;
    }

    /// <summary>
    /// True when the cell holds one of this question's eggs, eaten or not. EatingEgg itself skips
    /// eggs that are already hidden.
    /// </summary>
    public bool CheckIsEatingEgg(int in_gridID)
    {
        if (eggGridIDList.Contains(in_gridID))
        {
            Debug.Log("snake eat egg");
            return true;
        }
        return false;
    }

    /// <summary>
    /// Expects a grid ID that is in eggGridIDList. The egg's value is compared with the value last
    /// eaten and is right only when it is exactly one more, which holds only when the egg's index
    /// equals currentEggIndex.
    /// </summary>
    public void EatingEgg(int in_gridID)
    {
        isCorrectArrangement = true;
        
        int index = eggGridIDList.FindIndex(x => x ==in_gridID);

        // Example with start 3 and eggs 4, 5, 6, 7: at currentEggIndex 0 the old value is 3. Egg
        // index 0 gives 4, a gap of 1, which is right. Egg index 2 gives 6, a gap of 3, which is
        // wrong.
        int newEggValueOnIndex = eggValueList[index + 1];
        int oldEggValueOnIndex = eggValueList[currentEggIndex];

        Debug.Log("new egg grid index: " + index + ", new egg value: " + newEggValueOnIndex);
        Debug.Log("current egg index: " + currentEggIndex + ", old egg value: " + oldEggValueOnIndex);
        
        // A hidden egg has already been eaten, so crossing its cell again changes nothing.
        if (eggObjectArray[index].activeSelf)
        {
            sfxAudioSource.PlayOneShot(snakeEatEggAudio);
            
            userAnswerIntList.Add(newEggValueOnIndex);
            
            if (newEggValueOnIndex - oldEggValueOnIndex != 1)
            {
                isCorrectArrangement = false;
            }
            
            eggObjectArray[index].SetActive(false);
            
            // Shows the eaten value on the snake body segment at currentEggIndex + 1.
            snakeScriptObject.SetBodyLabel(currentEggIndex + 1, newEggValueOnIndex.ToString());
            
            // A wrong egg stops the snake, plays its death at the new segment and submits at once.
            if (isCorrectArrangement == false)
            {
                Debug.Log("wrong egg arrangment");
                snakeScriptObject.SetMovementDirection(false, false, false, false, false);
                snakeScriptObject.SnakeDiedByEatWrongEgg(currentEggIndex + 1);
                OnClickSubmitButton();
            }
            else
            {
                Debug.Log("correct egg arrangment");
                currentEggIndex += 1;

                // Four correct eggs finish the question.
                if (currentEggIndex == 4)
                {
                    snakeScriptObject.SetMovementDirection(false, false, false, false, false);
                    OnClickSubmitButton();
                }
                else
                {
                    // The linear tutorial stops the snake after each egg and shows the next
                    // prompt. The fixed egg cells lie right, then down, then left from the first
                    // egg, which matches the prompt order.
                    if (isLinearTutorial && currentEggIndex > 0)
                    {
                        snakeScriptObject.SetMovementDirection(false, false, false, false, false);
                        
                        if (currentEggIndex == 1)
                        {
                            linearTutorialLabelClass.text = "Swipe Right";
                        }
                        else if (currentEggIndex == 2)
                        {
                            linearTutorialLabelClass.text = "Swipe Down";
                        }
                        else if (currentEggIndex == 3)
                        {
                            linearTutorialLabelClass.text = "Swipe Left";
                        }
                        
                        // The intro already showed text object 0. After eggs 1 to 3 the display
                        // moves to the text object with the same index.
                        linearTutorialTextObjectArray[currentEggIndex].SetActive(true);
                        linearTutorialTextObjectArray[currentEggIndex - 1].SetActive(false);
                    
                        snakeScriptObject.SetArrowEnable(false, false, true);
                    }
                }
            }
        }
        else
        {
            Debug.Log("already ate egg index: " + currentEggIndex);
        }
    }

    /// <summary>
    /// Any collision counts as a wrong answer. The ID is passed to the snake's death routine, and
    /// then the answer is submitted.
    /// </summary>
    public void SnakeHitSomething(int in_hittingID)
    {
        isCorrectArrangement = false;
        snakeScriptObject.SnakeDiedByHittingSomething(in_hittingID);
        OnClickSubmitButton();
    }

    /// <summary>
    /// IDs 1, 2 and 3 select the obstacle, body and outline clips. Any other ID plays nothing.
    /// </summary>
    public void PlaySnakeHitObstacleAudio(int in_hittingID)
    {
        if (in_hittingID == 1)
        {
            sfxAudioSource.PlayOneShot(snakeHitObstacleAudio);
        }
        else if(in_hittingID == 2)
        {
            sfxAudioSource.PlayOneShot(snakeHitBodyAudio);
        }
        else if (in_hittingID == 3)
        {
            sfxAudioSource.PlayOneShot(snakeHitOutlineAudio);
        }
    }

    public void PlaySnakeSpinningEyeAudio()
    {
        sfxAudioSource.PlayOneShot(snakeSpinningEyeAudio);
    }

    public void PlaySnakeMovingAudio()
    {
        sfxAudioSource.PlayOneShot(snakeMovingAudio);
    }
    
    public void PlayLinearTutorialWrongInput()
    {
        StartCoroutine(RunLinearTutorialWrongInputAnimation());
    }
    
    /// <summary>
    /// Plays the hint sound and the box's rotation tween for one second, then resets the tween and
    /// returns the box to zero rotation.
    /// </summary>
    IEnumerator RunLinearTutorialWrongInputAnimation()
    {
        sfxAudioSource.PlayOneShot(hintRangAudioClip);
        
        linearTutorialBoxTRotation.PlayForward();
        yield return new WaitForSeconds(1f);
        
        linearTutorialBoxTRotation.ResetToBeginning();
        linearTutorialBox.transform.localRotation = Quaternion.Euler(Vector3.zero);
    }

    /// <summary>
    /// LoadScene switches scenes on the following frame, so the flag set after the call is already
    /// in place when the navigation scene loads.
    /// </summary>
    public void ClickBackPrototypeButton()
    {
        SceneManager.LoadScene("Prototype_Navigation");
        Prototype_Data.instance.isResumeFromGame = true;
    }

    /// <summary>
    /// Ends play at once: swiping is turned off and the prototype result page opens with the same
    /// arguments used after the last prototype question.
    /// </summary>
    public void OnClickFastEndButton()
    {
        isAbleSwiping = false;
        snakeScriptObject.OnOffSnakeArrowIndicators(false);
        prototypeResultPage.SetActive(true);
        prototypeResultPage.GetComponent<ResultPage_Prototype_YN>().OnResultPage(false, true);
    }
    
    /// <summary>
    /// Points GetCurrentQuestion at the dummy list before reading from it, then builds either the
    /// fixed linear board or a normal random board.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        
        Debug.Log("set up dummy question: " + currentQuestionClass.question + ", obstacles amount: " + currentQuestionClass.question_modifier);
        
        if (isLinearTutorial)
        {
            SetUpLinearTutorial();
        }
        else
        {
            SetUpDetail();
        }
    }
    
    private void SetUpRealQuestion()
    {
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        
        Debug.Log("set up question: " + currentQuestionClass.question + ", obstacles amount: " + currentQuestionClass.question_modifier);
        
        SetUpDetail();
    }

    /// <summary>
    /// Fixed board for the linear tutorial. Values are built as in SetUpDetail, but the eggs sit on
    /// cells (1,9), (5,9), (5,7) and (3,7), which are grid IDs 72, 76, 58 and 56, and no obstacles
    /// are placed.
    /// </summary>
    private void SetUpLinearTutorial()
    {
        Debug.Log("set up linear tutorial");

        // Int32.Parse throws if the question is not a whole number.
        int tempStartNumber = Int32.Parse(currentQuestionClass.question);
        eggValueList.Add(tempStartNumber);
        eggValueList.Add(tempStartNumber + 1);
        eggValueList.Add(tempStartNumber + 2);
        eggValueList.Add(tempStartNumber + 3);
        eggValueList.Add(tempStartNumber + 4);
        
        userAnswerIntList.Add(tempStartNumber);
        
        snakeScriptObject.SetUpLinearTutorialSnake(gridSpriteSize, secPerMove, tempStartNumber);

        eggGridIDList.Add(ReturnGridIDAccordingXY(1, 9));
        eggGridIDList.Add(ReturnGridIDAccordingXY(5, 9));
        eggGridIDList.Add(ReturnGridIDAccordingXY(5, 7));
        eggGridIDList.Add(ReturnGridIDAccordingXY(3, 7));
        
        for (int i = 0; i < eggObjectArray.Length; i++)
        {
            eggObjectArray[i].SetActive(true);
            eggObjectArray[i].GetComponent<UI2DSprite>().MakePixelPerfect();
            
            Vector3 tempEggPosition = ReturnGridObjectPosition(eggGridIDList[i]);
            
            eggObjectArray[i].transform.localPosition = tempEggPosition;
            eggParticleArray[i].transform.localPosition = tempEggPosition;
            
            // Eggs start at zero scale, and the intro coroutine grows them.
            eggObjectArray[i].transform.localScale = Vector3.zero;
            
            eggLabelObjectArray[i].GetComponent<UILabel>().text = eggValueList[i + 1].ToString();
        }
    }
    
    /// <summary>
    /// Random board: values come from the question, then the snake is set up, then four eggs go on
    /// distinct free cells, then question_modifier obstacles are placed, and finally
    /// RemoveSnakePrefix is called on the snake.
    /// </summary>
    private void SetUpDetail()
    {
        int tempStartNumber = Int32.Parse(currentQuestionClass.question);
        eggValueList.Add(tempStartNumber);
        eggValueList.Add(tempStartNumber + 1);
        eggValueList.Add(tempStartNumber + 2);
        eggValueList.Add(tempStartNumber + 3);
        eggValueList.Add(tempStartNumber + 4);
        
        userAnswerIntList.Add(tempStartNumber);
        
        // Snake setup runs before the eggs are placed, so any cells it adds through
        // SetSnakePrefixGridID are already blocked for eggs.
        snakeScriptObject.SetUpSnake(gridSpriteSize, secPerMove, tempStartNumber);

        int eggInitializeIndex = 0;
        bool isBreakCurrentIndexFor = false;

        do
        {
            isBreakCurrentIndexFor = false;
            
            // Random.Range excludes its upper bound for integers, so x runs from 1 to 9 and y from
            // 1 to 10, which covers the whole board.
            int randomEggID = ReturnGridIDAccordingXY(UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 11));
            
            // A rejected draw simply retries. Eggs avoid only exact overlap, not neighbouring
            // cells.
            if (prefixGridIDList.Contains(randomEggID) || eggGridIDList.Contains(randomEggID))
            {
                isBreakCurrentIndexFor = true;
            }

            if (!isBreakCurrentIndexFor)
            {
                Debug.Log("finalized egg[" + eggInitializeIndex +"] position: " + randomEggID);
                
                eggGridIDList.Add(randomEggID);

                eggInitializeIndex += 1;
            }
        } while (eggInitializeIndex < eggObjectArray.Length);
        
        for (int i = 0; i < eggObjectArray.Length; i++)
        {
            eggObjectArray[i].SetActive(true);
            eggObjectArray[i].GetComponent<UI2DSprite>().MakePixelPerfect();
            
            Vector3 tempEggPosition = ReturnGridObjectPosition(eggGridIDList[i]);
            
            eggObjectArray[i].transform.localPosition = tempEggPosition;
            eggParticleArray[i].transform.localPosition = tempEggPosition;
            
            eggObjectArray[i].transform.localScale = Vector3.zero;
            
            eggLabelObjectArray[i].GetComponent<UILabel>().text = eggValueList[i + 1].ToString();
        }

        // The obstacle count comes from question_modifier. Each chosen shape is placed before the
        // next is drawn, so later shapes treat earlier ones as blocked.
        int maxObstacleID = Int32.Parse(currentQuestionClass.question_modifier);

        obstacleIDList = new List<int>();
        
        for (int i = 0; i < maxObstacleID; i++)
        {
            int tempObstacleID = ReturnRandomObstaclesID();
            
            obstacleIDList.Add(tempObstacleID);
            
            SetUpObstaclesAndWorkers(tempObstacleID, i);
        }
        
        // Runs only after every egg and obstacle has been placed.
        snakeScriptObject.RemoveSnakePrefix();
    }

    /// <summary>
    /// Draws one of six shape IDs with equal odds (11, 21, 12, 31, 13, 22) and retries if a shape
    /// other than 11 is already in obstacleIDList. Shape 11 is always accepted, so the loop ends
    /// even after the other five have been used.
    /// </summary>
    private int ReturnRandomObstaclesID()
    {
        int obstacleForI = -1;
        
        int eachObstacleID = 0;

        bool isBreakCurrentFor = false;

        int finalID = -1;

        do
        {
            obstacleForI = UnityEngine.Random.Range(0, 6); //0 ~ 5

            isBreakCurrentFor = false;

            switch (obstacleForI)
            {
                case 0:
                    finalID = 11;
                    break;
                case 1:
                    finalID = 21;
                    break;
                case 2:
                    finalID = 12;
                    break;
                case 3:
                    finalID = 31;
                    break;
                case 4:
                    finalID = 13;
                    break;
                case 5:
                    finalID = 22;
                    break;
                default:break;
            }

            // Case 0 is shape 11, which is exempt from the uniqueness test.
            if (obstacleForI != 0)
            {
                if (obstacleIDList.Contains(finalID))
                {
                    isBreakCurrentFor = true;
                }
            }

            if (!isBreakCurrentFor)
            {
                eachObstacleID += 1;   
            }
        } while (eachObstacleID < 1);

        return finalID;
    }

    /// <summary>
    /// True when the cell is an up, down, left or right neighbour of any cell in the list.
    /// Neighbours that would fall off the board are replaced by the cell itself, so wrapping to
    /// another row is never taken as adjacency.
    /// </summary>
    private bool CheckIsTooNearPrefixList(int in_randomGridID, List<int> in_gridIDList)
    {
        bool isTooNear = false;

        foreach (var tempOneGridID in in_gridIDList)
        {
            int middleUpGridID = tempOneGridID + totalGridX;
            int middleDownGridID = tempOneGridID - totalGridX;
            int middleLeftGridID = tempOneGridID - 1;
            int middleRightGridID = tempOneGridID + 1;

            if (middleUpGridID >= (totalGridX * totalGridY))
            {
                middleUpGridID = tempOneGridID; //grid ID start from 0 to 89
            }
            if (middleDownGridID < 0)
            {
                middleDownGridID = tempOneGridID; //grid ID start from 0 to 89
            }
            // Example: cell 9 is (1,2). Its left neighbour 8 would be (9,1) on the row below, so
            // the left neighbour is set back to 9.
            if (tempOneGridID % totalGridX == 0)
            {
                middleLeftGridID = tempOneGridID;
            }
            if (tempOneGridID % totalGridX == (totalGridX - 1))
            {
                middleRightGridID = tempOneGridID;
            }
            
            if (in_randomGridID == middleUpGridID 
                || in_randomGridID == middleDownGridID 
                || in_randomGridID == middleLeftGridID 
                || in_randomGridID == middleRightGridID )
            {
                isTooNear = true;
                break;
            }
        }
        
        return isTooNear;
    }

    /// <summary>
    /// Places one obstacle of the given shape at a random spot and retries until every cell of it
    /// is empty and does not touch a blocked cell or an egg. It then registers all of the shape's
    /// cells as blocked. The random ranges keep the whole shape on the board.
    /// </summary>
    private void SetUpObstaclesAndWorkers(int in_obstacleID, int in_obstacleIndex)
    {
        if (in_obstacleID == 11)
        {
            int obstacleInitializeIndex = 0;
            bool isBreakCurrentIndexFor = false;

            do
            {
                isBreakCurrentIndexFor = false;
                // A single cell may go anywhere on the board, as long as it does not touch blocked
                // cells or eggs on any side.
                int randomGridID = ReturnGridIDAccordingXY(UnityEngine.Random.Range(1, 10), UnityEngine.Random.Range(1, 11));

                if (prefixGridIDList.Contains(randomGridID) || eggGridIDList.Contains(randomGridID) || CheckIsTooNearPrefixList(randomGridID, prefixGridIDList) || CheckIsTooNearPrefixList(randomGridID, eggGridIDList))
                {
                    isBreakCurrentIndexFor = true;
                }

                if (!isBreakCurrentIndexFor)
                {
                    Debug.Log("finalized obstacle1x1 [" + in_obstacleIndex + "] position: " + randomGridID);
                    
                    SetUpSpriteSize(obstacleObject11Array[in_obstacleIndex].GetComponent<UI2DSprite>(), gridSpriteSize, gridSpriteSize);

                    Vector3 tempGridPosition = ReturnGridObjectPosition(randomGridID);
            
                    obstacleObject11Array[in_obstacleIndex].SetActive(true);
                    
                    obstacleObject11Array[in_obstacleIndex].transform.localPosition = tempGridPosition;

                    SetPrefixGridID(randomGridID);

                    obstacleInitializeIndex += 1;
                }
            } while (obstacleInitializeIndex < 1);
        }
        else if (in_obstacleID == 12)
        {
            int obstacleInitializeIndex = 0;
            bool isBreakCurrentIndexFor = false;

            do
            {
                isBreakCurrentIndexFor = false;
                
                // Two tall: y starts at 2 so the lower cell, y - 1, stays at row 1 or above.
                int randomGridX = UnityEngine.Random.Range(1, 10);
                int randomGridY = UnityEngine.Random.Range(2, 11);
                
                int randomGridID = ReturnGridIDAccordingXY(randomGridX, randomGridY);
                int randomGridIDDown = ReturnGridIDAccordingXY(randomGridX, randomGridY - 1);

                if (prefixGridIDList.Contains(randomGridID) || eggGridIDList.Contains(randomGridID) || prefixGridIDList.Contains(randomGridIDDown) || eggGridIDList.Contains(randomGridIDDown) || CheckIsTooNearPrefixList(randomGridID, prefixGridIDList) || CheckIsTooNearPrefixList(randomGridID, eggGridIDList) || CheckIsTooNearPrefixList(randomGridIDDown, prefixGridIDList) || CheckIsTooNearPrefixList(randomGridIDDown, eggGridIDList))
                {
                    isBreakCurrentIndexFor = true;
                }

                if (!isBreakCurrentIndexFor)
                {
                    Debug.Log("finalized obstacle1x2 position: " + randomGridID + ", " + randomGridIDDown);
                    
                    SetUpSpriteSize(obstacleObject12.GetComponent<UI2DSprite>(), gridSpriteSize, gridSpriteSize * 2);

                    Vector3 tempGridPosition = ReturnGridObjectPosition(randomGridID);
                    
                    // The sprite spans two rows, so its centre sits half a cell below the upper
                    // cell.
                    float tempNewPositionY = tempGridPosition.y - gridSize / 2;
                    
                    obstacleObject12.SetActive(true);
                    
                    obstacleObject12.transform.localPosition = new Vector3(tempGridPosition.x, tempNewPositionY, 0f);

                    SetPrefixGridID(randomGridID);
                    SetPrefixGridID(randomGridIDDown);
                    
                    obstacleInitializeIndex += 1;
                }
            } while (obstacleInitializeIndex < 1);
        }
        else if (in_obstacleID == 21)
        {
            int obstacleInitializeIndex = 0;
            bool isBreakCurrentIndexFor = false;

            do
            {
                isBreakCurrentIndexFor = false;
                
                // Two wide: x stops at 8 so x + 1 stays within the 9 columns.
                int randomGridX = UnityEngine.Random.Range(1, 9);
                int randomGridY = UnityEngine.Random.Range(1, 11);
                
                int randomGridID = ReturnGridIDAccordingXY(randomGridX, randomGridY);
                int randomGridIDRight = ReturnGridIDAccordingXY(randomGridX + 1, randomGridY);

                if (prefixGridIDList.Contains(randomGridID) || eggGridIDList.Contains(randomGridID) || prefixGridIDList.Contains(randomGridIDRight) || eggGridIDList.Contains(randomGridIDRight)  || CheckIsTooNearPrefixList(randomGridID, prefixGridIDList) || CheckIsTooNearPrefixList(randomGridID, eggGridIDList) || CheckIsTooNearPrefixList(randomGridIDRight, prefixGridIDList) || CheckIsTooNearPrefixList(randomGridIDRight, eggGridIDList))
                {
                    isBreakCurrentIndexFor = true;
                }

                if (!isBreakCurrentIndexFor)
                {
                    Debug.Log("finalized obstacle2x1 position: " + randomGridID + ", " + randomGridIDRight);
                    
                    SetUpSpriteSize(obstacleObject21.GetComponent<UI2DSprite>(), gridSpriteSize * 2, gridSpriteSize);
                    
                    Vector3 tempGridPosition = ReturnGridObjectPosition(randomGridID);
                    
                    // The centre moves half a cell right, to sit between the two cells.
                    float tempNewPositionX = tempGridPosition.x + gridSize / 2;
                    
                    obstacleObject21.SetActive(true);
                    
                    obstacleObject21.transform.localPosition = new Vector3(tempNewPositionX, tempGridPosition.y, 0f);

                    SetPrefixGridID(randomGridID);
                    SetPrefixGridID(randomGridIDRight);
                    
                    obstacleInitializeIndex += 1;
                }
            } while (obstacleInitializeIndex < 1);
        }
        else if (in_obstacleID == 13)
        {
            int obstacleInitializeIndex = 0;
            bool isBreakCurrentIndexFor = false;

            do
            {
                isBreakCurrentIndexFor = false;
                
                int randomGridX = UnityEngine.Random.Range(1, 10);
                // Three tall: y starts at 3 so y - 2 stays on the board, and the sprite is centred
                // on the middle cell.
                int randomGridY = UnityEngine.Random.Range(3, 11);
                
                int randomGridID = ReturnGridIDAccordingXY(randomGridX, randomGridY);
                int randomGridIDDown = ReturnGridIDAccordingXY(randomGridX, randomGridY - 1);
                int randomGridIDDownDown = ReturnGridIDAccordingXY(randomGridX, randomGridY - 2);

                if (prefixGridIDList.Contains(randomGridID) || eggGridIDList.Contains(randomGridID) || prefixGridIDList.Contains(randomGridIDDown) || eggGridIDList.Contains(randomGridIDDown) || prefixGridIDList.Contains(randomGridIDDownDown) || eggGridIDList.Contains(randomGridIDDownDown)  || CheckIsTooNearPrefixList(randomGridID, prefixGridIDList) || CheckIsTooNearPrefixList(randomGridID, eggGridIDList) || CheckIsTooNearPrefixList(randomGridIDDown, prefixGridIDList) || CheckIsTooNearPrefixList(randomGridIDDown, eggGridIDList) || CheckIsTooNearPrefixList(randomGridIDDownDown, prefixGridIDList) || CheckIsTooNearPrefixList(randomGridIDDownDown, eggGridIDList))
                {
                    isBreakCurrentIndexFor = true;
                }

                if (!isBreakCurrentIndexFor)
                {
                    Debug.Log("finalized obstacle1x3 position: " + randomGridID + ", " + randomGridIDDown + ", " + randomGridIDDownDown);
                    
                    SetUpSpriteSize(obstacleObject13.GetComponent<UI2DSprite>(), gridSpriteSize, gridSpriteSize * 3);

                    Vector3 tempGridPosition = ReturnGridObjectPosition(randomGridIDDown);
                    
                    obstacleObject13.SetActive(true);
                    
                    obstacleObject13.transform.localPosition = tempGridPosition;

                    SetPrefixGridID(randomGridID);
                    SetPrefixGridID(randomGridIDDown);
                    SetPrefixGridID(randomGridIDDownDown);
                    
                    obstacleInitializeIndex += 1;
                }
            } while (obstacleInitializeIndex < 1);
        }
        else if (in_obstacleID == 31)
        {
            int obstacleInitializeIndex = 0;
            bool isBreakCurrentIndexFor = false;

            do
            {
                isBreakCurrentIndexFor = false;
                
                // Three wide: x runs from 1 to 7 so x + 2 is at most 9, and the sprite is centred
                // on the middle cell.
                int randomGridX = UnityEngine.Random.Range(1, 8);
                int randomGridY = UnityEngine.Random.Range(1, 11);
                
                int randomGridID = ReturnGridIDAccordingXY(randomGridX, randomGridY);
                int randomGridIDRight = ReturnGridIDAccordingXY(randomGridX + 1, randomGridY);
                int randomGridIDRightRight = ReturnGridIDAccordingXY(randomGridX + 2, randomGridY);

                if (prefixGridIDList.Contains(randomGridID) || eggGridIDList.Contains(randomGridID) || prefixGridIDList.Contains(randomGridIDRight) || eggGridIDList.Contains(randomGridIDRight) || prefixGridIDList.Contains(randomGridIDRightRight) || eggGridIDList.Contains(randomGridIDRightRight) || CheckIsTooNearPrefixList(randomGridID, prefixGridIDList) || CheckIsTooNearPrefixList(randomGridID, eggGridIDList) || CheckIsTooNearPrefixList(randomGridIDRight, prefixGridIDList) || CheckIsTooNearPrefixList(randomGridIDRight, eggGridIDList) || CheckIsTooNearPrefixList(randomGridIDRightRight, prefixGridIDList) || CheckIsTooNearPrefixList(randomGridIDRightRight, eggGridIDList))
                {
                    isBreakCurrentIndexFor = true;
                }

                if (!isBreakCurrentIndexFor)
                {
                    Debug.Log("finalized obstacle3x1 position: " + randomGridID + ", " + randomGridIDRight + ", " + randomGridIDRightRight);
                    
                    SetUpSpriteSize(obstacleObject31.GetComponent<UI2DSprite>(), gridSpriteSize * 3, gridSpriteSize);

                    Vector3 tempGridPosition = ReturnGridObjectPosition(randomGridIDRight);
                    
                    obstacleObject31.SetActive(true);
                    
                    obstacleObject31.transform.localPosition = tempGridPosition;

                    SetPrefixGridID(randomGridID);
                    SetPrefixGridID(randomGridIDRight);
                    SetPrefixGridID(randomGridIDRightRight);
                    
                    obstacleInitializeIndex += 1;
                }
            } while (obstacleInitializeIndex < 1);
        }
        else if (in_obstacleID == 22)
        {
            int obstacleInitializeIndex = 0;
            bool isBreakCurrentIndexFor = false;

            do
            {
                isBreakCurrentIndexFor = false;
                
                // Two by two: x runs from 1 to 8 and y from 2 to 10. The drawn cell is the
                // top-left one, and the other three lie to its right, below it and below-right.
                int randomGridX = UnityEngine.Random.Range(1, 9);
                int randomGridY = UnityEngine.Random.Range(2, 11);
                
                int randomGridID = ReturnGridIDAccordingXY(randomGridX, randomGridY);
                int randomGridIDRight = ReturnGridIDAccordingXY(randomGridX + 1, randomGridY);
                int randomGridIDDown = ReturnGridIDAccordingXY(randomGridX, randomGridY - 1);
                int randomGridIDDownRight = ReturnGridIDAccordingXY(randomGridX + 1, randomGridY - 1);

                if (prefixGridIDList.Contains(randomGridID) || eggGridIDList.Contains(randomGridID) || prefixGridIDList.Contains(randomGridIDRight) || eggGridIDList.Contains(randomGridIDRight) || prefixGridIDList.Contains(randomGridIDDown) || eggGridIDList.Contains(randomGridIDDown) || prefixGridIDList.Contains(randomGridIDDownRight) || eggGridIDList.Contains(randomGridIDDownRight) || CheckIsTooNearPrefixList(randomGridID, prefixGridIDList) || CheckIsTooNearPrefixList(randomGridID, eggGridIDList) || CheckIsTooNearPrefixList(randomGridIDRight, prefixGridIDList) || CheckIsTooNearPrefixList(randomGridIDRight, eggGridIDList) || CheckIsTooNearPrefixList(randomGridIDDown, prefixGridIDList) || CheckIsTooNearPrefixList(randomGridIDDown, eggGridIDList) || CheckIsTooNearPrefixList(randomGridIDDownRight, prefixGridIDList) || CheckIsTooNearPrefixList(randomGridIDDownRight, eggGridIDList))
                {
                    isBreakCurrentIndexFor = true;
                }

                if (!isBreakCurrentIndexFor)
                {
                    Debug.Log("finalized obstacle2x2 position: " + randomGridID + ", " + randomGridIDRight + ", " + randomGridIDDown + ", " + randomGridIDDownRight);
                    
                    SetUpSpriteSize(obstacleObject22.GetComponent<UI2DSprite>(), gridSpriteSize * 2, gridSpriteSize * 2);

                    Vector3 tempGridPosition = ReturnGridObjectPosition(randomGridID);
                    
                    // The centre is half a cell right of and half a cell below the top-left cell.
                    float tempNewPositionX = tempGridPosition.x + gridSize / 2;
                    
                    float tempNewPositionY = tempGridPosition.y - gridSize / 2;
                    
                    obstacleObject22.SetActive(true);
                    
                    obstacleObject22.transform.localPosition = new Vector3(tempNewPositionX, tempNewPositionY, 0f);

                    SetPrefixGridID(randomGridID);
                    SetPrefixGridID(randomGridIDRight);
                    SetPrefixGridID(randomGridIDDown);
                    SetPrefixGridID(randomGridIDDownRight);
                    
                    obstacleInitializeIndex += 1;
                }
            } while (obstacleInitializeIndex < 1);
        }
    }

    /// <summary>
    /// Builds the 90 cells row by row from the bottom. The cell at row i and column j gets 1-based
    /// coordinates (j + 1, i + 1) and grid ID i * 9 + j. The first cell is ID 0 at (-480, -540) and
    /// the last is ID 89 at (480, 540).
    /// </summary>
    private void SetUpGridObjects()
    {
        Debug.Log("set up grid objects");
        
        for (int i = 0; i < totalGridY; i++)
        {
            for (int j = 0; j < totalGridX; j++)
            {
                GameObject tempGridObject = Instantiate(gridPrefab);
                tempGridObject.transform.parent = gridParent.transform;
                tempGridObject.transform.localScale = new Vector3(1f, 1f, 1f);

                float tempPositionX = leftBottomPosition.x + j * gridSize;
                
                float tempPositionY = leftBottomPosition.y + i * gridSize;
                
                tempGridObject.transform.localPosition = new Vector3(tempPositionX, tempPositionY, 0f);
                
                SetUpSpriteSize(tempGridObject.GetComponent<UI2DSprite>(), gridSpriteSize, gridSpriteSize);
                
                tempGridObject.GetComponent<CoordinateGetSetScript>().SetCurrentCoordinate(j + 1, i + 1);
                tempGridObject.GetComponent<CoordinateGetSetScript>().SetGridID(i * totalGridX + j);
                
                gridObjectList.Add(tempGridObject);
            }
        }
        
        // The snake gets the same list and dimensions, so both sides share this numbering.
        snakeScriptObject.SetUpGridDetail(totalGridX, totalGridY, gridObjectList);
    }

    /// <summary>
    /// Looks a cell up by its 1-based coordinates and returns Vector3.zero when no cell matches.
    /// </summary>
    public Vector3 ReturnGridObjectPosition(int in_x, int in_y)
    {
        Vector3 tempGridPosition = Vector3.zero;

        List<GameObject> tempDetectGridIDList = gridObjectList.FindAll(x => x.GetComponent<CoordinateGetSetScript>().currentX == in_x);

        foreach (GameObject tempOneGridObject in tempDetectGridIDList)
        {
            if (tempOneGridObject.GetComponent<CoordinateGetSetScript>().currentY == in_y)
            {
                tempGridPosition = tempOneGridObject.transform.localPosition;
                break;
            }
        }
        
        Debug.Log("return grid object position with : " + in_x + ", " + in_y + ": " + tempGridPosition);
        
        return tempGridPosition;
    }

    /// <summary>
    /// Expects an ID from 0 to 89. List.Find returns null for an unknown ID, and reading that
    /// null's transform then throws.
    /// </summary>
    public Vector3 ReturnGridObjectPosition(int in_gridID)
    {
        Vector3 tempGridPosition = Vector3.zero;

        GameObject tempDetectGridObject = gridObjectList.Find(x => x.GetComponent<CoordinateGetSetScript>().gridID == in_gridID);

        tempGridPosition = tempDetectGridObject.transform.localPosition;
        
        Debug.Log("return grid object position with ID " + in_gridID + ": " + tempGridPosition);
        
        return tempGridPosition;
    }

    /// <summary>
    /// Inverse of the numbering in SetUpGridObjects: (x, y) = (5, 9) gives 8 * 9 + 4 = 76. No range
    /// check is made.
    /// </summary>
    public int ReturnGridIDAccordingXY(int in_x, int in_y)
    {
        return (in_y - 1) * totalGridX + (in_x - 1);
    }

    private void SetUpSpriteSize(UI2DSprite in_spriteClass, int in_width, int in_height)
    {
        in_spriteClass.width = in_width;
        in_spriteClass.height = in_height;
    }

    /// <summary>
    /// Keeps prefixGridIDList free of duplicates, so a single RemovePrefixGridID call frees a cell.
    /// </summary>
    private void SetPrefixGridID(int in_gridID)
    {
        if (!prefixGridIDList.Contains(in_gridID))
        {
            prefixGridIDList.Add(in_gridID);
        }
    }

    private void RemovePrefixGridID(int in_gridID)
    {
        if (prefixGridIDList.Contains(in_gridID))
        {
            prefixGridIDList.Remove(in_gridID);
        }
    }

    /// <summary>
    /// Public batch versions of the add and remove helpers. Removal frees the cells no matter what
    /// added them.
    /// </summary>
    public void SetSnakePrefixGridID(List<int> in_randomGridList)
    {
        for (int i = 0; i < in_randomGridList.Count; i++)
        {
            SetPrefixGridID(in_randomGridList[i]);
        }
    }

    public void RemoveSnakePrefixGridID(List<int> in_randomGridList)
    {
        for (int i = 0; i < in_randomGridList.Count; i++)
        {
            RemovePrefixGridID(in_randomGridList[i]);
        }
    }

    /// <summary>
    /// Clears per-question state: lists, the answer, the egg index and the obstacles. It also
    /// covers the board, hides the eggs and turns swiping off until an intro coroutine turns it
    /// back on.
    /// </summary>
    private void ResetObjectsBeforeQuestion()
    {
        userAnswerString = string.Empty;
        
        currentEggIndex = 0;
        
        OffAllObstacles();

        prefixGridIDList.Clear();
        
        eggGridIDList.Clear();
        
        eggValueList.Clear();
        
        userAnswerIntList.Clear();
        
        // The instruction panel parks off-screen to the right. The intro slides it to the centre
        // and then out to the left.
        instructionPanel.transform.localPosition = new Vector3(1500f, 0f, 0f);

        swipeParent.transform.localScale = Vector3.zero;

        countdownFirstSwipe = timerFirstSwipe;

        isFirstSwipe = false;

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
        
        for (int i = 0; i < eggObjectArray.Length; i++)
        {
            eggObjectArray[i].SetActive(false);
            
            eggParticleArray[i].GetComponent<ParticleSystem>().Stop();
            eggParticleArray[i].SetActive(false);
        }
        
        OnOffButtons(false);
    }

    /// <summary>
    /// Retry after a wrong tutorial attempt. It keeps the same egg cells, values and obstacles,
    /// brings back every egg and resets the snake from the question's start number.
    /// </summary>
    private void ResetQuestionForTutorial()
    {
        userAnswerString = string.Empty;
        
        currentEggIndex = 0;
        
        userAnswerIntList.Clear();

        for (int i = 0; i < eggObjectArray.Length; i++)
        {
            eggObjectArray[i].SetActive(true);
        }
        
        snakeScriptObject.ResetSnakeInTutorial(currentQuestionClass.question);
        
        snakeScriptObject.OnOffSnakeArrowIndicators(true);
    }

    private void OffAllObstacles()
    {
        obstacleObject11Array[0].SetActive(false);
        obstacleObject11Array[1].SetActive(false);
        obstacleObject11Array[2].SetActive(false);
        obstacleObject12.SetActive(false);
        obstacleObject13.SetActive(false);
        obstacleObject21.SetActive(false);
        obstacleObject31.SetActive(false);
        obstacleObject22.SetActive(false);
    }

    /// <summary>
    /// Hides every tutorial object and returns the linear box to its first state: no rotation, zero
    /// scale and the first prompt, "Swipe Up".
    /// </summary>
    private void OffAllInteractiveTutorialObjects()
    {
        tutorialMainParent.SetActive(false);

        foreach (GameObject tempOneGO in tutorialStepObjectList)
        {
            tempOneGO.SetActive(false);
        }

        foreach (GameObject tempOneGO in buttonHighlightObjectArray)
        {
            tempOneGO.SetActive(false);
        }

        foreach (GameObject tempOneGO in linearTutorialTextObjectArray)
        {
            tempOneGO.SetActive(false);
        }
        
        linearTutorialBoxTRotation.ResetToBeginning();
        linearTutorialBox.transform.localRotation = Quaternion.Euler(Vector3.zero);
        linearTutorialLabelClass.text = "Swipe Up";
        linearTutorialBox.transform.localScale = Vector3.zero;
    }

    /// <summary>
    /// Gates swipe input through isAbleSwiping, which Update checks every frame.
    /// </summary>
    private void OnOffButtons(bool in_isOnSubmit)
    {
        isAbleSwiping = in_isOnSubmit;
    }
    
    /// <summary>
    /// Looped play sets the clip on the source itself. One-shot play leaves the source's clip alone
    /// and only clears its loop flag.
    /// </summary>
    private void PlayFeedbackAudio(AudioSource in_audioSource, AudioClip in_clip, bool in_isLoop)
    {
        if (in_isLoop)
        {
            in_audioSource.clip = in_clip;
            in_audioSource.loop = in_isLoop;
            in_audioSource.Play();
        }
        else
        {
            in_audioSource.loop = in_isLoop;
            in_audioSource.PlayOneShot(in_clip);
        }
    }
    
    /// <summary>
    /// Tutorial intro timeline: about 0.6 s to remove the cover, then the eggs grow with particles.
    /// Two seconds later the snake opens its eyes and the instruction panel slides in for 2 s, and
    /// then the linear prompt or tap-through step 0 appears.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        Debug.Log("run animation of initializing tutorial question");
        
        yield return new WaitForSeconds(0.1f);
        
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);
        
        blackCoverSpriteObject.SetActive(false);

        for (int i = 0; i < eggParticleArray.Length; i++)
        {
            eggParticleArray[i].SetActive(true);
            eggParticleArray[i].GetComponent<ParticleSystem>().Play();

            TweenScale.Begin(eggObjectArray[i], 0.5f, Vector3.one);
        }

        yield return new WaitForSeconds(2f);
        
        sfxAudioSource.PlayOneShot(snakeHeadOutAudio);
        snakeScriptObject.SnakeEyeOpenAnimation();
        
        TweenPosition.Begin(instructionPanel, 0.5f, Vector3.zero).method = UITweener.Method.BounceIn;
        
        yield return new WaitForSeconds(2f);
        
        TweenPosition.Begin(instructionPanel, 0.5f, new Vector3(-1500f, 0f, 0f));

        yield return new WaitForSeconds(1f);
        
        sfxAudioSource.PlayOneShot(snakeHeadOutAudio);

        // The linear tutorial enables swiping at once with the "Swipe Up" prompt. The tap-through
        // version waits for OnClickTapAnywhereContainer.
        if (isLinearTutorial)
        {
            OnOffButtons(true);
            
            isFirstSwipe = true;
            
            linearTutorialTextObjectArray[0].SetActive(true);
            
            TweenScale.Begin(linearTutorialBox, 0.3f, Vector3.one).method = UITweener.Method.BounceIn;
            
            sfxAudioSource.PlayOneShot(hintRangAudioClip);
        }
        else
        {
            snakeScriptObject.OnOffSnakeArrowIndicators(true);
            
            tutorialMainParent.SetActive(true);
        
            tutorialStepObjectList[0].SetActive(true);

            tutorial1Label.text = GameSetting.GetLocalizedString(tutorialText1);

            foreach (GameObject tempOneGO in buttonHighlightObjectArray)
            {
                tempOneGO.SetActive(true);
            }
            yield return new WaitForSeconds(0.3f);
        
            tapAnywhereContainer.SetActive(true);
        }
    }

    /// <summary>
    /// No score is recorded in the tutorial. A right answer shows the final step. A wrong answer
    /// shows feedback for a second, then resets the attempt and reopens swiping.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
        Debug.Log("run animation of submitting answer during tutorial");

        OnOffButtons(false);
        
        if (isCorrect)
        {
            snakeScriptObject.SnakeHappySmile();
            
            yield return new WaitForSeconds(1f);
            
            sfxAudioSource.PlayOneShot(cheeringAudio);

            yield return new WaitForSeconds(1f);
            
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            
            yield return new WaitForSeconds(0.1f);
            
            tutorialMainParent.SetActive(true);
            tutorialStepObjectList[1].SetActive(false);
            tutorialStepObjectList[2].SetActive(true);
        }
        else
        {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            
            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialWrongFeedbackString);
            
            yield return new WaitForSeconds(1f);
            
            ResetQuestionForTutorial();
            
            OnOffButtons(true);
            
            yield return new WaitForSeconds(1f);

            tutorial2Label.text = GameSetting.GetLocalizedString(tutorialText2);
        }
    }

    /// <summary>
    /// Real question intro. The instruction panel appears only on question index 0. Swiping and the
    /// first-swipe countdown start last, about 3.8 s in, or 7.8 s on the first question.
    /// </summary>
    IEnumerator RunAnimationOfInitializingQuestion()
    {
        Debug.Log("run animation of initializing question");
        
        yield return new WaitForSeconds(0.1f);
        
        TweenScale.Begin(blackCoverSpriteObject, 0.3f, Vector3.zero);

        yield return new WaitForSeconds(0.5f);
        
        blackCoverSpriteObject.SetActive(false);

        for (int i = 0; i < eggParticleArray.Length; i++)
        {
            eggParticleArray[i].SetActive(true);
            eggParticleArray[i].GetComponent<ParticleSystem>().Play();

            TweenScale.Begin(eggObjectArray[i], 0.5f, Vector3.one);
        }

        yield return new WaitForSeconds(2f);
        
        sfxAudioSource.PlayOneShot(snakeHeadOutAudio);
        snakeScriptObject.SnakeEyeOpenAnimation();

        if (GetCurrentQuestionIndex() == 0)
        {
            TweenPosition.Begin(instructionPanel, 0.5f, Vector3.zero).method = UITweener.Method.BounceIn;
        
            yield return new WaitForSeconds(3f);
        
            TweenPosition.Begin(instructionPanel, 0.5f, new Vector3(-1500f, 0f, 0f));

            yield return new WaitForSeconds(1f);
        
            sfxAudioSource.PlayOneShot(snakeHeadOutAudio);
        }

        yield return new WaitForSeconds(1f);
        snakeScriptObject.OnOffSnakeArrowIndicators(true);
        
        yield return new WaitForSeconds(0.2f);
       
        OnOffButtons(true);

        isFirstSwipe = true;
    }

    /// <summary>
    /// Plays the result, records the answer, updates the score, and then ends the game, shows the
    /// prototype result page or moves to the next question.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log("run animation of submitting answer");
        JsonAnswer userAnswer = new JsonAnswer();

        OnOffButtons(false);
        
        if (isCorrect)
        {
            snakeScriptObject.SnakeHappySmile();
            
            yield return new WaitForSeconds(1f);
            
            sfxAudioSource.PlayOneShot(cheeringAudio);

            yield return new WaitForSeconds(1f);
            
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            
            ShowCorrect();

            yield return new WaitForSeconds(1.5f);

            // The correct count rises only after the feedback delays, which total 3.5 s for a
            // right answer against 4 s for a wrong one.
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
            
            UpdateCurrentQuestionInProgressBar(true, string.Empty, string.Empty);
        }
        else
        {
            yield return new WaitForSeconds(1f);
            
            sfxAudioSource.PlayOneShot(ohNoAudio);

            yield return new WaitForSeconds(1f);
            
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
            
            ShowWrong();

            yield return new WaitForSeconds(2f);

            userAnswer.correct = "0";
            
            UpdateCurrentQuestionInProgressBar(false, string.Empty, string.Empty);
        }
        
        yield return new WaitForSeconds(0.1f);

        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject, 0.5f, Vector3.one);
        
        // The answer record holds the question id, the answer string and "1" or "0" for
        // correctness.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        
        // The score is 1000 per correct answer, so 3 correct gives "3000".
        SetUserScore((GetUserCorrectCount() * 1000).ToString());

        yield return new WaitForSeconds(1f);

        // Prototype mode stops at question index 4 and opens the result page there.
        if (isPrototype)
        {
            if (GetCurrentQuestionIndex() == 4)
            {
                prototypeResultPage.SetActive(true);
                prototypeResultPage.GetComponent<ResultPage_Prototype_YN>().OnResultPage(false, true);
            }
            else
            {
                // In accuracy mode one wrong answer clears the correct count and ends the game.
                // Other game types continue to the next question.
                if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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
        else
        {
            if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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

    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }

    /// <summary>
    /// JSON shape: data holds questions. In each question, question is the starting number and
    /// question_modifier the obstacle count, and both are parsed with Int32.Parse.
    /// </summary>
    public class JsonResponse_P300 : JsonResponse
    {
        public ResponseData_P300 data { get; set; }
    }

    public class ResponseData_P300 : ResponseData
    {
        public List<ResponseQuestion_P300> questions { get; set; }
    }

    public class ResponseQuestion_P300 : ResponseQuestion
    {
        public string question_modifier;
    }
}
