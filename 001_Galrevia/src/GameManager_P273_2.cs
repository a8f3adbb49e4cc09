/*
 * Runs one question type of a math game in which the player builds the value of a
 * whole-number-times-fraction problem by pressing a counter beside each of five fraction
 * parameters, under a countdown. Question data comes from the base class's JSON pipeline
 * (DeserializeObjectFromJson), from a dummy list, or, during the tutorial, from a fixed question
 * built by GetCurrentQuestion. InitializeQuestion lays out the labels, resets counters, colliders,
 * tweens and the timer, then clears the submit flag so Update starts counting down. Submitting, by
 * the player or by Update when time runs out, starts a coroutine that sums fraction × count for
 * each row, compares the sum with the parsed answer and plays a win or an explosion sequence
 * before moving on. The tutorial path uses tutorialIndex and GoToNextTutorialStep to show step
 * objects in order, and starts the real game once the steps are exhausted.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GameManager_P273_2 : GameManager_ZapZapMath
{
	/// <summary>
	/// Typed envelope for the server reply, so that Newtonsoft can fill question-specific fields
	/// through the data property.
	/// </summary>
	public class JsonResponse_P273 : JsonResponse
    {
        public ResponseData_P273 data { get; set; }
    }

    public class ResponseData_P273 : ResponseData
    {
        public List<ResponseQuestion_P273> questions { get; set; }
    }

	/// <summary>
	/// The five question_param values are the fractions shown beside the five counters; "a/b"
	/// strings are drawn as a stacked fraction, and anything shorter than three characters is shown
	/// as plain text.
	/// </summary>
	public class ResponseQuestion_P273 : ResponseQuestion
    {
        public string question_param_1 { get; set; }
        public string question_param_2 { get; set; }
        public string question_param_3 { get; set; }
        public string question_param_4 { get; set; }
        public string question_param_5 { get; set; }
    }

	/// <summary>
	/// Filled only by DeserializeObjectFromJson; GetCurrentQuestion and GetQuestionResponseData
	/// read from it when dummy data is not in use.
	/// </summary>
	private JsonResponse_P273 questionData;
	/// <summary>
	/// Built by GenerateDummyQuestions and indexed by the base class's current question index when
	/// useDummyData is set.
	/// </summary>
	private List<ResponseQuestion_P273> dummyQuestionList;
	/// <summary>
	/// Index of the next tutorial step to show; GoToNextTutorialStep shows this entry and then
	/// increments it, so after a call it points one past the visible step.
	/// </summary>
	private int tutorialIndex;

	/// <summary>
	/// Tutorial step objects in display order; the submit coroutine for the tutorial hides entries
	/// 0 and 1 directly, so the list needs at least two entries.
	/// </summary>
	public List<GameObject> tutorialStepObjectList = new List<GameObject>();

	public AudioClip powerup;
	public AudioClip powerdown;
	public AudioClip glassbreak;
	public AudioClip buttondownsound;
	public AudioClip coreexplode;
	public AudioClip corestabalize;

	public List<GameObject> explosions = new List<GameObject>();
	/// <summary>
	/// Glow tweens shown around the core in the last five seconds and after a submission; OnStart
	/// caches the sprites of the first four, so at least four entries are required.
	/// </summary>
	public List<TweenAlpha> explodeglow = new List<TweenAlpha>();

	public GameObject q0divideline;
	public UILabel q0toplabel;
	public UILabel q0botlabel;
	public UILabel q0basiclabel;
	public UILabel q0X;

	public UILabel q1toplabel;
	public UILabel q1botlabel;
	public UILabel q1basiclabel;
	public UILabel q1countlabel;

	public UILabel q2toplabel;
	public UILabel q2botlabel;
	public UILabel q2basiclabel;
	public UILabel q2countlabel;

	public UILabel q3toplabel;
	public UILabel q3botlabel;
	public UILabel q3basiclabel;
	public UILabel q3countlabel;

	public UILabel q4toplabel;
	public UILabel q4botlabel;
	public UILabel q4basiclabel;
	public UILabel q4countlabel;

	public UILabel q5toplabel;
	public UILabel q5botlabel;
	public UILabel q5basiclabel;
	public UILabel q5countlabel;

	public GameObject q1line;
	public GameObject q2line;
	public GameObject q3line;
	public GameObject q4line;
	public GameObject q5line;

	public UILabel timerlabel;

	public Animator subline1;
	public Animator subline2;
	public Animator subline3;
	public Animator subline4;
	public Animator subline5;
	public Animator coreline;
	public Animator coreline2;
	public Animator robotanim;
	public Animator hazmatanim;

	public UI2DSprite indicator1;
	public UI2DSprite indicator2;
	public UI2DSprite indicator3;
	public UI2DSprite indicator4;
	public UI2DSprite indicator5;
	public TweenAlpha glowgreen;
	public TweenAlpha glowred;
	public TweenColor indicatortw1;
	public TweenColor indicatortw2;
	public TweenColor indicatortw3;
	public TweenColor indicatortw4;
	public TweenColor indicatortw5;
	public TweenScale glowscale;
	public TweenScale explodescale;
	public UI2DSprite coretop;
	public UI2DSprite corebot;

	public GameObject explosionparticles;

	public GameObject core;
	public GameObject explodemark;

	/// <summary>
	/// Cached in OnStart from explodeglow[0..3]; their colour is set per outcome while the alpha
	/// channel is left at 0 for the tweens to animate.
	/// </summary>
	private UI2DSprite eglow1;
	private UI2DSprite eglow2;
	private UI2DSprite eglow3;
	private UI2DSprite eglow4;

	/// <summary>
	/// Per-row contributions (fraction × count), reset to 0 in InitializeQuestion and filled only
	/// for parameters of three or more characters during submission.
	/// </summary>
	private float q1total;
	private float q2total;
	private float q3total;
	private float q4total;
	private float q5total;

	public GameObject highlight1;
	public GameObject highlight2;
	public GameObject highlight3;
	public GameObject highlight4;
	public GameObject highlight5;

	public BoxCollider2D submitcollider;
	public BoxCollider2D resetcollider;
	public BoxCollider2D count1plus;
	public BoxCollider2D count2plus;
	public BoxCollider2D count3plus;
	public BoxCollider2D count4plus;
	public BoxCollider2D count5plus;

	/// <summary>
	/// Ensure each glow-speed change in Update runs once per question; InitializeQuestion clears
	/// them.
	/// </summary>
	private bool glowchange1;
	private bool glowchange2;

	public GameObject transition;

	public GameObject tutorialsuccess;

	/// <summary>
	/// Keeps the whole typed reply so that the questions list stays reachable through
	/// questionData.data.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
    {
        this.questionData = JsonConvert.DeserializeObject<JsonResponse_P273>(jsonString);
    }

    protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData()
    {
        return this.questionData.data;
    }

	/// <summary>
	/// Picks the question by game state: a fixed tutorial question, otherwise the entry at the base
	/// class's current index from server data or the dummy list. The tutorial object is created
	/// anew on every call.
	/// </summary>
	protected ResponseQuestion_P273 GetCurrentQuestion()
    {
		if(this.GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			// The answer holds the value and the solution counts: "3/4 - 0,0,3,0,0" means three
			// presses on the third row (1/4 × 3 = 0.75). The wrong-answer branch reads the five
			// counts from it.
			return new ResponseQuestion_P273
			{
				question = "3 x 1/4",
				question_param_1 = "1/2",
				question_param_2 = "1/3",
				question_param_3 = "1/4",
				question_param_4 = "1/5",
				question_param_5 = "1/6",
				answer = "3/4 - 0,0,3,0,0",
				difficulty = "1",
			};
		}

		if (!useDummyData)
		{
			return this.questionData.data.questions[this.GetCurrentQuestionIndex()];
		}
		else
		{
			return this.dummyQuestionList[this.GetCurrentQuestionIndex()];
		}
    }

	protected override void OnStart()
	{
		// Keeps Update's countdown stopped until InitializeQuestion clears the flag for the first
		// question.
		submit = true;

		// Caching these sprites here means InitializeQuestion and the submit coroutines can
		// recolour the glows without further component lookups.
		eglow1 = explodeglow[0].GetComponent<UI2DSprite>();
		eglow2 = explodeglow[1].GetComponent<UI2DSprite>();
		eglow3 = explodeglow[2].GetComponent<UI2DSprite>();
		eglow4 = explodeglow[3].GetComponent<UI2DSprite>();

		this.GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);
	}

	protected override void SetUpGame()
	{

	}

	protected override void OnJsonDataDeserialized()
	{

	}

	protected override void OnGameStarted()
	{

	}

	protected override void OnGameEnded()
	{

	}

	private Vector3 submittextup;
	private Vector3 submittextdown = default(Vector3);

	private Vector3 resettextup;
	private Vector3 resettextdown = default(Vector3);

	/// <summary>
	/// Resets every piece of per-question state (totals, counters, colours, animators, colliders,
	/// glows, timer) and then lays out the question and the five parameter rows from
	/// GetCurrentQuestion. It runs for every new question, including a tutorial retry.
	/// </summary>
	protected override void InitializeQuestion()
    {
        // Re-enables input that the submit coroutines disable at the start of their animation.
        submitcollider.enabled = true;

		q1total = 0;
		q2total = 0;
		q3total = 0;
		q4total = 0;
		q5total = 0;

		// Restores the counter text colour, undoing the red the wrong-answer branch applies when
		// it shows the expected counts.
		q1countlabel.color = new Vector4(0.59f,0.32f,0.098f,1);
		q2countlabel.color = new Vector4(0.59f,0.32f,0.098f,1);
		q3countlabel.color = new Vector4(0.59f,0.32f,0.098f,1);
		q4countlabel.color = new Vector4(0.59f,0.32f,0.098f,1);
		q5countlabel.color = new Vector4(0.59f,0.32f,0.098f,1);



		// The glow sprites start red but fully transparent; the tweens reconfigured below raise
		// the alpha once the glows are activated.
		eglow1.color = new Vector4(1,0,0,0);
		eglow2.color = new Vector4(1,0,0,0);
		eglow3.color = new Vector4(1,0,0,0);
		eglow4.color = new Vector4(1,0,0,0);

		// Returning every line and character animator to its idle state clears the previous
		// question's submit animation.
		subline1.Play("New State");
		subline2.Play("New State");
		subline3.Play("New State");
		subline4.Play("New State");
		subline5.Play("New State");
		coreline.Play("New State");
		coreline2.Play("New State");
		hazmatanim.Play("Roboto");
		robotanim.Play("Roboto");
		core.SetActive(true);
		explodemark.SetActive(false);

		resetcollider.enabled = true;
		count1plus.enabled = true;
		count2plus.enabled = true;
		count3plus.enabled = true;
		count4plus.enabled = true;
		count5plus.enabled = true;

		glowgreen.enabled = false;
		glowred.enabled = false;

		glowgreen.GetComponent<UI2DSprite>().alpha = 0;
		glowred.GetComponent<UI2DSprite>().alpha = 0;

		indicator1.color = new Vector4(0.035f,0.365f,0.631f,1);
		indicator2.color = new Vector4(0.035f,0.365f,0.631f,1);
		indicator3.color = new Vector4(0.035f,0.365f,0.631f,1);
		indicator4.color = new Vector4(0.035f,0.365f,0.631f,1);
		indicator5.color = new Vector4(0.035f,0.365f,0.631f,1);

		// Each glow tween is set to fade from 0 to 0.678 once and rewound, so it replays when
		// Update or a submit branch reactivates its object.
		foreach(TweenAlpha ex in explodeglow)
		{
			ex.gameObject.SetActive(false);
			ex.from = 0;
			ex.to = 0.678f;
			ex.style = UITweener.Style.Once;
			ex.ResetToBeginning();
		}

        ResponseQuestion_P273 _currentQuestion = GetCurrentQuestion();
		// Five or more characters is treated as "n x a/b"; exactly three as a bare "a/b". Any
		// other length leaves the question labels as they were.
		if(_currentQuestion.question.Length >= 5)
		{
			// "n x a/b", spaced or not ("3x2/3"), splits into ["n","a","b"] once the empty entries
			// the spaces leave are dropped. Only the first character of each part is shown.
			split = _currentQuestion.question.Split (new char[] {'/','x',' '}, System.StringSplitOptions.RemoveEmptyEntries);
			q0X.gameObject.SetActive(true);
			q0basiclabel.text = split[0][0].ToString();
			q0toplabel.text = split[1][0].ToString();
			q0botlabel.text = split[2][0].ToString();
		}
		else if(_currentQuestion.question.Length == 3)
		{
			// For "1/4" the split gives ["1","4"]; the multiplier label is cleared and the
			// dividing line is moved to x = 0.
			split = _currentQuestion.question.Split ('/','x',' ');
			Debug.Log(split.Length);
			q0divideline.transform.localPosition = new Vector3(0,q0divideline.transform.localPosition.y,0);
			q0basiclabel.text = string.Empty;
			q0X.gameObject.SetActive(false);
			q0toplabel.text = split[0][0].ToString();
			q0botlabel.text = split[1][0].ToString();
		}

		q0divideline.SetActive(true);
		q0X.gameObject.SetActive(true);

		// "1/2" splits into ["1","2"], and only the first character of each part is drawn, so a
		// part of two or more digits shows only its first digit; shorter values such as "2" go
		// into the single plain label.
		if(_currentQuestion.question_param_1.Length >= 3)
		{
			q1basiclabel.gameObject.SetActive(false);
			q1line.gameObject.SetActive(true);
			q1toplabel.gameObject.SetActive(true);
			q1botlabel.gameObject.SetActive(true);
			split = _currentQuestion.question_param_1.Split ('/','x');
			q1toplabel.text = split[0][0].ToString();
			q1botlabel.text = split[1][0].ToString();
		}
		else
		{
			q1basiclabel.gameObject.SetActive(true);
			q1toplabel.gameObject.SetActive(false);
			q1botlabel.gameObject.SetActive(false);
			q1line.gameObject.SetActive(false);
			q1basiclabel.text = _currentQuestion.question_param_1;
		}

		if(_currentQuestion.question_param_2.Length >= 3)
		{
			q2basiclabel.gameObject.SetActive(false);
			q2toplabel.gameObject.SetActive(true);
			q2botlabel.gameObject.SetActive(true);
			q2line.gameObject.SetActive(true);
			split = _currentQuestion.question_param_2.Split ('/','x');
			q2toplabel.text = split[0][0].ToString();
			q2botlabel.text = split[1][0].ToString();
		}
		else
		{
			q2basiclabel.gameObject.SetActive(true);
			q2toplabel.gameObject.SetActive(false);
			q2botlabel.gameObject.SetActive(false);
			q2line.gameObject.SetActive(false);
			q2basiclabel.text = _currentQuestion.question_param_2;
		}

		if(_currentQuestion.question_param_3.Length >= 3)
		{
			q3basiclabel.gameObject.SetActive(false);
			q3toplabel.gameObject.SetActive(true);
			q3botlabel.gameObject.SetActive(true);
			q3line.gameObject.SetActive(true);
			split = _currentQuestion.question_param_3.Split ('/','x');
			q3toplabel.text = split[0][0].ToString();
			q3botlabel.text = split[1][0].ToString();
		}
		else
		{
			q3basiclabel.gameObject.SetActive(true);
			q3toplabel.gameObject.SetActive(false);
			q3botlabel.gameObject.SetActive(false);
			q3line.gameObject.SetActive(false);
			q3basiclabel.text = _currentQuestion.question_param_3;
		}

		if(_currentQuestion.question_param_4.Length >= 3)
		{
			q4basiclabel.gameObject.SetActive(false);
			q4toplabel.gameObject.SetActive(true);
			q4botlabel.gameObject.SetActive(true);
			q4line.gameObject.SetActive(true);
			split = _currentQuestion.question_param_4.Split ('/','x');
			q4toplabel.text = split[0][0].ToString();
			q4botlabel.text = split[1][0].ToString();
		}
		else
		{
			q4basiclabel.gameObject.SetActive(true);
			q4toplabel.gameObject.SetActive(false);
			q4botlabel.gameObject.SetActive(false);
			q4line.gameObject.SetActive(false);
			q4basiclabel.text = _currentQuestion.question_param_4;
		}

		if(_currentQuestion.question_param_5.Length >= 3)
		{
			q5basiclabel.gameObject.SetActive(false);
			q5toplabel.gameObject.SetActive(true);
			q5botlabel.gameObject.SetActive(true);
			q5line.gameObject.SetActive(true);
			split = _currentQuestion.question_param_5.Split ('/','x');
			q5toplabel.text = split[0][0].ToString();
			q5botlabel.text = split[1][0].ToString();
		}
		else
		{
			q5basiclabel.gameObject.SetActive(true);
			q5toplabel.gameObject.SetActive(false);
			q5botlabel.gameObject.SetActive(false);
			q5line.gameObject.SetActive(false);
			q5basiclabel.text = _currentQuestion.question_param_5;
		}

		// Counters are stored only as label text; increasecount and the submit coroutines parse
		// these strings, so they must stay integer text.
		q1countlabel.text = "0";
		q2countlabel.text = "0";
		q3countlabel.text = "0";
		q4countlabel.text = "0";
		q5countlabel.text = "0";

		// Clearing submit here restarts the countdown in Update for this question.
		submit = false;

		// Fifteen seconds by default; difficulties "4" and "5" get twenty-five.
		timer = 15;
		glowchange1 = false;
		glowchange2 = false;
		// At difficulty "4" the question fraction is shifted to x = -1 and the multiplier sign
		// hidden.
		if(this.GetPlayerCurrentDifficulty() == "4")
		{
			q0toplabel.transform.localPosition = new Vector3(-1,q0toplabel.transform.localPosition.y,0);
			q0botlabel.transform.localPosition = new Vector3(-1,q0botlabel.transform.localPosition.y,0);
			q0X.gameObject.SetActive(false);
			timer = 25;
		}

		if(this.GetPlayerCurrentDifficulty() == "5")
		{
			timer = 25;
		}

		// During the tutorial all five rows are highlighted; both submit coroutines hide them
		// again.
		if(this.GetCurrentGameStatus() == GameStatus.TUTORIAL)
		{
			highlight1.SetActive(true);
			highlight2.SetActive(true);
			highlight3.SetActive(true);
			highlight4.SetActive(true);
			highlight5.SetActive(true);
		}

        StartCoroutine(this.RunAnimationOfInitializingQuestion());
    }

	/// <summary>
	/// Sets up the tutorial question first, then shows step 0; GoToNextTutorialStep leaves
	/// tutorialIndex at 1.
	/// </summary>
	protected override void ProceedToGameTutorial()
    {
        InitializeQuestion();
		tutorialIndex = 0;
        GoToNextTutorialStep();
    }

    /// <summary>
    /// Lays out the first question before StartGame.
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
		StartCoroutine(this.RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
		StartCoroutine(this.RunAnimationOfSubmittingAnswerDuringTutorial());
    }

    /// <summary>
    /// Moving to a question only re-runs the full reset and layout.
    /// </summary>
    protected override void RunNextQuestionAnimation()
    {
		InitializeQuestion();
    }

	/// <summary>
	/// Local sample questions for the dummy-data path. Answers take three shapes that the submit
	/// parser handles: "2" → 2, "3/2" → 1.5, "10/6" → two-digit numerator path, 10/6 ≈ 1.667.
	/// </summary>
	protected override void GenerateDummyQuestions() 
    {
		this.dummyQuestionList = new List<ResponseQuestion_P273>();
		ResponseQuestion_P273 dummyQ1 = new ResponseQuestion_P273();
        dummyQ1.id = "1";
        dummyQ1.question = "3x2/3";
		dummyQ1.question_param_1 = "1/2";
		dummyQ1.question_param_2 = "1/3";
		dummyQ1.question_param_3 = "1/4";
		dummyQ1.question_param_4 = "1/5";
		dummyQ1.question_param_5 = "1/6";
        dummyQ1.answer = "2";
        dummyQ1.difficulty = "2";

		ResponseQuestion_P273 dummyQ2 = new ResponseQuestion_P273();
        dummyQ2.id = "2";
        dummyQ2.question = "2x5/6";
		dummyQ2.question_param_1 = "1/2";
		dummyQ2.question_param_2 = "1/3";
		dummyQ2.question_param_3 = "1/4";
		dummyQ2.question_param_4 = "1/5";
		dummyQ2.question_param_5 = "1/6";
        dummyQ2.answer = "10/6";
        dummyQ2.difficulty = "2";

		ResponseQuestion_P273 dummyQ3 = new ResponseQuestion_P273();
        dummyQ3.id = "3";
        dummyQ3.question = "3x1/2";
		dummyQ3.question_param_1 = "1/2";
		dummyQ3.question_param_2 = "1/3";
		dummyQ3.question_param_3 = "1/4";
		dummyQ3.question_param_4 = "1/5";
		dummyQ3.question_param_5 = "1/6";
        dummyQ3.answer = "3/2";
        dummyQ3.difficulty = "2";

		ResponseQuestion_P273 dummyQ4 = new ResponseQuestion_P273();
        dummyQ4.id = "4";
        dummyQ4.question = "3x2/5";
		dummyQ4.question_param_1 = "1/2";
		dummyQ4.question_param_2 = "1/3";
		dummyQ4.question_param_3 = "1/4";
		dummyQ4.question_param_4 = "1/5";
		dummyQ4.question_param_5 = "1/6";
        dummyQ4.answer = "6/5";
        dummyQ4.difficulty = "2";

		ResponseQuestion_P273 dummyQ5 = new ResponseQuestion_P273();
        dummyQ5.id = "5";
        dummyQ5.question = "3x3/4";
		dummyQ5.question_param_1 = "1/2";
		dummyQ5.question_param_2 = "1/3";
		dummyQ5.question_param_3 = "1/4";
		dummyQ5.question_param_4 = "1/5";
		dummyQ5.question_param_5 = "1/6";
        dummyQ5.answer = "9/4";
        dummyQ5.difficulty = "2";

		dummyQuestionList.Add(dummyQ1);
		dummyQuestionList.Add(dummyQ2);
		dummyQuestionList.Add(dummyQ3);
		dummyQuestionList.Add(dummyQ4);
		dummyQuestionList.Add(dummyQ5);
    }

	/// <summary>
	/// Seconds left for the current question; Update counts it down in scaled time, so speedup
	/// makes it run out faster.
	/// </summary>
	public float timer;
	/// <summary>
	/// Shared scratch array for every string split in this class; each use overwrites the previous
	/// result.
	/// </summary>
	public string[] split;

	/// <summary>
	/// Drives the countdown, the timer label, the timeout submission and the glow pulse speed while
	/// the current question is unanswered.
	/// </summary>
	private void Update()
	{
		// Any click dismisses the tutorial-success banner that GoToNextTutorialStep shows.
		if(Input.GetMouseButtonDown(0))
		{
			tutorialsuccess.SetActive(false);
		}

		// The submit flag is what stops this block: it is set in OnStart and on timeout, and
		// cleared by InitializeQuestion.
		if(!submit)
		{
			// The label shows the rounded-up remaining time, so with 14.2 s left it reads "15" and
			// it reads "1" all through the final second.
			timer -= Time.deltaTime;
			timerlabel.text = Mathf.CeilToInt(timer).ToString();

			if(timer <= 1 && timer > 0)
			{
				timerlabel.text = "1";
			}

			// On timeout the current counters are submitted; submit is set first so this frame's
			// submission is the only one triggered here, and time scale returns to 1 in case
			// speedup raised it.
			if(timer <= 0)
			{
				submit = true;
				SubmitAnswer();
				Time.timeScale = 1;
				timerlabel.text = "0";
			}

			// The glow scale pulse runs slower at the start and faster as time runs out: 1 s above
			// ten seconds, 0.75 s from ten down to five, 0.5 s below five.
			if(timer >= 10)
			{
				glowscale.duration = 1f;
			}

			if(timer >= 5 && timer <= 10 && !glowchange1)
			{
				glowscale.duration = 0.75f;
				glowchange1 = true;
			}

			// At five seconds the core glows are switched on; their tweens, rewound in
			// InitializeQuestion, then fade in once.
			if(timer >= 0 && timer <= 5 && !glowchange2)
			{
				foreach(TweenAlpha ex in explodeglow)
				{
					ex.gameObject.SetActive(true);
				}
				glowscale.duration = 0.5f;
				glowchange2 = true;
			}
		}
	}

	/// <summary>
	/// True while no question is being timed; gates Update's countdown and speedup.
	/// </summary>
	private bool submit;
	private bool input;

	/// <summary>
	/// Raises global time scale to 5 while a question is timed, so the countdown and tweens run
	/// five times faster until Update resets it at timeout.
	/// </summary>
	public void speedup()
	{
		if(!submit)
		{
			Time.timeScale = 5;
		}
	}

	public void submitpressed(GameObject theobject)
	{
		theobject.transform.localPosition = submittextdown;
	}

	public void resetpressed(GameObject theobject)
	{
		theobject.transform.localPosition = resettextdown;
	}

	/// <summary>
	/// Increments the counter by parsing its label text, so the label must hold an integer, and
	/// replays the press highlight tween from its start.
	/// </summary>
	public void increasecount(UILabel count,TweenAlpha clicktweenalpha)
	{
		this.GetSoundManager().PlaySoundEffect(buttondownsound);
		count.text = (int.Parse(count.text) + 1).ToString();

		clicktweenalpha.ResetToBeginning();
		clicktweenalpha.enabled = true;
	}

	/// <summary>
	/// Only the five counter labels change; totals are recomputed from these labels at submission,
	/// so nothing else needs to be cleared.
	/// </summary>
	public void resetcount()
	{
		this.GetSoundManager().PlaySoundEffect(buttondownsound);
		q1countlabel.text = "0";
		q2countlabel.text = "0";
		q3countlabel.text = "0";
		q4countlabel.text = "0";
		q5countlabel.text = "0";
	}

	/// <summary>
	/// Turns a glow tween into a continuous pulse between 0.678 (the end value of the fade-in set
	/// in InitializeQuestion) and full opacity.
	/// </summary>
	public void pingpongglow(TweenAlpha glow)
	{
		glow.from = 0.678f;
		glow.to = 1;
		glow.style = UITweener.Style.PingPong;
		glow.enabled = true;
	}

    private IEnumerator RunAnimationOfInitializingQuestion()
    {
        yield return null;
    }

	/// <summary>
	/// Scores a question during normal play. Input is locked first, the lines of each used row and
	/// then the core lines animate, then each row's fraction × count is summed and compared with
	/// the answer. The outcome is recorded through the base class before NextQuestion is called.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswer()
    {
		bool isAnswerCorrect = false;
		JsonAnswer userAnswer = new JsonAnswer();

		highlight1.SetActive(false);
		highlight2.SetActive(false);
		highlight3.SetActive(false);
		highlight4.SetActive(false);
		highlight5.SetActive(false);

		submitcollider.enabled = false;

		// Waiting one frame before reading the question and locking the remaining colliders.
		yield return null;
        ResponseQuestion_P273 _currentQuestion = this.GetCurrentQuestion();

		resetcollider.enabled = false;
		count1plus.enabled = false;
		count2plus.enabled = false;
		count3plus.enabled = false;
		count4plus.enabled = false;
		count5plus.enabled = false;

		// Only rows with at least one press play their line animation.
		if(int.Parse(q1countlabel.text) >= 1)
		{
			subline1.Play("Subline1");
		}
		if(int.Parse(q2countlabel.text) >= 1)
		{
			subline2.Play("Subline2");
		}
		if(int.Parse(q3countlabel.text) >= 1)
		{
			subline3.Play("Subline3");
		}
		if(int.Parse(q4countlabel.text) >= 1)
		{
			subline4.Play("Subline4");
		}
		if(int.Parse(q5countlabel.text) >= 1)
		{
			subline5.Play("Subline5");
		}

		yield return new WaitForSeconds(0.75f);

		// The core lines run only if any counter is non-zero.
		if(int.Parse(q1countlabel.text) >= 1 || int.Parse(q2countlabel.text) >= 1 || int.Parse(q3countlabel.text) >= 1 || int.Parse(q4countlabel.text) >= 1 || int.Parse(q5countlabel.text) >= 1)
		{
		coreline.Play("Coreline");
		}

		yield return new WaitForSeconds(0.5f);

		if(int.Parse(q1countlabel.text) >= 1 || int.Parse(q2countlabel.text) >= 1 || int.Parse(q3countlabel.text) >= 1 || int.Parse(q4countlabel.text) >= 1 || int.Parse(q5countlabel.text) >= 1)
		{
		coreline2.Play("Coreline");
		}

		yield return new WaitForSeconds(0.5f);

		// Example: param "1/4" with counter "3" gives 1/4 × 3 = 0.75. Parameters shorter than
		// three characters leave their total at the 0 set by InitializeQuestion.
		if(_currentQuestion.question_param_1.Length >= 3)
		{
			split = _currentQuestion.question_param_1.Split ('/','x',' ');
			q1total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString()) * float.Parse(q1countlabel.text);
		}
		if(_currentQuestion.question_param_2.Length >= 3)
		{
			split = _currentQuestion.question_param_2.Split ('/','x',' ');
			q2total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString()) * float.Parse(q2countlabel.text);
		}
		if(_currentQuestion.question_param_3.Length >= 3)
		{
			split = _currentQuestion.question_param_3.Split ('/','x',' ');
			q3total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString()) * float.Parse(q3countlabel.text);
		}
		if(_currentQuestion.question_param_4.Length >= 3)
		{
			split = _currentQuestion.question_param_4.Split ('/','x',' ');
			q4total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString()) * float.Parse(q4countlabel.text);
		}
		if(_currentQuestion.question_param_5.Length >= 3)
		{
			split = _currentQuestion.question_param_5.Split ('/','x',' ');
			q5total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString()) * float.Parse(q5countlabel.text);
		}


		float tempanswer = 0;

		// The answer is split on '/', 'x' and space. For "3/4 - 0,0,3,0,0" the parts are
		// ["3","4","-","0,0,3,0,0"], so the first branch gives 3/4 = 0.75.
		split = _currentQuestion.answer.Split ('/','x',' ');
		if(split.Length > 1 && split[0].Length == 1 && split[1].Length == 1)
		{
			split = _currentQuestion.answer.Split ('/','x',' ');
			tempanswer = float.Parse(split[0][0].ToString()) / float.Parse(split[1][0].ToString());
		}
		else if(split.Length > 1 && split[0].Length == 2 && split[1].Length == 1)
		{
			split = _currentQuestion.answer.Split ('/','x',' ');
			string combine = split[0][0].ToString() + split[0][1].ToString();
			tempanswer = float.Parse(combine) / float.Parse(split[1][0].ToString());
		}
		else
		{
			// A single value such as "2" yields only one part and falls here; only its first
			// character is parsed.
			tempanswer = float.Parse(split[0][0].ToString());
		}

		Debug.Log((q1total+q2total+q3total+q4total+q5total).ToString());
		Debug.Log(tempanswer.ToString());
		// The sum and the answer are compared through their string forms, so they match only when
		// both floats format identically, as 0.75 and 0.75 do.
		if((q1total+q2total+q3total+q4total+q5total).ToString() == tempanswer.ToString())
		{
			isAnswerCorrect = true;
		}
		else
		{
			isAnswerCorrect = false;
		}

		if (isAnswerCorrect)
		{
			// Only the scored path counts a correct answer; the tutorial coroutine skips this and
			// the answer record.
			this.IncreaseUserCorrectCount();
			hazmatanim.Play("RobotoWin");
			robotanim.Play("RobotoWin");
			this.GetSoundManager().PlaySoundEffect(this.winningSoundClip);
			indicatortw1.to = new Vector4(0f,0.92f,0f,1f);
			indicatortw2.to = new Vector4(0f,0.92f,0f,1f);
			indicatortw3.to = new Vector4(0f,0.92f,0f,1f);
			indicatortw4.to = new Vector4(0f,0.92f,0f,1f);
			indicatortw5.to = new Vector4(0f,0.92f,0f,1f);
			indicatortw1.ResetToBeginning();
			indicatortw1.enabled = true;
			indicatortw2.ResetToBeginning();
			indicatortw2.enabled = true;
			indicatortw3.ResetToBeginning();
			indicatortw3.enabled = true;
			indicatortw4.ResetToBeginning();
			indicatortw4.enabled = true;
			indicatortw5.ResetToBeginning();
			indicatortw5.enabled = true;

			// Glows turn green with alpha 0, and reactivating them replays their fade-in.
			eglow1.color = new Vector4(0f,0.639f,0.215f,0);
			eglow2.color = new Vector4(0f,0.639f,0.215f,0);
			eglow3.color = new Vector4(0f,0.639f,0.215f,0);
			eglow4.color = new Vector4(0f,0.639f,0.215f,0);

			foreach(TweenAlpha ex in explodeglow)
			{
				ex.gameObject.SetActive(true);
			}

			this.GetSoundManager().PlaySoundEffect(powerup);
			glowgreen.enabled = true;

			yield return new WaitForSeconds(1);

			this.ShowCorrect();

			yield return new WaitForSeconds(2.5f);

			// The progress bar and answer record are updated only after the win animation and
			// ShowCorrect have had 3.5 seconds.
			this.UpdateCurrentQuestionInProgressBar(true);

			userAnswer.correct = "1";
			userAnswer.question_id = _currentQuestion.id;
			// For a correct answer, the recorded value is the parsed expected value.
			userAnswer.answer = tempanswer.ToString();
			this.AddUserAnswerIntoList(userAnswer);

			// Switching the transition off before on re-activates it even if it was still active
			// from the previous question.
			transition.SetActive(false);
			transition.SetActive(true);
			yield return new WaitForSeconds(0.5f);

			this.NextQuestion();
		}
		else
		{
			this.GetSoundManager().PlaySoundEffect(this.losingSoundClip);
			this.GetSoundManager().PlaySoundEffect(powerdown);
			eglow1.color = new Vector4(1f,0f,0f,0);
			eglow2.color = new Vector4(1f,0f,0f,0);
			eglow3.color = new Vector4(1f,0f,0f,0);
			eglow4.color = new Vector4(1f,0f,0f,0);

			// Splitting also on '-' and ',' puts the five solution counts at indices 4–8: "3/4 -
			// 0,0,3,0,0" gives ["3","4","","","0","0","3","0","0"], because the space–dash–space
			// run leaves two empty parts.
			split = _currentQuestion.answer.Split ('/','x',' ','-',',');

			Debug.Log(split[4][0]);
			Debug.Log(split[5][0]);
			Debug.Log(split[6][0]);
			Debug.Log(split[7][0]);
			Debug.Log(split[8][0]);

			// The expected counts replace the player's counters and are shown in red; only the
			// first character of each count is used.
			q1countlabel.text = split[4][0].ToString();
			q2countlabel.text = split[5][0].ToString();
			q3countlabel.text = split[6][0].ToString();
			q4countlabel.text = split[7][0].ToString();
			q5countlabel.text = split[8][0].ToString();
			q1countlabel.color = new Vector4(1f,0,0,1);
			q2countlabel.color = new Vector4(1f,0,0,1);
			q3countlabel.color = new Vector4(1f,0,0,1);
			q4countlabel.color = new Vector4(1f,0,0,1);
			q5countlabel.color = new Vector4(1f,0,0,1);


			foreach(TweenAlpha ex in explodeglow)
			{
				ex.gameObject.SetActive(true);
			}
			glowred.enabled = true;



			yield return new WaitForSeconds(0.9f);

			indicatortw1.to = new Vector4(1f,0,0,1f);
			indicatortw2.to = new Vector4(1f,0,0,1f);
			indicatortw3.to = new Vector4(1f,0,0,1f);
			indicatortw4.to = new Vector4(1f,0,0,1f);
			indicatortw5.to = new Vector4(1f,0,0,1f);
			indicatortw1.ResetToBeginning();
			indicatortw1.enabled = true;
			indicatortw2.ResetToBeginning();
			indicatortw2.enabled = true;
			indicatortw3.ResetToBeginning();
			indicatortw3.enabled = true;
			indicatortw4.ResetToBeginning();
			indicatortw4.enabled = true;
			indicatortw5.ResetToBeginning();
			indicatortw5.enabled = true;

			this.GetSoundManager().PlaySoundEffect(glassbreak);

			yield return new WaitForSeconds(0.1f);

			this.GetSoundManager().PlaySoundEffect(coreexplode);
			explodescale.ResetToBeginning();
			explodescale.enabled = true;
			hazmatanim.Play("RobotoLose");
			robotanim.Play("RobotoLose");

			yield return new WaitForSeconds(0.25f);

			// The core is swapped for the explosion mark a quarter second after the explode scale
			// tween starts; InitializeQuestion restores both.
			core.SetActive(false);
			explodemark.SetActive(true);

			yield return new WaitForSeconds(0.75f);

			this.ShowWrong();

			yield return new WaitForSeconds(2.5f);

			this.UpdateCurrentQuestionInProgressBar(false);

			userAnswer.correct = "0";
			userAnswer.question_id = _currentQuestion.id;
			// For a wrong answer, the recorded value is the player's own summed total.
			userAnswer.answer = (q1total+q2total+q3total+q4total+q5total).ToString();
			this.AddUserAnswerIntoList(userAnswer);

			transition.SetActive(false);
			transition.SetActive(true);
			explosionparticles.SetActive(false);

			yield return new WaitForSeconds(0.5f);

			// Explosion objects are hidden after the transition has started, so the next question
			// begins without them.
			foreach(GameObject ex in explosions)
			{
				ex.SetActive(false);
			}


			this.NextQuestion();
		}
        
    }

	/// <summary>
	/// Tutorial counterpart of the scoring coroutine, with the same animation and comparison but no
	/// answer record or correct count. A correct answer moves the tutorial on to step 4; a wrong
	/// one re-runs the same question.
	/// </summary>
	private IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial()
    {
		bool isAnswerCorrect = false;

		submitcollider.enabled = false;

		yield return null;
		// The first two tutorial steps are hidden as soon as the player submits.
		tutorialStepObjectList[0].gameObject.SetActive(false);
		tutorialStepObjectList[1].gameObject.SetActive(false);

		highlight1.SetActive(false);
		highlight2.SetActive(false);
		highlight3.SetActive(false);
		highlight4.SetActive(false);
		highlight5.SetActive(false);

        ResponseQuestion_P273 _currentQuestion = this.GetCurrentQuestion();

		resetcollider.enabled = false;
		count1plus.enabled = false;
		count2plus.enabled = false;
		count3plus.enabled = false;
		count4plus.enabled = false;
		count5plus.enabled = false;

		if(int.Parse(q1countlabel.text) >= 1)
		{
			subline1.Play("Subline1");
		}
		if(int.Parse(q2countlabel.text) >= 1)
		{
			subline2.Play("Subline2");
		}
		if(int.Parse(q3countlabel.text) >= 1)
		{
			subline3.Play("Subline3");
		}
		if(int.Parse(q4countlabel.text) >= 1)
		{
			subline4.Play("Subline4");
		}
		if(int.Parse(q5countlabel.text) >= 1)
		{
			subline5.Play("Subline5");
		}

		yield return new WaitForSeconds(0.75f);

		if(int.Parse(q1countlabel.text) >= 1 || int.Parse(q2countlabel.text) >= 1 || int.Parse(q3countlabel.text) >= 1 || int.Parse(q4countlabel.text) >= 1 || int.Parse(q5countlabel.text) >= 1)
		{
		coreline.Play("Coreline");
		}

		yield return new WaitForSeconds(0.5f);

		if(int.Parse(q1countlabel.text) >= 1 || int.Parse(q2countlabel.text) >= 1 || int.Parse(q3countlabel.text) >= 1 || int.Parse(q4countlabel.text) >= 1 || int.Parse(q5countlabel.text) >= 1)
		{
		coreline2.Play("Coreline");
		}

		yield return new WaitForSeconds(0.5f);

		if(_currentQuestion.question_param_1.Length >= 3)
		{
			split = _currentQuestion.question_param_1.Split ('/','x',' ');
			q1total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString()) * float.Parse(q1countlabel.text);
		}
		if(_currentQuestion.question_param_2.Length >= 3)
		{
			split = _currentQuestion.question_param_2.Split ('/','x',' ');
			q2total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString()) * float.Parse(q2countlabel.text);
		}
		if(_currentQuestion.question_param_3.Length >= 3)
		{
			split = _currentQuestion.question_param_3.Split ('/','x',' ');
			q3total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString()) * float.Parse(q3countlabel.text);
		}
		if(_currentQuestion.question_param_4.Length >= 3)
		{
			split = _currentQuestion.question_param_4.Split ('/','x',' ');
			q4total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString()) * float.Parse(q4countlabel.text);
		}
		if(_currentQuestion.question_param_5.Length >= 3)
		{
			split = _currentQuestion.question_param_5.Split ('/','x',' ');
			q5total = float.Parse(split[0][0].ToString())/float.Parse(split[1][0].ToString()) * float.Parse(q5countlabel.text);
		}


		float tempanswer = 0;

		if(split[0].Length == 1 && split[1].Length == 1)
		{
			split = _currentQuestion.answer.Split ('/','x',' ');
			tempanswer = float.Parse(split[0][0].ToString()) / float.Parse(split[1][0].ToString());
		}
		else if(split[0].Length == 2 && split[1].Length == 1)
		{
			split = _currentQuestion.answer.Split ('/','x',' ');
			string combine = split[0][0].ToString() + split[0][1].ToString();
			tempanswer = float.Parse(combine) / float.Parse(split[1][0].ToString());
		}
		else
		{
			tempanswer = float.Parse(split[0][0].ToString());
		}

		Debug.Log((q1total+q2total+q3total+q4total+q5total).ToString());
		Debug.Log(tempanswer.ToString());
		if((q1total+q2total+q3total+q4total+q5total).ToString() == tempanswer.ToString())
		{
			isAnswerCorrect = true;
		}
		else
		{
			isAnswerCorrect = false;
		}

		if (isAnswerCorrect)
		{
			hazmatanim.Play("RobotoWin");
			robotanim.Play("RobotoWin");
			this.GetSoundManager().PlaySoundEffect(this.winningSoundClip);
			indicatortw1.to = new Vector4(0f,0.92f,0f,1f);
			indicatortw2.to = new Vector4(0f,0.92f,0f,1f);
			indicatortw3.to = new Vector4(0f,0.92f,0f,1f);
			indicatortw4.to = new Vector4(0f,0.92f,0f,1f);
			indicatortw5.to = new Vector4(0f,0.92f,0f,1f);
			indicatortw1.ResetToBeginning();
			indicatortw1.enabled = true;
			indicatortw2.ResetToBeginning();
			indicatortw2.enabled = true;
			indicatortw3.ResetToBeginning();
			indicatortw3.enabled = true;
			indicatortw4.ResetToBeginning();
			indicatortw4.enabled = true;
			indicatortw5.ResetToBeginning();
			indicatortw5.enabled = true;

			eglow1.color = new Vector4(0f,0.639f,0.215f,0);
			eglow2.color = new Vector4(0f,0.639f,0.215f,0);
			eglow3.color = new Vector4(0f,0.639f,0.215f,0);
			eglow4.color = new Vector4(0f,0.639f,0.215f,0);

			foreach(TweenAlpha ex in explodeglow)
			{
				ex.gameObject.SetActive(true);
			}

			this.GetSoundManager().PlaySoundEffect(powerup);
			glowgreen.enabled = true;

			yield return new WaitForSeconds(1);

			this.ShowCorrect();

			yield return new WaitForSeconds(2.5f);

			transition.SetActive(false);
			transition.SetActive(true);
			yield return new WaitForSeconds(0.5f);

			// Setting tutorialIndex to 4 before the call means step 4 is shown next, or, if the
			// list is shorter, the tutorial ends and play starts.
			this.NextQuestion();
			tutorialIndex = 4;
			GoToNextTutorialStep();
		}
		else
		{
			this.GetSoundManager().PlaySoundEffect(this.losingSoundClip);
			this.GetSoundManager().PlaySoundEffect(powerdown);
			eglow1.color = new Vector4(1f,0f,0f,0);
			eglow2.color = new Vector4(1f,0f,0f,0);
			eglow3.color = new Vector4(1f,0f,0f,0);
			eglow4.color = new Vector4(1f,0f,0f,0);

			split = _currentQuestion.answer.Split ('/','x',' ','-',',');

			Debug.Log(split[4][0]);
			Debug.Log(split[5][0]);
			Debug.Log(split[6][0]);
			Debug.Log(split[7][0]);
			Debug.Log(split[8][0]);

			q1countlabel.text = split[4][0].ToString();
			q2countlabel.text = split[5][0].ToString();
			q3countlabel.text = split[6][0].ToString();
			q4countlabel.text = split[7][0].ToString();
			q5countlabel.text = split[8][0].ToString();
			q1countlabel.color = new Vector4(1f,0,0,1);
			q2countlabel.color = new Vector4(1f,0,0,1);
			q3countlabel.color = new Vector4(1f,0,0,1);
			q4countlabel.color = new Vector4(1f,0,0,1);
			q5countlabel.color = new Vector4(1f,0,0,1);


			foreach(TweenAlpha ex in explodeglow)
			{
				ex.gameObject.SetActive(true);
			}
			glowred.enabled = true;

			yield return new WaitForSeconds(0.9f);

			indicatortw1.to = new Vector4(1f,0,0,1f);
			indicatortw2.to = new Vector4(1f,0,0,1f);
			indicatortw3.to = new Vector4(1f,0,0,1f);
			indicatortw4.to = new Vector4(1f,0,0,1f);
			indicatortw5.to = new Vector4(1f,0,0,1f);
			indicatortw1.ResetToBeginning();
			indicatortw1.enabled = true;
			indicatortw2.ResetToBeginning();
			indicatortw2.enabled = true;
			indicatortw3.ResetToBeginning();
			indicatortw3.enabled = true;
			indicatortw4.ResetToBeginning();
			indicatortw4.enabled = true;
			indicatortw5.ResetToBeginning();
			indicatortw5.enabled = true;

			this.GetSoundManager().PlaySoundEffect(glassbreak);

			yield return new WaitForSeconds(0.1f);

			this.GetSoundManager().PlaySoundEffect(coreexplode);
			explodescale.ResetToBeginning();
			explodescale.enabled = true;
			hazmatanim.Play("RobotoLose");
			robotanim.Play("RobotoLose");

			yield return new WaitForSeconds(0.25f);

			core.SetActive(false);
			explodemark.SetActive(true);

			yield return new WaitForSeconds(0.75f);

			this.ShowWrong();

			yield return new WaitForSeconds(2.5f);

			transition.SetActive(false);
			transition.SetActive(true);
			explosionparticles.SetActive(false);

			yield return new WaitForSeconds(0.5f);

			// The step call moves on from the current index, and the index is then set back to 1
			// so the next step call shows step 1 again; RunNextQuestionAnimation re-lays out the
			// tutorial question.
			GoToNextTutorialStep();
			tutorialIndex = 1;
			RunNextQuestionAnimation();
		}
        
    }

	private IEnumerator RunAnimationOfShowingNextQuestion()
    {
        yield return null;
    }

	/// <summary>
	/// Does nothing outside the tutorial. It hides all step objects, shows the one at
	/// tutorialIndex, and increments the index. Once the index passes the last step it instead
	/// shows the success banner, starts the game and lays out the first real question.
	/// </summary>
	public void GoToNextTutorialStep()
    {
        if (this.GetCurrentGameStatus() == GameStatus.TUTORIAL)
        {
            foreach (GameObject requiredTutorialGO in tutorialStepObjectList)
            {
                requiredTutorialGO.SetActive(false);
            }

            // With five steps, index 4 shows the last one and index 5 ends the tutorial.
            if (tutorialIndex < tutorialStepObjectList.Count)
            {
                tutorialStepObjectList[tutorialIndex].SetActive(true);
            }
            else
            {
				Debug.Log(tutorialIndex.ToString()+"gg");
                tutorialsuccess.SetActive(true);
                StartGame();
                // InitializeQuestion runs after StartGame, so the question it lays out is chosen
                // by the state after that call.
                InitializeQuestion();
            }
            // The increment also runs after the tutorial has ended, but later calls return at once
            // because of the status check.
            tutorialIndex++;
			Debug.Log(tutorialIndex.ToString()+"ll");
        }
    }
}
