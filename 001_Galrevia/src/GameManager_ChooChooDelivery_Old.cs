/*
 * Runs one exponent question at a time as a train scene: a question string such as "2^3" or
 * "2^3+4" is split into its base, exponent, operator and plain number, and these values are placed
 * on the train's number slots, with one slot showing "?". Numbered boxes then scroll past in
 * Update until the player submits one through SubmitBoxAnswer. That call stops the train at the
 * end station and runs RunAnimationOfSubmittingAnswer, which compares the box value with
 * questionAnswer, shows a worked solution after a wrong answer and records the result. The
 * base-class hooks (OnGameStarted, RunNextQuestionAnimation, or the adaptive manager's callbacks)
 * restart the cycle through InitializeQuestion. The chosen train, its number slots, cargos and
 * zoomOutMultiplier are rebuilt on each question and shared by the setup, animation and submission
 * steps.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each question passes through the same sequence: ResetInitialize rebuilds the scene, the arrival
/// animation starts the boxes, a box submission drives the stop, and judging ends in NextQuestion
/// or EndGame.
/// </summary>
public class GameManager_ChooChooDelivery_Old : GameManager_ZapZapMath
{
	#region JSON PARSING CLASS
	/// <summary>
	/// Newtonsoft maps the server reply onto these classes by property name, so the lowercase names
	/// must match the JSON keys.
	/// </summary>
	public class JsonResponse_P24_New : JsonResponse
	{
		public ResponseData_P24_New data { get; set; }
	}

	/// <summary>
	/// questions holds the ordered list used in normal mode, and all_questions holds the pools
	/// grouped by difficulty for adaptive mode.
	/// </summary>
	public class ResponseData_P24_New : ResponseData
	{
		public List<ResponseQuestion_P24_New> questions { get; set; }
		public List<ResponseData_P24_New_Question> all_questions { get; set; }
	}

	/// <summary>
	/// difficulty stays a string here and is compared as text in GetQuestions, so "1" and "01"
	/// count as different pools.
	/// </summary>
	public class ResponseData_P24_New_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P24_New> questions { get; set; }
	}

	public class ResponseQuestion_P24_New : ResponseQuestion
	{
	}
	#endregion

	/// <summary>
	/// Filled by DeserializeObjectFromJson and read by every non-tutorial question lookup, so it
	/// must be set before the game starts.
	/// </summary>
	private JsonResponse_P24_New questionData;
	/// <summary>
	/// Filled only by GenerateDummyQuestions and read only while the status is TUTORIAL.
	/// </summary>
	private List<ResponseQuestion_P24_New> dummyQuestionList;

	/// <summary>
	/// In adaptive mode this also reports the number of questions in each difficulty pool to the
	/// adaptive manager, so the manager can tell when a level runs out.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString)
	{
		questionData = Newtonsoft.Json.JsonConvert.DeserializeObject <JsonResponse_P24_New> (jsonString);

		if (GameSetting.IsAdaptiveLearningMode ())
		{
			if (AdaptiveLearningManager.Instance.GetIsOnline())
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);

			// Maps difficulty to pool size, for example pools "1" with 10 questions and "2" with 8
			// questions give {1:10, 2:8}.
			Dictionary <int, int> totalQuestionPerDifficulty = new Dictionary <int, int>();
            for (int i = 0, loopcount = questionData.data.all_questions.Count; i < loopcount; i++)
            {
                // int.Parse throws on a difficulty that is not a plain integer, and Dictionary.Add
                // throws when two pools share the same difficulty, so the reply must list each
                // level once.
                int diff        = int.Parse(questionData.data.all_questions[i].difficulty);
                int questionCnt = questionData.data.all_questions[i].questions.Count;
                totalQuestionPerDifficulty.Add(diff, questionCnt);
            }

            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionPerDifficulty);
		}
	}

	/// <summary>
	/// Uses a linear search and returns the first pool whose difficulty text matches exactly.
	/// Returns null when no pool matches.
	/// </summary>
	private List <ResponseQuestion_P24_New> GetQuestions(string difficulty)
	{
        for (int i = 0, loopcount = questionData.data.all_questions.Count; i < loopcount; i++)
        {
            if (questionData.data.all_questions[i].difficulty == difficulty)
                return questionData.data.all_questions[i].questions;
        }

        return null;
    }

    protected override ResponseData GetQuestionResponseData()
    {
        return questionData.data;
    }

	/// <summary>
	/// Every call recomputes the question from the game status and mode instead of caching it, so
	/// the result follows the current index of the base class or the adaptive manager.
	/// </summary>
	protected ResponseQuestion_P24_New GetCurrentQuestion()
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
					// The adaptive manager's level is turned into text and matched against the
					// pool names. Its own index then selects inside that pool, for example level 3
					// and index 2 pick the third question of pool "3".
					int difficulty 		 = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					var filteredQuestion = GetQuestions(difficulty.ToString());
					int questionIndex    = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

					return filteredQuestion[questionIndex];
				}
			}
		}

		// Reached with dummy data outside the tutorial, or in a mode that is neither normal nor
		// adaptive. This returns a blank question instead of null.
		return new ResponseQuestion_P24_New ();
	}

	[Header ("Mathling Property")]
    public GameObject mathling;
    public Animator mathlingAnimator;
    public Vector3 mathlingStartStationPos;
    public Vector3 mathlingEndStationPos;

    #region Zoom Property

    [Header ("Zoom Property")]
	[SerializeField] float zoomOutMultiplier = 1;
	[SerializeField] TweenScale panelTween;
	[SerializeField] Vector3 panelBeginTween;
	[SerializeField] Vector3 panelEndTween;
	[SerializeField] float panelTweenDuration;

	#endregion


	#region Train Property

	[Header("Train Property")]
	[SerializeField] GameObject [] trains;
	[SerializeField] TweenPosition trainObject;
	[SerializeField] Vector3 trainBeginStartPosition;
	[SerializeField] Vector3 trainBeginStopPosition;
	[SerializeField] float beginDuration;

	[SerializeField] Vector3 trainEndStartPosition;
	[SerializeField] Vector3 trainEndStopPosition;
	[SerializeField] float endDuration;
	[SerializeField] List<Animator> wheelAnimators;

	#endregion


	#region Cargo Property

	[Header ("Cargo Property")]
	public Transform 	defaultCargoParent;

	public GameObject 	cargoGroup;
	public Animator 	cargoGroupAnimator;
	/// <summary>
	/// The large cargo that RunSpawnSmallCargo breaks open. It is made unclickable there so the
	/// break cannot start twice.
	/// </summary>
	public Cargo_ChooChooDelivery currentCargo;

	public GameObject 	multiplyGroup;

	public Vector3 		cargoPosition;

	public List<Cargo_ChooChooDelivery> cargoObjects;
	/// <summary>
	/// Holds the direct children of cargoGroup except the last one. Index i is the small cargo
	/// shown for the (i+1)th factor of the power.
	/// </summary>
	public List <Transform> cargoList;
	public List <UILabel> cargoNumber;
	public List <UI2DSprite> cargoHighlight;
	public List <Transform> multiplyList;

	#endregion


	#region Train Station Property

	[Header ("Train Station Property")]
	[SerializeField] Vector3 stationBeginStartPosition;
	[SerializeField] Vector3 stationBeginStopPosition;

	[SerializeField] Vector3 stationEndStartPosition;
	[SerializeField] Vector3 stationEndStopPosition;

	[SerializeField] TweenPosition startStationObject;
	[SerializeField] TweenPosition endStationObject;

	[SerializeField] float durationToStopAtStation;

	[SerializeField] Transform numberGroup;
	[SerializeField] List<Number_ChooChooDelivery> numberList;
	/// <summary>
	/// The active number slot that showed "?" when the train arrived. The submitted box value is
	/// written into it.
	/// </summary>
	[SerializeField] Number_ChooChooDelivery currentNumberReference;
	[SerializeField] List<ParticleSystem> trainSmokeParticles;

	#endregion


	#region Box Property

	[Header ("Box Property")]
	[SerializeField] Vector3 boxStartPosition;
	[SerializeField] Vector3 intervalBetweenBoxes;

	[SerializeField] Transform boxGroup;
	[SerializeField] List <Box_ChooChooDelivery> boxList;
	/// <summary>
	/// Holds the box chosen by the player. It stays null until SubmitBoxAnswer runs, and the answer
	/// check reads it.
	/// </summary>
	[SerializeField] Box_ChooChooDelivery answerBox;
    public Box_ChooChooDelivery AnswerBox { get { return answerBox; } set { answerBox = value; } }

	/// <summary>
	/// The string the chosen box must equal to count as correct. It is set per difficulty in
	/// SetUpNumberQuestionBasedOnDifficulty and may be the base, the exponent or the power's value.
	/// </summary>
	string questionAnswer;

	/// <summary>
	/// Subscribers receive a scroll speed in the range 0 to 1. It is 0 at rest, 1 at full speed,
	/// and falling values are sent while the train brakes in StopAtStation.
	/// </summary>
	public  System.Action<float> backgroundSpeedEvent;
	public  System.Action backgroundUpdateEvent;

	#endregion


	static GameManager_ChooChooDelivery_Old _instance;
	/// <summary>
	/// Looks up the scene object the first time it is needed and caches it. It returns null if no
	/// such component exists in the scene.
	/// </summary>
	public static GameManager_ChooChooDelivery_Old Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType <GameManager_ChooChooDelivery_Old> ();
			}
			return _instance;
		}
	}

	#region SOUND PROPERTIES

	[Header ("Sound")]
	public AudioClip trainHorn_Sound;
	public AudioClip trainMoving_Sound;
	public AudioClip mathingHappy_Sound;
	public AudioClip mathingAngry_Sound;
	public AudioClip destroyBox_Sound;

	#endregion

	#region VOICE OVER PROPERTIES

	[Header ("Voice Over")]
	public VoiceOverAssetBundleHandler gameVoiceOverHandler;
	public VoiceOverAssetBundleHandler numberVoiceOverHandler;
	public NumberStatementVoiceOver numberStatementVO;
	VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;

	#endregion

	#region CORRECT ANSWER FEEDBACK PROPERTIES

	[Header ("Correct Answer Feedback")]
	public CorrectAnswerDisplay correctAnsDisplay;
	GameObject corr_Panel;
	UILabel solutionLabel;
	UILabel answerLabel;
	TweenPosition ui_TweenPos;
	public GameObject [] questionNumbers;

	#endregion
	protected override void OnStart()
	{
		VoiceOverAssetBundleManager.Instance.Initialize();
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

		#region CORRECT ANSWER FEEDBACK

		corr_Panel 		= correctAnsDisplay.panel.gameObject;
		// The correct-answer panel is expected to hold the solution label as the first child and
		// the answer label as the second child of animStuff_Parent. Changing that hierarchy breaks
		// the solution display.
		solutionLabel 	= correctAnsDisplay.animStuff_Parent.GetChild(0).GetComponent <UILabel>();
		answerLabel 	= correctAnsDisplay.animStuff_Parent.GetChild(1).GetComponent <UILabel>();
		ui_TweenPos 	= correctAnsDisplay.UI.GetComponent <TweenPosition>();

		#endregion
	}

	/// <summary>
	/// Collects the cargo, multiply-sign and box references once per game, then parks the stations
	/// and boxes. In adaptive mode the manager is hooked up to start and replay questions through
	/// the same InitializeQuestion path.
	/// </summary>
	protected override void SetUpGame()
	{

		startStationObject.transform.localPosition = stationBeginStartPosition;
		#region  NUMBER PROPERTIES
		numberList 			  = new List<Number_ChooChooDelivery>();
		#endregion

		boxList 	    	  = new List<Box_ChooChooDelivery>();
        cargoList             = new List<Transform>();

		multiplyList          = new List<Transform>();

        cargoNumber           = new List<UILabel>();
        cargoHighlight        = new List<UI2DSprite>();

		mathlingAnimator      = mathling.transform.GetChild(0).GetComponent<Animator>();

        #region CARGOS

		cargoGroup.gameObject.SetActive (true);

		// The parent test keeps only direct children. This also drops cargoGroup itself, which
		// GetComponentsInChildren includes.
		cargoList.AddRange(cargoGroup.GetComponentsInChildren < Transform > ()
		                       .Where(x => x.parent == cargoGroup.transform));
		// The last direct child of cargoGroup is excluded, so it is never shown or hidden as a
		// small cargo.
		cargoList.RemoveAt (cargoList.Count-1);

		foreach (Transform item in cargoList)
		    cargoNumber.AddRange(item.GetComponentsInChildren<UILabel>());

		// Only sprites named exactly "Highlight" are collected, so the other sprites inside a
		// cargo are left alone by SetCargoHighlight.
		foreach (Transform item in cargoList)
		    cargoHighlight.AddRange(item.GetComponentsInChildren<UI2DSprite>()
		                                .Where(x => x.gameObject.name == "Highlight"));

        #endregion 

        #region MULTIPLY SIGN
		multiplyList.AddRange(multiplyGroup.GetComponentsInChildren<Transform>()
		                                   .Where(x => x.parent == multiplyGroup.transform));
        #endregion


		// The box order found here is later shuffled in place by SetUpBoxValue. After that, list
		// position no longer follows the hierarchy.
		boxList.AddRange(boxGroup.GetComponentsInChildren < Box_ChooChooDelivery > ());


		PlayBackgroundAnimation(0f);

		ResetPosition();

		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
		}
	}

	protected override void OnJsonDataDeserialized()
	{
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
		StartCoroutine(RunAnimationOfInitializingQuestion());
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
        StartCoroutine(RunAnimationOfSubmittingAnswer());
    }

    protected override void RunSubmittingAnswerForTutorial()
    {
    }

    protected override void RunNextQuestionAnimation()
    {
        InitializeQuestion();
    }

    /// <summary>
    /// Two fixed questions for the tutorial, indexed by GetCurrentQuestionIndex in
    /// GetCurrentQuestion.
    /// </summary>
    protected override void GenerateDummyQuestions()
	{
		dummyQuestionList = new List<ResponseQuestion_P24_New>();

        ResponseQuestion_P24_New q1 = new ResponseQuestion_P24_New();
        q1.id = "1";
        q1.question = "2^3";
        q1.answer = "8";
        q1.difficulty = "1";
        dummyQuestionList.Add(q1);

        ResponseQuestion_P24_New q2 = new ResponseQuestion_P24_New();
        q2.id = "2";
        q2.question = "3^2";
        q2.answer = "9";
        q2.difficulty = "1";
        dummyQuestionList.Add(q2);
    }

	#region SPAWN CARGO
	
	/// <summary>
	/// Breaks the large cargo and reveals one small cargo per factor of the power. For "2^3" three
	/// small cargos appear, each labelled "2", with multiply signs after the first two.
	/// </summary>
	IEnumerator RunSpawnSmallCargo()
	{
		var currQuestion = GetCurrentQuestion();
		string question = currQuestion.question;
		string numberWithExponent = GetNumberAndExponentOrNumberOnly(question, false);

		string wholeNumber = SplitNumberAndExponent (numberWithExponent, true); 
		string exponent = SplitNumberAndExponent (numberWithExponent, false); 

		// At difficulties 3 and 5 the base is the unknown, so the small cargos show "?" instead of
		// revealing it.
		var setToDefaultDifficulty = new List<string> {"3", "5"};
		if (setToDefaultDifficulty.Contains(currQuestion.difficulty))
		    wholeNumber = "?";

		int exponentIndex = int.Parse (exponent);

		currentCargo.isClickable = false;
		SoundManager_ZapZapMath.Instance.PlaySoundEffect(destroyBox_Sound, 0.5f);
		cargoGroupAnimator.Play("Break");
		// Waits half the length of the current animator state before resetting, so the reset
		// happens partway through the break.
		yield return new WaitForSeconds(cargoGroupAnimator.GetCurrentAnimatorStateInfo(0).length/2f);
		cargoGroupAnimator.Play("Reset");
		currentCargo.SetChildStatus (false);

		// Each cargo waits for its own animation length before the next one appears, which makes
		// them show in sequence. The exponent must not exceed the number of entries in cargoList.
		for (int i = 0; i < exponentIndex; i++) 
		{
			var anim = cargoList[i].GetComponent<Animator>();

			cargoList[i].gameObject.SetActive(true);

			cargoList[i].GetComponentInChildren<UILabel>().text = wholeNumber;
			yield return new WaitForSeconds (anim.GetCurrentAnimatorStateInfo(0).length);

			// No sign follows the last factor, so an exponent of n shows n cargos and n-1 multiply
			// signs.
			if (i != exponentIndex - 1)
			    multiplyList[i].gameObject.SetActive(true);
		}

		yield return null;
	}
	public void SetCargoHighlight (bool enable)
	{
	    foreach (var r in cargoHighlight)
	        r.enabled = enable;
	}
	/// <summary>
	/// Only difficulties 3 and 5 highlight on press, since only there is the base, the value the
	/// small cargos stand for, unknown. The check reads the question's own difficulty field.
	/// </summary>
	public void SetCargoHighlightOnPress (bool enable)
	{
		if (GetCurrentQuestion ().difficulty == "3" || 
            GetCurrentQuestion ().difficulty == "5")
		    SetCargoHighlight (enable);
	}

	public void SpawnSmallCargo ()
	{
		StartCoroutine (RunSpawnSmallCargo ());
	}

	#endregion

	#region STOP TRAIN AT STATION

	/// <summary>
	/// Brakes the train into the end station over durationToStopAtStation scaled by
	/// zoomOutMultiplier, then judges the answer.
	/// </summary>
	IEnumerator StopAtStation ()
	{
		// For example, a duration of 2 and a multiplier of 1.5 give 3 seconds, matching the tween
		// durations set below.
		float time = (durationToStopAtStation) * zoomOutMultiplier;
		float elapedtime = 0;
		trainObject.ResetToBeginning ();
		trainObject.from = trainEndStartPosition;
		trainObject.to = trainEndStopPosition;

		trainObject.method = UITweener.Method.EaseOut;
		trainObject.duration = durationToStopAtStation * zoomOutMultiplier;

		Vector3 endStartPos = new Vector3 (stationEndStartPosition.x * zoomOutMultiplier,
                                           stationEndStartPosition.y,
		                                   stationEndStartPosition.z);
		Vector3 endStopPos = new Vector3 (stationEndStopPosition.x * zoomOutMultiplier,
		                                  stationEndStopPosition.y,
		                                  stationEndStopPosition.z);
		endStationObject.ResetToBeginning ();
		endStationObject.from = endStartPos;
		endStationObject.to = endStopPos;
		endStationObject.duration = durationToStopAtStation * zoomOutMultiplier;
		endStationObject.method = UITweener.Method.EaseOut;

		mathling.SetActive (true);
		mathling.transform.parent = endStationObject.transform;
		mathling.transform.localPosition = mathlingEndStationPos;
		mathlingAnimator.Play("Idle");

		endStationObject.PlayForward ();
		trainObject.PlayForward ();

		// The loop eases the background, smoke and wheels down together. For time 3 at 1.5 seconds
		// elapsed, lerpValue is 0.5, which gives half background speed and a smoke rate of 50.
		while (elapedtime < time) 
		{
			// lerpValue is taken before elapsed time grows, so the first frame uses the full speed
			// of 1.
			float lerpValue = Mathf.Lerp (1, 0, elapedtime / time);
			elapedtime += Time.deltaTime;
			PlayBackgroundAnimation (lerpValue);
			PlaySmokeParticle(lerpValue);
			foreach (var item in wheelAnimators) {
				item.SetFloat ("RotateSpeed", lerpValue);
			}
			// Once the speed is under 0.01 it is forced to exactly 0, so the background and smoke
			// stop fully instead of stopping at a small remainder.
			if (lerpValue < 0.01f)
 			{
 				PlayBackgroundAnimation (0);
				PlaySmokeParticle(0);
				break;
			}
			yield return null;
		}
		// Judging starts only after braking ends, so the player sees the train at rest before the
		// reaction.
		StartCoroutine(RunAnimationOfSubmittingAnswer());
	}

	#endregion 

	/// <summary>
	/// Writes a power out as repeated factors, for example "2^3" with "×" gives "2×2×2". The
	/// separator is only added between factors. An exponent of 0 or less skips the loop and returns
	/// null.
	/// </summary>
	string ConvertWholeNumberExponentIntoEquation (string numberExponent, string operatorSymbol)
	{

		//Split the number at the front or at the back
		string number = SplitNumberAndExponent (numberExponent, true);
		string exponent = SplitNumberAndExponent (numberExponent, false);

		int loopTimes = int.Parse (exponent);
		string equation = null;

		for (int i = 0; i < loopTimes; i++) 
		{
			equation += number;
			if (i == loopTimes - 1)
				return equation;

			equation += operatorSymbol;
		}

		return null;
	}
	void PlayBackgroundAnimation (float speed)
	{
		if (backgroundSpeedEvent != null)
		    backgroundSpeedEvent.Invoke (speed);
	}

	#region SET UP TRAIN NUMBER
	/// <summary>
	/// Difficulties in this set use the small train and no zoom. Any other difficulty string uses
	/// the long train and the zoomed-out layout.
	/// </summary>
	List<string> difficultySet = new List<string>(){"1", "2", "3"};
	/// <summary>
	/// These separate the power from the plain number. A question is expected to contain one of
	/// them at most.
	/// </summary>
	char [] delimeters = new char[] { '+', '-', 'x', '/' };

	/// <summary>
	/// Reports whether the first operand contains "^", for example "2^3+4" gives true and "4+2^3"
	/// gives false.
	/// </summary>
	bool DetermineExponentAtFront (string question)
	{
	    string[] splitNumberSet        = question.Split(delimeters);

		if (splitNumberSet[0].Contains ("^"))
		    return true;
	    return false;
	}
	/// <summary>
	/// Splits the question on the operators and returns the first piece with "^", or with
	/// isNumberOnly the first piece without it. For "2^3" the number-only request returns null
	/// because no such piece exists, and this null marks a question with no operator.
	/// </summary>
	string GetNumberAndExponentOrNumberOnly (string question, bool isNumberOnly)
	{
	    string[] splitNumberSet        = question.Split(delimeters);
	    
		string setNumber               = null;
		
		if (isNumberOnly)
		{
			foreach (string item in splitNumberSet) 
			{
				if (!item.Contains ("^"))
				{
					setNumber = item;
					break;
				}
			}
		}

		else
		{
			foreach (string item in splitNumberSet) 
			{
				if (item.Contains ("^"))
				{
					setNumber = item;
					break;
				}
			}
		}

		return setNumber;
	}
	/// <summary>
	/// Returns the first operator in the order of delimeters that appears anywhere in the question,
	/// or null when there is none.
	/// </summary>
	string GetOperator(string question)
	{
		foreach (char item in delimeters) 
		{
			if (question.Contains (item))
				return item.ToString ();
		}

		return null;
	}

	/// <summary>
	/// Only slots left as QuestionOrNumber get a type here. The body slots take the side of the
	/// question holding the plain number or the power, depending on which side the power is on, and
	/// the other slots take the opposite type.
	/// </summary>
	void SetUpTrainNumber (bool isExponentAtFront)
	{
		foreach (Number_ChooChooDelivery nums in numberList)
		{
			if (nums.GetNumberType () == Number_ChooChooDelivery.NumberType.QuestionOrNumber)
			{
				if (isExponentAtFront)
				{
					if (nums.isBody)
					    nums.SetNumberType (Number_ChooChooDelivery.NumberType.Number);
					else
						nums.SetNumberType (Number_ChooChooDelivery.NumberType.Question);
				}

				else
				{
					if (nums.isBody)
						nums.SetNumberType (Number_ChooChooDelivery.NumberType.Question);
					else
						nums.SetNumberType (Number_ChooChooDelivery.NumberType.Number);
				}
			}
		}
	}
	/// <summary>
	/// Splits on "^" and returns the text before it or the text after it. Input without "^" has no
	/// second part, so asking for the exponent requires a power.
	/// </summary>
	string SplitNumberAndExponent (string numberAndExponent, bool getFrontNumber)
	{
		List<string> setNumber = new List<string> ();
		setNumber = numberAndExponent.Split ('^').ToList();

		if (getFrontNumber)
		    return setNumber [0];

		return setNumber [1];
	}
	/// <summary>
	/// Writes the same value into every slot of the given type, so several slots showing, for
	/// example, the power stay in step.
	/// </summary>
	void SetValueBasedOnType(string value, Number_ChooChooDelivery.NumberType type, List <Number_ChooChooDelivery> list)
	{
		foreach (Number_ChooChooDelivery item in list) 
		{
			if (item.GetNumberType () == type)
			    item.SetValue (value);
		}
	}

	#endregion
	/// <summary>
	/// Also resets zoomOutMultiplier. It leaves the multiplier at 1 for difficulties 1 to 3 and at
	/// the summed scale otherwise, matching SetUpTrainBasedOnDifficulty.
	/// </summary>
	void TweenPanel(string difficulty)
	{
		zoomOutMultiplier = 1f;
		if (!difficultySet.Contains(difficulty))
		{
			// For example, panel x scales of 0.5 and 0.8 would give a multiplier of 1.3.
			zoomOutMultiplier = panelBeginTween.x + panelEndTween.x;
			panelTween.from = panelBeginTween;
			panelTween.to = panelEndTween;

			// The tween is only replayed when the panel is not already at the zoomed-out position,
			// so consecutive high-difficulty questions do not restart the zoom.
			if (panelTween.transform.localPosition != panelEndTween)
			    panelTween.PlayForward();
		}
		else
		{
			panelTween.PlayReverse();
		}
		
		panelTween.duration = panelTweenDuration;
	}

	#region SET UP CARGO

	/// <summary>
	/// Resets every cargo to shown, not clickable and not pulsing. SetUpCargo later re-enables only
	/// the cargos that hold the unknown.
	/// </summary>
	void ActiveCargo (List <Cargo_ChooChooDelivery> cargos)
	{
		foreach (Cargo_ChooChooDelivery item in cargos) 
		{
			item.SetChildStatus (true);
			item.isClickable = false;
			item.EnableTweenScale (false);
		}
	}
	/// <summary>
	/// A cargo becomes clickable and starts its scale tween as soon as any of its numbers has the
	/// Question type. One match is enough, so the search stops there.
	/// </summary>
	void SetUpCargo ( List <Cargo_ChooChooDelivery> cargos)
	{
		foreach (Cargo_ChooChooDelivery cargo in cargos)
		{
			Number_ChooChooDelivery [] numbers = cargo.GetComponentsInChildren <Number_ChooChooDelivery> ();
			foreach (Number_ChooChooDelivery num in numbers) 
			{
				if (num.GetNumberType () == Number_ChooChooDelivery.NumberType.Question) 
				{
					cargo.isClickable = true;
					cargo.EnableTweenScale (true);
					break;
				}
			}
		}
	}
    /// <summary>
    /// Runs for difficulty 5 only. It touches the cargos whose number slots have the Number type,
    /// applying status index 1 first with false and then with true.
    /// </summary>
    void SetUpDifficultyFiveCargoNumberToGrey()
    {
        foreach (Cargo_ChooChooDelivery cargo in cargoObjects)
        {
            Number_ChooChooDelivery[] numbers = cargo.GetComponentsInChildren<Number_ChooChooDelivery>();
            foreach (Number_ChooChooDelivery num in numbers)
            {
                if (num.GetNumberType() == Number_ChooChooDelivery.NumberType.Number)
                {
                    cargo.SetCargoColorAndStatus(false, 1);
                    cargo.SetCargoColorAndStatus(true, 1);
                }
            }
        }
    }

	#endregion
	/// <summary>
	/// Fills the train's slots for one question and sets questionAnswer. The switch follows the
	/// playing difficulty, and the question string supplies base, exponent, plain number and
	/// operator.
	/// </summary>
	void SetUpNumberQuestionBasedOnDifficulty (ResponseQuestion_P24_New currQuestion)
	{
		string question 				  = currQuestion.question;
		string numberWithExponent         = GetNumberAndExponentOrNumberOnly(question, false);
		// The case chosen comes from the level being played (the adaptive manager's, or the
		// player's in normal mode) and not from the question's own field.
		string difficulty = GetPlayingDifficulty();

		string wholeNumberWithExponent    = SplitNumberAndExponent (numberWithExponent, true);
		string exponent            = SplitNumberAndExponent (numberWithExponent, false);
		string setNumber                  = GetNumberAndExponentOrNumberOnly (question, true);

		string answer                     = currQuestion.answer;
		string numberOperator             = GetOperator (question);
		// This must run before SetValueBasedOnType, because it assigns the Number and Question
		// types that the writes below look for.
		bool isAnswerInFront 			  = DetermineExponentAtFront(question);
		SetUpTrainNumber(isAnswerInFront);
		TweenPanel(difficulty);
		// Worked with "2^3" and answer "8": case 1 shows 2 and 3 and expects 8; case 2 hides the
		// exponent and expects 3; case 3 hides the base and expects 2.
		switch (difficulty)
		{
             // Here the whole power's value is the unknown, so questionAnswer is the server's
             // answer rather than a part of the question.
             case "1":
                SetValueBasedOnType(wholeNumberWithExponent, Number_ChooChooDelivery.NumberType.Question, numberList);
                SetValueBasedOnType(exponent, Number_ChooChooDelivery.NumberType.Power, numberList);
                SetValueBasedOnType("?", Number_ChooChooDelivery.NumberType.Answer, numberList);
                questionAnswer = answer;
                SetUpCargo(cargoObjects);
				break;

			// With "2^3+4" and answer 12 at level 4, the exponent slot shows "?", the plain number
			// slot shows 4, and the expected box is "3". Level 2 is the same without the number
			// and operator slots.
			case "2": // Number = Exponent
				SetValueBasedOnType (wholeNumberWithExponent, Number_ChooChooDelivery.NumberType.Question, numberList);
				SetValueBasedOnType ("?", Number_ChooChooDelivery.NumberType.Power, numberList);
				SetValueBasedOnType (answer, Number_ChooChooDelivery.NumberType.Answer, numberList);
				questionAnswer = exponent;
				break;

			// The cargos are made clickable here, because the unknown base is the value the player
			// can reveal by breaking a cargo.
			case "3": // Number = Train Body
				SetValueBasedOnType ("?", Number_ChooChooDelivery.NumberType.Question, numberList);
				SetValueBasedOnType (exponent, Number_ChooChooDelivery.NumberType.Power, numberList);
                SetValueBasedOnType (answer, Number_ChooChooDelivery.NumberType.Answer, numberList);
                questionAnswer = wholeNumberWithExponent;
                SetUpCargo(cargoObjects);
				break;

			// setNumber and numberOperator come from the whole question, so both are null for a
			// question with no operator.
			case "4": // Number = Exponent

				SetValueBasedOnType (wholeNumberWithExponent, Number_ChooChooDelivery.NumberType.Question, numberList);
				SetValueBasedOnType ("?", Number_ChooChooDelivery.NumberType.Power, numberList);
				SetValueBasedOnType (setNumber, Number_ChooChooDelivery.NumberType.Number, numberList);
				SetValueBasedOnType (answer, Number_ChooChooDelivery.NumberType.Answer, numberList);
				SetValueBasedOnType (numberOperator, Number_ChooChooDelivery.NumberType.Operator, numberList);
				questionAnswer = exponent;
				break;

			// Like level 3, this also fills the plain number and the operator, then re-colours the
			// cargos whose slots hold the plain number.
			case "5": // Number = Train Body
				SetValueBasedOnType ("?", Number_ChooChooDelivery.NumberType.Question, numberList);
				SetValueBasedOnType (exponent, Number_ChooChooDelivery.NumberType.Power, numberList);
				SetValueBasedOnType (setNumber, Number_ChooChooDelivery.NumberType.Number, numberList);
                SetValueBasedOnType (answer, Number_ChooChooDelivery.NumberType.Answer, numberList);
                SetValueBasedOnType (numberOperator, Number_ChooChooDelivery.NumberType.Operator, numberList);
                questionAnswer = wholeNumberWithExponent;
                SetUpCargo(cargoObjects);
                SetUpDifficultyFiveCargoNumberToGrey();
				break;

			default:
				Debug.Log ("No difficulty found.");
				break;
		}
	}

	#region RESET NUMBER LIST FROM PREVIOUS QUESTION

	/// <summary>
	/// Turns slots typed by the previous question back to QuestionOrNumber so SetUpTrainNumber can
	/// assign them again. Power, Answer and Operator slots keep their types.
	/// </summary>
	void ResetTrainValueToQuestionAndNumberType ()
	{
		if (numberList != null)
		{
			foreach (Number_ChooChooDelivery nums in numberList) 
			{
				if (nums.GetNumberType () == Number_ChooChooDelivery.NumberType.Number 
					|| nums.GetNumberType () == Number_ChooChooDelivery.NumberType.Question)
				{
					nums.SetNumberType (Number_ChooChooDelivery.NumberType.QuestionOrNumber);
				}
			}
		}
	}

	#endregion

	/// <summary>
	/// Maps the 0 to 1 speed onto emission, so 1 gives 100 particles per second and 0.5 gives 50.
	/// </summary>
	void PlaySmokeParticle (float rate)
	{
		foreach (ParticleSystem particle in trainSmokeParticles) 
		{
			ParticleSystem.EmissionModule emission = particle.emission;
			emission.rateOverTime = rate * 100;
		}
	}

	/// <summary>
	/// Rebuilds every train reference for the current question. The slot, cargo, wheel and smoke
	/// lists are collected again because the active train can change between questions.
	/// </summary>
	void SetUpTrainBasedOnDifficulty (string difficulty)
	{
		numberList = new List<Number_ChooChooDelivery> ();

		foreach (GameObject item in trains) 
			item.gameObject.SetActive (false);
		
		// Only the selected train is left active, so the searches below see only its children.
		trainObject = difficultySet.Contains (difficulty) ? trains [0].GetComponent<TweenPosition>() : trains [1].GetComponent<TweenPosition>();
		trainObject.gameObject.SetActive (true);

		// The first two children of the train are expected to carry the smoke particle systems.
		trainSmokeParticles.Clear ();
		trainSmokeParticles.Add (trainObject.transform.GetChild(0).GetComponent <ParticleSystem> ());
		trainSmokeParticles.Add (trainObject.transform.GetChild(1).GetComponent <ParticleSystem> ());

		wheelAnimators = new List<Animator> ();
		// Only animators under objects named "Head" count as wheels, so other animators on the
		// train are not driven by RotateSpeed.
		Transform [] allChild = trainObject.GetComponentsInChildren <Transform> ();
		foreach (Transform child in allChild) 
		{
			if (child.gameObject.name == "Head")
				wheelAnimators.AddRange (child.GetComponentsInChildren <Animator> ());
		}
		numberList.AddRange (trainObject.GetComponentsInChildren<Number_ChooChooDelivery> (true));

		cargoObjects = new List <Cargo_ChooChooDelivery> ();
		cargoObjects.AddRange (trainObject.GetComponentsInChildren <Cargo_ChooChooDelivery> (true));

		ActiveCargo (cargoObjects);

		foreach (Cargo_ChooChooDelivery cargo in cargoObjects) 
		{
			cargo.SetCargoColorAndStatus(true, 0);
			cargo.SetCargoColorAndStatus(true, 1);
		}

		// Difficulties 1, 3 and 5 turn off status index 1 on every cargo, and the rest turn off
		// index 0. Both indices are first set to true so that no setting is carried over from the
		// previous question.
		if (difficulty == "1" || difficulty == "3" || difficulty == "5") 
			foreach (Cargo_ChooChooDelivery cargo in cargoObjects) 
				cargo.SetCargoColorAndStatus(false, 1);
		else 
			foreach (Cargo_ChooChooDelivery cargo in cargoObjects) 
				cargo.SetCargoColorAndStatus(false, 0);




		trainObject.ResetToBeginning ();
		// The train is parked at (5000, 5000), the same spot ResetPosition uses for stations and
		// boxes, until its entry tween plays.
		trainObject.transform.localPosition = new Vector3 (5000, 5000);
		// The same rule as TweenPanel, repeated here because the entry path below needs the
		// multiplier before TweenPanel runs.
		zoomOutMultiplier = difficultySet.Contains (difficulty) ? 1f : panelBeginTween.x + panelEndTween.x;
		trainObject.from = trainBeginStartPosition * zoomOutMultiplier;
		trainObject.to = trainBeginStopPosition * zoomOutMultiplier;
		trainObject.duration = beginDuration;
	}

	#region SET UP BOXES
	/// <summary>
	/// Keeps redrawing until the value is positive and not yet in usedValues. min is inclusive and
	/// max is exclusive, as with Unity's integer Random.Range.
	/// </summary>
	public int UniqueRandomInt(int min, int max)
	{
		int a              =  UnityEngine.Random.Range(min, max);
		while (usedValues.Contains(a) || a <= 0)
			a = UnityEngine.Random.Range(min, max);
		return  a;
    }
	/// <summary>
	/// Shared with UniqueRandomInt and cleared at the start of each question, so decoys are unique
	/// only within one set of boxes.
	/// </summary>
	List<int> usedValues = new List<int>();
	/// <summary>
	/// Gives the box at index 0 the correct answer and the other boxes distinct decoys, then
	/// shuffles the list so the answer's position varies.
	/// </summary>
	void SetUpBoxValue(string answer)
	{
		usedValues.Clear();
		// The expected answer must be an integer string, or int.Parse throws. At difficulty 2, for
		// example, it is the exponent.
		int setAnswer        = int.Parse(answer);
		
		foreach (Box_ChooChooDelivery item in boxList) 
		{
			// IndexOf is taken before the shuffle, so the correct value always goes to the box
			// first in the order left by the previous shuffle.
			if (boxList.IndexOf(item) == 0)
			{
				item.SetValue (answer);
				usedValues.Add(setAnswer);
			}
			else
			{
                // Decoys are drawn from answer-3 to answer+2. For answer 4 that is 1..6 without
                // the 4, which gives five candidates. For small answers the range starts at 1
                // and keeps its width, so five candidates remain.
                int low = Mathf.Max(setAnswer - 3, 1);
                int rand = UniqueRandomInt(low, low + 6);
                usedValues.Add(rand);
				item.SetValue (rand.ToString());
            }
		}
			
		// The shuffle changes boxList itself, which also changes the order in which Update wraps
		// the boxes.
		reshuffle(boxList);
	}
	/// <summary>
	/// This needs SetUpNumberQuestionBasedOnDifficulty to have put "?" on an active slot, because
	/// the boxes fly to that slot's position.
	/// </summary>
	void SetUpBoxTarget ()
	{
		string difficulty = GetCurrentQuestion ().difficulty;
		// Find returns the first active slot showing "?" in numberList order, so only one slot
		// receives the submitted value.
		currentNumberReference = numberList.Find (item => item.GetValue () == "?" && item.gameObject.activeSelf);
		Vector3 target = currentNumberReference.transform.position;

		foreach (Box_ChooChooDelivery box in boxList) 
		{
			box.SetTargetPosition (target);
			box.SetTargetNumber (currentNumberReference);
		}
	}

	#endregion
	/// <summary>
	/// Moves both stations and every box to the parking spot. This runs in SetUpGame and again at
	/// the start of each question.
	/// </summary>
	void ResetPosition ()
	{
		Vector3 resetPosition = new Vector3 (5000, 5000);
		startStationObject.transform.localPosition = resetPosition;
		endStationObject.transform.localPosition = resetPosition;

		foreach (Box_ChooChooDelivery box in boxList) 
		{
			box.SetBoxPosition (resetPosition);
			box.SetPosition (resetPosition);
		}
	}
	void ResetCargoParent()
	{
        cargoGroup.transform.parent =  defaultCargoParent;
	}

	void SetCargoStatus(bool enable)
	{
        foreach (var item in cargoList) 
		    item.gameObject.SetActive (enable);
	}

	void SetMultiplyList(bool enable)
	{
		foreach (var item in multiplyList) 
		    item.gameObject.SetActive (enable);
	}

	/// <summary>
	/// The order matters: the train must be chosen before its slots are reset and filled,
	/// questionAnswer must be set before box values are drawn, and zoomOutMultiplier must be final
	/// before boxes are placed.
	/// </summary>
	void ResetInitialize()
	{
		var currQuestion  = GetCurrentQuestion();
		ResetPosition ();
		// This uses the playing difficulty, while other checks such as SetCargoHighlightOnPress
		// read the question's own difficulty field.
		SetUpTrainBasedOnDifficulty (GetPlayingDifficulty());
		// This runs after numberList has been rebuilt, so the types are reset on the train in use.
		ResetTrainValueToQuestionAndNumberType ();
		SetUpNumberQuestionBasedOnDifficulty (currQuestion);
		// questionAnswer comes from the switch that just ran, so the correct box matches whichever
		// part of the question is hidden.
		SetUpBoxValue (questionAnswer);
		SetUpBoxesPosition ();
		SetCargoHighlight (false);

        ResetCargoParent();
		SetCargoStatus(false);
		SetMultiplyList(false);
	}

	/// <summary>
	/// Lays the boxes out in list order from boxStartPosition, each intervalBetweenBoxes from the
	/// last. For example, a start at x 0 and an interval of 300 put the third box at x 600.
	/// </summary>
	void SetUpBoxesPosition ()
	{
		Vector3 resultPosition = boxStartPosition;

		foreach (Box_ChooChooDelivery box in boxList)
		{
			box.gameObject.SetActive (true);

            Vector3 boxPosition = resultPosition;
			box.SetBoxPosition (boxPosition);
			box.SetPosition (boxPosition);
			box.SetShadow (true);

			// Boxes use a fixed factor of 1.35 whenever the zoomed-out layout is in use, whatever
			// the exact value of zoomOutMultiplier is.
			if (zoomOutMultiplier == 1)
			    box.zoomMultiplier = 1;
			else
			    box.zoomMultiplier = 1.35f;

			resultPosition += intervalBetweenBoxes;
		}
	}

	#region ANIMATION OF INITIALIZING QUESTION

	/// <summary>
	/// Rebuilds the scene, sounds the horn, drives the train in, then starts the station and the
	/// box scrolling. The player can only answer once this finishes.
	/// </summary>
	IEnumerator RunAnimationOfInitializingQuestion()
	{
		ResetInitialize();
		mathling.SetActive(false);
		startStationObject.ResetToBeginning();
		// The start station's path is scaled like the train's, so both keep their spacing when
		// zoomed out.
		startStationObject.transform.localPosition = stationBeginStartPosition * zoomOutMultiplier;
		startStationObject.from = stationBeginStartPosition * zoomOutMultiplier;
		startStationObject.to = stationBeginStopPosition * zoomOutMultiplier;
		mathling.SetActive(true);
		mathling.transform.parent = startStationObject.transform;
		mathling.transform.localPosition = mathlingStartStationPos;
		mathlingAnimator.Play("Wave");

		SoundManager_ZapZapMath.Instance.PlaySoundEffect(trainHorn_Sound, 1);
		// The train waits for the whole horn clip before it starts moving.
		yield return new WaitForSeconds(trainHorn_Sound.length);

		trainObject.PlayForward ();
		SoundManager_ZapZapMath.Instance.PlaySoundEffectInLoop("0", trainMoving_Sound, 1);
		// Start phases are drawn without repeats, so two wheels begin half a cycle apart instead
		// of in lockstep.
		List <float> floatList = new List<float> (){0, 0.5f};
		foreach (Animator anim in wheelAnimators)
		{
			int randomIndex = UnityEngine.Random.Range (0, floatList.Count);
			anim.SetFloat ("RotateSpeed", 0.5f);
			anim.Play ("Rotate", 0, floatList [randomIndex]);
			floatList.RemoveAt (randomIndex);
		}
		PlaySmokeParticle(1);

		// SetUpBoxTarget waits until the train stops, so the boxes aim at the "?" slot's final
		// position.
		yield return new WaitForSeconds (trainObject.duration);

		// Boxes start scrolling only after their target is set, which keeps a fast submission from
		// flying to a stale slot.
		SetUpBoxTarget();
		startStationObject.PlayForward ();
		PlayBackgroundAnimation (1);
		foreach (Animator anim in wheelAnimators)
			anim.SetFloat ("RotateSpeed", 1);

		foreach (Box_ChooChooDelivery item in boxList) 
		{
			item.SetUpdateMovement (true);
			item.SetMove (true);
		}

		// The adaptive manager is told only at this point, after the boxes move, so its timing
		// starts when answering is possible.
		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}
    }

	#endregion

	/// <summary>
	/// An in-place Fisher-Yates shuffle: each position swaps with a random position at or after it,
	/// so every order is equally likely.
	/// </summary>
	void reshuffle<T>(List<T> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			T temp = list[i];
			int randomIndex = UnityEngine.Random.Range(i, list.Count);
			list[i] = list[randomIndex];
			list[randomIndex] = temp;
		}
	}

	/// <summary>
	/// Called with the box the player picked. It freezes and hides all boxes, writes the choice
	/// into the train, and then brakes the train.
	/// </summary>
	public void SubmitBoxAnswer (Box_ChooChooDelivery box)
	{
		answerBox = box;
		foreach (Box_ChooChooDelivery item in boxList) 
		{
			item.SetUpdateMovement (false);
			item.gameObject.SetActive (false);
		}

		foreach (Cargo_ChooChooDelivery cargoObject in cargoObjects)
            cargoObject.isClickable = false;

        // Except at difficulty 1, every small cargo label shows the chosen value, so the revealed
        // cargos reflect the player's guess.
        if (GetCurrentQuestion().difficulty != "1")
        {
            foreach (UILabel item in cargoNumber)
                item.text = answerBox.GetValue();
        }

		currentNumberReference.SetValue (answerBox.GetValue ());
		StartCoroutine (StopAtStation ());
	}

	#region ANIMATION OF SUBMITTING ANSWER

	/// <summary>
	/// Judges the chosen box against questionAnswer, plays the reaction, shows the worked solution
	/// after a wrong answer, records the answer, and in normal mode scores and advances.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswer()
	{
		bool isAnswerCorrect 					= false;

		ResponseQuestion_P24_New _currentQuestion   = GetCurrentQuestion();

		//User Answer
		JsonAnswer userAnswer 				= new JsonAnswer();

		// The comparison is exact text, so a box value of "08" would not match an expected "8".
		if (answerBox != null)
			isAnswerCorrect 				= answerBox.GetValue() == questionAnswer;

		//Collect User Response
        if (isAnswerCorrect)
        {
            
			GetSoundManager().PlaySoundEffect(winningSoundClip);
            IncreaseUserCorrectCount();
			userAnswer.correct 				= "1";
			mathlingAnimator.Play("Happy");
			SoundManager_ZapZapMath.Instance.PlaySoundEffect(mathingHappy_Sound, 1);
			yield return new WaitForSeconds(mathlingAnimator.GetCurrentAnimatorStateInfo(0).length);
			ShowCorrect();
		}
		else
		{
			GetSoundManager().PlaySoundEffect(losingSoundClip);
			userAnswer.correct 				= "0";
			mathlingAnimator.Play("Angry");
			SoundManager_ZapZapMath.Instance.PlaySoundEffect(mathingAngry_Sound, 1);
			yield return new WaitForSeconds(mathlingAnimator.GetCurrentAnimatorStateInfo(0).length);
			ShowWrong();
		}

		// Normal mode pauses for a fixed 1.5 seconds. Adaptive mode instead polls each frame until
		// its feedback animation finishes.
		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds (1.5f);
		} 
		else if (GameSetting.IsAdaptiveLearningMode()) 
		{
			// The do-while yields at least one frame even when no feedback animation is playing.
			do
			    yield return null;
			while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
		}

        // Builds the solution display. For "2^3" the single power layout shows base 2, exponent 3
        // and "2×2×2".
        if (!isAnswerCorrect)
        {
            string numberWithExponent = GetNumberAndExponentOrNumberOnly(_currentQuestion.question, false);
            string numberOnly = GetNumberAndExponentOrNumberOnly(_currentQuestion.question, true);
            
            Debug.Log("NUMBERONLY: " + numberOnly);

            string equation = ConvertWholeNumberExponentIntoEquation(numberWithExponent, "×");
            string question = _currentQuestion.question;
            foreach (GameObject item in questionNumbers)
                item.SetActive(false);

            // A null numberOnly means the question is a bare power, so the layout without an
            // operator is used.
            if (numberOnly == null)
            {
                questionNumbers[0].SetActive(true);
                UILabel exponent = questionNumbers[0].transform.GetChild(0).GetComponent<UILabel>();
                UILabel exponentNum = exponent.transform.GetChild(0).GetComponent<UILabel>();
                exponent.text = SplitNumberAndExponent(numberWithExponent, true);
                exponentNum.text = SplitNumberAndExponent(numberWithExponent, false);

                solutionLabel.text = equation;
            }
            else
            {
                questionNumbers[1].SetActive(true);
                string numOp = GetOperator(_currentQuestion.question);
                string numSet2 = equation;
                UILabel op = questionNumbers[1].transform.GetChild(0).GetComponent<UILabel>();
                UILabel bo1 = questionNumbers[1].transform.GetChild(1).GetComponent<UILabel>();
                UILabel Bo2 = questionNumbers[1].transform.GetChild(2).GetComponent<UILabel>();
                UILabel e1 = bo1.transform.GetChild(0).GetComponent<UILabel>();
                UILabel e2 = Bo2.transform.GetChild(0).GetComponent<UILabel>();
                op.text = numOp;
                // The two operands keep their order from the question. For "2^3+4" the solution
                // reads "2×2×2+4", and for "4+2^3" it reads "4+2×2×2".
                if (DetermineExponentAtFront(_currentQuestion.question))
                {
                    bo1.text = SplitNumberAndExponent(numberWithExponent, true);
                    e1.text = SplitNumberAndExponent(numberWithExponent, false);
                    Bo2.text = numberOnly;
                    e2.text = string.Empty;

                    numSet2 = equation + numOp + numberOnly;
                }
                else
                {
                    bo1.text = numberOnly;
                    e1.text = string.Empty;
                    Bo2.text = SplitNumberAndExponent(numberWithExponent, true);
                    e2.text = SplitNumberAndExponent(numberWithExponent, false);

                    numSet2 = numberOnly + numOp + equation;
                }

                solutionLabel.text = numSet2;
                
            }
            answerLabel.text = _currentQuestion.answer;

            corr_Panel.SetActive(true);
            // The panel slides in from x 2000 to the centre, holds for about 2.25 seconds, and
            // then slides out to x -2000.
            ui_TweenPos.from = new Vector3(2000, 0, 0);
            ui_TweenPos.to = Vector3.zero;

            ui_TweenPos.ResetToBeginning();
            ui_TweenPos.PlayForward();
            yield return new WaitForSeconds(ui_TweenPos.duration + .25f);
            yield return new WaitForSeconds(2);
            ui_TweenPos.from = Vector3.zero;
            ui_TweenPos.to = new Vector3(-2000, 0, 0);

            ui_TweenPos.ResetToBeginning();
            ui_TweenPos.PlayForward();
            yield return new WaitForSeconds(ui_TweenPos.duration);

            corr_Panel.SetActive(false);


        }

            //Collect User Answer
            userAnswer.question_id 				= _currentQuestion.id;
		    // The recorded answer is the chosen box's value whether it was right or wrong.
		    userAnswer.answer 					= answerBox.GetValue();
		    AddUserAnswerIntoList(userAnswer);
		    UpdateCurrentQuestionInProgressBar(isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

		    if (GameSetting.IsNormalGameMode())
		    {

		    	yield return new WaitForSeconds(0.5f);
		    	yield return StartCoroutine(UpdateUserScore());
		    	yield return new WaitForSeconds(0.2f);

		    	// A wrong answer in accuracy mode clears the streak and ends the game. Every
		    	// other case moves on to the next question.
		    	if (!isAnswerCorrect)
                    if (gameTypeID == GameSetting.GameTypeID.ACCURACY)
		    	    {
		    		    ResetUserCorrectCount();
		    		    EndGame();
				    }
				    else
					    NextQuestion();
			    else
				    NextQuestion();
		    }
    }

    #endregion

    /// <summary>
    /// Scrolls every moving box left each frame and wraps a box that passes its BorderToReset back
    /// behind the others.
    /// </summary>
    private void Update()
    {
        if (backgroundUpdateEvent != null)
            backgroundUpdateEvent.Invoke();

        // Boxes are processed in list order, so box i wraps relative to box i-1 after that box has
        // already moved this frame.
        for (int i = 0; i < boxList.Count; i++)
        {
            Vector3 updatedPos = boxList[i].boxPos;
            if (boxList[i].isUpdateMovement)
            {
                updatedPos = updatedPos + boxList[i].movingSpeed * Time.deltaTime;

                // The first box in the list wraps four intervals behind the last box, with an
                // extra speed-based offset. Any other box sits one interval behind its predecessor
                // in the list.
                if (updatedPos.x < boxList[i].BorderToReset.x)
                {
                    int index = 0;
                    if (i - 1 < 0)
                    {
                        index = boxList.Count - 1;
                        updatedPos = boxList[index].boxPos + intervalBetweenBoxes * 4;
                        updatedPos += new Vector3(boxList[i].movingSpeed.x / boxList[i].resetOffsetFromSpeed, 0, 0);
                    }
                    else
                    {
                        index = i - 1;
                        updatedPos = boxList[index].boxPos + intervalBetweenBoxes;
                    }
                }
                boxList[i].SetBoxPosition(updatedPos);
                // boxPos keeps advancing while isMoving is off, but the visible position is only
                // updated when the box is allowed to move.
                if (boxList[i].isMoving)
                    boxList[i].SetPosition(updatedPos);
            }
        }
    }
}
