/*
 * Runs a two-stage greatest-common-factor round on top of the shared game-manager base class.
 * First the player drops factor-pair coins into a left and a right box, one box for each of the
 * question's two numbers; then the player picks one number from 1 to 99, which is compared with
 * the question's answer. Questions come from JSON, either as one ordered list or grouped by
 * difficulty and picked through the adaptive-learning manager, or from a built-in dummy list.
 * InitializeQuestion rebuilds coins and slots and slides panel one in; a full, correct pair of
 * boxes swaps it for panel two; submitting plays a burger animation sized by the chosen number and
 * then calls SubmitAnswer. Update shows a hint hand after an idle delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GameManager_P300_AL : GameManager_ZapZapMath {
	/// <summary>
	/// Top-level JSON shape; only the data member is read by this class.
	/// </summary>
	public class JsonResponse_P300 : JsonResponse
	{
		public ResponseData_P300 data { get; set; }
	}
	
	/// <summary>
	/// The questions list is read by position in normal mode, while all_questions groups the
	/// questions by difficulty for adaptive mode.
	/// </summary>
	public class ResponseData_P300 : ResponseData
	{
		public List<ResponseQuestion_P300> questions { get; set; }
		public List<ResponseData_P300_Question> all_questions { get; set; }
	}
	
	/// <summary>
	/// One difficulty group; difficulty is kept as a string and matched as text by GetQuestions, so
	/// "2" and "02" are different groups.
	/// </summary>
	public class ResponseData_P300_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P300> questions { get; set; }
	}
	
	/// <summary>
	/// Adds the two numbers, the coin choices and the expected factor pairs. All of them are
	/// comma-separated strings that are split without trimming, so every pair must be spelled
	/// exactly as the coins show it, spaces included.
	/// </summary>
	public class ResponseQuestion_P300 : ResponseQuestion
	{
		/// <summary>
		/// Text for the left box, also parsed with int.Parse when the burgers are built, so it must
		/// be a plain integer.
		/// </summary>
		public string question_number1;
		public string question_number2;
		/// <summary>
		/// Every coin label the player may drag, for example "1 x 3,1 x 6,3 x 2", which gives one
		/// coin per entry.
		/// </summary>
		public string question_option;
		/// <summary>
		/// The expected pairs for the left box; the number of entries sets how many slots the left
		/// box gets.
		/// </summary>
		public string answer_number1;
		public string answer_number2;
	}
	
	/// <summary>
	/// Holds the whole parsed response, replaced each time JSON is deserialized.
	/// </summary>
	private JsonResponse_P300 questionData = null;
	/// <summary>
	/// Filled only by GenerateDummyQuestions and read only when useDummyData is set.
	/// </summary>
	private List<ResponseQuestion_P300> dummyQuestionList = null;
	
	/// <summary>
	/// Parses the response and, in adaptive mode, reports to the adaptive manager how many
	/// questions each difficulty holds.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString){
		questionData = JsonConvert.DeserializeObject<JsonResponse_P300>(jsonString);
		
        if(GameSetting.IsAdaptiveLearningMode())
        {
            if(AdaptiveLearningManager.Instance.GetIsOnline())
            {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }
            
            // Maps a difficulty number to its question count, for example difficulty "1" with five
            // questions gives the entry 1 → 5.
            Dictionary<int, int> totalData = new Dictionary<int, int>();
            for(int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
            {
                // Dictionary.Add throws on a repeated key and int.Parse throws on non-numeric
                // text, so each difficulty in all_questions must be a distinct integer string.
                totalData.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
            }
            
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalData);
        }
    }

    /// <summary>
    /// Linear search for the group whose difficulty string equals the given text. It returns null
    /// when no group matches, and callers index the result directly, so the adaptive manager's
    /// current difficulty must exist in the data.
    /// </summary>
    private List<ResponseQuestion_P300> GetQuestions(string difficulty)
    {
        for(int i = 0, count = questionData.data.all_questions.Count; i < count; i++)
        {
            if(questionData.data.all_questions[i].difficulty == difficulty)
            {
                return questionData.data.all_questions[i].questions;
            }
        }
        
        return null;
    }
	
	protected override ResponseData GetQuestionResponseData(){
		return questionData.data;
	}
	
	/// <summary>
	/// Picks the active question by mode. Normal mode uses the base class's question index.
	/// Adaptive mode uses the manager's difficulty and its index within that group. Dummy mode uses
	/// the dummy list. After the game ends, or when neither mode is set, it returns a fixed
	/// placeholder so the later label and parse steps still have values.
	/// </summary>
	protected ResponseQuestion_P300 GetCurrentQuestion(){
		if(GetCurrentGameStatus() != GameStatus.GAME_ENDED)
		{
			if(!useDummyData)
			{
                if(GameSetting.IsNormalGameMode())
                {
				    return questionData.data.questions[GetCurrentQuestionIndex()];
                }
                else if(GameSetting.IsAdaptiveLearningMode())
                {
                    int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
                    List<ResponseQuestion_P300> difficultyQuestions = GetQuestions(difficultyLevel.ToString());
                    int questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
                    return difficultyQuestions[questionIndex];
                }
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}
		// Placeholder question; its fields follow the same format as real data, so splitting and
		// int.Parse on it still succeed.
		return new ResponseQuestion_P300() 
		{ 
					id = "0",
					question = "0",
					answer = "3",
					difficulty = "1",
					question_number1 = "3",
					question_number2 = "6",
					question_option = "1 x 3,1 x 6,3 x 2,3 x 4,5 x 3,9 x 5",
					answer_number1 = "1 x 3",
					answer_number2 = "1 x 6,3 x 2",
		};
    }
    //	========================================================================================================================
	
	// Import from scene
    public UILabel questionLabel;
	/// <summary>
	/// The left number's label, set from question_number1 on every InitializeQuestion.
	/// </summary>
	public UILabel leftBoxLabel;
	/// <summary>
	/// Parent for the left factor slots; a slot is created for each entry of answer_number1.
	/// </summary>
	public UIGrid leftBoxGrid;
	public UILabel rightBoxLabel;
	public UIGrid rightBoxGrid;
    public UIGrid gridOfChoices;
    /// <summary>
    /// Prefab cloned once per coin choice and parented under gridOfChoices.
    /// </summary>
    public DraggableFactorChoice_AL draggableChoiceRef;
    public FactorSlot factorSlotRef;
    public GameObject submitButtonObject;
	public UILabel answerNumberLabel;
	/// <summary>
	/// Table positions for bottom buns and plates; SetUpGame indexes entries 0 to 9, so this list
	/// needs at least ten transforms.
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
	public GameObject burgerTrayObject;
	public GameObject burgerTopBunRef;
	public GameObject burgerBottomBunRef;
	/// <summary>
	/// Pool the burger ingredients are drawn from; two different entries are taken each time, so it
	/// needs at least two.
	/// </summary>
	public List<GameObject> burgerIngredientRefList;
	public GameObject plateRef;
	public BurgerBarCharacter theCharacter;
	public GameObject questionBoxObject;
    //	========================================================================================================================
	
    private const float PANEL_UP_POS_Y = -730.0f;
    /// <summary>
    /// The slide positions in use are PANEL_RIGHT_POS_X (entry), PANEL_MIDDLE_POS_X (shown) and
    /// PANEL_LEFT_POS_X (exit), all at PANEL_POS_Y.
    /// </summary>
    private const float PANEL_DOWN_POS_Y = -1330.0f;
    private const float PANEL_RIGHT_POS_X = 2000.0f;
    private const float PANEL_MIDDLE_POS_X = 0.0f;
    private const float PANEL_LEFT_POS_X = -2000.0f;
	private const float PANEL_POS_Y = -750.0f;
	/// <summary>
	/// Length of every panel and tray slide; the coroutines wait this long plus 0.2 s before the
	/// next step so each slide has finished.
	/// </summary>
	private const float PANEL_SLIDING_DURATION = 0.627f;
    /// <summary>
    /// While true, Update keeps the hint hand hidden and its timer at zero; it is set during setup,
    /// the panel swap and the burger animation.
    /// </summary>
    private bool bool_Submitting;
    /// <summary>
    /// Seconds of idle time counted so far; it only grows while the hand is hidden.
    /// </summary>
    private float handTimer;
    /// <summary>
    /// Idle seconds before the hand appears: 5 for difficulty "1" questions, otherwise 10.
    /// </summary>
    private float handDuration;
    public Animator hand;

    //	========================================================================================================================
	
    private const int MAXIMUM_BUBBLE_NUMBER = 99;
    
	/// <summary>
	/// Every coin created for the current question; coins left in the grid are removed from it when
	/// panel one leaves, placed ones stay until the next InitializeQuestion destroys them.
	/// </summary>
	private List<DraggableFactorChoice_AL> draggableFactorChoiceList = null;
    /// <summary>
    /// Slot components of the left box, in the same order as they sit in leftBoxGrid.
    /// </summary>
    private List<FactorSlot> leftFactorSlotList = null;
    private List<FactorSlot> rightFactorSlotList = null;
	/// <summary>
	/// Expected pairs for the left box, used both to flag wrong coins and as the size IsLeftBoxFull
	/// compares against.
	/// </summary>
	private List<string> factors_r1_list = null;
	private List<string> factors_r2_list = null;
	/// <summary>
	/// Coins the player has placed in the left box, in placement order; the push-out button removes
	/// from the end of this list.
	/// </summary>
	private List<DraggableFactorChoice_AL> leftFactorChoiceList = null;
	private List<DraggableFactorChoice_AL> rightFactorChoiceList = null;
	
	/// <summary>
	/// The number shown on panel two, kept in 1 to 99 by the previous and next buttons.
	/// </summary>
	private int currentBubbleNumber;
	/// <summary>
	/// False while panel one (factor pairs) is active, true once panel two (choosing the number) is
	/// active; several handlers branch on it.
	/// </summary>
	private bool isFindingGreatestCommonFactor = false;
	
	public AudioClip wrongSoundClip;
	public AudioClip panelSlidingSoundClip;
	public AudioClip draggingUpSoundClip;
	public AudioClip draggingDropSoundClip;
	public AudioClip buttonTappingSoundClip;
	public AudioClip buttonSubmittingSoundClip;

	public AudioClip ingredientOneSoundClip;
	public AudioClip ingredientTwoSoundClip;
	
	/// <summary>
	/// Gates the push-out buttons: enabled once panel one has finished sliding in, disabled once
	/// the boxes are judged complete.
	/// </summary>
	private bool isPushingCoinEnabled = false;
	
	/// <summary>
	/// Ten bottom buns made once in SetUpGame and reused; only their sprite visibility changes
	/// between questions.
	/// </summary>
	private List<GameObject> burgerBottomBunList = null;
	private List<GameObject> ingredientObjectList = null;
	private List<GameObject> plateObjectList = null;

	public CorrectAnswerDisplay correctAnsDisplay;
    /// <summary>
    /// Guards the voice-over buttons so a new clip cannot start while one is marked as playing.
    /// </summary>
    private bool isPlayingVO = false;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;

    /// <summary>
    /// One-time start: hides the question box, starts music, prepares voice-over and keeps the hint
    /// hand off until the first question clears bool_Submitting.
    /// </summary>
    protected override void OnStart(){
		//BGM
		questionBoxObject.SetActive(false);
        // Background music is played at 0.6 volume.
        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip, 0.6f);

        numberStatementVO.Initialize();
        VoiceOverAssetBundleManager.Instance.Initialize();
        this.isPlayingVO = false;

        // Starts true so Update keeps the hint hand hidden before any question exists.
        this.bool_Submitting = true;
        this.hand.gameObject.SetActive(false);

		correctAnsDisplay.corrAnsUi_qLabel().text = GameSetting.GetLocalizedString("Find the greatest common factor of the two values.");
    }

    /// <summary>
    /// Runs before play. In adaptive mode it hands InitializeQuestion to the manager so new and
    /// replayed questions rebuild the board. It also builds the ten hidden bottom buns and starts
    /// the character's entrance.
    /// </summary>
    protected override void SetUpGame()
    {
        if(GameSetting.IsAdaptiveLearningMode())
        {
            // Both callbacks point to the same method, so a replay rebuilds the board exactly as a
            // new question does.
            AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
        }

        submitButtonObject.SetActive(false);
		
        burgerBottomBunList = new List<GameObject>();
		// Exactly ten buns, which matches the batch size of ten in RunMakingBurgerAnimation and
		// the Random.Range(0, 10) pick in RunPuttingBurgersOnTray.
		for(int i=0; i<10; i++)
		{
			GameObject go = Instantiate(burgerBottomBunRef);
			go.transform.SetParent(tableSlotList[i], false);
			// Buns sit 8 units above their table slot and start with their sprite disabled, so
			// nothing shows until a burger batch enables them.
			go.transform.localPosition = new Vector3(0.0f, 8.0f, 0.0f);
			go.GetComponent<UI2DSprite>().enabled = false;
			burgerBottomBunList.Add(go);
		}
		
		ingredientObjectList = new List<GameObject>();
		plateObjectList = new List<GameObject>();
		
		theCharacter.PlayComingInAnimation();
    }
	
	protected override void OnJsonDataDeserialized(){}
	
	protected override void OnGameStarted(){
		InitializeQuestion();
	}
	
	protected override void OnGameEnded(){}
	
	/// <summary>
	/// Rebuilds the board for the current question. It parks panel two off-screen, hides buns,
	/// destroys the last question's ingredients, plates, coins and slots, creates new coins and
	/// slots, sets the hint delay and slides panel one in.
	/// </summary>
	protected override void InitializeQuestion(){
        panelOneObject.SetActive(true);
        submitButtonObject.SetActive(false);
		
        // Panel two waits off to the right so OnPanelOneGoingDownComplete can slide it in from
        // there.
        panelTwoObject.transform.localPosition = new Vector3(PANEL_RIGHT_POS_X, PANEL_POS_Y);
		isFindingGreatestCommonFactor = false;
		
		leftFactorChoiceList = new List<DraggableFactorChoice_AL>();
		rightFactorChoiceList = new List<DraggableFactorChoice_AL>();
		
		foreach (GameObject burgerBottomBun in burgerBottomBunList)
		{
			burgerBottomBun.GetComponent<UI2DSprite>().enabled = false;
		}
		
		foreach (GameObject obj in ingredientObjectList)
		{
			Destroy(obj);
		}
		
		foreach (GameObject obj in plateObjectList)
		{
			Destroy(obj);
		}
		
        // The coin and slot lists are null before the first question, so each destroy loop is
        // guarded.
        if(draggableFactorChoiceList != null){
		    foreach(DraggableFactorChoice_AL choice in draggableFactorChoiceList){
			    Destroy(choice.gameObject);
		    }
        }

        if(leftFactorSlotList != null){
		    foreach(FactorSlot slot in leftFactorSlotList){
			    Destroy(slot.gameObject);
		    }
        }

        if(rightFactorSlotList != null){
		    foreach(FactorSlot slot in rightFactorSlotList){
			    Destroy(slot.gameObject);
		    }
        }
		
		// During play this is the real question; after the game ends it is the placeholder, which
		// still fills the labels below.
		ResponseQuestion_P300 currentQuestion = GetCurrentQuestion();
		if(GetCurrentGameStatus() != GameStatus.GAME_ENDED)
		{
			questionBoxObject.SetActive(true);
			questionLabel.text = GameSetting.GetLocalizedString("Drag all the correct factor pairs to put under each number.");
		}
		leftBoxLabel.text = currentQuestion.question_number1;
		rightBoxLabel.text = currentQuestion.question_number2;
        GenerateFactorChoices();
        GenerateFactorSlots();

		// Writes the answer into the correct-answer panel; this depends on the label being the
		// third child of the first child of animStuff_Parent.
		correctAnsDisplay.animStuff_Parent.GetChild(0).GetChild(2).GetComponent<UILabel>().text = currentQuestion.answer;

		// Easy questions show the hint hand after 5 idle seconds; every other difficulty waits 10.
		if (currentQuestion.difficulty=="1") {
			handDuration = 5.0f;
		} 
		else {
			handDuration = 10.0f;
		}
		// Clearing this lets Update start counting idle time for the hint hand.
		this.bool_Submitting = false;

        // Panel one jumps to the right and then slides to the middle; coin pushing stays off until
        // that slide finishes.
        panelOneObject.transform.localPosition = new Vector3(PANEL_RIGHT_POS_X, PANEL_POS_Y);
		TweenPosition.Begin(panelOneObject, PANEL_SLIDING_DURATION, new Vector3(PANEL_MIDDLE_POS_X, PANEL_POS_Y)).SetOnFinished(OnPanelOneGoingUpComplete);
        GetSoundManager().PlaySoundEffect(panelSlidingSoundClip, 1.0f);

        StartCoroutine(RunAnimationOfInitializingQuestion());
	}
	protected override void ProceedToGameTutorial(){
        InitializeQuestion();
	}
    protected override void ProceedToPlayingGame(){
        StartGame();
    }
	
	protected override void OnAnswerSubmitted(){}
	protected override void RunSubmittingAnswer(){
		StartCoroutine(RunAnimationOfSubmittingAnswer());
	}
	protected override void RunSubmittingAnswerForTutorial(){
		StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
	}
	protected override void RunNextQuestionAnimation(){
		InitializeQuestion();
	}
	
	/// <summary>
	/// Five fixed easy questions used when useDummyData is on; each answer_number list holds only
	/// pairs that appear in its question_option.
	/// </summary>
	protected override void GenerateDummyQuestions(){
		dummyQuestionList = new List<ResponseQuestion_P300>();
		
		ResponseQuestion_P300  question_1 = new ResponseQuestion_P300();
		question_1.id = "1";
		question_1.question = "1";
		question_1.answer = "3";
		question_1.difficulty = "1";
		question_1.question_number1 = "3";
		question_1.question_number2 = "9";
		question_1.question_option = "1 x 3,1 x 9,3 x 3,3 x 4,5 x 1,2 x 3";
		question_1.answer_number1 = "1 x 3";
		question_1.answer_number2 = "1 x 9,3 x 3";
		
		ResponseQuestion_P300  question_2 = new ResponseQuestion_P300();
		question_2.id = "2";
		question_2.question = "2";
		question_2.answer = "2";
		question_2.difficulty = "1";
		question_2.question_number1 = "2";
		question_2.question_number2 = "4";
		question_2.question_option = "1 x 2,1 x 4,2 x 2,3 x 3,1 x 5,5 x 3";
		question_2.answer_number1 = "1 x 2";
		question_2.answer_number2 = "1 x 4,2 x 2";
		
		
		ResponseQuestion_P300  question_3 = new ResponseQuestion_P300();
		question_3.id = "3";
		question_3.question = "3";
		question_3.answer = "2";
		question_3.difficulty = "1";
		question_3.question_number1 = "2";
		question_3.question_number2 = "6";
		question_3.question_option = "1 x 2,1 x 6,2 x 3,1 x 5,4 x 3,2 x 2";
		question_3.answer_number1 = "1 x 2";
		question_3.answer_number2 = "1 x 6,2 x 3";
		
		ResponseQuestion_P300  question_4 = new ResponseQuestion_P300();
		question_4.id = "4";
		question_4.question = "4";
		question_4.answer = "3";
		question_4.difficulty = "1";
		question_4.question_number1 = "6";
		question_4.question_number2 = "9";
		question_4.question_option = "1 x 6,2 x 3,1 x 9,3 x 3,3 x 4,1 x 5";
		question_4.answer_number1 = "1 x 6,2 x 3";
		question_4.answer_number2 = "1 x 9,3 x 3";
		
		ResponseQuestion_P300  question_5 = new ResponseQuestion_P300();
		question_5.id = "5";
		question_5.question = "5";
		question_5.answer = "4";
		question_5.difficulty = "1";
		question_5.question_number1 = "4";
		question_5.question_number2 = "8";
		question_5.question_option = "1 x 4,2 x 2,1 x 8,2 x 4,7 x 4,4 x 6";
		question_5.answer_number1 = "1 x 4,2 x 2";
		question_5.answer_number2 = "1 x 8,2 x 4";
		
		dummyQuestionList.Add(question_1);
		dummyQuestionList.Add(question_2);
		dummyQuestionList.Add(question_3);
		dummyQuestionList.Add(question_4);
		dummyQuestionList.Add(question_5);
	}
	
    /// <summary>
    /// Drives the hint hand. The hand shows once handTimer reaches handDuration with no input, no
    /// submit in progress and no panel-two slide, and any of those hides it and restarts the count.
    /// </summary>
    void Update()
    {
		// Any touch or mouse press, a submit in progress, or a running TweenPosition on panel two
		// resets the idle timer and hides the hand.
		if (bool_Submitting || (panelTwoObject.GetComponent<TweenPosition>() != null && panelTwoObject.GetComponent<TweenPosition>().enabled) || (Input.touchCount > 0 || Input.GetMouseButton(0)))
		{
			// Resetting here means a single touch restarts the full idle delay.
			handTimer = 0.0f;
			hand.gameObject.SetActive(false);
		}
		else
		{
			// Once the hand is visible the timer stops, so the hand stays up until an input or
			// state change hides it.
			if(!hand.gameObject.activeSelf)
			{
				handTimer += Time.deltaTime;
				if(handTimer>=handDuration)
				{
					hand.gameObject.SetActive(true);
				}
			}
		}

    }

    /// <summary>
    /// After 0.5 s plays the intro voice-over, waits the value returned by PlayVoiceOverByContext
    /// plus 0.2 s, then chains into the question voice-over.
    /// </summary>
    private IEnumerator RunIntroAudio(){
        yield return new WaitForSeconds(0.5f);
        
        gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
        // PlayVoiceOverByContext returns a float that is used here as the wait in seconds.
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);
        
        this.isPlayingVO = false;
        
        StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio()
    {
        if(!this.isPlayingVO)
        {
            StartCoroutine(RunQuestionAudio());
        }
    }
    
    public void OnClickQuestionAudio2()
    {
        if(!this.isPlayingVO)
        {
            StartCoroutine(RunQuestionAudio2());
        }
    }

    /// <summary>
    /// Marks voice-over as playing, plays the question clip, waits the returned length plus 0.2 s
    /// and clears the flag so the audio button works again.
    /// </summary>
    private IEnumerator RunQuestionAudio(){
        this.isPlayingVO = true;
        
        
        gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10");
        // The clip name is used only as a lookup key for the handler.
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10") + 0.2f);
        this.isPlayingVO = false;
    }
    
    private IEnumerator RunQuestionAudio2(){
        this.isPlayingVO = true;
        
        gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal");
        yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal") + 0.2f);
        this.isPlayingVO = false;
    }

    /// <summary>
    /// Creates one draggable coin per comma-separated entry of question_option, for example six
    /// coins for "1 x 3,1 x 9,3 x 3,3 x 4,5 x 1,2 x 3".
    /// </summary>
    private void GenerateFactorChoices(){
		ResponseQuestion_P300 currentQuestion = GetCurrentQuestion();
		
		// Smooth grid animation stays off while the coins are first laid out, so they appear in
		// place; OnPanelOneGoingUpComplete turns it back on.
		gridOfChoices.animateSmoothly = false;
		
		// Split(',') does no trimming, so a space after a comma stays in the coin label.
		string[] choiceArray = currentQuestion.question_option.Split(',');
		draggableFactorChoiceList = new List<DraggableFactorChoice_AL>();
		
		for(int count = 0; count < choiceArray.Length; count++){
			GameObject choiceObject = Instantiate(draggableChoiceRef.gameObject);
			choiceObject.transform.SetParent(gridOfChoices.transform, false);
			
			DraggableFactorChoice_AL draggableChoice = choiceObject.GetComponent<DraggableFactorChoice_AL>();
			draggableChoice.SetUp(this, choiceArray[count]);
			draggableFactorChoiceList.Add(draggableChoice);
		}
		
		// Asks the grid to lay out the new children.
		gridOfChoices.repositionNow = true;
    }
    
    /// <summary>
    /// Builds the empty slots of both boxes, one per expected pair, and stores the expected pairs
    /// for checking. For example answer_number2 "1 x 9,3 x 3" gives the right box two slots.
    /// </summary>
    private void GenerateFactorSlots(){
		ResponseQuestion_P300 currentQuestion = GetCurrentQuestion();
		
		// The left box gets one slot per expected pair in answer_number1.
		string[] leftBoxAnswerArray = currentQuestion.answer_number1.Split(',');
		factors_r1_list = new List<string>();
		factors_r1_list.AddRange(leftBoxAnswerArray);
		
		leftFactorSlotList = new List<FactorSlot>();
		for(int count = 0; count < leftBoxAnswerArray.Length; count++){
			GameObject leftSlotObject = Instantiate(factorSlotRef.gameObject);
			leftSlotObject.transform.SetParent(leftBoxGrid.transform, false);
			leftFactorSlotList.Add(leftSlotObject.GetComponent<FactorSlot>());
		}
		// Turning the grid off and on makes it lay out the new slots again.
		leftBoxGrid.enabled = false;
		leftBoxGrid.enabled = true;
		
		string[] rightBoxAnswerArray = currentQuestion.answer_number2.Split(',');
		factors_r2_list = new List<string>();
		factors_r2_list.AddRange(rightBoxAnswerArray);
		
		rightFactorSlotList = new List<FactorSlot>();
		for(int count = 0; count < rightBoxAnswerArray.Length; count++){
			GameObject rightSlotObject = Instantiate(factorSlotRef.gameObject);
			rightSlotObject.transform.SetParent(rightBoxGrid.transform, false);
			rightFactorSlotList.Add(rightSlotObject.GetComponent<FactorSlot>());
		}
		rightBoxGrid.enabled = false;
		rightBoxGrid.enabled = true;

		// The grids are toggled once more a frame later so the layout uses the slots after they
		// have been set up.
		StartCoroutine(RunAdjustingLeftAndRightBoxGrid());
    }
	
	/// <summary>
	/// Waits one frame, then toggles both box grids to lay them out again.
	/// </summary>
	private IEnumerator RunAdjustingLeftAndRightBoxGrid(){
		yield return null;
		
		leftBoxGrid.enabled = false;
		leftBoxGrid.enabled = true;
		
		rightBoxGrid.enabled = false;
		rightBoxGrid.enabled = true;
	}

    /// <summary>
    /// Called when panel one reaches the middle: smooth coin movement and the push-out buttons
    /// become active only now.
    /// </summary>
    private void OnPanelOneGoingUpComplete(){
		gridOfChoices.animateSmoothly = true;
		isPushingCoinEnabled = true;
    }
    
    /// <summary>
    /// Called when panel one has left. It destroys the coins still in the choice grid, shows
    /// submit, resets the number to 1, switches to the number stage and slides panel two in from
    /// the right.
    /// </summary>
    private void OnPanelOneGoingDownComplete(){
		bool_Submitting = true;
		
        // Only coins still under the grid are found; placed coins live under slots, stay in
        // draggableFactorChoiceList and are destroyed by the next InitializeQuestion.
        DraggableFactorChoice_AL[] choiceArray = gridOfChoices.GetComponentsInChildren<DraggableFactorChoice_AL>();
        foreach(DraggableFactorChoice_AL choice in choiceArray){
			draggableFactorChoiceList.Remove(choice);
            Destroy(choice.gameObject);
        }
		
        // The number stage starts at 1, so the player steps from there with the left and right
        // buttons.
        submitButtonObject.SetActive(true);
        SetCurrentBubbleNumber(1);
		isFindingGreatestCommonFactor = true;

		if(GetCurrentGameStatus() != GameStatus.GAME_ENDED)
		{
			questionBoxObject.SetActive(true);
			questionLabel.text = GameSetting.GetLocalizedString("Find the greatest common factor of the two values.");
		}

		// The number buttons stay hidden until panel two finishes sliding in;
		// OnPanelTwoGoingUpComplete shows them again.
		panelTwoButtonLeft.SetActive(false);
		panelTwoButtonRight.SetActive(false);

		// Panel two always starts from the right edge, whatever position it had before.
		panelTwoObject.transform.localPosition = new Vector3(PANEL_RIGHT_POS_X, PANEL_POS_Y);
		TweenPosition.Begin(panelTwoObject, PANEL_SLIDING_DURATION, new Vector3(PANEL_MIDDLE_POS_X, PANEL_POS_Y)).SetOnFinished(OnPanelTwoGoingUpComplete);
        GetSoundManager().PlaySoundEffect(panelSlidingSoundClip, 1.0f);

		bool_Submitting = false;
    }

	private void OnPanelTwoGoingUpComplete(){
		panelTwoButtonLeft.SetActive(true);
		panelTwoButtonRight.SetActive(true);
	}
	
	private void OnPanelTwoGoingDownComplete(){
		StartCoroutine(RunMakingBurgerAnimation());
	}
	
	/// <summary>
	/// Builds burgers on the tray to show the chosen number, then calls SubmitAnswer. A correct
	/// number gets one burger per unit of the number, in trays of up to ten. A wrong number gets a
	/// single tray of up to ten burgers with the raw totals scattered at random.
	/// </summary>
	private IEnumerator RunMakingBurgerAnimation(){
		bool_Submitting = true;
		ResponseQuestion_P300 _currentQuestion = GetCurrentQuestion();
		
		int _leftBoxNumber = int.Parse(_currentQuestion.question_number1);
		int _rightBoxNumber = int.Parse(_currentQuestion.question_number2);
		
		// Works on a copy so the two RemoveAt calls do not change the inspector list.
		List<GameObject> _ingredientRefList = new List<GameObject>();
		foreach(GameObject obj in burgerIngredientRefList)
		{
			_ingredientRefList.Add(obj);
		}
		
		// Random.Range with integers excludes the upper bound, and the first pick is removed
		// before the second, so the two ingredients always differ.
		int _randomIngredientIndex = Random.Range(0, _ingredientRefList.Count);
		GameObject _ingredientRefOne = _ingredientRefList[_randomIngredientIndex];
		_ingredientRefList.RemoveAt(_randomIngredientIndex);
		_randomIngredientIndex = Random.Range(0, _ingredientRefList.Count);
		GameObject _ingredientRefTwo = _ingredientRefList[_randomIngredientIndex];
		_ingredientRefList.RemoveAt(_randomIngredientIndex);
		
		// Burgers still to be shown, taken from the chosen number; for example 12 becomes a tray
		// of 10 and then a tray of 2.
		int _slotAmount = currentBubbleNumber;
		int _burgerAmount = 0;
		
		// Correctness is the same label-to-answer text comparison used when the answer is scored.
		if (IsCurrentBubbleNumberCorrect())
		{
			// Integer division of each question number by the chosen number, for example 6 / 3 = 2
			// and 9 / 3 = 3; these are passed as the ingredient counts for each tray.
			int _amountOfIngredientOne = _leftBoxNumber/currentBubbleNumber;
			int _amountOfIngredientTwo = _rightBoxNumber/currentBubbleNumber;
			
			// Each pass shows one tray of at most ten burgers; the loop ends once _slotAmount
			// reaches zero.
			do {
				if(_slotAmount > 10)
				{
					_burgerAmount = 10;
					_slotAmount -= 10;
				}
				else
				{
					_burgerAmount = _slotAmount;
					_slotAmount = 0;
				}

				CreateBurgerPlates(_burgerAmount);

                burgerTrayObject.transform.localPosition = new Vector3(PANEL_RIGHT_POS_X, 0.0f, 0.0f);
				TweenPosition.Begin(burgerTrayObject, PANEL_SLIDING_DURATION, Vector3.zero);
				GetSoundManager().PlaySoundEffect(panelSlidingSoundClip, 1.0f);
				yield return new WaitForSeconds(PANEL_SLIDING_DURATION+0.2f);
				
				yield return StartCoroutine(RunPuttingBurgersOnTray(_burgerAmount, _ingredientRefOne, _ingredientRefTwo, _amountOfIngredientOne, _amountOfIngredientTwo, false));
				
				// When more burgers remain, the tray slides out left and the buns, ingredients and
				// plates are cleared before the next tray comes in from the right.
				if(_slotAmount > 0)
				{
					yield return new WaitForSeconds(1.0f);
					TweenPosition.Begin(burgerTrayObject, PANEL_SLIDING_DURATION, new Vector3(PANEL_LEFT_POS_X, 0.0f, 0.0f));
					GetSoundManager().PlaySoundEffect(panelSlidingSoundClip, 1.0f);
					yield return new WaitForSeconds(PANEL_SLIDING_DURATION+0.2f);
					
					// Hides every bun, not just the ones used, so the next tray starts empty.
					foreach (GameObject burgerBottomBun in burgerBottomBunList)
					{
						burgerBottomBun.GetComponent<UI2DSprite>().enabled = false;
					}
					
					foreach (GameObject obj in ingredientObjectList)
					{
						Destroy(obj);
					}
					
					foreach (GameObject obj in plateObjectList)
					{
						Destroy(obj);
					}
				}
			} while(_slotAmount > 0);
		}
		else
		{
			// A wrong number is capped at ten burgers and shown once; no second tray follows.
			if(_slotAmount > 10)
			{
				_burgerAmount = 10;
			}
			else
			{
				_burgerAmount = _slotAmount;
			}
			
			CreateBurgerPlates(_burgerAmount);

            burgerTrayObject.transform.localPosition = new Vector3(PANEL_RIGHT_POS_X, 0.0f, 0.0f);
			TweenPosition.Begin(burgerTrayObject, PANEL_SLIDING_DURATION, Vector3.zero);
			GetSoundManager().PlaySoundEffect(panelSlidingSoundClip, 1.0f);
			yield return new WaitForSeconds(PANEL_SLIDING_DURATION+0.2f);
			
			// With isRandom set, the full question numbers become the ingredient totals and each
			// piece lands on a random bun from 0 to 9.
			yield return StartCoroutine(RunPuttingBurgersOnTray(_burgerAmount, _ingredientRefOne, _ingredientRefTwo, _leftBoxNumber, _rightBoxNumber, true));
		}
		
		// After the last tray, wait 1 s, then slide it out left before scoring.
		yield return new WaitForSeconds(1.0f);
		TweenPosition.Begin(burgerTrayObject, PANEL_SLIDING_DURATION, new Vector3(PANEL_LEFT_POS_X, 0.0f, 0.0f));
		yield return new WaitForSeconds(PANEL_SLIDING_DURATION+0.2f);
		
		// Handing off to the base class's submit step only after the animation finishes keeps
		// scoring from starting mid-animation.
		SubmitAnswer();
	}
	
	/// <summary>
	/// Puts one plate under each table slot from 0 to burgerAmount - 1; callers cap the amount at
	/// ten, which matches the ten table slots set up earlier.
	/// </summary>
	private void CreateBurgerPlates(int burgerAmount){
		plateObjectList = new List<GameObject>();
		for(int count=0; count<burgerAmount; count++)
		{
			GameObject _plateObj = Instantiate(plateRef);
			// The plate at index count belongs to the same table slot as bun count, so the plates
			// line up under the buns in use.
			Transform _plateSide = tableSlotList[count];
			_plateObj.transform.SetParent(_plateSide, false);
			_plateObj.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			plateObjectList.Add(_plateObj);
		}
	}
	
	/// <summary>
	/// Shows burgerAmount bottom buns, then lays out leftBoxNumber pieces of the first ingredient
	/// and rightBoxNumber pieces of the second one at a time, and finishes with a top bun on each
	/// shown bun. Without isRandom the pieces go to buns 0, 1, … round-robin, and the bun index
	/// carries over from the first ingredient to the second.
	/// </summary>
	private IEnumerator RunPuttingBurgersOnTray(int burgerAmount, GameObject ingredientRefOne, GameObject ingredientRefTwo, int leftBoxNumber, int rightBoxNumber, bool isRandom){
		yield return new WaitForSeconds(0.2f);
		
		// Buns below burgerAmount are shown and the rest hidden, for example amount 3 shows buns 0
		// to 2.
		int burgerCount = burgerBottomBunList.Count;
		for(int count = 0; count < burgerCount; count++)
		{
			GameObject go = burgerBottomBunList[count];
			UI2DSprite spr = go.GetComponent<UI2DSprite>();
			if(count < burgerAmount)
			{
				spr.enabled = true;
			}
			else
			{
				spr.enabled = false;
			}
		}
		
		// A new list for this tray's pieces; InitializeQuestion and the next-tray step destroy the
		// pieces listed here.
		ingredientObjectList = new List<GameObject>();
		int burgerIndex = 0;
		int ingredientCount = 0;
		// The first ingredient stops after leftBoxNumber pieces, then the totals switch to the
		// second ingredient.
		int ingredientTotal = leftBoxNumber;
		int ingredientTypeCount = 0;
		
		AudioClip	currentIngredientSoundClip	= ingredientOneSoundClip;
		GameObject	ingredientRef				= ingredientRefOne;
		
		// A do-while places a piece before checking the count, so at least one piece of each
		// ingredient is placed even when a total is zero.
		do
		{
			bool _isNextRow = false;
			GetSoundManager().PlaySoundEffect(currentIngredientSoundClip, 1.0f);
			
			// Random.Range(0, 10) can pick a bun at or beyond burgerAmount, whose sprite is
			// hidden.
			int _currentBurgerIndex = !isRandom? burgerIndex : Random.Range(0, 10);
			Transform _burgerBottomBunTransform = burgerBottomBunList[_currentBurgerIndex].transform;
			GameObject _burgerBottomBunObject = _burgerBottomBunTransform.gameObject;
			GameObject _ingredientObj = Instantiate(ingredientRef);
			_ingredientObj.transform.SetParent(_burgerBottomBunTransform, false);
			// Depth is 110 + 100 × bun index + child count, for example bun 2 with three children
			// gives 313, so each burger draws above earlier buns and later pieces draw above
			// earlier ones.
			_ingredientObj.GetComponent<UI2DSprite>().depth = 110 + _currentBurgerIndex*100 + _burgerBottomBunTransform.childCount;
			
			// The child count already includes the new piece, so on a shown bun the first piece
			// sits 10 units up. On a hidden bun it drops one step to 0 and starts at the base.
			int _heightIndex = _burgerBottomBunTransform.childCount;
			if(!_burgerBottomBunObject.GetComponent<UI2DSprite>().enabled){
				_heightIndex--;
			}
			
			Vector3 _posOffset = _ingredientObj.GetComponent<OffsetPoint>().GetPositionOffset();
			// Each piece sits 10 units above the previous one on that bun, plus the prefab's own
			// offset.
			_ingredientObj.transform.localPosition = new Vector3(0.0f, _heightIndex*10, 0.0f) + _posOffset;
			
			// After the last bun the index wraps to 0 and a row is finished, for example with
			// three buns the order is 0, 1, 2, 0, and so on.
			if(burgerIndex < burgerAmount-1){
				burgerIndex++;
			}
			else{
				_isNextRow = true;
				burgerIndex = 0;
			}
			
			ingredientCount++;
			// When the first total is reached the second ingredient and its sound take over.
			// Reaching the second total raises ingredientTypeCount to 2 and ends the loop.
			if(ingredientCount >= ingredientTotal){
				ingredientTypeCount++;
				
				if(ingredientTypeCount == 1){
					ingredientRef = ingredientRefTwo;
					ingredientTotal = rightBoxNumber;
					ingredientCount = 0;
					
					currentIngredientSoundClip = ingredientTwoSoundClip;
				}
			}
			
			ingredientObjectList.Add(_ingredientObj);
			
			// A 0.1 s pause after each full row makes the pieces appear row by row, not all in one
			// frame.
			if(_isNextRow){
				yield return new WaitForSeconds(0.1f);
			}
		} while(ingredientTypeCount < 2);
		
		yield return new WaitForSeconds(0.1f);
		GetSoundManager().PlaySoundEffect(currentIngredientSoundClip, 1.0f);
		
		// Top buns go only on buns 0 to burgerAmount - 1, the ones shown at the start.
		for(int count = 0; count < burgerAmount; count++){
			GameObject _burgerTopBunObject = Instantiate(burgerTopBunRef);
			Transform _burgerTopBunTransform = _burgerTopBunObject.transform;
			Transform _burgerBottomBunTransform = burgerBottomBunList[count].transform;
			
			_burgerTopBunTransform.SetParent(_burgerBottomBunTransform, false);
			Vector3 _posOffset = _burgerTopBunObject.GetComponent<OffsetPoint>().GetPositionOffset();
			// The top bun is 10 units per child above the base plus 40, so it clears the tallest
			// stack on that bun.
			_burgerTopBunTransform.localPosition = new Vector3(0.0f, _burgerBottomBunTransform.childCount*10+40, 0.0f) + _posOffset;
			_burgerTopBunObject.GetComponent<UI2DSprite>().depth = 110 + count*100 + _burgerBottomBunTransform.childCount;
			ingredientObjectList.Add(_burgerTopBunObject);
		}
		
	}

	/// <summary>
	/// Judges panel one after each coin change. It only acts before the number stage. If every
	/// filled slot holds an expected pair, both placed-coin lists have reached their expected
	/// counts and no slot is empty, it ends panel one.
	/// </summary>
	public void CheckForFactors(){
		if(!isFindingGreatestCommonFactor){
			// This flag starts true and is cleared by any wrong coin in either box.
			bool leftBoxStatus_Correct = true;
			
			// Check for factors in left box
			foreach(FactorSlot slot in leftFactorSlotList){
				string slotLabel = slot.GetSlotLabel();
				if(slotLabel != string.Empty && !factors_r1_list.Contains(slotLabel)){
					leftBoxStatus_Correct = false;
					break;
				}
			}
			
			// Check for factors in right box
			if(leftBoxStatus_Correct){
				foreach(FactorSlot slot in rightFactorSlotList){
					string slotLabel = slot.GetSlotLabel();
					if(slotLabel != string.Empty && !factors_r2_list.Contains(slotLabel)){
						leftBoxStatus_Correct = false;
						break;
					}
				}
			}
			
			// The full checks count placed coins, while the loops below check slot labels, so both
			// must agree before panel one ends.
			if(leftBoxStatus_Correct && IsLeftBoxFull() && IsRightBoxFull()){
				bool submitStatus_ShouldBeEnabled = true;

				// Any empty slot in either box keeps the round on panel one.
				foreach(FactorSlot slot in leftFactorSlotList){
					if(slot.GetSlotLabel() == string.Empty){
						submitStatus_ShouldBeEnabled = false;
					}
				}
				
				foreach(FactorSlot slot in rightFactorSlotList){
					if(slot.GetSlotLabel() == string.Empty){
						submitStatus_ShouldBeEnabled = false;
					}
				}

				// Turning coin pushing off here stops the boxes from changing while panel one
				// slides away.
				if(submitStatus_ShouldBeEnabled){
					theCharacter.PlayCorrectAnimation();
					isPushingCoinEnabled = false;
					OnQuestionBeingAnswered();
                }
			}
        }
    }

	/// <summary>
	/// Ends whichever stage is active. Panel one freezes the leftover coins and slides out left to
	/// OnPanelOneGoingDownComplete. Panel two plays the submit sound and slides out left to
	/// OnPanelTwoGoingDownComplete, which starts the burgers.
	/// </summary>
	private void OnQuestionBeingAnswered(){
        if(!isFindingGreatestCommonFactor){
            // Only coins still in the grid are frozen; placed coins sit under their slots.
            DraggableFactorChoice_AL[] choiceArray = gridOfChoices.GetComponentsInChildren<DraggableFactorChoice_AL>();
            foreach(DraggableFactorChoice_AL choice in choiceArray){
                choice.DisableDragging();
            }
            
            TweenPosition.Begin(panelOneObject, PANEL_SLIDING_DURATION, new Vector3(PANEL_LEFT_POS_X, PANEL_POS_Y)).SetOnFinished(OnPanelOneGoingDownComplete);
        }
        else{
            // The submit sound plays only for panel two; both stages then share the slide sound
            // below.
            GetSoundManager().PlaySoundEffect(buttonSubmittingSoundClip, 1.0f);
            TweenPosition.Begin(panelTwoObject, PANEL_SLIDING_DURATION, new Vector3(PANEL_LEFT_POS_X, PANEL_POS_Y)).SetOnFinished(OnPanelTwoGoingDownComplete);
        }
        GetSoundManager().PlaySoundEffect(panelSlidingSoundClip, 1.0f);
    }
    
    /// <summary>
    /// The submit button is only made visible in the number stage, so this normally takes the
    /// panel-two path.
    /// </summary>
    public void ClickToSubmitAnswer(){
        GetSoundManager().PlaySoundEffect(buttonTappingSoundClip, 1.0f);
        OnQuestionBeingAnswered();
    }

    /// <summary>
    /// On panel one, returns every coin to the grid and empties both boxes. On panel two, resets
    /// the chosen number to 1.
    /// </summary>
    public void ClickToResetAll(){
        GetSoundManager().PlaySoundEffect(buttonTappingSoundClip, 1.0f);
        if(!isFindingGreatestCommonFactor){
            ResetDraggableFactorChoices(draggableFactorChoiceList);
            gridOfChoices.repositionNow = true;
        }
        else{
            SetCurrentBubbleNumber(1);
        }
    }
    
    /// <summary>
    /// Returns each coin to the grid, restores its image and enables the slot it was in.
    /// </summary>
    private void ResetDraggableFactorChoices(List<DraggableFactorChoice_AL> draggableChoices){
        foreach(DraggableFactorChoice_AL choice in draggableChoices){
            choice.ResetImage();
            
			// A placed coin sits two levels below its slot, so the slot is found on the coin's
			// grandparent; coins still in the grid have no such component and are skipped.
			FactorSlot parentSlot = choice.transform.parent.parent.GetComponent<FactorSlot>();
			
			if(parentSlot != null){
            	parentSlot.EnableSlot();
            }
            
            // Reparents the coin without a worldPositionStays argument, so it keeps its world
            // position until the grid layout moves it.
            choice.transform.SetParent(gridOfChoices.transform);
        }
        
		// Every coin is back in the grid, so both boxes are emptied as well: their slots and the
		// placed-coin lists the push-out buttons and the box-full checks read.
		foreach(FactorSlot slot in leftFactorSlotList){
			// The label is cleared first so the slot counts as empty for the insert and full
			// checks.
			slot.SetSlotLabel(string.Empty);
			if(slot.IsShowingWarning()){
				slot.HideWarning();
			}
		}
		foreach(FactorSlot slot in rightFactorSlotList){
			slot.SetSlotLabel(string.Empty);
			if(slot.IsShowingWarning()){
				slot.HideWarning();
			}
		}
		// With both lists cleared, IsLeftBoxFull and IsRightBoxFull report false until coins are
		// placed again.
		leftFactorChoiceList.Clear();
		rightFactorChoiceList.Clear();
                
        gridOfChoices.repositionNow = true;
    }
    
    /// <summary>
    /// Steps the number down, wrapping from 1 to 99.
    /// </summary>
    public void ClickToPreviousNumber(){
        GetSoundManager().PlaySoundEffect(buttonTappingSoundClip, 1.0f);
        
        // Values at or below 1 wrap to the top, so 1 becomes 99.
        if(currentBubbleNumber <= 1){
            SetCurrentBubbleNumber(MAXIMUM_BUBBLE_NUMBER);
        }else{
            SetCurrentBubbleNumber(currentBubbleNumber - 1);
        }
    }
    
    public void ClickToNextNumber(){
        GetSoundManager().PlaySoundEffect(buttonTappingSoundClip, 1.0f);
        
        // Steps up and wraps: (98 % 99) + 1 = 99 and (99 % 99) + 1 = 1.
        SetCurrentBubbleNumber((currentBubbleNumber % MAXIMUM_BUBBLE_NUMBER) + 1);
    }
    
    /// <summary>
    /// The label text set here is what answer checking and the submitted answer read, so the label
    /// and the field must stay in step.
    /// </summary>
    private void SetCurrentBubbleNumber(int bubbleNumber){
        this.currentBubbleNumber = bubbleNumber;
		answerNumberLabel.text = currentBubbleNumber.ToString();
    }
	
	/// <summary>
	/// Compares the shown label text with the answer string, for example label "3" against answer
	/// "3"; an answer written with extra characters such as "03" would never match.
	/// </summary>
	private bool IsCurrentBubbleNumberCorrect(){
		ResponseQuestion_P300 currentQuestion = GetCurrentQuestion();
		if(answerNumberLabel.text == currentQuestion.answer){
			return true;
		}else{
			return false;
		}
	}
	
	/// <summary>
	/// Waits one frame after the board is rebuilt, then tells the adaptive manager the question can
	/// be answered.
	/// </summary>
	private IEnumerator RunAnimationOfInitializingQuestion(){
        yield return null;
		
		if(GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}
	}
	
	/// <summary>
	/// Scores the chosen number. It records correct or wrong, waits for the feedback (1.5 s in
	/// normal mode, or until the adaptive feedback animation stops), and on a miss slides in the
	/// correct-answer panel. It then stores the answer and, in normal mode, updates the score and
	/// ends the game or moves on.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswer(){
        this.hand.gameObject.SetActive(false);

        bool isAnswerCorrect = false;
		JsonAnswer userAnswer = new JsonAnswer();
		yield return null;
		
		ResponseQuestion_P300 _currentQuestion = GetCurrentQuestion();
		
		// Correctness comes only from the panel-two number; the placed coins play no part in
		// scoring.
		if (IsCurrentBubbleNumberCorrect()){
			isAnswerCorrect = true;
        }
		
		if(isAnswerCorrect){
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";
            
            ShowCorrect();
        } else {
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
            userAnswer.correct = "0";
            
            ShowWrong();
        }
		
        // Normal mode waits a fixed time, while adaptive mode waits until the feedback
        // controller's animation has stopped.
        if(GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if(GameSetting.IsAdaptiveLearningMode())
        {
			// Polls once per frame until the adaptive feedback animation has finished.
			do
			{
				yield return null;
			} while(AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }
		
        // On a wrong answer the correct-answer panel slides in from the right, stays 2 s, and
        // slides out left before the result is recorded.
        if (!isAnswerCorrect)
        {
            // The tween is reused for both directions by resetting from and to before each
            // PlayForward.
            correctAnsDisplay.panel.gameObject.SetActive(true);
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(PANEL_RIGHT_POS_X, 0.0f);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

            yield return new WaitForSeconds(2.0f);

            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(PANEL_LEFT_POS_X, 0.0f);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
            correctAnsDisplay.panel.gameObject.SetActive(false);
        }
		
		// The recorded answer is the label text, which is the same value that was judged.
		userAnswer.question_id = _currentQuestion.id;
		userAnswer.answer = answerNumberLabel.text;

		// The answer is stored and shown in the progress bar before any score update or game-end
		// decision.
		AddUserAnswerIntoList(userAnswer);
		UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

        // Adaptive mode stops here; moving on is left to the adaptive manager, which calls
        // InitializeQuestion through the callbacks set in SetUpGame.
        if(GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            yield return StartCoroutine(UpdateUserScore());
		
            yield return new WaitForSeconds(0.5f);

            // In accuracy mode, the first wrong answer resets the correct count and ends the
            // game.
            if(!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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
	
	/// <summary>
	/// Practice version of scoring. It shows correct or wrong with the character animation and
	/// sound and records nothing. After a wrong answer it waits 1.5 s and rebuilds the board with
	/// InitializeQuestion.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial(){
        this.hand.gameObject.SetActive(false);

        bool isAnswerCorrect = false;
		yield return null;
		
		if (IsCurrentBubbleNumberCorrect())
		{
			isAnswerCorrect = true;
		}
		
		if(isAnswerCorrect)
		{
			theCharacter.PlayCorrectAnimation();
			
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1.0f);
			ShowCorrect();

			yield return new WaitForSeconds(1.5f);
		}
		else
		{
			// Only a wrong answer leads to a rebuild here; after a correct one this coroutine ends
			// and nothing else is started here.
			theCharacter.PlayWrongAnimation();
			
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1.0f);
			ShowWrong();
			
			yield return new WaitForSeconds(1.5f);
			
			// RunNextQuestionAnimation simply calls InitializeQuestion, so the board is built
			// again from the current question.
			RunNextQuestionAnimation();
		}
	}
	
	private IEnumerator RunAnimationOfShowingNextQuestion(){
        yield return null;
	}

	/// <summary>
	/// True once the placed-coin count reaches the number of expected left pairs. It counts coins,
	/// not correct coins; CheckForFactors checks the labels separately.
	/// </summary>
	public bool IsLeftBoxFull(){
		if(leftFactorChoiceList.Count < factors_r1_list.Count){
			return false;
		}else{
			return true;
		}
	}
	
	/// <summary>
	/// Records a placed coin; the push-out button relies on this list being in placement order.
	/// </summary>
	public void AddLeftFactorChoiceToList(DraggableFactorChoice_AL factorChoice){
		leftFactorChoiceList.Add(factorChoice);
	}
	
	/// <summary>
	/// Writes the coin's label into the last empty left slot, searching from the end, so the first
	/// coin fills the last slot. A wrong pair is still placed but flagged with a warning, the
	/// character's wrong animation and a sound.
	/// </summary>
	public void InsertCoinToLeftBox(DraggableFactorChoice_AL factorChoice){
		string choiceLabel = factorChoice.GetChoiceLabel();
		
		// Searches from the last slot down, which keeps filled slots at the end of the list;
		// PushCoinFromLeftBox relies on this when it computes its slot index.
		int count = leftFactorSlotList.Count-1;
		
		for(int i = count; i >= 0; i--){
			FactorSlot slot = leftFactorSlotList[i];
			if(slot.GetSlotLabel() == string.Empty){
				slot.SetSlotLabel(choiceLabel);
				
				// No match, throw a warning
				if(!factors_r1_list.Contains(choiceLabel)){
					// A wrong coin is still placed and stays in the slot, so CheckForFactors will
					// not end the stage until it is pushed out.
					slot.ShowWarning();
					theCharacter.PlayWrongAnimation();
					GetSoundManager().PlaySoundEffect(wrongSoundClip, 1.0f);
				}
			
				break;
			}
		}
		
		// If every slot is already full, no slot changes, but the check still runs.
		CheckForFactors();
	}
	
	/// <summary>
	/// Same rule as IsLeftBoxFull, using the right box's placed coins and expected pairs.
	/// </summary>
	public bool IsRightBoxFull(){
		if(rightFactorChoiceList.Count < factors_r2_list.Count){
			return false;
		}else{
			return true;
		}
	}
	
	/// <summary>
	/// Records a placed coin for the right box in placement order.
	/// </summary>
	public void AddRightFactorChoiceToList(DraggableFactorChoice_AL factorChoice){
		rightFactorChoiceList.Add(factorChoice);
	}
	
	/// <summary>
	/// Same as InsertCoinToLeftBox, using the right box's slots and expected pairs.
	/// </summary>
	public void InsertCoinToRightBox(DraggableFactorChoice_AL factorChoice){
		string choiceLabel = factorChoice.GetChoiceLabel();
		
		int count = rightFactorSlotList.Count-1;
		
		// Fills from the last slot down, matching the index PushCoinFromRightBox computes.
		for(int i = count; i >= 0; i--){
			FactorSlot slot = rightFactorSlotList[i];
			if(slot.GetSlotLabel() == string.Empty){
				slot.SetSlotLabel(choiceLabel);
				
				// No match, throw a warning
				if(!factors_r2_list.Contains(choiceLabel)){
					slot.ShowWarning();
					theCharacter.PlayWrongAnimation();
					GetSoundManager().PlaySoundEffect(wrongSoundClip, 1.0f);
				}
				
				break;
			}
		}
		
		CheckForFactors();
	}
	
	/// <summary>
	/// Removes the most recently placed left coin. It clears the matching slot and its warning,
	/// pushes the coin out and rechecks the boxes. It does nothing before panel one arrives or
	/// after the boxes are judged complete.
	/// </summary>
	public void PushCoinFromLeftBox(){
		if(!isPushingCoinEnabled)
		{
			return;
		}
		
		GetSoundManager().PlaySoundEffect(buttonTappingSoundClip, 1.0f);
		
		if(leftFactorChoiceList.Count > 0)
		{
			int lastChoiceIndex = leftFactorChoiceList.Count - 1;
			// Slots fill from the end, so the newest coin's slot is slot count minus coin count:
			// with 2 slots and 2 coins that is slot 0, with 1 coin slot 1. The placed-coin count
			// must not exceed the slot count.
			FactorSlot currentSlot = leftFactorSlotList[leftFactorSlotList.Count - leftFactorChoiceList.Count];
			
			// Nothing is removed if that slot is already empty, so the coin list and the slot
			// labels stay in step.
			if(currentSlot.GetSlotLabel() != string.Empty)
			{
				currentSlot.SetSlotLabel(string.Empty);
				
				if(currentSlot.IsShowingWarning())
				{
					currentSlot.HideWarning();
				}
				
				// The last list entry is the newest coin, the same one whose slot was just
				// cleared.
				leftFactorChoiceList[lastChoiceIndex].PushOut();
				leftFactorChoiceList.RemoveAt(lastChoiceIndex);
				
				CheckForFactors();
			}
		}
	}
	
	/// <summary>
	/// Mirror of PushCoinFromLeftBox for the right box, with the same gating and slot-index rule.
	/// </summary>
	public void PushCoinFromRightBox(){
		if(!isPushingCoinEnabled)
		{
			return;
		}
		
		GetSoundManager().PlaySoundEffect(buttonTappingSoundClip, 1.0f);
		
		if(rightFactorChoiceList.Count > 0)
		{
			int lastChoiceIndex = rightFactorChoiceList.Count - 1;
			// For example 3 right slots holding 2 coins gives slot 3 - 2 = 1, the slot the second
			// coin filled.
			FactorSlot currentSlot = rightFactorSlotList[rightFactorSlotList.Count - rightFactorChoiceList.Count];
			
			if(currentSlot.GetSlotLabel() != string.Empty)
			{
				currentSlot.SetSlotLabel(string.Empty);
				
				if(currentSlot.IsShowingWarning())
				{
					currentSlot.HideWarning();
				}
				
				rightFactorChoiceList[lastChoiceIndex].PushOut();
				rightFactorChoiceList.RemoveAt(lastChoiceIndex);
				
				CheckForFactors();
			}
		}
	}

 
}
