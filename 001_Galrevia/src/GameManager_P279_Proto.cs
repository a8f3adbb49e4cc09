/*
 * Runs a number-comparison fishing round on top of GameManager_ZapZapMath: each question gives a
 * number n and a relation (>, < or =), and the player lowers a hook to catch the fish whose number
 * makes the statement true. Question data arrives as JSON in DeserializeObjectFromJson and
 * GetCurrentQuestion picks one per mode. InitializeQuestion turns it into 3, 4 or 5 sorted fish
 * values by difficulty level, and RunAnimationOfInitializingQuestion then enables input.
 * FixedUpdate moves the hook while the mouse button is held, swims and turns the fish, and calls
 * SubmitAnswer when a hooked fish reaches the hook's rest position. RunSubmittingAnswer and its
 * tutorial variant then score answerchosen and either advance or end. The input and gamestart
 * flags, the per-fish hooked flags, hookoriginalpos, hooknum and answerchosen are the state these
 * steps share.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;
using MilestoneRewardManagement;
using Newtonsoft.Json;

public class GameManager_P279_Proto : GameManager_ZapZapMath {
	
	/// <summary>
	/// Deserialized server response; its data.questions list serves normal mode and
	/// data.all_questions, grouped by difficulty, serves adaptive mode.
	/// </summary>
	JsonResponse_P279 questionData;
	
	/// <summary>
	/// Filled by GenerateDummyQuestions and read by GetCurrentQuestion instead of questionData when
	/// useDummyData is set.
	/// </summary>
	List<ResponseQuestion_P279> dummyQuestionList;

	/// <summary>
	/// Index of the next tutorial step object to show; GoToNextTutorialStep shows this index and
	/// then increments it, and the tutorial submit coroutine sets it to 8 or 2.
	/// </summary>
	private int tutorialIndex;

    /// <summary>
    /// One boat Animator per difficulty level; InitializeQuestion copies entry level minus one into
    /// Boatanim, so levels 1 to 5 need five entries.
    /// </summary>
    public List<Animator> BoatsAnimator;

	/// <summary>
	/// Collider of the playable hook; FixedUpdate disables it while the hook goes down and enables
	/// it again while the hook rises.
	/// </summary>
	public BoxCollider2D GameHookcoll;

	public GameObject GameHook;
	public GameObject AnimHook;
	public Animator Boatanim;
	public Animator fish1anim;
	public Animator fish2anim;
	public Animator fish3anim;
	public Animator fish4anim;
	public Animator fish5anim;
	
	/// <summary>
	/// Rest position the hook returns to, captured from GameHook in OnStart; InitializeQuestion
	/// then overwrites x and y per difficulty. A hooked fish is submitted only once the hook's
	/// position equals this value.
	/// </summary>
	Vector3 hookoriginalpos;
	public GameObject gamefish;

    public GameObject oceanfloor;

    public GameObject hookextend;

	public GameObject pausemenu;

    public GameObject level1stuff;
    public GameObject level2stuff;
    public GameObject level3stuff;
    public GameObject level4stuff;
    public GameObject level5stuff;

    GameObject fish1bubble;
	GameObject fish2bubble;
	GameObject fish3bubble;
	GameObject fish4bubble;
	GameObject fish5bubble;

	UI2DSprite fish1;
	UI2DSprite fish2;
	UI2DSprite fish3;
	UI2DSprite fish4;
	UI2DSprite fish5;
	
	/// <summary>
	/// Per-fish hooked flags; FixedUpdate reads them each step to swing the fish, block edge
	/// turning and submit once the hook is back at rest, then clears the flag. InitializeQuestion
	/// clears all five.
	/// </summary>
	public bool fish1hooked;
	public bool fish2hooked;
	public bool fish3hooked;
	public bool fish4hooked;
	public bool fish5hooked;
	
	TweenPosition fish1tweenpos;
	TweenPosition fish2tweenpos;
	TweenPosition fish3tweenpos;
	TweenPosition fish4tweenpos;
	TweenPosition fish5tweenpos;
	
	TweenRotation fish1tweenrot;
	TweenRotation fish2tweenrot;
	TweenRotation fish3tweenrot;
	TweenRotation fish4tweenrot;
	TweenRotation fish5tweenrot;

	/// <summary>
	/// Number on the caught fish, parsed from its label in FixedUpdate and compared with the
	/// question number when the answer is scored.
	/// </summary>
	public int answerchosen;

	/// <summary>
	/// Amount this object's y moves per step while the hook is deep, used by FixedUpdate for the
	/// scrolling on levels 2 to 5.
	/// </summary>
	public float inte;

	/// <summary>
	/// OnStart replaces these with the first child's UILabel of each fish, so anything assigned in
	/// the inspector is overwritten.
	/// </summary>
	public UILabel label1;
	public UILabel label2;
	public UILabel label3;
	public UILabel label4;
	public UILabel label5;
	
	public UILabel correctanswerlabel1;
	public UILabel correctanswerlabel2;
	public UILabel correctfishlabel;

	public TweenScale showcorrect;
	
	public GameObject eyebrow; 
	public GameObject mouth;

	public List<GameObject> tutorialStepObjectList = new List<GameObject>();

	public List<UILabel> questionnumlabel = new List<UILabel>();
	public List<UILabel> questiontextlabel = new List<UILabel>();

	public List<GameObject> diff1Qfeedback = new List<GameObject>();
	public List<GameObject> diff2Qfeedback = new List<GameObject>();

	public List<GameObject> diff3Qfeedback = new List<GameObject>();
	public List<GameObject> diff4Qfeedback = new List<GameObject>();
	public List<GameObject> diff5Qfeedback = new List<GameObject>();
	public List<GameObject> Wrongfeedback = new List<GameObject>();

	/// <summary>
	/// Fish values for the current question; q1 is built to satisfy the relation and the others to
	/// fail it, and q4 and q5 are only used on levels 3 to 5.
	/// </summary>
	int q1; int q2;	int q3;	int q4;	int q5;

	public GameObject transition;
	public GameObject tutorialsuccess;
	public GameObject hint;

	//Declare Int
	int hooknum;

	//Bool
	bool gamestart;
	/// <summary>
	/// Cleared in ProceedToGameTutorial so the first press in FixedUpdate advances the tutorial by
	/// one step; it then stays true.
	/// </summary>
	bool tutorialonce;
	public bool submit;
	/// <summary>
	/// While true, and with gamestart also true, FixedUpdate lets the held mouse button lower the
	/// hook; InitializeQuestion clears both and the end of RunAnimationOfInitializingQuestion sets
	/// them.
	/// </summary>
	public bool input;
	public bool playedtutorial;

	//float
	float timer2;
	/// <summary>
	/// Seconds between wave sounds; FixedUpdate plays wavesound each time timer2 reaches this
	/// value, which OnStart sets to 9.
	/// </summary>
	float wavetime;

	//declare Vector3
	Vector3 submittextup;
	Vector3 resettextup;
	public float timer;

	//Params

	string[] split;
	
	public AudioSource reelinloop;
	public AudioSource reeloutloop;
	public AudioClip FishEscape;
	public AudioClip FishOutWater;
	public AudioClip boathorn;
	public AudioClip wavesound;

	public CorrectAnswerDisplay correctAnsDisplay;

	public GameObject hand;
	public GameObject ArrowSign;
	/// <summary>
	/// Idle seconds counted in FixedUpdate while handbool is true; at 5 s on level 1, or at 10 s on
	/// other levels, the hand hint appears.
	/// </summary>
	public float handtimer;
	public bool handbool;


    public AudioClip introAudio;

    public AudioClip equalAudio;
    public AudioClip lessAudio;
    public AudioClip moreAudio;

    public QuestionAudioListScript questionAudioListScript;
    /// <summary>
    /// Set in InitializeQuestion from the question number; RunQuestionAudio waits on its length, so
    /// it must be set before that coroutine runs.
    /// </summary>
    private AudioClip questionAudioClip;

    /// <summary>
    /// Allows OnClickQuestionAudio; it is turned on once the question has been revealed and off
    /// when an answer is submitted.
    /// </summary>
    private bool isAbleQuestionAudio;
    /// <summary>
    /// Keeps voice-over coroutines from overlapping; both click handlers do nothing while it is
    /// true.
    /// </summary>
    private bool isPlayingQuestionAudio;
    /// <summary>
    /// True from OnStart until RunIntroAudio starts, so the intro voice-over runs once after
    /// OnStart.
    /// </summary>
    private bool isIntro;
    public VoiceOverAssetBundleHandler gameVoiceOverHandler;
    public VoiceOverAssetBundleHandler numberVoiceOverHandler;
    public NumberStatementVoiceOver numberStatementVO;


	/// <summary>
	/// Parses the JSON into questionData. In adaptive mode it also gives the adaptive manager the
	/// data when online, plus a map from difficulty to question count. int.Parse throws on a
	/// non-numeric difficulty, and Dictionary.Add throws if two groups share the same difficulty.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString) {
		questionData = JsonConvert.DeserializeObject<JsonResponse_P279>(jsonString);

        if(GameSetting.IsAdaptiveLearningMode()) {

            //update the AdaptiveLearningManager too
            //ONLY if current game mode is online
            if(AdaptiveLearningManager.Instance.GetIsOnline()) {
                AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, totalGameTime);
            }


            //Set the number of questions per level in the AdaptiveLearningManager 
            Dictionary<int, int> numOfQuestionsPerDiff = new Dictionary<int, int>();
            // Example: groups with difficulty "1" holding 10 questions and "2" holding 8 give the
            // map {1: 10, 2: 8}.
            int totalDiffCount = questionData.data.all_questions.Count;
            for (int diffCount = 0; diffCount < totalDiffCount; ++diffCount) {
                numOfQuestionsPerDiff.Add(
                    int.Parse(questionData.data.all_questions[diffCount].difficulty),
                    questionData.data.all_questions[diffCount].questions.Count
                );
            }
            AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(numOfQuestionsPerDiff);
        }
	}

	/// <summary>
	/// Returns the question list of the first group whose difficulty string equals the argument
	/// exactly, or null if no group matches. The match is textual, so "01" would not match "1".
	/// </summary>
	private List<ResponseQuestion_P279> GetQuestions(string difficulty) {
		int totalNumberOfDifficulty = questionData.data.all_questions.Count;
		for (int i = 0; i < totalNumberOfDifficulty; ++i) {
			if (questionData.data.all_questions[i].difficulty == difficulty) {
				return questionData.data.all_questions[i].questions;
			}
		}
		return null;
	}

	protected override ResponseData GetQuestionResponseData() {
		return questionData.data;
	}

	/// <summary>
	/// Picks the question by mode. Normal mode indexes the flat list with the base question index,
	/// adaptive mode asks the adaptive manager for the difficulty and index, and dummy data uses
	/// the local list. In tutorial status, or when neither mode applies, it returns a fixed
	/// question.
	/// </summary>
	protected ResponseQuestion_P279 GetCurrentQuestion() {
		if (GetCurrentGameStatus() != GameStatus.TUTORIAL) {
			if (!useDummyData) {
				if(GameSetting.IsNormalGameMode()) {
					return questionData.data.questions[GetCurrentQuestionIndex()];
				}
				else if(GameSetting.IsAdaptiveLearningMode()) {
					int diff = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					// A null list from GetQuestions makes the index access below throw, so the
					// manager's current difficulty must exist in all_questions.
					List<ResponseQuestion_P279> questions = GetQuestions(diff.ToString());
					int index = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					return questions[index];
				}
			}
			else {
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}

		// The fixed tutorial question: int.Parse accepts the trailing space in "6 " and gives 6,
		// and the tutorial submit coroutine accepts only answerchosen == 6.
		return new ResponseQuestion_P279(){ 
			question = "6 ",
			answer = "=",
			difficulty = "1"
		};
	}

    /// <summary>
    /// Sets the intro audio flags and wave interval, then caches the sprite, tweens, label and
    /// bubble of each fish. Each fish object must have its number label as child 0 and its bubble
    /// as child 1.
    /// </summary>
    protected override void OnStart()
    {
        isIntro = true;
        isAbleQuestionAudio = false;
        wavetime = 9f;

        playedtutorial = false;

        // Only z keeps this captured value past the first question, because InitializeQuestion
        // replaces x and y for every level from 1 to 5.
        hookoriginalpos = GameHook.transform.localPosition;

        //Initialize
        fish1 = fish1anim.GetComponent<UI2DSprite>();fish2 = fish2anim.GetComponent<UI2DSprite>();fish3 = fish3anim.GetComponent<UI2DSprite>();fish4 = fish4anim.GetComponent<UI2DSprite>();fish5 = fish5anim.GetComponent<UI2DSprite>();
        fish1tweenpos = fish1anim.GetComponent<TweenPosition>();fish2tweenpos = fish2anim.GetComponent<TweenPosition>();fish3tweenpos = fish3anim.GetComponent<TweenPosition>();fish4tweenpos = fish4anim.GetComponent<TweenPosition>();fish5tweenpos = fish5anim.GetComponent<TweenPosition>();
        fish1tweenrot = fish1anim.GetComponent<TweenRotation>();fish2tweenrot = fish2anim.GetComponent<TweenRotation>();fish3tweenrot = fish3anim.GetComponent<TweenRotation>();fish4tweenrot = fish4anim.GetComponent<TweenRotation>();fish5tweenrot = fish5anim.GetComponent<TweenRotation>();
        label1 = fish1anim.transform.GetChild(0).GetComponent<UILabel>();
        label2 = fish2anim.transform.GetChild(0).GetComponent<UILabel>();
        label3 = fish3anim.transform.GetChild(0).GetComponent<UILabel>();
        label4 = fish4anim.transform.GetChild(0).GetComponent<UILabel>();
        label5 = fish5anim.transform.GetChild(0).GetComponent<UILabel>();
        fish1bubble = fish1anim.transform.GetChild(1).gameObject;
        fish2bubble = fish2anim.transform.GetChild(1).gameObject;
        fish3bubble = fish3anim.transform.GetChild(1).gameObject;
        fish4bubble = fish4anim.transform.GetChild(1).gameObject;
        fish5bubble = fish5anim.transform.GetChild(1).gameObject;
        hand.SetActive(false);
        handbool = false;

        GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);

        //INIT NUMBER VO
        numberStatementVO.Initialize();

        //INIT GAME VO
        VoiceOverAssetBundleManager.Instance.Initialize();

    }
    /// <summary>
    /// Starts the intro only if it has not played yet and no voice-over is running.
    /// </summary>
    public void OnClickIntroAudio()
    {
        if (!isPlayingQuestionAudio && isIntro)
        {
            StartCoroutine(RunIntroAudio());
        }
    }
    
    /// <summary>
    /// Clears isIntro first so a second click cannot start it again. It then waits for the returned
    /// clip time plus 0.3 s, releases the guard and chains straight into the question voice-over.
    /// </summary>
    private IEnumerator RunIntroAudio()
    {
        isPlayingQuestionAudio = true;
        isIntro = false;

        yield return new WaitForSeconds(0.5f);

        float flt;

        flt = gameVoiceOverHandler.PlayVoiceOverByContext("WeAreGoingSailingToday");
        yield return new WaitForSeconds(flt + 0.3f);
        isPlayingQuestionAudio = false;
        StartCoroutine(RunQuestionAudio());
    }

    public void OnClickQuestionAudio()
    {
        if (!isPlayingQuestionAudio && isAbleQuestionAudio)
        {
            StartCoroutine(RunQuestionAudio());
        }
    }
    /// <summary>
    /// Reads the number from the second question label, so questionnumlabel needs at least two
    /// entries. It waits on questionAudioClip rather than on the returned time, then speaks the
    /// relation phrase for &gt;, &lt; or =. For any other answer no phrase plays, and the last wait
    /// uses the first call's returned time.
    /// </summary>
    private IEnumerator RunQuestionAudio()
    {
        ResponseQuestion_P279 _currentQuestion = GetCurrentQuestion();

        isPlayingQuestionAudio = true;

        float flt;

        flt = numberVoiceOverHandler.PlayVoiceOverByContext(questionnumlabel[1].text);
        
        yield return new WaitForSeconds(questionAudioClip.length + 0.2f);

        if (_currentQuestion.answer == ">")
        {
            flt = gameVoiceOverHandler.PlayVoiceOverByContext("IsMoreThan");
        }
        else if (_currentQuestion.answer == "<")
        {
            flt = gameVoiceOverHandler.PlayVoiceOverByContext("IsLessThan");
        }
        else if (_currentQuestion.answer == "=")
        {
            flt = gameVoiceOverHandler.PlayVoiceOverByContext("IsEqualTo");
        }
        yield return new WaitForSeconds(flt + 0.3f);

        isPlayingQuestionAudio = false;
    }

    /// <summary>
    /// In adaptive mode both the question-initialized and question-replayed callbacks of the
    /// adaptive manager point at InitializeQuestion, which is how adaptive play reaches a new
    /// question.
    /// </summary>
    protected override void SetUpGame() {
		if(GameSetting.IsAdaptiveLearningMode()) {
            AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
            AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
		}
	}
	protected override void OnJsonDataDeserialized() {

	}

	/// <summary>
	/// The hint animation is shown only in normal mode and only when the base class's
	/// showHintButton is set.
	/// </summary>
	protected override void OnGameReady() {
		base.OnGameReady();
		
		if (GameSetting.IsNormalGameMode () && showHintButton) {
			UiManager_ZapZapMath.Instance.ShowHintAnimation (); 
		}
	}
	
	/// <summary>
	/// Starting the game builds the first question.
	/// </summary>
	protected override void OnGameStarted() {
		InitializeQuestion();
	}
	
	protected override void OnGameEnded() {

	}

	/// <summary>
	/// Resets the scene for a new question and builds and sorts the fish values for the current
	/// difficulty. It sizes each fish by its value, sets the relation texts and boat, and starts
	/// the reveal coroutine. input and gamestart stay false until that coroutine finishes.
	/// </summary>
	protected override void InitializeQuestion()
    {
		
		GetSoundManager().PlaySoundEffect(boathorn, 1f);

		ResponseQuestion_P279 _currentQuestion = GetCurrentQuestion();

		level1stuff.SetActive(false);	level2stuff.SetActive(false);	level3stuff.SetActive(false);	level4stuff.SetActive(false);	level5stuff.SetActive(false);
		
		// Showing the animated hook and hiding the playable one, with input and gamestart false,
		// keeps FixedUpdate from moving the hook until RunAnimationOfInitializingQuestion swaps
		// them back.
		AnimHook.SetActive(true); GameHook.SetActive(false); input=gamestart=false;

		//reset comppart
		fish1.transform.parent= gamefish.transform; fish5.transform.parent= gamefish.transform; fish4.transform.parent= gamefish.transform; fish3.transform.parent= gamefish.transform; fish2.transform.parent= gamefish.transform;
		// Animators go off because the wrong-answer path turns on the caught fish's Animator;
		// rotation tweens come back on for swimming.
		fish1anim.enabled = false; fish2anim.enabled = false; fish3anim.enabled = false; fish4anim.enabled = false; fish5anim.enabled = false;
		fish1tweenrot.enabled = true; fish2tweenrot.enabled = true; fish3tweenrot.enabled = true; fish4tweenrot.enabled = true; fish5tweenrot.enabled = true;
		fish1bubble.SetActive(true); fish2bubble.SetActive(true); fish3bubble.SetActive(true); fish4bubble.SetActive(true); fish5bubble.SetActive(true);
		fish1hooked = fish2hooked= fish3hooked= fish4hooked= fish5hooked= false;
		
		fish1tweenpos.StopAllCoroutines(); fish2tweenpos.StopAllCoroutines(); fish3tweenpos.StopAllCoroutines(); fish4tweenpos.StopAllCoroutines(); fish5tweenpos.StopAllCoroutines();
		// Each swim tween is rewound and started, then disabled right after, so the fish wait at
		// their start points until RunAnimationOfInitializingQuestion enables the tweens again.
		fish1tweenpos.ResetToBeginning(); fish1tweenpos.PlayForward();
		fish2tweenpos.ResetToBeginning(); fish2tweenpos.PlayForward();
		fish3tweenpos.ResetToBeginning(); fish3tweenpos.PlayForward();
		fish4tweenpos.ResetToBeginning(); fish4tweenpos.PlayForward();
		fish5tweenpos.ResetToBeginning(); fish5tweenpos.PlayForward();
		fish1tweenpos.enabled =fish2tweenpos.enabled=fish3tweenpos.enabled=fish4tweenpos.enabled=fish5tweenpos.enabled=false;
		// One chained assignment zeroes both this object's position, which FixedUpdate scrolls on
		// deeper levels, and the scale of showcorrect, which hides it.
		transform.localPosition =showcorrect.transform.localScale =Vector3.zero;
		fish1.transform.localRotation= mouth.transform.localRotation= eyebrow.transform.localRotation= fish5.transform.localRotation= fish4.transform.localRotation= fish3.transform.localRotation= fish2.transform.localRotation= Quaternion.Euler(0, 0, 0);
		GameHook.GetComponent<fishinghook_proto>().hooked = false;

		foreach (UILabel el in questionnumlabel) {
			el.text = _currentQuestion.question;
		}

		// The clip index is the question number minus one, so question "7" asks for index 6 of
		// list "1"; int.Parse throws if the label is not a plain integer.
		questionAudioClip = questionAudioListScript.ReturnQuestionAudioClipBasedIndex("1", int.Parse(questionnumlabel[1].text)-1);

		Debug.Log (_currentQuestion.difficulty);
		Debug.Log (_currentQuestion.answer);
		Debug.Log (_currentQuestion.question);
		
		//answer gen logic
		if (GetPlayingDifficultyLevel() == 1 || GetPlayingDifficultyLevel() == 2) {
			//config specifically for Level 1&2
			hookoriginalpos.x = -3;
			// Levels 1 and 2 share a hook rest height, a hidden arrow and a shallower ocean floor;
			// levels 3-4 and level 5 set their own values further down.
			hookoriginalpos.y = 216.8f;
			ArrowSign.SetActive (false);
			oceanfloor.transform.localPosition = new Vector3 (0, -1477, 0);

			//actual logic
			if (_currentQuestion.answer == ">")
			{
				// For > the correct fish q1 is below n. The int Random.Range excludes its max, so
				// n = 4 gives q1 in 1..3, while q2 and q3 come from 4..10 and fail the relation.
				// Each do-while redraws until the value differs from those already chosen.
				q1 = Random.Range (1, int.Parse(_currentQuestion.question));
				do {q2 = Random.Range (int.Parse(_currentQuestion.question) ,11);} while (q1 == q2);
				do {q3 = Random.Range (int.Parse(_currentQuestion.question) ,11);} while (q1 == q3 || q2 == q3);
			}
			
			if (_currentQuestion.answer == "<")
			{
				// For < q1 comes from n+1..9 and the others from 1..n; with n = 7, q1 is 8 or 9
				// and q2 and q3 fall in 1..7.
				q1 = Random.Range (int.Parse(_currentQuestion.question) + 1, 10);
				do {q2 = Random.Range (1, int.Parse(_currentQuestion.question)+1 );} while (q1 == q2);
				do {q3 = Random.Range (1, int.Parse(_currentQuestion.question)+1 );} while (q1 == q3 || q2 == q3);
			}
			
			if (_currentQuestion.answer == "=")
			{
				// For = q1 is n itself, and the others are any other values from 1 to 10.
				q1 = int.Parse(_currentQuestion.question);
				do {q2 = Random.Range (1,11);} while (q1 == q2);
				do {q3 = Random.Range (1,11);} while (q1 == q3 || q2 == q3);
			}
			// The correct value goes to the display label before sorting, because after sorting
			// its fish slot depends on the other values.
			correctfishlabel.text = q1.ToString ();
			
			int[] arr = { q1, q2, q3};
			int arrlen = 3;
			// Sorting ascending puts the smallest value on fish1 and the largest on fish3, so
			// which fish is correct changes from question to question.
			QuickSort_Recursive (arr, 0,arrlen-1);
			
			Debug.Log (arr[0].ToString());
			Debug.Log (arr[1].ToString());
			Debug.Log (arr[2].ToString());
			
			label1.text = arr [0].ToString ();
			label2.text = arr [1].ToString ();
			label3.text = arr [2].ToString ();
			
			// Each fish is sized by its value: 1-3 small, 4-6 medium, 7 and up large, with
			// collider offset, label position and font size set to match. Example: arr[0] = 5
			// makes fish1 424 by 220 with font size 100.
			if (arr [0] <= 3) {
				fish1.width = 211; fish1.height = 151;
				fish1.GetComponent<BoxCollider2D> ().offset = new Vector2 (30, 0);
				label1.transform.localPosition = new Vector3 (81,15, 0);
				label1.fontSize = 80;
			}
			
			if (arr [0] >= 4 && arr [0] <= 6) {
				fish1.width = 424; fish1.height = 220;
				fish1.GetComponent<BoxCollider2D> ().offset = new Vector2 (60, 0);
				label1.transform.localPosition = new Vector3 (137,15, 0);
				label1.fontSize = 100;
			}
			
			if (arr [0] >= 7) {
				fish1.width = 424; fish1.height = 304;
				fish1.GetComponent<BoxCollider2D> ().offset = new Vector2 (60, 0);
				label1.transform.localPosition = new Vector3 (186,15, 0);
				label1.fontSize = 140;
			}
			
			if (arr [1] <= 3) {
				fish2.width = 211; fish2.height = 151;
				// fish2, and fish4 further down, use negative collider offsets and label x,
				// mirroring fish1, fish3 and fish5; FixedUpdate also turns them the opposite way
				// at the screen edges.
				fish2.GetComponent<BoxCollider2D> ().offset = new Vector2 (-40, 0);
				label2.transform.localPosition = new Vector3 (-102,0, 0);
				label2.fontSize = 80;
			}
			
			if (arr [1] >= 4 && arr [1] <= 6) {
				fish2.width = 403; fish2.height = 295;
				fish2.GetComponent<BoxCollider2D> ().offset = new Vector2 (-40, 0);
				label2.transform.localPosition = new Vector3 (-180,0, 0);
				label2.fontSize = 100;
			}
			
			if (arr [1] >= 7) {
				fish2.width = 507; fish2.height = 363;
				fish2.GetComponent<BoxCollider2D> ().offset = new Vector2 (-40, 0);
				label2.transform.localPosition = new Vector3 (-180,0, 0);
				label2.fontSize = 140;
			}
			
			if (arr [2] <= 3) {
				fish3.width = 211; fish3.height = 151;
				fish3.GetComponent<BoxCollider2D> ().offset = new Vector2 (30, 0);
				label3.transform.localPosition = new Vector3 (81,15, 0);
				label3.fontSize = 80;
			}
			
			if (arr [2] >= 4 && arr [2] <= 6) {
				fish3.width = 424; fish3.height = 220;
				fish3.GetComponent<BoxCollider2D> ().offset = new Vector2 (60, 0);
				label3.transform.localPosition = new Vector3 (137,15, 0);
				label3.fontSize = 100;
			}
			
			if (arr [2] >= 7) {
				fish3.width = 424; fish3.height = 304;
				fish3.GetComponent<BoxCollider2D> ().offset = new Vector2 (60, 0);
				label3.transform.localPosition = new Vector3 (186,15, 0);
				label3.fontSize = 140;
			}
		}
		
		
		if (GetPlayingDifficultyLevel() == 3 || GetPlayingDifficultyLevel() == 4) {
			//config specifically for level 3&4
			hookoriginalpos.x = -3;
			// Levels 3 and 4 use four fish, a lower rest point, the arrow sign and a deeper ocean
			// floor.
			hookoriginalpos.y = 188f;
			ArrowSign.SetActive (true);
			oceanfloor.transform.localPosition = new Vector3 (0, -2060, 0);

			//actual logic
			if (_currentQuestion.answer == ">")
			{
				q1 = Random.Range (1, int.Parse(_currentQuestion.question));
				do {q2 = Random.Range (int.Parse(_currentQuestion.question) ,11);} while (q1 == q2);
				// q3 and q4 come from MathHelper.PickDistinctValue over the same bounds as q2,
				// with the values already chosen passed in.
				q3 = MathHelper.PickDistinctValue (int.Parse(_currentQuestion.question), 11, q1, q2);
				q3 = MathHelper.PickDistinctValue (int.Parse(_currentQuestion.question), 11, q1, q2);
				q4 = MathHelper.PickDistinctValue (int.Parse(_currentQuestion.question), 11, q1, q2, q3);
			}
			
			if (_currentQuestion.answer == "<")
			{
				q1 = Random.Range (int.Parse(_currentQuestion.question) + 1, 10);
				do {q2 = Random.Range (1, int.Parse(_currentQuestion.question)+1 );} while (q1 == q2);
				q3 = MathHelper.PickDistinctValue (1, int.Parse(_currentQuestion.question)+1, q1, q2);
				q4 = MathHelper.PickDistinctValue (1, int.Parse(_currentQuestion.question)+1, q1, q2, q3);
			}
			
			if (_currentQuestion.answer == "=")
			{
				q1 = int.Parse(_currentQuestion.question);
				do {q2 = Random.Range (1,11);} while (q1 == q2);
				do {q3 = Random.Range (1,11);} while (q1 == q3 || q2 == q3);
				// Each later value is redrawn until it differs from every earlier one.
				do {q4 = Random.Range (1,11);} while (q1 == q4 || q2 == q4 || q3 == q4);
			}
			
			correctfishlabel.text = q1.ToString ();
			int[] arr = { q1, q2, q3, q4};
			int arrlen = 4;
			QuickSort_Recursive (arr, 0,arrlen-1);
			
			label1.text = arr [0].ToString ();
			label2.text = arr [1].ToString ();
			label3.text = arr [2].ToString ();
			label4.text = arr [3].ToString ();
			
			if (arr [0] <= 3) {
				fish1.width = 211; fish1.height = 151;
				fish1.GetComponent<BoxCollider2D> ().offset = new Vector2 (30, 0);
				label1.transform.localPosition = new Vector3 (81,15, 0);
				label1.fontSize = 80;
			}
			
			if (arr [0] >= 4 && arr [0] <= 6) {
				fish1.width = 424; fish1.height = 220;
				fish1.GetComponent<BoxCollider2D> ().offset = new Vector2 (60, 0);
				label1.transform.localPosition = new Vector3 (137,15, 0);
				label1.fontSize = 100;
			}
			
			if (arr [0] >= 7) {
				fish1.width = 424; fish1.height = 304;
				fish1.GetComponent<BoxCollider2D> ().offset = new Vector2 (60, 0);
				label1.transform.localPosition = new Vector3 (186,15, 0);
				label1.fontSize = 140;
			}
			
			if (arr [1] <= 3) {
				fish2.width = 211; fish2.height = 151;
				fish2.GetComponent<BoxCollider2D> ().offset = new Vector2 (-40, 0);
				label2.transform.localPosition = new Vector3 (-102,0, 0);
				label2.fontSize = 80;
			}
			
			if (arr [1] >= 4 && arr [1] <= 6) {
				fish2.width = 403; fish2.height = 295;
				fish2.GetComponent<BoxCollider2D> ().offset = new Vector2 (-40, 0);
				label2.transform.localPosition = new Vector3 (-180,0, 0);
				label2.fontSize = 100;
			}
			
			if (arr [1] >= 7) {
				fish2.width = 507; fish2.height = 363;
				fish2.GetComponent<BoxCollider2D> ().offset = new Vector2 (-40, 0);
				label2.transform.localPosition = new Vector3 (-180,0, 0);
				label2.fontSize = 140;
			}
			
			if (arr [2] <= 3) {
				fish3.width = 211; fish3.height = 151;
				fish3.GetComponent<BoxCollider2D> ().offset = new Vector2 (30, 0);
				label3.transform.localPosition = new Vector3 (81,15, 0);
				label3.fontSize = 80;
			}
			
			if (arr [2] >= 4 && arr [2] <= 6) {
				fish3.width = 424; fish3.height = 220;
				fish3.GetComponent<BoxCollider2D> ().offset = new Vector2 (60, 0);
				label3.transform.localPosition = new Vector3 (137,15, 0);
				label3.fontSize = 100;
			}
			
			if (arr [2] >= 7) {
				fish3.width = 424; fish3.height = 304;
				fish3.GetComponent<BoxCollider2D> ().offset = new Vector2 (60, 0);
				label3.transform.localPosition = new Vector3 (186,15, 0);
				label3.fontSize = 140;
			}
			
			// fish4 uses the same size bands and mirrored offsets as fish2.
			if (arr [3] <= 3) {
				fish4.width = 211; fish4.height = 151;
				fish4.GetComponent<BoxCollider2D> ().offset = new Vector2 (-40, 0);
				label4.transform.localPosition = new Vector3 (-102,0, 0);
				label4.fontSize = 80;
			}
			
			if (arr [3] >= 4 && arr [3] <= 6) {
				fish4.width = 403; fish4.height = 295;
				fish4.GetComponent<BoxCollider2D> ().offset = new Vector2 (-40, 0);
				label4.transform.localPosition = new Vector3 (-180,0, 0);
				label4.fontSize = 100;
			}
			
			if (arr [3] >= 7) {
				fish4.width = 507; fish4.height = 363;
				fish4.GetComponent<BoxCollider2D> ().offset = new Vector2 (-40, 0);
				label4.transform.localPosition = new Vector3 (-180,0, 0);
				label4.fontSize = 140;
			}
		}
		
		if (GetPlayingDifficultyLevel() == 5) {
			//config specifically for level 5
			hookoriginalpos.x = -21;
			// Level 5 uses all five fish, its own rest x and y, and the deepest ocean floor.
			hookoriginalpos.y = 231;
			ArrowSign.SetActive (true);
			oceanfloor.transform.localPosition = new Vector3 (0, -2761, 0);

			//actual logic
			if (_currentQuestion.answer == ">")
			{
				q1 = Random.Range (1, int.Parse(_currentQuestion.question));
				do {q2 = Random.Range (int.Parse(_currentQuestion.question) ,11);} while (q1 == q2);
				q3 = MathHelper.PickDistinctValue (int.Parse(_currentQuestion.question), 11, q1, q2);
				q3 = MathHelper.PickDistinctValue (int.Parse(_currentQuestion.question), 11, q1, q2);
				q4 = MathHelper.PickDistinctValue (int.Parse(_currentQuestion.question), 11, q1, q2, q3);
				// q5 is drawn over the same bounds as q2, with q1 to q4 passed in.
				q5 = MathHelper.PickDistinctValue (int.Parse(_currentQuestion.question), 11, q1, q2, q3, q4);
			}
			
			if (_currentQuestion.answer == "<")
			{
				q1 = Random.Range (int.Parse(_currentQuestion.question) + 1, 10);
				do {q2 = Random.Range (1, int.Parse(_currentQuestion.question)+1 );} while (q1 == q2);
				q3 = MathHelper.PickDistinctValue (1, int.Parse(_currentQuestion.question)+1, q1, q2);
				q4 = MathHelper.PickDistinctValue (1, int.Parse(_currentQuestion.question)+1, q1, q2, q3);
				q5 = MathHelper.PickDistinctValue (1, int.Parse(_currentQuestion.question)+1, q1, q2, q3, q4);
			}
			
			if (_currentQuestion.answer == "=")
			{
				q1 = int.Parse(_currentQuestion.question);
				do {q2 = Random.Range (1,11);} while (q1 == q2);
				do {q3 = Random.Range (1,11);} while (q1 == q3 || q2 == q3);
				do {q4 = Random.Range (1,11);} while (q1 == q4 || q2 == q4 || q3 == q4);
				// With five values drawn from 1..10, the = case redraws until all five differ.
				do {q5 = Random.Range (1,11);} while (q1 == q5 || q2 == q5 || q3 == q5 || q4 == q5);
			}
			
			correctfishlabel.text = q1.ToString ();
			int[] arr = { q1, q2, q3, q4, q5};
			int arrlen = 5;
			QuickSort_Recursive (arr, 0,arrlen-1);
			
			label1.text = arr [0].ToString ();
			label2.text = arr [1].ToString ();
			label3.text = arr [2].ToString ();
			label4.text = arr [3].ToString ();
			label5.text = arr [4].ToString ();
			
			if (arr [0] <= 3) {
				fish1.width = 211; fish1.height = 151;
				fish1.GetComponent<BoxCollider2D> ().offset = new Vector2 (30, 0);
				label1.transform.localPosition = new Vector3 (81,15, 0);
				label1.fontSize = 80;
			}
			
			if (arr [0] >= 4 && arr [0] <= 6) {
				fish1.width = 424; fish1.height = 220;
				fish1.GetComponent<BoxCollider2D> ().offset = new Vector2 (60, 0);
				label1.transform.localPosition = new Vector3 (137,15, 0);
				label1.fontSize = 100;
			}
			
			if (arr [0] >= 7) {
				fish1.width = 424; fish1.height = 304;
				fish1.GetComponent<BoxCollider2D> ().offset = new Vector2 (60, 0);
				label1.transform.localPosition = new Vector3 (186,15, 0);
				label1.fontSize = 140;
			}
			
			if (arr [1] <= 3) {
				fish2.width = 211; fish2.height = 151;
				fish2.GetComponent<BoxCollider2D> ().offset = new Vector2 (-40, 0);
				label2.transform.localPosition = new Vector3 (-102,0, 0);
				label2.fontSize = 80;
			}
			
			if (arr [1] >= 4 && arr [1] <= 6) {
				fish2.width = 403; fish2.height = 295;
				fish2.GetComponent<BoxCollider2D> ().offset = new Vector2 (-40, 0);
				label2.transform.localPosition = new Vector3 (-180,0, 0);
				label2.fontSize = 100;
			}
			
			if (arr [1] >= 7) {
				fish2.width = 507; fish2.height = 363;
				fish2.GetComponent<BoxCollider2D> ().offset = new Vector2 (-40, 0);
				label2.transform.localPosition = new Vector3 (-180,0, 0);
				label2.fontSize = 140;
			}
			
			if (arr [2] <= 3) {
				fish3.width = 211; fish3.height = 151;
				fish3.GetComponent<BoxCollider2D> ().offset = new Vector2 (30, 0);
				label3.transform.localPosition = new Vector3 (81,15, 0);
				label3.fontSize = 80;
			}
			
			if (arr [2] >= 4 && arr [2] <= 6) {
				fish3.width = 424; fish3.height = 220;
				fish3.GetComponent<BoxCollider2D> ().offset = new Vector2 (60, 0);
				label3.transform.localPosition = new Vector3 (137,15, 0);
				label3.fontSize = 100;
			}
			
			if (arr [2] >= 7) {
				fish3.width = 424; fish3.height = 304;
				fish3.GetComponent<BoxCollider2D> ().offset = new Vector2 (60, 0);
				label3.transform.localPosition = new Vector3 (186,15, 0);
				label3.fontSize = 140;
			}
			
			if (arr [3] <= 3) {
				fish4.width = 211; fish4.height = 151;
				fish4.GetComponent<BoxCollider2D> ().offset = new Vector2 (-40, 0);
				label4.transform.localPosition = new Vector3 (-102,0, 0);
				label4.fontSize = 80;
			}
			
			if (arr [3] >= 4 && arr [3] <= 6) {
				fish4.width = 403; fish4.height = 295;
				fish4.GetComponent<BoxCollider2D> ().offset = new Vector2 (-40, 0);
				label4.transform.localPosition = new Vector3 (-180,0, 0);
				label4.fontSize = 100;
			}
			
			if (arr [3] >= 7) {
				fish4.width = 507; fish4.height = 363;
				fish4.GetComponent<BoxCollider2D> ().offset = new Vector2 (-40, 0);
				label4.transform.localPosition = new Vector3 (-180,0, 0);
				label4.fontSize = 140;
			}
			
			// fish5's small size uses a collider offset of 40, where fish1 and fish3 use 30.
			if (arr [4] <= 3) {
				fish5.width = 211; fish5.height = 151;
				fish5.GetComponent<BoxCollider2D> ().offset = new Vector2 (40, 0);
				label5.transform.localPosition = new Vector3 (81,15, 0);
				label5.fontSize = 80;
			}
			
			if (arr [4] >= 4 && arr [4] <= 6) {
				fish5.width = 424; fish5.height = 220;
				fish5.GetComponent<BoxCollider2D> ().offset = new Vector2 (60, 0);
				label5.transform.localPosition = new Vector3 (137,15, 0);
				label5.fontSize = 100;
			}
			
			if (arr [4] >= 7) {
				fish5.width = 424; fish5.height = 304;
				fish5.GetComponent<BoxCollider2D> ().offset = new Vector2 (60, 0);
				label5.transform.localPosition = new Vector3 (186,15, 0);
				label5.fontSize = 140;
			}
		}
		

		// The correct-answer display shows n and the relation phrase. The phrase label copies the
		// text and font style of the first question text label, so questiontextlabel must not be
		// empty.
		correctanswerlabel1.text = _currentQuestion.question;
		if (_currentQuestion.answer == ">") {
			foreach (UILabel el in questiontextlabel) {
				el.text = GameSetting.GetLocalizedString("is more than");
			}
			correctanswerlabel2.text = questiontextlabel[0].text;
			correctanswerlabel2.fontStyle = questiontextlabel[0].fontStyle;
			Debug.Log ("mor");
		} else if (_currentQuestion.answer == "<") {
			foreach (UILabel el in questiontextlabel) {
				el.text = GameSetting.GetLocalizedString("is less than");
			}
			correctanswerlabel2.text = questiontextlabel[0].text;
			correctanswerlabel2.fontStyle = questiontextlabel[0].fontStyle;
			Debug.Log ("les");
		} else if (_currentQuestion.answer == "=") {
			foreach (UILabel el in questiontextlabel) {
				el.text = GameSetting.GetLocalizedString("is equal to");
			}
			correctanswerlabel2.text = questiontextlabel[0].text;
			correctanswerlabel2.fontStyle = questiontextlabel[0].fontStyle;
			Debug.Log ("eql");
		}
		// Boatanim follows the level, so level 3 uses BoatsAnimator[2]; for a level outside 1 to 5
		// the previous Boatanim stays in use.
		if (GetPlayingDifficultyLevel() == 1)
			Boatanim =BoatsAnimator[0];
		
		if (GetPlayingDifficultyLevel() == 2)
			Boatanim =BoatsAnimator[1];
		
		if (GetPlayingDifficultyLevel() == 3)
			Boatanim =BoatsAnimator[2];
		
		if (GetPlayingDifficultyLevel() == 4)
			Boatanim =BoatsAnimator[3];
		
		if (GetPlayingDifficultyLevel() == 5)
			Boatanim =BoatsAnimator[4];

		// Everything above happens at once; the timed reveal and the enabling of input happen in
		// this coroutine.
		StartCoroutine (RunAnimationOfInitializingQuestion ());
	}
	
	/// <summary>
	/// Builds the fixed tutorial question and resets tutorialonce so the first press advances a
	/// step. It then shows step 0, after which GoToNextTutorialStep leaves tutorialIndex at 1.
	/// </summary>
	protected override void ProceedToGameTutorial() {
		InitializeQuestion();
		tutorialonce = false;
		tutorialIndex = 0;
		GoToNextTutorialStep();
	}

	protected override void ProceedToPlayingGame() {
		StartGame();
	}
	
	protected override void OnAnswerSubmitted() {
	}
	
	protected override void RunSubmittingAnswer() {
		StartCoroutine(RunAnimationOfSubmittingAnswer());
	}
	
	protected override void RunSubmittingAnswerForTutorial() {
		StartCoroutine(RunAnimationOfSubmittingAnswerDuringTutorial());
	}
	
	/// <summary>
	/// Moving to the next question reuses InitializeQuestion; no separate transition is run here.
	/// </summary>
	protected override void RunNextQuestionAnimation() {
		InitializeQuestion();
	}
	
	/// <summary>
	/// Five offline questions, one per difficulty from 1 to 5, read in order by
	/// GetCurrentQuestionIndex when useDummyData is set.
	/// </summary>
	protected override void GenerateDummyQuestions() {

		dummyQuestionList = new List<ResponseQuestion_P279>();

		ResponseQuestion_P279 response1 = new ResponseQuestion_P279();
		response1.id = "1";
		response1.question = "5";
		response1.answer = "=";
		response1.difficulty = "1";
		dummyQuestionList.Add(response1);
		
		ResponseQuestion_P279 response2 = new ResponseQuestion_P279();
		response2.id = "2";
		response2.question = "7";
		response2.answer = "<";
		response2.difficulty = "2";
		dummyQuestionList.Add(response2);
		
		ResponseQuestion_P279 response3 = new ResponseQuestion_P279();
		response3.id = "3";
		response3.question = "5";
		response3.answer = "=";
		response3.difficulty = "3";
		dummyQuestionList.Add(response3);
		
		ResponseQuestion_P279 response4 = new ResponseQuestion_P279();
		response4.id = "4";
		response4.question = "6";
		response4.answer = "<";
		response4.difficulty = "4";
		dummyQuestionList.Add(response4);
		
		ResponseQuestion_P279 response5 = new ResponseQuestion_P279();
		response5.id = "5";
		response5.question = "2";
		response5.answer = ">";
		response5.difficulty = "5";
		dummyQuestionList.Add(response5);
	}

	/// <summary>
	/// Runs each physics step: it plays the wave sound on a timer, lowers or raises the hook, and
	/// scrolls the view on deep levels. It also turns fish at the screen edges, submits a hooked
	/// fish once the hook is back at rest, rerolls swim speeds and runs the idle hand hint.
	/// Time.deltaTime here returns the fixed step.
	/// </summary>
	void FixedUpdate() {
		timer2 += Time.deltaTime;
		// timer2 is reset to 0 rather than reduced by wavetime, so time left over past the 9 s
		// mark is dropped.
		if (timer2 >= wavetime) {
			timer2 = 0f;
			GetSoundManager().PlaySoundEffect(wavesound, 1f);
		}

		// The hook moves down only while the button is held, input is on and the hint is fully
		// hidden at scale zero.
		if (Input.GetMouseButton (0) && input&& hint.transform.localScale==new Vector3(0,0,0)) {
			// The collider stays off on the way down and comes back on in the rising branch below.
			GameHookcoll.enabled = false;
			hand.SetActive (false);
			handtimer = 0;
			handbool = true;
			// The first press after ProceedToGameTutorial advances the tutorial; outside tutorial
			// status GoToNextTutorialStep does nothing.
			if(!tutorialonce){
				tutorialonce=true;
				GoToNextTutorialStep();
			}

				  //AD INPUT
				  if (GameHook.transform.localPosition.y-20 <=-1350 && GetPlayingDifficultyLevel() == 1)
			{
				// The hook falls 8 units per step, and when the next step would come within 20 of
				// the level's floor it snaps onto the floor. The floors are -1350 for levels 1-2,
				// -1965 for levels 3-4 and -2425 for level 5. Example on level 1: y = -1335 gives
				// -1355 ≤ -1350, so y becomes -1350 and the loop sound stops.
				GameHook.transform.localPosition = new Vector3 (GameHook.transform.localPosition.x, -1350);
				reelinloop.enabled = false;
			} else if (GameHook.transform.localPosition.y-20 <=-1350 && GetPlayingDifficultyLevel() == 2)
			{
				GameHook.transform.localPosition = new Vector3 (GameHook.transform.localPosition.x, -1350);
				reelinloop.enabled = false;
			}else if (GameHook.transform.localPosition.y-20 <=-1965 && GetPlayingDifficultyLevel() == 3)
			{
				GameHook.transform.localPosition = new Vector3 (GameHook.transform.localPosition.x, -1965);
				reelinloop.enabled = false;
			}else if (GameHook.transform.localPosition.y-20 <=-1965 && GetPlayingDifficultyLevel() == 4)
			{
				GameHook.transform.localPosition = new Vector3 (GameHook.transform.localPosition.x, -1965);
				reelinloop.enabled = false;
			}else if (GameHook.transform.localPosition.y-20 <=-2425 && GetPlayingDifficultyLevel() == 5)
			{
				GameHook.transform.localPosition = new Vector3 (GameHook.transform.localPosition.x, -2425);
				reelinloop.enabled = false;
			}else{
				// Above the floor the hook drops 8 units; the descending loop plays and the rising
				// loop is off.
				GameHook.transform.localPosition = new Vector3 (GameHook.transform.localPosition.x, GameHook.transform.localPosition.y - 8);
				reelinloop.enabled = true;
				reeloutloop.enabled = false;
			}
			
			// On levels 3 and 4, once the hook is below -710, this object moves down by inte per
			// step and stops at -1.4; level 5 does the same with a -1.9 limit.
			if (GetPlayingDifficultyLevel() == 3 || GetPlayingDifficultyLevel() == 4) {
				if (GameHook.transform.localPosition.y <= -710) {
					if (transform.localPosition.y - inte <= -1.4f) {
						transform.localPosition = new Vector3 (transform.localPosition.x, -1.4f);
					} else {
						transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y - inte);
					}
				}
			} 

			if (GetPlayingDifficultyLevel() == 5) {
				if (GameHook.transform.localPosition.y <= -710) {
					if (transform.localPosition.y - inte <= -1.9f) {
						transform.localPosition = new Vector3 (transform.localPosition.x, -1.9f);
					} else {
						transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y - inte);
					}
				}
			}

		} else if(gamestart){
			// Without the button, once gamestart is set, the hook rises 13 per step and snaps
			// exactly onto hookoriginalpos when within 13. That snap is what lets the equality
			// checks for hooked fish below succeed.
			if (GameHook.transform.localPosition.y + 13 >= hookoriginalpos.y){
				GameHook.transform.localPosition = hookoriginalpos;
				reeloutloop.enabled = false;
			} else {
				GameHook.transform.localPosition = new Vector3 (GameHook.transform.localPosition.x, GameHook.transform.localPosition.y + 13);
				reeloutloop.enabled = true;
				reelinloop.enabled = false;
				GameHookcoll.enabled = true;
			}
			
			// On the way up this object moves back up by inte per step, capped at -0.6. This
			// starts once the hook is above -1155 on levels 2-3, or above -1660 on levels 4-5.
			if (GetPlayingDifficultyLevel() == 2 || GetPlayingDifficultyLevel() == 3) {
				if (GameHook.transform.localPosition.y >= -1155) {
					if (transform.localPosition.y + inte > -0.6f) {
						transform.localPosition = new Vector3 (transform.localPosition.x, -0.6f);
					} else {
						transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + inte);
					}
				}
			} else if (GetPlayingDifficultyLevel() == 4 || GetPlayingDifficultyLevel() == 5) {
                if (GameHook.transform.localPosition.y >= -1660)
                {
					if (transform.localPosition.y + inte > -0.6f) {
						transform.localPosition = new Vector3 (transform.localPosition.x, -0.6f);
					} else {
						transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y + inte);
					}
				}
			}
		}
		
		
		// At x ≤ -1250 or x ≥ 1250 an unhooked fish turns to face back by setting its y rotation
		// and its wobble tween range, and its label gets the same rotation. fish1, fish3 and fish5
		// face 180 at the left edge; fish2 and fish4 face 0 there.
		if (fish1.transform.localPosition.x <= -1250 && fish1hooked == false) {
			fish1.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
			label1.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
			fish1tweenrot.from = new Vector3 (0, 180, 0);
			fish1tweenrot.to = new Vector3 (0, 140, 0);
		} else if (fish1.transform.localPosition.x >= 1250 && fish1hooked == false) {
			fish1.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
			label1.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
			fish1tweenrot.from = new Vector3 (0, 0, 0);
			fish1tweenrot.to = new Vector3 (0, 40, 0);
		}

		if (fish2.transform.localPosition.x <= -1250 && fish2hooked == false) {
			fish2.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
			label2.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
			fish2tweenrot.from = new Vector3 (0, 0, 0);
			fish2tweenrot.to = new Vector3 (0, 40, 0);
		} else if (fish2.transform.localPosition.x >= 1250 && fish2hooked == false) {
			fish2.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
			label2.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
			fish2tweenrot.from = new Vector3 (0, 180, 0);
			fish2tweenrot.to = new Vector3 (0, 140, 0);
		}
		
		if (fish3.transform.localPosition.x <= -1250 && fish3hooked == false) {
			fish3.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
			label3.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
			fish3tweenrot.from = new Vector3 (0, 180, 0);
			fish3tweenrot.to = new Vector3 (0, 140, 0);
		} else if (fish3.transform.localPosition.x >= 1250 && fish3hooked == false) {
			fish3.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
			label3.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
			fish3tweenrot.from = new Vector3 (0, 0, 0);
			fish3tweenrot.to = new Vector3 (0, 40, 0);
		}

		if (fish4.transform.localPosition.x <= -1250 && fish4hooked == false) {
			fish4.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
			label4.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
			fish4tweenrot.from = new Vector3 (0, 0, 0);
			fish4tweenrot.to = new Vector3 (0, 40, 0);
		} else if (fish4.transform.localPosition.x >= 1250 && fish4hooked == false) {
			fish4.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
			label4.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
			fish4tweenrot.from = new Vector3 (0, 180, 0);
			fish4tweenrot.to = new Vector3 (0, 140, 0);
		}
		
		if (fish5.transform.localPosition.x <= -1250 && fish5hooked == false) {
			fish5.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
			label5.transform.localRotation = Quaternion.Euler (new Vector3 (0, 180, 0));
			fish5tweenrot.from = new Vector3 (0, 180, 0);
			fish5tweenrot.to = new Vector3 (0, 140, 0);
		} else if (fish5.transform.localPosition.x >= 1250 && fish5hooked == false) {
			fish5.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
			label5.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 0));
			fish5tweenrot.from = new Vector3 (0, 0, 0);
			fish5tweenrot.to = new Vector3 (0, 40, 0);
		}
		
		
		// A hooked fish loses its bubble and swings through -60 to -120 on z over 0.5 s while
		// being pulled up; fish2 and fish4 use +60 to +120.
		if (fish1hooked == true) {
			fish1bubble.SetActive(false);
			fish1tweenrot.from = new Vector3 (0, 0, -60);
			fish1tweenrot.to = new Vector3 (0, 0, -120);
			fish1tweenrot.duration = 0.5f;
			
			// With the hook back at rest, the fish's label value becomes answerchosen and hooknum
			// records which fish it was for the wrong-answer animation. SubmitAnswer follows, and
			// clearing the flag keeps the fish from submitting again on the next step.
			if (GameHook.transform.localPosition == hookoriginalpos) {
				answerchosen = int.Parse (label1.text);
				GetSoundManager().PlaySoundEffect(FishOutWater, 1f);
				hooknum = 1;
				SubmitAnswer();
				fish1hooked = false;
			}
		}
		
		if (fish2hooked == true) {
			fish2bubble.SetActive(false);
			fish2tweenrot.from = new Vector3 (0, 0, 60);
			fish2tweenrot.to = new Vector3 (0, 0, 120);
			fish2tweenrot.duration = 0.5f;
			
			if (GameHook.transform.localPosition == hookoriginalpos) {
				GetSoundManager().PlaySoundEffect(FishOutWater, 1f);
				answerchosen = int.Parse (label2.text);
				hooknum = 2;
				SubmitAnswer();
				fish2hooked = false;
			}
		}
		
		if (fish3hooked == true) {
			fish3bubble.SetActive(false);
			fish3tweenrot.from = new Vector3 (0, 0, -60);
			fish3tweenrot.to = new Vector3 (0, 0, -120);
			fish3tweenrot.duration = 0.5f;
			
			if (GameHook.transform.localPosition == hookoriginalpos) {
				GetSoundManager().PlaySoundEffect(FishOutWater, 1f);
				answerchosen = int.Parse (label3.text);
				hooknum = 3;
				SubmitAnswer();
				fish3hooked = false;
			}
		}
		
		if (fish4hooked == true) {
			fish4bubble.SetActive(false);
			fish4tweenrot.from = new Vector3 (0, 0, 60);
			fish4tweenrot.to = new Vector3 (0, 0, 120);
			fish4tweenrot.duration = 0.5f;
			
			if (GameHook.transform.localPosition == hookoriginalpos) {
				GetSoundManager().PlaySoundEffect(FishOutWater, 1f);
				answerchosen = int.Parse (label4.text);
				hooknum = 4;
				SubmitAnswer();
				fish4hooked = false;
			}
		}
		
		if (fish5hooked == true) {
			fish5bubble.SetActive(false);
			fish5tweenrot.from = new Vector3 (0, 0, -60);
			fish5tweenrot.to = new Vector3 (0, 0, -120);
			fish5tweenrot.duration = 0.5f;
			
			if (GameHook.transform.localPosition == hookoriginalpos) {
				GetSoundManager().PlaySoundEffect(FishOutWater, 1f);
				answerchosen = int.Parse (label5.text);
				hooknum = 5;
				SubmitAnswer();
				fish5hooked = false;
			}
		}
		
		
		// Each edge crossing gives the fish a new swim duration; the int overload of Random.Range
		// excludes 8, so the duration is 5, 6 or 7 seconds.
		if (fish1.transform.localPosition.x >= 1250) {
			fish1tweenpos.duration = Random.Range (5, 8);
		}
		
		if (fish1.transform.localPosition.x <= -1250) {
			fish1tweenpos.duration = Random.Range (5, 8);
		}
		
		if (fish2.transform.localPosition.x >= 1250) {
			fish2tweenpos.duration = Random.Range (5, 8);
		}
		
		if (fish2.transform.localPosition.x <= -1250) {
			fish2tweenpos.duration = Random.Range (5, 8);
		}
		
		if (fish3.transform.localPosition.x >= 1250) {
			fish3tweenpos.duration = Random.Range (5, 8);
		}
		
		if (fish3.transform.localPosition.x <= -1250) {
			fish3tweenpos.duration = Random.Range (5, 8);
		}
		
		if (fish4.transform.localPosition.x >= 1250) {
			fish4tweenpos.duration = Random.Range (5, 8);
		}
		
		if (fish4.transform.localPosition.x <= -1250) {
			fish4tweenpos.duration = Random.Range (5, 8);
		}
		
		if (fish5.transform.localPosition.x >= 1250) {
			fish5tweenpos.duration = Random.Range (5, 8);
		}
		
		if (fish5.transform.localPosition.x <= -1250) {
			fish5tweenpos.duration = Random.Range (5, 8);
		}


		// The idle timer counts only while no button is held and no fish is hooked. After 5 s on
		// level 1, or 10 s otherwise, the hand appears and counting stops. It resumes when
		// handbool is set again by a press, a new question or the end of answer feedback.
		if (handbool) {
			if (!Input.GetMouseButton(0) && fish1hooked ==false && fish2hooked ==false &&fish3hooked ==false &&fish4hooked ==false &&fish5hooked ==false){
				handtimer += Time.deltaTime;
			}
			if(handtimer >= 5 && GetPlayingDifficultyLevel() == 1){
				handbool = false;
				handtimer= 0;
				hand.SetActive (true);
			}else if(handtimer >= 10){
				handbool = false;
				handtimer= 0;
				hand.SetActive (true);
			}
		}
	}
	
	/// <summary>
	/// Speaks the tapped fish's number through the number voice-over handler, keyed by its decimal
	/// text.
	/// </summary>
	public void OnClickFish(int num) {

		int fishNumber = num;
		Debug.Log ("fish number: " + fishNumber);
		numberVoiceOverHandler.PlayVoiceOverByContext(fishNumber.ToString());
	}
	
	/// <summary>
	/// Partitions numbers[left..right] around the value of the first element: the indices move
	/// inward past smaller and larger values and swap out-of-place pairs until they meet. It
	/// returns the final right index, where the pivot value sits. Example [7, 2, 9]: 7 and 2 swap
	/// to give [2, 7, 9], and the call returns 1.
	/// </summary>
	public static int Partition(int[] numbers, int left, int right) {
		int pivot = numbers[left];
		while (true) {
			while (numbers[left] < pivot) {
				left++;
			}
			
			while (numbers[right] > pivot) {
				right--;
			}
			
			if (left < right) {
				int temp = numbers[right];
				numbers[right] = numbers[left];
				numbers[left] = temp;
			} else {
				return right;
			}
		}
	}

	/// <summary>
	/// Sorts arr[left..right] ascending in place. It partitions, recurses left of the pivot when
	/// pivot &gt; 1, and recurses right of it when at least two elements remain there. For [7, 2,
	/// 9] the partition returns 1, neither recursion runs, and the result is [2, 7, 9].
	/// </summary>
	public static void QuickSort_Recursive(int[] arr, int left, int right) {
		if (left < right) {
			int pivot = Partition(arr, left, right);
			
			if (pivot > 1) {
				QuickSort_Recursive(arr, left, pivot - 1);
			}
			
			if (pivot + 1 < right) {
				QuickSort_Recursive(arr, pivot + 1, right);
			}
		}
	}

	/// <summary>
	/// Plays the boat entrance from its first frame and shows the current level's props. After 1.5
	/// s it starts the intro (first question, intro not yet played) or the question voice-over.
	/// About 4.5 s after the start the fish swim, the hook is in place and input is enabled.
	/// </summary>
	IEnumerator RunAnimationOfInitializingQuestion() {
		Boatanim.Play ("BoatIn", 0, 0f);
		Debug.Log (GetPlayingDifficultyLevel());

		if (GetPlayingDifficultyLevel() == 1)
			level1stuff.SetActive (true);
		
		if (GetPlayingDifficultyLevel() == 2)
			level2stuff.SetActive (true);
		
		if (GetPlayingDifficultyLevel() == 3)
			level3stuff.SetActive (true);
		
		if (GetPlayingDifficultyLevel() == 4)
			level4stuff.SetActive (true);
		
		if (GetPlayingDifficultyLevel() == 5)
			level5stuff.SetActive (true);
		
		yield return new WaitForSeconds (1.5f);

        if (GetCurrentQuestionIndex() == 0 && isIntro)
        {
            StartCoroutine(RunIntroAudio());
        }
        else
        {
            StartCoroutine(RunQuestionAudio());
        }
        isAbleQuestionAudio = true;

        AnimHook.SetActive(false);
		GameHook.SetActive(true);
		// The playable hook starts at the level's rest point set in InitializeQuestion.
		GameHook.transform.localPosition = hookoriginalpos;

		yield return new WaitForSeconds (2);
		fish1tweenpos.enabled =fish2tweenpos.enabled=fish3tweenpos.enabled=fish4tweenpos.enabled=fish5tweenpos.enabled=true;
		// Restarts this object's own position tween from its start value.
		gameObject.transform.GetComponent<TweenPosition>().ResetToBeginning();
		gameObject.transform.GetComponent<TweenPosition>().PlayForward();
		AnimHook.SetActive(false);
		GameHook.SetActive(true);
		GameHook.transform.localPosition = hookoriginalpos;	
		yield return new WaitForSeconds (1);
		// From here FixedUpdate accepts presses; the hand idle timer restarts, and adaptive mode
		// is told the question can now be answered.
		gamestart = input = true;	
		hand.SetActive (false);
		handtimer = 0;
		handbool = true;

		if(GameSetting.IsAdaptiveLearningMode()) {
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}
	}
	
	/// <summary>
	/// Scores answerchosen against the current question, records it, and plays correct or wrong
	/// feedback. It then waits, updates the progress bar, and in normal mode updates the score
	/// before moving on or ending. Question audio and the hand hint stay off until it finishes.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswer() {
        bool isAnswerCorrect = false;
        isAbleQuestionAudio = false;
		handbool = false;
		JsonAnswer userAnswer = new JsonAnswer();
		ResponseQuestion_P279 _currentQuestion = GetCurrentQuestion();
		
		// The relation reads "n is less than, more than or equal to the chosen value". With n = 4
		// and >, a caught 2 is correct because 4 > 2, and a caught 6 is wrong.
		if (_currentQuestion.answer == "<" && int.Parse(_currentQuestion.question) < answerchosen) {
			isAnswerCorrect = true;
		} if (_currentQuestion.answer == ">" && int.Parse(_currentQuestion.question) > answerchosen) {
			isAnswerCorrect = true;
		} if (_currentQuestion.answer == "=" && int.Parse(_currentQuestion.question) == answerchosen) {
			isAnswerCorrect = true;
		}
		
		if (isAnswerCorrect) {
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
			IncreaseUserCorrectCount();
			// Each answer is recorded with correct as "1" or "0", the question id and the chosen
			// value as text.
			userAnswer.correct = "1";
			userAnswer.question_id = _currentQuestion.id;
			userAnswer.answer = answerchosen.ToString();
			AddUserAnswerIntoList(userAnswer);
			ShowCorrect();
		} else {
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);

			// The caught fish stops tweening and its Animator takes over for the escape; hooknum
			// names the fish last submitted from FixedUpdate.
			if (hooknum == 1) {
				fish1tweenpos.enabled = false;
				fish1tweenrot.enabled = false;
				fish1anim.enabled = true;
			}
			
			if (hooknum == 2) {
				fish2tweenpos.enabled = false;
				fish2tweenrot.enabled = false;
				fish2anim.enabled = true;
			}
			
			if (hooknum == 3) {
				fish3tweenpos.enabled = false;
				fish3tweenrot.enabled = false;
				fish3anim.enabled = true;
			}
			
			if (hooknum == 4) {
				fish4tweenpos.enabled = false;
				fish4tweenrot.enabled = false;
				fish4anim.enabled = true;
			}
			
			if (hooknum == 5) {
				fish5tweenpos.enabled = false;
				fish5tweenrot.enabled = false;
				fish5anim.enabled = true;
			}

			yield return new WaitForSeconds (1f);
			GetSoundManager().PlaySoundEffect(FishEscape, 1f);
			
			yield return new WaitForSeconds (1f);
			
			Boatanim.Play ("BoatWrong_Proto");
			
			yield return new WaitForSeconds (0.5f);
			showcorrect.ResetToBeginning ();
			showcorrect.enabled = true;

			userAnswer.correct = "0";
			userAnswer.question_id = _currentQuestion.id;
			userAnswer.answer = answerchosen.ToString();
			AddUserAnswerIntoList(userAnswer);

			ShowWrong();

            yield return new WaitForSeconds(1.45f);
            // The correct-answer panel slides in from x 2000 to the centre and stays for 2 s after
            // the tween plus 0.25 s. It then slides out to -2000 and is hidden.
            correctAnsDisplay.panel.gameObject.SetActive(true);
            //move in
            correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

            //wait until complete
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
            
            //show
            yield return new WaitForSeconds(2f);

            //move out
            correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
            correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
            correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
            correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
            yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);

            correctAnsDisplay.panel.gameObject.SetActive(false);

        }

		// Deactivating and then activating the transition object runs its enable logic again, even
		// if it was already active.
		transition.SetActive (false);

        transition.SetActive(true);
        
        yield return new WaitForSeconds (0.5f);
		
		if (GameSetting.IsNormalGameMode()) {
			yield return new WaitForSeconds (1.5f);
		} else if(GameSetting.IsAdaptiveLearningMode()) {
			// In adaptive mode the wait lasts until the adaptive feedback controller stops
			// animating, checked once per frame.
			do {
				yield return null;
			} while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
		}

		// The progress bar is updated in both modes, after the feedback wait.
		UpdateCurrentQuestionInProgressBar (isAnswerCorrect, userAnswer.question_id, userAnswer.answer);

		if(GameSetting.IsNormalGameMode()) {
			// In normal mode the score update finishes before the game moves on. A wrong answer in
			// accuracy mode ends the game and resets the correct count.
			yield return StartCoroutine( UpdateUserScore() );

			if (!isAnswerCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY){
                ResetUserCorrectCount();
				EndGame ();
			} else {
				NextQuestion ();
			}
		}
		// In adaptive mode NextQuestion is not called here; the next InitializeQuestion comes
		// through the callbacks set in SetUpGame.
		handbool = true;
	}

	/// <summary>
	/// Tutorial answers are judged only against 6, the value of the fixed tutorial question. A
	/// correct catch shows success and jumps to tutorial step 8. A wrong one plays the escape,
	/// turns the eyebrow and mouth 180 degrees, and goes back to step 2 with the question set up
	/// again.
	/// </summary>
	IEnumerator RunAnimationOfSubmittingAnswerDuringTutorial() {
		bool isAnswerCorrect = false;
		
		// One frame passes before the answer is judged.
		yield return null;
		if (answerchosen == 6) {
			isAnswerCorrect = true;
		} else {
			isAnswerCorrect = false;
		}
		
		if (isAnswerCorrect) {
			GetSoundManager().PlaySoundEffect(winningSoundClip, 1f);
			
			ShowCorrect();
			
			yield return new WaitForSeconds (2.5f);
			transition.SetActive (false);
			transition.SetActive (true); 
			yield return new WaitForSeconds (0.5f);
			
			NextQuestion ();
			// GoToNextTutorialStep shows step 8 if the list has more than eight entries; otherwise
			// it ends the tutorial and starts the game.
			tutorialIndex = 8;
			tutorialsuccess.SetActive (true);
			GoToNextTutorialStep();
		} else {
			GetSoundManager().PlaySoundEffect(losingSoundClip, 1f);
			
			if (hooknum == 1) {
				fish1tweenpos.enabled = false;
				fish1tweenrot.enabled = false;
				fish1anim.enabled = true;
			}
			
			if (hooknum == 2) {
				fish2tweenpos.enabled = false;
				fish2tweenrot.enabled = false;
				fish2anim.enabled = true;
			}
			
			if (hooknum == 3) {
				fish3tweenpos.enabled = false;
				fish3tweenrot.enabled = false;
				fish3anim.enabled = true;
			}
			
			if (hooknum == 4) {
				fish4tweenpos.enabled = false;
				fish4tweenrot.enabled = false;
				fish4anim.enabled = true;
			}
			
			if (hooknum == 5) {
				fish5tweenpos.enabled = false;
				fish5tweenrot.enabled = false;
				fish5anim.enabled = true;
			}
			
			yield return new WaitForSeconds (2f);
			eyebrow.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 180));
			mouth.transform.localRotation = Quaternion.Euler (new Vector3 (0, 0, 180));
			
			yield return new WaitForSeconds (0.5f);
			showcorrect.ResetToBeginning ();
			showcorrect.enabled = true;
			
			ShowWrong();
			
			yield return new WaitForSeconds (2.5f);
			transition.SetActive (false);
			transition.SetActive (true); 
			yield return new WaitForSeconds (0.5f);

			// Step 2 is shown again and the question is rebuilt, so the player retries the same
			// fixed question.
			tutorialIndex = 2;
			
			GoToNextTutorialStep();
			RunNextQuestionAnimation();
		}
		
	}

	/// <summary>
	/// Yields once and does nothing else.
	/// </summary>
	IEnumerator RunAnimationOfShowingNextQuestion() {
		yield return null;

		
	}

	/// <summary>
	/// Does nothing outside tutorial status. It hides every step object and shows the one at
	/// tutorialIndex. Once the index passes the end of the list, it shows the success object,
	/// starts the game and builds the first real question. The index grows by one after each call,
	/// so successive calls from 0 show steps 0, 1, 2.
	/// </summary>
	public void GoToNextTutorialStep() {
		if (GetCurrentGameStatus() == GameStatus.TUTORIAL) {
			
			foreach (GameObject el in tutorialStepObjectList) {
				el.SetActive (false);
			}
			
			if (tutorialIndex < tutorialStepObjectList.Count) {
				tutorialStepObjectList [tutorialIndex].SetActive (true);
			} else {
				Debug.Log (tutorialIndex.ToString() + "gg");
				tutorialsuccess.SetActive (true);
				StartGame ();
				InitializeQuestion ();
				playedtutorial = true;
			}
			
			tutorialIndex++;
		}
	}

	/// <summary>
	/// Top-level JSON response; data carries the question lists.
	/// </summary>
	public class JsonResponse_P279 : JsonResponse {
		public ResponseData_P279 data { get; set; } 
	}
	
	/// <summary>
	/// questions is the flat list used in normal mode; all_questions groups questions by difficulty
	/// for adaptive mode and for the per-difficulty counts.
	/// </summary>
	public class ResponseData_P279 : ResponseData {
		public List<ResponseQuestion_P279> questions { get; set; }
		public List<ResponseQuestion_P279_Question> all_questions { get; set; }
	}

	/// <summary>
	/// One difficulty group: the difficulty as a string and the questions in it.
	/// </summary>
	public class ResponseQuestion_P279_Question {
		public string difficulty { get; set; }
		public List<ResponseQuestion_P279> questions { get; set; }
	}
	
	/// <summary>
	/// Adds nothing to ResponseQuestion; this file reads id, question, answer and difficulty from
	/// it as strings.
	/// </summary>
	public class ResponseQuestion_P279 : ResponseQuestion {
	}

}
