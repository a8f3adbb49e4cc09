/*
 * Runs a place-value addition game. Two to four number "robots" are each split into a body (the
 * value minus its trailing digits, e.g. 25 → 20) and a head (those trailing digits, 5), the parts
 * are summed into two totals, and the player dials the sum on digit scrolls and pulls a lever.
 * Question data come from JSON as either a flat list (normal mode) or per-difficulty groups chosen
 * through AdaptiveLearningManager; dummy data and a built-in tutorial question are the other
 * sources. InitializeQuestion resets the scene and starts the intro coroutine, each breakrobot
 * call separates one robot until robotneeded are done and then runs scrap to fill the equation,
 * and the submission coroutines compare the dialed number with the expected sum and record the
 * result. The difficulty level decides how many robots are used and, at levels 4 and 5, which part
 * is hidden as "?" and becomes the answer; robotnumber, seperaterobot, doneseperate and
 * hidden1–hidden4 carry that state between coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Supplies this game's overrides of GameManager_ZapZapMath's protected hooks for deserialization,
/// setup, question layout and answer submission.
/// </summary>
public class GameManager_P201_AL 
	: GameManager_ZapZapMath 
{
	/// <summary>
	/// Every question lookup outside the tutorial and dummy mode reads from this, so
	/// DeserializeObjectFromJson must have filled it before GetCurrentQuestion runs in those cases.
	/// </summary>
	private JsonResponse_P201 questionData;
	
	/// <summary>
	/// Filled by GenerateDummyQuestions and indexed with GetCurrentQuestionIndex when useDummyData
	/// is set.
	/// </summary>
	private List<ResponseQuestion_P201> dummyQuestionList;

	/// <summary>
	/// Index of the step GoToNextTutorialStep will show next; each call increments it,
	/// robotbreakdown compares it with 1, and the tutorial submission overwrites it with 0 or 8.
	/// </summary>
	public int tutorialIndex;

	/// <summary>
	/// The three parts of the shown equation, set by scrap: body total, head total, and either "?"
	/// or the full option sum at levels 4 and 5.
	/// </summary>
	public UILabel q1label;
	public UILabel q2label;
	public UILabel q3label;
	/// <summary>
	/// Running "a + b + ..." strings of the bodies and heads, extended as each robot separates.
	/// </summary>
	public UILabel tenstotallabel;
	public UILabel onestotallabel;
	/// <summary>
	/// Trailing-digit part of each robot; hidden until that robot separates, and blank for
	/// one-character options.
	/// </summary>
	public UILabel machinehead1;
	public UILabel machinehead2;
	public UILabel machinehead3;
	public UILabel machinehead4;
	/// <summary>
	/// Hold the full option text until the robot separates, then the option minus its head.
	/// </summary>
	public UILabel machinebody1;
	public UILabel machinebody2;
	public UILabel machinebody3;
	public UILabel machinebody4;
	public UILabel scraplabel1;
	public UILabel scraplabel2;
	public UILabel robotlabel;

	public GameObject particle1;
	public GameObject particle2;
	public GameObject scrap1;
	public GameObject scrap2;
	public GameObject robotshadow1;
	public GameObject robotshadow2;
	public GameObject robotshadow3;
	public GameObject robotshadow4;
	public GameObject highlight1;
	public GameObject highlight2;
	public GameObject highlight3;
	public GameObject highlight4;

	public TweenScale scrollhighlight1;
	public TweenScale scrollhighlight2;
	public TweenScale scrollhighlight3;

	public TweenPosition cranetweenpos;
	public TweenPosition tenboxtweenpos;
	public TweenPosition oneboxtweenpos;
	public TweenPosition tendisplaytweenpos;
	public TweenPosition onedisplaytweenpos;
	public TweenPosition levertweenpos;
	public TweenPosition questiontwpos;

	public TweenScale levertweensca;
	public TweenScale questiontwscale;
	public TweenScale correctglowscale;
	public TweenScale wrongglowscale;

	public TweenAlpha questiontweenalpha;
	public TweenAlpha correctansweralpha;

	public Animator magnethands;
	public Animator robotanim1;
	public Animator robotanim2;
	public Animator robotanim3;
	public Animator robotanim4;
	public Animator consolemachine;

	public GameObject ScrollHundredHolder;
	public GameObject ScrollTensHolder;
	public GameObject ScrollOnesHolder;

	/// <summary>
	/// Their currnumber digits, read in hundreds, tens, ones order, form the player's answer.
	/// </summary>
	public recomposerscroll_AL scrollhundred;
	public recomposerscroll_AL scrolltens;
	public recomposerscroll_AL scrollones;

	/// <summary>
	/// Disabled while a separation runs so a further tap cannot start an overlapping breakdown;
	/// robotbreakdown re-enables it when it finishes.
	/// </summary>
	public BoxCollider2D breakrobotcollider;

	public BoxCollider2D scrollhundredcollider;
	public BoxCollider2D scrolltenscollider;
	public BoxCollider2D scrollonescollider;

	public AudioClip consolewrong;
	public AudioClip consolecorrect;
	public AudioClip equationappear;
	public AudioClip machineshake;
	public AudioClip robotbreak;
	public AudioClip giantrobotwrong;
	public AudioClip giantrobotcorrect;
	public AudioClip turnintoscrap;
	public AudioClip leversfx;
	public AudioClip magnetsfx;
	public AudioClip slider1sfx;
	public AudioClip slider2sfx;

	/// <summary>
	/// At levels 4 and 5, the value hidden behind "?" on each robot (body at level 4, head at level
	/// 5); their sum is the expected answer at those levels.
	/// </summary>
	private int hidden1;
	private int hidden2;
	private int hidden3;
	private int hidden4;

	/// <summary>
	/// Number of the next robot to separate, starting at 1; after robot k separates it holds k + 1.
	/// </summary>
	private int robotnumber;
	/// <summary>
	/// 2, 3 or 4 robots for this question, set by InitializeQuestion from the difficulty level.
	/// </summary>
	private int robotneeded;
	/// <summary>
	/// Allows further separations; cleared when the last needed robot starts separating.
	/// </summary>
	private bool seperaterobot;
	/// <summary>
	/// Makes robotbreakdown's finishing sequence run once per question.
	/// </summary>
	private bool doneseperate;

	public BoxCollider2D submitcollider;
	public GameObject transition;
	public GameObject tutorialsuccess;

	public bool submit;
	public bool input;

	/// <summary>
	/// False at start; set true when a tutorial attempt fails and the tutorial question is laid out
	/// again.
	/// </summary>
	public bool playedtutorial;

	private Vector3 submittextup;
	private Vector3 resettextup;

	public List<GameObject> tutorialStepObjectList = new List<GameObject>();
	
	public Animator hand;
	public UIPanel handpanel;
	/// <summary>
	/// Update advances handtimer only while handbool is true and shows handpanel when it passes its
	/// threshold.
	/// </summary>
	public float handtimer;
	public bool handbool;
	public CorrectAnswerDisplay correctAnsDisplay;
	public UILabel correctq1;
	public UILabel correctq2;
	public UILabel correctq3;
	public UILabel correctanswer1;
	public UILabel correctanswer2;
	public UILabel correctanswer3;
	public float timer;
	public float timelimit;

	/// <summary>
	/// Scratch array reused by InitializeQuestion and the wrong-answer display; only its first
	/// element is read.
	/// </summary>
	private string[] split;
	
	/// <summary>
	/// Besides parsing, adaptive mode passes the data to the manager when online and reports how
	/// many questions each difficulty holds. Difficulty strings go through int.Parse, so a
	/// non-numeric one throws FormatException, and Dictionary.Add throws ArgumentException when two
	/// groups share a difficulty value.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P201>(jsonString);
	
		if (GameSetting.IsAdaptiveLearningMode())
		{
			if (AdaptiveLearningManager.Instance.GetIsOnline())
			{
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
			}

			Dictionary<int, int> diffsdictionary = new Dictionary<int, int>();
			var totalItems = questionData.data.all_questions.Count;
			for (int i=0; i<totalItems; i++)
			{
				// For example groups "1" with 5 questions and "2" with 3 give {1: 5, 2: 3}.
				diffsdictionary.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
			}

			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(diffsdictionary);
		}
	}

	/// <summary>
	/// Linear search returning the first group whose difficulty string equals the argument exactly,
	/// or null when none does. Callers pass int.ToString(), so a group stored as "01" would not
	/// match level 1 although DeserializeObjectFromJson parses it as 1.
	/// </summary>
	List<ResponseQuestion_P201> GetQuestions(string difficulty)
	{
		var totalItems = questionData.data.all_questions.Count;
		for (int i=0; i<totalItems; i++)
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
	/// Picks the question source by game status, mode and useDummyData. The built-in question is
	/// returned during the tutorial and also outside it when neither normal nor adaptive mode
	/// applies with real data; that path builds a new object on every call.
	/// </summary>
	protected ResponseQuestion_P201 GetCurrentQuestion()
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
					int difficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					List<ResponseQuestion_P201> questionListForSpecificDifficulty = GetQuestions(difficultyLevel.ToString());
					int questionIndexForSpecificDifficulty = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					// A difficulty with no group makes GetQuestions return null, and indexing that
					// list then throws NullReferenceException; the manager's index must lie within
					// the group.
					return questionListForSpecificDifficulty[questionIndexForSpecificDifficulty];
				}
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}
		//dummy value to be called during tutorial
		ResponseQuestion_P201 dummyquestion = new ResponseQuestion_P201();
		// The answer field is the four-option sum 22 + 44 + 66 + 88 = 220. The level 1 and 2
		// overrides set unused options to "0", so the four-option sum used by the tutorial
		// submission still gives 66 and 132.
		dummyquestion.question = "3,1+2";
		dummyquestion.answer = "220";
		dummyquestion.difficulty = "1";
		dummyquestion.question_option_1 = "22";
		dummyquestion.question_option_2 = "44";
		dummyquestion.question_option_3 = "66";
		dummyquestion.question_option_4 = "88";
		
		if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
		{
			dummyquestion.answer = "66";
			dummyquestion.question_option_1 = "22";
			dummyquestion.question_option_2 = "44";
			dummyquestion.question_option_3 = "0";
			dummyquestion.question_option_4 = "0";
		}
		if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
		{
			dummyquestion.answer = "132";
			dummyquestion.question_option_1 = "22";
			dummyquestion.question_option_2 = "44";
			dummyquestion.question_option_3 = "66";
			dummyquestion.question_option_4 = "0";
		}
		return dummyquestion;
	}

	protected override void OnStart()
	{
		// Overrides here if needed
		
		System.DateTime dateTime = System.DateTime.Now;
        // Logs the day of the month and the numeric day of the week.
        Debug.Log(dateTime.Day);
        Debug.Log((int) dateTime.DayOfWeek);
		// Resets the tutorial flag, sets input, starts the background music and initializes the
		// voice-over bundles.
		playedtutorial = false;
		input = true;
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
		
		VoiceOverAssetBundleManager.Instance.Initialize();
	}
	
	/// <summary>
	/// In adaptive mode both the question-initialized and question-replayed callbacks lay the
	/// question out with InitializeQuestion.
	/// </summary>
	protected override void SetUpGame()
	{
		// Overrides here if needed
		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
		}
	}

	protected override void OnJsonDataDeserialized()
	{
		// Overrides here if needed
	}

	protected override void OnGameStarted()
	{
		// Overrides here if needed
		InitializeQuestion();
	}
	
	protected override void OnGameEnded()
	{
		// Overrides here if needed
	}

	/// <summary>
	/// Must run before any robot is broken: it restores robotnumber, robotneeded, seperaterobot and
	/// doneseperate, which robotbreakdown depends on, and it tells the adaptive manager the
	/// question is ready.
	/// </summary>
	protected override void InitializeQuestion()
	{
		ResponseQuestion_P201 currentQuestion = GetCurrentQuestion();
		
		// Heads stay hidden until each robot separates; bodies show the whole option text
		// meanwhile.
		machinehead1.enabled=false;
		machinehead2.enabled=false;
		machinehead3.enabled=false;
		machinehead4.enabled=false;

		machinebody1.enabled=true;
		machinebody2.enabled=true;
		machinebody3.enabled=true;
		machinebody4.enabled=true;

		TweenAlpha.Begin(robotshadow1, 0.2f, 0.35f);
		TweenAlpha.Begin(robotshadow2, 0.2f, 0.35f);
		TweenAlpha.Begin(robotshadow3, 0.2f, 0.35f);
		TweenAlpha.Begin(robotshadow4, 0.2f, 0.35f);

		machinehead1.text="0";
		machinehead2.text="0";
		machinehead3.text="0";
		machinehead4.text="0";

		machinebody1.text="0";
		machinebody2.text="0";
		machinebody3.text="0";
		machinebody4.text="0";

		ScrollHundredHolder.transform.localPosition = new Vector3(-206f, -465f, 0f);

		TweenAlpha.Begin(questiontwscale.gameObject,1f,1f);
		machinebody1.text= currentQuestion.question_option_1;
		machinebody2.text= currentQuestion.question_option_2;
		machinebody3.text= currentQuestion.question_option_3;
		machinebody4.text= currentQuestion.question_option_4;

		Debug.Log(currentQuestion.question_option_1);

		// The head is everything after the first character of the first space-separated token:
		// "25" gives "5", "125" gives "25", "7" gives an empty head. A token of four or more
		// characters matches no branch and keeps the "0" set above.
		split = currentQuestion.question_option_1.Split(' ');
		if(split[0].Length == 1){
			machinehead1.text= string.Empty;
		}else if(split[0].Length == 2){
			machinehead1.text= split[0][1].ToString();
		}else if(split[0].Length == 3){
			machinehead1.text= split[0][1].ToString() + split[0][2].ToString();
		}

		split = currentQuestion.question_option_2.Split(' ');
		if(split[0].Length == 1){
			machinehead2.text= string.Empty;
		}else if(split[0].Length == 2){
			machinehead2.text= split[0][1].ToString();
		}else if(split[0].Length == 3){
			machinehead2.text= split[0][1].ToString() + split[0][2].ToString();
		}

		split = currentQuestion.question_option_3.Split(' ');
		if(split[0].Length == 1){
			machinehead3.text= string.Empty;
		}else if(split[0].Length == 2){
			machinehead3.text= split[0][1].ToString();
		}else if(split[0].Length == 3){
			machinehead3.text= split[0][1].ToString() + split[0][2].ToString();
		}

		split = currentQuestion.question_option_4.Split(' ');
		if(split[0].Length == 1){
			machinehead4.text= string.Empty;
		}else if(split[0].Length == 2){
			machinehead4.text= split[0][1].ToString();
		}else if(split[0].Length == 3){
			machinehead4.text= split[0][1].ToString() + split[0][2].ToString();
		}

		particle1.gameObject.SetActive(false);
		particle2.gameObject.SetActive(false);
		robotanim1.gameObject.SetActive(true);
		robotanim2.gameObject.SetActive(true);
		robotanim3.gameObject.SetActive(true);
		robotanim4.gameObject.SetActive(true);
		scrap1.SetActive(false);
		scrap2.SetActive(false);
		scraplabel1.text= string.Empty;
		scraplabel2.text= string.Empty;
		robotanim1.enabled=true;
		robotanim2.enabled=true;
		robotanim3.enabled=true;
		robotanim4.enabled=true;
		// Each robot is rewound to the first frame of RobotDefault and its Animator disabled
		// again, so it holds that pose until a later step re-enables it.
		robotanim1.Play("RobotDefault",0,0.0f);
		robotanim2.Play("RobotDefault",0,0.0f);
		robotanim3.Play("RobotDefault",0,0.0f);
		robotanim4.Play("RobotDefault",0,0.0f);
		robotanim1.enabled=false;
		robotanim2.enabled=false;
		robotanim3.enabled=false;
		robotanim4.enabled=false;

		// All four robots are parked at the same position, y 1700, before any is animated.
		robotanim1.transform.localPosition = new Vector3(10f, 1700f, 0f);
		robotanim2.transform.localPosition = new Vector3(10f, 1700f, 0f);
		robotanim3.transform.localPosition = new Vector3(10f, 1700f, 0f);
		robotanim4.transform.localPosition = new Vector3(10f, 1700f, 0f);

		scrollhundred.transform.localPosition = new Vector3(0f, -1f, 0f);
		scrolltens.transform.localPosition = new Vector3(0f, -1f, 0f);
		scrollones.transform.localPosition = new Vector3(0f, -1f, 0f);

		// Snaps the result boxes and displays back to their tween start points so the result
		// animation replays from the same place.
		tenboxtweenpos.transform.localPosition = tenboxtweenpos.from;
		oneboxtweenpos.transform.localPosition = oneboxtweenpos.from;
		tendisplaytweenpos.transform.localPosition = tendisplaytweenpos.from;
		onedisplaytweenpos.transform.localPosition = onedisplaytweenpos.from;

		consolemachine.Play("New State");
		scrap1.SetActive(false);
		scrap2.SetActive(false);
		scrollhundredcollider.enabled=true;
		scrolltenscollider.enabled=true;
		scrollonescollider.enabled=true;

		seperaterobot=true;
		doneseperate=false;

		// Resets this object's own position, which robotbreakdown later tweens to y -0.412 when
		// the question appears.
		transform.localPosition = new Vector3(0f, 0f, 0f);

		// Difficulty 1 uses two robots, 2 uses three, every other level four. The level comes from
		// AdaptiveLearningManager even in normal mode.
		robotneeded=4;
		robotnumber=1;

		tenstotallabel.text="0";
		onestotallabel.text="0";

		if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
		{
			robotneeded=2;
		}
		if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
		{
			robotneeded=3;
		}
		
		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}
		// Started after the state reset because it reads the question and difficulty to lay out
		// the scrolls.
		StartCoroutine(RunAnimationOfInitializingQuestion());
	}

	/// <summary>
	/// Lays out the tutorial question, then shows step 0; tutorialIndex is then 1, the value the
	/// first robot separation checks.
	/// </summary>
	protected override void ProceedToGameTutorial()
	{
		InitializeQuestion();
		tutorialIndex = 0;
		GoToNextTutorialStep();
	}

	/// <summary>
	/// Lays out the first question, then calls StartGame.
	/// </summary>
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
	
	/// <summary>
	/// Moving to the next question only re-runs InitializeQuestion.
	/// </summary>
	protected override void RunNextQuestionAnimation()
	{
		InitializeQuestion();
	}

	#region Dummy data

	/// <summary>
	/// Five offline questions without an answer field; the expected answer is always computed from
	/// the options, and the robot count still follows the adaptive manager's level, not these
	/// difficulty values.
	/// </summary>
	protected override void GenerateDummyQuestions()
	{
		dummyQuestionList = new List<ResponseQuestion_P201>();

		ResponseQuestion_P201 question_1 = new ResponseQuestion_P201(); 
		question_1.id = "1";
		question_1.question = "3";
		question_1.difficulty= "3";
		question_1.question_option_1= "12";
		question_1.question_option_2= "24";
		question_1.question_option_3= "36";
		question_1.question_option_4= "48";
		dummyQuestionList.Add(question_1);
		
		ResponseQuestion_P201 question_2 = new ResponseQuestion_P201(); 
		question_2.id = "2";
		question_2.question = "6";
		question_2.difficulty= "3";
		question_2.question_option_1= "11";
		question_2.question_option_2= "22";
		question_2.question_option_3= "33";
		question_2.question_option_4= "44";
		dummyQuestionList.Add(question_2);
		
		ResponseQuestion_P201 question_3 = new ResponseQuestion_P201(); 
		question_3.id = "3";
		question_3.question = "2";
		question_3.difficulty= "3";
		question_3.question_option_1= "21";
		question_3.question_option_2= "32";
		question_3.question_option_3= "43";
		question_3.question_option_4= "54";
		dummyQuestionList.Add(question_3);
		
		ResponseQuestion_P201 question_4 = new ResponseQuestion_P201(); 
		question_4.id = "4";
		question_4.question = "7";
		question_4.difficulty= "4";
		question_4.question_option_1= "21";
		question_4.question_option_2= "32";
		question_4.question_option_3= "43";
		question_4.question_option_4= "54";
		dummyQuestionList.Add(question_4);
		
		ResponseQuestion_P201 question_5 = new ResponseQuestion_P201(); 
		question_5.id = "5";
		question_5.question = "5";
		question_5.difficulty= "5";
		question_5.question_option_1= "15";
		question_5.question_option_2= "26";
		question_5.question_option_3= "37";
		question_5.question_option_4= "48";
		dummyQuestionList.Add(question_5);
	}

	#endregion
	#region Nested Class

	/// <summary>
	/// JSON envelope whose data member carries this game's question lists.
	/// </summary>
	public class JsonResponse_P201 : JsonResponse
	{
		public ResponseData_P201 data { get; set; }
	}

	/// <summary>
	/// questions is read by index in normal mode; all_questions groups questions by difficulty for
	/// adaptive mode.
	/// </summary>
	public class ResponseData_P201 : ResponseData
	{
		public List<ResponseQuestion_P201> questions { get; set; }
		public List<ResponseQuestion_P201_Question> all_questions { get; set; }
	}

	/// <summary>
	/// One difficulty group; difficulty is a numeric string, since DeserializeObjectFromJson parses
	/// it with int.Parse.
	/// </summary>
	public class ResponseQuestion_P201_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P201> questions { get; set; }
	}

	/// <summary>
	/// Options are numeric strings parsed with int.Parse, options 1 to 4 mapping to robots 1 to 4;
	/// question_option_5 and question_modifier are not read here.
	/// </summary>
	public class ResponseQuestion_P201 : ResponseQuestion
	{
		public string question_option_1;
		public string question_option_2;
		public string question_option_3;
		public string question_option_4;
		public string question_option_5;
		public string question_modifier;
	}
	#endregion



	/// <summary>
	/// Idle hint: while handbool is set, the hand panel is shown after 5 s at difficulty 1 or 10 s
	/// at other levels, and the timer restarts each time it fires. robotbreakdown and the
	/// submission coroutine hide the panel again.
	/// </summary>
	private void Update()
	{   
		if (handbool)
		{
			handtimer += Time.deltaTime;
			if(handtimer >= 5.0f && AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
			{
				handtimer = 0.0f;
				handpanel.enabled=true;
			}else
			if(handtimer >= 10.0f){
				handtimer = 0.0f;
				handpanel.enabled=true;
			}
		}

	}

	/// <summary>
	/// Disables the collider before the coroutine starts, so taps are ignored until robotbreakdown
	/// re-enables it.
	/// </summary>
	public void breakrobot(){
		breakrobotcollider.enabled=false;
		StartCoroutine(robotbreakdown());
	}

	/// <summary>
	/// Each call separates one robot, chosen by robotnumber, then brings in the next one while more
	/// are needed; once robotnumber passes robotneeded, the one-time finishing sequence reveals the
	/// equation. It also stops the idle hint and moves the hand to step 2.
	/// </summary>
	IEnumerator robotbreakdown(){
		handtimer = 0.0f;
		handbool=false;
		handpanel.enabled=false;
		hand.SetBool("step2",true);
		hand.SetBool("step1",false);
		hand.Play("Step2");
		ResponseQuestion_P201 _currentQuestion = GetCurrentQuestion();

		highlight3.SetActive(false);

		// Robot 1 increments robotnumber only after its waits, while robots 2 to 4 increment
		// first; either way the follow-up checks below see k + 1 after robot k.
		if(robotnumber == 1 && seperaterobot)
		{
			breakrobotcollider.enabled=false;
			robotanim1.enabled=true;
			robotanim1.Play("RobotSeparateByMagnet",0,0.0f);
			yield return new WaitForSeconds(0.3f);
			
			// The tens part is derived as the whole option minus the head digits, so "25" with
			// head "5" gives body 20. An empty head, which happens for any one-character option,
			// counts as 0.
			machinebody1.text=(int.Parse(_currentQuestion.question_option_1)-(machinehead1.text == string.Empty ? 0 : int.Parse(machinehead1.text))).ToString();
			machinehead1.enabled=true;

			// Level 4 hides the body and keeps its value in hidden1; level 5 hides the head, whose
			// text int.Parse reads, so at that level an option needs at least two characters.
			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
			{
				hidden1 = int.Parse(machinebody1.text);
				machinebody1.text="?";
			}
			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
			{
				hidden1 = int.Parse(machinehead1.text);
				machinehead1.text="?";
			}

			yield return new WaitForSeconds(0.833f);
			robotanim1.Play("SizeSmallRobot",0,0.0f);
			TweenPosition.Begin(robotanim1.gameObject,0.5f,new Vector3(10f, -642f, 0));	
			TweenAlpha.Begin(robotshadow1, 0.2f, 0.0f);	
			robotnumber++;
			yield return new WaitForSeconds(0.2f);
			// The first robot replaces the totals; later robots append " + value", so bodies 20
			// then 30 read "20 + 30". At levels 4 and 5 the "?" is appended as text too.
			tenstotallabel.text=machinebody1.text;
			onestotallabel.text=machinehead1.text;

			//tutorial
			if(GetCurrentGameStatus() == GameStatus.TUTORIAL && tutorialIndex == 1)
			{
				// With tutorialIndex at 1 this shows tutorial step 1 together with highlight1 and
				// highlight2.
				GoToNextTutorialStep();
			}

		}
		else
		if(robotnumber == 2 && seperaterobot)
		{
			robotnumber++;
			// Compared after the increment, so with robotneeded 2 the second robot is the last one
			// separated.
			if(robotneeded == 2){
				seperaterobot=false;
			}
			breakrobotcollider.enabled=false;
			robotanim2.enabled=true;
			robotanim2.Play("RobotSeparateByMagnet",0,0.0f);
			yield return new WaitForSeconds(0.3f);
			
			machinebody2.text=(int.Parse(_currentQuestion.question_option_2)-(machinehead2.text == string.Empty ? 0 : int.Parse(machinehead2.text))).ToString();
			machinehead2.enabled=true;

			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
			{
				hidden2 = int.Parse(machinebody2.text);
				machinebody2.text="?";
			}
			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
			{
				hidden2 = int.Parse(machinehead2.text);
				machinehead2.text="?";
			}

			yield return new WaitForSeconds(0.833f);
			robotanim2.Play("SizeSmallRobot2",0,0.0f);
			TweenPosition.Begin(robotanim2.gameObject,0.5f,new Vector3(10f, -526f, 0));
			TweenAlpha.Begin(robotshadow2, 0.2f, 0.0f);
			tenstotallabel.text += " + " + machinebody2.text;
			onestotallabel.text += " + " + machinehead2.text;
		}
		else
		if(robotnumber == 3 && seperaterobot)
		{   
			robotnumber++;
			if(robotneeded == 3){
				seperaterobot=false;
			}
			breakrobotcollider.enabled=false;
			robotanim3.enabled=true;
			robotanim3.Play("RobotSeparateByMagnet",0,0.0f);
			yield return new WaitForSeconds(0.3f);
			
			machinebody3.text=(int.Parse(_currentQuestion.question_option_3)-(machinehead3.text == string.Empty ? 0 : int.Parse(machinehead3.text))).ToString();
			machinehead3.enabled=true;
			
			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
			{
				hidden3 = int.Parse(machinebody3.text);
				machinebody3.text="?";
			}
			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
			{
				hidden3 = int.Parse(machinehead3.text);
				machinehead3.text="?";
			}

			yield return new WaitForSeconds(0.833f);
			robotanim3.Play("SizeSmallRobot3",0,0.0f);
			TweenPosition.Begin(robotanim3.gameObject,0.5f,new Vector3(10f, -411f, 0));
			TweenAlpha.Begin(robotshadow3, 0.2f, 0.0f);
			tenstotallabel.text += " + " + machinebody3.text;
			onestotallabel.text += " + " + machinehead3.text;
		}
		else
		if(robotnumber == 4 && seperaterobot)
		{
			robotnumber++;
			if(robotneeded == 4){
				seperaterobot=false;
			}
			breakrobotcollider.enabled=false;
			robotanim4.enabled=true;
			robotanim4.Play("RobotSeparateByMagnet",0,0.0f);
			yield return new WaitForSeconds(0.3f);
			
			machinebody4.text=(int.Parse(_currentQuestion.question_option_4)-(machinehead4.text == string.Empty ? 0 : int.Parse(machinehead4.text))).ToString();
			machinehead4.enabled=true;
			
			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
			{
				hidden4 = int.Parse(machinebody4.text);
				machinebody4.text="?";
			}
			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
			{
				hidden4 = int.Parse(machinehead4.text);
				machinehead4.text="?";
			}

			yield return new WaitForSeconds(0.833f);
			robotanim4.Play("SizeSmallRobot4",0,0.0f);
			TweenPosition.Begin(robotanim4.gameObject,0.5f,new Vector3(10f, -296f, 0));
			TweenAlpha.Begin(robotshadow4, 0.2f, 0.0f);
			tenstotallabel.text += " + " + machinebody4.text;
			onestotallabel.text += " + " + machinehead4.text;
		}

		// robotnumber now names the next robot. It is brought in only while robotnumber does not
		// exceed robotneeded, so robot 2 always comes in because robotneeded is at least 2, and
		// the collider returns after a one-second wait.
		if(robotnumber == 2){
			magnethands.Play("MagnetHandsIn",0,0.0f);
			cranetweenpos.ResetToBeginning();
			cranetweenpos.enabled = true;
			robotanim2.enabled=true;
			robotanim2.Play("BringRoboto2",0,0.0f);
			yield return new WaitForSeconds(1f);
			breakrobotcollider.enabled=true;
		}
		if(robotnumber == 3 && robotneeded>=3){
			magnethands.Play("MagnetHandsIn",0,0.0f);
			cranetweenpos.ResetToBeginning();
			cranetweenpos.enabled = true;
			robotanim3.enabled=true;
			robotanim3.Play("BringRoboto2",0,0.0f);
			yield return new WaitForSeconds(1f);
			breakrobotcollider.enabled=true;
		}
		if(robotnumber == 4 && robotneeded>=4){
			magnethands.Play("MagnetHandsIn",0,0.0f);
			cranetweenpos.ResetToBeginning();
			cranetweenpos.enabled = true;
			robotanim4.enabled=true;
			robotanim4.Play("BringRoboto2",0,0.0f);
			yield return new WaitForSeconds(1f);
			breakrobotcollider.enabled=true;
		}
		// In the tutorial the highlight returns until all needed robots are separated.
		if(GetCurrentGameStatus() == GameStatus.TUTORIAL && !doneseperate)
		{
			highlight3.SetActive(true);
		}

		// Re-enabled even after the last robot; a later tap finds seperaterobot false and
		// doneseperate true, so it only resets the hint hand and highlight.
		breakrobotcollider.enabled=true;

		// Finishing sequence: hides tutorial steps, waits 1 s, starts scrap, waits 3 s, raises the
		// console, restarts the hint timer, fades the question in, waits 3 s more, advances the
		// tutorial and enables submission.
		if(robotnumber > robotneeded && !doneseperate)
		{
			doneseperate = true;
			foreach (GameObject step in tutorialStepObjectList)
			{
				step.SetActive(false);
				highlight1.SetActive(false);
				highlight2.SetActive(false);
			}
			highlight3.SetActive(false);
			yield return new WaitForSeconds(1.0f);

			// scrap is started, not awaited; the following 3 s wait covers its 1 s delay before
			// the labels are filled.
			StartCoroutine(scrap());

			yield return new WaitForSeconds(3.0f);

			consolemachine.enabled=true;
			TweenPosition.Begin(transform.gameObject,0.5f,new Vector3(0f, -0.412f, 0.0f));
			consolemachine.Play("ControlMachine - MoveUp");
			yield return new WaitForSeconds(0.7f);

			//begin hand animation here
			handtimer = 0.0f;
			handbool=true;

			consolemachine.Play("Holo");
			questiontweenalpha.ResetToBeginning();
			questiontweenalpha.from = 0.0f;
			questiontweenalpha.to = 1.0f;
			questiontweenalpha.enabled=true;
			yield return new WaitForSeconds(3.0f);

			// Outside the tutorial GoToNextTutorialStep returns without acting.
			GoToNextTutorialStep();

			scrollhighlight1.PlayForward();
			scrollhighlight1.ResetToBeginning();
			scrollhighlight2.PlayForward();
			scrollhighlight2.ResetToBeginning();
			scrollhighlight3.PlayForward();
			scrollhighlight3.ResetToBeginning();
			scrollhighlight1.gameObject.SetActive(true);
			scrollhighlight2.gameObject.SetActive(true);
			scrollhighlight3.gameObject.SetActive(true);

			// Submission becomes possible only here, after every needed robot has separated.
			submitcollider.enabled=true;
		}

	}

	/// <summary>
	/// Fills the equation labels from the separated robots. The body total sums all four
	/// machinebody values and the head total sums the heads, counting empty ones as 0. At level 4
	/// the body total and at level 5 the head total show "?", and those levels show the full option
	/// sum in q3label instead of "?".
	/// </summary>
	IEnumerator scrap()
	{
		ResponseQuestion_P201 _currentQuestion = GetCurrentQuestion();
			
			int tempint;

			// Sum of the options in use: two at level 1, three at level 2, four at every other
			// level.
			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
			{
				tempint = int.Parse(_currentQuestion.question_option_1) + 
						int.Parse(_currentQuestion.question_option_2);
			}
			else if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
			{
				tempint = int.Parse(_currentQuestion.question_option_1) + 
						int.Parse(_currentQuestion.question_option_2) +
						int.Parse(_currentQuestion.question_option_3);
			}
			else
			{
				tempint = int.Parse(_currentQuestion.question_option_1) + 
						int.Parse(_currentQuestion.question_option_2) +
						int.Parse(_currentQuestion.question_option_3) +
						int.Parse(_currentQuestion.question_option_4);
			}

			particle1.gameObject.SetActive(true);
			particle2.gameObject.SetActive(true);
			GetSoundManager().PlaySoundEffect(machineshake);
			yield return new WaitForSeconds(1f);

			GetSoundManager().PlaySoundEffect(turnintoscrap);
			robotanim1.gameObject.SetActive(false);
			robotanim2.gameObject.SetActive(false);
			robotanim3.gameObject.SetActive(false);
			robotanim4.gameObject.SetActive(false);
			consolemachine.enabled=false;
			scrap1.SetActive(true);
			scrap2.SetActive(true);

			// At level 4 the bodies read "?" and cannot be parsed, so the total is shown as "?".
			// Bodies of unused robots still hold their option text from InitializeQuestion and
			// enter the sum.
			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
			{
				scraplabel1.text="?";
			}
			else
			{
				scraplabel1.text=(int.Parse(machinebody1.text) + 
						int.Parse(machinebody2.text) + 
						int.Parse(machinebody3.text) + 
						int.Parse(machinebody4.text)).ToString();
			}

			// At level 5 the heads read "?", so the head total is likewise not computed.
			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
			{
				scraplabel2.text="?";
			}
			else
			{
				// Empty heads become "0" only for the parse and are restored afterwards so the
				// robot labels stay blank; heads "5", "", "2", "3" total 10.
				bool temp1 = false;
				bool temp2 = false;
				bool temp3 = false;
				bool temp4 = false;
				if
				(
					machinehead1.text == string.Empty
				)
				{
					temp1=true;
					machinehead1.text="0";
				}
				if
				(
					machinehead2.text == string.Empty
				)
				{
					temp2=true;
					machinehead2.text="0";
				}
				if
				(
					machinehead3.text == string.Empty
				)
				{
					temp3=true;
					machinehead3.text="0";
				}
				if
				(
					machinehead4.text == string.Empty
				)
				{
					temp4=true;
					machinehead4.text="0";
				}
				scraplabel2.text=(int.Parse(machinehead1.text) + 
						int.Parse(machinehead2.text) + 
						int.Parse(machinehead3.text) + 
						int.Parse(machinehead4.text)).ToString();
				if(temp1){
					machinehead1.text=string.Empty;
					temp1=false;
				}
				if(temp2){
					machinehead2.text=string.Empty;
					temp2=false;
				}
				if(temp3){
					machinehead3.text=string.Empty;
					temp3=false;
				}
				if(temp4){
					machinehead4.text=string.Empty;
					temp4=false;
				}
			}

			q1label.text=scraplabel1.text;
			q2label.text=scraplabel2.text;
			// Example at level 4 with options 25, 31, 42, 13: bodies 20, 30, 40, 10 are hidden
			// (hidden sum 100), the heads total 11, and the labels read "?", "11", "111"; the
			// expected answer is 100.
			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
			{
				q3label.text= tempint.ToString();
			}
			else if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
			{
				q3label.text= tempint.ToString();
			}
			else
			{
				q3label.text="?";
			}
		
	}

	

	/// <summary>
	/// Lays out the answer scrolls for two or three digits, brings in the first robot and starts
	/// the hint hand at step 1, after a 0.05 s delay.
	/// </summary>
	IEnumerator RunAnimationOfInitializingQuestion() {
		ResponseQuestion_P201 _currentQuestion = GetCurrentQuestion();
		yield return new WaitForSeconds(0.05f);

			int tempint;
			int tempint2;

			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
			{
				tempint = int.Parse(_currentQuestion.question_option_1) + 
						int.Parse(_currentQuestion.question_option_2);
				tempint2 = tempint;
			}
			else if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
			{
				tempint = int.Parse(_currentQuestion.question_option_1) + 
						int.Parse(_currentQuestion.question_option_2) +
						int.Parse(_currentQuestion.question_option_3);
				tempint2 = tempint;
			}
			else
			{
				tempint = int.Parse(_currentQuestion.question_option_1) + 
						int.Parse(_currentQuestion.question_option_2) +
						int.Parse(_currentQuestion.question_option_3) +
						int.Parse(_currentQuestion.question_option_4);
				tempint2 = tempint;
			}

			// At levels 4 and 5 the sum is replaced by the hidden values, but the layout chosen
			// from it is then overridden by the level blocks below.
			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4
			|| AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
			{
				tempint = hidden1+hidden2+hidden3+hidden4;
				tempint2 = tempint;
			}

			consolemachine.enabled=false;
			questiontwscale.transform.localScale = new Vector3(0,0,0);
			scrap1.SetActive(false);
			scrap2.SetActive(false);

			Debug.Log(tempint);
			// Sums below 99 hide the hundreds scroll and shift the other two; 99 and above show
			// three scrolls. For example 66 gives two scrolls and 132 gives three.
			if(tempint<99)
			{
				ScrollHundredHolder.SetActive(false);
				ScrollHundredHolder.transform.localPosition = new Vector3(-206f, -465f, 0f);
				ScrollTensHolder.transform.localPosition = new Vector3(-253f, -465f, 0f);
				ScrollOnesHolder.transform.localPosition = new Vector3(81f, -465f, 0f);
			}
			else
			{
				ScrollHundredHolder.SetActive(true);
				ScrollHundredHolder.transform.localPosition = new Vector3(-284f, -465f, 0f);
				ScrollTensHolder.transform.localPosition = new Vector3(-70f, -465f, 0f);
				ScrollOnesHolder.transform.localPosition = new Vector3(142f, -465f, 0f);
			}

			// Level 4 always shows three scrolls and level 5 two, whatever the sum.
			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4)
			{
				ScrollHundredHolder.SetActive(true);
				ScrollHundredHolder.transform.localPosition = new Vector3(-284f, -465f, 0f);
				ScrollTensHolder.transform.localPosition = new Vector3(-70f, -465f, 0f);
				ScrollOnesHolder.transform.localPosition = new Vector3(142f, -465f, 0f);

			}
			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
			{
				ScrollHundredHolder.SetActive(false);
				ScrollHundredHolder.transform.localPosition = new Vector3(-206f, -465f, 0f);
				ScrollTensHolder.transform.localPosition = new Vector3(-253f, -465f, 0f);
				ScrollOnesHolder.transform.localPosition = new Vector3(81f, -465f, 0f);
			}

			consolemachine.gameObject.SetActive(true);
			consolemachine.enabled=true;

			// Robot 1 comes in with the magnet and crane tweens; after 0.7 s the idle hint starts
			// at hand step 1.
			magnethands.Play("MagnetHandsIn",0,0.0f);
			cranetweenpos.ResetToBeginning();
			cranetweenpos.enabled = true;
			robotanim1.enabled=true;
			robotanim1.Play("BringRoboto2",0,0.0f);
			yield return new WaitForSeconds(0.7f);

		//begin hand animation here
		handtimer = 0.0f;
		handbool=true;
		hand.SetBool("step1",true);
		hand.SetBool("step2",false);
		hand.Play("Step1");

	}

	/// <summary>
	/// Submission outside the tutorial: stops the hint, plays the lever, reads the scrolls,
	/// compares with the expected sum, plays the win or lose sequence, records a JsonAnswer and, in
	/// normal mode, advances or ends the game.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswer() {
		
		//hand stuffs
		handbool=false;
		handtimer = 0.0f;
		handpanel.enabled=false;
		
		bool isAnswerCorrect = false;
		JsonAnswer userAnswer = new JsonAnswer();
		
		GetSoundManager().PlaySoundEffect(leversfx);
		
		TweenAlpha.Begin(questiontwscale.gameObject,1f,0f);
		
		scrollhighlight1.gameObject.SetActive(false);
		scrollhighlight2.gameObject.SetActive(false);
		scrollhighlight3.gameObject.SetActive(false);
		highlight4.SetActive(false);

		levertweenpos.ResetToBeginning();
		levertweenpos.enabled = true;
		levertweensca.ResetToBeginning();
		levertweensca.enabled = true;
	
		questiontweenalpha.ResetToBeginning();
		questiontweenalpha.from = 1.0f;
		questiontweenalpha.to = 0.0f;
		questiontweenalpha.enabled=true;
		
		yield return new WaitForSeconds(0.1f);
		
		// Inputs are switched off after the 0.1 s wait; the submit collider stays off until the
		// next question's finishing sequence enables it.
		scrollhundredcollider.enabled=false;
		scrolltenscollider.enabled=false;
		scrollonescollider.enabled=false;
		submitcollider.enabled=false;
		
		ResponseQuestion_P201 _currentQuestion = GetCurrentQuestion();
		

			string tempstring;

			int tempint;
			int tempint2;

			// Concatenates the hundreds, tens and ones digits and drops a zero hundreds digit, so
			// 0, 4, 5 gives "45"; int.Parse would read "045" as 45 as well, so only the recorded
			// text changes.
			tempstring=scrollhundred.currnumber.ToString()+scrolltens.currnumber.ToString()+scrollones.currnumber.ToString();
			if(scrollhundred.currnumber==0){
				tempstring=scrolltens.currnumber.ToString()+scrollones.currnumber.ToString();
			}

			// Same expected sum as scrap; at levels 4 and 5 it becomes the hidden total, 100 in
			// the scrap example.
			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 1)
			{
				tempint = int.Parse(_currentQuestion.question_option_1) + 
						int.Parse(_currentQuestion.question_option_2);
				tempint2 = tempint;
			}
			else if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 2)
			{
				tempint = int.Parse(_currentQuestion.question_option_1) + 
						int.Parse(_currentQuestion.question_option_2) +
						int.Parse(_currentQuestion.question_option_3);
				tempint2 = tempint;
			}
			else
			{
				tempint = int.Parse(_currentQuestion.question_option_1) + 
						int.Parse(_currentQuestion.question_option_2) +
						int.Parse(_currentQuestion.question_option_3) +
						int.Parse(_currentQuestion.question_option_4);
				tempint2 = tempint;
			}

			if(AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 4
			|| AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel() == 5)
			{
				tempint = hidden1+hidden2+hidden3+hidden4;
			}

			// Moves the scrolls to y 62 using the same 99 threshold as the intro, without its
			// level overrides.
			if(tempint<99)
			{
				ScrollHundredHolder.SetActive(false);
				ScrollHundredHolder.transform.localPosition = new Vector3(-206f, 62f, 0f);
				ScrollTensHolder.transform.localPosition = new Vector3(-175f, 62f, 0f);
				ScrollOnesHolder.transform.localPosition = new Vector3(159f, 62f, 0f);
			}
			else
			{
				ScrollHundredHolder.SetActive(true);
				ScrollHundredHolder.transform.localPosition = new Vector3(-206f, 62f, 0f);
				ScrollTensHolder.transform.localPosition = new Vector3(8f, 62f, 0f);
				ScrollOnesHolder.transform.localPosition = new Vector3(224f, 62f, 0f);
			}

			consolemachine.gameObject.SetActive(true);

			Debug.Log(tempstring);
			Debug.Log(tempint.ToString());

			// Correct only when the dialed number equals the expected sum exactly.
			if(int.Parse(tempstring) == tempint){
				isAnswerCorrect=true;
			}

			
			if ( isAnswerCorrect )
			{
				GetSoundManager().PlaySoundEffect(winningSoundClip);
				IncreaseUserCorrectCount();

				// Score is the correct count times 1000, so a third correct answer sets "3000".
				SetUserScore((GetUserCorrectCount() * 1000).ToString());
				
				robotlabel.color = new Vector4(0.0f,1.0f,0.0f,1.0f);
				robotlabel.text= tempint.ToString();
				consolemachine.enabled=true;
				consolemachine.Play("ControlMachine - Win",0,0.0f);
				yield return new WaitForSeconds(1.1f);


				tenboxtweenpos.ResetToBeginning();
				tenboxtweenpos.enabled = true;
				oneboxtweenpos.ResetToBeginning();
				oneboxtweenpos.enabled = true;
				tendisplaytweenpos.ResetToBeginning();
				tendisplaytweenpos.enabled = true;
				onedisplaytweenpos.ResetToBeginning();
				onedisplaytweenpos.enabled = true;
				yield return new WaitForSeconds(3.3f);
				GetSoundManager().PlaySoundEffect(giantrobotcorrect);
				yield return new WaitForSeconds(1.7f);

				ShowCorrect();

				// Recorded after the animations; the same question id and answer text feed the
				// progress bar update below.
				userAnswer.correct = "1";
				userAnswer.question_id = _currentQuestion.id;
				userAnswer.answer = tempstring;
				
				AddUserAnswerIntoList(userAnswer);
			}
			else
			{
				GetSoundManager().PlaySoundEffect(losingSoundClip);

				robotlabel.color = new Vector4(1.0f,0.0f,0.0f,1.0f);
				robotlabel.text= tempint.ToString();
				consolemachine.enabled=true;
				consolemachine.Play("ControlMachine - Lose",0,0.0f);
				yield return new WaitForSeconds(1.1f);


				tenboxtweenpos.ResetToBeginning();
				tenboxtweenpos.enabled = true;
				oneboxtweenpos.ResetToBeginning();
				oneboxtweenpos.enabled = true;
				tendisplaytweenpos.ResetToBeginning();
				tendisplaytweenpos.enabled = true;
				onedisplaytweenpos.ResetToBeginning();
				onedisplaytweenpos.enabled = true;
				yield return new WaitForSeconds(3.3f);
				GetSoundManager().PlaySoundEffect(giantrobotwrong);

				
				correctansweralpha.ResetToBeginning();
				correctansweralpha.enabled = true;

				yield return new WaitForSeconds(1.7f);

				ShowWrong();

				userAnswer.correct = "0";
				userAnswer.question_id = _currentQuestion.id;
				userAnswer.answer = tempstring;

				AddUserAnswerIntoList(userAnswer);


							//here's the code for displaying the correct answer
			correctq1.text = q1label.text;
			correctq2.text = q2label.text;
			correctq3.text = q3label.text;
			// tempint.ToString() has no spaces, so split[0] is the whole number. Leading zeros
			// fill three digits: 7 gives 0, 0, 7; 45 gives 0, 4, 5; 132 gives 1, 3, 2.
			split = tempint.ToString().Split(' ');

			
			if(tempint < 10)
			{
				correctanswer1.text = "0";
				correctanswer2.text = "0";
				correctanswer3.text = tempint.ToString();
			}
			else if(tempint < 100)
			{
				correctanswer1.text = "0";
				correctanswer2.text = split[0][0].ToString();
				correctanswer3.text = split[0][1].ToString();
			}
			else
			{
				correctanswer1.text = split[0][0].ToString();
				correctanswer2.text = split[0][1].ToString();
				correctanswer3.text = split[0][2].ToString();
			}

			yield return new WaitForSeconds(1.45f);

			// The panel slides in from x 2000 to 0, stays for the tween duration plus 2.25 s,
			// slides out to x -2000 and is deactivated.
			correctAnsDisplay.panel.gameObject.SetActive(true);
			correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000f, 0f);
			correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

			yield return new WaitForSeconds(2f);

			correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000f, 0f);
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

			correctAnsDisplay.panel.gameObject.SetActive(false);
			}
		
		// Normal mode then waits a fixed 1.5 s more; adaptive mode polls each frame until the
		// feedback controller's animation ends.
		yield return new WaitForSeconds(0.5f);

		if(GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds(1.5f);
		}
		else if(GameSetting.IsAdaptiveLearningMode())
		{
			do
			{
				yield return null;
			}
			while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
		}
		
		UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

		// Only normal mode advances from here; in adaptive mode SetUpGame's callbacks route the
		// manager's question events to InitializeQuestion.
		if(GameSetting.IsNormalGameMode())
		{
			yield return StartCoroutine(UpdateUserScore());

			// In accuracy mode a wrong answer resets the streak and ends the game.
			if( !isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY )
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
	/// Tutorial submission with shorter waits and no answer record or progress update. The expected
	/// sum always adds all four options, which the tutorial question's zeroed options keep right at
	/// levels 1 and 2. A correct answer ends the tutorial and a wrong one lays the tutorial
	/// question out again.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
	{
		bool isAnswerCorrect = false;
	
		yield return null;
		
		scrollhighlight1.gameObject.SetActive(false);
		scrollhighlight2.gameObject.SetActive(false);
		scrollhighlight3.gameObject.SetActive(false);
		highlight4.SetActive(false);
		
		foreach (GameObject step in tutorialStepObjectList)
		{
			step.SetActive(false);
		}
		
		ResponseQuestion_P201 _currentQuestion = GetCurrentQuestion();
		
		GetSoundManager().PlaySoundEffect(leversfx);
		
		levertweenpos.ResetToBeginning();
		levertweenpos.enabled = true;
		levertweensca.ResetToBeginning();
		levertweensca.enabled = true;
	
		yield return new WaitForSeconds(0.3f);

		scrollhundredcollider.enabled=false;
		scrolltenscollider.enabled=false;
		scrollonescollider.enabled=false;
		submitcollider.enabled=false;
			string tempstring;

			int tempint;

			// The hundreds digit is always included here; int.Parse ignores the leading zero, so
			// "066" equals 66.
			tempstring=scrollhundred.currnumber.ToString()+scrolltens.currnumber.ToString()+scrollones.currnumber.ToString();
			tempint = int.Parse(_currentQuestion.question_option_1) + 
						int.Parse(_currentQuestion.question_option_2) +
						int.Parse(_currentQuestion.question_option_3) +
						int.Parse(_currentQuestion.question_option_4);
			robotlabel.text= tempint.ToString();

			Debug.Log(tempstring);
			Debug.Log(tempint.ToString());

			if(int.Parse(tempstring) == tempint){
				isAnswerCorrect=true;
			}

			
			if ( isAnswerCorrect )
			{
				GetSoundManager().PlaySoundEffect(winningSoundClip);
				// A correct tutorial answer also raises the correct count and score.
				IncreaseUserCorrectCount();

				SetUserScore((GetUserCorrectCount() * 1000).ToString());
				
				robotlabel.color = new Vector4(0.0f,1.0f,0.0f,1.0f);
				robotlabel.text= tempint.ToString();
				consolemachine.enabled=true;
				consolemachine.Play("ControlMachine - Win",0,0.0f);
				yield return new WaitForSeconds(0.6f);


				tenboxtweenpos.ResetToBeginning();
				tenboxtweenpos.enabled = true;
				oneboxtweenpos.ResetToBeginning();
				oneboxtweenpos.enabled = true;
				tendisplaytweenpos.ResetToBeginning();
				tendisplaytweenpos.enabled = true;
				onedisplaytweenpos.ResetToBeginning();
				onedisplaytweenpos.enabled = true;
				yield return new WaitForSeconds(3.3f);
				GetSoundManager().PlaySoundEffect(giantrobotcorrect);
				yield return new WaitForSeconds(1.7f);

				ShowCorrect();

				yield return new WaitForSeconds(2.5f);
				// Switched off and on so the transition object is re-activated even if it was
				// already active.
				transition.SetActive(false);
				transition.SetActive(true);
				yield return new WaitForSeconds(0.5f);
				NextQuestion();


				// Setting 8 makes GoToNextTutorialStep show step 8 when the list has more than
				// eight entries and otherwise run its finishing branch; it acts only while the
				// status is still TUTORIAL.
				tutorialIndex = 8;
				tutorialsuccess.SetActive(true);
				GoToNextTutorialStep();
			}
			else
			{
				GetSoundManager().PlaySoundEffect(losingSoundClip);

				robotlabel.color = new Vector4(1.0f,0.0f,0.0f,1.0f);
				robotlabel.text= tempint.ToString();
				consolemachine.enabled=true;
				consolemachine.Play("ControlMachine - Lose",0,0.0f);
				yield return new WaitForSeconds(0.6f);


				tenboxtweenpos.ResetToBeginning();
				tenboxtweenpos.enabled = true;
				oneboxtweenpos.ResetToBeginning();
				oneboxtweenpos.enabled = true;
				tendisplaytweenpos.ResetToBeginning();
				tendisplaytweenpos.enabled = true;
				onedisplaytweenpos.ResetToBeginning();
				onedisplaytweenpos.enabled = true;
				yield return new WaitForSeconds(3.3f);
				GetSoundManager().PlaySoundEffect(giantrobotwrong);

				
				correctansweralpha.ResetToBeginning();
				correctansweralpha.enabled = true;

				yield return new WaitForSeconds(1.7f);

				ShowWrong();

				yield return new WaitForSeconds(2.5f);
				transition.SetActive(false);
				transition.SetActive(true);
				yield return new WaitForSeconds(0.5f);

				//retry
				GoToNextTutorialStep();
				// The step advance happens first, then the index returns to 0 and the tutorial
				// question is laid out again; no step shows until GoToNextTutorialStep is called
				// next.
				tutorialIndex = 0;
				playedtutorial = true;
				RunNextQuestionAnimation();
			}
	}
	
	/// <summary>
	/// Yields a single frame and has no other effect.
	/// </summary>
	IEnumerator RunAnimationOfShowingNextQuestion()
	{
		yield return null;
	}
	
	/// <summary>
	/// Acts only during the tutorial. It hides every step and highlight1 and highlight2, though
	/// those two are hidden inside the loop and so stay as they are when the list is empty. It then
	/// shows the step at tutorialIndex, or past the end shows tutorialsuccess, starts the game and
	/// lays out a question, and finally increments the index.
	/// </summary>
	public void GoToNextTutorialStep(){
		if(GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			foreach(GameObject step in tutorialStepObjectList){
				step.SetActive(false);
				highlight1.SetActive(false);
				highlight2.SetActive(false);
			}
			if (tutorialIndex < tutorialStepObjectList.Count)
			{
				tutorialStepObjectList[tutorialIndex].SetActive(true);
				scrollhighlight1.gameObject.SetActive(false);
				scrollhighlight2.gameObject.SetActive(false);
				scrollhighlight3.gameObject.SetActive(false);
			}
			else
			{
				Debug.Log(tutorialIndex.ToString()+"gg");
				tutorialsuccess.SetActive(true);
				StartGame();
				InitializeQuestion();
			}
			// Trace: ProceedToGameTutorial sets 0, so step 0 shows and the index becomes 1; the
			// first separation then shows step 1 with these highlights, index 2; the finishing
			// sequence shows step 2, index 3.
			if (tutorialIndex == 1)
			{
				highlight1.SetActive(true);
				highlight2.SetActive(true);
			}
			tutorialIndex++;
		}
	}
}
