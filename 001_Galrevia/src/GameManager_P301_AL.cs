/*
 * Runs a two-stage fraction and decimal mini-game for the planet layouts "301" and "305" on top of
 * a base game manager whose overrides drive the flow. Game start, the tutorial, the next-question
 * hook or adaptive-learning callbacks reach InitializeQuestion, which runs Question_SetUp. That
 * method reads the current question, builds three answer batteries, resets tweens and starts
 * Anim_Start, which plays the intro and then opens input. The public coroutine Anim_ToPart2 checks
 * the dropped battery against answer1, then either returns it or moves on to a second stage: a
 * knob sum on "301", or a lever-driven track on "305" animated by Anim_Tracks. Anim_Submit scores
 * the second stage and hands off to Question_Submit, which records the answer, shows the reveal
 * panel on a miss, and then moves on or ends the game. bool_Submitting is the shared lock:
 * coroutines set it while they animate, and Update, Button_Pressed, Anim_Submit and Anim_Tracks
 * all read it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using UnityEngine;

public class GameManager_P301_AL : GameManager_ZapZapMath {
	/// <summary>
	/// Read by GetCurrentQuestion in the tutorial or in dummy-data mode; GenerateDummyQuestions
	/// fills it with five entries whose ids are "0" to "4".
	/// </summary>
	List<GameManager_P301_AL.ResponseQuestion_P301> dummyQuestionList;
	/// <summary>
	/// Parsed server response; it stays null until DeserializeObjectFromJson runs, and
	/// Question_SetUp uses that null to choose dummy questions.
	/// </summary>
	GameManager_P301_AL.JsonResponse_P301 questionData;

	/// <summary>
	/// question1 and answer1 always hold the same first-stage string ("numerator/denominator" on
	/// "301", an expression on "305"); question2 is the second addend on "301" and answer2 is the
	/// sum over 100.
	/// </summary>
	string question1;
	string question2;
	string answer1;
	string answer2;
	/// <summary>
	/// Difficulty as a string; "1" on "301" means a single stage, and any other value adds the knob
	/// stage.
	/// </summary>
	string difficulty;
	/// <summary>
	/// Text recorded as the user's answer by Question_Submit; Anim_Submit sets it from the knob
	/// labels or from the world offset.
	/// </summary>
	string submission;

	/// <summary>
	/// Set by Anim_Submit or Anim_ToPart2 and read by Question_Submit to choose feedback, scoring
	/// and the reveal panel.
	/// </summary>
	bool bool_QuestionCorrect;
	/// <summary>
	/// True while any animation runs. It blocks the hint hand, Button_Pressed, a second Anim_Submit
	/// and the Anim_Tracks loop. OnStart sets it so that nothing reacts before Anim_Start finishes.
	/// </summary>
	public bool bool_Submitting;

	AudioSource audioSource;
	/// <summary>
	/// Number of ruler divisions on "305". Question_SetUp sets it to 10 or 100 each question,
	/// overwriting any value set in the inspector.
	/// </summary>
	public int maxTracks;

	// Unique
	float handTimer;
	/// <summary>
	/// Idle seconds before the hint hand shows: 5 for difficulty "1", otherwise 10, set in
	/// Question_SetUp.
	/// </summary>
	float handDuration;
	/// <summary>
	/// Chooses which drag hint Update plays; Anim_ToPart2 sets it and Question_SetUp clears it.
	/// </summary>
	bool isPart2;

	public UILabel a_LabelU;
	public UILabel a_LabelD;
	public GameObject panel_Game;

	public GameObject character;
	public GameObject battery_Parent;
	public GameObject battery;
	public GameObject battery_Part2;
	public GameObject knob;
	public GameObject machine1;
	public GameObject machine1_Hider;
	public GameObject machine1_Indicator;
	public GameObject machine1_100Indicator;
	public GameObject machine2;
	public GameObject button_Submit;
	public GameObject ruler;
	public GameObject ruler_Track;
	public GameObject controlPanel_Parent;
	public GameObject submittedBattery;

	/// <summary>
	/// Its vehicleDir is polled on every step of Anim_Tracks to move the "305" world.
	/// </summary>
	public DecimalFactor_Lever_AL leverScript;

	public Animator hand;
	public Animator buttonSubmit_Animator;

	public AudioClip audio_Charge;
	public AudioClip audio_Attach;
	public AudioClip audio_Part1Yay;
	public AudioClip audio_Part1Nay;
	public AudioClip audio_Flicker;
	public AudioClip audio_Yay;
	public AudioClip audio_Nay;
	public AudioClip audio_Click;
	public AudioClip audio_Buzz;
	public AudioClip audio_Crane;
	public AudioClip audio_Tap;

	/// <summary>
	/// Knob answer display on the submit button ("301"); it is faded in and out by alpha and nudged
	/// up while the button is held.
	/// </summary>
	Transform a_Object;

	/// <summary>
	/// Fill bar of the 100 indicator; Question_SetUp scales it to the value of answer1.
	/// </summary>
	Transform machine1_100IndicatorFill;

	GameObject buttonSprite;

	UILabel machine1UiLabelU;
	UILabel machine1UiLabelD;
	UILabel indicatorUiLabel;

	TweenPosition panelGameTweenPos;
	TweenPosition worldTweenPos;
	TweenPosition battery_Part2TweenPos;
	TweenPosition craneTweenPos;

	TweenScale panelGameTweenSca;
	TweenScale batteryFillTweenSca;
	TweenScale battery_Part2FillTweenSca;
	TweenScale machine1FillTweenSca;

	TweenAlpha machine1UiLabelUTweenAlpha;
	TweenAlpha machine1UiLabelDTweenAlpha;
	TweenAlpha a_ObjectTweenAlpha;
	TweenAlpha indicatorUiLabelTweenAlpha;

	Animator characterAnimator;
	Animator machine1Animator;
	Animator machine2Animator;
	Animator craneAnimator;
	Animator carAnimator;
	Animator busAnimator;

	// Change
	public CorrectAnswerDisplay correctAnsDisplay;

	/// <summary>
	/// Cached children of correctAnsDisplay for the reveal panel; OnStart assigns only the ones
	/// that belong to the current planet, so the others stay null.
	/// </summary>
	GameObject correctAnsDisplay_Battery;
	GameObject correctAnsDisplay_Knob;
	GameObject correctAnsDisplay_Bus;
	GameObject correctAnsDisplay_Car;
	GameObject correctAnsDisplay_Label1;
	GameObject correctAnsDisplay_Label2;

	UILabel correctAnsDisplay_ULabel1;
	UILabel correctAnsDisplay_DLabel1;
	UILabel correctAnsDisplay_ULabel2;
	UILabel correctAnsDisplay_DLabel2;
	UILabel correctAnsDisplay_AnsLabel;

	TweenScale correctAnsDisplay_BatteryFill;

	/// <summary>
	/// The three battery values: answer1 plus two distractors, shuffled. Battery child order and
	/// slot positions follow this order, and Anim_ToPart2 reuses it to find a battery's slot.
	/// </summary>
	public List<string> list_Answers = new List<string>();

	/// <summary>
	/// Stops the voice-over buttons from starting a second clip while one is still counted as
	/// playing.
	/// </summary>
	bool isPlayingVO;
	public VoiceOverAssetBundleHandler gameVoiceOverHandler;

	/// <summary>
	/// Parses the response into questionData. In adaptive mode it also hands online data to the
	/// manager and builds a difficulty-to-count map. Example: all_questions with difficulty "1" (4
	/// questions) and "2" (6) gives {1:4, 2:6}. A non-numeric difficulty makes int.Parse throw, and
	/// a repeated difficulty makes Dictionary.Add throw.
	/// </summary>
	protected override void DeserializeObjectFromJson(string jsonString) {
		questionData = JsonConvert.DeserializeObject<JsonResponse_P301>(jsonString);

		if (GameSetting.IsAdaptiveLearningMode()) {
			if (AdaptiveLearningManager.Instance.GetIsOnline()) {
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, this.totalGameTime);
			}

			Dictionary<int, int> totalQuestionsPerDifficulty = new Dictionary<int, int>();
			int totalDifficulties = questionData.data.all_questions.Count;

			for (int i = 0; i < totalDifficulties; i++) {
				totalQuestionsPerDifficulty.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
			}

			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(totalQuestionsPerDifficulty);
		}
	}

	/// <summary>
	/// Linear search by exact string match that returns the first matching list, or null when no
	/// difficulty matches; "2" does not match "02".
	/// </summary>
	List<GameManager_P301_AL.ResponseQuestion_P301> GetQuestions(string difficulty) {
		int totalDifficulties = questionData.data.all_questions.Count;

		for (int i = 0; i < totalDifficulties; i++) {
			if (questionData.data.all_questions[i].difficulty == difficulty) {
				return questionData.data.all_questions[i].questions;
			}
		}

		return null;
	}

	protected override GameManager_ZapZapMath.ResponseData GetQuestionResponseData() {
		return questionData.data;
	}

	/// <summary>
	/// Chooses the question source. Outside the tutorial and without dummy data, normal mode
	/// indexes the flat questions list by the base index. Adaptive mode takes the manager's
	/// difficulty and question index into that difficulty's list. In every other case it uses
	/// dummyQuestionList with the base index.
	/// </summary>
	protected GameManager_P301_AL.ResponseQuestion_P301 GetCurrentQuestion() {
		bool isTutorial = this.GetCurrentGameStatus() == GameStatus.TUTORIAL;

		if (!isTutorial && !this.useDummyData) {
			if (GameSetting.IsNormalGameMode()) {
				// Normal mode
				return questionData.data.questions[this.GetCurrentQuestionIndex()];
			} else if (GameSetting.IsAdaptiveLearningMode()) {
				// Adaptive Learning mode
				int toDifficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
				List<GameManager_P301_AL.ResponseQuestion_P301> selectedQuestions = this.GetQuestions(toDifficulty.ToString());
				int currentQuestionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();

				return selectedQuestions[currentQuestionIndex];
			}
		}

		return dummyQuestionList[this.GetCurrentQuestionIndex()];
	}

	/// <summary>
	/// Caches components by fixed child indices, so the scene hierarchy order is a precondition: a
	/// reordered child returns the wrong component or null. Each tween is reset to its start so
	/// that Anim_Start plays it from the beginning.
	/// </summary>
	protected override void OnStart() {
		this.GetSoundManager().PlayBackgroundMusic(this.backgroundMusicClip);
		// Locks input and the hint hand until Anim_Start of the first question clears the flag.
		bool_Submitting = true;

		audioSource = GetComponent<AudioSource>();

		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
		isPlayingVO = false;

		// Knob
		if (planetID == "301") { //base
			correctAnsDisplay_Battery = correctAnsDisplay.animStuff_Parent.GetChild(0).gameObject;
			correctAnsDisplay_Knob = correctAnsDisplay.animStuff_Parent.GetChild(1).gameObject;

			correctAnsDisplay_BatteryFill = correctAnsDisplay_Battery.transform.GetChild(0).GetComponent<TweenScale>();
			correctAnsDisplay_BatteryFill.ResetToBeginning();

			correctAnsDisplay_Label1 = correctAnsDisplay.corrAnsUi_qLabel().transform.GetChild(0).gameObject;
			correctAnsDisplay_Label2 = correctAnsDisplay.corrAnsUi_qLabel().transform.GetChild(1).gameObject;
			correctAnsDisplay_ULabel1 = correctAnsDisplay.corrAnsUi_qLabel().transform.GetChild(2).GetChild(0).GetComponent<UILabel>();
			correctAnsDisplay_DLabel1 = correctAnsDisplay.corrAnsUi_qLabel().transform.GetChild(2).GetChild(1).GetComponent<UILabel>();
			correctAnsDisplay_ULabel2 = correctAnsDisplay.corrAnsUi_qLabel().transform.GetChild(3).GetChild(0).GetComponent<UILabel>();
			correctAnsDisplay_DLabel2 = correctAnsDisplay.corrAnsUi_qLabel().transform.GetChild(3).GetChild(1).GetComponent<UILabel>();
		} else if (planetID == "305") {
			correctAnsDisplay_Bus = correctAnsDisplay.animStuff_Parent.GetChild(0).GetChild(0).gameObject;
			correctAnsDisplay_Car = correctAnsDisplay.animStuff_Parent.GetChild(0).GetChild(1).gameObject;
			correctAnsDisplay_AnsLabel = correctAnsDisplay.animStuff_Parent.GetChild(0).GetChild(2).GetChild(0).GetComponent<UILabel>();
		}

		// Initialize objects
		panelGameTweenPos = panel_Game.GetComponent<TweenPosition>();
		panelGameTweenPos.ResetToBeginning();

		panelGameTweenSca = panel_Game.GetComponent<TweenScale>();
		panelGameTweenSca.ResetToBeginning();

		if (planetID == "305") {
			worldTweenPos = panel_Game.transform.GetChild(0).GetComponent<TweenPosition>();
			worldTweenPos.ResetToBeginning();

			// The control panel holds the crane, car and bus; it goes back to the origin because
			// Question_SetUp also parents the vehicles under it.
			controlPanel_Parent.transform.localPosition = Vector3.zero;
			craneTweenPos = controlPanel_Parent.transform.GetChild(1).GetComponent<TweenPosition>();
			craneTweenPos.ResetToBeginning();

			craneAnimator = controlPanel_Parent.transform.GetChild(1).GetChild(0).GetComponent<Animator>();
			craneAnimator.Play("Null");

			carAnimator = controlPanel_Parent.transform.GetChild(2).GetChild(0).GetComponent<Animator>();
			carAnimator.Play("Null");

			busAnimator = controlPanel_Parent.transform.GetChild(3).GetChild(0).GetComponent<Animator>();
			busAnimator.Play("Null");

			indicatorUiLabel = controlPanel_Parent.transform.GetChild(0).GetChild(2).GetChild(0).GetComponent<UILabel>();
			indicatorUiLabel.text = null;

			indicatorUiLabelTweenAlpha = indicatorUiLabel.GetComponent<TweenAlpha>();
			indicatorUiLabelTweenAlpha.ResetToBeginning();
		}

		characterAnimator = character.transform.GetChild(0).GetComponent<Animator>();
		characterAnimator.Play("Null");

		// Removes batteries left in the parent; Question_SetUp builds fresh clones from the
		// battery template.
		NGUITools.DestroyChildren(battery_Parent.transform);

		batteryFillTweenSca = battery.transform.GetChild(0).GetComponent<TweenScale>();
		batteryFillTweenSca.ResetToBeginning();

		// Gives the template battery a back-reference to this manager.
		battery.GetComponent<BatteryFactor_Battery_AL>().gameManager = this;
		if (planetID == "301") {
			battery_Part2TweenPos = battery_Part2.GetComponent<TweenPosition>();
			battery_Part2TweenPos.ResetToBeginning();

			battery_Part2FillTweenSca = battery_Part2.transform.GetChild(0).GetComponent<TweenScale>();
			battery_Part2FillTweenSca.ResetToBeginning();

			knob.GetComponent<BatteryFactor_Knob_AL>().gameManager = this;
			knob.transform.localEulerAngles = Vector3.zero;
		}

		machine1_Hider.SetActive(false);
		machine1UiLabelD = machine1.transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<UILabel>();
		machine1UiLabelU = machine1.transform.GetChild(0).GetChild(0).GetChild(3).GetChild(0).GetComponent<UILabel>();

		machine1UiLabelU.text = machine1UiLabelD.text = null;

		machine1UiLabelUTweenAlpha = machine1UiLabelU.GetComponent<TweenAlpha>();
		machine1UiLabelUTweenAlpha.ResetToBeginning();

		machine1UiLabelDTweenAlpha = machine1UiLabelD.GetComponent<TweenAlpha>();
		machine1UiLabelDTweenAlpha.ResetToBeginning();

		machine1FillTweenSca = machine1.transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<TweenScale>();
		machine1FillTweenSca.ResetToBeginning();

		machine1Animator = machine1.transform.GetChild(0).GetComponent<Animator>();
		machine1Animator.Play("Null");

		machine1_100IndicatorFill = machine1_100Indicator.transform.GetChild(1).GetChild(0);
		// Every child of the 100 indicator must carry a TweenScale, or GetComponent returns null
		// here.
		foreach (Transform child in machine1_100Indicator.transform) {
			child.GetComponent<TweenScale>().ResetToBeginning();
		}

		if (planetID == "305") {
			machine1_Indicator.SetActive(false);
		}

		if (planetID == "301") {
			machine2Animator = machine2.transform.GetChild(0).GetComponent<Animator>();
			machine2Animator.Play("Null");
		}

		buttonSprite = button_Submit.transform.GetChild(0).gameObject;
		buttonSprite.SetActive(true);

		if (planetID == "301") {
			a_Object = button_Submit.transform.GetChild(2);
			a_Object.localPosition = Vector2.zero;

			a_LabelU.text = "1";
			a_LabelD.text = "100";

			a_ObjectTweenAlpha = a_Object.GetComponent<TweenAlpha>();
			a_ObjectTweenAlpha.ResetToBeginning();
		}

		// The submit button animation stays off until the first step of Anim_Tracks turns it on,
		// and Anim_Submit turns it off again.
		buttonSubmit_Animator.enabled = false;

		hand.gameObject.SetActive(false);
	}

	/// <summary>
	/// In adaptive mode the manager rebuilds the question through InitializeQuestion, both for a
	/// new question and for a replay.
	/// </summary>
	protected override void SetUpGame() {
		if (GameSetting.IsAdaptiveLearningMode()) {
			AdaptiveLearningManager.Instance.onQuestionInitialized = new System.Action(this.InitializeQuestion);
			AdaptiveLearningManager.Instance.onQuestionReplayed = new System.Action(this.InitializeQuestion);
		}
	}

	protected override void OnJsonDataDeserialized () {

	}

	protected override void OnGameReady () {
		base.OnGameReady();
	}

	protected override void OnGameStarted () {
		InitializeQuestion();
	}

	protected override void OnGameEnded () {

	}

	/// <summary>
	/// Every entry point (game start, tutorial, next-question animation, adaptive callbacks) ends
	/// here, so Question_SetUp is the single reset for a question.
	/// </summary>
	protected override void InitializeQuestion () {
		Question_SetUp();
	}

	protected override void ProceedToGameTutorial () {
		InitializeQuestion();
	}

	protected override void ProceedToPlayingGame () {
		this.StartGame();
	}

	protected override void OnAnswerSubmitted () {

	}

	/// <summary>
	/// Both submit hooks reuse Anim_Submit, which does nothing if bool_Submitting is already set.
	/// </summary>
	protected override void RunSubmittingAnswer () {
		StartCoroutine(Anim_Submit());
	}

	protected override void RunSubmittingAnswerForTutorial () {
		StartCoroutine(Anim_Submit());
	}

	protected override void RunNextQuestionAnimation () {
		InitializeQuestion();
	}

	/// <summary>
	/// Builds five questions with ids "0" to "4". The loop also writes question1, answer1 and
	/// question2 from difficulty with the same values on each pass. Example: with the default "5"
	/// from Question_SetUp, question1 and answer1 are "1/10" and question2 is "1/100".
	/// </summary>
	protected override void GenerateDummyQuestions() {
		Debug.Log("Dummy Question Used");
		// Question Set
		dummyQuestionList = new List<GameManager_P301_AL.ResponseQuestion_P301>();

		for (int i = 0; i < 5; i++) {
			var question = new GameManager_P301_AL.ResponseQuestion_P301 ();
			question.id = i.ToString ();

			if (difficulty == "1") {
				question1 = answer1 = "2/10";
			} else if (difficulty == "2" || difficulty == "4") {
				question1 = answer1 = "1/10";
				question2 = "2/10";
			} else if (difficulty == "3" || difficulty == "5") {
				question1 = answer1 = "1/10";
				question2 = "1/100";
			}

			dummyQuestionList.Add(question);
		}
	}

	/// <summary>
	/// Shows the hint hand after idle time. Example: difficulty "1" gives handDuration 5, so after
	/// 5 seconds with no touch, no left mouse button and no submit in progress, the hand plays
	/// "P301_Drag 1", or "Drag 2" once isPart2 is set. Any touch, press or lock hides it and resets
	/// the timer.
	/// </summary>
	void Update() {
		if (!bool_Submitting && Input.touchCount <= 0 && !Input.GetMouseButton (0)) {
			if (!hand.gameObject.activeSelf) {
				handTimer += Time.deltaTime;

				if (handTimer >= handDuration) {
					hand.gameObject.SetActive(true);

					if (!isPart2) {
						hand.Play("P" + planetID + "_Drag 1");
					} else {
						hand.Play("P" + planetID + "_Drag 2");
					}
				}
			}
		} else {
			handTimer = 0;
			hand.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Intro for each question. Each wait uses the length of the tween just started, so the next
	/// step begins after it ends. The wait after the battery slide uses the template battery's
	/// duration as the duration for all clones.
	/// </summary>
	IEnumerator Anim_Start() {
		Debug.Log("Anim Start");
		yield return new WaitForSeconds (1);

		characterAnimator.Play("Character_Enter");

		yield return new WaitForSeconds (2);

		panelGameTweenPos.PlayForward();
		panelGameTweenSca.PlayForward();

		yield return new WaitForSeconds (panelGameTweenPos.duration);

		machine1UiLabelUTweenAlpha.PlayForward();
		machine1UiLabelDTweenAlpha.PlayForward();

		yield return new WaitForSeconds (machine1UiLabelUTweenAlpha.duration);

		// Grows the indicator pieces one after another, each waiting for its own tween.
		foreach (Transform child in machine1_100Indicator.transform) {
			TweenScale currChildTweenScale = child.GetComponent<TweenScale>();
			currChildTweenScale.PlayForward();

			yield return new WaitForSeconds (currChildTweenScale.duration);
		}

		// Batteries slide in 0.1 s apart, and then every fill grows at once.
		foreach (Transform child in battery_Parent.transform) {
			child.GetComponent<TweenPosition>().PlayForward();

			yield return new WaitForSeconds (0.1f);
		}

		yield return new WaitForSeconds (battery.GetComponent<TweenPosition>().duration);

		foreach (Transform child in battery_Parent.transform) {
			child.GetChild(0).GetComponent<TweenScale>().PlayForward();
		}

		audioSource.PlayOneShot(audio_Charge);

		yield return new WaitForSeconds (batteryFillTweenSca.duration);

		if (GameSetting.IsAdaptiveLearningMode()) {
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}

		// Opening the lock here is what lets the player drag, press the button and see the hint.
		bool_Submitting = false;
	}

	/// <summary>
	/// Guarded by bool_Submitting, so repeated taps are ignored. For "301" at difficulty "1" it
	/// skips the scoring below, because Anim_ToPart2 has already set bool_QuestionCorrect, and goes
	/// straight to Question_Submit.
	/// </summary>
	IEnumerator Anim_Submit() {
		if (!bool_Submitting) {
			bool_Submitting = true;

			buttonSubmit_Animator.enabled = false;

			if (difficulty != "1" || planetID == "305") {
				if (planetID == "301") {
					// Builds the knob answer from its labels and compares it with answer2 as an
					// exact string, so "25/100" does not match an equal but differently written
					// fraction.
					submission = a_LabelU.text + "/" + a_LabelD.text;

					if (submission == answer2) {
						bool_QuestionCorrect = true;
					} else {
						bool_QuestionCorrect = false;
					}

					a_ObjectTweenAlpha.PlayReverse();

					yield return new WaitForSeconds (a_ObjectTweenAlpha.duration);

					machine2Animator.Play("MachineB_BulbFlicker");
					audioSource.PlayOneShot(audio_Flicker);

					yield return new WaitForSeconds (1.5f);

					// On a miss, shows the correct numerator in red, holds it for one second
					// beyond the fade, then fades it out and gives the children a fixed colour
					// again.
					if (!bool_QuestionCorrect) {
						string[] splitString = answer2.Split('/');

						audioSource.PlayOneShot(audio_Yay);

						machine2Animator.Play("Null");

						audioSource.PlayOneShot(audio_Nay);

						yield return new WaitForSeconds (0.4f);

						a_LabelU.text = splitString[0];

						foreach (Transform child in a_Object) {
							child.GetComponent<UIWidget>().color = Color.red;
						}

						a_ObjectTweenAlpha.PlayForward();

						yield return new WaitForSeconds (a_ObjectTweenAlpha.duration + 1.0f);

						a_ObjectTweenAlpha.PlayReverse();

						foreach (Transform child in a_Object) {
							child.GetComponent<UIWidget>().color = new Color (13.0f / 255.0f, 64.0f / 255.0f, 78.0f / 255.0f);
						}
					} else {
						audioSource.PlayOneShot(audio_Yay);
					}
				} else if (planetID == "305") {
					// Converts the world offset back into a decimal. With a width of 1000,
					// maxTracks 100 and to.x -370 this gives |-370/1000/100| / 0.01 = 0.37. It is
					// compared with the evaluated answer in whole steps of 1 / maxTracks, so digits
					// that float and double print differently do not matter.
					submission = (Mathf.Abs(worldTweenPos.to.x / ruler.transform.parent.GetComponent<UIWidget>().width / maxTracks) / (1.0f / maxTracks)).ToString();

					Debug.Log("Submission 305: " + submission + ", " + this.Evaluate(answer1));

					// Both sides are rounded to whole steps; with maxTracks 100, a submission of
					// 0.37 and an answer that evaluates to 0.37 both give 37.
					if (Mathf.RoundToInt(float.Parse(submission) * maxTracks) == Mathf.RoundToInt((float)(this.Evaluate(answer1) * maxTracks))) {
						bool_QuestionCorrect = true;
					} else {
						bool_QuestionCorrect = false;
					}

					if (!bool_QuestionCorrect) {
						audioSource.PlayOneShot(audio_Buzz);

						yield return new WaitForSeconds (0.1f);

						audioSource.PlayOneShot(audio_Buzz);
					}

					yield return new WaitForSeconds (worldTweenPos.duration);

					indicatorUiLabelTweenAlpha.PlayReverse();

					yield return new WaitForSeconds (indicatorUiLabelTweenAlpha.duration);

					// A hit plays the win animations. A miss lowers the crane, lifts the vehicles,
					// slides the world to the correct spot, and sets them down again.
					if (bool_QuestionCorrect) {
						busAnimator.Play("Bus_Win");
						carAnimator.Play("Car_Win");
					} else {
						busAnimator.Play("Null");
						carAnimator.Play("Null");

						craneTweenPos.PlayForward();
						audioSource.PlayOneShot(audio_Crane);

						yield return new WaitForSeconds (craneTweenPos.duration);

						Transform carTransform = carAnimator.transform.parent;
						Transform craneTransform = craneAnimator.transform;
						// Parents the vehicles to the crane so that they travel with it;
						// Question_SetUp parents them back under the control panel.
						busAnimator.transform.parent.parent = craneTransform;
						carTransform.parent = craneTransform;
						craneAnimator.Play("Crane_PickUp");

						yield return new WaitForSeconds (1.0f);

						craneTweenPos.PlayReverse();

						yield return new WaitForSeconds (craneTweenPos.duration);

						// The target x is -width / maxTracks * value * maxTracks, which is -width
						// * value; a width of 1000 and a value of 0.37 give -370.
						worldTweenPos.to = new Vector3 (-ruler.transform.parent.GetComponent<UIWidget>().width / maxTracks * float.Parse(this.Evaluate(answer1).ToString()) * maxTracks, 0, 0);
						worldTweenPos.ResetToBeginning();
						worldTweenPos.PlayForward();

						yield return new WaitForSeconds (worldTweenPos.duration);

						craneTweenPos.PlayForward();
						audioSource.PlayOneShot(audio_Crane);

						yield return new WaitForSeconds (craneTweenPos.duration);
					}
				}

				yield return new WaitForSeconds (1.0f);
			}

			// Runs after the scoring branches, and also directly when the single-stage "301" case
			// skipped them.
			StartCoroutine(Question_Submit());
		}
	}

	/// <summary>
	/// Plays the intro voice-over, waits for the length that PlayVoiceOverByContext returns plus
	/// 0.2 s, then starts the question audio.
	/// </summary>
	IEnumerator RunIntroAudio()
	{
		yield return new WaitForSeconds(.5f);
		gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
		yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);
		isPlayingVO = false;

		StartCoroutine(RunQuestionAudio());
	}

	/// <summary>
	/// Ignored while isPlayingVO is set; RunQuestionAudio sets and clears the flag around its clip.
	/// </summary>
	public void OnClickQuestionAudio() {
		if (isPlayingVO) { return; }
		StartCoroutine(RunQuestionAudio());
	}

	public void OnClickQuestionAudio2() {
		if (isPlayingVO) { return; }
		StartCoroutine(RunQuestionAudio2());
	}

	IEnumerator RunQuestionAudio()
	{
		isPlayingVO = true;
		gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10");
		yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10") + 0.2f);
		isPlayingVO = false;
	}

	IEnumerator RunQuestionAudio2()
	{
		isPlayingVO = true;
		gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal");
		yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("HowManyApplesAreThereInTotal") + 0.2f);
		isPlayingVO = false;
	}

	public void Button_Submit() {
		StartCoroutine(Anim_Submit());
	}

	/// <summary>
	/// Reacts only while input is open: it hides the button sprite and raises the knob display 15
	/// units. Button_Released always restores both, even during a submit.
	/// </summary>
	public void Button_Pressed() {
		if (!bool_Submitting) {
			buttonSprite.SetActive(false);

			audioSource.PlayOneShot(audio_Tap);

			if (planetID == "301") {
				a_Object.localPosition = new Vector2 (a_Object.localPosition.x, 15.0f);
			}
		}
	}

	public void Button_Released() {
		buttonSprite.SetActive(true);

		audioSource.PlayOneShot(audio_Tap);

		if (planetID == "301") {
			a_Object.localPosition = Vector2.zero;
		}
	}

	/// <summary>
	/// Checks the dropped battery. It reads the battery's fraction from its labels, disables every
	/// collider and drag, raises the battery into machine 1 and fills it to the battery's value. An
	/// exact match with answer1 leads into part 2; anything else sends the battery back to its
	/// slot. Single-stage "301" scores here and calls Anim_Submit.
	/// </summary>
	public IEnumerator Anim_ToPart2() {
		isPart2 =  bool_Submitting = true;
		TweenPosition submittedBatteryTweenPos = submittedBattery.GetComponent<TweenPosition>();

		string submittedBatteryText = submittedBattery.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text + "/" + submittedBattery.transform.GetChild(3).GetChild(1).GetComponent<UILabel>().text;

		submittedBattery.GetComponent<BoxCollider2D>().enabled = false;

		foreach (Transform child in battery_Parent.transform) {
			child.GetComponent<BoxCollider2D>().enabled = false;
			child.GetComponent<UIDragObject>().dragMovement = Vector3.zero;
		}

		yield return new WaitForSeconds (1.0f);

		machine1_Hider.SetActive(true);

		// Starts from the position where the battery landed and rises 125 units into the machine.
		submittedBatteryTweenPos.from = submittedBatteryTweenPos.to;
		submittedBatteryTweenPos.to = new Vector2 (submittedBatteryTweenPos.to.x, submittedBatteryTweenPos.to.y + 125.0f);
		submittedBatteryTweenPos.ResetToBeginning();
		submittedBatteryTweenPos.PlayForward();
		audioSource.PlayOneShot(audio_Attach);

		yield return new WaitForSeconds (submittedBatteryTweenPos.duration);

		// The fill height is the battery's value; "3/10" evaluates to 0.3 and gives a y scale of
		// 0.3.
		machine1FillTweenSca.to = new Vector3 (1, float.Parse(this.Evaluate(submittedBatteryText).ToString()), 1);
		machine1FillTweenSca.PlayForward();

		yield return new WaitForSeconds (machine1FillTweenSca.duration);

		if (submittedBatteryText == answer1) {
			machine1Animator.Play("MachineA_Correct");
			audioSource.PlayOneShot(audio_Part1Yay);

			yield return new WaitForSeconds (1.5f);

			// Only the two-stage cases clear the board; single-stage "301" stays here and is
			// scored at the end of this method.
			if (difficulty != "1" || planetID == "305") {
				// Putting from far below and playing in reverse sends the battery down off screen.
				submittedBatteryTweenPos.from = new Vector2 (submittedBatteryTweenPos.from.x, -3000.0f);
				submittedBatteryTweenPos.PlayReverse();
				audioSource.PlayOneShot(audio_Attach);

				machine1FillTweenSca.PlayReverse();

				foreach (Transform child in battery_Parent.transform) {
					TweenPosition childTweenPos = child.GetComponent<TweenPosition>();
					// Each battery's start point moves 2000 units left and down to -500, so the
					// reverse play clears it off screen.
					childTweenPos.from = new Vector2 (child.transform.localPosition.x - 2000.0f, -500.0f);
					childTweenPos.PlayReverse();
				}
					
				yield return new WaitForSeconds (battery.GetComponent<TweenPosition>().duration + 0.25f);

				submittedBattery.transform.SetParent(battery_Parent.transform);

				panelGameTweenPos.PlayReverse();
				panelGameTweenSca.PlayReverse();

				yield return new WaitForSeconds (panelGameTweenPos.duration);

				Debug.Log("Going to " + planetID + " Part 2.");

				if (planetID == "301") {
					// Pans so that machine 2 is centred before the knob stage.
					panelGameTweenPos.to = new Vector2 (-machine2.transform.localPosition.x, panelGameTweenPos.to.y);
					panelGameTweenPos.PlayForward();
					panelGameTweenSca.PlayForward();

					yield return new WaitForSeconds (panelGameTweenPos.duration);

					submittedBattery.transform.parent = machine2.transform;

					submittedBatteryTweenPos.from = new Vector2 (-280, battery_Part2TweenPos.from.y);
					submittedBatteryTweenPos.to = new Vector2 (-280, battery_Part2TweenPos.to.y);
					submittedBatteryTweenPos.PlayForward();
					audioSource.PlayOneShot(audio_Attach);

					yield return new WaitForSeconds (submittedBatteryTweenPos.duration + 0.25f);

					// The part-2 battery enters at the mirrored x of the submitted battery (+280)
					// at the same height.
					battery_Part2TweenPos.from = new Vector2 (-submittedBatteryTweenPos.from.x, submittedBatteryTweenPos.from.y);
					battery_Part2TweenPos.ResetToBeginning();
					battery_Part2TweenPos.PlayForward();
					audioSource.PlayOneShot(audio_Attach);

					yield return new WaitForSeconds (battery_Part2TweenPos.duration);

					battery_Part2FillTweenSca.PlayForward();
					audioSource.PlayOneShot(audio_Charge);

					yield return new WaitForSeconds (battery_Part2FillTweenSca.duration);

					a_ObjectTweenAlpha.PlayForward();

					yield return new WaitForSeconds (a_ObjectTweenAlpha.duration);

					bool_Submitting = false;
				} else if (planetID == "305") {
					panelGameTweenPos.to = new Vector2 (-762.5f, panelGameTweenPos.to.y);
					panelGameTweenPos.PlayForward();
					panelGameTweenSca.PlayForward();

					yield return new WaitForSeconds (panelGameTweenPos.duration);

					// Shows the dropped value as a distance with two decimals; "37/100" gives
					// "0.37m".
					indicatorUiLabel.text = this.Evaluate(submittedBatteryText).ToString("F2") + "m";
					indicatorUiLabelTweenAlpha.PlayForward();

					yield return new WaitForSeconds (indicatorUiLabelTweenAlpha.duration);

					// The lever becomes usable only now, and Question_SetUp disables it again for
					// the next question.
					leverScript.gameObject.GetComponent<BoxCollider2D>().enabled = true;

					bool_Submitting = false;

					// Started after the lock clears, because Anim_Tracks loops only while
					// bool_Submitting is false.
					StartCoroutine(Anim_Tracks());
				}
			}
		} else {
			machine1Animator.Play("MachineA_Wrong");
			audioSource.PlayOneShot(audio_Part1Nay);

			yield return new WaitForSeconds (1.5f);

			submittedBatteryTweenPos.PlayReverse();
			machine1FillTweenSca.PlayReverse();
			audioSource.PlayOneShot(audio_Attach);

			yield return new WaitForSeconds (submittedBatteryTweenPos.duration);

			machine1_Hider.SetActive(false);

			submittedBattery.transform.parent = battery_Parent.transform;

			// Sends the battery back to the slot of its list_Answers index; the three positions
			// are the same ones Question_SetUp assigns. If no entry matches, the tween target
			// stays unchanged.
			for (int i = 0; i < list_Answers.Count; i++) {
				submittedBatteryTweenPos.from = submittedBattery.transform.localPosition;

				if (submittedBatteryText == list_Answers[0]) {
					submittedBatteryTweenPos.to = new Vector2 (-1150.0f, 395.0f);
					break;
				} else if (submittedBatteryText == list_Answers[1]) {
					submittedBatteryTweenPos.to = new Vector2 (-1150.0f, -140.0f);
					break;
				} else if (submittedBatteryText == list_Answers[2]) {
					submittedBatteryTweenPos.to = new Vector2 (-1150.0f, -675.0f);
					break;
				}
			}

			submittedBatteryTweenPos.PlayForward();

			yield return new WaitForSeconds (submittedBatteryTweenPos.duration);

			// Dragging is turned back on except for single-stage "301", where the question ends
			// with this try.
			if (difficulty != "1" || planetID == "305") {
				foreach (Transform child in battery_Parent.transform) {
					child.GetComponent<BoxCollider2D>().enabled = true;
					child.GetComponent<UIDragObject>().dragMovement = Vector3.one;
				}
			}

			bool_Submitting = false;
		}

		// Single-stage "301" is scored right here by exact match. The lock is cleared first so
		// that the guard in Anim_Submit lets it through.
		if (difficulty == "1" && planetID == "301") {
			if (submittedBatteryText == answer1) {
				bool_QuestionCorrect = true;
			} else {
				bool_QuestionCorrect = false;
			}

			bool_Submitting = false;

			StartCoroutine(Anim_Submit());
		}

		machine1Animator.Play("Null");
	}

	/// <summary>
	/// Moves the "305" world one step per tween while input is open. Example: maxWidth 1000 and
	/// maxTracks 100 give an offset of 10. From -370, front1 goes to -380, front2 to -470, back1 to
	/// -360 and back2 to -270. A step that would pass the range clamps x to 0 or -1000, and any
	/// other lever state stays put.
	/// </summary>
	IEnumerator Anim_Tracks() {
		Debug.Log("Anim Tracks");

		float maxWidth = ruler.transform.parent.GetComponent<UIWidget>().width;
		float offset = maxWidth / maxTracks;

		yield return new WaitForSeconds (0.25f);

		while (!bool_Submitting) {
			worldTweenPos.from = worldTweenPos.to;

			if (leverScript.vehicleDir == DecimalFactor_Lever_AL.thisEnum.back2 || leverScript.vehicleDir == DecimalFactor_Lever_AL.thisEnum.back1) {
				if (leverScript.vehicleDir == DecimalFactor_Lever_AL.thisEnum.back2 && worldTweenPos.from.x + offset * 10.0f <= 0) {
					worldTweenPos.to = worldTweenPos.from + new Vector3 (offset * 10.0f, 0, 0);
				} else if (leverScript.vehicleDir == DecimalFactor_Lever_AL.thisEnum.back1 && worldTweenPos.from.x + offset <= 0) {
					worldTweenPos.to = worldTweenPos.from + new Vector3 (offset, 0, 0);
				} else {
					worldTweenPos.to.x = 0;
				}
			} else if (leverScript.vehicleDir == DecimalFactor_Lever_AL.thisEnum.front2 || leverScript.vehicleDir == DecimalFactor_Lever_AL.thisEnum.front1) {
				if (leverScript.vehicleDir == DecimalFactor_Lever_AL.thisEnum.front2 && worldTweenPos.from.x - offset * 10.0f >= -maxWidth) {
					worldTweenPos.to = worldTweenPos.from - new Vector3 (offset * 10.0f, 0, 0);
				} else if (leverScript.vehicleDir == DecimalFactor_Lever_AL.thisEnum.front1 && worldTweenPos.from.x - offset >= -maxWidth) {
					worldTweenPos.to = worldTweenPos.from - new Vector3 (offset, 0, 0);
				} else {
					worldTweenPos.to.x = -maxWidth;
				}
			} else {
				worldTweenPos.to = worldTweenPos.from;
			}

			worldTweenPos.ResetToBeginning();

			// The submit button animation starts on the first step, once the player can move the
			// vehicle.
			if (!buttonSubmit_Animator.enabled) {
				buttonSubmit_Animator.enabled = true;
			}

			// Checked again because Anim_Submit can set the lock during the wait; the loop then
			// ends without starting another tween.
			if (!bool_Submitting) {
				worldTweenPos.PlayForward();

				yield return new WaitForSeconds(worldTweenPos.duration + 0.25f);
			} else {
				break;
			}
		}

		Debug.Log("Anim Tracks End");
	}

	//Calculator
	public double Evaluate(string expression) {
		if (expression.Contains("x")) {
			expression = expression.Replace("x", "*");
		}
		if (expression.Contains("x")) {
			expression = expression.Replace("x", "*");
		}
		if (expression.Contains("X")) {
			expression = expression.Replace("X", "*");
		}
		if (expression.Contains("÷")) {
			expression = expression.Replace("÷", "/");
		}

		System.Xml.XPath.XPathDocument loDoc = new System.Xml.XPath.XPathDocument(new System.IO.StringReader("<r/>"));
		System.Xml.XPath.XPathNavigator loNav = loDoc.CreateNavigator();

		string testExpression = expression;
		testExpression = new Regex(@"([\+\-\*])").Replace(testExpression, " ${1} ");
		testExpression = testExpression.Replace("/", " div ").Replace("%", " mod ");

		try {
			return (double) loNav.Evaluate("number(" + testExpression + ")");
		} catch {
			Debug.Log("Evaluation Failed");

			return 0;
		}
	}

	/// <summary>
	/// Order matters. It first derives the question and answer strings, then resets every visual,
	/// builds distractors and batteries, fills the labels, and last starts Anim_Start.
	/// </summary>
	void Question_SetUp() {
		Debug.Log("Setting Up Question");

		// Whenever data exists, the difficulty comes from the adaptive manager, in normal mode
		// too; without data it defaults to "5".
		if (questionData != null) {
			difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
		} else {
			difficulty =  "5";
		}

		if (questionData == null) {
			GenerateDummyQuestions();
		} else {
			Debug.Log("Question Found");

			if (planetID == "301") {
				question1 = answer1 = this.GetCurrentQuestion().question_param_1;
				question2 = this.GetCurrentQuestion().question_param_2;
			} else if (planetID == "305") {
				question1 = answer1 = this.GetCurrentQuestion().question;
			}
		}

		// Adds the two fractions in hundredths; a denominator of "100" is used as is, and any
		// other denominator is read as tenths. Example: "3/10" and "15/100" give 30 + 15, so
		// answer2 is "45/100".
		if (planetID == "301" && difficulty != "1") {
			string[] splitString1 = question1.Split('/');
			string[] splitStringQ2 = question2.Split('/');

			int currInt1;
			int currInt2;

			if (splitString1[1] == "100") {
				currInt1 = int.Parse(splitString1[0]);
			} else {
				currInt1 = int.Parse(splitString1[0]) * 10;
			}

			if (splitStringQ2[1] == "100") {
				currInt2 = int.Parse(splitStringQ2[0]);
			} else {
				currInt2 = int.Parse(splitStringQ2[0]) * 10;
			}

			answer2 = (currInt1 + currInt2) + "/100";
		}

		Debug.Log("Q1 : " + question1 + ", Q2 : " + question2 + ", A1: " + answer1 + ", A2: " + answer2 + ", D: " + difficulty);

		characterAnimator.Play("Null");

		// The panel always pans from 0 to 775 at the start, and Anim_ToPart2 changes the target
		// for part 2.
		panelGameTweenPos.from = new Vector3 (0, 0, 0);
		panelGameTweenPos.to = new Vector3 (775, 0, 0);
		panelGameTweenPos.ResetToBeginning();

		panelGameTweenSca.ResetToBeginning();
		panelGameTweenSca.duration = panelGameTweenPos.duration;

		machine1_Hider.SetActive(false);

		machine1UiLabelUTweenAlpha.ResetToBeginning();
		machine1UiLabelDTweenAlpha.ResetToBeginning();

		batteryFillTweenSca.ResetToBeginning();

		if (planetID == "301" && difficulty == "1") {
			foreach (Transform child in machine1_100Indicator.transform) {
				child.GetComponent<TweenScale>().ResetToBeginning();
			}
		}

		if (planetID == "301") {
			// Resets the machine fill only when its current scale equals the tween target while
			// the tween direction is Reverse.
			if (machine1.transform.GetChild(0).GetChild(0).GetChild(1).localScale == machine1FillTweenSca.to && machine1FillTweenSca.direction == AnimationOrTween.Direction.Reverse) {
				machine1FillTweenSca.ResetToBeginning();
			}

			battery_Part2FillTweenSca.ResetToBeginning();
			battery_Part2.transform.GetChild(0).GetComponent<TweenScale>().ResetToBeginning();
			battery_Part2TweenPos.ResetToBeginning();

			knob.transform.localEulerAngles = Vector3.zero;
			knob.GetComponent<BatteryFactor_Knob_AL>().answerInt = 1;

			a_LabelU.text = "1";
			a_LabelD.text = "100";

			machine2Animator.Play("Null");
		} else if (planetID == "305") {
			// Parents the bus and car back under the control panel, undoing the crane pickup of
			// the last miss.
			controlPanel_Parent.transform.localPosition = Vector3.zero;

			Transform carTransform = carAnimator.transform.parent;
			Transform busTransform = controlPanel_Parent.transform;
			busAnimator.transform.parent.parent = busTransform;
			carTransform.parent = busTransform;
			craneAnimator.Play("Null");
			carAnimator.Play("Null");
			busAnimator.Play("Null");

			busAnimator.gameObject.SetActive(true);
			carAnimator.gameObject.SetActive(true);

			craneTweenPos.ResetToBeginning();

			leverScript.gameObject.GetComponent<BoxCollider2D>().enabled = false;

			worldTweenPos.from = worldTweenPos.to = Vector3.zero;
			worldTweenPos.ResetToBeginning();

			NGUITools.DestroyChildren(ruler.transform);

			// Builds maxTracks + 1 ticks from -width/2 to +width/2. Example: a width of 1000 and
			// 10 tracks put a tick every 100 units, labelled "0.0" to "1.0".
			maxTracks = 0;

			if (difficulty == "1") {
				maxTracks = 10;
			} else {
				maxTracks = 100;
			}

			for (int j = 0; j <= maxTracks; j++) {
				NGUITools.AddChild(ruler, ruler_Track);

				Transform currChild = ruler.transform.GetChild(ruler.transform.childCount - 1);
				UIWidget currUIWidget = ruler.transform.parent.GetComponent<UIWidget>();

				currChild.localPosition = new Vector2 (-(currUIWidget.width / 2) + (currUIWidget.width / maxTracks) * j, -75.0f);

				if (difficulty == "1") {
					currChild.GetChild(0).GetComponent<UILabel>().text = (1.0f / maxTracks * j).ToString("F1");
				} else {
					currChild.GetChild(0).GetComponent<UILabel>().text = (1.0f / maxTracks * j).ToString("F2");
				}
			}
		}

		// Puts the last submitted battery back under the battery parent, so that the
		// DestroyChildren below clears it along with the rest.
		if (submittedBattery != null) {
			submittedBattery.transform.SetParent(battery_Parent.transform);
		}

		list_Answers.Clear();
		list_Answers.Add(answer1);

		// Adds distractors with the same denominator and a random numerator within ±10 of answer1
		// (the upper bound of Random.Range is exclusive, so +11). A candidate is kept only if it
		// is above 0, not above the denominator, and not already in the list. Example: "3/10"
		// draws from -7 to 13 and keeps numerators 1 to 10 except 3. answer1 must be "int/int".
		while (list_Answers.Count < 3) {
			bool changeToRandomFraction = true;
			int answer1Top = int.Parse(answer1.Split('/')[0]);
			int answer1Bottom = int.Parse(answer1.Split('/')[1]);
			int rng = Random.Range(answer1Top - 10, answer1Top + 11);
			string btnAnswer = rng + "/" + answer1Bottom;

			foreach (string answer in list_Answers) {
				if (rng <= 0 || btnAnswer == answer || rng > answer1Bottom) {
					changeToRandomFraction = false;

					break;
				}
			}

			if (changeToRandomFraction) {
				list_Answers.Add(btnAnswer);
			}
		}

		// Fisher–Yates shuffle: each position swaps with a random index from itself to the end.
		for (int i = 0; i < list_Answers.Count; i++) {
			string temp = list_Answers[i];
			int j = Random.Range(i, list_Answers.Count);

			list_Answers[i] = list_Answers[j];
			list_Answers[j] = temp;
		}

		NGUITools.DestroyChildren(battery_Parent.transform);

		// Each clone's slot comes from the child count: the first goes to y 395, the second to
		// -140 and the third to -675, all entering from (-2000, 0). startPos records the slot, and
		// the fill height is numerator divided by denominator.
		foreach (string answer in list_Answers) {
			NGUITools.AddChild(battery_Parent, battery);

			Transform currChild = battery_Parent.transform.GetChild(battery_Parent.transform.childCount - 1);
			TweenPosition currTweenPos = currChild.GetComponent<TweenPosition>();
			BatteryFactor_Battery_AL currBattery_AL = currChild.GetComponent<BatteryFactor_Battery_AL>();

			string[] splitString = answer.Split('/');

			if (battery_Parent.transform.childCount == 1) {
				currTweenPos.from = new Vector2 (-2000.0f, 0.0f);
				currTweenPos.to = new Vector2 (-1150.0f, 395.0f);
			} else if (battery_Parent.transform.childCount == 2) {
				currTweenPos.from = new Vector2 (-2000.0f, 0.0f);
				currTweenPos.to = new Vector2 (-1150.0f, -140.0f);
			} else if (battery_Parent.transform.childCount == 3) {
				currTweenPos.from = new Vector2 (-2000.0f, 0.0f);
				currTweenPos.to = new Vector2 (-1150.0f, -675.0f);
			}

			currTweenPos.ResetToBeginning();

			currBattery_AL.startPos = currTweenPos.to;

			currChild.GetChild(3).GetChild(0).GetComponent<UILabel>().text = splitString[0];
			currChild.GetChild(3).GetChild(1).GetComponent<UILabel>().text = splitString[1];
			currChild.GetChild(0).GetComponent<TweenScale>().to = new Vector3 (1, float.Parse(splitString[0]) / float.Parse(splitString[1]), 1);
		}

		string[] splitString2 = question1.Split('/');

		if (planetID == "301") {
			machine1UiLabelU.text = splitString2[0];
			machine1UiLabelD.text = splitString2[1];

			// Tenths are shown as hundredths by appending "0", so "3/10" reads "30/100".
			if (splitString2[1] == "10") {
				machine1UiLabelU.text = machine1UiLabelU.text + "0";
				machine1UiLabelD.text = machine1UiLabelD.text + "0";
			}
		} else if (planetID == "305") {
			machine1UiLabelD.text = this.Evaluate(question1).ToString("F2");
		}

		machine1_100IndicatorFill.localScale = new Vector3 (1, float.Parse(this.Evaluate(answer1).ToString()), 1);

		if (planetID == "301" && difficulty != "1") {
			string[] splitString3 = question2.Split('/');

			battery_Part2.transform.GetChild(3).GetChild(0).GetComponent<UILabel>().text = splitString3[0];
			battery_Part2.transform.GetChild(3).GetChild(1).GetComponent<UILabel>().text = splitString3[1];
			battery_Part2FillTweenSca.to = new Vector3 (1, float.Parse(splitString3[0]) / float.Parse(splitString3[1]), 1);
		}

		// Randomly keeps the bus or the car, and the reveal panel shows the same vehicle.
		if (planetID == "305") {
			int rng = Random.Range(0, 2);

			if (rng == 0) {
				busAnimator.gameObject.SetActive(false);

				correctAnsDisplay_Bus.SetActive(false);
				correctAnsDisplay_Car.SetActive(true);
			} else {
				carAnimator.gameObject.SetActive(false);

				correctAnsDisplay_Bus.SetActive(true);
				correctAnsDisplay_Car.SetActive(false);
			}
		}

		if (difficulty == "1") {
			handDuration = 5.0f;
		} else {
			handDuration = 10.0f;
		}

		isPart2 = false;

		StartCoroutine(Anim_Start());
	}

	/// <summary>
	/// Plays feedback, then waits: a fixed 1.5 s in normal mode, or until the adaptive feedback
	/// animation ends. On a miss the reveal panel slides in from x 2000, holds, and slides out to
	/// -2000. It then records the answer. Only normal mode advances here; in adaptive mode the
	/// callbacks registered in SetUpGame call InitializeQuestion again.
	/// </summary>
	IEnumerator Question_Submit() {
		Debug.Log("Question Submit");

		var userAnswer = new JsonAnswer ();

		if (bool_QuestionCorrect) {
			this.GetSoundManager ().PlaySoundEffect (this.winningSoundClip, 1);
			this.IncreaseUserCorrectCount ();

			userAnswer.correct = "1";
			this.ShowCorrect ();
		} else {
			this.GetSoundManager ().PlaySoundEffect (this.losingSoundClip, 1);

			userAnswer.correct = "0";
			this.ShowWrong ();
		}

		if (GameSetting.IsNormalGameMode()) {
			yield return new WaitForSeconds (1.5f);
		} else if (GameSetting.IsAdaptiveLearningMode()) {
			do {
				yield return null;
			} while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
		}

		if (!bool_QuestionCorrect) {
			if (planetID == "301") {
				if (difficulty == "1") {
					correctAnsDisplay_Battery.SetActive(true);
					correctAnsDisplay_Knob.SetActive(false);

					correctAnsDisplay_Label1.SetActive(true);
					correctAnsDisplay_Label2.SetActive(false);

					string[] splitQuestion = question1.Split('/');
					string[] splitAnswer = answer1.Split('/');
					correctAnsDisplay_Battery.transform.GetChild(2).GetChild(0).GetComponent<UILabel>().text = splitAnswer[0];
					correctAnsDisplay_Battery.transform.GetChild(2).GetChild(1).GetComponent<UILabel>().text = splitAnswer[1];
					correctAnsDisplay_BatteryFill.to = new Vector2 (1.0f, float.Parse((this.Evaluate(answer1)).ToString()));
					correctAnsDisplay_BatteryFill.ResetToBeginning();

					// Shows the question in hundredths by appending "0", matching the machine
					// labels set in Question_SetUp.
					correctAnsDisplay_ULabel1.text = splitQuestion[0] + "0";
					correctAnsDisplay_DLabel1.text = splitQuestion[1] + "0";
					correctAnsDisplay_ULabel1.transform.parent.localPosition = new Vector2 (-40.0f, 0.0f);
					correctAnsDisplay_ULabel2.transform.parent.gameObject.SetActive(false);
				} else {
					correctAnsDisplay_Battery.SetActive(false);
					correctAnsDisplay_Knob.SetActive(true);

					correctAnsDisplay_Label1.SetActive(false);
					correctAnsDisplay_Label2.SetActive(true);

					string[] splitQuestion1 = question1.Split('/');
					string[] splitQuestion2 = question2.Split('/');
					string[] splitAnswer = answer2.Split('/');
					correctAnsDisplay_Knob.transform.GetChild(1).GetChild(1).GetChild(0).GetComponent<UILabel>().text = splitAnswer[0];
					correctAnsDisplay_Knob.transform.GetChild(1).GetChild(1).GetChild(1).GetComponent<UILabel>().text = splitAnswer[1];

					correctAnsDisplay_ULabel1.text = splitQuestion1[0];
					correctAnsDisplay_DLabel1.text = splitQuestion1[1];
					correctAnsDisplay_ULabel2.text = splitQuestion2[0];
					correctAnsDisplay_DLabel2.text = splitQuestion2[1];

					// The first label pair moves left to make room for the second addend, which is
					// shown only in this two-stage layout.
					correctAnsDisplay_ULabel1.transform.parent.localPosition = new Vector2 (-80.0f, 0.0f);
					correctAnsDisplay_ULabel2.transform.parent.gameObject.SetActive(true);
				}
			} else if (planetID == "305") {
				// Appends "0m" to the evaluated distance, so a value of 0.3 reads "0.30m".
				correctAnsDisplay.corrAnsUi_qLabel().text = this.Evaluate(question1).ToString() + "0m";
				correctAnsDisplay_AnsLabel.text = this.Evaluate(answer1).ToString();
			}

			correctAnsDisplay.panel.gameObject.SetActive(true);
			correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2 (2000.0f, 0.0f);
			correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2 (0.0f, 0.0f);
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

			yield return new WaitForSeconds (correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);

			if (planetID == "301" && difficulty == "1") {
				correctAnsDisplay_BatteryFill.PlayForward();

				yield return new WaitForSeconds (correctAnsDisplay_BatteryFill.duration);
			}

			yield return new WaitForSeconds(2.0f);

			correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2 (0.0f, 0.0f);
			correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2 (-2000.0f, 0.0f);
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();

			yield return new WaitForSeconds (correctAnsDisplay.corrAnsUi_TweenPos().duration);

			correctAnsDisplay.panel.gameObject.SetActive(false);
		}

		// The id comes from GetCurrentQuestion, so the question index must not have moved before
		// this point.
		userAnswer.question_id = GetCurrentQuestion().id;
		userAnswer.answer = submission;
		this.AddUserAnswerIntoList (userAnswer);
		this.UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);
		Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);

		if (GameSetting.IsNormalGameMode()) {
			yield return new WaitForSeconds(0.5f);

			yield return StartCoroutine(this.UpdateUserScore());

			yield return new WaitForSeconds (0.2f);

			// In accuracy mode a wrong answer ends the game and resets the correct count;
			// otherwise play moves on.
			if (!bool_QuestionCorrect && gameTypeID == GameSetting.GameTypeID.ACCURACY) {
				this.ResetUserCorrectCount();
				this.EndGame();
			} else {
				this.NextQuestion();
			}
		}
	}

	/// <summary>
	/// Newtonsoft binds these properties by name to the JSON keys. data.questions is the flat list
	/// used in normal mode, and all_questions groups questions by difficulty for adaptive mode.
	/// </summary>
	public class JsonResponse_P301 : GameManager_ZapZapMath.JsonResponse {
		public GameManager_P301_AL.ResponseData_P301 data {set;get;}
	}

	public class ResponseData_P301 : GameManager_ZapZapMath.ResponseData {
		public List<GameManager_P301_AL.ResponseQuestion_P301> questions { get; set; }
		public List<GameManager_P301_AL.ResponseData_P301_Question> all_questions { get; set; }
	}

	public class ResponseData_P301_Question {
		public string difficulty { get; set; }
		public List<GameManager_P301_AL.ResponseQuestion_P301> questions { get; set; }
	}

	/// <summary>
	/// On "301", question_param_1 is the first-stage fraction (also answer1) and question_param_2
	/// the second addend; "305" reads the base question field instead.
	/// </summary>
	public class ResponseQuestion_P301 : GameManager_ZapZapMath.ResponseQuestion {
		public string question_param_1 {set;get;}
		public string question_param_2 {set;get;}
	}
}
