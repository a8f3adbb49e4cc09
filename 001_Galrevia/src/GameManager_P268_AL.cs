/*
 * Runs one number-sequence round per question: the question string is split on commas into
 * numbered nodes, one or two of them are hidden behind "?", and a matching row of answer knobs is
 * built under the spy's arm so the player can dial in each hidden value. Question_SetUp builds the
 * round and starts Anim_Start, which plays the intro tweens and then clears bool_Submitting to
 * unlock input. Submitting runs Anim_Submit, which grades the knobs against arr_AnswersToPush and
 * plays the success or failure sequence. Question_Submit then records the answer and moves on.
 * Update shows a hint hand on the first open knob after a period with no input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// Question data comes from JSON. Normal mode reads the flat questions list, while adaptive mode
/// reads questions grouped by difficulty through AdaptiveLearningManager.
/// </summary>
public class GameManager_P268_AL : GameManager_ZapZapMath
{
	private JsonResponse_P268 questionData;
	private List<ResponseQuestion_P268> dummyQuestionList;
	private string question;
	private string answer;
	private string difficulty;
	/// <summary>
	/// Holds each hidden value at the same index as its node, and null in every other slot. The
	/// array is rebuilt with five slots on every set-up and is read both when grading and when
	/// showing the correct answer.
	/// </summary>
	private string[] arr_AnswersToPush = new string[5];
	private List<GameObject> list_Blanks = new List<GameObject>();
	/// <summary>
	/// Holds the split question values, and its Count sets how wide each answer knob is.
	/// </summary>
	private List<string> list_AnswersToSpawn = new List<string>();
	/// <summary>
	/// Acts as the input lock. It is true from OnStart until Anim_Start finishes, and again from a
	/// submission until the next question's intro finishes. While it is set, Update shows no hint
	/// and Anim_Submit does nothing.
	/// </summary>
	private bool bool_Submitting;
	private bool bool_QuestionCorrect;
	private AudioSource audioSource;
	// bool
	private bool isAnimating;
	private bool isHinting;
	// float
	private float totalNodeWidth;
	/// <summary>
	/// Counts the seconds of idle time while input is unlocked. It goes back to zero on any touch,
	/// on a held mouse button, or while submitting.
	/// </summary>
	private float handTimer;
	/// <summary>
	/// Sets how many idle seconds pass before the hint shows: 5 for difficulty "1" and 10
	/// otherwise, set at the end of Question_SetUp.
	/// </summary>
	private float handDuration;
	// string
	private string string_Submit;
	// UILabel
	private UILabel nodeUILabel;
	// GameObject
	private GameObject submission;
	public GameObject panel_Game;
	public GameObject spy;
	public GameObject spy_Arm;
	public GameObject spy_Hand;
	public GameObject guard;
	public GameObject controlPanel_Part1;
	public GameObject controlPanel_Panel;
	public GameObject answer_HologramBg;
	public GameObject answer_HologramBgUI;
	public GameObject alarm;
	public GameObject particles_Part1;
	public GameObject particles_Part2;
	public GameObject door1;
	public GameObject door2;
	public GameObject node1;
	public GameObject node_Parent1;
	public GameObject answer_Node;
	public GameObject answer_Parent;
	// Animator
	public Animator buttonSubmit_Animator;
	// AudioClip
	public AudioClip audio_Alarm;
	public AudioClip audio_Success;
	public AudioClip audio_DoorOpening;
	public AudioClip audio_RemovePanel;
	public AudioClip audio_Beep;
	public AudioClip audio_Buzz;
	// Custom Scripts
	public CorrectAnswerDisplay correctAnsDisplay;
	/// <summary>
	/// Set while a question voice-over coroutine runs, so repeated clicks cannot stack more
	/// playbacks.
	/// </summary>
	private bool isPlayingVO;
	public VoiceOverAssetBundleHandler gameVoiceOverHandler;
	public VoiceOverAssetBundleHandler numberVoiceOverHandler;
	public NumberStatementVoiceOver numberStatementVO;

	protected override void DeserializeObjectFromJson(string jsonString)
	{
		// In adaptive mode, the number of questions in each difficulty group is passed to the
		// manager, keyed by that group's difficulty parsed as an int. A difficulty that is not
		// numeric makes int.Parse throw. A repeated difficulty makes Dictionary.Add throw.
		questionData = JsonConvert.DeserializeObject<JsonResponse_P268>(jsonString);
		if (GameSetting.IsAdaptiveLearningMode())
		{
			if (AdaptiveLearningManager.Instance.GetIsOnline() == true)
			{
				AdaptiveLearningManager.Instance.SetUpForOnline(this, questionData.data, this.totalGameTime);
			}
			Dictionary<int, int> _difficultyIndexMappings = new Dictionary<int, int>();
			for (int i = 0, max = questionData.data.all_questions.Count; i < max; ++i)
			{
				_difficultyIndexMappings.Add(int.Parse(questionData.data.all_questions[i].difficulty), questionData.data.all_questions[i].questions.Count);
			}

			AdaptiveLearningManager.Instance.SetTotalQuestionsForDifficulties(_difficultyIndexMappings);
		}
	}

	/// <summary>
	/// Returns the question list of the first group whose difficulty string matches exactly, for
	/// example "3", or null when no group matches.
	/// </summary>
	private List<ResponseQuestion_P268> GetQuestions(string difficulty)
	{
		for (int i = 0, max = questionData.data.all_questions.Count; i < max; ++i)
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
	/// Tutorial mode and dummy-data mode both read from dummyQuestionList. Adaptive mode looks up
	/// the group for the manager's current difficulty and indexes it with the manager's own
	/// question index, not the base class index.
	/// </summary>
	protected ResponseQuestion_P268 GetCurrentQuestion()
	{
		if (GetCurrentGameStatus() != GameStatus.TUTORIAL)
		{
			if (useDummyData == false)
			{
				if (GameSetting.IsNormalGameMode())
				{
					return questionData.data.questions[GetCurrentQuestionIndex()];
				}
				else if (GameSetting.IsAdaptiveLearningMode())
				{
					int _currentDifficultyLevel = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel();
					List<ResponseQuestion_P268> _questionList = GetQuestions(_currentDifficultyLevel.ToString());
					int _questionIndex = AdaptiveLearningManager.Instance.GetCurrentQuestionIndex();
					return _questionList[_questionIndex];
				}
			}
			else
			{
				return dummyQuestionList[GetCurrentQuestionIndex()];
			}
		}

		return dummyQuestionList[GetCurrentQuestionIndex()];
	}

	protected override void OnStart()
	{
		GetSoundManager().PlayBackgroundMusic(backgroundMusicClip);
		// Locks input until the first Anim_Start completes, so the hint timer and submit cannot
		// run against an empty board.
		bool_Submitting = true;
		audioSource = GetComponent<AudioSource>();
		numberStatementVO.Initialize();
		SingletonForScene<VoiceOverAssetBundleManager>.Instance.Initialize();
		isPlayingVO = false;
		//----- Prior -----
		alarm.SetActive(false);
		guard.SetActive(false);
		particles_Part1.SetActive(false);
		particles_Part2.SetActive(false);
		panel_Game.transform.localPosition = Vector2.zero;
		// Puts every tween back at its start and removes the nodes left from earlier play, so a
		// restart begins from the same layout as the first run.
		spy.GetComponent<TweenPosition>().ResetToBeginning();
		door1.GetComponent<TweenPosition>().ResetToBeginning();
		door2.GetComponent<TweenPosition>().ResetToBeginning();
		spy_Arm.GetComponent<TweenPosition>().ResetToBeginning();
		answer_HologramBg.GetComponent<TweenScale>().ResetToBeginning();
		answer_HologramBgUI.GetComponent<TweenAlpha>().ResetToBeginning();
		controlPanel_Panel.GetComponent<TweenScale>().ResetToBeginning();
		controlPanel_Panel.GetComponent<TweenRotation>().ResetToBeginning();
		controlPanel_Panel.GetComponent<TweenPosition>().ResetToBeginning();
		list_Blanks.Clear();
		NGUITools.DestroyChildren(node_Parent1.transform);
		NGUITools.DestroyChildren(answer_Parent.transform);
		buttonSubmit_Animator.enabled = false;
		// The answer_Node prefab gets a reference back to this manager, so knobs cloned from it
		// later by NGUITools.AddChild in Question_SetUp start with that reference.
		answer_Node.GetComponent<AnswerKnob_P268_AL>().manager = this;
	}

	protected override void SetUpGame()
	{
		if (GameSetting.IsAdaptiveLearningMode())
		{
			// In adaptive mode the manager itself triggers new and replayed questions, both
			// through Question_SetUp.
			AdaptiveLearningManager.Instance.onQuestionInitialized = this.InitializeQuestion;
			AdaptiveLearningManager.Instance.onQuestionReplayed = this.InitializeQuestion;
		}
	}

	protected override void OnJsonDataDeserialized()
	{

	}

	protected override void OnGameReady()
	{
		base.OnGameReady();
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
		Question_SetUp();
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
		StartCoroutine(Anim_Submit());
	}

	protected override void RunSubmittingAnswerForTutorial()
	{
		StartCoroutine(Anim_Submit());
	}

	protected override void RunNextQuestionAnimation()
	{
		InitializeQuestion();
	}

	protected override void GenerateDummyQuestions()
	{
		Debug.Log("Dummy Question Used");
		dummyQuestionList = new List<ResponseQuestion_P268>();

		for (int i = 0; i < 5; ++i)
		{
			ResponseQuestion_P268 responseQuestion = new ResponseQuestion_P268();
			responseQuestion.id = i.ToString();

			question = "2,4,6,8,10";

			dummyQuestionList.Add(responseQuestion);
		}
	}

	void Update()
	{
		// The hint only counts time while the board is unlocked and the player is not touching the
		// screen or holding the mouse. Any input or an active submission resets the timer and
		// hides every hint.
		if (!bool_Submitting && Input.touchCount <= 0 && !Input.GetMouseButton(0))
		{
			if (isHinting == false)
			{
				handTimer += Time.deltaTime;
				if (handTimer >= handDuration)
				{
					isHinting = true;
					// Finds the first knob whose base sprite is not gray, meaning the first knob
					// for a hidden node, and turns on its last child as the hint. isHinting keeps
					// this from running again until the next reset.
					foreach (Transform child in answer_Parent.transform)
					{
						if (child.GetChild(1).GetComponent<UI2DSprite>().color != Color.gray)
						{
							child.GetChild(child.childCount - 1).gameObject.SetActive(true);
							break;
						}
					}
				}
			}
		}
		else
		{
			handTimer = 0;
			isHinting = false;
			foreach (Transform child in answer_Parent.transform)
			{
				child.GetChild(child.childCount - 1).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// The intro plays in a fixed order: the spy walks in, the game panel moves off-screen to y
	/// 3000, the control panel scales, rotates and slides away, then the arm, the hologram and the
	/// hologram UI appear. Each wait matches the tween duration just started, so each step begins
	/// after the one before it.
	/// </summary>
	private IEnumerator Anim_Start()
	{
		Debug.Log("Anim Start");

		alarm.SetActive(true);

		guard.SetActive(false);
		panel_Game.transform.localPosition = Vector2.zero;
		// The spy walks from x -1300 to -350 at its current height.
		spy.GetComponent<TweenPosition>().from = new Vector2(-1300, spy.transform.localPosition.y);
		spy.GetComponent<TweenPosition>().to = new Vector2(-350, spy.transform.localPosition.y);
		spy.GetComponent<TweenPosition>().ResetToBeginning();
		door1.GetComponent<TweenPosition>().ResetToBeginning();
		door2.GetComponent<TweenPosition>().ResetToBeginning();
		controlPanel_Panel.GetComponent<TweenScale>().ResetToBeginning();
		controlPanel_Panel.GetComponent<TweenPosition>().ResetToBeginning();
		controlPanel_Panel.GetComponent<TweenRotation>().ResetToBeginning();
		controlPanel_Part1.transform.GetChild(0).gameObject.SetActive(true);
		spy.GetComponent<TweenPosition>().PlayForward();
		spy.transform.GetChild(0).GetComponent<Animator>().Play("Character_Enter");
		yield return new WaitForSeconds(spy.GetComponent<TweenPosition>().duration);

		yield return new WaitForSeconds(0.25f);

		panel_Game.transform.localPosition = new Vector2(0, 3000);

		yield return new WaitForSeconds(0.5f);

		controlPanel_Panel.GetComponent<TweenScale>().PlayForward();
		panel_Game.GetComponent<AudioSource>().PlayOneShot(audio_RemovePanel);
		yield return new WaitForSeconds(controlPanel_Panel.GetComponent<TweenScale>().duration);
		particles_Part1.SetActive(true);
		particles_Part2.SetActive(true);

		controlPanel_Panel.GetComponent<TweenRotation>().PlayForward();
		// Only half the rotation is awaited, so the slide-out starts while the panel is still
		// turning.
		yield return new WaitForSeconds(controlPanel_Panel.GetComponent<TweenRotation>().duration / 2);

		controlPanel_Panel.GetComponent<TweenPosition>().PlayForward();
		controlPanel_Part1.transform.GetChild(0).gameObject.SetActive(false);
		yield return new WaitForSeconds(controlPanel_Panel.GetComponent<TweenPosition>().duration + 0.25f);

		spy_Arm.GetComponent<TweenPosition>().PlayForward();
		yield return new WaitForSeconds(spy_Arm.GetComponent<TweenPosition>().duration);
		answer_HologramBg.GetComponent<TweenScale>().PlayForward();
		yield return new WaitForSeconds(answer_HologramBg.GetComponent<TweenScale>().duration);
		answer_HologramBgUI.GetComponent<TweenAlpha>().PlayForward();
		yield return new WaitForSeconds(answer_HologramBgUI.GetComponent<TweenAlpha>().duration);

		alarm.SetActive(false);

		// Input unlocks and the adaptive manager is told the question is answerable only after
		// every intro tween has finished.
		if (GameSetting.IsAdaptiveLearningMode())
		{
			AdaptiveLearningManager.Instance.OnQuestionReadyToBeAnswered();
		}

		bool_Submitting = false;
	}

	private IEnumerator Anim_Submit()
	{
		// The guard stops double submissions. The first call sets bool_Submitting, and later calls
		// do nothing until the next Anim_Start clears it.
		if (bool_Submitting == false)
		{
			bool_Submitting = true;
			buttonSubmit_Animator.enabled = false;
			foreach (Transform child in answer_Parent.transform)
			{
				child.GetChild(child.childCount - 1).gameObject.SetActive(false);
			}
			GetComponent<AudioSource>().PlayOneShot(audio_Beep);
			guard.GetComponent<Animator>().Play("Idle");
			// Starts the spy's next move from where it stands now, whether that move is the exit
			// or the retreat.
			spy.GetComponent<TweenPosition>().from = new Vector2(spy.transform.localPosition.x, spy.transform.localPosition.y);
			bool_QuestionCorrect = true;
			// Grading starts from true and checks only knobs whose child 3 is active, meaning the
			// hidden positions. Each knob label must equal arr_AnswersToPush at the same index.
			// For the question "2,4,6,8,10" with indices 3 and 4 hidden, the knobs must read "8"
			// and "10", and the first mismatch stops the check and marks the round wrong.
			for (int i = 0; i < answer_Parent.transform.childCount; ++i)
			{
				Transform _t = answer_Parent.transform.GetChild(i);
				if (_t.GetChild(3).gameObject.activeSelf)
				{
					if (_t.GetChild(3).GetChild(1).GetComponent<UILabel>().text != arr_AnswersToPush[i])
					{
						Debug.Log(_t.GetChild(3).GetChild(1).GetComponent<UILabel>().text + ", " + arr_AnswersToPush[i]);
						bool_QuestionCorrect = false;
						break;
					}
				}
			}
			// The hologram UI, the hologram and the arm close in the reverse order of Anim_Start,
			// and then the game panel returns to the origin.
			answer_HologramBgUI.GetComponent<TweenAlpha>().PlayReverse();
			yield return new WaitForSeconds(answer_HologramBgUI.GetComponent<TweenAlpha>().duration);
			answer_HologramBg.GetComponent<TweenScale>().PlayReverse();
			yield return new WaitForSeconds(answer_HologramBg.GetComponent<TweenScale>().duration);
			spy_Arm.GetComponent<TweenPosition>().PlayReverse();
			yield return new WaitForSeconds(spy_Arm.GetComponent<TweenPosition>().duration);
			panel_Game.transform.localPosition = Vector2.zero;
			yield return new WaitForSeconds(0.5f);
			if (bool_QuestionCorrect == true)
			{
				panel_Game.GetComponent<AudioSource>().PlayOneShot(audio_Success);
				yield return new WaitForSeconds(0.6f);
				door1.GetComponent<TweenPosition>().PlayForward();
				door2.GetComponent<TweenPosition>().PlayForward();
				panel_Game.GetComponent<AudioSource>().PlayOneShot(audio_DoorOpening);
				yield return new WaitForSeconds(door1.GetComponent<TweenPosition>().duration);
				// When the answer is right, the doors open and the spy tweens off to x 2500.
				spy.GetComponent<TweenPosition>().to = new Vector2(2500, spy.transform.localPosition.y);
				spy.GetComponent<TweenPosition>().ResetToBeginning();
				spy.GetComponent<TweenPosition>().PlayForward();
				spy.transform.GetChild(0).GetComponent<Animator>().Play("Character_Succeed");
				yield return new WaitForSeconds(0.25f);
				guard.SetActive(true);
				guard.GetComponent<Animator>().Play("Tentacle_Succeed");
				yield return new WaitForSeconds(spy.GetComponent<TweenPosition>().duration);
			}
			else
			{
				audioSource.PlayOneShot(audio_Buzz);
				// When the answer is wrong, the spy moves to x 300. The wait runs 0.01 seconds
				// past the tween, and then the failure animations play.
				spy.GetComponent<TweenPosition>().to = new Vector2(300, spy.transform.localPosition.y);
				spy.GetComponent<TweenPosition>().ResetToBeginning();
				spy.GetComponent<TweenPosition>().PlayForward();
				spy.transform.GetChild(0).GetComponent<Animator>().Play("Character_Succeed");
				yield return new WaitForSeconds(spy.GetComponent<TweenPosition>().duration + 0.01f);
				spy.transform.GetChild(0).GetComponent<Animator>().Play("Character_Failed");
				guard.SetActive(true);
				guard.GetComponent<Animator>().Play("Tentacle_Failed");
				yield return new WaitForSeconds(0.25f);
			}
			list_Blanks.Clear();
			particles_Part1.SetActive(false);
			particles_Part2.SetActive(false);
			// The result is recorded in a separate coroutine. bool_Submitting stays true, so input
			// stays locked until the next question's Anim_Start.
			StartCoroutine(Question_Submit());
		}
	}

	IEnumerator RunIntroAudio()
	{
		yield return new WaitForSeconds(0.5f);
		gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen");
		yield return new WaitForSeconds(gameVoiceOverHandler.PlayVoiceOverByContext("ItsABusyDayInTheKitchen") + 0.2f);
		isPlayingVO = false;

		StartCoroutine(RunQuestionAudio());
	}

	/// <summary>
	/// Clicks are ignored while a voice-over coroutine is running.
	/// </summary>
	public void OnClickQuestionAudio()
	{
		if (!isPlayingVO)
		{
			StartCoroutine(RunQuestionAudio());
		}
	}

	public void OnClickQuestionAudio2()
	{
		if (!isPlayingVO)
		{
			StartCoroutine(RunQuestionAudio2());
		}
	}

	IEnumerator RunQuestionAudio()
	{
		isPlayingVO = true;
		gameVoiceOverHandler.PlayVoiceOverByContext("MakeA10");
		// PlayVoiceOverByContext is called again here, and its return value plus 0.2 seconds sets
		// how long isPlayingVO stays true.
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

	void Question_SetUp()
	{
		Debug.Log("Setting Up Question");
		// Both rows are cleared first, so the child indices used below start at 0 for this
		// question.
		NGUITools.DestroyChildren(node_Parent1.transform);
		NGUITools.DestroyChildren(answer_Parent.transform);
		// Without question data, the difficulty is "5" and the dummy question string is used.
		// Otherwise the difficulty comes from the adaptive manager and the text comes from the
		// current question.
		if (questionData != null)
		{
			difficulty = AdaptiveLearningManager.Instance.GetCurrentDifficultyLevel().ToString();
		}
		else
		{
			difficulty = "5";
		}
		if (questionData == null)
		{
			GenerateDummyQuestions();
		}
		else
		{
			Debug.Log("Question Found");
			question = GetCurrentQuestion().question;
		}
		string[] questionSplit = question.Split(',');
		list_AnswersToSpawn.Clear();
		foreach (string str in questionSplit)
		{
			list_AnswersToSpawn.Add(str);
		}
		foreach (string str in questionSplit)
		{
			// Each node is sized from the parent width minus 50, split across the items with a 10%
			// gap. For a width of 650 and 5 items, totalWidth is 600, each node is (int)(600/5.5)
			// = 109 wide, and node k sits at x = -300 + 5.45 + 119.9k. That gives -294.55 for k =
			// 0 and -174.65 for k = 1.
			NGUITools.AddChild(node_Parent1, node1);
			float totalWidth = node_Parent1.transform.parent.gameObject.GetComponent<UIWidget>().width;
			totalWidth -= 50;
			GameObject nodeChild = node_Parent1.transform.GetChild(node_Parent1.transform.childCount - 1).gameObject;
			nodeChild.GetComponent<UIWidget>().width = (int)(totalWidth / (questionSplit.Length * 1.1f));
			nodeChild.transform.localPosition = new Vector2((-totalWidth / 2) + (nodeChild.GetComponent<UIWidget>().width * 0.05f) + (nodeChild.GetComponent<UIWidget>().width * (node_Parent1.transform.childCount - 1) * 1.1f), node1.transform.localPosition.y);
			nodeChild.transform.GetChild(1).GetComponent<UILabel>().text = str.ToString();
			// The label is centred in the node, which shows its left edge is at the node's
			// position, and it is inset by 50 in width.
			nodeChild.transform.GetChild(1).localPosition = new Vector2(nodeChild.GetComponent<UIWidget>().width / 2, nodeChild.transform.GetChild(1).localPosition.y);
			nodeChild.transform.GetChild(1).GetComponent<UIWidget>().width = nodeChild.GetComponent<UIWidget>().width - 50;
		}

		//--- ANSWERS ---
		arr_AnswersToPush = new string[5];
		// At any difficulty other than "5", one random node is hidden. At "5", one of three fixed
		// pairs is hidden: indices 3 and 4, 0 and 4, or 0 and 1. That case needs at least five
		// nodes.
		if (difficulty != "5")
		{
			int randomIndex = Random.Range(0, node_Parent1.transform.childCount);
			arr_AnswersToPush[randomIndex] = node_Parent1.transform.GetChild(randomIndex).GetChild(1).GetComponent<UILabel>().text;
			node_Parent1.transform.GetChild(randomIndex).GetChild(1).GetComponent<UILabel>().text = "?";
		}
		else
		{
			int randomIndex = Random.Range(0, 3);
			switch (randomIndex)
			{
				case 0:
					arr_AnswersToPush[3] = node_Parent1.transform.GetChild(3).GetChild(1).GetComponent<UILabel>().text;
					arr_AnswersToPush[4] = node_Parent1.transform.GetChild(4).GetChild(1).GetComponent<UILabel>().text;
					node_Parent1.transform.GetChild(3).GetChild(1).GetComponent<UILabel>().text = node_Parent1.transform.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "?";
					break;
				case 1:
					arr_AnswersToPush[0] = node_Parent1.transform.GetChild(0).GetChild(1).GetComponent<UILabel>().text;
					arr_AnswersToPush[4] = node_Parent1.transform.GetChild(4).GetChild(1).GetComponent<UILabel>().text;
					node_Parent1.transform.GetChild(0).GetChild(1).GetComponent<UILabel>().text = node_Parent1.transform.GetChild(4).GetChild(1).GetComponent<UILabel>().text = "?";
					break;
				case 2:
					arr_AnswersToPush[0] = node_Parent1.transform.GetChild(0).GetChild(1).GetComponent<UILabel>().text;
					arr_AnswersToPush[1] = node_Parent1.transform.GetChild(1).GetChild(1).GetComponent<UILabel>().text;
					node_Parent1.transform.GetChild(0).GetChild(1).GetComponent<UILabel>().text = node_Parent1.transform.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "?";
					break;
			}
		}

		// One knob is built for each node. For an arm width of 725, totalWidth is 550, and 5 items
		// give knobs (int)(550/5.5) = 100 wide. Knob k sits at x = -275 + 50 + 5 + 110k, which is
		// -220 for k = 0. Unlike the nodes, this position includes a half-width term.
		for (int i = 0; i < node_Parent1.transform.childCount; ++i)
		{
			NGUITools.AddChild(answer_Parent, answer_Node);
			float totalWidth = spy_Arm.GetComponent<UIWidget>().width;
			totalWidth -= 175;
			GameObject answerChild = answer_Parent.transform.GetChild(answer_Parent.transform.childCount - 1).gameObject;
			answerChild.GetComponent<UIWidget>().width = (int)(totalWidth / (list_AnswersToSpawn.Count * 1.1f));
			answerChild.transform.localPosition = new Vector2((-totalWidth / 2) + (answerChild.GetComponent<UIWidget>().width / 2) + (answerChild.GetComponent<UIWidget>().width * 0.05f) + (answerChild.GetComponent<UIWidget>().width * (answer_Parent.transform.childCount - 1) * 1.1f), 0);
			answerChild.transform.GetChild(answerChild.transform.childCount - 1).gameObject.SetActive(false);

			// Knobs under visible nodes are grayed and their children 2 and 3 are hidden. Grading,
			// the hint search and the saved answer all rely on these markers to skip them.
			if (node_Parent1.transform.GetChild(i).GetChild(1).GetComponent<UILabel>().text != "?")
			{
				answerChild.transform.GetChild(1).GetComponent<UI2DSprite>().color = Color.gray;
				answerChild.transform.GetChild(2).gameObject.SetActive(false);
				answerChild.transform.GetChild(3).gameObject.SetActive(false);
			}
			else
			{
				AnswerKnob_P268_AL _answerKnob = answerChild.GetComponent<AnswerKnob_P268_AL>();
				// Option 0 starts as the true value, taken from the unmodified split string
				// because the node label already reads "?".
				_answerKnob.list_AnswerStrings.Add(questionSplit[i]);
				_answerKnob.node_Label = node_Parent1.transform.GetChild(i).GetChild(1).GetComponent<UILabel>();

				// Random.Range with int arguments excludes the upper bound, so distractors fall
				// within 5 of the answer. For "8" that is 3 to 13. Duplicates and negatives are
				// rejected, and drawing repeats until there are four options.
				while (_answerKnob.list_AnswerStrings.Count < 4)
				{
					int randomAnswer = UnityEngine.Random.Range(int.Parse(_answerKnob.list_AnswerStrings[0]) - 5, int.Parse(_answerKnob.list_AnswerStrings[0]) + 6);
					bool _isUnique = true;
					foreach (string _answer in _answerKnob.list_AnswerStrings)
					{
						if (randomAnswer.ToString() == _answer || randomAnswer < 0)
						{
							_isUnique = false;
							break;
						}
					}

					if (_isUnique == true)
					{
						_answerKnob.list_AnswerStrings.Add(randomAnswer.ToString());
					}
				}

				// Each slot j is swapped with a random slot from j onward, which shuffles the list
				// so the true value can end up in any of the four places.
				for (int j = 0; j < _answerKnob.list_AnswerStrings.Count; j++)
				{
					string temp = _answerKnob.list_AnswerStrings[j];

					int randomIndex = UnityEngine.Random.Range(j, _answerKnob.list_AnswerStrings.Count);
					_answerKnob.list_AnswerStrings[j] = _answerKnob.list_AnswerStrings[randomIndex];
					_answerKnob.list_AnswerStrings[randomIndex] = temp;
				}

				// Shows the first shuffled option on the knob, then puts the node label back to
				// "?", since the label is linked to the knob through node_Label.
				_answerKnob.SetStrings(0);
				_answerKnob.node_Label.text = "?";
			}
		}

		Debug.Log("Question : " + question);
		foreach (string ans in arr_AnswersToPush)
		{
			if (ans != string.Empty && ans != null)
			{
				Debug.Log("Answer : " + ans);
			}
		}

		if (difficulty == "1")
		{
			handDuration = 5;
		}
		else
		{
			handDuration = 10;
		}

		StartCoroutine(Anim_Start());
	}

	/// <summary>
	/// Scores the round, shows feedback, shows the correct answer after a wrong submission, and
	/// then stores the player's answer.
	/// </summary>
	IEnumerator Question_Submit()
	{
		Debug.Log("Question Submit");
		JsonAnswer userAnswer = new JsonAnswer();
		if (bool_QuestionCorrect == true)
		{
			GetSoundManager().PlaySoundEffect(winningSoundClip);
			IncreaseUserCorrectCount();
			userAnswer.correct = "1";
			ShowCorrect();
		}
		else
		{
			GetSoundManager().PlaySoundEffect(losingSoundClip);
			userAnswer.correct = "0";
			ShowWrong();
		}

		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds(1.5f);
		}
		else if (GameSetting.IsAdaptiveLearningMode())
		{
			// Adaptive mode waits frame by frame until the feedback controller's animation ends,
			// instead of a fixed 1.5 seconds.
			do
			{
				yield return null;
			} while (AdaptiveLearningManager.Instance.GetFeedbackController().GetIsPlayingAnimation());
		}

		if (bool_QuestionCorrect == false)
		{
			// Clears every slot of the correct-answer display. Each hidden index then fills its
			// slot in white with the true value and becomes "?" in the question line. With 3 and 4
			// hidden from "2,4,6,8,10", the line reads "2, 4, 6, ?, ?" and slots 3 and 4 show 8
			// and 10.
			foreach (Transform child in correctAnsDisplay.animStuff_Parent)
			{
				child.GetComponent<UI2DSprite>().color = Color.gray;
				child.GetChild(0).GetComponent<UILabel>().text = null;
			}
			// The question is split again here, because the node labels now hold "?" rather than
			// the original values.
			string[] qSplit = question.Split(',');
			for (int i = 0; i < arr_AnswersToPush.Length; i++)
			{
				string ans = arr_AnswersToPush[i];
				Transform _child = correctAnsDisplay.animStuff_Parent.GetChild(i);
				if (ans != string.Empty && ans != null)
				{
					qSplit[i] = "?";
					_child.GetComponent<UI2DSprite>().color = Color.white;
					_child.GetChild(0).GetComponent<UILabel>().text = ans;
				}
			}

			for (int i = 0; i < qSplit.Length; i++)
			{
				if (i == 0)
				{
					correctAnsDisplay.corrAnsUi_qLabel().text = qSplit[i];
				}
				else
				{
					correctAnsDisplay.corrAnsUi_qLabel().text += ", " + qSplit[i];
				}
			}

			correctAnsDisplay.panel.gameObject.SetActive(true);
			// The panel slides in from x 2000 to the centre, stays for 2 seconds, then slides out
			// to x -2000 and is hidden.
			correctAnsDisplay.corrAnsUi_TweenPos().from = new Vector2(2000, 0);
			correctAnsDisplay.corrAnsUi_TweenPos().to = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration + 0.25f);
			yield return new WaitForSeconds(2f);
			correctAnsDisplay.corrAnsUi_TweenPos().from = Vector2.zero;
			correctAnsDisplay.corrAnsUi_TweenPos().to = new Vector2(-2000, 0);
			correctAnsDisplay.corrAnsUi_TweenPos().ResetToBeginning();
			correctAnsDisplay.corrAnsUi_TweenPos().PlayForward();
			yield return new WaitForSeconds(correctAnsDisplay.corrAnsUi_TweenPos().duration);
			correctAnsDisplay.panel.gameObject.SetActive(false);
		}

		userAnswer.question_id = GetCurrentQuestion().id;
		// Builds the stored answer by joining the labels of the active knobs with ", ", so a
		// two-blank round is saved as, for example, "8, 10".
		for (int i = 0; i < answer_Parent.transform.childCount; ++i)
		{
			Transform _t = answer_Parent.transform.GetChild(i);
			if (_t.GetChild(3).gameObject.activeSelf)
			{
				if (userAnswer.answer == null)
				{
					userAnswer.answer = _t.GetChild(3).GetChild(1).GetComponent<UILabel>().text;
				}
				else
				{
					userAnswer.answer += ", " + _t.GetChild(3).GetChild(1).GetComponent<UILabel>().text;
				}
			}
		}
		AddUserAnswerIntoList(userAnswer);
		UpdateCurrentQuestionInProgressBar(bool_QuestionCorrect, userAnswer.question_id, userAnswer.answer);
		Debug.Log("Adding answer to userAnswer list: " + userAnswer.question_id + ", " + userAnswer.answer);
		// Normal mode scores and moves on here. In accuracy mode one wrong answer ends the run and
		// resets the correct count. Adaptive mode advances through the manager's callbacks set in
		// SetUpGame.
		if (GameSetting.IsNormalGameMode())
		{
			yield return new WaitForSeconds(0.5f);
			yield return StartCoroutine(UpdateUserScore());
			yield return new WaitForSeconds(0.2f);
			if (bool_QuestionCorrect == false && gameTypeID == GameSetting.GameTypeID.ACCURACY)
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

	public class JsonResponse_P268 : GameManager_ZapZapMath.JsonResponse
	{
		/// <summary>
		/// The field names must match the JSON keys, because Newtonsoft maps the keys to these
		/// properties by name.
		/// </summary>
		public ResponseData_P268 data { get; set; }
	}

	public class ResponseData_P268 : GameManager_ZapZapMath.ResponseData
	{
		public List<ResponseQuestion_P268> questions { get; set; }
		/// <summary>
		/// Used only in adaptive mode, where each entry holds one difficulty as a string together
		/// with that difficulty's questions.
		/// </summary>
		public List<ResponseData_P268_Question> all_questions { get; set; }
	}

	public class ResponseData_P268_Question
	{
		public string difficulty { get; set; }
		public List<ResponseQuestion_P268> questions { get; set; }
	}

	public class ResponseQuestion_P268 : GameManager_ZapZapMath.ResponseQuestion
	{

	}
}
