/*
 * Runs a two-stage factor game. In the first stage the player drags factor-pair coins from a
 * choice grid into slot boxes under two numbers. In the second stage the player picks a number
 * from 1 to 10 as their greatest common factor, and that many burgers are then built. Questions
 * come from deserialized JSON, a dummy list or a fixed tutorial question, all through
 * GetCurrentQuestion. InitializeQuestion tears down the last round and slides panel one in. Tween
 * completion callbacks then chain the flow: panel one out, panel two in, panel two out, the burger
 * coroutine, then SubmitAnswer. The isFindingGreatestCommonFactor flag decides which stage the
 * shared submit and reset handlers act on.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using Newtonsoft.Json;

public class GameManager_P300 : GameManager_ZapZapMath
{
    /// <summary>
    /// Read by GetCurrentQuestion only when the game is not in the tutorial and useDummyData is
    /// off.
    /// </summary>
    JsonResponse_P300 questionData;
    /// <summary>
    /// Filled by GenerateDummyQuestions and indexed by GetCurrentQuestionIndex in place of
    /// questionData when useDummyData is set.
    /// </summary>
    List<ResponseQuestion_P300> dummyQuestionList;

    /// <summary>
    /// ShowTutorialStep indexes this list directly with 0, 1, 2, 4, 5 and 6, so it needs at least
    /// seven entries.
    /// </summary>
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();

    public UILabel questionLabel;
    public UILabel leftBoxLabel;
    public UIGrid leftBoxGrid;
    public UILabel rightBoxLabel;
    public UIGrid rightBoxGrid;
    public UIGrid gridOfChoices;
    public DraggableFactorChoice draggableChoiceRef;
    public FactorSlot factorSlotRef;
    public GameObject submitButtonObject;
    public UILabel answerNumberLabel;
    /// <summary>
    /// SetUpGame parents one bottom bun to each of the first ten entries, and the burger coroutine
    /// puts plates on the first currentBubbleNumber entries, so at least ten are needed.
    /// </summary>
    public List<Transform> tableSlotList;
    public GameObject panelOneObject;
    public GameObject panelTwoObject;
    public GameObject panelTwoButtonLeft;
    public GameObject panelTwoButtonRight;
    public Transform leftCoinInPoint;
    public Transform leftCoinOutPoint;
    public Transform rightCoinInPoint;
    public Transform rightCoinOutPoint;
    public GameObject burgerTopBunRef;
    public GameObject burgerBottomBunRef;
    public List<GameObject> burgerIngredientRefList;
    public GameObject plateRef;
    public BurgerBarCharacter theCharacter;
    public GameObject questionBoxObject;

    public AudioClip wrongSoundClip;
    public AudioClip panelSlidingSoundClip;
    public AudioClip draggingUpSoundClip;
    public AudioClip draggingDropSoundClip;
    public AudioClip buttonTappingSoundClip;
    public AudioClip buttonSubmittingSoundClip;
    public AudioClip ingredientOneSoundClip;
    public AudioClip ingredientTwoSoundClip;

    /// <summary>
    /// Defaults to 0. ProceedToGameTutorial sets it to -1 so that the first ShowTutorialStep has
    /// nothing to hide; HideCurrentTutorialStep skips negative values.
    /// </summary>
    private int currentTutorialIndex;
    private List<DraggableFactorChoice> draggableFactorChoiceList;
    private List<FactorSlot> leftFactorSlotList;
    private List<FactorSlot> rightFactorSlotList;
    /// <summary>
    /// Copies of the question's expected pairs for the left and right numbers. Their Contains
    /// checks validate placed labels, and their counts are what IsLeftBoxFull and IsRightBoxFull
    /// compare against.
    /// </summary>
    private List<string> factors_r1_list;
    private List<string> factors_r2_list;
    /// <summary>
    /// Coins placed into each box, in placement order. The push-out handlers remove from the end,
    /// and the box-full checks count these lists rather than slot labels.
    /// </summary>
    private List<DraggableFactorChoice> leftFactorChoiceList;
    private List<DraggableFactorChoice> rightFactorChoiceList;
    /// <summary>
    /// The player's chosen factor, kept between 1 and 10 by its setters. It also sets how many
    /// plates and burgers the coroutine builds.
    /// </summary>
    private int currentBubbleNumber;
    /// <summary>
    /// False during the coin stage and true once panel two is in play. CheckForFactors,
    /// ClickToSubmitAnswer and ClickToResetAll branch on it.
    /// </summary>
    private bool isFindingGreatestCommonFactor;
    /// <summary>
    /// Set true when panel one finishes sliding in and false when the coin stage is passed. The
    /// push-out handlers do nothing while it is false.
    /// </summary>
    private bool isPushingCoinEnabled;

    /// <summary>
    /// Ten bottom buns made once in SetUpGame and reused by every question. InitializeQuestion only
    /// hides their sprites, and they stay parents for stacked ingredients.
    /// </summary>
    private List<GameObject> burgerBottomBunList;
    private List<GameObject> ingredientObjectList;
    private List<GameObject> plateObjectList;

    private const float PANEL_UP_POS_Y = -730.0f;
    private const float PANEL_DOWN_POS_Y = -1330.0f;
    /// <summary>
    /// Panels enter from x = 2000, settle at x = 0 and leave toward x = -2000, all at y = -750,
    /// over PANEL_SLIDING_DURATION seconds. Plates reuse the right-hand x as their start offset.
    /// </summary>
    private const float PANEL_RIGHT_POS_X = 2000;
    private const float PANEL_MIDDLE_POS_X = 0;
    private const float PANEL_LEFT_POS_X = -2000;
    private const float PANEL_POS_Y = -750.0f;
    private const float PANEL_SLIDING_DURATION = 0.627f;

    protected override void DeserializeObjectFromJson(string jsonString) {
        questionData = JsonConvert.DeserializeObject<JsonResponse_P300>(jsonString);
    }

    protected override ResponseData GetQuestionResponseData() { return questionData.data; }

    /// <summary>
    /// Outside the tutorial, returns the question at the base class's current index from the JSON
    /// data or the dummy list. During the tutorial, returns a fixed question.
    /// </summary>
    protected ResponseQuestion_P300 GetCurrentQuestion() {
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL) {
            if (!useDummyData) {
                return questionData.data.questions[GetCurrentQuestionIndex()];
            }
            else {
                return dummyQuestionList[GetCurrentQuestionIndex()];
            }
        }
        else {
            // Built fresh on every call, so each caller sees the same numbers 3 and 6 with answer
            // "3". The tutorial expects one left slot ("1 x 3") and two right slots.
            ResponseQuestion_P300 _result = new ResponseQuestion_P300();
            _result.id = "0";
            _result.question = "0";
            _result.answer = "3";
            _result.difficulty = "1";
            _result.question_number1 = "3";
            _result.question_number2 = "6";
            _result.question_option = new string[] { "1 x 3", "1 x 6", "3 x 2", "3 x 4", "5 x 3", "9 x 5" };
            _result.answer_number1 = new string[] { "1 x 3" };
            _result.answer_number2 = new string[] { "1 x 6", "3 x 2" };
            return _result;
        }
    }

    /// <summary>
    /// Keeps the question box hidden until InitializeQuestion shows it for a non-tutorial question.
    /// </summary>
    protected override void OnStart() {
        questionBoxObject.SetActive(false);
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
    }

    protected override void SetUpGame() {
        submitButtonObject.SetActive(false);

        burgerBottomBunList = new List<GameObject>();
        // Ten buns, matching the 1 to 10 range of currentBubbleNumber and the ten table slots.
        for (int _i = 0; _i < 10; _i++) {
            GameObject _bun = Instantiate(burgerBottomBunRef);
            _bun.transform.SetParent(tableSlotList[_i], false);
            _bun.transform.localPosition = new Vector3(0, 25, 0);
            // The sprite is off so the bun stays invisible until the burger coroutine enables it
            // for the chosen count. The object still exists as a stacking parent.
            _bun.GetComponent<UI2DSprite>().enabled = false;
            burgerBottomBunList.Add(_bun);
        }

        ingredientObjectList = new List<GameObject>();
        plateObjectList = new List<GameObject>();
        theCharacter.PlayComingInAnimation();
    }

    protected override void OnJsonDataDeserialized() {
        // do nothing
    }

    protected override void OnGameStarted() {
        // Hides whatever tutorial step is showing before the first real question is built.
        HideCurrentTutorialStep();
        InitializeQuestion();
    }

    protected override void OnGameEnded() {
        // do nothing
    }

    /// <summary>
    /// Clears everything the previous round created, then builds the new question's coins and slots
    /// and slides panel one in from the right. Clearing comes first because the generate calls
    /// replace the lists that would otherwise be lost.
    /// </summary>
    protected override void InitializeQuestion() {
        panelOneObject.SetActive(true);
        submitButtonObject.SetActive(false);

        isFindingGreatestCommonFactor = false;

        leftFactorChoiceList = new List<DraggableFactorChoice>();
        rightFactorChoiceList = new List<DraggableFactorChoice>();

        foreach (GameObject _obj in burgerBottomBunList) {
            _obj.GetComponent<UI2DSprite>().enabled = false;
        }

        // Ingredients, top buns and plates from the last burger coroutine are destroyed here. The
        // coroutine assigns new lists before filling them again.
        foreach (GameObject _obj in ingredientObjectList) {
            Destroy(_obj);
        }
        foreach (GameObject _obj in plateObjectList) {
            Destroy(_obj);
        }

        // The null checks cover the first call, before any coins or slots have been generated.
        if (draggableFactorChoiceList != null) {
            foreach (DraggableFactorChoice _choiceData in draggableFactorChoiceList) {
                Destroy(_choiceData.gameObject);
            }
        }
        if (leftFactorSlotList != null) {
            foreach (FactorSlot _slotData in leftFactorSlotList) {
                Destroy(_slotData.gameObject);
            }
        }
        if (rightFactorSlotList != null) {
            foreach (FactorSlot _slotData in rightFactorSlotList) {
                Destroy(_slotData.gameObject);
            }
        }

        ResponseQuestion_P300 _question = GetCurrentQuestion();

        // The instruction box is only shown outside the tutorial, where tutorial step objects give
        // the guidance instead.
        if (GetCurrentGameStatus() != GameStatus.TUTORIAL) {
            questionBoxObject.SetActive(true);

            questionLabel.text = GameSetting.GetLocalizedString("Drag all the correct factor pairs to put under each number.");
        }

        leftBoxLabel.text = _question.question_number1;
        rightBoxLabel.text = _question.question_number2;

        GenerateFactorChoices();
        GenerateFactorSlots();

        // Starts off-screen to the right. On arrival, OnPanelOneGoingUpComplete turns on smooth
        // grid animation and coin pushing.
        panelOneObject.transform.localPosition = new Vector3(PANEL_RIGHT_POS_X, PANEL_POS_Y, 0);
        TweenPosition.Begin(panelOneObject, PANEL_SLIDING_DURATION, new Vector3(0, PANEL_POS_Y, 0), false).SetOnFinished(OnPanelOneGoingUpComplete);

        GetSoundManager().PlaySoundEffect(panelSlidingSoundClip);
    }

    protected override void ProceedToGameTutorial() {
        // The question is built before the index is set to -1, so the next ShowTutorialStep(0) has
        // no previous step to hide.
        InitializeQuestion();
        currentTutorialIndex = -1;
        ShowTutorialStep(0);
    }

    protected override void ProceedToPlayingGame() { StartGame(); }
    protected override void OnAnswerSubmitted() {
    }

    protected override void RunSubmittingAnswer() { StartCoroutine(RunAnimationOfSubmittingAnswer()); }
    protected override void RunSubmittingAnswerForTutorial() { StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial()); }
    protected override void RunNextQuestionAnimation() { InitializeQuestion(); }

    /// <summary>
    /// Five fixed questions in which each answer is the greatest common factor of the two numbers.
    /// For example, 6 and 9 give "3", with pairs {1x6, 2x3} and {1x9, 3x3} among six options.
    /// </summary>
    protected override void GenerateDummyQuestions() {
        dummyQuestionList = new List<ResponseQuestion_P300>();

        ResponseQuestion_P300 _one = new ResponseQuestion_P300();
        _one.id = "1";
        _one.question = "1";
        _one.answer = "3";
        _one.difficulty = "1";
        _one.question_number1 = "3";
        _one.question_number2 = "9";
        _one.question_option = new string[] { "1 x 3", "1 x 9", "3 x 3", "3 x 4", "5 x 1", "2 x 3" };
        _one.answer_number1 = new string[] { "1 x 3" };
        _one.answer_number2 = new string[] { "1 x 9", "3 x 3" };
        dummyQuestionList.Add(_one);

        ResponseQuestion_P300 _two = new ResponseQuestion_P300();
        _two.id = "2";
        _two.question = "2";
        _two.answer = "2";
        _two.difficulty = "1";
        _two.question_number1 = "2";
        _two.question_number2 = "4";
        _two.question_option = new string[] { "1 x 2", "1 x 4", "2 x 2", "3 x 3", "1 x 5", "5 x 3" };
        _two.answer_number1 = new string[] { "1 x 2" };
        _two.answer_number2 = new string[] { "1 x 4", "2 x 2" };
        dummyQuestionList.Add(_two);

        ResponseQuestion_P300 _three = new ResponseQuestion_P300();
        _three.id = "3";
        _three.question = "3";
        _three.answer = "2";
        _three.difficulty = "1";
        _three.question_number1 = "2";
        _three.question_number2 = "6";
        _three.question_option = new string[] { "1 x 2", "1 x 6", "2 x 3", "1 x 5", "4 x 3", "2 x 2" };
        _three.answer_number1 = new string[] { "1 x 2" };
        _three.answer_number2 = new string[] { "1 x 6", "2 x 3" };
        dummyQuestionList.Add(_three);

        ResponseQuestion_P300 _four = new ResponseQuestion_P300();
        _four.id = "4";
        _four.question = "4";
        _four.answer = "3";
        _four.difficulty = "1";
        _four.question_number1 = "6";
        _four.question_number2 = "9";
        _four.question_option = new string[] { "1 x 6", "2 x 3", "1 x 9", "3 x 3", "3 x 4", "1 x 5" };
        _four.answer_number1 = new string[] { "1 x 6", "2 x 3" };
        _four.answer_number2 = new string[] { "1 x 9", "3 x 3" };
        dummyQuestionList.Add(_four);

        ResponseQuestion_P300 _five = new ResponseQuestion_P300();
        _five.id = "5";
        _five.question = "5";
        _five.answer = "4";
        _five.difficulty = "1";
        _five.question_number1 = "4";
        _five.question_number2 = "8";
        _five.question_option = new string[] { "1 x 4", "2 x 2", "1 x 8", "2 x 4", "7 x 4", "4 x 6" };
        _five.answer_number1 = new string[] { "1 x 4", "2 x 2" };
        _five.answer_number2 = new string[] { "1 x 8", "2 x 4" };
        dummyQuestionList.Add(_five);
    }

    void Update() {
        
    }

    private void GenerateFactorChoices() {
        ResponseQuestion_P300 _question = GetCurrentQuestion();

        // Smooth animation is off while the new coins are laid out, so they appear in place.
        // OnPanelOneGoingUpComplete turns it back on for later drags and resets.
        gridOfChoices.animateSmoothly = false;
        string[] _choiceList = _question.question_option;
        draggableFactorChoiceList = new List<DraggableFactorChoice>();
        // One draggable coin per option string, each set up with a reference back to this manager
        // so it can call the public box methods.
        for (int i = 0; i < _choiceList.Length; i++) {
            GameObject _newChoiceObject = Instantiate(draggableChoiceRef.gameObject);
            _newChoiceObject.transform.SetParent(gridOfChoices.transform, false);
            DraggableFactorChoice _choiceScript = _newChoiceObject.GetComponent<DraggableFactorChoice>();
            _choiceScript.SetUp(this, _choiceList[i]);
            draggableFactorChoiceList.Add(_choiceScript);
        }
        gridOfChoices.repositionNow = true;
    }

    /// <summary>
    /// Creates one empty slot per expected pair on each side, so the size of a box shows how many
    /// pairs belong there. Example: 3 and 6 give one left slot and two right slots.
    /// </summary>
    private void GenerateFactorSlots() {
        ResponseQuestion_P300 _question = GetCurrentQuestion();

        string[] _factorList_r1 = _question.answer_number1;
        factors_r1_list = new List<string>();
        factors_r1_list.AddRange(_factorList_r1);
        leftFactorSlotList = new List<FactorSlot>();
        for (int i = 0; i < _factorList_r1.Length; i++) {
            GameObject _factorObject = Instantiate(factorSlotRef.gameObject);
            _factorObject.transform.SetParent(leftBoxGrid.transform, false);
            leftFactorSlotList.Add(_factorObject.GetComponent<FactorSlot>());
        }
        leftBoxGrid.repositionNow = true;

        string[] _factorList_r2 = _question.answer_number2;
        factors_r2_list = new List<string>();
        factors_r2_list.AddRange(_factorList_r2);
        rightFactorSlotList = new List<FactorSlot>();
        for (int i = 0; i < _factorList_r2.Length; i++) {
            GameObject _factorObject = Instantiate(factorSlotRef.gameObject);
            _factorObject.transform.SetParent(rightBoxGrid.transform, false);
            rightFactorSlotList.Add(_factorObject.GetComponent<FactorSlot>());
        }
        rightBoxGrid.repositionNow = true;
    }

    private void OnPanelOneGoingUpComplete() {
        gridOfChoices.animateSmoothly = true;
        isPushingCoinEnabled = true;
    }

    /// <summary>
    /// Runs after panel one has left. Coins still in the choice grid are destroyed here, while
    /// placed coins stay in draggableFactorChoiceList until the next InitializeQuestion. The number
    /// resets to 1 and the flag moves the shared handlers to the second stage.
    /// </summary>
    private void OnPanelOneGoingDownComplete() {
        DraggableFactorChoice[] _choices = gridOfChoices.GetComponentsInChildren<DraggableFactorChoice>();
        foreach (DraggableFactorChoice _choice in _choices) {
            draggableFactorChoiceList.Remove(_choice);
            Destroy(_choice.gameObject);
        }

        submitButtonObject.SetActive(true);

        SetCurrentBubbleNumber(1);
        isFindingGreatestCommonFactor = true;

        if (GetCurrentGameStatus() != GameStatus.TUTORIAL) {
            questionBoxObject.SetActive(true);
            questionLabel.text = GameSetting.GetLocalizedString("Find the greatest common factor of the two values.");
        }

        // The arrow buttons stay hidden until panel two has finished sliding in.
        panelTwoButtonLeft.SetActive(false);
        panelTwoButtonRight.SetActive(false);

        panelTwoObject.transform.localPosition = new Vector3(PANEL_RIGHT_POS_X, PANEL_POS_Y, 0);
        TweenPosition.Begin(panelTwoObject, PANEL_SLIDING_DURATION, new Vector3(0, PANEL_POS_Y, 0)).SetOnFinished(OnPanelTwoGoingUpComplete);

        GetSoundManager().PlaySoundEffect(panelSlidingSoundClip);
    }

    private void OnPanelTwoGoingUpComplete() {
        panelTwoButtonLeft.SetActive(true);
        panelTwoButtonRight.SetActive(true);

        if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {
            // In the tutorial, step 4 explains choosing the number once its buttons are usable.
            ShowTutorialStep(4);
        }
    }

    private void OnPanelTwoGoingDownComplete() {
        StartCoroutine(RunMakingBurgerAnimation());
    }

    /// <summary>
    /// Shows the chosen number as burgers. Plates slide in, and that many bottom buns appear.
    /// First-number pieces of one random ingredient are dealt round-robin across the buns, then
    /// second-number pieces of a different one, then top buns are added and the answer is
    /// submitted. A correct number divides both totals evenly; a wrong one scatters pieces at
    /// random.
    /// </summary>
    IEnumerator RunMakingBurgerAnimation() {
        plateObjectList = new List<GameObject>();
        for (int i = 0; i < currentBubbleNumber; i++) {
            GameObject _newPlate = Instantiate(plateRef);
            Transform _newPlateTransform = _newPlate.transform;
            Transform _burgerBottomBunTransform = tableSlotList[i];

            _newPlateTransform.SetParent(_burgerBottomBunTransform, false);
            _newPlateTransform.localPosition = new Vector3(PANEL_RIGHT_POS_X, 0, 0);

            plateObjectList.Add(_newPlate);

            TweenPosition.Begin(_newPlate, PANEL_SLIDING_DURATION, Vector3.zero);
        }

        // Waits for the plate tweens to finish, plus a short pause, before buns appear.
        yield return new WaitForSeconds(PANEL_SLIDING_DURATION + 0.2f);

        int _burgerCount = burgerBottomBunList.Count;
        for (int i = 0; i < _burgerCount; i++) {
            GameObject _burgerBottomBunObject = burgerBottomBunList[i];
            UI2DSprite _burgerBottomBunSprite = _burgerBottomBunObject.GetComponent<UI2DSprite>();

            if (i < currentBubbleNumber) {
                _burgerBottomBunSprite.enabled = true;
            }
            else {
                _burgerBottomBunSprite.enabled = false;
            }
        }

        ingredientObjectList = new List<GameObject>();

        ResponseQuestion_P300 _currentQuestion = GetCurrentQuestion();
        // Both numbers are parsed with int.Parse, which throws FormatException if the question
        // strings are not integers.
        int _leftBoxNumber = int.Parse(_currentQuestion.question_number1);
        int _rightBoxNumber = int.Parse(_currentQuestion.question_number2);

        // The references are copied into a local list so the picked ingredient can be removed.
        // This keeps the two ingredient types different, and at least two references are needed.
        List<GameObject> _ingredientRefList = new List<GameObject>();
        foreach (GameObject _ingredientTemp in burgerIngredientRefList) {
            _ingredientRefList.Add(_ingredientTemp);
        }

        int _randomIngredientIndex = UnityEngine.Random.Range(0, _ingredientRefList.Count);
        GameObject ingredientRef = _ingredientRefList[_randomIngredientIndex];
        _ingredientRefList.RemoveAt(_randomIngredientIndex);

        // Use this to count how many burger bottom bun in one row does the user input
        int burgerIndex = 0;
        // Use this to count how many ingredient does the burger bottom bun currently have
        int ingredientCount = 0;
        // Use this to check how many ingredient does this burger bottom bun need to have
        int ingredientTotal = _leftBoxNumber;
        // Use this to check whether we have finished putting the "left side" ingredient or not
        // If "ingredientTypeCount" equals to 1, then we have started to put "right side" ingredient
        int ingredientTypeCount = 0;

        AudioClip currentIngredientSoundClip = ingredientOneSoundClip;

        do {
            bool _isNextRow = false;
            GetSoundManager().PlaySoundEffect(currentIngredientSoundClip);

            // Example with a correct number: 3 and 6 with a choice of 3 put the first three pieces
            // on buns 0, 1 and 2, then two pieces of the second type on each. With a wrong number,
            // each piece lands on any of the ten buns, including hidden ones.
            int _currentBurgerIndex = (IsCurrentBubbleNumberCorrect()) ? burgerIndex : UnityEngine.Random.Range(0, burgerBottomBunList.Count);

            Transform _burgerBottomBunTransform = burgerBottomBunList[_currentBurgerIndex].transform;
            GameObject _burgerBottomBunObject = _burgerBottomBunTransform.gameObject;

            GameObject _ingredientObj = Instantiate(ingredientRef);
            _ingredientObj.transform.SetParent(_burgerBottomBunTransform, false);
            // Each bun gets its own depth band 100 wide, so stacks on neighbouring burgers never
            // interleave. The child count lifts each new piece above earlier ones; for example,
            // bun 2 with four children gives 110 + 200 + 4 = 314.
            _ingredientObj.GetComponent<UI2DSprite>().depth = 110 + (_currentBurgerIndex * 100) + _burgerBottomBunTransform.childCount;

            int _heightIndex = _burgerBottomBunTransform.childCount;
            // On a hidden bun the stack starts one step lower, since there is no visible bun under
            // it.
            if (!_burgerBottomBunObject.GetComponent<UI2DSprite>().enabled) {
                _heightIndex--;
            }

            Vector3 _posOffset = _ingredientObj.GetComponent<OffsetPoint>().GetPositionOffset();
            _ingredientObj.transform.localPosition = new Vector3(0, _heightIndex * 10, 0) + _posOffset;

            // Burger bottom bun count ++
            if (burgerIndex < currentBubbleNumber - 1) { burgerIndex++; }
            else {
                // After the last visible bun the index wraps to 0 and the loop pauses 0.1 s, so
                // pieces appear one row at a time.
                _isNextRow = true;
                burgerIndex = 0;
            }

            // Ingredient count ++
            ingredientCount++;
            // When the first total is reached, the loop switches to the second ingredient, total
            // and sound, and the count restarts. When the second total is reached,
            // ingredientTypeCount becomes 2 and the loop exits. A total of 0 still places one
            // piece, because the count is checked after incrementing.
            if (ingredientCount >= ingredientTotal) {
                ingredientTypeCount++;
                if (ingredientTypeCount == 1) {
                    _randomIngredientIndex = UnityEngine.Random.Range(0, _ingredientRefList.Count);
                    ingredientRef = _ingredientRefList[_randomIngredientIndex];
                    _ingredientRefList.RemoveAt(_randomIngredientIndex);
                    ingredientTotal = _rightBoxNumber;
                    // Reset ingredient count
                    ingredientCount = 0;
                    currentIngredientSoundClip = ingredientTwoSoundClip;
                }
            }

            ingredientObjectList.Add(_ingredientObj);
            if (_isNextRow) {
                yield return new WaitForSeconds(0.1f);
            }
        } while (ingredientTypeCount < 2);

        yield return new WaitForSeconds(0.1f);
        GetSoundManager().PlaySoundEffect(currentIngredientSoundClip);


        for (int i = 0; i < currentBubbleNumber; i++) {
            GameObject _newBun = Instantiate(burgerTopBunRef);
            Transform _newBunTransform = _newBun.transform;
            Transform _burgerBottomBunTransform = burgerBottomBunList[i].transform;

            _newBunTransform.SetParent(_burgerBottomBunTransform, false);

            Vector3 _posOffset = _newBun.GetComponent<OffsetPoint>().GetPositionOffset();
            // The top bun sits 40 units above the stack height, counted after it has been parented
            // to the bottom bun.
            _newBunTransform.localPosition = new Vector3(0, _burgerBottomBunTransform.childCount * 10 + 40, 0) + _posOffset;
            _newBun.GetComponent<UI2DSprite>().depth = 110 + (i * 100) + _burgerBottomBunTransform.childCount;

            // Top buns join ingredientObjectList so InitializeQuestion destroys them with the
            // ingredients.
            ingredientObjectList.Add(_newBun);
        }

        yield return new WaitForSeconds(1.0f);

        SubmitAnswer();
    }

    /// <summary>
    /// Runs after every coin insert and push-out in the coin stage. Any filled slot whose label is
    /// not in its side's expected list blocks progress. If both boxes hold as many coins as
    /// expected pairs and no slot is empty, it plays the correct animation, locks pushing and
    /// advances as the submit button would.
    /// </summary>
    public void CheckForFactors() {
        if (!isFindingGreatestCommonFactor) {
            bool _showWarning = false;

            foreach (FactorSlot _slot in leftFactorSlotList) {
                string temp = _slot.GetSlotLabel();
                if (temp != string.Empty && !factors_r1_list.Contains(temp)) {
                    _showWarning = true;
                    break;
                }
            }
            if (!_showWarning) {
                foreach (FactorSlot _slot in rightFactorSlotList) {
                    string temp = _slot.GetSlotLabel();
                    if (temp != string.Empty && !factors_r2_list.Contains(temp)) {
                        _showWarning = true;
                        break;
                    }
                }
            }

            if (!_showWarning) {
                if (IsLeftBoxFull() && IsRightBoxFull()) {
                    foreach (FactorSlot _slot in leftFactorSlotList) {
                        if (_slot.GetSlotLabel() == string.Empty) {
                            _showWarning = true;
                        }
                    }
                    foreach (FactorSlot _slot in rightFactorSlotList) {
                        if (_slot.GetSlotLabel() == string.Empty) {
                            _showWarning = true;
                        }
                    }

                    if (!_showWarning) {
                        theCharacter.PlayCorrectAnimation();
                        isPushingCoinEnabled = false;
                        ClickToSubmitAnswer();
                    }
                }
            }
        }
    }

    /// <summary>
    /// In the coin stage, locks the coins left in the grid and slides panel one out; its callback
    /// opens the number stage. In the number stage, slides panel two out; its callback starts the
    /// burger coroutine. The submit button is inactive until the number stage, so the coin stage
    /// reaches this through CheckForFactors.
    /// </summary>
    public void ClickToSubmitAnswer() {
        if (!isFindingGreatestCommonFactor) {
            DraggableFactorChoice[] _choiceList = gridOfChoices.GetComponentsInChildren<DraggableFactorChoice>();
            foreach (DraggableFactorChoice _choice in _choiceList) {
                _choice.DisableDragging();
            }

            if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {
                HideCurrentTutorialStep();
            }

            TweenPosition.Begin(panelOneObject, PANEL_SLIDING_DURATION, new Vector3(PANEL_LEFT_POS_X, PANEL_POS_Y, 0)).SetOnFinished(OnPanelOneGoingDownComplete);

            GetSoundManager().PlaySoundEffect(panelSlidingSoundClip);
        }
        else {
            GetSoundManager().PlaySoundEffect(buttonSubmittingSoundClip);

            if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {
                HideCurrentTutorialStep();
            }

            TweenPosition.Begin(panelTwoObject, PANEL_SLIDING_DURATION, new Vector3(PANEL_LEFT_POS_X, PANEL_POS_Y, 0)).SetOnFinished(OnPanelTwoGoingDownComplete);

            GetSoundManager().PlaySoundEffect(panelSlidingSoundClip);
        }
    }

    /// <summary>
    /// In the coin stage, returns every coin to the grid and, in the tutorial, repeats step 2. In
    /// the number stage, only resets the chosen number to 1.
    /// </summary>
    public void ClickToResetAll() {
        GetSoundManager().PlaySoundEffect(buttonTappingSoundClip);
        if (!isFindingGreatestCommonFactor) {
            ResetDraggableFactorChoices(draggableFactorChoiceList);
            gridOfChoices.repositionNow = true;

            if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {
                ShowTutorialStep(2);
            }
        }
        else {
            SetCurrentBubbleNumber(1);
        }
    }

    private void ResetDraggableFactorChoices(List<DraggableFactorChoice> draggableChoices) {
        foreach (DraggableFactorChoice draggableChoice in draggableChoices) {
            draggableChoice.ResetImage();
            // A placed coin sits two levels under its FactorSlot. For a coin still in the grid,
            // this lookup finds no slot and nothing is re-enabled.
            FactorSlot _slot = draggableChoice.transform.parent.parent.GetComponent<FactorSlot>();

            if (_slot != null) {
                _slot.EnableSlot();
            }

            // Keeps world position on reparenting. The grid reposition below then moves the coins
            // back into their layout.
            draggableChoice.transform.SetParent(gridOfChoices.transform);
        }

        // Every coin is back in the grid, so both boxes are emptied as well: their slots and the
        // placed-choice lists the push-out buttons and the box-full checks read.
        foreach (FactorSlot _slot in leftFactorSlotList) {
            _slot.SetSlotLabel(string.Empty);
            if (_slot.IsShowingWarning()) {
                _slot.HideWarning();
            }
        }
        foreach (FactorSlot _slot in rightFactorSlotList) {
            _slot.SetSlotLabel(string.Empty);
            if (_slot.IsShowingWarning()) {
                _slot.HideWarning();
            }
        }
        leftFactorChoiceList.Clear();
        rightFactorChoiceList.Clear();

        gridOfChoices.repositionNow = true;
    }

    /// <summary>
    /// Steps down with wrap-around, so 1 goes to 10.
    /// </summary>
    public void ClickToPreviousNumber() {
        GetSoundManager().PlaySoundEffect(buttonTappingSoundClip);

        if (currentBubbleNumber <= 1) {
            SetCurrentBubbleNumber(10);
        }
        else {
            SetCurrentBubbleNumber(currentBubbleNumber - 1);
        }
    }

    public void ClickToNextNumber() {
        GetSoundManager().PlaySoundEffect(buttonTappingSoundClip);

        // 1 ~ 10
        SetCurrentBubbleNumber((currentBubbleNumber % 10) + 1);
    }

    /// <summary>
    /// The label text set here is what IsCurrentBubbleNumberCorrect compares and what is recorded
    /// as the user's answer.
    /// </summary>
    private void SetCurrentBubbleNumber(int bubbleNumber) {
        currentBubbleNumber = bubbleNumber;
        answerNumberLabel.text = currentBubbleNumber.ToString();
    }

    private bool IsCurrentBubbleNumberCorrect() {
        ResponseQuestion_P300 _question = GetCurrentQuestion();
        // This is a string comparison, so it matches only when the answer text is exactly the
        // decimal form of the number.
        if (answerNumberLabel.text == _question.answer) {
            return true;
        }
        else {
            return false;
        }
    }

    IEnumerator RunAnimationOfInitializingQuestion() {
        yield return null;
    }

    /// <summary>
    /// Scores the chosen number. It waits one frame, shows the result, records a JsonAnswer with
    /// the question id and chosen number, waits for UpdateUserScore, and then either ends or
    /// continues the game.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswer() {
        bool isAnswerCorrect = false;
        JsonAnswer userAnswer = new JsonAnswer();

        yield return null;

        ResponseQuestion_P300 _currentQuestion = GetCurrentQuestion();
        if (IsCurrentBubbleNumberCorrect()) {
            isAnswerCorrect = true;
        }

        if (isAnswerCorrect) {
            theCharacter.PlayCorrectAnimation();

            GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();

            userAnswer.correct = "1";
            ShowCorrect(); yield return new WaitForSeconds(1.5f);
            UpdateCurrentQuestionInProgressBar(true);
        }
        else {
            theCharacter.PlayWrongAnimation();

            GetSoundManager().PlaySoundEffect(losingSoundClip);
            userAnswer.correct = "0";
            ShowWrong(); yield return new WaitForSeconds(1.5f);
            UpdateCurrentQuestionInProgressBar(false);
        }

        userAnswer.question_id = _currentQuestion.id;
        userAnswer.answer = answerNumberLabel.text;
        AddUserAnswerIntoList(userAnswer);

        yield return new WaitForSeconds(0.5f);
        yield return StartCoroutine(UpdateUserScore());

        yield return new WaitForSeconds(0.5f);

        // In accuracy mode a wrong answer clears the correct count and ends the game.
        // Otherwise play always continues to the next question.
        if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
            ResetUserCorrectCount();
            EndGame();
        }
        else {
            NextQuestion();
        }
    }

    /// <summary>
    /// The tutorial version records and scores nothing. A correct number shows step 6. A wrong one
    /// shows step 5 and rebuilds the fixed tutorial question so the player goes through it again.
    /// </summary>
    IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial() {
        bool isAnswerCorrect = false;
        yield return null;

        if (IsCurrentBubbleNumberCorrect()) {
            isAnswerCorrect = true;
        }

        if (isAnswerCorrect) {
            theCharacter.PlayCorrectAnimation();

            GetSoundManager().PlaySoundEffect(winningSoundClip);

            ShowCorrect(); yield return new WaitForSeconds(1.5f);

            ShowTutorialStep(6);
        }
        else {
            theCharacter.PlayWrongAnimation();

            GetSoundManager().PlaySoundEffect(losingSoundClip);

            ShowWrong(); yield return new WaitForSeconds(1.5f);

            ShowTutorialStep(5);

            RunNextQuestionAnimation();
        }
    }

    IEnumerator RunAnimationOfShowingNextQuestion() {
        yield return null;
    }

    public void GoToTutorialStepOne() {
        ShowTutorialStep(1);
    }

    /// <summary>
    /// The previous step is hidden before the new index is stored, so only one step is active at a
    /// time. The index must be within tutorialStepObjectList.
    /// </summary>
    private void ShowTutorialStep(int tutorialStepIndex) {
        HideCurrentTutorialStep();
        currentTutorialIndex = tutorialStepIndex;
        tutorialStepObjectList[currentTutorialIndex].SetActive(true);
    }

    private void HideCurrentTutorialStep() {
        if (currentTutorialIndex >= 0) {
            tutorialStepObjectList[currentTutorialIndex].SetActive(false);
        }
    }

    /// <summary>
    /// Counts placed coins against expected pairs, not slot labels. CheckForFactors checks
    /// separately that every slot has a label.
    /// </summary>
    public bool IsLeftBoxFull() {
        if (leftFactorChoiceList.Count < factors_r1_list.Count) {
            return false;
        }
        else {
            return true;
        }
    }

    /// <summary>
    /// Appends in placement order. PushCoinFromLeftBox assumes the newest coin is last and that
    /// each inserted coin was added here.
    /// </summary>
    public void AddLeftFactorChoiceToList(DraggableFactorChoice factorChoice) {
        leftFactorChoiceList.Add(factorChoice);
    }

    /// <summary>
    /// Fills slots from the last index backward, so with two slots the first coin goes into slot 1
    /// and the second into slot 0. A wrong label is still placed but flagged with a warning,
    /// animation and sound. If no slot is empty, nothing is written, but the check still runs.
    /// </summary>
    public void InsertCoinToLeftBox(DraggableFactorChoice factorChoice) {
        string _label = factorChoice.GetChoiceLabel();
        int _slotCount = leftFactorSlotList.Count;
        for (int i = _slotCount - 1; i >= 0; i--) {
            FactorSlot _slot = leftFactorSlotList[i];
            if (_slot.GetSlotLabel() == string.Empty) {
                _slot.SetSlotLabel(_label);

                if (!factors_r1_list.Contains(_label)) {
                    _slot.ShowWarning();

                    theCharacter.PlayWrongAnimation();
                    GetSoundManager().PlaySoundEffect(wrongSoundClip);
                }
                break;
            }
        }

        CheckForFactors();
    }

    public bool IsRightBoxFull() {
        if (rightFactorChoiceList.Count < factors_r2_list.Count) {
            return false;
        }
        else {
            return true;
        }
    }

    public void AddRightFactorChoiceToList(DraggableFactorChoice factorChoice) {
        rightFactorChoiceList.Add(factorChoice);
    }

    /// <summary>
    /// Same as the left box but uses the right slots and the second expected list. Filling goes
    /// backward from the last slot and wrong labels are flagged but kept.
    /// </summary>
    public void InsertCoinToRightBox(DraggableFactorChoice factorChoice) {
        string _label = factorChoice.GetChoiceLabel();
        int _slotCount = rightFactorSlotList.Count;
        for (int i = _slotCount - 1; i >= 0; i--) {
            FactorSlot _slot = rightFactorSlotList[i];
            if (_slot.GetSlotLabel() == string.Empty) {
                _slot.SetSlotLabel(_label);

                if (!factors_r2_list.Contains(_label)) {
                    _slot.ShowWarning();

                    theCharacter.PlayWrongAnimation();
                    GetSoundManager().PlaySoundEffect(wrongSoundClip);
                }
                break;
            }
        }

        CheckForFactors();
    }

    /// <summary>
    /// Removes the most recently placed coin. Because slots fill backward, that coin's slot is at
    /// slotCount - placedCount; with two slots and two coins this is slot 0, and with one coin it
    /// is slot 1. The slot is cleared and unwarned, the coin is pushed out and dropped from the
    /// list, and the box is rechecked.
    /// </summary>
    public void PushCoinFromLeftBox() {
        if (!isPushingCoinEnabled) {
            return;
        }

        GetSoundManager().PlaySoundEffect(buttonTappingSoundClip);

        int _currentChoiceCount = leftFactorChoiceList.Count;
        if (_currentChoiceCount > 0) {
            int _choiceIndex = _currentChoiceCount - 1;
            FactorSlot _slot = leftFactorSlotList[leftFactorSlotList.Count - leftFactorChoiceList.Count];

            if (_slot.GetSlotLabel() != string.Empty) {
                _slot.SetSlotLabel(string.Empty);

                if (_slot.IsShowingWarning()) {
                    _slot.HideWarning();
                }

                leftFactorChoiceList[_choiceIndex].PushOut();
                leftFactorChoiceList.RemoveAt(_choiceIndex);

                CheckForFactors();
            }
        }
    }

    /// <summary>
    /// Mirror of PushCoinFromLeftBox for the right box, using the same slotCount - placedCount
    /// index to find the newest coin's slot.
    /// </summary>
    public void PushCoinFromRightBox() {
        if (!isPushingCoinEnabled) {
            return;
        }

        GetSoundManager().PlaySoundEffect(buttonTappingSoundClip);

        int _currentChoiceCount = rightFactorChoiceList.Count;
        if (_currentChoiceCount > 0) {
            int _choiceIndex = _currentChoiceCount - 1;
            FactorSlot _slot = rightFactorSlotList[rightFactorSlotList.Count - rightFactorChoiceList.Count];

            if (_slot.GetSlotLabel() != string.Empty) {
                _slot.SetSlotLabel(string.Empty);

                if (_slot.IsShowingWarning()) {
                    _slot.HideWarning();
                }

                rightFactorChoiceList[_choiceIndex].PushOut();
                rightFactorChoiceList.RemoveAt(_choiceIndex);

                CheckForFactors();
            }
        }
    }

    // This class is used to be compatible with script from server.
    public class JsonResponse_P300 : JsonResponse {
        /// <summary>
        /// The question list sits under this property in the deserialized response;
        /// GetQuestionResponseData returns it.
        /// </summary>
        public ResponseData_P300 data { get; set; }
    }

    public class ResponseData_P300 : ResponseData {
        public List<ResponseQuestion_P300> questions { get; set; }
    }

    /// <summary>
    /// The two question numbers are parsed as integers by the burger coroutine. The option strings
    /// become coins, the two answer lists set the slot counts and valid labels, and the inherited
    /// answer must equal the chosen number's text.
    /// </summary>
    public class ResponseQuestion_P300 : ResponseQuestion {
        public string question_number1;
        public string question_number2;
        public string[] question_option; // "JSON" list
        public string[] answer_number1; // "JSON" list
        public string[] answer_number2; // "JSON" list
    }
}
