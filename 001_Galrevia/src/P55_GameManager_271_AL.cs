/*
 * Runs a shape-sorting round: each question names a left and a right category, and the player
 * drags three shape options into left, right or center regions. Questions come from JSON (a flat
 * list in normal mode, per-difficulty buckets in adaptive mode) or from a five-item built-in
 * tutorial list. InitializeQuestion clears shared per-question state, shuffles the start slots and
 * parses the comma-separated answers into expected lists and counts, then coroutines reveal the
 * board. The Placing methods keep one user list per region; submission grades those lists, and a
 * result coroutine records the answer and moves on.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;


public class P55_GameManager_271_AL : GameManager_ZapZapMath {

	/// <summary>
	/// Top-level response wrapper; only its data payload is read here.
	/// </summary>
	public class JsonResponse_P271:GameManager_ZapZapMath.JsonResponse
	{

		public ResponseData_P271 data{get;set;}
	}
	/// <summary>
	/// questions is indexed directly in normal mode. all_questions groups questions under a
	/// difficulty label for adaptive mode and is also used to report per-difficulty counts.
	/// </summary>
	public class ResponseData_P271:GameManager_ZapZapMath.ResponseData
	{
		public List<ResponseQuestion_P271> questions{ get; set;}
        public List<ResponseQuestion_P271_Question> all_questions { get; set; }
    }
	/// <summary>
	/// One adaptive difficulty bucket. difficulty stays as text: it is parsed with int.Parse when
	/// counting and is matched against the integer level's ToString() in GetQuestions.
	/// </summary>
	public class ResponseQuestion_P271_Question
    {
        public string difficulty { get; set; }
        public List<ResponseQuestion_P271> questions { get; set; }
    }
	/// <summary>
	/// question_1 and question_2 are the left and right category labels. answer_1, answer_2 and
	/// answer_3 hold comma-separated shape names for left, right and center, or "0" for none. When
	/// question_3 is "FALSE", the answer_3 shapes still appear as options, but no region expects
	/// them.
	/// </summary>
	public class ResponseQuestion_P271:GameManager_ZapZapMath.ResponseQuestion
	{
		public string question_1;
		public string question_2;
		public string question_3;
		public string answer_1;
		public string answer_2;
		public string answer_3;
	}

	private JsonResponse_P271 questionData;
	/// <summary>
	/// Replaced by SetUpDummyQuestion or SetUpRealQuestion on every InitializeQuestion;
	/// SetUpQuestionDetail and the result coroutine read it.
	/// </summary>
	private ResponseQuestion_P271 currentQuestionClass = new ResponseQuestion_P271();

	/// <summary>
	/// Filled by GenerateDummyQuestions during OnStart; GetCurrentQuestion indexes it for the
	/// tutorial and whenever useDummyData is set.
	/// </summary>
	private List<ResponseQuestion_P271> dummyQuestionList;
	private ResponseQuestion_P271 dummyQuestion1 = new ResponseQuestion_P271();
	private ResponseQuestion_P271 dummyQuestion2 = new ResponseQuestion_P271();
	private ResponseQuestion_P271 dummyQuestion3 = new ResponseQuestion_P271();
	private ResponseQuestion_P271 dummyQuestion4 = new ResponseQuestion_P271();
	private ResponseQuestion_P271 dummyQuestion5 = new ResponseQuestion_P271();

	/// <summary>
	/// The three draggable options. Index i here lines up with optionScriptArray[i],
	/// answerOptionScriptArray[i] and randomArrangementArray[i].
	/// </summary>
	[SerializeField] public GameObject[] optionObjectArray = new GameObject[3];
	[SerializeField] public GameObject[] initialPositionObjectArray = new GameObject[3];
	/// <summary>
	/// Slot points per region. An option the player drops goes to the point at its own option
	/// index, while SetUpQuestionDetail assigns correct positions in answer order, starting from
	/// slot 0 of each region.
	/// </summary>
	[SerializeField] public GameObject[] leftSidePointArray = new GameObject[3];
	[SerializeField] public GameObject[] rightSidePointArray = new GameObject[3];
	[SerializeField] public GameObject[] centerPointArray = new GameObject[3];

	/// <summary>
	/// Shape names copied from the placed options at submit time. Only the reset methods clear
	/// them, so OnAnswerSubmitted appends to whatever they already hold.
	/// </summary>
	public List<string> userLeftAnswerList = new List<string>();
	public List<string> userRightAnswerList = new List<string>();
	public List<string> userCenterAnswerList = new List<string>();
	/// <summary>
	/// Option objects currently dropped in each region. RemoveOptionAnswer keeps an object in at
	/// most one of these lists; their sizes drive grading and the speech prompt.
	/// </summary>
	public List<GameObject> userLeftOptionList = new List<GameObject>();
	public List<GameObject> userRightOptionList = new List<GameObject>();
	public List<GameObject> userCenterOptionList = new List<GameObject>();

	public GameObject pauseMenuPanel;
	public GameObject submitButtonObject;

	/// <summary>
	/// Permutation of 0..2 chosen by RandomizeOptionArrangement; option i starts at
	/// initialPositionObjectArray[randomArrangementArray[i]].
	/// </summary>
	public int[] randomArrangementArray = new int[3];
	/// <summary>
	/// Expected space-stripped shape names per region, built by SetUpQuestionDetail; together they
	/// also fix which shape each option slot shows.
	/// </summary>
	public List<string> leftAnswerList = new List<string>();
	public List<string> rightAnswerList = new List<string>();
	public List<string> centerAnswerList = new List<string>();

	public UILabel leftQuestionLabelClass;
	public UILabel rightQuestionLabelClass;
	public UILabel leftQuestionShinyLabelClass;
	public UILabel rightQuestionShinyLabelClass;

	public Sprite trapezoidSprite;
	public Sprite parallelogramSprite;
	public Sprite rectangleSprite;
	public Sprite kiteSprite;
	public Sprite rhombusSprite;
	public Sprite squareSprite;
	public Sprite acuteTriangleSprite;
	public Sprite isocelesTriangleSprite;
	public Sprite scaleneTriangleSprite;
	public Sprite pentagonSprite;
	public Sprite hexagonSprite;
	public Sprite heptagonSprite;
	public Sprite octagonSprite;
	public P55_OptionScript_271_AL[] answerOptionScriptArray = new P55_OptionScript_271_AL[3];
	public GameObject[] answerLeftSidePointArray = new GameObject[3];
	public GameObject[] answerRightSidePointArray = new GameObject[3];
	public GameObject[] answerCenterPointArray = new GameObject[3];

	/// <summary>
	/// Expected number of options per region. Zero means the region must stay empty;
	/// totalCenterAnswer is also forced to zero when question_3 is "FALSE".
	/// </summary>
	public int totalLeftAnswer;
	public int totalRightAnswer;
	public int totalCenterAnswer;
	private P55_OptionScript_271_AL[] optionScriptArray = new P55_OptionScript_271_AL[3];
	public int leftSideOptionAmount;
	public int rightSideOptionAmount;
	public int centerSideOptionAmount;
	/// <summary>
	/// Shape names given to options 0, 1 and 2, kept so that ResetQuestionForTutorial can set the
	/// options up again without reparsing.
	/// </summary>
	public string optionShapeString1;
	public string optionShapeString2;
	public string optionShapeString3;
	/// <summary>
	/// Text summary such as "Left: Kite, Right: Square, Center: " that is stored as the submitted
	/// answer.
	/// </summary>
	public string userAnswerString;

	public bool isInteractiveTutorial;
	/// <summary>
	/// Set by OnAnswerSubmitted and read by the result coroutine after its delays.
	/// </summary>
	public bool isCorrect;
	public int currentQuestionId;
	private int ownQuestionIndex;

	public GameObject blackCoverSpriteObject;
	public GameObject whiteLightSpriteObject;
	public GameObject vennDiagramWidgetParent;
	public UILabel blueMarkLabelClass;
	public UILabel yellowMarkLabelClass;
	public UILabel greenMarkLabelClass;
	public GameObject witchObject;
	public GameObject witchParticle;
	public GameObject spiderObject1;
	public GameObject spiderObject2;
	public GameObject spiderObject3;
	public GameObject unicornObject;
	public GameObject speechObject;
	private Animator witchAnimator;
	private Animator unicornAnimator;
	private Animator spider1Animator;
	private Animator spider2Animator;
	private Animator spider3Animator;
	public GameObject leftQuestionParticle;
	public GameObject rightQuestionParticle;
	public GameObject optionParticle;
	public GameObject explosionParent;
	public GameObject explosionParticle;
	public GameObject unicornShinyParticle;

	[Header ("Answer objects")]
	public CorrectAnswerDisplay answerDisplayScript;
	public UILabel answerLeftLabelClass;
	public UILabel answerRightLabelClass;

	[Header ("Other objects")]
	public AudioClip questionDisplayedAudio;
	public AudioClip magicCircleOnAudio;
	public AudioClip optionInScreenAudio;
	public AudioClip putOptionAudio;
	public AudioClip correctTreasureOutAudio;
	public AudioClip wrongExplodeAudio;
	public AudioSource sfxAudioSource;
	public VoiceOverAssetBundleHandler gameVoiceOverHandler;
	public VoiceOverAssetBundleHandler numberVoiceOverHandler;
	public NumberStatementVoiceOver numberStatementVO;
	private VoiceOverAssetBundleHandler.AudioClipData questionAudioClipData;


	/// <summary>
	/// Deserializes the payload into questionData; only adaptive mode does more. In that mode it
	/// hands the data to the adaptive manager when online and reports question counts per
	/// difficulty. Each label goes through int.Parse, so a non-numeric label throws FormatException
	/// and a repeated label makes Dictionary.Add throw. For example, bucket "1" with 8 questions
	/// and bucket "2" with 6 give {1:8, 2:6}.
	/// </summary>
	protected override void DeserializeObjectFromJson (string jsonString)
	{
		questionData = JsonConvert.DeserializeObject<JsonResponse_P271>(jsonString);

		if (GameSetting.IsAdaptiveLearningMode ()) {
			if (AdaptiveLearningManager.Instance.GetIsOnline()) {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data,totalGameTime);
            }

			Dictionary<int, int> totalQuestionCounts = new Dictionary<int, int>();
			int totalDifficulty = questionData.data.all_questions.Count;
			for (int i = 0; i < totalDifficulty; i++)
			{
				totalQuestionCounts.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
			}
			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionCounts);
			return;
		}
	}
	/// <summary>
	/// Linear search of the adaptive buckets for an exact text match; it returns the first match,
	/// or null when none matches. The caller passes the integer level's ToString(), so level 2
	/// finds "2" but not "02".
	/// </summary>
	private List<ResponseQuestion_P271> GetQuestions(string difficulty) {
		var totalDifficulty = questionData.data.all_questions.Count;
		for (var i = 0; i < totalDifficulty; i++)
		{
			if (questionData.data.all_questions[i].difficulty == difficulty)
			{
				return questionData.data.all_questions[i].questions;
			}
		}
		return null;
	}

	/// <summary>
	/// Exposes the payload to the base class under its generic response data type.
	/// </summary>
	protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData (){
		return questionData.data;
	}

	/// <summary>
	/// Picks the active question. The tutorial status or a set useDummyData flag selects the
	/// built-in list at the shared question index. Otherwise, normal mode indexes the JSON list,
	/// and adaptive mode takes the adaptive manager's own question index inside the bucket for its
	/// current difficulty. Outside the tutorial with neither mode set, control also reaches the
	/// built-in list.
	/// </summary>
	protected ResponseQuestion_P271 GetCurrentQuestion() {
		if (GetCurrentGameStatus () != GameStatus.TUTORIAL) {
			if (!useDummyData) {
				if (GameSetting.IsNormalGameMode())
				{
					return questionData.data.questions[GetCurrentQuestionIndex()];
				}
                else if (GameSetting.IsAdaptiveLearningMode()) {
					var difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					var questions = GetQuestions(difficulty.ToString());
					var questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					return questions[questionIndex];
				}
			} else {
				return dummyQuestionList [GetCurrentQuestionIndex ()];
			}
		}
		return dummyQuestionList[GetCurrentQuestionIndex()];
	}

	/// <summary>
	/// Caches the option scripts and animators that later methods use without null checks, so it
	/// has to run before any question is set up. It starts with the black cover full-size and the
	/// submit button and option colliders off, and it builds the tutorial question list.
	/// </summary>
	protected override void OnStart ()
    {
        numberStatementVO.Initialize();
        SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();

        GetSoundManager ().PlayBackgroundMusic (backgroundMusicClip);
		isInteractiveTutorial = false;
		isCorrect = false;
		ResetCurrentQuestionIndex ();

		currentQuestionId = GetCurrentQuestionIndex ();


		// optionScriptArray is filled in the same order as optionObjectArray, which keeps option
		// index i consistent across the arrays.
		for (int i = 0; i < optionObjectArray.Length; i++) {
			optionScriptArray [i] = optionObjectArray [i].GetComponent<P55_OptionScript_271_AL> ();
		}
		witchAnimator = witchObject.GetComponent<Animator> ();
		unicornAnimator = unicornObject.GetComponent<Animator> ();
		spider1Animator = spiderObject1.GetComponent<Animator> ();
		spider2Animator = spiderObject2.GetComponent<Animator> ();
		spider3Animator = spiderObject3.GetComponent<Animator> ();

		unicornObject.SetActive (true);
		spiderObject1.SetActive (true);
		spiderObject2.SetActive (true);
		spiderObject3.SetActive (true);
		witchParticle.SetActive (false);
		ownQuestionIndex = 0;
		blackCoverSpriteObject.transform.localScale = Vector3.one;
		blackCoverSpriteObject.SetActive (true);
		OnOffButtons (false);

		GenerateDummyQuestions ();
        
        Debug.Log ("on start() now");
	}
	/// <summary>
	/// In adaptive mode the adaptive manager is given InitializeQuestion for both new and replayed
	/// questions.
	/// </summary>
	protected override void SetUpGame() {
        if (GameSetting.IsAdaptiveLearningMode())
        {
            AdaptiveLearningManager.Instance.onQuestionInitialized = InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = InitializeQuestion;
        }
    }
	protected override void OnJsonDataDeserialized ()
    {

    }

    /// <summary>
    /// Game start sets up the first question directly.
    /// </summary>
    protected override void OnGameStarted ()
    {
        InitializeQuestion ();
    }

    protected override void OnGameEnded ()
    {

    }

    /// <summary>
    /// Order matters here. ResetObjectsBeforeQuestion empties the expected-answer lists and picks a
    /// new start permutation, and SetUpQuestionDetail then appends to those lists and reads the
    /// permutation. Only the tutorial and game-started statuses set anything up.
    /// </summary>
    protected override void InitializeQuestion ()
    {
        Debug.Log ("initialize question for state" + GetCurrentGameStatus().ToString());
        ResetObjectsBeforeQuestion ();

		if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
			
			// RunAnimationOfInitializingTutorialQuestion only lifts the black cover; it does not
			// bring the options in.
			SetUpDummyQuestion ();
			StartCoroutine (RunAnimationOfInitializingTutorialQuestion ());

		} else if (GetCurrentGameStatus () == GameStatus.GAME_STARTED) {

			SetUpRealQuestion ();
			StartCoroutine (RunAnimationOfInitializingQuestion ());

		}
        Debug.Log("finish initialize question");
    }

    /// <summary>
    /// With TUTORIAL status, InitializeQuestion takes the built-in question path.
    /// </summary>
    protected override void ProceedToGameTutorial ()
    {
        Debug.Log ("proceed to game tutorial () now");
        InitializeQuestion ();
	}

    protected override void ProceedToPlayingGame ()
    {
        Debug.Log ("proceed to play in game () now");
		StartGame ();
	}

    /// <summary>
    /// Hint tweens, the submit button and the option colliders are turned off first, so nothing
    /// moves while the placements are read. Each placed option's optionShapeString is copied into
    /// that region's answer list and appended to a text summary.
    /// </summary>
    protected override void OnAnswerSubmitted ()
    {        
		gameObject.GetComponent<RandomTScaleScript> ().OnOffTweenScale (false);
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), false);
        OnOffButtons (false);
		isCorrect = false;
		string leftAnswer = string.Empty;
		string rightAnswer = string.Empty;
		string centerAnswer = string.Empty;

		if (userLeftOptionList.Count != 0) {
			foreach (GameObject o in userLeftOptionList) {
				string n = o.GetComponent<P55_OptionScript_271_AL> ().optionShapeString;
				userLeftAnswerList.Add (n);
				leftAnswer = leftAnswer + n + ", ";
			}
		}
		if (userRightOptionList.Count != 0) {
			foreach (GameObject r in userRightOptionList) {
				string n = r.GetComponent<P55_OptionScript_271_AL> ().optionShapeString;
				userRightAnswerList.Add (n);
				rightAnswer = rightAnswer + n + ", ";
			}
		}
		if (userCenterOptionList.Count != 0) {
			foreach (GameObject c in userCenterOptionList) {
				string n = c.GetComponent<P55_OptionScript_271_AL> ().optionShapeString;
				userCenterAnswerList.Add (n);
				centerAnswer = centerAnswer + n + ", ";
			}
		}

		// Each region keeps its trailing separator. With IsocelesTriangle on the left and
		// Rectangle and Kite on the right, the result is "Left: IsocelesTriangle, Right:
		// Rectangle, Kite, Center: ".
		userAnswerString = "Left: " + leftAnswer + "Right: " + rightAnswer+ "Center: " + centerAnswer;
		Debug.Log ("check user answer: " + userAnswerString);

		//check option
        if (userLeftOptionList.Count == totalLeftAnswer && userRightOptionList.Count == totalRightAnswer && userCenterOptionList.Count == totalCenterAnswer) {
            // Reached only when every region holds exactly its expected count, so leaving a needed
            // option outside or adding an extra one fails at once. Each placed name must then
            // appear in that region's expected list. For dummyQuestion2, left {IsocelesTriangle},
            // right {Rectangle, Kite} and an empty center passes; moving Kite to the left fails on
            // the counts.
            bool isLeftGot = true;
			bool isRightGot = true;
			bool isCenterGot = true;

			// When a total is zero, equal counts already mean the user list is empty, so the
			// membership check is skipped.
			if (totalLeftAnswer != 0) {
				foreach (string ulsl in userLeftAnswerList) {
					if (!leftAnswerList.Contains (ulsl)) {
						isLeftGot = false;
					}
				}
			}
			if (totalRightAnswer != 0) {
				foreach (string ursl in userRightAnswerList) {
					if (!rightAnswerList.Contains (ursl)) {
						isRightGot = false;
					}
				}
			}
			if (totalCenterAnswer != 0) {
				foreach (string ucsl in userCenterAnswerList) {
					if (!centerAnswerList.Contains (ucsl)) {
						isCenterGot = false;
					}
				}
			}

			if (isLeftGot && isRightGot && isCenterGot) {
				isCorrect = true;
			}
		}

		// Grading is the same in both statuses; only the follow-up animation differs.
		if (GetCurrentGameStatus () == GameStatus.GAME_STARTED) {
			RunSubmittingAnswer ();
		} else if (GetCurrentGameStatus () == GameStatus.TUTORIAL) {
			RunSubmittingAnswerForTutorial ();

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

	/// <summary>
	/// The next question goes through InitializeQuestion, which resets the board and then reveals
	/// the new question.
	/// </summary>
	protected override void RunNextQuestionAnimation()
    {
		Debug.Log ("run next question animation");
        InitializeQuestion ();
	}

	/// <summary>
	/// Builds the five tutorial questions, reusing the same five objects on each call.
	/// dummyQuestion1 and dummyQuestion4 have a "FALSE" question_3, so their answer_3 shape is an
	/// option no region expects. dummyQuestion2 has an empty center, dummyQuestion3 requires
	/// Rhombus in the center, and dummyQuestion5 puts all three shapes on the left.
	/// </summary>
	protected override void GenerateDummyQuestions()
    {
		dummyQuestionList = new List<ResponseQuestion_P271>();

		dummyQuestion1.id = "1";
		dummyQuestion1.question_1 = "Quadrilateral";
		dummyQuestion1.question_2 = "Triangle";
		dummyQuestion1.question_3 = "FALSE";
		dummyQuestion1.answer_1 = "Trapezoid";
		dummyQuestion1.answer_2 = "Acute Triangle";
		dummyQuestion1.answer_3 = "Pentagon";
		dummyQuestion1.difficulty = "1";

		dummyQuestion2.id = "2";
		dummyQuestion2.question_1 = "Triangle";
		dummyQuestion2.question_2 = "Quadrilateral";
		dummyQuestion2.question_3 = "FALSE";
		dummyQuestion2.answer_1 = "Isoceles Triangle";
		dummyQuestion2.answer_2 = "Rectangle, Kite";
		dummyQuestion2.answer_3 = "0";
		dummyQuestion2.difficulty = "1";

		dummyQuestion3.id = "3";
		dummyQuestion3.question_1 = "Rectangle";
		dummyQuestion3.question_2 = "Kite";
		dummyQuestion3.question_3 = "TRUE";
		dummyQuestion3.answer_1 = "Trapezoid";
		dummyQuestion3.answer_2 = "Kite";
		dummyQuestion3.answer_3 = "Rhombus";
		dummyQuestion3.difficulty = "1";

		dummyQuestion4.id = "4";
		dummyQuestion4.question_1 = "Hexagon";
		dummyQuestion4.question_2 = "Pentagon";
		dummyQuestion4.question_3 = "FALSE";
		dummyQuestion4.answer_1 = "Hexagon";
		dummyQuestion4.answer_2 = "Pentagon";
		dummyQuestion4.answer_3 = "Heptagon";
		dummyQuestion4.difficulty = "1";

		dummyQuestion5.id = "5";
		dummyQuestion5.question_1 = "Quadrilateral";
		dummyQuestion5.question_2 = "Octagon";
		dummyQuestion5.question_3 = "FALSE";
		dummyQuestion5.answer_1 = "Trapezoid, Parallelogram, Square";
		dummyQuestion5.answer_2 = "0";
		dummyQuestion5.answer_3 = "0";
		dummyQuestion5.difficulty = "1";

		dummyQuestionList.Add (dummyQuestion1);
		dummyQuestionList.Add (dummyQuestion2);
		dummyQuestionList.Add (dummyQuestion3);
		dummyQuestionList.Add (dummyQuestion4);
		dummyQuestionList.Add (dummyQuestion5);
	}

	/// <summary>
	/// While the pause panel is scaled open past 0.2, the scene particles are switched off on every
	/// frame.
	/// </summary>
	void Update()
    {
		if (pauseMenuPanel.transform.localScale.x > 0.2f) {
			explosionParticle.SetActive (false);
			leftQuestionParticle.SetActive (false);
			rightQuestionParticle.SetActive (false);
			unicornShinyParticle.SetActive (false);
			optionParticle.SetActive (false);
		}
	}

    public void OnClickSubmitButton ()
    {
        Debug.Log ("pressing submit button");

		OnAnswerSubmitted ();

	}
	/// <summary>
	/// Drop handler for the left region. RemoveOptionAnswer first takes the option out of whichever
	/// region held it, so moving between regions never leaves it in two lists. The option then
	/// tweens to the left slot at its own option index, shrinks to half scale, records that slot
	/// through SetUpSlotPosition and plays the drop sound.
	/// </summary>
	public void PlacingOptionAtLeft(GameObject in_optionObject, string in_optionValue, int in_optionIndex)
    {
		Debug.Log ("placing option at left");
		RemoveOptionAnswer (in_optionObject);
		if (!userLeftOptionList.Contains (in_optionObject)) {
			TweenPosition.Begin(in_optionObject, 0.2f, leftSidePointArray[in_optionIndex].transform.localPosition);
			TweenScale.Begin(in_optionObject, 0.2f, new Vector3(0.5f,0.5f,1f));
			in_optionObject.GetComponent<P55_OptionScript_271_AL> ().SetUpSlotPosition (leftSidePointArray [in_optionIndex]);
			userLeftOptionList.Add (in_optionObject);
			sfxAudioSource.PlayOneShot (putOptionAudio);
		} else {
			in_optionObject.GetComponent<P55_OptionScript_271_AL>().PutOptionBackSlot();
		}
	}
	/// <summary>
	/// Same as PlacingOptionAtLeft, but with the right region's slot points and list.
	/// </summary>
	public void PlacingOptionAtRight(GameObject in_optionObject, string in_optionValue, int in_optionIndex)
    {
        Debug.Log ("placing option at right");
        RemoveOptionAnswer (in_optionObject);
		if (!userRightOptionList.Contains (in_optionObject)) {
			TweenPosition.Begin(in_optionObject, 0.2f, rightSidePointArray[in_optionIndex].transform.localPosition);
			TweenScale.Begin(in_optionObject, 0.2f, new Vector3(0.5f,0.5f,1f));
			in_optionObject.GetComponent<P55_OptionScript_271_AL> ().SetUpSlotPosition (rightSidePointArray [in_optionIndex]);
			userRightOptionList.Add (in_optionObject);
			sfxAudioSource.PlayOneShot (putOptionAudio);
		} else {
			in_optionObject.GetComponent<P55_OptionScript_271_AL>().PutOptionBackSlot();
		}
	}
	/// <summary>
	/// Same as PlacingOptionAtLeft, but with the center region's slot points and list.
	/// </summary>
	public void PlacingOptionAtCenter(GameObject in_optionObject, string in_optionValue, int in_optionIndex)
    {
        Debug.Log ("placing option at center ");
        RemoveOptionAnswer (in_optionObject);
		if (!userCenterOptionList.Contains (in_optionObject)) {
			TweenPosition.Begin(in_optionObject, 0.2f, centerPointArray[in_optionIndex].transform.localPosition);
			TweenScale.Begin(in_optionObject, 0.2f, new Vector3(0.5f,0.5f,1f));
			in_optionObject.GetComponent<P55_OptionScript_271_AL> ().SetUpSlotPosition (centerPointArray [in_optionIndex]);
			userCenterOptionList.Add (in_optionObject);
			sfxAudioSource.PlayOneShot (putOptionAudio);
		} else {
			in_optionObject.GetComponent<P55_OptionScript_271_AL>().PutOptionBackSlot();
		}
	}
    /// <summary>
    /// Removes the option from the first region list that holds it; the else-if chain is enough
    /// because placement keeps it in at most one list. The speech prompt then shows while any
    /// region holds an option, and is hidden and rewound when all regions are empty.
    /// </summary>
    public void RemoveOptionAnswer(GameObject in_optionObject)
    {
        Debug.Log ("remove option");
		if (userLeftOptionList.Contains(in_optionObject)) {
			userLeftOptionList.Remove (in_optionObject);
		} else if (userRightOptionList.Contains(in_optionObject)) {
			userRightOptionList.Remove (in_optionObject);
		} else if (userCenterOptionList.Contains(in_optionObject)) {
			userCenterOptionList.Remove (in_optionObject);
		}

		if (userLeftOptionList.Count != 0 || userRightOptionList.Count != 0 || userCenterOptionList.Count != 0) {
			OnOffSpeechObject (true);
		} else if (userLeftOptionList.Count == 0 && userRightOptionList.Count == 0 && userCenterOptionList.Count == 0) {
			OnOffSpeechObject (false);
		}
    }
    public void OnClickResetButton ()
    {
        Debug.Log ("pressing reset button");
        ResetQuestion ();
    }

    #region ----- Question Set up function -----

    /// <summary>
    /// useDummyData must be set before GetCurrentQuestion, which reads it to choose the built-in
    /// list.
    /// </summary>
    private void SetUpDummyQuestion()
    {
        useDummyData = true;
        currentQuestionClass = GetCurrentQuestion();
        Debug.Log("set up dummy question: " + currentQuestionClass.question_1 + ", " + currentQuestionClass.question_2 + ", " + currentQuestionClass.question_3);
        SetUpQuestionDetail ();
    }

    /// <summary>
    /// Clearing useDummyData makes GetCurrentQuestion read the JSON data for the current mode.
    /// </summary>
    private void SetUpRealQuestion()
    {
        useDummyData = false;
        currentQuestionClass = GetCurrentQuestion();
        Debug.Log ("set up question: " + currentQuestionClass.question_1 + ", " + currentQuestionClass.question_2 + ", " + currentQuestionClass.question_3);
        SetUpQuestionDetail ();
    }


	/// <summary>
	/// Turns the current question into expected lists, counts and option setups. Answer strings are
	/// split on commas and all spaces are removed, so "Rectangle, Kite" gives Rectangle and Kite,
	/// and "Isoceles Triangle" becomes IsocelesTriangle. The three answer strings together are
	/// expected to name exactly three shapes: optionString has three slots, so more would overrun
	/// it, and fewer leave null names that fall to ReturnShapeSprite's default.
	/// </summary>
	private void SetUpQuestionDetail()
    {
		Debug.Log ("set up option answer, answer1: " + currentQuestionClass.answer_1 + ", answer2: " + currentQuestionClass.answer_2 + ", answer3: " + currentQuestionClass.answer_3);
		// The board labels and the answer-display labels both show the localized category names.
		leftQuestionLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question_1);
		rightQuestionLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question_2);
		answerLeftLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question_1);
		answerRightLabelClass.text = GameSetting.GetLocalizedString(currentQuestionClass.question_2);
		// "0" marks an empty region: its count stays zero and no names are added.
		if (currentQuestionClass.answer_1 == "0") {
			totalLeftAnswer = 0;
		} else {
			string[] leftAnswers = currentQuestionClass.answer_1.Split (new char[] {
				','
			});
			totalLeftAnswer = leftAnswers.Length;
			foreach (string la in leftAnswers) {
				string lastring = la.Replace (" ", string.Empty);
				leftAnswerList.Add (lastring);
			}
		}
		if (currentQuestionClass.answer_2 == "0") {
			totalRightAnswer = 0;
		} else {
			string[] rightAnswers = currentQuestionClass.answer_2.Split (new char[] {
				','
			});
			totalRightAnswer = rightAnswers.Length;
			foreach (string ra in rightAnswers) {
				string rastring = ra.Replace (" ", string.Empty);
				rightAnswerList.Add (rastring);
			}
		}
		// The center names always become options, but when question_3 is "FALSE" the expected
		// count drops back to zero, so the player must leave them unplaced. dummyQuestion1 works
		// this way: Pentagon is an option that no region accepts. When answer_3 is "0",
		// totalCenterAnswer keeps the zero set by the reset.
		if (currentQuestionClass.answer_3 != "0") {
			string[] centerAnswers = currentQuestionClass.answer_3.Split (new char[] {
				','
			});
			totalCenterAnswer = centerAnswers.Length;
			foreach (string ca in centerAnswers) {
				string castring = ca.Replace (" ", string.Empty);
				centerAnswerList.Add (castring);
			}
			if (currentQuestionClass.question_3 == "FALSE") {
				totalCenterAnswer = 0;
			}
		}
        Debug.Log("totalLeftAnswer: " + totalLeftAnswer + ", totalRightAnswer: " + totalRightAnswer + ", totalCenterAnswer: " + totalCenterAnswer);
		// Options are numbered in left, right, center order, while positionTransfrom restarts at 0
		// in each region to pick its slot point. dummyQuestion2 gives option 0 IsocelesTriangle at
		// left slot 0, option 1 Rectangle at right slot 0 and option 2 Kite at right slot 1.
		int optionIndex = 0;
		int positionTransfrom = 0;
		string[] optionString = new string[3];
		if (leftAnswerList.Count != 0) {
			positionTransfrom = 0;
			foreach (string la in leftAnswerList) {
				optionString [optionIndex] = la;
				optionScriptArray [optionIndex].SetUpCorrectPosition (leftSidePointArray [positionTransfrom].transform.localPosition);
				answerOptionScriptArray [optionIndex].SetUpCorrectPosition (answerLeftSidePointArray [positionTransfrom].transform.localPosition); 
				optionIndex++;
				positionTransfrom++;
			}
		}
		if (rightAnswerList.Count != 0) {
			positionTransfrom = 0;
			foreach (string ra in rightAnswerList) {
				optionString [optionIndex] = ra;
				optionScriptArray [optionIndex].SetUpCorrectPosition (rightSidePointArray [positionTransfrom].transform.localPosition);
				answerOptionScriptArray [optionIndex].SetUpCorrectPosition (answerRightSidePointArray [positionTransfrom].transform.localPosition);
				optionIndex++;
				positionTransfrom++;
			}
		}
		if (centerAnswerList.Count != 0) {
			positionTransfrom = 0;
			foreach (string ca in centerAnswerList) {
				optionString [optionIndex] = ca;
				// Center shapes that no region expects get no correct position, either on the
				// board or on the answer display.
				if (currentQuestionClass.question_3 != "FALSE") {
					optionScriptArray [optionIndex].SetUpCorrectPosition (centerPointArray [positionTransfrom].transform.localPosition);
					answerOptionScriptArray [optionIndex].SetUpCorrectPosition (answerCenterPointArray [positionTransfrom].transform.localPosition);
				}
				optionIndex++;
				positionTransfrom++;
			}
		}
		optionShapeString1 = optionString [0];
		optionShapeString2 = optionString [1];
		optionShapeString3 = optionString [2];
        Debug.Log("optionShapeString1: " + optionShapeString1 + ", optionShapeString2: " + optionShapeString2 + ", optionShapeString3: " + optionShapeString3);
		// Each option shows its shape sprite and starts at the position chosen through the
		// shuffled permutation, so for five of the six permutations the screen order differs from
		// the left, right, center numbering.
		optionScriptArray [0].SetUpOption (optionShapeString1, initialPositionObjectArray [randomArrangementArray [0]], ReturnShapeSprite (optionShapeString1));
		optionScriptArray [1].SetUpOption (optionShapeString2, initialPositionObjectArray [randomArrangementArray [1]], ReturnShapeSprite (optionShapeString2));
		optionScriptArray [2].SetUpOption (optionShapeString3, initialPositionObjectArray [randomArrangementArray [2]], ReturnShapeSprite (optionShapeString3));

		answerOptionScriptArray [0].SetUpAnswerOption (ReturnShapeSprite (optionShapeString1));
		answerOptionScriptArray [1].SetUpAnswerOption (ReturnShapeSprite (optionShapeString2));
		answerOptionScriptArray [2].SetUpAnswerOption (ReturnShapeSprite (optionShapeString3));

		optionScriptArray [0].SetUpOptionIndex (0);
		optionScriptArray [1].SetUpOptionIndex (1);
		optionScriptArray [2].SetUpOptionIndex (2);

	}
	/// <summary>
	/// Maps a shape name to its sprite. Spaced and space-free spellings of the triangle names map
	/// to the same sprite; names from SetUpQuestionDetail arrive in the space-free form. Any other
	/// name, including null, is logged and falls back to the trapezoid sprite.
	/// </summary>
	private Sprite ReturnShapeSprite(string in_shapeString)
    {
		Sprite tempSprite;
		switch (in_shapeString) {
		case "Trapezoid":
			tempSprite = trapezoidSprite;
			break;
		case "Parallelogram":
			tempSprite = parallelogramSprite;
			break;
		case "Rectangle":
			tempSprite = rectangleSprite;
			break;
		case "Kite":
			tempSprite = kiteSprite;
			break;
		case "Rhombus":
			tempSprite = rhombusSprite;
			break;
		case "Square":
			tempSprite = squareSprite;
			break;
		case "Acute Triangle":
		case "AcuteTriangle":
			tempSprite = acuteTriangleSprite;
			break;
		case "Isoceles Triangle":
		case "IsocelesTriangle":
			tempSprite = isocelesTriangleSprite;
			break;
		case "Scalene Triangle":
		case "ScaleneTriangle":
			tempSprite = scaleneTriangleSprite;
			break;
		case "Pentagon":
			tempSprite = pentagonSprite;
			break;
		case "Hexagon":
			tempSprite = hexagonSprite;
			break;
		case "Heptagon":
			tempSprite = heptagonSprite;
			break;
		case "Octagon":
			tempSprite = octagonSprite;
			break;
		default:
			Debug.Log ("error in set up option detail and sprite: " + in_shapeString);
			tempSprite = trapezoidSprite;
			break;
		}
		return tempSprite;
	}
	/// <summary>
	/// Picks one of the six orderings of 0..2; Random.Range with integer bounds excludes the upper
	/// bound, so results 0..5 each hit a case. For example, 3 gives {1, 2, 0}: option 0 starts at
	/// position 1, option 1 at 2 and option 2 at 0.
	/// </summary>
	private void RandomizeOptionArrangement(){
		int randomValue = UnityEngine.Random.Range (0, 6);
		Debug.Log ("randomize options arrangement with ID: " + randomValue);
		switch (randomValue) {
		case 0:
			randomArrangementArray = new int[] {
				0,
				1,
				2
			};
			break;
		case 1:
			randomArrangementArray = new int[] {
				0,
				2,
				1
			};
			break;
		case 2:
			randomArrangementArray = new int[] {
				1,
				0,
				2
			};
			break;
		case 3:
			randomArrangementArray = new int[] {
				1,
				2,
				0
			};
			break;
		case 4:
			randomArrangementArray = new int[] {
				2,
				1,
				0
			};
			break;
		case 5:
			randomArrangementArray = new int[] {
				2,
				0,
				1
			};
			break;
		default:
			Debug.Log ("error randomize option arrangement");
			break;
		}
	}

	private void SetUpSpriteSize(UI2DSprite in_spriteClass, int in_width, int in_height){
		in_spriteClass.width = in_width;
		in_spriteClass.height = in_height;
	}
	private void SetUpLabelSizeAndText(UILabel in_labelClass, int in_width, int in_height, string in_text){
		in_labelClass.width = in_width;
		in_labelClass.height = in_height;
		in_labelClass.text = in_text;
	}
	/// <summary>
	/// Returns the board to its pre-question state. Options are hidden, a new start permutation is
	/// picked, every user and expected list is emptied and the counts are zeroed. Reveal elements
	/// turn transparent, effects stop, result animators are disabled and the black cover goes back
	/// to full size. SetUpQuestionDetail relies on the emptied lists because it only appends.
	/// </summary>
	private void ResetObjectsBeforeQuestion()
    {
        OnOffAllOptions (false);
        RandomizeOptionArrangement ();

        userAnswerString = string.Empty;
        userLeftAnswerList.Clear ();
        userRightAnswerList.Clear ();
        userCenterAnswerList.Clear ();
        userLeftOptionList.Clear ();
        userRightOptionList.Clear ();
        userCenterOptionList.Clear ();
        leftAnswerList.Clear ();
        rightAnswerList.Clear ();
        centerAnswerList.Clear ();
		totalLeftAnswer = 0;
		totalRightAnswer = 0;
		totalCenterAnswer = 0;
        vennDiagramWidgetParent.GetComponent<UIWidget>().alpha = 0f;
        blueMarkLabelClass.alpha = 0f;
        yellowMarkLabelClass.alpha = 0f;
        greenMarkLabelClass.alpha = 0f;
        leftQuestionLabelClass.alpha = 0f;
        rightQuestionLabelClass.alpha = 0f;
        leftQuestionParticle.GetComponent<ParticleSystem> ().Stop ();
        rightQuestionParticle.GetComponent<ParticleSystem> ().Stop ();
        leftQuestionParticle.SetActive (false);
        rightQuestionParticle.SetActive (false);
        unicornShinyParticle.GetComponent<ParticleSystem> ().Stop ();
        unicornShinyParticle.SetActive (false);
        explosionParticle.SetActive (false);
		optionParticle.GetComponent<ParticleSystem> ().Stop ();
		optionParticle.SetActive (false);
        explosionParent.SetActive (false);
		// The explosion parent is scaled to zero so the wrong-answer pulse in the result coroutine
		// starts from nothing.
		explosionParent.transform.localScale = Vector3.zero;
        witchAnimator.Play ("Idle", -1, 0);
		unicornAnimator.enabled = false;
		spider1Animator.enabled = false;
		spider2Animator.enabled = false;
		spider3Animator.enabled = false;
        unicornObject.GetComponent<UIWidget>().alpha = 0f;
        spiderObject1.GetComponent<UIWidget>().alpha = 0f;
        spiderObject2.GetComponent<UIWidget>().alpha = 0f;
        spiderObject3.GetComponent<UIWidget>().alpha = 0f;
		// The white light goes back to zero scale with its tween rewound and its alpha restored,
		// because the result coroutine plays it forward and fades it out.
		whiteLightSpriteObject.transform.localScale = Vector3.zero;
		whiteLightSpriteObject.GetComponent<TweenScale> ().ResetToBeginning ();
		whiteLightSpriteObject.GetComponent<UI2DSprite> ().alpha = 1f;
		whiteLightSpriteObject.SetActive (false);
		blackCoverSpriteObject.transform.localScale = new Vector3 (1f, 1f, 1f);
		blackCoverSpriteObject.SetActive (true);
	}
	private void ResetQuestion()
    {
	}
	/// <summary>
	/// Puts the current options back at their shuffled start slots using the stored shape names,
	/// without reparsing the question. It then brings them in and turns the submit button and
	/// colliders back on. Expected lists and totals are left as they were.
	/// </summary>
	private void ResetQuestionForTutorial(){
		userAnswerString = string.Empty;
		userLeftAnswerList.Clear ();
		userRightAnswerList.Clear ();
		userCenterAnswerList.Clear ();
		userLeftOptionList.Clear ();
		userRightOptionList.Clear ();
		userCenterOptionList.Clear ();
		optionScriptArray [0].SetUpOption (optionShapeString1, initialPositionObjectArray [randomArrangementArray [0]], ReturnShapeSprite (optionShapeString1));
		optionScriptArray [1].SetUpOption (optionShapeString2, initialPositionObjectArray [randomArrangementArray [1]], ReturnShapeSprite (optionShapeString2));
		optionScriptArray [2].SetUpOption (optionShapeString3, initialPositionObjectArray [randomArrangementArray [2]], ReturnShapeSprite (optionShapeString3));
		PutOptionsInScreen ();
		OnOffAllOptions (true);
		OnOffButtons (true);
	}
	/// <summary>
	/// Scaling each option to zero here lets OnOffAllOptions(true) tween it up to 0.7, so this must
	/// run first.
	/// </summary>
	private void PutOptionsInScreen(){
		for (int i = 0; i < optionObjectArray.Length; i++) {
			optionScriptArray[i].PutOptionInScreen();
			optionObjectArray[i].transform.localScale = Vector3.zero;
		}
	}
	/// <summary>
	/// Turning options on also restores full alpha, because the result coroutine fades them to
	/// transparent.
	/// </summary>
	private void OnOffAllOptions(bool in_isOn){
		for (int i = 0; i < optionObjectArray.Length; i++) {
			optionObjectArray[i].SetActive (in_isOn);
			if (in_isOn) {
				optionObjectArray [i].GetComponent<UIWidget> ().alpha = 1f;
				TweenScale.Begin(optionObjectArray[i], 0.3f, new Vector3(0.7f,0.7f,1f));
			}
		}

	}
	/// <summary>
	/// Gates interaction. The submit button pops in, or is hidden at zero scale, and each option's
	/// BoxCollider2D is toggled with it. The speech prompt is hidden either way.
	/// </summary>
	private void OnOffButtons(bool in_isOn){
		if (in_isOn) {
			TweenScale.Begin (submitButtonObject, 0.1f, Vector3.one);
		} else {
			submitButtonObject.transform.localScale = Vector3.zero;
		}
		speechObject.SetActive (false);
		for (int i = 0; i < optionObjectArray.Length; i++) {
			optionObjectArray [i].GetComponent<BoxCollider2D> ().enabled = in_isOn;
		}
	}
	/// <summary>
	/// Rewinding the scale tween when the prompt is hidden lets it replay from the start the next
	/// time the prompt appears.
	/// </summary>
	private void OnOffSpeechObject(bool in_isOn){
		speechObject.SetActive (in_isOn);
		if (!in_isOn) {
			speechObject.GetComponent<TweenScale> ().ResetToBeginning ();
		}
	}

    /// <summary>
    /// Difficulty passed to the pre-motion hand: normal mode parses the player's difficulty string,
    /// adaptive mode uses the adaptive level, and any other case gets 1.
    /// </summary>
    private int ReturnCurrentDifficulty()
    {
        if (GameSetting.IsNormalGameMode())
        {
            return int.Parse(GetPlayerCurrentDifficulty());
        } else if (GameSetting.IsAdaptiveLearningMode())
        {
			return AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
        }

        return 1;
    }

    #endregion

    #region ----- Question run animation -----
    /// <summary>
    /// Shrinks the black cover over 0.3 s and deactivates it after 0.5 s; the tutorial reveal stops
    /// there.
    /// </summary>
    IEnumerator RunAnimationOfInitializingTutorialQuestion(){
		Debug.Log ("run animation of initializing tutorial question");

		TweenScale.Begin (blackCoverSpriteObject, 0.3f, new Vector3 (0f, 0f, 0f));
		yield return new WaitForSeconds (0.5f);
		blackCoverSpriteObject.SetActive (false);
	}
	/// <summary>
	/// Tutorial submissions only wait 0.1 s; no result is shown or recorded.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial(){
		Debug.Log ("run animation of submitting answer during tutorial");
		yield return new WaitForSeconds (0.1f);

	}

	/// <summary>
	/// Reveal timeline from the start of the coroutine: the cover is gone at 0.5 s, the category
	/// labels bounce in at 0.8 s, the diagram at 1.8 s, the blue and yellow marks at 2.8 s and the
	/// green mark at 3.8 s. Options arrive at 4.8 s, the submit button and colliders at 6.3 s, and
	/// the hint scaling at 7.3 s. Adaptive mode is told the question is answerable when the buttons
	/// come on.
	/// </summary>
	IEnumerator RunAnimationOfInitializingQuestion(){
		Debug.Log ("run animation of initializing question");

		TweenScale.Begin (blackCoverSpriteObject, 0.3f, new Vector3 (0f, 0f, 0f));
		yield return new WaitForSeconds (0.5f);
		blackCoverSpriteObject.SetActive (false);

		sfxAudioSource.PlayOneShot (questionDisplayedAudio);
		leftQuestionParticle.SetActive (true);
		rightQuestionParticle.SetActive (true);
		leftQuestionParticle.GetComponent<ParticleSystem> ().Play ();
		rightQuestionParticle.GetComponent<ParticleSystem> ().Play ();
		yield return new WaitForSeconds (0.3f);
		TweenAlpha.Begin (leftQuestionLabelClass.gameObject, 0.5f, 1, 0).method = UITweener.Method.BounceOut;
		TweenAlpha.Begin (rightQuestionLabelClass.gameObject, 0.5f, 1, 0).method = UITweener.Method.BounceOut;
		yield return new WaitForSeconds (1f);
		sfxAudioSource.PlayOneShot (magicCircleOnAudio);
		TweenAlpha.Begin (vennDiagramWidgetParent, 0.5f, 1, 0).method = UITweener.Method.BounceIn;
		yield return new WaitForSeconds (1f);
		TweenAlpha.Begin (blueMarkLabelClass.gameObject, 0.5f, 1, 0).method = UITweener.Method.BounceIn;
		TweenAlpha.Begin (yellowMarkLabelClass.gameObject, 0.5f, 1, 0).method = UITweener.Method.BounceIn;
		yield return new WaitForSeconds (1f);
		TweenAlpha.Begin (greenMarkLabelClass.gameObject, 0.5f, 1, 0).method = UITweener.Method.BounceIn;
		yield return new WaitForSeconds (1f);
		sfxAudioSource.PlayOneShot (optionInScreenAudio);
		optionParticle.SetActive (true);
		optionParticle.GetComponent<ParticleSystem> ().Play ();
		PutOptionsInScreen ();
		OnOffAllOptions (true);
		yield return new WaitForSeconds(1.5f);
		OnOffButtons (true);
		witchParticle.SetActive (true);
        if (GameSetting.IsAdaptiveLearningMode())
        {
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
        }
        yield return new WaitForSeconds(1f);
        gameObject.GetComponent<RandomTScaleScript> ().OnOffTweenScale (true);
        gameObject.GetComponent<RandomTScaleScript>().OnOffPreMotionHand(ReturnCurrentDifficulty(), true);
    }

	/// <summary>
	/// Plays the result and records the answer; in normal mode it also moves on. The options fade
	/// while the white light plays. The correct branch then shows the unicorn and counts a correct
	/// answer; the wrong branch pulses the explosion, shows the spiders and then shows the answer
	/// panel for 3 s. isCorrect is already set when this coroutine starts.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswer()
    {
        Debug.Log ("run animation of submitting answer");
        JsonAnswer userAnswer = new JsonAnswer();

        yield return new WaitForSeconds(0.2f);
		if (isCorrect) {
			sfxAudioSource.PlayOneShot (correctTreasureOutAudio);
		} else {
			sfxAudioSource.PlayOneShot (wrongExplodeAudio);
		}

        // All three options fade over 0.5 s under the 2 s white-light effect and are deactivated
        // afterwards.
        for (int i = 0; i < optionObjectArray.Length; i++) {
			TweenAlpha.Begin(optionObjectArray[i],0.5f,0f,0f);
			}

		whiteLightSpriteObject.SetActive (true);
		whiteLightSpriteObject.GetComponent<TweenScale> ().enabled = true;
		whiteLightSpriteObject.GetComponent<TweenScale> ().PlayForward ();
		yield return new WaitForSeconds (2f);
		OnOffAllOptions (false);

		if (isCorrect) {
			TweenAlpha.Begin (whiteLightSpriteObject, 1f, 0f, 0f);
			unicornObject.GetComponent<UIWidget> ().alpha = 1f;
			unicornAnimator.enabled = true;
			unicornAnimator.Play ("UnicornHappy", -1, 0);
			yield return new WaitForSeconds (2f);
			unicornShinyParticle.SetActive (true);
			unicornShinyParticle.GetComponent<ParticleSystem> ().Play ();
			witchAnimator.Play ("Win", -1, 0);
			yield return new WaitForSeconds (1f);
			GetSoundManager().PlaySoundEffect (winningSoundClip,1f);
            IncreaseUserCorrectCount();
            userAnswer.correct = "1";

            ShowCorrect();
			yield return new WaitForSeconds (1.5f);

		} else {
			// The explosion scales to 3 in 0.1 s and straight back to 0 in the next 0.1 s, giving
			// a short pulse.
			explosionParent.SetActive (true);
			TweenScale.Begin (explosionParent, 0.1f, new Vector3 (3f, 3f, 1f));
			yield return new WaitForSeconds (0.1f);
			TweenScale.Begin (explosionParent, 0.1f, new Vector3 (0f, 0f, 0f));
			TweenAlpha.Begin (whiteLightSpriteObject, 0.3f, 0f, 0f);
			spiderObject1.GetComponent<UIWidget> ().alpha = 1f;
			spiderObject2.GetComponent<UIWidget> ().alpha = 1f;
			spiderObject3.GetComponent<UIWidget> ().alpha = 1f;
			spider1Animator.enabled = true;
			spider1Animator.Play ("Spider", -1, 0);
			spider2Animator.enabled = true;
			spider2Animator.Play ("Spider", -1, 0);
			spider3Animator.enabled = true;
			spider3Animator.Play ("Spider", -1, 0);
			yield return new WaitForSeconds (0.4f);
			witchAnimator.Play ("Lose", -1, 0);
			yield return new WaitForSeconds (1.5f);
			GetSoundManager().PlaySoundEffect (losingSoundClip,1f);
            userAnswer.correct = "0";
            ShowWrong();
			yield return new WaitForSeconds (1.5f);
			answerDisplayScript.PlayCorrectPanelIn ();
			yield return new WaitForSeconds (3f);
			answerDisplayScript.PlayCorrectPanelOut ();
		}
		witchParticle.SetActive (false);
		yield return new WaitForSeconds (0.1f);
        // Normal mode waits a fixed 1.5 s; adaptive mode polls once per frame until its feedback
        // controller stops animating.
        if (GameSetting.IsNormalGameMode())
        {
            yield return new WaitForSeconds(1.5f);
        } else if (GameSetting.IsAdaptiveLearningMode()){
            do
            {                
                yield return null;
            } while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
        }
        // The record holds the question id, the summary string and the correct flag set in either
        // branch; it is added before the cover closes.
        userAnswer.question_id = currentQuestionClass.id;
        userAnswer.answer = userAnswerString;
        AddUserAnswerIntoList(userAnswer);
        yield return new WaitForSeconds(1f);

        OnOffAllOptions(false);
        blackCoverSpriteObject.SetActive(true);

        TweenScale.Begin(blackCoverSpriteObject, 0.1f, Vector3.one);
        yield return new WaitForSeconds(0.3f);

        // ownQuestionIndex counts completed submissions here; question selection uses
        // GetCurrentQuestionIndex instead.
        ownQuestionIndex++;

		UpdateCurrentQuestionInProgressBar (isCorrect, userAnswer.question_id, userAnswer.answer);

		// Only normal mode updates the score and chooses between EndGame and NextQuestion here; in
		// adaptive mode the coroutine ends without starting another question.
		if (GameSetting.IsNormalGameMode()) {
			yield return new WaitForSeconds (0.5f);
			// Waits for the score update coroutine to finish before deciding how to continue.
			yield return StartCoroutine (UpdateUserScore ());
 
			yield return new WaitForSeconds (0.2f);

			// In accuracy mode one wrong answer resets the correct streak and ends the game;
			// otherwise the next question starts.
			if (!isCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {

				ResetUserCorrectCount ();
				EndGame ();

			} else {

				NextQuestion ();

			}
		}
    }


    IEnumerator RunAnimationOfShowingNextQuestion(){
		yield return null;
	}

    #endregion

    public void GoToNextTutorialStep()
    {
        Debug.Log("go to next tutorial step");
    }

}
