/*
 * Runs a counting game: each question names a number of passengers, a spaceship lands, and the
 * player taps number cards, each tap seating one passenger, then submits. The nested classes shape
 * the JSON that DeserializeObjectFromJson reads. GetCurrentQuestion picks a question from that
 * data, or from the built-in samples during the tutorial, and SetUpQuestionDetail turns it into a
 * label, a voice-over and a card layout with one card more than the difficulty level. Coroutines
 * sequence the ship, the audio and the buttons. Taps fill userAnswerList, OnAnswerSubmitted grades
 * it, and RunAnimationOfSubmittingAnswer plays feedback, records the answer and, in normal mode,
 * scores and moves on. InitializeQuestion needs OnStart to have cached the card components and
 * built the samples first.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class P02_SpaceShuttle_K_504_Proto : GameManager_ZapZapMath
{
	#region class "Response" for Json
	//Json Data
	private JsonResponse_P504 questionData;
	/// <summary>
	/// Top-level response; data carries this game's question lists.
	/// </summary>
	public class JsonResponse_P504 : GameManager_ZapZapMath.JsonResponse
	{
		public ResponseData_P504 data { get; set; }
	}
	public class ResponseData_P504 : GameManager_ZapZapMath.ResponseData
	{
		/// <summary>
		/// Flat question list, indexed by the base class's current question index in normal mode.
		/// </summary>
		public List<ResponseQuestion_P504> questions { get; set; }
		/// <summary>
		/// Questions grouped by difficulty string. Adaptive mode finds a group through
		/// GetQuestions, and DeserializeObjectFromJson counts each group for the manager.
		/// </summary>
		public List<ResponseQuestion_P504_Question> all_questions { get; set; }
	}
	/// <summary>
	/// A difficulty label with the questions at that difficulty.
	/// </summary>
	public class ResponseQuestion_P504_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P504> questions { get; set; }
	}
	/// <summary>
	/// One question. question holds the target count as a string, and answer_option_1 to 6 hold
	/// card values; difficulty d reads only the first d + 1 options.
	/// </summary>
	public class ResponseQuestion_P504 : GameManager_ZapZapMath.ResponseQuestion
	{
		public string answer_option_1 { get; set; }
		public string answer_option_2 { get; set; }
		public string answer_option_3 { get; set; }
		public string answer_option_4 { get; set; }
		public string answer_option_5 { get; set; }
		public string answer_option_6 { get; set; }
		public int fixed_num { get; set; }
	}
	#endregion
    //---------------------------------------------------------
    //Dummy Questions
	private List<ResponseQuestion_P504> dummyQuestionList;
	#region Dummy Variables
	/// <summary>
	/// Sample questions built by GenerateDummyQuestions. The tutorial picks one by difficulty, so
	/// their order in the list matters.
	/// </summary>
	ResponseQuestion_P504 dummyQuestion1 = new ResponseQuestion_P504();
	ResponseQuestion_P504 dummyQuestion2 = new ResponseQuestion_P504();
	ResponseQuestion_P504 dummyQuestion3 = new ResponseQuestion_P504();
	ResponseQuestion_P504 dummyQuestion4 = new ResponseQuestion_P504();
	ResponseQuestion_P504 dummyQuestion5 = new ResponseQuestion_P504();
	#endregion
    //---------------------------------------------------------
    //Tutorial Variables
    int tutorialIndex;
    public bool isInteractiveTutorial;
    public List<GameObject> tutorialStepObjectList = new List<GameObject>();
    //---------------------------------------------------------
    //Question Variables
    public bool isCorrect;
    /// <summary>
    /// The question on screen, set by SetUpDummyQuestion or SetUpRealQuestion and read when
    /// building cards, grading, and showing the correct answer.
    /// </summary>
    ResponseQuestion_P504 currentQuestionClass = new ResponseQuestion_P504();
    public int currentQuestionId; 
    public bool isTutorialAnswered = false;
	//---------------------------------------------------------
    public string userAnswerString;

    /// <summary>
    /// Shown and hidden by scale in OnOffButtons; Update reads only their active state.
    /// </summary>
    public GameObject resetButtonObject;
    public GameObject submitButtonObject;

    public GameObject questionLabelObject;

    /// <summary>
    /// Full-screen cover that hides the playfield between questions and shrinks away when a
    /// question is revealed.
    /// </summary>
    public GameObject blackCoverSpriteObject;

    /// <summary>
    /// Card face sprites indexed by card value minus one, so a value of 4 shows element 3; values
    /// must lie between 1 and the array length.
    /// </summary>
    public Sprite[] cardSpriteArray = new Sprite[20];
    /// <summary>
    /// Passenger sprites, indexed the same way by the tapped card's value.
    /// </summary>
    public Sprite[] passangerSpriteArray = new Sprite[20];

    /// <summary>
    /// The card objects. OnStart caches their scripts and sprites in six-slot arrays at matching
    /// indices, so this array must not hold more than six.
    /// </summary>
    public GameObject[] cardObjectArray = new GameObject[6];
    public GameObject[] spaceShipObjectArray = new GameObject[6];
    public GameObject[] shipFlameObjectArray = new GameObject[6];
    /// <summary>
    /// Passenger slots filled in tap order; the number of taps in one question must stay below this
    /// array's length.
    /// </summary>
    public GameObject[] passangerObjectArray = new GameObject[20];

	/// <summary>
	/// Ship variants per difficulty, indexed by currentShipID (0 to 4). OffAllShips walks all five
	/// lists up to diff1's count, so each list must be at least that long.
	/// </summary>
	public List<GameObject> diff1ShipObjectArray = new List<GameObject>();
	public List<GameObject> diff2ShipObjectArray = new List<GameObject>();
	public List<GameObject> diff3ShipObjectArray = new List<GameObject>();
	public List<GameObject> diff4ShipObjectArray = new List<GameObject>();
	public List<GameObject> diff5ShipObjectArray = new List<GameObject>();

	/// <summary>
	/// Flame objects paired index for index with the ship lists above.
	/// </summary>
	public List<GameObject> diff1ShipFlameObjectArray = new List<GameObject>();
	public List<GameObject> diff2ShipFlameObjectArray = new List<GameObject>();
	public List<GameObject> diff3ShipFlameObjectArray = new List<GameObject>();
	public List<GameObject> diff4ShipFlameObjectArray = new List<GameObject>();
	public List<GameObject> diff5ShipFlameObjectArray = new List<GameObject>();

	/// <summary>
	/// Objects holding the ParticleSystem that plays while a ship moves, paired index for index
	/// with the ships.
	/// </summary>
	public List<GameObject> diff1ShipParticleObjectArray = new List<GameObject>();
	public List<GameObject> diff2ShipParticleObjectArray = new List<GameObject>();
	public List<GameObject> diff3ShipParticleObjectArray = new List<GameObject>();
	public List<GameObject> diff4ShipParticleObjectArray = new List<GameObject>();
	public List<GameObject> diff5ShipParticleObjectArray = new List<GameObject>();

    //Private Field
    GameObject selectedShipObject;
    /// <summary>
    /// Ship, flame and particle chosen by StartSpaceShipIn and reused by StartSpaceShipOut.
    /// OffAllShips clears the ship and flame before each question.
    /// </summary>
    GameObject selectedShipFlameObject;
    ParticleSystem selectedShipParticle;

	public bool isQuestioning;
	/// <summary>
	/// Random index from 0 to 4, drawn each time a question is revealed.
	/// </summary>
	public int currentShipID;

	/// <summary>
	/// Values of the cards in the current question, parsed from the answer options. Only the first
	/// totalCardAmount entries belong to the current question.
	/// </summary>
	public int[] optionValue = new int[6];
    
    /// <summary>
    /// Number of cards in play (2 to 6). SetAllCardsObject sets it, and all per-question card loops
    /// use it as their bound.
    /// </summary>
    public int totalCardAmount;

    /// <summary>
    /// Parent objects and slot positions per card count; SetCardSizeAndParent uses the set that
    /// matches the difficulty.
    /// </summary>
    public GameObject card2Parent;
    public GameObject card3Parent;
    public GameObject card4Parent;
    public GameObject card5Parent;
    public GameObject card6Parent;

    public GameObject[] card2PositionArray = new GameObject[2];
    public GameObject[] card3PositionArray = new GameObject[3];
    public GameObject[] card4PositionArray = new GameObject[4];
    public GameObject[] card5PositionArray = new GameObject[5];
    public GameObject[] card6PositionArray = new GameObject[6];

	/// <summary>
	/// Permutation of 0 to n-1; card i moves to slot randomCardArrangement[i].
	/// </summary>
	public int[] randomCardArrangement;

    /// <summary>
    /// Sample sprites whose width and height the cards copy for each layout size.
    /// </summary>
    public GameObject card2SizeObject;
    public GameObject card3SizeObject;
    public GameObject card4SizeObject;
    public GameObject card5SizeObject;
    public GameObject card6SizeObject;
	/// <summary>
	/// Card objects tapped in this question, in tap order. They are graded on submit and cleared on
	/// reset or on a new question.
	/// </summary>
	public List<GameObject> userAnswerList;

    public GameObject cardInitialPoint;
    public GameObject spaceShipInitialPoint;
    public GameObject spaceShipEndPoint;

    public AudioClip planeInAudio;
    public AudioClip planeOutAudio;
	public AudioClip yayAudio;
	public AudioClip booAudio;

    public AudioSource sfxAudioSource;
    public QuestionAudioListScript questionAudioListScript;
    AudioClip questionAudioClip;

    public AudioClip questionAudioPart1;
    public AudioClip questionAudioPart2;

    /// <summary>
    /// Lets the speaker button replay question audio. It is set once a real question is on screen
    /// and cleared on submit.
    /// </summary>
    bool isAbleQuestionAudio;
    /// <summary>
    /// Guards against overlapping voice-over coroutines.
    /// </summary>
    bool isPlayingQuestionAudio;
    /// <summary>
    /// True until the intro voice-over starts, so the intro plays at most once per scene.
    /// </summary>
    bool isIntro;
    public AudioClip introAudio;

	/// <summary>
	/// Counts answers submitted through this class. Zero marks the first question, which plays the
	/// intro instead of the plain question audio.
	/// </summary>
	int ownQuestionIndex;

	/// <summary>
	/// In this class the game handler plays clips, and the number handler only supplies clip data
	/// looked up by number string.
	/// </summary>
	public VoiceOverAssetBundleHandler gameVoiceOverHandler;
	public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;
    /// <summary>
    /// Voice-over data for the current question's number, set in SetQuestionLabel.
    /// </summary>
    VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

    /// <summary>
    /// Seconds since the last card wiggle in Update.
    /// </summary>
    float duration;

    private P02_NumberCardScript_Proto[] cardScriptArray = new P02_NumberCardScript_Proto[6];
    private UI2DSprite[] cardSpriteClassArray = new UI2DSprite[6];

	public CorrectAnswerDisplay correctAnsDisplay;
    public UILabel noOfPassengers_UiLabel;

    /// <summary>
    /// Card image and its scale tween inside the correct-answer panel that appears after a wrong
    /// answer.
    /// </summary>
    UI2DSprite card; TweenScale card_TweenScale;
    TweenPosition corrAnsUi_TweenPos;
    //Function
    #region Base Function
    protected override void DeserializeObjectFromJson(string jsonString)
    {
		questionData = JsonConvert.DeserializeObject<JsonResponse_P504>(jsonString);
		if (GameSetting.IsAdaptiveLearningMode()) 
		{
			if (AdaptiveLearningManager.Instance.GetIsOnline())
			{
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			}
			// Maps each parsed difficulty to its question count. A non-numeric difficulty makes
			// int.Parse throw, and two groups with the same difficulty make Add throw.
			Dictionary<int,int> totalQuestionEachDifficulties = new Dictionary<int, int>();
			for (int i = 0; i < questionData.data.all_questions.Count; i++)
			{
				totalQuestionEachDifficulties.Add(int.Parse(questionData.data.all_questions[i].difficulty),questionData.data.all_questions[i].questions.Count);
			}
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionEachDifficulties);
		}
    }

	/// <summary>
	/// Linear search by exact string match. It returns the first group whose difficulty equals the
	/// argument, or null when none does, so callers need a group for every difficulty they ask for.
	/// </summary>
	List<ResponseQuestion_P504> GetQuestions(string difficulty)
	{
		for (int i = 0; i < questionData.data.all_questions.Count; i++)
		{
			if (questionData.data.all_questions[i].difficulty == difficulty)
			{
				return questionData.data.all_questions[i].questions;
			}
		}
		return null;
	}

    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

	/// <summary>
	/// Outside the tutorial, sample data is indexed by the base question index, and normal mode
	/// reads questions at that index. Adaptive mode reads the manager's index within the group for
	/// the manager's difficulty. If no branch returns, control falls through to the tutorial path
	/// below.
	/// </summary>
	protected ResponseQuestion_P504 GetCurrentQuestion()
	{
		if (GetCurrentGameStatus() != GameStatus.TUTORIAL) 
		{
			if (!useDummyData) {
				if (GameSetting.IsNormalGameMode())
				{
					return questionData.data.questions[GetCurrentQuestionIndex()];
				}
				else if (GameSetting.IsAdaptiveLearningMode())
				{
					int difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					var listQuestions = GetQuestions(difficulty.ToString());
					int questionIndexInAssign = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					return listQuestions[questionIndexInAssign];
				}
			}
			else 
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}
		// The tutorial uses the sample question of the current difficulty, which has the options
		// that difficulty's cards parse.
		return dummyQuestionList[ReturnCurrentDifficulty() - 1];
	}

	/// <summary>
	/// Sets up state every later step relies on: the correct-answer card tween is rewound, the
	/// intro flags start fresh, card components are cached, the cover hides the playfield, sample
	/// questions are built, and the buttons start hidden.
	/// </summary>
	protected override void OnStart()
    {
        numberStatementVO.Initialize();
		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        card = correctAnsDisplay.animStuff_Parent.GetChild(0).GetComponent<UI2DSprite>();
        card_TweenScale = card.GetComponent<TweenScale>();
        card_TweenScale.ResetToBeginning();

        isIntro = true;
        isAbleQuestionAudio = false;
        ownQuestionIndex = 0;

        isInteractiveTutorial = false;
        isCorrect = false;
        ResetCurrentQuestionIndex();
        currentQuestionId = GetCurrentQuestionIndex();

        // Caches components at the same index as the card object, so index i in every card array
        // refers to the same card.
        for (int i = 0; i < cardObjectArray.Length; i++)
        {
            cardScriptArray[i] = cardObjectArray[i].GetComponent<P02_NumberCardScript_Proto>();
            cardSpriteClassArray[i] = cardObjectArray[i].GetComponent<UI2DSprite>();
        }

        // The cover starts full size and visible; each question reveal shrinks it to show the ship
        // and cards.
        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);

        GenerateDummyQuestions();
        OnOffButtons(false);

        Debug.Log("on start() now");
    }

    protected override void SetUpGame()
    {
		// In adaptive mode, both a fresh question and a replay from the manager rerun
		// InitializeQuestion, which rebuilds the whole question.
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
			// The hint animation is shown only in normal mode, and only when the base class
			// enables the hint button.
			if (GameSetting.IsNormalGameMode() && showHintButton)
			{
				UiManager_ZapZapMath.Instance.ShowHintAnimation();
			}
    }

    protected override void OnGameStarted()
    {
        InitializeQuestion(); // call question audio everytime
    }

    protected override void OnGameEnded()
    {
    }

	/// <summary>
	/// Always clears cards, passengers, ships and answers first. Then the tutorial sets up the
	/// sample question, and the game sets up the real one; in any other status only the reset runs.
	/// </summary>
	protected override void InitializeQuestion() {
		Debug.Log("initialize question for state" + GetCurrentGameStatus().ToString());
		ResetObjectsBeforeQuestion();
		if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {
			// Marks the tutorial as waiting for its first tap, which ClickedCard uses to reveal
			// the submit button.
			isInteractiveTutorial = true;
			isTutorialAnswered = false;
			SetUpDummyQuestion();
			StartCoroutine(RunAnimationOfInitializingTutorialQuestion());
		} else if (GetCurrentGameStatus() == GameStatus.GAME_STARTED) {
			SetUpRealQuestion();
			StartCoroutine(RunAnimationOfInitializingQuestion());
		}
		Debug.Log("finish initialize question");
	}

	
    protected override void ProceedToGameTutorial() 	// press anywhere on instruction panel leads to game //
    {
        Debug.Log("proceed to game tutorial () now");
        InitializeQuestion(); // don't call after answer //
    }

    protected override void ProceedToPlayingGame() 		// preceed to play game based-on enum Gameplaying // 
    {
        Debug.Log("proceed to play in game () now");
        StartGame();
    }

    /// <summary>
    /// An answer is correct only if at least one card was tapped and every tapped card's value, as
    /// a string, equals the question. Example: for question "4", tapping 4 then 3 records "4, 3, "
    /// and is wrong; tapping 4 alone records "4, " and is correct. With no taps the recorded answer
    /// is "0".
    /// </summary>
    protected override void OnAnswerSubmitted()
    {
        OnOffButtons(false);
        isCorrect = true;
		if (userAnswerList.Count == 0)
		{
            //If user didn't put any card
            userAnswerString = "0";
			isCorrect = false;
		} 
		else 
		{
            userAnswerString = string.Empty;
			foreach (GameObject gObj in userAnswerList)
			{
				// Each value gets a trailing separator, so a non-empty answer always ends with a
				// comma and a space.
				userAnswerString += gObj.GetComponent<P02_NumberCardScript_Proto>().cardIntValue.ToString() + ", ";
				if (gObj.GetComponent<P02_NumberCardScript_Proto>().cardIntValue.ToString() != currentQuestionClass.question)
				{
					isCorrect = false;
				}
			}
		}
        Debug.Log("check user answer: " + userAnswerString);

		// Any other status only hides the buttons and grades, with no feedback.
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
    #endregion
    //---------------------------------------------------------
    //Game Logic Function
    protected override void GenerateDummyQuestions()
    {
        // Builds one sample per difficulty, in difficulty order, because the tutorial reads
        // element difficulty - 1. Each sample has question "4" and as many non-empty options as
        // that difficulty's case in SetAllCardsObject parses; the empty options are never parsed.
        dummyQuestionList = new List<ResponseQuestion_P504>();
		dummyQuestion1.id = "1"; dummyQuestion1.difficulty = "1"; dummyQuestion1.question = "4"; dummyQuestion1.answer_option_1 = "4"; dummyQuestion1.answer_option_2 = "3"; dummyQuestion1.answer_option_3 = string.Empty; dummyQuestion1.answer_option_4 = string.Empty; dummyQuestion1.answer_option_5 = string.Empty; dummyQuestion1.answer_option_6 = string.Empty;
		dummyQuestion2.id = "2"; dummyQuestion2.difficulty = "2"; dummyQuestion2.question = "4"; dummyQuestion2.answer_option_1 = "4"; dummyQuestion2.answer_option_2 = "3"; dummyQuestion2.answer_option_3 = "2"; dummyQuestion2.answer_option_4 = string.Empty; dummyQuestion2.answer_option_5 = string.Empty; dummyQuestion2.answer_option_6 = string.Empty;
		dummyQuestion3.id = "3"; dummyQuestion3.difficulty = "3"; dummyQuestion3.question = "4"; dummyQuestion3.answer_option_1 = "4"; dummyQuestion3.answer_option_2 = "3"; dummyQuestion3.answer_option_3 = "2"; dummyQuestion3.answer_option_4 = "1"; dummyQuestion3.answer_option_5 = string.Empty; dummyQuestion3.answer_option_6 = string.Empty;
		dummyQuestion4.id = "4"; dummyQuestion4.difficulty = "4"; dummyQuestion4.question = "4"; dummyQuestion4.answer_option_1 = "4"; dummyQuestion4.answer_option_2 = "3"; dummyQuestion4.answer_option_3 = "2"; dummyQuestion4.answer_option_4 = "5"; dummyQuestion4.answer_option_5 = "6"; dummyQuestion4.answer_option_6 = "7";
		// Difficulty 5 lists 4 twice, so two of its six cards are flagged correct.
		dummyQuestion5.id = "5"; dummyQuestion5.difficulty = "5"; dummyQuestion5.question = "4"; dummyQuestion5.answer_option_1 = "4"; dummyQuestion5.answer_option_2 = "3"; dummyQuestion5.answer_option_3 = "2"; dummyQuestion5.answer_option_4 = "9"; dummyQuestion5.answer_option_5 = "8"; dummyQuestion5.answer_option_6 = "4";
        dummyQuestionList.Add(dummyQuestion1); dummyQuestionList.Add(dummyQuestion2); dummyQuestionList.Add(dummyQuestion3); dummyQuestionList.Add(dummyQuestion4); dummyQuestionList.Add(dummyQuestion5);
    }

		void Update() // random card to flinch //
	{
		// While both buttons are active, every half second a random card slot is picked. If that
		// card is active and has an Animator, its "Card" state restarts from time zero; an
		// inactive pick just skips that tick. OnOffButtons hides the buttons by scale rather than
		// by deactivating them, so only their active state matters here.
		if (submitButtonObject.activeSelf && resetButtonObject.activeSelf)
		{
			duration += Time.deltaTime; 	//animate card with a random interval //

			if (duration > 0.5f)
			{
				duration = 0;

				int cardRandomValue = Random.Range(0, cardObjectArray.Length);
				if (cardObjectArray[cardRandomValue].activeSelf && cardObjectArray[cardRandomValue].GetComponent<Animator>() != null)
				{
					cardObjectArray[cardRandomValue].GetComponent<Animator>().Play("Card",0,0);
				}
			}
		}
		else
		{
			duration = 0;
		}
        
    }
    #region Button
    //---------------------------------------------------------
    //Button Function
    public void OnClickTapAnywhereContainer()
    {
    }

    public void OnClickContinueGameButton()
    {
        ProceedToPlayingGame();
    }

    public void OnClickSubmitButton()
    { 
		Debug.Log("pressing submit button");
        OnAnswerSubmitted();
    }

    public void OnClickResetButton()
    {
		Debug.Log("pressing reset button");
        // Both buttons disappear at once and come back when the reset animation ends.
        OnOffButtons(false);
        ResetQuestion();
    }


    /// <summary>
    /// The next free passenger slot is the count of cards tapped so far, so the third tap fills
    /// slot 2. The passenger sprite is chosen by card value minus one, so a 4 shows sprite 3. The
    /// tapped card then fades to transparent over 0.1 s.
    /// </summary>
    public void ClickedCard(int in_cardValue,GameObject in_cardObject)
    {
        Debug.Log("clicking card : " + in_cardObject.GetComponent<P02_NumberCardScript_Proto>().cardIntValue + ", answerListCount : " + userAnswerList.Count);
        Quaternion cardRotation = Quaternion.Euler(0f, 0f, 0f);
        passangerObjectArray[userAnswerList.Count].transform.localRotation = cardRotation;
        passangerObjectArray[userAnswerList.Count].GetComponent<UI2DSprite>().sprite2D = passangerSpriteArray[in_cardValue-1];
        passangerObjectArray[userAnswerList.Count].GetComponent<UI2DSprite>().MakePixelPerfect();
        passangerObjectArray[userAnswerList.Count].SetActive(true);

        userAnswerList.Add(in_cardObject);
		
        TweenAlpha.Begin(in_cardObject,0.1f,0.0f);

        // In the tutorial, the first tap reveals the submit button; the reset button stays hidden
        // there.
        if (isInteractiveTutorial && !isTutorialAnswered)
        {
            isTutorialAnswered = true;
			OnOffButtons(true);
        }

		// The tapped number is spoken through the game handler, using clip data from the number
		// handler; a number with no clip is skipped.
		VoiceOverAssetBundleHandler.AudioClipData clipAudioData = numberVoiceOverHandler.GetVoiceOverDataByContext(in_cardValue.ToString());
		if (clipAudioData != null)
		{
			float _clipLength = gameVoiceOverHandler.PlayVoiceOver(clipAudioData);
		}
    }

    public void OnClickIntroAudio()
    {
        // Allowed only on the first question, before the intro has started, and while no
        // voice-over is running.
        if (!isPlayingQuestionAudio && ownQuestionIndex == 0 && isIntro)
        {//Add for normal question 1
            StartCoroutine(RunIntroAudio());
        }
    }

    /// <summary>
    /// Clears isIntro before waiting, so a second call cannot restart the intro. After the intro
    /// clip plus half a second, it chains into the question audio.
    /// </summary>
    IEnumerator RunIntroAudio()
    {
        isPlayingQuestionAudio = true;
        isIntro = false;
        yield return new WaitForSeconds(0.5f);

        //VOMode
        float _clipLength = gameVoiceOverHandler.PlayVoiceOverByContext("PleaseHelpUsFindTheRightNumberOfPassengers");

        yield return new WaitForSeconds(_clipLength + 0.5f);
        isPlayingQuestionAudio = false;
        StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio()
    {
        // Needs a real question on screen and no voice-over running.
        if (!isPlayingQuestionAudio && isAbleQuestionAudio)
        {
            StartCoroutine(RunQuestionAudio());
        }
    }

    /// <summary>
    /// Plays the fixed prompt, then the current question's number 0.2 s after the prompt ends; if
    /// the number has no clip, only the prompt plays. The playing flag stays set for the whole run.
    /// </summary>
    IEnumerator RunQuestionAudio()
    {
        isPlayingQuestionAudio = true;

        float _clipLength1 = gameVoiceOverHandler.PlayVoiceOverByContext("NumberOfPassengers");
        yield return new WaitForSeconds(_clipLength1 + 0.2f);

        if (questionAudioClipData != null)
        {
            float _clipLength = gameVoiceOverHandler.PlayVoiceOver(questionAudioClipData);
			yield return new WaitForSeconds(_clipLength + 0.25f);
        }

        isPlayingQuestionAudio = false;
    }
    #endregion
    //---------------------------------------------------------
    //Question Related Function
    void SetUpDummyQuestion()
    {
        // Set before GetCurrentQuestion, because it decides which source the non-tutorial branch
        // reads.
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

    void SetUpRealQuestion()
    {
        // Cleared so that real data is read outside the tutorial.
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        SetUpQuestionDetail();
    }

	/// <summary>
	/// The label and voice-over come from the question's number, and the cards come from the
	/// current difficulty, so the difficulty must match the chosen question.
	/// </summary>
	void SetUpQuestionDetail()
	{
		Debug.Log("question: "+ currentQuestionClass.question);
        SetQuestionLabel(currentQuestionClass.question);
		SetAllCardsObject(ReturnCurrentDifficulty().ToString());

        //Set all passanger
        for (int i = 0; i < totalCardAmount; i++)
        {
			// Hides the first totalCardAmount passenger slots; ResetObjectsBeforeQuestion has
			// already hidden them all.
			passangerObjectArray[i].SetActive(false);
        }
	}

    //Set Label
    void SetQuestionLabel(string in_number)
    {
        // Maps "0" to "20" to a localization key. Any other string only logs and leaves the
        // previous label text.
        switch (in_number)
        {
            case "0":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Zero");
                break;
            case "1":
                questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("One");
                break;
            case "2":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Two");
                break;
            case "3":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Three");
                break;
            case "4":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Four");
                break;
            case "5":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Five");
                break;
            case "6":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Six");
                break;
            case "7":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Seven");
                break;
            case "8":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Eight");
                break;
            case "9":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Nine");
                break;
            case "10":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Ten");
                break;
            case "11":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Eleven");
                break;
            case "12":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Twelve");
                break;
            case "13":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Thirteen");
                break;
            case "14":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Fourteen");
                break;
            case "15":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Fifteen");
                break;
            case "16":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Sixteen");
                break;
            case "17":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Seventeen");
                break;
            case "18":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Eighteen");
                break;
            case "19":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Nineteen");
                break;
            case "20":
				questionLabelObject.GetComponent<UILabel>().text = GameSetting.GetLocalizedString("Twenty");
                break;
            default:
                Debug.Log("error at convert question to string");
                break;
        }
        // The voice-over is looked up by the raw number string for every input, including ones the
        // switch did not match.
        questionAudioClipData = numberVoiceOverHandler.GetVoiceOverDataByContext(in_number);
    }


	/// <summary>
	/// Difficulty d gives d + 1 cards and parses options 1 to d + 1 with int.Parse, which throws on
	/// an empty or non-numeric option. Example: difficulty 2 with options "4", "3", "2" sets three
	/// values and uses the three-card layout. An unknown difficulty only logs, leaving
	/// totalCardAmount and optionValue from the last question.
	/// </summary>
	void SetAllCardsObject(string in_difficulty)
	{
		switch (in_difficulty)
		{
		    case "1":
				Debug.Log("set up 2 cards");
				optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
				optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
			    totalCardAmount = 2;
			    SetCardSizeAndParent(2,card2SizeObject,card2Parent,card2PositionArray);
			    break;
		    case "2":
				Debug.Log("set up 3 cards");
				optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
				optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
				optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
			    totalCardAmount = 3;
			    SetCardSizeAndParent(3,card3SizeObject,card3Parent,card3PositionArray);
			    break;
		    case "3":
				Debug.Log("set up 4 cards");
				optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
				optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
				optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
				optionValue[3] = int.Parse(currentQuestionClass.answer_option_4);
			    totalCardAmount = 4;
			    SetCardSizeAndParent(4,card4SizeObject,card4Parent, card4PositionArray);
			    break;
		    case "4":
				Debug.Log("set up 5 cards");
				optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
				optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
				optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
				optionValue[3] = int.Parse(currentQuestionClass.answer_option_4);
				optionValue[4] = int.Parse(currentQuestionClass.answer_option_5);
			    totalCardAmount = 5;
			    SetCardSizeAndParent(5,card5SizeObject,card5Parent,card5PositionArray);
			    break;
		    case "5":
				Debug.Log("set up 6 cards");
				optionValue[0] = int.Parse(currentQuestionClass.answer_option_1);
				optionValue[1] = int.Parse(currentQuestionClass.answer_option_2);
				optionValue[2] = int.Parse(currentQuestionClass.answer_option_3);
				optionValue[3] = int.Parse(currentQuestionClass.answer_option_4);
				optionValue[4] = int.Parse(currentQuestionClass.answer_option_5);
				optionValue[5] = int.Parse(currentQuestionClass.answer_option_6);
			    totalCardAmount = 6;
			    SetCardSizeAndParent(6,card6SizeObject,card6Parent,card6PositionArray);
			    break;
			default:
			    Debug.Log("error in set all cards object");
			    break;
		}
	}

    /// <summary>
    /// Builds a random order by drawing values from 0 to n-1 and keeping only ones not yet placed,
    /// until all n are placed. The -1 fill ensures no real value counts as already placed. Example
    /// with n = 3: draws 2, 2, 0, 1 give [2, 0, 1], so card 0 goes to slot 2, card 1 to slot 0 and
    /// card 2 to slot 1.
    /// </summary>
    void SetCardSizeAndParent(int in_totalCard, GameObject in_cardExampleSize,GameObject in_cardParent,GameObject[] in_targetPosition)
    {
		Debug.Log("Reset card arrangement!!");
        bool is_valueSet = false;
		int arrIndex = 0;
		int randomValue = 0;
		randomCardArrangement = new int[in_totalCard];

		for (int i = 0; i < in_totalCard; i++)
		{
			randomCardArrangement[i] = -1;
		}
		do
		{
            is_valueSet = false;
			randomValue = Random.Range(0, in_totalCard);
			for (int i = 0; i < in_totalCard; i++)
			{
				if (randomCardArrangement[i] == randomValue)
				{
                    is_valueSet = true;
                    break;
				}
            }
			if (!is_valueSet)
            {
				randomCardArrangement[arrIndex] = randomValue;
                arrIndex++;
            }
		} while (arrIndex < in_totalCard);

        // Each of the first n cards is shown, reparented, sized like the sample sprite, given its
        // face and value, and aimed at its slot. A card whose value equals the question is flagged
        // correct.
        for (int i = 0; i < in_totalCard; i++)
        {
			cardObjectArray[i].SetActive(true);
			cardObjectArray[i].transform.parent = in_cardParent.transform;
			cardSpriteClassArray[i].width = in_cardExampleSize.GetComponent<UI2DSprite>().width;
			cardSpriteClassArray[i].height = in_cardExampleSize.GetComponent<UI2DSprite>().height;
			cardSpriteClassArray[i].sprite2D = cardSpriteArray[optionValue[i] - 1];
			cardScriptArray[i].SetCardValueByInt(optionValue[i]);
			cardScriptArray[i].targetPosition = in_targetPosition[randomCardArrangement[i]];

			if(optionValue[i].ToString() == currentQuestionClass.question)
			{
				cardScriptArray[i].SetIsCorrectCard(true);
			}
        }

    }

   //Function To All Object
    void ResetAllCard()
    {
        // Covers every card object, not just the current count, so cards left over from a larger
        // previous layout are also stopped, returned, made untappable through their collider, and
        // hidden.
        Debug.Log("reset all card");
        for (int i = 0; i < cardObjectArray.Length; i++)
        {
			cardScriptArray[i].OffTweenPosition();
			cardScriptArray[i].ResetCardPositionAndParent();
			cardObjectArray[i].GetComponent<BoxCollider2D>().enabled = false;
			cardObjectArray[i].SetActive(false);
        }
    }

    void ResetAllPassenger()
    {
        for (int i = 0; i < passangerObjectArray.Length; i++)
        {
			passangerObjectArray[i].SetActive(false);
        }
    }

	/// <summary>
	/// Brings the current cards back in place: active, white, tappable again, and faded back to
	/// full alpha, without changing their layout.
	/// </summary>
	void ResetCardWithoutResetPosition()
	{
        for (int i = 0; i < totalCardAmount; i++)
		{
			cardObjectArray[i].SetActive(true);
			cardSpriteClassArray[i].color = Color.white;
			cardScriptArray[i].ActivateCard(true);
			TweenAlpha.Begin(cardObjectArray[i],0.1f,1f);
		}
	}

    void PutCardsOnScreen()
    {
        Debug.Log("put cards on screen");
        // Only the cards of the current layout are sent onto the screen.
        for (int i = 0; i < totalCardAmount; i++)
        {
            cardScriptArray[i].ActivateCardToScreen();
        }
    }

	void DisplayCorrectCards()
	{
		Debug.Log("display correct cards");
		for (int i = 0; i < totalCardAmount; i++)
		{
			cardScriptArray[i].DisplayCorrectCard();
		}
	}

    /// <summary>
    /// Fades the current cards out over 0.1 s without deactivating them.
    /// </summary>
    void OffAllCards()
    {
        for (int i = 0; i < totalCardAmount; i++)
        {
			TweenAlpha.Begin(cardObjectArray[i],0.1f,0);
        }
    }

    void OffAllShips()
    {
        // Hides every ship, both the shared array and all five difficulty lists, before clearing
        // the selected ship and flame.
        for (int i = 0; i < spaceShipObjectArray.Length; i++)
        {
            spaceShipObjectArray[i].SetActive(false);
        }
        for(int i = 0; i < diff1ShipObjectArray.Count; i++)
        {
            diff1ShipObjectArray[i].SetActive(false);
            diff2ShipObjectArray[i].SetActive(false);
            diff3ShipObjectArray[i].SetActive(false);
            diff4ShipObjectArray[i].SetActive(false);
            diff5ShipObjectArray[i].SetActive(false);
        }
        selectedShipObject = null;
        selectedShipFlameObject = null;
    }

    //Reset Question
    void ResetObjectsBeforeQuestion()
    {
        // Clears the previous answer and hides cards, passengers and ships, then puts the cover
        // back so the next reveal shows the new layout.
        userAnswerString = string.Empty;
        userAnswerList.Clear();
        ResetAllPassenger();
        ResetAllCard();
        
        OffAllShips();

        blackCoverSpriteObject.transform.localScale = Vector3.one;
        blackCoverSpriteObject.SetActive(true);
    }

	void ResetQuestion()
	{
        // The answer is cleared before the animation starts. StartCoroutine runs the coroutine up
        // to its first wait at once, so the cards are disabled immediately.
        userAnswerString = string.Empty;
		userAnswerList.Clear();
        StartCoroutine(StartResetQuestionAnimation());
	}

    IEnumerator StartResetQuestionAnimation()
    {
		ResetAllPassenger();
        // Cards become untappable and shrink over 0.1 s. The wait lets the shrink finish before
        // the cards are restored, and the buttons return 0.2 s after that.
        for (int i = 0; i < totalCardAmount; i++)
        {
			cardScriptArray[i].ActivateCard(false);
			TweenScale.Begin(cardObjectArray[i],0.1f,Vector3.zero);
        }

        yield return new WaitForSeconds(0.1f);

		ResetCardWithoutResetPosition();
        yield return new WaitForSeconds(0.2f);

        OnOffButtons(true);
    }

	void ResetQuestionForTutorial()
	{
        // Same restore without the shrink animation. The buttons come back at once, and in the
        // tutorial OnOffButtons shows only the submit button.
        userAnswerString = string.Empty;
		userAnswerList.Clear();
		ResetAllPassenger();
		ResetCardWithoutResetPosition();

		OnOffButtons(true);
	}

    /// <summary>
    /// Showing tweens the scale to one over 0.1 s and skips the reset button in the tutorial.
    /// Hiding sets both scales to zero at once. The objects stay active either way.
    /// </summary>
    void OnOffButtons(bool in_isOn)
    {
        if (in_isOn)
        {
			if (GetCurrentGameStatus() != GameStatus.TUTORIAL) 
			{
				TweenScale.Begin(resetButtonObject, 0.1f, Vector3.one);
			}
			TweenScale.Begin(submitButtonObject, 0.1f, Vector3.one);
        }
        else if (!in_isOn)
        {
            submitButtonObject.transform.localScale = Vector3.zero;
            resetButtonObject.transform.localScale = Vector3.zero;
        }
    }

    int ReturnCurrentDifficulty()
    {
        // Normal mode parses the player's difficulty string, and adaptive mode asks the manager;
        // any other mode gets 1. Callers expect a value from 1 to 5.
        if (GameSetting.IsNormalGameMode())
        {
            return int.Parse(GetPlayerCurrentDifficulty());
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
        }
        return 1;
    }

    IEnumerator StartSpaceShipIn()
    {
        // Requires a difficulty from 1 to 5 to choose the ship, flame and particle at
        // currentShipID. The ship starts at the entry point and flies to x 0 over 0.3 s with
        // flame, particle and sound. It then stops its particle, drops the flame 0.2 s later, and
        // settles 10 units lower.
        if (ReturnCurrentDifficulty() == 1)
        {
            selectedShipObject = diff1ShipObjectArray[currentShipID];
            selectedShipFlameObject = diff1ShipFlameObjectArray[currentShipID];
            selectedShipParticle = diff1ShipParticleObjectArray[currentShipID].GetComponent<ParticleSystem>();
        }
        else if (ReturnCurrentDifficulty() == 2)
        {
            selectedShipObject = diff2ShipObjectArray[currentShipID];
            selectedShipFlameObject = diff2ShipFlameObjectArray[currentShipID];
            selectedShipParticle = diff2ShipParticleObjectArray[currentShipID].GetComponent<ParticleSystem>();
        }
        else if (ReturnCurrentDifficulty() == 3)
        {
            selectedShipObject = diff3ShipObjectArray[currentShipID];
            selectedShipFlameObject = diff3ShipFlameObjectArray[currentShipID];
            selectedShipParticle = diff3ShipParticleObjectArray[currentShipID].GetComponent<ParticleSystem>();
        }
        else if (ReturnCurrentDifficulty() == 4)
        {
            selectedShipObject = diff4ShipObjectArray[currentShipID];
            selectedShipFlameObject = diff4ShipFlameObjectArray[currentShipID];
            selectedShipParticle = diff4ShipParticleObjectArray[currentShipID].GetComponent<ParticleSystem>();
        }
        else if (ReturnCurrentDifficulty() == 5)
        {
            selectedShipObject = diff5ShipObjectArray[currentShipID];
            selectedShipFlameObject = diff5ShipFlameObjectArray[currentShipID];
            selectedShipParticle = diff5ShipParticleObjectArray[currentShipID].GetComponent<ParticleSystem>();
        }
		// Random-ship is selected to flies in //
		selectedShipObject.SetActive(true);
        selectedShipFlameObject.SetActive(true);
        selectedShipParticle.Play();
		selectedShipObject.transform.localPosition = spaceShipInitialPoint.transform.localPosition;
        sfxAudioSource.GetComponent<AudioSource>().PlayOneShot(planeInAudio);
        TweenPosition.Begin(selectedShipObject,0.3f,new Vector3(0,spaceShipInitialPoint.transform.localPosition.y,0));

		yield return new WaitForSeconds(0.3f);
        selectedShipParticle.Stop();
        yield return new WaitForSeconds(0.2f);
        selectedShipFlameObject.SetActive(false);
        TweenPosition.Begin(selectedShipObject, 0.3f, new Vector3(0,spaceShipInitialPoint.transform.localPosition.y - 10, 0));
    }

    IEnumerator StartSpaceShipOut()
    {
		// Ship is leaving //
        TweenPosition.Begin(selectedShipObject, 0.3f, new Vector3(0, spaceShipInitialPoint.transform.localPosition.y, 0));
        yield return new WaitForSeconds(0.3f);
        selectedShipFlameObject.SetActive(true);
        selectedShipParticle.Play();
        yield return new WaitForSeconds(0.2f);
        sfxAudioSource.GetComponent<AudioSource>().PlayOneShot(planeOutAudio);
        TweenPosition.Begin(selectedShipObject, 0.3f, new Vector3(-1600, spaceShipInitialPoint.transform.localPosition.y, 0));
    }
    //---------------------------------------------------------
    //Initialize Question Function
    IEnumerator RunAnimationOfInitializingTutorialQuestion()
    {
        // Tutorial reveal: the cover shrinks, a random ship lands, and a second later the question
        // audio plays and the cards come in. The buttons stay hidden until the first tap, and
        // isAbleQuestionAudio is not set, so the speaker button does nothing here.
        Debug.Log("run animation of initializing tutorial question");
        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.2f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);

        currentShipID = Random.Range(0, 5);
        StartCoroutine(StartSpaceShipIn());

        yield return new WaitForSeconds(1);

        StartCoroutine(RunQuestionAudio());
        PutCardsOnScreen();
    }

	IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		// Only waits; grading and hiding the buttons already happened in OnAnswerSubmitted.
		Debug.Log("run animation of submitting answer during tutorial");
        yield return new WaitForSeconds(0.2f);
    }

    IEnumerator RunAnimationOfInitializingQuestion()
    {
		// Same reveal as the tutorial with a shorter wait before the audio. Afterwards the buttons
		// appear, the speaker button is enabled, and in adaptive mode the manager is told the
		// question can be answered.
		Debug.Log("run animation of initializing question, question Index: "+ownQuestionIndex);
        yield return new WaitForSeconds(0.2f);

        TweenScale.Begin(blackCoverSpriteObject, 0.2f, Vector3.zero);
        yield return new WaitForSeconds(0.5f);

        currentShipID = Random.Range(0, 5);
        StartCoroutine(StartSpaceShipIn());

        yield return new WaitForSeconds(0.5f);

        // On the first question, the intro plays if it has not started and nothing is speaking. On
        // later questions, the question audio plays only if the intro has already started.
        if (ownQuestionIndex == 0 && isIntro && !isPlayingQuestionAudio)
        {
			Debug.Log("first question intro");
            StartCoroutine(RunIntroAudio());
        }
        else if (ownQuestionIndex != 0 && !isIntro)
        {
			Debug.Log("question intro");
			StartCoroutine(RunQuestionAudio());
        }

        PutCardsOnScreen();
        OnOffButtons(true);
        isAbleQuestionAudio = true;

        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
    }

    IEnumerator RunAnimationOfSubmittingAnswer()
    {
		// Turns a graded answer into feedback and a recorded JsonAnswer. Cards become untappable
		// first. A correct answer clears the cards and flies the ship out; a wrong one shows the
		// correct-answer panel. The answer is recorded after the feedback, then the cover closes
		// and the progress bar updates. In normal mode the score updates before the next question
		// or the end of the game.
		Debug.Log("run animation of submitting answer: " + userAnswerString);
		JsonAnswer userAnswer = new JsonAnswer();

        isAbleQuestionAudio = false;
        OnOffButtons(false);
        
        ResetAllPassenger();
        for (int i = 0; i < totalCardAmount; i++)
        {
			cardScriptArray[i].ActivateCard(false);
        }

        if (isCorrect)
        {
            // Correct cards are reset and hidden at once while the ship leaves; after a wrong
            // answer they stay visible until OffAllCards fades them below.
            ResetAllCard();
            StartCoroutine(StartSpaceShipOut());
            yield return new WaitForSeconds(1);
        }

        if (isCorrect)
        {
            sfxAudioSource.PlayOneShot(yayAudio, 1f);
            yield return new WaitForSeconds(1);
            GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
            IncreaseUserCorrectCount();
			userAnswer.correct = "1";
            ShowCorrect();
			
        }
        else 
        {
            sfxAudioSource.PlayOneShot(booAudio, 1);
            yield return new WaitForSeconds(1);
            GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
			userAnswer.correct = "0";
			
			ShowWrong();
			{
				// After 2 s the panel slides in from x 2000 to 0 and shows the question's card,
				// picked by value minus one. The card grows and is held for 2 s after growing,
				// then the panel slides out to x -2000 and is hidden.
				yield return new WaitForSeconds(2);

				card_TweenScale.ResetToBeginning();
				correctAnsDisplay.panel.gameObject.SetActive(true);
				card.sprite2D = cardSpriteArray[int.Parse(currentQuestionClass.question)-1];
				// The label reads the passenger prompt text followed by the localized number word
				// from the question label.
				correctAnsDisplay.corrAnsUi_qLabel().text = string.Format("{0} {1}", noOfPassengers_UiLabel.text, questionLabelObject.GetComponent<UILabel>().text);

				correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
				correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(0, 0);

				correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
				correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
				yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

				card_TweenScale.PlayForward();
				yield return new WaitForSeconds(card_TweenScale.duration + 2f);

				correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(0, 0);
				correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);

				correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
				correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
				yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

				correctAnsDisplay.panel.gameObject.SetActive(false);
			}
        }

        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        }
        else if (GameSetting.IsAdaptiveLearningMode())
        {
            // Adaptive mode waits frame by frame, for at least one frame, until the feedback
            // controller stops animating.
            do
            {
               yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }
        // This further 1.5 s runs in every mode, after the mode-specific wait.
        yield return new WaitForSeconds(1.5f);

        OffAllCards();

        // The answer fields are filled only now, so the id and text match the question graded
        // above.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);

        blackCoverSpriteObject.SetActive(true);
        TweenScale.Begin(blackCoverSpriteObject,0.1f,Vector3.one);
        yield return new WaitForSeconds(0.2f);

        // Incremented after recording, so the intro check on the next question sees a non-zero
        // count.
        ownQuestionIndex++;
        UpdateCurrentQuestionInProgressBar(isCorrect, userAnswer.question_id, userAnswer.answer);
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(0.5f);

            //# Update Score here
            yield return StartCoroutine(UpdateUserScore());

            yield return new WaitForSeconds(0.2f);
            // In accuracy mode one wrong answer resets the correct count and ends the game. Adaptive
            // mode does not move on from here; its next question comes through
            // onQuestionInitialized.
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

    /// <summary>
    /// Only yields one frame.
    /// </summary>
    IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

    /// <summary>
    /// Only logs; no tutorial step is advanced here.
    /// </summary>
    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }

    static Dictionary<string,int> dov;




}
